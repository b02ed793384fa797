/*
 * Lists one account's ledger entries between two dates for display. Child entries have no date of
 * their own. Each one is resolved against its parent: it takes the parent's date, VAT-inclusive
 * amount and description, and it is dropped if the parent falls outside the range. When a balance
 * is wanted, formatForDisplay adds a running balance that starts from Account.GetBalance at the
 * start date.
 */
using System;
using System.Data;
using System.Collections;
using DatabaseInteraction;
using EnterpriseManager;
using IDManagement;

namespace AccountsManager
{
	/// <summary>
	/// Summary description for AccountLedgerLists.
	/// </summary>
	public class AccountLedgerLists
	{
		private long accountID;

		public AccountLedgerLists( long pAccountID )
		{
			this.accountID = pAccountID;
		}

		public DataTable ListTransactions( DateTime pStartDate, DateTime pEndDate, bool pNeedBalance )
		{
			// Undated rows are fetched as well, because child entries take their date from their
			// parent and are range-checked in the loop below.
			string trStr = String.Format("((ItemDate >= '{0}' and ItemDate <= '{1}') OR (ItemDate Is Null))",
				pStartDate.ToString(Utilities.SystemConstants.CULTURE ), pEndDate.ToString(Utilities.SystemConstants.CULTURE ) );

			DataAccess da = new DataAccess();
			da.LoadWhereDatabaseTable("AccountID", this.accountID, trStr, "AccountLedger" );
			DataTable dt = da.ds.Tables[0];

			ArrayList removeIndices = new ArrayList();

			Account acc = new Account( );

			for( int i = 0 ; i < dt.Rows.Count ; i ++ )
			{
				// A ParentLedgerEntryID above zero marks a row that is linked to another entry,
				// either as a dated payment or as an undated child.
				if( (long)dt.Rows[i]["ParentLedgerEntryID"] > 0 )
				{
					AccountLedger parent = new AccountLedger( (long)dt.Rows[i]["ParentLedgerEntryID"] );
					parent.LoadFromDatabase( );

					// Child entries carry no date of their own, so they take the dates of their parents
					if( dt.Rows[i]["ItemDate"].ToString( ) == "" )
					{
						if( parent.ItemDate < pStartDate || parent.ItemDate > pEndDate )
						{
							// Indices are collected in ascending order here and removed after the
							// loop, so the rows do not shift while the loop is still reading them.
							removeIndices.Add( i ); // i.e. dont want to repeat a parent in if its item date is not in the transaction range
						}

						// Loads the same parent entry again; its AccountID is used to decide the
						// sign.
						AccountLedger child = new AccountLedger( (long)dt.Rows[i]["ParentLedgerEntryID"] );
						child.LoadFromDatabase( );

						eAccountType parentType = acc.GetAccountType( child.AccountID );
						eAccountType currentType = acc.GetAccountType( (long)dt.Rows[i]["AccountID"] );
						int currentSign = 1;
						if( parentType == eAccountType.Bank && currentType == eAccountType.AccountsReceivable )
						{
							currentSign = -1;
						}
						dt.Rows[i]["ItemDate"] = parent.ItemDate;
						// The amount includes VAT and is negated for a receivable row whose parent
						// is in the bank account. For example, a parent of 100 at 20% VAT gives
						// 120, or -120.
						dt.Rows[i]["Amount"] = currentSign * (parent.Amount + parent.Amount * parent.VatPercentage / 100.0);
						dt.Rows[i]["Description"] = parent.Description;
					}
					else
					{
						// A dated row that has a parent keeps its own amount and only gets its
						// description prefixed.
						dt.Rows[i]["Description"] = "Payment-" + parent.Description;
					}
				}
			}

			for( int i = 0 ; i < removeIndices.Count ; i ++ )
			{
				// Each earlier removal shifts later rows down by one, so i is subtracted. For
				// example, queued indices 2 and 5 remove row 2 and then row 4.
				dt.Rows.RemoveAt( (int)removeIndices[i] - i );
			}

			if( pNeedBalance == true )
			{
				this.formatForDisplay( ref dt, pStartDate );
			}

			return dt;
		}

		/// <summary>
		/// Adds a reconciled flag as text and a running balance, both worked out in ItemDate order.
		/// </summary>
		private void formatForDisplay( ref DataTable dt, DateTime pStartDate )
		{
			// GetBalance counts only entries dated strictly before pStartDate, so the balance
			// carried in excludes the rows listed here.
			double balance = Account.GetBalance( this.accountID, pStartDate );
			
			dt.Columns.Add("CurrentBalance", typeof(double) );
			dt.Columns.Add("ReconciledText", typeof(string) );

			DataView dv = new DataView( dt );
			dv.Sort = "ItemDate";

			for ( int i = 0 ; i < dv.Count ; i ++ )
			{
				if( (int)dv[i]["Reconciled"] == 0 )
				{
					dv[i]["ReconciledText"] = "No";
				}
				else
				{
					dv[i]["ReconciledText"] = "Yes";
				}

				double amount = (double)dv[i]["Amount"];

				// For example, a starting balance of 50 followed by amounts 10 and -5 gives
				// running balances of 60 and 55.
				if( i == 0 )
				{
					dv[i]["CurrentBalance"] = balance + amount;
				}
				else
				{
					dv[i]["CurrentBalance"] = (double)dv[i - 1]["CurrentBalance"] + amount;
				}
			}

		}

	

	}
}
