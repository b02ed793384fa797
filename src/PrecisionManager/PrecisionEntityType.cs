/*
 * Entity kinds and measurement kinds, each numbered from 1, so a default 0 matches no member of
 * either enum.
 */
namespace PrecisionManager
{
    public enum ePrecisionEntityType
    {
        Animal = 1,
        Herd = 2
    }
    public enum eMeasurementType
    {
        Temperature = 1,
        Water = 2,
        Weight = 3
    }
}
