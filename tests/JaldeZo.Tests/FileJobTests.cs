/*
 * Checks the files the library writes for outside systems and the files it reads back from them.
 * These are a DARD fertility XML file, Torrovel CDL and data-stream files, and Westfalia parlour
 * uploads and herd files. They also cover the output files for several parlour protocols and a
 * BCMS registration file. Each test builds a herd and cows through the helpers of the other test
 * classes and records events or writes an input file. It then runs the library and asserts on file
 * text at fixed C:\ paths or on the events and records stored. The cdl helper builds
 * comma-separated records with values at chosen columns. The history helper lists a cow's breeding
 * events and is internal, so other test classes use it too.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using AnimalManager;
using EnterpriseManager;
using ExternalInterfaceManager;
using LifecycleManager;
using MilkRecordManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// The files the library writes for, and reads from, other software.
    /// </summary>
    [Collection("database")]
    public class FileJobTests
    {
        public FileJobTests()
        {
            // The expected dates and the parser's date handling rely on British day-first formats.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        [Fact]
        public void DardFertilityFileListsTheServicesSinceEachCalvingAndTheLastScan()
        {
            Enterprise business = HerdStockTests.business("Dard Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            SireStock semen = new SireStock(business.EnterpriseID, "UK", "1", "UK123", "HB1", "20", "", "01/01/2025", "", "Big Bull", "01/01/2028", 200);
            semen.AddToDatabase();
            // The business is new, so the first row of its sire-stock list is the straw just
            // added, and its ID is what the AI service below refers to.
            long semenID = Convert.ToInt64(new SireStock().List(business.EnterpriseID).Tables[0].Rows[0]["SireStockID"]);

            Animal served = LifecycleJobTests.cow(herdID, "301");
            ReportJobTests.record(served, eBreedingEventType.Birth, new DateTime(2025, 2, 10));
            // within 14 days of calving: not a service of this lactation
            ReportJobTests.record(served, eBreedingEventType.AIService, new DateTime(2025, 2, 15));
            BreedingEvent ai = new BreedingEvent(eBreedingEventType.AIService);
            // This service names the stocked straw, so the XML gives it the bull's name, herd-book
            // number and breed. The services recorded through the helper carry the default bull
            // with empty number and breed.
            ai.AddAIServiceEvent(served.InternalAnimalID, "10/04/2025", "", "", semenID.ToString(), "AI tech", true, "1", business.EnterpriseID);
            ai.AddToDatabase();
            ReportJobTests.record(served, eBreedingEventType.AIService, new DateTime(2025, 5, 1));
            ReportJobTests.record(served, eBreedingEventType.Scan, new DateTime(2025, 6, 20));

            // calved before the carry-over date and not served since: left out
            Animal carried = LifecycleJobTests.cow(herdID, "302");
            ReportJobTests.record(carried, eBreedingEventType.Birth, new DateTime(2024, 3, 10));

            // served again after the scan that found her in calf: not pregnant
            Animal again = LifecycleJobTests.cow(herdID, "303");
            ReportJobTests.record(again, eBreedingEventType.Birth, new DateTime(2025, 3, 1));
            ReportJobTests.record(again, eBreedingEventType.AIService, new DateTime(2025, 4, 10));
            ReportJobTests.record(again, eBreedingEventType.Scan, new DateTime(2025, 5, 1));
            ReportJobTests.record(again, eBreedingEventType.AIService, new DateTime(2025, 5, 20));

            // Building for 2025 writes the file named for the two years 2024 and 2025, under a
            // folder named by the herd ID.
            new DardFertility().BuildRegFile(2025, herdID);
            // Carriage returns are removed so the expected strings match using only \n, whatever
            // line endings the writer used.
            string xml = File.ReadAllText("C:\\Xml\\" + herdID + "\\2024_2025.xml").Replace("\r", "");

            // Cow 301's first service is 10 April. The 15 February service, only five days after
            // calving, is not listed. Unused service slots are written as empty elements up to
            // Service5.
            Assert.StartsWith("<?xml version=\"1.0\" standalone=\"yes\" ?>\n<DairyDataset>\n<DairyData>\n<CowID>301</CowID>\n<UK9>301</UK9>\n<Calving>2025-02-10</Calving>\n" +
                "<Service1>\n<Date>2025-04-10</Date>\n<PedName>Big Bull</PedName>\n<PedNo>HB1</PedNo>\n<BreedCode>Holstein Friesian</BreedCode>\n</Service1>\n" +
                "<Service2>\n<Date>2025-05-01</Date>\n<PedName>Bull X</PedName>\n<PedNo></PedNo>\n<BreedCode></BreedCode>\n</Service2>\n" +
                "<Service3>\n<Date />\n<PedName />\n<PedNo />\n<BreedCode />\n</Service3>\n", xml);
            // Her scan came after her last service, so she is marked pregnant.
            Assert.Contains("</Service5>\n\n<Pregnant>1</Pregnant>\n", xml);
            Assert.DoesNotContain("<CowID>302</CowID>", xml);
            Assert.Contains("<CowID>303</CowID>", xml);
            // Cow 303 is last in the file. She has two services, with the slots after them left
            // empty. Her service after the scan leaves her not pregnant, and she is counted in her
            // second lactation.
            Assert.EndsWith("<Service2>\n<Date>2025-05-20</Date>\n<PedName>Bull X</PedName>\n<PedNo></PedNo>\n<BreedCode></BreedCode>\n</Service2>\n" +
                "<Service3>\n<Date />\n<PedName />\n<PedNo />\n<BreedCode />\n</Service3>\n<Service4>\n<Date />\n<PedName />\n<PedNo />\n<BreedCode />\n</Service4>\n" +
                "<Service5>\n<Date />\n<PedName />\n<PedNo />\n<BreedCode />\n</Service5>\n\n<Pregnant>0</Pregnant>\n<LactationNo>2</LactationNo>\n</DairyData>\n</DairyDataset>\n", xml);
        }

        /// <summary>A CDL record: its type, then the given fields at their column numbers.</summary>
        private static string cdl(string pType, int pFields, params object[] pAt)
        {
            // The record starts as pFields empty columns, and column 0 takes the record type. For
            // example, cdl("SC", 2, 1, "x") gives "SC,x".
            string[] fields = Enumerable.Repeat("", pFields).ToArray();
            fields[0] = pType;
            for (int i = 0; i < pAt.Length; i += 2)
            {
                // pAt is read in pairs of column and value, so each column has to be a boxed int.
                // An odd count, or a column at or beyond pFields, throws IndexOutOfRangeException.
                fields[(int)pAt[i]] = pAt[i + 1].ToString();
            }
            return string.Join(",", fields);
        }

        [Fact]
        public void TorrovelCdlFileGivesTheCowsCalvingServiceAndScan()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal cow = LifecycleJobTests.cow(herdID, "401");
            Func<int, string> date = pDays => DateTime.Today.AddDays(pDays).ToString("yyyyMMdd");
            // The folder name carries the herd ID, so runs on the same database do not read each
            // other's files.
            string dir = Path.Combine(Path.GetTempPath(), "cdl" + herdID);
            Directory.CreateDirectory(dir);
            File.WriteAllLines(Path.Combine(dir, "cdl.dat"), new[]
            {
                cdl("091006", 18, 1, "H123", 17, "L1"),
                cdl("990002", 29, 1, "0401", 10, "UK 123456 400401", 24, "L1", 25, "N401", 28, "1"),
                // a cow of another herd of the recording: not this herd's
                cdl("990002", 29, 1, "0402", 24, "L2", 25, "N402", 28, "1"),
                cdl("990011", 15, 2, date(-200), 12, "3", 14, "N401"),
                cdl("990009", 11, 2, date(-120), 3, "HOL123", 4, "Big Bull", 10, "N401"),
                cdl("990009", 11, 2, date(-110), 3, "HOL123", 4, "Big Bull", 10, "N402"),
                cdl("091005", 8, 2, "66", 3, date(-60), 7, "N401"),
                cdl("091005", 8, 2, "55", 3, "", 7, "N401")
            });

            // The constructor reads the file. The herd code H123 has to match the herd record at
            // the top, as the failed load at the end of the test shows.
            TorrovelCDL file = new TorrovelCDL(MilkRecordManager.eInformationSourceType.TORROVEL, dir, herdID, "H123");
            // LoadBreedingInfo takes the event type's name as a string and returns how many events
            // it stored. Records keyed to the other cow's number do not count, so each type gives
            // 1 and dry-off gives 0.
            Assert.Equal(1, file.LoadBreedingInfo(eBreedingEventType.Birth.ToString()));
            Assert.Equal(1, file.LoadBreedingInfo(eBreedingEventType.AIService.ToString()));
            Assert.Equal(1, file.LoadBreedingInfo(eBreedingEventType.Scan.ToString()));
            Assert.Equal(0, file.LoadBreedingInfo(eBreedingEventType.DryOff.ToString()));

            BreedingEvent service = BreedingEvent.FindMostRecentService(cow.InternalAnimalID);
            // The newest service is the one 120 days ago, not the other cow's service 110 days
            // ago.
            Assert.Equal(DateTime.Today.AddDays(-120), service.DoneDate);
            Assert.Contains("Big Bull(HOL123)", service.NameOfService);
            // The scan in the file leaves the cow in the Pregnant breeding state.
            Assert.Equal((int)eAnimalBreedingState.Pregnant, new Animal(cow.InternalAnimalID).BreedingState);

            // a file without its herd record is refused
            File.WriteAllLines(Path.Combine(dir, "cdl.dat"), new[] { cdl("990002", 29, 1, "0401", 24, "L1", 25, "N401", 28, "1") });
            Assert.ThrowsAny<Exception>(() => new TorrovelCDL(MilkRecordManager.eInformationSourceType.TORROVEL, dir, herdID, "H123"));
        }

        [Fact]
        public void WestfaliaUploadAddsTheCowsEventsYieldAndTagAndTheHerdFileIsTranslated()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal cow = LifecycleJobTests.cow(herdID, "501");
            Animal other = LifecycleJobTests.cow(herdID, "502");
            // This calving is stored before the upload, so the history below holds two births:
            // this one and the calving the upload brings.
            ReportJobTests.record(cow, eBreedingEventType.Birth, DateTime.Today.AddDays(-300));
            Func<int, string> date = pDays => DateTime.Today.AddDays(pDays).ToString("yyyyMMdd");
            // VN201863: freeze brand, tag, birth, last calving, service, dry-off, heat; VN201866: a milking's time and yields
            string upload = "VN201863000501826000000000501  " + DateTime.Today.AddYears(-3).ToString("yyyyMMdd") + date(-90) + date(-40) + "????????" + date(-61) + "\n" +
                "VN201866000501" + date(-1) + "063000123004567\n" + "VN201863000999" + new string('?', 60) + "\n";
            // The link reads dates in the current culture's format, which the constructor set to
            // British.
            ParlourLink link = new ParlourLink(herdID, eParlourManufacturerType.Westfalia, eInterfaceProtocolType.Westfalia, CultureInfo.CurrentCulture.DateTimeFormat);
            string debug;

            // the switches SyncWithParlour sends: births, heats, services and dry-offs
            Assert.True(link.SilentUpload(upload, out debug, true, true, true, true, false, false));
            Assert.Contains("Cant locate cow no999", debug);
            Assert.Contains("1 yields added. 0 yields updated,3 breeding events written", debug);
            // Only events done are kept, because events due have an empty done date. The upload
            // writes three events, calving, service and heat, next to the birth recorded earlier.
            Assert.Equal(new[] { "AIService", "Birth", "Birth", "Heat" }, history(cow).Where(e => e.Item2 != "").Select(e => e.Item1).OrderBy(t => t));
            Assert.Equal(DateTime.Today.AddDays(-40), BreedingEvent.FindMostRecentService(cow.InternalAnimalID).DoneDate);
            // The milking is found by cow and time, yesterday at 06:30. Both yields are rounded to
            // one decimal place before comparing.
            YieldEvent milking = new YieldEvent(DateTime.Today.AddDays(-1).AddHours(6.5), cow.InternalAnimalID);
            Assert.Equal(new[] { 12.3, 456.7 }, new[] { Math.Round(milking.Yield, 1), Math.Round(milking.CummulativeYield, 1) });
            // sent again: no event twice, the yield updated and the tag written
            Assert.True(link.SilentUpload(upload, out debug, true, true, true, true, false, false));
            Assert.Contains("0 yields added. 1 yields updated,0 breeding events written", debug);
            // The cow's electronic ID is checked only after the second upload, which the assertion
            // above reports as updating rather than adding.
            Assert.Equal(826000000000501, new Animal(cow.InternalAnimalID).ElectronicID);
            // Turning on the fifth switch makes the same upload throw.
            Assert.ThrowsAny<Exception>(() => link.SilentUpload(upload, out debug, true, true, true, true, true, false));

            Func<int, string> day = LifecycleJobTests.day;
            string file = Path.GetTempFileName();
            // Cow 502 has a full row, then a row holding only a calving date. Cow 999 is not in
            // the herd.
            File.WriteAllLines(file, new[] { "CowNo,Calved,Heat,Served,Dry,Semen,CalfTag,Pregnant,Scanned,CalfSire,CalfSex",
                "502," + day(-30) + "," + day(-5) + "," + day(-3) + ",,Big Bull,UK1234,Y," + day(-2) + ",Sire X,2", "502," + day(-1), "999,,," });
            string warning;
            // The translated events come back as a grid for the window 60 days ago to today.
            // Unknown cows are reported in the warning, prefixed with a line break tag.
            DataTable grid = link.TranslateUploadedFile(file, true, true, true, true, false, DateTime.Today.AddDays(-60), DateTime.Today, out warning);
            Assert.Equal("</br>Cant locate cow no999", warning);
            // Each grid row is shown as its type and date, plus calf details for a birth and the
            // result for a scan. Calf sex 2 is shown as Female, and the scan's Y becomes 1.
            Assert.Equal(new[] { "Note " + day(-1), "Birth " + day(-30) + " UK1234 Female Sire X", "Scan " + day(-2) + " 1" },
                grid.Rows.Cast<DataRow>().Select(r => ((eBreedingEventType)(int)r["EventType"]) + " " + r["DoneDateText"] +
                    ((int)r["EventType"] == (int)eBreedingEventType.Birth ? " " + r["CalfTag"] + " " + r["CalfSex"] + " " + r["CalfSire"] : "") +
                    ((int)r["EventType"] == (int)eBreedingEventType.Scan ? " " + r["Pregnant"] : "")));
            // the heat and the service are written at once, the service with its semen
            Assert.Equal(new[] { "AIService", "Heat" }, history(other).Where(e => e.Item2 != "").Select(e => e.Item1).OrderBy(t => t));
            Assert.Contains("Big Bull", BreedingEvent.FindMostRecentService(other.InternalAnimalID).NameOfService);
        }

        [Fact]
        public void ParlourFilesGiveTheCowsDueCalvingHeatDryOffAndScan()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal cow = LifecycleJobTests.cow(herdID, "601");
            LifecycleJobTests.cow(herdID, "602");
            // A calving 380 days ago and a service 290 days ago give the cow due dates for every
            // event kind the files carry.
            ReportJobTests.record(cow, eBreedingEventType.Birth, DateTime.Today.AddDays(-380));
            ReportJobTests.record(cow, eBreedingEventType.AIService, DateTime.Today.AddDays(-290));
            // Due dates come from a BreedingEvent built for the cow and type, formatted as year,
            // month and day, the way the files write them.
            Func<eBreedingEventType, string> due = pType => new BreedingEvent(cow.InternalAnimalID, pType).DueDate.ToString("yyyyMMdd");
            // Each call makes a new link with every event kind switched on, so changing the flags
            // of one link does not touch the others.
            Func<eInterfaceProtocolType, ParlourLink> link = pProtocol => new ParlourLink(herdID, eParlourManufacturerType.Westfalia, pProtocol, CultureInfo.CurrentCulture.DateTimeFormat)
                { IncludeBirths = true, IncludeServices = true, IncludeHeats = true, IncludeDryOffs = true, IncludeScans = true };
            // Only lines beginning with VN are compared, so other lines in the file are ignored.
            Func<string, string[]> file = pName => File.ReadAllLines("C:\\Parlour\\" + herdID + "\\" + pName).Where(l => l.StartsWith("VN")).ToArray();
            DateTime from = DateTime.Today.AddYears(-1), to = DateTime.Today.AddYears(1);

            // Taurus and Alpro: every cow in the herd, with the calving she is due (overdue here)
            Assert.EndsWith("TAU_MS.3", link(eInterfaceProtocolType.Taurus3).BuildTaurusOutputFile());
            // Cow 602 has no events, so her line has placeholders where cow 601's due calving
            // appears.
            Assert.Equal(new[] { "VN201863   601" + new string('?', 15) + "  020080101" + due(eBreedingEventType.Birth) + new string('?', 24) + " 2" + new string('?', 9) + " 0",
                "VN201863   602" + new string('?', 15) + "  020080101" + new string('?', 32) + " 1" + new string('?', 11) }, file("TAU_MS.3"));
            Assert.EndsWith("infile.txt", link(eInterfaceProtocolType.Alpro).BuildAlproOutputFile(false));
            Assert.Equal("VN900007   601?" + due(eBreedingEventType.Birth) + new string('?', 16) + new string(' ', 15) + new string('?', 18), file("infile.txt")[0]);
            // AFI: a block for each kind of event due
            Assert.EndsWith("Afi_Ms.dat", link(eInterfaceProtocolType.AfiMilk).BuildAFIMilkOutputFile(from, to));
            Assert.Equal(new[] { "VN030585   601" + due(eBreedingEventType.Birth) + "030301021????????????", "VN030578   601" + due(eBreedingEventType.Heat) + "030050??????",
                "VN030584   601" + due(eBreedingEventType.DryOff) + "????????????", "VN031624   601" + due(eBreedingEventType.Scan) + "??????030240??????????????????" }, file("Afi_Ms.dat"));
            ParlourLink heatsOnly = link(eInterfaceProtocolType.AfiMilk);
            // Switching off births, dry-offs and scans on this one link leaves only the heat block
            // when the AFI file is rebuilt.
            heatsOnly.IncludeBirths = heatsOnly.IncludeDryOffs = heatsOnly.IncludeScans = false;
            heatsOnly.BuildAFIMilkOutputFile(from, to);
            Assert.Equal(new[] { "VN030578   601" + due(eBreedingEventType.Heat) + "030050??????" }, file("Afi_Ms.dat"));
            // ADAS: a block for each kind of event due, the scan with its result
            Assert.EndsWith("Vet.csv", link(eInterfaceProtocolType.ADAS).BuildADASVetFile(from, to));
            Assert.Equal(new[] { "VN     0   601" + due(eBreedingEventType.Birth), "VN     0   601" + due(eBreedingEventType.Heat),
                "VN     0   601" + due(eBreedingEventType.DryOff), "VN     0   601" + due(eBreedingEventType.Scan) + "0" }, file("Vet.csv"));
            // DairyMaster and Crystal: the calving as their own event names
            string calving = new BreedingEvent(cow.InternalAnimalID, eBreedingEventType.Birth).DueDate.ToString("dd/MM/yyyy");
            // DairyMaster writes to the same Vet.csv name as ADAS, overwriting it, so the whole
            // text is read here with a header row.
            Assert.EndsWith("Vet.csv", link(eInterfaceProtocolType.DairyMaster).BuildDairyMasterVetFile(from, to));
            Assert.Equal("CowID,RecDate,Event,Comment\n601," + calving + ",Calved,,,\n", File.ReadAllText("C:\\Parlour\\" + herdID + "\\Vet.csv").Replace("\r", ""));
            // The Crystal events are returned as a string rather than written to a file.
            Assert.Equal("601," + calving + ",0,,\n", link(eInterfaceProtocolType.CrystalSDK).BuildCrystalSDKEvents(from, to));
        }

        [Fact]
        public void TorrovelDataStreamGivesTheHerdsRecordingTheCowsTestsLactationsAndBreeding()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal cow = LifecycleJobTests.cow(herdID, "701");
            // This file uses two-digit years, unlike the CDL records.
            Func<int, string> date = pDays => DateTime.Today.AddDays(pDays).ToString("yyMMdd");
            string dir = Path.Combine(Path.GetTempPath(), "dsmember" + herdID);
            Directory.CreateDirectory(dir);
            // The same lactation fields are used for both the L4 and L5 records of her completed
            // lactation.
            string[] lactation = { "2", "", "80000", "3200", "2700", "3800", "3050", "", "", date(-420), "1", "10", "180", "2" };
            File.WriteAllLines(Path.Combine(dir, "DSMEMBER.DAT"), new[]
            {
                cdl("C1", 4, 1, "12", 2, "345", 3, "6"),
                // the herd's recording: its date, cows, yield, fat, protein and lactose, and the bulk milk
                cdl("HD", 14, 1, date(-10), 2, 1, 4, 2, 5, 1, 6, 1, 7, 280, 8, 400, 9, 330, 10, 470, 11, 3, 12, 2, 13, 0),
                cdl("HE", 6, 1, 1, 2, 400, 3, 330, 4, 470, 5, 200),
                // the cow in her second lactation: calving, service, dry-off, a test and the lactation's totals
                cdl("S1", 15, 1, "0", 2, "0701", 5, 2, 8, 9000, 9, date(-500), 14, 60),
                cdl("S5", 15, 1, date(-100), 4, "F", 5, "000000000000", 8, "1", 9, "1", 10, "000000000000", 12, "0", 14, "40"),
                cdl("S4", 10, 1, date(-40), 4, "HOL123", 5, "Big Bull", 9, 2),
                cdl("SC", 2, 1, date(-5)),
                cdl("S3", 12, 1, date(-10), 3, 2, 5, 285, 6, 410, 7, 335, 8, 475, 11, 150),
                cdl("SX", 13, 1, 900, 2, 25650, 3, 1050, 4, 860, 5, 1220, 6, 410, 7, 335, 8, 475, 9, 7000, 10, 2800, 11, "F", 12, 150),
                // her first lactation, completed
                cdl("L1", 9, 1, "0", 2, "0701", 3, 1, 8, 60),
                cdl("L2", 4, 1, 380, 3, date(-800)),
                "L4," + string.Join(",", lactation),
                "L5," + string.Join(",", lactation)
            });

            // Each pass builds a new stream, loads the three lists and checks the counts before
            // WriteAll stores them. The second pass shows a reload does not double what the first
            // pass wrote.
            for (int load = 0; load < 2; load++)
            {
                TorrovelDataStream stream = new TorrovelDataStream(MilkRecordManager.eInformationSourceType.TORROVEL, dir, herdID, "123456");
                stream.LoadMilkRecordingList();
                stream.LoadCurrentLactationList();
                stream.LoadCompletedLactationInfo();
                // The latest date is the herd recording's date, 10 days ago. The counts are
                // compared as boxed ints.
                Assert.Equal(new object[] { 1, 1, 1, DateTime.Today.AddDays(-10) }, new object[] { stream.MilkRecordings, stream.MilkTests, stream.CowsTested, stream.LatestDate });
                stream.WriteAll();
            }
            // loaded twice: the cow's test and lactation replaced, not doubled
            Assert.True(new MilkRecording(DateTime.Today.AddDays(-10), herdID).EntryExists);
            Assert.Equal(new[] { "150|28.5" }, new MilkTestAnimalReports(cow.InternalAnimalID).ViewAllForMobile().Cast<DataRowView>().Select(r => r["CellCount"] + "|" + r["MilkYield"]));
            DataView previous = new MilkTestAnimalReports(cow.InternalAnimalID).ViewPreviousLactations();
            // Only the completed first lactation shows among the previous lactations, with a yield
            // of 8000.
            Assert.Equal(new[] { "1|8000" }, previous.Cast<DataRowView>().Select(r => r["LactationNumber"] + "|" + r["Yield"]));

            // A new stream is used for breeding. Here LoadBreedingInfo takes the enum itself,
            // passed as a method group, and each kind yields one event.
            TorrovelDataStream breeding = new TorrovelDataStream(MilkRecordManager.eInformationSourceType.TORROVEL, dir, herdID, "123456");
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { eBreedingEventType.Birth, eBreedingEventType.AIService, eBreedingEventType.Scan, eBreedingEventType.DryOff }.Select(breeding.LoadBreedingInfo));
            BreedingEvent service = BreedingEvent.FindMostRecentService(cow.InternalAnimalID);
            Assert.Equal(DateTime.Today.AddDays(-40), service.DoneDate);
            Assert.Contains("Big Bull(HOL123)", service.NameOfService);
            // the scan is dated 35 days after the service it follows
            Assert.Contains(Tuple.Create("Scan", LifecycleJobTests.day(-5)), history(cow));

            // another herd's file is refused
            Assert.ThrowsAny<Exception>(() => new TorrovelDataStream(MilkRecordManager.eInformationSourceType.TORROVEL, dir, herdID, "999999"));
        }

        [Fact]
        public void BcmsRegistrationFileListsTheHerdsCalvesWaitingToBeRegistered()
        {
            long herdID = HerdStockTests.herd("Dairy");
            // The dam has her official tag and no management number.
            Animal cow = new Animal("", "UK123456700901", (int)eAnimalSex.Female, 1, 1, herdID, new DateTime(2019, 1, 1), new DateTime(2019, 1, 1), "");
            cow.AddToDatabase();
            // The calf's tag is put on the herd's free tag list before the calving record uses it.
            new TagList(herdID).AddFreeTagList(new System.Collections.ArrayList { "UK123456700902" }, true);
            // a calving recorded for BCMS, as the calving page records it
            BreedingEvent calving = new BreedingEvent(eBreedingEventType.Birth);
            calving.AddBirthEvent(cow.InternalAnimalID, "UK123456700902", "Female", "Black and White", "Holstein", "01/09/2025", "Left", "", "herdsman", "NoAssistance", "Yes", "Yes", "",
                "Big Bull", "", "Straw", true, false, false, false, false, "", "N", 0, "", "", 0, true, "902");
            calving.AddToDatabase();

            ExternalInterfaceManager.GovWrite writes = new ExternalInterfaceManager.GovWrite(ExternalInterfaceManager.eGovDatabaseType.BCMS, herdID);
            DataView births = writes.ListWritesByHerdAndType(herdID, ExternalInterfaceManager.eGovWriteType.Birth, 0);
            // BuildRegFile returns the file's path. Its name without the extension, with
            // backslashes turned into slashes first, is also the code that begins every line.
            string file = writes.BuildRegFile(births, ExternalInterfaceManager.eGovWriteType.Birth);
            string code = Path.GetFileNameWithoutExtension(file.Replace("\\", "/"));
            // A header line, then a detail line with the calf's tag, the dam's tag, the birth
            // date, the sex F and the breed code HOL, padded with empty columns.
            Assert.Equal(new[] { code + ",H,RBI,1,,,,,,,,,,", code + ",D,1,ET,UK123456700902,ET,UK123456700901,,,,,01/09/2025,F,HOL" + new string(',', 20) },
                File.ReadAllLines("C:\\Registrations\\" + code + ".txt"));
        }

        /// <summary>The cow's breeding events: their type and done date (empty for an event due).</summary>
        internal static Tuple<string, string>[] history(Animal pAnimal)
        {
            // Reads the first table of the breeding history. ToArray materialises the list so
            // callers can enumerate it more than once.
            return new BreedingEventList().ListBreedingHistory(pAnimal.InternalAnimalID).Tables[0].Rows.Cast<DataRow>()
                .Select(r => Tuple.Create(r["TypeText"].ToString(), r["DoneDateText"].ToString())).ToArray();
        }
    }
}
