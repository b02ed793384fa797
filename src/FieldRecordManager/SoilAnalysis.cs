using System;
using DatabaseInteraction;
using Utilities;
using IDManagement;


namespace FieldRecordManager
{
    public class SoilAnalysis
    {
        #region class variables, called SoilAnalysisVariables in the database
        //instantiate by passing the primary key Id
        private long internalFieldID;
        private long soilAnalysisID;
        private DateTime dateOfTest;
        private DateTime dateAdded;
        private DateTime lastUpdated;
        private string notes;
        private string analysedBy;
        private int daysRelevant;
        private double phosphateContent;
        private double phosphateIndex;
        private double potassiumContent;
        private double potassiumIndex;
        private double magnesiumContent;
        private double magnesiumIndex;
        private double sulphurContent;
        private double sulphurIndex;
        private double pH;
        #endregion

        #region properties, to provide external read write access
        public long InternalFieldID
        {
            get { return internalFieldID; }
            set { internalFieldID = value; }
        }

        public long SoilAnalysisID
        {
            get { return soilAnalysisID; }
            set { soilAnalysisID = value; }
        }

        public DateTime DateOfTest
        {
            get { return dateOfTest; }
            set { dateOfTest = value; }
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


        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public string AnalysedBy
        {
            get { return analysedBy; }
            set { analysedBy = value; }
        }

        public int DaysRelevant
        {
            get { return daysRelevant; }
            set { daysRelevant = value; }
        }

        public double PhosphateContent
        {
            get { return phosphateContent; }
            set { phosphateContent = value; }
        }

        public double PhosphateIndex
        {
            get { return phosphateIndex; }
            set { phosphateIndex = value; }
        }

        public double PotassiumContent
        {
            get { return potassiumContent; }
            set { potassiumContent = value; }
        }

        public double PotassiumIndex
        {
            get { return potassiumIndex; }
            set { potassiumIndex = value; }
        }

        public double MagnesiumContent
        {
            get { return magnesiumContent; }
            set { magnesiumContent = value; }
        }

        public double MagnesiumIndex
        {
            get { return magnesiumIndex; }
            set { magnesiumIndex = value; }
        }

        public double SulphurContent
        {
            get { return sulphurContent; }
            set { sulphurContent = value; }
        }

        public double SulphurIndex
        {
            get { return sulphurIndex; }
            set { sulphurIndex = value; }
        }

        public double PH
        {
            get { return pH; }
            set { pH = value; }
        }
        #endregion



        /// <summary>
        /// Instantiate the class by passing the principal key, SoilAnalysisId, to the database. Loads directly from the database
        /// </summary>
        /// <param Id="long pId"></param>
        public SoilAnalysis(long pInternalFieldID, long pSoilAnalysisID)
        {
            soilAnalysisID = pSoilAnalysisID;
            LoadFromDatabase();
            if (internalFieldID != pInternalFieldID)
            {
                string message = string.
                    Format("Field IDs {0} does not match {1}", internalFieldID, pInternalFieldID);
                System.Exception exc = new System.UnauthorizedAccessException(message);
                ErrorLog elog = new ErrorLog(exc, message);
                if (internalFieldID != 0)
                {
                    //a record belonging to another field was loaded - do not hand it out
                    throw exc;
                }
            }
        }

        /// <summary>
        /// Instantiate a new soil analysis using the internal field id. Only load the values that are known.
        /// </summary>
        /// <param name="pInternalFieldID"></param>
        public SoilAnalysis(long pInternalFieldID, DateTime pDateOfTest)
        {
            internalFieldID = pInternalFieldID;
            dateAdded = DateTime.Now;
            dateOfTest = pDateOfTest;
            IDManager idm = new IDManager("SoilAnalysisID");
            soilAnalysisID = idm.CurrentID;
        }



        #region Setters -
        /// <summary>
        /// Sets the values that are passed in from the Edit field form
        /// </summary>
        /// <param class variables="  //sets the variables from the class using function arguments"> Used in the edit code. </param>
        public void SetValues(string pAnalysedBy, double pPhosphateContent, double pPhosphateIndex, double pPotassiumContent, double pPotassiumIndex,
        double pMagnesiumContent, double pMagnesiumIndex, double pSulphurContent, double pSulphurIndex, string pNotes, double pPH, int pDaysRelevant)
        {
            analysedBy = pAnalysedBy;
            daysRelevant = pDaysRelevant;
            notes = pNotes;
            lastUpdated = DateTime.Now;
            phosphateContent = pPhosphateContent;
            phosphateIndex = pPhosphateIndex;
            potassiumContent = pPotassiumContent;
            potassiumIndex = pPotassiumIndex;
            magnesiumContent = pMagnesiumContent;
            magnesiumIndex = pMagnesiumIndex;
            sulphurContent = pSulphurContent;
            sulphurIndex = pSulphurIndex;
            pH = pPH;
        }

        #endregion


        //methods to write the class to the database
        #region database methods

        /// <summary>
        /// Writes a new entry to the database of for a transaction. set it to update using the function arguments. Note transaction should already be initialised with the transaction concept.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }
        
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }
        
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }
        
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }
        
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder sqlstr;

            if (pNewEntry) { sqlstr = new SqlStringBuilder(eSqlStringType.Insert); }
            else { sqlstr = new SqlStringBuilder(eSqlStringType.Update); }


            sqlstr.AddNameValue("InternalFieldID", internalFieldID);
            sqlstr.AddNameValue("DateAdded", dateAdded);
            sqlstr.AddNameValue("LastUpdated", lastUpdated);
            sqlstr.AddNameValue("DateOfTest", dateOfTest);
            sqlstr.AddNameValue("Notes", notes);
            sqlstr.AddNameValue("AnalysedBy", analysedBy);
            sqlstr.AddNameValue("DaysRelevant", daysRelevant);
            sqlstr.AddNameValue("PhosphateContent", phosphateContent);
            sqlstr.AddNameValue("PhosphateIndex", phosphateIndex);
            sqlstr.AddNameValue("PotassiumContent", potassiumContent);
            sqlstr.AddNameValue("PotassiumIndex", potassiumIndex);
            sqlstr.AddNameValue("MagnesiumContent", magnesiumContent);
            sqlstr.AddNameValue("MagnesiumIndex", magnesiumIndex);
            sqlstr.AddNameValue("SulphurContent", sulphurContent);
            sqlstr.AddNameValue("SulphurIndex", sulphurIndex);
            sqlstr.AddNameValue("SoilAnalysisID", soilAnalysisID);
            sqlstr.LastNameValue("PH", pH);
            if (pNewEntry) //insert into rather update
            {
                //build string for executed a SQL insert
                string sql = String.Format("INSERT INTO [SoilAnalysis] ({0}) VALUES ({1})", sqlstr.Columns, sqlstr.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                string sql = string.Format("UPDATE [SoilAnalysis] SET {0} WHERE SoilAnalysisID = '{1}'",
                sqlstr.SetString, soilAnalysisID);

                pDa.UpdateTable(sql, pTransaction, true);
            }

        }
        
        /// <summary>
        /// loads the class from the database. Used from the viewing and editing page loads
        /// </summary>
        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("SoilAnalysisID", SoilAnalysisID, "SoilAnalysis");

            //execute the select query - single row only should be returned
            if (da.ds.Tables[0].Rows.Count == 0) { return; } //no rows found - page load needs to check this

            //check for a single row being returned
            da.CheckSingleRow(string.Format("Viewing Soil Analysis info for {0}", SoilAnalysisID));

            //populate the class based on the query results.
            da.PopulateVariables(this);
        }
        
        
        /// <summary>
        /// Used to delete a soil analysis
        /// </summary>
        public void DeleteFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            DeleteFromDatabaseTransaction(da);
            da.CommitTransaction();
        }
        
        public void DeleteFromDatabaseTransaction(DataAccess pDa)
        {
            pDa.ClearDatabaseTableTransaction("SoilAnalysisID", soilAnalysisID, "SoilAnalysis");

            CropRecommendation c = new CropRecommendation(soilAnalysisID);
            c.DeleteFromDatabaseTransaction(pDa);
        }
        #endregion
       
    }
}
