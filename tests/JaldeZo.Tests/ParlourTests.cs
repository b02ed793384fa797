/*
 * Runs the SyncWithParlour program end to end for each make of milking parlour. A Workspace runs
 * the program and records each request it sends. The tests see each request as a pair: the method
 * and URL with its query, and the body. The Parlour helpers lay out the parlour folder, installing
 * a script under the executable name each make expects along with the data that script exports.
 * The tests assert on the upload query and body, on files written for downloads, and on the logs
 * the script leaves behind. Makes whose export program runs first each have their own class,
 * because xUnit runs separate classes in parallel by default.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace JaldeZo.Tests
{
    static class Parlour
    {
        /// <summary>
        /// The query flags expected for an UP run with the BIRTHS option: births on, heats off, up
        /// on, down off.
        /// </summary>
        public const string FLAGS_UP_BIRTHS = "IncludeBirths=True&IncludeHeats=False&Up=True&Down=False";

        /// <summary>A parlour folder with the vendor program stand-in installed under pName, and the parlour's records.</summary>
        public static string Folder(Workspace w, string pName, string pDataFile, string pData)
        {
            // A null name installs no program, for makes whose files the tests write straight into
            // the folder.
            if (pName != null) w.Install("parlour/parlour-program.sh", "parlour", pName);
            // The data goes under parlour-data, from where the script exports it.
            if (pDataFile != null) w.Write("parlour/parlour-data/" + pDataFile, pData);
            // The folder is created even when nothing is installed. The trailing slash lets tests
            // append file names directly, as in dir + "FarmWiz.txt".
            Directory.CreateDirectory(w.At("parlour"));
            return w.At("parlour") + "/";
        }

        public static string Imported(Workspace w)
        {
            string log = w.At("parlour/parlour-imported.log");
            // A missing log reads as empty, so a Contains check fails instead of throwing.
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }
    }

    /// <summary>The parlour types whose export program runs before the upload (the program waits 40 s for it): a class each, to run side by side.</summary>
    public class LelyExportTests
    {
        [Fact]
        public void LelyExportIsUploadedWithItsResultsSpelledOut()
        {
            using (Workspace w = new Workspace())
            {
                string dir = Parlour.Folder(w, "taupro2.exe", "tau_prc.2", "RN201863 PD (+) 1045\n");
                string output;
                // The arguments are the direction, username, password, parlour make, mode, folder
                // and options.
                int code = w.Run("SyncWithParlour", "UP farmer secret LELY ONLINE \"" + dir + "\" BIRTHS", out output);
                Assert.True(code == 0, output);
                var request = w.Requests.Single();
                // The credentials and protocol travel in the query string, and LELY maps to the
                // Taurus2 protocol.
                Assert.StartsWith("POST /public/UploadFromParlour.aspx?Username=farmer&Password=secret&Protocol=Taurus2&Manufacturer=LELY&" + Parlour.FLAGS_UP_BIRTHS, request.Key);
                // The export's "PD (+)" is uploaded as "PD (Pos)".
                Assert.Equal("RN201863 PD (Pos) 1045\n", request.Value);
                // what JaldeZo asked the parlour for, read by the export program
                Assert.Contains("CN TAURUS Standard interface version 2.0", Parlour.Imported(w));
            }
        }
    }

    public class BoumaticExportTests
    {
        [Fact]
        public void BoumaticExportIsUploaded()
        {
            using (Workspace w = new Workspace())
            {
                string dir = Parlour.Folder(w, "bmi.exe", "bmi_prc.2", "RN2018660020189606\n");
                string output;
                // BOUMATICBMI maps to the BoumaticBMI protocol, and the SERVICES option adds
                // IncludeServices=True.
                int code = w.Run("SyncWithParlour", "UP farmer secret BOUMATICBMI ONLINE \"" + dir + "\" SERVICES", out output);
                Assert.True(code == 0, output);
                var request = w.Requests.Single();
                Assert.Contains("Protocol=BoumaticBMI&Manufacturer=BOUMATICBMI", request.Key);
                Assert.Contains("IncludeServices=True", request.Key);
                Assert.Equal("RN2018660020189606\n", request.Value);
                Assert.Contains("CN|Header information", Parlour.Imported(w));
            }
        }
    }

    public class DelavalExportTests
    {
        [Fact]
        public void DelavalExportIsReadFromTheFileIso32WasToldToWrite()
        {
            using (Workspace w = new Workspace())
            {
                string dir = Parlour.Folder(w, "Iso32.exe", "IsoOut.txt", "RN900007 heat 1045\n");
                string output;
                // DELAVAL maps to Alpro. The upload is read from IsoOut.txt, and the HEATS option
                // turns heats on and births off.
                int code = w.Run("SyncWithParlour", "UP farmer secret DELAVAL ONLINE \"" + dir + "\" HEATS", out output);
                Assert.True(code == 0, output);
                var request = w.Requests.Single();
                Assert.Contains("Protocol=Alpro&Manufacturer=DELAVAL&IncludeBirths=False&IncludeHeats=True", request.Key);
                Assert.Equal("RN900007 heat 1045\n", request.Value);
                Assert.Contains("VH900001FW   FarmManagement", Parlour.Imported(w));
            }
        }
    }

    public class WestfaliaExportTests
    {
        [Fact]
        public void WestfaliaExportIsUploadedFromTheParlourFolder()
        {
            using (Workspace w = new Workspace())
            {
                Parlour.Folder(w, "DPDataExchange.exe", "FWOutfile.txt", "SN 900044 dry 1045\n");
                string output;
                // Run in the parlour folder itself, so the relative folder ./ points there.
                int code = Programs.Run("mono", "\"" + Programs.Exe("SyncWithParlour") + "\" UP farmer secret WESTFALIA ONLINE ./ DRYOFFS", w.At("parlour"), w.Environment(), null, 120000, out output);
                Assert.True(code == 0, output);
                var request = w.Requests.Single();
                // WESTFALIA maps to ADAS, and the DRYOFFS option adds IncludeDryOffs=True.
                Assert.Contains("Protocol=ADAS&Manufacturer=WESTFALIA", request.Key);
                Assert.Contains("IncludeDryOffs=True", request.Key);
                Assert.Equal("SN 900044 dry 1045\n", request.Value);
                Assert.Contains("CN  This header was created by JaldeZo", Parlour.Imported(w));
            }
        }
    }

    public class DairymasterExportTests
    {
        [Fact]
        public void DairymasterUploadsItsProfileActivityAndVetFiles()
        {
            using (Workspace w = new Workspace())
            {
                string dir = Parlour.Folder(w, "Manager.exe", "vet.csv", "1045,Mastitis,LF\n");
                // Dairymaster needs both Manager.exe and Manal.exe installed, along with its
                // profile and activity files.
                w.Install("parlour/parlour-program.sh", "parlour", "Manal.exe");
                w.Write("parlour/parlour-data/profile.csv", "1045,Daisy\n");
                w.Write("parlour/parlour-data/DM_MooMonitor.txt", "1045,High\n");
                Directory.CreateDirectory(w.At("temp"));
                string output;
                int code = w.Run("SyncWithParlour", "UP farmer secret DAIRYMASTER ONLINE \"" + dir + "\" BIRTHS", out output,
                    w.Environment("MONO_IOMAP", "all", "TEMP", w.At("temp")), null, 200000);
                Assert.True(code == 0, output);
                var requests = w.Requests;
                // The profile and activity files go up as separate requests, marked by their query
                // suffix. The vet file goes last, as the main upload.
                Assert.Equal("1045,Daisy\n", requests.Single(r => r.Key.EndsWith("&Profile=1")).Value);
                Assert.Equal("1045,High\n", requests.Single(r => r.Key.EndsWith("&IsActivity=1")).Value);
                var main = requests.Last();
                Assert.Contains("Protocol=DairyMaster&Manufacturer=DAIRYMASTER&" + Parlour.FLAGS_UP_BIRTHS, main.Key);
                Assert.Equal("1045,Mastitis,LF\n", main.Value);
                // The calls log shows that Manager.exe was run with CSVEXPORT.
                Assert.Contains("Manager.exe CSVEXPORT", File.ReadAllText(w.At("parlour/parlour-calls.log")));
            }
        }
    }

    public class ParlourTests
    {
        [Fact]
        public void LelyDownloadIsWrittenForTheParlourAndLoaded()
        {
            using (Workspace w = new Workspace())
            {
                // The server answers the upload URL with this body, which a DOWN run writes out
                // for the parlour.
                w.Reply("UploadFromParlour.aspx", "RN201865 group 2\n");
                string dir = Parlour.Folder(w, "taupro2.exe", null, null);
                string output;
                int code = w.Run("SyncWithParlour", "DOWN farmer secret INSENTEC ONLINE \"" + dir + "\" DRAFTS GROUP Milkers ACTIVITY", out output);
                Assert.True(code == 0, output);
                var request = w.Requests.Single();
                // INSENTEC uses Taurus2 too. A download-only run sends an empty body.
                Assert.Contains("Protocol=Taurus2&Manufacturer=INSENTEC&IncludeBirths=False&IncludeHeats=False&Up=False&Down=True", request.Key);
                // The DRAFTS, GROUP Milkers and ACTIVITY options each become a query parameter.
                Assert.Contains("DownloadDraftingList=True&IncludeActivity=True", request.Key);
                Assert.Contains("GroupName=Milkers", request.Key);
                Assert.Equal("", request.Value);
                Assert.Equal("RN201865 group 2\n", File.ReadAllText(w.At("parlour/tau_ms.2")));
                // The import log is polled for up to 20 s, because it is not waited for before the
                // run returns.
                Assert.True(Programs.WaitFor(() => Parlour.Imported(w).Contains("RN201865 group 2"), 20000));
            }
        }

        [Fact]
        public void DairymasterDownloadIsImportedByManager()
        {
            using (Workspace w = new Workspace())
            {
                w.Reply("UploadFromParlour.aspx", "1045,Dry off\n");
                string dir = Parlour.Folder(w, "Manager.exe", null, null);
                Directory.CreateDirectory(w.At("C:/Program Files/Dairymaster/Dmmwin\\"));
                string output;
                int code = w.Run("SyncWithParlour", "DOWN farmer secret DAIRYMASTER ONLINE \"" + dir + "\"", out output, w.Environment("MONO_IOMAP", "all"));
                Assert.True(code == 0, output);
                // The download lands in vet.csv and is imported with the CSVIMPORT 1 Vet.DB call.
                Assert.Equal("1045,Dry off\n", File.ReadAllText(w.At("parlour/vet.csv")));
                Assert.True(Programs.WaitFor(() => Parlour.Imported(w).Contains("1045,Dry off"), 20000), output);
                Assert.Contains("CSVIMPORT 1 Vet.DB", File.ReadAllText(w.At("parlour/parlour-calls.log")));
            }
        }

        [Fact]
        public void FullwoodUploadsYieldActivityAndMainFiles()
        {
            using (Workspace w = new Workspace())
            {
                string dir = Parlour.Folder(w, null, null, null);
                // Fullwood needs no program: these three files are uploaded as they stand.
                w.Write("parlour/FarmWizYield.txt", "1045,31.5\n");
                w.Write("parlour/FarmWizActivity.txt", "1045,High\n");
                w.Write("parlour/FarmWiz.txt", "1045,Calved\n");
                string output;
                int code = w.Run("SyncWithParlour", "UP farmer secret FULLWOOD ONLINE \"" + dir + "\" BIRTHS", out output);
                Assert.True(code == 0, output);
                var requests = w.Requests;
                // Three requests, in order: the yield file and the activity file, each marked in
                // the query, then FarmWiz.txt as the main upload.
                Assert.Equal(3, requests.Count);
                Assert.EndsWith("Protocol=Crystal&Manufacturer=FULLWOOD&IsYield=1", requests[0].Key);
                Assert.Equal("1045,31.5\n", requests[0].Value);
                Assert.EndsWith("&IsActivity=1", requests[1].Key);
                Assert.Equal("1045,High\n", requests[1].Value);
                Assert.Contains("Protocol=Crystal&Manufacturer=FULLWOOD&" + Parlour.FLAGS_UP_BIRTHS, requests[2].Key);
                Assert.Equal("1045,Calved\n", requests[2].Value);
            }
        }

        [Fact]
        public void EngsDownloadGoesToTauMs3()
        {
            using (Workspace w = new Workspace())
            {
                w.Reply("UploadFromParlour.aspx", "RN3 heats\n");
                string dir = Parlour.Folder(w, null, null, null);
                string output;
                int code = w.Run("SyncWithParlour", "DOWN farmer secret ENGS ONLINE \"" + dir + "\"", out output);
                Assert.True(code == 0, output);
                // ENGS maps to Taurus3, and its download goes to tau_ms.3 rather than tau_ms.2.
                Assert.Contains("Protocol=Taurus3&Manufacturer=ENGS", w.Requests.Single().Key);
                Assert.Equal("RN3 heats\n", File.ReadAllText(w.At("parlour/tau_ms.3")));
            }
        }

        [Fact]
        public void UniformFileIsUploaded()
        {
            using (Workspace w = new Workspace())
            {
                string dir = Parlour.Folder(w, null, null, null);
                // Uniform's upload file, sent under the Uni2Sabre protocol.
                w.Write("parlour/UNI2SAB.DII", "UNI 1045 31.5\n");
                string output;
                int code = w.Run("SyncWithParlour", "UP farmer secret UNIFORM ONLINE \"" + dir + "\"", out output, w.Environment("MONO_IOMAP", "all"));
                Assert.True(code == 0, output);
                var request = w.Requests.Single();
                Assert.Contains("Protocol=Uni2Sabre&Manufacturer=UNIFORM", request.Key);
                Assert.Equal("UNI 1045 31.5\n", request.Value);
            }
        }

        [Fact]
        public void MilfosCsvIsUploadedThoughItsExcelStepCannotRunUnderMono()
        {
            using (Workspace w = new Workspace())
            {
                string dir = Parlour.Folder(w, null, null, null);
                w.Write("parlour/JaldeZo.csv", "1045,Heat,\n");
                string output;
                // The exit code is not checked. Only the CSV reaching the server as the DataFlow
                // upload is.
                w.Run("SyncWithParlour", "UP farmer secret MILFOS ONLINE \"" + dir + "\"", out output, null, "\n");
                var request = w.Requests.Single();
                Assert.Contains("Protocol=DataFlow&Manufacturer=MILFOS", request.Key);
                Assert.Equal("1045,Heat,\n", request.Value);
            }
        }

        [Fact]
        public void AfimilkUploadsTheDaysFileAndWritesTheDownload()
        {
            using (Workspace w = new Workspace())
            {
                w.Reply("UploadFromParlour.aspx", "AFI 1045 group 3\n");
                string dir = Parlour.Folder(w, null, null, null);
                // The file name carries today's date as dd-MM-yyyy. Its "+" result is uploaded as
                // "Pregnant".
                w.Write("parlour/JaldeZo - " + DateTime.Now.ToString("dd-MM-yyyy") + " 08-55.txt", "1045,Pregnancy Check,+\n");
                string output;
                int code = w.Run("SyncWithParlour", "BOTH farmer secret AFIMILK ONLINE \"" + dir + "\" SCANS", out output);
                Assert.True(code == 0, output);
                var request = w.Requests.Single();
                Assert.Contains("Protocol=AfiMilk&Manufacturer=AFIMILK", request.Key);
                // BOTH sets Up and Down, and SCANS turns on only the scans flag among the options.
                Assert.Contains("Up=True&Down=True&IncludeServices=False&IncludeDryOffs=False&IncludeScans=True", request.Key);
                Assert.Equal("1045,Pregnancy Check,Pregnant\n", request.Value);
                // The server's reply is written to Afi_Ms.dat.
                Assert.Equal("AFI 1045 group 3\n", File.ReadAllText(w.At("parlour/Afi_Ms.dat")));
            }
        }

        [Fact]
        public void OfflineUploadOnlySaysWhichFileToCopy()
        {
            using (Workspace w = new Workspace())
            {
                string dir = Parlour.Folder(w, null, null, null);
                string output;
                // OFFLINE sends nothing. It only prints which file to copy to a disc.
                int code = w.Run("SyncWithParlour", "UP farmer secret FULLWOOD OFFLINE \"" + dir + "\"", out output);
                Assert.True(code == 0, output);
                Assert.Contains("You should now copy the file " + dir + "FarmWiz.txt to a disc", output);
                Assert.Empty(w.Requests);
            }
        }

        [Fact]
        public void UnknownParlourOrModeIsRefused()
        {
            using (Workspace w = new Workspace())
            {
                string dir = Parlour.Folder(w, null, null, null);
                string output;
                // An unknown make and an unknown mode are each named in an error message. The exit
                // codes are not checked, and no request is made.
                w.Run("SyncWithParlour", "UP farmer secret MYPARLOUR ONLINE \"" + dir + "\"", out output);
                Assert.Contains("Error, unrecognised parlour type MYPARLOUR", output);
                w.Run("SyncWithParlour", "UP farmer secret LELY SOMETIMES \"" + dir + "\"", out output);
                Assert.Contains("Error, unrecognised mode SOMETIMES", output);
                Assert.Empty(w.Requests);
            }
        }
    }
}
