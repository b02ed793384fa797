-- What the delete jobs also clear (AdminManager.UserAdministration): an abattoir's details, breed-society details of
-- a herd, government registrations of animals, a farm's details, trade items; and the batch thread's schedule
CREATE TABLE [AbattoirDetails] (
    [EnterpriseID] bigint NULL,
    [ProcessorName] int NULL,
    [Username] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [ProducerCode] nvarchar(max) NULL
)
GO

CREATE TABLE [BreedSocietyInfo] (
    [InternalHerdID] bigint NULL,
    [BreedSocietyInfoID] bigint NULL,
    [Type] int NULL,
    [Prefix] nvarchar(max) NULL,
    [RegistrationBody] int NULL,
    [Pin] nvarchar(max) NULL
)
GO

CREATE TABLE [ExternalRegistration] (
    [RegistrationID] bigint NULL,
    [BreedSocietyInfoID] bigint NULL,
    [InternalAnimalID] bigint NULL,
    [RequestedDate] datetime NULL,
    [LastWritten] datetime NULL,
    [Reply] nvarchar(max) NULL,
    [Registered] int NULL
)
GO

CREATE TABLE [FarmEnterprise] (
    [EnterpriseID] bigint NULL,
    [milkRecCompany] int NULL,
    [milkBuyer] int NULL,
    [informAI] int NULL,
    [AiMobileNo] nvarchar(max) NULL,
    [AiEmailAddress] nvarchar(max) NULL,
    [RPATRegNo] nvarchar(max) NULL,
    [MilkBuyerNo] nvarchar(max) NULL,
    [QuotaYear] int NULL,
    [AssignedQuota] int NULL,
    [ButterFatBase] float NULL,
    [YearToDateSupply] int NULL,
    [ButterFatAveToDate] float NULL,
    [TORROVELUsername] nvarchar(max) NULL,
    [TORROVELPassword] nvarchar(max) NULL,
    [LastUpdated] datetime NULL,
    [FarmSize] float NULL,
    [ConAcre] float NULL,
    [APHISUsername] nvarchar(max) NULL,
    [APHISPassword] nvarchar(max) NULL
)
GO

-- kept by the trading pages
CREATE TABLE [TradeItem] (
    [EnterpriseID] bigint NOT NULL,
    [Type] int NULL,
    [Description] nvarchar(max) NULL
)
GO

-- When each batch process last ran (UserAdministration.batchRun)
CREATE TABLE [BatchProcess] (
    [Type] int NOT NULL,
    [State] int NULL,
    [ConfigState] int NULL,
    [WaitPeriod] int NULL,
    [RunTimes] int NULL
)
GO
