-- Animals (AnimalManager.Animal: writeToDatabase writes these columns, LoadFromDatabase reads every property)
CREATE TABLE [Animal] (
    [InternalAnimalID] bigint NULL,
    [InternalHerdID] bigint NULL,
    [MovementInID] bigint NULL,
    [MovementOutID] bigint NULL,
    [NationalID] nvarchar(max) NULL,
    [OldNationalID] nvarchar(max) NULL,
    [FreezeBrand] nvarchar(max) NULL,
    [CompositeBreedString] nvarchar(max) NULL,
    [CurrentBreedingWorth] int NULL,
    [DateOfBirth] datetime NULL,
    [JoinDate] datetime NULL,
    [Sex] int NULL,
    [Colour] int NULL,
    [Breed] int NULL,
    [Buyer] nvarchar(max) NULL,
    [BuyerID] bigint NULL,
    [AnalysisGroup] int NULL,
    [State] int NULL,
    [LotNumber] nvarchar(max) NULL,
    [DamNationalID] nvarchar(max) NULL,
    [FosterDamNationalID] nvarchar(max) NULL,
    [ETDam] nvarchar(max) NULL,
    [SireNationalID] nvarchar(max) NULL,
    [SireName] nvarchar(max) NULL,
    [HerdEntryType] int NULL,
    [ElectronicID] bigint NULL,
    [HolsteinUKID] bigint NULL,
    [ReplacementTag] int NULL,
    [Name] nvarchar(max) NULL,
    [CongenitalDefect] int NULL,
    [LambingEase] int NULL,
    [VigourScore] int NULL,
    [InturnedEyelids] int NULL,
    [SizeScore] int NULL,
    [SiblingInfo] int NULL,
    [IsCross] int NULL,
    [Prefix] nvarchar(max) NULL,
    [LactationNo] int NULL,
    [DateOfLastUpdate] datetime NULL,
    [HerdBookNumber] nvarchar(max) NULL,
    [CreationDate] datetime NULL,
    [Pedigree] bit NULL,
    [PurchasedFrom] nvarchar(max) NULL,
    [UsedForBreeding] int NULL,
    [Superceded] int NULL,
    [ReasonForChange] nvarchar(max) NULL,
    [ReasonForCull] int NULL,
    [SheepCategory] int NULL,
    [SheepMark] nvarchar(max) NULL,
    [DateOfMovement] datetime NULL,
    [DestructionDetails] nvarchar(max) NULL,
    [EarOfTagging] int NULL,
    [PaternityType] int NULL,
    [BreedingState] int NULL,
    [CurrentBreedingStage] int NULL,
    [MarketPersonBought] nvarchar(max) NULL,
    [SRGrade] nvarchar(max) NULL,
    [TORROVELBreedCode] int NULL,
    [ReadyToMove] int NULL,
    [MarkedForCull] int NULL,
    [DateMarkedForCull] datetime NULL,
    [TwinInfo] nvarchar(max) NULL,
    [Location] nvarchar(max) NULL,
    [Batch] nvarchar(max) NULL,
    [Grade] int NULL,
    [AbbStatus] nvarchar(max) NULL,
    [SireStockID] bigint NULL,
    [ConceptionDate] datetime NULL,
    [SerialNumber] int NULL,
    [ManagementElectronicID] bigint NULL,
    [Fqas] nvarchar(max) NULL,
    [PtaEvaluationDate] datetime NULL,
    [PtaMilk] float NULL,
    [PtaEvalGroup] int NULL,
    [PtaFat] float NULL,
    [PtaProtein] float NULL,
    [PtaFatPercent] float NULL,
    [PtaProteinPercent] float NULL,
    [PtaReliability] int NULL,
    [CountryOfOrigin] int NULL,
    [NoOfFarmMoves] int NULL,
    [PrevHerdJoinDate] datetime NULL,
    [LifeTimeFQA] nvarchar(max) NULL,
    [DamBreed] int NULL,
    [SireBreed] int NULL,
    [SupplierEnterpriseID] bigint NULL,
    [BuyerEnterpriseID] bigint NULL,
    [SchemeID] int NULL,
    [LastProgenyDate] datetime NULL,
    [NFCID] bigint NULL,
    [ImportState] int NULL,
    [Group] int NULL,
    [SlaughterPremium] nvarchar(max) NULL
)
GO

