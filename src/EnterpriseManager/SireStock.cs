using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using DatabaseInteraction;
using IDManagement;
using Utilities;

namespace EnterpriseManager
{
    /// <summary>
    ///  This class handles generics with sire stock(semen table).
    /// </summary>
    public class SireStock
    {
        //Member Variables
        private long enterpriseID;
        private long sireStockID;
        private string prefix;
        private int breed;
        private string nationalID;
        private double quantityPurchased;
        private double quantityRemaining;
        private string srGrade;
        private int serialNo;
        private string herdBookNumber;
        private string name;
        private DateTime purchaseDate;
        private DateTime expiryDate;
        private int notInUse;
        private double cost;
        private string batchNo;
        private string aiCode;
        private int locationCode;
        private int binCode;
        private int classification;
        private string semenText;

        //Check To See Whether Sire Stock Exists
        public bool DoesExist = false;


        /// <summary>
        /// Set the enterprise ID
        /// </summary>
        public long EnterpriseID
        {
            set { enterpriseID = value; }
        }

        /// <summary>
        /// The sire's stock ID.
        /// </summary>
        public long SireStockID
        {
            get { return sireStockID; }
            set { this.sireStockID = value; }
        }

        /// <summary>
        /// The cost of each unit of semen.
        /// </summary>
        public double Cost
        {
            get { return this.cost; }
            set { this.cost = value; }
        }

        /// <summary>
        /// Set the quantity of semen originally purchased.
        /// </summary>
        public double QuantityPurchased
        {
            set { quantityPurchased = value; }
        }

        /// <summary>
        /// Set the quantity of semen remaining in stock.
        /// </summary>
        public double QuantityRemaining
        {
            set { quantityRemaining = value; }
        }

        /// <summary>
        /// Get or set the Prefix of the registration
        /// </summary>
        public string Prefix
        {
            get { return this.prefix; }
            set { this.prefix = value; }
        }

        /// <summary>
        /// Sets the purchase date
        /// </summary>
        public DateTime PurchaseDate
        {
            set { purchaseDate = value; }
        }

        /// <summary>
        /// Set the semen's expiry date.
        /// </summary>
        public DateTime ExpiryDate
        {
            set { expiryDate = value; }
        }

        /// <summary>
        /// get or set the bull's name
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Set the serial number
        /// </summary>
        public int SerialNo
        {
            get { return this.serialNo; }
            set { this.serialNo = value; }
        }


        public int NotInUse
        {
            get { return this.notInUse; }
            set { this.notInUse = value; }
        }

        /// <summary>
        /// Set the semen's for sales grade.
        /// </summary>
        public string SrGrade
        {
            get { return this.srGrade; }
            set { this.srGrade = value; }
        }


        /// <summary>
        /// Get or set the HBN
        /// </summary>
        public string HerdBookNumber
        {
            get { return this.herdBookNumber; }
            set { this.herdBookNumber = value; }
        }

        /// <summary>
        /// Gets or sets the breed of the bull
        /// </summary>
        public int Breed
        {
            get { return this.breed; }
            set { this.breed = value; }
        }

        /// <summary>
        /// Gets or sets the NationalID of the bull
        /// </summary>
        public string NationalID
        {
            get { return this.nationalID; }
            set { this.nationalID = value; }
        }

        public string SemenText
        {
            get { return semenText; }
            set { this.semenText = value; }
        }

        public string BatchNo
        {
            get { return this.batchNo; }
            set { this.batchNo = value; }
        }

        public string AiCode
        {
            get { return this.aiCode; }
            set { this.aiCode = value; }
        }

        public int LocationCode
        {
            get { return this.locationCode; }
            set { this.locationCode = value; }
        }

        public int BinCode
        {
            get { return this.binCode; }
            set { this.binCode = value; }
        }

        public int Classification
        {
            get { return this.classification; }
            set { this.classification = value; }
        }
        /// <summary>
        /// Constructor #1, no parameters.  When this constructor is used, the object should
        /// have its member variables and properties set into place.
        /// </summary>        
        public SireStock()
        {
        }

        /// <summary>
        /// Gets everything from the database based on a SireStockID
        /// </summary>
        /// <param name="pEnterpriseID"></param>
        /// <param name="pSireStockID"></param>
        public SireStock(long pEnterpriseID, long pSireStockID)
        {
            this.enterpriseID = pEnterpriseID;
            this.sireStockID = pSireStockID;
        }

