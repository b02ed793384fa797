/*
 * Carries out administrative work on users, enterprises, herds and batch jobs, and every data step
 * goes through DataAccess loads and transactions. The list and view methods load joined tables and
 * add readable text columns built from enum codes and ListManager lookups. They return the DataSet
 * or a single DataRow without binding it. The update methods load an entity, set one integer code
 * and write it back. batchRun loops on its own thread, reading its BatchProcess row again on each
 * pass until ConfigState stops it. The delete methods first collect animal and lifecycle event IDs
 * with read queries, then clear the event, animal, herd and enterprise tables in that order
 * through a separate DataAccess.
 */
using System;
using System.Web.Services.Protocols;
using System.Data;
using System.Collections;
using DatabaseInteraction;
using EnterpriseManager;
using UserManager;
using AnimalManager;
using LifecycleManager;
using IDManagement;

namespace AdminManager
{
    /// <summary>
    /// This class is used for administation tasks such as viewing lists of users and updating their status.
    /// Where possible it does not return web control friendly lists as these are created in the web control 
    /// and event handlers are associated there.
    /// </summary>
    public class UserAdministration
    {
        /// <summary>
        /// Batch type shared between StartBatchThread and batchRun. batchRun reads this field again
        /// on every pass, so it always sees the last value assigned on this instance.
        /// </summary>
        eBatchProcess batchType ;

        #region Public Functions
        /// <summary>
        /// Constructor to check whether admin should be allowed to access the administration facilities
        /// </summary>
        /// <param name="pUserID"></param>
        public UserAdministration(long pUserID)
        {
            // The admin check runs once, when the object is built. None of the public methods
            // below repeats it, so every instance counts as checked from construction on.
            AlreTia.AdminSecurity.CheckAdmin(pUserID);
        }

        /// <summary>
        /// General maintenance function for DataGrids
        /// </summary>
        /// <returns>General list of users, no DataBind() has been performed on this list</returns>
        public DataSet ListAllUsers()
        {
            DataAccess da = new DataAccess();
            // Joins User to ContactDetails on InternalUserID with no filter, so every user row
            // that has a contact row is loaded.
            da.LoadJoinDatabaseTable("InternalUserID", "User", "ContactDetails");
            DataTable dt = da.ds.Tables[0];
            // Adds the text columns in place to the same table that da.ds holds, so the returned
            // DataSet carries them.
            formatUserForDisplay(ref dt);
            return da.ds;
        }

        /// <summary>
        /// This function lists all the users who match a certain registration status
        /// </summary>
        /// <param name="pStatus">Registration Status to search for</param>
        /// <returns>list of users, no DataBind() has been performed on this list</returns>
        public DataSet ListUsers(UserManager.eRegistrationStatus pStatus)
        {
            // Extra clause appended to the join. If the enum's integer value were 2 it would read
            // "AND RegistrationStatus = '2'", repeating the column/value filter passed alongside
            // it.
            string sqlString = string.Format("AND RegistrationStatus = '{0}'", (int)pStatus );
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalUserID", "A.RegistrationStatus", (int)pStatus, "User", "ContactDetails",sqlString );
            DataTable dt = da.ds.Tables[0];
            formatUserForDisplay(ref dt);
            return da.ds;
        }

        /// <summary>
        /// Adds TypeText, PackageText and DirectoryStatusText to each row of an Enterprise table.
        /// The CompanyType code is looked up in the CompanyType list, and the Package and
        /// DirectoryStatus codes are rendered as enum names.
        /// </summary>
        void formatBusinessForDisplay(ref DataTable dt)
        {
            // Other useful Lists, create here so only created once in a list operation.
            ListManager lmBusinessType = new ListManager("CompanyType");

            // DataColumnCollection.Add throws DuplicateNameException if a column already exists,
            // so this must run at most once on a given table.
            dt.Columns.Add("TypeText", typeof(string));
            dt.Columns.Add("PackageText", typeof(string));
            dt.Columns.Add("DirectoryStatusText", typeof(string));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string TypeID = dt.Rows[i]["CompanyType"].ToString();
                dt.Rows[i]["TypeText"] = lmBusinessType.GetName(TypeID);

                // Unboxing to an enum needs the boxed value to be an int. A DBNull or another
                // numeric type in Package or DirectoryStatus makes the cast throw
                // InvalidCastException.
                ePackages package = (ePackages)dt.Rows[i]["Package"];
                // Enum.ToString returns the member name, or the plain number for a value the enum
                // doesn't define, so an unknown code 9 shows as "9".
                dt.Rows[i]["PackageText"] = package.ToString();

                eRegistrationStatus pStatus = (eRegistrationStatus)dt.Rows[i]["DirectoryStatus"];
                dt.Rows[i]["DirectoryStatusText"] = pStatus.ToString();
            }
        }

