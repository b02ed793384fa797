/*
 * Creates bills and invoices, their payments, and their removal as ledger entries. A bill is an
 * Expense parent entry with an AccountsPayable child. An invoice is an Income parent entry with an
 * AccountsReceivable child. A payment is a Bank entry whose parent is the bill or invoice, plus a
 * child on the payable or receivable account. Changes are only queued in the add, update and
 * delete lists until Write applies them in that order. The listing methods add the customer or
 * supplier, the VAT-inclusive amount and the balance left after payments.
 */
using System;
using System.Data;
using System.Collections;
using DatabaseInteraction;
using AnimalManager;

namespace AccountsManager
{
	/// <summary>
	/// Summary description for BillsInvoices.
	/// </summary>
	public class BillsInvoices
	{
		private long enterpriseID;
		/// <summary>
		/// These queues are filled by the methods below and read by Write.
		/// </summary>
		public ArrayList addLedgerList;
		public ArrayList updateLedgerList;
		public ArrayList deleteLedgerList;

        /// <summary>
        /// The bill or invoice being worked on. It is set by the second constructor or by
        /// addBillInvoice, and AddPayment, DelPayment, Delete, UpdateBillInvoice and ListPayments
        /// all read it.
        /// </summary>
        private AccountLedger parent;
        private AccountLedger child;


        // Default Constructor
        public BillsInvoices(long pEnterpriseID)
        {
            this.enterpriseID = pEnterpriseID;

            addLedgerList = new ArrayList();
            updateLedgerList = new ArrayList();
            deleteLedgerList = new ArrayList();
        }


        // Constructor to ready existing parent item for extra updates / deletes
        public BillsInvoices(long pEnterpriseID, long pLedgerEntryID)
        {
            this.enterpriseID = pEnterpriseID;

            parent = new AccountLedger(pLedgerEntryID);
            parent.LoadFromDatabase();

            addLedgerList = new ArrayList();
            updateLedgerList = new ArrayList();
            deleteLedgerList = new ArrayList();
        }

        public static string GenerateFullInvoiceFileName(long pEnterpriseID, long pHerdID, DateTime pDate, eAnimalInvoiceType pType)
		{
			// Places the short name in a folder named after the enterprise ID.
			string relFileName = "C:\\Pdf/" + pEnterpriseID + "/" + GenerateShortInvoiceFileName( pHerdID, pDate, pType );

			return relFileName;
		}

        public static string GenerateShortInvoiceFileName(long pHerdID, DateTime pDate, eAnimalInvoiceType pType)
		{
			// The UTC file time and the herd ID are added together as numbers before the invoice
			// type name and suffix are appended.
			string relFileName = ( pDate.ToFileTimeUtc() + pHerdID ) + pType.ToString() + "-Cattlebill.pdf";
			return relFileName;
		}

        public static string GenerateReferenceNo(long pHerdID, DateTime pDate, eAnimalInvoiceType pType)
		{
			// Joins the short date, herd ID and numeric invoice type with hyphens.
			string relFileName = pDate.ToShortDateString() + "-" + pHerdID + "-" + ((int)(pType)).ToString() ; 
			return relFileName;
		}

	

        /// <summary>
        /// A parent in the Expense account marks a bill: the payment goes against AccountsPayable
        /// and the bank amount is negated. Any other type is treated as an invoice paid into
        /// AccountsReceivable. For example, paying 50 on a bill queues a bank entry of -50.
        /// </summary>
        public void AddPayment(double pAmount, string pChequeNo, DateTime pDate)
		{
			Account acc = new Account(this.enterpriseID);
			eAccountType bType = acc.GetAccountType( parent.AccountID );
			eAccountType accType = eAccountType.AccountsReceivable;
			int bTypeSign = 1;
			if( bType == eAccountType.Expense )
			{
				accType = eAccountType.AccountsPayable;
				bTypeSign = -1;
			}
			long childID = acc.GetAccountID( accType );
			// The bank entry's parent is the bill or invoice, which is how ListPayments finds it
			// later.
			AccountLedger bankLedger = new AccountLedger( acc.GetAccountID( eAccountType.Bank ), this.parent.LedgerEntryID );
			bankLedger.Amount = pAmount * bTypeSign;
			bankLedger.ItemDate = pDate;
			bankLedger.ChequeNumber = pChequeNo;
			bankLedger.Description = "Payment-" + this.parent.Description;

			this.addLedgerList.Add( bankLedger );

			// The child is linked to the bank entry and gets no amount or date here; readers take
			// both from the bank entry.
			this.child = new AccountLedger(childID, bankLedger.LedgerEntryID );
			// The other side of the transaction will be same amount but different sign
			this.addLedgerList.Add( child );
		}


