/*
 * Gathers due breeding, veterinary and beef-weighing task events into one in-memory table, emails
 * them to herd owners, prunes superseded events and generates new ones from the enterprise's live
 * task definitions. The shared genericTaskTable field is replaced by createGenericTaskTable and
 * appended to by the three list*Events methods, which each load one event table joined with Task,
 * TaskEventMapper and LifeCycleRecord and pass the rows to addToGenericTable.
 * createGenericTaskTable must therefore run before any listing, and callers or the mail methods
 * read the table afterwards. Consultant-level methods loop over the herds from
 * AdminManager.Consultant.ListInUseHerds. cleanEvents and GenerateEvents first queue event objects
 * and task-link objects in lists, then apply every insert and delete inside one transaction.
 */
namespace LifecycleManager
{
using System;
using System.Data;
using System.Collections;
using System.Web.Mail;
   /// <summary>
   /// Various methods to manipulate the Task Event object
   /// </summary>
   public class TaskEventManager
   {
      /// <summary>
      /// Set only by the two-argument constructor; together they identify the single
      /// TaskEventMapper row that writeToDatabase inserts and DeleteFromDatabaseTransaction
      /// removes.
      /// </summary>
      private long taskID;
      private long lifecycleEventID;
      /// <summary>
      /// Set only by the single-argument constructor and stays 0 otherwise; it selects the
      /// consultant herds, the user contact details used in addToGenericTable and the task
      /// definitions read in GenerateEvents.
      /// </summary>
      private long enterpriseID;
      /// <summary>
      /// Shared result table, null until createGenericTaskTable runs, so addToGenericTable and
      /// sendGenericTaskEmail depend on it having been created first on this instance.
      /// </summary>
      private DataTable genericTaskTable;
      /// <summary>
      /// Read only by GenerateEvents to choose between the consultant's in-use herds and every Herd
      /// row owned by enterpriseID.
      /// </summary>
      public bool IsConsultant;
      /// <summary>
      /// Window passed to VetinaryTreatment.DoesSimiliarEventExist by both cleanEvents and
      /// GenerateEvents, so the pruning and generation rules use the same allowance.
      /// </summary>
      private const int VET_DAYS_ALLOWANCE = 20;

      /// <summary>
      /// Used for enterprise-level listing, mailing, cleaning and generation; taskID and
      /// lifecycleEventID stay 0.
      /// </summary>
      public TaskEventManager(long pEnterpriseID)
      {
         enterpriseID = pEnterpriseID;
      }
      /// <summary>
      /// Represents one task-to-event link queued for insert or delete; enterpriseID stays 0 here,
      /// so GenerateEvents on such an instance only logs its "No ID Set" error.
      /// </summary>
      public TaskEventManager(long pTaskID,long pLifecycleEventID)
      {
         taskID = pTaskID;
         lifecycleEventID = pLifecycleEventID;
      }
      /// <summary>
      /// List all events between two dates
      /// </summary>
      /// <param name="pFromDate"></param>
      /// <param name="pToDate"></param>
      /// <returns></returns>
      public DataTable ListEvents(DateTime pFromDate,DateTime pToDate,long pHerdID)
      {

         // Starts a fresh table so rows from an earlier call on this instance are not mixed in;
         // the three calls below all append to it, giving one table of every event type for the
         // herd.
         createGenericTaskTable();

         listDueEvents(pFromDate,pToDate,eLifeCycleEventType.Breeding,pHerdID);
         listDueEvents(pFromDate,pToDate,eLifeCycleEventType.Vetinary,pHerdID);
         listDueEvents(pFromDate,pToDate,eLifeCycleEventType.Beef,pHerdID);

         // Hands back the field itself; a later listing on this instance assigns a new table, so
         // this returned table keeps its rows.
         return genericTaskTable;
      }

      /// <summary>
      /// For each in-use herd a fresh table is filled and mailed to that herd's enterprise, with
      /// the consultant copied; herds with nothing due produce no mail because sendGenericTaskEmail
      /// returns on an empty view.
      /// </summary>
      public void SendConsultantNotifications(DateTime pFromDate,DateTime pToDate)
      {
         // The enterprise requesting the list is the one that owns the tasks and is 
         // the recipient of this email
         AdminManager.Consultant anAdmin = new AdminManager.Consultant(enterpriseID);
         // Each row must carry InternalHerdID and EnterpriseID as long values, since both are
         // unboxed directly below.
         DataTable dt = anAdmin.ListInUseHerds();

         // Cycle through each herd collecting any due event - tasks are only associated with herds
         for(int i = 0;i < dt.Rows.Count;i++)
         {
            // Rebuilt per herd so each mail lists only that herd's tasks, unlike
            // ListConsultantEvents, which accumulates all herds into one table.
            createGenericTaskTable();
            long herdID = (long)dt.Rows[i]["InternalHerdID"];
            listDueEvents(pFromDate,pToDate,eLifeCycleEventType.Breeding,herdID);
            listDueEvents(pFromDate,pToDate,eLifeCycleEventType.Vetinary,herdID);
            listDueEvents(pFromDate,pToDate,eLifeCycleEventType.Beef,herdID);
            // The first argument is the consultant whose address goes in CC, the second the herd's
            // own enterprise, which receives the mail.
            sendGenericTasksEmail(enterpriseID,(long)dt.Rows[i]["EnterpriseID"]);
         }
         // Sent once after all herds, covering every live animal of the consultant created in the
         // last day.
         sendNewAnimalsEmail(enterpriseID);
      }

