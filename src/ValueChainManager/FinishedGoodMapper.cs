/*
 * Records which input item at which processing stage of an input lot feeds which output item and
 * stage of an internal lot, one row per link in the finished-good mapping table. Constructors fill
 * progressively fewer of those keys, matching what each operation needs: deletes and input
 * listings need the output pair, output listings the input item. Writes always insert, after
 * AddToDatabaseTransaction has cleared any row with the same keys in the same DataAccess. Lot
 * duplication reads every mapping of a lot, or copies one via reflection, and re-keys the copy to
 * a new lot.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Data;

using Utilities;
using IDManagement;
using BatchInventoryManagement;
using ProductManagement;
using ProductionProcessManagement;
using DatabaseInteraction;


namespace ValueChainManager
{
    public class FinishedGoodMapper
    {
        #region Variables

        /// <summary>
        /// Input side of the link: the lot, stage and item the output draws from.
        /// </summary>
        private long inputLotID;
        private int inputProcessingStage;
        private int inputItemNo;
        /// <summary>
        /// Output side; internalLotID is also the filter for every load and delete.
        /// </summary>
        private long internalLotID;
        private int outputProcessingStage;
        private int outputItemNo;


        public long InputLotID
        {
            get
            {
                return inputLotID;
            }
            set
            {
                inputLotID = value;
            }
        }
        public int InputProcessingStage
        {
            get
            {
                return inputProcessingStage;
            }
            set
            {
                inputProcessingStage = value;
            }
        }
        public int InputItemNo
        {
            get
            {
                return inputItemNo;
            }
            set
            {
                inputItemNo = value;
            }
        }
        public long InternalLotID
        {
            get
            {
                return internalLotID;
            }
            set
            {
                internalLotID = value;
            }
        }
        public int OutputProcessingStage
        {
            get
            {
                return outputProcessingStage;
            }
            set
            {
                outputProcessingStage = value;
            }
        }
        public int OutputItemNo
        {
            get
            {
                return outputItemNo;
            }
            set
            {
                outputItemNo = value;
            }
        }
        #endregion

        /// <summary>
        /// Full key, as AddToDatabaseTransaction needs it.
        /// </summary>
        public FinishedGoodMapper(long pInputLotID, int pInputProcessingStage, int pInputItemNo, long pInternalLotID, int pOutputProcessingStage, int pOutputItemNo)
        {
            inputLotID = pInputLotID;
            inputProcessingStage = pInputProcessingStage;
            inputItemNo = pInputItemNo;
            internalLotID = pInternalLotID;
            outputProcessingStage = pOutputProcessingStage;
            outputItemNo = pOutputItemNo;

        }
        /// <summary>
        /// Output-only key for DeleteMappingsTransaction and ListInputs; the input fields stay 0.
        /// </summary>
        public FinishedGoodMapper(long pInternalLotID, int pOutputProcessingStage, int pOutputItemNo)
        {
            internalLotID = pInternalLotID;
            outputProcessingStage = pOutputProcessingStage;
            outputItemNo = pOutputItemNo;
        }
        public FinishedGoodMapper(long pInternalLotID, int pOutputProcessingStage)
        {
            internalLotID = pInternalLotID;
            outputProcessingStage = pOutputProcessingStage;
        }
        public FinishedGoodMapper(long pInternalLotID)
        {
            internalLotID = pInternalLotID;
        }
        /// <summary>
        /// Copies each readable public property of the old mapping onto a new one wherever a
        /// property of the same name and an assignable type exists, so all six properties carry
        /// over.
        /// </summary>
        public static FinishedGoodMapper DuplicateFinishedGoodMapping(FinishedGoodMapper pOldMapping, long pNewLotID)
        {
            FinishedGoodMapper newData = new FinishedGoodMapper(pNewLotID);
            PropertyInfo[] newProperties = newData.GetType().GetProperties();
            foreach (PropertyInfo p in pOldMapping.GetType().GetProperties())
            {
                if (p.CanRead)
                {
                    foreach (PropertyInfo np in newProperties)
                        if (np.Name == p.Name && np.PropertyType.IsAssignableFrom(p.PropertyType))
                        {
                            np.SetValue(newData, p.GetValue(pOldMapping, new object[] { }), new object[] { });
                            break;
                        }
                }

            }
            // Must run after the copy loop, which has just set InternalLotID to the old lot's
            // value; e.g. old lot 10 copied with pNewLotID 25 ends with 25.
            newData.InternalLotID = pNewLotID;
            return newData;

        }

        /// <summary>
        /// Builds one mapper per stored row of this lot, returned in an ArrayList in table order.
        /// </summary>
        public ArrayList DuplicateLotMappings()
        {

            ArrayList arlMappings = new ArrayList();

            if (internalLotID == 0)
            {
                Exception pE = new Exception();
                string pMessage = string.Format("LotID missing for duplicate mappings");
                ErrorLog pLog = new ErrorLog(pE, pMessage);
            }


            DataAccess pDA = new DataAccess();
            pDA.LoadDatabaseTable(cFinishedGoodMapper.InternalLotID, internalLotID, cFinishedGoodMapper.TableName);
            for (int i = 0; i < pDA.ds.Tables[0].Rows.Count; i++)
            {
                DataAccess pDA2 = new DataAccess();
                // Clone copies only the schema and ImportRow adds the single current row, so
                // PopulateVariables works on a one-row table for each mapping.
                DataTable dtTemp = pDA.ds.Tables[0].Clone();
                pDA2.ds.Tables.Add(dtTemp);

                DataRow dr = pDA.ds.Tables[0].Rows[i];
                pDA2.ds.Tables[0].ImportRow(dr);
                // Starts from this lot ID; PopulateVariables then fills the fields from the row.
                FinishedGoodMapper mapping = new FinishedGoodMapper(internalLotID);
                pDA2.PopulateVariables(mapping);
                arlMappings.Add(mapping);
            }
            return arlMappings;


        }

        public void DeleteMappingsTransaction(DataAccess pDa)
        {
            string strWhere;
            
            // Any zero in the output key is reported through ErrorLog before the delete is issued.
            if (outputProcessingStage == 0 || outputItemNo == 0 || internalLotID == 0)
            {
                Exception pE = new Exception();
                string pMessage = string.Format("Output details missing for delete mappings");
                ErrorLog pLog = new ErrorLog(pE, pMessage);
            }
            // The extra condition narrows the lot-wide delete to one output stage and item, so
            // other outputs of the lot keep their inputs.
            strWhere = string.Format("{0} = {1} and {2} = {3}",
                cFinishedGoodMapper.OutputProcessingStage, outputProcessingStage, cFinishedGoodMapper.OutputItemNo, outputItemNo);
            pDa.ClearDatabaseTableTransaction(cFinishedGoodMapper.InternalLotID, internalLotID, cFinishedGoodMapper.TableName, strWhere);
        }
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Matches every key column except InputLotID, which ClearDatabaseTableTransaction
            // takes as its separate key argument, so only a link with all six keys equal is
            // targeted.
            string strWhere = string.Format("{0} = {1} and {2} = {3} AND {4} = {5} and {6} = {7} and {8} = {9}", 
                cFinishedGoodMapper.InputProcessingStage, inputProcessingStage, cFinishedGoodMapper.InputItemNo, inputItemNo,
                cFinishedGoodMapper.InternalLotID, internalLotID, cFinishedGoodMapper.OutputProcessingStage, outputProcessingStage,
                cFinishedGoodMapper.OutputItemNo, outputItemNo);
            pDa.ClearDatabaseTableTransaction(cFinishedGoodMapper.InputLotID, inputLotID, cFinishedGoodMapper.TableName, strWhere);
            // The clear runs before the insert and both use pDa, so they fall in the caller's
            // transaction together.
            writeToDatabase(pDa, true);
        }
        private void writeToDatabase(DataAccess pDa, bool pTransaction)
        {
            // Always an insert; there is no update path, so a change goes through
            // clear-and-insert.
            SqlStringBuilder pSSB = new SqlStringBuilder(eSqlStringType.Insert);
            
            pSSB.AddNameValue(cFinishedGoodMapper.InputLotID, inputLotID);
            pSSB.AddNameValue(cFinishedGoodMapper.InputProcessingStage, inputProcessingStage);
            pSSB.AddNameValue(cFinishedGoodMapper.InputItemNo, inputItemNo);
            pSSB.AddNameValue(cFinishedGoodMapper.InternalLotID, internalLotID);
            pSSB.AddNameValue(cFinishedGoodMapper.OutputProcessingStage, outputProcessingStage);
            pSSB.LastNameValue(cFinishedGoodMapper.OutputItemNo, outputItemNo);

            string strSql = string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", cFinishedGoodMapper.TableName, pSSB.Columns, pSSB.Values);
            pDa.InsertRow(strSql, pTransaction);


        }
        /// <summary>
        /// Lists the planned inputs feeding one output item of this lot.
        /// </summary>
        public DataTable ListInputs()
        {
            if (internalLotID == 0 || outputProcessingStage == 0 || outputItemNo == 0)
            {
                Exception pE = new Exception();
                string pMessage = string.Format("Output details missing for listInputs");
                ErrorLog pLog = new ErrorLog(pE, pMessage);
            }
            // Starts with AND because it is appended to the join condition; A-qualified columns
            // are mapper columns, IsPlanned = 1 keeps planned rows, and the input stage and item
            // are matched to B's stage and item number.
            string strWhere = string.Format(" AND {0} = {1} and A.{2} = B.{3} and  A.{4} = {5} AND A.{6} = B.{7} and {8} = 1", 
                cFinishedGoodMapper.OutputProcessingStage, outputProcessingStage, 
                cFinishedGoodMapper.InputProcessingStage, cProcessingStage.ProcessingStage,
                cFinishedGoodMapper.InternalLotID, internalLotID, 
                cFinishedGoodMapper.InputItemNo, cItem.ItemNo, cFinishedGood.IsPlanned);
            DataAccess pDa = new DataAccess();
            // Join keyed on InternalLotID, filtered to OutputItemNo equal to this mapper's output
            // item.
            pDa.LoadJoinDatabaseTable(cFinishedGoodMapper.InternalLotID, cFinishedGoodMapper.OutputItemNo, outputItemNo, cFinishedGoodMapper.TableName, cFinishedGood.TableName, strWhere);
            return pDa.ds.Tables[0];
        }
        /// <summary>
        /// Mirror of ListInputs: starts from one input item and joins the outputs it feeds.
        /// </summary>
        public DataTable ListOutputs()
        {
            if (internalLotID == 0 || OutputProcessingStage == 0 || inputItemNo == 0)
            {
                Exception pE = new Exception();
                string pMessage = string.Format("Output details missing for listInputs");
                ErrorLog pLog = new ErrorLog(pE, pMessage);
            }
            // Here the output stage and item, not the input pair, are matched against B's stage
            // and item number.
            string strWhere = string.Format(" AND {0} = {1} and {2} = 1 and A.{3} = B.{4} and A.{5} = {6} AND A.{7} = B.{8}", 
                cFinishedGoodMapper.OutputProcessingStage, outputProcessingStage, cFinishedGood.IsPlanned, 
                cFinishedGoodMapper.OutputProcessingStage, cProcessingStage.ProcessingStage,
                cFinishedGoodMapper.InternalLotID, internalLotID, cFinishedGoodMapper.OutputItemNo, cItem.ItemNo);
            DataAccess pDa = new DataAccess();
            pDa.LoadJoinDatabaseTable(cFinishedGoodMapper.InternalLotID, cFinishedGoodMapper.InputItemNo, inputItemNo, cFinishedGoodMapper.TableName, cFinishedGood.TableName, strWhere);
            return pDa.ds.Tables[0];
        }
    }
}
