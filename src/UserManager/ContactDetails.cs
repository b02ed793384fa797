/*
 * Holds one contact-details row for a user and writes it to the ContactDetails table. It also
 * manages the AppDeviceUser rows that link a user's devices to app tokens. Field values come from
 * the parameterised constructor plus SetGps. InsertToDatabase or UpdateDatabase then route through
 * writeToDatabase, which turns every field into a name/value pair on a SqlStringBuilder and builds
 * either an INSERT or an UPDATE. The app-token methods ignore the fields entirely and work only
 * from their arguments and the DataAccess passed in.
 */
using System;
using System.Collections.Generic;
using DatabaseInteraction;

namespace UserManager
{
    // Stores and updates the contact details of a user
    public class ContactDetails
    {
        private Int64 internalUserID;
        private Int64 enterpriseID;
        private Int32 contactType;
        private string addressLine1;
        private string addressLine2;
        private string town;
        /// <summary>
        /// The constructor leaves this at its default of 0 and stores the county argument as text
        /// in countyText instead. writeToDatabase writes both, as County and CountyString.
        /// </summary>
        private Int32 county;
        private string countyText;
        private string postcode;
        private Int32 country;
        private string telephoneNo;
        private string mobileNumber;
        private string faxNo;
        private string emailAddress;
        private string webSite;
        private string contactName;
        private double longitude;
        private double latitude;
        /// <summary>
        /// Zero when the caller left the state selector on its "Please Select" entry, otherwise the
        /// converted number. See the constructor.
        /// </summary>
        private Int32 state;

        public ContactDetails()
        {
        }

        /// <summary>
        /// Country and state arrive as strings and are converted to integers with
        /// Utilities.Conversion.StringToInt32. Longitude and latitude stay 0 until SetGps is
        /// called, so callers that have coordinates call SetGps straight after construction.
        /// </summary>
        public ContactDetails(string pAddressLine1, string pAddressLine2, string pTown, string pCounty, string pPostcode, string pCountry, string pTelephoneNo, string pMobileNumber, string pFaxNo, string pEmailAddress, string pWebSite, Int64 pInternalUserID, Int64 pEnterpriseID, string pContactName, string pState)
        {
            addressLine1 = pAddressLine1;
            addressLine2 = pAddressLine2;
            town = pTown;
            countyText = pCounty;
            postcode = pPostcode;
            country = Utilities.Conversion.StringToInt32(pCountry);
            telephoneNo = pTelephoneNo;
            mobileNumber = pMobileNumber;
            faxNo = pFaxNo;
            emailAddress = pEmailAddress;
            internalUserID = pInternalUserID;
            enterpriseID = pEnterpriseID;
            webSite = pWebSite;
            // Every object built by this constructor is tagged Residential. No other member of the
            // class changes contactType.
            contactType = (int)eContactType.Residential;
            contactName = pContactName;

            // Sort out optional state field
            if (pState == "Please Select")
                state = 0;
            else
                state = Utilities.Conversion.StringToInt32(pState);
        }

        // Sort out GPS on registration because done in two places
        public void SetGps(double pLongitude, double pLatitude)
        {
            longitude = pLongitude;
            latitude = pLatitude;
        }

        /// <summary>
        /// pNewEntry picks INSERT or UPDATE. Both paths add the same columns in the same order,
        /// ending with a LastNameValue call. The builder then supplies Columns and Values for the
        /// insert, or SetString for the update.
        /// </summary>
        public void writeToDatabase(bool pNewEntry, DataAccess pDa)
        {
            SqlStringBuilder sqlSb;

            if (pNewEntry)
                sqlSb = new SqlStringBuilder(eSqlStringType.Insert); // Insert
            else
                sqlSb = new SqlStringBuilder(eSqlStringType.Update); // Update
            sqlSb.AddNameValue("InternalUserID", internalUserID);
            sqlSb.AddNameValue("EnterpriseID", enterpriseID);
            sqlSb.AddNameValue("ContactType", contactType);
            sqlSb.AddNameValue("AddressLine1", addressLine1);
            sqlSb.AddNameValue("AddressLine2", addressLine2);
            sqlSb.AddNameValue("Town", town);
            sqlSb.AddNameValue("County", county);
            sqlSb.AddNameValue("Postcode", postcode);
            sqlSb.AddNameValue("Country", country);
            sqlSb.AddNameValue("TelephoneNo", telephoneNo);
            sqlSb.AddNameValue("MobileNumber", mobileNumber);
            sqlSb.AddNameValue("FaxNo", faxNo);
            sqlSb.AddNameValue("WebSite", webSite);
            sqlSb.AddNameValue("ContactName", contactName);
            sqlSb.AddNameValue("Longitude", longitude);
            sqlSb.AddNameValue("Latitude", latitude);
            sqlSb.AddNameValue("StateID", state);
            sqlSb.AddNameValue("CountyString", countyText);
            sqlSb.LastNameValue("EmailAddress", emailAddress);
            if (pNewEntry)
            {
                // Form INSERT query using string builder
                string queryString = string.Format("INSERT INTO ContactDetails ({0}) VALUES ({1})", sqlSb.Columns, sqlSb.Values);
                // The row is written through the caller's DataAccess, so it takes part in whatever
                // transaction that object has open.
                pDa.InsertRow(queryString, true);
            }
            else
            {
                // Form UPDATE query using string builder
                string queryString = string.Format("UPDATE [ContactDetails] SET {0} WHERE EnterpriseID = '{1}' AND InternalUserID = '{2}'", sqlSb.SetString, enterpriseID, internalUserID);
                // The update matches on both EnterpriseID and InternalUserID, so it only touches a
                // row whose stored EnterpriseID equals this object's field. User.SetValues builds
                // its contact details with an enterprise ID of 0.
                pDa.UpdateTable(queryString, true, true);
            }
        }

