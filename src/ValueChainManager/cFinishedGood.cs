namespace ProductManagement
{
    /// <summary>
    /// Table and column names of table FinishedGood
    /// </summary>
    public class cFinishedGood
    {
        public const string TableName = "FinishedGood";
        public const string IsPlanned = "IsPlanned";
    }
}
