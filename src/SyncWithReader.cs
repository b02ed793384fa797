/*
 * Syncs a handheld reader with the web server through external programs, in the direction given by
 * the first argument. For UP or BOTH it moves old output files aside and starts an extraction
 * program. It then polls until that program's output file exists and can be opened exclusively.
 * Next it posts the extracted data and log with options in the query string and waits for the
 * reply. By reader type, the reply is saved as a barcode list or printed; for DOWN or BOTH it
 * becomes the download file, loaded onto the reader after the user confirms.
 */
using System;
using System.IO;
using System.Threading;
using System.Net;
using System.Text;
using System.IO.Ports;
using System.Diagnostics;

/// <summary>
/// Summary description for SyncWithReader
/// </summary>
class SyncWithReader
{
        private const string FW_URL = "http://www.jaldezo.example";
        private const string READER_UL_URL = "/public/UploadFromReader.aspx";
        /// <summary>
        /// These paths begin with a slash and are appended to barcodeDir, so "C:/R" + FW_BC_DL
        /// gives "C:/R/tableDown.csv".
        /// </summary>
        private const string FW_BC_DL = "/tableDown.csv";
        private const string FW_BC_UL = "/tableUpload";
        private const string FW_TAGIE_UL = "/tagieRead.csv";
        private const string FW_TAGIE_EXE = "/tagieReadP.exe";
        private const string FW_BARCODE = "/barcodeList.csv";

        /// <summary>
        /// 180000 ms divided by the 2000 ms step gives 90 file checks before giving up.
        /// </summary>
        private const int WAIT_FOR_RESPONSE = 180000;   // 3 mins
        private const string VERSION = "1.1";
       
        
        // Barcode Hand Held Reader
        private const string FW_BC_EXE_TFR = "/HHR Manager.exe";


        /// <summary>
        /// Returns "" when the file is missing or unreadable, so an absent log file yields an empty
        /// logFile field.
        /// </summary>
        static string readFile(string pFileName)
        {
               string line = "";
               try
               {
                      StreamReader sr = File.OpenText(pFileName);
                
                      line = sr.ReadToEnd();
                      sr.Close();
               }
               catch { }
               return line;
        }

        /// <summary>
        /// CreateText creates or truncates the file, so each call replaces earlier contents.
        /// </summary>
        static void writeFile(string pFileName, string pData)
        {
               FileInfo fi = new FileInfo(pFileName);
               StreamWriter sw = fi.CreateText();
               sw.Write(pData);
               sw.Close();

        }

        /// <summary>
        /// Moves an existing file aside by copying it to its name plus the current ticks and then
        /// deleting it. This way the wait loop can only find output written by the new run.
        /// </summary>
        static void backupFileIfExists(string pFileName)
        {
               FileInfo fi = new FileInfo(pFileName);
               if (fi.Exists)
               {
                      fi.CopyTo(pFileName + DateTime.Now.Ticks.ToString());
                      fi.Delete();

              }
        }

        /// <summary>
        /// Direction of update between Reader and JaldeZo
        /// </summary>
        public enum eDirection
        {
               /// <summary>
               /// Only the member names are used: the first argument is upper-cased and compared
               /// with UP, DOWN and BOTH, so "both" works but "3" does not.
               /// </summary>
               UP = 1, DOWN = 2, BOTH = 3
        }

