/*
 * Holds a single value, Yes, stored as the number 1.
 */
namespace LifecycleManager
{
    public enum eMultiHerdCountry
    {
        Yes = 1
    }
}
