/*
 * Pricing unit kinds numbered from 1, so an unset value of 0 is neither unit.
 */
namespace ValueChainManager
{
    public enum eUnitType
    {
        PerLbDead = 1,
        PerPiece = 2
    }
}