        public static void Main(string[] args)
        {

               System.Net.HttpWebRequest objRequest;
               System.Net.HttpWebResponse objResponse = null;

               string upData = "";
               string logData = "";


               bool up = false;
               bool down = false;


               // The first six arguments are required; the last three are optional and positional.
               string upDown = args[0];
               string username = args[1];
               string password = args[2];
               string barcodeDir = args[3];
               string exeName = args[4];
               string readerType = args[5];
               string group = "";
               string updateAnimal = "False";
               string printCommands = "";

               if (args.Length > 6)
               {
                      group = args[6];
               }
               // An eighth argument turns on UpdateAnimal whatever its text.
               if(args.Length > 7)
               {
                      // Allow for reader to over write tag number against animal
                      updateAnimal = "True";
               }
               if (args.Length > 8)
               {
                      // String of commands for printer
                      printCommands = args[8];
               }

               Console.WriteLine("Starting JaldeZo Sync with Reader " + VERSION);
               if (upDown.ToUpper() == SyncWithReader.eDirection.UP.ToString() || upDown.ToUpper() == SyncWithReader.eDirection.BOTH.ToString())
               {
                      up = true;

                      // This is the default input for the FW_BC_EXE_TFR branch. Because FW_BC_UL
                      // starts with a slash, it matches the "{0}/{1}.csv" name used below, e.g.
                      // "C:/R//tableUpload.csv".
                      string bcInputFile = barcodeDir + "//tableUpload.csv";
                      Console.WriteLine("Transferring the information from your reader");

                      ProcessStartInfo procEx = new ProcessStartInfo();

                      // exeName picks the extractor: "TAGIE" in any case runs FW_TAGIE_EXE with no
                      // arguments, and any other value runs FW_BC_EXE_TFR.
                      if (exeName.ToUpper() == "TAGIE")
                      {
                             // Backup Tagie File
                             backupFileIfExists(string.Format("{0}/{1}", barcodeDir, FW_TAGIE_UL));

                             // Execute Tagie Exe to Extract Data from Reader

                             procEx.FileName = barcodeDir + FW_TAGIE_EXE;

                             // Set input file
                             bcInputFile = string.Format("{0}/{1}", barcodeDir, FW_TAGIE_UL);

                      }
                      else
                      {
                             Console.WriteLine("Starting Program " + FW_BC_EXE_TFR);
                             // Backup Barcode Files
                             backupFileIfExists(string.Format("{0}/{1}.csv", barcodeDir, FW_BC_UL));
                             // Both the data file and its log are moved aside, since both are read
                             // after extraction.
                             backupFileIfExists(string.Format("{0}/{1} log.csv", barcodeDir, FW_BC_UL));
                             Console.WriteLine("This may take up to 3 mins so please do not close this window..");
                             // Execute Barcode HHR Manager To Extract Data From Reader
                             procEx.FileName = barcodeDir + FW_BC_EXE_TFR;
                             // -g gets the output path, and any printCommands follow after a
                             // space.
                             procEx.Arguments = string.Format("-g {0}/{1}.csv", barcodeDir, FW_BC_UL);
                             if (printCommands != "")
                             {
                                    procEx.Arguments += " " + printCommands;
                             }
                      }

                      // Start extraction program
                      Process exProcess = Process.Start(procEx);

                      // Wait WAIT_FOR_RESPONSE for output file to be created
                      int count;
                      // The started process is not awaited; completion is detected only by the
                      // output file, checked every 2 seconds.
                      for (count = 0; count < WAIT_FOR_RESPONSE / 2000; count++)
                      {
                             // Check for output file
                             // Test file exists
                             Thread.Sleep(2000);
                             FileInfo fiCheck = new FileInfo(bcInputFile);
                             if (fiCheck.Exists)
                             {
                                    try
                                    {
                                           // Opening with FileShare.None throws IOException while
                                           // another process still has the file open, so the loop
                                           // breaks only once the file is released.
                                           using (FileStream fsCheck = fiCheck.Open(FileMode.Open, FileAccess.Read, FileShare.None)) { }
                                           break;
                                    }
                                    catch (IOException) { }

                             }


                      }

                      // count reaches 90 only when no check succeeded; a break leaves it lower.
                      if (count == WAIT_FOR_RESPONSE / 2000)
                      {
                             Console.WriteLine("Unable to extract data from reader");
                             return;
                      }

                      Console.WriteLine("Your reader has produced the info we need");
                     


               }

               // BOTH sets both flags, so one run uploads first and then writes the download file.
               if (upDown.ToUpper() == SyncWithReader.eDirection.DOWN.ToString() || upDown.ToUpper() == SyncWithReader.eDirection.BOTH.ToString())
               {
                      down = true;
               }

               if (up)
               {
                      Console.WriteLine("Transferring the information to JaldeZo");

                      // Read from file the data extracted
                      if (exeName.ToUpper() == "TAGIE")
                      {
                             // The FW_TAGIE_UL output has no log file, so logData stays empty.
                             logData = "";
                             upData = readFile(string.Format("{0}/{1}" , barcodeDir, FW_TAGIE_UL));
                      }
                      else
                      {
                             upData = readFile(string.Format("{0}/{1}.csv", barcodeDir, FW_BC_UL));
                             logData = readFile(string.Format("{0}/{1} log.csv", barcodeDir, FW_BC_UL));
                     
                      }
               }
               
     

              // Send data 
              string sendData = "dbFile=" + WebUtility.UrlEncode(upData) + "&logFile=" + WebUtility.UrlEncode(logData);
               // Open connection to JaldeZo
                ServicePointManager.Expect100Continue = true;
                // The body holds the form fields dbFile and logFile, each URL-encoded, and both
                // are empty in DOWN mode. In the query, up and down format as True or False, and
                // the string fields are escaped.
                objRequest = (HttpWebRequest)WebRequest.Create(string.Format("{0}/{1}?Username={2}&Password={3}&Up={4}&Down={5}&Group={6}&Type={7}&UpdateAnimal={8}", FW_URL, READER_UL_URL, Uri.EscapeDataString(username), Uri.EscapeDataString(password), up, down, Uri.EscapeDataString(group), Uri.EscapeDataString(readerType), updateAnimal));
                objRequest.ProtocolVersion = System.Net.HttpVersion.Version10;

                objRequest.Method = "POST";
                objRequest.ContentType = "application/x-www-form-urlencoded";

                // Send data

                byte[] bytesToSend = System.Text.Encoding.GetEncoding(1252).GetBytes(sendData);

                // This is the byte count of the code page 1252 body, set before the request stream
                // is opened, as HttpWebRequest requires.
                objRequest.ContentLength = bytesToSend.Length;

                try
                {
                       // Get request Stream
                       Stream stream = objRequest.GetRequestStream();
                       // Write post data
                       stream.Write(bytesToSend, 0, bytesToSend.Length);

                       // Close Request Stream
                       stream.Close();
                }
                catch (Exception e)
                {
                       Console.WriteLine("Error, Cannot connect via Internet to JaldeZo please check Connection\n" + e.ToString());
                       return;
                }


             // Wait 7 Mins to get response from JaldeZo

             objRequest.Timeout = 420000;
                // The 420000 ms timeout set just above gives the server up to 7 minutes to reply.
                try
                {
                        objResponse = (HttpWebResponse)objRequest.GetResponse();
                    }
                    catch (Exception e)
                    {
                           Console.WriteLine("Error, Cannot connect via Internet to JaldeZo please check Connection\n" + e.ToString());
                           return;
                    }


                    // The reply is decoded with code page 1252, matching the request body.
                    StreamReader objResStream = new StreamReader(objResponse.GetResponseStream(), System.Text.Encoding.GetEncoding(1252));

                    String downData = objResStream.ReadToEnd();

                    objResponse.Close();
                    objResStream.Close();


                    // Check for Abattoir Manager Barcode Printing
                    if (readerType.ToUpper() == "ABATTOIRMANAGER" & up)
                    {
                        // For ABATTOIRMANAGER after an upload, the reply is saved as barcodeDir
                        // plus FW_BARCODE.
                        writeFile(barcodeDir + FW_BARCODE, downData);
                    }
                    else if (readerType.ToUpper() == "NIABATTOIRCPR" & up)
                    {
                        // Print
                        Console.WriteLine("Printing barcodes\n");
                        try
                        {
                            // The printer port is fixed at COM4; any failure to open or write is
                            // reported, and the run goes on.
                            SerialPort serialPort = new SerialPort()
                            {
                                PortName = "COM4",
                                BaudRate = 9600,
                                Parity = Parity.None,
                                DataBits = 8,
                                StopBits = StopBits.One
                            };
                            serialPort.Open();

                            serialPort.Write(downData);

                            serialPort.Close();
                        }
                        catch
                        {
                               Console.WriteLine("Unable to produce barcodes as printer not connected\n");
                        }
                        
                    }

        

                // Check is error
                if (up && downData == "Error")
                {
                       // An upload reply of exactly "Error" stops here, before the download file
                       // is written or the reader is updated.
                       Console.WriteLine("Error, upload has failed please contact JaldeZo customer support. Do not update your reader with new data");
                       return;

                }
                
              

                 // In BOTH mode, downData is the reply to the upload, so the same text also
                 // becomes the download file.
                 if (down)
                    {
                        //update file
                        writeFile(barcodeDir + FW_BC_DL, downData);
                        // Ask user do to do this now?
                                Console.WriteLine("Type \"Y\" to confirm that you have transferred all the existing information on your reader to JaldeZo");
                                 // The answer is upper-cased, so "y" also confirms; anything else
                                 // cancels without starting the program.
                                 string response = Console.ReadLine().ToUpper();
                                 if (response == "Y")
                                 {
                                        // Create New Process to update file
                                        ProcessStartInfo procUp = new ProcessStartInfo();
                                        // Loading always uses FW_BC_EXE_TFR, even when exeName
                                        // chose the other extractor for the upload.
                                        procUp.FileName = barcodeDir + FW_BC_EXE_TFR;
                                       
                                        // An empty reply leaves out the data file. Otherwise the
                                        // file follows the program path: barcodeDir "C:/R" and
                                        // exeName "prog" give "-s C:/R/prog C:/R/tableDown.csv".
                                        if (downData == "")
                                        {
                                               procUp.Arguments = string.Format("-s {0}/{1}", barcodeDir, exeName);
                                              
                                        }
                                        else
                                        {
                                               procUp.Arguments = string.Format("-s {0}/{2} {0}{1}", barcodeDir, FW_BC_DL, exeName);
                                        }

                                        // Started without waiting, so the message below prints
                                        // while loading runs.
                                        Process.Start(procUp);
                                        Console.WriteLine("Information will now be loaded to your reader");
                                 }
                                 else
                                 {
                                        Console.WriteLine("Transfer process has been cancelled");
                                 }


                        

                    }
                 
             
       }

}
