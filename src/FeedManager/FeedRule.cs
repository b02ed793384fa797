/*
 * Manages feed rules. Each rule is stored as a FeedRule row with a date range for a herd, a group
 * within it or one animal, plus FeedRuleVariable rows that map a variable value to an amount. A
 * typed constructor runs an overlap query: if a matching rule exists, its ID is adopted and Exists
 * is set; otherwise an ID comes from IDManager. Callers then choose AddToDatabase or
 * UpdateDatabase, and AddRuleVariable, ClearAmounts, ListAmounts and Delete all key on feedRuleID,
 * so it must be set first. Every database step goes through a DataAccess instance, and writes are
 * made with the transaction flag set.
 */
using System;
using System.Data;
using System.Linq;
using DatabaseInteraction;

namespace FeedManager
{
    /// <summary>
    /// Holds one rule's fields in memory. Apart from the lookups the constructors run, nothing
    /// reaches the database until AddToDatabase, UpdateDatabase or a transaction variant is called.
    /// </summary>
    public class FeedRule
    {

        private long internalHerdID;
        /// <summary>
        /// Zero means no single animal. checkForDuplicate filters by animal whenever this is above
        /// zero, and otherwise by herd.
        /// </summary>
        private long internalAnimalID;

        private long feedRuleID;
        /// <summary>
        /// Zero means no group. A positive value narrows the herd-level duplicate search to that
        /// group.
        /// </summary>
        private int groupID;

        private string name;
        private double entityValue;
        /// <summary>
        /// Stamped with DateTime.Now on every write.
        /// </summary>
        private DateTime dateRecordLastUpdated;
        private DateTime startDate;
        private DateTime endDate;
        /// <summary>
        /// Holds the eFeedRuleVariableType cast to int. checkForDuplicate treats zero as not set.
        /// </summary>
        private int feedVariableType;

        /// <summary>
        /// Set to true by a typed constructor that found an overlapping rule. The object then
        /// carries that rule's FeedRuleID, so the caller should update rather than insert.
        /// </summary>
        public bool Exists;

        public long InternalAnimalID
        {
            get { return internalAnimalID; }
            set { internalAnimalID = value; }
        }
        public long InternalHerdID
        {
            get { return internalHerdID; }
            set { internalHerdID = value; }
        }

        public int GroupID
        {
            get { return groupID; }
            set { groupID = value; }
        }

