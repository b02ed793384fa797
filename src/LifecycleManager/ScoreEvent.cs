/*
 * Holds one scoring event for an animal and moves it between memory and the ScoreEvent table,
 * which is joined on LifecycleEventID to the LifeCycleRecord row kept by the base class. New
 * events come from the two data constructors, which take fresh IDs from IDManager. Stored ones are
 * loaded by ID or by animal, date and type. Saves and deletes touch both tables through one
 * DataAccess transaction. The list methods query joined Animal, LifeCycleRecord and ScoreEvent
 * rows and add display columns.
 */
using System;
using System.Data;

using IDManagement;
using DatabaseInteraction;
using Utilities;
using AnimalManager;

namespace LifecycleManager
{
	/// <summary>
	/// Summary description for ScoreEvent.
	/// </summary>
	public class ScoreEvent : LifecycleRecord
	{
		private long	scoreEventID;
		private int		eventType;
		private double	scoreValue;

		/// <summary>
		/// Only loadFromDatabaseByAnimal sets this, to true when a matching row was found, so
		/// callers of that constructor read it to tell whether anything loaded.
		/// </summary>
		public	bool	Exists;

		/// <summary>
		/// Passed to the footrot stored procedure as the event type to select.
		/// </summary>
		private const int	FOOTROT_ID				= 3;

		public long ScoreEventID
		{
			get { return scoreEventID; }
			set { scoreEventID = value; }
		}

		public int EventType
		{
			get { return eventType; }
			set { eventType = value; }
		}

		public double ScoreValue
		{
			get { return scoreValue; }
			set { scoreValue = value; }
		}

		public long? InternalFieldID { get; set; }

		public int NoofSheep { get; set; }

		public bool FootOvergrown { get; set; }

		public int LesionID { get; set; }

		public int LamenessinDays { get; set; }

		public System.Drawing.Image Images { get; set; }

		public string Latitude { get; set; }

		public string Longtitude { get; set; }

		public ScoreEvent()
		{

		}

		/// <summary>
		/// double.Parse throws on text that is not a number under the current culture. The due date
		/// and done date are both set to pDoneDate, and the event is stored as already done.
		/// </summary>
		public ScoreEvent	(	eScoreType		pEventType,
								string			pValue, 
								DateTime		pDoneDate,
								string			pDoneBy, 
								string			pNotes,
								long			pInternalAnimalID)
		{
			eventType			= (int)pEventType;
			scoreValue			= double.Parse(pValue);

			IDManager	idManager	= new IDManager("ScoreEventID");
			scoreEventID			= idManager.CurrentID;
			eventID					= scoreEventID;

			internalAnimalID		= pInternalAnimalID;

			dueDate					= pDoneDate;

			idManager				= new IDManager("LifecycleEventID");
			lifecycleEventID		= idManager.CurrentID;
			doneBy					= pDoneBy;
			doneDate				= pDoneDate;
			notes					= pNotes;
			state					= (int)eLifecycleState.eDone;
			type					= (int)eLifecycleType.eEvent;
		}

		/// <summary>
		/// Unlike the other data constructor, this one leaves doneBy, notes and dueDate unset.
		/// Convert.ToDateTime reads pDonedate with the current culture and gives DateTime.MinValue
		/// for null. The severity becomes the score value.
		/// </summary>
		public ScoreEvent	(	eScoreType		pEventType,
								int				pLamenessinDays, 
								string			pDonedate,
								long?			pInternalFieldID, 
								int				pNoofSheep,
								bool			pFootOvergrown,
								float			pSeverity,
								int				pLesionID,
								System.Drawing.Image			pImages,
								long			pInternalAnimalID,
								string			sLatitude = null,
								string			sLongtitude = null)
		{
			eventType				= (int)pEventType;
			scoreValue				= (double)pSeverity;

			IDManager	idManager	= new IDManager("ScoreEventID");
			scoreEventID			= idManager.CurrentID;
			eventID					= scoreEventID;

			idManager				= new IDManager("LifecycleEventID");
			lifecycleEventID		= idManager.CurrentID;

			LamenessinDays			= pLamenessinDays;
			doneDate				= Convert.ToDateTime(pDonedate);
			
			InternalFieldID			= pInternalFieldID;
			NoofSheep				= pNoofSheep;
			state					= (int)eLifecycleState.eDone;
			type					= (int)eLifecycleType.eEvent;

			FootOvergrown			= pFootOvergrown;
			LesionID				= pLesionID;
			Images					= pImages;
			internalAnimalID		= pInternalAnimalID;
			Longtitude				= sLongtitude;
			Latitude				= sLatitude;
		}

