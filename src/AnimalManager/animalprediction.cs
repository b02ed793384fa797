/*
 * Saves and reads dated finishing and transfer plans for one animal in the AnimalPrediction table,
 * keyed by animal ID and the date part of the prediction date. The two-argument constructor
 * records whether a row for that date already exists. SetValues then fills the fields, and
 * WriteValuesTransaction inserts or updates to match, inside the caller's transaction.
 * LoadPredictions returns every row for the animal with display text columns added.
 * BuildAvailabilityTable uses no instance state and counts the given animals per herd by age in
 * months and weeks.
 */
using System;
using System.Data;
using System.Web;
using Utilities;
namespace AnimalManager
{
    public class AnimalPrediction
    {
        private long internalAnimalID;
        private DateTime dateOfPrediction;
        private double targetFinishWeight;
        private DateTime plannedTransferDate;
        private string plannedTransferTo;
        /// <summary>
        /// Holds the integer value of an eAnimalPlan member parsed by name in SetValues; it keeps
        /// its earlier value, 0 by default, when parsing fails.
        /// </summary>
        private int plannedDestiny;
        private DateTime targetFinishDate;
        private DateTime confirmedFinishDate;
        /// <summary>
        /// Set to true only by the two-argument constructor when exactly one row matches. In every
        /// other case it is false, so WriteValuesTransaction inserts, including when several rows
        /// match or the one-argument constructor was used.
        /// </summary>
        bool doesExist;

        public AnimalPrediction(long pInternalAnimalID)
        {
            internalAnimalID = pInternalAnimalID;
        }
        public AnimalPrediction(long pInternalAnimalID, DateTime pDateOfPrediction)
        {
            internalAnimalID = pInternalAnimalID;
            dateOfPrediction = pDateOfPrediction;
            // The date is formatted with SystemConstants.CULTURE here and again in the update
            // filter, so the two must stay in step or updates will miss the row.
            string wcl = $"DateOfPrediction = '{dateOfPrediction.Date.ToString(SystemConstants.CULTURE)}'";
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, wcl, "AnimalPrediction");
            if (da.ds.Tables[0].Rows.Count == 1) { doesExist = true; }
        }

        public void SetValues(double pTargetFinishWeight, DateTime pPlannedTransferDate, string pPlannedTransferTo, string pPlannedDestiny, DateTime pTargetFinishDate, DateTime pConfirmedFinishDate)
        {
            targetFinishWeight = pTargetFinishWeight;
            plannedTransferDate = pPlannedTransferDate;
            plannedTransferTo = pPlannedTransferTo;
            // Enum.Parse is case-sensitive and also accepts numeric strings; on failure the error
            // is logged and the method goes on.
            try { plannedDestiny = (int)Enum.Parse(typeof(eAnimalPlan), pPlannedDestiny); }
            catch (Exception err)
            {
                string errorMsg = string.Format("Error when converting planned dest type {0} to enum  ", pPlannedDestiny);
                ErrorLog eLog = new ErrorLog(err, errorMsg);
            }
            targetFinishDate = pTargetFinishDate;
            confirmedFinishDate = pConfirmedFinishDate;

        }

        /// <summary>
        /// Adds five text columns and fills them per row. Dates use the "d" short pattern under
        /// en-GB, or en-US when the enterprise counts as USA, which swaps day-month for month-day
        /// order.
        /// </summary>
        private void formatForDisplay(ref DataTable dt, long pEnterpriseID)
        {
            dt.Columns.Add("PlannedTransferDateText", typeof(string));
            dt.Columns.Add("TargetFinishDateText", typeof(string));
            dt.Columns.Add("ConfirmedFinishDateText", typeof(string));
            dt.Columns.Add("DateOfPredictionText", typeof(string));
            dt.Columns.Add("PlannedDestinyText", typeof(string));
            System.IFormatProvider provider = new System.Globalization.CultureInfo("en-GB", true);
            if (Conversion.IsUSAOnEnt(pEnterpriseID))
            {
                provider = new System.Globalization.CultureInfo("en-US", true);
            }
            for (int row = 0; row < dt.Rows.Count; row++)
            {
                // A DBNull date gives empty text through ToString, so its text column stays null
                // instead of failing the cast; DateOfPrediction and PlannedDestiny are cast
                // directly and so need values.
                if (dt.Rows[row]["PlannedTransferDate"].ToString().Trim() != "")
                {
                    dt.Rows[row]["PlannedTransferDateText"] = ((DateTime)dt.Rows[row]["PlannedTransferDate"]).ToString("d", provider);
                }
                if (dt.Rows[row]["TargetFinishDate"].ToString().Trim() != "")
                {
                    dt.Rows[row]["TargetFinishDateText"] = ((DateTime)dt.Rows[row]["TargetFinishDate"]).ToString("d", provider);
                }
                if (dt.Rows[row]["ConfirmedFinishDate"].ToString().Trim() != "")
                {
                    dt.Rows[row]["ConfirmedFinishDateText"] = ((DateTime)dt.Rows[row]["ConfirmedFinishDate"]).ToString("d", provider);
                }
                dt.Rows[row]["DateOfPredictionText"] = ((DateTime)dt.Rows[row]["DateOfPrediction"]).ToString("d", provider);
                // The stored integer is shown as the matching eAnimalPlan name, or as the bare
                // number when no member matches.
                dt.Rows[row]["PlannedDestinyText"] = ((eAnimalPlan)dt.Rows[row]["PlannedDestiny"]).ToString();
            }
        }

