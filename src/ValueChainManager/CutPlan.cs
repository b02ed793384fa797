/*
 * Keeps one cut plan per internal lot in the cut plan table, keyed by a cut plan ID. The
 * three-argument constructor looks the lot up first: a found row supplies the existing ID and sets
 * DoesExist, otherwise a new ID is taken from the ID manager. Write then inserts or updates
 * according to DoesExist, inside a transaction it opens or one the caller passes in. Static
 * helpers map between lot IDs and cut plan IDs without building an instance.
 */
using System;
using System.Data;
using Utilities;
using IDManagement;
using BatchInventoryManagement;
using ProductManagement;
using ProductionProcessManagement;
using DatabaseInteraction;

namespace ValueChainManager
{
    public class CutPlan
    {
        private long internalLotID;
        private long enterpriseID;
        private DateTime dateLastUpdated;
        private long cutPlanID;
        private string name;
        /// <summary>
        /// Set only by the lookup constructor when a row for the lot already exists; it decides
        /// insert versus update in WriteDatabaseTransaction.
        /// </summary>
        public bool DoesExist;

        public CutPlan(long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }
        public CutPlan(long pInternalLotID, string pName, long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
            internalLotID = pInternalLotID;
            DataAccess pDa = new DataAccess();
            //first check whether a plan entry already exists
            pDa.LoadDatabaseTable(cCutPlan.InternalLotID, pInternalLotID, cCutPlan.TableName);
            // The message is built before the row count is checked so it can report the count
            // passed to CheckSingleRow.
            string strMessage = string.Format("Problem with unique finished entries with single ID {0} Number of rows {1}",
                    internalLotID, pDa.ds.Tables[0].Rows.Count);
            if (pDa.ds.Tables[0].Rows.Count > 0)
            {
                pDa.CheckSingleRow(strMessage);
                cutPlanID = (long)pDa.ds.Tables[0].Rows[0][cCutPlan.CutPlanID];
                DoesExist = true;
            }
            else
            {

                // No row for this lot: a fresh ID comes from the ID manager named CutPlanID, and
                // DoesExist stays false so the first write inserts.
                IDManager pIDM = new IDManager("CutPlanID");
                cutPlanID = pIDM.CurrentID;
            }
            name = pName;
        }
        /// <summary>
        /// Reverse lookup from a cut plan ID; unlike CheckGetPlanID there is no empty check before
        /// reading row 0.
        /// </summary>
        public static long GetLotID(long pCutPlanID)
        {
            DataAccess pDa = new DataAccess();
            pDa.LoadDatabaseTable(cCutPlan.CutPlanID, pCutPlanID, cCutPlan.TableName);
            pDa.CheckSingleRow("Multiple cut plans with ID " + pCutPlanID);
            return (long)pDa.ds.Tables[0].Rows[0][cCutPlan.InternalLotID];
        }
        /// <summary>
        /// Returns 0 when the lot has no plan, otherwise the plan's ID; e.g. lot 42 with one plan
        /// row of ID 7 returns 7.
        /// </summary>
        public static long CheckGetPlanID(long pLotID)
        {
            long cutPlan = 0;
            //make sure cut plan doesn't already exist
            DataAccess pDa = new DataAccess();

            //first check whether a plan entry already exists
            pDa.LoadDatabaseTable(cCutPlan.InternalLotID, pLotID, cCutPlan.TableName);

            if (pDa.ds.Tables[0].Rows.Count > 0)
            {
                pDa.CheckSingleRow("Multiple cut plans with Lot ID " + pLotID);
                cutPlan = (long)pDa.ds.Tables[0].Rows[0][cCutPlan.CutPlanID];
            }
            return cutPlan;

        }
        

        public DataTable ListPlans()
        {
            // A zero enterprise is reported through ErrorLog before the query runs.
            if (enterpriseID == 0)
            {
                ErrorLog pLog = new ErrorLog(new Exception(), "EnterpriseID not set to list plans");
            }

            DataAccess pDa = new DataAccess();
            pDa.LoadDatabaseTable(cCutPlan.EnterpriseID, enterpriseID, cCutPlan.TableName);
            return pDa.ds.Tables[0];


        }
        public void WriteDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(pDa, true, !DoesExist);
        }
        public void Write()
        {
            DataAccess pDa = new DataAccess();
            // Write owns the transaction; callers batching several writes use
            // WriteDatabaseTransaction with their own DataAccess instead.
            pDa.StartTransaction();
            WriteDatabaseTransaction(pDa);
            pDa.CommitTransaction();
        }
        private void writeToDatabase(DataAccess pDa, bool pTransaction, bool pNewEntry)
        {
            // Refreshed on every write, inserts and updates alike.
            dateLastUpdated = DateTime.Now;

            SqlStringBuilder pSSB;
            if (pNewEntry)
                pSSB = new SqlStringBuilder(eSqlStringType.Insert);
            else
                pSSB = new SqlStringBuilder(eSqlStringType.Update);


            pSSB.AddNameValue(cCutPlan.InternalLotID, internalLotID);
            pSSB.AddNameValue(cCutPlan.CutPlanID, cutPlanID);
            pSSB.AddNameValue(cCutPlan.DateLastUpdated, dateLastUpdated);
            pSSB.AddNameValue(cCutPlan.Name, name);
            pSSB.LastNameValue(cCutPlan.EnterpriseID, enterpriseID);
            if (pNewEntry)
            {
                string strSql = string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", cCutPlan.TableName, pSSB.Columns, pSSB.Values);
                pDa.InsertRow(strSql, pTransaction);
            }
            else
            {
                // The update targets the row by cutPlanID, so every column, InternalLotID
                // included, is rewritten from the fields.
                string strSql = string.Format("UPDATE [{0}] SET {1} WHERE {2} = {3}", cCutPlan.TableName, pSSB.SetString, cCutPlan.CutPlanID, cutPlanID);
                pDa.UpdateTable(strSql, pTransaction, true);
            }
        }
    }
}
