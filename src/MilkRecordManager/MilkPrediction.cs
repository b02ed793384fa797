/*
 * Predicts monthly herd milk yield over a date range by projecting each breeding animal's
 * lactation across calendar-month rows of PredictionDaysTableDt. RunPredictionAlgorithm first
 * fills HistoricPerformanceDt with average test-day yield, fat and protein per month past calving
 * from the last 15 months, then builds one row per month. It then calls populatePredictionDays
 * once per animal, accumulating cow-days (or curve yields when PeakValue is set) into columns "1"
 * to "9". Finally it turns these into totals and subtracts culled cows. The public fields
 * PeakValue, StartDay, PeakDay, PercentDontCalf and NumberCulledPerMonth are read during the run,
 * so they must be set before it.
 */
using System;
using System.Data;
using System.Collections;
using AnimalManager;
using LifecycleManager;
using Utilities;
using DatabaseInteraction;

namespace MilkRecordManager
{
    public class MilkPrediction
    {
        /// <summary>
        /// Herd key used for every database lookup in this class, fixed by the constructor.
        /// </summary>
        private long internalHerdID = 0;
        /// <summary>
        /// One row per month past calving (1 to 9), holding sums of test results and their per-test
        /// averages. It is filled by populateHistoricData and read by RunPredictionAlgorithm.
        /// </summary>
        public DataTable HistoricPerformanceDt;
        /// <summary>
        /// One row per calendar month of the prediction range. Columns "1" to "9" collect cow-days
        /// or yield by month past calving, and the rest hold per-month totals.
        /// </summary>
        public DataTable PredictionDaysTableDt;
        /// <summary>
        /// Number of months-past-calving buckets. The last bucket also takes every later month, so
        /// month 12 is counted as 9.
        /// </summary>
        const int MAX_MONTHS_HIST = 9;
        /// <summary>
        /// Zero switches the whole prediction to the historic-average mode. Any other value is the
        /// daily yield at PeakDay on the lactation curve in populatePredictionDays.
        /// </summary>
        public int PeakValue;
        public int StartDay;
        public int PeakDay;
        /// <summary>
        /// Read as a percentage: 100 / PercentDontCalf gives how often an animal with a due date is
        /// left out, e.g. 13 gives every 7th.
        /// </summary>
        public int PercentDontCalf;
        /// <summary>
        /// Boxed ints, one per prediction month at least, because RunPredictionAlgorithm sums
        /// entries 0..i for month row i.
        /// </summary>
        public ArrayList NumberCulledPerMonth;
        const int COWS_CALVED_AGAIN = 13; //% of cows are not milking one month after calving (females surviving + probability of conception)
        public int AveLactLengthMonths;

