/*
 * Builds milk yield report tables for one herd from closed yield events, which are loaded through
 * a double join of Animal, LifeCycleRecord and YieldEvent and filtered by a date window. The
 * average table walks events grouped by animal and divides the total yield by the elapsed time to
 * get a daily average. It also flags animals whose most recent day dropped. The actual test table
 * writes each event's yield into the breeding info table's morning, afternoon or night column. The
 * summary table groups events by day and splits them into up to four milking sessions wherever the
 * gap is an hour or more. The herd ID given to the constructor scopes every query.
 */
using System;
using System.Data;
using Utilities;
using IDManagement;
using System.Collections;
using DatabaseInteraction;

/// <summary>
/// Summary description for YieldAnalysis
/// </summary>
/// 
namespace LifecycleManager
{
    public class YieldAnalysis
    {
        long internalAnimalID = 0;
        /// <summary>
        /// Herd whose yield events and breeding info every build method loads.
        /// </summary>
        long internalHerdID = 0;
        /// <summary>
        /// BuildSummaryTable compares the gap between consecutive events against this value through
        /// TotalSeconds. A gap of 3600 seconds or more ends a milking session.
        /// </summary>
        const int TIME_BETWEEN_MILKINGS = 60 * 60; // seconds between milkings

        public YieldAnalysis(long pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;
        }

        public YieldAnalysis(long pInternalHerdID, long pInternalAnimalID)
        {
            internalHerdID = pInternalHerdID;
            internalAnimalID = pInternalAnimalID;
        }

        /// <summary>
        /// With zero days back, the window covers only the day of pDate.
        /// </summary>
        public DataTable BuildActualTestTable(DateTime pDate)
        {
            return BuildActualTestTable(pDate, 0);
        }

        /// <summary>
        /// Passing zero milkings per day turns off the missed-milking extrapolation in the
        /// overload.
        /// </summary>
        public DataTable BuildAverageTable(DateTime pDate, int pDaysBack)
        {
            return BuildAverageTable(pDate, pDaysBack, 0);
        }