      /// <summary>
      /// Legacy system uses the task manager to deliver news, uses the recipients email as a target for the email
      /// Emails go to a central account which needs 
      /// to be associated with a clientid. Need to be able to distinguish between who a task is sent to and
      /// who it is sent from.
      /// </summary>
      /// <param name="pConsultantEnterpriseID"></param>
      private void sendNewAnimalsEmail(long pConsultantEnterpriseID)
      {
         AdminManager.Consultant anAdmin = new AdminManager.Consultant(pConsultantEnterpriseID);
         // The view below filters and sorts these rows without changing the table; it relies on
         // the columns CreationDate, JoinDate, InternalHerdID, FriendlyName and
         // MinistryHerdNumber.
         DataTable dt = anAdmin.ListInUseLiveAnimals();
         string bulkMessage = "";
         // The filter below puts the cutoff, the current time minus one day, into the expression
         // using DateTime's default string format.
         DataView dv = new DataView(dt);

         // Animals with a creationdate of the last day etc.
         dv.RowFilter = string.Format("CreationDate >= '{0}'",DateTime.Now.AddDays(-1));

         // Sort so we can create a report by herd IDv
         dv.Sort = "InternalHerdID,JoinDate";

         // totalCount counts rows in the current herd, count counts rows in the current join-date
         // run, and joinDateString collects one line per finished run.
         int totalCount = 0;
         int count = 0;
         string joinDateString = "";

         if(dv.Count > 0)
         {
            // Rows are sorted by herd then join date, so runs are adjacent. Example for one herd
            // with join dates D1, D1, D2: i=0 gives count 1; i=1 gives count 2 and, as the next
            // date differs, adds "2 have join date of D1"; i=2 is the last row, adds "1 have join
            // date of D2" and then closes the herd with totalCount 3.
            for(int i = 0;i < dv.Count;i++)
            {
               totalCount ++;
               count ++;
               // The i+1 == dv.Count test comes first so the short-circuit stops dv[i+1] being
               // read past the last row.
               if(i+1 == dv.Count || (DateTime)dv[i+1]["JoinDate"] != (DateTime)dv[i]["JoinDate"])
               {
                  joinDateString += string.Format("\n{0} have join date of {1}",count,((DateTime)dv[i]["JoinDate"]).ToShortDateString());
                  count = 0;
               }
               // End of a Herd ID
               if(i+1 == dv.Count ||(long)dv[i+1]["InternalHerdID"] != (long)dv[i]["InternalHerdID"])
               {
                  // The herd line takes the name, herd number and creation date from the herd's
                  // last sorted row, then appends the join-date lines, and all counters reset for
                  // the next herd.
                  bulkMessage += string.Format("{0} added to herd {1} {2} on {3} {4}",totalCount,dv[i]["FriendlyName"].ToString().Trim(),dv[i]["MinistryHerdNumber"].ToString().Trim(),((DateTime)dv[i]["CreationDate"]).ToShortDateString(),joinDateString);
                  totalCount = 0;
                  count = 0;
                  joinDateString = "";
               }
            }
         }
         // Only send actual newbies
         if(bulkMessage != "")
         {
            // The consultant's own contact address is only copied; the main recipient is a fixed
            // address, and a fixed copy address is appended to CC.
            string centralEmail = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(pConsultantEnterpriseID)["EmailAddress"].ToString().Trim();
            string toEmail = "calves@herdclient.example";
            System.Web.Mail.MailMessage mail = new System.Web.Mail.MailMessage();
            mail.To = toEmail;
            mail.Cc = centralEmail + ",copy@tasknotify.example";
            mail.From = "NewAnimals@tasknotify.example";
            mail.Subject = "Due Tasks";
            mail.Body = bulkMessage;
            // SmtpMail is static, so the server is set before every send, and this goes through an
            // SMTP service on the local machine.
            SmtpMail.SmtpServer = "localhost";
            SmtpMail.Send(mail);
         }
      }

