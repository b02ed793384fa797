/*
 * Records draft requests for an animal in the DraftingList table: a requested timestamp, the start
 * and end of the draft window, a direction and a draft type. SetValues fills the request and the
 * Add and Update methods write it. ClearForHerd removes every request of one type for all animals
 * in a herd inside a single transaction.
 */
using System;
using System.Collections;
using DatabaseInteraction;

namespace AnimalManager
{
	/// <summary>
	/// Summary description for DraftingList.
	/// </summary>
	public class DraftingList
	{
		private Int64 internalAnimalID;

		private DateTime requestedDate;

		// criteria for animal to be treated
		private DateTime startDraft;
		private DateTime endDraft;
		private int direction;
		private int draftType;

		public int DraftType
		{
			get{return draftType;}
			set
			{
				draftType=value;
			}
		}

		public DraftingList()
		{
		}


		public DraftingList(Int64 pInternalAnimalID)
		{
			internalAnimalID=pInternalAnimalID;
		}


		public void SetValues(DateTime pStartDraft, DateTime pEndDraft, eDraftType pType)
		{
			// The requested timestamp is part of the UPDATE key together with the animal ID. An
			// update only matches the stored row if it carries the same timestamp, and calling
			// SetValues again produces a new one.
			requestedDate = DateTime.Now;
			startDraft = pStartDraft;
			endDraft = pEndDraft;
			draftType = (int) pType;
		}


		public void ClearForHerd(Int64 pInternalHerdID, eDraftType pType)
		{
			ArrayList al = new ArrayList();

			string filter  = "AND DraftType = " + (int) pType;
			DataAccess da = new DataAccess();
			// The join with Animal on InternalAnimalID selects the rows of animals in the herd,
			// and the filter keeps only the requested draft type.
			da.LoadJoinDatabaseTable("InternalAnimalID", "InternalHerdID",
				pInternalHerdID, "Animal", "DraftingList", filter);
			for(int i = 0; i < da.ds.Tables[0].Rows.Count; i++)
			{
				DraftingList dl = new DraftingList( 
					(Int64) da.ds.Tables[0].Rows[i]["InternalAnimalID"]);
				dl.DraftType = (int) pType;
				al.Add(dl);
			} 

			// Reading and deleting use separate DataAccess objects. All deletes share da2's
			// transaction and commit together. With no matching rows, an empty transaction is
			// started and committed.
			DataAccess da2 = new DataAccess();
			da2.StartTransaction();
			for(int i = 0; i < al.Count; i++)
			{
				((DraftingList) al[i]).DeleteFromDatabaseTransaction(da2);
			}
			da2.CommitTransaction();

		}


		public void DeleteFromDatabaseTransaction(DataAccess pDa)
		{
			// Removes every row for this animal with this draft type, whatever its requested date.
			string s  = "DraftType = " + draftType;
			pDa.ClearDatabaseTableTransaction("InternalAnimalID", internalAnimalID, "DraftingList", s);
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
			ssb.AddNameValue("RequestedDate", requestedDate);
			ssb.AddNameValue("StartDraft", startDraft);
			ssb.AddNameValue("EndDraft", endDraft);
			ssb.AddNameValue("Direction", direction);
			ssb.LastNameValue("DraftType", draftType);

			// Write to database
			string sql;
			if(pNewEntry) 
			{   
				sql = string.Format(
					"INSERT INTO [DraftingList] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
				pDa.InsertRow(sql, pTransaction);
			}
			else 
			{		
				sql = string.Format(
					"UPDATE [DraftingList] SET {0} WHERE InternalAnimalID = {1} and RequestedDate = '{2}'", 
					ssb.SetString, internalAnimalID, requestedDate);
				pDa.UpdateTable(sql, pTransaction,true);
			}
		}

	}
}
