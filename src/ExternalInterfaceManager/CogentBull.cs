using System;

namespace ExternalInterfaceManager
{
    public class CogentBull
    {
        /// <summary>
        /// Item number in the nomination list that the bull entry was taken from
        /// </summary>
        private string cogentItemNo;
        /// <summary>
        /// Batch number
        /// </summary>
        private string batchNo;
        /// <summary>
        /// Bull name as sent
        /// </summary>
        private string name;
        /// <summary>
        /// ai code.
        /// </summary>
        private string aiCode;
        /// <summary>
        /// Herd book number
        /// </summary>
        private string herdBookNumber;
        /// <summary>
        /// Date the entry was placed in the database
        /// </summary>
        private DateTime dateAdded;

        /// <summary>
        /// Initializes a new instance of the <see cref="CogentBull"/> class.
        /// </summary>
        public CogentBull()
        {
        }

        /// <summary>
        /// Finds the bull.
        /// </summary>
        /// <param name="pAiCode">The p ai code.</param>
        /// <param name="pBatchNo">The p batch no.</param>
        /// <param name="pHerdBookNumber">The p herd book number.</param>
        /// <param name="pName">Name of the p.</param>
        /// <returns></returns>
        public bool FindBull(string pAiCode, string pBatchNo, out string pHerdBookNumber, out string pName)
        {
            bool found = false;
            pHerdBookNumber = "";
            pName = "";

            string filter = string.Format("BatchNo = '{0}'", escapeSql(pBatchNo));

            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("AiCode", pAiCode, "CogentBull", filter);

            if (da.ds.Tables[0].Rows.Count > 0)
            {
                pHerdBookNumber = da.ds.Tables[0].Rows[0]["HerdBookNumber"].ToString().Trim();
                pName = da.ds.Tables[0].Rows[0]["Name"].ToString().Trim();

                found = true;
            }

            return found;
        }

        /// <summary>
        /// Adds the bull if does not exist.
        /// </summary>
        /// <param name="pCogentItemNo">The p cogent item no.</param>
        /// <param name="pBatchNo">The p batch no.</param>
        /// <param name="pName">Name of the p.</param>
        /// <param name="pAiCode">The p ai code.</param>
        /// <param name="pHerdBookNumber">The p herd book number.</param>
        public bool AddBullIfDoesNotExist(string pCogentItemNo, string pBatchNo, string pName, string pAiCode, string pHerdBookNumber)
        {
            // return true means that an entry was found, false means that the details were loaded
            bool fail = false;

            // Get bull details

            string filter = string.Format("BatchNo = '{0}'", escapeSql(pBatchNo));

            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("Name", pName, "CogentBull", filter);

            if (da.ds.Tables[0].Rows.Count > 0)
            {
                da.CheckSingleRow("Multiple entries for batch/name " + pBatchNo + "/" + pName);
                fail = true;
            }
            else
            {
                // Load entry details
                this.dateAdded = DateTime.Now;
                this.cogentItemNo = pCogentItemNo;
                this.batchNo = pBatchNo;
                this.name = pName;
                this.aiCode = pAiCode;
                this.herdBookNumber = pHerdBookNumber;
            }

            return fail;
        }

        /// <summary>
        /// Adds to database.
        /// </summary>
        public void AddToDatabase()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// Adds to database transaction.
        /// </summary>
        /// <param name="pDa">The p da.</param>
        public void AddToDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }
        /// <summary>
        /// Updates the database transaction.
        /// </summary>
        /// <param name="pDa">The p da.</param>
        public void UpdateDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }

        /// <summary>
        /// Writes to database.
        /// </summary>
        /// <param name="pNewEntry">if set to <c>true</c> [p new entry].</param>
        /// <param name="pDa">The p da.</param>
        /// <param name="pTransaction">if set to <c>true</c> [p transaction].</param>
        private void writeToDatabase(bool pNewEntry, DatabaseInteraction.DataAccess pDa, bool pTransaction)
        {
            DatabaseInteraction.SqlStringBuilder sb;
            if (pNewEntry)
                sb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);
            else
                sb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update);

            sb.AddNameValue("DateAdded", this.dateAdded);
            sb.AddNameValue("CogentItemNo", this.cogentItemNo);
            sb.AddNameValue("BatchNo", this.batchNo);
            sb.AddNameValue("Name", this.name);
            sb.AddNameValue("AiCode", this.aiCode);
            sb.LastNameValue("HerdBookNumber", this.herdBookNumber);

            if (pNewEntry)
            {
                string sql = string.Format("INSERT INTO [CogentBull] ({0}) VALUES ({1})", sb.Columns, sb.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                string sql = string.Format("UPDATE [CogentBull] SET {0} WHERE Name = '{1}' and BatchNo = '{2}'", sb.SetString,
                    escapeSql(this.name), escapeSql(this.batchNo));
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can be used inside a quoted SQL literal.
        /// </summary>
        private static string escapeSql(string pValue)
        {
            return pValue == null ? null : pValue.Replace("'", "''");
        }
    }
}