        /// <summary>
        /// Adds display columns for a User/ContactDetails join: name, address, status, country and
        /// state. The ListManager lookups are built once before the row loop, not once per row.
        /// </summary>
        void formatUserForDisplay(ref DataTable dt)
        {
            // Generate Text from Lists Function
            dt.Columns.Add("FullNameText", typeof(string));
            dt.Columns.Add("AddressText", typeof(string));
            dt.Columns.Add("StatusText", typeof(string));
            // Countries country
            dt.Columns.Add("CountryText", typeof(string));
            // Counties county
            dt.Columns.Add("StateText", typeof(string));

            // Other useful Lists, create here so only created once in a list operation.
            ListManager lmCountries = new ListManager("Countries");
            ListManager lmCounties = new ListManager("Counties");
            ListManager lmState = new ListManager("States");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string txtCountry = lmCountries.GetName(dt.Rows[i]["Country"].ToString());
                // The county text is taken as stored in CountyString, with no list lookup, and is
                // used only inside AddressText.
                string txtCounty = dt.Rows[i]["CountyString"].ToString();
                string txtState = lmState.GetName(dt.Rows[i]["StateID"].ToString());
                // RegistrationStatus must hold a boxed int for this unboxing cast. A DBNull value
                // throws InvalidCastException.
                eRegistrationStatus status = (eRegistrationStatus)dt.Rows[i]["RegistrationStatus"];
                dt.Rows[i]["StatusText"] = status.ToString();

                eTitleList title = (eTitleList)dt.Rows[i]["Title"];
                // Joins the title's enum name, FirstName and SecondName with single spaces.
                // string.Format renders a DBNull field as empty text, which leaves a double space
                // where that part would be.
                dt.Rows[i]["FullNameText"] = string.Format("{0} {1} {2}", title .ToString (), dt.Rows[i]["FirstName"],
                                         dt.Rows[i]["SecondName"]);
                // The format gives "AddressLine1 AddressLine2 Town, Co County". With an empty
                // AddressLine2 this becomes "AddressLine1  Town, Co County".
                dt.Rows[i]["AddressText"] = string.Format("{0} {1} {2}, Co {3}", dt.Rows[i]["AddressLine1"],
                                                          dt.Rows[i]["AddressLine2"],
                                                          dt.Rows[i]["Town"], txtCounty);

                dt.Rows[i]["CountryText"] = txtCountry;
                dt.Rows[i]["StateText"] = txtState;
            }
        }
        #endregion

        #region Database routines to view users and update with new status and email system to users
        /// <summary>
        /// This function allows a user to be viewed given the users ID, it is typically used
        /// so that the administrator can view the details of the particular user.
        /// </summary>
        /// <param name="pInternalUserID">ID to view</param>
        /// <returns>Database row containing user and contact details</returns>
        public DataRow ViewUser(long pInternalUserID)
        {
            DataAccess da = new DataAccess();
            // The empty last argument adds no extra clause, so the only filter is A.InternalUserID
            // equal to the given ID.
            da.LoadJoinDatabaseTable("InternalUserID", "A.InternalUserID", pInternalUserID, "User", "ContactDetails", "");
            
            DataTable dt = da.ds.Tables[0];
            formatUserForDisplay(ref dt);
            // Returns only the first row. If no user matches, DataRowCollection throws
            // IndexOutOfRangeException here.
            return dt.Rows[0];
        }

        /// <summary>
        /// This function allows an enterprise to be viewed
        /// </summary>
        /// <param name="pEnterpriseID">ID of the enterprise to be viewed</param>
        /// <returns>Database row cotaining enterprise details</returns>
        public DataRow ViewEnterprise(long pEnterpriseID)
        {
            DataAccess da = new DataAccess();
            // Joins Enterprise to ContactDetails on EnterpriseID. No text columns are added, so
            // the row holds only raw stored codes.
            da.LoadJoinDatabaseTable("EnterpriseID", "A.EnterpriseID", pEnterpriseID, "Enterprise", "ContactDetails", "");
            // Throws IndexOutOfRangeException when no enterprise matches the ID.
            return da.ds.Tables[0].Rows[0];
        }

        public void UpdateUserStatus(long pInternalUserID, eRegistrationStatus pNewStatus)
        {
            // Builds the User object from its ID, stores the enum's integer value in
            // RegistrationStatus and writes it back with UpdateDatabase.
            User user = new User(pInternalUserID);

            user.RegistrationStatus = (int)pNewStatus;
            user.UpdateDatabase();
        }

        /// <summary>
        /// This function updates a enterprises registration status from the administration, can be used to delete enterprises as
        /// well.
        /// </summary>
        /// <param name="pEnterpriseID">ID of the enterprise to update</param>
        /// <param name="pNewStatus">New Status to assign</param>
        public void UpdateEnterpriseStatus(long pEnterpriseID, eRegistrationStatus pNewStatus)
        {
            Enterprise enterprise = new Enterprise(pEnterpriseID);

            // DirectoryStatus is the same column that formatBusinessForDisplay turns into
            // DirectoryStatusText.
            enterprise.DirectoryStatus = (int)pNewStatus;
            enterprise.UpdateDatabase();
        }
        /// <summary>
        /// This function updates a users package from the administration.
        /// </summary>
        /// <param name="pEnterpriseID">ID of the enterprise to update</param>
        /// <param name="pPackage">New Package to assign</param>
        public void UpdateEnterprisePackage(long pEnterpriseID, ePackages pPackage)
        {
            Enterprise enterprise = new Enterprise(pEnterpriseID);

            // Stores the enum's integer value. formatBusinessForDisplay reads it back as ePackages
            // for PackageText.
            enterprise.Package = (int)pPackage;
            enterprise.UpdateDatabase();
        }

        #endregion

        #region Display of a business and a herd
        /// <summary>
        /// This function is used to view the administration details of an business, it is basically
        /// used to view an EnterpriseUser to the admin.
        /// </summary>
        /// <param name="pInternalUserID">Enterprise to view</param>
        /// <returns>database row of the enterprise details</returns>
        public DataRow ViewBusiness(long pInternalUserID)
        {
            // -- Load the Enterprise ID for a business ID
            DataAccess daGet = new DataAccess();
            // The method takes a user ID, not an enterprise ID. EnterpriseUserMapper is read first
            // to find the user's enterprise.
            daGet.LoadDatabaseTable("InternalUserID", pInternalUserID, "EnterpriseUserMapper");
            // CheckSingleRow is given this message for the case where the user maps to anything
            // other than one row.
            daGet.CheckSingleRow(string.Format("Viewing EnterpriseUserMapper with User ID {0}", pInternalUserID));
            // The unboxing cast needs EnterpriseID to be stored as a 64-bit integer. Any other
            // stored type throws InvalidCastException.
            long EnterpriseID = (long)daGet.ds.Tables[0].Rows[0]["EnterpriseID"];

            DataAccess daEnt = new DataAccess();
            daEnt.LoadDatabaseTable("EnterpriseID", EnterpriseID, "Enterprise");
            DataTable dt = daEnt.ds.Tables[0];
            // Only the loaded Enterprise table is formatted. No contact details are joined in this
            // path.
            formatBusinessForDisplay(ref dt);
            return dt.Rows[0];
        }

        /// <summary>
        /// This function is used to view a herds details including the herd count, herd number and herd ID
        /// </summary>
        /// <param name="pInternalHerdID">Herd to view</param>
        /// <returns>Database row with herd details</returns>
        public DataRow ViewHerdDetails(long pInternalHerdID)
        {
            DataAccess daHerd = new DataAccess();
            daHerd.LoadDatabaseTable("InternalHerdID", pInternalHerdID, "Herd");
            // Reads the ID back from the loaded row, so it equals pInternalHerdID whenever a row
            // was found. With no row, Rows[0] throws IndexOutOfRangeException before the Herd
            // object is built.
            long InternalHerdID = (long)daHerd.ds.Tables[0].Rows[0]["InternalHerdID"];
            string MinistryHerdNumber = daHerd.ds.Tables[0].Rows[0]["MinistryHerdNumber"].ToString();
            Herd herd = new Herd(InternalHerdID);

            DataTable dt = daHerd.ds.Tables[0];
            // The three new columns are added to the loaded Herd table, but only the first row's
            // values are filled in below.
            dt.Columns.Add("HerdCount", typeof(int));
            dt.Columns.Add("HerdNumber", typeof(string));
            dt.Columns.Add("HerdID", typeof(string));

            // The count comes from Herd.CountHerd, not from the loaded table.
            int count = herd.CountHerd();

            dt.Rows[0]["HerdCount"] = count;
            dt.Rows[0]["HerdNumber"] = MinistryHerdNumber;
            // HerdID holds the same ID as InternalHerdID, formatted as text to match the string
            // column.
            dt.Rows[0]["HerdID"] = InternalHerdID.ToString();

            return dt.Rows[0];
        }
        #endregion

        #region Notification routines
        /// <summary>
        /// Call to start the batch thread job running, uses a table in the database to work out
        /// how often it should be run.
        /// </summary>
        /// <param name="pType">Type of batch to start</param>
        public void StartBatchThread( eBatchProcess pType)
        {
            // Set before Start so the new thread reads the intended type when batchRun begins.
            batchType = pType;
            // The Thread is created without setting IsBackground, so it is a foreground thread and
            // keeps the process alive while batchRun loops. This method returns at once.
            System.Threading.Thread notifyThread = new System.Threading.Thread(new System.Threading.ThreadStart(batchRun));
            notifyThread.Start();
        }

        /// <summary>
        /// This function is used to check the status to see whether the batch should run again or has been 
        /// disabled by the administrator.
        /// </summary>
        public void batchRun()
        {
            // Counts completed passes. Each pass writes the count from before its own work: the
            // first pass writes 0, the second writes 1, and so on.
            int runtimes = 0;
            DataAccess daBatch = new DataAccess();
            daBatch.LoadDatabaseTable("Type", (int)batchType, "BatchProcess");
            // Exactly one BatchProcess row is expected for each batch type.
            daBatch.CheckSingleRow("No single batch for type " + batchType.ToString());
            DataRow drBatch = daBatch.ds.Tables[0].Rows[0];
            // If State already reads running, another loop is taken to be active for this type and
            // this call ends without writing anything.
            if ((int)drBatch["State"] == (int)eBatchState.eBatchRunning)
            {
                return;
            }
            // Loop rule: each pass uses the most recently read row, and ConfigState controls
            // whether to run again or stop. For example, with WaitPeriod 60000 and ConfigState
            // left at running, one pass happens about every minute.
            while (true)
            {
                // WaitPeriod is passed straight to Thread.Sleep, so it is in milliseconds. A
                // negative value other than -1 makes Sleep throw ArgumentOutOfRangeException.
                int wait = (int)drBatch["WaitPeriod"];
                int configState = (int)drBatch["ConfigState"];
                if (configState == (int)eBatchState.eBatchRunning)
                {
                    // Marks State as running and copies the current ConfigState, WaitPeriod and
                    // pass count back to the row before doing the work.
                    updateBatchProcess(batchType, (int)eBatchState.eBatchRunning, configState, wait, runtimes);
                    // Only EmailTest has a case. For any other type, a pass just updates the row,
                    // sleeps and counts.
                    switch (batchType)
                    {
                        case eBatchProcess.EmailTest:
                            System.Web.Mail.MailMessage message = new System.Web.Mail.MailMessage();
                            message.To = "batchtest@mailhost.example";
                            message.From = "batch@mailhost.example";
                            message.Subject = "Batch Test";
                            try
                            {
                                // Sets the shared static SmtpServer property to the local host
                                // before sending the test message.
                                System.Web.Mail.SmtpMail.SmtpServer = "localhost";
                                System.Web.Mail.SmtpMail.Send(message);
                            }
                            catch (System.Web.HttpException ex)
                            {
                                // Only HttpException is caught and logged. The ErrorLog object is
                                // built for its side effect and not kept, and the loop then sleeps
                                // and continues.
                                Utilities.ErrorLog error = new Utilities.ErrorLog(ex, "Failed batch send mail");
                            }
                            break;
                    }
                    System.Threading.Thread.Sleep(wait);
                    runtimes++;
                }
                else
                {
                    // Any ConfigState other than running records State as stopped, along with the
                    // last values, and ends the thread. This is how an administrator stops the
                    // loop.
                    updateBatchProcess(batchType, (int)eBatchState.eBatchStop, configState, wait, runtimes);
                    return;
                }
                DataAccess da = new DataAccess();
                // Rereads the row after each pass so that changes made in the database between
                // passes take effect on the next iteration.
                da.LoadDatabaseTable("Type", (int)batchType, "BatchProcess");
                da.CheckSingleRow("No single batch for type " + batchType.ToString());
                drBatch = da.ds.Tables[0].Rows[0];
            }
        }

        /// <summary>
        /// Writes ConfigState, State, WaitPeriod and RunTimes to the BatchProcess row whose Type
        /// matches. It runs as its own update, not inside a transaction.
        /// </summary>
        void updateBatchProcess(eBatchProcess pType, int pState, int pConfigState, int pWaitPeriod, int pRunTimes)
        {
            DataAccess da = new DataAccess();
            SqlStringBuilder sqlBuilder = new SqlStringBuilder(eSqlStringType.Update);

            sqlBuilder.AddNameValue("ConfigState", pConfigState);
            sqlBuilder.AddNameValue("State", pState);
            sqlBuilder.AddNameValue("WaitPeriod", pWaitPeriod);
            sqlBuilder.AddNameValue("RunTimes", pRunTimes);
            // Type goes to the builder as the last pair and is also used on its own in the WHERE
            // clause below.
            sqlBuilder.LastNameValue("Type", (int)pType);

            // SetString from the builder becomes the SET list. The type's integer value is quoted
            // in the WHERE clause, in the same way the filters above quote integer codes.
            string sqlString = string.Format("UPDATE [BatchProcess] SET {0} WHERE Type = '{1}'",
                sqlBuilder.SetString, (int)pType);

            da.UpdateTable(sqlString, false, true);
        }

        /// <summary>
        /// Sends breeding notifications for enterprises whose users are active. It returns the
        /// addresses notified as one comma-separated string, or an empty string if none were
        /// notified.
        /// </summary>
        public string RunBreedNotifications()
        {
            string emailNotifications = "";
            ArrayList enterpriseList = new ArrayList();
            // create a DataAccess wrapper
            DataAccess da = new DataAccess();
            // load all the fields in the domain athat we use to pull the notifications out for all the ''active'' herds, using the
            // ''TripleJoin'' function defined in the DataAccess applicatin.  A dataSet and dataTable is defined that contains the requested
            // information.
            da.LoadTripleJoinDatabaseTable("InternalUserID", "EnterpriseID", "InternalHerdID", "[User].RegistrationStatus", 
                (int)eRegistrationStatus.eStatusActive, "User", "EnterpriseUserMapper", 
                "Herd", "HerdBreedingInfo", "");

            DataTable dt = da.ds.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                long InternalHerdID = (long)dt.Rows[i]["InternalHerdID"];
                long EnterpriseID = (long)dt.Rows[i]["EnterpriseID"];
                // ArrayList.Contains compares boxed longs by value. Only the first row seen for
                // each enterprise is processed, so any later herds of the same enterprise are
                // skipped.
                if (!enterpriseList.Contains(EnterpriseID))
                {
                    // The enterprise is recorded before the send is attempted, so an enterprise
                    // whose work plan returns false is still not tried again for another herd.
                    enterpriseList.Add(EnterpriseID);
                    HerdBreedingInfo heat = new HerdBreedingInfo(InternalHerdID);
                    heat.LoadFromDatabase();
                    BreedingNotification notification = new BreedingNotification(EnterpriseID, heat);
                    // The rest of the step happens only when BuildSendWorkPlan returns true for
                    // the current time.
                    if (notification.BuildSendWorkPlan(DateTime.Now ))
                    {
                        string emailAddress = Enterprise.ViewEnterpriseContactDetails (EnterpriseID)["EmailAddress"].ToString().Trim();

                        // Records the notification time on the herd's breeding info before the
                        // address is added to the result.
                        heat.UpdateLastNotification(DateTime.Now);
                        // Every address is followed by a comma, so two sends give "addr1,addr2,"
                        // with a trailing comma.
                        emailNotifications = emailNotifications + emailAddress + ",";

                    }
                }
            }
            return emailNotifications;
        }
        #endregion
        #region Removal of herds, users and enterprises from the system
        /// <summary>
        /// Clears the data of one herd inside the caller's open transaction on pDaDelete.
        /// Event-level tables are cleared first, then animal-level tables, then five herd-keyed
        /// tables. The Herd row itself is left for the caller.
        /// </summary>
        void deleteEventsAndAnimals(ArrayList pAnimalIDs, ArrayList pEventIDs, DataAccess pDaDelete, long pInternalHerdID)
        {
            for (int i = 0; i < pEventIDs.Count; i++)
            {
                long InternalEventID = (long)pEventIDs[i];
                // Each event's rows are removed from the treatment, breeding, AphisWrite and beef
                // tables before its LifecycleRecord row.
                pDaDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "VetinaryTreatment");
                pDaDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "BreedingEvent");
                pDaDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "AphisWrite");
                pDaDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "BeefEvent");
                pDaDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "LifecycleRecord");
            }

            // Animal IDs key a second set of tables. AphisWrite is cleared here again, this time
            // by InternalAnimalID.
            for (int i = 0; i < pAnimalIDs.Count; i++)
            {
                long InternalAnimalID = (long)pAnimalIDs[i];
                pDaDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "AphisWrite");
                pDaDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "CarcassInfo");
                pDaDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "GovWrite");
                pDaDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "ExternalRegistration");
            }

            pDaDelete.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID, "FreeTagList");
            pDaDelete.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID, "HerdBreedingInfo");
            // Animal rows are cleared by herd only after their event and animal-keyed rows have
            // been removed above.
            pDaDelete.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID, "Animal");
            pDaDelete.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID, "HerdBeefInfo");
            pDaDelete.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID, "BreedSocietyInfo");

        }

        /// <summary>
        /// Deletes one herd and everything collected under it, after checking that the herd belongs
        /// to the given enterprise. All deletes commit together in one transaction.
        /// </summary>
        public void DeleteHerdFromDatabase(long pInternalHerdID, long pEnterpriseID)
        {
            ArrayList AnimalIDs = new ArrayList();
            ArrayList EventIDs = new ArrayList();
            DataAccess da = new DataAccess("999999");
            DataAccess da1 = new DataAccess();

            // Double check that the herd is actually in the enterprise, if it didnt match do nothing and continue
            string sqlString = string.Format("InternalHerdID = {0}", pInternalHerdID);
            // Loads Herd rows for the enterprise with an extra InternalHerdID condition, so a
            // match means the herd belongs to that enterprise.
            da1.LoadDatabaseTable("EnterpriseID", pEnterpriseID, sqlString, "Herd");
            da1.CheckSingleRow(string.Format("Dont match Enterprise = {0}, Herd = {1}", pEnterpriseID, pInternalHerdID));

            // The ID gathering reads here and below run outside the transaction, on connections
            // separate from daDelete.
            da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, "Animal");
            for (int i = 0; i < da.ds.Tables[0].Rows.Count; i++)
            {
                AnimalIDs.Add(da.ds.Tables[0].Rows[i]["InternalAnimalID"]);
            }

            for (int i = 0; i < AnimalIDs.Count; i++)
            {
                long InternalAnimalID = (long)AnimalIDs[i];
                DataAccess da1Event = new DataAccess();
                // Each animal's LifecycleRecord rows supply the event IDs that
                // deleteEventsAndAnimals clears by LifecycleEventID.
                da1Event.LoadDatabaseTable("InternalAnimalID", InternalAnimalID, "LifecycleRecord");
                for (int j = 0; j < da1Event.ds.Tables[0].Rows.Count; j++)
                {
                    EventIDs.Add(da1Event.ds.Tables[0].Rows[j]["LifecycleEventID"]);
                }
            }
            // A separate DataAccess holds the transaction, so every clear below commits or fails
            // as one unit.
            DataAccess daDelete = new DataAccess("999999");

            daDelete.StartTransaction();
            deleteEventsAndAnimals(AnimalIDs, EventIDs, daDelete, pInternalHerdID);

            // The Herd row is removed last, after the helper has cleared its dependent rows.
            daDelete.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID, "Herd");


            daDelete.CommitTransaction();
        }

        /// <summary>
        /// Removes a user and their enterprise. For packages other than the information package, it
        /// first removes all of the enterprise's herds, animals and events. Everything is deleted
        /// in one transaction.
        /// </summary>
        public void DeleteUserFromDatabase(long pInternalUserID, long pEnterpriseID, ePackages pPackage)
        {
            ArrayList HerdIDs = new ArrayList();
            ArrayList AnimalIDs = new ArrayList();
            ArrayList EventIDs = new ArrayList();
            
            bool manageHerd = true;
            // Only the information package skips herd handling. Every other package value goes
            // down the full herd path.
            if (pPackage == ePackages.eInformationPackage) manageHerd = false;
            DataAccess da = new DataAccess("999999");
            DataAccess da1 = new DataAccess();
            // double check that this is a valid user and enterprise combination
            string sqlUserFilter = string.Format("AND RegistrationStatus <> '{0}'", (int)eRegistrationStatus .eStatusActive ) ;  
            DataAccess daMatch = new DataAccess();
            if (manageHerd)
            {
                daMatch.LoadJoinDatabaseTable("InternalUserID", "A.InternalUserID", pInternalUserID, "User",
                    "EnterpriseUserMapper", sqlUserFilter);
                daMatch.CheckSingleRow("User not in correct state for deletion, userID is: " +
                                       pInternalUserID.ToString());
                DataRow soughtUser = daMatch.ds.Tables[0].Rows[0];
                // A mismatch between the given enterprise ID and the one mapped in the database is
                // only logged. Deletion then goes on using pEnterpriseID as passed in.
                if (pEnterpriseID != (long) soughtUser["EnterpriseID"])
                {
                    Utilities.ErrorLog ne = new Utilities.ErrorLog(new Exception(),
                        "Database Enterprise ID does not match UserID is " + pInternalUserID.ToString() +
                        "EnterpriseID is " + pEnterpriseID.ToString());
                }

                // Collects every herd of the enterprise. Their animals and events are gathered
                // next.
                da1.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "Herd");
                for (int i = 0; i < da1.ds.Tables[0].Rows.Count; i++)
                {
                    HerdIDs.Add(da1.ds.Tables[0].Rows[i]["InternalHerdID"]);
                }
            }
            else
            {
                // Same user and enterprise check as the herd branch, without collecting herds.
                daMatch.LoadJoinDatabaseTable("InternalUserID", "A.InternalUserID", pInternalUserID, "User",
                                              "EnterpriseUserMapper", sqlUserFilter);
                daMatch.CheckSingleRow("User not in correct state for deletion, userID is: " + pInternalUserID.ToString());
                DataRow soughtUser = daMatch.ds.Tables[0].Rows[0];
                if (pEnterpriseID != (long)soughtUser["EnterpriseID"])
                {
                    Utilities.ErrorLog ne = new Utilities.ErrorLog(new Exception (), "Database Enterprise ID do not match UserID is " + pInternalUserID.ToString() 
                        + "EnterpriseID is " + pEnterpriseID.ToString ());
                }

            }
            if (manageHerd)
            {
                for (int i = 0; i < HerdIDs.Count; i++)
                {
                    // The same DataAccess is reloaded for each herd, and its first table is read
                    // straight after each load.
                    da.LoadDatabaseTable("InternalHerdID", (long) HerdIDs[i], "Animal");
                    for (int j = 0; j < da.ds.Tables[0].Rows.Count; j++)
                    {
                        AnimalIDs.Add(da.ds.Tables[0].Rows[j]["InternalAnimalID"]);
                    }
                }


                for (int i = 0; i < AnimalIDs.Count; i++)
                {
                    long InternalAnimalID = (long) AnimalIDs[i];
                    DataAccess da1Event = new DataAccess();
                    da1Event.LoadDatabaseTable("InternalAnimalID", InternalAnimalID, "LifecycleRecord");
                    for (int j = 0; j < da1Event.ds.Tables[0].Rows.Count; j++)
                    {
                        EventIDs.Add(da1Event.ds.Tables[0].Rows[j]["LifecycleEventID"]);
                    }
                }
            }

            DataAccess daDelete = new DataAccess("999999");

            // One transaction covers every delete below, up to the commit.
            daDelete.StartTransaction();
            if (manageHerd)
            {
                // Order within the transaction: events, then animals, then herd-keyed tables, then
                // enterprise-keyed farm tables. This matches deleteEventsAndAnimals, with the milk
                // recording tables added per herd.
                for (int i = 0; i < EventIDs.Count; i++)
                {
                    long InternalEventID = (long) EventIDs[i];
                    daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "VetinaryTreatment");
                    daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "BreedingEvent");
                    daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "AphisWrite");
                    daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "BeefEvent");
                    daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "LifecycleRecord");
                }

                for (int i = 0; i < AnimalIDs.Count; i++)
                {
                    long InternalAnimalID = (long) AnimalIDs[i];
                    daDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "AphisWrite");
                    daDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "CarcassInfo");
                    daDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "GovWrite");
                    daDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "ExternalRegistration");

                }

                for (int i = 0; i < HerdIDs.Count; i++)
                {
                    long InternalHerdID = (long) HerdIDs[i];
                    daDelete.ClearDatabaseTableTransaction("InternalHerdID", InternalHerdID, "FreeTagList");
                    daDelete.ClearDatabaseTableTransaction("InternalHerdID", InternalHerdID, "HerdBreedingInfo");
                    daDelete.ClearDatabaseTableTransaction("InternalHerdID", InternalHerdID, "Animal");
                    daDelete.ClearDatabaseTableTransaction("InternalHerdID", InternalHerdID, "HerdBeefInfo");
                    daDelete.ClearDatabaseTableTransaction("InternalHerdID", InternalHerdID, "BreedSocietyInfo");
                    daDelete.ClearDatabaseTableTransaction("InternalHerdID", InternalHerdID, "MilkRecordingProfileInfo");
                    daDelete.ClearDatabaseTableTransaction("InternalHerdID", InternalHerdID, "MilkRecording");
                    daDelete.ClearDatabaseTableTransaction("InternalHerdID", InternalHerdID, "CurrentLactationMilkTest");
                    daDelete.ClearDatabaseTableTransaction("InternalHerdID", InternalHerdID, "CurrentLactationAnimalInfo");
                }

                daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "MedicalStock");
                daDelete.DeleteSingleRowTransaction("EnterpriseID", pEnterpriseID, "FarmEnterprise");
                daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "FeedRecord");
                
                // Herd rows are cleared by enterprise after all of their herd-keyed tables have
                // been emptied above.
                daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "Herd");
                daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "SireStock");
                daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "AbattoirDetails");
            }

            // The rows below are removed for every package. They are keyed by user ID or by
            // enterprise ID, and ContactDetails is cleared under both keys.
            daDelete.DeleteSingleRowTransaction("InternalUserID", pInternalUserID, "ContactDetails");
            daDelete.DeleteSingleRowTransaction("EnterpriseID", pEnterpriseID, "ContactDetails");
            daDelete.DeleteSingleRowTransaction("EnterpriseID", pEnterpriseID, "EnterpriseUserMapper");
            daDelete.DeleteSingleRowTransaction("EnterpriseID", pEnterpriseID, "MarketingInfo");
            daDelete.ClearDatabaseTableTransaction("InternalUserID", pInternalUserID, "Message");
            daDelete.ClearDatabaseTableTransaction("InternalUserID", pInternalUserID, "OrganiserEvents");

            daDelete.ClearDatabaseTableTransaction("InternalUserID", pInternalUserID, "Roles");
            daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "SMSMessage");
            daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "TradeItem");
            daDelete.ClearDatabaseTableTransaction("InternalUserID", pInternalUserID, "UserToInterestArea");
            daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "UserPlugIns");
            daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "Logger");
            daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "BillingControl");

            daDelete.ClearDatabaseTableTransaction("EnterpriseID", pEnterpriseID, "ConsultantMapper");
            // The Enterprise row and then the User row are removed last, after all rows keyed by
            // their IDs.
            daDelete.DeleteSingleRowTransaction("EnterpriseID", pEnterpriseID, "Enterprise");
            daDelete.DeleteSingleRowTransaction("InternalUserID", pInternalUserID, "User");

           

            // Nothing above is committed until this call.
            daDelete.CommitTransaction();

        }

        /// <summary>
        /// Clears all lifecycle events and animal-keyed records for a herd, plus its milk recording
        /// tables. The Animal and Herd rows stay, and no enterprise ownership check is made.
        /// </summary>
        public void DeleteAllEventsFromDatabase(long pInternalHerdID)
        {
            ArrayList AnimalIDs = new ArrayList();
            ArrayList EventIDs = new ArrayList();
            DataAccess da = new DataAccess("999999");
            DataAccess da1 = new DataAccess();
            // Animal IDs and event IDs are gathered the same way as in DeleteHerdFromDatabase
            // before anything is deleted.
            da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, "Animal");
            for (int i = 0; i < da.ds.Tables[0].Rows.Count; i++)
            {
                AnimalIDs.Add(da.ds.Tables[0].Rows[i]["InternalAnimalID"]);
            }

            for (int i = 0; i < AnimalIDs.Count; i++)
            {
                long InternalAnimalID = (long)AnimalIDs[i];
                DataAccess da1Event = new DataAccess();
                da1Event.LoadDatabaseTable("InternalAnimalID", InternalAnimalID, "LifecycleRecord");
                for (int j = 0; j < da1Event.ds.Tables[0].Rows.Count; j++)
                {
                    EventIDs.Add(da1Event.ds.Tables[0].Rows[j]["LifecycleEventID"]);
                }
            }
            DataAccess daDelete = new DataAccess("999999");


            // Each event gets its own transaction. If one fails, the events already committed stay
            // deleted.
            for (int i = 0; i < EventIDs.Count; i++)
            {
                long InternalEventID = (long)EventIDs[i];
                daDelete.StartTransaction();
                daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "VetinaryTreatment");
                daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "BreedingEvent");
                daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "AphisWrite");
                daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "BeefEvent");
                daDelete.ClearDatabaseTableTransaction("LifecycleEventID", InternalEventID, "LifecycleRecord");
                daDelete.CommitTransaction();
            }

            // Each animal's rows are likewise committed one animal at a time.
            for (int i = 0; i < AnimalIDs.Count; i++)
            {
                long InternalAnimalID = (long)AnimalIDs[i];
                daDelete.StartTransaction();
                daDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "AphisWrite");
                daDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "CarcassInfo");
                daDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "GovWrite");
                daDelete.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "ExternalRegistration");
                daDelete.CommitTransaction();
            }

            // The three milk tables for the herd are cleared together in a final transaction.
            daDelete.StartTransaction();
            daDelete.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID, "MilkRecording");
            daDelete.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID, "CurrentLactationMilkTest");
            daDelete.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID, "CurrentLactationAnimalInfo");
            daDelete .CommitTransaction();
        }
        #endregion
    }
}
