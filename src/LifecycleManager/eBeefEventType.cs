/*
 * Beef event kinds numbered from 1, so an unset value of 0 matches neither member.
 */
namespace LifecycleManager
{
    public enum eBeefEventType
    {
        Price = 1,
        Weigh = 2
    }
}
