/*
 * Lists every account of an enterprise, adding the type name and a balance at the reference date.
 * The balance needs a separate GetBalance query for each account.
 */
using System;
using System.Data;
using DatabaseInteraction;
using EnterpriseManager;
using IDManagement;

namespace AccountsManager
{
	/// <summary>
	/// Summary description for AccountLists.
	/// </summary>
	public class AccountLists
	{
		private long enterpriseID;

		public AccountLists( long pEnterpriseID )
		{
			this.enterpriseID = pEnterpriseID;
		}

		public DataTable ListMyAccounts( DateTime pRefDate)
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("EnterpriseID", this.enterpriseID, "Account" );
			DataTable dt = da.ds.Tables[0];
			this.formatForDisplay( ref dt, pRefDate );
			return dt;
		}

		private void formatForDisplay( ref DataTable dt, DateTime pRefDate )
		{
			dt.Columns.Add("CurrentBalance", typeof(double) );
			dt.Columns.Add("TypeText", typeof(string) );
			for ( int i = 0 ; i < dt.Rows.Count ; i ++ )
			{
                long accountID = (long)dt.Rows[i]["AccountID"];
                eAccountType aType = (eAccountType)dt.Rows[i]["Type"];
                dt.Rows[i]["TypeText"] = aType.ToString();

				// The balance is rounded to two decimals by string formatting before being stored
				// in the double column.
				dt.Rows[i]["CurrentBalance"] = string.Format("{0:f2}", Account.GetBalance( accountID, pRefDate ));
			}
		}
	}
}
