/*
 * Numeric codes for field records: application kinds, unit choices for lime, manure, fertiliser,
 * stock, area and rates, nutrient movements, animal classes and compliance types.
 */
namespace FieldRecordManager
{
    public enum eLimeUnitType
    {
        /// <summary>
        /// The same unit name carries different numbers in different enums. TonnesPerHectare is 2
        /// here and 3 in eManureUnitType, so read each value with its own type.
        /// </summary>
        TonnesPerAcre = 1,
        TonnesPerHectare = 2
    }

    public enum eManureUnitType
    {
        GallonsPerAcre = 1,
        M3PerHectare = 2,
        TonnesPerHectare = 3,
    }

    public enum eFertiliserUnitType
    {
        UnitsPerAcre = 1,
        KgPerHectare = 2,
        CwtBagsPerAcre = 3,
        LitresPerAcre = 4,
        LitresPerHectare = 5,
        /// <summary>
        /// DRY equals UnitsPerAcre, so the two compare equal and ToString on 1 may give either
        /// name.
        /// </summary>
        DRY = 1,    // the stock unit dry fertiliser is held in (eApplicationStockUnitType.Tonnes)
    }

    public enum eApplicationStockUnitType
    {
        Tonnes = 1,
        Gallons = 2,
        Litres = 3,
        FLUID = 4,
    }

    public enum eSizeUnitType
    {
        Hectares = 1,
        Acres = 2,
    }

    public enum eApplicationType
    {
        Activity = 1,
        Spray = 2,
        Fertiliser = 3,
        StockOrganicManure = 4,
        Lime = 5,
        FarmOrganicManure = 6,
        PastureWalk = 7,
        Slurry = 8,
    }

    public enum eNutrientMovementType
    {
        Import = 1,
        Export = 2
    }

    public enum eAnimalClassification
    {
        DairyCow = 1,
        SuckCow = 2,
        HeiferOver2 = 3,
        Heifer1_2 = 4,
        Heifer0_1 = 5,
        MaleOver2 = 6,
        Male1_2 = 7,
        Male0_1 = 8
    }

    public enum eComplianceClassification
    {
        Dairy = 1,
        Beef = 2,
    }

    public enum eNapComplianceType
    {
        NitrogenFertiliser = 1,
        ChemicalPhosphorous = 2,
        LivestockManure = 3
    }

    public enum eApplicationRateUnitType
    {
        FLUIDGALLONSPERACRE = 1,
        KGPERACRE = 2,
        TONNESPERACRE = 3
    }
}
