/*
 * Models a lot record, writes it to the Lot table, and builds display tables of lots joined with
 * item batches, finished goods or animals. All writes go through one private method that builds an
 * INSERT or UPDATE from every field; the public wrappers either open and commit their own
 * transaction or join a caller's. The listing methods load a joined table and then run format
 * helpers, which add text columns for dates, enum names and company names. The item batch helper
 * must run before the lot helper whenever titles include batch details, because the titles read
 * its columns. Each listing method stores the enterprise ID first, because the helpers choose US
 * or British date format from it.
 */
using System;
using System.Data;
using System.Web;

using DatabaseInteraction;
using Utilities;
using IDManagement;
using EnterpriseManager;
using LifecycleManager;
using AnimalManager;

namespace ValueChainManager
{
    public class Lot
    {
        /// <summary>
        /// Key of the Lot row. The UPDATE and every single-lot load, listing and delete match on
        /// it, and zero makes LoadFromDatabase, ListLotAnimals and DeleteLot log an error.
        /// </summary>
        private long internalLotID;
        /// <summary>
        /// Holds an eLotType as its int value; formatLotForDisplay casts the stored column back to
        /// eLotType to get its name.
        /// </summary>
        private int lotType;
        /// <summary>
        /// The cut and kill plan IDs are set only through their properties and are written as zero
        /// otherwise.
        /// </summary>
        private long cutPlanID;
        private long killPlanID;
        /// <summary>
        /// formatLotForDisplay treats zero in either processor ID as no processor and leaves that
        /// text column empty.
        /// </summary>
        private long primaryProcessorEnterpriseID;
        private long secondaryProcessorEnterpriseID;
        private long enterpriseID;
        private long addedByInternalUserID;
        private DateTime expectedCompletionDate;
        private DateTime lotCreationDate;
        /// <summary>
        /// Has no property; writeToDatabase stamps it with the current time before each insert or
        /// update.
        /// </summary>
        private DateTime dateLastUpdated;
        /// <summary>
        /// Holds an eLotState as its int value; the creating constructor starts it at 1.
        /// </summary>
        private int status;
        private string primaryProcessorPO;