        public long FeedRuleID
        {
            get { return feedRuleID; }
            set { feedRuleID = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public double EntityValue
        {
            get { return entityValue; }
            set { entityValue = value; }
        }
       
        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }
        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public int FeedVariableType
        {
            get { return feedVariableType; }
            set { feedVariableType = value; }
        }
        /// <summary>
        /// Used when setting up
        /// </summary>
        public FeedRule()
        {

        }

        /// <summary>
        /// Used for reading from database
        /// </summary>
        /// <param name="pFeedRuleID"></param>
        public FeedRule(long pFeedRuleID)
        {

            // The ID must be set before loading because loadFromDatabase selects the FeedRule row
            // by it.
            feedRuleID = pFeedRuleID;
            loadFromDatabase();
        }


        /// <summary>
        /// Used for the for specifics animal
        /// </summary>
        /// <param name="pType"></param> 
        /// <param name="pName"></param> 
        /// <param name="pStartDate"></param> 
        /// <param name="pEndDate"></param> 
        /// <param name="pHerdID"></param> 
        /// <param name="pAnimalID"></param>
        public FeedRule(eFeedRuleVariableType pType, string pName, DateTime pStartDate, DateTime pEndDate, long pHerdID, long pAnimalID)
        {

            // Assigned before setCommonValues because the duplicate check reads it to search by
            // animal instead of herd.
            internalAnimalID = pAnimalID;
           
            setCommonValues(pType, pName, pStartDate, pEndDate, pHerdID);

        }

        /// <summary>
        /// used when groupID is needed, not needed for above as internalAnimalID is unique to whole table. Used for groupID, milk yield, days in milk
        /// </summary>
        public FeedRule(eFeedRuleVariableType pType, string pName, DateTime pStartDate, DateTime pEndDate, long pHerdID, int pGroupID)
        {

             // Assigned before setCommonValues so the duplicate check can add the group filter.
             groupID = pGroupID;
            
            setCommonValues( pType, pName, pStartDate, pEndDate, pHerdID);

        }

        /// <summary>
        /// used when  not needed Animal ID or Group ID   eFeedRuleVariableType.Time
        /// </summary>
        public FeedRule(eFeedRuleVariableType pType, string pName, DateTime pStartDate, DateTime pEndDate, long pHerdID)
        {
           
            // With neither animal nor group set, the duplicate check compares against the herd's
            // rules of the same type with overlapping dates.
            setCommonValues( pType, pName, pStartDate, pEndDate, pHerdID);

        }

        private void setCommonValues(eFeedRuleVariableType pType, string pName, DateTime pStartDate, DateTime pEndDate, long pHerdID)
        {
          
            internalHerdID = pHerdID;

            name = pName;
         
            startDate = pStartDate;
            endDate = pEndDate;
            feedVariableType = (int)pType;

            // Every field the duplicate query reads must be assigned before this check. When an
            // overlapping rule is found, its ID replaces feedRuleID and no new ID is drawn, so the
            // object refers to the stored rule.
            if (checkForDuplicate() == true)
            {
                Exists = true;
                return;
            }
            // Reached only when no overlapping rule was found; the ID comes from the IDManager for
            // the FeedRuleID key.
            IDManagement.IDManager id = new IDManagement.IDManager("FeedRuleID");
            feedRuleID = id.CurrentID;
        }

        /// <summary>
        /// Upserts one row of the rule's table. pYield becomes the VariableValue key and pAmount
        /// the stored amount, always at breeding stage 0 because the two-argument FeedRuleVariable
        /// constructor leaves it unset. For example, calling it twice with yield 30 first inserts
        /// the 30 row and then updates its amount.
        /// </summary>
        public void AddRuleVariable(double pYield, double pAmount)
        {
            // A zero ID means none was assigned or loaded; the case is reported through
            // Utilities.ErrorLog.
            if (feedRuleID == 0)
            {
                Exception ex = new Exception();
                string error = string.Format("No feedRuleID set {0} ", feedRuleID);
                new Utilities.ErrorLog(ex, error);
            }

            FeedRule.FeedRuleVariable fr = new FeedRuleVariable(feedRuleID, pYield);

            fr.Amount = pAmount;
            // The constructor already queried for a row with the same rule, stage and value, so
            // this chooses update over insert.
            if (fr.DoesExist == true)
            {
                fr.UpdateDatabase();
                return;
            }

            fr.AddToDatabase();

        }

        /// <summary>
        /// Removes the rule's variable rows and then the rule row inside one transaction, so both
        /// deletions commit together on CommitTransaction.
        /// </summary>
        public void Delete()
        {
            if (feedRuleID == 0 )
            {
                Exception ex = new Exception();
                string error = string.Format("No feedRuleID set {0} ", feedRuleID);
                new Utilities.ErrorLog(ex, error);
            }
            DataAccess da = new DataAccess();
            da.StartTransaction();
            da.ClearDatabaseTableTransaction("FeedRuleID", feedRuleID, "FeedRuleVariable");
            da.ClearDatabaseTableTransaction("FeedRuleID", feedRuleID, "FeedRule");
            da.CommitTransaction();
        }

        public DataTable ListAmounts()
        {
            if (feedRuleID == 0 )
            {
                Exception ex = new Exception();
                string error = string.Format("No feedRuleID set {0} or feed variable type is wrong {1}", feedRuleID,feedVariableType);
                new Utilities.ErrorLog(ex, error);
            }

            DataAccess da = new DataAccess();

            // Returns every FeedRuleVariable row for this rule, across all breeding stages, taken
            // from the first table of the DataAccess dataset.
            da.LoadDatabaseTable("FeedRuleID", feedRuleID, "FeedRuleVariable");
            return da.ds.Tables[0];


        }
        /// <summary>
        /// Removes only the variable rows and keeps the rule itself, so a fresh set of amounts can
        /// be added through AddRuleVariable.
        /// </summary>
        public void ClearAmounts()
        {
            if (feedRuleID == 0)
            {
                Exception ex = new Exception();
                string error = string.Format("No feedRuleID set {0} ", feedRuleID);
                new Utilities.ErrorLog(ex, error);
            }

            DataAccess da = new DataAccess();
            da.StartTransaction();
            da.ClearDatabaseTableTransaction("FeedRuleID", feedRuleID, "FeedRuleVariable");
            da.CommitTransaction();
        }

        private void loadFromDatabase()
        {
            if (feedRuleID == 0)
            {
                Exception ex = new Exception();
                string error = string.Format("No feedRuleID set for loadFromDatabase");
                new Utilities.ErrorLog(ex, error);
            }

            DataAccess da = new DataAccess();
            // Loads by rule ID, and the message passed to CheckSingleRow includes the number of
            // rows returned.
            da.LoadDatabaseTable("FeedRuleID", feedRuleID, "FeedRule");
            string error2 = string.Format("Problem with unique feed rule entities entries with single ID {0} Number of rows {1}",
                feedRuleID, da.ds.Tables[0].Rows.Count);
            da.CheckSingleRow(error2);

            // Copies the loaded row into this object's fields through
            // DataAccess.PopulateVariables.
            da.PopulateVariables(this);

        }

        /// <summary>
        /// Searches for a stored rule of the same type whose date range overlaps this one. The
        /// search is scoped to the animal when one is set, and otherwise to the herd and optionally
        /// the group. On a match it adopts that rule's FeedRuleID and returns true.
        /// </summary>
        private bool checkForDuplicate()
        {
            // Make sure nothing else exists
            if (feedVariableType == 0 || internalHerdID ==0)
            {
                Exception ex = new Exception();
                string error = string.Format("No type or herd ID set " + feedVariableType + internalHerdID);
                new Utilities.ErrorLog(ex, error);
            }
            DataAccess da = new DataAccess();

            // Two ranges overlap when each starts no later than the other ends, with both ends
            // inclusive. For example, a stored rule for days 1 to 10 matches a new one for days 10
            // to 20, since 1 <= 20 and 10 >= 10, but one for days 11 to 20 would not match. Dates
            // are formatted with SystemConstants.CULTURE.
            string strWhere = string.Format("(StartDate <= '{1}' AND EndDate >= '{0}')", startDate.ToString(Utilities.SystemConstants.CULTURE), endDate.ToString(Utilities.SystemConstants.CULTURE));


            // When an animal is set, the herd and group filters are skipped.
            if (internalAnimalID > 0)
            {
                strWhere += " AND InternalAnimalID = " + internalAnimalID;
            }
            else
            {
                strWhere += " AND InternalHerdID = " + internalHerdID;
                if (groupID > 0)
                {
                    strWhere += " AND groupID = " + groupID;
                }
               
            }
            // The type is the key column, and strWhere adds the range and scope conditions.
            da.LoadWhereDatabaseTable("FeedVariableType", feedVariableType, strWhere, "FeedRule");

            if (da.ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            string error2 = string.Format("Problem with unique Feed rules with Type {0} StartDate {1} End Date {2} AnimalID {3} HerdID {4} Number of rows {5}",
            feedVariableType,startDate.ToShortDateString(), endDate.ToShortDateString(), internalAnimalID, internalHerdID,da.ds.Tables[0].Rows.Count);
            da.CheckSingleRow(error2);
           
                // Adopts the matching rule's ID so later writes address that row.
                feedRuleID = (long)da.ds.Tables[0].Rows[0]["FeedRuleID"];     
            
            return true;

        }



        /// <summary>
        /// Inserts through the caller's DataAccess so the insert can share a transaction the caller
        /// starts and commits.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
 
            writeToDatabase(true, pDa, true);
 
        }

 
        /// <summary>
        /// Wraps the insert in a transaction of its own.
        /// </summary>
        public void AddToDatabase()
        {

            DataAccess da = new DataAccess();
            da.StartTransaction();
            AddToDatabaseTransaction(da);
            da.CommitTransaction();

        }

        /// <summary>
        /// Updates the row matching feedRuleID within the caller's transaction.
        /// </summary>
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {

            writeToDatabase(false, pDa, true);


        }
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            UpdateDatabaseTransaction(da);
            da.CommitTransaction();
        }

