/*
 * Uploads animal files dropped into ABB_LOAD_DIR to the web server and sends each reply to an
 * optional serial barcode printer. Main takes a username and password, plus an optional printer
 * port that it opens and closes once at startup, so a bad port stops the program before polling
 * begins. It then loops forever. Every POLL_TIME it lists *.anl files; for each it reads the text,
 * keeps a timestamped backup, deletes the original, posts the text, and writes the server's reply
 * to the printer.
 */
using System;
using System.IO;
using System.Threading;
using System.Net;
using System.Text;
using System.IO.Ports;
using System.Collections.Generic;

/// <summary>
/// Summary description for SyncWithAbattoir
/// </summary>
class SyncWithAbattoir
{
        private const string FW_URL = "http://www.jaldezo.example";
        private const string ABB_LOAD_URL = "/public/UploadFromAbattoir.aspx";
        private const string ABB_LOAD_DIR = "C:/Aphisdata/";
        private const int POLL_TIME = 20000;
        private const int WRITE_TIMEOUT = 500;
        private const string VERSION = "1.0";

        /// <summary>
        /// Returns the whole file text, or an empty string when opening or reading throws for any
        /// reason.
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

        public static void Main(string[] args)
        {
               System.Net.HttpWebRequest objRequest;
               System.Net.HttpWebResponse objResponse = null;

               Console.WriteLine("Looking for abattoir files version 1.0");

               string line;

               // The first two arguments are required; with fewer, indexing throws before anything
               // else runs.
               string username = args[0];
               string password = args[1];
               string barcode = "";
               // Over ride barcode in to path
               if (args.Length > 2)
               {
                      barcode = args[2];
               }
               

               // Open Barocde printer port
               if (barcode != "")
               { SerialPort serialPort = new SerialPort();
                      serialPort.PortName = barcode;
                      serialPort.BaudRate = 9600;
                      serialPort.Parity = Parity.None;
                      serialPort.DataBits = 8;
                      serialPort.StopBits = StopBits.One;
                      try
                      {
                             // Opening only tests the port; it is closed at once, and each print
                             // below opens its own new SerialPort.
                             serialPort.Open();

                      }
                      catch
                      {
                             Console.WriteLine("Cannot open connection with printer please check cables and try again");
                             return;
                      }

                      serialPort.Close();
               }
               // Loop forever
               while (true)
               {
                      // POLL_TIME / 1000 prints 20, the pause in seconds between scans.
                      Console.WriteLine(string.Format("Checking for cattle every {0} seconds", POLL_TIME / 1000));

                      // Look for file containing cattle information
                      DirectoryInfo objDir = new DirectoryInfo(ABB_LOAD_DIR);
                      // Only .anl files are taken; the backup names made below end in tick digits,
                      // so later scans never pick them up.
                      FileInfo[] files = objDir.GetFiles("*.anl");

                      for (int i = 0; i < files.Length; i++)
                      {
                             Console.WriteLine("Sending cattle to JaldeZo and barcode printer");

                             // Read data from file
                             StreamReader sr = files[i].OpenText();
                             string line2 = sr.ReadToEnd();
                             // The reader is closed before the copy and delete below, which need
                             // the file released.
                             sr.Close();

                             //  Backup file incase of error
                             files[i].CopyTo("C:/Aphisdata//backup." + DateTime.Now.Ticks.ToString());
                             // Delete File
                             files[i].Delete();


                             // Open connection to JaldeZo
                             ServicePointManager.Expect100Continue = true;
                             // The credentials go in the query string, escaped with
                             // Uri.EscapeDataString; the body carries the raw file text as read.
                             objRequest = (HttpWebRequest)WebRequest.Create(string.Format("{0}/{1}?Username={2}&Password={3}", FW_URL, ABB_LOAD_URL, Uri.EscapeDataString(username), Uri.EscapeDataString(password)));
                             // Requests are sent as HTTP/1.0.
                             objRequest.ProtocolVersion = System.Net.HttpVersion.Version10;

                             objRequest.Method = "POST";
                             objRequest.ContentType = "application/x-www-form-urlencoded";


                             // Send data

                             byte[] bytesToSend = System.Text.Encoding.GetEncoding(1252).GetBytes(line2);

                             // HttpWebRequest requires ContentLength before GetRequestStream; it
                             // is the byte count after code page 1252 encoding, not the character
                             // count.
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
                               // If getting the response fails, the program exits; the source file
                               // was already deleted, so only the backup copy remains.
                               return;
                        }
                        // The reply is decoded with the same code page 1252 used for the request
                        // body.
                        StreamReader objResStream = new StreamReader(objResponse.GetResponseStream(), System.Text.Encoding.GetEncoding(1252));

                       

                             line = objResStream.ReadToEnd();

                             objResponse.Close();
                             objResStream.Close();

                             // Send to printer
                             if (barcode != "")
                             {
                                  
                                    // WRITE_TIMEOUT gives each write 500 ms before Write throws a
                                    // TimeoutException.
                                    SerialPort serialPort = new SerialPort()
                                    {
                                           PortName = barcode,
                                           BaudRate = 9600,
                                           Parity = Parity.None,
                                           DataBits = 8,
                                           StopBits = StopBits.One,
                                           WriteTimeout = WRITE_TIMEOUT
                                    };
                                    serialPort.Open();

                                    // The server reply is written unchanged to the printer port.
                                    serialPort.Write(line);

                                    serialPort.Close();
                                    


                             }

                      }

                      // Pause until next time to poll
                      Thread.Sleep(POLL_TIME);
               }
        }


}