        #region get/set things                               
        public long InternalLotID
        {
            set { this.internalLotID = value; }
            get { return internalLotID; }
        }
        public long EnterpriseID
        {
            set { this.enterpriseID = value; }
            get { return enterpriseID; }
        }
        public long AddedByInternalUserID
        {
            set { this.addedByInternalUserID = value; }
            get { return addedByInternalUserID; }
        }
        public int LotType
        {
            set { this.lotType = value; }
            get { return lotType; }
        }
        public int Status
        {
            set { this.status = value; }
            get { return status; }
        }
        public long CutPlanID
        {
            set { this.cutPlanID = value; }
            get { return cutPlanID; }
        }
        public long KillPlanID
        {
            set { this.killPlanID = value; }
            get { return killPlanID; }
        }
        public long PrimaryProcessorEnterpriseID
        {
            set { this.primaryProcessorEnterpriseID = value; }
            get { return primaryProcessorEnterpriseID; }
        }
        public long SecondaryProcessorEnterpriseID
        {
            set { this.secondaryProcessorEnterpriseID = value; }
            get { return secondaryProcessorEnterpriseID; }
        }
        public DateTime ExpectedCompletionDate
        {
            set { this.expectedCompletionDate = value; }
            get { return expectedCompletionDate; }
        }
        public string PrimaryProcessorPO
        {
            set { this.primaryProcessorPO = value; }
            get { return primaryProcessorPO; }
        }
        public DateTime LotCreationDate
        {
            set { this.lotCreationDate = value; }
            get { return lotCreationDate; }
        }
        #endregion
        #region construction functions
        public Lot()
        {
        }
        /// <summary>
        /// Starts a new lot. It takes the ID from IDManager's CurrentID for the LotID key, stamps
        /// the creation date with local time and sets status 1. Nothing is stored until
        /// AddToDatabase or AddToDatabaseTransaction is called.
        /// </summary>
        public Lot(long pInternalUserID, long pEnterpriseID, DateTime pExpectedCompletionDate, eLotType pType)
        {
            this.enterpriseID = pEnterpriseID;
            this.lotType = (int)pType;
            IDManager idm = new IDManager("LotID");
            this.internalLotID = idm.CurrentID;
            this.lotCreationDate = DateTime.Now;
            this.addedByInternalUserID = pInternalUserID;            
            this.expectedCompletionDate = pExpectedCompletionDate;
            this.status = 1;
        }
        /// <summary>
        /// Sets only the key. Call LoadFromDatabase to fill the other fields, or use the object to
        /// list or delete by ID.
        /// </summary>
        public Lot(long pInternalLotID)
        {
            this.internalLotID = pInternalLotID;
        }
        /// <summary>
        /// Inserts through the caller's DataAccess, so the caller must already have started the
        /// transaction and commits it together with any other writes.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            this.writeToDatabase(pDa, true, true);
        }
        /// <summary>
        /// Stand-alone insert that opens its own DataAccess and transaction and commits right after
        /// the single insert.
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            AddToDatabaseTransaction(da);
            da.CommitTransaction();
        }
        /// <summary>
        /// Updates the existing row inside the caller's transaction; the caller commits.
        /// </summary>
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            this.writeToDatabase(pDa, true, false); //True for transaction false for existing
        }
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            UpdateDatabaseTransaction(da);
            da.CommitTransaction();
        }

        /// <summary>
        /// Builds one column list from all thirteen fields and uses it for both insert and update,
        /// so a new column is added here once for both paths. pTransaction goes straight to
        /// DataAccess, and every caller in this class passes true.
        /// </summary>
        private void writeToDatabase(DataAccess pDa, bool pTransaction, bool pNewEntry) //True for transaction false for existing
        {
            // Stamped before the builder reads it, so the stored DateLastUpdated matches this
            // write.
            this.dateLastUpdated = DateTime.Now;

            SqlStringBuilder sb;
            string sql;

            if (pNewEntry)
                sb = new SqlStringBuilder(eSqlStringType.Insert);
            else
                sb = new SqlStringBuilder(eSqlStringType.Update);

            sb.AddNameValue("InternalLotID", this.internalLotID);
            sb.AddNameValue("LotType", this.lotType);
            sb.AddNameValue("CutPlanID", this.cutPlanID);
            sb.AddNameValue("KillPlanID", this.killPlanID);
            sb.AddNameValue("Status", this.status);
            sb.AddNameValue("LotCreationDate", this.lotCreationDate);
            sb.AddNameValue("ExpectedCompletionDate", this.expectedCompletionDate);
            sb.AddNameValue("DateLastUpdated", this.dateLastUpdated);
            sb.AddNameValue("AddedByInternalUserID", this.addedByInternalUserID);
            sb.AddNameValue("PrimaryProcessorPO", this.primaryProcessorPO);
            sb.AddNameValue("PrimaryProcessorEnterpriseID", this.primaryProcessorEnterpriseID);
            sb.AddNameValue("SecondaryProcessorEnterpriseID", this.secondaryProcessorEnterpriseID);
            // EnterpriseID is the final pair and goes through LastNameValue; any further columns
            // belong above this call with AddNameValue.
            sb.LastNameValue("EnterpriseID", this.enterpriseID);

            if (pNewEntry)
            {
                sql = String.Format("INSERT INTO [Lot] ({0}) VALUES ({1})", sb.Columns, sb.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                // The row is found by the in-memory InternalLotID, which is also in the SET list,
                // so the key must be loaded or set before UpdateDatabase.
                sql = String.Format("UPDATE [Lot] SET {0} WHERE InternalLotID = {1}", sb.SetString, this.internalLotID);
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }
        /// <summary>
        /// The default overload builds full titles, which need the item batch text columns.
        /// </summary>
        private void formatLotForDisplay(ref DataTable dt)
        {
            this.formatLotForDisplay(ref dt, true);
        }
        /// <summary>
        /// Adds seven text columns and fills them for each row. Adding a column whose name already
        /// exists throws, so this runs once per table. With pIncludeTitle true, the table must
        /// already hold SupplierText, ExpectedSlaughterDateText and ExpectedNumber.
        /// </summary>
        private void formatLotForDisplay(ref DataTable dt, bool pIncludeTitle)
        {
            dt.Columns.Add("TitleText", typeof(String));
            dt.Columns.Add("TypeText", typeof(String));
            dt.Columns.Add("StateText", typeof(String));
            dt.Columns.Add("CompletionDateText", typeof(String));
            dt.Columns.Add("CreationDateText", typeof(String));
            dt.Columns.Add("PrimaryProcessorText", typeof(String));
            dt.Columns.Add("SecondaryProcessorText", typeof(String));
            // The culture comes from this.enterpriseID, not from each row. For the short "d"
            // pattern, en-US gives month/day/year and en-GB gives day/month/year.
            IFormatProvider dateFormat = new System.Globalization.CultureInfo("en-GB", true);
            if (Conversion.IsUSAOnEnt(this.enterpriseID)) { dateFormat = new System.Globalization.CultureInfo("en-US", true); }

            for (int ii = 0; ii < dt.Rows.Count; ii++)
            {
                dt.Rows[ii]["TypeText"] = ((eLotType)dt.Rows[ii]["LotType"]).ToString();
                // Status is parsed from its trimmed text, so any numeric column type works.
                // LotType is cast directly and must come back as an int.
                dt.Rows[ii]["StateText"] = ((eLotState)Int32.Parse(dt.Rows[ii]["Status"].ToString().Trim())).ToString();  
                // An ID of zero means no processor, so the text column stays DBNull and reads as
                // an empty string below.
                if (dt.Rows[ii]["PrimaryProcessorEnterpriseID"].ToString().Trim() != "0")
                {
                    DataRow drPrimary = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long)dt.Rows[ii]["PrimaryProcessorEnterpriseID"]);
                    dt.Rows[ii]["PrimaryProcessorText"] = drPrimary["CompanyName"].ToString().Trim();
                }
                if (dt.Rows[ii]["SecondaryProcessorEnterpriseID"].ToString().Trim() != "0")
                {
                    DataRow drSecondary = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long)dt.Rows[ii]["SecondaryProcessorEnterpriseID"]);
                    dt.Rows[ii]["SecondaryProcessorText"] = drSecondary["CompanyName"].ToString().Trim();
                }
                dt.Rows[ii]["CompletionDateText"] = ((DateTime)dt.Rows[ii]["ExpectedCompletionDate"]).ToString("d", dateFormat);
                dt.Rows[ii]["CreationDateText"] = ((DateTime)dt.Rows[ii]["LotCreationDate"]).ToString("d", dateFormat);

                // Only the first five characters of the plant name go into the title; for example,
                // "Processing" becomes "Proce".
                string primaryPlant = dt.Rows[ii]["PrimaryProcessorText"].ToString().Trim();
                if (primaryPlant.Length > 5)
                {
                    primaryPlant = primaryPlant.Substring(0, 5);
                }
                if (pIncludeTitle)
                {
                    // Supplier names are cut to nine characters.
                    string supplier = dt.Rows[ii]["SupplierText"].ToString().Trim();
                    if (supplier.Length > 9)
                    {
                        supplier = supplier.Substring(0, 9);
                    }
                    // Example: lot 42, ExpectedNumber 30, type name T, plant "Proce", supplier
                    // "SupplierA" and slaughter date text D give "42-30 T-Proce-SupplierA-D",
                    // before the state is appended.
                    dt.Rows[ii]["TitleText"] = dt.Rows[ii]["InternalLotID"] + "-" + dt.Rows[ii]["ExpectedNumber"]
                        + " " + dt.Rows[ii]["TypeText"] + "-" + primaryPlant + "-" + supplier + "-" + dt.Rows[ii]["ExpectedSlaughterDateText"];
                }
                else
                {
                    // Without batch details the title is type, plant and completion date, such as
                    // "T-Proce-" followed by the completion date text.
                    dt.Rows[ii]["TitleText"] = dt.Rows[ii]["TypeText"] + "-" + primaryPlant + "-" + dt.Rows[ii]["CompletionDateText"];
                }
                // Every title, with or without batch details, ends with the state name in
                // brackets.
                dt.Rows[ii]["TitleText"] = dt.Rows[ii]["TitleText"].ToString() + "(" + dt.Rows[ii]["StateText"].ToString().Trim() + ")";
            }
        }
        /// <summary>
        /// Adds five text columns that the titles in formatLotForDisplay read, so it must run
        /// before that method on item batch tables.
        /// </summary>
        private void formatItemBatchForDisplay(ref DataTable dt)
        {
            dt.Columns.Add("PriceUnitText", typeof(String));
            dt.Columns.Add("ExpectedSlaughterDateText", typeof(String));
            dt.Columns.Add("ExpectedArrivalDateText", typeof(String));
            dt.Columns.Add("ActualArrivalDateText", typeof(String));
            dt.Columns.Add("SupplierText", typeof(String));
            IFormatProvider dateFormat = new System.Globalization.CultureInfo("en-GB", true);
            if (Conversion.IsUSAOnEnt(this.enterpriseID)) { dateFormat = new System.Globalization.CultureInfo("en-US", true); }

            for (int ii = 0; ii < dt.Rows.Count; ii++)
            {
                // An empty ItemPriceUnit (DBNull reads as "") leaves PriceUnitText empty instead
                // of reaching the enum cast.
                if (dt.Rows[ii]["ItemPriceUnit"].ToString().Trim() != "")
                {
                    dt.Rows[ii]["PriceUnitText"] = ((eUnitType)dt.Rows[ii]["ItemPriceUnit"]).ToString();
                }

                dt.Rows[ii]["ExpectedSlaughterDateText"] = convertDate(dateFormat, dt.Rows[ii], "ExpectedSlaughterDate");
                dt.Rows[ii]["ActualArrivalDateText"] = convertDate(dateFormat, dt.Rows[ii], "ActualAnimalArrivalDate");
                dt.Rows[ii]["ExpectedArrivalDateText"] = convertDate(dateFormat, dt.Rows[ii], "ExpectedAnimalArrivalDate");

                // SupplierText stays empty for supplier ID zero, and the title then gets an empty
                // supplier segment.
                if (dt.Rows[ii]["SupplierEnterpriseID"].ToString().Trim() != "0")
                {
                    DataRow dr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long)dt.Rows[ii]["SupplierEnterpriseID"]);
                    dt.Rows[ii]["SupplierText"] = dr["CompanyName"].ToString().Trim();
                }
            }
        }
        /// <summary>
        /// The delivery company is looked up for every row, so DeliveryEnterpriseID must hold a
        /// long in each row.
        /// </summary>
        private void formatFinishedGoodForDisplay(ref DataTable dt)
        {
            dt.Columns.Add("IsFinishedText", typeof(String));
            dt.Columns.Add("DeliveryDateText", typeof(String));
            dt.Columns.Add("ReceivedDateText", typeof(String));
            dt.Columns.Add("DeliverToText", typeof(String));
            IFormatProvider dateFormat = new System.Globalization.CultureInfo("en-GB", true);
            if (Conversion.IsUSAOnEnt(this.enterpriseID)) { dateFormat = new System.Globalization.CultureInfo("en-US", true); }

            for (int ii = 0; ii < dt.Rows.Count; ii++)
            {
                // IsFinished is compared as text, so only a value that prints as "1" gives Yes;
                // anything else, including DBNull, gives No.
                if (dt.Rows[ii]["IsFinished"].ToString().Trim() == "1")
                { dt.Rows[ii]["IsFinishedText"] = "Yes"; }
                else { dt.Rows[ii]["IsFinishedText"] = "No"; }

                dt.Rows[ii]["DeliveryDateText"] = convertDate(dateFormat, dt.Rows[ii], "DeliveryDate");
                DataRow dr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long)dt.Rows[ii]["DeliveryEnterpriseID"]);
                dt.Rows[ii]["DeliverToText"] = dr["CompanyName"].ToString().Trim();
                dt.Rows[ii]["ReceivedDateText"] = convertDate(dateFormat, dt.Rows[ii], "ReceivedDate");
            }
        }
        /// <summary>
        /// Returns an empty string both for DBNull, whose text is empty, and for new DateTime(0).
        /// That is the default DateTime value that unset date fields hold, so unset dates show
        /// blank rather than as the minimum date.
        /// </summary>
        private string convertDate(IFormatProvider pDateFormat, DataRow pRow, string pColName)
        { //Remember time is stored as 2012-10-17 00:00:00.0000000 +00:00 
          //So can use this as teh overwritten value needs to be "".
            string dateString = "";
            if (pRow[pColName].ToString().Trim() != "")
            {
                DateTime dt = (DateTime)pRow[pColName];
                if (dt != new DateTime(0))
                {
                    dateString = dt.ToString("d", pDateFormat);
                }
            }
            return dateString;
        }

        #endregion
        #region listing information
        

        /// <summary>
        /// Joins Lot and ItemBatch on InternalLotID, with SupplierEnterpriseID as the filter
        /// column. Item batch formatting runs first because the titles read its columns.
        /// </summary>
        public DataTable ListSupplierLotsWithItemBatch(long pEnterpriseID)
		{
			string sqlWhere = "";
            // Stored so the formatters use the date culture of the enterprise asking for the list.
            this.enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalLotID", "SupplierEnterpriseID", pEnterpriseID, "Lot", "ItemBatch", sqlWhere);
            DataTable dt = da.ds.Tables[0];
            this.formatItemBatchForDisplay(ref dt);
            this.formatLotForDisplay(ref dt);
            return dt;
        }
        /// <summary>
        /// Builds the animal list for the lot's item batch. It loads the batch, pulls
        /// non-superceded animals on its movement out that have beef event records or none, runs
        /// them through BeefStatistics, then fills a herd name for each row.
        /// </summary>
        public DataTable ListLotAnimals()
        {
            if (this.internalLotID == 0)
            {
                new ErrorLog(new Exception(), "Lot ID not set");
            }
            ItemBatch ib = new ItemBatch(this.internalLotID);
            ib.LoadFromDatabase();
            DataAccess daAnimal = new DataAccess();
            // -1 goes into the filter when the batch has no positive MovementOutID.
            long internalMovementOutID = -1;
            if (ib.MovementOutID > 0) { 
                internalMovementOutID = ib.MovementOutID;
            }
            // The IS NULL branch keeps animals that come back from the outer join with no
            // lifecycle record at all.
            string sqlWhere = String.Format("AND Animal.Superceded = '0' and Animal.MovementOutID = {0} and (LifecycleRecord.Type = {1} OR LifecycleRecord.Type IS NULL) ",
                internalMovementOutID, (int)eLifecycleRecordType.BeefEvent);
            daAnimal.LoadTripleOuterJoinDatabaseTable("MovementOutID", "InternalAnimalID", "LifecycleEventID",
                "ItemBatch.MovementOutID", ib.MovementOutID, "ItemBatch", "Animal", "LifeCycleRecord", "BeefEvent", sqlWhere);
            DataTable dt = daAnimal.ds.Tables[0];

            BeefStatistics beefStatistics = new BeefStatistics();
            DataView dv = beefStatistics.BuildAnimalPerformanceTableWithCarcass(dt);
                      
            for (int ii = 0; ii < dv.Count; ii++)
            {
                    Animal animal = new Animal((long)dv[ii]["InternalAnimalID"]);
                    Herd herd = new Herd(animal.InternalHerdID);
                    DataRow drHerd = herd.ViewHerd();
                    // Falls back to the ministry herd number when the friendly name is blank.
                    string herdName = drHerd["FriendlyName"].ToString().Trim();
                    if (herdName == "") { herdName = drHerd["MinistryHerdNumber"].ToString().Trim(); }
                    dv[ii]["HerdName"] = herdName;
            }
          // DataView.Table returns the underlying table, so any sort or row filter held by the
          // view is not carried into the result.
          return dv.Table;
        }
        /// <summary>
        /// Same as the supplier list but filtered on PrimaryProcessorEnterpriseID.
        /// </summary>
        public DataTable ListPrimaryProcessorLotsWithItemBatch(long pEnterpriseID)
        {
            string sqlWhere = "";
            this.enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalLotID", "PrimaryProcessorEnterpriseID", pEnterpriseID, "Lot", "ItemBatch", sqlWhere);
            DataTable dt = da.ds.Tables[0];
            this.formatItemBatchForDisplay(ref dt);
            this.formatLotForDisplay(ref dt);
            return dt;
        }
        /// <summary>
        /// Joins finished goods filtered on ProcessorEnterpriseID. Titles are built without batch
        /// details, so the lot formatter can run before the finished good formatter here.
        /// </summary>
        public DataTable ListProcessorLotsWithOutputFinishedGoods(long pEnterpriseID)
        {
            string sqlWhere = "";
            this.enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalLotID", "ProcessorEnterpriseID", pEnterpriseID, "Lot", "FinishedGood", sqlWhere);
            DataTable dt = da.ds.Tables[0];
            this.formatLotForDisplay(ref dt, false);
            this.formatFinishedGoodForDisplay(ref dt);
            return dt;
        }
        public DataTable ListMyExpectedActualFinishedGoods(long pEnterpriseID)
        {
            // Keeps only finished goods with IsPlanned = 0; the text starts with AND and is passed
            // to the join as its extra where clause.
            string sqlWhere = string.Format(" AND IsPlanned = 0");
            this.enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalLotID", "DeliveryEnterpriseID", pEnterpriseID, "Lot", "FinishedGood", sqlWhere);
            DataTable dt = da.ds.Tables[0];
            this.formatLotForDisplay(ref dt, false);
            this.formatFinishedGoodForDisplay(ref dt);
            return dt;
        }
        /// <summary>
        /// Same query as ListMyExpectedActualFinishedGoods without the IsPlanned condition, so
        /// planned and unplanned rows both come back.
        /// </summary>
        public DataTable ListExpectedFinishedGoods(long pEnterpriseID)
        {
            string sqlWhere = "";
            this.enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalLotID", "DeliveryEnterpriseID", pEnterpriseID, "Lot", "FinishedGood", sqlWhere);
            DataTable dt = da.ds.Tables[0];
            this.formatLotForDisplay(ref dt, false);
            this.formatFinishedGoodForDisplay(ref dt);
            return dt;
        }


        
        /// <summary>
        /// Filters on the lot owner's EnterpriseID rather than on a supplier or processor column.
        /// </summary>
        public DataTable ListLotsWithItemBatch(long pEnterpriseID)
        {
            this.enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalLotID", "EnterpriseID", pEnterpriseID, "Lot", "ItemBatch", "");
            DataTable dt = da.ds.Tables[0];
            this.formatItemBatchForDisplay(ref dt);
            this.formatLotForDisplay(ref dt);
            return dt;
        }

        #endregion listing information
        #region managing data in object
        /// <summary>
        /// Loads the Lot rows for internalLotID and passes CheckSingleRow a message that carries
        /// the row count. It then gives this object to PopulateVariables to fill from the loaded
        /// table.
        /// </summary>
        public void LoadFromDatabase()
        {
            if (this.internalLotID == 0)
            {
                Exception ee = new Exception(); string ss = String.Format("No Lot set for loadFromDatabase");
                ErrorLog el = new ErrorLog(ee, ss);
            }
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalLotID", this.internalLotID, "Lot");
            string st = String.Format("Problem with unique Lot entries with single ID {0} Number of rows {1}", this.internalLotID, da.ds.Tables[0].Rows.Count);
            da.CheckSingleRow(st);
            da.PopulateVariables(this);
        }
        #endregion managing data in object
        #region managing individual items
        
        /// <summary>
        /// Clears rows keyed by this InternalLotID from Lot, FinishedGood, ItemBatch,
        /// FinishedGoodMapper and CutPlan, all in one transaction that is committed after the last
        /// clear.
        /// </summary>
        public void DeleteLot()
        {
            if (this.internalLotID == 0)
            {
                Exception ee = new Exception(); string ss = String.Format("No Lot ID set for DeleteLot");
                ErrorLog el = new ErrorLog(ee, ss);
            }

            DataAccess da = new DataAccess();
            da.StartTransaction();
            da.ClearDatabaseTableTransaction("InternalLotID", this.internalLotID, "Lot");
            da.ClearDatabaseTableTransaction("InternalLotID", this.internalLotID, "FinishedGood");
            da.ClearDatabaseTableTransaction("InternalLotID", this.internalLotID, "ItemBatch");
            da.ClearDatabaseTableTransaction("InternalLotID", this.internalLotID, "FinishedGoodMapper");
            da.ClearDatabaseTableTransaction("InternalLotID", this.internalLotID, "CutPlan");
            da.CommitTransaction();
        }
        #endregion managing individual items
    }
}
