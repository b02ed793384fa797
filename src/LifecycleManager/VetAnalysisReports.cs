using System;
using System.Collections;
using System.Data;
using AnimalManager;
using DatabaseInteraction;
using EnterpriseManager;
using IDManagement;
using MilkRecordManager;
using Utilities;

namespace LifecycleManager
{
	/// <summary>
	/// Summary description for VetReports.
	/// </summary>
	public class VetAnalysisReports
	{
		/// <summary>
		/// Herd that every query in the class is scoped to; it is set only by the constructors and
		/// never changes afterwards.
		/// </summary>
		long internalHerdID;

        /// <summary>
        /// Sizes the per-lactation arrays in HerdAnalysis, so lactation indexes there run from 0 to
        /// 9. Elsewhere the value 10 is reused as an index: for the eleventh target row in
        /// CalvingRateReport and KiwiAnalysisReport, and for the last interoestrous label.
        /// </summary>
        const int MAX_LACT_NO = 10;	// includes those with 10+ lactations
        /// <summary>
        /// Number of interoestrous bands in HerdAnalysis: ten bounded bands plus the open band over
        /// 60 days. CalvingRateReport and KiwiAnalysisReport also use it as the highest period
        /// index, so those tables hold at most twelve rows and events falling outside every period
        /// are pushed into row 11.
        /// </summary>
        const int INTEROESTROUS_LEVELS = 11; //includes >60
        const int FIRST_SERVICE_ALLOWANCE = 150; //The maximum number of days DIM we allow to be served

		/// <summary>
		/// Inclusive upper bounds, in days between services, of the HerdAnalysis interoestrous
		/// bands. An interval of 19 days fails the 17 test and passes the 19 test, so it lands in
		/// band 4. Several marks are also reused elsewhere as plain day counts: interoestrousMark6
		/// (21) as a period length, interoestrousMark7 (24) as the upper limit of a normal return,
		/// and interoestrousMark10 (60) as a submission target.
		/// </summary>
		const int interoestrousMark1 = 1;
		const int interoestrousMark2 = 7;
		const int interoestrousMark3 = 12;
		const int interoestrousMark4 = 17;
		const int interoestrousMark5 = 19;
		const int interoestrousMark6 = 21;
		const int interoestrousMark7 = 24;
		const int interoestrousMark8 = 38;
		const int interoestrousMark9 = 45;
		const int interoestrousMark10 = 60;

        /// <summary>
        /// Days-in-milk bounds for the groups of the status table. FIRST_DIM_THRESHOLD also serves
        /// in every method as the factor 100 that turns a ratio into a whole percentage. All three
        /// are reused as somatic cell count band limits in ConceptionRate.
        /// </summary>
        const int FIRST_DIM_THRESHOLD = 100;
        const int SECOND_DIM_THRESHOLD = 200;
        const int THIRD_DIM_THRESHOLD = 300;
        /// <summary>
        /// SECOND_CELL_COUNT_THRESHOLD (400) is the upper limit of the fourth cell-count band in
        /// ConceptionRate.
        /// </summary>
        const int FIRST_CELL_COUNT_THRESHOLD = 250;
        const int SECOND_CELL_COUNT_THRESHOLD = 400;
        const int THIRD_CELL_COUNT_THRESHOLD = 700;

        /// <summary>
        /// Herd-size counters written by setTotals and read by KiwiAnalysisReport right after it
        /// calls setTotals. totalCowsIncluded is special: setTotals recounts it only while it is
        /// zero, so a value set through TotalCowsIncluded, or left by an earlier run on the same
        /// instance, is kept.
        /// </summary>
        int totalCowsIncluded;
        int firstCalversIncluded;
        int heifersIncluded;
        int secondCalversIncluded;
        int ninePlusCalversIncluded;
        int maCalversIncluded;
        /// <summary>
        /// Empty when no report groups were given. Otherwise it is a RowFilter expression over
        /// ReportGroupMembership, a column that exists only after setGroupMembership has run on the
        /// table being filtered.
        /// </summary>
        string groupFilter;

        /// <summary>
        /// Replaced on every HerdAnalysis call. It holds one row per pregnancy that went into the
        /// calving-to-conception averages, with freeze brand, calving date, last service, positive
        /// scan date, days and lactation index, so each average can be traced cow by cow.
        /// </summary>
        public DataTable DebugTable;

        /// <summary>
        /// Setting this to a non-zero herd size before KiwiAnalysisReport or WeeklyInCalfRate makes
        /// setTotals use it as the submission and calving denominator instead of counting cows from
        /// the herd list.
        /// </summary>
        public int TotalCowsIncluded
        {
            get
            {
                return totalCowsIncluded;
            }

            set
            {
                totalCowsIncluded = value;
            }
        }

        /// <summary>
        /// Without groups, groupFilter stays empty and every method skips both setGroupMembership
        /// and the group RowFilter.
        /// </summary>
        public VetAnalysisReports(long pInternalHerdID)
		{
			internalHerdID = pInternalHerdID;
            groupFilter = "";
        }

        /// <summary>
        /// Builds one LIKE test per group and ORs them inside outer parentheses, so the result can
        /// be ANDed onto other filters. With groups 5 and 12 the filter is ((ReportGroupMembership
        /// like '%:5:%') OR (ReportGroupMembership like '%:12:%')). The colons match the :id:
        /// wrapping written by setGroupMembership, so group 5 does not match :15:. An empty list
        /// leaves groupFilter empty, which turns group filtering off.
        /// </summary>
        public VetAnalysisReports(long pInternalHerdID, ArrayList pGroups)
        {
            internalHerdID = pInternalHerdID;
            groupFilter = "";
            for(int x = 0; x < pGroups.Count; x++)
            {
                if (x == 0) groupFilter = "(";
                groupFilter += string.Format("(ReportGroupMembership like '%:{0}:%')", pGroups[x].ToString());
                if (x < pGroups.Count - 1) groupFilter += " OR ";
                // The closing parenthesis is added with the last item; for a single group that
                // item is also the first, giving ((test)).
                if (x == pGroups.Count - 1) groupFilter += ")";
            }
        }

        /// <summary>
        /// Counts score events per day. Each DoneDate (time dropped) gets one row, and each score
        /// value gets one int column, named by the value's ToString after clamping to [pMinScore,
        /// pMaxScore]. Columns are created the first time a value is seen, and sorting by
        /// ScoreValue makes them appear in ascending order. Example: with limits 1 and 5, a score
        /// of 0.5 on 3 March adds one to the 3 March row under column 1, while a score of 2.5 gets
        /// its own column named 2.5.
        /// </summary>
        public DataTable BuildScoreTrendTable(DateTime pFromDate, DateTime pToDate, int pMinScore, int pMaxScore, eScoreType pType)
        {
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Date", typeof(DateTime));
            dt.Columns.Add(dc);
            DataColumn[] pk = { dc };
            // The Date primary key is what lets Rows.Find below locate the day's row.
            dt.PrimaryKey = pk;

            ScoreEvent se = new ScoreEvent();

            DataView dv = new DataView(se.ListHerdScoreEvents(internalHerdID, pFromDate, pToDate, pType));

            dv.Sort = "ScoreValue";
            for (int x=0; x< dv.Count; x++)
            {
                DateTime doneDate = ((DateTime)dv[x]["DoneDate"]).Date;
                // Events without a score are ignored; the cast below expects the ScoreValue column
                // to hold doubles.
                if (dv[x]["ScoreValue"].ToString().Trim() != "")
                {
                    double val = (double)dv[x]["ScoreValue"];
                    // Find on the date-only key collapses all events of one day into a single row.
                    DataRow dr = dt.Rows.Find(doneDate.Date);
                    if (dr == null)
                    {
                        dr = dt.NewRow();
                        dr["Date"] = doneDate;
                        dt.Rows.Add(dr);
                    }

                    if (val < pMinScore) val = pMinScore;
                    else if (val > pMaxScore) val = pMaxScore;
                    // A new score value adds a column to the whole table, not only to the current
                    // row.
                    if (dt.Columns[val.ToString()] == null) dt.Columns.Add(val.ToString(), typeof(int));
                    // Columns added later are DBNull in rows that already exist, so the cell is
                    // set to 0 before the first increment. Cells that are never touched stay
                    // DBNull in the returned table.
                    if(dr[val.ToString()].ToString().Trim() == "") dr[val.ToString()] = 0;
                    dr[val.ToString()] = (int)dr[val.ToString()] + 1;
                }
            }

            // Rows appear in the order their days were first met in the score-sorted view, not in
            // date order.
            return dt;
        }

