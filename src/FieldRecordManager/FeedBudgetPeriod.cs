/*
 * Holds one numbered period of a named feed budget and writes it as a single FeedBudgetPeriod row.
 * The constructor looks for a stored row with the same enterprise, budget name and number and sets
 * DoesExist. SetDefaultValues or SetValues then fill the figures, and one of the four add or
 * update methods hands them to writeToDatabase, either on its own DataAccess or inside a caller's
 * transaction.
 */
using System;
using DatabaseInteraction;

using Utilities;

namespace FieldRecordManager
{
	/// <summary>
	/// Summary description for FeedBudgetPeriod.
	/// </summary>
	public class FeedBudgetPeriod
	{
		#region FeedBudgetPeriod constructor and Vars
		long enterpriseID;
		string budgetName;
		DateTime periodStart;
		DateTime periodEnd;
		double area;
		int numMilkingCows;
		int periodNo;
		double totalMilkDMIntake;
		double concMilkDMIntake;
		double silageMilkDMIntake;
		int numDryCows;
		double totalDryDMIntake;
		double concDryDMIntake;
		double silageDryDMIntake;
		double grassGrowthRate;
		double predictedPastureCover;
		double updatedPastureCover;
		double actualPastureCover;
		/// <summary>
		/// Set by the constructor when a row with this budget name and period number already
		/// exists; the stored row's values are not loaded into the fields.
		/// </summary>
		public bool DoesExist;

		const int DEF_MILK_DM=0;
		const int DEF_MILK_CONC_DM=0;
		const int DEF_MILK_SIL_DM=0;
		const int DEF_MILK_GRASS_DM=0;
		const int DEF_DRY_DM=0;
		const int DEF_DRY_CONC_DM=0;
		const int DEF_DRY_SIL_DM=0;
		const int DEF_DRY_GRASS_DM=0;
		public FeedBudgetPeriod(long pEnterpriseID, DateTime pPeriodStart, DateTime pPeriodEnd, string pBudgetName, int pPeriodNo)
		{
			enterpriseID=pEnterpriseID;
			periodStart=pPeriodStart;
			periodEnd=pPeriodEnd;
			budgetName=pBudgetName;
			periodNo=pPeriodNo;
			DataAccess da=new DataAccess();
			// Budget name, with quotes doubled, and period number identify a period within the
			// enterprise; the update in writeToDatabase selects its row by the same three keys.
			string filter=string.Format("BudgetName = '{0}' and PeriodNo = '{1}'", (pBudgetName ?? "").Replace("'", "''"), periodNo);
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, filter, "FeedBudgetPeriod");
			if (da.ds.Tables[0].Rows.Count>0)
			{
				// A match is passed to CheckSingleRow with a message naming the enterprise and
				// budget.
				da.CheckSingleRow(string.Format("Viewing FeedBudget info for {0} {1}", enterpriseID, budgetName));
				DoesExist=true;
			}
		}
		/// <summary>
		/// Sets area and herd counts and zeroes the six intake figures; growth rate and pasture
		/// covers keep what they held, zero on a new object.
		/// </summary>
		public void SetDefaultValues(double pArea, int pNumMilkingCows, int pNumDryCows)
		{
			area=pArea;
			numMilkingCows=pNumMilkingCows;
			numDryCows=pNumDryCows;
			totalMilkDMIntake=0;
			concMilkDMIntake=0;
			silageMilkDMIntake=0;
			totalDryDMIntake=0;
			concDryDMIntake=0;
			silageDryDMIntake=0;
		}
		
