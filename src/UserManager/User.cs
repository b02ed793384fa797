/*
 * Represents one user account backed by the User table, with the user's roles, interest areas and
 * contact details held alongside it. An existing user is loaded through User(Int64), which reads
 * Roles, UserToInterestArea and the single User row. A new user is started with User(), which
 * takes a fresh ID, and is then filled by SetValues, which also builds the ContactDetails object.
 * writeToDatabase writes the User row and replaces the Roles and UserToInterestArea rows, and the
 * Transaction methods add the contact details on the DataAccess the caller supplies.
 */
using System;
using System.Linq;
using DatabaseInteraction;
using System.Data;
using System.Collections;

namespace UserManager
{
    /// <summary>
    /// Class to store and manipulate user informamtion.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Set only by the constructors; the property below has no setter.
        /// </summary>
        private Int64 internalUserID;
        private Int32 title;
        private string firstName;
        private string secondName;
        private DateTime dateOfBirth;
        private string occupation;
        private string cultureString;
        private Int32 acceptedConditions;
        private Int32 receiveEmail;
        /// <summary>
        /// Holds interest-area IDs: SetValues converts names to IDs, and loadFromDatabase reads IDs
        /// from UserToInterestArea. After User() it is null until SetValues runs.
        /// </summary>
        private ArrayList interestAreas;
        /// <summary>
        /// After User() this is null until SetValues supplies a list. writeToDatabase reads
        /// roleList.Count, so writing a new user before SetValues throws.
        /// </summary>
        private ArrayList roleList;
        private string userName;
        private string password;
        private string mothersMaiden;
        private DateTime reqRegistrationDate;
        private Int32 registrationStatus;
        /// <summary>
        /// Built only by SetValues; User(Int64) does not load it. Calling UpdateDatabaseTransaction
        /// or AddToDatabaseTransaction therefore needs SetValues first.
        /// </summary>
        private ContactDetails contactDetails;
        /// <summary>
        /// Holds the integer value of a LifecycleManager.eNotificationMethod member, parsed in
        /// SetValues.
        /// </summary>
        private Int32 notifyMeBy;
        private Int32 notifyMeAdvance;

        public Int64 InternalUserID
        {
            get
            {
                return internalUserID;
            }
        }

        public Int32 Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public string FirstName
        {
            get
            {
                return firstName;
            }
            set
            {
                firstName = value;
            }
        }

        public string CultureString
        {
            get
            {
                return cultureString;
            }
            set
            {
                cultureString = value;
            }
        }

        public string SecondName
        {
            get
            {
                return secondName;
            }
            set
            {
                secondName = value;
            }
        }

        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        public DateTime ReqRegistrationDate
        {
            get
            {
                return reqRegistrationDate;
            }
            set
            {
                reqRegistrationDate = value;
            }
        }

        public Int32 RegistrationStatus
        {
            get
            {
                return registrationStatus;
            }
            set
            {
                registrationStatus = value;
            }
        }

        public Int32 AcceptedConditions
        {
            get
            {
                return acceptedConditions;
            }
            set
            {
                acceptedConditions = value;
            }
        }

        public Int32 ReceiveEmail
        {
            get
            {
                return receiveEmail;
            }
            set
            {
                receiveEmail = value;
            }
        }

        public string Occupation
        {
            get
            {
                return occupation;
            }
            set
            {
                occupation = value;
            }
        }

        public string MothersMaiden
        {
            get
            {
                return mothersMaiden;
            }
            set
            {
                mothersMaiden = value;
            }
        }

        public Int32 NotificationMethod
        {
            get
            {
                return notifyMeBy;
            }
            set
            {
                notifyMeBy = value;
            }
        }

        public Int32 NotificationAdvance
        {
            get
            {
                return notifyMeAdvance;
            }
            set
            {
                notifyMeAdvance = value;
            }
        }

