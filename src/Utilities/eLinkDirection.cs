/*
 * Link direction, numbered from 1, so an unset value of 0 is neither direction.
 */
namespace Utilities
{
    public enum eLinkDirection
    {
        InComing = 1,
        OutGoing = 2
    }
}
