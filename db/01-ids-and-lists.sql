-- IDs: one row, a column for each ID that IDManagement.IDManager hands out (the last one given)
CREATE TABLE [FreeIDTable] (
    [AARequestID] bigint NOT NULL DEFAULT 0,
    [AccountID] bigint NOT NULL DEFAULT 0,
    [AccountLedgerID] bigint NOT NULL DEFAULT 0,
    [AllocatedCostID] bigint NOT NULL DEFAULT 0,
    [AnimalID] bigint NOT NULL DEFAULT 0,
    [AphisWriteID] bigint NOT NULL DEFAULT 0,
    [ApplicationStockID] bigint NOT NULL DEFAULT 0,
    [BeefEventID] bigint NOT NULL DEFAULT 0,
    [BreedSocietyInfoID] bigint NOT NULL DEFAULT 0,
    [BreedingEventID] bigint NOT NULL DEFAULT 0,
    [BuyerAnalysisID] bigint NOT NULL DEFAULT 0,
    [CallLogID] bigint NOT NULL DEFAULT 0,
    [CutPlanID] bigint NOT NULL DEFAULT 0,
    [EnterpriseID] bigint NOT NULL DEFAULT 0,
    [ExternalRegistrationID] bigint NOT NULL DEFAULT 0,
    [FeedRecordID] bigint NOT NULL DEFAULT 0,
    [FeedRuleID] bigint NOT NULL DEFAULT 0,
    [GovWriteID] bigint NOT NULL DEFAULT 0,
    [HerdID] bigint NOT NULL DEFAULT 0,
    [InternalFieldID] bigint NOT NULL DEFAULT 0,
    [InternalUserID] bigint NOT NULL DEFAULT 0,
    [LifecycleEventID] bigint NOT NULL DEFAULT 0,
    [LogID] bigint NOT NULL DEFAULT 0,
    [LotID] bigint NOT NULL DEFAULT 0,
    [MedicalStockID] bigint NOT NULL DEFAULT 0,
    [MessageID] bigint NOT NULL DEFAULT 0,
    [NewsItemID] bigint NOT NULL DEFAULT 0,
    [NutrientMovementID] bigint NOT NULL DEFAULT 0,
    [OrganiserEventID] bigint NOT NULL DEFAULT 0,
    [PurchaseAnalysisID] bigint NOT NULL DEFAULT 0,
    [ScoreEventID] bigint NOT NULL DEFAULT 0,
    [SheepMovementID] bigint NOT NULL DEFAULT 0,
    [SireStockID] bigint NOT NULL DEFAULT 0,
    [SmsID] bigint NOT NULL DEFAULT 0,
    [SoilAnalysisID] bigint NOT NULL DEFAULT 0,
    [TORROVELEventID] bigint NOT NULL DEFAULT 0,
    [TaskID] bigint NOT NULL DEFAULT 0,
    [VetinaryTreatmentID] bigint NOT NULL DEFAULT 0,
    [XmlFileID] bigint NOT NULL DEFAULT 0,
    [YieldEventID] bigint NOT NULL DEFAULT 0
)
GO
INSERT INTO [FreeIDTable] ([AARequestID]) VALUES (0)
GO

-- The lists IDManagement.ListManager reads: ListType is an IDManagement.eListType
CREATE TABLE [ListTable] (
    [ListType] int NOT NULL,
    [TypeID] int NOT NULL,
    [TypeName] nvarchar(100) NOT NULL,
    [AphisTypeName] nvarchar(100) NULL,
    [BcmsTypeName] nvarchar(100) NULL,
    [MartTypeName] nvarchar(100) NULL,
    [TorrovelTypeName] nvarchar(100) NULL,
    -- extendable columns (ListManager.GetExtendableColumnValue): what a farm manure holds (kg a cubic metre or tonne),
    -- the standard amount of a carcass deduction
    [NitrogenContent] float NULL,
    [AvailableNitrogen] float NULL,
    [AvailableP] float NULL,
    [Value] float NULL,
    -- who added an item a page adds (ListManager.AddItem)
    [UserID] bigint NULL,
    [EnterpriseID] bigint NULL,
    PRIMARY KEY ([ListType], [TypeID])
)
GO

