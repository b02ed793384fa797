/*
 * Reads and extends one list of typed items in ListTable, the list being chosen by an eListType
 * parsed from a string in the constructor. Name-to-ID lookups filter on TypeName or on the Aphis,
 * Bcms, Mart or Torrovel name column and open a fresh DataAccess on every call. ID-to-name lookups
 * and GetExtendableColumnValue instead share the da field, which loads the whole list on first
 * use, sets listLoaded, and is never reloaded afterwards. AddItem numbers a new item from the last
 * loaded row and inserts it.
 */
using System;
using System.Collections;
using System.Data;

namespace IDManagement
{
	/// <summary>
	/// Lists various data entities
	/// </summary>
	public class ListManager
	{
		/// <summary>
		/// Stays at the enum's default (zero) value when the constructor cannot parse its argument.
		/// </summary>
		private eListType listType;
		/// <summary>
		/// Whole list for this list type, shared by the ID-to-name lookups; it is only filled once
		/// listLoaded is true.
		/// </summary>
		private DatabaseInteraction.DataAccess da;
		private bool listLoaded = false;

		public ListManager(string pListType)
		{
			// Enum.Parse throws for a name that is not an eListType member, and for null; the
			// error is logged, no exception leaves the constructor, and listType keeps its
			// default.
			try
			{
				this.listType = (eListType)Enum.Parse(typeof(eListType),pListType);
			}
			catch(Exception f)
			{
				string msg = string.Format("Error when getting list type for {0} ", pListType);            
				Utilities.ErrorLog er = new Utilities.ErrorLog(f, msg);
			}
            
		}

		/// <summary>
		/// Returns every item's TypeName for this list type, trimmed, in the order of a DataView
		/// sort on the stored TypeName.
		/// </summary>
		public ArrayList GetNames()
		{
			ArrayList arrNames = new ArrayList();
			string tmp;
			// This local da hides the cached field, so loading here leaves the shared cache
			// untouched.
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType", (int)this.listType, "ListTable");
			DataView dv = new DataView(da.ds.Tables[0]);
			dv.Sort = "TypeName";
			for (int i = 0; i < dv.Count; i++)
			{
				tmp = (string)dv[i]["TypeName"];
				arrNames.Add(tmp.Trim());
			}
			return arrNames;
		}

		/// <summary>
		/// Returns the loaded DataSet itself; its first table holds one row per item of this list
		/// type.
		/// </summary>
		public DataSet GetList() 
		{
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType", (int)this.listType, "ListTable");
			return da.ds;
		}
        
		public int GetItemID(string pTypeName)
		{
			// Single quotes are doubled and null becomes an empty name, so Cow's turns into the
			// filter TypeName = 'Cow''s'.
			string clause = string.Format("TypeName = '{0}' ",(pTypeName ?? "").Replace("'", "''"));
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType",(int)this.listType ,clause,"ListTable");
			da.CheckSingleRow(string.Format("Wrong no of rows for list item of type {0}",pTypeName));
			// The (int) unbox needs TypeID to be stored as a 32-bit integer.
			return (int) da.ds.Tables[0].Rows[0]["TypeID"];
		}

		/// <summary>
		/// Same lookup as GetItemID, but the name is matched against AphisTypeName.
		/// </summary>
		public int GetItemIDFromAphis(string pTypeName)
		{
			string clause = string.Format("AphisTypeName = '{0}' ",(pTypeName ?? "").Replace("'", "''"));
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType",(int)this.listType ,clause,"ListTable");
			da.CheckSingleRow(string.Format("Wrong no of rows for list item of type {0}",pTypeName));
			return (int) da.ds.Tables[0].Rows[0]["TypeID"];
		}

