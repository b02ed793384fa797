/*
 * Exercises the herd-level records of the livestock library against a live database: free tag
 * stock, batch treatments and scores, group and breed lists, pictures, sheep movements and their
 * printed documents, carcass and kill data, projections and genetics. The helpers at the top build
 * a saved enterprise and a herd under it, and each test starts from a fresh herd so its rows do
 * not mix with other tests' rows. Reference rows that the library only reads, such as bull records
 * and list entries, are inserted with raw SQL before the calls that depend on them. The class sits
 * in the xUnit "database" collection, so its tests do not run in parallel with other tests in that
 * collection.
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
    /// AnimalManager's herd-level records: tag stock, batch treatments and scores, genetics, reference lists.
    /// </summary>
    [Collection("database")]
    public class HerdStockTests
    {
        /// <summary>
        /// Creates an enterprise with fixed contact values and the given name, and saves it so that
        /// EnterpriseID is set before any herd is hung on it. Several print and report tests later
        /// look for this name in their output.
        /// </summary>
        internal static Enterprise business(string pName)
        {
            Enterprise business = new Enterprise();
            business.SetQuickValues(pName, "3 Hill", "", "Enniskillen", "BT74 1AA", "028 2222", 0, "HerdManager");
            business.AddToDatabase();
            return business;
        }

        /// <summary>
        /// Each call saves a new enterprise called "Moor Farm" and creates one herd of the given
        /// type under it, so two calls never share an enterprise.
        /// </summary>
        internal static long herd(string pType)
        {
            return herd(business("Moor Farm").EnterpriseID, pType);
        }

        /// <summary>
        /// Adds a herd of the given type to an existing enterprise and returns the new herd's ID.
        /// The herd number is "UK " plus a random number from 100000 to 999999, since a fresh herd
        /// is made on every call.
        /// </summary>
        internal static long herd(long pEnterpriseID, string pType)
        {
            return new FarmEnterprise(pEnterpriseID).AddHerd("UK " + new Random().Next(100000, 999999), pType, false, "4", "u", "p", eGovRegType.APHIS, false, "");
        }

        [Fact]
        public void FreeTagsAreKeptSortedGiveTheirEidAndLeaveTheStockWhenUsed()
        {
            long herdID = herd("Dairy");
            TagList tags = new TagList(herdID);
            // The tags go in out of order. The assert below expects them back sorted: 100001,
            // 200002, 300003.
            tags.AddFreeTagList(new ArrayList { "UK 123456 300003", "UK 123456 100001", "UK 123456 200002" }, true);
            Assert.Equal(new object[] { "UK 123456 100001", "UK 123456 200002", "UK 123456 300003" }, tags.GetFreeTagList().ToArray());

            // An EID is set only on a tag that is in this herd's stock: the first call returns
            // true and the unknown tag returns false. A fresh TagList then reads the EID back,
            // which shows it was saved rather than only held in memory.
            Assert.True(tags.SetElectronicIDIfExists("UK 123456 200002", 826000123456002));
            Assert.False(tags.SetElectronicIDIfExists("UK 999999 100001", 826000999999001));
            Assert.Equal(826000123456002, new TagList(herdID).GetElectronicID("UK 123456 200002"));
            // All three stock tags come back as rows, and the one with an EID set is among them.
            Assert.Equal(3, tags.GetFreeTagEidList().Tables[0].Rows.Count);
            ArrayList taken;
            // The out list holds only the candidates already in the stock. "UK 555555 100001" is
            // not in it, so only "UK 123456 100001" comes back.
            tags.CheckTagsUnique(new ArrayList { "UK 123456 100001", "UK 555555 100001" }, out taken);
            Assert.Equal(new object[] { "UK 123456 100001" }, taken.ToArray());

            // an animal tagged from the stock takes its tag out of it
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal calf = new Animal("", "UK 123456 100001", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2024, 5, 1), new DateTime(2024, 5, 1), "");
            // SetFromTagList runs before the animal is saved. The assert further down expects the
            // save, committed in the transaction, to take the animal's tag out of the free stock.
            calf.SetFromTagList();
            DataAccess da = new DataAccess();
            da.StartTransaction();
            calf.AddToDatabaseTransaction(da);
            da.CommitTransaction();
            // After the commit only the two unused tags remain, still in sorted order.
            Assert.Equal(new object[] { "UK 123456 200002", "UK 123456 300003" }, new TagList(herdID).GetFreeTagList().ToArray());

            // a new list over-writes the old one
            tags.AddFreeTagList(new ArrayList { "UK 123456 400004" }, true);
            // Passing true replaces the stock rather than adding to it: the two remaining tags are
            // gone and only 400004 is left.
            Assert.Equal(new object[] { "UK 123456 400004" }, new TagList(herdID).GetFreeTagList().ToArray());
        }

        [Fact]
        public void BatchTreatmentsAndScoresAreRecordedAndListedByDate()
        {
            long herdID = herd("Sheep");
            // Each HerdTreatment built with these arguments is written as it is created. One is
            // dated 2 April and one 2 September, so an April window should list only the first.
            new HerdTreatment(60, 40, 20, 1, herdID, 7, new DateTime(2024, 4, 2), "after gathering", 2, 1, true);
            new HerdTreatment(10, 10, 0, 2, herdID, 7, new DateTime(2024, 9, 2), "", 1, 3, false);
            DataTable treatments = new HerdTreatment(herdID).ListTreatments(new DateTime(2024, 4, 1), new DateTime(2024, 4, 30), herdID);
            // Single fails unless exactly one row falls between 1 and 30 April, so the September
            // treatment must be left out.
            DataRow t = treatments.Rows.Cast<DataRow>().Single();
            Assert.Equal(60, (int)t["NoOfAnimals"]);
            // The list resolves the treatment type and lameness cause IDs to their text, and
            // returns the new-pasture flag given as true when the treatment was made.
            Assert.Equal("Foot bath", t["TreatmentTypeText"]);
            Assert.Equal("Footrot", t["LamenessCauseText"]);
            Assert.Equal(true, t["NewPasture"]);

            // The first score event uses the overload without a score type. It is listed under
            // "empty", and its ScoreOne is the tenth argument, 20.
            new HerdEvent(herdID, 7, 12, new DateTime(2024, 5, 3), 40, 1, 2, 0, 10, 20, 5, 3, 1, 1, "mobility");
            DataTable scores = new HerdEvent(herdID).ListScores(new DateTime(2024, 5, 1), new DateTime(2024, 5, 31), herdID, "empty");
            Assert.Equal(20, (int)scores.Rows.Cast<DataRow>().Single()["ScoreOne"]);
            // a score recorded as mobility is listed as one
            new HerdEvent(herdID, 7, 12, new DateTime(2024, 5, 10), 40, 1, 2, 0, 12, 18, 5, 3, 1, 1, "", "mobility");
            // The second event, dated 10 May and created with "mobility" as its extra argument, is
            // the only row listed under "mobility". Its tenth argument, 18, comes back as
            // ScoreOne.
            Assert.Equal(18, (int)new HerdEvent(herdID).ListScores(new DateTime(2024, 5, 1), new DateTime(2024, 5, 31), herdID, "mobility").Rows.Cast<DataRow>().Single()["ScoreOne"]);
        }

        [Fact]
        public void ReferenceListsOfAHerdKeepTheirEntries()
        {
            long herdID = herd("Dairy");
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal cow = new Animal("", "UK 1 00151", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2020, 1, 1), new DateTime(2020, 1, 1), "");
            // The cow is saved first so that InternalAnimalID exists; every list below keys on it.
            cow.AddToDatabase();

            // groups: the move is kept in the history and on the animal; the drop-down has the herd's and the generic groups
            GroupHistory history = new GroupHistory(cow.InternalAnimalID);
            history.SetGroup(3, new DateTime(2024, 6, 1));
            // Write saves the move. The assert then reloads the animal and expects group 3 on the
            // animal record as well as in the history.
            history.Write();
            Assert.Equal(3, new Animal(cow.InternalAnimalID).Group);
            GroupHistory herdHistory = new GroupHistory(3, herdID);
            // Loading movements by group and herd for the year finds the one move and gives the
            // cow's national ID, trimmed before it is compared.
            Assert.Equal("UK 1 00151", herdHistory.LoadGroupMovements(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)).Rows.Cast<DataRow>().Single()["NationalID"].ToString().Trim());
            DataTable dropDown = new GroupUI(herdID).LoadDropDownList();
            // The test expects 53 rows in the drop-down, among them the entry named "V6" with ID
            // 51.
            Assert.Equal(2 + 45 + 6, dropDown.Rows.Count);
            Assert.Contains(dropDown.Rows.Cast<DataRow>(), r => r["Name"].ToString() == "V6" && r["ID"].ToString() == "51");

            // common breeds: once each
            Assert.True(new CommonBreed(herdID, holstein).AddToDatabase());
            // Adding the same breed a second time still returns true, but listing the herd's
            // breeds gives a single row, so duplicates are not stored.
            Assert.True(new CommonBreed(herdID, holstein).AddToDatabase());
            Assert.Single(new CommonBreed(herdID).ListBreeds().Rows);

            // alert groups: a group is alerted once
            AlertGroup alerts = new AlertGroup(herdID);
            // AddGroup returns true for a group not yet alerted. AddToDatabase then saves it, and
            // a fresh AlertGroup loaded for the herd refuses group 3 by returning false.
            Assert.True(alerts.AddGroup(3));
            alerts.AddToDatabase();
            Assert.False(new AlertGroup(herdID).AddGroup(3));
            Assert.Equal("3", new AlertGroup(herdID).ListGroups().Rows.Cast<DataRow>().Single()["Name"].ToString());

            // drafting list: cleared for the herd by type
            DraftingList draft = new DraftingList(cow.InternalAnimalID);
            draft.SetValues(new DateTime(2024, 6, 1), new DateTime(2024, 6, 2), eDraftType.Manual);
            draft.AddToDatabase();
            // ClearForHerd is called on an empty DraftingList with only the herd and draft type.
            // The DraftingList table is then read directly by animal ID to show the row has gone.
            new DraftingList().ClearForHerd(herdID, eDraftType.Manual);
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalAnimalID", cow.InternalAnimalID, "DraftingList");
            Assert.Empty(da.ds.Tables[0].Rows);

            // pictures: the image is kept in its binary column and listed
            AnimalPicture picture = new AnimalPicture(cow.InternalAnimalID, new DateTime(2024, 6, 3, 10, 0, 0));
            // The bytes include 0 and 255, so the round trip checks that both ends of the byte
            // range come back unchanged from the binary column.
            picture.Picture = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0, 255 };
            picture.PictureSize = 6;
            picture.PictureType = "image/png";
            picture.AddToDatabase();
            AnimalPicture loaded = new AnimalPicture(cow.InternalAnimalID, new DateTime(2024, 6, 3, 10, 0, 0));
            // A second object with the same animal and time loads the picture. Those two values
            // together identify the stored image.
            loaded.LoadFromDatabase();
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0, 255 }, loaded.Picture);
            // The images list builds each row's URL from the animal's ID. Only the start of the
            // URL is checked.
            Assert.StartsWith("pictureRead.aspx?Type=Animal&ID=" + cow.InternalAnimalID, new AnimalPicture(cow.InternalAnimalID).BuildImagesList().Rows[0]["ImageURL"].ToString());
        }

        [Fact]
        public void SheepMovementsAreRecordedListedAndPrinted()
        {
            long herdID = herd("Sheep");
            Herd flock = new Herd(herdID);
            // The herd is loaded to get its enterprise and ministry herd number. The movements are
            // filed under the enterprise, and the number is looked for in the printed text.
            flock.LoadFromDatabase();
            long enterpriseID = flock.EnterpriseID;

            // a lot presented at the mart, then the sheep moved in from it
            SheepMovement presented = new SheepMovement(enterpriseID, eSheepMovementType.Presented);
            presented.InternalHerdID = herdID;
            presented.SetCommonValues(new DateTime(2024, 9, 10), "TP1", "J Haulier", "Lorry", "AB12 CDE", "");
            // The lot carries the document number "DOC77". The move-in below is linked to this lot
            // through its MovementID.
            presented.SetPresentedValues(0, 1, 20, 10, "UK 654321", "DOC77");
            // The lot must be saved before the move-in is built, because MovementID is only known
            // after AddToDatabase.
            presented.AddToDatabase();
            SheepMovement moveIn = new SheepMovement(enterpriseID, eSheepMovementType.In);
            moveIn.InternalHerdID = herdID;
            moveIn.SetCommonValues(new DateTime(2024, 9, 11), "", "", "", "", "bought");
            // The last argument links the move-in to the presented lot. The stored row below
            // expects DOC77 from that lot and 31 as NumInBatch.
            moveIn.SetInValues("LOT5", "", "UK0654321 00010", "UK0654321 00040", 31, 1, 31, 2, presented.MovementID);
            moveIn.AddToDatabase();

            // Single-move details are looked up by movement and enterprise together.
            DataRow stored = new SheepMovement().ShowSingleMoveDetails(moveIn.MovementID, enterpriseID);
            Assert.Equal("DOC77", stored["MoveDocumentNumber"].ToString().Trim());
            Assert.Equal(31, (int)stored["NumInBatch"]);
            DataTable all = new SheepMovement().ListAllMoves(new DateTime(2024, 9, 1), new DateTime(2024, 9, 30), enterpriseID);
            // Both the presented lot and the move-in fall in September, so listing the month gives
            // two moves.
            Assert.Equal(2, all.Rows.Count);

            // The print methods return a file path. AnimalJobTests.PageText reads the text of page
            // 1 of that file, which should hold the farm name and the flock's herd number.
            string file = new SheepMovement().PrintCPRDocument(enterpriseID, moveIn.MovementID, herdID);
            string text = AnimalJobTests.PageText(file, 1);
            Assert.Contains("Moor Farm", text);
            Assert.Contains(flock.MinistryHerdNumber, text);
            // printed again, into the same file: every lot of the month
            text = AnimalJobTests.PageText(new SheepMovement().PrintAllCPRDocuments(herdID, enterpriseID, new DateTime(2024, 9, 1), new DateTime(2024, 9, 30)), 1);
            Assert.Contains(flock.MinistryHerdNumber, text);
        }

        [Fact]
        public void TheAssemblyDocumentListsTheLotsPresentedFromTheConsultantsFlocks()
        {
            long flockID = herd("Sheep");
            Herd flock = new Herd(flockID);
            flock.LoadFromDatabase();
            Enterprise mart = business("Hill Mart");
            long martPens = herd(mart.EnterpriseID, "Sheep");
            // The mart enterprise is made a consultant over the flock's enterprise with the code
            // "F1". The lot is then recorded in the mart's own pens, but it carries the flock's
            // ministry herd number.
            new AdminManager.Consultant(mart.EnterpriseID).AddEnterprise(flock.EnterpriseID, "F1");
            SheepMovement presented = new SheepMovement(mart.EnterpriseID, eSheepMovementType.Presented);
            presented.InternalHerdID = martPens;
            presented.SetCommonValues(new DateTime(2024, 10, 2), "TP2", "J Haulier", "Lorry", "AB12 CDE", "");
            presented.SetPresentedValues(0, 0, 12, 0, flock.MinistryHerdNumber, "DOC88");
            presented.AddToDatabase();

            // The assembly document for October, printed for the mart's pens, is expected to name
            // the mart and to use the arrival wording.
            string text = AnimalJobTests.PageText(new SheepMovement().PrintAllAssembly(martPens, mart.EnterpriseID, new DateTime(2024, 10, 1), new DateTime(2024, 10, 31)), 1);
            Assert.Contains("Hill Mart", text);
            Assert.Contains("The following sheep arrived on", text);
        }

        [Fact]
        public void TheEidsOfAMoveAreListedAndKnownAsAlreadyOnForAWeek()
        {
            long herdID = herd("Sheep");
            Herd flock = new Herd(herdID);
            flock.LoadFromDatabase();
            SheepMovement moveIn = new SheepMovement(flock.EnterpriseID, eSheepMovementType.In);
            moveIn.InternalHerdID = herdID;
            // The move is dated today. The test expects its EIDs to count as already on the
            // enterprise while they are inside the recent window the test name gives.
            moveIn.SetCommonValues(DateTime.Today, "", "", "", "", "bought");
            moveIn.AddToDatabase();
            foreach (long eid in new[] { 826000111111001, 826000111111002 })
            {
                // Each EID is recorded against the saved move's ID with the description "Ewe".
                new AnimalMovementNumber(eid, moveIn.MovementID, "Ewe").AddToDatabase();
            }

            // ListTags returns the EIDs as strings in no order the test relies on, so they are
            // sorted before they are compared.
            Assert.Equal(new object[] { "826000111111001", "826000111111002" }, AnimalMovementNumber.ListTags(moveIn.MovementID).Cast<object>().OrderBy(t => t).ToArray());
            Assert.True(AnimalMovementNumber.AlreadyOn(826000111111001, flock.EnterpriseID));
            // An EID never recorded on a move is not reported as already on.
            Assert.False(AnimalMovementNumber.AlreadyOn(826000111111009, flock.EnterpriseID));
            // Both recorded EIDs are offered for a move out of the same enterprise.
            Assert.Equal(2, new AnimalMovementNumber(moveIn.MovementID).ListAllForOut(flock.EnterpriseID).Rows.Count);
        }

        [Fact]
        public void CarcassDataOfKilledAnimalsGiveTheHerdsAverages()
        {
            long herdID = herd("Beef");
            int limousin = new ListManager("AnimalBreeds").GetItemID("Limousin");
            System.Collections.Generic.List<long> killed = new System.Collections.Generic.List<long>();
            DataAccess da = new DataAccess();
            // All of these writes share one transaction. Each animal is saved first, so its
            // InternalAnimalID exists before the move, carcass, cut and deduction rows that refer
            // to it.
            da.StartTransaction();
            foreach (var kill in new[] { new { Tag = "UK 1 00161", Grade = "R", Fat = "Three", Weight = "340", Ppk = "420" },
                                         new { Tag = "UK 1 00162", Grade = "U", Fat = "FourL", Weight = "360", Ppk = "440" } })
            {
                Animal steer = new Animal("", kill.Tag, (int)eAnimalSex.Male, 1, limousin, herdID, new DateTime(2022, 10, 1), new DateTime(2022, 10, 1), "");
                steer.AddToDatabaseTransaction(da);
                killed.Add(steer.InternalAnimalID);
                // The sale is dated 15 October 2024, which puts both kills inside the October
                // window used for the averages.
                steer.Move(eDisposalType.Sale, "Abattoir One", "15/10/2024", da, false, 0, false);
                CarcassInfo carcass = new CarcassInfo(steer.InternalAnimalID);
                carcass.SetValues(kill.Grade, kill.Fat, kill.Ppk, kill.Weight, "55");
                carcass.AddToDatabaseTransaction(da);
                // Each side cut is half the carcass weight. For the first steer that is 340 / 2 =
                // 170, the value checked in its weight history.
                new AnimalCut(steer.InternalAnimalID, eAnimalCutType.SideOne, double.Parse(kill.Weight) / 2, 1, new DateTime(2024, 10, 15, 9, 0, 0), 1).AddToDatabaseTransaction(da);
                new CarcassDeduction(steer.InternalAnimalID, 1, 4.5).AddToDatabaseTransaction(da);
            }
            da.CommitTransaction();

            string[] grades, fats;
            string ppk, age, weight;
            // The carcass weights 340 and 360 average to 350, and the result is formatted as
            // "350.0". With one R and one U grade, each grade holds 50.00 percent.
            Assert.True(CarcassInfo.CalulcateHerdCarcassAverages(herdID, new DateTime(2024, 10, 1), new DateTime(2024, 10, 31), out grades, out fats, out ppk, out age, out weight));
            Assert.Equal("350.0", weight);
            // The grade array is indexed in the order of the eBeefGradeType names. Grades at zero
            // are dropped, so only the two graded classes remain.
            Assert.Equal("U:50.00 R:50.00", string.Join(" ", Enum.GetNames(typeof(eBeefGradeType)).Select((g, i) => g + ":" + grades[i]).Where(g => !g.EndsWith(":0.00") && !g.EndsWith(":0"))));
            // October 2023 has no kills, so the method returns false.
            Assert.False(CarcassInfo.CalulcateHerdCarcassAverages(herdID, new DateTime(2023, 10, 1), new DateTime(2023, 10, 31), out grades, out fats, out ppk, out age, out weight));

            long first = killed[0];
            DataView cuts = new AnimalCut(first).ShowWeightHistory();
            Assert.Equal(170.0, (double)cuts[0]["Weight"]);
            DataRow deduction = new CarcassDeduction(first).ListDeductions().Rows.Cast<DataRow>().Single();
            // The deduction entered with type 1 is expected to be listed with the text "Levy" and
            // the amount 4.5.
            Assert.Equal("Levy", deduction["DeductionText"]);
            Assert.Equal(4.5, (double)deduction["Amount"]);
        }

        [Fact]
        public void TheGradeFatGridCountsAndAveragesEachGradeAndFatClass()
        {
            DataTable sales = new DataTable();
            sales.Columns.Add("OutGrade", typeof(string));
            sales.Columns.Add("FatClass", typeof(string));
            sales.Columns.Add("SoldPPK", typeof(decimal));
            sales.Rows.Add("R", "3", 400m);
            sales.Rows.Add("O", "3", 320m);
            sales.Rows.Add("R", "4L", 350m);
            sales.Rows.Add("R", "3", 300m);

            // With false, each grade row gives its total count followed by a count for each fat
            // class; here that is four columns in all. O has one sale, in class 3. R has three
            // sales: two in class 3 and one in 4L.
            DataTable counts = CarcassInfo.BuildGradeFatClassGridSummaryTable(new DataView(sales), false);
            // Rows.Find works here because the returned table has the grade column as its primary
            // key.
            Assert.Equal(new object[] { "O", 1, 1, 0 }, counts.Rows.Find("O").ItemArray);
            Assert.Equal(new object[] { "R", 3, 2, 1 }, counts.Rows.Find("R").ItemArray);
            // With true, the cells hold average price per kilo instead of counts. R in class 3 is
            // (400 + 300) / 2 = 350, and a grade with no sale in a class gives 0.
            DataTable prices = CarcassInfo.BuildGradeFatClassGridSummaryTable(new DataView(sales), true);
            Assert.Equal(350m, prices.Rows.Find("R")["3"]);
            Assert.Equal(0m, prices.Rows.Find("O")["4L"]);
        }

        [Fact]
        public void CalfCompositeBreedIsHalfItsSiresAndHalfItsDams()
        {
            long herdID = herd("Dairy");
            Herd h = new Herd(herdID);
            h.LoadFromDatabase();
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal dam = new Animal("", "UK 1 00171", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2019, 1, 1), new DateTime(2019, 1, 1), "");
            dam.CompositeBreedString = "F16";
            dam.AddToDatabase();
            // The bull's code "80001" is the key the library uses to find the bull's row in the
            // reference table inserted below.
            SireStock bull = new SireStock(h.EnterpriseID, "", "1", "", "80001", "10", "", "01/01/2024", "0", "Kiwi Cross", "", 20.0);
            bull.AddToDatabase();
            // LIC's bull list is reference data the library reads and never writes
            new DataAccess().InsertRow("INSERT INTO [LicBulls] ([Animal Key], [AB code], [Breed 1], [Breed 1 16ths], [Breed 2], [Breed 2 16ths]) VALUES ('80001', '80001', 'F', 8, 'J', 8)", false);

            Genetics genetics = new Genetics(herdID);
            // The calf's sixteenths are the mean of the dam's and the sire's. F: (16 + 8) / 2 =
            // 12. J: (0 + 8) / 2 = 4. The result is "F12J4".
            Assert.Equal("F12J4", genetics.BuildCompositeBreedString(dam.InternalAnimalID, bull.SireStockID));
            // J's 4 sixteenths are 4 / 16 = 0.25, compared to three decimal places.
            Assert.Equal(0.25, Genetics.GetPercentageFromComposite("F12J4", "J"), 3);
            // no sire: no composite
            Assert.Equal("", genetics.BuildCompositeBreedString(dam.InternalAnimalID, 0));
        }

        [Fact]
        public void KillLinesBecomeCarcassesAndKillWeightAndPriceEvents()
        {
            long herdID = herd("Beef");
            int limousin = new ListManager("AnimalBreeds").GetItemID("Limousin");
            Animal steer = new Animal("", "UK 1 00181", (int)eAnimalSex.Male, 1, limousin, herdID, new DateTime(2022, 5, 1), new DateTime(2022, 5, 1), "");
            steer.AddToDatabase();
            DateTime killDay = new DateTime(2024, 5, 5);

            KillInfo kill = new KillInfo(herdID);
            // Each ArrayList holds one value per kill line, taken at the same index: tag, weight,
            // price, grade and fat class, date as yyyy-MM-dd, and a flag.
            kill.BuildBeefEvents(new ArrayList { "UK 1 00181" }, new ArrayList { "350" }, new ArrayList { "400" },
                new ArrayList { "R4L" }, new ArrayList { killDay.ToString("yyyy-MM-dd") }, new ArrayList { false }, "Abattoir One");
            DataAccess da = new DataAccess();
            da.StartTransaction();
            // The kill lines are built first and only written here, inside the caller's
            // transaction.
            kill.WriteToDatabase(da);
            da.CommitTransaction();

            CarcassInfo carcass = new CarcassInfo(steer.InternalAnimalID);
            carcass.LoadFromDatabase();
            // "R4L" is split into grade R and fat class FourL.
            Assert.Equal((int)eBeefGradeType.R, carcass.Grade);
            Assert.Equal((int)eBeefFatClassType.FourL, carcass.FatClass);
            // the price over the live weight, in pence a kilo
            Assert.Equal(400 * 100 / (350 * 1.82), carcass.PencePerKilo, 6);
            Animal sold = new Animal(steer.InternalAnimalID);
            Assert.Equal("Abattoir One", sold.MarketPersonBought.Trim());
            // The kill also records a sale on the animal, with the abattoir as buyer and the kill
            // date as the movement date.
            Assert.Equal(killDay, sold.DateOfMovement);
            DataTable events = new LifecycleManager.BeefEvent().ListAnimalBeefEvents(steer.InternalAnimalID);
            Assert.Equal(2, events.Rows.Count);
            // The two beef events are a weight of 350 x 1.82 = 637 and a price of 400.
            Assert.Contains(events.Rows.Cast<DataRow>(), r => Math.Abs((double)r["Weight"] - 350 * 1.82) < 0.01);
            Assert.Contains(events.Rows.Cast<DataRow>(), r => (double)r["Price"] == 400);
        }

        [Fact]
        public void ConsultantsSeeWhenTheirClientsLiveCattleReachAnAge()
        {
            Enterprise farm = business("Glen Farm");
            long herdID = herd(farm.EnterpriseID, "Beef");
            Enterprise adviser = business("Beef Advice");
            // The adviser is made a consultant over the farm. Only that farm's herds should count
            // in the projection.
            new AdminManager.Consultant(adviser.EnterpriseID).AddEnterprise(farm.EnterpriseID, "GF1");
            int limousin = new ListManager("AnimalBreeds").GetItemID("Limousin");
            DateTime start = new DateTime(2025, 1, 1);
            // 20 months old now: 24 months old four months on; 30 months old: already past it
            new Animal("", "UK 1 00201", (int)eAnimalSex.Male, 1, limousin, herdID, start.AddMonths(-20), start.AddMonths(-20), "").AddToDatabase();
            new Animal("", "UK 1 00202", (int)eAnimalSex.Male, 1, limousin, herdID, start.AddMonths(-30), start.AddMonths(-30), "").AddToDatabase();
            // a herd the consultant does not look after is not counted
            new Animal("", "UK 1 00203", (int)eAnimalSex.Male, 1, limousin, herd("Beef"), start.AddMonths(-20), start.AddMonths(-20), "").AddToDatabase();

            KillReports reports = new KillReports(adviser.EnterpriseID);
            // The projection is asked for twice, once with 0 and once with the farm's herd as the
            // last argument, and both results must agree. Only the steer that is 20 months old on
            // 1 January 2025 reaches 24 months, four months on, so cell 4 holds 1 and every other
            // cell sums to nothing.
            foreach (DataRow months in new[] { reports.ProjectedAvailability(start, 12, 24, 0, 0), reports.ProjectedAvailability(start, 12, 24, 0, herdID) })
            {
                Assert.Equal(1, (int)months[4]);
                Assert.Equal(1, months.ItemArray.Sum(m => (int)m));
            }
        }

        [Fact]
        public void TheButcheryReportGivesEachButcheryItsCutsWeightAndOrigins()
        {
            Enterprise farm = business("Karoo Farm");
            long herdID = herd(farm.EnterpriseID, "Beef");
            Enterprise retailer = business("Retail Beef");
            new AdminManager.Consultant(retailer.EnterpriseID).AddEnterprise(farm.EnterpriseID, "K1");
            // the butcheries are a reference list the library reads and never writes
            new DataAccess().InsertRow(string.Format("INSERT INTO [ListTable] ([ListType], [TypeID], [TypeName]) VALUES ({0}, 1, 'Butchery Bellville')", (int)eListType.CheckersWesternCape), false);
            int limousin = new ListManager("AnimalBreeds").GetItemID("Limousin");
            Animal steer = new Animal("", "ZA 1 00501", (int)eAnimalSex.Male, 1, limousin, herdID, new DateTime(2022, 5, 1), new DateTime(2022, 5, 1), "");
            // The EID and the date of movement are set before the save so that they are stored
            // with the animal. The June date puts it inside the report window.
            steer.ElectronicID = 982000000000501;
            steer.DateOfMovement = new DateTime(2024, 6, 3);
            steer.AddToDatabase();
            new AnimalCut(steer.InternalAnimalID, eAnimalCutType.SideOne, 150.5, 1, new DateTime(2024, 6, 4), 1).AddToDatabase();
            new AnimalCut(steer.InternalAnimalID, eAnimalCutType.SideTwo, 149.5, 1, new DateTime(2024, 6, 4), 1).AddToDatabase();

            // The report gives one row per butchery. The two sides, 150.5 and 149.5, add to 300.
            // Origin and Supplier are built as strings of name-count entries, each ending in
            // "</br>".
            DataTable report = new KillReports(retailer.EnterpriseID).CheckersButcheryReport(new DateTime(2024, 6, 1), new DateTime(2024, 6, 30));
            Assert.Single(report.Rows);
            Assert.Equal("Butchery Bellville", report.Rows[0]["Butchery"]);
            Assert.Equal(300.0, (double)report.Rows[0]["TotalWeight"], 6);
            Assert.Equal("Karoo Farm-1</br>", report.Rows[0]["Origin"]);
            Assert.Equal("Karoo Farm-SideOne-1</br>Karoo Farm-SideTwo-1</br>", report.Rows[0]["Supplier"]);
            // July has no cuts, so the report has no rows.
            Assert.Empty(new KillReports(retailer.EnterpriseID).CheckersButcheryReport(new DateTime(2024, 7, 1), new DateTime(2024, 7, 31)).Rows);
        }

        [Fact]
        public void TheAvailabilityTableCountsEachHerdsAnimalsByAgeInMonthsAndWeeks()
        {
            DataTable animals = new DataTable();
            animals.Columns.Add("InternalHerdID", typeof(long));
            animals.Columns.Add("Breed", typeof(int));
            animals.Columns.Add("DateOfBirth", typeof(DateTime));
            DateTime day = new DateTime(2025, 1, 1);
            // The table only needs herd, breed and date of birth. The animals are 61, 1000 and 63
            // days old on the report day.
            animals.Rows.Add(7L, 1, day.AddDays(-61));
            animals.Rows.Add(9L, 1, day.AddDays(-1000));
            animals.Rows.Add(7L, 2, day.AddDays(-63));

            // The constructor is given 0 because only the table-building method is used. Rows are
            // grouped by herd, herd 7 first, and the asserts rely on that row order.
            DataTable table = new AnimalPrediction(0).BuildAvailabilityTable(day, animals, eAvailabilityPredictionType.TargetWeight);
            // one row a herd: herd 7's two calves are two months and nine weeks old, herd 9's beast is past the 30 months
            Assert.Equal(2, table.Rows.Count);
            // Both herd 7 calves, at 61 and 63 days, are expected in the Month2 and Week9 columns.
            Assert.Equal(2, (int)table.Rows[0]["Month2"]);
            Assert.Equal(2, (int)table.Rows[0]["Week9"]);
            // The 1000-day-old animal, about 33 months, falls in the open-ended columns.
            Assert.Equal(1, (int)table.Rows[1]["Month>30"]);
            Assert.Equal(1, (int)table.Rows[1]["Week>52"]);
        }

        [Fact]
        public void APredictionIsKeptOncePerAnimalAndDay()
        {
            Enterprise farm = business("Lough Farm");
            long herdID = herd(farm.EnterpriseID, "Beef");
            int limousin = new ListManager("AnimalBreeds").GetItemID("Limousin");
            Animal steer = new Animal("", "UK 1 00211", (int)eAnimalSex.Male, 1, limousin, herdID, new DateTime(2024, 1, 1), new DateTime(2024, 1, 1), "");
            steer.AddToDatabase();
            DateTime day = new DateTime(2025, 1, 10);
            foreach (string destiny in new[] { "Transfer", "Finish" })
            {
                // Both predictions use the same animal and day, so the second write must replace
                // the first rather than add a row.
                AnimalPrediction prediction = new AnimalPrediction(steer.InternalAnimalID, day);
                prediction.SetValues(destiny == "Finish" ? 620 : 600, new DateTime(2025, 3, 1), "Finisher", destiny, new DateTime(2025, 5, 1), new DateTime(2025, 5, 2));
                DataAccess da = new DataAccess();
                da.StartTransaction();
                // Each prediction is written in its own committed transaction, so the second is
                // not just a change held inside the first.
                prediction.WriteValuesTransaction(da);
                da.CommitTransaction();
            }
            DataTable predictions = new AnimalPrediction(steer.InternalAnimalID).LoadPredictions(farm.EnterpriseID);
            Assert.Single(predictions.Rows);
            // The surviving row holds the second write's values: weight 620 and destiny "Finish".
            Assert.Equal(620.0, (double)predictions.Rows[0]["TargetFinishWeight"]);
            Assert.Equal("Finish", predictions.Rows[0]["PlannedDestinyText"]);
            // The transfer date 1 March 2025 is shown as text in day/month/year form.
            Assert.Equal("01/03/2025", predictions.Rows[0]["PlannedTransferDateText"]);
        }

            [Fact]
        public void ABullSharingAGrandsireWithTheCowsSireGivesHalfSibInbreeding()
        {
            long herdID = herd("Dairy");
            Herd h = new Herd(herdID);
            h.LoadFromDatabase();
            DataAccess da = new DataAccess();
            SireStock[] bulls = new SireStock[3];
            string[] names = { "Alpha", "Beta", "Gamma" }, sires = { "ZEUS", "ZEUS", "APOLLO" }, dams = { "HERA", "IRIS", "LETO" };
            for (int i = 0; i < 3; i++)
            {
                // Each bull's code is "9100" plus its index, 91000 to 91002, so the cow's sire
                // "91001" below is Beta.
                bulls[i] = new SireStock(h.EnterpriseID, "", "1", "", "9100" + i, "10", "", "01/01/2024", "0", names[i], "", 20.0);
                bulls[i].AddToDatabase();
                // LIC's bull list is reference data the library reads and never writes
                da.InsertRow(string.Format("INSERT INTO [LicBulls] ([Animal Key], [AB code], [Name of Sire], [Name of Dam], [AB Code of Sire]) VALUES ('9100{0}', '9100{0}', '{1}', '{2}', '')", i, sires[i], dams[i]), false);
            }
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal cow = new Animal("", "UK 1 00311", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2020, 1, 1), new DateTime(2020, 1, 1), "");
            cow.DamNationalID = "UK 1 00300";
            // sired by Beta, known by its LIC AB code
            cow.SireNationalID = "91001";
            cow.AddToDatabase();

            Genetics genetics = new Genetics(herdID);
            int missingDams, missingSires;
            // Alpha and the cow's sire Beta are half brothers by ZEUS: (1/2)^(1 + 2 + 1)
            Assert.Equal(0.0625, genetics.CalculateInbreedingCo(bulls[0].SireStockID, cow.InternalAnimalID, 3, out missingDams, out missingSires), 6);
            // Gamma's sire APOLLO and dam LETO appear nowhere in Beta's line, so the coefficient
            // is 0.
            Assert.Equal(0.0, genetics.CalculateInbreedingCo(bulls[2].SireStockID, cow.InternalAnimalID, 3, out missingDams, out missingSires), 6);
        }
            [Fact]
        public void ACowWithoutPtasTakesHalfHerSiresBreedingValuesOnlyWhenTheSirePathwayIsAllowed()
        {
            long herdID = herd("Dairy");
            Herd h = new Herd(herdID);
            h.LoadFromDatabase();
            // The bull's reference row holds breeding values and their reliabilities. The cow has
            // no PTAs of her own, so these are the only source for her values.
            SireStock bull = new SireStock(h.EnterpriseID, "", "1", "", "92001", "10", "", "01/01/2024", "0", "Delta", "", 20.0);
            bull.AddToDatabase();
            new DataAccess().InsertRow("INSERT INTO [LicBulls] ([Animal Key], [AB code], [Milk BV], [Milk BV Reliability], [Fat BV], [Fat BV Reliability], [Protein BV], [Protein BV Reliability], "
                + "[Somatic Cell BV], [Somatic Cell BV Reliability], [Liveweight BV], [Liveweight BV Reliability], [Fertility BV], [Fertility BV Reliability]) "
                + "VALUES ('92001', '92001', 200, 80, 20, 80, 10, 80, -0.1, 60, 10, 70, 2, 40)", false);
            int holstein = new ListManager("AnimalBreeds").GetItemID("Holstein");
            Animal cow = new Animal("", "UK 1 00411", (int)eAnimalSex.Female, 1, holstein, herdID, new DateTime(2020, 1, 1), new DateTime(2020, 1, 1), "");
            cow.DamNationalID = "UK 1 00400";
            cow.SireStockID = bull.SireStockID;
            cow.AddToDatabase();

            Genetics genetics = new Genetics(herdID);
            double milk, prot, fat, scc, weight, fertility, residual, sccRel, weightRel, fertilityRel, milkRel, fatRel, protRel;
            bool sirePathway;
            // With false the sire pathway is refused: the worth is 0 and the out flag stays false.
            Assert.Equal(0.0, genetics.CalculateBreedingWorth(cow.InternalAnimalID, new DataTable(), out milk, out prot, out fat, out scc, out weight, out fertility, out residual,
                out sccRel, out weightRel, out fertilityRel, out milkRel, out fatRel, out protRel, false, out sirePathway));
            Assert.False(sirePathway);

            // With true, each value is half the sire's: milk 200 to 100, fat 20 to 10, protein 10
            // to 5, cells -0.1 to -0.05, weight 10 to 5, fertility 2 to 1.
            double worth = genetics.CalculateBreedingWorth(cow.InternalAnimalID, new DataTable(), out milk, out prot, out fat, out scc, out weight, out fertility, out residual,
                out sccRel, out weightRel, out fertilityRel, out milkRel, out fatRel, out protRel, true, out sirePathway);
            Assert.True(sirePathway);
            Assert.Equal(new[] { 100.0, 10, 5, -0.05, 5, 1 }, new[] { milk, fat, prot, scc, weight, fertility });
            // The milk reliability is expected at 20, a quarter of the sire's 80.
            Assert.Equal(20.0, milkRel);
            // 0.5 x (200 x -0.085 + 10 x 8.215 + 20 x 1.57 - 0.1 x -30.001 + 10 x -1.238 + 2 x 2.867)
            Assert.Equal(46.45205, worth, 5);
        }
    }
}
