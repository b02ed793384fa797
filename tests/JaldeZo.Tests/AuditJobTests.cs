/*
 * Drives a herd audit from start to finish. It builds a business, a herd and an auditor through
 * helpers in the other test classes, then lists the dairy walk-through items. It stores one score
 * per item, each in its own committed transaction, and reads the results back by date range. The
 * results come as one row per day, with a column for each item group and a FarmFactor column, and
 * the expected numbers trace the weighting and averaging through those rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using AuditManager;
using DatabaseInteraction;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// AuditManager's herd audit: the items of the dairy walk-through, the scores given, and the results by group.
    /// </summary>
    [Collection("database")]
    public class AuditJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the en-GB culture is set on the running
        /// thread before every test. The Date column is then compared as day-first text such as
        /// "01/05/2025".
        /// </summary>
        public AuditJobTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        [Fact]
        public void AnAuditsScoresAreKeptAndAveragedByGroupIntoTheFarmFactor()
        {
            EnterpriseManager.Enterprise business = HerdStockTests.business("Audit Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            long auditorID = UserJobTests.user("auditor" + herdID, business.EnterpriseID, (int)UserManager.eRoles.RegisteredUser).InternalUserID;
            // The items come back in AuditItemID order 1 to 3, and those IDs are what the scores
            // below pass as the item.
            DataTable items = new AuditCollection(herdID, eAuditEntityType.Herd).ListCurrentItems(eAuditType.DairyWalkThrough, auditorID);
            Assert.Equal(new[] { "Cubicle comfort|Housing|Lying time, bedding and cubicle size", "Water troughs|Housing|", "Feed face|Nutrition|" },
                items.Rows.Cast<DataRow>().OrderBy(r => (long)r["AuditItemID"]).Select(r => r["DescriptionText"] + "|" + r["GroupText"] + "|" + r["HelpText"]));
            DateTime walked = new DateTime(2025, 5, 1);
            // Item 1 (Cubicle comfort) scores 4 and item 2 (Water troughs) scores 2, both under
            // Housing; item 3 (Feed face) scores 5 under Nutrition.
            foreach (var score in new[] { Tuple.Create(1L, 4.0), Tuple.Create(2L, 2.0), Tuple.Create(3L, 5.0) })
            {
                AuditEvent audit = new AuditEvent(eAuditType.DairyWalkThrough, eAuditEntityType.Herd, walked, herdID, score.Item1);
                audit.SetScore(score.Item2, auditorID);
                DataAccess da = new DataAccess();
                da.StartTransaction();
                audit.AddToDatabaseTransaction(da);
                da.CommitTransaction();
            }
            // An event built with the same type, entity, date, herd and item finds the stored
            // score, so Exists is true.
            Assert.True(new AuditEvent(eAuditType.DairyWalkThrough, eAuditEntityType.Herd, walked, herdID, 1).Exists);
            // each group's weighted mean: housing (4 + 2) / 2, nutrition 5 at a weighting of 2; the farm factor their mean
            DataRow result = new AuditCollection(herdID, eAuditEntityType.Herd).BuildAuditResultTable(walked, walked.AddDays(1), eAuditType.DairyWalkThrough, auditorID)
                .Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "01/05/2025", 3.0, 10.0, 6.5 }, new[] { "Date", "Housing", "Nutrition", "FarmFactor" }.Select(c => result[c]));
            // The range starting the next day holds no events yet, so it gives no rows.
            Assert.Empty(new AuditCollection(herdID, eAuditEntityType.Herd).BuildAuditResultTable(walked.AddDays(1), walked.AddDays(2), eAuditType.DairyWalkThrough, auditorID).Rows);

            // the chart's columns: a group's scores of a day averaged, each day on its own row
            foreach (var score in new[] { Tuple.Create(1L, 6.0, 1), Tuple.Create(2L, 2.0, 1), Tuple.Create(1L, 8.0, 2) })
            {
                // Day offset 1 gets items 1 and 2 at 6 and 2, and offset 2 gets item 1 at 8. No
                // Nutrition item is scored on either day.
                AuditEvent audit = new AuditEvent(eAuditType.DairyWalkThrough, eAuditEntityType.Herd, walked.AddDays(score.Item3), herdID, score.Item1);
                audit.SetScore(score.Item2, auditorID);
                DataAccess da = new DataAccess();
                da.StartTransaction();
                audit.AddToDatabaseTransaction(da);
                da.CommitTransaction();
            }
            // On 2 May, Housing is (6 + 2) / 2 = 4, and with no Nutrition score FarmFactor is that
            // same 4. On 3 May both are 8. The doubles join into the string as "4" and "8", and
            // the trailing true asks for the per-day rows the chart reads.
            Assert.Equal(new[] { "02/05/2025 4 4", "03/05/2025 8 8" }, new AuditCollection(herdID, eAuditEntityType.Herd)
                .BuildAuditResultTable(walked.AddDays(1), walked.AddDays(2), eAuditType.DairyWalkThrough, auditorID, true).Rows.Cast<DataRow>()
                .Select(r => r["Date"] + " " + r["Housing"] + " " + r["FarmFactor"]));
        }
    }
}
