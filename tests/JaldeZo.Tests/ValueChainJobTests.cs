/*
 * Walks one processing lot through the database and reads each write back through the listing
 * methods. It stores a lot, a supplier's batch of animals, two stage-1 goods, a cut plan, and a
 * stage-2 good linked to one stage-1 good as its input. The steps must run in this order: the
 * batch, goods and plan all take the lot's InternalLotID, and the mapper takes the ItemNo each
 * good holds after AddToDatabase. The "database" collection stops xUnit from running this class in
 * parallel with the other classes in that collection.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using ProductManagement;
using ProductionProcessManagement;
using ValueChainManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// ValueChainManager's processing lots: the batch of animals a farmer supplies, and the finished goods cut from it.
    /// </summary>
    [Collection("database")]
    public class ValueChainJobTests
    {
        public ValueChainJobTests()
        {
            // The culture is set for every test so that values turned into text, as in the asserts
            // below, read the same on any machine.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        [Fact]
        public void ALotCarriesItsSuppliersBatchAndItsPlannedAndActualGoods()
        {
            long processorID = HerdStockTests.business("Grass Beef Processor").EnterpriseID;
            long farmerID = HerdStockTests.business("Grass Beef Farm").EnterpriseID;
            Lot lot = new Lot(1, processorID, new DateTime(2025, 9, 30), eLotType.GrassBeef);
            lot.AddToDatabase();
            // The batch holds 10 animals at an average weight of 320 and comes from the farm, so
            // it is listed against both enterprises.
            new ItemBatch(lot.InternalLotID, 10, 320, new DateTime(2025, 9, 1), farmerID).AddToDatabase();
            // Single() fails if the processor has any other lot with a batch listed.
            DataRow listed = new Lot().ListLotsWithItemBatch(processorID).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "10", "320", "Grass Beef Farm" }, new[] { "ExpectedNumber", "ExpectedAveWeight", "SupplierText" }.Select(c => listed[c].ToString()));
            Assert.Equal(lot.InternalLotID, new Lot().ListSupplierLotsWithItemBatch(farmerID).Rows.Cast<DataRow>().Single()["InternalLotID"]);
            // planned, before its animals arrive: none listed
            Assert.Empty(lot.ListLotAnimals().Rows);
            // the goods planned for the lot, as the planning page fills them
            FinishedGood planned = new FinishedGood(lot.InternalLotID, 1, new DateTime(2025, 9, 10));
            planned.ProcessorEnterpriseID = processorID;
            planned.DeliveryEnterpriseID = processorID;
            planned.Name = "Striploin";
            planned.Weight = 120;
            planned.AddToDatabase();
            FinishedGood second = new FinishedGood(lot.InternalLotID, 1, new DateTime(2025, 9, 12));
            second.ProcessorEnterpriseID = processorID;
            second.DeliveryEnterpriseID = processorID;
            second.Name = "Mince";
            second.Weight = 900;
            second.AddToDatabase();
            // ItemNo is expected to be 1, then 2, in the order the goods were added. Name is
            // trimmed before it is compared.
            Assert.Equal(new[] { "1 Striploin 120", "2 Mince 900" },
                new FinishedGood(lot.InternalLotID).ListFinishedGoods(true).Rows.Cast<DataRow>().Select(r => r["ItemNo"] + " " + r["Name"].ToString().Trim() + " " + r["Weight"]));
            CutPlan plan = new CutPlan(lot.InternalLotID, "Steaks", processorID);
            plan.Write();
            // The plan found from the lot ID must map back to the same lot.
            Assert.Equal(lot.InternalLotID, CutPlan.GetLotID(CutPlan.CheckGetPlanID(lot.InternalLotID)));
            Assert.Equal("Steaks", new CutPlan(processorID).ListPlans().Rows.Cast<DataRow>().Single()["Name"].ToString().Trim());
            // the striploin is cut on into a stage-2 good of the lot
            FinishedGood steaks = new FinishedGood(lot.InternalLotID, 2, new DateTime(2025, 9, 14));
            steaks.ProcessorEnterpriseID = processorID;
            steaks.DeliveryEnterpriseID = processorID;
            steaks.Name = "Sirloin steaks";
            steaks.AddToDatabase();
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.StartTransaction();
            // The arguments are the input (lot, stage 1, striploin) followed by the output (lot,
            // stage 2, steaks). The test's own transaction is committed before anything is read
            // back.
            new FinishedGoodMapper(lot.InternalLotID, 1, planned.ItemNo, lot.InternalLotID, 2, steaks.ItemNo).AddToDatabaseTransaction(da);
            da.CommitTransaction();
            // Starting from the output good alone, ListInputs must return the striploin.
            Assert.Equal("Striploin", new FinishedGoodMapper(lot.InternalLotID, 2, steaks.ItemNo).ListInputs().Rows.Cast<DataRow>().Single()["Name"].ToString().Trim());
            // Given the full input and output pair, ListOutputs must return the steaks.
            Assert.Equal("Sirloin steaks", new FinishedGoodMapper(lot.InternalLotID, 1, planned.ItemNo, lot.InternalLotID, 2, steaks.ItemNo).ListOutputs()
                .Rows.Cast<DataRow>().Single()["Name"].ToString().Trim());
        }
    }
}
