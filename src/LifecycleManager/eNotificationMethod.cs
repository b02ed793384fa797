/*
 * Notification channels numbered from 1, where NONE is an alias of None, so the default 0 is not
 * None.
 */
namespace LifecycleManager
{
    public enum eNotificationMethod
    {
        None = 1,
        Email = 2,
        SMS = 3,
        Fax = 4,
        NONE = 1
    }
}
