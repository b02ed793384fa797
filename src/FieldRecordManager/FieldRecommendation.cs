using System;
using DatabaseInteraction;
using Utilities;


namespace FieldRecordManager
{
    public class FieldRecommendation
    {
        #region member variables called FieldRecommendationVariables in database
        //instantiate by passing the keys SoilAnalysisID and HarvestYear
        private long soilAnalysisID;
        private int harvestYear;
        private double lime;
        private int units;
        private double sulphur;
        private double magnesium;
        private int recommendationPeriodDays;
        private DateTime lastUpdated;
        #endregion

        #region properties, to provide external read write access
        public long SoilAnalysisID
        {
            get { return soilAnalysisID; }
            set { soilAnalysisID = value; }
        }

        public double Lime
        {
            get { return lime; }
            set { lime = value; }
        }

        public int Units
        {
            get { return units; }
            set { units = value; }
        }

        public int HarvestYear
        {
            get { return harvestYear; }
            set { harvestYear = value; }
        }

        public double Sulphur
        {
            get { return sulphur; }
            set { sulphur = value; }
        }

        public double Magnesium
        {
            get { return magnesium; }
            set { magnesium = value; }
        }

        public DateTime LastUpdated
        {
            get { return lastUpdated; }
            set { lastUpdated = value; }
        }
        #endregion


        /// <summary>
        /// Instantiate the class. Only load the values that are known. SoilAnalysisid and HarvestYear are required.
        /// </summary>
        /// <param name="pSoilAnalysisID"></param>
        /// <param name="pHarvestYear"></param>
        public FieldRecommendation(long pSoilAnalysisID, int pHarvestYear)
        {
            SoilAnalysisID = pSoilAnalysisID;
            harvestYear = pHarvestYear;
        }



        #region Setters

        public void SetValues(double pLime, double pSulphur, double pMagnesium, eFertiliserUnitType pUnits, int pRecommendationPeriodDays)
        {
            lime = pLime;
            sulphur = pSulphur;
            magnesium = pMagnesium;
            units = (int)pUnits;
            lastUpdated = DateTime.Now;
            recommendationPeriodDays = pRecommendationPeriodDays;
        }

        #endregion



        #region database methods

        /// <summary>
        /// Writes a new entry to the database of for a transaction. set it to update using the function arguments. Note transaction should already be initialised with the transaction concept.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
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

            sqlstr.AddNameValue("SoilAnalysisID", soilAnalysisID);
            sqlstr.AddNameValue("HarvestYear", harvestYear);
            sqlstr.AddNameValue("Lime", lime);
            sqlstr.AddNameValue("Units", units);
            sqlstr.AddNameValue("Sulphur", sulphur);
            sqlstr.AddNameValue("LastUpdated", lastUpdated);
            sqlstr.AddNameValue("Magnesium", magnesium);
            sqlstr.LastNameValue("RecommendationPeriodDays", recommendationPeriodDays);
            
            if (pNewEntry) //insert into rather update
            {
                //build string for executed a SQL insert
                string sql = String.Format("INSERT INTO [FieldRecommendation] ({0}) VALUES ({1})", sqlstr.Columns, sqlstr.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                string sql = string.Format("UPDATE [FieldRecommendation] SET {0} WHERE SoilAnalysisID = '{1}'  AND HarvestYear = '{2}'",
                sqlstr.SetString, soilAnalysisID, harvestYear);

                pDa.UpdateTable(sql, pTransaction, true);
            }

        }

        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();
            string additionalcompare = string.Format("AND HarvestYear = '{0}'", harvestYear);
            da.LoadDatabaseTable("SoilAnalysisID", SoilAnalysisID, additionalcompare, "FieldRecommendation");

            //execute the select query - single row only should be returned
            if (da.ds.Tables[0].Rows.Count == 0) { return; } //no rows found - page load needs to check this

            //check for a single row being returned
            da.CheckSingleRow(string.Format("Viewing Field Recommendation info for {0}", soilAnalysisID));

            //populate the class based on the query results.
            da.PopulateVariables(this);
        }
        #endregion
    }
}