        /// <summary>
        /// User.AddToDatabaseTransaction calls this with the same DataAccess it used for the User
        /// row.
        /// </summary>
        public void InsertToDatabase(DataAccess pDa)
        {
            writeToDatabase(true, pDa);
        }

        public void UpdateDatabase(DataAccess pDa)
        {
            writeToDatabase(false, pDa);
        }

        public List<string> GetUserAppToken(DataAccess pDa, string pUserName)
        {
            List<string> tokenList = new List<string>();
            // Joins AppDeviceUser to User on InternalUserID and filters on the joined user's
            // Username. Single quotes in the name are doubled so it stays one SQL string literal,
            // and a null name becomes an empty string.
            pDa.LoadJoinDatabaseTable("InternalUserID", "AppDeviceUser", "User", "B.Username = '" + (pUserName ?? "").Replace("'", "''") + "'");
            // Adds one AppToken per matching device row. An unknown user yields an empty list; a
            // user with three devices yields three tokens.
            for (int i = 0; i < pDa.ds.Tables[0].Rows.Count; i++)
            {
                tokenList.Add(pDa.ds.Tables[0].Rows[i]["AppToken"].ToString());
            }
            return tokenList;
        }

        /// <summary>
        /// Works as an upsert keyed by DeviceID: an existing device row is rewritten, including its
        /// owning user, and otherwise a new row is inserted.
        /// </summary>
        public void UpdateUserAppToken(DataAccess pDa, Int64 pInternalUserID, string pDeviceID, string pToken, string pManufacturer, string pModel)
        {
            // Try to load to see if exists
            pDa.LoadDatabaseTable("DeviceID", pDeviceID, "AppDeviceUser");
            // If already there
            if (pDa.ds.Tables[0].Rows.Count > 0)
            {
                SqlStringBuilder sqlSb = new SqlStringBuilder(eSqlStringType.Update);
                sqlSb.AddNameValue("AppToken", pToken);
                sqlSb.AddNameValue("DeviceID", pDeviceID);
                sqlSb.AddNameValue("InternalUserID", pInternalUserID);
                sqlSb.AddNameValue("Manufacturer", pManufacturer);
                sqlSb.LastNameValue("Model", pModel);
                // The device ID is quoted with its single quotes doubled, the same way
                // GetUserAppToken handles the user name.
                string queryString = string.Format("UPDATE [AppDeviceUser] SET {0} WHERE DeviceID = '{1}'", sqlSb.SetString, (pDeviceID ?? "").Replace("'", "''"));
                pDa.UpdateTable(queryString, false, false);
            }
            else
            {
                SqlStringBuilder sqlSb = new SqlStringBuilder(eSqlStringType.Insert);
                sqlSb.AddNameValue("AppToken", pToken);
                sqlSb.AddNameValue("DeviceID", pDeviceID);
                // The insert path stores only the token, the device and the user. Manufacturer and
                // Model are written only when an existing device row is updated.
                sqlSb.LastNameValue("InternalUserID", pInternalUserID);
                string queryString = string.Format("INSERT INTO [AppDeviceUser] ({0}) VALUES ({1})", sqlSb.Columns, sqlSb.Values);
                pDa.InsertRow(queryString, false);
            }
        }

        public void RemoveUserAppToken(DataAccess pDa, string pDeviceID)
        {
            // Deletes by DeviceID alone, whichever user the device row belongs to.
            pDa.DeleteSingleRow("DeviceID", pDeviceID, "AppDeviceUser");
        }
    }
}
