/*
 * Maps one row of the Field table onto an object and writes it back. A field can be loaded by
 * internal ID, where the row's enterprise must match the caller's; by map coordinates, which
 * GeoServer resolves to a fid that is then looked up within the enterprise; or created new with an
 * ID from IDManager. SetValues changes the editable members in memory, and the add and update
 * methods build one SqlStringBuilder from every member. Delete removes the field's rows from five
 * tables in one transaction.
 */
using System;
using DatabaseInteraction;
using ExternalInterfaceManager;
using IDManagement;
using Utilities;

namespace FieldRecordManager
{
  public class Field
  {

    private long enterpriseID;
    private long internalFieldID;
    private string name;
    private string mapReferenceNumber;
    private double size;
    /// <summary>
    /// Holds the integer value of an eSizeUnitType. GetSize compares it with the requested unit to
    /// decide whether to convert.
    /// </summary>
    private int units;            // eSizeUnitType
    private int soilType;
    private DateTime dateAdded;
    private DateTime lastUpdated;
    private string group;
    private int classification;
    private int nvzActionProgram;
    private string geoServerFid;
    private int grazingGroup;
    public bool EntryExists = false;

    public long EnterpriseID
    {
      get { return enterpriseID; }
      set { enterpriseID = value; }
    }

    public long InternalFieldID
    {
      get { return internalFieldID; }
      set { internalFieldID = value; }
    }

    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public int Classification
    {
      get { return classification; }
      set { classification = value; }
    }
    
    public string MapReferenceNumber
    {
      get { return mapReferenceNumber; }
      set { mapReferenceNumber = value; }
    }

    public string Group
    {
      get { return group; }
      set { group = value; }
    }

    public double Size
    {
      get { return size; }
      set { size = value; }
    }

    public int Units
    {
      get { return units; }
      set { units = value; }
    }

    public int NvzActionProgram
    {
      get { return nvzActionProgram; }
      set { nvzActionProgram = value; }
    }

    public int SoilType
    {
      get { return soilType; }
      set { soilType = value; }
    }

    public DateTime DateAdded
    {
      get { return dateAdded; }
      set { dateAdded = value; }
    }

    public DateTime LastUpdated
    {
      get { return lastUpdated; }
      set { lastUpdated = value; }
    }

    public string GeoServerFid
    {
      get { return geoServerFid; }
      set { geoServerFid = value; }
    }

    public int GrazingGroup
    {
      get { return grazingGroup; }
      set { grazingGroup = value; }
    }

    /// <summary>Constructor<summary>
    /// <param name="pInternalFieldID"></param>
    public Field ( long pInternalFieldID,long pEnterpriseID )
    {
      // Must be assigned before loadFromDatabase, because the load is keyed on this ID.
      internalFieldID = pInternalFieldID;

      // The loaded row overwrites enterpriseID. That is why the check below compares the stored
      // owner with the caller's value.
      loadFromDatabase();

      // check fieldID has been found and matches enterpriseID
      if (enterpriseID != pEnterpriseID)
      {
        // A mismatch is logged and then raised as an access error. For example, field 42 stored
        // under enterprise 7 but requested for enterprise 9 throws.
        new ErrorLog ( new Exception (),"EnterpriseIDs " + enterpriseID + " does not match " + pEnterpriseID);
        throw new UnauthorizedAccessException ( "Field " + pInternalFieldID + " does not belong to enterprise " + pEnterpriseID );
      }
    }

    /// <summary>Load a field from the geoserver fid found at the given coordinates<summary>
    /// <param name="pLong"></param>
    /// <param name="pLat"></param>
    public Field( string pLong, string pLat ,long pEnterpriseID )
    {   
      // get the field fid from geoserver via the ws
      GeoServer lgeoServerData = new GeoServer();
      geoServerFid = lgeoServerData.ResolveCordinates( pLong, pLat );
      
      // Set before the fid lookup because loadFromDatabaseByGeoServerFid uses it in its where
      // clause.
      enterpriseID = pEnterpriseID;

      // load the field from the geoserver fid
      if (geoServerFid != "")
      {
        // When no row matches, no exception is raised. The object keeps only the fid and the
        // enterprise ID.
        loadFromDatabaseByGeoServerFid();
      }
    }

