/*
 * Score kinds numbered 1 to 5, so the default value 0 matches no member.
 */
namespace LifecycleManager
{
    public enum eScoreType
    {
        Locomotion = 1,
        Condition = 2,
        TBTest = 3,
        Lameness = 4,
        HipHeight = 5
    }
}
