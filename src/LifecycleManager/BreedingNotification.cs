/*
 * Builds breeding reminders for an enterprise and sends them by SMS, fax or email. The
 * constructors set the default channel and, when given an enterprise ID, load its contact name,
 * email, fax and mobile number. BuildSendWorkPlan turns eleven lists of animals into a full text
 * and a compact SMS text, gated by the herd's flags. SendAllDue formats a herd's due events with
 * formatDueEvents, which reads the period and receiver that SendAllDue stores first. Every route
 * ends in sendMessage, which picks the channel and splits long SMS texts into parts.
 */
using System;
using System.Data;
using System.Collections;
using Utilities;
using ExternalInterfaceManager;


namespace LifecycleManager
{
    public class BreedingNotification
    {
        /// <summary>
        /// Default channel, used by SendSingleMessage and SendAllDue, and by formatDueEvents to
        /// choose the short or long layout.
        /// </summary>
        private eNotificationMethod type;
        /// <summary>
        /// Set only by the herd constructor, so BuildSendWorkPlan needs an instance built with it.
        /// </summary>
        private AnimalManager.HerdBreedingInfo herd;
        private long enterpriseID;
        /// <summary>
        /// Contact name placed in the greeting of each built message.
        /// </summary>
        private string receiver;
        /// <summary>
        /// Date range text written by SendAllDue and read by formatDueEvents, so it must be set
        /// before formatting.
        /// </summary>
        private string period;
        private string emailAddress;
        private string faxNumber;
        private string mobileNumber;

        /// <summary>
        /// Loads no contact details, so the enterprise ID stays 0 and the numbers stay unset until
        /// SendAllDue fills them.
        /// </summary>
        public BreedingNotification(eNotificationMethod pType)
        {
            type = pType;
        }

        /// <summary>
        /// Takes the channel from the herd's stored integer setting and loads the enterprise's
        /// contact row, trimming each column so that blank values compare equal to "" in
        /// sendMessage.
        /// </summary>
        public BreedingNotification(long pEnterpriseID, AnimalManager.HerdBreedingInfo pHerd)
        {
            herd = pHerd;
            type = (eNotificationMethod)pHerd.NotificationType;
            enterpriseID = pEnterpriseID;

            DataRow dr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(enterpriseID);
            emailAddress = dr["EmailAddress"].ToString().Trim();
            faxNumber = dr["FaxNo"].ToString().Trim();
            mobileNumber = dr["MobileNumber"].ToString().Trim();
            receiver = dr["ContactName"].ToString().Trim();
        }

        /// <summary>
        /// Loads the same contact row as the herd constructor, but takes the channel from the
        /// caller and sets no herd.
        /// </summary>
        public BreedingNotification(long pEnterpriseID, eNotificationMethod pType)
        {
            type = pType;

            enterpriseID = pEnterpriseID;

            DataRow dr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(enterpriseID);
            emailAddress = dr["EmailAddress"].ToString().Trim();
            faxNumber = dr["FaxNo"].ToString().Trim();
            mobileNumber = dr["MobileNumber"].ToString().Trim();
            receiver = dr["ContactName"].ToString().Trim();
        }

        /// <summary>
        /// Sends the text as given through the stored channel to the stored contacts; the result is
        /// whatever sendMessage returns.
        /// </summary>
        public bool SendSingleMessage(string pMessage)
        {
            return this.sendMessage(pMessage, enterpriseID, type);
        }

