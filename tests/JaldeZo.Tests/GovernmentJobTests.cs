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
    /// ExternalInterfaceManager's government registrations: the APHIS web services (stubs/aphis) for NI herds.
    /// </summary>
    [Collection("database")]
    public class GovernmentJobTests
    {
        private static readonly Random numbers = new Random();

        public GovernmentJobTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>A farm with an NI herd registered for the APHIS web services under its customer number.</summary>
        private static long aphisHerd(string pHerdNo, string pCustomer)
        {
            // the farm's details, as the sign-up records them, and its herd
            long herdID = new EnterpriseManager.FarmEnterprise(HerdStockTests.business("Glen Farm").EnterpriseID, "", "", "", "", "", "", "", "", "2025", "0",
                "0", "0", "0", "", "", "40", "0", false).AddHerd(pHerdNo, "Dairy", false, "4", "u", "p", eGovRegType.APHIS, false, "");
            Herd herd = new Herd(herdID);
            herd.LoadFromDatabase();
            herd.ClientRefNo = pCustomer;
            herd.UpdateDatabase();
            return herdID;
        }

        /// <summary>Starts stubs/aphis with the herds given (JSON objects) and the agent the code logs in as.</summary>
        private static Process startAphis(string pAgent, params string[] pHerds)
        {
            string data = Path.GetTempFileName();
            File.WriteAllText(data, "{\"herds\": [" + string.Join(", ", pHerds) + "]}");
            return Programs.StartStandIn("aphis/aphis.py", "--port 18085 --agent " + pAgent + " --password YOUR_PASSWORD --data \"" + data + "\"");
        }

        private static string aphisFarm(string pHerdNo, string pCustomer, string pTags, string pAnimals)
        {
            return "{\"herdNo\": \"" + pHerdNo + "\", \"customer\": " + pCustomer + ", \"type\": \"Farm\", \"forename\": \"Sam\", \"surname\": \"Glen\", " +
                "\"addressLine1\": \"3 Hill\", \"addressLine2\": \"\", \"addressLine3\": \"Enniskillen\", \"addressLine4\": \"\", \"postcode\": \"BT74 1AA\", " +
                "\"tags\": [" + pTags + "], \"animals\": [" + pAnimals + "]}";
        }

        private static string aphisCow(string pTag, string pBorn)
        {
            return "{\"animalNo\": \"" + pTag + "\", \"DOB\": \"" + pBorn + "\", \"sex\": \"F\", \"breed\": \"HOL\", \"colour\": \"BW\", " +
                "\"damNo\": \"\", \"inDate\": \"" + pBorn + "\", \"FQAS\": \"FQ\"}";
        }

        private static APHIS_WS login(long pHerdID)
        {
            APHIS_WS ws = new APHIS_WS(pHerdID);
            ws.Authenticate();
            return ws;
        }

        private static Animal farmCow(long pHerdID, string pTag)
        {
            Animal cow = new Animal("", pTag, (int)eAnimalSex.Female, 2, 1, pHerdID, new DateTime(2019, 1, 1), new DateTime(2019, 1, 1), "");
            cow.AddToDatabase();
            return cow;
        }

        private static void calving(Animal pCow, string pCalf, string pBorn)
        {
            new TagList(pCow.InternalHerdID).AddFreeTagList(new ArrayList { pCalf }, true);
            BreedingEvent calving = new BreedingEvent(eBreedingEventType.Birth);
            calving.AddBirthEvent(pCow.InternalAnimalID, pCalf, "Female", "Black and White", "Holstein", pBorn, "Left", "", "herdsman", "NoAssistance",
                "Yes", "Yes", "", "Big Bull", "", "Straw", true, false, true, false, false, "", "N", 0, "", "", 0, false, "");
            calving.AddToDatabase();
        }

        /// <summary>The herd's queued writes of a type that are (or are not) written, by tag: written and reply.</summary>
        private static string[] writes(long pHerdID, eAphisUpdateType pType, bool pWritten)
        {
            return new AphisWrite(0, pHerdID).ListMyWrites(pWritten, pType).Rows.Cast<DataRow>()
                .Select(r => r["NationalID"].ToString().Trim() + " " + r["AphisReply"].ToString().Trim()).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void CalvesDeathsAndStillBirthsQueuedForAphisAreRegisteredByTheBatchRun()
        {
            string herdNo = numbers.Next(300000, 399999).ToString();
            long herdID = aphisHerd(herdNo, "4401");
            string dam = "UK 9 " + herdNo + " 00001", stranger = "UK 9 " + herdNo + " 00002", dam2 = "UK 9 " + herdNo + " 00003", tag = "UK 9 " + herdNo + " 000";
            Animal cow = farmCow(herdID, dam), other = farmCow(herdID, stranger), cow2 = farmCow(herdID, dam2);
            string born = DateTime.Today.AddDays(-3).ToString("dd/MM/yyyy");
            calving(cow, tag + "12", born);
            calving(other, tag + "13", born);
            using (Process aphis = startAphis("YOUR_GATEWAY_ID", aphisFarm(herdNo, "4401", "\"" + tag + "12\", \"" + tag + "13\"", aphisCow(dam, "01/01/2019") + ", " + aphisCow(dam2, "01/01/2019"))))
            {
                try
                {
                    // the calf of the cow APHIS holds is registered under its confirmation, the other cow is not APHIS's
                    new AphisWrite(0, herdID).RegisterEntries(eAphisUpdateType.Birth, herdID);
                    Assert.Equal(new[] { tag + "12 B000001" }, writes(herdID, eAphisUpdateType.Birth, true));
                    Assert.Equal(new[] { tag + "13 Dam number entered is invalid" }, writes(herdID, eAphisUpdateType.Birth, false));
                    APHIS_WS ws = login(herdID);
                    Assert.Equal(1, ws.CheckNumber(tag + "12"));
                    Assert.Equal(dam, ws.GetDamID(tag + "12"));
                    Assert.Equal(0, ws.CheckNumber(tag + "13"));

                    // the cow's death, and a still-birth of each other cow
                    DataAccess da = new DataAccess();
                    da.StartTransaction();
                    new Animal(cow.InternalAnimalID).Move(eDisposalType.Death, "1", DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"), da, true, 0, false);
                    da.CommitTransaction();
                    foreach (Animal mother in new[] { other, cow2 })
                    {
                        BreedingEvent abortion = new BreedingEvent(eBreedingEventType.Abortion);
                        abortion.AddAbortionEvent(mother.InternalAnimalID, born, "born dead", "herdsman", true);
                        abortion.AddToDatabase();
                    }
                    new AphisWrite(0, herdID).RegisterEntries(eAphisUpdateType.Death, herdID);
                    new AphisWrite(0, herdID).RegisterEntries(eAphisUpdateType.StillBorn, herdID);
                    Assert.Equal(new[] { dam + " Success" }, writes(herdID, eAphisUpdateType.Death, true));
                    Assert.Equal(2, ws.CheckNumber(dam));
                    // (the batch's last answer stands as the reply of each still-birth)
                    Assert.Equal(new[] { dam2 + " Success" }, writes(herdID, eAphisUpdateType.StillBorn, true));
                    Assert.Equal(stranger, writes(herdID, eAphisUpdateType.StillBorn, false).Single().Substring(0, stranger.Length));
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
            cow.Move(eDisposalType.Death, "", DateTime.Today.ToString("dd/MM/yyyy"), da, true, 0, false);
            da.CommitTransaction();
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
            string seller = numbers.Next(300000, 349999).ToString(), buyer = numbers.Next(350000, 399999).ToString(), today = DateTime.Today.ToString("dd/MM/yyyy");
            long sellerID = aphisHerd(seller, "4401"), buyerID = aphisHerd(buyer, "4402");
            string[] cows = { "UK 9 " + seller + " 00001", "UK 9 " + seller + " 00002" };
            foreach (string c in cows)
                farmCow(sellerID, c);
            Directory.CreateDirectory("C:\\pdf");
            File.WriteAllBytes("C:\\pdf\\pdfLogo.jpg", Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACwAAAAAAQABAAACAkQBADs="));
            string abattoir = "{\"herdNo\": \"A04999\", \"customer\": 9, \"type\": \"Abattoir\", \"forename\": \"\", \"surname\": \"Dungannon Meats\", " +
                "\"addressLine1\": \"Quarry Road\", \"addressLine2\": \"\", \"addressLine3\": \"Dungannon\", \"addressLine4\": \"\", \"postcode\": \"BT70 1AA\", \"tags\": []}";
            using (Process aphis = startAphis("YOUR_GATEWAY_ID", aphisFarm(seller, "4401", "", string.Join(", ", cows.Select(c => aphisCow(c, "01/01/2019")))),
                aphisFarm(buyer, "4402", "", ""), abattoir))
            {
                try
                {
                    APHIS_WS sellerWs = login(sellerID), buyerWs = login(buyerID);
                    bool done;
                    string mc2 = sellerWs.NotifyMovement(buyer, 2, "|" + cows[0] + "|" + cows[1], today, "F", false, out done);
                    Assert.True(done, sellerWs.ErrorMessage);
                    string page = AnimalJobTests.PageText(mc2, 1);
                    Assert.Contains(cows[1], page);
                    Assert.Contains("To Premises of:" + buyer, page);

                    // the buyer sees the cows come in under the movement document and confirms them, once
                    DataRow[] moves = buyerWs.GetMovements(true, DateTime.Today.AddDays(-1), DateTime.Today, true).Rows.Cast<DataRow>().ToArray();
                    Assert.Equal(new[] { cows[0], cows[1] }, moves.Select(r => r["NationalID"].ToString()).OrderBy(t => t));
                    Assert.Equal("HerdNo: " + seller, moves[0]["FromTo"]);
                    ArrayList animals = new ArrayList { cows[0], cows[1] };
                    Assert.True(buyerWs.BuyerConfirmation(animals, moves[0]["MoveDocument"].ToString(), "", seller, today), buyerWs.ErrorMessage);
                    Assert.False(buyerWs.BuyerConfirmation(animals, moves[0]["MoveDocument"].ToString(), "", seller, today));
                    Assert.Contains("already confirmed", buyerWs.ErrorMessage);
                    Assert.Equal(buyer, buyerWs.GetAnimalMoves(cows[0]).Rows.Cast<DataRow>().Single()["ToHerd"]);

                    // the buyer, who has the cow on its records, sends her to the abattoir (its address on that MC2); the seller
                    // sees both cows gone to the buyer, and a cow that has left is refused
                    farmCow(buyerID, cows[0]);
                    mc2 = buyerWs.NotifyMovement("04999", 1, "|" + cows[0], today, "A", false, out done);
                    Assert.True(done, buyerWs.ErrorMessage);
                    Assert.Contains("Dungannon Meats", AnimalJobTests.PageText(mc2, 1));
                    Assert.Equal("A04999, Dungannon Meats", buyerWs.GetMovements(false, DateTime.Today, DateTime.Today, false).Rows[0]["FromTo"]);
                    Assert.Equal(new[] { "HerdNo: " + buyer, "HerdNo: " + buyer },
                        sellerWs.GetMovements(false, DateTime.Today, DateTime.Today, false).Rows.Cast<DataRow>().Select(r => r["FromTo"].ToString()));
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
            long herdID = aphisHerd(herdNo, "4403"), strangerID = aphisHerd(numbers.Next(300000, 399999).ToString(), "4404");
            string cow = "UK 9 " + herdNo + " 00001", calf = "UK 9 " + herdNo + " 00002";
            string calfRecord = "{\"animalNo\": \"" + calf + "\", \"DOB\": \"01/03/2025\", \"sex\": \"M\", \"breed\": \"LIM\", \"colour\": \"RED\", " +
                "\"damNo\": \"" + cow + "\", \"inDate\": \"01/03/2025\", \"FQAS\": \"\"}";
            using (Process aphis = startAphis("YOUR_GATEWAY_ID", aphisFarm(herdNo, "4403", "\"UK 9 " + herdNo + " 00007\"", aphisCow(cow, "01/01/2019") + ", " + calfRecord)))
            {
                try
                {
                    APHIS_WS ws = login(herdID);
                    Assert.True(ws.InitialDownload(false), ws.ErrorMessage);
                    Herd herd = new Herd(herdID);
                    Assert.Equal(2, herd.CountHerd());
                    Animal bullCalf = new Animal(Animal.GetInternalID(calf, herdID));
                    Assert.Equal(new object[] { (int)eAnimalSex.Male, cow, new DateTime(2025, 3, 1) }, new object[] { bullCalf.Sex, bullCalf.DamNationalID, bullCalf.DateOfBirth });
                    Assert.False(login(herdID).InitialDownload(false));

                    ArrayList tags;
                    Assert.True(ws.GetFreeTags(out tags));
                    Assert.Equal(new object[] { "UK 9 " + herdNo + " 00007" }, tags.ToArray());
                    string corrected, fqas, statuses;
                    ws.GetCurrentStatus(cow, herdNo, out corrected, out fqas, out statuses);
                    Assert.Equal("FQ", fqas);
                    Assert.Equal(calf, ws.GetCalfList(cow, herdNo).Rows.Cast<DataRow>().Single()["NationalID"]);

                    // a cow only the farm holds
                    farmCow(herdID, "UK 9 " + herdNo + " 00003");
                    DataSet aphisOnly, farmOnly, differing;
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
    }
}
