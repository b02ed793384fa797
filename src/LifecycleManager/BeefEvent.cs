/*
 * Represents a weighing or pricing event for one animal. Each event is stored as a BeefEvent row
 * linked by LifecycleEventID to a shared LifeCycleRecord row. The constructors build a completed
 * event (skipping exact duplicates and taking over a nearby planned event), or load a stored one;
 * CreateDue sets up a planned one. The Exists and FromDue flags, set while building, decide
 * whether AddToDatabaseTransaction inserts, updates or writes nothing, and every write goes to the
 * base record first and the BeefEvent row second. The remaining methods run queries over Animal,
 * LifeCycleRecord and BeefEvent joins, and AddWeightGains derives per-animal gains from a list of
 * weighings.
 */
using System;
using System.Data;

namespace LifecycleManager
{
	/// <summary>
	/// Extends LifecycleRecord, whose fields (internalAnimalID, doneDate, dueDate,
	/// lifecycleEventID, eventID, notes, state, type) hold the shared record; this class adds the
	/// columns written to the BeefEvent table.
	/// </summary>
	public class BeefEvent : LifecycleRecord
	{ 		
		private long beefEventID;
		private int eventType;
		/// <summary>
		/// createNew sets only one of price and weight, chosen by the event type; the other stays 0
		/// and is still written as a column.
		/// </summary>
		private double price;
		private double weight;
		private int smsReported;

		/// <summary>
		/// True when a matching record is already stored, either as a duplicate found while
		/// building or as a row loaded by animal and date; AddToDatabaseTransaction then writes
		/// nothing unless FromDue is also set.
		/// </summary>
		public bool Exists;
		/// <summary>
		/// Set when loadExistingDue found a planned record and copied it into this object, so
		/// saving updates that record rather than inserting a new one.
		/// </summary>
		public bool FromDue;

		public long BeefEventID {
			get{return beefEventID;}
			set{beefEventID = value;}
		}
		public int EventType {
			get{return eventType;}
			set{eventType = value;}
		}
		public double Price {
			get{return price;}
			set{price = value;}
		}
		public double Weight {
			get{return weight;}
			set{weight = value;}
		}

		/// <summary>
		/// Generic creation.
		/// </summary>
		public BeefEvent()
		{}

		/// <summary>
		/// Sets up fields in this beef event, checking for a duplicate first.
		/// </summary>
		/// <param name="pEventType"></param>
		/// <param name="pValue"></param>
		/// <param name="pDoneDate"></param>
		/// <param name="pDoneBy"></param>
		/// <param name="pNotes"></param>
		/// <param name="pInternalAnimalID"></param>
		public BeefEvent(eBeefEventType pEventType, string pValue, string pDoneDate, string pDoneBy, string pNotes, long pInternalAnimalID)
        {
            // Same as the overload below with the duplicate check switched on.
            createNew(pEventType, pValue, pDoneDate, pDoneBy, pNotes, pInternalAnimalID,true);
        }
		/// <summary>
		/// As above but checks for a duplicate only if asked to.
		/// </summary>
		public BeefEvent(eBeefEventType pEventType, string pValue, string pDoneDate, string pDoneBy, string pNotes, long pInternalAnimalID, bool pCheckForDuplicate)
        {
            createNew(pEventType, pValue, pDoneDate, pDoneBy, pNotes, pInternalAnimalID, pCheckForDuplicate);
        }
		/// <summary>
		/// Sets up a planned beef event for the animal unless one is already due on that date.
		/// </summary>
		public void CreateDue(eBeefEventType pEventType, DateTime pDueDate, string pNotes, long pInternalAnimalID)
		{
			eventType = (int)pEventType;
			internalAnimalID = pInternalAnimalID;
			dueDate = pDueDate;
			// Matches only planned records of the same type for this animal on the same calendar
			// day; on a match no IDs are taken and, with FromDue false, AddToDatabase will write
			// nothing.
			if(checkIfDueDuplicate())
			{
				Exists = true;
				return;
			}
			// Two separate counters supply the BeefEvent key and the shared LifeCycleRecord key,
			// and eventID mirrors beefEventID.
			IDManagement.IDManager LC = new IDManagement.IDManager("BeefEventID");
			beefEventID = LC.CurrentID;
			eventID = beefEventID;
			LC = new IDManagement.IDManager("LifecycleEventID");
			lifecycleEventID = LC.CurrentID;
			type = (int)eLifecycleRecordType.Beef;
			notes = pNotes;
			// Left in the Planned state with no done date or doer, which is the kind of record
			// loadExistingDue later searches for and completes.
			state = (int) eLifecycleRecordState.Planned;
		}

