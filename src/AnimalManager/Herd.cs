/*
 * Holds one herd's identity, registration, login and reader/weigher settings, and offers
 * herd-level operations over it. BreedDataCheckCorrect reads each cow's completed breeding history
 * and works out the breeding state and pending scan, birth and dry-off due dates. It collects
 * every correction in lists first, then optionally writes them all through one DataAccess
 * transaction. The static Build…SummaryTable methods sort a caller's DataView in place and count
 * runs of adjacent rows into report tables; the batch summary first labels rows with
 * AppendBatchNumbers. GeneratePedigreeName builds a calf name and next serial number, and
 * fillInvoiceDetails formats an enterprise's contact block for invoices.
 */
using DatabaseInteraction;
using System;
using System.Data;
using System.Collections;
using Utilities;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Web;
using LifecycleManager;
using EnterpriseManager;

namespace AnimalManager
{
    public partial class Herd
    {
        /// <summary>
        /// Zero means unset: BreedDataCheckCorrect throws while this is 0, which is the state the
        /// parameterless constructor leaves.
        /// </summary>
        long internalHerdID;
        public bool NeedMotherBreed;
        long enterpriseID;
        string ministryHerdNumber;
        string friendlyName;
        string govUsername;
        string govPassword;
        string govGatewayUsername;
        string govGatewayPassword; 
        string bcmsLocID;
        string ppsn;
        string vat;
        string cro;
        string pac;
        string bTDeviceName;
        int bTReaderDeviceType;
        int bTWeigherDeviceType;
        string bTWeigherDeviceName;
        int govType;
        int herdType;
        HerdBreedingInfo breedInfo;
        /// <summary>
        /// Only the ID constructor creates this list; after the parameterless constructor it stays
        /// null.
        /// </summary>
        ArrayList herdArray;
        int startMoveDocument;
        int endMoveDocument;
        int capacity;
        string clientRefNo;
        
        public long InternalHerdID
        {
            get
            {
                return internalHerdID;
            }
            set
            {
                internalHerdID = value;
            }
        }
        public long EnterpriseID
        {
            get
            {
                return enterpriseID;
            }
            set
            {
                enterpriseID = value;
            }
        }
        public string MinistryHerdNumber
        {
            get
            {
                return ministryHerdNumber;
            }
            set
            {
                ministryHerdNumber = value;
            }
        }
        public string ClientRefNo
        {
            get
            {
                return clientRefNo;
            }
            set
            {
                clientRefNo = value;
            }
        }
        public string FriendlyName
        {
            get
            {
                return friendlyName;                
            }
            set
            {
                friendlyName = value;
            }
        }

        public string BTDeviceName
        {
            get
            {
                return bTDeviceName;
            }
            set
            {
                bTDeviceName = value;
            }
        }

        public string BTWeigherDeviceName
        {
            get
            {
                return bTWeigherDeviceName;
            }
            set
            {
                bTWeigherDeviceName = value;
            }
        }

        public int BTWeigherDeviceType
        {
            get
            {
                return bTWeigherDeviceType;
            }
            set
            {
                bTWeigherDeviceType = value;
            }
        }

        public int BTReaderDeviceType
        {
            get
            {
                return bTReaderDeviceType;
            }
            set
            {
                bTReaderDeviceType = value;
            }
        }

        public string GovUsername
        {
            get
            {
                return govUsername;
            }
            set
            {
                govUsername = value;
            }
        }

        public string GovPassword
        {
            get
            {
                return govPassword;
            }
            set
            {
                govPassword = value;
            }
        }

        public string GovGatewayUsername
        {
            get
            {
                return govGatewayUsername;
            }
            set
            {
                govGatewayUsername = value;
            }
        }

        public string GovGatewayPassword
        {
            get
            {
                return govGatewayPassword;
            }
            set
            {
                govGatewayPassword = value;
            }
        }

        public string BcmsLocID
        {
            get
            {
                return bcmsLocID;
            }
            set
            {
                bcmsLocID = value;
            }
        }

        public string Ppsn
        {
            get
            {
                return ppsn;
            }
            set
            {
                ppsn = value;
            }
        }

        public string Vat
        {
            get
            {
                return vat;
            }
            set
            {
                vat = value;
            }
        }

        public string Cro
        {
            get
            {
                return cro;
            }
            set
            {
                cro = value;
            }
        }

        public string Pac
        {
            get
            {
                return pac;
            }
            set
            {
                pac = value;
            }
        }

        public int HerdType
        {
            get
            {
                return herdType;
            }
            set
            {
                herdType = value;
            }
        }

        public int GovType
        {
            get
            {
                return govType;
            }
            set
            {
                govType = value;
            }
        }

        public int Capacity
        {
            get
            {
                return capacity;
            }
            set
            {
                capacity = value;
            }
        }

        /// <summary>
        /// Leaves every field at its default, so InternalHerdID must be set before calling
        /// BreedDataCheckCorrect.
        /// </summary>
        public Herd()
        {
        }

        /// <summary>
        /// Binds the herd to an existing internal ID and starts with an empty herdArray.
        /// </summary>
        public Herd(long pHerdID)
        {
            this.internalHerdID = pHerdID;

            this.herdArray = new ArrayList();
        }

        /// <summary>
        /// Same effect as the FriendlyName setter; it changes only the in-memory value, and nothing
        /// here saves it.
        /// </summary>
        public void SetFriendlyName(String pFriendlyName)
        {
            this.friendlyName = pFriendlyName;
        }

