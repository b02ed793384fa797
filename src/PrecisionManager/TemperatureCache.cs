/*
 * Stages temperature readings in a TemperatureCache table, keyed by electronic ID and timestamp,
 * and later moves a herd's cached readings for a date range into temperature PrecisionMeasurement
 * records. The constructor looks up an existing row first and, if it finds one, sets Exists and
 * leaves the value unset. AddToDatabase runs the insert in its own transaction, while
 * AddToDatabaseTransaction lets a caller share one DataAccess transaction across several inserts.
 * TransferToTable walks the cached rows per animal from newest to oldest, writes one measurement
 * per reading gap, back-dates readings that arrived in bursts, and raises PrecisionAlert rows for
 * unknown animals or conflicting stored values.
 */
using System;
using System.Collections;
using System.Data;
using Utilities;
using AnimalManager;
using DatabaseInteraction;
using PrecisionManager;

namespace PrecisionManager
{
    public class TemperatureCache
    {
        private long electronicID;
        private double measurementValue;
        private long internalHerdID;
        private DateTime timeStamp;
        private DateTime dateRecordCreated;

        /// <summary>
        /// Becomes true when a matching cache row already exists; measurementValue then stays 0, so
        /// callers check this before adding.
        /// </summary>
        public bool Exists;
        public static string DateTimeFormatStr = "dd/MM/yyyy HH:mm:ss.fff";
        /// <summary>
        /// The duplicate lookup and the insert both format the timestamp with this string, so the
        /// two must stay identical for an existing row to be found.
        /// </summary>
        public static string DBDateTimeFormatStr = "dd/MM/yyyy HH:mm:ss.fff";


        public TemperatureCache(double pMeasurementValue, DateTime pTimeStamp, long pElectronicID, long pInternalHerdID)
        {
			this.electronicID = pElectronicID;
            this.timeStamp = pTimeStamp;
            this.internalHerdID = pInternalHerdID;
            // Only the ID and timestamp are needed for the lookup, so they are assigned before the
            // check and the value after it.
            if (checkForDuplicate())
            {
                this.Exists = true;
                return;
            }

            this.measurementValue = pMeasurementValue;
        }

        #region private functions

        private bool checkForDuplicate()
        {
            // A zero ID is logged as an error, but the lookup still runs.
            if (this.electronicID == 0)
            {
			    System.Exception exp = new System.Exception();
			    string errorStr = string.Format("No electronicId set " + this.electronicID);
			    new ErrorLog(exp,errorStr );
            }

            DataAccess da = new DataAccess();
            string StrSql = string.Format("TimeStamp = '{0}'",
                this.timeStamp.ToString(TemperatureCache.DBDateTimeFormatStr));
            da.LoadWhereDatabaseTable("ElectronicID", this.electronicID, StrSql, "TemperatureCache");
            // Any matching row counts as a duplicate; the message passed to CheckSingleRow
            // includes the row count.
            if (da.ds.Tables[0].Rows.Count == 0)
                return false;
            string errStr = string.Format("Problem with unique temeperature Cache events with TimeStamp {0} AnimalID {1}  Number of rows {2}",
                    this.timeStamp.ToString(TemperatureCache.DateTimeFormatStr), this.electronicID, da.ds.Tables[0].Rows.Count);
            da.CheckSingleRow(errStr);
            return true;
        }
        #endregion private functions