        public DataTable LoadPredictions(long pEnterpriseID)
        {
            // Only logs; the query still runs, using animal ID 0.
            if (internalAnimalID == 0)
            {
                ErrorLog el = new ErrorLog(new Exception(), "No InternalAnimalID Set");
            }
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, "AnimalPrediction");
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt, pEnterpriseID);
            return dt;
        }
        /// <summary>
        /// Needs DateOfBirth and InternalHerdID columns in pAnimals and returns one row per herd,
        /// holding the reference date and the age bucket counts.
        /// </summary>
        public DataTable BuildAvailabilityTable(DateTime pRefDate, DataTable pAnimals, eAvailabilityPredictionType pPredictionType)
        {
            // Work out porpesssions
            DataTable Projections = new DataTable();
            DataColumn dc = new DataColumn("Date", typeof(DateTime));
            Projections.Columns.Add(dc);
            dc = new DataColumn("InternalHerdID", typeof(long));
            Projections.Columns.Add(dc);
            // Gives 31 month buckets, Month0 to Month30, plus an overflow Month>30. Each bucket's
            // Min and Max defaults to a far-future or far-past sentinel so the first birth date
            // always replaces it.
            int numMonths = 30;
            int month;
            for (month = 0; month < numMonths + 1; month++)
            {
                dc = new DataColumn($"Month{month}", typeof(int));
                dc.DefaultValue = 0;
                Projections.Columns.Add(dc);
                dc = new DataColumn($"Month{month}Min", typeof(DateTime));
                dc.DefaultValue = "01/01/9999";
                Projections.Columns.Add(dc);
                dc = new DataColumn($"Month{month}Max", typeof(DateTime));
                dc.DefaultValue = "01/01/1901";
                Projections.Columns.Add(dc);
            }
            dc = new DataColumn($"Month>{numMonths}", typeof(int));
            dc.DefaultValue = 0;
            Projections.Columns.Add(dc);
            int numWeeks = 52;
            int week;
            // Gives 53 week buckets, Week0 to Week52, plus Week>52; unlike the month columns, the
            // Min and Max columns here are untyped.
            for (week = 0; week < numWeeks + 1; week++)
            {
                dc = new DataColumn($"Week{week}", typeof(int));
                dc.DefaultValue = 0;
                Projections.Columns.Add(dc);
                dc = new DataColumn($"Week{week}Min");
                dc.DefaultValue = "01/01/9999";
                Projections.Columns.Add(dc);
                dc = new DataColumn($"Week{week}Max");
                dc.DefaultValue = "01/01/1901";
                Projections.Columns.Add(dc);
            }
            dc = new DataColumn($"Week>{numWeeks}", typeof(int));
            dc.DefaultValue = 0;
            Projections.Columns.Add(dc);
            DataView animalView = new DataView(pAnimals);
            // Sorting by herd puts each herd's animals next to each other, so a single
            // accumulating row can be flushed whenever the herd changes.
            animalView.Sort = "InternalHerdID";

            string ageComparison = "DateOfBirth";
            int i = 0;
            // One row is reused until its herd ends; with no animals no row is added, and only the
            // column layout comes back.
            DataRow newrow = Projections.NewRow();

            for (i = 0; i < animalView.Count; i++)
            {
                DateTime dob = (DateTime)animalView[i][ageComparison];
                int days = (pRefDate - dob).Days;
                // Ages are rounded to the nearest bucket: 100 days gives 100/30.5 + 0.5 = 3.78,
                // truncated to month 3, and 100/7 + 0.5 = 14.79, giving week 14.
                month = (int)(0.5 + ((double)days) / 30.5);
                week = (int)(0.5 + ((double)days) / 7.0);
                if (month > numMonths)
                {
                    newrow[$"Month>{numMonths}"] = (int)(newrow[$"Month>{numMonths}"]) + 1;
                }
                else
                {
                    newrow[$"Month{month}"] = (int)(newrow[$"Month{month}"]) + 1;
                    // The stored bound is read back by parsing its text; >= and <= mean an equal
                    // date also overwrites it, which is harmless.
                    if (DateTime.Parse(newrow[$"Month{month}Min"].ToString()) >= dob)
                    {
                        newrow[$"Month{month}Min"] = dob.ToShortDateString();
                    }
                    if (DateTime.Parse(newrow[$"Month{month}Max"].ToString()) <= dob)
                    {
                        newrow[$"Month{month}Max"] = dob.ToShortDateString();
                    }
                }
                if (week > numWeeks)
                {
                    newrow[$"Week>{numWeeks}"] = (int)(newrow[$"Week>{numWeeks}"]) + 1;
                }
                else
                {
                    newrow[$"Week{week}"] = (int)(newrow[$"Week{week}"]) + 1;
                    if (DateTime.Parse(newrow[$"Week{week}Min"].ToString()) >= dob)
                    {
                        newrow[$"Week{week}Min"] = dob.ToShortDateString();
                    }
                    if (DateTime.Parse(newrow[$"Week{week}Max"].ToString()) <= dob)
                    {
                        newrow[$"Week{week}Max"] = dob.ToShortDateString();
                    }
                }
                // The row is finished at the last animal or when the next animal's trimmed herd ID
                // differs, and a fresh row is made only if animals remain.
                if (i + 1 == animalView.Count || animalView[i + 1]["InternalHerdID"].ToString().Trim() != animalView[i]["InternalHerdID"].ToString().Trim())
                {
                    newrow["Date"] = pRefDate;
                    newrow["InternalHerdID"] = animalView[i]["InternalHerdID"];
                    Projections.Rows.Add(newrow);
                    if (i < animalView.Count - 1)
                    {
                        newrow = Projections.NewRow();
                    }
                }
            }
            return Projections;
        }

        /// <summary>
        /// Inserts when no row was found at construction and updates otherwise, inside the
        /// transaction that the caller started and commits.
        /// </summary>
        public void WriteValuesTransaction(DatabaseInteraction.DataAccess pDa)
        {
            this.writeToDatabase(!doesExist, pDa, true);
        }
        private void writeToDatabase(bool pNewEntry, DatabaseInteraction.DataAccess pDa, bool pTransaction)
        {
            DatabaseInteraction.SqlStringBuilder sb;
            if (pNewEntry) { sb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert); }
            else { sb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update); }
            sb.AddNameValue("InternalAnimalID", internalAnimalID);
            sb.AddNameValue("DateOfPrediction", dateOfPrediction);
            sb.AddNameValue("TargetFinishWeight", targetFinishWeight);
            sb.AddNameValue("PlannedTransferDate", plannedTransferDate);
            sb.AddNameValue("PlannedTransferTo", plannedTransferTo);
            sb.AddNameValue("TargetFinishDate", targetFinishDate);
            sb.AddNameValue("ConfirmedFinishDate", confirmedFinishDate);
            sb.LastNameValue("PlannedDestiny", plannedDestiny);
            string sql;
            if (pNewEntry)
            {
                sql = $"INSERT INTO [AnimalPrediction] ({sb.Columns}) VALUES ({sb.Values})";
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                // The update is keyed on the animal and the date part of the prediction date,
                // formatted the same way as in the constructor's lookup.
                sql = $"UPDATE [AnimalPrediction] SET {sb.SetString} WHERE InternalAnimalID = '{internalAnimalID}' and DateOfPrediction = '{dateOfPrediction.Date.ToString(SystemConstants.CULTURE)}'";
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }
    }
}