        /// <summary>
        /// Just sets the EnterpriseID
        /// </summary>
        /// <param name="pEnterpriseID"></param>
        public SireStock(long pEnterpriseID)
        {
            this.enterpriseID = pEnterpriseID;
        }

        /// <summary>
        /// Creates a SireStock Object From a HerdBookNumber & Breed
        /// </summary>
        /// <param name="pHerdBookNumber">Matches database field name</param>
        /// <param name="pBreed">Matches database field name</param>
        public SireStock(long pEnterpriseID, string pHerdBookNumber, int pBreed)
        {
            // The herd book number has its quotes doubled; breed is an int and needs no escaping.
            // When several rows match, only the first is used.
            string lWhere = string.Format("HerdBookNumber = '{0}' AND Breed = '{1}'", escapeQuotes(pHerdBookNumber), pBreed);

            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("EnterpriseID", pEnterpriseID, lWhere, "SireStock");
            DataTable lDtSireStock = lDa.ds.Tables[0];

            // With no match, SireStockID is 0, DoesExist stays false and the other fields keep
            // their defaults.
            if (lDtSireStock.Rows.Count == 0)
            {
                this.sireStockID = (long)0;
                return;
            }

            // The unboxing cast requires SireStockID to be a 64-bit integer column; any other type
            // throws InvalidCastException.
            this.sireStockID = (long)lDtSireStock.Rows[0]["SireStockID"];
            this.herdBookNumber = pHerdBookNumber;
            this.breed = pBreed;
            // Only the lookup constructors set DoesExist; every other constructor leaves it false.
            this.DoesExist = true;
        }

        public SireStock(long pEnterpriseID, string pHerdBookNumber)
        {
            // Breed is not part of the filter here, so it is read from the first matching row
            // instead.
            string lWhere = string.Format("HerdBookNumber = '{0}'", escapeQuotes(pHerdBookNumber));

            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("EnterpriseID", pEnterpriseID, lWhere, "SireStock");
            DataTable lDtSireStock = lDa.ds.Tables[0];

            if (lDtSireStock.Rows.Count == 0)
            {
                this.sireStockID = (long)0;
                return;
            }

            this.sireStockID = (long)lDtSireStock.Rows[0]["SireStockID"];
            this.herdBookNumber = pHerdBookNumber;
            // The Breed column must hold an Int32 for this unboxing cast.
            this.breed = (int)lDtSireStock.Rows[0]["Breed"];
            this.DoesExist = true;
        }


        /// <summary>
        /// Constructor #2, all the parameters are the same as the member variables
        /// and properties of this object.
        /// </summary>
        /// <param name="pPrefix">Matches database field name</param>
        /// <param name="pBreed">Matches database field name</param>
        /// <param name="pNationalID">Matches database field name</param>
        /// <param name="pHerdBookNumber">Matches database field name</param>
        /// <param name="pQuantityPurchased">Matches database field name</param>
        /// <param name="pSrGrade">Matches database field name</param>
        /// <param name="pPurchaseDate">Matches database field name</param>
        /// <param name="pSerialNo">Matches database field name</param>
        /// <param name="pExpiryDate">Matches database field name</param>
        /// <param name="pCost"></param>
        /// <param name="pName">Matches database field name</param>
        public SireStock(long pEnterpriseID,
            string pPrefix, string pBreed,
            string pNationalID, string pHerdBookNumber,
            string pQuantityPurchased, string pSrGrade,
            string pPurchaseDate, string pSerialNo, 
            string pName, string pExpiryDate, double pCost, string psemenName = "", string paiCode = "")
        {
            this.enterpriseID = pEnterpriseID;

            this.prefix = pPrefix;
            ListManager lstMan = new ListManager("TORROVELBreedCodes");
            // int.Parse throws FormatException on an empty or non-numeric breed, and
            // OverflowException outside the Int32 range.
            this.breed = int.Parse(pBreed);


            this.nationalID = pNationalID;

            // A new stock starts with everything purchased still remaining. Both values go through
            // an Int32 conversion, so they are whole numbers even though the fields are double.
            this.quantityPurchased = Conversion.StringToInt32(pQuantityPurchased);
            this.quantityRemaining = Conversion.StringToInt32(pQuantityPurchased);
            this.srGrade = pSrGrade;
            this.serialNo = Conversion.StringToInt32(pSerialNo);
            this.herdBookNumber = pHerdBookNumber;
            this.purchaseDate = Conversion.StringToDate(pPurchaseDate);

            // The ID is taken from IDManager when the object is constructed, before AddToDatabase
            // writes the row.
            IDManager ID = new IDManager("SireStockID");
            this.sireStockID = ID.CurrentID;

            this.cost = pCost;
            this.name = pName;

            this.semenText = psemenName;
            this.aiCode = paiCode;

            // Only the exact empty string skips parsing. In that case expiryDate stays at
            // DateTime.MinValue, and that value is still written to the database.
            if (pExpiryDate != "")
            {
                this.expiryDate = Conversion.StringToDate(pExpiryDate);
            }

        }

