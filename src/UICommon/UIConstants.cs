/*
 * Shared string constants: display texts, fixed CSV and PDF folder paths, and an HTML-escaped
 * line-break marker.
 */
using System.Data.SqlClient;

namespace UICommon
{
    public class UIConstants
    {
        public const string OTHER_STRING = "Other, enter value >";
        public const string NEW_CASE_STRING = "Enter case value >";
        public const string UNKNOWN = "Unknown";
        public const string BORN_ON_FARM = "Born on farm";

        public const string CSV_DIR = "C:\\Csv";
        public const string PDF_DIR = "C:\\Pdf";
        /// <summary>
        /// This is the escaped form of &lt;br/&gt;, so it appears as text unless it is decoded.
        /// </summary>
        public const string LINE_BREAK = "&lt;br/&gt;";
    }
}
