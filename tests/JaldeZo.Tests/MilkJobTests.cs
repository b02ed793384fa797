/*
 * Runs MilkRecordManager's jobs against a real database. Most tests start from recordedHerd, which
 * writes a business, a dairy herd, two cows, three herd test days and each cow's lactation and
 * tests in one transaction. The tests then check herd averages and cell-count reports, a cow's
 * mobile views, milk cheque settings and the yield prediction. Two tests read external data: a lab
 * CSV placed where the bulk tank code opens it, and USDA evaluations served by a local script. The
 * constructor sets en-GB on the thread before each test, because the expected dates and parsed
 * text are day first. The xUnit collection named "database" keeps these tests from running in
 * parallel with other classes in that collection.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using AnimalManager;
using DatabaseInteraction;
using EnterpriseManager;
using LifecycleManager;
using MilkRecordManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// MilkRecordManager's jobs on milk-recording results stored through the library, in the British culture the pages run in.
    /// </summary>
    [Collection("database")]
    public class MilkJobTests
    {
        /// <summary>
        /// Set once, when the class is first used, and every recorded date is anchored to it, so
        /// the test days 30, 60 and 90 always fall before today.
        /// </summary>
        private static readonly DateTime calved = DateTime.Today.AddDays(-100);

        public MilkJobTests()
        {
            // xUnit makes a new instance for each test, so every test runs under en-GB, including
            // text such as calved.ToString("dd/MM/yyyy") passed to the birth event.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>
        /// Two cows calved 100 days ago and tested 30, 60 and 90 days after: cow 901 giving 29, 28, 27 litres at cell counts
        /// 130, 160, 190; cow 902 giving 34, 33, 32 litres at 330, 360, 390; each with a first lactation completed before.
        /// </summary>
        private static long recordedHerd(out Animal[] pCows)
        {
            Enterprise business = HerdStockTests.business("Milk Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            // Report rows identify these two cows by FreezeBrand 901 and 902.
            pCows = new[] { LifecycleJobTests.cow(herdID, "901"), LifecycleJobTests.cow(herdID, "902") };
            DataAccess da = new DataAccess();
            // All the records go into one transaction, committed just before returning, so the
            // reports see either all of them or none.
            da.StartTransaction();
            foreach (int day in new[] { 30, 60, 90 })
            {
                MilkRecording test = new MilkRecording(calved.AddDays(day), herdID);
                // A herd-level test is written for each test day. The values are the same each
                // time apart from the day itself.
                test.SetValues(2, 0, 2, 0, 30.5, 4.1, 3.2, 4.6, 260, 2, day, 2, 61, 2.5, 1.9, 520, (int)eInformationSourceType.CIS);
                test.AddToDatabaseTransaction(da);
            }
            for (int c = 0; c < 2; c++)
            {
                CurrentLactationAnimalInfo lactation = new CurrentLactationAnimalInfo(pCows[c].InternalAnimalID);
                lactation.InternalHerdID = herdID;
                // The last argument gives 160 for cow 901 and 360 for cow 902, the same as the
                // means of each cow's three cell counts.
                lactation.SetValues(2, 0, calved.AddYears(-1), calved, 60, 90, 2700, 110, 90, 124, 4.1, 3.3, 4.6, 900, 33, "", 160 + c * 200);
                lactation.AddToDatabaseTransaction(da);
                foreach (int day in new[] { 30, 60, 90 })
                {
                    CurrentLactationMilkTest test = new CurrentLactationMilkTest(pCows[c].InternalAnimalID);
                    test.InternalHerdID = herdID;
                    // Worked out for cow 901 (c = 0): the yield is 30 - day/30, giving 29, 28 and
                    // 27, and the cell count is 100 + day, giving 130, 160 and 190. Cow 902 adds 5
                    // litres, 0.2 fat and 200 cells.
                    test.SetValues(calved.AddDays(day), 0, 2, 0, 30 - day / 30 + c * 5, 4.0 + c * 0.2, 3.2, 4.6, 100 + c * 200 + day);
                    test.AddToDatabaseTransaction(da);
                }
                // Lactation number 1, which ViewPreviousLactations reads back later.
                new CompletedLactationInfo(pCows[c].InternalAnimalID, herdID, 1).AddToDatabaseTransaction(da);
            }
            da.CommitTransaction();
            return herdID;
        }

        [Fact]
        public void HerdMilkReportsAverageEachCowsTestsAndFlagHighCellCounts()
        {
            Animal[] cows;
            long herdID = recordedHerd(out cows);

            // The range runs from calving to today, so it covers all three tests: cow 901 averages
            // (29+28+27)/3 = 28 litres at fat 4 and cell count 160. Rows are compared sorted
            // because their order is not fixed.
            DataTable averages = new MilkTestHerdReports(herdID).ListAverageValuesInRange(calved, DateTime.Today);
            Assert.Equal(new[] { "901|28|4|160", "902|33|4.2|360" },
                averages.Rows.Cast<DataRow>().Select(r => r["FreezeBrand"] + "|" + r["AveYield"] + "|" + r["AveFat"] + "|" + r["AveCellCount"]).OrderBy(x => x));

            DataView summary = new MilkTestHerdReports(herdID).HerdSummary();
            // the herd's cell count each test day is the mean of its cows': (130 + 330) / 2 on the first
            Assert.Equal(new[] { "290", "260", "230" }, summary.Cast<DataRowView>().Select(r => r["AveScc"].ToString()));
            Assert.All(summary.Cast<DataRowView>(), r => Assert.Equal("2", r["TotalMilkers"].ToString()));

            DateTime lastTest;
            // With a threshold of 200, lastTest is the latest test date (day 90). The percentages
            // are truncated: 190/580 is 32.8%, shown as 32, and 390/580 is 67.2%, shown as 67.
            DataView cellCount = new MilkTestHerdReports(herdID).CellCount(200, out lastTest);
            Assert.Equal(calved.AddDays(90), lastTest);
            // each cow's latest count, its share of the herd's (190 + 390), and how many of its tests were over 200
            Assert.Equal(new[] { "901|190|32|0", "902|390|67|3" },
                cellCount.Cast<DataRowView>().Select(r => r["FreezeBrand"] + "|" + r["CellCount"] + "|" + r["CellCountPercent"] + "|" + r["NoTestsOver"]).OrderBy(x => x));
        }

        [Fact]
        public void ACowsRecordsAreShownAndKeptInTheMobileView()
        {
            Animal[] cows;
            long herdID = recordedHerd(out cows);

            DataView mobile = new MilkTestAnimalReports(cows[0].InternalAnimalID).ViewAllForMobile();
            // The view's row order is not relied on, so it is sorted by date before comparing.
            mobile.Sort = "RecordingDate";
            Assert.Equal(new[] { "130|29", "160|28", "190|27" }, mobile.Cast<DataRowView>().Select(r => r["CellCount"] + "|" + r["MilkYield"]));
            Assert.Equal(1, (int)new MilkTestAnimalReports(cows[0].InternalAnimalID).ViewPreviousLactations()[0]["LactationNumber"]);

            // the static view kept for the mobile app: the latest count and the lactation's mean, (130 + 160 + 190) / 3
            MilkRecordsStaticView.BuildView(herdID);
            // MobileCurrentLactView is read after BuildView has run for the herd.
            Assert.StartsWith("Recent SCC = 190:Lact Ave = 160", new MilkRecordsStaticView(cows[0].InternalAnimalID).MobileCurrentLactView);
            Assert.StartsWith("Recent SCC = 390:Lact Ave = 360", new MilkRecordsStaticView(cows[1].InternalAnimalID).MobileCurrentLactView);
        }

        [Fact]
        public void MilkPriceSettingsValueTheCowsAndTheirYieldIsPredicted()
        {
            Animal[] cows;
            long herdID = recordedHerd(out cows);
            // Gives the herd a milk-recording profile of the same CIS source type used for its
            // test records.
            new DataAccess().InsertRow(string.Format("INSERT INTO [MilkRecordingProfileInfo] ([InternalHerdID], [RecordingType]) VALUES ({0}, {1})",
                herdID, (int)eInformationSourceType.CIS), false);
            foreach (Animal cow in cows)
            {
                BreedingEvent birth = new BreedingEvent(eBreedingEventType.Birth);
                // The calving date is passed as dd/MM/yyyy text, which the en-GB culture set in
                // the constructor reads back correctly.
                birth.AddBirthEventNoChildren(cow.InternalAnimalID, calved.ToString("dd/MM/yyyy"), "herdsman", "", "NoAssistance", "Yes");
                birth.AddToDatabase();
            }
            // This period runs for a year from calving. Both overlap checks below are measured
            // against it.
            MilkChequePayoutSettings settings = new MilkChequePayoutSettings(herdID, calved, calved.AddYears(1), eMilkContractType.VolumePlusSolids, 305);
            settings.SetSolidsVolumeValues(3.5, 2.5, 0.1);
            settings.AddToDatabase();

            DataRow kept = new MilkChequePayoutSettings(herdID).List(calved.AddDays(-1), calved.AddYears(2)).Rows.Cast<DataRow>().Single();
            // VolumePlusSolids is stored as 3, and the first price given to SetSolidsVolumeValues
            // comes back as ProteinPrice.
            Assert.Equal("3", kept["ContractType"].ToString());
            Assert.Equal(3.5, (double)kept["ProteinPrice"]);
            // A range is not unique if it lies inside the saved period or covers it. The
            // constructor throws for a new period that overlaps it.
            Assert.False(MilkChequePayoutSettings.IsDateRangeUnique(calved.AddDays(30), calved.AddDays(60), herdID));
            Assert.False(MilkChequePayoutSettings.IsDateRangeUnique(calved.AddDays(-1), calved.AddYears(2), herdID));
            Assert.Throws<Exception>(() => new MilkChequePayoutSettings(herdID, calved.AddDays(30), calved.AddDays(60), eMilkContractType.Solids, 305));

            DataTable value = new MilkChequePayoutSettings(herdID, calved).BuildHerdValueTable(calved, calved.AddDays(100));
            // Both cows' births fall within the 100 days, so CowsCalved is 2 and the herd value is
            // positive.
            Assert.Equal(2, (int)value.Rows[0]["CowsCalved"]);
            Assert.True((double)value.Rows[0]["Value"] > 0);
            MilkPrediction prediction = new MilkPrediction(herdID);
            // One zero per month means no cows are culled over the prediction.
            prediction.NumberCulledPerMonth = new ArrayList { 0, 0, 0 };
            DataTable predicted = prediction.RunPredictionAlgorithm(DateTime.Today, DateTime.Today.AddDays(60));
            // in the coming month both cows are in their fourth month of milk: 2 cows x its days x 29 litres, the whole-litre
            // mean of the herd's cows at that stage, (27 + 32) / 2
            int cowDays = 2 * (DateTime.Today.AddMonths(1) - DateTime.Today).Days;
            DataRow month = predicted.Rows[0];
            Assert.Equal(new[] { 2, cowDays, cowDays * 29 }, new[] { "TotalCows", "TotalDays", "TotalYield" }.Select(c => (int)month[c]));
        }

        [Fact]
        public void BulkTankCollectionsAreReadFromTheLabResultsForTheHerd()
        {
            Enterprise business = HerdStockTests.business("Tank Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            Herd herd = new Herd(herdID);
            herd.LoadFromDatabase();
            // A fresh folder for each run, removed with everything in it afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "jaldezo-lab-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The current directory is shared by the whole process, so it is restored in finally
            // before any other code runs there.
            string current = Environment.CurrentDirectory;
            try
            {
                // the lab's file, named as the code opens it (a relative name on Linux)
                Environment.CurrentDirectory = folder;
                // Two rows belong to this herd. The UK 999999 row belongs to another herd and is
                // dropped, and the Total/Avgs row is skipped. The second herd row has no quality
                // values, so its Scc is stored as 0.
                File.WriteAllLines(@"C:\ValvatorDownloads\LabResultsQuickViewResults.csv", new[]
                {
                    "Farm,Id,SortDate,Date,Ticket,pFarm,pWgt,pFat,pPro,pLac,pSnf,pOsol,pScc",
                    herd.MinistryHerdNumber + ",12/01/2025,,,1001,,5200,4.2,3.3,4.6,8.9,0.7,180",
                    herd.MinistryHerdNumber + ",12/03/2025,,,1002,,5100,,,,,,",
                    "UK 999999,12/02/2025,,,1003,,4000,4.0,3.1,4.5,8.5,0.6,200",
                    herd.MinistryHerdNumber + ",Total/Avgs,,,,,10300,,,,,,"
                });
                ArrayList collections = new ArrayList();
                // UpdateHerd fills the list with one collection for each row read. All of them are
                // then written in a single transaction.
                new BulkTankRecording(herdID).UpdateHerd(ref collections);
                DataAccess da = new DataAccess();
                da.StartTransaction();
                foreach (BulkTankRecording collection in collections) collection.Write(da);
                da.CommitTransaction();
            }
            finally
            {
                Environment.CurrentDirectory = current;
                Directory.Delete(folder, true);
            }
            DataTable records = new BulkTankRecording(herdID).ListRecords(new DateTime(2025, 1, 1), new DateTime(2025, 12, 31));
            Assert.Equal(new[] { "1001|5200|180", "1002|5100|0" },
                records.Rows.Cast<DataRow>().Select(r => r["TicketID"] + "|" + r["Weight"] + "|" + r["Scc"]).OrderBy(x => x));
            // The second column is read month first, so 12/01/2025 gives a pick-up date of 1
            // December 2025.
            Assert.Equal(new DateTime(2025, 12, 1), records.Rows.Cast<DataRow>().Single(r => (long)r["TicketID"] == 1001)["PickUpDate"]);
        }

        [Fact]
        public void UsdaEvaluationsAreFetchedForTheCowsWithAHerdBookNumber()
        {
            long herdID = HerdStockTests.herd("Dairy");
            // Adds a cow to the herd with the given herd book number.
            Func<string, string, Animal> cow = (pFreezeBrand, pHerdBook) =>
            {
                Animal a = new Animal(pFreezeBrand, herdID);
                a.HerdBookNumber = pHerdBook;
                a.AddToDatabase();
                return a;
            };
            cow("801", "HOUSA000012345678");
            cow("802", "HOUSA000099999999");
            cow("803", "");
            string data = Path.GetTempFileName();
            // The service's data holds cow 801's number and a BS-breed number. Cow 802's number is
            // not in it.
            File.WriteAllLines(data, new[] { "HOUSA000012345678,2508,2019/03/14,HO,850,35,28,0.05,0.03,0.85", "BSUSA000000000001,2508,2019/03/14,BS,100,5,4,0.01,0.01,0.50" });
            // The script is served on port 18081. It is killed in finally so it never outlives the
            // test.
            using (System.Diagnostics.Process usda = Programs.StartStandIn("usda/usda.py", "--port 18081 --data \"" + data + "\""))
            {
                try
                {
                    // the cow the service holds; the one it does not and the one without a number are left out
                    DataTable evaluations = MilkRecordingConstants.BuildEvaluationTable();
                    new ExternalInterfaceManager.UsdaEval(herdID).BuildEvaluationData(ref evaluations);
                    // Null columns are dropped and doubles are rounded to 6 places before
                    // comparing. The service's 35 and 28 come back as 350 and 280, and its 0.05,
                    // 0.03 and 0.85 come back as 5, 3 and 85.
                    Assert.Equal(new object[] { "801", new DateTime(2025, 8, 1), 850.0, 350.0, 280.0, 5.0, 3.0, 85, 1 },
                        evaluations.Rows.Cast<DataRow>().Single().ItemArray.Where(v => v != DBNull.Value).Select(v => v is double ? Math.Round((double)v, 6) : v));

                    // an evaluation of a breed the code does not know is refused
                    cow("804", "BSUSA000000000001");
                    // Once a BS-breed cow is in the herd, the whole build throws rather than
                    // skipping her.
                    Assert.ThrowsAny<Exception>(() => new ExternalInterfaceManager.UsdaEval(herdID).BuildEvaluationData(ref evaluations));
                }
                finally
                {
                    usda.Kill();
                }
            }
        }
    }
}
