/*
 * Computes herd, animal and parent performance statistics from lifecycle event rows (weighings,
 * prices, movements) and animal records, and returns ADO.NET tables and views for reports. The
 * constructor binds an instance either to a herd, whose beef info it loads at once, or to an
 * animal ID; queries are keyed on the herd ID, and SchemeID and HerdType act as optional filters
 * in the valuation and prediction methods. The per-animal builders load events and sort them by
 * animal, event type and date, then walk the sorted view with running totals. They pair each event
 * with the next one of the same animal and type, and commit the totals when the animal or group
 * key changes. BuildAnimalPerformanceTable produces per-animal base rows through setAnimalData,
 * and BuildAnimalPerformanceTableWithCost adds costs and carcass data to those rows, using
 * BuildHerdPerformanceTable for the herd's per-head-per-day rates. BuildSummaryTable and
 * BuildReport then aggregate rows of that shape by date or by period.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;

using DatabaseInteraction;
using AdminManager;
using EnterpriseManager;
using IDManagement;
using UserManager;
using Utilities;

namespace LifecycleManager
{
	public class BeefStatistics
	{
		/// <summary>
		/// Holds pID when the constructor is called with pPerHerd false; the herd ID then stays
		/// zero.
		/// </summary>
		long internalAnimalID = 0;
		/// <summary>
		/// Key for the herd queries below. It is zero for the default and per-animal constructors;
		/// BuildAnimalPerformanceTable with a supplied table replaces a zero with the herd of the
		/// first row, and that value stays on the instance for later calls.
		/// </summary>
		long internalHerdID = 0;

        /// <summary>
        /// Set by the per-herd constructor, or created without loading by
        /// BuildAnimalPerformanceTable when the herd ID was zero. Methods that read
        /// herd.BeefEnterpriseType need it set; it stays null after the default or per-animal
        /// constructor.
        /// </summary>
        AnimalManager.HerdBeefInfo herd = null;
        public AnimalManager.HerdBeefInfo Herd
        {
            get { return herd; }
        }
        /// <summary>
        /// Zero means no scheme filter; any other value adds "SchemeID = n" as a row filter in
        /// BuildPredictionTable and BuildStockValuationTable.
        /// </summary>
        public int SchemeID = 0; // Used to filter animal lists within stats
        /// <summary>
        /// Null skips the check; otherwise the herd record's trimmed HerdType must equal it, or the
        /// prediction and valuation tables come back without rows.
        /// </summary>
        public string HerdType = null; // Used to filter herds
        /// <summary>
        /// Average month length, used to turn days into months (61 days / 30.5 = 2) and per-day
        /// turnover into per-month turnover.
        /// </summary>
        private const double DAYS_IN_MONTH = 30.5;

		/// <summary>
		/// Leaves both IDs zero and herd null.
		/// </summary>
		public BeefStatistics()
		{
            
		}
		/// <summary>
		/// pPerHerd decides how pID is stored. True binds the instance to a herd and loads its beef
		/// info immediately. False stores an animal ID and leaves herd null.
		/// </summary>
		public BeefStatistics(long pID, bool pPerHerd)
		{
			if(pPerHerd)
			{
				internalHerdID = pID;
                herd = new AnimalManager.HerdBeefInfo(internalHerdID);
                herd.LoadFromDatabase();
            }
			else
			{	
				internalAnimalID = pID;
			}
            SchemeID = 0;
		}


        /// <summary>
        /// Both outputs start as DateTime(0) and stay so when the herd has no Animal rows. The
        /// start is the earliest JoinDate; the end is the latest JoinDate, replaced by the latest
        /// DateOfMovement of animals that have left, if there are any.
        /// </summary>
        public void GetHerdEntryExitDates(out DateTime pStart, out DateTime pEnd)
        {
            pStart = new DateTime(0);
            pEnd = new DateTime(0);

            DataAccess da = new DataAccess();
            // Loads every Animal row of this herd, with no state or superceded filter.
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "Animal");
            if (da.ds.Tables[0].Rows.Count == 0)
                return;

            DataView dv = new DataView(da.ds.Tables[0]);
            dv.Sort = "JoinDate";
            // With the view sorted by JoinDate, the first and last rows give the earliest and
            // latest join.
            pStart = (DateTime)dv[0]["JoinDate"];
            pEnd = (DateTime)dv[dv.Count - 1]["JoinDate"];

            dv = new DataView(da.ds.Tables[0]);
            // Animals in any state other than Inherd have left. Example: joins on 1 Mar and 10 Apr
            // and one sale on 20 May give 1 Mar to 20 May; with every animal still present the end
            // stays 10 Apr.
            dv.RowFilter = string.Format("State <> {0}", (int)AnimalManager.eAnimalState.Inherd);
            dv.Sort = "DateOfMovement";
            if (dv.Count > 0)
                pEnd = (DateTime)dv[dv.Count - 1]["DateOfMovement"];
        }

        /// <summary>
        /// Returns the average DLWG for animal in the given herd within the specified time period.
        /// </summary>
        /// <param name="pStartDate">Start date for the found period.</param>
        /// <param name="pEndDate">End date for the found period.</param>
        /// <returns></returns>
		public double CalculateHerdDailyLiveWeightGain( DateTime pStartDate, DateTime pEndDate )
		{
            // Delegates to the full overload and drops its weighed count and average first weight.
            int no;
            double aveFirst;
            return CalculateHerdDailyLiveWeightGain(pStartDate, pEndDate, out no, out aveFirst);
        }


        /// <summary>
        /// Returns the average DLWG for animal in the given herd within the specified time period.
        /// </summary>
        /// <param name="pStartDate">Start date for the found period.</param>
        /// <param name="pEndDate">End date for the found period.</param>
        /// <param name="pNumberWeighed">Number of animals measured by function.</param>
        /// <param name="pAveFirstWeight">Average weight of all animals at the start of the period.</param>        
        /// <returns></returns>
        public double CalculateHerdDailyLiveWeightGain( DateTime pStartDate, DateTime pEndDate, out int pNumberWeighed, out double pAveFirstWeight )
		{
			// Pools gain across the herd rather than averaging per-animal rates. Each pair of
			// consecutive weighings of one animal adds its weight difference to totalDLWG and its
			// inclusive day span to days. Example: 300 kg on 1 Jan and 330 kg on 31 Jan add 30 kg
			// over 31 days; 200 kg then 210 kg ten days later add 10 kg over 11 days; result 40 /
			// 42 ≈ 0.95.
			double totalDLWG = 0;
			int days = 0;
			long animalID = 0;

			BeefEvent be = new BeefEvent();
            // Sorting by animal and then date puts each animal's weighings together in date order,
            // which the pairing with the next row below depends on.
            DataView dv = new DataView(be.ListHerdBeefEvents(internalHerdID, pStartDate, pEndDate, eBeefEventType.Weigh));
			dv.Sort = ("InternalAnimalID, DoneDate ASC");

            double totalFirstWeight = 0;
            pNumberWeighed = 0;
            pAveFirstWeight = 0;
			bool first = true;

			for(int i = 0; i < dv.Count; i++)
			{
                DateTime doneDate = (DateTime)dv[i]["DoneDate"];
                double weight = (double)dv[i]["Weight"];

                // A change of InternalAnimalID marks the animal's earliest listed weighing.
                // animalID starts at 0, so the first row counts as a change unless an animal has
                // ID 0.
                if( (long)dv[i]["InternalAnimalID"] != animalID )
                {
                    animalID = (long)dv[i]["InternalAnimalID"];
                                        
                    first = true;

                    // Record the first weight in this period for later analysis.
                    if ((doneDate - (DateTime)dv[i]["DateOfBirth"]).Days < 160)
                    {
                        // Only animals younger than 160 days at this first weighing contribute. So
                        // pAveFirstWeight is the mean first weight of young animals, and
                        // pNumberWeighed counts only those animals.
                        totalFirstWeight += weight;
                        pNumberWeighed++;
                    }
                }

				if(first && herd.BeefEnterpriseType != (int)EnterpriseManager.Enterprise.eBeefEnterpriseType.Post)
				{
					first = false;
				}

				// Pairs this weighing with the next row only when both belong to the same animal;
				// an animal's last or only weighing adds nothing.
				if(i+1 != dv.Count && animalID == (long)dv[i+1]["InternalAnimalID"])
				{
					DateTime doneDate2 = (DateTime)dv[i+1]["DoneDate"];
					double weight2 = (double)dv[i+1]["Weight"];

					totalDLWG += weight2 - weight;
					// The +1 makes the span inclusive, so weighings 30 days apart count as 31
					// days.
					days+=((doneDate2-doneDate).Days)+1;
				}
			}

            if (pNumberWeighed > 0)
                pAveFirstWeight = totalFirstWeight / pNumberWeighed;

			// With no pairs at all (no events, or each animal weighed once) the method returns 0
			// instead of dividing by zero.
			if(days > 0)
			{
				return totalDLWG / days;
			}
			else
			{
				return 0;
			}
		}


        /// <summary>
        /// Calculates the total value added to all animals between the specified dates by weight gain.
        /// </summary>
        /// <param name="pStartDate">Start of period.</param>
        /// <param name="pEndDate">End of period.</param>
        /// <param name="pTurnoverPerMonth">Value added per animal per month.</param>
        /// <param name="pTurnover">Total value added during the period.</param>
        /// <param name="pBought">Number of animals bought during this period.</param>
        /// <param name="pSold">Number of animals sold during this period.</param>
        /// <param name="pBoughtSold">Number of animals bought and sold within this period.</param>
		public void CalculateHerdTurnover( DateTime pStartDate, DateTime pEndDate, out double pTurnoverPerMonth, out double pTurnover,
            out int pBought, out int pSold, out int pBoughtSold )
		{
			// Works like the pooled gain calculation but on Price events: consecutive prices of
			// one animal form a buy/sell pair whose difference is turnover. pBought, pSold and
			// pBoughtSold count animals by how their prices relate to their join and movement
			// dates.
			double totalTurnover = 0;
			int days = 0;
			long animalID = 0;
			int totalAnimals = 0;

			int totalBought = 0;
			int totalSold = 0;
			int totalBoughtAndSold = 0;

			BeefEvent be = new BeefEvent();
            // Sorted by animal and date so each animal's prices are adjacent and in order.
            DataView dv = new DataView( be.ListHerdBeefEvents( internalHerdID, pStartDate, pEndDate, eBeefEventType.Price) );
			dv.Sort = ("InternalAnimalID, DoneDate ASC");
			
			for(int i = 0; i < dv.Count; i++)
			{
                bool sale = false;
				
				double price = (double)dv[i]["Price"];
				DateTime doneDate = (DateTime)dv[i]["DoneDate"];
				DateTime joinDate = (DateTime)dv[i]["JoinDate"];
				DateTime movementDate = new DateTime(0);
				try
				{
					movementDate = (DateTime)dv[i]["DateOfMovement"];
				}
				catch{} //The date in question may be NULL, it that case the equals operator will fails

				// The animal's first listed price decides its class: dated on the join day it is a
				// purchase; otherwise, dated on the movement day, it is a sale. The sale flag
				// stops the pair below from counting it as sold a second time.
				if((long)dv[i]["InternalAnimalID"] != animalID )
				{
					if(joinDate.Date == doneDate.Date)
						totalBought++;
                    else if (movementDate.Date == doneDate.Date)
                    {
                        sale = true;
						totalSold++;
                    }

					animalID = (long)dv[i]["InternalAnimalID"];
				}

				// A price followed by another price of the same animal is a pair. The difference
				// adds to turnover and the inclusive span to days, and the animal counts as
				// bought-and-sold. totalAnimals counts pairs and weights the monthly rate.
				if(i+1 != dv.Count && animalID == (long)dv[i+1]["InternalAnimalID"])
				{
					totalAnimals++;
					DateTime doneDate2 = (DateTime)dv[i+1]["DoneDate"];
					double price2 = (double)dv[i+1]["Price"];

					totalTurnover += price2 - price;
					days+=((doneDate2-doneDate).Days)+1;
					
					totalBoughtAndSold++;
                    if (!sale)
					    totalSold++;
					// Skips the second price of the pair so it cannot start a new pair with a
					// third price of the same animal.
					i++;
				}
			}

			pTurnover = totalTurnover;
            pTurnoverPerMonth = 0;
			pBought = totalBought;
			pSold = totalSold;
			pBoughtSold = totalBoughtAndSold;

			if(days > 0 && totalAnimals > 0)
			{
                // Example: 200 of turnover over two pairs of 61 days each gives 200 × 30.5 / (122
                // × 2) = 25 per animal per month. The rate stays 0 without pairs.
                pTurnoverPerMonth = totalTurnover * DAYS_IN_MONTH / (days * totalAnimals);
			}
		}


        /// <summary>
        /// Builds a table of DLWG per group per day over the given period.
        /// </summary>
        /// <param name="pStartDate">Start of the table period.</param>
        /// <param name="pEndDate">End of the table period.</param>
        /// <returns>DataTable</returns>
        public DataTable BuildGroupPerformanceTable(DateTime pStartDate, DateTime pEndDate)
		{
			// Produces one row per weighing date. For each of groups 1 to 45, the row holds the
			// count, total weight and running average weight of the animals weighed that day in
			// that group.
			DataTable dt = new DataTable();
            DataColumn dc;
            dc = new DataColumn("DoneDate", typeof(DateTime));
			dt.Columns.Add(dc);

			// The table has a fixed 45 groups, so a group number from GetGroup outside 1..45 would
			// name a column that does not exist, and the indexer would throw.
			for(int i = 0; i < 45; i++)
			{
				string totalColumn = string.Format("G{0}-Total", i + 1);
				string aveColumn = string.Format("G{0}-Ave", i + 1);
				dc = new DataColumn(string.Format("G{0}-No", i + 1), typeof(int));
				dc.DefaultValue=0;
				dt.Columns.Add(dc);
                dc = new DataColumn(totalColumn, typeof(double));
				dc.DefaultValue=0;
				dt.Columns.Add(dc);
				dc = new DataColumn(aveColumn, typeof(double));
				dc.DefaultValue=0;
				dt.Columns.Add(dc);
			}

            BeefEvent be = new BeefEvent();
            DataView dv = new DataView(be.ListHerdBeefEvents(internalHerdID, pStartDate, pEndDate, eBeefEventType.Weigh) );
			// Sorted by date only, so all weighings of one date are contiguous.
			dv.Sort = "DoneDate";

            DataRow dr;
			dr = dt.NewRow();
			// The first weighing's date seeds the first output row; at least one weighing must be
			// listed, since dv[0] is read without a check.
			dr["DoneDate"] = dv[0]["DoneDate"];

			// Animals already seen on the current date, so each animal counts once per date;
			// cleared when that date's row is added.
			ArrayList animals = new ArrayList();

            for (int i = 0; i < dv.Count; i++)
            {
                DateTime doneDate = (DateTime)dv[i]["DoneDate"];
                long animalID = (long)dv[i]["InternalAnimalID"];

                if (!animals.Contains(animalID))
                {
                    animals.Add(animalID);

                    // An animal first seen on its join day, or on its exit day after leaving, is
                    // recorded in animals before the skip, so any other weighing of it that day is
                    // skipped too.
                    if (doneDate == (DateTime)dv[i]["JoinDate"]
                        || ((AnimalManager.eAnimalState)dv[i]["State"] != AnimalManager.eAnimalState.Inherd
                        && doneDate == (DateTime)dv[i]["DateOfMovement"]))
                    {
                        continue; // Skip weighings on the entry or exit day
                    }

                    AnimalManager.GroupHistory ghist = new AnimalManager.GroupHistory(animalID);
                    // GetGroup gives the animal's group on the weighing date; 0 means no group and
                    // the weighing adds nothing.
                    int group = ghist.GetGroup(doneDate);


                    if (group != 0)
                    {

                        string totalColumn = string.Format("G{0}-Total", group);
                        string aveColumn = string.Format("G{0}-Ave", group);
                        string noColumn = string.Format("G{0}-No", group);

                        dr[noColumn] = (int)dr[noColumn] + 1;
                        dr[totalColumn] = (double)dr[totalColumn] + (double)dv[i]["Weight"];
                        // The average is recomputed on every addition: weights 300 and 340 in
                        // group 2 give G2-No 2, G2-Total 640 and G2-Ave 320.
                        dr[aveColumn] = (double)dr[totalColumn] / (int)dr[noColumn];


                        // The last weighing of this date closes the row; a fresh row for the next
                        // date is opened only when another weighing follows.
                        if (i + 1 >= dv.Count || (DateTime)dv[i + 1]["DoneDate"] != doneDate)
                        {
                            dt.Rows.Add(dr);

                            if (i < dv.Count - 1)
                            {
                                animals.Clear();
                                dr = dt.NewRow();
                                dr["DoneDate"] = (DateTime)dv[i + 1]["DoneDate"];
                            }
                        }
                    }
                }
            }
            return dt;
        }


        /// <summary>
        /// Builds a table detailing herd performance over the given period, broken own monthly
        /// if monthly breakdown is true.
        /// </summary>
        /// <param name="pStartDate">Start of period.</param>
        /// <param name="pEndDate">End of the period.</param>
        /// <param name="pMonthlyBreakdown">Indicates that the returned table should be broken down on a monthly basis.</param>
        /// <param name="pIncAnimals">Pre-compute individual animal performance to save memory usage on web pages.</param>
        /// <returns></returns>
        public DataTable BuildHerdPerformanceTable(DateTime pStartDate, DateTime pEndDate, bool pMonthlyBreakdown, bool pIncAnimals)
		{
            // Builds one row per month when pMonthlyBreakdown is set, followed by a Total row,
            // keyed by the Month text. Weigh and Price events are walked per animal to collect
            // gain, purchase and sale figures. When an animal's rows end, its figures go into the
            // Total row and, with the breakdown, into its sale or join month. Allocated herd costs
            // are merged last for per-head-per-day costs, FCR, profit and break-even price.
            string dateFormat = "MM/yy";
            bool first = true;

            double totalDLWG = 0;
            int totalDays = 0;
            int divDays = 0;
            long animalID = 0;

            double purchaseWeight = 0;
            double purchasePrice = 0;
            double sale = 0;
            double saleWeight = 0;
            double weightGain = 0;

			DataTable dt = new DataTable();
			DataColumn dc = new DataColumn("InternalHerdID", typeof(long));
			dt.Columns.Add(dc);
			dc = new DataColumn("Month");
			dt.Columns.Add(dc);
			// Month is the primary key, so a sale or join month can be found with Rows.Find on its
			// MM/yy text; Find returns null for a month without a row.
			dt.PrimaryKey = new DataColumn[] {dc};
			dc = new DataColumn("MonthNo", typeof(int));
			dt.Columns.Add(dc);
			dc = new DataColumn("CowsPlaced", typeof(int));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("CowsLifted", typeof(int));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AveAge", typeof(int));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalPurchasedAgeDays", typeof(int));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalPurchasedWeight", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalPurchasedPrice", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AvePurchasedWeight", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AvePurchasedPrice", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalLiveSaleWeight", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalSaleWeight", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("TotalSalePrice", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("TotalDaysOnFarm", typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("TotalSalePPK", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("BreakEvenPPK", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("AveSaleWeight", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("AveLiveSaleWeight", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("AveSalePrice", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AveDaysOnFarm", typeof(int));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalDLWG", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AveDLWG", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AveSalePPK", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalSaleTurnover", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AveSaleTurnover", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("FeedCostPerHeadPerDay", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("FeedCost", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dt.Columns.Add("AgeRange1", typeof(int));
			dt.Columns.Add("AgeRange2", typeof(int));
			dt.Columns.Add("AgeRange3", typeof(int));
            dt.Columns.Add("AgeRange4", typeof(int));
            dt.Columns.Add("TotalNo", typeof(int));                

			dc = new DataColumn("FeedTonPerHead", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("MedicineCostPerHeadPerDay", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("OtherCostPerHeadPerDay", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
	
			dc = new DataColumn("MedicineCost", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("FCR", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("NonStockCost", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("NonStockFeedCost", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            dc = new DataColumn("NonStockMedCost", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);

			dc = new DataColumn("Profit", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("SoldBreakEvenPPK", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("SoldProfit", typeof(double));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);

			DataRow dr;
			int monthNo = 0;


			if(pMonthlyBreakdown)
			{
				// Steps by AddMonths from pStartDate while the date does not pass pEndDate, so the
				// start day matters: 15 Jan to 10 Mar gives rows for months 01 and 02 only.
				for(DateTime dtDate = pStartDate; dtDate <= pEndDate; dtDate = dtDate.AddMonths(1) )
				{
					dr = dt.NewRow();
					dr["MonthNo"] = monthNo;
					dr["Month"] = dtDate.ToString(dateFormat);
					dr["InternalHerdID"] = internalHerdID;
					dt.Rows.Add(dr);
					monthNo++;
				}
			}
			// The Total row sits at index monthNo, which equals the number of month rows (0
			// without the breakdown); later code reaches it by that index.
			dr = dt.NewRow();
			dr["MonthNo"] = monthNo;
			dr["InternalHerdID"] = internalHerdID;
			dr["Month"] = "Total";
			dt.Rows.Add(dr);

            BeefEvent be = new BeefEvent();
            // Loads events from 16 months before pStartDate so earlier weighings and prices of
            // animals present in the period are included; the checks below decide which animals
            // count.
            DataView dv = new DataView(be.ListHerdBeefEventsQuick(internalHerdID, pStartDate.AddMonths(-16), pEndDate));
			// Within each animal, all events of one type come together in date order, so comparing
			// a row with the next pairs events of the same type.
			dv.Sort = "InternalAnimalID, EventType, DoneDate ASC";

            int i = 0;
            try
            {
                for (i = 0; i < dv.Count; i++)
                {
                    AnimalManager.eAnimalState state = (AnimalManager.eAnimalState)dv[i]["State"];
                    eBeefEventType eventType = (eBeefEventType)dv[i]["EventType"];
                    animalID = (long)dv[i]["InternalAnimalID"];
                    DateTime doneDate = (DateTime)dv[i]["DoneDate"];

                    // Animals that left before the period, or that join after it, contribute
                    // nothing.
                    if (state != AnimalManager.eAnimalState.Inherd
                        && (DateTime)dv[i]["DateOfMovement"] < pStartDate)
                    {
                        continue;
                    }

                    if ((DateTime)dv[i]["JoinDate"] > pEndDate)
                        continue;

                    if (eventType == eBeefEventType.Weigh)
                    {
                        double weight;

                        weight = (double)dv[i]["Weight"];
                        // Zero or negative weights are ignored entirely; they neither set purchase
                        // or sale weight nor pair with the next weighing.
                        if (weight <= 0)
                            continue;

                        // The first weighing on the join date is the purchase weight
                        if (first)
                        {
                            // first clears on the animal's first positive weighing whether or not
                            // it falls on the join day, so only that weighing can become
                            // purchaseWeight.
                            first = false;
                            if (doneDate.Date == ((DateTime)dv[i]["JoinDate"]).Date)
                            {
                                purchaseWeight = weight;
                            }
                        }

                        // For an animal that has left, the weighing on its movement day becomes
                        // saleWeight.
                        if (state != AnimalManager.eAnimalState.Inherd
                            && doneDate.Date == ((DateTime)dv[i]["DateOfMovement"]).Date)
                        {
                            saleWeight = weight;
                        }

                        if (i + 1 != dv.Count && animalID == (long)dv[i + 1]["InternalAnimalID"]
                            && (eBeefEventType)dv[i + 1]["EventType"] == eBeefEventType.Weigh)
                        {
                            DateTime doneDate2 = (DateTime)dv[i + 1]["DoneDate"];
                            double weight2 = (double)dv[i + 1]["Weight"];

                            totalDLWG += weight2 - weight;
                            // Unlike the pooled herd calculation, the span has no +1 here, so
                            // weighings 30 days apart count as 30 days.
                            divDays += (doneDate2 - doneDate).Days;
                        }
                    }
                    else if (eventType == eBeefEventType.Price)
                    {
                        double price;

                        price = (double)dv[i]["Price"];

                        // A lone price defaults to being the purchase price.
                        purchasePrice = price;


                        if (i + 1 != dv.Count)
                        {
                            // Two consecutive prices of one animal read as purchase then sale; i++
                            // consumes the second so it is not handled again.
                            if (animalID == (long)dv[i + 1]["InternalAnimalID"]
                                && (eBeefEventType)dv[i + 1]["EventType"] == eBeefEventType.Price)
                            {
                                double price2 = (double)dv[i + 1]["Price"];

                                sale = price2;
                                purchasePrice = price;

                                i++;
                            }
                            else if ((AnimalManager.eAnimalState)dv[i]["State"] == AnimalManager.eAnimalState.Sold)
                            {
                                // A sold animal's single price dated on its movement day becomes
                                // the sale price with no purchase price.
                                if (((DateTime)dv[i]["DateOfMovement"]).Date == ((DateTime)dv[i]["DoneDate"]).Date)
                                {
                                    sale = price;
                                    purchasePrice = 0;
                                }
                            }
                        }
                    }

                    // On the animal's last row its figures are committed, then every per-animal
                    // accumulator is reset.
                    if (i + 1 == dv.Count || (long)dv[i + 1]["InternalAnimalID"] != animalID)
                    {
                        // Stays DateTime.MinValue for animals still in the herd. That value falls
                        // outside every date range below, and the days-on-farm branches test for
                        // it explicitly.
                        DateTime movementDate = DateTime.MinValue;
                        DateTime joinDate = (DateTime)dv[i]["JoinDate"];
                        DateTime dob = (DateTime)dv[i]["DateOfBirth"];

                        bool animalSalesAgeWasCounted = false;

                        if (state != AnimalManager.eAnimalState.Inherd)
                        {
                            movementDate = (DateTime)dv[i]["DateOfMovement"];
                        }

                        // Cumulative weight gain regardless of whether the animal left within the queried period.
                        if (divDays > 0)
                        {
                            // TotalDLWG sums each animal's own rate, while AveDLWG pools gain and
                            // days across animals. Example: 60 kg over 60 days and 20 kg over 40
                            // days give TotalDLWG 1.5 and AveDLWG 80 / 100 = 0.8.
                            dt.Rows[monthNo]["TotalDLWG"] = (double)dt.Rows[monthNo]["TotalDLWG"] + (totalDLWG / divDays);
                            weightGain += totalDLWG;
                            totalDays += divDays;
                            dt.Rows[monthNo]["AveDLWG"] = (double)weightGain / totalDays;
                        }

                        // Sold
                        if (pStartDate <= movementDate && movementDate <= pEndDate)
                        {
                            // The carcass record, when present, supplies the kill-out percent used
                            // to turn live sale weight into carcass weight.
                            AnimalManager.CarcassInfo ci = new AnimalManager.CarcassInfo(animalID);
                            ci.LoadFromDatabase();

                            // Live-to-carcass divisor: 1.82 by default, and 1.85 for females
                            // without a carcass record. With a carcass record it is 1 / (kill-out
                            // / 100), so 55% gives about 1.818.
                            double liveWeightForCalc = 1.82;
                            if (ci.Exists)
                            {
                                liveWeightForCalc = 1 / ((double)ci.KillOutPercent / 100);
                            }
                            else if ((AnimalManager.eAnimalSex)dv[i]["Sex"] == AnimalManager.eAnimalSex.Female)
                                liveWeightForCalc = 1.85;


                            dt.Rows[monthNo]["CowsLifted"] = (int)dt.Rows[monthNo]["CowsLifted"] + 1;

                            // TotalSaleWeight holds carcass-equivalent weight (600 kg live / 1.82
                            // ≈ 329.7 kg) and TotalLiveSaleWeight the live weight.
                            dt.Rows[monthNo]["TotalSaleWeight"] = (double)dt.Rows[monthNo]["TotalSaleWeight"] + (saleWeight / liveWeightForCalc);
                            dt.Rows[monthNo]["TotalLiveSaleWeight"] = (double)dt.Rows[monthNo]["TotalLiveSaleWeight"] + saleWeight;
                            dt.Rows[monthNo]["TotalSalePrice"] = (double)dt.Rows[monthNo]["TotalSalePrice"] + sale;
                            // Price per kilo is added only when a sale weight was found, avoiding
                            // a division by zero; the animal still counts in CowsLifted, which
                            // divides the total below.
                            if (saleWeight > 0)
                                dt.Rows[monthNo]["TotalSalePPK"] = (double)dt.Rows[monthNo]["TotalSalePPK"] + (sale / (saleWeight / liveWeightForCalc));
                            dt.Rows[monthNo]["TotalSaleTurnover"] = (double)dt.Rows[monthNo]["TotalSaleTurnover"] + (sale - purchasePrice);
                            if (divDays > 0)
                            {
                                dt.Rows[monthNo]["TotalDLWG"] = (double)dt.Rows[monthNo]["TotalDLWG"] + (totalDLWG / divDays);
                            }

                            // Days on farm run from the later of join date and pStartDate to the
                            // movement date, inclusive: an animal joining before a period that
                            // starts 1 Jan and sold 30 Jan gives 30 days.
                            DateTime startingDate = (DateTime)joinDate;
                            if (pStartDate > joinDate)
                                startingDate = pStartDate;

                            dt.Rows[monthNo]["TotalDaysOnFarm"] = (int)dt.Rows[monthNo]["TotalDaysOnFarm"] + (movementDate - startingDate).Days + 1;

                            // Records that this animal's days were added, so the Bought branch
                            // below does not add them again.
                            animalSalesAgeWasCounted = true;

                            // Averages are recomputed after every animal so the row holds current
                            // values when the loop ends; AveDaysOnFarm uses integer division and
                            // drops the remainder.
                            if ((int)dt.Rows[monthNo]["CowsLifted"] > 0)
                            {
                                dt.Rows[monthNo]["AveSaleWeight"] = (double)dt.Rows[monthNo]["TotalSaleWeight"] / (int)dt.Rows[monthNo]["CowsLifted"];
                                dt.Rows[monthNo]["AveLiveSaleWeight"] = (double)dt.Rows[monthNo]["TotalLiveSaleWeight"] / (int)dt.Rows[monthNo]["CowsLifted"];
                                dt.Rows[monthNo]["AveSalePrice"] = (double)dt.Rows[monthNo]["TotalSalePrice"] / (int)dt.Rows[monthNo]["CowsLifted"];
                                dt.Rows[monthNo]["AveDaysOnFarm"] = (int)dt.Rows[monthNo]["TotalDaysOnFarm"] / (int)dt.Rows[monthNo]["CowsLifted"];
                                dt.Rows[monthNo]["AveSalePPK"] = (double)dt.Rows[monthNo]["TotalSalePPK"] / (int)dt.Rows[monthNo]["CowsLifted"];
                                dt.Rows[monthNo]["AveSaleTurnover"] = (double)dt.Rows[monthNo]["TotalSaleTurnover"] / (int)dt.Rows[monthNo]["CowsLifted"];
                            }

                            if (pMonthlyBreakdown)
                            {
                                // The month row is located by the movement date's MM/yy text,
                                // matching the Month key written above.
                                DataRow ndr = dt.Rows.Find(movementDate.ToString(dateFormat));
                                ndr["CowsLifted"] = (int)ndr["CowsLifted"] + 1;

                                ndr["TotalSaleWeight"] = (double)ndr["TotalSaleWeight"] + (saleWeight / liveWeightForCalc);
                                ndr["TotalLiveSaleWeight"] = (double)ndr["TotalLiveSaleWeight"] + saleWeight;
                                ndr["TotalsalePrice"] = (double)ndr["TotalSalePrice"] + sale;
                                ndr["TotalSalePPK"] = (double)ndr["TotalSalePPK"] + (sale / (saleWeight / liveWeightForCalc));
                                ndr["TotalSaleTurnover"] = (double)ndr["TotalSaleTurnover"] + (sale - purchasePrice);
                                if (divDays > 0)
                                {
                                    ndr["TotalDLWG"] = (double)ndr["TotalDLWG"] + (totalDLWG / divDays);
                                }

                                ndr["AveSaleWeight"] = (double)ndr["TotalSaleWeight"] / (int)ndr["CowsLifted"];
                                ndr["AveLiveSaleWeight"] = (double)ndr["TotalLiveSaleWeight"] / (int)ndr["CowsLifted"];
                                ndr["AveSalePrice"] = (double)ndr["TotalSalePrice"] / (int)ndr["CowsLifted"];
                                ndr["AveSalePPK"] = (double)ndr["TotalSalePPK"] / (int)ndr["CowsLifted"];
                                ndr["AveSaleTurnover"] = (double)ndr["TotalSaleTurnover"] / (int)ndr["CowsLifted"];
                                // The month's AveDLWG divides TotalDLWG by the animals lifted that
                                // month: a mean of per-animal rates, unlike the pooled value in
                                // the Total row.
                                ndr["AveDLWG"] = (double)ndr["TotalDLWG"] / (int)ndr["CowsLifted"];
                            }
                        }

                        // Bought
                        if (pStartDate <= joinDate && joinDate <= pEndDate)
                        {
                            // Animals joining within the period count as placed, using the
                            // per-animal purchase figures collected above.
                            dt.Rows[monthNo]["CowsPlaced"] = (int)dt.Rows[monthNo]["CowsPlaced"] + 1;

                            // Age at purchase is counted inclusively in days. AveAge converts the
                            // total to 30.5-day months per animal and stores it in an int column;
                            // two animals totalling 610 days give 610 / 30.5 / 2 = 10.
                            dt.Rows[monthNo]["TotalPurchasedAgeDays"] = (int)dt.Rows[monthNo]["TotalPurchasedAgeDays"] + (joinDate - dob).Days + 1;
                            dt.Rows[monthNo]["TotalPurchasedWeight"] = (double)dt.Rows[monthNo]["TotalPurchasedWeight"] + purchaseWeight;
                            dt.Rows[monthNo]["TotalPurchasedPrice"] = (double)dt.Rows[monthNo]["TotalPurchasedPrice"] + purchasePrice;

                            if ((int)dt.Rows[monthNo]["CowsPlaced"] > 0)
                            {
                                dt.Rows[monthNo]["AveAge"] = (int)dt.Rows[monthNo]["TotalPurchasedAgeDays"] / DAYS_IN_MONTH / (int)dt.Rows[monthNo]["CowsPlaced"];
                                dt.Rows[monthNo]["AvePurchasedWeight"] = (double)dt.Rows[monthNo]["TotalPurchasedWeight"] / (int)dt.Rows[monthNo]["CowsPlaced"];
                                dt.Rows[monthNo]["AvePurchasedPrice"] = (double)dt.Rows[monthNo]["TotalPurchasedPrice"] / (int)dt.Rows[monthNo]["CowsPlaced"];
                            }
                            // An animal still present, or leaving on or after pEndDate, adds its
                            // days from join to pEndDate inclusive, unless the sale branch already
                            // added them.
                            if (movementDate >= pEndDate || movementDate == DateTime.MinValue)
                            {
                                if (!animalSalesAgeWasCounted)
                                {
                                    dt.Rows[monthNo]["TotalDaysOnFarm"] = (int)dt.Rows[monthNo]["TotalDaysOnFarm"] + (pEndDate - joinDate).Days + 1;
                                }
                            }

                            if (pMonthlyBreakdown) // Monthly bdowns
                            {
                                // The join month's row is found in the same way as the sale
                                // month's.
                                DataRow ndr = dt.Rows.Find(joinDate.ToString(dateFormat));
                                ndr["CowsPlaced"] = (int)ndr["CowsPlaced"] + 1;

                                ndr["TotalPurchasedAgeDays"] = (int)ndr["TotalPurchasedAgeDays"] + (joinDate - dob).Days + 1;
                                ndr["TotalPurchasedWeight"] = (double)ndr["TotalPurchasedWeight"] + purchaseWeight;
                                ndr["TotalPurchasedPrice"] = (double)ndr["TotalPurchasedPrice"] + purchasePrice;

                                ndr["AveAge"] = (int)ndr["TotalPurchasedAgeDays"] / DAYS_IN_MONTH / (int)ndr["CowsPlaced"];
                                ndr["AvePurchasedWeight"] = (double)ndr["TotalPurchasedWeight"] / (int)ndr["CowsPlaced"];
                                ndr["AvePurchasedPrice"] = (double)ndr["TotalPurchasedPrice"] / (int)ndr["CowsPlaced"];
                            }
                        }
                        else
                            // Otherwise only count as an past-batch remainder
                            if (joinDate <= pStartDate)
                        {
                            // Animals that joined before pStartDate and stayed past pEndDate add
                            // the whole period inclusive: 1 Jan to 31 Mar of a non-leap year gives
                            // 90 days. Those that left within the period were counted by the sale
                            // branch.
                            if (movementDate == DateTime.MinValue || movementDate > pEndDate)
                            {
                                dt.Rows[monthNo]["TotalDaysOnFarm"] = (int)dt.Rows[monthNo]["TotalDaysOnFarm"] + (pEndDate - pStartDate).Days + 1;
                            }
                        }

                        // Reset per-animal accumulators before the next animal's rows.
                        divDays = 0;
                        totalDLWG = 0;
                        sale = 0;
                        purchasePrice = 0;
                        saleWeight = 0;
                        purchaseWeight = 0;
                        first = true;
                    }
                }
            }
            catch(Exception e)
			{
                // Any failure is rethrown with the NationalID of the row being processed as its
                // message and the original as inner exception.
                throw new Exception(dv[i]["NationalID"].ToString(), e);
            }

			AllocatedCostAnalysis ac = new AllocatedCostAnalysis( internalHerdID, eAllocationType.Herd );
			// The Total row's TotalDaysOnFarm, the herd's animal-days for the period, is passed to
			// the cost analysis.
			DataTable costTable = ac.BuildCostAnalysisTable( pStartDate, pEndDate, pMonthlyBreakdown, (int)dt.Rows[monthNo]["TotalDaysOnFarm"], pIncAnimals );

            // Copies costs row by row, with month row j reading cost row j. For the Total row with
            // days on farm, the values come from cost row j + 1, and per-head-per-day rates are
            // derived from them.
            for (int j = 0; j < dt.Rows.Count; j++)
			{
                int costIndex = j;
                if (j == monthNo)
                {
                    if ((int)dt.Rows[j]["TotalDaysOnFarm"] > 0)
                    {
                        costIndex++;
                        // Rate is period cost divided by animal-days: feed costing 3050 over 1000
                        // animal-days gives 3.05 per head per day.
                        dt.Rows[j]["MedicineCostPerHeadPerDay"] = ((double)costTable.Rows[costIndex]["Cost Medicine"] / (int)dt.Rows[j]["TotalDaysOnFarm"]);
                        dt.Rows[j]["FeedCostPerHeadPerDay"] = ((double)costTable.Rows[costIndex]["Cost FeedStuff"] / (int)dt.Rows[j]["TotalDaysOnFarm"]);
                        dt.Rows[j]["OtherCostPerHeadPerDay"] = ((double)costTable.Rows[costIndex]["NonStockCost"] / (int)dt.Rows[j]["TotalDaysOnFarm"]);
                        // Feed amount per head divides by the average head count, which is
                        // animal-days / period days in integer division: 1000 animal-days over a
                        // 100-day period gives 10 head.
                        if ((pEndDate - pStartDate).Days > 0)
                            dt.Rows[j]["FeedTonPerHead"] = ((double)costTable.Rows[costIndex]["Amount FeedStuff"] / ((int)dt.Rows[j]["TotalDaysOnFarm"] / (pEndDate - pStartDate).Days));
                    }
                }
                dt.Rows[j]["FeedCost"] = (double)costTable.Rows[costIndex]["Cost FeedStuff"];
				dt.Rows[j]["MedicineCost"] = (double)costTable.Rows[costIndex]["Cost Medicine"];
                // The feed amount is scaled by 1000 before use in FCR.
                double FeedAmount = (double)costTable.Rows[costIndex]["Amount FeedStuff"] * 1000;
                if (FeedAmount > 0 && (int)dt.Rows[j]["TotalDaysOnFarm"] > 0)
                {
                    // FCR multiplies AveDLWG by animal-days to get total gain and divides by the
                    // scaled feed amount. It is set only when both are positive.
                    dt.Rows[j]["FCR"] = (double)dt.Rows[j]["AveDLWG"] * (int)dt.Rows[j]["TotalDaysOnFarm"] / FeedAmount;
                }
                dt.Rows[j]["NonStockCost"] = (double)costTable.Rows[costIndex]["NonStockCost"];
                dt.Rows[j]["NonStockFeedCost"] = (double)costTable.Rows[costIndex]["NonStockFeedCost"];
                dt.Rows[j]["NonStockMedCost"] = (double)costTable.Rows[costIndex]["NonStockMedCost"];

                double allTotalcost = (double)costTable.Rows[costIndex]["Cost FeedStuff"] + (double)costTable.Rows[costIndex]["Cost Medicine"] + (double)costTable.Rows[costIndex]["NonStockCost"];
				// Profit is sale turnover less feed, medicine and non-stock costs.
				dt.Rows[j]["Profit"] = (double)dt.Rows[j]["TotalSaleTurnover"] - allTotalcost;

				if((double)dt.Rows[j]["Profit"] < 0)
				{
					// Only loss-making rows get a break-even price per kilo. It is the average
					// purchase price plus total cost per animal lifted, divided by the average
					// carcass-equivalent sale weight.
					dt.Rows[j]["BreakEvenPPK"] = ((double)dt.Rows[j]["AvePurchasedPrice"] + (allTotalcost / (int)dt.Rows[j]["CowsLifted"]) ) / (double)dt.Rows[j]["AveSaleWeight"];
				}
			}

			return dt;
		}

		/// <summary>
		/// Builds a table representing the monthly requirment for animal days
		/// on the server between the given dates.
		/// </summary>
		/// <param name="pStartDate">1st of the Month to start animal day calcs</param>
		/// <param name="pEndDate">1st of the Month to end animal day calcs</param>
		/// <returns>Datatable representing the monthly animal number requirements</returns>
		public DataTable GetMonthlyAnimalDays(DateTime pStartDate, DateTime pEndDate)
		{
			// Returns one row per month from pStartDate to pEndDate plus a Total row, each holding
			// the animal-days of the herd's current animals. Each animal is handled by case:
			// bought in the period and still present, bought and gone within it, or bought before
			// it.
			string dateFormat = "MM/yy";
            // Both dates should fall on the 1st of a month. Other dates are logged as an error and
            // processing continues.
            if (pStartDate.Day != 1 || pEndDate.Day != 1)
                new ErrorLog(new Exception(), "Bad dates passed " + pStartDate.ToShortDateString() + ":" + pEndDate.ToShortDateString());

			DataTable dt = new DataTable();
			DataColumn dc = new DataColumn("InternalHerdID", typeof(long));
			dt.Columns.Add(dc);
			dc = new DataColumn("Month");
			dt.Columns.Add(dc);
			dt.PrimaryKey = new DataColumn[] {dc};
			dc = new DataColumn("MonthNo", typeof(int));
			dt.Columns.Add(dc);

			dc = new DataColumn("AnimalDays", typeof(int));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);

			DataRow dr;
			int monthNo = 0;

			for(DateTime dtDate = pStartDate; dtDate <= pEndDate; dtDate = dtDate.AddMonths(1) )
			{
				dr = dt.NewRow();
				dr["MonthNo"] = monthNo;
				dr["Month"] = dtDate.ToString(dateFormat);
				dr["InternalHerdID"] = internalHerdID;
				dt.Rows.Add(dr);
				monthNo++;
			}

			dr = dt.NewRow();
			dr["MonthNo"] = monthNo;
			dr["InternalHerdID"] = internalHerdID;
			dr["Month"] = "Total";
			dt.Rows.Add(dr);

            AnimalManager.Herd herd = new AnimalManager.Herd(internalHerdID);
            DataView dv = new DataView(herd.ListAllHerd().Tables[0]);
            // Superceded records are excluded.
            dv.RowFilter = ("Superceded = 0" );
            dv.Sort = "InternalAnimalID";

			for(int i = 0; i < dv.Count; i++)
			{
				AnimalManager.eAnimalState state = (AnimalManager.eAnimalState)dv[i]["State"];
				DateTime movementDate = DateTime.MinValue;
				DateTime joinDate = (DateTime)dv[i]["JoinDate"];

				// Animals gone before the period, or joining on or after pEndDate, are skipped.
				if(state != AnimalManager.eAnimalState.Inherd
					&& (DateTime)dv[i]["DateOfMovement"] < pStartDate )
				{
					continue;
				}

				if(joinDate >= pEndDate )
					continue;


				if(state != AnimalManager.eAnimalState.Inherd)
				{
					movementDate = (DateTime)dv[i]["DateOfMovement"];
				}

				if( joinDate >= pStartDate && joinDate <= pEndDate ) //Purchased within period
				{
					if (movementDate > pEndDate || movementDate == DateTime.MinValue) //Still present at the end of the period
					{
						dt.Rows[monthNo]["AnimalDays"] = (int)dt.Rows[monthNo]["AnimalDays"] + (pEndDate - pStartDate).Days+1;

						DataRow ndr = dt.Rows.Find(joinDate.ToString(dateFormat));
						// The join month gets its remaining days including the join day: joining
						// on 20 Mar adds 31 − 20 + 1 = 12.
						ndr["AnimalDays"] = (int)ndr["AnimalDays"] + DateTime.DaysInMonth(joinDate.Year, joinDate.Month) - joinDate.Day+1;
						// Each later month before pEndDate gets its full length.
						for(DateTime dtDate = joinDate.AddMonths(1); dtDate < pEndDate; dtDate = dtDate.AddMonths(1))
						{
							if(dtDate.ToString(dateFormat) != movementDate.ToString(dateFormat) )
							{
								ndr = dt.Rows.Find(dtDate.ToString(dateFormat));
								ndr["AnimalDays"] = (int)ndr["AnimalDays"] + DateTime.DaysInMonth(dtDate.Year, dtDate.Month);
							}
						}
					}
					else //Purchased and finished within period
					{
						// Bought and gone within the period. The Total row gets the inclusive stay
						// and the movement month gets movementDate.Day. The join month gets the
						// rest of its days, and the months between get full lengths. Example: join
						// 20 Mar and leave 10 May give 12 + 30 + 10 = 52, matching the Total's 51
						// + 1.
						dt.Rows[monthNo]["AnimalDays"] = (int)dt.Rows[monthNo]["AnimalDays"] + (movementDate - joinDate).Days+1;

						DataRow ndr = dt.Rows.Find(movementDate.ToString(dateFormat));
						ndr["AnimalDays"] = (int)ndr["AnimalDays"] + movementDate.Day;
						ndr = dt.Rows.Find(joinDate.ToString(dateFormat));
						ndr["AnimalDays"] = (int)ndr["AnimalDays"] + DateTime.DaysInMonth(joinDate.Year, joinDate.Month) - joinDate.Day+1;
						// The movement month is excluded here because it already received
						// movementDate.Day.
						for(DateTime dtDate = joinDate.AddMonths(1); dtDate <= movementDate; dtDate = dtDate.AddMonths(1))
						{
							if(dtDate.ToString(dateFormat) != movementDate.ToString(dateFormat) )
							{
								ndr = dt.Rows.Find(dtDate.ToString(dateFormat));
								ndr["AnimalDays"] = (int)ndr["AnimalDays"] + DateTime.DaysInMonth(dtDate.Year, dtDate.Month);
							}
						}
					}
				}
				else if(joinDate < pStartDate ) //Purchased before the period
				{
					// Bought before the period and present after pStartDate: each month of the
					// period gets its full length except the movement month, and the Total row
					// gets the full period only when the animal stayed past pEndDate.
					if(movementDate == DateTime.MinValue || movementDate > pStartDate)
					{
                        if (movementDate > pEndDate || movementDate == DateTime.MinValue)
                        {
						    dt.Rows[monthNo]["AnimalDays"] = (int)dt.Rows[monthNo]["AnimalDays"] + (pEndDate - pStartDate).Days+1;
                        }
						for(DateTime dtDate = pStartDate; dtDate <= pEndDate; dtDate = dtDate.AddMonths(1))
						{
							if(dtDate.ToString(dateFormat) != movementDate.ToString(dateFormat) )
							{
								DataRow ndr = dt.Rows.Find(dtDate.ToString(dateFormat));
								ndr["AnimalDays"] = (int)ndr["AnimalDays"] + DateTime.DaysInMonth(dtDate.Year, dtDate.Month);
							}
						}
					}
					else
					{
						// Reached only when the animal left on pStartDate itself, since earlier
						// exits were skipped. With pStartDate on the 1st, this adds one day to the
						// Total row and one to that month, and the loop below does not run.
						dt.Rows[monthNo]["AnimalDays"] = (int)dt.Rows[monthNo]["AnimalDays"] + (movementDate - pStartDate).Days+1;
						DataRow ndr = dt.Rows.Find(movementDate.ToString(dateFormat));
						ndr["AnimalDays"] = (int)ndr["AnimalDays"] + movementDate.Day;						
						for(DateTime dtDate = pStartDate; dtDate < movementDate; dtDate = dtDate.AddMonths(1))
						{
							if(dtDate.ToString(dateFormat) != movementDate.ToString(dateFormat) )
							{
								ndr = dt.Rows.Find(dtDate.ToString(dateFormat));
								ndr["AnimalDays"] = (int)ndr["AnimalDays"] + DateTime.DaysInMonth(dtDate.Year, dtDate.Month);
							}
						}
					}
				}
			}

			return dt;
		}

        /// <summary>
        /// Generates a table showing the value of the given herd on the given date, summarised according to age.
        /// Default is months.
        /// </summary>
        /// <param name="pDate">Date to build table for</param>		
		/// <returns>A table of stock values</returns>
		public DataTable BuildStockValuationTable(DateTime pDate)
		{
            // Defaults to grouping by age (date of birth), with no batch rows.
            return BuildStockValuationTable(pDate, true, false);
        }




        /// <summary>
        /// Builds a one-row table counting live animals by how many months or weeks (pPeriodType)
        /// they lie from pDate. The reference date depends on pType: join date for TimeInHerd,
        /// birth date for Age, a projected date for TargetWeight, or the confirmed finish date.
        /// Periods 0..52 each get a count, the earliest and latest reference dates, and
        /// comma-joined IDs and national IDs. Later periods share one overflow count.
        /// </summary>
        public DataTable BuildPredictionTable(DateTime pDate, AnimalManager.eAvailabilityPredictionType pType, 
        string pPeriodType, double pTargetWeight)
		{
			DataTable dt = new DataTable();
			DataColumn dc;

			dc = new DataColumn("Date", typeof(DateTime));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalLiveToday", typeof(int));
			dt.Columns.Add(dc);
            			
			//Group Section
            for (int j = 0; j < 53; j++)
			{
                // Column names join pPeriodType and the index, e.g. "Week12", "Week12Min",
                // "Week12IDList".
                dc = new DataColumn(pPeriodType + j, typeof(int));
				dc.DefaultValue=0;
				dt.Columns.Add(dc);

				dc = new DataColumn(pPeriodType + j + "Min", typeof(DateTime));
				// Min starts far in the future and Max far in the past, so the first animal placed
				// in a period replaces both.
				dc.DefaultValue="01/01/9999";
				dt.Columns.Add(dc);

				dc = new DataColumn(pPeriodType + j + "Max", typeof(DateTime));
				dc.DefaultValue="01/01/1901";
				dt.Columns.Add(dc);

                dc = new DataColumn(pPeriodType + j + "Desc");
				dc.DefaultValue="";
				dt.Columns.Add(dc);

                dc = new DataColumn(pPeriodType + j + "IDList");
				dc.DefaultValue="";
				dt.Columns.Add(dc);
			}

			#region Section to build the Over 52 Columns

			dc = new DataColumn(pPeriodType + ">" + 52, typeof(int));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);

			
			#endregion
 
			DataRow dr;
			dr = dt.NewRow();


            BeefHerd beefHerd = new BeefHerd(internalHerdID);

            if (HerdType != null)
            {
                AnimalManager.Herd herdEntity = new AnimalManager.Herd(internalHerdID);
                if (((DataRow)herdEntity.ViewHerd())["HerdType"].ToString().Trim() != HerdType)
                {
                    // A herd whose trimmed HerdType differs is answered with the empty table:
                    // columns but no rows.
                    return dt;
                }
            }

            string schemeFilter = "";
            if (SchemeID != 0)
                schemeFilter = ("SchemeID = " + SchemeID);
            DataTable invt = new DataTable();

            string dateToUse = "JoinDate";
            int orderFac = 1;
            DataAccess da = new DataAccess();


            if (pType == AnimalManager.eAvailabilityPredictionType.TargetWeight)
            {
                // TargetWeight works from the live herd on pDate, reads its EstWeight and DLWG
                // columns and adds a computed TargetWeightDate. orderFac −1 turns dates after
                // pDate into positive periods.
                invt = beefHerd.ListLiveHerd(pDate, 30);
                invt.Columns.Add("TargetWeightDate", typeof(DateTime));
                dateToUse = "TargetWeightDate";
                orderFac = -1;

                for (int i = 0; i < invt.Rows.Count; i++)
                {
                    // Animals lacking a usable weight or gain, or already at the target, keep
                    // DateTime(0).
                    invt.Rows[i]["TargetWeightDate"] = new DateTime(0);
                    if (invt.Rows[i]["EstWeight"].ToString().Trim() != "" && invt.Rows[i]["DLWG"].ToString().Trim() != ""
                        && invt.Rows[i]["DLWG"].ToString().Trim() != "NaN" && invt.Rows[i]["DLWG"].ToString().Trim() != "0"
                        && pTargetWeight - (double)invt.Rows[i]["EstWeight"] > 0)
                    {
                        int weightToGo = 0;
                        int daysToTarget = 0;

                        try
                        {
                            // Days to target are truncated: target 600 kg, estimate 520 kg and
                            // gain 1.2 kg/day give 80 kg and 66 days. Failures are logged with the
                            // values involved, and the row keeps DateTime(0).
                            weightToGo = (int)(pTargetWeight - (double)invt.Rows[i]["EstWeight"]);
                            daysToTarget = (int)((double)weightToGo / (double)invt.Rows[i]["DLWG"]);

                            invt.Rows[i]["TargetWeightDate"] = pDate.AddDays(daysToTarget);
                        }
                        catch (Exception ex)
                        {

                            new ErrorLog(ex, weightToGo + ":" + daysToTarget + ":" + invt.Rows[i]["DLWG"]
                                + ":" + invt.Rows[i]["EstWeight"]);
                        }

                    }
                }
            }
            else
            {
                if (pType == AnimalManager.eAvailabilityPredictionType.Age)
                {
                    dateToUse = "DateOfBirth";
                }
                else if (pType == AnimalManager.eAvailabilityPredictionType.ConfirmedFinishDate)
                {
                    dateToUse = "ConfirmedFinishDate";
                    orderFac = -1;
                }
            }

            // Filter for the tables loaded below: current records of animals in the herd.
            string filter = String.Format("Superceded = '{0}' AND State = '{1}'", 0, (int)AnimalManager.eAnimalState.Inherd);

            // TimeInHerd and Age load Animal rows, and ConfirmedFinishDate joins AnimalPrediction.
            // TargetWeight keeps the live-herd table built above.
            if (pType == AnimalManager.eAvailabilityPredictionType.TimeInHerd ||
                pType == AnimalManager.eAvailabilityPredictionType.Age)
            {
                da.LoadDatabaseTable("InternalHerdID", internalHerdID, filter, "Animal");
                invt = da.ds.Tables[0];
            }
            else
            {
                if (pType == AnimalManager.eAvailabilityPredictionType.ConfirmedFinishDate)
                {                    
                    da.LoadJoinDatabaseTable("InternalAnimalID", "InternalHerdID", internalHerdID, "Animal", "AnimalPrediction", " AND " + filter);
                    invt = da.ds.Tables[0];
                }
            }
            DataView dv = new DataView(invt);

            
            if (schemeFilter != "")
                dv.RowFilter = schemeFilter;

			ArrayList animals = new ArrayList();

            if (pType == AnimalManager.eAvailabilityPredictionType.ConfirmedFinishDate)
            {
                // Newest prediction first, so the animals list below keeps each animal's latest
                // prediction and skips older ones.
                dv.Sort = "DateOfPrediction DESC"; 
            }

            int totalLive = 0;
			for(int i = 0; i < dv.Count; i++)
			{
                // Rows with an empty reference date are skipped, and each animal is counted once.
                if(dv[i][dateToUse].ToString().Trim() != ""  && !animals.Contains((long)dv[i]["InternalAnimalID"]))
                {
                    animals.Add((long)dv[i]["InternalAnimalID"]);
                    
                    DateTime baseDate = (DateTime)dv[i][dateToUse];

                    int numberOfDays = (pDate - baseDate).Days;

                    // The month period uses calendar month numbers only, ignoring years, and a
                    // positive difference has 12 taken off. With pDate in March, a date in May
                    // gives 3 − 5 = −2, which orderFac −1 turns into period 2.
                    int numberOfMonths = (int)((pDate.Month - baseDate.Month));
                    
                    if (numberOfMonths > 0)
                        numberOfMonths -= 12;

                    // Weeks replace months for "Week": days / 7 plus 0.5, cast to int. So 10 days
                    // give 1 and 11 give 2, while −20 days give −2, which orderFac −1 turns into
                    // 2.
                    if(pPeriodType == "Week")
                        numberOfMonths = (int) ((numberOfDays / 7.0) + 0.5);

                    numberOfMonths *= orderFac;

                    // Negative periods, i.e. dates on the wrong side of pDate, are not counted.
                    if (numberOfMonths >= 0)
                    {
                        if (numberOfMonths > 52)
                        {
                            totalLive++;
                            dr[pPeriodType + ">" + 52] = (int)dr[pPeriodType + ">" + 52] + 1;

                        }
                        else
                        {
                            totalLive++;
                            dr[pPeriodType + numberOfMonths] = (int)dr[pPeriodType + numberOfMonths] + 1;
                            // Min and Max are stored as short date text and read back with
                            // DateTime.Parse, both in the current culture.
                            if (DateTime.Parse(dr[pPeriodType + numberOfMonths + "Min"].ToString()) >= baseDate)
                                dr[pPeriodType + numberOfMonths + "Min"] = baseDate.ToShortDateString();

                            if (DateTime.Parse(dr[pPeriodType + numberOfMonths + "Max"].ToString()) <= baseDate)
                                dr[pPeriodType + numberOfMonths + "Max"] = baseDate.ToShortDateString();

                            //Describe the animal
                            dr[pPeriodType + numberOfMonths + "IDList"] =
                            dr[pPeriodType + numberOfMonths + "IDList"] + "," + dv[i]["InternalAnimalID"].ToString().Trim();

                            // Like IDList just above, Desc grows as a comma-prefixed list, e.g.
                            // ",101,205", so the text starts with a comma.
                            dr[pPeriodType + numberOfMonths + "Desc"] =
                            dr[pPeriodType + numberOfMonths + "Desc"] + "," + dv[i]["NationalID"].ToString().Trim();
                        }
                    }
                }
			}
			// TotalLiveToday counts only animals placed in a period or the overflow.
			dr["TotalLiveToday"] = totalLive;
			dr["Date"]=pDate;

			dt.Rows.Add(dr);

			return dt;
		}



		/// <summary>
		/// Values the herd on pDate in two passes. The first walks the live herd from ListLiveHerd
		/// to total purchase prices and feed, medicine and other costs, adding one row per purchase
		/// batch when pBatchBreakdown is set. The second counts animals present on pDate into month
		/// (0..30) and week (0..52) buckets by age, or by time since joining when pSummariseByAge
		/// is false. Those counts and the totals go into a final row whose Batch is "Total".
		/// </summary>
		public DataTable BuildStockValuationTable(DateTime pDate, bool pSummariseByAge, bool pBatchBreakdown)
		{
			DataTable dt = new DataTable();
			DataColumn dc;

			dc = new DataColumn("Date", typeof(DateTime));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalLiveToday", typeof(int));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalBoughtToday", typeof(int));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalSoldToday", typeof(int));
			dt.Columns.Add(dc);
			dc = new DataColumn("NoBoughtPriceNo", typeof(int));
			dt.Columns.Add(dc);
			dc = new DataColumn("NoBoughtPriceString", typeof(string));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalValue", typeof(double));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalCost", typeof(double));
			dt.Columns.Add(dc);
			dc = new DataColumn("AveCost", typeof(double));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalBreakeven", typeof(double));
			dt.Columns.Add(dc);
            dc = new DataColumn("Batch", typeof(string));
			dt.Columns.Add(dc);
            dc = new DataColumn("InternalHerdID", typeof(long));
			dt.Columns.Add(dc);

			string dateToUse = "DateOfBirth";
            if (!pSummariseByAge)
            {
                dateToUse = "JoinDate";
            }


            // Month buckets Month0..Month30 plus the overflow column "Month>30".
            int numberOfElements = 30;

            //Group Section
            for (int j = 0; j < numberOfElements + 1; j++)
            {
                dc = new DataColumn("Month" + j, typeof(int));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                dc = new DataColumn("Month" + j + "Min", typeof(DateTime));
                dc.DefaultValue = "01/01/9999";
                dt.Columns.Add(dc);

                dc = new DataColumn("Month" + j + "Max", typeof(DateTime));
                dc.DefaultValue = "01/01/1901";
                dt.Columns.Add(dc);
            }

            #region Section to build the Over 30 Columns

            dc = new DataColumn("Month" + ">" + numberOfElements, typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);

            #endregion


            int numberOfElements2 = 52;

            //Group Section
            for (int j = 0; j < numberOfElements2 + 1; j++)
            {
                dc = new DataColumn("Week" + j, typeof(int));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                // The week Min and Max columns are untyped strings, unlike the DateTime month
                // columns; both are compared through DateTime.Parse.
                dc = new DataColumn("Week" + j + "Min");
                dc.DefaultValue = "01/01/9999";
                dt.Columns.Add(dc);

                dc = new DataColumn("Week" + j + "Max");
                dc.DefaultValue = "01/01/1901";
                dt.Columns.Add(dc);
            }

            #region Section to build the Over 52 Columns

            dc = new DataColumn("Week" + ">" + numberOfElements2, typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);

            #endregion



            int bought = 0;
            int sold = 0;
            int total = 0;
            string noBoughtPriceID = "";
            int noBoughtPriceNo = 0;
            int noBoughtPriceWithCost = 0;
            int priceCount = 0;

            double totalPrice = 0;
            double totalValue = 0;
            double divDays = 0;
            double batchPrice = 0;
            double singleBatchValue = 0;
            DateTime batchDate = new DateTime(0);

            BeefHerd beefHerd = new BeefHerd(internalHerdID);

            if (HerdType != null)
            {
                AnimalManager.Herd herdEntity = new AnimalManager.Herd(internalHerdID);
                if (((DataRow)herdEntity.ViewHerd())["HerdType"].ToString().Trim() != HerdType)
                {
                    return dt;
                }
            }

            DataView dv = new DataView(beefHerd.ListLiveHerd(pDate, 30));

            string filter = "(BoughtDateSort > DateOfBirth) ";

            // Must be after the animal's birth date or any sale dates!!
            // Very naughty but some users were purchasing a calf when cow was
            // brought in to scheme - The pricing scheme still calculated the purchase date!!!
            if (SchemeID != 0)
                filter += " AND (SchemeID = " + SchemeID + ")";

            // Rows whose purchase sort date is not after birth are dropped, and SchemeID narrows
            // the rows to one scheme when set.
            dv.RowFilter = filter;

            int i = 0;
            try
            {
                // batchDate starts at the first row's purchase date. Batches are formed from
                // consecutive rows in the view's order, as no sort is set.
                if (dv.Count > 0)
                    batchDate = (DateTime)dv[0]["BoughtDateSort"];

                for (i = 0; i < dv.Count; i++)
                {
                    // Counts animals in the current batch.
                    singleBatchValue++;

                    if (dv[i]["BoughtPrice"].ToString().Trim() != "")
                    {
                        // A recorded price of zero adds the animal's NationalID to the
                        // missing-price list; a non-zero price counts toward the averages. An
                        // empty price counts as neither.
                        if ((double)dv[i]["BoughtPrice"] == 0)
                        {
                            noBoughtPriceID += (dv[i]["NationalID"].ToString().Trim() + " ");
                            noBoughtPriceNo++;
                        }
                        else
                        {
                            priceCount++;
                            noBoughtPriceWithCost++;
                        }
                        totalPrice += (double)dv[i]["BoughtPrice"];
                        batchPrice += (double)dv[i]["BoughtPrice"];
                    }



                    // Each cost adds to totalValue for the whole herd and to divDays for the
                    // current batch.
                    if (dv[i]["FeedCost"].ToString().Trim() != "")
                    {
                        totalValue += (double)dv[i]["FeedCost"];
                        divDays += (double)dv[i]["FeedCost"];
                    }

                    if (dv[i]["MedicineCost"].ToString().Trim() != "")
                    {
                        totalValue += (double)dv[i]["MedicineCost"];
                        divDays += (double)dv[i]["MedicineCost"];
                    }


                    if (dv[i]["OtherCost"].ToString().Trim() != "")
                    {
                        totalValue += (double)dv[i]["OtherCost"];
                        divDays += (double)dv[i]["OtherCost"];
                    }



                    if (pBatchBreakdown)
                    {
                        if (i + 1 != dv.Count)
                        {
                            // A batch continues while the next animal's purchase date is within 14
                            // days of the batch's first date. For a batch started 1 Mar, 10 Mar
                            // stays in it and 20 Mar closes it.
                            TimeSpan t = (DateTime)dv[i + 1]["BoughtDateSort"] - batchDate;

                            if (t.Days <= 14)
                                continue;
                        }

                        DataRow drb;
                        drb = dt.NewRow();
                        drb["TotalLiveToday"] = singleBatchValue;
                        drb["Batch"] = batchDate.ToShortDateString();
                        // Batch values are rounded half-to-even; AveCost divides the batch's
                        // prices by its animals with a non-zero price.
                        drb["TotalValue"] = Math.Round(batchPrice, MidpointRounding.ToEven);

                        if (noBoughtPriceWithCost > 0)
                            drb["AveCost"] = Math.Round(batchPrice / noBoughtPriceWithCost, MidpointRounding.ToEven);

                        drb["TotalCost"] = Math.Round(divDays, MidpointRounding.ToEven);
                        drb["TotalBreakeven"] = Math.Round(batchPrice + totalValue, MidpointRounding.ToEven);

                        dt.Rows.Add(drb);
                        singleBatchValue = 0;
                        noBoughtPriceWithCost = 0;
                        batchPrice = 0;
                        divDays = 0;

                        if (i + 1 < dv.Count)
                            batchDate = (DateTime)dv[i + 1]["BoughtDateSort"];

                        // Set after the row was added; the row is the same object, so the value
                        // still appears in the table.
                        drb["InternalHerdID"] = internalHerdID; 
                    }
                }
            }
            catch (Exception e)
            {
                // A failure is logged with the row index and ends the first pass; the age counts
                // below still run.
                new ErrorLog(e, i.ToString());
            }

			// Second pass over the herd list for pDate + 1, narrowed by SchemeID the same way.
			DataView dv2 = new DataView(new AnimalManager.Herd(internalHerdID).ListHerd(pDate.AddDays(1), false));
            
            if(SchemeID != 0)
                filter = "SchemeID = " + SchemeID;
            else
                filter = "";

            if(filter != "")
				dv2.RowFilter = filter;
			
			DataRow dr;
			dr = dt.NewRow();

            try
            {
                for (i = 0; i < dv2.Count; i++)
                {
                    // Animals joining after pDate are skipped, and those moving out on pDate count
                    // as sold, not live.
                    if (((DateTime)dv2[i]["JoinDate"]).Date > pDate.Date)
                        continue;

                    if (dv2[i]["DateOfMovement"].ToString().Trim() != "")
                    {
                        if (((DateTime)dv2[i]["DateOfMovement"]).Date == pDate.Date)
                        {
                            sold++;
                            continue;
                        }
                    }

                    // An animal joining on pDate counts as bought and also as live.
                    if (((DateTime)dv2[i]["JoinDate"]).Date == pDate.Date)
                    {
                        bought++;
                    }

                    // OK animal is alive, so add to number of live for day
                    total++;

                    DateTime baseDate = (DateTime)dv2[i][dateToUse];

                    TimeSpan theSpan = pDate - baseDate;

                    //Round off the days to the months, i.e. 29 days is 1 month
                    int numberOfDays = theSpan.Days;

                    // Days round to the nearest 30.5-day month: 45 days give 1 and 46 give 2.
                    int numberOfMonths = (int)((numberOfDays / DAYS_IN_MONTH) + 0.5);
                    // Weeks round the same way: 10 days give 1 and 11 give 2.
                    int numberOfWeeks = (int)((numberOfDays / 7.0) + 0.5);

                    // Beyond 30 months, or 52 weeks below, an animal goes to the overflow column
                    // and updates no Min/Max pair.
                    if (numberOfMonths > numberOfElements)
                    {
                        dr["Month" + ">" + numberOfElements] = (int)dr["Month" + ">" + numberOfElements] + 1;
                    }
                    else
                    {
                        dr["Month" + numberOfMonths] = (int)dr["Month" + numberOfMonths] + 1;
                        if (DateTime.Parse(dr["Month" + numberOfMonths + "Min"].ToString()) >= baseDate)
                            dr["Month" + numberOfMonths + "Min"] = baseDate.ToShortDateString();

                        if (DateTime.Parse(dr["Month" + numberOfMonths + "Max"].ToString()) <= baseDate)
                            dr["Month" + numberOfMonths + "Max"] = baseDate.ToShortDateString();
                    }

                    if (numberOfWeeks > numberOfElements2)
                    {
                        dr["Week" + ">" + numberOfElements2] = (int)dr["Week" + ">" + numberOfElements2] + 1;
                    }
                    else
                    {
                        dr["Week" + numberOfWeeks] = (int)dr["Week" + numberOfWeeks] + 1;
                        if (DateTime.Parse(dr["Week" + numberOfWeeks + "Min"].ToString()) >= baseDate)
                            dr["Week" + numberOfWeeks + "Min"] = baseDate.ToShortDateString();

                        if (DateTime.Parse(dr["Week" + numberOfWeeks + "Max"].ToString()) <= baseDate)
                            dr["Week" + numberOfWeeks + "Max"] = baseDate.ToShortDateString();
                    }
                }
            }
            catch (Exception e)
            {
                new ErrorLog(e, i.ToString() );
            }

            dr["Date"] = pDate;

			dr["TotalLiveToday"] = total;
			dr["TotalBoughtToday"] = bought;
			dr["TotalSoldToday"] = sold;

			dr["NoBoughtPriceNo"] = noBoughtPriceNo;
			dr["NoBoughtPriceString"] = noBoughtPriceID;

			// The Total row's money figures cover the whole first pass and are rounded
			// half-to-even; AveCost divides by animals with a non-zero price.
			dr["TotalValue"] = Math.Round(totalPrice, MidpointRounding.ToEven);
			if(priceCount > 0)
				dr["AveCost"] = Math.Round(totalPrice / priceCount, MidpointRounding.ToEven);
			
			dr["TotalCost"] = Math.Round(totalValue, MidpointRounding.ToEven);
			dr["TotalBreakeven"] = Math.Round(totalPrice + totalValue, MidpointRounding.ToEven);

            dr["Batch"] = "Total";

			dt.Rows.Add(dr);

			return dt;
		}


        /// <summary>
        /// Summarises a view of sold animals into one row per breed and sex, with a column per
        /// grade holding that grade's average PricePaid, plus Number and AveWeight over all grades.
        /// The view is re-sorted by breed, sex and grade so each combination is one contiguous run.
        /// PricePaid and SoldLiveWeight go through decimal.Parse, so an empty or non-numeric value
        /// throws.
        /// </summary>
        public static DataTable BuildPricingGradeGridSummaryTable(DataView pDv, bool pIsMirotia)
        {
            ListManager list = new ListManager("AnimalBreeds");

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Breed Sex");
			dt.Columns.Add(dc);
            dt.PrimaryKey = new DataColumn[] { dc };
            dc = new DataColumn("Number", typeof(decimal));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AveWeight", typeof(decimal));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
            // Grade columns are named after the grade enum, or the Mirotia grade enum when
            // pIsMirotia.
            string[] strNames = Enum.GetNames(typeof(AnimalManager.eBeefGradeType));
            if (pIsMirotia)
            {
                strNames = Enum.GetNames(typeof(AnimalManager.eMirotiaGrade));
            }
			
			for(int i = 0; i < strNames.Length; i++)
			{
				dc = new DataColumn(strNames[i], typeof(decimal));
				dc.DefaultValue=0;
				dt.Columns.Add(dc);
			}
			// Catch-all column for grades without a named column; renamed "Ungraded" at the end.
			dc = new DataColumn("0", typeof(decimal));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);

            pDv.Sort = "Breed,Sex,Grade";

            decimal tot = 0;
            decimal totWeight = 0;
            int count = 0;
            int totCount = 0;

            for (int i = 0; i < pDv.Count; i++)
            {
                count++;
                totCount++;
                tot += decimal.Parse(pDv[i]["PricePaid"].ToString().Trim());
                totWeight += decimal.Parse(pDv[i]["SoldLiveWeight"].ToString().Trim());

                // End of a breed/sex/grade run: its average price goes into the grade column of
                // the breed-and-sex row, which is found by key or created.
                if (i + 1 == pDv.Count
                    || pDv[i + 1]["Breed"].ToString().Trim() != pDv[i]["Breed"].ToString().Trim()
                    || pDv[i + 1]["Sex"].ToString().Trim() != pDv[i]["Sex"].ToString().Trim()
                    || pDv[i + 1]["Grade"].ToString().Trim() != pDv[i]["Grade"].ToString().Trim())
                {
                    string name = list.GetName(pDv[i]["Breed"].ToString().Trim());
                    string sex = ((AnimalManager.eAnimalSex)pDv[i]["Sex"]).ToString();

                    string grade = ((AnimalManager.eBeefGradeType)pDv[i]["Grade"]).ToString();
                    if (pIsMirotia)
                    {
                        grade = ((AnimalManager.eMirotiaGrade)pDv[i]["Grade"]).ToString();
                    }

                    DataRow dr = dt.Rows.Find(name + " " + sex);

                    if (dr == null)
                    {
                        dr = dt.NewRow();
                        dr["Breed Sex"] = name + " " + sex;
                        dt.Rows.Add(dr);
                    }

                    try
                    {
                        // A grade value with no enum name becomes its number, e.g. "7". With no
                        // column of that name the indexer throws, and the average goes to column
                        // "0" instead.
                        dr[grade] = Math.Round(tot / count, MidpointRounding.ToEven);
                    }
                    catch (Exception)
                    {
                        dr["0"] = Math.Round(tot / count, MidpointRounding.ToEven);
                    }
                    count = 0;
                    tot = 0;

                    // End of the breed/sex run as well: Number and AveWeight cover all its grades,
                    // so 3 animals graded A and 2 graded B give Number 5.
                    if (i + 1 == pDv.Count
                        || pDv[i + 1]["Breed"].ToString().Trim() != pDv[i]["Breed"].ToString().Trim()
                        || pDv[i + 1]["Sex"].ToString().Trim() != pDv[i]["Sex"].ToString().Trim())
                    {
                        dr["Number"] = totCount;
                        dr["AveWeight"] = Math.Round(totWeight / totCount, MidpointRounding.ToEven);
                        totWeight = 0;
                        totCount = 0;
                    }
                }
            }

            dt.Columns["0"].ColumnName = "Ungraded";

            return dt;
        }

		/// <summary>
		/// Summarises a view of animals by breed and sex: count, total and average PricePaid,
		/// average SoldLiveWeight, and the minimum and maximum positive price. A final "zSummary"
		/// row covers all animals, with TotalPrice and AvePrice over positive prices only and
		/// AveWeight over positive weights only. Values go through decimal.Parse.
		/// </summary>
		public static DataTable BuildPricingGridSummaryTable(DataView pDv)
		{
            ListManager list = new ListManager("AnimalBreeds");

			DataTable dt = new DataTable();
			DataColumn dc = new DataColumn("Breed Sex");
			dt.Columns.Add(dc);
			dt.PrimaryKey = new DataColumn[] {dc};
			dc = new DataColumn("Number", typeof(decimal));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalPrice", typeof(decimal));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AvePrice", typeof(decimal));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("AveWeight", typeof(decimal));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("MaxPrice", typeof(decimal));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);
			dc = new DataColumn("MinPrice", typeof(decimal));
			dc.DefaultValue=0;
			dt.Columns.Add(dc);

			pDv.Sort = "Breed,Sex";

			int totalWithSaleWeight = 0;
			int total = 0;
			int totalMatched = 0;
            decimal totalBuyPrice2 = 0;
			decimal totalWeight = 0;
            decimal totalWeight2 = 0;
            decimal totalSaleWeight = 0;
			decimal minSalePrice = 0;
			decimal maxSalePrice = 0;
            int count = 0;
			for(int i = 0; i < pDv.Count; i++)
			{
				count++;
				total++;

                decimal buyPrice = decimal.Parse(pDv[i]["PricePaid"].ToString().Trim());
                decimal saleWeight = decimal.Parse(pDv[i]["SoldLiveWeight"].ToString().Trim());

				if(buyPrice > 0)
				{
					// 0 marks an unset minimum, so the first positive price seeds it.
					if(minSalePrice == 0)
						minSalePrice = buyPrice;
					totalBuyPrice2 += buyPrice;
					totalMatched++;
					if(minSalePrice > buyPrice)
						minSalePrice = buyPrice;
					if(maxSalePrice < buyPrice)
						maxSalePrice = buyPrice;
				}
				if(saleWeight > 0)
				{
					totalSaleWeight += saleWeight;
					totalWithSaleWeight++;
				}

                // totalWeight holds the group's price sum and totalWeight2 its weight sum. The
                // group averages divide by all its animals, including those with zero price or
                // weight.
                totalWeight += buyPrice;
                totalWeight2 += saleWeight;


				if(i+1==pDv.Count || pDv[i+1]["Breed"].ToString().Trim() != pDv[i]["Breed"].ToString().Trim()
					|| pDv[i+1]["Sex"].ToString().Trim() != pDv[i]["Sex"].ToString().Trim())
				{
                    string name = list.GetName(pDv[i]["Breed"].ToString().Trim());
                    string sex = ((AnimalManager.eAnimalSex)pDv[i]["Sex"]).ToString();


					DataRow dr = dt.Rows.Find( name + " " + sex);
					if(dr == null)
					{
						dr = dt.NewRow();
                        dr["Breed Sex"] = name + " " + sex;
						dt.Rows.Add(dr);
					}

					dr["TotalPrice"] = totalWeight;
					// Example: prices 1000, 0 and 1200 give TotalPrice 2200, AvePrice 733 and
					// MinPrice 1000.
					dr["AvePrice"] = Math.Round(totalWeight / total, MidpointRounding.ToEven);
					dr["AveWeight"] = Math.Round(totalWeight2 / total, MidpointRounding.ToEven);
					dr["MinPrice"] = minSalePrice;
					dr["MaxPrice"] = maxSalePrice;
					dr["Number"] = total;
                    
                    
                    totalWeight2 = 0;
					total = 0;
					totalWeight = 0;
                    
					minSalePrice = 0;
					maxSalePrice = 0;
				}
			}

			DataRow drt = dt.NewRow();
			drt["Breed Sex"] = "zSummary";
			// count is never reset, so Number here is the total of all rows.
			drt["Number"] = count;
			drt["TotalPrice"] = totalBuyPrice2;
			if(totalMatched > 0)
			{
				drt["AvePrice"] = Math.Round(totalBuyPrice2 / totalMatched, MidpointRounding.ToEven);
			}
			if(totalWithSaleWeight > 0)
			{
				drt["AveWeight"] = Math.Round(totalSaleWeight / totalWithSaleWeight, MidpointRounding.ToEven);
			}
			
			dt.Rows.Add(drt);

			return dt;
		}


		/// <summary>
		/// Builds a table working back from the end date, through the period dates, to the start date,
		/// with a record of the number of each type of animal in the given table per period.
		/// </summary>
		/// <param name="pStartDate">1st of the Month to start summarising</param>
		/// <param name="pEndDate">End date of current period</param>
		/// <param name="pDt">All animals involved with this herd</param>
		/// <param name="pPeriodLength">Period Lengths to summarise to</param>
		/// <returns>A period table summarising animal numbers at necessary period</returns>
		public DataTable BuildReport(DateTime pStartDate, DateTime pEndDate, DataTable pDt, int pPeriodLength)
		{
			// Reads the columns BuildAnimalPerformanceTable produces: PurchaseDateSort,
			// SaleDateSort, PurchasePrice, SalePrice, State and InternalAnimalID. Period rows run
			// back from pEndDate in steps of pPeriodLength while not before pStartDate, so the
			// last row holds the earliest date. For example, 31 Mar back to 1 Mar in 14-day steps
			// gives 31 Mar, 17 Mar and 3 Mar.
			DataTable dt = new DataTable();
			DataColumn dc;

			dc = new DataColumn("Date", typeof(DateTime));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalLive", typeof(int));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalLiveCost", typeof(decimal));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalSold", typeof(int));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalSoldCost", typeof(decimal));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalBought", typeof(int));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalBoughtCost", typeof(decimal));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalDeath", typeof(int));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalDeathCost", typeof(decimal));
			dt.Columns.Add(dc);




			for(DateTime dtDate = pEndDate; dtDate >= pStartDate; dtDate = dtDate.AddDays(-pPeriodLength) )
			{
				DataRow dr = dt.NewRow();
				dr["Date"] = dtDate;
				dr["TotalLive"] = 0;
				dr["TotalLiveCost"] = 0;
				dr["TotalSold"] = 0;
				dr["TotalSoldCost"] = 0;
				dr["TotalBought"] = 0;
				dr["TotalBoughtCost"] = 0;
				dr["TotalDeath"] = 0;
				dr["TotalDeathCost"] = 0;
				dt.Rows.Add(dr);
			}


			DataView dv = new DataView(pDt);
			DateTime qDate = new DateTime(0);

			for(int i = 0; i < dv.Count; i++)
			{
				// Opening stock: animals bought on or before the earliest period date and not sold
				// by then count, with their purchase cost, in the last row.
				if( ((DateTime)dv[i]["PurchaseDateSort"]).Date <=  (DateTime)dt.Rows[dt.Rows.Count-1]["Date"])
				{
					// A SaleDateSort of DateTime(0) marks an animal without a movement, as
					// setAnimalData writes it for animals still in the herd.
					if((DateTime)dv[i]["SaleDateSort"] == new DateTime(0) || ((DateTime)dv[i]["SaleDateSort"]).Date > (DateTime)dt.Rows[dt.Rows.Count-1]["Date"] )
					{
						dt.Rows[dt.Rows.Count-1]["TotalLive"] = (int)dt.Rows[dt.Rows.Count-1]["TotalLive"] + 1;
						if(dv[i]["PurchasePrice"].ToString().Trim() != "")
							dt.Rows[dt.Rows.Count-1]["TotalLiveCost"] = (decimal)dt.Rows[dt.Rows.Count-1]["TotalLiveCost"] + decimal.Parse(dv[i]["PurchasePrice"].ToString().Trim());
					}
				}

				try	
				{					
				    // For each later period (qDate − length, qDate], a death, else a sale, else a
				    // purchase of the animal in that window changes that period's figures. Only
				    // the first matching case applies.
				    for(int j = 0; j < (dt.Rows.Count-1); j++)
				    {

					    qDate = (DateTime)dt.Rows[j]["Date"];

					    // State is compared by enum name because the performance table stores it
					    // as text.
					    if((dv[i]["State"].ToString().Trim() == AnimalManager.eAnimalState.Dead.ToString() )
						    && ((DateTime)dv[i]["SaleDateSort"]).Date > qDate.AddDays(-pPeriodLength).Date
						    && ((DateTime)dv[i]["SaleDateSort"]).Date <= qDate.Date )
					    {
						    dt.Rows[j]["TotalDeath"] = (int)dt.Rows[j]["TotalDeath"] + 1;
						    if(dv[i]["PurchasePrice"].ToString().Trim() != "")
						    {
							    dt.Rows[j]["TotalDeathCost"] = (decimal)dt.Rows[j]["TotalDeathCost"] + decimal.Parse(dv[i]["PurchasePrice"].ToString().Trim());
							    dt.Rows[j]["TotalLiveCost"] = (decimal)dt.Rows[j]["TotalLiveCost"] - decimal.Parse(dv[i]["PurchasePrice"].ToString().Trim());
						    }
						    dt.Rows[j]["TotalLive"] = (int)dt.Rows[j]["TotalLive"] - 1;
					    }
					    else if( ((DateTime)dv[i]["SaleDateSort"]).Date > qDate.AddDays(-pPeriodLength).Date
						    && ((DateTime)dv[i]["SaleDateSort"]).Date <= qDate.Date )
					    {
						    dt.Rows[j]["TotalSold"] = (int)dt.Rows[j]["TotalSold"] + 1;
						    if(dv[i]["SalePrice"].ToString().Trim() != "")
							    dt.Rows[j]["TotalSoldCost"] = (decimal)dt.Rows[j]["TotalSoldCost"] + decimal.Parse(dv[i]["SalePrice"].ToString().Trim());
						    dt.Rows[j]["TotalLive"] = (int)dt.Rows[j]["TotalLive"] - 1;
						    if(dv[i]["PurchasePrice"].ToString().Trim() != "")
							    dt.Rows[j]["TotalLiveCost"] = (decimal)dt.Rows[j]["TotalLiveCost"] - decimal.Parse(dv[i]["PurchasePrice"].ToString().Trim());


					    }
					    else if( ((DateTime)dv[i]["PurchaseDateSort"]).Date > qDate.AddDays(-pPeriodLength).Date
						    && ((DateTime)dv[i]["PurchaseDateSort"]).Date <= qDate.Date )
					    {
						    dt.Rows[j]["TotalBought"] = (int)dt.Rows[j]["TotalBought"] + 1;
						    if(dv[i]["PurchasePrice"].ToString().Trim() != "")
						    {
							    dt.Rows[j]["TotalBoughtCost"] = (decimal)dt.Rows[j]["TotalBoughtCost"] + decimal.Parse(dv[i]["PurchasePrice"].ToString().Trim());
							    dt.Rows[j]["TotalLiveCost"] = (decimal)dt.Rows[j]["TotalLiveCost"] + decimal.Parse(dv[i]["PurchasePrice"].ToString().Trim());
						    }
							dt.Rows[j]["TotalLive"] = (int)dt.Rows[j]["TotalLive"] + 1;
					    }
				    }
				}
				catch(Exception e)
				{
					new ErrorLog(e, " Cant categorise animal " 
						+ dv[i]["InternalAnimalID"] + " period end " + qDate + " sold "
						+ dv[i]["SaleDateSort"] + " bought " 
						+ dv[i]["PurchaseDateSort"]);
				}
				
			}

			//Add totalLive column by summing from start to finish date
			for(int i = dt.Rows.Count-2; i >= 0; i--)
			{
				dt.Rows[i]["TotalLive"] = (int)dt.Rows[i]["TotalLive"] + (int)dt.Rows[i+1]["TotalLive"];
				dt.Rows[i]["TotalLiveCost"] = (decimal)dt.Rows[i]["TotalLiveCost"] + (decimal)dt.Rows[i+1]["TotalLiveCost"];
			}




			// Pivots the period rows into a report with rows Stock, Cost, Bought, Cost, Sold,
			// Cost, Death and Cost (Order 1 to 8), and one column per period date in short date
			// text. HerdName and HerdCode are left empty.
			DataTable report = new DataTable();
			DataColumn repcol = new DataColumn("Group", typeof(string));
			report.Columns.Add(repcol);
			repcol = new DataColumn("Order", typeof(int));
			report.Columns.Add(repcol);
			repcol = new DataColumn("HerdName");
			report.Columns.Add(repcol);
			repcol = new DataColumn("HerdCode");
			report.Columns.Add(repcol);

			for(int i = 0; i < dt.Rows.Count; i++)
			{
				repcol = new DataColumn(((DateTime)dt.Rows[i]["Date"]).ToShortDateString());
				report.Columns.Add(repcol);
			}
			DataRow repRow;
			repRow = report.NewRow();
			repRow["Group"] = "Stock";
			repRow["Order"] = 1;
			report.Rows.Add(repRow);
			repRow = report.NewRow();
			repRow["Group"] = "Cost";
			repRow["Order"] = 2;
			report.Rows.Add(repRow);
			
			repRow = report.NewRow();
			repRow["Group"] = "Bought";
			repRow["Order"] = 3;
			report.Rows.Add(repRow);
			repRow = report.NewRow();
			repRow["Group"] = "Cost";
			repRow["Order"] = 4;
			report.Rows.Add(repRow);

			repRow = report.NewRow();
			repRow["Group"] = "Sold";
			repRow["Order"] = 5;
			report.Rows.Add(repRow);
			repRow = report.NewRow();
			repRow["Group"] = "Cost";
			repRow["Order"] = 6;
			report.Rows.Add(repRow);

			repRow = report.NewRow();
			repRow["Group"] = "Death";
			repRow["Order"] = 7;
			report.Rows.Add(repRow);
			repRow = report.NewRow();
			repRow["Group"] = "Cost";
			repRow["Order"] = 8;
			report.Rows.Add(repRow);

			for(int i = 0; i < dt.Rows.Count; i++)
			{
				string ds = ((DateTime)dt.Rows[i]["Date"]).ToShortDateString();
				report.Rows[0][ds] = dt.Rows[i]["TotalLive"];
				report.Rows[1][ds] = dt.Rows[i]["TotalLiveCost"];
				report.Rows[2][ds] = dt.Rows[i]["TotalBought"];
				report.Rows[3][ds] = dt.Rows[i]["TotalBoughtCost"];
				report.Rows[4][ds] = dt.Rows[i]["TotalSold"];
				report.Rows[5][ds] = dt.Rows[i]["TotalSoldCost"];
				report.Rows[6][ds] = dt.Rows[i]["TotalDeath"];
				report.Rows[7][ds] = dt.Rows[i]["TotalDeathCost"];
			}
			return report;
		}

		/// <summary>
		/// Groups animal performance rows by purchase date, or by sale date of sold animals when
		/// pIsSales. Each date gets one row with counts, weights, prices and carcass averages. The
		/// rows come from BuildAnimalPerformanceTableWithCost with no live price, so costs and
		/// carcass data are filled first.
		/// </summary>
		public DataTable BuildSummaryTable(DateTime pStartDate, DateTime pEndDate, bool pIsSales)
		{
			DataTable dt = new DataTable();
			DataColumn dc;


			dt.Columns.Add("Date", typeof(DateTime));
			dt.Columns.Add("TotalAnimals");
			dt.Columns.Add("Rejected", typeof(int));
			dt.Columns.Add("DestinationSource");
			dt.Columns.Add("Origin");
			dt.Columns.Add("NoSaleDataAnimals");                        
			dt.Columns.Add("TotalCarcasses");
			dc = new DataColumn("TotalLiveWeight", typeof(double));
			dt.Columns.Add(dc);
            dc = new DataColumn("TotalDeadWeight", typeof(double));
			dt.Columns.Add(dc);
			dc = new DataColumn("TotalPrice", typeof(double));
			dt.Columns.Add(dc);
			dc = new DataColumn("AvePrice", typeof(double));
			dt.Columns.Add(dc);
			dc = new DataColumn("AveKillOut", typeof(double));
			dt.Columns.Add(dc);
			dc = new DataColumn("AvePricePerKilo", typeof(double));
			dt.Columns.Add(dc);
			dc = new DataColumn("AveLiveWeight", typeof(double));
			dt.Columns.Add(dc);
			dc = new DataColumn("AveDeadWeight", typeof(double));
			dt.Columns.Add(dc);
			dt.Columns.Add("InternalHerdID", typeof(long));

			DataView dv = BuildAnimalPerformanceTableWithCost(pStartDate, pEndDate);
			string origin = "";
            string type = "Purchase";
			if(pIsSales)
			{
                type = "Sale";
                // Sold animals whose sale falls in the period; the string "Sold" matches the State
                // text that setAnimalData writes.
                dv.RowFilter = string.Format("State = 'Sold' and SaleDateSort >= '{0}' and SaleDateSort <= '{1}'" , pStartDate.ToShortDateString(), pEndDate.ToShortDateString() );
			}
            else
            {
                // Animals bought in the period, whatever their state.
                dv.RowFilter = string.Format("PurchaseDateSort >= '{0}' and PurchaseDateSort <= '{1}'" , pStartDate.ToShortDateString(), pEndDate.ToShortDateString() );
            }

            // Sorts by the text date column (SaleDate or PurchaseDate), descending, so rows of one
            // date are adjacent; the grouping below compares the same text.
            dv.Sort = type + "Date DESC";

			int totalAnimals = 0;
			int totalCarcasses = 0;
			int noSaleData = 0;
			int killoutCount = 0;
            int rejected = 0;

			double totalPrice = 0;
			double totalDeadWeight = 0;
			double totalLiveWeight = 0;
			double totalPpk = 0;
			double totalKillout = 0;
			int priceCount = 0;
			for(int i = 0; i < dv.Count; i++)
			{
                DateTime control = (DateTime)dv[i][type + "DateSort"];
                string date = dv[i][type + "Date"].ToString().Trim();

                if (!pIsSales)
                {
					// When summarising purchases, an animal now dead within 14 days of purchase
					// counts as rejected.
					if(dv[i]["State"].ToString().Trim() == AnimalManager.eAnimalState.Dead.ToString() )
					{
                        if ((((DateTime)dv[i]["SaleDateSort"] - (DateTime)dv[i]["PurchaseDateSort"]).Days < 14))
							rejected++;
					}
                }

                if (dv[i][type + "Price"].ToString().Trim() != "")
                {
                    totalPrice += double.Parse(dv[i][type + "Price"].ToString().Trim());
                    priceCount++;
                }

                // TotalAnimals counts animals with a weight; those without go to
                // NoSaleDataAnimals.
                if (dv[i][type + "Weight"].ToString().Trim() != "")
				{
					totalAnimals++;
					totalLiveWeight += double.Parse(dv[i][type + "Weight"].ToString().Trim());
				}
				else
				{
					noSaleData++;
				}

				// Carcass figures are added only for animals with a dead weight, and the kill-out
				// average covers those that also have a kill-out.
				if(dv[i]["DeadWeight"].ToString().Trim() != "")
				{
					totalDeadWeight += double.Parse(dv[i]["DeadWeight"].ToString().Trim());
					if(dv[i]["Killout"].ToString().Trim() != "")
					{
						totalKillout += double.Parse(dv[i]["Killout"].ToString().Trim());
						killoutCount++;
					}
					if(dv[i]["Ppk"].ToString().Trim() != "")
					{
						totalPpk += double.Parse(dv[i]["Ppk"].ToString().Trim());
					}
					totalCarcasses++;
				}
                if (pIsSales)
                {
                    // Destinations or origins are collected once each by a substring test, so a
                    // name contained in one already listed is not added.
                    if (origin.IndexOf(dv[i]["Destination"].ToString().Trim()) < 0)
                        origin += (" " + dv[i]["Destination"].ToString().Trim());
                }
                else
                {
                    if (origin.IndexOf(dv[i]["Origin"].ToString().Trim()) < 0)
                        origin += (" " + dv[i]["Origin"].ToString().Trim());
                }

				// The last row of this date writes the group row and resets the accumulators.
				if(i+1 == dv.Count || dv[i+1][type + "Date"].ToString().Trim() != date )
				{
					DataRow dr = dt.NewRow();

                    dr["Date"] = control;
					dr["DestinationSource"] = origin;
					dr["TotalAnimals"] = totalAnimals;
					dr["TotalCarcasses"] = totalCarcasses;
					dr["TotalLiveweight"] = totalLiveWeight;
					dr["TotalPrice"] = totalPrice;
					// When no animal in the group has a price, 0 / 0 in double arithmetic stores
					// NaN instead of throwing; AveLiveWeight behaves the same when no animal has a
					// weight.
					dr["AvePrice"] = totalPrice / priceCount;
					dr["NoSaleDataAnimals"] = noSaleData;
					dr["AveLiveWeight"] = totalLiveWeight / totalAnimals;
					dr["InternalHerdID"] = internalHerdID;
                    dr["Rejected"] = rejected;

					if(totalCarcasses > 0)
					{
						dr["TotalDeadweight"] = totalDeadWeight;
                        dr["AveDeadweight"] = totalDeadWeight / totalCarcasses;
						dr["AvePricePerKilo"] = totalPpk / totalCarcasses;
					}
					if(killoutCount > 0)
					{
						dr["AveKillout"] = totalKillout / killoutCount;
					}

                    killoutCount = 0;
					totalAnimals = 0;
					totalDeadWeight = 0;
					totalLiveWeight = 0;
					totalPrice  = 0;
					totalKillout = 0;
					totalCarcasses = 0;
					totalPpk = 0;
					noSaleData = 0;
					priceCount = 0;
                    rejected = 0;
					origin = "";
					dt.Rows.Add(dr);
				}
			}
			return dt;
		}

        public DataTable BuildSummarySalesTable(DateTime pStartDate, DateTime pEndDate)
        {
            // Sale-side summary.
            return BuildSummaryTable(pStartDate, pEndDate, true);
        }

        public DataTable BuildSummaryPurchaseTable(DateTime pStartDate, DateTime pEndDate)
        {
            // Purchase-side summary.
            return BuildSummaryTable(pStartDate, pEndDate, false);
        }




        public DataView BuildAnimalPerformanceTableWithCost
            (DateTime pStartDate, DateTime pEndDate )
        {
            // A live price of 0 means no estimated sale values for animals still present.
            return BuildAnimalPerformanceTableWithCost(pStartDate, pEndDate, 0);
        }

        /// <summary>
        /// Fills the carcass columns of each row in pDv from the CarcassInfo record of an animal
        /// with the same NationalID in any herd the consultant uses. pDv must already have
        /// FatClass, Grade, GradeFatClass, KillOut, KillOutText and DeadWeight columns; rows
        /// without a match stay unchanged.
        /// </summary>
        public void AppendFinalCarcassInfo(ref DataView pDv, long pConsultantEnterpriseID)
        {
            // For herds 5 and 9 the fragment becomes "AND Animal.Superceded = '0' AND
            // ((Animal.InternalHerdID = 5)  OR (Animal.InternalHerdID = 9) )".
            string filter = "AND Animal.Superceded = '0' AND (";
            AdminManager.Consultant c = new Consultant(pConsultantEnterpriseID);
            DataTable herds = c.ListInUseHerds();
            
            // An empty herd list is logged as an error and processing continues.
            if (herds.Rows.Count == 0)
                new ErrorLog(new Exception(), "No managed herds for Consultant EID " + pConsultantEnterpriseID);
            for (int i = 0; i < herds.Rows.Count; i++)
            {
                filter += string.Format
                    (   "(Animal.InternalHerdID = {0}) ",
                    herds.Rows[i]["InternalHerdID"]);

                if (i < herds.Rows.Count - 1)
                    filter += " OR ";
            }

            filter += ")";

            for (int i = 0; i < pDv.Count; i++)
            {
                DataRowView dr = pDv[i];
                string nationalID = dr["NationalID"].ToString().Trim();
                DataAccess da2 = new DataAccess();

                // One query per row, joining Herd, Animal and CarcassInfo on the row's NationalID.
                da2.LoadDoubleJoinDatabaseTable("InternalHerdID", "InternalAnimalID", "NationalID", nationalID, "Herd", "Animal", "CarcassInfo", filter);
                DataTable ci = da2.ds.Tables[0];

                if (ci.Rows.Count != 0)
                {
                    // Several matches are logged, and the first is used.
                    if (ci.Rows.Count > 1)
                        new ErrorLog(new Exception(), "More than one carcass for animal " + nationalID);

                    DataRow dr2 = ci.Rows[0];

                    dr["FatClass"] = (AnimalManager.eBeefFatClassType)dr2["FatClass"];
                    dr["Grade"] = (AnimalManager.eBeefGradeType)dr2["Grade"];
                    dr["GradeFatClass"] = AnimalManager.CarcassInfo.FormatGradeString(((AnimalManager.eBeefGradeType)dr2["Grade"]) + " " + ((AnimalManager.eBeefFatClassType)dr2["FatClass"]));
                    dr["KillOut"] = dr2["KillOutPercent"];
                    dr["KillOutText"] = string.Format("{0:F2}", ((double)dr2["KillOutPercent"]));
                    // Dead weight is ColdDeadWeight × KillOutPercent / 100: 600 × 55 / 100 = 330.
                    dr["DeadWeight"] = ((double)dr2["ColdDeadWeight"] * (double)dr2["KillOutPercent"]) / 100;
                }
            }
        }

		/// <summary>
		/// Builds a full performance table for an HerdBeefinfo - applying movements in and out
		/// and daily live weight gain. Can also include an estimated live weight and value for
		/// all animals still alive at the with an active live weight price being supplied.
		/// </summary>
		/// <param name="pStartDate">Start date of the period to be analysed</param>
		/// <param name="pEndDate">End date of the period to be analysed</param>
		/// <param name="perKiloLivePrice">0 if estimated sale price is not to be used</param>
		/// <returns>Datatable containing scheme performance data between the given dates</returns>
		public DataView BuildAnimalPerformanceTableWithCost
				(DateTime pStartDate, DateTime pEndDate, double perKiloLivePrice )
		{
            // Passes pCarcassOnly false, so costs and profit are computed along with carcass
            // details.
            return BuildAnimalPerformanceTableWithCost(pStartDate, pEndDate, perKiloLivePrice, false);
		}

        public DataView BuildAnimalPerformanceTableWithCost
            (DateTime pStartDate, DateTime pEndDate, double perKiloLivePrice, bool pCarcassOnly)
        {
            // Builds the per-animal table first, then adds cost and carcass columns to it.
            DataTable dt = BuildAnimalPerformanceTable(pStartDate, pEndDate, perKiloLivePrice);

            return BuildAnimalPerformanceTableWithCost(pStartDate, pEndDate, pCarcassOnly, dt);
        }

        /// <summary>
        /// Adds cost and carcass columns to pDt in place, fills them per animal and returns a view
        /// over pDt; a table that already has these columns makes Columns.Add throw. With
        /// pCarcassOnly only carcass fields are filled. Otherwise each animal's costs come from its
        /// days in each group, or from herd per-head-per-day rates when it has no group record, and
        /// Profit follows.
        /// </summary>
        public DataView BuildAnimalPerformanceTableWithCost
            (DateTime pStartDate, DateTime pEndDate, bool pCarcassOnly, DataTable pDt)
        {
            DataView dv = new DataView();

            DataColumn dc;

            dc = new DataColumn("FeedCost", typeof(double));
            dc.DefaultValue = 0;
            pDt.Columns.Add(dc);
            pDt.Columns.Add("OtherAnimalCostBreakdown", typeof(string));
            pDt.Columns.Add("GroupHistory", typeof(string));
            dc = new DataColumn("MedicineCost", typeof(double));
            dc.DefaultValue = 0;
            pDt.Columns.Add(dc);
            dc = new DataColumn("OtherAnimalCost", typeof(double));
            dc.DefaultValue = 0;
            pDt.Columns.Add(dc);
            dc = new DataColumn("OtherHerdCost", typeof(double));
            dc.DefaultValue = 0;
            pDt.Columns.Add(dc);
            pDt.Columns.Add("Profit", typeof(double));
            pDt.Columns.Add("DeadWeight", typeof(double));
            pDt.Columns.Add("SlaughterLiveWeight", typeof(double));
            pDt.Columns.Add("KillOut", typeof(double));
            pDt.Columns.Add("KillOutText", typeof(string));
            pDt.Columns.Add("GradeFatClass", typeof(string));
            pDt.Columns.Add("Ppk", typeof(double));
            pDt.Columns.Add("Grade", typeof(string));
            pDt.Columns.Add("FatClass", typeof(string));
            pDt.Columns.Add("SoldForBeef", typeof(bool));
            pDt.Columns.Add("Age", typeof(string));
            pDt.Columns.Add("Fatness", typeof(string));
            pDt.Columns.Add("Conformation", typeof(string));
            pDt.Columns.Add("Damage", typeof(string));
            pDt.Columns.Add("NumericGrade", typeof(int));
            pDt.Columns.Add("RibEyeScore", typeof(int));
            pDt.Columns.Add("MuscleColour", typeof(int));
            pDt.Columns.Add("KillSequence", typeof(int));

            DataTable totTable = new DataTable();

            DataView cv = new DataView(pDt);

            AllocatedCostAnalysis ac2 = new AllocatedCostAnalysis(internalHerdID, eAllocationType.Herd);

            if (!pCarcassOnly)
            {
                // Without the monthly breakdown the herd table holds only the Total row, so
                // Rows[0] gives the herd's per-head-per-day rates.
                totTable = BuildHerdPerformanceTable(pStartDate, pEndDate, false, false);

                // Fills the two tables read below: AnimalGroupDaysTable for each animal's
                // Group1..Group45 day counts, and GroupCostsTable for each group's TotalDays,
                // Feed, Medicine, NonStock and PerHeadPerDay.
                ac2.BuildGroupTables(pStartDate, pEndDate);
                dv = new DataView(ac2.AnimalGroupDaysTable);
            }

            // Build the animal costs and carcass details

            for (int i = 0; i < cv.Count; i++)
            {
                long animalID = (long)cv[i]["InternalAnimalID"];
                // Cleared for each animal and set only when a carcass record exists.
                cv[i]["SoldForBeef"] = (bool)false;

                if (!pCarcassOnly)
                {
                    AllocatedCostAnalysis ac = new AllocatedCostAnalysis(animalID, eAllocationType.Animal);

                    string text = "";

                    // Selects this animal's row of group days.
                    dv.RowFilter = string.Format("InternalAnimalID = '{0}'", animalID);

                    double feedCost = 0;
                    double medCost = 0;
                    if (dv.Count == 0)
                    {
                        // With no group days, costs are the herd's average rates times the
                        // animal's days on farm: 2.00 a day over 100 days gives a feed cost of
                        // 200.
                        cv[i]["FeedCost"] = ((double)totTable.Rows[0]["FeedCostPerHeadPerDay"] * (int)cv[i]["TotalDays"]);
                        cv[i]["MedicineCost"] = ((double)totTable.Rows[0]["MedicineCostPerHeadPerDay"] * (int)cv[i]["TotalDays"]);
                        // GetTotalCost returns the animal's own allocated costs with their feed
                        // and medicine parts in out parameters; those parts are subtracted from
                        // OtherAnimalCost and added to FeedCost and MedicineCost.
                        cv[i]["OtherAnimalCost"] = ac.GetTotalCost(out text, out feedCost, out medCost);
                        cv[i]["OtherAnimalCost"] = (double)cv[i]["OtherAnimalCost"] - (feedCost + medCost);
                        cv[i]["FeedCost"] = (double)cv[i]["FeedCost"] + feedCost;
                        cv[i]["MedicineCost"] = (double)cv[i]["MedicineCost"] + medCost;
                        cv[i]["OtherHerdCost"] = ((double)totTable.Rows[0]["OtherCostPerHeadPerDay"] * (int)cv[i]["TotalDays"]);
                    }
                    else
                    {
                        DataTable t = ac2.GroupCostsTable;
                        string group = "";

                        // For each group with days, the animal's share is the group cost / group
                        // days × its days there. Feed of 9000 over 3000 group days with 50 days in
                        // the group gives 150. Non-stock costs share the same way, and
                        // PerHeadPerDay adds a flat amount per day.
                        for (int j = 0; j < 45; j++)
                        {
                            int actualGroup = j + 1;
                            int totalDays = (int)t.Rows[j]["TotalDays"];

                            if (totalDays > 0)
                            {
                                int groupDays = (int)dv[0]["Group" + actualGroup.ToString()];

                                if (groupDays > 0)
                                {
                                    // GroupHistory lists groups and days, e.g. "Grp3,50d. ".
                                    group += string.Format("Grp{0},{1}d. ", actualGroup, groupDays);

                                    cv[i]["FeedCost"] = (double)cv[i]["FeedCost"] + ((double)t.Rows[j]["Feed"] / totalDays * groupDays);

                                    cv[i]["MedicineCost"] = (double)cv[i]["MedicineCost"] + ((double)t.Rows[j]["Medicine"] / totalDays * groupDays);
                                    cv[i]["OtherAnimalCost"] = (double)cv[i]["OtherAnimalCost"] + ((double)t.Rows[j]["NonStock"] / totalDays * groupDays);
                                    cv[i]["OtherAnimalCost"] = (double)cv[i]["OtherAnimalCost"] + ((double)t.Rows[j]["PerHeadPerDay"] * (groupDays));
                                }
                            }
                        }

                        cv[i]["OtherAnimalCost"] = (double)cv[i]["OtherAnimalCost"] + ac.GetTotalCost(out text, out feedCost, out medCost);

                        cv[i]["OtherAnimalCost"] = (double)cv[i]["OtherAnimalCost"] - (feedCost + medCost);
                        cv[i]["FeedCost"] = (double)cv[i]["FeedCost"] + feedCost;
                        cv[i]["MedicineCost"] = (double)cv[i]["MedicineCost"] + medCost;

                        cv[i]["GroupHistory"] = group;
                    }

                    // Column lookup falls back to ignoring case, so OtherAnimalCostBreakDown
                    // writes the OtherAnimalCostBreakdown column.
                    cv[i]["OtherAnimalCostBreakDown"] = text;


                    // Profit subtracts feed, medicine, other animal and other herd costs from
                    // TotalTurnover.
                    cv[i]["Profit"] = (double)cv[i]["TotalTurnover"] - ((double)cv[i]["FeedCost"] + (double)cv[i]["MedicineCost"] + (double)cv[i]["OtherAnimalCost"] + (double)cv[i]["OtherHerdCost"]);
                }



                
                // Carcass details are looked up for every animal in either mode.
                AnimalManager.CarcassInfo ci = new AnimalManager.CarcassInfo(animalID);
                ci.LoadFromDatabase();

                if (ci.Exists)
                {
                    cv[i]["FatClass"] = ((AnimalManager.eBeefFatClassType)ci.FatClass).ToString();
                    cv[i]["Grade"] = ((AnimalManager.eBeefGradeType)ci.Grade).ToString();
                    cv[i]["GradeFatClass"] = AnimalManager.CarcassInfo.FormatGradeString(((AnimalManager.eBeefGradeType)ci.Grade).ToString() + " " + ((AnimalManager.eBeefFatClassType)ci.FatClass).ToString());
                    // Live-to-carcass factor rounded to two places: a kill-out of 55% gives 1.82.
                    double lwFactor = (double)Math.Round(1 / ((double)ci.KillOutPercent / 100), 2, MidpointRounding.ToEven);
                    // Kill-out is shown unless all three hold: the factor equals the default for
                    // the sex (1.85 female, 1.82 male or bull), Conversion.IsUSA reports the herd,
                    // and RealSlaughterWeight is 0.
                    if (!((cv[i]["Sex"].ToString().Trim() == "Female" && lwFactor == 1.85)
                        || ((cv[i]["Sex"].ToString().Trim() == "Male" || cv[i]["Sex"].ToString().Trim() == "Bull") && lwFactor == 1.82))
                        || (!Conversion.IsUSA(internalHerdID) || ci.RealSlaughterWeight != 0))
                    {
                        cv[i]["KillOut"] = ci.KillOutPercent;
                        cv[i]["KillOutText"] = string.Format("{0:F2}", ci.KillOutPercent);
                        // When RealSlaughterWeight is 1, ColdDeadWeight rounded to 0.1 is also
                        // copied into SlaughterLiveWeight.
                        if (ci.RealSlaughterWeight == 1)
                            cv[i]["SlaughterLiveWeight"] = (double)Math.Round(ci.ColdDeadWeight, 1, MidpointRounding.ToEven);
                    }
                    // Dead weight as in AppendFinalCarcassInfo, rounded to one decimal place.
                    cv[i]["DeadWeight"] = (double)Math.Round(ci.ColdDeadWeight * ci.KillOutPercent / 100, 1, MidpointRounding.ToEven);
                    cv[i]["SoldForBeef"] = (bool)true;


                    try
                    {
                        // Price per kilo of carcass; a missing sale price makes the parse throw,
                        // and Ppk stays empty.
                        cv[i]["Ppk"] = double.Parse(cv[i]["SalePrice"].ToString().Trim()) / double.Parse(cv[i]["DeadWeight"].ToString().Trim());
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Age, conformation and damage are copied only when Age has text; any
                        // exception here is ignored.
                        if (ci.Age.ToString().Trim() != "")
                        {
                            cv[i]["Age"] = ((AnimalManager.eCarcassAgeType)ci.Age).ToString();
                            cv[i]["Conformation"] = ci.Conformation;
                            cv[i]["Damage"] = ci.Damage;
                        }
                    }
                    catch { }

                    cv[i]["Fatness"] = ci.Fatness;
                    cv[i]["NumericGrade"] = ci.NumericGrade;
                    cv[i]["RibEyeScore"] = ci.RibEyeScore;
                    cv[i]["MuscleColour"] = ci.MuscleColour;
                    // Notes from the carcass record replace the event notes written by
                    // BuildAnimalPerformanceTable.
                    cv[i]["Notes"] = ci.Notes;
                    cv[i]["KillSequence"] = ci.KillSequence;
                }
            }

            return cv;
        }

        public DataTable BuildAnimalPerformanceTable(DateTime pStartDate, DateTime pEndDate)
        {
            // Live price 0: no estimated sale values.
            return BuildAnimalPerformanceTable(pStartDate, pEndDate, 0);
        }

        public DataTable BuildAnimalPerformanceTable(DateTime pStartDate, DateTime pEndDate, double pLivePerKiloPrice)
        {
            BeefEvent be = new BeefEvent();
            // All of the herd's events for the period feed the per-animal builder.
            DataTable pDt = be.ListHerdBeefEvents(internalHerdID, pStartDate, pEndDate);

            return BuildAnimalPerformanceTable(pStartDate, pEndDate, pLivePerKiloPrice, pDt);
        }

        /// <summary>
        /// Builds an animal performance table using the data and columns from a BuildAnimalPerformanceTable(date, date)
        /// method and then applies the carcass data for the given animals. This includes grades, fat level, killing date, etc.
        /// </summary>
        /// <param name="pDt"></param>
        /// <returns>A dataview as encountered with the above overloaded method.</returns>
        public DataView BuildAnimalPerformanceTableWithCarcass(DataTable pDt)
        {
            // Get live data first
            // Use all available dates as finding date range might not give desired result!
            DataTable probdt = BuildAnimalPerformanceTable(DateTime.Now.AddYears(-3), DateTime.Now, 0, pDt);

            // pCarcassOnly true leaves the cost columns at their default 0 and Profit empty; the
            // three-year window ending now supplies the end date used for ages, days and estimated
            // weights.
            return BuildAnimalPerformanceTableWithCost(DateTime.Now.AddYears(-3), DateTime.Now, true, probdt);
        }

        /// <summary>
        /// Turns event rows into one row per animal, sorted by animal, event type and date. Weigh
        /// events give pooled gain, purchase weight, the first three later weighings and the latest
        /// weight; Price events give purchase and sale prices and turnover. At each animal's last
        /// row setAnimalData fills its details, derived figures are added and accumulators reset.
        /// When bound to a herd, animals joining or moving in the period without event rows are
        /// appended.
        /// </summary>
        public DataTable BuildAnimalPerformanceTable(DateTime pStartDate, DateTime pEndDate, double pLivePerKiloPrice, DataTable pDt)
		{
			
			double totalDLWG = 0;
			int days = 0;
			long animalID = 0;
            double totalTurnover = 0;

			double purchaseWeight = 0;
			double purchasePrice = 0;
			double saleWeight = 0;
			double salePrice = 0;
            double lastWeight = 0;
			DateTime lastWeighDate = new DateTime(0);

            int firstWeightDays = 0;
            double firstWeight = 0;
            int secondWeightDays = 0;
            double secondWeight = 0;
            int thirdWeightDays = 0;
            double thirdWeight = 0;

            // herdWeigh stays true when the instance is bound to a herd. With herd ID 0 the herd
            // is taken from the first row, herd names come from each source row, and the extra
            // pass at the end is skipped.
            bool herdWeigh = true;

            if (internalHerdID == 0)
            {
                herdWeigh = false;

                if (pDt.Rows.Count > 0)
                {
                    // The adopted herd ID stays on the instance for later calls, and herd is
                    // created without LoadFromDatabase.
                    internalHerdID = (long)pDt.Rows[0]["InternalHerdID"];
                    herd = new AnimalManager.HerdBeefInfo(internalHerdID);
                }
            }

            long herdID;
            // The Mirotia plug-in check decides which grade enum setAnimalData uses.
            bool isMirotia = UserPlugIn.CheckForPlugInFromHerdID(internalHerdID, ePlugIns.Mirotia, out herdID);

            int turnoverDays = 0;

                #region Declarations

                DataTable dt = new DataTable();
                DataColumn dc;
                dc = new DataColumn("NationalID");
                dt.Columns.Add(dc);

                dc = new DataColumn("FreezeBrand");
                dt.Columns.Add(dc);


                dc = new DataColumn("DamID");
                dt.Columns.Add(dc);
                dc = new DataColumn("Sire");
                dt.Columns.Add(dc);
                dc = new DataColumn("Origin");
                dt.Columns.Add(dc);
                dc = new DataColumn("Destination");
                dt.Columns.Add(dc);
                dc = new DataColumn("PurchaseDate");
                dt.Columns.Add(dc);
                dc = new DataColumn("PurchaseDateSort", typeof(DateTime));
                dt.Columns.Add(dc);
                dc = new DataColumn("PurchasePrice");
                dt.Columns.Add(dc);
                dc = new DataColumn("PurchaseWeight");
                dt.Columns.Add(dc);
                dc = new DataColumn("SalePrice");
                dt.Columns.Add(dc);
                dc = new DataColumn("SchemeEntryPrice");
                dt.Columns.Add(dc);
                dc = new DataColumn("SchemeEntryWeight");
                dt.Columns.Add(dc);
                dc = new DataColumn("SchemeTransferPrice");
                dt.Columns.Add(dc);
                dc = new DataColumn("SaleWeight");
                dt.Columns.Add(dc);
                dc = new DataColumn("SaleDate");
                dt.Columns.Add(dc);
                dc = new DataColumn("SaleDateSort", typeof(DateTime));
                dt.Columns.Add(dc);
                dc = new DataColumn("TotalTurnover", typeof(double));
                dt.Columns.Add(dc);
                dc = new DataColumn("TotalTurnoverText");
                dt.Columns.Add(dc);
                dc = new DataColumn("TotalDays", typeof(int));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
                dc = new DataColumn("ReadyToMove", typeof(int));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
                dc = new DataColumn("TurnoverPerMonth", typeof(double));
                dt.Columns.Add(dc);
                dc = new DataColumn("TurnoverPerMonthText");
                dt.Columns.Add(dc);
                dc = new DataColumn("TotalWeightGain", typeof(double));
                dt.Columns.Add(dc);
                dc = new DataColumn("AgeMovement");
                dt.Columns.Add(dc);
                dc = new DataColumn("AgeCurrent");
                dt.Columns.Add(dc);
                dc = new DataColumn("State");
                dt.Columns.Add(dc);
                dc = new DataColumn("Sex");
                dt.Columns.Add(dc);
                dc = new DataColumn("Breed");
                dt.Columns.Add(dc);
                dc = new DataColumn("Location");
                dt.Columns.Add(dc);
                dc = new DataColumn("Group");
                dt.Columns.Add(dc);
                dc = new DataColumn("Batch");
                dt.Columns.Add(dc);
                dc = new DataColumn("InGrade");
                dt.Columns.Add(dc);                
                dc = new DataColumn("ListBoxText");
                dt.Columns.Add(dc);
                dc = new DataColumn("InternalAnimalID", typeof(long));
                dt.Columns.Add(dc);
                dc = new DataColumn("MovementOutID", typeof(long));
                dt.Columns.Add(dc);
                dc = new DataColumn("DailyLiveWeightGain", typeof(double));
                dt.Columns.Add(dc);
                dc = new DataColumn("LastWeight", typeof(double));
                dt.Columns.Add(dc);
                dc = new DataColumn("EstWeight", typeof(double));
                dt.Columns.Add(dc);
                dc = new DataColumn("ShortTag", typeof(int));
                dt.Columns.Add(dc);
                dc = new DataColumn("SchemeID", typeof(int));
                dt.Columns.Add(dc);
                dc = new DataColumn("SchemeIDText", typeof(string));
                dt.Columns.Add(dc);
                dc = new DataColumn("DateOfBirthText");
                dt.Columns.Add(dc);
                dc = new DataColumn("DateOfBirth", typeof(DateTime));
                dt.Columns.Add(dc);
                dc = new DataColumn("HerdName");
                dt.Columns.Add(dc);
                dc = new DataColumn("HerdCode");
                dt.Columns.Add(dc);
                dc = new DataColumn("ExitDueDate");
                dt.Columns.Add(dc);
                dc = new DataColumn("NegativeBVDDate");
                dt.Columns.Add(dc);
                dc = new DataColumn("MedHistory");
                dt.Columns.Add(dc);
                dc = new DataColumn("ScoreHistory");
                dt.Columns.Add(dc);
                dc = new DataColumn("Notes");
                dt.Columns.Add(dc);
                dc = new DataColumn("TargetFinishDate", typeof(DateTime));
                dt.Columns.Add(dc);
                dc = new DataColumn("ConfirmedFinishDate", typeof(DateTime));
                dt.Columns.Add(dc);
                dc = new DataColumn("TargetFinishDateText");
                dt.Columns.Add(dc);
                dc = new DataColumn("ConfirmedFinishDateText");
                dt.Columns.Add(dc);
                dc = new DataColumn("FrameScore");
                dt.Columns.Add(dc);

                dc = new DataColumn("FirstWeight", typeof(double));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
                dc = new DataColumn("FirstWeightDays", typeof(int));
                dt.Columns.Add(dc);
                dc = new DataColumn("FirstWeightDLWG", typeof(double));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                dc = new DataColumn("SecondWeight", typeof(double));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
                dc = new DataColumn("SecondWeightDays", typeof(int));
                dt.Columns.Add(dc);
                dc = new DataColumn("SecondWeightDLWG", typeof(double));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                dc = new DataColumn("ThirdWeight", typeof(double));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
                dc = new DataColumn("ThirdWeightDays", typeof(int));
                dt.Columns.Add(dc);
                dc = new DataColumn("ThirdWeightDLWG", typeof(double));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                dc = new DataColumn("FourWeekCorrectedWeight", typeof(double));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
                dc = new DataColumn("EightWeekCorrectedWeight", typeof(double));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
                dc = new DataColumn("TwelveWeekCorrectedWeight", typeof(double));
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                #endregion

                DataView dv = new DataView( pDt );
                AnimalManager.Herd herdEntity = new AnimalManager.Herd(internalHerdID);
                DataRow targetHerdRow = null;

                // Include the herd name within each row when running the beef analysis
                string herdName = "";
                // The herd record is read only for a positive herd ID; it supplies the herd name
                // when bound to a herd, and the herd type for the breed list. A blank name falls
                // back to the ministry herd number.
                if (internalHerdID > 0)
                {
                    targetHerdRow = herdEntity.ViewHerd();

                    if (herdWeigh)
                    {
                        herdName = ((DataRow)targetHerdRow)["FriendlyName"].ToString().Trim();

                        if (herdName == "")
                            herdName = ((DataRow)targetHerdRow)["MinistryHerdNumber"].ToString().Trim();
                    }
                }

                System.Collections.ArrayList animals = new ArrayList();
                dv.Sort = ("InternalAnimalID, EventType, DoneDate ASC");

                bool first = true;

                string breedListName = "AnimalBreeds";
                // Breed names come from the sheep or pig list for those herd types, otherwise from
                // "AnimalBreeds".
                if (internalHerdID > 0)
                {
                    if ((AnimalManager.eAnimalType)targetHerdRow["HerdType"] == AnimalManager.eAnimalType.Sheep)
                        breedListName = "SheepBreeds";
                    else if ((AnimalManager.eAnimalType)targetHerdRow["HerdType"] == AnimalManager.eAnimalType.Pig)
                        breedListName = "PigBreeds";
                }

                IDManagement.ListManager listManager = new ListManager(breedListName);

                // Collects each event row's Notes, separated by spaces; written to the animal's
                // Notes column when its row is built.
                string movementDate = "";

                for (int i = 0; i < dv.Count; i++)
                {
                    // Rows without an event type skip the accumulation but still reach the
                    // end-of-animal check below.
                    if (dv[i]["EventType"].ToString().Trim() != "")
                    {
                        AnimalManager.eAnimalState state = (AnimalManager.eAnimalState)dv[i]["State"];
                        eBeefEventType eventType = (eBeefEventType)dv[i]["EventType"];
                        animalID = (long)dv[i]["InternalAnimalID"];
                        DateTime doneDate = (DateTime)dv[i]["DoneDate"];
                                                
                        movementDate += (" " + dv[i]["Notes"].ToString().Trim());

                        if (eventType == eBeefEventType.Weigh)
                        {
                            double weight;

                            weight = 0;
                            // An empty weight is read as zero and, like any non-positive weight,
                            // ignored.
                            if (dv[i]["Weight"].ToString().Trim() != "")
                                weight = (double)dv[i]["Weight"];

                            // Don't count if the weight is zero
                            if (weight > 0)
                            {
                                if (first && herd.BeefEnterpriseType != (int)EnterpriseManager.Enterprise.eBeefEnterpriseType.Post)
                                {
                                    first = false;
                                }

                                // Record the purchase weight and the first three weighings after joining
                                if (dv[i]["JoinDate"] != null)
                                {
                                    // A join-day weighing is the purchase weight. The next three
                                    // later weighings fill first, second and third in date order,
                                    // each with its days since the previous one: weighings 28, 56
                                    // and 84 days after joining give 28, 28 and 28.
                                    if (((DateTime)dv[i]["DoneDate"]).Date == ((DateTime)dv[i]["JoinDate"]).Date)
                                    {
                                        purchaseWeight = weight;
                                    }
                                    else if (firstWeight == 0)
                                    {
                                        firstWeight = weight;
                                        firstWeightDays = (doneDate.Date - ((DateTime)dv[i]["JoinDate"]).Date).Days;
                                    }
                                    else if (secondWeight == 0)
                                    {
                                        secondWeight = weight;
                                        secondWeightDays = (doneDate.Date - ((DateTime)dv[i]["JoinDate"]).Date).Days - firstWeightDays;
                                    }
                                    else if (thirdWeight == 0)
                                    {
                                        thirdWeight = weight;
                                        thirdWeightDays = (doneDate.Date - ((DateTime)dv[i]["JoinDate"]).Date).Days - (secondWeightDays + firstWeightDays);
                                    }
                                }
                                
                                // saleWeight and lastWeight end up as the animal's latest positive
                                // weighing.
                                saleWeight = weight;

                                lastWeight = weight;
                                lastWeighDate = (DateTime)dv[i]["DoneDate"];

                                // Pairs only with the next weighing of the same animal when that
                                // one is also positive; the span is inclusive (+1).
                                if (i + 1 != dv.Count && animalID == (long)dv[i + 1]["InternalAnimalID"]
                                    && (eBeefEventType)dv[i + 1]["EventType"] == eBeefEventType.Weigh
                                    && (double)dv[i + 1]["Weight"] > 0)
                                {
                                    DateTime doneDate2 = (DateTime)dv[i + 1]["DoneDate"];
                                    double weight2 = (double)dv[i + 1]["Weight"];

                                    totalDLWG += weight2 - weight;
                                    days += (doneDate2 - doneDate).Days + 1;
                                }
                            }
                        }
                        else if (eventType == eBeefEventType.Price)
                        {
                            double price;

                            price = 0;

                            if (dv[i]["Price"] != null)
                                price = (double)dv[i]["Price"];

                            // Only positive prices are used, and a single one defaults to the
                            // purchase price.
                            if (price > 0)
                            {
                                purchasePrice = price;

                                if (i + 1 != dv.Count)
                                {
                                    // Two different consecutive prices of one animal are purchase
                                    // then sale, giving turnover over their inclusive span. i++
                                    // consumes the sale price, and a third consecutive price is
                                    // skipped too. Equal consecutive prices fall through to the
                                    // check below.
                                    if (animalID == (long)dv[i + 1]["InternalAnimalID"]
                                        && (eBeefEventType)dv[i + 1]["EventType"] == eBeefEventType.Price
                                        && price != (double)dv[i + 1]["Price"])
                                    {
                                        DateTime doneDate2 = (DateTime)dv[i + 1]["DoneDate"];
                                        double price2 = (double)dv[i + 1]["Price"];
                                        totalTurnover += price2 - price;
                                        turnoverDays += (doneDate2 - doneDate).Days + 1;

                                        salePrice = price2;
                                        purchasePrice = price;

                                        i++;

                                        if (i + 1 != dv.Count && animalID == (long)dv[i + 1]["InternalAnimalID"]
                                            && (eBeefEventType)dv[i + 1]["EventType"] == eBeefEventType.Price)
                                        {
                                            i++;
                                        }
                                    }
                                    else if ((AnimalManager.eAnimalState)dv[i]["State"] == AnimalManager.eAnimalState.Sold)
                                    {
                                        // For a sold animal, a single price on the join day is the
                                        // purchase price. One dated within a day either side of
                                        // the movement date is the sale price, with no purchase
                                        // price.
                                        DateTime doneDate2 = ((DateTime)dv[i]["DoneDate"]).Date;
                                        DateTime moveDate = ((DateTime)dv[i]["DateOfMovement"]).Date;
                                        DateTime joinDate = ((DateTime)dv[i]["JoinDate"]).Date;

                                        if (doneDate2 == joinDate)
                                        {
                                            salePrice = 0;
                                            purchasePrice = price;
                                        }
                                        else if (doneDate2.CompareTo(moveDate.AddDays(-1)) >= 0 && doneDate2.CompareTo(moveDate.AddDays(1)) <= 0)
                                        {
                                            salePrice = price;
                                            purchasePrice = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The animal's last row: build its output row.
                    if (i+1 == dv.Count || (long)dv[i + 1]["InternalAnimalID"] != animalID)
                    {
                        // IDs are kept as trimmed text so the second pass can skip animals already
                        // listed.
                        animals.Add(dv[i]["InternalAnimalID"].ToString().Trim());

                        DataRow dr = dt.NewRow();
                        // EstWeight starts at 0 so the cast in the estimated-sale check below
                        // works for animals without weighing pairs.
                        dr["EstWeight"] = 0;

                        setAnimalData
                            ( dv[i],
                            ref dr,
                            listManager,
                            pEndDate,
                            isMirotia,
                            herdName );

                        dr["PurchaseWeight"] = string.Format("{0:F0}", purchaseWeight);
                        dr["PurchasePrice"] = purchasePrice;
                        dr["TotalTurnover"] = totalTurnover;

                        dr["Notes"] = movementDate;

                        if (days > 0)
                        {
                            // Gain is rounded to two places half-to-even and clamped at 0.
                            dr["DailyLiveWeightGain"] = totalDLWG / days;
                            dr["DailyLiveWeightGain"] = (double)Math.Round((double)dr["DailyLiveWeightGain"], 2, MidpointRounding.ToEven);
                            if ((double)dr["DailyLiveWeightGain"] < 0)
                                dr["DailyLiveWeightGain"] = 0;

                            // Weighed within 5 days of pEndDate, the last weight is used as it
                            // stands; otherwise it is projected: 400 kg twenty days before the end
                            // at 1.2 kg/day gives 424.
                            if ((pEndDate - lastWeighDate).Days < 5)
                            {
                                dr["EstWeight"] = lastWeight;
                            }
                            else
                            {
                                double estWeight = lastWeight + ((double)dr["DailyLiveWeightGain"] * (pEndDate - lastWeighDate).Days);
                                dr["EstWeight"] = (double)Math.Round(estWeight, 0, MidpointRounding.ToEven);
                            }

                            dr["FirstWeight"] = firstWeight;
                            dr["FirstWeightDays"] = firstWeightDays;
                            if (firstWeightDays > 0)
                            {
                                // Gain from purchase to the first weighing; with no join-day
                                // weighing purchaseWeight is 0, so the whole first weight counts
                                // as gain.
                                dr["FirstWeightDLWG"] = (firstWeight - purchaseWeight) / firstWeightDays;
                                dr["FirstWeightDLWG"] = (double)Math.Round((double)dr["FirstWeightDLWG"], 2, MidpointRounding.ToEven);

                                // The four-week corrected weight projects the first weighing to
                                // day 28, only for intervals of 16 to 40 days: 350 kg on day 21 at
                                // 1.0 kg/day gives 357.
                                if (16 <= firstWeightDays && firstWeightDays <= 40 && double.Parse(dr["FirstWeight"].ToString().Trim()) > 0)
                                {
                                    dr["FourWeekCorrectedWeight"] = (double)dr["FirstWeightDLWG"] * (28 - (int)dr["FirstWeightDays"])
                                                + (double)dr["FirstWeight"];
                                }
                            }

                            dr["SecondWeight"] = secondWeight;
                            if (secondWeightDays > 0)
                            {
                                // SecondWeightDays is stored cumulative from joining, while the
                                // gain and the 16–40 check use the interval. The eight-week
                                // projection uses the cumulative days: first at 28 and second 30
                                // days later gives 56 − 58 = −2 days of gain.
                                dr["SecondWeightDays"] = secondWeightDays + firstWeightDays;
                                dr["SecondWeightDLWG"] = (secondWeight - firstWeight) / secondWeightDays;
                                dr["SecondWeightDLWG"] = (double)Math.Round((double)dr["SecondWeightDLWG"], 2, MidpointRounding.ToEven);

                                if (16 <= secondWeightDays && secondWeightDays <= 40 && (double)dr["SecondWeight"] > 0)
                                {
                                    dr["EightWeekCorrectedWeight"] = (double)dr["SecondWeightDLWG"] * (56 - (int)dr["SecondWeightDays"])
                                        + (double)dr["SecondWeight"];
                                }
                            }

                            dr["ThirdWeight"] = thirdWeight;
                            if (thirdWeightDays > 0)
                            {
                                // The third weighing works the same way, projected to day 84.
                                dr["ThirdWeightDays"] = thirdWeightDays + secondWeightDays + firstWeightDays;
                                dr["ThirdWeightDLWG"] = (thirdWeight - secondWeight) / thirdWeightDays;
                                dr["ThirdWeightDLWG"] = (double)Math.Round((double)dr["ThirdWeightDLWG"], 2, MidpointRounding.ToEven);

                                if (16 <= thirdWeightDays && thirdWeightDays <= 40 && (double)dr["ThirdWeight"] > 0)
                                {
                                    dr["TwelveWeekCorrectedWeight"] = (double)dr["ThirdWeightDLWG"] * (84 - (int)dr["ThirdWeightDays"])
                                        + (double)dr["ThirdWeight"];
                                }
                            }
                        }
                        else
                        {
                            dr["DailyLiveWeightGain"] = 0;
                        }

						// A sold animal gets its latest weight and sale price. An animal still
						// present, with a live price per kilo and an estimated weight, gets
						// EstWeight × price as its sale price, and that value less purchase price
						// as turnover: 500 kg at 2.1 gives 1050.00.
						if( (AnimalManager.eAnimalState)dv[i]["State"] == AnimalManager.eAnimalState.Sold)
						{
							dr["SaleWeight"] = string.Format("{0:F1}", saleWeight);
							dr["SalePrice"] = salePrice;
						}
						else if (pLivePerKiloPrice > 0 && (double)dr["EstWeight"] > 0)
						{
							dr["SaleWeight"] = string.Format("{0:F1}", dr["EstWeight"]);
                            dr["SalePrice"] = string.Format("{0:F2}", ((double)dr["EstWeight"] * pLivePerKiloPrice));
							dr["TotalTurnover"] = (((double)dr["EstWeight"] * pLivePerKiloPrice) - purchasePrice);
						}

                        // LastWeight is the latest positive weighing, whatever the animal's state.
                        dr["LastWeight"] = saleWeight;

                        if (turnoverDays > 0)
						{
							// Turnover per 30.5 days over the price pair's inclusive span, e.g.
							// 300 over 183 days gives 50. Column lookup ignores case, so
							// TurnOverPerMonth writes TurnoverPerMonth.
							dr["TurnOverPerMonth"] = totalTurnover * DAYS_IN_MONTH / turnoverDays;
						}
						else
						{
							dr["TurnOverPerMonth"] = 0;
						}
						dr["TurnOverPerMonthText"] = string.Format( "{0:F2}", dr["TurnOverPerMonth"] );
						dr["TotalTurnoverText"] = string.Format( "{0:F1}", dr["TotalTurnover"]);

						// Sum of the paired weight differences, i.e. the gain from the first to
						// the last paired weighing; the formatted text converts back into the
						// double column.
						dr["TotalWeightGain"] = string.Format("{0:F2}", totalDLWG);
						dr["PurchaseWeight"] = string.Format("{0:F0}", purchaseWeight);



						dr["PurchasePrice"] = purchasePrice;

                        // Reset every per-animal accumulator before the next animal.
                        totalTurnover = 0;
                        turnoverDays = 0;
                        days = 0;
                        totalDLWG = 0;
                        salePrice = 0;
						purchasePrice = 0;
						saleWeight = 0;
						purchaseWeight = 0;
                        lastWeight = 0;

						lastWeighDate = new DateTime(0);

                        dt.Rows.Add(dr);

                        first = true;
                        firstWeightDays = 0;
                        firstWeight = 0;
                        secondWeightDays = 0;
                        secondWeight = 0;
                        thirdWeightDays = 0;
                        thirdWeight = 0;
                        movementDate = "";
                    }
                }

                if (herdWeigh && internalHerdID > 0)
                {
                    DataAccess da = new DataAccess();
                    // Non-superceded animals that joined or moved within the period, excluding
                    // BornNotBought and StillBorn states; dates are written in
                    // SystemConstants.CULTURE for the query text.
                    string filter = string.Format
                        ("Superceded = 0 and ((JoinDate >= '{0}' and JoinDate <= '{1}') OR (DateOfMovement >= '{0}' and DateOfMovement <= '{1}')) and State <> {2} and State <> {3}",
                        pStartDate.ToString(SystemConstants.CULTURE),
                        pEndDate.ToString(SystemConstants.CULTURE),
                        (int)AnimalManager.eAnimalState.BornNotBought,
                        (int)AnimalManager.eAnimalState.StillBorn);

                    da.LoadWhereDatabaseTable("InternalHerdID", internalHerdID, filter, "Animal");

                    DataView dv2 = new DataView(da.ds.Tables[0]);

                    for (int i = 0; i < dv2.Count; i++)
                    {
                        // Only animals missing from the event pass are added, with zero turnover,
                        // gain and weight.
                        if (!animals.Contains(dv2[i]["InternalAnimalID"].ToString().Trim()))
                        {
                            DataRow dr = dt.NewRow();

                            setAnimalData
                                (dv2[i],
                                ref dr,
                                listManager,
                                pEndDate,
                                isMirotia,
                                herdName);

                            dr["TotalTurnover"] = 0;
                            dr["TurnoverPerMonth"] = 0;
                            dr["TotalWeightGain"] = 0;
                            dr["DailyLiveWeightGain"] = 0;
                            dr["LastWeight"] = 0;



                           dt.Rows.Add(dr);
                        }
                    }
                }
            return dt;
		}
        /// <summary>
        /// Copies identity, breed, sex, state, dates and herd fields from a source row into pTo,
        /// and derives origin, sire, ages, sale date and TotalDays as of pEndDate. It reads many
        /// source columns (JoinDate, DateOfBirth, State, SchemeID, AnalysisGroup,
        /// SupplierEnterpriseID and others), so callers pass event or Animal rows that carry them.
        /// </summary>
        private void setAnimalData
            (DataRowView pFrom,
            ref DataRow pTo,
            ListManager pBreedList,
            DateTime pEndDate,
            bool pIsMirotia,
            string pHerdName)
        {

            // Date text uses en-GB unless Conversion.IsUSA reports the herd, then en-US.
            System.IFormatProvider culture = new System.Globalization.CultureInfo("en-GB", true);
            if (Conversion.IsUSA(internalHerdID))
                culture = new System.Globalization.CultureInfo("en-US", true);

            DataRow dr = pTo;
            
            // Estimated exit date set 84 days after purchase
            string Field = "ExitDueDate";
            // The exit due date is 84 days after joining, written in the current culture's short
            // date format.
            DateTime date = ((DateTime)pFrom["JoinDate"]).AddDays(84);
            dr[Field] = date.ToShortDateString();

            AnimalManager.eAnimalState animalState = (AnimalManager.eAnimalState)pFrom["State"];

            pTo["NationalID"] = pFrom["NationalID"].ToString().Trim();
            pTo["FreezeBrand"] = pFrom["FreezeBrand"].ToString().Trim();
            pTo["DateOfBirthText"] = ((DateTime)pFrom["DateOfBirth"]).ToString("d", culture);
            pTo["DateOfBirth"] = (DateTime)pFrom["DateOfBirth"];
            pTo["SchemeID"] = pFrom["SchemeID"];

            // If no herd name is supplied, take it from the source row (data covering
            // more than one herd).
            if (pHerdName == "")
            {
                try
                {
                    pTo["HerdName"] = pFrom["FriendlyName"].ToString().Trim();
                    if (pTo["HerdName"].ToString().Trim() == "")
                        pTo["HerdName"] = pFrom["MinistryHerdNumber"].ToString().Trim();
                }
                catch (Exception)
                {
                    // First version of database has no such column, however this method doesn't need to error!
                }
            }
            else
                pTo["HerdName"] = pHerdName;


            pTo["ReadyToMove"] = pFrom["ReadyToMove"];

            // Used solely for Mirotia's Carcase prediction models.
            if (pFrom["SchemeID"].ToString().Trim() != "")
                pTo["SchemeIDText"] = ((AnimalManager.eMirotiaCalfScheme)pFrom["SchemeID"]).ToString();

            pTo["State"] = animalState.ToString();

            pTo["DamID"] = pFrom["DamNationalID"].ToString().Trim();

            DateTime dob = (DateTime)pFrom["DateOfBirth"];
            DateTime join = (DateTime)pFrom["JoinDate"];

            pTo["PurchaseDate"] = join.ToString("d", culture);
            pTo["PurchaseDateSort"] = join;

            // Origin is the purchase analysis group's name, else the supplier's company name, else
            // the PurchasedFrom text.
            if (pFrom["AnalysisGroup"].ToString().Trim() != "" && long.Parse( pFrom["AnalysisGroup"].ToString().Trim() ) > 0)
            {
                EnterpriseManager.PurchaseAnalysis purchase = new EnterpriseManager.PurchaseAnalysis();
                DataRow analysis = purchase.ViewByID(long.Parse(pFrom["AnalysisGroup"].ToString().Trim()));
                pTo["Origin"] = analysis["Name"];
            }
            else if (
                (pFrom["SupplierEnterpriseID"].ToString().Trim() != "" &&
                pFrom["SupplierEnterpriseID"].ToString().Trim() != "0"))
            {
                DataRow drsupplier = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails
                    ((long)pFrom["SupplierEnterpriseID"]);

                pTo["Origin"] = drsupplier["CompanyName"].ToString().Trim();
            }
            else
                pTo["Origin"] = pFrom["PurchasedFrom"];


            pTo["Location"] = pFrom["Location"];
            pTo["Group"] = pFrom["Group"];
            pTo["Batch"] = pFrom["Batch"];
            pTo["MovementOutID"] = pFrom["MovementOutID"];

            // A grade of 0 or empty leaves InGrade blank; otherwise it holds the grade enum name,
            // Mirotia's when pIsMirotia.
            if (pFrom["Grade"].ToString().Trim() != "" && pFrom["Grade"].ToString().Trim() != "0")
            {
                if (!pIsMirotia)
                    pTo["InGrade"] = ((AnimalManager.eBeefGradeType)pFrom["Grade"]).ToString();
                else
                    pTo["InGrade"] = ((AnimalManager.eMirotiaGrade)pFrom["Grade"]).ToString();
            }

            pTo["ListBoxText"] = pFrom["FreezeBrand"].ToString().Trim() + " " + pFrom["NationalID"].ToString().Trim();

            pTo["Destination"] = pFrom["MarketPersonBought"];

            pTo["Breed"] = pBreedList.GetName(pFrom["Breed"].ToString().Trim());

            pTo["Sex"] = ((AnimalManager.eAnimalSex)pFrom["Sex"]).ToString().Trim();

            int totalDays = 0;

            // Still in the herd: days and age run to pEndDate. Age is whole 30-day months, so 400
            // days give (400 + 1) / 30 = 13. SaleDateSort gets DateTime(0), which BuildReport
            // reads as not sold.
            if (animalState == AnimalManager.eAnimalState.Inherd)
            {
                totalDays = (pEndDate - join).Days + 1;
                int age = (int)((pEndDate - dob).TotalDays + 1) / 30;
                pTo["AgeCurrent"] = age.ToString();
                pTo["SaleDateSort"] = new DateTime(0);
            }
            else
            {
                // Gone from the herd: days and age run to the movement date, days inclusively, so
                // joining 1 Mar and moving 30 Apr gives 61.
                DateTime moveDate = (DateTime)pFrom["DateOfMovement"];
                int age = (int)((moveDate - dob).TotalDays + 1) / 30;
                totalDays = (moveDate - join).Days + 1;
                pTo["AgeMovement"] = age.ToString();
                pTo["SaleDate"] = moveDate.ToString("d", culture);
                pTo["SaleDateSort"] = moveDate;
            }

            pTo["TotalDays"] = totalDays;


            pTo["InternalAnimalID"] = pFrom["InternalAnimalID"];

            pTo["ShortTag"] = AnimalManager.Animal.GetShortTag(pFrom["NationalID"].ToString().Trim());

            // Old version scheme 0 db doesn't have sire stock so must guard!
            try
            {
                // The sire name comes from the sire stock record, else SireName, else
                // SireNationalID; any exception is ignored.
                if (pFrom["SireStockID"] != null && pFrom["SireStockID"].ToString().Trim() != "" && (long)pFrom["SireStockID"] != 0)
                {
                    EnterpriseManager.SireStock ss = new EnterpriseManager.SireStock();
                    DataRow drSire = ss.View( (long)pFrom["SireStockID"] );
                    pTo["Sire"] = drSire["Name"].ToString().Trim();
                }
                else
                {
                    pTo["Sire"] = pFrom["SireName"].ToString();

                    // May not have the sire name recorded for open events
                    if (pTo["Sire"].ToString().Trim() == "")
                        pTo["Sire"] = pFrom["SireNationalID"].ToString();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a table summarising the performance of the entire herd over the specified time period.
        /// </summary>
        /// <param name="pStartDate">Start of the time period</param>
        /// <param name="pEndDate">End of the time period</param>
        /// <param name="pSire">boolean indicates Sire</param>
        /// <returns>Built Table</returns>
        public DataTable BuildDamSirePerformanceTable(DateTime pStartDate, DateTime pEndDate, bool pSire)
        {
            // Unsold offspring are valued at 0.
            return BuildDamSirePerformanceTable( pStartDate, pEndDate, pSire, 0);
        }
		/// <summary>
		/// Builds a table summarising the performance of the entire herd over the specified time period.
		/// </summary>
		/// <param name="pStartDate">Start of the time period</param>
		/// <param name="pEndDate">End of the time period</param>
		/// <param name="pSire">boolean indicates Sire</param>
		/// <param name="pRetainedEweValue">The estimated value of each unsold animal, added to the turnover</param>
		/// <returns>Built Table</returns>
		public DataTable BuildDamSirePerformanceTable(DateTime pStartDate, DateTime pEndDate, bool pSire, int pRetainedEweValue)
		{
			// Groups offspring born in the period by parent (the dam, or the sire under each of
			// three identifying columns) and writes one row per parent. Each row holds offspring
			// count, sales, turnover with unsold offspring at pRetainedEweValue, average gain,
			// turnover per month of age, carcass averages and mortality. Still-birth and breeding
			// data come from GetAnimalStillBornList; for dams, fostered counts and dams without
			// offspring are added.
			double totalDLWG = 0;
			int days = 0;
			long animalID = 0;
			string key = "";

			double totalSaleAmount = 0;
			double salePrice = 0;

			// True for sheep herds; breeding stages are then counted as distinct birth years of
			// the offspring.
			bool herdWeigh = false;


            System.Collections.ArrayList cols = new ArrayList();


            DataTable openAnimals = new DataTable();
            openAnimals.Columns.Add("NationalID", typeof(string));
            openAnimals.Columns.Add("Number", typeof(int) );


            DataTable stillBirths = null;

            System.Collections.ArrayList animalsClocked = new ArrayList();

            
            if(pSire)
            {
                // In sire mode the events are walked once per column, so a sire recorded by
                // national ID, name and stock ID gets a row in each pass.
                cols.Add("SireNationalID");
                cols.Add("SireName");
                cols.Add("SireStockID");
            }
            else
            {
                cols.Add("DamNationalID");
            }

			int saleAge = 0;
            int totalCarcasses = 0;
            int totalDaysToFinish = 0;
            double totalLWG = 0;
            double totalPPK = 0;
            double totalWeightGain = 0;
            double spanPerMonth = 0;
            int totalAnimals = 0;
			int sales = 0;
            int rejected = 0;

            System.Collections.ArrayList years = new ArrayList();
            double totalAgeSalePrice = 0;

            AnimalManager.Herd herdEntity = new AnimalManager.Herd(internalHerdID);
            DataRow hd = herdEntity.ViewHerd();
            
            string breedListName = "AnimalBreeds";
            if ((AnimalManager.eAnimalType)hd["HerdType"] == AnimalManager.eAnimalType.Sheep)
            {
                herdWeigh = true; // Used for multiplying retained ewes to calculate turnover data 
                breedListName = "SheepBreeds";
            }
            else if ((AnimalManager.eAnimalType)hd["HerdType"] == AnimalManager.eAnimalType.Goat)
                breedListName = "GoatBreeds";

            IDManagement.ListManager listManager = new ListManager(breedListName);


            BeefEvent be = new BeefEvent();

            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("DamSire");
            dt.Columns.Add(dc);
            dc = new DataColumn("State");
            dt.Columns.Add(dc);
            dc = new DataColumn("CalvingIndexString");
            dt.Columns.Add(dc);
            dc = new DataColumn("CalvingIndex", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("Number", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("SoldNumber", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("NumberAdopted", typeof(int));
            dt.Columns.Add(dc);
            dc = new DataColumn("NumberPerLactText", typeof(string));
            dt.Columns.Add(dc);
            dc = new DataColumn("NumberPerLact", typeof(double));
            dt.Columns.Add(dc);
            dc = new DataColumn("TotalTurnover", typeof(double));
            dt.Columns.Add(dc);
            dc = new DataColumn("AveWeightGain", typeof(double));
            dt.Columns.Add(dc);
            dc = new DataColumn("AveTurnover", typeof(double));
            dt.Columns.Add(dc);
            dc = new DataColumn("AveDaysToFinish", typeof(double));
            dt.Columns.Add(dc);
            dc = new DataColumn("AveKillout", typeof(double));
            dt.Columns.Add(dc);
            dc = new DataColumn("AveSlaughterWeight", typeof(double));
            dt.Columns.Add(dc);
            dc = new DataColumn("MortalityRate", typeof(double));
            dt.Columns.Add(dc);
            dc = new DataColumn("Breed", typeof(string));
            dt.Columns.Add(dc);
            dc = new DataColumn("InternalAnimalID", typeof(long));
            dt.Columns.Add(dc);

            if (stillBirths == null)
            {                
                // Per-dam list read for State, Sex, CurrentBreedingStage, StillBorns, TotalBirths
                // and Breed.
                stillBirths = AnimalManager.Animal.GetAnimalStillBornList(internalHerdID, pStartDate, pEndDate);
            }


            // Count the animals fostered onto each dam within the period.

            if (!pSire)
            {
                // Counts fostered offspring per foster dam by run length over the sorted view:
                // three calves with the same foster dam give one row with Number 3.
                DataView dv = new DataView(herdEntity.ListAllHerd().Tables[0]);
                dv.RowFilter = string.Format("DateOfBirth >= '{0}' and DateOfBirth <= '{1}' and FosterDamNationalID <> ''", 
                    pStartDate, pEndDate);
                dv.Sort = "FosterDamNationalID";

                int numb = 0;

                for (int i = 0; i < dv.Count; i++)
                {
                    numb++;
                    if(i == dv.Count-1 || (dv[i]["FosterDamNationalID"].ToString().Trim() != dv[i+1]["FosterDamNationalID"].ToString().Trim()))
                    {
                        DataRow dr = openAnimals.NewRow();
                        dr["NationalID"] = dv[i]["FosterDamNationalID"].ToString().Trim();
                        dr["Number"] = numb;
                        openAnimals.Rows.Add(dr);
                        numb = 0;
                    }
                }
            }
            
            
            for(int j = 0; j < cols.Count; j++)
            {
                string dc1 = cols[j].ToString();

                // The event list is loaded again for each column, narrowed to offspring born in
                // the period.
                DataView dv = new DataView(be.ListHerdWithBeefEvents(internalHerdID, pStartDate, pEndDate));
				
		        dv.RowFilter = string.Format("DateOfBirth >= '{0}' and DateOfBirth <= '{1}'"
                            , pStartDate.ToShortDateString(), pEndDate.ToShortDateString());

                // Sorting by parent first keeps each parent's offspring together, then by animal,
                // type and date for the pairing.
                dv.Sort = dc1 + ", InternalAnimalID, EventType, DoneDate ASC";

                bool first = true;

                for (int i = 0; i < dv.Count; i++)
                {

                    // Rows with no parent recorded are skipped.
                    if (dv[i][dc1].ToString().Trim() == "" || dv[i][dc1].ToString().Trim() == "0")
                        continue; // leave recording events in cases of aggregated job that covers past data

                    animalID = (long)dv[i]["InternalAnimalID"];

                    try
                    {
                        if (dv[i]["DoneDate"].ToString().Trim() != "")
                        {

                            eBeefEventType eventType = (eBeefEventType)dv[i]["EventType"];
                            DateTime doneDate = (DateTime)dv[i]["DoneDate"];

                            if (eventType == eBeefEventType.Weigh)
                            {
                                double weight;

                                weight = (double)dv[i]["Weight"];

                                if (first && herd.BeefEnterpriseType != (int)EnterpriseManager.Enterprise.eBeefEnterpriseType.Post)
                                {
                                    first = false;
                                }
                                if (i + 1 != dv.Count && animalID == (long)dv[i + 1]["InternalAnimalID"]
                                    && (eBeefEventType)dv[i + 1]["EventType"] == eBeefEventType.Weigh)
                                {
                                    DateTime doneDate2 = (DateTime)dv[i + 1]["DoneDate"];
                                    double weight2 = (double)dv[i + 1]["Weight"];

                                    totalDLWG += weight2 - weight;
                                    days += (doneDate2 - doneDate).Days + 1;
                                }
                            }
                            else if (eventType == eBeefEventType.Price)
                            {
                                double price = (double)dv[i]["Price"];
                                salePrice = price;


                                // For a home-bred animal (born on its join date), the latest price
                                // is its sale amount, and its age in days at that price is the
                                // sale age.
                                if ((DateTime)dv[i]["DateOfBirth"] == (DateTime)dv[i]["JoinDate"])
                                {
                                    totalSaleAmount = salePrice;
                                    saleAge = (doneDate - (DateTime)dv[i]["DateOfBirth"]).Days;
                                }
                                else
                                    if (i + 1 != dv.Count && animalID == (long)dv[i + 1]["InternalAnimalID"]
                                        && (eBeefEventType)dv[i + 1]["EventType"] == eBeefEventType.Price)
                                    {
                                        // Otherwise consecutive prices pair as buy and sell: the
                                        // difference adds to the sale amount and the inclusive
                                        // span to saleAge, and i++ consumes the second price.
                                        DateTime doneDate2 = (DateTime)dv[i + 1]["DoneDate"];
                                        double price2 = (double)dv[i + 1]["Price"];
                                        totalSaleAmount += price2 - price;
                                        saleAge += (doneDate2 - doneDate).Days + 1;

                                        salePrice = price2;

                                        i++;
                                    }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures are logged with the animal and event IDs, and the row still
                        // reaches the checks below.
                        new ErrorLog(e, "Failed on animal ID " + animalID + " Event ID " + dv[i]["LifecycleEventID"]);
                    }



                    if (i + 1 == dv.Count || (long)dv[i + 1]["InternalAnimalID"] != animalID)
                    {
                        System.DateTime temp = (DateTime)dv[i]["DateOfBirth"];

                        // Distinct birth years per parent; cleared after each parent's row.
                        if (!years.Contains(temp.Year))
                            years.Add(temp.Year);
                        totalAnimals++;

                        if (days > 0)
                        {
                            // Each offspring's own gain rate is summed, then averaged per parent.
                            totalWeightGain += totalDLWG / days;
                            days = 0;
                            totalDLWG = 0;
                        }


                        if (saleAge > 0)
                        {
                            sales++;
                            // Turnover per month of age: 900 at 300 days gives 900 × 30.5 / 300 =
                            // 91.5.
                            spanPerMonth += (totalSaleAmount * DAYS_IN_MONTH) / saleAge;
                            saleAge = 0;
                        }

                        // Turnover includes offspring with no sale age.
                        totalAgeSalePrice += totalSaleAmount;
                        totalSaleAmount = 0;

                        first = true;

                        if ((AnimalManager.eAnimalState)dv[i]["State"] == AnimalManager.eAnimalState.Sold)
                        {
                            AnimalManager.CarcassInfo ci = new AnimalManager.CarcassInfo(animalID);
                            ci.LoadFromDatabase();

                            // Carcass figures: days from birth to market, kill-out into totalLWG,
                            // and dead weight (ColdDeadWeight × kill-out / 100) into totalPPK;
                            // these become AveKillOut and AveSlaughterWeight.
                            if (ci.Exists)
                            {
                                DateTime marketDate = (DateTime)dv[i]["DateOfMovement"];
                                int difference = (marketDate - temp).Days;

                                totalCarcasses++;
                                totalDaysToFinish += difference;
                                totalLWG += ci.KillOutPercent;
                                totalPPK += ci.ColdDeadWeight * ci.KillOutPercent / 100;
                            }
                        }
                        else if ((AnimalManager.eAnimalState)dv[i]["State"] == AnimalManager.eAnimalState.Dead)
                        {
                            DateTime marketDate = (DateTime)dv[i]["DateOfMovement"];
                            int difference = (marketDate - temp).Days;

                            // Deaths within 160 days of birth count as rejected for the mortality
                            // rate.
                            if (difference < 160)
                                rejected++;
                        }
                    }

                    // The last row of this parent writes its row and resets the parent
                    // accumulators.
                    if (i + 1 == dv.Count || dv[i + 1][dc1].ToString().Trim() != dv[i][dc1].ToString().Trim())
                    {

                        DataRow dr = dt.NewRow();
                        dr["DamSire"] = dv[i][dc1].ToString().Trim();

                        // Set animal ID of dam or sire for that row
                        long aniID = AnimalManager.Animal.GetInternalIDEverInHerdExact
                                  (dv[i][dc1].ToString().Trim(), internalHerdID);

                        if (aniID == 0)
                            aniID = AnimalManager.Animal.GetCheckInternalIDFromFb
                                (dv[i][dc1].ToString().Trim(), internalHerdID);
                        
                        dr["InternalAnimalID"] = aniID;

                        // Set breed of the dam or sire
                        if (aniID > 0)
                        {
                            AnimalManager.Animal an = new AnimalManager.Animal(aniID);
                            dr["Breed"] = listManager.GetName(an.Breed.ToString());
                        }
                        

                        // Sort out number of extra animals adopted
                        
                        if (!pSire)
                        {
                            // Number of fostered offspring from the counts built above.
                            DataView dvOpen = new DataView(openAnimals);
                            dvOpen.RowFilter = string.Format("NationalID = '{0}'", dr["DamSire"]);
                            if (dvOpen.Count > 0)
                                dr["NumberAdopted"] = dvOpen[0]["Number"];
                            
                        }

                        // Update record with last number of calvings values for this dam

                        DataView dv2 = new DataView(stillBirths);
                        dv2.RowFilter = string.Format("NationalID = '{0}'", dr["DamSire"]); 
                        // With exactly one still-birth record the parent's State comes from it;
                        // otherwise the parent shows as "Not in Herd".
                        if (dv2.Count == 1)
                        {
                            dr["State"] = ((AnimalManager.eAnimalState)dv2[0]["state"]).ToString();
                            
                            // Castrated: mortality from rejected only. Otherwise the parent is
                            // kept in animalsClocked and offspring per breeding stage computed, so
                            // 6 offspring at stage 3 give 2.0. Mortality adds still births in
                            // integer arithmetic: (1 + 1) × 100 / 6 = 33.
                            if ((int)dv2[0]["Sex"] == (int)AnimalManager.eAnimalSex.Castrated)
                                dr["MortalityRate"] = (rejected * 100) / totalAnimals;
                            else
                            {
                                animalsClocked.Add(dr["DamSire"].ToString());
                                int currentBreedS = (int)dv2[0]["CurrentBreedingStage"];

                                if (herdWeigh)
                                    currentBreedS = years.Count;

                                double betweenAnimals = 0;

                                betweenAnimals = (double)totalAnimals / (double)currentBreedS;

                                dr["NumberPerLact"] = betweenAnimals;
                                dr["NumberPerLactText"] = string.Format("{0:f1}", betweenAnimals);
                                dr["MortalityRate"] = ((rejected +
                                    (int)dv2[0]["StillBorns"]) * 100 )/ totalAnimals;
                            }
                        }
                        else
                        {
                            dr["State"] = "Not in Herd";
                            dr["CalvingIndexString"] = "N/A";
                        }

                        years.Clear();
                        dr["TotalTurnover"] = totalAgeSalePrice;

                        dr["Number"] = totalAnimals;
                        dr["SoldNumber"] = sales;

                        // Unsold offspring add pRetainedEweValue each: 10 born, 7 sold and a value
                        // of 120 add 360.
                        if (sales < totalAnimals)
                            dr["TotalTurnover"] = totalAgeSalePrice
                                + ((totalAnimals - sales) * pRetainedEweValue);

                        if (totalAnimals == 0)
							new ErrorLog(new Exception(),  "Bad record Dam " + key);
                        // Averages divide by all offspring of the parent, not only those weighed
                        // or sold.
                        dr["AveWeightGain"] = totalWeightGain / totalAnimals;
                        dr["AveTurnover"] = spanPerMonth / totalAnimals;

                        if (totalCarcasses > 0)
                        {
                            // Integer division drops fractional days.
                            dr["AveDaysToFinish"] = totalDaysToFinish / totalCarcasses;
                            dr["AveKillOut"] = totalLWG / totalCarcasses;
                            dr["AveSlaughterWeight"] = totalPPK / totalCarcasses;
                        }

                        dt.Rows.Add(dr);

                        spanPerMonth = 0;
                        totalWeightGain = 0;
                        totalAnimals = 0;
                        sales = 0;
                        rejected = 0;
                        totalAgeSalePrice = 0;

                        totalCarcasses = 0;
                        totalDaysToFinish = 0;
                        totalLWG = 0;
                        totalPPK = 0;
                    }
                }
                
            }

            // Add the dams that have no offspring in the period.
            if (!pSire)
            {
                // Dams on the still-birth list not matched above get a row with breed and, when
                // they had births, mortality and birth count from that list.
                if (stillBirths != null)
                {
                    for (int j = 0; j < stillBirths.Rows.Count; j++)
                    {
                        if (!animalsClocked.Contains(stillBirths.Rows[j]["NationalID"]))
                        {
                            DataRow dr = dt.NewRow();
                            dr["DamSire"] = stillBirths.Rows[j]["NationalID"].ToString().Trim();
                            dr["Breed"] = listManager.GetName(stillBirths.Rows[j]["Breed"].ToString().Trim());

                            if ((int)stillBirths.Rows[j]["TotalBirths"] > 0)
                            {
                                dr["MortalityRate"] = ((int)stillBirths.Rows[j]["StillBorns"] * 100) / (int)stillBirths.Rows[j]["TotalBirths"];
                                dr["Number"] = ((int)stillBirths.Rows[j]["TotalBirths"]);
                            }

                            
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }

            return dt;
        }
    }	
}
