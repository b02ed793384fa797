/*
 * Calving difficulty grades run 0 to 6, but Superb reuses 0, so it equals NoAssistance and a
 * stored 0 cannot tell the two apart.
 */
namespace LifecycleManager
{
    public enum eBirthDifficulty
    {
        NoAssistance = 0,
        SlightAssistance = 1,
        Assistance = 2,
        Difficult = 3,
        VetAssistance = 4,
        Ceasarian = 5,
        StillBorn = 6,
        Superb = 0
    }
}