        /// <summary>
        /// Sets the cogent specific values required.
        /// </summary>
        /// <param name="pAiCode"></param>
        /// <param name="pBatchNo"></param>
        /// <param name="pLocationCode"></param>
        /// <param name="pBinCode"></param>
        /// <param name="pClassification"></param>
        public void SetCogentValues(string pAiCode, string pBatchNo, int pLocationCode, int pBinCode, int pClassification)
        {
            this.aiCode = pAiCode;
            this.batchNo = pBatchNo;
            this.locationCode = pLocationCode;
            this.binCode = pBinCode;
            this.classification = pClassification;
        }

        /// <summary>
        /// Returns the sire stock ID for a given name
        /// </summary>
        /// <param name="pName"></param>
        /// <returns></returns>
        public long FindStockID(string pName, out int pCount)
        {
            long stockID = 0;

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID", this.enterpriseID, "SireStock");
            DataView lDv = new DataView(da.ds.Tables[0]);
            // The name is escaped so apostrophes don't end the literal. Wildcards on both sides
            // match anywhere in the name, so "Max" also finds "Maxwell". Filtering runs in memory
            // over every row of the enterprise. pCount lets the caller spot several matches. Only
            // the first row's ID is returned, or 0 when nothing matches.
            lDv.RowFilter = string.Format("name like '%{0}%'", escapeQuotes(pName));

            if (lDv.Count > 0)
            {
                stockID = (long)lDv[0]["SireStockID"];
            }

            pCount = lDv.Count;

            return stockID;

        }


        /// <summary>
        /// For each sire stock of the enterprise, this first looks up LicBulls by exact trimmed
        /// name. If there are no exact hits, it retries with a contains match. An "AB code" is
        /// taken only when a stage returns exactly one row. Only records whose HerdBookNumber is
        /// the literal "UNKNOWN_HBN" are changed. Changed records are collected during the scan and
        /// written after it.
        /// </summary>
        public static void SetHBNs(long pEnterpriseID)
        {
            ArrayList lAlSs = new ArrayList();
            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "SireStock");
            DataTable lDt = lDa.ds.Tables[0];
            for (int k = 0; k < lDt.Rows.Count; k++)
            {
                DataAccess lDaBull = new DataAccess();
                lDaBull.LoadDatabaseTable("Name", lDt.Rows[k]["Name"].ToString().Trim(), "LicBulls");

                string lAbCode = "";
                // Two or more exact matches skip the fallback entirely, leaving the code empty and
                // the record unchanged.
                if (lDaBull.ds.Tables[0].Rows.Count == 1)
                {
                    lAbCode = lDaBull.ds.Tables[0].Rows[0]["AB code"].ToString().Trim();
                }
                else if (lDaBull.ds.Tables[0].Rows.Count == 0)
                {
                    string lLst = string.Format("(Name like '%{0}%')", escapeQuotes(lDt.Rows[k]["Name"].ToString().Trim()));
                    lDaBull.LoadWhereDatabaseTable(lLst, "LicBulls");
                    if (lDaBull.ds.Tables[0].Rows.Count == 1)
                    {
                        lAbCode = lDaBull.ds.Tables[0].Rows[0]["AB code"].ToString().Trim();
                    }
                }

                if (lAbCode != "")
                {
                    SireStock lSs = new SireStock(pEnterpriseID, (long)lDt.Rows[k]["SireStockID"]);
                    // This full load is needed before the update because writeToDatabase writes
                    // every column. An object holding only its ID would overwrite the row's other
                    // columns with default values.
                    lSs.LoadFromDatabase();
                    if (lSs.HerdBookNumber == "UNKNOWN_HBN")
                    {
                        lSs.HerdBookNumber = lAbCode;
                        lAlSs.Add(lSs);
                    }
                }
            }