		private void createNew(eBeefEventType pEventType, string pValue, string pDoneDate, string pDoneBy, string pNotes, long pInternalAnimalID, bool pCheckForDuplicate)
		{
			Exists = false;
			eventType = (int)pEventType;
			internalAnimalID = pInternalAnimalID;
			// doneDate must be set before the duplicate check, which compares on it.
			doneDate = Utilities.Conversion.StringToDate(pDoneDate);
			//check if the Beef event already exists, if so then exit.
			if(pCheckForDuplicate)
			{
				// An exact match on type, completed state and done date stops here with Exists
				// set, so none of the fields below are filled.
				if(checkIfDuplicate())
				{
					Exists = true;
					return;
				}
			}

			// The due date is taken from the same string as the done date so loadExistingDue looks
			// for a planned event around the day the event was actually done.
			dueDate = Utilities.Conversion.StringToDate(pDoneDate);
			//update existing record if it is due
			if(!loadExistingDue((int)eDueLookupDays.BeefTolerance))
			{
				// Fresh IDs are taken only when no planned event lies in the tolerance window;
				// otherwise this object keeps what loadExistingDue filled in from the planned
				// record, and the fields set below turn that record into a completed one on
				// update.
				IDManagement.IDManager LC = new IDManagement.IDManager("BeefEventID");
				beefEventID = LC.CurrentID;
				eventID = beefEventID;
				LC = new IDManagement.IDManager("LifecycleEventID");
				lifecycleEventID = LC.CurrentID;
			}
			// pValue is parsed as a double for Price or Weigh; Double.Parse uses the current
			// culture and throws on text that is not a number. Any other type is only logged,
			// leaving both values at 0.
			if(pEventType == eBeefEventType.Price)
			{
				price = Double.Parse(pValue);
			}
			else
				if(pEventType == eBeefEventType.Weigh)
				{
					weight = Double.Parse(pValue);
				}
				else
					new Utilities.ErrorLog(new Exception(), "Unrecognised beef event");
			
			type = (int)eLifecycleRecordType.Beef;
			doneBy = pDoneBy;
			notes = pNotes;
			// Completed is set even when the record came from a planned event, which is how a due
			// event becomes a done one.
			state = (int) eLifecycleRecordState.Completed;
		}

		/// <summary>
		/// Loads the beef event with the given ID from the database.
		/// </summary>
		/// <param name="pBeefEventID"></param>
		public BeefEvent(long pBeefEventID)
		{
			beefEventID = pBeefEventID;
			// Fills the remaining fields from the joined BeefEvent and LifeCycleRecord row for
			// this key.
			loadFromDatabase();
		}

        /// <summary>
        /// Loads the first one by animal and date and peek an Event Type
        /// </summary>
        public BeefEvent(long pAnimalID, DateTime pDate, eBeefEventType pType)
        {
            internalAnimalID = pAnimalID;
            doneDate = pDate;
            eventType = (int)pType;
            // Exists is set only when a row matched; otherwise the given animal, date and type
            // remain and every other field keeps its default.
            loadFromDatabaseByAnimal();
        }