        /// <summary>
        /// Builds the empty schemas for both tables. HistoricPerformanceDt gets its nine month rows
        /// here, but PredictionDaysTableDt gets no rows until RunPredictionAlgorithm adds them.
        /// Both tables keep their contents across calls.
        /// </summary>
        public MilkPrediction(long pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;

            HistoricPerformanceDt = new DataTable();
            PredictionDaysTableDt = new DataTable();

            // initialize datatable (Month, num cows, sum of yield, sum of butterfat%, sum of protein%
            DataColumn dc = new DataColumn("MonthsPastCalving", typeof(int));
            HistoricPerformanceDt.Columns.Add(dc);
            // The primary key lets populateHistoricData locate a month row with Rows.Find.
            DataColumn[] keycolumn = new DataColumn[1];
            keycolumn[0] = dc;
            HistoricPerformanceDt.PrimaryKey = keycolumn;

            dc = new DataColumn("NumsCows", typeof(int));
            dc.DefaultValue = 0;
            HistoricPerformanceDt.Columns.Add(dc);
            dc = new DataColumn("Yield", typeof(int));
            dc.DefaultValue = 0;
            HistoricPerformanceDt.Columns.Add(dc);
            dc = new DataColumn("Protein", typeof(double));
            dc.DefaultValue = 0;
            HistoricPerformanceDt.Columns.Add(dc);
            dc = new DataColumn("Fat", typeof(double));
            dc.DefaultValue = 0;
            HistoricPerformanceDt.Columns.Add(dc);
            // add the calculated values
            dc = new DataColumn("AveYield", typeof(int));
            dc.DefaultValue = 0;
            HistoricPerformanceDt.Columns.Add(dc);
            dc = new DataColumn("AveProtein", typeof(double));
            dc.DefaultValue = 0;
            HistoricPerformanceDt.Columns.Add(dc);
            dc = new DataColumn("AveFat", typeof(double));
            dc.DefaultValue = 0;
            HistoricPerformanceDt.Columns.Add(dc);

            // add rows to keep track of the different months
            for (int i = 0; i < MAX_MONTHS_HIST; i++)
            {
                // Rows are added in order, so Rows[j] holds month j + 1. RunPredictionAlgorithm
                // indexes the table by position on that basis.
                DataRow dr = HistoricPerformanceDt.NewRow();
                dr["MonthsPastCalving"] = i + 1;
                HistoricPerformanceDt.Rows.Add(dr);
            }

            dc = new DataColumn("MonthNo", typeof(int));
            PredictionDaysTableDt.Columns.Add(dc);
            dc = new DataColumn("StartDate", typeof(DateTime));
            PredictionDaysTableDt.Columns.Add(dc);
            dc = new DataColumn("EndDate", typeof(DateTime));
            PredictionDaysTableDt.Columns.Add(dc);
            for (int m = 0; m < MAX_MONTHS_HIST; m++)
            {
                // Column names are the month-past-calving numbers as strings, so a bucket is
                // addressed with monthsPastCalving.ToString().
                dc = new DataColumn((m + 1).ToString(), typeof(int));
                dc.DefaultValue = 0;
                PredictionDaysTableDt.Columns.Add(dc);
            }
            dc = new DataColumn("TotalDays", typeof(int));
            dc.DefaultValue = 0;
            PredictionDaysTableDt.Columns.Add(dc);
            dc = new DataColumn("TotalYield", typeof(int));
            dc.DefaultValue = 0;
            PredictionDaysTableDt.Columns.Add(dc);
            dc = new DataColumn("YieldSummary", typeof(string));
            PredictionDaysTableDt.Columns.Add(dc);
            dc = new DataColumn("TotalFat", typeof(double));
            dc.DefaultValue = 0;
            PredictionDaysTableDt.Columns.Add(dc);
            dc = new DataColumn("TotalProtein", typeof(double));
            dc.DefaultValue = 0;
            PredictionDaysTableDt.Columns.Add(dc);
            dc = new DataColumn("TotalCows", typeof(int));
            dc.DefaultValue = 0;
            PredictionDaysTableDt.Columns.Add(dc);
        }

