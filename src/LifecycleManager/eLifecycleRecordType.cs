namespace LifecycleManager
{
    /// <summary>
    /// Lifecycle record type of a beef event, numbered as eLifeCycleEventType.Beef
    /// </summary>
    public enum eLifecycleRecordType
    {
        Beef = 3,
        BeefEvent = 3
    }
}
