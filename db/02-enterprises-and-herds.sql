-- Herds (AnimalManager.Herd: WriteHerdToDatabase writes, LoadFromDatabase reads every property)
CREATE TABLE [Herd] (
    [InternalHerdID] bigint NOT NULL PRIMARY KEY,
    [EnterpriseID] bigint NOT NULL,
    [MinistryHerdNumber] nvarchar(50) NULL,
    -- the herd mark tag orders quote after the herd number (ExternalInterfaceManager.TagOrdering)
    [HerdMark] nvarchar(50) NULL,
    [ClientRefNo] nvarchar(50) NULL,
    [FriendlyName] nvarchar(100) NULL,
    [BTDeviceName] nvarchar(100) NULL,
    [BTWeigherDeviceName] nvarchar(100) NULL,
    [BTWeigherDeviceType] int NULL,
    [BTReaderDeviceType] int NULL,
    [GovUsername] nvarchar(100) NULL,
    [GovPassword] nvarchar(100) NULL,
    [GovGatewayUsername] nvarchar(100) NULL,
    [GovGatewayPassword] nvarchar(100) NULL,
    [BcmsLocID] nvarchar(50) NULL,
    [Ppsn] nvarchar(50) NULL,
    [Vat] nvarchar(50) NULL,
    [Cro] nvarchar(50) NULL,
    [Pac] nvarchar(50) NULL,
    [HerdType] int NOT NULL,
    [GovType] int NULL,
    [Capacity] int NULL,
    -- a herd a consultant no longer follows (Consultant.ListInUseHerds, ListInUseLiveAnimals)
    [Hidden] int NOT NULL DEFAULT 0,
    -- a sheep flock's export (EAC) country and trade, and whether it uses DARD's test services (DARDWebServiceInterface)
    [EacCountry] nvarchar(50) NULL,
    [TypeOfTrade] nvarchar(50) NULL,
    [IsTest] int NULL,
    -- an abattoir's PIN for DARD's meat services (WebServiceInterface)
    [PinNumber] nvarchar(50) NULL,
    -- the flock's TORROVEL customer number; flocks with one are uploaded (TagTORROVELInterface.UploadAll)
    [TagProjectID] int NULL
)
GO

-- The plug-ins (paid packages) an enterprise has taken (UserManager.UserPlugIn); PlugInID is a UserManager.ePlugIns
CREATE TABLE [UserPlugIns] (
    [EnterpriseID] bigint NOT NULL,
    [PlugInID] int NOT NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL
)
GO

-- Businesses (EnterpriseManager.Enterprise)
CREATE TABLE [Enterprise] (
    [EnterpriseID] bigint NOT NULL PRIMARY KEY,
    [ThirdPartyAccountNo] nvarchar(50) NULL,
    [ThirdPartyCustomerType] int NULL,
    [VatNumber] nvarchar(50) NULL,
    [CompanyName] nvarchar(200) NULL,
    [CompanyType] int NULL,
    [OtherCompanyType] nvarchar(100) NULL,
    [Keywords] nvarchar(max) NULL,
    [ProductInfo] nvarchar(max) NULL,
    [DateAdded] datetime NULL,
    [DirectoryStatus] int NULL,
    [Package] int NULL,
    [MainPictureType] nvarchar(50) NULL,
    [MainPictureSize] int NULL,
    [MainPicture] varbinary(max) NULL,
    [OwnedByEnterpriseID] bigint NULL,
    [ThumbPictureType] nvarchar(50) NULL,
    [ThumbPictureSize] int NULL,
    [ThumbPicture] varbinary(max) NULL,
    [AddedByUserID] bigint NULL
)
GO

-- The users of each business (EnterpriseManager.Enterprise)
CREATE TABLE [EnterpriseUserMapper] (
    [InternalUserID] bigint NOT NULL,
    [Owner] int NOT NULL,
    [EnterpriseID] bigint NOT NULL
)
GO

-- Addresses of businesses and users (UserManager.ContactDetails)
CREATE TABLE [ContactDetails] (
    [InternalUserID] bigint NULL,
    [EnterpriseID] bigint NULL,
    [ContactType] int NULL,
    [AddressLine1] nvarchar(max) NULL,
    [AddressLine2] nvarchar(max) NULL,
    [Town] nvarchar(max) NULL,
    [County] int NULL,
    [Postcode] nvarchar(max) NULL,
    [Country] int NULL,
    [TelephoneNo] nvarchar(max) NULL,
    [MobileNumber] nvarchar(max) NULL,
    [FaxNo] nvarchar(max) NULL,
    [WebSite] nvarchar(max) NULL,
    [ContactName] nvarchar(max) NULL,
    [Longitude] float NULL,
    [Latitude] float NULL,
    [StateID] int NULL,
    [CountyString] nvarchar(max) NULL,
    [EmailAddress] nvarchar(max) NULL
)
GO

-- Semen and bulls a business holds (EnterpriseManager.SireStock)
CREATE TABLE [SireStock] (
    [EnterpriseID] bigint NULL,
    [SireStockID] bigint NULL,
    [Prefix] nvarchar(max) NULL,
    [Breed] int NULL,
    [QuantityPurchased] float NULL,
    [QuantityRemaining] float NULL,
    [NationalID] nvarchar(max) NULL,
    [SrGrade] nvarchar(max) NULL,
    [SerialNo] int NULL,
    [BatchNo] nvarchar(max) NULL,
    [AiCode] nvarchar(max) NULL,
    [LocationCode] int NULL,
    [BinCode] int NULL,
    [Classification] int NULL,
    [NotInUse] int NULL,
    [Cost] float NULL,
    [PurchaseDate] datetime NULL,
    [Name] nvarchar(max) NULL,
    [ExpiryDate] datetime NULL,
    [HerdBookNumber] nvarchar(max) NULL,
    [SemenText] nvarchar(max) NULL
)
GO