        /// <summary>
        /// Projects one animal across every prediction row. It works out a calving date, a due date
        /// and a dry date, then walks the rows, moving the animal through milking, dry and next
        /// calving. For each row it adds that row's contribution to the month-past-calving column,
        /// TotalDays and TotalCows. DateTime(0) stands for "no date" in every parameter and local.
        /// </summary>
        private void populatePredictionDays(int pDaysInMilk, DateTime pDryDate, DateTime pBirthDue, int pDaysToConception,
           int pDaysServeToDry, int pDaysServeToBirth)
        {
            int firstTimeThroughMonth = 0;
            DateTime birthDueToUse = pBirthDue;
            DateTime dryDateToUse = pDryDate;
            int daysInMilkToUse = pDaysInMilk;
            bool firstEventInMonth = false;
            DateTime calvingDate = pBirthDue;
            // Loaded for each animal, because only the calving pattern and planned start date are
            // read from it.
            HerdBreedingInfo hbi = new HerdBreedingInfo(internalHerdID);
            hbi.LoadFromDatabase();
            DateTime plannedCalvingDate = new DateTime(0);
            // With pattern 1, no predicted calving may fall before the planned calving start. A
            // start date in the current year is moved one year ahead. With any other pattern
            // plannedCalvingDate stays DateTime(0), so the "earlier than planned" checks never
            // change a date.
            if (hbi.CalvingPattern == 1)
            {
                // planned calving
                plannedCalvingDate = hbi.PlannedCalvingStartDate;
                if (plannedCalvingDate.Year == DateTime.Now.Year)
                {
                    plannedCalvingDate = plannedCalvingDate.AddYears(1);
                }
            }

            // Calving date is worked back from days in milk. If the animal is recorded as not
            // milking but its due date has passed, it is treated as calved on that date: days in
            // milk become the days since, and its due and dry dates are cleared so they are
            // estimated below.
            if (pDaysInMilk > 0)
            {
                calvingDate = DateTime.Now.AddDays(-pDaysInMilk);
            }
            else if (pDaysInMilk == 0 && pBirthDue < DateTime.Now)
            {
                // problem if DaysInMilk = 0 and Birthdue is in the past
                calvingDate = pBirthDue;
                pDaysInMilk = (DateTime.Now - pBirthDue).Days;
                daysInMilkToUse = pDaysInMilk;
                pBirthDue = new DateTime(0);
                pDryDate = new DateTime(0);
            }
            else if (pBirthDue < DateTime.Now)
            {
                calvingDate = pBirthDue;
                pBirthDue = new DateTime(0);
            }
            // A dry date already in the past is discarded and recalculated from the calving date.
            if (pDryDate < DateTime.Now)
            {
                pDryDate = new DateTime(0);
            }
            // if no birthdue date then use the database days to service and average days from
            // service to birth
            if (pBirthDue == new DateTime(0))
            {
                // Without a due date, the next calving is estimated as today plus the two day
                // offsets, held no earlier than the planned calving start. For an animal not yet
                // milking, this estimate also becomes its calving date.
                birthDueToUse = DateTime.Now.AddDays(pDaysToConception + pDaysServeToBirth);
                if (birthDueToUse < plannedCalvingDate)
                {
                    birthDueToUse = plannedCalvingDate;
                }
                if (pDaysInMilk == 0)
                {
                    calvingDate = birthDueToUse;
                }
            }
            if (pDryDate == new DateTime(0))
            {
                // For example, calving on 1 March with offsets 60 and 200 gives a dry date 260
                // days later, on 16 November.
                dryDateToUse = calvingDate.AddDays(pDaysToConception + pDaysServeToDry);
            }
            // populate each month depending on the number of days out of the scope
            for (int i = 0; i < PredictionDaysTableDt.Rows.Count; i++)
            {
                int monthsPastCalving = 0;
                DataRow dr = PredictionDaysTableDt.Rows[i];
                int yieldForMonth = 0;
                DateTime endPredictionPeriod = (DateTime)dr["EndDate"];
                DateTime startPredictionPeriod = (DateTime)dr["StartDate"];
                // Zero days in milk means the animal is waiting to calve. Rows that end before the
                // due date are skipped entirely and add nothing, not even to TotalCows.
                if (daysInMilkToUse == 0)
                {
                    if (birthDueToUse > endPredictionPeriod)
                    {
                        continue;
                    }
                    else
                    {
                        // The first row that reaches the due date becomes month 1 of the new
                        // lactation, and its counting starts from the due date, not from the row
                        // start.
                        if (!firstEventInMonth)
                        {
                            firstEventInMonth = true;
                            firstTimeThroughMonth = i;
                            startPredictionPeriod = birthDueToUse;
                        }
                        monthsPastCalving = ((i - firstTimeThroughMonth) + 1);
                    }
                }
                else
                {
                    // A milking animal starts in the month its days in milk fall into. For
                    // example, 75 days gives 75 / 30 = 2, so row 0 is month 3 and row 2 is month
                    // 5.
                    monthsPastCalving = (daysInMilkToUse / 30) + i + 1;
                }
                // check if dry date, then ignore the rest
                if (dryDateToUse < endPredictionPeriod)
                {
                    // Once the dry date falls inside this row, the row is cut off at the dry date
                    // and the animal is set back to waiting. Its next due date, calving date and
                    // dry date are chained from that dry date, so later rows are skipped until the
                    // new calving. This row keeps the month bucket already computed.
                    firstTimeThroughMonth = 0;
                    firstEventInMonth = false;
                    endPredictionPeriod = dryDateToUse;
                    pDaysInMilk = 0;
                    daysInMilkToUse = 0;
                    // The gap between dry-off and the next birth is the service-to-birth offset
                    // minus the service-to-dry offset, again held no earlier than the planned
                    // calving start.
                    birthDueToUse = dryDateToUse.AddDays(pDaysServeToBirth - pDaysServeToDry);
                    if (birthDueToUse < plannedCalvingDate)
                    {
                        birthDueToUse = plannedCalvingDate;
                    }
                    calvingDate = birthDueToUse;
                    dryDateToUse = birthDueToUse.AddDays(pDaysToConception + pDaysServeToDry);
                }
                // now do the calculation to get the yield for the time period
                if (PeakValue == 0)
                {
                    // no peak has been entered, so use the average for the historic performance look up
                    yieldForMonth = (endPredictionPeriod - startPredictionPeriod).Days;
                    // In historic mode the "yield" stored is the number of days in the row, a
                    // cow-day count that RunPredictionAlgorithm later multiplies by the average
                    // daily yield. A count outside 0 to 31 is logged with all the dates involved
                    // and is still added.
                    if (yieldForMonth < 0 || yieldForMonth > 31)
                    {
                        new ErrorLog(new Exception(), pDaysInMilk + "::" + dryDateToUse + ":" + birthDueToUse + ":" + dr["EndDate"] + ":" + dr["StartDate"] + ":" +
                            pBirthDue + ":" + pDryDate + ":" + startPredictionPeriod + ":" + endPredictionPeriod + ":" + yieldForMonth);
                    }
                }
                else
                {
                    // check for the beginning start days
                    DateTime toCalc = startPredictionPeriod;
                    // The calving date should be set by this point, so DateTime(0) is only logged;
                    // the calculation still goes ahead.
                    if (calvingDate == new DateTime(0))
                    {
                        new ErrorLog(new Exception(), pDaysInMilk + "::" + dryDateToUse + ":" + birthDueToUse + ":" + dr["EndDate"] + ":" + dr["StartDate"] + ":" +
                            pBirthDue + ":" + pDryDate + ":" + startPredictionPeriod + ":" + endPredictionPeriod + ":" + yieldForMonth);
                    }
                    // Both ends of the row are included, and each day gets a yield from the curve
                    // below.
                    while (toCalc <= endPredictionPeriod)
                    {
                        int daysInMilk = (toCalc - calvingDate).Days;
                        // Days up to StartDay give nothing. If PeakDay is 0 the ramp branch cannot
                        // be reached, because daysInMilk must be positive here, so no division by
                        // zero occurs.
                        if (daysInMilk > 0 && daysInMilk > StartDay)
                        {
                            if (daysInMilk <= PeakDay)
                            {
                                // Linear rise to the peak using integer maths. For example,
                                // PeakValue 30 and PeakDay 50 give 30 * 25 / 50 = 15 on day 25.
                                yieldForMonth += PeakValue * daysInMilk / PeakDay;
                            }
                            else
                            {
                                int periodsMoreThanPeak = daysInMilk - PeakDay;
                                // After the peak, yield falls by 0.2297% of the peak each day and
                                // is rounded by adding 0.5 and truncating. For example, 100 days
                                // past a peak of 30 gives 30 - 6.891 = 23.109, then 23.609, so 23.
                                // It reaches zero about 435 days past the peak.
                                double thisDay = (double)PeakValue - (periodsMoreThanPeak * 0.002297) * (double)PeakValue;
                                thisDay += 0.5;
                                if (thisDay > 0)
                                {
                                    yieldForMonth += (int)thisDay;
                                }
                            }
                        }
                        toCalc = toCalc.AddDays(1);
                    }
                }
                // Months past the last bucket are merged into bucket 9.
                if (monthsPastCalving >= MAX_MONTHS_HIST)
                {
                    monthsPastCalving = MAX_MONTHS_HIST;
                }
                // set the value based on the number of days in the month
                dr[monthsPastCalving.ToString()] = (int)dr[monthsPastCalving.ToString()] + yieldForMonth;
                dr["TotalDays"] = (int)dr["TotalDays"] + yieldForMonth;
                dr["TotalCows"] = (int)dr["TotalCows"] + 1;
            }
        }

