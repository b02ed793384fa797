/*
 * Runs the feed and precision-farming jobs against the shared test database and checks the rows
 * and counts they produce. The herds and cows come from helpers in HerdStockTests and
 * LifecycleJobTests. The first test stores milkings and a milk-yield feed rule, then reads the
 * herd's feed allocation table. The second test takes temperature readings through an upload
 * string, moving them from cache to table, and then checks the graph points. It also checks the
 * alert for an unknown bolus, the high-temperature alert and how that alert is cleared.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using AnimalManager;
using DatabaseInteraction;
using FeedManager;
using LifecycleManager;
using PrecisionManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// FeedManager's feed rules and PrecisionManager's temperature boluses on data made through the library, in the
    /// British culture the pages run in.
    /// </summary>
    [Collection("database")]
    public class FeedAndPrecisionJobTests
    {
        public FeedAndPrecisionJobTests()
        {
            // xUnit builds a new instance for every test, so each test runs with day-first British
            // date formats, whichever thread it lands on.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        [Fact]
        public void AYieldRuleFeedsEachCowTheStepHerAverageYieldReaches()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal high = LifecycleJobTests.cow(herdID, "951");
            Animal low = LifecycleJobTests.cow(herdID, "952");
            // Each tuple holds a cow, how many days ago she was milked and the litres. The same
            // litres go into both yield arguments of SetValues.
            foreach (var milking in new[] { Tuple.Create(high, 1, 12.0), Tuple.Create(high, 2, 13.0), Tuple.Create(low, 1, 8.0), Tuple.Create(low, 2, 9.0) })
            {
                YieldEvent yield = new YieldEvent(DateTime.Today.AddDays(-milking.Item2), milking.Item1.InternalAnimalID);
                yield.SetValues("parlour", milking.Item3, milking.Item3, "");
                yield.AddToDatabase();
            }
            FeedRule rule = new FeedRule(eFeedRuleVariableType.MilkYield, "Milkers", DateTime.Today.AddDays(-30), DateTime.Today.AddDays(30), herdID, 0);
            rule.AddToDatabase();
            rule.AddRuleVariable(20, 4);
            rule.AddRuleVariable(24, 6);
            // A second amount at the same step of 24. The assertion below expects it to replace
            // the first, which leaves two steps and not three.
            rule.AddRuleVariable(24, 7);
            Assert.Equal(new[] { "20|4", "24|7" }, rule.ListAmounts().Rows.Cast<DataRow>().Select(r => r["VariableValue"] + "|" + r["Amount"]).OrderBy(x => x));
            // A new rule object with the same type, name, dates and herd reports Exists, so the
            // lookup matches on these values, not on the instance added above.
            Assert.True(new FeedRule(eFeedRuleVariableType.MilkYield, "Milkers", DateTime.Today.AddDays(-30), DateTime.Today.AddDays(30), herdID, 0).Exists);

            DataTable allocation = new FeedAllocation(herdID).BuildHerdFeedAllocationTable();
            // Finds the one allocation row for a cow. Single throws if the table holds no row or
            // several rows for her, so this also checks that each cow appears exactly once.
            Func<Animal, double> fed = cow => (double)allocation.Rows.Cast<DataRow>().Single(r => (long)r["InternalAnimalID"] == cow.InternalAnimalID)["FeedAmount"];
            // averages over the last fortnight at two milkings a day: 24.7 litres reaches the 24 step, 16.7 no step
            Assert.Equal(7.0, fed(high));
            Assert.Equal(0.0, fed(low));
        }

        [Fact]
        public void BolusReadingsAreMatchedToTheCowChartedAndAFeverRaisesAnAlert()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal cow = LifecycleJobTests.cow(herdID, "961");
            // Adding the cow's database ID to a fixed base makes the bolus number unique to this
            // cow, so runs on the same database do not match each other's readings.
            long bolus = 826000000000000 + cow.InternalAnimalID;
            cow.ManagementElectronicID = bolus;
            cow.UpdateDatabase();
            PrecisionSetting setting = new PrecisionSetting(herdID, ePrecisionEntityType.Herd);
            setting.SetValues(1.0, 1.0, 2, false, 1);
            setting.AddToDatabase();

            // five mornings at 38.6 then 40.1, as TransferPrecisionMeasurements posts them, and one bolus nobody has
            string upload = string.Join("\n", Enumerable.Range(0, 6).Select(i => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}",
                bolus, i == 5 ? 40.1 : 38.6, DateTime.Today.AddDays(i - 5).AddHours(8).ToString("dd/MM/yyyy HH:mm:ss.fff"))))
                + "\n" + (bolus + 1000000) + ",38.5," + DateTime.Today.AddHours(8).ToString("dd/MM/yyyy HH:mm:ss.fff");
            // The same upload is parsed twice. The six graph points asserted below show that a
            // repeated bolus and timestamp does not add a second reading.
            new PrecisionMeasurementCollection(herdID).ParseUploadString("4", "Temperature", upload);
            new PrecisionMeasurementCollection(herdID).ParseUploadString("4", "Temperature", upload);
            // The graph reads the table and not the cache, so this transfer has to run first. The
            // ten-days-back to tomorrow window covers all six mornings.
            TemperatureCache.TransferToTable(DateTime.Today.AddDays(-10), DateTime.Today.AddDays(1), herdID);

            DataView graph = new PrecisionMeasurementCollection(herdID).BuildAnimalTempGraphPoints(cow.InternalAnimalID, DateTime.Today.AddDays(-10), DateTime.Today.AddDays(1));
            Assert.Equal(6, graph.Count);
            // When i is 5 the reading date is today plus zero days at 08:00, so that point carries
            // the 40.1.
            Assert.Equal(40.1, graph.Cast<DataRowView>().Single(r => (DateTime)r["TimeStamp"] == DateTime.Today.AddHours(8))["MeasurementValue"]);
            DataAccess herdAlerts = new DataAccess();
            herdAlerts.LoadDatabaseTable("EntityID", herdID, "PrecisionAlert");
            // A reading whose bolus matches no cow is stored as a herd-level alert whose message
            // names the number. The message is trimmed before comparing.
            Assert.Contains("Cant find Animal " + (bolus + 1000000), herdAlerts.ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["Message"].ToString().Trim()));

            // 40.1 is over the morning median by more than the herd's 1 degree
            Assert.Equal(1, new PrecisionMeasurementCollection(herdID).CheckForTempAlertsByMovingTimeOfDayMedian());
            // A second check over the same readings finds nothing new, so an alert already raised
            // is not counted again.
            Assert.Equal(0, new PrecisionMeasurementCollection(herdID).CheckForTempAlertsByMovingTimeOfDayMedian());
            DataRow alert = new PrecisionAlert(ePrecisionEntityType.Animal).ListAnimalHerdAlerts(herdID, eAlertState.New).Rows.Cast<DataRow>().Single();
            Assert.Equal("HighTemperature", alert["AlertTypeText"]);

            PrecisionAlert handled = new PrecisionAlert(ePrecisionEntityType.Animal);
            // The alert is picked out by its timestamp, cow and type. Once it is set to Clear and
            // saved, the herd has no New alerts left.
            handled.SetAlertState(DateTime.Today.AddHours(8), cow.InternalAnimalID, ePrecisionAlertType.HighTemperature, eAlertState.Clear);
            handled.UpdateDatabase();
            Assert.Empty(new PrecisionAlert(ePrecisionEntityType.Animal).ListAnimalHerdAlerts(herdID, eAlertState.New).Rows);
        }
    }
}