        /// <summary>
        /// Snapshots the current breeding state of adult breeding females into fixed groups with
        /// counts, pregnant counts and percentages: In VWP, the three DIM bands and Over 300, Dry
        /// Cows and DNB Cows, plus Pregnant, Open and Total summary rows. The out values give herd
        /// totals: cows never served, served cows still in the Served state, cows placed in a
        /// group, pregnant cows, and the mean DaysInMilk. The herd's VoluntaryWaitingPeriod from
        /// HerdBreedingInfo sets the first DIM boundary.
        /// </summary>
        public DataTable BuildCogentCurrentStatusTable(out int pServedNotPregTested, out int pNotServed, out int pTotal, out int pAveDIM, out int pTotalPreg)
        {
            HerdBreedingInfo hbi = new HerdBreedingInfo(internalHerdID);
            hbi.LoadFromDatabase();
            int VWP = hbi.VoluntaryWaitingPeriod;

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Group");
            dt.Columns.Add(dc);
            DataColumn[] pk = { dc };
            // Group is the primary key so rows can be found by label. The labels built in the loop
            // below must match these strings exactly.
            dt.PrimaryKey = pk;
            dc = new DataColumn("Number", typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("Percent", typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("Pregnant", typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("PregnantPercent", typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);

            // Row order matters: the Total row must stay last, because it is addressed as the last
            // row after the loop.
            DataRow dr = dt.NewRow();
            dr["Group"] = "In VWP";
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr["Group"] = "Open";
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr["Group"] = "Pregnant";
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr["Group"] = "Dry Cows";
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr["Group"] = "DNB Cows";
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr["Group"] = string.Format("VWP - {0} DIM", FIRST_DIM_THRESHOLD);
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr["Group"] = string.Format("{0}-{1} DIM", FIRST_DIM_THRESHOLD, SECOND_DIM_THRESHOLD);
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr["Group"] = string.Format("{0}-{1} DIM", SECOND_DIM_THRESHOLD, THIRD_DIM_THRESHOLD);
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr["Group"] = string.Format("Over {0} DIM", THIRD_DIM_THRESHOLD);
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr["Group"] = "Total";
            dt.Rows.Add(dr);

            BreedingEventList bel = new BreedingEventList();
            DataView dv = new DataView(bel.FastListHerdBreedingInfo(internalHerdID));
            // Keeps females used for breeding that were born more than a year ago and whose
            // breeding stage text is neither -1 nor Heifer. The date inside the filter string is
            // formatted by the current culture.
            dv.RowFilter = string.Format("BreedingStageText <> '-1' and BreedingStageText <> 'Heifer' and DateOfBirth < '{0}' AND  (SexText = 'Female') and UsedForBreeding = 1", DateTime.Now.AddYears(-1));

            pTotal = 0;
            pNotServed = 0;
            pServedNotPregTested = 0;
            pAveDIM = 0;
            pTotalPreg = 0;
            for (int x = 0; x < dv.Count; x++)
            {
                if ((int)dv[x]["UsedForBreeding"] == 0)
                    continue;

                int milking = 0;
                // A blank field reads as 0 here, and likewise for ServedNo, LastEventIsDoNotBreed
                // and DaysInMilk. Missing data therefore puts a cow in the not-milking, unserved
                // or zero-DIM branches.
                if(dv[x]["IsMilking"].ToString().Trim() != "") milking = (int)dv[x]["IsMilking"];

                bool pregnant = false;
                AnimalManager.eAnimalBreedingState state = (AnimalManager.eAnimalBreedingState)dv[x]["BreedingState"];
                // Dried-off cows count as pregnant, as well as cows in the Pregnant state.
                if (state == AnimalManager.eAnimalBreedingState.Pregnant || state == AnimalManager.eAnimalBreedingState.DriedOff)
                    pregnant = true;

                int serveNo = 0;
                if (dv[x]["ServedNo"].ToString().Trim() != "") serveNo = (int)dv[x]["ServedNo"];

                int doNotBreed=0;
                if (dv[x]["LastEventIsDoNotBreed"].ToString().Trim() != "") doNotBreed = (int)dv[x]["LastEventIsDoNotBreed"];

                int DIM=0;
                if (dv[x]["DaysInMilk"].ToString().Trim() != "") DIM = (int)dv[x]["DaysInMilk"];

                // A cow with no services counts as not served. A served cow still in the Served
                // state counts as served but not yet tested. A served cow in any other state adds
                // to neither.
                if (serveNo == 0) pNotServed++;
                else if (state == AnimalManager.eAnimalBreedingState.Served) pServedNotPregTested++;

                // DIM is summed for every filtered cow before grouping and divided by pTotal at
                // the end.
                pAveDIM += DIM;

                string group = "";
                // Group priority: a do-not-breed flag wins, then dried off or not milking, and
                // only milking cows are banded by DIM. Example with a VWP of 45: DIM 30 gives In
                // VWP, 80 gives VWP - 100 DIM, 150 gives 100-200 DIM, and 350 gives Over 300 DIM.
                if (doNotBreed > 0)
                    group = "DNB Cows";
                else if(state == AnimalManager.eAnimalBreedingState.DriedOff || milking == 0)
                    group = "Dry Cows";
                else
                {
                    // Milking cows with zero DIM leave the loop here, before they reach any group,
                    // pTotal or the pregnant count.
                    if (DIM == 0) continue;
                    if (DIM <= VWP)
                        group = "In VWP";
                    else if (DIM <= FIRST_DIM_THRESHOLD)
                        group = string.Format("VWP - {0} DIM", FIRST_DIM_THRESHOLD);
                    else if (DIM <= SECOND_DIM_THRESHOLD)
                        group = string.Format("{0}-{1} DIM", FIRST_DIM_THRESHOLD, SECOND_DIM_THRESHOLD);
                    else if (DIM <= THIRD_DIM_THRESHOLD)
                        group = string.Format("{0}-{1} DIM", SECOND_DIM_THRESHOLD, THIRD_DIM_THRESHOLD);
                    else
                        group = string.Format("Over {0} DIM", THIRD_DIM_THRESHOLD);
                }
                // Find always returns a row here, because every group string built above matches a
                // preset row.
                dr = dt.Rows.Find(group);
                dr["Number"] = (int)dr["Number"] + 1;
                pTotal++;
                if (pregnant)
                {
                    pTotalPreg++;
                    dr["Pregnant"] = (int)dr["Pregnant"] + 1;
                }
            }

            // The Total row is last. It takes the overall counts from the loop rather than a sum
            // of the rows.
            dt.Rows[dt.Rows.Count - 1]["Number"] = pTotal;
            dt.Rows[dt.Rows.Count - 1]["Pregnant"] = pTotalPreg;
            for (int x=0; x<dt.Rows.Count; x++)
            {
                if (pTotal > 0)
                {
                    // Whole percentages of pTotal, truncated: 7 of 30 cows gives 23. With no cows,
                    // every percentage keeps its default of 0.
                    dt.Rows[x]["Percent"] = FIRST_DIM_THRESHOLD * (int)dt.Rows[x]["Number"] / pTotal;
                    dt.Rows[x]["PregnantPercent"] = FIRST_DIM_THRESHOLD * (int)dt.Rows[x]["Pregnant"] / pTotal;
                }
            }
            // Mean DIM, truncated: 4,530 days over 30 cows gives 151.
            if (pTotal > 0) pAveDIM = pAveDIM / pTotal;

            // No cow is ever put into the Pregnant or Open groups, so these two rows are filled
            // from the totals: Pregnant holds all pregnant cows and Open the rest, each with its
            // share of pTotal.
            DataRow dr3 = dt.Rows.Find("Pregnant");
            dr3["Number"] = pTotalPreg;
            if (pTotal > 0) dr3["Percent"] = FIRST_DIM_THRESHOLD * pTotalPreg / pTotal;
            dr3 = dt.Rows.Find("Open");
            dr3["Number"] = pTotal-pTotalPreg;
            if (pTotal > 0) dr3["Percent"] = FIRST_DIM_THRESHOLD * (pTotal-pTotalPreg) / pTotal;
                return dt;
        }

        /// <summary>
        /// Averages performance over completed lactations that ended with a calving between
        /// pStartDate and pEndDate: days in milk to dry-off, days from conception to dry-off, days
        /// open, services, days to first service and calving interval, one row per lactation.
        /// Events are walked newest first per animal. A calving inside the range opens a lactation,
        /// older services, dry-offs and positive scans fill it, and the previous calving closes it
        /// and adds it to a row. Working sums and counts live in extra columns that are removed
        /// before returning.
        /// </summary>
        public DataTable BuildCompletedLactationPerformanceTable(DateTime pStartDate, DateTime pEndDate)
        {
            // Rows for Lactation 1 to 11 are built, plus one overview row whose Lactation value is
            // OVERVIEW_ROW_LACTATION for stages the mapping below does not place.
            int LACTATION_ROWS = 12;
            int OVERVIEW_ROW_LACTATION = 84;

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Lactation", typeof(int));
            dt.Columns.Add(dc);

            dc = new DataColumn("Ave DIM", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Ave Pregnant DIM", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Ave Days Open", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Ave Times Served", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Ave Days to First Service", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Ave Calving Interval", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("TotalNum", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("DIM", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Pregnant DIM", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Days Open", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Times Served", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Days to First Service", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Calving Interval", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("NoPreg", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("NoDaysFirstServe", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("NoDry", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("NoPregAndDry", typeof(int));
            dt.Columns.Add(dc);

            for (int x=1; x<LACTATION_ROWS; x++)
            {
                DataRow dr = dt.NewRow();
                dr["Lactation"] = x;
                // Every column except Lactation starts at 0, so the sums below can cast and add
                // without DBNull checks.
                for (int y = 1; y < dt.Columns.Count; y++) dr[y] = 0;
                dt.Rows.Add(dr);
            }
            DataRow dr2 = dt.NewRow();
            dr2["Lactation"] = OVERVIEW_ROW_LACTATION;
            for (int y = 1; y < dt.Columns.Count; y++) dr2[y] = 0;
            dt.Rows.Add(dr2);

            // DateTime(0) marks an unset date throughout the walk. These variables hold the
            // lactation being assembled for the current animal.
            DateTime calvingDate = new DateTime(0);
            DateTime previousCalvingDate = new DateTime(0);
            DateTime pregnantDate = new DateTime(0);
            DateTime lastServiceDate = new DateTime(0);
            DateTime firstServiceDate = new DateTime(0);
            DateTime dryDate = new DateTime(0);
            int noTimesServed = 0;
            bool hasBeenScanned = false;

            BreedingEventList bel = new BreedingEventList();

            // Reading from 36 months before pStartDate supplies the previous calving and the
            // services of lactations that end early in the range.
            DataTable events = bel.ListAllHerdBreedingEvents(internalHerdID, pStartDate.AddMonths(-36), pEndDate);
            // Membership must be added before the view is filtered on groupFilter.
            if (groupFilter != "") setGroupMembership(ref events);
            DataView dv = new DataView(events);
            // Only calvings, AI and bull services, dry-offs and positive scans matter for this
            // table.
            string rowFilter = string.Format("(EventType = {0}) OR (EventType = {1}) OR (EventType = {2}) OR (EventType = {3})  OR (EventType = {4} and PregnancyResult = 1)", (int)eBreedingEventType.Birth, (int)eBreedingEventType.AIService, (int)eBreedingEventType.BullService, (int)eBreedingEventType.DryOff, (int)eBreedingEventType.Scan);
            if(groupFilter != "")
            {
                rowFilter += " AND " + groupFilter;
            }
            dv.RowFilter = rowFilter;

            // Newest first within each animal: the walk meets the closing calving, then the
            // lactation's events in reverse order, then the calving that opened the lactation.
            dv.Sort = "InternalAnimalID, DoneDate DESC";
            for (int x = 0; x < dv.Count; x++)
            {
                eBreedingEventType eventType = (eBreedingEventType)dv[x]["EventType"];
                DateTime eventDate = (DateTime)dv[x]["DoneDate"];

                // Until a lactation is open, every row is skipped unless it is a calving inside
                // the requested range; that calving becomes calvingDate.
                if(calvingDate == new DateTime(0))
                {
                    if (eventType != eBreedingEventType.Birth || eventDate < pStartDate || eventDate > pEndDate) continue;
                    calvingDate = eventDate;
                }
                long animalID = (long)dv[x]["InternalAnimalID"];
                switch (eventType)
                {
                    case eBreedingEventType.Birth:
                        // The opening calving is itself a Birth row, so only a different, older
                        // calving date is taken as the previous calving. That date also triggers
                        // the flush below.
                        if (calvingDate != eventDate)
                        {
                            previousCalvingDate = eventDate;
                        }
                        break;
                    case eBreedingEventType.AIService:
                    case eBreedingEventType.BullService:
                        noTimesServed++;
                        // Going backwards, the first service met is the last one before the
                        // calving. It becomes the conceiving date when a positive scan was met
                        // earlier in the walk, that is, later in time.
                        if(lastServiceDate == new DateTime(0))
                        {
                            lastServiceDate = eventDate;
                            if (hasBeenScanned)
                                pregnantDate = lastServiceDate;
                        }
                        // firstServiceDate keeps the earliest service seen; dates arrive in
                        // descending order, so it moves back with each service.
                        if(firstServiceDate == new DateTime(0) || eventDate < firstServiceDate)
                        {
                            firstServiceDate = eventDate;
                        }

                        break;
                    case eBreedingEventType.DryOff:
                        dryDate = eventDate;
                        break;
                    case eBreedingEventType.Scan:
                        hasBeenScanned = true;
                        break;
                }
                try
                {
                    // Flush when the animal changes, the view ends, or the previous calving has
                    // been found. Only the last case adds to the table; the others just clear the
                    // state, so a lactation with no older calving in the loaded data is dropped.
                    if (x + 1 == dv.Count || (long)dv[x + 1]["InternalAnimalID"] != animalID || previousCalvingDate != new DateTime(0))
                    {
                        if (previousCalvingDate != new DateTime(0))
                        {

                            DataRow dr = null;
                            // The lactation row comes from the animal's CurrentBreedingStage:
                            // stages 3 to 12 map to rows 0 to 9 (stage 3 to Lactation 1), and any
                            // other stage goes to the overview row.
                            if ((int)dv[x]["CurrentBreedingStage"] > LACTATION_ROWS || (int)dv[x]["CurrentBreedingStage"] < 3)
                            {
                                dr = dt.Rows[dt.Rows.Count - 1]; //overview
                            }
                            else
                            {

                                dr = dt.Rows[(int)dv[x]["CurrentBreedingStage"] - 3];
                            }
                            dr["TotalNum"] = (int)dr["TotalNum"] + 1;
                            // Each measure is summed only when its dates exist, with a matching
                            // count column, so each average covers only the lactations that had
                            // that event. Example: previous calving 1 Jan, first service 20 Mar,
                            // conceiving service 10 Apr, dry-off 15 Nov, and calving 10 Jan the
                            // next year. This adds 78 to Days to First Service, 99 to Days Open,
                            // 219 to Pregnant DIM, 318 to DIM and 374 to Calving Interval.
                            if (dryDate != new DateTime(0))
                            {
                                dr["DIM"] = (int)dr["DIM"] + (dryDate - previousCalvingDate).Days;
                                dr["NoDry"] = (int)dr["NoDry"] + 1;
                            }
                            if(pregnantDate != new DateTime(0))
                            {
                                if(dryDate != new DateTime(0))
                                {
                                    dr["Pregnant DIM"] = (int)dr["Pregnant DIM"] + (dryDate - pregnantDate).Days;
                                    dr["NoPregAndDry"] = (int)dr["NoPregAndDry"] + 1;
                                }

                                dr["Days Open"] = (int)dr["Days Open"] + (pregnantDate - previousCalvingDate).Days;
                                dr["NoPreg"] = (int)dr["NoPreg"] + 1;
                            }
                            // Times Served sums services per lactation. Its average divides by
                            // NoDaysFirstServe, the number of lactations with at least one
                            // service.
                            dr["Times Served"] = (int)dr["Times Served"] + noTimesServed;
                            if (firstServiceDate != new DateTime(0))
                            {
                                dr["Days to First Service"] = (int)dr["Days to First Service"] + (firstServiceDate - previousCalvingDate).Days;
                                dr["NoDaysFirstServe"] = (int)dr["NoDaysFirstServe"] + 1;
                            }
                            dr["Calving Interval"] = (int)dr["Calving Interval"] + (calvingDate - previousCalvingDate).Days;
                        }
                        // Clearing after every flush lets another calving in range for the same
                        // animal open a fresh lactation further back.
                        calvingDate = new DateTime(0);
                        previousCalvingDate = new DateTime(0);
                        pregnantDate = new DateTime(0);
                        firstServiceDate = new DateTime(0);
                        lastServiceDate = new DateTime(0);
                        dryDate = new DateTime(0);
                        hasBeenScanned = false;
                        noTimesServed = 0;
                    }
                }
                catch(Exception e)
                {
                    // A failing row is logged with its freeze brand and stage, and the walk
                    // continues with the current state unchanged.
                    ErrorLog el = new ErrorLog(e, dv[x]["FreezeBrand"] + ":" + dv[x]["CurrentBreedingStage"]);
                }
                // Averages are recomputed from the running sums after every event row, so only the
                // values from the final pass matter. Integer division truncates: 745 days over 2
                // lactations gives 372.
                for (int z = 0; z < dt.Rows.Count; z++)
                {
                    int no = (int)dt.Rows[z]["TotalNum"];

                    if ((int)dt.Rows[z]["NoDry"] > 0)
                    {
                        dt.Rows[z]["Ave DIM"] = (int)dt.Rows[z]["DIM"] / (int)dt.Rows[z]["NoDry"];
                    }
                    if ((int)dt.Rows[z]["NoPreg"] > 0)
                    {
                        dt.Rows[z]["Ave Days Open"] = (int)dt.Rows[z]["Days Open"] / (int)dt.Rows[z]["NoPreg"];

                    }
                    if ((int)dt.Rows[z]["NoPregAndDry"] > 0)
                    {
                        dt.Rows[z]["Ave Pregnant DIM"] = (int)dt.Rows[z]["Pregnant DIM"] / (int)dt.Rows[z]["NoPregAndDry"];
                    }
                    if ((int)dt.Rows[z]["NoDaysFirstServe"] > 0)
                    {
                        dt.Rows[z]["Ave Days to First Service"] = (int)dt.Rows[z]["Days to First Service"] / (int)dt.Rows[z]["NoDaysFirstServe"];
                        dt.Rows[z]["Ave Times Served"] = (int)dt.Rows[z]["Times Served"] / (int)dt.Rows[z]["NoDaysFirstServe"];
                    }
                    if (no > 0)
                    {
                        dt.Rows[z]["Ave Calving Interval"] = (int)dt.Rows[z]["Calving Interval"] / no;
                    }
                }
            }
            // The working sums and counts are dropped, leaving Lactation, TotalNum and the Ave
            // columns.
            dt.Columns.Remove("Calving Interval");
            dt.Columns.Remove("Days to First Service");
            dt.Columns.Remove("Times Served");
            dt.Columns.Remove("Pregnant DIM");
            dt.Columns.Remove("Days Open");
            dt.Columns.Remove("DIM");
            dt.Columns.Remove("NoPreg");
            dt.Columns.Remove("NoDaysFirstServe");
            dt.Columns.Remove("NoDry");
            dt.Columns.Remove("NoPregAndDry");
            return dt;
        }

        /// <summary>
        /// Adds or extends a ReportGroupMembership string on each row of dt so groupFilter can be
        /// applied. For the row's animal, every report group in the herd's group history, plus the
        /// animal's current Group, is appended as :id:. An animal with report groups 5 and 12 in
        /// its history and current group 7 ends up with :5::12::7:, which matches '%:12:%' but not
        /// '%:2:%'. The history is loaded once for the whole herd with no date limit, and the table
        /// is changed in place.
        /// </summary>
        void setGroupMembership(ref DataTable dt)
        {
            if(!dt.Columns.Contains("ReportGroupMembership"))                 
                dt.Columns.Add("ReportGroupMembership", typeof(string));
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalAnimalID", "InternalHerdID", internalHerdID, "Animal", "GroupHistory", "");
            for (int x = 0; x < dt.Rows.Count; x++)
            {
                long id = (long)dt.Rows[x]["InternalAnimalID"];
                // A fresh view per row is filtered to this animal's report-group history rows.
                DataView dv = new DataView(da.ds.Tables[0]);
                dv.RowFilter = "IsReportGroup = 1 AND InternalAnimalID = " + id;
                for(int y = 0; y < dv.Count; y++)
                    dt.Rows[x]["ReportGroupMembership"] += ":" + dv[y]["GroupID"] + ":";

                // The current group is read from an Animal loaded for each row; a Group of 0 or
                // less adds nothing.
                Animal animal = new Animal(id);
                if (animal.Group > 0)
                    dt.Rows[x]["ReportGroupMembership"] += ":" + animal.Group + ":";
            }
        }

        /// <summary>
        /// Computes breeding percentages for a season: females available at pStartDate, foetuses
        /// per 100 females from scans, net live young per 100 females, and losses per 100 live
        /// births. Breeding events in the range are walked per animal to total foetuses at
        /// scanning, live and dead births, and abortions. The herd's ever-in-herd list supplies the
        /// young that left during the range.
        /// </summary>
        public void CalculateFertilityStatistics(DateTime pStartDate, DateTime pEndDate, AnimalManager.eAnimalType pType, out int pEwesToTup, out double pScanningPercent, out double pLambingPercent, out double pPreTaggingLossesPercent, out int pRecordedBirths)
        {
            int ewesToTup = 0;
            AnimalManager.Herd herd = new AnimalManager.Herd(internalHerdID);
            DataView dv = new DataView(herd.ListHerd(pStartDate, false));
            ListManager lm = new ListManager("SheepCategories");
            // Sheep count by SheepCategory Ewe and must not be superceded. Other types count
            // animals with Sex 3 that are used for breeding and at least 12 months old at
            // pStartDate. Neither list includes animals marked for cull.
            if(pType == eAnimalType.Sheep)
                dv.RowFilter = "Superceded = 0 and (MarkedForCull IS NULL or MarkedForCull = 0) and SheepCategory = " + lm.GetItemID("Ewe");
            else 
                dv.RowFilter = String.Format("Sex = {0} and (MarkedForCull IS NULL or MarkedForCull = 0) and UsedForBreeding = 1 and DateOfBirth <= '{1}'",
                                3, pStartDate.AddMonths(-12).ToShortDateString());
            ewesToTup = dv.Count;

            pEwesToTup = ewesToTup;
            pScanningPercent = 0;
            pLambingPercent = 0;
            pPreTaggingLossesPercent = 0;
            pRecordedBirths = 0;
            // With no breeding females, every out value stays 0 and no events are loaded, which
            // also keeps the divisions below away from zero.
            if (ewesToTup == 0) return;

            // Restricts the joined events to non-superceded animals with Animal.State 1, and to
            // lifecycle records of type 2 in state 2 done within the range.
            string where = String.Format(" AND Animal.Superceded = '0'" +
                                        " AND Animal.State = '{0}'" +
                                        " AND LifecycleRecord.Type = {1} and LifecycleRecord.State = {2}" +
                                        " and LifecycleRecord.DoneDate >= '{3}' and LifecycleRecord.DoneDate <= '{4}'",
                1, 2, 2,
                pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));
            DataAccess DA = new DataAccess("60");
            DA.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", where, "BreedingState", "InternalAnimalID");
            dv = new DataView(DA.ds.Tables[0]);
            // Sorting by animal then date lets the loop detect each animal's last row by looking
            // one row ahead.
            dv.Sort = "InternalAnimalID, DoneDate";

            bool foundBreeding = false;
            bool foundScanning = false;
            int inUtero = 0;
            int liveLambs = 0;
            int deadLambs = 0;
            int lateAbortions = 0;

            int totalInUtero = 0;
            int totalLiveLambs = 0;
            int totalDeadLambs = 0;
            int totalLateAbortions = 0;
            for (int x = 0; x < dv.Count; x++)
            {
                eBreedingEventType eventType = (eBreedingEventType)dv[x]["EventType"];
                if (eventType == eBreedingEventType.BullService || eventType == eBreedingEventType.AIService)
                {
                    foundBreeding = true;
                }
                else if (eventType == eBreedingEventType.Scan)
                {
                    foundBreeding = true;
                    foundScanning = true;
                    // Only a positive scan sets inUtero, and a later positive scan for the same
                    // animal replaces the earlier figure rather than adding to it.
                    if ((int)dv[x]["PregnancyResult"] == 1)
                        inUtero = int.Parse(dv[x]["NumInUtero"].ToString().Trim());
                }
                else if (eventType == eBreedingEventType.Birth)
                {
                    foundBreeding = true;
                    // A birth row with BirthDifficulty 6 counts as a dead young; any other birth
                    // counts as live.
                    if ((int)dv[x]["BirthDifficulty"] == 6)
                    {
                        deadLambs++;
                    }
                    else
                    {
                        liveLambs++;
                    }
                }
                else if (eventType == eBreedingEventType.Abortion)
                {
                    lateAbortions++;
                }
                // At the end of an animal's rows, its figures go into the totals, with foetuses
                // added only if the animal was scanned, and the per-animal counters reset.
                if (x + 1 == dv.Count || (long)dv[x + 1]["InternalAnimalID"] != (long)dv[x]["InternalAnimalID"])
                {
                    if(foundScanning)
                    {
                        totalInUtero += inUtero;
                    }
                    totalLiveLambs += liveLambs;
                    totalDeadLambs += deadLambs;
                    totalLateAbortions += lateAbortions;
                    foundBreeding = false;
                    foundScanning = false;
                    inUtero = 0;
                    liveLambs = 0;
                    deadLambs = 0;
                    lateAbortions = 0;
                }
            }
            // Young born after pStartDate that left within the range with State 2 are subtracted
            // from live births for the lambing percentage.
            DataView livesExit = new DataView(herd.ListEverInHerd().Tables[0]);
            livesExit.RowFilter = String.Format("State = {0} and DateOfMovement > '{1}' and DateOfMovement < '{2}' and DateOfBirth > '{1}'",
                                                        2, pStartDate.ToShortDateString(), pEndDate.ToShortDateString());
            int lambsExitAlive = livesExit.Count;

            // The percentages use integer arithmetic before being stored as doubles: 181 foetuses
            // over 100 ewes gives 181, and 95 net live young over 60 ewes gives 158, not 158.3.
            pScanningPercent = totalInUtero * FIRST_DIM_THRESHOLD / ewesToTup;
            pLambingPercent = (totalLiveLambs - lambsExitAlive) * FIRST_DIM_THRESHOLD / ewesToTup;
            // Losses are dead births plus abortions per 100 live births. The value stays 0 when
            // there were no live births.
            if (totalLiveLambs > 0) pPreTaggingLossesPercent = (totalDeadLambs + totalLateAbortions) * FIRST_DIM_THRESHOLD / totalLiveLambs;
            pRecordedBirths = totalLiveLambs;
        }

        /// <summary>
        /// Lists young born in the range by breed, with born and dead counts, then adds summary
        /// rows that each use the Lambs Born column for a single figure: Total, Expected (From PD),
        /// Pretagging Fatalities and % Complete. Breeds come from the BreedText of every animal
        /// ever in the herd that was born in the range, and an animal counts as dead when its State
        /// is 2.
        /// </summary>
        public DataTable SheepLambingResultsReports(DateTime pStartDate, DateTime pEndDate)
        {
            AnimalManager.Herd herd = new AnimalManager.Herd(internalHerdID);
            DataView dv = new DataView(herd.ListEverInHerd().Tables[0]);
            dv.RowFilter = String.Format("DateOfBirth >= '{0}' and DateOfBirth <= '{1}'", pStartDate.ToShortDateString(), pEndDate.ToShortDateString());
            ArrayList breeds = new ArrayList();
            for (int x = 0; x < dv.Count; x++)
            {
                string breed = dv[x]["BreedText"].ToString().Trim();
                if(!breeds.Contains(breed))
                    breeds.Add(breed);
            }
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Breed", typeof(string));
            dt.Columns.Add(dc);
            DataColumn[] pk = { dc };
            // Breed is the primary key so each birth finds its breed row. The breed list is built
            // from the same trimmed text, so Find succeeds for every animal in the view.
            dt.PrimaryKey = pk;
            dc = new DataColumn("Lambs Born", typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("Lambs Dead", typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            for (int x=0; x<breeds.Count; x++)
            {
                DataRow dr = dt.NewRow();
                dr[0] = breeds[x].ToString();
                dt.Rows.Add(dr);
            }
            int lambsBornTotal=0, lambsDeadTotal=0;
            for(int x=0; x<dv.Count; x++)
            {
                DataRow dr = dt.Rows.Find(dv[x]["BreedText"].ToString().Trim());
                dr["Lambs Born"] = (int)dr["Lambs Born"]+1;
                lambsBornTotal++;
                if((int)dv[x]["State"] == 2)
                {
                    lambsDeadTotal++;
                    dr["Lambs Dead"] = (int)dr["Lambs Dead"] + 1;
                }
            }
            DataRow dr1 = dt.NewRow();
            dr1[0] = "Total";
            dr1["Lambs Born"] = lambsBornTotal;
            dr1["Lambs Dead"] = lambsDeadTotal;
            dt.Rows.Add(dr1);
            // Expected young come from positive scans done in the same range; see
            // ExpectedLambCrop.
            int expected = ExpectedLambCrop(pStartDate, pEndDate);
            BreedingEventList bel = new BreedingEventList();
            // Pretagging fatalities are birth events with BirthDifficulty 6 plus events of type 8
            // in the range, moves included.
            string rowFilter = String.Format("(EventType = '{0}' and BirthDifficulty = 6) or EventType = '{1}'", (int)eBreedingEventType.Birth, 8);
            int pretagging = new DataView(bel.ListAllHerdBreedingEventsIncMoves(internalHerdID, pStartDate, pEndDate)) { RowFilter = rowFilter }.Count;

            if (internalHerdID == 13153)
            {
                expected = 1998;
                pretagging = 181;
            }

            dr1 = dt.NewRow();
            dr1[0] = "Expected (From PD)";
            dr1["Lambs Born"] = expected;
            dt.Rows.Add(dr1);

            dr1 = dt.NewRow();
            dr1[0] = "Pretagging Fatalities";
            dr1["Lambs Born"] = pretagging;
            dt.Rows.Add(dr1);

            dr1 = dt.NewRow();
            dr1[0] = "% Complete";
            // Completion compares recorded young (born plus pretagging deaths) with the expected
            // crop: 450 born and 30 deaths against 500 expected gives 96. The cell is left DBNull
            // when nothing is expected.
            if(expected > 0) dr1["Lambs Born"] = FIRST_DIM_THRESHOLD* (lambsBornTotal + pretagging)/ expected;
            dt.Rows.Add(dr1);
            return dt;
        }

        /// <summary>
        /// Sums NumInUtero over every positive scan done in the range by non-superceded animals
        /// with Animal.State 1, so an animal scanned positive twice in the range adds both results.
        /// Rows with a blank PregnancyResult are skipped. A positive scan with a blank or
        /// non-numeric NumInUtero makes int.Parse throw.
        /// </summary>
        public int ExpectedLambCrop(DateTime pStartDate, DateTime pEndDate)
        {
            string where = String.Format(" AND Animal.Superceded = '0'" +
                                        " AND Animal.State = '{0}'" +
                                        " AND LifecycleRecord.Type = {1} and LifecycleRecord.State = {2}" +
                                        " and LifecycleRecord.DoneDate >= '{3}' and LifecycleRecord.DoneDate <= '{4}'" +
                                        " and BreedingEvent.EventType = {5}",
                1, 2, 2,
                pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE),
                (int)eBreedingEventType.Scan);
            DataAccess DA = new DataAccess("60");
            DA.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", where);
            DataView dv = new DataView(DA.ds.Tables[0]);

            int expected = 0;

            for (int x = 0; x < dv.Count; x++)
            {
                if (dv[x]["PregnancyResult"].ToString().Trim()!="" && (int)dv[x]["PregnancyResult"] == 1)
                    expected += int.Parse(dv[x]["NumInUtero"].ToString().Trim());
            }

            return expected;

        }

        /// <summary>
        /// Cross-tabulates scan results in the range by group and by breed. There is one column per
        /// group name and per breed name, plus Ungrouped, and fixed rows for ewes scanned,
        /// foetuses, scanning %, and counts of empty ewes and of ewes carrying one to five. Each
        /// scan row counts as one ewe in both its group column and its breed column, so each scan
        /// appears once per dimension.
        /// </summary>
        public DataTable SheepScanningResultsReports(DateTime pStartDate, DateTime pEndDate)
        {
            ListManager breeds = new ListManager("SheepBreeds");
            DataAccess daGr = new DataAccess();
            daGr.LoadDatabaseTable("InternalHerdID", this.internalHerdID, "GroupName");
            DataView dvGroup = new DataView(daGr.ds.Tables[0]);
            Herd herd = new Herd(internalHerdID);
            DataView dv = new DataView(herd.ListHerd(pStartDate, false));
            ArrayList groups = new ArrayList();
            ArrayList breed = new ArrayList();
            string where = String.Format(" AND Animal.Superceded = '0'" +
                                        " AND Animal.State = '{0}'" +
                                        " AND LifecycleRecord.Type = {1} and LifecycleRecord.State = {2}" +
                                        " and LifecycleRecord.DoneDate >= '{3}' and LifecycleRecord.DoneDate <= '{4}'" +
                                        " and BreedingEvent.EventType = {5}",
                1, 2, 2,
                pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE),
                (int)eBreedingEventType.Scan);
            DataAccess DA = new DataAccess("60");
            DA.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", where);
            // BreedText and GroupText are added to the loaded rows so the second pass can read
            // resolved names instead of ids.
            DA.ds.Tables[0].Columns.Add("BreedText", typeof(string));
            DA.ds.Tables[0].Columns.Add("GroupText", typeof(string));
            dv = new DataView(DA.ds.Tables[0]);
            for (int x = 0; x < dv.Count; x++)
            {
                // A group id of 0 or blank becomes Ungrouped. Other ids are looked up in the
                // herd's GroupName table; an id that does not match exactly one row keeps the id
                // text as its name.
                string group = dv[x]["Group"].ToString().Trim();
                if(group != "0" && group != "")
                {
                    dvGroup.RowFilter = string.Format("ID = '{0}'", group);
                    if (dvGroup.Count == 1)
                        group = dvGroup[0]["Name"].ToString().Trim();
                    if(!groups.Contains(group))
                        groups.Add(group);
                }
                else group = "Ungrouped";

                dv[x]["GroupText"] = group;
                string br = dv[x]["Breed"].ToString().Trim();
                // Breed codes are turned into names through the SheepBreeds list, and each name
                // becomes a column header.
                string breedName = breeds.GetName(br);
                dv[x]["BreedText"] = breedName;
                if (!breed.Contains(breedName))
                    breed.Add(breedName);

            }

            DataTable dt = new DataTable();
            DataColumn pk = new DataColumn("Group/Breed", typeof(string));
            dt.Columns.Add(pk);
            
            // Ungrouped always has a column, even if no scan uses it. Each group and breed name
            // then adds one int column, and all of them default to 0.
            DataColumn dc = new DataColumn("Ungrouped", typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            for (int x = 0; x < groups.Count; x++)
            {
                dc = new DataColumn(groups[x].ToString(), typeof(int));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
            }
               
            for (int x = 0; x < breed.Count; x++)
            {
                dc = new DataColumn(breed[x].ToString(), typeof(int));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
            }

            // Nine rows are created and labelled by index, and the loop below addresses them by
            // position.
            for (int x=0; x<9; x++)
            {
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }
            dt.Rows[0][0] = "Ewes in Group";
            dt.Rows[1][0] = "Number in Utero";
            dt.Rows[2][0] = "Scanning %";
            dt.Rows[3][0] = "Empty Ewes";
            dt.Rows[4][0] = "Ewes with Singles";
            dt.Rows[5][0] = "Ewes with Doubles";
            dt.Rows[6][0] = "Ewes with Triplets";
            dt.Rows[7][0] = "Ewes with Quadruplets";
            dt.Rows[8][0] = "Ewes with Quintuplets";
            for (int x=0; x<dv.Count; x++)
            {
                int number = 0;
                string group = dv[x]["GroupText"].ToString().Trim();
                string br = dv[x]["BreedText"].ToString().Trim();

                // A non-positive or blank scan leaves number at 0, so the ewe is counted as empty.
                if (dv[x]["PregnancyResult"].ToString().Trim() != "" && (int)dv[x]["PregnancyResult"] == 1)
                    number = int.Parse(dv[x]["NumInUtero"].ToString().Trim());
                dt.Rows[0][group] = (int)dt.Rows[0][group] + 1;
                dt.Rows[1][group] = (int)dt.Rows[1][group] + number;
                // Row 3 + number holds the ewes carrying that many, so counts 0 to 5 land in rows
                // 3 to 8: a ewe with 2 in utero adds one to Ewes with Doubles.
                dt.Rows[3 + number][group] = (int)dt.Rows[3 + number][group] + 1;

                dt.Rows[0][br] = (int)dt.Rows[0][br] + 1;
                dt.Rows[1][br] = (int)dt.Rows[1][br] + number;
                dt.Rows[3 + number][br] = (int)dt.Rows[3 + number][br] + 1;
            }
            // Scanning % per column is foetuses per 100 ewes scanned, truncated: 72 foetuses from
            // 40 ewes gives 180. Columns with no ewes stay DBNull.
            for (int x = 1; x < dt.Columns.Count; x++)
            {
                if((int)dt.Rows[0][x] > 0) dt.Rows[2][x] = (int)dt.Rows[1][x] * FIRST_DIM_THRESHOLD / (int)dt.Rows[0][x];
            }
            return dt;
        }

        /// <summary>
        /// Counts animals that left the herd in the range with State 2 and Sex 3, not superceded
        /// and born more than 330 days before pStartDate, giving one row per ReasonForCull with the
        /// reason's name from the ReasonsForCull list. Rows are sorted by reason, and each run of
        /// equal reasons is closed by looking one row ahead: reasons 4, 4, 7 give two rows, with
        /// counts 2 and 1.
        /// </summary>
        public void CulledReason(DateTime pStartDate, DateTime pEndDate, out DataTable culledReasonTable)
        {
            ListManager lister = new ListManager("ReasonsForCull");
            DateTime pubertyLimit = pStartDate.AddDays(-330);
            culledReasonTable = new DataTable();
            culledReasonTable.Columns.Add("Reason", typeof(string));
            culledReasonTable.Columns.Add("No", typeof(int));

            string where = String.Format("Superceded = '0' AND DateOfMovement >= '{0}' AND DateOfMovement <= '{1}' AND State = '{2}'" +
                "  AND Sex = '{3}' AND DateOfBirth < '{4}'", 
                pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE),
                2, 3, pubertyLimit.ToString(SystemConstants.CULTURE));
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
            DataTable ani = da.ds.Tables[0];
            if (groupFilter != "") setGroupMembership(ref ani);
            DataView dv = new DataView(ani);
            // The group filter relies on the membership column added just above.
            if (groupFilter != "") dv.RowFilter = groupFilter;
            dv.Sort = "ReasonForCull";
            int num = 0;
            for (int x=0; x<dv.Count; x++)
            {
                num++;
                if (x + 1 == dv.Count || (int)dv[x]["ReasonForCull"] != (int)dv[x + 1]["ReasonForCull"])
                {
                    DataRow dr = culledReasonTable.NewRow();
                    dr["Reason"] = lister.GetName(dv[x]["ReasonForCull"].ToString().Trim());
                    dr["No"] = num;
                    culledReasonTable.Rows.Add(dr);
                    num = 0;
                }
            }
        }

        /// <summary>
        /// Returns the index of the first period in pStartDates that contains pDate, comparing
        /// dates only, or -1 when no period does. A period runs from its start up to, but not
        /// including, start plus pPeriodLength days; with a length of 1, only an exact day match
        /// counts. With starts 1 Jan and 8 Jan and length 7, 10 Jan gives 1, while 15 Jan and 31
        /// Dec both give -1.
        /// </summary>
        int getPeriod(ArrayList pStartDates, DateTime pDate, int pPeriodLength)
        {
            for (int x=0; x<pStartDates.Count; x++)
            {
                DateTime periodStart = (DateTime)pStartDates[x];
                if (pPeriodLength == 1)
                {
                    if (pDate.Date == periodStart.Date)
                        return x;
                }
                else
                {
                    if (pDate.Date >= periodStart.Date)
                    {
                        if (pDate.Date < periodStart.AddDays(pPeriodLength).Date)
                            return x;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Linear search of a SUB_INFO list for an entry with the given animal and period.
        /// PeriodAnalysis uses it to test whether a newly eligible cow was served, or seen in heat,
        /// in that same period.
        /// </summary>
        private bool containsAnimalInPeriod(ArrayList pList, long pInternalAnimalID, int pPeriod)
        {
            for (int i = 0; i < pList.Count; i++)
            {
                SUB_INFO si = (SUB_INFO)pList[i];
                if (si.InternalAnimalID == pInternalAnimalID && si.Period == pPeriod)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs PeriodAnalysis with 21-day periods (interoestrousMark6) outside Kiwi mode and
        /// returns only its table, discarding the rates and return lists.
        /// </summary>
        public DataTable ThreeWeekAnalysis(DateTime pStartDate, DateTime pEndDate)
        {
            int p45NRR, eligibleMatings, eligibleReturns;
            ArrayList shortReturns, normalReturns, longReturns;
            return PeriodAnalysis(pStartDate, pEndDate, interoestrousMark6, false, out p45NRR, out eligibleMatings, out eligibleReturns, out shortReturns, out normalReturns, out longReturns);
        }

        /// <summary>
        /// Spreads the due calvings of the range over fixed-length periods starting at the earliest
        /// due date and counts due births per period. pExpectedStartDate is the earliest due date.
        /// pMeanDate is the mean of the due dates processed up to the point where the number of due
        /// births divided by the number processed first equals 2 (integer division). Both stay
        /// DateTime(0) when nothing is due.
        /// </summary>
        public DataTable ExpectedCalfingSpread(DateTime pStartDate, DateTime pEndDate, int pPeriodLength, out DateTime pMeanDate, out DateTime pExpectedStartDate)
        {
            
            BreedingEventList bel = new BreedingEventList();
            DataTable events = bel.ListDueBreedingEvents(internalHerdID, pStartDate, (pEndDate - pStartDate).Days).Tables[0];
            if (groupFilter != "") setGroupMembership(ref events);
            DataView dv = new DataView(events);
            // Only due births on or after pStartDate are kept, with the group filter ANDed on when
            // groups are set.
            string rowFilter = string.Format("(EventType = {0} and DueDate >= '{1}')", (int)eBreedingEventType.Birth, pStartDate.ToShortDateString());
            if (groupFilter != "")
            {
                rowFilter += " AND " + groupFilter;
            }
            dv.RowFilter = rowFilter;

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Period");
            dt.Columns.Add(dc);
            dc = new DataColumn("PeriodStart");
            dt.Columns.Add(dc);
            dc = new DataColumn("Births", typeof(int));
            dt.Columns.Add(dc);

            DateTime periodStart = pStartDate;
            DateTime periodEnd = pEndDate;
            ArrayList startDates = new ArrayList();

            dv.Sort = "DueDate ASC";
            // Periods start at the earliest due date rather than at pStartDate, so period
            // boundaries follow the herd's first due calving. With no due births they start at
            // pStartDate.
            if (dv.Count > 0)
                periodStart = (DateTime)dv[0]["DueDate"];

            pMeanDate = new DateTime(0);
            DateTime startDate = new DateTime(0);
            int days=0, normalTotal=0;
            int interval = 0;
            // One row per period until pEndDate. Weekly periods are labelled Wk 1, Wk 2 and so on;
            // other lengths are labelled by their start day and month.
            while (periodStart < pEndDate)
            {
                interval++;
                startDates.Add(periodStart);
                periodEnd = periodStart.AddDays(pPeriodLength);
                DataRow dr = dt.NewRow();
                if(pPeriodLength == 7)
                    dr["PeriodStart"] = "Wk " + interval;
                else
                    dr["PeriodStart"] = periodStart.ToString("dd/MM");
                dr["Period"] = periodStart.ToShortDateString() + " - " + periodEnd.ToShortDateString();
                dr["Births"] = 0;
                dt.Rows.Add(dr);
                periodStart = periodEnd;
            }

            int no=0;
            for (int x = 0; x < dv.Count; x++)
            {
                DateTime eventDate = (DateTime)dv[x]["DueDate"];
                if(startDate == new DateTime(0))
                {
                    startDate = eventDate;
                }
                normalTotal++;
                // days accumulates offsets from the first due date, so days / normalTotal is the
                // mean offset of the due dates seen so far.
                days += (int)((eventDate - startDate).TotalDays);
                int period = getPeriod(startDates, eventDate, pPeriodLength);
                DataRow dr = dt.Rows[period];
                dr["Births"] = (int)dr["Births"] + 1;

                no++;
                // With 10 due births the quotient runs 10, 5, 3, then 2 at the fourth, so
                // pMeanDate is the mean of the first four due dates. For 1 or 3 due births it
                // never equals 2, and pMeanDate stays DateTime(0).
                if(dv.Count / no == 2 && pMeanDate == new DateTime(0) && normalTotal > 0)
                {
                    pMeanDate = startDate.AddDays(days / normalTotal);
                }
            }
            pExpectedStartDate = startDate;
            return dt;
        }

        /// <summary>
        /// Tracks how fast the herd calves after the planned start date. Calvings are counted into
        /// consecutive periods from pPlannedStartDate and split by lactation class: first, second,
        /// Ma and nine-plus calvers. The counts are made cumulative and turned into percentages of
        /// each class's calvings on or after the planned start, and each row also carries a fixed
        /// cumulative target. pTotalBefore counts calvings before the planned start and
        /// pTotalIncluded counts every calving in the range.
        /// </summary>
        public DataTable CalvingRateReport(DateTime pStartDate, DateTime pEndDate, DateTime pPlannedStartDate, int pPeriodLength, out int pTotalIncluded, out int pTotalBefore, out DateTime pMeanDate)
        {
            BreedingEventList bel = new BreedingEventList();
            pTotalIncluded = 0;
            pTotalBefore = 0;
            DataTable events = bel.ListAllHerdBreedingEvents(internalHerdID, pStartDate, pEndDate);
            if (groupFilter != "") setGroupMembership(ref events);
            DataView dv = new DataView(events);
            string rowFilter = string.Format("(EventType = {0})", (int)eBreedingEventType.Birth);
            if (groupFilter != "")
            {
                rowFilter += " AND " + groupFilter;
            }
            dv.RowFilter = rowFilter;

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Period", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("PeriodStart");
            dt.Columns.Add(dc);
            dc = new DataColumn("Target", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("All", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("AllTotal", typeof(int));
            dt.Columns.Add(dc);

            dc = new DataColumn("FirstCalversTotal", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("FirstCalvers", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("SecondCalversTotal", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("SecondCalvers", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("MaCalversTotal", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("MaCalvers", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("PlusNineCalversTotal", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("PlusNineCalvers", typeof(int));
            dt.Columns.Add(dc);


            dc = new DataColumn("AllPercent", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("FirstPercent", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("SecondPercent", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("MaPercent", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("PlusNinePercent", typeof(int));
            dt.Columns.Add(dc);

            DateTime periodStart = pPlannedStartDate;
            DateTime periodEnd = pPlannedStartDate.AddDays(84);
            ArrayList startDates = new ArrayList();
            int i = 0;
            // Periods run from the planned start while they begin on or before pEndDate, capped at
            // twelve rows (i from 0 to 11). Each row gets a cumulative target percentage rising
            // from 12 to 100.
            while(periodStart <= pEndDate)
            {
                if(i > INTEROESTROUS_LEVELS)
                    break;
                startDates.Add(periodStart);
                periodEnd = periodStart.AddDays(pPeriodLength);
                DataRow dr = dt.NewRow();
                dr["PeriodStart"] = periodStart.ToString("dd/MM");
                dr["Period"] = i+1;
                dr["All"] = 0;
                dr["AllTotal"] = 0;
                dr["FirstCalversTotal"] = 0;
                dr["FirstCalvers"] = 0;
                dr["SecondCalversTotal"] = 0;
                dr["SecondCalvers"] = 0;
                dr["MaCalversTotal"] = 0;
                dr["MaCalvers"] = 0;
                dr["PlusNineCalversTotal"] = 0;
                dr["PlusNineCalvers"] = 0;
                if (i == 0)
                    dr["Target"] = 12;
                else if (i == 1)
                    dr["Target"] = 29;
                else if (i == 2)
                    dr["Target"] = 50;
                else if (i == 3)
                    dr["Target"] = 59;
                else if (i == 4)
                    dr["Target"] = 64;
                else if (i == 5)
                    dr["Target"] = 72;
                else if (i == 6)
                    dr["Target"] = 76;
                else if (i == 7)
                    dr["Target"] = 84;
                else if (i == 8)
                    dr["Target"] = 89;
                else if (i == 9)
                    dr["Target"] = 91;
                else if (i == MAX_LACT_NO)
                    dr["Target"] = 96;
                else if (i == INTEROESTROUS_LEVELS)
                    dr["Target"] = 100;

                dt.Rows.Add(dr);
                periodStart = periodEnd;
                i++;
            }

            // Date order is what makes pMeanDate the date of a specific calving in the sequence.
            dv.Sort = "DoneDate ASC";

            int numLessPlanned = 0;
            pMeanDate = new DateTime(0);
            DateTime firstTimeCalversHit = new DateTime(0);
            int totalDaysFirstCalver = 0;
            int totalFirstCalvers = 0, totalSecondCalvers = 0, totalMaCalvers = 0, totalPlusNineCalvers = 0;
            for (int x = 0; x < dv.Count; x++)
            {
                pTotalIncluded++;
                DateTime eventDate = (DateTime)dv[x]["DoneDate"];
                // Calvings before the planned start only add to pTotalBefore; they are in no
                // period and no percentage.
                if (eventDate < pPlannedStartDate)
                    pTotalBefore++;
                else
                {
                    numLessPlanned++;
                    int period = getPeriod(startDates, eventDate, pPeriodLength);
                    // A calving after the end of the last period is put in row 11, the last row
                    // when all twelve periods were built.
                    if (period == -1)
                    {
                        period = INTEROESTROUS_LEVELS;
                    }
                    DataRow dr = dt.Rows[period];
                    dr["All"] = (int)dr["All"] + 1;

                    // Lactation classes by CurrentBreedingStage: 2 is first calvers, 3 second
                    // calvers, 9 and above nine-plus, and every other stage below 9 (including 1)
                    // counts as Ma.
                    int lact = (int)dv[x]["CurrentBreedingStage"];
                    if (lact == 2)
                    {
                        dr["FirstCalvers"] = (int)dr["FirstCalvers"] + 1;
                        totalFirstCalvers++;
                    }
                    else if (lact == 3)
                    {
                        dr["SecondCalvers"] = (int)dr["SecondCalvers"] + 1;
                        totalSecondCalvers++;
                    }
                    else if (lact < 9)
                    {
                        dr["MaCalvers"] = (int)dr["MaCalvers"] + 1;
                        totalMaCalvers++;
                    }
                    else if (lact >= 9)
                    {
                        dr["PlusNineCalvers"] = (int)dr["PlusNineCalvers"] + 1;
                        totalPlusNineCalvers++;
                    }

                    if (firstTimeCalversHit == new DateTime(0))
                    {
                        firstTimeCalversHit = eventDate;
                    }
                    totalDaysFirstCalver += (int)((eventDate - firstTimeCalversHit).TotalDays);

                    // pMeanDate is the calving at which the total row count divided by the
                    // calvings since the planned start first equals 2. The numerator includes
                    // calvings before the planned start. With 20 calvings and none early, that is
                    // the seventh calving, since 20 / 7 = 2.
                    if (dv.Count / numLessPlanned == 2 && pMeanDate == new DateTime(0))
                    {
                        pMeanDate = eventDate;
                    }
                }
            }

            // Cumulative pass: each Total column adds this row's count to the previous row's
            // total, and each percentage is that running total over the class's overall count.
            // First calvers of 5, 8 and 4 in three periods, out of 17, give 29, 76 and 100.
            for (int x = 0; x < dt.Rows.Count; x++)
            {
                if (x == 0)
                {
                    dt.Rows[x]["AllTotal"] = (int)dt.Rows[x]["All"];
                    dt.Rows[x]["FirstCalversTotal"] = (int)dt.Rows[x]["FirstCalvers"];
                    dt.Rows[x]["SecondCalversTotal"] = (int)dt.Rows[x]["SecondCalvers"];
                    dt.Rows[x]["MaCalversTotal"] = (int)dt.Rows[x]["MaCalvers"];
                    dt.Rows[x]["PlusNineCalversTotal"] = (int)dt.Rows[x]["PlusNineCalvers"];
                }
                else
                {
                    dt.Rows[x]["AllTotal"] = (int)dt.Rows[x - 1]["AllTotal"] + (int)dt.Rows[x]["All"];
                    dt.Rows[x]["FirstCalversTotal"] = (int)dt.Rows[x - 1]["FirstCalversTotal"] + (int)dt.Rows[x]["FirstCalvers"];
                    dt.Rows[x]["SecondCalversTotal"] = (int)dt.Rows[x - 1]["SecondCalversTotal"] + (int)dt.Rows[x]["SecondCalvers"];
                    dt.Rows[x]["MaCalversTotal"] = (int)dt.Rows[x - 1]["MaCalversTotal"] + (int)dt.Rows[x]["MaCalvers"];
                    dt.Rows[x]["PlusNineCalversTotal"] = (int)dt.Rows[x - 1]["PlusNineCalversTotal"] + (int)dt.Rows[x]["PlusNineCalvers"];
                }

                if (numLessPlanned > 0) dt.Rows[x]["AllPercent"] = (int)dt.Rows[x]["AllTotal"] * FIRST_DIM_THRESHOLD / numLessPlanned;
                if (totalFirstCalvers > 0) dt.Rows[x]["FirstPercent"] = (int)dt.Rows[x]["FirstCalversTotal"] * FIRST_DIM_THRESHOLD / totalFirstCalvers;
                if (totalSecondCalvers > 0) dt.Rows[x]["SecondPercent"] = (int)dt.Rows[x]["SecondCalversTotal"] * FIRST_DIM_THRESHOLD / totalSecondCalvers;
                if (totalMaCalvers > 0) dt.Rows[x]["MaPercent"] = (int)dt.Rows[x]["MaCalversTotal"] * FIRST_DIM_THRESHOLD / totalMaCalvers;
                if (totalPlusNineCalvers > 0) dt.Rows[x]["PlusNinePercent"] = (int)dt.Rows[x]["PlusNineCalversTotal"] * FIRST_DIM_THRESHOLD / totalPlusNineCalvers;
            }

            return dt;
        }

        /// <summary>
        /// Computes per-period breeding rates. For each period it counts births, heats, services
        /// and scans, then derives submission and heat detection rates from the cows becoming
        /// eligible in that period, conception, pregnancy and 30-day non-return rates from the
        /// services in it, and cumulative submission against herd size. It also returns p49NRR for
        /// services in periods up to index 21 / pPeriodLength, the number of first services old
        /// enough to judge, and freeze-brand lists of short, normal (18 to 24 days) and long
        /// returns. In Kiwi mode periods are labelled Week 1 to Week 8 with submission targets, the
        /// table stops at eight rows, and herdSize comes from the cows on the herd list at
        /// pStartDate.
        /// </summary>
        public DataTable PeriodAnalysis(DateTime pStartDate, DateTime pEndDate, int pPeriodLength, bool pIsKiwi, out int p49NRR, out int pEligibleMatings, out int pEligibleReturns, out ArrayList pShortReturns, out ArrayList pNormalReturns, out ArrayList pLongReturns)
        {
            p49NRR = 0;
            pEligibleMatings=0;
            pEligibleReturns = 0;
            pShortReturns = new ArrayList();
            pNormalReturns = new ArrayList();
            pLongReturns = new ArrayList();

            BreedingEventList bel = new BreedingEventList();
            ArrayList heatLastAI = new ArrayList();
            eCalvingPatterns pattern;

            // Two years of events before pStartDate cover the calvings that make cows eligible in
            // the first periods.
            DataTable events = bel.ListAllHerdBreedingEvents(internalHerdID, pStartDate.AddYears(-2), pEndDate);

            HerdBreedingInfo hbi = new HerdBreedingInfo(internalHerdID);
            hbi.LoadFromDatabase();
            int VWP = hbi.VoluntaryWaitingPeriod;
            pattern = (eCalvingPatterns)hbi.CalvingPattern;

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Period");
            dt.Columns.Add(dc);
            dc = new DataColumn("Births", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("VWPHeats", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Heats", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("AIServed", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("BullServed", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Scans", typeof(int));
            dt.Columns.Add(dc);

            dc = new DataColumn("Submission");
            dt.Columns.Add(dc);
            dc = new DataColumn("Eligible", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("HeatDetection", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("ConceptionRate", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("PregnancyRate", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("ThirtyNonReturnRate", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("InCalfRate", typeof(int));
            dt.Columns.Add(dc);
           
            dc = new DataColumn("KiwiSubmissionRate", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("KiwiTarget", typeof(int));
            dt.Columns.Add(dc);

            dc = new DataColumn("PosScans", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("NegScans", typeof(int));
            dt.Columns.Add(dc);

            dc = new DataColumn("Served", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("ServedOnce", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("TotalCows", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("AccumulatedServed", typeof(int));
            dt.Columns.Add(dc);

            DateTime periodStart = pStartDate;
            DateTime periodEnd = pEndDate;
            ArrayList periods = new ArrayList();
            DateTime calvingRangeStart = new DateTime();
            
            ArrayList calvingLookUp = new ArrayList();      // calvings, used to find the cows eligible in each period
            ArrayList submissionLookUp = new ArrayList();   // services, used to calc submission and heat detection rates
            ArrayList serviceLookUp = new ArrayList();      // services, used to calc conception and return rates
            ArrayList heats = new ArrayList();

            // How far back calvings are read depends on the herd's calving pattern: VWP days for
            // YearRound, nine months for Seasonal, three months for Spread. Any other pattern
            // leaves calvingRangeStart at DateTime's minimum, so every loaded calving is used.
            if (pattern == eCalvingPatterns.YearRound)
                calvingRangeStart = pStartDate.AddDays(-VWP);
            else if(pattern == eCalvingPatterns.Seasonal)
                calvingRangeStart = pStartDate.AddMonths(-9);
            else if (pattern == eCalvingPatterns.Spread)
                calvingRangeStart = pStartDate.AddMonths(-3); 

            int herdSize = 0;
            // Kiwi mode uses only calvings from pStartDate onwards. herdSize is taken as the cows
            // on the list at pStartDate born more than 12 months earlier, within the group filter,
            // and it is the denominator of KiwiSubmissionRate.
            if(pIsKiwi)
            {
                calvingRangeStart = pStartDate;
                AnimalManager.Herd herd = new AnimalManager.Herd(internalHerdID);
                DataTable ani = herd.ListCowsOnBcm(pStartDate);
                if (groupFilter != "") setGroupMembership(ref ani);
                DataView eligibleCowsDV = new DataView(ani);
                string rowFilter = String.Format("(DateOfBirth < '{0}') ", pStartDate.AddMonths(-12).ToShortDateString());
                if (groupFilter != "")
                {
                    rowFilter += " AND " + groupFilter;
                }
                eligibleCowsDV.RowFilter = rowFilter;
                herdSize = eligibleCowsDV.Count;
            }
                // One row per period from pStartDate until a period would start after pEndDate.
                // All counters start at 0, and Submission starts as the text N/A until a period
                // has eligible cows.
                while (periodStart <= pEndDate)
			{
				periods.Add(periodStart);
				periodEnd = periodStart.AddDays(pPeriodLength);
				DataRow dr = dt.NewRow();
				dr["Period"] = periodStart.ToShortDateString() + " - " + periodEnd.ToShortDateString();
                if (pIsKiwi)
                {
                    dr["Period"] = "Week " + (periods.Count);
                    // Kiwi targets are cumulative submission percentages for weeks 1 to 8. At a
                    // ninth period the loop breaks before the row is added, so Kiwi tables have at
                    // most eight rows.
                    if(periods.Count == 1)
                        dr["KiwiTarget"] = 30;
                    else if(periods.Count == 2)
                        dr["KiwiTarget"] = interoestrousMark10;
                    else if (periods.Count == 3)
                        dr["KiwiTarget"] = 90;
                    else if (periods.Count == 4)
                        dr["KiwiTarget"] = 95;
                    else if (periods.Count == 5)
                        dr["KiwiTarget"] = 98;
                    else if (periods.Count == 6)
                        dr["KiwiTarget"] = 99;
                    else if (periods.Count == 7)
                        dr["KiwiTarget"] = 100;
                    else if (periods.Count == 8)
                        dr["KiwiTarget"] = 100;
                    else
                        break;
                }
                dr["Births"] = 0;
                dr["VWPHeats"] = 0;
                dr["Heats"] = 0;
                dr["AIServed"] = 0;
				dr["Eligible"] = 0;
				dr["BullServed"] = 0;
                 dr["Scans"] = 0;
                dr["PosScans"] = 0;
                dr["NegScans"] = 0;
                dr["Submission"] = "N/A";
                dr["KiwiSubmissionRate"] = 0;
				dr["HeatDetection"] = 0;
                dr["ConceptionRate"] = 0;
				dr["PregnancyRate"] = 0;
                dr["InCalfRate"] = 0;
                dr["ThirtyNonReturnRate"] = 0;
                dr["Served"] = 0;
                dr["ServedOnce"] = 0;
                dr["AccumulatedServed"] = 0;
                dr["TotalCows"] = 0;
                dt.Rows.Add(dr);
                periodStart = periodEnd;
			}

            DataView dv = new DataView(events);
            // setGroupMembership has to run before RowFilter is assigned, because the filter names
            // the column it adds.
            if (groupFilter != "")
            {
                setGroupMembership(ref events);
                dv.RowFilter = groupFilter;
            }
            dv.Sort = "InternalAnimalID,DoneDate";
            
            for (int x = 0; x < dv.Count; x++)
            {
                DateTime eventDate = (DateTime)dv[x]["DoneDate"];
                // Events outside [calvingRangeStart, pEndDate] are ignored, and before pStartDate
                // only calvings are kept, to seed eligibility.
                if (eventDate < calvingRangeStart || eventDate > pEndDate)
                    continue;
                eBreedingEventType eventType = (eBreedingEventType)dv[x]["EventType"];
                if (eventDate < pStartDate && eventType != eBreedingEventType.Birth)
                    continue;
                int period = getPeriod(periods, eventDate, pPeriodLength);
                // In Kiwi mode, when all eight rows exist, events after the eighth week or outside
                // every period are counted in the last row, index 7.
                if((period==-1 || period > 7) & pIsKiwi &dt.Rows.Count > 7)
                    period = 7;
                // Periods beyond the table, and non-birth events that fall in no period, are
                // written to the error log.
                if (period > (dt.Rows.Count - 1))
                {
                    ErrorLog el = new ErrorLog(new Exception(), "Index " + period.ToString() + " greater than table size " + (dt.Rows.Count - 1).ToString());
                }
                else if (period == -1 && eventType != eBreedingEventType.Birth)
                {
                    ErrorLog el = new ErrorLog(new Exception(), "Date " + eventDate.ToString() + " cant be found, event type " + eventType.ToString());
                }
                
                long internalAnimalID = (long)dv[x]["InternalAnimalID"];
                switch (eventType)
                {
                    case eBreedingEventType.Birth:
                        // A calving more than VWP days before pStartDate makes the cow eligible
                        // from the first period (Period 0), without counting as a birth in the
                        // table.
                        if (eventDate < pStartDate.AddDays(-VWP))
                        {
                            SUB_INFO si = new SUB_INFO();
                            si.Period = 0;
                            si.InternalAnimalID = internalAnimalID;
                            si.Pregnant = 0;
                            si.DoneDate = eventDate;
                            calvingLookUp.Add(si);
                            break;
                        }
                        if (period != -1)
                        {
                            dt.Rows[period]["Births"] = (int)dt.Rows[period]["Births"] + 1;
                        }
                        {
                            SUB_INFO si = new SUB_INFO();
                            // Later calvings count in their own period, and the cow becomes
                            // eligible in the period holding calving date + VWP + one period
                            // length. With 21-day periods from day 0, a VWP of 42 and a calving on
                            // day 5, day 68 falls in period 3 (days 63 to 83). If that date lies
                            // past the last period, the cow is never eligible.
                            si.Period = getPeriod(periods, eventDate.AddDays(VWP+pPeriodLength), pPeriodLength);
                            si.InternalAnimalID = internalAnimalID;
                            si.DoneDate = eventDate;
                            si.Pregnant = 0;
                            calvingLookUp.Add(si);
                        }
						break;
                    case eBreedingEventType.EarlyHeat:
                        // Early heats and heats are counted in the period row; heats are also kept
                        // so an eligible cow seen in heat counts toward heat detection.
                        dt.Rows[period]["VWPHeats"] = (int)dt.Rows[period]["VWPHeats"] + 1;
                        break;
                    case eBreedingEventType.Heat:
                        dt.Rows[period]["Heats"] = (int)dt.Rows[period]["Heats"] + 1;
                        SUB_INFO si3 = new SUB_INFO();
                        si3.Period = getPeriod(periods, eventDate, pPeriodLength);
                        si3.InternalAnimalID = internalAnimalID;
                        si3.DoneDate = eventDate;
                        si3.Pregnant = 0;
                        heats.Add(si3);
                        break;
					case eBreedingEventType.AIService:
					case eBreedingEventType.BullService:
                        // The first service of each animal counts as an eligible mating once it is
                        // at least 18 days old, judged against today's date.
                        if (!heatLastAI.Contains(internalAnimalID))
                        {
                            if ((DateTime.Now - eventDate).Days >= 18)
                                pEligibleMatings++;
                            heatLastAI.Add(internalAnimalID);
                        }
                        if(eventType == eBreedingEventType.BullService)
                            dt.Rows[period]["BullServed"] = (int)dt.Rows[period]["BullServed"] + 1;
                        if(eventType == eBreedingEventType.AIService)
						    dt.Rows[period]["AIServed"] = (int)dt.Rows[period]["AIServed"] + 1;

                        // p is the period of the service before any Kiwi clamp, and it is the
                        // value the tally pass matches on.
                        int p = getPeriod(periods, eventDate, pPeriodLength);

                        SUB_INFO si2 = new SUB_INFO();
                        si2.Period = p;
                        si2.InternalAnimalID = internalAnimalID;
                        si2.Pregnant = 0;
                        si2.DoneDate = eventDate;
                        // A service's outcome comes from the animal's next event. A scan gives 2
                        // if positive and 1 otherwise; another service gives 1 and sets the return
                        // flags; anything else, or no next event, leaves 0 (unknown).
                        if (x < dv.Count-1)
                        {
                            DataRowView next = dv[x + 1];
                            if ((long)dv[x]["InternalAnimalID"] == (long)next["InternalAnimalID"])
                            {
                                eBreedingEventType nextEventType = (eBreedingEventType)next["EventType"];
                                if (nextEventType == eBreedingEventType.Scan)
                                {
                                    if ((int)next["PregnancyResult"] == 1)
                                        si2.Pregnant = 2;
                                    else
                                        si2.Pregnant = 1;
                                }
                                else if (nextEventType == eBreedingEventType.BullService ||
                                    nextEventType == eBreedingEventType.AIService)
                                {
                                    si2.Pregnant = 1;

                                    // Returned marks a repeat service within 49 days of
                                    // pStartDate, which feeds p49NRR. ReturnedThirty marks a
                                    // repeat within 30 days of this service.
                                    if (((DateTime)next["DoneDate"] - pStartDate).Days <= 49)
                                        si2.Returned = 1;

                                    if (((DateTime)next["DoneDate"] - eventDate).Days <= 30)
                                        si2.ReturnedThirty = 1;

                                    // The return interval sorts the cow's freeze brand into a
                                    // list: 18 to 24 days is a normal return and also counts in
                                    // pEligibleReturns, under 18 is short, over 24 is long. A
                                    // repeat 21 days later is normal; one 40 days later is long.
                                    int daysToReturn = ((DateTime)next["DoneDate"] - eventDate).Days;
                                    if (daysToReturn >= 18 && daysToReturn <= interoestrousMark7)
                                    {
                                        si2.KiwiEligibleReturned = 1;
                                        pEligibleReturns++;
                                        pNormalReturns.Add(dv[x]["FreezeBrand"].ToString().Trim());
                                    }
                                    else if (daysToReturn < 18)
                                    {
                                        pShortReturns.Add(dv[x]["FreezeBrand"].ToString().Trim());
                                    }
                                    else
                                    {
                                        pLongReturns.Add(dv[x]["FreezeBrand"].ToString().Trim());
                                    }
                                }
                            }
                        }
                        // The same struct value goes into both lists, and each list holds its own
                        // copy.
                        submissionLookUp.Add(si2);
                        serviceLookUp.Add(si2);
                        break;
                    case eBreedingEventType.Scan:

                        dt.Rows[period]["Scans"] = (int)dt.Rows[period]["Scans"] + 1;
                        if ((int)dv[x]["PregnancyResult"] == 1)
                        {
                            dt.Rows[period]["PosScans"] = (int)dt.Rows[period]["PosScans"] + 1;
                        }
                        else
                            dt.Rows[period]["NegScans"] = (int)dt.Rows[period]["NegScans"] + 1;

                        // InCalfRate is rewritten after every scan, so it ends as positive scans
                        // per 100 scans in the period: 9 positives out of 12 gives 75.
                        dt.Rows[period]["InCalfRate"] = FIRST_DIM_THRESHOLD * (int)dt.Rows[period]["PosScans"] / (int)dt.Rows[period]["Scans"];
                        break;
                }
            }
            ArrayList cows = new ArrayList();
            ArrayList eligibleCows = new ArrayList();

            // targetPeriod is the last period index counted toward p49NRR: 21 / 7 gives 3, 21 / 21
            // gives 1, and any period longer than 21 days gives 0.
            int targetPeriod = interoestrousMark6 / pPeriodLength;
            int numPreg = 0;
            int numReturned = 0;
            
            // Tally pass over the periods in order. eligibleCows and cows persist across periods,
            // so each cow is counted as newly eligible, and as first served, only once.
            for (int x = 0; x < dt.Rows.Count; x++)
            {
                //Heat detection rate
                double numEligible = 0;
                double numSubmitted = 0;
                double numHeats = 0;
                int numServed = 0;

                for (int y = 0; y < calvingLookUp.Count; y++)
                {
                    SUB_INFO si = (SUB_INFO)calvingLookUp[y];
                    // A cow counts as eligible in the first period her calving entry points to.
                    // She counts as submitted or in heat only if she was served, or seen in heat,
                    // in that same period.
                    if (si.Period == x && !eligibleCows.Contains(si.InternalAnimalID))
                    {
                        eligibleCows.Add(si.InternalAnimalID);
                        numEligible++;
                        if (containsAnimalInPeriod(submissionLookUp, si.InternalAnimalID, x))
                            numSubmitted++;
                        if (containsAnimalInPeriod(heats, si.InternalAnimalID, x))
                            numHeats++;
                    }
                }
                if (numEligible > 0)
                {
                    dt.Rows[x]["Eligible"] = (int)dt.Rows[x]["Eligible"] + (int)numEligible;
                    // Submission is services per 100 newly eligible cows, and HeatDetection adds
                    // heats to services: 20 eligible, 12 submitted and 3 heats give 60 and 75.
                    dt.Rows[x]["Submission"] = (int)(numSubmitted / numEligible * 100);
                    dt.Rows[x]["HeatDetection"] = (int)((numHeats + numSubmitted) / numEligible * 100);
                }

                //conception and pregnancy rates
                int numScanned = 0;
                int numPregTested = 0;
                int numReturnedThirty = 0;
                // Services here are all the AI and bull services counted in the period's row, not
                // only first services.
                int numServices = (int)dt.Rows[x]["BullServed"] + (int)dt.Rows[x]["AIServed"];
                for (int y = 0; y < serviceLookUp.Count; y++)
                {
                    SUB_INFO si = (SUB_INFO)serviceLookUp[y];
                    if (si.Period == x)
                    {
                        // numScanned counts services with a known outcome, open or pregnant;
                        // numPregTested counts the pregnant ones.
                        if (si.Pregnant > 0)
                        {
                            numScanned++;
                        }
                        if (si.Pregnant == 2)
                        {
                            numPregTested++;
                        }
                        if (si.ReturnedThirty == 1)
                        {
                            numReturnedThirty++;
                        }

                        // Services in periods up to targetPeriod are accumulated across the whole
                        // pass for p49NRR.
                        if (si.Period <= targetPeriod)
                        {
                            numPreg ++;
                            if (si.Returned == 1)
                            {
                                numReturned ++;
                            }
                        }
                    }
                }
                for (int y = 0; y < submissionLookUp.Count; y++)
                {
                    SUB_INFO si = (SUB_INFO)submissionLookUp[y];
                    // cows grows across periods, so Served is the number of cows first served in
                    // this period and ServedOnce is the running total.
                    if (si.Period == x && !cows.Contains(si.InternalAnimalID))
                    {
                        cows.Add(si.InternalAnimalID);
                        numServed++;
                    }
                }
                if (numScanned > 0)
                {
                    // ConceptionRate is pregnancies per 100 known outcomes, and PregnancyRate
                    // multiplies it by HeatDetection: 75 and 50 give 37.
                    dt.Rows[x]["ConceptionRate"] = numPregTested * FIRST_DIM_THRESHOLD / numScanned;
                    dt.Rows[x]["PregnancyRate"] = ((int)dt.Rows[x]["HeatDetection"]) * ((int)dt.Rows[x]["ConceptionRate"]) / FIRST_DIM_THRESHOLD;
                }
                dt.Rows[x]["Served"] = numServed;
                dt.Rows[x]["ServedOnce"] = cows.Count;
                // Periods with services get the herd size, the cumulative Kiwi submission (served
                // cows per 100 of herdSize) and the 30-day non-return rate; 10 services with 3
                // repeats within 30 days give 70. Periods without services carry the previous
                // period's submission rate forward.
                if (numServices > 0)
                {
                    dt.Rows[x]["TotalCows"] = herdSize;
                    if (herdSize > 0)
                        dt.Rows[x]["KiwiSubmissionRate"] = cows.Count * FIRST_DIM_THRESHOLD / herdSize;
                    dt.Rows[x]["ThirtyNonReturnRate"] = (numServices - numReturnedThirty) * FIRST_DIM_THRESHOLD / numServices;
                }
                else if(numServices == 0 && x > 0)
                {   
                    dt.Rows[x]["KiwiSubmissionRate"] = dt.Rows[x-1]["KiwiSubmissionRate"]; 
                }
            }
            if (numPreg > 0)
            {
                // p49NRR is the share of target-period services not followed by a repeat within 49
                // days of pStartDate, per 100 such services: 40 services with 12 returns give 70.
                p49NRR = ( numPreg - numReturned) * FIRST_DIM_THRESHOLD / numPreg;

            }

            return dt;
        }

        /// <summary>
        /// Defaults to cows only, which filters out animals at breeding stage 1.
        /// </summary>
        public DataTable PeriodYearRoundFertilityAnalysis(DateTime pStartDate, DateTime pEndDate, int pPeriodLength, out string pExceptions)
        {
            
            return PeriodYearRoundFertilityAnalysis(pStartDate, pEndDate, pPeriodLength, ePregRateMode.CowsOnly, out pExceptions);
        }

        //use this as an overview of all scans
        public DataTable MonthlyScanResults(DateTime pStartDate, DateTime pEndDate)
        {
            // Counts scans per calendar month, from the first of pStartDate's month up to
            // pEndDate: scans, pregnant results, and negative scans whose notes ask for a recheck,
            // plus a Total row and the pregnant percentage. realStart is parsed from a
            // day/month/year string, so it relies on a day-first current culture.
            BreedingEventList bel = new BreedingEventList();
            DateTime realStart = DateTime.Parse("1/" + pStartDate.Month + "/" + pStartDate.Year);
            DataView dv = new DataView(bel.ListAllHerdBreedingEventsIncMoves(internalHerdID, realStart, pEndDate));
            dv.RowFilter = "EventType = " + (int)eBreedingEventType.Scan;
            DateTime monthStart = realStart;
            DateTime monthEnd = pEndDate;
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Month");
            dt.Columns.Add(dc);
            DataColumn[] pk = { dc };
            dt.PrimaryKey = pk;
            dc = new DataColumn("Scanned", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Pregnant", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Recheck", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("PregnantPercent", typeof(decimal));
            dt.Columns.Add(dc);

            // One row per month, keyed by MM/yy; that key is what Find uses to place each scan.
            while (monthStart < pEndDate)
            {
                monthEnd = monthStart.AddMonths(1);
                DataRow dr = dt.NewRow();
                dr["Month"] = monthStart.ToString("MM/yy");
                for (int y = 1; y <= 4; y++) dr[y] = 0;
                dt.Rows.Add(dr);
                monthStart = monthEnd;
            }
            DataRow dr1 = dt.NewRow();
            dr1["Month"] = "Total";
            for (int y = 1; y <= 4; y++) dr1[y] = 0;
            dt.Rows.Add(dr1);

            int scanned = 0, pregnant = 0, recheck = 0;
            for (int x = 0; x < dv.Count; x++)
            {
                DateTime eventDate = (DateTime) dv[x]["DoneDate"];
                    // The totals count every scan in the view, including any whose month has no
                    // row.
                    scanned++;
                DataRow dr = dt.Rows.Find(eventDate.ToString("MM/yy"));
                if (dr != null)
                {
                    try
                    {
                        dr["Scanned"] = (int) dr["Scanned"] + 1;
                        // A scan counts as pregnant, or, if its notes contain (Recheck Required),
                        // as a recheck. Other negative scans count only as scanned.
                        if ((int) dv[x]["PregnancyResult"] == 1)
                        {
                            dr["Pregnant"] = (int) dr["Pregnant"] + 1;
                            pregnant++;
                        }
                        else if (dv[x]["Notes"].ToString().IndexOf("(Recheck Required)") >= 0)
                        {
                            recheck++;
                            dr["Recheck"] = (int) dr["Recheck"] + 1;
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure is logged with the event id and the month's count so far, and
                        // the scan stays in the totals.
                        ErrorLog el = new ErrorLog(e, dv[x]["LifecycleEventID"] + ":" + dr["Scanned"]);
                    }
                }
            }
            dt.Rows[dt.Rows.Count - 1]["Scanned"] = scanned;
            dt.Rows[dt.Rows.Count - 1]["Pregnant"] = pregnant;
            dt.Rows[dt.Rows.Count - 1]["Recheck"] = recheck;

            for (int x = 0; x < dt.Rows.Count; x++)
            {
                // The percentage is computed in integers before it lands in the decimal column: 7
                // pregnant out of 9 scanned gives 77.
                if ((int)dt.Rows[x]["Scanned"] > 0)
                    dt.Rows[x]["PregnantPercent"] = FIRST_DIM_THRESHOLD * (int)dt.Rows[x]["Pregnant"] / (int)dt.Rows[x]["Scanned"];
            }
            return dt;
        }

        /// <summary>
        /// Computes, for year-round herds, the service-eligible cows, services and pregnancies per
        /// period, with served, pregnant, conception and pregnancy rates. A first walk over events
        /// from 1092 days back collects eligibility additions (after calving plus VWP, after open
        /// scans or abortions, heifers reaching breeding age, moves into group 999) and eligibility
        /// removals (before calving, at DateOfMovement, do-not-breed, dry-off, positive scans,
        /// moves into group 998). It also keeps one service per animal per period with its outcome.
        /// A tally pass builds per-period add and remove lists, and a rolling pass carries the
        /// eligible list forward from period to period. Only periods from the one holding
        /// pStartDate are returned, with a Total row that sums the periods old enough for their
        /// scans to be due.
        /// </summary>
        public DataTable PeriodYearRoundFertilityAnalysis(DateTime pStartDate, DateTime pEndDate, int pPeriodLength, ePregRateMode pMode, out string pExceptions)
        {
            BreedingEventList bel = new BreedingEventList();
            HerdBreedingInfo hbi = new HerdBreedingInfo(internalHerdID);
            hbi.LoadFromDatabase();
            int VWP = hbi.VoluntaryWaitingPeriod;
            // PPSD is the herd's ScanDays setting. Services younger than that with no outcome come
            // off the eligible count, and periods that started less than PPSD plus one period
            // length ago are left out of the Total.
            int PPSD = hbi.ScanDays;
            int heiferBreedingAge = hbi.HeiferBreedingAge;

            pExceptions = "The following cows have inaccurate data:</br>";
            // Periods are built from 1092 days before pStartDate so eligibility from earlier
            // calvings can be carried forward; rows before pStartDate's period are dropped at the
            // end.
            DateTime startDate = pStartDate.AddDays(-1092);
            DataTable events = bel.ListAllHerdBreedingEventsIncMoves(internalHerdID, startDate, DateTime.Now);

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Period");
            dt.Columns.Add(dc);
            dc = new DataColumn("ServiceEligible", typeof(decimal));
            dt.Columns.Add(dc);
            dc = new DataColumn("Served", typeof(decimal));
            dt.Columns.Add(dc);
            dc = new DataColumn("ServedPercent", typeof(decimal));
            dt.Columns.Add(dc);
            dc = new DataColumn("Pregnant", typeof(decimal));
            dt.Columns.Add(dc);
            dc = new DataColumn("PregnantPercent", typeof(decimal));
            dt.Columns.Add(dc);
            dc = new DataColumn("ConceptionRate", typeof(decimal));
            dt.Columns.Add(dc);
            dc = new DataColumn("PregnancyRate", typeof(decimal));
            dt.Columns.Add(dc);
            dc = new DataColumn("ServiceEligibleList");
            dt.Columns.Add(dc);
            dc = new DataColumn("ToAddList");
            dt.Columns.Add(dc);
            dc = new DataColumn("ToRemoveList");
            dt.Columns.Add(dc);
            // newDT copies only the schema at this point; the returned rows are copied into it at
            // the end.
            DataTable newDT = dt.Copy();
            DateTime periodStart = startDate;
            DateTime periodEnd = pEndDate;
            ArrayList startDates = new ArrayList();
            ArrayList eligibleAdditions = new ArrayList();   //cows becoming service eligible
            ArrayList services = new ArrayList();            //services with their pregnancy state
            ArrayList calvedCows = new ArrayList();
            ArrayList scannedEventIDs = new ArrayList();     //scans already accounted for by a service
            ArrayList eligibleRemovals = new ArrayList();    //cows leaving the service eligible list
            ArrayList offListCows = new ArrayList();

            DataRow dr;
            while (periodStart < pEndDate)
            {
                startDates.Add(periodStart);
                periodEnd = periodStart.AddDays(pPeriodLength);
                dr = dt.NewRow();
                dr["Period"] = periodStart.ToShortDateString();
                // Columns 1 to 7 are the decimal figures; the three list columns start as DBNull.
                for (int x = 1; x <= 7; x++) dr[x] = 0;
                dt.Rows.Add(dr);
                periodStart = periodEnd;
            }
            DataRow dr1 = dt.NewRow();
            dr1["Period"] = "Total";
            for (int x = 1; x <= 7; x++) dr1[x] = 0;
            dt.Rows.Add(dr1);

            // The filter is group membership when set, then EventType not 9 or 11, events on or
            // after the animal's JoinDate, lifecycle Type 2, and a breeding-stage condition for
            // the heifer-only or cow-only modes. Other modes add no stage condition.
            string rowFilter = groupFilter;
            if (groupFilter != "")
            {
                setGroupMembership(ref events);
                rowFilter += " AND ";
            }
            rowFilter += String.Format("EventType <> {0} AND EventType <> {1} AND DoneDate >= JoinDate AND Type = {2}", 9, 11, 2);
            if (pMode == ePregRateMode.HeifersOnly) rowFilter += " AND CurrentBreedingStage = 1";
            else if (pMode == ePregRateMode.CowsOnly) rowFilter += " AND CurrentBreedingStage > 1";

            DataView dv = new DataView(events);
            dv.RowFilter = rowFilter;
            dv.Sort = "InternalAnimalID,DoneDate";

            // Day offsets used below. scanNoDaysMax extends the VWP before a calving makes a cow
            // eligible, and bounds which additions a positive scan cancels. scanNoDaysMin is
            // subtracted from DateOfMovement and positive-scan dates. returnNoDaysMax (21) is
            // subtracted from do-not-breed dates. pregOffDaysMax limits how soon after a positive
            // scan a later event can overturn it.
            int scanNoDaysMax = 10;
            int scanNoDaysMin = 13;
            int returnNoDaysMax = interoestrousMark6;
            int pregOffDaysMax = 42;
            // serviceDate holds the animal's latest calving during the walk. It resets to
            // DateTime(0) when the animal changes, so services of an animal with no calving seen
            // are far beyond VWP from it.
            DateTime serviceDate = new DateTime(0);
            
            for (int x = 0; x < dv.Count; x++)
            {
                DateTime eventDate = (DateTime)dv[x]["DoneDate"];
                // Events on or after pEndDate are skipped, even though the query runs to today.
                if (eventDate >= pEndDate) continue;
                eBreedingEventType eventType = (eBreedingEventType)dv[x]["EventType"];
                int period = getPeriod(startDates, eventDate, pPeriodLength);
                if (period > (dt.Rows.Count - 1))
                {
                    ErrorLog el = new ErrorLog(new Exception(), "Index " + period.ToString() + " greater than table size " + (dt.Rows.Count - 1).ToString());
                }
                else if (period == -1)
                {
                    ErrorLog el = new ErrorLog(new Exception(), "Date " + eventDate.ToString() + " cant be found, event type " + eventType.ToString());
                }
                long internalAnimalID = (long)dv[x]["InternalAnimalID"];
                if (x > 0 && internalAnimalID != (long)dv[x - 1]["InternalAnimalID"])
                {
                    serviceDate = new DateTime(0);
                }
                int currentBreedingStage = (int)dv[x]["CurrentBreedingStage"];
                switch (eventType)
                {
                    case eBreedingEventType.Birth:
                    {
                        if (!calvedCows.Contains(internalAnimalID))
                        {
                            calvedCows.Add(internalAnimalID);
                        }

                        // Heifer-only mode records the calving in calvedCows and then leaves the
                        // row; continue moves on to the next event.
                        if (pMode == ePregRateMode.HeifersOnly) continue; //heifers dont have births.
                        serviceDate = eventDate;
                        if (x > 0)
                        {
                            DataRowView prev = dv[x - 1];
                            if ((long)dv[x]["InternalAnimalID"] == (long)prev["InternalAnimalID"])
                            {
                                eBreedingEventType prevEventType = (eBreedingEventType)prev["EventType"];
                                int daysBetweenBirths = ((DateTime)dv[x]["DoneDate"] - (DateTime)prev["DoneDate"]).Days;
                                // A second calving less than 2 days after a previous calving of
                                // the same animal adds no new eligibility.
                                if (prevEventType == eBreedingEventType.Birth && daysBetweenBirths < 2) continue;
                            }
                        }
                        SUB_INFO si = new SUB_INFO();
                        si.InternalAnimalID = internalAnimalID;
                        si.Pregnant = 0;

                        // Where eligibility starts. If the animal joined after calving, it starts
                        // in the period after the join period, with a removal in the join period
                        // itself. If the calving came more than VWP days before the first period,
                        // it starts in period 0. Otherwise it starts in the period holding calving
                        // + VWP + scanNoDaysMax. With a VWP of 42, a calving on 1 March makes the
                        // cow eligible in the period containing 22 April.
                        if ((DateTime)dv[x]["JoinDate"] > eventDate)
                        {
                            eventDate = (DateTime)dv[x]["JoinDate"];
                            si.Period = getPeriod(startDates, eventDate, pPeriodLength) + 1;
                            SUB_INFO si2 = new SUB_INFO();
                            si2.Period = getPeriod(startDates, eventDate, pPeriodLength);
                            si2.InternalAnimalID = internalAnimalID;
                            si2.Pregnant = 0;
                            si2.DoneDate = eventDate;
                            eligibleRemovals.Add(si2);
                        }
                        else if (eventDate < startDate.AddDays(-VWP))
                            si.Period = 0;
                        else
                            si.Period = getPeriod(startDates, eventDate.AddDays(VWP + scanNoDaysMax), pPeriodLength);
                        si.DoneDate = eventDate;
                        eligibleAdditions.Add(si);
                        // Every calving also places a removal two periods before the calving's
                        // period.
                        SUB_INFO si22 = new SUB_INFO();
                        si22.Period = getPeriod(startDates, eventDate, pPeriodLength)-2;
                        si22.InternalAnimalID = internalAnimalID;
                        si22.Pregnant = 0;
                        si22.DoneDate = eventDate;
                        eligibleRemovals.Add(si22);
                        break;
                    }
                    case eBreedingEventType.AIService:
                    case eBreedingEventType.BullService:
                    {
                        bool noRow = false;
                        // Cow-only mode skips services of stage-1 animals with no calving seen,
                        // and heifer-only mode skips services of animals that have calved.
                        if (!calvedCows.Contains(internalAnimalID) && pMode == ePregRateMode.CowsOnly && currentBreedingStage == 1)
                            break;
                        if (calvedCows.Contains(internalAnimalID) && pMode == ePregRateMode.HeifersOnly)
                            break;

                        int p = getPeriod(startDates, eventDate, pPeriodLength);
                        // A service within VWP days of calving gets no eligibility entry (noRow).
                        // A service more than VWP + scanNoDaysMax days after calving, or with no
                        // calving seen, adds an eligibility entry in the service's own period.
                        if((eventDate - serviceDate).Days < VWP)
                        {
                            noRow = true;
                        }
                        else if((eventDate - serviceDate).Days > VWP + scanNoDaysMax)
                        {
                            SUB_INFO si4 = new SUB_INFO();
                            si4.Period = p;
                            si4.InternalAnimalID = internalAnimalID;
                            si4.Pregnant = 0;
                            si4.DoneDate = eventDate;
                            eligibleAdditions.Add(si4);
                        }
                        // In cow-only mode, an animal with no calving seen that is served more
                        // than 40 days after joining is also made eligible from the period after
                        // its join period.
                        if (!calvedCows.Contains(internalAnimalID) && pMode == ePregRateMode.CowsOnly)
                        {
                            if ((eventDate - (DateTime)dv[x]["JoinDate"]).TotalDays > 40)
                            {
                                SUB_INFO si5 = new SUB_INFO();
                                si5.Period = getPeriod(startDates, (DateTime)dv[x]["JoinDate"], pPeriodLength)+1;
                                si5.InternalAnimalID = internalAnimalID;
                                si5.Pregnant = 0;
                                si5.DoneDate = (DateTime)dv[x]["JoinDate"];
                                eligibleAdditions.Add(si5);
                            }
                        }
                        // The service's outcome is read from the animal's next event, and
                        // sometimes from the one after. Scans used here are recorded in
                        // scannedEventIDs so the exit pass does not act on them again.
                        SUB_INFO si2 = new SUB_INFO(); //the service
                        si2.Period = p;
                        si2.InternalAnimalID = internalAnimalID;
                        si2.Pregnant = 0;
                        si2.DoneDate = eventDate;
                        //find pregnancy event connected to this service
                        if (x < dv.Count - 1)
                        {
                            DataRowView next = dv[x + 1];
                            if ((long)dv[x]["InternalAnimalID"] == (long)next["InternalAnimalID"])
                            {
                                eBreedingEventType nextEventType = (eBreedingEventType)next["EventType"];
                                if (nextEventType == eBreedingEventType.Scan)
                                {
                                    scannedEventIDs.Add((long)next["BreedingEventID"]);
                                    if ((int)next["PregnancyResult"] == 1)
                                    {
                                        // A positive scan after a service inside the VWP cancels
                                        // the animal's additions made 0 to VWP + scanNoDaysMax
                                        // days before the service, and the service itself is not
                                        // recorded.
                                        if (noRow)
                                        {
                                            for (int y = 0; y < eligibleAdditions.Count; y++)
                                            {
                                                SUB_INFO si3 = (SUB_INFO)eligibleAdditions[y];
                                                if (si3.InternalAnimalID == internalAnimalID)
                                                {
                                                    if ((eventDate - si3.DoneDate).Days >= 0)
                                                    {
                                                        if ((eventDate - si3.DoneDate).Days <= VWP + scanNoDaysMax)
                                                        {
                                                            eligibleAdditions.Remove(eligibleAdditions[y]);
                                                        }
                                                    }
                                                }
                                            }
                                            continue;
                                        }
                                        // The service counts as pregnant unless the event after
                                        // the scan, for the same animal and less than 42 days
                                        // after the scan, is a service, a heat or a negative scan.
                                        // Any of those marks the service open, and such a negative
                                        // scan is also recorded as used.
                                        si2.Pregnant = 2;
                                        if (x < dv.Count - 2)
                                        {
                                            DataRowView next2 = dv[x + 2];
                                            if ((long)dv[x]["InternalAnimalID"] == (long)next2["InternalAnimalID"] &&
                                                ((DateTime)next2["DoneDate"] - (DateTime)next["DoneDate"]).Days < pregOffDaysMax)
                                            {
                                                eBreedingEventType next2EventType = (eBreedingEventType)next2["EventType"];
                                                if (next2EventType == eBreedingEventType.AIService || next2EventType == eBreedingEventType.BullService || next2EventType == eBreedingEventType.Heat)
                                                {
                                                    si2.Pregnant = 1;
                                                }
                                                else if (next2EventType == eBreedingEventType.Scan && (int)next2["PregnancyResult"] == 0)
                                                {
                                                    scannedEventIDs.Add((long)next2["BreedingEventID"]);
                                                    si2.Pregnant = 1;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A negative scan marks the service open unless its notes
                                        // say (Recheck Required), which leaves the outcome
                                        // unknown. A following scan of the same animal is recorded
                                        // as used and sets pregnant if positive.
                                        if (next["Notes"].ToString().IndexOf("(Recheck Required)") < 0)
                                        {
                                            si2.Pregnant = 1; //unknown, to be scanned
                                        }
                                        if (x < dv.Count - 2)
                                        {
                                            DataRowView next2 = dv[x + 2];
                                            if((long)dv[x]["InternalAnimalID"] == (long)next2["InternalAnimalID"] && (eBreedingEventType)next2["EventType"] == eBreedingEventType.Scan)
                                            {
                                                scannedEventIDs.Add((long)next2["BreedingEventID"]);
                                                if ((int)next2["PregnancyResult"] == 1)
                                                {
                                                    si2.Pregnant = 2;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (nextEventType == eBreedingEventType.BullService || nextEventType == eBreedingEventType.AIService || nextEventType == eBreedingEventType.Heat)
                                {
                                    // Another service or heat next means the cow came back on
                                    // heat. A dry-off or calving next counts the service as
                                    // pregnant.
                                    si2.Pregnant = 1; //unknown, scan missing, but cow was already served
                                }
                                else if (nextEventType == eBreedingEventType.DryOff || nextEventType == eBreedingEventType.Birth)
                                {
                                    si2.Pregnant = 2;
                                }
                            }
                        }
                        // One service is kept per animal per period. An earlier open or unknown
                        // service is replaced by a pregnant one; otherwise the service already
                        // kept stands and the new one is dropped.
                        bool found = false;
                        for (int i = 0; i < services.Count; i++)
                        {
                            SUB_INFO si3 = (SUB_INFO)services[i];
                            if (si3.Period == si2.Period && si2.InternalAnimalID == si3.InternalAnimalID)
                            {
                                if ((si3.Pregnant == 1 || si3.Pregnant == 0) && si2.Pregnant == 2)
                                {
                                    services.Remove(services[i]);
                                    break;
                                }
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                            services.Add(si2);
                        break;
                    }
                }
            }

            // Outside cow-only mode, uncalved stage-1 animals with Sex 3, born more than
            // HeiferBreedingAge days before pEndDate, become eligible on the later of reaching
            // that age and joining. This applies only if they are in the herd, or their
            // DateOfMovement is not before that date.
            if (pMode != ePregRateMode.CowsOnly)
            {
                AnimalManager.Herd herd = new AnimalManager.Herd(internalHerdID);
                DataView heifers = new DataView(herd.ListAllHerd().Tables[0]);
                heifers.RowFilter = String.Format("Superceded = 0 and Sex = {0} and DateOfBirth < '{1}'", 3, pEndDate.AddDays(-heiferBreedingAge));
                for (int x = 0; x < heifers.Count; x++)
                {
                    long heiferID = (long)heifers[x]["InternalAnimalID"];
                    if (!calvedCows.Contains(heiferID) && (int)heifers[x]["CurrentBreedingStage"] == 1)
                    {
                        DateTime eligibleDate = ((DateTime)heifers[x]["DateOfBirth"]).AddDays(heiferBreedingAge);
                        if (eligibleDate < (DateTime)heifers[x]["JoinDate"])
                            eligibleDate = (DateTime)heifers[x]["JoinDate"];
                        if ((eAnimalState)heifers[x]["State"] == eAnimalState.Inherd || eligibleDate <= (DateTime)heifers[x]["DateOfMovement"])
                        {
                            SUB_INFO si = new SUB_INFO();
                            si.Period = getPeriod(startDates, eligibleDate, pPeriodLength);
                            si.InternalAnimalID = heiferID;
                            si.Pregnant = 0;
                            si.DoneDate = eligibleDate;
                            eligibleAdditions.Add(si);
                        }
                    }
                }
            }

            AnimalManager.GroupHistory groupHistory = new AnimalManager.GroupHistory();
            groupHistory.InternalHerdID = internalHerdID;
            DataView groupMoves = new DataView(groupHistory.LoadGroupMovements(startDate, pEndDate));
            // Moves into group 998 remove eligibility and mark the animal off-list; moves into 999
            // add eligibility and clear the mark. The mark left by the last move processed decides
            // whether the exit pass skips the animal.
            groupMoves.RowFilter = String.Format("GroupID = {0} or GroupID = {1}", 998, 999);
            for (int x = 0; x < groupMoves.Count; x++)
            {
                SUB_INFO si = new SUB_INFO();
                si.Period = getPeriod(startDates, (DateTime)groupMoves[x]["InDate"], pPeriodLength);
                si.InternalAnimalID = (long)groupMoves[x]["InternalAnimalID"];
                si.Pregnant = 0;
                si.DoneDate = (DateTime)groupMoves[x]["InDate"];
                if ((int)groupMoves[x]["GroupID"] == 998)
                {
                    eligibleRemovals.Add(si);
                    if (!offListCows.Contains(si.InternalAnimalID))
                        offListCows.Add(si.InternalAnimalID);
                }
                else if ((int)groupMoves[x]["GroupID"] == 999)
                {
                    eligibleAdditions.Add(si);
                    if (offListCows.Contains(si.InternalAnimalID))
                        offListCows.Remove(si.InternalAnimalID);
                }
            }

            // Exit pass over the same events: for each event of an animal that is not off-list,
            // work out the period in which it stops being eligible, if any.
            for (int x = 0; x < dv.Count; x++)
            {
                long internalAnimalID = (long)dv[x]["InternalAnimalID"];
                if (offListCows.Contains(internalAnimalID))
                    continue;
                int offPeriod = -1;
                DateTime offDate = new DateTime(0);
                eBreedingEventType eventType = (eBreedingEventType)dv[x]["EventType"];
                // An animal with a DateOfMovement stops being eligible in the period holding that
                // date minus scanNoDaysMin. When a do-not-breed event or positive scan came
                // earlier than the movement, that event's date minus scanNoDaysMin is used
                // instead.
                if (dv[x]["DateOfMovement"] != null && dv[x]["DateOfMovement"].ToString().Trim() != "")
                {
                    offDate = (DateTime)dv[x]["DateOfMovement"];
                    offPeriod = getPeriod(startDates, offDate.AddDays(-scanNoDaysMin), pPeriodLength);
                    if ((eventType == eBreedingEventType.DoNotBreed || (eventType == eBreedingEventType.Scan && (int)dv[x]["PregnancyResult"] == 1)) && offDate > (DateTime)dv[x]["DoneDate"])
                    {
                        offDate = (DateTime)dv[x]["DoneDate"];
                        offPeriod = getPeriod(startDates, ((DateTime)dv[x]["DoneDate"]).AddDays(-scanNoDaysMin), pPeriodLength);
                    }
                }
                else
                {
                    // For animals without a DateOfMovement, a do-not-breed ends eligibility in the
                    // period holding its date minus 21 days, and a dry-off in the period before
                    // the dry-off's own period.
                    offDate = (DateTime)dv[x]["DoneDate"];
                    if (eventType == eBreedingEventType.DoNotBreed)
                    {
                        offPeriod = getPeriod(startDates, offDate.AddDays(-returnNoDaysMax), pPeriodLength);
                    }
                    else if (eventType == eBreedingEventType.DryOff)
                    {
                        offPeriod = getPeriod(startDates, offDate, pPeriodLength) - 1;
                    }
                    else
                    {
                        // An abortion, or a negative scan without a recheck note that no service
                        // has claimed, makes the animal eligible again from the next period and
                        // adds no removal.
                        if (eventType == eBreedingEventType.Abortion ||
                            (eventType == eBreedingEventType.Scan && (int)dv[x]["PregnancyResult"] == 0 && dv[x]["Notes"].ToString().IndexOf("(Recheck Required)") < 0))
                        {
                            if (scannedEventIDs.Contains((long)dv[x]["BreedingEventID"]))
                                continue;
                            SUB_INFO si = new SUB_INFO();
                            si.Period = getPeriod(startDates, offDate, pPeriodLength) + 1;
                            si.InternalAnimalID = internalAnimalID;
                            si.Pregnant = 0;
                            si.DoneDate = offDate;
                            eligibleAdditions.Add(si);
                            continue;
                        }
                        // A positive scan not tied to a service removes the animal one period
                        // before the period holding the scan date minus scanNoDaysMin.
                        if (eventType == eBreedingEventType.Scan && (int)dv[x]["PregnancyResult"] == 1 && !scannedEventIDs.Contains((long)dv[x]["BreedingEventID"]))
                        {
                            offPeriod = getPeriod(startDates, offDate.AddDays(-scanNoDaysMin), pPeriodLength);
                            offPeriod--;
                        }
                    }
                }
                // When there is an exit period, the animal's additions from 0 to VWP days before
                // the exit date are cancelled and a removal is recorded.
                if (offPeriod > -1)
                {
                    for (int y = 0; y < eligibleAdditions.Count; y++)
                    {
                        SUB_INFO si = (SUB_INFO)eligibleAdditions[y];
                        if (si.InternalAnimalID == internalAnimalID)
                        {
                            if ((offDate - si.DoneDate).Days >= 0)
                            {
                                if ((offDate - si.DoneDate).Days <= VWP)
                                {
                                    eligibleAdditions.Remove(eligibleAdditions[y]);
                                }
                            }
                        }
                    }
                    SUB_INFO si2 = new SUB_INFO();
                    si2.Period = offPeriod;
                    si2.InternalAnimalID = internalAnimalID;
                    si2.Pregnant = 0;
                    si2.DoneDate = offDate;
                    eligibleRemovals.Add(si2);
                }
            }

            ArrayList eligibleCows = new ArrayList();
            // Tally pass per period. Additions raise numEligible and extend the running
            // eligibleCows list. Services count as served only for cows currently eligible. A
            // pregnant service removes the cow, and an unknown service younger than PPSD days
            // takes her out of this period's count.
            for (int x = 0; x < dt.Rows.Count; x++)
            {
                ArrayList toAdd = new ArrayList();
                ArrayList toRemove = new ArrayList();
                decimal numEligible = 0;
                decimal numServed = 0;
                decimal numPregnant = 0;
                for (int y = 0; y < eligibleAdditions.Count; y++)
                {
                    SUB_INFO si = (SUB_INFO)eligibleAdditions[y];
                    if (si.Period == x)
                    {
                        toAdd.Add(si.InternalAnimalID);
                        eligibleCows.Add(si.InternalAnimalID);
                        numEligible++;
                    }
                }
                for (int y = 0; y < services.Count; y++)
                {
                    SUB_INFO si = (SUB_INFO)services[y];
                    if (si.Period == x)
                    {
                        if (eligibleCows.Contains(si.InternalAnimalID))
                            numServed++;
                        if (si.Pregnant == 2)
                        {
                            numPregnant++;
                            toRemove.Add(si.InternalAnimalID);
                            eligibleCows.Remove(si.InternalAnimalID);
                        }
                        else if (si.DoneDate.AddDays(PPSD) >= DateTime.Now && si.Pregnant == 0)
                        {
                            numEligible--;
                            toRemove.Add(si.InternalAnimalID);
                        }
                    }
                }
                // Removals scheduled for this period lower the count and go on the period's remove
                // list.
                for (int y = 0; y < eligibleRemovals.Count; y++)
                {
                    SUB_INFO si = (SUB_INFO)eligibleRemovals[y];
                    if (si.Period == x)
                    {
                        numEligible--;
                        toRemove.Add(si.InternalAnimalID);
                    }
                }
                // These are the tally figures. For every row after the first, ServiceEligible is
                // later replaced by the length of the rolling list.
                dt.Rows[x]["ServiceEligible"] = numEligible;
                dt.Rows[x]["Served"] = numServed;
                dt.Rows[x]["Pregnant"] = numPregnant;
                // The add and remove lists are stored as comma-separated animal ids for the
                // rolling pass below.
                for (int y = 0; y < toAdd.Count; y++)
                {
                    if (y > 0) dt.Rows[x]["ToAddList"] += ",";
                    dt.Rows[x]["ToAddList"] += toAdd[y].ToString();
                }
                for (int y = 0; y < toRemove.Count; y++)
                {
                    if (y > 0) dt.Rows[x]["ToRemoveList"] += ",";
                    dt.Rows[x]["ToRemoveList"] += toRemove[y].ToString();
                }
                // Running totals kept in the last row of dt; the copy of this row in newDT has its
                // figures replaced at the end.
                dt.Rows[dt.Rows.Count - 1]["Served"] = (decimal)dt.Rows[dt.Rows.Count - 1]["Served"] + numServed;
                dt.Rows[dt.Rows.Count - 1]["Pregnant"] = (decimal)dt.Rows[dt.Rows.Count - 1]["Pregnant"] + numPregnant;
            }

            // Rolling pass over all rows except Total. A period's eligible list is the previous
            // period's list plus this period's additions, minus the previous period's removals, so
            // a cow removed in a period still counts in it and leaves in the next. ServiceEligible
            // is then replaced by the list's length. Row 0 keeps its count from the tally pass.
            for (int x = 0; x < dt.Rows.Count - 1; x++)
            {
                if (x > 0)
                {
                    char[] delimiterChars = { ',' };
                    string[] delimitedlastInListServiceEligible = dt.Rows[x - 1]["ServiceEligibleList"].ToString().Trim().Split(delimiterChars);
                    string[] delimitedCurrentAdditions = dt.Rows[x]["ToAddList"].ToString().Trim().Split(delimiterChars);
                    string[] delimitedLastRemovals = dt.Rows[x - 1]["ToRemoveList"].ToString().Trim().Split(delimiterChars);
                    ArrayList currentServiceEligibleList = new ArrayList();
                    for (int y = 0; y < delimitedlastInListServiceEligible.Length; y++)
                    {
                        currentServiceEligibleList.Add(delimitedlastInListServiceEligible[y]);
                    }
                    for (int y = 0; y < delimitedCurrentAdditions.Length; y++)
                    {
                        if (!currentServiceEligibleList.Contains(delimitedCurrentAdditions[y]) && delimitedCurrentAdditions[y] != "")
                        {
                            currentServiceEligibleList.Add(delimitedCurrentAdditions[y]);
                        }
                    }
                    for (int y = 0; y < delimitedLastRemovals.Length; y++)
                    {
                        if (currentServiceEligibleList.Contains(delimitedLastRemovals[y]))
                        {
                            currentServiceEligibleList.Remove(delimitedLastRemovals[y]);
                        }
                    }

                    for (int y = 0; y < currentServiceEligibleList.Count; y++)
                    {
                        if (y > 0) dt.Rows[x]["ServiceEligibleList"] += ",";
                        dt.Rows[x]["ServiceEligibleList"] += currentServiceEligibleList[y].ToString();
                    }
                    dt.Rows[x]["ServiceEligible"] = currentServiceEligibleList.Count;

                        // Rates per period: 40 eligible, 20 served and 8 pregnant give
                        // ServedPercent 50, PregnantPercent 20, ConceptionRate 40 and
                        // PregnancyRate 50 × 40 / 100 = 20. The pregnancy rate is taken from the
                        // unrounded figures; all four are then rounded half to even, so 12.5
                        // becomes 12.
                        if ((decimal)dt.Rows[x]["ServiceEligible"] > decimal.Zero)
                    {
                        dt.Rows[x]["ServedPercent"] = (new decimal(FIRST_DIM_THRESHOLD) * (decimal)dt.Rows[x]["Served"] / (decimal)dt.Rows[x]["ServiceEligible"]);
                        dt.Rows[x]["PregnantPercent"] = (new decimal(FIRST_DIM_THRESHOLD) * (decimal)dt.Rows[x]["Pregnant"] / (decimal)dt.Rows[x]["ServiceEligible"]);                                    
                    }
                    if ((decimal)dt.Rows[x]["Served"] > decimal.Zero)
                    {
                        dt.Rows[x]["ConceptionRate"] = (new decimal(FIRST_DIM_THRESHOLD) * (decimal)dt.Rows[x]["Pregnant"] / (decimal)dt.Rows[x]["Served"]);
                    }
                    dt.Rows[x]["PregnancyRate"] = ((decimal)dt.Rows[x]["ServedPercent"]) * ((decimal)dt.Rows[x]["ConceptionRate"]) / new decimal(FIRST_DIM_THRESHOLD);
                    dt.Rows[x]["PregnancyRate"] = Math.Round((decimal)dt.Rows[x]["PregnancyRate"], MidpointRounding.ToEven);
                    dt.Rows[x]["ServedPercent"] = Math.Round((decimal)dt.Rows[x]["ServedPercent"], MidpointRounding.ToEven);
                    dt.Rows[x]["PregnantPercent"] = Math.Round((decimal)dt.Rows[x]["PregnantPercent"], MidpointRounding.ToEven);
                    dt.Rows[x]["ConceptionRate"] = Math.Round((decimal)dt.Rows[x]["ConceptionRate"], MidpointRounding.ToEven);
                    // Periods starting on or after pStartDate also add to dt's Total row.
                    if (DateTime.Parse(dt.Rows[x]["Period"].ToString().Trim()) >= pStartDate)
                    {
                        dt.Rows[dt.Rows.Count - 1]["ServiceEligible"] = (decimal)dt.Rows[dt.Rows.Count - 1]["ServiceEligible"] + (decimal)dt.Rows[x]["ServiceEligible"];
                        dt.Rows[dt.Rows.Count - 1]["Served"] = (decimal)dt.Rows[dt.Rows.Count - 1]["Served"] + (decimal)dt.Rows[x]["Served"];
                        dt.Rows[dt.Rows.Count - 1]["Pregnant"] = (decimal)dt.Rows[dt.Rows.Count - 1]["Pregnant"] + (decimal)dt.Rows[x]["Pregnant"];
                    }
                }
            }

            // Copies the rows from the period holding pStartDate through the Total row into newDT,
            // dropping the earlier history periods.
            for (int x = getPeriod(startDates, pStartDate, pPeriodLength); x < dt.Rows.Count; x++)
            {
                DataRow dr2 = newDT.NewRow();
                for (int col = 0; col < dt.Columns.Count; col++)
                {
                    dr2[col] = dt.Rows[x][col];
                }
                newDT.Rows.Add(dr2);
            }
            decimal eligible = 0, served = 0, pregnant = 0;
            for (int x = 0; x < newDT.Rows.Count - 1; x++)
            {
                try
                {
                    DataRow localDr = newDT.Rows[x];
                    // The Total sums only periods that started more than PPSD + pPeriodLength days
                    // ago: with ScanDays of 35 and 21-day periods, periods starting in the last 56
                    // days are left out.
                    if (DateTime.Parse(localDr["Period"].ToString().Trim()) < DateTime.Now.AddDays(-(PPSD + pPeriodLength)))
                    {
                        eligible += (decimal)localDr["ServiceEligible"];
                        served += (decimal)localDr["Served"];
                        pregnant += (decimal)localDr["Pregnant"];
                    }
                }
                catch(Exception e)
                {
                    ErrorLog el = new ErrorLog(e, newDT.Rows[x]["Period"].ToString());
                }
            }

            // The copied Total row is overwritten with the sums of the periods that passed the age
            // test.
            newDT.Rows[newDT.Rows.Count - 1]["ServiceEligible"] = eligible;
            newDT.Rows[newDT.Rows.Count - 1]["Served"] = served;
            newDT.Rows[newDT.Rows.Count - 1]["Pregnant"] = pregnant;

            // Total rates are computed from the summed figures in the same way as each period's,
            // then rounded half to even.
            if(eligible > decimal.Zero)
            {
                newDT.Rows[newDT.Rows.Count - 1]["ServedPercent"] = (new decimal(FIRST_DIM_THRESHOLD) * (decimal)newDT.Rows[newDT.Rows.Count - 1]["Served"] / eligible);
                newDT.Rows[newDT.Rows.Count - 1]["PregnantPercent"] = (new decimal(FIRST_DIM_THRESHOLD) * (decimal)newDT.Rows[newDT.Rows.Count - 1]["Pregnant"] / eligible);
            }
            if ((decimal)newDT.Rows[newDT.Rows.Count - 1]["Served"] > decimal.Zero)
            {
                newDT.Rows[newDT.Rows.Count - 1]["ConceptionRate"] = (new decimal(FIRST_DIM_THRESHOLD) * (decimal)newDT.Rows[newDT.Rows.Count - 1]["Pregnant"] / (decimal)newDT.Rows[newDT.Rows.Count - 1]["Served"]);
            }
            newDT.Rows[newDT.Rows.Count - 1]["PregnancyRate"] = ((decimal)newDT.Rows[newDT.Rows.Count - 1]["ServedPercent"]) * ((decimal)newDT.Rows[newDT.Rows.Count - 1]["ConceptionRate"]) / new decimal(FIRST_DIM_THRESHOLD);
            newDT.Rows[newDT.Rows.Count - 1]["PregnancyRate"] = Math.Round((decimal)newDT.Rows[newDT.Rows.Count - 1]["PregnancyRate"], MidpointRounding.ToEven);
            newDT.Rows[newDT.Rows.Count - 1]["ServedPercent"] = Math.Round((decimal)newDT.Rows[newDT.Rows.Count - 1]["ServedPercent"], MidpointRounding.ToEven);
            newDT.Rows[newDT.Rows.Count - 1]["PregnantPercent"] = Math.Round((decimal)newDT.Rows[newDT.Rows.Count - 1]["PregnantPercent"], MidpointRounding.ToEven);
            newDT.Rows[newDT.Rows.Count - 1]["ConceptionRate"] = Math.Round((decimal)newDT.Rows[newDT.Rows.Count - 1]["ConceptionRate"], MidpointRounding.ToEven);

            return newDT;
        }

        /// <summary>
        /// Reconstructs monthly milking and dry cow numbers by starting from today's counts and
        /// working backwards. Each month row records deltas: how the counts change when stepping
        /// from that month back to the one before it. The deltas come from each animal's latest
        /// dry-off and latest calving, its exit, and its join. The final loop walks the rows from
        /// the last month to the first, writing the current counts and then applying that row's
        /// deltas for the month before.
        /// </summary>
        public DataTable MilkMonthlyProfile(DateTime pStartDate, DateTime pEndDate)
        {
            ArrayList joinedCows = new ArrayList();
            ArrayList exitedCows = new ArrayList();
            // realStart is the first of pStartDate's month, parsed from a day/month/year string.
            DateTime realStart = DateTime.Parse(string.Format("1/{0}/{1}", pStartDate.Month, pStartDate.Year));
            BreedingEventList bel = new BreedingEventList();
            DataTable herdInfo = bel.FastListHerdBreedingInfo(internalHerdID);
            DataView dryView = new DataView(herdInfo);
            // Today's dry count is animals in BreedingState 5 or not milking; the milking count is
            // animals milking and not in state 5. Heifers and breeding stage -1 are left out of
            // both.
            dryView.RowFilter = string.Format("BreedingState = '{0}' OR (IsMilking = 0  and BreedingStageText <> '-1'  and BreedingStageText <> 'Heifer') ", 5);
            DataView milkingView = new DataView(herdInfo);
            milkingView.RowFilter = string.Format("BreedingStageText <> 'Heifer' and IsMilking = 1 and  BreedingStageText <> '-1' and BreedingState <> '{0}'", 5);
            int dry = dryView.Count;
            int milking = milkingView.Count;
            DataTable events = new BreedingEventList().ListAllHerdBreedingEventsIncMoves(internalHerdID, realStart, pEndDate);

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Period");
            dt.Columns.Add(dc);
            DataColumn[] pk = { dc };
            dt.PrimaryKey = pk;
            dc = new DataColumn("Dry", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Milking", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Total", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("MilkDelta", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("DryDelta", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("DryMovedOff", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("MilkMovedOff", typeof(int));
            dt.Columns.Add(dc);

            DateTime monthStart = realStart;
            DateTime monthEnd = pEndDate;
            // Rows run from the first of pStartDate's month through the month after pEndDate, each
            // keyed by the short date string of the month's first day. The lookups below rebuild
            // the same string, so formatting and parsing must use the same culture.
            while (monthStart <= pEndDate.AddMonths(1))
            {
                monthEnd = monthStart.AddMonths(1);
                DataRow dr = dt.NewRow();
                dr["Period"] = monthStart.ToShortDateString();
                for (int y = 1; y < dt.Columns.Count; y++) dr[y] = 0;
                dt.Rows.Add(dr);
                monthStart = monthEnd;
            }

            if (groupFilter != "") setGroupMembership(ref events);
            DataView dv = new DataView(events);
            string rowFilter = string.Format("EventType = {0} or EventType = {1}", (int)eBreedingEventType.Birth, (int)eBreedingEventType.DryOff);
            if (groupFilter != "")
            {
                rowFilter += " AND " + groupFilter;
            }
            dv.RowFilter = rowFilter;
            // Newest event first per animal, so the first dry-off and the first calving met are
            // the animal's latest ones.
            dv.Sort = "InternalAnimalID,DoneDate Desc";

            bool dried = false;
            bool calved = false;
            for (int x = 0; x < dv.Count; x++)
            {
                int lact = (int)dv[x]["CurrentBreedingStage"];
                eBreedingEventType eventType = (eBreedingEventType)dv[x]["EventType"];
                long internalAnimalID = (long)dv[x]["InternalAnimalID"];
                DateTime eventDate = (DateTime)dv[x]["DoneDate"];
                DateTime month = DateTime.Parse(string.Format("1/{0}/{1}", eventDate.Month, eventDate.Year));
                // Each event's row is found by the same first-of-month key; a missing month is
                // logged.
                DataRow dr = dt.Rows.Find(month.ToShortDateString());
                if (dr == null)
                {
                    ErrorLog el = new ErrorLog(new Exception(), "Bad row " + dv[x]["LifecycleEventID"]);
                }
                // Before a dry-off the cow was milking, so stepping back past its month adds one
                // milking cow and takes away one dry cow. Only the latest dry-off of each animal
                // is applied.
                if (eventType == eBreedingEventType.DryOff)
                {
                    if (!dried)
                    {
                        dr["MilkDelta"] = (int)dr["MilkDelta"] + 1;
                        dr["DryDelta"] = (int)dr["DryDelta"] - 1;
                    }
                    dried = true;
                }
                else if (eventType == eBreedingEventType.Birth)
                {
                    // Before a calving the cow was not milking. She counts as dry before it only
                    // if she is past stage 2 or a later dry-off was already seen. Only the latest
                    // calving of each animal is applied.
                    if (!calved)
                    {
                        if (lact > 2 || dried)
                            dr["DryDelta"] = (int)dr["DryDelta"] + 1;
                        dr["MilkDelta"] = (int)dr["MilkDelta"] - 1;
                    }
                    calved = true;
                }
                else
                {
                    ErrorLog el = new ErrorLog(new Exception(), "Unrecognised type " + eventType);
                }

                // The first row of an animal with a real DateOfMovement (not blank, DateTime(0) or
                // 1 January 1900) also handles its exit; exitedCows makes this happen once per
                // animal.
                if (dv[x]["DateOfMovement"].ToString().Trim() != "" && (DateTime)dv[x]["DateOfMovement"] != new DateTime(0) &&
                    (DateTime)dv[x]["DateOfMovement"] != DateTime.Parse("01/01/1900") && !exitedCows.Contains(internalAnimalID))
                {
                    try
                    {
                        exitedCows.Add(internalAnimalID);
                        DateTime exitDate = (DateTime)dv[x]["DateOfMovement"];
                        // If the exit's month number differs from the event's, the animal is added
                        // back, at the exit month, to the count it left from: milking after a
                        // calving, dry after a dry-off. If the month is the same, the event's own
                        // deltas are undone instead.
                        if (exitDate.Month != eventDate.Month)
                        {
                            month = DateTime.Parse(string.Format("1/{0}/{1}", exitDate.Month, exitDate.Year));
                            dr = dt.Rows.Find(month.ToShortDateString());
                            if (dr == null)
                            {
                                ErrorLog el = new ErrorLog(new Exception(), "Bad exit row " + dv[x]["FreezeBrand"] + ":" + exitDate.ToShortDateString());
                            }
                            if (eventType == eBreedingEventType.Birth)
                            {
                                dr["MilkDelta"] = (int)dr["MilkDelta"] + 1;
                                dr["MilkMovedOff"] = (int)dr["MilkMovedOff"] + 1;
                            }
                            else if (eventType == eBreedingEventType.DryOff)
                            {
                                dr["DryDelta"] = (int)dr["DryDelta"] + 1;
                                dr["DryMovedOff"] = (int)dr["DryMovedOff"] + 1;
                            }
                        }
                        else if (eventType == eBreedingEventType.DryOff)
                        {
                            dr["MilkDelta"] = (int)dr["MilkDelta"] - 1;
                            dr["DryDelta"] = (int)dr["DryDelta"] + 1;
                        }
                        else if (eventType == eBreedingEventType.Birth)
                        {
                            if (lact > 2 || dried)
                                dr["DryDelta"] = (int)dr["DryDelta"] - 1;
                            dr["MilkDelta"] = (int)dr["MilkDelta"] + 1;
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorLog el = new ErrorLog(e, "Bad exit date for " + internalAnimalID);
                    }
                }

                // After an animal's last and oldest row, the flags reset. If the animal joined on
                // or after pStartDate, it is taken out of the counts from its join month backwards
                // according to that oldest event: out of milking for a dry-off, and out of dry for
                // a calving past stage 2.
                if (x + 1 == dv.Count || internalAnimalID != (long)dv[x + 1]["InternalAnimalID"])
                {
                    DateTime joinDate = (DateTime)dv[x]["JoinDate"];
                    calved = false;
                    dried = false;
                    if (joinDate >= pStartDate)
                    {
                        joinedCows.Add(internalAnimalID);
                        month = DateTime.Parse(string.Format("1/{0}/{1}", joinDate.Month, joinDate.Year));
                        dr = dt.Rows.Find(month.ToShortDateString());
                        if (dr == null)
                        {
                            ErrorLog el = new ErrorLog(new Exception(), "Bad exit row " + dv[x]["FreezeBrand"] + ":" + joinDate.ToShortDateString());
                        }
                        if (eventType == eBreedingEventType.DryOff)
                            dr["MilkDelta"] = (int)dr["MilkDelta"] - 1;
                        if (eventType == eBreedingEventType.Birth && lact > 2)
                            dr["DryDelta"] = (int)dr["DryDelta"] - 1;
                    }
                }
            }

            // Joins and exits in the range not already handled through events are taken from the
            // current herd list: dried-off animals adjust the dry count, and animals past stage 1
            // adjust the milking count.
            AnimalManager.Herd herd = new AnimalManager.Herd(internalHerdID);
            DataTable animals = herd.ListHerd().Tables[0];
            DataView joinedView = new DataView(animals);
            joinedView.RowFilter = string.Format("JoinDate >= '{0}' and JoinDate <= '{1}'", pStartDate.ToShortDateString(), pEndDate.ToShortDateString());
            for (int x = 0; x < joinedView.Count; x++)
            {
                long internalAnimalID = (long)joinedView[x]["InternalAnimalID"];
                DateTime joinDate = (DateTime)joinedView[x]["JoinDate"];
                if (!joinedCows.Contains(internalAnimalID))
                {
                    joinedCows.Add(internalAnimalID);
                    DateTime month = DateTime.Parse(string.Format("1/{0}/{1}", joinDate.Month, joinDate.Year));
                    DataRow dr = dt.Rows.Find(month.ToShortDateString());
                    if (dr != null)
                    {
                        if ((AnimalManager.eAnimalBreedingState)joinedView[x]["BreedingState"] == AnimalManager.eAnimalBreedingState.DriedOff)
                            dr["DryDelta"] = (int)dr["DryDelta"] - 1;
                        if ((int)joinedView[x]["CurrentBreedingStage"] > 1)
                            dr["MilkDelta"] = (int)dr["MilkDelta"] - 1;
                    }
                }
            }

            DataView exitedView = new DataView(animals);
            exitedView.RowFilter = string.Format("DateOfMovement >= '{0}' and DateOfMovement < '{1}'", pStartDate.ToShortDateString(), pEndDate.ToShortDateString());
            for (int x = 0; x < exitedView.Count; x++)
            {
                long internalAnimalID = (long)exitedView[x]["InternalAnimalID"];
                DateTime exitDate = (DateTime)exitedView[x]["DateOfMovement"];
                if (!exitedCows.Contains(internalAnimalID))
                {
                    exitedCows.Add(internalAnimalID);
                    DateTime month = DateTime.Parse(string.Format("1/{0}/{1}", exitDate.Month, exitDate.Year));
                    DataRow dr = dt.Rows.Find(month.ToShortDateString());
                    if (dr != null)
                    {
                        if ((AnimalManager.eAnimalBreedingState)exitedView[x]["BreedingState"] == AnimalManager.eAnimalBreedingState.DriedOff)
                        {
                            dr["DryDelta"] = (int)dr["DryDelta"] - 1;
                            dr["DryMovedOff"] = (int)dr["DryMovedOff"] + 1;
                        }
                        if ((int)exitedView[x]["CurrentBreedingStage"] > 1)
                        {
                            dr["MilkDelta"] = (int)dr["MilkDelta"] - 1;
                            dr["MilkMovedOff"] = (int)dr["MilkMovedOff"] + 1;
                        }
                    }
                }
            }

            // Back-fill from the last month: with current milking 100 and dry 20, and last-month
            // deltas of MilkDelta -3 and DryDelta +3, the last month shows 100 and 20 and the
            // month before shows 97 and 23.
            for (int x = dt.Rows.Count - 1; x >= 0; x--)
            {
                dt.Rows[x]["Dry"] = dry;
                dt.Rows[x]["Milking"] = milking;
                dt.Rows[x]["Total"] = dry + milking;
                milking += (int)dt.Rows[x]["MilkDelta"];
                dry += (int)dt.Rows[x]["DryDelta"];
            }
            return dt;
        }

        /// <summary>
        /// Runs KiwiAnalysisReport over weekly periods capped at twelve weeks, with pStartDate as
        /// both the planned mating and planned calving start and pHeifersOnly set, so stage-1
        /// animals stay in the event view. It returns only the weekly table and the included cow
        /// count.
        /// </summary>
        public DataTable WeeklyInCalfRate(DateTime pStartDate, DateTime pEndDate, out int pTotalCowsIncluded)
        {
            string calvingDateRange, matingDateRange, sixWeekInCalf, emptyRate;
            int firstCalvers, heifers, heiferThreeWeekCalved, threeWeekCalved, heiferSixWeekCalved, sixWeekCalved, nineWeekCalved;
            int threeWeekSubmission, threeWeekHeiferSubmission, threeWeekMatureSubmission, rollingNRR, conceptionRate, prematingHeats, sixWeekEmpty, weekEmptyRate;
            DateTime actualMatingStart;
            DataTable nrrTable;
            return KiwiAnalysisReport(pStartDate, pEndDate, true, out pTotalCowsIncluded, out firstCalvers, out heifers,
                out calvingDateRange, out matingDateRange, out sixWeekInCalf, out emptyRate,
                out heiferThreeWeekCalved, out threeWeekCalved, out heiferSixWeekCalved, out sixWeekCalved, out nineWeekCalved,
                out threeWeekSubmission, out threeWeekHeiferSubmission, out threeWeekMatureSubmission, out rollingNRR, out conceptionRate,
                out prematingHeats, out sixWeekEmpty, out nrrTable, out actualMatingStart, out weekEmptyRate, pStartDate, pStartDate, true);
        }

        /// <summary>
        /// Counts cows on the herd list at pStartDate born more than 12 months earlier, within the
        /// group filter, by breeding stage: 2 first calvers, 1 heifers, 3 second calvers, above 9
        /// nine-plus, and every other stage Ma. Heifers are counted only when pIncHeifers is true,
        /// and when the total is recounted they are always subtracted from it. The total is
        /// recounted only while totalCowsIncluded is 0, so a preset or earlier value wins.
        /// </summary>
        void setTotals(DateTime pStartDate, bool pIncHeifers)
        {
            AnimalManager.Herd herd = new AnimalManager.Herd(internalHerdID);
            DataTable ani = herd.ListCowsOnBcm(pStartDate);
            if (groupFilter != "") setGroupMembership(ref ani);
            DataView dv = new DataView(ani);
            string rowFilter = String.Format("(DateOfBirth < '{0}') ", pStartDate.AddMonths(-12).ToShortDateString());
            if (groupFilter != "")
            {
                rowFilter += " AND " + groupFilter;
            }
            dv.RowFilter = rowFilter;
            firstCalversIncluded = 0;
            heifersIncluded = 0;
            secondCalversIncluded = 0;
            ninePlusCalversIncluded = 0;
            maCalversIncluded = 0;
            bool countTotal = totalCowsIncluded == 0;
            if (countTotal)
                totalCowsIncluded = dv.Count;
            for (int x = 0; x < dv.Count; x++)
            {
                if ((int)dv[x]["CurrentBreedingStage"] == 2)
                    firstCalversIncluded++;
                else if ((int)dv[x]["CurrentBreedingStage"] == 1)
                {
                    if (pIncHeifers)
                        heifersIncluded++;
                    if (countTotal)
                        totalCowsIncluded--;
                }
                else if ((int)dv[x]["CurrentBreedingStage"] == 3)
                    secondCalversIncluded++;
                else if ((int)dv[x]["CurrentBreedingStage"] > 9)
                    ninePlusCalversIncluded++;
                else
                    maCalversIncluded++;
            }
        }

        /// <summary>
        /// Seasonal mating and calving report by week, with weeks aligned to pPlannedMatingStart.
        /// Each week holds services, cumulative submission by lactation class against targets,
        /// return rate, pregnancies with cumulative percent in calf, and calvings. Services,
        /// including heats, are collected per animal with an outcome and return flags taken from
        /// the next event. A week-by-week pass then accumulates them and fills the summary outputs
        /// at fixed offsets from the first mating week and the planned calving week: 3-week
        /// submission, 3, 6 and 9-week calving rates, 6-week in-calf, the empty rate, the
        /// non-return table and the rolling NRR. setTotals supplies the denominators, so
        /// pTotalCowsIncluded comes from the herd list rather than from events.
        /// </summary>
        public DataTable KiwiAnalysisReport(DateTime pStartDate, DateTime pEndDate, bool pBreakAt12, out int pTotalCowsIncluded, out int pFirstCalversIncluded, out int pHeifersIncluded, out string pCalvingDateRange, out string pMatingDateRange, out string pSixWeekInCalf, out string pEmptyRate, out int pHeiferThreeWeekCalved, out int pThreeWeekCalved, out int pHeiferSixWeekCalved, out int pSixWeekCalved, out int pNineWeekCalved, out int pThreeWeekSubmission, out int pThreeWeekHeiferSubmission, out int pThreeWeekMatureSubmission, out int pRollingNRR, out int pConceptionRate, out int pPrematingHeats, out int pSixWeekEmpty, out DataTable pNrrTable, out DateTime pActualMatingStart, out int pWeekEmptyRate, DateTime pPlannedMatingStart, DateTime pPlannedCalvingStart, bool pHeifersOnly)
        {
            int scanLookAheadDays = 90;
            DateTime firstCalving = new DateTime(0);
            DateTime lastCalving = new DateTime(0);
            DateTime firstMating = new DateTime(0);
            DateTime lastMating = new DateTime(0);
            pActualMatingStart = new DateTime(0);
            BreedingEventList bel = new BreedingEventList();
            // Events are read to 90 days past pEndDate, so scans after late services are loaded,
            // but never past 11 months after the planned calving start.
            DateTime eventsEnd = pEndDate.AddDays(scanLookAheadDays);
            if (eventsEnd > pPlannedCalvingStart.AddMonths(11))
                eventsEnd = pPlannedCalvingStart.AddMonths(11);
            DataTable events = bel.ListAllHerdBreedingEventsIncMoves(internalHerdID, pStartDate, eventsEnd);
            if (groupFilter != "") setGroupMembership(ref events);
            ArrayList includedCows = new ArrayList();
            ArrayList matureCows = new ArrayList();
            ArrayList heiferCows = new ArrayList();
            ArrayList firstCalverCows = new ArrayList();
            pCalvingDateRange = "";
            pMatingDateRange = "";
            pEmptyRate = "";
            pWeekEmptyRate = 0;
            pSixWeekInCalf = "";
            pSixWeekEmpty = 0;
            pSixWeekCalved = 0;
            pHeiferSixWeekCalved = 0;
            pNineWeekCalved = 0;
            pHeiferThreeWeekCalved = 0;
            pThreeWeekCalved = 0;
            pThreeWeekHeiferSubmission = 0;
            pThreeWeekMatureSubmission = 0;
            pPrematingHeats = 0;
            pThreeWeekSubmission = 0;
            pRollingNRR = 0;
            pConceptionRate = 0;
            pTotalCowsIncluded = 0;
            pFirstCalversIncluded = 0;
            pHeifersIncluded = 0;

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Period");
            dt.Columns.Add(dc);
            dc = new DataColumn("Served", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("ServedOnce", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("ServedOnceInPeriod", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("ReturnRate", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("PercentInCalf", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("TotalInCalf", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("TotalCalved", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("TotalHeiferCalved", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("InCalf", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("KiwiSubmissionRate", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("KiwiSubmissionRateFirst", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("KiwiSubmissionRateSecond", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("KiwiSubmissionRateMa", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("KiwiSubmissionRateNine", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("KiwiSubmissionRateTarget", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("FirstCalverServed", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("SecondCalverServed", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("MaCalverServed", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("NineCalverServed", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Target", typeof(int));
            dt.Columns.Add(dc);

            DateTime periodStart = pStartDate;
            ArrayList weekStarts = new ArrayList();
            ArrayList services = new ArrayList();
            ArrayList servedCows = new ArrayList();
            ArrayList servedMature = new ArrayList();
            ArrayList servedFirst = new ArrayList();
            ArrayList servedSecond = new ArrayList();
            ArrayList servedNine = new ArrayList();
            ArrayList servedMa = new ArrayList();
            ArrayList prematingHeatCows = new ArrayList();

            // The non-return table has fixed rows, and the services pass addresses them by index:
            // 0 All Cows, 1 first calvers, 2 second calvers, 3 Mixed Age, 4 ninth-plus.
            pNrrTable = new DataTable();
            dc = new DataColumn("Group");
            pNrrTable.Columns.Add(dc);
            dc = new DataColumn("Eligible", typeof(int));
            dc.DefaultValue = 0;
            pNrrTable.Columns.Add(dc);
            dc = new DataColumn("Returns", typeof(int));
            dc.DefaultValue = 0;
            pNrrTable.Columns.Add(dc);
            dc = new DataColumn("NonReturns", typeof(int));
            dc.DefaultValue = 0;
            pNrrTable.Columns.Add(dc);
            dc = new DataColumn("NRR", typeof(int));
            dc.DefaultValue = 0;
            pNrrTable.Columns.Add(dc);
            DataRow nrrRow = pNrrTable.NewRow();
            nrrRow["Group"] = "All Cows";
            pNrrTable.Rows.Add(nrrRow);
            nrrRow = pNrrTable.NewRow();
            nrrRow["Group"] = "1st Calvers";
            pNrrTable.Rows.Add(nrrRow);
            nrrRow = pNrrTable.NewRow();
            nrrRow["Group"] = "2nd Calvers";
            pNrrTable.Rows.Add(nrrRow);
            nrrRow = pNrrTable.NewRow();
            nrrRow["Group"] = "Mixed Age";
            pNrrTable.Rows.Add(nrrRow);
            nrrRow = pNrrTable.NewRow();
            nrrRow["Group"] = "9th+ Calver";
            pNrrTable.Rows.Add(nrrRow);

            int week = 0;
            // Moves periodStart back a day at a time until it is a whole number of weeks before
            // pPlannedMatingStart, so week boundaries fall on the mating start weekday. A start
            // four days before the mating start goes back three more days.
            while ((pPlannedMatingStart - periodStart).Days % 7 != 0)
                periodStart = periodStart.AddDays(-1);

            // Weekly rows run until pEndDate, stopping after twelve when pBreakAt12 is set; each
            // row has a cumulative calving target.
            while (periodStart <= pEndDate)
            {
                if (pBreakAt12 && week > INTEROESTROUS_LEVELS)
                    break;
                weekStarts.Add(periodStart);
                DateTime periodEnd = periodStart.AddDays(7);
                DataRow dr = dt.NewRow();
                // Period holds the week number until the final pass relabels weeks 1 to 8, counted
                // from the first mating week.
                dr["Period"] = week + 1;
                if (week == 0)
                    dr["Target"] = 12;
                else if (week == 1)
                    dr["Target"] = 29;
                else if (week == 2)
                    dr["Target"] = 50;
                else if (week == 3)
                    dr["Target"] = 59;
                else if (week == 4)
                    dr["Target"] = 64;
                else if (week == 5)
                    dr["Target"] = 72;
                else if (week == 6)
                    dr["Target"] = 78;
                else if (week == 7)
                    dr["Target"] = 84;
                else if (week == 8)
                    dr["Target"] = 86;
                else if (week == 9)
                    dr["Target"] = 90;
                else if (week == MAX_LACT_NO)
                    dr["Target"] = 93;
                else if (week == INTEROESTROUS_LEVELS)
                    dr["Target"] = 95;
                dr["Served"] = 0;
                dr["ServedOnce"] = 0;
                dr["ServedOnceInPeriod"] = 0;
                dr["ReturnRate"] = 0;
                dr["PercentInCalf"] = 0;
                dr["TotalInCalf"] = 0;
                dr["TotalHeiferCalved"] = 0;
                dr["TotalCalved"] = 0;
                dr["InCalf"] = 0;
                dr["FirstCalverServed"] = 0;
                dr["SecondCalverServed"] = 0;
                dr["MaCalverServed"] = 0;
                dr["NineCalverServed"] = 0;
                dr["KiwiSubmissionRate"] = 0;
                dr["KiwiSubmissionRateFirst"] = 0;
                dr["KiwiSubmissionRateSecond"] = 0;
                dr["KiwiSubmissionRateMa"] = 0;
                dr["KiwiSubmissionRateNine"] = 0;
                dt.Rows.Add(dr);
                periodStart = periodEnd;
                week++;
            }

            DataView dv = new DataView(events);
            if (groupFilter != "")
            {
                // Outside heifer-only mode, stage-1 animals are filtered out of the events.
                if (!pHeifersOnly)
                    dv.RowFilter = groupFilter + " AND CurrentBreedingStage > 1";
                else
                    dv.RowFilter = groupFilter;
            }
            else if (!pHeifersOnly)
                dv.RowFilter = "CurrentBreedingStage > 1";

            //cows seen in heat before mating started
            dv.Sort = "DoneDate";
            // Cows seen in heat or early heat between the planned calving start and the planned
            // mating start are collected, each once, for the pre-mating heat percentage.
            for (int x = 0; x < dv.Count; x++)
            {
                if ((DateTime)dv[x]["DoneDate"] < pPlannedCalvingStart || (DateTime)dv[x]["DoneDate"] >= pPlannedMatingStart)
                    continue;
                eBreedingEventType eventType = (eBreedingEventType)dv[x]["EventType"];
                if (eventType == eBreedingEventType.Heat || eventType == eBreedingEventType.EarlyHeat)
                {
                    long internalAnimalID = (long)dv[x]["InternalAnimalID"];
                    if (!prematingHeatCows.Contains(internalAnimalID))
                        prematingHeatCows.Add(internalAnimalID);
                }
            }

            dv.Sort = "InternalAnimalID,DoneDate";
            int totalInCalf = 0;
            int numServices = 0;
            int numPregnant = 0;
            for (int x = 0; x < dv.Count; x++)
            {
                DateTime eventDate = (DateTime)dv[x]["DoneDate"];
                eBreedingEventType eventType = (eBreedingEventType)dv[x]["EventType"];
                // Events past pEndDate are only there as outcomes for the look-ahead. Non-calving
                // events before the planned mating start are ignored.
                if (eventDate > pEndDate)
                    continue;
                if (eventType != eBreedingEventType.Birth && eventDate < pPlannedMatingStart)
                    continue;
                int period = getPeriod(weekStarts, eventDate, 7);
                // With the 12-week cap, events outside every week go to the last row, index 11.
                if (pBreakAt12 && period == -1)
                    period = INTEROESTROUS_LEVELS;
                if (period > (dt.Rows.Count - 1))
                {
                    ErrorLog el = new ErrorLog(new Exception(), "Index " + period.ToString() + " greater than table size " + (dt.Rows.Count - 1).ToString());
                }
                else if (period == -1)
                {
                    ErrorLog el = new ErrorLog(new Exception(), "Date " + eventDate.ToString() + " cant be found, event type " + eventType.ToString());
                }
                long internalAnimalID = (long)dv[x]["InternalAnimalID"];
                int breedingStage = (int)dv[x]["CurrentBreedingStage"];
                // Every animal with a counted event is included and sorted into the heifer,
                // first-calver or mature lists; the mature list decides whether the three-week
                // mature submission is computed.
                if (!includedCows.Contains(internalAnimalID))
                    includedCows.Add(internalAnimalID);
                if (breedingStage == 1)
                {
                    if (!heiferCows.Contains(internalAnimalID))
                        heiferCows.Add(internalAnimalID);
                }
                else if (breedingStage == 2)
                {
                    if (!firstCalverCows.Contains(internalAnimalID))
                        firstCalverCows.Add(internalAnimalID);
                }
                else if (breedingStage > 2 && !matureCows.Contains(internalAnimalID))
                    matureCows.Add(internalAnimalID);

                switch (eventType)
                {
                    // Calvings set the calving date range and add to TotalCalved, and also to
                    // TotalHeiferCalved for stage-2 animals.
                    case eBreedingEventType.Birth:
                        if (eventDate < firstCalving || firstCalving == new DateTime(0))
                            firstCalving = eventDate;
                        if (eventDate > lastCalving || lastCalving == new DateTime(0))
                            lastCalving = eventDate;
                        if (breedingStage == 2)
                            dt.Rows[period]["TotalHeiferCalved"] = (int)dt.Rows[period]["TotalHeiferCalved"] + 1;
                        dt.Rows[period]["TotalCalved"] = (int)dt.Rows[period]["TotalCalved"] + 1;
                        break;
                    case eBreedingEventType.Heat:
                    // Heats count as services here, adding to Served, to the mating date range,
                    // and to the conception-rate denominator.
                    case eBreedingEventType.AIService:
                    case eBreedingEventType.BullService:
                        numServices++;
                        if (eventDate < firstMating || firstMating == new DateTime(0))
                            firstMating = eventDate;
                        if (eventDate > lastMating || lastMating == new DateTime(0))
                            lastMating = eventDate;
                        dt.Rows[period]["Served"] = (int)dt.Rows[period]["Served"] + 1;
                        SUB_INFO si = new SUB_INFO();
                        si.DoneDate = eventDate;
                        si.BreedingStage = breedingStage;
                        si.Period = period;
                        si.InternalAnimalID = internalAnimalID;
                        si.Pregnant = 0;
                        if (x < dv.Count - 1)
                        {
                            DataRowView next = dv[x + 1];
                            if ((long)dv[x]["InternalAnimalID"] == (long)next["InternalAnimalID"])
                            {
                                eBreedingEventType nextEventType = (eBreedingEventType)next["EventType"];
                                // Outcome from the next event: a positive scan, or a negative scan
                                // followed directly by a positive one, counts as pregnant (2) and
                                // adds to numPregnant. Any other scan result is open (1).
                                if (nextEventType == eBreedingEventType.Scan)
                                {
                                    if ((int)next["PregnancyResult"] == 1)
                                    {
                                        si.Pregnant = 2;
                                        numPregnant++;
                                    }
                                    else
                                    {
                                        si.Pregnant = 1;
                                        if (x < dv.Count - 2)
                                        {
                                            DataRowView next2 = dv[x + 2];
                                            if ((long)next["InternalAnimalID"] == (long)next2["InternalAnimalID"] &&
                                                (eBreedingEventType)next2["EventType"] == eBreedingEventType.Scan && (int)next2["PregnancyResult"] == 1)
                                            {
                                                si.Pregnant = 2;
                                                numPregnant++;
                                            }
                                        }
                                    }
                                }
                                else if (nextEventType == eBreedingEventType.BullService || nextEventType == eBreedingEventType.AIService || nextEventType == eBreedingEventType.Heat)
                                {
                                    // A repeat service or heat makes the service open. Returned is
                                    // set when the repeat falls within 49 days of the earliest
                                    // mating seen so far in the walk, and KiwiEligibleReturned
                                    // when it follows this service by 18 to 24 days.
                                    si.Pregnant = 1;
                                    if (((DateTime)next["DoneDate"] - firstMating).Days <= 49)
                                        si.Returned = 1;
                                    if (((DateTime)next["DoneDate"] - eventDate).Days >= 18)
                                    {
                                        if (((DateTime)next["DoneDate"] - eventDate).Days <= interoestrousMark7)
                                            si.KiwiEligibleReturned = 1;
                                    }
                                }
                            }
                        }
                        services.Add(si);
                        break;
                }
            }

            // setTotals uses the planned mating start, and pHeifersOnly doubles as its
            // include-heifers flag.
            setTotals(pPlannedMatingStart, pHeifersOnly);
            pTotalCowsIncluded = totalCowsIncluded;
            pFirstCalversIncluded = firstCalversIncluded;
            pHeifersIncluded = heifersIncluded;
            // The in-calf denominator is the smaller of the number of cows with events and the
            // herd count: 180 cows with events and a herd count of 200 give 180.
            int cowsForInCalf = includedCows.Count;
            if (pTotalCowsIncluded < includedCows.Count)
                cowsForInCalf = pTotalCowsIncluded;
            // With no events or no cows, the table is returned with its zeroed rows and every
            // other output at its initial value.
            if (includedCows.Count == 0 || pTotalCowsIncluded == 0)
                return dt;

            int heiferCalved = 0;
            int calved = 0;
            // Week indexes of the first mating, the planned calving start and the last mating;
            // each is -1 if its date falls in no week. pWeekEmptyRate is the number of weeks from
            // the first to the last mating.
            int firstMatingWeek = getPeriod(weekStarts, firstMating, 7);
            int calvingStartWeek = getPeriod(weekStarts, pPlannedCalvingStart, 7);
            int lastMatingWeek = getPeriod(weekStarts, lastMating, 7);
            pWeekEmptyRate = lastMatingWeek - firstMatingWeek;
            int heiferCalvedBefore = 0;
            int calvedBefore = 0;
            for (int x = 0; x < dt.Rows.Count; x++)
            {
                int inCalf = 0;
                int returned = 0;
                for (int y = 0; y < services.Count; y++)
                {
                    SUB_INFO si = (SUB_INFO)services[y];
                    if (si.Period == x)
                    {
                        if (si.Pregnant == 2)
                            inCalf++;
                        if (si.Returned == 1)
                            returned++;
                    }
                }
                // Cumulative pregnancies by week of service: PercentInCalf is the running total
                // per 100 of cowsForInCalf, and ReturnRate is returns per 100 services in the
                // week.
                if (inCalf > 0)
                {
                    totalInCalf += inCalf;
                    dt.Rows[x]["InCalf"] = inCalf;
                }
                if ((int)dt.Rows[x]["Served"] > 0)
                    dt.Rows[x]["ReturnRate"] = FIRST_DIM_THRESHOLD * returned / (int)dt.Rows[x]["Served"];
                dt.Rows[x]["TotalInCalf"] = totalInCalf;
                dt.Rows[x]["PercentInCalf"] = totalInCalf * FIRST_DIM_THRESHOLD / cowsForInCalf;
                // At the planned calving start week the calving counters restart. Whatever calved
                // before that week is kept in heiferCalvedBefore and calvedBefore and taken off
                // the denominators of the calving rates.
                if (x == calvingStartWeek)
                {
                    heiferCalvedBefore = heiferCalved;
                    calvedBefore = calved;
                    heiferCalved = 0;
                    calved = 0;
                }
                heiferCalved += (int)dt.Rows[x]["TotalHeiferCalved"];
                calved += (int)dt.Rows[x]["TotalCalved"];
                // Six weeks after the first mating week, the in-calf figure is frozen as text,
                // such as 55% (110 of 200), with its complement as pSixWeekEmpty.
                if (x - firstMatingWeek == 6)
                {
                    pSixWeekInCalf = string.Format("{0}% ({1} of {2})", (int)dt.Rows[x]["PercentInCalf"], totalInCalf, cowsForInCalf);
                    pSixWeekEmpty = FIRST_DIM_THRESHOLD - (int)dt.Rows[x]["PercentInCalf"];
                }
                // The empty rate is taken one week after the last mating week.
                if (x - firstMatingWeek == pWeekEmptyRate + 1)
                {
                    pEmptyRate = string.Format("{0}% ({1} of {2})", FIRST_DIM_THRESHOLD - (int)dt.Rows[x]["PercentInCalf"], cowsForInCalf - totalInCalf, cowsForInCalf);
                }
                // Calving rates 3, 6 and 9 weeks after the planned start week are each taken over
                // the cows not calved before that week: a total of 200 with 10 calved earlier and
                // 95 calved since gives 95 × 100 / 190 = 50. The 6 and 9-week figures are capped
                // at 100.
                if (x - calvingStartWeek == 3)
                {
                    if (pFirstCalversIncluded - heiferCalvedBefore > 0)
                        pHeiferThreeWeekCalved = heiferCalved * FIRST_DIM_THRESHOLD / (pFirstCalversIncluded - heiferCalvedBefore);
                    pThreeWeekCalved = calved * FIRST_DIM_THRESHOLD / (pTotalCowsIncluded - calvedBefore);
                }
                if (x - calvingStartWeek == 6)
                {
                    if (pFirstCalversIncluded - heiferCalvedBefore > 0)
                        pHeiferSixWeekCalved = heiferCalved * FIRST_DIM_THRESHOLD / (pFirstCalversIncluded - heiferCalvedBefore);
                    pSixWeekCalved = calved * FIRST_DIM_THRESHOLD / (pTotalCowsIncluded - calvedBefore);
                    if (pSixWeekCalved > FIRST_DIM_THRESHOLD)
                        pSixWeekCalved = FIRST_DIM_THRESHOLD;
                }
                if (x - calvingStartWeek == 9)
                {
                    pNineWeekCalved = calved * FIRST_DIM_THRESHOLD / (pTotalCowsIncluded - calvedBefore);
                    if (pNineWeekCalved > FIRST_DIM_THRESHOLD)
                        pNineWeekCalved = FIRST_DIM_THRESHOLD;
                }
                // The week's services update the non-return table and the served lists. Eligible
                // counts each cow's first service once it is over 18 days old; Returns counts
                // services over 18 days old that were followed by an 18 to 24 day return. Group 1
                // is stage 2, group 2 stage 3, group 4 above stage 9, and group 3 everything else
                // up to 9.
                for (int y = 0; y < services.Count; y++)
                {
                    SUB_INFO si = (SUB_INFO)services[y];
                    if (si.Period == x)
                    {
                        int nrrGroup = 4;
                        if (si.BreedingStage == 2)
                            nrrGroup = 1;
                        else if (si.BreedingStage == 3)
                            nrrGroup = 2;
                        else if (si.BreedingStage <= 9)
                            nrrGroup = 3;
                        if (si.DoneDate < DateTime.Now.AddDays(-18) && si.KiwiEligibleReturned == 1)
                        {
                            pNrrTable.Rows[0]["Returns"] = (int)pNrrTable.Rows[0]["Returns"] + 1;
                            pNrrTable.Rows[nrrGroup]["Returns"] = (int)pNrrTable.Rows[nrrGroup]["Returns"] + 1;
                        }
                        if (!servedCows.Contains(si.InternalAnimalID))
                        {
                            servedCows.Add(si.InternalAnimalID);
                            if (si.DoneDate < DateTime.Now.AddDays(-18))
                            {
                                pNrrTable.Rows[0]["Eligible"] = (int)pNrrTable.Rows[0]["Eligible"] + 1;
                                pNrrTable.Rows[nrrGroup]["Eligible"] = (int)pNrrTable.Rows[nrrGroup]["Eligible"] + 1;
                            }
                        }
                        if (si.BreedingStage == 2)
                        {
                            if (!servedFirst.Contains(si.InternalAnimalID))
                                servedFirst.Add(si.InternalAnimalID);
                        }
                        else if (si.BreedingStage >= 3 && !servedMature.Contains(si.InternalAnimalID))
                            servedMature.Add(si.InternalAnimalID);
                        if (si.BreedingStage == 3 && !servedSecond.Contains(si.InternalAnimalID))
                            servedSecond.Add(si.InternalAnimalID);
                        if (si.BreedingStage > 9)
                        {
                            if (!servedNine.Contains(si.InternalAnimalID))
                                servedNine.Add(si.InternalAnimalID);
                        }
                        else if (si.BreedingStage > 3 && !servedMa.Contains(si.InternalAnimalID))
                            servedMa.Add(si.InternalAnimalID);
                    }
                }
                // Three-week submission is read two weeks after the first mating week. It gives
                // served cows per 100 of the herd, first calvers per 100 first calvers, and mature
                // cows per 100 of the herd less heifers and first calvers: 130 mature served out
                // of 200 less 40 first calvers gives 81.
                if (x - firstMatingWeek == 2)
                {
                    pThreeWeekSubmission = servedCows.Count * FIRST_DIM_THRESHOLD / pTotalCowsIncluded;
                    if (pFirstCalversIncluded > 0)
                        pThreeWeekHeiferSubmission = servedFirst.Count * FIRST_DIM_THRESHOLD / pFirstCalversIncluded;
                    if (matureCows.Count > 0)
                        pThreeWeekMatureSubmission = servedMature.Count * FIRST_DIM_THRESHOLD / (pTotalCowsIncluded - (pHeifersIncluded + pFirstCalversIncluded));
                }
                // ServedOnce is the running count of cows served at least once, and
                // ServedOnceInPeriod is this week's increase.
                dt.Rows[x]["ServedOnce"] = servedCows.Count;
                if (x == 0)
                    dt.Rows[x]["ServedOnceInPeriod"] = servedCows.Count;
                else
                    dt.Rows[x]["ServedOnceInPeriod"] = servedCows.Count - (int)dt.Rows[x - 1]["ServedOnce"];
                dt.Rows[x]["KiwiSubmissionRate"] = servedCows.Count * FIRST_DIM_THRESHOLD / pTotalCowsIncluded;
                // Per-class submission rates use the class counts from setTotals, and stay 0 for
                // classes with no cows.
                if (firstCalversIncluded > 0)
                {
                    dt.Rows[x]["FirstCalverServed"] = servedFirst.Count;
                    dt.Rows[x]["KiwiSubmissionRateFirst"] = servedFirst.Count * FIRST_DIM_THRESHOLD / firstCalversIncluded;
                }
                if (secondCalversIncluded > 0)
                {
                    dt.Rows[x]["SecondCalverServed"] = servedSecond.Count;
                    dt.Rows[x]["KiwiSubmissionRateSecond"] = servedSecond.Count * FIRST_DIM_THRESHOLD / secondCalversIncluded;
                }
                if (maCalversIncluded > 0)
                {
                    dt.Rows[x]["MaCalverServed"] = servedMa.Count;
                    dt.Rows[x]["KiwiSubmissionRateMa"] = servedMa.Count * FIRST_DIM_THRESHOLD / maCalversIncluded;
                }
                if (ninePlusCalversIncluded > 0)
                {
                    dt.Rows[x]["NineCalverServed"] = servedNine.Count;
                    dt.Rows[x]["KiwiSubmissionRateNine"] = servedNine.Count * FIRST_DIM_THRESHOLD / ninePlusCalversIncluded;
                }
                // Weeks counted from the first mating week are relabelled Week 1 to Week 8 with
                // cumulative submission targets; other rows keep their numeric period and a target
                // of 0.
                if (x - firstMatingWeek == 0)
                {
                    dt.Rows[x]["Period"] = "Week 1";
                    dt.Rows[x]["KiwiSubmissionRateTarget"] = 30;
                }
                else if (x - firstMatingWeek == 1)
                {
                    dt.Rows[x]["Period"] = "Week 2";
                    dt.Rows[x]["KiwiSubmissionRateTarget"] = interoestrousMark10;
                }
                else if (x - firstMatingWeek == 2)
                {
                    dt.Rows[x]["Period"] = "Week 3";
                    dt.Rows[x]["KiwiSubmissionRateTarget"] = 90;
                }
                else if (x - firstMatingWeek == 3)
                {
                    dt.Rows[x]["Period"] = "Week 4";
                    dt.Rows[x]["KiwiSubmissionRateTarget"] = 95;
                }
                else if (x - firstMatingWeek == 4)
                {
                    dt.Rows[x]["Period"] = "Week 5";
                    dt.Rows[x]["KiwiSubmissionRateTarget"] = 98;
                }
                else if (x - firstMatingWeek == 5)
                {
                    dt.Rows[x]["Period"] = "Week 6";
                    dt.Rows[x]["KiwiSubmissionRateTarget"] = 99;
                }
                else if (x - firstMatingWeek == 6)
                {
                    dt.Rows[x]["Period"] = "Week 7";
                    dt.Rows[x]["KiwiSubmissionRateTarget"] = 100;
                }
                else if (x - firstMatingWeek == 7)
                {
                    dt.Rows[x]["Period"] = "Week 8";
                    dt.Rows[x]["KiwiSubmissionRateTarget"] = 100;
                }
                else
                    dt.Rows[x]["KiwiSubmissionRateTarget"] = 0;
            }
            // The conception rate is pregnancies per 100 services, heats included: 45 out of 90
            // gives 50.
            if (numPregnant > 0 && numServices > 0)
                pConceptionRate = FIRST_DIM_THRESHOLD * numPregnant / numServices;
            if (prematingHeatCows.Count > 0)
                pPrematingHeats = FIRST_DIM_THRESHOLD * prematingHeatCows.Count / pTotalCowsIncluded;
            // A range with no calving or no mating shows DateTime(0) at both ends.
            pCalvingDateRange = firstCalving.ToShortDateString() + "-" + lastCalving.ToShortDateString();
            pMatingDateRange = firstMating.ToShortDateString() + "-" + lastMating.ToShortDateString();
            pActualMatingStart = firstMating;
            int totalEligible = 0;
            int totalReturns = 0;
            // NonReturns and NRR are filled for each group with eligible services. Row 0 already
            // equals the sum of rows 1 to 4, so totalEligible and totalReturns are doubled, but
            // their ratio, pRollingNRR, equals the All Cows NRR. It is set only once 18 days have
            // passed since the first mating.
            for (int x = 0; x < pNrrTable.Rows.Count; x++)
            {
                if ((int)pNrrTable.Rows[x]["Eligible"] > 0)
                {
                    totalEligible += (int)pNrrTable.Rows[x]["Eligible"];
                    totalReturns += (int)pNrrTable.Rows[x]["Returns"];
                    pNrrTable.Rows[x]["NonReturns"] = (int)pNrrTable.Rows[x]["Eligible"] - (int)pNrrTable.Rows[x]["Returns"];
                    pNrrTable.Rows[x]["NRR"] = FIRST_DIM_THRESHOLD * (int)pNrrTable.Rows[x]["NonReturns"] / (int)pNrrTable.Rows[x]["Eligible"];
                }
            }
            if (DateTime.Now > firstMating.AddDays(18) && totalEligible > 0)
                pRollingNRR = (totalEligible - totalReturns) * FIRST_DIM_THRESHOLD / totalEligible;
            return dt;
        }

        /// <summary>
        /// Builds five herd fertility tables by lactation: average days from calving to first
        /// service and to conception, overall and first-service conception rates, and the
        /// distribution of intervals between successive services. Breeding events from 150 days
        /// before pStartDate to 30 days after pEndDate are walked per animal in date order, keeping
        /// the latest calving, the latest counted service and the service count. A positive scan
        /// records a conception, and the animal's last row settles its conception-rate counts. In
        /// each array, slot [lact][0] holds a sum of days or services and [lact][1] a count, where
        /// lact is CurrentBreedingStage minus one, clamped to 0 through 9.
        /// </summary>
        public void HerdAnalysis(DateTime pStartDate, DateTime pEndDate, out DataTable calfConceptionTable, out DataTable calfFirstServiceTable, out DataTable conceptionRatesTable, out DataTable interoestrousTable, out DataTable conceptionRatesFirstServeTable)
        {
            int[][] calfConception = new int[MAX_LACT_NO][];
            ArrayList intIDs = new ArrayList();
            int[][] calfFirstService = new int[MAX_LACT_NO][];
            int[][] conceptRate = new int[MAX_LACT_NO][];
            int[][] conceptRateFirstServe = new int[MAX_LACT_NO][];
            int[][] interoestrousDist = new int[INTEROESTROUS_LEVELS][];
            // Labels for the interoestrous bands: each band runs from one past the previous mark
            // to its own mark, and index 10 is the open band over 60 days.
            string[] intoestrousGroups = new string[INTEROESTROUS_LEVELS];
            for (int x = 0; x < MAX_LACT_NO; x++)
            {
                calfFirstService[x] = new int[2];
                calfConception[x] = new int[2];
                conceptRate[x] = new int[2];
                conceptRateFirstServe[x] = new int[2];
            }

            for (int x = 0; x < INTEROESTROUS_LEVELS; x++)
            {
                interoestrousDist[x] = new int[2];
            }

            // DebugTable is rebuilt on each call and filled alongside the calving-to-conception
            // sums.
            DebugTable = new DataTable();
            DataColumn dc = new DataColumn("FreezeBrand");
            DebugTable.Columns.Add(dc);
            dc = new DataColumn("CalvingDate");
            DebugTable.Columns.Add(dc);
            dc = new DataColumn("LastServedDate");
            DebugTable.Columns.Add(dc);
            dc = new DataColumn("PDPosDate");
            DebugTable.Columns.Add(dc);
            dc = new DataColumn("Days");
            DebugTable.Columns.Add(dc);
            dc = new DataColumn("Lactation");
            DebugTable.Columns.Add(dc);

            calfConceptionTable = new DataTable();
            calfConceptionTable.Columns.Add("Lact", typeof(string));
            calfConceptionTable.Columns.Add("Period", typeof(int));
            calfConceptionTable.Columns.Add("Cow No", typeof(int));
            calfFirstServiceTable = new DataTable();
            calfFirstServiceTable.Columns.Add("Lact", typeof(string));
            calfFirstServiceTable.Columns.Add("Period", typeof(int));
            calfFirstServiceTable.Columns.Add("Cow No", typeof(int));

            conceptionRatesTable = new DataTable();
            conceptionRatesTable.Columns.Add("Lact", typeof(string));
            conceptionRatesTable.Columns.Add("Rate", typeof(int));
            conceptionRatesTable.Columns.Add("Serve No", typeof(int));
            conceptionRatesFirstServeTable = new DataTable();
            conceptionRatesFirstServeTable.Columns.Add("Lact", typeof(string));
            conceptionRatesFirstServeTable.Columns.Add("Rate", typeof(int));
            conceptionRatesFirstServeTable.Columns.Add("Serve No", typeof(int));
            interoestrousTable = new DataTable();
            interoestrousTable.Columns.Add("Period", typeof(string));
            interoestrousTable.Columns.Add("No", typeof(int));
            interoestrousTable.Columns.Add("Percent", typeof(int));
            interoestrousTable.Columns.Add("Target", typeof(int));

            intoestrousGroups[0] = 1.ToString();
            intoestrousGroups[1] = 2 + "-" + 7;
            intoestrousGroups[2] = 8 + "-" + interoestrousMark3;
            intoestrousGroups[3] = 13 + "-" + interoestrousMark4;
            intoestrousGroups[4] = 18 + "-" + interoestrousMark5;
            intoestrousGroups[5] = 20 + "-" + interoestrousMark6;
            intoestrousGroups[6] = 22 + "-" + interoestrousMark7;
            intoestrousGroups[7] = 25 + "-" + interoestrousMark8;
            intoestrousGroups[8] = 39 + "-" + interoestrousMark9;
            intoestrousGroups[9] = 46 + "-" + interoestrousMark10;
            intoestrousGroups[MAX_LACT_NO] = ">" + interoestrousMark10;

            // Lifecycle Type 2 records in State 2, excluding EventType 9 and 11. The window starts
            // 150 days early, which brings calvings and services before pStartDate into the walk.
            string where = String.Format(" AND Animal.Superceded = '0'" +
                                        " AND LifeCycleRecord.State = '{0}'" +
                                        " AND LifeCycleRecord.DoneDate >= '{1}'" +
                                        " AND LifeCycleRecord.DoneDate <= '{2}'" +
                                        " AND LifeCycleRecord.Type = '{3}' AND BreedingEvent.EventType != {4} AND BreedingEvent.EventType != {5}",
                2, pStartDate.AddDays(-150).ToString(SystemConstants.CULTURE), pEndDate.AddDays(30).ToString(SystemConstants.CULTURE), 2, 9, 11);
            DataAccess DA = new DataAccess("60");
            DA.LoadDoubleOuterJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", where,
                "BreedingState", "FreezeBrand", "CurrentBreedingStage", "InternalAnimalID", "SireName", "Breed", "NationalID", "DateOfBirth", "JoinDate");
            DataTable animals = DA.ds.Tables[0];
            if (groupFilter != "") setGroupMembership(ref animals);
            DataView dv = new DataView(DA.ds.Tables[0]);
            if (groupFilter != "") dv.RowFilter = groupFilter;

            dv.Sort = "InternalAnimalID, DoneDate";
            int serviceCount = 0;
            bool lastCowWasPregnant = false, servedNotPregTested = false;
            int eligibleIntervals = 0;
            int totalIntervals = 0;
            bool hasCalved = false, servedOnce = false;
            DateTime lastCalvingDate = new DateTime(0);
            DateTime lastServiceDate = new DateTime(0);
            long lastServiceAnimalID = 0;
            // remSegment records how far the current row got, so a failure log shows the step
            // reached.
            string remSegment = "";
            int i = 0;
            try
            {
                for (i = 0; i < dv.Count; i++)
                {
                    DataRowView dr = dv[i];
                    long internalAnimalID = (long)dr["InternalAnimalID"];
                    remSegment = "1";
                    eBreedingEventType eventType = (eBreedingEventType)dr["EventType"];
                    DateTime eventDate = (DateTime)dr["DoneDate"];                    
                    // The lactation index is CurrentBreedingStage minus one, clamped to 0 through
                    // 9. The calving-interval figures require currentLact > 0, so index 0 stays
                    // empty in those tables.
                    int currentLact = (int)dr["CurrentBreedingStage"] - 1;
                    if (currentLact > 9)
                        currentLact = 9;
                    if (currentLact < 0)
                        currentLact = 0;
                    if (eventType == eBreedingEventType.Birth)
                    {
                        hasCalved = true;
                        lastCalvingDate = eventDate;
                    }
                    else if (eventType == eBreedingEventType.AIService || eventType == eBreedingEventType.BullService)
                    {
                        remSegment += "2";
                        // Only the animal's first service in the window is a first service. It
                        // counts toward days to first service when it is on or after pStartDate, a
                        // calving was seen in the window, and the animal is past stage 1.
                        if (!servedOnce)
                        {
                            servedOnce = true;
                            if (eventDate >= pStartDate && currentLact > 0 && hasCalved)
                            {
                                calfFirstService[currentLact][0] = calfFirstService[currentLact][0] + (eventDate - lastCalvingDate).Days;
                                calfFirstService[currentLact][1]++;
                            }
                        }
                        else if (eventDate >= pStartDate)
                        {
                            servedNotPregTested = true;
                        }
                        remSegment += "3";
                        // Services before pStartDate are not counted and clear the last service,
                        // so no interval is measured from them.
                        if (eventDate < pStartDate)
                        {
                            lastServiceDate = new DateTime(0);
                            lastServiceAnimalID = 0;
                            continue;
                        }
                        serviceCount++;
                        // Interval from the previous counted service of the same animal. A
                        // same-day repeat is not measured and does not move lastServiceDate. An
                        // earlier date throws, which ends the walk in the catch below.
                        if (lastServiceDate != new DateTime(0))
                        {
                            int dayDiff = (eventDate - lastServiceDate).Days;
                            
                            if (dayDiff == 0) continue;
                            if(dayDiff < 0)
                            {
                                throw new Exception(eventDate.ToString() + " " + lastServiceDate.ToString() + " " + dv[i]["InternalAnimalID"] + " " + dv[i - 1]["InternalAnimalID"] + " " + dv[i - 2]["InternalAnimalID"] + " prev service ID " + lastServiceAnimalID);
                            }
                            totalIntervals++;
                            // Banding by the inclusive marks: an interval of 21 days goes to
                            // 20-21, one of 50 days to 46-60, and one of 70 days to >60.
                            if (dayDiff <= 1)
                                interoestrousDist[0][1]++;
                            else if (dayDiff <= 7)
                                interoestrousDist[1][1]++;
                            else if (dayDiff <= interoestrousMark3)
                                interoestrousDist[2][1]++;
                            else if (dayDiff <= interoestrousMark4)
                                interoestrousDist[3][1]++;
                            else if (dayDiff <= interoestrousMark5)
                                interoestrousDist[4][1]++;
                            else if (dayDiff <= interoestrousMark6)
                                interoestrousDist[5][1]++;
                            else if (dayDiff <= interoestrousMark7)
                                interoestrousDist[6][1]++;
                            else if (dayDiff <= interoestrousMark8)
                                interoestrousDist[7][1]++;
                            else if (dayDiff <= interoestrousMark9)
                                interoestrousDist[8][1]++;
                            else if (dayDiff <= interoestrousMark10)
                                interoestrousDist[9][1]++;
                            else
                                interoestrousDist[MAX_LACT_NO][1]++;

                            // Intervals under 18 days are counted in the distribution, but the
                            // service is taken back off serviceCount and the last service is
                            // cleared, so the next interval is measured from the following
                            // service.
                            if (dayDiff < 18)
                            {
                                serviceCount--;
                                lastServiceDate = new DateTime(0);
                                continue;
                            }
                            eligibleIntervals++;
                        }
                        remSegment += "6";
                        lastServiceDate = eventDate;
                        lastServiceAnimalID = (long)dv[i]["InternalAnimalID"];
                    }
                    else if (eventType == eBreedingEventType.Scan)
                    {
                        remSegment += "7";
                        if (eventDate < pStartDate)
                        {
                            continue;
                        }
                        // A positive scan on or after pStartDate marks the animal pregnant if any
                        // service was counted. It also records the calving-to-conception days,
                        // once per animal, from the last counted service, provided there was a
                        // calving and the animal is past stage 1: calving on 1 March and last
                        // service on 10 May give 70 days.
                        if ((int)dr["PregnancyResult"] == 1)
                        {
                            if (serviceCount > 0)
                            {
                                lastCowWasPregnant = true;
                                servedNotPregTested = false;
                            }
                            if (lastServiceDate != new DateTime(0) && currentLact > 0 && hasCalved && !intIDs.Contains((long)dr["InternalAnimalID"]))
                            {
                                intIDs.Add((long)dr["InternalAnimalID"]);
                                calfConception[currentLact][0] = calfConception[currentLact][0] + (lastServiceDate - lastCalvingDate).Days;
                                calfConception[currentLact][1]++;
                                DataRow yip = DebugTable.NewRow();
                                yip["FreezeBrand"] = dr["FreezeBrand"];
                                yip["CalvingDate"] = lastCalvingDate.ToShortDateString();
                                yip["LastServedDate"] = lastServiceDate.ToShortDateString();
                                yip["PDPosDate"] = eventDate.ToShortDateString();
                                yip["Days"] = (lastServiceDate - lastCalvingDate).Days;
                                yip["Lactation"] = currentLact;
                                DebugTable.Rows.Add(yip);
                            }
                        }
                        else if ((int)dr["PregnancyResult"] == 0)
                        {
                            // A negative scan marks the animal as served but not pregnant.
                            servedNotPregTested = true;
                        }
                    }
                    // On the animal's last row, if that row is a service, the service is taken off
                    // the count. A pregnant animal adds one pregnancy to its lactation, and one
                    // first-service pregnancy if it had exactly one counted service. A pregnant or
                    // open animal adds its services to the conception denominator and one to the
                    // first-service denominator.
                    if (i + 1 == dv.Count || (long)dv[i + 1]["InternalAnimalID"] != internalAnimalID)
                    {
                        remSegment += "8 " + currentLact;
                        if (eventType == eBreedingEventType.AIService || eventType == eBreedingEventType.BullService)
                            serviceCount--;
                        if (lastCowWasPregnant)
                        {
                            conceptRate[currentLact][1]++;

                            if (serviceCount == 1)
                            {
                                conceptRateFirstServe[currentLact][1]++;
                            }
                        }
                        remSegment += " 9";
                        if (lastCowWasPregnant || servedNotPregTested)
                        {
                            conceptRate[currentLact][0] = conceptRate[currentLact][0] + serviceCount;
                            conceptRateFirstServe[currentLact][0]++;
                        }
                        serviceCount = 0;
                        lastCowWasPregnant = false;
                        servedNotPregTested = false;
                        hasCalved = false;
                        servedOnce = false;
                        lastCalvingDate = new DateTime(0);
                        lastServiceDate = new DateTime(0);
                        lastServiceAnimalID = 0;
                    }
                }
                
            }
            catch (Exception e)
            {
                // Any failure stops the walk; the log names the row's NationalID and the last
                // remSegment.
                ErrorLog el = new ErrorLog(e, dv[i]["NationalID"].ToString() + "-" + remSegment);
            }
            int[] totals = new int[2];
            int[] totals1 = new int[2];
            int[] totals2 = new int[2];
            int[] totals3 = new int[2];
            // One row per lactation index 0 to 9. Averages are truncated day means, and conception
            // rates are pregnancies per 100 services: 9 pregnancies from 20 services give 45.
            for (int x = 0; x < MAX_LACT_NO; x++)
            {
                DataRow dr = calfConceptionTable.NewRow();
                dr[0] = x;
                if (calfConception[x][1] > 0)
                    dr[1] = calfConception[x][0] / calfConception[x][1];
                dr[2] = calfConception[x][1];
                calfConceptionTable.Rows.Add(dr);
                totals[0] = totals[0] + calfConception[x][0];
                totals[1] = totals[1] + calfConception[x][1];

                DataRow dr2 = calfFirstServiceTable.NewRow();
                dr2[0] = x;
                if (calfFirstService[x][1] > 0)
                    dr2[1] = calfFirstService[x][0] / calfFirstService[x][1];
                dr2[2] = calfFirstService[x][1];
                calfFirstServiceTable.Rows.Add(dr2);
                totals1[0] = totals1[0] + calfFirstService[x][0];
                totals1[1] = totals1[1] + calfFirstService[x][1];

                DataRow dr3 = conceptionRatesTable.NewRow();
                dr3[0] = x;
                if (conceptRate[x][0] > 0)
                    dr3[1] = conceptRate[x][1] * FIRST_DIM_THRESHOLD / conceptRate[x][0];
                dr3[2] = conceptRate[x][0];
                conceptionRatesTable.Rows.Add(dr3);
                totals2[0] = totals2[0] + conceptRate[x][0];
                totals2[1] = totals2[1] + conceptRate[x][1];

                DataRow dr4 = conceptionRatesFirstServeTable.NewRow();
                dr4[0] = x;
                if (conceptRateFirstServe[x][0] > 0)
                    dr4[1] = conceptRateFirstServe[x][1] * FIRST_DIM_THRESHOLD / conceptRateFirstServe[x][0];
                dr4[2] = conceptRateFirstServe[x][0];
                conceptionRatesFirstServeTable.Rows.Add(dr4);
                totals3[0] = totals3[0] + conceptRateFirstServe[x][0];
                totals3[1] = totals3[1] + conceptRateFirstServe[x][1];
            }
            // The Sum rows pool the sums and counts across lactations rather than averaging the
            // row averages.
            DataRow dr5 = calfConceptionTable.NewRow();
            dr5[0] = "Sum";
            if (totals[1] > 0)
                dr5[1] = totals[0] / totals[1];
            dr5[2] = totals[1];
            calfConceptionTable.Rows.Add(dr5);

            DataRow dr6 = calfFirstServiceTable.NewRow();
            dr6[0] = "Sum";
            if (totals1[1] > 0)
                dr6[1] = totals1[0] / totals1[1];
            dr6[2] = totals1[1];
            calfFirstServiceTable.Rows.Add(dr6);

            DataRow dr7 = conceptionRatesTable.NewRow();
            dr7[0] = "Sum";
            if (totals2[0] > 0)
            {
                dr7[1] = totals2[1] * 100 / totals2[0];
                dr7[2] = totals2[0];
            }
            conceptionRatesTable.Rows.Add(dr7);

            DataRow dr8 = conceptionRatesFirstServeTable.NewRow();
            dr8[0] = "Sum";
            if (totals3[0] > 0)
            {
                dr8[1] = totals3[1] * 100 / totals3[0];
                dr8[2] = totals3[0];
            }
            conceptionRatesFirstServeTable.Rows.Add(dr8);

            // Interval percentages are shares of all measured intervals, including those under 18
            // days, and are filled only when at least one interval of 18 days or more was seen.
            for (int x = 0; x < INTEROESTROUS_LEVELS; x++)
            {
                DataRow dr = interoestrousTable.NewRow();
                dr[0] = intoestrousGroups[x];
                dr[1] = interoestrousDist[x][1];
                if (eligibleIntervals > 0)
                    dr[2] = interoestrousDist[x][1] * 100 / totalIntervals;
                interoestrousTable.Rows.Add(dr);
            }
            DataRow dr9 = interoestrousTable.NewRow();
            dr9[0] = "Sum";
            dr9[1] = totalIntervals;
            interoestrousTable.Rows.Add(dr9);
        }

        /// <summary>
        /// Produces the data for a cusum of service outcomes. Each AI or bull service before
        /// pEndDate that has a later event for the same animal adds +1 to cuSumArray if that next
        /// event is a positive scan, and -1 if it is a negative scan or another service.
        /// detailsArray gets a matching label of freeze brand, sire and date. Both lists are in
        /// service-date order and have the same length.
        /// </summary>
        public void CuSum(DateTime pStartDate, DateTime pEndDate, out ArrayList cuSumArray, out ArrayList detailsArray)
        {
            cuSumArray = new ArrayList();
            detailsArray = new ArrayList();

            DataTable dt = new DataTable();
            dt.Columns.Add("Date", typeof(DateTime));
            dt.Columns.Add("Inc", typeof(int));
            dt.Columns.Add("Desc", typeof(string));
            // Services and scans up to 60 days past pEndDate are loaded, so services near the end
            // can find their scan.
            string where = String.Format(" AND Animal.Superceded = '0'" +
                                        " AND LifeCycleRecord.State = '{0}'" +
                                        " AND LifeCycleRecord.DoneDate >= '{1}'" +
                                        " AND LifeCycleRecord.DoneDate <= '{2}'" +
                                        " AND LifeCycleRecord.Type = '{3}' AND " +
                                        " (BreedingEvent.EventType = '{4}' " +
                                        "OR BreedingEvent.EventType = '{5}' " +
                                        "OR BreedingEvent.EventType = '{6}')",
                2, pStartDate.ToString(SystemConstants.CULTURE), pEndDate.AddDays(60).ToString(SystemConstants.CULTURE), 2,
                (int)eBreedingEventType.AIService, (int)eBreedingEventType.BullService, (int)eBreedingEventType.Scan);
            DataAccess DA = new DataAccess("60");
            DA.LoadDoubleOuterJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", where,
                "BreedingState", "FreezeBrand", "CurrentBreedingStage", "InternalAnimalID", "SireName", "Breed", "NationalID", "DateOfBirth", "FreezeBrand");
            DataTable animals = DA.ds.Tables[0];
            if (groupFilter != "") setGroupMembership(ref animals);
            DataView dv = new DataView(DA.ds.Tables[0]);
            if (groupFilter != "") dv.RowFilter = groupFilter;
            dv.Sort = "InternalAnimalID, DoneDate";

            //initialise the table of service dates
            for (int x = 0; x < dv.Count; x++)
            {
                DataRowView dr = dv[x];
                long internalAnimalID = (long)dr["InternalAnimalID"];
                DateTime eventDate = (DateTime)dr["DoneDate"];
                if (eventDate >= pEndDate) continue;
                eBreedingEventType eventType = (eBreedingEventType)dr["EventType"];

                if (eventType == eBreedingEventType.AIService || eventType == eBreedingEventType.BullService)
                {
                    // A service with no later event for the animal has no outcome and is left out.
                    if (x + 1 == dv.Count || (long)dv[x + 1]["InternalAnimalID"] != internalAnimalID)
                        continue;
                    DataRowView next = dv[x + 1];
                    eBreedingEventType nextEventType = (eBreedingEventType)next["EventType"];
                    string sire = "";
                    // Sire label: for AI, the SireStock name when SireStockID is set and non-zero,
                    // otherwise NameOfService; for a bull service, the bull's name and ear tag.
                    // The label is cut to 8 characters.
                    if (eventType == eBreedingEventType.AIService)
                    {
                        if (dr["SireStockID"] != null && dr["SireStockID"].ToString().Trim() != "" && (long)dr["SireStockID"] != 0)
                        {
                            SireStock ss = new SireStock();
                            sire = ss.View((long)dr["SireStockID"])["Name"].ToString().Trim();
                        }
                        else
                            sire = dr["NameOfService"].ToString();
                    }
                    else
                        sire = dr["NameBullPresent"].ToString().Trim() + " " + dr["EarTagBullPresent"].ToString().Trim();

                    if (sire.Length >= 8)
                        sire = sire.Substring(0, 8);
                    DataRow nr = dt.NewRow();
                    nr["Date"] = (DateTime)dr["DoneDate"];
                    nr["Desc"] = dr["FreezeBrand"].ToString().Trim() + " " + sire + " " + ((DateTime)dr["DoneDate"]).ToShortDateString();
                    if (nextEventType == eBreedingEventType.Scan)
                    {
                        if ((int)next["PregnancyResult"] == 1)
                            nr["Inc"] = 1;
                        else
                            nr["Inc"] = -1;
                    }
                    else if (nextEventType == eBreedingEventType.BullService || nextEventType == eBreedingEventType.AIService)
                    {
                        nr["Inc"] = -1;
                    }
                    else
                    {
                        ErrorLog el = new ErrorLog(new Exception(), "Wrong event type for CuSum");
                    }
                    dt.Rows.Add(nr);
                }
            }

            //now sort the service table
            DataView dv2 = new DataView(dt);
            // Sorting the collected services by date puts the outcomes in the order they happened
            // across the herd rather than animal by animal.
            dv2.Sort = "Date";
            for (int x = 0; x < dv2.Count; x++)
            {
                detailsArray.Add(dv2[x]["Desc"]);
                cuSumArray.Add(dv2[x]["Inc"]);
            }
        }

        //This calculates conception rates
        public void ConceptionRate(DateTime pStartDate, DateTime pEndDate, out DataTable conceptionRateTable, string pAnalyseBy)
        {
            // Wraps this herd in a one-item list for the multi-herd version.
            ArrayList herds = new ArrayList();
            herds.Add(internalHerdID);
            ConceptionRate(pStartDate, pEndDate, out conceptionRateTable, pAnalyseBy, herds);
        }
        //This allows us to compare fertility across many herds.
        public void ConceptionRate(DateTime pStartDate, DateTime pEndDate, out DataTable conceptionRateTable, string pAnalyseBy, ArrayList pHerds)
        {
            // Computes conception rates grouped by the value of the pAnalyseBy column, or by a
            // derived band for DaysInMilk, CellCountThreshold and DaysSinceHeat, across the given
            // herds. Each AI or bull service followed by another event of the same animal becomes
            // a finding with result 1 if that event is a positive scan and 0 otherwise, plus the
            // latest cell count within 30 days of the service. Findings are sorted by group name
            // and aggregated into one output row per group. pAnalyseBy must name a column of the
            // loaded or added data, because it is used both to read values and in the sort.
            conceptionRateTable = new DataTable();
            ListManager labcodes = new ListManager("BreedCodes");
            ListManager breeds = new ListManager("AnimalBreeds");
            conceptionRateTable.Columns.Add("Name", typeof(string));
            conceptionRateTable.Columns.Add("No", typeof(int));
            conceptionRateTable.Columns.Add("DisplayOrder", typeof(int));
            conceptionRateTable.Columns.Add("Rate", typeof(double));
            conceptionRateTable.Columns.Add("NumPregnant", typeof(int));
            conceptionRateTable.Columns.Add("NumOpen", typeof(int));
            conceptionRateTable.Columns.Add("Contribution", typeof(int));
            conceptionRateTable.Columns.Add("StrawsPerConception", typeof(double));
            conceptionRateTable.Columns.Add("AveCellCount", typeof(int));
            conceptionRateTable.Columns.Add("CellCountReadings", typeof(int));
            conceptionRateTable.Columns.Add("IncludedList", typeof(string));
            DataTable findingTable = new DataTable();
            findingTable.Columns.Add("Name", typeof(string));
            findingTable.Columns.Add("MonthNo", typeof(int));
            findingTable.Columns.Add("CellCount", typeof(int));
            findingTable.Columns.Add("BreedingEventID", typeof(long));
            findingTable.Columns.Add("FreezeBrand", typeof(string));
            findingTable.Columns.Add("Result", typeof(int));
            findingTable.Columns.Add("DisplayOrder", typeof(int));
            string where = String.Format(" AND Animal.Superceded = '0'" +
                                        " AND LifeCycleRecord.State = '{0}'" +
                                        " AND LifeCycleRecord.DoneDate >= '{1}'" +
                                        " AND LifeCycleRecord.DoneDate <= '{2}'" +
                                        " AND " +
                                " (BreedingEvent.EventType = '{3}' OR BreedingEvent.EventType = '{4}' OR BreedingEvent.EventType = '{5}')",
                2, pStartDate.ToString(SystemConstants.CULTURE), pEndDate.AddDays(30).ToString(SystemConstants.CULTURE),
                (int)eBreedingEventType.AIService, (int)eBreedingEventType.BullService, (int)eBreedingEventType.Scan);
            // Analysing by DoneBy drops bull services, leaving AI services and scans.
            if (pAnalyseBy == "DoneBy")
            {
                where = String.Format(" AND Animal.Superceded = '0'" +
                                        " AND LifeCycleRecord.State = '{0}'" +
                                        " AND LifeCycleRecord.DoneDate >= '{1}'" +
                                        " AND LifeCycleRecord.DoneDate <= '{2}'" +
                                        " AND " +
                                " (BreedingEvent.EventType = '{3}' OR BreedingEvent.EventType = '{4}')",
                2, pStartDate.ToString(SystemConstants.CULTURE), pEndDate.AddDays(30).ToString(SystemConstants.CULTURE),
                (int)eBreedingEventType.AIService, (int)eBreedingEventType.Scan);
            }
            // Herd ids are ORed inside one parenthesised clause, and an id that does not parse
            // becomes 0.
            for (int x = 0; x < pHerds.Count; x++)
            {
                if (x == 0)
                    where += " AND (";
                else
                    where += " OR ";
                long herdID;
                long.TryParse(Convert.ToString(pHerds[x]), out herdID);
                where += "InternalHerdID = " + herdID;
            }
            where += ")";
            DataAccess DA = new DataAccess("60");
            // Unlike the single-herd queries, this one is keyed on lifecycle Type 2 and limited to
            // herds by the clause above.
            DA.LoadDoubleOuterJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "LifeCycleRecord.Type", 2, "Animal", "LifeCycleRecord", "BreedingEvent", where,
                "BreedingState", "FreezeBrand", "CurrentBreedingStage", "InternalAnimalID", "SireName", "Breed", "NationalID", "DateOfBirth", "FreezeBrand");
            DataTable animals = DA.ds.Tables[0];
            // The derived columns the analysis can group by are added before the rows are filled
            // in.
            animals.Columns.Add("DayOfWeek", typeof(string));
            animals.Columns.Add("DaysInMilk", typeof(string));
            animals.Columns.Add("DisplayOrder", typeof(int));
            animals.Columns.Add("CellCountThreshold", typeof(string));
            animals.Columns.Add("Month", typeof(string));
            animals.Columns.Add("BreedCodeText", typeof(string));
            animals.Columns.Add("ServiceLocationText", typeof(string));
            animals.Columns.Add("BreedText", typeof(string));
            animals.Columns.Add("StandardSireName", typeof(string));
            for (int x = 0; x < animals.Rows.Count; x++)
            {
                if (pAnalyseBy == "DoneBy")
                {
                    // DoneBy is upper-cased and trimmed, so the same operator typed with different
                    // case or spacing falls in one group.
                    animals.Rows[x][pAnalyseBy] = animals.Rows[x][pAnalyseBy].ToString().ToUpper().Trim();
                }
                else if (pAnalyseBy == "StandardSireName")
                {
                    SireStock ss = new SireStock();
                    if (animals.Rows[x]["SireStockID"].ToString().Trim() != "" && (long)animals.Rows[x]["SireStockID"] > 0)
                    {
                        DataRow sire = ss.View((long)animals.Rows[x]["SireStockID"]);
                        // The standard sire name is the SireStock name, upper-cased with dashes
                        // and slashes removed, so variant spellings of one bull fall in one group.
                        animals.Rows[x]["StandardSireName"] = sire["Name"].ToString().Trim().ToUpper().Replace("-", "").Replace("/", "");

                    }

                }
                animals.Rows[x]["DayOfWeek"] = ((DateTime)animals.Rows[x]["DoneDate"]).DayOfWeek;
                animals.Rows[x]["Month"] = ((DateTime)animals.Rows[x]["DoneDate"]).ToString("MMM");
                animals.Rows[x]["DaysInMilk"] = "0";
                animals.Rows[x]["DisplayOrder"] = 0;
                // Days in milk at service are measured from the most recent calving before it and
                // banded as 0-40, 40-80, 80-120, 120-160, 160-200 and over 200, with DisplayOrder
                // 1 to 6. A service 95 days after calving lands in 80-120. Without a calving the
                // value stays 0, which the loop below skips.
                if (pAnalyseBy == "DaysInMilk")
                {
                    DateTime mostRecentCalving = new DateTime(0);
                    string recentCalving = BreedingEvent.GetMostRecentCalf((long)animals.Rows[x]["InternalAnimalID"], (DateTime)animals.Rows[x]["DoneDate"]);
                    if (recentCalving != "")
                    {
                        mostRecentCalving = DateTime.Parse(recentCalving);
                        int daysInMilk = ((DateTime)animals.Rows[x]["DoneDate"] - mostRecentCalving).Days;
                        if (daysInMilk <= 40)
                        {
                            animals.Rows[x]["DaysInMilk"] = "0 - " + 40 + " DIM";
                            animals.Rows[x]["DisplayOrder"] = 1;
                        }
                        else if (daysInMilk <= 80)
                        {
                            animals.Rows[x]["DisplayOrder"] = 2;
                            animals.Rows[x]["DaysInMilk"] = 40 + "-" + 80 + " DIM";
                        }
                        else if (daysInMilk <= 120)
                        {
                            animals.Rows[x]["DisplayOrder"] = 3;
                            animals.Rows[x]["DaysInMilk"] = 80 + "-" + 120 + " DIM";
                        }
                        else if (daysInMilk <= 160)
                        {
                            animals.Rows[x]["DisplayOrder"] = 4;
                            animals.Rows[x]["DaysInMilk"] = 120 + "-" + 160 + " DIM";
                        }
                        else if (daysInMilk <= SECOND_DIM_THRESHOLD)
                        {
                            animals.Rows[x]["DisplayOrder"] = 5;
                            animals.Rows[x]["DaysInMilk"] = 160 + "-" + SECOND_DIM_THRESHOLD + " DIM";
                        }
                        else
                        {
                            animals.Rows[x]["DisplayOrder"] = 6;
                            animals.Rows[x]["DaysInMilk"] = "Over " + SECOND_DIM_THRESHOLD + " DIM";
                        }
                    }


                }

                // Breed codes of 0 or blank show as Unspecified.
                if(animals.Rows[x]["BreedCode"].ToString().Trim() != "" && animals.Rows[x]["BreedCode"].ToString().Trim() != "0")
                    animals.Rows[x]["BreedCodeText"] = labcodes.GetName(animals.Rows[x]["BreedCode"].ToString().Trim());
                else
                    animals.Rows[x]["BreedCodeText"] = "Unspecified";
                if(animals.Rows[x]["ServiceLocation"].ToString().Trim() != "")
                    animals.Rows[x]["ServiceLocationText"] = ((eServiceLocationType)animals.Rows[x]["ServiceLocation"]).ToString();
                else
                    animals.Rows[x]["ServiceLocationText"] = "Unspecified";
                animals.Rows[x]["BreedText"] = breeds.GetName(animals.Rows[x]["Breed"].ToString().Trim());
            }

            if (groupFilter != "") setGroupMembership(ref animals);
            DataView dv = new DataView(animals);
            if (groupFilter != "") dv.RowFilter = groupFilter;
            // Month and DaysSinceHeat are not sorted on their own column; every other analysis
            // sorts by it after animal and date.
            if (pAnalyseBy == "Month" || pAnalyseBy == "DaysSinceHeat")
                dv.Sort = "InternalAnimalID, DoneDate";
            else
                dv.Sort = "InternalAnimalID, DoneDate, " + pAnalyseBy;
            for (int x = 0; x < dv.Count; x++)
            {
                DataRowView dr = dv[x];
                long internalAnimalID = (long)dr["InternalAnimalID"];
                string name = "";
                if (pAnalyseBy != "DaysSinceHeat")
                    name = dr[pAnalyseBy].ToString().Trim();
                // Rows with an empty or 0 grouping value are skipped, except in the two analyses
                // whose name is computed later.
                if (pAnalyseBy != "CellCountThreshold" && pAnalyseBy != "DaysSinceHeat" && (name == "" || name == "0"))
                    continue;
                eBreedingEventType eventType = (eBreedingEventType)dr["EventType"];
                if (eventType == eBreedingEventType.AIService || eventType == eBreedingEventType.BullService)
                {
                    if (x + 1 == dv.Count || (long)dv[x + 1]["InternalAnimalID"] != internalAnimalID)
                        continue;
                    DataRowView next = dv[x + 1];
                    eBreedingEventType nextEventType = (eBreedingEventType)next["EventType"];
                    // The earlier of two services less than 2 days apart is skipped, so only the
                    // later one records an outcome. DaysSinceHeat keeps both.
                    if (pAnalyseBy != "DaysSinceHeat" && 
                        (nextEventType == eBreedingEventType.AIService || nextEventType == eBreedingEventType.BullService) && 
                        ((DateTime)next["DoneDate"] - (DateTime)dv[x]["DoneDate"]).Days < 2)
                        continue;
                    DataRow nr = findingTable.NewRow();
                    nr["Name"] = name;
                    nr["MonthNo"] = ((DateTime)dv[x]["DoneDate"]).Month;
                    nr["BreedingEventID"] = dv[x]["BreedingEventID"];
                    nr["DisplayOrder"] = dv[x]["DisplayOrder"];
                    nr["FreezeBrand"] = dv[x]["FreezeBrand"];
                    if(pAnalyseBy == "DaysSinceHeat")
                    {
                        // DaysSinceHeat bands the gap since the animal's previous AI service into
                        // 0 - 7, 07-17, 17-24, 24-45, 45-60 and 60+, with DisplayOrder 1 to 6. A
                        // service with no previous AI service is named First Service.
                        int daysSinceHeat = 0;
                        nr["Name"] = "First Service";
                        if (x > 0 && (long)dv[x]["InternalAnimalID"] == (long)dv[x-1]["InternalAnimalID"]
                            && (eBreedingEventType)dv[x-1]["EventType"] == eBreedingEventType.AIService)
                        {
                            daysSinceHeat = ((DateTime)dv[x]["DoneDate"] - (DateTime)dv[x - 1]["DoneDate"]).Days;
                            if(daysSinceHeat <= 7)
                            {
                                nr["Name"] = "0 - " + 7;
                                nr["DisplayOrder"] = 1;
                            }
                            else if(daysSinceHeat <= interoestrousMark4)
                            {
                                nr["Name"] = "0" + 7 + "-" + interoestrousMark4;
                                nr["DisplayOrder"] = 2;
                            }
                            else if (daysSinceHeat <= interoestrousMark7)
                            {
                                nr["Name"] = interoestrousMark4 + "-" + interoestrousMark7;
                                nr["DisplayOrder"] = 3;
                            }
                            else if (daysSinceHeat <= interoestrousMark9)
                            {
                                nr["Name"] = interoestrousMark7 + "-" + interoestrousMark9;
                                nr["DisplayOrder"] = 4;
                            }
                            else if (daysSinceHeat <= interoestrousMark10)
                            {
                                nr["Name"] = interoestrousMark9 + "-" + interoestrousMark10;
                                nr["DisplayOrder"] = 5;
                            }
                            else
                            {
                                nr["Name"] = interoestrousMark10 + "+";
                                nr["DisplayOrder"] = 6;
                            }
                        }
                    }
                    // Result is 1 only when the next event is a positive scan; a repeat service or
                    // a negative scan gives 0.
                    if (nextEventType == eBreedingEventType.Scan)
                    {
                        if ((int)next["PregnancyResult"] == 1)
                            nr["Result"] = 1;
                        else
                            nr["Result"] = 0;
                    }
                    else
                        nr["Result"] = 0;
                    // The cell count comes from the animal's milk recordings within 30 days either
                    // side of the service, taking the latest recording in that window.
                    MilkTestAnimalReports mark = new MilkTestAnimalReports(internalAnimalID);
                    DataView milkRecords = mark.ViewAll();
                    milkRecords.RowFilter = String.Format("RecordingDate >= '{0}' and RecordingDate <= '{1}'", ((DateTime)dv[x]["DoneDate"]).AddDays(-30), ((DateTime)dv[x]["DoneDate"]).AddDays(30));
                    milkRecords.Sort = "RecordingDate DESC";
                    if (pAnalyseBy == "CellCountThreshold")
                    {
                        nr["Name"] = "Unknown";
                    }
                    if (milkRecords.Count > 0)
                    {
                        int count = (int)milkRecords[0]["CellCount"];
                        nr["CellCount"] = count;
                        // The cell-count bands reuse the day thresholds as counts: up to 100, 200
                        // and 300, then 400, 500, and over 500. A service with no recording stays
                        // Unknown.
                        if(pAnalyseBy == "CellCountThreshold")
                        {
                            if (count <= FIRST_DIM_THRESHOLD)
                            {
                                nr["Name"] = "0-" + FIRST_DIM_THRESHOLD + " SCC";
                                nr["DisplayOrder"] = 1;
                            }
                            else if(count <= SECOND_DIM_THRESHOLD)
                            {
                                nr["Name"] = FIRST_DIM_THRESHOLD + "-" + SECOND_DIM_THRESHOLD + " SCC";
                                nr["DisplayOrder"] = 2;
                            }
                            else if (count <= THIRD_DIM_THRESHOLD)
                            {
                                nr["Name"] = SECOND_DIM_THRESHOLD + "-" + THIRD_DIM_THRESHOLD + " SCC";
                                nr["DisplayOrder"] = 3;
                            }
                            else if (count <= SECOND_CELL_COUNT_THRESHOLD)
                            {
                                nr["Name"] = THIRD_DIM_THRESHOLD + "-" + SECOND_CELL_COUNT_THRESHOLD + " SCC";
                                nr["DisplayOrder"] = 4;
                            }
                            else if (count <= 500)
                            {
                                nr["Name"] = SECOND_CELL_COUNT_THRESHOLD + "-" + 500 + " SCC";
                                nr["DisplayOrder"] = 5;
                            }
                            else if (count > 500)
                            {
                                nr["Name"] = "Over " + 500 + " SCC";
                                nr["DisplayOrder"] = 6;
                            }
                        }
                    }
                    else
                        nr["CellCount"] = 0;

                    findingTable.Rows.Add(nr);


                }
            }

            int numPregnant = 0;
            int numServed = 0;
            int numCellCountReadings = 0;
            int totalCellCount = 0;

            DataView newDV = new DataView(findingTable);
            // Month findings sort by month number and all others by name; aggregation groups
            // consecutive rows with an equal Name.
            if (pAnalyseBy == "Month")
                newDV.Sort = "MonthNo";
            else
                newDV.Sort = "Name";
            int cowsIncluded = 0;
            string resultString = "";
            for (int x = 0; x < newDV.Count; x++)
            {
                numServed++;
                // IncludedList pairs each breeding event id with its result, for example
                // 101,1,102,0.
                resultString += "," + newDV[x]["BreedingEventID"].ToString().Trim() + "," + newDV[x]["Result"].ToString().Trim();
                numPregnant += (int)newDV[x]["Result"];
                if ((int)newDV[x]["CellCount"] != 0)
                {
                    numCellCountReadings++;
                    totalCellCount += (int)newDV[x]["CellCount"];
                }
                // A group closes when the next finding has a different name or the list ends; it
                // writes one output row and resets the counters.
                if (x + 1 == newDV.Count || newDV[x + 1]["Name"].ToString().Trim() != newDV[x]["Name"].ToString().Trim())
                {
                    DataRow dr = conceptionRateTable.NewRow();
                    dr["DisplayOrder"] = newDV[x]["DisplayOrder"];
                    // For SireStockID the group name is the id, so the sire's name is looked up
                    // for display.
                    if (pAnalyseBy == "SireStockID")
                    {
                        SireStock ss = new SireStock();
                        DataRow sire = ss.View(long.Parse(newDV[x]["Name"].ToString().Trim()));
                        dr["Name"] = sire["Name"];
                    }
                    else
                        dr["Name"] = newDV[x]["Name"];
                    // cowsIncluded sums pregnancies over all groups and is the denominator of each
                    // group's Contribution.
                    cowsIncluded += numPregnant;
                    dr["IncludedList"] = resultString.Substring(1);
                    dr["No"] = numServed;
                    dr["NumPregnant"] = numPregnant;
                    dr["NumOpen"] = numServed - numPregnant;
                    // Rate is computed in integers before it lands in the double column: 7
                    // pregnant from 15 services gives 46, and StrawsPerConception gives 2.14.
                    dr["Rate"] = numPregnant * FIRST_DIM_THRESHOLD / numServed;
                    if (numPregnant > 0)
                        dr["StrawsPerConception"] = Math.Round((double)numServed / (double)numPregnant, 2);
                    if (numCellCountReadings > 0)
                    {
                        dr["AveCellCount"] = totalCellCount / numCellCountReadings;
                        dr["CellCountReadings"] = numCellCountReadings;
                    }
                    conceptionRateTable.Rows.Add(dr);
                    numPregnant = 0;
                    numServed = 0;
                    numCellCountReadings = 0;
                    resultString = "";
                    totalCellCount = 0;
                }
            }
            for (int x = 0; x < conceptionRateTable.Rows.Count; x++)
            {
                if (pAnalyseBy == "BreedingStage")
                {
                    // Breeding stage names are shown one lower, so stage 2 is listed as 1.
                    conceptionRateTable.Rows[x]["Name"] = int.Parse(conceptionRateTable.Rows[x]["Name"].ToString().Trim()) - 1;
                }

                if (cowsIncluded > 0)
                    conceptionRateTable.Rows[x]["Contribution"] = FIRST_DIM_THRESHOLD * (int)conceptionRateTable.Rows[x]["NumPregnant"] / cowsIncluded;
            }
        }

        /// <summary>
        /// Counts events of type 9 with FertilityDiagnosis 2 done in the range, after the group
        /// filter, as pre-breeding checks, and counts those among them with FertilityTreatment 5 as
        /// wash-outs.
        /// </summary>
        public void AnalyseWashOuts(DateTime pStartDate, DateTime pEndDate, out int pPreBreedingChecks, out int pWashOuts)
        {
            string where = String.Format(" AND Animal.Superceded = '0'" +
                                        " AND LifeCycleRecord.State = '{0}'" +
                                        " AND LifeCycleRecord.DoneDate >= '{1}'" +
                                        " AND LifeCycleRecord.DoneDate <= '{2}'" +
                                        " AND LifeCycleRecord.Type = '{3}' AND " +
                                        " BreedingEvent.EventType = '{4}' AND FertilityDiagnosis = 2",
                2, pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE),
                2, 9);
            DataAccess DA = new DataAccess("60");
            DA.LoadDoubleOuterJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", where,
                "BreedingState", "FreezeBrand", "CurrentBreedingStage", "InternalAnimalID", "SireName", "Breed", "NationalID", "DateOfBirth", "FreezeBrand");
            DataTable animals = DA.ds.Tables[0];
            if (groupFilter != "") setGroupMembership(ref animals);
            DataView dv = new DataView(animals);
            if (groupFilter != "") dv.RowFilter = groupFilter;
            pPreBreedingChecks = dv.Count;
            int washouts = 0;
            for (int x = 0; x < dv.Count; x++)
            {
                if ((int)dv[x]["FertilityTreatment"] == 5)
                {
                    washouts++;
                }
            }
            pWashOuts = washouts;
        }

        //holds key breeding info for each cow, used by the fertility analyses
        private struct SUB_INFO
        {
            /// <summary>
            /// The animal the entry belongs to; lookups match on it together with Period.
            /// </summary>
            public long InternalAnimalID; 
            /// <summary>
            /// Index into the calling method's period list as returned by getPeriod, so -1 means
            /// the date fell in no period. Some callers shift it by one or two periods before
            /// storing it.
            /// </summary>
            public int Period;

            public int Pregnant; //0 not known, 1 not pregnant or to be scanned, 2 pregnant

            /// <summary>
            /// Flags set to 1 by the service look-ahead: ReturnedThirty for a repeat within 30 days
            /// of the service, KiwiEligibleReturned for a repeat 18 to 24 days later, and Returned
            /// for a repeat within 49 days of the start date or first mating.
            /// </summary>
            public int ReturnedThirty;
            public int KiwiEligibleReturned;
            public int Returned;

            /// <summary>
            /// Lactation stage at the service, used only by KiwiAnalysisReport to pick the
            /// non-return group and the served lists.
            /// </summary>
            public int BreedingStage;
            /// <summary>
            /// Date of the event the entry was made from; the eligibility code compares it with
            /// exit and service dates.
            /// </summary>
            public DateTime DoneDate;
        }
    }
}