        /// <summary>
        /// Returns true when at least one enabled section had entries, whether or not any channel
        /// actually delivered.
        /// </summary>
        public bool BuildSendWorkPlan(DateTime pDate)
        {
            bool messageBuilt = false;
            long herdID = herd.InternalHerdID;

            // If the notification type is nothing, don't do anything
            if (herd.NotificationType != (int)eNotificationMethod.NONE)
            {
                // If the notification day is today, build the WP
                DateTime dt = herd.LastNotificationDate;
                // Builds only when the last notice plus the frequency in days falls on or before
                // pDate, or when the frequency is 1. With frequency 7 and the last notice 3 days
                // before pDate, nothing is built and false is returned.
                if ((dt.AddDays(herd.NotificationFrequency).Date <= pDate.Date) ||
                    (herd.NotificationFrequency == 1))
                {
                    ArrayList al1;
                    ArrayList al2;
                    ArrayList al3;
                    ArrayList al4;
                    ArrayList al5;
                    ArrayList al6;
                    ArrayList al7;
                    ArrayList al8;
                    ArrayList al9;
                    ArrayList al10;
                    ArrayList al11;

                    string workPlanText = "";
                    string text3 = "";
                    BreedingEventList bel = new BreedingEventList();
                    // Fills all eleven lists for the enterprise, for a window of
                    // NotificationFrequency days from pDate; each region below reads one list by
                    // position.
                    bel.BuildBreedMgmtLists(enterpriseID, out al1, out al2, out al3, out al4, out al5, out al6, out al7, out al8, out al9, out al10, out al11, herd.NotificationFrequency, pDate);

                    // The full text goes to email and fax; text3 is the compact form for SMS and
                    // carries only short section labels.
                    workPlanText = "Hello from the JaldeZo Breed Cycle Manager notification service, " + receiver + "\n" +
                        ".Here is your herd's Work Plan for date " + pDate.ToShortDateString() + " covering the next " + herd.NotificationFrequency.ToString() + " days: \n";

                    #region Repeat Heats
                    // Each section follows the same pattern: it is added only when its flag is
                    // TRUE and its list is not empty, and each entry is trimmed and followed by a
                    // space in both texts.
                    if ((herd.RepeatsNotification == (int)eTriState.TRUE) && (al2.Count > 0))
                    {
                        // Unlike the later sections, this one adds no newline before its short
                        // label, so the SMS text starts directly with it.
                        workPlanText += "\nPossible Repeat Heats:\n";
                        text3 += "Repeat:";
                        for (int i = 0; i < al2.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al2[i].ToString().Trim() + " ";
                            text3 += al2[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region Ready for Service
                    if ((herd.ReadyNotification == (int)eTriState.TRUE) && (al1.Count > 0))
                    {
                        workPlanText += "\nReady for Service:\n";
                        text3 += "\nReady:";
                        for (int i = 0; i < al1.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al1[i].ToString().Trim() + " ";
                            text3 += al1[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region Sixty day notice
                    if ((herd.SixtyNotification == (int)eTriState.TRUE) && (al3.Count > 0))
                    {
                        workPlanText += "\nNo heats or services for 60+ days since birth:\n";
                        text3 += "\n60+:";
                        for (int i = 0; i < al3.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al3[i].ToString().Trim() + " ";
                            text3 += al3[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region ForyTwoDay Notice
                    if ((herd.FortyTwoNotification == (int)eTriState.TRUE) && (al4.Count > 0))
                    {
                        workPlanText += "\nNo heats or services for 42-60 days since birth:\n";
                        text3 += "\n42-60:";
                        for (int i = 0; i < al4.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al4[i].ToString().Trim() + " ";
                            text3 += al4[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region Three Service Notification
                    if ((herd.ThreeServiceNotification == (int)eTriState.TRUE) && (al5.Count > 0))
                    {
                        workPlanText += "\n3 or more services to date:\n";
                        text3 += "\n3+:";
                        for (int i = 0; i < al5.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al5[i].ToString().Trim() + " ";
                            text3 += al5[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region Missed heat
                    if ((herd.MissedNotification == (int)eTriState.TRUE) && (al6.Count > 0))
                    {
                        workPlanText += "\nMissed Heat:\n";
                        text3 += "\nMissed:";
                        for (int i = 0; i < al6.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al6[i].ToString().Trim() + " ";
                            text3 += al6[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region VWP
                    if ((herd.InVWPNotification == (int)eTriState.TRUE) && (al7.Count > 0))
                    {
                        workPlanText += "\nLess than VWP:\n";
                        text3 += "\nVWP:";
                        for (int i = 0; i < al7.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al7[i].ToString().Trim() + " ";
                            text3 += al7[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region Scannable
                    if ((herd.ScannableNotification == (int)eTriState.TRUE) && (al8.Count > 0))
                    {
                        workPlanText += "\nReady for Scan:\n";
                        text3 += "\nScan:";
                        for (int i = 0; i < al8.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al8[i].ToString().Trim() + " ";
                            text3 += al8[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region Negative PD
                    if ((herd.NegativePDNotification == (int)eTriState.TRUE) && (al9.Count > 0))
                    {
                        workPlanText += "\nLast event was Negative PD:\n";
                        text3 += "\nNeg PD:";
                        for (int i = 0; i < al9.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al9[i].ToString().Trim() + " ";
                            text3 += al9[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region DryOff
                    if ((herd.DryOffNotification == (int)eTriState.TRUE) && (al10.Count > 0))
                    {
                        workPlanText += "\nDue to be Dried Off:\n";
                        text3 += "\nDry:";
                        for (int i = 0; i < al10.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al10[i].ToString().Trim() + " ";
                            text3 += al10[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region Birth
                    if ((herd.BirthNotification == (int)eTriState.TRUE) && (al11.Count > 0))
                    {
                        workPlanText += "\nDue to Calf:\n";
                        text3 += "\nCalf:";
                        for (int i = 0; i < al11.Count; i++)
                        {
                            messageBuilt = true;
                            workPlanText += al11[i].ToString().Trim() + " ";
                            text3 += al11[i].ToString().Trim() + " ";
                        }
                    }
                    #endregion

                    #region Send Message
                    // Email goes out whenever an address is on file, even if the herd's channel is
                    // SMS or fax, so one work plan can produce two messages.
                    if (messageBuilt)
                    {
                        // Send an email of the work plan
                        if (emailAddress != "" || herd.NotificationType == (int)eNotificationMethod.Email)
                        {
                            this.sendMessage(workPlanText, enterpriseID, eNotificationMethod.Email);
                        }

                        // SMS gets the compact text and fax gets the full text; only one of the
                        // two is sent, chosen by the herd's channel.
                        if (herd.NotificationType == (int)eNotificationMethod.SMS)
                        {
                            this.sendMessage(text3, enterpriseID, eNotificationMethod.SMS);
                        }
                        else if (herd.NotificationType == (int)eNotificationMethod.Fax)
                        {
                            this.sendMessage(workPlanText, enterpriseID, eNotificationMethod.Fax);
                        }
                    }
                    #endregion
                }
            }
            return messageBuilt;
        }

        /// <summary>
        /// The number in pNumber replaces the stored mobile or fax number, depending on the default
        /// channel, before the contact row is read again for the name and email.
        /// </summary>
        public bool SendAllDue(string pNumber,
            long pHerdID,
            long pEnterpriseID,
            DateTime pStartDate,
            int pDays
            )
        {
            string dueEvents = "";

            if (type == eNotificationMethod.SMS)
            {
                mobileNumber = pNumber;
            }
            else if (type == eNotificationMethod.Fax)
            {
                faxNumber = pNumber;
            }
            else
            {
                ErrorLog el = new ErrorLog(new Exception(), "Bad call to Send all Due, no type set");
            }

            // Get the contact details
            DataRow dr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(pEnterpriseID);
            receiver = dr["ContactName"].ToString().Trim();
            emailAddress = dr["EmailAddress"].ToString().Trim();

            // A single day is shown as one date; otherwise the label runs from pStartDate to
            // pStartDate plus pDays, so 7 days from day D reads "D-(D+7)".
            if (pDays == 1)
            {
                period = pStartDate.ToShortDateString();
            }
            else
            {
                period = pStartDate.ToShortDateString() + "-" + pStartDate.AddDays(pDays).ToShortDateString();
            }

            // Get all due dates for the herd array list
            BreedingEventList bel = new BreedingEventList();
            DataSet ds = bel.ListDueBreedingEvents(pHerdID, pStartDate, pDays - 1);
            DataView dv = new DataView(ds.Tables[0]);
            // Returning before formatting matters, because formatDueEvents reads row 0 without
            // checking the count.
            if (dv.Count == 0)
            {
                return false;
            }
            // Sorting by type keeps rows of one type next to each other, which formatDueEvents
            // needs to print each heading once.
            dv.Sort = "TypeText";
            dueEvents = formatDueEvents(dv);
            return this.sendMessage(dueEvents, pEnterpriseID, type);
        }

        #region Private Methods
        /// <summary>
        /// Returns false without sending when the needed number for SMS or fax is an empty string.
        /// </summary>
        private bool sendMessage(string pMessage, long pEnterpriseID, eNotificationMethod pType)
        {
            bool sent = false;
            switch (pType)
            {
                case eNotificationMethod.SMS:

                    if (mobileNumber == "")
                    {
                        return sent;
                    }

                    // SMS messages are limited in length, so long messages are sent in batches.
                    if (pMessage.Length > SMSMessage.MAX_SMS_CHARS)
                    {
                        int iTimes = 0;
                        int iCharsLeft = pMessage.Length;

                        // With a limit of 160 and a 400-character text, pieces of 160, 160 and 80
                        // are sent, and the short last piece ends the loop. With 320 characters,
                        // two full pieces leave 0 characters, and the zero check ends the loop
                        // instead.
                        while (true)
                        {
                            string sMessage;
                            if (iCharsLeft > SMSMessage.MAX_SMS_CHARS)
                            {
                                // The offset is the count of pieces already sent times the limit,
                                // so pieces never overlap.
                                sMessage = pMessage.Substring(iTimes * SMSMessage.MAX_SMS_CHARS, SMSMessage.MAX_SMS_CHARS);
                            }
                            else
                            {
                                sMessage = pMessage.Substring(iTimes * SMSMessage.MAX_SMS_CHARS, iCharsLeft);
                            }
                            SMSMessage sms = new SMSMessage(mobileNumber, sMessage, pEnterpriseID);
                            sms.Send();

                            if (sMessage.Length < SMSMessage.MAX_SMS_CHARS)
                            {
                                break;
                            }
                            else
                            {
                                iCharsLeft = iCharsLeft - sMessage.Length;
                                iTimes++;
                                if (iCharsLeft == 0)
                                {
                                    break;
                                }
                            }
                        }
                        sent = true;
                    }
                    else
                    {
                        SMSMessage sms = new SMSMessage(mobileNumber, pMessage, pEnterpriseID);
                        sms.Send();
                        sent = true;
                    }
                    break;
                case eNotificationMethod.Fax:
                    if (faxNumber == "")
                    {
                        return sent;
                    }
                    FaxMessage fxMsg = new FaxMessage(faxNumber, pMessage, pEnterpriseID);
                    fxMsg.Send();
                    sent = true;
                    break;
                case eNotificationMethod.Email:
                    // The message is built with System.Web.Mail and handed to an SMTP server on
                    // the local host; an empty address raises an exception whose message is the
                    // enterprise ID.
                    System.Web.Mail.MailMessage email = new System.Web.Mail.MailMessage();
                    email.To = emailAddress;
                    if (emailAddress == "")
                    {
                        throw (new System.Exception(pEnterpriseID.ToString()));
                    }
                    email.Cc = "info@breednotify.example";
                    email.From = "BreedNotification@breednotify.example";
                    email.Subject = "BCM Notification";
                    email.Body = pMessage;
                    try
                    {
                        System.Web.Mail.SmtpMail.SmtpServer = "localhost";
                        System.Web.Mail.SmtpMail.Send(email);
                    }
                    catch
                    {
                    }
                    sent = true;
                    break;
            }
            return sent;
        }
        #endregion

        /// <summary>
        /// Groups sorted rows into one heading per type with each animal's freeze brand and due
        /// date. SMS uses the short date and omits the greeting, the sign-off, the newline after
        /// each heading and the space after each comma. For rows A and B of type T1 and row C of
        /// type T2, the SMS result is "T1:A:d,B:d" followed by a newline and "T2:C:d".
        /// </summary>
        private string formatDueEvents(DataView pDv)
        {
            string dueEvents = "";
            bool sms = false;
            if (type == eNotificationMethod.SMS)
            {
                sms = true;
            }
            if (!sms)
            {
                dueEvents = "Hello from the JaldeZo " + type.ToString() + " Notification Service, " + receiver + ".\n";
                dueEvents += "Here are due breeding events for " + period + ".\n";
            }
            dueEvents += pDv[0]["TypeText"] + ":";
            if (!sms)
            {
                dueEvents += "\n";
            }
            for (int i = 0; i < pDv.Count; i++)
            {
                dueEvents += pDv[i]["FreezeBrand"].ToString().Trim() + ":";
                if (sms)
                {
                    dueEvents += pDv[i]["ShortDueDateText"].ToString();
                }
                else
                {
                    dueEvents += pDv[i]["DueDateText"].ToString();
                }

                // The last row gets no trailing separator; the loop stops here before it looks at
                // a next row that does not exist.
                if (((i + 1) == pDv.Count))
                {
                    break;
                }
                // A change of type between this row and the next starts a new heading line;
                // otherwise a comma joins the entries.
                if (!object.Equals(pDv[i + 1]["TypeText"], pDv[i]["TypeText"]))
                {
                    dueEvents += "\n" + pDv[i + 1]["TypeText"] + ":";
                    if (!sms)
                    {
                        dueEvents += "\n";
                    }
                }
                else
                {
                    dueEvents += ",";
                    if (!sms)
                    {
                        dueEvents += " ";
                    }
                }
            }
            if (!sms)
            {
                dueEvents += "\nThank you for using JaldeZo!";
            }
            return dueEvents;
        }
    }
}
