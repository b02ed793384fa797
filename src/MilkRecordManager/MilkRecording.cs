/*
 * Holds one herd test day's figures and writes them to table MilkRecording, keyed by herd and
 * recording date. The dated constructor records whether that day is already stored, and
 * EntryExists then tells the caller whether to insert or update. SetValues fills the figures, and
 * the two transaction methods write them through the caller's DataAccess. The class can also clear
 * all of a herd's tests or find its latest test date.
 */
using System;
using System.Data;
using Utilities;
using DatabaseInteraction;

namespace MilkRecordManager
{
    /// <summary>
    /// One herd test day from the milk recorder (the HD and HE records of a TORROVEL file), table MilkRecording
    /// </summary>
    public class MilkRecording
    {
        //===========================================// 
        private long internalHerdID;
        /// <summary>
        /// The key alongside internalHerdID; only the dated constructor sets it, and otherwise it
        /// keeps its default of DateTime.MinValue.
        /// </summary>
        private DateTime recordingDate;
        private int cowsInMilk;
        private int cowsDry;
        private int cowsInHerd;
        private int heifersInMilk;
        private double aveYield;
        private double aveButterFat;
        private double aveProtein;
        private double aveLactose;
        private int aveCellCount;
        private int numMilkCows;
        private int aveDaysInMilk;
        private int cowsRecorded;
        private double herdTotalWom;
        private double herdTotalWof;
        private double herdTotalWop;
        private int herdTotalCellCount;
        private int infoSource;

        /// <summary>
        /// Only the dated constructor sets this; with the herd-only constructor it stays false.
        /// </summary>
        public bool EntryExists;

        //====================================================================================================// 
        public MilkRecording(long pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;
        }
        //===========================================// 
        /// <summary>
        /// The herd's test on a date; EntryExists tells whether it is already stored
        /// </summary>
        public MilkRecording(DateTime pRecordingDate, long pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;
            recordingDate = pRecordingDate;

            DataAccess da = new DataAccess();
            // The date must be written in SystemConstants.CULTURE so it compares correctly with
            // the stored date.
            string where = string.Format("RecordingDate = '{0}'", recordingDate.ToString(SystemConstants.CULTURE));
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "MilkRecording");
            // True when a row already exists for this herd and date, which tells the caller to use
            // UpdateDatabaseTransaction rather than AddDatabaseTransaction.
            EntryExists = da.ds.Tables[0].Rows.Count > 0;
        }
        //===========================================// 
        public void SetValues(int pCowsInMilk, int pCowsDry, int pCowsInHerd, int pHeifersInMilk,
                              double pAveYield, double pAveButterFat, double pAveProtein, double pAveLactose,
                              int pAveCellCount, int pNumMilkCows, int pAveDaysInMilk, int pCowsRecorded,
                              double pHerdTotalWom, double pHerdTotalWof, double pHerdTotalWop, int pHerdTotalCellCount,
                              int pInfoSource)
        {
            // Copies the figures only; nothing is written until one of the transaction methods
            // runs.
            cowsInMilk = pCowsInMilk;
            cowsDry = pCowsDry;
            cowsInHerd = pCowsInHerd;
            heifersInMilk = pHeifersInMilk;
            aveYield = pAveYield;
            aveButterFat = pAveButterFat;
            aveProtein = pAveProtein;
            aveLactose = pAveLactose;
            aveCellCount = pAveCellCount;
            numMilkCows = pNumMilkCows;
            aveDaysInMilk = pAveDaysInMilk;
            cowsRecorded = pCowsRecorded;
            herdTotalWom = pHerdTotalWom;
            herdTotalWof = pHerdTotalWof;
            herdTotalWop = pHerdTotalWop;
            herdTotalCellCount = pHerdTotalCellCount;
            infoSource = pInfoSource;
        }
        //====================================================================================================// 
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Inserts a new row inside the caller's transaction, so that transaction decides when
            // the write commits.
            writeToDatabase(pDa, true, true);
        }
        //====================================================================================================// 
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            // Rewrites the figures of an existing test; the row is found by herd and
            // recordingDate, so this needs the dated constructor.
            writeToDatabase(pDa, true, false);
        }
        //====================================================================================================// 
        private void writeToDatabase(DataAccess pDa, bool pTransaction, bool pNewEntry)
        {
            SqlStringBuilder ssb = new SqlStringBuilder(pNewEntry ? eSqlStringType.Insert : eSqlStringType.Update);

            // The key columns go only into an insert; an update finds its row through the WHERE
            // clause instead.
            if (pNewEntry)
            {
                ssb.AddNameValue("InternalHerdID", internalHerdID);
                ssb.AddNameValue("RecordingDate", recordingDate);
            }
            ssb.AddNameValue("CowsInMilk", cowsInMilk);
            ssb.AddNameValue("CowsDry", cowsDry);
            ssb.AddNameValue("CowsInHerd", cowsInHerd);
            ssb.AddNameValue("HeifersInMilk", heifersInMilk);
            ssb.AddNameValue("AveYield", aveYield);
            ssb.AddNameValue("AveButterFat", aveButterFat);
            ssb.AddNameValue("AveProtein", aveProtein);
            ssb.AddNameValue("AveLactose", aveLactose);
            ssb.AddNameValue("AveCellCount", aveCellCount);
            ssb.AddNameValue("NumMilkCows", numMilkCows);
            ssb.AddNameValue("AveDaysInMilk", aveDaysInMilk);
            ssb.AddNameValue("CowsRecorded", cowsRecorded);
            ssb.AddNameValue("HerdTotalWom", herdTotalWom);
            ssb.AddNameValue("HerdTotalWof", herdTotalWof);
            ssb.AddNameValue("HerdTotalWop", herdTotalWop);
            ssb.AddNameValue("HerdTotalCellCount", herdTotalCellCount);
            // The final column goes through LastNameValue instead of AddNameValue.
            ssb.LastNameValue("InfoSource", infoSource);

            if (pNewEntry)
            {
                string query = String.Format("INSERT INTO [MilkRecording] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
                pDa.InsertRow(query, pTransaction);
            }
            else
            {
                // The date in the WHERE clause is written in CULTURE so it matches the
                // constructor's lookup.
                string query = String.Format("UPDATE [MilkRecording] SET {0} WHERE InternalHerdID = '{1}' AND RecordingDate = '{2}'",
                                             ssb.SetString, internalHerdID, recordingDate.ToString(SystemConstants.CULTURE));
                pDa.UpdateTable(query, pTransaction, true);
            }
        }
        //====================================================================================================// 
        public void RemoveAllHerdFromDatabaseTransaction(DataAccess pDa)
        {
            // Deletes every test of the herd, not just this date, inside the caller's transaction.
            pDa.ClearDatabaseTableTransaction("InternalHerdID", internalHerdID, "MilkRecording");
        }
        //====================================================================================================// 
        /// <summary>
        /// The date of the herd's latest test, or an empty date when it has none
        /// </summary>
        public DateTime GetLatestTestDate()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "MilkRecording");
            // new DateTime(0) is DateTime.MinValue (1 January of year 1), and it is returned
            // unchanged when the herd has no tests.
            DateTime latest = new DateTime(0);
            foreach (DataRow row in da.ds.Tables[0].Rows)
            {
                // A linear scan keeps the largest RecordingDate, so the order the rows come back
                // in does not matter.
                if ((DateTime)row["RecordingDate"] > latest)
                {
                    latest = (DateTime)row["RecordingDate"];
                }
            }
            return latest;
        }
    }
}
