namespace LifecycleManager
{
    /// <summary>
    /// State of a lifecycle record, numbered as eEventState (Due 1, Done 2)
    /// </summary>
    public enum eLifecycleEventState
    {
        Due = 1,
        due = 1,
        Done = 2,
        Closed = 3
    }

    /// <summary>
    /// Lifecycle record type of a breeding event, numbered as eLifeCycleEventType.Breeding
    /// </summary>
    public enum eLifecycleEventType
    {
        Event = 2,
        BreedingEvent = 2,
        BreedingLifecycle = 2
    }
}