        /// <summary>
        /// Maps an AphisTypeName to the item's trimmed TypeName, with the same single-row check as
        /// GetItemID.
        /// </summary>
        public string GetItemNameFromAphis(string pTypeName)
        {
            string clause = string.Format("AphisTypeName = '{0}' ", (pTypeName ?? "").Replace("'", "''"));
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("ListType", (int)this.listType, clause, "ListTable");
            da.CheckSingleRow(string.Format("Wrong no of rows for list item of type {0}", pTypeName));
            string s = da.ds.Tables[0].Rows[0]["TypeName"].ToString().Trim();
            return s;
        }

		/// <summary>
		/// Unlike GetItemID there is no row-count check: the first matching row's TypeID is
		/// returned, and with no match reading Rows[0] throws.
		/// </summary>
		public int GetItemIDFromBcms(string pTypeName)
		{
			string clause = string.Format("BcmsTypeName = '{0}' ",(pTypeName ?? "").Replace("'", "''"));
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType",(int)this.listType ,clause,"ListTable");
			return (int) da.ds.Tables[0].Rows[0]["TypeID"];
		}

		public int GetItemIDFromMart(string pTypeName)
		{
			string clause = string.Format("MartTypeName = '{0}' ",(pTypeName ?? "").Replace("'", "''"));
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType",(int)this.listType ,clause,"ListTable");
			da.CheckSingleRow(string.Format("Wrong no of rows for list item of type {0}",pTypeName));
			return (int) da.ds.Tables[0].Rows[0]["TypeID"];
		}

		/// <summary>
		/// Maps a MartTypeName to the trimmed TypeName of the first matching row, without a
		/// row-count check.
		/// </summary>
		public string GetItemNameFromMart(string pTypeName)
		{
			string clause = string.Format("MartTypeName = '{0}' ",(pTypeName ?? "").Replace("'", "''"));
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType",(int)this.listType ,clause,"ListTable");
			return da.ds.Tables[0].Rows[0]["TypeName"].ToString().Trim();
		}

		/// <summary>
		/// Returns 0 when no AphisTypeName matches, otherwise the first match's TypeID; since
		/// AddItem numbers items from 1, 0 does not collide with an ID it assigns.
		/// </summary>
		public int TryItemIDFromAphis(string pTypeName)
		{
			int d = 0;
			string clause = string.Format("AphisTypeName = '{0}' ",(pTypeName ?? "").Replace("'", "''"));
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType",(int)this.listType ,clause,"ListTable");
			if (da.ds.Tables[0].Rows.Count > 0)
			{
				d = (int) da.ds.Tables[0].Rows[0]["TypeID"];
			}
			return d;
		}

		/// <summary>
		/// Maps a TorrovelTypeName to the trimmed TypeName of the first matching row, without a
		/// row-count check.
		/// </summary>
		public string GetItemNameFromTORROVEL(string pTypeName)
		{
			string clause = string.Format("TorrovelTypeName = '{0}' ",(pTypeName ?? "").Replace("'", "''"));
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType",(int)this.listType ,clause,"ListTable");
			return da.ds.Tables[0].Rows[0]["TypeName"].ToString().Trim();
		}

		/// <summary>
		/// Maps a TypeID given as text to its trimmed TypeName through the cached list; empty text
		/// returns an empty string without touching the database.
		/// </summary>
		public string GetName(string pTypeID)
		{
			string strName = "";
			DataRow[] dr=null;
            if (pTypeID == "")
            {
                return "";
            }

			// Loads the whole list once per instance; later calls on this object reuse it.
			if (!this.listLoaded ) 
			{
				this.da = new DatabaseInteraction.DataAccess();
				da.LoadDatabaseTable("ListType",(int)this.listType ,"ListTable");
				this.listLoaded = true;
			}
			// pTypeID goes into the filter as a bare number, so "7" gives TypeID = 7; text that is
			// not a number makes Select throw, which the catch logs.
			string s = string.Format("TypeID = {0}",pTypeID);
			try
			{
				dr = this.da.ds.Tables[0].Select(s);
				// Throwing here only routes zero or duplicate matches to the catch below, which
				// logs them; the method then returns strName, still empty.
				if (dr.Length != 1)
				{
					throw new Exception(string.Format("Problem with ListTable database table reading type {0}. Number of rows {1}",pTypeID,dr.Length));
				}
				else
				{
					return dr[0]["TypeName"].ToString().Trim(); 
				}
			}
			catch (Exception f)
			{
				string msg = string.Format("Problem selecting list {0} ",s);            
				Utilities.ErrorLog er = new Utilities.ErrorLog(f, msg);
			}
			return strName;
		}

