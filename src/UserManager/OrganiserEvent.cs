using System;
using DatabaseInteraction;
using Utilities;

namespace UserManager
{
	public class OrganiserEvent
	{
		private long internalUserID;
		private DateTime startDateTime;
		private DateTime endDateTime;
		private long organiserEventID;
		private string description, location, notes;
		private int reminder, preEventRemindersSent, postEventRemindersSent, done, urgency, type;

		#region Public functions

		public long InternalUserID
		{
			get
			{
				return internalUserID;
			}
			set
			{
				internalUserID = value;
			}
		}

		public long OrganiserEventID
		{
			get
			{
				return organiserEventID;
			}
			set
			{
				organiserEventID = value;
			}
		}

		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		public DateTime StartDateTime
		{
			get
			{
				return startDateTime;
			}
			set
			{
				startDateTime = value;
			}
		}

		public DateTime EndDateTime
		{
			get
			{
				return endDateTime;
			}
			set
			{
				endDateTime = value;
			}
		}

		public string Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}

		public string Notes
		{
			get
			{
				return notes;
			}
			set
			{
				notes = value;
			}
		}

		public int Reminder
		{
			get
			{
				return reminder;
			}
			set
			{
				reminder = value;
			}
		}

		public int PreEventRemindersSent
		{
			get
			{
				return preEventRemindersSent;
			}
			set
			{
				preEventRemindersSent = value;
			}
		}

		public int PostEventRemindersSent
		{
			get
			{
				return postEventRemindersSent;
			}
			set
			{
				postEventRemindersSent = value;
			}
		}

		public int Done
		{
			get
			{
				return done;
			}
			set
			{
				done = value;
			}
		}

		public int Urgency
		{
			get
			{
				return urgency;
			}
			set
			{
				urgency = value;
			}
		}

		public int Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		#endregion

		/// <summary>
		/// Blank Constructor
		/// </summary>
		public OrganiserEvent()
		{
		}

		/// <summary>
		/// Retrieves an exisiting event from the database
		/// </summary>
		/// <param name="pOrganiserEventID">The Unique Number Of The Event</param>
		/// <param name="pInternalUserID">The Unique Number Allocated To The Associated User</param>
		public OrganiserEvent(long pOrganiserEventID, long pInternalUserID)
		{
			organiserEventID = pOrganiserEventID;
			LoadFromDatabase();
			if (internalUserID != pInternalUserID)
			{
				Exception ex = new Exception();
				string txt = string.Format("Wrong users event returned expected userID is {0}, actual userID is {1}, event ID is {2} ", pInternalUserID, internalUserID, organiserEventID);
				new ErrorLog(ex, txt);
			}
		}

		/// <summary>
		/// A Constructor For An Appointment
		/// </summary>
		/// <param name="pInternalUserID">The Unique Number Allocated To The Associated User</param>
		/// <param name="pDescription">The Name Of The Event</param>
		/// <param name="pLocation">The Location Of The Event</param>
		/// <param name="pDate">The Date Of The Event</param>
		/// <param name="pStartTime">The Start Time Of The Event</param>
		/// <param name="pEndTime">The End Time Of The Event</param>
		/// <param name="pNotes">Notes Associated With The Event</param>
		public OrganiserEvent(long pInternalUserID, string pDescription, string pLocation, string pDate, string pStartTime, string pEndTime, string pNotes)
		{
			internalUserID = pInternalUserID;
			description = pDescription;
			location = pLocation;
			notes = pNotes;
			type = (int)eOrganiserEventType.Appointment;

			startDateTime = Conversion.StringToDate(pDate + " " + pStartTime);
			endDateTime = Conversion.StringToDate(pDate + " " + pEndTime);

			IDManagement.IDManager idm = new IDManagement.IDManager("OrganiserEventID");
			organiserEventID = idm.CurrentID;
		}

		/// <summary>
		/// A Constructor For A ToDo
		/// </summary>
		/// <param name="pInternalUserID">The Unique Number Allocated To The Associated User</param>
		/// <param name="pDescription">The Name Of The Event</param>
		/// <param name="pDate">The Date Of The Event</param>
		/// <param name="pNotes">Notes Associated With The Event</param>
		/// <param name="pUrgency">The Urgency Of The Event, Low, Normal, Urgent</param>
		/// <param name="pComplete">Is The Event Complete</param>
		public OrganiserEvent(long pInternalUserID, string pDescription, string pDate, string pNotes, string pUrgency, bool pComplete)
		{
			internalUserID = pInternalUserID;
			description = pDescription;
			notes = pNotes;
			type = (int)eOrganiserEventType.ToDo;

			startDateTime = Conversion.StringToDate(pDate);

			IDManagement.IDManager idm = new IDManagement.IDManager("OrganiserEventID");
			organiserEventID = idm.CurrentID;

			if (pComplete)
			{
				done = 1;
			}
			else
			{
				done = 0;
			}
			try
			{
				urgency = (int)Enum.Parse(typeof(eOrganiserEventUrgency), pUrgency);
			}
			catch (Exception ex)
			{
				string txt = string.Format("Error when converting ToDo urgency {0} to enum  ", pUrgency);
				new ErrorLog(ex, txt);
			}
		}