      /// <summary>
      /// Resolves the client's contact address as the main recipient; the consultant address is
      /// looked up only for a positive ID and otherwise stays empty, leaving just the fixed copy
      /// address after the comma in CC.
      /// </summary>
      private void sendGenericTasksEmail(long pConsultantEnterpriseID,long pClientEnterpriseID)
      {
         string consultantEmail = "";
         string clientEmail = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(pClientEnterpriseID)["EmailAddress"].ToString().Trim();
         // Local enterprise
         if(pConsultantEnterpriseID > 0)
         {
            consultantEmail = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(pConsultantEnterpriseID)["EmailAddress"].ToString().Trim();
         }
         sendGenericTaskEmail(clientEmail,consultantEmail);
      }
      /// <summary>
      /// Mails whatever the shared genericTaskTable currently holds, so the caller must have filled
      /// it for the intended herd just before.
      /// </summary>
      private void sendGenericTaskEmail(string pMainAddress,string pCCAddress)
      {
         // The generic task table holds all events
         DataView dv = new DataView(genericTaskTable);
         // Lines come out ordered by due date, then description, then notes, so tasks due on the
         // same day group by kind.
         dv.Sort = "DueDate,Description,Notes";
         // An empty table sends nothing, so herds without due tasks receive no mail.
         if(dv.Count == 0)
         {
            return;
         }
         // Each task adds one line: the short due-date text, the animal's national ID and the task
         // notes.
         string message = "Listed belows are your due events\n";

         for(int i = 0;i < dv.Count;i++)
         {
            // Show task
            message += string.Format("{0} {1}, {2}\n",dv[i]["DueDateText"],dv[i]["NationalID"],dv[i]["Notes"]);
         }
         // Sent like the new-animals mail but with its own fixed sender; both mails use the same
         // subject.
         System.Web.Mail.MailMessage mail = new System.Web.Mail.MailMessage();
         mail.To = pMainAddress;
         mail.Cc = pCCAddress + ",copy@tasknotify.example";
         mail.From = "DueTasks@tasknotify.example";
         mail.Subject = "Due Tasks";
         mail.Body = message;
         SmtpMail.SmtpServer = "localhost";
         SmtpMail.Send(mail);
      }

      /// <summary>
      /// List all events on the following consultant in use herds
      /// </summary>
      /// <param name="pFromDate"></param>
      /// <param name="pToDate"></param>
      /// <returns></returns>
      public DataTable ListConsultantEvents(DateTime pFromDate,DateTime pToDate)
      {
         // Created once before the loop, so unlike SendConsultantNotifications the returned table
         // accumulates every herd's events.
         createGenericTaskTable();

         // The enterprise requesting the list is the one that owns the tasks
         AdminManager.Consultant anAdmin = new AdminManager.Consultant(enterpriseID);
         // Herd IDs come from the consultant's in-use herds only; herds outside that list are
         // never queried.
         DataTable dt = anAdmin.ListInUseHerds();

         for(int i = 0;i < dt.Rows.Count;i++)
         {
            long herdID = (long)dt.Rows[i]["InternalHerdID"];
            listDueEvents(pFromDate,pToDate,eLifeCycleEventType.Breeding,herdID);
            listDueEvents(pFromDate,pToDate,eLifeCycleEventType.Vetinary,herdID);
            listDueEvents(pFromDate,pToDate,eLifeCycleEventType.Beef,herdID);
         }
         return genericTaskTable;
      }

      /// <summary>
      /// Task are re-generated every day, any existing vet event which
      /// has a similar event in it which is due within x days, gets deleted
      /// 
      /// Breeding events dont seem to be jeopardized
      /// </summary>
      /// <param name="pFromDate"></param>
      /// <param name="pToDate"></param>
      /// <returns></returns>
      public int DeleteCompletedEvents(DateTime pFromDate,DateTime pToDate)
      {
         // Only veterinary and beef events are cleaned, and each cleanEvents call commits its own
         // transaction, so a failure part way leaves earlier herds already cleaned.
         AdminManager.Consultant anAdmin = new AdminManager.Consultant(enterpriseID);
         DataTable dt = anAdmin.ListInUseHerds();
         int count = 0;

         for(int i = 0;i < dt.Rows.Count;i++)
         {
            long herdID = (long)dt.Rows[i]["InternalHerdID"];
            // cleanEvents returns only the number of veterinary treatments it queued, so weighing
            // links removed by the beef call add nothing to the total.
            count += cleanEvents(pFromDate,pToDate,eLifeCycleEventType.Vetinary,herdID);
            count += cleanEvents(pFromDate,pToDate,eLifeCycleEventType.Beef,herdID);
         }
         return count;
      }

