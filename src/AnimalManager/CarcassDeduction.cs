/*
 * Stores per-animal carcass deduction rows in the CarcassDeduction table, keyed by internal animal
 * ID and deduction type, and lists them with display names from the NICarcassDeductions list.
 * Building an instance with a type and an amount deletes any stored row of that type at once, so a
 * later insert leaves a single row for that type. DefaultDeductions uses that constructor to
 * prepare the default set from the list's Value column.
 */
using System;
using System.Data;
using System.Collections;
using IDManagement;
using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
	/// <summary>
	/// Summary description for CarcassDeduction.
	/// </summary>
	public class CarcassDeduction
	{
		private Int64 internalAnimalID;

		private int deductionType;
		private double amount;


		public CarcassDeduction(Int64 pInternalAnimalID)
		{
			internalAnimalID=pInternalAnimalID;
		}

		public CarcassDeduction(Int64 pInternalAnimalID, int pDeductionType, double pAmount)
		{
			internalAnimalID=pInternalAnimalID;
			deductionType=pDeductionType;
			amount = pAmount;
			
			// If a row for this animal and type exists, it is deleted here and the delete commits
			// at once in its own transaction. This happens even if the new deduction is never
			// added.
			string filter = string.Format("DeductionType = {0}",pDeductionType);
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, filter, 
				"CarcassDeduction");
			if(da.ds.Tables[0].Rows.Count > 0)
			{
				DeleteDeduction(pDeductionType);
			}
		}

		public ArrayList DefaultDeductions(bool pIsOTM, bool pIsNonFQAS)
		{
			ArrayList al = new ArrayList();
			ListManager lm = new ListManager("NICarcassDeductions");
			// A zero animal ID is only logged; the loop still runs.
			if (internalAnimalID==0)
			{
			ErrorLog er= new ErrorLog(new Exception(), "No animal ID set");
			}
			// Covers types 1, 2, 3, 4 and 6, skipping type 5. Each construction deletes any stored
			// row of that type. The cast needs the Value entry to hold a double.
			for (int i = 1; 
				i< 7; 
				i++)
			{
				if (i != 5)
				{
					CarcassDeduction cd = new CarcassDeduction(
						internalAnimalID, 
						i, 
						(double)lm.GetExtendableColumnValue(i, "Value"));
					al.Add(cd);
				}
			}
			return al;
		}

		
		public DataTable ListDeductions()
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, "CarcassDeduction");
			DataTable dt=da.ds.Tables[0];
			formatForDisplay(ref dt);
			return dt;
		}

		private void formatForDisplay(ref DataTable dt)
		{
			ListManager lm = new ListManager("NICarcassDeductions");
			dt.Columns.Add("DeductionText", typeof(String));
			for(int i = 0; i < dt.Rows.Count; i++) 
			{
				// Each type is looked up in the list by its trimmed string form.
				dt.Rows[i]["DeductionText"] = lm.GetName(dt.Rows[i]["DeductionType"].ToString().Trim());
			}
		}


		public void AddToDatabase()
		{
			DataAccess da = new DataAccess();
			writeToDatabase(da, false);
		}


		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(pDa, true);
		}


		public void DeleteDeduction(int pDeductionType)
		{
			// Also records the type on the instance, so a following write uses the deleted type.
			deductionType=pDeductionType;

			string additionalFilter  = string.Format("DeductionType = {0}", 
				pDeductionType);
			DataAccess da = new DataAccess();
			da.StartTransaction();
			da.DeleteSingleRowTransaction(
				"InternalAnimalID", internalAnimalID.ToString(), "CarcassDeduction", additionalFilter);
			da.CommitTransaction();
			
		}


		public void UpdateDatabase()
		{
			DataAccess da = new DataAccess();
			writeToDatabase(da, false);
		}


		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(pDa, true);
		}


		private void writeToDatabase(DataAccess pDa, bool pTransaction)
		{
		
			SqlStringBuilder ssb;

			// Always builds an INSERT, including when called from UpdateDatabase. Replacing a type
			// relies on the constructor or DeleteDeduction removing the old row first.
			ssb = new SqlStringBuilder(eSqlStringType.Insert);
	
			ssb.AddNameValue("InternalAnimalID", internalAnimalID);
			ssb.AddNameValue("DeductionType", deductionType);
			ssb.LastNameValue("Amount", amount);

			// Write to database
			string sql;
			sql = string.Format(
				"INSERT INTO [CarcassDeduction] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
			pDa.InsertRow(sql, pTransaction);
		}

	}
}
