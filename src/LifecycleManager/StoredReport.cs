using System;
using System.Data;
using DatabaseInteraction;

namespace LifecycleManager
{
	/// <summary>
	/// The reports an enterprise has stored by name with the query they run, table StoredReport
	/// </summary>
	public class StoredReport
	{
		private long enterpriseID;

		public StoredReport(long pEnterpriseID)
		{
			enterpriseID = pEnterpriseID;
		}

		/// <summary>
		/// The stored report of that name
		/// </summary>
		public DataTable GetSingle(string pName)
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, string.Format("Name = '{0}'", (pName ?? "").Replace("'", "''")), "StoredReport");
			return da.ds.Tables[0];
		}
	}
}
