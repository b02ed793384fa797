namespace LifecycleManager
{
    /// <summary>
    /// Days either side of a due date within which an existing due event is taken as the same one
    /// </summary>
    public enum eDueLookupDays
    {
        BeefTolerance = 7
    }
}