		public void SetValues(double pArea, int pNumMilkingCows, double pTotalMilkDMIntake, 
			double pConcMilkDMIntake, double pSilageMilkDMIntake, int pNumDryCows, 
			double pTotalDryDMIntake, double pConcDryDMIntake, double pSilageDryDMIntake, 
			double pGrassGrowthRate, double pPredictedPastureCover,  double pActualPastureCover, 
			double pUpdatedPastureCover)
		{
			area=pArea;
			numMilkingCows=pNumMilkingCows;
			totalMilkDMIntake=pTotalMilkDMIntake;
			concMilkDMIntake=pConcMilkDMIntake;
			silageMilkDMIntake=pSilageMilkDMIntake;
			numDryCows=pNumDryCows;
			totalDryDMIntake=pTotalDryDMIntake;
			concDryDMIntake=pConcDryDMIntake;
			silageDryDMIntake=pSilageDryDMIntake;
			grassGrowthRate=pGrassGrowthRate;
			predictedPastureCover=pPredictedPastureCover;
			actualPastureCover=pActualPastureCover;
			updatedPastureCover=pUpdatedPastureCover;
		}
		#endregion
		#region Database
			
		/// <summary>
		/// Uses the caller's DataAccess with the transaction flag set, so the insert joins a
		/// transaction the caller started, as FeedBudget.CreateNew does.
		/// </summary>
		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(true, pDa, true);
		}
		
		public void AddToDatabase()
		{
			DataAccess da=new DataAccess();
			writeToDatabase(true, da, false);
		}
		
		public void UpdateDatabase()
		{
			DataAccess da=new DataAccess();
			writeToDatabase(false, da, false);
		}
		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(false, pDa, true);
		}
		
		/// <summary>
		/// pNewEntry picks INSERT or UPDATE and pTransaction is passed on to DataAccess; both
		/// statements are built from the same column list.
		/// </summary>
		private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
			SqlStringBuilder  sb;
			if (pNewEntry)
			{
				 sb=new SqlStringBuilder(eSqlStringType.Insert);
			}
			else
			{
				sb=new SqlStringBuilder(eSqlStringType.Update);
			}
			sb.AddNameValue("EnterpriseID", enterpriseID);
			sb.AddNameValue("PeriodStart", periodStart);
			sb.AddNameValue("PeriodEnd", periodEnd);
			sb.AddNameValue("BudgetName", budgetName);
			sb.AddNameValue("PeriodNo", periodNo);
			sb.AddNameValue("Area", area);
			sb.AddNameValue("NumMilkingCows", numMilkingCows);
			sb.AddNameValue("TotalMilkDMIntake", totalMilkDMIntake);
			sb.AddNameValue("ConcMilkDMIntake", concMilkDMIntake);
			sb.AddNameValue("SilageMilkDMIntake", silageMilkDMIntake);
			sb.AddNameValue("NumDryCows", numDryCows);
			sb.AddNameValue("TotalDryDMIntake", totalDryDMIntake);
			sb.AddNameValue("ConcDryDMIntake", concDryDMIntake);
			sb.AddNameValue("SilageDryDMIntake", silageDryDMIntake);
			sb.AddNameValue("GrassGrowthRate", grassGrowthRate);
			sb.AddNameValue("PredictedPastureCover", predictedPastureCover);
			sb.AddNameValue("UpdatedPastureCover", updatedPastureCover);
			// The final column goes through LastNameValue rather than AddNameValue.
			sb.LastNameValue("ActualPastureCover", actualPastureCover);
			
			
			if (pNewEntry)
			{
				string sql=String.Format("INSERT INTO [FeedBudgetPeriod] ({0}) VALUES ({1})",
					sb.Columns, sb.Values);
				pDa.InsertRow(sql, pTransaction);
			}
			else
			{
				// The key values come from the constructor and also appear, unchanged, in the SET
				// list; the budget name has its quotes doubled here as in the constructor's
				// filter.
				string sql=string.Format("UPDATE [FeedBudgetPeriod] SET {0} WHERE EnterpriseID = '{1}' and PeriodNo = '{2}' and BudgetName='{3}'", sb.SetString, enterpriseID, periodNo, (budgetName ?? "").Replace("'", "''"));						
				pDa.UpdateTable(sql, pTransaction, true);
			}
		}
		#endregion
	}
}
