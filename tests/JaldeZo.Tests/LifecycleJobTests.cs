/*
 * Runs the breeding lifecycle of the LifecycleManager library against a live database and checks
 * how each recorded event changes a cow's breeding state, which due events it sets or removes, and
 * what the herd lists, calf records and status queries then report. Each test builds its own herd
 * and animals through small helpers: cow adds an animal, day formats a date offset the way the
 * pages send it, state rereads the stored breeding state, and due loads the animal's due event of
 * one type. Later tests send work plans, due lists and single notices by mail, fax and text, and
 * watch the spending of the business's credits. The last test turns stored-report tasks into due
 * events and mails them to a consultant. Each step in a test relies on the events added before it,
 * so the order of statements inside a test matters.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using AnimalManager;
using DatabaseInteraction;
using ExternalInterfaceManager;
using IDManagement;
using LifecycleManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// LifecycleManager's breeding jobs (events, calvings, history, status, lists) on data made through the library,
    /// through the SQL Server stand-in, in the British culture the pages run in.
    /// </summary>
    [Collection("database")]
    public class LifecycleJobTests
    {
        /// <summary>
        /// The class is in the xUnit "database" collection, so its tests do not run in parallel
        /// with other tests in that collection. Setting en-GB here means every DateTime.ToString
        /// and ToShortDateString in the tests gives day-first dates, matching the "dd/MM/yyyy"
        /// strings the library is fed.
        /// </summary>
        public LifecycleJobTests()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
        }

        /// <summary>A cow known by her freeze brand, as the herd's tag or visual-id lists add one (second stage, used for breeding).</summary>
        internal static Animal cow(long pHerdID, string pFreezeBrand)
        {
            // The animal is built from the freeze brand and herd alone and is saved at once, so
            // its InternalAnimalID is ready for the events that follow.
            Animal a = new Animal(pFreezeBrand, pHerdID);
            a.AddToDatabase();
            return a;
        }

        /// <summary>A date some days from today, as the pages send it.</summary>
        internal static string day(int pDays)
        {
            // For example, day(-100) gives the date 100 days back in dd/MM/yyyy form; the breeding
            // Add methods take dates as strings in this form.
            return DateTime.Today.AddDays(pDays).ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// Builds a new Animal from the stored ID instead of reading pAnimal, so the state reflects
        /// what the saved events left in the database and not the copy held in memory.
        /// </summary>
        private static int state(Animal pAnimal)
        {
            return new Animal(pAnimal.InternalAnimalID).BreedingState;
        }

        /// <summary>
        /// This constructor looks up the animal's due (not yet done) event of the given type;
        /// callers check DoesExist or DueDate on the result.
        /// </summary>
        private static BreedingEvent due(Animal pAnimal, eBreedingEventType pType)
        {
            return new BreedingEvent(pAnimal.InternalAnimalID, pType);
        }

        /// <summary>
        /// Follows one cow through heat, AI service, scan, dry-off, abortion and fertility
        /// treatment, checking the state and the due events after each step.
        /// </summary>
        [Fact]
        public void HeatServiceScanAndDryOffMoveTheCowOnAndSetHerNextEventsDue()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal a = cow(herdID, "101");

            // A heat 100 days ago makes a service due the same day (-100) and the next heat due 21
            // days later (-79).
            BreedingEvent heat = new BreedingEvent(eBreedingEventType.Heat);
            heat.AddHeatEvent(a.InternalAnimalID, "herdsman", day(-100), false, "", "", true, "bulling", true);
            heat.AddToDatabase();
            Assert.Equal((int)eAnimalBreedingState.Heat, state(a));
            Assert.Equal(DateTime.Today.AddDays(-100), due(a, eBreedingEventType.AIService).DueDate);
            Assert.Equal(DateTime.Today.AddDays(-79), due(a, eBreedingEventType.Heat).DueDate);

            // The service clears the due service and puts the sire's name on the due birth; the
            // scan falls due after the herd's service-to-scan increment.
            BreedingEvent ai = new BreedingEvent(eBreedingEventType.AIService);
            ai.AddAIServiceEvent(a.InternalAnimalID, day(-99), "", "", "Bull X", "AI tech", true);
            ai.AddToDatabase();
            Assert.Equal((int)eAnimalBreedingState.Served, state(a));
            Assert.False(due(a, eBreedingEventType.AIService).DoesExist());
            Assert.Equal(DateTime.Today.AddDays(-99 + HerdBreedingInfo.GetServiceScanInc(herdID)), due(a, eBreedingEventType.Scan).DueDate);
            Assert.Equal("Bull X", due(a, eBreedingEventType.Birth).NameOfService);

            // A positive scan removes the due scan and heat. The birth date is worked back 35 days
            // from the scan day and then forward by the herd's service-to-birth increment, so it
            // does not depend on the service date.
            BreedingEvent scan = new BreedingEvent(eBreedingEventType.Scan);
            scan.AddScanEvent(a.InternalAnimalID, day(-60), "", "", "Yes", "vet", "5", "0", true);
            scan.AddToDatabase();
            Assert.Equal((int)eAnimalBreedingState.Pregnant, state(a));
            Assert.False(due(a, eBreedingEventType.Scan).DoesExist());
            Assert.False(due(a, eBreedingEventType.Heat).DoesExist());
            Assert.Equal(DateTime.Today.AddDays(-60 - 35 + HerdBreedingInfo.GetServiceBirthInc(herdID)), due(a, eBreedingEventType.Birth).DueDate);

            // The dry-off is entered 2 days back, after the scan, and leaves no dry-off due.
            BreedingEvent dry = new BreedingEvent(eBreedingEventType.DryOff);
            dry.AddDryOffEvent(a.InternalAnimalID, 0, day(-2), "herdsman", "", "", true);
            dry.AddToDatabase();
            Assert.Equal((int)eAnimalBreedingState.DriedOff, state(a));
            Assert.False(due(a, eBreedingEventType.DryOff).DoesExist());

            // an abortion closes the cycle: back to waiting for a heat, nothing due
            BreedingEvent abortion = new BreedingEvent(eBreedingEventType.Abortion);
            abortion.AddAbortionEvent(a.InternalAnimalID, day(-1), "", "herdsman", false);
            abortion.AddToDatabase();
            Assert.Equal((int)eAnimalBreedingState.PreHeat, state(a));
            Assert.False(due(a, eBreedingEventType.Birth).DoesExist());

            // a fertility treatment is kept with its diagnosis and treatment
            BreedingEvent treatment = new BreedingEvent(eBreedingEventType.FertilityTreatment);
            treatment.AddFertilityTreatmentEvent(a.InternalAnimalID, day(0), "", "vet", 1, 2);
            treatment.AddToDatabase();
            // FindMostRecentEvent returns the treatment, the last event added, with the second
            // code passed to AddFertilityTreatmentEvent kept as its FertilityTreatment.
            BreedingEvent last = BreedingEvent.FindMostRecentEvent(a.InternalAnimalID);
            Assert.Equal((int)eBreedingEventType.FertilityTreatment, last.EventType);
            Assert.Equal(2, last.FertilityTreatment);
        }

        /// <summary>
        /// CheckStateChange answers true or false for the breeding event types checked here and
        /// throws for a Note event; the last assertion shows the Add method must match the type the
        /// event was created with.
        /// </summary>
        [Fact]
        public void AnEventIsOnlyAllowedFromTheStatesThatLeadToIt()
        {
            Assert.True(BreedingEvent.CheckStateChange(eAnimalBreedingState.Unset, eBreedingEventType.Birth));
            Assert.True(BreedingEvent.CheckStateChange(eAnimalBreedingState.Served, eBreedingEventType.Scan));
            Assert.False(BreedingEvent.CheckStateChange(eAnimalBreedingState.Heat, eBreedingEventType.Scan));
            Assert.True(BreedingEvent.CheckStateChange(eAnimalBreedingState.DriedOff, eBreedingEventType.Birth));
            Assert.False(BreedingEvent.CheckStateChange(eAnimalBreedingState.Served, eBreedingEventType.Birth));
            Assert.False(BreedingEvent.CheckStateChange(eAnimalBreedingState.DriedOff, eBreedingEventType.DryOff));
            Assert.True(BreedingEvent.CheckStateChange(eAnimalBreedingState.Pregnant, eBreedingEventType.FertilityTreatment));
            Assert.Throws<Exception>(() => BreedingEvent.CheckStateChange(eAnimalBreedingState.Heat, eBreedingEventType.Note));

            // and an Add call of the wrong kind is refused
            Assert.Throws<Exception>(() => new BreedingEvent(eBreedingEventType.Heat).AddScanEvent(1, day(0), "", "", "Yes", "", "5", "0", true));
        }

        /// <summary>
        /// The dam is served 290 days back so that a calving 5 days ago follows a service; the
        /// calf's tag is first put on the herd's free tag list.
        /// </summary>
        [Fact]
        public void CalvingMakesTheCalfAndStartsTheDamsNextStage()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal dam = cow(herdID, "102");
            BreedingEvent ai = new BreedingEvent(eBreedingEventType.AIService);
            ai.AddAIServiceEvent(dam.InternalAnimalID, day(-290), "", "", "Bull X", "AI tech", true);
            ai.AddToDatabase();

            // The calf's tag must be on the free list; the birth takes it off, which the empty
            // free list below confirms.
            new TagList(herdID).AddFreeTagList(new ArrayList { "UK 123456 700022" }, true);
            BreedingEvent birth = new BreedingEvent(eBreedingEventType.Birth);
            birth.AddBirthEvent(dam.InternalAnimalID, "UK 123456 700022", "Male", "Black and White", "Holstein", day(-5), "Left", "Bob",
                "herdsman", "SlightAssistance", "Yes", "", "", "Bull X", "UK 999 1", "Straw", true, false, false, false, false, "", "",
                0, "", "", 0, false, "", 2, 1, false, 3);
            // Saving the birth creates the calf animal; ChildInternalAnimalID gives its ID.
            birth.AddToDatabase();

            Animal calf = new Animal(birth.ChildInternalAnimalID);
            Assert.Equal("UK 123456 700022", calf.NationalID);
            // The calf's dam is known by the dam's freeze brand, "102", because the dam has no
            // other ID.
            Assert.Equal("102", calf.DamNationalID);
            Assert.Equal("Bull X", calf.SireName);
            Assert.Empty(new TagList(herdID).GetFreeTagList());
            Animal after = new Animal(dam.InternalAnimalID);
            // After calving the dam waits for a heat again, and the breeding stage passed last to
            // AddBirthEvent (3) becomes her current stage.
            Assert.Equal((int)eAnimalBreedingState.PreHeat, after.BreedingState);
            Assert.Equal(3, after.CurrentBreedingStage);
            Assert.False(due(dam, eBreedingEventType.Birth).DoesExist());
            // The difficulty is looked up by the calf's ID, not the dam's.
            Assert.Equal((int)eBirthDifficulty.SlightAssistance, BreedingEvent.GetBirthDifficulty(calf.InternalAnimalID));

            // the calf list of the herd (stored procedure GetCalfList)
            DataRow row = new BreedingEvent().GetCalfRecord(herdID, DateTime.Today.AddDays(-30), DateTime.Today, (int)eBreedingEventType.Birth)
                .Rows.Cast<DataRow>().Single();
            Assert.Equal("UK 123456 700022", row["NationalID"]);
            Assert.Equal("Holstein", row["Breed"]);
            Assert.Equal("Bull X", row["SireName"]);
            // Vigour comes back as the number 2 passed in, while docility, passed as 3, comes back
            // as the string "3".
            Assert.Equal(2, row["Vigour"]);
            Assert.Equal("3", row["Docility"]);
            Assert.Equal("SlightAssistance", row["BirthDifficulty"]);
        }

        /// <summary>
        /// In a flock the lambing names its lamb in the same call; the lamb's tag is given without
        /// its country prefix.
        /// </summary>
        [Fact]
        public void LambingAddsTheLambOnceAndRefusesATagAlreadyInTheFlock()
        {
            long flockID = HerdStockTests.herd("Sheep");
            Animal ewe = cow(flockID, "UK012345600001");
            BreedingEvent lambing = new BreedingEvent(eBreedingEventType.Birth);
            lambing.AddSheepBirthEventWithLamb(ewe.InternalAnimalID, day(-3), "shepherd", "", "0", "012345600007", "F", "TEX", "UK099999900001");
            lambing.AddToDatabase();
            Animal lamb = new Animal(lambing.ChildInternalAnimalID);
            // The lamb's national ID gets "UK" put before the digits given.
            Assert.Equal("UK012345600007", lamb.NationalID);
            Assert.Equal("UK012345600001", lamb.DamNationalID);
            Assert.Equal((int)eAnimalBreedingState.PreHeat, state(ewe));

            // A second lambing with a tag already in the flock must not add a lamb or an event, so
            // the ewe's history still has one row.
            BreedingEvent again = new BreedingEvent(eBreedingEventType.Birth);
            again.AddSheepBirthEventWithLamb(ewe.InternalAnimalID, day(-2), "shepherd", "", "0", "012345600007", "M", "TEX", "");
            again.AddToDatabase();
            Assert.Equal(1, new BreedingEventList().ListBreedingHistory(ewe.InternalAnimalID).Tables[0].Rows.Count);
        }

        /// <summary>
        /// A historic calving sets stage 3 and PreHeat just as a full birth does.
        /// </summary>
        [Fact]
        public void HistoricCalvingsAndDeletedServicesLeaveTheCowInTheStateHerEventsSay()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal a = cow(herdID, "103");
            BreedingEvent historic = new BreedingEvent(eBreedingEventType.Birth);
            historic.AddHistoricBirthEvent(a.InternalAnimalID, day(-80), "import", "", false, "Yes", "NoAssistance");
            historic.AddToDatabase();
            Assert.Equal(3, new Animal(a.InternalAnimalID).CurrentBreedingStage);
            Assert.Equal((int)eAnimalBreedingState.PreHeat, state(a));

            BreedingEvent heat = new BreedingEvent(eBreedingEventType.Heat);
            heat.AddHeatEvent(a.InternalAnimalID, "herdsman", day(-30), false, "", "", false, "", true);
            heat.AddToDatabase();
            BreedingEvent ai = new BreedingEvent(eBreedingEventType.AIService);
            ai.AddAIServiceEvent(a.InternalAnimalID, day(-10), "", "", "Bull X", "AI tech", true);
            ai.AddToDatabase();
            // The service has made a scan due, which the deletion below must remove.
            Assert.True(due(a, eBreedingEventType.Scan).DoesExist());

            // the service was wrong: deleting it takes its due events away and the cow is back in heat
            BreedingEvent.FindMostRecentService(a.InternalAnimalID).DeleteDoneEvent();
            Assert.Null(BreedingEvent.FindMostRecentService(a.InternalAnimalID));
            Assert.False(due(a, eBreedingEventType.Scan).DoesExist());
            Assert.False(due(a, eBreedingEventType.Birth).DoesExist());
            Assert.Equal((int)eAnimalBreedingState.Heat, state(a));

            // a due event is not deleted as a done one
            Assert.Throws<Exception>(() => due(a, eBreedingEventType.Heat).DeleteDoneEvent());
        }

        /// <summary>
        /// Two services 300 and 280 days before the calving, then the calving 100 days ago, give
        /// the dated lookups below known answers.
        /// </summary>
        [Fact]
        public void TheCowsBreedingStatusIsReadFromHerEvents()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal a = cow(herdID, "104");
            DateTime calved = DateTime.Today.AddDays(-100);
            BreedingEvent first = new BreedingEvent(eBreedingEventType.AIService);
            first.AddAIServiceEvent(a.InternalAnimalID, calved.AddDays(-300).ToString("dd/MM/yyyy"), "", "", "Bull A", "AI tech", true);
            first.AddToDatabase();
            BreedingEvent second = new BreedingEvent(eBreedingEventType.AIService);
            second.AddAIServiceEvent(a.InternalAnimalID, calved.AddDays(-280).ToString("dd/MM/yyyy"), "", "", "Bull B", "AI tech", true);
            second.AddToDatabase();
            BreedingEvent birth = new BreedingEvent(eBreedingEventType.Birth);
            birth.AddBirthEventNoChildren(a.InternalAnimalID, calved.ToString("dd/MM/yyyy"), "herdsman", "", "NoAssistance", "Yes");
            birth.AddToDatabase();

            Assert.Equal("Bull B", BreedingEvent.FindMostRecentService(a.InternalAnimalID).NameOfService);
            // With a cut-off date 290 days before the calving, only the first service (-300) is
            // before it, so Bull A is found.
            Assert.Equal("Bull A", BreedingEvent.FindMostRecentService(a.InternalAnimalID, calved.AddDays(-290)).NameOfService);
            // The conception service for the calving is the last one before it, Bull B.
            Assert.Equal("Bull B", BreedingEvent.FindConceptionService(a.InternalAnimalID, calved).NameOfService);
            Assert.Equal(calved.ToShortDateString(), BreedingEvent.GetMostRecentCalf(a.InternalAnimalID));
            // With a cut-off the day before the calving, no calving is found and an empty string
            // comes back.
            Assert.Equal("", BreedingEvent.GetMostRecentCalf(a.InternalAnimalID, calved.AddDays(-1)));
            Assert.True(BreedingEvent.HadCowCalved(a.InternalAnimalID, DateTime.Today));
            // The interval check is against the calving: 200 days after it is under the 300-day
            // minimum and fails, 301 days passes.
            Assert.False(BreedingEvent.CheckBirthIntervalOK(a.InternalAnimalID, calved.AddDays(200), 300));
            Assert.True(BreedingEvent.CheckBirthIntervalOK(a.InternalAnimalID, calved.AddDays(301), 300));

            // Cogent: 100 days in milk with no heat, past a 42-day VWP and an 80-day service deadline, not pregnant
            int daysInMilk;
            bool noHeat, noService, pregnant;
            // Called with a 42-day waiting period and an 80-day service deadline; the calving 100
            // days ago gives 100 days in milk, and with no heat or service recorded both flags are
            // set.
            BreedingEvent.GetCogentCowStatus(a.InternalAnimalID, DateTime.Today, 42, 80, out daysInMilk, out noHeat, out noService, out pregnant);
            Assert.Equal(new object[] { 100, true, true, false }, new object[] { daysInMilk, noHeat, noService, pregnant });
            BreedingEvent heat = new BreedingEvent(eBreedingEventType.Heat);
            heat.AddHeatEvent(a.InternalAnimalID, "herdsman", day(-5), false, "", "", false, "", true);
            heat.AddToDatabase();
            // A heat 5 days ago clears the no-heat flag, and a 120-day deadline not yet reached
            // clears the no-service flag.
            BreedingEvent.GetCogentCowStatus(a.InternalAnimalID, DateTime.Today, 42, 120, out daysInMilk, out noHeat, out noService, out pregnant);
            Assert.Equal(new object[] { 100, false, false, false }, new object[] { daysInMilk, noHeat, noService, pregnant });
        }

        /// <summary>
        /// Builds three cows in one enterprise, one calved 50 days ago, one in heat 20 days ago and
        /// one served 35 days ago, and checks which management list each lands in.
        /// </summary>
        [Fact]
        public void BreedingAndVetListsSortTheHerdByWhatIsDue()
        {
            // The breeding lists are built for the enterprise, the vet lists for the herd.
            long enterpriseID = HerdStockTests.business("Lists Farm").EnterpriseID;
            long herdID = HerdStockTests.herd(enterpriseID, "Dairy");
            Animal calved = cow(herdID, "201");
            BreedingEvent birth = new BreedingEvent(eBreedingEventType.Birth);
            birth.AddHistoricBirthEvent(calved.InternalAnimalID, day(-50), "herdsman", "", false, "Yes", "NoAssistance");
            birth.AddToDatabase();
            Animal bulling = cow(herdID, "202");
            BreedingEvent heat = new BreedingEvent(eBreedingEventType.Heat);
            heat.AddHeatEvent(bulling.InternalAnimalID, "herdsman", day(-20), false, "", "", false, "", true);
            heat.AddToDatabase();
            Animal served = cow(herdID, "203");
            BreedingEvent ai = new BreedingEvent(eBreedingEventType.AIService);
            ai.AddAIServiceEvent(served.InternalAnimalID, day(-35), "", "", "Bull X", "AI tech", true);
            ai.AddToDatabase();

            // two high cell counts in the herd's latest month of milk recording
            DataAccess da = new DataAccess();
            da.StartTransaction();
            new MilkRecordManager.MilkRecording(DateTime.Today.AddDays(-10), herdID).AddToDatabaseTransaction(da);
            MilkRecordManager.CurrentLactationAnimalInfo lactation = new MilkRecordManager.CurrentLactationAnimalInfo(calved.InternalAnimalID);
            lactation.InternalHerdID = herdID;
            lactation.AddToDatabaseTransaction(da);
            // Cell counts 290 and 260 (250 + days) on days -40 and -10, both above the 200 limit
            // given to BuildVetMgmtLists below.
            foreach (int days in new[] { 40, 10 })
            {
                MilkRecordManager.CurrentLactationMilkTest test = new MilkRecordManager.CurrentLactationMilkTest(calved.InternalAnimalID);
                test.InternalHerdID = herdID;
                test.SetValues(DateTime.Today.AddDays(-days), 0, 2, 0, 30, 4.1, 3.3, 4.6, 250 + days);
                test.AddToDatabaseTransaction(da);
            }
            da.CommitTransaction();

            // Gives the text a list entry puts after a freeze brand: day and month without leading
            // zeros in brackets, then a comma and space, e.g. "(5/3), ".
            Func<int, string> dayMonth = n => { DateTime d = DateTime.Today.AddDays(n); return "(" + d.Day + "/" + d.Month + "), "; };
            ArrayList ready, repeat, sixty, fortyTwo, more, missed, inVwp, scannable, negative, dry, calf;
            // The lists are built for a 7-day window from today.
            new BreedingEventList().BuildBreedMgmtLists(enterpriseID, out ready, out repeat, out sixty, out fortyTwo, out more, out missed,
                out inVwp, out scannable, out negative, out dry, out calf, 7, DateTime.Today);
            // Cow 202's heat 20 days ago puts her next heat, and so her readiness for service, 21
            // days on: tomorrow.
            Assert.Equal(new object[] { "202" + dayMonth(1) }, ready.ToArray());
            // Cow 201, calved 50 days ago, is past 42 days and listed by freeze brand alone, with
            // no date.
            Assert.Equal(new object[] { "201" }, fortyTwo.ToArray());
            // Cow 203's scan date is the service day (-35) plus the herd's service-to-scan
            // increment.
            Assert.Equal(new object[] { "203" + dayMonth(-35 + HerdBreedingInfo.GetServiceScanInc(herdID)) }, scannable.ToArray());
            Assert.Empty(sixty);
            Assert.Empty(inVwp);

            // a cow calved 30 days ago is still in the herd's 42-day waiting period: not one to scan
            BreedingEvent recent = new BreedingEvent(eBreedingEventType.Birth);
            recent.AddHistoricBirthEvent(cow(herdID, "204").InternalAnimalID, day(-30), "herdsman", "", false, "Yes", "NoAssistance");
            recent.AddToDatabase();
            ArrayList preBreeding, fertility, sixty2, fortyTwo2, more2, scannable2, addScannable, cellCounts;
            // Same 7-day window, and 200 is the cell count limit that both of cow 201's tests
            // pass.
            new BreedingEventList().BuildVetMgmtLists(herdID, out preBreeding, out fertility, out sixty2, out fortyTwo2, out more2,
                out scannable2, out addScannable, out cellCounts, 7, DateTime.Today, 200);
            Assert.Equal(new object[] { "201" }, fortyTwo2.ToArray());
            Assert.Equal(new object[] { "201" }, cellCounts.ToArray());
            // The additional scan list holds the cows not yet served: 201 and 202, not 203 and not
            // 204.
            Assert.Equal(new object[] { "201", "202" }, addScannable.ToArray());

            // One row per cow with text columns built for display; the rows are picked by freeze
            // brand.
            DataTable info = new BreedingEventList().FastListHerdBreedingInfo(herdID);
            DataRow cow201 = info.Rows.Cast<DataRow>().Single(r => r["FreezeBrand"].ToString() == "201");
            Assert.Equal("PreHeat", cow201["BreedStatusText"]);
            Assert.Equal("50", cow201["DaysInMilkText"].ToString());
            DataRow cow203 = info.Rows.Cast<DataRow>().Single(r => r["FreezeBrand"].ToString() == "203");
            // The service text puts the service kind before the sire name.
            Assert.Contains("(AI)Bull X", cow203["ServiceText"].ToString());
            Assert.Equal(1, cow203["ServedNo"]);

            // Due events in the next 7 days are labelled by national ID and type and sorted, so
            // row order does not matter; cow 201 has none due in the window.
            DataTable dueList = new BreedingEventList().ListDueBreedingEvents(herdID, DateTime.Today, 7).Tables[0];
            Assert.Equal(new[] { "202 Heat", "203 Heat", "203 Scan" },
                dueList.Rows.Cast<DataRow>().Select(r => r["NationalID"].ToString().Trim() + " " + (eBreedingEventType)r["EventType"]).OrderBy(x => x));
        }

        /// <summary>A business with the contact details its notices go to, as its details page saves them, and its credits.</summary>
        internal static long notifiedBusiness(string pName, int pSmsCredits, int pFaxCredits, string pMobile = "07700900123")
        {
            // The contact details carry the mobile, fax number and e-mail that the notices are
            // sent to.
            long enterpriseID = HerdStockTests.business(pName).EnterpriseID;
            DataAccess da = new DataAccess();
            da.StartTransaction();
            new UserManager.ContactDetails("3 Hill", "", "Enniskillen", "", "BT74 1AA", "196", "028 2222", pMobile, "02890123456",
                "farmer@farm.example", "", 0, enterpriseID, "Pat", "0").UpdateDatabase(da);
            da.CommitTransaction();
            // Credits for texts and faxes, valid for a year from today.
            new AdminManager.BillingControl(enterpriseID, pSmsCredits, pFaxCredits, DateTime.Today.AddYears(1), 100, 5);
            return enterpriseID;
        }

        /// <summary>The texts the SMS gateway stand-in took: number, sender, message.</summary>
        private static string[][] sent()
        {
            // Reads the gateway's record of messages, one per line with tab-separated fields, and
            // turns escaped "\n" back into newlines so message text can be compared whole.
            return new WebClient().DownloadString("http://127.0.0.1:18082/sms/messages").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => l.Replace("\\n", "\n").Split('\t')).ToArray();
        }

        /// <summary>
        /// Checks one send for a credit, a farmer's reply text that records a heat, the stored
        /// record of both texts, and a failed send when the account is refused.
        /// </summary>
        [Fact]
        public void TextsGoThroughTheFirstGatewayThatTakesThemAndAFarmersTextRecordsAHeat()
        {
            // A random mobile number gives this business its own number, which the incoming text
            // below is matched against.
            string mobile = "077009" + new Random().Next(10000, 99999);
            long enterpriseID = notifiedBusiness("Texted Farm", 5, 0, mobile);
            Animal bulling = cow(HerdStockTests.herd(enterpriseID, "Dairy"), "311");
            // Reads the business's stored text messages in SmsID order, which is the order they
            // were sent and received.
            Func<DataRow[]> kept = () =>
            {
                DataAccess da = new DataAccess();
                da.LoadDatabaseTable("EnterpriseID", enterpriseID, "SMSMessage");
                return da.ds.Tables[0].Rows.Cast<DataRow>().OrderBy(r => (long)r["SmsID"]).ToArray();
            };
            string account = "--port 18082 --username YOUR_SMS_USERNAME --password ";
            using (Process gateway = Programs.StartStandIn("sms-gateway/gateway.py", account + "YOUR_SMS_PASSWORD"))
            {
                try
                {
                    // the first gateway does not answer: the text goes through the next, for a credit
                    Assert.True(new SMSMessage(mobile, "Cow 311 due", enterpriseID).Send());
                    Assert.Equal(new[] { mobile, "jaldezo", "Cow 311 due" }, sent().Single());
                    Assert.Equal(4, new AdminManager.BillingControl(enterpriseID).SMSRemaining);

                    // the farmer texts "heat 311" from the business's mobile (in its international form): the heat is recorded today
                    new SMSMessage("44" + mobile.Substring(1), "311", "heat").ProcessIncoming();
                    Assert.Contains(Tuple.Create("Heat", DateTime.Today.ToString("dd/MM/yyyy")), FileJobTests.history(bulling));
                    // both kept: the text sent, and the one received with its keyword
                    Assert.Equal(new[] { "2|1|Cow 311 due|", "1|1|311|heat" }, kept().Select(r => r["Direction"] + "|" + r["Resolved"] + "|" + r["Message"].ToString().Trim() + "|" + r["Keyword"].ToString().Trim()));
                    // a second and a third text of the same run go out too
                    Assert.True(new SMSMessage(mobile, "Cow 312 due", enterpriseID).Send());
                    Assert.True(new SMSMessage(mobile, "Cow 313 due", enterpriseID).Send());
                    Assert.Equal(new[] { "Cow 311 due", "Cow 312 due", "Cow 313 due" }, sent().Select(t => t[2]));
                }
                finally
                {
                    // The gateway is killed in finally, so a failing assertion does not leave the
                    // port held for the next gateway started below.
                    gateway.Kill();
                }
            }
            // gateways that refuse the account: the text is kept as failed
            using (Process gateway = Programs.StartStandIn("sms-gateway/gateway.py", account + "another"))
            {
                try
                {
                    Assert.False(new SMSMessage(mobile, "Cow 311 served", enterpriseID).Send());
                    // The failed text is still stored, with its error in the newest row.
                    Assert.Equal("Send Message failed", kept().Last()["Error"].ToString().Trim());
                }
                finally
                {
                    gateway.Kill();
                }
            }
        }

        /// <summary>
        /// A business with 5 text and 5 fax credits and a cow in heat 20 days ago, so she is ready
        /// for service tomorrow; a second business has one credit of each.
        /// </summary>
        [Fact]
        public void TheWorkPlanIsMailedAndTextedAndDueEventsFaxedWhileCreditsLast()
        {
            long enterpriseID = notifiedBusiness("Notify Farm", 5, 5);
            long herdID = HerdStockTests.herd(enterpriseID, "Dairy");
            Animal bulling = cow(herdID, "301");
            BreedingEvent heat = new BreedingEvent(eBreedingEventType.Heat);
            heat.AddHeatEvent(bulling.InternalAnimalID, "herdsman", day(-20), false, "", "", false, "", true);
            heat.AddToDatabase();
            HerdBreedingInfo settings = new HerdBreedingInfo(herdID);
            settings.LoadFromDatabase();
            // Stores notification settings for the herd, including the "SMS" method, which
            // BuildSendWorkPlan is given below.
            settings.SetValues("Spread", "Weekly", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "42", "01/01/2004", "SMS", "01/01/2011");
            settings.UpdateDatabase();
            long lowOnCreditID = notifiedBusiness("Texting Farm", 1, 1);

            using (Workspace w = new Workspace())
            {
                StringBuilder mail = new StringBuilder();
                // Mail sent through the local SMTP server collects in mail; WaitFor polls it
                // because it may arrive after the send call returns.
                Process smtp = Programs.StartSmtp(w.Dir, mail);
                Process gateway = Programs.StartStandIn("sms-gateway/gateway.py", "--port 18082 --username YOUR_SMS_USERNAME --password YOUR_SMS_PASSWORD");
                try
                {
                    DateTime due = DateTime.Today.AddDays(1);
                    string ready = "301(" + due.Day + "/" + due.Month + "),";
                    // The work plan goes out both by e-mail to the business's address and as a
                    // text to its mobile; the text costs one credit.
                    Assert.True(new BreedingNotification(enterpriseID, settings).BuildSendWorkPlan(DateTime.Today));
                    Assert.True(Programs.WaitFor(() => Programs.Text(mail).Contains("Ready for Service:"), 10000), Programs.Text(mail));
                    Assert.Contains("farmer@farm.example", Programs.Text(mail));
                    Assert.Contains(ready, Programs.Text(mail));
                    Assert.Equal(new[] { "07700900123", "jaldezo", "\nReady:" + ready + " " }, sent().Single());
                    Assert.Equal(4, new AdminManager.BillingControl(enterpriseID).SMSRemaining);

                    // the herd's due events by fax: a mail to the fax gateway's address for the number
                    Assert.True(new BreedingNotification(enterpriseID, eNotificationMethod.Fax).SendAllDue("02890123456", herdID, enterpriseID, DateTime.Today, 7));
                    Assert.True(Programs.WaitFor(() => Programs.Text(mail).Contains("02890123456@efaxsend.com"), 10000), Programs.Text(mail));
                    Assert.Equal(4, new AdminManager.BillingControl(enterpriseID).FaxRemaining);

                    // the last credit sends its own notice first; with none left nothing goes out
                    BreedingNotification texts = new BreedingNotification(lowOnCreditID, eNotificationMethod.SMS);
                    texts.SendSingleMessage("Check cow 5");
                    texts.SendSingleMessage("Check cow 6");
                    // Skip(1) passes over the work plan text sent earlier, and the 42-character
                    // cut compares only the start of the credit notice.
                    Assert.Equal(new[] { "You have one notification credit remaining", "Check cow 5" },
                        sent().Skip(1).Select(t => t[2]).Select(m => m.Length > 42 ? m.Substring(0, 42) : m));
                    // the last fax credit's notice goes to the fax number, not the mobile's
                    new BreedingNotification(lowOnCreditID, eNotificationMethod.Fax).SendSingleMessage("Check cow 7");
                    Assert.True(Programs.WaitFor(() => Programs.Text(mail).Contains("Check cow 7"), 10000), Programs.Text(mail));
                    // The fax notice must go to the fax number's address and never to the
                    // mobile's.
                    Assert.DoesNotContain("07700900123@efaxsend.com", Programs.Text(mail));
                }
                finally
                {
                    gateway.Kill();
                    smtp.Kill();
                }
            }
        }

        /// <summary>
        /// A task ties a stored report's query to a fertility treatment and live days; generating
        /// events makes due events for the animals the report picks.
        /// </summary>
        [Fact]
        public void TasksMakeDueEventsForTheAnimalsTheirReportPicksAndMailThemToTheConsultant()
        {
            // No credits: this test sends by mail only.
            long farmID = notifiedBusiness("Task Farm", 0, 0);
            long herdID = HerdStockTests.herd(farmID, "Dairy");
            Animal open = cow(herdID, "401");
            BreedingEvent birth = new BreedingEvent(eBreedingEventType.Birth);
            birth.AddHistoricBirthEvent(open.InternalAnimalID, day(-50), "herdsman", "", false, "Yes", "NoAssistance");
            birth.AddToDatabase();
            Animal served = cow(herdID, "402");
            BreedingEvent ai = new BreedingEvent(eBreedingEventType.AIService);
            ai.AddAIServiceEvent(served.InternalAnimalID, day(-10), "", "", "Bull X", "AI tech", true);
            ai.AddToDatabase();

            // the farm's stored report picks the open cows; its task gives them a PRID
            new DataAccess().InsertRow(string.Format("INSERT INTO [StoredReport] ([EnterpriseID], [Name], [Query]) VALUES ({0}, 'Open cows', 'BreedStatusText = ''PreHeat''')", farmID), false);
            // The last argument is the user the task belongs to; 0 is the user whose events are
            // listed below.
            Task task = new Task(farmID, herdID, 0);
            task.TaskName = "PRID open cows";
            task.ReportName = "Open cows";
            task.FertilityTreatment = 2;
            task.LiveDays = 5;
            task.Notes = "Insert PRID";
            task.AddToDatabase();
            // another user's task in the same herd is not listed among this user's events
            new DataAccess().InsertRow(string.Format("INSERT INTO [StoredReport] ([EnterpriseID], [Name], [Query]) VALUES ({0}, 'Cow 402', 'NationalID = ''402''')", farmID), false);
            // This task belongs to user 7 and picks cow 402; its event must not appear in user 0's
            // list.
            Task others = new Task(farmID, herdID, 7);
            others.TaskName = "Another user's PRID";
            others.ReportName = "Cow 402";
            others.FertilityTreatment = 2;
            others.LiveDays = 5;
            others.AddToDatabase();

            TaskEventManager tasks = new TaskEventManager(farmID);
            // Generating twice for the same day must still leave one event for cow 401, as Single
            // below requires.
            tasks.GenerateEvents(DateTime.Today);
            tasks.GenerateEvents(DateTime.Today);
            DataRow mine = tasks.ListMyEvents(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), 0, herdID).ToTable().Rows.Cast<DataRow>().Single();
            Assert.Equal("401", mine["NationalID"]);
            Assert.Equal("PRID", mine["Description"]);
            Assert.Equal("PRID open cows", mine["TaskName"]);
            Assert.Equal("Insert PRID", mine["Notes"]);

            // the consultant of the farm gets its due tasks, and its new animals, by mail
            long practiceID = notifiedBusiness("Vet Practice", 0, 0);
            // The practice becomes consultant to the farm under the code "TF1", so its
            // notifications cover the farm's tasks.
            new AdminManager.Consultant(practiceID).AddEnterprise(farmID, "TF1");
            StringBuilder mail = new StringBuilder();
            Process smtp = Programs.StartSmtp(System.IO.Path.GetTempPath(), mail);
            try
            {
                // Sends the due tasks of the consultant's farms for the window from yesterday to
                // tomorrow.
                new TaskEventManager(practiceID).SendConsultantNotifications(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1));
                Assert.True(Programs.WaitFor(() => Programs.Text(mail).Contains("calves@herdclient.example"), 10000), Programs.Text(mail));
                Assert.Contains("Listed belows are your due events", Programs.Text(mail));
                // Each due task is written as its date, the cow's national ID and the task's
                // notes.
                Assert.Contains(DateTime.Today.ToShortDateString() + " 401, Insert PRID", Programs.Text(mail));
                // The farm's two cows count as added to the herd.
                Assert.Contains("2 added to herd", Programs.Text(mail));
            }
            finally
            {
                smtp.Kill();
            }

            // left undone past its live days, the event is dropped
            tasks.GenerateEvents(DateTime.Today.AddDays(6));
            Assert.Equal(0, tasks.ListMyEvents(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(7), 0, herdID).Count);
        }
    }
}
