using System;
using DatabaseInteraction;
using Utilities;

namespace FieldRecordManager
{
    /// <summary>
    /// This class represents the CropRecommendation table in the database
    /// </summary>
    public class CropRecommendation
    {
        #region member variables called CropRecommendationVariables in database
        //instantiate by passing the primary keys soilAnalysisID, harvestYear and cropType
        private long soilAnalysisID;
        private int cropType;
        private int harvestYear;
        private double n;
        private int units;
        private double p;
        private double mg;
        private double lime;
        private double sulphur;
        private double k;
        private string product;
        private string slurryApp;
        private DateTime lastUpdated;
        public bool EntryExists = false;
        #endregion

        #region properties, to provide external read write access
        public long SoilAnalysisID
        {
            get { return soilAnalysisID; }
            set { soilAnalysisID = value; }
        }

        public double N
        {
            get { return n; }
            set { n = value; }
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

        public int CropType
        {
            get { return cropType; }
            set { cropType = value; }
        }

        public double P
        {
            get { return p; }
            set { p = value; }
        }

        public double Mg
        {
            get { return mg; }
            set { mg = value; }
        }

        public string Product
        {
            get { return product; }
            set { product = value; }
        }

        public string SlurryApp
        {
            get { return slurryApp; }
            set { slurryApp = value; }
        }

        public double Lime
        {
            get { return lime; }
            set { lime = value; }
        }

        public double Sulphur
        {
            get { return sulphur; }
            set { sulphur = value; }
        }

        public double K
        {
            get { return k; }
            set { k = value; }
        }

        public DateTime LastUpdated
        {
            get { return lastUpdated; }
            set { lastUpdated = value; }
        }
        #endregion


        /// <summary>
        /// Instantiate the class by passing SoilAnalysisId, HarvestYear and Croptype to the database. This is called from the field record page
        /// </summary>
        /// <param Field Id="long SoilAnalysisId"></param>
        /// <param Harvest Year="int HarvestYear"></param>
        /// <param Crop Type="int CropType"></param>
        public CropRecommendation(long pSoilAnalysisID, int pHarvestYear, int pCropType)
        {
            SoilAnalysisID = pSoilAnalysisID;
            harvestYear = pHarvestYear;
            cropType = pCropType;
            loadFromDatabase();
        }


        /// <summary>
        /// Instantiate the class with the soil analysis id only, without loading from the database
        /// </summary>
        /// <param Field Id="long SoilAnalysisId"></param>
        public CropRecommendation(long pSoilAnalysisID)
        {
            SoilAnalysisID = pSoilAnalysisID;
        }



        #region Setters
        
        /// <summary>
        /// Used to set the class variables for adding or editing a record
        /// </summary>
        /// <param FieldCrop Object="Passed in from the Edit form. If values change"></param>

        public void SetValues(double pN, double pP, double pK,
                               eFertiliserUnitType pUnits, double pMg, double pLime, double pSulphur,
                               string pProduct, string pSlurryApp)
          {
            n = pN;
              p = pP;
              k = pK;
            mg = pMg;
            sulphur = pSulphur;
            lime = pLime;
              units = (int)pUnits;
            product = pProduct;
            slurryApp = pSlurryApp;
            lastUpdated = DateTime.Now;
        }

        #endregion



        #region database methods

        /// <summary>
        /// Used for new entries in the CropRecommendation table as part of a transaction.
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
            sqlstr.AddNameValue("HarvestYear", harvestYear );
            sqlstr.AddNameValue("N", n);
            sqlstr.AddNameValue("Units", units);
            sqlstr.AddNameValue("Sulphur", sulphur);
            sqlstr.AddNameValue("Lime", lime);
            sqlstr.AddNameValue("Mg", mg);
            sqlstr.AddNameValue("P", p);
            sqlstr.AddNameValue("SlurryApp", slurryApp);
            sqlstr.AddNameValue("Product", product);
            sqlstr.AddNameValue("LastUpdated", lastUpdated);
            sqlstr.AddNameValue("K", k);
            sqlstr.LastNameValue("CropType", cropType);
                

            if (pNewEntry) //insert into rather update
            {
                //build string for executed a SQL insert
                string sql = String.Format("INSERT INTO [CropRecommendation] ({0}) VALUES ({1})", sqlstr.Columns, sqlstr.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                string sql = string.Format("UPDATE [CropRecommendation] SET {0} WHERE SoilAnalysisID = '{1}' AND HarvestYear = '{2}' and CropType = '{3}'",
                sqlstr.SetString, soilAnalysisID, harvestYear, cropType);

                pDa.UpdateTable(sql, pTransaction, true);
            }

        }
        
        /// <summary>
        /// Loads up the class based on the principal key 
        /// </summary>
        private void loadFromDatabase()
        {
            DataAccess da = new DataAccess();

            string additionalcompare = string.Format("HarvestYear = '{0}' and CropType = '{1}'",
                      harvestYear, cropType);
            da.LoadDatabaseTable("SoilAnalysisID", soilAnalysisID, additionalcompare, "CropRecommendation");

            //execute the select query - single row only should be returned 
            if (da.ds.Tables[0].Rows.Count == 0) { return; }  //no rows found - page load needs to check this

            EntryExists = true;
            //check for a single row being returned 
            da.CheckSingleRow(string.Format("Viewing Crop Recommendation info for {0}", soilAnalysisID));

            //populate the class based on the query results.
            da.PopulateVariables(this);

        }
        #endregion



        /// <summary>
        /// Deletes recommendations from the database. Called from the delete soil analysis code.
        /// </summary>
        /// <param da="pDa"></param>
        public void DeleteFromDatabaseTransaction(DataAccess pDa)
        {
            pDa.ClearDatabaseTableTransaction("SoilAnalysisID", soilAnalysisID, "CropRecommendation");
        }

       

        public void DeleteFromDatabase()
        {
            string additionalcompare = string.Format("HarvestYear = '{0}' and CropType = '{1}'",
                          harvestYear, cropType);

            DataAccess da = new DataAccess();
            da.ClearDatabaseTable("SoilAnalysisID", soilAnalysisID, "CropRecommendation", additionalcompare);
        }


    }
}
