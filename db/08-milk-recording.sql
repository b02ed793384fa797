-- Milk recording: a herd's test days (MilkRecordManager.MilkRecording) and each cow's current lactation and its tests
-- (CurrentLactationAnimalInfo, CurrentLactationMilkTest), read by the breeding and vet lists of LifecycleManager
CREATE TABLE [MilkRecording] (
    [InternalHerdID] bigint NOT NULL,
    [RecordingDate] datetime NOT NULL,
    [CowsInMilk] int NULL,
    [CowsDry] int NULL,
    [CowsInHerd] int NULL,
    [HeifersInMilk] int NULL,
    [AveYield] float NULL,
    [AveButterFat] float NULL,
    [AveProtein] float NULL,
    [AveLactose] float NULL,
    [AveCellCount] int NULL,
    [NumMilkCows] int NULL,
    [AveDaysInMilk] int NULL,
    [CowsRecorded] int NULL,
    [HerdTotalWom] float NULL,
    [HerdTotalWof] float NULL,
    [HerdTotalWop] float NULL,
    [HerdTotalCellCount] int NULL,
    [InfoSource] int NULL
)
GO

CREATE TABLE [CurrentLactationAnimalInfo] (
    [InternalAnimalID] bigint NOT NULL,
    [InternalHerdID] bigint NULL,
    [PrevCalfDate] datetime NULL,
    [ThisCalfDate] datetime NULL,
    [LactationNumber] int NULL,
    [Complete305] int NULL,
    [TotalDays] float NULL,
    [TotalFat] float NULL,
    [TotalMilk] float NULL,
    [TotalProtein] float NULL,
    [TotalLactose] float NULL,
    [FatPercent] float NULL,
    [ProteinPercent] float NULL,
    [LactosePercent] float NULL,
    [TotalValue] float NULL,
    [AvePPL] float NULL,
    [FvrInd] nvarchar(10) NULL,
    [AveCellCount] int NULL,
    [DryDays] int NULL
)
GO

CREATE TABLE [CurrentLactationMilkTest] (
    [InternalAnimalID] bigint NOT NULL,
    [InternalHerdID] bigint NULL,
    [RecordingDate] datetime NOT NULL,
    [EstResInd] int NULL,
    [TimesMilked] int NULL,
    [ABSampInd] int NULL,
    [MilkYield] float NULL,
    [ButterFat] float NULL,
    [Protein] float NULL,
    [Lactose] float NULL,
    [CellCount] int NULL
)
GO

-- A cow's completed lactations and her national milk-recording identity (MilkRecordManager.CompletedLactationInfo, MilkTestAnimalInfo)
CREATE TABLE [CompletedLactationInfo] (
    [InternalAnimalID] bigint NULL,
    [InternalHerdID] bigint NULL,
    [LactationNumber] int NULL,
    [CalfDate] datetime NULL,
    [DryDays] int NULL,
    [Days] float NULL,
    [Yield] float NULL,
    [Fat] float NULL,
    [Protein] float NULL,
    [Lactose] float NULL,
    [CalfInterval] int NULL,
    [EndDate] datetime NULL,
    [EndReason] int NULL,
    [NoTests] int NULL,
    [AveCellCount] int NULL,
    [CellsOverLimit] int NULL,
    [NatDays] float NULL,
    [NatYield] float NULL,
    [NatFat] float NULL,
    [NatProtein] float NULL,
    [NatLactose] float NULL,
    [NatEndDate] datetime NULL,
    [NatEndReason] int NULL,
    [NatNoTests] int NULL,
    [NatAveCellCount] int NULL,
    [NatCellsOverLimit] int NULL
)
GO

