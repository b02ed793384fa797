/*
 * Exercises AnimalManager against the database. Private helpers build a business, then a herd
 * under it, then cows in that herd, and each writes its row before returning an ID, so every test
 * starts from rows of its own. Tests then read back in two ways: through the library's
 * constructors and queries, or by loading tables directly with DataAccess and checking their
 * columns. Moves share one DataAccess transaction, which is committed before anything is read. The
 * invoice tests write PDFs and check them with PageText, which pulls the literal strings out of a
 * page's content stream.
 */
using System;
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
    /// AnimalManager's jobs on data made through the library, through the SQL Server stand-in.
    /// </summary>
    [Collection("database")]
    public class AnimalJobTests
    {
        /// <summary>A business made as the site adds one (Enterprise.SetQuickValues, AddToDatabase).</summary>
        private static long enterprise()
        {
            Enterprise business = new Enterprise();
            business.SetQuickValues("Hill Farm", "1 Lane", "Drumquin", "Omagh", "BT78 1AA", "028 1234", 0, "HerdManager");
            business.AddToDatabase();
            // Read after AddToDatabase. herd() passes this ID on to FarmEnterprise, so each herd
            // is given a business of its own.
            return business.EnterpriseID;
        }

        /// <summary>A herd made as a business adds one (FarmEnterprise.AddHerd).</summary>
        private static long herd(string pType, bool pBeef = false)
        {
            FarmEnterprise business = new FarmEnterprise(enterprise());
            // Random.Next excludes its upper bound, so herd numbers run from UK 100000 to UK
            // 999998. The herd ID returned is what every test keys its animals on.
            return business.AddHerd("UK " + new Random().Next(100000, 999999), pType, false, "4", "govuser", "govpass", eGovRegType.BCMS, pBeef, "Home farm");
        }

        private static Animal cow(long pHerdID, string pTag, DateTime pBorn)
        {
            // Breed and colour are stored as list item IDs, so the names are turned into IDs
            // through ListManager before the animal is built; the lists must already hold
            // "Holstein" and "Black and White".
            ListManager breeds = new ListManager("AnimalBreeds");
            ListManager colours = new ListManager("AnimalColours");
            // The birth date is passed to two date parameters, and the sex goes in as the int
            // value of eAnimalSex.Female.
            Animal a = new Animal("UK 1 00001", pTag, (int)eAnimalSex.Female, colours.GetItemID("Black and White"),
                breeds.GetItemID("Holstein"), pHerdID, pBorn, pBorn, "FQAS");
            // Written before returning, so InternalAnimalID is set for the callers' lookups and
            // moves.
            a.AddToDatabase();
            return a;
        }

        [Fact]
        public void HerdIsCreatedWithItsBreedingAndBeefSettings()
        {
            long herdID = herd("Bovine", true);
            DataRow row = new Herd(herdID).ViewHerd();
            Assert.Equal((int)eAnimalType.Bovine, (int)row["HerdType"]);
            Assert.Equal("Home farm", row["FriendlyName"].ToString().Trim());

            HerdBreedingInfo breeding = new HerdBreedingInfo(herdID);
            breeding.LoadFromDatabase();
            // A new herd is expected to carry a 42-day voluntary waiting period and a spread
            // calving pattern without either being set.
            Assert.Equal(42, breeding.VoluntaryWaitingPeriod);
            Assert.Equal((int)eCalvingPatterns.Spread, breeding.CalvingPattern);

            HerdBeefInfo beef = new HerdBeefInfo(herdID);
            beef.LoadFromDatabase();
            // The true passed to herd() for pBeef is what should give a beef record, which reads
            // back here as beef finishing.
            Assert.Equal((int)eBeefEnterpriseType.BeefFinishing, beef.BeefEnterpriseType);
        }

        [Fact]
        public void AnimalIsAddedAndAChangeSupersedesItsOldRecord()
        {
            long herdID = herd("Dairy");
            Animal a = cow(herdID, "UK 1 00011", new DateTime(2021, 3, 4));

            // Loading by InternalAnimalID finds the current record, and a newly added animal is
            // expected to be in the herd state.
            Animal loaded = new Animal(a.InternalAnimalID);
            Assert.Equal("UK 1 00011", loaded.NationalID);
            Assert.Equal(new DateTime(2021, 3, 4), loaded.DateOfBirth);
            Assert.Equal((int)eAnimalState.Inherd, loaded.State);

            // Update takes every field as text, with dates as day-first strings. Breed and colour
            // are given by name, so the check below compares against the Limousin item ID.
            loaded.Update("UK 1 00001", "UK 1 00012", "12", "Female", "Red", "Limousin", "", "04/03/2021", "04/03/2021", "", "", "Daisy",
                "retagged", "Left", "2", false, "", "0", "", "", "", "", "0", "", "", "");

            Animal updated = new Animal(a.InternalAnimalID);
            Assert.Equal("UK 1 00012", updated.NationalID);
            Assert.Equal(new ListManager("AnimalBreeds").GetItemID("Limousin"), updated.Breed);
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalAnimalID", a.InternalAnimalID, "Animal");
            // Two rows now share the InternalAnimalID. One is the original, flagged in Superceded
            // and carrying the change reason; the other is the current record with the new tag.
            Assert.Equal(2, da.ds.Tables[0].Rows.Count);
            DataRow old = da.ds.Tables[0].Rows.Cast<DataRow>().Single(r => (int)r["Superceded"] == 1);
            Assert.Equal("UK 1 00011", old["NationalID"].ToString().Trim());
            Assert.Equal("retagged", old["ReasonForChange"].ToString().Trim());
        }

        [Fact]
        public void AnimalIsFoundByTagEidFreezeBrandAndShortCode()
        {
            long herdID = herd("Dairy");
            Animal a = cow(herdID, "UK 1 23456 700031", new DateTime(2020, 1, 1));
            a.FreezeBrand = "731";
            a.ElectronicID = 826000123456789;
            // UpdateDatabase stores the freeze brand and EID before the lookups below query them
            // by herd.
            a.UpdateDatabase();

            Assert.Equal(a.InternalAnimalID, Animal.GetInternalID("UK 1 23456 700031", herdID));
            Assert.Equal(a.InternalAnimalID, Animal.GetCheckInternalIDFromEID(826000123456789, herdID));
            Assert.Equal(a.InternalAnimalID, Animal.GetCheckInternalIDFromFb("731", herdID));
            long found;
            // The short code here is the freeze brand. The return is the number of matches (1),
            // and the animal's ID comes out through found.
            Assert.Equal(1, Animal.GetInternalIDFromShortCode("731", herdID, out found));
            Assert.Equal(a.InternalAnimalID, found);
            // An EID that no animal in the herd has gives 0.
            Assert.Equal(0, Animal.GetCheckInternalIDFromEID(826000999999999, herdID));
        }

        [Fact]
        public void AnimalMovedOffIsQueuedForBcmsAndLeavesTheHerdList()
        {
            long herdID = herd("Dairy");
            Animal kept = cow(herdID, "UK 1 00021", new DateTime(2019, 5, 1));
            Animal sold = cow(herdID, "UK 1 00022", new DateTime(2019, 6, 1));
            Animal dead = cow(herdID, "UK 1 00023", new DateTime(2019, 7, 1));
            DataAccess da = new DataAccess();
            // Both moves go through the one DataAccess transaction and are committed together, and
            // reading back starts only after the commit.
            da.StartTransaction();
            sold.Move(eDisposalType.Sale, "Mart One", "01/10/2024", da, false, 0, true);
            dead.Move(eDisposalType.Death, "Knackery", "02/10/2024", da, false, 0, false);
            da.CommitTransaction();

            Animal soldNow = new Animal(sold.InternalAnimalID);
            Assert.Equal((int)eAnimalState.Sold, soldNow.State);
            Assert.Equal(new DateTime(2024, 10, 1), soldNow.DateOfMovement);
            DataAccess writes = new DataAccess();
            // The sale leaves one GovWrite row for the animal, of type MoveOff, with Written still
            // at 0.
            writes.LoadDatabaseTable("InternalAnimalID", sold.InternalAnimalID, "GovWrite");
            DataRow write = writes.ds.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal((int)ExternalInterfaceManager.eGovWriteType.MoveOff, (int)write["WriteType"]);
            Assert.Equal(0, (int)write["Written"]);

            Herd h = new Herd(herdID);
            // ListHerd is expected to hold only the animal still in the herd, so Single fails if
            // the sold or dead cow is still listed.
            DataRow listed = h.ListHerd().Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("UK 1 00021", listed["NationalID"].ToString().Trim());
            // the display columns the list adds
            Assert.Equal("Holstein", listed["BreedText"].ToString().Trim());
            Assert.Equal("Black and White", listed["ColourText"].ToString().Trim());
            Assert.Equal("Female", listed["SexText"].ToString().Trim());
            // the moved-off list holds the dead and those moved, not a sale not yet moved
            Assert.Equal(new[] { "UK 1 00023" }, h.ListSoldAnimals().Tables[0].Rows.Cast<DataRow>().Select(r => r["NationalID"].ToString().Trim()));
            Assert.Equal("UK 1 00023", h.ListDeadAnimals(new DateTime(2024, 10, 1), new DateTime(2024, 10, 31)).Rows.Cast<DataRow>().Single()["NationalID"].ToString().Trim());
            // ListAllHerd keeps every animal whatever its state, giving 3 rows.
            Assert.Equal(3, h.ListAllHerd().Tables[0].Rows.Count);
        }

        /// <summary>The text a PDF page draws, as iTextSharp reads its content back.</summary>
        public static string PageText(string pFile, int pPage)
        {
            // Reads the raw content stream of one page (numbered from 1) as Windows-1252 text and
            // closes the reader before parsing.
            iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(pFile);
            string content = System.Text.Encoding.GetEncoding(1252).GetString(reader.GetPageContent(pPage));
            reader.Close();
            // The pattern takes each literal string in parentheses, allowing escaped characters
            // inside, and joins them with no separator. Escapes stay as written and hex strings
            // are not picked up, so the asserts must look for text drawn as plain literals.
            return string.Concat(System.Text.RegularExpressions.Regex.Matches(content, @"\(((?:[^()\\]|\\.)*)\)").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void PurchaseInvoiceIsWrittenAsAPdfPerBuyer()
        {
            long herdID = herd("Dairy");
            DateTime day = new DateTime(2024, 11, 5);
            DataAccess da = new DataAccess();
            da.StartTransaction();
            // Three sales on one day to two buyers, all in one transaction: two go to one mart and
            // one to a private buyer.
            cow(herdID, "UK 1 00031", new DateTime(2022, 1, 1)).Move(eDisposalType.Sale, "Mart One", "05/11/2024", da, false, 0, false);
            cow(herdID, "UK 1 00032", new DateTime(2022, 2, 1)).Move(eDisposalType.Sale, "Mart One", "05/11/2024", da, false, 0, false);
            cow(herdID, "UK 1 00033", new DateTime(2022, 3, 1)).Move(eDisposalType.Sale, "J Smith", "05/11/2024", da, false, 0, false);
            da.CommitTransaction();

            Herd h = new Herd(herdID);
            h.LoadFromDatabase();
            string file = h.PrintAnimalPurchaseInvoice(day, "", false);
            Assert.True(System.IO.File.Exists(file), file);
            iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(file);
            // One page per buyer is expected, so two buyers give at least two pages; only the
            // first two pages are searched below.
            Assert.True(reader.NumberOfPages >= 2);
            reader.Close();
            string all = PageText(file, 1) + PageText(file, 2);
            Assert.Contains("UK 1 00031", all);
            Assert.Contains("UK 1 00033", all);
            Assert.Contains("Mart One", all);

            // no animals moved that day: no invoice
            Assert.Equal("", h.PrintAnimalPurchaseInvoice(day.AddDays(1), "", false));
        }

        [Fact]
        public void SaleInvoiceIsWrittenForTheAnimalsBoughtInThatDay()
        {
            long herdID = herd("Dairy");
            DateTime day = new DateTime(2024, 11, 6);
            foreach (string tag in new[] { "UK 1 00035", "UK 1 00036" })
            {
                Animal a = cow(herdID, tag, new DateTime(2023, 1, 1));
                // JoinDate and PurchasedFrom are the day and seller the invoice is asked for, so
                // both are set and written with UpdateDatabase before printing.
                a.JoinDate = day;
                a.PurchasedFrom = "Seller Farm";
                a.UpdateDatabase();
            }
            Herd h = new Herd(herdID);
            h.LoadFromDatabase();
            string file = h.PrintAnimalSaleInvoice(day, "Seller Farm");
            string text = PageText(file, 1);
            Assert.Contains("UK 1 00035", text);
            Assert.Contains("UK 1 00036", text);
            Assert.Contains("Seller Farm", text);
            // A seller with no animals joining that day gives an empty string instead of a file
            // path.
            Assert.Equal("", h.PrintAnimalSaleInvoice(day, "Nobody"));
        }
    }
}
