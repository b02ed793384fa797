/*
 * Records which group an animal belongs to over time as dated rows in the GroupHistory table, and
 * keeps the animal's own Group value in step with the latest row. The animal-ID constructor loads
 * that animal's non-report rows into History, which GetGroup, SetGroup and SetGroupHistory read.
 * SetGroup and SetGroupHistory set flags that decide whether the following Write issues an UPDATE
 * or an INSERT, and whether the Animal record is also rewritten. Report-group rows, flagged with
 * IsReportGroup = 1, are separate from this history and are replaced as a whole by SetReportGroup
 * in one transaction. The Load and Count methods join Animal to GroupHistory for one herd and
 * return the resulting tables or filtered views.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;

using Utilities;

using DatabaseInteraction;

namespace AnimalManager
{
  public class GroupHistory
  {
    private long internalAnimalID;
    private long internalHerdID;
    private int groupID;
    private int isReportGroup;
    private DateTime inDate;
    /// <summary>
    /// Filled only by loadHistory, which runs from the single-argument animal constructor; it holds
    /// rows with IsReportGroup = 0 only.
    /// </summary>
    public DataTable History;

    /// <summary>
    /// Chooses UPDATE over INSERT in Write; it is set by SetGroup and SetGroupHistory.
    /// </summary>
    private bool isUpdate;
    /// <summary>
    /// When true, Write also saves ani, so ani must already have been loaded by SetGroup.
    /// </summary>
    private bool updateAnimal;
    private Animal ani;

    public long InternalAnimalID
    {
      set { internalAnimalID = value; }
    }

    public long InternalHerdID
    {
      set { internalHerdID = value; }
    }

    public DateTime InDate
    {
      set { inDate = value; }
    }

    public int IsReportGroup
    {
      set { isReportGroup = value; }
    }

    public GroupHistory()
    {
    }

    /// <summary>
    /// Use this constructor before GetGroup, SetGroup or SetGroupHistory, because it is the only
    /// one that loads History.
    /// </summary>
    public GroupHistory(long pInternalAnimalID)
    {
      internalAnimalID = pInternalAnimalID;
      loadHistory();
    }

    public GroupHistory(long pInternalAnimalID, long pInternalHerdID, DateTime pInDate, int pGroupID)
    {
      internalAnimalID = pInternalAnimalID;
      internalHerdID = pInternalHerdID;
      groupID = pGroupID;
      inDate = pInDate;
    }

    /// <summary>
    /// Carries the herd and group needed by the herd-level report and count queries.
    /// </summary>
    public GroupHistory(int pGroupID, long pInternalHerdID)
    {
      groupID = pGroupID;
      internalHerdID = pInternalHerdID;
    }

    /// <summary>
    /// SetReportGroup uses this to build one report-group entry per animal.
    /// </summary>
    public GroupHistory(int pGroupID)
    {
      groupID = pGroupID;
    }

    /// <summary>
    /// Deletes this animal's row for pInDate in its own committed transaction.
    /// </summary>
    public void DeleteEntry(DateTime pInDate)
    {
      inDate = pInDate;
      DataAccess da = new DataAccess();
      da.StartTransaction();
      RemoveFromDatabaseTransaction(da);
      da.CommitTransaction();
    }

    /// <summary>
    /// Returns the group in effect on pDate: the newest history row dated on or before it, else the
    /// animal's current Group. Example: rows Jan 1 → 3 and Mar 1 → 5 with pDate Feb 10 keep only
    /// Jan 1, so the result is 3.
    /// </summary>
    public int GetGroup(DateTime pDate)
    {
      ani = new Animal(internalAnimalID);
      ani.LoadFromDatabase();

      DataView dv = new DataView(History);
      // DataView expressions take date literals between # marks, so the date is written in the
      // invariant culture.
      dv.RowFilter = String.Format("InDate <= #{0}#", pDate.ToString(CultureInfo.InvariantCulture));
      dv.Sort = "InDate desc";
      if (dv.Count == 0)
      {
        return(ani.Group);
      }
      else
      {
        return((int) dv[0]["GroupID"]);
      }
    }

    /// <summary>
    /// Decides how Write will store a move to pGroupID. Dated the same day as the latest row, it
    /// updates that row and the animal. Dated later, or with no history, it inserts a row and
    /// updates the animal. Dated earlier, it is back-dated: the animal is left alone, and the call
    /// updates only if a row with exactly that InDate exists. A negative current Group always
    /// updates the animal.
    /// </summary>
    public void SetGroup(int pGroupID, DateTime pInDate)
    {
      updateAnimal = false;
      isUpdate = false;
      groupID = pGroupID;
      inDate = pInDate;

      ani = new Animal(internalAnimalID);
      ani.LoadFromDatabase();

      if (ani.Group >= 0)
      {
        DataView dv = new DataView(History);
        dv.Sort = "InDate desc";
        if (dv.Count == 0)
        {
          updateAnimal = true;
        }
        else
        {
          if (pInDate.Date == ((DateTime) dv[0]["InDate"]).Date)
          {
            updateAnimal = true;
            isUpdate = true;
          }
          else
          {
            if (pInDate.Date < ((DateTime) dv[0]["InDate"]).Date)
            {
              // This matches the full InDate value, time included, and not just the date.
              dv.RowFilter = String.Format("InDate = '{0}'", inDate);
              if (dv.Count == 1) isUpdate = true;
            }
            else
            {
              if (pInDate.Date > ((DateTime) dv[0]["InDate"]).Date)
              {
                updateAnimal = true;
              }
            }
          }
        }
      }
      else
      {
        updateAnimal = true;
      }

      if (updateAnimal)
      {
        // Only changes the object in memory; Write saves it with the history row.
        ani.Group = groupID;
      }
    }

    /// <summary>
    /// Same insert-or-update choice as SetGroup, but it never marks the Animal record for writing.
    /// </summary>
    public void SetGroupHistory(int pGroupID, DateTime pInDate)
    {
      isUpdate = false;
      groupID = pGroupID;
      inDate = pInDate;

      DataView dv = new DataView(History);
      dv.Sort = "InDate desc";
      if (dv.Count > 0)
      {
        if (pInDate.Date == ((DateTime) dv[0]["InDate"]).Date)
        {
          isUpdate = true;
        }
      }
    }

    /// <summary>
    /// Replaces the report-group membership of groupID with the animals listed, for example
    /// "12,15,,20" gives three animals. The list is parsed before the transaction starts, so a
    /// non-numeric ID throws before anything is deleted. A bad setting is only logged, and the
    /// method carries on.
    /// </summary>
    public void SetReportGroup(string pAnimalIDList)
    {
      ArrayList ghs = new ArrayList();

      if ((internalHerdID == 0) || (groupID == 0))
      {
        string s = "Bad settings " + groupID + " " + internalHerdID;
        ErrorLog el = new ErrorLog(new Exception(), s);
      }

      char[] comma = ",".ToCharArray();

      string[] animalIDs = pAnimalIDList.Split(comma, StringSplitOptions.RemoveEmptyEntries);
      for (int i = 0; i < animalIDs.Length; i++)
      {
        // Each new entry keeps the default InDate, because only the group, animal and report flag
        // are set.
        GroupHistory gh = new GroupHistory(groupID);
        gh.InternalAnimalID = long.Parse(animalIDs[i]);
        gh.IsReportGroup = 1;
        ghs.Add(gh);
      }

      DataAccess da = new DataAccess();
      da.StartTransaction();
      // The old members are deleted before the new rows are inserted, in the same transaction.
      RemoveFromReportGroupTransaction(da);
      for (int i = 0; i < ghs.Count; i++)
      {
        ((GroupHistory) ghs[i]).AddToDatabaseTransaction(da);
      }
      da.CommitTransaction();
     }

    public void RemoveFromReportGroupTransaction(DataAccess pDa)
    {
      if ((internalHerdID == 0) || (groupID == 0))
      {
        string s = "Bad settings " + internalHerdID + " " + internalHerdID;
        ErrorLog el = new ErrorLog(new Exception(), s);
      }

      // When groupID is not above zero, LoadReportGroup does not narrow to report rows, but each
      // delete below is still limited to this group's report rows.
      DataTable reportGroup = LoadReportGroup();

      string where = String.Format("IsReportGroup = 1 and GroupID = {0}", groupID);

      for (int i = 0; i < reportGroup.Rows.Count; i++)
      {
        pDa.DeleteSingleRowTransaction("InternalAnimalID",
          reportGroup.Rows[i]["InternalAnimalID"].ToString().Trim(),
          "GroupHistory", where);
      }
    }

    public DataTable LoadGroupMovements(DateTime pFromDate, DateTime pToDate)
    {
      if (internalHerdID == 0)
      {
        string s = "Bad settings " + internalHerdID + " " + internalHerdID;
        ErrorLog el = new ErrorLog(new Exception(), s);
      }

      // Both ends of the range are inclusive, and rows flagged Superceded are excluded.
      string whereClause =
        String.Format("AND Superceded = 0 and InDate >= '{0}' and InDate <= '{1}'",
        pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));

      DataAccess da = new DataAccess();
      da.LoadJoinDatabaseTable("InternalAnimalID", "InternalHerdID",
        internalHerdID, 
        "Animal", "GroupHistory", whereClause);

      return (da.ds.Tables[0]);
    }

    public DataView LoadMostRecentGroupMembership()
    {
      if (internalHerdID == 0)
      {
        string s = "Bad settings " + internalHerdID;
        ErrorLog el = new ErrorLog(new Exception(), s);
      }
      
      string whereClause =
        String.Format("AND (Superceded = 0 and State = 1)");

      DataAccess da = new DataAccess();
      da.LoadJoinDatabaseTable("InternalAnimalID", "InternalHerdID",
        internalHerdID, 
        "Animal", "GroupHistory", whereClause);

      Herd h = new Herd(internalHerdID);
      DataTable dt = da.ds.Tables[0];
      h.FormatForDisplay(ref dt);

      DataView dv = new DataView(dt);
      // Each animal's rows sit together, newest first, so the loop below keeps only each animal's
      // latest entry.
      dv.Sort = "InternalAnimalID, InDate desc";

      // Walking backwards means a deletion never shifts rows that have not been checked yet.
      // Example: animal 7 with Mar and Jan rows loses the Jan row, because it matches the row
      // above it.
      for (int i = dv.Count - 1; i > 0; i--)
      {
        if ((long) dv[i]["InternalAnimalID"] == (long) dv[i-1]["InternalAnimalID"])
        {
          dv.Delete(i);
        }
      }
      return (dv);
    }

    public DataTable LoadReportGroup()
    {
      if (internalHerdID == 0)
      {
        string s = "Bad settings " + internalHerdID + " " + internalHerdID;
        ErrorLog el = new ErrorLog(new Exception(), s);
      }

      string whereClause = String.Format(" AND Superceded = 0 and State = 1");

      // Without a positive groupID, every active animal row of the herd is returned, not just
      // report members.
      if (groupID > 0)
      {
        whereClause += String.Format(" and IsReportGroup = 1 and GroupID = {0}",
          groupID);
      }

      DataAccess da = new DataAccess();
      da.LoadJoinDatabaseTable("InternalAnimalID", "InternalHerdID",
        internalHerdID, 
        "Animal", "GroupHistory", whereClause);
    
      return (da.ds.Tables[0]);
    }

    /// <summary>
    /// pSubGroup counts active animals whose own Group equals groupID. pReportGroup counts joined
    /// rows flagged as report rows for this group.
    /// </summary>
    public void CountMembersInGroup(out int pReportGroup, out int pSubGroup)
    {
      if (internalHerdID == 0)
      {
        string s = "Bad settings " + internalHerdID + " " + internalHerdID;
        ErrorLog el = new ErrorLog(new Exception(), s);
      }

      pReportGroup = 0;
      pSubGroup = 0;

      string where =
        String.Format(" Superceded = 0 and State = 1 and [Group] = {0}", groupID);

      DataAccess da = new DataAccess();
      da.LoadWhereDatabaseTable("InternalHerdID", internalHerdID, where,
        "Animal");
      pSubGroup = da.ds.Tables[0].Rows.Count;

      where = String.Format(
        " AND Superceded = 0 and State = 1 AND IsReportGroup = 1 and GroupID = {0}",
        groupID);

      DataAccess da1 = new DataAccess();
      da1.LoadJoinDatabaseTable("InternalAnimalID", "InternalHerdID",
        internalHerdID, "Animal", "GroupHistory", where); 
      pReportGroup = da1.ds.Tables[0].Rows.Count;
    }

    public DataView LoadReportGroupFormat(string pFilter)
    {
      return (LoadGroupFormat(pFilter, true));
    }

    /// <summary>
    /// All active herd rows are loaded, and the group condition is applied in memory as a DataView
    /// filter. pFilter must therefore use DataView expression syntax, and an empty string adds
    /// nothing.
    /// </summary>
    public DataView LoadGroupFormat(string pFilter, bool pIncReportGroups)
    {
      if (internalHerdID == 0)
      {
        string s = "Bad settings " + internalHerdID + " " + internalHerdID;
        ErrorLog el = new ErrorLog(new Exception(), s);
      }

      string whereAnimal = "AND (Superceded = 0 and State = 1)";

      string whereGroup = String.Format(
        "([Group] = {0})", groupID);

      if (pIncReportGroups)
      {
        whereGroup = String.Format(
          "([Group] = {0} OR (IsReportGroup = 1 and GroupID = {0}))", groupID);
      }

      if (pFilter != "") whereGroup  += " AND " + pFilter;

      DataAccess da = new DataAccess();
      da.LoadJoinDatabaseTable("InternalAnimalID", "InternalHerdID",
        internalHerdID, "Animal", "GroupHistory", whereAnimal);

      Herd h = new Herd(internalHerdID);
      DataTable dt = da.ds.Tables[0];
      h.FormatForDisplay(ref dt);

      DataView dv = new DataView(dt);
      // Filtering first means only matching rows take part in the duplicate removal below.
      dv.RowFilter = whereGroup;
      dv.Sort = "InternalAnimalID";

      // The view is sorted by animal only, so the row kept for each animal is simply the first one
      // of its run.
      for (int i = dv.Count - 1; i > 0; i--)
      {
        if ((long) dv[i]["InternalAnimalID"] == (long) dv[i-1]["InternalAnimalID"])
        {
          dv.Delete(i);
        }
      }

      return (dv);
    }

    /// <summary>
    /// Writes to the caller's transaction. The caller starts it and commits it.
    /// </summary>
    public void Write(DataAccess pDa)
    {
      if (isUpdate)
      {
        updateDatabaseTransaction(pDa);
      }
      else
      {
        AddToDatabaseTransaction(pDa);
      } 

      if (updateAnimal)
      {
        ani.UpdateDatabaseTransaction(pDa);
      }
    }

    /// <summary>
    /// Wraps a single Write in its own transaction.
    /// </summary>
    public void Write()
    {
      DataAccess da = new DataAccess();
      da.StartTransaction();
      Write(da);
      da.CommitTransaction();
    }

    private void updateDatabaseTransaction(DataAccess pDa)
    {
      writeToDatabase(false, pDa, true);
    }

    public void AddToDatabaseTransaction(DataAccess pDa)
    {
      writeToDatabase(true, pDa, true);
    }

    /// <summary>
    /// Inserts without a transaction, so there is no rollback with other writes.
    /// </summary>
    public void AddToDatabase()
    {
      DataAccess da = new DataAccess();
      writeToDatabase(true, da, false);
    }

    public void RemoveFromDatabaseTransaction(DataAccess pDa)
    {
      // Identifies the row by animal and InDate, so inDate must be set first, as DeleteEntry does.
      string where =
            String.Format("InDate = '{0}'", inDate.ToString(SystemConstants.CULTURE));

      pDa.DeleteSingleRowTransaction("InternalAnimalID",
          internalAnimalID.ToString().Trim(),
          "GroupHistory", where);
    }

    private void loadHistory()
    {
      // Report-group rows are left out, so they never affect GetGroup or SetGroup.
      string whereClause =
            String.Format("IsReportGroup = 0");

      DataAccess da = new DataAccess();
      da.LoadDatabaseTable("InternalAnimalID", internalAnimalID,
        whereClause, 	"GroupHistory");

      History = da.ds.Tables[0];
    }

    /// <summary>
    /// Insert and update send the same four columns, and LastNameValue ends the list.
    /// </summary>
    private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
    {
      SqlStringBuilder sb;

      if (pNewEntry)
      {
        sb = new SqlStringBuilder(eSqlStringType.Insert);
      }
      else
      {
        sb = new SqlStringBuilder(eSqlStringType.Update);
      }

      sb.AddNameValue("InternalAnimalID", internalAnimalID);
      sb.AddNameValue("GroupID", groupID);
      sb.AddNameValue("InDate", inDate);
      sb.LastNameValue("IsReportGroup", isReportGroup);

      if (pNewEntry)
      {
        string insertString =
          String.Format("INSERT INTO [GroupHistory] ({0}) VALUES ({1})",
          sb.Columns, sb.Values);

        pDa.InsertRow(insertString, pTransaction);
      }
      else
      {
        // The row is found by animal and InDate, so an update can change the group or report flag
        // but cannot move the row to another date.
        string 	setString = String.Format(
          "UPDATE [GroupHistory] SET {0} WHERE InternalAnimalID = '{1}' and InDate = '{2}'",
          sb.SetString, internalAnimalID, inDate.ToString(SystemConstants.CULTURE));

        pDa.UpdateTable(setString, pTransaction, true);
      }
    }
  }
}
