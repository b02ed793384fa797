/*
 * Checks the data layer the library builds on: ID allocation, list lookups, writing and reloading
 * a herd, and transaction commit and rollback. It also covers plug-in lookups through a join,
 * stored procedures, and the error raised by a failing query. Herds and plug-ins are keyed on
 * fresh IDs from IDManager, and results are read through the library or by loading tables with
 * DataAccess and checking their columns. Writes go through StartTransaction and then
 * CommitTransaction or RollbackTransaction on one DataAccess before anything is read back.
 */
using System;
using System.Data;
using System.Linq;
using AnimalManager;
using DatabaseInteraction;
using IDManagement;
using UserManager;
using Xunit;

// Test classes run side by side; those that share the database stand in the collection "database", one at a time.
[assembly: CollectionBehavior(MaxParallelThreads = 4)]

namespace JaldeZo.Tests
{
    /// <summary>
    /// The data layer through the SQL Server stand-in (stubs/sqlserver, started by .ci/run), as the library uses it.
    /// </summary>
    [Collection("database")]
    public class DatabaseTests
    {
        /// <summary>
        /// The enterprise ID is a fresh one from IDManager, and no enterprise row is written for
        /// it. The herd is written inside a transaction, and its InternalHerdID is read after the
        /// commit.
        /// </summary>
        private static long newHerd(string pHerdNumber)
        {
            Herd herd = new Herd(pHerdNumber, "Sheep", new IDManager("EnterpriseID").CurrentID, "user", "pass", eGovRegType.APHIS);
            DataAccess da = new DataAccess();
            da.StartTransaction();
            herd.WriteHerdToDatabase(da, true, true);
            da.CommitTransaction();
            return herd.InternalHerdID;
        }

        [Fact]
        public void IDManagerHandsOutConsecutiveIDsAndKeepsTheLast()
        {
            // Each IDManager construction hands out the next ID. The database collection keeps the
            // other tests shown from drawing an AnimalID in between, so the second ID is exactly
            // one more than the first.
            long first = new IDManager("AnimalID").CurrentID;
            long second = new IDManager("AnimalID").CurrentID;
            Assert.Equal(first + 1, second);

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("AnimalID", "FreeIDTable");
            // FreeIDTable keeps the last ID handed out, read here from its first row.
            Assert.Equal(second, (long)da.ds.Tables[0].Rows[0]["AnimalID"]);
        }

        [Fact]
        public void ListManagerLooksUpANameByIDAndBack()
        {
            ListManager breeds = new ListManager("AnimalBreeds");
            int id = breeds.GetItemID("Limousin");
            Assert.Equal("Limousin", breeds.GetName(id.ToString()));
            // Each item also has an APHIS code, which is looked up both ways.
            Assert.Equal("LIM", breeds.GetAphisName(id.ToString()));
            Assert.Equal(id, breeds.GetItemIDFromAphis("LIM"));
            Assert.Contains("Holstein", breeds.GetNames().ToArray());
            // items a page adds: the first of an empty list is 1, the next follows the last
            ListManager pigs = new ListManager("PigBreeds");
            // Expects PigBreeds to be empty at the start, so the first AddItem returns 1 and the
            // next returns 2.
            Assert.Equal(new[] { 1, 2 }, new[] { "Large White", "Landrace" }.Select(n => pigs.AddItem(n, 0, 0)));
            Assert.Equal("Landrace", pigs.GetName("2"));
        }

        [Fact]
        public void HerdIsWrittenLoadedAndUpdated()
        {
            long herdID = newHerd("UK 123456");
            Herd herd = new Herd(herdID);
            herd.LoadFromDatabase();
            Assert.Equal("UK 123456", herd.MinistryHerdNumber);
            Assert.Equal((int)eAnimalType.Sheep, herd.HerdType);
            Assert.Equal("user", herd.GovUsername);

            // The apostrophe checks that a quote in the name is written and read back unchanged.
            herd.FriendlyName = "Hill flock's";
            herd.UpdateDatabase();
            Herd again = new Herd(herdID);
            again.LoadFromDatabase();
            Assert.Equal("Hill flock's", again.FriendlyName);
        }

