namespace LifecycleManager
{
    /// <summary>
    /// State of a beef lifecycle record, numbered as eEventState (Due 1, Done 2)
    /// </summary>
    public enum eLifecycleRecordState
    {
        Planned = 1,
        Completed = 2
    }
}