INSERT INTO [ListTable] ([ListType], [TypeID], [TypeName], [AphisTypeName], [BcmsTypeName]) VALUES
    (1, 0, 'Not specified', NULL, NULL), (1, 1, 'Farmer', NULL, NULL), (1, 2, 'Abattoir', NULL, NULL), (1, 3, 'Consultant', NULL, NULL),
    (2, 0, 'Unknown', NULL, NULL), (2, 1, 'Black', 'BLK', 'BLACK'), (2, 2, 'Black and White', 'BW', 'BLACK/WHITE'), (2, 3, 'Red', 'RED', 'RED'),
    (3, 0, 'Unknown', NULL, NULL), (3, 1, 'Holstein', 'HOL', 'HOL'), (3, 2, 'Limousin', 'LIM', 'LIM'), (3, 3, 'Charolais', 'CHA', 'CH'), (3, 4, 'Aberdeen Angus', 'AA', 'AA'),
    (17, 1, 'Holstein Friesian', NULL, NULL), (17, 2, 'Jersey', NULL, NULL), (17, 3, 'Limousin', NULL, NULL),
    (18, 1, 'Texel', 'TEX', NULL), (18, 2, 'Suffolk', 'SUF', NULL), (18, 3, 'Scottish Blackface', 'BF', NULL),
    (19, 1, 'Lamb', NULL, NULL), (19, 2, 'Ewe', NULL, NULL), (19, 3, 'Ram', NULL, NULL), (19, 4, 'Goat', NULL, NULL),
    (38, 1, 'Saanen', 'SAA', NULL),
    (32, 1, 'Ewes', NULL, NULL), (32, 2, 'Lambs', NULL, NULL), (32, 3, 'Rams', NULL, NULL), (32, 4, 'Goats', NULL, NULL),
    (33, 1, 'Red', NULL, NULL), (33, 2, 'Blue', NULL, NULL), (33, 3, 'Green', NULL, NULL),
    (31, 1, 'Vet', NULL, NULL), (31, 2, 'General Medicine', NULL, NULL), (31, 3, 'Contractor', NULL, NULL), (31, 4, 'Feed', NULL, NULL),
    (54, 1, 'Scald', NULL, NULL), (54, 2, 'Shelly hoof', NULL, NULL), (54, 3, 'Footrot', NULL, NULL), (54, 4, 'CODD', NULL, NULL),
    (55, 1, 'Scald', NULL, NULL), (55, 2, 'Footrot', NULL, NULL), (55, 3, 'CODD', NULL, NULL),
    (56, 1, 'Foot bath', NULL, NULL), (56, 2, 'Antibiotic injection', NULL, NULL), (56, 3, 'Foot trimming', NULL, NULL),
    (58, 1, 'Lambs', NULL, NULL), (58, 2, 'Ewes', NULL, NULL), (58, 3, 'Rams', NULL, NULL),
    (12, 196, 'United Kingdom', NULL, NULL), (12, 94, 'Ireland', NULL, NULL), (12, 197, 'USA', NULL, NULL),
    (10, 1, 'Antibiotic', NULL, NULL), (10, 2, 'Anti-inflammatory', NULL, NULL), (10, 3, 'Wormer', NULL, NULL),
    (13, 0, 'None', NULL, NULL), (13, 1, 'Antrim', NULL, NULL), (13, 2, 'Fermanagh', NULL, NULL), (13, 3, 'Tyrone', NULL, NULL),
    (59, 0, 'None', NULL, NULL),
    (9, 1, 'Dairy', NULL, NULL), (9, 2, 'Beef', NULL, NULL), (9, 3, 'Sheep', NULL, NULL),
    (15, 1, 'Dairy', NULL, NULL), (15, 2, 'Beef', NULL, NULL), (15, 3, 'Sheep', NULL, NULL),
    (20, 0, 'None', NULL, NULL), (20, 1, 'Review', NULL, NULL), (20, 2, 'Anoestrus', NULL, NULL),
    (21, 0, 'None', NULL, NULL), (21, 1, 'Prostaglandin', NULL, NULL), (21, 2, 'PRID', NULL, NULL),
    (44, 0, 'Not recorded', NULL, NULL), (44, 1, 'Standing heat', NULL, NULL), (44, 2, 'Tail paint rubbed', NULL, NULL),
    (45, 0, 'None', NULL, NULL), (45, 1, 'To be culled', NULL, NULL), (45, 2, 'Poor fertility', NULL, NULL),
    (46, 0, 'Not examined', NULL, NULL), (46, 1, 'Cystic', NULL, NULL), (46, 2, 'Inactive', NULL, NULL),
    (48, 0, 'Not examined', NULL, NULL), (48, 1, 'Normal', NULL, NULL), (48, 2, 'Metritis', NULL, NULL),
    (6, 1, 'Enniskillen Mart', '0412', NULL), (7, 1, 'Dungannon Meats', 'A04999', NULL),
    (40, 1, 'Dispatch', NULL, NULL),
    (14, 1, 'Died,Knackery', NULL, NULL), (14, 2, 'Slaughtered,Abattoir', NULL, NULL)
