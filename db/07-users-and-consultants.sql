-- Users (UserManager.User), their roles and interest areas, and the log of their log-ins
CREATE TABLE [User] (
    [InternalUserID] bigint NULL,
    [Title] int NULL,
    [FirstName] nvarchar(max) NULL,
    [SecondName] nvarchar(max) NULL,
    [DateOfBirth] datetime NULL,
    [Occupation] nvarchar(max) NULL,
    [Username] nvarchar(100) NULL,
    [Password] nvarchar(max) NULL,
    [MothersMaiden] nvarchar(max) NULL,
    [ReqRegistrationDate] datetime NULL,
    [RegistrationStatus] int NULL,
    [AcceptedConditions] int NULL,
    [CultureString] nvarchar(max) NULL,
    [ReceiveEmail] int NULL,
    [NotificationMethod] int NULL,
    [NotificationAdvance] int NULL
)
GO

CREATE TABLE [AccessLog] (
    [UserName] nvarchar(100) NULL,
    [AccessDate] datetime NULL,
    [Allowed] int NULL
)
GO

CREATE TABLE [Roles] (
    [InternalUserID] bigint NOT NULL,
    [RoleID] int NOT NULL
)
GO

CREATE TABLE [UserToInterestArea] (
    [InternalUserID] bigint NOT NULL,
    [InterestArea] int NOT NULL
)
GO

-- The businesses a consultant (or aggregator) looks after (AdminManager.Consultant)
CREATE TABLE [ConsultantMapper] (
    [EnterpriseID] bigint NOT NULL,
    [ConsultantEnterpriseID] bigint NOT NULL,
    [InUse] int NULL,
    [ManagementCode] nvarchar(50) NULL
)
GO

-- The GaldaTor scheme's calf prices (AdminManager.Consultant.SetGaldaTorPrice): each breed's category, and the
-- category's price by sex (B bull, F heifer) as a share of the average carcass weight for a calf of 45-50 kg and an
-- amount added for a calf of each other weight
CREATE TABLE [CalfPaymentBreedCategory] (
    [BreedCategory] int NOT NULL,
    [BreedName] nvarchar(max) NULL
)
GO

CREATE TABLE [CalfPayment] (
    [BreedCategory] int NOT NULL,
    [Sex] nvarchar(1) NULL,
    [45_50_Percentage] float NULL,
    [40_Deviation] float NULL,
    [55_Deviation] float NULL,
    [60_Deviation] float NULL,
    [65_Deviation] float NULL
)
GO

-- Planned finishing and transfer of beef animals (AnimalManager.AnimalPrediction)
CREATE TABLE [AnimalPrediction] (
    [InternalAnimalID] bigint NULL,
    [DateOfPrediction] datetime NULL,
    [TargetFinishWeight] float NULL,
    [PlannedTransferDate] datetime NULL,
    [PlannedTransferTo] nvarchar(max) NULL,
    [TargetFinishDate] datetime NULL,
    [ConfirmedFinishDate] datetime NULL,
    [PlannedDestiny] int NULL
)
GO

-- A business's notification credits and subscription (AdminManager.BillingControl)
CREATE TABLE [BillingControl] (
    [EnterpriseID] bigint NOT NULL PRIMARY KEY,
    [SMSRemaining] int NULL,
    [FaxRemaining] int NULL,
    [SubscriptionEndDate] datetime NULL,
    [AmountOutstanding] float NULL,
    [PaymentDueDate] datetime NULL,
    [MaxBCM] int NULL,
    [MaxHerd] int NULL
)
GO

-- Text messages sent and received (ExternalInterfaceManager.SMSMessage)
CREATE TABLE [SMSMessage] (
    [SmsID] bigint NOT NULL,
    [EnterpriseID] bigint NULL,
    [Message] nvarchar(max) NULL,
    [DateTransmitted] datetime NULL,
    [Direction] int NULL,
    [Error] nvarchar(max) NULL,
    [Keyword] nvarchar(50) NULL,
    [Resolved] int NULL,
    [Type] nvarchar(50) NULL
)
GO

-- The mobile-app devices a user signed in on, with their push tokens (UserManager.ContactDetails)
CREATE TABLE [AppDeviceUser] (
    [DeviceID] nvarchar(200) NOT NULL,
    [InternalUserID] bigint NOT NULL,
    [AppToken] nvarchar(max) NULL,
    [Manufacturer] nvarchar(100) NULL,
    [Model] nvarchar(100) NULL
)
GO
