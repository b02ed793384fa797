-- Costs allocated to an animal, a group or a herd (EnterpriseManager.AllocatedCost), drawn from feed bought
-- (EnterpriseManager.FeedRecord) or medicines in stock; read by the beef performance and cost analyses
CREATE TABLE [AllocatedCost] (
    [AllocatedCostID] bigint NOT NULL PRIMARY KEY,
    [Date] datetime NULL,
    [AllocationEntityType] int NULL,
    [CostType] int NULL,
    [AllocationEntityID] bigint NULL,
    [CostSupplier] nvarchar(100) NULL,
    [InvoiceNumber] nvarchar(100) NULL,
    [StockEntityID] bigint NULL,
    [StockType] int NULL,
    [AmountUnit] int NULL,
    [EnterpriseID] bigint NULL,
    [Group] int NULL,
    [Amount] float NULL
)
GO

CREATE TABLE [FeedRecord] (
    [FeedRecordID] bigint NOT NULL PRIMARY KEY,
    [EnterpriseID] bigint NULL,
    [BatchNumber] nvarchar(100) NULL,
    [Supplier] nvarchar(100) NULL,
    [QuantityPurchased] float NULL,
    [QuantityFed] float NULL,
    [Manufacturer] nvarchar(100) NULL,
    [Name] nvarchar(100) NULL,
    [GroupsFed] nvarchar(max) NULL,
    [Cost] float NULL,
    [DateOfLastUpdate] datetime NULL,
    [FedDate] datetime NULL,
    [PurchaseDate] datetime NULL
)
GO