            DataAccess lDa2 = new DataAccess();
            lDa2.StartTransaction();
            for (int k = 0; k < lAlSs.Count; k++)
            {
                ((SireStock)lAlSs[k]).UpdateDatabase();
            }
            lDa2.CommitTransaction();
        }

        /// <summary>
        /// This returns the database row of information for viewing sire stock....
        /// </summary>
        /// <param name="pSireStockID"></param>
        public DataRow View(long pSireStockID)
        {
            DataAccess da = new DataAccess();

            da.LoadDatabaseTable("SireStockID", pSireStockID, "SireStock");
            da.CheckSingleRow(string.Format("Viewing Sire Stock with ID {0}", pSireStockID));


            DataTable dt = da.ds.Tables[0];
            // formatForDisplay adds its columns to this same table, so the returned row carries
            // them.
            formatForDisplay(ref dt);

            return da.ds.Tables[0].Rows[0];
        }


        /// <summary>
        /// Creates the dataset required for the list page
        /// </summary>
        public DataSet ListAll(long pEnterpriseID)
        {
            // The filter covers the enterprise itself plus each consultant enterprise mapped to
            // it. For example, enterprise 5 mapped to 9 and 12 gives "EnterpriseID = 5 OR
            // EnterpriseID = 9 OR EnterpriseID = 12". The IDs are longs, so they need no quoting.
            string lSelect = "EnterpriseID = " + pEnterpriseID;

            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "ConsultantMapper");
            DataTable lDt = lDa.ds.Tables[0];

            for (int k = 0; k < lDt.Rows.Count; k++)
            {
                lSelect += " OR EnterpriseID = " + (long)lDt.Rows[k]["ConsultantEnterpriseID"];
            }

