namespace ProductionProcessManagement
{
    /// <summary>
    /// Table and column names of the ProcessingStage columns
    /// </summary>
    public class cProcessingStage
    {
        public const string ProcessingStage = "ProcessingStage";
    }
}
