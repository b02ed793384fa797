/*
 * Exact or Like matching, numbered from 1, so an unset value of 0 is neither.
 */
namespace UserInteraction
{
    public enum eMatchType
    {
        Exact = 1,
        Like = 2
    }
}
