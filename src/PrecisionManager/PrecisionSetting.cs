/*
 * Holds the alerting settings of one precision entity, keyed by entity ID and entity type:
 * temperature thresholds, a notification method, a minutes window, an allowed count of times out
 * and a water-alert flag. LoadFromDatabase fills the object from its stored row and sets
 * DoesExist, which tells a caller whether AddToDatabase or UpdateDatabase applies. Both paths go
 * through writeToDatabase, which builds an INSERT or an UPDATE from one shared column list.
 */
using System;
using DatabaseInteraction;
using Utilities;

namespace PrecisionManager
{
	public class PrecisionSetting
    {
        #region _properties
        /// <summary>
        /// With entityType, forms the key of the PrecisionSetting row; both must be non-zero before
        /// loading or an ErrorLog entry is recorded.
        /// </summary>
        private long entityID;
        private int entityType;
        private double lowTempThreshold;
        private double highTempThreshold;
        private int notificationMethod;
        private DateTime dateOfLastUpdate;
        private int noOfMinutesWindow;
        private int noOfTimesAllowedOut;
        /// <summary>
        /// Stored as 0 or 1 rather than a bool; SetValues does the conversion.
        /// </summary>
        private int alertOnWater;
        /// <summary>
        /// Set only by LoadFromDatabase: true when a row for the key was found, false when none
        /// was.
        /// </summary>
        public bool DoesExist;

        public long EntityID
        {
            get { return entityID; }
            set { entityID = value; }
        }

        public int EntityType
        {
            get { return entityType; }
            set { entityType = value; }
        }
        public int AlertOnWater
        {
            get { return alertOnWater; }
            set { alertOnWater = value; }
        }

        public double LowTempThreshold
        {
            get { return lowTempThreshold; }
            set { lowTempThreshold = value; }
        }
        public double HighTempThreshold
        {
            get { return highTempThreshold; }
            set { highTempThreshold = value; }
        }
        public int NotificationMethod
        {
            get { return notificationMethod; }
            set { notificationMethod = value; }
        }

        public int NoOfMinutesWindow
        {
            get { return noOfMinutesWindow; }
            set { noOfMinutesWindow = value; }
        }
        public int NoOfTimesAllowedOut
        {
            get { return noOfTimesAllowedOut; }
            set { noOfTimesAllowedOut = value; }
        }



        #endregion _properties

        #region Constructors

        /// <summary>
        /// Sets only the key; the settings stay at their defaults until SetValues or
        /// LoadFromDatabase fills them.
        /// </summary>
        public PrecisionSetting(long pEntityID, ePrecisionEntityType pEntityType)
        {
            this.entityID = pEntityID;
            this.entityType = (int)pEntityType;
        }
        #endregion Constructors

        /// <summary>
        /// Replaces thresholds, notification method, allowed-out count and water flag together;
        /// NoOfMinutesWindow and the key are left as they were, so the window changes only through
        /// its property or by loading.
        /// </summary>
        public void SetValues(double pLowTempThreshold, double pHighTempThreshold, int pNotificationMethod,
            bool pAlertOnWater, int pNoOfTimesAllowedOut)
        {
            this.lowTempThreshold = pLowTempThreshold;
            this.highTempThreshold = pHighTempThreshold;
            this.notificationMethod = pNotificationMethod;
            this.noOfTimesAllowedOut = pNoOfTimesAllowedOut;
            // Reset first so false gives 0 and true gives 1.
            alertOnWater = 0;
            if (pAlertOnWater)
                this.alertOnWater = 1;

        }


        #region Default DB functions
        /// <summary>
        /// Passes pNewEntry first, unlike PrecisionAlert's writeToDatabase, which takes the
        /// DataAccess first.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            this.UpdateDatabaseTransaction(da);
            da.CommitTransaction();
        }
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            this.AddToDatabaseTransaction(da);
            da.CommitTransaction();
        }
        /// <summary>
        /// With no row, DoesExist becomes false and every field keeps its current value. With rows,
        /// CheckSingleRow gets a message for a non-unique key and PopulateVariables copies the row
        /// into this object.
        /// </summary>
        public void LoadFromDatabase()
        {
            if (this.entityID == 0 || this.entityType == 0)
            {
                string errStr = string.Format("ID or type not set {0} {1}", this.entityID, this.entityType);
                new ErrorLog(new Exception(), errStr);
            }

            DataAccess da = new DataAccess();
            string StrSql = string.Format("EntityType = {0}", this.entityType);
            da.LoadWhereDatabaseTable("EntityID", this.entityID, StrSql, "PrecisionSetting");
            if (da.ds.Tables[0].Rows.Count == 0)
            {
                this.DoesExist=false;
                return;
            }
            string errStr1 = string.Format("Problem with unique precision setting entries with single ID {0} Number of rows {1}", this.entityID, da.ds.Tables[0].Rows.Count);
            da.CheckSingleRow(errStr1);
            da.PopulateVariables(this);
            this.DoesExist = true;
        }
        /// <summary>
        /// Rewrites the row for the current key inside the caller's transaction, which the caller
        /// commits.
        /// </summary>
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }


        #endregion Default DB functions

        #region writeToDatabase

        /// <summary>
        /// DateOfLastUpdate is stamped with local time on each write. The UPDATE matches on
        /// EntityID and EntityType only and writes them back with the same values, so the key
        /// itself never changes here.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {

            this.dateOfLastUpdate = DateTime.Now;
            
            SqlStringBuilder ss;
            if (pNewEntry)
                ss = new SqlStringBuilder(eSqlStringType.Insert);
            else
                ss = new SqlStringBuilder(eSqlStringType.Update);
            ss.AddNameValue("EntityID", this.entityID);
            ss.AddNameValue("EntityType", this.entityType);
            ss.AddNameValue("LowTempThreshold", this.lowTempThreshold);
            ss.AddNameValue("HighTempThreshold", this.highTempThreshold);
            ss.AddNameValue("NoOfMinutesWindow", this.noOfMinutesWindow);
            ss.AddNameValue("AlertOnWater", this.alertOnWater);
            ss.AddNameValue("NoOfTimesAllowedOut", this.noOfTimesAllowedOut);
            ss.AddNameValue("DateOfLastUpdate", this.dateOfLastUpdate);
            ss.LastNameValue("NotificationMethod", this.notificationMethod);
	
            if (pNewEntry)
            {
                string rowQry = "INSERT INTO [PrecisionSetting] (" + ss.Columns + ") " +
                    "VALUES (" + ss.Values + ") ";
                pDa.InsertRow(rowQry, pTransaction);
            }
            else
            {
                string rowQry = "UPDATE [PrecisionSetting] SET " +
                    ss.SetString + " WHERE " +
                    "EntityID = " + this.entityID + " and EntityType = " + this.entityType;
                pDa.UpdateTable(rowQry, pTransaction, true);
            }
        }

        #endregion writeToDatabase

	}
}
