/*
 * Contact kinds numbered 1 to 3, so the default value 0 matches none of them.
 */
namespace UserManager
{
    public enum eContactType
    {
        User = 1,
        Enterprise = 2,
        Residential = 3
    }
}