		/// <summary>
		/// Check for duplicate event in database using type, animalid and donedate, returning true is found.
		/// </summary>
		/// <returns></returns>
		private bool checkIfDuplicate()
		{
			string lSql;
			// The check only logs; the query below still runs with the zero values.
			if(eventType == 0 || internalAnimalID == 0)
			{
				Exception exc = new Exception();
				string message = string.Format("No eventType or AnimalID set for checkIfDuplicate. Type=" + eventType + " ID="+ internalAnimalID);
				new Utilities.ErrorLog(exc, message);
			}
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			// Dates go into the SQL text as quoted strings formatted with SystemConstants.CULTURE,
			// the same format every query in this class uses.
			lSql = string.Format("AND A.EventType = {0} and B.State = {1} and B.DoneDate = '{2}' ", eventType, (int)eLifecycleRecordState.Completed, doneDate.ToString(Utilities.SystemConstants.CULTURE));
			lDa.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID" , internalAnimalID, "BeefEvent", "LifeCycleRecord", lSql, "LifecycleEventID");
			// Any row at all counts as a duplicate; the caller does not look at how many.
			if(lDa.ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Check for duplicate due item in database using type and duedate, returning true is found.
		/// </summary>
		/// <returns></returns>
		private bool checkIfDueDuplicate()
		{
			string lSql;
			if(eventType == 0 || internalAnimalID == 0)
			{
				Exception exc = new Exception();
				string message = string.Format("No eventType or AnimalID set for checkIfDuplicate. Type=" + eventType + " ID="+ internalAnimalID);
				new Utilities.ErrorLog(exc, message);
			}
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			// Uses dueDate.Date, so a time part on the due date is dropped before the equality
			// test against stored due dates.
			lSql = string.Format("AND A.EventType = {0} and B.State = {1} and B.DueDate = '{2}' ", eventType, (int)eLifecycleRecordState.Planned, dueDate.Date.ToString(Utilities.SystemConstants.CULTURE));
			lDa.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID" , internalAnimalID, "BeefEvent", "LifeCycleRecord", lSql);
			if(lDa.ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Updates the values in this class from a planned event due within the tolerance of the due date.
		/// </summary>
		private bool loadExistingDue(int pTolerance)
		{
			if(eventType == 0 || internalAnimalID == 0)
			{
				Exception exc = new Exception();
				string message = string.Format("No eventType or AnimalID set for loading of existing due weight. Type=" + eventType + " ID="+ internalAnimalID);
				new Utilities.ErrorLog(exc, message);
			}
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			// Example: a due date of 10 March with a tolerance of 3 searches 7 to 13 March
			// inclusive, looking only at planned records of the same type.
			string lSql = string.Format("AND A.EventType = {0} and B.State = {1} and (B.DueDate >= '{2}' AND B.DueDate <= '{3}') ", 
				eventType, (int)eLifecycleRecordState.Planned, dueDate.AddDays(-pTolerance).ToString(Utilities.SystemConstants.CULTURE), dueDate.AddDays(pTolerance).ToString(Utilities.SystemConstants.CULTURE));
			lDa.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID" , internalAnimalID, "BeefEvent", "LifeCycleRecord", lSql);
			int lRows = lDa.ds.Tables[0].Rows.Count;
			if(lRows > 0)
			{
				String lErr = String.Format("Problem with unique due beef events with single ID {0} Number of rows {1} date {2}", internalAnimalID, lRows, doneDate.ToString());
				// CheckSingleRow is given a message for the case where more than one planned
				// record falls in the window; the row is then copied into this object, and FromDue
				// switches saving from insert to update.
				lDa.CheckSingleRow(lErr);
				lDa.PopulateVariables(this);
				FromDue = true;
			}
			// Returns whether any planned row was found, matching the branch above.
			if(lDa.ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// Independent of this instance's fields. It reports whether any completed event of the
        /// given type lies within plus or minus pDaysTolerence days; for example, a done date of 20
        /// May with tolerance 2 checks 18 to 22 May inclusive.
        /// </summary>
        public bool DoesSimiliarExist(long pInternalAnimalID, eBeefEventType pEventType, DateTime pDoneDate, int pDaysTolerence)
        {
            DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
            string lSql = string.Format("AND A.EventType = {0} and B.State = {1} and B.DoneDate >= '{2}' and B.DoneDate <= '{3}' ", 
                (int)pEventType, (int)eLifecycleRecordState.Completed, pDoneDate.AddDays(-pDaysTolerence).ToString(Utilities.SystemConstants.CULTURE), pDoneDate.AddDays(pDaysTolerence).ToString(Utilities.SystemConstants.CULTURE));
            lDa.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", pInternalAnimalID, "BeefEvent", "LifeCycleRecord", lSql);
            if(lDa.ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            return true;
        }


		/// <summary>
		/// Duplicates the beef event into a new animal using the animalID provided. Clears the notes.
		/// </summary>
		public static BeefEvent Duplicate(BeefEvent pEvent, long pNewAnimalID)
		{
			// lEvent is the same object as pEvent, so the passed event itself receives the new
			// IDs, animal and cleared notes, while date, type, price and weight carry over
			// unchanged.
			BeefEvent lEvent = pEvent;
			IDManagement.IDManager LC = new IDManagement.IDManager("BeefEventID");
			lEvent.BeefEventID = LC.CurrentID;
            lEvent.Notes = "";
            // Exists is cleared so AddToDatabase will insert the copy as a new record.
            lEvent.Exists = false;
			lEvent.InternalAnimalID = pNewAnimalID;
			lEvent.EventID = LC.CurrentID;
			LC = new IDManagement.IDManager("LifecycleEventID");
			lEvent.LifecycleEventID = LC.CurrentID;
			return lEvent;
		}

		/// <summary>
		/// Deletes the beef event and the linked record in the LifeCycleRecord.
		/// </summary>
		public void Delete()
		{
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			// Both deletes run in one transaction, which is committed only after both have been
			// issued.
			lDa.StartTransaction();
			DeleteFromDatabaseTransaction(lDa);
			lDa.CommitTransaction();
		}
		public void DeleteFromDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
		{
			// The BeefEvent row is cleared before the LifeCycleRecord row is removed by the base
			// method.
			pDa.ClearDatabaseTableTransaction("BeefEventID", beefEventID, "BeefEvent");
			deleteFromDatabaseTransaction(pDa);
		}
		//Wrappers
		public void AddToDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
		{
			// Three outcomes: a record taken over from a due event updates both rows; a new,
			// non-duplicate event inserts both rows; a duplicate writes nothing.
			if(FromDue)
			{
				base.writeToDatabase(false, pDa, true);
				this.writeToDatabase(false, pDa, true);
			}
			else
				if(!Exists)
			{
				base.writeToDatabase(true, pDa, true);
				this.writeToDatabase(true, pDa, true);
			}
		}
		public void UpdateDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
		{
			// Always updates both rows, whatever Exists and FromDue say, keyed by the IDs already
			// held.
			base.writeToDatabase(false, pDa, true);
			this.writeToDatabase(false, pDa, true);
		}
		public void AddToDatabase()
		{
			// Opens and commits its own transaction; callers batching several writes use
			// AddToDatabaseTransaction with their own DataAccess instead.
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			lDa.StartTransaction();
			this.AddToDatabaseTransaction(lDa);
			lDa.CommitTransaction();
		}
		public void UpdateDatabase()
		{
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			lDa.StartTransaction();
			this.UpdateDatabaseTransaction(lDa);
			lDa.CommitTransaction();
		}


		private void writeToDatabase(bool pNewEntry, DatabaseInteraction.DataAccess pDa, bool pTransaction)
		{
			dateOfLastUpdate = DateTime.Now;
			
			DatabaseInteraction.SqlStringBuilder lSqlB;
			if(pNewEntry)
			{
				lSqlB = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);
			}
			else
			{
				lSqlB = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update);
			}
			// The same name/value list serves both the INSERT column and value lists and the
			// UPDATE SET clause; LastNameValue closes the list.
			lSqlB.AddNameValue("BeefEventID", beefEventID);
			lSqlB.AddNameValue("EventType", eventType);
			lSqlB.AddNameValue("Price", price);
			lSqlB.AddNameValue("LifecycleEventID", lifecycleEventID);
			lSqlB.LastNameValue("Weight", weight);

			if(pNewEntry)
			{
				string lInsertSql = string.Format("INSERT INTO [BeefEvent] ({0}) VALUES ({1})", lSqlB.Columns, lSqlB.Values);
                pDa.InsertRow(lInsertSql, pTransaction);
			}
			else
			{
				// The update is keyed only on BeefEventID, so the LifecycleEventID column is
				// rewritten with whatever value this object holds.
				string lUpdateSql = string.Format("UPDATE [BeefEvent] SET {0} WHERE BeefEventID = '{1}'", lSqlB.SetString, beefEventID);
				pDa.UpdateTable(lUpdateSql, pTransaction, true);
			}
		}
		/// <summary>
		/// Loads the beef event from the database.	
		/// </summary>
		private void loadFromDatabase()
		{
			// Only logs; the load below still runs with a zero key.
			if(beefEventID == 0)
			{
				Exception exc = new Exception();
				string message = string.Format("No eventID set for loadFromDatabase");
				new Utilities.ErrorLog(exc, message);
			}
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			lDa.LoadJoinDatabaseTable("LifecycleEventID", "BeefEventID", beefEventID, "BeefEvent", "LifeCycleRecord", "");
			string lErr = string.Format("Problem with unique beef events with single ID {0} Number of rows {1}", beefEventID, lDa.ds.Tables[0].Rows.Count);
			// CheckSingleRow receives a message stating the row count, for use when the key does
			// not match exactly one row.
			lDa.CheckSingleRow(lErr);
			lDa.PopulateVariables(this);
		}
		/// <summary>
		/// Loads the beef event for the animal, date and event type from the database.	
		/// </summary>
		private void loadFromDatabaseByAnimal()
		{
			if(internalAnimalID == 0)
			{
				Exception exc = new Exception();
				string message = string.Format("No animalsID set for loadFromDatabase");
				new Utilities.ErrorLog(exc, message);
			}
            // Matches on exact done date and event type with no state filter, so any record for
            // that animal, day and type can be picked up.
            string lSql = string.Format("AND DoneDate = '{0}' AND EventType = '{1}'", doneDate.ToString(Utilities.SystemConstants.CULTURE), eventType);
            DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
            lDa.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", internalAnimalID, "BeefEvent", "LifeCycleRecord", lSql);
			int lRows = lDa.ds.Tables[0].Rows.Count;
			if(lRows > 0)
			{
				String lErr = String.Format("Problem with unique beef events with single ID {0} Number of rows {1} date {2}", internalAnimalID, lRows, doneDate.ToString());
				// Populates from the result with no single-row check, so when several rows match,
				// whichever row PopulateVariables reads is the one that is used.
				lDa.PopulateVariables(this);
                Exists = true;
			}
		}

		/// <summary>
		/// Retrieve all beef events of one type for this herd, between two dates.
		/// </summary>
		/// <param name="pHerdID"></param>
		/// <param name="pStartDate"></param>
		/// <param name="pEndDate"></param>
		/// <param name="pType"></param>
		public DataTable ListHerdBeefEvents(long pHerdID, DateTime pStartDate, DateTime pEndDate, eBeefEventType pType)
		{
			// Completed beef events of one type, with inclusive date bounds, for animals in the
			// herd that are not superseded; rows are joined across Animal, LifeCycleRecord and
			// BeefEvent and keyed on InternalHerdID.
			string lSql = string.Format("and DoneDate >= '{0}' and DoneDate <= '{1}' and LifeCycleRecord.State = '{2}' AND Animal.Superceded = '0' AND BeefEvent.EventType = '{3}' " +
				" and LifeCycleRecord.Type = '{4}' ", 
				pStartDate.ToString(Utilities.SystemConstants.CULTURE), pEndDate.ToString(Utilities.SystemConstants.CULTURE), (int)eLifecycleRecordState.Completed, 
				(int)pType, (int)eLifecycleRecordType.Beef);
			AnimalManager.Herd lHerd = new AnimalManager.Herd(pHerdID);
			DataRow lHerdDr = lHerd.ViewHerd();
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess("480");
            lDa.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord", "BeefEvent", lSql,
                "JoinDate", "DateOfBirth", "DateOfMovement", "InternalAnimalID", "State", "Sex", "NationalID", "FreezeBrand", "DamNationalID", "AnalysisGroup", "PurchasedFrom", "Location", "[Group]", "Batch", "Grade", "MarketPersonBought", "Breed", "CompositeBreedString", "ElectronicID", "CreationDate", "SireNationalID", "SireName", "SireStockID", "SupplierEnterpriseID", "SchemeID");
            DataTable lReturn = lDa.ds.Tables[0];
			return lDa.ds.Tables[0];
		}

		/// <summary>
		/// Retrieve all beef events for this herd, between two dates, with few columns.
		/// </summary>
		/// <param name="pHerdID"></param>
		/// <param name="pStartDate"></param>
		/// <param name="pEndDate"></param>
		public DataTable ListHerdBeefEventsQuick(long pHerdID, DateTime pStartDate, DateTime pEndDate)
		{
			string lSql = string.Format("and DoneDate >= '{0}' and DoneDate <= '{1}' and LifeCycleRecord.State = '{2}' " +
                "AND Animal.Superceded = '0' and LifeCycleRecord.Type = '{3}' ", 
				pStartDate.ToString(Utilities.SystemConstants.CULTURE), pEndDate.ToString(Utilities.SystemConstants.CULTURE), (int)eLifecycleRecordState.Completed, 
				(int)eLifecycleRecordType.Beef);
			AnimalManager.Herd lHerd = new AnimalManager.Herd(pHerdID);
			DataRow lHerdDr = lHerd.ViewHerd();
			// Sheep herds are narrowed to animals in the Lamb category looked up from the
			// SheepCategories list; herds of any other type are not narrowed.
			if((AnimalManager.eAnimalType)lHerdDr["HerdType"] == AnimalManager.eAnimalType.Sheep)
			{
				IDManagement.ListManager lLM = new IDManagement.ListManager("SheepCategories");
				lSql += string.Format("AND Animal.SheepCategory = {0}", lLM.GetItemID("Lamb"));
			}
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess("480");
            lDa.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord", "BeefEvent", lSql,
                "JoinDate", "DateOfBirth", "DateOfMovement", "InternalAnimalID", "State", "Sex", "NationalID");
			DataTable lReturn = lDa.ds.Tables[0];
			return lDa.ds.Tables[0];
		}

		/// <summary>
		/// Adds WeightGain, DLWG and WeightHistory columns to pDt, so it must not already contain
		/// them, because DataColumnCollection.Add throws on a duplicate name. It needs non-null
		/// InternalAnimalID (long), Weight (double), DoneDate, DateOfBirth and JoinDate (DateTime).
		/// Values are written through the returned view into pDt's rows.
		/// </summary>
		public DataView AddWeightGains(DataTable pDt)
		{
			DataColumn lCol = new DataColumn("WeightGain", typeof(double));
			pDt.Columns.Add(lCol);
			lCol = new DataColumn("DLWG", typeof(double));
			pDt.Columns.Add(lCol);
			lCol = new DataColumn("WeightHistory", typeof(string));
			pDt.Columns.Add(lCol);
			DataView lDv = new DataView(pDt);
			// Sorting by animal and then date makes each animal's weighings adjacent and in time
			// order, which the previous-row arithmetic below depends on.
			lDv.Sort = "InternalAnimalID,DoneDate ASC";
			int lPrevRec = 0;
			string lWeightHistory = "";
			for(int i = 0; i < lDv.Count; i++)
			{
				long lCurrentAnimalID = (long)lDv[i]["InternalAnimalID"];//current animalID
				double lCurrentWeight = (double)lDv[i]["Weight"];
				DateTime lCurrentDate = (DateTime)lDv[i]["DoneDate"];
				// The first weighing of each animal has no earlier one to compare with, so its
				// three new columns stay null.
				if(lPrevRec == 0)
				{
					lPrevRec++;
					if((DateTime)lDv[i]["DateOfBirth"] == (DateTime)lDv[i]["JoinDate"])
					{
					}
				}
				else //subtract the previous found weight record
				{
					DateTime lPrevDate = (DateTime)lDv[i-1]["DoneDate"];
					double lPrevWeight = (double)lDv[i-1]["Weight"];
					lDv[i]["WeightGain"] = lCurrentWeight - lPrevWeight;
					// Example: 300 kg on 1 March then 330 kg on 31 March gives a WeightGain of 30
					// and a DLWG of 30/30 = 1.0. Two weighings on the same day give a zero day
					// count, so double division yields infinity or NaN.
					lDv[i]["DLWG"] = (lCurrentWeight - lPrevWeight)/(lCurrentDate-lPrevDate).Days;
					lWeightHistory += string.Format("{0}-{1:F1}", lPrevDate.ToString("dd/MM"), lPrevWeight);
					// DBNull.ToString() is empty, so the earlier DLWG is appended only when the
					// earlier row had one. Continuing the example, a third weighing on 30 April
					// gets the history "01/03-300.0<br>31/03-330.0-1.0<br>".
					if(lDv[i-1]["DLWG"].ToString() != "")
					{
						lWeightHistory += String.Format("-{0:F1}", (double)lDv[i-1]["DLWG"]);
					}
					lWeightHistory += "<br>";
					lDv[i]["WeightHistory"] = lWeightHistory;

				}
				// When the next row belongs to a different animal, or this is the last row, the
				// counter and history text are cleared so the next animal starts fresh.
				if(i+1 == lDv.Count || (long)lDv[i+1]["InternalAnimalID"] != lCurrentAnimalID) //reset
				{
					lPrevRec = 0;
					lWeightHistory = "";
				}
			}
			return lDv;
		}

		public DataTable ListHerdBeefEvents(long pHerdID, DateTime pStartDate, DateTime pEndDate)
		{
			// Like the type-specific overload but covering every beef event type, and with a
			// slightly different set of trailing column names.
			string lSql = string.Format("and DoneDate >= '{0}' and DoneDate <= '{1}' and LifeCycleRecord.State = '{2}' " +
                "AND Animal.Superceded = '0' and LifeCycleRecord.Type = '{3}' ", 
				pStartDate.ToString(Utilities.SystemConstants.CULTURE), pEndDate.ToString(Utilities.SystemConstants.CULTURE), (int)eLifecycleRecordState.Completed, 
				(int)eLifecycleRecordType.Beef);
			AnimalManager.Herd lHerd = new AnimalManager.Herd(pHerdID);
			DataRow lHerdDr = lHerd.ViewHerd();
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess("480");
            lDa.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord", "BeefEvent", lSql,
                "JoinDate", "DateOfBirth", "DateOfMovement", "InternalAnimalID", "State", "Sex", "NationalID", "FreezeBrand", "DamNationalID", "AnalysisGroup", "PurchasedFrom", "Location", "[Group]", "Batch", "Grade", "MarketPersonBought", "Breed", "Sex", "ElectronicID", "CreationDate", "SireNationalID", "SireName", "SupplierEnterpriseID", "SchemeID", "ReadyToMove","MovementOutID");
            DataTable lReturn = lDa.ds.Tables[0];
			return lDa.ds.Tables[0];
		}

		public DataTable ListHerdWithBeefEvents(long pHerdID, DateTime pStartDate, DateTime pEndDate)
		{
			// The Is Null alternatives keep herd animals that have no beef record, which come back
			// from the outer join with null LifeCycleRecord and BeefEvent fields.
			string lSql = string.Format("and ((DoneDate >= '{0}' and DoneDate <= '{1}') OR DoneDate Is Null) and (LifeCycleRecord.State = '{2}' OR LifeCycleRecord.State Is Null) " +
                "AND Animal.Superceded = '0' and (LifeCycleRecord.Type = '{3}' OR LifecycleRecord.Type Is Null) ", 
				pStartDate.ToString(Utilities.SystemConstants.CULTURE), pEndDate.ToString(Utilities.SystemConstants.CULTURE), (int)eLifecycleRecordState.Completed, 
				(int)eLifecycleRecordType.Beef);
			AnimalManager.Herd lHerd = new AnimalManager.Herd(pHerdID);
			DataRow lHerdDr = lHerd.ViewHerd();
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess("480");
            lDa.LoadDoubleOuterJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord", "BeefEvent", lSql);
            DataTable lReturn = lDa.ds.Tables[0];
			return lDa.ds.Tables[0];
		}

		/// <summary>
		/// Retrieve all beef events for this animal.
		/// </summary>
		/// <param name="pAnimalID"></param>
		public DataTable ListAnimalBeefEvents(long pAnimalID)
		{
			// Every completed beef event for one animal, with no date limit.
			string lSql = string.Format("and LifeCycleRecord.State = '{0}' " +
                "AND Animal.Superceded = '0' and LifeCycleRecord.Type = '{1}' ", (int)eLifecycleRecordState.Completed, (int)eLifecycleRecordType.Beef);
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
            lDa.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "Animal.InternalAnimalID", pAnimalID, "Animal", "LifeCycleRecord", "BeefEvent", lSql);
            DataTable lReturn = lDa.ds.Tables[0];
			return lDa.ds.Tables[0];
		}

        /// <summary>
        /// Retrieve animal events for a specific date.
        /// </summary>
        public DataTable ListAnimalBeefEvents(long pAnimalID, DateTime pDate)
        {
            // Only events whose LifeCycleRecord done date equals pDate exactly.
            string lSql = string.Format("and LifeCycleRecord.State = '{0}' " +
                "AND Animal.Superceded = '0' and LifeCycleRecord.Type = '{1}' AND LifeCycleRecord.DoneDate = '{2}'", (int)eLifecycleRecordState.Completed, (int)eLifecycleRecordType.Beef, pDate.ToString(Utilities.SystemConstants.CULTURE));
            DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
            lDa.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "Animal.InternalAnimalID", pAnimalID, "Animal", "LifeCycleRecord", "BeefEvent", lSql);
            DataTable lReturn = lDa.ds.Tables[0];
            return lDa.ds.Tables[0];
        }

