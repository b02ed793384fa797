/*
 * Records one breeding event of an animal (heat, service, scan, dry-off, birth, abortion,
 * fertility check) as a BreedingEvent row on top of the inherited lifecycle record, and works out
 * its knock-on effects. Each Add method fills in this instance and queues Due events to delete,
 * reschedule or create, and animals to add or update. Nothing is written until
 * AddToDatabaseTransaction or UpdateDatabaseTransaction replays those queues in one DataAccess
 * transaction, deletions first and this event's own rows last. The usual order is construct, call
 * one Add method, then save. Static queries read an animal's Done history, and CheckAndCorrect
 * rebuilds state and due dates from it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using DatabaseInteraction;
using Utilities;
using IDManagement;
using AnimalManager;
using ExternalInterfaceManager;
using EnterpriseManager;

namespace LifecycleManager
{
	/// <summary>
	/// Instance fields mirror the BreedingEvent columns that the private writeToDatabase sends. The
	/// inherited fields used throughout (eventID, internalAnimalID, lifecycleEventID, type, state,
	/// dueDate, doneDate, doneBy, notes, cost) come from LifecycleRecord and are written by
	/// base.writeToDatabase just before this class's own row.
	/// </summary>
	public class BreedingEvent : LifecycleRecord
	{
		/// <summary>BreedingEvent.EventType, numbered as eBreedingEventType (AIService 4)</summary>
		public enum eEvent
		{
			INSEMINATION = 4
		}

		private long breedingEventID;
		private int eventType;  
		private int birthDifficulty;
		private int afterBirthDelivered;
		private int aPHISNotified;
		private int keepForBreeding;
		private long relatedVetTreatmentID;
		private string nameBullPresent;
		private string earTagBullPresent;
		private int aIAutoInformed;
		private string scanType;
		private int pregnancyResult;
		private int weeksPregnant;		
		private int serviceTreatType;
		private string nameOfService;
		private string observedBy;
		private long childInternalAnimalID;
		/// <summary>
		/// Taken from the animal's CurrentBreedingStage through getBreedingStage, which reads 0 as
		/// 1. The birth-type methods overwrite it with the stage after the increment they queue for
		/// the animal, so a single birth record carries the dam's new stage.
		/// </summary>
		private int breedingStage;
		private long sireStockID;
		private double strawsUsed;
		private int smsReported = 0;
		private int numInUtero;
		private int daysPregnant;
		private int fertilityTreatment;
		private int fertilityDiagnosis;
		private int heatCode;
		private int breedCode;
		private int ovarianState;
		private int uterianCondition;
		private int uterineGrade;
		private int doNotBreedReason;
		private bool malrepresentation;
		private int docilityScore;
		private int semenCharge;
		private int inseminationCharge;
		private int serviceLocation;
		/// <summary>
		/// Set only by AddAbortionEvent and AddStillBornEvent. When true, AddToDatabaseTransaction
		/// also writes an AphisWrite record for this event.
		/// </summary>
		private bool updateAphis;
		/// <summary>
		/// Set when an Add method finds a matching Done record (or, for offspring, a clashing ear
		/// tag) and returns early. AddToDatabaseTransaction then writes nothing at all, including
		/// every queued side effect, while UpdateDatabaseTransaction does not look at it.
		/// </summary>
		private bool isDuplicate;

		/// <summary>
		/// Defaults to true, so AddBirthEvent marks the new calf with SetFromTagList unless
		/// ClearFromTagList was called first.
		/// </summary>
		private bool fromTagList = true;

		// Callling Lists
		private ArrayList toAddEventList;
		/// <summary>
		/// These six lists hold work that the Add methods have decided on but not yet done: events
		/// to delete, update or add, animals to add or update, and vet treatments to add. They
		/// exist only after a constructor with arguments has run, because the parameterless
		/// constructor leaves them null. Several methods replace toDeleteEventList with a fresh
		/// listAllDue result instead of adding to it, which drops anything queued there earlier.
		/// </summary>
		private ArrayList toDeleteEventList;
		private ArrayList toAddAnimalList;
		private ArrayList toAddVetList;
		private ArrayList toUpdateAnimalList;
		private ArrayList toUpdateEventList;

		/// <summary>
		/// True only when loadFromDatabaseByType found a Due row. Every other construction path
		/// leaves it false.
		/// </summary>
		private bool eventExists;
        
		#region Accessors and mutators
		public long SireStockID
		{
			get { return sireStockID; }
			set { sireStockID = value; }
		}
		public double StrawsUsed
		{
			get { return strawsUsed; }
			set { strawsUsed = value; }
		}
		public long BreedingEventID
		{
			get { return breedingEventID; }
			set { breedingEventID = value; }
		}
		public int EventType
		{
			get { return eventType; }
			set { eventType = value; }
		}  
		public int BirthDifficulty
		{
			set { birthDifficulty = value; }
		}
		public int AfterBirthDelivered
		{
			set { afterBirthDelivered = value; }
		}
		public int BreedingStage
		{
			set { breedingStage = value; }
		}
		public int APHISNotified
		{
			set { aPHISNotified = value; }
		}
		public int KeepForBreeding
		{
			set { keepForBreeding = value; }
		}
		public long RelatedVetTreatmentID
		{
			set { relatedVetTreatmentID = value; }
		}
		public string NameBullPresent
		{
			get { return nameBullPresent; }
			set { nameBullPresent = value; }
		}
		public string EarTagBullPresent
		{
			get { return earTagBullPresent; }
			set { earTagBullPresent = value; }
		}
		public int AIAutoInformed
		{
			set { aIAutoInformed = value; }
		}
		public string ScanType
		{
			set { scanType = value; }
		}
		public int PregnancyResult
		{
			get { return pregnancyResult; }
			set { pregnancyResult = value; }
		}
		public int WeeksPregnant
		{
			get { return weeksPregnant; }
			set { weeksPregnant = value; }
		}
		public int DaysPregnant
		{
			get { return daysPregnant; }
			set { daysPregnant = value; }
		}
		public int NumInUtero
		{
			get { return numInUtero; }
			set { numInUtero = value; }
		}
		public int ServiceTreatType
		{
			get { return serviceTreatType; }
			set { serviceTreatType = value; }
		}
		public string NameOfService
		{
			get { return nameOfService; }
			set { nameOfService = value; }
		}
		public long ChildInternalAnimalID
		{
			get { return childInternalAnimalID; }
			set { childInternalAnimalID = value; }
		}
		public string ObservedBy
		{
			get { return observedBy; }
			set { observedBy = value; }
		}
		public int SmsReported
		{
			get { return smsReported; }
			set { smsReported = value; }
		}
		public int FertilityTreatment
		{
			get { return fertilityTreatment; }
			set { fertilityTreatment = value; }
		}
		public int FertilityDiagnosis
		{
			get { return fertilityDiagnosis; }
			set { fertilityDiagnosis = value; }
		}
		public int BreedCode
		{
			get { return breedCode; }
			set { breedCode = value; }
		}
		public int HeatCode
		{
			get { return heatCode; }
			set { heatCode = value; }
		}
		public int OvarianState
		{
			get { return ovarianState; }
			set { ovarianState = value; }
		}
		public int UterianCondition
		{
			get { return uterianCondition; }
			set { uterianCondition = value; }
		}
		public int UterineGrade
		{
			get { return uterineGrade; }
			set { uterineGrade = value; }
		}
		public int DoNotBreedReason
		{
			get { return doNotBreedReason; }
			set { doNotBreedReason = value; }
		}
		public int SemenCharge
		{
			get { return semenCharge; }
			set { semenCharge = value; }
		}	
		public int InseminationCharge
		{
			get { return inseminationCharge; }
			set { inseminationCharge = value; }
		}	
		public int ServiceLocation
		{
			get { return serviceLocation; }
			set { serviceLocation = value; }
		}	
		#endregion

		#region Constructors, which also need to set up an array list for undo
		/// <summary>
		/// Leaves every queue list null. An instance built this way can run queries and listAllDue,
		/// but it cannot run an Add method or be saved.
		/// </summary>
		public BreedingEvent() 
		{
		}
		/// <summary>
		/// Starts a new, empty event of the given type with empty queues. An Add method or
		/// CreateEventDue must supply the IDs, animal and dates before it is saved.
		/// </summary>
		public BreedingEvent(eBreedingEventType pEventType)
		{
			this.eventType = (int) pEventType;
			toAddEventList = new ArrayList();
			toDeleteEventList = new ArrayList();
			toAddAnimalList = new ArrayList();
			toAddVetList = new ArrayList();
			toUpdateEventList = new ArrayList();
			toUpdateAnimalList = new ArrayList();
		}
		/// <summary>
		/// Reads an existing record by its BreedingEventID and then creates empty queues. Edits
		/// with pNewEntry false depend on this path, because their checks compare the loaded
		/// breedingEventID, type and animal with the call's arguments.
		/// </summary>
		public BreedingEvent(long pBreedingEventID)
		{	
			this.breedingEventID = pBreedingEventID;
			loadFromDatabaseByID();
			toAddEventList = new ArrayList();
			toDeleteEventList = new ArrayList();
			toAddAnimalList = new ArrayList();
			toAddVetList = new ArrayList();
			toUpdateAnimalList = new ArrayList();
			toUpdateEventList = new ArrayList();
		}
		/// <summary>
		/// Finds the animal's single Due event of this type, narrowed to one fertility treatment
		/// code when pFertilityTreatment is above zero. fertilityTreatment has to be set before the
		/// load because loadFromDatabaseByType adds it to the filter. DoesExist then reports
		/// whether a row was found.
		/// </summary>
		public BreedingEvent(long pAnimalID, eBreedingEventType pEventType, int pFertilityTreatment)
		{	
			this.fertilityTreatment = pFertilityTreatment;
			this.eventType = (int) pEventType;
			internalAnimalID = pAnimalID;
			loadFromDatabaseByType();
			toAddEventList = new ArrayList();
			toDeleteEventList = new ArrayList();
			toAddAnimalList = new ArrayList();
			toAddVetList = new ArrayList();
			toUpdateAnimalList = new ArrayList();
			toUpdateEventList = new ArrayList();
		}
		/// <summary>
		/// Finds the animal's single Due event of this type, if any. Callers test DoesExist before
		/// queuing the instance for deletion or giving it a new DueDate.
		/// </summary>
		public BreedingEvent(long pAnimalID, eBreedingEventType pEventType)
		{	
			this.eventType = (int) pEventType;
			internalAnimalID = pAnimalID;
			loadFromDatabaseByType();
			toAddEventList = new ArrayList();
			toDeleteEventList = new ArrayList();
			toAddAnimalList = new ArrayList();
			toAddVetList = new ArrayList();
			toUpdateAnimalList = new ArrayList();
			toUpdateEventList = new ArrayList();
		}
		#endregion

		#region Other public accssors
		/// <summary>
		/// Stops AddBirthEvent from calling SetFromTagList on the calf it creates.
		/// </summary>
		public void ClearFromTagList()
		{
			fromTagList = false;
		}

		/// <summary>
		/// Returns the animal's Due fertility treatments first, followed by its Due AI services,
		/// each reloaded as a full BreedingEvent. The instance from the parameterless constructor
		/// is only used to reach the private listAllDue, which needs none of the queues.
		/// </summary>
		public static ArrayList ListAllFertilityDue(long pAnimalID)
		{
			BreedingEvent breedingEvent = new BreedingEvent();
			ArrayList breedEventList = breedingEvent.listAllDue(pAnimalID,eBreedingEventType.AIService);
			ArrayList fertilityEventList = breedingEvent.listAllDue(pAnimalID,eBreedingEventType.FertilityTreatment);

			for(int i = 0; i< breedEventList.Count; i++)
			{
				fertilityEventList.Add(breedEventList[i]);
			}

			return fertilityEventList;
		}

		/// <summary>
		/// Gives the passed event new BreedingEventID and LifecycleEventID values from IDManager
		/// and moves it to pNewAnimalID. newEvent refers to the same object as pEvent, so the
		/// caller's instance itself is changed and returned. EventID takes the BreedingEventID
		/// value, as it does in CreateEventDue.
		/// </summary>
		public static BreedingEvent Duplicate(BreedingEvent pEvent, long pNewAnimalID)
		{
			BreedingEvent newEvent = pEvent;
			IDManager clm = new IDManager("BreedingEventID");
			newEvent.BreedingEventID = clm.CurrentID;
			
			//change the animal ID number
			newEvent.InternalAnimalID = pNewAnimalID;

			// Reset the lifecycle/head record
			newEvent.EventID = clm.CurrentID;
			clm = new IDManager("LifecycleEventID");
			newEvent.LifecycleEventID = clm.CurrentID;

			return newEvent;
		}

		/// <summary>
		/// Looks up the single Birth event, in any state, whose ChildInternalAnimalID is the given
		/// calf and returns its stored BirthDifficulty code. CheckSingleRow receives a message with
		/// the row count for the zero-row and many-row cases. The final cast expects the column to
		/// hold an int.
		/// </summary>
		public static int GetBirthDifficulty(long pChildAnimalID)
		{
			string lSqlExtra = string.Format("AND A.EventType = '{0}'" ,(int) eBreedingEventType.Birth);

			DataAccess da = new DataAccess();
			da.LoadJoinDatabaseTable("LifecycleEventID","ChildInternalAnimalID",pChildAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);

			string message = string.Format("Problem with unique calving events with single child ID {0} Number of rows {1}" 
				,pChildAnimalID, da.ds.Tables[0].Rows.Count);

			da.CheckSingleRow(message);

			return (int) da.ds.Tables[0].Rows[0]["BirthDifficulty"];

		}

		// public since used by blood tracker
		public static bool DoesSimiliarEventExist(long pAnimalID,eBreedingEventType pType,DateTime pDate, int pAllowanceDays)
		{
			
			// Returns true when the animal has any Done event of pType whose DoneDate lies within
			// pAllowanceDays either side of pDate, with both bounds included. For example, an
			// allowance of 3 matches anything from 3 days before to 3 days after pDate. An
			// allowance of 0 needs the exact same DoneDate value.
			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format("AND A.EventType = '{0}' AND B.State = '{1}' AND B.DoneDate >= '{2}' AND B.DoneDate <= '{3}'"
				,(int)pType,(int) eLifecycleEventState.Done,pDate.AddDays(-pAllowanceDays).ToString(SystemConstants.CULTURE)
				,pDate.AddDays(pAllowanceDays).ToString(SystemConstants.CULTURE) );
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);

			DataView dv = new DataView(da.ds.Tables[0]);
			if(dv.Count > 0) 
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Finds the latest Done AI or bull service by sorting the matches on DoneDate descending
		/// and reloading the first row through the ID constructor. Returns null when the animal has
		/// no recorded service.
		/// </summary>
		public static BreedingEvent FindMostRecentService(long pAnimalID)
		{
			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format("AND (A.EventType = {0} OR A.EventType = {1}) and B.State = {2}"
				,(int) eBreedingEventType.AIService,(int) eBreedingEventType.BullService,(int) eLifecycleEventState.Done);
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);

			DataView dv = new DataView(da.ds.Tables[0]);
			if(dv.Count > 0) 
			{
				dv.Sort = "DoneDate DESC";
				return new BreedingEvent((long)dv[0]["BreedingEventID"]);
			}
			
			return null;
		}
		/// <summary>
		/// Works like FindMostRecentService but over Done breeding events of every type.
		/// </summary>
		public static BreedingEvent FindMostRecentEvent(long pAnimalID)
		{
			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format(" and B.State = {0}"
				,(int) eLifecycleEventState.Done);
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);

			DataView dv = new DataView(da.ds.Tables[0]);
			if(dv.Count > 0) 
			{
				dv.Sort = "DoneDate DESC";
				return new BreedingEvent((long)dv[0]["BreedingEventID"]);
			}
			
			return null;
		}
		/// <summary>
		/// Returns the dam's Birth record for this calf only when exactly one row matches; no match
		/// and several matches both give null. State is not filtered, so a Due birth carrying that
		/// child ID also counts.
		/// </summary>
		public static BreedingEvent GetBirth(long pAnimalID, long pChildAnimalID)
		{
			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format("AND A.EventType = {0}  and ChildInternalAnimalID = {1}"
				,(int) eBreedingEventType.Birth,pChildAnimalID);
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);

			DataView dv = new DataView(da.ds.Tables[0]);
			if(dv.Count == 1) 
			{
				return new BreedingEvent((long)dv[0]["BreedingEventID"]);
			}
			
			return null;
		}
		/// <summary>
		/// Finds the latest Done AI or bull service strictly before pBefore. A service recorded at
		/// exactly pBefore is left out by the &lt; comparison.
		/// </summary>
		public static BreedingEvent FindMostRecentService(long pAnimalID, DateTime pBefore)
		{
			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format("AND (A.EventType = {0} OR A.EventType = {1}) and B.State = {2} and B.DoneDate < '{3}'"
				,(int) eBreedingEventType.AIService,(int) eBreedingEventType.BullService,(int) eLifecycleEventState.Done,
				pBefore.ToString(SystemConstants.CULTURE));
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);

			DataView dv = new DataView(da.ds.Tables[0]);
			if(dv.Count > 0) 
			{
				dv.Sort = "DoneDate DESC";
				return new BreedingEvent((long)dv[0]["BreedingEventID"]);
			}
			
			return null;
		}
		/// <summary>
		/// Goes back 284 days from pDob and accepts Done services within 20 days either side of
		/// that point, so the window runs from 304 to 264 days before the birth, both ends
		/// included. When several services fall in the window, the latest one is returned; when
		/// none do, the result is null.
		/// </summary>
		public static BreedingEvent FindConceptionService(long pAnimalID, DateTime pDob)
		{
			DateTime gestPeriod = pDob.AddDays(-284);
			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format("AND (A.EventType = {0} OR A.EventType = {1}) and B.State = {2} and B.DoneDate <= '{3}' and B.DoneDate >= '{4}'"
				,(int) eBreedingEventType.AIService,(int) eBreedingEventType.BullService,(int) eLifecycleEventState.Done,
				gestPeriod.AddDays(20).ToString(SystemConstants.CULTURE),gestPeriod.AddDays(-20).ToString(SystemConstants.CULTURE));
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);

			DataView dv = new DataView(da.ds.Tables[0]);
			if(dv.Count > 0) 
			{
				dv.Sort = "DoneDate DESC";
				return new BreedingEvent((long)dv[0]["BreedingEventID"]);
			}
			
			return null;
		}

		/// <summary>
		/// Uses the current time as the reference date.
		/// </summary>
		public static string GetMostRecentCalf(long pAnimalID)
		{
			return GetMostRecentCalf(pAnimalID,DateTime.Now);
		}

		/// <summary>
		/// Returns the short date string of the dam's latest Done birth on or before pRefDate, or
		/// an empty string when there is none. The cut-off is applied in memory by
		/// DataView.RowFilter after all Done births are loaded. It compares DoneDate with
		/// pRefDate's ToShortDateString text, so the filter parser must be able to read that text.
		/// </summary>
		public static string GetMostRecentCalf(long pAnimalID,DateTime pRefDate)
		{
			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format("AND A.EventType = {0} AND B.State = {1}",
				(int) eBreedingEventType.Birth ,(int) eLifecycleEventState.Done);
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);
			DataView dv = new DataView(da.ds.Tables[0]);
			dv.RowFilter = string.Format(@"DoneDate <= '{0}'",pRefDate.ToShortDateString());

			if(dv.Count > 0) 
			{
				dv.Sort = "DoneDate DESC";
				BreedingEvent be = new BreedingEvent((long) dv[0]["BreedingEventID"]);
				return be.DoneDate.ToShortDateString();
			}
			return "";
		}
		/// <summary>
		/// Walks the animal's Done events newest first until it reaches the latest birth. Fertility
		/// treatments, post-natal checks, non-Event rows and anything after pRefDate are ignored.
		/// Heats, services, scans, dry-offs and do-not-breed records seen before that birth set
		/// heatExists, and services are counted. A positive scan, a service followed by a positive
		/// scan, or a dry-off sets pPreg. With no birth on or before pRefDate, pDaysInMilk stays -1
		/// and both deadline flags stay false.
		/// </summary>
		public static void GetCogentCowStatus(long pAnimalID,DateTime pRefDate, int pVWP, int pDaysToService, 
			out int pDaysInMilk, out bool pOutVWPNoHeat,out bool pOutServiceDeadlineNoServe, out bool pPreg)
		{
			
			// The defaults cover an animal with no history: not pregnant, no flags raised, -1 days
			// in milk, and DateTime(0) as the marker for "no date" in the three local dates.
			int noOfServices = 0;
			bool heatExists = false;
			pOutVWPNoHeat = false;
			pPreg = false;
			pOutServiceDeadlineNoServe = false;
			pDaysInMilk = -1;
			bool dried_off = false;

			DateTime lastCalvedDate = new DateTime(0);
			DateTime lastDryOffOrDoNotBreedDate = new DateTime(0);
			DateTime firstServiceDate = new DateTime(0);

			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format(" AND B.State = {0}" ,(int) eLifecycleEventState.Done);
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);
			DataView dv = new DataView(da.ds.Tables[0]);
			// The Done-state filter runs in the database query. Event type and record type are
			// filtered afterwards in the DataView, which keeps only Event rows.
			dv.RowFilter = string.Format("EventType <> {0} AND EventType <> {1} AND Type = {2}" 
				,(int) eBreedingEventType.FertilityTreatment,(int) eBreedingEventType.PostNatalCheck,(int) eLifecycleEventType.Event);
			// Newest first, so the first Birth reached is the latest calving and dv[i-1] is always
			// the next newer row.
			dv.Sort = "DoneDate DESC";

			for(int i = 0; i < dv.Count; i ++) 
			{
				DateTime doneDate = (DateTime) dv[i]["DoneDate"];
				// Events after pRefDate are skipped, so the same loaded history can answer the
				// question as at any past date.
				if(doneDate > pRefDate) 
				{
					continue;
				}

				eBreedingEventType eventType = (eBreedingEventType) dv[i]["EventType"];
				if(eventType == eBreedingEventType.Birth) 
				{
					// if the animal has just calved then we should not have had a heat
					if(heatExists == false) 
					{
						// Reached only when no heat, service, scan, dry-off or do-not-breed was
						// seen since this calving. Example: with pRefDate 100 days after calving,
						// pVWP 50 and pDaysToService 80, both flags are set.
						int days = (pRefDate - doneDate).Days;
						if(days > pVWP) 
						{
							pOutVWPNoHeat = true;
						}
						if(days > pDaysToService) 
						{
							pOutServiceDeadlineNoServe = true;
						}
						heatExists = true;
					}

					// The break ends the walk at the latest calving, so earlier lactations are
					// never examined.
					lastCalvedDate = doneDate;
					break;
				}
				else if(eventType == eBreedingEventType.Heat || eventType == eBreedingEventType.EarlyHeat) 
				{
					heatExists = true;
				}
				else if(eventType == eBreedingEventType.AIService || eventType == eBreedingEventType.BullService) 
				{
					noOfServices ++;
					// Because the view is newest first, dv[i-1] is the event recorded just after
					// this service. A positive scan there marks the cow pregnant.
					if(i > 0 && (eBreedingEventType) dv[i-1]["EventType"] == eBreedingEventType.Scan
						&& (int) dv[i-1]["PregnancyResult"] == (int) eYesNo.Yes) 
					{
						pPreg = true;
					}

					heatExists = true;
					// Only a DoNotBreed row sets firstServiceDate to a real date, and rows walked
					// after it are no newer, so these resets leave a set date unchanged. After the
					// loop, a non-zero value therefore means a DoNotBreed was seen since calving.
					if(doneDate > firstServiceDate)
					{
						firstServiceDate = new DateTime(0);
					}
				}
				// if it is a cows latest event was a bull/ai/scan then we believe that its status is as at this event
				else if(eventType == eBreedingEventType.Scan) 
				{
					if((int) dv[i]["PregnancyResult"] == (int) eYesNo.Yes) 
					{
						pPreg = true;
						if(doneDate > firstServiceDate)
						{
							firstServiceDate = new DateTime(0);
						}
					}
					heatExists = true;
				}
				else if(eventType == eBreedingEventType.DryOff) 
				{
					if(doneDate > firstServiceDate)
					{
						firstServiceDate = new DateTime(0);
					}
					pPreg = true;

					if(heatExists == false) 
					{
						// dried_off is set only when the dry-off is the newest relevant event.
						// Days in milk then stays at -1.
						dried_off = true;
					}
					heatExists = true;
				}
				else if(eventType == eBreedingEventType.DoNotBreed) 
				{
					firstServiceDate = doneDate;
					heatExists = true;
				}
			}
			// calculate days in milk
			if(lastCalvedDate != new DateTime(0)) 
			{
				// Counts whole days from the latest calving to pRefDate, for example 45 for a cow
				// that calved 45 days earlier, unless the newest event was a dry-off.
				if(dried_off == false)
				{
					pDaysInMilk = (pRefDate  - lastCalvedDate).Days;
				}

				// The service deadline is also flagged when the cow has had no service and no
				// DoNotBreed since calving and has been in milk longer than pDaysToService. A
				// dried-off cow keeps -1 days in milk, so it does not pass this test when
				// pDaysToService is zero or more.
				if(noOfServices == 0 && firstServiceDate == new DateTime(0) && pDaysInMilk > pDaysToService) 
				{
					pOutServiceDeadlineNoServe = true;
				}
			}
		}



		// pubic since used by blood tracker
		public bool IsLatestEvent(long pAnimalID, DateTime pRefDate)
		{
			// True when the animal has no Done breeding event of any type dated strictly after
			// pRefDate. The Add methods use it to decide whether a back-dated entry may change the
			// animal's state and Due events. It reads no instance fields.
			DataAccess da =new DataAccess();
			string lSqlExtra = string.Format("and B.State = {0} and B.DoneDate > '{1}'"
				,(int) eLifecycleEventState.Done ,pRefDate.ToString(SystemConstants.CULTURE));
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);
			if(da.ds.Tables[0].Rows.Count > 0) 
			{
				return false;
			}
			return true;
		}
		// pubic since used by blood tracker
		public bool IsLatestEventOrSimiliar(long pAnimalID, DateTime pRefDate)
		{
			// Works like IsLatestEvent but uses >=, so a Done event on the same date also makes it
			// false. AddHeatEvent uses this stricter test before setting the Heat state and
			// creating the follow-up Due events.
			DataAccess da =new DataAccess();
			string lSqlExtra = string.Format("and B.State = {0} and B.DoneDate >= '{1}'"
				,(int) eLifecycleEventState.Done ,pRefDate.ToString(SystemConstants.CULTURE));
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);
			if(da.ds.Tables[0].Rows.Count > 0) 
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares the proposed date with the latest Done birth. With noOfDays 300 and the last
		/// birth on day D, day D itself passes, D+299 fails and D+300 passes. Any day before D also
		/// fails, since it is earlier than D+300. An animal with no Done birth always passes.
		/// </summary>
		public static bool CheckBirthIntervalOK(long pAnimalID, DateTime pProposedDate, int noOfDays)
		{
			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format("AND A.EventType = {0} and B.State = {1}",
				(int) eBreedingEventType.Birth ,(int) eLifecycleEventState.Done);
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);

			DataView dv = new DataView(da.ds.Tables[0]);
			if(dv.Count > 0) 
			{
				dv.Sort = "DoneDate DESC";
				DateTime lastDate = (DateTime) dv[0]["DoneDate"];

				if(pProposedDate.Date== lastDate.Date) 
				{
				// There could be more than two births on the same date, that would be for major calving problems
				// its wrong but allow that because we do not want to stop the record being added;
					return true;
				}

				else if(pProposedDate.Date< lastDate.AddDays(noOfDays).Date) 
				{
					return false;
				}
			}
			return true;
		}
		#region Routines to extract calf information into a datatable for reports
		/// <summary>
		/// Builds a report table of calves for the herd and date range, one row per row returned by
		/// DataAccess.LoadCalfRecord with the GetCalfList query name. Breed codes are turned into
		/// names through the AnimalBreeds list. An empty source gives the empty table with its
		/// columns already defined.
		/// </summary>
		public DataTable GetCalfRecord(long pHerdID, DateTime pStartDate, DateTime pEndDate, int pEventType, long pEnterpriseID=0)
		{
			DataAccess da = new DataAccess();
			DataTable dt =da.LoadCalfRecord(pHerdID,pStartDate,pEndDate,pEventType, pEnterpriseID, "GetCalfList");

			DataTable calValues = new DataTable();
			ListManager lm = new ListManager("AnimalBreeds");

			calValues.Columns.Add("NationalID",typeof(string));
			calValues.Columns.Add("Breed",typeof(string));
			calValues.Columns.Add("DateOfBirth",typeof(string));
			calValues.Columns.Add("FriendlyName",typeof(string));
			calValues.Columns.Add("SireName",typeof(string));
			calValues.Columns.Add("Vigour",typeof(int));
			calValues.Columns.Add("Size",typeof(string));
			calValues.Columns.Add("Docility",typeof(string));
			calValues.Columns.Add("Malrepresentation",typeof(string));
			calValues.Columns.Add("BirthDifficulty",typeof(string));




			if(dt.Rows.Count > 0) 
			{
				for(int i = 0; i < dt.Rows.Count; i++) 
				{
					DataRow dr = calValues.NewRow();
					dr["NationalID"] = dt.Rows[i]["NationalID"].ToString().Trim();
					dr["Breed"] =  lm.GetName(dt.Rows[i]["Breed"].ToString().Trim());
					dr["DateOfBirth"] = dt.Rows[i]["DateOfBirth"].ToString().Trim();
					dr["FriendlyName"] = dt.Rows[i]["FriendlyName"].ToString().Trim();
					// A sire name stored on the row takes priority. Otherwise a non-zero
					// SireStockID is looked up through SireStock.View for its Name. Rows with
					// neither leave SireName null.
					if(dt.Rows[i]["SireName"].ToString().Trim() != "") 
					{
						dr["SireName"] = dt.Rows[i]["SireName"].ToString().Trim();
					}
					else if(dt.Rows[i]["SireStockID"] != null && dt.Rows[i]["SireStockID"].ToString().Trim() != "" 
						&&  (long) dt.Rows[i]["SireStockID"] != 0) 
					{
						SireStock ss = new SireStock();
						DataRow sireDr = ss.View((long)dt.Rows[i]["SireStockID"]);
						dr["SireName"] =  sireDr["Name"].ToString().Trim();
					}
					// Vigour and Size stay null when the source value is blank. Vigour is an int
					// column, so a non-blank VigourScore must convert to an integer when it is
					// assigned.
					if(dt.Rows[i]["VigourScore"].ToString().Trim() != "") 
					{
						dr["Vigour"] = dt.Rows[i]["VigourScore"].ToString().Trim();
					}
					if(dt.Rows[i]["SizeScore"].ToString().Trim() != "") 
					{
						dr["Size"] = dt.Rows[i]["SizeScore"].ToString().Trim();
					}
					dr["Docility"] = dt.Rows[i]["DocilityScore"].ToString().Trim();
					dr["Malrepresentation"] = dt.Rows[i]["Malrepresentation"].ToString().Trim();
					dr["BirthDifficulty"] = (eBirthDifficulty) dt.Rows[i]["BirthDifficulty"];
					calValues.Rows.Add(dr);
				}
			}
			return calValues;
		}			
		#endregion

        /// <summary>
        /// For a reference date up to now, returns true when a Done birth exists on or before it.
        /// For a future date the test switches to any birth, in any state, with DueDate on or
        /// before the date, so a scheduled calving counts as calved.
        /// </summary>
        public static bool HadCowCalved(long pAnimalID, DateTime pRefDate)
        {
            DataAccess da = new DataAccess();
            string lSqlExtra = string.Format("AND A.EventType = {0} and B.State = {1} and B.DoneDate <= '{2}'",
                    (int)eBreedingEventType.Birth, (int)eLifecycleEventState.Done,pRefDate.ToString(SystemConstants.CULTURE));
            if (pRefDate > DateTime.Now)
            {
                  lSqlExtra = string.Format("AND A.EventType = {0} and B.DueDate <= '{1}'",
                    (int)eBreedingEventType.Birth, pRefDate.ToString(SystemConstants.CULTURE));
            }

            da.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", pAnimalID, "BreedingEvent", "LifeCycleRecord", lSqlExtra);

            DataView dv = new DataView(da.ds.Tables[0]);

            if (da.ds.Tables[0].Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// Meaningful only after the (animal, type) constructors; see eventExists.
		/// </summary>
		public bool DoesExist()
		{
			return eventExists;
		}

		/// <summary>
		/// Reads the animal's CurrentBreedingStage and treats an unset 0 as stage 1.
		/// </summary>
		private int getBreedingStage(long pInternalAnimalID)
		{
			ListManager lm = new ListManager("SheepCategories");

			Animal ani = new Animal(pInternalAnimalID);
			int mfaBreedingStage = ani.CurrentBreedingStage;
			if(mfaBreedingStage == 0) mfaBreedingStage = 1;
			return mfaBreedingStage;
		}

		/// <summary>
		/// Turns this instance into a Due event for the animal: a new BreedingEventID (also used as
		/// eventID), a new LifecycleEventID, the Event record type, the Due state and the given due
		/// date. DoneDate is left untouched. The event type must already be set, normally by the
		/// eBreedingEventType constructor; a zero type is reported through ErrorLog. breedingStage
		/// is filled from the animal only while it is still 0, so a caller can set it beforehand.
		/// </summary>
		public void CreateEventDue(long pInternalAnimalID,DateTime pDueDate) 
		{
			if(eventType == 0) 
			{
				Exception ex = new Exception();
				string message = string.Format("No event type set");
				ErrorLog el = new ErrorLog(ex,message);
			}

			IDManager clm = new IDManager("BreedingEventID");
			breedingEventID = clm.CurrentID;
			eventID = breedingEventID;
			internalAnimalID = pInternalAnimalID;
			type = (int) eLifecycleEventType.Event;
			state = (int) eLifecycleEventState.Due;
			dueDate = pDueDate;
			clm = new IDManager("LifecycleEventID");
			lifecycleEventID = clm.CurrentID; 

			if(breedingStage == 0) 
			{
				breedingStage = getBreedingStage(pInternalAnimalID);
			}
		}
		/// <summary>
		/// Tidies a herd's Due events from three years back to one year ahead in two passes, then
		/// deletes what both passes collected in one transaction. Pass one keeps only the last row
		/// of each run of Due events that share an animal and type. Pass two removes Due events
		/// dated on or before the animal's latest Done date.
		/// </summary>
		public static void CleanBreedingRecords(long pHerdID)
        {
            ArrayList deleteList = new ArrayList();

            BreedingEventList bel = new BreedingEventList();
            string lSqlExtra = string.Format("AND LifecycleRecord.State = {0}", (int)eLifecycleEventState.Due);

            DataView dv = new DataView(bel.ListDueDoneHerdBreedingEvents(pHerdID, DateTime.Now.AddYears(-3), DateTime.Now.AddYears(1), lSqlExtra));
            dv.Sort = "InternalAnimalID, EventType,DoneDate";

            for (int i = 0; i < dv.Count; i++)
            {
                // The (i + 1) != Count test guards the look-ahead to the next row. Sorted by
                // DoneDate, every row of a run except the last is marked, so two Due heats for one
                // animal leave only the later one.
                if ((i + 1) != dv.Count
                    && (long)dv[i]["InternalAnimalID"] == (long)dv[i + 1]["InternalAnimalID"]
                    && (int)dv[i]["EventType"] == (int)dv[i + 1]["EventType"])
                {
                    BreedingEvent breedingEvent = new BreedingEvent((long)dv[i]["BreedingEventID"]);
                    deleteList.Add(breedingEvent);
                }
            }

            dv = new DataView(bel.ListDueDoneHerdBreedingEvents(pHerdID, DateTime.Now.AddYears(-3), DateTime.Now.AddYears(1), ""));
            // State DESC groups each animal's rows by state. A Due row can only be compared with a
            // Done date already captured for the same animal, so this pass depends on that order
            // placing Done rows before Due rows.
            dv.Sort = "InternalAnimalID, State DESC,DoneDate";

            DateTime doneDate = new DateTime(0);
            for (int i = 0; i < dv.Count; i++)
            {
                if ((i + 1) != dv.Count)
                {
                    long animalID = (long)dv[i]["InternalAnimalID"];
                    int state = (int)dv[i]["State"];

                    if (state == (int)eLifecycleEventState.Done)
                    {
                        // Captures the DoneDate of the last Done row before the state changes.
                        // With rows sorted by DoneDate, that is the animal's latest Done date.
                        if (animalID == (long)dv[i + 1]["InternalAnimalID"]
                            && (int)dv[i]["State"] != (int)dv[i + 1]["State"])
                        {
                            doneDate = (DateTime)dv[i]["DoneDate"];
                        }
                    }
                    else if (state == (int)eLifecycleEventState.Due)
                    {
                        // We will delete any hanging dues if the animal has subsequently had a done event
                        if ((DateTime)dv[i]["DueDate"] <= doneDate)
                        {
                            BreedingEvent breedingEvent = new BreedingEvent((long)dv[i]["BreedingEventID"]);
                            deleteList.Add(breedingEvent);
                        }

                    }

                    // Reset at each animal boundary, so one animal's Done date never deletes the
                    // next animal's Due events.
                    if (animalID != (long)dv[i + 1]["InternalAnimalID"])
                    {
                        doneDate = new DateTime(0);
                    }
                }
            }

            // All deletions share one transaction, which is committed only after the last one.
            if (deleteList.Count > 0)
            {
                DataAccess da = new DataAccess();
                da.StartTransaction();
                for (int i = 0; i < deleteList.Count; i++)
                {
                    BreedingEvent breedingEvent = (BreedingEvent)deleteList[i];
                    breedingEvent.DeleteFromDatabaseTransaction(da);
                }
                da.CommitTransaction();
            }
        }

		/// <summary>
		/// Says whether an event of pType may be recorded for an animal in pState. Unset allows
		/// everything, and FertilityTreatment is allowed in any state. Scan needs Served, DryOff
		/// needs Pregnant, Birth and Abortion need Pregnant or DriedOff, and services need Heat,
		/// PreHeat or Served. Heat needs Served or PreHeat, and EarlyHeat needs DriedOff or
		/// PreHeat. Types without a case, such as DoNotBreed or PostNatalCheck, are reported
		/// through ErrorLog and return false.
		/// </summary>
		public static bool CheckStateChange(eAnimalBreedingState pState, eBreedingEventType pType)
		{
			// there is no restriction on any events when the animal has no state
			if(pState == eAnimalBreedingState.Unset) 
			{
				return true;
			}

			switch(pType) 
			{
				case eBreedingEventType.EarlyHeat:
				{
					if(pState == eAnimalBreedingState.DriedOff   
						|| pState == eAnimalBreedingState.PreHeat  
						) 
					{
						return true;
					}
					break;
				}
				case eBreedingEventType.Heat:
				{
					if(pState == eAnimalBreedingState.Served  
						|| pState == eAnimalBreedingState.PreHeat    
						) 
					{
						return true;
					}
					break;
				}
			
				case eBreedingEventType.AIService:
				{
					if(pState == eAnimalBreedingState.Heat  || pState == eAnimalBreedingState.PreHeat  ||  pState == eAnimalBreedingState.Served  ) 
					{
						return true;
					}
					break;
				}
				case eBreedingEventType.BullService:
				{
					if(pState == eAnimalBreedingState.Heat || pState == eAnimalBreedingState.PreHeat||   pState == eAnimalBreedingState.Served   ) 
					{
						return true;
					}
					break;
				}
				case eBreedingEventType.Scan:
				{
					if(pState == eAnimalBreedingState.Served  ) 
					{
						return true;
					}
					break;
				}
				case eBreedingEventType.Birth:
				{
					if(pState == eAnimalBreedingState.DriedOff ||  pState == eAnimalBreedingState.Pregnant   ) 
					{
						return true;
					}
					break;
				}
				case eBreedingEventType.DryOff:
				{
					if(pState == eAnimalBreedingState.Pregnant  ) 
					{
						return true;
					}
					break;
				}
				case eBreedingEventType.FertilityTreatment:
				{
					return true;
				}
				case eBreedingEventType.Abortion:
				{
					if(pState == eAnimalBreedingState.Pregnant || pState == eAnimalBreedingState.DriedOff  ) 
					{
						return true;
					}
					break;
				}
				default:
				{
					Exception ex = new Exception();
					string message = string.Format("Unrecognised event type {0} ",pType);
					ErrorLog el = new ErrorLog(ex,message);
					break;
				}
			}

			return false;
		}
		#endregion

		#region Routines to list due events by category
		/// <summary>
		/// Returns all of the animal's Due breeding events, each reloaded by BreedingEventID
		/// through its own database read. The list reflects the database before this event is
		/// saved, so it never holds Due events that the same Add call is about to create. For an
		/// edit, it can hold the record being edited, which is why several callers skip their own
		/// ID.
		/// </summary>
		private ArrayList listAllDue(long pInternalAnimalID,int pBreedingStage) 
		{
			ArrayList evList = new ArrayList();
			DataAccess da = new DataAccess();
 
            string lSqlExtra = string.Format(" and B.State = '{0}'", (int)eLifecycleEventState.Due);
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",pInternalAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);
			for(int i = 0; i < da.ds.Tables[0].Rows.Count;i++) 
			{
				BreedingEvent be = new BreedingEvent( (long) da.ds.Tables[0].Rows[i]["BreedingEventID"]);
				evList.Add(be);
			}
			return evList;
		}
		/// <summary>
		/// Returns Due events of one type at one breeding stage, found through a join with Animal.
		/// The NationalID and CurrentBreedingStage columns are requested from DataAccess, but only
		/// BreedingEventID is read here.
		/// </summary>
		private ArrayList listAllDue(long pInternalAnimalID,int pBreedingStage,eBreedingEventType pType) 
		{
			ArrayList evList = new ArrayList();
			DataAccess da = new DataAccess();
 
			string lSqlExtra = string.Format("AND BreedingEvent.BreedingStage = '{0}' and LifeCycleRecord.State = '{1}' and BreedingEvent.EventType = '{2}'"
                , pBreedingStage, (int)eLifecycleEventState.Due, (int)pType);
			da.LoadDoubleJoinDatabaseTable("InternalAnimalID","LifecycleEventID","Animal.InternalAnimalID",pInternalAnimalID,"Animal","LifeCycleRecord","BreedingEvent",lSqlExtra
				,"NationalID","CurrentBreedingStage");

			for(int i = 0; i < da.ds.Tables[0].Rows.Count;i++) 
			{
				BreedingEvent be = new BreedingEvent( (long) da.ds.Tables[0].Rows[i]["BreedingEventID"]);
				evList.Add(be);
			}
			return evList;
		}
		/// <summary>
		/// Returns the animal's Due events of one type at any stage. The scan and TORROVEL methods
		/// use it to clear Due heats and scans.
		/// </summary>
		private ArrayList listAllDue(long pInternalAnimalID,eBreedingEventType pType) 
		{
			ArrayList evList = new ArrayList();
			DataAccess da = new DataAccess();
 
			string lSqlExtra = string.Format("and LifeCycleRecord.State = '{0}' and BreedingEvent.EventType = '{1}'"
                , (int)eLifecycleEventState.Due, (int)pType);
			da.LoadDoubleJoinDatabaseTable("InternalAnimalID","LifecycleEventID","Animal.InternalAnimalID",pInternalAnimalID,"Animal","LifeCycleRecord","BreedingEvent",lSqlExtra
				,"NationalID","CurrentBreedingStage");

			for(int i = 0; i < da.ds.Tables[0].Rows.Count;i++) 
			{
				BreedingEvent be = new BreedingEvent( (long) da.ds.Tables[0].Rows[i]["BreedingEventID"]);
				evList.Add(be);
			}
			return evList;
		}
		#endregion
        #region handle birth events which trigger the birth 
        /// <summary>
        /// Records a calving with a live calf. It takes the stage from the dam and either allocates
        /// IDs for a new entry or checks that an edit was loaded for this dam. It parses the
        /// service type and birth difficulty by enum name, builds the calf Animal from the calf
        /// details and links it through childInternalAnimalID, and queues the dam's other Due
        /// events for deletion. The optional scores go to the calf or to this record's docility and
        /// malrepresentation fields.
        /// </summary>
        public void AddBirthEvent(long pInternalAnimalID, string pNationalID, string pSex, string pColour, string pBreed
            , string pDateOfBirth, string pEarOfTagging, string pName, string pDoneBy, string pBirthDifficulty , string pAfterBirthDelivered
            , string pBreeding, string pNotes, string pSireName, string pSireNationalID, string pServiceTreatType, bool pNewEntry
            , bool pMultipleBirth, bool pUpdateAphis, bool pRemoveFromBCM, bool pRegHolstein, string pSRGrade
            , string pTwinInfo, long pSireStockID, string pConceptionDate, string pSerialNumber, long pBreedSocietyInfoID, bool pUpdateBcms
            , string pFreezeBrand, int calfVigour = 0, int calfSize = 0, bool birthMalrepresentation = false
            , int birthDocility = 0)
        {
            // The type check only reports through ErrorLog; nothing on this path returns or
            // throws.
            if (this.eventType != (int)eBreedingEventType.Birth)
            {
                Exception ex = new Exception();
                string message = string.Format("Bad call to add BirthEvent");
                ErrorLog el = new ErrorLog(ex, message);
            }

            this.breedingStage = getBreedingStage(pInternalAnimalID);
            this.malrepresentation = birthMalrepresentation;
            this.docilityScore = birthDocility;

            // A new entry gets new IDs and uses the birth date as its due date. An edit must
            // already hold a non-zero ID, the Event record type and this same dam; any mismatch is
            // reported.
            if (pNewEntry)
            {
                IDManager clm = new IDManager("BreedingEventID");
                this.breedingEventID = clm.CurrentID;
                this.eventID = breedingEventID;
                this.internalAnimalID = pInternalAnimalID;
                this.dueDate = Conversion.StringToDate(pDateOfBirth);
                clm = new IDManager("LifecycleEventID");
                this.lifecycleEventID = clm.CurrentID;
                this.type = (int)eLifecycleEventType.Event;
            }
            else if (this.breedingEventID == 0 || this.type != (int)eLifecycleEventType.Event || this.internalAnimalID != pInternalAnimalID)
            {
                Exception ex = new Exception();
                string message = string.Format("Wrong instance info loaded for Add Birth Event ID {0} "
                    , this.breedingEventID);
                ErrorLog el = new ErrorLog(ex, message);
            }

            this.nameOfService = pSireName;
            this.nameBullPresent = pSireName;
            this.earTagBullPresent = pSireNationalID;
            try
            {
                // Enum.Parse accepts a member name or a numeric string. An unknown or null value
                // throws; the exception is logged here and serviceTreatType keeps its earlier
                // value, which is then cast and passed to the calf.
                this.serviceTreatType = (int)Enum.Parse(typeof(eServiceTreatType), pServiceTreatType);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error when converting service type {0} to enum  "
                    , pServiceTreatType);
                ErrorLog el = new ErrorLog(ex, message);
            }

            this.doneBy = pDoneBy;
            this.doneDate = Conversion.StringToDate(pDateOfBirth);
            this.notes = pNotes;

            if (pMultipleBirth)
            {
                // The twin flag only extends the notes here and, further down, keeps the dam's
                // stage unchanged. It adds no second calf.
                this.notes = this.notes + ". Part of a twin calving";
            }

            this.state = (int)eLifecycleEventState.Done;
            // Any value other than the exact string "Yes" leaves afterBirthDelivered as it was.
            if (pAfterBirthDelivered == "Yes")
            {
                this.afterBirthDelivered = (int)eYesNo.Yes;
            }
            try
            {
                this.birthDifficulty = (int)Enum.Parse(typeof(eBirthDifficulty), pBirthDifficulty);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error when converting birth difficulty {0} to enum  "
                    , pBirthDifficulty);
                ErrorLog el = new ErrorLog(ex, message);
            }
            // The calf is built in memory and childInternalAnimalID takes the ID it holds straight
            // after construction. The calf is only written when toAddAnimalList is replayed on
            // save.
            Animal ani = new Animal(this.internalAnimalID, pNationalID, pSex, pColour, pBreed
               , pDateOfBirth, (eServiceTreatType)this.serviceTreatType, this.nameOfService, this.nameBullPresent, this.earTagBullPresent, pName
               , pEarOfTagging, pUpdateAphis, pRegHolstein, pSRGrade
               , pTwinInfo, pSireStockID,  pConceptionDate,  pSerialNumber,  pBreedSocietyInfoID, pUpdateBcms, pFreezeBrand
               , calfVigour, calfSize);
            if (fromTagList) ani.SetFromTagList();
            this.childInternalAnimalID = ani.InternalAnimalID;

            // The queued deletions skip this record's own ID, so an edited birth that is still
            // among the dam's Due events is not deleted along with the others.
            ArrayList evList = listAllDue(internalAnimalID, breedingStage);
            for (int i = 0; i < evList.Count; i++)
            {
                if (((BreedingEvent)evList[i]).BreedingEventID != this.BreedingEventID) toDeleteEventList.Add(evList[i]);
            }
            this.toAddAnimalList.Add(ani);

            // the completion of a birth event moves the breeding stage up one
            if (!pMultipleBirth)
            {
                // The dam is reloaded, moved to PreHeat at the next stage, and this record is
                // stored with that new stage. For example, a dam at stage 2 gets stage 3 on a
                // single birth, while a pMultipleBirth call leaves both the animal and the record
                // at stage 2.
                ani = new Animal(this.internalAnimalID);
                ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
                ani.CurrentBreedingStage = ani.CurrentBreedingStage + 1;
                this.breedingStage = ani.CurrentBreedingStage;
                // for calving, history says that the animal is removed from BCM for breeding,
                // but the breeding stages and history are updated
                if (pRemoveFromBCM)
                {
                    ani.UsedForBreeding = 0;
                }
                this.toUpdateAnimalList.Add(ani);
            }
        }


        #region UpdateDam  (Create due birth event)
        /// <summary>
        /// Moves a saved birth from its current dam to pNewAnimalID. The old dam gets a Due birth
        /// dated at this record's DoneDate and drops one stage: she becomes DriedOff while still
        /// above stage 1 and Pregnant otherwise, so stage 3 becomes 2 and DriedOff, and stage 2
        /// becomes 1 and Pregnant. The new dam loses her other Due events and moves to PreHeat at
        /// the next stage, which this record also takes. Call it on a record loaded by ID, then
        /// save with UpdateDatabase.
        /// </summary>
        public void UpdateDam(long pNewAnimalID)
        {
            // Update the new dam
            BreedingEvent be = new BreedingEvent(eBreedingEventType.Birth);
            be.CreateEventDue(this.internalAnimalID, this.DoneDate);
            this.toAddEventList.Add(be);

            Animal oldMother = new Animal(this.internalAnimalID);
            oldMother.CurrentBreedingStage = oldMother.CurrentBreedingStage - 1;
            if (oldMother.CurrentBreedingStage > 1)
            {
                oldMother.BreedingState = (int)eAnimalBreedingState.DriedOff;
            }
            else
            {
                oldMother.BreedingState = (int)eAnimalBreedingState.Pregnant;
            }
            this.toUpdateAnimalList.Add(oldMother);

            // The switch of internalAnimalID has to come after the old dam's changes are queued,
            // because those steps read this.internalAnimalID.
            this.internalAnimalID = pNewAnimalID;

            ArrayList evList = listAllDue(this.internalAnimalID, this.breedingStage);
            for (int i = 0; i < evList.Count; i++)
            {
                // just to make sure we don't accidently delete it
                if (((BreedingEvent)evList[i]).BreedingEventID != this.BreedingEventID) this.toDeleteEventList.Add(evList[i]);
            }
            Animal newAni = new Animal(this.internalAnimalID);
            newAni.BreedingState =(int) eAnimalBreedingState.PreHeat;
            newAni.CurrentBreedingStage = newAni.CurrentBreedingStage + 1;
            this.breedingStage = newAni.CurrentBreedingStage;
            // for calving, history says that the animal is removed from BCM for breeding,
            // but the breeding stages and history are updated

            this.toUpdateAnimalList.Add(newAni);
        }
        #endregion

        /// <summary>
        /// Records a birth without creating offspring: new IDs, DoneDate and DueDate from
        /// pDoneDate, afterbirth Yes and the Done state. An exact duplicate stops it. Otherwise all
        /// of the animal's Due events are queued for deletion and the animal moves to PreHeat at
        /// the next stage, whether or not later Done events exist.
        /// </summary>
        public void AddSheepBirthEvent(long pInternalAnimalID, string pDoneDate, string pDoneBy 
            , string pNotes, string pBirthDifficulty )
        {
            if (this.eventType != (int)eBreedingEventType.Birth)
            {
                Exception ex = new Exception();
                string message = string.Format("Bad call to add BirthEvent");
                ErrorLog el = new ErrorLog(ex, message);
            }

            IDManager clm = new IDManager("BreedingEventID");
            this.breedingEventID = clm.CurrentID;
            this.eventID = breedingEventID;
            this.internalAnimalID = pInternalAnimalID;
            this.doneDate = Conversion.StringToDate(pDoneDate);
            this.dueDate = this.doneDate;
            clm = new IDManager("LifecycleEventID");
            this.lifecycleEventID = clm.CurrentID;
            this.type = (int)eLifecycleEventType.Event;
            this.afterBirthDelivered = (int)eYesNo.Yes;
            // Unlike AddBirthEvent, there is no try block here, so an unknown birth difficulty
            // name throws out of the method.
            this.birthDifficulty = (int)Enum.Parse(typeof(eBirthDifficulty), pBirthDifficulty);
            this.notes = pNotes;
            this.state = (int)eLifecycleEventState.Done;
            this.doneBy = pDoneBy;

            if (checkIfDuplicate()) 
            {
                this.isDuplicate = true;
                return;
            }

            Animal ani = new Animal(internalAnimalID);
            ArrayList evList = listAllDue(internalAnimalID, ani.CurrentBreedingStage);
            for (int i = 0; i < evList.Count; i++)
            {
                this.toDeleteEventList.Add(evList[i]);
            }

            ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
            ani.CurrentBreedingStage = ani.CurrentBreedingStage + 1;
            this.breedingStage = ani.CurrentBreedingStage;

            this.toUpdateAnimalList.Add(ani);

        }
        /// <summary>
        /// Forwards with afterbirth "Yes", cross flag "0" and all scores 0.
        /// </summary>
        public void AddSheepBirthEventWithLamb(long pInternalAnimalID, string pDoneDate, string pDoneBy
            , string pNotes, string pBirthDifficulty, string pWysIwygID, string pSex, string pBreed
            , string pSireNationalID)
        {
            AddSheepBirthEventWithLamb(pInternalAnimalID,pDoneDate, pDoneBy
            , pNotes, pBirthDifficulty, pWysIwygID, pSex, pBreed, pSireNationalID, "Yes" ,"0",0,0,0,0);
            
        }

        /// <summary>
        /// Forwards with the supplied afterbirth and cross values and all scores 0.
        /// </summary>
        public void AddSheepBirthEventWithLamb(long pInternalAnimalID, string pDoneDate, string pDoneBy
            , string pNotes, string pBirthDifficulty, string pWysIwygID, string pSex, string pBreed
            , string pSireNationalID, string pAfterBirthDelivered, string pIsCross)
        {
            AddSheepBirthEventWithLamb(pInternalAnimalID,pDoneDate, pDoneBy
            , pNotes, pBirthDifficulty, pWysIwygID, pSex, pBreed, pSireNationalID,pAfterBirthDelivered,pIsCross,0,0,0,0);
            
        }

        /// <summary>
        /// Passes pCongenitalDefect and pSiblingInfo on as the pLambingEase and pSiblingInfo
        /// arguments of the full overload, with vigour and inturned eyelids set to 0.
        /// </summary>
        public void AddSheepBirthEventWithLamb(long pInternalAnimalID, string pDoneDate, string pDoneBy
            , string pNotes, string pBirthDifficulty, string pWysIwygID, string pSex, string pBreed
            , string pSireNationalID, string pAfterBirthDelivered, string pIsCross, int  pCongenitalDefect,int pSiblingInfo)
        {
            AddSheepBirthEventWithLamb(pInternalAnimalID,pDoneDate, pDoneBy
            , pNotes, pBirthDifficulty, pWysIwygID, pSex, pBreed, pSireNationalID,pAfterBirthDelivered,pIsCross,pCongenitalDefect,pSiblingInfo,0,0);
            
        }



        /// <summary>
        /// Records a birth for the dam together with one new offspring Animal. Birth difficulty
        /// here is a number parsed with int.Parse, not an enum name. Before the dam is changed, the
        /// offspring tag prefixed with "UK" must pass the herd's CheckAlwaysUniqueEarTag; a clash
        /// marks the event as a duplicate, so nothing is saved. The dam then loses all Due events
        /// and moves to PreHeat at the next stage, and the offspring is queued with its scores.
        /// </summary>
        public void AddSheepBirthEventWithLamb(long pInternalAnimalID, string pDoneDate, string pDoneBy
            , string pNotes, string pBirthDifficulty, string pWysIwygID, string pSex, string pBreed
            , string pSireNationalID, string pAfterBirthDelivered, string pIsCross, int  pLambingEase,
			int pSiblingInfo, int pVigour, int pInturnedEyelids)
        {
            if (this.eventType != (int)eBreedingEventType.Birth)
            {
                Exception ex = new Exception();
                string message = string.Format("Bad call to add BirthEvent");
                ErrorLog el = new ErrorLog(ex, message);
            }

            IDManager clm = new IDManager("BreedingEventID");
            this.breedingEventID = clm.CurrentID;
            this.eventID = breedingEventID;
            this.internalAnimalID = pInternalAnimalID;
            this.doneDate = Conversion.StringToDate(pDoneDate);
            this.dueDate = this.doneDate;
            clm = new IDManager("LifecycleEventID");
            this.lifecycleEventID = clm.CurrentID;
            this.type = (int)eLifecycleEventType.Event;
            if (pAfterBirthDelivered == "Yes")
            {
                this.afterBirthDelivered = (int)eYesNo.Yes;
            }

            this.birthDifficulty = int.Parse(pBirthDifficulty);
            this.notes = pNotes;
            this.state = (int)eLifecycleEventState.Done;
            this.doneBy = pDoneBy;
            Animal ani = new Animal(internalAnimalID);
            // The herd row is read once for its type. HerdType Goat decides whether the offspring
            // gets a freeze brand below.
            Herd mer = new Herd(ani.InternalHerdID);
            bool isGoat = false;
            if ((eAnimalType)mer.ViewHerd()["HerdType"] == eAnimalType.Goat)
            {
                isGoat = true;
            }
            // Do not allow someone to enter duplicate ear tag 
            if (!mer.CheckAlwaysUniqueEarTag("UK" + pWysIwygID,0))
            {
                this.isDuplicate = true;
                return;
            }
            ArrayList evList = listAllDue(internalAnimalID, ani.CurrentBreedingStage);
            for (int i = 0; i < evList.Count; i++)
            {
                this.toDeleteEventList.Add(evList[i]);
            }

            ani.BreedingState = (int)eAnimalBreedingState.PreHeat;
            ani.CurrentBreedingStage = ani.CurrentBreedingStage + 1;
            this.breedingStage = ani.CurrentBreedingStage;

            this.toUpdateAnimalList.Add(ani);

            // The dam's NationalID and herd and this DoneDate are passed to the offspring
            // constructor. int.Parse on pIsCross throws for non-numeric text, after the dam
            // changes have already been queued on this instance.
            Animal lamb = new Animal(ani.NationalID, pWysIwygID, pSex, pSireNationalID, pBreed, ani.InternalHerdID, this.doneDate);
            lamb.IsCross = int.Parse(pIsCross);
            lamb.LambingEase = pLambingEase;
            lamb.SiblingInfo = pSiblingInfo;
            lamb.VigourScore = pVigour;
			lamb.InturnedEyelids = pInturnedEyelids;
            if (isGoat)
            {
                lamb.FreezeBrand = Animal.GetShortTag(pWysIwygID).ToString();
            }
            this.childInternalAnimalID = lamb.InternalAnimalID;
            this.toAddAnimalList.Add(lamb);
        }
        #endregion

        #region Historic birth
        /// <summary>
        /// Runs the five-argument version, then parses the birth difficulty on top. Because the
        /// parse runs afterwards, it happens even when a duplicate was flagged, which has no effect
        /// since a duplicate is never saved.
        /// </summary>
        public void AddHistoricBirthEvent(long pInternalAnimalID, string pDoneDate,string pDoneBy,string pNotes
			,bool pAddCurrentLactation,string pAfterBirthDelivered,string pBirthDifficulty)
		{
			if(this.eventType != (int) eBreedingEventType.Birth) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to add historic BirthEvent");
				ErrorLog el = new ErrorLog(ex, message);
			}

            this.AddHistoricBirthEvent(pInternalAnimalID, pDoneDate, pDoneBy, pNotes, pAddCurrentLactation);

			if(pAfterBirthDelivered == "Yes") 
			{
                this.afterBirthDelivered = (int)eYesNo.Yes;
			}

			try 
			{
                this.birthDifficulty = (int)Enum.Parse(typeof(eBirthDifficulty), pBirthDifficulty);
			}
			catch(Exception ex) 
			{
				string message = string.Format("Error when converting birth difficulty {0} to enum  "
					,pBirthDifficulty);
				ErrorLog el = new ErrorLog(ex, message);
			}
		}

		/// <summary>
		/// Records a back-dated birth with new IDs and the Done state. After the duplicate check,
		/// the dam's Due events are deleted and her stage advanced only if nothing Done is recorded
		/// after this date. An older birth is stored as history only and leaves the animal
		/// untouched.
		/// </summary>
		public void AddHistoricBirthEvent(long pInternalAnimalID, string pDoneDate,string pDoneBy,string pNotes,bool pAddCurrentLactation)
		{
			if(this.eventType != (int) eBreedingEventType.Birth) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to add historic BirthEvent");
				ErrorLog el = new ErrorLog(ex, message);
			}

			IDManager clm = new IDManager("BreedingEventID");
			this.breedingEventID = clm.CurrentID;
			this.eventID = breedingEventID;
			this.internalAnimalID = pInternalAnimalID;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			this.dueDate = this.doneDate;
			clm = new IDManager("LifecycleEventID");
			this.lifecycleEventID = clm.CurrentID;
			this.type = (int) eLifecycleEventType.Event;
			this.notes = pNotes;
			this.state = (int) eLifecycleEventState.Done;
			this.afterBirthDelivered = (int) eYesNo.Yes;
			this.doneBy = pDoneBy;

			if(checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}

			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				Animal ani = new Animal(internalAnimalID);

				// for historic calving, history says that the animal is removed from BCM for breeding,
				ArrayList evList = listAllDue(internalAnimalID,ani.CurrentBreedingStage);
				for(int i = 0;i<evList.Count;i++) 
				{
					this.toDeleteEventList.Add(evList[i]);
				}

                ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
				ani.CurrentBreedingStage = ani.CurrentBreedingStage + 1;
				this.breedingStage = ani.CurrentBreedingStage;
				this.toUpdateAnimalList.Add(ani);
			}
		}
        /// <summary>
        /// Follows the same flow as the five-argument historic birth, plus parsed afterbirth and
        /// birth difficulty values, and creates no offspring. The difficulty is parsed before the
        /// duplicate check, so a bad name is logged even for a duplicate.
        /// </summary>
        public void AddBirthEventNoChildren(long pInternalAnimalID, string pDoneDate, string pDoneBy, string pNotes, string pBirthDifficulty, string pAfterBirthDelivered)
        {
            if (this.eventType != (int)eBreedingEventType.Birth)
            {
                Exception ex = new Exception();
                string message = string.Format("Bad call to add BirthEvent");
                ErrorLog el = new ErrorLog(ex, message);
            }

            IDManager clm = new IDManager("BreedingEventID");
            this.breedingEventID = clm.CurrentID;
            this.eventID = breedingEventID;
            this.internalAnimalID = pInternalAnimalID;
            this.doneDate = Conversion.StringToDate(pDoneDate);
            this.dueDate = this.doneDate;
            clm = new IDManager("LifecycleEventID");
            this.lifecycleEventID = clm.CurrentID;
            this.type = (int)eLifecycleEventType.Event;
            this.notes = pNotes;
            this.state = (int)eLifecycleEventState.Done;
            this.doneBy = pDoneBy;

            if (pAfterBirthDelivered == "Yes")
            {
                this.afterBirthDelivered = (int)eYesNo.Yes;
            }
            try
            {
                this.birthDifficulty = (int)Enum.Parse(typeof(eBirthDifficulty), pBirthDifficulty);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error when converting birth difficulty {0} to enum  "
                    , pBirthDifficulty);
                ErrorLog el = new ErrorLog(ex, message);
            }

            if (checkIfDuplicate())
            {
                this.isDuplicate = true;
                return;
            }

            if (IsLatestEvent(pInternalAnimalID, doneDate))
            {
                Animal ani = new Animal(internalAnimalID);

                // for historic calving, history says that the animal is removed from BCM for breeding,
                ArrayList evList = listAllDue(internalAnimalID, ani.CurrentBreedingStage);
                for (int i = 0; i < evList.Count; i++)
                {
                    this.toDeleteEventList.Add(evList[i]);
                }

                ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
                ani.CurrentBreedingStage = ani.CurrentBreedingStage + 1;
                this.breedingStage = ani.CurrentBreedingStage;
                this.toUpdateAnimalList.Add(ani);
            }
        }

		/// <summary>
		/// Builds one birth in a sequence of historic births, passing the stage along through
		/// pBreedStageIn and pBreedStageOut. A pDoneDate equal, as text, to pPreviousDoneDate
		/// counts as part of a multiple birth and keeps the stage; any other date adds one.
		/// Example: in = 2 with a new date, not the last birth, gives record stage 3 and out = 3.
		/// The next call on the same date keeps 3. A final call sets the animal's
		/// CurrentBreedingStage to the record's stage, clears its Due events and returns 0. A
		/// duplicate returns out equal to in.
		/// </summary>
		public void AddAutoHistoricBirthEvent(long pInternalAnimalID, string pDoneDate
			,string pPreviousDoneDate,string pNotes,int pBreedStageIn,out int pBreedStageOut,bool pLastBirth)
		{
			if(this.eventType != (int) eBreedingEventType.Birth) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to add BirthEvent");
				ErrorLog el = new ErrorLog(ex, message);
			}

			IDManager clm = new IDManager("BreedingEventID");
			this.breedingEventID = clm.CurrentID;
			this.eventID = breedingEventID;
			this.internalAnimalID = pInternalAnimalID;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			this.dueDate = this.doneDate;
			clm = new IDManager("LifecycleEventID");
			this.lifecycleEventID = clm.CurrentID;
			this.type = (int) eLifecycleEventType.Event;
			this.notes = pNotes;
			this.state = (int) eLifecycleEventState.Done;
			this.afterBirthDelivered = (int) eYesNo.Yes;
			// Imported births get a fixed Superb difficulty and a delivered afterbirth; no input
			// is parsed for them.
			this.birthDifficulty = (int) eBirthDifficulty.Superb;

			pBreedStageOut = pBreedStageIn;

			if(checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}

			// The dates are compared as strings, so the same day written in two formats counts as
			// two separate births.
			if(pDoneDate == pPreviousDoneDate) 
			{
				this.notes = this.notes + ". Part of a multiple calving";
				pBreedStageOut = pBreedStageIn;
				this.breedingStage = pBreedStageIn;
			}
			else 
			{
				this.breedingStage = pBreedStageIn + 1;
			}

			// Only the last birth of a sequence touches the animal, so the animal is written once
			// with the final stage.
			if(pLastBirth == true) 
			{
				Animal ani = new Animal(internalAnimalID);

				// for historic calving, history says that the animal is removed from BCM for breeding,
				ArrayList evList = listAllDue(internalAnimalID,ani.CurrentBreedingStage);
				for(int i = 0;i<evList.Count;i++) 
				{
					this.toDeleteEventList.Add(evList[i]);
				}

				ani.CurrentBreedingStage = this.breedingStage;
				this.toUpdateAnimalList.Add(ani);
				pBreedStageOut = 0;
			}
			else 
			{
				pBreedStageOut = this.breedingStage;
			}
		}
		#endregion
		#region process NMRs

		/// <summary>
		/// Imports a back-dated birth with an explicit stage. The duplicate check runs before any
		/// ID is requested. If nothing Done is recorded after the date, the animal takes
		/// pBreedStage and PreHeat, and its Due events are queued for deletion.
		/// </summary>
		public void AddTORROVELHistoricBirthEvent(long pInternalAnimalID, DateTime pDoneDate, string pNotes, int pBreedStage)
		{
			if(this.eventType != (int) eBreedingEventType.Birth) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to add TORROVEL BirthEvent");
				ErrorLog el = new ErrorLog(ex, message);
			}

			this.internalAnimalID = pInternalAnimalID;
			this.doneDate = pDoneDate;
			this.type = (int) eLifecycleEventType.Event;

			if(checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}

			IDManager clm = new IDManager("BreedingEventID");
			this.breedingEventID = clm.CurrentID;
			this.eventID = breedingEventID;
			this.dueDate = pDoneDate;
			clm = new IDManager("LifecycleEventID");
			this.lifecycleEventID = clm.CurrentID;
			this.notes =pNotes;
			this.state = (int)eLifecycleEventState.Done;
			this.afterBirthDelivered = (int)eYesNo.Yes;
			this.birthDifficulty = (int)eBirthDifficulty.Superb;

			this.breedingStage = pBreedStage;

			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				Animal ani = new Animal(internalAnimalID);
				ani.CurrentBreedingStage = this.breedingStage;
                ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
				this.toUpdateAnimalList.Add(ani);

				// listAllDue reads the database, so it sees the animal's current Due events even
				// though the new stage is only queued.
				ArrayList evList = listAllDue(ani.InternalAnimalID,ani.CurrentBreedingStage);
				for(int i = 0;i<evList.Count;i++) 
				{
					this.toDeleteEventList.Add(evList[i]);

				}
			}
		}		
		#endregion 
		/// <summary>
		/// Treats this event's DoneDate as the service date. Due scans and heats are queued for
		/// deletion, and a dummy positive scan is queued, dated inside
		/// AddHistoricDummyPositiveScanEvent by the herd's service-to-scan increment. The passed
		/// animal is then set to Pregnant.
		/// </summary>
		private void confirmTORROVELAnimalPregnant(Animal pAni)
		{
			ArrayList scanList = listAllDue(pAni.InternalAnimalID,eBreedingEventType.Scan);
			for(int i = 0;i<scanList.Count;i++) 
			{
				this.toDeleteEventList.Add(scanList[i]);
			}

			ArrayList heatList = listAllDue(pAni.InternalAnimalID,eBreedingEventType.Heat);
			for(int i = 0;i<heatList.Count;i++) 
			{
				this.toDeleteEventList.Add(heatList[i]);
			}

			BreedingEvent scanE = new BreedingEvent(eBreedingEventType.Scan);
			scanE.AddHistoricDummyPositiveScanEvent(pAni.InternalAnimalID,this.doneDate,"Dummy from Milk record PD data","");
			this.toAddEventList.Add(scanE);
			pAni.BreedingState =(int) eAnimalBreedingState.Pregnant;
			this.toUpdateAnimalList.Add(pAni);

		}

		/// <summary>
		/// The negative counterpart: it deletes Due scans, the Due dry-off and birth if present,
		/// and Due heats dated before this DoneDate. It then queues a dummy negative scan and sets
		/// the animal to PreHeat.
		/// </summary>
		private void confirmTORROVELAnimalNotPregnant(Animal pAni)
		{
			ArrayList scanList = listAllDue(pAni.InternalAnimalID,eBreedingEventType.Scan);
			for(int i = 0;i<scanList.Count;i++) 
			{
				this.toDeleteEventList.Add(scanList[i]);
			}

			BreedingEvent dotE = new BreedingEvent(pAni.InternalAnimalID,eBreedingEventType.DryOff);
			BreedingEvent calvE = new BreedingEvent(pAni.InternalAnimalID,eBreedingEventType.Birth);
			if(dotE.DoesExist()) this.toDeleteEventList.Add(dotE);
			if(calvE.DoesExist()) this.toDeleteEventList.Add(calvE);

			ArrayList heatList = listAllDue(pAni.InternalAnimalID,eBreedingEventType.Heat);
			for(int i = 0;i<heatList.Count;i++) 
			{
				// only delete the ones that from the past
				if(((BreedingEvent) heatList[i]).DueDate.CompareTo(this.DoneDate) < 0) 
				{
					this.toDeleteEventList.Add(heatList[i]);
				}
			}

			BreedingEvent scanE = new BreedingEvent(eBreedingEventType.Scan);
			scanE.AddHistoricDummyNegativeScanEvent(pAni.InternalAnimalID,this.doneDate,"Dummy from Milk record PD data","");
			this.toAddEventList.Add(scanE);
			pAni.BreedingState =(int) eAnimalBreedingState.PreHeat;
			this.toUpdateAnimalList.Add(pAni);
		}

		#region Process TORROVEL Service event
		/// <summary>
		/// Imports an AI service. After its own duplicate check, it hands over to AddAIServiceEvent
		/// as a new entry with cost "0" and no DoneBy. The date travels as ToShortDateString text
		/// and is read back by Conversion.StringToDate, so both must use the same date format.
		/// </summary>
		public void AddTORROVELHistoricAIEvent(long pInternalAnimalID, DateTime pDoneDate, string pNameOfService,int pPDStatus)
		{
			Animal ani = new Animal(pInternalAnimalID);

			if(this.eventType != (int) eBreedingEventType.AIService) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to add TORROVEL AIEvent");
				ErrorLog el = new ErrorLog(ex, message);
			}

			this.internalAnimalID = pInternalAnimalID;
			this.doneDate = pDoneDate;
			this.type = (int) eLifecycleEventType.Event;

			if(checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}

			this.AddAIServiceEvent(pInternalAnimalID,pDoneDate.ToShortDateString(),"","0",pNameOfService,"",true);
		}
		#endregion
        #region handle eBreedinEventType.DryOff 
        /// <summary>
        /// Records a dry-off, optionally with the medicine used. A non-zero pMedicalStockID creates
        /// a VetinaryTreatment, links its ID through relatedVetTreatmentID and queues it for
        /// saving. If no later Done event exists, the Due dry-off (other than this one), the Due
        /// scan and the Due heat are queued for deletion and the animal becomes DriedOff; the Due
        /// birth is kept.
        /// </summary>
        public void AddDryOffEvent(long pInternalAnimalID, long pMedicalStockID, string pDateOfUse,
			string pPersonAdministered, string pQuantityOfMedicineUsed, string pNotes, bool pNewEntry)
		{
			if(this.eventType != (int) eBreedingEventType.DryOff) 
			{
				Exception e = new Exception();
				string m = string.Format("Bad call to addDryOffEvent ");
				ErrorLog el = new ErrorLog(e, m);
			}

			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			if(pNewEntry) 
			{
				IDManager clm = new IDManager("BreedingEventID");
				this.breedingEventID = clm.CurrentID;
				this.eventID = breedingEventID;
				this.internalAnimalID = pInternalAnimalID;
				this.dueDate = Conversion.StringToDate(pDateOfUse);
				clm = new IDManager("LifecycleEventID");
				this.lifecycleEventID = clm.CurrentID;
				this.type = (int) eLifecycleEventType.Event;
			}
			else if(this.breedingEventID == 0 || this.type != (int) eLifecycleEventType.Event || this.internalAnimalID != pInternalAnimalID) 
			{
				Exception e = new Exception();
				string m = string.Format("Wrong instance info loaded for AddDryOffEvent ID {0} "
					,this.breedingEventID);
				ErrorLog el = new ErrorLog(e, m);
			}

			this.doneBy = pPersonAdministered;
			this.state = (int) eLifecycleEventState.Done;
			this.doneDate = Conversion.StringToDate(pDateOfUse);

			// optional (if used) relating medicine supply to the treatment
			if(pMedicalStockID != 0) 
			{
				VetinaryTreatment dvt = new VetinaryTreatment(this.internalAnimalID,pMedicalStockID,
					pDateOfUse,pPersonAdministered,pDateOfUse,pQuantityOfMedicineUsed
					,pNotes,"Dry Off",0,0,null);
				this.relatedVetTreatmentID = dvt.VetinaryEventID;
				this.toAddVetList.Add(dvt);
			}
			// by this point we know we have updated relevant event with relevant informtion, so not
			// going to get a conflict error, just a duplication
			if(this.checkIfDuplicate()) 
			{
				// A duplicate returns after the vet treatment has been queued, but
				// AddToDatabaseTransaction skips duplicates entirely, so the treatment is not
				// saved either.
				this.isDuplicate = true;
				return;
			}
			this.notes = pNotes;
			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				BreedingEvent dotE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.DryOff);
				if(dotE.DoesExist() && dotE.BreedingEventID != this.breedingEventID) this.toDeleteEventList.Add(dotE);
				// calvE here loads the animal's Due Scan event, not a birth.
				BreedingEvent calvE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.Scan);
				if(calvE.DoesExist()) this.toDeleteEventList.Add(calvE);
				BreedingEvent heatE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.Heat);
				if(heatE.DoesExist()) this.toDeleteEventList.Add(heatE);

				Animal ani = new Animal(this.internalAnimalID);
				ani.BreedingState =(int) eAnimalBreedingState.DriedOff;
				this.toUpdateAnimalList.Add(ani);
			}

		}
		#endregion

		#region handle eBreedingEventType.Abortion 
		/*  i.e. Abortion, just makes a note and resets borning date														*/
		public void AddAbortionEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pObservedBy, bool pUpdateAphis)
		{
			// Abortions are always new entries. When no later Done event exists, the delete queue
			// becomes all of the animal's Due events and the animal returns to PreHeat with its
			// stage unchanged. updateAphis makes the save add an AphisWrite record.
			if(this.eventType != (int) eBreedingEventType.Abortion) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addAbortionEvent ");
				ErrorLog el = new ErrorLog(ex, message);
			}

			this.breedingStage =  getBreedingStage(pInternalAnimalID);
			
			IDManager clm = new IDManager("BreedingEventID");
			this.breedingEventID = clm.CurrentID;
			this.eventID = breedingEventID;
			this.internalAnimalID = pInternalAnimalID;
			this.dueDate = Conversion.StringToDate(pDoneDate);
			clm = new IDManager("LifecycleEventID");
			this.lifecycleEventID = clm.CurrentID;
			this.type = (int) eLifecycleEventType.Event;
			this.observedBy = pObservedBy;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			this.notes = pNotes;
			this.updateAphis = pUpdateAphis;
			this.state = (int) eLifecycleEventState.Done;
			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				// Replaces the delete queue rather than appending to it.
				this.toDeleteEventList = listAllDue(internalAnimalID,breedingStage);
				// This event closes the breeding cycle, removing animal from BCM
				// returning it the PreHeat state
				Animal ani = new Animal(pInternalAnimalID);
				ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
				this.toUpdateAnimalList.Add(ani);
			}
		}		
		#endregion
		#region handle eBreedingEventType.FertilityTreatment / PostNatalCheck
		/// <summary>
		/// Shorter form that always creates a new entry.
		/// </summary>
		public void AddFertilityTreatmentEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pObservedBy, int pDiagnosis, int pTreatment, int pUterianCondition,
			int pOvarianState, int pUterineGrade = 0)
		{
			AddFertilityTreatmentEvent(pInternalAnimalID,pDoneDate,pNotes,pObservedBy,pDiagnosis,
										pTreatment,pUterianCondition,pOvarianState,true, pUterineGrade);

		}		
		/// <summary>
		/// Records a fertility treatment. For a new entry, a Done treatment with the same date,
		/// treatment and diagnosis stops it, so different treatments on the same day are all kept.
		/// IDs are allocated only after that check and after the latest-event test. That test
		/// replaces the delete queue with all Due events and sets PreHeat at the unchanged stage.
		/// </summary>
		public void AddFertilityTreatmentEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pObservedBy, int pDiagnosis, int pTreatment, int pUterianCondition,
			int pOvarianState, bool pNewEntry, int pUterineGrade=0)
		{
			if(this.eventType != (int) eBreedingEventType.FertilityTreatment) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addFertilityTreatmentEvent ");
				ErrorLog el = new ErrorLog(ex, message);
			}

			this.breedingStage =  getBreedingStage(pInternalAnimalID);
			this.type = (int) eLifecycleEventType.Event;
			this.observedBy = pObservedBy;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			this.internalAnimalID = pInternalAnimalID;
			this.fertilityTreatment = pTreatment;
			this.fertilityDiagnosis = pDiagnosis;
			// do not mind duplication if this is the case
			if(this.checkIfDuplicate() & pNewEntry) 
			{
				// The single & runs checkIfDuplicate for edits too, but only a new entry is
				// rejected. An edited record would otherwise match its own saved row.
				this.isDuplicate = true;
				return;
			}

			// test if outofdate event
			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				Animal ani = new Animal(internalAnimalID);
				this.toDeleteEventList = listAllDue(internalAnimalID,ani.CurrentBreedingStage);

				ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
				this.breedingStage = ani.CurrentBreedingStage;
				this.toUpdateAnimalList.Add(ani);
			}
			// A new entry gets its IDs only here, after the duplicate and state decisions have
			// been made with the fields set above.
			if(pNewEntry) 
			{
				IDManager clm = new IDManager("BreedingEventID");
				this.breedingEventID = clm.CurrentID;
				this.eventID = breedingEventID;
				this.internalAnimalID = pInternalAnimalID;
				this.dueDate = Conversion.StringToDate(pDoneDate);
				clm = new IDManager("LifecycleEventID");
				this.type = (int) eLifecycleEventType.Event;
				this.lifecycleEventID = clm.CurrentID;
			}

			this.notes = pNotes;
			this.state = (int) eLifecycleEventState.Done;
			this.ovarianState = pOvarianState;
			this.uterianCondition = pUterianCondition;
			this.uterineGrade = pUterineGrade;

		}

		/// <summary>
		/// Forwards with uterine condition, ovarian state and grade 0, through the overload that
		/// marks it a new entry.
		/// </summary>
		public void AddFertilityTreatmentEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pObservedBy, int pDiagnosis, int pTreatment)
		{
			AddFertilityTreatmentEvent(pInternalAnimalID,pDoneDate,pNotes,pObservedBy,pDiagnosis,
				pTreatment,0,0,0);

		}
		/// <summary>
		/// Forwards with uterine condition and ovarian state 0 and keeps the caller's pNewEntry.
		/// </summary>
		public void AddFertilityTreatmentEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pObservedBy, int pDiagnosis, int pTreatment,bool pNewEntry)
		{
			AddFertilityTreatmentEvent(pInternalAnimalID,pDoneDate,pNotes,pObservedBy,pDiagnosis,
				pTreatment,0,0, pNewEntry);
		}

		/// <summary>
		/// Always a new entry; the duplicate test uses only the PostNatalCheck type and the date.
		/// As with fertility treatments, a check that is the latest event clears all Due events and
		/// sets PreHeat without changing the stage.
		/// </summary>
		public void AddPostNatalCheckEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pObservedBy, int pUterianCondition, int pOvarianState, 
			int pTreatment, int pDiagnosis, int pUterineGrade=0)
		{
			if(this.eventType != (int) eBreedingEventType.PostNatalCheck) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addPostNatalCheck ");
				ErrorLog el = new ErrorLog(ex, message);
			}

			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			this.internalAnimalID = pInternalAnimalID;
			this.dueDate = Conversion.StringToDate(pDoneDate);
			this.doneDate = Conversion.StringToDate(pDoneDate);
			if(this.checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}

			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				Animal ani = new Animal(internalAnimalID);
				this.toDeleteEventList = listAllDue(internalAnimalID,ani.CurrentBreedingStage);

				ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
				this.breedingStage = ani.CurrentBreedingStage;
				this.toUpdateAnimalList.Add(ani);
			}

			IDManager clm = new IDManager("BreedingEventID");
			this.breedingEventID = clm.CurrentID;
			this.eventID = breedingEventID;
			clm = new IDManager("LifecycleEventID");
			this.lifecycleEventID = clm.CurrentID;
			this.type = (int) eLifecycleEventType.Event;

			this.observedBy = pObservedBy;
			this.notes = pNotes;
			this.state = (int) eLifecycleEventState.Done;
			this.fertilityTreatment = pTreatment;
			this.fertilityDiagnosis = pDiagnosis;
			this.ovarianState = pOvarianState;
			this.uterianCondition = pUterianCondition;
			this.uterineGrade = pUterineGrade;

		}
		#endregion
		#region handle eBreedingEventType.StillBorn 
		/*  i.e. StillBorn, just resets borning date
		 * this only changes the date of born state if this is the animals most recent recorded date of born, or no record exists
		 * pObservedBy is the person who has recorded it, may not have necessarily seen it.
		 * but should return a valid person.
		 * pUpdateAphis only used if incoming animal subject to ExternalInterface aPHIS, in which case value should be TRUE;
		 * When set and state is updated the AphisWrite is updated ready for execting the database transaction
		 * but only checking the animal is ExternalInterface aphis is not undertaken here
		 * */
		public void AddStillBornEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pObservedBy, bool pUpdateAphis)
		{
			// Records a still birth: birth difficulty StillBorn, pObservedBy stored as DoneBy, no
			// offspring and no duplicate check. When it is the latest event, it clears all Due
			// events and moves the dam to PreHeat at the next stage, as a live birth would.
			// pUpdateAphis adds the AphisWrite on save.
			if(this.eventType != (int) eBreedingEventType.Birth) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addStillBornEvent ");
				ErrorLog el = new ErrorLog(ex, message);
			}
			
			IDManager clm = new IDManager("BreedingEventID");
			this.breedingEventID = clm.CurrentID;
			this.eventID = breedingEventID;
			this.internalAnimalID = pInternalAnimalID;
			this.dueDate = Conversion.StringToDate(pDoneDate);
			clm = new IDManager("LifecycleEventID");
			this.lifecycleEventID = clm.CurrentID;
			this.type = (int) eLifecycleEventType.Event;
			this.doneBy = pObservedBy;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			this.notes = pNotes;
			this.updateAphis = pUpdateAphis;
			this.birthDifficulty = (int) eBirthDifficulty.StillBorn;
			this.state = (int) eLifecycleEventState.Done;
			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				Animal ani = new Animal(internalAnimalID);
				this.toDeleteEventList = listAllDue(internalAnimalID,ani.CurrentBreedingStage);

				
				ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
				ani.CurrentBreedingStage = ani.CurrentBreedingStage + 1;
				this.breedingStage = ani.CurrentBreedingStage;
				this.toUpdateAnimalList.Add(ani);
			}
		}		
		#endregion
		#region Scan Outcome handler
		/// <summary>
		/// Records a cattle or goat scan. pResults must be the name eYesNo.Yes or No, or
		/// ePositiveResults Recheck or Death; the last two are stored as No. Any other value is
		/// logged and leaves pregnancyResult as it was. Days pregnant come from pDaysPregnant, or
		/// from seven times the weeks when that is 0. If this is the latest Done event, the Due
		/// scan and Due AI service are cleared, and the branches below set up or remove the
		/// pregnancy Due events.
		/// </summary>
		public void AddScanEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pTreatmentCost, string pResults, string pDoneBy, string pWeeksPregnant,
			string pDryOffDate, bool pNewEntry, int pDaysPregnant, string pSireNationalIDtag="")
		{
			if(this.eventType != (int) eBreedingEventType.Scan) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addScanEvent ");
				ErrorLog el = new ErrorLog(ex, message);
			}

			// state is an important person, so re-detemine sate
			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			earTagBullPresent = pSireNationalIDtag;

			if(pNewEntry) 
			{
				IDManager clm = new IDManager("BreedingEventID");
				this.breedingEventID = clm.CurrentID;
				this.eventID = breedingEventID;
				this.internalAnimalID = pInternalAnimalID;
				this.dueDate = Conversion.StringToDate(pDoneDate);
				clm = new IDManager("LifecycleEventID");
				this.lifecycleEventID = clm.CurrentID;
				this.type = (int) eLifecycleEventType.Event;
			}
			else if(this.breedingEventID == 0 || this.type != (int) eLifecycleEventType.Event || this.internalAnimalID != pInternalAnimalID) 
			{
				Exception ex = new Exception();
				string message = string.Format("Wrong instance info loaded for AddScanEvent ID {0} "
					,this.breedingEventID);
				ErrorLog el = new ErrorLog(ex, message);
			}

			// The save picks up cost and records it against the animal through
			// FarmEnterprise.RecordAnimalCost.
			this.cost = Conversion.StringToDecimal(pTreatmentCost);
			this.doneBy = pDoneBy;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			// do not mind duplication if this is the case
			if(this.checkIfDuplicate() & pNewEntry) 
			{
				this.isDuplicate = true;
				return;
			}
			this.notes = pNotes;
			if(pResults == eYesNo.Yes.ToString()) 
			{
				this.pregnancyResult = (int) eYesNo.Yes;
			}
			else if(pResults == eYesNo.No.ToString()
				|| pResults == ePositiveResults.Recheck.ToString() 
				|| pResults == ePositiveResults.Death.ToString()
				) 
			{
				this.pregnancyResult = (int) eYesNo.No;
			}
			else 
			{
				new ErrorLog(new Exception(),"Bad results value : "+pResults);
			}

			this.state = (int) eLifecycleEventState.Done;
			this.weeksPregnant = Conversion.StringToInt32(pWeeksPregnant);
			if(pDaysPregnant == 0) 
			{
				this.daysPregnant = 7 * this.weeksPregnant;
			}
			else 
			{
				this.daysPregnant  = pDaysPregnant;
			}

			// test if outofdate event
			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				// The dry-off date stays DateTime(0) unless a pDryOffDate is given for a positive
				// scan or one is calculated below. The string "0" marks that no date was supplied.
				DateTime dotDate = new DateTime(0);

				// predefined DoDs
				BreedingEvent dotE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.DryOff);
				if(pDryOffDate != "0" && this.pregnancyResult == (int) eYesNo.Yes) 
				{
					dotDate = Conversion.StringToDate(pDryOffDate);
				}
				BreedingEvent calvE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.Birth);

				// OK to delete all as if an animal has just been scanned then neither AI nor bull should be due.
				BreedingEvent scanE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.Scan);
				if(scanE.DoesExist() && scanE.BreedingEventID != this.breedingEventID) this.toDeleteEventList.Add(scanE);
				BreedingEvent aiE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.AIService);
				if(aiE.DoesExist()) this.toDeleteEventList.Add(aiE);

				if(this.pregnancyResult == (int) eYesNo.Yes) 
				{
					ArrayList heatList = listAllDue(this.internalAnimalID,eBreedingEventType.Heat);
					for(int i = 0;i<heatList.Count;i++) 
					{
						this.toDeleteEventList.Add(heatList[i]);
					}

					// Calculate the dates from the herd's gestation and dry off periods
					Animal dam = new Animal(this.internalAnimalID);
					// Birth due = scan date + herd service-to-birth increment − days already
					// pregnant. With an increment of 280 and a scan showing 6 weeks (42 days), the
					// birth is due 238 days after the scan.
					DateTime calvingDate = doneDate.AddDays((double) (HerdBreedingInfo.GetServiceBirthInc(dam.InternalHerdID) - this.daysPregnant));
					// Without a supplied date, a dry-off is calculated only for animals past stage
					// 1. A stage 1 animal with no date gets no Due dry-off at all, because the
					// next test fails too.
					if(pDryOffDate == "0" && dam.CurrentBreedingStage > 1) 
					{
						dotDate = doneDate.AddDays((double) (HerdBreedingInfo.GetServiceDryOffInc(dam.InternalHerdID) - this.daysPregnant));
					}

					if(pDryOffDate != "0" || dam.CurrentBreedingStage > 1) 
					{
						if(dotE.DoesExist()) 
						{
							dotE.DueDate = dotDate;
							this.toUpdateEventList.Add(dotE);						
						}
						else 
						{
							dotE.CreateEventDue(this.internalAnimalID,dotDate);
							this.toAddEventList.Add(dotE);
						}
					}

					if(calvE.DoesExist()) 
					{
						calvE.DueDate = calvingDate;
						this.toUpdateEventList.Add(calvE);
					}
					else 
					{
						calvE.CreateEventDue(this.internalAnimalID,calvingDate);
						// set dates to stop EStar creating it
						calvE.DueDate = calvingDate;
						this.toAddEventList.Add(calvE);
					}
					Animal ani = new Animal(this.internalAnimalID);
					// An animal already DriedOff keeps that state; any other state becomes
					// Pregnant.
					if(ani.BreedingState != (int) eAnimalBreedingState.DriedOff) 
					{
						ani.BreedingState =(int) eAnimalBreedingState.Pregnant;
					}
					this.toUpdateAnimalList.Add(ani);
				}
				else 
				{
					// everything else may be scanned, served by bull or AI or dried off without creating a due
					// event of the same type. The version of the software removes all due events on entry 
					if(pResults != ePositiveResults.Recheck.ToString()) 
					{		
						// The Due dry-off is deleted only when a pDryOffDate other than "0" was
						// supplied. Heats are deleted only if they were due before this scan, so
						// future heats remain.
						if(pDryOffDate != "0" && dotE.DoesExist()) this.toDeleteEventList.Add(dotE);
						if(calvE.DoesExist()) this.toDeleteEventList.Add(calvE);
						ArrayList evList = listAllDue(this.internalAnimalID,eBreedingEventType.Heat);
						for(int i = 0;i<evList.Count;i++) 
						{
							// only delete the ones that from the past
							if(((BreedingEvent) evList[i]).DueDate.CompareTo(this.DoneDate) < 0) 
							{
								this.toDeleteEventList.Add(evList[i]);
							}
						}
						
						Animal ani = new Animal(this.internalAnimalID);
						ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
						this.toUpdateAnimalList.Add(ani);
					}
					// A recheck requirement means that nothing is deleted because they should still be some due 
					// events that are necessary, but another event needs to be created which requires data entry
					else 
					{
						// A recheck keeps every Due event and adds a new Due scan a week after
						// this one. The notes marker is what CheckAndCorrect looks for later.
						BreedingEvent reScanE = new BreedingEvent(eBreedingEventType.Scan);

						reScanE.CreateEventDue(this.internalAnimalID,doneDate.AddDays(7));
						this.toAddEventList.Add(reScanE);
						this.notes = this.notes + " (Recheck Required)";
					}
				}
			}
		}

		/// <summary>
		/// Converts weeks to days before delegating. int.Parse throws on non-empty, non-numeric
		/// weeks. An empty value passes 0, so the main method falls back to its own
		/// weeks-times-seven calculation.
		/// </summary>
		public void AddScanEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pTreatmentCost, string pResults, string pDoneBy, string pWeeksPregnant,
			string pDryOffDate, bool pNewEntry)
		{
			int daysPregnant = 0;
			if(pWeeksPregnant != "") 
			{
				daysPregnant = int.Parse(pWeeksPregnant) * 7;
			}
			AddScanEvent(pInternalAnimalID,pDoneDate,pNotes,pTreatmentCost,pResults,pDoneBy,pWeeksPregnant,
				pDryOffDate, pNewEntry,daysPregnant);
		}

		/// <summary>
		/// Sheep version of the scan. numInUtero is parsed for a positive result, days pregnant
		/// come from pDaysPregnant or seven times the weeks, there is no dry-off handling, and the
		/// birth due uses a fixed 147 days. Unlike AddScanEvent, a duplicate stops edits as well as
		/// new entries.
		/// </summary>
		public void AddSheepScanEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pTreatmentCost, string pResults, string pDoneBy, string pWeeksPregnant,
			bool pNewEntry, string pNumInUtero, string pDaysPregnant)
		{
			if(this.eventType != (int) eBreedingEventType.Scan) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addScanEvent ");
				ErrorLog el = new ErrorLog(ex, message);
			}

			// state is an important person, so re-detemine sate
			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			if(pNewEntry) 
			{
				IDManager clm = new IDManager("BreedingEventID");
				this.breedingEventID = clm.CurrentID;
				this.eventID = breedingEventID;
				this.internalAnimalID = pInternalAnimalID;
				this.dueDate = Conversion.StringToDate(pDoneDate);
				clm = new IDManager("LifecycleEventID");
				this.lifecycleEventID = clm.CurrentID;
				this.type = (int) eLifecycleEventType.Event;
			}
			else if(this.breedingEventID == 0 || this.type != (int) eLifecycleEventType.Event || this.internalAnimalID != pInternalAnimalID) 
			{
				Exception ex = new Exception();
				string message = string.Format("Wrong instance info loaded for AddScanEvent ID {0} "
					,this.breedingEventID);
				ErrorLog el = new ErrorLog(ex, message);
			}

			this.cost = Conversion.StringToDecimal(pTreatmentCost);
			this.doneBy = pDoneBy;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			// do not mind duplication if this is the case
			if(this.checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}
			this.notes = pNotes;
			if(pResults == eYesNo.Yes.ToString()) 
			{
				this.pregnancyResult = (int) eYesNo.Yes;
				// int.Parse throws when pNumInUtero is empty or not a number on a positive result.
				this.numInUtero = int.Parse(pNumInUtero);
			}
			else if(pResults == eYesNo.No.ToString() 
				|| pResults == ePositiveResults.Recheck.ToString() 
				|| pResults == ePositiveResults.Death.ToString()) 
			{
				this.pregnancyResult = (int) eYesNo.No;
			}
			else 
			{
				new ErrorLog(new Exception(),"Bad results value : "+pResults);
			}

			this.state = (int) eLifecycleEventState.Done;
			this.weeksPregnant = Conversion.StringToInt32(pWeeksPregnant);
			if(pDaysPregnant != "") 
			{
				this.daysPregnant =  Conversion.StringToInt32(pDaysPregnant);
			}
			else 
			{
				this.daysPregnant = this.weeksPregnant * 7;
			}

			// test if outofdate event
			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				// only one event a sheep, so no need for an adhoc dryoff event

				// required for sheep recording info.
				BreedingEvent calvE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.Birth);

				// OK to delete all as if an animal has just been scanned then neither AI nor bull should be due.
				BreedingEvent scanE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.Scan);
				if(scanE.DoesExist() && scanE.BreedingEventID != this.breedingEventID) this.toDeleteEventList.Add(scanE);
				BreedingEvent aiE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.AIService);
				if(aiE.DoesExist()) this.toDeleteEventList.Add(aiE);

				if(this.pregnancyResult == (int) eYesNo.Yes) 
				{
					ArrayList heatList = listAllDue(this.internalAnimalID,eBreedingEventType.Heat);
					for(int i = 0;i<heatList.Count;i++) 
					{
						this.toDeleteEventList.Add(heatList[i]);
					}

					//Calculate the dates based on 147 day gestation period
					DateTime calvingDate = doneDate.AddDays(147 - this.daysPregnant);

					// An existing Due birth within 14 days either side of the new estimate keeps
					// its date; only one further out is moved. For example, 50 days pregnant puts
					// the estimate 97 days after the scan, so an existing Due birth between day 83
					// and day 111 stays as it is.
					if(calvE.DoesExist()) 
					{
						// if horse colt etc has made a mess, do not update
						if(calvE.DueDate.CompareTo(calvingDate.AddDays(14)) > 0 || 
							calvE.DueDate.CompareTo(calvingDate.AddDays(-14)) < 0)
						{
							calvE.DueDate = calvingDate;
						}
						this.toUpdateEventList.Add(calvE);
					}
					else 
					{
						calvE.CreateEventDue(this.internalAnimalID,calvingDate);
						// set dates to stop EStar creating it
						calvE.DueDate = calvingDate;
						this.toAddEventList.Add(calvE);
					}
					Animal ani = new Animal(this.internalAnimalID);
					ani.BreedingState =(int) eAnimalBreedingState.Pregnant;
					this.toUpdateAnimalList.Add(ani);
				}
				else 
				{
					if(pResults != ePositiveResults.Recheck.ToString()) 
					{		
						if(calvE.DoesExist()) this.toDeleteEventList.Add(calvE);

						Animal ani = new Animal(this.internalAnimalID);
						ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
						this.toUpdateAnimalList.Add(ani);
					}
					// A recheck requirement means that nothing is deleted because they should still be some due 
					// events that are necessary, but another event needs to be created which requires data entry
					else 
					{
						// A sheep recheck only marks the notes. Unlike AddScanEvent, no new Due
						// scan is created.
						this.notes = this.notes + " (Recheck Required)";
					}
				}						
			}
		}
		/// <summary>
		/// Builds a positive scan for imported data, done and due on the service date plus the
		/// herd's service-to-scan increment. Weeks pregnant is that increment divided by 7 in
		/// integer arithmetic, so 40 days gives 5 weeks. It queues nothing else; the caller decides
		/// the animal's state.
		/// </summary>
		public void AddHistoricDummyPositiveScanEvent( long pInternalAnimalID,
			DateTime pAIDoneDate, string pNotes , string pDoneBy)
		{
			if(this.eventType != (int) eBreedingEventType.Scan) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addScanEvent ");
				ErrorLog el = new ErrorLog(ex, message);
			}

			// state is an important person, so re-detemine sate
			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			IDManager clm = new IDManager("BreedingEventID");
			this.breedingEventID = clm.CurrentID;
			this.eventID = breedingEventID;
			this.internalAnimalID = pInternalAnimalID;
			Animal ani = new Animal(this.internalAnimalID);
			this.dueDate = pAIDoneDate.AddDays((double) HerdBreedingInfo.GetServiceScanInc(ani.InternalHerdID));
			this.weeksPregnant = (int) HerdBreedingInfo.GetServiceScanInc(ani.InternalHerdID) / 7; 
			clm = new IDManager("LifecycleEventID");
			this.lifecycleEventID = clm.CurrentID;
			this.type = (int) eLifecycleEventType.Event;
			this.cost = 0;
			this.doneBy = pDoneBy;
			this.doneDate = this.dueDate;

			// do not mind duplication if this is the case
			if(this.checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}
			this.notes = pNotes;
			this.pregnancyResult = (int) eYesNo.Yes;
			this.state = (int) eLifecycleEventState.Done;
		}
		/// <summary>
		/// The negative counterpart, dated the same way, with no weeks pregnant set.
		/// </summary>
		public void AddHistoricDummyNegativeScanEvent( long pInternalAnimalID,
			DateTime pAIDoneDate, string pNotes , string pDoneBy)
		{
			if(this.eventType != (int) eBreedingEventType.Scan) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addScanEvent ");
				ErrorLog el = new ErrorLog(ex, message);
			}

			// state is an important person, so re-detemine sate
			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			IDManager clm = new IDManager("BreedingEventID");
			this.breedingEventID = clm.CurrentID;
			this.eventID = breedingEventID;
			this.internalAnimalID = pInternalAnimalID;
			Animal ani = new Animal(this.internalAnimalID);
			clm = new IDManager("LifecycleEventID");
			this.lifecycleEventID = clm.CurrentID;
			this.type = (int) eLifecycleEventType.Event;
			this.cost = 0;
			this.dueDate = pAIDoneDate.AddDays((double) HerdBreedingInfo.GetServiceScanInc(ani.InternalHerdID));
			this.doneBy = pDoneBy;
			this.doneDate = this.dueDate;

			// do not mind duplication if this is the case
			if(this.checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}
			this.notes = pNotes;
			this.pregnancyResult = (int) eYesNo.No;
			this.state = (int) eLifecycleEventState.Done;
		}
		#endregion
		#region Service handlers

		/// <summary>
		/// Parses the sire stock ID and straw count, which throw on bad text. It then loads that
		/// SireStock for the enterprise and calls DecrementQuantity by the straw count before
		/// recording the service with an empty service name. The decrement runs before the
		/// duplicate check inside the main method.
		/// </summary>
		public void AddAIServiceEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pTreatmentCost,string pSireStockID, string pDoneBy
			, bool pNewEntry, string pStrawsUsed, long pEnterpriseID)
		{
			this.sireStockID = long.Parse(pSireStockID);
			this.strawsUsed = double.Parse(pStrawsUsed);

			SireStock ss = new SireStock(pEnterpriseID, this.sireStockID);
			ss.LoadFromDatabase();
			ss.DecrementQuantity(this.strawsUsed);
			AddAIServiceEvent(pInternalAnimalID, pDoneDate,
				pNotes,  pTreatmentCost, ""	, pDoneBy
				, pNewEntry);
		}
		/// <summary>
		/// Records an AI service. If it is the latest Done event, it schedules a Due scan after the
		/// herd's service-to-scan increment, a Due birth after the service-to-birth increment
		/// carrying the service details, and a Due heat 21 days on. Dairy or Goat herds past stage
		/// 1 also get a Due dry-off. All other Due events are queued for deletion and the animal
		/// becomes Served.
		/// </summary>
		public void AddAIServiceEvent(long pInternalAnimalID, string pDoneDate,
			string pNotes, string pTreatmentCost, string pNameOfService, string pDoneBy
			, bool pNewEntry)
		{
			if(this.eventType != (int) eBreedingEventType.AIService) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addAIServiceEvent wrong event type is {0} "
					,eventType);
				ErrorLog el = new ErrorLog(ex, message);
			}

			if(pNewEntry) 
			{
				IDManager clm = new IDManager("BreedingEventID");
				this.breedingEventID = clm.CurrentID;
				this.eventID = breedingEventID;
				this.internalAnimalID = pInternalAnimalID;
				this.dueDate = Conversion.StringToDate(pDoneDate);
				clm = new IDManager("LifecycleEventID");
				this.type = (int) eLifecycleEventType.Event;
				this.lifecycleEventID = clm.CurrentID;
			}
			else if(this.breedingEventID == 0 || this.type != (int) eLifecycleEventType.Event || this.internalAnimalID != pInternalAnimalID) 
			{
				Exception ex = new Exception();
				string message = string.Format("Wrong event info loaded for AddServiceEvent ID {0} "
					,this.breedingEventID);
				ErrorLog el = new ErrorLog(ex, message);
			}

			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			this.cost = Conversion.StringToDecimal(pTreatmentCost);
			this.doneBy = pDoneBy;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			// do not mind duplication if this is the case
			if(this.checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}

			this.notes = pNotes;
			//Name of lifecycle service type taken from the system maintained list
			this.nameOfService = pNameOfService;
			this.state = (int) eLifecycleEventState.Done;
			this.serviceTreatType = (int) eServiceTreatType.AIService;

			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				Animal ani = new Animal(pInternalAnimalID);
				// predefined scan
				BreedingEvent scanE = new BreedingEvent(eBreedingEventType.Scan);
				scanE.CreateEventDue(this.internalAnimalID
					, doneDate.AddDays((double) HerdBreedingInfo.GetServiceScanInc(ani.InternalHerdID)));
				Herd mer = new Herd(ani.InternalHerdID);
				eAnimalType type = (eAnimalType) mer.ViewHerd()["HerdType"];
				// Only animals past stage 1 get a Due dry-off, and only in Dairy or Goat herds.
				if(this.breedingStage > 1) 
				{
					// Cows have a dryoff event generated here, cows creates the dry off event
					if(type == eAnimalType.Dairy || type == eAnimalType.Goat) 
					{
						BreedingEvent dryE = new BreedingEvent(eBreedingEventType.DryOff);
						dryE.CreateEventDue(this.internalAnimalID
							, doneDate.AddDays((double) HerdBreedingInfo.GetServiceDryOffInc(ani.InternalHerdID)));
						this.toAddEventList.Add(dryE);
					}
				}

				BreedingEvent calvE = new BreedingEvent(eBreedingEventType.Birth);
				calvE.CreateEventDue(this.internalAnimalID
					, doneDate.AddDays((double) HerdBreedingInfo.GetServiceBirthInc(ani.InternalHerdID)));
				calvE.ServiceTreatType = this.serviceTreatType;
				calvE.NameOfService = this.nameOfService;
				calvE.SireStockID = this.sireStockID;

				// The other Due events come from the database, so the Due events created just
				// above are not in this list. Because the save deletes first and adds afterwards,
				// the new ones are kept.
				ArrayList evList = listAllDue(internalAnimalID,breedingStage);
				for(int i = 0;i<evList.Count;i++) 
				{
					if(((BreedingEvent) evList[i]).BreedingEventID != this.BreedingEventID) 
					{
						this.toDeleteEventList.Add(evList[i]);
					}
				}

				this.toAddEventList.Add(scanE);
				this.toAddEventList.Add(calvE);

				BreedingEvent heatE = new BreedingEvent(eBreedingEventType.Heat);
				heatE.CreateEventDue(this.internalAnimalID, doneDate.AddDays(21));
				this.toAddEventList.Add(heatE);

				ani.BreedingState =(int) eAnimalBreedingState.Served;
				this.toUpdateAnimalList.Add(ani);
			}

		}
		/* pBullPresentName must be a Bull name unless not known, not a Tag prefix value.
		 */
		public void AddBullServiceEvent(long pInternalAnimalID
			, DateTime pDoneDate, string pBullPresentName,
			string pBullPresentEarTag, string pObservedBy, string pNotes)
		{
			// Forwards with no heat creator (0).
			this.AddBullServiceEvent(pInternalAnimalID,pDoneDate,pBullPresentName,
				pBullPresentEarTag, pObservedBy, pNotes, 0);
		}

		/// <summary>
		/// Always a new entry dated pDoneDate. It follows the AI pattern, but the Due dry-off is
		/// created only for Dairy herds, and the Due birth carries the bull's name and tag. The Due
		/// event whose ID equals pHeatCreatorID is kept out of the deletions, so the heat that
		/// generated this service is not removed.
		/// </summary>
		public void AddBullServiceEvent(long pInternalAnimalID
			, DateTime pDoneDate, string pBullPresentName,
			string pBullPresentEarTag, string pObservedBy, string pNotes, long pHeatCreatorID)
		{
			if(this.eventType != (int) eBreedingEventType.BullService) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addServiceEvent wrong type is {0} "
					,eventType);
				ErrorLog el = new ErrorLog(ex, message);
			}

			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			IDManager clm = new IDManager("BreedingEventID");
			this.breedingEventID = clm.CurrentID;
			this.eventID = breedingEventID;
			this.internalAnimalID = pInternalAnimalID;
			this.dueDate = pDoneDate;
			this.type = (int) eLifecycleEventType.Event;
			clm = new IDManager("LifecycleEventID");
			this.lifecycleEventID = clm.CurrentID;
			this.observedBy = pObservedBy;
			this.notes = pNotes;
			this.serviceTreatType = (int) eServiceTreatType.BullService;
			this.nameBullPresent = pBullPresentName;
			this.earTagBullPresent = pBullPresentEarTag;

			this.doneDate = dueDate;		// info required for checkifduplicate
			// do not mind duplication if this is the case
			if(this.checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}
			this.state = (int) eLifecycleEventState.Done;

			// test if outofdate event
			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				Animal ani = new Animal(pInternalAnimalID);
				// predefined scan
				BreedingEvent scanE = new BreedingEvent(eBreedingEventType.Scan);
				scanE.CreateEventDue(this.internalAnimalID
					, doneDate.AddDays((double) HerdBreedingInfo.GetServiceScanInc(ani.InternalHerdID)));

				Herd mer = new Herd(ani.InternalHerdID);
				eAnimalType type = (eAnimalType) mer.ViewHerd()["HerdType"];
				if(this.breedingStage > 1 && type == eAnimalType.Dairy) 
				{
					BreedingEvent dryE = new BreedingEvent(eBreedingEventType.DryOff);
					dryE.CreateEventDue(this.internalAnimalID
						, doneDate.AddDays((double) HerdBreedingInfo.GetServiceDryOffInc(ani.InternalHerdID)));
					this.toAddEventList.Add(dryE);
				}

				BreedingEvent calvE = new BreedingEvent(eBreedingEventType.Birth);
				calvE.CreateEventDue(this.internalAnimalID
					, doneDate.AddDays((double) HerdBreedingInfo.GetServiceBirthInc(ani.InternalHerdID)));
				calvE.ServiceTreatType = this.serviceTreatType;
				calvE.NameBullPresent = this.nameBullPresent;
				calvE.EarTagBullPresent = this.earTagBullPresent;

				this.toAddEventList.Add(scanE);
				this.toAddEventList.Add(calvE);


				ani.BreedingState =(int) eAnimalBreedingState.Served;
				this.toUpdateAnimalList.Add(ani);
				ArrayList evList = listAllDue(internalAnimalID,breedingStage);

				for(int i = 0;i<evList.Count;i++) 
				{
					BreedingEvent be = (BreedingEvent) evList[i];
					if(be.BreedingEventID != this.BreedingEventID && be.BreedingEventID != pHeatCreatorID) this.toDeleteEventList.Add(evList[i]);
				}

				BreedingEvent heatE = new BreedingEvent(eBreedingEventType.Heat);
				heatE.CreateEventDue(this.internalAnimalID, doneDate.AddDays(21));
				this.toAddEventList.Add(heatE);
			}
		}

		#endregion
		#region Heat and EarlyHeat procedures
		/// <summary>
		/// Records a heat. With a bull present, a bull service event for the same day is built and
		/// queued, and it receives this heat's ID so that it keeps the heat. Otherwise, if no Done
		/// event exists on or after this date, the animal becomes Heat and a Due heat is set 21
		/// days on; with pAutoGenAI, a Due AI service for the same day is added too. Finally, if
		/// nothing Done is dated after the heat, the animal's other Due events are queued for
		/// deletion.
		/// </summary>
		public void AddHeatEvent(long pInternalAnimalID, string pObservedBy, string pDoneDate,
			bool pBullPresent, string pBullPresentName,string pBullPresentEarTag, bool pAutoGenAI,
			string pNotes, bool pNewEntry)
		{
			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			if(this.eventType != (int) eBreedingEventType.Heat) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addHeatEvent, type is {0}"
					,this.eventType);
				ErrorLog el = new ErrorLog(ex, message);
			}

			if(pNewEntry) 
			{
				IDManager clm = new IDManager("BreedingEventID");
				this.breedingEventID = clm.CurrentID;
				this.eventID = breedingEventID;
				this.internalAnimalID = pInternalAnimalID;
				this.dueDate = Conversion.StringToDate(pDoneDate);
				clm = new IDManager("LifecycleEventID");
				this.type = (int) eLifecycleEventType.Event;
				this.lifecycleEventID = clm.CurrentID;
			}
			else if(this.breedingEventID == 0 || this.type != (int) eLifecycleEventType.Event || this.internalAnimalID != pInternalAnimalID) 
			{
				Exception ex = new Exception();
				string message = string.Format("Wrong event info loaded for AddServiceEvent ID {0} "
					,this.breedingEventID);
				ErrorLog el = new ErrorLog(ex, message);
			}
			this.observedBy = pObservedBy;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			// do not mind duplication if this is the case
			if(this.checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}

			this.notes = pNotes;
			this.state = (int) eLifecycleEventState.Done;

			// check if service event has been recorded
			if(pBullPresent) 
			{
				// The nested service runs its own duplicate and latest-event checks now, against
				// the database as it stands before this heat is saved.
				BreedingEvent be = new BreedingEvent(eBreedingEventType.BullService);
				be.AddBullServiceEvent(this.internalAnimalID
					,this.doneDate
					,pBullPresentName, pBullPresentEarTag, pObservedBy, "Generated by Heat Record", this.breedingEventID);

				this.nameBullPresent = pBullPresentName;
				this.earTagBullPresent = pBullPresentEarTag;
				this.toAddEventList.Add(be);
			}
			else 
			{
				// Test if out of data heat record
				if(this.IsLatestEventOrSimiliar(pInternalAnimalID,doneDate)) 
				{
					// AI will be generated regardless of whether heat was pre-empted
					if(pAutoGenAI) 
					{
						BreedingEvent be = new BreedingEvent(eBreedingEventType.AIService);
						be.CreateEventDue(this.internalAnimalID,doneDate.AddDays(0));
						this.toAddEventList.Add(be);
						this.aIAutoInformed = (int) eYesNo.Yes;
					}
				 
					Animal ani = new Animal(this.internalAnimalID);
					ani.BreedingState =(int) eAnimalBreedingState.Heat;
					this.toUpdateAnimalList.Add(ani);

					// generate good faith heat event
					BreedingEvent heatE = new BreedingEvent(eBreedingEventType.Heat);
					heatE.CreateEventDue(this.internalAnimalID,doneDate.AddDays(21));
					this.toAddEventList.Add(heatE);
				}
			}
			// test if outofdate event, delete relevant due heat event
			if(this.IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				ArrayList evList = listAllDue(internalAnimalID,breedingStage);
				for(int i = 0;i<evList.Count;i++) 
				{
					if(((BreedingEvent) evList[i]).BreedingEventID != this.BreedingEventID) 
						this.toDeleteEventList.Add(evList[i]);
				}
			}
		}
		/// <summary>
		/// Records a do-not-breed decision with pReason. It changes no animal state. When it is the
		/// latest Done event, it only clears the animal's other Due events, leaving nothing
		/// scheduled.
		/// </summary>
		public void AddDoNotBreedEvent(long pInternalAnimalID, string pObservedBy, string pDoneDate,
			int pReason, string pNotes, bool pNewEntry)
		{
			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			if(this.eventType != (int) eBreedingEventType.DoNotBreed) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addDoNotBreedEvent, type is {0}"
					,this.eventType);
				ErrorLog el = new ErrorLog(ex, message);
			}

			if(pNewEntry) 
			{
				IDManager clm = new IDManager("BreedingEventID");
				this.breedingEventID = clm.CurrentID;
				this.eventID = breedingEventID;
				this.internalAnimalID = pInternalAnimalID;
				this.dueDate = Conversion.StringToDate(pDoneDate);
				clm = new IDManager("LifecycleEventID");
				this.type = (int) eLifecycleEventType.Event;
				this.lifecycleEventID = clm.CurrentID;
			}
			else if(this.breedingEventID == 0 || this.type != (int) eLifecycleEventType.Event || this.internalAnimalID != pInternalAnimalID) 
			{
				Exception ex = new Exception();
				string message = string.Format("Wrong event info loaded for AddDoNotBreedEvent ID {0} "
					,this.breedingEventID);
				ErrorLog el = new ErrorLog(ex, message);
			}
			this.observedBy = pObservedBy;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			// do not mind duplication if this is the case
			if(this.checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}
			this.notes = pNotes;
			this.state = (int) eLifecycleEventState.Done;
			this.doNotBreedReason = pReason;
			// test if outofdate event, delete relevant due heat event
			if(this.IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				ArrayList evList = listAllDue(internalAnimalID,breedingStage);
				for(int i = 0;i<evList.Count;i++) 
				{
					if(((BreedingEvent) evList[i]).BreedingEventID != this.BreedingEventID) 
						this.toDeleteEventList.Add(evList[i]);
				}
			}
		}


		// This is deliberatedy not the status quo so that it interacts with other aspects of backward compatibility
		public void AddEarlyHeatEvent(long pInternalAnimalID, string pObservedBy, string pDoneDate,
			string pNotes, bool pNewEntry)
		{
			// Accepts an instance typed Heat or EarlyHeat and always stores it as EarlyHeat. When
			// it is the latest Done event, the delete queue becomes all Due events, the animal
			// goes to PreHeat, and a new Due heat is set 21 days on.
			this.breedingStage =  getBreedingStage(pInternalAnimalID);

			if(this.eventType != (int) eBreedingEventType.Heat && this.eventType != (int) eBreedingEventType.EarlyHeat) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to addEarlyHeatEvent, type is {0}"
					,this.eventType);
				ErrorLog el = new ErrorLog(ex, message);
			}
			if(pNewEntry) 
			{
				IDManager clm = new IDManager("BreedingEventID");
				this.breedingEventID = clm.CurrentID;
				this.eventID = breedingEventID;
				this.internalAnimalID = pInternalAnimalID;
				this.dueDate = Conversion.StringToDate(pDoneDate);
				clm = new IDManager("LifecycleEventID");
				this.type = (int) eLifecycleEventType.Event;
				this.lifecycleEventID = clm.CurrentID;
			}
			else if(this.breedingEventID == 0 || this.type != (int) eLifecycleEventType.Event || this.internalAnimalID != pInternalAnimalID) 
			{
				Exception ex = new Exception();
				string message = string.Format("Wrong event info loaded for AddServiceEvent ID {0} "
					,this.BreedingEventID);
				ErrorLog el = new ErrorLog(ex, message);
			}
			this.eventType = (int) eBreedingEventType.EarlyHeat;
			this.type = (int) eLifecycleEventType.Event;
			this.observedBy = pObservedBy;
			this.doneDate = Conversion.StringToDate(pDoneDate);
			// do not mind duplication if this is the case
			if(this.checkIfDuplicate()) 
			{
				this.isDuplicate = true;
				return;
			}
			this.notes = pNotes;
			this.state = (int) eLifecycleEventState.Done;

			// test if outofdate event, delete relevant due heat event
			if(IsLatestEvent(pInternalAnimalID,doneDate)) 
			{
				this.toDeleteEventList = listAllDue(internalAnimalID,breedingStage);

				Animal ani = new Animal(internalAnimalID);
				ani.BreedingState =(int) eAnimalBreedingState.PreHeat ;
				this.toUpdateAnimalList.Add(ani);

				BreedingEvent heatE = new BreedingEvent(eBreedingEventType.Heat);
				heatE.CreateEventDue(this.internalAnimalID,doneDate.AddDays(21));
				this.toAddEventList.Add(heatE);
			}
		}		
		#endregion

		#region DeleteDueEvent and DeleteDoneEvent comb. through stream 
		/*
		 * Called from BEStream..okState_Click 
		 * One assumption this makes is that if the breeding event state is due and the animal 
		 * is a newly added/receipted animal, then there should only be one record in the
		 * BCM for the animal, or if more then only one breed cycle/due record ongoing.
		 * This is consistent with the entry from the work desk, there should be.
		 * */
		public void DeleteDueEvent()
		{
			// Deletes this Due record in a transaction of its own; a state other than Due is only
			// reported. To delete inside a caller's transaction, use DeleteFromDatabaseTransaction
			// instead.
			if(this.state != (int) eLifecycleEventState.Due) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to delete due event, state is {0}"
					,state);
				ErrorLog el = new ErrorLog(ex, message);
			}
			DataAccess da = new DataAccess();
			da.StartTransaction();
			// becausethis is an independent method, a transaction called called here, but 
			// called within another transaction called context
			DeleteFromDatabaseTransaction(da);
			da.CommitTransaction();
		}
		/// <summary>
		/// Recomputes the animal's breeding state and pregnancy due dates from its Done history and
		/// writes the changes in its own transaction. Only Done rows whose event type is
		/// numerically below FertilityTreatment and is not DoNotBreed count, sorted by DoneDate so
		/// the last row is the newest. If that newest event is more than 10 months old, nothing
		/// changes. UpdateDatabase and DeleteDoneEvent call it after their commit, so it reads
		/// their results.
		/// </summary>
		public void CheckAndCorrect()
		{
			if(this.internalAnimalID == 0) 
			{
                new ErrorLog(new Exception(), "InternalAnimalID not set");
			}
			// dltList holds Due births to update rather than delete, dotList holds Due dry-offs to
			// update, and addList holds animals whose state changed.
			ArrayList dltList = new  ArrayList();
			ArrayList addList = new  ArrayList();
			ArrayList addDotList = new  ArrayList();
			ArrayList dotList = new  ArrayList();
			ArrayList addDryList = new  ArrayList();

			Animal ani = new Animal(this.internalAnimalID);

			BreedingEventList bel = new BreedingEventList();
			DataView dv = new DataView(bel.ListBreedingHistory(this.internalAnimalID).Tables[0]);
			dv.RowFilter = string.Format("State = {0} and EventType < {1} and EventType <> {2} "
				,(int) eLifecycleEventState.Done ,(int) eBreedingEventType.FertilityTreatment
				,(int) eBreedingEventType.DoNotBreed);
			dv.Sort = "DoneDate";

			if(dv.Count == 0)  return;
			
			int daysSinceLastEvent = 0;
			eBreedingEventType lastType = (eBreedingEventType) dv[dv.Count-1]["EventType"];
			if((DateTime) dv[dv.Count-1]["DoneDate"] < DateTime.Now.AddMonths(-10))
			{
				return;
			}
			
			//create eDue Records
			if(lastType == eBreedingEventType.Birth) 
			{
				// After a birth the animal should be PreHeat, and the delete queue is replaced by
				// all of its Due events.
				if(ani.BreedingState != (int) eAnimalBreedingState.PreHeat) 
				{
					ani.BreedingState =(int) eAnimalBreedingState.PreHeat;
					addList.Add(ani);
				}

				this.toDeleteEventList = listAllDue(this.internalAnimalID,this.breedingStage);
			}
			else if(lastType == eBreedingEventType.Heat) 
			{
				if(ani.BreedingState != (int) eAnimalBreedingState.Heat) 
				{
					ani.BreedingState =(int) eAnimalBreedingState.Heat;
					addList.Add(ani);
				}
			}
            // We cannot leave the BCM for these events before us, so no update to breeding state
            else if (lastType == eBreedingEventType.FertilityTreatment || lastType == eBreedingEventType.DoNotBreed)
            {
            }

			else if(lastType == eBreedingEventType.Scan || lastType == eBreedingEventType.DryOff) 
			{
				// For a scan, drv is that scan. For a dry-off, drv moves to the event before it,
				// so the pregnancy is dated from the service or scan that came before the dry-off.
				DataRowView drv = dv[dv.Count-1];
				eAnimalBreedingState state = eAnimalBreedingState.Pregnant;
				bool isDOT = false;
				if(lastType == eBreedingEventType.DryOff) 
				{
					if(dv.Count > 1) drv = dv[dv.Count-2];
					if((eBreedingEventType) drv["EventType"] == eBreedingEventType.AIService  
						|| (eBreedingEventType) drv["EventType"] == eBreedingEventType.BullService) 
					{
						daysSinceLastEvent = (DateTime.Now - ((DateTime) drv["DoneDate"])).Days;
					}
					else if((eBreedingEventType) drv["EventType"] == eBreedingEventType.Scan) 
					{
						// Scan-based estimate: days since the scan plus the days pregnant it
						// recorded. A scan 20 days ago at 42 days pregnant gives 62.
						daysSinceLastEvent = (DateTime.Now - ((DateTime) drv["DoneDate"])).Days + (int) drv["DaysPregnant"];
					}

					state = eAnimalBreedingState.DriedOff;
					isDOT = true;
				}
				if((int) drv["PregnancyResult"] == (int) eYesNo.No
					&&	(eBreedingEventType) drv["EventType"] == eBreedingEventType.Scan) 
				{
					// A negative scan that is the newest event and not marked "(Recheck Required)"
					// sends the animal back to PreHeat. A recheck, or a dry-off after a negative
					// scan, leaves it Served.
					if(isDOT == false && drv["Notes"].ToString().IndexOf("(Recheck Required)") < 0 ) 
					{
						state = eAnimalBreedingState.PreHeat;
					}
					else 
					{
						state = eAnimalBreedingState.Served;
					}
				}
				else if((int) drv["PregnancyResult"] == (int) eYesNo.Yes
					&&	(eBreedingEventType) drv["EventType"] == eBreedingEventType.Scan) 
				{
					daysSinceLastEvent = (DateTime.Now - ((DateTime) drv["DoneDate"])).Days + (int) drv["DaysPregnant"];
				}

				if(ani.BreedingState != (int) state) 
				{
					ani.BreedingState = (int) state;
					addList.Add(ani);
				}
			}
			else if(lastType == eBreedingEventType.AIService || lastType == eBreedingEventType.BullService) 
			{
				if(ani.BreedingState != (int) eAnimalBreedingState.Served) 
				{
					ani.BreedingState =(int) eAnimalBreedingState.Served;
					addList.Add(ani);
				}

				DataRowView drv = dv[dv.Count-1];
				daysSinceLastEvent = (DateTime.Now - ((DateTime) drv["DoneDate"])).Days;
			}

			// daysSinceLastEvent estimates days since conception, and birth due = today + 284 −
			// that estimate, so a service 30 days ago gives a birth due in 254 days. An existing
			// Due birth is moved; otherwise one is created. Only positive values reach this block,
			// so a heat or birth as the last event changes no dates.
			if(daysSinceLastEvent > 0) 
			{
				BreedingEvent birthE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.Birth);
		
				if(birthE.DoesExist() == false) 
				{
					DateTime dueDate = DateTime.Now.AddDays(284-daysSinceLastEvent);
					BreedingEvent newBirthE = new BreedingEvent(eBreedingEventType.Birth);
					newBirthE.CreateEventDue(this.internalAnimalID,dueDate);
					addDotList.Add(newBirthE);
				}
				else 
				{
					DateTime newDotDate = DateTime.Now.AddDays(284-daysSinceLastEvent);
					birthE.DueDate = newDotDate;					
					dltList.Add(birthE);
				}
						
				BreedingEvent dryE = new BreedingEvent(this.internalAnimalID,eBreedingEventType.DryOff);
			
				if(dryE.DoesExist()) 
				{
					// An existing Due dry-off is moved to today + herd service-to-dry-off
					// increment − the estimate. A new one is created only past stage 1 while
					// BreedingState, just updated above, is numerically below DriedOff.
					DateTime newDryDate = DateTime.Now.AddDays(AnimalManager.HerdBreedingInfo.GetServiceDryOffInc(ani.InternalHerdID) - daysSinceLastEvent);
					dryE.DueDate = newDryDate;					
					dotList.Add(dryE);
				}
				else if(ani.CurrentBreedingStage > 1 && ani.BreedingState < (int) eAnimalBreedingState.DriedOff) 
				{
					DateTime dotDate = DateTime.Now.AddDays(AnimalManager.HerdBreedingInfo.GetServiceDryOffInc(ani.InternalHerdID) - daysSinceLastEvent);
					BreedingEvent newDryE = new BreedingEvent(eBreedingEventType.DryOff);
					newDryE.CreateEventDue(this.internalAnimalID,dotDate);
					addDryList.Add(newDryE);
				}

			}

			// Writes in a fixed order: moved births, new births, new dry-offs, animal states,
			// moved dry-offs, and finally deletion of the queued Due events.
			DataAccess da = new DataAccess();
			da.StartTransaction();
			for(int i = 0; i < dltList.Count; i++) 
			{
				((BreedingEvent) dltList[i]).UpdateDatabaseTransaction(da);
			}
			for(int i = 0; i < addDotList.Count; i++) 
			{
				((BreedingEvent) addDotList[i]).AddToDatabaseTransaction(da);
			}
			for(int i = 0; i < addDryList.Count; i++) 
			{
				((BreedingEvent) addDryList[i]).AddToDatabaseTransaction(da);
			}
			for(int i = 0; i < addList.Count; i++) 
			{
				((Animal) addList[i]).UpdateDatabaseTransaction(da);
			}
			for(int i = 0; i < dotList.Count; i++) 
			{
				((BreedingEvent) dotList[i]).UpdateDatabaseTransaction(da);
			}
			for(int i = 0; i < this.toDeleteEventList.Count; i++) 
			{
				((BreedingEvent) this.toDeleteEventList[i]).DeleteFromDatabaseTransaction(da);
			}
			da.CommitTransaction();
		}

		/// <summary>
		/// Deletes this Done record. For a service that is still the latest Done event, every Due
		/// event of the animal is deleted with it, which includes the scan, birth, dry-off and heat
		/// Due events the service created. CheckAndCorrect then runs after the commit to rebuild
		/// state and due dates from the remaining history.
		/// </summary>
		public void DeleteDoneEvent()
		{
			if(this.state != (int) eLifecycleEventState.Done) 
			{
				Exception ex = new Exception();
				string message = string.Format("Bad call to delete done event, state is {0}"
					,state);
				ErrorLog el = new ErrorLog(ex, message);
			}
			if(eventType == (int) eBreedingEventType.AIService 
				|| eventType == (int) eBreedingEventType.BullService) 
			{
				if(this.IsLatestEvent(this.internalAnimalID,doneDate)) 
				{
					this.toDeleteEventList = listAllDue(internalAnimalID,breedingStage);
				}
			}
			DataAccess da = new DataAccess();
			da.StartTransaction();
			DeleteFromDatabaseTransaction(da);
			for(int i = 0; i < this.toDeleteEventList.Count; i++) 
			{
				((BreedingEvent) this.toDeleteEventList[i]).DeleteFromDatabaseTransaction(da);
			}
			da.CommitTransaction();

			this.CheckAndCorrect();
		}
		#endregion

		/// <summary>
		/// Removes the BreedingEvent row first and then the inherited lifecycle record, both within
		/// the caller's transaction; nothing is committed here.
		/// </summary>
		public void DeleteFromDatabaseTransaction(DataAccess pDa)
		{
			pDa.ClearDatabaseTableTransaction("BreedingEventID",breedingEventID,"BreedingEvent");
			this.deleteFromDatabaseTransaction(pDa);
		}

		#region TransactionProcessing

		/// <summary>
		/// Replays the queues inside the caller's transaction in this order: cost, deletions,
		/// updates, the AphisWrite when updateAphis is set, added events (each replaying its own
		/// queues), added animals, updated animals, vet treatments, and finally the inherited
		/// record and this BreedingEvent row. Deletions go first so that a Due event being replaced
		/// is gone before any new event or state is written. A duplicate writes nothing.
		/// </summary>
		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			if(isDuplicate) 
			{
				return;
			}

			if(this.cost != decimal.Zero) 
			{
				EnterpriseManager.FarmEnterprise.RecordAnimalCost(pDa,this.internalAnimalID,this.cost);
			}

			// first delete out of database in case there has been a change of state
			for(int i = 0;i<toDeleteEventList.Count;i++) 
			{
				((BreedingEvent) toDeleteEventList[i]).DeleteFromDatabaseTransaction(pDa);
			}

			for(int i = 0;i<toUpdateEventList.Count;i++) 
			{
				((BreedingEvent) toUpdateEventList[i]).UpdateDatabaseTransaction(pDa);
			}

			// and make sure we update aPhis if we have to
			if(this.updateAphis) 
			{
				// The write below uses the StillBorn update type for every event that reaches it,
				// whether abortion or birth.
				if(this.eventType != (int) eBreedingEventType.Abortion && this.eventType != (int) eBreedingEventType.Birth) 
				{
					Exception ex = new Exception();
					string message = string.Format("Wrongly attempting to update aphis for non abortion event ");
					ErrorLog el = new ErrorLog(ex, message);
				}

				AphisWrite aw = new AphisWrite();
				aw.SetValues(eAphisUpdateType.StillBorn ,this);
				aw.AddToDatabaseTransaction(pDa);
			}

			for(int i = 0;i<toAddEventList.Count;i++) 
			{
				((BreedingEvent) toAddEventList[i]).AddToDatabaseTransaction(pDa);
			}

			// add any new animals for birth events
			for(int i = 0;i<toAddAnimalList.Count;i++) 
			{
				((Animal) toAddAnimalList[i]).AddToDatabaseTransaction(pDa);
			}

			for(int i = 0;i<toUpdateAnimalList.Count;i++) 
			{
				((Animal) toUpdateAnimalList[i]).UpdateDatabaseTransaction(pDa);
			}

			for(int i = 0;i<toAddVetList.Count;i++) 
			{
				((VetinaryTreatment) toAddVetList[i]).AddToDatabaseTransaction(pDa);
			}

			// now add the active record to the database.
			base.writeToDatabase(true,pDa,true);
			// The inherited record is written before the BreedingEvent row, which carries the same
			// LifecycleEventID.
			this.writeToDatabase(true,pDa,true);

		}
		/// <summary>
		/// Performs the same replay as AddToDatabaseTransaction but updates the two rows instead of
		/// inserting them. It has no duplicate check and no AphisWrite step.
		/// </summary>
		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			if(this.cost != decimal.Zero) 
			{
				EnterpriseManager.FarmEnterprise.RecordAnimalCost(pDa,this.internalAnimalID,this.cost);
			}

			// first delete out of database in case there has been a change of state
			for(int i = 0;i<toDeleteEventList.Count;i++) 
			{
				((BreedingEvent) toDeleteEventList[i]).DeleteFromDatabaseTransaction(pDa);
			}

			for(int i = 0;i<toUpdateEventList.Count;i++) 
			{
				((BreedingEvent) toUpdateEventList[i]).UpdateDatabaseTransaction(pDa);
			}

			for(int i = 0;i<toAddEventList.Count;i++) 
			{
				((BreedingEvent) toAddEventList[i]).AddToDatabaseTransaction(pDa);
			}

			for(int i = 0;i<toAddAnimalList.Count;i++) 
			{
				((Animal) toAddAnimalList[i]).AddToDatabaseTransaction(pDa);
			}

			for(int i = 0;i<toUpdateAnimalList.Count;i++) 
			{
				((Animal) toUpdateAnimalList[i]).UpdateDatabaseTransaction(pDa);
			}

			for(int i = 0;i<toAddVetList.Count;i++) 
			{
				((VetinaryTreatment) toAddVetList[i]).AddToDatabaseTransaction(pDa);
			}

			base.writeToDatabase(false,pDa,true);
			this.writeToDatabase(false,pDa,true);

		}
		/// <summary>
		/// Wraps AddToDatabaseTransaction in a transaction of its own.
		/// </summary>
		public void AddToDatabase()
		{
			DataAccess da = new DataAccess();
			da.StartTransaction();
			this.AddToDatabaseTransaction(da);
			da.CommitTransaction();
		}
		/// <summary>
		/// Commits the update first, then runs CheckAndCorrect, which opens its own transaction and
		/// reads the committed rows.
		/// </summary>
		public void UpdateDatabase()
		{
			DataAccess da = new DataAccess();
			da.StartTransaction();
			this.UpdateDatabaseTransaction(da);
			da.CommitTransaction();

			this.CheckAndCorrect();
		}

		/// <summary>
		/// Stamps dateOfLastUpdate, then builds the name/value list for every BreedingEvent field
		/// with SqlStringBuilder and issues an INSERT for a new entry or an UPDATE keyed on
		/// BreedingEventID. ChildInternalAnimalID goes through LastNameValue, while every other
		/// column uses AddNameValue.
		/// </summary>
		private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction) 
		{
			this.dateOfLastUpdate = DateTime.Now;
			SqlStringBuilder _sb;
			if(pNewEntry) 
			{
				_sb = new SqlStringBuilder(eSqlStringType.Insert);
			}
			else
			{
				_sb = new SqlStringBuilder(eSqlStringType.Update);
			}
			_sb.AddNameValue("BreedingEventID" , this.breedingEventID);
			_sb.AddNameValue("EventType" ,this.eventType);
			_sb.AddNameValue("BirthDifficulty" ,this.birthDifficulty);
			_sb.AddNameValue("AfterBirthDelivered" ,this.afterBirthDelivered);
			_sb.AddNameValue("APHISNotified" ,this.aPHISNotified);
			_sb.AddNameValue("KeepForBreeding" ,this.keepForBreeding);
			_sb.AddNameValue("RelatedVetTreatmentID" ,this.relatedVetTreatmentID);
			_sb.AddNameValue("NameBullPresent" ,this.nameBullPresent);
			_sb.AddNameValue("EarTagBullPresent" ,this.earTagBullPresent);
			_sb.AddNameValue("AIAutoInformed" ,this.aIAutoInformed);
			_sb.AddNameValue("ScanType" ,this.scanType);
			_sb.AddNameValue("PregnancyResult" ,this.pregnancyResult);
			_sb.AddNameValue("WeeksPregnant" ,this.weeksPregnant);
			_sb.AddNameValue("DaysPregnant" ,this.daysPregnant);
			_sb.AddNameValue("NumInUtero" ,this.numInUtero);
			_sb.AddNameValue("ServiceTreatType" ,this.serviceTreatType);
			_sb.AddNameValue("NameOfService" ,this.nameOfService);
			_sb.AddNameValue("ObservedBy" ,this.observedBy);
			_sb.AddNameValue("StrawsUsed" ,this.strawsUsed);
			_sb.AddNameValue("SireStockID" ,this.sireStockID);
			_sb.AddNameValue("DoNotBreedReason" ,this.doNotBreedReason);
			_sb.AddNameValue("SemenCharge" ,this.semenCharge);
			_sb.AddNameValue("InseminationCharge" ,this.inseminationCharge);
			_sb.AddNameValue("ServiceLocation" ,this.serviceLocation);
			_sb.AddNameValue("SmsReported" ,this.smsReported);
			_sb.AddNameValue("HeatCode" ,this.heatCode);
			_sb.AddNameValue("BreedCode" ,this.breedCode);
			_sb.AddNameValue("OvarianState" ,this.ovarianState);
			_sb.AddNameValue("UterianCondition" ,this.uterianCondition);
			_sb.AddNameValue("UterineGrade" ,this.uterineGrade);
			_sb.AddNameValue("FertilityDiagnosis" ,this.fertilityDiagnosis);
			_sb.AddNameValue("FertilityTreatment" ,this.fertilityTreatment);
			_sb.AddNameValue("LifecycleEventID" ,this.lifecycleEventID);
			_sb.AddNameValue("BreedingStage" ,this.breedingStage);
			_sb.AddNameValue("DocilityScore" ,this.docilityScore);
			_sb.AddNameValue("Malrepresentation" ,this.malrepresentation);
			_sb.LastNameValue("ChildInternalAnimalID" ,this.childInternalAnimalID);

			if(pNewEntry) 
			{
				string SQLString = string.Format("INSERT INTO [BreedingEvent] ({0}) VALUES ({1})",
					_sb.Columns, _sb.Values);
				pDa.InsertRow(SQLString,pTransaction);
			}
			else 
			{
				string SQLString = string.Format("UPDATE [BreedingEvent] SET {0} WHERE BreedingEventID = '{1}'",
					_sb.SetString,this.breedingEventID);
				pDa.UpdateTable(SQLString,pTransaction,true);
			}
		}
        #endregion


		#region Load routines
		/// <summary>
		/// Reads the joined breeding and lifecycle row for breedingEventID, checks through
		/// CheckSingleRow that exactly one came back, and hands this instance to
		/// DataAccess.PopulateVariables to be filled from it.
		/// </summary>
		private void loadFromDatabaseByID() 
		{

			if(this.breedingEventID == 0) 
			{
				Exception ex = new Exception();
				string message = string.Format("No eventID set for loadFromDatabaseByID");
				ErrorLog el = new ErrorLog(ex, message);
			}

			DataAccess da = new DataAccess();
			da.LoadJoinDatabaseTable("LifecycleEventID","BreedingEventID",this.breedingEventID,"BreedingEvent","LifeCycleRecord","");

			string rowMessage = string.Format("Problem with unique breeding events with single ID {0} Number of rows {1}"
				,this.breedingEventID, da.ds.Tables[0].Rows.Count);

			da.CheckSingleRow(rowMessage);

			da.PopulateVariables(this);
			return;
		}

		/// <summary>
		/// Finds the animal's Due event of eventType, narrowed by fertility treatment when one is
		/// set. No row is a normal outcome: eventExists stays false and the instance keeps only
		/// what the constructor set. A single row fills the instance; several rows go to
		/// CheckSingleRow with a message giving the count.
		/// </summary>
		private void loadFromDatabaseByType() 
		{
			if(this.eventType == 0 || this.internalAnimalID == 0) 
			{
				Exception ex = new Exception();
				string message = string.Format("No eventType or AnimalID set for loadFromDatabaseByID");
				ErrorLog el = new ErrorLog(ex, message);
			}

			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format("AND A.EventType = {0} and B.State = {1}" ,this.eventType,(int) eLifecycleEventState.Due);

			// Fertility treatments multiply, so we need to look at treatments also
			if(this.eventType == (int) eBreedingEventType.FertilityTreatment && this.fertilityTreatment > 0) 
			{
				lSqlExtra += string.Format(" AND FertilityTreatment = {0}",this.FertilityTreatment);
			}
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",this.internalAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);

			string rowMessage = string.Format("Problem with number off due events type {0} for animal {1} Number of rows {2}"
				,this.eventType ,this.internalAnimalID ,da.ds.Tables[0].Rows.Count);

			// for tidy logic later add it does not really exist but not a problem
			if(da.ds.Tables[0].Rows.Count == 0) 
			{
				// Returning before CheckSingleRow keeps the no-row case out of its error handling.
				this.eventExists = false;
				return;
			}
			this.eventExists = true;

			da.CheckSingleRow(rowMessage);

			da.PopulateVariables(this);
			return;
		}
		#endregion

		#region private helper functions
		/* Test that if a similiar event exists (i.e. at date of event) then there is no reason to create one */
		private bool checkIfDuplicate() 
		{
			// A record is a duplicate when the animal already has a Done event of the same type
			// with exactly the same DoneDate; fertility treatments must also match treatment and
			// diagnosis. eventType, internalAnimalID and doneDate must be set before the call,
			// which is why each Add method fills them in first. Because the state must be Done, a
			// Due event of the same type on the same day never counts.
			if(this.eventType == 0 || this.internalAnimalID == 0) 
			{
				Exception ex = new Exception();
				string message = string.Format("No eventType or AnimalID set for checkIfDuplicate. Type="+eventType+" ID="+internalAnimalID);
				ErrorLog el = new ErrorLog(ex, message);
			}

			DataAccess da = new DataAccess();
			string lSqlExtra = string.Format("AND A.EventType = {0} and B.State = {1} and B.DoneDate = '{2}' ",
				(int) this.eventType ,(int) eLifecycleEventState.Done,doneDate.ToString(SystemConstants.CULTURE));


			// Fertility treatments multiply, so we need to look at treatments also
			if(this.eventType == (int) eBreedingEventType.FertilityTreatment) 
			{
				lSqlExtra += " AND FertilityTreatment = " + fertilityTreatment + "  AND FertilityDiagnosis = "+FertilityDiagnosis;
			}
			da.LoadJoinDatabaseTable("LifecycleEventID","InternalAnimalID",this.internalAnimalID,"BreedingEvent","LifeCycleRecord",lSqlExtra);


			if(da.ds.Tables[0].Rows.Count == 0) 
			{
				return false;
			}

			return true;

		}
		#endregion
	}
}