        /// <summary>
        /// Contructor used to populate class with User info from ID can be also used while in creation mode.
        /// </summary>
        /// <param name="pInternalUserID">User automatically assigned ID in the system.</param>
        public User(Int64 pInternalUserID)
        {
            // Both lists must exist before loadFromDatabase appends to them.
            internalUserID = pInternalUserID;
            roleList = new ArrayList();
            interestAreas = new ArrayList();
            loadFromDatabase();
        }

        public static DataRow ViewUserContact(Int64 pInternalUserID)
        {
            // The County column in ContactDetails is turned into a display name through this list.
            IDManagement.ListManager listMan = new IDManagement.ListManager("Counties");
            DataAccess da = new DataAccess();
            // Joins User to ContactDetails on InternalUserID for the given user, with no extra
            // restriction.
            da.LoadJoinDatabaseTable("InternalUserID", "A.InternalUserID", pInternalUserID, "User", "ContactDetails", "");
            DataTable dt = da.ds.Tables[0];
            dt.Columns.Add("FullNameText", typeof(string));
            dt.Columns.Add("AddressText", typeof(string));
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                string countyString = dt.Rows[j]["County"].ToString().Trim();
                // Title is stored as the integer of an eTitleList member. FullNameText is that
                // member's name, the trimmed first name and the trimmed second name, separated by
                // single spaces.
                eTitleList title = (eTitleList)dt.Rows[j]["Title"];
                dt.Rows[j]["FullNameText"] = title.ToString() + " " + dt.Rows[j]["FirstName"].ToString().Trim() + " " + dt.Rows[j]["SecondName"].ToString().Trim();
                // Address parts are trimmed and joined with single spaces, with the county code
                // resolved through GetName. An empty part still leaves its separator, and the text
                // always ends in a space.
                dt.Rows[j]["AddressText"] = dt.Rows[j]["AddressLine1"].ToString().Trim() + " " + dt.Rows[j]["AddressLine2"].ToString().Trim() + " " + dt.Rows[j]["Town"].ToString().Trim() + " " + listMan.GetName(countyString) + " " + dt.Rows[j]["Postcode"].ToString().Trim() + " ";
            }
            // Only the first joined row is returned; an empty result makes Rows[0] throw.
            return dt.Rows[0];
        }
        /// <summary>
        /// Constructor used to create a new User, user details are initialised at this stage but only written to 
        /// the database when an update database is requested. Also populates the new User with a new ID.
        /// </summary>
        public User()
        {
            // Takes the current value of the InternalUserID counter from IDManager. Nothing
            // reaches the database until a write method runs.
            IDManagement.IDManager idMan = new IDManagement.IDManager("InternalUserID");
            internalUserID = idMan.CurrentID;
            reqRegistrationDate = DateTime.Now;
            // New accounts start as Submitted, and Authenticate accepts only Approved users, so a
            // new user cannot log in until that status changes.
            registrationStatus = (Int32)eRegistrationStatus.Submitted;
        }

        public void SetValues(string pTitle, string pFirstName, string pSecondName, string pDateOfBirth, string pOccupation,
                string pUserName, string pPassword, string pMothersMaiden, string pAddressLine1,
                string pAddressLine2, string pTown, string pCounty, string pPostcode, string pCountry, string pTelephoneNo,
                string pMobileNumber, string pFaxNo, string pEmailAddress, string pWebSite, string pNotifyMeBy, string pNotifyMeAdvance,
                ArrayList pInterestAreas, ArrayList pRoles, double pLongitude, double pLatitude)
        {
            // Passes "0" as the state, which ContactDetails converts to a state of 0.
            SetValues(pTitle, pFirstName, pSecondName, pDateOfBirth, pOccupation, pUserName, pPassword, pMothersMaiden, pAddressLine1,
                pAddressLine2, pTown, pCounty, pPostcode, pCountry, "0", pTelephoneNo, pMobileNumber, pFaxNo, pEmailAddress, pWebSite,
                pNotifyMeBy, pNotifyMeAdvance, pInterestAreas, pRoles, pLongitude, pLatitude);
        }
        public void SetValues(string pTitle, string pFirstName, string pSecondName, string pDateOfBirth, string pOccupation,
                string pUserName, string pPassword, string pMothersMaiden, string pAddressLine1,
                string pAddressLine2, string pTown, string pCounty, string pPostcode, string pCountry,string pState, 
                string pTelephoneNo, string pMobileNumber, string pFaxNo, string pEmailAddress, string pWebSite,
                string pNotifyMeBy, string pNotifyMeAdvance,ArrayList pInterestAreas, ArrayList pRoles, double pLongitude, double pLatitude)
        {
            // The caller's ArrayList is stored by reference, so later changes to it show up here.
            roleList = pRoles;

            interestAreas = new ArrayList();
            IDManagement.ListManager lm = new IDManagement.ListManager("InterestAreas");
            for (int i = 0; i < pInterestAreas.Count; i++)
            {
                // Each entry must be a string and is looked up with GetItemID, so interestAreas
                // ends up holding IDs rather than names.
                interestAreas.Add(lm.GetItemID((string)pInterestAreas[i]));
            }

            firstName = pFirstName;
            secondName = pSecondName;
            dateOfBirth = Utilities.Conversion.StringToDate(pDateOfBirth);
            occupation = pOccupation;
            userName = pUserName;
            password = pPassword;
            mothersMaiden = pMothersMaiden;

            // An empty notification method leaves both notifyMeBy and notifyMeAdvance untouched;
            // the advance value is read only when a method was given.
            if (pNotifyMeBy != "")
            {
                try
                {
                    // If the string is not a member name, the exception is logged and notifyMeBy
                    // keeps its previous value.
                    notifyMeBy = (Int32)(Enum.Parse(typeof(LifecycleManager.eNotificationMethod), pNotifyMeBy));
                }
                catch (Exception ex)
                {
                    string message = string.Format("Error when converting notification methods to enum from received string {0} ", pNotifyMeBy);
                    Utilities.ErrorLog errLog = new Utilities.ErrorLog(ex, message);
                }

                notifyMeAdvance = Utilities.Conversion.StringToInt32(pNotifyMeAdvance);
            }

            try
            {
                // The title gets the same treatment: an unparseable value is logged and title
                // stays unchanged, 0 for a new user.
                title = (Int32)(Enum.Parse(typeof(eTitleList), pTitle));
            }
            catch (Exception ex)
            {
                string message = string.Format("Error when converting notification methods to enum from received string {0}", pTitle);
                Utilities.ErrorLog errLog = new Utilities.ErrorLog(ex, message);
            }

            // The contact details share this user's ID and are given an enterprise ID of 0 and an
            // empty contact name.
            contactDetails = new ContactDetails(pAddressLine1, pAddressLine2, pTown, pCounty, pPostcode, pCountry, pTelephoneNo, pMobileNumber, pFaxNo, pEmailAddress, pWebSite, internalUserID, 0, "", pState);
            contactDetails.SetGps(pLongitude, pLatitude);
        }

        /// <summary>
        /// Writes the User, Roles and UserToInterestArea rows, then the ContactDetails row, all
        /// through pDa. Starting and committing any transaction is left to the caller.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa);
            contactDetails.InsertToDatabase(pDa);
        }

        /// <summary>
        /// Returns true only when no User row has this UserName.
        /// </summary>
        public static bool CheckUniqueUsername(string pUserName)
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("UserName", pUserName, "User");
            if ( da.ds.Tables[0].Rows.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Roles and interest areas are appended to the lists made by the constructor. The User row
        /// must be unique, which CheckSingleRow enforces before PopulateVariables fills this object
        /// from it.
        /// </summary>
        private void loadFromDatabase()
        {
            // Get all roles of this user
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalUserID", internalUserID, "Roles");
            for (int i = 0; i < da.ds.Tables[0].Rows.Count; i++)
            {
                roleList.Add(da.ds.Tables[0].Rows[i]["RoleID"]);
            }

            // Get all interest areas for the user
            da = new DataAccess();
            da.LoadDatabaseTable("InternalUserID", internalUserID, "UserToInterestArea");
            for (int i = 0; i < da.ds.Tables[0].Rows.Count; i++)
            {
                interestAreas.Add(da.ds.Tables[0].Rows[i]["InterestArea"]);
            }

            da = new DataAccess();
            da.LoadDatabaseTable("InternalUserID", internalUserID, "User");
            // Ensure only one entry for this user
            da.CheckSingleRow("Viewing User with ID " + internalUserID);
            da.PopulateVariables(this);
        }

        /// <summary>
        /// Runs the user write in its own transaction on a new DataAccess. Unlike
        /// UpdateDatabaseTransaction, it does not write the contact details.
        /// </summary>
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            writeToDatabase(false, da);
            da.CommitTransaction();
        }

        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa);
            contactDetails.UpdateDatabase(pDa);
        }

        /// <summary>
        /// Checks is a particular internal user has a particular role.
        /// </summary>
        public static bool CheckForRole(Int64 pUserID, eRoles pRole)
        {
            // Returns true for exactly one matching Roles row and false for none. More than one
            // match is logged and also returns false.
            DataAccess da = new DataAccess();

            string restriction = string.Format("RoleID = '{0}'", ((int)pRole).ToString());
            da.LoadDatabaseTable("InternalUserID", pUserID, restriction, "Roles");
            Int32 retRows = da.ds.Tables[0].Rows.Count;
            if (retRows == 0)
            {
                return false;
            }
            else if (retRows == 1)
            {
                return true;
            }
            else
            {
                Utilities.ErrorLog e1 = new Utilities.ErrorLog(new Exception(), "More than one Role in of type " + pRole.ToString());
                return false;
            }
        }

        /// <summary>
        /// Succeeds only when exactly one User row matches the username, the password and Approved
        /// status. Every out value is reset first, so on failure they read 0, false or empty. Every
        /// call, allowed or not, is recorded in AccessLog.
        /// </summary>
        public static bool Authenticate(string pUserName, string pPassword, out Int64 pInternalUserID, out Int64 pEnterpriseID, out Int64 pHerdID, out string pFullName, out Int32 pPackage, out bool pMustAccept, out Int32 pMultiHerd)
        {
            bool accessAllowed = false;
            pMustAccept = false;
            pInternalUserID = 0;
            pEnterpriseID = 0;
            pHerdID = 0;
            pPackage = 0;
            pMultiHerd = 0;
            pFullName = "";
            // In the first instance find username
            string wClause = string.Format("Password = '{0}' and RegistrationStatus = {1} ", (pPassword ?? "").Replace("'", "''"), (int)eRegistrationStatus.Approved);
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("UserName", pUserName, "User", wClause);

            // Duplicates are logged. With more than one row, the single-row check below fails and
            // access is denied.
            if (da.ds.Tables[0].Rows.Count > 1)
            {
                // This is a problem error with database
                string message1 = string.Format("More than one username {0} entry in database", pUserName);
                Utilities.ErrorLog e1 = new Utilities.ErrorLog(new Exception(), message1);
            }

            if (da.ds.Tables[0].Rows.Count == 1)
            {
                // Populate Full Users Name
                accessAllowed = true;
                // pMustAccept tells the caller the user has not yet accepted the conditions; the
                // login still succeeds.
                if ((Int32)da.ds.Tables[0].Rows[0]["AcceptedConditions"] == (int)eAccepted.No)
                    pMustAccept = true;
                pInternalUserID = (Int64)da.ds.Tables[0].Rows[0]["InternalUserID"];
                pFullName = da.ds.Tables[0].Rows[0]["FirstName"].ToString().Trim() + " " + da.ds.Tables[0].Rows[0]["SecondName"].ToString().Trim();

                DataAccess daTemp2 = new DataAccess();
                // The enterprise ID and package come from the first row of EnterpriseUserMapper
                // joined to Enterprise for this user.
                daTemp2.LoadJoinDatabaseTable("EnterpriseID", "A.InternalUserID", pInternalUserID, "EnterpriseUserMapper", "Enterprise", "");
                pPackage = (Int32)daTemp2.ds.Tables[0].Rows[0]["Package"];
                pEnterpriseID = (Int64)daTemp2.ds.Tables[0].Rows[0]["EnterpriseID"];

                // For the packages listed here, no herd lookup is made, and pHerdID and pMultiHerd
                // stay 0.
                if (pPackage != (int)eSourceLitePackages.Biosecurity &&
                    pPackage != (int)eSourceLitePackages.Catalog &&
                    pPackage != (int)eSourceLitePackages.CorporateVVR &&
                    pPackage != (int)eSourceLitePackages.Film &&
                    pPackage != (int)eSourceLitePackages.FilmAccess &&
                    pPackage != (int)eSourceLitePackages.CorporateVVRShowRing &&
                    pPackage != (int)eSourceLitePackages.NSIP &&
                    pPackage != (int)eSourceLitePackages.RamOnTheHill &&
                    pPackage != (int)eSourceLitePackages.RamOnTheHillPedigree && 
                    pPackage != (int)eSourceLitePackages.Bellelio)
                {
                    DataAccess daTemp = new DataAccess();
                    daTemp.LoadJoinDatabaseTable("EnterpriseID", "A.InternalUserID", pInternalUserID, "EnterpriseUserMapper", "Herd", "");
                    // pMultiHerd is set to Yes when the user maps to more than one herd. pHerdID
                    // is taken from the first herd row in either case.
                    if (daTemp.ds.Tables[0].Rows.Count > 1)
                    {
                        pMultiHerd = (int)LifecycleManager.eMultiHerdCountry.Yes;
                    }
                    pHerdID = (Int64)daTemp.ds.Tables[0].Rows[0]["InternalHerdID"];
                }
            }

            // Log in use
            Int32 allowedResult = 0;
            if (accessAllowed)
                allowedResult = 1;

            // The access log is written on its own DataAccess, separate from the lookups above.
            DataAccess db2 = new DataAccess();
            SqlStringBuilder sqlSb = new SqlStringBuilder(eSqlStringType.Insert); // Insert
            sqlSb.AddNameValue("UserName", pUserName);
            sqlSb.AddNameValue("AccessDate", DateTime.Now);
            sqlSb.LastNameValue("Allowed", allowedResult);
            string queryString = string.Format("INSERT INTO [AccessLog] ({0}) VALUES ({1})", sqlSb.Columns, sqlSb.Values);
            db2.InsertRow(queryString, false);

            return accessAllowed;
        }

        /// <summary>
        /// Registers whether the user has accepted the terms and whether they want to receive email 
        /// on record sharing and membership options
        /// </summary>
        /// <param name="pAcceptedConditions">Has the user agreed to the membership terms and conditions.</param>
        /// <param name="pReceiveEmail">Has the user selected to receive record sharing notifications supplied by email.</param>
        public void SetTermsEmail(bool pAcceptedConditions, bool pReceiveEmail)
        {
            // Each flag is stored as the eAccepted Yes or No value; Authenticate compares
            // AcceptedConditions against No.
            if (pAcceptedConditions)
                acceptedConditions = (Int32)eAccepted.Yes;
            else
                acceptedConditions = (Int32)eAccepted.No;
            if (pReceiveEmail)
                receiveEmail = (Int32)eAccepted.Yes;
            else
                receiveEmail = (Int32)eAccepted.No;
        }

        /// <summary>
        /// On insert, the User row and then one row per role and per interest area are added. On
        /// update, the User row is matched by InternalUserID, and the Roles and UserToInterestArea
        /// rows are deleted and inserted again, so the lists replace what was stored. All
        /// statements go through pDa and share any transaction the caller opened.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa)
        {
            SqlStringBuilder sqlSb;
            string queryString;
            // Passed unchanged to every InsertRow and UpdateTable call below.
            bool message = true;

            if (pNewEntry)
                sqlSb = new SqlStringBuilder(eSqlStringType.Insert); // Insert
            else
                sqlSb = new SqlStringBuilder(eSqlStringType.Update); // Update
            sqlSb.AddNameValue("InternalUserID", internalUserID);
            sqlSb.AddNameValue("Title", title);
            sqlSb.AddNameValue("FirstName", firstName);
            sqlSb.AddNameValue("SecondName", secondName);
            sqlSb.AddNameValue("DateOfBirth", dateOfBirth);
            sqlSb.AddNameValue("Occupation", occupation);
            sqlSb.AddNameValue("Username", userName);
            sqlSb.AddNameValue("Password", password);
            sqlSb.AddNameValue("MothersMaiden", mothersMaiden);
            sqlSb.AddNameValue("ReqRegistrationDate", reqRegistrationDate);
            sqlSb.AddNameValue("RegistrationStatus", registrationStatus);
            sqlSb.AddNameValue("AcceptedConditions", acceptedConditions);
            sqlSb.AddNameValue("CultureString", cultureString);
            sqlSb.AddNameValue("ReceiveEmail", receiveEmail);
            sqlSb.AddNameValue("NotificationMethod", notifyMeBy);
            sqlSb.LastNameValue("NotificationAdvance", notifyMeAdvance);

            if (pNewEntry)
            {
                // Form INSERT query using string builder
                queryString = string.Format("INSERT INTO [User] ({0}) VALUES ({1})", sqlSb.Columns, sqlSb.Values);
                pDa.InsertRow(queryString, message);
            }
            else
            {
                // Form UPDATE query using string builder
                queryString = string.Format("UPDATE [User] SET {0} WHERE InternalUserID = '{1}'", sqlSb.SetString, internalUserID);
                pDa.UpdateTable(queryString, message, true);
            }
            // Avoid writing twice
            if (!pNewEntry)
                pDa.ClearDatabaseTableTransaction("InternalUserID", internalUserID, "Roles");
            // One Roles row per list entry. An empty list on update leaves the user with no roles.
            for (int i = 0; i < roleList.Count; i++)
            {
                sqlSb = new SqlStringBuilder(eSqlStringType.Insert); // Insert
                sqlSb.AddNameValue("InternalUserID", internalUserID);
                sqlSb.LastNameValue("RoleID", roleList[i]);
                queryString = string.Format("INSERT INTO [Roles] ({0}) VALUES ({1})", sqlSb.Columns, sqlSb.Values);
                pDa.InsertRow(queryString, message);
            }
            // Avoid writing twice
            if (!pNewEntry)
                pDa.ClearDatabaseTableTransaction("InternalUserID", internalUserID, "UserToInterestArea");
            // One UserToInterestArea row per stored interest-area ID. An empty list on update
            // clears them all.
            for (int i = 0; i < interestAreas.Count; i++)
            {
                sqlSb = new SqlStringBuilder(eSqlStringType.Insert); // Insert
                sqlSb.AddNameValue("InternalUserID", internalUserID);
                sqlSb.LastNameValue("InterestArea", interestAreas[i]);
                queryString = string.Format("INSERT INTO [UserToInterestArea] ({0}) VALUES ({1})", sqlSb.Columns, sqlSb.Values);
                pDa.InsertRow(queryString, message);
            }
        }
    }
}