		/// <summary>
		/// Loads an existing event at once, so the ID must already be in the database.
		/// </summary>
		public ScoreEvent(long pScoreEventID)
		{
			scoreEventID = pScoreEventID;
			loadFromDatabase();
		}

		/// <summary>
		/// Looks up the single event of this type on this exact date. Check Exists afterwards,
		/// because no row leaves the object mostly empty.
		/// </summary>
		public ScoreEvent(long pAnimalID, DateTime pDate, eScoreType pType)
		{
			internalAnimalID	= pAnimalID;
			doneDate			= pDate;
			eventType			= (int)pType;
			loadFromDatabaseByAnimal();
		}

		public DataTable ListFootrotRecords(DateTime pFromDate, DateTime pToDate, long pHerdID)
		{
			DataAccess	da	= new DataAccess();
			DataTable	dt	= da.LoadFootrotStoredProcedures(pFromDate, pToDate, FOOTROT_ID, pHerdID, "GetFootrotRecords");

			formatForSheepDisplay(ref dt);

			return dt;
		}

		/// <summary>
		/// Adds a readable category name beside each SheepCategory code. Columns.Add throws if
		/// SheepCategoryName already exists, so this must run once per table.
		/// </summary>
		private void formatForSheepDisplay(ref DataTable pDt)
		{
			ListManager	sheepNames = new ListManager("SheepCategories");

			pDt.Columns.Add("SheepCategoryName", typeof(string));

			for(int i = 0; i < pDt.Rows.Count; i++)
			{
				pDt.Rows[i]["SheepCategoryName"]	= sheepNames.GetName(pDt.Rows[i]["SheepCategory"].ToString());
			}
		}

		/// <summary>
		/// The commit is reached only if the delete does not throw.
		/// </summary>
		public void Delete()
		{
			DataAccess	da		= new DataAccess();
			
			da.StartTransaction();
			DeleteFromDatabaseTransaction(da);
			da.CommitTransaction();
		}

