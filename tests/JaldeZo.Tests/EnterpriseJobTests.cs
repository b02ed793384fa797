/*
 * Covers the enterprise side of the library. That means registering and editing a business,
 * linking a user, searching the directory, and adding herds and analysing the costs allocated to
 * them. It also takes in buyer and purchase records with a dated carcass price grid, and feed,
 * medicine and semen stock. Each test begins with a new business from merchant(), writes through
 * the library's add calls, and reads back through its list and view methods or direct table loads.
 * Several expected values are sums or differences of what was written, and the comments trace
 * them.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using AnimalManager;
using DatabaseInteraction;
using EnterpriseManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// EnterpriseManager's businesses, directory, costs, trading records and farm stocks, made through the library.
    /// </summary>
    [Collection("database")]
    public class EnterpriseJobTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so the thread is put on en-GB before each one,
        /// matching the day-first date strings used below.
        /// </summary>
        public EnterpriseJobTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>A merchant registered with its full details and marketing answers, as the sign-up page does.</summary>
        internal static Enterprise merchant(string pName)
        {
            Enterprise business = new Enterprise();
            // The positional values fill the sign-up form, and "Press" among them is stored in
            // MarketingInfo as the WhereHear answer read back below.
            business.SetValues("GB123", pName, "2", "", "fertiliser", "", 0, 0, "1 Road", "", "Omagh", "1", "BT78 2AA", "196", "028 111",
                "077", "", "shop@agri.example", "", "Jo", "Press", "Yes", "Other", "Yes", "No", "HerdManager", 0, 0);
            business.AddToDatabase();
            return business;
        }

        [Fact]
        public void ABusinessIsRegisteredUpdatedLinkedToItsUserAndFoundInTheDirectory()
        {
            Enterprise business = merchant("Hill Agri Supplies");
            DataAccess marketing = new DataAccess();
            marketing.LoadDatabaseTable("EnterpriseID", business.EnterpriseID, "MarketingInfo");
            Assert.Equal("Press", marketing.ds.Tables[0].Rows.Cast<DataRow>().Single()["WhereHear"].ToString().Trim());

            // Editing reloads the business by ID and sets every value again. Only the company name
            // and first address line change before UpdateDatabase.
            Enterprise edited = new Enterprise(business.EnterpriseID);
            edited.SetValues("GB123", "Hill Agri Ltd", "2", "", "fertiliser", "", 0, 0, "2 Road", "", "Omagh", "1", "BT78 2AA", "196", "028 111",
                "077", "", "shop@agri.example", "", "Jo", "Press", "Yes", "Other", "Yes", "No", "HerdManager", 0, 0);
            edited.UpdateDatabase();
            Assert.Equal("Hill Agri Ltd", new Enterprise(business.EnterpriseID).CompanyName);
            Assert.Equal("2 Road", Enterprise.ViewEnterpriseContactDetails(business.EnterpriseID)["AddressLine1"].ToString().Trim());

            DataAccess da = new DataAccess();
            da.StartTransaction();
            // The user link is written inside a transaction, and the mapper row then carries 77 as
            // InternalUserID.
            new Enterprise(business.EnterpriseID).AddUser(da, 77);
            da.CommitTransaction();
            DataAccess users = new DataAccess();
            users.LoadDatabaseTable("EnterpriseID", business.EnterpriseID, "EnterpriseUserMapper");
            Assert.Equal(77L, users.ds.Tables[0].Rows.Cast<DataRow>().Single()["InternalUserID"]);

            // the directory shows the businesses listed in it (status 2, as a quick registration makes them)
            long listed = HerdStockTests.business("Directory Dairy Farm").EnterpriseID;
            Assert.Equal(new[] { listed }, new AgriDirectory().SearchEnterprises("", "Directory Dairy", "", "").Cast<DataRowView>().Select(r => (long)r["EnterpriseID"]));
            // The merchant's name matches "Hill Agri", but the merchant is not listed in the
            // directory, so the search is empty.
            Assert.Empty(new AgriDirectory().SearchEnterprises("", "Hill Agri", "", ""));
            Assert.Contains(listed, new AgriDirectory().ListEnterprises("Not specified").Tables[0].Rows.Cast<DataRow>().Select(r => (long)r["EnterpriseID"]));
        }

        [Fact]
        public void AFarmsHerdsAreListedAndItsCostsAnalysed()
        {
            Enterprise business = merchant("Cost Farm");
            // A Suckler herd is expected to come back with HerdType 3, and its friendly name shows
            // as DisplayName.
            long herdID = new FarmEnterprise(business.EnterpriseID).AddHerd("UK 333333", "Suckler", false, "4", "", "", eGovRegType.APHIS, true, "Low Farm");
            DataRow herd = new FarmEnterprise(business.EnterpriseID).DisplayHerds().Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "UK 333333", "Low Farm", "3" }, new[] { "MinistryHerdNumber", "DisplayName", "HerdType" }.Select(c => herd[c].ToString()));

            foreach (var bill in new[] { Tuple.Create(1, 300.0), Tuple.Create(3, 120.0) })
            {
                AllocatedCost cost = new AllocatedCost();
                // Each bill is a herd total dated 1 May 2025: type 1 for 300 and type 3 for 120.
                // The type number is also used in the invoice reference.
                cost.SetValues(herdID, eAllocationType.Herd, new DateTime(2025, 5, 1), bill.Item2, bill.Item1, "Vet Practice", "I" + bill.Item1, eAllocationAmountUnit.Total, 0);
                cost.AddToDatabase();
            }
            AllocatedCostAnalysis analysis = new AllocatedCostAnalysis(herdID, eAllocationType.Herd);
            Assert.Equal(new[] { "Contractor 120", "Vet 300" },
                analysis.ShowAllCosts(new DateTime(2025, 1, 1), new DateTime(2025, 12, 31)).Rows.Cast<DataRow>().Select(r => r["Type"] + " " + r["AmountValue"]).OrderBy(x => x));
            // The Total row sums the year: NonStockCost is 300 + 120 = 420, and the Contractor
            // column holds the 120 alone.
            DataRow total = analysis.BuildCostAnalysisTable(new DateTime(2025, 1, 1), new DateTime(2025, 12, 31), false, 3650, false).Rows.Cast<DataRow>().Single(r => r["Month"].ToString() == "Total");
            Assert.Equal(420.0, Convert.ToDouble(total["NonStockCost"]));
            Assert.Equal(120.0, Convert.ToDouble(total["Contractor"]));
        }

        [Fact]
        public void TradingRecordsAndTheCarcassPriceGridAreKeptByDate()
        {
            long enterpriseID = merchant("Meat Buyer").EnterpriseID;
            BuyerAnalysis buyer = new BuyerAnalysis(enterpriseID);
            buyer.SetValues("Meat Co", 12.5);
            // Buyer and purchase records are written under the merchant's enterprise ID and listed
            // by it.
            buyer.AddToDatabase();
            PurchaseAnalysis bought = new PurchaseAnalysis(enterpriseID);
            bought.SetValues("Mart", "M1");
            bought.AddToDatabase();
            Assert.Equal("Meat Co", new BuyerAnalysis().ListAll(enterpriseID).Tables[0].Rows.Cast<DataRow>().Single()["Name"].ToString().Trim());
            // the purchase list offers a "Please select" line first to the page's drop-down
            Assert.Equal(new[] { "Mart", "Please select" }, new PurchaseAnalysis().ListAll(enterpriseID).Tables[0].Rows.Cast<DataRow>().Select(r => r["Name"].ToString().Trim()).OrderBy(x => x));

            // a base price, and an R3 premium raised in June
            new CarcassPricing(enterpriseID, 0, 0, 4.0, new DateTime(2025, 1, 1), 1).AddToDatabase();
            new CarcassPricing(enterpriseID, (int)eBeefGradeType.R, (int)eBeefFatClassType.Three, 0.2, new DateTime(2025, 1, 1), 1).AddToDatabase();
            new CarcassPricing(enterpriseID, (int)eBeefGradeType.R, (int)eBeefFatClassType.Three, 0.3, new DateTime(2025, 6, 1), 1).AddToDatabase();
            CarcassPricing grid = new CarcassPricing(enterpriseID, 1);
            // The current price adds the base of 4 to the latest R3 premium, 0.3 from June, giving
            // 4.3, and records the sum as "4+0.3". The comparison is to six decimal places.
            Assert.Equal(4.3, grid.GetCurrentPrice("R", "Three"), 6);
            Assert.Equal("4+0.3", grid.CalculationString);
            // Priced on 1 March, before June, the premium in force is January's 0.2, and GetPrice
            // returns that premium without the base.
            Assert.Equal(0.2, grid.GetPrice("R", "Three", new DateTime(2025, 3, 1)), 6);
        }

        [Fact]
        public void FeedMedicineAndSemenStocksAreAddedUsedAndValued()
        {
            long enterpriseID = merchant("Stock Farm").EnterpriseID;
            new FeedRecordList(enterpriseID).AddFeedRecord("F1", "Nuts", "Mill", "10", "Mill", "01/05/2025", "1", 2500);
            // The summary line joins the feed name, supplier and quantity with a unit, as "Nuts
            // Mill 10 t".
            Assert.Equal("Nuts Mill 10 t", new FeedRecordList(enterpriseID).ListFeedRecords().Tables[0].Rows.Cast<DataRow>().Single()["SummaryText"].ToString().Trim());

            MedicalList medicines = new MedicalList(enterpriseID);
            medicines.AddMedicalStock("M9", "Wormer", "Vet", "10", "mls", "01/01/2028", "01/05/2025", "Drench", "Wormer", 0, "14", "0", 50);
            long wormerID = medicines.GetMedicalStockID("M9");
            MedicalStock wormer = new MedicalStock(wormerID);
            wormer.LoadFromDatabase();
            // Using 4 of the 10 lowers the stored remaining quantity.
            wormer.DecrementQuantity(4);
            // 6 of the 10 bought for 50 are left
            Assert.Equal(6.0, Convert.ToDouble(medicines.ViewMedicalStock(wormerID)["QuantityRemaining"]));
            // The value is the cost per unit times what remains: 50 / 10 = 5, and 5 × 6 = 30.
            Assert.Equal(30.0, medicines.GetMedicalStockValue(DateTime.Today), 6);

            SireStock semen = new SireStock(enterpriseID, "UK", "1", "UK123", "HB1", "20", "", "01/05/2025", "", "Big Bull", "01/01/2028", 200);
            semen.AddToDatabase();
            // Of the 20 taken in, 2 are used, leaving 18; the list also gives the breed as text.
            semen.DecrementQuantity(2);
            DataRow sire = new SireStock().List(enterpriseID).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "Big Bull", "18", "Holstein Friesian" }, new[] { "Name", "QuantityRemaining", "BreedText" }.Select(c => sire[c].ToString().Trim()));
        }
    }
}
