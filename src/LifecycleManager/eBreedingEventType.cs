/*
 * Breeding event kinds numbered 1 to 12 without gaps, so the default value 0 matches none of them.
 */
namespace LifecycleManager
{
    public enum eBreedingEventType
    {
        Birth = 1,
        EarlyHeat = 2,
        Heat = 3,
        AIService = 4,
        BullService = 5,
        Scan = 6,
        DryOff = 7,
        Abortion = 8,
        FertilityTreatment = 9,
        DoNotBreed = 10,
        PostNatalCheck = 11,
        Note = 12
    }
}
