using System;
using System.Data;
using DatabaseInteraction;
using Utilities;

namespace FieldRecordManager
{
  /// <summary>
  /// class to handle field control
  /// It picks up field control entries based on internalFieldID
  /// and a change date set to the 1st of January of the calendar year.
  /// </summary>
  public class FieldControl 
  {
    private long internalFieldID;
    private int inUse;
    /// <summary>
    /// Tick 0 marks the date as not set; loadFromDatabase checks for it.
    /// </summary>
    private DateTime changeDate = new DateTime(0L);
    private DateTime dateOfLastUpdate;
    private bool doesExist = false;  // flag to show whether record exists in database or not (used for control PAGE)
    private const string DATE_IN_YEAR = "1/1/";


    /* Properties */

    public long InternalFieldID
    {
      get { return internalFieldID; }
      set { internalFieldID = value; }
    }

    public int InUse
    {
      get { return inUse; }
      set { inUse = value; }
    }

    public DateTime ChangeDate
    {
      get { return changeDate; }
      set { changeDate = value; }
    }

    public DateTime DateOfLastUpdate
    {
      get { return dateOfLastUpdate; }
      set { dateOfLastUpdate = value; }
    }



    /* Public methods */

    /// <summary>Constructor<summary>
    /// <param name="pInternalFieldID"></param>
    /// <param name="pCalendarYear"></param>
    public FieldControl(long pInternalFieldID, string pCalendarYear)
    {
      internalFieldID = pInternalFieldID;
      // Day and month are both 1, so day/month order in the culture does not matter: "2024" gives
      // 1 January 2024. A year that is not a number makes Parse throw.
      changeDate = DateTime.Parse(DATE_IN_YEAR + pCalendarYear);

      loadFromDatabase();
    }

    public FieldControl(long pInternalFieldID)
    {
      internalFieldID = pInternalFieldID;
    }

    public void SetControl(int pInUse)
    {
      inUse = pInUse;
      dateOfLastUpdate = DateTime.Now;

      // doesExist is set only by loadFromDatabase. The single-argument constructor leaves it
      // false, so SetControl inserts.
      if (doesExist)
      {
        UpdateDatabase();
      }
      else
      {
        AddToDatabase();
      }
    }

    /* Database methods */

    public void AddToDatabaseTransaction(DataAccess pDa)
    {
      writeToDatabase(true, pDa, true);
    }

    public void AddToDatabase()
    {
      DataAccess lDa = new DataAccess();
      writeToDatabase(true, lDa, false);
    }

    public void UpdateDatabase()
    {
      DataAccess lDa = new DataAccess();
      writeToDatabase(false, lDa, false);
    }

    public void UpdateDatabaseTransaction(DataAccess pDa)
    {
      writeToDatabase(false, pDa, true);
    }



    public void DeleteFromDatabaseTransaction(DataAccess pDa)
    {
      pDa.ClearDatabaseTableTransaction("InternalFieldID", internalFieldID, "FieldControl");
    }
    


    /* Private methods */

    /// <summary>
    /// Method to write data to a database
    /// </summary>
    /// <param name="pNewEntry">new entry flag</param>
    /// <returns>none</returns>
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

      sb.AddNameValue("InternalFieldID", internalFieldID);
      sb.AddNameValue("InUse", inUse);
      sb.AddNameValue("ChangeDate", changeDate);
      // LastNameValue closes the name/value list, so it must come after every AddNameValue.
      sb.LastNameValue("DateOfLastUpdate", dateOfLastUpdate);

      if (pNewEntry)
      {
        string lsql = string.Format("INSERT INTO [FieldControl] ({0}) VALUES ({1})", sb.Columns, sb.Values);
        pDa.InsertRow(lsql, pTransaction);
      }
      else
      {
        // The row is matched on InternalFieldID plus ChangeDate, so ChangeDate must still hold the
        // value the row was stored with. Changing the property before an update targets a
        // different row.
        string lsql = string.Format("UPDATE [FieldControl] SET {0} WHERE (InternalFieldID = \'{1}\' and ChangeDate = \'{2}\')", sb.SetString, internalFieldID,
            changeDate.ToString(SystemConstants.CULTURE));
        pDa.UpdateTable(lsql, pTransaction, true);
      }
    }

    public DataView ShowControlHistory()
    {
      DataAccess lda = new DataAccess();
      lda.LoadDatabaseTable ( "InternalFieldID", internalFieldID, "FieldControl" );
      DataView dv;
      dv = new DataView(lda.ds.Tables[0]);
      // Newest year first, and within a year the latest update first.
      dv.Sort = "ChangeDate DESC,DateOfLastUpdate DESC";

      return dv;
    }

    /// <summary>
    /// Method to read data from a database
    /// </summary>
    /// <returns>none</returns>
    private void loadFromDatabase()
    {
      string lWhereClause;
      string lErrMsg;

      // After logging, execution still goes on to the query.
      if (internalFieldID == 0 ||
        changeDate == new DateTime(0L))
      {
        Exception le = new Exception();
        lErrMsg = string.Format("No FieldID/change date set for loadFromDatabase");
        new ErrorLog(le, lErrMsg);
      }
      //search for an entry with the correct internalFieldID and internal change date within the same year (ie: all values of date set to the 1st of January)
      lWhereClause = string.Format("ChangeDate = \'{0}\'", changeDate.ToString(SystemConstants.CULTURE));

      DataAccess lda = new DataAccess();
      lda.LoadDatabaseTable ( "InternalFieldID", internalFieldID, lWhereClause, "FieldControl" );

      int lrowNo = lda.ds.Tables[0].Rows.Count;

      lErrMsg = string.Format("Problem with unique field control events with single ID {0} Number of rows {1}", internalFieldID, lrowNo);
      // With no rows, the fields keep their defaults and doesExist stays false.
      if (lrowNo > 0)
      {
        // entry exists - check that rows read is only 1 and populate
        doesExist = true;
        lda.CheckSingleRow(lErrMsg);
        lda.PopulateVariables(this);
      }
      // no error if record not found - needs to be handled by user        
    }
    /// <summary>
    /// Returns true when no record exists for the year. It returns false only when a record exists
    /// with InUse 0.
    /// </summary>
    public bool CheckControl()
    {
      bool rv = true;
      if (doesExist && inUse == 0)
      {
        rv = false;
      }
      return rv;
    }
  }
}