            DataAccess da = new DataAccess();
            da.LoadWhereDatabaseTable(lSelect, "SireStock");

            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);

            return da.ds;
        }


        /// <summary>
        /// Returns the Semen dataset including an "unknown" entry
        /// </summary>
        /// <param name="pEnterpriseID"></param>
        /// <returns></returns>
        public DataSet ListAllWithOther(long pEnterpriseID)
        {
            DataSet ds = ListAll(pEnterpriseID);

            // The Unknown entry uses ID 0, the same value the lookups give when nothing matches.
            // It is added after formatForDisplay has run, so its display columns stay empty.
            DataRow dr = ds.Tables[0].NewRow();
            dr["SireStockID"] = 0;
            dr["Name"] = "Unknown";

            ds.Tables[0].Rows.Add(dr);

            return ds;
        }
        

        /// <summary>
        /// Lists Animal Sire Stock For A Particular Enterprise, As Well As Cns Sire Stock
        /// </summary>
        /// <param name="pEnterpriseID">Enterprise ID</param>
        public DataSet List(long pEnterpriseID)
        {

            // The parentheses keep NotInUse applying to every enterprise term. Without them,
            // consultant enterprises' rows would be listed whether in use or not. The closing
            // bracket is appended after the loop.
            string lSelect = "NotInUse = '0' and (EnterpriseID = " + pEnterpriseID;

            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "ConsultantMapper");
            DataTable lDt = lDa.ds.Tables[0];

            for (int k = 0; k < lDt.Rows.Count; k++)
            {
                lSelect += " OR EnterpriseID = " + (long)lDt.Rows[k]["ConsultantEnterpriseID"];
            }

            lSelect += ")";

            DataAccess da = new DataAccess();
            da.LoadWhereDatabaseTable(lSelect, "SireStock");

            DataTable dt = da.ds.Tables[0];
            // SireNameSexed is filled before formatForDisplay trims Name, so it keeps any trailing
            // spaces in the stored name. The suffix is added only when SemenText is exactly
            // "Sexed", giving "Bolt(Sexed)".
            da.ds.Tables[0].Columns.Add("SireNameSexed");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (dt.Rows[i]["SemenText"].ToString() == "Sexed")
                    {
                        dt.Rows[i]["SireNameSexed"] = dt.Rows[i]["Name"].ToString() + "(" + dt.Rows[i]["SemenText"].ToString() + ")";
                    }
                    else
                    {
                        dt.Rows[i]["SireNameSexed"] = dt.Rows[i]["Name"].ToString();
                    }
                }
            }
            formatForDisplay(ref dt);

            return da.ds;

        }

        /// <summary>
        /// Add additional columns to a table for display in our site.
        /// </summary>
        /// <param name="dt"></param>
        private void formatForDisplay(ref DataTable dt)
        {
            // Columns.Add throws DuplicateNameException if these columns already exist, so this
            // runs at most once per table.
            dt.Columns.Add("PurchaseDateText", System.Type.GetType("System.String"));
            dt.Columns.Add("BreedText", System.Type.GetType("System.String"));
            dt.Columns.Add("UseText", System.Type.GetType("System.String"));
            dt.Columns.Add("DisplayText", System.Type.GetType("System.String"));

            ListManager lm = new ListManager("TORROVELBreedCodes");

            for (int k = 0; k < dt.Rows.Count; k++)
            {
                string isInUse = "Yes";
                string lBreedId= dt.Rows[k]["Breed"].ToString();

                dt.Rows[k]["BreedText"] =lm.GetName(lBreedId);
                
                // The unboxing cast needs NotInUse to be an Int32 and not DBNull. Any value other
                // than 1 shows "Yes".
                if ((int)dt.Rows[k]["NotInUse"] == 1)
                {
                    isInUse = "No";
                }
                dt.Rows[k]["UseText"] = isInUse;

                dt.Rows[k]["Name"] = dt.Rows[k]["Name"].ToString().Trim();
                // Name is trimmed before DisplayText is built, so a stored "Bolt  " gives "Bolt-"
                // followed by the GetBcmsName result.
                dt.Rows[k]["DisplayText"] = dt.Rows[k]["Name"] + "-" + lm.GetBcmsName(lBreedId);

                // The cast throws on a DBNull purchase date. ToShortDateString formats in the
                // current culture.
                dt.Rows[k]["PurchaseDateText"] = ((DateTime)dt.Rows[k]["PurchaseDate"]).ToShortDateString();

            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted filter literal.
        /// </summary>
        /// <param name="pValue"></param>
        /// <returns></returns>
        private static string escapeQuotes(string pValue)
        {
            // null becomes an empty string, so callers never pass null into string.Format filters.
            return (pValue ?? "").Replace("'", "''");
        }


        /// <summary>
        /// This adds the object to the database
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// This allows the user to do the database adding via a transaction
        /// </summary>
        /// <param name="pDa"></param>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // The caller owns pDa, and true marks the insert as part of its transaction.
            writeToDatabase(true, pDa, true);
        }


        /// <summary>
        /// This updates the object to the database
        /// </summary>
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }

        /// <summary>
        /// When you produce a document with semen from our stores, we decrement
        /// the semen stock.
        /// </summary>
        /// <param name="pQuantityUsed"></param>
        public void DecrementQuantity(double pQuantityUsed)
        {
            // Remaining stock is clamped at zero: using 5 with 3 left stores 0, not -2. The result
            // is written straight away.
            quantityRemaining -= pQuantityUsed;

            if (quantityRemaining < 0)
            {
                quantityRemaining = 0;
            }

            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }

        public void IncrementQuantity(double pQuantityUsed)
        {
            // There is no upper bound here, so remaining can exceed the quantity purchased. The
            // write is immediate.
            quantityRemaining += pQuantityUsed;

            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }


        /// <summary>
        /// Implements the smarts behind adding to and updating the database
        /// </summary>
        /// <param name="pNewEntry"></param>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder ss;

            if (pNewEntry)
            {
                ss = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                ss = new SqlStringBuilder(eSqlStringType.Update);
            }

            // Every column is written on both insert and update, so any field this object never
            // set overwrites the stored value with its default. SemenText goes through
            // LastNameValue as the final pair, so new columns belong above it.
            ss.AddNameValue("EnterpriseID", enterpriseID);
            ss.AddNameValue("SireStockID", sireStockID);
            ss.AddNameValue("Prefix", prefix);
            ss.AddNameValue("Breed", breed);
            ss.AddNameValue("QuantityPurchased", quantityPurchased);
            ss.AddNameValue("QuantityRemaining", quantityRemaining);
            ss.AddNameValue("NationalID", nationalID);
            ss.AddNameValue("SrGrade", srGrade);
            ss.AddNameValue("SerialNo", serialNo);
            ss.AddNameValue("BatchNo", batchNo);
            ss.AddNameValue("AiCode", aiCode);
            ss.AddNameValue("LocationCode", locationCode);
            ss.AddNameValue("BinCode", binCode);
            ss.AddNameValue("Classification", classification);
            ss.AddNameValue("NotInUse", notInUse);
            ss.AddNameValue("Cost", cost);
            ss.AddNameValue("PurchaseDate", purchaseDate);
            ss.AddNameValue("Name", name);
            ss.AddNameValue("ExpiryDate", expiryDate);
            ss.AddNameValue("HerdBookNumber", herdBookNumber);
            ss.LastNameValue("SemenText", semenText);

            if (pNewEntry)
            {
                string lSql = string.Format("INSERT INTO [SireStock] ({0}) VALUES ({1})", ss.Columns, ss.Values);
                pDa.InsertRow(lSql, pTransaction);
            }
            else
            {
                // The row is matched on SireStockID alone, not on EnterpriseID.
                string lSql = string.Format("UPDATE [SireStock] SET {0} WHERE SireStockID = '{1}'", ss.SetString, this.sireStockID);
                pDa.UpdateTable(lSql, pTransaction, true);
            }
        }

        /// <summary>
        /// This loads all the information from the database
        /// </summary>
        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();

            da.LoadDatabaseTable("SireStockID", sireStockID, "SireStock");
            da.CheckSingleRow("Viewing Sire Stock with ID " + sireStockID);

            da.PopulateVariables(this);
        }

        /// <summary>
        /// Changes the notInUse flag.
        /// </summary>
        public void ToggleUsage()
        {

            // 1 becomes 0, and any other value, including 0, becomes 1. The new flag is written
            // immediately.
            if (this.notInUse == 1)
            {
                this.notInUse = 0;
            }
            else
            {
                this.notInUse = 1;
            }

            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }

        /// <summary>
        /// Updates this sire stock object.
        /// </summary>
        /// <param name="pPrefix">Matches database field name</param>
        /// <param name="pBreed">Matches database field name</param>
        /// <param name="pNationalID">Matches database field name</param>
        /// <param name="pHerdBookNumber">Matches database field name</param>
        /// <param name="pQuantityPurchased">Matches database field name</param>
        /// <param name="pQuantityRemaining">Matches database field name</param>
        /// <param name="pSrGrade">Matches database field name</param>
        /// <param name="pPurchaseDate">Matches database field name</param>
        /// <param name="pSerialNo">Matches database field name</param>
        /// <param name="pName">Matches database field name</param>
        /// <param name="pExpiryDate">Matches database field name</param>
        /// <param name="pCost"></param>
        public void Update(string pPrefix, string pBreed, string pNationalID,
            string pHerdBookNumber, string pQuantityPurchased, string pQuantityRemaining,
            string pSrGrade, string pPurchaseDate, string pSerialNo, string pName, string pExpiryDate,
            double pCost, string pSemenName = "", string paiCode ="")
        {
            this.prefix = pPrefix;
            ListManager lst = new ListManager("AnimalBreeds");
            // As in the constructor, int.Parse throws on an empty or non-numeric breed.
            this.breed = int.Parse(pBreed);

            this.nationalID = pNationalID;

            this.quantityPurchased = Conversion.StringToInt32(pQuantityPurchased);
            // Unlike the constructor, remaining is taken from its own argument rather than copied
            // from the quantity purchased.
            this.quantityRemaining = Conversion.StringToInt32(pQuantityRemaining);
            this.srGrade = pSrGrade;
            this.serialNo = Conversion.StringToInt32(pSerialNo);
            this.name = pName;
            this.herdBookNumber = pHerdBookNumber;
            this.purchaseDate = Conversion.StringToDate(pPurchaseDate);
            this.cost = pCost;

            this.semenText = pSemenName;
            this.aiCode = paiCode;

            // An empty expiry string keeps the expiry date already held instead of clearing it.
            if (pExpiryDate != "")
            {
                this.expiryDate = Conversion.StringToDate(pExpiryDate);
            }

        }

    }
}
