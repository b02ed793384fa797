using System;
using System.Collections.Generic;
using System.Data;

namespace EnterpriseManager
{
    /// <summary>
    /// Contains a list of feed records
    /// </summary>
    public class FeedRecordList
    {
        private Int64 enterpriseID;

        /// <summary>
        /// Creates a feed record List  for a given enterprise
        /// </summary>
        public FeedRecordList(Int64 pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }



        /// <summary>
        /// Updates a given feed record
        /// </summary>
        /// <param name="pFeedRecordID">The record to update</param>
        /// <param name="pBatchNumber">The batch number of the feed</param>
        /// <param name="pName">The name of the feed</param>
        /// <param name="pSupplier">The supplier of the feed</param>
        /// <param name="pQuantityPurchased">The amount of feed purchased</param>
        /// <param name="pManufacturer">The manufacturer of the feed</param>
        /// <param name="pPurchaseDate">The purchase date of the feed</param>
        /// <param name="pGroupsFed">The groups feed is used for</param>
        /// <param name="pCost">The financial cost of the feed</param>
        public void UpdateFeedRecord(Int64 pFeedRecordID, String pBatchNumber, String pName, String pSupplier, String pQuantityPurchased,
            String pManufacturer, String pPurchaseDate, String pGroupsFed, double pCost)
        {
            FeedRecord feedTmp = new FeedRecord(enterpriseID, pFeedRecordID);
            feedTmp.LoadFromDatabase();
            feedTmp.Update(enterpriseID, pBatchNumber, pName, pSupplier, pQuantityPurchased, pManufacturer, pPurchaseDate, pGroupsFed, pCost);
        }

        public void AddFeedRecord(String pBatchNumber, String pName, String pSupplier, String pQuantityPurchased, String pManufacturer,
            String pPurchaseDate, String pGroupsFed, double pCost)
        {
            FeedRecord feedTmp = new FeedRecord(enterpriseID, pBatchNumber, pName, pSupplier, pQuantityPurchased, pManufacturer, pPurchaseDate, pGroupsFed, pCost);
            feedTmp.AddToDatabase();
        }


        /// <summary>
        /// Returns a given feedRecord as a DataRow
        /// </summary>
        /// <param name="pFeedRecordID">The ID of the record to retrieve</param>
        /// <returns>A DataRow containing the information</returns>
        public DataRow ViewFeedRecord(Int64 pFeedRecordID)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("FeedRecordID", pFeedRecordID, "FeedRecord");
            String errorString = String.Format("Viewing Feed record with ID {0}", pFeedRecordID);
            da.CheckSingleRow(errorString);
            DataTable dt = da.ds.Tables[0];
            return da.ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// Returns a DataSet containing all the feed records associated with the enterprise
        /// </summary>
        /// <returns>A DataTable with the results</returns>
        public DataSet ListFeedRecords()
        {

            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, "FeedRecord");
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return da.ds;
        }


        /// <summary>
        /// Returns all the feed records between the two dates
        /// </summary>
        /// <param name="pFrom">Show records from this date</param>
        /// <param name="pTo">Show records up to this date</param>
        /// <returns>A DataSet containing the results</returns>
        public DataSet ListFeedRecords(DateTime pFrom, DateTime pTo)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            String cols = String.Format("PurchaseDate >= '{0}' and PurchaseDate <='{1}'", pFrom.ToString(Utilities.SystemConstants.CULTURE), pTo.ToString(Utilities.SystemConstants.CULTURE));
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, cols, "FeedRecord");
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return da.ds;
        }


        /// <summary>
        /// Converts certain columns into a version readable to humans
        /// </summary>
        private void formatForDisplay(ref DataTable dt)
        {
            dt.Columns.Add("PurchaseDateText", typeof(String));
            dt.Columns.Add("SummaryText", typeof(String));
            dt.Columns.Add("FedDateText", typeof(String));
            dt.Columns.Add("QuantityFedText", typeof(String));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["FedDate"].ToString().Trim() != "")
                {
                    dt.Rows[i]["FedDateText"] = ((DateTime)dt.Rows[i]["FedDate"]).ToShortDateString();
                    dt.Rows[i]["QuantityFedText"] = dt.Rows[i]["QuantityFed"];
                }
                dt.Rows[i]["PurchaseDateText"] = ((DateTime)dt.Rows[i]["PurchaseDate"]).ToShortDateString();
                dt.Rows[i]["SummaryText"] = dt.Rows[i]["Name"].ToString().Trim() + " " + dt.Rows[i]["Supplier"].ToString().Trim() + " " + dt.Rows[i]["QuantityPurchased"].ToString().Trim() + " t";

            }
        }

    }
}
