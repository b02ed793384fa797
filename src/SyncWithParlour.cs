/*
 * Moves herd data between a milking-parlour program on this machine and a remote web endpoint,
 * driven entirely by positional command-line arguments. Main reads the direction, credentials,
 * parlour type, mode and parlour directory, then optional flags, and chooses a protocol plus the
 * file and program paths for that parlour type, writing a fixed request-header file first for some
 * types. For an upward sync it may start the parlour's export program and sleep, then POST the
 * exported files. For a downward sync it writes the endpoint's reply over the parlour's input file
 * and starts the import program. The helper methods only write fixed header files, read or write
 * whole files, or turn one spreadsheet sheet into CSV.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Diagnostics;
using System.Data;
using System.Data.OleDb;
using System.Threading;

    /// <summary>
    /// Has only static members and keeps no state between calls; everything a run needs lives in
    /// Main's locals.
    /// </summary>
    class SyncWithParlour
    {
        /// <summary>
        /// Every request URL is built as "{0}/{1}" from this base address and PARLOUR_URL, followed
        /// by a query string.
        /// </summary>
        const string FW_URL = "http://www.jaldezo.example";
        const string PARLOUR_URL = "/public/UploadFromParlour.aspx";
        /// <summary>
        /// Constants that start with "/" or "\\" are joined to the parlour directory by plain
        /// string concatenation, so the directory argument must not end in a separator for these.
        /// Constants without a leading separator go through Path.Combine instead.
        /// </summary>
        const string FW_T2_MS = "/tau_ms.2";
        const string FW_T3_MS = "/tau_ms.3";
        const string FW_T2_PRC = "/tau_prc.2";
        const string FW_T2_EXE = "/taupro2.exe";
        const string FW_BMI_EXE = "/bmi.exe";
        const string FW_BMI_MS = "/bmi_ms.2";
        const string FW_BMI_PRC = "/bmi_prc.2";
        const string FW_DM_EXE_EXP = "/Manager.exe";
        /// <summary>
        /// The export and import constants name the same program; the two steps differ only in the
        /// arguments Main passes.
        /// </summary>
        const string FW_DM_EXE_IMP = "/Manager.exe";
        const string FW_DM_VET = "/vet.csv";
        const string FW_DM_PRO = "/profile.csv";
        const string FW_DM_YLD = "/milking.csv";
        const string FW_DM_EXE_HEATS = "/Manal.exe";
        /// <summary>
        /// Appended to the TEMP environment variable, not to the parlour directory, to locate the
        /// activity export of the DAIRYMASTER branch.
        /// </summary>
        const string FW_DM_HEATS = "\\DM_MooMonitor.txt";
        const string FW_UNI_FILE = "\\UNI2SAB.DII";
        /// <summary>
        /// Used only as the working directory for the final import program in the DAIRYMASTER
        /// branch.
        /// </summary>
        const string FW_DM_WKG_DIR = "C:\\Program Files\\Dairymaster\\Dmmwin\\";
        const string FW_AL_EXE = "Iso32.exe";
        const string FW_AL_IN = "Infile.txt";
        const string FW_AL_OUT = "IsoOut.txt";
        const string FW_WF_EXE = "DPDataExchange.exe";
        const string FW_WF_IN = "FWInfile.txt";
        const string FW_WF_OUT = "FWOutfile.txt";
        const string FW_CY_OUT = "FarmWiz.txt";
        const string FW_CY_YLD = "FarmWizYield.txt";
        const string FW_CY_ACT = "FarmWizActivity.txt";
        const string FW_ENGS_HEATS = "/cowHeats.csv";
        const string FW_MIL_XLS = "JaldeZo.xls";
        const string FW_CSV_IN = "JaldeZo.csv";
        const string FW_AFI_IN = "Afi_Ms.dat";
        /// <summary>
        /// Milliseconds (40 s) that Main sleeps after starting an export program, because
        /// Process.Start returns at once and nothing waits for the program to exit. If both export
        /// steps run, the pause is 80 s in total.
        /// </summary>
        const int WAIT_FOR_PARLOUR = 40000;
        /// <summary>
        /// Printed in the startup banner.
        /// </summary>
        const string VERSION = "3.1";
        /// <summary>
        /// Matched by name: Main upper-cases the direction argument and compares it with ToString()
        /// of these members, so "up", "Down" and "BOTH" all work, while "1" does not. BOTH passes
        /// both the UP and the DOWN tests.
        /// </summary>
        public enum eDirection
        {
            UP = 1,
            DOWN = 2,
            BOTH = 3
        }

        /// <summary>
        /// Put into every query string through a {4} placeholder, which String.Format renders as
        /// the member name (for example "Taurus2"), not as its number.
        /// </summary>
        public enum eInterfaceProtocolType
        {
            Taurus3 = 1,
            Boumatic = 2,
            DairyMaster = 3,
            Taurus2 = 4,
            RMS = 5,
            Westfalia = 6,
            Alpro = 7,
            Crystal = 8,
            DataFlow = 9,
            AfiMilk = 10,
            Needap = 11,
            ADAS = 12,
            CrystalSDK = 13,
            Uni2Sabre = 14,
            BoumaticBMI = 15
        }

        /// <summary>
        /// Creates or truncates the header file at pBaseDirectory + FW_BMI_MS and writes the fixed
        /// lines verbatim. The same path later becomes fileToRecieve, so a downward sync overwrites
        /// this header with the endpoint's reply.
        /// </summary>
        static void createBoumaticBMIFile(string pBaseDirectory)
        {
            FileInfo configFile = new FileInfo(pBaseDirectory + FW_BMI_MS);
            StreamWriter sw = configFile.CreateText();
            sw.WriteLine("CN|Header information");
            sw.WriteLine("DH20186100000000080002015750800020157606000201681240002016822400020168408000201685080");
            sw.WriteLine("VH201861DD      20150323220927JaldeZo              JaldeZo              2.47    2.47");
            sw.WriteLine("CN End of event header standard interface");
            sw.WriteLine("CN");
            sw.WriteLine("RN2018660020189606000201729080002025130600020048803100201592061002004890310020159603100201860020");
            sw.WriteLine("EN");
            sw.WriteLine("ZN");
            sw.Close();
        }
        /// <summary>
        /// Creates or truncates the header file at pBaseDirectory + FW_T2_MS with fixed header and
        /// record lines, and is called by two branches of Main. For both, fileToRecieve is this
        /// same path, so a downward sync replaces the header with the reply.
        /// </summary>
        static void createTauPro2File(string pBaseDirectory)
        {
            FileInfo configFile = new FileInfo(pBaseDirectory + FW_T2_MS);
            StreamWriter sw = configFile.CreateText();
            sw.WriteLine("CN TAURUS Standard interface version 2.0");
            sw.WriteLine("DH20186100000000080002015750800020157606000201681240002016822400020168408000201685080");
            sw.WriteLine("VH201861DD      19970514091554IDENTO Electronics B.V. IDENTO Electronics B.V. RW1.52  STK 2.0 ");
            sw.WriteLine("CN End of event header standard interface");
            sw.WriteLine("CN");
            sw.WriteLine("RN20186300201896060002018121500020006402000201695080002000420800020005008000200513080002017430800090005908000900085010");
            sw.WriteLine("RN2018640020189606000201895020");
            sw.WriteLine("RN2018650020189606000201859010002018280630020183106300201856083");
            sw.WriteLine("RN2018660020189606000201729080002025130600020048803100201592061002004890310020159603100201860020");
            sw.WriteLine("RN20186700201896060002002730800020159506000200278040");
            sw.WriteLine("EN");
            sw.WriteLine("ZN");
            sw.Close();
        }

        /// <summary>
        /// Writes the fixed header into FW_AL_IN under pBaseDirectory using Path.Combine, so a
        /// trailing separator on the directory is harmless here. The same file is named by the
        /// program's -f argument and is the fileToRecieve target.
        /// </summary>
        static void createAlproFile(string pBaseDirectory)
        {
            FileInfo configFile = new FileInfo(Path.Combine(pBaseDirectory, FW_AL_IN));
            StreamWriter sw = configFile.CreateText();
            sw.WriteLine("CN------------------");
            sw.WriteLine("CN Header informatie off the sender");
            sw.WriteLine("DH9000010020168124000201684080");
            sw.WriteLine("VH900001FW   FarmManagement");
            sw.WriteLine("CN------------------");
            sw.WriteLine("CN Header informatie over de gebruikte data dictionary.");
            sw.WriteLine("DH90000200201685080");
            sw.WriteLine("VH900002ALPRO6DD");
            sw.WriteLine("RN90000700300001060003040640100030003508000300034080003003570800030037415000304058010003040610100030019408000351141080");
            sw.WriteLine("RN990008003000010600030013004200300133042003001360420030013904200300142042003001450420030014804200300151042");
            sw.WriteLine("EN");
            sw.WriteLine("ZN");
            sw.Close();

        }

        /// <summary>
        /// Writes a request file in which each "SN" line limits one query to a date window. The
        /// window runs from `days` days ago up to now, as two yyyyMMdd strings written back to
        /// back. Each "RN" line after it lists the fields wanted for that query.
        /// </summary>
        static void createWestfaliaFile(string pBaseDirectory)
        {
            // Width of the date window: with 14, every SN line covers the last two weeks up to and
            // including today.
            int days = 14;
            FileInfo configFile = new FileInfo(Path.Combine(pBaseDirectory, FW_WF_IN));
            StreamWriter sw = configFile.CreateText();
            sw.WriteLine("CN  This header was created by JaldeZo");
            sw.WriteLine("CN Get calving dates");
            sw.WriteLine(string.Format("SN     0  900028 80{0}{1}", DateTime.Now.AddDays(-days).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd")));
            sw.WriteLine("RN     0  900070 60  900028 80");
            sw.WriteLine("DN GET HEATS");
            sw.WriteLine(string.Format("SN     0  900055 80{0}{1}", DateTime.Now.AddDays(-days).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd")));
            sw.WriteLine("RN     0  900070 60  900055 80");
            sw.WriteLine("CN Get Inseminations");
            sw.WriteLine(string.Format("SN     0  900030 80{0}{1}", DateTime.Now.AddDays(-days).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd")));
            sw.WriteLine("RN     0  900070 60  900030 80  900076150");
            sw.WriteLine("CN Get PDs");
            sw.WriteLine(string.Format("SN     0  900059 80{0}{1}", DateTime.Now.AddDays(-days).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd")));
            sw.WriteLine("RN     0  900070 60  900059 80  900085010");
            sw.WriteLine("CN GET Dry Dates");
            sw.WriteLine(string.Format("SN     0  900044 80{0}{1}", DateTime.Now.AddDays(-days).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd")));
            sw.WriteLine("RN     0  900070 60  900044 80");
            sw.WriteLine("CN GET Milk Weights");
            sw.WriteLine(string.Format("SN     0  201729 80{0}{1}", DateTime.Now.AddDays(-days).ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMdd")));
            sw.WriteLine("RN     0  900070 6000201729 80  900042 41  900078 40");
            sw.WriteLine("TN");
            sw.WriteLine("ZN");
            sw.Close();
        }
        /// <summary>
        /// Returns the whole file as one string. File.OpenText throws if the file is missing, so
        /// the upload steps check File.Exists before calling this.
        /// </summary>
        static string readFile(string pFileName)
        {
            StreamReader sr = File.OpenText(pFileName);
            string fileContent = sr.ReadToEnd();
            sr.Close();
            return fileContent;
        }
        /// <summary>
        /// Creates or truncates pFileName and writes pData exactly as given, with no added newline.
        /// CreateText writes UTF-8, although the upload path encodes request bodies as code page
        /// 1252.
        /// </summary>
        static void writeFile(string pFileName, string pData)
        {
            FileInfo configFile = new FileInfo(pFileName);
            StreamWriter sw = configFile.CreateText();
            sw.Write(pData);
            sw.Close();
        }
        /// <summary>
        /// Expects at least six arguments: direction, username, password, parlour type, mode
        /// (OFFLINE or ONLINE) and parlour directory. Any further words are optional flags. Steps
        /// run in a fixed order: parse flags, validate mode, configure the parlour type, run the
        /// export programs, upload, write the reply, run the import program.
        /// </summary>
        public static void Main(string[] args)
        {
            HttpWebRequest request;
            HttpWebResponse response = null;
            String responseString;


            Byte[] data;

            bool births = false;
            bool heats = false;
            bool services = false;
            bool dryoffs = false;
            bool scans = false;
            bool drafts = false;
            bool activity = false;
            bool animal = false;
            bool moresOff = false;
            bool feed = false;
            bool overwriteAnimal = false;
            bool needsYieldFile = false;
            bool needsActivityFile = false;
            // Set only by the five breeding flags (BIRTHS, HEATS, SERVICES, DRYOFFS, SCANS). It
            // decides whether the main export program is started during an upward sync.
            bool callExe = false;
            string exeToCall = "";
            string exeToCallUp = "";
            string exeToCallActivity = "";
            string fileContent = "";
            string argumentsEXE = "";
            string argumentsEXEActivity = "";
            string fileToTransfer = "";
            string fileToTransferActivity = "";
            // Set from the mode argument. When it is true and an upload is due, the program only
            // tells the user which file to copy and sends nothing.
            bool isManualMode = false;
            string activityFile = "";
            string fileToSend = "";
            string fileToRecieve = "";
            string groupName = "";

            // Positional arguments; fewer than six throws IndexOutOfRangeException before anything
            // is printed.
            string direction = args[0];
            string username = args[1];
            string password = args[2];
            string parlourType = args[3];
            string mode = args[4];
            string parlourDirectory = args[5];
            // When true, no local parlour program is started in either direction, and the run
            // relies on files already present. Only the UNIFORM, FULLWOOD, ENGS, MILFOS and
            // AFIMILK branches set it to true.
            bool newdllsAreNeeded = false;

            Console.WriteLine("Starting JaldeZo Sync with Parlour V" + VERSION);

            // Flags are compared after upper-casing, so case does not matter. Unknown words are
            // ignored, and repeating a flag changes nothing.
            for (int i = 6; i < args.Length; i++)
            {
                if (args[i].ToUpper() == "BIRTHS")
                {
                    births = true;
                    callExe = true;
                }
                if (args[i].ToUpper() == "HEATS")
                {
                    heats = true;
                    callExe = true;
                }
                if (args[i].ToUpper() == "SERVICES")
                {
                    services = true;
                    callExe = true;
                }
                if (args[i].ToUpper() == "DRYOFFS")
                {
                    dryoffs = true;
                    callExe = true;
                }
                if (args[i].ToUpper() == "SCANS")
                {
                    scans = true;
                    callExe = true;
                }
                if (args[i].ToUpper() == "DRAFTS")
                {
                    drafts = true;
                }
                if (args[i].ToUpper() == "ACTIVITY")
                {
                    activity = true;
                }
                if (args[i].ToUpper() == "ANIMAL")
                {
                    animal = true;
                }
                if (args[i].ToUpper() == "OVERWRITE_ANIMAL")
                {
                    overwriteAnimal = true;
                }
                if (args[i].ToUpper() == "MOVES_OFF")
                {
                    moresOff = true;
                }
                if (args[i].ToUpper() == "FEED")
                {
                    feed = true;
                }
                // GROUP takes the following argument as the group name; that following word is
                // also tested as a flag on the next pass. For example, "GROUP HEATS" sets the
                // group name to "HEATS" and also turns on heats.
                if (args[i].ToUpper() == "GROUP")
                {
                    groupName = args[i + 1];
                }
            }

            // Only OFFLINE or ONLINE, in any case, are accepted. Anything else ends the run before
            // any parlour file is created.
            if (mode.ToUpper() == "OFFLINE")
            {
                isManualMode = true;

            }
            else if (mode.ToUpper() == "ONLINE")
            {
                isManualMode = false;
            }
            else
            {
                Console.WriteLine("Error, unrecognised mode " + mode);
                return;
            }

            eInterfaceProtocolType protocol;
            // Each branch sets the protocol and only the paths that later steps use for that type;
            // paths a branch leaves out stay as empty strings. For example, "lely" upper-cases to
            // "LELY", writes the Taurus 2 header and selects Taurus2, while "needap" selects
            // Needap with the same files.
            if (parlourType.ToUpper() == "LELY" || parlourType.ToUpper() == "NEEDAP" || parlourType.ToUpper() == "INSENTEC")
            {
                createTauPro2File(parlourDirectory);
                if (parlourType.ToUpper() == "NEEDAP")
                {
                    protocol = eInterfaceProtocolType.Needap;
                }
                else
                {
                    protocol = eInterfaceProtocolType.Taurus2;
                }
                exeToCall = parlourDirectory + FW_T2_EXE;
                exeToCallUp = parlourDirectory + FW_T2_EXE;
                fileToSend = parlourDirectory + FW_T2_PRC;
                // The reply from the endpoint is written over the header file that
                // createTauPro2File just produced.
                fileToRecieve = parlourDirectory + FW_T2_MS;
            }
            else if (parlourType.ToUpper() == "BOUMATICBMI")
            {
                createBoumaticBMIFile(parlourDirectory);
                protocol = eInterfaceProtocolType.BoumaticBMI;
                exeToCall = parlourDirectory + FW_BMI_EXE;
                exeToCallUp = parlourDirectory + FW_BMI_EXE;
                fileToSend = parlourDirectory + FW_BMI_PRC;
                fileToRecieve = parlourDirectory + FW_BMI_MS;
                newdllsAreNeeded = false;
            }
            else if (parlourType.ToUpper() == "UNIFORM")
            {
                // Only an outgoing file is set; with newdllsAreNeeded true, the file must already
                // exist when the upload runs.
                protocol = eInterfaceProtocolType.Uni2Sabre;
                fileToSend = parlourDirectory + FW_UNI_FILE;
                newdllsAreNeeded = true;

            }
            else if (parlourType.ToUpper() == "DAIRYMASTER")
            {
                protocol = eInterfaceProtocolType.DairyMaster;
                exeToCall = parlourDirectory + FW_DM_EXE_EXP;
                exeToCallUp = parlourDirectory + FW_DM_EXE_IMP;
                fileToSend = parlourDirectory + FW_DM_VET;
                fileToRecieve = parlourDirectory + FW_DM_VET;
                // This branch reuses activityFile for the profile CSV and fileToTransfer for the
                // yield CSV; the upload section reads them in that sense.
                activityFile = parlourDirectory + FW_DM_PRO;
                fileToTransfer = parlourDirectory + FW_DM_YLD;
                string mooMonitorPath = Environment.GetEnvironmentVariable("TEMP");
                string mooMonitorFile = mooMonitorPath + FW_DM_HEATS;
                // The default arguments are the import command, which the final import step uses.
                // They become the export command only when the direction is exactly UP. For BOTH
                // they stay the import command, and the export launch overrides its own arguments
                // for this protocol.
                argumentsEXE = String.Format("CSVIMPORT 1 Vet.DB \"{0}\\Vet.csv\" ALLOWINSERT Exit\n", parlourDirectory);
                if (direction.ToUpper() == eDirection.UP.ToString())
                {
                    argumentsEXE = String.Format("CSVEXPORT \"{0}\" Exit\n", parlourDirectory);
                }
                // Specific DLL for Cows going to heat fetch
                if (File.Exists(parlourDirectory + FW_DM_EXE_HEATS))
                {
                    // The separate activity export is set up only if that program exists in the
                    // parlour directory; otherwise exeToCallActivity stays unset and the activity
                    // launch is skipped.
                    exeToCallActivity = parlourDirectory + FW_DM_EXE_HEATS;
                    argumentsEXEActivity = String.Format("CSVEXPORT Exit\n");
                }
                // Set regardless of whether the activity program exists; the upload step checks
                // whether the file is present.
                fileToTransferActivity = mooMonitorFile;
                newdllsAreNeeded = false;

            }
            else if (parlourType.ToUpper() == "DELAVAL")
            {
                createAlproFile(parlourDirectory);
                protocol = eInterfaceProtocolType.Alpro;
                exeToCall = Path.Combine(parlourDirectory, FW_AL_EXE);
                exeToCallUp = Path.Combine(parlourDirectory, FW_AL_EXE);
                fileToSend = Path.Combine(parlourDirectory, FW_AL_OUT);
                fileToRecieve = Path.Combine(parlourDirectory, FW_AL_IN);
                // Only placeholders {0} and {2} appear in the pattern. With parlour directory D
                // this gives "-f D\Infile.txt -o D\IsoOut.txt -l D\isoLog.txt", and the -o path is
                // the same file as fileToSend.
                argumentsEXE = String.Format("-f {2}\\{0} -o {2}\\IsoOut.txt -l {2}\\isoLog.txt", FW_AL_IN, fileToSend, parlourDirectory);
                newdllsAreNeeded = false;
            }
            else if (parlourType.ToUpper() == "WESTFALIA")
            {
                createWestfaliaFile(parlourDirectory);
                protocol = eInterfaceProtocolType.ADAS;
                exeToCall = Path.Combine(parlourDirectory, FW_WF_EXE);
                exeToCallUp = Path.Combine(parlourDirectory, FW_WF_EXE);
                fileToSend = Path.Combine(parlourDirectory, FW_WF_OUT);
                fileToRecieve = Path.Combine(parlourDirectory, FW_WF_IN);
                // The input and output files are named without a directory, so the program
                // resolves them against its own current directory.
                argumentsEXE = String.Format(" {0} {1} -A-E -T", FW_WF_IN, FW_WF_OUT);
            }
            else if (parlourType.ToUpper() == "FULLWOOD")
            {
                createTauPro2File(parlourDirectory);
                // The yield file path goes into activityFile and the activity file path into
                // fileToTransfer. The upload step sends the first with IsYield=1 and the second
                // with IsActivity=1, which matches their contents.
                protocol = eInterfaceProtocolType.Crystal;
                exeToCall = parlourDirectory + FW_T2_EXE;
                exeToCallUp = parlourDirectory + FW_T2_EXE;
                fileToSend = Path.Combine(parlourDirectory, FW_CY_OUT);
                activityFile = Path.Combine(parlourDirectory, FW_CY_YLD);
                fileToTransfer = Path.Combine(parlourDirectory, FW_CY_ACT);
                fileToRecieve = parlourDirectory + FW_T2_MS;
                newdllsAreNeeded = true;
            }

            else if (parlourType.ToUpper() == "ENGS")
            {
                protocol = eInterfaceProtocolType.Taurus3;

                // The heats CSV is uploaded with IsActivity=1. On a downward sync the reply to
                // that upload is written to the Taurus 3 file.
                fileToTransfer = parlourDirectory + FW_ENGS_HEATS;
                fileToRecieve = parlourDirectory + FW_T3_MS;
                newdllsAreNeeded = true;

            }
            else if (parlourType.ToUpper() == "MILFOS")
            {
                protocol = eInterfaceProtocolType.DataFlow;
                // The conversion runs whenever this type is chosen, even for a DOWN-only run. It
                // produces the CSV that becomes the body of the final upload.
                convertExcelToCSV(parlourDirectory + FW_MIL_XLS, "Sheet1", parlourDirectory + FW_CSV_IN);
                fileToSend = parlourDirectory + FW_CSV_IN;
                newdllsAreNeeded = true;
            }
            else if (parlourType.ToUpper() == "AFIMILK")
            {
                protocol = eInterfaceProtocolType.AfiMilk;
                fileToRecieve = parlourDirectory + FW_AFI_IN;
                // The file name comes from today's date in day-month-year order plus fixed text,
                // so only a file exported on the same day is picked up.
                fileToSend = parlourDirectory + String.Format("JaldeZo - {0} 08-55.txt", DateTime.Now.ToString("dd-MM-yyyy"));
                newdllsAreNeeded = true;
            }
            else
            {
                Console.WriteLine("Error, unrecognised parlour type " + parlourType);
                return;
            }

            // UP or BOTH turns on the upload (needsYieldFile). Local export programs run only for
            // types that do not have newdllsAreNeeded set.
            if (direction.ToUpper() == eDirection.UP.ToString() || direction.ToUpper() == eDirection.BOTH.ToString())
            {
                needsYieldFile = true;
                if (!newdllsAreNeeded)
                {
                    if (callExe)
                    {
                        Console.WriteLine("Telling your parlour what info we want to transfer");
                        Console.WriteLine("Starting Program " + exeToCallUp);
                        ProcessStartInfo proc = new ProcessStartInfo();
                        proc.FileName = exeToCallUp;
                        if (argumentsEXE != "")
                        {
                            proc.Arguments = argumentsEXE;
                        }
                        // For this protocol the export command replaces whatever argumentsEXE
                        // held, so a BOTH run still exports here and keeps the import command for
                        // later.
                        if (protocol == eInterfaceProtocolType.DairyMaster)
                        {
                            proc.Arguments = String.Format("CSVEXPORT \"{0}\" Exit\n", parlourDirectory);
                        }
                        // Start does not block. The fixed sleep is the only pause before the
                        // output files are read, so a slower export may not be finished by then.
                        Process.Start(proc);
                        Thread.Sleep(WAIT_FOR_PARLOUR);
                        Console.WriteLine("Your parlour has produced the breeding info we need");
                    }

                    // Runs whenever an activity program was found, even if no breeding flag set
                    // callExe.
                    if (exeToCallActivity != "")
                    {
                        Console.WriteLine("Starting Program " + exeToCallActivity);
                        ProcessStartInfo procActivity = new ProcessStartInfo();
                        procActivity.FileName = exeToCallActivity;
                        if (argumentsEXEActivity != "")
                        {
                            procActivity.Arguments = argumentsEXEActivity;
                        }
                        Process.Start(procActivity);
                        Thread.Sleep(WAIT_FOR_PARLOUR);
                        Console.WriteLine("Your parlour has produced the activity data we need");
                    }
                }

            }
            // DOWN or BOTH turns on needsActivityFile. Despite its name, it controls the Down=
            // query value, writing the reply back to the parlour, and running the import program.
            if (direction.ToUpper() == eDirection.DOWN.ToString() || direction.ToUpper() == eDirection.BOTH.ToString())
            {
                needsActivityFile = true;
            }

            // In offline mode with an upload due, the program prints the path and sends nothing. A
            // BOTH run still reaches the import step at the end.
            if (isManualMode && needsYieldFile)
            {
                Console.WriteLine(String.Format("You should now copy the file {0} to a disc to transfer manually", fileToSend));
            }
            else
            {
                // Reached when online, or when offline with no upload due. In a DOWN-only run no
                // file is read, fileContent keeps its initial value, and the final POST goes out
                // with a zero-length body.
                if (needsYieldFile)
                {
                    // This branch sends up to three extra uploads before the main one: the profile
                    // CSV (Profile=1), the yield CSV, and the activity file (IsActivity=1). Each
                    // is sent only if its file exists.
                    if (parlourType.ToUpper() == "DAIRYMASTER")
                    {
                        // Upload profile file to FW
                        request = (HttpWebRequest)WebRequest.Create(String.Format("{0}/{1}?Username={2}&Password={3}&Protocol={4}&Manufacturer={5}&Profile=1", FW_URL, PARLOUR_URL, Uri.EscapeDataString(username),
                            Uri.EscapeDataString(password), protocol, parlourType));
                        request.Method = "POST";
                        request.ContentType = "application/x-www-form-urlencoded";
                        if (File.Exists(activityFile))
                        {
                            fileContent = readFile(activityFile);
                            // The body is encoded as code page 1252. ContentLength is taken from
                            // the encoded byte count and must be set before GetRequestStream is
                            // called.
                            data = Encoding.GetEncoding(1252).GetBytes(fileContent);
                            request.ContentLength = data.Length;

                            Stream dataStream = request.GetRequestStream();
                            dataStream.Write(data, 0, data.Length);
                            dataStream.Close();
                            Console.WriteLine("Transferring the Dairy Master profile file to JaldeZo to add any new Freezebrands");
                            // A failed request ends the whole run, so the later uploads, the reply
                            // write-back and the import program are all skipped.
                            try
                            {
                                response = (HttpWebResponse)request.GetResponse();
                            }
                            catch (Exception exc)
                            {
                                Console.WriteLine("Error, Cannot connect to JaldeZo please check that Internet Connection is up\n" + exc.ToString());
                                return;
                            }

                            StreamReader reader1 = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(1252));
                            responseString = reader1.ReadToEnd();
                            response.Close();
                            reader1.Close();
                        }

                        // Upload yield file to FW

                        if (File.Exists(fileToTransfer))
                        {
                            // The query repeats the selected breeding flags; booleans are
                            // formatted as "True" or "False", and Up/Down carry the direction.
                            request = (HttpWebRequest)WebRequest.Create(String.Format("{0}/{1}?Username={2}&Password={3}&Protocol={4}&Manufacturer={5}&IncludeBirths={6}&IncludeHeats={7}&Up={8}&Down={9}&IncludeServices={10}&IncludeDryOffs={11}&IncludeScans={12}", FW_URL, PARLOUR_URL, Uri.EscapeDataString(username),
                                Uri.EscapeDataString(password), protocol, parlourType, births, heats, needsYieldFile, needsActivityFile, services, dryoffs, scans));
                            request.Method = "POST";
                            request.ContentType = "application/x-www-form-urlencoded";

                            fileContent = readFile(fileToTransfer);
                            data = Encoding.GetEncoding(1252).GetBytes(fileContent);
                            request.ContentLength = data.Length;

                            Stream dataStream = request.GetRequestStream();
                            dataStream.Write(data, 0, data.Length);
                            dataStream.Close();
                            Console.WriteLine("Now Transferring the Dairy Master yield file to JaldeZo to add any new yields");
                        }

                        // Upload Moo file to FW
                        if (File.Exists(fileToTransferActivity))
                        {
                            // Marked IsActivity=1 and sent with the current direction values; the
                            // reply is read and then discarded.
                            request = (HttpWebRequest)WebRequest.Create(String.Format("{0}/{1}?Username={2}&Password={3}&Protocol={4}&Manufacturer={5}&Up={6}&Down={7}&IsActivity=1", FW_URL, PARLOUR_URL, Uri.EscapeDataString(username),
                                Uri.EscapeDataString(password), protocol, parlourType, needsYieldFile, needsActivityFile));
                            request.Method = "POST";
                            request.ContentType = "application/x-www-form-urlencoded";

                            fileContent = readFile(fileToTransferActivity);
                            data = Encoding.GetEncoding(1252).GetBytes(fileContent);
                            request.ContentLength = data.Length;
                            Stream dataStream = request.GetRequestStream();
                            dataStream.Write(data, 0, data.Length);
                            dataStream.Close();
                            Console.WriteLine("Transferring the Moo monitor file to JaldeZo to transfer high activity");
                            try
                            {
                                response = (HttpWebResponse)request.GetResponse();
                            }
                            catch (Exception exc)
                            {
                                Console.WriteLine("Error, Cannot connect to JaldeZo please check that Internet Connection is up\n" + exc.ToString());
                                return;
                            }
                            StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(1252));
                            responseString = reader.ReadToEnd();
                            response.Close();
                            reader.Close();
                        }
                    }

                    else if (parlourType.ToUpper() == "FULLWOOD" || parlourType.ToUpper() == "ENGS")
                    {
                        // Upload yield file to FW
                        if (File.Exists(activityFile))
                        {
                            request = (HttpWebRequest)WebRequest.Create(String.Format("{0}/{1}?Username={2}&Password={3}&Protocol={4}&Manufacturer={5}&IsYield=1", FW_URL, PARLOUR_URL, Uri.EscapeDataString(username),
                                Uri.EscapeDataString(password), protocol, parlourType));
                            request.Method = "POST";
                            request.ContentType = "application/x-www-form-urlencoded";
                            fileContent = readFile(activityFile);
                            data = Encoding.GetEncoding(1252).GetBytes(fileContent);
                            request.ContentLength = data.Length;
                            Stream dataStream = request.GetRequestStream();
                            dataStream.Write(data, 0, data.Length);
                            dataStream.Close();
                            Console.WriteLine("Transferring the Cyrstal yield file to JaldeZo to add any new yields");
                            try
                            {
                                response = (HttpWebResponse)request.GetResponse();
                            }
                            catch (Exception exc)
                            {
                                Console.WriteLine("Error, Cannot connect to JaldeZo please check that Internet Connection is up\n" + exc.ToString());
                                return;
                            }

                            StreamReader reader1 = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(1252));
                            responseString = reader1.ReadToEnd();
                            response.Close();
                            reader1.Close();
                        }

                        if (File.Exists(fileToTransfer))
                        {
                            request = (HttpWebRequest)WebRequest.Create(String.Format("{0}/{1}?Username={2}&Password={3}&Protocol={4}&Manufacturer={5}&IsActivity=1", FW_URL, PARLOUR_URL, Uri.EscapeDataString(username),
                                Uri.EscapeDataString(password), protocol, parlourType));
                            request.Method = "POST";
                            request.ContentType = "application/x-www-form-urlencoded";

                            fileContent = readFile(fileToTransfer);
                            data = Encoding.GetEncoding(1252).GetBytes(fileContent);
                            request.ContentLength = data.Length;
                            Stream dataStream = request.GetRequestStream();
                            dataStream.Write(data, 0, data.Length);
                            dataStream.Close();
                            Console.WriteLine("Transferring the increased activity file to JaldeZo");
                            try
                            {
                                response = (HttpWebResponse)request.GetResponse();
                            }
                            catch (Exception exc)
                            {
                                Console.WriteLine("Error, Cannot connect to JaldeZo please check that Internet Connection is up\n" + exc.ToString());
                                return;
                            }
                            StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(1252));
                            responseString = reader.ReadToEnd();
                            response.Close();
                            reader.Close();

                            // Only ENGS writes this intermediate reply into its receive file.
                            // Other types get their write-back from the final request.
                            if (needsActivityFile && parlourType.ToUpper() == "ENGS")
                            {
                                Console.WriteLine("Loading your parlour with information from JaldeZo");
                                writeFile(fileToRecieve, responseString);
                            }
                        }
                        // Ends the run if the main outgoing file is absent, before the final
                        // request is built.
                        if (!File.Exists(fileToSend))
                        {
                            Console.WriteLine("No file found " + fileToSend);
                            return;
                        }

                        request = (HttpWebRequest)WebRequest.Create(String.Format("{0}/{1}?Username={2}&Password={3}&Protocol={4}&Manufacturer={5}&IncludeBirths={6}&IncludeHeats={7}&Up={8}&Down={9}&IncludeServices={10}&IncludeDryOffs={11}&IncludeScans={12}&GroupName={13}", FW_URL, PARLOUR_URL, Uri.EscapeDataString(username),
                            Uri.EscapeDataString(password), protocol, parlourType, births, false, needsYieldFile, needsActivityFile, false, false, false, Uri.EscapeDataString(groupName)));
                        request.Method = "POST";
                        request.ContentType = "application/x-www-form-urlencoded";
                    }
                    // This check applies to every parlour type on the upload path: a missing
                    // export file stops the run and no data is sent.
                    if (!File.Exists(fileToSend))
                    {
                        Console.WriteLine("No file found " + fileToSend);
                        return;
                    }
                    fileContent = readFile(fileToSend);
                }

                // Rewrites result codes before the main upload: "PD (+)" becomes "PD (Pos)" and
                // "Pregnancy Check,+" becomes "Pregnancy Check,Pregnant". Every occurrence is
                // replaced.
                fileContent = fileContent.Replace("PD (+)", "PD (Pos)");
                fileContent = fileContent.Replace("Pregnancy Check,+", "Pregnancy Check,Pregnant");
                // The main request carries every flag from the command line. Username, password
                // and group name are escaped with Uri.EscapeDataString; the other values are plain
                // enum names or True/False.
                request = (HttpWebRequest)WebRequest.Create(String.Format("{0}/{1}?Username={2}&Password={3}&Protocol={4}&Manufacturer={5}&IncludeBirths={6}&IncludeHeats={7}&Up={8}&Down={9}&IncludeServices={10}&IncludeDryOffs={11}&IncludeScans={12}&DownloadDraftingList={13}&IncludeActivity={14}&IncludeAnimalUpdates={15}&OverwriteAnimal={16}&IncludeMovesOff={17}&GroupName={18}&IncludeFeed={19}", FW_URL, PARLOUR_URL, Uri.EscapeDataString(username),
                    Uri.EscapeDataString(password), protocol, parlourType, births, heats, needsYieldFile, needsActivityFile, services, dryoffs, scans, drafts, activity, animal, overwriteAnimal, moresOff, Uri.EscapeDataString(groupName), feed));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // Ten minutes (600000 ms), set only on this request; the earlier uploads keep the
                // HttpWebRequest default timeout.
                request.Timeout = 600000;
                data = Encoding.GetEncoding(1252).GetBytes(fileContent);
                request.ContentLength = data.Length;
                Stream dataStream1 = request.GetRequestStream();
                dataStream1.Write(data, 0, data.Length);
                dataStream1.Close();
                Console.WriteLine("Synchronising with JaldeZo...............");
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (Exception exc)
                {
                    Console.WriteLine("Error, Cannot connect to JaldeZo please check that Internet Connection is up\n" + exc.ToString());
                    return;
                }
                // Console.WriteLine(object) prints the response object's ToString() result, not
                // the body; the body is read just below.
                Console.WriteLine(response);
                StreamReader reader2 = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(1252));

                responseString = reader2.ReadToEnd();
                response.Close();
                reader2.Close();
                // On DOWN or BOTH, the reply text replaces the parlour's receive file; for types
                // that wrote a header at start, that header is overwritten.
                if (needsActivityFile)
                {
                    Console.WriteLine("Loading your parlour with information from JaldeZo");
                    writeFile(fileToRecieve, responseString);
                }
            }
            // The import step runs for DOWN or BOTH whenever the type launches local programs,
            // including offline runs. The program is started and not awaited, so the success
            // message only means it was launched.
            if (needsActivityFile && !newdllsAreNeeded)
            {
                ProcessStartInfo procStart = new ProcessStartInfo();
                Console.WriteLine("Starting Program " + exeToCall + " with parameters " + argumentsEXE);
                procStart.FileName = exeToCall;
                if (parlourType.ToUpper() == "DAIRYMASTER")
                {
                    // Only this type gets a fixed working directory; the others inherit the
                    // current directory of this process.
                    procStart.WorkingDirectory = FW_DM_WKG_DIR;
                }
                if (argumentsEXE != "")
                {
                    procStart.Arguments = argumentsEXE;
                }
                Process.Start(procStart);
                Console.WriteLine("Information successfully loaded to your parlour");
            }
        }
        /// <summary>
        /// Reads one worksheet through the OLE DB provider and writes each row as its cell values,
        /// each followed by a comma. For example, a row holding A and 5 becomes "A,5,". HDR=Yes
        /// treats the first sheet row as column names, so it is not written out. IMEX=1 reads
        /// mixed-type columns as text. Values are not quoted, so a comma inside a cell adds an
        /// extra column.
        /// </summary>
        private static void convertExcelToCSV(string sourceFile, string worksheetName, string targetFile)
        {
            string connstring = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" +
                         sourceFile + "; " + "Extended Properties=\"Excel 12.0 Xml;HDR=Yes;IMEX=1\"";
            OleDbConnection oledbconn = null;
            StreamWriter sw = null;
            OleDbCommand oledbcmd = null;
            OleDbDataAdapter da = null;
            try
            {
                oledbconn = new OleDbConnection(connstring);
                oledbconn.Open();
                oledbcmd = new OleDbCommand("SELECT * FROM [" +
                       worksheetName + "$]", oledbconn);

                oledbcmd.CommandType = CommandType.Text;
                // The target file is created before the query runs, so a later failure can leave
                // it empty or partly written.
                sw = new StreamWriter(targetFile);
                da = new OleDbDataAdapter(oledbcmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                // Runs through rows 0 to Count-1 and, inside each row, all columns in order; an
                // empty sheet produces an empty file.
                for (int rowNum = 0; rowNum <= dt.Rows.Count - 1; rowNum++)
                {
                    string line = "";
                    for (int colNum = 0; colNum <= dt.Columns.Count - 1; colNum++)
                    {
                        line = line + dt.Rows[rowNum][colNum].ToString() + ",";
                    }
                    sw.WriteLine(line);
                }

                Console.WriteLine();
                Console.WriteLine("Done! Your " + sourceFile +
                   " has been converted into " + targetFile + ".");
                Console.WriteLine();
                return;
            }
            catch (Exception ex)
            {
                // Any failure is printed and then waits for Enter; after that the method returns
                // normally, so Main carries on with whatever CSV exists.
                Console.WriteLine(ex.ToString());
                Console.ReadLine();
                return;
            }
            finally
            {
                // Closes the connection only if it is open, then disposes the connection, command,
                // adapter and writer. Each is checked for null, because a failure can occur before
                // some of them are created.
                if (oledbconn != null)
                {
                    if (oledbconn.State == ConnectionState.Open)
                    {
                        oledbconn.Close();
                    }
                    oledbconn.Dispose();
                }
                if (oledbcmd != null)
                {
                    oledbcmd.Dispose();
                }
                if (da != null)
                {
                    da.Dispose();
                }
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }
    }