-- A herd's breeding settings (AnimalManager.HerdBreedingInfo)
CREATE TABLE [HerdBreedingInfo] (
    [InternalHerdID] bigint NULL,
    [NotificationType] int NULL,
    [VoluntaryWaitingPeriod] int NULL,
    [CalvingPattern] int NULL,
    [NotificationFrequency] int NULL,
    [RepeatsNotification] int NULL,
    [ReadyNotification] int NULL,
    [SixtyNotification] int NULL,
    [FortyTwoNotification] int NULL,
    [ThreeServiceNotification] int NULL,
    [MissedNotification] int NULL,
    [InVWPNotification] int NULL,
    [ScannableNotification] int NULL,
    [NegativePDNotification] int NULL,
    [DryOffNotification] int NULL,
    [BirthNotification] int NULL,
    [LastNotificationDate] datetime NULL,
    [PlannedCalvingStartDate] datetime NULL,
    [MustBreedByPeriod] int NULL,
    [ScanDays] int NULL,
    [DaysToDry] int NULL,
    [TargetPregnantPercent] int NULL,
    [TargetPregnantPerWeek] int NULL,
    [TargetPregnancyRate] int NULL,
    [TargetHeatDetectRate] int NULL,
    [TargetPastVWPNoHeatPercent] int NULL,
    [TargetAveDIM] int NULL,
    [TargetPastSDNotServedPercent] int NULL,
    [DraftOnActivity] int NULL,
    [HeiferBreedingAge] int NULL,
    [HeiferMustBreedBy] int NULL,
    [BreedingStartDate] datetime NULL
)
GO

-- A herd's beef settings (AnimalManager.HerdBeefInfo)
CREATE TABLE [HerdBeefInfo] (
    [InternalHerdID] bigint NULL,
    [BeefEnterpriseType] int NULL
)
GO

-- The names a herd gives its numbered groups (AnimalManager.GroupUI)
CREATE TABLE [GroupName] (
    [InternalHerdID] bigint NOT NULL,
    [ID] int NOT NULL,
    [Name] nvarchar(100) NULL
)
GO

-- Registrations queued for the government databases (ExternalInterfaceManager.GovWrite: BCMS; AphisWrite: APHIS)
CREATE TABLE [GovWrite] (
    [WriteID] bigint NULL,
    [WriteType] int NULL,
    [InternalAnimalID] bigint NULL,
    [RequestedDate] datetime NULL,
    [LastWritten] datetime NULL,
    [Reply] nvarchar(max) NULL,
    [PassportReceived] int NULL,
    [Warning] nvarchar(max) NULL,
    [Written] int NULL,
    [GovDatabase] int NULL
)
GO

CREATE TABLE [AphisWrite] (
    [AphisWriteID] bigint NULL,
    [UpdateType] int NULL,
    [InternalAnimalID] bigint NULL,
    [RequestedDate] datetime NULL,
    [LastAphisWrite] datetime NULL,
    [AphisReply] nvarchar(max) NULL,
    [AphisWarning] nvarchar(max) NULL,
    [AphisWritten] int NULL,
    [LifecycleEventID] bigint NULL
)
GO

-- Requests to the BCMS agent (ExternalInterfaceManager.AARequest): RequestType 1 move in, 2 move off, 3 tags, 4 calving
-- history; State 0 outstanding, 1 answered with Answer
CREATE TABLE [AARequest] (
    [AARequestID] bigint NULL,
    [InternalHerdID] bigint NULL,
    [RequestType] int NULL,
    [NationalID] nvarchar(50) NULL,
    [SearchMarket] int NULL,
    [DateRequested] datetime NULL,
    [State] int NULL,
    [Answer] nvarchar(max) NULL
)
GO

