/*
 * Sends weigh-scale CSV files to the web server, polling ABB_WEIGHT_DIR forever. Each *.csv file
 * is read whole and posted with the two credential arguments. It is then moved to a .bup copy
 * unless the reply is exactly "ERROR", in which case it stays for the next scan.
 */
using System;
using System.IO;
using System.Threading;
using System.Net;
using System.Text;
using System.IO.Ports;

/// <summary>
/// Summary description for SyncWithWeighScale
/// </summary>
class SyncWithWeighScale
{
        private const string FW_URL = "http://www.jaldezo.example";

        /// <summary>
        /// The Type value is already in the query, so the credentials below are appended with
        /// "&amp;".
        /// </summary>
        private const string ABB_LOAD_URL = "/public/UploadFromAbattoir.aspx?Type=Weight";

       

        private const string ABB_WEIGHT_DIR = "C:/JaldeZo/weights/";

        /// <summary>
        /// 10000 ms, printed below as a 10-second interval.
        /// </summary>
        private const int POLL_TIME = 10000;
        private const string VERSION = "1.0";

        public static void Main(string[] args)
        {
               System.Net.HttpWebRequest objRequest;
               System.Net.HttpWebResponse objResponse = null;

               Console.WriteLine("Starting to look for Scale Weights in " + ABB_WEIGHT_DIR);

               string line;

               // Both arguments are required; if either is missing, indexing throws before the
               // loop starts.
               string username = args[0];
               string password = args[1];

              // Loop forever
               while (true)
               {
                      Console.WriteLine(string.Format("Checking for weights every {0} seconds", POLL_TIME / 1000));

                      // Look for file containing weight scale data
                      DirectoryInfo objDir = new DirectoryInfo(ABB_WEIGHT_DIR);
                      FileInfo[] files = objDir.GetFiles("*.csv");

                      for (int i = 0; i < files.Length; i++)
                      {
                             Console.WriteLine("Sending weight file to JaldeZo");

                             // Read data from file
                             StreamReader sr = files[i].OpenText();
                             string line2 = sr.ReadToEnd();

                             // Closing before the upload lets the copy and delete below act on the
                             // file.
                             sr.Close();

                            
                             // Open connection to JaldeZo
                             ServicePointManager.Expect100Continue = true;
                             // The credentials are escaped into the query; the file text goes in
                             // the body as read.
                             objRequest = (HttpWebRequest)WebRequest.Create(string.Format("{0}/{1}&Username={2}&Password={3}",FW_URL, ABB_LOAD_URL, Uri.EscapeDataString(username), Uri.EscapeDataString(password)));
                             objRequest.ProtocolVersion = System.Net.HttpVersion.Version10;

                             objRequest.Method = "POST";
                             objRequest.ContentType = "application/x-www-form-urlencoded";


                             // Send data

                             byte[] bytesToSend = System.Text.Encoding.GetEncoding(1252).GetBytes(line2);

                             // ContentLength is the encoded byte count and must be set before
                             // GetRequestStream is called.
                             objRequest.ContentLength = bytesToSend.Length;

                             // Get request Stream
                             Stream stream = objRequest.GetRequestStream();
                             // Write post data
                             stream.Write(bytesToSend, 0, bytesToSend.Length);

                             // Close Request Stream
                             stream.Close();

                             // Get response from JaldeZo
                             try
                             {
                            objResponse = (HttpWebResponse)objRequest.GetResponse();
                        }
                        catch(Exception e)
                        {
                               Console.WriteLine("Error, Cannot connect via Internet to JaldeZo please check Connection\n" + e.ToString());
                               // When the response fails, the loop skips to the next file and
                               // leaves this one to be posted again at the next scan.
                               continue;
                        }
                        StreamReader objResStream = new StreamReader(objResponse.GetResponseStream(), System.Text.Encoding.GetEncoding(1252));

                             // An exact "ERROR" leaves the file in place; any other reply,
                             // including empty, archives it below.
                             line = objResStream.ReadToEnd();

                             objResponse.Close();
                             objResStream.Close();

                          
                             // Check is error
                             if (line != "ERROR")
                             {
                                  
                                    // Move to Backup directory
                                    files[i].CopyTo(ABB_WEIGHT_DIR + files[i].Name + ".bup", true);
                                    // The delete follows an overwriting copy, so name.csv.bup
                                    // holds the latest successful upload of that name, and its
                                    // extension keeps it out of the *.csv scan.
                                    files[i].Delete();
                                   


                             }


                      }
                 
                      
                      
                      // Pause until next time to poll
                      Thread.Sleep(POLL_TIME);
               }
    }


}
