/*
 * Checks the clock every hour and, when the local hour is 10, sends one GET to the batch
 * registration page, then waits an hour and repeats forever. The response is closed unread, and
 * any failure is only printed to the console.
 */
using System;
using System.IO;
using System.Web;
using Utilities;
using System.Net;
using System.Data.SqlClient;

/// <summary>
/// Triggers the batch APHIS registration run once the hour of day is 10
/// </summary>
class AphisReg
{
    private const string FW_URL = "http://www.herdservice.example";
    private const string APHIS_REG_URL = "/public/BatchAphisReg.aspx?Password=YOUR_BATCH_PASSWORD&UserID=1";
    private const int HOUR_WAIT = 3600000; 
    public static void Main()
    {
        while (true)
        {
            // Checks come an hour apart, so a check may land anywhere in the 10 o'clock hour. For
            // example, a check at 9:40 finds hour 9 and sleeps until 10:40, when hour 10 lets the
            // run go ahead.
            while (DateTime.Now.Hour != 10)
                {
                    //until the run hour just sleep
                    Console.WriteLine("Waking up to check at " + DateTime.Now.ToString());
                    System.Threading.Thread.Sleep(HOUR_WAIT);
                }         

                Console.WriteLine("Running through registrations at " + DateTime.Now.ToString());

                HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(FW_URL + APHIS_REG_URL);

                // In milliseconds: 1,800,000 / 60,000 = 30 minutes.
                httpReq.Timeout = 1800000; //30 min

                try
                {
                    HttpWebResponse httpRes = (HttpWebResponse)httpReq.GetResponse();
                    httpRes.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Batch APHIS reg call timeout " + ex.ToString());
                }
                // This sleep moves the clock past hour 10 before the next check. For example, a
                // call made at 10:40 that returns at 10:45 sleeps until 11:45.
                System.Threading.Thread.Sleep(HOUR_WAIT);
        }
    }
}