    /// <summary>Constructor - create a new field<summary>
    /// <param name="pEnterpriseID"></param>
    public Field ( long pEnterpriseID )
    {
      enterpriseID = pEnterpriseID;
      // Takes a fresh ID for the new field. Nothing is stored in the Field table until
      // AddToDatabase is called.
      IDManager lId = new IDManager("InternalFieldID");
      internalFieldID = lId.CurrentID;
      // Only this constructor stamps dateAdded. lastUpdated is stamped by SetValues.
      dateAdded = DateTime.Now;
    }

    public Field()
    {
    }

    /// <summary>Check to see if a field is found matching a name<summary>
    /// <param name="pName"></param>
    /// <returns>_</returns>
    public static long GetCheckFieldID ( string pName,long pEnterpriseID )
    {
      // Zero is the "no match" result the caller tests for.
      long ReturnInternalFieldID = 0; // initialise for no field found

      DataAccess lda = new DataAccess();
      // Doubles single quotes so a name stays one SQL literal, e.g. Top's becomes Top''s. A null
      // name stays null.
      string lSafeName = pName == null ? null : pName.Replace ( "'", "''" );
      string lWhereClause = string.Format ( "Name = \'{0}\'" , lSafeName );

      lda.LoadDatabaseTable ( "EnterpriseID", pEnterpriseID, lWhereClause, "Field" );

      // Lookup is limited to the enterprise's own fields. If names repeat, CheckSingleRow is given
      // a duplicate message, and the first row's ID is used.
      if ( lda.ds.Tables[0].Rows.Count > 0 )
      {
        lda.CheckSingleRow ( string.Format ( "Duplicate field names {0}", pName ) );
        ReturnInternalFieldID = (long)lda.ds.Tables[0].Rows[0]["InternalFieldID"];
      }
      return ReturnInternalFieldID;
    }

    /// <summary>Get Field area<summary>
    /// <param name="pInternalFieldID"></param>
    /// <param name="pUnit"></param>
    public double GetSize(long pInternalFieldID, eSizeUnitType pUnit)
    {
      // Reuses this instance: it replaces the ID and reloads, so every member is overwritten by
      // the stored row.
      internalFieldID = pInternalFieldID;
      // get data from database
      loadFromDatabase();
      // check units and return required values
      if (units == (int)pUnit)
      {
        // no change
        return (size);
      }
      // Sizes are not converted when the stored unit already matches. Otherwise Acres multiplies
      // by the constant and any other requested unit divides. For example, a stored 10 in a
      // non-Acres unit asked for in Acres returns 10 times the constant.
      if (pUnit == eSizeUnitType.Acres)
      {
        return (size * FieldRecordingConstants.HectareToAcreConversion);
      }
      else
      {
        return (size / FieldRecordingConstants.HectareToAcreConversion);
      }
    }

    /// <summary>Method to update the fields in this class<summary>
    public void SetValues(string pName, string pMapReferenceNumber, int pSoilType, string pGroup, int pNvzActionProgram, int pClassification, double pSize, eSizeUnitType pUnits)
    {
      // Leaves the IDs, geoServerFid, grazingGroup and dateAdded untouched. Only the editable
      // members and the update stamp change.
      name = pName;
      mapReferenceNumber = pMapReferenceNumber;
      soilType = pSoilType;
      nvzActionProgram = pNvzActionProgram;
      group = pGroup;
      classification = pClassification;
      lastUpdated = DateTime.Now;
      size = pSize;
      units = (int)pUnits;
    }

    /* Database transactions */

    public void AddToDatabaseTransaction(DataAccess pDa)
    {
      // The transaction variants pass true and use the caller's DataAccess, so the caller controls
      // the commit. The plain variants below create their own DataAccess and pass false.
      writeToDatabase(true,pDa,true);
    }

