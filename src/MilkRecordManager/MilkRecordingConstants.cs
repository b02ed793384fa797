/*
 * Holds shared settings for milk recording data: file names for data files and executables, field
 * separators, a size limit and a base directory. It also builds an empty, typed DataTable for
 * evaluation records.
 */
namespace MilkRecordManager
{
    public class MilkRecordingConstants
    {
        /// <summary>
        /// Being const, this value is copied into any calling assembly at compile time, so those
        /// callers must be rebuilt after it changes.
        /// </summary>
        public const int MAX_DSMEMBER_FILE_SIZE = 14000000;
        public const string CIS_DSMEMBER_FILE_NAME = "DsMember.exe"; // File name for DS Member file for CIS
        public const string CIS_DSMEMBER_DATA_FILE_NAME = "DsMember.dat"; // Data file name for CIS
        public const string TORROVEL_DSMEMBER_FILE_NAME = "dsmember.exe"; // File name for DS Member file for TORROVEL
        public const string TORROVEL_DSMEMBER_DATA_FILE_NAME = "DSMEMBER.DAT"; // Data file name for TORROVEL
        public const string QMMS_DATA_FILE_NAME = "gattling.csv";
        public const string CDL_DATA_FILE_NAME = "cdl.dat";
        public const string CDL_FILE_NAME = "cdl.exe";
        public const string CDL_SEP = ",";
        /// <summary>
        /// The verbatim string keeps the backslash literal rather than treating it as an escape.
        /// </summary>
        public const string DIRECTORY_NAME = @"C:\MRec";
        public const string DSTREAM_SEP = ",";

        /// <summary>
        /// Each call returns a new table with no rows, so callers never share one.
        /// </summary>
        public static System.Data.DataTable BuildEvaluationTable()
        {
            System.Data.DataTable qmmsEvaluations = new System.Data.DataTable();

            qmmsEvaluations.Columns.Add("fb", typeof(string));
            qmmsEvaluations.Columns.Add("et", typeof(string));
            // Typed columns reject values that cannot be converted, so setting text such as "abc"
            // in a date or double column throws.
            qmmsEvaluations.Columns.Add("PtaEvaluationDate", typeof(System.DateTime));
            qmmsEvaluations.Columns.Add("PtaMilk", typeof(double));
            qmmsEvaluations.Columns.Add("PtaFat", typeof(double));
            qmmsEvaluations.Columns.Add("PtaProtein", typeof(double));
            qmmsEvaluations.Columns.Add("PtaFatPercent", typeof(double));
            qmmsEvaluations.Columns.Add("PtaProteinPercent", typeof(double));
            qmmsEvaluations.Columns.Add("PtaReliability", typeof(int));
            qmmsEvaluations.Columns.Add("BreedCode", typeof(int));

            return qmmsEvaluations;
        }
    }
}
