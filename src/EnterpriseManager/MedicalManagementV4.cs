using System;
using System.Collections;
using System.Data;


namespace EnterpriseManager
{
    /// <summary>
    /// A collection of medical stock and associated methods
    /// </summary>
    public class MedicalList
    {
        private Int64 enterpriseID; 

        /// <summary>
        /// Creates a new medical stock list for a given enterprise
        /// </summary>
        /// <param name="pEnterpriseID">The enterprise to create a new list for</param>
        public MedicalList(Int64 pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }


        /// <summary>
        /// Updates a given medication as not being in stock any more
        /// </summary>
        /// <param name="pMedicalStockID">Medical stock ID to update</param>
        public void MedicalStockFinished(Int64 pMedicalStockID)
        {
            MedicalStock medStockTmp = new MedicalStock(enterpriseID, pMedicalStockID);
            medStockTmp.LoadFromDatabase();
            medStockTmp.MarkAsFinished();
        }


        /// <summary>
        /// Update the medical stock details for a given record
        /// </summary>
        /// <param name="pMedicalStockID">The medical stock to update</param>
        /// <param name="pBatchNumber">The batch number of the medication</param>
        /// <param name="pName">The name of the medication</param>
        /// <param name="pSupplier">The supplier of the medication</param>
        /// <param name="pQuantityPurchased">The amount of medication purchased</param>
        /// <param name="pUnits">The number/pack size/kg/g/lit/ml</param>
        /// <param name="pQuantityRemaining">The quantity remaining of medication</param>
        /// <param name="pExpiryDate">The expiry date of the medication</param>
        /// <param name="pPurchaseDate">The purchase date of the medication</param>
        /// <param name="pApplicationType">Topical/Drench/Bolus/Subq/inhalation/intramammary</param>
        /// <param name="pMilkWithdrawal">The milk withdrawal period in hours</param>
        /// <param name="pMeatWithdrawal">The meat withdrawal period in hours</param>
        /// <param name="pOtherWithdrawal">The other withdrawal period in hours</param>
        public void UpdateMedicalStock(Int64 pMedicalStockID,  String pBatchNumber,
            String pName, String pSupplier, String pQuantityPurchased,
            String pUnits, String pQuantityRemaining, String pExpiryDate,
            String pPurchaseDate, String pApplicationType, String pMedicineType, int pMilkWithdrawal,
            String pMeatWithdrawal, String pOtherWithdrawal, double pCost)
        {
            UpdateMedicalStock(pMedicalStockID, pBatchNumber,
            pName, pSupplier, pQuantityPurchased,
            pUnits, pQuantityRemaining, pExpiryDate,
            pPurchaseDate, pApplicationType, pMedicineType, pMilkWithdrawal,
            pMeatWithdrawal, pOtherWithdrawal, "0",pCost);
        }


        /// <summary>
        /// Update the medical stock details for a given record
        /// </summary>
        /// <param name="pMedicalStockID">The medical stock to update</param>
        /// <param name="pBatchNumber">The batch number of the medication</param>
        /// <param name="pName">The name of the medication</param>
        /// <param name="pSupplier">The supplier of the medication</param>
        /// <param name="pQuantityPurchased">The amount of medication purchased</param>
        /// <param name="pUnits">The number/pack size/kg/g/lit/ml</param>
        /// <param name="pQuantityRemaining">The quantity remaining of medication</param>
        /// <param name="pExpiryDate">The expiry date of the medication</param>
        /// <param name="pPurchaseDate">The purchase date of the medication</param>
        /// <param name="pApplicationType">Topical/Drench/Bolus/Subq/inhalation/intramammary</param>
        /// <param name="pMilkWithdrawal">The milk withdrawal period in hours</param>
        /// <param name="pMeatWithdrawal">The meat withdrawal period in hours</param>
        /// <param name="pOtherWithdrawal">The other withdrawal period in hours</param>
        /// <param name="pOrganicWithdrawal">The organic withdrawal period in hours</param>
        public void UpdateMedicalStock(Int64 pMedicalStockID,  String pBatchNumber,
            String pName, String pSupplier, String pQuantityPurchased,
            String pUnits, String pQuantityRemaining, String pExpiryDate,
            String pPurchaseDate, String pApplicationType, String pMedicineType, int pMilkWithdrawal,
            String pMeatWithdrawal, String pOtherWithdrawal, String pOrganicWithdrawal, double pCost)
        {
            MedicalStock medStockTmp = new MedicalStock(enterpriseID, pMedicalStockID);
            medStockTmp.LoadFromDatabase();
            medStockTmp.Update(pBatchNumber,
                   pName, pSupplier, pQuantityPurchased,
                   pUnits, pQuantityRemaining, pExpiryDate,
                   pPurchaseDate, pApplicationType, pMedicineType, pMilkWithdrawal,
                   pMeatWithdrawal, pOtherWithdrawal,pOrganicWithdrawal,pCost);
        }


