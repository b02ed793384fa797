/*
 * Records and tracks alerts raised for a precision entity, each identified by entity type, entity
 * ID, alert type and a timestamp cut to whole seconds. The full constructor and SetAlertState both
 * look that key up through checkForExisting, so an instance learns whether its row is already
 * stored before AddToDatabase inserts it or UpdateDatabase rewrites it. The list methods read
 * alert rows back and add a readable alert-type column. A constructor must set the entity type
 * before SetAlertState or ListOfType is used.
 */
using System;
using System.Data;
using AnimalManager;
using DatabaseInteraction;
using Utilities;

namespace PrecisionManager
{
    public class PrecisionAlert
    {
        #region _properties
        /// <summary>
        /// Numeric form of ePrecisionEntityType; zero means no type was given and makes the lookups
        /// record an ErrorLog entry.
        /// </summary>
        private int entityType;
        private long entityID;
        private int alertType;
        private int status;
        private DateTime timeStamp;
        private string message;
        private DateTime dateLastUpdated;

        /// <summary>
        /// Set to true when the key lookup finds a stored row; nothing in this class sets it back
        /// to false.
        /// </summary>
        public bool Exists;
        public static int DAYS_BACK_TO_ANALYSE = 7;

        public int Status
        {
            get { return status; }
            set { status = value; }
        }


        #endregion _properties

        #region Constructors

        /// <summary>
        /// Sets only the entity type, for listing alerts or for SetAlertState, which supplies the
        /// rest of the key.
        /// </summary>
        public PrecisionAlert(ePrecisionEntityType pEntityType)
        {
            entityType = (int)pEntityType;
        }

        public PrecisionAlert(
            DateTime pTimeStamp,
            ePrecisionEntityType pEntityType,
            long pEntityID,
            ePrecisionAlertType pAlertType,
            string pMessage
            )
        {
            this.entityType = (int)pEntityType;
            this.alertType = (int)pAlertType;
            this.entityID = pEntityID;
            // Rebuilding from the parts drops fractions of a second, e.g. 10:15:30.750 becomes
            // 10:15:30, so the same reading given twice yields the same key in the lookup and in
            // the UPDATE WHERE clause.
            this.timeStamp = new DateTime(pTimeStamp.Year, pTimeStamp.Month, pTimeStamp.Day, pTimeStamp.Hour, pTimeStamp.Minute, pTimeStamp.Second);
            DataRow dr;
            // When the key is already stored, Exists is set and the constructor returns before
            // status and message are assigned, so both keep their defaults.
            if (this.checkForExisting(out dr))
            {
                this.Exists = true;
                return;
            }
            this.status = (int)eAlertState.Unhandled;
            this.message = pMessage;
        }
        #endregion Constructors

        #region setAlertState
        /// <summary>
        /// Only when a row matches does the object take the new state and reload Message from that
        /// row, so a following UpdateDatabase writes the stored message back unchanged; otherwise
        /// only the key fields change.
        /// </summary>
        public void SetAlertState(DateTime pTimeStamp, long pEntityID, ePrecisionAlertType pAlertType, eAlertState pNewState)
        {
            this.alertType = (int)pAlertType;
            this.entityID = pEntityID;
            this.timeStamp = new DateTime(pTimeStamp.Year, pTimeStamp.Month, pTimeStamp.Day, pTimeStamp.Hour, pTimeStamp.Minute, pTimeStamp.Second);
            DataRow dr;
            if (this.checkForExisting(out dr))
            {
                this.status = (int)pNewState;
                this.Exists = true;
                this.message = dr["Message"].ToString().Trim();
            }
        }

        #endregion setAlertState

        /// <summary>
        /// Adds AlertTypeText holding each row's AlertType as an enum name, e.g. a stored value
        /// with no matching member is shown as its number. The cast unboxes the cell, so AlertType
        /// must come back as an int, and a second call on one table fails because the column
        /// already exists.
        /// </summary>
        private void formatForDisplay(ref DataTable pDt)
        {
            pDt.Columns.Add("AlertTypeText", typeof(string));
            for (int i = 0; i < pDt.Rows.Count; i++)
            {
                pDt.Rows[i]["AlertTypeText"] = ((ePrecisionAlertType)pDt.Rows[i]["AlertType"]).ToString();
            }
        }

        /// <summary>
        /// Joins Animal rows on InternalAnimalID to alert rows on EntityID for one herd, dropping
        /// superseded animals and keeping the given state; the entity type is not part of this
        /// filter.
        /// </summary>
        public DataTable ListAnimalHerdAlerts(long pHerdID, eAlertState pStatus)
        {
            DataAccess da = new DataAccess();
            string StrSql = string.Format(@" and A.Superceded = 0 and B.Status = {0}", (int)pStatus);
            da.LoadJoinDatabaseTable("InternalAnimalID", "EntityID", "InternalHerdID", pHerdID, "Animal", "PrecisionAlert", StrSql);

            DataTable dt = da.ds.Tables[0];
            Herd h = new Herd(pHerdID);
            h.FormatForDisplay(ref dt);
            formatForDisplay(ref dt);
            return dt;		

        }

