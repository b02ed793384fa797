/*
 * Holds one allocated cost record and moves it between memory and the AllocatedCost table. An
 * instance is either built from an existing ID, which loads its fields at once, or created empty
 * with an ID taken from an ID manager, then filled through one of three SetValues overloads and
 * saved with an add call. Every save goes through writeToDatabase, which builds its column list
 * from all fields, so inserts and updates carry the same columns. The Transaction variants use a
 * DataAccess passed in by the caller, so several writes can share one transaction.
 */
using System;
using System.Web;
using System.Data;

namespace EnterpriseManager
{
    public class AllocatedCost
    {
        private long allocatedCostID;

        private DateTime date;

        /// <summary>
        /// Holds the eAllocationType value as an int, cast in SetValues, so it can be written
        /// straight to the table.
        /// </summary>
        private int allocationEntityType;

        private int costType;

        private long allocationEntityID;

        private double amount;

        private string costSupplier;

        private string invoiceNumber;

        /// <summary>
        /// Holds an eAllocationAmountUnit value as an int; formatForDisplay casts it back to get
        /// the enum name.
        /// </summary>
        private int amountUnit;

        private int group;

        private int stockType;

        private long stockEntityID;
        /// <summary>
        /// Only the second SetValues overload sets this, but writeToDatabase always writes it, so
        /// the other paths save 0 on a new instance.
        /// </summary>
        private long enterpriseID;

        public int StockType
        {
            get { return stockType; }
            set { stockType = value; }
        }

        public long StockEntityID
        {
            get { return stockEntityID; }
            set { stockEntityID = value; }
        }
        public long AllocatedCostID { get => allocatedCostID; set => allocatedCostID = value; }
        public long AllocationEntityID { get => allocationEntityID; set => allocationEntityID = value; }
        public int AllocationEntityType { get => allocationEntityType; set => allocationEntityType = value; }
        public int CostType { get => costType; set => costType = value; }
        public int Group { get => group; set => group = value; }
        public int AmountUnit { get => amountUnit; set => amountUnit = value; }
        public double Amount { get => amount; set => amount = value; }
        public string CostSupplier { get => costSupplier; set => costSupplier = value; }
        public string InvoiceNumber { get => invoiceNumber; set => invoiceNumber = value; }
        public DateTime Date { get => date; set => date = value; }

        /// <summary>
        /// The ID is assigned before loading because loadFromDatabase looks the row up by
        /// allocatedCostID.
        /// </summary>
        public AllocatedCost(long pAllocatedCostID)
        {
            this.allocatedCostID = pAllocatedCostID;
            loadFromDatabase();
        }

        /// <summary>
        /// Takes its ID from the ID manager's CurrentID for "AllocatedCostID", so no table row
        /// exists until AddToDatabase runs.
        /// </summary>
        public AllocatedCost()
        {
            IDManagement.IDManager id = new IDManagement.IDManager("AllocatedCostID");
            this.allocatedCostID = id.CurrentID;
        }

        /// <summary>
        /// Sets supplier, invoice, unit and group, but leaves the stock and enterprise fields at
        /// their current values, which are 0 on a new instance.
        /// </summary>
        public void SetValues(long pallocationEntityID, eAllocationType pAllocationType, DateTime pDate, double pAmount, int pCostType, string pSupplier, string pInvoiceNumber, eAllocationAmountUnit pAmountUnit, int pGroup)
        {
            this.date = pDate;
            this.costType = pCostType;
            this.amount = pAmount;
            this.costSupplier = pSupplier;
            this.invoiceNumber = pInvoiceNumber;
            this.allocationEntityType = (int)pAllocationType;
            this.allocationEntityID = pallocationEntityID;
            this.amountUnit = (int)pAmountUnit;
            this.group = pGroup;
        }

        /// <summary>
        /// Leaves supplier, invoice, group and stock fields as they are, and resets amountUnit to 0
        /// instead of taking a unit.
        /// </summary>
        public void SetValues(long pallocationEntityID, eAllocationType pAllocationType, DateTime pDate, double pAmount, int pCostType, long pEnterpriseID)
        {
            this.date = pDate;
            this.costType = pCostType;
            this.amount = pAmount;
            this.allocationEntityType = (int)pAllocationType;
            this.allocationEntityID = pallocationEntityID;
            this.enterpriseID = pEnterpriseID;
            this.amountUnit = 0;

        }

