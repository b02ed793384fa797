/*
 * Reads and writes per-enterprise carcass price rows, each keyed by enterprise, grade, fat class,
 * species and the date from which the row applies. Lookups load matching rows through DataAccess,
 * sort them by ValidFromDate descending and take the first Price, returning 0.0 when nothing
 * matches. A base price and a maximum payable weight are stored as rows with reserved grade/fat
 * class pairs, 0/0 and 0/1. GetCurrentPrice adds the base price to a grade price and records the
 * sum in CalculationString. The six-argument constructor fills every stored field and flags
 * whether that exact row already exists, ahead of an insert or update.
 */
using System;
using System.Data;
using Utilities;
using DatabaseInteraction;
using AnimalManager;

namespace EnterpriseManager
{
    public class CarcassPricing
    {
        /// <summary>
        /// Set by every constructor. Lookups filter on it and log an error when it is 0, but they
        /// still run the query.
        /// </summary>
        private long enterpriseID;
        private int   grade; // ENUM
        private int   fatClass; // ENUM
        /// <summary>
        /// Stays 0 with the one-argument constructor. Every lookup filters on it, so a species with
        /// no rows makes prices come back as 0.0.
        /// </summary>
        private int species;
        private double price;
        private DateTime validFromDate;
        
        /// <summary>
        /// Only the six-argument constructor sets this: it becomes true when a row with the same
        /// key fields is found, and stays false otherwise.
        /// </summary>
        public bool DoesExist;

        public string CalculationString; //for use during JSON enterpise calculations

        public CarcassPricing(long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
            species = 0;
        }

        public CarcassPricing(long pEnterpriseID, int pSpecies)
        {
            enterpriseID = pEnterpriseID;
            species = pSpecies;
        }

        public CarcassPricing(long pEnterpriseID, int pGrade, int pFatClass, double pPrice, DateTime pFromDate, int pSpecies)
        {
            enterpriseID = pEnterpriseID;
            grade = pGrade;
            fatClass = pFatClass;
            price = pPrice;
            species = pSpecies;
            validFromDate = pFromDate;

            // The date is written with SystemConstants.CULTURE, which is the same text form the
            // update's WHERE clause uses, so both compare the date the same way.
            String lSearchString = String.Format("Grade = {0} and FatClass = {1} and ValidFromDate = '{2}' and Species = {3}", pGrade, pFatClass, validFromDate.ToString(SystemConstants.CULTURE), species);

            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("EnterpriseID", enterpriseID, lSearchString, "CarcassPricing");

            if (lDa.ds.Tables[0].Rows.Count > 0)
            {
                // More than one matching row is passed to CheckSingleRow with a message that names
                // the enterprise.
                lDa.CheckSingleRow("Multiple pricings for ent ID " + enterpriseID);
                DoesExist = true;
            }
        }

        /// <summary>
        /// Base price over period of contract
        /// </summary>
        public double GetBasePrice()
        {
        
            return GetRecentPrice("0", "0"); // Base price is always flat rate.

        }

        public double GetMaxWeight()
        {
            return GetRecentPrice("0", "1"); // Max weight is defined as a grade '0' and a fat class '1'
        }

        /// <summary>
        /// Returns the maximum weight in force on pDate rather than the latest one; see GetPrice
        /// for how that row is chosen.
        /// </summary>
        public double GetMaxWeight(DateTime pDate)
        {
            return GetPrice("0", "1", pDate);
        }

        public double GetBasePriceDate(out DateTime pValidFromDate)
        {
            double lRetValue = 0.0;
            // new DateTime(0) is tick zero, that is DateTime.MinValue, and callers get it when no
            // base row exists.
            pValidFromDate = new DateTime(0);

            //  get most recent BASE price - this will be the one with latest valid date for grade 0
            String lSearchString = String.Format("Grade = 0 and FatClass = 0 and Species={0}", species);
            // Logs the problem but does not stop, so the query below then runs with enterprise 0.
            if (enterpriseID == 0)
            {
                ErrorLog lErr = new ErrorLog(new Exception(), "EnterpriseID not set");
            }


            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("EnterpriseID", enterpriseID, lSearchString, "CarcassPricing");

            DataView lView = new DataView(lDa.ds.Tables[0]);
            lView.Sort = "ValidFromDate desc";

            if (lView.Count > 0)
            {
                // These are unboxing casts: Price must be stored as a double and ValidFromDate as
                // a DateTime, or they throw InvalidCastException.
                lRetValue = (double)lView[0]["Price"];
                pValidFromDate = (DateTime)lView[0]["ValidFromDate"];
            }

            return lRetValue;
        }