        public DataTable ListDamBeefEvents(string pNationalID, long pHerdID)
        {
            // The beef record type is passed as the join key, and the dam, herd and completed
            // state are added as extra conditions.
            string lSql = string.Format("and Animal.DamNationalID = '{0}' " +
                "AND Animal.Superceded = '0' and LifeCycleRecord.State = '{1}' and Animal.InternalHerdID = '{2}' ", escapeSqlText(pNationalID), 
                (int)eLifecycleRecordState.Completed, pHerdID);
            DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
            lDa.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "LifeCycleRecord.Type", (long)eLifecycleRecordType.Beef, 
                "Animal", "LifeCycleRecord", "BeefEvent", lSql);
            DataTable lReturn = lDa.ds.Tables[0];
            return lDa.ds.Tables[0];
        }

        public DataTable ListSireBeefEvents(string pSire, long pHerdID)
        {
            // An animal matches when either its sire national ID or its sire name equals the given
            // text.
            string lSql = string.Format("and (Animal.SireNationalID = '{0}' OR Animal.SireName = '{0}') " +
                "AND Animal.Superceded = '0' and LifeCycleRecord.State = '{1}' and Animal.InternalHerdID = '{2}' ", escapeSqlText(pSire), 
                (int)eLifecycleRecordState.Completed, pHerdID);
            DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
            lDa.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "LifeCycleRecord.Type", (long)eLifecycleRecordType.Beef, 
                "Animal", "LifeCycleRecord", "BeefEvent", lSql);
            DataTable lReturn = lDa.ds.Tables[0];
            return lDa.ds.Tables[0];
        }

        /// <summary>
        /// Doubles single quotes so the text can sit inside a quoted SQL literal.
        /// </summary>
        private static string escapeSqlText(string pValue)
        {
            // A null value is passed back as null, which String.Format renders as empty text, so
            // the filter becomes a compare against ''.
            if(pValue == null)
            {
                return null;
            }
            return pValue.Replace("'", "''");
        }
	}
}
