/*
 * Keeps shared unit conversion factors as public static fields and derives the multiplier between
 * two fertiliser rate units from them. Because the fields are writable statics, changing one
 * alters every later GetConversionRate result.
 */
namespace FieldRecordManager
{
    /// <summary>
    /// Summary description for FieldRecordingConstants.
    /// </summary>
    public class FieldRecordingConstants
    {
        public static double HectareToAcreConversion = 2.47;
        public static double UnitsPerAcreToKgPerHectare = 2.47;
        public static double UnitsPerAcreToCwtBagsPerAcre = 2.0;
        public static double GallonsToM3Conversion = 0.0045;
        public static double LitresToM3Conversion = 0.001;
        public static double ResidualGrazingValue = 1500.0;
        public static double KgHaToLbAcre = 0.892;
        /// <summary>
        /// Returns the factor relating the reference unit to the comparer unit, built only from the
        /// two UnitsPerAcre factors; matching units, or pairs not handled below, return the default
        /// 1.0.
        /// </summary>
        public static double GetConversionRate(eFertiliserUnitType pRefType, eFertiliserUnitType pComparer)
        {
            double lRetVal = 1.0;
            if (pRefType == pComparer)
                return lRetVal;
            // Conversions from UnitsPerAcre divide by the factor, e.g. to KgPerHectare gives 1 /
            // 2.47, about 0.405.
            if (pRefType == eFertiliserUnitType.UnitsPerAcre)
            {
                if (pComparer == eFertiliserUnitType.KgPerHectare)
                    lRetVal = 1.0 / UnitsPerAcreToKgPerHectare;
                else if (pComparer == eFertiliserUnitType.CwtBagsPerAcre)
                    lRetVal = 1.0 / UnitsPerAcreToCwtBagsPerAcre;
            }
            else if (pRefType == eFertiliserUnitType.KgPerHectare)
            {
                // Pairs involving CwtBagsPerAcre chain through UnitsPerAcre: KgPerHectare to
                // CwtBagsPerAcre gives (1 / 2.0) * 2.47 = 1.235.
                if (pComparer == eFertiliserUnitType.UnitsPerAcre)
                    lRetVal = UnitsPerAcreToKgPerHectare;
                else if (pComparer == eFertiliserUnitType.CwtBagsPerAcre)
                    lRetVal = (1.0 / UnitsPerAcreToCwtBagsPerAcre) * UnitsPerAcreToKgPerHectare;
            }
            else if (pRefType == eFertiliserUnitType.CwtBagsPerAcre)
            {
                // The reverse chain, CwtBagsPerAcre to KgPerHectare, gives (1 / 2.47) * 2.0, about
                // 0.81.
                if (pComparer == eFertiliserUnitType.UnitsPerAcre)
                    lRetVal = UnitsPerAcreToCwtBagsPerAcre;
                else if (pComparer == eFertiliserUnitType.KgPerHectare)
                    lRetVal = (1.0 / UnitsPerAcreToKgPerHectare) * UnitsPerAcreToCwtBagsPerAcre;
            }
            return lRetVal;
        }
    }
}
