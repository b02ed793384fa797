/*
 * Integration tests that drive the government registration code against local stub services. Each
 * test seeds the database through the business classes and writes a JSON data file to a temporary
 * path. It then starts the matching stub script on a fixed port, runs the code under test and
 * asserts on the queued writes, replies, error texts and documents it returns. The APHIS cattle
 * tests share herd, cow and calving builders and read results back through the AphisWrite queue;
 * the BCMS test uses the GovWrite queue; the sheep tests share sheepMove, startDard and sheepEid.
 * Every stub process is killed in a finally block, so a failed assertion never leaves its port
 * held for a later test.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using AnimalManager;
using DatabaseInteraction;
using ExternalInterfaceManager;
using LifecycleManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// ExternalInterfaceManager's government registrations: the APHIS web services (stubs/aphis) for NI herds, BCMS's
    /// CTS web service and agent (stubs/bcms) for GB herds, DARD's sheep services (stubs/dard-sheep).
    /// </summary>
    [Collection("database")]
    public class GovernmentJobTests
    {
        /// <summary>
        /// One generator shared by all tests. Herd, holding and flock numbers are drawn from it so
        /// that each test's records carry numbers that differ from run to run in the shared
        /// database.
        /// </summary>
        private static readonly Random numbers = new Random();

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. The custom
        /// format "dd/MM/yyyy" takes its "/" from the current culture, and en-GB writes it as a
        /// slash. That keeps the date strings built in these tests in the same form as the ones the
        /// assertions expect, and makes "01/03/2025" read as 1 March.
        /// </summary>
        public GovernmentJobTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>A business with its farm's details, as the sign-up records them (the government write lists join them)</summary>
        private static EnterpriseManager.FarmEnterprise farm(string pName)
        {
            // The values are passed positionally as the sign-up stores them; the business's
            // EnterpriseID is what ties the new farm to the named business.
            return new EnterpriseManager.FarmEnterprise(HerdStockTests.business(pName).EnterpriseID, "", "", "", "", "", "", "", "", "2025", "0",
                "0", "0", "0", "", "", "40", "0", false);
        }

        /// <summary>A farm with an NI herd registered for the APHIS web services under its customer number (without one, the
        /// keeper's portal account u, p reaches the legacy APHIS site).</summary>
        private static long aphisHerd(string pHerdNo, string pCustomer)
        {
            // The herd is added with the keeper's portal account u, p, which matches the portal
            // fields that aphisFarm writes into the APHIS stub data.
            long herdID = farm("Glen Farm").AddHerd(pHerdNo, "Dairy", false, "4", "u", "p", eGovRegType.APHIS, false, "");
            // The herd is reloaded before ClientRefNo is set, so UpdateDatabase writes back the
            // values AddHerd stored rather than defaults.
            Herd herd = new Herd(herdID);
            herd.LoadFromDatabase();
            // An empty customer becomes null rather than "", so the herd has no customer number at
            // all. The legacy-site test relies on this when it passes "".
            herd.ClientRefNo = pCustomer == "" ? null : pCustomer;
            herd.UpdateDatabase();
            return herdID;
        }

        /// <summary>Starts stubs/aphis with the herds given (JSON objects) and the agent the code logs in as.</summary>
        private static Process startAphis(string pAgent, params string[] pHerds)
        {
            // Each call writes a fresh temporary file, so the stub only ever sees the herds this
            // test passed in.
            string data = Path.GetTempFileName();
            File.WriteAllText(data, "{\"herds\": [" + string.Join(", ", pHerds) + "]}");
            // The agent is the login the stub accepts.
            // AphisRefusesAnotherAgentAndADeathWithoutItsDisposal passes ANOTHER_AGENT to get
            // "Cant Authenticate", then YOUR_GATEWAY_ID to get through. Every APHIS test uses port
            // 18085, so only one APHIS stub can run at a time.
            return Programs.StartStandIn("aphis/aphis.py", "--port 18085 --tls-port 18443 --agent " + pAgent + " --password YOUR_PASSWORD --data \"" + data + "\"");
        }

        /// <summary>
        /// pCustomer is spliced in unquoted as a JSON number, so callers pass digits such as
        /// "4401". pTags and pAnimals are comma-separated JSON fragments placed inside arrays, and
        /// an empty string gives an empty array.
        /// </summary>
        private static string aphisFarm(string pHerdNo, string pCustomer, string pTags, string pAnimals)
        {
            return "{\"herdNo\": \"" + pHerdNo + "\", \"customer\": " + pCustomer + ", \"type\": \"Farm\", \"forename\": \"Sam\", \"surname\": \"Glen\", " +
                "\"addressLine1\": \"3 Hill\", \"addressLine2\": \"\", \"addressLine3\": \"Enniskillen\", \"addressLine4\": \"\", \"postcode\": \"BT74 1AA\", " +
                "\"portal\": \"u\", \"portalPassword\": \"p\", \"tags\": [" + pTags + "], \"animals\": [" + pAnimals + "]}";
        }

        /// <summary>
        /// pBorn serves as both the date of birth and the date in. "FQ" is the FQAS value that
        /// AphisHerdIsDownloadedQueriedAndReconciled reads back through GetCurrentStatus.
        /// </summary>
        private static string aphisCow(string pTag, string pBorn)
        {
            return "{\"animalNo\": \"" + pTag + "\", \"DOB\": \"" + pBorn + "\", \"sex\": \"F\", \"breed\": \"HOL\", \"colour\": \"BW\", " +
                "\"damNo\": \"\", \"inDate\": \"" + pBorn + "\", \"FQAS\": \"FQ\"}";
        }

        /// <summary>
        /// Authenticate is called once here; callers check the outcome only through the results of
        /// the calls they make afterwards.
        /// </summary>
        private static APHIS_WS login(long pHerdID)
        {
            APHIS_WS ws = new APHIS_WS(pHerdID);
            ws.Authenticate();
            return ws;
        }

        /// <summary>The abattoir APHIS holds as a facility</summary>
        private const string abattoir = "{\"herdNo\": \"A04999\", \"customer\": 9, \"type\": \"Abattoir\", \"forename\": \"\", \"surname\": \"Dungannon Meats\", " +
            "\"addressLine1\": \"Quarry Road\", \"addressLine2\": \"\", \"addressLine3\": \"Dungannon\", \"addressLine4\": \"\", \"postcode\": \"BT70 1AA\", \"tags\": []}";

        /// <summary>
        /// The cow is saved at once with a 1 January 2019 birth and entry, so she is on the farm's
        /// records before any calving, death or move refers to her.
        /// </summary>
        private static Animal farmCow(long pHerdID, string pTag)
        {
            Animal cow = new Animal("", pTag, (int)eAnimalSex.Female, 2, 1, pHerdID, new DateTime(2019, 1, 1), new DateTime(2019, 1, 1), "");
            cow.AddToDatabase();
            return cow;
        }

        /// <summary>A calving recorded, as the calving page records it, for APHIS (or for BCMS)</summary>
        private static void calving(Animal pCow, string pCalf, string pBorn, bool pForBcms = false)
        {
            // The calf's number is added to the herd's free tag list before the birth is recorded,
            // so the calving uses a tag the farm already holds.
            new TagList(pCow.InternalHerdID).AddFreeTagList(new ArrayList { pCalf }, true);
            BreedingEvent calving = new BreedingEvent(eBreedingEventType.Birth);
            // pForBcms sets one positional flag and its negation clears another, so with the
            // default false the calving takes the APHIS form and with true the BCMS form.
            calving.AddBirthEvent(pCow.InternalAnimalID, pCalf, "Female", "Black and White", "Holstein", pBorn, "Left", "", "herdsman", "NoAssistance",
                "Yes", "Yes", "", "Big Bull", "", "Straw", true, false, !pForBcms, false, false, "", "N", 0, "", "", 0, pForBcms, "");
            calving.AddToDatabase();
        }

        /// <summary>The herd's queued writes of a type that are (or are not) written, by tag: written and reply.</summary>
        private static string[] writes(long pHerdID, eAphisUpdateType pType, bool pWritten)
        {
            // Rows become "tag reply" strings, trimmed and sorted, so assertions do not depend on
            // row order. For example, a calf "UK 9 312345 00012" registered under confirmation
            // B000001 gives "UK 9 312345 00012 B000001".
            return new AphisWrite(0, pHerdID).ListMyWrites(pWritten, pType).Rows.Cast<DataRow>()
                .Select(r => r["NationalID"].ToString().Trim() + " " + r["AphisReply"].ToString().Trim()).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void CalvesDeathsAndStillBirthsQueuedForAphisAreRegisteredByTheBatchRun()
        {
            // Next's upper bound is exclusive, so herd numbers run from 300000 to 399998 and
            // always have six digits.
            string herdNo = numbers.Next(300000, 399999).ToString();
            long herdID = aphisHerd(herdNo, "4401");
            // With herdNo 312345, dam is "UK 9 312345 00001" and tag is the prefix "UK 9 312345
            // 000", so tag + "12" is "UK 9 312345 00012". stranger is a cow the farm holds but the
            // APHIS data below does not.
            string dam = "UK 9 " + herdNo + " 00001", stranger = "UK 9 " + herdNo + " 00002", dam2 = "UK 9 " + herdNo + " 00003", tag = "UK 9 " + herdNo + " 000";
            Animal cow = farmCow(herdID, dam), other = farmCow(herdID, stranger), cow2 = farmCow(herdID, dam2);
            string born = DateTime.Today.AddDays(-3).ToString("dd/MM/yyyy");
            calving(cow, tag + "12", born);
            calving(other, tag + "13", born);
            // APHIS is given both calves' numbers as tags but holds only dam and dam2 as animals,
            // so only the calf of dam can have a dam APHIS recognises.
            using (Process aphis = startAphis("YOUR_GATEWAY_ID", aphisFarm(herdNo, "4401", "\"" + tag + "12\", \"" + tag + "13\"", aphisCow(dam, "01/01/2019") + ", " + aphisCow(dam2, "01/01/2019"))))
            {
                try
                {
                    // the calf of the cow APHIS holds is registered under its confirmation, the other cow is not APHIS's
                    new AphisWrite(0, herdID).RegisterEntries(eAphisUpdateType.Birth, herdID);
                    // B000001 is the first confirmation the stub issues, because this is the first
                    // write sent to the fresh process.
                    Assert.Equal(new[] { tag + "12 B000001" }, writes(herdID, eAphisUpdateType.Birth, true));
                    Assert.Equal(new[] { tag + "13 Dam number entered is invalid" }, writes(herdID, eAphisUpdateType.Birth, false));
                    APHIS_WS ws = login(herdID);
                    // CheckNumber answers 1 for the calf just registered and 0 for the calf APHIS
                    // refused, as the two assertions show.
                    Assert.Equal(1, ws.CheckNumber(tag + "12"));
                    Assert.Equal(dam, ws.GetDamID(tag + "12"));
                    Assert.Equal(0, ws.CheckNumber(tag + "13"));

                    // the cow's death, and a still-birth of each other cow
                    DataAccess da = new DataAccess();
                    // Move takes the open DataAccess, so the death is only stored once
                    // CommitTransaction runs.
                    da.StartTransaction();
                    new Animal(cow.InternalAnimalID).Move(eDisposalType.Death, "1", DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"), da, true, 0, false);
                    da.CommitTransaction();
                    // A still-birth is recorded as an abortion event with the text "born dead",
                    // once for stranger, whom APHIS does not hold, and once for cow2, whom it
                    // does.
                    foreach (Animal mother in new[] { other, cow2 })
                    {
                        BreedingEvent abortion = new BreedingEvent(eBreedingEventType.Abortion);
                        abortion.AddAbortionEvent(mother.InternalAnimalID, born, "born dead", "herdsman", true);
                        abortion.AddToDatabase();
                    }
                    // Deaths are registered before still-births; each RegisterEntries call sends
                    // only the queued writes of its own type.
                    new AphisWrite(0, herdID).RegisterEntries(eAphisUpdateType.Death, herdID);
                    new AphisWrite(0, herdID).RegisterEntries(eAphisUpdateType.StillBorn, herdID);
                    Assert.Equal(new[] { dam + " Success" }, writes(herdID, eAphisUpdateType.Death, true));
                    // After the death is written, CheckNumber on the dam answers 2, where a live
                    // registered animal answered 1.
                    Assert.Equal(2, ws.CheckNumber(dam));
                    // (the batch's last answer stands as the reply of each still-birth)
                    Assert.Equal(new[] { dam2 + " Success" }, writes(herdID, eAphisUpdateType.StillBorn, true));
                    // Only the tag prefix of stranger's single unwritten row is compared, so the
                    // assertion does not depend on the reply text after it.
                    Assert.Equal(stranger, writes(herdID, eAphisUpdateType.StillBorn, false).Single().Substring(0, stranger.Length));
                }
                finally
                {
                    aphis.Kill();
                }
            }
        }

        [Fact]
        public void LegacyAphisSiteTakesTheQueuedCalfDeathAndStillBirthAndListsTheMoves()
        {
            string herdNo = numbers.Next(300000, 399999).ToString();
            // The empty customer leaves the herd without a ClientRefNo, so the batch run goes
            // through the keeper's portal account instead of the web services.
            long herdID = aphisHerd(herdNo, "");
            string dam = "UK 9 " + herdNo + " 00001", dam2 = "UK 9 " + herdNo + " 00002", calf = "UK 9 " + herdNo + " 00012";
            Animal cow = farmCow(herdID, dam), cow2 = farmCow(herdID, dam2);
            string born = DateTime.Today.AddDays(-3).ToString("dd/MM/yyyy");
            calving(cow, calf, born);
            DataAccess da = new DataAccess();
            da.StartTransaction();
            // cow2's death is committed before the stub starts, so it is already queued when the
            // batch run begins.
            new Animal(cow2.InternalAnimalID).Move(eDisposalType.Death, "1", DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"), da, true, 0, false);
            da.CommitTransaction();
            BreedingEvent abortion = new BreedingEvent(eBreedingEventType.Abortion);
            abortion.AddAbortionEvent(cow.InternalAnimalID, born, "born dead", "herdsman", true);
            abortion.AddToDatabase();
            // The stub's customer 4405 plays no part for this herd, since the herd itself has no
            // customer number. The abattoir facility is included for the NotifyMovement call
            // further down.
            using (Process aphis = startAphis("YOUR_GATEWAY_ID", aphisFarm(herdNo, "4405", "\"" + calf + "\"", aphisCow(dam, "01/01/2019") + ", " + aphisCow(dam2, "01/01/2019")),
                abattoir))
            {
                try
                {
                    // the batch run posts each to the site's forms with the keeper's portal account (the herd has no customer number)
                    foreach (eAphisUpdateType type in new[] { eAphisUpdateType.Birth, eAphisUpdateType.Death, eAphisUpdateType.StillBorn })
                        new AphisWrite(0, herdID).RegisterEntries(type, herdID);
                    // Concat keeps each sorted list in turn, so the expected array follows the
                    // order of the three RegisterEntries calls.
                    Assert.Equal(new[] { calf + " B000001", dam2 + " D000002", dam + " S000003" },
                        writes(herdID, eAphisUpdateType.Birth, true).Concat(writes(herdID, eAphisUpdateType.Death, true)).Concat(writes(herdID, eAphisUpdateType.StillBorn, true)));

                    APHIS site = new APHIS(herdNo);
                    // The site is logged in with the same portal account u, p that aphisHerd
                    // stored and aphisFarm gave the stub.
                    site.Authenticate("u", "p");
                    // As in the web-service test, an animal whose death was registered answers 2,
                    // and a number APHIS has never seen, 00099, answers 0.
                    Assert.Equal(2, site.CheckNumber(dam2));
                    Assert.Equal(0, site.CheckNumber("UK 9 " + herdNo + " 00099"));
                    // The second argument picks moves in (true) or out (false) over the last five
                    // days. The calf's birth is the only move in, dated with the same "dd/MM/yyyy"
                    // string used to record it.
                    DataRow moved = site.GetMovements(herdNo, true, DateTime.Today.AddDays(-5), DateTime.Today, true, false).Rows.Cast<DataRow>().Single();
                    Assert.Equal(new[] { calf, born, "B000001" }, new[] { moved["NationalID"], moved["MoveDate"], moved["MoveDocument"] });
                    // The death of dam2 shows as a move out whose FromTo is "DEAD".
                    Assert.Equal("DEAD", site.GetMovements(herdNo, false, DateTime.Today.AddDays(-5), DateTime.Today, true, false).Rows[0]["FromTo"]);

                    // the cow to the abattoir, and its MC2 from the site's print page (the stand-in's HTTPS certificate trusted); then
                    // a cow that has left is refused
                    bool done;
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
                    try
                    {
                        // The abattoir's number is given without its leading letter ("04999" for
                        // A04999). Animals are passed as a string with each tag preceded by "|".
                        string mc2 = site.NotifyMovement("04999", "1", "|" + dam, DateTime.Today.ToString("dd/MM/yyyy"), "A", out done);
                        Assert.True(done);
                        Assert.Contains("From herd " + herdNo + " to A04999", mc2);
                        Assert.Contains(dam, mc2);
                        // The same cow moved a second time is refused with an exception, not with
                        // done set to false.
                        Assert.ThrowsAny<Exception>(() => site.NotifyMovement("04999", "1", "|" + dam, DateTime.Today.ToString("dd/MM/yyyy"), "A", out done));
                    }
                    finally
                    {
                        // ServicePointManager settings are process-wide, so the callback is
                        // cleared in finally even when an assertion fails. That keeps it from
                        // reaching later tests.
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
                    }

                    // a wrong portal password is not let in
                    APHIS stranger = new APHIS(herdNo);
                    // A wrong password does not throw; the failure shows only in IsAuthenticated.
                    stranger.Authenticate("u", "wrong");
                    Assert.False(stranger.IsAuthenticated);
                }
                finally
                {
                    aphis.Kill();
                }
            }
        }

        [Fact]
        public void AphisRefusesAnotherAgentAndADeathWithoutItsDisposal()
        {
            string herdNo = numbers.Next(300000, 399999).ToString();
            long herdID = aphisHerd(herdNo, "4401");
            string dam = "UK 9 " + herdNo + " 00001";
            Animal cow = farmCow(herdID, dam);
            DataAccess da = new DataAccess();
            da.StartTransaction();
            // The death is moved with an empty second argument, where the other APHIS tests pass
            // "1".
            cow.Move(eDisposalType.Death, "", DateTime.Today.ToString("dd/MM/yyyy"), da, true, 0, false);
            da.CommitTransaction();
            // The stub here only accepts ANOTHER_AGENT, so the code's own login is refused and the
            // write stays unwritten with "Cant Authenticate" as its reply.
            using (Process aphis = startAphis("ANOTHER_AGENT", aphisFarm(herdNo, "4401", "", aphisCow(dam, "01/01/2019"))))
            {
                try
                {
                    new AphisWrite(0, herdID).RegisterEntries(eAphisUpdateType.Death, herdID);
                    Assert.Equal(new[] { dam + " Cant Authenticate" }, writes(herdID, eAphisUpdateType.Death, false));
                }
                finally
                {
                    aphis.Kill();
                }
            }
            // The first stub is killed before this one starts, so port 18085 is free again for the
            // same herd's data under the accepted agent.
            using (Process aphis = startAphis("YOUR_GATEWAY_ID", aphisFarm(herdNo, "4401", "", aphisCow(dam, "01/01/2019"))))
            {
                try
                {
                    new AphisWrite(0, herdID).RegisterEntries(eAphisUpdateType.Death, herdID);
                    // (not sent: the batch's "Success" stands as its reply)
                    Assert.Equal(new[] { dam + " Success" }, writes(herdID, eAphisUpdateType.Death, false));
                }
                finally
                {
                    aphis.Kill();
                }
            }
        }

        [Fact]
        public void MovementNotifiedToAphisPrintsTheMc2AndTheBuyerConfirmsIt()
        {
            // The seller's numbers run from 300000 to 349998 and the buyer's from 350000 to
            // 399998, so the two herds never share a number.
            string seller = numbers.Next(300000, 349999).ToString(), buyer = numbers.Next(350000, 399999).ToString(), today = DateTime.Today.ToString("dd/MM/yyyy");
            long sellerID = aphisHerd(seller, "4401"), buyerID = aphisHerd(buyer, "4402");
            string[] cows = { "UK 9 " + seller + " 00001", "UK 9 " + seller + " 00002" };
            foreach (string c in cows)
                farmCow(sellerID, c);
            // The directory and logo are in place before any MC2 is printed. File.Copy with
            // overwrite true lets a rerun replace the copy an earlier run left.
            Directory.CreateDirectory("C:\\pdf");
            File.Copy(Path.Combine(Programs.Root, "images", "pdfLogo.jpg"), "C:\\pdf\\pdfLogo.jpg", true);
            using (Process aphis = startAphis("YOUR_GATEWAY_ID", aphisFarm(seller, "4401", "", string.Join(", ", cows.Select(c => aphisCow(c, "01/01/2019")))),
                aphisFarm(buyer, "4402", "", ""), abattoir))
            {
                try
                {
                    APHIS_WS sellerWs = login(sellerID), buyerWs = login(buyerID);
                    bool done;
                    // Two cows go to the buyer's herd in one notification, with count 2, tags each
                    // preceded by "|" and type "F".
                    string mc2 = sellerWs.NotifyMovement(buyer, 2, "|" + cows[0] + "|" + cows[1], today, "F", false, out done);
                    // ErrorMessage is the assertion's message, so a failed notification reports
                    // the service's own reason.
                    Assert.True(done, sellerWs.ErrorMessage);
                    string page = AnimalJobTests.PageText(mc2, 1);
                    Assert.Contains(cows[1], page);
                    Assert.Contains("To Premises of:" + buyer, page);

                    // the buyer sees the cows come in under the movement document and confirms them, once
                    DataRow[] moves = buyerWs.GetMovements(true, DateTime.Today.AddDays(-1), DateTime.Today, true).Rows.Cast<DataRow>().ToArray();
                    Assert.Equal(new[] { cows[0], cows[1] }, moves.Select(r => r["NationalID"].ToString()).OrderBy(t => t));
                    Assert.Equal("HerdNo: " + seller, moves[0]["FromTo"]);
                    ArrayList animals = new ArrayList { cows[0], cows[1] };
                    // Both cows are confirmed under the movement document of the first row. The
                    // second identical call returns false with "already confirmed", so a document
                    // can be confirmed once only.
                    Assert.True(buyerWs.BuyerConfirmation(animals, moves[0]["MoveDocument"].ToString(), "", seller, today), buyerWs.ErrorMessage);
                    Assert.False(buyerWs.BuyerConfirmation(animals, moves[0]["MoveDocument"].ToString(), "", seller, today));
                    Assert.Contains("already confirmed", buyerWs.ErrorMessage);
                    // After confirmation the cow's move history holds a single move, and its
                    // ToHerd is the buyer.
                    Assert.Equal(buyer, buyerWs.GetAnimalMoves(cows[0]).Rows.Cast<DataRow>().Single()["ToHerd"]);

                    // the buyer, who has the cow on its records, sends her to the abattoir (its address on that MC2); the seller
                    // sees both cows gone to the buyer, and a cow that has left is refused
                    farmCow(buyerID, cows[0]);
                    mc2 = buyerWs.NotifyMovement("04999", 1, "|" + cows[0], today, "A", false, out done);
                    Assert.True(done, buyerWs.ErrorMessage);
                    Assert.Contains("Dungannon Meats", AnimalJobTests.PageText(mc2, 1));
                    // The abattoir appears in the buyer's moves out as its herd number and name,
                    // "A04999, Dungannon Meats", taken from the facility record in the stub data.
                    Assert.Equal("A04999, Dungannon Meats", buyerWs.GetMovements(false, DateTime.Today, DateTime.Today, false).Rows[0]["FromTo"]);
                    Assert.Equal(new[] { "HerdNo: " + buyer, "HerdNo: " + buyer },
                        sellerWs.GetMovements(false, DateTime.Today, DateTime.Today, false).Rows.Cast<DataRow>().Select(r => r["FromTo"].ToString()));
                    // The seller tries to move a cow that has already gone to the buyer; done is
                    // false and the reason names the herd.
                    sellerWs.NotifyMovement(buyer, 1, "|" + cows[0], today, "F", false, out done);
                    Assert.False(done);
                    Assert.Contains("is not in herd", sellerWs.ErrorMessage);
                }
                finally
                {
                    aphis.Kill();
                }
            }
        }

        [Fact]
        public void AphisHerdIsDownloadedQueriedAndReconciled()
        {
            string herdNo = numbers.Next(300000, 399999).ToString();
            // The second herd's customer 4404 is absent from the stub data, so its download
            // further down is refused.
            long herdID = aphisHerd(herdNo, "4403"), strangerID = aphisHerd(numbers.Next(300000, 399999).ToString(), "4404");
            string cow = "UK 9 " + herdNo + " 00001", calf = "UK 9 " + herdNo + " 00002";
            // A bull calf recorded against the cow as its dam, born 01/03/2025, which en-GB reads
            // as 1 March 2025, the date checked below.
            string calfRecord = "{\"animalNo\": \"" + calf + "\", \"DOB\": \"01/03/2025\", \"sex\": \"M\", \"breed\": \"LIM\", \"colour\": \"RED\", " +
                "\"damNo\": \"" + cow + "\", \"inDate\": \"01/03/2025\", \"FQAS\": \"\"}";
            using (Process aphis = startAphis("YOUR_GATEWAY_ID", aphisFarm(herdNo, "4403", "\"UK 9 " + herdNo + " 00007\"", aphisCow(cow, "01/01/2019") + ", " + calfRecord)))
            {
                try
                {
                    APHIS_WS ws = login(herdID);
                    // InitialDownload fills the empty herd from APHIS, giving the two animals
                    // counted next.
                    Assert.True(ws.InitialDownload(false), ws.ErrorMessage);
                    Herd herd = new Herd(herdID);
                    Assert.Equal(2, herd.CountHerd());
                    Animal bullCalf = new Animal(Animal.GetInternalID(calf, herdID));
                    Assert.Equal(new object[] { (int)eAnimalSex.Male, cow, new DateTime(2025, 3, 1) }, new object[] { bullCalf.Sex, bullCalf.DamNationalID, bullCalf.DateOfBirth });
                    // A second download into a herd that now holds animals returns false.
                    Assert.False(login(herdID).InitialDownload(false));

                    ArrayList tags;
                    // GetFreeTags returns the tags listed for the herd in the stub data, here the
                    // single tag 00007.
                    Assert.True(ws.GetFreeTags(out tags));
                    Assert.Equal(new object[] { "UK 9 " + herdNo + " 00007" }, tags.ToArray());
                    string corrected, fqas, statuses;
                    // GetCurrentStatus fills its results through out parameters; fqas comes back
                    // as the "FQ" that aphisCow wrote.
                    ws.GetCurrentStatus(cow, herdNo, out corrected, out fqas, out statuses);
                    Assert.Equal("FQ", fqas);
                    Assert.Equal(calf, ws.GetCalfList(cow, herdNo).Rows.Cast<DataRow>().Single()["NationalID"]);

                    // a cow only the farm holds
                    farmCow(herdID, "UK 9 " + herdNo + " 00003");
                    DataSet aphisOnly, farmOnly, differing;
                    // A fresh login is used for the reconciliation; the earlier ws is not reused.
                    Assert.True(login(herdID).CheckInconsistancies(herdID, herdNo, out aphisOnly, out farmOnly, out differing));
                    Assert.Equal("UK 9 " + herdNo + " 00003", farmOnly.Tables[0].Rows.Cast<DataRow>().Single()["NationalID"]);
                    Assert.Empty(aphisOnly.Tables[0].Rows);

                    // a herd APHIS does not hold for its customer
                    APHIS_WS stranger = login(strangerID);
                    Assert.False(stranger.InitialDownload(false));
                    Assert.Contains("not found for customer", stranger.ErrorMessage);
                }
                finally
                {
                    aphis.Kill();
                }
            }
        }

        private static string bcmsCow(string pTag, string pFrom)
        {
            // pFrom is the holding the animal came from, or "" for one bred there; a non-empty
            // value is what the movement sync reports as FromTo, dated by InDate.
            return "{\"AnimalNumber\": \"" + pTag + "\", \"Col\": \"BW\", \"Brd\": \"HOL\", \"Sex\": \"F\", \"DOB\": \"01/01/2019\", " +
                "\"InDate\": \"01/01/2019\", \"GenDamNo\": \"\", \"SurDamNo\": \"\", \"Sire\": \"\", \"from\": \"" + pFrom + "\"}";
        }

        private static string[] govWrites(long pHerdID, eGovWriteType pType, bool pWritten)
        {
            // Same shape as writes, but read from the GovWrite queue for BCMS: "tag reply",
            // trimmed and sorted.
            return new GovWrite(eGovDatabaseType.BCMS, pHerdID).ListWrites(pWritten, pType).Rows.Cast<DataRow>()
                .Select(r => r["NationalID"].ToString().Trim() + " " + r["Reply"].ToString().Trim()).OrderBy(t => t).ToArray();
        }

        [Fact]
        public void BcmsRegistrationsAndTheHerdSyncGoThroughTheCtsServiceAndItsAgent()
        {
            // n runs from 1000 to 9998, so with n 4321 the holding is "12/345/4321" and the other
            // holding "12/346/4321".
            string n = numbers.Next(1000, 9999).ToString(), holding = "12/345/" + n, other = "12/346/" + n;
            long herdID = farm("Vale Farm").AddHerd(holding, "Dairy", false, "4", "vale", "secret", eGovRegType.BCMS, false, "");
            // Each tag is "UK12345" or "UK12346" plus n and one digit. Index 0 is the mother, 1 is
            // sold, 2 and 3 are bought in (2 held by the other holding, 3 unknown to BCMS), 4 is
            // the calf, 5 is held only by BCMS and 6 stays at the other holding.
            string[] tags = { "UK12345" + n + "1", "UK12345" + n + "2", "UK12346" + n + "3", "UK12346" + n + "4", "UK12345" + n + "5", "UK12345" + n + "6", "UK12346" + n + "7" };
            Animal mother = farmCow(herdID, tags[0]), sold = farmCow(herdID, tags[1]);
            string data = Path.GetTempFileName();
            // Free tags for this holding are the calf's tags[4] and the "9" tag. The BCMS-only cow
            // tags[5] is marked as coming from the other holding.
            File.WriteAllText(data, "{\"holdings\": [{\"holding\": \"" + holding + "\", \"username\": \"vale\", \"password\": \"secret\", \"tags\": [\"" + tags[4] + "\", \"UK12345" + n + "9\"], " +
                "\"animals\": [" + bcmsCow(tags[0], "") + ", " + bcmsCow(tags[1], "") + ", " + bcmsCow(tags[5], other) + "]}, " +
                "{\"holding\": \"" + other + "\", \"username\": \"hill\", \"password\": \"x\", \"animals\": [" + bcmsCow(tags[2], "") + ", " + bcmsCow(tags[6], "") + "]}]}");
            using (Process bcms = Programs.StartStandIn("bcms/bcms.py", "--port 18086 --data \"" + data + "\""))
            {
                try
                {
                    // a calving, a sale and two purchases (one of a cow BCMS does not know) registered through the CTS service
                    calving(mother, tags[4], DateTime.Today.AddDays(-2).ToString("dd/MM/yyyy"), true);
                    DataAccess da = new DataAccess();
                    da.StartTransaction();
                    // The sale and both purchases share one transaction, so none is stored until
                    // CommitTransaction.
                    sold.Move(eDisposalType.Sale, "Mart One", DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"), da, false, 0, true);
                    foreach (string bought in new[] { tags[2], tags[3] })
                    {
                        Animal a = new Animal("", bought, (int)eAnimalSex.Female, 2, 1, herdID, new DateTime(2019, 1, 1), DateTime.Today, "");
                        // SetUpdateBcmsMove is called before saving, so each purchased animal is
                        // stored marked for a BCMS move on.
                        a.SetUpdateBcmsMove();
                        a.AddToDatabaseTransaction(da);
                    }
                    da.CommitTransaction();
                    GovWrite writes = new GovWrite(eGovDatabaseType.BCMS, herdID);
                    // The one GovWrite object registers each of the three types in turn.
                    foreach (eGovWriteType type in new[] { eGovWriteType.Birth, eGovWriteType.MoveOff, eGovWriteType.MoveOn })
                        writes.RegisterEntries(type, herdID);
                    Assert.Equal(new[] { tags[1] + " Movement off " + holding + " registered", tags[4] + " Birth of " + tags[4] + " registered",
                        tags[2] + " Movement on " + holding + " registered" },
                        govWrites(herdID, eGovWriteType.Birth, true).Concat(govWrites(herdID, eGovWriteType.MoveOff, true)).Concat(govWrites(herdID, eGovWriteType.MoveOn, true)).OrderBy(t => t));
                    // tags[3] stays unwritten with BCMS's reply, because the stub holds it on
                    // neither holding.
                    Assert.Equal(new[] { tags[3] + " Animal " + tags[3] + " is not known to BCMS" }, govWrites(herdID, eGovWriteType.MoveOn, false));

                    // the sync: the cow only BCMS holds came in from the other holding, as the agent reads it; the one BCMS does
                    // not know stays unanswered
                    DataSet bcmsOnly, farmOnly, differing;
                    // tags[2] is not farm-only because its move on was registered. tags[5] is held
                    // only by BCMS, and tags[3] only by the farm.
                    Assert.True(new BCMS(holding, "vale", "secret").CheckInconsistancies(herdID, out bcmsOnly, out farmOnly, out differing));
                    Assert.Equal(tags[5], bcmsOnly.Tables[0].Rows.Cast<DataRow>().Single()["NationalID"]);
                    Assert.Equal(tags[3], farmOnly.Tables[0].Rows.Cast<DataRow>().Single()["NationalID"]);
                    Assert.Empty(differing.Tables[0].Rows);
                    DataTable moves = null;
                    // GetMovements is retried until it returns true or 15000 ms pass; the movement
                    // found is tags[5]'s entry from the other holding on 1 January 2019, its
                    // InDate.
                    Assert.True(Programs.WaitFor(() => new BCMS(holding, "vale", "secret").GetMovements(true, herdID, out moves, "", false, 50, false), 15000));
                    Assert.Equal(new object[] { new DateTime(2019, 1, 1), other }, new[] { moves.Rows[0]["MoveDate"], moves.Rows[0]["FromTo"] });
                    // Once read, the movements are not returned again: both a call straight away
                    // and one after a 1500 ms pause return false.
                    Assert.False(new BCMS(holding, "vale", "secret").GetMovements(false, herdID, out moves, "", false, 50, false));
                    Thread.Sleep(1500);
                    Assert.False(new BCMS(holding, "vale", "secret").GetMovements(false, herdID, out moves, "", false, 50, false));

                    ArrayList free;
                    // Of the holding's two free tags, tags[4] went to the calf, so only the "9"
                    // tag is left.
                    Assert.True(new BCMS(herdID).GetFreeTags(out free));
                    Assert.Equal(new object[] { "UK12345" + n + "9" }, free.ToArray());

                    // the other holding downloaded into an empty herd; a wrong password is refused
                    long otherID = new EnterpriseManager.FarmEnterprise(HerdStockTests.business("Hill Farm").EnterpriseID).AddHerd(other, "Dairy", false, "4", "hill", "x",
                        eGovRegType.BCMS, false, "");
                    // The other holding had tags[2] and tags[6]; tags[2] moved here through the
                    // registered move on, so the download brings in tags[6] alone.
                    Assert.True(new BCMS(other, "hill", "x").InitialDownload(otherID, false));
                    Assert.Equal(tags[6], new Herd(otherID).ListAllHerd().Tables[0].Rows.Cast<DataRow>().Single()["NationalID"].ToString().Trim());
                    // A wrong password makes InitialDownload throw, and the service's refusal text
                    // is in the exception's message.
                    Exception refused = Assert.ThrowsAny<Exception>(() => new BCMS(other, "hill", "wrong").InitialDownload(otherID, true));
                    Assert.Contains("Invalid username or password", refused.Message);
                }
                finally
                {
                    bcms.Kill();
                }
            }
        }

        /// <summary>A sheep movement of a flock with its EIDs, as the mart's screens record it.</summary>
        private static SheepMovement sheepMove(long pHerdID, eSheepMovementType pType, Action<SheepMovement> pValues, params long[] pEids)
        {
            // The flock is loaded only for its EnterpriseID, which the movement is created under.
            Herd flock = new Herd(pHerdID);
            flock.LoadFromDatabase();
            SheepMovement move = new SheepMovement(flock.EnterpriseID, pType);
            move.InternalHerdID = pHerdID;
            move.SetCommonValues(DateTime.Today, "TP1", "J Haulier", "Lorry", "AB12 CDE", "");
            // The callback sets the values particular to the movement type after the common ones
            // and before saving.
            pValues(move);
            move.AddToDatabase();
            // The EID rows reference move.MovementID, so they are added only after the movement is
            // saved.
            foreach (long eid in pEids)
                new AnimalMovementNumber(eid, move.MovementID, "Ewe").AddToDatabase();
            return move;
        }

        /// <summary>The flock of Fell Farm, whose keeper's DARD account is fell, secret.</summary>
        private static long fellFlock(string pFlockNo)
        {
            // The account fell, secret is the one the tests give startDard for this flock.
            return new EnterpriseManager.FarmEnterprise(HerdStockTests.business("Fell Farm").EnterpriseID).AddHerd(pFlockNo, "Sheep", false, "4", "fell", "secret",
                eGovRegType.APHIS, false, "");
        }

        /// <summary>Starts stubs/dard-sheep with the flocks given as herd number, username and password.</summary>
        private static Process startDard(params string[] pFlocks)
        {
            string data = Path.GetTempFileName();
            // Arguments come in threes of flock number, username and password; integer division
            // drops any leftover. For example, six arguments give two flock objects.
            File.WriteAllText(data, "{\"flocks\": [" + string.Join(", ", Enumerable.Range(0, pFlocks.Length / 3).Select(i => "{\"herdNo\": \"" + pFlocks[3 * i] +
                "\", \"username\": \"" + pFlocks[3 * i + 1] + "\", \"password\": \"" + pFlocks[3 * i + 2] + "\"}")) + "]}");
            // Every DARD test uses port 18087, so only one of these stubs can run at a time.
            return Programs.StartStandIn("dard-sheep/sheep.py", "--port 18087 --data \"" + data + "\"");
        }

        [Fact]
        public void SheepMovementDocumentsAreHandedOutByDardOnceEachAndALotGoesThroughTheSccToALairage()
        {
            // The farm draws from 700000 to 799998 and the SCC from 800000 to 899998, so the two
            // flocks never share a number.
            string farmNo = numbers.Next(700000, 799999).ToString(), sccNo = numbers.Next(800000, 899999).ToString();
            long farmID = fellFlock(farmNo);
            EnterpriseManager.FarmEnterprise dealer = new EnterpriseManager.FarmEnterprise(HerdStockTests.business("Dealer").EnterpriseID);
            long sccID = dealer.AddHerd(sccNo, "Sheep", false, "4", "dealer", "secret", eGovRegType.APHIS, false, "");
            // This flock uses the farm's username with the password wrong, and its number is not
            // in the stub data. LoadDocumentList for it is refused further down.
            long strangerID = dealer.AddHerd(numbers.Next(700000, 799999).ToString(), "Sheep", false, "4", "fell", "wrong", eGovRegType.APHIS, false, "");
            using (Process dard = startDard(farmNo, "fell", "secret", sccNo, "dealer", "secret"))
            {
                try
                {
                    DARDWebServiceInterface farmer = new DARDWebServiceInterface(farmID, eDardWebServiceType.SheepMarket);
                    // Document numbers continue from one request to the next: three documents,
                    // then the fourth, none handed out twice.
                    Assert.Equal(new object[] { "S000000001", "S000000002", "S000000003" }, farmer.LoadDocumentList(3, "S").ToArray());
                    Assert.Equal(new object[] { "S000000004" }, farmer.LoadDocumentList(1, "S").ToArray());

                    // the farm's lot presented at the SCC under its first document, with its EIDs; that document once only
                    DARDWebServiceInterface scc = new DARDWebServiceInterface(sccID, eDardWebServiceType.Scc);
                    // The lot is presented from the farm's flock under its first S document, with
                    // two EIDs.
                    SheepMovement presented = sheepMove(sccID, eSheepMovementType.Presented, m => m.SetPresentedValues(0, 0, 2, 0, farmNo, "S000000001"),
                        826000222222001, 826000222222002);
                    scc.UploadSCCMovementIn(presented.MovementID, dealer.EnterpriseID);
                    Assert.True(scc.Confirmation == "1", scc.ErrorMessage);
                    // The same presented movement sent again is refused: Confirmation is "0" and
                    // the message says the document is already used.
                    scc.UploadSCCMovementIn(presented.MovementID, dealer.EnterpriseID);
                    Assert.Equal("0", scc.Confirmation);
                    Assert.Contains("already used", scc.ErrorMessage);

                    // on to a lairage under the SCC's own document: a sheep the SCC does not hold keeps the lot back
                    string document = scc.LoadDocumentList(1, "G")[0].ToString();
                    // The stray's EID is not in the lot presented at the SCC, so the move out is
                    // refused and the message names the sheep by tag.
                    SheepMovement stray = sheepMove(sccID, eSheepMovementType.Out, m => m.SetOutValues("INV1", document, 0, 0, "", "A4321"), 826000222222009);
                    scc.UploadSCCMovementOut(stray.MovementID, dealer.EnterpriseID);
                    Assert.Equal("0", scc.Confirmation);
                    Assert.Contains("UK 0002222 22009 not at " + sccNo, scc.ErrorMessage);
                    // The same document is used again with the two EIDs that came in; the refused
                    // stray movement did not spend it.
                    SheepMovement lairage = sheepMove(sccID, eSheepMovementType.Out, m => m.SetOutValues("INV1", document, 0, 0, "", "A4321"),
                        826000222222001, 826000222222002);
                    scc.UploadSCCMovementOut(lairage.MovementID, dealer.EnterpriseID);
                    Assert.True(scc.Confirmation == "1", scc.ErrorMessage);

                    // another flock's account, and too many documents at once, are refused
                    DARDWebServiceInterface stranger = new DARDWebServiceInterface(strangerID, eDardWebServiceType.Scc);
                    Assert.Empty(stranger.LoadDocumentList(3, "S"));
                    Assert.Equal("1", stranger.ErrorCode);
                    // A request for 501 documents is refused with ErrorCode "2" and an empty list.
                    Assert.Empty(scc.LoadDocumentList(501, "S"));
                    Assert.Equal("2", scc.ErrorCode);
                }
                finally
                {
                    dard.Kill();
                }
            }
        }

        [Fact]
        public void SheepGoIntoAnExportAssemblyCentreAreBatchedThereAndLeaveUnderItsDocument()
        {
            string farmNo = numbers.Next(700000, 799999).ToString(), eacNo = numbers.Next(800000, 899999).ToString();
            long farmID = fellFlock(farmNo);
            EnterpriseManager.FarmEnterprise exporter = new EnterpriseManager.FarmEnterprise(HerdStockTests.business("Exporter").EnterpriseID);
            long eacID = exporter.AddHerd(eacNo, "Sheep", false, "4", "eac", "secret", eGovRegType.APHIS, false, "");
            using (Process dard = startDard(farmNo, "fell", "secret", eacNo, "eac", "secret"))
            {
                try
                {
                    DARDWebServiceInterface eac = new DARDWebServiceInterface(eacID, eDardWebServiceType.Eac);
                    // The farm takes two E documents first, so E000000001 and E000000002 exist for
                    // the two arrivals.
                    new DARDWebServiceInterface(farmID, eDardWebServiceType.SheepMarket).LoadDocumentList(2, "E");
                    SheepMovement arrived = sheepMove(eacID, eSheepMovementType.Presented, m => m.SetPresentedValues(0, 0, 2, 0, farmNo, "E000000001"),
                        826000333333001, 826000333333002);
                    eac.UploadEACMovementIn(arrived.MovementID, exporter.EnterpriseID);
                    Assert.True(eac.Confirmation == "1", eac.ErrorMessage);
                    // a sheep already in an EAC is refused with its tag
                    SheepMovement again = sheepMove(eacID, eSheepMovementType.Presented, m => m.SetPresentedValues(0, 0, 1, 0, farmNo, "E000000002"), 826000333333001);
                    eac.UploadEACMovementIn(again.MovementID, exporter.EnterpriseID);
                    Assert.Equal("0", eac.Confirmation);
                    Assert.Contains("Already in an EAC: UK 0003333 33001", eac.ErrorMessage);

                    // the sheep put in a batch; one the EAC never took in is refused
                    SheepMovement stray = sheepMove(eacID, eSheepMovementType.In, m => m.SetInValues("13", "", "", "", 1, 0, 1, 0, again.MovementID), 826000333333009);
                    eac.UploadEACBatchAssign(stray.MovementID, exporter.EnterpriseID);
                    Assert.Contains("Not in this EAC: UK 0003333 33009", eac.ErrorMessage);
                    // The real batch names the accepted arrival and carries its two EIDs.
                    SheepMovement batch = sheepMove(eacID, eSheepMovementType.In, m => m.SetInValues("12", "", "", "", 2, 0, 2, 0, arrived.MovementID), 826000333333001, 826000333333002);
                    eac.UploadEACBatchAssign(batch.MovementID, exporter.EnterpriseID);
                    Assert.True(eac.Confirmation == "1", eac.ErrorMessage);

                    // out of the EAC under its own document, once
                    string document = eac.LoadDocumentList(1, "G")[0].ToString();
                    SheepMovement shipped = sheepMove(eacID, eSheepMovementType.Out, m => m.SetOutValues("INV2", document, 0, 0, "France", "FR123"),
                        826000333333001, 826000333333002);
                    eac.UploadEACMovementOut(shipped.MovementID, exporter.EnterpriseID);
                    Assert.True(eac.Confirmation == "1", eac.ErrorMessage);
                    // Sending the same outbound movement again is refused because its document was
                    // spent by the first upload.
                    eac.UploadEACMovementOut(shipped.MovementID, exporter.EnterpriseID);
                    Assert.Contains("already used", eac.ErrorMessage);
                }
                finally
                {
                    dard.Kill();
                }
            }
        }

        /// <summary>A sheep's EID of a flock, its designator the flock number.</summary>
        private static long sheepEid(string pFlockNo, int pSerial)
        {
            // The EID is "8260", the flock number and a five-digit serial parsed as one number.
            // Flock 712345 with serial 1 gives 826071234500001. The flock number must be all
            // digits or long.Parse throws.
            return long.Parse("8260" + pFlockNo + pSerial.ToString("00000"));
        }

        [Fact]
        public void AMarketTakesLotsInFromAFarmAndSellsThemOnAndAphisListsTheDay()
        {
            // The buyer's flock number is fixed and is not in the stub data; it appears in the
            // end-of-day listing below.
            string farmNo = numbers.Next(700000, 799999).ToString(), martNo = numbers.Next(800000, 899999).ToString(), buyerNo = "654321";
            var farm = HerdStockTests.business("Fell Farm");
            var mart = HerdStockTests.business("Hill Mart");
            long farmID = new EnterpriseManager.FarmEnterprise(farm.EnterpriseID).AddHerd(farmNo, "Sheep", false, "4", "fell", "secret", eGovRegType.APHIS, false, "");
            long pensID = new EnterpriseManager.FarmEnterprise(mart.EnterpriseID).AddHerd(martNo, "Sheep", false, "4", "mart", "secret", eGovRegType.APHIS, false, "");
            // The mart's consultant record takes in the farm's enterprise under "F1".
            new AdminManager.Consultant(mart.EnterpriseID).AddEnterprise(farm.EnterpriseID, "F1");
            using (Process dard = startDard(farmNo, "fell", "secret", martNo, "mart", "secret"))
            {
                try
                {
                    // The farm takes two S documents, S000000001 and S000000002, used by the two
                    // lots below.
                    new DARDWebServiceInterface(farmID, eDardWebServiceType.SheepMarket).LoadDocumentList(2, "S");
                    WebServiceInterface aphis = new WebServiceInterface(pensID, eDardWebServiceType.SheepMarket);
                    // the lot presented, then its sheep read in at the pens (the tag check shows the one tagged in another flock)
                    SheepMovement presented = sheepMove(pensID, eSheepMovementType.Presented, m => m.SetPresentedValues(0, 0, 3, 0, farmNo, "S000000001"));
                    // The presented lot has no EIDs of its own; its sheep are read in by the next
                    // movement.
                    aphis.UploadEIDMovementIn(presented.MovementID, mart.EnterpriseID, 0);
                    Assert.True(aphis.Confirmation == "1", aphis.ErrorMessage);
                    // The lot is numbered 7, with counts 3, 1, 3, 1 and IsEid set. Its three EIDs
                    // are two of the farm's flock and one from flock 999999.
                    SheepMovement lot = sheepMove(pensID, eSheepMovementType.In, m => { m.SetInValues("7", "", "", "", 3, 1, 3, 1, presented.MovementID); m.IsEid = 1; },
                        sheepEid(farmNo, 1), sheepEid(farmNo, 2), sheepEid("999999", 3));
                    // The tag check lists the sheep from flock 999999 and leaves out the farm's
                    // own, so 00001 does not appear.
                    string check = aphis.CheckMarketTagsOnMove(lot.MovementID, mart.EnterpriseID);
                    Assert.Contains("EID UK 0999999 00003 - Status VALID - Valid? 1", check);
                    Assert.DoesNotContain("00001", check);
                    aphis.UploadEIDMovementIn(lot.MovementID, mart.EnterpriseID, 1);
                    Assert.True(aphis.Confirmation == "1", aphis.ErrorMessage);

                    // sold on to a buyer under the market's G document, once
                    string document = aphis.LoadGDocumentList(1)[0].ToString();
                    SheepMovement sold = sheepMove(pensID, eSheepMovementType.Out, m => m.SetOutValues("INV9", document, 0, 0, "0", buyerNo));
                    // The lot is linked to its sale and saved before the sale is uploaded.
                    lot.SetAssociatedMovementID(sold.MovementID);
                    lot.UpdateDatabase();
                    aphis.UploadEIDMovement(sold.MovementID, mart.EnterpriseID);
                    Assert.True(aphis.Confirmation == "1", aphis.ErrorMessage);
                    aphis.UploadEIDMovement(sold.MovementID, mart.EnterpriseID);
                    Assert.Equal("0", aphis.Confirmation);
                    Assert.Contains("already used", aphis.ErrorMessage);
                    // A repeated upload gives Confirmation "0", and its message says the document
                    // is already used and names the mart's flock.
                    Assert.Contains("Error from flock " + martNo, aphis.ErrorMessage);

                    // a lot of tag ranges through the older movement upload
                    SheepMovement ranged = sheepMove(pensID, eSheepMovementType.Presented, m => m.SetPresentedValues(0, 0, 5, 0, farmNo, "S000000002"));
                    // The range runs from tag 00010 to 00014 inclusive, five sheep, which matches
                    // the counts of 5.
                    SheepMovement rangedIn = sheepMove(pensID, eSheepMovementType.In, m => m.SetInValues("8", "", "UK0" + farmNo + " 00010", "UK0" + farmNo + " 00014",
                        5, 1, 5, 1, ranged.MovementID));
                    // A second G document is fetched for this sale, so it does not reuse the
                    // document already spent.
                    SheepMovement rangedOut = sheepMove(pensID, eSheepMovementType.Out, m => m.SetOutValues("INV10", aphis.LoadGDocumentList(1)[0].ToString(), 0, 0, "0", buyerNo));
                    rangedIn.SetAssociatedMovementID(rangedOut.MovementID);
                    rangedIn.UpdateDatabase();
                    aphis.UploadMovement(rangedOut.MovementID, mart.EnterpriseID);
                    Assert.True(aphis.Confirmation == "1", aphis.ErrorMessage);

                    // The day's moves in total 8: three from lot 7 and five from lot 8.
                    string day = aphis.RunEndOfDayMarketService(DateTime.Today, true);
                    Assert.Contains("Total Animals Moved in:8", day);
                    Assert.Contains("Lot No:7 From Flock:" + farmNo + " No of Animals:3 DocNo:S000000001", day);
                    // The buyer's line gives the document, the lot's total of 3 and then its first
                    // tag.
                    Assert.Contains("Flock No:" + buyerNo + " Doc No:" + document + " Total:3</br>UK 0" + farmNo + " 00001", day);
                    Assert.Contains("Lot No:8 From Flock:" + farmNo + " No of Animals:5 DocNo:S000000002", day);
                }
                finally
                {
                    dard.Kill();
                }
            }
        }

        [Fact]
        public void AnAbattoirTakesABatchIntoItsLairageAndKillsItOnce()
        {
            string farmNo = numbers.Next(700000, 799999).ToString(), abattoirNo = numbers.Next(800000, 899999).ToString();
            long farmID = fellFlock(farmNo);
            var abattoir = HerdStockTests.business("Meats Ltd");
            long lairageID = new EnterpriseManager.FarmEnterprise(abattoir.EnterpriseID).AddHerd(abattoirNo, "Sheep", false, "4", "meats", "secret",
                eGovRegType.APHIS, false, "");
            using (Process dard = startDard(farmNo, "fell", "secret", abattoirNo, "meats", "secret"))
            {
                try
                {
                    // The farm takes one S document, S000000001, which the abattoir batch names.
                    new DARDWebServiceInterface(farmID, eDardWebServiceType.SheepMarket).LoadDocumentList(1, "S");
                    WebServiceInterface meat = new WebServiceInterface(lairageID, eDardWebServiceType.Abattoir);
                    SheepMovement batch = sheepMove(lairageID, eSheepMovementType.FarmAbattoir, m => {
                        // The batch is number 21, the number the second kill attempt is refused
                        // with. IsEid is set, and its EIDs include one from flock 999999.
                        m.SetAbattoirValues(DateTime.Today, 21, "HC1", "", farmNo, "S000000001", "", "", 0, 3, 2); m.IsEid = 1; },
                        sheepEid(farmNo, 1), sheepEid(farmNo, 2), sheepEid("999999", 9));
                    // the sheep tagged in another flock is an inferred move
                    Assert.Equal("UK 0999999 00009 INFERRED Last recorded at flock 999999</br>", meat.CheckTagsOnMove(batch.MovementID, abattoir.EnterpriseID));
                    meat.UploadLairageMovement(batch.MovementID, abattoir.EnterpriseID);
                    // A successful lairage upload reports through ErrorMessage with the text "Move
                    // to abattoir may proceed".
                    Assert.Equal("Move to abattoir may proceed", meat.ErrorMessage);
                    // The batch number is assigned before the kill is uploaded.
                    meat.AssignBatchNoTags(batch.MovementID, abattoir.EnterpriseID);
                    Assert.True(meat.Confirmation == "1", meat.ErrorMessage);
                    meat.UploadAbattoirMovement(batch.MovementID, abattoir.EnterpriseID);
                    Assert.True(meat.Confirmation == "1", meat.ErrorMessage);

                    // the batch is killed once, and its permit is spent
                    meat.UploadAbattoirMovement(batch.MovementID, abattoir.EnterpriseID);
                    Assert.Contains("Batch 21 not in the lairage", meat.ErrorMessage);
                    // Uploading the lairage move again is refused because its document was spent.
                    meat.UploadLairageMovement(batch.MovementID, abattoir.EnterpriseID);
                    Assert.Contains("already used", meat.ErrorMessage);
                }
                finally
                {
                    dard.Kill();
                }
            }
        }

        /// <summary>A sheep of a flock with its EID, tagged (joined) on the day given.</summary>
        private static Animal flockSheep(long pHerdID, string pFlockNo, int pSerial, string pSex, string pCategory, DateTime pBorn, DateTime pJoined)
        {
            // The sheep is built but not saved; callers call AddToDatabase, after setting any
            // further values such as a dam. Flock 712345 with serial 1 gives tag "UK0712345 00001"
            // and EID 826071234500001.
            Animal sheep = new Animal();
            sheep.SetSheepValues(pSex, pCategory, "1", pHerdID, pBorn, pJoined, "", "UK0" + pFlockNo + " " + pSerial.ToString("00000"),
                sheepEid(pFlockNo, pSerial).ToString(), 0);
            return sheep;
        }

        [Fact]
        public void AFlocksTagEventsGoToTorrovelAndAnAnimalItDoesNotKnowIsRefused()
        {
            // The flock number is drawn from 100000 to 999998, and the herd is stored as "UK"
            // followed by it.
            string flockNo = numbers.Next(100000, 999999).ToString();
            int customer = numbers.Next(10000, 99999);
            long flockID = new EnterpriseManager.FarmEnterprise(HerdStockTests.business("Dale Farm").EnterpriseID).AddHerd("UK" + flockNo, "Sheep", false, "4",
                "dale", "x", eGovRegType.APHIS, false, "");
            // The customer number is written straight into the herd's TagProjectID. UploadAll
            // reports the flock by this number, and the stub data maps it to the herd's CPH.
            new DataAccess().UpdateTable(string.Format("UPDATE [Herd] SET [TagProjectID] = {0} WHERE [InternalHerdID] = {1}", customer, flockID), false, true);
            // a ewe tagged this year, scanned and lambed; her lamb weighed; a ewe bought in that died
            DateTime lambed = DateTime.Today.AddDays(-20);
            // The ewe joined two months ago, within the period the upload covers.
            Animal ewe = flockSheep(flockID, flockNo, 1, "Female", "Ewe", new DateTime(2023, 3, 1), DateTime.Today.AddMonths(-2));
            ewe.AddToDatabase();
            // A scan 90 days before lambing, then the lambing itself recorded as a historic birth.
            ReportJobTests.record(ewe, eBreedingEventType.Scan, lambed.AddDays(-90));
            BreedingEvent lambing = new BreedingEvent(eBreedingEventType.Birth);
            lambing.AddHistoricBirthEvent(ewe.InternalAnimalID, lambed.ToString("dd/MM/yyyy"), "shepherd", "", false);
            lambing.AddToDatabase();
            Animal lamb = flockSheep(flockID, flockNo, 2, "Male", "Lamb", lambed, lambed);
            // The lamb's dam is set before it is saved.
            lamb.DamNationalID = ewe.NationalID;
            lamb.AddToDatabase();
            new BeefEvent(eBeefEventType.Weigh, "12", DateTime.Today.ToString("dd/MM/yyyy"), "shepherd", "", lamb.InternalAnimalID).AddToDatabase();
            // An empty inbound movement with no EIDs; the bought ewe is stored against it.
            SheepMovement bought = sheepMove(flockID, eSheepMovementType.In, m => { });
            Animal boughtEwe = new Animal("Female", "Ewe", "Texel", flockID, "Fell Farm", new DateTime(2022, 3, 1), DateTime.Today, false, "UK0" + flockNo + "00003",
                bought.MovementID);
            boughtEwe.AddToDatabase();
            DataAccess da = new DataAccess();
            da.StartTransaction();
            // The death is committed before the upload runs, so it is in place when the upload
            // starts.
            boughtEwe.Move(eDisposalType.Death, "Knackery", DateTime.Today.ToString("dd/MM/yyyy"), da, false, 0, false);
            da.CommitTransaction();

            string data = Path.GetTempFileName();
            File.WriteAllText(data, "{\"customers\": [{\"id\": " + customer + ", \"cph\": \"UK" + flockNo + "\"}]}");
            using (Process torrovel = Programs.StartStandIn("torrovel/torrovel.py", "--port 18088 --data \"" + data + "\""))
            {
                try
                {
                    // The result is one line per event type, separated by "</br>" and a newline,
                    // all reporting success for this flock.
                    Assert.Contains("Transferring flock ID " + customer + "</br>\nTAG events success</br>\nLambing events success</br>\nWeight events success" +
                        "</br>\nMoves in events success</br>\nMoves out events success</br>\nPDs events success</br>\nHealth events success",
                        TagTORROVELInterface.UploadAll());

                    // a ewe on the farm since before the ten months uploaded is unknown to TORROVEL: its weighing is refused
                    Animal old = flockSheep(flockID, flockNo, 4, "Female", "Ewe", new DateTime(2019, 3, 1), DateTime.Today.AddYears(-2));
                    // This ewe joined two years ago, so she is outside the ten months uploaded and
                    // the stub does not know her.
                    old.AddToDatabase();
                    new BeefEvent(eBeefEventType.Weigh, "70", DateTime.Today.ToString("dd/MM/yyyy"), "shepherd", "", old.InternalAnimalID).AddToDatabase();
                    TagTORROVELInterface flock = new TagTORROVELInterface(flockID);
                    // Weigh events are sent from ten months back to now; the unknown ewe makes the
                    // call return false.
                    Assert.False(flock.UploadWeighEvents(DateTime.Today.AddMonths(-10), DateTime.Now));
                    // The message gives the holding, the field and the ewe's EID value, each
                    // preceded by "</br>".
                    Assert.Equal("</br>Animal not known on holding UK" + flockNo + "</br>Field EID</br>Value " + sheepEid(flockNo, 4), flock.ErrorMessage);
                }
                finally
                {
                    torrovel.Kill();
                }
            }
        }
    }
}
