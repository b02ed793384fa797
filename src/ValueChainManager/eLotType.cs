/*
 * Lot product kinds numbered 1 to 4, so the default value 0 matches none of them.
 */
namespace ValueChainManager
{
    public enum eLotType
    {
        GrassBeef = 1,
        GrassLamb = 2,
        OrgPork = 3,
        OrgBeef = 4
    }
}
