/*
 * Keeps one alert-group number per herd in the AlertGroup table, with checks, listing and insert,
 * update and delete. The herd ID is fixed at construction and every query and write filters on it.
 * AddGroup and RemGroup only check the table and store the number in the group field. The caller
 * then has to persist it with AddToDatabase or DeleteFromDatabase, or with their Transaction
 * variants on a shared DataAccess. ListGroups gives each stored number a readable name from the
 * GroupName table.
 */
using System;
using System.Data;
using IDManagement;
using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
	public class AlertGroup
	{
		/// <summary>
		/// Herd key set once in the constructor; the value 0 is treated as "not set" by the guards
		/// below.
		/// </summary>
		private Int64 internalHerdID;
        private int group;
        public int Group {get { return group;} set { group = value;}}

        public AlertGroup( Int64 pHerdID)
        {
            internalHerdID = pHerdID;
        }
			
		/// <summary>
		/// Writes nothing: it rejects a group already stored for this herd, and otherwise remembers
		/// pGroup so that a later AddToDatabase inserts it. For example, with 3 already stored,
		/// AddGroup(3) returns false and leaves the group field unchanged.
		/// </summary>
		public Boolean AddGroup(int pGroup)
		{
            
			DataAccess da = new DataAccess();           
			string keyFilter = String.Format("[Group] = {0}" , pGroup );
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, keyFilter, "AlertGroup");
			if (da.ds.Tables[0].Rows.Count > 0)
			{
                return false;
			}
			this.group = pGroup;
            return true;

        }

        /// <summary>
        /// The mirror of AddGroup: it succeeds only when the group is already stored, and remembers
        /// it so that a later DeleteFromDatabase has a target; it deletes nothing itself.
        /// </summary>
        public Boolean RemGroup(int pGroup)
        {

            DataAccess da = new DataAccess();
            string keyFilter = String.Format("[Group] = {0}", pGroup);
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, keyFilter, "AlertGroup");
            if (da.ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            this.group = pGroup;
            return true;

        }

        /// <summary>
        /// Loads every AlertGroup row of the herd and adds a Name column, with one extra GroupName
        /// query per row.
        /// </summary>
        public DataTable ListGroups()
        {
            if (internalHerdID == 0)
            {
                Exception e = new Exception();
                String message = String.Format("internal herd ID value not set");
                new ErrorLog(e, message);
            }

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "AlertGroup");
            DataTable dt = da.ds.Tables[0];
            dt.Columns.Add("Name", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataAccess da1 = new DataAccess();
                // The stored group number is used as the ID in the GroupName table.
                string keyFilter = String.Format("ID = {0}", dt.Rows[i]["Group"].ToString().Trim());
                da1.LoadDatabaseTable("InternalHerdID", internalHerdID, keyFilter, "GroupName");
                if (da1.ds.Tables[0].Rows.Count == 0)
                {
                    // When no GroupName row matches, the number itself becomes the display name,
                    // so group 4 with no name shows as "4".
                    dt.Rows[i]["Name"] = dt.Rows[i]["Group"];
                }
                else
                {
                    dt.Rows[i]["Name"] = da1.ds.Tables[0].Rows[0]["Name"];
                }
            }

            return dt;
        }

        public void AddToDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(true, pDa, true);
		}
		
		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(false, pDa, true);
		}

		public void DeleteFromDatabaseTransaction(DataAccess pDa)
		{
			// Builds the delete filter from the group field, so AddGroup/RemGroup or the Group
			// setter must run first; it only takes part in the caller's transaction and does not
			// commit.
			if (internalHerdID == 0 || group == 0)
			{
				Exception e = new Exception();
				string message = String.Format("internal herd ID/group value not set");
				new ErrorLog(e, message);
			}

			// delete specific entry
			string keyFilter = String.Format("[Group] = '{0}'", group );
						
			pDa.ClearDatabaseTableTransaction("InternalHerdID", internalHerdID, "AlertGroup",keyFilter );
		}


		/// <summary>
		/// Runs the UPDATE outside any transaction on a fresh DataAccess.
		/// </summary>
		public void UpdateDatabase()
		{
			DataAccess da = new DataAccess();
			writeToDatabase(false, da, false);
		}

        /// <summary>
        /// Opens its own transaction, inserts the row through the shared insert path and commits at
        /// once.
        /// </summary>
        public void AddToDatabase()
        {
           if (internalHerdID == 0 || group == 0)
            {
                Exception e = new Exception();
                String message = String.Format("Internal Herd ID/group value not set");
                new ErrorLog(e, message);
            }
            DataAccess da = new DataAccess();
            da.StartTransaction();
            AddToDatabaseTransaction(da);
            da.CommitTransaction();
        }

        public void DeleteFromDatabase()
		{
            if (internalHerdID == 0 || group == 0)
            {
                Exception e = new Exception();
                String message = String.Format("internal herd ID/group value not set");
                new ErrorLog(e, message);
            }
						
			DataAccess da = new DataAccess();
			da.StartTransaction();
			DeleteFromDatabaseTransaction(da);
			da.CommitTransaction();
		}


		/// <summary>
		/// Shared by every write: pNewEntry chooses INSERT or UPDATE, and pTransaction is passed
		/// through to DataAccess so the write can join a transaction the caller opened.
		/// </summary>
		private void writeToDatabase(Boolean pNewEntry, DataAccess pDa, Boolean pTransaction)
		{              
			SqlStringBuilder ssb;
			if (pNewEntry)
			{
				ssb = new SqlStringBuilder(eSqlStringType.Insert);
			}
			else
			{
				ssb = new SqlStringBuilder(eSqlStringType.Update);
			}
			
			ssb.AddNameValue("InternalHerdID", internalHerdID);
			
			// LastNameValue adds the final pair; the Group column is bracketed in every SQL string
			// here.
			ssb.LastNameValue( "[Group]", group);
			
			string sql;

			if (pNewEntry)
			{
				sql = string.Format(  "INSERT INTO [AlertGroup] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
				pDa.InsertRow(sql, pTransaction);
			}
			else
			{
				// The WHERE clause keys on the same herd and group values the SET writes, so an
				// update rewrites the row under its existing key.
				sql = String.Format("UPDATE [AlertGroup] SET {0} WHERE InternalHerdID = '{1}' and [Group] = '{2}'", ssb.SetString, internalHerdID, group);
                pDa.UpdateTable(sql, pTransaction, true);
			}
		}


		/// <summary>
		/// Fills this object from the row that matches the herd and the group field.
		/// </summary>
		public void LoadFromDatabase()
		{
			if (internalHerdID == 0 || group == 0)
			{
                Exception e = new Exception();
                String message = String.Format("internal herd ID/group value not set");
                new ErrorLog(e, message);
            }
			string keyFilter = "[Group] = " + group;

            DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, keyFilter, "AlertGroup");

			// A missing row returns quietly and leaves the fields as they were, so callers cannot
			// tell from this method whether anything loaded.
			if (da.ds.Tables[0].Rows.Count == 0)
			{
                return;
            }
			
			da.CheckSingleRow("Viewing Alert Groups with ID " + internalHerdID);

			da.PopulateVariables(this);
		}

	}
}
