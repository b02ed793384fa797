-- Accounts (AccountsManager): a business's accounts and the entries of its ledger
CREATE TABLE [Account] (
    [EnterpriseID] bigint NULL,
    [AccountID] bigint NULL,
    [ParentAccountID] bigint NULL,
    [Type] int NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [OpeningBalance] float NULL,
    [OpeningBalanceDate] datetime NULL,
    [CreationDate] datetime NULL
)
GO

CREATE TABLE [AccountLedger] (
    [LedgerEntryID] bigint NULL,
    [ParentLedgerEntryID] bigint NULL,
    [EnterpriseID] bigint NULL,
    [AccountID] bigint NULL,
    [Amount] float NULL,
    [CostType] int NULL,
    [VatPercentage] float NULL,
    [ChequeNumber] nvarchar(max) NULL,
    [IsVoid] int NULL,
    [ItemDate] datetime NULL,
    [DueDate] datetime NULL,
    [Description] nvarchar(max) NULL,
    [Reconciled] int NULL,
    [Number] nvarchar(max) NULL,
    [CreationDate] datetime NULL
)
GO

-- Trading records and the carcass price grid (EnterpriseManager), a business's marketing answers
CREATE TABLE [BuyerAnalysis] (
    [EnterpriseID] bigint NULL,
    [BuyerAnalysisID] bigint NULL,
    [DefaultCost] float NULL,
    [Name] nvarchar(max) NULL
)
GO

CREATE TABLE [PurchaseAnalysis] (
    [EnterpriseID] bigint NULL,
    [PurchaseAnalysisID] bigint NULL,
    [OfficialNumber] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL
)
GO

CREATE TABLE [CarcassPricing] (
    [EnterpriseID] bigint NULL,
    [Grade] int NULL,
    [FatClass] int NULL,
    [Species] int NULL,
    [ValidFromDate] datetime NULL,
    [Price] float NULL
)
GO

CREATE TABLE [MarketingInfo] (
    [EnterpriseID] bigint NULL,
    [WhereHear] nvarchar(max) NULL,
    [ExistingSware] smallint NULL,
    [NameExistSware] nvarchar(max) NULL,
    [BBandAccess] smallint NULL,
    [WantBBAccess] smallint NULL
)
GO

-- Processing lots of the value chain (ValueChainManager): lots, the batches bought into them, cut plans and finished goods
CREATE TABLE [Lot] (
    [InternalLotID] bigint NULL,
    [LotType] int NULL,
    [CutPlanID] bigint NULL,
    [KillPlanID] bigint NULL,
    [Status] int NULL,
    [LotCreationDate] datetime NULL,
    [ExpectedCompletionDate] datetime NULL,
    [DateLastUpdated] datetime NULL,
    [AddedByInternalUserID] bigint NULL,
    [PrimaryProcessorPO] nvarchar(max) NULL,
    [PrimaryProcessorEnterpriseID] bigint NULL,
    [SecondaryProcessorEnterpriseID] bigint NULL,
    [EnterpriseID] bigint NULL
)
GO

CREATE TABLE [ItemBatch] (
    [InternalLotID] bigint NULL,
    [SupplierEnterpriseID] bigint NULL,
    [ExpectedSlaughterDate] datetime NULL,
    [ActualSlaughterDate] datetime NULL,
    [ExpectedAnimalArrivalDate] datetime NULL,
    [ActualAnimalArrivalDate] datetime NULL,
    [ItemPO] nvarchar(max) NULL,
    [ItemBasePrice] float NULL,
    [ItemPriceUnit] int NULL,
    [DateLastUpdated] datetime NULL,
    [ExpectedNumber] int NULL,
    [ExpectedAveWeight] float NULL,
    [MovementOutID] bigint NULL
)
GO

CREATE TABLE [CutPlan] (
    [InternalLotID] bigint NULL,
    [CutPlanID] bigint NULL,
    [DateLastUpdated] datetime NULL,
    [Name] nvarchar(max) NULL,
    [EnterpriseID] bigint NULL
)
GO

CREATE TABLE [FinishedGood] (
    [InternalLotID] bigint NULL,
    [ProcessorEnterpriseID] bigint NULL,
    [DeliveryEnterpriseID] bigint NULL,
    [DeliveryDate] datetime NULL,
    [ReceivedDate] datetime NULL,
    [DateLastUpdated] datetime NULL,
    [CutPlanID] bigint NULL,
    [ItemNo] int NULL,
    [ErpID] nvarchar(max) NULL,
    [ProcessingStage] int NULL,
    [Carrier] nvarchar(max) NULL,
    [ReadyToShipDate] datetime NULL,
    [IsPlanned] int NULL,
    [ItemsPerCarcass] float NULL,
    [PercentageHotWeight] float NULL,
    [PerItemWeight] float NULL,
    [PercentageAssignedCost] float NULL,
    [IsFinished] int NULL,
    [ItemPO] nvarchar(max) NULL,
    [ItemCost] float NULL,
    [Items] int NULL,
    [Weight] float NULL,
    [ReceivedItems] int NULL,
    [ReceivedWeight] float NULL,
    [Name] nvarchar(max) NULL
)
GO

CREATE TABLE [FinishedGoodMapper] (
    [InputLotID] bigint NULL,
    [InputProcessingStage] int NULL,
    [InputItemNo] int NULL,
    [InternalLotID] bigint NULL,
    [OutputProcessingStage] int NULL,
    [OutputItemNo] int NULL
)
GO