    public void UpdateDatabaseTransaction(DataAccess pDa)
    {
      writeToDatabase(false,pDa,true);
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

    public void Delete()
    {
      DataAccess lDa = new DataAccess();
      // All five clears sit between StartTransaction and CommitTransaction, so the history,
      // control, soil analysis and pasture rows go together with the field row.
      lDa.StartTransaction();
      lDa.ClearDatabaseTableTransaction ( "InternalFieldID",internalFieldID,"Field" );
      lDa.ClearDatabaseTableTransaction ( "InternalFieldID",internalFieldID,"FieldHistory" );
      lDa.ClearDatabaseTableTransaction ( "InternalFieldID",internalFieldID,"FieldControl" );
      lDa.ClearDatabaseTableTransaction ( "InternalFieldID",internalFieldID,"SoilAnalysis");
      lDa.ClearDatabaseTableTransaction ( "InternalFieldID",internalFieldID,"PastureMonitor");

      // delete from database
      lDa.CommitTransaction();
    }

    public void DeleteFromDatabaseTransaction(DataAccess pDa)
    {
      // Clears only the Field table, unlike Delete. Related tables are left to the caller's
      // transaction.
      pDa.ClearDatabaseTableTransaction("InternalFieldID", internalFieldID, "Field");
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

      // The same members are added in both modes. Only the SQL shape built afterwards differs.
      if (pNewEntry)
      {
        sb = new SqlStringBuilder(eSqlStringType.Insert);
      }
      else
      {
        sb = new SqlStringBuilder(eSqlStringType.Update);
      }

      sb.AddNameValue("EnterpriseID", enterpriseID);
      sb.AddNameValue("InternalFieldID", internalFieldID);
      sb.AddNameValue("Name", name);
      sb.AddNameValue("MapReferenceNumber", mapReferenceNumber);
      // Brackets quote these column identifiers in the generated SQL.
      sb.AddNameValue("[Size]", size);
      sb.AddNameValue("Units", units);
      sb.AddNameValue("Classification", classification);
      sb.AddNameValue("NvzActionprogram", nvzActionProgram);
      sb.AddNameValue("SoilType", soilType);
      sb.AddNameValue("GeoServerFid", geoServerFid);
      sb.AddNameValue("DateAdded", dateAdded);
      sb.AddNameValue("GrazingGroup", grazingGroup);
      sb.AddNameValue("LastUpdated", lastUpdated);
      // Group is added through LastNameValue as the final pair of the list.
      sb.LastNameValue("[Group]", group);

      if (pNewEntry)
      {
        string lsql = string.Format("INSERT INTO [Field] ({0}) VALUES ({1})", sb.Columns, sb.Values);
        pDa.InsertRow(lsql, pTransaction);
      }
      else
      {
        // Updates are keyed on internalFieldID alone; the enterprise is not part of the condition.
        string lsql = string.Format("UPDATE [Field] SET {0} WHERE InternalFieldID = \'{1}\'", sb.SetString, internalFieldID);
        pDa.UpdateTable(lsql, pTransaction, true);
      }
    }

    /// <summary>
    /// Method to read data from a database
    /// </summary>
    /// <returns>none</returns>
    private void loadFromDatabase()
    {
      DataAccess lda = new DataAccess();
      lda.LoadDatabaseTable ( "InternalFieldID", internalFieldID, "Field" );
      // CheckSingleRow gets a message naming the field ID being viewed.
      lda.CheckSingleRow(string.Format ( "Viewing Field info for {0}", internalFieldID ) );
      // Copies the loaded row's columns into this object's members.
      lda.PopulateVariables ( this );
    }

    /// <summary>
    /// Method to read data from a database
    /// </summary>
    /// <returns></returns>
    private void loadFromDatabaseByGeoServerFid()
    {
      DataAccess lda = new DataAccess();
      string lWhereClause = string.Format("EnterpriseID = {0}",enterpriseID);
      // Matches on the fid and also restricts to the current enterprise.
      lda.LoadDatabaseTable ( "GeoServerFid", geoServerFid, "Field", lWhereClause );

      // With zero rows the members keep whatever the constructor set.
      if (lda.ds.Tables[0].Rows.Count >0)
      {
        lda.CheckSingleRow ( string.Format ( "Viewing Field info for {0}", geoServerFid ) );
        lda.PopulateVariables ( this );
      }
    }
  }
}