      /// <summary>
      /// Public and replaces the field with a new empty table; each column defined here is filled
      /// by addToGenericTable, and the mail sort relies on the DueDate, Description and Notes
      /// names.
      /// </summary>
      public void createGenericTaskTable()
      {
         genericTaskTable = new DataTable();
         genericTaskTable.Columns.Add("InternalAnimalID",typeof(long));
         genericTaskTable.Columns.Add("LifecycleEventID",typeof(long));
         genericTaskTable.Columns.Add("UserID",typeof(long));
         genericTaskTable.Columns.Add("HerdID",typeof(long));
         genericTaskTable.Columns.Add("FreezeBrandNo",typeof(int));
         genericTaskTable.Columns.Add("ShortTag",typeof(int));
         genericTaskTable.Columns.Add("FreezeBrand",typeof(string));
         genericTaskTable.Columns.Add("NationalID",typeof(string));
         genericTaskTable.Columns.Add("DoneDate",typeof(DateTime));
         genericTaskTable.Columns.Add("DueDate",typeof(DateTime));
         genericTaskTable.Columns.Add("DueDateText",typeof(string));
         genericTaskTable.Columns.Add("DoneDateText",typeof(string));
         genericTaskTable.Columns.Add("FullName",typeof(string));
         genericTaskTable.Columns.Add("Description",typeof(string));
         genericTaskTable.Columns.Add("Notes",typeof(string));
         genericTaskTable.Columns.Add("TaskName",typeof(string));
         genericTaskTable.Columns.Add("ReportName",typeof(string));
         genericTaskTable.Columns.Add("TaskID",typeof(long));

      }
      /// <summary>
      /// List all events of the given user in the herd
      /// </summary>
      /// <param name="pFromDate"></param>
      /// <param name="pToDate"></param>
      /// <param name="pUserID"></param>
      /// <returns></returns>
      public DataView ListMyEvents(DateTime pFromDate,DateTime pToDate,long pUserID,long pHerdID)
      {
         // Fills the shared table with all three event types for the herd, replacing any earlier
         // contents.
         ListEvents(pFromDate,pToDate,pHerdID);
         // View off generic table, list only the users of database
         DataView dv = new DataView(genericTaskTable);
         // The filter is built by concatenating the numeric IDs; the HerdID term repeats the
         // restriction already in the database where clause, and the view stays bound to the
         // shared table.
         dv.RowFilter = "UserID = " + pUserID + " AND HerdID = " + pHerdID;
         return dv;
      }
      /// <summary>
      /// Extract all breeding events due on or before the date
      /// </summary>
      /// <param name="pDate"></param>
      private void listAllBreedingEvents(DateTime pFromDate,DateTime pToDate)
      {
         // Builds a date-range clause with no herd restriction, formatting both dates with
         // Utilities.SystemConstants.CULTURE; the third argument is not referenced by the format
         // string.
         string where = string.Format("and DueDate >= '{0}' and DueDate <= '{1}'",pFromDate.ToString(Utilities.SystemConstants.CULTURE),pToDate.ToString(Utilities.SystemConstants.CULTURE),1);
         listBreedingEvents(where);
      }
      /// <summary>
      /// Extract all breeding events due on or before the date
      /// </summary>
      /// <param name="pDate"></param>
      private void listAllBreedingEventsIncMoves(DateTime pFromDate,DateTime pToDate)
      {
         // Produces the same date-range clause as listAllBreedingEvents apart from trailing
         // spaces.
         string where = string.Format(@"and DueDate >= '{0}' and DueDate <= '{1}'  ",
                                       pFromDate.ToString(Utilities.SystemConstants.CULTURE),
         pToDate.ToString(Utilities.SystemConstants.CULTURE));
         listBreedingEvents(where);
      }

      /// <summary>
      /// Delete events which has a similar event occurring in the next x days
      /// </summary>
      /// <param name="pFromDate"></param>
      /// <param name="pToDate"></param>
      /// <param name="pType"></param>
      /// <param name="pHerdID"></param>
      /// <returns></returns>
      private int cleanEvents(DateTime pFromDate,DateTime pToDate,eLifeCycleEventType pType,long pHerdID)
      {
         // vetList holds treatment records to delete and taskList the matching TaskEventMapper
         // links; both are only applied after all rows are inspected.
         ArrayList vetList = new ArrayList();
         ArrayList taskList = new ArrayList();

         // Same clause shape as listDueEvents, so cleaning looks at exactly the events that
         // listing would show for this herd and range.
         string where = string.Format("and DueDate >= '{0}' and DueDate <= '{1}' and HerdID = {2}",pFromDate.ToString(Utilities.SystemConstants.CULTURE),pToDate.ToString(Utilities.SystemConstants.CULTURE),pHerdID);
         // Resets the shared table, discarding anything listed earlier on this instance.
         createGenericTaskTable();

         if(pType == eLifeCycleEventType.Vetinary)
         {
            // Used to turn the readable description back into an activity ID, the inverse of the
            // GetName call in addToGenericTable.
            IDManagement.ListManager lm = new IDManagement.ListManager("VetActivities");
            listTreatmentEvents(where);
            for(int i = 0;i < genericTaskTable.Rows.Count;i++)
            {
               long animalID = (long)genericTaskTable.Rows[i]["InternalAnimalID"];
               DateTime dueDate = (DateTime)genericTaskTable.Rows[i]["DueDate"];
               string description = genericTaskTable.Rows[i]["Description"].ToString().Trim();
               long theTaskID = (long)genericTaskTable.Rows[i]["TaskID"];
               // A listed treatment is queued for deletion only when DoesSimiliarEventExist
               // reports a similar event for the same animal within VET_DAYS_ALLOWANCE of its due
               // date.
               if(VetinaryTreatment.DoesSimiliarEventExist(animalID,description,dueDate,VET_DAYS_ALLOWANCE))
               {
                  // Get the lifecycle event ID
                  VetinaryTreatment vt = new VetinaryTreatment(animalID,dueDate,lm.GetItemID(description));
                  vetList.Add(vt);

                  // Get the associated task event
                  TaskEventManager te = new TaskEventManager(theTaskID,(long)genericTaskTable.Rows[i]["LifecycleEventID"]);
                  taskList.Add(te);
               }
            }
         }
         else if(pType == eLifeCycleEventType.Beef)
         {
            // Only interested in weighings
            listBeefEvents(where);
            for(int i = 0;i < genericTaskTable.Rows.Count;i++)
            {
               long animalID = (long)genericTaskTable.Rows[i]["InternalAnimalID"];
               DateTime dueDate = (DateTime)genericTaskTable.Rows[i]["DueDate"];
               long theTaskID = (long)genericTaskTable.Rows[i]["TaskID"];
               BeefEvent beef = new BeefEvent();
               // When a similar weighing exists within the window of 12, only the task link is
               // queued; the BeefEvent record itself is not deleted here.
               if(beef.DoesSimiliarExist(animalID,eBeefEventType.Weigh,dueDate,12))
               {
                  // Get the associated task event
                  TaskEventManager te = new TaskEventManager(theTaskID,(long)genericTaskTable.Rows[i]["LifecycleEventID"]);
                  taskList.Add(te);
               }
            }
         }
         else
         {
            // Logs an unsupported type; if the log call returns, both lists are empty, the
            // transaction below commits nothing and 0 is returned.
            new Utilities.ErrorLog(new Exception(),"Unsupported type " + pType);
         }
         DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
         // All deletes for this herd and type share one transaction; treatment records are removed
         // before their mapper links.
         da.StartTransaction();
         for(int i = 0;i < vetList.Count;i ++)
         {
            ((VetinaryTreatment)vetList[i]).DeleteFromDatabaseTransaction(da);
         }
         for(int i = 0;i < taskList.Count;i ++)
         {
            ((TaskEventManager)taskList[i]).DeleteFromDatabaseTransaction(da);
         }
         da.CommitTransaction();
         // Counts queued treatments only, so the beef branch always returns 0.
         return vetList.Count;
      }

