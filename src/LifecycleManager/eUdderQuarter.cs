/*
 * Udder quarter codes 0 to 15 are sequential rather than bit flags, and NONE aliases NotApp, so LF
 * | RF gives 3, which is LH, not LF_RF (5).
 */
namespace LifecycleManager
{
    public enum eUdderQuarter
    {
        NotApp = 0,
        LF = 1,
        RF = 2,
        LH = 3,
        RH = 4,
        LF_RF = 5,
        LF_LH = 6,
        LF_RH = 7,
        RF_LH = 8,
        RF_RH = 9,
        LH_RH = 10,
        LF_RF_LH = 11,
        LF_LH_RH = 12,
        RF_LH_RH = 13,
        LF_RF_RH = 14,
        All = 15,
        NONE = 0
    }
}
