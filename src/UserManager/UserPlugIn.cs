using System;
using System.Data;
using DatabaseInteraction;
using Utilities;

namespace UserManager
{
	/// <summary>
	/// A plug-in (paid package) an enterprise has taken, one row of table UserPlugIns
	/// </summary>
	public class UserPlugIn
	{
		private long enterpriseID;
		private int plugInID;
		private string startDate;
		private string endDate;

		public UserPlugIn(long pEnterpriseID, int pPlugInID, string pStartDate, string pEndDate)
		{
			enterpriseID = pEnterpriseID;
			plugInID = pPlugInID;
			startDate = pStartDate;
			endDate = pEndDate;
		}

		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			SqlStringBuilder ssb = new SqlStringBuilder(eSqlStringType.Insert);
			ssb.AddNameValue("EnterpriseID", enterpriseID);
			ssb.AddNameValue("PlugInID", plugInID);
			ssb.AddNameValue("StartDate", DateTime.Parse(startDate));
			ssb.LastNameValue("EndDate", DateTime.Parse(endDate));
			string sql = string.Format("INSERT INTO [UserPlugIns] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
			pDa.InsertRow(sql, true);
		}

		/// <summary>
		/// Has the enterprise taken the plug-in
		/// </summary>
		public static bool CheckForPlugIn(long pEnterpriseID, ePlugIns pPlugIn)
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, string.Format("PlugInID = '{0}'", (int)pPlugIn), "UserPlugIns");
			return da.ds.Tables[0].Rows.Count > 0;
		}

		/// <summary>
		/// Has the enterprise that owns the herd taken the plug-in; gives that enterprise back (0, and false, for no herd)
		/// </summary>
		public static bool CheckForPlugInFromHerdID(long pInternalHerdID, ePlugIns pPlugIn, out long pEnterpriseID)
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, "Herd");
			if (da.ds.Tables[0].Rows.Count == 0)
			{
				pEnterpriseID = 0;
				return false;
			}
			da.CheckSingleRow(string.Format("Herd {0} for plug-in check", pInternalHerdID));
			pEnterpriseID = (long)da.ds.Tables[0].Rows[0]["EnterpriseID"];
			return CheckForPlugIn(pEnterpriseID, pPlugIn);
		}
	}
}
