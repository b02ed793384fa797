/*
 * Maps one row of the BuyerAnalysis table, keyed by BuyerAnalysisID and grouped by EnterpriseID,
 * onto an object holding a name and a default cost. Reads either return raw DataRow or DataSet
 * objects or, through LoadFromDatabase, fill this object's fields from the row matching
 * buyerAnalysisID. Inserts and updates both go through writeToDatabase, so buyerAnalysisID must be
 * set before any update or load. Each public database method opens its own DataAccess except
 * AddToDatabaseTransaction, which writes through the caller's.
 */
using DatabaseInteraction;
using IDManagement;
using System;
using System.Data;

namespace EnterpriseManager
{
    public class BuyerAnalysis
    {

        private Int64 enterpriseID;
        private Int64 buyerAnalysisID;
        private string name;
        private double defaultCost;

        public Int64 EnterpriseID
        {
            get
            {
                return enterpriseID;
            }
            set
            {
                enterpriseID = value;
            }
        }
        public Int64 BuyerAnalysisID
        {
            get
            {
                return buyerAnalysisID;
            }
            set
            {
                buyerAnalysisID = value;
            }
        }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public double DefaultCost
        {
            get
            {
                return defaultCost;
            }
            set
            {
                defaultCost = value;
            }
        }
        public BuyerAnalysis()
        {

        }
        /// <summary>
        /// Identifies an existing row; name and defaultCost stay unset until LoadFromDatabase or
        /// SetValues fills them.
        /// </summary>
        public BuyerAnalysis(Int64 pEnterpriseID, Int64 pBuyerAnalysisID)
        {

            enterpriseID = pEnterpriseID;
            buyerAnalysisID = pBuyerAnalysisID;

        }
        /// <summary>
        /// Takes the new record's ID from an IDManager keyed by "BuyerAnalysisID"; name and
        /// defaultCost stay null and 0 until SetValues is called.
        /// </summary>
        public BuyerAnalysis(Int64 pEnterpriseID)
        {

            enterpriseID = pEnterpriseID;
            IDManager nextIDNumber = new IDManager("BuyerAnalysisID");
            buyerAnalysisID = nextIDNumber.CurrentID;

        }

        public void SetValues(string pName, double pDefaultCost)
        {
            name = pName;
            defaultCost = pDefaultCost;
        }

        /// <summary>
        /// Loads by the given ID rather than this object's buyerAnalysisID, so it works on an
        /// instance made with the empty constructor; Rows[0] is read only after CheckSingleRow has
        /// run with a message naming that ID.
        /// </summary>
        public DataRow ViewByID(Int64 pBuyerAnalysisID)
        {

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("BuyerAnalysisID", pBuyerAnalysisID, "BuyerAnalysis");

            da.CheckSingleRow(string.Format("Viewing Buyer Analysis with ID {0}", pBuyerAnalysisID));
            DataTable dt = da.ds.Tables[0];
            return dt.Rows[0];

        }
        /// <summary>
        /// Same lookup as ViewByID but keyed on the current buyerAnalysisID field.
        /// </summary>
        public DataRow View()
        {

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("BuyerAnalysisID", buyerAnalysisID, "BuyerAnalysis");

            da.CheckSingleRow(string.Format("Viewing Buyer Analysis with ID {0}", buyerAnalysisID));
            DataTable dt = da.ds.Tables[0];
            return dt.Rows[0];

        }

        /// <summary>
        /// Loads every BuyerAnalysis row for the enterprise and adds the NameDefaultCost display
        /// column before returning the whole DataSet.
        /// </summary>
        public DataSet ListAll(Int64 pEnterpriseID)
        {

            DataAccess da = new DataAccess();

            da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "BuyerAnalysis");
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return da.ds;

        }

        /// <summary>
        /// Appends a row with BuyerAnalysisID 0 and Name "Please select" after ListAll has
        /// formatted the table, so that row's NameDefaultCost and DefaultCost stay unset; Rows.Add
        /// puts it at the end of the table.
        /// </summary>
        public DataSet ListAllWithSelect(Int64 pEnterpriseID)
        {

            DataSet ds = this.ListAll(pEnterpriseID);

           
            DataTable dt = ds.Tables[0];
            DataRow dr = dt.NewRow();
            dr["BuyerAnalysisID"] = 0;
            dr["Name"] = "Please select";
            dt.Rows.Add(dr);
           
            return ds;

        }



        /// <summary>
        /// Adds a NameDefaultCost column and fills it for each row with the trimmed name followed
        /// by the cost to two decimals, e.g. Name "Feed A  " and DefaultCost 12.5 give "Feed
        /// A(12.50)". The cast needs each DefaultCost value to be a boxed double, and the column
        /// can only be added once per table, so this runs on a freshly loaded one.
        /// </summary>
        private void formatForDisplay(ref DataTable dt)
        {

            dt.Columns.Add("NameDefaultCost", typeof(string));

            for (int i = 0; i < dt.Rows.Count; i++)
            {

                dt.Rows[i]["NameDefaultCost"] = string.Format("{0}({1:f2})", dt.Rows[i]["Name"].ToString().Trim(), (double)dt.Rows[i]["DefaultCost"]);

            }

        }

        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// Inserts through the caller's DataAccess with the transaction flag set, so this insert
        /// can share that instance with the caller's other writes.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {

            writeToDatabase(true, pDa, true);
           
        }

        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);

        }

        /// <summary>
        /// Both branches add EnterpriseID, BuyerAnalysisID and DefaultCost, then close with Name
        /// through LastNameValue; the builder's Columns and Values feed the INSERT, its SetString
        /// the UPDATE.
        /// </summary>
        private void writeToDatabase(Boolean pNewEntry, DataAccess pDa, Boolean pTransaction)
        {

            SqlStringBuilder ssBuilder;
            if (pNewEntry)
            {
                ssBuilder = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                ssBuilder = new SqlStringBuilder(eSqlStringType.Update);
            }

            ssBuilder.AddNameValue("EnterpriseID", enterpriseID);
            ssBuilder.AddNameValue("BuyerAnalysisID", buyerAnalysisID);
            ssBuilder.AddNameValue("DefaultCost", defaultCost);
            ssBuilder.LastNameValue("Name", name);


            string sql;

            if (pNewEntry)
            {
                sql = string.Format("INSERT INTO [BuyerAnalysis] ({0}) VALUES ({1})", ssBuilder.Columns, ssBuilder.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                // The WHERE clause matches the current buyerAnalysisID, and the SET list writes
                // that same value back, so an update never changes the key.
                sql = string.Format("UPDATE [BuyerAnalysis] SET {0} WHERE BuyerAnalysisID = '{1}'", ssBuilder.SetString, buyerAnalysisID);
                pDa.UpdateTable(sql, pTransaction, true);
            }

        }

        /// <summary>
        /// Needs buyerAnalysisID set first, e.g. by the two-argument constructor; after the
        /// single-row check, PopulateVariables is handed this object to fill.
        /// </summary>
        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("BuyerAnalysisID", buyerAnalysisID, "BuyerAnalysis");

            da.CheckSingleRow(string.Format("Viewing buyer analysis with ID {0}", buyerAnalysisID));
            da.PopulateVariables(this);
        }

    }
}
