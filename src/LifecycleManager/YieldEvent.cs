/*
 * Loads, creates, saves, deletes and lists yield events, each stored as a YieldEvent row joined to
 * a LifeCycleRecord row through LifecycleEventID. The animal-and-date constructor first looks for
 * an existing event. If it finds none, it takes new IDs from IDManager and sets the event up as a
 * closed yield record. Writes run inside a DataAccess transaction: the base record is written
 * first, then the yield row. The wrappers without a transaction argument open and commit their own
 * transaction. The list methods return the joined rows as a DataTable.
 */
using System;
using System.Data;
using DatabaseInteraction;
using Utilities;
using IDManagement;
/// <summary>
/// Summary description for YieldEvent
/// </summary>
/// 
namespace LifecycleManager
{
    public class YieldEvent : LifecycleRecord
    {
        /// <summary>
        /// Key of the YieldEvent row; loadFromDatabase logs an error when it is still zero.
        /// </summary>
        long yieldEventID = 0;
        double yield = 0.0;
        double cummulativeYield = 0.0;
        /// <summary>
        /// Set to true only by loadFromDatabaseByAnimal, when at least one row matched the animal
        /// and done date; otherwise it stays false.
        /// </summary>
        public bool Exists = false;

        public static string NIGHT_STRING = "23:00:00";
        public static string PM_STRING = "17:00:00";
        public static string AM_STRING = "08:00:00";

        public static int NIGHT = 24;
        public static int PM = 20;
        public static int AM = 10;

        public long YieldEventID
        {
            get { return yieldEventID; }
            set { yieldEventID = value; }
        }
        public double Yield
        {
            get { return yield; }
            set { yield = value; }
        }

        public double CummulativeYield
        {
            get { return cummulativeYield; }
            set { cummulativeYield = value; }
        }

        public YieldEvent()
        {
        }


        /// <summary>
        /// When a match exists, PopulateVariables fills the fields from the row and no new IDs are
        /// allocated; otherwise the new event gets fresh IDs and its due date equals its done date.
        /// </summary>
        public YieldEvent(DateTime pDoneDateTime, long pInternalAnimalID)
        {
            internalAnimalID = pInternalAnimalID;
            doneDate = pDoneDateTime;
            loadFromDatabaseByAnimal(); // sets exists

            if (!Exists)
            {
                // Yield and lifecycle IDs come from separate IDManager counters, and eventID
                // mirrors the yield ID.
                IDManagement.IDManager idManager = new IDManagement.IDManager("YieldEventID");
                yieldEventID = idManager.CurrentID;
                eventID = yieldEventID;

                idManager = new IDManagement.IDManager("LifecycleEventID");
                lifecycleEventID = idManager.CurrentID;

                type = (int)eLifeCycleEventType.YieldEvent;
                dueDate = pDoneDateTime;
                state = LifecycleManager.eLifeCycleState.Closed;
            }
        }

        /// <summary>
        /// These values stay in memory only until AddToDatabase or UpdateDatabase writes them.
        /// </summary>
        public void SetValues(double pYield, double pCummulativeYield, string pNotes)
        {
            yield = pYield;
            cummulativeYield = pCummulativeYield;
            notes = pNotes;
        }

        /// <summary>
        /// Same as the other overload but also records who did the event.
        /// </summary>
        public void SetValues(string pDoneBy, double pYield, double pCummulativeYield, string pNotes)
        {
            yield = pYield;
            cummulativeYield = pCummulativeYield;
            notes = pNotes;
            doneBy = pDoneBy;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pYieldEventID"></param>
        public YieldEvent(long pYieldEventID)
        {
            yieldEventID = pYieldEventID;
            loadFromDatabase();
        }

        /// <summary>
        /// Opens its own transaction and reaches the commit only if the delete throws no exception.
        /// </summary>
        public void Delete()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();

            DeleteFromDatabaseTransaction(da);

            da.CommitTransaction();   // If no exceptions
        }

        public void DeleteFromDatabaseTransaction(DataAccess pDa)
        {
            // Delete from the specific table
            pDa.ClearDatabaseTableTransaction("YieldEventID", yieldEventID, "YieldEvent");

            // Delete from the generic table
            deleteFromDatabaseTransaction(pDa);
        }

        /// <summary>
        /// Writes the data to the database
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Write the common to the database
            base.writeToDatabase(true, pDa, true);

            // write the yield specifics to the database
            writeToDatabase(true, pDa, true);
        }

        /// <summary>
        /// Writes the data to the database
        /// </summary>
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            // Write the common to the database
            base.writeToDatabase(false, pDa, true);

