/*
 * Keeps one enterprise's billing record: prepaid SMS and fax notification credits, subscription
 * end date, outstanding payment and two limits, mirrored in one BillingControl table row keyed by
 * enterprise ID. One constructor loads the existing row and the other inserts a new one. Each
 * change (adding credits or months, setting a payment, using a unit) first alters the fields and
 * then rewrites the whole row through writeToDatabase. CheckAndDecrementUnits spends one unit per
 * notification, and when that uses up the last unit it sends a warning message to the enterprise.
 */
using System;
using DatabaseInteraction;
using LifecycleManager;
using Utilities;
using ExternalInterfaceManager;

namespace AdminManager
{
    public class BillingControl
    {
        /// <summary>
        /// Key of the stored row, used in the UPDATE's WHERE clause and as the recipient of the
        /// last-credit warning.
        /// </summary>
        long enterpriseID;
        /// <summary>
        /// Spendable SMS units; CheckAndDecrementUnits refuses to send when this is exactly 0.
        /// </summary>
        int sMSRemaining;
        int faxRemaining;
        DateTime subscriptionEndDate;
        int maxBCM;
        int maxHerd;
        DateTime paymentDueDate;
        double amountOutstanding;
        /// <summary>
        /// Warning text sent once a counter drops from 1 to 0.
        /// </summary>
        const string lastCredit = "You have one notification credit remaining please contact JaldeZo to add more credits to your account";

        public int FaxRemaining
        {
            get { return faxRemaining; }
            set { faxRemaining = value; }
        }

        public int MaxBCM
        {
            get { return maxBCM; }
            set { maxBCM = value; }
        }

        public int MaxHerd
        {
            get { return maxHerd; }
            set { maxHerd = value; }
        }

        public int SMSRemaining
        {
            get { return sMSRemaining; }
            set { sMSRemaining = value; }
        }

        public DateTime SubscriptionEndDate
        {
            get { return subscriptionEndDate; }
            set { subscriptionEndDate = value; }
        }

        public DateTime PaymentDueDate
        {
            get { return paymentDueDate; }
            set { paymentDueDate = value; }
        }

        public double AmountOutstanding
        {
            get { return amountOutstanding; }
            set { amountOutstanding = value; }
        }

        /// <summary>
        /// Fills this object from the row already stored under pEnterpriseID instead of creating
        /// one.
        /// </summary>
        public BillingControl(long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
            loadFromDatabase();
        }

        /// <summary>
        /// Inserts the new row at once. The payment fields are not set here, so 0 and
        /// DateTime.MinValue are written for them.
        /// </summary>
        public BillingControl(long pEnterpriseID, int pSMSRemaining, int pFaxRemaining, 
        DateTime pSubscriptionEndDate, int pMaxBCM, int pMaxHerd)
        {
            enterpriseID = pEnterpriseID;
            sMSRemaining = pSMSRemaining;
            faxRemaining = pFaxRemaining;
            subscriptionEndDate = pSubscriptionEndDate;
            maxBCM = pMaxBCM;
            maxHerd = pMaxHerd;
            AddToDatabase();
        }

        /// <summary>
        /// Adds pCredits to the chosen counter and saves. For any other method it only logs the
        /// unrecognised value and still rewrites the unchanged row.
        /// </summary>
        public void AddCredits(eNotificationMethod pType, int pCredits)
        {
            switch (pType)
            {
                case eNotificationMethod.SMS:
                    sMSRemaining = sMSRemaining + pCredits;
                    break;
                case eNotificationMethod.Fax:
                    faxRemaining = faxRemaining + pCredits;
                    break;
                default:
                    ErrorLog ex = new ErrorLog(new Exception (), "Unrecognised notification method " + pType.ToString ());
                    break;
            }
            UpdateDatabase();
        }