-- Sheep and flock movements (AnimalManager.SheepMovement; MoveType: eSheepMovementType)
CREATE TABLE [SheepMovement] (
    [MovementID] bigint NULL,
    [EnterpriseID] bigint NULL,
    [InternalHerdID] bigint NULL,
    [NationalIDStart] nvarchar(max) NULL,
    [NationalIDEnd] nvarchar(max) NULL,
    [Breed] int NULL,
    [DestinationSource] nvarchar(max) NULL,
    [MoveType] int NULL,
    [NumTags] int NULL,
    [IsEid] int NULL,
    [MinistryHerdNumber] nvarchar(max) NULL,
    [Country] nvarchar(max) NULL,
    [TypeOfTrade] int NULL,
    [Eac] nvarchar(max) NULL,
    [HealthCertNum] nvarchar(max) NULL,
    [ViaHerd] nvarchar(max) NULL,
    [Weight] float NULL,
    [InvoiceNumber] nvarchar(max) NULL,
    [VehicleReg] nvarchar(max) NULL,
    [MeansOfTransport] nvarchar(max) NULL,
    [NameOfTransporter] nvarchar(max) NULL,
    [LotNo] nvarchar(max) NULL,
    [BatchAssigned] int NULL,
    [SplitLotNo] nvarchar(max) NULL,
    [NumInBatch] int NULL,
    [Classification] int NULL,
    [Colour] int NULL,
    [Comment] nvarchar(max) NULL,
    [GDocument] nvarchar(max) NULL,
    [Price] float NULL,
    [Levy] float NULL,
    [MoveDocumentNumber] nvarchar(max) NULL,
    [TransPermitNumber] nvarchar(max) NULL,
    [AssociatedMoveOutID] bigint NULL,
    [DateOfLastUpdate] datetime NULL,
    [DateMovedToAbattoir] datetime NULL,
    [DateAbattoirLastUploaded] datetime NULL,
    [Written] int NULL,
    [UploadMessage] nvarchar(max) NULL,
    [Ewes] int NULL,
    [Lambs] int NULL,
    [Goats] int NULL,
    [Rams] int NULL,
    [AssociatedPresMoveID] bigint NULL,
    [DateLastUploaded] datetime NULL,
    [FlockIdentifier] nvarchar(max) NULL,
    [MovedToAbattoir] int NULL,
    [ReprintBarcode] int NULL,
    [MovedToAbattoirWritten] int NULL,
    [MoveDate] datetime NULL,
    [ViaDate] datetime NULL
)
GO

-- What the mobile app shows of a cow's milk recordings (MilkRecordManager.MilkRecordsStaticView)
CREATE TABLE [MilkRecordsStaticView] (
    [InternalAnimalID] bigint NULL,
    [DateOfLastUpdate] datetime NULL,
    [MobileCurrentLactView] nvarchar(max) NULL,
    [MobilePreviousLactView] nvarchar(max) NULL
)
GO

-- LIC's bull list and the international ids of its bulls (family trees and genetics of AnimalManager)
CREATE TABLE [LicBulls] (
    [Animal Key] nvarchar(50) NULL,
    [AB code] nvarchar(50) NULL,
    [Name of Sire] nvarchar(100) NULL,
    [Name of Dam] nvarchar(100) NULL,
    [AB Code of Sire] nvarchar(50) NULL,
    [Breed 1] nvarchar(10) NULL,
    [Breed 1 16ths] int NULL,
    [Breed 2] nvarchar(10) NULL,
    [Breed 2 16ths] int NULL,
    -- breeding values of the bull, read by Genetics.CalculateBreedingWorth
    [Milk BV] float NULL,
    [Milk BV Reliability] float NULL,
    [Fat BV] float NULL,
    [Fat BV Reliability] float NULL,
    [Protein BV] float NULL,
    [Protein BV Reliability] float NULL,
    [Somatic Cell BV] float NULL,
    [Somatic Cell BV Reliability] float NULL,
    [Liveweight BV] float NULL,
    [Liveweight BV Reliability] float NULL,
    [Fertility BV] float NULL,
    [Fertility BV Reliability] float NULL
)
GO

CREATE TABLE [LicInternationalIDs] (
    [Animal Key] nvarchar(50) NULL,
    [International ID] nvarchar(50) NULL
)
GO

