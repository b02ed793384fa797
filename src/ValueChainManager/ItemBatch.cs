/*
 * Holds the planned and actual figures for one internal lot's batch of animals from a supplier:
 * expected count and average weight, arrival and slaughter dates, purchase order and price, plus
 * the ID of the movement out. One row per lot in the item batch table, keyed by InternalLotID. New
 * batches go in through the add methods and changed ones through the update methods, each pair
 * offering a self-contained transaction or one the caller supplies. GetCheckAnimalMovementID
 * reloads the row and assigns a movement ID if none is stored.
 */
using System;

using IDManagement;
using Utilities;
using BatchInventoryManagement;
using ProductManagement;
using DatabaseInteraction;

namespace ValueChainManager
{
    public class ItemBatch
    {
        #region Variables

        private long internalLotID;
        private long supplierEnterpriseID;
        private DateTime expectedAnimalArrivalDate;
        private DateTime actualAnimalArrivalDate;
        private DateTime expectedSlaughterDate;
        /// <summary>
        /// No property exposes actualSlaughterDate, yet writeToDatabase sends it on every insert
        /// and update.
        /// </summary>
        private DateTime actualSlaughterDate;
        private int expectedNumber;
        private double expectedAveWeight;
        /// <summary>
        /// Set by writeToDatabase on each write; no property exposes it.
        /// </summary>
        private DateTime dateLastUpdated;
        private string itemPO;
        private double itemBasePrice;
        private int itemPriceUnit;
        /// <summary>
        /// Zero means no movement ID yet; GetCheckAnimalMovementID fills it on demand.
        /// </summary>
        private long movementOutID;


        public DateTime ExpectedSlaughterDate
        {
            get
            {
                return expectedSlaughterDate;
            }
            set
            {
                expectedSlaughterDate = value;
            }
        }
        public DateTime ExpectedAnimalArrivalDate
        {
            get
            {
                return expectedAnimalArrivalDate;
            }
            set
            {
                expectedAnimalArrivalDate = value;
            }
        }
        public DateTime ActualAnimalArrivalDate
        {
            get
            {
                return actualAnimalArrivalDate;
            }
            set
            {
                actualAnimalArrivalDate = value;
            }
        }
        public int ItemPriceUnit
        {
            get
            {
                return itemPriceUnit;
            }
            set
            {
                itemPriceUnit = value;
            }
        }
        public double ItemBasePrice
        {
            get
            {
                return itemBasePrice;
            }
            set
            {
                itemBasePrice = value;
            }
        }
        public string ItemPO
        {
            get
            {
                return itemPO;
            }
            set
            {
                itemPO = value;
            }
        }
        public int ExpectedNumber
        {
            get
            {
                return expectedNumber;
            }
            set
            {
                expectedNumber = value;
            }
        }
        public double ExpectedAveWeight
        {
            get
            {
                return expectedAveWeight;
            }
            set
            {
                expectedAveWeight = value;
            }
        }
        public long SupplierEnterpriseID
        {
            get
            {
                return supplierEnterpriseID;
            }
            set
            {
                supplierEnterpriseID = value;
            }
        }
        public long MovementOutID
        {
            get
            {
                return movementOutID;
            }
            set
            {
                movementOutID = value;
            }
        }
        #endregion

        /// <summary>
        /// Planning constructor: pFarmerEnterpriseID becomes the supplier, while the actual dates,
        /// PO, price and movement ID keep their defaults, reaching the builder as
        /// DateTime.MinValue, null and 0 unless set first.
        /// </summary>
        public ItemBatch(long pInternalLotID, int pExpectedNo, double pExpectedAveSize, DateTime pExpectedSlaughterDate, 
             long pFarmerEnterpriseID)
        {
            internalLotID = pInternalLotID;
            expectedNumber = pExpectedNo;
            expectedAveWeight = pExpectedAveSize;
            expectedSlaughterDate = pExpectedSlaughterDate;
            supplierEnterpriseID = pFarmerEnterpriseID;
        }
        /// <summary>
        /// Key-only constructor, enough for LoadFromDatabase or GetCheckAnimalMovementID.
        /// </summary>
        public ItemBatch(long pInternalLotID)
        {
            internalLotID = pInternalLotID;
        }

        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(pDa, true, true);
        }
		
