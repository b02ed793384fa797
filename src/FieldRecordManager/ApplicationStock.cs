/*
 * Keeps one application stock record in memory and moves it to and from the ApplicationStock
 * table. An instance is built in one of three ways: filled from a row by its ApplicationStockID,
 * created fresh with an ID from IDManager, or loaded with a check that the row belongs to a given
 * enterprise. SetValues fills the editable fields before AddToDatabase or UpdateDatabase writes
 * them. Decrement reloads the row, subtracts the amount applied to a field and writes the row
 * back. Every write goes through writeToDatabase, which sends all columns as one insert or update,
 * either on its own DataAccess or on one the caller passes in for a transaction.
 */
using System;
using DatabaseInteraction;
using Utilities;
using IDManagement;

namespace FieldRecordManager
{

    public class ApplicationStock
    {
        #region class variables, called ApplicationStockVariables in the database
        //instantiate by passing the primary key ApplicationStockId
        private long applicationStockID;
        private long enterpriseID;
        private string name;
        private string supplier;
        private string transporter;
        private string batchNumber;
        /// <summary>
        /// Holds an eApplicationType value cast to int; the new-record constructor sets it, and
        /// Decrement checks it against Slurry before it looks at units.
        /// </summary>
        private int type;
        private double n;
        private double na;
        private double nH4;
        private double m;
        private double s;
        private double p;
        private double k;
        private double cost;
        private double quantityPurchased;
        private double quantityRemaining;
        private double percentDM;
        /// <summary>
        /// Holds an eApplicationStockUnitType value cast to int by SetValues; Decrement chooses its
        /// fluid or dry formula from it.
        /// </summary>
        private int units;
        //unit is %, t, kg, m3, l
        private DateTime dateOfPurchase;
        private DateTime dateAdded;
        private DateTime lastUpdated;
        private string notes;
        private int sprayType;
        #endregion

        #region Properties, to provide external read write access
        public long ApplicationStockID
        {
            get { return applicationStockID; }
            set { applicationStockID = value; }
        }

        public long EnterpriseID
        {
            get { return enterpriseID; }
            set { enterpriseID = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }


        public string Supplier
        {
            get { return supplier; }
            set { supplier = value; }
        }


        public string Transporter
        {
            get { return transporter; }
            set { transporter = value; }
        }


        public string BatchNumber
        {
            get { return batchNumber; }
            set { batchNumber = value; }
        }


        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }
        
        public int SprayType
        {
            get { return sprayType; }
            set { sprayType = value; }
        }

        public double PercentDM
        {
            get { return percentDM; }
            set { percentDM = value; }
        }

        public double N
        {
            get { return n; }
            set { n = value; }
        }

        public double Na
        {
            get { return na; }
            set { na = value; }
        }

        public double P
        {
            get { return p; }
            set { p = value; }
        }

        public double K
        {
            get { return k; }
            set { k = value; }
        }


        public double NH4
        {
            get { return nH4; }
            set { nH4 = value; }
        }

        public double M
        {
            get { return m; }
            set { m = value; }
        }

        public double S
        {
            get { return s; }
            set { s = value; }
        }

        public double Cost
        {
            get { return cost; }
            set { cost = value; }
        }

        public double QuantityPurchased
        {
            get { return quantityPurchased; }
            set { quantityPurchased = value; }
        }

        public double QuantityRemaining
        {
            get { return quantityRemaining; }
            set { quantityRemaining = value; }
        }


        public int Units
        {
            get { return units; }
            set { units = value; }
        }

        /// <summary>
        /// Reads and writes the stockRemaining field declared below the properties; it is 1 while
        /// the item is in stock and 0 once MarkAsFinished has run.
        /// </summary>
        public int StockRemaining
        {
            get { return stockRemaining; }
            set { stockRemaining = value; }
        }

        public DateTime LastUpdated
        {
            get { return lastUpdated; }
            set { lastUpdated = value; }
        }

        public DateTime DateAdded
        {
            get { return dateAdded; }
            set { dateAdded = value; }
        }


