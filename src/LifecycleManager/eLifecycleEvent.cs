namespace LifecycleManager
{
    /// <summary>
    /// Lifecycle record type of beef records, numbered as eLifeCycleEventType.Beef
    /// </summary>
    public enum eLifecycleEvent
    {
        BeefLifeCycle = 3
    }
}
