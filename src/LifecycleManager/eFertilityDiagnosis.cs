/*
 * Fertility diagnosis values; only Review, numbered 1, is defined here.
 */
namespace LifecycleManager
{
    public enum eFertilityDiagnosis
    {
        Review = 1
    }
}
