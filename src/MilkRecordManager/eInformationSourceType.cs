/*
 * Milk data sources, where Manual is 0 and None is 5, so a value never set reads as Manual rather
 * than None.
 */
namespace MilkRecordManager
{
    public enum eInformationSourceType
    {
        Manual = 0,
        TORROVEL = 1,
        CIS = 2,
        US_DHIA = 3,
        QMMS = 4,
        None = 5,
        Sac = 6,
        Dcc = 7
    }
}
