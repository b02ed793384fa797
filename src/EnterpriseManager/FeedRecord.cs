/*
 * Keeps feed purchases and feedings as rows of the FeedRecord table, each keyed by its own
 * FeedRecordID. A purchase is built from form strings by the nine-argument constructor and stored
 * with AddToDatabase. A feeding is recorded by AddQuantityFedRecord, which reads the purchase row
 * for the current ID, copies its details, takes a fresh ID and derives a cost for the fed
 * quantity, after which AddToDatabase inserts it as a new row. Update rewrites an existing row in
 * place, and every write passes through writeToDatabase, which stamps dateOfLastUpdate and sends
 * all thirteen columns.
 */
using DatabaseInteraction;
using IDManagement;
using System;
using Utilities;

namespace EnterpriseManager
{
    public class FeedRecord
    {
        private Int64 enterpriseID;
        private Int64 feedRecordID;
        private string batchNumber;
        private string name;
        private string supplier;
        private Double quantityPurchased;
        private Double quantityFed;
        private Double cost;
        private string manufacturer;
        private string groupsFed;
        private DateTime dateOfLastUpdate;
        private DateTime purchaseDate;
        private DateTime fedDate;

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
        public Double QuantityPurchased
        {
            get
            {
                return quantityPurchased;
            }
            set
            {
                quantityPurchased = value;
            }
        }
        public Double Cost
        {
            get
            {
                return cost;
            }
            set
            {
                cost = value;
            }
        }
        /// <summary>
        /// Write-only: the value can be set but not read back, so AddQuantityFedRecord takes groups
        /// fed from its argument rather than from the loaded row.
        /// </summary>
        public string GroupsFed
        {
            set
            {
                groupsFed = value;
            }
        }
        public string BatchNumber
        {
            get
            {
                return batchNumber;
            }
            set
            {
                batchNumber = value;
            }
        }
        public DateTime PurchaseDate
        {
            get
            {
                return purchaseDate;
            }
            set
            {
                purchaseDate = value;
            }
        }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public string Manufacturer
        {
            get
            {
                return manufacturer;
            }
            set
            {
                manufacturer = value;
            }

        }
        public string Supplier
        {
            get
            {
                return supplier;
            }
            set
            {
                supplier = value;
            }

        }
        public Double QuantityFed
        {
            get
            {
                return quantityFed;
            }
            set
            {
                quantityFed = value;
            }

        }
        public DateTime FedDate
        {
            get
            {
                return fedDate;
            }
            set
            {
                fedDate = value;
            }

        }
        public FeedRecord()
        {

        }
        /// <summary>
        /// Identifies an existing row by enterprise and ID without loading anything else.
        /// </summary>
        public FeedRecord(Int64 pEnterpriseID, Int64 pFeedRecordID)
        {

            enterpriseID = pEnterpriseID;
            feedRecordID = pFeedRecordID;

        }

        /// <summary>
        /// Sets only the ID, leaving enterpriseID at 0; AddQuantityFedRecord uses it to load an
        /// existing row.
        /// </summary>
        public FeedRecord(Int64 pFeedRecordID)
        {

            feedRecordID = pFeedRecordID;

        }

        /// <summary>
        /// Parses pQuantityPurchased with Double.Parse, which throws on text that is not a number,
        /// and converts pPurchaseDate through Conversion.StringToDate. quantityFed and fedDate keep
        /// their defaults of 0 and DateTime.MinValue, and the ID comes from an IDManager keyed by
        /// "FeedRecordID".
        /// </summary>
        public FeedRecord(Int64 pEnterpriseID,string pBatchNumber, string pName, string pSupplier,
                      string pQuantityPurchased, string pManufacturer, string pPurchaseDate, string pGroupsFed,double pCost)
        {
            enterpriseID = pEnterpriseID;
            batchNumber = pBatchNumber;
            name = pName;
            supplier = pSupplier;
            manufacturer = pManufacturer;
            quantityPurchased = Double.Parse(pQuantityPurchased);
            groupsFed = pGroupsFed;
            purchaseDate = Conversion.StringToDate(pPurchaseDate);
            IDManager nextIDNumber = new IDManager("FeedRecordID");
            feedRecordID = nextIDNumber.CurrentID;
            cost = pCost;
            dateOfLastUpdate = DateTime.Now;
        }