        /// <summary>
        /// Self-contained insert in its own transaction; use AddToDatabaseTransaction to join a
        /// caller's.
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess pDa = new DataAccess();
            pDa.StartTransaction();
            AddToDatabaseTransaction(pDa);
            pDa.CommitTransaction();
        }
		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(pDa, true, false);
		}
        /// <summary>
        /// Reloads first so a stored movement ID is reused: a stored 0 draws the next ID from the
        /// SheepMovementID manager, while a stored 12 is returned as is. A newly drawn ID stays
        /// only in memory until an update writes it back.
        /// </summary>
        public long GetCheckAnimalMovementID()
        {
            LoadFromDatabase();
            if (movementOutID == 0)
            {
                IDManager pIDM = new IDManager("SheepMovementID");
                movementOutID = pIDM.CurrentID;
            }
            return movementOutID;
        }

		
		 /// <summary>
		 /// Self-contained update; the row for this lot must already exist, because the update is
		 /// keyed on InternalLotID.
		 /// </summary>
		 public void UpdateDatabase()
        {
            DataAccess pDa = new DataAccess();
            pDa.StartTransaction();
            UpdateDatabaseTransaction(pDa);
            pDa.CommitTransaction();
        }

        private void writeToDatabase(DataAccess pDa, bool pTransaction, bool pNewEntry)
        {
            // Stamped before the builder reads it, so the stored value is this write's time.
            dateLastUpdated = DateTime.Now;

            SqlStringBuilder pSSB;
            if (pNewEntry)
                pSSB = new SqlStringBuilder(eSqlStringType.Insert);
            else
                pSSB = new SqlStringBuilder(eSqlStringType.Update);


            // Every column is sent on both paths, so an update rewrites all of them from the
            // current fields.
            pSSB.AddNameValue(cItemBatch.InternalLotID, internalLotID);
            pSSB.AddNameValue(cItemBatch.SupplierEnterpriseID, supplierEnterpriseID);
            pSSB.AddNameValue(cItemBatch.ExpectedSlaughterDate, expectedSlaughterDate);
            pSSB.AddNameValue(cItemBatch.ActualSlaughterDate, actualSlaughterDate);
            pSSB.AddNameValue(cItemBatch.ExpectedAnimalArrivalDate, expectedAnimalArrivalDate);
            pSSB.AddNameValue(cItemBatch.ActualAnimalArrivalDate, actualAnimalArrivalDate);
            pSSB.AddNameValue(cItemBatch.ItemPO, itemPO);
            pSSB.AddNameValue(cItemBatch.ItemBasePrice, itemBasePrice);
            pSSB.AddNameValue(cItemBatch.ItemPriceUnit, itemPriceUnit);
            pSSB.AddNameValue(cItemBatch.DateLastUpdated, dateLastUpdated);
            pSSB.AddNameValue(cItemBatch.ExpectedNumber, expectedNumber);
            pSSB.AddNameValue(cItemBatch.ExpectedAveWeight, expectedAveWeight);
            pSSB.LastNameValue(cItemBatch.MovementOutID, movementOutID);
            if (pNewEntry)
            {
                string strSql = string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", cItemBatch.TableName, pSSB.Columns, pSSB.Values);
                pDa.InsertRow(strSql, pTransaction);
            }
            else
            {
                // The update is keyed on InternalLotID, the same key LoadFromDatabase reads by.
                string strSql = string.Format("UPDATE [{0}] SET {1} WHERE {2} = {3}", cItemBatch.TableName, pSSB.SetString, cItemBatch.InternalLotID, internalLotID);
                pDa.UpdateTable(strSql, pTransaction, true);
            }
        }
        public void LoadFromDatabase()
        {
            // A zero lot is reported through ErrorLog before the query.
            if (internalLotID == 0)
            {
                Exception pE = new Exception();
                string pMessage = string.Format("No Lot set for loadFromDatabase");
                ErrorLog pLog = new ErrorLog(pE, pMessage);
            }
            DataAccess pDa = new DataAccess();
            pDa.LoadDatabaseTable(cItemBatch.InternalLotID, internalLotID, cItemBatch.TableName);
            // Built before CheckSingleRow so it can report the number of rows found.
            string strMessage = string.Format("Problem with unique Item Batch entries with single ID {0} Number of rows {1}",
                    internalLotID, pDa.ds.Tables[0].Rows.Count);
            pDa.CheckSingleRow(strMessage);
            // Hands this object to PopulateVariables to fill its members from the single loaded
            // row.
            pDa.PopulateVariables(this);
        }
    }
}
