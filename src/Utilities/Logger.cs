/*
 * Stores one log entry in the Logger table and lists entries by user or by herd. A new entry comes
 * from the six-argument constructor, which takes its ID from the LogID ID manager and stamps the
 * current time; AddToDatabase then saves it. An existing entry is loaded by ID and can be
 * rewritten with UpdateDatabase. Both save paths share writeToDatabase, which sends every field
 * either as an INSERT or as an UPDATE keyed on LogID.
 */
using System;
using DatabaseInteraction;
using System.Data;
using Utilities;

namespace Utilities
{
    public class Logger
    {
        private long logID;
        private long enterpriseID;
        private long herdID;
        private long userID;
        private DateTime dateTimestamp;
        private int logType;
        private int logOriginator;
        private int acknowledged;
        private string logMessage;

        public Logger(long pLogID)
        {
            logID = pLogID;
            loadFromDatabase();
        }

        public Logger(long pUserID, long pEnterpriseID, long pHerdID, eLogOriginator pOriginator, eLogType pLogType, string pMessage)
        {
            // CurrentID is read as the new entry's LogID; the constructor itself writes nothing to
            // the database.
            IDManagement.IDManager dlid = new IDManagement.IDManager("LogID");
            logID = dlid.CurrentID;
            userID = pUserID;
            enterpriseID = pEnterpriseID;
            herdID = pHerdID;
            logMessage = pMessage;
            acknowledged = 0;
            logType = (int)pLogType;
            logOriginator = (int)pOriginator;

            dateTimestamp = System.DateTime.Now;

        }

        public void writeToDatabase(Boolean pNewEntry, DataAccess pDa, Boolean pTransaction)
        {
            SqlStringBuilder sb;
            if (pNewEntry)
            {
                    sb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                    sb = new SqlStringBuilder(eSqlStringType.Update);
            }

            sb.AddNameValue("LogID", logID);
            sb.AddNameValue("EnterpriseID", enterpriseID);
            sb.AddNameValue("HerdID", herdID);
            sb.AddNameValue("UserID", userID);
            sb.AddNameValue("LogType", logType);
            sb.AddNameValue("LogOriginator", logOriginator);
            sb.AddNameValue("LogMessage", logMessage);
            sb.AddNameValue("Acknowledged", acknowledged);
            sb.LastNameValue("DateTimestamp", dateTimestamp);

            string sqlString;

            if (pNewEntry)
            {
                sqlString = string.Format("INSERT INTO [Logger] ({0}) VALUES ({1})", sb.Columns, sb.Values);
                pDa.InsertRow(sqlString, pTransaction);
            }
            else
            {
                // Every column, LogID included, is rewritten. The WHERE clause uses the in-memory
                // logID, so that ID must match an existing row for the update to take effect.
                sqlString = string.Format("UPDATE [Logger] SET {0} WHERE LogID = '{1}'", sb.SetString, logID);
                pDa.UpdateTable(sqlString, pTransaction, true);
            }
        }

        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }

        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        private void loadFromDatabase()
        {
            DataAccess bc = new DataAccess();
            bc.LoadDatabaseTable("LogID", logID, "Logger");

            string myMessage = String.Format("Viewing Log with ID {0}", logID);
            // CheckSingleRow receives a message naming the requested ID, and then
            // PopulateVariables copies the loaded row into this object's fields.
            bc.CheckSingleRow(myMessage);
            bc.PopulateVariables(this);
        }

        public static DataTable ListUserLogs(long pUserID)
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("UserID", pUserID, "Logger");
            for (int i = 0; i < da.ds.Tables[0].Rows.Count; i++)
            {
                // Adds a space after each comma in LogMessage, so "a,b" becomes "a, b". Only the
                // returned table changes; ListHerdLogs returns messages untouched.
                da.ds.Tables[0].Rows[i]["LogMessage"] = da.ds.Tables[0].Rows[i]["LogMessage"].ToString().Replace(",",", ");
            }
            return da.ds.Tables[0];
        }

        public static DataTable ListHerdLogs(long pHerdID)
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("HerdID", pHerdID, "Logger");
            return da.ds.Tables[0];
        }

    }//Class Logger
}
