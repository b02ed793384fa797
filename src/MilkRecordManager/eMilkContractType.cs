namespace MilkRecordManager
{
    /// <summary>
    /// Milk Contract calculation category types
    /// </summary>
    public enum eMilkContractType
    {
        BasePlusSolidsBonus = 1,
        Solids = 2,
        VolumePlusSolids = 3
    }
}