		/// <summary>
		/// Works out the payable or receivable account from the loaded parent, then queues that
		/// account's child of the bank entry followed by the bank entry itself.
		/// </summary>
		public void DelPayment( long pBankEntryID )
		{
			AccountLedger bankLedger = new AccountLedger( pBankEntryID );
			bankLedger.LoadFromDatabase();

			Account acc = new Account(this.enterpriseID);
			
			eAccountType bType = acc.GetAccountType( parent.AccountID );
			eAccountType accType = eAccountType.AccountsReceivable;
			if( bType == eAccountType.Expense )
			{
				accType = eAccountType.AccountsPayable;
			}
			long childID = acc.GetAccountID( accType );


			AccountLedger cLedger = bankLedger.GetChild( childID );

			this.deleteLedgerList.Add( cLedger );
			this.deleteLedgerList.Add( bankLedger);;
		}


		/// <summary>
		/// Queues the bill or invoice, its child, and then every payment pair found by
		/// ListPayments.
		/// </summary>
		public void Delete()
		{
			this.deleteLedgerList.Add( parent );

			Account acc = new Account(this.enterpriseID);

			eAccountType type = acc.GetAccountType( parent.AccountID );
			eAccountType childType = eAccountType.AccountsReceivable;
			if( type == eAccountType.Expense )
			{
				childType = eAccountType.AccountsPayable;
			}
			long childID = acc.GetAccountID( childType );


			this.child = parent.GetChild( childID );

			this.deleteLedgerList.Add( child );


			DataTable dt = this.ListPayments( );
			
			for ( int i = 0 ; i < dt.Rows.Count ; i ++ )
			{
				this.DelPayment( (long)dt.Rows[i]["LedgerEntryID"] );
			}
		}


		/// <summary>
		/// Overwrites the parent's values but keeps its account, so a bill stays a bill.
		/// </summary>
		public void UpdateBillInvoice(DateTime pDate, DateTime pDueDate, long pSupplierEnterpriseID,
									 string pDesc, double pAmount, double pVatPercentage, string pItemNo, int pCostType )
		{
			parent.SetValues( pSupplierEnterpriseID,  parent.AccountID, pDate, pDueDate, pDesc, 
								pAmount, pVatPercentage, pItemNo, pCostType );

			this.updateLedgerList.Add( parent );
		}


		/// <summary>
		/// Looks up the supplier by company name among enterprises owned under the AccountsSupplier
		/// package, and creates one when none matches. The bill date also serves as the due date,
		/// and VAT and cost type are fixed values.
		/// </summary>
		public void AddExternalBill(DateTime pDate, string pSupplierName, 
								 string pDesc, double pAmount, string pItemNo)
		{
			long supplierEnterpriseID = 0;
			EnterpriseManager.Enterprise ent = new EnterpriseManager.Enterprise( this.enterpriseID );
			EnterpriseManager.ePackages pack = EnterpriseManager.ePackages.AccountsSupplier;
			
			DataView dv = new DataView( ent.ListMyOwned( pack ));
			// Apostrophes are removed because the name is placed inside a quoted RowFilter
			// literal.
			pSupplierName = pSupplierName.Replace("'","");
			dv.RowFilter = string.Format( "CompanyName = '{0}'", pSupplierName );

			if( dv.Count == 0 )
			{
				EnterpriseManager.Enterprise entSupplier = new EnterpriseManager.Enterprise();
				entSupplier.SetQuickValues( "", pSupplierName, this.enterpriseID, pack.ToString() );

				entSupplier.AddToDatabase();
				supplierEnterpriseID = entSupplier.EnterpriseID;
			}
			else
			{
				supplierEnterpriseID = (long)dv[0]["EnterpriseID"];
			}
			this.addBillInvoice( eAccountType.Expense, eAccountType.AccountsPayable, pDate, pDate, supplierEnterpriseID, 
				pDesc, pAmount, 17.5, pItemNo, 3  );
		}


        public void AddBill(DateTime pDate, DateTime pDueDate, long pSupplierEnterpriseID,
			string pDesc, double pAmount, double pVatPercentage, string pItemNo, int pCostType )
		{
			this.addBillInvoice( eAccountType.Expense, eAccountType.AccountsPayable, pDate, pDueDate, pSupplierEnterpriseID, 
				pDesc, pAmount, pVatPercentage, pItemNo, pCostType  );
		}


		public void AddInvoice(DateTime pDate, DateTime pDueDate, long pSupplierEnterpriseID,
			string pDesc, double pAmount,  double pVatPercentage, string pItemNo, int pCostType )
		{
			this.addBillInvoice( eAccountType.Income, eAccountType.AccountsReceivable, pDate, pDueDate, pSupplierEnterpriseID, 
				pDesc, pAmount,  pVatPercentage, pItemNo, pCostType );
		}


		private void addBillInvoice(eAccountType pType1, eAccountType pType2, DateTime pDate, DateTime pDueDate, long pSupplierEnterpriseID,
			string pDesc, double pAmount,  double pVatPercentage, string pItemNo, int pCostType)
		{
			// The add list is replaced here, which discards anything queued earlier on this
			// instance.
			this.addLedgerList = new ArrayList();

			Account acc = new Account(this.enterpriseID);

			long typeID = acc.GetAccountID( pType1 );
			long type2ID = acc.GetAccountID( pType2 );

			this.parent = new AccountLedger( );
			parent.SetValues( pSupplierEnterpriseID,  typeID, pDate, pDueDate, pDesc, 
								pAmount, pVatPercentage, pItemNo, pCostType );

			// The child points at the new parent through the parent's LedgerEntryID.
			this.child = new AccountLedger( type2ID, parent.LedgerEntryID  );
			

			this.addLedgerList.Add( parent );
			this.addLedgerList.Add( child );
		}

