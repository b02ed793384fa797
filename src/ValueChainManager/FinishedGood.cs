/*
 * Represents one finished-good item of a lot in the FinishedGood table. An item is either planned
 * (IsPlanned = 1) or actual (IsPlanned = 0), and an actual item is identified by its ErpID. Three
 * constructors set IsPlanned to 1 and fill keys in memory, and one of them picks the next free
 * item number. The ERP-ID constructor loads the actual row at once. writeToDatabase builds the
 * INSERT or UPDATE for all fields, deletions also clear matching FinishedGoodMapper rows, and
 * ListFinishedGoods returns rows with added display text. Missing keys are reported through
 * ErrorLog, which throws, so each such check stops its method.
 */
using System;
using System.Linq;
using System.Data;
using DatabaseInteraction;

namespace ValueChainManager
{
    public class FinishedGood
    {
        private long internalLotID;
        private long cutPlanID;
        private int itemNo;
        private string name;
        private int items;
        private double weight;
        private string erpID;
        private int processingStage;
        private int isPlanned;
        private double itemsPerCarcass;
        private double percentageHotWeight;
        private double perItemWeight;
        private double percentageAssignedCost;
        private int isFinished;
        private DateTime dateLastUpdated;
        private string itemPO;
        private decimal itemCost;
        private long processorEnterpriseID;
        private DateTime deliveryDate;
        private long deliveryEnterpriseID;
        private string carrier;
        private double receivedWeight;
        private int receivedItems;
        private DateTime receivedDate;
        private DateTime readyToShipDate;
        private string notes;

        /// <summary>
        /// Starts false and is set to true only when LoadPlannedFromDatabase or
        /// LoadActualFromDatabase finds a row. It is a field rather than a property, so
        /// DuplicateFinishedGood does not copy it.
        /// </summary>
        public Boolean DoesExist;

#region get/set

        public long ProcessorEnterpriseID
        {
            get { return processorEnterpriseID; }
            set { processorEnterpriseID = value; }
        }

        public DateTime DeliveryDate
        {
            get { return deliveryDate; }
            set { deliveryDate = value; }
        }

        public long DeliveryEnterpriseID
        {
            get { return deliveryEnterpriseID; }
            set { deliveryEnterpriseID = value; }
        }

        public string Carrier
        {
            get { return carrier; }
            set { carrier = value; }
        }