-- Jersey SA pedigrees read by Animal.BuildFamilyTree under the TelnenoSA plug-in (ExternalInterfaceManager.JerseySAFamilyTree writes the cows')
CREATE TABLE [JerseySAFamilyTree] (
    [InternalAnimalID] bigint NULL,
    [S] nvarchar(100) NULL,
    [SS] nvarchar(100) NULL,
    [SD] nvarchar(100) NULL,
    [SSS] nvarchar(100) NULL,
    [SSD] nvarchar(100) NULL,
    [SDS] nvarchar(100) NULL,
    [SDD] nvarchar(100) NULL,
    [D] nvarchar(100) NULL,
    [DS] nvarchar(100) NULL,
    [DD] nvarchar(100) NULL,
    [DDS] nvarchar(100) NULL,
    [DDD] nvarchar(100) NULL,
    [DSD] nvarchar(100) NULL,
    [DSS] nvarchar(100) NULL
)
GO

-- Scottish Elite pedigrees (ExternalInterfaceManager.ScottishEliteFamilyTree): name, management no, tag, birth date,
-- herd-book no and colour of each ancestor, S the sire, D the dam, SD the sire's dam and so on
CREATE TABLE [ScottishEliteFamilyTree] (
    [InternalAnimalID] bigint NULL,
    [S Name] nvarchar(100) NULL,
    [S Management No] nvarchar(100) NULL,
    [S Tag] nvarchar(100) NULL,
    [S DOB] datetime NULL,
    [S Herd Book No] nvarchar(100) NULL,
    [S Colour] nvarchar(100) NULL,
    [SS Name] nvarchar(100) NULL,
    [SS Management No] nvarchar(100) NULL,
    [SS Tag] nvarchar(100) NULL,
    [SS DOB] datetime NULL,
    [SS Herd Book No] nvarchar(100) NULL,
    [SS Colour] nvarchar(100) NULL,
    [SD Name] nvarchar(100) NULL,
    [SD Management No] nvarchar(100) NULL,
    [SD Tag] nvarchar(100) NULL,
    [SD DOB] datetime NULL,
    [SD Herd Book No] nvarchar(100) NULL,
    [SD Colour] nvarchar(100) NULL,
    [SSS Name] nvarchar(100) NULL,
    [SSS Management No] nvarchar(100) NULL,
    [SSS Tag] nvarchar(100) NULL,
    [SSS DOB] datetime NULL,
    [SSS Herd Book No] nvarchar(100) NULL,
    [SSS Colour] nvarchar(100) NULL,
    [SSSD Name] nvarchar(100) NULL,
    [SSSD Management No] nvarchar(100) NULL,
    [SSSD Tag] nvarchar(100) NULL,
    [SSSD DOB] datetime NULL,
    [SSSD Herd Book No] nvarchar(100) NULL,
    [SSSD Colour] nvarchar(100) NULL,
    [SSSS Name] nvarchar(100) NULL,
    [SSSS Management No] nvarchar(100) NULL,
    [SSSS Tag] nvarchar(100) NULL,
    [SSSS DOB] datetime NULL,
    [SSSS Herd Book No] nvarchar(100) NULL,
    [SSSS Colour] nvarchar(100) NULL,
    [SSD Name] nvarchar(100) NULL,
    [SSD Management No] nvarchar(100) NULL,
    [SSD Tag] nvarchar(100) NULL,
    [SSD DOB] datetime NULL,
    [SSD Herd Book No] nvarchar(100) NULL,
    [SSD Colour] nvarchar(100) NULL,
    [SSDS Name] nvarchar(100) NULL,
    [SSDS Management No] nvarchar(100) NULL,
    [SSDS Tag] nvarchar(100) NULL,
    [SSDS DOB] datetime NULL,
    [SSDS Herd Book No] nvarchar(100) NULL,
    [SSDS Colour] nvarchar(100) NULL,
    [SSDD Name] nvarchar(100) NULL,
    [SSDD Management No] nvarchar(100) NULL,
    [SSDD Tag] nvarchar(100) NULL,
    [SSDD DOB] datetime NULL,
    [SSDD Herd Book No] nvarchar(100) NULL,
    [SSDD Colour] nvarchar(100) NULL,
    [SDS Name] nvarchar(100) NULL,
    [SDS Management No] nvarchar(100) NULL,
    [SDS Tag] nvarchar(100) NULL,
    [SDS DOB] datetime NULL,
    [SDS Herd Book No] nvarchar(100) NULL,
    [SDS Colour] nvarchar(100) NULL,
    [SDSS Name] nvarchar(100) NULL,
    [SDSS Management No] nvarchar(100) NULL,
    [SDSS Tag] nvarchar(100) NULL,
    [SDSS DOB] datetime NULL,
    [SDSS Herd Book No] nvarchar(100) NULL,
    [SDSS Colour] nvarchar(100) NULL,
    [SDSD Name] nvarchar(100) NULL,
    [SDSD Management No] nvarchar(100) NULL,
    [SDSD Tag] nvarchar(100) NULL,
    [SDSD DOB] datetime NULL,
    [SDSD Herd Book No] nvarchar(100) NULL,
    [SDSD Colour] nvarchar(100) NULL,
    [SDD Name] nvarchar(100) NULL,
    [SDD Management No] nvarchar(100) NULL,
    [SDD Tag] nvarchar(100) NULL,
    [SDD DOB] datetime NULL,
    [SDD Herd Book No] nvarchar(100) NULL,
    [SDD Colour] nvarchar(100) NULL,
    [SDDS Name] nvarchar(100) NULL,
    [SDDS Management No] nvarchar(100) NULL,
    [SDDS Tag] nvarchar(100) NULL,
    [SDDS DOB] datetime NULL,
    [SDDS Herd Book No] nvarchar(100) NULL,
    [SDDS Colour] nvarchar(100) NULL,
    [SDDD Name] nvarchar(100) NULL,
    [SDDD Management No] nvarchar(100) NULL,
    [SDDD Tag] nvarchar(100) NULL,
    [SDDD DOB] datetime NULL,
    [SDDD Herd Book No] nvarchar(100) NULL,
    [SDDD Colour] nvarchar(100) NULL,
    [D Name] nvarchar(100) NULL,
    [D Management No] nvarchar(100) NULL,
    [D Tag] nvarchar(100) NULL,
    [D DOB] datetime NULL,
    [D Herd Book No] nvarchar(100) NULL,
    [D Colour] nvarchar(100) NULL,
    [DS Name] nvarchar(100) NULL,
    [DS Management No] nvarchar(100) NULL,
    [DS Tag] nvarchar(100) NULL,
    [DS DOB] datetime NULL,
    [DS Herd Book No] nvarchar(100) NULL,
    [DS Colour] nvarchar(100) NULL,
    [DD Name] nvarchar(100) NULL,
    [DD Management No] nvarchar(100) NULL,
    [DD Tag] nvarchar(100) NULL,
    [DD DOB] datetime NULL,
    [DD Herd Book No] nvarchar(100) NULL,
    [DD Colour] nvarchar(100) NULL,
    [DSS Name] nvarchar(100) NULL,
    [DSS Management No] nvarchar(100) NULL,
    [DSS Tag] nvarchar(100) NULL,
    [DSS DOB] datetime NULL,
    [DSS Herd Book No] nvarchar(100) NULL,
    [DSS Colour] nvarchar(100) NULL,
    [DSSD Name] nvarchar(100) NULL,
    [DSSD Management No] nvarchar(100) NULL,
    [DSSD Tag] nvarchar(100) NULL,
    [DSSD DOB] datetime NULL,
    [DSSD Herd Book No] nvarchar(100) NULL,
    [DSSD Colour] nvarchar(100) NULL,
    [DSSS Name] nvarchar(100) NULL,
    [DSSS Management No] nvarchar(100) NULL,
    [DSSS Tag] nvarchar(100) NULL,
    [DSSS DOB] datetime NULL,
    [DSSS Herd Book No] nvarchar(100) NULL,
    [DSSS Colour] nvarchar(100) NULL,
    [DSD Name] nvarchar(100) NULL,
    [DSD Management No] nvarchar(100) NULL,
    [DSD Tag] nvarchar(100) NULL,
    [DSD DOB] datetime NULL,
    [DSD Herd Book No] nvarchar(100) NULL,
    [DSD Colour] nvarchar(100) NULL,
    [DSDS Name] nvarchar(100) NULL,
    [DSDS Management No] nvarchar(100) NULL,
    [DSDS Tag] nvarchar(100) NULL,
    [DSDS DOB] datetime NULL,
    [DSDS Herd Book No] nvarchar(100) NULL,
    [DSDS Colour] nvarchar(100) NULL,
    [DSDD Name] nvarchar(100) NULL,
    [DSDD Management No] nvarchar(100) NULL,
    [DSDD Tag] nvarchar(100) NULL,
    [DSDD DOB] datetime NULL,
    [DSDD Herd Book No] nvarchar(100) NULL,
    [DSDD Colour] nvarchar(100) NULL,
    [DDS Name] nvarchar(100) NULL,
    [DDS Management No] nvarchar(100) NULL,
    [DDS Tag] nvarchar(100) NULL,
    [DDS DOB] datetime NULL,
    [DDS Herd Book No] nvarchar(100) NULL,
    [DDS Colour] nvarchar(100) NULL,
    [DDSD Name] nvarchar(100) NULL,
    [DDSD Management No] nvarchar(100) NULL,
    [DDSD Tag] nvarchar(100) NULL,
    [DDSD DOB] datetime NULL,
    [DDSD Herd Book No] nvarchar(100) NULL,
    [DDSD Colour] nvarchar(100) NULL,
    [DDSS Name] nvarchar(100) NULL,
    [DDSS Management No] nvarchar(100) NULL,
    [DDSS Tag] nvarchar(100) NULL,
    [DDSS DOB] datetime NULL,
    [DDSS Herd Book No] nvarchar(100) NULL,
    [DDSS Colour] nvarchar(100) NULL,
    [DDD Name] nvarchar(100) NULL,
    [DDD Management No] nvarchar(100) NULL,
    [DDD Tag] nvarchar(100) NULL,
    [DDD DOB] datetime NULL,
    [DDD Herd Book No] nvarchar(100) NULL,
    [DDD Colour] nvarchar(100) NULL,
    [DDDD Name] nvarchar(100) NULL,
    [DDDD Management No] nvarchar(100) NULL,
    [DDDD Tag] nvarchar(100) NULL,
    [DDDD DOB] datetime NULL,
    [DDDD Herd Book No] nvarchar(100) NULL,
    [DDDD Colour] nvarchar(100) NULL,
    [DDDS Name] nvarchar(100) NULL,
    [DDDS Management No] nvarchar(100) NULL,
    [DDDS Tag] nvarchar(100) NULL,
    [DDDS DOB] datetime NULL,
    [DDDS Herd Book No] nvarchar(100) NULL,
    [DDDS Colour] nvarchar(100) NULL
)
GO

CREATE TABLE [JerseySABullPedigree] (
    [DIERREK] nvarchar(50) NULL,
    [S] nvarchar(100) NULL,
    [SS] nvarchar(100) NULL,
    [SD] nvarchar(100) NULL,
    [SSS] nvarchar(100) NULL,
    [SSD] nvarchar(100) NULL,
    [SDS] nvarchar(100) NULL,
    [SDD] nvarchar(100) NULL,
    [D] nvarchar(100) NULL,
    [DS] nvarchar(100) NULL,
    [DD] nvarchar(100) NULL,
    [DDS] nvarchar(100) NULL,
    [DDD] nvarchar(100) NULL,
    [DSD] nvarchar(100) NULL,
    [DSS] nvarchar(100) NULL
)
GO

-- A herd's stock of unused ear tags, with the EID of each where known (AnimalManager.TagList)
CREATE TABLE [FreeTagList] (
    [InternalHerdID] bigint NOT NULL,
    [FreeTagNo] nvarchar(50) NOT NULL,
    [ElectronicID] bigint NULL
)
GO

-- Ear tags that can be ordered (ExternalInterfaceManager.TagOrdering): each type, whether it is a replacement, and
-- whether DEFRA (GB) or DARD NI approves it; each supplier's product codes and prices by quantity ordered
CREATE TABLE [TagTypes] (
    [TagTypeID] int NOT NULL,
    [Description] nvarchar(100) NULL,
    [Replacement] int NOT NULL,
    [DEFRA] int NOT NULL,
    [DARDNI] int NOT NULL
)
GO

CREATE TABLE [TagSuppliers] (
    [TagTypeID] int NOT NULL,
    [SupplierCode] int NOT NULL,
    [OrderCodeGB] nvarchar(50) NULL,
    [OrderCodeNI] nvarchar(50) NULL,
    [<5] float NULL,
    [<20] float NULL,
    [<25] float NULL,
    [25+] float NULL
)
GO

-- The herd's reference lists: group moves, common breeds, drafting list, alert groups and pictures
CREATE TABLE [GroupHistory] (
    [InternalAnimalID] bigint NOT NULL,
    [GroupID] int NULL,
    [InDate] datetime NULL,
    [IsReportGroup] int NULL
)
GO

CREATE TABLE [CommonBreed] (
    [InternalHerdID] bigint NOT NULL,
    [Breed] int NULL,
    [IsDefault] int NULL
)
GO

CREATE TABLE [DraftingList] (
    [InternalAnimalID] bigint NOT NULL,
    [RequestedDate] datetime NULL,
    [StartDraft] datetime NULL,
    [EndDraft] datetime NULL,
    [Direction] int NULL,
    [DraftType] int NULL
)
GO

CREATE TABLE [AlertGroup] (
    [InternalHerdID] bigint NOT NULL,
    [Group] int NULL
)
GO

CREATE TABLE [AnimalPicture] (
    [InternalAnimalID] bigint NOT NULL,
    [UploadDateTime] datetime NOT NULL,
    [PictureSize] int NULL,
    [PictureType] nvarchar(50) NULL,
    [Notes] nvarchar(max) NULL,
    [Picture] varbinary(max) NULL,
    PRIMARY KEY ([InternalAnimalID], [UploadDateTime])
)
GO

-- The animals of a sheep movement, one row each (AnimalManager.AnimalMovementNumber)
CREATE TABLE [AnimalMovementNumber] (
    [ElectronicID] bigint NULL,
    [InternalAnimalID] bigint NULL,
    [VisualID] nvarchar(max) NULL,
    [KillNo] int NULL,
    [Type] int NULL,
    [Breed] int NULL,
    [Sex] int NULL,
    [Age] int NULL,
    [MovementID] bigint NULL
)
GO

-- Carcass and kill data of an animal (AnimalManager.CarcassInfo, AnimalCut, CarcassDeduction)
CREATE TABLE [CarcassInfo] (
    [InternalAnimalID] bigint NULL,
    [Grade] int NULL,
    [FatClass] int NULL,
    [IgnoreGutContent] int NULL,
    [ColdDeadWeight] float NULL,
    [KillOutPercent] float NULL,
    [Age] int NULL,
    [Fatness] float NULL,
    [Conformation] int NULL,
    [KillSequence] int NULL,
    [RealSlaughterWeight] int NULL,
    [Damage] int NULL,
    [NumericGrade] int NULL,
    [RibEyeScore] int NULL,
    [MuscleColour] int NULL,
    [Notes] nvarchar(max) NULL,
    [PencePerKilo] float NULL
)
GO

CREATE TABLE [AnimalCut] (
    [InternalAnimalID] bigint NULL,
    [CutType] int NULL,
    [Weight] float NULL,
    [ScaleID] int NULL,
    [DoneDateTime] datetime NULL,
    [Destination] int NULL
)
GO

CREATE TABLE [CarcassDeduction] (
    [InternalAnimalID] bigint NULL,
    [DeductionType] int NULL,
    [Amount] float NULL
)
GO


-- What the NI abattoir's kill data says of an animal (AnimalManager.NorthernIrelandAnimal)
CREATE TABLE [NorthernIrelandAnimal] (
    [InternalAnimalID] bigint NULL,
    [Dbes] nvarchar(max) NULL,
    [Lno] nvarchar(max) NULL,
    [Nno] nvarchar(max) NULL,
    [BadMovementTrace] nvarchar(max) NULL,
    [TseSample] nvarchar(max) NULL,
    [TseCategory] nvarchar(max) NULL,
    [DeathType] nvarchar(max) NULL,
    [CallNo] nvarchar(max) NULL,
    [NfssNo] nvarchar(max) NULL,
    [ContactNo] nvarchar(max) NULL,
    [NotificationDateTime] datetime NULL,
    [OTwentyFour] nvarchar(max) NULL,
    [OThirty] nvarchar(max) NULL,
    [OForty] nvarchar(max) NULL,
    [OEight] nvarchar(max) NULL
)
GO