		/// <summary>
		/// Same as GetName but returns the trimmed AphisTypeName of the matching row.
		/// </summary>
		public string GetAphisName(string pTypeID)
		{
			string strName = "";
			DataRow[] dr=null;
            if (pTypeID == "")
            {
                return "";
            }

			if (!this.listLoaded ) 
			{
				this.da = new DatabaseInteraction.DataAccess();
				da.LoadDatabaseTable("ListType",(int)this.listType ,"ListTable");
				this.listLoaded = true;
			}
			string s = string.Format("TypeID = {0}",pTypeID);
			try
			{
				dr = this.da.ds.Tables[0].Select(s);
				if (dr.Length != 1)
				{
					throw new Exception(string.Format("Problem with ListTable database table reading type {0}. Number of rows {1}",pTypeID,dr.Length));
				}
				else
				{
					return dr[0]["AphisTypeName"].ToString().Trim(); 
				}
			}
			catch (Exception f)
			{
				string msg = string.Format("Problem selecting list {0} ",s);            
				Utilities.ErrorLog er = new Utilities.ErrorLog(f, msg);
			}
			return strName;
		}
		/// <summary>
		/// Returns the item's AphisTypeName, or its BcmsTypeName when the Aphis name is blank after
		/// trimming; unlike GetName, empty input is not returned early and there is no catch.
		/// </summary>
		public string GetAphisBcmsName(string pTypeID)
		{
			string strName = "";
			DataRow[] dr=null;

			if (!this.listLoaded ) 
			{
				this.da = new DatabaseInteraction.DataAccess();
				da.LoadDatabaseTable("ListType",(int)this.listType ,"ListTable");
				this.listLoaded = true;
			}
			string s = string.Format("TypeID = {0}",pTypeID);
			dr = this.da.ds.Tables[0].Select(s);
			if (dr.Length == 0 )
			{
				new Utilities.ErrorLog(new Exception(),"Bad Type ID " + pTypeID);
			}
			strName = dr[0]["AphisTypeName"].ToString().Trim(); 
			// For example a row with AphisTypeName "  " and BcmsTypeName "X " yields "X".
			if (strName == "")
			{
				strName = dr[0]["BcmsTypeName"].ToString().Trim(); 
			}
			return strName;
		}

		/// <summary>
		/// Same as GetName but returns the trimmed BcmsTypeName.
		/// </summary>
		public string GetBcmsName(string pTypeID)
		{
			string strName = "";
			DataRow[] dr=null;
            if (pTypeID == "")
            {
                return "";
            }

			if (!this.listLoaded ) 
			{
				this.da = new DatabaseInteraction.DataAccess();
				da.LoadDatabaseTable("ListType",(int)this.listType ,"ListTable");
				this.listLoaded = true;
			}
			string s = string.Format("TypeID = {0}",pTypeID);
			try
			{
				dr = this.da.ds.Tables[0].Select(s);
				if (dr.Length != 1)
				{
					throw new Exception(string.Format("Problem with ListTable database table reading type {0}. Number of rows {1}",pTypeID,dr.Length));
				}
				else
				{
					return dr[0]["BcmsTypeName"].ToString().Trim(); 
				}
			}
			catch (Exception f)
			{
				string msg = string.Format("Problem selecting BCMS list {0} ",s);            
				Utilities.ErrorLog er = new Utilities.ErrorLog(f, msg);
			}
			return strName;
		}