        /// <summary>
        /// Looks up the name by the ID passed in, not by this instance's internalHerdID. It reads
        /// the first row of the first table, so an unknown ID makes Rows[0] throw
        /// IndexOutOfRangeException. A database null name comes back as null through
        /// Field&lt;string&gt;.
        /// </summary>
        public string GetFriendlyName(long internalHerdID)
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "Herd");
            return da.ds.Tables[0].Rows[0].Field<string>("FriendlyName");
        }

        /// <summary>
        /// Passes the ID straight to DataAccess and returns its table unchanged.
        /// </summary>
        public DataTable GetSubGroupReport(long internalHerdID)
        {
            DataAccess da = new DataAccess();
            return da.LoadSubGroupReport(internalHerdID);
        }

        /// <summary>
        /// Returns a log of every correction found, with entries separated by "&lt;/br&gt;". When
        /// pCommitChanges is false the scan runs in full but nothing is written, so the result
        /// works as a preview. Only cows whose latest completed event falls within the last nine
        /// months are examined.
        /// </summary>
        public String BreedDataCheckCorrect(bool pCommitChanges)
        {
            // Checked before any database work because every lookup and herd interval below uses
            // this ID.
            if (this.internalHerdID == 0)
            {
                Exception e = new Exception();
                throw new Exception("InternalherdID not set", e);
            }

            // A fresh Herd built from the same ID lists the cows present today; each row supplies
            // InternalAnimalID, FreezeBrand, NationalID, CurrentBreedingStage and BreedingState.
            Herd h = new Herd(this.internalHerdID);
            DataTable dt = h.ListCowsOnBcm(DateTime.Today);
            // Corrections are only queued during the scan; the commit block writes each list in
            // turn.
            ArrayList changedBreedEvents = new ArrayList();
            ArrayList addedBreedEvents = new ArrayList();
            ArrayList updatedAnimal = new ArrayList();
            ArrayList addedBreedEventsDryOff = new ArrayList();
            ArrayList changedBreedEventsDryOff = new ArrayList();
            ArrayList deleteBreedEvents = new ArrayList();
            String outputString = "Running Check....";
            // Kept outside the loop so the catch block can name the animal that was being
            // processed when something threw.
            long animalIDOnProblem = 0;
            // One try covers the whole loop, so an exception ends the scan at that cow.
            // Corrections queued for earlier cows are still committed if pCommitChanges is set,
            // and the caller gets the log rather than an exception.
            try
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {


                    animalIDOnProblem = (long)dt.Rows[i]["InternalAnimalID"];
                    Animal a = new Animal((long)dt.Rows[i]["InternalAnimalID"]);
                    BreedingEventList be = new BreedingEventList();
                    // Only completed events are kept, sorted by DoneDate ascending, so index Count
                    // - 1 is the most recent completed event.
                    DataView dvBreeding = new DataView(be.ListBreedingHistory((long)dt.Rows[i]["InternalAnimalID"]).Tables[0]);
                    dvBreeding.RowFilter = string.Format("State = {0}", ((int)eBreedingEventState.Completed));
                    dvBreeding.Sort = "DoneDate";
                    if (dvBreeding.Count > 0) //no need to adjust breeding history if nothing in there! Lets leave all records with no events alone
                    {
                        // Estimated days since conception, used to place scan, birth and dry-off
                        // due dates. It stays 0 when it cannot be derived, and the scan/dry-off
                        // branch treats 0 as a reason to skip the due-date work.
                        int daysIn = 0;
                        // The type of the most recent completed event picks one branch below. A
                        // type not named in any branch falls through to the birth and dry-off
                        // steps with daysIn still 0.
                        eBreedingEventType breedEventLast = (eBreedingEventType)dvBreeding[dvBreeding.Count - 1]["EventType"];
                        if ((DateTime)dvBreeding[dvBreeding.Count - 1]["DoneDate"] < DateTime.Now.AddMonths(-9))
                            continue; // dont need to update stuff more than 9 months ago - just keeps list smaller

                        // Check Animalstate and Breadingstate match for preheat
                        if (breedEventLast == eBreedingEventType.Birth)
                        {
                            // A completed birth as the latest event means the cow should be back
                            // in PreHeat.
                            if (a.BreedingState != (int)eAnimalBreedingState.PreHeat)
                            {
                                outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + "Setting state from " + (eAnimalBreedingState)a.BreedingState + " to preheat";
                                a.BreedingState = (int)eAnimalBreedingState.PreHeat;
                                updatedAnimal.Add(a);
                            }

                            // Remove any dryoffs or birth events from animals state as birth event is last event
                            BreedingEventList belToDelte = new BreedingEventList();
                            // Re-reads the history unfiltered so pending (Due) birth and dry-off
                            // events can be selected; each match is queued for deletion, because a
                            // new birth makes them obsolete.
                            DataView dvBreedingToDel = new DataView(belToDelte.ListBreedingHistory((long)dt.Rows[i]["InternalAnimalID"]).Tables[0]);
                            dvBreedingToDel.RowFilter = string.Format("State = {0} AND (EventType = '{1}' or EventType = '{2}')", ((int)eBreedingEventState.Due), ((int)eBreedingEventType.Birth), ((int)eBreedingEventType.DryOff));
                            for (int j = 0; j < dvBreedingToDel.Count; j++)
                            {
                                BreedingEvent be2Delete = new BreedingEvent((long)dvBreedingToDel[j]["BreedingEventID"]);
                                deleteBreedEvents.Add(be2Delete);
                            }

                            if (dvBreedingToDel.Count > 0)
                                outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + " deleting " + dvBreedingToDel.Count + " breeding events";
                            // Skips the birth and dry-off scheduling below; a cow that has just
                            // calved gets no new due dates here.
                            continue;
                        }

                        else if ((breedEventLast == eBreedingEventType.FertilityTreatment) ||
                            (breedEventLast == eBreedingEventType.PostNatalCheck) ||
                            (breedEventLast == eBreedingEventType.DoNotBreed))
                        {
                            // Remove any pending dryoffs or birth events from animals state
                            BreedingEventList belToDelte = new BreedingEventList();
                            // Same pending birth and dry-off cleanup as the birth branch, but the
                            // animal's breeding state is left as it is.
                            DataView dvBreedingToDel = new DataView(belToDelte.ListBreedingHistory((long)dt.Rows[i]["InternalAnimalID"]).Tables[0]);
                            dvBreedingToDel.RowFilter = string.Format("State = {0} AND (EventType = '{1}' or EventType = '{2}')", ((int)eBreedingEventState.Due), ((int)eBreedingEventType.Birth), ((int)eBreedingEventType.DryOff));
                            for (int j = 0; j < dvBreedingToDel.Count; j++)
                            {
                                BreedingEvent be2Delete = new BreedingEvent((long)dvBreedingToDel[j]["BreedingEventID"]);
                                deleteBreedEvents.Add(be2Delete);
                            }

                            if (dvBreedingToDel.Count > 0)
                                outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + " deleting " + dvBreedingToDel.Count + " breeding events";
                            continue;
                        }

                        // Check Animalstate and Breadingstate match for heat
                        else if (breedEventLast == eBreedingEventType.Heat)
                        {
                            // A heat as the latest event only aligns the state to Heat; no due
                            // events are scheduled.
                            if (a.BreedingState != (int)eAnimalBreedingState.Heat)
                            {
                                outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + "Setting state from " + (eAnimalBreedingState)a.BreedingState + " to heat";
                                a.BreedingState = (int)eAnimalBreedingState.Heat;
                                updatedAnimal.Add(a);
                            }
                            continue;
                        }

                        // Check Animalstate and Breadingstate match for preg/driedoff
                        else if ((breedEventLast == eBreedingEventType.Scan) || (breedEventLast == eBreedingEventType.DryOff))
                        {
                            // Starts from the latest event; for a dry-off it is replaced below by
                            // the event before it, so the pregnancy checks look at what preceded
                            // the dry-off.
                            DataRowView dr = dvBreeding[dvBreeding.Count - 1];
                            eAnimalBreedingState s = eAnimalBreedingState.Pregnant;
                            bool IsDryOff = false;

                            if ((eBreedingEventType)dvBreeding[dvBreeding.Count - 1]["EventType"] == eBreedingEventType.DryOff)
                            {
                                // With a dry-off as the only completed event, dr stays the dry-off
                                // itself and daysIn stays 0.
                                if (dvBreeding.Count > 1)
                                {
                                    dr = dvBreeding[dvBreeding.Count - 2];
                                    // Conception estimate from the event before the dry-off.
                                    // Example: a service 100 days ago gives daysIn 100; a scan 30
                                    // days ago recording 60 days pregnant gives 90.
                                    if (((eBreedingEventType)dvBreeding[dvBreeding.Count - 2]["EventType"] == eBreedingEventType.AIService) ||
                                        ((eBreedingEventType)dvBreeding[dvBreeding.Count - 2]["EventType"] == eBreedingEventType.BullService))
                                        daysIn = (DateTime.Now - (DateTime)dvBreeding[dvBreeding.Count - 2]["DoneDate"]).Days;
                                    else if ((eBreedingEventType)dvBreeding[dvBreeding.Count - 2]["EventType"] == eBreedingEventType.Scan)
                                        daysIn = (DateTime.Now - (DateTime)dvBreeding[dvBreeding.Count - 2]["DoneDate"]).Days + (int)dvBreeding[dvBreeding.Count - 2]["DaysPregnant"];

                                }
                                // Any dry-off sets the target state to DriedOff before the scan
                                // result is checked.
                                s = eAnimalBreedingState.DriedOff;
                                IsDryOff = true;
                            }

                            // If scan == open, set animal to PreHeat
                            if (((int)(dr["PregnancyResult"]) == (int)ePregnancyResult.NONPREG) && (eBreedingEventType)dr["EventType"] == eBreedingEventType.Scan)
                            {
                                // Check if Scan was empty due to recheck to be done - even if animal has been recheck already
                                if (!IsDryOff && dr["Notes"].ToString().IndexOf("(Recheck Required)") < 0)
                                {
                                    // An open scan with no recheck note returns the cow to
                                    // PreHeat, and its pending birth and dry-off are queued for
                                    // deletion.
                                    s = eAnimalBreedingState.PreHeat;

                                    // Remove pending dryoffs or birth events from animals state
                                    BreedingEventList belToDelte = new BreedingEventList();
                                    DataView dvBreedingToDel = new DataView(belToDelte.ListBreedingHistory((long)dt.Rows[i]["InternalAnimalID"]).Tables[0]);
                                    dvBreedingToDel.RowFilter = string.Format("State = {0} AND (EventType = '{1}' or EventType = '{2}')", ((int)eBreedingEventState.Due), ((int)eBreedingEventType.Birth), ((int)eBreedingEventType.DryOff));
                                    for (int j = 0; j < dvBreedingToDel.Count; j++)
                                    {
                                        BreedingEvent be2Delete = new BreedingEvent((long)dvBreedingToDel[j]["BreedingEventID"]);
                                        deleteBreedEvents.Add(be2Delete);
                                    }

                                    if (dvBreedingToDel.Count > 0)
                                        outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + " deleting " + dvBreedingToDel.Count + " breeding events";
                                }
                                else
                                {
                                    // A scan noted "(Recheck Required)", or a dry-off after an
                                    // open scan, keeps the cow as Served.
                                    s = eAnimalBreedingState.Served;
                                }
                            }
                            else if (((int)(dr["PregnancyResult"]) == (int)ePregnancyResult.PREG) && (eBreedingEventType)dr["EventType"] == eBreedingEventType.Scan)
                            {
                                // Days since the scan plus the days pregnant recorded at the scan.
                                // Example: scanned 20 days ago at 45 days gives daysIn 65.
                                daysIn = (DateTime.Now - (DateTime)dr["DoneDate"]).Days + (int)dr["DaysPregnant"];
                            }

                            // A cow already Calved is never changed by this branch, even when the
                            // computed state differs.
                            if (a.BreedingState != (int)eAnimalBreedingState.Calved && a.BreedingState != (int)s)
                            {
                                outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + " Nat ID " + dt.Rows[i]["NationalID"] + " Setting state from " + (eAnimalBreedingState)a.BreedingState + " to " + s;
                                a.BreedingState = (int)s;
                                updatedAnimal.Add(a);
                            }

                            // An open scan, or a dry-off with no usable prior event, leaves daysIn
                            // at 0 and skips all due-date work for this cow.
                            if (daysIn == 0)
                                continue;
                        }

                        // Check Animalstate and Breadingstate match for served
                        else if ((breedEventLast == eBreedingEventType.AIService) || (breedEventLast == eBreedingEventType.BullService))
                        {
                            // A service as the latest event means the cow is Served; daysIn counts
                            // from that service.
                            if (a.BreedingState != (int)eAnimalBreedingState.Served)
                            {
                                outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + " Nat ID " + dt.Rows[i]["NationalID"] + "Setting state from " + (eAnimalBreedingState)a.BreedingState + " to served";
                                a.BreedingState = (int)eAnimalBreedingState.Served;
                                updatedAnimal.Add(a);
                            }

                            DataRowView dr = dvBreeding[dvBreeding.Count - 1];
                            daysIn = (DateTime.Now - (DateTime)dr["DoneDate"]).Days;

                            BreedingEvent bevent = new BreedingEvent(a.InternalAnimalID, eBreedingEventType.Scan); // checking for scan event status
                            // The scan falls due the herd's service-to-scan interval after the
                            // service. Example: interval 35, served 10 days ago, gives a due date
                            // 25 days from today.
                            DateTime newDateCalc = DateTime.Now.AddDays(HerdBreedingInfo.GetServiceScanInc(this.internalHerdID) - daysIn);
                            if (!bevent.DoesExist())
                            {
                                // add one on if neccisary and log     
                                BreedingEvent newbe = new BreedingEvent(eBreedingEventType.Scan);
                                outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + " adding scan for " + newDateCalc.ToShortDateString();
                                newbe.CreateEventDue(a.InternalAnimalID, newDateCalc);
                                addedBreedEvents.Add(newbe);
                            }
                            else
                            {
                                // update event as neccissary                   
                                if (newDateCalc.Date != bevent.DueDate.Date)
                                {
                                    outputString += "</br>FB Scan found " + dt.Rows[i]["FreezeBrand"] + " changing date from " + bevent.DueDate.ToShortDateString() + " to " + newDateCalc.ToShortDateString();
                                    bevent.DueDate = newDateCalc;
                                    changedBreedEvents.Add(bevent);
                                }
                            }
                        }

                        // Do birth Event
                        BreedingEvent beventBirth = new BreedingEvent(a.InternalAnimalID, eBreedingEventType.Birth); // checking for birth event status
                        if (!beventBirth.DoesExist())
                        {
                            // add one on if neccisary and log                              
                            DateTime newDate = DateTime.Now.AddDays(284 - daysIn);
                            BreedingEvent newbe = new BreedingEvent(eBreedingEventType.Birth);
                            outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + " adding birth for " + newDate.ToShortDateString();
                            newbe.CreateEventDue(a.InternalAnimalID, newDate);
                            addedBreedEvents.Add(newbe);
                        }
                        else
                        {
                            // update event as neccissary                   
                            DateTime newDate = DateTime.Now.AddDays(284 - daysIn);
                            DateTime oldDate = beventBirth.DueDate;
                            // Date-only comparison, so a rerun on the same day queues nothing new.
                            if (oldDate.Date != newDate.Date)
                            {
                                beventBirth.DueDate = newDate;
                                changedBreedEvents.Add(beventBirth);
                                outputString += "</br>FB Birth found " + dt.Rows[i]["FreezeBrand"] + " changing date from " + oldDate.ToShortDateString() + " to " + newDate.ToShortDateString();
                            }
                        }

                        // Do DryOff Event
                        BreedingEvent bDryOff = new BreedingEvent(a.InternalAnimalID, eBreedingEventType.DryOff);
                        // An existing pending dry-off is moved to match the current conception
                        // estimate.
                        if (bDryOff.DoesExist() == true)
                        {
                            // Do check to correct date
                            DateTime newDateCalc = DateTime.Now.AddDays(HerdBreedingInfo.GetServiceDryOffInc(this.internalHerdID) - daysIn);
                            if (bDryOff.DueDate.Date != newDateCalc.Date)
                            {
                                bDryOff.DueDate = newDateCalc;
                                changedBreedEventsDryOff.Add(bDryOff);
                                outputString += "</br>FB Dry Off found " + dt.Rows[i]["FreezeBrand"] + " Setting drydate to " + newDateCalc.ToShortDateString();
                            }
                        }
                        else
                        {                            
                            // Stage and state are read from the cow list row, not from the Animal
                            // object, so a state change queued above in this run does not affect
                            // this test. A dry-off is only added past the HEAT stage and before
                            // Calved.
                            if (((int)dt.Rows[i]["CurrentBreedingStage"] > (int)eBreedingStage.HEAT) && ((int)dt.Rows[i]["BreedingState"] < (int)eAnimalBreedingState.Calved))
                            {
                                // Add if doesnt exist                    
                                DateTime newDateCalc = DateTime.Now.AddDays(HerdBreedingInfo.GetServiceDryOffInc(this.internalHerdID) - daysIn);
                                BreedingEvent newbe = new BreedingEvent(eBreedingEventType.DryOff);
                                outputString += "</br>FB " + dt.Rows[i]["FreezeBrand"] + " adding dry off for " + newDateCalc.ToShortDateString();
                                newbe.CreateEventDue(a.InternalAnimalID, newDateCalc);
                                addedBreedEventsDryOff.Add(newbe);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged with the animal ID and not rethrown, so control continues to
                // the commit step.
                new Utilities.ErrorLog(e, "On animal ID " + animalIDOnProblem);
            }

            // Writes happen in a fixed order: changed events, added events, added dry-offs,
            // updated animals, changed dry-offs, then deletions.
            if (pCommitChanges)
            {
                outputString += "</br>" + "<strong>COMMITTING CORRECTIONS TO DATABASE</strong>";
                DataAccess da = new DataAccess();
                // Every write below shares this one DataAccess and its transaction, committed once
                // at the end.
                da.StartTransaction();

                // Update stuff as tidied up above
                for (int i = 0; i < changedBreedEvents.Count; i++)
                {
                    ((BreedingEvent)changedBreedEvents[i]).UpdateDatabaseTransaction(da);
                }
                for (int i = 0; i < addedBreedEvents.Count; i++)
                {
                    ((BreedingEvent)addedBreedEvents[i]).AddToDatabaseTransaction(da);
                }
                for (int i = 0; i < addedBreedEventsDryOff.Count; i++)
                {
                    ((BreedingEvent)addedBreedEventsDryOff[i]).AddToDatabaseTransaction(da);
                }
                for (int i = 0; i < updatedAnimal.Count; i++)
                {
                    ((Animal)updatedAnimal[i]).UpdateDatabaseTransaction(da);
                }
                for (int i = 0; i < changedBreedEventsDryOff.Count; i++)
                {
                    ((BreedingEvent)changedBreedEventsDryOff[i]).UpdateDatabaseTransaction(da);
                }
                for (int i = 0; i < deleteBreedEvents.Count; i++)
                {
                    ((BreedingEvent)deleteBreedEvents[i]).DeleteFromDatabaseTransaction(da);
                }
                da.CommitTransaction();
            }

            // The log is returned whether or not anything was committed.
            return outputString;
        }

        /// <summary>
        /// Produces one row per rearer, with a total in Number and one integer column per breed
        /// name found in the view. The rearer label is FriendlyName, or MinistryHerdNumber when the
        /// name is blank. The caller's view is left sorted by InternalHerdID,Breed.
        /// </summary>
        static public DataTable BuildHerdBreedSummaryTable(DataView pDv)
        {
            IDManagement.ListManager lm = new IDManagement.ListManager("AnimalBreeds");
            DataTable dtPrimary = new DataTable();
            DataColumn dc = new DataColumn("Rearer");
            dtPrimary.Columns.Add(dc);

            DataColumn[] key = new DataColumn[1];
            key[0] = dc;
            // Keying on Rearer lets Rows.Find return the existing row for a label rather than
            // adding a duplicate.
            dtPrimary.PrimaryKey = key;

            dc = new DataColumn("Number", typeof(System.Int32));
            dc.DefaultValue = 0;
            dtPrimary.Columns.Add(dc);

            // Breed columns must exist before counting, so a first pass collects the distinct
            // breed names in view order.
            ArrayList alBreeds = new ArrayList();
            for (int i = 0; i < pDv.Count; i++)
            {
                string breed = lm.GetName(pDv[i]["Breed"].ToString().Trim());
                if (!alBreeds.Contains(breed)) { alBreeds.Add(breed); }
            }

            for (int i = 0; i < alBreeds.Count; i++)
            {
                dc = new DataColumn(alBreeds[i].ToString(), typeof(System.Int32));
                dc.DefaultValue = 0;
                dtPrimary.Columns.Add(dc);
            }

            // Sorting makes each herd's rows contiguous and groups equal breeds within a herd; the
            // run counting below depends on this order.
            pDv.Sort = "InternalHerdID,Breed";
            int total = 0;
            int number = 0;
            for (int i = 0; i < pDv.Count; i++)
            {
                // total counts rows for the current herd and number counts rows for the current
                // herd-and-breed run; each is reset when its run ends.
                total++;
                number++;
                // A run ends at the last row or when the next row's herd or breed differs.
                // Example: herd 1 with breeds A, A, B, then herd 2 with A, gives herd 1 A=2, B=1,
                // Number=3 and herd 2 A=1, Number=1.
                if (i + 1 == pDv.Count ||
                    pDv[i + 1]["InternalHerdID"].ToString().Trim() != pDv[i]["InternalHerdID"].ToString().Trim() ||
                    pDv[i + 1]["Breed"].ToString().Trim() != pDv[i]["Breed"].ToString().Trim())
                {
                    string breed = lm.GetName(pDv[i]["Breed"].ToString().Trim());
                    string rearer = pDv[i]["FriendlyName"].ToString().Trim();
                    if(rearer == "")
                        rearer = pDv[i]["MinistryHerdNumber"].ToString().Trim();
                    // Herds that resolve to the same rearer label share one row, and counts are
                    // assigned, not added, so a later herd's values replace an earlier one's.
                    DataRow dr = dtPrimary.Rows.Find(rearer);
                    if (dr == null)
                    {
                        dr = dtPrimary.NewRow();
                        dr["Rearer"] = rearer;
                        dtPrimary.Rows.Add(dr);
                    }
                    dr[breed] = number;
                    number = 0;
                    if (i + 1 == pDv.Count ||
                        pDv[i + 1]["InternalHerdID"].ToString().Trim() != pDv[i]["InternalHerdID"].ToString().Trim())
                    {
                        dr["Number"] = total;
                        total = 0;
                    }
                }
            }

            return dtPrimary;
        }

        /// <summary>
        /// Builds the breed table the same way, plus an InternalHerdID column and one text column
        /// per distinct join date and supplier pair. Each such cell holds the animal count and days
        /// since joining. The caller's view is left sorted by InternalHerdID,JoinDate.
        /// </summary>
        static public DataTable BuildHerdProfileSummaryTable(DataView pDv)
        {
            IDManagement.ListManager lm = new IDManagement.ListManager("AnimalBreeds");
            DataTable dtPrimary = new DataTable();
            DataColumn dc = new DataColumn("Rearer");
            dtPrimary.Columns.Add(dc);

            DataColumn[] key = new DataColumn[1];
            key[0] = dc;
            dtPrimary.PrimaryKey = key;

            dc = new DataColumn("Number", typeof(System.Int32));
            dc.DefaultValue = 0;
            dtPrimary.Columns.Add(dc);

            ArrayList alBreeds = new ArrayList();
            ArrayList alJoinDates = new ArrayList();
            for (int i = 0; i < pDv.Count; i++)
            {
                string breed = lm.GetName(pDv[i]["Breed"].ToString().Trim());
                // Column name is the short date, a space, then the trimmed supplier. It is formed
                // the same way when filling cells below, so both use the same culture-dependent
                // date text and match.
                string joinDate = ((DateTime)pDv[i]["joinDate"]).ToShortDateString() + " " + pDv[i]["PurchasedFrom"].ToString().Trim();
                if (!alBreeds.Contains(breed)) { alBreeds.Add(breed); }
                if (!alJoinDates.Contains(joinDate)) { alJoinDates.Add(joinDate); }
            }

            for (int i = 0; i < alBreeds.Count; i++)
            {
                dc = new DataColumn(alBreeds[i].ToString(), typeof(System.Int32));
                dc.DefaultValue = 0;
                dtPrimary.Columns.Add(dc);
            }

            for (int i = 0; i < alJoinDates.Count; i++)
            {
                dc = new DataColumn(alJoinDates[i].ToString(), typeof(System.String));
                dc.DefaultValue = 0;
                dtPrimary.Columns.Add(dc);
            }

            dc = new DataColumn("InternalHerdID", typeof(System.Int64));
            dc.DefaultValue = 0;
            dtPrimary.Columns.Add(dc);

            // Add number of animals
            pDv.Sort = "InternalHerdID,Breed";
            int total = 0;
            int number = 0;
            for (int i = 0; i < pDv.Count; i++)
            {
                total++;
                number++;
                if (i + 1 == pDv.Count ||
                    pDv[i + 1]["InternalHerdID"].ToString().Trim() != pDv[i]["InternalHerdID"].ToString().Trim() ||
                    pDv[i + 1]["Breed"].ToString().Trim() != pDv[i]["Breed"].ToString().Trim())
                {
                    string breed = lm.GetName(pDv[i]["Breed"].ToString().Trim());
                    string rearer = pDv[i]["FriendlyName"].ToString().Trim();
                    if (rearer == "")
                        rearer = pDv[i]["MinistryHerdNumber"].ToString().Trim();
                    DataRow dr = dtPrimary.Rows.Find(rearer);
                    if (dr == null)
                    {
                        dr = dtPrimary.NewRow();
                        dr["Rearer"] = rearer;
                        dtPrimary.Rows.Add(dr);
                    }
                    dr[breed] = number;
                    number = 0;
                    if (i + 1 == pDv.Count ||
                        pDv[i + 1]["InternalHerdID"].ToString().Trim() != pDv[i]["InternalHerdID"].ToString().Trim())
                    {
                        dr["Number"] = total;
                        // Set only when a herd's last breed run closes, together with that herd's
                        // total.
                        dr["InternalHerdID"] = (Int64)pDv[i]["InternalHerdID"];
                        total = 0;
                    }
                }
            }

            // Add num,date,days animals;
            pDv.Sort = "InternalHerdID,JoinDate";
            int size = 0;
            for (int i = 0; i < pDv.Count; i++)
            {
                size++;
                if (i + 1 == pDv.Count ||
                    pDv[i + 1]["InternalHerdID"].ToString().Trim() != pDv[i]["InternalHerdID"].ToString().Trim() ||
                    pDv[i + 1]["PurchasedFrom"].ToString().Trim() != pDv[i]["PurchasedFrom"].ToString().Trim() ||
                    pDv[i + 1]["JoinDate"].ToString().Trim() != pDv[i]["JoinDate"].ToString().Trim()
                    )
                {
                    string date = ((DateTime)pDv[i]["JoinDate"]).ToShortDateString();
                    string supplier = pDv[i]["PurchasedFrom"].ToString().Trim();
                    string rearer = pDv[i]["FriendlyName"].ToString().Trim();
                    if (rearer == "")
                        rearer = pDv[i]["MinistryHerdNumber"].ToString().Trim();
                    // Always finds a row, because the first pass created one for every rearer
                    // label that appears in the view.
                    DataRow dr = dtPrimary.Rows.Find(rearer);

                    // Cell text is the run size and whole days since joining. Example: 12 animals
                    // joined 30 days ago gives "12 30 days".
                    dr[date + " " + supplier] = size + " " + (DateTime.Now - (DateTime)pDv[i]["JoinDate"]).Days + " days";
                    size = 0;

                }

            }

            return dtPrimary;

        }

        /// <summary>
        /// Labels rows in the view's Batch column. Within one herd and scheme, each row joining no
        /// more than 10 days after the previous row stays in the same batch. The label is the first
        /// row's short join date, a dash, and the SchemeID. Example: joins on days 1, 8, 15 and 30
        /// give two batches, because each gap up to 15 is 7 days.
        /// </summary>
        static public void AppendBatchNumbers(ref DataView pDv)
        {
            int batchTimeFrame = 10; // num days apart 
            // Batch is not a sort key, so writing it below does not reorder rows while the loop
            // walks them.
            pDv.Sort = "InternalHerdID,SchemeID,JoinDate";

            if (pDv.Count > 0)
            {
                string batch = ((DateTime)pDv[0]["JoinDate"]).ToShortDateString() + "-" + pDv[0]["SchemeID"].ToString().Trim();
                for (int i = 0; i < pDv.Count; i++)
                {
                    // Rows that already carry a batch keep it; the running label still advances as
                    // if they had been labelled.
                    if (pDv[i]["Batch"].ToString().Trim() == "")
                        pDv[i]["Batch"] = batch;

                    if (i < pDv.Count - 1)
                    {
                        // Each row is compared with the previous row, not the batch start, so a
                        // chain of short gaps can make a batch span far more than 10 days.
                        if ((pDv[i + 1]["InternalHerdID"].ToString().Trim() == pDv[i]["InternalHerdID"].ToString().Trim()) &&
                             (pDv[i + 1]["SchemeID"].ToString().Trim() == pDv[i]["SchemeID"].ToString().Trim()) &&
                             ((DateTime)pDv[i + 1]["JoinDate"] <= ((DateTime)pDv[i]["JoinDate"]).AddDays(batchTimeFrame)))
                        {
                            // Do nothing - look at next date
                        }
                        else
                        {
                            // must be a new batch below here
                            batch = ((DateTime)pDv[i + 1]["JoinDate"]).ToShortDateString() + "-" + pDv[i + 1]["SchemeID"].ToString().Trim();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Produces one row per herd and batch, with counts of animals in, dead, sold and reared,
        /// plus the first join date and the latest exit date. Sold animals whose trimmed NationalID
        /// is in pRearedList count as reared instead of sold.
        /// </summary>
        static public DataTable BuildHerdBatchSummaryTable(DataView pDv, ArrayList pRearedList)
        {
            DataTable dtPrimary = new DataTable();
            DataColumn dc = new DataColumn("BatchID");
            dtPrimary.Columns.Add(dc);

            DataColumn[] key = new DataColumn[1];
            key[0] = dc;
            dtPrimary.PrimaryKey = key;

            dc = new DataColumn("NumberIn", typeof(System.Int32));
            dc.DefaultValue = 0;
            dtPrimary.Columns.Add(dc);

            dc = new DataColumn("FirstJoinDate");
            dtPrimary.Columns.Add(dc);

            dc = new DataColumn("LastExitDate");
            dtPrimary.Columns.Add(dc);

            dc = new DataColumn("NumberReared", typeof(System.Int32));
            dc.DefaultValue = 0;
            dtPrimary.Columns.Add(dc);

            dc = new DataColumn("InternalBatchID");
            dtPrimary.Columns.Add(dc);

            dc = new DataColumn("Rearer");
            dtPrimary.Columns.Add(dc);

            dc = new DataColumn("NumberDied", typeof(System.Int32));
            dc.DefaultValue = 0;
            dtPrimary.Columns.Add(dc);

            dc = new DataColumn("NumberSold", typeof(System.Int32));
            dc.DefaultValue = 0;
            dtPrimary.Columns.Add(dc);

            // Batch labels must be filled before the sort below uses Batch as a grouping key.
            AppendBatchNumbers(ref pDv);

            // Within each group the earliest join comes first, which is what the FirstJoinDate
            // taken from a group's first row relies on.
            pDv.Sort = "InternalHerdID,Batch,JoinDate";

            // DateTime(0) means no exit seen yet; a batch with no sold animals leaves LastExitDate
            // empty.
            DateTime lastExitDate = new DateTime(0);
            
            if (pDv.Count > 0)
            {                
                DataRow dr = dtPrimary.NewRow();
                dr["FirstJoinDate"] = ((DateTime)pDv[0]["JoinDate"]).ToShortDateString();
                for (int i = 0; i < pDv.Count; i++)
                {
                    // Every animal counts toward NumberIn; only Dead and Sold states add to the
                    // other counters.
                    dr["NumberIn"] = (int)dr["NumberIn"] + 1;
                    eAnimalState state = (eAnimalState)pDv[i]["State"];
                    if (state == eAnimalState.Dead)
                    {
                        dr["NumberDied"] = (int)dr["NumberDied"] + 1;
                    }
                    else if (state == eAnimalState.Sold)
                    {
                        // ArrayList.Contains uses Equals, so the list entries must be strings
                        // matching the trimmed NationalID exactly.
                        if(pRearedList.Contains(pDv[i]["NationalID"].ToString().Trim()))
                            dr["NumberReared"] = (int)dr["NumberReared"] + 1;
                        else
                            dr["NumberSold"] = (int)dr["NumberSold"] + 1;

                        // Only sold animals set the exit date; deaths do not move LastExitDate.
                        if ((DateTime)pDv[i]["DateOfMovement"] > lastExitDate)
                            lastExitDate = (DateTime)pDv[i]["DateOfMovement"];
                    }

                    if ((i + 1 == pDv.Count) ||
                       (pDv[i + 1]["InternalHerdID"].ToString().Trim() != pDv[i]["InternalHerdID"].ToString().Trim()) ||
                       (pDv[i + 1]["Batch"].ToString().Trim() != pDv[i]["Batch"].ToString().Trim()))
                    {
                        string rearer = pDv[i]["FriendlyName"].ToString().Trim();
                        if(rearer == "")
                            rearer = pDv[i]["MinistryHerdNumber"].ToString().Trim();
                        string batch = pDv[i]["Batch"].ToString().Trim();
                        // BatchID is the primary key, so Rows.Add throws ConstraintException if
                        // two groups produce the same rearer-and-batch text.
                        dr["BatchID"] = rearer + "-" + batch;
                        if (lastExitDate != new DateTime(0))
                            dr["LastExitDate"] = lastExitDate.ToShortDateString();
                        // Uses the numeric herd ID rather than the display label, so this value
                        // tells apart herds that share a rearer label.
                        dr["InternalBatchID"] = (Int64)pDv[i]["InternalHerdID"] + "-" + batch;
                        dr["Rearer"] = rearer;
                        lastExitDate = new DateTime(0);
                        dtPrimary.Rows.Add(dr);
                        // A new row is started only when another group follows, seeded with that
                        // group's first join date.
                        if (i + 1 < pDv.Count)
                        {
                            dr = dtPrimary.NewRow();
                            dr["FirstJoinDate"] = ((DateTime)pDv[i + 1]["JoinDate"]).ToShortDateString();
                        }
                    }

                }
            }

            return dtPrimary;

        }

        /// <summary>
        /// Builds a calf name from one word of the sire stock name and one word of the dam's name.
        /// pSerialNo becomes one more than the highest SerialNumber among herd animals whose name
        /// contains that text, or 0 when none do.
        /// </summary>
        public void GeneratePedigreeName(long pStockID, long pDamID, out string pCalfName, out int pSerialNo)
        {
            Animal a = new Animal(pDamID);
            string name = (new SireStock()).View(pStockID)["Name"].ToString().Trim();
            string dName = a.Name;
            pCalfName = "";
            pSerialNo = 0;
            char[] delim = " ".ToCharArray();
            string[] toks = name.Split(delim);


            // Walks the sire name from the end, skipping numeric tokens and stopping at the first
            // word longer than three characters; if none qualifies the first token is used.
            // Example: "Glen Star 12" gives "Star"; "Big Tom" gives "Big".
            for (int i = toks.Length - 1; i >= 0; i--)
            {

                pCalfName = toks[i];
                int dummy = 0;

                // indexes in names - look at next token
                if (Int32.TryParse(pCalfName, out dummy)) { continue; }

                // if string - dont look for index - it may be a 3 letter prefix
                if (pCalfName.Length > 3)
                { break; }

            }


            toks = dName.Split(delim);
            string dNameSerial = "";

            // Keeps the last non-numeric word of the dam's name, or her first token if all are
            // numeric. Example: "Rose Daisy 7" gives "Daisy". The dam name is not trimmed, so a
            // trailing space gives an empty token and an empty result.
            for (int i = toks.Length - 1; i >= 0; i--)
            {

                dNameSerial = toks[i];
                int dummy = 0;

                // indexes in names - append to pCalfName and return it
                if (!Int32.TryParse(dNameSerial, out dummy)) { break; }

            }

            // Example: sire "Glen Star 12" and dam "Rose Daisy 7" give "Star Daisy".
            pCalfName = pCalfName + " " + dNameSerial;



            DataView dv = new DataView(ListAllHerd().Tables[0]);
            // Single quotes are doubled so the name stays inside the RowFilter string literal; the
            // match is a substring LIKE, not an exact name.
            dv.RowFilter = string.Format("Name like '%{0}%'", pCalfName.Replace("'", "''"));
            dv.Sort = "SerialNumber desc";
            // Sorted descending, so the first match holds the highest serial. Example: a highest
            // existing serial of 4 gives 5.
            if (dv.Count != 0)
                pSerialNo = (int)dv[0]["SerialNumber"] + 1;

        }

        public String PrintAnimalSaleInvoice(DateTime pSaleDate, String pDestination)
        {
            // Sale invoices never include grade.
            return PrintAnimalInvoice(pSaleDate, pDestination, eAnimalInvoiceType.Sale, false);
        }

        public String PrintAnimalPurchaseInvoice(DateTime pSaleDate, String pDestination, bool pIncGrade)
        {
            return PrintAnimalInvoice(pSaleDate, pDestination, eAnimalInvoiceType.Purchase, pIncGrade);
        }

        /// <summary>
        /// Returns the classification, company name, address lines, town and postcode, each
        /// followed by a newline; blank fields still leave empty lines. "VAT" and "ACC" entries are
        /// appended only when the enterprise has those values.
        /// </summary>
        private String fillInvoiceDetails(long pEnterpriseID, string pClassification)
        {
            DataRow dr = Enterprise.ViewEnterpriseContactDetails(pEnterpriseID);

            string company = dr["CompanyName"].ToString().Trim(); ;

            String retVal = String.Format("{6}\n{5}\n{0}\n{1}\n{2}\n{3}\n", dr["AddressLine1"].ToString().Trim(),
              dr["AddressLine2"].ToString().Trim(),
              dr["Town"].ToString().Trim(),
              dr["PostCode"].ToString().Trim(),
              dr["VatNumber"].ToString().Trim(),
              company,
              pClassification);

            if (dr["VatNumber"].ToString().Trim() != "")
            {
                retVal += "VAT " + dr["VatNumber"].ToString().Trim();
            }

            if (dr["ThirdPartyAccountNo"].ToString().Trim() != "")
            {
                retVal += "ACC " + dr["ThirdPartyAccountNo"].ToString().Trim();
            }

            return retVal;
        }
    }
}
