/*
 * Converts text to dates and numbers, and answers country questions for herds and enterprises. The
 * country checks build a fresh DataAccess and load contact details. Each maps the first row's
 * trimmed Country code through the Countries list and compares the result with a fixed name. The
 * string converters return a default for empty input: zero, or a DateTime of zero ticks. On a
 * parse failure they construct an ErrorLog, whose constructor throws. Callers therefore get a new
 * exception that carries the message, with the parse error as its inner exception.
 */
using System;
using DatabaseInteraction;
using System.Globalization;

namespace Utilities
{
    public class Conversion
    {
        /// <summary>
        /// Shared by the date parsers so that day comes before month: "03/04/2020" parses as 3
        /// April 2020, not 4 March.
        /// </summary>
        static System.IFormatProvider culture = new System.Globalization.CultureInfo("en-GB", true);

        public Conversion()
        {
           
        }
        //returns whether the herd or owner is based in the US
        public static Boolean IsUSA(long pHerdID)
        {
            Boolean result = false;

            IDManagement.ListManager lm = new IDManagement.ListManager("Countries");
            DataAccess da = new DataAccess();
            // Only the first row of the Herd/ContactDetails result is consulted; if no row
            // matches, indexing Rows[0] throws instead of returning false.
            da.LoadJoinDatabaseTable("EnterpriseID", "InternalHerdID", pHerdID, "Herd", "ContactDetails", "");
            if (lm.GetName(da.ds.Tables[0].Rows[0]["Country"].ToString().Trim()) == "USA")
            {
                result = true;
            }
            return result;

        }

        /// <summary>
        /// Same lookup as IsUSAOnEnt, but it compares the mapped name with "United Kingdom".
        /// </summary>
        public static Boolean IsGBOnEnt(long pEnterpriseID)
        {
            Boolean result = false;

            IDManagement.ListManager lm = new IDManagement.ListManager("Countries");
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "ContactDetails");
            if (lm.GetName(da.ds.Tables[0].Rows[0]["Country"].ToString().Trim()) == "United Kingdom")
            {
                result = true;
            }
            return result;

        }

        /// <summary>
        /// Reads ContactDetails by EnterpriseID directly, without going through Herd.
        /// FinishedGood's display formatting calls it once per row to choose US date output.
        /// </summary>
        public static Boolean IsUSAOnEnt(long pEnterpriseID)
        {
            Boolean result = false;

            IDManagement.ListManager lm = new IDManagement.ListManager("Countries");
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "ContactDetails");
            if (lm.GetName(da.ds.Tables[0].Rows[0]["Country"].ToString().Trim()) == "USA")
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// An empty string returns new DateTime(0), which is 1 January 0001. Null is not treated as
        /// empty, so it reaches DateTime.Parse, fails and ends in the ErrorLog exception.
        /// </summary>
        public static DateTime StringToDate(String pString)
        {
            DateTime myDate = new DateTime(0);
            if (pString != "")
            {
                try
                {
                    myDate = DateTime.Parse(pString, culture);
                }
                catch (Exception e)
                {
                    string message = String.Format("Error when converting string {0} to date", pString);
                    Utilities.ErrorLog newLog = new Utilities.ErrorLog(e, message);
                }
            }
            return myDate;
        } // stringToDate

        /// <summary>
        /// Parses compact DDMMYYYY text: "25122019" becomes "25/12/2019", which en-GB reads as 25
        /// December 2019. Input starting with UNKNOWN or 1111111, in any case, returns 1 January
        /// 1960.
        /// </summary>
        public static DateTime StringToDate2(String pString)
        {
            DateTime myDate = new DateTime(0);

            if (pString == "")
            {
                return myDate;
            }

            // Input shorter than seven characters throws ArgumentOutOfRangeException here.
            // Non-marker input shorter than eight throws when the date text is built. Both happen
            // outside the try, so neither goes through ErrorLog.
            if (pString.Substring(0,7).ToUpper() == "UNKNOWN")
            {
                myDate = DateTime.Parse("01/01/1960");
                return myDate;
            }
            if (pString.Substring(0,7).ToUpper() == "1111111")
            {
                myDate = DateTime.Parse("01/01/1960");
                return myDate;
            }
            string newDateText = pString.Substring(0,2)+"/"+ pString.Substring(2,2) + "/" + pString.Substring(4,4); 

            if (pString != "")
            {
                try
                {
                    myDate = DateTime.Parse(newDateText, culture);
                }
                catch (Exception e)
                {
                    string message = String.Format("Error when converting string {0} to date", pString);
                    Utilities.ErrorLog newLog = new Utilities.ErrorLog(e, message);
                }
            }
            return myDate;
        } // stringToDate2

        public static decimal StringToDecimal(String pString)
        {
            decimal myDecimal = new decimal();
            if (pString != "")
            {
                try
                {
                    // No format provider is passed, so the current thread culture decides the
                    // decimal separator; the same holds for the double and int parsers below.
                    myDecimal = decimal.Parse(pString);
                }
                catch (Exception e)
                {
                    string message = String.Format("Error when converting string {0} to a decimal", pString);
                    Utilities.ErrorLog newLog = new Utilities.ErrorLog(e, message);
                }
            }
            return myDecimal;
        }//stringToDecimal

        public static double StringToDouble(String pString)
        {
            double result = 0;
            if (pString != "")
            {
                try
                {
                    result = double.Parse(pString);
                }
                catch (Exception e)
                {
                    string message = String.Format("Error when converting string {0} to a decimal", pString);
                    Utilities.ErrorLog newLog = new Utilities.ErrorLog(e, message);
                }
            }
            return result;
        }//stringToDouble

        public static int StringToInt32(String pString)
        {
            int result = 0;
            if (pString != "")
            {
                try
                {
                    // Values outside the Int32 range, such as "3000000000", raise
                    // OverflowException, which the catch turns into the ErrorLog exception just
                    // like a format error.
                    result = int.Parse(pString);
                }
                catch (Exception e)
                {
                    string message = String.Format("Error when converting string {0} to a decimal", pString);
                    Utilities.ErrorLog newLog = new Utilities.ErrorLog(e, message);
                }
            }
            return result;
        }//stringToInt32


    }
}
