/*
 * Personal titles numbered 1 to 6, so the default value 0 matches no title.
 */
namespace UserManager
{
    public enum eTitleList
    {
        Dr = 1,
        Miss = 2,
        Mr = 3,
        Mrs = 4,
        Ms = 5,
        Mssrs = 6
    }
}