        /// <summary>
        /// Adds a new medical stock record to the table
        /// </summary>
        /// <param name="pBatchNumber">The batch number of the medication</param>
        /// <param name="pName">The name of the medication</param>
        /// <param name="pSupplier">The supplier of the medication</param>
        /// <param name="pQuantityPurchased">The amount of medication purchased</param>
        /// <param name="pUnits">The number/pack size/kg/g/lit/ml</param>
        /// <param name="pExpiryDate">The expiry date of the medication</param>
        /// <param name="pPurchaseDate">The purchase date of the medication</param>
        /// <param name="pApplicationType">Topical/Drench/Bolus/Subq/inhalation/intramammary</param>
        /// <param name="pMilkWithdrawal">The milk withdrawal period in hours</param>
        /// <param name="pMeatWithdrawal">The meat withdrawal period in hours</param>
        /// <param name="pOtherWithdrawal">The other withdrawal period in hours</param>
        public void AddMedicalStock(String pBatchNumber,
            String pName, String pSupplier, String pQuantityPurchased,
            String pUnits, String pExpiryDate, String pPurchaseDate,
            String pApplicationType, String pMedicineType, int pMilkWithdrawal,
            String pMeatWithdrawal, String pOtherWithdrawal, double pCost)
        {
            AddMedicalStock(pBatchNumber, pName, pSupplier,
            pQuantityPurchased, pUnits, pExpiryDate, pPurchaseDate,
            pApplicationType, pMedicineType, pMilkWithdrawal,
            pMeatWithdrawal, pOtherWithdrawal, "0", pCost);
        }


        /// <summary>
        /// Adds a new medical stock record to the table
        /// </summary>
        /// <param name="pBatchNumber">The batch number of the medication</param>
        /// <param name="pName">The name of the medication</param>
        /// <param name="pSupplier">The supplier of the medication</param>
        /// <param name="pQuantityPurchased">The amount of medication purchased</param>
        /// <param name="pUnits">The number/pack size/kg/g/lit/ml</param>
        /// <param name="pExpiryDate">The expiry date of the medication</param>
        /// <param name="pPurchaseDate">The purchase date of the medication</param>
        /// <param name="pApplicationType">Topical/Drench/Bolus/Subq/inhalation/intramammary</param>
        /// <param name="pMilkWithdrawal">The milk withdrawal period in hours</param>
        /// <param name="pMeatWithdrawal">The meat withdrawal period in hours</param>
        /// <param name="pOtherWithdrawal">The other withdrawal period in hours</param>
        /// <param name="pOrganicWithdrawal">The organic withdrawal period in hours</param>
        public void AddMedicalStock(String pBatchNumber,
            String pName, String pSupplier, String pQuantityPurchased,
            String pUnits, String pExpiryDate, String pPurchaseDate,
            String pApplicationType, String pMedicineType, int pMilkWithdrawal,
            String pMeatWithdrawal, String pOtherWithdrawal, String pOrganicWithdrawal, double pCost)
        {
            MedicalStock medStockTmp = new MedicalStock(enterpriseID, pBatchNumber,
                   pName, pSupplier, pQuantityPurchased,
                   pUnits, pExpiryDate, pPurchaseDate,
                   pApplicationType, pMedicineType, pMilkWithdrawal,
                   pMeatWithdrawal, pOtherWithdrawal, pOrganicWithdrawal, pCost);
            medStockTmp.AddToDatabase();
        }