            // write the yield specifics to the database
            writeToDatabase(false, pDa, true);
        }

        /// <summary>
        /// Writes the data to the database
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();

            // Both the base record and the yield row are written on this one DataAccess, so a
            // single commit covers them together.
            AddToDatabaseTransaction(da);

            da.CommitTransaction();   // If no exceptions
        }

        /// <summary>
        /// Writes the data to the database
        /// </summary>
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();

            // Update follows the same order as add: base record first, then the yield row.
            UpdateDatabaseTransaction(da);

            da.CommitTransaction();   // If no exceptions
        }

        /// <summary>
        /// Writes the data to the database
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            // Stamped in memory with local time on every insert or update.
            dateOfLastUpdate = DateTime.Now;
            SqlStringBuilder sb;


            // pNewEntry picks the builder type, and the same flag later picks the INSERT or UPDATE
            // statement built from it.
            if (pNewEntry)
                sb = new SqlStringBuilder(eSqlStringType.Insert);
            else
                sb = new SqlStringBuilder(eSqlStringType.Update);

            sb.AddNameValue("YieldEventID", yieldEventID);
            sb.AddNameValue("Yield", yield);
            sb.AddNameValue("CummulativeYield", cummulativeYield);
            // LastNameValue ends the column list; LifecycleEventID is the key the load and list
            // joins use to reach LifeCycleRecord.
            sb.LastNameValue("LifecycleEventID", lifecycleEventID);

            if (pNewEntry)
            {
                string sqlWrite = string.Format(@"INSERT INTO [YieldEvent] ({0}) VALUES ({1})",
                    sb.Columns, sb.Values);

                pDa.InsertRow(sqlWrite, pTransaction);
            }
            else
            {
                // The update is keyed on yieldEventID, so an event with ID 42 produces WHERE
                // YieldEventID = '42'.
                string sqlWrite = string.Format(@"UPDATE [YieldEvent] SET {0} WHERE YieldEventID = '{1}'",
                    sb.SetString, yieldEventID);

                pDa.UpdateTable(sqlWrite, pTransaction, true);
            }
        }

        private void loadFromDatabase()
        {
            // A zero ID is only logged through ErrorLog; the query below still runs.
            if (yieldEventID == 0)
            {
                Exception e = new Exception();
                string errStr = string.Format("No yield eventID set for loadFromDatabase");
                ErrorLog el = new ErrorLog(e, errStr);
            }

            DataAccess da = new DataAccess();
            string extra = "";

            // Joins YieldEvent to LifeCycleRecord on LifecycleEventID and filters on YieldEventID,
            // with no extra clause.
            da.LoadJoinDatabaseTable("LifecycleEventID", "YieldEventID", yieldEventID, "YieldEvent", "LifeCycleRecord", extra);
            string errorStr = string.Format("Problem with unique yield events with single ID {0} Number of rows {1}", yieldEventID, da.ds.Tables[0].Rows.Count);
            // CheckSingleRow is given a message holding the ID and row count, and
            // PopulateVariables then copies the row's columns into this object.
            da.CheckSingleRow(errorStr);
            da.PopulateVariables(this);

        }

        private void loadFromDatabaseByAnimal()
        {
            if (internalAnimalID == 0)
            {
                Exception e = new Exception();
                string errStr = string.Format("No animalID set for loadFromDatabase");
                ErrorLog el = new ErrorLog(e, errStr);
            }

            DataAccess da = new DataAccess();
            string extra = "";
            // Narrows the animal query to rows whose DoneDate equals the done date formatted with
            // SystemConstants.CULTURE.
            extra = string.Format(@"AND DoneDate = '{0}'", doneDate.ToString(SystemConstants.CULTURE));

            da.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", internalAnimalID, "YieldEvent", "LifeCycleRecord", extra);
            int numRows = da.ds.Tables[0].Rows.Count;
            // With zero rows, Exists stays false and the constructor goes on to allocate new IDs;
            // with one or more rows, the object is filled from the table and marked as existing.
            if (numRows > 0)
            {
                string errorStr = string.Format("Problem with unique yield events with single animalID {0} Number of rows {1} date {2}", internalAnimalID, numRows, doneDate.ToString());
                da.PopulateVariables(this);
                Exists = true;
            }
        }

        /// <summary>
        /// Lists animal events for an specific animal
        /// </summary>
        public DataTable ListAnimalEvents(long pAnimalID)
        {
            DataAccess da = new DataAccess();
            // Returns every joined yield row for the animal, with no filter on state or event
            // type.
            da.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", pAnimalID, "YieldEvent", "LifeCycleRecord", "");
            return (da.ds.Tables[0]);
        }

        public DataTable ListHerdYieldEvents(long pHerdID, DateTime pStartDate, DateTime pEndDate, eScoreType pType)
        {       
            // Both date bounds are inclusive. State is written through the enum's ToString, so the
            // enum name is compared, while Type is cast to int so the number is compared. Only
            // animals with Superceded equal to '0' are kept.
            string extra = string.Format(@"and DoneDate >= '{0}' and DoneDate <= '{1}' and LifeCycleRecord.State = '{2}' AND Animal.Superceded = '0' and LifeCycleRecord.Type = '{3}' "
                , pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE), eLifeCycleState.Closed, (int)eLifeCycleEventType.YieldEvent);
            DataAccess da = new DataAccess();
            // Joins Animal to LifeCycleRecord on InternalAnimalID, then to YieldEvent on
            // LifecycleEventID, and selects by InternalHerdID.
            da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord", "YieldEvent", extra);
            return (da.ds.Tables[0]);
        }

        public DataTable ListAnimalYieldEvents(long pAnimalID)
        {
            string extra = string.Format(@"and LifeCycleRecord.State = '{0}' AND Animal.Superceded = '0' and LifeCycleRecord.Type = '{1}' ",
                eLifeCycleState.Closed, (int)eLifeCycleEventType.YieldEvent);
            DataAccess da = new DataAccess();
            // The key is qualified as Animal.InternalAnimalID because both Animal and
            // LifeCycleRecord carry an InternalAnimalID column in this join. The same filters as
            // the herd list apply, but with no date range.
            da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "Animal.InternalAnimalID", pAnimalID, "Animal", "LifeCycleRecord", "YieldEvent", extra);
            return (da.ds.Tables[0]);
        }
    }
}