      /// <summary>
      /// List the events within the date range
      /// </summary>
      /// <param name="pFromDate"></param>
      /// <param name="pToDate"></param>
      /// <param name="pType"></param>
      private void listDueEvents(DateTime pFromDate,DateTime pToDate,eLifeCycleEventType pType,long pHerdID)
      {
         // The clause begins with "and" so it extends a condition rather than standing alone;
         // dates use Utilities.SystemConstants.CULTURE and the herd ID is inserted as a number.
         string where = string.Format("and DueDate >= '{0}' and DueDate <= '{1}' and HerdID = {2}",pFromDate.ToString(Utilities.SystemConstants.CULTURE),pToDate.ToString(Utilities.SystemConstants.CULTURE),pHerdID);

         if(pType == eLifeCycleEventType.Breeding)
         {
            listBreedingEvents(where);
         }
         else if(pType == eLifeCycleEventType.Vetinary)
         {
            listTreatmentEvents(where);
         }
         else if(pType == eLifeCycleEventType.Beef)
         {
            listBeefEvents(where);
         }
         else
         {
            // Any other type only logs; nothing is added to the shared table.
            new Utilities.ErrorLog(new Exception(),"Unsupported type " + pType);
         }
      }
      /// <summary>
      /// List breeding events
      /// </summary>
      /// <param name="pWhere"></param>
      /// <returns></returns>
      private void listBreedingEvents(string pWhere)
      {
         DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
         // Passes the TaskID and LifecycleEventID key columns, an Active filter on
         // LifeCycleRecord.State, the four table names and the caller's where clause; the first
         // loaded table is appended to the shared table.
         da.LoadTripleJoinDatabaseTable("TaskID","LifecycleEventID","LifecycleEventID","LifeCycleRecord.State",eState.Active,"Task","TaskEventMapper","LifeCycleRecord","BreedingEvent",pWhere);

         DataTable dt = da.ds.Tables[0];
         addToGenericTable(dt);
      }
      /// <summary>
      /// List beef events
      /// </summary>
      /// <param name="pWhere"></param>
      /// <returns></returns>
      private void listBeefEvents(string pWhere)
      {
         DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
         // Identical to listBreedingEvents except that BeefEvent is the fourth table.
         da.LoadTripleJoinDatabaseTable("TaskID","LifecycleEventID","LifecycleEventID","LifeCycleRecord.State",eState.Active,"Task","TaskEventMapper","LifeCycleRecord","BeefEvent",pWhere);

         DataTable dt = da.ds.Tables[0];
         addToGenericTable(dt);
      }
      /// <summary>
      /// List treatment events
      /// </summary>
      /// <param name="pWhere"></param>
      /// <returns></returns>
      private void listTreatmentEvents(string pWhere)
      {
         DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
         // Identical to listBreedingEvents except that VetinaryTreatment is the fourth table.
         da.LoadTripleJoinDatabaseTable("TaskID","LifecycleEventID","LifecycleEventID","LifeCycleRecord.State",eState.Active,"Task","TaskEventMapper","LifeCycleRecord","VetinaryTreatment",pWhere);

         DataTable dt = da.ds.Tables[0];
         addToGenericTable(dt);
      }

