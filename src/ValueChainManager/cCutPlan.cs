namespace ProductionProcessManagement
{
    /// <summary>
    /// Table and column names of table CutPlan
    /// </summary>
    public class cCutPlan
    {
        public const string TableName = "CutPlan";
        public const string CutPlanID = "CutPlanID";
        public const string InternalLotID = "InternalLotID";
        public const string EnterpriseID = "EnterpriseID";
        public const string DateLastUpdated = "DateLastUpdated";
        public const string Name = "Name";
    }
}
