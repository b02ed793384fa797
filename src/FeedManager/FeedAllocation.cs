/*
 * Works out a daily feed amount for each cow on a herd from the herd's live feed rules.
 * BuildHerdFeedAllocationTable lists today's cows, adds a FeedAmount column and fills it one
 * animal at a time through CalculateDailyFeed. For each rule, a per-animal rule overwrites the
 * amount found so far and ends the loop. Milk-yield rules read the animal's average from a yield
 * table that is cached on the instance. Days-in-milk rules count the days since the animal's
 * latest entry into the rule's group, and for both kinds the larger amount is kept. Failures are
 * written to the error log rather than thrown.
 */
using System;
using System.Data;

namespace FeedManager
{
    public class FeedAllocation
    {
        private long internalHerdID;
        /// <summary>
        /// Cached averages shared by every CalculateDailyFeed call on this instance; it starts
        /// empty so the first call that needs it builds it.
        /// </summary>
        private DataTable yieldTable;
        private DataView dv;


        public FeedAllocation(long pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;
            yieldTable = new DataTable();
            dv = new DataView(yieldTable);
        }

        public DataTable BuildHerdFeedAllocationTable()
        {
            DataTable dtcows;
            DataColumn dc;


            // A missing herd ID is logged, but the method still goes on to query herd zero.
            if (internalHerdID == 0)
            {
                Exception ex = new Exception();
                string error = string.Format("No herdID Set");
                new Utilities.ErrorLog(ex, error);
            }

            AnimalManager.Herd h = new AnimalManager.Herd(internalHerdID);
            dtcows = h.ListCowsOnBcm(DateTime.Today);
            

            dc = new DataColumn("FeedAmount", typeof(double));
            dtcows.Columns.Add(dc);

            for (int i = 0; i < dtcows.Rows.Count; i++)
            {
                // The cast assumes InternalAnimalID comes back as a long; any other type throws
                // here.
                dtcows.Rows[i]["FeedAmount"] = CalculateDailyFeed((long)dtcows.Rows[i]["InternalAnimalID"]);

            }



            return dtcows;


        }

        public double CalculateDailyFeed(long pAnimalID)
        {
            double feedAmount = 0;

            FeedManager.FeedRule fr = new FeedRule();
            DataTable dt;
            LifecycleManager.YieldAnalysis ya;

            if (internalHerdID == 0)
            {
                Exception ex = new Exception();
                string error = string.Format("No herdID Set  for animal " + pAnimalID);
                new Utilities.ErrorLog(ex, error);
            }
            
            dt = fr.ListLiveHerdRules(internalHerdID);
            ya = new LifecycleManager.YieldAnalysis(internalHerdID);


            try
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FeedRule r = new FeedRule((long)dt.Rows[i]["FeedRuleID"]);
                    // A rule keyed to this exact animal sets the amount outright, replacing any
                    // larger value already found.
                    if (r.FeedVariableType == (int)eFeedRuleVariableType.AnimalID && pAnimalID == (long)dt.Rows[i]["InternalAnimalID"])
                    {
                        feedAmount = (double)dt.Rows[i]["EntityValue"];

                        break; // As only one animal id row in table
                    }

                    // Every rule other than days-in-milk needs a yield row for this animal in the
                    // rule's group; without one the rule is skipped.
                    if (r.FeedVariableType != (int)eFeedRuleVariableType.DaysInMilk)
                    {

                        if (yieldTable.Rows.Count == 0)
                        {
                            // Built only while the table is empty, so one build serves every
                            // animal; an empty result means another build on the next call.
                            yieldTable = ya.BuildAverageTable(DateTime.Now, 14, 2);
                        }
                        dv = new DataView(yieldTable);
                        dv.RowFilter = "InternalAnimalID = " + pAnimalID + " AND Group = " + (int)dt.Rows[i]["GroupID"];
                        if (dv.Count ==0)
                            continue;
                    }

                    if (r.FeedVariableType == (int)eFeedRuleVariableType.MilkYield)
                    {
                    

                        try
                        {

                            // A null average converts to an empty string and is skipped rather
                            // than cast.
                            if (dv[0]["Average"].ToString().Trim() != "")
                            {
                                double newFeedAmount = getAmountByIncreasingSteps(r, (double)dv[0]["Average"]);

                                if (newFeedAmount > feedAmount)
                                {
                                    feedAmount = newFeedAmount;
                                }

                            }
                          
                        }
                        catch(Exception ex)
                        {
                            // Wrapping the value in x marks shows blanks or spaces in the log.
                            new Utilities.ErrorLog(ex,"x" + dv[0]["Average"].ToString()+"x" );
                        }
                    }
                    else
                        if (r.FeedVariableType == (int)eFeedRuleVariableType.DaysInMilk)
                        {
                            DataView genDV = new DataView(new AnimalManager.GroupHistory(pAnimalID).History);
                            // Filters the animal's group history down to the rule's group.
                            genDV.RowFilter = "GroupID = " + r.GroupID;
  
                            if (genDV.Count == 0)
                                continue;
                            double daysInMilk = 0;
                            if (genDV.Count > 0)
                            {
                                genDV.Sort = "InDate desc";
                                // Uses the most recent entry into the group, with fractional days;
                                // an entry 30.5 days ago gives 30.5.
                                daysInMilk =  (DateTime.Now - (DateTime)genDV[0]["InDate"]).TotalDays;
                            }
                            try
                            {

                                double newFeedAmount = getAmountByIncreasingSteps(r, daysInMilk);

                                if (newFeedAmount > feedAmount)
                                {
                                    feedAmount = newFeedAmount;
                                }
                            }
                            catch (Exception ex)
                            {
                                new Utilities.ErrorLog(ex, "x" + daysInMilk + "x");
                            }

                        }
                    else
                    {
                        new Utilities.ErrorLog(new Exception(),"Not yet supported feed variable type " + (eFeedRuleVariableType)r.FeedVariableType);
                    }
                }
                   

     
            }
            catch (Exception ex)
            {
                // Anything thrown mid-loop still returns the amount reached so far.
                new Utilities.ErrorLog(ex,pAnimalID.ToString());
            }

            return feedAmount;
        }


        /// <summary>
        /// Steps are sorted ascending by VariableValue, and the amount of the last step whose
        /// VariableValue is not above pValue is returned. With steps 10→2, 20→4 and 30→6, a value
        /// of 25 gives 4. A value below the first step, or a rule with no steps, gives 0.
        /// </summary>
        private double getAmountByIncreasingSteps(FeedRule pFr, double pValue)
        {
            double amount = 0;
            DataView dv;
            dv = new DataView(pFr.ListAmounts());
            dv.Sort = "VariableValue";

            for (int i = 0; i < dv.Count; i++)
            {
                if (pValue < (double)dv[i]["VariableValue"])
                {
                    break;
                }
                amount = (double)dv[i]["Amount"];



            }
            return amount;
        }



    }
}
