/*
 * Selects which animals a pregnancy rate covers, where Both is 3 and so also equals CowsOnly |
 * HeifersOnly.
 */
namespace LifecycleManager
{
    public enum ePregRateMode
    {
        CowsOnly = 1,
        HeifersOnly = 2,
        Both = 3
    }
}