        #region Default DB functions
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(pDa, true);
        }
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            this.AddToDatabaseTransaction(da);
            da.CommitTransaction();
        }

        #endregion Default DB functions

        public static void TransferToTable(DateTime pFromDate, DateTime pToDate, long pHerdID)
        {
            // first get all records 
            // add them to Measurement Table
            int Device = 1;
            DataAccess da = new DataAccess();

            // Both bounds are inclusive and are formatted with the system culture, not the DB
            // format string.
            string StrSql = string.Format("TimeStamp >= '{0}' and TimeStamp <= '{1}' ",pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));
            da.LoadWhereDatabaseTable("InternalHerdID", pHerdID, StrSql, "TemperatureCache");

            DataView dv = new DataView(da.ds.Tables[0]);
            // Grouping by animal with the newest reading first makes row i+1 the next older
            // reading of the same animal, or the first row of another animal.
            dv.Sort = "ElectronicID,TimeStamp DESC";
            // put values in a list 
            // if the next value is different time stamp
            // put into database

            ArrayList measValues = new ArrayList();
            ArrayList measurements = new ArrayList();
            bool ignored = false;
            int avgMinutes = 0;
            for (int i = 0; i < dv.Count; i++)
            {
                long eid = (long)dv[i]["ElectronicID"];

                DateTime ts = (DateTime)dv[i]["TimeStamp"];
                double val = (double)dv[i]["MeasurementValue"];

                if (i < dv.Count - 1 && eid == (long)dv[i + 1]["ElectronicID"])
                {
                    DateTime dt2 = (DateTime)dv[i + 1]["TimeStamp"];
                    // Rows with identical timestamps are skipped, so only the last of them in sort
                    // order is processed.
                    if (ts == dt2)
                    {
                        // cache is including duplicates 
                        continue;
                    }
                    // A reading less than a second newer than the next one is buffered and written
                    // later with an earlier, estimated timestamp.
                    if ((ts - dt2).TotalMilliseconds < 1000)
                    {

                        measValues.Add(dv[i]["MeasurementValue"]);
                        continue;
                    }
                    // The interval is estimated once per animal from the first gap of a second or
                    // more; for example, a 150-minute gap gives avgHours 2 and avgMinutes 75, and
                    // a 45-minute gap gives 45.
                    if (avgMinutes == 0)
                    {
                        int avgHours = (int)((ts - dt2).TotalMinutes / 60);
                        if (avgHours == 0)
                            avgMinutes = (int)((ts - dt2).TotalMinutes);
                        else
                            avgMinutes = (int)((ts - dt2).TotalMinutes / avgHours);
                    }
                    ignored = true;
                }
                // A reading is written when it is the animal's last row or when a gap of a second
                // or more to the next row set ignored.
                if ((i + 1 == dv.Count || (long)dv[i + 1]["ElectronicID"] != eid) || ignored)
                {
                    ignored = false;
                    long animalID = Animal.GetCheckInternalIDFromMgmtEID(eid, pHerdID);
                    // if this animal does not exist
                    if (animalID == 0)
                    {
                        // An alert already present is not stored again, so repeated transfers do
                        // not duplicate it.
                        PrecisionAlert al = new PrecisionAlert(ts, ePrecisionEntityType.Herd, pHerdID, ePrecisionAlertType.Management, "Cant find Animal " + eid.ToString());
                        if (!al.Exists)
                            al.AddToDatabase();
                    }
                    else
                    {
                        PrecisionMeasurement pm = new PrecisionMeasurement(eMeasurementType.Temperature, val, ts, animalID, Device);

                        if (!pm.Exists)
                        {
                            pm.AddToDatabase();
                        }
                        else
                        {
                            // A stored measurement with a different value is reported and then
                            // overwritten with the cached value.
                            if (pm.MeasurementValue != val)
                            {
                                PrecisionAlert al = new PrecisionAlert(ts, ePrecisionEntityType.Herd, pHerdID, ePrecisionAlertType.Management, "bolus algorithm " + eid.ToString() + ":" + ts.ToString());
                                if (!al.Exists)
                                    al.AddToDatabase();
                                pm.MeasurementValue = val;
                                pm.UpdateDatabase();
                            }
                        }
                        // Buffered values are placed avgMinutes apart before ts, newest buffered
                        // value furthest back; with avgMinutes 75 and three values, j=2 lands 75
                        // minutes earlier and j=0 lands 225 minutes earlier. With avgMinutes 0,
                        // nothing is written.
                        for (int j = measValues.Count - 1; j >= 0 && avgMinutes > 0; j--)
                        {
                            int offset = measValues.Count - j;
                            pm = new PrecisionMeasurement(eMeasurementType.Temperature, double.Parse(measValues[j].ToString().Trim()), ts.AddMinutes(-offset * avgMinutes), animalID, Device);
                            if (pm.Exists)
                            {
                                // For back-dated values, a conflict only raises an alert; the
                                // stored value is kept.
                                if (pm.MeasurementValue != double.Parse(measValues[j].ToString().Trim()))
                                {
                                    PrecisionAlert al = new PrecisionAlert(ts, ePrecisionEntityType.Herd, pHerdID, ePrecisionAlertType.Management, "bolus algorithm " + eid.ToString() + ":" + ts.ToString());
                                    if (!al.Exists)
                                        al.AddToDatabase();
                                }
                            }
                            else
                                pm.AddToDatabase();
                        }


                    }
                    // The buffer is cleared even when the animal was not found, so those buffered
                    // values are discarded.
                    measValues.Clear();
                    if (i < dv.Count - 1 && (long)dv[i + 1]["ElectronicID"] != eid)
                    {
                        // The interval is reset only when the next row belongs to another animal,
                        // so each animal gets its own estimate.
                        avgMinutes = 0;
                    }
                }
            }

            da = new DataAccess();
            da.StartTransaction();
            for (int i = 0; i < measurements.Count; i++)
            {
                ((PrecisionMeasurement)measurements[i]).AddToDatabaseTransaction(da);
            }
            da.CommitTransaction();


        }

        #region writeToDatabase

        private void writeToDatabase(DataAccess pDa, bool pTransaction)
        {
            // The creation time is taken from the local clock when the row is written, not when
            // the object was built.
            this.dateRecordCreated = DateTime.Now;

            SqlStringBuilder ss = new SqlStringBuilder(eSqlStringType.Insert);
            ss.AddNameValue("ElectronicID", this.electronicID);
            ss.AddNameValue("InternalHerdID", this.internalHerdID);
            ss.AddNameValue("TimeStamp", this.timeStamp.ToString(DBDateTimeFormatStr));
            ss.AddNameValue("DateRecordCreated", this.dateRecordCreated.ToString(DBDateTimeFormatStr));
            ss.LastNameValue("MeasurementValue", this.measurementValue);
            string q = "INSERT INTO [TemperatureCache] (" + ss.Columns + ") " +
                "VALUES (" + ss.Values + ") ";
            // Both entry points pass true here, so the insert always runs inside the DataAccess
            // transaction.
            pDa.InsertRow(q, pTransaction);

        }

        #endregion writeToDatabase



    }
}
