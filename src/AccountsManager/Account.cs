/*
 * Represents one ledger account that belongs to an enterprise. New accounts get their ID from the
 * "AccountID" counter of IDManager. The lookup methods query the Account table through DataAccess
 * and insist on exactly one matching row. GetBalance works out an account's balance at a date: it
 * joins the account to its AccountLedger rows, starts from the opening balance, and adds each
 * dated amount. An entry with a zero amount takes its value from its parent entry instead.
 * AddToDatabase inserts the fields through writeToDatabase without a transaction.
 */
using System;
using System.Data;
using IDManagement;
using DatabaseInteraction;

namespace AccountsManager
{
	/// <summary>
	/// Summary description for Account.
	/// </summary>
	public class Account
	{
		/// <summary>
		/// parentAccountID, description and openingBalance are only written out here; no shown
		/// constructor assigns them, so they keep their default values.
		/// </summary>
		private long enterpriseID, accountID, parentAccountID;
		private int type;
		private string name, description;
		private double openingBalance;
		private DateTime openingBalanceDate, creationDate; 


		/// <summary>
		/// Sets only the enterprise, which is all that GetAccountID needs to search that
		/// enterprise's accounts.
		/// </summary>
		public Account( long pEnterpriseID )
		{
			this.enterpriseID = pEnterpriseID;
		} 

		// Needed to call static methods
		public Account( )
		{
		}

		/// <summary>
		/// Creates a new account whose creation date and opening-balance date are both now. The ID
		/// comes from the "AccountID" counter and is stored only when AddToDatabase is called.
		/// </summary>
		public Account( long pEnterpriseID, eAccountType pType, string pName )
		{
			this.enterpriseID = pEnterpriseID;
			this.type = (int)pType;
			this.name = pName;
			this.creationDate = DateTime.Now;
			this.openingBalanceDate = DateTime.Now;


			IDManager idManager = new IDManager( "AccountID");
			accountID = idManager.CurrentID;
		}


		/// <summary>
		/// Finds the account of the given type in this enterprise. CheckSingleRow requires exactly
		/// one match, so each enterprise is expected to hold one account per type.
		/// </summary>
		public long GetAccountID( eAccountType pType )
		{
			// The type is stored as its integer value, so for example an enum value of 2 gives the
			// filter Type = '2'.
			string sql = string.Format( "Type = '{0}' ", (int)pType );

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("EnterpriseID", this.enterpriseID, sql, "Account" );
			string error = string.Format( "Viewing account of type {0}",pType );
			da.CheckSingleRow( error );
			return (long)da.ds.Tables[0].Rows[0]["AccountID"];
		}

        /// <summary>
        /// Does not use enterpriseID, which is why instances made with the empty constructor can
        /// call it.
        /// </summary>
        public eAccountType GetAccountType( long pAccountID )
        {
           
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("AccountID", pAccountID, "Account");
            string error = string.Format("Viewing account of type {0}", pAccountID);
            da.CheckSingleRow(error);
            return (eAccountType)da.ds.Tables[0].Rows[0]["Type"];
        }

