namespace LifecycleManager
{
    /// <summary>
    /// Scan result as stored in PregnancyResult, numbered as eYesNo
    /// </summary>
    public enum ePregnancyResult
    {
        NotPregnant = 0,
        NONPREG = 0,
        PREG = 1
    }
}