        public double GetRecentPrice(String pGrade, String pFatClass)
        {
            double lRetValue = 0.0;

            // Enum.Parse accepts either a member name or a numeric string, so "0" yields 0 even if
            // no member has that value, and an unknown name throws ArgumentException. The parsed
            // value goes into the filter as an integer.
            String lSearchString = String.Format("Grade = {0} and FatClass = {1} and Species = {2}", (int)Enum.Parse(typeof(eBeefGradeType), pGrade), (int)Enum.Parse(typeof(eBeefFatClassType), pFatClass), species);
            if (enterpriseID == 0)
            {
                ErrorLog lErr = new ErrorLog(new Exception(), "EnterpriseID not set");
            }

            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("EnterpriseID", enterpriseID, lSearchString, "CarcassPricing");

            DataView lView = new DataView(lDa.ds.Tables[0]);
            // The descending sort puts the row with the latest ValidFromDate first. Since there is
            // no date filter here, that row may start in the future.
            lView.Sort = "ValidFromDate desc";

            if (lView.Count > 0)
            {
                lRetValue = (double)lView[0]["Price"];
            }

            return lRetValue;
        }

        public double GetPrice(string pGrade, string pFatClass, DateTime pDate)
        {
            double lRetValue = 0.0;

            // Unlike GetRecentPrice, rows starting after pDate are excluded, so the first row
            // after sorting is the one in force on pDate. Example: rows from day A at 2.0 and from
            // day B at 2.5, with pDate between A and B, give 2.0.
            String lSearchString = String.Format("Grade = {0} and FatClass = {1} and Species = {2} and ValidFromDate <= '{3}'", 
                (int)Enum.Parse(typeof(eBeefGradeType), pGrade), 
                (int)Enum.Parse(typeof(eBeefFatClassType), pFatClass),
                species,
                pDate.ToString(SystemConstants.CULTURE));

            if (enterpriseID == 0)
            {
                ErrorLog lErr = new ErrorLog(new Exception(), "EnterpriseID not set");
            }

            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("EnterpriseID", enterpriseID, lSearchString, "CarcassPricing");

            DataView lView = new DataView(lDa.ds.Tables[0]);
            lView.Sort = "ValidFromDate desc";

            if (lView.Count > 0)
            {
                lRetValue = (double)lView[0]["Price"];
            }

            return lRetValue;
        }

        /// <summary>
        /// Return the total current price i.e. the base price + the price for the relevant animal grade & fat class
        /// </summary>
        public double GetCurrentPrice(String pGrade, String pFatClass)
        {   
            double lPrice;
            double lBase = GetBasePrice();
            double lCurrent = GetRecentPrice(pGrade, pFatClass);

            double lMaxWeight = 0.0;

            // Example: a base of 3.5 and a grade price of 0.2 return 3.7 and set CalculationString
            // to "3.5+0.2".
            lPrice = lBase + lCurrent;    //base and price over period of contract
            CalculationString = String.Format("{0}+{1}", lBase, lCurrent);

            //  add max wt to the string, so we can show it in the interfaces.
            lMaxWeight = GetMaxWeight();
            // A missing max weight row returns 0.0, so the suffix is left off. When present, max
            // weight is only appended to the text and is never added to lPrice.
            if (lMaxWeight > 0.0)
            {
                CalculationString += " Max Payable Weight=" + lMaxWeight;
            }

            
            return lPrice;
        }

        public void AddToDatabase()
        {
            DataAccess lDa = new DataAccess();
            // Uses a fresh DataAccess with the transaction flag off. The Transaction variants
            // reuse the caller's DataAccess, so several writes can share its transaction.
            writeToDatabase(true, lDa, false);
        }

        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }

        public void UpdateDatabase()
        {
            DataAccess lDa = new DataAccess();
            writeToDatabase(false, lDa, false);
        }

        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }

        private void writeToDatabase(Boolean pNewEntry, DataAccess pDa, Boolean pTransaction)
        {
            SqlStringBuilder lSql;

            if (pNewEntry) lSql = new SqlStringBuilder(eSqlStringType.Insert);
            else lSql = new SqlStringBuilder(eSqlStringType.Update);

            // All six fields are written in both modes, and LastNameValue ends the list with
            // Price.
            lSql.AddNameValue("EnterpriseID", enterpriseID);
            lSql.AddNameValue("Grade", grade);
            lSql.AddNameValue("FatClass", fatClass);
            lSql.AddNameValue("Species", species);
            lSql.AddNameValue("ValidFromDate", validFromDate);
            lSql.LastNameValue("Price", price);

            if (pNewEntry)
            {
                string lQuery = string.Format("INSERT INTO [CarcassPricing] ({0}) VALUES ({1})", lSql.Columns, lSql.Values);
                pDa.InsertRow(lQuery, pTransaction);
            }
            else
            {
                // The WHERE clause uses the same key values that SET writes, so an update can only
                // change Price. A changed grade, date or other key field makes the update match a
                // different row or none.
                string lQuery = string.Format("UPDATE [CarcassPricing] SET {0} WHERE EnterpriseID = '{1}' and ValidFromDate = '{2}' and Grade={3} and FatClass={4} and Species={5}", lSql.SetString, enterpriseID, validFromDate.ToString(SystemConstants.CULTURE), grade, fatClass, species);
                pDa.UpdateTable(lQuery, pTransaction, true);
            }
        }
    }
}