        /// <summary>
        /// Converts quantity purchased and quantity remaining into the same human readable text
        /// </summary>
        /// <param name="dt">The DataTable to format</param>
        private void formatForDisplay(ref DataTable dt)
        {
            IDManagement.ListManager lmMedicineTypes = new IDManagement.ListManager("MedicineTypes");
            dt.Columns.Add("UnitsText", typeof(String));
            dt.Columns.Add("QuantityRemainingText", typeof(String));
            dt.Columns.Add("QuantityPurchasedText", typeof(String));
            dt.Columns.Add("PurchaseDateText", typeof(String));
            dt.Columns.Add("ExpiryDateText", typeof(String));
            dt.Columns.Add("SummaryText", typeof(String));
            dt.Columns.Add("ShortSummaryText", typeof(String));
            dt.Columns.Add("MedicineTypeText", typeof(String));


            for (int i = 0; i < dt.Rows.Count; i++)
            {

                if (dt.Rows[i]["Units"].ToString() != "")
                {
                    try
                    {
                        eQuantityUnits unitTmp = (eQuantityUnits)dt.Rows[i]["Units"];
                        if (((int)dt.Rows[i]["MedicineRemaining"]) == 0) dt.Rows[i]["QuantityRemaining"] = 0;
                        dt.Rows[i]["UnitsText"] = unitTmp.ToString();
                        dt.Rows[i]["QuantityRemainingText"] = String.Format("{0} {1}", dt.Rows[i]["QuantityRemaining"], unitTmp.ToString());
                        dt.Rows[i]["QuantityPurchasedText"] = String.Format("{0} {1}", dt.Rows[i]["QuantityPurchased"], unitTmp.ToString());
                    }
                    catch (Exception ex)
                    {
                        String errorString = String.Format("Problem converting units {0}", dt.Rows[i]["Units"]);
                        new Utilities.ErrorLog(ex, errorString);

                    }
                }
                dt.Rows[i]["PurchaseDateText"] = ((DateTime)dt.Rows[i]["PurchaseDate"]).ToString("dd/MM/yy");
                dt.Rows[i]["ExpiryDateText"] = ((DateTime)dt.Rows[i]["ExpiryDate"]).ToShortDateString();
                dt.Rows[i]["MedicineTypeText"] = lmMedicineTypes.GetName(dt.Rows[i]["MedicineType"].ToString());
                String medicationName = dt.Rows[i]["Name"].ToString().Trim();
                if (medicationName.Length > 15) medicationName = medicationName.Substring(0, 15);
                dt.Rows[i]["SummaryText"] = String.Format("BN {0}-{3},{1},{2} left", dt.Rows[i]["BatchNumber"], medicationName, dt.Rows[i]["QuantityRemainingText"], dt.Rows[i]["PurchaseDateText"]);
                dt.Rows[i]["ShortSummaryText"] = String.Format("{0}-{3},{1},{2}", dt.Rows[i]["BatchNumber"], medicationName, dt.Rows[i]["QuantityRemainingText"], dt.Rows[i]["PurchaseDateText"].ToString().Substring(0, 5));
            }
            DataRow NAdr = dt.NewRow();
            NAdr["MedicalStockID"] = 0;
            NAdr["SummaryText"] = "N/A";
            dt.Rows.Add(NAdr);
        }


        /// <summary>
        /// Returns a list of medical stock records in the database for the enterprise with a remaining quantity greater than zero.
        /// The ids are the MedicalStockIDs for the stock
        /// </summary>
        /// <returns>A DataTable with the medical stock records</returns>
        public DataSet ListMedicalStock()
        {
            String cols = String.Format("MedicineRemaining = '1'");
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, cols, "MedicalStock");
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return da.ds;
           
        }


