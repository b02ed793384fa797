/*
 * Runs xUnit checks of the herd and animal report builders against records written to the database
 * in each test. Three helpers build the data: herd adds a new enterprise with one herd and returns
 * the herd ID, sheep stores one sheep in a herd, and flock fills a new sheep herd with four
 * animals, one of which dies in June 2024. Each test writes its own herd and animals first, then
 * asks a Herd, an Animal or one of the external interface classes for a report and compares fixed
 * counts, rows or text. The "database" collection keeps these tests from running in parallel with
 * other tests in that collection, since they all share one database. Two of the tests change the
 * thread's culture to en-GB, so that dates given as day/month strings are read as intended.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using AnimalManager;
using DatabaseInteraction;
using EnterpriseManager;
using IDManagement;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// AnimalManager's herd reports and lists on herds made through the library.
    /// </summary>
    [Collection("database")]
    public class HerdReportTests
    {
        /// <summary>
        /// Makes a fresh enterprise on every call and gives it one herd of type pType, so tests
        /// never share a herd. The herd number is "UK " plus a random six-digit value from 100000
        /// to 999999. The return value is the ID that AddHerd gives back.
        /// </summary>
        private static long herd(string pType)
        {
            Enterprise business = new Enterprise();
            business.SetQuickValues("Glen Farm", "2 Road", "", "Omagh", "BT78 2BB", "028 5678", 0, "HerdManager");
            business.AddToDatabase();
            return new FarmEnterprise(business.EnterpriseID).AddHerd("UK " + new Random().Next(100000, 999999), pType, false, "4", "u", "p", eGovRegType.APHIS, false, "");
        }

        /// <summary>
        /// Stores one sheep with the given tag, sex and category in herd pHerdID. pBorn is the
        /// birth date and pJoined the date it joined the herd. The Animal is returned so a caller
        /// can move it afterwards.
        /// </summary>
        private static Animal sheep(long pHerdID, string pTag, string pSex, string pCategory, DateTime pBorn, DateTime pJoined)
        {
            Animal a = new Animal();
            a.SetSheepValues(pSex, pCategory, "1", pHerdID, pBorn, pJoined, "", pTag, "", 0);
            a.AddToDatabase();
            return a;
        }

        /// <summary>
        /// Builds the flock that the flock, status, mortality and annual register tests read: a ewe
        /// and a ram that joined in 2021, a male lamb born into the flock on 10 March 2024, and a
        /// ewe that joined in 2021 and dies on 20 June 2024. All of the expected counts in those
        /// tests come from these four animals.
        /// </summary>
        private static long flock()
        {
            long herdID = herd("Sheep");
            sheep(herdID, "UK0123456 00001", "Female", "Ewe", new DateTime(2020, 3, 1), new DateTime(2021, 5, 1));
            sheep(herdID, "UK0123456 00002", "Male", "Ram", new DateTime(2019, 3, 1), new DateTime(2021, 5, 1));
            sheep(herdID, "UK0123456 00003", "Male", "Lamb", new DateTime(2024, 3, 10), new DateTime(2024, 3, 10));
            // Only this ewe is kept in a variable, so that it can be moved off the herd as a death
            // once it has been stored.
            Animal dead = sheep(herdID, "UK0123456 00004", "Female", "Ewe", new DateTime(2018, 3, 1), new DateTime(2021, 5, 1));
            // Move takes an open DataAccess, so the death is recorded between StartTransaction and
            // CommitTransaction. The date string is read day first, which makes it 20 June 2024.
            DataAccess da = new DataAccess();
            da.StartTransaction();
            dead.Move(eDisposalType.Death, "Knackery", "20/06/2024", da, false, 0, false);
            da.CommitTransaction();
            return herdID;
        }

        [Fact]
        public void FlockRegisterCountsTheFlockItsBirthsAndDeaths()
        {
            Herd h = new Herd(flock());
            int ewes, rams, lambs, goats, births, moveOn, moveOff, deaths;
            DataTable moves, deathTable, birthTable;
            // The report covers all of 2024. The single call fills eight counts and three tables
            // through out parameters.
            h.BuildFlockRegister(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), out ewes, out rams, out lambs, out goats,
                out births, out moveOn, out moveOff, out deaths, out moves, out deathTable, out birthTable);
            // Both ewes are counted, the one that died in June as well, because she was in the
            // flock during the year. Ram and lamb counts come from the categories given in
            // flock().
            Assert.Equal(2, ewes);
            Assert.Equal(1, rams);
            Assert.Equal(1, lambs);
            Assert.Equal(0, goats);
            // Only the lamb has a birth date inside 2024, so there is one birth. The death is the
            // June move, and its table row carries the tag and the destination given to Move.
            Assert.Equal(1, births);
            Assert.Equal(1, deaths);
            Assert.Equal("UK0123456 00004", deathTable.Rows.Cast<DataRow>().Single()["Identification"]);
            Assert.Equal("Knackery", deathTable.Rows[0]["DestructionDetails"]);
            // The birth table has four rows, one for each sheep, while the births count is 1. So
            // the table lists every animal of the flock, not only the animals born in the period.
            // No animal was moved on or off alive, which leaves the movement table empty.
            Assert.Equal(4, birthTable.Rows.Count);
            Assert.Empty(moves.Rows);
        }

        [Fact]
        public void SheepStatusCountsTheFlockOnTheDay()
        {
            Herd h = new Herd(flock());
            int rams, ramLambs, eweLambs, eweLambsKept, ewes, ewesForCull;
            // The counts are taken as of 1 July 2024. The lamb is male, so it counts as a ram
            // lamb, and there are no ewe lambs.
            h.BuildSheepCurrentStatusReport(new DateTime(2024, 7, 1), out rams, out ramLambs, out eweLambs, out eweLambsKept, out ewes, out ewesForCull);
            Assert.Equal(1, rams);
            Assert.Equal(1, ramLambs);
            Assert.Equal(0, eweLambs);
            // the ewe that died in June is no longer in the flock in July
            Assert.Equal(1, ewes);
        }

        [Fact]
        public void QACompareSplitsTheAnimalsOfTwoHerds()
        {
            // Three cows are stored in the database as "our" record of the herd. "Their" record is
            // built only in memory, from Animal objects added to a second Herd with the same ID.
            long herdID = herd("Dairy");
            ListManager breeds = new ListManager("AnimalBreeds");
            int holstein = breeds.GetItemID("Holstein");
            // The lambda uses its born date as both the birth date and the joined date, and leaves
            // the dam empty.
            Func<string, DateTime, Animal> cow = (tag, born) => new Animal("", tag, (int)eAnimalSex.Female, 1, holstein, herdID, born, born, "");
            cow("UK 1 00041", new DateTime(2020, 1, 1)).AddToDatabase();
            cow("UK 1 00042", new DateTime(2020, 2, 1)).AddToDatabase();
            cow("UK 1 00043", new DateTime(2020, 3, 1)).AddToDatabase();

            // The ours Herd loads its animals from the database, but theirs is never loaded, so it
            // holds exactly the three animals added to it below.
            Herd ours = new Herd(herdID);
            ours.LoadHerdAnimalsFromDatabase();
            Herd theirs = new Herd(herdID);
            // their record of 00041 names a dam ours lacks: it matches by default
            theirs.AddToHerd(new Animal("UK 1 00009", "UK 1 00041", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2020, 1, 1), new DateTime(2020, 1, 1), ""));
            // This cow has the tag of a stored cow with a different birth date, 9 March 2020
            // instead of 1 March 2020. That makes it the single animal that differs between the
            // two records.
            theirs.AddToHerd(cow("UK 1 00043", new DateTime(2020, 3, 9)));
            theirs.AddToHerd(cow("UK 1 00044", new DateTime(2020, 4, 1)));

            ArrayList theirsOnly, oursOnly, theirDiffs, ourDiffs;
            // The tags split into four lists. 00044 is only in theirs, 00042 is only in ours, and
            // 00043 is in both but differs. 00041 is left out of every list even though the dam
            // differs. Each side's version of a differing animal goes into its own list, which is
            // why theirDiffs holds the 9 March birth date.
            ours.QACompare(theirs, out theirsOnly, out oursOnly, out theirDiffs, out ourDiffs);
            Assert.Equal(new[] { "UK 1 00044" }, theirsOnly.Cast<Animal>().Select(a => a.NationalID));
            Assert.Equal(new[] { "UK 1 00042" }, oursOnly.Cast<Animal>().Select(a => a.NationalID));
            Assert.Equal(new[] { "UK 1 00043" }, ourDiffs.Cast<Animal>().Select(a => a.NationalID));
            Assert.Equal(new DateTime(2020, 3, 9), theirDiffs.Cast<Animal>().Single().DateOfBirth);
            // The BCMS comparison reuses the same four out lists. For these records it also finds
            // 00043 as the one difference.
            ours.BcmsQACompare(theirs, out theirsOnly, out oursOnly, out theirDiffs, out ourDiffs);
            Assert.Equal(new[] { "UK 1 00043" }, ourDiffs.Cast<Animal>().Select(a => a.NationalID));
        }

        [Fact]
        public void FastListGivesEachBreedingAnimalOnce()
        {
            // UsedForBreeding is set before the cow is stored. The fast list for breeding details
            // is expected to return her once, and for this herd it returns only her.
            long herdID = herd("Dairy");
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal a = new Animal("", "UK 1 00051", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2019, 1, 1), new DateTime(2019, 1, 1), "");
            a.UsedForBreeding = 1;
            a.AddToDatabase();

            // The NationalID is trimmed before the check because the column may come back padded.
            DataTable list = new Herd(herdID).CattleFastListAnimalsWithBreedingDetails();
            Assert.Equal("UK 1 00051", list.Rows.Cast<DataRow>().Single()["NationalID"].ToString().Trim());
        }

        [Fact]
        public void GrassFedAffidavitListsTheAnimalsOfTheAggregatorsHerds()
        {
            // The herd is loaded so that its EnterpriseID can be read. A second enterprise, acting
            // as the aggregator, then takes on the farm's enterprise under the code "GB1".
            long herdID = herd("Dairy");
            Herd h = new Herd(herdID);
            h.LoadFromDatabase();
            Enterprise aggregator = new Enterprise();
            aggregator.SetQuickValues("Grass Beef Co", "Mill Road", "", "Dungannon", "BT70 1AA", "028 9999", 0, "HerdManager");
            aggregator.AddToDatabase();
            new AdminManager.Consultant(aggregator.EnterpriseID).AddEnterprise(h.EnterpriseID, "GB1");

            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal steer = new Animal("", "UK 1 00061", (int)eAnimalSex.Male, 1, holstein, herdID, new DateTime(2022, 4, 1), new DateTime(2022, 4, 1), "");
            steer.AddToDatabase();

            ComplianceManagement compliance = new ComplianceManagement(h.EnterpriseID, herdID);
            // the farmer's answers, as the page fills them in
            foreach (DataRow question in compliance.AffidavitQuestions.Rows) question["Yes?"] = 1;
            // The affidavit is built for the steer alone, by its internal ID passed as a string.
            // It is given the aggregator's enterprise ID, a retailer and the farmer's name, and it
            // returns the path of the file it writes.
            string file = compliance.BuildGrassFedAffadavitByList("77", new[] { steer.InternalAnimalID.ToString() }, new DateTime(2024, 9, 1),
                "Abattoir One", aggregator.EnterpriseID, "Retailer Ltd", "A Farmer");
            // AnimalJobTests.PageText reads the text of page 1 of the file. The title uses the
            // aggregator's name, and the steer's tag and the retailer both appear on that page.
            Assert.True(System.IO.File.Exists(file), file);
            string text = AnimalJobTests.PageText(file, 1);
            Assert.Contains("Grass Beef Co Finished Animal Affidavit", text);
            Assert.Contains("UK 1 00061", text);
            Assert.Contains("Retailer Ltd", text);
        }

        [Fact]
        public void LocationTraceFollowsAnAnimalThroughTheHerdsItWasIn()
        {
            // The consultant enterprise is the scope of the trace: it takes on both farms'
            // enterprises, and the trace reads only the animals found in those farms' herds.
            Enterprise consultant = new Enterprise();
            consultant.SetQuickValues("Vet Group", "Main St", "", "Omagh", "BT78 3CC", "028 1111", 0, "HerdManager");
            consultant.AddToDatabase();
            // Each call to herd makes its own enterprise, but both enterprises get the same
            // business name. That is why the owner name appears twice in the trace.
            long breederHerd = herd("Dairy");
            long finisherHerd = herd("Dairy");
            Herd breeder = new Herd(breederHerd);
            breeder.LoadFromDatabase();
            Herd finisher = new Herd(finisherHerd);
            finisher.LoadFromDatabase();
            new AdminManager.Consultant(consultant.EnterpriseID).AddEnterprise(breeder.EnterpriseID, "B1");
            new AdminManager.Consultant(consultant.EnterpriseID).AddEnterprise(finisher.EnterpriseID, "F1");

            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal born = new Animal("", "UK 1 00071", (int)eAnimalSex.Male, 1, holstein, breederHerd, new DateTime(2023, 2, 1), new DateTime(2023, 2, 1), "");
            born.AddToDatabase();
            DataAccess da = new DataAccess();
            da.StartTransaction();
            // The calf is sold out of the breeder herd on 1 September 2023, read day first. It is
            // then stored again under the same tag in the finisher herd, with that same date as
            // its joined date.
            born.Move(eDisposalType.Sale, "Glen Farm", "01/09/2023", da, false, 0, false);
            da.CommitTransaction();
            new Animal("", "UK 1 00071", (int)eAnimalSex.Male, 1, holstein, finisherHerd, new DateTime(2023, 2, 1), new DateTime(2023, 9, 1), "").AddToDatabase();

            string origin;
            // The trace searches by tag, so it finds both records of 00071. origin is filled with
            // the business name of the first herd, and the returned text describes each stay,
            // including the exit date and where the animal went.
            string trace = Animal.RunLocationTraceDetail("UK 1 00071", consultant.EnterpriseID, out origin);
            Assert.Equal("Glen Farm", origin);
            Assert.Contains("Exited " + new DateTime(2023, 9, 1).ToShortDateString() + " to Glen Farm", trace);
            // Two "Owner" lines are expected, one for each herd record the trace found. Both farms
            // have the same business name.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(trace, "Owner Glen Farm").Count);

            // an animal no herd of the consultant holds
            Assert.Equal("No Animals found", Animal.RunLocationTraceDetail("UK 1 09999", consultant.EnterpriseID, out origin));
        }

        [Fact]
        public void MortalityReportCountsEweDeathsByMonth()
        {
            Herd h = new Herd(flock());
            double lambsUnderAMonth, lambsOverAMonth;
            DataTable eweDeaths;
            int lambs;
            // The report covers 2024. Ewe deaths come back as a table keyed by a month label with
            // a final "Total" row. The lamb figures come back as separate values.
            h.BuildAnimalMortalityReport(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), out lambsUnderAMonth, out lambsOverAMonth, out eweDeaths, out lambs);
            Assert.Equal(1, (int)eweDeaths.Rows.Find("6")["Ewe Deaths"]);
            Assert.Equal(1, (int)eweDeaths.Rows.Find("Total")["Ewe Deaths"]);
            Assert.Equal(0, (int)eweDeaths.Rows.Find("7")["Ewe Deaths"]);
            // The one lamb in the flock is alive, so none died under a month old.
            Assert.Equal(1, lambs);
            Assert.Equal(0, lambsUnderAMonth);
            // a period from April: the June death is in its third month
            h.BuildAnimalMortalityReport(new DateTime(2024, 4, 1), new DateTime(2024, 6, 30), out lambsUnderAMonth, out lambsOverAMonth, out eweDeaths, out lambs);
            // The months are counted from the start of the period, not by calendar month. With an
            // April start, April is "1", May "2" and June "3", so the 20 June death falls in row
            // "3". The rows come back in period order, followed by Total.
            Assert.Equal(new[] { "1 0", "2 0", "3 1", "Total 1" }, eweDeaths.Rows.Cast<DataRow>().Select(r => r["Month"] + " " + r["Ewe Deaths"]));
        }

        [Fact]
        public void SucklerStatusCountsCowsBullsAndYoungstockByAge()
        {
            // Five animals of a suckler herd are stored, each in a different class, so each output
            // count should be 0 or 1.
            long herdID = herd("Suckler");
            int limousin = new ListManager("AnimalBreeds").GetItemID("Limousin");
            Func<string, int, DateTime, Animal> animal = (tag, sex, born) => new Animal("", tag, sex, 1, limousin, herdID, born, born, "");
            Animal cow = animal("UK 1 00081", (int)eAnimalSex.Female, new DateTime(2018, 4, 1));
            cow.UsedForBreeding = 1;
            cow.AddToDatabase();
            // On the report date of 1 August 2024 the cow, born 2018 and marked for breeding, is
            // counted as a cow, and the eAnimalSex.Bull animal as a bull. The three young animals,
            // born March 2024, March 2023 and March 2022, fill this year's, last year's and
            // two-year-old counts in that order.
            animal("UK 1 00082", (int)eAnimalSex.Bull, new DateTime(2019, 4, 1)).AddToDatabase();
            animal("UK 1 00083", (int)eAnimalSex.Male, new DateTime(2024, 3, 1)).AddToDatabase();
            animal("UK 1 00084", (int)eAnimalSex.Female, new DateTime(2023, 3, 1)).AddToDatabase();
            animal("UK 1 00085", (int)eAnimalSex.Male, new DateTime(2022, 3, 1)).AddToDatabase();

            int cows, other, bulls, thisYear, lastYear, twoYear;
            new Herd(herdID).BuildSuckerCurrentStatusReport(new DateTime(2024, 8, 1), out cows, out other, out bulls, out thisYear, out lastYear, out twoYear);
            // The counts are put in one array so a single assert compares them in the order cows,
            // bulls, thisYear, lastYear, twoYear, other.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, new[] { cows, bulls, thisYear, lastYear, twoYear, other });
        }

        [Fact]
        public void CalvingIndexIsTheAverageDaysBetweenCalvings()
        {
            long herdID = herd("Dairy");
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal cow = new Animal("", "UK 1 00091", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2019, 1, 1), new DateTime(2019, 1, 1), "");
            cow.UsedForBreeding = 1;
            cow.AddToDatabase();
            // Three historic calvings are stored, read day first: 1 March 2022, 11 March 2023 and
            // 1 April 2024. Each calving is its own BreedingEvent, written with AddToDatabase.
            foreach (string day in new[] { "01/03/2022", "11/03/2023", "01/04/2024" })
            {
                LifecycleManager.BreedingEvent calving = new LifecycleManager.BreedingEvent(LifecycleManager.eBreedingEventType.Birth);
                calving.AddHistoricBirthEvent(cow.InternalAnimalID, day, "Farmer", "", false);
                calving.AddToDatabase();
            }

            // The cow is loaded again from her ID, so that the index is worked out from the stored
            // calvings. From 1 March 2022 to 11 March 2023 is 365 + 10 = 375 days. From 11 March
            // 2023 to 1 April 2024 is 366 + 21 = 387 days, because February 2024 has 29 days. The
            // average is (375 + 387) / 2 = 381.
            Animal loaded = new Animal(cow.InternalAnimalID);
            // 375 and 387 days apart
            Assert.Equal(381, loaded.GetCalvingIndex());

            // one of her three calves died at 30 days: the mortality rate counts it against the calvings
            Animal calf = new Animal("UK 1 00091", "UK 1 00092", (int)eAnimalSex.Male, 1, holstein, herdID, new DateTime(2023, 3, 11), new DateTime(2023, 3, 11), "");
            // The calf names the cow as its dam by her tag, and it is born on the date of her
            // second calving. It dies on 10 April 2023, which is 30 days later.
            calf.AddToDatabase();
            DataAccess da = new DataAccess();
            da.StartTransaction();
            calf.Move(eDisposalType.Death, "Knackery", "10/04/2023", da, false, 0, false);
            da.CommitTransaction();
            // One dead calf over three calvings is 1 / 3, which the rate gives as the whole number
            // 33.
            Assert.Equal(33, loaded.GetMortalityRate());
        }

        [Fact]
        public void StockingDensityCountsAnimalsBySexAgeAndLactation()
        {
            // The cow is not marked for breeding. A stored calving on 1 March 2024 and a male calf
            // born that day make her the lactating animal in the counts.
            long herdID = herd("Dairy");
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal cow = new Animal("", "UK 1 00101", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2019, 1, 1), new DateTime(2019, 1, 1), "");
            cow.AddToDatabase();
            LifecycleManager.BreedingEvent calving = new LifecycleManager.BreedingEvent(LifecycleManager.eBreedingEventType.Birth);
            calving.AddHistoricBirthEvent(cow.InternalAnimalID, "01/03/2024", "Farmer", "", false);
            calving.AddToDatabase();
            new Animal("UK 1 00101", "UK 1 00102", (int)eAnimalSex.Male, 1, holstein, herdID, new DateTime(2024, 3, 1), new DateTime(2024, 3, 1), "").AddToDatabase();
            // This heifer was born 1 June 2023, so she is 13 months old on the report date, 1 July
            // 2024, and she has no calving of her own.
            new Animal("", "UK 1 00103", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2023, 6, 1), new DateTime(2023, 6, 1), "").AddToDatabase();

            // The returned DataView's table has one row per animal type, found by type name, and
            // one column per age band. The last argument is the list of sexes to count.
            DataView density = new Herd(herdID).CalculateStockingDensity(new DateTime(2024, 7, 1), 6, 12, 12, 24,
                new ArrayList { (int)eAnimalSex.Female, (int)eAnimalSex.Male });
            // The cow is over 24 months and lactating. The heifer falls in 12-24 months and is
            // non-lactating. The four-month-old male calf falls in 0-6 months.
            Func<string, string, int> count = (type, range) => (int)density.Table.Rows.Find(type)[range];
            Assert.Equal(1, count("Female", ">24 mths"));
            Assert.Equal(1, count("Female", "12-24 mths"));
            Assert.Equal(1, count("Male", "0-6 mths"));
            Assert.Equal(1, count("Lactating Female", ">24 mths"));
            Assert.Equal(0, count("Lactating Female", "12-24 mths"));
            Assert.Equal(1, count("Non Lactating Female", "12-24 mths"));
        }

        [Fact]
        public void StockTakeReportListsEachAnimalsCountsByDate()
        {
            long herdID = herd("Dairy");
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal a = new Animal("", "UK 1 00111", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2020, 1, 1), new DateTime(2020, 1, 1), "");
            a.AddToDatabase();
            Animal b = new Animal("", "UK 1 00112", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2020, 2, 1), new DateTime(2020, 2, 1), "");
            b.AddToDatabase();
            LifecycleManager.eLifeCycleEventType stockTake = LifecycleManager.eLifeCycleEventType.StockTake;
            // There are two stock-take dates: both cows on 1 May 2024, and cow a alone on 1 June
            // 2024. Each record carries a note, and the report shows that note per date.
            new LifecycleManager.LifecycleRecord(a.InternalAnimalID, new DateTime(2024, 5, 1), stockTake, "Farmer", "shed 1").AddToDatabase();
            new LifecycleManager.LifecycleRecord(b.InternalAnimalID, new DateTime(2024, 5, 1), stockTake, "Farmer", "shed 2").AddToDatabase();
            new LifecycleManager.LifecycleRecord(a.InternalAnimalID, new DateTime(2024, 6, 1), stockTake, "Farmer", "field").AddToDatabase();
            // the same count twice is kept once
            new LifecycleManager.LifecycleRecord(a.InternalAnimalID, new DateTime(2024, 6, 1), stockTake, "Farmer", "field").AddToDatabase();

            string summary;
            // The summary out string gives one line per date with the number of animals counted.
            // The returned table gives one row per animal.
            DataTable report = new Herd(herdID).StockTakeResultsReport(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), stockTake, out summary);
            Assert.Contains("2 animals recorded on " + new DateTime(2024, 5, 1).ToShortDateString(), summary);
            Assert.Contains("1 animals recorded on " + new DateTime(2024, 6, 1).ToShortDateString(), summary);
            // Cow a's notes are set out in date order, so May's note goes in "Notes 1" and June's
            // in "Notes 2". The repeated June record does not add a third column value for her.
            DataRow first = report.Rows.Cast<DataRow>().Single(r => r["NationalID"].ToString() == "UK 1 00111");
            Assert.Equal("shed 1", first["Notes 1"]);
            Assert.Equal("field", first["Notes 2"]);
            Assert.Equal(2, report.Rows.Count);
        }

        [Fact]
        public void FastListWithMilkDetailsCarriesTheCowsMilkView()
        {
            // The cow must be marked for breeding, because the milk-detail list is expected to
            // include her as its only row.
            long herdID = herd("Dairy");
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal a = new Animal("", "UK 1 00121", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2019, 1, 1), new DateTime(2019, 1, 1), "");
            a.UsedForBreeding = 1;
            a.AddToDatabase();
            MilkRecordManager.MilkRecordsStaticView view = new MilkRecordManager.MilkRecordsStaticView(a.InternalAnimalID);
            // The current-lactation text contains angle brackets. The list gives it back
            // HTML-encoded, as "&lt;today&gt;", in the MobileCurrentLactView column.
            view.SetValues("31.5 kg <today>", "8200 kg");
            view.AddToDatabase();

            // The false argument is passed through to the milk-detail list. The test only checks
            // the row for a herd with one cow.
            DataTable list = new Herd(herdID).CattleFastListAnimalsWithBreedingMilkDetails(false);
            DataRow row = list.Rows.Cast<DataRow>().Single();
            Assert.Equal("UK 1 00121", row["NationalID"].ToString().Trim());
            Assert.Equal("31.5 kg &lt;today&gt;", row["MobileCurrentLactView"].ToString().Trim());
        }

        [Fact]
        public void FamilyTreeFollowsDamsInTheHerdAndSiresInLicsBullList()
        {
            // Each animal the lambda stores is female, with the given dam tag and sire tag. So a
            // calf's dam is the animal stored just before it, and the tree can be followed back
            // through the herd.
            long herdID = herd("Dairy");
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Func<string, string, string, DateTime, Animal> animal = (tag, dam, sire, born) =>
            {
                Animal a = new Animal(dam, tag, (int)eAnimalSex.Female, 1, holstein, herdID, born, born, "");
                a.SireNationalID = sire;
                a.AddToDatabase();
                return a;
            };
            // The chain runs 00133 from 00132 from 00131 from 00130, where 00130 itself is never
            // stored. The sire of 00132 is "70001", and that key is found in the LicBulls table
            // rather than among the herd's animals.
            animal("UK 1 00131", "UK 1 00130", "UK 9 00001", new DateTime(2015, 1, 1));
            animal("UK 1 00132", "UK 1 00131", "70001", new DateTime(2018, 1, 1));
            Animal calf = animal("UK 1 00133", "UK 1 00132", "UK 9 00002", new DateTime(2022, 1, 1));
            // LIC's bull list is reference data the library reads and never writes
            DataAccess lic = new DataAccess();
            // The row gives bull 70001 a sire name, a dam name and a sire code. Those names are
            // what the tree shows for the generation above 70001.
            lic.InsertRow("INSERT INTO [LicBulls] ([Animal Key], [AB code], [Name of Sire], [Name of Dam], [AB Code of Sire]) VALUES ('70001', '70001', 'Lic Sire', 'Lic Dam', '70000')", false);

            // The tree is three generations deep. Each generation is a string array: sire before
            // dam, and the dam's parents after the sire's parents.
            ArrayList tree = calf.BuildFamilyTree(calf.InternalAnimalID, 3, false, false, "");
            Assert.Equal(new[] { "UK 9 00002", "UK 1 00132" }, (string[])tree[0]);
            string[] grandparents = (string[])tree[1];
            // Index 2 of the grandparents is the dam's sire, 70001, and index 3 is the dam's dam,
            // 00131. Their parents in the third generation come from the LicBulls row and from the
            // herd's record of 00131.
            Assert.Equal("70001", grandparents[2]);
            Assert.Equal("UK 1 00131", grandparents[3]);
            string[] great = (string[])tree[2];
            Assert.Contains("Lic Sire", great);
            Assert.Contains("Lic Dam", great);
            Assert.Contains("UK 1 00130", great);
        }

        [Fact]
        public void JerseySAAndScottishElitePedigreesAreKeptAndShown()
        {
            // The culture is set so that Scottish Elite dates are written day first, as in
            // "01/03/2015". In this test the culture is not put back afterwards.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            long herdID = herd("Dairy");
            Animal cow = LifecycleJobTests.cow(herdID, "851");
            // a Jersey SA pedigree is the tree the family-tree page shows under the Jersey SA plug-in
            new ExternalInterfaceManager.JerseySAFamilyTree(cow.InternalAnimalID, "Sire", "PGS", "PGD", "PGSS", "PGSD", "PGDS", "PGDD",
                "Dam", "MGS", "MGD", "MGDS", "MGDD", "MGSD", "MGSS").AddToDatabase();
            // Under this plug-in, BuildFamilyTree reads the stored Jersey SA pedigree in place of
            // the herd's own parent records. The plug-in is switched on for the herd's enterprise,
            // read from ViewHerd.
            UIControlTests.plugIn((long)new Herd(herdID).ViewHerd()["EnterpriseID"], UserManager.ePlugIns.TelnenoSA);
            // The generations come back in a different order from the constructor arguments. For
            // example, the paternal grandparents PGS and PGD are followed by the maternal
            // grandparents MGS and MGD.
            ArrayList tree = cow.BuildFamilyTree(cow.InternalAnimalID, 3, false, false, "");
            Assert.Equal(new[] { "Sire", "Dam" }, (string[])tree[0]);
            Assert.Equal(new[] { "PGS", "PGD", "MGS", "MGD" }, (string[])tree[1]);
            Assert.Equal(new[] { "PGSS", "PGSD" }, ((string[])tree[2]).Take(2));

            // Only the sire fields and the dam's name are set, so the dam's HTML has empty tag,
            // colour, date and herd book parts.
            ExternalInterfaceManager.ScottishEliteFamilyTree elite = new ExternalInterfaceManager.ScottishEliteFamilyTree(cow.InternalAnimalID)
                { sName = "Elite Sire", sTag = "UK 1 00201", sDOB = new DateTime(2015, 3, 1), sHerdBookNo = "HB9", sColour = "Black", dName = "Elite Dam" };
            elite.AddToDatabase();
            // "S" gives the sire and "D" gives the dam. Each is the bold name, then the tag, a
            // break, and colour, date of birth and herd book number joined by "/".
            Assert.Equal("<b>Elite Sire</b> UK 1 00201</br>Black/01/03/2015/Herd Bk:HB9", new ExternalInterfaceManager.ScottishEliteFamilyTree(cow.InternalAnimalID).ShowHtmlDet("S"));
            Assert.Equal("<b>Elite Dam</b> </br>//Herd Bk:", new ExternalInterfaceManager.ScottishEliteFamilyTree(cow.InternalAnimalID).ShowHtmlDet("D"));
            // an animal without a Scottish Elite pedigree shows nothing
            Assert.Equal("", new ExternalInterfaceManager.ScottishEliteFamilyTree(cow.InternalAnimalID + 1000).ShowHtmlDet("S"));
        }

        [Fact]
        public void ACalfBredFromHerdBookParentsIsRegisteredWithHolsteinUK()
        {
            // The enterprise is made with a generated mobile number from LifecycleJobTests, and
            // its herd comes from HerdStockTests. The society record gives the herd's prefix and
            // PIN for the society interface to log in with.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            long enterpriseID = LifecycleJobTests.notifiedBusiness("Pedigree Farm", 0, 0, "077008" + new Random().Next(10000, 99999));
            long herdID = HerdStockTests.herd(enterpriseID, "Dairy");
            ExternalInterfaceManager.BreedSocietyInfo society = new ExternalInterfaceManager.BreedSocietyInfo(herdID, "HUKI", "GLEN", "1234", "HolsteinUK");
            society.AddToDatabase();
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Func<string, string, Animal> dam = (pTag, pHerdBook) =>
            {
                Animal a = new Animal("", pTag, (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2019, 1, 1), new DateTime(2019, 1, 1), "");
                a.Prefix = "GLEN";
                a.Name = "Daisy";
                a.HerdBookNumber = pHerdBook;
                a.TORROVELBreedCode = 1;
                a.SRGrade = "A";
                a.AddToDatabase();
                return a;
            };
            // The semen stock row is listed back to get its SireStockID, which the birth events
            // take as the semen used.
            EnterpriseManager.SireStock semen = new EnterpriseManager.SireStock(enterpriseID, "COGENT", "1", "UK123", "200001", "20", "A", "01/01/2024", "", "Big Bull", "01/01/2028", 200);
            semen.AddToDatabase();
            long semenID = Convert.ToInt64(new EnterpriseManager.SireStock().List(enterpriseID).Tables[0].Rows[0]["SireStockID"]);
            // Both calf tags are added to the herd's free tags, so the calves can be tagged from
            // the herd's own tags when they are born.
            new TagList(herdID).AddFreeTagList(new ArrayList { "UK 123456 700862", "UK 123456 700872" }, true);
            // calves born to AI on the farm, tagged from the herd's tags, to be registered with the society as the calving page asks
            Action<Animal, string> calf = (pDam, pTag) =>
            {
                // Each calving is recorded with the society's BreedSocietyInfoID, which puts a
                // registration in the herd's waiting list with status 0. The last argument is the
                // last three characters of the calf tag, for example "862" for "UK 123456 700862".
                LifecycleManager.BreedingEvent calving = new LifecycleManager.BreedingEvent(LifecycleManager.eBreedingEventType.Birth);
                calving.AddBirthEvent(pDam.InternalAnimalID, pTag, "Female", "Black and White", "Holstein", "01/09/2025", "Left", "Bella", "herdsman", "NoAssistance", "Yes", "Yes", "",
                    "Big Bull", "", "Straw", true, false, false, false, true, "A", "N", semenID, "01/12/2024", "12", society.BreedSocietyInfoID, false, pTag.Substring(pTag.Length - 3));
                calving.AddToDatabase();
            };
            // The first dam has herd book number 100861. The society's data holds it zero-padded
            // to twelve digits as 000000100861, and it matches.
            calf(dam("UK 123456 700861", "100861"), "UK 123456 700862");

            // The temporary JSON file is the society's data: one member with the GLEN prefix and
            // PIN 1234, one bull, and one cow. The first dam is that cow. The second dam is left
            // out of it.
            string book = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(book, "{\"members\": [{\"society\": \"1\", \"prefix\": \"GLEN\", \"pin\": \"1234\"}], " +
                "\"bulls\": [{\"prefix\": \"COGENT\", \"name\": \"Big Bull\", \"hbn\": \"000000200001\", \"breed\": \"01\", \"srcode\": \"A\", \"eartag\": \"UK123\"}], " +
                "\"cows\": [{\"id\": \"1\", \"prefix\": \"GLEN\", \"name\": \"Daisy\", \"hbn\": \"000000100861\", \"breed\": \"01\", \"srcode\": \"A\", " +
                "\"eartag\": \"UK123456700861\", \"dob\": \"20190101\", \"lineno\": \"861\", \"member\": \"GLEN\"}]}");
            // The holstein.py script is started on port 18084 with the data file. The using block
            // disposes of the Process object, and the finally block below ends the process itself.
            using (System.Diagnostics.Process holsteinUK = Programs.StartStandIn("holstein/holstein.py", "--port 18084 --data \"" + book + "\""))
            {
                try
                {
                    // The one waiting registration is picked from status 0 and sent on its own
                    // with RegSingle. Once it succeeds, it is listed under status 1 with the
                    // society's reply.
                    DataRow waiting = new ExternalInterfaceManager.ExternalRegistration(herdID, 0).ListRegistrations().Rows.Cast<DataRow>().Single();
                    ExternalInterfaceManager.ExternalRegistration registration = new ExternalInterfaceManager.ExternalRegistration((long)waiting["RegistrationID"]);
                    Assert.True(registration.RegSingle());
                    Assert.Equal("HUK000000200002", new ExternalInterfaceManager.ExternalRegistration(herdID, 1).ListRegistrations().Rows.Cast<DataRow>().Single()["Reply"].ToString().Trim());

                    // the society's lists: its bulls, and the herd's cows with the calf just registered
                    ExternalInterfaceManager.HolsteinSocietyInterface lists = new ExternalInterfaceManager.HolsteinSocietyInterface(society.BreedSocietyInfoID);
                    DataTable bulls = new DataTable();
                    foreach (string column in new[] { "Name", "HBN", "Breed", "SRCode", "NationalID" }) bulls.Columns.Add(column);
                    // LoadBullList fills the table it is given by reference, so the columns must
                    // exist first. The bull's name comes back with its prefix in front of it.
                    lists.LoadBullList(ref bulls);
                    Assert.Equal("COGENT Big Bull|000000200001", string.Join("|", bulls.Rows[0]["Name"], bulls.Rows[0]["HBN"]));
                    // The dam list holds the member's cow and the calf that was just registered,
                    // each with a twelve-digit herd book number.
                    Assert.Equal(new[] { "Daisy 000000100861", "Bella 000000200002" }, lists.LoadDamList().Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["HBN"]));

                    // a calf whose dam the society does not know is refused with its reason
                    calf(dam("UK 123456 700871", "100871"), "UK 123456 700872");
                    // The second calf is now the only waiting registration, because the first one
                    // moved to status 1.
                    waiting = new ExternalInterfaceManager.ExternalRegistration(herdID, 0).ListRegistrations().Rows.Cast<DataRow>().Single();
                    Assert.False(new ExternalInterfaceManager.ExternalRegistration((long)waiting["RegistrationID"]).RegSingle());
                    // A refused registration stays at status 0. Its reply holds the reason, which
                    // gives the dam's padded herd book number.
                    Assert.Equal(": Dam HBN 000000100871 not a cow of your herd", new ExternalInterfaceManager.ExternalRegistration(herdID, 0).ListRegistrations().Rows[0]["Reply"].ToString().Trim());
                    // a wrong PIN is not let in
                    ExternalInterfaceManager.BreedSocietyInfo wrong = new ExternalInterfaceManager.BreedSocietyInfo(herdID, "HUKI", "GLEN", "9999", "HolsteinUK");
                    // A second society record for the same herd with a different PIN is stored.
                    // Its interface reports that it is not authenticated, together with the error
                    // text.
                    wrong.AddToDatabase();
                    ExternalInterfaceManager.HolsteinSocietyInterface refused = new ExternalInterfaceManager.HolsteinSocietyInterface(wrong.BreedSocietyInfoID);
                    Assert.Equal(new object[] { false, "Prefix or PIN not recognised" }, new object[] { refused.IsAuthenticated, refused.ErrorMessage });
                }
                finally
                {
                    // Kill runs even when an assert fails, so the process does not keep running on
                    // port 18084 after the test.
                    holsteinUK.Kill();
                }
            }
        }

        [Fact]
        public void AnnualFlockRegisterOpensWithTheFlockOnTheFirstOfJanuary()
        {
            // the register reads its year's dates as the product's servers do, in British form
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The caller's culture is saved first and restored in the finally block, so later
            // tests on this thread keep their own culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            try
            {
                Herd h = new Herd(flock());
                DateTime lambingStart, lambingEnd;
                int lambings, ewes, eweLambs, ramLambs, castrated, others;
                // The register is asked for the year as the string "2024". It gives a DataView of
                // register rows, and also the lambing dates and the counts through out parameters.
                DataView register = h.BuildAnnualFlockRegister("2024", out lambingStart, out lambingEnd, out lambings, out ewes, out eweLambs,
                    out ramLambs, out castrated, out others);
                Assert.Equal(1, lambings);
                Assert.Equal(new DateTime(2024, 3, 10), lambingStart);
                Assert.Contains(register.Cast<DataRowView>(), r => r["Type"].ToString() == "Death" && r["MovementOff"].ToString() == "Knackery" && r["Category"].ToString() == "Ewe");
            }
            finally
            {
                // This runs even after a failed assert, which keeps the en-GB culture from
                // carrying over.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AnimalJobsRefuseWhatTheyCannotDo()
        {
            // a missing animal
            Exception missing = Assert.ThrowsAny<Exception>(() => new Animal(999999999L));
            // Loading an animal ID with no stored record throws. The message names the ID that was
            // asked for.
            Assert.Contains("Viewing Animal with ID 999999999", missing.Message);
            // a flock register for a herd of cattle
            long cattle = herd("Dairy");
            int a, b, c, d, e, f, g, i;
            DataTable t1, t2, t3;
            // BuildFlockRegister refuses a herd that is not a sheep herd, and the message states
            // the wrong herd type. The out variables are only there to fill the signature.
            Exception wrongHerd = Assert.ThrowsAny<Exception>(() => new Herd(cattle).BuildFlockRegister(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31),
                out a, out b, out c, out d, out e, out f, out g, out i, out t1, out t2, out t3));
            Assert.Contains("Wrong herd type", wrongHerd.Message);
            // a calving index for a bull
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            // The bull is stored and loaded again, so that GetCalvingIndex runs on a stored male.
            // It is expected to throw rather than return a number.
            Animal bull = new Animal("", "UK 1 00141", (int)eAnimalSex.Bull, 1, holstein, cattle, new DateTime(2020, 1, 1), new DateTime(2020, 1, 1), "");
            bull.AddToDatabase();
            Assert.ThrowsAny<Exception>(() => new Animal(bull.InternalAnimalID).GetCalvingIndex());
        }
    }
}
