/*
 * Represents one row of the Task table: a scheduled job for an enterprise, optionally tied to a
 * herd and a user, that names a stored report and the fertility treatment, vet activity or
 * weighing to raise. The three-argument constructor takes an ID from IDManager and marks the task
 * active. The one-argument constructor only sets the enterprise, which is what ListTasks needs.
 * AddToDatabase and UpdateDatabase each open and commit their own transaction around the
 * Transaction variants, and both variants call writeToDatabase with a flag that picks INSERT or
 * UPDATE. LoadFromDatabase fills the fields from the row matching taskID and records in DoesExist
 * whether that row was found.
 */
namespace LifecycleManager
{
using System;
using System.Data;

   /// <summary>
   /// Task class is used to trigger events associated with life cycle management
   /// </summary>
   public class Task
   {
      private string reportName;
      private string taskName;
      private long taskID;
      private long enterpriseID;
      private long herdID;
      private long userID;
      /// <summary>
      /// GenerateEvents compares this against the age of an existing event. An event due more than
      /// this many days before the reference date is deleted along with its task link.
      /// </summary>
      private int liveDays;
      /// <summary>
      /// GenerateEvents raises breeding fertility-treatment events only when this value is above 1.
      /// </summary>
      private int fertilityTreatment;
      /// <summary>
      /// A value above 0 makes GenerateEvents raise vet treatments. The number is the item looked
      /// up by name in the VetActivities list.
      /// </summary>
      private int activity;
      private string notes;
      /// <summary>
      /// Task date updated whenever the task it generated - overall weighing and vets
      /// </summary>
      private DateTime dateOfLastUpdate;
      /// <summary>
      /// GenerateEvents processes only rows whose IsLive column equals 1. The three-argument
      /// constructor sets this from eState.Active.
      /// </summary>
      private int isLive;
      /// <summary>
      /// A value above 0 makes GenerateEvents raise weighing events.
      /// </summary>
      private int addWeight;

      /// <summary>
      /// Set only by LoadFromDatabase. It stays false until a load finds a matching row.
      /// </summary>
      public bool DoesExist;

      public string ReportName
      {
         get{return reportName;}
         set{reportName = value;}
      }
      public string TaskName
      {
         get{return taskName;}
         set{taskName = value;}
      }
      public long TaskID
      {
         get{return taskID;}
         set{taskID = value;}
      }
      public long EnterpriseID
      {
         get{return enterpriseID;}
         set{enterpriseID = value;}
      }
      public long HerdID
      {
         get{return herdID;}
         set{herdID = value;}
      }
      public long UserID
      {
         get{return userID;}
         set{userID = value;}
      }
      public int LiveDays
      {
         get{return liveDays;}
         set{liveDays = value;}
      }
      public int FertilityTreatment
      {
         get{return fertilityTreatment;}
         set{fertilityTreatment = value;}
      }
      public int Activity
      {
         get{return activity;}
         set{activity = value;}
      }
      public int IsLive
      {
         get{return isLive;}
         set{isLive = value;}
      }
      public int AddWeight
      {
         get{return addWeight;}
         set{addWeight = value;}
      }
      public string Notes
      {
         get{return notes;}
         set{notes = value;}
      }
      public Task(long pEnterpriseID,long pHerdID,long pUserID)
      {
         enterpriseID = pEnterpriseID;
         herdID = pHerdID;
         userID = pUserID;

         // The ID comes from the IDManager keyed "TaskID" at construction, so the object has its
         // ID before anything is written.
         IDManagement.IDManager idm = new IDManagement.IDManager("TaskID");
         taskID = idm.CurrentID;
         isLive = (int)eState.Active;
      }
      /// <summary>
      /// taskID stays 0 with this constructor. It suits ListTasks, but a LoadFromDatabase call
      /// would log the missing ID.
      /// </summary>
      public Task(long pEnterpriseID)
      {
         enterpriseID = pEnterpriseID;
      }
      /// <summary>
      /// Does not commit. The caller owns the transaction and decides when to commit it.
      /// </summary>
      public void AddToDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
      {
         writeToDatabase(true,pDa,true);
      }
      public void UpdateDatabase()
      {
         DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
         da.StartTransaction();
         UpdateDatabaseTransaction(da);
         da.CommitTransaction();
      }
      
      public DataTable ListTasks()
      {
         // A zero ID is only logged. The query still runs with 0.
         if(enterpriseID == 0)
         {
            Exception e = new Exception();
            string text = string.Format("ID not set {0}",enterpriseID);
            new Utilities.ErrorLog(e,text);
         }
         DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
         da.LoadDatabaseTable("EnterpriseID",enterpriseID,"Task");

         // Returns every Task row for the enterprise, whatever its IsLive value. Callers filter
         // the rows themselves.
         return da.ds.Tables[0]; 
      }

      public void AddToDatabase()
      {
         DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
         da.StartTransaction();
         AddToDatabaseTransaction(da);
         da.CommitTransaction();
      }
      public void LoadFromDatabase()
      {
         if(taskID == 0)
         {
            Exception e = new Exception();
            string text = string.Format("ID not set {0}",taskID);
            new Utilities.ErrorLog(e,text);
         }
         DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
         da.LoadDatabaseTable("TaskID",taskID,"Task");
            
         // When no row matches, DoesExist becomes false and the fields keep their current values.
         if(da.ds.Tables[0].Rows.Count == 0)
         {
            DoesExist = false;
            return;
         }
         string message = string.Format("Problem with unique tasks with single ID {0} Number of rows {1}",taskID,da.ds.Tables[0].Rows.Count);
         // Passes more than one matching row to CheckSingleRow with the message above, which
         // includes the row count.
         da.CheckSingleRow(message);

         da.PopulateVariables(this);

         DoesExist = true;
      }
      public void UpdateDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
      {
         writeToDatabase(false,pDa,true);
      }
      private void writeToDatabase(bool pNewEntry,DatabaseInteraction.DataAccess pDa,bool pTransaction)
      {
         // The stamp is set before the SQL is built. It is written with the row and also stays on
         // the object.
         dateOfLastUpdate = DateTime.Now;
         DatabaseInteraction.SqlStringBuilder sql;
         if(pNewEntry)
         {
            sql = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);
         }
         else
         {
            sql = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update);
         }

         sql.AddNameValue("TaskID",taskID);
         sql.AddNameValue("ReportName",reportName);
         sql.AddNameValue("EnterpriseID",enterpriseID);
         sql.AddNameValue("HerdID",herdID);
         sql.AddNameValue("UserID",userID);
         sql.AddNameValue("LiveDays",liveDays);
         sql.AddNameValue("TaskName",taskName);
         sql.AddNameValue("IsLive",isLive);
         sql.AddNameValue("AddWeight",addWeight);
         sql.AddNameValue("Notes",notes);
         sql.AddNameValue("FertilityTreatment",fertilityTreatment);
         sql.AddNameValue("DateOfLastUpdate",dateOfLastUpdate);
         // The final pair is added with LastNameValue, so any new column should be added above
         // this call.
         sql.LastNameValue("Activity",activity);

         if(pNewEntry)
         {
            string sqlString = string.Format("INSERT INTO [Task] ({0}) VALUES ({1})",sql.Columns,sql.Values);
            pDa.InsertRow(sqlString,pTransaction);
         }
         else
         {
            // The UPDATE matches on taskID only, so an ID with no row changes nothing.
            string sqlString = string.Format("UPDATE [Task] SET {0} WHERE TaskID = {1}",sql.SetString,taskID);
            pDa.UpdateTable(sqlString,pTransaction,true);
         }
      }
   }
}
