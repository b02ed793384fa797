/*
 * Service location kinds, where Unknown is 0, so a value never set reads as Unknown.
 */
namespace LifecycleManager
{
    public enum eServiceLocationType
    {
        Unknown = 0,
        Cubicle = 1,
        AIStall = 2
    }
}
