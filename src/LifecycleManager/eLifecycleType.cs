namespace LifecycleManager
{
    /// <summary>
    /// Lifecycle record types, numbered as eLifeCycleEventType (Breeding 2, Score 5)
    /// </summary>
    public enum eLifecycleType
    {
        sleBreedingEvent = 2,
        eEvent = 5
    }
}
