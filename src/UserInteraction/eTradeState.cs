/*
 * Trade states numbered 1 to 3, so the default value 0 matches none of them.
 */
namespace UserInteraction
{
    public enum eTradeState
    {
        Live = 1,
        Sold = 2,
        Removed = 3
    }
}
