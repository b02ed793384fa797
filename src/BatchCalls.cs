/*
 * Runs five batch registration types once, in a fixed order: BCMS, Notification, AphisBirth,
 * AphisDeath and AphisStillBorn. Before each, it mails a notice whose subject names the step, then
 * makes a blocking GET to the batch page with the type appended. Each request may wait up to 80
 * minutes, and a failed request is written to the error log so the later types still run.
 */
using System;
using System.IO;
using System.Web;
using Utilities;
using System.Net;
using System.Data.SqlClient;
using System.Web.Mail;

/// <summary>
/// Runs each batch registration call in turn, mailing a notice before each
/// </summary>
class BatchCalls
{
    private const string FW_URL = "http://www.herdservice.example";
    private const string APHIS_REG_URL = "/public/BatchAphisReg.aspx?Password=YOUR_BATCH_PASSWORD&UserID=1";
    public static void Main()
    {
        sendMail("BCMS");
        // The base URL already carries a query string, so the type is added with "&" rather than
        // "?".
        HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(FW_URL + APHIS_REG_URL + "&Type=BCMS");

        // In milliseconds: 4,800,000 / 60,000 = 80 minutes. The five steps could therefore take up
        // to 400 minutes in all.
        httpReq.Timeout = 4800000; //80 min

        try
        {
            HttpWebResponse httpRes = (HttpWebResponse)httpReq.GetResponse();
            httpRes.Close();
        }
        catch (Exception ex)
        {
            new Utilities.ErrorLog(ex, string.Format("Batch BCMS reg call timeout"));
        }

        sendMail("Notifications");
        // A new request object is created for each type, because a HttpWebRequest serves only one
        // response.
        httpReq = (HttpWebRequest)WebRequest.Create(FW_URL + APHIS_REG_URL + "&Type=Notification");
        httpReq.Timeout = 4800000; //80 min

        try
        {
            HttpWebResponse httpRes = (HttpWebResponse)httpReq.GetResponse();
            httpRes.Close();
        }
        catch (Exception ex)
        {
            new Utilities.ErrorLog(ex, string.Format("Batch Notification reg call timeout"));
        }

        sendMail("APHIS Births");
        httpReq = (HttpWebRequest)WebRequest.Create(FW_URL + APHIS_REG_URL + "&Type=AphisBirth");
        httpReq.Timeout = 4800000; //80 min
        try
        {
            HttpWebResponse httpRes = (HttpWebResponse)httpReq.GetResponse();
            httpRes.Close();
        }
        catch (Exception ex)
        {
            new Utilities.ErrorLog(ex, string.Format("Batch APHIS reg birth call timeout"));
        }

        sendMail("APHIS Death");
        httpReq = (HttpWebRequest)WebRequest.Create(FW_URL + APHIS_REG_URL + "&Type=AphisDeath");
        httpReq.Timeout = 4800000; //80 min
        try
        {
            HttpWebResponse httpRes = (HttpWebResponse)httpReq.GetResponse();
            httpRes.Close();
        }
        catch (Exception ex)
        {
            new Utilities.ErrorLog(ex, string.Format("Batch APHIS death reg call timeout"));
        }

        sendMail("APHIS Stillborn");
        httpReq = (HttpWebRequest)WebRequest.Create(FW_URL + APHIS_REG_URL + "&Type=AphisStillBorn");
        httpReq.Timeout = 4800000; //80 min
        try
        {
            HttpWebResponse httpRes = (HttpWebResponse)httpReq.GetResponse();
            httpRes.Close();
        }
        catch (Exception ex)
        {
            new Utilities.ErrorLog(ex, string.Format("Batch APHIS Still Born reg call timeout"));
        }
   }

    /// <summary>
    /// Sends a message with no body, only a subject naming the batch step, through the SMTP server
    /// on the local machine. Only HttpException is caught here; other exceptions pass up to Main,
    /// where the sendMail calls sit outside any try block.
    /// </summary>
    private static void sendMail(string pMessage)
    {
        MailMessage msg = new MailMessage();
        msg.To = "info@herdservice.example";
        msg.From = "batch@herdservice.example";
        msg.Subject = "Batch call to " + pMessage;
        try
        {
            SmtpMail.SmtpServer = "localhost";
            SmtpMail.Send(msg);
        }
        catch (HttpException one)
        {
            new Utilities.ErrorLog(one, "Failed sending email: " + pMessage);
        }


    }
}
