/*
 * Holds a single value, TRUE, stored as the number 1.
 */
namespace LifecycleManager
{
    public enum eTriState
    {
        TRUE = 1
    }
}
