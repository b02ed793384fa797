/*
 * Builds breeding and movement lists for one herd from animal and lifecycle-event data, returning
 * DataTables or DataSets for display. CattleFastListAnimalsWithBreedingDetails walks a
 * caller-supplied event table sorted by herd, animal and descending due date. It builds up
 * per-animal state across consecutive rows, writes one summary row when that animal's rows end,
 * and then resets the state for the next animal. It calls ListMovedAnimals to find culled dams,
 * and reloads herd-level waiting periods whenever the herd id changes.
 * ListBreedingAnimalsWithDetails loads the herd's breeding animals and queries each animal's
 * breeding history separately, while the other list methods build a where clause on the Animal
 * table for the internalHerdID field and pass the loaded table through FormatForDisplay.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
    public partial class Herd
    {
        /// <summary>
        /// This method uses a SQL quick list to get a DataTable of breeding animals (i.e. not steers/heifers) which is used by the fast list
        /// in the sighting screen along with some basic information on each animal.
        /// </summary>
        /// <param name="pInsemsOnly"></param>
        /// <returns></returns>
        public DataTable CattleFastListAnimalsWithBreedingDetails(bool pInsemsOnly, DataTable pEventTable)
        {
            // Each event row must carry the animal, breeding and display columns read below,
            // including the values at column positions 5 and 24; an empty event table yields an
            // empty result table. pInsemsOnly affects only the text histories: the latest birth,
            // service, heat and latest-event dates are still tracked from every done breeding
            // event, whatever its type.
            IDManagement.ListManager sheepCategoryList = new IDManagement.ListManager("SheepCategories");
            IDManagement.ListManager breedsList = new IDManagement.ListManager("AnimalBreeds");

            // Female animals that died or were moved off in the last ten years; this table is
            // searched later to mark an animal's dam as culled, with the cull reason.
            DataTable culls = ListMovedAnimals(DateTime.Now.AddYears(-10), DateTime.Now).Tables[0];

            // Counts services met before any done birth for the same animal; with rows
            // newest-first this is the number of services since the latest calving, e.g. rows AI,
            // AI, Birth, AI in that order give 2.
            int timesBred = 0;
            int effectiveWaitingPeriod = 0;        // The voluntory waiting period from the last BIRTH event
            // Days after the latest birth by which the animal should be served; it is loaded with
            // the waiting period on each herd change and compared against days since calving when
            // the status is chosen.
            int latestDate = 0;
            int multiple = 0; //If they are multiple

            // Scratch table of the current animal's event fragments with their dates; it is
            // cleared in the finally block after each animal and filtered to the current lactation
            // to build RecentLactationBreedHistoryString.
            DataTable breedingEvents = new DataTable();
            breedingEvents.Columns.Add("Date", typeof(DateTime));
            breedingEvents.Columns.Add("Text", typeof(string));

            // Type and done date of the animal's most recent eligible done event. The DoNotBreed
            // status test reads the type only when the date is non-zero, so a type left over from
            // the previous animal does no harm once the date has been reset.
            LifecycleManager.eBreedingEventType latestDateTypename = LifecycleManager.eBreedingEventType.Heat;
            DateTime latestDateDate = new DateTime(0);
            eAnimalSubBreedingState animalStatus = eAnimalSubBreedingState.Unknown;
            LifecycleManager.BreedingEventList breedingEventList = new LifecycleManager.BreedingEventList();

            // Result table: one row per animal found in the event table, in the view's sort order.
            DataTable animalsWithBreedingInfo = new DataTable();
            animalsWithBreedingInfo.Columns.Add("InternalAnimalID", typeof(long));
            animalsWithBreedingInfo.Columns.Add("InternalHerdID", typeof(long));
            animalsWithBreedingInfo.Columns.Add("ElectronicID", typeof(long));
            animalsWithBreedingInfo.Columns.Add("FreezeBrand", typeof(string));
            animalsWithBreedingInfo.Columns.Add("FreezeBrandNo", typeof(int));
            animalsWithBreedingInfo.Columns.Add("NationalID", typeof(string));
            animalsWithBreedingInfo.Columns.Add("LastServedDate", typeof(string));
            animalsWithBreedingInfo.Columns.Add("LastCalvedDate", typeof(string));
            animalsWithBreedingInfo.Columns.Add("LastServedTo", typeof(string));
            animalsWithBreedingInfo.Columns.Add("BreedHistoryString", typeof(string));
            animalsWithBreedingInfo.Columns.Add("RecentLactationBreedHistoryString", typeof(string));
            animalsWithBreedingInfo.Columns.Add("MikRecordString", typeof(string));
            animalsWithBreedingInfo.Columns.Add("NotesString", typeof(string));
            animalsWithBreedingInfo.Columns.Add("DateOfBirth", typeof(string));
            animalsWithBreedingInfo.Columns.Add("JoinDate", typeof(string));
            animalsWithBreedingInfo.Columns.Add("BreedText", typeof(string));
            animalsWithBreedingInfo.Columns.Add("SexText", typeof(string));
            animalsWithBreedingInfo.Columns.Add("NFCID", typeof(long));
            animalsWithBreedingInfo.Columns.Add("ColourText", typeof(string));
            animalsWithBreedingInfo.Columns.Add("Sire", typeof(string));
            animalsWithBreedingInfo.Columns.Add("Fqas", typeof(string));
            animalsWithBreedingInfo.Columns.Add("Dam", typeof(string));
            animalsWithBreedingInfo.Columns.Add("CurrentLactation", typeof(string));
            animalsWithBreedingInfo.Columns.Add("CurrentStatus", typeof(string));
            animalsWithBreedingInfo.Columns.Add("ShortTag", typeof(int));
            animalsWithBreedingInfo.Columns.Add("UsedForBreeding", typeof(int));
            animalsWithBreedingInfo.Columns.Add("PurchasedFrom", typeof(string));
            animalsWithBreedingInfo.Columns.Add("Group", typeof(string));
            animalsWithBreedingInfo.Columns.Add("Name", typeof(string));
            animalsWithBreedingInfo.Columns.Add("MobileCurrentLactView", typeof(string));
            animalsWithBreedingInfo.Columns.Add("MobilePreviousLactView", typeof(string));
            // DateTime(0) means "not seen" for these three dates; every later test and reset
            // compares against or assigns that value.
            DateTime latestBirthDate = new DateTime(0);
            DateTime latestServeDate = new DateTime(0);
            DateTime latestHeatDate = new DateTime(0);

            // Per-animal text accumulators, filled row by row and reset in the finally block after
            // the animal's row is written.
            string latestServeSire = "";
            string allMikRecords = "";
            string breedElementString = "";

            DataView events = new DataView(pEventTable);
            // The sort keeps each animal's rows together with the newest due date first. Both the
            // herd-change test and the end-of-animal test compare neighbouring rows, and the
            // newest-first logic for timesBred and multiple relies on this order.
            events.Sort = "InternalHerdID,InternalAnimalID, DueDate DESC";
            IDManagement.ListManager heatCodesList = new IDManagement.ListManager("HeatCodes");
            IDManagement.ListManager breedCodesList = new IDManagement.ListManager("BreedCodes");
            IDManagement.ListManager servingReasonList = new IDManagement.ListManager("DoNotBreedReasons");
            IDManagement.ListManager condtionList = new IDManagement.ListManager("OvarianStates");
            IDManagement.ListManager uteriaConditionList = new IDManagement.ListManager("UterianConditions"); 
            IDManagement.ListManager treatementList = new IDManagement.ListManager("FertilityTreatments");
            IDManagement.ListManager noteList = new IDManagement.ListManager("NoteTypes");
            IDManagement.ListManager diagnosisList = new IDManagement.ListManager("FertilityDiagnosis");
            // Starting at 0 makes the first row load its herd settings, unless that row's herd id
            // is itself 0.
            long latestInternalHerdID = 0;
            //Go through the view and create an array for each of the parameters sorted by animal
            for (int lifeCycleEventIndex = 0; lifeCycleEventIndex < events.Count; lifeCycleEventIndex++)
            {
                // Herd settings are reloaded only when the herd id differs from the previous
                // row's.
                if (latestInternalHerdID != (long)events[lifeCycleEventIndex]["InternalHerdID"])
                {
                    latestInternalHerdID = (long)events[lifeCycleEventIndex]["InternalHerdID"];
                    // Any failure in this block is swallowed, so the previous herd's waiting
                    // periods and breed list stay in force for the new herd.
                    try
                    {
                        // Built from this instance's internalHerdID field; only the HerdType of
                        // its herd row is read.
                        Herd pAnimal = new Herd((long)internalHerdID);

                        // Sheep herds resolve breed names through the sheep breed list, which
                        // feeds both BreedText and the breed of child calves.
                        if ((AnimalManager.eAnimalType)pAnimal.ViewHerd()["HerdType"] == AnimalManager.eAnimalType.Sheep)
                        {
                            breedsList = new IDManagement.ListManager("SheepBreeds");
                        }
                        // The row's herd supplies the waiting period and the must-breed-by period
                        // used in the PreHeat status checks.
                        HerdBreedingInfo breedingInfo = new HerdBreedingInfo(latestInternalHerdID);
                        breedingInfo.LoadFromDatabase();
                        effectiveWaitingPeriod = breedingInfo.VoluntaryWaitingPeriod;
                        latestDate = breedingInfo.MustBreedByPeriod;
                    }
                    catch { }
                }
                // Read before the State test, so rows with an empty State still take part in the
                // end-of-animal check below.
                long latestInternalAnimalID = (long)events[lifeCycleEventIndex]["InternalAnimalID"];
                // Rows with an empty State add no text and no dates.
                if (events[lifeCycleEventIndex]["State"].ToString() != "")
                {
                    LifecycleManager.eLifeCycleEventType lifeCycleEventType =
                           (LifecycleManager.eLifeCycleEventType)events[lifeCycleEventIndex]["Type"];

                    // Note events feed NotesString only, as "doneDate-notes" joined by the escaped
                    // line-break separator. The note type name is appended when its code is
                    // neither empty nor "0", and a note whose DoneDate can't be cast is dropped
                    // silently.
                    if (lifeCycleEventType == LifecycleManager.eLifeCycleEventType.Note)
                    {
                        try
                        {
                            if (allMikRecords != "")
                            {
                                allMikRecords += "&lt;br/&gt;";
                            }
                            allMikRecords += string.Format("{0}-{1}", ((DateTime)events[lifeCycleEventIndex]["DoneDate"]).ToShortDateString(), events[lifeCycleEventIndex]["Notes"].ToString().Trim());
                            if (events[lifeCycleEventIndex]["NoteType"].ToString().Trim() != "" && events[lifeCycleEventIndex]["NoteType"].ToString().Trim() != "0")
                            {
                                allMikRecords += ".  :" + noteList.GetName(events[lifeCycleEventIndex]["NoteType"].ToString().Trim());

                            }
                        }
                        catch { }
                    }
                    else if (lifeCycleEventType == LifecycleManager.eLifeCycleEventType.Breeding)
                    {
                        // Each breeding event produces one text fragment, which is added to the
                        // full history and also stored as a row in breedingEvents for the
                        // current-lactation history.
                        try
                        {
                            LifecycleManager.eBreedingEventType breedingEventType =
                                                  (LifecycleManager.eBreedingEventType)events[lifeCycleEventIndex]["EventType"];
                            LifecycleManager.eEventState state =
                                                  (LifecycleManager.eEventState)events[lifeCycleEventIndex]["State"];
                            string breedElement = "";
                            DataRow breedDataRow = breedingEvents.NewRow();
                            bool skip = false;
                            // With pInsemsOnly set, every event other than an AI or bull service
                            // is flagged skip. A skipped event loses its heading, its due text,
                            // its scan, treatment and birth text and its trailing notes, but its
                            // done date still feeds the date tracking.
                            if (pInsemsOnly && (breedingEventType != LifecycleManager.eBreedingEventType.AIService
                                                && breedingEventType != LifecycleManager.eBreedingEventType.BullService))
                            {
                                skip = true;
                            }
                            if (!skip)
                            {
                                // A separator goes before every fragment except the first.
                                if (breedElementString != "")
                                {
                                    breedElementString += "&lt;br/&gt;";
                                }
                                // Each fragment starts with the event type name, e.g.
                                // "AIService-".
                                breedElement = string.Format("{0}-", breedingEventType);
                            }
                            // Due events contribute text and a date only; they never touch the
                            // latest dates, the counters or the status inputs.
                            if (state == LifecycleManager.eEventState.Due)
                            {
                                if (!skip)
                                {
                                    breedDataRow["Date"] = (DateTime)events[lifeCycleEventIndex]["DueDate"];
                                    breedElement += "Due-" + ((DateTime)events[lifeCycleEventIndex]["DueDate"]).ToShortDateString();

                                    if (breedingEventType == LifecycleManager.eBreedingEventType.FertilityTreatment)
                                    {
                                        breedElement += " " + treatementList.GetName(events[lifeCycleEventIndex]["FertilityTreatment"].ToString().Trim());
                                    }
                                }
                            }
                            else
                            {
                                // For done events the done date drives all of the tracking below.
                                DateTime boodu = (DateTime)events[lifeCycleEventIndex]["DoneDate"];
                                breedDataRow["Date"] = boodu;
                                if (!skip)
                                {
                                    breedElement += boodu.ToShortDateString() + " ";
                                }
                                //First Save Dates of Last Events
                                if (breedingEventType == LifecycleManager.eBreedingEventType.Birth)
                                {
                                    // Dates are compared rather than taken as first seen, because
                                    // rows are ordered by due date and done dates need not follow
                                    // that order.
                                    if (latestBirthDate < boodu)
                                    {
                                        latestBirthDate = boodu;
                                    }
                                }
                                else
                                {
                                    // A newer service also replaces the sire. Bull services use
                                    // the bull's ear tag; AI services use the stock record named
                                    // by the id at column position 24, or NameOfService when that
                                    // column is empty.
                                    if ((breedingEventType == LifecycleManager.eBreedingEventType.AIService || breedingEventType == LifecycleManager.eBreedingEventType.BullService))
                                    {
                                        if (latestServeDate < boodu)
                                        {
                                            latestServeDate = boodu;
                                            if (breedingEventType == LifecycleManager.eBreedingEventType.BullService)
                                            {
                                                latestServeSire = events[lifeCycleEventIndex]["EarTagBullPresent"].ToString().Trim();
                                            }
                                            else
                                            {
                                                string svcname = "";
                                                // If column 24 holds text that does not parse to a
                                                // non-zero id, svcname stays empty and LastServedTo
                                                // is blank.
                                                if (events[lifeCycleEventIndex][24] != null
                                                    && events[lifeCycleEventIndex][24].ToString().Trim() != "")
                                                {
                                                    long SireStockID = 0;
                                                    long.TryParse(events[lifeCycleEventIndex][24].ToString(), out SireStockID);
                                                    if (SireStockID != 0)
                                                    {
                                                        EnterpriseManager.SireStock get = new EnterpriseManager.SireStock();
                                                        svcname = get.View((long)SireStockID)["Name"].ToString().Trim();
                                                    }
                                                }
                                                else
                                                {
                                                    svcname = events[lifeCycleEventIndex]["NameOfService"].ToString().Trim();
                                                }
                                                latestServeSire = svcname;
                                            }
                                        }
                                    }
                                    else if (breedingEventType == LifecycleManager.eBreedingEventType.Heat
                                        || breedingEventType == LifecycleManager.eBreedingEventType.EarlyHeat)
                                    {
                                        if (latestHeatDate < boodu)
                                        {
                                            latestHeatDate = boodu;
                                        }
                                    }
                                }

                                // A newer done event becomes the latest event unless it is a scan
                                // with PregnancyResult "0" whose next row is a DoNotBreed breeding
                                // event of the same animal. The last-row test comes before any
                                // read of the next row. For example, a negative scan followed
                                // directly by a DoNotBreed lets the DoNotBreed become the latest
                                // event, which gives DoNotBreed status.
                                if (latestDateDate < boodu)
                                {
                                    if (breedingEventType != LifecycleManager.eBreedingEventType.Scan
                                        || (events[lifeCycleEventIndex]["PregnancyResult"].ToString().Trim() != "0"
                                        || lifeCycleEventIndex == (events.Count - 1)
                                        || (long)events[lifeCycleEventIndex + 1]["InternalAnimalID"] != latestInternalAnimalID
                                        || (int)events[lifeCycleEventIndex + 1]["Type"] != (Int32)LifecycleManager.eLifeCycleEventType.Breeding
                                        || (LifecycleManager.eBreedingEventType)events[lifeCycleEventIndex + 1]["EventType"] != LifecycleManager.eBreedingEventType.DoNotBreed))
                                    {
                                        latestDateDate = boodu;
                                        latestDateTypename = breedingEventType;
                                    }
                                }
                                // The switch runs for every done event, skipped or not; each case
                                // that needs it checks the skip flag itself.
                                switch (breedingEventType)
                                {
                                    case LifecycleManager.eBreedingEventType.BullService:
                                        // Counted only while no done birth has yet been met for
                                        // this animal.
                                        if (latestBirthDate == new DateTime(0))
                                        {
                                            timesBred += 1;
                                        }
                                        // Adds the bull's name and ear tag to the fragment.
                                        breedElement += events[lifeCycleEventIndex]["NameBullPresent"].ToString().Trim() + " " + events[lifeCycleEventIndex]["EarTagBullPresent"].ToString().Trim();
                                        break;
                                    case LifecycleManager.eBreedingEventType.Heat:
                                        // Heat codes that are empty or "0" are left out; the same
                                        // rule applies to breed codes, note types and the number
                                        // in utero.
                                        if (events[lifeCycleEventIndex]["HeatCode"].ToString().Trim() != "" && events[lifeCycleEventIndex]["HeatCode"].ToString().Trim() != "0")
                                        {
                                            breedElement += ". HeatCode :" + heatCodesList.GetName(events[lifeCycleEventIndex]["HeatCode"].ToString().Trim());
                                        }
                                        break;
                                    case LifecycleManager.eBreedingEventType.AIService:
                                        if (latestBirthDate == new DateTime(0))
                                        {
                                            timesBred += 1;
                                        }

                                        // Same sire lookup as for LastServedTo above, repeated
                                        // here to add the service name to the fragment text.
                                        string service = "";
                                        if (events[lifeCycleEventIndex][24] != null
                                            && events[lifeCycleEventIndex][24].ToString().Trim() != "")
                                        {
                                            long SireStockID = 0;
                                            long.TryParse(events[lifeCycleEventIndex][24].ToString(), out SireStockID);
                                            if (SireStockID != 0)
                                            {
                                                EnterpriseManager.SireStock get = new EnterpriseManager.SireStock();
                                                service = get.View((Int64)events[lifeCycleEventIndex][24])["Name"].ToString().Trim();
                                            }
                                        }
                                        else
                                        {
                                            service = events[lifeCycleEventIndex]["NameOfService"].ToString().Trim();
                                        }
                                        breedElement += service;


                                        if (events[lifeCycleEventIndex]["BreedCode"].ToString().Trim() != "" && events[lifeCycleEventIndex]["BreedCode"].ToString().Trim() != "0")
                                        {
                                            breedElement += ". BreedCode :" + breedCodesList.GetName(events[lifeCycleEventIndex]["BreedCode"].ToString().Trim());
                                        }

                                        break;
                                    case LifecycleManager.eBreedingEventType.Scan:
                                        // If the cast fails the result stays 0, which is then
                                        // treated as not pregnant.
                                        int resulty = 0;
                                        try
                                        {
                                            resulty = (int)events[lifeCycleEventIndex]["PregnancyResult"];
                                        }
                                        catch { }
                                        // A result of 1 prints the pregnancy length: in days when
                                        // DaysPregnant parses to a non-zero number, otherwise the
                                        // raw WeeksPregnant value followed by "wks preg".
                                        if (resulty == 1)
                                        {
                                            int days = 0;
                                            try
                                            {
                                                days = int.Parse(events[lifeCycleEventIndex]["DaysPregnant"].ToString().Trim());
                                            }
                                            catch { }
                                            if (!skip)
                                            {
                                                if (days == 0)
                                                {
                                                    breedElement += events[lifeCycleEventIndex]["WeeksPregnant"].ToString().Trim() + " wks preg";
                                                }
                                                else
                                                {
                                                    breedElement += days + " days preg";
                                                }
                                                // The number in utero is printed as a word for 1 to
                                                // 3 and as a plain number above that.
                                                if (events[lifeCycleEventIndex]["NumInUtero"].ToString().Trim() != "" && events[lifeCycleEventIndex]["NumInUtero"].ToString().Trim() != "0")
                                                {
                                                    int x = (int)events[lifeCycleEventIndex]["NumInUtero"];
                                                    if (x == 1)
                                                    {
                                                        breedElement += " Single ";

                                                    }
                                                    else if (x == 2)
                                                    {
                                                        breedElement += " Twins ";
                                                    }
                                                    else if (x == 3)
                                                    {
                                                        breedElement += " Triplets ";
                                                    }
                                                    else
                                                    {
                                                        breedElement += x + " ";
                                                    }
                                                    // Keeps the first count met; rows are newest-first,
                                                    // so this is the latest scan that had a count. The
                                                    // block sits inside the !skip test, so with
                                                    // pInsemsOnly set multiple stays 0 and the status
                                                    // can't become PregnantMultiple.
                                                    if (multiple == 0)
                                                    {
                                                        multiple = x;
                                                    }

                                                }
                                            }

                                        }
                                        else if (!skip
                                            && events[lifeCycleEventIndex]["Notes"].ToString().IndexOf("(Recheck Required)") < 0)
                                        {

                                            breedElement += " Not Preg ";
                                        }
                                        break;
                                    case LifecycleManager.eBreedingEventType.FertilityTreatment:
                                        if (!skip)
                                        {
                                            // Diagnosis, treatment, ovarian state and uterine
                                            // condition codes are resolved to names through their
                                            // lists.
                                            breedElement += string.Format("Diagnosis : {0}, Treatment : {1}, OS : {2}, UC : {3}",
                                                                diagnosisList.GetName(events[lifeCycleEventIndex]["FertilityDiagnosis"].ToString().Trim()),
                                                                 treatementList.GetName(events[lifeCycleEventIndex]["FertilityTreatment"].ToString().Trim()),
                                                                 condtionList.GetName(events[lifeCycleEventIndex]["OvarianState"].ToString().Trim()),
                                                                uteriaConditionList.GetName(events[lifeCycleEventIndex]["UterianCondition"].ToString().Trim()));
                                        }
                                        break;
                                    case LifecycleManager.eBreedingEventType.DoNotBreed:
                                        // Adds the do-not-breed reason, resolved by name through
                                        // its list.
                                        breedElement += string.Format("Reason : {0}", servingReasonList.GetName(events[lifeCycleEventIndex]["DoNotBreedReason"].ToString().Trim()));
                                        break;
                                    case LifecycleManager.eBreedingEventType.PostNatalCheck:
                                        string uterineGrade = events[lifeCycleEventIndex]["UterineGrade"].ToString().Trim();
                                        // Placeholder {4} puts the uterine grade in brackets
                                        // straight after the uterine condition, or adds nothing
                                        // when the grade is "0" or empty.
                                        string desciprtion = string.Format("Ovarian State : {0} - Uterian Condition : {1}{4} - Treatment : {2} - Diagnosis : {3}",
                                            condtionList.GetName(events[lifeCycleEventIndex]["OvarianState"].ToString().Trim()),
                                            uteriaConditionList.GetName(events[lifeCycleEventIndex]["UterianCondition"].ToString().Trim()),
                                            treatementList.GetName(events[lifeCycleEventIndex]["FertilityTreatment"].ToString().Trim()),
                                            diagnosisList.GetName(events[lifeCycleEventIndex]["FertilityDiagnosis"].ToString().Trim()),
                                            (uterineGrade == "0" || uterineGrade == "") ? "" : "[" + events[lifeCycleEventIndex]["UterineGrade"].ToString().Trim() + "]");
                                        breedElement += desciprtion;
                                        break;
                                    case LifecycleManager.eBreedingEventType.Birth:
                                        if (!skip)
                                        {
                                            Int32 placenta = (Int32)events[lifeCycleEventIndex]["AfterBirthDelivered"];
                                            // Stillborn births are flagged in the text.
                                            if ((LifecycleManager.eBirthDifficulty)events[lifeCycleEventIndex]["BirthDifficulty"] == LifecycleManager.eBirthDifficulty.StillBorn)
                                            {
                                                breedElement += ". Still Born";
                                            }
                                            try
                                            {
                                                // When a calf is recorded, the child animal is
                                                // loaded and its national id, breed name and sex are
                                                // added; a failure here loses only the calf text.
                                                if (long.Parse(events[lifeCycleEventIndex]["ChildInternalAnimalID"].ToString().Trim()) > 0)
                                                {
                                                    Animal child = new Animal(long.Parse(events[lifeCycleEventIndex]["ChildInternalAnimalID"].ToString().Trim()));
                                                    string insert = string.Format(" Calf, {0},{1},{2} ", child.NationalID, breedsList.GetAphisBcmsName(child.Breed.ToString()), (AnimalManager.eAnimalSex)child.Sex);
                                                    breedElement += insert;
                                                }
                                            }
                                            catch { }
                                        }
                                        break;
                                }

                                //Add the notes

                                if (!skip)
                                {
                                    // The event's notes close every non-skipped done fragment.
                                    breedElement += " " + events[lifeCycleEventIndex]["Notes"].ToString().Trim() + " ";
                                }
                            }
                            // Skipped events still add a row to breedingEvents, with empty text.
                            breedElementString += breedElement;
                            breedDataRow["Text"] = breedElement;
                            breedingEvents.Rows.Add(breedDataRow);
                        }
                        catch (Exception ex1)
                        {
                            // Logs the event, animal and freeze brand, plus the next row's ids
                            // when there is one; the loop then carries on with the next row.
                            ErrorLog r1 = new ErrorLog(ex1, "LifecycleEventID = " + events[lifeCycleEventIndex]["LifecycleEventID"].ToString()
                                + ":" + events[lifeCycleEventIndex]["InternalAnimalID"].ToString()
                                + ":" + events[lifeCycleEventIndex]["FreezeBrand"].ToString()
                                + (lifeCycleEventIndex + 1 < events.Count
                                    ? "Next lifecycle " + events[lifeCycleEventIndex + 1]["LifecycleEventID"].ToString()
                                      + " Animal ID " + events[lifeCycleEventIndex + 1]["InternalAnimalID"].ToString()
                                    : ""));
                        }
                    }
                }
                // On the view's last row, or when the next row belongs to another animal, the
                // state built up so far is written out as one row. The index test comes first, so
                // the next row is read only when it exists.
                if (lifeCycleEventIndex + 1 == events.Count
                    || (long)events[lifeCycleEventIndex + 1]["InternalAnimalID"] != latestInternalAnimalID)
                {
                    //OK We have a new animal so display the results and initialise the values for the next animal
                    DataRow animal = animalsWithBreedingInfo.NewRow();
                    animal["InternalAnimalID"] = latestInternalAnimalID;
                    animal["InternalHerdID"] = latestInternalHerdID;
                    // The breeding state is taken from the animal's last row in sort order, the
                    // one with the oldest due date.
                    eAnimalBreedingState animalBreedingState = (eAnimalBreedingState)events[lifeCycleEventIndex]["BreedingState"];
                    //Need to check overall status of the animal .. e.g. preg or not heat etc
                    if (latestServeDate < latestBirthDate)
                    {
                        latestServeDate = new DateTime(0);
                    }
                    if (latestHeatDate < latestBirthDate)
                    {
                        latestHeatDate = new DateTime(0);
                    }
                    // A latest done event of DoNotBreed overrides the stored breeding state.
                    if (latestDateDate != new DateTime(0) && latestDateTypename == LifecycleManager.eBreedingEventType.DoNotBreed)
                    {
                        animalStatus = eAnimalSubBreedingState.DoNotBreed;
                    }
                    else if (animalBreedingState == eAnimalBreedingState.PreHeat)
                    {

                        // PreHeat without any done birth leaves the status Unknown. With a waiting
                        // period of 42 and a must-breed-by of 90, 30 days since calving gives
                        // InVWP, 60 gives OutVWP and 100 gives PastServiceDeadline.
                        if (latestBirthDate != new DateTime(0))
                        {
                            if ((DateTime.Now - latestBirthDate).Days < effectiveWaitingPeriod)
                            {
                                animalStatus = eAnimalSubBreedingState.InVWP;
                            }
                            else if ((DateTime.Now - latestBirthDate).Days < latestDate)
                            {
                                animalStatus = eAnimalSubBreedingState.OutVWP;
                            }
                            else
                            {
                                animalStatus = eAnimalSubBreedingState.PastServiceDeadline;
                            }
                        }
                    }
                    else if (animalBreedingState == eAnimalBreedingState.Pregnant)
                    {
                        // PregnantMultiple is chosen when the latest scan with a count found more
                        // than one.
                        if (multiple > 1)
                        {
                            animalStatus = eAnimalSubBreedingState.PregnantMultiple;
                        }
                        else
                        {
                            animalStatus = eAnimalSubBreedingState.Pregnant;
                        }

                    }
                    else if (animalBreedingState == eAnimalBreedingState.DriedOff)
                    {
                        animalStatus = eAnimalSubBreedingState.DriedOff;
                    }
                    else if (animalBreedingState == eAnimalBreedingState.Served)
                    {
                        animalStatus = eAnimalSubBreedingState.Served;

                    }
                    else if (animalBreedingState == eAnimalBreedingState.Heat)
                    {
                        animalStatus = eAnimalSubBreedingState.Heat;
                    }
                    //Now add dates to the animal
                    animal["CurrentStatus"] = animalStatus.ToString();
                    // Shows CurrentBreedingStage minus one, so stage 3 reads "Lactation 2"; the
                    // service, calving and heat day counts are appended further down.
                    animal["CurrentLactation"] = "Lactation " + ((int)events[lifeCycleEventIndex]["CurrentBreedingStage"] - 1);
                    // A failed cast, for example on a DBNull id, leaves the column empty; if
                    // ElectronicID fails, NFCID is not set either.
                    try
                    {
                        animal["ElectronicID"] = (long)events[lifeCycleEventIndex]["ElectronicID"];
                        animal["NFCID"] = (long)events[lifeCycleEventIndex]["NFCID"];
                    }
                    catch
                    {

                    }

                    // If these columns are missing from the event table, the output columns stay
                    // empty.
                    try
                    {
                        animal["MobileCurrentLactView"] = events[lifeCycleEventIndex]["MobileCurrentLactView"];
                        animal["MobilePreviousLactView"] = events[lifeCycleEventIndex]["MobilePreviousLactView"];
                    }
                    catch { }





                    // Everything from here to Rows.Add sits in one try, so any failure logs the
                    // animal and leaves its row out of the result.
                    try
                    {
                        animal["FreezeBrand"] = events[lifeCycleEventIndex]["FreezeBrand"];
                        animal["Name"] = events[lifeCycleEventIndex]["Name"];
                        animal["Group"] = events[lifeCycleEventIndex]["Group"];
                        animal["UsedForBreeding"] = events[lifeCycleEventIndex]["UsedForBreeding"];
                        // Helpers derive numeric ordering values from the freeze brand and the
                        // national id.
                        animal["FreezeBrandNo"] = Animal.GetOrderFreezeBrandNo(events[lifeCycleEventIndex]["FreezeBrand"].ToString().Trim());
                        animal["ShortTag"] = Animal.GetShortTag(events[lifeCycleEventIndex]["NationalID"].ToString().Trim());
                        string breedName = events[lifeCycleEventIndex]["Breed"].ToString().Trim();
                        animal["BreedText"] = breedsList.GetName(breedName);
                       
                        animal["NationalID"] = events[lifeCycleEventIndex]["NationalID"];
                        animal["PurchasedFrom"] = events[lifeCycleEventIndex]["PurchasedFrom"];
                        animal["Dam"] = events[lifeCycleEventIndex]["DamNationalID"];

                        // The dam is marked as culled only when exactly one culled female with a
                        // cull reason has that national id. Single quotes are doubled so the id
                        // fits inside the RowFilter string literal.
                        if (events[lifeCycleEventIndex]["DamNationalID"].ToString().Trim() != "")

                        {
                            DataView ourRecord = new DataView(culls);
                            ourRecord.RowFilter = string.Format("CullReasonText <> '' and NationalID = '{0}'"
                                                                       , events[lifeCycleEventIndex]["DamNationalID"].ToString().Trim().Replace("'", "''"));
                            if (ourRecord.Count == 1)
                            {
                                animal["Dam"] = animal["Dam"].ToString().Trim() + string.Format(" (Culled-{0})", ourRecord[0]["CullReasonText"].ToString().Trim());
                            }
                        }

                        eAnimalSex pSex = (eAnimalSex)events[lifeCycleEventIndex]["Sex"];
                        animal["SexText"] = pSex.ToString();

                        // The sire comes from the stock record when column position 5 holds a
                        // non-zero id; otherwise SireName is used, falling back to SireNationalID
                        // when that is blank.
                        if (events[lifeCycleEventIndex][5] != null && events[lifeCycleEventIndex][5].ToString().Trim() != ""
                            && (long)events[lifeCycleEventIndex][5] != 0)
                        {
                            EnterpriseManager.SireStock get = new EnterpriseManager.SireStock();
                            DataRow sire = get.View((Int64)events[lifeCycleEventIndex][5]);
                            animal["Sire"] = sire["Name"].ToString().Trim();
                        }
                        else
                        {
                            animal["Sire"] = events[lifeCycleEventIndex]["SireName"].ToString().Trim();
                            if (animal["Sire"].ToString().Trim() == "")
                            {
                                animal["Sire"] = events[lifeCycleEventIndex]["SireNationalID"].ToString().Trim();
                            }
                        }

                        // DateOfBirth must be a DateTime; a DBNull here throws into the catch and
                        // the animal's row is lost.
                        DateTime boo = (DateTime)events[lifeCycleEventIndex]["DateOfBirth"];
                        animal["DateOfBirth"] = boo.ToShortDateString();
                        DateTime aBoo = boo;

                        // JoinDate is shown only when present.
                        if (events[lifeCycleEventIndex]["JoinDate"].ToString().Trim() != "")
                        {
                            DateTime join = (DateTime)events[lifeCycleEventIndex]["JoinDate"];
                            animal["JoinDate"] = join.ToShortDateString();
                            aBoo = join;
                        }

                        DataView breeding = new DataView(breedingEvents);
                        animal["NotesString"] = allMikRecords;
                        // The Times Bred header is added only when services were counted after the
                        // last calving.
                        if (timesBred > 0)
                        {
                            breedElementString = "Times Bred = " + timesBred + "&lt;br/&gt;" + breedElementString;
                        }
                        animal["BreedHistoryString"] = breedElementString;

                        //Breeding String

                        if (latestServeDate != new DateTime(0))
                        {
                            // For example, a pregnant animal served 20 days ago gets " 20 dys
                            // srvd(and preg)." appended to CurrentLactation.
                            animal["LastServedDate"] = latestServeDate.ToShortDateString();
                            animal["CurrentLactation"] += " " + (DateTime.Now - latestServeDate).Days + " dys srvd";
                            if (animalBreedingState == eAnimalBreedingState.DriedOff || animalBreedingState == eAnimalBreedingState.Pregnant)
                            {
                                animal["CurrentLactation"] += "(and preg)";
                            }
                            animal["CurrentLactation"] += ".";
                        }
                        if (latestBirthDate != new DateTime(0))
                        {
                            animal["LastCalvedDate"] = latestBirthDate.ToShortDateString();
                            // With a calving 100 days ago this appends " 100 dys clvd.". The
                            // filter that follows keeps events dated on or after the calving; with
                            // no birth there is no filter, so every event row appears.
                            animal["CurrentLactation"] += " " + (DateTime.Now - latestBirthDate).Days + " dys clvd.";
                            //WHERE clause
                            breeding.RowFilter = string.Format("Date >= '{0}'", latestBirthDate.ToShortDateString());
                        }
                        // Days since heat are shown only when that heat is newer than both the
                        // last service and the last calving.
                        if (latestHeatDate != new DateTime(0)
                            && latestHeatDate > latestServeDate
                            && latestHeatDate > latestBirthDate)
                        {
                            animal["CurrentLactation"] += " " + (DateTime.Now - latestHeatDate).Days + " dys since heat.";
                        }

                        animal["LastServedTo"] = latestServeSire;
                        // Sorted by ascending date, so the recent-lactation history reads oldest
                        // first, while BreedHistoryString keeps the newest-first row order.
                        breeding.Sort = "Date";
                        for (int i = 0; i < breeding.Count; i++)
                        {
                            animal["RecentLactationBreedHistoryString"] += breeding[i]["Text"].ToString().Trim() + "&lt;br/&gt;";
                        }
                        animalsWithBreedingInfo.Rows.Add(animal);
                        // The row is already in the table, and the prefix set through this
                        // reference still appears in the result.
                        if (timesBred > 0)
                        {
                            animal["RecentLactationBreedHistoryString"] = "Times Bred = " + timesBred + "&lt;br/&gt;" + animal["RecentLactationBreedHistoryString"].ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the animal id; no row is added for it.
                        ErrorLog r = new ErrorLog(ex, "Second "
                                + events[lifeCycleEventIndex]["InternalAnimalID"].ToString());
                    }
                    finally
                    {
                        // The per-animal reset runs even after a failure, so no values leak into
                        // the next animal. The herd's waiting periods are kept until the herd id
                        // changes.
                        breedingEvents.Rows.Clear();
                        latestBirthDate = new DateTime(0);
                        latestServeDate = new DateTime(0);
                        latestDateDate = new DateTime(0);
                        latestHeatDate = new DateTime(0);
                        animalStatus = eAnimalSubBreedingState.Unknown;
                        latestServeSire = "";
                        allMikRecords = "";
                        breedElementString = "";
                        timesBred = 0;
                        multiple = 0;
                    }
                }
            }
            // Holds one row per animal that was written out without error.
            return animalsWithBreedingInfo;
        }
        /// <summary>
        /// Lists the breeding animals of this herd with their latest calving, service, scan, dry off and due dates.
        /// </summary>
        /// <returns></returns>
        public DataTable ListBreedingAnimalsWithDetails()
        {
            // Loads the herd's current breeding animals in one query, then runs one
            // breeding-history query per animal to fill in the latest date of each event type as
            // display text.
            IDManagement.ListManager sheepCategoryList = new IDManagement.ListManager("SheepCategories");
            IDManagement.ListManager breedsList = new IDManagement.ListManager("AnimalBreeds");
            IDManagement.ListManager breedsList2 = new IDManagement.ListManager("SheepBreeds");
            Herd pAnimalAnimal = new Herd((long)internalHerdID);
            DataRow herd = pAnimalAnimal.ViewHerd();
            // Sheep herds take breed names from the sheep breed list and also fill ClassText from
            // the sheep category.
            bool isSheep = false;
            if ((eAnimalType)herd["HerdType"] == eAnimalType.Sheep)
            {
                isSheep = true;
            }
            // Selects animals that are not superceded, have State 1, and are either flagged for
            // breeding or in the sheep category whose item is named "Ewe".
            string whereClauseAnimal = string.Format("Superceded = '0' AND State = 1 AND (UsedForBreeding = '1' OR Animal.SheepCategory = '{0}')"
                        , sheepCategoryList.GetItemID("Ewe"));
            LifecycleManager.BreedingEventList breedingList = new LifecycleManager.BreedingEventList();
            DataAccess allAnimalsInHerd = new DataAccess();
            allAnimalsInHerd.LoadWhereDatabaseTable("InternalHerdID", internalHerdID, whereClauseAnimal, "Animal");
            DataTable animalList = allAnimalsInHerd.ds.Tables[0];
            // Display columns are added to the loaded table, and the loop below fills them in
            // place.
            animalList.Columns.Add("CalfDate", typeof(string));
            animalList.Columns.Add("ServeDate", typeof(string));
            animalList.Columns.Add("ScanDate", typeof(string));
            animalList.Columns.Add("ScanNo", typeof(string));
            animalList.Columns.Add("DryDate", typeof(string));
            animalList.Columns.Add("DueCalfDate", typeof(string));
            animalList.Columns.Add("DateOfBirthText", typeof(string));
            animalList.Columns.Add("JoinDateText", typeof(string));
            animalList.Columns.Add("BreedText", typeof(string));
            animalList.Columns.Add("SexText", typeof(string));
            animalList.Columns.Add("ClassText", typeof(string));
            animalList.Columns.Add("ShortTag", typeof(int));
            for (int index = 0; index < animalList.Rows.Count; index++)
            {
                long aLInternalAnimalID = (long)animalList.Rows[index]["InternalAnimalID"];
                string breedAsText = animalList.Rows[index]["Breed"].ToString();
                if (isSheep)
                {
                    string categoryAsText = animalList.Rows[index]["SheepCategory"].ToString();
                    animalList.Rows[index]["BreedText"] = breedsList2.GetName(breedAsText);
                    animalList.Rows[index]["ClassText"] = sheepCategoryList.GetName(categoryAsText);
                }
                else
                {
                    animalList.Rows[index]["BreedText"] = breedsList.GetName(breedAsText);
                }
                eAnimalSex pSex = (eAnimalSex)animalList.Rows[index]["Sex"];
                animalList.Rows[index]["SexText"] = pSex.ToString();

                // DateOfBirth and JoinDate are cast directly, so both must be non-null for every
                // selected animal.
                DateTime boo = (DateTime)animalList.Rows[index]["DateOfBirth"];
                animalList.Rows[index]["DateOfBirthText"] = boo.ToShortDateString();

                DateTime join = (DateTime)animalList.Rows[index]["JoinDate"];
                animalList.Rows[index]["JoinDateText"] = join.ToShortDateString();

                // Runs a separate database query for each animal.
                DataSet allBreeding = breedingList.ListBreedingHistory(aLInternalAnimalID);
                DataView allBreeds = new DataView(allBreeding.Tables[0]);
                // Newest due date first, so the first match of each event type is its latest.
                allBreeds.Sort = "DueDate DESC";

                //Check to see if currently In Birth
                bool foundBirth = false;
                bool foundServe = false;
                bool foundScan = false;
                bool foundDry = false;
                bool foundDue = false;

                for (int allBreedsCounter = 0; allBreedsCounter < allBreeds.Count; allBreedsCounter++)
                {
                    LifecycleManager.eBreedingEventType eventType =
                                         (LifecycleManager.eBreedingEventType)allBreeds[allBreedsCounter]["EventType"];
                    LifecycleManager.eEventState state =
                                          (LifecycleManager.eEventState)allBreeds[allBreedsCounter]["State"];
                    // foundDry and foundScan are shared by the due and done branches, so whichever
                    // row comes first wins. For example, a due scan with a due date later than a
                    // done scan shows "Due-" plus its due date, and ScanNo stays empty.
                    if (state == LifecycleManager.eEventState.Due)
                    {
                        // A due birth fills DueCalfDate without the "Due-" prefix that due
                        // dry-offs and scans get.
                        if (eventType == LifecycleManager.eBreedingEventType.Birth && !foundDue)
                        {
                            foundDue = true;
                            animalList.Rows[index]["DueCalfDate"] = ((DateTime)allBreeds[allBreedsCounter]["DueDate"]).ToShortDateString();
                        }
                        else if (eventType == LifecycleManager.eBreedingEventType.DryOff && !foundDry)
                        {
                            foundDry = true;
                            animalList.Rows[index]["DryDate"] = "Due-" + ((DateTime)allBreeds[allBreedsCounter]["DueDate"]).ToShortDateString();
                        }
                        else if (eventType == LifecycleManager.eBreedingEventType.Scan && !foundScan)
                        {
                            foundScan = true;
                            animalList.Rows[index]["ScanDate"] = "Due-" + ((DateTime)allBreeds[allBreedsCounter]["DueDate"]).ToShortDateString();
                        }
                    }
                    else if (state == LifecycleManager.eEventState.Done)
                    {
                        if (eventType == LifecycleManager.eBreedingEventType.Birth && !foundBirth)
                        {
                            foundBirth = true;
                            animalList.Rows[index]["CalfDate"] = ((DateTime)allBreeds[allBreedsCounter]["DoneDate"]).ToShortDateString();
                        }
                        else if (eventType == LifecycleManager.eBreedingEventType.DryOff && !foundDry)
                        {
                            foundDry = true;
                            animalList.Rows[index]["DryDate"] = ((DateTime)allBreeds[allBreedsCounter]["DoneDate"]).ToShortDateString();
                        }
                        else if (eventType == LifecycleManager.eBreedingEventType.Scan && !foundScan)
                        {
                            foundScan = true;
                            animalList.Rows[index]["ScanDate"] = ((DateTime)allBreeds[allBreedsCounter]["DoneDate"]).ToShortDateString();
                            animalList.Rows[index]["ScanNo"] = allBreeds[allBreedsCounter]["NumInUtero"].ToString().Trim();
                        }
                        else if ((eventType == LifecycleManager.eBreedingEventType.AIService || eventType == LifecycleManager.eBreedingEventType.BullService))
                        {
                            if (!foundServe)
                            {
                                foundServe = true;
                                animalList.Rows[index]["ServeDate"] = ((DateTime)allBreeds[allBreedsCounter]["DoneDate"]).ToShortDateString();
                            }
                        }
                    }
                }
            }
            // Returns the loaded table with its added display columns.
            return animalList;

        }

        /// <summary>
        /// Lists the live animals of this herd that were bought in, i.e. whose join date differs from their date of birth
        /// </summary>
        /// <returns></returns>
        public DataSet ListBoughtInAnimals()
        {
            // An animal counts as bought in when its DateOfBirth differs from its JoinDate; only
            // live, non-superceded animals of this herd are included.
            string where = string.Format("Superceded = '0' AND State = '{0}' AND DateOfBirth <> JoinDate"
                        , (int)eAnimalState.Alive);
            DataAccess movedAnimals = new DataAccess();
            movedAnimals.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
            DataTable cleanedTable = movedAnimals.ds.Tables[0];
            // FormatForDisplay works on the first table of the data set, and the whole data set is
            // returned.
            FormatForDisplay(ref cleanedTable);
            return movedAnimals.ds;

        }
        /// <summary>
        /// Lists non-superceded animals of this herd in the Moved or Dead state, with no date
        /// limit, as a formatted DataSet.
        /// </summary>
        public DataSet ListSoldAnimals()
        {
            string where = string.Format("Superceded = '0' AND (State = '{0}' OR State = '{1}')"
                        , (int)eAnimalState.Moved, (int)eAnimalState.Dead);
            DataAccess movedAnimals = new DataAccess();
            movedAnimals.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
            DataTable cleanedTable = movedAnimals.ds.Tables[0];
            FormatForDisplay(ref cleanedTable);
            return movedAnimals.ds; ;
        }
        /// <summary>
        /// Lists dead animals
        /// </summary>
        /// <param name="pStartDate"></param>
        /// <param name="pEndDate"></param>
        /// <returns></returns>
        public DataTable ListDeadAnimals(DateTime pStartDate, DateTime pEndDate)
        {
            // Both bounds are inclusive and dates are formatted with SystemConstants.CULTURE;
            // unlike its neighbours this method returns the DataTable rather than the DataSet.
            string where = string.Format("Superceded = '0' AND DateOfMovement >= '{0}' AND DateOfMovement <= '{1}' AND (State = '{2}')"
                        , pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE)
                        , (int)eAnimalState.Dead);
            DataAccess movedAnimals = new DataAccess();
            movedAnimals.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
            DataTable cleanedTable = movedAnimals.ds.Tables[0];
            FormatForDisplay(ref cleanedTable);
            return cleanedTable; ;
        }
        /// <summary>
        /// Lists all animals that are moved or sold, either Male or Female
        /// </summary>
        /// <param name="pStartDate"></param>
        /// <param name="pEndDate"></param>
        /// <returns></returns>
        public DataSet ListAllMovedAnimals(DateTime pStartDate, DateTime pEndDate)
        {
            // Includes Dead or Moved animals of either sex within the inclusive date range.
            string where = string.Format("Superceded = '0' AND DateOfMovement >= '{0}' AND DateOfMovement <= '{1}' AND (State = '{2}' OR State = '{3}')"
                        , pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE)
                        , (int)eAnimalState.Dead, (int)eAnimalState.Moved); DataAccess movedAnimals = new DataAccess();
            movedAnimals.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
            DataTable cleanedTable = movedAnimals.ds.Tables[0];
            FormatForDisplay(ref cleanedTable);
            return movedAnimals.ds;
        }
        /// <summary>
        /// Lists "culled" or moved female animals between a date range
        /// </summary>
        /// <param name="pStartDate"></param>
        /// <param name="pEndDate"></param>
        /// <returns></returns>
        public DataSet ListMovedAnimals(DateTime pStartDate, DateTime pEndDate)
        {
            // Dead or MovedOff female animals within the inclusive range;
            // CattleFastListAnimalsWithBreedingDetails calls this over the last ten years to find
            // culled dams.
            string where = string.Format("Superceded = '0' AND DateOfMovement >= '{0}' AND DateOfMovement <= '{1}' AND (State = '{2}' OR State = '{3}') AND Sex = '{4}'"
                        , pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE)
                        , (int)eAnimalState.Dead, (int)eAnimalState.MovedOff, (int)eAnimalSex.Female);
            DataAccess movedAnimals = new DataAccess();
            movedAnimals.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
            DataTable cleanedTable = movedAnimals.ds.Tables[0];
            FormatForDisplay(ref cleanedTable);
            return movedAnimals.ds;
        }

        /// <summary>
        /// Same as ListMovedAnimals, but only for animals born at least 18 months before
        /// pStartDate, i.e. already at least 18 months old when the range starts.
        /// </summary>
        public DataSet ListMovedCows(DateTime pStartDate, DateTime pEndDate)
        {
            string where = string.Format("Superceded = '0' AND DateOfMovement >= '{0}' AND DateOfMovement <= '{1}' AND (State = '{2}' OR State = '{3}') AND Sex = '{4}' AND DateOfBirth <= '{5}'"
                        , pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE)
                        , (int)eAnimalState.Dead, (int)eAnimalState.MovedOff, (int)eAnimalSex.Female, pStartDate.AddMonths(-18).ToString(SystemConstants.CULTURE));
            DataAccess movedAnimals = new DataAccess();
            movedAnimals.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
            DataTable cleanedTable = movedAnimals.ds.Tables[0];
            FormatForDisplay(ref cleanedTable);
            return movedAnimals.ds;
        }

    }
}