CREATE TABLE [MilkTestAnimalInfo] (
    [InternalAnimalID] bigint NULL,
    [LiveFlag] int NULL,
    [LineNo] nvarchar(max) NULL,
    [BreedID] nvarchar(max) NULL,
    [IdNo] nvarchar(max) NULL,
    [IdType] int NULL,
    [PedStatus] nvarchar(max) NULL,
    [AuthHBNInd] nvarchar(max) NULL,
    [AuthEBNInd] nvarchar(max) NULL,
    [OtherBrd] nvarchar(max) NULL,
    [OtherID] nvarchar(max) NULL,
    [CalfCowInd] int NULL,
    [DateEntHerd] datetime NULL,
    [DateLeftHerd] datetime NULL,
    [ReasonLeft] nvarchar(max) NULL,
    [ClassChng] nvarchar(max) NULL,
    [ShortName] nvarchar(max) NULL,
    [LongName] nvarchar(max) NULL,
    [SireBreed] nvarchar(max) NULL,
    [SireID] nvarchar(max) NULL,
    [SireIDType] int NULL,
    [DamBreed] nvarchar(max) NULL,
    [DamID] nvarchar(max) NULL,
    [DamIDType] int NULL,
    [DamPedStatus] nvarchar(max) NULL,
    [DamAuthInd] nvarchar(max) NULL,
    [EvalGroup] int NULL,
    [SrcCode] int NULL,
    [EvaluationDate] datetime NULL,
    [PtaMilk] nvarchar(max) /*uint*/ NULL,
    [PtaFatKg] float NULL,
    [PtaProteinKg] float NULL,
    [PtaFatPercent] float NULL,
    [PtaProteinPercent] float NULL,
    [Reliability] int NULL
)
GO

-- The milk buyer's price settings of a herd (MilkRecordManager.MilkChequePayoutSettings)
CREATE TABLE [MilkChequePayoutSettings] (
    [InternalHerdID] bigint NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [BasePrice] float NULL,
    [ProteinPrice] float NULL,
    [FatPrice] float NULL,
    [ContractType] int NULL,
    [FatLowThreshold] float NULL,
    [FatHighThreshold] float NULL,
    [ProteinLowThreshold] float NULL,
    [ProteinHighThreshold] float NULL,
    [ProteinThresholdIncrement] float NULL,
    [FatThresholdIncrement] float NULL,
    [ProteinBonusPenalty] float NULL,
    [FatBonusPenalty] float NULL,
    [OtherBonus] float NULL,
    [CellCountThresholdNumber] int NULL,
    [CellCountThresholdOne] int NULL,
    [CellCountThresholdTwo] int NULL,
    [CellCountThresholdThree] int NULL,
    [CellCountThresholdFour] int NULL,
    [CellCountThresholdFive] int NULL,
    [CellCountThresholdSix] int NULL,
    [CellCountThresholdSeven] int NULL,
    [CellCountThresholdEight] int NULL,
    [CellCountThresholdNine] int NULL,
    [CellCountThresholdTen] int NULL,
    [CellCountBonusPenaltyOne] float NULL,
    [CellCountBonusPenaltyTwo] float NULL,
    [CellCountBonusPenaltyThree] float NULL,
    [CellCountBonusPenaltyFour] float NULL,
    [CellCountBonusPenaltyFive] float NULL,
    [CellCountBonusPenaltySix] float NULL,
    [CellCountBonusPenaltySeven] float NULL,
    [CellCountBonusPenaltyEight] float NULL,
    [CellCountBonusPenaltyNine] float NULL,
    [CellCountBonusPenaltyMax] float NULL,
    [CellCountBonusPenaltyTen] float NULL
)
GO

-- The milk tanker's collections with their lab results (MilkRecordManager.BulkTankRecording)
CREATE TABLE [BulkTankRecording] (
    [InternalHerdID] bigint NULL,
    [PickUpDate] datetime NULL,
    [TicketID] bigint NULL,
    [Weight] float NULL,
    [Fat] float NULL,
    [Protein] float NULL,
    [Lactose] float NULL,
    [Snf] float NULL,
    [Osol] float NULL,
    [Scc] int NULL
)
GO

-- Who records a herd's milk, and the herd number the recorder knows it by (MilkRecordManager.MilkRecordingProfileInfo);
-- kept by the milk-recording set-up page
CREATE TABLE [MilkRecordingProfileInfo] (
    [InternalHerdID] bigint NOT NULL PRIMARY KEY,
    [RecordingType] int NULL,
    [TorrovelHerdNumber] nvarchar(50) NULL
)
GO
