/*
 * An animal's origin, where FromBirth is 0, so a value never set reads as FromBirth.
 */
namespace LifecycleManager
{
    public enum eOrigin
    {
        FromBirth = 0,
        BoughtIn = 1
    }
}
