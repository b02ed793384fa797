/*
 * Tests the library's veterinary treatment, condition and lameness scoring, beef weighing and
 * valuation, milk yield and event-log jobs against the shared database, so they run in the
 * "database" collection. The treatedHerd and beefHerd helpers build fixtures through library
 * constructors and AddToDatabase. They return the herd ID and hand back the animals or treatments
 * through out parameters. Each test builds its own business or herd, then asserts on the DataTable
 * or DataView rows that the list and report methods return. Dates are passed to many constructors
 * as dd/MM/yyyy text, so the en-GB culture set in the constructor matters throughout.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using AnimalManager;
using DatabaseInteraction;
using EnterpriseManager;
using IDManagement;
using LifecycleManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// LifecycleManager's treatment, score, beef, yield and event-log jobs on data made through the library, in the
    /// British culture the pages run in.
    /// </summary>
    [Collection("database")]
    public class HealthAndBeefJobTests
    {
        /// <summary>
        /// Every expected treatment date below is an offset from this fixed day, 10 November 2025.
        /// </summary>
        private static readonly DateTime treated = new DateTime(2025, 11, 10);

        /// <summary>
        /// xUnit builds a new instance for each test, so this culture is set on the running thread
        /// before every test.
        /// </summary>
        public HealthAndBeefJobTests()
        {
            // Under en-GB the day strings and ToShortDateString column names are day-first; a
            // month-first culture would read 10/11/2025 as 11 October.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>
        /// Renders a date in the day-first text form that the treatment, score and beef
        /// constructors take.
        /// </summary>
        private static string day(DateTime pDate)
        {
            return pDate.ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// A dairy herd whose cows 701 and 702 were treated for mastitis from a stock of 20 tubes (milk withdrawal 84
        /// hours, meat 7 days, organic 14): 701 on 10 November 2025 with 3 tubes finishing on the 12th, 702 on the 15th
        /// with 1 tube, as an open case.
        /// </summary>
        private static long treatedHerd(out long pStockID, out Animal pFirst, out VetinaryTreatment pSecond)
        {
            Enterprise business = HerdStockTests.business("Dairy Vet Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            new MedicalStock(business.EnterpriseID, "B123", "Mastiguard", "VetCo", "20", "tubes", "01/01/2028", "01/11/2025",
                "Intramammary", "Antibiotic", 84, "7", "0", "14", 40).AddToDatabase();
            // The stock row's ID is read back by the business and batch number, since the
            // treatments must refer to it.
            pStockID = MedicalStock.GetMedicalStockID(business.EnterpriseID, "B123");
            pFirst = LifecycleJobTests.cow(herdID, "701");
            // The third date string, the 12th, is the end date from which the first test's
            // withdrawal dates are counted.
            new VetinaryTreatment(pFirst.InternalAnimalID, pStockID, day(treated), "vet", day(treated.AddDays(2)), "3", "left fore",
                "Mastitis", 1, 0).AddToDatabase();
            Animal second = LifecycleJobTests.cow(herdID, "702");
            // Starts and ends on the same day, the 15th, drawing a single tube.
            pSecond = new VetinaryTreatment(second.InternalAnimalID, pStockID, day(treated.AddDays(5)), "vet", day(treated.AddDays(5)), "1", "",
                "Mastitis", 2, 0);
            // The case is set before AddToDatabase, and the tests later read this event back as an
            // open case.
            pSecond.SetCase("Mastitis 702");
            pSecond.AddToDatabase();
            // The second treatment object is handed out so the tests can use its VetinaryEventID
            // and InternalAnimalID.
            return herdID;
        }

        [Fact]
        public void ATreatmentSetsItsWithdrawalDatesFromTheMedicineAndDrawsOnTheStock()
        {
            long stockID;
            Animal cow;
            VetinaryTreatment second;
            treatedHerd(out stockID, out cow, out second);

            // Single also checks that cow 701 has exactly one treatment.
            DataRow first = new VetinaryList().ListAnimalVetinaryEvents(cow.InternalAnimalID).Tables[0].Rows.Cast<DataRow>().Single();
            // Milk withdrawal counts from the end date: 12 November plus 84 hours is 15 November
            // at noon.
            Assert.Equal(treated.AddDays(2).AddHours(84), first["DateWithdrawalMilk"]);
            // Meat: 12 November plus 7 days is the 19th, which is treated plus 9.
            Assert.Equal(treated.AddDays(9), first["DateWithdrawalMeat"]);
            // Organic: 12 November plus 14 days is the 26th, which is treated plus 16.
            Assert.Equal(treated.AddDays(16), first["DateWithdrawalOrganic"]);
            Assert.Equal("B123", first["BatchNumber"].ToString());
            MedicalStock stock = new MedicalStock(stockID);
            stock.LoadFromDatabase();
            // Both treatments draw on the stock: 20 - 3 - 1 = 16 tubes remain.
            Assert.Equal(16, stock.QuantityRemaining);

            // in withdrawal on the 14th, clear after the 19th
            DateTime milk, meat;
            // The method returns false while the cow is still in withdrawal, here on the 14th, and
            // gives the meat date through its out parameter.
            Assert.False(VetinaryTreatment.CheckAnyWithdrawal(cow.InternalAnimalID, treated.AddDays(4), out milk, out meat));
            Assert.Equal(treated.AddDays(9), meat);
            // On the 20th, after the meat date of the 19th has passed, it returns true.
            Assert.True(VetinaryTreatment.CheckAnyWithdrawal(cow.InternalAnimalID, treated.AddDays(10), out milk, out meat));

            // the medicine's cost goes to the animal only with the BeefCostings plug-in, which this business has not taken
            DataAccess costs = new DataAccess();
            // Looks up AllocatedCost rows whose AllocationEntityID is this animal.
            costs.LoadDatabaseTable("AllocationEntityID", cow.InternalAnimalID, "AllocatedCost");
            Assert.Empty(costs.ds.Tables[0].Rows);

            // closing the case
            Assert.Equal("1", new VetinaryList().ViewVetinaryEvent(second.VetinaryEventID)["CaseOpen"].ToString());
            // Passing true closes the case, which turns CaseOpen from 1 to 0.
            second.SetCaseStatus(true);
            Assert.Equal("0", new VetinaryList().ViewVetinaryEvent(second.VetinaryEventID)["CaseOpen"].ToString());
        }

        [Fact]
        public void TheHerdsTreatmentListsCountEachCaseOfAnIllness()
        {
            long stockID;
            Animal cow;
            VetinaryTreatment second;
            long herdID = treatedHerd(out stockID, out cow, out second);

            // The herd list holds both cows' treatments.
            Assert.Equal(2, new VetinaryList().ListAllHerdVetinaryEvents(herdID).Tables[0].Rows.Count);
            int cases;
            // The window runs from 9 November to 10 December; cases comes back as 2 because each
            // cow's mastitis counts as its own case.
            DataView mastitis = new VetinaryList().ListHerdTreatmentEvents(herdID, treated.AddDays(-1), treated.AddDays(30), "Mastitis", 10, out cases);
            Assert.Equal(2, mastitis.Count);
            Assert.Equal(2, cases);
            // The table has one row per health code, with the code in upper case and its count of
            // occurrences.
            DataRow illness = new VetinaryList().BuildIllnessOccuranceTable(herdID, treated.AddDays(-1), treated.AddDays(30)).Rows.Cast<DataRow>().Single();
            Assert.Equal("MASTITIS", illness["HealthCode"]);
            Assert.Equal(2, Convert.ToInt32(illness["Occurances"]));
            // A window from 10 December to 9 January holds no treatments, so the table is empty.
            Assert.Empty(new VetinaryList().BuildIllnessOccuranceTable(herdID, treated.AddDays(30), treated.AddDays(60)).Rows);
        }

        [Fact]
        public void ScoresAndLamenessAreListedAlertedAndChartedByFlockGroup()
        {
            // This flock has no business of its own, unlike the dairy and beef herds.
            long flockID = HerdStockTests.herd("Sheep");
            DateTime scored = new DateTime(2025, 6, 2);
            Animal[] ewes = new Animal[2];
            for (int i = 0; i < 2; i++)
            {
                // The national IDs end in 01 and 02 by appending i + 1, which the alerts below are
                // matched against.
                ewes[i] = new Animal("Female", "Ewe", "Texel", flockID, "", new DateTime(2022, 3, 1), new DateTime(2022, 3, 1), false, "UK01234560010" + (i + 1), 0);
                ewes[i].AddToDatabase();
            }
            new ScoreEvent(eScoreType.Condition, "2.5", scored, "vet", "", ewes[0].InternalAnimalID).AddToDatabase();
            new ScoreEvent(eScoreType.Condition, "3.5", scored.AddDays(20), "vet", "", ewes[0].InternalAnimalID).AddToDatabase();
            DateTime when;
            // Of the two condition scores, on 2 June and 22 June, the later one is returned,
            // together with its date.
            Assert.Equal(3.5, new ScoreEvent().GetLatestValue(ewes[0].InternalAnimalID, eScoreType.Condition, out when));
            Assert.Equal(scored.AddDays(20), when);
            // The 2–9 June window holds only the 2.5 score.
            Assert.Single(new ScoreEvent().ListHerdScoreEvents(flockID, scored, scored.AddDays(7), eScoreType.Condition).Rows);

            // the first ewe lame with footrot (3), the second sound (1) with scald
            new ScoreEvent(eScoreType.Lameness, 5, day(scored), null, 1, false, 3f, 3, null, ewes[0].InternalAnimalID).AddToDatabase();
            new ScoreEvent(eScoreType.Lameness, 2, day(scored.AddDays(2)), null, 1, false, 1f, 1, null, ewes[1].InternalAnimalID).AddToDatabase();
            LamenessReports lameness = new LamenessReports(flockID);
            // Only the first ewe, scored 3, counts as needing individual treatment.
            Assert.Equal(1, lameness.IndividualTreatmentAlerts(flockID));
            // The alert table holds one row, the most recent lameness score, which is the second
            // ewe's on 4 June.
            DataRow latest = lameness.LamenessAlerts(flockID).Rows.Cast<DataRow>().Single();
            Assert.Equal(scored.AddDays(2), latest["DoneDate"]);
            Assert.Equal("UK012345600102", latest["NationalID"].ToString().Trim());
            // Between 1 June and 2 July only the first ewe is on the footrot record.
            DataRow footrot = lameness.BuildFootrotRecord(scored.AddDays(-1), scored.AddDays(30)).Rows.Cast<DataRow>().Single();
            Assert.Equal("UK012345600101", footrot["NationalID"].ToString().Trim());
            Assert.Equal("Ewe", footrot["SheepCategoryName"]);
            // Builds buckets of 7 days from 1 June to 15 June; the columns are named by each
            // bucket's start date, and the rows are keyed by lesion so that Rows.Find works.
            DataTable lesions = lameness.BuildLesionReport(scored.AddDays(-1), scored.AddDays(13), 7);
            // Both lameness scores, on 2 and 4 June, fall in the bucket that starts on 1 June.
            string week1 = scored.AddDays(-1).ToShortDateString();
            Assert.Equal(1, Convert.ToInt32(lesions.Rows.Find("Footrot")[week1]));
            Assert.Equal(1, Convert.ToInt32(lesions.Rows.Find("Scald")[week1]));
            Assert.Equal(0, Convert.ToInt32(lesions.Rows.Find("CODD")[week1]));
            // 1 of the 2 ewes at or over score 2 in the first week: 50%
            DataRow dashboard = lameness.BuildScoreDashboard(scored.AddDays(-1), scored.AddDays(13), 7, 2).Rows.Find("Ewes");
            Assert.Equal(new[] { 1, 50 }, new[] { (int)dashboard[week1], (int)dashboard[week1 + " (%)"] });

            // mobility scored by group at pasture: the batches with their lame, and each group's latest
            new HerdEvent(flockID, 7, 12, scored, 40, 1, 2, 2, 30, 5, 3, 2, 0, 0, "ewes");
            new HerdEvent(flockID, 7, 12, scored.AddDays(14), 40, 1, 2, 2, 36, 3, 1, 0, 0, 0, "ewes");
            new HerdEvent(flockID, 7, 12, scored.AddDays(7), 60, 2, 1, 1, 50, 6, 2, 1, 1, 0, "lambs");
            // Three batches, scored on 2, 9 and 16 June, come back with these Lame counts in this
            // order.
            Assert.Equal(new[] { 5, 4, 1 }, lameness.BatchLamenessAlerts(flockID, scored.AddDays(-1), scored.AddDays(30)).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Lame"])));
            // The report gives one row per group, named by its notes: the lambs, then the ewes.
            Assert.Equal(new[] { "lambs", "ewes" }, new Herd(flockID).GetSubGroupReport(flockID).Rows.Cast<DataRow>().Select(r => r["Notes"].ToString()));
            // The ewes' row shows their later batch from 16 June, with ScoreZero 36, not the 30
            // from 2 June.
            Assert.Equal(36, new Herd(flockID).GetSubGroupReport(flockID).Rows.Cast<DataRow>().Last()["ScoreZero"]);
        }

        /// <summary>A suckler herd with its beef settings, and a steer bought into it for 800 at 400 kg on 1 March 2025.</summary>
        private static long beefHerd(out Animal pSteer)
        {
            // A random number in the herd name gives each call a different herd, since tests share
            // the database.
            long herdID = new FarmEnterprise(HerdStockTests.business("Beef Farm").EnterpriseID).AddHerd("UK " + new Random().Next(100000, 999999),
                "Suckler", false, "4", "u", "p", eGovRegType.APHIS, true, "Home");
            // The purchase date is the static bought field, declared below; static initialisers
            // run before this static method can be called.
            pSteer = new Animal("", "UK 654321 100017", (int)eAnimalSex.Male, new ListManager("AnimalColours").GetItemID("Black"),
                new ListManager("AnimalBreeds").GetItemID("Aberdeen Angus"), herdID, new DateTime(2024, 3, 1), bought, "FQAS");
            pSteer.AddToDatabase();
            // Price and weight are both recorded on the purchase day, and the performance and
            // valuation figures start from them.
            new BeefEvent(eBeefEventType.Price, "800", day(bought), "mart", "", pSteer.InternalAnimalID).AddToDatabase();
            new BeefEvent(eBeefEventType.Weigh, "400", day(bought), "mart", "", pSteer.InternalAnimalID).AddToDatabase();
            return herdID;
        }

        private static readonly DateTime bought = new DateTime(2025, 3, 1);

        [Fact]
        public void WeighingsGiveTheGainAndDailyGainSinceTheLast()
        {
            Animal steer;
            long herdID = beefHerd(out steer);
            // Weighings come 30 and 50 days after the 400 kg purchase weight.
            new BeefEvent(eBeefEventType.Weigh, "460", day(bought.AddDays(30)), "herdsman", "", steer.InternalAnimalID).AddToDatabase();
            new BeefEvent(eBeefEventType.Weigh, "520", day(bought.AddDays(50)), "herdsman", "", steer.InternalAnimalID).AddToDatabase();
            // the same weighing again is not a second record
            new BeefEvent(eBeefEventType.Weigh, "520", day(bought.AddDays(50)), "herdsman", "", steer.InternalAnimalID).AddToDatabase();

            DataView gains = new BeefEvent().AddWeightGains(new BeefEvent().ListHerdBeefEvents(herdID, bought, bought.AddDays(60), eBeefEventType.Weigh));
            // The first weighing has no gain; then 460 - 400 = 60 and 520 - 460 = 60, and only
            // three rows come back.
            Assert.Equal(new object[] { DBNull.Value, 60.0, 60.0 }, gains.Cast<DataRowView>().Select(r => r["WeightGain"]));
            // Daily gain is the gain over the days between weighings: 60 / 30 = 2 and 60 / 20 = 3.
            Assert.Equal(new object[] { DBNull.Value, 2.0, 3.0 }, gains.Cast<DataRowView>().Select(r => r["DLWG"]));
            // Day 52 is within 3 days of the day-50 weighing, so a similar one exists.
            Assert.True(new BeefEvent().DoesSimiliarExist(steer.InternalAnimalID, eBeefEventType.Weigh, bought.AddDays(52), 3));
            // Day 40 is 10 days from both the day-30 and day-50 weighings, beyond the 3-day
            // window.
            Assert.False(new BeefEvent().DoesSimiliarExist(steer.InternalAnimalID, eBeefEventType.Weigh, bought.AddDays(40), 3));
        }

        [Fact]
        public void BeefPerformanceAndValuationStartFromThePurchase()
        {
            Animal steer;
            long herdID = beefHerd(out steer);
            new BeefEvent(eBeefEventType.Weigh, "500", day(bought.AddDays(50)), "herdsman", "", steer.InternalAnimalID).AddToDatabase();

            double price, weight;
            // The purchase price and weight come back from the two events recorded on the purchase
            // day.
            new BeefHerd(herdID).GetAnimalPurchaseInfo(steer.InternalAnimalID, out price, out weight);
            Assert.Equal(new[] { 800.0, 400.0 }, new[] { price, weight });

            // (500 - 400) kg over the 51 days from the purchase to the weighing, both counted
            Assert.Equal(100.0 / 51, new BeefStatistics(herdID, true).CalculateHerdDailyLiveWeightGain(bought, bought.AddDays(60)), 6);
            // TotalDays 61 counts both ends of the period from bought to bought plus 60.
            DataRow animal = new BeefStatistics(herdID, true).BuildAnimalPerformanceTable(bought, bought.AddDays(60)).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "800", "400", "100", "500", "61" },
                new[] { "PurchasePrice", "PurchaseWeight", "TotalWeightGain", "LastWeight", "TotalDays" }.Select(c => animal[c].ToString()));
            // The first row is the totals row, holding one animal placed with its purchase
            // figures.
            DataRow herd = new BeefStatistics(herdID, true).BuildHerdPerformanceTable(bought, bought.AddDays(60), false, true).Rows[0];
            Assert.Equal(new[] { "Total", "1", "800", "400" }, new[] { "Month", "CowsPlaced", "TotalPurchasedPrice", "AvePurchasedWeight" }.Select(c => herd[c].ToString()));

            // On day 60 the steer is live, with its purchase figures and its latest weighing.
            DataRow live = new BeefHerd(herdID).ListLiveHerd(bought.AddDays(60), 0).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "800", "400", "500" }, new[] { "BoughtPrice", "BoughtWeight", "LastWeight" }.Select(c => live[c].ToString()));
            DataRow value = new BeefStatistics(herdID, true).BuildStockValuationTable(bought.AddDays(60)).Rows[0];
            // The herd's total value, 800, equals the steer's purchase price.
            Assert.Equal(new[] { "1", "800" }, new[] { "TotalLiveToday", "TotalValue" }.Select(c => value[c].ToString()));
        }

        [Fact]
        public void MilkYieldsAreListedAndAveragedByDay()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal cow = LifecycleJobTests.cow(herdID, "801");
            Animal other = LifecycleJobTests.cow(herdID, "802");
            // Yields are dated relative to today, so the summary window ending today covers them.
            DateTime milked = DateTime.Today.AddDays(-3);
            // Each tuple holds the animal, a day offset from the milking date and its yield.
            foreach (var y in new[] { Tuple.Create(cow, 0, 25.0), Tuple.Create(other, 0, 31.0), Tuple.Create(cow, 1, 27.0) })
            {
                YieldEvent yield = new YieldEvent(milked.AddDays(y.Item2), y.Item1.InternalAnimalID);
                yield.SetValues("parlour", y.Item3, y.Item3, "");
                yield.AddToDatabase();
            }
            // Cow 801 has two yields, one on each day.
            Assert.Equal(2, new YieldEvent().ListAnimalYieldEvents(cow.InternalAnimalID).Rows.Count);
            DataView summary = new YieldAnalysis(herdID).BuildSummaryTable(milked.AddDays(-1), DateTime.Today);
            // Day one averages (25 + 31) / 2 = 28; day two has only cow 801's 27.
            Assert.Equal(new object[] { 28.0, 27.0 }, summary.Cast<DataRowView>().Select(r => (object)Convert.ToDouble(r["AveYield"])));
            Assert.Equal(new object[] { 2, 1 }, summary.Cast<DataRowView>().Select(r => (object)Convert.ToInt32(r["CowsRecorded"])));
            // each day's milking in its own row, the last one too
            Assert.Equal(new object[] { 2, 1 }, summary.Cast<DataRowView>().Select(r => (object)Convert.ToInt32(r["CowsMilkingOne"])));
        }

        [Fact]
        public void TheEventLogListsAHerdsEventsNotesAndTheAnimalsChangedSince()
        {
            long stockID;
            Animal cow;
            VetinaryTreatment second;
            long herdID = treatedHerd(out stockID, out cow, out second);
            // The note is dated on the treatment day, against cow 701.
            new LifecycleRecord(cow.InternalAnimalID, treated, eLifeCycleEventType.Note, "herdsman", "lame left hind").AddToDatabase();

            // Both veterinary events, starting on the 10th and the 15th, fall between 9 November
            // and 10 December.
            Assert.Equal(2, LifecycleRecord.ListEvents(herdID, eLifeCycleEventType.Vetinary, treated.AddDays(-1), treated.AddDays(30)).Rows.Count);
            // From 11 November on, only the treatment that starts on the 15th is listed.
            Assert.Single(LifecycleRecord.ListEvents(herdID, eLifeCycleEventType.Vetinary, treated.AddDays(1), treated.AddDays(30)).Rows);
            Assert.Equal("lame left hind", LifecycleRecord.ListNotes(cow.InternalAnimalID, eLifeCycleEventType.Note).Rows.Cast<DataRow>().Single()["Notes"]);
            // Both treated cows changed within the last hour; the IDs are sorted so the check does
            // not depend on the order they come back in.
            Assert.Equal(new object[] { cow.InternalAnimalID, second.InternalAnimalID }, LifecycleRecord.ListUpdatedSince(herdID, DateTime.Now.AddHours(-1)).Cast<object>().OrderBy(x => x).ToArray());
            // A cutoff an hour in the future finds no changes.
            Assert.Empty(LifecycleRecord.ListUpdatedSince(herdID, DateTime.Now.AddHours(1)));
        }
    }
}
