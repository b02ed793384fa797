/*
 * Marks a trade as a Sale or a Want, and the default value 0 matches neither.
 */
namespace UserInteraction
{
    public enum eTradeType
    {
        Sale = 1,
        Want = 2
    }
}
