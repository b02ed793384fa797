/*
 * Holds one account ledger entry in memory and moves it to and from the AccountLedger table
 * through DataAccess. A new entry gets its ID from IDManager in the parameterless or two-argument
 * constructor, is filled by SetValues or the setters, and is stored with AddToDatabaseTransaction.
 * An existing entry is built from its ID alone and must be loaded with LoadFromDatabase before
 * use. Every insert and update goes through writeToDatabase, which sends all fields.
 */
using System;
using IDManagement;
using DatabaseInteraction;

namespace AccountsManager
{
    /// <summary>
    /// Other is 0, so a field of this type holds Other until a value is assigned.
    /// </summary>
    public enum eCostType
    {
        Other = 0,
        Overhead = 1,
        Fixed = 2,
        Variable = 3,
    }

    public class AccountLedger
    {
        long ledgerEntryID;
        long accountID;
        long parentLedgerEntryID;
        double amount;
        DateTime creationDate;
        DateTime itemDate;
        long enterpriseID;
        double vatPercentage;
        string chequeNumber;
        int reconciled;
        DateTime dueDate;
        string description;
        int isVoid;
        int costType;
        string number;

        public long LedgerEntryID
        {
            get { return ledgerEntryID; }
            set { ledgerEntryID = value; }
        }
        public long AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }
        public long ParentLedgerEntryID
        {
            get { return parentLedgerEntryID; }
            set { parentLedgerEntryID = value; }
        }
        public double Amount
        {
            get { return amount; }
            set { amount = value; }
        }
        public DateTime CreationDate
        {
            get { return creationDate; }
            set { creationDate = value; }
        }
        public DateTime ItemDate
        {
            get { return itemDate; }
            set { itemDate = value; }
        }
        public long EnterpriseID
        {
            get { return enterpriseID; }
            set { enterpriseID = value; }
        }
        public double VatPercentage
        {
            get { return vatPercentage; }
            set { vatPercentage = value; }
        }
        public string ChequeNumber
        {
            get { return chequeNumber; }
            set { chequeNumber = value; }
        }
        public int Reconciled
        {
            get { return reconciled; }
            set { reconciled= value; }
        }
        public int CostType
        {
            get { return costType; }
            set { costType = value; }
        }
        public int IsVoid
        {
            get { return isVoid; }
            set { isVoid = value; }
        }
        public DateTime DueDate
        {
            get { return dueDate; }
            set { dueDate = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public string Number
        {
            get { return number; }
            set { number = value; }
        }

        /// <summary>
        /// Starts a new entry: the ID is IDManager's CurrentID for the AccountLedgerID key, and
        /// CreationDate is the local time now. Every other field stays 0, null or DateTime.MinValue
        /// until SetValues or the setters fill it.
        /// </summary>
        public AccountLedger()
        {
            IDManager idManager = new IDManager("AccountLedgerID");
            this.ledgerEntryID = idManager.CurrentID;
            this.creationDate = DateTime.Now;
        }

        /// <summary>
        /// Stamps creationDate again with the current time, replacing the constructor's value.
        /// ParentLedgerEntryID, ChequeNumber, Reconciled, IsVoid and the ID are left as they were,
        /// and pItemNo goes to Number.
        /// </summary>
        public void SetValues(long pEnterpriseID, long pAccountID, DateTime pDate, DateTime pDueDate, string pDesc, double pAmount, double pVatPercentage, string pItemNo, int pCostType)
        {
            this.enterpriseID = pEnterpriseID;
            this.accountID = pAccountID;
            this.itemDate = pDate;
            this.dueDate = pDueDate;
            this.creationDate = DateTime.Now;
            this.description = pDesc;
            this.amount = pAmount;
            this.vatPercentage = pVatPercentage;
            this.number = pItemNo;
            this.costType = pCostType;
        }

        /// <summary>
        /// Only the ID is set, so call LoadFromDatabase before reading or writing the entry; an
        /// update made before that would store zeros and nulls over the row.
        /// </summary>
        public AccountLedger(long pLedgerEntryID)
        {
            this.ledgerEntryID = pLedgerEntryID;
        }

        public AccountLedger(long pAccountID, long pParentEntryID)
        {
            IDManager idManager = new IDManager("AccountLedgerID");

            this.ledgerEntryID = idManager.CurrentID;
            this.creationDate = DateTime.Now;
            this.parentLedgerEntryID = pParentEntryID;
            this.accountID = pAccountID;
        }

        /// <summary>
        /// Loads the rows whose ParentLedgerEntryID equals this ID, narrowed by AccountID; for
        /// account 7 the filter is AccountID = 7. CheckSingleRow runs before the first row is read.
        /// That row's LedgerEntryID is unboxed as a long, so the column must hold an Int64, and a
        /// boxed Int32 would throw InvalidCastException. A second query then loads the child in
        /// full.
        /// </summary>
        public AccountLedger GetChild(long pAccountID)
        {
            string selector = string.Format("AccountID = {0}", pAccountID);
            DataAccess da = new DataAccess();
            da.LoadWhereDatabaseTable("ParentLedgerEntryID", this.ledgerEntryID, selector, DatabaseTable.AccountLedger);
            da.CheckSingleRow(string.Format("No child ID =  {0}", this.ledgerEntryID));
            AccountLedger child = new AccountLedger((long)da.ds.Tables[0].Rows[0]["LedgerEntryID"]);
            child.LoadFromDatabase();
            return child;
        }

        /// <summary>
        /// Inserts this entry as a new row through the caller's DataAccess, passing true as the
        /// transaction flag; no insert path runs without it.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(pDa, true, true);
        }
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(pDa, true, false);
        }
        /// <summary>
        /// Reads the row with this ID and copies it into this object through PopulateVariables,
        /// after CheckSingleRow has run with a message naming the ID.
        /// </summary>
        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("LedgerEntryID", this.ledgerEntryID, DatabaseTable.AccountLedger);
            da.CheckSingleRow(string.Format("Viewing transaction details ID =  {0}", this.ledgerEntryID));
            da.PopulateVariables(this);
        }
        /// <summary>
        /// Deletes by ID, passed as a string; this object's fields are left unchanged.
        /// </summary>
        public void DeleteDatabaseTransaction(DataAccess pDa)
        {
            pDa.DeleteSingleRowTransaction("LedgerEntryID", this.ledgerEntryID.ToString(), DatabaseTable.AccountLedger);
        }
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(da, false, false);
        }

        /// <summary>
        /// Builds one column list for both statements, so an insert and an update send the same
        /// fifteen fields. pNewEntry picks INSERT or UPDATE, and pTransaction is passed through
        /// unchanged.
        /// </summary>
        private void writeToDatabase(DataAccess pDa, bool pTransaction, bool pNewEntry)
        {
            SqlStringBuilder ssb;

            if (pNewEntry == true)
            {
                ssb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                ssb = new SqlStringBuilder(eSqlStringType.Update);
            }

            ssb.AddNameValue("LedgerEntryID", this.ledgerEntryID);
            ssb.AddNameValue("ParentLedgerEntryID", this.parentLedgerEntryID);
            ssb.AddNameValue("EnterpriseID", this.enterpriseID);
            ssb.AddNameValue("AccountID", this.accountID);
            ssb.AddNameValue("Amount", this.amount);
            ssb.AddNameValue("CostType", this.costType);
            ssb.AddNameValue("VatPercentage", this.vatPercentage);
            ssb.AddNameValue("ChequeNumber", this.chequeNumber);
            ssb.AddNameValue("IsVoid", this.isVoid);
            ssb.AddNameValue("ItemDate", this.itemDate);
            ssb.AddNameValue("DueDate", this.dueDate);
            ssb.AddNameValue("Description", this.description);
            ssb.AddNameValue("Reconciled", this.reconciled);
            ssb.AddNameValue("Number", this.number);
            ssb.LastNameValue("CreationDate", this.creationDate);        //last so no comma

            string Sql;

            if (pNewEntry == true)
            {
                Sql = string.Format("INSERT INTO [AccountLedger] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
                pDa.InsertRow(Sql, pTransaction);
            }
            else
            {
                // The SET list carries every field, LedgerEntryID included, so an update rewrites
                // the whole row from this object. The ID is quoted: for ID 42 the clause reads
                // WHERE LedgerEntryID = '42'.
                Sql = string.Format("UPDATE [AccountLedger] SET {0} WHERE LedgerEntryID = '{1}'", ssb.SetString, this.ledgerEntryID);
                pDa.UpdateTable(Sql, pTransaction, true);
            }
        }
    }
}