        /// <summary>
        /// Returns the herd's rules whose range includes the current moment, both ends inclusive.
        /// It uses the pHerdID argument, not this object's herd field.
        /// </summary>
        public DataTable ListLiveHerdRules(long pHerdID)
        {
            DataTable dt;
            DataAccess da = new DataAccess();
            string strWhere = string.Format("(StartDate <= '{0}' AND EndDate >= '{0}')", DateTime.Now.ToString(Utilities.SystemConstants.CULTURE));
           
            da.LoadWhereDatabaseTable("InternalHerdID", pHerdID, strWhere,"FeedRule");
            dt = da.ds.Tables[0];
            return dt;


        }

        /// <summary>
        /// Returns every rule of the herd regardless of dates.
        /// </summary>
        public DataTable ListHerdRules(long pHerdID)
        {
            DataTable dt;
            DataAccess da = new DataAccess();

            da.LoadDatabaseTable("InternalHerdID", pHerdID, "FeedRule");
            dt = da.ds.Tables[0];
            return dt;


        }



        /// <summary>
        /// Builds one column list shared by insert and update, so both paths write the same ten
        /// columns, and LastNameValue closes the list. Updates locate the row by feedRuleID and
        /// write the FeedRuleID column back with the same value.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {

            dateRecordLastUpdated = DateTime.Now;

