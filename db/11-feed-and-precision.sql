-- Feed rules: how much a cow is fed by her yield, by herd, group or animal (FeedManager.FeedRule, FeedRuleVariable)
CREATE TABLE [FeedRule] (
    [InternalHerdID] bigint NULL,
    [InternalAnimalID] bigint NULL,
    [FeedRuleID] bigint NULL,
    [Name] nvarchar(max) NULL,
    [EntityValue] float NULL,
    [GroupID] int NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [DateRecordLastUpdated] datetime NULL,
    [FeedVariableType] int NULL
)
GO

CREATE TABLE [FeedRuleVariable] (
    [FeedRuleID] bigint NULL,
    [BreedingStage] int NULL,
    [Amount] float NULL,
    [VariableValue] float NULL
)
GO

-- Precision sensors (PrecisionManager): readings, the uploads waiting to be matched to animals, alerts and settings
CREATE TABLE [PrecisionMeasurement] (
    [InternalAnimalID] bigint NULL,
    [Type] int NULL,
    [MeasurementValue] float NULL,
    [TimeStamp] datetime NULL,
    [DateRecordCreated] datetime NULL,
    [SupplierID] int NULL
)
GO

CREATE TABLE [TemperatureCache] (
    [ElectronicID] bigint NULL,
    [InternalHerdID] bigint NULL,
    [TimeStamp] datetime NULL,
    [DateRecordCreated] datetime NULL,
    [MeasurementValue] float NULL
)
GO

CREATE TABLE [PrecisionAlert] (
    [EntityID] bigint NULL,
    [EntityType] int NULL,
    [AlertType] int NULL,
    [Status] int NULL,
    [TimeStamp] datetime NULL,
    [DateLastUpdated] datetime NULL,
    [Message] nvarchar(max) NULL
)
GO

CREATE TABLE [PrecisionSetting] (
    [EntityID] bigint NULL,
    [EntityType] int NULL,
    [LowTempThreshold] float NULL,
    [HighTempThreshold] float NULL,
    [NoOfMinutesWindow] int NULL,
    [AlertOnWater] int NULL,
    [NoOfTimesAllowedOut] int NULL,
    [DateOfLastUpdate] datetime NULL,
    [NotificationMethod] int NULL
)
GO