        /// <summary>
        /// Returns PredictionDaysTableDt with one row per month from pStartDate until pEndDate is
        /// passed. Each row carries totals for yield, fat, protein and cows, and in historic mode a
        /// text breakdown. The cull loop needs NumberCulledPerMonth to have an entry for every
        /// month row.
        /// </summary>
        public DataTable RunPredictionAlgorithm(DateTime pStartDate, DateTime pEndDate)
        {
            // These two herd offsets are passed as the service-to-dry and service-to-birth
            // parameters of populatePredictionDays, and daysExtraPast21 is passed as the days to
            // conception.
            int daysToConcept = HerdBreedingInfo.GetServiceDryOffInc(internalHerdID);
            int daysToBirth = HerdBreedingInfo.GetServiceBirthInc(internalHerdID);
            int daysExtraPast21 = 60; // calced in another program
            DateTime curDate;
            int monthCount;
            int noBirths = 0;
            int noEvery;

            DateTime now = DateTime.Now;
            // Historic averages must be built before the month loop, because
            // RunPredictionAlgorithm reads them at the end.
            populateHistoricData(now.AddMonths(-15), DateTime.Now);
            curDate = pStartDate;
            monthCount = 0;
            noEvery = 999999;
            if (PercentDontCalf > 0)
            {
                // Integer division, e.g. 30% gives every 3rd. The default 999999 means no animal
                // is skipped in practice.
                noEvery = 100 / PercentDontCalf;
            }

            while (curDate < pEndDate)
            {
                // Each row spans one calendar month from the previous row's end. For example, 15
                // Jan to 1 Apr gives three rows, the last ending 15 Apr.
                monthCount++;
                DateTime nextMonthDate = curDate.AddMonths(1);
                DataRow dr;
                dr = PredictionDaysTableDt.NewRow();
                dr["StartDate"] = curDate;
                dr["EndDate"] = nextMonthDate;
                dr["MonthNo"] = monthCount;
                PredictionDaysTableDt.Rows.Add(dr);
                curDate = nextMonthDate;
            }
            BreedingEventList bl = new BreedingEventList();
            DataView d = new DataView(bl.FastListHerdBreedingInfo(internalHerdID));
            // Only animals flagged for breeding are projected.
            d.RowFilter = "UsedForBreeding = 1";
            for (int i = 0; i < d.Count; i++)
            {
                try
                {
                    if (d[i]["BirthDue"] != null && d[i]["BirthDue"].ToString().Trim() != "")
                    {
                        noBirths++;
                        // Every noEvery-th animal with a due date is left out of the prediction
                        // altogether. The counter then restarts.
                        if (noBirths == noEvery)
                        {
                            noBirths = 0;
                            continue;
                        }
                    }
                    DateTime dryOffDate = new DateTime(0);
                    // A recorded dry date before the range start is moved up to pStartDate.
                    // Because that date is then not in the past, populatePredictionDays uses it
                    // and does not recalculate it.
                    if (d[i]["DueDryDate"] != null && d[i]["DueDryDate"].ToString().Trim() != "" &&
                        (DateTime)d[i]["DueDryDate"] > dryOffDate)
                    {
                        dryOffDate = (DateTime)d[i]["DueDryDate"];
                        if (dryOffDate < pStartDate)
                        {
                            dryOffDate = pStartDate;
                        }
                    }
                    // Animals that have never calved, are in lactation 0 or are not milking add
                    // only their next calving, and only if it falls before the range end. Animals
                    // with no due date add nothing.
                    if (d[i]["BreedingState"].ToString().Trim() == ((int)AnimalManager.eAnimalBreedingState.NeverCalved).ToString() ||
                        (int)d[i]["Lactation"] == 0 || (int)d[i]["IsMilking"] == 0)
                    {
                        if (d[i]["BirthDue"] != null && d[i]["BirthDue"].ToString().Trim() != "")
                        {
                            // animal due to calve
                            DateTime dueDate = (DateTime)d[i]["BirthDue"];
                            if (dueDate < pEndDate)
                            {
                                // Days in milk of 0 puts the animal in the waiting state, and the
                                // dry date is left for populatePredictionDays to estimate.
                                populatePredictionDays(0, new DateTime(0), dueDate, daysExtraPast21, daysToConcept, daysToBirth);
                            }
                        }
                        continue;
                    }
                    // A blank days-in-milk value counts as day 1. Otherwise one day is added, so a
                    // milking animal always passes a positive value.
                    int daysInMilk = 1;
                    if (d[i]["DaysInMilk"].ToString().Trim() != "")
                    {
                        daysInMilk = (int)d[i]["DaysInMilk"];
                        daysInMilk++;
                    }
                    // animal in milk status

                    if (d[i]["BirthDue"] != null && d[i]["BirthDue"].ToString().Trim() != "")
                    {
                        DateTime birthDue = (DateTime)d[i]["BirthDue"];
                        populatePredictionDays(daysInMilk, dryOffDate, birthDue, daysExtraPast21, daysToConcept, daysToBirth);
                    }
                    else
                    {
                        populatePredictionDays(daysInMilk, dryOffDate, new DateTime(0), daysExtraPast21, daysToConcept, daysToBirth);
                    }
                }
                catch (Exception e)
                {
                    // A failure for one animal is logged with its identifiers and the loop carries
                    // on with the next one.
                    new ErrorLog(e, d[i]["NationalID"].ToString() + ":" + d[i]["DueDryDate"] + ":" + d[i]["DaysInMilk"]);
                }
            }
            // now add the peak days
            int totalDays = 0;
            int noAges = 0;
            for (int i = 0; i < HistoricPerformanceDt.Rows.Count; i++)
            {
                if ((int)HistoricPerformanceDt.Rows[i]["AveYield"] > 0)
                {
                    totalDays += (int)HistoricPerformanceDt.Rows[i]["AveYield"];
                    noAges++;
                }
            }
            if (noAges > 0)
            {
                totalDays = totalDays / noAges;
            }
            // Turns each row's per-month values into totals. In historic mode this is cow-days
            // times the average daily yield, fat and protein for that month past calving. With a
            // peak set, the columns already hold yields and are summed directly.
            for (int i = 0; i < PredictionDaysTableDt.Rows.Count; i++)
            {
                DataRow dr = PredictionDaysTableDt.Rows[i];
                // for every month
                for (int j = 0; j < MAX_MONTHS_HIST; j++)
                {
                    int numberOfPeakDaysForThisMonth = 0;
                    int monthNo = j + 1;
                    // for every month recently calved
                    if (PeakValue == 0)
                    {
                        // Rows[j] holds month j + 1 because of the order of rows set up in the
                        // constructor.
                        numberOfPeakDaysForThisMonth = (int)HistoricPerformanceDt.Rows[j]["AveYield"];
                        if (numberOfPeakDaysForThisMonth == 0)
                        {
                            // if for this month it is 0 because there arnt any calved that month to look up, just take the average
                            numberOfPeakDaysForThisMonth = totalDays;
                        }
                    }
                    if ((int)dr[monthNo.ToString()] > 0)
                    {
                        // need to check if there is a milk yield this month we have to add
                        if (PeakValue == 0)
                        {
                            // get the average daily milk by calculating the average from the historic data
                            dr["TotalYield"] = (int)dr["TotalYield"] + (int)dr[monthNo.ToString()] * numberOfPeakDaysForThisMonth;
                            // The cow count in the summary is cow-days divided by 30.5 and
                            // truncated, e.g. 61 cow-days shows as 2 cows. Entries are separated
                            // by an HTML line-break string.
                            dr["YieldSummary"] = dr["YieldSummary"] + "Calved " + monthNo + "m, " + (int)((int)dr[monthNo.ToString()] / 30.5) + " cows," +
                                numberOfPeakDaysForThisMonth + " ltrs</br>";
                            dr["TotalFat"] = (double)dr["TotalFat"] + (int)dr[monthNo.ToString()] * (double)HistoricPerformanceDt.Rows[j]["AveFat"];
                            dr["TotalProtein"] = (double)dr["TotalProtein"] + (int)dr[monthNo.ToString()] * (double)HistoricPerformanceDt.Rows[j]["AveProtein"];
                        }
                        else
                        {
                            dr["TotalYield"] = (int)dr["TotalYield"] + (int)dr[monthNo.ToString()];
                        }
                    }
                }
                // now perform the loop to take out the animals who leave the unit
                if ((int)dr["TotalCows"] > 0)
                {
                    int var = 0;
                    for (int k = 0; k <= i; k++)
                    {
                        var += (int)NumberCulledPerMonth[k];
                    }
                    // Culls up to and including this month are taken away at the row's average
                    // yield per cow, scaled by the month index. For example, row 1 with culls [1,
                    // 2], TotalYield 30000 and 10 cows gives 3 * 2 * 3000 = 18000 removed, leaving
                    // 12000 and 7 cows.
                    dr["TotalYield"] = (int)dr["TotalYield"] - var * (i + 1) * ((int)dr["TotalYield"] / ((int)dr["TotalCows"]));
                    dr["TotalCows"] = (int)dr["TotalCows"] - var;
                }
                // Only the yield is kept from going negative; TotalCows is left as calculated.
                if ((int)dr["TotalYield"] < 0)
                {
                    dr["TotalYield"] = 0;
                }
            }
            return PredictionDaysTableDt;
        }