      /// <summary>
      /// Appends one row per database row to genericTaskTable without clearing it, so repeated
      /// calls accumulate rows.
      /// </summary>
      private void addToGenericTable(DataTable pDt)
      {
         // Get contact details - list to the point of obtaining email address
         DataTable dtClientDetails = EnterpriseManager.Enterprise.ListUserContactDetails(enterpriseID);

         // lm names veterinary activities and lm2 fertility treatments; both map stored numbers to
         // readable descriptions.
         IDManagement.ListManager lm = new IDManagement.ListManager("VetActivities");
         IDManagement.ListManager lm2 = new IDManagement.ListManager("FertilityTreatments");
         for(int i = 0;i < pDt.Rows.Count;i ++)
         {
            // Create a generic task table
            DataRow row = genericTaskTable.NewRow();

            row["InternalAnimalID"] = pDt.Rows[i]["InternalAnimalID"];
            // The animal is loaded for every row to supply freeze brand, national ID and the two
            // derived sort values.
            AnimalManager.Animal a = new AnimalManager.Animal((long)pDt.Rows[i]["InternalAnimalID"]);
            
            row["LifecycleEventID"] = pDt.Rows[i]["LifecycleEventID"];
            row["UserID"] = pDt.Rows[i]["UserID"];
            row["HerdID"] = pDt.Rows[i]["HerdID"];
            row["FreezeBrandNo"] = AnimalManager.Animal.GetOrderFreezeBrandNo(a.FreezeBrand);
            row["ShortTag"] = AnimalManager.Animal.GetShortTag(a.NationalID);
            row["FreezeBrand"] = a.FreezeBrand;
            row["NationalID"] = a.NationalID;
            row["DoneDate"] = pDt.Rows[i]["DoneDate"];
            row["DueDate"] = pDt.Rows[i]["DueDate"];
            // DBNull converts to an empty string, so DoneDateText is filled only when a done date
            // exists; DueDate below is cast without that check and must be present.
            if(pDt.Rows[i]["DoneDate"].ToString().Trim() != "")
            {
               row["DoneDateText"] = ((DateTime)pDt.Rows[i]["DoneDate"]).ToShortDateString();
            }
            row["DueDateText"] = ((DateTime)pDt.Rows[i]["DueDate"]).ToShortDateString();
            DataView dv = new DataView(dtClientDetails);
            // NZ has -ve stuff to look out for on user number
            if(pDt.Rows[i]["UserID"].ToString().Trim() !="0")
            {
               dv.RowFilter = "InternalUserID = " + pDt.Rows[i]["UserID"].ToString().Trim();
               if(dv.Count >0)
               {
                  row["FullName"] = dv[0]["FirstName"] + " " + dv[0]["SecondName"];
               }
            }
            // A non-zero HerdID overwrites FullName with the herd's friendly name, so the user's
            // name survives only when HerdID is 0.
            if(pDt.Rows[i]["HerdID"].ToString().Trim() !="0")
            {
               AnimalManager.Herd h = new AnimalManager.Herd((long)pDt.Rows[i]["HerdID"]);
               h.LoadFromDatabase();
               row["FullName"] = h.FriendlyName;
            }

            row["Notes"] = pDt.Rows[i]["Notes"];
            row["TaskName"] = pDt.Rows[i]["TaskName"];
            row["TaskID"] = pDt.Rows[i]["TaskID"];
            row["ReportName"] = pDt.Rows[i]["ReportName"];

            // The Type column picks the description source: the Activity number for veterinary
            // rows, the FertilityTreatment number for breeding rows, and the fixed text "Weighing"
            // for everything else.
            if((eLifeCycleEventType)pDt.Rows[i]["Type"] == eLifeCycleEventType.Vetinary)
            {
               //Description is the readable name, Activity is the number
               row["Description"] = lm.GetName(pDt.Rows[i]["Activity"].ToString().Trim());
            }
            else if((eLifeCycleEventType)pDt.Rows[i]["Type"] == eLifeCycleEventType.Breeding)
            {
               //Description is the readable name, Activity is the number
               row["Description"] = lm2.GetName(pDt.Rows[i]["FertilityTreatment"].ToString().Trim());
            }
            else
            {
               row["Description"] = "Weighing";
            }
            genericTaskTable.Rows.Add(row);
         }
      }
      /// <summary>
      /// Writes this instance's task-to-event link through the caller's DataAccess with the
      /// transaction flag set, so it commits or rolls back with the caller's other changes.
      /// </summary>
      public void AddToDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
      {
         writeToDatabase(pDa,true);
      }
      private void writeToDatabase(DatabaseInteraction.DataAccess pDa,bool pTransaction)
      {
         // Builds the column and value lists for the two IDs and inserts them into
         // TaskEventMapper.
         DatabaseInteraction.SqlStringBuilder sql = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);

         sql.AddNameValue("TaskID",taskID);
         sql.LastNameValue("LifecycleEventID",lifecycleEventID);