        public void AddMonths(int pMonths)
        {
            // DateTime.AddMonths clamps to the last valid day, so 31 January plus one month gives
            // 28 February, or 29 in a leap year.
            subscriptionEndDate = subscriptionEndDate.AddMonths(pMonths);
            UpdateDatabase();
        }

        public void SetOutstandingPayment(double pAmountOutstanding, DateTime pPaymentDueDate)
        {
            amountOutstanding = pAmountOutstanding;
            paymentDueDate = pPaymentDueDate;
            UpdateDatabase();
        }

        /// <summary>
        /// Returns false and changes nothing when the chosen counter is 0. Otherwise it spends one
        /// unit, saves and returns true. Example: SMSRemaining 1 becomes 0, the warning goes out,
        /// and the call returns true. Methods other than SMS and fax return true without spending
        /// or saving anything.
        /// </summary>
        public bool CheckAndDecrementUnits(eNotificationMethod pType)
        {
            switch (pType)
            {
                case eNotificationMethod.SMS:
                    if (sMSRemaining == 0) return false;
                    sMSRemaining--;
                    if (sMSRemaining == 0)
                    {
                        SMSMessage lastCreditMessage = new SMSMessage(lastCredit, enterpriseID);
                        // No units are left at this point, so the warning is marked to bypass
                        // billing before it is sent.
                        lastCreditMessage.ByPassBilling();
                        lastCreditMessage.Send ();
                    }
                    // The row is saved only after any warning has been sent.
                    UpdateDatabase();
                    break;
                case eNotificationMethod.Fax:
                    if (faxRemaining == 0) return false;
                    faxRemaining--;
                    if (faxRemaining == 0)
                    {
                        FaxMessage lastCreditMessage = new FaxMessage (lastCredit, enterpriseID);
                        lastCreditMessage.ByPassBilling();
                        lastCreditMessage.Send();
                    }
                    UpdateDatabase();
                    break;
            }
            return true;
        }

        void loadFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, "BillingControl");
            da.CheckSingleRow(string.Format("Viewing Billing Control with ID {0}", enterpriseID));
            da.PopulateVariables(this);
        }

        /// <summary>
        /// Inserts through the caller's DataAccess with the transaction flag set, so the insert can
        /// share a transaction the caller manages.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }

        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }

        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// Builds the same eight name/value pairs for both statements. pNewEntry chooses INSERT or
        /// UPDATE, and pTransaction is passed on to the DataAccess call.
        /// </summary>
        void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder sqlBuilder;
            if (pNewEntry)
            {
                sqlBuilder = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                sqlBuilder = new SqlStringBuilder(eSqlStringType.Update);
            }

            sqlBuilder.AddNameValue("EnterpriseID", enterpriseID);
            sqlBuilder.AddNameValue("SMSRemaining", sMSRemaining);
            sqlBuilder.AddNameValue("FaxRemaining", faxRemaining);
            sqlBuilder.AddNameValue("SubscriptionEndDate", subscriptionEndDate);
            sqlBuilder.AddNameValue("AmountOutstanding", amountOutstanding);
            sqlBuilder.AddNameValue("PaymentDueDate", paymentDueDate);
            sqlBuilder.AddNameValue("MaxBCM", maxBCM);
            // The last pair uses LastNameValue rather than AddNameValue.
            sqlBuilder.LastNameValue("MaxHerd", maxHerd);
            string sqlString;
            if (pNewEntry)
            {
                sqlString = string.Format("INSERT INTO [BillingControl] ({0}) VALUES ({1})",
                 sqlBuilder.Columns, sqlBuilder.Values);
                pDa.InsertRow(sqlString, pTransaction);
            }
            else
            {
                // The UPDATE matches on EnterpriseID and also sets EnterpriseID, to the same
                // value.
                sqlString = string.Format("UPDATE [BillingControl] SET {0} WHERE EnterpriseID = '{1}'",
                sqlBuilder.SetString, enterpriseID);
                pDa.UpdateTable(sqlString, pTransaction, true);
            }

        }
    }
}
