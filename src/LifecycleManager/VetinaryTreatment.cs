/*
 * Records one medicine treatment given to an animal as a lifecycle event. Each treatment is a
 * VetinaryTreatment row joined by LifecycleEventID to a LifeCycleRecord row, which the base class
 * writes. Constructors can wrap an existing ID, find or create a due treatment for an animal and
 * activity, or build a closed treatment. Building a closed treatment reads its MedicalStock item,
 * derives withdrawal dates from the finish date, decrements stock and may queue an AllocatedCost;
 * AddToDatabase later writes the base row, the treatment row and the queued costs in one
 * transaction. Update and DeleteFromDatabaseTransaction move stock back or forward to match the
 * quantity on record, and static helpers query for similar treatments and active withdrawal
 * periods.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml.Serialization;


using Utilities;
using DatabaseInteraction;
using EnterpriseManager;

namespace LifecycleManager
{
    public class VetinaryTreatment : LifecycleRecord
    {
        #region Item Variables

        /// <summary>
        /// Key of the VetinaryTreatment row: LoadFromDatabase reads by it and writeToDatabase
        /// updates by it. New records copy it into eventID.
        /// </summary>
        private long vetinaryEventID;
        public long medicalStockID;
        public string name;
        /// <summary>
        /// Base date for all four withdrawal dates, so changing it in Update triggers their
        /// recalculation.
        /// </summary>
        public DateTime dateTreatmentFinished;
        public DateTime dateWithdrawalMeat;
        /// <summary>
        /// Unlike the other withdrawal dates, this one is derived by adding the stock item's period
        /// as hours, not days.
        /// </summary>
        public DateTime dateWithdrawalMilk;
        public DateTime dateWithdrawalOther;
        public DateTime dateWithdrawalOrganic;
        /// <summary>
        /// Amount drawn from the stock item; Update and DeleteFromDatabaseTransaction use the
        /// stored value to work out how much to return to stock.
        /// </summary>
        public double quantityOfMedicine;
        public int udderQuarter;
        public int activity;
        public int? treatCategoryID;
        public string applicationMethod;
        public string batchNumber;
        public string healthCode;
        public string supplier;
        public string followUp;
        public int units;
        public string caseName;
        /// <summary>
        /// Holds 1 after SetCase and 0 after SetCaseStatus(true).
        /// </summary>
        public int caseOpen;

        /// <summary>
        /// When true, AddToDatabaseTransaction returns without writing anything.
        /// </summary>
        private bool isDuplicate;
        /// <summary>
        /// AllocatedCost objects queued by setVetTreatment and written after the treatment row by
        /// both AddToDatabase variants.
        /// </summary>
        private ArrayList costList;
        /// <summary>
        /// Set to true only by the due-treatment constructor, when it finds an existing matching
        /// row instead of creating one.
        /// </summary>
        public bool DoesExist;
        #endregion

        #region Property Variables

        public long VetinaryEventID
        {
            get { return vetinaryEventID; }
            set { vetinaryEventID = value; }
        }

        public long MedicalStockID
        {
            get { return medicalStockID; }
            set { medicalStockID = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Several properties, like this one, have only a setter; callers read the value through
        /// the matching public field.
        /// </summary>
        public string HealthCode
        {
            set { healthCode = value; }
        }

        public DateTime DateTreatmentFinished
        {
            get { return dateTreatmentFinished; }
            set { dateTreatmentFinished = value; }
        }

        public DateTime DateWithdrawalMeat
        {
            set { dateWithdrawalMeat = value; }
        }

        public DateTime DateWithdrawalMilk
        {
            set { dateWithdrawalMilk = value; }
        }

        public DateTime DateWithdrawalOther
        {
            get { return dateWithdrawalOther; }
            set { dateWithdrawalOther = value; }
        }

        public DateTime DateWithdrawalOrganic
        {
            get { return dateWithdrawalOrganic; }
            set { dateWithdrawalOrganic = value; }
        }

        public double QuantityOfMedicine
        {
            set { quantityOfMedicine = value; }
        }

        public string ApplicationMethod
        {
            set { applicationMethod = value; }
        }

        public string BatchNumber
        {
            get { return batchNumber; }
            set { batchNumber = value; }
        }

        public string FollowUp
        {
            set { followUp = value; }
        }

        public string Supplier
        {
            set { supplier = value; }
        }

        public int Units
        {
            set { units = value; }
        }

        public int Activity
        {
            set { activity = value; }
        }

        public int UdderQuarter
        {
            set { udderQuarter = value; }
        }

        public int? TreatmentCategoryID
        {
            get { return treatCategoryID; }
            set { treatCategoryID = value; }
        }

        public string CaseName
        {
            set { caseName = value; }
        }

        public int CaseOpen
        {
            set { caseOpen = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every ID at zero; only the cost list is allocated.
        /// </summary>
        public VetinaryTreatment()
        {
            costList = new ArrayList();
        }

        /// <summary>
        /// Takes fresh treatment and lifecycle IDs and copies the medicine name from the stock
        /// item. Unlike setVetTreatment, it neither decrements stock nor computes withdrawal dates,
        /// and it does not set the animal or state.
        /// </summary>
        public VetinaryTreatment(long pMedStockID, long pLifeCycleEventID, string pAnimalQuantity)
        {
            IDManagement.IDManager IDManager = new IDManagement.IDManager("VetinaryTreatmentID");
            vetinaryEventID = IDManager.CurrentID;

            MedicalStockID = pMedStockID;

            IDManager = new IDManagement.IDManager("LifecycleEventID");
            lifecycleEventID = IDManager.CurrentID;

            MedicalStock er = new MedicalStock(medicalStockID);
            // The quantity arrives as text and is parsed with Conversion.StringToDouble.
            quantityOfMedicine = Conversion.StringToDouble(pAnimalQuantity);

            er.LoadFromDatabase();
            name = er.Name;

            costList = new ArrayList();
        }

        /// <summary>
        /// Only the key is set, so LoadFromDatabase must be called before the other fields are
        /// meaningful.
        /// </summary>
        public VetinaryTreatment(long pVetinaryEventID)
        {
            vetinaryEventID = pVetinaryEventID;

            costList = new ArrayList();
        }

        /// <summary>
        /// duplicate refers to the same object as pEvent, so the event passed in is itself given
        /// the new IDs and animal and is then returned. EventID is given the same value as
        /// VetinaryEventID, matching what setVetTreatment does.
        /// </summary>
        public static VetinaryTreatment Duplicate(VetinaryTreatment pEvent, long pNewAnimalID)
        {
            VetinaryTreatment duplicate = pEvent;

            IDManagement.IDManager IDManager = new IDManagement.IDManager("VetinaryTreatmentID");
            duplicate.VetinaryEventID = IDManager.CurrentID;
            duplicate.InternalAnimalID = pNewAnimalID;
            duplicate.EventID = IDManager.CurrentID;

            IDManager = new IDManagement.IDManager("LifecycleEventID");
            duplicate.LifecycleEventID = IDManager.CurrentID;

            return duplicate;
        }

        /// <summary>
        /// Finds or creates the due treatment for an animal and activity. Only non-superseded
        /// records whose state is due count as matches. A match is loaded into this object and
        /// DoesExist is set; otherwise a new due record is prepared in memory with fresh IDs and
        /// nothing is written.
        /// </summary>
        public VetinaryTreatment (long pInternalAnimalID, DateTime pDueDate, int pActivity)
        {
            DataAccess da = new DataAccess();
            // A columns belong to the treatment table and B columns to the lifecycle record table;
            // the same aliases appear in the other join queries here.
            string whereClause = string.Format("AND B.Superceded = 0 " +
                " and A.Activity = {0} and B.State = {1}", pActivity, (int)eLifecycleEventState.due);
            da.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", pInternalAnimalID, "VetinaryTreatment",
                                    "LifeCycleRecord", whereClause);
            if (da.ds.Tables[0].Rows.Count > 0)
            {
                string msg = string.Format(@"Problem with unique vetinary entries with due activity {0} Number of rows {1}",
                    pActivity,
                    da.ds.Tables[0].Rows.Count);
                // More than one matching row is reported with the activity and row count before
                // any variables are populated.
                da.CheckSingleRow(msg);                                   //Stops corruption elsewhere
                da.PopulateVariables(this);
                DoesExist = true;
            }
            else
            {
                IDManagement.IDManager IDManager = new IDManagement.IDManager("VetinaryTreatmentID");
                vetinaryEventID = IDManager.CurrentID;
                eventID = vetinaryEventID;

                internalAnimalID = pInternalAnimalID;
                type = (int)eLifeCycleEventType.treatment;
                state = (int)eLifecycleEventState.due;
                dueDate = pDueDate;

                IDManager = new IDManagement.IDManager("LifecycleEventID");
                lifecycleEventID = IDManager.CurrentID;

                costList = new ArrayList();
                activity = pActivity;
            }
        }

        /// <summary>
        /// Records a closed treatment with an optional category; it never looks for alternative
        /// stock.
        /// </summary>
        public VetinaryTreatment(long pInternalAnimalID, long pMedicalStockID, string pDateOfUse, string pPersonAdministered,
                                string pDateTreatmentFinished, string pQuantityOfMedicineUsed, string pNotes,
                                string pHealthCode, int pUdderQuarter, int pActivity, int? pTreatCategory = null)
        {
            setVetTreatment(pInternalAnimalID, pMedicalStockID, pDateOfUse, pPersonAdministered, pDateTreatmentFinished,
                            pQuantityOfMedicineUsed, pNotes, pHealthCode, pUdderQuarter, pActivity, false, pTreatCategory);
        }

        /// <summary>
        /// Same as the constructor above but can switch to another stock item when the chosen one
        /// is short; the treatment category is left null.
        /// </summary>
        public VetinaryTreatment(long pInternalAnimalID, long pMedicalStockID, string pDateOfUse, string pPersonAdministered,
                                string pDateTreatmentFinished, string pQuantityOfMedicineUsed, string pNotes,
                                string pHealthCode, int pUdderQuarter, int pActivity, bool pSeekAlternative)
        {
            setVetTreatment(pInternalAnimalID, pMedicalStockID, pDateOfUse, pPersonAdministered, pDateTreatmentFinished,
                            pQuantityOfMedicineUsed, pNotes, pHealthCode, pUdderQuarter, pActivity, pSeekAlternative);
        }

        /// <summary>
        /// Shared body of the closed-treatment constructors. It fills the fields, takes new IDs,
        /// then, if a stock item is given, derives details from that item, decrements it and may
        /// queue a cost.
        /// </summary>
        private void setVetTreatment(long pInternalAnimalID, long pMedicalStockID, string pDateOfUse, string pPersonAdministered,
                                string pDateTreatmentFinished, string pQuantityOfMedicineUsed, string pNotes,
                                string pHealthCode, int pUdderQuarter, int pActivity, bool pSeekAlternative, int? pTreatmentCategoryID = null)
        {
            costList = new ArrayList();

            healthCode = pHealthCode;
            medicalStockID = pMedicalStockID;
            // The finish date must be parsed before the stock lookup below, because the withdrawal
            // dates are derived from it.
            dateTreatmentFinished = Conversion.StringToDate(pDateTreatmentFinished);
            quantityOfMedicine = Conversion.StringToDouble(pQuantityOfMedicineUsed);

            IDManagement.IDManager IDManager = new IDManagement.IDManager("VetinaryTreatmentID");
            vetinaryEventID = IDManager.CurrentID;

            internalAnimalID = pInternalAnimalID;
            type = (int)eLifeCycleEventType.treatment;
            // For treatments the base event ID is the treatment ID, so both rows share one
            // identifier.
            eventID = vetinaryEventID;

            // Treatments built here are recorded as already done (Closed), with doneDate taken
            // from the date of use.
            state = (int)eLifecycleEventState.Closed;
            doneBy = pPersonAdministered;
            notes = pNotes;
            activity = pActivity;


            doneDate = Conversion.StringToDate(pDateOfUse);

            udderQuarter = pUdderQuarter;
            treatCategoryID = pTreatmentCategoryID;

            IDManager = new IDManagement.IDManager("LifecycleEventID");
            lifecycleEventID = IDManager.CurrentID;

            //Added this to calculate cost and to decrement medicine.
            if (medicalStockID != 0)
            {
                // With no stock item, withdrawal dates, batch, name and cost stay unset, and
                // nothing is decremented.
                MedicalStock er = new MedicalStock(medicalStockID);
                er.LoadFromDatabase();
                // Only when an alternative is allowed and the request exceeds what remains does it
                // ask for another item with the same enterprise and name. A result of zero or less
                // keeps the original item.
                if (pSeekAlternative && quantityOfMedicine > er.QuantityRemaining)
                {
                    long alternativeStockID = er.GetAlternativeMedicalStockID(er.EnterpriseID, er.Name, quantityOfMedicine);
                    if (alternativeStockID > 0)
                    {
                        er = new MedicalStock(alternativeStockID);
                        // medicalStockID is switched as well, so the record names the item that is
                        // actually decremented.
                        medicalStockID = alternativeStockID;
                        er.LoadFromDatabase();
                    }
                }

                // Example: MeatWithdrawalPeriod 28 puts the meat date 28 days after the finish
                // time, while MilkWithdrawalPeriod 72 puts the milk date 72 hours, that is three
                // days, after it.
                dateWithdrawalMeat = dateTreatmentFinished.AddDays(er.MeatWithdrawalPeriod);
                dateWithdrawalMilk = dateTreatmentFinished.AddHours(er.MilkWithdrawalPeriod);
                dateWithdrawalOther = dateTreatmentFinished.AddDays(er.OtherWithdrawalPeriod);
                dateWithdrawalOrganic = dateTreatmentFinished.AddDays(er.OrganicWithdrawalPeriod);

                BatchNumber = er.BatchNumber;
                Name = er.Name;
                ApplicationMethod = er.ApplicationMethod;
                Supplier = er.Supplier;
                Units = er.Units;

                // The stock decrement is requested here during construction, not when the record
                // is saved by AddToDatabase.
                er.DecrementQuantity(quantityOfMedicine);

                // A cost is queued only when the item has a positive cost and the enterprise has
                // the BeefCostings plug-in.
                if (er.Cost > 0 && UserManager.UserPlugIn.CheckForPlugIn(er.EnterpriseID, UserManager.ePlugIns.BeefCostings))
                {
                    // The cost is proportional to the share of the purchase used: Cost 50,
                    // QuantityPurchased 100 and quantity 10 give 5.
                    double amount = er.Cost * (quantityOfMedicine / er.QuantityPurchased);
                    IDManagement.ListManager lm = new IDManagement.ListManager("CostTypes");
                    // The cost type is looked up by its list item name in the CostTypes list.
                    int costTypeID = lm.GetItemID("General Medicine");
                    AllocatedCost ac = new AllocatedCost();
                    // The amount is charged to this animal as a total on the treatment's done
                    // date, with the stock supplier attached.
                    ac.SetValues(internalAnimalID, eAllocationType.Animal, doneDate, amount, costTypeID,
                        er.Supplier, "", eAllocationAmountUnit.Total, 0);
                    costList.Add(ac);
                }
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Updates both rows inside the caller's transaction; the caller must commit it.
        /// </summary>
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            base.writeToDatabase(false, pDa, true);
            writeToDatabase(false, pDa, true);
        } 

        /// <summary>
        /// Opens and commits its own transaction. The base lifecycle row is written first, then the
        /// treatment row, then each queued cost.
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            base.writeToDatabase(true, da, true);
            writeToDatabase(true, da, true);
            for (int i = 0; i < costList.Count; i++)
                ((AllocatedCost)costList[i]).AddToDatabaseTransaction(da);
            da.CommitTransaction();
        }

        /// <summary>
        /// Same sequence as AddToDatabase, but inside the caller's transaction, which the caller
        /// commits.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            if (isDuplicate)
                return;
            base.writeToDatabase(true, pDa, true);
            writeToDatabase(true, pDa, true);
            for (int i = 0; i < costList.Count; i++)
                ((AllocatedCost)costList[i]).AddToDatabaseTransaction(pDa);
        }

        /// <summary>
        /// Builds one column/value set for the treatment row and uses it either as an INSERT or as
        /// an UPDATE keyed by vetinaryEventID.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            // Stamps the modification time; the base row has already been written by the callers
            // before this line runs.
            dateOfLastUpdate = DateTime.Now;

            SqlStringBuilder ssb;
            if (pNewEntry)
                ssb = new SqlStringBuilder(eSqlStringType.Insert);
            else
                ssb = new SqlStringBuilder(eSqlStringType.Update);

            //Load up the sql string builder
            ssb.AddNameValue("VetinaryEventID", vetinaryEventID);
            ssb.AddNameValue("LifecycleEventID", lifecycleEventID);
            ssb.AddNameValue("MedicalStockID", medicalStockID);
            ssb.AddNameValue("Name", name);
            ssb.AddNameValue("Supplier", supplier);
            ssb.AddNameValue("Units", units);
            ssb.AddNameValue("Activity", activity);
            ssb.AddNameValue("BatchNumber", batchNumber);
            ssb.AddNameValue("CaseName", caseName);
            ssb.AddNameValue("CaseOpen", caseOpen);
            ssb.AddNameValue("FollowUp", followUp);
            ssb.AddNameValue("DateTreatmentFinished", dateTreatmentFinished);
            ssb.AddNameValue("DateWithdrawalMeat", dateWithdrawalMeat);
            ssb.AddNameValue("DateWithdrawalMilk", dateWithdrawalMilk);
            ssb.AddNameValue("DateWithdrawalOrganic", dateWithdrawalOrganic);
            ssb.AddNameValue("TreatmentCategoryID", treatCategoryID);
            ssb.AddNameValue("HealthCode", healthCode);
            ssb.AddNameValue("UdderQuarter", udderQuarter);
            ssb.AddNameValue("DateWithdrawalOther", dateWithdrawalOther);
            ssb.AddNameValue("QuantityOfMedicine", quantityOfMedicine);
            ssb.LastNameValue("ApplicationMethod", applicationMethod);

            if (pNewEntry)
            {
                string insertStr =
                    string.Format("INSERT INTO [VetinaryTreatment] ({0}) VALUES ({1})",
                    ssb.Columns, ssb.Values);
                pDa.InsertRow(insertStr, pTransaction);
            }
            else
            {
                // The update touches only the treatment row; the base row is written by the
                // separate base.writeToDatabase call.
                string updateStr =
                    string.Format("UPDATE [VetinaryTreatment] SET {0} WHERE VetinaryEventID = '{1}'",
                    ssb.SetString, vetinaryEventID);
                pDa.UpdateTable(updateStr, pTransaction, true);
            }
        }

        /// <summary>
        /// Loads the single non-superseded joined row for vetinaryEventID and copies its columns
        /// into this object's fields. Zero rows or several rows are reported through
        /// CheckSingleRow.
        /// </summary>
        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();
            string whereClause = "AND B.Superceded = 0";
            da.LoadJoinDatabaseTable("LifecycleEventID", "VetinaryEventID", vetinaryEventID, "VetinaryTreatment",
                                        "LifeCycleRecord", whereClause);
            string msg = string.Format(@"Problem with unique vetinary entries with single ID {0} Number of rows {1}",
                vetinaryEventID,
                da.ds.Tables[0].Rows.Count);
            da.CheckSingleRow(msg);                                   //Stops corruption elsewhere
            da.PopulateVariables(this);
        }

        /// <summary>
        /// True when the animal has a closed treatment whose health code contains pHealthcode and
        /// whose done date is within pAllowanceDays either side of pDate. Example: allowance 3
        /// covers three days before to three days after. A null code becomes empty, so the LIKE
        /// matches any non-null health code; quotes are doubled before being placed in SQL.
        /// </summary>
        public static bool DoesSimiliarEventExist(long pAnimalID, string pHealthcode, DateTime pDate, int pAllowanceDays)
        {
            DataAccess da = new DataAccess();
            string whereClause = string.Format("AND A.HealthCode like '%{0}%' AND B.State = '{1}' AND B.DoneDate >= '{2}' AND B.DoneDate <= '{3}'",
                (pHealthcode ?? string.Empty).Replace("'", "''"), (int)eLifecycleEventState.Closed, pDate.AddDays(-pAllowanceDays).ToString(SystemConstants.CULTURE), pDate.AddDays(pAllowanceDays).ToString(SystemConstants.CULTURE));

            da.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", pAnimalID, "VetinaryTreatment",
                                        "LifeCycleRecord", whereClause);

            // The view has no filter, so its count equals the number of rows returned.
            DataView dv = new DataView(da.ds.Tables[0]);
            if (dv.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Marks the case open in memory only; it reaches the database on the next write.
        /// </summary>
        public void SetCase(string pCaseName)
        {
            caseOpen = 1;
            caseName = pCaseName;
        }

        /// <summary>
        /// Does nothing when pCaseClosed is false. Otherwise it closes the case in memory and, in
        /// its own transaction, sets CaseOpen to 0 on every non-superseded treatment row of this
        /// animal that has the same case name.
        /// </summary>
        public void SetCaseStatus(bool pCaseClosed)
        {
            if (pCaseClosed)
            {
                caseOpen = 0;
                string whereClause = string.Format(" AND B.Superceded = 0 and A.CaseName='{0}'", (caseName ?? string.Empty).Replace("'", "''"));
                DataAccess dans = new DataAccess();
                DataAccess dau = new DataAccess();


                // The rows are read through a separate DataAccess object, so only the updates run
                // inside the transaction opened here.
                dau.StartTransaction();
                dans.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", internalAnimalID, "VetinaryTreatment",
                                            "LifeCycleRecord", whereClause);
                for (int i = 0; i < dans.ds.Tables[0].Rows.Count; i++)
                {
                    string updateStr =
                        string.Format("UPDATE [VetinaryTreatment] SET CaseOpen = 0 WHERE VetinaryEventID = {0}",
                            (long)dans.ds.Tables[0].Rows[i]["VetinaryEventID"]);
                    dau.UpdateTable(updateStr, true, false);
                }
                dau.CommitTransaction();
            }
        }

        /// <summary>
        /// Returns true when the animal has no closed treatment whose milk or meat withdrawal date
        /// falls on or after pRefDate. Otherwise it returns false and sets the outputs to the
        /// latest such milk and meat dates. Because one matching date is enough, one output can
        /// stay at DateTime(0) while the result is false.
        /// </summary>
        public static bool CheckAnyWithdrawal(long pInternalAnimalID, DateTime pRefDate, out DateTime pMilkWithdrawal, out DateTime pMeatWithdrawal)
        {
            bool ret = true;
            pMilkWithdrawal = new DateTime(0);
            pMeatWithdrawal = new DateTime(0);

            string whereClause = string.Format(@"and (DateWithdrawalMilk >= '{0}' or DateWithdrawalMeat >= '{1}') and LifeCycleRecord.State = '{2}' AND Animal.Superceded = '0' and LifeCycleRecord.Type = '{3}' ",
                pRefDate.ToString(SystemConstants.CULTURE), pRefDate.ToString(SystemConstants.CULTURE),
                (int)eLifecycleEventState.Closed, (int)eLifeCycleEventType.treatment);
            DataAccess da = new DataAccess();
            da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "Animal.InternalAnimalID", pInternalAnimalID,
                                            "Animal", "LifeCycleRecord", "VetinaryTreatment", whereClause);
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Milk and meat are tracked separately, so each output is the latest date at
                    // or after pRefDate for its own kind.
                    if ((DateTime)dr["DateWithdrawalMilk"] >= pRefDate && (DateTime)dr["DateWithdrawalMilk"] > pMilkWithdrawal)
                        pMilkWithdrawal = (DateTime)dr["DateWithdrawalMilk"];
                    if ((DateTime)dr["DateWithdrawalMeat"] >= pRefDate && (DateTime)dr["DateWithdrawalMeat"] > pMeatWithdrawal)
                        pMeatWithdrawal = (DateTime)dr["DateWithdrawalMeat"];
                }
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns the recorded quantity to the stock item, then clears the treatment row and
        /// finally deletes the base record through pDa.
        /// </summary>
        public void DeleteFromDatabaseTransaction(DataAccess pDa)
        {
            if (medicalStockID != 0)
            {
                MedicalStock er = new MedicalStock(medicalStockID);
                er.LoadFromDatabase();
                er.IncrementQuantity(quantityOfMedicine);
            }

            pDa.ClearDatabaseTableTransaction("VetinaryEventID", vetinaryEventID, "VetinaryTreatment");
            deleteFromDatabaseTransaction(pDa);
        }

        /// <summary>
        /// Edits a saved treatment. It reloads the current values first, so the old stock item and
        /// quantity are known when stock is adjusted, then overwrites the fields and writes both
        /// rows in one transaction.
        /// </summary>
        public void Update(long pMedicalStockID, string pDateOfUse, string pPersonAdministered,
                            string pDateTreatmentFinished, string pQuantityOfMedicineUsed, string pNotes, string pReason,
                            string pHealthCode, int pUdderQuarter, int pActivity)
        {
            // Stock adjustments below run through MedicalStock, before this object starts its
            // transaction.
            DataAccess da = new DataAccess();
            LoadFromDatabase();

            DateTime dtDateTreatmentFinished = Conversion.StringToDate(pDateTreatmentFinished);
            double dblQuantityOfMedicineUsed = Conversion.StringToDouble(pQuantityOfMedicineUsed);
            DateTime dtDoneDate = Conversion.StringToDate(pDateOfUse);

            // Changing the item returns the whole old quantity to the old item and takes the whole
            // new quantity from the new item. If the new item ID is 0, batch, name and withdrawal
            // dates keep their old values.
            if (pMedicalStockID != medicalStockID)
            {
                if (medicalStockID != 0)
                {
                    //increment old medicine
                    MedicalStock oldMed = new MedicalStock(medicalStockID);
                    oldMed.LoadFromDatabase();
                    oldMed.IncrementQuantity(quantityOfMedicine);
                }

                if (pMedicalStockID != 0)
                {
                    //decrement new medicine
                    MedicalStock newMed = new MedicalStock(pMedicalStockID);
                    newMed.LoadFromDatabase();

                    BatchNumber = newMed.BatchNumber;
                    Name = newMed.Name;
                    ApplicationMethod = newMed.ApplicationMethod;
                    Supplier = newMed.Supplier;
                    Units = newMed.Units;

                    dateWithdrawalMeat = dtDateTreatmentFinished.AddDays(newMed.MeatWithdrawalPeriod);
                    dateWithdrawalMilk = dtDateTreatmentFinished.AddHours(newMed.MilkWithdrawalPeriod);
                    dateWithdrawalOther = dtDateTreatmentFinished.AddDays(newMed.OtherWithdrawalPeriod);
                    dateWithdrawalOrganic = dtDateTreatmentFinished.AddDays(newMed.OrganicWithdrawalPeriod);

                    newMed.DecrementQuantity(dblQuantityOfMedicineUsed);
                }
            }
            else
            {
                // Same item: only the difference moves. Example: old 10, new 6 returns 4 to stock;
                // old 6, new 10 takes 4 more.
                if ((quantityOfMedicine != dblQuantityOfMedicineUsed) && (medicalStockID != 0))
                {
                    MedicalStock newMed = new MedicalStock(medicalStockID);
                    newMed.LoadFromDatabase();
                    if (quantityOfMedicine > dblQuantityOfMedicineUsed)
                        newMed.IncrementQuantity(quantityOfMedicine - dblQuantityOfMedicineUsed);
                    else if (quantityOfMedicine < dblQuantityOfMedicineUsed)
                        newMed.DecrementQuantity(dblQuantityOfMedicineUsed - quantityOfMedicine);
                    else
                        new ErrorLog(new Exception(), "Unreachable code reached");
                }

                // Withdrawal dates are recalculated from the same item only when the finish date
                // changes.
                if ((medicalStockID != 0) && (dtDateTreatmentFinished != dateTreatmentFinished))
                {
                    MedicalStock med = new MedicalStock(medicalStockID);
                    med.LoadFromDatabase();
                    dateWithdrawalMeat = dtDateTreatmentFinished.AddDays(med.MeatWithdrawalPeriod);
                    dateWithdrawalMilk = dtDateTreatmentFinished.AddHours(med.MilkWithdrawalPeriod);
                    dateWithdrawalOther = dtDateTreatmentFinished.AddDays(med.OtherWithdrawalPeriod);
                    dateWithdrawalOrganic = dtDateTreatmentFinished.AddDays(med.OrganicWithdrawalPeriod);
                }
            }


            // Each edit appends a new line with the date and reason to any earlier reasons.
            reasonForChange += "\nChanged " + DateTime.Now.ToShortDateString() + " " + pReason;
            doneBy = pPersonAdministered;
            notes = pNotes;
            doneDate = dtDoneDate;
            healthCode = pHealthCode;
            activity = pActivity;
            udderQuarter = pUdderQuarter;
            dateTreatmentFinished = dtDateTreatmentFinished;
            quantityOfMedicine = dblQuantityOfMedicineUsed;
            medicalStockID = pMedicalStockID;

            // A superseded record is written as a new row with a fresh treatment ID and superceded
            // cleared, keeping the existing lifecycleEventID; otherwise both rows are updated in
            // place.
            if (superceded == 1)
            {
                superceded = 0;

                IDManagement.IDManager IDManager = new IDManagement.IDManager("VetinaryTreatmentID");
                vetinaryEventID = IDManager.CurrentID;
                eventID = vetinaryEventID;

                da.StartTransaction();
                base.writeToDatabase(true, da, true);
                writeToDatabase(true, da, true);
            }
            else
            {
                da.StartTransaction();
                base.writeToDatabase(false, da, true);
                writeToDatabase(false, da, true);
            }

            da.CommitTransaction();
        }
        #endregion
    }
}
