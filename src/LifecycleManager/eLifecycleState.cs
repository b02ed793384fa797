namespace LifecycleManager
{
    /// <summary>
    /// Done state of a lifecycle record, numbered as eEventState.Done
    /// </summary>
    public enum eLifecycleState
    {
        eDone = 2,
        Done = 2
    }

    /// <summary>
    /// Closed state of a lifecycle record, numbered as eLifecycleEventState.Closed
    /// </summary>
    public class eLifeCycleState
    {
        public const int Closed = 3;
    }
}
