/*
 * Builds comma-separated SQL fragments for an insert (Columns and Values) or an update
 * (SetString). Callers add pairs with AddNameValue, which appends each pair with a trailing
 * separator. They close with LastNameValue, which appends the last pair without a separator and
 * sets finished. Any add after that is logged through ErrorLog and ignored. Each value is
 * formatted as a string, has its single quotes doubled, and is wrapped in quotes.
 */
using System;
using System.Linq;
using System.Text;
using Utilities;

namespace DatabaseInteraction
{
    /// <summary>
    /// For building a column(names)/value(s) SQL string for either insert or update
    /// </summary>
    public class SqlStringBuilder
    {
        /// <summary>
        /// Only the builders for the chosen type are created; the others stay null.
        /// </summary>
        public StringBuilder Columns;
        public StringBuilder Values;
        public StringBuilder SetString;

        /// <summary>
        /// Becomes true after a finishing call; from then on, add calls log an error and return
        /// without appending.
        /// </summary>
        private Boolean finished;
        private eSqlStringType type;

        public SqlStringBuilder(eSqlStringType pStringType)
        {
            
            if (pStringType == eSqlStringType.Insert)
            {
                Columns = new StringBuilder("");
                Values = new StringBuilder("");
                type = eSqlStringType.Insert;
            }
            else if (pStringType == eSqlStringType.Update)
            {
                SetString = new StringBuilder("");
                type = eSqlStringType.Update;
            }
            else
            {
                ErrorLog lErr = new ErrorLog(new Exception(), "Bad SQL string constuctor");
            }

            finished = false;
        }

        public void LastNameValue(string pColumnName, DateTime pColumnValue)
        {
            // A zero-tick DateTime counts as no value. Rather than appending, this overload closes
            // the string by trimming the separator left by the previous AddNameValue. For example,
            // Values "'a', 'b', " becomes "'a', 'b'".
            if (pColumnValue != new DateTime(0))
            {
                string valueStr = "";
                valueStr = pColumnValue.ToString(SystemConstants.CULTURE);

                this.LastNameValue(pColumnName, (object)valueStr);
            }
            else if (!finished)
            {
                if (type == eSqlStringType.Insert)
                {
                    trimTrailingSeparator(Columns);
                    trimTrailingSeparator(Values);
                }
                else if (type == eSqlStringType.Update)
                {
                    trimTrailingSeparator(SetString);
                }

                finished = true;
            }
        }

        private static void trimTrailingSeparator(StringBuilder pBuilder)
        {
            // Removes every trailing comma and space and stops at an empty builder, so "x = '1', "
            // ends as "x = '1'".
            while (pBuilder.Length > 0 && (pBuilder[pBuilder.Length - 1] == ',' || pBuilder[pBuilder.Length - 1] == ' '))
            {
                pBuilder.Length--;
            }
        }

        public void AddNameValue(string pColumnName, DateTime pColumnValue)
        {
            // A zero-tick DateTime is skipped, so the column is left out rather than written with
            // an empty value.
            if (pColumnValue != new DateTime(0))
            {
                string valueStr = "";
                valueStr = pColumnValue.ToString(SystemConstants.CULTURE);

                this.AddNameValue(pColumnName, (object)valueStr);
            }
        }

        public void AddNameValue(string ColumnName, object ColumnValue)
        {
            string tempVal = "";

            // See if we need to convert the type
            try
            {
                // If conversion throws, the error is logged and tempVal stays "", so the column is
                // still appended with ''.
                tempVal = convertCorrectly(ColumnValue);
            }
            catch (Exception e)
            {
                String lStr = String.Format("Problem converting {0} for database insert", ColumnValue);
                ErrorLog lErr = new ErrorLog(e, lStr);
            }
            
            // May only be called if the object has not been completed with "LastParamValue"
            if (finished)
            {
                Exception exp = new Exception();
                string strRef = string.Format("Add Name Value called after SQL string finished");
                ErrorLog log = new ErrorLog(exp, strRef);
                return;
            }

            if (type == eSqlStringType.Insert)
            {
                // AddNameValue("A", 1) then LastNameValue("B", 2) gives Columns "A,B" and Values
                // "'1', '2' ", because the finishing call adds no separator.
                Columns.Append(string.Format("{0},", ColumnName));
                Values.Append(string.Format("'{0}', ", tempVal));
            }
            else if (type == eSqlStringType.Update)
            {
                SetString.Append(string.Format("{0} = '{1}', ", ColumnName, tempVal));
            }

            
        }

        public void LastNameValue(string ColumnName, object ColumnValue)
        {
            string tempVal = "";

            // See if we need to convert the type and replace ' with '' etc.
            try
            {
                tempVal = convertCorrectly(ColumnValue);
            }
            catch (Exception e)
            {
                String lStr = String.Format("Problem converting {0} for database insert", ColumnValue);
                ErrorLog lErr = new ErrorLog(e, lStr);
            }

            // May only be called if the object has not been completed with "LastParamValue"
            if (finished)
            {
                Exception exp = new Exception();
                string strRef = string.Format("Last Name Value called after SQL string finished");
                ErrorLog log = new ErrorLog(exp, strRef);
                return;
            }

            if (type == eSqlStringType.Insert)
            {
                Columns.Append(string.Format("{0}", ColumnName));
                // A trailing space stays after the last value; only the DateTime finishing path
                // trims it.
                Values.Append(string.Format("'{0}' ", tempVal));
            }
            else if (type == eSqlStringType.Update)
            {
                SetString.Append(string.Format("{0} = '{1}'", ColumnName, tempVal));
            }
            
            // This is set for both types; any later add call is rejected.
            finished = true;
        }

        /// <summary>
        /// Convert into string format and replace and references to ' with ''
        /// </summary>
        private string convertCorrectly(object pColumnValue)
        {
            // O'Brien becomes O''Brien, and a null value formats to "".
            return string.Format("{0}", pColumnValue).Replace("'", "''");
        }
    }
}
