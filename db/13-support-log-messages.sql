-- Support calls, the activity log and the message board (AdminManager.CallLog, Utilities.Logger, UserInteraction.Message)
CREATE TABLE [CallLog] (
    [CallLogID] bigint NULL,
    [CreationDate] datetime NULL,
    [DateOfLastUpdate] datetime NULL,
    [EnterpriseID] bigint NULL,
    [SupplierEnterpriseID] bigint NULL,
    [BuyerEnterpriseID] bigint NULL,
    [SupplyChainScheme] int NULL,
    [Status] int NULL,
    [NoAvailable] int NULL,
    [Notes] nvarchar(max) NULL
)
GO

CREATE TABLE [Logger] (
    [LogID] bigint NULL,
    [EnterpriseID] bigint NULL,
    [HerdID] bigint NULL,
    [UserID] bigint NULL,
    [LogType] int NULL,
    [LogOriginator] int NULL,
    [LogMessage] nvarchar(max) NULL,
    [Acknowledged] int NULL,
    [DateTimestamp] datetime NULL
)
GO

CREATE TABLE [Message] (
    [MessageID] bigint NULL,
    [ParentMessageID] bigint NULL,
    [Subject] nvarchar(max) NULL,
    [Text] nvarchar(max) NULL,
    [InternalUserID] bigint NULL,
    [Blocked] int NULL,
    [InterestArea] int NULL,
    [GroupSpecific] int NULL,
    [PostDate] datetime NULL
)
GO
