-- Cogent's bull list as SyncWithCogentNavision loads it from Navision (ExternalInterfaceManager.CogentBull)
CREATE TABLE [CogentBull] (
    [DateAdded] datetime NULL,
    [CogentItemNo] nvarchar(50) NULL,
    [BatchNo] nvarchar(50) NULL,
    [Name] nvarchar(100) NULL,
    [AiCode] nvarchar(50) NULL,
    [HerdBookNumber] nvarchar(50) NULL
)
GO
