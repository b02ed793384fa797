namespace ExternalInterfaceManager
{
    public class JerseySAFamilyTree
    {
        /// <summary>
        /// Unique identifier of animal
        /// </summary>
        private long internalAnimalID;
        private string s;
        private string ss;
        private string sd;
        private string sss;
        private string ssd;
        private string sds;
        private string sdd;
        private string d;
        private string ds;
        private string dd;
        private string dds;
        private string ddd;
        private string dsd;
        private string dss;

        /// <summary>
        /// Initializes a new instance of the <see cref="JerseySAFamilyTree"/> class.
        /// Sets all class variables
        /// </summary>
        /// <param name="pInternalAnimalID">The p internal animal ID.</param>
        /// <param name="pSire">The p sire.</param>
        /// <param name="pPgs">The p PGS.</param>
        /// <param name="pPgd">The p PGD.</param>
        /// <param name="pPgss">The p PGSS.</param>
        /// <param name="pPgsd">The p PGSD.</param>
        /// <param name="pPgds">The p PGDS.</param>
        /// <param name="pPgdd">The p PGDD.</param>
        /// <param name="pDam">The p dam.</param>
        /// <param name="pMgs">The p MGS.</param>
        /// <param name="pMgd">The p MGD.</param>
        /// <param name="pMgds">The p MGDS.</param>
        /// <param name="pMgdd">The p MGDD.</param>
        /// <param name="pMgsd">The p MGSD.</param>
        /// <param name="pMgss">The p MGSS.</param>
        public JerseySAFamilyTree(long pInternalAnimalID, string pSire, string pPgs, string pPgd, string pPgss, string pPgsd,
            string pPgds, string pPgdd, string pDam, string pMgs, string pMgd, string pMgds, string pMgdd, string pMgsd, string pMgss)
        {
            internalAnimalID = pInternalAnimalID;
            s = pSire;
            ss = pPgs;
            sd = pPgd;
            sss = pPgss;
            ssd = pPgsd;
            sds = pPgds;
            sdd = pPgdd;
            d = pDam;
            ds = pMgs;
            dd = pMgd;
            dds = pMgds;
            ddd = pMgdd;
            dsd = pMgsd;
            dss = pMgss;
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


            sb.AddNameValue("InternalAnimalID", internalAnimalID);
            sb.AddNameValue("S", s);
            sb.AddNameValue("Ss", ss);
            sb.AddNameValue("Sd", sd);
            sb.AddNameValue("Sss", sss);
            sb.AddNameValue("Ssd", ssd);
            sb.AddNameValue("Sds", sds);
            sb.AddNameValue("Sdd", sdd);
            sb.AddNameValue("D", d);
            sb.AddNameValue("Ds", ds);
            sb.AddNameValue("Dd", dd);
            sb.AddNameValue("Dds", dds);
            sb.AddNameValue("Ddd", ddd);
            sb.AddNameValue("Dsd", dsd);
            sb.LastNameValue("Dss", dss);

            if (pNewEntry)
            {
                string sql = string.Format("INSERT INTO [JerseySAFamilyTree] ({0}) VALUES ({1})", sb.Columns, sb.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                string sql = string.Format("UPDATE [JerseySAFamilyTree] SET {0} WHERE InternalAnimalID = '{1}' ", sb.SetString, this.internalAnimalID);
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }
    }
}
