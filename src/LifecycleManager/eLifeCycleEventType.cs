/*
 * Event categories 1 to 7, where treatment and YieldEvent are aliases that share 1 with Vetinary
 * and 6 with Yield.
 */
namespace LifecycleManager
{
    public enum eLifeCycleEventType
    {
        Vetinary = 1,
        Breeding = 2,
        Beef = 3,
        Note = 4,
        Score = 5,
        Yield = 6,
        StockTake = 7,
        treatment = 1,
        YieldEvent = 6
    }
}
