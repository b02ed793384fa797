using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using AnimalManager;
using EnterpriseManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// EnterpriseManager's abattoir jobs on the NI kill data SyncWithAbattoir uploads.
    /// </summary>
    [Collection("database")]
    public class AbattoirJobTests
    {
        public AbattoirJobTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>A fixed-width line of the NI abattoir's kill file: each field at its column.</summary>
        private static string line(int pLength, params object[] pFields)
        {
            StringBuilder text = new StringBuilder(new string(' ', pLength));
            for (int i = 0; i + 1 < pFields.Length; i += 2)
            {
                string value = pFields[i + 1].ToString();
                text.Remove((int)pFields[i], value.Length).Insert((int)pFields[i], value);
            }
            return text.ToString();
        }

        /// <summary>The four lines of one carcass: the animal, its herd, the herd's keeper, and a spare line.</summary>
        private static string carcass(string pTag, string pLot, string pSex, string pHerd)
        {
            return line(180, 0, "C", 1, pTag, 21, "01092025", 31, pLot, 36, "01032024", 44, "HOL", 47, "BLK", 50, pSex, 51, "Y", 52, "02092025", 120, "Y") + "\n"
                + line(100, 0, "000000", 90, pHerd) + "\n" + line(190, 0, "Moor Farm") + "\n\n";
        }

        [Fact]
        public void TheKillFileAddsTheCarcassesWithTheirDeductionsAndGivesTheLabelsToPrint()
        {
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
            long heifer = Animal.GetCheckInternalID("UK 123456 700011", herdID);
            Assert.Equal(new DateTime(2025, 9, 2), new Animal(heifer).JoinDate);
            // the standard deductions of each carcass, less the one (5) taken only when due
            Assert.Equal(new[] { "BSE testing", "Grading", "Haulage", "Insurance", "Levy" },
                new CarcassDeduction(heifer).ListDeductions().Rows.Cast<DataRow>().Select(r => r["DeductionText"].ToString()).OrderBy(x => x));

            // the same carcass again updates the animal it has rather than adding another
            new AbattoirManager(abattoir.EnterpriseID).ParseNIAbattoirUpload(carcass("UK 123456 700011", "00017", "F", herd.MinistryHerdNumber) + "EOF", out debug);
            Assert.StartsWith("\nUpdating status/Kill No/Kill Date for animal UK 123456 700011", debug);
            Assert.Equal(2, new Herd(herdID).ListHerd().Tables[0].Rows.Count);

            DataRow moved = new AbattoirManager(abattoir.EnterpriseID).GetListOfMovements(new DateTime(2025, 9, 1), new DateTime(2025, 9, 30)).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "Kill Farm", "2", "Cattle" }, new[] { "VendorDetails", "NumInBatch", "Type" }.Select(c => moved[c].ToString().Trim()));

            // both sides of the heifer weighed: her cold carcass is their sum less 2%, (310.5 + 300.5) x 0.98
            AbattoirManager scales = new AbattoirManager(abattoir.EnterpriseID);
            string weighed;
            scales.ParseAbattoirWeighScaleUploadWebService(heifer, "310.5", "R", "Three", eAnimalType.Beef, new DateTime(2025, 9, 2), 1, out weighed);
            scales.ParseAbattoirWeighScaleUploadWebService(heifer, "300.5", "R", "Three", eAnimalType.Beef, new DateTime(2025, 9, 2), 2, out weighed);
            DataRow heifers = new AbattoirManager(abattoir.EnterpriseID).SummaryKillReport(new DateTime(2025, 9, 1), new DateTime(2025, 9, 30), false)
                .Rows.Cast<DataRow>().Single(r => r["Type"].ToString() == "Heifers");
            Assert.Equal(1, (int)heifers["Number"]);
            Assert.Equal(598.78, (double)heifers["Weight"], 6);

            // the cattle bill of the batch, as a PDF under C:/Pdf of the working folder
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jaldezo-bill-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            string current = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = folder;
                string bill = new AbattoirManager(abattoir.EnterpriseID).PrintCattleBill(new DateTime(2025, 9, 2), "01092025");
                Assert.Equal("C:\\Pdf/" + abattoir.EnterpriseID + "/01092025-Cattlebill.pdf", bill);
                string text = AnimalJobTests.PageText(System.IO.Path.Combine(folder, bill), 1);
                Assert.Contains("The following animals were killed on 02/09/2025", text);
                // the heifer's line: kill number, tag, breed, sex, grade R3, hot weight 611, net weight 598.8
                Assert.Contains("00017UK 123456700011HOLF18.0R 3611.0598.8", text);
                Assert.Equal("", new AbattoirManager(abattoir.EnterpriseID).PrintCattleBill(new DateTime(2025, 9, 2), "NOSUCH"));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }
    }
}
