/*
 * Reserves the next free ID for the column named by IDColumn: it reads the stored value from that
 * column of FreeIDTable, adds one, keeps the result as CurrentID and writes it back, so the next
 * IDManager for that column starts one higher.
 */
using System;
using Utilities;

namespace IDManagement
{
	/// <summary>
	/// Manages IDs for various tables
	/// </summary>
    public class IDManager
    {
		private long currentID;

		public long CurrentID
		{
			get
			{
				return this.currentID;
			}
			set
			{
				this.currentID = value;
			}
		}

		public IDManager(string IDColumn)
		{
			DatabaseInteraction.DataAccess da;
			da = new DatabaseInteraction.DataAccess();
			string msg = string.Format("Problem getting ID for {0}",IDColumn);
			try 
			{
				da.LoadDatabaseTable(IDColumn,"FreeIDTable");
			}
			catch (Exception f)
			{
				ErrorLog er = new ErrorLog(f,msg);
			}
			
			da.CheckSingleRow(msg);
			long freeID = (long)da.ds.Tables[0].Rows[0][IDColumn];
			// For a stored value of 41, CurrentID becomes 42 and 42 is written back.
			this.currentID = freeID + 1;
			try 
			{
				da.UpdateDatabaseTable("FreeIDTable",IDColumn,this.currentID);
			}
			catch (Exception f)
			{
				ErrorLog er = new ErrorLog(f,msg);
			}
		}
    }
}