        public DateTime DateOfPurchase
        {
            get { return dateOfPurchase; }
            set { dateOfPurchase = value; }
        }
        #endregion

        //newly added entries will have stock remaining = 1, marking as finished sets it to 0
        private int stockRemaining = 1;

        /// <summary>
        /// Instantiate the class by passing the principal key, ApplicationStockId, to the database. Loads directly from the database
        /// </summary>
        /// <param Application StockId="long pApplication StockId"></param>
        public ApplicationStock(long pApplicationStocKID)
        {
            // The key must be set before loadFromDatabase, which selects by applicationStockID; if
            // no row matches, every other field keeps its default value.
            applicationStockID = pApplicationStocKID;
            loadFromDatabase();
        }

        /// <summary>
        /// Leaves every field at its default, with ID 0 and stockRemaining 1, for a caller that
        /// fills the properties itself.
        /// </summary>
        public ApplicationStock()
        { 
        }
        
        public ApplicationStock(long pEnterpriseID, eApplicationType pType)
        {
            enterpriseID = pEnterpriseID;
            // Takes a new key from IDManager for a record not yet in the table; lastUpdated stays
            // at its default until SetValues runs.
            IDManager idm = new IDManager("ApplicationStockID");
            applicationStockID = idm.CurrentID;
            dateAdded = DateTime.Now;
            type = (int)pType;
        }

        public ApplicationStock(long pApplicationStocKID, long pEnterpriseID)
        {
            // Loads first so the stored EnterpriseID can be compared with the one the caller
            // claims.
            applicationStockID = pApplicationStocKID;
            loadFromDatabase();
            if (enterpriseID != pEnterpriseID)
            {
                string message = string.
                    Format("EnterpriseIDs {0} does not match {1}", enterpriseID, pEnterpriseID);
                System.Exception exc = new System.UnauthorizedAccessException(message);
                // The mismatch is logged whenever the IDs differ, including when no row was found.
                ErrorLog elog = new ErrorLog(exc, message);
                // enterpriseID is still 0 when no row matched, so a missing record gets no
                // exception and the caller sees an empty object; only a row stored under another
                // nonzero enterprise throws.
                if (enterpriseID != 0)
                {
                    //a record belonging to another enterprise was loaded - do not hand it out
                    throw exc;
                }
            }
        }