        public string ItemPO
        {
            get { return itemPO; }
            set { itemPO = value; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }
        public int ProcessingStage
        {
            get { return processingStage; }
            set { processingStage = value; }
        }

        public int IsFinished
        {
            get { return isFinished; }
            set { isFinished = value; }
        }

        public double ReceivedWeight
        {
            get { return receivedWeight; }
            set { receivedWeight = value; }
        }
        public int ReceivedItems
        {
            get { return receivedItems; }
            set { receivedItems = value; }
        }
        public DateTime ReceivedDate
        {
            get { return receivedDate; }
            set { receivedDate = value; }
        }
        public DateTime ReadyToShipDate
        {
            get { return readyToShipDate; }
            set { readyToShipDate = value; }
        }
        public int ItemNo
        {
            get { return itemNo; }
            set { itemNo = value; }
        }
        public int Items
        {
            get { return items; }
            set { items = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ErpID
        {
            get { return erpID; }
            set { erpID = value; }
        }

        public int IsPlanned
        {
            get { return isPlanned; }
            set { isPlanned = value; }
        }

       
        public double Weight
        {
            get { return weight; }
            set { weight = value; }
        }
        public double ItemsPerCarcass
        {
            get { return itemsPerCarcass; }
            set { itemsPerCarcass = value; }
        }
        public double PercentageHotWeight
        {
            get { return percentageHotWeight; }
            set { percentageHotWeight = value; }
        }

        public double PerItemWeight
        {
            get { return perItemWeight; }
            set { perItemWeight = value; }
        }

        public double PercentageAssignedCost
        {
            get { return percentageAssignedCost; }
            set { percentageAssignedCost = value; }
        }

        public decimal ItemCost
        {
            get { return itemCost; }
            set { itemCost = value; }
        }

#endregion
        /// <summary>
        /// internalLotID and processingStage are assigned before GetNextItemNo runs, because that
        /// method filters on both and throws through ErrorLog when either is zero.
        /// </summary>
        public FinishedGood(long pInternalLotID, int pProcessingStage, DateTime pExpectedDeliveryDate)
        {
            internalLotID = pInternalLotID;
            processingStage = pProcessingStage;
            isPlanned = 1;
            deliveryDate = pExpectedDeliveryDate;
            itemNo = GetNextItemNo(1);
        }

        public FinishedGood( long pInternalLotID, int pItemNo, int pProcessingStage)
        {
            internalLotID = pInternalLotID;
            processingStage = pProcessingStage;
            isPlanned = 1;
            itemNo = pItemNo;
        }
        /// <summary>
        /// Loads the actual (IsPlanned = 0) row for this ERP ID immediately. isPlanned keeps its
        /// default of 0, and a pItemNo of 0 or less leaves the item number out of the filter.
        /// </summary>
        public FinishedGood(long pInternalLotID, string pID, int pItemNo)
        {
            internalLotID = pInternalLotID;
            itemNo = pItemNo;
            erpID = pID;
            LoadActualFromDatabase();
        }

        /// <summary>
        /// Fills the actual-delivery fields in memory only. isPlanned is not changed, so a planned
        /// object passed through here still saves and updates as a planned row.
        /// </summary>
        public void SetActualValues(DateTime pActualDeliveryDate, string pName, double pWeight, int pItems, long pProcessorEnterpriseID, long pDeliveryEnterpriseID, string poN, int pProcessingStage)
        {
            processorEnterpriseID = pProcessorEnterpriseID;
            deliveryDate = pActualDeliveryDate;
            deliveryEnterpriseID = pDeliveryEnterpriseID;
            name = pName;
            weight = pWeight;
            items = pItems;
            itemPO = poN;
            processingStage = pProcessingStage;
        }

        /// <summary>
        /// Changes memory only; nothing is saved until AddToDatabase or UpdateDatabase runs.
        /// </summary>
        public void SetReceivedValues(DateTime pReceivedDate, double pReceivedWeight, int pReceivedItems)
        {
            receivedDate = pReceivedDate;
            receivedWeight = pReceivedWeight;
            receivedItems = pReceivedItems;
        }
        /// <summary>
        /// Sets only the lot ID; DuplicateFinishedGood uses it as the empty target of its property
        /// copy.
        /// </summary>
        public FinishedGood(long pInternalLotID)
        {
            internalLotID = pInternalLotID;
        }

        /// <summary>
        /// Copies every readable public property of pOldGood onto a new object for pNewLotID,
        /// matching by name and assignable type. Values held only in fields without a property,
        /// such as cutPlanID, dateLastUpdated and DoesExist, stay at their defaults.
        /// </summary>
        public static FinishedGood DuplicateFinishedGood(FinishedGood pOldGood, long pNewLotID)
        {

            FinishedGood duplicateFinishedGood = new FinishedGood(pNewLotID);
            System.Reflection.PropertyInfo[] myProperty = duplicateFinishedGood.GetType().GetProperties();
            foreach (System.Reflection.PropertyInfo passedObject in pOldGood.GetType().GetProperties())
            {
                if (passedObject.CanRead)
                {
                    foreach (System.Reflection.PropertyInfo myCurrentProperty in myProperty)
                    {
                        if (myCurrentProperty.Name == passedObject.Name && myCurrentProperty.PropertyType.IsAssignableFrom(passedObject.PropertyType))
                        {
                            myCurrentProperty.SetValue(duplicateFinishedGood, passedObject.GetValue(pOldGood, null), null);
                            break;
                        }//if
                    }//forMyProperty
                }//if can read old property
            }
            // The lot ID has no public property, so it is set here directly. The copy keeps the
            // old item number and stage, so saving it under the new lot reuses those keys.
            duplicateFinishedGood.internalLotID = pNewLotID;
            return duplicateFinishedGood;
        }
        public FinishedGood( long pInternalLotID, int pItemNo)
        {
            internalLotID = pInternalLotID;
            isPlanned = 1;
            itemNo = pItemNo;
        }

        /// <summary>
        /// Arguments are passed as (DataAccess, transaction, new entry), so this call inserts
        /// within the caller's transaction, and the caller owns the commit.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(pDa, true, true);
        }

        /// <summary>
        /// Opens its own transaction and commits it around the single insert.
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess db = new DataAccess();
            db.StartTransaction();
            AddToDatabaseTransaction(db);
            db.CommitTransaction();
        }

        /// <summary>
        /// Same as AddToDatabaseTransaction but with the new-entry flag false, so it issues an
        /// UPDATE within the caller's transaction.
        /// </summary>
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(pDa, true, false);
        }

