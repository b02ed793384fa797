/*
 * Reads and changes one user's rows in the OrganiserEvents table, where each row is an appointment
 * or a to-do told apart by its Type column. Every query is restricted to the InternalUserID given
 * at construction, and single-event edits are delegated to OrganiserEvent objects built with that
 * same ID. The list methods each load a fresh DataAccess, build a date or type restriction, and
 * pass the resulting table through FormatForDisplay, which adds text columns for dates, times and
 * urgency. DeleteEvent and ViewEvent first load the event by its own ID and compare its owner with
 * this user.
 */
using System;
using System.Linq;
using DatabaseInteraction;
using System.Data;

namespace UserManager
{
    /// <summary>
    /// Holds the organiser events (appointments and to-dos) of a single user.
    /// </summary>
    public class Organiser
    {
        /// <summary>
        /// Stays 0 when the parameterless constructor is used, in which case every query matches
        /// only rows stored with user ID 0.
        /// </summary>
        private Int64 internalUserID;

        public Organiser()
        {
        }

        public Organiser(Int64 pInternalUserID)
        {
            internalUserID = pInternalUserID;
        }
        
        /// <summary>
        /// CheckSingleRow runs before Rows[0] is read. If the event's owner differs from this user,
        /// the attempt is logged through ErrorLog and the method returns without deleting anything.
        /// </summary>
        public void DeleteEvent(Int64 pOrganiserEventID)
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("OrganiserEventID", pOrganiserEventID, "OrganiserEvents");
            da.CheckSingleRow("Viewing event with ID " + pOrganiserEventID);
            if ( internalUserID != (Int64)da.ds.Tables[0].Rows[0]["InternalUserID"])
            {
                Exception e = new Exception();
                string message = string.Format("Wrong User Viewing event, real user {0} event user {1} ", internalUserID, da.ds.Tables[0].Rows[0]["InternalUserID"]);
                new Utilities.ErrorLog(e, message);
                return;
            }
            da.DeleteSingleRow("OrganiserEventID", pOrganiserEventID, "OrganiserEvents");
            
        }
        
        /// <summary>
        /// Removes every OrganiserEvents row for this user in one call, appointments and to-dos
        /// alike.
        /// </summary>
        public void ClearData()
        {
            DataAccess da = new DataAccess();
            da.ClearDatabaseTable("InternalUserID", internalUserID, "OrganiserEvents");
        }

        /// <summary>
        /// Update a particular appointment.
        /// </summary>
        public void UpdateAppointment(Int64 pOrganiserEventID, string pDescription, string pLocation, string pDate, string pStartTime, string pEndTime, string pNotes)
        {
            // OrganiserEvent receives the user ID as well as the event ID. Appointment and to-do
            // updates go through different Update overloads with different argument lists.
            OrganiserEvent organiser = new OrganiserEvent(pOrganiserEventID, internalUserID);
            organiser.Update(pDescription, pLocation, pDate, pStartTime, pEndTime, pNotes);
        }

        public void UpdateToDo(Int64 pOrganiserEventID, string pDescription, string pDate, string pNotes, string pUrgency, bool pComplete)
        {
            OrganiserEvent organiser = new OrganiserEvent(pOrganiserEventID, internalUserID);
            organiser.Update(pDescription, pDate, pNotes, pUrgency, pComplete);
        }

        public void MarkAsDone(Int64 pOrganiserEventID)
        {
            OrganiserEvent organiser = new OrganiserEvent(pOrganiserEventID, internalUserID);
            organiser.MarkAsDone();
        }

        /// <summary>
        /// Add an appointment to the organiser.
        /// </summary>
        public void AddAppointment(string pDescription, string pLocation, string pDate, string pStartTime, string pEndTime, string pNotes)
        {
            // The event is built in memory from the user ID and the strings, then written by
            // AddToDatabase. The to-do path below does the same with its own constructor overload.
            OrganiserEvent organiser = new OrganiserEvent(internalUserID, pDescription, pLocation, pDate, pStartTime, pEndTime, pNotes);
            organiser.AddToDatabase();
        }

        public void AddToDo(string pDescription, string pDate, string pNotes, string pUrgency, bool pComplete)
        {
            OrganiserEvent organiser = new OrganiserEvent(internalUserID, pDescription, pDate, pNotes, pUrgency, pComplete);
            organiser.AddToDatabase();
        }
        