        public DataTable ListOfType(long pEntityID, eAlertState pState)
        {

            if (this.entityType == 0)
            {
                System.Exception expx = new System.Exception();
                string errorStrQ = string.Format("No type set " + this.entityType);
                new ErrorLog(expx, errorStrQ);
            }

            string StrSql = string.Format("EntityType = {0} and Status = {1}", this.entityType, (int)pState);
            DataAccess da = new DataAccess();
            da.LoadWhereDatabaseTable("EntityID", pEntityID, StrSql, "PrecisionAlert");
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return dt;
        }

        
 
        #region private functions

        /// <summary>
        /// Returns false with pRow null when nothing matches; otherwise CheckSingleRow is given a
        /// message for more than one match and the first row is returned.
        /// </summary>
        private bool checkForExisting(out DataRow pRow)
        {
            pRow = null;
            if (this.entityType == 0 || this.alertType == 0 ||this.entityID == 0)
            {
                System.Exception exp = new System.Exception();
                string errorStr = string.Format("No types or entity  ID set " + this.entityType + "-" + this.alertType + "-" + entityID);
                new ErrorLog(exp, errorStr);
            }

            DataAccess da = new DataAccess();
            string StrSql = string.Format("EntityType = {0} and TimeStamp = '{1}' and AlertType = {2}",
                this.entityType, this.timeStamp.ToString(SystemConstants.CULTURE), this.alertType);
            da.LoadWhereDatabaseTable("EntityID", this.entityID, StrSql, "PrecisionAlert");
            if (da.ds.Tables[0].Rows.Count == 0)
                return false;
            string errStr = string.Format("Problem with unique Precision alert with Type {0} TimeStamp {1} EntityID {2} EntityID {3} Number of rows {4}",
                this.alertType, this.timeStamp.ToString(), this.entityID, this.entityType, da.ds.Tables[0].Rows.Count);
                    da.CheckSingleRow(errStr);
            pRow = da.ds.Tables[0].Rows[0];
            return true;
        }

        #endregion private functions

        #region Default DB functions
        /// <summary>
        /// Writes through the caller's DataAccess so several writes can share one transaction that
        /// the caller commits.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(pDa, true, true);
        }
        /// <summary>
        /// Opens, uses and commits its own transaction; Exists shows whether the key was already
        /// stored when the object was built.
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            this.AddToDatabaseTransaction(da);
            da.CommitTransaction();
        }
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(pDa, true, false);
        }
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            this.UpdateDatabaseTransaction(da);
            da.CommitTransaction();
        }
        #endregion Default DB functions

        #region writeToDatabase

        /// <summary>
        /// DateLastUpdated is stamped with local time on each write. The UPDATE matches the same
        /// four key fields that checkForExisting queries and writes them back unchanged, so only
        /// Status, Message and DateLastUpdated can differ.
        /// </summary>
        private void writeToDatabase(DataAccess pDa, bool pTransaction, bool pNewEntry)
        {
            this.dateLastUpdated = DateTime.Now;

            SqlStringBuilder ss;
            if (pNewEntry)
                ss = new SqlStringBuilder(eSqlStringType.Insert);
            else
                ss = new SqlStringBuilder(eSqlStringType.Update);
            ss.AddNameValue("EntityID", this.entityID);
            ss.AddNameValue("EntityType", this.entityType);
            ss.AddNameValue("AlertType", this.alertType);
            ss.AddNameValue("Status", this.status);
            ss.AddNameValue("TimeStamp", this.timeStamp);
            ss.AddNameValue("DateLastUpdated", this.dateLastUpdated);
            ss.LastNameValue("Message", this.message);

            if (pNewEntry)
            {
                string rowQry = "INSERT INTO [PrecisionAlert] (" + ss.Columns + ") " +
                    "VALUES (" + ss.Values + ") ";
                pDa.InsertRow(rowQry, pTransaction);
            }
            else
            {

                string rowQry = "UPDATE [PrecisionAlert] SET " +
                    ss.SetString + " WHERE " +
                    "AlertType = " + this.alertType + " and TimeStamp = '" + this.timeStamp.ToString(SystemConstants.CULTURE) + "' and EntityID = " + this.entityID + " and EntityType = " + this.entityType;
                pDa.UpdateTable(rowQry, pTransaction, true);
            }
        }

        #endregion writeToDatabase



    }
}