        public void UpdateDatabase()
        {
            DataAccess db = new DataAccess();
            db.StartTransaction();
            UpdateDatabaseTransaction(db);
            db.CommitTransaction();
        }

        private void writeToDatabase(DataAccess pDa, Boolean pTransaction, Boolean pNewEntry)
        {
            // Stamped on every insert and update, so the stored DateLastUpdated records the latest
            // write, not the creation time.
            dateLastUpdated = DateTime.Now;
            SqlStringBuilder sb;
            if (pNewEntry)
            {
                sb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else{

                sb = new SqlStringBuilder(eSqlStringType.Update);
            }

            sb.AddNameValue("InternalLotID", internalLotID);
            sb.AddNameValue("ProcessorEnterpriseID", processorEnterpriseID);
            sb.AddNameValue("DeliveryEnterpriseID", deliveryEnterpriseID);
            sb.AddNameValue("DeliveryDate", deliveryDate);
            sb.AddNameValue("ReceivedDate", receivedDate);
            sb.AddNameValue("DateLastUpdated", dateLastUpdated);
            sb.AddNameValue("CutPlanID", cutPlanID);
            sb.AddNameValue("ItemNo", itemNo);
            sb.AddNameValue("ErpID", erpID);
            sb.AddNameValue("ProcessingStage", processingStage);
            sb.AddNameValue("Carrier", carrier);
            sb.AddNameValue("ReadyToShipDate", readyToShipDate);
            sb.AddNameValue("IsPlanned", isPlanned);
            sb.AddNameValue("ItemsPerCarcass", itemsPerCarcass);
            sb.AddNameValue("PercentageHotWeight", percentageHotWeight);
            sb.AddNameValue("PerItemWeight", perItemWeight);
            sb.AddNameValue("PercentageAssignedCost", percentageAssignedCost);
            sb.AddNameValue("IsFinished", isFinished);
            sb.AddNameValue("ItemPO", itemPO);
            sb.AddNameValue("ItemCost", itemCost);
            sb.AddNameValue("Items", items);
            sb.AddNameValue("Weight", weight);
            sb.AddNameValue("ReceivedItems", receivedItems);
            sb.AddNameValue("ReceivedWeight", receivedWeight);
            sb.LastNameValue("Name", name);

            String sqlString;

            if (pNewEntry)
            {
                sqlString = String.Format("INSERT INTO [FinishedGood] ({0}) VALUES ({1})", sb.Columns, sb.Values);
                pDa.InsertRow(sqlString, pTransaction);
            }
            else
            {

                // The WHERE clause uses the in-memory ItemNo, IsPlanned and ProcessingStage.
                // Changing any of them through a setter before updating therefore targets a
                // different row, or none, rather than moving the stored row. For example, setting
                // ProcessingStage from 1 to 2 and then updating looks for a stage-2 row.
                sqlString = String.Format("UPDATE [FinishedGood] SET {0} WHERE InternalLotID = {1} and ItemNo = {2} and IsPlanned = {3} and ProcessingStage = {4}", sb.SetString, internalLotID, itemNo, isPlanned, processingStage);
                pDa.UpdateTable(sqlString, pTransaction, true);
            }

        }
        /// <summary>
        /// Needs a lot ID; zero throws through ErrorLog. It removes every planned row of the lot at
        /// any stage, then every FinishedGoodMapper row of the lot with no planned filter, both on
        /// the caller's transaction.
        /// </summary>
        public void DeleteAllPlannedLotFromDatabaseTransaction(DataAccess pDa)
        {
            if (internalLotID == 0)
            {
                Exception myException = new Exception();
                string myMessage = String.Format("No Lot  ID set for deleteFromDatabase");
                Utilities.ErrorLog newError = new Utilities.ErrorLog(myException, myMessage);
            }

            String whereClause = "IsPlanned = 1";
            pDa.ClearDatabaseTableTransaction("InternalLotID", internalLotID, "FinishedGood", whereClause);

            pDa.ClearDatabaseTableTransaction("InternalLotID", internalLotID, "FinishedGoodMapper");
        }

        public void DeleteFromDatabase()
        {
            // Only the empty string is tested, so a null erpID passes this check; the where clause
            // below turns null into an empty ErpID value.
            if (internalLotID == 0 || itemNo == 0  || erpID == "")
            {
                Exception myException = new Exception();
                string myMessage = String.Format("No Lot or item No ERP ID set for deleteFromDatabase");
                Utilities.ErrorLog newError = new Utilities.ErrorLog(myException, myMessage);
            }

            // Single quotes in the ERP ID are doubled so the SQL literal stays intact: A'B becomes
            // A''B.
            String whereClause = String.Format("ItemNo = {0} and ErpID = '{1}' and IsPlanned = {2}", itemNo, (erpID ?? "").Replace("'", "''"), isPlanned);
            DataAccess da = new DataAccess();
            da.StartTransaction();
            da.DeleteSingleRowTransaction("InternalLotID", internalLotID.ToString(), "FinishedGood", whereClause);

            // The mapper is keyed on lot, stage and item number. Its rows are deleted on the same
            // DataAccess before the commit, so the item and its mappings are removed together.
            FinishedGoodMapper fgM = new FinishedGoodMapper(internalLotID, processingStage, itemNo);
            fgM.DeleteMappingsTransaction(da);
            da.CommitTransaction();
        }

        /// <summary>
        /// Returns one more than the last ItemNo after sorting the matching rows (same lot,
        /// IsPlanned = pIsPlanned, current stage) by ItemNo, or 1 when no rows match. Existing
        /// items 1, 2 and 5 give 6, so gaps are not reused.
        /// </summary>
        public int GetNextItemNo(int pIsPlanned)
        {
            int nextItemNo = 1;
            if (internalLotID == 0 || processingStage ==0)
            {
                Exception myException = new Exception();
                String myMessage = String.Format("No Lot ID set for loadFromDatabase");
                Utilities.ErrorLog newError = new Utilities.ErrorLog(myException, myMessage);
            }
            string whereClause = "IsPlanned = "+ pIsPlanned +" and ProcessingStage = "+ processingStage;
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalLotID", internalLotID, whereClause, "FinishedGood");

            if (da.ds.Tables[0].Rows.Count > 0)
            {
                DataView dv = new DataView(da.ds.Tables[0]);
                dv.Sort = "ItemNo";
                nextItemNo = int.Parse(dv[dv.Count-1]["ItemNo"].ToString().Trim())+1;
            }
            return nextItemNo;
        }
        /// <summary>
        /// Needs the lot and item number set. With processingStage 0 the query spans all stages. If
        /// no row is found, nothing changes and DoesExist stays false. Otherwise CheckSingleRow
        /// receives a message with the row count before PopulateVariables fills the fields.
        /// </summary>
        public void LoadPlannedFromDatabase()
        {
            if (internalLotID == 0 || itemNo == 0)
            {
                Exception myException = new Exception();
                String myMessage = String.Format("No Lot and it set for loadFromDatabase");
                Utilities.ErrorLog newError = new Utilities.ErrorLog(myException, myMessage);
            }
            string whereClause = "IsPlanned = 1 and ItemNo = " + itemNo;
            if (processingStage != 0)
            {
                whereClause = whereClause + " and ProcessingStage =  " + processingStage;
            }
            DataAccess bc = new DataAccess();
            bc.LoadDatabaseTable("InternalLotID", internalLotID, whereClause, "FinishedGood");

            string myDataAccessMessage = String.Format("Problem with unique finished entries with single ID {0},item No {1} Number of rows {2}", internalLotID, itemNo, bc.ds.Tables[0].Rows.Count);

            if (bc.ds.Tables[0].Rows.Count > 0)
            {
                bc.CheckSingleRow(myDataAccessMessage);
                bc.PopulateVariables(this);
                DoesExist = true;
            }
        }

        /// <summary>
        /// Looks up the actual row by ERP ID within the lot; the item number narrows the match only
        /// when it is positive. If no row is found the object stays unchanged, as in
        /// LoadPlannedFromDatabase.
        /// </summary>
        public void LoadActualFromDatabase()
        {
            if (internalLotID == 0 || (erpID == "") )
            {
                Exception myException = new Exception();
                String myMessage = String.Format("No Lot or ERP ID set for loadFromDatabase");
                Utilities.ErrorLog newError = new Utilities.ErrorLog(myException, myMessage);
            }
            string whereClause = String.Format("IsPlanned = 0 and ErpID = '{0}' ", (erpID ?? "").Replace("'", "''"));
            if (itemNo > 0)
            {
                whereClause = whereClause + " and ItemNo = " + itemNo;
            }
            DataAccess bc = new DataAccess();
            bc.LoadDatabaseTable("InternalLotID", internalLotID, whereClause, "FinishedGood");

            string myDataAccessMessage = String.Format("Problem with unique finished entries with single ID {0},item No {1}. SAP ID {2}, Number of rows {3}", internalLotID, itemNo, erpID, bc.ds.Tables[0].Rows.Count);

            if (bc.ds.Tables[0].Rows.Count > 0)
            {
                bc.CheckSingleRow(myDataAccessMessage);
                bc.PopulateVariables(this);
                DoesExist = true;
            }

        }

        /// <summary>
        /// Adds eight text columns to dt in place and fills them row by row. Each row costs several
        /// lookups: the processor's country, two enterprise contact rows and the mapper inputs. The
        /// casts require ProcessorEnterpriseID and DeliveryEnterpriseID to hold Int64 values and
        /// DeliveryDate to hold a non-null date.
        /// </summary>
        private void formatForDisplay(ref DataTable dt)
        {
            dt.Columns.Add("DeliveryDateText", typeof(string));
            dt.Columns.Add("ReadyToShipDateText", typeof(string));
            dt.Columns.Add("DeliverToText", typeof(string));
            dt.Columns.Add("ProcessorText", typeof(string));
            dt.Columns.Add("ReceivedDateText", typeof(string));
            dt.Columns.Add("IsFinishedText", typeof(string));
            dt.Columns.Add("InputText", typeof(string));
            dt.Columns.Add("NameText", typeof(string));



            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The short date format "d" follows the processor's country: 5 March 2020 shows as
                // 05/03/2020 under en-GB and 3/5/2020 under en-US.
                System.IFormatProvider culture = new System.Globalization.CultureInfo("en-GB", true);
                if (Utilities.Conversion.IsUSAOnEnt((long)dt.Rows[i]["ProcessorEnterpriseID"]))
                {
                    culture = new System.Globalization.CultureInfo("en-US", true);
                }
                dt.Rows[i]["DeliveryDateText"] = ((DateTime)dt.Rows[i]["DeliveryDate"]).ToString("d", culture);
                // A null date is DBNull, whose ToString is empty, so its text column is left null
                // rather than attempting the cast.
                if (dt.Rows[i]["ReceivedDate"].ToString().Trim() != "")
                {
                    dt.Rows[i]["ReceivedDateText"] = ((DateTime)dt.Rows[i]["ReceivedDate"]).ToString("d", culture);
                }
                if (dt.Rows[i]["ReadyToShipDate"].ToString().Trim() != "")
                {
                    dt.Rows[i]["ReadyToShipDateText"] = ((DateTime)dt.Rows[i]["ReadyToShipDate"]).ToString("d", culture);
                }

                DataRow dtRow = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long)dt.Rows[i]["DeliveryEnterpriseID"]);
                dt.Rows[i]["DeliverToText"] = dtRow["CompanyName"].ToString().Trim();

