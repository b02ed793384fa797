/*
 * Identifies stored report kinds by explicit codes 1 to 15, so members can be reordered without
 * changing their numbers, but renumbering one changes what an existing numeric value means, and 0
 * matches no member.
 */
namespace LifecycleManager
{
    public enum eStoredReportType
    {
        Breeding = 1,
        CowManagement = 2,
        CowMilkPerformance = 3,
        CowFertilityPerformance = 4,
        CowHealthPerformance = 5,
        HerdFertilityDayToDay = 6,
        HerdFertilityPerformance = 7,
        BlockCalvingFertilityPerformance = 8,
        HerdMilkPerformance = 9,
        HerdWeightGain = 10,
        HerdHealth = 11,
        GeneralAnimal = 12,
        TradingStandardsQA = 13,
        SmartPhone = 14,
        HeiferManagement = 15
    }
}