        /// <summary>
        /// Turns this object into a new feeding entry for the purchase whose ID it currently holds;
        /// nothing is written until AddToDatabase is called.
        /// </summary>
        public void AddQuantityFedRecord(string pQuantityFed, string pFedDate, string pGroupsFed)
        {
            // The load must use feedRecordID before it is replaced further down, so these lines
            // cannot move below the new ID assignment.
            FeedRecord feedRecord = new FeedRecord(feedRecordID);
            feedRecord.LoadFromDatabase();
            enterpriseID = feedRecord.EnterpriseID;
            batchNumber = feedRecord.BatchNumber;
            name = feedRecord.Name;
            supplier = feedRecord.Supplier;
            manufacturer = feedRecord.Manufacturer;
            quantityPurchased = feedRecord.QuantityPurchased;
            purchaseDate = feedRecord.PurchaseDate;
            // Groups fed comes from the argument because the property has no getter to copy it
            // from the loaded row.
            groupsFed = pGroupsFed;
            quantityFed = Double.Parse(pQuantityFed);
            fedDate = Conversion.StringToDate(pFedDate);
            // A fresh ID makes AddToDatabase insert a separate row instead of colliding with the
            // purchase row just read.
            IDManager nextIDNumber = new IDManager("FeedRecordID");
            feedRecordID = nextIDNumber.CurrentID;
            // Spreads the purchase's cost times quantity over the fed quantity: a stored Cost of
            // 2.5 with 100 purchased and 40 fed gives 2.5 × 100 / 40 = 6.25. A quantity fed of 0
            // makes this double division yield infinity or NaN rather than throw.
            cost = feedRecord.Cost * feedRecord.QuantityPurchased / quantityFed;
            dateOfLastUpdate = DateTime.Now;

        }
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// Overwrites dateOfLastUpdate with the current time on every write, replacing any stamp
        /// set by the constructor, AddQuantityFedRecord or Update. PurchaseDate is passed last
        /// through LastNameValue, after the other twelve pairs.
        /// </summary>
        private void writeToDatabase(Boolean pNewEntry, DataAccess pDa, Boolean pTransaction)
        {
            dateOfLastUpdate = DateTime.Now;
            SqlStringBuilder ssBuilder;
            if (pNewEntry)
            {
                ssBuilder = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                ssBuilder = new SqlStringBuilder(eSqlStringType.Update);
            }

            ssBuilder.AddNameValue("EnterpriseID", enterpriseID);
            ssBuilder.AddNameValue("FeedRecordID", feedRecordID);
            ssBuilder.AddNameValue("BatchNumber", batchNumber);
            ssBuilder.AddNameValue("Supplier", supplier);
            ssBuilder.AddNameValue("QuantityPurchased", quantityPurchased);
            ssBuilder.AddNameValue("QuantityFed", quantityFed);
            ssBuilder.AddNameValue("Manufacturer", manufacturer);
            ssBuilder.AddNameValue("Name", name);
            ssBuilder.AddNameValue("GroupsFed", groupsFed);
            ssBuilder.AddNameValue("Cost", cost);
            ssBuilder.AddNameValue("DateOfLastUpdate", dateOfLastUpdate);
            ssBuilder.AddNameValue("FedDate", fedDate);
            ssBuilder.LastNameValue("PurchaseDate", purchaseDate);


            string sql;

            if (pNewEntry)
            {
                sql = string.Format("INSERT INTO [FeedRecord] ({0}) VALUES ({1})", ssBuilder.Columns, ssBuilder.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                // Matches the row by the current feedRecordID, which Update leaves unchanged, so
                // the row rewritten is the one this object was built or loaded with.
                sql = string.Format("UPDATE [FeedRecord] SET {0} WHERE FeedRecordID = '{1}'", ssBuilder.SetString, feedRecordID);
                pDa.UpdateTable(sql, pTransaction, true);
            }

        }

        /// <summary>
        /// Needs feedRecordID set beforehand; the single-row check runs before PopulateVariables is
        /// handed this object to fill.
        /// </summary>
        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("FeedRecordID", feedRecordID, "FeedRecord");

            da.CheckSingleRow(string.Format("Viewing Feedrecord with ID {0}", feedRecordID));
            da.PopulateVariables(this);
        }

        /// <summary>
        /// Replaces the purchase fields and writes an UPDATE without a transaction; quantityFed and
        /// fedDate are not parameters, so whatever values the object holds for them are written
        /// back unchanged.
        /// </summary>
        public void Update(Int64 pEnterpriseID,string pBatchNumber, string pName, string pSupplier,
                           string pQuantityPurchased,  string pManufacturer, string pPurchaseDate, string pGroupsFed,double pCost)
        {
            enterpriseID = pEnterpriseID;
            batchNumber = pBatchNumber;
            name = pName;
            supplier = pSupplier;
            cost = pCost;
            manufacturer = pManufacturer;
            quantityPurchased = Double.Parse(pQuantityPurchased);
            groupsFed = pGroupsFed;
            purchaseDate = Conversion.StringToDate(pPurchaseDate);
            dateOfLastUpdate = DateTime.Now;
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }

    }
}
