/*
 * Each value spells its own identifier; being const, the values are copied into any code that uses
 * them, so a change reaches other assemblies only once they are rebuilt.
 */
namespace ProductionProcessManagement
{
    /// <summary>
    /// Table and column names of table FinishedGoodMapper
    /// </summary>
    public class cFinishedGoodMapper
    {
        public const string TableName = "FinishedGoodMapper";
        public const string InternalLotID = "InternalLotID";
        public const string InputLotID = "InputLotID";
        public const string InputItemNo = "InputItemNo";
        public const string OutputItemNo = "OutputItemNo";
        public const string InputProcessingStage = "InputProcessingStage";
        public const string OutputProcessingStage = "OutputProcessingStage";
    }
}