                dtRow = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long)dt.Rows[i]["ProcessorEnterpriseID"]);
                dt.Rows[i]["ProcessorText"] = dtRow["CompanyName"].ToString().Trim();
                dt.Rows[i]["NameText"] = dt.Rows[i]["Name"].ToString().Trim() + "-" + dt.Rows[i]["DeliverToText"].ToString().Trim();
                dt.Rows[i]["IsFinishedText"] = "No";
                if (dt.Rows[i]["IsFinished"].ToString().Trim() == "1")
                {
                    dt.Rows[i]["IsFinishedText"] = "Yes";
                }

                // Stage-1 items start their input list with "Animal"; other stages start from
                // DBNull.
                if (int.Parse(dt.Rows[i]["ProcessingStage"].ToString().Trim()) == 1)
                {
                    dt.Rows[i]["InputText"] = "Animal";
                }
                FinishedGoodMapper fgMapper = new FinishedGoodMapper(long.Parse(dt.Rows[i]["InternalLotID"].ToString().Trim()), int.Parse(dt.Rows[i]["ProcessingStage"].ToString().Trim()), int.Parse(dt.Rows[i]["ItemNo"].ToString().Trim()));
                DataTable dtInputs = fgMapper.ListInputs();
                for (int j = 0; j < dtInputs.Rows.Count; j++)
                {
                    DataRow drCurrent = dt.Rows[i];
                    // Appends each input as ErpID-Name followed by an HTML line break.
                    // Concatenating DBNull yields empty text, so a stage-2 row with input A1/Loin
                    // gets "A1-Loin</br>", while at stage 1 it gets "AnimalA1-Loin</br>".
                    drCurrent["InputText"] = drCurrent["InputText"] + dtInputs.Rows[j]["ErpID"].ToString() + "-" + dtInputs.Rows[j]["Name"] + "</br>";

                }
            }
        }

        /// <summary>
        /// Returns this lot's planned or actual rows, chosen by pIsPlanned, narrowed by item number
        /// and stage when those are positive, then formats them for display. For example,
        /// pIsPlanned true, itemNo 0 and stage 2 produce the filter "IsPlanned = 1 AND
        /// ProcessingStage = 2".
        /// </summary>
        public DataTable ListFinishedGoods(Boolean pIsPlanned)
            {
            if (internalLotID == 0)
            {
                Exception myException = new Exception();
                String myMessage = String.Format("No Lot ID set for loadFromDatabase");
                Utilities.ErrorLog newError = new Utilities.ErrorLog(myException, myMessage);
            }
            DataAccess da = new DataAccess();
            string isPlanned = "IsPlanned = 0";
            if (pIsPlanned)
            { isPlanned = "IsPlanned = 1"; }
            if (itemNo > 0)
            { isPlanned = isPlanned + " AND ItemNo = " + itemNo; }
            if (processingStage > 0)
            {
                isPlanned = isPlanned + " AND ProcessingStage = " + processingStage;
            }
            da.LoadDatabaseTable("InternalLotID", internalLotID, isPlanned, "FinishedGood");
            DataTable returnDt = da.ds.Tables[0];
            formatForDisplay(ref returnDt);
            return returnDt;
        }
    }
}