        /// <summary>
        /// pType must name an eOrganiserEventType member (Enum.Parse also accepts a numeric
        /// string). If parsing fails, the error is logged, typeInt stays 0 and the query still runs
        /// with Type = '0'.
        /// </summary>
        public DataSet ListOrganiserEvents(string pType)
        {
            Int32 typeInt = 0;
            try
            {
                typeInt = (Int32)(Enum.Parse(typeof(eOrganiserEventType), pType));
            }
            catch (Exception ex)
            {
                string message = string.Format("Dont recognise received type of event {0} ", pType);
                Utilities.ErrorLog errLog = new Utilities.ErrorLog(ex, message);
            }

            string restriction1 = string.Format("Type = '{0}'", typeInt);

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalUserID", internalUserID, restriction1, "OrganiserEvents");
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                // FormatForDisplay is called only when rows exist, so an empty result comes back
                // without the four extra text columns.
                FormatForDisplay(ref dt);
            }
            return da.ds;
        }

        public DataSet ListAppointments(System.DateTime pDate)
        {
            string restriction1;
            // ToString("d") keeps only the date, so for any moment on a given day, start is that
            // day at 00:00 and end is that day at 23:59.
            DateTime start = Utilities.Conversion.StringToDate(pDate.ToString("d") + " 00:00");
            DateTime end = Utilities.Conversion.StringToDate(pDate.ToString("d") + " 23:59");
            // The upper bound is strict, so an appointment starting at or after 23:59 on that day
            // is not returned.
            restriction1 = string.Format("StartDateTime >= '{0}' AND StartDateTime < '{1}' AND Type = '{2}'", 
                                                            start.ToString(Utilities.SystemConstants.CULTURE),
                                                            end.ToString(Utilities.SystemConstants.CULTURE),
                                                            (int)eOrganiserEventType.Appointment);
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalUserID", internalUserID, restriction1, "OrganiserEvents");
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                FormatForDisplay(ref dt);
            }
            return da.ds;
        }

        public DataTable ListMonthsEvents(DateTime pDate)
        {
            // Example: a pDate on the 15th of a 31-day month gives start = pDate minus 14 days,
            // the 1st, and finish = pDate plus 16 days, the 31st. start keeps pDate's time of day,
            // so events earlier than that time on the 1st fall outside the range unless pDate is
            // at midnight.
            DateTime start = pDate.AddDays(-(pDate.Day - 1));
            DateTime finish = pDate.AddDays(DateTime.DaysInMonth(pDate.Year, pDate.Month) - pDate.Day);
            // finish is reduced to its date and set to 23:59. The bound below is inclusive, so an
            // event at 23:59:00 is included but one at 23:59:30 is not.
            DateTime endDate = Utilities.Conversion.StringToDate(finish.ToString("d") + " 23:59");
            // There is no Type filter, so appointments and to-dos are both returned.
            string restriction1 = string.Format("StartDateTime >= '{0}' and StartDateTime <= '{1}'", 
                                                            start.ToString(Utilities.SystemConstants.CULTURE),
                                                            endDate.ToString(Utilities.SystemConstants.CULTURE));

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalUserID", internalUserID, restriction1, "OrganiserEvents");
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                FormatForDisplay(ref dt);
            }
            // Returns the table itself, whereas the other list methods return the whole DataSet.
            return da.ds.Tables[0];
        }

        public DataSet ListTodaysToDos(DateTime pDate)
        {
            // This is equality against the full date and time, so only to-dos whose stored
            // StartDateTime matches pDate exactly, time included, are returned.
            string restriction1 = string.Format("StartDateTime = '{0}' AND Type = '{1}'", 
                                                                    pDate.ToString(Utilities.SystemConstants.CULTURE),
                                                                    (int)eOrganiserEventType.Todo);

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalUserID", internalUserID, restriction1, "OrganiserEvents");
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                FormatForDisplay(ref dt);
            }
            return da.ds;
        }

        public DataSet ListToDos(DateTime pDate)
        {
            // Includes every to-do starting on or before pDate, with no filter on completion, so
            // earlier to-dos stay in the list.
            string restriction1 = string.Format("StartDateTime <= '{0}' AND Type = '{1}'", 
                pDate.ToString(Utilities.SystemConstants.CULTURE),
                (int)eOrganiserEventType.Todo);
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalUserID", internalUserID, restriction1, "OrganiserEvents");
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                FormatForDisplay(ref dt);
            }
            return da.ds;
        }

        /// <summary>
        /// Adds four string columns and fills them row by row. DataColumnCollection.Add throws on a
        /// duplicate column name, so a table may pass through here only once; each caller uses a
        /// freshly loaded table. Each field read has its own try block, so a bad value logs an
        /// error and the remaining columns and rows are still processed.
        /// </summary>
        public void FormatForDisplay(ref DataTable dt)
        {
            eOrganiserEventUrgency urgency;
            // Declared outside the loop. When a row's Type cast fails, typeList keeps the previous
            // row's value, or 0 for the first row, and that value still chooses the branch below.
            eOrganiserEventType typeList = (eOrganiserEventType)0;
            // These carry over between rows in the same way when a cast fails, and start as a
            // DateTime of zero ticks.
            DateTime dateTimeStart = new DateTime(0);
            DateTime dateTimeEnd = new DateTime(0);

            // Add new column to dataset to incorporate the urgency text
            dt.Columns.Add("UrgencyText", typeof(string));
            dt.Columns.Add("DateText", typeof(string));
            dt.Columns.Add("StartTimeText", typeof(string));
            dt.Columns.Add("EndTimeText", typeof(string));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Find type of organiser event
                try
                {
                    typeList = (eOrganiserEventType)dt.Rows[i]["Type"];
                }
                catch (Exception ex)
                {
                    string message = string.Format("Cant recognised type of event {0} ", dt.Rows[i]["Type"]);
                    Utilities.ErrorLog errLog = new Utilities.ErrorLog(ex, message);
                }

                // Get start datetime, true for all events
                try
                {
                    dateTimeStart = (DateTime)dt.Rows[i]["StartDateTime"];
                    // ToShortDateString and ToShortTimeString use the current culture's formats.
                    dt.Rows[i]["DateText"] = dateTimeStart.ToShortDateString();
                    dt.Rows[i]["StartTimeText"] = dateTimeStart.ToShortTimeString();
                }
                catch (Exception ex)
                {
                    string message = string.Format("Cant get start date and time value from db is {0} ", dt.Rows[i]["StartDateTime"]);
                    Utilities.ErrorLog errLog = new Utilities.ErrorLog(ex, message);
                }

                // Only appointments get EndTimeText and only to-dos get UrgencyText. The column
                // that is not filled for a row stays DBNull.
                if (typeList == eOrganiserEventType.Appointment)
                {
                    try
                    {
                        dateTimeEnd = (DateTime)dt.Rows[i]["EndDateTime"];
                        dt.Rows[i]["EndTimeText"] = dateTimeEnd.ToShortTimeString();
                    }
                    catch (Exception ex)
                    {
                        string message = string.Format("Cant get end date and time value from db is {0} ", dt.Rows[i]["EndDateTime"]);
                        Utilities.ErrorLog errLog = new Utilities.ErrorLog(ex, message);
                    }
                    // Compares the formatted dates, so an appointment whose end falls on a
                    // different calendar day is logged but still formatted and returned.
                    if (dateTimeStart.ToShortDateString() != dateTimeEnd.ToShortDateString())
                    {
                        Exception e = new Exception();
                        string message = string.Format("Start date {0}, different from end date {1} ", dateTimeStart.ToShortDateString(), dateTimeEnd.ToShortDateString());
                        new Utilities.ErrorLog(e, message);
                    }
                }
                else // A todo
                {
                     try
                    {
                        urgency = (eOrganiserEventUrgency)dt.Rows[i]["Urgency"];
                        // Stores the enum member name. A stored number with no matching member
                        // comes out as that number in text, since Enum.ToString does that.
                        dt.Rows[i]["UrgencyText"] = urgency.ToString();
                    }
                    catch (Exception ex)
                    {
                        string message = string.Format("Cant convert urgency text db value is {0} ", dt.Rows[i]["Urgency"]);
                        Utilities.ErrorLog errLog = new Utilities.ErrorLog(ex, message);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the event by its own ID, requires exactly one row through CheckSingleRow, formats
        /// that single-row table and returns its row.
        /// </summary>
        public System.Data.DataRow ViewEvent(Int64 pOrganiserEventID)
        {
            // Log viewing of an event that does not belong to user
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("OrganiserEventID", pOrganiserEventID, "OrganiserEvents");
            da.CheckSingleRow("Viewing event with ID " + pOrganiserEventID);
            // A mismatch between this user and the event's owner is written to ErrorLog; execution
            // then carries on to format and return the row.
            if (internalUserID != (Int64)da.ds.Tables[0].Rows[0]["InternalUserID"])
            {
                Exception e = new Exception();
                string message = string.Format("Wrong User Viewing event, real user {0} event user {1} ", internalUserID, da.ds.Tables[0].Rows[0]["InternalUserID"]);
                new Utilities.ErrorLog(e, message);
            }
            DataTable dt = da.ds.Tables[0];
            FormatForDisplay(ref dt);
            return dt.Rows[0];
        }
    }
}
