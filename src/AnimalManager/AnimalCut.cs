/*
 * Represents one weighed cut of an animal, kept as a row of the AnimalCut table. Methods read rows
 * through DataAccess filtered by internalAnimalID, so that ID must be set first, by a constructor
 * or SetAnimalID. The weight helpers take the earliest cut of a type and subtract two percent. The
 * add and update methods share writeToDatabase, which builds the SQL with SqlStringBuilder, either
 * on a new DataAccess or on one the caller supplies.
 */
using System;
using System.Data;
using IDManagement;
using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
	/// <summary>
	/// Summary description for AnimalCut.
	/// </summary>
	public class AnimalCut
	{
		private Int64 internalAnimalID;
		private int cutType;
		private double weight;
		private int destination;
		private DateTime doneDateTime;
		private int scaleID;

		public bool DoesExist;

		public double Weight
		{
			get { return weight;}
			set
			{
				weight=value;
			}
		}

		public AnimalCut(Int64 pInternalAnimalID)
		{
			internalAnimalID = pInternalAnimalID;
		}

		/// <summary>
		/// Leaves internalAnimalID at zero, so SetAnimalID must be called before this cut is
		/// written or queried.
		/// </summary>
		public AnimalCut(eAnimalCutType pCutType, double pWeight, int pDestination)
		{
			cutType = (int) pCutType;
			weight = pWeight;
			destination = pDestination;
		}


		public void SetAnimalID(Int64 pInternalAnimalID)
		{
			internalAnimalID = pInternalAnimalID;
		}

		/// <summary>
		/// Adds a CutText column holding each row's CutType as its enum name; a value not defined
		/// in the enum shows as its number.
		/// </summary>
		private void formatForDisplay(ref DataTable dt)
		{
			dt.Columns.Add("CutText", typeof(String));
			for(int i = 0; i < dt.Rows.Count; i++) 
			{
				eAnimalCutType cutType = (eAnimalCutType) dt.Rows[i]["CutType"];
				dt.Rows[i]["CutText"] = cutType.ToString();
			}
		}


		public DataView ShowWeightHistory()
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, "AnimalCut");

			DataTable dt = da.ds.Tables[0];
			formatForDisplay(ref dt);

			DataView dv = new DataView(dt);
			dv.Sort = "DoneDateTime";
			return dv;

		}

		/// <summary>
		/// Returns the weight of the earliest-dated row of this cut type for the animal, or 0.0
		/// when there is none; the Weight column must hold a double for the cast.
		/// </summary>
		public double GetFirstCutWeight(eAnimalCutType pCutType)
		{
			double retVal = 0.0;
			DataAccess da = new DataAccess();
			string filter = string.Format("CutType = {0}", (int)pCutType);
			da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, filter, "AnimalCut");

			DataView dv = new DataView(da.ds.Tables[0]);
			dv.RowFilter = "CutType = " + (int)pCutType;
			if (dv.Count > 0)
			{
				dv.Sort = "DoneDateTime";
				retVal =  (double)dv[0]["Weight"];
			}
			

			return retVal;
		}

		/// <summary>
		/// Example: a whole weight of 250 gives 250 - 5 = 245; with no whole cut the result is 0.
		/// </summary>
		public double GetSheepWeight()
		{
			double saleWeight = GetFirstCutWeight(eAnimalCutType.Whole);
			return saleWeight-(saleWeight*0.02);

		
		}


		/// <summary>
		/// Example: sides of 150 and 140 give outputs of 147 and 137.2 and a total of 284.2. If
		/// either side has no cut, both outputs and the total stay 0.
		/// </summary>
		public double GetCattleWeight(out double pSideOneNet, out double pSideTwoNet)
		{
			double retVal = 0;
			pSideOneNet = 0;
			pSideTwoNet = 0;

			double sideOne=GetFirstCutWeight(eAnimalCutType.SideOne);
			double sideTwo=GetFirstCutWeight(eAnimalCutType.SideTwo);
			if(sideOne > 0 && sideTwo > 0)
			{
				pSideOneNet = sideOne-(sideOne*0.02);
				pSideTwoNet = sideTwo-(sideTwo*0.02);

				retVal = pSideOneNet+pSideTwoNet;
			}
			return retVal;  
		}
	

		/// <summary>
		/// Looks for a stored row matching every given field. Only an exact single match replaces
		/// the passed weight with the stored one and sets DoesExist; zero or several matches leave
		/// both unchanged.
		/// </summary>
		public AnimalCut(Int64 pInternalAnimalID, eAnimalCutType pCutType, 
			double pWeight, int pDestination, DateTime pDoneDateTime, int pScaleID)
		{
			internalAnimalID = pInternalAnimalID;
			cutType = (int) pCutType;
			weight = pWeight;
			destination = pDestination;
			scaleID = pScaleID;
			doneDateTime = pDoneDateTime;

			DataAccess da;
			da = new DataAccess();
			string filter = string.Format(
				"DoneDateTime = '{0}' and CutType = {1} and ScaleID = {2} and Destination = {3}", 
				pDoneDateTime.ToString(SystemConstants.CULTURE), (int)pCutType, pScaleID, destination);
			da.LoadDatabaseTable("InternalAnimalID", internalAnimalID,
				filter, "AnimalCut");
			if(da.ds.Tables[0].Rows.Count == 1)
			{
				weight = double.Parse(da.ds.Tables[0].Rows[0]["Weight"].ToString().Trim());
				DoesExist = true;
			}
			
		}

		/// <summary>
		/// Deletes by animal and time only, inside its own transaction, so the cut type is not
		/// checked.
		/// </summary>
		public void DeleteCut(DateTime pDoneDateTime)
		{
			string filter = string.Format("DoneDateTime = '{0}'", 
				pDoneDateTime.ToString(SystemConstants.CULTURE) );
			DataAccess da = new DataAccess();
			da.StartTransaction();
			da.DeleteSingleRowTransaction(
				"InternalAnimalID", internalAnimalID.ToString(), "AnimalCut", filter);
			da.CommitTransaction();
		}


		public void AddToDatabase()
		{
			DataAccess da = new DataAccess();
			writeToDatabase(true, da, false);
		}


		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(true, pDa, true);
		}


		public void UpdateDatabase()
		{
			DataAccess da = new DataAccess();
			writeToDatabase(false, da, false);
		}


		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(false, pDa, true);
		}

		/// <summary>
		/// pTransaction is passed through to DataAccess, so the Transaction variants run on the
		/// caller's connection.
		/// </summary>
		private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
		
			SqlStringBuilder ssb;

			if(pNewEntry) 
			{   
				ssb = new SqlStringBuilder(eSqlStringType.Insert);
			}
			else 
			{		
				ssb = new SqlStringBuilder(eSqlStringType.Update);
			}
	
			ssb.AddNameValue("InternalAnimalID", internalAnimalID);
			ssb.AddNameValue("CutType", cutType);
			ssb.AddNameValue("Weight", weight);
			ssb.AddNameValue("ScaleID", scaleID);
			ssb.AddNameValue("DoneDateTime", doneDateTime);
			ssb.LastNameValue("Destination", destination);


			// Write to database
			string sql;
			if(pNewEntry) 
			{   
				sql = string.Format(
					"INSERT INTO [AnimalCut] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
				pDa.InsertRow(sql, pTransaction);
			}
			else 
			{		
				// The row is found by animal, cut type and time, so an update cannot change those
				// three fields.
				sql = string.Format(
					"UPDATE [AnimalCut] SET {0} WHERE InternalAnimalID = '{1}' and CutType = '{2}' and DoneDateTime = '{3}'", 
					ssb.SetString, internalAnimalID, cutType, doneDateTime.ToString(SystemConstants.CULTURE));
				pDa.UpdateTable(sql, pTransaction,true);
			}
		}
	}
}