            SqlStringBuilder sb;
            if (pNewEntry)
            {
                sb = new SqlStringBuilder(eSqlStringType.Insert);

            }
            else
            {
                sb = new SqlStringBuilder(eSqlStringType.Update);

            }
            sb.AddNameValue("InternalHerdID", this.internalHerdID);

            sb.AddNameValue("InternalAnimalID", this.internalAnimalID);
            sb.AddNameValue("FeedRuleID", this.feedRuleID);
            sb.AddNameValue("Name", this.name);
            sb.AddNameValue("EntityValue", this.entityValue);
            sb.AddNameValue("GroupID", this.groupID);
            sb.AddNameValue("StartDate", this.startDate);
            sb.AddNameValue("EndDate", this.endDate);
            sb.AddNameValue("DateRecordLastUpdated", this.dateRecordLastUpdated);
            sb.LastNameValue("FeedVariableType", this.feedVariableType);


            string strSql;
            if (pNewEntry)
            {
                strSql = string.Format("INSERT INTO [FeedRule] ({0}) VALUES ({1})", sb.Columns, sb.Values);
                pDa.InsertRow(strSql, pTransaction);
            }

            else
            {
                strSql = string.Format("UPDATE [FeedRule] SET {0} WHERE FeedRuleID = {1}", sb.SetString, feedRuleID);
                pDa.UpdateTable(strSql, pTransaction, true);
            }
        }



        /// <summary>
        /// One point of a rule's table. A row is identified by FeedRuleID, BreedingStage and
        /// VariableValue together, and Amount is the value stored for it. The constructors look the
        /// row up at once and set DoesExist, which callers use to choose insert or update.
        /// </summary>
        private class FeedRuleVariable
        {
            private long feedRuleID;

            /// <summary>
            /// Stays 0 unless the three-argument constructor sets it, and it is part of the row's
            /// key.
            /// </summary>
            private int breedingStage;
            private double amount;

            private double variableValue;

            public bool DoesExist;

            /// <summary>
            /// Used for reading from database
            /// </summary>
            /// <param name="pFeedRuleID"></param>
            public FeedRuleVariable(long pFeedRuleID, double pVariableValue, int pBreedingStage)
            {
                // Assigned before setCommonValues because checkForExisting filters on it.
                breedingStage = pBreedingStage;
                setCommonValues(pFeedRuleID, pVariableValue);
            }
            public FeedRuleVariable(long pFeedRuleID, double pVariableValue)
            {

                setCommonValues(pFeedRuleID, pVariableValue);
            }