		/// <summary>
		/// Clears the ScoreEvent row keyed by scoreEventID first, then the base class's lifecycle
		/// row, both inside the caller's transaction.
		/// </summary>
		public void DeleteFromDatabaseTransaction(DataAccess pDa)
		{
			pDa.ClearDatabaseTableTransaction("ScoreEventID", scoreEventID, "ScoreEvent");
			deleteFromDatabaseTransaction(pDa);
		}
		/// <summary>
		/// The base record is written before the ScoreEvent row that refers to it through
		/// LifecycleEventID.
		/// </summary>
		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			base.writeToDatabase(true, pDa, true);
			writeToDatabase(true, pDa, true);
		}
		/// <summary>
		/// Updates both rows in the same order as the insert, within the caller's transaction.
		/// </summary>
		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			base.writeToDatabase(false, pDa, true);
			writeToDatabase(false, pDa, true);
		}

		public void AddToDatabase()
		{
			DataAccess	da	= new DataAccess();

			da.StartTransaction();
			AddToDatabaseTransaction(da);
			da.CommitTransaction();
		}

		public void UpdateDatabase()
		{
			DataAccess	da	= new DataAccess();

			da.StartTransaction();
			UpdateDatabaseTransaction(da);
			da.CommitTransaction();
		}
	
		/// <summary>
		/// Builds one column list used for both INSERT and UPDATE.
		/// </summary>
		private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
			dateOfLastUpdate			= System.DateTime.Now;
			SqlStringBuilder	query;
			if(pNewEntry)
			{
				query	= new SqlStringBuilder(eSqlStringType.Insert);
			}
			else
			{
				query	= new SqlStringBuilder(eSqlStringType.Update);
			}

			query.AddNameValue("ScoreEventID", scoreEventID);
			query.AddNameValue("EventType", eventType);
			query.AddNameValue("ScoreValue", scoreValue);

			query.AddNameValue("LifecycleEventID", lifecycleEventID);
			// A null field ID counts as 0, so the column is left out for null, 0 or negative
			// values. For example, InternalFieldID = 12 is written, and null is not.
			if((InternalFieldID ?? 0) > 0)
				query.AddNameValue("InternalFieldID", InternalFieldID);
			query.AddNameValue("NoofSheep", NoofSheep);
			query.AddNameValue("FootOvergrown", FootOvergrown);
			query.AddNameValue("LesionID", LesionID);
			query.AddNameValue("LamenessinDays", LamenessinDays);
            // Null coordinates are skipped, so an update leaves any stored coordinates unchanged.
            if (Latitude != null)
            query.AddNameValue("Latitude", Latitude);
            if (Longtitude != null)
            query.AddNameValue("Longtitude", Longtitude);
            // Images goes through LastNameValue and stays last, after all optional columns have
            // been decided.
            query.LastNameValue("Images", Images);
			string	sql;
			if(pNewEntry)
			{
				sql = "INSERT INTO [ScoreEvent] (" + query.Columns + ") VALUES (" + query.Values + ")";
				pDa.InsertRow(sql, pTransaction);
			}
			else
			{
				// Updates match on this object's scoreEventID, so it must already hold the stored
				// ID.
				sql = "UPDATE [ScoreEvent] SET " + query.SetString + " WHERE ScoreEventID = '" + scoreEventID + "'";
				pDa.UpdateTable(sql, pTransaction, true);
			}
		}
		
		private void loadFromDatabase()
		{
			string		msg;

			// A zero ID is logged but the load still runs.
			if(scoreEventID == 0)
			{
				Exception	ex = new Exception();
				msg = "No eventID set for loadFromDatabase";
				new ErrorLog(ex, msg);
			}

			DataAccess	da		= new DataAccess();
			da.LoadJoinDatabaseTable("LifecycleEventID", "ScoreEventID", scoreEventID, "ScoreEvent", "LifeCycleRecord", "");

			msg			= String.Format("Problem with unique scoring events with single ID {0} Number of rows {1}", scoreEventID, da.ds.Tables[0].Rows.Count);
			da.CheckSingleRow(msg);

			da.PopulateVariables(this);
		}

		private void loadFromDatabaseByAnimal()
		{
			if(internalAnimalID == 0)
			{
				Exception	ex = new Exception();
				string	msg = "No animalID set for loadFromDatabase";
				new ErrorLog(ex, msg);
			}

			// Starts with AND because it is appended to the join condition. The date uses
			// SystemConstants.CULTURE so it matches the stored DoneDate exactly.
			string	where	= String.Format("AND DoneDate = '{0}' AND EventType = '{1}'", doneDate.ToString(SystemConstants.CULTURE), eventType);

			DataAccess	da		= new DataAccess();
			da.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", internalAnimalID, "ScoreEvent", "LifeCycleRecord", where);

	
			int	rows			= da.ds.Tables[0].Rows.Count;
			// With no rows the fields keep the constructor's values and Exists stays false.
			if(rows > 0)
			{
				string	msg		= String.Format("Problem with unique score events with single animalID {0} Number of rows {1} date {2}", internalAnimalID, rows, doneDate.ToString());
				da.CheckSingleRow(msg);

				da.PopulateVariables(this);
				Exists			= true;
			}
		}


		/// <summary>
		/// ShortTag and FreezeBrandNo are added as int columns so that they sort numerically rather
		/// than as text.
		/// </summary>
		private void formatForDisplay(ref DataTable dt)
		{
			dt.Columns.Add("ScoreTypeText", typeof(string));
			dt.Columns.Add("FreezeBrandNo", typeof(int));
			dt.Columns.Add("ShortTag", typeof(int));
			
			dt.Columns.Add("DoneDateText", typeof(string));
			for(int i = 0; i < dt.Rows.Count; i++)
			{

				// for the sortable column(s), add new ones
				dt.Rows[i]["ShortTag"] 			= Animal.GetShortTag(dt.Rows[i]["NationalID"].ToString().Trim());
				dt.Rows[i]["FreezeBrandNo"]	= Animal.GetOrderFreezeBrandNo(dt.Rows[i]["FreezeBrand"].ToString().Trim());
				dt.Rows[i]["ScoreTypeText"]			= ((eScoreType)dt.Rows[i]["EventType"]).ToString();
				dt.Rows[i]["DoneDateText"] 			= ((DateTime)dt.Rows[i]["DoneDate"]).ToShortDateString();
			}
		}

		public DataTable ListHerdScoreEvents(long	 pHerdID, DateTime pStartDate, DateTime pEndDate, eScoreType pType)
		{
			// Both date bounds are inclusive. Only done events of the requested score type for
			// animals that are not superseded are returned.
			string		where	= String.Format("and LifeCycleRecord.DoneDate >= '{0}' and LifeCycleRecord.DoneDate <= '{1}' and LifeCycleRecord.State = '{2}' AND Animal.Superceded = '0' AND ScoreEvent.EventType = '{3}'  and LifeCycleRecord.Type = '{4}' ", 
				pStartDate.ToString(SystemConstants.CULTURE), 
				pEndDate.ToString(SystemConstants.CULTURE),
				(int)eLifecycleState.eDone,
				(int)pType,
				(int)eLifecycleType.eEvent);

			DataAccess	da				= new DataAccess();
			da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord", "ScoreEvent", where);
			
			DataTable	dt	= da.ds.Tables[0];
			formatForDisplay(ref dt);

			return dt;
		}

		/// <summary>
		/// Returns 0.00 and DateTime(0) when the animal has no score of this type. Otherwise the
		/// row with the newest DoneDate wins. For example, entries on 1 March (2.5) and 5 March
		/// (3.0) give 3.0 and 5 March.
		/// </summary>
		public double GetLatestValue(long	 pAnimalID, eScoreType pType, out DateTime pDate)
		{
			double		retVal	= 0.00;
			pDate				= new DateTime(0);

			DataView	dv		= new DataView(ListAnimalScoreEvents(pAnimalID));
			dv.RowFilter		= "EventType = " + (int)pType;

			if(dv.Count > 0)
			{
				dv.Sort				= "DoneDate desc";
				retVal				= (double)dv[0]["ScoreValue"];
				pDate				= (DateTime)dv[0]["DoneDate"];
			}

			return retVal;
		}
		/// <summary>
		/// Picks the highest ScoreEventID rather than the newest DoneDate. An event entered later
		/// for an earlier date is therefore returned here, but not by GetLatestValue.
		/// </summary>
		public double GetLatestRecordedValue(long pAnimalID, eScoreType pType, out DateTime pDate)
		{
			double retVal = 0.00;
			pDate = new DateTime(0);

			DataView dv = new DataView(ListAnimalScoreEvents(pAnimalID));
			dv.RowFilter = "EventType = " + (int)pType;

			if(dv.Count > 0)
			{
				dv.Sort	= "ScoreEventID desc";
				retVal = (double)dv[0]["ScoreValue"];
				pDate = (DateTime)dv[0]["DoneDate"];
			}

			return retVal;
		}

		/// <summary>
		/// For callers that do not need the date.
		/// </summary>
		public double GetLatestValue(long	 pAnimalID, eScoreType pType)
		{
			DateTime	date;
			return GetLatestValue(pAnimalID, pType, out date);
		}

		public DataTable ListAnimalScoreEvents(long pAnimalID)
		{
			// Uses the same done-event and non-superseded filters as ListHerdScoreEvents, but
			// without a date range or score type. Callers such as GetLatestValue filter on type
			// afterwards.
			string		where	= string.Format("and LifeCycleRecord.State = '{0}' AND Animal.Superceded = '0' and LifeCycleRecord.Type = '{1}' ", 
				(int)eLifecycleState.eDone,
				(int)eLifecycleType.eEvent);

			DataAccess	da				= new DataAccess();
			da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "Animal.InternalAnimalID", pAnimalID, "Animal", "LifeCycleRecord", "ScoreEvent", where);
			
			DataTable	dt	= da.ds.Tables[0];
			formatForDisplay(ref dt);

			return dt;
		}

	}
}
