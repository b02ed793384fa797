-- Fields and what is done on them (FieldRecordManager): the tables each class writes, with the columns it writes

CREATE TABLE [Field] (
    [EnterpriseID] bigint NULL,
    [InternalFieldID] bigint NULL,
    [Name] nvarchar(max) NULL,
    [MapReferenceNumber] nvarchar(max) NULL,
    [Size] float NULL,
    [Units] int NULL,
    [Classification] int NULL,
    [NvzActionprogram] int NULL,
    [SoilType] int NULL,
    [GeoServerFid] nvarchar(max) NULL,
    [DateAdded] datetime NULL,
    [GrazingGroup] int NULL,
    [LastUpdated] datetime NULL,
    [Group] nvarchar(max) NULL
)
GO

CREATE TABLE [FieldControl] (
    [InternalFieldID] bigint NULL,
    [InUse] int NULL,
    [ChangeDate] datetime NULL,
    [DateOfLastUpdate] datetime NULL
)
GO

CREATE TABLE [SoilAnalysis] (
    [InternalFieldID] bigint NULL,
    [DateAdded] datetime NULL,
    [LastUpdated] datetime NULL,
    [DateOfTest] datetime NULL,
    [Notes] nvarchar(max) NULL,
    [AnalysedBy] nvarchar(max) NULL,
    [DaysRelevant] int NULL,
    [PhosphateContent] float NULL,
    [PhosphateIndex] float NULL,
    [PotassiumContent] float NULL,
    [PotassiumIndex] float NULL,
    [MagnesiumContent] float NULL,
    [MagnesiumIndex] float NULL,
    [SulphurContent] float NULL,
    [SulphurIndex] float NULL,
    [SoilAnalysisID] bigint NULL,
    [PH] float NULL
)
GO

CREATE TABLE [CropRecommendation] (
    [SoilAnalysisID] bigint NULL,
    [HarvestYear] int NULL,
    [N] float NULL,
    [Units] int NULL,
    [Sulphur] float NULL,
    [Lime] float NULL,
    [Mg] float NULL,
    [P] float NULL,
    [SlurryApp] nvarchar(max) NULL,
    [Product] nvarchar(max) NULL,
    [LastUpdated] datetime NULL,
    [K] float NULL,
    [CropType] int NULL
)
GO

CREATE TABLE [FieldRecommendation] (
    [SoilAnalysisID] bigint NULL,
    [HarvestYear] int NULL,
    [Lime] float NULL,
    [Units] int NULL,
    [Sulphur] float NULL,
    [LastUpdated] datetime NULL,
    [Magnesium] float NULL,
    [RecommendationPeriodDays] int NULL
)
GO

CREATE TABLE [ApplicationStock] (
    [ApplicationStockID] bigint NULL,
    [EnterpriseID] bigint NULL,
    [Name] nvarchar(max) NULL,
    [BatchNumber] nvarchar(max) NULL,
    [Type] int NULL,
    [N] float NULL,
    [Na] float NULL,
    [P] float NULL,
    [K] float NULL,
    [NH4] float NULL,
    [M] float NULL,
    [S] float NULL,
    [PercentDM] float NULL,
    [Supplier] nvarchar(max) NULL,
    [SprayType] int NULL,
    [Transporter] nvarchar(max) NULL,
    [StockRemaining] int NULL,
    [Cost] float NULL,
    [QuantityPurchased] float NULL,
    [QuantityRemaining] float NULL,
    [Units] int NULL,
    [DateOfPurchase] datetime NULL,
    [DateAdded] datetime NULL,
    [LastUpdated] datetime NULL,
    [Notes] nvarchar(max) NULL
)
GO

CREATE TABLE [NutrientMovement] (
    [NutrientMovementID] bigint NULL,
    [EnterpriseID] bigint NULL,
    [MoveType] int NULL,
    [Quantity] float NULL,
    [Units] int NULL,
    [NutrientType] int NULL,
    [Transporter] nvarchar(max) NULL,
    [MovedToFrom] nvarchar(max) NULL,
    [DoneDate] datetime NULL
)
GO

CREATE TABLE [PastureStockNumbers] (
    [EnterpriseID] bigint NULL,
    [InspectionDate] datetime NULL,
    [Milkers] int NULL,
    [DryCows] int NULL,
    [Heifers] int NULL,
    [Yearlings] int NULL,
    [Calves] int NULL,
    [MilkersConsumption] int NULL,
    [DryCowsConsumption] int NULL,
    [HeifersConsumption] int NULL,
    [YearlingsConsumption] int NULL,
    [CalvesConsumption] int NULL
)
GO

CREATE TABLE [FeedBudgetPeriod] (
    [EnterpriseID] bigint NULL,
    [PeriodStart] datetime NULL,
    [PeriodEnd] datetime NULL,
    [BudgetName] nvarchar(max) NULL,
    [PeriodNo] int NULL,
    [Area] float NULL,
    [NumMilkingCows] int NULL,
    [TotalMilkDMIntake] float NULL,
    [ConcMilkDMIntake] float NULL,
    [SilageMilkDMIntake] float NULL,
    [NumDryCows] int NULL,
    [TotalDryDMIntake] float NULL,
    [ConcDryDMIntake] float NULL,
    [SilageDryDMIntake] float NULL,
    [GrassGrowthRate] float NULL,
    [PredictedPastureCover] float NULL,
    [UpdatedPastureCover] float NULL,
    [ActualPastureCover] float NULL
)
GO

-- What was done on a field (applications of stock, spreading, grazing): kept by the field application pages, read by
-- FieldCollection and ComplianceReport
CREATE TABLE [FieldHistory] (
    [FieldEventID] bigint NOT NULL,
    [InternalFieldID] bigint NOT NULL,
    [ApplicationStockID] bigint NOT NULL DEFAULT 0,
    [Type] int NULL,
    [ActivityType] int NULL,
    [CropType] int NULL,
    [ManureType] int NULL,
    [Incorporation] int NULL,
    [DateActivityStarted] datetime NULL,
    [DateActivityEnded] datetime NULL,
    [QuantityApplied] float NULL,
    [UnitsApplied] int NULL,
    [N] float NULL,
    [GrazingGroup] int NULL,
    [Administrator] nvarchar(100) NULL
)
GO

-- Pasture walks: the grass cover (kg dry matter a hectare) measured on a field (FieldRecordManager.PastureMonitor)
CREATE TABLE [PastureMonitor] (
    [InternalFieldID] bigint NOT NULL,
    [WalkDate] datetime NOT NULL,
    [Cover] float NULL
)
GO