            public double Amount
            {
                get { return amount; }
                set { amount = value; }
            }

            private void setCommonValues(long pFeedRuleID, double pVariableValue)
            {
                feedRuleID = pFeedRuleID;

                variableValue = pVariableValue;

                if (checkForExisting() == true)
                {
                    DoesExist = true;

                }

            }

            /// <summary>
            /// Queries for a row with the same rule, stage and value; a non-zero count means the
            /// combination is already stored.
            /// </summary>
            private bool checkForExisting()
            {
                if (feedRuleID == 0 )
                {
                    Exception ex = new Exception();
                    string error = string.Format("No rule ID or variable value set " + variableValue);
                    new Utilities.ErrorLog(ex, error);
                }
                DataAccess da = new DataAccess();

                // Values are matched exactly, so a yield of 30 and one of 30.5 are separate rows.
                string strWhere = string.Format("BreedingStage = {0} and VariableValue = {1}", breedingStage, variableValue);

                da.LoadWhereDatabaseTable("FeedRuleID", feedRuleID, strWhere, "FeedRuleVariable");

                if (da.ds.Tables[0].Rows.Count == 0)
                {
                    return false;
                }
                string error2 = string.Format("Problem with unique Feed variables with RuleID {0} VariableValue {1} BreedingStage {2}, number of columns {3}",
                    feedRuleID, variableValue, breedingStage, da.ds.Tables[0].Rows.Count);

                da.CheckSingleRow(error2);

    

                return true;

            }



            public void AddToDatabaseTransaction(DataAccess pDa)
            {

                writeToDatabase(pDa, true, true);

            }


            public void AddToDatabase()
            {

                DataAccess da = new DataAccess();
                da.StartTransaction();
                AddToDatabaseTransaction(da);
                da.CommitTransaction();

            }

            /// <summary>
            /// The argument order here is (pDa, pTransaction, pNewEntry), unlike the outer class's
            /// writeToDatabase, so the final false selects the UPDATE path.
            /// </summary>
            public void UpdateDatabaseTransaction(DataAccess pDa)
            {

                writeToDatabase(pDa, true, false);


            }

            /// <summary>
            /// function to update the database if seperate object is in use
            /// </summary>
            public void UpdateDatabase()
            {
                DataAccess da = new DataAccess();
                da.StartTransaction();
                UpdateDatabaseTransaction(da);
                da.CommitTransaction();
            }


            /// <summary>
            /// An update's WHERE clause uses the same three key fields that the SET list writes
            /// back unchanged, so in effect only Amount changes.
            /// </summary>
            private void writeToDatabase(DataAccess pDa, bool pTransaction, bool pNewEntry)
            {

                SqlStringBuilder sb;
                if (pNewEntry)
                {
                    sb = new SqlStringBuilder(eSqlStringType.Insert);

                }
                else
                {
                    sb = new SqlStringBuilder(eSqlStringType.Update);

                }
                sb.AddNameValue("FeedRuleID", this.feedRuleID);
                sb.AddNameValue("BreedingStage", this.breedingStage);
                sb.AddNameValue("Amount", this.amount);


                sb.LastNameValue("VariableValue", this.variableValue);

                string strSql;
                if (pNewEntry)
                {
                    strSql = string.Format("INSERT INTO [FeedRuleVariable] ({0}) VALUES ({1})", sb.Columns, sb.Values);
                    pDa.InsertRow(strSql, pTransaction);
                }

                else
                {
                    strSql = string.Format("UPDATE [FeedRuleVariable] SET {0} WHERE FeedRuleID = {1} and BreedingStage = {2} and VariableValue = {3}",
                        sb.SetString, feedRuleID, breedingStage, variableValue);
                    pDa.UpdateTable(strSql, pTransaction, true);
                }
            }
        }
    }



}
