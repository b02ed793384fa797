/*
 * Parses CSV text one line at a time and keeps state between calls, so a quoted field that runs
 * over several lines becomes a single value. Callers pass the lines in order to ScanNextLine and
 * read Entries afterwards. Each call starts a new row unless a quotation is still open from the
 * previous line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace UICommon
{
    /// <summary>
    /// A CSV Parser which works around the issues of new line characters in CSV File
    /// Taken from http://stackoverflow.com/questions/39105/handling-newlines-and-commas-in-quoted-fields-when-reading-a-csv-file-in-c-sharp
    /// </summary>
    public class CsvParser
    {
        private readonly List<List<string>> entries = new List<List<string>>();
        /// <summary>
        /// Carries an open quotation from one ScanNextLine call to the next. While it is true, the
        /// next line continues the current field and row.
        /// </summary>
        private bool insideQuotation = false;
        private string currentEntry = "";

        public IEnumerable<IEnumerable<string>> Entries
        {
            get { return entries; }
        }

        /// <summary>
        /// Commas inside quotes are kept as text. Quote characters themselves are never stored:
        /// each one only switches the quoted state. For example, a line holding 1,"a,b",2 yields
        /// the fields 1, a,b and 2.
        /// </summary>
        public void ScanNextLine(string line)
        {
            if (!insideQuotation)
            {
                entries.Add(new List<string>());
            }
            foreach (char c in line)
            {
                if (insideQuotation)
                {
                    if (c == '"')
                    {
                        insideQuotation = false;
                    }
                    else
                    {
                        currentEntry += c;
                    }
                }
                else
                {
                    if (c == ',')
                    {
                        entries[entries.Count - 1].Add(currentEntry);
                        currentEntry = "";
                    }
                    else if (c == '"')
                    {
                        insideQuotation = true;
                    }
                    else
                    {
                        currentEntry += c;
                    }
                }
            }
            // When a line ends outside quotes, the pending field closes the row. This happens even
            // for an empty line, which gives a row with one empty field.
            if (!insideQuotation)
            {
                entries[entries.Count - 1].Add(currentEntry);
                currentEntry = "";
            }
            else
            {
                // When the quote is still open, the line break that the caller's line splitting
                // removed is put back. The field then keeps its embedded newline and continues on
                // the next call.
                currentEntry += "\n";
            }
        }
    }
}
