/*
 * Numeric codes for the enterprise side: stock kinds, packages, contact and allocation targets,
 * quantity units, company types and deductions.
 */
using DatabaseInteraction;


namespace EnterpriseManager
{
    public enum eStockType
    {
        FeedStuff = 1,
        Medicine = 2
    }

    public enum eCogentNavisionType
    {
        Precision = 1,
        CalledUp = 2
    }

    /// <summary>
    /// Community is 0, so a field of this type left unset reads as Community; the other packages
    /// run 1 to 24 without gaps.
    /// </summary>
    public enum ePackages
    {
        Community = 0,
        HerdManager = 1,
        DairyHerdManager = 2,
        NIHerdManager = 3,
        NIDairyHerdManager = 4,
        GBHerdManager = 5,
        GBDairyHerdManager = 6,
        SheepManager = 7,
        VetClinic = 8,
        BeefContractManager = 9,
        ROIHerdManager = 10,
        ROIDairyHerdManager = 11,
        MilkRecorder = 12,
        SheepMartManager = 13,
        FarmSecretary = 14,
        AbattoirManager = 15,
        NIAbattoirCPR = 16,
        AccountsSupplier = 17,
        AccountsCustomer = 18,
        AITechnician = 19,
        DairyContract = 20,
        CalfSupplier = 21,
        CalfBuyer = 22,
        ValueChainOwner = 23,
        eInformationPackage = 24,
    }

    public enum eContactType
    {
        User = 1,
        Enterprise = 2,
    }

    /// <summary>
    /// Total is 0, the default, so an amount counts as a total unless PerHeadPerDay is set.
    /// </summary>
    public enum eAllocationAmountUnit
    {
        Total = 0,
        PerHeadPerDay = 1,
    }

    public enum eAllocationType
    {
        Enterprise = 1,
        Herd = 2,
        Animal = 3,
        Lot = 4,
    }

    /// <summary>
    /// Units run 1 to 11 with no zero member, so an unset unit matches no name.
    /// </summary>
    public enum eQuantityUnits
    {
        ccs = 1,
        litres = 2,
        mls = 3,
        tubes = 4,
        grams = 5,
        boluses = 6,
        phials = 7,
        microlitres = 8,
        tags = 9,
        sachets = 10,
        magnets = 11,
    }

    /// <summary>
    /// Third-party customer types
    /// </summary>
    public enum eCompanyType
    {
        CalfExporter = 1
    }

    /// <summary>
    /// Abattoir deductions: the types below SlaughterFeeNet, and IAPS, come off the gross price
    /// </summary>
    public enum eDeductionType
    {
        SlaughterFeeNet = 10,
        IAPS = 11
    }
}