        /// <summary>
        /// Populates a perfromance table dataview (2 column, one is yield, the other, the number of months past calving)
        /// </summary>
        private void populateHistoricData(DateTime pStartDate, DateTime pEndDate)
        {
            // Builds a date filter on RecordingDate, with dates formatted in
            // SystemConstants.CULTURE, and appends it to a herd-filtered join of animals, current
            // lactation info and current lactation milk tests.
            MilkTestHerdReports mthReport = new MilkTestHerdReports(internalHerdID);
            string where = string.Format("AND RecordingDate >= '{0}' " +
                "AND RecordingDate <= '{1}'", pStartDate.ToString(SystemConstants.CULTURE),
                pEndDate.ToString(SystemConstants.CULTURE));
            DataAccess d = new DataAccess();
            d.LoadDoubleJoinDatabaseTable("InternalAnimalID", "InternalAnimalID", "Animal.InternalHerdID", internalHerdID, "Animal",
                "CurrentLactationAnimalInfo", "CurrentLactationMilkTest", where);
            DataView dv = new DataView(d.ds.Tables[0]);
            for (int i = 0; i < dv.Count; i++)
            {
                try {
                    if (dv[i]["ThisCalfDate"] != null && dv[i]["ThisCalfDate"].ToString().Trim() != "")
                    {
                        // Months past calving use 30-day months, e.g. a test 95 days after calving
                        // gives 3, stored as month 4 after the +1 below.
                        int thisMonthPastCalving = ((DateTime)dv[i]["RecordingDate"] - (DateTime)dv[i]["ThisCalfDate"]).Days / 30;
                        if (thisMonthPastCalving < 0)
                        {
                            // A test dated before the current calving is placed against the
                            // previous calving. If that is also later or missing, the test is
                            // skipped.
                            if (dv[i]["PrevCalfDate"] != null && dv[i]["PrevCalfDate"].ToString().Trim() != "")
                            {
                                thisMonthPastCalving = ((DateTime)dv[i]["RecordingDate"] - (DateTime)dv[i]["PrevCalfDate"]).Days / 30;
                            }
                            if (thisMonthPastCalving < 0)
                            {
                                continue;
                            }
                        }
                        thisMonthPastCalving += 1;
                        if (thisMonthPastCalving >= MAX_MONTHS_HIST)
                        {
                            thisMonthPastCalving = MAX_MONTHS_HIST;
                        }

                        // Rows 1 to 9 always exist, so after capping, the lookup matches one of
                        // the constructor's rows.
                        DataRow dr = HistoricPerformanceDt.Rows.Find(thisMonthPastCalving);
                        if (dr == null)
                        {
                            throw new Exception("Cant find month " + thisMonthPastCalving);
                        }
                        dr["NumsCows"] = (int)dr["NumsCows"] + 1;
                        dr["Yield"] = (int)dr["Yield"] + (double)dv[i]["MilkYield"];
                        dr["Fat"] = (double)dr["Fat"] + (double)dv[i]["ButterFat"];
                        dr["Protein"] = (double)dr["Protein"] + (double)dv[i]["Protein"];
                    }
                } catch (Exception e)
                {
                    new ErrorLog(e, i.ToString());
                }
            }
            for (int i = 0; i < HistoricPerformanceDt.Rows.Count; i++)
            {
                DataRow dr = HistoricPerformanceDt.Rows[i];
                int count = (int)dr["NumsCows"];
                if (count > 0)
                {
                    // Averages are per test record. AveYield uses integer division, e.g. 250 over
                    // 10 tests gives 25. Months with no tests keep an average of 0, which
                    // RunPredictionAlgorithm replaces with the overall mean.
                    dr["AveYield"] = (int)dr["Yield"] / count;
                    dr["AveFat"] = (double)dr["Fat"] / count;
                    dr["AveProtein"] = (double)dr["Protein"] / count;
                }
            }
        }
    }
}