        /// <summary>
        /// Used to decrement from the stock on the field calendar decrement page.
        /// </summary>
        /// <param Application StockId="pApplication StockId"></param>
        /// <param Quantity Applied="pQuantityApplied"></param>
        public void Decrement(long pApplicationStockID, double pQuantityApplied, int pUnitsApplied, long pInternalFieldID)
        {
            // Replaces the key and reloads, so the subtraction starts from the stored quantity;
            // any unsaved changes already on this instance are lost.
            applicationStockID = pApplicationStockID;
            loadFromDatabase();
            // Field.GetSize converts the field's area into acres or hectares to match the rate
            // unit passed in.
            Field field = new Field();
            // Slurry is checked on type first, so a slurry item uses this branch whatever its
            // units are; the amount removed is area times rate, e.g. 10 acres at 2 per acre
            // removes 20.
            if (type == (int)eApplicationType.Slurry)
            {
                if (pUnitsApplied == (int)eApplicationRateUnitType.FLUIDGALLONSPERACRE)
                {

                    double totalAcres = field.GetSize(pInternalFieldID, eSizeUnitType.Acres);
                    quantityRemaining = quantityRemaining - (totalAcres * pQuantityApplied);
                }
                else
                {
                    double totalHectares = field.GetSize(pInternalFieldID, eSizeUnitType.Hectares);
                    quantityRemaining = quantityRemaining - (totalHectares * pQuantityApplied);
                }
            }
            else if (units == (int)eApplicationStockUnitType.FLUID)
            {
                if (pUnitsApplied == (int)eApplicationRateUnitType.FLUIDGALLONSPERACRE)
                {
                    double totalAcres = field.GetSize(pInternalFieldID, eSizeUnitType.Acres);
                    // A zero N leaves the quantity unchanged instead of dividing by zero; with 10
                    // acres, a rate of 40 and N of 2, the amount removed is 10 × (40 / 2 / 20) =
                    // 10.
                    if (N != 0)
                    {
                        quantityRemaining = quantityRemaining - (totalAcres * (pQuantityApplied / N / 20));
                    }
                }
                else if (pUnitsApplied == (int)eApplicationRateUnitType.KGPERACRE)
                {
                    double totalAcres = field.GetSize(pInternalFieldID, eSizeUnitType.Acres);
                    // Example: 10 acres at 40 kg per acre removes 400 / 20 = 20.
                    quantityRemaining = quantityRemaining - (totalAcres * pQuantityApplied) / 20;   //stock is stored at 1/20th of the value
                }
                else
                {
                    double totalHectares = field.GetSize(pInternalFieldID, eSizeUnitType.Hectares);
                    // Any other rate unit is taken per hectare; 5 hectares at 200 removes 5 × 200
                    // / 1000 = 1.
                    quantityRemaining = quantityRemaining - (totalHectares * pQuantityApplied) / 1000;   //stock stored at 1/1000th of value
                }
            }

            else if (units == (int)eFertiliserUnitType.DRY)
            {
                // Dry stock subtracts area times rate with no scaling; 4 acres at 0.5 tonnes per
                // acre removes 2.
                if (pUnitsApplied == (int)eApplicationRateUnitType.TONNESPERACRE)
                {
                    double totalAcres = field.GetSize(pInternalFieldID, eSizeUnitType.Acres);
                    quantityRemaining = quantityRemaining - (totalAcres * pQuantityApplied);

                }
                else
                {
                    double totalHectares = field.GetSize(pInternalFieldID, eSizeUnitType.Hectares);
                    quantityRemaining = quantityRemaining - (totalHectares * pQuantityApplied);
                }
            }

            // The row is written back even when no branch matched and the quantity did not change;
            // nothing stops quantityRemaining from going below zero.
            UpdateDatabase();
        }


        /// <summary>
        /// Marks the application stock item as finished - removes from fertiliser stock page
        /// </summary>
        public void MarkAsFinished()
        {
            // This only changes the field; the record stays unchanged in the table until one of
            // the update methods writes StockRemaining.
            stockRemaining = 0;
        }
        
        /// <summary>
        /// Deletes an item from stock, only used in the fertliser stock page.
        /// </summary>
        public void DeleteFromDatabaseTransaction(DataAccess pDa)
        {
            // Removes the rows for this ApplicationStockID through the caller's DataAccess, so the
            // change follows that transaction's commit or rollback.
            pDa.ClearDatabaseTableTransaction("ApplicationStockID", applicationStockID, "ApplicationStock");
        }



        #region Setters

        /// <summary>
        /// Fills the editable columns and stamps lastUpdated; the ID, enterprise, type, dateAdded
        /// and stockRemaining are left as they were.
        /// </summary>
        public void SetValues(string pName, string pBatchNumber, double pQuantityPurchased, double pQuantityRemaining, eApplicationStockUnitType pUnits, string pNotes, DateTime pDateOfPurchase, double pCost, double pN, double pK, double pP, string pTransporter, double pNH4, double pM, double pS, double pNa, string pSupplier, double pPercentDM, int pSprayType)
        {
            name = pName;
            batchNumber = pBatchNumber;
            n = pN;
            p = pP;
            k = pK;
            nH4 = pNH4;
            m = pM;
            na = pNa;
            s = pS;
            cost = pCost;
            quantityPurchased = pQuantityPurchased;
            quantityRemaining = pQuantityRemaining;
            transporter = pTransporter;
            units = (int)pUnits;
            dateOfPurchase = pDateOfPurchase;
            lastUpdated = DateTime.Now;
            name = pName;
            supplier = pSupplier;
            notes = pNotes;
            percentDM = pPercentDM;
            sprayType = pSprayType;
        }

