namespace ProductManagement
{
    /// <summary>
    /// Table and column names of the Item columns
    /// </summary>
    public class cItem
    {
        public const string ItemNo = "ItemNo";
    }
}
