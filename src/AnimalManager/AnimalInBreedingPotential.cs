/*
 * Stores, for one animal identified by internalAnimalID, rows in the AnimalInBreedingPotential
 * table that pair a sire stock ID with an ic value and a check time. The constructor can first
 * delete that animal's existing rows in its own transaction. LoadICChances reads the rows back as
 * a comma-separated list of sire IDs. AddValues should run before AddToDatabase or
 * AddToDatabaseTransaction, since the insert writes the fields it sets.
 */
using System;
using DatabaseInteraction;

namespace AnimalManager
{
  public class AnimalInBreedingPotential
  {
    private long internalAnimalID;
    private long sireStockID;
    private double ic;
    private DateTime dateOfCheck;

    public AnimalInBreedingPotential(long pInternalAnimalID, bool pClearExisting)
    {
      internalAnimalID = pInternalAnimalID;
      // The delete is committed in its own transaction, separate from any later inserts.
      if (pClearExisting)
      {
        DataAccess da = new DataAccess();
        da.StartTransaction();
        clearExistingTransaction(da);
        da.CommitTransaction();
      }
    }

    public string LoadICChances()
    {
      string sireIDs = "";

      DataAccess da = new DataAccess();
      da.LoadDatabaseTable("InternalAnimalID", internalAnimalID,
                           "AnimalInBreedingPotential");

      // IDs are trimmed and joined with no trailing comma, so rows 12 and 40 give "12,40" and no
      // rows give an empty string.
      for (int i = 0; i < da.ds.Tables[0].Rows.Count; i++)
      {
        sireIDs += da.ds.Tables[0].Rows[i]["SireStockID"].ToString().Trim();
        if (i < da.ds.Tables[0].Rows.Count - 1)
        {
          sireIDs += ",";
        }
      }

      return sireIDs;
    }

    private void clearExistingTransaction(DataAccess pDa)
    {
      pDa.ClearDatabaseTableTransaction("InternalAnimalID", internalAnimalID,
        "AnimalInBreedingPotential");
    }

    public void AddValues(long pSireStockID, double pIc)
    {
      ic = pIc;
      sireStockID = pSireStockID;
      // The check time is taken when the values are added, not when the row is written.
      dateOfCheck = System.DateTime.Now;
    }

    public void AddToDatabase()
    {
      DataAccess da = new DataAccess();
      da.StartTransaction();
      writeToDatabase(da, true);
      da.CommitTransaction();
    }

    /// <summary>
    /// The caller owns this transaction and must start and commit it.
    /// </summary>
    public void AddToDatabaseTransaction(DataAccess pDa)
    {
      writeToDatabase(pDa, true);
    }

    protected void writeToDatabase(DataAccess pDa, bool pTransaction)
    {
      SqlStringBuilder sb;

      sb = new SqlStringBuilder(eSqlStringType.Insert);

      sb.AddNameValue("SireStockID", sireStockID);
      sb.AddNameValue("DateOfCheck", dateOfCheck);
      sb.AddNameValue("InternalAnimalID", internalAnimalID);
      sb.LastNameValue("Ic", ic);

      string insertString =
        String.Format("INSERT INTO [AnimalInBreedingPotential] ({0}) VALUES ({1})",
        sb.Columns, sb.Values);

      pDa.InsertRow(insertString, pTransaction);

    }
  }
}