        [Fact]
        public void TransactionCommitsOrRollsBackAsAWhole()
        {
            // Two fresh enterprise IDs keep the committed and rolled-back plug-ins from matching
            // any other rows.
            long kept = new IDManager("EnterpriseID").CurrentID;
            long rolledBack = new IDManager("EnterpriseID").CurrentID;

            DataAccess da = new DataAccess();
            da.StartTransaction();
            // Dates go in as strings. This one is made with ToShortDateString in the thread's
            // current culture, and the read below expects it stored as 1 February 2024.
            new UserPlugIn(kept, (int)ePlugIns.BeefManager, new DateTime(2024, 2, 1).ToShortDateString(), new DateTime(2025, 2, 1).ToShortDateString()).AddToDatabaseTransaction(da);
            da.CommitTransaction();

            da = new DataAccess();
            da.StartTransaction();
            new UserPlugIn(rolledBack, (int)ePlugIns.BeefManager, "01/02/2024", "01/02/2025").AddToDatabaseTransaction(da);
            // Rollback discards the insert, so no plug-in exists for the second ID.
            da.RollbackTransaction();

            Assert.True(UserPlugIn.CheckForPlugIn(kept, ePlugIns.BeefManager));
            Assert.False(UserPlugIn.CheckForPlugIn(rolledBack, ePlugIns.BeefManager));

            DataAccess read = new DataAccess();
            read.LoadDatabaseTable("EnterpriseID", kept, "UserPlugIns");
            Assert.Equal(new DateTime(2024, 2, 1), (DateTime)read.ds.Tables[0].Rows[0]["StartDate"]);
        }

        [Fact]
        public void PlugInOfAHerdIsThatOfItsEnterpriseAndNoOther()
        {
            long herdID = newHerd("UK 654321");
            Herd herd = new Herd(herdID);
            herd.LoadFromDatabase();
            DataAccess da = new DataAccess();
            da.StartTransaction();
            new UserPlugIn(herd.EnterpriseID, (int)ePlugIns.MultiHerdProfile, "01/01/2024", "01/01/2030").AddToDatabaseTransaction(da);
            da.CommitTransaction();

            long enterpriseID;
            // The plug-in is registered on the enterprise, not the herd. The check from the herd
            // ID succeeds and hands back that enterprise ID.
            Assert.True(UserPlugIn.CheckForPlugInFromHerdID(herdID, ePlugIns.MultiHerdProfile, out enterpriseID));
            Assert.Equal(herd.EnterpriseID, enterpriseID);
            // A plug-in the enterprise does not hold gives false.
            Assert.False(UserPlugIn.CheckForPlugInFromHerdID(herdID, ePlugIns.Cogent, out enterpriseID));

            DataAccess join = new DataAccess();
            // Herd and UserPlugIns are joined on EnterpriseID and filtered on the herd's ID, and
            // the one plug-in row is expected.
            join.LoadJoinDatabaseTable("EnterpriseID", "A.InternalHerdID", herdID, "Herd", "UserPlugIns", "");
            Assert.Single(join.ds.Tables[0].Rows);
            Assert.Equal((int)ePlugIns.MultiHerdProfile, (int)join.ds.Tables[0].Rows[0]["PlugInID"]);

            DataAccess delete = new DataAccess();
            // Deletes every UserPlugIns row with that EnterpriseID, after which the check gives
            // false.
            delete.ClearDatabaseTable("EnterpriseID", herd.EnterpriseID, "UserPlugIns");
            Assert.False(UserPlugIn.CheckForPlugIn(herd.EnterpriseID, ePlugIns.MultiHerdProfile));
        }

        [Fact]
        public void StoredProceduresTakeTheirParameters()
        {
            // A fresh herd ID with no herd row; the mobility records are keyed on it alone.
            long herdID = new IDManager("HerdID").CurrentID;
            DataAccess da = new DataAccess();
            da.SetFlockMobility(herdID, 7, 12, new DateTime(2024, 5, 3), 40, 1, 2, 0, 10, 20, 5, 3, 1, 1, "after rain");
            da.SetFlockMobility(herdID, 7, 12, new DateTime(2024, 8, 1), 38, 1, 2, 0, 30, 5, 1, 1, 1, 0, "dry");

            // The 1 May to 1 June range picks out only the 3 May record, not the one from 1
            // August.
            DataTable scores = da.LoadDateRangeScoreStoredProcedure(new DateTime(2024, 5, 1), new DateTime(2024, 6, 1), herdID, "empty", "GetHerdScoreRecords");
            Assert.Single(scores.Rows);
            Assert.Equal(40, (int)scores.Rows[0]["NoOfAnimals"]);
            Assert.Equal("after rain", scores.Rows[0]["Notes"]);
            Assert.Equal(new DateTime(2024, 5, 3), (DateTime)scores.Rows[0]["DoneDate"]);
        }

        [Fact]
        public void FailingStatementIsReportedThroughErrorLog()
        {
            DataAccess da = new DataAccess();
            // Any exception type passes, and its message is expected to name the failed query and
            // the table.
            Exception e = Assert.ThrowsAny<Exception>(() => da.LoadDatabaseTable("HerdID", 1, "NoSuchTable"));
            Assert.Contains("Failed on query", e.Message);
            Assert.Contains("NoSuchTable", e.Message);
        }
    }
}