		/// <summary>
		/// Same as GetName but returns the trimmed TorrovelTypeName.
		/// </summary>
		public string GetTorrovelName(string pTypeID)
		{
			string strName = "";
			DataRow[] dr=null;
            if (pTypeID == "")
            {
                return "";
            }

			if (!this.listLoaded ) 
			{
				this.da = new DatabaseInteraction.DataAccess();
				da.LoadDatabaseTable("ListType",(int)this.listType ,"ListTable");
				this.listLoaded = true;
			}
			string s = string.Format("TypeID = {0}",pTypeID);
			try
			{
				dr = this.da.ds.Tables[0].Select(s);
				if (dr.Length != 1)
				{
					throw new Exception(string.Format("Problem with ListTable database table reading type {0}. Number of rows {1}",pTypeID,dr.Length));
				}
				else
				{
					return dr[0]["TorrovelTypeName"].ToString().Trim(); 
				}
			}
			catch (Exception f)
			{
				string msg = string.Format("Problem selecting TORROVEL list {0} ",s);            
				Utilities.ErrorLog er = new Utilities.ErrorLog(f, msg);
			}
			return strName;
		}

		/// <summary>
		/// Reads the caller-named column of the cached row with this TypeID as a double.
		/// </summary>
		public double GetExtendableColumnValue(int pTypeID, string pColName)
		{
			DataRow[] dr=null;
			if (!this.listLoaded ) 
			{
				this.da = new DatabaseInteraction.DataAccess();
				da.LoadDatabaseTable("ListType",(int)this.listType ,"ListTable");
				this.listLoaded = true;
			}
			string s = string.Format("TypeID = {0}",pTypeID);
			try
			{
				dr = this.da.ds.Tables[0].Select(s);
				if (dr.Length != 1)
				{
					throw new Exception(string.Format("Problem with ListTable database table reading type {0}. Number of rows {1}",pTypeID,dr.Length));
				}
				else
				{
					// The (double) unbox succeeds only for a column stored as a double; any other
					// type, DBNull, an unknown column or a missing row ends in the catch, so the
					// method returns 0, which looks the same as a stored 0.
					return (double)dr[0][pColName];
				}
			}
			catch (Exception f)
			{
				string msg = string.Format("Problem selecting extendable column value list {0} ",s);            
				Utilities.ErrorLog er = new Utilities.ErrorLog(f, msg);
			}
			return 0;
		}

		/// <summary>
		/// Inserts a new item of this list type under pTypeName, recording the user and enterprise
		/// IDs, and returns the TypeID it was given.
		/// </summary>
		public int AddItem(string pTypeName, long pUserID,long pEnterpriseID) 
		{
			int typeID = 0;
			int rows = 0;
			DatabaseInteraction.SqlStringBuilder ss = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("ListType",(int)this.listType ,"ListTable");
			// The new TypeID is the last loaded row's TypeID plus one: rows ending with TypeID 5
			// give 6, and an empty list gives 1. The last row in table order is used, not the
			// largest TypeID.
			rows = da.ds.Tables[0].Rows.Count;
			if (rows > 0)
				typeID = (int)da.ds.Tables[0].Rows[rows-1]["TypeID"];
			typeID++;
			ss.AddNameValue("ListType", (object)(int)this.listType);
			ss.AddNameValue("TypeID", (object)typeID);
			ss.AddNameValue("TypeName", (object)pTypeName);
			ss.AddNameValue("UserID", (object)pUserID);
			// LastNameValue adds the final pair before Columns and Values are read into the INSERT
			// text.
			ss.LastNameValue("EnterpriseID", (object)pEnterpriseID);
			string strCommand;
			strCommand = string.Format("INSERT INTO [ListTable] ({0}) VALUES ({1})",
				ss.Columns,ss.Values);
			// The cached list in the da field is not refreshed, so if it was already loaded, this
			// instance's ID-to-name lookups will not see the new item.
			da.InsertRow(strCommand,false);
			return typeID;
		}
	}
}
