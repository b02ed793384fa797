/*
 * Records breeding events for small herds through BreedingEvent and checks what VetAnalysisReports
 * computes against figures worked out by hand from a fixed schedule. The dairy tests share
 * fertilityHerd's four cows, whose calving, service and scan days are offsets from one anchor
 * date. Each assertion therefore follows from day arithmetic given in the comments. The sheep test
 * builds a flock of three ewes with scans and lamb births and checks the lambing and scanning
 * counts and percentages. xUnit builds the class again for each test, so the constructor sets the
 * culture on the thread of every test before any date string is made or parsed.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using AnimalManager;
using LifecycleManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// LifecycleManager's herd reports on events recorded through the library, read in the British culture the pages
    /// run in; each report is a new VetAnalysisReports, as each page makes one.
    /// </summary>
    [Collection("database")]
    public class ReportJobTests
    {
        /// <summary>
        /// Every event day in the dairy tests is counted from this anchor.
        /// </summary>
        private static readonly DateTime calving = new DateTime(2025, 1, 6);

        public ReportJobTests()
        {
            // Dates are passed to the library as dd/MM/yyyy strings, so the thread must parse and
            // format them the British way.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>
        /// Only Birth, AIService and Scan add anything to the event before it is saved. pResult is
        /// used only for scans, and every service uses the bull name "Bull X", which the reports
        /// then group by.
        /// </summary>
        internal static void record(Animal pAnimal, eBreedingEventType pType, DateTime pDate, string pResult = "Yes")
        {
            BreedingEvent e = new BreedingEvent(pType);
            string date = pDate.ToString("dd/MM/yyyy");
            if (pType == eBreedingEventType.Birth) e.AddBirthEventNoChildren(pAnimal.InternalAnimalID, date, "herdsman", "", "NoAssistance", "Yes");
            if (pType == eBreedingEventType.AIService) e.AddAIServiceEvent(pAnimal.InternalAnimalID, date, "", "", "Bull X", "AI tech", true);
            if (pType == eBreedingEventType.Scan) e.AddScanEvent(pAnimal.InternalAnimalID, date, "", "", pResult, "vet", "6", "0", true);
            e.AddToDatabase();
        }

        /// <summary>
        /// Four cows calved a week apart from 6 January 2025, served 66 days after calving; the second and fourth
        /// served again 21 days later; scanned 120 days after calving: the fourth not in calf.
        /// Calving to conception: 66, 87, 66 days; services in date order: in calf, not, in calf, not, in calf, not.
        /// </summary>
        private static long fertilityHerd()
        {
            long herdID = HerdStockTests.herd("Dairy");
            for (int i = 0; i < 4; i++)
            {
                // Tags 501 to 504, one cow per loop pass.
                Animal a = LifecycleJobTests.cow(herdID, (501 + i).ToString());
                // Cow i calves 7×i days after the anchor: days 0, 7, 14 and 21.
                DateTime calved = calving.AddDays(7 * i);
                record(a, eBreedingEventType.Birth, calved);
                record(a, eBreedingEventType.AIService, calved.AddDays(66));
                // Only i = 1 and 3, that is cows 502 and 504, get a second service 87 days after
                // calving.
                if (i % 2 == 1) record(a, eBreedingEventType.AIService, calved.AddDays(87));
                // Only cow 504 scans "No". Cow 502's earlier service at day 66 therefore counts as
                // failed and its day-87 service as the conception.
                record(a, eBreedingEventType.Scan, calved.AddDays(120), i == 3 ? "No" : "Yes");
            }
            return herdID;
        }

        [Fact]
        public void TheFertilityReportCountsServicesAndTheConceptionsTheyGave()
        {
            long herdID = fertilityHerd();
            // 200 days covers the last event, cow 504's scan at 21 + 120 = 141 days.
            DateTime end = calving.AddDays(200);

            DataTable rate;
            new VetAnalysisReports(herdID).ConceptionRate(calving, end, out rate, "NameOfService");
            DataRow bull = rate.Rows.Cast<DataRow>().Single(r => r["Name"].ToString() == "Bull X");
            // Six services in all; three led to pregnancy, so the rate is 3/6 = 50% and 6/3 = 2
            // straws per conception.
            Assert.Equal(6, bull["No"]);
            Assert.Equal(3, bull["NumPregnant"]);
            Assert.Equal(3, bull["NumOpen"]);
            Assert.Equal(50.0, bull["Rate"]);
            Assert.Equal(2.0, bull["StrawsPerConception"]);

            string exceptions;
            // The same six services split into 21-day periods; the Total row sums them and comes
            // back as decimal values.
            DataTable periods = new VetAnalysisReports(herdID).PeriodYearRoundFertilityAnalysis(calving, end, 21, out exceptions);
            DataRow total = periods.Rows.Cast<DataRow>().Single(r => r["Period"].ToString() == "Total");
            Assert.Equal(6m, total["Served"]);
            Assert.Equal(3m, total["Pregnant"]);
            Assert.Equal(50m, total["ConceptionRate"]);
            // limited to the cows of either of two report groups: none here
            DataTable grouped = new VetAnalysisReports(herdID, new System.Collections.ArrayList { 1, 2 }).PeriodYearRoundFertilityAnalysis(calving, end, 21, out exceptions);
            Assert.Equal(0m, grouped.Rows.Cast<DataRow>().Single(r => r["Period"].ToString() == "Total")["Served"]);
        }

        [Fact]
        public void TheHerdAnalysisCuSumAndCalvingSpreadFollowTheRecordedEvents()
        {
            long herdID = fertilityHerd();
            DateTime end = calving.AddDays(200);

            DataTable calfToConception, a, b, c, d;
            new VetAnalysisReports(herdID).HerdAnalysis(calving, end, out calfToConception, out a, out b, out c, out d);
            DataRow sum = calfToConception.Rows.Cast<DataRow>().Single(r => r["Lact"].ToString() == "Sum");
            // The Sum row's Period is the mean calving to conception interval: (66 + 87 + 66) / 3
            // = 219 / 3 = 73 days, over the 3 cows that conceived.
            Assert.Equal("73", sum["Period"].ToString());
            Assert.Equal("3", sum["Cow No"].ToString());

            DateTime mean;
            ArrayList cuSum, details;
            new VetAnalysisReports(herdID).CuSum(calving, end, out cuSum, out details);
            // One entry per service in date order: +1 for a conception and −1 for a failure.
            // Service days from the anchor are 66 (501), 73 (502), 80 (503), 87 (504), 94 (502)
            // and 108 (504). Entries are converted because their stored numeric type is not
            // pinned.
            Assert.Equal(new object[] { 1, -1, 1, -1, 1, -1 }, cuSum.Cast<object>().Select(x => (object)Convert.ToInt32(x)).ToArray());
            // The first detail line is the earliest service: cow 501 with Bull X, 66 days after
            // the anchor.
            Assert.Equal("501 Bull X 13/03/2025", details[0].ToString());

            DateTime expectedStart;
            DataTable spread = new VetAnalysisReports(herdID).ExpectedCalfingSpread(calving, new DateTime(2026, 3, 1), 14, out mean, out expectedStart);
            // the four calvings a week apart from the planned start: two in each of the first two fortnights
            int included, before;
            // Calvings fall on days 0, 7, 14 and 21 from the planned start. With 14-day periods
            // that gives 2 in [0,14) and 2 in [14,28), running totals 2 and 4, and 50% and 100% of
            // the 4 included.
            DataTable rate = new VetAnalysisReports(herdID).CalvingRateReport(calving, calving.AddDays(60), calving, 14, out included, out before, out mean);
            Assert.Equal(4, included);
            Assert.Equal(new[] { "2|2|50", "2|4|100" }, rate.Rows.Cast<DataRow>().Take(2).Select(r => r["All"] + "|" + r["AllTotal"] + "|" + r["AllPercent"]));

            // in calf 120 days after calving with 42 days gone: due 284 days from conception, 3, 10 and 17 January 2026
            Assert.Equal(new DateTime(2026, 1, 3), expectedStart);
            // The three due days are 0, 7 and 14 days after the expected start. In 14-day slots
            // that is two in the first, one in the second, and none in the three slots after.
            Assert.Equal(new[] { 2, 1, 0, 0, 0 }, spread.Rows.Cast<DataRow>().Select(r => (int)r["Births"]));
        }

        [Fact]
        public void LambingAndScanningResultsCountTheLambsScannedBornAndLost()
        {
            long flockID = HerdStockTests.herd("Sheep");
            DateTime tupping = new DateTime(2025, 10, 1);
            // Scanned lambs per ewe: twins, a single, and none for the third ewe, which scans
            // empty.
            string[] inUtero = { "2", "1", "" };
            Animal[] ewes = new Animal[3];
            for (int i = 0; i < 3; i++)
            {
                // The official tags differ only in their last digit, 1 to 3.
                ewes[i] = new Animal("Female", "Ewe", "Texel", flockID, "", new DateTime(2022, 3, 1), new DateTime(2022, 3, 1), false, "UK01234560000" + (i + 1), 0);
                ewes[i].AddToDatabase();
                BreedingEvent scan = new BreedingEvent(eBreedingEventType.Scan);
                // Scans are 80 days after tupping; only the first two ewes scan "Yes".
                scan.AddSheepScanEvent(ewes[i].InternalAnimalID, tupping.AddDays(80).ToString("dd/MM/yyyy"), "", "", i < 2 ? "Yes" : "No", "scanner", "11", true, inUtero[i], "0");
                scan.AddToDatabase();
            }
            // twins for the first ewe, one of them stillborn; a single for the second
            string lambed = tupping.AddDays(147).ToString("dd/MM/yyyy");
            // Each entry is the ewe's index into ewes, the lamb's tag, and the value passed as the
            // fifth argument of the birth call.
            foreach (string[] lamb in new[] { new[] { "0", "012345600011", "0" }, new[] { "0", "012345600012", "6" }, new[] { "1", "012345600021", "0" } })
            {
                BreedingEvent birth = new BreedingEvent(eBreedingEventType.Birth);
                // All births are recorded 147 days after tupping, inside the report window that
                // ends at 200 days.
                birth.AddSheepBirthEventWithLamb(ewes[int.Parse(lamb[0])].InternalAnimalID, lambed, "shepherd", "", lamb[2], lamb[1], "F", "TEX", "");
                birth.AddToDatabase();
            }

            DateTime end = tupping.AddDays(200);
            // The expected crop is the in-utero counts summed: 2 + 1 + 0 = 3.
            Assert.Equal(3, new VetAnalysisReports(flockID).ExpectedLambCrop(tupping, end));

            int ewesToTup, births;
            double scanning, lambing, losses;
            new VetAnalysisReports(flockID).CalculateFertilityStatistics(tupping, end, eAnimalType.Sheep, out ewesToTup, out scanning, out lambing, out losses, out births);
            // 3 ewes, 3 lambs scanned (100%), 2 live lambs (66%), 1 lost of 2 live (50%)
            Assert.Equal(new object[] { 3, 100.0, 66.0, 50.0, 2 }, new object[] { ewesToTup, scanning, lambing, losses, births });

            DataTable results = new VetAnalysisReports(flockID).SheepLambingResultsReports(tupping, end);
            // Looks up the "Lambs Born" count in the row whose Breed label is the given name; the
            // report puts totals and expectations in rows of their own.
            Func<string, int> row = name => (int)results.Rows.Cast<DataRow>().Single(r => r["Breed"].ToString() == name)["Lambs Born"];
            Assert.Equal(3, row("Total"));
            Assert.Equal(3, row("Expected (From PD)"));
            Assert.Equal(1, row("Pretagging Fatalities"));

            DataTable scanned = new VetAnalysisReports(flockID).SheepScanningResultsReports(tupping, end);
            Func<string, int> ungrouped = name => (int)scanned.Rows.Cast<DataRow>().Single(r => r["Group/Breed"].ToString() == name)["Ungrouped"];
            // With no groups set, every ewe falls under Ungrouped: 3 ewes, 2 + 1 in utero, 3/3 =
            // 100%, and one ewe each empty, with a single and with twins.
            Assert.Equal(new[] { 3, 3, 100, 1, 1, 1 }, new[] { "Ewes in Group", "Number in Utero", "Scanning %", "Empty Ewes", "Ewes with Singles", "Ewes with Doubles" }.Select(ungrouped));
        }
    }
}
