/*
 * Sends a text fax by email: the message becomes the body of a mail addressed to the fax number
 * plus a fixed domain suffix, sent through a local SMTP server. The number comes from the caller
 * or from the enterprise's stored FaxNo. Before sending, Send charges one fax unit to the
 * enterprise through the billing check unless ByPassBilling was called first. It returns false on
 * a blank number or message, a refused charge or a mail failure.
 */
using System;
using System.Data;
using Utilities;
using DatabaseInteraction;
using IDManagement;
using System.Web.Mail;

namespace ExternalInterfaceManager
{
    public class FaxMessage
    {
        private static string faxToEmail = "@efaxsend.com";
        
        private static string faxFromEmail = "fax@faxsender.example";
        
        private string message;
        private string number;
        private long enterpriseID;
        /// <summary>
        /// False by default, so Send charges billing; only ByPassBilling sets it to true.
        /// </summary>
        private bool creditOK;

        /// <summary>
        /// Constructors
        /// </summary>
        public FaxMessage(string pNumber, string pMessage, long pEnterpriseID)
        {
            this.number = pNumber;
            this.message = pMessage;
            this.enterpriseID = pEnterpriseID;
        }

        public FaxMessage(string pMessage, long pEnterpriseID)
        {
            // Reads the fax number from the enterprise's contact details and trims it.
            DataRow dr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(pEnterpriseID);
            this.number = dr["FaxNo"].ToString().Trim();
            this.message = pMessage;
            this.enterpriseID = pEnterpriseID;
        }

        /// <summary>
        /// Must be called before Send to skip the unit charge.
        /// </summary>
        public void ByPassBilling()
        {
            this.creditOK = true;
        }

        /// <summary>
        /// Send the fax
        /// </summary>
        /// <returns></returns>
        public bool Send()
        {
            if (number == "" || message == "")
            {
                ErrorLog el = new ErrorLog(new Exception(),
                    "Number or message blank");
                return false;
            }
            // Check with billing module
            if (!creditOK)
            {
                AdminManager.BillingControl bc = new AdminManager.BillingControl(this.enterpriseID);
                // A false result stops the send before any mail is built.
                if (!bc.CheckAndDecrementUnits(LifecycleManager.eNotificationMethod.Fax))
                {
                    return false;
                }
            }

            MailMessage mail = new MailMessage();
            // The recipient is the fax number with the fixed domain appended.
            mail.To = number + faxToEmail;
            mail.From = faxFromEmail;
            mail.Subject = "JaldeZo Breed Notification Fax";
            mail.Body = message;
            try
            {
                SmtpMail.SmtpServer = "localhost";
                SmtpMail.Send(mail);
            }
            catch (System.Web.HttpException ex)
            {
                // Only HttpException is caught and logged here; other exceptions from sending
                // reach the caller.
                ErrorLog el = new ErrorLog(ex, "Failed sending Fax: " + message);
                return false;
            }
            
            return true;
        }
    }

}