		/// <summary>
		/// Updates An Event (Appointment), Loaded From The Database
		/// </summary>
		/// <param name="pDescription">The Name Of The Event</param>
		/// <param name="pLocation">The Location Of The Event</param>
		/// <param name="pDate">The Date Of The Event</param>
		/// <param name="pStartTime">The Start Time Of The Event</param>
		/// <param name="pEndTime">The End Time Of The Event</param>
		/// <param name="pNotes">Notes Associated With The Event</param>
		public void Update(string pDescription, string pLocation, string pDate, string pStartTime, string pEndTime, string pNotes)
		{
			DataAccess da = new DataAccess();
			description = pDescription;
			location = pLocation;
			notes = pNotes;

			if (type != (int)eOrganiserEventType.Appointment)
			{
				Exception ex = new Exception();
				string txt = string.Format("Wrong type is loaded for event ID {0}", organiserEventID);
				new ErrorLog(ex, txt);
			}

			startDateTime = Conversion.StringToDate(pDate + " " + pStartTime);
			endDateTime = Conversion.StringToDate(pDate + " " + pEndTime);
			writeToDatabase(false, da, false);
		}

		/// <summary>
		/// A ToDo Event Update (For Clearing Only)
		/// </summary>
		public void MarkAsDone()
		{
			DataAccess da = new DataAccess();
			done = 1;
			writeToDatabase(false, da, false);
		}

		/// <summary>
		/// Updates An Event (ToDo), Loaded From The Database
		/// </summary>
		/// <param name="pDescription">The Name Of The Event</param>
		/// <param name="pDate">The Date Of The Event</param>
		/// <param name="pNotes">Notes Associated With The Event</param>
		/// <param name="pUrgency">The Urgency Of The Event, Low, Normal, Urgent</param>
		/// <param name="pComplete">Is The Event Complete</param>
		public void Update(string pDescription, string pDate, string pNotes, string pUrgency, bool pComplete)
		{
			DataAccess da = new DataAccess();
			description = pDescription;
			notes = pNotes;
			if (pComplete)
			{
				done = 1;
			}
			else
			{
				done = 0;
			}

			if (type != (int)eOrganiserEventType.ToDo)
			{
				Exception ex = new Exception();
				string txt = string.Format("Wrong type is loaded for event ID {0}", organiserEventID);
				new ErrorLog(ex, txt);
			}

			startDateTime = Conversion.StringToDate(pDate);

			try
			{
				urgency = (int)Enum.Parse(typeof(eOrganiserEventUrgency), pUrgency);
			}
			catch (Exception ex)
			{
				string txt = string.Format("Error when converting ToDo urgency {0} to enum  ", pUrgency);
				new ErrorLog(ex, txt);
			}
			writeToDatabase(false, da, false);
		}

		/// <summary>
		/// Adds A Blank Entry On The Database (Ready For Future Updates)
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

		/// <summary>
		/// Writes To The Database
		/// </summary>
		/// <param name="pNewEntry">A True/False flag to determine if its a new database entry or an update of
		/// an existing one</param>
		/// <param name="pDa">The DataAccess object containing the database connections and transactional queries</param>
		/// <param name="pTransaction">True/False flag to determine if a transaction is currently in place
		/// (the DataAccess object is passed in by another process)</param>
		private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
			SqlStringBuilder ssb;

			if (pNewEntry)
			{
				//For If We Are Adding A Record
				ssb = new SqlStringBuilder(eSqlStringType.Insert);
			}
			else
			{
				//For If We Are Updating A Record
				ssb = new SqlStringBuilder(eSqlStringType.Update);
			}
			ssb.AddNameValue("InternalUserID", internalUserID);
			ssb.AddNameValue("OrganiserEventID", organiserEventID);
			ssb.AddNameValue("Description", description);
			ssb.AddNameValue("StartDateTime", startDateTime); 
			ssb.AddNameValue("EndDateTime", endDateTime);
			ssb.AddNameValue("Location", location);
			ssb.AddNameValue("Notes", notes);
			ssb.AddNameValue("Reminder", reminder);
			ssb.AddNameValue("PreEventRemindersSent", preEventRemindersSent);
			ssb.AddNameValue("PostEventRemindersSent", postEventRemindersSent);
			ssb.AddNameValue("Done", done);
			ssb.AddNameValue("Urgency", urgency);
			ssb.LastNameValue("Type", type);

			string qry;
            if (pNewEntry)
            {
                qry = string.Format("INSERT INTO [OrganiserEvents] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
                pDa.InsertRow(qry, pTransaction);
            }
            else
            {
                qry = String.Format("UPDATE [OrganiserEvents] SET {0} WHERE OrganiserEventID = '{1}'", ssb.SetString, organiserEventID);
                pDa.UpdateTable(qry, pTransaction, true);
            }
		}

		/// <summary>
		/// Loads an Event object with the data from the database
		/// </summary>
		public void LoadFromDatabase()
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("OrganiserEventID", organiserEventID, "OrganiserEvents");
			da.CheckSingleRow(string.Format("Viewing Event with ID {0}", organiserEventID));
			da.PopulateVariables(this);
		}
	}
}