        /// <summary>
        /// Produces one row per animal with a yield event in the window. The events are sorted by
        /// animal and date, and running totals are reset at each animal boundary. A row is emitted
        /// when the last event of that animal is reached.
        /// </summary>
        public DataTable BuildAverageTable(DateTime pDate, int pDaysBack, int pTimesMilkedPerDay)
        {
            BreedingEventList breedings = new BreedingEventList();
            // Per-animal breeding info, looked up later to fill FreezeBrandNo, DaysInMilk and
            // Lactation.
            DataTable dtBreedYieldBase = breedings.FastListHerdBreedingInfo(internalHerdID);

            // Resolves group numbers to display names for GroupText.
            AnimalManager.GroupUI gr = new AnimalManager.GroupUI(internalHerdID);

            DataTable dt = new DataTable();

            DataColumn c = new DataColumn("FreezeBrand");
            dt.Columns.Add(c);
            c = new DataColumn("Name");
            dt.Columns.Add(c);
            c = new DataColumn("NationalID");
            dt.Columns.Add(c);
            c = new DataColumn("GroupText");
            dt.Columns.Add(c);
            c = new DataColumn("Average", typeof(double));
            dt.Columns.Add(c);
            c = new DataColumn("DaysInMilk", typeof(int));
            dt.Columns.Add(c);
            c = new DataColumn("Lactation", typeof(int));
            dt.Columns.Add(c);
            c = new DataColumn("Group", typeof(int));
            dt.Columns.Add(c);
            c = new DataColumn("Alert", typeof(int));
            dt.Columns.Add(c);
            c = new DataColumn("FreezeBrandNo", typeof(int));
            dt.Columns.Add(c);
            c = new DataColumn("InternalAnimalID", typeof(long));
            dt.Columns.Add(c);
            c = new DataColumn("PreviousTwentyFour", typeof(double));
            dt.Columns.Add(c);
            c = new DataColumn("PreviousPreviousTwentyFour", typeof(double));
            dt.Columns.Add(c);
            c = new DataColumn("RecentTwentyFour", typeof(double));
            dt.Columns.Add(c);
            c = new DataColumn("ExpectedTwentyFour", typeof(double));
            dt.Columns.Add(c);
            c = new DataColumn("RecentDelta", typeof(double));
            dt.Columns.Add(c);

            DataAccess da = new DataAccess();
            // Window runs from pDaysBack + 1 days before pDate (exclusive) up to pDate
            // (inclusive). For example, pDaysBack 2 loads events from just after three days before
            // pDate up to pDate itself. Dates are rendered with SystemConstants.CULTURE.
            string extra = string.Format("and DoneDate > '{0}' and DoneDate <= '{1}'  and LifeCycleRecord.State = {2} AND Animal.Superceded = '0' And LifeCycleRecord.Type = '{3}'",
                pDate.AddDays(-(pDaysBack + 1)).ToString(SystemConstants.CULTURE), pDate.ToString(SystemConstants.CULTURE), eLifeCycleState.Closed, (int)eLifeCycleEventType.YieldEvent);
            da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", "YieldEvent", extra);

            DataView dv = new DataView(da.ds.Tables[0]);
            // Sorting by animal and then by date keeps each animal's events contiguous and in time
            // order. The boundary checks against the previous and next rows depend on this.
            dv.Sort = "InternalAnimalID, DoneDate";
            double totalYield = 0;
            double totalLast24 = 0;
            double totalLast48 = 0;
            double totalLast72 = 0;
            // Starts at 12 hours so that the first event, which has no earlier event to measure
            // from, still counts as one interval of time.
            int totalTimeMinutes = 12 * 60;
            for (int i = 0; i < dv.Count; i++)
            {
                long aid = (long)dv[i]["InternalAnimalID"];
                DateTime ddate = (DateTime)dv[i]["DoneDate"];

                // Buckets each event by its age relative to pDate: under 24 hours, 24 to 48 hours,
                // and 48 to 72 hours. Older events count only toward the total yield.
                if ((pDate - ddate).TotalMinutes < 24 * 60)
                    totalLast24 += (double)dv[i]["Yield"];
                else if ((pDate - ddate).TotalMinutes < 48 * 60)
                    totalLast48 += (double)dv[i]["Yield"];
                else if ((pDate - ddate).TotalMinutes < 72 * 60)
                    totalLast72 += (double)dv[i]["Yield"];

                totalYield += (double)dv[i]["Yield"];

                // Only the gap between two consecutive events of the same animal adds elapsed
                // time. The first event of each animal relies on the 12-hour baseline instead.
                if (i > 0 && (long)dv[i - 1]["InternalAnimalID"] == aid)
                {
                    int timeMinutes = (int)((DateTime)dv[i]["DoneDate"] - (DateTime)dv[i - 1]["DoneDate"]).TotalMinutes;
                    totalTimeMinutes += timeMinutes;

                    if (pTimesMilkedPerDay > 0)
                    {
                        // Threshold is the expected interval plus two hours. With 2 milkings per
                        // day it is 720 + 120 = 840 minutes.
                        if (timeMinutes > (24 * 60) / pTimesMilkedPerDay + 120) // gap too long, might be missing milkings
                        {
                            double estimatedMilkings = (double)(24 * 60) / pTimesMilkedPerDay;
                            // Rounds the gap to the nearest whole number of expected intervals. A
                            // 1440-minute gap at 2 milkings per day gives (int)(0.5 + 1440 /
                            // 720.0) = 2. That adds one extra copy of this event's yield for the
                            // milking assumed missed.
                            int missedMilking = ((int)(0.5 + (timeMinutes / estimatedMilkings)));
                            totalYield += (double)(dv[i]["Yield"]) * (missedMilking - 1);
                        }
                    }
                }
                // True on the animal's last event, meaning the next row belongs to another animal
                // or there is no next row.
                if (i + 1 == dv.Count || (long)dv[i + 1]["InternalAnimalID"] != aid)
                {
                    DataRow dr = dt.NewRow();
                    dr["InternalAnimalID"] = aid;
                    dr["FreezeBrand"] = dv[i]["FreezeBrand"];
                    dr["NationalID"] = dv[i]["NationalID"];
                    dr["Group"] = dv[i]["Group"];
                    // Casts the Group value to int, so this needs a non-null group on the event
                    // row.
                    dr["GroupText"] = gr.GetName((int)dr["Group"]);
                    dr["Name"] = dv[i]["Name"];
                    // Total yield divided by elapsed days. Two events 720 minutes apart yielding
                    // 10 and 12 give 22 / ((720 + 720) / 1440) = 22 per day.
                    dr["Average"] = totalYield / (totalTimeMinutes / (24.0 * 60));
                    dr["RecentTwentyFour"] = totalLast24;
                    dr["PreviousTwentyFour"] = totalLast48;
                    dr["PreviousPreviousTwentyFour"] = totalLast72;
                    DataView dvAnimalInfo = new DataView(dtBreedYieldBase);
                    dvAnimalInfo.RowFilter = "InternalAnimalID = " + aid;
                    // Animals missing from the breeding info keep DBNull in FreezeBrandNo,
                    // DaysInMilk and Lactation.
                    if (dvAnimalInfo.Count > 0)
                    {
                        dr["FreezeBrandNo"] = dvAnimalInfo[0]["FreezeBrandNo"];
                        dr["DaysInMilk"] = dvAnimalInfo[0]["DaysInMilk"];
                        dr["Lactation"] = dvAnimalInfo[0]["Lactation"];
                    }
                    dr["ExpectedTwentyFour"] = dr["Average"];
                    dr["RecentDelta"] = totalLast24 - totalLast48;

                    // Alert is raised when three things hold: the last 24 hours fell below the
                    // previous 24 hours, the last 24 hours are nonzero, and they are more than 20%
                    // below the expected value. Expected 30, recent 22 and previous 28 gives (30 -
                    // 22) * 100 / 30 = 26.7, so Alert becomes 1. Otherwise Alert stays DBNull.
                    if ((totalLast24 - totalLast48) < 0 && (totalLast24 > 0) &&
                        (((double)dr["ExpectedTwentyFour"] - (double)totalLast24) * 100.0 / (double)dr["ExpectedTwentyFour"]) > 20)
                        dr["Alert"] = 1;

                    dt.Rows.Add(dr);
                    // Resets the accumulators for the next animal, including the 12-hour baseline.
                    totalYield = 0;
                    totalTimeMinutes = 12 * 60;
                    totalLast24 = 0;
                    totalLast48 = 0;
                    totalLast72 = 0;
                }
            }
            return dt;
        }

