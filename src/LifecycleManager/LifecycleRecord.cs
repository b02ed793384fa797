/*
 * Holds one lifecycle event of an animal, such as a service or calving, and moves it to and from
 * the LifecycleRecord table. It also has static queries that list events, notes and recently
 * changed animals. A record is built one of three ways: loaded by its event ID, created as a new
 * event with an ID from IDManager, or created as a closed note after checking that an identical
 * closed note is not already stored. The two add methods insert and
 * UpdateDatabaseTransactionForTask updates, and all three go through writeToDatabase, which stamps
 * the update time and sends every field as a column. Each static method opens its own DataAccess
 * and reads that object's first table.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml.Serialization;


using Utilities;
using DatabaseInteraction;

namespace LifecycleManager
{
    /// <summary>
    /// Summary description for LifecycleRecord.
    /// </summary>
    public class LifecycleRecord
    {
        #region Item Variables

        protected long internalAnimalID;
        /// <summary>
        /// Row key of the record: loadFromDatabaseByID selects on it, deleteFromDatabaseTransaction
        /// clears by it and updates target it.
        /// </summary>
        protected long lifecycleEventID;
        protected long eventID;
        protected int type;											//Event type (Service, Calving) in eLifecycleEventType
        //for testing what update is now and whether equal to
        //datetimeupdated previous to no longer holding datetimeupdated
        protected DateTime dateOfLastUpdate;
        protected string notes;
        protected int superceded;                                   //Signifiies whether this event record has been superceded by a more recent
        								//update
        protected string reasonForChange;
        /// <summary>
        /// Has only a setter, so the value can be set from outside and written to the table but not
        /// read back through a property.
        /// </summary>
        protected DateTime dateOfResults;
        protected int preEventRemindersSent;
        protected int postEventRemindersSent;
        protected DateTime dueDate;
        protected DateTime doneDate;
        protected string doneBy;
        protected int state;										//State in eLifecycleEventState
        protected int noteType;
        protected decimal cost;										//Cost of event

        /// <summary>
        /// Set only by the note constructor when a matching closed note already exists; both add
        /// methods then return without writing.
        /// </summary>
        private bool isDuplicateNote;

        #endregion

        #region Property Variables

        public long InternalAnimalID
        {
            get { return internalAnimalID; }
            set { internalAnimalID = value; }
        }

        public long LifecycleEventID
        {
            get { return lifecycleEventID; }
            set { lifecycleEventID = value; }
        }

        public long EventID
        {
            get { return eventID; }
            set { eventID = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        /// <summary>
        /// Has only a setter. Updates match only rows whose Superceded is '0', so a stored row with
        /// any other value is no longer reached by UpdateDatabaseTransactionForTask.
        /// </summary>
        public int Superceded
        {
            set { superceded = value; }
        }

        public int NoteType
        {
            set { noteType = value; }
        }

        public string ReasonForChange
        {
            set { reasonForChange = value; }
        }

        public DateTime DateOfResults
        {
            set { dateOfResults = value; }
        }

        public int PreEventRemindersSent
        {
            set { preEventRemindersSent = value; }
        }

        public int PostEventRemindersSent
        {
            set { postEventRemindersSent = value; }
        }

        public DateTime DueDate
        {
            get { return dueDate; }
            set { dueDate = value; }
        }

        public DateTime DoneDate
        {
            get { return doneDate; }
            set { doneDate = value; }
        }

        public string DoneBy
        {
            get { return doneBy; }
            set { doneBy = value; }
        }

        public int State
        {
            get { return state; }
            set { state = value; }
        }

        #endregion

        #region Constructors        

        /// <summary>
        /// All fields keep their defaults: IDs and counters are 0, dates are DateTime.MinValue and
        /// strings are null.
        /// </summary>
        public LifecycleRecord () { }        

        public LifecycleRecord (long pInternalAnimalID, long pEventID)
        {
            internalAnimalID = pInternalAnimalID;
            eventID = pEventID;
        }

        /// <summary>
        /// Loads the stored row straight away, so the ID must be set before loadFromDatabaseByID
        /// runs.
        /// </summary>
        public LifecycleRecord (long pLifecycleEventID)
        {
            lifecycleEventID = pLifecycleEventID;
            loadFromDatabaseByID ();
        }

        /// <summary>
        /// Builds a new event in the given state with a fresh ID. Nothing is written until one of
        /// the add methods is called.
        /// </summary>
        public LifecycleRecord (long pInternalAnimalID, eLifeCycleEventType pType, long pEventID, int pState)
        {
            internalAnimalID = pInternalAnimalID;
            eventID = pEventID;
            state = pState;      
            
            type = (int)pType;
            // The event ID is read from IDManager's CurrentID for the "LifecycleEventID" key.
            IDManagement.IDManager IDManager = new IDManagement.IDManager ("LifecycleEventID");
            lifecycleEventID = IDManager.CurrentID;
        }

        /// <summary>
        /// Builds a closed note whose due date equals its done date. It first checks for an
        /// identical closed note for the same animal so that repeated saves do not store the same
        /// note twice.
        /// </summary>
        public LifecycleRecord(long pInternalAnimalID, DateTime pDoneDate, eLifeCycleEventType pType, string pDoneBy, string pNotes)
        {
            internalAnimalID = pInternalAnimalID;
            doneDate = pDoneDate;
            dueDate = pDoneDate;
            doneBy = pDoneBy;

            DataAccess da = new DataAccess();
            // Single quotes in the notes are doubled so the text fits inside the quoted literal,
            // e.g. Bull's pen becomes Bull''s pen. Null notes are compared as an empty string.
            string whereClause = string.Format("Type = {0} and State = {1} and DoneDate = '{2}' and Notes = '{3}'",
                (int)pType,
                (int)eLifecycleEventState.Closed,
                doneDate.ToString(SystemConstants.CULTURE),
                (pNotes ?? string.Empty).Replace("'", "''"));

            da.LoadWhereDatabaseTable("InternalAnimalID", internalAnimalID, whereClause, "LifeCycleRecord");
            // On a match only the flag is set. State, type, event ID and notes keep their
            // defaults, and the add methods skip the write.
            if (da.ds.Tables[0].Rows.Count > 0)
                isDuplicateNote = true;
            else
            {

                state = (int)eLifecycleEventState.Closed;
                type = (int)pType;

                IDManagement.IDManager IDManager = new IDManagement.IDManager("LifecycleEventID");
                lifecycleEventID = IDManager.CurrentID;
                notes = pNotes;
            }

        }
        #endregion

        #region Methods
        /// <summary>
        /// Uses its own DataAccess and passes false for the transaction flag.
        /// </summary>
        public void AddToDatabase()
        {
            if (isDuplicateNote)
                return;
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// Same as AddToDatabase but writes through the caller's DataAccess with the transaction
        /// flag set, so the insert joins the caller's other work.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            if (isDuplicateNote)
                return;
            writeToDatabase(true, pDa, true);
        }

        /// <summary>
        /// Has no duplicate-note check, unlike the add methods, and always issues an UPDATE.
        /// </summary>
        public void UpdateDatabaseTransactionForTask(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }

        private void loadFromDatabaseByID()
        {
            // When the ID is 0 an error is logged, but the query below still runs with ID 0.
            if (lifecycleEventID == 0)
            {
                Exception e = new Exception();
                string msg = string.Format("No eventID set for loadFromDatabaseByID");
                new ErrorLog(e, msg);
            }

            DataAccess da = new DataAccess();
            // Selects rows whose LifecycleEventID equals this record's ID; the message carries the
            // row count for CheckSingleRow.
            da.LoadDatabaseTable("LifecycleEventID", lifecycleEventID, "LifecycleRecord");
            string msg1 = string.Format(@"Problem with unique breeding events with single ID {0} Number of rows {1}",
                lifecycleEventID,
                da.ds.Tables[0].Rows.Count);
            da.CheckSingleRow(msg1);                                   //Stops corruption elsewhere
            // Called after the single-row check, so values are taken from this table's first row
            // into this record.
            da.PopulateVariables(this);
        }

        protected void deleteFromDatabaseTransaction(DataAccess pDa)
        {
            pDa.ClearDatabaseTableTransaction("LifecycleEventID", lifecycleEventID, "LifecycleRecord");
        }

        protected void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            // Stamped on every insert and update; WasUpdatedSince and ListUpdatedSince compare
            // against this column.
            dateOfLastUpdate = DateTime.Now;                                //recors new update date & time

            SqlStringBuilder ssb;
            if (pNewEntry)
                ssb = new SqlStringBuilder(eSqlStringType.Insert);
            else
                ssb = new SqlStringBuilder(eSqlStringType.Update);

            //Load up the sql string builder
            ssb.AddNameValue("InternalAnimalID", internalAnimalID);
            ssb.AddNameValue("LifecycleEventID", lifecycleEventID);
            ssb.AddNameValue("EventID", eventID);
            ssb.AddNameValue("Type", type);
            ssb.AddNameValue("DateOfLastUpdate", dateOfLastUpdate);
            ssb.AddNameValue("DueDate", dueDate);
            ssb.AddNameValue("DoneDate", doneDate);
            ssb.AddNameValue("DateOfResults", dateOfResults);
            ssb.AddNameValue("Notes", notes);
            ssb.AddNameValue("Superceded", superceded);
            ssb.AddNameValue("NoteType", noteType);
            ssb.AddNameValue("ReasonForChange", reasonForChange);
            ssb.AddNameValue("PreEventRemindersSent", preEventRemindersSent);
            ssb.AddNameValue("PostEventRemindersSent", postEventRemindersSent);
            ssb.AddNameValue("DoneBy", doneBy);
            // LastNameValue adds the final column, so State must stay the last pair added.
            ssb.LastNameValue("State", state);

            if (pNewEntry)
            {
                string insertStr =
                    string.Format("INSERT INTO [LifecycleRecord] ({0}) VALUES ({1})",
                    ssb.Columns, ssb.Values);
                pDa.InsertRow(insertStr, pTransaction);
            }
            else
            {
                string updateStr =
                    string.Format("UPDATE [LifecycleRecord] SET {0} WHERE LifecycleEventID = '{1}' AND Superceded = '0'",
                    ssb.SetString, lifecycleEventID);
                pDa.UpdateTable(updateStr, pTransaction, true);
            }

        }

        /// <summary>
        /// Returns true when the animal row, or any of its lifecycle rows, has a DateOfLastUpdate
        /// after pRefDate; one matching row is enough.
        /// </summary>
        public static bool WasUpdatedSince(long pAnimalID, DateTime pRefDate)
        {
            // The date is formatted with SystemConstants.CULTURE so the quoted literal has the
            // same layout as the other queries in this class.
            string whereClause = string.Format("AND ((Animal.DateOfLastUpdate > '{0}') OR (LifecycleRecord.DateOfLastUpdate > '{0}'))",
                pRefDate.ToString(SystemConstants.CULTURE));

            DataAccess da = new DataAccess();
            da.LoadOuterJoinDatabaseTable("InternalAnimalID", "Animal.InternalAnimalID", pAnimalID,
                                                                "Animal", "LifeCycleRecord", whereClause);
            if (da.ds.Tables[0].Rows.Count > 0)
                return true;
            else
                return false;
        }

        #region Lifecycle Listing
        public static ArrayList ListUpdatedSince(long pHerdID, DateTime pRefDate)
        {
            ArrayList animalIDList = new ArrayList();

            string whereClause = string.Format("AND ((Animal.DateOfLastUpdate > '{0}') OR (LifecycleRecord.DateOfLastUpdate > '{0}'))",
                pRefDate.ToString(SystemConstants.CULTURE));

            DataAccess da = new DataAccess();
            // The outer join gives one row per lifecycle record, so an animal with several records
            // appears several times.
            da.LoadOuterJoinDatabaseTable("InternalAnimalID", "Animal.InternalHerdID", pHerdID,
                                                                "Animal", "LifeCycleRecord", whereClause);
            for (int j = 0; j < da.ds.Tables[0].Rows.Count; j++)
            {
                // The unboxing cast needs the column to hold an Int64; any other stored type
                // throws InvalidCastException.
                long animalID = (long)da.ds.Tables[0].Rows[j]["InternalAnimalID"];
                // Removes repeats: rows for animals 5, 5 and 9 give the list [5, 9], in first-seen
                // order.
                if (!animalIDList.Contains(animalID))
                    animalIDList.Add(animalID);
            }

            return animalIDList;
        }

        public static DataTable ListNotes(long pAnimalID, eLifeCycleEventType pEventType)
        {
            // Type is compared against a quoted value, e.g. Type = '2', unlike the unquoted number
            // in the note constructor.
            string whereClause = string.Format("Type = '{0}'", (int)pEventType);

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalAnimalID", pAnimalID, whereClause, "LifecycleRecord");
            DataTable dt = da.ds.Tables[0];
            // Adds a display column next to the stored DoneDate; the returned table keeps both.
            dt.Columns.Add("DoneDateText", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // ToShortDateString uses the current culture, not SystemConstants.CULTURE. Each
                // row needs a DoneDate, because unboxing DBNull to DateTime throws.
                dr["DoneDateText"] = ((DateTime)dr["DoneDate"]).ToShortDateString();
            }
            return dt;
        }

        public static DataTable ListEvents(long pHerdID, eLifeCycleEventType pEventType, DateTime pFrom, DateTime pTo)
        {
            // Both bounds are inclusive: with pFrom and pTo both set to 1 March at midnight, only
            // rows done exactly at that time match.
            string whereClause = string.Format("and Type = '{0}' and DoneDate >= '{1}' and DoneDate <= '{2}'",
                (int)pEventType, pFrom.ToString(SystemConstants.CULTURE), pTo.ToString(SystemConstants.CULTURE));

            DataAccess da = new DataAccess();
            // Filters the joined rows on the herd column A.InternalHerdID rather than on one
            // animal.
            da.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", pHerdID,
                                                            "Animal", "LifeCycleRecord", whereClause);
            DataTable dt = da.ds.Tables[0];
            dt.Columns.Add("DoneDateText", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // Fills the same short-date display column as ListNotes, so callers can treat both
                // tables the same way.
                dr["DoneDateText"] = ((DateTime)dr["DoneDate"]).ToShortDateString();
            }
            return dt;
        }

        #endregion

        #endregion
    }
}
