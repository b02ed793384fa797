/*
 * Runs the reader and bull-list sync programs end to end inside a Workspace, which each test
 * disposes when it ends. Each reader test installs reader-program.sh under two executable names in
 * a reader folder and writes the CSV files the program reads. It then runs SyncWithReader with
 * command-line arguments and, where a download or printout needs one, a canned reply for
 * UploadFromReader.aspx. The checks cover the one HTTP request the Workspace records, the files or
 * serial output that follow from the reply, and the console text. The second class runs
 * SyncWithCogentNavision against a folder under a Windows-style path and checks the bull rows in
 * the database and the files left behind.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace JaldeZo.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// Installs the same script twice, under the two executable names, and returns the folder's
        /// full path. Callers wrap that path in quotes on the command line so that a path with
        /// spaces still arrives as one argument.
        /// </summary>
        private static string readerFolder(Workspace w)
        {
            w.Install("reader/reader-program.sh", "reader", "HHR Manager.exe");
            w.Install("reader/reader-program.sh", "reader", "tagieReadP.exe");
            return w.At("reader");
        }

        [Fact]
        public void UploadSendsTheReadersTableAndLog()
        {
            using (Workspace w = new Workspace())
            {
                string dir = readerFolder(w);
                w.Write("reader/reader-data/tableUpload.csv", "UK9123456700031,Weight,512\n");
                w.Write("reader/reader-data/tableUpload log.csv", "read 1\n");
                string output;
                // Arguments in order are mode, user name, password, reader folder, reader file,
                // reader type and group. The expected URL shows how they map: Username=farmer,
                // Password=secret, Group=Heifers, Type=EID, and UP becomes Up=True&Down=False.
                int code = w.Run("SyncWithReader", "UP farmer secret \"" + dir + "\" App.hhr EID Heifers", out output);
                Assert.True(code == 0, output);
                // Single fails if the program sent no request or more than one, so an upload is
                // exactly one POST.
                var request = w.Requests.Single();
                Assert.Equal("POST /public/UploadFromReader.aspx?Username=farmer&Password=secret&Up=True&Down=False&Group=Heifers&Type=EID&UpdateAnimal=False", request.Key);
                // The two CSV files are form-encoded into dbFile and logFile. For example, the
                // comma becomes %2C, the newline %0A and the space in "read 1" becomes +.
                Assert.Equal("dbFile=UK9123456700031%2CWeight%2C512%0A&logFile=read+1%0A", request.Value);
            }
        }

        [Fact]
        public void TagieUploadSendsItsReadings()
        {
            using (Workspace w = new Workspace())
            {
                string dir = readerFolder(w);
                w.Write("reader/reader-data/tagieRead.csv", "982000123456789\n");
                string output;
                // For the TAGIE type the readings come from tagieRead.csv rather than
                // tableUpload.csv. No log file is written here, so logFile is sent empty.
                int code = w.Run("SyncWithReader", "UP farmer secret \"" + dir + "\" TAGIE TAGIE", out output);
                Assert.True(code == 0, output);
                Assert.Equal("dbFile=982000123456789%0A&logFile=", w.Requests.Single().Value);
            }
        }

        [Fact]
        public void DownloadIsLoadedIntoTheReaderOnceConfirmed()
        {
            using (Workspace w = new Workspace())
            {
                // Registers the body the Workspace will return for any request to this page; here
                // that body is the table to download.
                w.Reply("UploadFromReader.aspx", "UK9123456700031,Heifers\n");
                string dir = readerFolder(w);
                string output;
                // The null is the environment and "y\n" is typed on standard input to answer the
                // program's confirmation before it loads the reader.
                int code = w.Run("SyncWithReader", "DOWN farmer secret \"" + dir + "\" App.hhr EID", out output, null, "y\n");
                Assert.True(code == 0, output);
                Assert.Contains("Up=False&Down=True", w.Requests.Single().Key);
                // The reply is saved unchanged as tableDown.csv in the reader folder before any
                // load.
                Assert.Equal("UK9123456700031,Heifers\n", File.ReadAllText(w.At("reader/tableDown.csv")));
                // The loader's log can appear after the sync has exited, so the test polls for it
                // for up to 20000 ms instead of checking once.
                Assert.True(Programs.WaitFor(() => File.Exists(w.At("reader/reader-loaded.log")), 20000));
                string loaded = File.ReadAllText(w.At("reader/reader-loaded.log"));
                // The log holds both the reader file name and the downloaded row, which shows the
                // loader was handed the file name and the downloaded data.
                Assert.Contains("App.hhr", loaded);
                Assert.Contains("UK9123456700031,Heifers", loaded);
            }
        }

        [Fact]
        public void DownloadIsNotLoadedUnlessConfirmed()
        {
            using (Workspace w = new Workspace())
            {
                w.Reply("UploadFromReader.aspx", "UK9123456700031,Heifers\n");
                string dir = readerFolder(w);
                string output;
                // Answering "n" cancels; the exit code is not checked, only the message.
                w.Run("SyncWithReader", "DOWN farmer secret \"" + dir + "\" App.hhr EID", out output, null, "n\n");
                Assert.Contains("Transfer process has been cancelled", output);
                // Waits a second so that a loader started despite the refusal would have had time
                // to write its log; without the wait the check below could pass too early.
                System.Threading.Thread.Sleep(1000);
                Assert.False(File.Exists(w.At("reader/reader-loaded.log")));
            }
        }

        [Fact]
        public void AbattoirManagerUploadWritesTheBarcodeList()
        {
            using (Workspace w = new Workspace())
            {
                // For the ABATTOIRMANAGER type the site's reply is a barcode list that is written
                // to barcodeList.csv instead of being loaded into the reader.
                w.Reply("UploadFromReader.aspx", "BARCODE UK9123456700031\n");
                string dir = readerFolder(w);
                w.Write("reader/reader-data/tableUpload.csv", "UK9123456700031\n");
                string output;
                int code = w.Run("SyncWithReader", "UP abattoir pw \"" + dir + "\" App.hhr ABATTOIRMANAGER", out output);
                Assert.True(code == 0, output);
                Assert.Equal("BARCODE UK9123456700031\n", File.ReadAllText(w.At("reader/barcodeList.csv")));
            }
        }

        [Fact]
        public void NiAbattoirUploadPrintsTheBarcodesOnCom4()
        {
            using (Workspace w = new Workspace())
            {
                w.Reply("UploadFromReader.aspx", "^XA CPR 1 ^XZ");
                string dir = readerFolder(w);
                w.Write("reader/reader-data/tableUpload.csv", "UK9123456700031\n");
                // Ties the serial port name COM4 to the workspace file "printer". The file is
                // opened for reading before the run so the bytes the program sends to COM4 can be
                // read back after it exits.
                w.Cable("COM4", "printer");
                using (FileStream printer = new FileStream(w.At("printer"), FileMode.Open, FileAccess.Read))
                {
                    string output;
                    // Programs.Shim is preloaded through LD_PRELOAD, and the test relies on it for
                    // the program's COM4 output to reach the cabled file.
                    int code = w.Run("SyncWithReader", "UP abattoir pw \"" + dir + "\" App.hhr NIABATTOIRCPR", out output, w.Environment("LD_PRELOAD", Programs.Shim));
                    Assert.True(code == 0, output);
                    // One read of at most 64 bytes is enough because the expected printout is 13
                    // ASCII characters.
                    byte[] buffer = new byte[64];
                    int n = printer.Read(buffer, 0, buffer.Length);
                    Assert.Equal("^XA CPR 1 ^XZ", Encoding.ASCII.GetString(buffer, 0, n));
                }
            }
        }

        [Fact]
        public void UploadTheSiteRefusesIsReported()
        {
            using (Workspace w = new Workspace())
            {
                // A reply of "Error" from the site makes the program print its failure message;
                // the exit code is left unchecked.
                w.Reply("UploadFromReader.aspx", "Error");
                string dir = readerFolder(w);
                w.Write("reader/reader-data/tableUpload.csv", "UK9123456700031\n");
                string output;
                w.Run("SyncWithReader", "UP farmer secret \"" + dir + "\" App.hhr EID", out output);
                Assert.Contains("Error, upload has failed", output);
            }
        }
    }

    /// <summary>
    /// The "database" collection makes xUnit run these tests one at a time with the other database
    /// test classes, since they share one database.
    /// </summary>
    [Collection("database")]
    public class CogentNavisionTests
    {
        [Fact]
        public void BullListsAreLoadedOnceEachAndKeptAsBup()
        {
            using (Workspace w = new Workspace())
            {
                // A fresh 8-character batch number per run, so the rows read back below can only
                // be those this run loaded.
                string batch = System.Guid.NewGuid().ToString("N").Substring(0, 8);
                // Each list is a header line plus one bull. MONO_IOMAP=all, given at the run, lets
                // Mono map this Windows-style path onto the workspace.
                w.Write("C:/inetpub/navision/a.txt", "Item,Batch,Name,AiCode,HerdBook\n1001," + batch + ",Bull One,AI1,HB1\n");
                w.Write("C:/inetpub/navision/b.txt", "Item,Batch,Name,AiCode,HerdBook\n1002," + batch + ",Bull Two,AI2,HB2\n");
                string output;
                // The NavisionJaldeZo mode imports every list file in the folder.
                int code = w.Run("SyncWithCogentNavision", "NavisionJaldeZo", out output, w.Environment("MONO_IOMAP", "all"));
                Assert.True(code == 0, output);

                DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
                da.LoadDatabaseTable("BatchNo", batch, "CogentBull");
                // Both files' bulls are loaded under the batch; names are trimmed and sorted
                // because neither padding nor row order is pinned.
                Assert.Equal(new[] { "Bull One", "Bull Two" }, da.ds.Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["Name"].ToString().Trim()).OrderBy(n => n));
                // After loading, a.txt survives only as a.txt.bup and b.txt is gone from its name,
                // so a later import will not read the same lists again.
                Assert.True(File.Exists(w.At("C:/inetpub/navision/a.txt.bup")));
                Assert.False(File.Exists(w.At("C:/inetpub/navision/b.txt")));
            }
        }

        [Fact]
        public void ExportWritesTheDaysNavisionFile()
        {
            // a Cogent farm's cow served today with a straw of the Cogent stores' semen, kept at a location and bin of their lists
            EnterpriseManager.Enterprise farm = HerdStockTests.business("Cogent Farm");
            // The account number is built from the enterprise ID so the export line for this farm
            // can be picked out from any other farm's.
            farm.ThirdPartyAccountNo = "COG" + farm.EnterpriseID;
            farm.UpdateDatabase();
            long herdID = HerdStockTests.herd(farm.EnterpriseID, "Dairy");
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.StartTransaction();
            new UserManager.UserPlugIn(farm.EnterpriseID, (int)UserManager.ePlugIns.Cogent, "01/01/2025", "01/01/2030").AddToDatabaseTransaction(da);
            da.CommitTransaction();
            EnterpriseManager.SireStock semen = new EnterpriseManager.SireStock(farm.EnterpriseID, "UK", "1", "UK123", "HB1", "20", "", "01/01/2025", "", "Big Bull", "01/01/2028", 20);
            // Location and bin are passed as the IDs AddItem returns, yet the export below shows
            // their text, so the export looks the names up again.
            semen.SetCogentValues("AI77", "B12", new IDManagement.ListManager("CogentLocationList").AddItem("Depot North", 0, 0),
                new IDManagement.ListManager("CogentBinCodeList").AddItem("Bin 4", 0, 0), 2);
            semen.AddToDatabase();
            LifecycleManager.BreedingEvent ai = new LifecycleManager.BreedingEvent(LifecycleManager.eBreedingEventType.AIService);
            // Cow 41 is served today, day(0), with this semen. The sire stock ID is passed as a
            // string.
            ai.AddAIServiceEvent(LifecycleJobTests.cow(herdID, "41").InternalAnimalID, LifecycleJobTests.day(0), "", "", semen.SireStockID.ToString(), "AI tech", true, "1", farm.EnterpriseID);
            ai.AddToDatabase();
            using (Workspace w = new Workspace())
            {
                Directory.CreateDirectory(w.At("C:/inetpub/navision"));
                string output;
                int code = w.Run("SyncWithCogentNavision", "JaldeZoNavision 2", out output, w.Environment("MONO_IOMAP", "all"));
                Assert.True(code == 0, output);
                // The export file is named after the day the run happens, in ddMMyy form, followed
                // by Navision.txt.
                string[] lines = File.ReadAllLines(w.At("C:/inetpub/navision/" + System.DateTime.Now.ToString("ddMMyy") + "Navision.txt"));
                // Only one line carries this farm's account number. It must hold the account, the
                // AI code, batch, location, bin and the cow's tag in that order.
                Assert.Contains(",COG" + farm.EnterpriseID + ",1,AI77,B12,Depot North,2,Bin 4,41,", lines.Single(l => l.Contains("COG" + farm.EnterpriseID)));
                // the import beside it leaves the export alone
                code = w.Run("SyncWithCogentNavision", "NavisionJaldeZo", out output, w.Environment("MONO_IOMAP", "all"));
                Assert.True(code == 0, output);
                Assert.True(File.Exists(w.At("C:/inetpub/navision/" + System.DateTime.Now.ToString("ddMMyy") + "Navision.txt")));
            }
        }

        [Fact]
        public void UnknownModeIsRefused()
        {
            using (Workspace w = new Workspace())
            {
                string output;
                w.Run("SyncWithCogentNavision", "Sideways", out output);
                // Any mode other than the two shown is rejected with this message.
                Assert.Contains("Dont recognise paramter Sideways", output);
            }
        }
    }
}
