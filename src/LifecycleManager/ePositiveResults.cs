namespace LifecycleManager
{
    /// <summary>
    /// Scan results besides eYesNo (No 0, Yes 1)
    /// </summary>
    public enum ePositiveResults
    {
        Recheck = 2,
        Death = 3
    }
}
