/*
 * Drives the abattoir jobs end to end through the database: a fixed-width NI kill file,
 * weigh-scale sides, the stock-take and the cattle bill; kill-sheet mails read over POP3; and a
 * CSV of contract kills. Each test makes its own businesses and herd through HerdStockTests, so no
 * test depends on another's rows. The helpers line and carcass lay out the kill file column by
 * column, and killSheet writes the HTML mail. The database collection keeps these tests from
 * running beside the other database tests.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using AnimalManager;
using EnterpriseManager;
using ExternalInterfaceManager;
using LifecycleManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// EnterpriseManager's abattoir jobs on the NI kill data SyncWithAbattoir uploads.
    /// </summary>
    [Collection("database")]
    public class AbattoirJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test in the class.
        /// </summary>
        public AbattoirJobTests()
        {
            // Sets British culture, so dates and numbers that depend on the current culture are
            // day-first and British for the test, such as the 02/09/2025 in the bill text.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>A fixed-width line of the NI abattoir's kill file: each field at its column.</summary>
        private static string line(int pLength, params object[] pFields)
        {
            // Starts as pLength spaces, so any column not given stays blank.
            StringBuilder text = new StringBuilder(new string(' ', pLength));
            // pFields alternates column and value; a trailing column with no value is ignored.
            for (int i = 0; i + 1 < pFields.Length; i += 2)
            {
                string value = pFields[i + 1].ToString();
                // Overwrites rather than inserts, so the line keeps its length: line(10, 2, "AB")
                // gives two spaces, AB, then six spaces. A value running past the end makes Remove
                // throw, and a later field overwrites an earlier one where they overlap.
                text.Remove((int)pFields[i], value.Length).Insert((int)pFields[i], value);
            }
            return text.ToString();
        }

        /// <summary>The four lines of one carcass: the animal, its herd, the herd's keeper, and a spare line.</summary>
        private static string carcass(string pTag, string pLot, string pSex, string pHerd)
        {
            // The closing blank line ends the carcass's record. The fields of the first line (tag,
            // lot, sex, and ddMMyyyy dates such as 02092025) sit at the columns given here, and
            // the herd number sits at column 90 of the second line.
            return line(180, 0, "C", 1, pTag, 21, "01092025", 31, pLot, 36, "01032024", 44, "HOL", 47, "BLK", 50, pSex, 51, "Y", 52, "02092025", 120, "Y") + "\n"
                + line(100, 0, "000000", 90, pHerd) + "\n" + line(190, 0, "Moor Farm") + "\n\n";
        }

        [Fact]
        public void TheKillFileAddsTheCarcassesWithTheirDeductionsAndGivesTheLabelsToPrint()
        {
            // The abattoir business; the farm below is attached to it as a managed enterprise, so
            // the parser can place the herd's animals.
            Enterprise abattoir = HerdStockTests.business("NI Meats");
            long farmID = HerdStockTests.business("Kill Farm").EnterpriseID;
            long herdID = HerdStockTests.herd(farmID, "Beef");
            Herd herd = new Herd(herdID);
            herd.LoadFromDatabase();
            new AdminManager.Consultant(abattoir.EnterpriseID).AddEnterprise(farmID, "K1");
            string number = herd.MinistryHerdNumber.Replace("UK ", "");
            string debug;
            string labels = new AbattoirManager(abattoir.EnterpriseID).ParseNIAbattoirUpload(
                carcass("UK 123456 700011", "00017", "F", herd.MinistryHerdNumber) + carcass("UK 123456 700022", "00018", "M", herd.MinistryHerdNumber) + "EOF", out debug);
            // a label for each carcass: kill number, dangle tag (E a heifer of no known dam, C a steer), country, born and fed on the farm
            Assert.Equal(new[] { "B200,1000,1,1A,1,1,100,B,\"000017EUKUK1\"", "A300,1000,1,4,1,2,N,\"Kill No=00017\"",
                "B200,1000,1,1A,1,1,100,B,\"000018CUKUK1\"", "A300,1000,1,4,1,2,N,\"Kill No=00018\"" },
                labels.Split('\n').Where(l => l.StartsWith("B") || l.StartsWith("A")));
            // Finds the heifer by tag within the farm's herd; JoinDate comes from the 02092025
            // written at column 52.
            long heifer = Animal.GetCheckInternalID("UK 123456 700011", herdID);
            Assert.Equal(new DateTime(2025, 9, 2), new Animal(heifer).JoinDate);
            // the standard deductions of each carcass, less the one (5) taken only when due
            Assert.Equal(new[] { "BSE testing", "Grading", "Haulage", "Insurance", "Levy" },
                new CarcassDeduction(heifer).ListDeductions().Rows.Cast<DataRow>().Select(r => r["DeductionText"].ToString()).OrderBy(x => x));

            // the same carcass again updates the animal it has rather than adding another
            new AbattoirManager(abattoir.EnterpriseID).ParseNIAbattoirUpload(carcass("UK 123456 700011", "00017", "F", herd.MinistryHerdNumber) + "EOF", out debug);
            // The debug text shows that the repeated tag took the update branch.
            Assert.StartsWith("\nUpdating status/Kill No/Kill Date for animal UK 123456 700011", debug);
            // Still two animals: the resend added none.
            Assert.Equal(2, new Herd(herdID).ListHerd().Tables[0].Rows.Count);

            // Single throws unless September holds exactly one movement batch; both carcasses came
            // from one farm, so NumInBatch is 2.
            DataRow moved = new AbattoirManager(abattoir.EnterpriseID).GetListOfMovements(new DateTime(2025, 9, 1), new DateTime(2025, 9, 30)).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "Kill Farm", "2", "Cattle" }, new[] { "VendorDetails", "NumInBatch", "Type" }.Select(c => moved[c].ToString().Trim()));

            // both sides of the heifer weighed: her cold carcass is their sum less 2%, (310.5 + 300.5) x 0.98
            AbattoirManager scales = new AbattoirManager(abattoir.EnterpriseID);
            string weighed;
            // The trailing 1 and 2 name the side being weighed; both sides share the same grade
            // arguments and date.
            scales.ParseAbattoirWeighScaleUploadWebService(heifer, "310.5", "R", "Three", eAnimalType.Beef, new DateTime(2025, 9, 2), 1, out weighed);
            scales.ParseAbattoirWeighScaleUploadWebService(heifer, "300.5", "R", "Three", eAnimalType.Beef, new DateTime(2025, 9, 2), 2, out weighed);
            // Single picks out the one Heifers row of the kill report for September.
            DataRow heifers = new AbattoirManager(abattoir.EnterpriseID).SummaryKillReport(new DateTime(2025, 9, 1), new DateTime(2025, 9, 30), false)
                .Rows.Cast<DataRow>().Single(r => r["Type"].ToString() == "Heifers");
            Assert.Equal(1, (int)heifers["Number"]);
            // The 6 compares to six decimal places, which allows for floating-point error in 611 x
            // 0.98.
            Assert.Equal(598.78, (double)heifers["Weight"], 6);
            // the next day's stock-take: each side weighed on the kill line, bound for dispatch, and the carcass's weight so far
            Assert.Equal(new[] { "SideOne Dispatch 310.5", "SideTwo Dispatch 611" }, scales.RunStockTake(new DateTime(2025, 9, 3), false).Rows.Cast<DataRow>()
                .Select(r => r["CutText"] + " " + r["DestinationText"] + " " + r["Remaining"]));

            // the cattle bill of the batch, as a PDF under C:/Pdf of the working folder
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jaldezo-bill-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            string current = Environment.CurrentDirectory;
            try
            {
                // The working folder is changed for the whole process, so the finally block must
                // put it back or later tests would run inside the temporary folder.
                Environment.CurrentDirectory = folder;
                // The second argument is the lot date written in the kill file, 01092025, and it
                // also names the PDF.
                string bill = new AbattoirManager(abattoir.EnterpriseID).PrintCattleBill(new DateTime(2025, 9, 2), "01092025");
                Assert.Equal("C:\\Pdf/" + abattoir.EnterpriseID + "/01092025-Cattlebill.pdf", bill);
                // Reads the text of page 1 of the PDF written under the temporary folder.
                string text = AnimalJobTests.PageText(System.IO.Path.Combine(folder, bill), 1);
                Assert.Contains("The following animals were killed on 02/09/2025", text);
                // the heifer's line: kill number, tag, breed, sex, grade R3, hot weight 611, net weight 598.8
                Assert.Contains("00017UK 123456700011HOLF18.0R 3611.0598.8", text);
                // A lot that matches no carcass gives an empty path instead of a file.
                Assert.Equal("", new AbattoirManager(abattoir.EnterpriseID).PrintCattleBill(new DateTime(2025, 9, 2), "NOSUCH"));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        /// <summary>An ABP kill-sheet e-mail: its heading tables, the kill date, two empty tables and the table of carcasses.</summary>
        private static string killSheet(string pKillDate, params string[][] pCarcasses)
        {
            // Each cell carries a style attribute, and every carcass field goes through the same
            // function.
            Func<string, string> cell = pText => "<td style='color:black'>" + pText + "</td>";
            // Mail headers, then a heading table, a table with the Kill Date label cell beside its
            // value, two tables with one empty cell each, and the carcass table. That last table
            // has a title row and a column-name row, then one row per carcass.
            return "From: livestockinfo@processor.example\nSubject: Kill sheet\nContent-Type: text/html\n\n<html><body>\n<table><tr><td>ABP Food Group</td></tr></table>\n" +
                "<table><tr>" + cell("Kill Date") + cell(pKillDate) + "</tr></table>\n<table><tr><td></td></tr></table>\n<table><tr><td></td></tr></table>\n" +
                "<table>\n<tr><td>Carcasses</td></tr>\n<tr><td>Kill No</td><td>Tag</td><td>Grade</td><td>Origin</td><td>Group</td><td>Breed</td><td>Age</td><td>Weight</td></tr>\n" +
                string.Concat(pCarcasses.Select(c => "<tr>" + string.Concat(c.Select(cell)) + "</tr>\n")) + "</table>\n</body></html>\n";
        }

        [Fact]
        public void KillSheetMailsGiveEachKilledAnimalOnceAndTheMailboxIsCleared()
        {
            long enterpriseID = HerdStockTests.business("Mailed Kills").EnterpriseID;
            AbattoirDetails details = new AbattoirDetails(enterpriseID);
            // Processor type, mailbox user, password and producer code.
            details.SetValues(eBeefProcessorType.ABP, "kills", "secret", "P123");
            details.AddToDatabase();
            // Reloading means the test uses the values as read back from the database.
            details = new AbattoirDetails(enterpriseID);
            details.LoadFromDatabase();

            // Eight fields, in the order of the carcass table's columns: kill number, tag, grade,
            // origin, group, breed, age, weight.
            string[] steer = { "101", "UK 123456 700011", "R3", "UK", "1", "LIM", "24", "310.5" };
            using (Workspace w = new Workspace())
            {
                // Starts a POP3 server in the workspace holding these two mails and returns an
                // action that stops it. The first mail adds a row whose tag is a non-breaking
                // space, and the second repeats the steer.
                Action stop = Programs.StartPop3(w.Dir, "kills", "secret",
                    killSheet("05/09/2025", steer, new[] { "102", "&nbsp;", "", "", "", "", "", "" }),
                    killSheet("05/09/2025", new[] { "103", "UK 123456 700022", "O+4L", "UK", "2", "HOL", "30", "280.0" }, steer));
                try
                {
                    AbattoirEventsLoader loader = new AbattoirEventsLoader();
                    DataView kills;
                    // A wrong password makes LoadLatest return false.
                    Assert.False(loader.LoadLatest(details.Username, "wrong", "127.0.0.1", eBeefProcessorType.ABP, details.ProducerCode, out kills));
                    // The processor type goes in through the stored ProcessorName, cast back to
                    // the enum.
                    Assert.True(loader.LoadLatest(details.Username, details.Password, "127.0.0.1", (eBeefProcessorType)details.ProcessorName, details.ProducerCode, out kills));
                    // a row without a tag is left out, and the steer sent in both mails is given once
                    kills.Sort = "KillNo";
                    // The date on each row is the kill date taken from its sheet.
                    Assert.Equal(new[] { "101 UK 123456 700011 R3 LIM 310.5 05/09/2025", "103 UK 123456 700022 O+4L HOL 280.0 05/09/2025" },
                        kills.Cast<DataRowView>().Select(r => string.Join(" ", new[] { "KillNo", "NationalID", "Grade", "Breed", "Weight", "Date" }.Select(c => r[c]))));

                    // ClearMailBox removes the mails, so the next load succeeds and finds nothing.
                    Assert.True(new AbattoirEventsLoader().ClearMailBox(details.Username, details.Password, "127.0.0.1"));
                    Assert.True(new AbattoirEventsLoader().LoadLatest(details.Username, details.Password, "127.0.0.1", eBeefProcessorType.ABP, details.ProducerCode, out kills));
                    Assert.Empty(kills);
                    // a kill sheet without its kill date is refused
                    System.IO.File.WriteAllText(System.IO.Path.Combine(w.Dir, "home", "kills", "Maildir", "new", "3.mail"), killSheet("05/09/2025", steer).Replace("Kill Date", "Date"));
                    Assert.ThrowsAny<Exception>(() => new AbattoirEventsLoader().LoadLatest(details.Username, details.Password, "127.0.0.1", eBeefProcessorType.ABP, details.ProducerCode, out kills));
                }
                finally
                {
                    // Stops the server even when an assertion fails, so it does not outlive the
                    // test.
                    stop();
                }
            }
        }

        [Fact]
        public void ContractKillUploadMovesTheAnimalOffAndAddsItsCarcassWeightAndPrice()
        {
            // The manager business takes the farm on as a managed enterprise below, which is what
            // lets its herd's kills be uploaded.
            long managerID = HerdStockTests.business("Contract Manager").EnterpriseID;
            long farmID = HerdStockTests.business("Contract Farm").EnterpriseID;
            long herdID = HerdStockTests.herd(farmID, "Beef");
            new AdminManager.Consultant(managerID).AddEnterprise(farmID, "C1");
            Herd herd = new Herd(herdID);
            herd.LoadFromDatabase();
            // The tag is stored without spaces, while the upload writes it with spaces, so the
            // match ignores spacing.
            Animal steer = new Animal("", "UK123456700033", (int)eAnimalSex.Male, 1, 1, herdID, new DateTime(2023, 3, 1), new DateTime(2023, 3, 1), "");
            steer.AddToDatabase();
            string upload = "Kill date,Herd,Tag,Live weight,Carcass weight,Kill out,Grade,Fat,Price\n" +
                "05/09/2025," + herd.MinistryHerdNumber + ",UK 123456 700033,,320,,R-,4L,1200\n" + "05/09/2025," + herd.MinistryHerdNumber + ",UK 123456 799999,,300,,O,3,0";
            string debug;
            ContractManagementKillInfo kills = new ContractManagementKillInfo(managerID);
            Assert.True(kills.ParseCarcassUploadString(upload, out debug, "Contract Abattoir"));
            Assert.Contains("Unable to locate UK123456799999 lineNo 3", debug);
            // The unknown tag adds neither a kill nor a price.
            Assert.Contains("1 kills added 0 kills updated, 1 prices added, 0 prices updated", debug);
            Animal killed = new Animal(steer.InternalAnimalID);
            // The steer is dead, moved off on the kill date, and sold to the abattoir name passed
            // to the parser.
            Assert.Equal(new object[] { (int)eAnimalState.Dead, new DateTime(2025, 9, 5), "Contract Abattoir" }, new object[] { killed.State, killed.DateOfMovement, killed.MarketPersonBought });
            // no live weight known: a steer's is his carcass weight x 1.82
            Assert.Equal(582.4, new BeefEvent(steer.InternalAnimalID, new DateTime(2025, 9, 5), eBeefEventType.Weigh).Weight, 6);
            Assert.Equal(1200, new BeefEvent(steer.InternalAnimalID, new DateTime(2025, 9, 5), eBeefEventType.Price).Price);
            CarcassInfo carcass = new CarcassInfo(steer.InternalAnimalID);
            carcass.LoadFromDatabase();
            // The carcass record also holds 582.4 as its cold dead weight.
            Assert.Equal(582.4, carcass.ColdDeadWeight, 6);

            // sent again: the carcass and price are updated
            Assert.True(kills.ParseCarcassUploadString(upload, out debug, "Contract Abattoir"));
            // The same upload a second time updates the kill and the price instead of adding them.
            Assert.Contains("0 kills added 1 kills updated, 0 prices added, 1 prices updated", debug);
            // a herd the manager does not manage is refused
            Assert.False(kills.ParseCarcassUploadString(upload.Replace(herd.MinistryHerdNumber, "UK 999999"), out debug, ""));
            Assert.Equal("Error, herd no UK 999999 is not configured to be one of your managed herds", debug);
        }
    }
}
