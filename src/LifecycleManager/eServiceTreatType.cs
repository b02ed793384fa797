/*
 * Service kinds that each have two names: BullService aliases Natural (1) and AIService aliases
 * Straw (2).
 */
namespace LifecycleManager
{
    public enum eServiceTreatType
    {
        Natural = 1,
        Straw = 2,
        BullService = 1,
        AIService = 2
    }
}
