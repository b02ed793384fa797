/*
 * Keeps one herd's breeding settings, notification values, cycle lengths and KPI targets, and
 * stores them as a single HerdBreedingInfo row keyed by the internal herd ID. Values arrive
 * through properties or three setters, each covering its own group of fields. writeToDatabase
 * writes every field at once, as an INSERT or an UPDATE. LoadFromDatabase fills the object back
 * from its row, and UpdateLastNotification saves straight after changing one date. The static
 * helpers read single day counts for a herd directly from the database and fall back to fixed
 * defaults.
 */
using System;
using LifecycleManager;
using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
    public class HerdBreedingInfo
    {
        /// <summary>
        /// Row key: set only by the constructor, written as a column on insert and update, and
        /// matched in the update's WHERE clause.
        /// </summary>
        private long internalHerdID;
        /// <summary>
        /// notificationType, calvingPattern and notificationFrequency hold enum values as ints,
        /// which SetValues fills from enum names.
        /// </summary>
        private int notificationType;
        private int voluntaryWaitingPeriod;
        private int mustBreedByPeriod;
        private int calvingPattern;
        private int notificationFrequency;
        private DateTime breedingStartDate;
        private int repeatsNotification;
        private int readyNotification;
        private int sixtyNotification;
        private int fortyTwoNotification;
        private int threeServiceNotification;
        private int missedNotification;
        private int inVWPNotification;
        private int scannableNotification;
        private int negativePDNotification;
        private int dryOffNotification;
        private int birthNotification;
        /// <summary>
        /// In this class scanDays and daysToDry are set only through SetCycleValues or their
        /// properties. The static helpers treat a stored 0 in these columns as unset.
        /// </summary>
        private int scanDays;
        private int daysToDry;
        private DateTime lastNotificationDate;
        /// <summary>
        /// The seven KPI targets are filled together by SetKPIValues.
        /// </summary>
        private int targetPregnantPercent;
        private int targetPregnantPerWeek;
        private int targetPregnancyRate;
        private int targetHeatDetectRate;
        private int targetPastVWPNoHeatPercent;
        private int targetAveDIM;
        private int targetPastSDNotServedPercent;
        /// <summary>
        /// No Set method assigns heiferBreedingAge, heiferMustBreedBy, draftOnActivity or
        /// mustBreedByPeriod; in this class only their properties do.
        /// </summary>
        private int heiferBreedingAge;
        private int heiferMustBreedBy;
        private int draftOnActivity;
        private DateTime plannedCalvingStartDate;

        /// <summary>
        /// Read-only, so the herd ID cannot be changed from outside the class after construction.
        /// </summary>
        public Int64 InternalHerdID
        {
            get { return internalHerdID; }
        }
        public int NotificationType
        {
            get { return notificationType; }
            set { notificationType = value; }
        }
        public int VoluntaryWaitingPeriod
        {
            get { return voluntaryWaitingPeriod; }
            set { voluntaryWaitingPeriod = value; }
        }
        public int MustBreedByPeriod
        {
            get { return mustBreedByPeriod; }
            set { mustBreedByPeriod = value; }
        }
        public System.DateTime BreedingStartDate
        {
            get { return breedingStartDate; }
            set { breedingStartDate = value; }
        }
        /// <summary>
        /// Setting this property does not save it; UpdateLastNotification is the path that also
        /// writes the date.
        /// </summary>
        public DateTime LastNotificationDate
        {
            get { return lastNotificationDate; }
            set { lastNotificationDate = value; }
        }
        public DateTime PlannedCalvingStartDate
        {
            get
            {
                return plannedCalvingStartDate;
            }
            set
            {
                plannedCalvingStartDate = value;
            }
        }
        public int HeiferBreedingAge
        {
            get
            {
                return heiferBreedingAge;
            }
            set
            {
                heiferBreedingAge = value;
            }
        }
        public int HeiferMustBreedBy
        {
            get
            {
                return heiferMustBreedBy;
            }
            set
            {
                heiferMustBreedBy = value;
            }
        }
        public int CalvingPattern
        {
            get { return calvingPattern; }
            set { calvingPattern = value; }
        }
        public int NotificationFrequency
        {
            get { return notificationFrequency; }
            set { notificationFrequency = value; }
        }
        public int RepeatsNotification
        {
            get { return repeatsNotification; }
            set { repeatsNotification = value; }
        }
        public int ReadyNotification
        {
            get { return readyNotification; }
            set { readyNotification = value; }
        }
        public int SixtyNotification
        {
            get { return sixtyNotification; }
            set { sixtyNotification = value; }
        }
        public int FortyTwoNotification
        {
            get { return fortyTwoNotification; }
            set { fortyTwoNotification = value; }
        }
        public int ThreeServiceNotification
        {
            get { return threeServiceNotification; }
            set { threeServiceNotification = value; }
        }
        public int MissedNotification
        {
            get { return missedNotification; }
            set { missedNotification = value; }
        } 
        public int InVWPNotification
        {
            get { return inVWPNotification; }
            set { inVWPNotification = value; }
        }
        public int ScannableNotification
        {
            get { return scannableNotification; }
            set { scannableNotification = value; }
        }
        public int NegativePDNotification
        {
            get { return negativePDNotification; }
            set { negativePDNotification = value; }
        }
        public int DryOffNotification
        {
            get { return dryOffNotification; }
            set { dryOffNotification = value; }
        }
        public int BirthNotification
        {
            get { return birthNotification; }
            set { birthNotification = value; }
        }
        public int ScanDays
        {
            get
            {
                return scanDays;
            }
            set
            {
                scanDays = value;
            }
        }
        public int DaysToDry
        {
            get
            {
                return daysToDry;
            }
            set
            {
                daysToDry = value;
            }
        }
        public int TargetPregnantPercent
        {
            get
            {
                return targetPregnantPercent;
            }
            set
            {
                targetPregnantPercent = value;
            }
        }
        public int TargetPregnantPerWeek
        {
            get
            {
                return targetPregnantPerWeek;
            }
            set
            {
                targetPregnantPerWeek = value;
            }
        }
        public int TargetPregnancyRate
        {
            get
            {
                return targetPregnancyRate;
            }
            set
            {
                targetPregnancyRate = value;
            }
        }
        public int TargetHeatDetectRate
        {
            get
            {
                return targetHeatDetectRate;
            }
            set
            {
                targetHeatDetectRate = value;
            }
        }
        public int TargetPastVWPNoHeatPercent
        {
            get
            {
                return targetPastVWPNoHeatPercent;
            }
            set
            {
                targetPastVWPNoHeatPercent = value;
            }
        }
        public int TargetAveDIM
        {
            get
            {
                return targetAveDIM;
            }
            set
            {
                targetAveDIM = value;
            }
        }
        public int TargetPastSDNotServedPercent
        {
            get
            {
                return targetPastSDNotServedPercent;
            }
            set
            {
                targetPastSDNotServedPercent = value;
            }
        }
        public int DraftOnActivity
        {
            get { return draftOnActivity; }
            set { draftOnActivity = value; }
        }
        /// <summary>
        /// The new object holds only the key. Every other field is 0 or DateTime.MinValue until
        /// something sets it.
        /// </summary>
        public HerdBreedingInfo(Int64 pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;
        }
        
        /// <summary>
        /// Assigns only the two cycle lengths with no checks, so 0 or negative values are stored as
        /// given.
        /// </summary>
        public void SetCycleValues(int pScanDays, int pDryDays)
        {
            scanDays = pScanDays;
            daysToDry = pDryDays;
        }
        /// <summary>
        /// Copies the seven targets as given with no range checks; the percent-named ones are not
        /// limited to 0 to 100 here.
        /// </summary>
        public void SetKPIValues(int pTargetPregnantPercent, int pTargetPregnantPerWeek, int pTargetPregnancyRate, int pTargetHeatDetectRate,
            int pTargetPastVWPNoHeatPercent, int pTargetAveDIM, int pTargetPastSDNotServedPercent)
        {
            targetPregnantPercent = pTargetPregnantPercent;
            targetPregnantPerWeek = pTargetPregnantPerWeek;
            targetPregnancyRate = pTargetPregnancyRate;
            targetHeatDetectRate = pTargetHeatDetectRate;
            targetPastVWPNoHeatPercent = pTargetPastVWPNoHeatPercent;
            targetAveDIM = pTargetAveDIM;
            targetPastSDNotServedPercent= pTargetPastSDNotServedPercent;
        }
        /// <summary>
        /// Parameter order does not follow field order: pNotificationType and
        /// pPlannedCalvingStartDate come last, after pBreedingStartDate, so callers must match
        /// positions with care. SetValues leaves mustBreedByPeriod, the cycle lengths, the KPI
        /// targets, the heifer fields, draftOnActivity and lastNotificationDate untouched.
        /// </summary>
        public void SetValues(string pCalvingPattern, string pNotificationFrequency, string pRepeatsNotification, string pReadyNotification, string pSixtyNotification,
           string pFortyTwoNotification, string pThreeServiceNotification, string pMissedNotification, string pInVWPNotification, string pScannableNotification, string pNegativePDNotification
            , string pDryOffNotification, string pBirthNotification, string pVoluntaryWaitingPeriod, string pBreedingStartDate, string pNotificationType, string pPlannedCalvingStartDate)
        {
            string error;
            try
            {
                // Each enum field is parsed in its own try block. One bad name is logged through
                // ErrorLog and leaves only that field at its previous value, while the other
                // conversions still run. Enum.Parse takes a case-sensitive member name or a
                // numeric string, and a null argument also lands in the catch.
                notificationType = (int)Enum.Parse(typeof(LifecycleManager.eNotificationMethod), pNotificationType);
            }
            catch (Exception err)
            {
                error = String.Format("Error when converting Notification Method {0} to enum  ", pNotificationType);
                new ErrorLog(err, error);
            }
            try
            {
                calvingPattern = (int)Enum.Parse(typeof(eCalvingPatterns), pCalvingPattern);
            }
            catch (Exception err)
            {
                error = String.Format("Error when converting Calving pattern {0} to enum  ", pCalvingPattern);
                new ErrorLog(err, error);
            }
            try
            {
                notificationFrequency = (int)Enum.Parse(typeof(eNotificationFrequency), pNotificationFrequency);
            }
            catch (Exception err)
            {
                error = String.Format("Error when converting Notification Frequency {0} to enum  ", pNotificationFrequency);
                new ErrorLog(err, error);
            }
            // The remaining values go through Conversion helpers outside any try block here, so
            // those helpers decide what happens to these fields on bad input.
            voluntaryWaitingPeriod = Conversion.StringToInt32(pVoluntaryWaitingPeriod);
            breedingStartDate = Conversion.StringToDate(pBreedingStartDate);
            repeatsNotification = Conversion.StringToInt32(pRepeatsNotification);
            readyNotification = Conversion.StringToInt32(pReadyNotification);
            sixtyNotification = Conversion.StringToInt32(pSixtyNotification);
            fortyTwoNotification = Conversion.StringToInt32(pFortyTwoNotification);
            threeServiceNotification = Conversion.StringToInt32(pThreeServiceNotification);
            missedNotification = Conversion.StringToInt32(pMissedNotification);
            inVWPNotification = Conversion.StringToInt32(pInVWPNotification);
            scannableNotification = Conversion.StringToInt32(pScannableNotification);
            negativePDNotification = Conversion.StringToInt32(pNegativePDNotification);
            dryOffNotification = Conversion.StringToInt32(pDryOffNotification);
            birthNotification = Conversion.StringToInt32(pBirthNotification);
            plannedCalvingStartDate = Conversion.StringToDate(pPlannedCalvingStartDate);
            
        }
        /// <summary>
        /// Saves at once through UpdateDatabase, which writes every column. Any other field changed
        /// on this object since the last save is written too. Because it updates by herd ID, it
        /// acts on an existing row and never inserts one.
        /// </summary>
        public void UpdateLastNotification(System.DateTime pNotificationDate)
        {
            
            lastNotificationDate = pNotificationDate;
            UpdateDatabase();
        }
        /// <summary>
        /// Inserts through the caller's DataAccess with the transaction flag on, whereas
        /// UpdateDatabase and AddToDatabase each open a new DataAccess and pass false.
        /// </summary>
        public  void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }
        public  void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }
        public  void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }
        /// <summary>
        /// pNewEntry picks both the SqlStringBuilder mode and the statement type, so the two
        /// branches must stay in step. pTransaction is passed through unchanged to DataAccess.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder sqlString;
            if (pNewEntry)
            {
                sqlString = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                sqlString = new SqlStringBuilder(eSqlStringType.Update);
            }
            // Every field is added, including the key itself. Each column goes through
            // AddNameValue except the final one, which goes through LastNameValue. A new column
            // therefore belongs before BreedingStartDate, or must take over the LastNameValue
            // call.
            sqlString.AddNameValue("InternalHerdID", internalHerdID);
            sqlString.AddNameValue("NotificationType", notificationType);
            sqlString.AddNameValue("VoluntaryWaitingPeriod", voluntaryWaitingPeriod);
            
            sqlString.AddNameValue("CalvingPattern", calvingPattern);
            sqlString.AddNameValue("NotificationFrequency", notificationFrequency);
            sqlString.AddNameValue("RepeatsNotification", repeatsNotification);
            sqlString.AddNameValue("ReadyNotification", readyNotification);
            sqlString.AddNameValue("SixtyNotification", sixtyNotification);
            sqlString.AddNameValue("FortyTwoNotification", fortyTwoNotification);
            sqlString.AddNameValue("ThreeServiceNotification", threeServiceNotification);
            sqlString.AddNameValue("MissedNotification", missedNotification);
            sqlString.AddNameValue("InVWPNotification", inVWPNotification);
            sqlString.AddNameValue("ScannableNotification", scannableNotification);
            // Reads the property instead of the field; the getter returns negativePDNotification,
            // so the value written is the same.
            sqlString.AddNameValue("NegativePDNotification", NegativePDNotification);
            sqlString.AddNameValue("DryOffNotification", dryOffNotification);
            sqlString.AddNameValue("BirthNotification", birthNotification);
            sqlString.AddNameValue("LastNotificationDate", lastNotificationDate);
            sqlString.AddNameValue("PlannedCalvingStartDate", plannedCalvingStartDate);
            sqlString.AddNameValue("MustBreedByPeriod", mustBreedByPeriod);
            sqlString.AddNameValue("ScanDays", scanDays);
            sqlString.AddNameValue("DaysToDry", daysToDry);
            sqlString.AddNameValue("TargetPregnantPercent", targetPregnantPercent);
            sqlString.AddNameValue("TargetPregnantPerWeek", targetPregnantPerWeek);
            sqlString.AddNameValue("TargetPregnancyRate", targetPregnancyRate);
            sqlString.AddNameValue("TargetHeatDetectRate", targetHeatDetectRate);
            sqlString.AddNameValue("TargetPastVWPNoHeatPercent", targetPastVWPNoHeatPercent);
            sqlString.AddNameValue("TargetAveDIM", targetAveDIM);
            sqlString.AddNameValue("TargetPastSDNotServedPercent", targetPastSDNotServedPercent);
            sqlString.AddNameValue("DraftOnActivity", draftOnActivity);
            sqlString.AddNameValue("HeiferBreedingAge", heiferBreedingAge);
            sqlString.AddNameValue("HeiferMustBreedBy", heiferMustBreedBy);
            sqlString.LastNameValue("BreedingStartDate", breedingStartDate);
             string SQL;
            if (pNewEntry)
            {

                SQL = String.Format("INSERT INTO [HerdBreedingInfo] ({0}) VALUES ({1})", sqlString.Columns, sqlString.Values);
                pDa.InsertRow(SQL, pTransaction);
            }

            else
            {
                // The update sets every column, key included, and matches the row on
                // internalHerdID.
                SQL = string.Format("UPDATE [HerdBreedingInfo] SET {0} WHERE InternalHerdID = '{1}'", sqlString.SetString, internalHerdID);
                pDa.UpdateTable(SQL, pTransaction, true);
            }
        }
        /// <summary>
        /// Loads the single row for this herd. The ID check only writes to ErrorLog and does not
        /// stop the load. CheckSingleRow then receives a message naming the ID, and
        /// PopulateVariables receives this object.
        /// </summary>
        public void LoadFromDatabase()
        {
            string error;
            if (internalHerdID == 0)
            {
                Exception err = new Exception();
                error = String.Format("internal herd ID value not set");
                new ErrorLog(err, error);
            }
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "HerdBreedingInfo");

            da.CheckSingleRow("Viewing Herd Breeding info with ID " + internalHerdID);
            da.PopulateVariables(this);
        }
        /// <summary>
        /// Static, so callers get a herd's scan interval without building an object. It opens its
        /// own DataAccess and looks only at the first row returned for the herd ID.
        /// </summary>
        public static int GetServiceScanInc(Int64 pHerdID)
        {
            // Default returned when no row exists, or when the stored ScanDays is blank or 0.
            int scanDays = 40;
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", pHerdID, "HerdBreedingInfo");

            if (da.ds.Tables[0].Rows.Count > 0)
            {
                // The conditions short-circuit. A DBNull column prints as an empty string, so the
                // Trim check stops it before the cast, and the cast needs the column to hold a
                // boxed Int32. Example: a stored 35 returns 35, while a stored 0 or DBNull returns
                // 40.
                if (da.ds.Tables[0].Rows[0]["ScanDays"] != null && da.ds.Tables[0].Rows[0]["ScanDays"].ToString().Trim() != "" && (int)da.ds.Tables[0].Rows[0]["ScanDays"] != 0)
                {
                    scanDays = (int)da.ds.Tables[0].Rows[0]["ScanDays"];
                }
            }
            return scanDays;
        }
        public static int GetServiceDryOffInc(Int64 pHerdID)
        {
            // Evaluates to 224 and is returned when no row exists or DaysToDry is blank or 0.
            // Otherwise the stored value is returned, under the same DBNull and Int32 rules as
            // GetServiceScanInc.
            int daysToDry = 500 - 276;
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", pHerdID, "HerdBreedingInfo");

            if (da.ds.Tables[0].Rows.Count > 0)
            {
                if (da.ds.Tables[0].Rows[0]["DaysToDry"] != null && da.ds.Tables[0].Rows[0]["DaysToDry"].ToString().Trim() != "" && (int)da.ds.Tables[0].Rows[0]["DaysToDry"] != 0)
                {
                    daysToDry = (int)da.ds.Tables[0].Rows[0]["DaysToDry"];
                }
            }
            return daysToDry;
        }
        /// <summary>
        /// Reads the Herd table, not HerdBreedingInfo, and indexes Rows[0] without a count check.
        /// The herd must therefore have a row or the indexing throws, and HerdType must hold a
        /// boxed Int32 for the casts.
        /// </summary>
        public static int GetServiceBirthInc(Int64 pHerdID)
        {
            int birthing = 284; //284 days for cows
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", pHerdID, "Herd"); 

            // Any herd type other than Deer or Sheep keeps the 284 default.
            if((int)da.ds.Tables[0].Rows[0]["HerdType"] == (int)LifecycleManager.eHerdType.Deer)
            {
                birthing = 147; //147 days for deer
            }
            else if ((int)da.ds.Tables[0].Rows[0]["HerdType"] == (int)LifecycleManager.eHerdType.Sheep){
                birthing = 150; //150 days for sheep
            }
            
            return birthing;
        }
    }
}
