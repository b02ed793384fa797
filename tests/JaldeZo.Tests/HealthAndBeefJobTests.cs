using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using AnimalManager;
using DatabaseInteraction;
using EnterpriseManager;
using IDManagement;
using LifecycleManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// LifecycleManager's treatment, score, beef, yield and event-log jobs on data made through the library, in the
    /// British culture the pages run in.
    /// </summary>
    [Collection("database")]
    public class HealthAndBeefJobTests
    {
        private static readonly DateTime treated = new DateTime(2025, 11, 10);

        public HealthAndBeefJobTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        private static string day(DateTime pDate)
        {
            return pDate.ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// A dairy herd whose cows 701 and 702 were treated for mastitis from a stock of 20 tubes (milk withdrawal 84
        /// hours, meat 7 days, organic 14): 701 on 10 November 2025 with 3 tubes finishing on the 12th, 702 on the 15th
        /// with 1 tube, as an open case.
        /// </summary>
        private static long treatedHerd(out long pStockID, out Animal pFirst, out VetinaryTreatment pSecond)
        {
            Enterprise business = HerdStockTests.business("Dairy Vet Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            new MedicalStock(business.EnterpriseID, "B123", "Mastiguard", "VetCo", "20", "tubes", "01/01/2028", "01/11/2025",
                "Intramammary", "Antibiotic", 84, "7", "0", "14", 40).AddToDatabase();
            pStockID = MedicalStock.GetMedicalStockID(business.EnterpriseID, "B123");
            pFirst = LifecycleJobTests.cow(herdID, "701");
            new VetinaryTreatment(pFirst.InternalAnimalID, pStockID, day(treated), "vet", day(treated.AddDays(2)), "3", "left fore",
                "Mastitis", 1, 0).AddToDatabase();
            Animal second = LifecycleJobTests.cow(herdID, "702");
            pSecond = new VetinaryTreatment(second.InternalAnimalID, pStockID, day(treated.AddDays(5)), "vet", day(treated.AddDays(5)), "1", "",
                "Mastitis", 2, 0);
            pSecond.SetCase("Mastitis 702");
            pSecond.AddToDatabase();
            return herdID;
        }

        [Fact]
        public void ATreatmentSetsItsWithdrawalDatesFromTheMedicineAndDrawsOnTheStock()
        {
            long stockID;
            Animal cow;
            VetinaryTreatment second;
            treatedHerd(out stockID, out cow, out second);

            DataRow first = new VetinaryList().ListAnimalVetinaryEvents(cow.InternalAnimalID).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(treated.AddDays(2).AddHours(84), first["DateWithdrawalMilk"]);
            Assert.Equal(treated.AddDays(9), first["DateWithdrawalMeat"]);
            Assert.Equal(treated.AddDays(16), first["DateWithdrawalOrganic"]);
            Assert.Equal("B123", first["BatchNumber"].ToString());
            MedicalStock stock = new MedicalStock(stockID);
            stock.LoadFromDatabase();
            Assert.Equal(16, stock.QuantityRemaining);

            // in withdrawal on the 14th, clear after the 19th
            DateTime milk, meat;
            Assert.False(VetinaryTreatment.CheckAnyWithdrawal(cow.InternalAnimalID, treated.AddDays(4), out milk, out meat));
            Assert.Equal(treated.AddDays(9), meat);
            Assert.True(VetinaryTreatment.CheckAnyWithdrawal(cow.InternalAnimalID, treated.AddDays(10), out milk, out meat));

            // the medicine's cost goes to the animal only with the BeefCostings plug-in, which this business has not taken
            DataAccess costs = new DataAccess();
            costs.LoadDatabaseTable("AllocationEntityID", cow.InternalAnimalID, "AllocatedCost");
            Assert.Empty(costs.ds.Tables[0].Rows);

            // closing the case
            Assert.Equal("1", new VetinaryList().ViewVetinaryEvent(second.VetinaryEventID)["CaseOpen"].ToString());
            second.SetCaseStatus(true);
            Assert.Equal("0", new VetinaryList().ViewVetinaryEvent(second.VetinaryEventID)["CaseOpen"].ToString());
        }

        [Fact]
        public void TheHerdsTreatmentListsCountEachCaseOfAnIllness()
        {
            long stockID;
            Animal cow;
            VetinaryTreatment second;
            long herdID = treatedHerd(out stockID, out cow, out second);

            Assert.Equal(2, new VetinaryList().ListAllHerdVetinaryEvents(herdID).Tables[0].Rows.Count);
            int cases;
            DataView mastitis = new VetinaryList().ListHerdTreatmentEvents(herdID, treated.AddDays(-1), treated.AddDays(30), "Mastitis", 10, out cases);
            Assert.Equal(2, mastitis.Count);
            Assert.Equal(2, cases);
            DataRow illness = new VetinaryList().BuildIllnessOccuranceTable(herdID, treated.AddDays(-1), treated.AddDays(30)).Rows.Cast<DataRow>().Single();
            Assert.Equal("MASTITIS", illness["HealthCode"]);
            Assert.Equal(2, Convert.ToInt32(illness["Occurances"]));
            Assert.Empty(new VetinaryList().BuildIllnessOccuranceTable(herdID, treated.AddDays(30), treated.AddDays(60)).Rows);
        }
    }
}