		/// <summary>
		/// Walks the account's ledger rows in date order. It adds the opening balance, then every
		/// non-zero amount dated strictly before pRefDate. For a zero-amount child row, it adds the
		/// parent entry's VAT-inclusive amount instead.
		/// </summary>
		public static double GetBalance( long pAccountID, DateTime pRefDate )
		{

			double balance = 0;

			// Rows with a null ItemDate are kept because child entries carry no date of their own;
			// their parent's date is checked further down.
			string trStr = String.Format("AND ((ItemDate <= '{0}') OR (ItemDate Is Null))",
				pRefDate.ToString(Utilities.SystemConstants.CULTURE ) );

			DataAccess da = new DataAccess();
            DataAccess da2 = new DataAccess();

			da.LoadOuterJoinDatabaseTable("AccountID", "Account.AccountID", pAccountID, "Account", "AccountLedger", trStr );

			DataView dv = new DataView( da.ds.Tables[0] );
			dv.Sort = "ItemDate" ;
			// Has no enterprise set and is used only for GetAccountType, which does not need one.
			Account acc = new Account();

			if( dv.Count > 0 )
			{
				// The outer join repeats the account's OpeningBalance on every row, so reading it
				// from the first sorted row is enough. A blank value leaves the balance at 0.
				if( dv[0]["OpeningBalance"].ToString().Trim() != "" )
				{
					balance = Double.Parse( dv[0]["OpeningBalance"].ToString().Trim() );
				}
				for( int i = 0 ; i < dv.Count ; i ++ )
				{
					if( dv[i]["Amount"].ToString().Trim() != "0" && dv[i]["Amount"].ToString().Trim() != "" && (DateTime)dv[i]["ItemDate"] < pRefDate )
					{
						balance = balance + double.Parse( dv[i]["Amount"].ToString().Trim() );
					}
					// A row that has a parent and an amount of "0" is a child entry, so its value
					// is taken from the parent ledger entry.
					if( dv[i]["ParentLedgerEntryID"].ToString().Trim() != ""
						&& dv[i]["ParentLedgerEntryID"].ToString().Trim() != "0" 
						&& dv[i]["Amount"].ToString().Trim() == "0"  )
					{
						AccountLedger bi = new AccountLedger( (long)dv[i]["ParentLedgerEntryID"] );
						bi.LoadFromDatabase( );
						eAccountType parentType = acc.GetAccountType( bi.AccountID );
						eAccountType childType = acc.GetAccountType( pAccountID);
						int childSign = 1;
						// The sign flips only for a receivable account whose parent sits in the
						// bank account. For example, a parent of 100 at 20% VAT adds 120 to most
						// accounts but -120 to AccountsReceivable.
						if( parentType == eAccountType.Bank && childType == eAccountType.AccountsReceivable )
						{
							childSign = -1;
						}

						if( bi.ItemDate < pRefDate )
						{
							balance = balance + childSign * (bi.Amount + bi.Amount * bi.VatPercentage / 100.0);
						}
					}
				}
			}
			return balance;
		}



		/// <summary>
		/// Opens a fresh DataAccess and inserts this account as a new row, outside any transaction.
		/// </summary>
		public void AddToDatabase( )
		{
			DataAccess da = new DataAccess();

			writeToDatabase( da, false , true );
		}


		/// <summary>
		/// Lists every field once and then builds either an INSERT or an UPDATE from them. The
		/// final column goes through LastNameValue rather than AddNameValue.
		/// </summary>
		private void writeToDatabase( DataAccess pDa , bool pTransaction , bool pNewEntry )
		{
			SqlStringBuilder builder;

			if( pNewEntry == true )
			{
				builder = new SqlStringBuilder( eSqlStringType.Insert );
			}
			else
			{
				builder = new SqlStringBuilder( eSqlStringType.Update );
			}
            builder.AddNameValue("EnterpriseID", enterpriseID);
            builder.AddNameValue("AccountID", accountID);
            builder.AddNameValue("ParentAccountID", parentAccountID);
            builder.AddNameValue("Type", type);
            builder.AddNameValue("Name", name);
            builder.AddNameValue("Description", description);
            builder.AddNameValue("OpeningBalance", openingBalance);
            builder.AddNameValue("OpeningBalanceDate", openingBalanceDate);
            builder.LastNameValue("CreationDate", creationDate);

			string sql;

			if( pNewEntry == true )
			{
				sql = string.Format( 
					"INSERT INTO [Account] ({0}) VALUES ({1})",
					builder.Columns, builder.Values );

				pDa.InsertRow( sql, pTransaction );
			}
			else
			{
				// The update is keyed on accountID, so that field must already match an existing
				// row.
				sql = string.Format( 
					"UPDATE [Account] SET {0} WHERE AccountID = '{1}'",
					builder.SetString, accountID );

				pDa.UpdateTable( sql , pTransaction , true );
			}
		}
	}
}