        /// <summary>
        /// Sets no cost type, supplier or invoice, so those keep their earlier values when the
        /// record is saved.
        /// </summary>
        public void SetValues(long pallocationEntityID, eAllocationType pAllocationType, DateTime pDate, double pAmount, long pStockEntityID, eStockType pStockType,int pGroup)
        {
            this.date = pDate;
            this.amount = pAmount;
            this.allocationEntityType = (int)pAllocationType;
            this.allocationEntityID = pallocationEntityID;
            this.stockEntityID = pStockEntityID;
            this.stockType = (int)pStockType;
            this.group = pGroup;

        }

        /// <summary>
        /// Needs int-typed CostType and AmountUnit columns, because the (int) unboxing casts throw
        /// on any other column type.
        /// </summary>
        private void formatForDisplay(ref DataTable dt)
        {
            dt.Columns.Add("CostTypeText", typeof(string));
            dt.Columns.Add("AmountUnitText", typeof(string));

            IDManagement.ListManager lm = new IDManagement.ListManager("CostTypes");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int cost = (int)dt.Rows[i]["CostType"];

                // A cost type of 0 gets no lookup, so CostTypeText stays empty for that row.
                if (cost != 0)
                {
                    dt.Rows[i]["CostTypeText"] = lm.GetName(cost.ToString());
                }

                // Shows the enum member name, for example 0 becomes that enum's first-defined name
                // if 0 is defined, or "0" if not.
                dt.Rows[i]["AmountUnitText"] = ((eAllocationAmountUnit)dt.Rows[i]["AmountUnit"]).ToString();


            }
        }

        public void AddToDatabase()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();

            writeToDatabase(true, da, false);
        }

        public void AddToDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }

        public void DeleteFromDatabase()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            // Deletes by ID only; the object's fields stay as they were.
            da.DeleteSingleRow("AllocatedCostID", this.allocatedCostID.ToString(), "AllocatedCost");
        }

        public void UpdateDatabase()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();

            writeToDatabase(false, da, false);
        }

        public void UpdateDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }

        /// <summary>
        /// pNewEntry picks INSERT or UPDATE, and pTransaction is passed on to DataAccess unchanged.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DatabaseInteraction.DataAccess pDa, bool pTransaction)
        {
            DatabaseInteraction.SqlStringBuilder sql;

            if (pNewEntry == true)
            {
                sql = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);
            }
            else
            {
                sql = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update);
            }

            sql.AddNameValue("AllocatedCostID", this.allocatedCostID);
            sql.AddNameValue("Date", this.date);
            sql.AddNameValue("AllocationEntityType", this.allocationEntityType);
            sql.AddNameValue("CostType", this.costType);
            sql.AddNameValue("AllocationEntityID", this.allocationEntityID);
            sql.AddNameValue("CostSupplier", this.costSupplier);
            sql.AddNameValue("InvoiceNumber", this.invoiceNumber);
            sql.AddNameValue("StockEntityID", this.stockEntityID);
            sql.AddNameValue("StockType", this.stockType);
            sql.AddNameValue("AmountUnit", this.amountUnit);
            sql.AddNameValue("EnterpriseID", this.enterpriseID);
            // Group is bracketed because GROUP is a reserved SQL keyword.
            sql.AddNameValue("[Group]", this.group);
            // Amount goes in through LastNameValue rather than AddNameValue, so new columns belong
            // above this call.
            sql.LastNameValue("Amount", this.amount);

            string mySql;

            if (pNewEntry == true)
            {
                mySql = string.Format("INSERT INTO [AllocatedCost] ({0}) VALUES ({1})", sql.Columns, sql.Values);
                pDa.InsertRow(mySql, pTransaction);
            }
            else
            {
                // The SET list also contains AllocatedCostID, which is rewritten with the same
                // value used in the WHERE clause.
                mySql = string.Format("UPDATE [AllocatedCost] SET {0} WHERE AllocatedCostID = '{1}'", sql.SetString, this.allocatedCostID);
                pDa.UpdateTable(mySql, pTransaction, true);
            }
        }

        private void loadFromDatabase()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();

            // Loads the row whose AllocatedCostID matches, checks it is a single row with a
            // message naming the ID, then copies it into this object's fields.
            da.LoadDatabaseTable("AllocatedCostID", this.allocatedCostID, "AllocatedCost");
            da.CheckSingleRow(string.Format("Viewing allocated Cost with ID {0}", this.allocatedCostID));

            da.PopulateVariables(this);
        }
    }
}