        /// <summary>
        /// Fills the YieldAm, YieldPm and YieldNight columns of the breeding info table in place
        /// and returns that same table. The breeding table must carry those three columns, since
        /// they are written by name.
        /// </summary>
        public DataTable BuildActualTestTable(DateTime pDate, int pDaysBack)
        {
            ///////////////////////////////////////////////////////////////////////
            // Get the breeding event info
            ///////////////////////////////////////////////////////////////////////
            BreedingEventList breedings = new BreedingEventList();
            DataTable dtBreedYieldBase = breedings.FastListHerdBreedingInfo(internalHerdID);

            ///////////////////////////////////////////////////////////////////////
            // Get the yield data including days back
            ///////////////////////////////////////////////////////////////////////
            DateTime startDate = pDate.AddDays(1);
            // Window is the whole day range from pDaysBack days before pDate through the end of
            // pDate's day. Both bounds are written as month/day/year with no time part and are
            // exclusive.
            pDate = pDate.AddDays(-pDaysBack);
            DataAccess da = new DataAccess();
            string extra = string.Format(@"and DoneDate > '{0}/{1}/{2}' and DoneDate < '{3}/{4}/{5}'  and LifeCycleRecord.State = '{6}' AND Animal.Superceded = '0' And LifeCycleRecord.Type = '{7}'",
                pDate.Month.ToString(), pDate.Day.ToString(), pDate.Year.ToString(), startDate.Month.ToString(), startDate.Day.ToString(), startDate.Year.ToString(), eLifeCycleState.Closed, (int)eLifeCycleEventType.YieldEvent);
            da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", "YieldEvent", extra);

            ///////////////////////////////////////////////////////////////////////
            // Merge breeding info and yield data
            ///////////////////////////////////////////////////////////////////////
            DataView dv = new DataView(da.ds.Tables[0]);
            DataView dvInfo = new DataView(dtBreedYieldBase);
            for (int y = 0; y < dvInfo.Count; y++)
            {
                // Restricts the yield view to the animal on the current breeding info row.
                dv.RowFilter = string.Format("InternalAnimalID = {0}", dvInfo[y]["InternalAnimalID"]);

                // When several events fall in the same time slot, each later one in view order
                // overwrites the earlier one. No sort is set, so the order is that of the loaded
                // table.
                for (int x = 0; x < dv.Count; x++)
                {
                    DateTime ddate = (DateTime)dv[x]["DoneDate"];
                    // Time of day up to YieldEvent.AM hours goes to the morning slot. After that
                    // and up to YieldEvent.PM hours goes to the afternoon slot. Anything later
                    // goes to the night slot.
                    if (ddate.TimeOfDay <= new TimeSpan(YieldEvent.AM, 0, 0))
                        dvInfo[y]["YieldAm"] = dv[x]["Yield"];
                    else if (ddate.TimeOfDay > new TimeSpan(YieldEvent.AM, 0, 0) && ddate.TimeOfDay <= new TimeSpan(YieldEvent.PM, 0, 0))
                        dvInfo[y]["YieldPm"] = dv[x]["Yield"];
                    else
                        dvInfo[y]["YieldNight"] = dv[x]["Yield"];
                }
            }

            return dtBreedYieldBase;
        }

