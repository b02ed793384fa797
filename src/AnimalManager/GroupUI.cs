/*
 * Manages the names a herd gives its numbered animal groups, stored in the GroupName table by herd
 * ID and group ID. Each lookup reloads the herd's rows through loadFromDatabase, and the generic
 * groups from SystemConstants are consulted alongside them. LoadDropDownList builds the selection
 * list, and GetID and GetName translate between names and IDs. UpdateName inserts or updates a
 * name, depending on whether the herd already has a row for that ID.
 */
using System;
using System.Data;
using IDManagement;
using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
	/// <summary>
	/// Summary description for GroupUI.
	/// </summary>
	public class GroupUI
	{
		private long internalHerdID;

		private int id;
		private string name;

		public GroupUI()
		{}

		public GroupUI(long pInternalHerdID)
		{
			internalHerdID = pInternalHerdID;
		}

		public DataTable LoadDropDownList()
		{
			// The list starts with All, whose ID is a single space, and None, whose ID is 0.
			// Groups 1 to 45 follow, then the generic groups are merged in.
			DataTable groups = new DataTable("DropDown");
			groups.Columns.Add("Name", typeof(System.String));
			groups.Columns.Add("ID", typeof(System.String));

			DataRow dr = groups.NewRow();
			dr["Name"] = "All";
			dr["ID"] = " ";
			groups.Rows.Add(dr);

			dr = groups.NewRow();
			dr["Name"] = "None";
			dr["ID"] = "0";
			groups.Rows.Add(dr);

			DataTable dt;
			dt = loadFromDatabase();

			for(int i= 0; i < 45; i ++) 
			{
				dr = groups.NewRow();
				dr["ID"] = i + 1;

				// Each numbered group shows the herd's stored name or, if there is none, its
				// number. With a stored row 3 named Ewes, group 3 reads Ewes and group 4 reads 4.
				DataView dv = new DataView(dt);
				if (dv.Count == 0)
				{
					dr["Name"] = i + 1;
				}
				else
				{
					dv.RowFilter = string.Format("ID = '{0}'", (i + 1));
					if (dv.Count == 0)
					{
						dr["Name"] = i + 1;
					}
					else
					{
						dr["Name"] = dv[0]["Name"].ToString().Trim();
					}
				}
				groups.Rows.Add(dr);
			}
			DataTable dtGroups;
			dtGroups = SystemConstants.GET_GENERIC_GROUPS();
			groups.Merge(dtGroups);

			return groups;
		}

		public int GetID(string pGroupName)
		{
			int retID=0;
			// A zero herd ID is only logged; the lookup then runs for herd 0. GetName and
			// UpdateName do the same.
			if (internalHerdID == 0)
			{
				ErrorLog el = new ErrorLog(
					new Exception(), "HerdID not set on call to get ID");
			}

			// Single quotes are doubled so the name stays valid inside the RowFilter literal, and
			// null is treated as empty. The method returns 0 when no stored name matches.
			string filter = string.Format("Name = '{0}'", (pGroupName ?? "").Replace("'", "''"));
			DataView dv = new DataView(loadFromDatabase());
			dv.RowFilter = filter;
			if(dv.Count > 0) 
			{
				retID = (int)dv[0]["ID"];
			}

			return retID;
		}

		public string GetName(int pGroupID)
		{
			if (internalHerdID == 0)
			{
				ErrorLog el = new ErrorLog(
					new Exception(), "HerdID not set on call to update group");
			}

			string filter = string.Format("ID = '{0}'", pGroupID);
			// Generic groups take precedence over herd names. With neither, the ID itself is
			// returned as text, so GetName(7) gives 7.
			DataView dv = new DataView(SystemConstants.GET_GENERIC_GROUPS());
			dv.RowFilter = filter;
			if(dv.Count > 0) 
			{
				return dv[0]["Name"].ToString();
			}

			else 
			{
				dv = new DataView(loadFromDatabase());
				dv.RowFilter = filter;
				if(dv.Count == 0) 
				{
					return pGroupID.ToString();
				}
				else 
				{
					return dv[0]["Name"].ToString();
				}
			}
		}

		public void UpdateName(int pGroupID, string pGroupName)
		{
			if (internalHerdID == 0)
			{
				ErrorLog el = new ErrorLog(
					new Exception(), "HerdID not set on call to update group");
			}

			// IDs 996 to 999 are logged as reserved, but the write below still runs.
			if ((pGroupID == 996) ||
				(pGroupID == 997) ||
				(pGroupID == 998) ||
				(pGroupID == 999))
			{
				ErrorLog el = new ErrorLog(
					new Exception(), "Attempt to set reserved group");
			}

			
			DataView dv = new DataView(loadFromDatabase());

			name = pGroupName;
			id = pGroupID;
			
			// If the herd has no row for this ID, the name is inserted; otherwise it is updated,
			// matched on ID and herd.
			dv.RowFilter = string.Format("ID = '{0}'", id);
			if(dv.Count == 0) 
			{
				AddToDatabase();
			}
			else 
			{
				UpdateDatabase();
			}
		}


		public void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
		
			SqlStringBuilder ssb;

			if(pNewEntry) 
			{   
				ssb = new SqlStringBuilder(eSqlStringType.Insert);
			}
			else 
			{		
				ssb = new SqlStringBuilder(eSqlStringType.Update);
			}
	
			ssb.AddNameValue("InternalHerdID", internalHerdID);
			ssb.AddNameValue("ID", id);
			ssb.LastNameValue("Name", name);

			// Write to database
			string sql;
			if(pNewEntry) 
			{   
				sql = string.Format(
					"INSERT INTO [GroupName] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
				pDa.InsertRow(sql, pTransaction);
			}
			else 
			{		
				sql = string.Format(
					"UPDATE [GroupName] SET {0} WHERE ID = '{1}' and InternalHerdID = '{2}'", 
					ssb.SetString, id, internalHerdID);
				pDa.UpdateTable(sql, pTransaction,true);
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

		
		private DataTable loadFromDatabase()
		{
			// Loads all GroupName rows for this herd, and the callers filter them in memory
			// through DataView.
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, "GroupName");
			return da.ds.Tables[0];
		}
	}
}
