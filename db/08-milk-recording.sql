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
