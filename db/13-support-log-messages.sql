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

-- Page and audit texts in each culture (UIControls.MultiCultureControl): the audit's items, help and groups by ID
CREATE TABLE [MultiCulture] (
    [CultureString] nvarchar(20) NOT NULL,
    [AreaName] nvarchar(100) NOT NULL,
    [ControlID] nvarchar(100) NOT NULL,
    [Text] nvarchar(max) NULL,
    [MasterID] nvarchar(100) NULL
)
GO
INSERT INTO [MultiCulture] ([CultureString], [AreaName], [ControlID], [Text]) VALUES
    ('en-GB', 'Audit', '101', 'Cubicle comfort'), ('en-GB', 'Audit', '102', 'Water troughs'), ('en-GB', 'Audit', '103', 'Feed face'),
    ('en-GB', 'Audit', '111', 'Lying time, bedding and cubicle size'), ('en-GB', 'Audit', '201', 'Housing'), ('en-GB', 'Audit', '202', 'Nutrition')
GO

-- The items of an audit (AuditManager.AuditCollection): its texts by MultiCulture ID, its group and weighting
CREATE TABLE [AuditItem] (
    [AuditItemID] bigint NOT NULL PRIMARY KEY,
    [AuditType] int NOT NULL,
    [EntityType] int NOT NULL,
    [State] int NOT NULL,
    [DescriptionID] int NULL,
    [HelpID] int NULL,
    [GroupID] int NULL,
    [GroupWeighting] float NULL,
    [MinValue] float NOT NULL DEFAULT 0,
    [MaxValue] float NOT NULL DEFAULT 3,
    [Increments] float NOT NULL DEFAULT 1,
    [DataEntryOrder] int NULL
)
GO
-- the dairy walk-through of a herd
INSERT INTO [AuditItem] ([AuditItemID], [AuditType], [EntityType], [State], [DescriptionID], [HelpID], [GroupID], [GroupWeighting], [DataEntryOrder]) VALUES
    (1, 1, 2, 1, 101, 111, 201, 1.0, 1), (2, 1, 2, 1, 102, 0, 201, 1.0, 2), (3, 1, 2, 1, 103, 0, 202, 2.0, 3)
GO

-- The scores an audit gave (AuditManager.AuditEvent)
CREATE TABLE [AuditEvent] (
    [EntityID] bigint NULL,
    [EntityType] int NULL,
    [AuditType] int NULL,
    [Score] float NULL,
    [AuditItemID] bigint NULL,
    [DoneDate] datetime NULL,
    [DateLastUpdated] datetime NULL,
    [InternalUserID] bigint NULL
)
GO
