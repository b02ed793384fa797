using System;
using System.Linq;
using System.Data;
using DatabaseInteraction;
using Utilities;

namespace FieldRecordManager
{
  /// <summary>
  /// class to handle stock numbers saved with pasture inspections
  /// </summary>
  public class PastureStockNumbers
  {

    /* Fields */

    // base fields
    private long enterpriseID;
    private DateTime inspectionDate;
    private int milkers;
    private int dryCows;
    private int heifers;
    private int yearlings;
    private int calves;
    private int milkersConsumption;
    private int dryCowsConsumption;
    private int heifersConsumption;
    private int yearlingsConsumption;
    private int calvesConsumption;
    // Default values
    private const int DEF_MILK_CON = 16;
    private const int DEF_DRY_CON = 10;
    private const int DEF_HEIFER_CON = 6;
    private const int DEF_YEARLING_CON = 4;
    private const int DEF_CALF_CON = 2;

    // flags
    public bool DoesExist = false;

    public PastureStockNumbers(long pEnterpriseID, DateTime pInspectionDate)
    {
      // set key fields
      enterpriseID = pEnterpriseID;
      inspectionDate = pInspectionDate;
    }

    /// <summary>
    /// Method to load the stock numbers saved for the inspection date
    /// </summary>
    /// <returns>datatable of herd stock numbers</returns>
    public System.Data.DataTable LoadIfExists()
    {
      // check for a record and load values

      string lWhereClause = string.Format("InspectionDate = \'{0}\'", inspectionDate.ToString(SystemConstants.CULTURE));

      DataAccess lda = new DataAccess();
      lda.LoadDatabaseTable ( "EnterpriseID", enterpriseID, lWhereClause, "PastureStockNumbers" );
      if (lda.ds.Tables[0].Rows.Count > 0)
      {
        lda.CheckSingleRow("Wrong no of herd pasture stock " + enterpriseID);
        DoesExist = true;
      }
      return lda.ds.Tables[0];
    }

    /// <summary>
    /// Method to set the internal fields with the passed values
    /// </summary>
    public void SetValues(int pMilkers, int pDryCows, int pHeifers, int pYearlings, int pCalves,
        int pMilkersConsumption, int pDryCowsConsumption, int pHeifersConsumption, int pYearlingsConsumption,
        int pCalvesConsumption)
    {
      // load valus into this class
      milkers = pMilkers;
      dryCows = pDryCows;
      heifers = pHeifers;
      yearlings = pYearlings;
      calves = pCalves;
      milkersConsumption = pMilkersConsumption;
      dryCowsConsumption = pDryCowsConsumption;
      heifersConsumption = pHeifersConsumption;
      yearlingsConsumption = pYearlingsConsumption;
      calvesConsumption = pCalvesConsumption;

    }

    /// <summary>
    /// Method to set the herd stock number to default values and set ready for database
    /// </summary>
    public void SetDefaultValues()
    {
      // get the stock numbers from the live stock herd list
      FeedBudget lfb = new FeedBudget(enterpriseID);
      lfb.LoadBreedingStockData();
      lfb.GetNumCows ( inspectionDate, out milkers, out dryCows, out heifers, out calves, out yearlings );

      // set consumption to defaults
      milkersConsumption = DEF_MILK_CON;
      dryCowsConsumption = DEF_DRY_CON;
      heifersConsumption = DEF_HEIFER_CON;
      yearlingsConsumption = DEF_YEARLING_CON;
      calvesConsumption = DEF_CALF_CON;

      // write to database
      AddToDatabase();
    }

    /* Database methods */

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

      sb.AddNameValue("EnterpriseID", enterpriseID);
      sb.AddNameValue("InspectionDate", inspectionDate);
      sb.AddNameValue("Milkers", milkers);
      sb.AddNameValue("DryCows",dryCows);
      sb.AddNameValue("Heifers", heifers);
      sb.AddNameValue("Yearlings",yearlings);
      sb.AddNameValue("Calves", calves);
      sb.AddNameValue("MilkersConsumption", milkersConsumption);
      sb.AddNameValue("DryCowsConsumption", dryCowsConsumption);
      sb.AddNameValue("HeifersConsumption", heifersConsumption);
      sb.AddNameValue("YearlingsConsumption", yearlingsConsumption);
      sb.LastNameValue("CalvesConsumption", calvesConsumption);

      if (pNewEntry)
      {
        string lsql = string.Format("INSERT INTO [PastureStockNumbers] ({0}) VALUES ({1})", sb.Columns, sb.Values);
        pDa.InsertRow(lsql, pTransaction);
      }
      else
      {
        string lsql = string.Format("UPDATE [PastureStockNumbers] SET {0} WHERE (EnterpriseID = \'{1}\' and InspectionDate = \'{2}\')", sb.SetString, enterpriseID, inspectionDate.ToString(SystemConstants.CULTURE));
        pDa.UpdateTable(lsql, pTransaction, true);
      }
    }
  }
}