         string sqlString = string.Format("INSERT INTO [TaskEventMapper] ({0}) VALUES ({1})",sql.Columns,sql.Values);
         pDa.InsertRow(sqlString,pTransaction);
      }
      /// <summary>
      /// A zero ID is only logged; if the log call returns, the delete still runs with that zero
      /// value, matching rows on both TaskID and LifecycleEventID.
      /// </summary>
      private void DeleteFromDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
      {
         if(lifecycleEventID == 0 || taskID == 0)
         {
            new Utilities.ErrorLog(new Exception(),"TaskID or event ID not set");
         }
         
         string subClause = "LifecycleEventID = " + lifecycleEventID;
         pDa.ClearDatabaseTableTransaction("TaskID",taskID,"TaskEventMapper",subClause);
      }
      /// <summary>
      /// Generates any new events by cycling through of all defined task
      /// and generates new events only if the last operation was N days ago
      /// </summary>
      public void GenerateEvents(DateTime pRefDate)
      {
         // New and old lists per event kind plus task links; nothing is written until the single
         // transaction at the end.
         ArrayList breedingListNew = new ArrayList();
         ArrayList vetListNew = new ArrayList();
         ArrayList breedingListOld = new ArrayList();
         ArrayList vetListOld = new ArrayList();
         ArrayList taskListNew = new ArrayList();
         ArrayList taskListOld = new ArrayList();
         ArrayList beefListNew = new ArrayList();
         ArrayList beefListOld = new ArrayList();

         IDManagement.ListManager lm = new IDManagement.ListManager("VetActivities");
         // Only logs; processing continues with enterpriseID 0.
         if(enterpriseID == 0)
         {
            new Utilities.ErrorLog(new Exception(),"No ID Set");
         }
         Task theTask = new Task(enterpriseID);
         DataView tasks = new DataView(theTask.ListTasks());
         // Only process live tasks
         tasks.RowFilter = "IsLive = 1";
         for(int i = 0;i <tasks.Count;i ++)
         {
            // Each column is unboxed directly, so it must be non-null with the exact type;
            // Activity > 0, FertilityTreatment > 1 and AddWeight > 0 each enable a separate
            // branch, and one task can trigger all three.
            int activity = (int)tasks[i]["Activity"];
            long lifeCycleTaskID = (long)tasks[i]["TaskID"];
            long herdID = (long)tasks[i]["HerdID"];
            int treatmentNo = (int)tasks[i]["FertilityTreatment"];
            int liveDays = (int)tasks[i]["LiveDays"];
            int addWeight = (int)tasks[i]["AddWeight"];
            string notes = tasks[i]["Notes"].ToString().Trim();

            string reportName = tasks[i]["ReportName"].ToString().Trim();

            // Produce results
            StoredReport rep = new StoredReport(enterpriseID);
            // The stored report's Query text becomes the RowFilter that picks animals below;
            // GetSingle must return at least one row or Rows[0] throws.
            string storedWhere = rep.GetSingle(reportName).Rows[0]["Query"].ToString().Trim();

            DataView herds = new DataView(new DataTable());

            if(IsConsultant)
            {
               AdminManager.Consultant consultant = new AdminManager.Consultant(enterpriseID);
               herds = new DataView(consultant.ListInUseHerds());
               // If task is herd specific then it'll have a herdid - limit
               // the consultant list
               if(herdID > 0)
               {
                  // A task tied to one herd limits the consultant list to that herd.
                  herds.RowFilter = "InternalHerdID = " + herdID;
               }
               if(herds.Count == 0)
               {
                  // Only logs; with no herds the inner loop does nothing for this task.
                  new Utilities.ErrorLog(new Exception(),"Cant find consultant herd ID " + herdID);
               }
            }
            else
            {
               DatabaseInteraction.DataAccess herdDa = new DatabaseInteraction.DataAccess();
               // For non-consultants every herd of the enterprise is used, and the task's own
               // HerdID is not applied.
               herdDa.LoadDatabaseTable("EnterpriseID",enterpriseID,"Herd");
               herds = new DataView(herdDa.ds.Tables[0]);
            }
            for(int j = 0;j < herds.Count;j++)
            {
               // Fertility treatment supplied - treating breeding females
               if(treatmentNo > 1)
               {
                  BreedingEventList bel = new BreedingEventList();
                  DataView animals = new DataView(bel.FastListHerdBreedingInfo((long)herds[j]["InternalHerdID"]));
                  animals.RowFilter = storedWhere;

                  for(int k = 0;k < animals.Count;k ++)
                  {
                     long animalID = (long)animals[k]["InternalAnimalID"];
                     if(treatmentNo > 1)
                     {
                        BreedingEvent breeding = new BreedingEvent(animalID,eBreedingEventType.FertilityTreatment,treatmentNo);
                        // An existing event is removed once more than liveDays have passed since
                        // its due date: with liveDays 30, an event due 40 days before pRefDate
                        // gives 40 > 30 and is queued for deletion, while one due exactly 30 days
                        // before is kept.
                        if(breeding.DoesExist())
                        {
                           if((pRefDate - breeding.DueDate).TotalDays > liveDays)
                           {
                              breedingListOld.Add(breeding);
                              // Get the associated task event
                              TaskEventManager te = new TaskEventManager(lifeCycleTaskID,breeding.LifecycleEventID);
                              taskListOld.Add(te);
                           }
                        }
                        else
                        {
                           // With no existing event, one is created due on pRefDate; its link is
                           // built with the LifecycleEventID the event holds after CreateEventDue.
                           breeding.CreateEventDue(animalID,pRefDate);
                           breeding.Notes = notes;

                           TaskEventManager te = new TaskEventManager(lifeCycleTaskID,breeding.LifecycleEventID);
                           taskListNew.Add(te);
                           breedingListNew.Add(breeding);
                        }
                     }
                  }
               }
               // Any vetinary treatment
               if(activity > 0)
               {
                  AnimalManager.Herd herd = new AnimalManager.Herd((long)herds[j]["InternalHerdID"]);
                  // Animals are listed as of pRefDate and then narrowed by the stored report
                  // filter, the same as for weighings below.
                  DataView animals = new DataView(herd.ListHerd(pRefDate,false));
                  animals.RowFilter = storedWhere;

                  for(int k = 0;k < animals.Count;k ++)
                  {
                     long animalID = (long)animals[k]["InternalAnimalID"];
                     // Built from animal, reference date and activity number; DoesExist then tells
                     // whether such a treatment is already recorded.
                     VetinaryTreatment vet = new VetinaryTreatment(animalID,pRefDate,activity);

                     if(vet.DoesExist)
                     {
                        // Some operations give allowances for date to stretch
                        if((pRefDate - vet.DueDate).TotalDays > liveDays)
                        {
                           vetListOld.Add(vet);
                           // Get the associated task event
                           TaskEventManager te = new TaskEventManager(lifeCycleTaskID,vet.LifecycleEventID);
                           taskListOld.Add(te);
                        }
                     }
                     // If no activity during todays handling
                     else if(!VetinaryTreatment.DoesSimiliarEventExist(animalID,lm.GetName(activity.ToString()),pRefDate,VET_DAYS_ALLOWANCE))
                     {
                        // Associate task
                        TaskEventManager te = new TaskEventManager(lifeCycleTaskID,vet.LifecycleEventID);
                        taskListNew.Add(te);
                        vet.Notes = notes;
                        vetListNew.Add(vet);
                     }
                  }
               }
               // Add a weighing for the animals in the given group
               if(addWeight > 0)
               {
                  AnimalManager.Herd herd = new AnimalManager.Herd((long)herds[j]["InternalHerdID"]);
                  DataView animals = new DataView(herd.ListHerd(pRefDate,false));
                  animals.RowFilter = storedWhere;

                  for(int k = 0;k < animals.Count;k ++)
                  {
                     long animalID = (long)animals[k]["InternalAnimalID"];
                     BeefEvent beef = new BeefEvent();
                     // Nothing happens for an animal that already has a similar weighing within
                     // the window of 12 of pRefDate.
                     if(!beef.DoesSimiliarExist(animalID,eBeefEventType.Weigh,pRefDate,12))
                     {
                        // The due date is pRefDate's date part, so the time of day is dropped.
                        beef.CreateDue(eBeefEventType.Weigh,pRefDate.Date,notes,animalID);

                        // Some operations give allowances for date to stretch
                        if(beef.Exists)
                        {
                           if((pRefDate - beef.DueDate).TotalDays > liveDays)
                           {
                              beefListOld.Add(beef);
                              // Get the associated task event
                              TaskEventManager te = new TaskEventManager(lifeCycleTaskID ,beef.LifecycleEventID);
                              taskListOld.Add(te);
                           }
                        }
                        else
                        {
                           // Associate task
                           TaskEventManager te = new TaskEventManager(lifeCycleTaskID ,beef.LifecycleEventID);
                           taskListNew.Add(te);
                           beef.Notes = notes;
                           beefListNew.Add(beef);
                        }
                     }
                  }
               }
            }
         }
         // Every change from all tasks commits together, in the order: beef adds and deletes,
         // treatment adds and deletes, breeding adds and deletes, and finally the task links, so
         // mapper rows are inserted after their events and deleted after them.
         DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
         da.StartTransaction();
         for(int i = 0;i <beefListNew.Count;i ++)
         {
            ((BeefEvent)beefListNew[i]).AddToDatabaseTransaction(da);
         }
         for(int i = 0;i <beefListOld.Count;i ++)
         {
            ((BeefEvent)beefListOld[i]).DeleteFromDatabaseTransaction(da);
         }
         for(int i = 0;i <vetListNew.Count;i ++)
         {
            ((VetinaryTreatment)vetListNew[i]).AddToDatabaseTransaction(da);
         }
         for(int i = 0;i <vetListOld.Count;i ++)
         {
            ((VetinaryTreatment)vetListOld[i]).DeleteFromDatabaseTransaction(da);
         }
         for(int i = 0;i <breedingListNew.Count;i ++)
         {
            ((BreedingEvent)breedingListNew[i]).AddToDatabaseTransaction(da);
         }
         for(int i = 0;i <breedingListOld.Count;i ++)
         {
            ((BreedingEvent)breedingListOld[i]).DeleteFromDatabaseTransaction(da);
         }
         for(int i = 0;i <taskListNew.Count;i ++)
         {
            ((TaskEventManager)taskListNew[i]).AddToDatabaseTransaction(da);
         }
         for(int i = 0;i <taskListOld.Count;i ++)
         {
            ((TaskEventManager)taskListOld[i]).DeleteFromDatabaseTransaction(da);
         }

         // Nothing is committed until every queued operation has run on this DataAccess.
         da.CommitTransaction();
      }
   }
}
