/*
 * Covers users, administration and the features around them by calling the library and then
 * reading back tables or database rows. Most tests begin with a fresh business and herd and
 * register users through user(), which adds the user and links it to the business in one
 * transaction. Names built from the enterprise ID keep this run's rows apart from earlier ones in
 * the shared database. Where mail is sent, a local SMTP process gathers the text into a
 * StringBuilder and is killed in a finally block. Some reference rows the library reads are
 * written with raw SQL first, and the tests then poll until the expected text arrives.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using AdminManager;
using AnimalManager;
using DatabaseInteraction;
using EnterpriseManager;
using LifecycleManager;
using UserManager;
using Utilities;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// Users, their log-in and roles, administration, the activity log, the message board, support calls and the
    /// security checks, through the library.
    /// </summary>
    [Collection("database")]
    public class UserJobTests
    {
        public UserJobTests()
        {
            // Dates are passed to the library as dd/MM/yyyy strings, so each test runs in the
            // British culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>A user registered as the sign-up page does, linked to a business with a herd, and approved.</summary>
        internal static User user(string pUserName, long pEnterpriseID, params int[] pRoles)
        {
            // The user keeps the status the library gives a new registration. The log-in test
            // below shows such a user cannot log in until an administrator approves them. The
            // e-mail is built from the user name, and pRoles becomes the role list.
            User u = new User();
            u.SetValues("Mr", "Pat", "Farmer", "01/01/1970", "Farmer", pUserName, "secret", "Smith", "3 Hill", "", "Enniskillen", "1",
                "BT74 1AA", "196", "028 2222", "077", "", pUserName + "@farm.example", "", "Email", "1", new ArrayList(), new ArrayList(pRoles), 0, 0);
            DataAccess da = new DataAccess();
            da.StartTransaction();
            u.AddToDatabaseTransaction(da);
            // Linking the user to the business in the same transaction means both are saved or
            // neither is.
            new Enterprise(pEnterpriseID).AddUser(da, u.InternalUserID);
            da.CommitTransaction();
            return u;
        }

        [Fact]
        public void AnApprovedUserLogsInWithTheirPasswordAndEveryTryIsLogged()
        {
            Enterprise business = HerdStockTests.business("Login Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            User u = user("pat" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.RegisteredUser);
            long userID, enterpriseID, herd;
            string name;
            int package, multiHerd;
            bool mustAccept;
            // not yet approved
            Assert.False(User.Authenticate("pat" + business.EnterpriseID, "secret", out userID, out enterpriseID, out herd, out name, out package, out mustAccept, out multiHerd));
            // approved by an administrator
            User admin = user("admin" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.Administrator);
            // IsAdmin goes by role alone: this administrator is itself still unapproved.
            Assert.True(AlreTia.AdminSecurity.IsAdmin(admin.InternalUserID));
            // A UserAdministration can only be built for an administrator; a plain user's ID makes
            // the constructor throw.
            Assert.Throws<Exception>(() => new UserAdministration(u.InternalUserID));
            new UserAdministration(admin.InternalUserID).UpdateUserStatus(u.InternalUserID, eRegistrationStatus.Approved);
            Assert.True(User.Authenticate("pat" + business.EnterpriseID, "secret", out userID, out enterpriseID, out herd, out name, out package, out mustAccept, out multiHerd));
            // On success Authenticate hands back the user, their business, that business's only
            // herd, and the name as first name and surname.
            Assert.Equal(new object[] { u.InternalUserID, business.EnterpriseID, herdID, "Pat Farmer" }, new object[] { userID, enterpriseID, herd, name });
            Assert.False(User.Authenticate("pat" + business.EnterpriseID, "wrong", out userID, out enterpriseID, out herd, out name, out package, out mustAccept, out multiHerd));
            DataAccess log = new DataAccess();
            log.LoadDatabaseTable("UserName", "pat" + business.EnterpriseID, "AccessLog");
            // Each of the three tries is logged with Allowed 0 or 1: unapproved (0), approved (1),
            // then the wrong password (0).
            Assert.Equal(new[] { 0, 1, 0 }, log.ds.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Allowed"])));

            Assert.True(User.CheckForRole(u.InternalUserID, eRoles.RegisteredUser));
            Assert.False(User.CheckForRole(u.InternalUserID, eRoles.Administrator));
            Assert.False(AlreTia.AdminSecurity.IsAdmin(u.InternalUserID));
            // CheckAdmin throws for a non-administrator where IsAdmin just returns false.
            Assert.Throws<Exception>(() => AlreTia.AdminSecurity.CheckAdmin(u.InternalUserID));

            // the mobile app's device token, replaced when the device signs in again
            DataAccess app = new DataAccess();
            new ContactDetails().UpdateUserAppToken(app, u.InternalUserID, "device-1", "token-1", "Acme", "Phone");
            // Saving the same device again replaces its token, so the look-up by user name then
            // returns only the new token.
            new ContactDetails().UpdateUserAppToken(new DataAccess(), u.InternalUserID, "device-1", "token-2", "Acme", "Phone");
            Assert.Equal(new[] { "token-2" }, new ContactDetails().GetUserAppToken(new DataAccess(), "pat" + business.EnterpriseID));
        }

        [Fact]
        public void TheLogBoardSupportCallsAndChecksWorkOnTheUsersAndBusinessesTheyName()
        {
            Enterprise business = HerdStockTests.business("Board Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            User u = user("board" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.RegisteredUser);

            new Logger(u.InternalUserID, business.EnterpriseID, herdID, eLogOriginator.Sms, eLogType.Success, "Heat,recorded").AddToDatabase();
            // A log message "Heat,recorded" is stored as "Heat, recorded": a space is added after
            // the comma.
            Assert.Equal("Heat, recorded", Logger.ListUserLogs(u.InternalUserID).Rows.Cast<DataRow>().Single()["LogMessage"]);
            // The same entry is also listed under its herd.
            Assert.Single(Logger.ListHerdLogs(herdID).Rows);

            // a thread on the board: a post and its reply, found by a search of the subject
            string subject = "Lame cows " + business.EnterpriseID;
            // A parent ID of 0 makes a top-level post, and the last argument 0 puts it on the main
            // board.
            UserInteraction.Message post = new UserInteraction.Message(0, u.InternalUserID, subject, "Any advice?", "Dairy", 0);
            post.AddToDatabase();
            // The new post's ID is read back from the board listing, which finds it by its unique
            // subject.
            long postID = long.Parse(UserInteraction.Message.DefaultDisplay(0, 0).Rows.Cast<DataRow>().Single(r => r["Title"].ToString().Trim() == subject)["ID"].ToString());
            new UserInteraction.Message(postID, u.InternalUserID, "Re: " + subject, "Foot bath", "Dairy", 0).AddToDatabase();
            // The search returns this post even though its text does not contain "nothing", so
            // matching the subject alone is enough. Single picks the post out from its reply.
            DataRowView found = new UserInteraction.Message(0).SearchMessages("Subject", subject, "Text", "nothing").Cast<DataRowView>().Single(r => r["Subject"].ToString().Trim() == subject);
            // The search row carries display fields: the author's full name, the reply count as
            // text, and the interest area.
            Assert.Equal(new[] { subject, "Pat Farmer", "1", "Dairy" }, new[] { "Subject", "FullNameText", "ReplyCountText", "InterestAreaText" }.Select(c => found[c].ToString().Trim()));
            // on a group's board, its reply counted there
            string groupSubject = "Group " + subject;
            // The last argument 1 places the post on board 1. Its listing and search below also
            // use board 1, and the reply is counted there.
            new UserInteraction.Message(0, u.InternalUserID, groupSubject, "Any advice?", "Dairy", 1).AddToDatabase();
            long groupPostID = long.Parse(UserInteraction.Message.DefaultDisplay(0, 1).Rows.Cast<DataRow>().Single(r => r["Title"].ToString().Trim() == groupSubject)["ID"].ToString());
            new UserInteraction.Message(groupPostID, u.InternalUserID, "Re: " + groupSubject, "Foot bath", "Dairy", 1).AddToDatabase();
            Assert.Equal("1", new UserInteraction.Message(1).SearchMessages("Subject", groupSubject, "Text", "nothing").Cast<DataRowView>()
                .Single(r => r["Subject"].ToString().Trim() == groupSubject)["ReplyCountText"]);
            // In the main board listing the post has indent 0 and its reply indent 1, with the
            // reply listed after the post.
            Assert.Equal(new[] { "0 " + subject, "1 Re: " + subject }, UserInteraction.Message.DefaultDisplay(0, 0).Rows.Cast<DataRow>()
                .Where(r => r["Title"].ToString().Contains(subject)).Select(r => r["Indents"] + " " + r["Title"].ToString().Trim()));

            // a support call taken for a buyer, then completed
            long buyerID = HerdStockTests.business("Calf Buyer").EnterpriseID;
            CallLog call = new CallLog(business.EnterpriseID, business.EnterpriseID, buyerID, "Cooperative", 12, "12 calves ready");
            call.AddToDatabase();
            // Open calls are listed by the business the call is for, here the buyer.
            Assert.Equal("12 calves ready", new CallLog().ListOpenCalls(buyerID).Rows.Cast<DataRow>().Single()["Notes"].ToString().Trim());
            call.SetStatus(eCallStatus.Complete, "collected");
            call.UpdateDatabase();
            // Once the call is set Complete and saved it is no longer listed as open.
            Assert.Empty(new CallLog().ListOpenCalls(buyerID).Rows);

            // an animal is checked to stand in a herd; a British business is not an American one
            Animal cow = LifecycleJobTests.cow(herdID, "991");
            // CheckAnimal returns quietly for an animal of the business's herd. It throws for an
            // ID 100000 higher, taken here to be nobody's animal, and for the buyer, who owns no
            // such animal.
            new AlreTia.EnterpriseSecurity(business.EnterpriseID).CheckAnimal(cow.InternalAnimalID);
            Assert.Throws<Exception>(() => new AlreTia.EnterpriseSecurity(business.EnterpriseID).CheckAnimal(cow.InternalAnimalID + 100000));
            Assert.Throws<Exception>(() => new AlreTia.EnterpriseSecurity(buyerID).CheckAnimal(cow.InternalAnimalID));
            Assert.True(Conversion.IsGBOnEnt(business.EnterpriseID));
            Assert.False(Conversion.IsUSAOnEnt(business.EnterpriseID));
            Assert.False(Conversion.IsUSA(herdID));
            // The eight digits are read as day, month, year. "UNKNOWN" gives the fixed value
            // expected on the next line, and a month of 13 throws.
            Assert.Equal(new DateTime(2025, 9, 2), Conversion.StringToDate2("02092025"));
            Assert.Equal(new DateTime(1960, 1, 1), Conversion.StringToDate2("UNKNOWN"));
            Assert.Throws<Exception>(() => Conversion.StringToDate2("31132025"));
        }

        [Fact]
        public void AdministratorsManageUsersBusinessesAndNewsAndUsersKeepAnOrganiser()
        {
            Enterprise business = HerdStockTests.business("Admin Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            User admin = user("root" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.Administrator);
            User farmer = user("jo" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.RegisteredUser);
            UserAdministration administration = new UserAdministration(admin.InternalUserID);

            // A new registration is listed as Submitted until an administrator approves it.
            Assert.Contains(farmer.InternalUserID, administration.ListUsers(eRegistrationStatus.Submitted).Tables[0].Rows.Cast<DataRow>().Select(r => (long)r["InternalUserID"]));
            administration.UpdateUserStatus(farmer.InternalUserID, eRegistrationStatus.Approved);
            Assert.DoesNotContain(farmer.InternalUserID, administration.ListUsers(eRegistrationStatus.Submitted).Tables[0].Rows.Cast<DataRow>().Select(r => (long)r["InternalUserID"]));
            Assert.Equal("Admin Farm", administration.ViewBusiness(farmer.InternalUserID)["CompanyName"].ToString().Trim());
            administration.UpdateEnterprisePackage(business.EnterpriseID, ePackages.DairyHerdManager);
            // The package change is saved and shows when the enterprise is loaded again.
            Assert.Equal((int)ePackages.DairyHerdManager, new Enterprise(business.EnterpriseID).Package);
            Assert.Equal("Admin Farm", administration.ViewEnterprise(business.EnterpriseID)["CompanyName"].ToString().Trim());
            LifecycleJobTests.cow(herdID, "1");
            // HerdCount counts the herd's animals: one after a single cow is added.
            Assert.Equal(1, administration.ViewHerdDetails(herdID)["HerdCount"]);

            // news only an administrator may post, listed by interest area
            Assert.Throws<Exception>(() => new MemberNews(farmer.InternalUserID));
            new MemberNews(admin.InternalUserID).AddNewsItem("Bluetongue", "New zone", "Details", "", "01/06/2025", new ArrayList { "Beef", "Sheep" });
            // Listing by the Sheep area finds the item; Distinct folds any repeated rows into one
            // headline.
            Assert.Equal(new[] { "Bluetongue" }, new MemberNews().ListNewsItems(new[] { new IDManagement.ListManager("InterestAreas").GetItemID("Sheep") })
                .Tables[0].Rows.Cast<DataRow>().Select(r => r["Headline"].ToString().Trim()).Distinct());
            Assert.Empty(new MemberNews().ListNewsItems(new[] { new IDManagement.ListManager("InterestAreas").GetItemID("Dairy") }).Tables[0].Rows);
            // a user's own news: none for a dairy-only user, the sheep item once sheep is theirs too
            Action<string> interest = area => new DataAccess().InsertRow(string.Format("INSERT INTO [UserToInterestArea] ([InternalUserID], [InterestArea]) VALUES ({0}, {1})",
                farmer.InternalUserID, new IDManagement.ListManager("InterestAreas").GetItemID(area)), false);
            interest("Dairy");
            Assert.Empty(new MemberNews().ListUsersNewsItems(farmer.InternalUserID).Tables[0].Rows);
            interest("Sheep");
            Assert.Equal(new[] { "Bluetongue" }, new MemberNews().ListUsersNewsItems(farmer.InternalUserID).Tables[0].Rows.Cast<DataRow>().Select(r => r["Headline"].ToString().Trim()));

            Organiser organiser = new Organiser(farmer.InternalUserID);
            organiser.AddAppointment("Vet visit", "Yard", "10/06/2025", "09:00", "10:00", "PD scans");
            organiser.AddToDo("Order tags", "12/06/2025", "", "1", false);
            // Both the appointment and the to-do fall in the month of the given day; they are
            // sorted because the listing order is not pinned.
            Assert.Equal(new[] { "Order tags", "Vet visit" }, organiser.ListMonthsEvents(new DateTime(2025, 6, 15)).Rows.Cast<DataRow>().Select(r => r["Description"].ToString().Trim()).OrderBy(x => x));
            Assert.Empty(organiser.ListMonthsEvents(new DateTime(2025, 7, 15)).Rows);
        }

        [Fact]
        public void TheBatchRunMailsEachActiveFarmItsWorkPlanOncePerPeriod()
        {
            Enterprise business = HerdStockTests.business("Batch Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            DataAccess da = new DataAccess();
            da.StartTransaction();
            // The business's contact e-mail is the address the work plan is sent to, and the test
            // looks for it in RunBreedNotifications' result.
            new ContactDetails("3 Hill", "", "Enniskillen", "", "BT74 1AA", "196", "028 2222", "", "", "batch" + business.EnterpriseID + "@farm.example",
                "", 0, business.EnterpriseID, "Pat", "0").UpdateDatabase(da);
            da.CommitTransaction();
            HerdBreedingInfo settings = new HerdBreedingInfo(herdID);
            settings.LoadFromDatabase();
            // Sets the herd's notification settings; "Weekly" is the period that limits the mail
            // to once a week.
            settings.SetValues("Spread", "Weekly", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "1", "42", "01/01/2004", "Email", "01/01/2011");
            settings.UpdateDatabase();
            BreedingEvent heat = new BreedingEvent(LifecycleManager.eBreedingEventType.Heat);
            // A heat recorded 20 days back gives the herd a cow for the work plan. The test then
            // waits for the plan's "Ready for Service:" heading.
            heat.AddHeatEvent(LifecycleJobTests.cow(herdID, "981").InternalAnimalID, "herdsman", LifecycleJobTests.day(-20), false, "", "", false, "", true);
            heat.AddToDatabase();
            User admin = user("batchadmin" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.Administrator);
            UserAdministration administration = new UserAdministration(admin.InternalUserID);
            administration.UpdateUserStatus(admin.InternalUserID, eRegistrationStatus.Approved);

            StringBuilder mail = new StringBuilder();
            // Starts a local SMTP process that appends what it receives to mail. The finally kills
            // it whatever the outcome.
            Process smtp = Programs.StartSmtp(System.IO.Path.GetTempPath(), mail);
            try
            {
                string address = "batch" + business.EnterpriseID + "@farm.example";
                // The result lists each address mailed, each followed by a comma.
                Assert.Contains(address + ",", administration.RunBreedNotifications());
                Assert.True(Programs.WaitFor(() => mail.ToString().Contains("Ready for Service:"), 10000), mail.ToString());
                // the weekly plan has gone: not again until next week
                Assert.DoesNotContain(address, administration.RunBreedNotifications());

                // the batch thread's mail test, run on its schedule until the administrator stops it
                DataAccess batch = new DataAccess();
                // Clears any EmailTest rows first, so the row inserted next is the only one. Later
                // SQL matches that row with Type = 1.
                batch.ClearDatabaseTable("Type", (int)eBatchProcess.EmailTest, "BatchProcess");
                batch.InsertRow("INSERT INTO [BatchProcess] ([Type], [State], [ConfigState], [WaitPeriod], [RunTimes]) VALUES (1, 2, 1, 500, 0)", false);
                administration.StartBatchThread(eBatchProcess.EmailTest);
                Assert.True(Programs.WaitFor(() => mail.ToString().Contains("Subject: Batch Test"), 10000), mail.ToString());
                // Setting ConfigState to 2 tells the running batch thread to stop. The test then
                // polls until State shows eBatchStop and the thread has run at least once.
                batch.UpdateTable("UPDATE [BatchProcess] SET ConfigState = 2 WHERE Type = 1", false, true);
                // Reloads the row on every call, so each poll sees the latest values the batch
                // thread wrote.
                Func<string, int> schedule = column => { DataAccess d = new DataAccess(); d.LoadDatabaseTable("Type", 1, "BatchProcess"); return Convert.ToInt32(d.ds.Tables[0].Rows[0][column]); };
                Assert.True(Programs.WaitFor(() => schedule("State") == (int)eBatchState.eBatchStop, 10000));
                Assert.True(schedule("RunTimes") >= 1);
            }
            finally
            {
                smtp.Kill();
            }
        }

        [Fact]
        public void EarTagsAreQuotedByQuantityAndOrderedByMailToTheirSupplier()
        {
            Enterprise business = HerdStockTests.business("Tag Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Beef");
            User farmer = user("tags" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.RegisteredUser);
            // the tag types and the suppliers' price lists are reference data the library reads and never writes
            DataAccess reference = new DataAccess();
            // Type 1 is approved under both DEFRA and DARDNI, and type 2 under DARDNI alone. Only
            // type 1 gets a supplier row, with unit prices for quantities under 5, under 20, under
            // 25 and 25 or more.
            reference.InsertRow("INSERT INTO [TagTypes] ([TagTypeID], [Description], [Replacement], [DEFRA], [DARDNI]) VALUES (1, 'Cattle pair', 0, 1, 1)", false);
            reference.InsertRow("INSERT INTO [TagTypes] ([TagTypeID], [Description], [Replacement], [DEFRA], [DARDNI]) VALUES (2, 'NI button', 0, 0, 1)", false);
            reference.InsertRow("INSERT INTO [TagSuppliers] ([TagTypeID], [SupplierCode], [OrderCodeGB], [OrderCodeNI], [<5], [<20], [<25], [25+]) VALUES (1, 1, 'GB-CP', 'NI-CP', 3, 2.5, 2.2, 2)", false);

            // a GB farmer is offered the types DEFRA approves
            Assert.Equal(new[] { "Cattle pair" }, new ExternalInterfaceManager.TagOrdering(farmer.InternalUserID).ListTagTypes(0).Rows.Cast<DataRow>().Select(r => r["Description"].ToString().Trim()));
            ExternalInterfaceManager.TagOrdering order = new ExternalInterfaceManager.TagOrdering(business.EnterpriseID, farmer.InternalUserID, herdID, "FarmRiteAllFlex");
            // Quotes are quantity times the unit price of its band: 4 × 3 = 12, 10 × 2.5 = 25, 30
            // × 2 = 60.
            Assert.Equal(new[] { 12.0, 25.0, 60.0 }, new[] { 4, 10, 30 }.Select(n => order.GetQuote(1, n)));

            StringBuilder mail = new StringBuilder();
            Process smtp = Programs.StartSmtp(System.IO.Path.GetTempPath(), mail);
            try
            {
                // A GB order is mailed with the supplier's GB order code, and the herd's order
                // history gains a line for it.
                Assert.True(order.PlaceOrder(10, 1, ""));
                Assert.True(Programs.WaitFor(() => mail.ToString().Contains("Product Code - GB-CP"), 10000), mail.ToString());
                Assert.Contains("orders@tagsupplier-one.example", mail.ToString());
                Assert.Contains("10 new tags of type Cattle pair FarmRiteAllFlex", mail.ToString());
                Assert.EndsWith(":10 Cattle pair ear tags ordered from FarmRiteAllFlex</br>", order.ShowPreviousHerdOrders(DateTime.Today));
                // a type the supplier does not sell is not ordered
                Assert.False(order.PlaceOrder(10, 2, ""));
            }
            finally
            {
                smtp.Kill();
            }
        }

        [Fact]
        public void DeletingAHerdThenItsUserLeavesNoRowOfThem()
        {
            Enterprise business = EnterpriseJobTests.merchant("Closing Farm");
            // the farm's details, as its set-up page records them
            new FarmEnterprise(business.EnterpriseID, "", "", "", "", "", "", "", "", "2025", "0", "0", "0", "0", "", "", "10", "0", false);
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            Animal cow = LifecycleJobTests.cow(herdID, "971");
            BreedingEvent heat = new BreedingEvent(LifecycleManager.eBreedingEventType.Heat);
            heat.AddHeatEvent(cow.InternalAnimalID, "herdsman", LifecycleJobTests.day(-20), false, "", "", false, "", true);
            heat.AddToDatabase();
            User farmer = user("closing" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.RegisteredUser);
            new Logger(farmer.InternalUserID, business.EnterpriseID, herdID, eLogOriginator.Sms, eLogType.Success, "heat").AddToDatabase();
            // The administrator belongs to a separate business, so deleting the farm's business
            // leaves the administrator in place, as the last check shows.
            User admin = user("closeadmin" + business.EnterpriseID, HerdStockTests.business("Admin Office").EnterpriseID, (int)eRoles.Administrator);
            UserAdministration administration = new UserAdministration(admin.InternalUserID);
            // Counts the rows of a table whose given column equals the ID.
            Func<string, string, long, int> rows = (table, column, id) => { DataAccess d = new DataAccess(); d.LoadDatabaseTable(column, id, table); return d.ds.Tables[0].Rows.Count; };

            // The herd must belong to the enterprise named; any other enterprise ID makes the
            // delete throw.
            Assert.Throws<Exception>(() => administration.DeleteHerdFromDatabase(herdID, business.EnterpriseID + 1000));
            administration.DeleteHerdFromDatabase(herdID, business.EnterpriseID);
            // Deleting the herd also removes its animals, their lifecycle records and its breeding
            // settings.
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { rows("Herd", "InternalHerdID", herdID), rows("Animal", "InternalHerdID", herdID),
                rows("LifeCycleRecord", "InternalAnimalID", cow.InternalAnimalID), rows("HerdBreedingInfo", "InternalHerdID", herdID) });

            // Deleting the user with their business also removes the business, its user links and
            // its log entries.
            administration.DeleteUserFromDatabase(farmer.InternalUserID, business.EnterpriseID, ePackages.HerdManager);
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { rows("User", "InternalUserID", farmer.InternalUserID), rows("Roles", "InternalUserID", farmer.InternalUserID),
                rows("Enterprise", "EnterpriseID", business.EnterpriseID), rows("EnterpriseUserMapper", "EnterpriseID", business.EnterpriseID),
                rows("Logger", "EnterpriseID", business.EnterpriseID) });
            Assert.Equal(1, rows("User", "InternalUserID", admin.InternalUserID));
        }

        [Fact]
        public void AUsersDetailsAreUpdatedAndTheirTermsKept()
        {
            Enterprise business = HerdStockTests.business("Terms Farm");
            User u = user("terms" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.RegisteredUser);
            // Loads the user again so the terms flags are saved on a fully loaded record; the
            // other sign-up fields must survive that save.
            User loaded = new User(u.InternalUserID);
            loaded.SetTermsEmail(true, false);
            loaded.UpdateDatabase();
            DataRow contact = User.ViewUserContact(u.InternalUserID);
            // The contact's full name is title, first name and surname.
            Assert.Equal("Mr Pat Farmer", contact["FullNameText"]);
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalUserID", u.InternalUserID, "User");
            // with what the sign-up page gave kept by the save
            Assert.Equal(new[] { 1, 0, (int)LifecycleManager.eNotificationMethod.Email, 1 }, new[] { "AcceptedConditions", "ReceiveEmail", "NotificationMethod", "NotificationAdvance" }
                .Select(c => Convert.ToInt32(da.ds.Tables[0].Rows[0][c])));
            Assert.Equal(new[] { "Farmer", "Smith" }, new[] { "Occupation", "MothersMaiden" }.Select(c => da.ds.Tables[0].Rows[0][c].ToString().Trim()));
            Assert.False(User.CheckUniqueUsername("terms" + business.EnterpriseID));
            Assert.True(User.CheckUniqueUsername("nobody" + business.EnterpriseID));
            // A name with an apostrophe is checked like any other and found free.
            Assert.True(User.CheckUniqueUsername("o'neill" + business.EnterpriseID));
        }

        [Fact]
        public void AConsultantListsTheHerdsItFollowsAndTheCogentHerds()
        {
            long consultantID = HerdStockTests.business("Herd Consultancy").EnterpriseID;
            Enterprise first = HerdStockTests.business("Client One"), second = HerdStockTests.business("Client Two");
            long firstHerd = HerdStockTests.herd(first.EnterpriseID, "Dairy"), secondHerd = HerdStockTests.herd(second.EnterpriseID, "Dairy");
            Animal calf = LifecycleJobTests.cow(firstHerd, "1");
            LifecycleJobTests.cow(firstHerd, "2");
            LifecycleJobTests.cow(secondHerd, "3");
            Consultant consultant = new Consultant(consultantID);
            consultant.AddEnterprise(first.EnterpriseID, "C1");
            consultant.AddEnterprise(second.EnterpriseID, "C2");
            // The consultant's in-use herds are those of the businesses it has added; they are
            // sorted because row order is not pinned.
            Assert.Equal(new[] { firstHerd, secondHerd }, consultant.ListInUseHerds().Rows.Cast<DataRow>().Select(r => (long)r["InternalHerdID"]).OrderBy(x => x));
            // Counts living animals across the in-use herds: 2 + 1 = 3.
            Assert.Equal(3, consultant.CountAllAnimals(eAnimalState.Alive));

            // no longer following the second client
            consultant.SetUse(second.EnterpriseID, 0);
            Assert.Equal(new[] { firstHerd }, consultant.ListInUseHerds().Rows.Cast<DataRow>().Select(r => (long)r["InternalHerdID"]));
            Assert.Equal(2, consultant.CountAllAnimals(eAnimalState.Alive));
            // ListAllHerds still returns both herds after the second client is set out of use. The
            // in-use list, the animal count and the live summary cover only the first herd's 2
            // cows.
            Assert.Equal(2, consultant.ListAllHerds().Tables[0].Rows.Count);
            DataRow summary = consultant.BuildLiveHerdSummaryTable().Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { firstHerd, 2L }, new[] { (long)summary["InternalHerdID"], Convert.ToInt64(summary["Total"]) });

            // GaldaTor calf prices: the breed's category pays a heifer calf of 45-50 kg half the average carcass weight, one of 55 kg
            // 10 more, one over 65 kg 20 more; a weight the scheme does not price pays nothing
            DataAccess prices = new DataAccess();
            prices.InsertRow("INSERT INTO [CalfPaymentBreedCategory] ([BreedCategory], [BreedName]) VALUES (9, 'Unknown')", false);
            prices.InsertRow("INSERT INTO [CalfPayment] ([BreedCategory], [Sex], [45_50_Percentage], [55_Deviation], [65_Deviation]) VALUES (9, 'F', 0.5, 10, 20)", false);
            // With an average of 300: 0.5 × 300 = 150 at 48 kg, 150 + 10 = 160 at 55 kg, 150 + 20
            // = 170 at 70 kg. A calf of 52 kg lies between the priced bands and pays 0.
            Assert.Equal(new[] { 150.0, 160.0, 170.0, 0.0 }, new[] { 48.0, 55, 70, 52 }.Select(w => consultant.SetGaldaTorPrice(calf.InternalAnimalID, w, 300)));

            // the Cogent herds, as SyncWithCogentNavision lists them: those of businesses with the Cogent plug-in
            DataAccess da = new DataAccess();
            da.StartTransaction();
            new UserPlugIn(first.EnterpriseID, (int)ePlugIns.Cogent, "01/01/2025", "01/01/2030").AddToDatabaseTransaction(da);
            da.CommitTransaction();
            // Only the first business has the plug-in, so the list holds its herd and not the
            // second's.
            long[] cogent = new Consultant().ListAllCogentHerds().Rows.Cast<DataRow>().Select(r => (long)r["InternalHerdID"]).ToArray();
            Assert.Contains(firstHerd, cogent);
            Assert.DoesNotContain(secondHerd, cogent);
        }
    }
}
