/*
 * Reads one framed message of tag IDs from a serial connection and posts it to a web page. Main
 * opens the port at 115200 baud, 8 data bits, no parity and one stop bit. It then reads lines
 * until it has collected the text between a start marker, char 2, and an end marker, char 3. The
 * collected text is sent as a form POST with the username and password escaped into the query
 * string, and the reply is read and then closed.
 */
using System;
using System.ServiceModel;
using System.Data;
using Utilities;
using System.IO.Ports;
using System.Web;
using System.IO;
using System.Net;
using System.Text;
/// <summary>
/// Reads tag IDs from a serial reader connection and posts them to the web service.
/// </summary>
class ListenAndTransfer
{
    private const string FW_URL = "http://www.herdservice.example";
    private const string MSG_URL = "/public/ListenAndTransfer.aspx";
    private const string VERSION = "0.1";
    private const int READ_TIMEOUT = 500;    
    
    public static void Main(string[] args)
    {

        HttpWebRequest httpReq;
        HttpWebResponse httpRes = null;        
        bool started = false;
        string response;
        byte[] bytes;
        string IDs = "";        
        string portname = args[0];
        string username = args[1];
        string password = args[2];             

        Console.WriteLine("Starting JaldeZo CPR Transfer Program V " + VERSION);

        SerialPort _serialPort = new SerialPort();

        _serialPort.PortName = portname;
        _serialPort.BaudRate = 115200;       
        _serialPort.Parity = Parity.None;
        _serialPort.DataBits = 8;
        _serialPort.StopBits = StopBits.One;
        // With a 500 ms timeout, ReadLine throws when no full line arrives in time; the catch
        // below logs this and the loop goes on with an empty line.
        _serialPort.ReadTimeout = READ_TIMEOUT;

        try
        {
            _serialPort.Open();
        }
        catch (Exception err)
        {
            Console.WriteLine("Cant open Bluetooth connection " + err.ToString());
            return;
        }


        started = false;
        // The loop leaves only through the breaks, and both run only after char 3 is found once
        // the start marker has been seen. ReadLine drops line endings, so pieces are joined with
        // no separator: a line of char 2 then AB, followed by a line CD, char 3, EF, gives IDs =
        // ABCD.
        while (true)
        {
            
            
            string line = "";    
            int indexOfSpecial = 0;
            try
            {
                line = _serialPort.ReadLine();                
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed Reading Message " + e.ToString());
            }

            if (started)
            {


                if ((indexOfSpecial = line.IndexOf((char)3)) >= 0)
                {
                    IDs += line.Substring(0,indexOfSpecial);
                    break;
                }
                else
                    IDs += line;
            }
            else //haven't started yet
            {
                // Lines before the start marker are dropped. Replace removes every char 2 but
                // keeps any text in front of it, so that text also ends up in IDs.
                if ((indexOfSpecial = line.IndexOf((char)2)) >= 0)
                {
                    started = true;
                    IDs = line.Replace(((char)2).ToString(), "");
                    // A frame that starts and ends on the same line is complete at once.
                    if ((indexOfSpecial = IDs.IndexOf((char)3)) >= 0)
                    {
                        IDs = IDs.Substring(0, indexOfSpecial);
                        break;
                    }
                }
            }
        }      
        ServicePointManager.Expect100Continue = true;
         
        //send all them to JaldeZo
        httpReq = (HttpWebRequest)WebRequest.Create(string.Format("{0}/{1}?Username={2}&Password={3}", FW_URL, MSG_URL, Uri.EscapeDataString(username), Uri.EscapeDataString(password)));

        // The request uses HTTP 1.0, and the POST body is the whole ID string encoded in code page
        // 1252.
        httpReq.ProtocolVersion = HttpVersion.Version10;

        httpReq.Method = "POST";
        httpReq.ContentType = "application/x-www-form-urlencoded";

        bytes = Encoding.GetEncoding(1252).GetBytes(IDs);

        httpReq.ContentLength = bytes.Length;

        try
        {
            Stream stream = httpReq.GetRequestStream();

            stream.Write(bytes, 0, bytes.Length);

            stream.Close();

            httpRes = (HttpWebResponse) httpReq.GetResponse();
        }
        catch (Exception err)
        {
            Console.WriteLine("Error, Cannot connect via Internet to JaldeZo please check Connection\n" + err.ToString());
            // On failure the collected IDs are not kept or retried; the program just exits.
            return;
        }

        StreamReader readStream = new StreamReader(httpRes.GetResponseStream(), Encoding.GetEncoding(1252));

        
        response = readStream.ReadToEnd();

        httpRes.Close();
        readStream.Close();       
   }
}