        // Writes all the previously manipulated database information to the Database
		public void Write()
		{
			DataAccess da = new DataAccess();
			da.StartTransaction();
			this.Write( da );
			da.CommitTransaction();
		}

		// Allows this method to be ambedded into some other method that conducts a database transaction
		public void Write(DataAccess pDa )
		{
			for( int i = 0 ; i < this.addLedgerList.Count ; i ++ )
			{
				((AccountLedger)addLedgerList[i]).AddToDatabaseTransaction(pDa);
			}
			for( int i = 0 ; i < this.updateLedgerList.Count ; i ++ )
			{
				((AccountLedger)updateLedgerList[i]).UpdateDatabaseTransaction(pDa);
			}
			for( int i = 0 ; i < this.deleteLedgerList.Count ; i ++ )
			{
				((AccountLedger)deleteLedgerList[i]).DeleteDatabaseTransaction(pDa);
			}
		}


        public DataView ListBills(DateTime pFromDate, DateTime pToDate)
		{
			eAccountType pType = eAccountType.Expense;
			return this.listBillsInvoices( pType, pFromDate, pToDate );
		}
		

		public DataView ListInvoices(DateTime pFromDate, DateTime pToDate)
		{
			eAccountType pType = eAccountType.Income;
			return this.listBillsInvoices( pType, pFromDate, pToDate );
		}


        /// <summary>
        /// Reads the Expense or Income account's entries through AccountLedgerLists without a
        /// running balance. After formatting, only rows with a positive Amount are kept.
        /// </summary>
        private DataView listBillsInvoices(eAccountType pType, DateTime pFromDate, DateTime pToDate)
		{
			Account acc = new Account( this.enterpriseID );
			long accountID = acc.GetAccountID( pType );

			AccountLedgerLists all = new AccountLedgerLists(accountID);
			DataTable dt = all.ListTransactions( pFromDate, pToDate, false );

			this.formatForDisplay( ref dt );

			DataView dv = new DataView(dt);
			dv.RowFilter = "Amount > 0" ;
			return dv;
		}


		/// <summary>
		/// Balance starts at the VAT-inclusive amount and has each payment applied. A bill of 100
		/// at 20% (120) with a bank entry of -50 ends at 70. An invoice of 120 with a bank entry of
		/// +50 is negated by incomeSign and also ends at 70.
		/// </summary>
		private void formatForDisplay( ref DataTable dt )
		{
			dt.Columns.Add("CustomerSupplier",typeof(string));
			dt.Columns.Add("AmountIncVat", typeof(string));
			dt.Columns.Add("Balance", typeof(string));
			Account acc = new Account();

			for ( int i = 0 ; i < dt.Rows.Count ; i ++ )
			{
				long supplierEnterpriseID = (long)dt.Rows[i]["EnterpriseID"]  ;
				
				if( supplierEnterpriseID > 0 )
				{
					EnterpriseManager.Enterprise ent = new EnterpriseManager.Enterprise( supplierEnterpriseID );
					dt.Rows[i]["CustomerSupplier"] = ent.CompanyName;
				}
				dt.Rows[i]["AmountIncVat"] = String.Format("{0:f2}",(double)dt.Rows[i]["Amount"] 
							+ (double)dt.Rows[i]["Amount"] * (double)dt.Rows[i]["VatPercentage"] / 100);
				dt.Rows[i]["Balance"] = dt.Rows[i]["AmountIncVat"];

				// Each row builds its own BillsInvoices, which loads the parent and then queries
				// its payments.
				BillsInvoices bi = new BillsInvoices( this.enterpriseID, (long)dt.Rows[i]["LedgerEntryID"] );
				DataTable dtPayments =  bi.ListPayments();

				eAccountType incomeType = acc.GetAccountType( bi.parent.AccountID );
				int incomeSign = 1;
				if( incomeType == eAccountType.Income )
				{
					incomeSign = -1;
				}

				for ( int j = 0 ; j < dtPayments.Rows.Count ; j ++ )
				{
					dt.Rows[i]["Balance"] = ((double)double.Parse(dt.Rows[i]["Balance"].ToString()) + incomeSign * Double.Parse( dtPayments.Rows[j]["Amount"].ToString() ));
				}
			}
		}


		/// <summary>
		/// Returns the bank-account entries whose parent is the current bill or invoice.
		/// </summary>
		public DataTable ListPayments()
		{
			DataAccess da = new DataAccess();
			Account acc = new Account( this.enterpriseID);
			long bankID = acc.GetAccountID( eAccountType.Bank );
				
			string whearExt = String.Format("AccountID = {0}",bankID);
			da.LoadWhereDatabaseTable("ParentLedgerEntryID" , this.parent.LedgerEntryID, whearExt, "AccountLedger" );
			return da.ds.Tables[0];
		}



	}
}
