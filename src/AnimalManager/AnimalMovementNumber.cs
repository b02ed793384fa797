/*
 * Stores and reads the rows that link an animal's electronic ID to a movement in the
 * AnimalMovementNumber table, and answers queries about those rows. An instance holds one row's
 * fields. LoadFromDatabase fills them from the row keyed by MovementID and ElectronicID, and the
 * Add, Update and Delete methods write them back through DataAccess, either on their own
 * connection or inside a transaction the caller owns. Updates find the row by ElectronicID and
 * oldMovementID, which the constructors set to the starting movement ID. The static methods list a
 * movement's tags or animal IDs and check whether a tag moved onto an enterprise within the last
 * seven days.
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
	/// Summary description for AnimalMovementNumber.
	/// </summary>
	public class AnimalMovementNumber
	{
		private Int64 electronicID;
		private string visualID;
		private int killNo;
		private Int64 movementID;
		/// <summary>
		/// Written to the InternalAnimalID column by writeToDatabase, whatever value it holds at
		/// that point.
		/// </summary>
		private Int64 internalAnimalID;
		private int type;
		private int breed;
		private int sex;
		private int age;
		/// <summary>
		/// Holds the movement ID the stored row had when this instance was built. The UPDATE in
		/// writeToDatabase matches on it, so after MovementID is set to a new value the row is
		/// still found and then moved to the new movement.
		/// </summary>
		private Int64 oldMovementID;
		private int manualMove;


		/// <summary>
		/// Set by LoadFromDatabase: false when no row matched, true otherwise. It stays false on a
		/// new instance until a load runs.
		/// </summary>
		public bool DoesExist;

		public Int64 ElectronicID
		{
			get { return electronicID;}
			set 
			{ 
				electronicID = value;
			}
		}

		public string VisualID
		{
			get { return visualID;}
			set 
			{ 
				visualID = value;
			}
		}
		
		public int KillNo
		{
			get { return killNo;}
			set 
			{ 
				killNo = value;
			}
		}

		public int Type
		{
			get { return type;}
			set 
			{ 
				type = value;
			}
		}

		public int Age
		{
			get { return age;}
			set 
			{ 
				age = value;
			}
		}


		public Int64 MovementID
		{
			get { return movementID;}
			set 
			{ 
				movementID = value;
			}
		}


		public AnimalMovementNumber(Int64 pMovementID)
		{
			movementID = pMovementID;
		}


		public void AssignInternalAnimalID()
		{
			// Takes the current value of the AnimalID counter as this animal's internal ID.
			IDManager idm = new IDManager("AnimalID");
			internalAnimalID = idm.CurrentID;
		}


		/// <summary>
		/// used for assignment of new animals
		/// </summary>
		public AnimalMovementNumber(Int64 pElectronicID, Int64 pMovementID, string pCat)
		{
			ListManager lm = new ListManager("SheepCategories");
			electronicID = pElectronicID;
			movementID = pMovementID;
			oldMovementID = pMovementID;

			// Category 1 is the fallback: if GetItemID throws, the empty catch keeps type at 1.
			type = 1;
			try
			{
				type = lm.GetItemID(pCat);
			}
			catch
			{}

			// Only this constructor assigns an internal animal ID; the other constructors leave it
			// at 0 unless AssignInternalAnimalID is called.
			AssignInternalAnimalID();
		}

		public AnimalMovementNumber(Int64 pElectronicID, Int64 pMovementID, int pCat)
		{
			electronicID = pElectronicID;
			movementID = pMovementID;
			oldMovementID = pMovementID;
			type = pCat;
		}

		public AnimalMovementNumber(Int64 pElectronicID, Int64 pMovementID)
		{
			electronicID = pElectronicID;
			movementID = pMovementID;
			oldMovementID = pMovementID;
		}

		//	if it returns true the shipment is 
		//  'AlreadyOn' the recipient farm within the last week
		
		public static bool AlreadyOn(Int64 pElectronicID, Int64 pEnterpriseID)
		{

			DataAccess da = new DataAccess();
			// The filter is written to follow the join's ElectronicID condition, hence the leading
			// AND. The cutoff is seven days before now, formatted with SystemConstants.CULTURE, so
			// a move three days ago counts and one eight days ago does not.
			string filter = "AND A.EnterpriseID = '{0}' and A.MoveDate > '{1}'";
			filter = string.Format(
				filter,
				pEnterpriseID,
					DateTime.Now.AddDays(-7).ToString(SystemConstants.CULTURE)
				);
			da.LoadJoinDatabaseTable(
				"MovementID",
				"ElectronicID",
				pElectronicID,
				"SheepMovement",
				"AnimalMovementNumber",
				filter);
			
			// Any matching row means the tag is already on; the row contents are not inspected.
			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}

			return true;

		}

		public static bool AlreadyOnWhich(Int64 pElectronicID, Int64 pEnterpriseID, out string pWhich)
		{

			// Set to empty first so the out value is defined on the false path; the query is the
			// same as in AlreadyOn.
			pWhich="";

			DataAccess da = new DataAccess();
			string filter = "AND A.EnterpriseID = '{0}' and A.MoveDate > '{1}'";
			filter = string.Format(
				filter,
				pEnterpriseID,
				DateTime.Now.AddDays(-7).ToString(SystemConstants.CULTURE)
				);
			
			da.LoadJoinDatabaseTable(
				"MovementID",
				"ElectronicID",
				pElectronicID,
				"SheepMovement",
				"AnimalMovementNumber",
				filter);
			
			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}

			// Only the first returned row is described, as LotNo on short date flock
			// MinistryHerdNumber docNo MoveDocumentNumber. With several matches, which one appears
			// depends on the order in which the query returns the rows. The cast needs MoveDate to
			// hold a DateTime.
			pWhich = da.ds.Tables[0].Rows[0]["LotNo"].ToString() +
				" on "+
				((DateTime)da.ds.Tables[0].Rows[0]["MoveDate"]).ToShortDateString() +
				" flock " + da.ds.Tables[0].Rows[0]["MinistryHerdNumber"].ToString() + 
				" docNo " + da.ds.Tables[0].Rows[0]["MoveDocumentNumber"].ToString() ;

			return true;

		}



		public void SetOptionalValues(string pVisualID, int pKillNo)
		{
			visualID = pVisualID;
			killNo = pKillNo;
		}
		

		/// <summary>
		/// The plain Add, Update and Delete methods use a fresh DataAccess and pass false for the
		/// transaction flag. The Transaction variants use the caller's pDa and pass true, which
		/// leaves the start and commit of the transaction to the caller.
		/// </summary>
		public void AddToDatabase()
		{
			DataAccess da = new DataAccess();
			writeToDatabase(true, da, false);
		}


		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(true, pDa, true);
		}


		public void DeleteFromDatabaseTransaction(DataAccess pDa)
		{
			// Removes the row for this movement and electronic ID within the caller's transaction.
			string additionalFilter  = string.Format("ElectronicID = '{0}'", 
				electronicID);

			pDa.DeleteSingleRowTransaction(
				"MovementID", 
				movementID.ToString(),
				"AnimalMovementNumber",
				additionalFilter );
		}


		public void DeleteFromDatabase()
		{
			DataAccess da = new DataAccess();
			string additionalFilter  = string.Format("ElectronicID = '{0}'", 
				electronicID);

			// Wraps the clear in its own transaction, which is started and committed here.
			da.StartTransaction();
			da.ClearDatabaseTableTransaction("MovementID", movementID, "AnimalMovementNumber" , additionalFilter);
			da.CommitTransaction();
		}

		private void formatForDisplay(ref DataTable dt)
		{
			// Adds the AgeStr and DisplayText columns, so it must run only once on each freshly
			// loaded table. A second call would hit the duplicate column names.
			dt.Columns.Add("DisplayText", typeof(String));

			dt.Columns.Add("AgeStr", typeof(String));
			for(int i = 0; i < dt.Rows.Count; i++) 
			{
				// A null Age reads as an empty string and is skipped. Only age values 9 and 13 get
				// a label; any other age leaves AgeStr null.
				if(dt.Rows[i]["Age"].ToString().Trim() != "") 
				{
					int age = (int) dt.Rows[i]["Age"];

					if(age == 9) 
					{
						dt.Rows[i]["AgeStr"] = "<12 mths X-Mixed";
					}
					if(age == 13) 
					{
						dt.Rows[i]["AgeStr"] = ">12 mths X-Mixed";
					}
				}
				// DisplayText is the converted EID, a space, then AgeStr, and a null AgeStr adds
				// nothing. For age 9 the text ends with the <12 label; for unlabelled ages it ends
				// with the space.
				dt.Rows[i]["DisplayText"] = Animal.ConvertEidNoVis(
					(Int64)dt.Rows[i]["ElectronicID"]) + " " + dt.Rows[i]["AgeStr"];
			}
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


		public static ArrayList ListTags(Int64 pMovementID)
		{
			// Returns each ElectronicID on the movement as a trimmed string, in table order. The
			// list is empty when the movement has no rows.
			ArrayList retAl = new ArrayList();

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("MovementID", pMovementID, 
				"AnimalMovementNumber");

			for(int i = 0; i < da.ds.Tables[0].Rows.Count; i ++)
			{
				retAl.Add(da.ds.Tables[0].Rows[i]["ElectronicID"].ToString().Trim() );
			}

			return retAl;
		}


		public static ArrayList ListAnimalIDs(Int64 pMovementID)
		{
			// Same as ListTags, but collects InternalAnimalID.
			ArrayList retAl = new ArrayList();

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("MovementID", pMovementID, 
				"AnimalMovementNumber");

			for(int i = 0; i < da.ds.Tables[0].Rows.Count; i ++)
			{
				retAl.Add(da.ds.Tables[0].Rows[i]["InternalAnimalID"].ToString().Trim() );
			}

			return retAl;
		}


		public DataTable ListAll()
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("MovementID", movementID,
				"AnimalMovementNumber");
			
			DataTable dt = da.ds.Tables[0];
			formatForDisplay(ref dt);
			return dt;
		}

		public DataTable ListAllForPres(Int64 pEnterpriseID)
		{
			// Joins this movement and those that SheepMovement associates with it for the
			// enterprise into one OR filter. With movement 10 and associated 11 and 12 the filter
			// is MovementID = 10 OR MovementID = 11 OR MovementID = 12.
			string filter = string.Format("MovementID = {0}", movementID);
			DataAccess da = new DataAccess();
			SheepMovement sm = new SheepMovement();
			DataTable dtAssociated = sm.ShowAssociatedPresMoveDetails(movementID, pEnterpriseID);
			for (int i=0;i< dtAssociated.Rows.Count; i++) 
			{
				filter += string.Format(" OR MovementID = {0}", dtAssociated.Rows[i]["MovementID"]);
			}
			da.LoadWhereDatabaseTable(filter, "AnimalMovementNumber");
			DataTable dtList = da.ds.Tables[0];
			formatForDisplay(ref dtList);
			return dtList;
		}

		public DataTable ListAllForOut(Int64 pEnterpriseID)
		{
			// The OR chain is opened here and closed after the loop, so it stays grouped under the
			// join's enterprise condition. Movement 10 with associated 11 gives AND (A.MovementID
			// = 10 OR A.MovementID = 11).
			string  filter = string.Format("AND (A.MovementID = {0}",movementID);
			DataAccess da = new DataAccess();
			SheepMovement sm = new SheepMovement();
			DataTable dtAssociated = sm.ShowAssociatedMoveDetails(movementID, pEnterpriseID);
			for (int i=0;i< dtAssociated.Rows.Count; i++) 
			{
				filter += string.Format(" OR A.MovementID = {0}", dtAssociated.Rows[i]["MovementID"]);
			}
			filter += ")";
			
			da.LoadJoinDatabaseTable(
				"MovementID",
				"A.EnterpriseID",
				pEnterpriseID,
				"SheepMovement",
				"AnimalMovementNumber",
				filter);
			
			DataTable dtList = da.ds.Tables[0];
			formatForDisplay(ref dtList);
			return dtList;
		}

		public void LoadFromDatabase()
		{
			// A zero ID is only logged through ErrorLog; the load still runs with the zero value.
			if(movementID == 0 || electronicID == 0) 
			{
				Exception e = new Exception();
				string exceptionString = string.Format(
					"NoID set for loadFromDatabase");
				ErrorLog el = new ErrorLog(e, exceptionString);
			}

			string filter = string.Format("MovementID = '{0}'", 
				movementID);
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("ElectronicID", electronicID, 
				filter, "AnimalMovementNumber");

			// Built before the count is known and passed to CheckSingleRow, with the EID, the
			// movement and the row count in the text.
			string exceptionText = string.Format(
				"Problem with unique events with single EID {0} MoveID {1} Number of rows {2}", 
				electronicID, movementID, da.ds.Tables[0].Rows.Count);

			// When no row is found, DoesExist is false and the fields keep their current values.
			if(da.ds.Tables[0].Rows.Count == 0) 
			{
				DoesExist = false;
				return;
			}
			DoesExist = true;

			da.CheckSingleRow(exceptionText);
			da.PopulateVariables(this);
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
	
			// The column list is built once for both INSERT and UPDATE, and MovementID goes
			// through LastNameValue as the final pair.
			ssb.AddNameValue("ElectronicID", electronicID);
			ssb.AddNameValue("InternalAnimalID", internalAnimalID);
			ssb.AddNameValue("VisualID", visualID);
			ssb.AddNameValue("KillNo", killNo);
			ssb.AddNameValue("Type", type);

			ssb.AddNameValue("Breed", breed);
			ssb.AddNameValue("Sex", sex);
			ssb.AddNameValue("Age", age);

			ssb.LastNameValue("MovementID", movementID);


			// Write to database
			string sql;
			if(pNewEntry) 
			{   
				sql = string.Format(
					"INSERT INTO [AnimalMovementNumber] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
				pDa.InsertRow(sql, pTransaction);
			}
			else 
			{		
				// The UPDATE finds the row by electronicID and oldMovementID rather than
				// movementID. A changed MovementID is written in the SET list while the old key
				// still locates the row.
				sql = string.Format(
					"UPDATE [AnimalMovementNumber] SET {0} WHERE ElectronicID = '{1}' and MovementID = '{2}'", 
					ssb.SetString, electronicID, oldMovementID);
				pDa.UpdateTable(sql, pTransaction,true);
			}
		}
	}
}