GO

-- The NI carcass deductions with the standard amount taken from each carcass (CarcassDeduction.DefaultDeductions)
INSERT INTO [ListTable] ([ListType], [TypeID], [TypeName], [Value]) VALUES
    (39, 1, 'Levy', 2.5), (39, 2, 'Haulage', 10), (39, 3, 'Grading', 1.5), (39, 4, 'Insurance', 1), (39, 6, 'BSE testing', 5),
    (39, 10, 'Slaughter fee', 0), (39, 11, 'IAPS', 0)
GO

-- The field lists: soil types, NVZ action programmes, crops, field activities, incorporations, spray types, crop
-- classifications, and the farm manures with what they hold
INSERT INTO [ListTable] ([ListType], [TypeID], [TypeName], [NitrogenContent], [AvailableNitrogen], [AvailableP]) VALUES
    (22, 1, 'Clay', NULL, NULL, NULL), (22, 2, 'Loam', NULL, NULL, NULL), (22, 3, 'Sandy', NULL, NULL, NULL),
    (23, 1, 'NVZ 2019-2022', NULL, NULL, NULL), (23, 2, 'NVZ 2023-2026', NULL, NULL, NULL),
    (24, 1, 'Grass silage', NULL, NULL, NULL), (24, 2, 'Grazed grass', NULL, NULL, NULL), (24, 3, 'Grazed grass/clover', NULL, NULL, NULL),
    (24, 4, 'Grazed aftermath', NULL, NULL, NULL), (24, 5, 'Spring barley', NULL, NULL, NULL), (24, 7, 'Grazing', NULL, NULL, NULL),
    (25, 0, 'None', NULL, NULL, NULL), (25, 1, 'Ploughing', NULL, NULL, NULL), (25, 2, 'Grazing', NULL, NULL, NULL), (25, 3, 'Cutting', NULL, NULL, NULL),
    (26, 0, 'None', NULL, NULL, NULL), (26, 1, 'Within 24 hours', NULL, NULL, NULL), (26, 2, 'Not incorporated', NULL, NULL, NULL),
    (27, 0, 'None', NULL, NULL, NULL), (27, 1, 'Herbicide', NULL, NULL, NULL), (27, 2, 'Fungicide', NULL, NULL, NULL),
    (29, 1, 'Grassland', NULL, NULL, NULL), (29, 2, 'Arable', NULL, NULL, NULL),
    (30, 0, 'None', 0, 0, 0), (30, 1, 'Cattle slurry', 3.0, 1.2, 0.6), (30, 2, 'Farmyard manure', 6.0, 1.2, 1.6)
GO
