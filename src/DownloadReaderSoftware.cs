/*
 * Downloads a reader application file over HTTP and saves it to disk. Main takes credentials, a
 * target folder, a file name and a type from the command line. It posts an empty form to the
 * download page with the credentials and type in the query string. It reads the whole reply as
 * Windows-1252 text and passes it to writeFile, which writes it to the target file using the same
 * code page.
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
/// DownloadReaderSoftware
/// </summary>
class DownloadReaderSoftware
{
    private const string FW_URL = "http://www.herdservice.example";
    private const string READER_UL_URL = "/public/DownloadReaderSoftware.aspx";
    private const string VERSION = "1.0";

    public enum eDirection { UP = 1, DOWN, BOTH }


    /// <summary>
    /// Passing false to StreamWriter replaces any existing file instead of appending, and code page
    /// 1252 matches the one used to decode the response.
    /// </summary>
    private static void writeFile(string pFileName, string pData)
    {
        FileInfo DestFile = new FileInfo(pFileName);
        StreamWriter sw = new StreamWriter(DestFile.FullName, false, Encoding.GetEncoding(1252));
        sw.Write(pData);
        sw.Close();
    }
    public static void Main(string[] args)
    {

        HttpWebRequest httpReq;
        HttpWebResponse httpRes = null;
        string response;
        byte[] bytes;
        // Needs at least five arguments in this order; with fewer, indexing args throws before any
        // request is made.
        string username = args[0];
        string password = args[1];
        string LocalCPR = args[2];
        string filename = args[3];
        string type = args[4];

        string postDataString = "";
        
        Console.WriteLine("Starting JaldeZo Software dowloand to Reader " + VERSION);

        // Each query value is escaped, so an ampersand or space in the password cannot split the
        // query string.
        httpReq = (HttpWebRequest)WebRequest.Create(string.Format("{0}/{1}?Username={2}&Password={3}&Type={4}", FW_URL, READER_UL_URL, Uri.EscapeDataString(username), Uri.EscapeDataString(password), Uri.EscapeDataString(type)));
        httpReq.Method = "POST";
        httpReq.ContentType = "application/x-www-form-urlencoded";

        // The body is empty, so ContentLength is zero and the server's inputs come from the query
        // string.
        bytes = Encoding.GetEncoding(1252).GetBytes(postDataString);

        httpReq.ContentLength = bytes.Length;

        try
        {
            Stream stream = httpReq.GetRequestStream();

            stream.Write(bytes, 0, bytes.Length);

            stream.Close();

            Console.WriteLine("Requesting software from JaldeZo");
            httpRes = (HttpWebResponse) httpReq.GetResponse();
        }
        catch (Exception err)
        {
            Console.WriteLine("Error, Cannot connect to JaldeZo please check that Internet Connection is up\n" + err.ToString());
            // Returning here means no file is written when the connection or response fails.
            return;
        }

        StreamReader readStream = new StreamReader(httpRes.GetResponseStream(), Encoding.GetEncoding(1252));


        response = readStream.ReadToEnd();
        httpRes.Close();
        readStream.Close();       
        // The path is the folder and the file name joined with a backslash, for example folder
        // C:\Reader and file app.bin give C:\Reader\app.bin.
        writeFile(LocalCPR + @"\" + filename,response);
        
        Console.WriteLine("Reader application file downloaded");
   }
}
