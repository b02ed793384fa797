/*
 * Marks an event as Due or Done, and an unset value of 0 is neither.
 */
namespace LifecycleManager
{
    public enum eEventState
    {
        Due = 1,
        Done = 2
    }
}
