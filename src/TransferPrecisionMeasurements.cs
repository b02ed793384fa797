/*
 * Uploads precision measurement CSV files from READ_DIR, the directory ReadAndStoreTempPM writes
 * to, polling every 30 seconds forever. Each file is read and posted with credentials, measurement
 * type and supplier ID in the query string, then archived as a .bup copy. A failure while reading,
 * sending, reading the reply or archiving breaks out of the current scan. The remaining files then
 * wait, and all of them are tried again after the pause.
 */
using System;
using System.IO;
using System.Threading;
using System.Net;
using System.Text;
using System.IO.Ports;

/// <summary>
/// Summary desLcription for TransferPrecisionMeasurements
/// </summary>
class TransferPrecisionMeasurements
{
        private const string FW_URL = "http://www.jaldezo.example";

        private const string READ_DIR = "C:/JaldeZo/PrecisionMeasurements/";

        private const string LOAD_URL = "/public/UploadPrecisionMeasurement.aspx";

        private const int POLL_TIME = 30000;
        private const string VERSION = "1.0";

        public static void Main(string[] args)
        {
               // Declared outside the loop so the second try block can read the response obtained
               // in the first.
               System.Net.HttpWebResponse objResponse = null;

               Console.WriteLine("Starting to look for Precision measurements in " + READ_DIR);

               string line;

               string username = args[0];
               string password = args[1];
               // All four positional arguments are required, and each is escaped into the query
               // string.
               string measType = args[2];
               string supplierID = args[3];

              // Loop forever
               while (true)
               {
                      Console.WriteLine(string.Format("Checking for measurements every {0} seconds", POLL_TIME / 1000));

                      // Look for file containing precision measurements
                      DirectoryInfo objDir = new DirectoryInfo(READ_DIR);
                      FileInfo[] files = objDir.GetFiles("*.csv");

                      for (int i = 0; i < files.Length; i++)
                      {
                             Console.WriteLine("Sending measurement file to JaldeZo");

                            // A failure anywhere from opening the file to getting the response
                            // goes to the catch below and leaves the file unmoved.
                            try{
                                    // Read data from file
                                    StreamReader sr = files[i].OpenText();
                                    string line2 = sr.ReadToEnd();

                                    sr.Close();

                                   
                             // Open connection to JaldeZo
                            ServicePointManager.Expect100Continue = true;
                            // A new request is built for each file, with all four arguments
                            // escaped by Uri.EscapeDataString.
                            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(string.Format("{0}/{1}?Username={2}&Password={3}&MeasurementType={4}&SupplierID={5}",FW_URL, LOAD_URL, Uri.EscapeDataString(username), Uri.EscapeDataString(password), Uri.EscapeDataString(measType), Uri.EscapeDataString(supplierID)));
                            objRequest.ProtocolVersion = System.Net.HttpVersion.Version10;

                            objRequest.Method = "POST";
                            objRequest.ContentType = "application/x-www-form-urlencoded";


                            // Send data

                            byte[] bytesToSend = System.Text.Encoding.GetEncoding(1252).GetBytes(line2);

                            // This is the code page 1252 byte count, set before the request stream
                            // is opened.
                            objRequest.ContentLength = bytesToSend.Length;

                            // Get request Stream
                            Stream stream = objRequest.GetRequestStream();
                            // Write post data
                            stream.Write(bytesToSend, 0, bytesToSend.Length);

                            // Close Request Stream
                            stream.Close();

                            // Get response from JaldeZo
                            objResponse = (HttpWebResponse)objRequest.GetResponse();
                                   
                        }
                        catch(Exception e)
                        {
                               Console.WriteLine("Error, Cannot connect via Internet to JaldeZo please check Connection\n" + e.ToString());
                               // The break below leaves only the file loop; the outer loop then
                               // sleeps POLL_TIME and rescans, so this file is posted again.
                               Console.WriteLine("Retrying......");
                               // Set to restart main loop
                               break;
                        }
                        try
                        {
                        StreamReader objResStream = new StreamReader(objResponse.GetResponseStream(), System.Text.Encoding.GetEncoding(1252));

                             // The reply text is read but never inspected; any reply that reads
                             // without an exception counts as a successful upload.
                             line = objResStream.ReadToEnd();

                             objResponse.Close();
                             objResStream.Close();
                        }
                        catch(Exception e)
                        {
                               Console.WriteLine("Error, Cannot connect via Internet to JaldeZo please check Connection\n" + e.ToString());
                               Console.WriteLine("Retrying......");
                               // Closes the response when reading its body failed, before the scan
                               // is abandoned.
                               objResponse.Close();
                               // Set to restart main loop
                               break;
                        }

                             // Move to old file
                             Console.WriteLine("File successfully uploaded\n");
                             try
                             {
                                    // The file is copied with overwrite and then deleted; the .bup
                                    // extension keeps the copy out of the *.csv scan, and if
                                    // copying or deleting fails, the original stays to be posted
                                    // again.
                                    files[i].CopyTo(READ_DIR + files[i].Name + ".bup", true);
                                    files[i].Delete();

                             }
                             catch
                             {
                                    Console.WriteLine("Error copying file, retrying now......");
                                    // Set to restart main loop
                                    break;
                             }

                      

                      }



                      // Pause until next time to poll
                      Thread.Sleep(POLL_TIME);
               }
        }


}
