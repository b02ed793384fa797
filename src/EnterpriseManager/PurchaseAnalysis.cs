/*
 * Maps one row of the PurchaseAnalysis table, keyed by PurchaseAnalysisID and grouped by
 * EnterpriseID, onto an object holding a name and an official number. Reads return a DataRow or
 * DataSet, or fill this object's fields via LoadFromDatabase. Inserts and updates share
 * writeToDatabase, which sends the same four columns either way. Each public database method opens
 * its own DataAccess except AddToDatabaseTransaction, which uses the caller's.
 */
using DatabaseInteraction;
using IDManagement;
using System;
using System.Data;

namespace EnterpriseManager
{
    public class PurchaseAnalysis
    {

        private Int64 enterpriseID;
        private Int64 purchaseAnalysisID;
        private string name;
        private string officialNumber;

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
        public Int64 PurchaseAnalysisID
        {
            get
            {
                return purchaseAnalysisID;
            }
            set
            {
                purchaseAnalysisID = value;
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
        public string OfficialNumber
        {
            get
            {
                return officialNumber;
            }
            set
            {
                officialNumber = value;
            }
        }
        public PurchaseAnalysis()
        {

        }
        /// <summary>
        /// Identifies an existing row; name and officialNumber stay unset until LoadFromDatabase or
        /// SetValues fills them.
        /// </summary>
        public PurchaseAnalysis(Int64 pEnterpriseID, Int64 pPurchaseAnalysisID)
        {

            enterpriseID = pEnterpriseID;
            purchaseAnalysisID = pPurchaseAnalysisID;
         
        }
        /// <summary>
        /// Takes the ID from an IDManager keyed by "PurchaseAnalysisID", assigned through the
        /// property, which has the same effect as writing the field.
        /// </summary>
        public PurchaseAnalysis(Int64 pEnterpriseID)
        {

            enterpriseID = pEnterpriseID;
            IDManager nextIDNumber = new IDManager("PurchaseAnalysisID");
            PurchaseAnalysisID = nextIDNumber.CurrentID;

        }

        public void SetValues(string pName, string pOfficialNumber)
        {
            name = pName;
            officialNumber = pOfficialNumber;
        }

        /// <summary>
        /// Keyed on the argument, not the field, so it serves an instance made with the empty
        /// constructor; Rows[0] is read only after the check named with that ID.
        /// </summary>
        public DataRow ViewByID(Int64 pPurchaseAnalysisID)
        {

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("PurchaseAnalysisID", pPurchaseAnalysisID, "PurchaseAnalysis");

            da.CheckSingleRow(string.Format("Viewing Purchase Analysis with ID {0}", pPurchaseAnalysisID));
            DataTable dt = da.ds.Tables[0];
            return dt.Rows[0];

        }
        /// <summary>
        /// Same lookup keyed on this object's purchaseAnalysisID.
        /// </summary>
        public DataRow View()
        {

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("PurchaseAnalysisID", purchaseAnalysisID, "PurchaseAnalysis");

            da.CheckSingleRow(string.Format("Viewing Purchase Analysis with ID {0}", purchaseAnalysisID));
            DataTable dt = da.ds.Tables[0];
            return dt.Rows[0];

        }

        /// <summary>
        /// Adds the placeholder row with PurchaseAnalysisID 0 and Name "Please select" directly to
        /// the listing, so every call returns it as the last row, with OfficialNumber and
        /// EnterpriseID left unset.
        /// </summary>
        public DataSet ListAll(Int64 pEnterpriseID)
        {

            DataAccess da = new DataAccess();

            da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "PurchaseAnalysis");
            DataTable dt = da.ds.Tables[0];
            DataRow dr = dt.NewRow();
            dr["PurchaseAnalysisID"] = 0;
            dr["Name"] = "Please select";
            dt.Rows.Add(dr);
            return da.ds;

        }


        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// Inserts through the caller's DataAccess with the transaction flag set, letting this
        /// insert share that instance with the caller's other writes.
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
        /// EnterpriseID, PurchaseAnalysisID and OfficialNumber are added first and Name closes the
        /// list through LastNameValue; Columns and Values make the INSERT, SetString the UPDATE.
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
            ssBuilder.AddNameValue("PurchaseAnalysisID", purchaseAnalysisID);
            ssBuilder.AddNameValue("OfficialNumber", officialNumber);
            ssBuilder.LastNameValue("Name", name);
            

            string sql;

            if (pNewEntry)
            {
                sql = string.Format("INSERT INTO [PurchaseAnalysis] ({0}) VALUES ({1})", ssBuilder.Columns, ssBuilder.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                // The WHERE clause uses the current ID, which the SET list also writes back, so an
                // update never moves the row to another key.
                sql = string.Format("UPDATE [PurchaseAnalysis] SET {0} WHERE PurchaseAnalysisID = '{1}'", ssBuilder.SetString, PurchaseAnalysisID);
                pDa.UpdateTable(sql, pTransaction, true);
            }

        }

        /// <summary>
        /// Requires purchaseAnalysisID set first, e.g. via the two-argument constructor; the
        /// single-row check runs before PopulateVariables is given this object.
        /// </summary>
        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("PurchaseAnalysisID", purchaseAnalysisID, "PurchaseAnalysis");

            da.CheckSingleRow(string.Format("Viewing Purchase analysis with ID {0}", purchaseAnalysisID));
            da.PopulateVariables(this);
        }

    }
}