        #endregion

        //methods to write the class to the database
        #region database methods

        /// <summary>
        /// Writes a new entry to the database of for a transaction. set it to update using the function arguments. Note transaction should already be initialised with the transaction concept.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Inserts using the DataAccess the caller owns; the true flag tells InsertRow to run
            // on the caller's transaction.
            writeToDatabase(true, pDa, true);
        }
        
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }
        
        /// <summary>
        /// Uses its own DataAccess with the transaction flag off, so the insert does not join any
        /// other work.
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }
        
        /// <summary>
        /// The update finds its row by applicationStockID, so that field must hold the key of a row
        /// that already exists.
        /// </summary>
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }
        
        /// <summary>
        /// The same name/value list builds both statements: for an insert it gives the column and
        /// value lists, and for an update it gives the SET clause.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder sqlstr;

            if (pNewEntry) { sqlstr = new SqlStringBuilder(eSqlStringType.Insert); }
            else { sqlstr = new SqlStringBuilder(eSqlStringType.Update); }

            // The key is also sent in the update's SET list, so it is rewritten with its own
            // value.
            sqlstr.AddNameValue("ApplicationStockID", applicationStockID);
            sqlstr.AddNameValue("EnterpriseID", enterpriseID);
            sqlstr.AddNameValue("Name", name); 
            sqlstr.AddNameValue("BatchNumber", batchNumber);
            sqlstr.AddNameValue("Type", type);
            sqlstr.AddNameValue("N", n);
            sqlstr.AddNameValue("Na", na);
            sqlstr.AddNameValue("P", p);
            sqlstr.AddNameValue("K", k);
            sqlstr.AddNameValue("NH4", NH4);
            sqlstr.AddNameValue("M", M);
            sqlstr.AddNameValue("S", S);
            sqlstr.AddNameValue("PercentDM", percentDM);
            sqlstr.AddNameValue("Supplier", supplier);
            sqlstr.AddNameValue("SprayType", sprayType); 
            sqlstr.AddNameValue("Transporter", transporter); 
            sqlstr.AddNameValue("StockRemaining", stockRemaining); 
            sqlstr.AddNameValue("Cost", cost);
            sqlstr.AddNameValue("QuantityPurchased", quantityPurchased);
            sqlstr.AddNameValue("QuantityRemaining", quantityRemaining);
            sqlstr.AddNameValue("Units", units);
            sqlstr.AddNameValue("DateOfPurchase", dateOfPurchase);
            sqlstr.AddNameValue("DateAdded", dateAdded);
            sqlstr.AddNameValue("LastUpdated", lastUpdated);
            // Notes goes through LastNameValue as the final pair; any new column should be added
            // above it with AddNameValue.
            sqlstr.LastNameValue("Notes", notes);

            if (pNewEntry) //insert into rather update
            {
                //build string for executed a SQL insert
                string sql = String.Format("INSERT INTO [ApplicationStock] ({0}) VALUES ({1})", sqlstr.Columns, sqlstr.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                string sql = string.Format("UPDATE [ApplicationStock] SET {0} WHERE ApplicationStockID = '{1}'",
                sqlstr.SetString, applicationStockID);

                // The WHERE clause takes its key from applicationStockID, so an update changes
                // only the row this instance was loaded or created with.
                pDa.UpdateTable(sql, pTransaction, true);
            }

        }
        
        /// <summary>
        /// loads the class from the database. Used from the viewing and editing page loads
        /// </summary>
        private void loadFromDatabase()
        {
            // Uses its own DataAccess, so loading never joins a caller's transaction.
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("ApplicationStockID", applicationStockID, "ApplicationStock");

            //execute the select query - single row only should be returned
            if (da.ds.Tables[0].Rows.Count == 0) { return; } //no rows found - page load needs to check this

            //check for a single row being returned
            da.CheckSingleRow(string.Format("Viewing Application Stock for {0}", applicationStockID));

            //populate the class based on the query results.
            da.PopulateVariables(this);
        }
        #endregion
    }
}
