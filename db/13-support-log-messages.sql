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

-- Members' news and the interest areas each item is for (UserManager.NewsItem, MemberNews)
CREATE TABLE [MemberNews] (
    [NewsItemID] bigint NOT NULL,
    [DatePosted] datetime NULL,
    [Headline] nvarchar(max) NULL,
    [Abstract] nvarchar(max) NULL,
    [Details] nvarchar(max) NULL,
    [Details2] nvarchar(max) NULL,
    [LinkType] nvarchar(max) NULL,
    [AttachmentLocation] nvarchar(max) NULL
)
GO

CREATE TABLE [NewsToInterestArea] (
    [NewsItemID] bigint NOT NULL,
    [InterestArea] int NOT NULL
)
GO

-- A user's personal organiser: appointments and to-dos (UserManager.OrganiserEvent)
CREATE TABLE [OrganiserEvents] (
    [InternalUserID] bigint NULL,
    [OrganiserEventID] bigint NULL,
    [Description] nvarchar(max) NULL,
    [StartDateTime] datetime NULL,
    [EndDateTime] datetime NULL,
    [Location] nvarchar(max) NULL,
    [Notes] nvarchar(max) NULL,
    [Reminder] int NULL,
    [PreEventRemindersSent] int NULL,
    [PostEventRemindersSent] int NULL,
    [Done] int NULL,
    [Urgency] int NULL,
    [Type] int NULL
)
GO