        /// <summary>
        /// An empty cow list adds no per-cow columns and no animal filter, so the summary covers
        /// the whole herd.
        /// </summary>
        public DataView BuildSummaryTable(DateTime pStartDate, DateTime pEndDate)
        {
            ArrayList a = new ArrayList();
            return BuildSummaryTable(a, pStartDate, pEndDate);
        }

        /// <summary>
        /// Builds a table to show average production by date and cow for pCows from the start to end date.
        /// It will determine if recording was by daily period, icm, or am i and lists the start time and number of cows
        /// on each session.
        /// </summary>
        /// <param name="pStartDate"></param>
        /// <param name="pEndDate"></param>
        /// <returns></returns>
        public DataView BuildSummaryTable(ArrayList pCows, DateTime pStartDate, DateTime pEndDate)
        {
            // One row per day with events. Each row holds the average yield per distinct cow, the
            // cow count, and the start, end and event count of up to four sessions. A yield column
            // is added for each requested cow.
            DataTable dtSum = new DataTable("AverageProduction");
            dtSum.Columns.Add("DoneDate", typeof(DateTime));
            dtSum.Columns.Add("AveYield", typeof(double));
            dtSum.Columns.Add("CowsRecorded", typeof(int));

            dtSum.Columns.Add("StartTimeMilkingOne", typeof(DateTime));
            dtSum.Columns.Add("EndTimeMilkingOne", typeof(DateTime));
            dtSum.Columns.Add("CowsMilkingOne", typeof(int));

            dtSum.Columns.Add("StartTimeMilkingTwo", typeof(DateTime));
            dtSum.Columns.Add("EndTimeMilkingTwo", typeof(DateTime));
            dtSum.Columns.Add("CowsMilkingTwo", typeof(int));

            dtSum.Columns.Add("StartTimeMilkingThree", typeof(DateTime));
            dtSum.Columns.Add("EndTimeMilkingThree", typeof(DateTime));
            dtSum.Columns.Add("CowsMilkingThree", typeof(int));

            dtSum.Columns.Add("StartTimeMilkingFour", typeof(DateTime));
            dtSum.Columns.Add("EndTimeMilkingFour", typeof(DateTime));
            dtSum.Columns.Add("CowsMilkingFour", typeof(int));

            // Session slots are filled in order. A zero count marks a slot as not yet used that
            // day.
            DateTime StartTimeMilkingOne = new DateTime(0);
            DateTime EndTimeMilkingOne = new DateTime(0);
            int Milking_1 = 0;

            DateTime StartTimeMilkingTwo = new DateTime(0);
            DateTime EndTimeMilkingTwo = new DateTime(0);
            int Milking_2 = 0;

            DateTime StartTimeMilkingThree = new DateTime(0);
            DateTime EndTimeMilkingThree = new DateTime(0);
            int Milking_3 = 0;

            DateTime StartTimeMilkingFour = new DateTime(0);
            DateTime EndTimeMilkingFour = new DateTime(0);
            int Milking_4 = 0;



            // A zero lastTime means no session is open. The next event then becomes the session
            // start.
            DateTime lastTime = new DateTime(0);
            int numMilkings = 0;
            DataAccess da = new DataAccess();
            ArrayList a = new ArrayList();

            for (int x = 0; x < pCows.Count; x++)
            {
                AnimalManager.Animal animal = new AnimalManager.Animal(long.Parse(pCows[x].ToString()));
                string freezeBrand = animal.FreezeBrand;
                if (freezeBrand == "")
                    freezeBrand = animal.NationalID;
                // Column named by freeze brand, or by national ID when the freeze brand is empty.
                // It defaults to 0 so that yields can be added to it.
                DataColumn c = new DataColumn(freezeBrand + " Yield", typeof(double));
                c.DefaultValue = 0;
                dtSum.Columns.Add(c);
            }

            // Build the optional yield extra
            string extra = "";
            if (pCows.Count > 0)
                extra += "AND (";
            for (int x = 0; x < pCows.Count; x++)
            {
                // Cows 5 and 9 produce "AND (Animal.InternalAnimalID = '5' OR
                // Animal.InternalAnimalID = '9') ".
                extra += string.Format("Animal.InternalAnimalID = '{0}'", pCows[x]);
                if (x != pCows.Count - 1)
                    extra += " OR ";
                else
                    extra += ") ";
            }
            // Start date is inclusive. The end bound is the day after pEndDate and exclusive, so
            // all of pEndDate's day is included.
            extra += string.Format(@"and DoneDate >= '{0}' and DoneDate < '{1}' and LifeCycleRecord.State = '{2}' AND Animal.Superceded = '0' And LifeCycleRecord.Type = '{3}'",
                pStartDate.ToString(SystemConstants.CULTURE), pEndDate.AddDays(1).ToString(SystemConstants.CULTURE), eLifeCycleState.Closed, (int)eLifeCycleEventType.YieldEvent);
            da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", "YieldEvent", extra);
            double total = 0.0;
            double cowTotal = 0.0;
            int count = 0;
            DataView dv = new DataView(da.ds.Tables[0]);
            // Sorting by date and then by animal keeps each day's events, and each session's
            // events, contiguous for the gap and day checks.
            dv.Sort = "DoneDate, InternalAnimalID";
            DataRow dr;
            dr = dtSum.NewRow();


            for (int x = 0; x < dv.Count; x++)
            {
                long internalAnimalID = (long)dv[x]["InternalAnimalID"];
                DateTime doneDate = new DateTime(0);
                doneDate = (DateTime)dv[x]["DoneDate"];

                if (lastTime == new DateTime(0))
                    lastTime = doneDate;

                // Counts the events in the current session. This count is stored as the session's
                // cow count.
                numMilkings++;

                total += (double)dv[x]["Yield"];
                string freezeBrand = dv[x]["FreezeBrand"].ToString().Trim();
                if (freezeBrand == "")
                    freezeBrand = dv[x]["NationalID"].ToString().Trim();

                // Holds only this event's yield, not a running sum for the cow.
                cowTotal = (double)dv[x]["Yield"];
                // Distinct cow labels seen this day. Their count becomes CowsRecorded and is the
                // divisor for AveYield. For example, three cows each milked twice with a total of
                // 60 give 6 events, 3 labels and AveYield 20.
                if (!a.Contains(freezeBrand))
                    a.Add(freezeBrand);


                if (!(x == dv.Count - 1 || internalAnimalID != (long)dv[x + 1]["InternalAnimalID"]))
                {
                    // same cow, keep adding
                }
                else // next cow / or end of array
                {
                    // Adds this event's yield to the cow's own column. This happens only when a
                    // cow list was given, because only then do the columns exist.
                    if (pCows.Count > 0)
                    dr[freezeBrand + " Yield"] = double.Parse(dr[freezeBrand + " Yield"].ToString()) + cowTotal;
                }

                // Closes the session when the next event is an hour or more later, or when there
                // are no more events.
                if (x == dv.Count - 1 || ((DateTime)dv[x + 1]["DoneDate"] - doneDate).TotalSeconds >= TIME_BETWEEN_MILKINGS)
                {
                    // Stores the session in the first unused slot. A fifth session in one day
                    // fills no slot and instead constructs an ErrorLog naming the animal and the
                    // date.
                    if (Milking_1 == 0)
                    {
                        Milking_1 = numMilkings;
                        StartTimeMilkingOne = lastTime;
                        EndTimeMilkingOne = doneDate;
                    }
                    else if (Milking_2 == 0)
                    {
                        Milking_2 = numMilkings;
                        StartTimeMilkingTwo = lastTime;
                        EndTimeMilkingTwo = doneDate;
                    }
                    else if (Milking_3 == 0)
                    {
                        Milking_3 = numMilkings;
                        StartTimeMilkingThree = lastTime;
                        EndTimeMilkingThree = doneDate;
                    }
                    else if (Milking_4 == 0)
                    {
                        Milking_4 = numMilkings;
                        StartTimeMilkingFour = lastTime;
                        EndTimeMilkingFour = doneDate;
                    }
                    else
                    {
                        ErrorLog err = new ErrorLog(new Exception(), "Dont support more that 4 milkings per day, animal " + internalAnimalID +
                            " FB " + dv[x]["FreezeBrand"] + " Date " + doneDate + " " + dv[x - 1]["InternalAnimalID"]);
                    }
                    // Clears the session count and start so that the next event opens a new
                    // session.
                    numMilkings = 0;
                    lastTime = new DateTime(0);
                }

                // Closes the day when the next event falls on another calendar date, or when there
                // are no more events.
                if (!(x == dv.Count - 1 || doneDate.Date != ((DateTime)dv[x + 1]["DoneDate"]).Date))
                {
                    // same date, keep adding
                }
                else // next date
                {
                    count = a.Count;
                    dr["DoneDate"] = doneDate.Date;
                    // Leaves AveYield as DBNull when no cows were counted, which avoids dividing
                    // by zero.
                    if (count > 0)
                        dr["AveYield"] = total / count;
                    dr["CowsRecorded"] = count;

                    dr["StartTimeMilkingOne"] = StartTimeMilkingOne;
                    dr["EndTimeMilkingOne"] = EndTimeMilkingOne;
                    dr["CowsMilkingOne"] = Milking_1;
                    dr["StartTimeMilkingTwo"] = StartTimeMilkingTwo;
                    dr["EndTimeMilkingTwo"] = EndTimeMilkingTwo;
                    dr["CowsMilkingTwo"] = Milking_2;
                    dr["StartTimeMilkingThree"] = StartTimeMilkingThree;
                    dr["EndTimeMilkingThree"] = EndTimeMilkingThree;
                    dr["CowsMilkingThree"] = Milking_3;
                    dr["StartTimeMilkingFour"] = StartTimeMilkingFour;
                    dr["EndTimeMilkingFour"] = EndTimeMilkingFour;
                    dr["CowsMilkingFour"] = Milking_4;


                    dtSum.Rows.Add(dr);
                    // Resets the daily totals, cow labels and all four session slots, and starts a
                    // fresh row for the next day.
                    total = 0;
                    count = 0;
                    a = new ArrayList();
                    cowTotal = 0;
                    dr = dtSum.NewRow();

                    StartTimeMilkingOne = new DateTime(0);
                    EndTimeMilkingOne = new DateTime(0);
                    Milking_1 = 0;

                    StartTimeMilkingTwo = new DateTime(0);
                    EndTimeMilkingTwo = new DateTime(0);
                    Milking_2 = 0;

                    StartTimeMilkingThree = new DateTime(0);
                    EndTimeMilkingThree = new DateTime(0);
                    Milking_3 = 0;

                    StartTimeMilkingFour = new DateTime(0);
                    EndTimeMilkingFour = new DateTime(0);
                    Milking_4 = 0;
                }
            }
            return new DataView(dtSum);
        }
    }
}