        /// <summary>
        /// Returns a list of medical stock records in the database for the enterprise with a remaining quantity greater than zero.
        /// The ids are the MedicalStockIDs for the stock
        /// </summary>
        /// <returns>A DataTable with the medical stock records</returns>
        public DataSet ListMedicalStock(String pMedicineType)
        {
            IDManagement.ListManager lmMedicineTypes = new IDManagement.ListManager("MedicineTypes");
            Int32 medicineType = lmMedicineTypes.GetItemID(pMedicineType);
            String cols = String.Format("MedicineRemaining = '1' AND MedicineType = '{0}'", medicineType);
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, cols, "MedicalStock");
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return da.ds;
           
        }


        /// <summary>
        /// Returns a list of medical stock records in the database. This is used when reducing a bill
        /// as all items (even with 0 remaining) must still be listed
        /// </summary>
        public DataSet ListAllMedicalStock()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, "MedicalStock");
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return da.ds;
        }        
        

        /// <summary>
        /// Returns a DataRow for a given medical stock record
        /// </summary>
        /// <param name="pMedicalStockID">The medical stockID to view</param>
        /// <returns>The DataRow containing the medical stock information</returns>
        public DataRow ViewMedicalStock(Int64 pMedicalStockID)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("MedicalStockID", pMedicalStockID, "MedicalStock");
            String errorString = String.Format("Viewing Medical Stock with ID {0}", pMedicalStockID);
            da.CheckSingleRow(errorString);
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return da.ds.Tables[0].Rows[0];
        }


        /// <summary>
        /// Returns the medicalStockID for a given batch number (assumes that the BatchNumber is unique, so only works across one 
        /// enterprise)
        /// </summary>
        /// <param name="pBatchNo">Batch number of the medication to find</param>
        /// <returns>The MedicalStockID for the matching medication</returns>
        public Int64 GetMedicalStockID(String pBatchNo)
        {
            Int64 medicalStockID=0;
            String cols = String.Format("MedicineRemaining = '1' AND BatchNumber = '{0}'", pBatchNo == null ? null : pBatchNo.Replace("'", "''"));
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, cols, "MedicalStock");

            DataView dv = new DataView(da.ds.Tables[0]);
            dv.Sort = "PurchaseDate";
            if (dv.Count > 0)
            {

                medicalStockID = (Int64)dv[0]["MedicalStockID"];
            }
            return medicalStockID;
        }


        /// <summary>
        /// Gets the medical stock value of an enterprise at a given date. Due to the joins required it is possible that this
        /// will take a long time to execute
        /// </summary>
        /// <param name="pDate">The date to ascertain the medical stock value for</param>
        /// <returns>A double with the full value of the medical stock of an enterprise at the given date</returns>
        public double GetMedicalStockValue(DateTime pDate)// can be very slow as it looks at every vet event for every animal upto current date
        {
            DateTime currentDate = pDate.Date;
            if(currentDate>(DateTime.Now.Date))
            {
                new Utilities.ErrorLog(new Exception(), "Cant do future valuations");
            }
            string whereClause = String.Format("PurchaseDate <= '{0}'", pDate.ToString(Utilities.SystemConstants.CULTURE));
            double stockValue = 0;
            ArrayList usedMedicines = new ArrayList();

            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("EnterpriseID",enterpriseID,whereClause,"MedicalStock");
            DataView dv = new DataView(da.ds.Tables[0]);
            for (int i = 0; i < dv.Count; i++)
            {
                if (dv[i]["Cost"].ToString().Trim() != "" && dv[i]["Cost"].ToString().Trim()!="0")
                {
                    stockValue+= Double.Parse(dv[i]["Cost"].ToString().Trim()) * (Double.Parse(dv[i]["QuantityRemaining"].ToString().Trim()) 
                        / Double.Parse(dv[i]["QuantityPurchased"].ToString().Trim()));
                    usedMedicines.Add((Int64)dv[i]["MedicalStockID"]);

                }
            }

            Double usedStock = 0;
            //need to determine how much has been used since the date
            if (pDate.Date != DateTime.Now.Date)
            {
                string eventWhereClause="AND Animal.Superceded = '0' AND LifeCycleRecord.DoneDate >= '{0}' AND LifeCycleRecord.DoneDate <= '{1}'" +
                    "AND LifeCycleRecord.EventID = VetinaryTreatment.VetinaryEventID";
                String pDateStr = pDate.ToString(Utilities.SystemConstants.CULTURE);
                String currentDateStr = DateTime.Now.Date.ToString(Utilities.SystemConstants.CULTURE);
                string pred = String.Format(eventWhereClause, pDateStr, currentDateStr);

                DatabaseInteraction.DataAccess animals = new DatabaseInteraction.DataAccess();
                animals.LoadDatabaseTable("EnterpriseID", enterpriseID, "Herd");
                
                
                for (int j = 0; j < animals.ds.Tables[0].Rows.Count; j++)
                {
                    DatabaseInteraction.DataAccess events = new DatabaseInteraction.DataAccess();
                    events.LoadTripleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "MedicalStockID","InternalHerdID" ,(long)animals.ds.Tables[0].Rows[j]["InternalHerdID"] ,
                        "Animal","LifeCycleRecord","VetinaryTreatment","MedicalStock",
                        pred);
                    dv = new DataView(events.ds.Tables[0]);
                    for (int i = 0; i < dv.Count;i++)
                    {
                        if (usedMedicines.Contains((Int64)dv[i]["MedicalStockID"]))
                        {
                            usedStock += Double.Parse(dv[i]["Cost"].ToString().Trim()) * (Double.Parse(dv[i]["QuantityOfMedicine"].ToString().Trim())
                                / Double.Parse(dv[i]["QuantityPurchased"].ToString().Trim()));
                        }
                        
                    }

                   
                }
                
            }
                
            return usedStock+stockValue;
        }
    }


    /// <summary>
    /// A class that represents a medical stock item
    /// </summary>
    public class MedicalStock
    {
        private Int64 enterpriseID;

        private Int64 medicalStockID;
        /// <summary>
        /// The enterpriseID
        /// </summary>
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
        private String batchNumber;
        private String name;
        private String supplier;
        private Int32 quantityPurchased;
        private Int32 units;
        private Double quantityRemaining;
        private Double cost;
        private String applicationMethod;
        private DateTime expiryDate;
        private DateTime purchaseDate;
        private DateTime dateOfLastUpdate;
        private Int32 medicineRemaining = 1;
        private Int32 medicineType;
        private Int32 milkWithdrawalPeriod;
        private Int32 meatWithdrawalPeriod;
        private Int32 otherWithdrawalPeriod;
        private Int32 organicWithdrawalPeriod;

        /// <summary>
        /// The quantity of the medication purchased
        /// </summary>
        public Int32 QuantityPurchased
        {
            get { return quantityPurchased; }
            set { quantityPurchased = value; }
        }


        /// <summary>
        /// The remaining quantity of medication
        /// </summary>
        public Double QuantityRemaining
        {
            get { return quantityRemaining; }
            set { quantityRemaining = value; }
        }


        /// <summary>
        /// The batch number of the medication batch
        /// </summary>
        public String BatchNumber
        {
            get { return batchNumber; }
            set { batchNumber = value; }
        }


        /// <summary>
        /// The date on which the medication was purchased
        /// </summary>
        public DateTime PurchaseDate
        {
            get { return purchaseDate; }
            set { purchaseDate = value; }
        }


        /// <summary>
        /// The expiry date of the medication batch
        /// </summary>
        public DateTime ExpiryDate
        {
            set { expiryDate = value; }
        }


        /// <summary>
        /// Determines if the medication stock was entirely consumed
        /// </summary>
        public Int32 MedicineRemaining
        {
            set { medicineRemaining = value; }
        }


        /// <summary>
        /// The purpose for which the medication is used
        /// </summary>
        public Int32 MedicineType
        {
            get { return medicineType; }
            set { medicineType = value; }
        }


        /// <summary>
        /// The name of the medication
        /// </summary>
        public String Name
        {
            get { return name; }
            set { name = value; }
        }


        /// <summary>
        /// The method by which the medication is applied
        /// </summary>
        public String ApplicationMethod
        {
            get { return applicationMethod; }
            set { applicationMethod = value; }
        }


        /// <summary>
        /// The supplier of the medication
        /// </summary>
        public String Supplier
        {
            get { return supplier; }
            set { supplier = value; }
        }


        /// <summary>
        /// The units in which the quantity are measured (given as a eQuantityUnits)
        /// </summary>
        public Int32 Units
        {
            get { return units; }
            set { units = value; }
        }


        /// <summary>
        /// The financial cost of the medication batch
        /// </summary>
        public Double Cost
        {
            get { return cost; }
            set { cost = value; }
        }


        /// <summary>
        /// The milk withdrawal period for the medication (hours/days)
        /// </summary>
        public Int32 MilkWithdrawalPeriod
        {
            get { return milkWithdrawalPeriod; }
            set { milkWithdrawalPeriod = value; }
        }


        /// <summary>
        /// The meat withdrawal period for the medcation (hours/days)
        /// </summary>
        public Int32 MeatWithdrawalPeriod
        {
            get { return meatWithdrawalPeriod; }
            set { meatWithdrawalPeriod = value; }
        }


        /// <summary>
        /// Any other withdrawal period for the medication (hours/days)
        /// </summary>
        public Int32 OtherWithdrawalPeriod
        {
            get { return otherWithdrawalPeriod; }
            set { otherWithdrawalPeriod = value; }
        }

        public Int32 OrganicWithdrawalPeriod
        {
            get { return organicWithdrawalPeriod; }
            set { organicWithdrawalPeriod = value; }
        }


        /// <summary>
        /// Creates an empty medical stock object
        /// </summary>
        public MedicalStock()
        {
        }


        /// <summary>
        /// Creates a medical stock object with the given enterpriseID and medicalStockID
        /// </summary>
        /// <param name="pEnterpriseID">The enterpriseID the medical stock belongs to</param>
        /// <param name="pMedicalStockID">The medicalStockID of the medical stock</param>
        public MedicalStock(Int64 pEnterpriseID, Int64 pMedicalStockID)
        {

            enterpriseID = pEnterpriseID;
            medicalStockID = pMedicalStockID;
        }


        /// <summary>
        /// Creates a medical stock object with the given medicalStockID
        /// </summary>
        /// <param name="pMedicalStockID">The medicalStockID of the medical stock</param>
        public MedicalStock(Int64 pMedicalStockID)
        {
            medicalStockID = pMedicalStockID;
        }

        public static Int64 GetMedicalStockID(Int64 pEnterpriseID ,string pBatchNumber)
        {
            string cols = String.Format("EnterpriseID = '{0}'", pEnterpriseID);
            DatabaseInteraction.DataAccess stock = new DatabaseInteraction.DataAccess();
            stock.LoadDatabaseTable("BatchNumber", pBatchNumber, "MedicalStock",cols);
            if (stock.ds.Tables[0].Rows.Count == 1)
            {
                return (long)stock.ds.Tables[0].Rows[0]["MedicalStockID"];
            }
            return 0;
        }

        public Int64 GetAlternativeMedicalStockID(Int64 pEnterpriseID , String pName,double pQuantityRequested)
        {
            string whereClause = String.Format("Name = '{0}' and MedicineRemaining > 0 and QuantityRemaining > {1} and MedicalStockID <> {2}", pName == null ? null : pName.Replace("'", "''"), pQuantityRequested, medicalStockID);
            DatabaseInteraction.DataAccess stock = new DatabaseInteraction.DataAccess();
            stock.LoadDatabaseTable("EnterpriseID",pEnterpriseID,whereClause,"MedicalStock");
            DataView dv = new DataView(stock.ds.Tables[0]);
            dv.Sort = "MedicalStockID";
            if (dv.Count > 0)
            {
                return (Int64)dv[0]["MedicalStockID"];
            }
            else return 0;
        }


        /// <summary>
        /// Creates a medical stock item with the given parameters. Do not specify a medicalStockID as it is 
        /// generated internally
        /// </summary>
        /// <param name="pEnterpriseID">The enterpriseID of the member</param>
        /// <param name="pBatchNumber">The batch number of the medication</param>
        /// <param name="pName">The name of the medication</param>
        /// <param name="pSupplier">The supplier that the medication came from</param>
        /// <param name="pQuantityPurchased">The quantity that the medication was purchased in</param>
        /// <param name="pUnits">The units of medication (kg, text, lbs, ml, wont be recognised if otherwise inappropriate)</param>
        /// <param name="pExpiryDate">The expiry date of the medication as a string (dd/MM/yy) (only used for display purposes)</param>
        /// <param name="pPurchaseDate">The purchase date of the medication as a string (dd/MM/yy)</param>
        /// <param name="pApplicationMethod">The method by which the medication will be applied (drench,injection,etc)</param>
        /// <param name="pMilkWithdrawal">The milk withdrawal period for the medication in days</param>
        /// <param name="pMeatWithdrawal">The meat withdrawal period for the medication in days</param>
        /// <param name="pOtherWithdrawal">The other withdrawal period for the medication in days</param>
        /// <param name="pCost">The cost of the medication</param>
        public MedicalStock(Int64 pEnterpriseID, String pBatchNumber,
            String pName, String pSupplier,  String pQuantityPurchased, String pUnits,
            String pExpiryDate, String pPurchaseDate, String pApplicationMethod, String pMedicineType, int pMilkWithdrawal,
            String pMeatWithdrawal, String pOtherWithdrawal, String pOrganicWithdrawal,double pCost)
        {
            enterpriseID = pEnterpriseID;
            batchNumber = pBatchNumber;
            name = pName;
            supplier = pSupplier;
            quantityPurchased = Utilities.Conversion.StringToInt32(pQuantityPurchased);
            quantityRemaining = Utilities.Conversion.StringToDouble(pQuantityPurchased); //no of days/kgs/doses remaining from purchase
            applicationMethod = pApplicationMethod;
            IDManagement.IDManager info = new IDManagement.IDManager("MedicalStockID");
            medicalStockID = info.CurrentID;

            expiryDate = Utilities.Conversion.StringToDate(pExpiryDate);
            purchaseDate = Utilities.Conversion.StringToDate(pPurchaseDate);

            IDManagement.ListManager lmMedicineTypes = new IDManagement.ListManager("MedicineTypes");
            medicineType = lmMedicineTypes.GetItemID(pMedicineType);

            try
            {

                units = (int)Enum.Parse(typeof(eQuantityUnits), pUnits);
            }
            catch (Exception ex)
            {
                String errorString = String.Format("Error when converting unit {0} to enum ", pUnits);
                new Utilities.ErrorLog(ex, errorString);
            }
            cost = pCost;

            milkWithdrawalPeriod = pMilkWithdrawal;
            meatWithdrawalPeriod = Utilities.Conversion.StringToInt32(pMeatWithdrawal);
            otherWithdrawalPeriod = Utilities.Conversion.StringToInt32(pOtherWithdrawal);
            organicWithdrawalPeriod = Utilities.Conversion.StringToInt32(pOrganicWithdrawal);
        }


        /// <summary>
        /// Adds the constructed object to the database (must first be created using the suitable constructor).
        /// Saves the current object to the database
        /// </summary>
        public void AddToDatabase()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            writeToDatabase(true, da,false);
        }


        /// <summary>
        /// Reduces the quantity remaining for the constructed object when medication is given (use the given constructor).
        /// Saves the current object to the database
        /// </summary>
        /// <param name="pQuantityUsed">The quantity used to reduce the remaining quantity by</param>
        public void DecrementQuantity(Double pQuantityUsed)
        {
            quantityRemaining -= pQuantityUsed;
            if (quantityRemaining < 0) quantityRemaining = 0; 
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            writeToDatabase(false, da,false);
        }


        /// <summary>
        /// Increases the quantity remaining for the constructed object when medication is given (use the given constructor).
        /// Saves the current object to the database. Will not increase quantity greater than that initially purchased
        /// </summary>
        /// <param name="pQuantityUsed">The quantity used to increase teh remaining quantity by</param>
        public void IncrementQuantity(Double pQuantityUsed)
        {
            quantityRemaining += pQuantityUsed;
            if (quantityRemaining > quantityPurchased) quantityRemaining = quantityPurchased;
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            writeToDatabase(false, da,false);
        }


        /// <summary>
        /// Internal function to write the constructed object to the database
        /// </summary>
        /// <param name="pNewEntry">Determines if a new entry will be written or an existing update</param>
        /// <param name="pDa">The DataAccess object to use</param>
        private void writeToDatabase(Boolean pNewEntry, DatabaseInteraction.DataAccess pDa, bool pTransaction)
        {
            dateOfLastUpdate = DateTime.Now;
            DatabaseInteraction.SqlStringBuilder ssb;
            if (pNewEntry) ssb = new DatabaseInteraction.SqlStringBuilder( DatabaseInteraction.eSqlStringType.Insert);
            else ssb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update);
            ssb.AddNameValue("EnterpriseID", enterpriseID);
            ssb.AddNameValue("MedicalStockID" , medicalStockID);
            ssb.AddNameValue("BatchNumber" , batchNumber); 
            ssb.AddNameValue("Supplier",supplier);
            ssb.AddNameValue("QuantityPurchased", quantityPurchased);
            ssb.AddNameValue("QuantityRemaining", quantityRemaining);
            ssb.AddNameValue("Name", name);
            ssb.AddNameValue("Cost", cost);
            ssb.AddNameValue("Units", units);
            ssb.AddNameValue("ApplicationMethod", applicationMethod);
            ssb.AddNameValue("DateOfLastUpdate" , dateOfLastUpdate);
            ssb.AddNameValue("ExpiryDate" , expiryDate);
            ssb.AddNameValue("PurchaseDate", purchaseDate);
            ssb.AddNameValue("MedicineType", medicineType);
            ssb.AddNameValue("MilkWithdrawalPeriod", milkWithdrawalPeriod);
            ssb.AddNameValue("MeatWithdrawalPeriod", meatWithdrawalPeriod);
            ssb.AddNameValue("OtherWithdrawalPeriod", otherWithdrawalPeriod);
            ssb.AddNameValue("OrganicWithdrawalPeriod", organicWithdrawalPeriod);
            ssb.LastNameValue("MedicineRemaining" , medicineRemaining); //dont add the comma to the end

            
            if (pNewEntry)
            {
                String sql = String.Format("INSERT INTO [MedicalStock] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
                pDa.InsertRow(sql,pTransaction);

            }
            else
            {
                String sql = String.Format("UPDATE [MedicalStock] SET {0} WHERE MedicalStockID = '{1}'", ssb.SetString, medicalStockID);
                pDa.UpdateTable(sql,pTransaction,true);
            }
        }


        /// <summary>
        /// Loads a medical stock object from the database. Set the medicalStockID to load when the object created using the 
        /// suitable constructor
        /// </summary>
        public void LoadFromDatabase()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("MedicalStockID", medicalStockID, "MedicalStock");
            String errorString = String.Format("Viewing Medical Stock with ID {0}", medicalStockID);
            da.CheckSingleRow(errorString);
            da.PopulateVariables(this);
            
        }


        /// <summary>
        /// Marks the medical stock as finshed
        /// </summary>
        public void MarkAsFinished()
        {
            medicineRemaining = 0;
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            writeToDatabase(false, da,false);
        }


        /// <summary>
        /// Updates the database with the given parameters
        /// </summary>
        /// <param name="pBatchNumber">The batch number of the medication batch</param>
        /// <param name="pName">The name of the medication</param>
        /// <param name="pSupplier">The supplier that the medication was purchased from</param>
        /// <param name="pQuantityPurchased">The quantity available when purchased</param>
        /// <param name="pUnits">The units that the medication is measured in (kg, text, lbs, ml, etc)</param>
        /// <param name="pQuantityRemaining">The quantity of medication remaining</param>
        /// <param name="pExpiryDate">The expirty date of the medication as a string (dd/MM/yy) (only used for display purposes)</param>
        /// <param name="pPurchaseDate">The date of the purchase of the medication as a string (dd/MM/yy)</param>
        /// <param name="pApplicationMethod">he method by which the medication will be applied (drench,injection,etc)</param>
        /// <param name="pMilkWithdrawal">The milk withdrawal period for the medication in days</param>
        /// <param name="pMeatWithdrawal">The meta withdrawal period for the medication in days</param>
        /// <param name="pOtherWithdrawal">The other withdrawal period for the medication in days</param>
        /// <param name="pCost">The cost of the medication</param>
        public void Update(String pBatchNumber,
            String pName, String pSupplier,  String pQuantityPurchased, String pUnits,
            String pQuantityRemaining, String pExpiryDate, String pPurchaseDate

            , String pApplicationMethod, String pMedicineType, int pMilkWithdrawal,
            String pMeatWithdrawal, String pOtherWithdrawal, String pOrganicWithdrawal,double pCost)
        {
            batchNumber = pBatchNumber;
            name = pName;
            supplier = pSupplier;
            quantityPurchased = Utilities.Conversion.StringToInt32(pQuantityPurchased);
            quantityRemaining = Utilities.Conversion.StringToDouble(pQuantityRemaining);
            purchaseDate = Utilities.Conversion.StringToDate(pPurchaseDate);
           
            expiryDate = Utilities.Conversion.StringToDate(pExpiryDate);

            applicationMethod = pApplicationMethod;
            cost = pCost;

            IDManagement.ListManager lmMedicineTypes = new IDManagement.ListManager("MedicineTypes");
            medicineType = lmMedicineTypes.GetItemID(pMedicineType);

            
            milkWithdrawalPeriod = pMilkWithdrawal; 
            meatWithdrawalPeriod = Utilities.Conversion.StringToInt32(pMeatWithdrawal);
            otherWithdrawalPeriod = Utilities.Conversion.StringToInt32(pOtherWithdrawal);
            organicWithdrawalPeriod = Utilities.Conversion.StringToInt32(pOrganicWithdrawal);

            
            try
            {
                units = (int)Enum.Parse(typeof(eQuantityUnits), pUnits);
            }
            catch (Exception ex)
            {
                String errorString = String.Format("Error when converting unit {0} to enum ", pUnits);
                new Utilities.ErrorLog(ex, errorString);
            }
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            writeToDatabase(false, da,false);

        }
    }
}
