/*
 * Turns the herd's breeding lifecycle records into display data: event tables gain text columns,
 * animals are sorted into named worklists, and each animal's event history is folded into one
 * summary row. Most methods build a filter fragment and pass it, with key column and table names,
 * to a DataAccess load method over the Animal, LifeCycleRecord and BreedingEvent tables, or only
 * the last two for one animal's history. The first table of the loaded DataSet is then formatted,
 * walked or returned. formatForDisplay is shared by the due, monthly and per-animal listings. The
 * worklist builders walk DataViews sorted so that an animal's rows sit together, and choose lists
 * from due or done state, event type, the animal's breeding state and dates relative to a
 * reference date. ReferenceDate is shared state: the two herd summary methods replace its
 * tick-zero default with the current time on first use and measure their day counts from it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using DatabaseInteraction;
using System.Text.RegularExpressions;
using System.Collections;
using IDManagement;
using Utilities;
using System.Globalization;

using AnimalManager;
using EnterpriseManager;


namespace LifecycleManager
{
    /// <summary>
    /// Holds no state besides ReferenceDate; data access objects and lookup lists are created
    /// inside each call.
    /// </summary>
    public class BreedingEventList
    {


        /// <summary>
        /// Date that the day counts in FastListHerdBreedingInfo and ListHerdBreedingInfo are
        /// measured from, such as DaysInMilk, AgeDays and DaysToCalf. A value of new DateTime(0)
        /// means unset, and those two methods then store DateTime.Now here, so later calls on the
        /// same instance keep that moment. Set it before calling to get a summary as of another
        /// day.
        /// </summary>
        public DateTime ReferenceDate;
        
        public BreedingEventList()
        {
            // Tick zero is the unset marker that the summary methods compare against before
            // falling back to the current time.
            ReferenceDate = new DateTime(0);
        }

        /// <summary>
        /// Adds six text columns to a table of breeding event rows and fills them row by row: the
        /// event type name, long and short due dates, the done date, and a long and a short
        /// description built from the columns that matter for the event type, plus Notes. The table
        /// needs EventType, DueDate, DoneDate, State and Notes, and every column that a present
        /// event type reads, such as ObservedBy, SireStockID, PregnancyResult or InternalAnimalID,
        /// since indexing an absent column throws. Used by ListDueBreedingEvents,
        /// ListMonthsBreedingEvents and ListBreedingHistory.
        /// </summary>
        private void formatForDisplay(ref DataTable dt)
        {
            // Lookup lists are created once per call and reused for every row; the HeatCodes list
            // is the exception and is created inside the loop, only for heats that carry a code.
            ListManager lmBreed = new ListManager("AnimalBreeds");
            ListManager lmDiagnosis = new ListManager("FertilityDiagnosis");
            ListManager lmTreatment = new ListManager("FertilityTreatments");
            ListManager lmBreedCode = new ListManager("BreedCodes");
            ListManager lmNotBreedReason = new ListManager("DoNotBreedReasons");
            ListManager lmOvarianState = new ListManager("OvarianStates");
            ListManager lmUterianCondition = new ListManager("UterianConditions");

            // These names must not already exist on the table, because DataColumnCollection.Add
            // throws DuplicateNameException on a repeated name, so one table can be formatted only
            // once.
            dt.Columns.Add("DueDateText", typeof(System.String));
            dt.Columns.Add("ShortDueDateText", typeof(System.String));
            dt.Columns.Add("TypeText", typeof(System.String));
            dt.Columns.Add("DoneDateText", typeof(System.String));
            dt.Columns.Add("DescriptionText", typeof(System.String));
            dt.Columns.Add("ShortDescriptionText", typeof(System.String));
            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                DataRow r = dt.Rows[i];
                DateTime aDate;
                eBreedingEventType type;
                try
                {
                    // Unboxing the EventType value to the enum works only when the column holds an
                    // int. A failure is logged and TypeText stays empty, but the same cast is
                    // repeated without a guard before the switch below, so such a row still throws
                    // there.
                    type = (eBreedingEventType)r["EventType"];
                    r["TypeText"] = type.ToString();
                }
                catch (Exception ex)
                {
                    // The message carries the raw EventType value, so the logged entry shows which
                    // value failed to convert.
                    string s = string.Format("Error when converting type {0} to enum ", r["EventType"]);
                    ErrorLog log = new ErrorLog(ex, s);
                }
                // DueDate is unboxed directly, so a row with a null due date throws and stops the
                // formatting of the whole table.
                aDate = (DateTime)r["DueDate"];
                // ToShortDateString follows the current thread culture, unlike the explicit en-GB
                // or en-US choice made in FastListHerdBreedingInfo.
                r["DueDateText"] = aDate.ToShortDateString();

                // Day and month without padding or year: a due date on the 5th of March gives 5/3.
                r["ShortDueDateText"] = aDate.Day + "/" + aDate.Month;
                try
                {
                    // When DoneDate is DBNull, the cast throws InvalidCastException, the empty
                    // catch absorbs it, and DoneDateText is left null for that row.
                    aDate = (DateTime)r["DoneDate"];
                    r["DoneDateText"] = aDate.ToShortDateString();
                }
                catch
                {
                }
                // descText becomes DescriptionText and always ends with the notes. shortDescText
                // becomes ShortDescriptionText and stays empty for types that add nothing to it,
                // such as EarlyHeat, Heat, Abortion, DryOff, FertilityTreatment and DoNotBreed.
                StringBuilder descText = new StringBuilder();
                StringBuilder shortDescText = new StringBuilder();
                type = (eBreedingEventType)r["EventType"];
                switch (type)
                {
                    case eBreedingEventType.EarlyHeat:
                        descText.Append("Observed by :" + r["ObservedBy"].ToString().Trim());
                        break;

                    case eBreedingEventType.Heat:
                        descText.Append("Observed by :" + r["ObservedBy"].ToString().Trim());
                        // AIAutoInformed is unboxed as int, so a DBNull or non-int value in that
                        // column throws for heat rows.
                        if((int)r["AIAutoInformed"] == 1)
                        {
                            descText.Append(". AI Event auto generated");
                        }
                        // check if its a relapse heat 
                        if (((eEventState)r["State"]) == eEventState.Due)
                        {
                            // The animal is loaded once for each matching row. A heat still in Due
                            // state for an animal whose BreedingState is Active replaces the
                            // TypeText set above with PossibleReturnHeat, so the label depends on
                            // the animal's current state and not only on the event.
                            Animal a = new Animal((long)r["InternalAnimalID"]);
                            if (a.BreedingState == (int)eAnimalBreedingState.Active)
                            {
                                r["TypeText"] = "PossibleReturnHeat";
                            }
                        }
                        // if it's cow, show heat code
                        if (r["HeatCode"].ToString().Trim() != "" && r["HeatCode"].ToString().Trim() != "0")
                        {
                            // Blank and "0" heat codes are skipped by the check above, so code 0
                            // is never looked up or shown.
                            ListManager lmHeatCode = new ListManager("HeatCodes");
                            descText.Append(". HeatCode :" + lmHeatCode.GetName(r["HeatCode"].ToString().Trim()));
                        }

                        break;

                    case eBreedingEventType.BullService:
                        descText.Append("Observed by :" + r["ObservedBy"].ToString().Trim());
                        // Either the bull's name or its ear tag is enough. Both are appended with
                        // a space between them, so a blank name leaves a leading space before the
                        // tag in the short text.
                        if (r["NameBullPresent"].ToString().Trim() != "" || r["EarTagBullPresent"].ToString().Trim() != "")
                        {
                            descText.Append(". Bull present ");
                            descText.Append(r["NameBullPresent"].ToString().Trim() + " ");
                            descText.Append(r["EarTagBullPresent"].ToString().Trim());

                            shortDescText.Append(r["NameBullPresent"].ToString().Trim() + " ");
                            shortDescText.Append(r["EarTagBullPresent"].ToString().Trim());
                        }
                        break;

                    case eBreedingEventType.AIService:
                        // desc is the service name shown in both texts: the SireStock record's
                        // Name when the event links to one, otherwise the free-text NameOfService.
                        string desc = "";
                        descText.Append("AI Serviced by :" + r["DoneBy"].ToString().Trim());
                        // The checks run left to right. DBNull.ToString() is empty, so the
                        // unboxing to long is reached only when a value is present, and an ID of 0
                        // also falls back to NameOfService.
                        if (r["SireStockID"] != null && r["SireStockID"].ToString().Trim() != ""
                                && (long)r["SireStockID"] != 0)
                        {
                            SireStock sireStock = new SireStock();

                            // Reads one sire stock row per AI event and uses the Name column of
                            // the returned row.
                            desc = sireStock.View((long)r["SireStockID"])["Name"].ToString().Trim();
                        }
                        else
                        {
                            desc = r["NameOfService"].ToString().Trim();
                        }
                        // show breed code, part of Ib/Aphis requirement because Ib
                        // flags code 0 (dairy db), 98 (cross db), 99 (other)
                        if (r["BreedCode"].ToString().Trim() != "" && r["BreedCode"].ToString().Trim() != "0")
                        {
                            descText.Append(". BreedCode :" + lmBreedCode.GetName(r["BreedCode"].ToString().Trim()));
                        }

                        // Appended even when desc is empty, so the text then ends with "Service
                        // Name :".
                        descText.Append(". Service Name :" + desc);
                        shortDescText.Append(desc);

                        break;

                    case eBreedingEventType.Scan:
                        descText.Append("Scanned by :" + r["DoneBy"].ToString().Trim());
                        // PregnancyResult 1 counts as pregnant. Any other value goes to the
                        // not-pregnant branch, unless the notes carry the recheck marker.
                        if ((int)r["PregnancyResult"] == 1)
                        {
                            // some systems don't use weeks

                            int d = 0;
                            // A blank or non-numeric DaysPregnant leaves d at 0, which selects the
                            // weeks text. For example, DaysPregnant 42 gives "42 days preg", while
                            // a blank value with WeeksPregnant 6 gives "6 wks preg".
                            try { d = int.Parse(r["DaysPregnant"].ToString().Trim()); }
                            catch { }
                            if(d == 0)
                            {
                                shortDescText.Append(r["WeeksPregnant"].ToString().Trim() + " wks preg");
                                descText.Append(
                                    ". Animal was " + r["WeeksPregnant"].ToString().Trim() +
                                       " wks pregnant.");
                            }
                            else
                            {
                                shortDescText.Append(d + " days preg");
                                descText.Append($". Animal was {d} days pregnant.");
                            }
                        }
                        else if(r["Notes"].ToString().IndexOf("(Recheck Required)") < 0)
                        {
                            // A non-pregnant scan whose notes contain "(Recheck Required)" gets
                            // neither wording, only the scanner's name and the notes.
                            descText.Append(". Animal not pregnant.");
                            shortDescText.Append("Not Preg");
                        }

                        break;

                    case eBreedingEventType.Abortion:
                        descText.Append("Observed by :" + r["ObservedBy"].ToString().Trim());
                        break;

                    case eBreedingEventType.DryOff:
                        descText.Append("Done by :" + r["DoneBy"].ToString().Trim());
                        break;

                    case eBreedingEventType.FertilityTreatment:
                        // Both codes are turned into names through the lookup lists created at the
                        // top; the short description stays empty for this type.
                        descText.Append(string.Format("Diagnosis : {0}, Treatment : {1}",
                            lmDiagnosis.GetName(r["FertilityDiagnosis"].ToString().Trim()),
                            lmTreatment.GetName(r["FertilityTreatment"].ToString().Trim())));
                        break;

                    case eBreedingEventType.DoNotBreed:
                        descText.Append(string.Format("Reason : {0}", lmNotBreedReason.GetName(r["DoNotBreedReason"].ToString().Trim())));
                        break;

                    case eBreedingEventType.PostNatalCheck:
                        // The same four-part text goes into both descriptions, so for post-natal
                        // checks the short form is as long as the full one.
                        string postNatal = string.Format("Ovarian State : {0} - Uterian Condition : {1} - Treatment : {2} - Diagnosis : {3}", lmOvarianState.GetName(r["OvarianState"].ToString().Trim()),
                            lmUterianCondition.GetName(r["UterianCondition"].ToString().Trim()), lmTreatment.GetName(r["FertilityTreatment"].ToString().Trim()),
                            lmDiagnosis.GetName(r["FertilityDiagnosis"].ToString().Trim()));

                        descText.Append(postNatal);
                        shortDescText.Append(postNatal);
                        break;

                    case eBreedingEventType.Birth:                
                        string s;
                        descText.Append("Done by :" + r["DoneBy"].ToString().Trim());
                        // Both columns are unboxed directly, so a birth row with a DBNull
                        // difficulty or after-birth flag throws and ends the formatting of the
                        // rest of the table.
                        int afterBirthDelivered = (int)r["AfterBirthDelivered"];
                        eBirthDifficulty diff = (eBirthDifficulty)r["BirthDifficulty"];
                        // A still birth suppresses the after-birth and difficulty wording.
                        // Otherwise the difficulty's enum name follows "Birth required".
                        if (diff == eBirthDifficulty.StillBorn)
                        {
                            descText.Append(". Still Born");
                        }
                        else
                        {
                            if (afterBirthDelivered == 1)
                            {
                                descText.Append(". After birth delivered");

                            }
                            else
                            {
                                descText.Append(". After birth not delivered");
                            }
                            descText.Append(". Birth required " + diff.ToString());
                        }
                            try
                            {
                                // A blank ChildInternalAnimalID makes long.Parse throw, and the
                                // catch below swallows it, so a birth without a recorded calf
                                // simply has no calf text. The same catch also hides any failure
                                // to load the calf.
                                if (long.Parse(r["ChildInternalAnimalID"].ToString().Trim()) > 0)
                                {
                                    Animal a = new Animal(long.Parse(r["ChildInternalAnimalID"].ToString().Trim()));

                                    // The calf text lists the calf's national ID, its breed from
                                    // the AnimalBreeds list's GetAphisBcmsName and its sex enum
                                    // name, and it goes into both descriptions.
                                    s = string.Format(" Calf, {0},{1},{2} ",
                                    a.NationalID, lmBreed.GetAphisBcmsName(a.Breed.ToString()), (eAnimalSex)a.Sex);
                                    descText.Append(s);
                                    shortDescText.Append(s);

                                }
                        }
                            catch
                            {
                            }
                        
                        break;

                    default:

                    // Unknown event types are logged with a new exception and still receive their
                    // dates and notes. s here is the string declared in the Birth section, because
                    // all sections of a switch share one scope.
                    Exception ex = new Exception();
                    s = string.Format("Unrecognized type {0} ", type);
                    ErrorLog log = new ErrorLog(ex, s);
                        break;
                }
                // The notes suffix is added to every row, so an event without notes ends in ". ".
                descText.Append(". " + r["Notes"].ToString().Trim());
                r["DescriptionText"] = descText.ToString();
                r["ShortDescriptionText"] = shortDescText.ToString();
            }

        }



        /// <summary>
        /// Lists Due breeding events of live, non-superseded breeding animals in the herd whose due
        /// date is on or before pDate plus pNoDays, with display columns added. There is no lower
        /// bound, so overdue events from any earlier date are included.
        /// </summary>
        public DataSet ListDueBreedingEvents(long pHerdID, DateTime pDate, int pNoDays)
        {
            // With pNoDays 14, the cut-off is 14 days after pDate and keeps pDate's time of day.
            DateTime endDate = pDate.AddDays(pNoDays);

            // Dates are written with SystemConstants.CULTURE and enum values as quoted int codes.
            // The fragment begins with "and" and is handed to the loader together with the herd
            // ID.
            string s = string.Format("and DueDate <= '{0}' "
                                     + "and LifeCycleRecord.State = '{1}' AND Animal.Superceded = '0' AND Animal.UsedForBreeding = '1' "
                + "and Animal.State = '{2}'",
                endDate.ToString(SystemConstants.CULTURE),
                (int)eEventState.Due, (int)eAnimalState.Live);


            DataAccess da = new DataAccess();

            // NationalID and FreezeBrand are passed after the filter. The formatted table also
            // needs the event columns that formatForDisplay reads.
            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, "NationalID", "FreezeBrand");

            DataTable dt = da.ds.Tables[0];
            // formatForDisplay adds its columns to the table inside da.ds, so the returned DataSet
            // carries them.
            this.formatForDisplay(ref dt);

            return da.ds;
        }

        /// <summary>
        /// Overload without the fertility treatment list: it forwards to the full overload and
        /// discards that list.
        /// </summary>
        public void BuildBreedMgmtLists(long pEnterpriseID,
            out ArrayList readyForService, out ArrayList repeatHeat,
            out  ArrayList noHeatSixty, out  ArrayList noHeatFortyTwo,
            out  ArrayList moreServices, out  ArrayList missedHeat,
            out  ArrayList inVWP, out  ArrayList scannable,
            out  ArrayList negativePD, out  ArrayList dueDryOff,
            out  ArrayList dueCalf,
            int pProjectedDays, DateTime pRefDate)
        {
            // Receives the fertility treatment list, which this overload does not return.
            ArrayList al;
            this.BuildBreedMgmtLists(pEnterpriseID, out readyForService, out repeatHeat,
                out noHeatSixty, out noHeatFortyTwo, out moreServices, out missedHeat, out inVWP,
                out scannable, out negativePD, out dueDryOff, out dueCalf, out al,
                pProjectedDays, pRefDate);
        }

        /// <summary>
        /// Fills twelve worklists for every herd of the enterprise, with each list spanning all
        /// herds. Entries are animal IDs (freeze brand, else national ID), some with a due day and
        /// month. For each herd it loads the voluntary waiting period, reads the breeding rows of
        /// live breeding animals, sorts them so that one animal's rows are adjacent, and walks them
        /// once. Due rows feed the heat, scan, dry-off, calving and treatment lists by due date;
        /// done rows count services and track calvings and negative scans. pRefDate is the day
        /// being judged and pProjectedDays how far ahead due events count.
        /// </summary>
        public void BuildBreedMgmtLists(long pEnterpriseID,
            out ArrayList readyForService, out ArrayList repeatHeat,
            out ArrayList noHeatSixty, out ArrayList noHeatFortyTwo,
            out ArrayList moreServices, out ArrayList missedHeat,
            out ArrayList inVWP, out ArrayList scannable,
            out ArrayList negativePD, out ArrayList dueDryOff,
            out ArrayList dueCalf, out ArrayList fertTreatment,
            int pProjectedDays, DateTime pRefDate)
        {
            // Lists are created before any herd is read, so an enterprise with no herds returns
            // twelve empty lists, not nulls.
            readyForService = new ArrayList();
            repeatHeat = new ArrayList();
            noHeatSixty = new ArrayList();
            noHeatFortyTwo = new ArrayList();
            moreServices = new ArrayList();
            missedHeat = new ArrayList();
            inVWP = new ArrayList();
            scannable = new ArrayList();
            negativePD = new ArrayList();
            dueDryOff = new ArrayList();
            dueCalf = new ArrayList();
            fertTreatment = new ArrayList();

            DataAccess da = new DataAccess();
            // One row per herd with this EnterpriseID; only InternalHerdID is read from it.
            da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "Herd");
            ListManager lmFertilityTreatments = new ListManager("FertilityTreatments");

            for (int i = 0; i < da.ds.Tables[0].Rows.Count; ++i)
            {
                long herdID = (long)da.ds.Tables[0].Rows[i]["InternalHerdID"];
                HerdBreedingInfo herdBreedInfo = new HerdBreedingInfo(herdID);
                try
                {
                    // A herd whose breeding settings cannot be loaded is left out entirely, and no
                    // error is reported.
                    herdBreedInfo.LoadFromDatabase();
                }
                catch
                {
                    continue;
                }
                // The waiting period in days; here it is used only to decide the inVWP list.
                int vwp = herdBreedInfo.VoluntaryWaitingPeriod;

                string s = string.Format("AND Animal.Superceded = '0' AND Animal.UsedForBreeding = '1' AND Animal.State = '{0}' ",
                                  (int)eAnimalState.Live);

                DataAccess da1 = new DataAccess("60");
                da1.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", herdID, "Animal",
                                "LifeCycleRecord", "BreedingEvent", s, "BreedingState", "FreezeBrand", "CurrentBreedingStage", "NationalID");


                DataTable dt = da1.ds.Tables[0];


                // An int sort key from Animal.GetOrderFreezeBrandNo, so that the view below orders
                // brands by this number rather than as text.
                dt.Columns.Add("FreezeBrandNo", typeof(int));
                for (int a1 = 0; a1 < dt.Rows.Count; ++a1)
                {

                    dt.Rows[a1]["FreezeBrandNo"] =
                        Animal.GetOrderFreezeBrandNo(dt.Rows[a1]["FreezeBrand"].ToString().Trim());

                }
                DataView dv = new DataView(dt);
                // need to sort by natio id, then done date, but via sorting
                // the freeze brand and then doing additional re ordering
                // by number
                dv.Sort = "FreezeBrandNo,NationalID,DoneDate ASC";
                // row walks the sorted view. recentServedCount counts done services since the
                // animal's last done birth and is reset whenever the walk leaves an animal.
                int row = 0;
                int recentServedCount = 0;
                while (row < dv.Count)
                {
                    bool lastOfAnimal = false;
                    string nationID = dv[row]["NationalID"].ToString().Trim();
                    // An animal's last row is the final row of the view or one followed by a
                    // different NationalID. This needs an animal's rows to be adjacent, which
                    // holds because the sort starts with FreezeBrandNo and NationalID, both fixed
                    // for an animal.
                    if (row == dv.Count - 1 || dv[row + 1]["NationalID"].ToString().Trim() != nationID)
                    {
                        lastOfAnimal = true;
                    }
                    eAnimalBreedingState status;
                    string nextID = "";
                    eBreedingEventType type;
                    try
                    {
                        // BreedingState comes from the Animal columns, so it is the animal's
                        // current state on every one of its rows.
                        status = (eAnimalBreedingState)dv[row]["BreedingState"];
                        nextID = dv[row]["FreezeBrand"].ToString().Trim();
                    }
                    catch (Exception ex)
                    {
                        // Unlike a herd settings failure, a bad state here ends the whole build
                        // for all herds.
                        throw new Exception("Cant get the state", ex);
                    }
                    if (nextID == "")
                    {
                        // Animals without a freeze brand are listed by their national ID.
                        nextID = dv[row]["NationalID"].ToString().Trim();
                    }

                    // EventType is unboxed without a guard, so a non-int value throws out of the
                    // method.
                    type = (eBreedingEventType)dv[row]["EventType"];

                    if (((eEventState)dv[row]["State"]) == eEventState.Due)
                    {
                        DateTime dueDate = (DateTime)dv[row]["DueDate"];
                        if (type == eBreedingEventType.Heat)
                        {
                            //overdue heats, no longer ready for service

                            if (dueDate < pRefDate
                                 && status != eAnimalBreedingState.Served)
                            {
                                // A Due heat dated before pRefDate for an animal that is not
                                // Served is a missed heat, and Contains keeps one entry per
                                // animal. Because this branch takes every earlier heat of a
                                // non-Served animal, the two-day allowance below only matters for
                                // Served animals.
                                if (!missedHeat.Contains(nextID))
                                {
                                    missedHeat.Add(nextID);
                                }
                            }
                            else
                            {
                                // can put them in the ready for service list, if it has been
                                // no more than two days, or is due in future
                                if (dueDate >= pRefDate.AddDays(-2)
                                    && dueDate <= pRefDate.AddDays(pProjectedDays + 2))
                                {
                                    // With pProjectedDays 7, heats due from two days before
                                    // pRefDate to nine days after it qualify. A non-Served animal
                                    // goes to readyForService, a Served one to repeatHeat; heats
                                    // further ahead are ignored.
                                    if (status != eAnimalBreedingState.Served)
                                    {
                                        // Entries are text such as "123(5/3), " rather than bare
                                        // IDs, and readyForService and repeatHeat do not check for
                                        // duplicates.
                                        readyForService.Add(nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ");
                                    }
                                    else
                                    {
                                        repeatHeat.Add(nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // fertilty treatments, put in fertility treatment list, to show what treatment
                            // has been given over the past days
                            if (type == eBreedingEventType.FertilityTreatment)
                            {
                                // Due treatments count only from pRefDate up to pProjectedDays
                                // ahead, with no two-day allowance; the entry adds the treatment
                                // name from the FertilityTreatments list.
                                if (dueDate >= pRefDate && dueDate <= pRefDate.AddDays(pProjectedDays))
                                {
                                    fertTreatment.Add(nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "-" + lmFertilityTreatments.GetName(dv[row]["FertilityTreatment"].ToString().Trim()) + "),");
                                }
                            }
                            else
                            {
                                // Any other due event on or before the horizon counts, including
                                // long-overdue ones, as there is no lower bound.
                                if (dueDate <= pRefDate.AddDays(pProjectedDays))
                                {
                                    // Dry-off and calving entries need the animal to be Pregnant
                                    // or DriedOff. A due scan is listed only for animals in any
                                    // other state, since it sits in the else branch.
                                    if (status == eAnimalBreedingState.Pregnant
                                        || status == eAnimalBreedingState.DriedOff)
                                    {
                                        if (type == eBreedingEventType.DryOff)
                                        {
                                            dueDryOff.Add(
                                                nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ");
                                        }
                                        else if (type == eBreedingEventType.Birth)
                                        {
                                            string dueCalfText = nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ";
                                            // dueCalf removes duplicates by comparing the full
                                            // text, so two due births on different days for one
                                            // animal both appear.
                                            if (!dueCalf.Contains(dueCalfText))
                                            {
                                                dueCalf.Add(dueCalfText);
                                            }
                                        }
                                    }
                                    else if (type == eBreedingEventType.Scan)
                                    {
                                        scannable.Add(nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ");
                                    }
                                }
                            }
                        }


                    }
                    else
                    {
                        // Any row that is not Due is treated as done and its DoneDate is unboxed,
                        // so a done row without a date throws.
                        DateTime doneDate = (DateTime)dv[row]["DoneDate"];
                        if (type == eBreedingEventType.AIService
                            || type == eBreedingEventType.BullService)
                        {
                            // AI and bull services both count. A birth resets the tally, so only
                            // services after the latest calving reach the moreServices check.
                            ++recentServedCount;
                        }
                        else if (type == eBreedingEventType.Birth)
                        {
                            recentServedCount = 0;
                            // if birthdone in last VWP days or due in the
                            // next proj days, and its not in animals in vwp list
                            // add herd to herds in vwp list

                            if (doneDate >= pRefDate.AddDays(-vwp)
                                    && doneDate <= pRefDate.AddDays(pProjectedDays)
                                    && !inVWP.Contains(nextID))
                            {
                                // A done birth from vwp days before pRefDate up to pProjectedDays
                                // after it puts the animal in the VWP list. With vwp 45, a calving
                                // 30 days ago qualifies and one 50 days ago does not.
                                inVWP.Add(nextID);
                            }

                            // animals that are overdue calving should be put in
                            // the noheatsixty or noheatfortytwo lists

                            if (lastOfAnimal)
                            {
                                // Only a birth that is the animal's last row counts, meaning
                                // nothing follows it in the view. The comparisons are strict: a
                                // calving exactly 42 days ago lands in neither list, 50 days ago
                                // goes to noHeatFortyTwo, and 61 days ago goes to noHeatSixty.
                                if (pRefDate.AddDays(-42) > doneDate)
                                {
                                    if (pRefDate.AddDays(-60) > doneDate)
                                    {
                                        if (!noHeatSixty.Contains(nextID))
                                        {
                                            noHeatSixty.Add(nextID);
                                        }
                                    }
                                    else
                                    {
                                        if (!noHeatFortyTwo.Contains(nextID))
                                        {
                                            noHeatFortyTwo.Add(nextID);
                                        }
                                    }
                                }
                            }
                        }
                        else if (type == eBreedingEventType.Scan)
                        {
                            // A negative PD needs the scan to be the animal's last row, its
                            // PregnancyResult to equal NotPregnant and its notes to lack "Recheck
                            // Required".
                            if (lastOfAnimal
                                && ((int)dv[row]["PregnancyResult"] == (int)ePregnancyResult.NotPregnant)
                                && dv[row]["Notes"].ToString().IndexOf("Recheck Required") < 0
                                )
                            {
                                if (!negativePD.Contains(nextID))
                                {
                                    negativePD.Add(nextID);
                                }
                            }
                        }

                    }

                    if (lastOfAnimal)
                    {
                        // Three or more services since the last calving, with the animal neither
                        // Pregnant nor DriedOff, put it in moreServices. For example, AI, AI and a
                        // bull service after calving with status Served give a count of 3.
                        if (recentServedCount >= 3
                            && status != eAnimalBreedingState.Pregnant
                            && status != eAnimalBreedingState.DriedOff)
                        {
                            if (!moreServices.Contains(nextID))
                            {
                                moreServices.Add(nextID);
                            }
                        }
                        // Reset so that the next animal's count starts from zero.
                        recentServedCount = 0;
                    }
                    ++row;
                }
            }
        }

        // returns the list of animals with pending but mostly completed breeding operations

        public void BuildVetMgmtLists(long pHerdID,
            out ArrayList preBreeding, out ArrayList fertilityTreatment,
            out  ArrayList noHeatSixty, out  ArrayList noHeatFortyTwo,
            out  ArrayList moreServices,
            out ArrayList scannable, out ArrayList addScannable, out ArrayList twoBadCellCounts,
           int pProjectedDays, DateTime pRefDate, int pCellCountThreshold)
        {
            {
                // Builds the vet visit lists for one herd. Animals are taken in freeze brand order
                // from rows of their current breeding stage, each animal once. For each one, all
                // of its loaded rows from every stage are replayed in DoneDate order to fill the
                // scan, treatment, no-heat, pre-breeding, service count and scan-candidate lists.
                // Milk records then add animals whose two latest cell counts both reach
                // pCellCountThreshold. An animal with several due scans in range appears once per
                // scan in scannable.
                preBreeding = new ArrayList();
                fertilityTreatment = new ArrayList();
                noHeatSixty = new ArrayList();
                noHeatFortyTwo = new ArrayList();
                moreServices = new ArrayList();
                scannable = new ArrayList();
                addScannable = new ArrayList();
                twoBadCellCounts = new ArrayList();

                // The herd's latest test date anchors the one-month window used for cell counts
                // below.
                MilkRecordManager.MilkRecording milkTest = new MilkRecordManager.MilkRecording(pHerdID);
                DateTime latestTest = milkTest.GetLatestTestDate();

                HerdBreedingInfo herdBreedInfo = new HerdBreedingInfo(pHerdID);
                // Called without a try, so any exception from loading the settings leaves this
                // method.
                herdBreedInfo.LoadFromDatabase();
                int vwp = herdBreedInfo.VoluntaryWaitingPeriod;

                string s = string.Format("AND Animal.Superceded = '0' AND Animal.UsedForBreeding = '1' AND Animal.State = '{0}' ",
                        (int)eAnimalState.Live);

                DataAccess da1 = new DataAccess("60");
                // Same filter as the enterprise builder, but NationalID is not requested; animals
                // are told apart by InternalAnimalID instead.
                da1.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal",
                        "LifeCycleRecord", "BreedingEvent", s, "BreedingState", "FreezeBrand", "CurrentBreedingStage");


                DataTable dt = da1.ds.Tables[0];



                dt.Columns.Add("FreezeBrandNo", typeof(int));
                for (int i = 0; i < dt.Rows.Count; ++i)
                {
                    try
                    {
                        // Numeric brands sort by value. A blank or non-numeric brand makes
                        // int.Parse throw and gets 999999 + i, which places it after numeric
                        // brands below that value and keeps such rows in table order.
                        dt.Rows[i]["FreezeBrandNo"] =
                                int.Parse(dt.Rows[i]["FreezeBrand"].ToString().Trim());
                    }
                    catch
                    {
                        dt.Rows[i]["FreezeBrandNo"] = 999999 + i;
                    }
                }

                DataView dv = new DataView(dt);
                dv.Sort = "FreezeBrandNo";
                // The filter compares two columns of the same row and keeps only events of the
                // animal's current breeding stage. This decides which animals are visited, while
                // the per-animal view below is built on the unfiltered table.
                dv.RowFilter = "CurrentBreedingStage = BreedingStage";

                int row = 0;
                // HashSet.Add returns false for an ID already seen, so each animal is handled at
                // its first row and its later rows are skipped.
                HashSet<long> doneAnimals = new HashSet<long>();
                while (row < dv.Count)
                {
                    long animalKey = (long)dv[row]["InternalAnimalID"];
                    // row advances before the duplicate check, so the skip path cannot loop
                    // forever.
                    ++row;
                    if (!doneAnimals.Add(animalKey))
                    {
                        continue;
                    }
                    int countOfRecentInsem = 0;
                    bool add = true;
                    // Per-animal view over all stages, ordered by DoneDate. dvTmp[0] always
                    // exists, because the animal came from a row of the same table.
                    DataView dvTmp = new DataView(dt);
                    dvTmp.RowFilter = string.Format("(InternalAnimalID = {0})", animalKey);
                    dvTmp.Sort = "DoneDate ASC";
                    eAnimalBreedingState status = (eAnimalBreedingState)dvTmp[0]["BreedingState"];
                    // nextID is the freeze brand as stored and can be blank; this method has no
                    // national ID fallback.
                    string nextID = dvTmp[0]["FreezeBrand"].ToString().Trim();

                    for (int l = 0; l < dvTmp.Count; ++l)
                    {
                        eBreedingEventType type = (eBreedingEventType)dvTmp[l]["EventType"];
                        if (((eEventState)dvTmp[l]["State"]) == eEventState.Due)
                        {
                            DateTime dueDate = (DateTime)dvTmp[l]["DueDate"];
                            if (type == eBreedingEventType.Scan)
                            {
                                // can put them in the scannable for service list, if
                                // due with two days
                                if (dueDate <= pRefDate.AddDays(pProjectedDays + 2))
                                {
                                    // Due scans up to two days past the horizon count, with no
                                    // lower bound, and listing one keeps the animal off
                                    // addScannable. For example, pProjectedDays 7 accepts scans
                                    // due up to nine days after pRefDate.
                                    scannable.Add(nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ");
                                    add = false;
                                }
                            }
                        }
                        else
                        {
                            DateTime doneDate = (DateTime)dvTmp[l]["DoneDate"];
                            if (type == eBreedingEventType.AIService
                                || type == eBreedingEventType.BullService)
                            {
                                // Because dvTmp spans all stages, only services whose
                                // BreedingStage equals the animal's current stage are counted; the
                                // two values are compared as trimmed text.
                                if (dvTmp[l]["CurrentBreedingStage"].ToString().Trim()
                                            == dvTmp[l]["BreedingStage"].ToString().Trim())
                                {
                                    ++countOfRecentInsem;
                                }
                            }
                            else if (type == eBreedingEventType.FertilityTreatment
                                   && (int)dvTmp[l]["FertilityDiagnosis"] == (int)eFertilityDiagnosis.Review
                                   && l == dvTmp.Count - 1)
                            {
                                // Listed when a done fertility treatment with diagnosis
                                // eFertilityDiagnosis.Review is the animal's final row in DoneDate
                                // order.
                                fertilityTreatment.Add(nextID);
                            }
                            else if (type == eBreedingEventType.Birth)
                            {
                                // A calving within the last vwp days keeps the animal off
                                // addScannable; with vwp 45, a calving 40 days before pRefDate
                                // blocks it.
                                if (doneDate.AddDays(vwp) >= pRefDate)
                                {
                                    add = false;
                                }
                                // animals that are overdue calving should be put in
                                // the noheatsixty or noheatfortytwo lists

                                if (l == dvTmp.Count - 1)
                                {
                                    // Same 42/60-day split as the enterprise builder, applied only
                                    // when the birth is the final row. A calving between 21 and 42
                                    // days ago instead makes the animal a pre-breeding candidate
                                    // if its state is PreHeat or the zero value; for example, a
                                    // calving 30 days ago with state PreHeat adds it to
                                    // preBreeding.
                                    if (pRefDate.AddDays(-42) > doneDate)
                                    {
                                        if (pRefDate.AddDays(-60) > doneDate)
                                        {
                                            noHeatSixty.Add(nextID);
                                        }
                                        else
                                        {
                                            noHeatFortyTwo.Add(nextID);
                                        }
                                    }
                                    else if (doneDate <= pRefDate.AddDays(-21))
                                    {
                                        if (status == eAnimalBreedingState.PreHeat
                                            || status == (eAnimalBreedingState)0)
                                        {
                                            preBreeding.Add(nextID);
                                        }
                                    }
                                }
                            }

                            // Pregnant or DriedOff status clears add, but only for animals with at
                            // least one done row, since this check sits in the done branch.
                            if (status == eAnimalBreedingState.Pregnant
                                || status == eAnimalBreedingState.DriedOff)
                            {
                                add = false;
                            }
                            else if (type == eBreedingEventType.Scan
                                      && doneDate.AddDays(28) >= pRefDate)
                            {
                                // A scan done in the last 28 days also clears add, for example one
                                // done 20 days before pRefDate.
                                add = false;
                            }
                        }
                    }

                    // The count here covers only current-stage services, unlike the enterprise
                    // builder's tally, which resets at each birth.
                    if (countOfRecentInsem >= 3
                        && status != eAnimalBreedingState.Pregnant
                        && status != eAnimalBreedingState.DriedOff)
                    {
                        moreServices.Add(nextID);
                    }

                    if (add)
                    {
                        // addScannable holds animals with no reason found above to skip them: no
                        // due scan in range, no recent calving or scan, and not Pregnant or
                        // DriedOff where that was checked.
                        addScannable.Add(nextID);
                    }
                    // check the last month for animals with multiple high cell counts
                    MilkRecordManager.MilkTestAnimalReports r
                                = new MilkRecordManager.MilkTestAnimalReports((long)dvTmp[0]["InternalAnimalID"]);
                    // Loads every milk test report for the animal and sorts them newest first,
                    // which costs one extra query per animal.
                    DataView dvTmp1 = r.ViewAll();
                    dvTmp1.Sort = "RecordingDate DESC";
                    if (dvTmp1.Count > 0)
                    {
                        // The newest record must fall within one month before the herd's latest
                        // test date; otherwise the animal is not checked.
                        if ((DateTime)dvTmp1[0]["RecordingDate"] >= latestTest.AddMonths(-1))
                        {
                            // Cell counts are parsed with double.Parse under the current culture,
                            // so a blank count throws.
                            double testA = double.Parse(dvTmp1[0]["CellCount"].ToString().Trim());
                            double  testB = 0;
                            if(dvTmp1.Count > 1)
                            {
                                testB = double.Parse(dvTmp1[1]["CellCount"].ToString().Trim());
                            }
                            // Both of the two newest counts must reach the threshold. With
                            // threshold 200, counts of 250 then 210 qualify, while 250 then 150 do
                            // not. With only one record, testB stays 0, so it qualifies only when
                            // the threshold is zero or less.
                            if(testA >= pCellCountThreshold && testB >= pCellCountThreshold)
                            {
                                twoBadCellCounts.Add(nextID);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Single-herd form of the breeding worklists. It also returns freezeBrandIDMap, which
        /// holds an FbIDMap for each animal that landed in any list, pairing its freeze brand with
        /// its InternalAnimalID. It walks the view one animal at a time through a per-animal
        /// sub-view in DoneDate order. Apart from dueCalf and the map, no list checks for
        /// duplicates, so an animal with two overdue heats appears twice in missedHeat. There is no
        /// fertility treatment list here.
        /// </summary>
        public void BuildHerdBreedMgmtLists(long pHerdID,
                out  System.Collections.ArrayList readyForService, out  System.Collections.ArrayList repeatHeat,
                out  System.Collections.ArrayList noHeatSixty, out  System.Collections.ArrayList noHeatFortyTwo,
                out  System.Collections.ArrayList moreServices, out  System.Collections.ArrayList missedHeat,
                out  System.Collections.ArrayList inVWP, out  System.Collections.ArrayList scannable,
                out  System.Collections.ArrayList negativePD, out  System.Collections.ArrayList dueDryOff,
                out  System.Collections.ArrayList dueCalf, int pProjectedDays, DateTime pRefDate,
                out System.Collections.ArrayList freezeBrandIDMap)
        {
            readyForService = new ArrayList();
            repeatHeat = new ArrayList();
            noHeatSixty = new ArrayList();
            noHeatFortyTwo = new ArrayList();
            moreServices = new ArrayList();
            missedHeat = new ArrayList();
            inVWP = new ArrayList();
            scannable = new ArrayList();
            negativePD = new ArrayList();
            dueDryOff = new ArrayList();
            dueCalf = new ArrayList();
            freezeBrandIDMap = new ArrayList();

            // Loaded without a try, so a failure leaves the method, whereas the enterprise builder
            // skips such herds.
            HerdBreedingInfo herdBreedInfo = new HerdBreedingInfo(pHerdID);
            herdBreedInfo.LoadFromDatabase();
            int vwp = herdBreedInfo.VoluntaryWaitingPeriod;

            string s = string.Format("AND Animal.Superceded = '0' AND Animal.UsedForBreeding = '1' AND Animal.State = '{0}' ", (int)eAnimalState.Live);

            DataAccess da1 = new DataAccess("60");
            da1.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal",
                    "LifeCycleRecord", "BreedingEvent", s, "BreedingState", "FreezeBrand", "CurrentBreedingStage");


            DataTable dt = da1.ds.Tables[0];
            DataView dv = new DataView(dt);
            // Sorting by freeze brand text and then animal ID keeps one animal's rows together,
            // which the row += dvTmp.Count jump relies on.
            dv.Sort = "FreezeBrand,InternalAnimalID,DoneDate ASC";
            int row = 0;
            while (row < dv.Count)
            {

                int recentServedCount = 0;
                DataView dvTmp = new DataView(dt);
                // The sub-view holds all of this animal's rows, so its Count is the number of rows
                // in the sorted view that belong to the animal.
                dvTmp.RowFilter = string.Format("(InternalAnimalID = {0}) ", dv[row]["InternalAnimalID"]);
                dvTmp.Sort = "DoneDate ASC";
                if (dvTmp.Count == 0)
                {
                    ++row;
                    continue;
                }
                // Skips all of the animal's rows in one step; if those rows were not contiguous,
                // an animal would be visited again or another one skipped.
                row += dvTmp.Count;
                eAnimalBreedingState status = (eAnimalBreedingState)dvTmp[0]["BreedingState"];
                string nextID = dvTmp[0]["FreezeBrand"].ToString().Trim();

                long animalID = (long)dvTmp[0]["InternalAnimalID"];

                // Records whether this animal was put in any list, which decides whether it enters
                // freezeBrandIDMap.
                bool foundLastServed = false;

                for (int l = 0; l < dvTmp.Count; ++l)
                {
                    eBreedingEventType type = (eBreedingEventType)dvTmp[l]["EventType"];
                    if (((eEventState)dvTmp[l]["State"]) == eEventState.Due)
                    {
                        DateTime dueDate = (DateTime)dvTmp[l]["DueDate"];
                        if (type == eBreedingEventType.Heat)
                        {
                            //overdue heats, no longer ready for service

                            if (dueDate < pRefDate
                                    && status != eAnimalBreedingState.Served)
                            {

                                // Same missed, ready and repeat rules as the enterprise builder,
                                // but without a Contains check.
                                missedHeat.Add(nextID);
                                foundLastServed = true;
                            }
                            else
                            {
                                // can put them in the ready for service list, if it has been
                                // no more than two days, or is due in future
                                if (dueDate >= pRefDate.AddDays(-2)
                                    && dueDate <= pRefDate.AddDays(pProjectedDays + 2))
                                {
                                    if (status != eAnimalBreedingState.Served)
                                    {
                                        readyForService.Add(nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ");
                                        foundLastServed = true;
                                    }
                                    else
                                    {
                                        repeatHeat.Add(nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ");
                                        foundLastServed = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Due events other than heats, up to the horizon: dry-off and birth
                            // for Pregnant or DriedOff animals, scans for the rest. Fertility
                            // treatments are not listed here.
                            if (dueDate <= pRefDate.AddDays(pProjectedDays))
                            {
                                if (status == eAnimalBreedingState.Pregnant
                                    || status == eAnimalBreedingState.DriedOff)
                                {
                                    if (type == eBreedingEventType.DryOff)
                                    {
                                        dueDryOff.Add(
                                            nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ");

                                        foundLastServed = true;
                                    }
                                    else if (type == eBreedingEventType.Birth)
                                    {
                                        string dueCalfText = nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ";
                                        // foundLastServed is set only when the text is newly
                                        // added.
                                        if (!dueCalf.Contains(dueCalfText))
                                        {
                                            dueCalf.Add(dueCalfText);
                                            foundLastServed = true;
                                        }
                                    }
                                }
                                else if (type == eBreedingEventType.Scan)
                                {
                                    scannable.Add(nextID + "(" + dueDate.Day.ToString() + "/" + dueDate.Month.ToString() + "), ");

                                    foundLastServed = true;
                                }
                            }
                        }


                    }
                    else
                    {
                        DateTime doneDate = (DateTime)dvTmp[l]["DoneDate"];
                        if (type == eBreedingEventType.AIService
                            || type == eBreedingEventType.BullService)
                        {
                            ++recentServedCount;
                        }
                        else if (type == eBreedingEventType.Birth)
                        {
                            recentServedCount = 0;
                            // if birthdone in last VWP days or due in the
                            // next proj days, add to animals in vwp list

                            if (doneDate >= pRefDate.AddDays(-vwp)
                                    && doneDate <= pRefDate.AddDays(pProjectedDays))
                            {
                                // There is no Contains check, so two births inside the window add
                                // the animal twice.
                                inVWP.Add(nextID);
                                foundLastServed = true;
                            }

                            // animals that are overdue calving should be put in
                            // the noheatsixty or noheatfortytwo lists

                            if (l == dvTmp.Count - 1 && pRefDate.AddDays(-42) > doneDate)
                            {
                                // Applies only when the birth is the animal's final row, with the
                                // same 42/60-day split as the other builders.
                                if (pRefDate.AddDays(-60) > doneDate)
                                {
                                    noHeatSixty.Add(nextID);
                                    foundLastServed = true;
                                }
                                else
                                {
                                    noHeatFortyTwo.Add(nextID);
                                    foundLastServed = true;
                                }
                            }
                        }
                        else if (type == eBreedingEventType.Scan)
                        {
                            // Reads the last row's PregnancyResult; unlike the enterprise builder,
                            // the recheck note is not considered.
                            if (l == dvTmp.Count - 1
                                    && ((int)dvTmp[dvTmp.Count - 1]["PregnancyResult"]) == (int)ePregnancyResult.NotPregnant)
                            {
                                negativePD.Add(nextID);
                                foundLastServed = true;
                            }
                        }

                    }
                }
                // recentServedCount is local to the animal and reset by each done birth, so it
                // counts services since the latest calving.
                if (recentServedCount >= 3
                        && status != eAnimalBreedingState.Pregnant
                        && status != eAnimalBreedingState.DriedOff)
                {
                    moreServices.Add(nextID);
                    foundLastServed = true;
                }
                if (foundLastServed)
                {
                    // Each listed animal adds one pairing of freeze brand to animal ID.
                    FbIDMap f = new FbIDMap(nextID, animalID);
                    if (!freezeBrandIDMap.Contains(f))
                    {
                        freezeBrandIDMap.Add(f);
                    }
                }
            }
        }

        // web page compliant list.

        public DataTable FastListHerdBreedingInfo(long pHerdID)
        {
            // Builds one summary row per live, non-culled animal. Breeding lifecycle rows are
            // walked in InternalAnimalID, DueDate and EventType order and folded into running
            // variables, and a row is written when the walk reaches an animal's last record.
            // Animals from the herd list that got no row are then added with basic details.
            // maxServices caps the service date columns at five, day counts use ReferenceDate, and
            // text dates use the herd's culture.
            int maxServices = 5;
            ArrayList al = new ArrayList();

            // Text dates use en-GB short dates, or en-US when Conversion.IsUSA is true for the
            // herd, so the 5th of March prints day first in one and month first in the other.
            IFormatProvider culture = new CultureInfo("en-GB", true);
            if (Conversion.IsUSA(pHerdID))
            {
                culture = new CultureInfo("en-US", true);
            }
            // Tick zero means unset; the current time is stored back into the field, so later
            // calls on this instance reuse it.
            if (ReferenceDate == new DateTime(0))
            {
                ReferenceDate = System.DateTime.Now;
            }

            ListManager lmCategories = new ListManager("SheepCategories");
            ListManager lmTreatment = new ListManager("FertilityTreatments");
            ListManager lmDiagnosis = new ListManager("FertilityDiagnosis");
            ListManager lmOS = new ListManager("OvarianStates");
            ListManager lmUterianCondition = new ListManager("UterianConditions");


            int vwp = 0;
            int mustBreedBy = 0;
            int heiferBreedingAge = 0;
            int heiferBreedingAgeMustBreedBy = 0;
            try
            {
                // for efficiency its obtained outside the loop
                HerdBreedingInfo hBreedInfo = new HerdBreedingInfo(pHerdID);
                // If loading fails, all four periods stay 0, and every calculation guarded by a ">
                // 0" test below (DaysAfterVWP, DaysAfterMustBreedBy, DaysHeiferReady) is skipped.
                hBreedInfo.LoadFromDatabase();
                vwp = hBreedInfo.VoluntaryWaitingPeriod;
                mustBreedBy = hBreedInfo.MustBreedByPeriod;
                heiferBreedingAge = hBreedInfo.HeiferBreedingAge;
                heiferBreedingAgeMustBreedBy = hBreedInfo.HeiferMustBreedBy;
            }
            catch { }
            // Live animals not marked for cull whose lifecycle records are of the breeding
            // lifecycle type; superseded animals are excluded.
            string s = string.Format(" AND Animal.Superceded = '0' AND Animal.State = '{0}' AND (Animal.MarkedForCull Is Null OR Animal.MarkedForCull = 0) AND (LifecycleRecord.Type = {1})",
                          (int)eAnimalState.Live, ((int)eLifecycleEventType.BreedingLifecycle));

            DataAccess da1 = new DataAccess("60");
            // Columns are requested by name. Two of them are called SireStockID, one from Animal
            // and one from BreedingEvent, and the code below reads them by their positions 5 and
            // 23 in this list, so inserting or removing an earlier entry changes which values
            // those reads get.
            da1.LoadDoubleOuterJoinDatabaseTableSpecificColumns("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal",
                            "LifeCycleRecord", "BreedingEvent", s, new string[]{"Animal.BreedingState", "Animal.FreezeBrand", 
            "Animal.CurrentBreedingStage", "Animal.InternalAnimalID","Animal.SireName", "Animal.SireStockID", 
            "Animal.[Group]","Animal.NationalID","Animal.DateOfBirth","Animal.JoinDate", 
                 "Animal.ElectronicID", "Animal.DamNationalID","Animal.Name", "LifecycleRecord.Type",
            "LifecycleRecord.State", "BreedingEvent.EventType", "LifecycleRecord.DoneDate", "LifecycleRecord.DueDate", "BreedingEvent.PregnancyResult",
            "BreedingEvent.BreedingStage", "BreedingEvent.FertilityDiagnosis", "BreedingEvent.FertilityTreatment",
            "BreedingEvent.NumInUtero", "BreedingEvent.SireStockID", "BreedingEvent.NameOfService", 
            "BreedingEvent.EarTagBullPresent", "BreedingEvent.NameBullPresent", "BreedingEvent.BirthDifficulty",
                                        "BreedingEvent.AfterBirthDelivered", "BreedingEvent.LifecycleEventID", "Animal.Sex", "Animal.Breed",
                                                "Animal.CompositeBreedString", "Animal.[Group]", "Animal.UsedForBreeding", "Animal.UsedForBreeding",
                                                "BreedingEvent.HeatCode", "BreedingEvent.BreedCode", "LifecycleRecord.NoteType",
                                                "BreedingEvent.OvarianState", "BreedingEvent.UterianCondition",
                                                "BreedingEvent.DoNotBreedReason", "BreedingEvent.NumInUtero",
                                                        "Animal.SireNationalID", "LifecycleRecord.Notes"
                            });
            DataView dv = new DataView(da1.ds.Tables[0]);
            // The sort is by DueDate, not DoneDate, so values updated in row order follow due
            // order. Where order matters, such as lastServiceDate and lastFertilityTreatment, the
            // code compares done dates instead.
            dv.Sort = "InternalAnimalID, DueDate,EventType";
            
            // Sum of calving intervals in days and the number of intervals added, used for
            // CalvingIndex; both are reset after each animal.
            int serveCountIntervals = 0;
            int calvingCount = 0;
          
            
            // Result schema, added in code so that every returned table has these columns even
            // when no animal has data for them.
            DataTable dtRet = new DataTable();
            dtRet.Columns.Add("FreezeBrand", typeof(string));
            dtRet.Columns.Add("InternalAnimalID", typeof(long));
            dtRet.Columns.Add("ElectronicID", typeof(long));
            dtRet.Columns.Add("NationalID", typeof(string));
            dtRet.Columns.Add("BreedingStageText", typeof(string));
            dtRet.Columns.Add("Lactation", typeof(int));
            dtRet.Columns.Add("SireNameText", typeof(string));
            dtRet.Columns.Add("DamNationalID", typeof(string));

            dtRet.Columns.Add("BreedStatusText", typeof(string));
            dtRet.Columns.Add("BirthDoneText", typeof(string));
            dtRet.Columns.Add("DaysInMilkText", typeof(string));
            dtRet.Columns.Add("HeatText", typeof(string));
            dtRet.Columns.Add("FreezeBrandNo", typeof(int));
            dtRet.Columns.Add("ServiceText", typeof(string));
            dtRet.Columns.Add("ScanText", typeof(string));

            dtRet.Columns.Add("LastFertilityTreatment", typeof(DateTime));
            dtRet.Columns.Add("ScanDueDate", typeof(DateTime));
            // last event Date is the last done breeding event
            dtRet.Columns.Add("LastEventDate", typeof(DateTime));
            dtRet.Columns.Add("DryOffText", typeof(string));
            dtRet.Columns.Add("BirthDueText", typeof(string));

            dtRet.Columns.Add("FertilityTreatmentText", typeof(string));
            dtRet.Columns.Add("LastFertilityTreatmentText", typeof(string));
            dtRet.Columns.Add("LastFertilityDiagnosisText", typeof(string));
            dtRet.Columns.Add("ServedNo", typeof(int));
            dtRet.Columns.Add("DaysServed", typeof(int));
            dtRet.Columns.Add("DaysDried", typeof(int));
            dtRet.Columns.Add("DaysToDry", typeof(int));
            dtRet.Columns.Add("DaysToCalf", typeof(int));
            dtRet.Columns.Add("DaysToPD", typeof(int));
            
            dtRet.Columns.Add("CalvingIndex", typeof(int));
            dtRet.Columns.Add("RecentCalvingIndex", typeof(int));
            dtRet.Columns.Add("NumInUtero", typeof(int));
            dtRet.Columns.Add("PredictedCalvingIndex", typeof(int));
            // trigger columns
            dtRet.Columns.Add("BreedingState", typeof(int));
            dtRet.Columns.Add("BirthDone", typeof(DateTime));
            dtRet.Columns.Add("LastBirthDate", typeof(DateTime));
            dtRet.Columns.Add("DueDryDate", typeof(DateTime));
            dtRet.Columns.Add("BirthDue", typeof(DateTime));
            dtRet.Columns.Add("BirthDifficulty", typeof(int));
            dtRet.Columns.Add("BirthAfterDelivered", typeof(int));
            dtRet.Columns.Add("Group", typeof(int));
            dtRet.Columns.Add("UsedForBreeding", typeof(int));
            dtRet.Columns.Add("DaysHeiferReady", typeof(int));
            dtRet.Columns.Add("CalfToConceptionPeriod", typeof(int));

            dtRet.Columns.Add("MilkRecordingDateText", typeof(string));

            dtRet.Columns.Add("SummaryText", typeof(string));
            dtRet.Columns.Add("MilkYield", typeof(double));
            dtRet.Columns.Add("LatestCellCount", typeof(int));
            dtRet.Columns.Add("PreviousCellCount", typeof(int));
            dtRet.Columns.Add("TimesOverCellCountThreshold", typeof(int));
            dtRet.Columns.Add("MastitisCases", typeof(int));
            dtRet.Columns.Add("LamenessCases", typeof(int));
            dtRet.Columns.Add("TreatmentHistory", typeof(string));
            dtRet.Columns.Add("ButterFat", typeof(double));
            dtRet.Columns.Add("Protein", typeof(double));
            dtRet.Columns.Add("ProductionYtd", typeof(double));
            dtRet.Columns.Add("Bw", typeof(double));
            dtRet.Columns.Add("YieldAm", typeof(string));
            dtRet.Columns.Add("YieldPm", typeof(string));
            dtRet.Columns.Add("YieldNight", typeof(string));

            dtRet.Columns.Add("ReportGroupMembership", typeof(string));
            dtRet.Columns.Add("SubGroup", typeof(string));

            dtRet.Columns.Add("ReportGroups", typeof(string));
            dtRet.Columns.Add("DateOfBirth", typeof(DateTime));
            dtRet.Columns.Add("DateOfBirthText", typeof(string));
            dtRet.Columns.Add("AgeDays", typeof(int));
            dtRet.Columns.Add("SexText", typeof(string));
            dtRet.Columns.Add("BreedText", typeof(string));
            dtRet.Columns.Add("Name", typeof(string));
            dtRet.Columns.Add("LastServedDate", typeof(DateTime));
            dtRet.Columns.Add("LastServedDateText", typeof(string));
            dtRet.Columns.Add("LastServedTo", typeof(string));
            dtRet.Columns.Add("LastNegPD", typeof(int));
            dtRet.Columns.Add("IsMilking", typeof(int));
            dtRet.Columns.Add("LastEventIsDoNotBreed", typeof(int));
            dtRet.Columns.Add("LastEventIsFertilityTreatment", typeof(int));
            dtRet.Columns.Add("LastEventIsPostNatalCheck", typeof(int));
            dtRet.Columns.Add("LastEventIsDoNotBreedReason", typeof(string));
            dtRet.Columns.Add("ShortTag", typeof(int));
            dtRet.Columns.Add("DaysToFirstService", typeof(int));
            dtRet.Columns.Add("DaysInMilk", typeof(int));
            dtRet.Columns.Add("DaysSinceLastHeat", typeof(int));
            dtRet.Columns.Add("DaysAfterVWP", typeof(int));
            dtRet.Columns.Add("DaysAfterMustBreedBy", typeof(int));
            dtRet.Columns.Add("LastHeatCodeText", typeof(string));
            dtRet.Columns.Add("NextDueFertilityDate", typeof(DateTime));
            dtRet.Columns.Add("NextDueFertilityText");
            dtRet.Columns.Add("DaysToNextFertilityDate", typeof(int));
            dtRet.Columns.Add("DaysSinceLastFertility", typeof(int));


            // With maxServices 5, this adds Service1 to Service5 and ServiceInterval2 to
            // ServiceInterval5; there is no ServiceInterval1, because the first service has no
            // earlier one.
            for (int i = 0; i < maxServices; ++i)
            {
                int j = i + 1;
                dtRet.Columns.Add("Service" + j, typeof(string));
                if (i > 0)
                {
                    dtRet.Columns.Add("ServiceInterval" + j, typeof(int));
                }
            }
            // Vars that carry on over several records
            DateTime lastEventDate = new DateTime(0);
            // The following variables gather one animal's history while its rows are read. They
            // are written to a row and reset when the animal ends, and a done Birth clears the
            // ones that belong to a lactation.
            int lastNegPD = 0;
            int isMilking = 0;
            string lastEventIsDoNotBreedReason = "";
            DateTime lastFertilityTreatment = new DateTime(0);
            DateTime lastBirthDate = new DateTime(0);
            bool herdInCalf = false;
            string heat = "";
            string heatCode = "";

            string scan = "";
            string serviceText = "";
            string dryOff = "";
            string fertilityTreatment = "";

            string lastFertilityTreatmentText = "";
            string lastFertilityDiagnosisText = "";
            DateTime scanDue = new DateTime(0);
            DateTime serviceDate0 = new DateTime(0);
            DateTime lastHeatDate = new DateTime(0);
            DateTime lastServiceDate = new DateTime(0);
            string lastServedTo = "";
            DateTime lastDryOffDate = new DateTime(0);
            DateTime dueDryDate = new DateTime(0);
            DateTime birthDue = new DateTime(0);
            DateTime lastNextFertilityTreatment = new DateTime(0);
            string nextFertilityText = "";
            int serveCount = 0;
            int recentCalvingInterval = 0;
            int birthDif = 0;
            int birthAfter = 0;
            bool gotBirthData = false;
            string birthState = "";
            int numInUtero = 0;
            bool gotPregCheck = false;
            string dateBirthDone = "";
            string birthDueText = "";

            bool isCowHerd = false;

            int lastEventIsDoNotBreed = 0;
            int lastEventIsFertilityTreatment = 0;
            int lastEventIsPostNatalCheck = 0;

            // Holds the first five done service dates in row order; later services are only
            // counted. Entries are overwritten per animal, and only indices below serveCount are
            // read.
            DateTime[] serviceDates = new DateTime[maxServices];
            // vars for the vwp danger function
            // Vars that carry on over several records
            DateTime birthDone = new DateTime(0);

            // ID and lifeEventID live outside the loop so that the error message can name the row
            // that failed.
            long ID = 0;
            long lifeEventID = 0;

            AnimalManager.Herd herd = new AnimalManager.Herd(pHerdID);
            DataRow drHerd = herd.ViewHerd();
            // Bull ear tag table used to turn a sire national ID into its SireDisplay text.
            DataTable dt = herd.ListTableBullEarTags();

            // isCowHerd is set true for Sheep herds; it switches the breed list to SheepBreeds and
            // labels bull services "(Tup)".
            if ((eAnimalType)drHerd["HerdType"] == eAnimalType.Sheep)
                isCowHerd = true;
            //List managers to get description for codes
            ListManager lmBreed = new ListManager("AnimalBreeds");
            ListManager lmProtocol = new ListManager("DoNotBreedReasons");
            ListManager lmHeatCode = new ListManager("HeatCodes");

            if (isCowHerd == true)
            {
                // sheep managers will be empty, so if the herd is a
                // sheep herd, we need to set the breeds list to sheep
               
                lmBreed = new ListManager("SheepBreeds");
               
                
            }
   try
            {
                // One pass over all rows; whether to write the animal's row is decided at the end
                // of each iteration.
                for (int row = 0; row < dv.Count; ++row)
                {
                    bool lastRecordForAnimal = false;
                    DataRowView dr = dv[row];
                    ID = (long)dr["InternalAnimalID"];
                    // Rows without a lifecycle event keep the previous lifeEventID, which only
                    // feeds the error message.
                    if (dr["LifecycleEventID"].ToString().Trim() != "")
                    {
                        lifeEventID = (long)dr["LifecycleEventID"];
                    }
                    string description = "";
                    // A blank Type means the row carries no lifecycle record. herdInCalf then
                    // skips event handling and forces the animal's row to be written straight
                    // away.
                    if (dr["Type"].ToString().Trim() == "")
                    {
                        herdInCalf = true;
                    }
                    else if (((int)dr["Type"]) != (int)eLifecycleEventType.BreedingLifecycle)
                    {
                        // A record of another lifecycle type is not read as an event either.
                        lastRecordForAnimal = true;
                    }
                    // eat the events for this animal
                    if (!herdInCalf && !lastRecordForAnimal)
                    {
                        eEventState state = (eEventState)dr["State"];
                        eBreedingEventType eventType = (eBreedingEventType)dr["EventType"];
                        if (state == eEventState.Done)
                        {
                            DateTime dt1 = (DateTime)dr["DoneDate"];
                            lastEventDate = dt1;
                            // Any done event except a scan whose PregnancyResult text is not "1"
                            // clears the do-not-breed flag. A later DoNotBreed sets it again, so
                            // the flag reflects the last such event in row order.
                            if (eventType != eBreedingEventType.Scan ||
                                ((dr["PregnancyResult"].ToString().Trim() == "1")))
                            {
                                // we hit a non scan result or a pos preg result
                                lastEventIsDoNotBreed = 0;
                                lastEventIsDoNotBreedReason = "";
                            }

                            if (eventType == eBreedingEventType.DoNotBreed)
                            {
                                // event dates are sorted, so the current
                                // event overrides the old one
                                lastEventIsDoNotBreed = 1;
                                lastEventIsDoNotBreedReason = lmProtocol.GetName(
                                    dr["DoNotBreedReason"].ToString().Trim());
                            }
                            // Only events dated after the latest birth seen so far update these
                            // flags. A dry-off clears isMilking, and any other event clears
                            // lastNegPD before the scan check can set it again.
                            if (lastBirthDate < dt1)
                            {
                                if (eventType == eBreedingEventType.DryOff)
                                {
                                    isMilking = 0;
                                }
                                else
                                {
                                    lastNegPD = 0;
                                }

                                if (eventType == eBreedingEventType.Birth
                                    || eventType == eBreedingEventType.Abortion)
                                {
                                    // A birth or abortion on a later calendar day than the
                                    // previous one adds an interval. Births on days 0, 380 and 745
                                    // give intervals of 380 and 365, so CalvingIndex is 745 / 2 =
                                    // 372 by integer division and RecentCalvingIndex is 365. The
                                    // first birth only sets lastBirthDate.
                                    if (dt1.Date > lastBirthDate.Date
                                            && lastBirthDate != new DateTime(0))
                                    {
                                        ++calvingCount;
                                        serveCountIntervals += (dt1 - lastBirthDate).Days;
                                        recentCalvingInterval = (dt1 - lastBirthDate).Days;
                                    }
                                    lastBirthDate = dt1;
                                    isMilking = 1;
                                }
                                else if (eventType == eBreedingEventType.Scan
                                            && (int)dr["PregnancyResult"] == 0)
                                {
                                    // PregnancyResult 0 on a done scan marks a negative PD.
                                    lastNegPD = 1;

                                }
                                // if were not negative, kill the flag
                                if (lastNegPD == 0)
                                {
                                    // The treatment flag is cleared unless lastNegPD is still 1
                                    // after this event, which happens for a negative scan or a
                                    // dry-off following one. Then the current event may set one of
                                    // the two last-event flags.
                                    lastEventIsFertilityTreatment = 0;
                                }

                                lastEventIsPostNatalCheck = 0;

                                if (eventType == eBreedingEventType.FertilityTreatment)
                                {
                                    lastEventIsFertilityTreatment = 1;
                                }
                                else if (eventType == eBreedingEventType.PostNatalCheck)
                                {
                                    lastEventIsPostNatalCheck = 1;
                                }
                            }

                            // A done birth starts a new lactation: per-lactation texts, dates,
                            // counters and flags are cleared, so later rows describe only this
                            // lactation. calvingCount, serveCountIntervals, lastBirthDate,
                            // lastDryOffDate and birthDif are kept.
                            if (eventType == eBreedingEventType.Birth)
                            {
                                birthState = "";
                                heat = "";
                                heatCode = "";
                                scan = "";
                                dateBirthDone = "";
                                serviceText = "";
                                dryOff = "";
                                fertilityTreatment = "";
                                lastFertilityTreatmentText = "";
                                lastFertilityDiagnosisText = "";
                                birthDueText = "";
                                lastServedTo = "";
                                serveCount = 0;
                                lastNegPD = 0;
                                isMilking = 1;

                                lastEventIsDoNotBreed = 0;
                                lastEventIsFertilityTreatment = 0;
                                lastEventIsPostNatalCheck = 0;
                                lastEventIsDoNotBreedReason = "";
                                birthAfter = 0;
                                gotPregCheck = false;
                                numInUtero = 0;
                                dueDryDate = new DateTime(0);
                                birthDone = new DateTime(0);
                                lastFertilityTreatment = new DateTime(0);
                                lastHeatDate = new DateTime(0);
                                herdInCalf = false;
                                gotBirthData = false;
                                // The birth date becomes serviceDate0, the starting point for
                                // PredictedCalvingIndex.
                                serviceDate0 = dt1;
                                lastServiceDate = new DateTime(0);
                                birthDue = new DateTime(0);
                                scanDue = new DateTime(0);
                                lastNextFertilityTreatment = new DateTime(0);
                                nextFertilityText = "";
                            }
                        }
                        if (state == eEventState.Done)
                        {
                            // description starts as the done date, or "Due-" plus the due date, in
                            // the chosen culture's short format; each case below appends its own
                            // detail.
                            description = ((DateTime)dr["DoneDate"]).ToString("d", culture);
                        }
                        else
                        {
                            DateTime dueDate = (DateTime)dr["DueDate"];
                            description = "Due-" + dueDate.ToString("d", culture);
                        }


                        eventType = (eBreedingEventType)dr["EventType"];
                        switch (eventType)
                        {
                            case eBreedingEventType.EarlyHeat:
                                if (state == eEventState.Done)
                                {
                                    lastHeatDate = (DateTime)dr["DoneDate"];
                                    if (dr["HeatCode"].ToString().Trim() != "")
                                    {
                                        heatCode = lmHeatCode.GetName(
                                            dr["HeatCode"].ToString().Trim());
                                    }
                                }
                                // heatCode keeps the animal's last non-empty code, so a heat
                                // without a code repeats the previous code in the text.
                                heat = heat + description + "(in VWP) " + heatCode + "<br>";
                                break;

                            case eBreedingEventType.Heat:
                                if (state == eEventState.Done)
                                {
                                    lastHeatDate = (DateTime)dr["DoneDate"];
                                    if (dr["HeatCode"].ToString().Trim() != "")
                                    {
                                        heatCode = lmHeatCode.GetName(
                                            dr["HeatCode"].ToString().Trim());
                                    }
                                }
                                // Heats are appended with a leading space and an HTML line break,
                                // building one multi-line cell.
                                heat = heat + " " + description + heatCode + "<br>";
                                break;

                            case eBreedingEventType.PostNatalCheck:
                                if (state != eEventState.Done)
                                    break;
                                // Only done checks are recorded. Diagnosis "0" and treatments "0"
                                // or "1" are skipped. When a treatment is recorded, its text gets
                                // the ovarian state and uterine condition names if those codes are
                                // present.
                                if (dr["FertilityDiagnosis"].ToString().Trim() != "0")
                                {
                                    lastFertilityDiagnosisText = lmDiagnosis.GetName(
                                                dr["FertilityDiagnosis"].ToString().Trim());
                                    fertilityTreatment = fertilityTreatment + " "
                                        + description + " " + lastFertilityDiagnosisText;
                                }
                                if (dr["FertilityTreatment"].ToString().Trim() != "0"
                                        && dr["FertilityTreatment"].ToString().Trim() != "1")// 1 is none
                                {
                                    lastFertilityTreatmentText = description + " "
                                                    + lmTreatment.GetName(dr["FertilityTreatment"].ToString().Trim());

                                    if (dr["OvarianState"].ToString().Trim() != "")
                                    {
                                        lastFertilityTreatmentText = lastFertilityTreatmentText
                                                            + " OS: " + lmOS.GetName(dr["OvarianState"].ToString().Trim());
                                    }
                                    if (dr["UterianCondition"].ToString().Trim() != "")
                                    {
                                        lastFertilityTreatmentText = lastFertilityTreatmentText
                                                        + " UC: " + lmUterianCondition.GetName(dr["UterianCondition"].ToString().Trim());
                                    }

                                    fertilityTreatment = fertilityTreatment
                                            + " " + lastFertilityTreatmentText;
                                }
                                break;

                            case eBreedingEventType.FertilityTreatment:
                                if (state == eEventState.Done)
                                {
                                    if (dr["FertilityDiagnosis"].ToString().Trim() != "0")
                                    {
                                        lastFertilityDiagnosisText = lmDiagnosis.GetName(
                                                dr["FertilityDiagnosis"].ToString().Trim());
                                    }
                                    // lastFertilityTreatment keeps the latest done date, whatever
                                    // the row order.
                                    if (lastFertilityTreatment < (DateTime)dr["DoneDate"])
                                    {
                                        lastFertilityTreatment = (DateTime)dr["DoneDate"];
                                    }
                                    lastFertilityTreatmentText = string.Format("{0} {1} {2}", description,
                                            lastFertilityDiagnosisText, 
                                            lmTreatment.GetName(dr["FertilityTreatment"].ToString().Trim()));

                                    if (dr["OvarianState"].ToString().Trim() != "")
                                    {
                                        lastFertilityTreatmentText = lastFertilityTreatmentText
                                                       + " OS: " + lmOS.GetName(dr["OvarianState"].ToString().Trim());
                                    }
                                    if (dr["UterianCondition"].ToString().Trim() != "")
                                    {
                                        lastFertilityTreatmentText = lastFertilityTreatmentText
                                                        + " UC: " + lmUterianCondition.GetName(dr["UterianCondition"].ToString().Trim());
                                    }
                                }
                                else if ((DateTime)dr["DueDate"] >= ReferenceDate.Date.AddDays(-2))
                                {
                                    // fertility treatments of interest are due dates
                                    if (lastNextFertilityTreatment == new DateTime(0)
                                            || lastNextFertilityTreatment > (DateTime)dr["DueDate"])
                                    {
                                        // Due treatments from two days before ReferenceDate onward
                                        // are candidates, and the earliest becomes the next due
                                        // treatment; for treatments due in 5 and 10 days, the
                                        // 5-day one wins. A treatment code of "0" leaves the text
                                        // as it was before.
                                        lastNextFertilityTreatment = (DateTime)dr["DueDate"];

                                        if (dr["FertilityTreatment"].ToString().Trim() != "0")
                                        {
                                            nextFertilityText = lmTreatment.GetName(
                                                dr["FertilityTreatment"].ToString().Trim())
                                                + " on " + lastNextFertilityTreatment.ToString("d", culture);
                                        }

                                    }
                                }
                                // Every treatment row, due or done, is added to the history text
                                // with its diagnosis, treatment and notes.
                                fertilityTreatment = fertilityTreatment
                                     + string.Format("{0} {1} {2} ", description, lmDiagnosis.GetName(dr["FertilityDiagnosis"].ToString().Trim()),
                                     lmTreatment.GetName(dr["FertilityTreatment"].ToString().Trim()));
                                fertilityTreatment = fertilityTreatment + " " + dr["Notes"].ToString().Trim();
                                break;

                            case eBreedingEventType.Scan:
                                if (state != eEventState.Done)
                                {
                                    // Rows are sorted by due date, so the last due scan read wins,
                                    // giving the animal's latest due scan.
                                    scanDue = (DateTime)dr["DueDate"];
                                }
                                else
                                {
                                    if ((int)dr["PregnancyResult"] == 1)
                                    {
                                        if (dr["NumInUtero"].ToString().Trim() != "")
                                        {
                                            // NumInUtero is parsed only when present; a
                                            // non-numeric value throws and ends in the method's
                                            // catch.
                                            numInUtero = int.Parse(dr["NumInUtero"].ToString().Trim());
                                        }

                                        gotPregCheck = true;
                                        DateTime dt1 = (DateTime)dr["DoneDate"];
                                        description = description + "(Preg)";
                                        if (numInUtero > 0)
                                        {
                                            description = description + dr["NumInUtero"].ToString() + " offspring";
                                        }
                                    }
                                    else
                                    {
                                        description = description + "(Not Preg)";
                                    }
                                }
                                description = description + " " + dr["Notes"].ToString().Trim();
                                scan = scan + description + "<br>";
                                break;

                            case eBreedingEventType.AIService:
                                string stockName = "";
                                // Index 23 is BreedingEvent.SireStockID in the column list. The
                                // same empty and zero checks as in formatForDisplay choose between
                                // the sire stock name and NameOfService.
                                if (dr[23] != null && dr[23].ToString().Trim() != ""
                                        && (long)dr[23] != 0)
                                {
                                    SireStock sireStock = new SireStock();

                                    stockName = sireStock.View((long)dr[23])["Name"].ToString().Trim();
                                }
                                else
                                {
                                    stockName = dr["NameOfService"].ToString().Trim();
                                }
                                // Any AI row, due or done, is listed in the text, but only a done
                                // one later than the current last service replaces lastServiceDate
                                // and lastServedTo.
                                if (state == eEventState.Done
                                    && lastServiceDate < (DateTime)dr["DoneDate"])
                                {
                                    lastServiceDate = (DateTime)dr["DoneDate"];
                                    lastServedTo = stockName;
                                }
                                serviceText = serviceText + description + "(AI)" + stockName + "<br>";

                                if (state != eEventState.Done)
                                    break;
                                // Only done services count; the sixth and later still raise
                                // serveCount but get no date slot.
                                if (serveCount < maxServices)
                                {
                                    serviceDates[serveCount] = (DateTime)dr["DoneDate"];
                                }
                                serveCount++;
                                break;

                            case eBreedingEventType.BullService:
                                if (state == eEventState.Done
                                                    && lastServiceDate < (DateTime)dr["DoneDate"])
                                {
                                    lastServiceDate = (DateTime)dr["DoneDate"];
                                    lastServedTo = dr["NameBullPresent"].ToString().Trim() + " " + dr["EarTagBullPresent"].ToString().Trim();
                                }
                                string tagRead = dr["EarTagBullPresent"].ToString().Trim();
                                string shortTag = "";
                                // Ear tags longer than six characters are cut to their last six,
                                // so ABCDEFGH12 becomes EFGH12.
                                if (tagRead.Length <= 6)
                                {
                                    shortTag = tagRead;
                                }
                                else
                                {
                                    shortTag = tagRead.Substring(tagRead.Length - 6, 6);
                                }
                                string service = "(Bull)";
                                if (isCowHerd)
                                {
                                    service = "(Tup)";
                                }

                                serviceText = serviceText + description + service +
                                    dr["NameBullPresent"].ToString().Trim() + shortTag + "<br>";

                                if (state != eEventState.Done)
                                    break;
                                if (serveCount < maxServices)
                                {
                                    serviceDates[serveCount] = (DateTime)dr["DoneDate"];
                                }
                                serveCount++;
                                break;

                            case eBreedingEventType.DryOff:
                                // dryOff is replaced, not appended, so only the last dry-off row
                                // in order is shown.
                                dryOff = description + "<br>";
                                if (state == eEventState.Due)
                                {
                                    dueDryDate = (DateTime)dr["DueDate"];
                                }
                                else
                                {
                                    lastDryOffDate = (DateTime)dr["DoneDate"];
                                    if (gotBirthData)
                                    {
                                        // After a recorded birth, DaysInMilkText becomes the
                                        // lactation length: a birth on day 0 and a dry-off done on
                                        // day 305 give "305", replacing the days-since-birth
                                        // value.
                                        dateBirthDone = ((DateTime)dr["DoneDate"] - birthDone).Days.ToString();
                                    }
                                }
                                break;

                            case eBreedingEventType.Birth:
                                if (state == eEventState.Due)
                                {
                                    birthDue = (DateTime)dr["DueDate"];
                                    birthDueText = birthDue.ToString("d", culture);
                                }
                                else
                                {
                                    gotBirthData = true;
                                    DateTime dt1 = (DateTime)dr["DoneDate"];
                                    // Days from the birth to ReferenceDate; a birth 80 days before
                                    // ReferenceDate gives "80". A later done dry-off may overwrite
                                    // it.
                                    dateBirthDone = (ReferenceDate - dt1).Days.ToString();
                                    // Only the first non-zero difficulty for the animal is kept,
                                    // because a new birth does not clear birthDif.
                                    if (birthDif == 0)
                                    {
                                        birthDif = (int)dr["BirthDifficulty"];
                                    }
                                    birthAfter = (int)dr["AfterBirthDelivered"];
                                    birthDone = dt1;
                                    birthState = birthState + description + "<br>";
                                }
                                break;

                            default:
                                break;
                        }
                    }
                    // The row is written when the next view row belongs to another animal, at the
                    // end of the view, or for a row without a lifecycle record.
                    if (row + 1 == dv.Count
                        || ((long)dv[row + 1]["InternalAnimalID"]) != ID
                        || herdInCalf)
                    {
                        DataRow r = dtRet.NewRow();
                        r["InternalAnimalID"] = ID;
                        // al records each animal given a row, so the herd list pass below adds
                        // only the others.
                        al.Add(ID);

                        eAnimalBreedingState status =
                                        (eAnimalBreedingState)dv[row]["BreedingState"];
                        r["BreedStatusText"] = status.ToString();
                        // Stage 1 is shown as Heifer and any other stage as the lactation number
                        // stage - 1, so stage 3 gives "2". Lactation holds stage - 1 in both
                        // cases, so heifers get 0.
                        int stage = (int)dv[row]["CurrentBreedingStage"];
                        if (stage == 1)
                        {
                            r["BreedingStageText"] = "Heifer";
                        }
                        else
                        {
                            int lact = stage - 1;
                            r["BreedingStageText"] = lact.ToString();
                        }
                        r["Lactation"] = stage - 1;
                        string fb = dv[row]["FreezeBrand"].ToString().Trim();
                        r["FreezeBrand"] = fb;
                        r["NumInUtero"] = numInUtero;
                        r["LastNegPD"] = lastNegPD;
                        r["IsMilking"] = isMilking;
                        r["LastEventIsDoNotBreed"] = lastEventIsDoNotBreed;
                        r["LastEventIsFertilityTreatment"] = lastEventIsFertilityTreatment;
                        r["LastEventIsPostNatalCheck"] = lastEventIsPostNatalCheck;
                        r["LastEventIsDoNotBreedReason"] = lastEventIsDoNotBreedReason;
                        // Index 5 is Animal.SireStockID in the column list. A linked sire stock
                        // name takes precedence over the free-text SireName.
                        if (dv[row][5] != null && dv[row][5].ToString().Trim() != ""
                                && (long)dv[row][5] != 0)
                        {
                            SireStock sireStock = new SireStock();
                            DataRow drSire = sireStock.View((long)dv[row][5]);

                            r["SireNameText"] = drSire["Name"].ToString().Trim();
                        }
                        else
                        {
                            r["SireNameText"] = dv[row]["SireName"].ToString().Trim();
                        }
                        if (r["SireNameText"].ToString().Trim() == "" && dv[row]["SireNationalID"].ToString().Trim() != "")
                        {

                            // The sire national ID is quoted inside the RowFilter expression; if
                            // no bull tag matches, the raw sire national ID is shown.
                            DataView dv1 = new DataView(dt);
                            dv1.RowFilter = string.Format("SireNationalID = '{0}'",
                       dv[row]["SireNationalID"].ToString().Trim());
                            if (dv1.Count > 0)
                            {
                                r["SireNameText"] = dv1[0]["SireDisplay"];
                            }
                            else
                            {
                                // set the value from the sire Natio ID
                                r["SireNameText"] = dv[row]["SireNationalID"].ToString().Trim();
                            }


                        }


                        r["DateOfBirth"] = (DateTime)dv[row]["DateOfBirth"];
                        r["DateOfBirthText"] = ((DateTime)dv[row]["DateOfBirth"]).ToString("d", culture);
                        r["AgeDays"] = (ReferenceDate - ((DateTime)dv[row]["DateOfBirth"])).Days;

                        r["NationalID"] = dv[row]["NationalID"].ToString().Trim();

                        r["ShortTag"] = Animal.GetShortTag(dv[row]["NationalID"].ToString().Trim());
                        r["DamNationalID"] = dv[row]["DamNationalID"].ToString().Trim();
                        r["Name"] = dv[row]["Name"].ToString().Trim();
                        if (fb == "")
                        {
                            // Animals without a freeze brand show the short tag instead;
                            // FreezeBrandNo below is still computed from the empty brand.
                            r["FreezeBrand"] = r["ShortTag"];
                        }
                        if (lastNextFertilityTreatment != new DateTime(0))
                        {
                            r["NextDueFertilityDate"] = lastNextFertilityTreatment;

                            r["NextDueFertilityText"] = nextFertilityText;
                            // Negative when the next treatment is already past, as low as -2 given
                            // the lower bound used above.
                            r["DaysToNextFertilityDate"] = (lastNextFertilityTreatment - ReferenceDate).Days;
                        }
                        r["SexText"] = ((eAnimalSex)dv[row]["Sex"]).ToString();
                        // A composite breed string takes precedence over the breed code lookup.
                        if (dv[row]["CompositeBreedString"].ToString().Trim() != "")
                        {
                            r["BreedText"] = dv[row]["CompositeBreedString"].ToString().Trim();
                        }
                        else
                        {
                            r["BreedText"] = lmBreed.GetName(dv[row]["Breed"].ToString().Trim());
                        }
                        try
                        {
                            // The trimmed text is stored into a long column; a value that does not
                            // convert throws, and the catch then leaves ElectronicID empty.
                            r["ElectronicID"] = dv[row]["ElectronicID"].ToString().Trim();
                        }
                        catch { }

                        // One-line label of brand, national ID, lactation text and last birth
                        // date, for example "12:ID:LACT-2:CALVED-" followed by the date.
                        r["SummaryText"] = string.Format("{0}:{1}:LACT-{2}:CALVED-{3}",
                                fb, r["NationalID"], r["BreedingStageText"],
                                lastBirthDate.ToString("d", culture));
                        r["FreezeBrandNo"] = Animal.GetOrderFreezeBrandNo(fb);
                        // for reporting filters
                        r["Group"] = dv[row]["Group"];

                        r["UsedForBreeding"] = dv[row]["UsedForBreeding"];

                        r["BreedingState"] = (int)dv[row]["BreedingState"];
                        if (calvingCount > 0)
                        {
                            // Mean days between consecutive calvings, rounded down, set only when
                            // at least one interval exists.
                            r["CalvingIndex"] = (int)(serveCountIntervals / calvingCount);
                        }
                        if (recentCalvingInterval > 0)
                        {
                            r["RecentCalvingIndex"] = recentCalvingInterval;
                        }
                        r["BirthDoneText"] = birthState;
                        r["DaysInMilkText"] = dateBirthDone;
                        r["DaysHeiferReady"] = 0; // may be updated below
                        // DaysInMilk comes from the text kept above. With vwp 45 and mustBreedBy
                        // 70, 80 days in milk gives DaysAfterVWP 35 and DaysAfterMustBreedBy 10.
                        if (dateBirthDone != "")
                        {
                            int dim = int.Parse(dateBirthDone);
                            r["DaysInMilk"] = int.Parse(dateBirthDone);
                            if (vwp > 0 && dim > vwp)
                            {
                                r["DaysAfterVWP"] = dim - vwp;
                            }
                            if (mustBreedBy > 0 && dim > mustBreedBy)
                            {
                                r["DaysAfterMustBreedBy"] = dim - mustBreedBy;
                            }
                        }
                        else if (stage == 1
                                && heiferBreedingAge > 0
                                && (int)r["AgeDays"] > heiferBreedingAge)
                        {
                            // For heifers without birth data, an age of 500 days with
                            // heiferBreedingAge 450 gives DaysHeiferReady 50, and with
                            // heiferBreedingAgeMustBreedBy 30 it gives DaysAfterMustBreedBy 20.
                            r["DaysHeiferReady"] = (int)r["AgeDays"] - heiferBreedingAge;
                            if (heiferBreedingAgeMustBreedBy > 0
                                    && (int)(r["DaysHeiferReady"]) > heiferBreedingAgeMustBreedBy)
                            {
                                r["DaysAfterMustBreedBy"] = (int)(r["DaysHeiferReady"])
                                        - heiferBreedingAgeMustBreedBy;
                            }

                        }
                        r["HeatText"] = heat;
                        r["ServiceText"] = serviceText;
                        r["ScanText"] = scan;
                        r["LastFertilityTreatmentText"] = lastFertilityTreatmentText;
                        r["FertilityTreatmentText"] = fertilityTreatment;
                        r["LastFertilityDiagnosisText"] = lastFertilityDiagnosisText;
                        // Date-based columns stay DBNull while the matching date is still tick
                        // zero.
                        if (scanDue != new DateTime(0))
                        {
                            r["ScanDueDate"] = scanDue;
                            r["DaysToPD"] = (scanDue - ReferenceDate).Days;
                        }
                        if (lastHeatDate != new DateTime(0))
                        {
                            r["DaysSinceLastHeat"] = (ReferenceDate - lastHeatDate).Days;
                        }
                        // trigger to see whether the cow should be
                        // in abnormal calving report
                        if (gotPregCheck
                                && birthDone != new DateTime(0)
                                && lastServiceDate != new DateTime(0))
                        {
                            // days from birth to concecption, exclusive
                            r["CalfToConceptionPeriod"] = (lastServiceDate - birthDone).Days;
                        }
                        // Days since the latest done service; a service 21 days before
                        // ReferenceDate gives 21.
                        if (lastServiceDate != new DateTime(0))
                        {
                            r["DaysServed"] = (ReferenceDate - lastServiceDate).Days;
                        }
                        if (lastDryOffDate != new DateTime(0))
                        {
                            r["DaysDried"] = (ReferenceDate - lastDryOffDate).Days;
                        }
                        if (lastServiceDate != new DateTime(0))
                        {
                            r["LastServedDate"] = lastServiceDate;
                            r["LastServedDateText"] = lastServiceDate.ToString("d", culture);
                            r["LastServedTo"] = lastServedTo;
                        }
                        r["LastHeatCodeText"] = heatCode;
                        r["LastEventDate"] = lastEventDate;

                        r["LastBirthDate"] = lastBirthDate;
                        r["LastFertilityTreatment"] = lastFertilityTreatment;
                        if (lastFertilityTreatment != new DateTime(0))
                        {
                            r["DaysSinceLastFertility"] = (ReferenceDate - lastFertilityTreatment).Days;
                        }
                        r["DryOffText"] = dryOff;
                        r["BirthDueText"] = birthDueText;
                        r["ServedNo"] = serveCount;

                        if (birthDone != new DateTime(0))
                        {
                            r["BirthDone"] = birthDone;
                        }

                        if (birthDue != new DateTime(0))
                        {
                            r["DaysToCalf"] = (birthDue - ReferenceDate).Days;
                            r["BirthDue"] = birthDue;
                            if (serviceDate0 != new DateTime(0))
                            {
                                // Days from the start of the lactation (the birth date kept as
                                // serviceDate0) to the due birth; calving on day 0 with a birth
                                // due on day 372 gives 372.
                                r["PredictedCalvingIndex"] = (int)(birthDue - serviceDate0).Days;
                            }
                        }
                        if (dueDryDate != new DateTime(0))
                        {
                            r["DueDryDate"] = dueDryDate;
                            r["DaysToDry"] = (dueDryDate - ReferenceDate).Days;
                        }

                        if (lastEventDate != new DateTime(0))
                        {
                            r["LastEventDate"] = lastEventDate;
                        }
                        if (gotBirthData)
                        {
                            r["BirthDifficulty"] = birthDif;
                            r["BirthAfterDelivered"] = birthAfter;
                        }

                        // Service dates fill Service1 onward. ServiceInterval2 is the days between
                        // the first and second service, and DaysToFirstService the days from the
                        // recorded birth to the first service. TotalDays is fractional and is
                        // stored in int columns.
                        for (int i = 0; i < serveCount; ++i)
                        {
                            if (i < maxServices)
                            {
                                int j = i + 1;
                                r["Service" + j] = serviceDates[i].ToString("d", culture);

                                if (i > 0)
                                {
                                    r["ServiceInterval" + j] = (serviceDates[i] - serviceDates[i - 1]).TotalDays;
                                }
                                else
                                {
                                    if (birthDone != new DateTime(0))
                                    {
                                        r["DaysToFirstService"] = (serviceDates[i] - birthDone).TotalDays;
                                    }
                                }
                            }
                        }
                        dtRet.Rows.Add(r);
                        // reset some of the globals
                        birthState = "";
                        // Per-animal state is cleared before the next animal; serviceDates is not
                        // cleared, because serveCount limits what is read from it.
                        dateBirthDone = "";
                        lastBirthDate = new DateTime(0);
                        lastNextFertilityTreatment = new DateTime(0);
                        nextFertilityText = "";
                        lastFertilityTreatment = new DateTime(0);
                        lastEventDate = new DateTime(0);
                        lastHeatDate = new DateTime(0);
                        heatCode = "";

                        heat = "";
                        serviceText = "";
                        scan = "";
                        fertilityTreatment = "";
                        lastFertilityTreatmentText = "";
                        lastFertilityDiagnosisText = "";
                        scanDue = new DateTime(0);
                        dryOff = "";
                        birthDueText = "";
                        serveCount = 0;
                        lastNegPD = 0;
                        isMilking = 0;
                        birthDif = 0;
                        birthAfter = 0;
                        gotBirthData = false;
                        serveCountIntervals = 0;
                        calvingCount = 0;
                        recentCalvingInterval = 0;
                        numInUtero = 0;
                        birthDue = new DateTime(0);
                        serviceDate0 = new DateTime(0);
                        birthDone = new DateTime(0);
                        lastDryOffDate = new DateTime(0);
                        dueDryDate = new DateTime(0);
                        lastServiceDate = new DateTime(0);
                        lastServedTo = "";
                        gotPregCheck = false;
                        herdInCalf = false;
                        lastEventIsDoNotBreed = 0;
                        lastEventIsFertilityTreatment = 0;
                        lastEventIsPostNatalCheck = 0;
                        lastEventIsDoNotBreedReason = "";
                    }
                }
            }
            catch (Exception ex)
            {

                // Any failure stops the method, and the new exception names the animal and the
                // last lifecycle event read.
                throw new Exception("Failed on animal ID " + ID + " life ID " + lifeEventID, ex);
            }
            // add the animals without events
            AnimalManager.Herd herdAll = new AnimalManager.Herd(pHerdID);
            // Second pass over the whole herd list. Animals not yet in al and not marked Cull get
            // a row with identity, breed, stage and sire fields only, so the result also covers
            // animals without breeding records.
            DataTable dtHerd = herdAll.ListHerd().Tables[0];
            for (int i = 0; i < dtHerd.Rows.Count; ++i)
            {
                if (!al.Contains((long)dtHerd.Rows[i]["InternalAnimalID"]))
                {
                    // but check if its culled or delted first
                    if (dtHerd.Rows[i]["MarkedForCull"].ToString().Trim() == ""
                        || (int)dtHerd.Rows[i]["MarkedForCull"] != (int)eAnimalMarkForCullType.Cull)
                    {
                        // Added to al too, so an ID that appears twice in the herd list still gets
                        // one row.
                        al.Add((long)dtHerd.Rows[i]["InternalAnimalID"]);

                        DataRow r = dtRet.NewRow();
                        r["InternalAnimalID"] = (long)dtHerd.Rows[i]["InternalAnimalID"];
                        // Overwritten further down by the stage text.
                        r["BreedingStageText"] = "-1";
                        r["FreezeBrand"] = dtHerd.Rows[i]["FreezeBrand"];
                        r["Name"] = dtHerd.Rows[i]["Name"];

                        r["DaysHeiferReady"] = 0;

                        r["DateOfBirth"] = (DateTime)dtHerd.Rows[i]["DateOfBirth"];

                        r["DateOfBirthText"] = ((DateTime)dtHerd.Rows[i]["DateOfBirth"]).ToString("d", culture);
                        r["AgeDays"] = (ReferenceDate - ((DateTime)dtHerd.Rows[i]["DateOfBirth"])).Days;

                        r["NationalID"] = dtHerd.Rows[i]["NationalID"].ToString().Trim();

                        r["ShortTag"] = Animal.GetShortTag(dtHerd.Rows[i]["NationalID"].ToString().Trim());
                        r["DamNationalID"] = dtHerd.Rows[i]["DamNationalID"].ToString().Trim();
                        r["BreedText"] = dtHerd.Rows[i]["BreedText"].ToString().Trim();
                        r["FreezeBrandNo"] = Animal.GetOrderFreezeBrandNo(dtHerd.Rows[i]["FreezeBrand"].ToString().Trim());
                        r["SexText"] = ((eAnimalSex)dtHerd.Rows[i]["Sex"]).ToString();
                        r["LastEventIsDoNotBreed"] = 0;
                        r["LastEventIsFertilityTreatment"] = 0;
                        r["ServedNo"] = 0;
                        r["LastEventIsPostNatalCheck"] = 0;
                        try
                        {
                            r["ElectronicID"] = dtHerd.Rows[i]["ElectronicID"].ToString().Trim();
                        }
                        catch { }
                        // A shorter label than the event-based rows, since these rows have no
                        // calving data.
                        r["SummaryText"] = string.Format("{0}:{1}",
                                r["FreezeBrand"], r["NationalID"]);
                        // for reporting filters
                        r["Group"] = dtHerd.Rows[i]["Group"];

                        r["UsedForBreeding"] = dtHerd.Rows[i]["UsedForBreeding"];

                        r["BreedingState"] = (int)dtHerd.Rows[i]["BreedingState"];
                        int stage = (int)dtHerd.Rows[i]["CurrentBreedingStage"];
                        if (stage == 1)
                        {
                            r["BreedingStageText"] = "Heifer";
                        }
                        else
                        {
                            int lact = stage - 1;
                            r["BreedingStageText"] = lact.ToString();
                        }
                        r["Lactation"] = stage - 1;

                        if (dtHerd.Rows[i]["SireStockID"] != null && dtHerd.Rows[i]["SireStockID"].ToString().Trim() != ""
                                && (long)dtHerd.Rows[i]["SireStockID"] != 0)
                        {
                            SireStock sireStock = new SireStock();
                            DataRow rr = sireStock.View((long)dtHerd.Rows[i]["SireStockID"]);

                            r["SireNameText"] = rr["Name"].ToString().Trim();
                        }
                        else
                        {
                            r["SireNameText"] = dtHerd.Rows[i]["SireName"].ToString().Trim();
                        }
                        if (r["SireNameText"].ToString().Trim() == "" && dtHerd.Rows[i]["SireNationalID"].ToString().Trim() != "")
                        {

                            DataView dv2 = new DataView(dt);
                            dv2.RowFilter = string.Format("SireNationalID = '{0}'",
                          dtHerd.Rows[i]["SireNationalID"].ToString().Trim());
                            if (dv2.Count > 0)
                            {
                                r["SireNameText"] = dv2[0]["SireDisplay"];
                            }
                            else
                            {
                                // set the value from the sire Natio ID
                                r["SireNameText"] = dtHerd.Rows[i]["SireNationalID"].ToString().Trim();
                            }


                        }

                        dtRet.Rows.Add(r);

                    }
                }
            }
            // Rows are not sorted here; FreezeBrandNo is provided as a sort key.
            return dtRet;
        }

        /// <summary>
        /// Per-animal form of the summary. It starts from the herd's cow list and runs one load per
        /// animal for its breeding events, filling the text columns from the current stage only,
        /// while LastEventDate spans all stages.
        /// </summary>
        public DataTable ListHerdBreedingInfo(long pHerdID)
        {
            AnimalManager.Herd herd = new AnimalManager.Herd(pHerdID);
            string s;
            if (ReferenceDate == new DateTime(0))
            {
                ReferenceDate = System.DateTime.Now;
            }
            // The cow list is taken as of DateTime.Today, while day counts use ReferenceDate.
            DataTable dtRet = herd.ListCowsOnBcm(DateTime.Today);

            dtRet.Columns.Add("BreedingStageText", typeof(string));
            dtRet.Columns.Add("BreedStatusText", typeof(string));
            dtRet.Columns.Add("BirthDoneText", typeof(string));
            dtRet.Columns.Add("DaysInMilkText", typeof(string));
            dtRet.Columns.Add("HeatText", typeof(string));
            dtRet.Columns.Add("ServiceText", typeof(string));
            dtRet.Columns.Add("ScanText", typeof(string));
            dtRet.Columns.Add("ScanDueDate", typeof(DateTime));
            dtRet.Columns.Add("LastEventDate", typeof(DateTime));
            dtRet.Columns.Add("DryOffText", typeof(string));
            dtRet.Columns.Add("BirthDueText", typeof(string)); 
            dtRet.Columns.Add("ServedNo", typeof(int));
            dtRet.Columns.Add("BirthDone", typeof(DateTime));
            dtRet.Columns.Add("BirthDue", typeof(DateTime)); 
            dtRet.Columns.Add("BirthDifficulty", typeof(int));
            dtRet.Columns.Add("BirthAfterDelivered", typeof(int));

            for (int i = 0; i < dtRet.Rows.Count; i++)
            {
                DateTime lastEventDate = new DateTime(0);
                int serveCount = 0;

                long id = (long)dtRet.Rows[i]["InternalAnimalID"];
                int stage = (int)dtRet.Rows[i]["CurrentBreedingStage"];
                // The table must already carry a Lactation column; stage 1 gives 0.
                dtRet.Rows[i]["Lactation"] = stage - 1;

                eAnimalBreedingState status;
                if (stage == 1)
                {
                    dtRet.Rows[i]["BreedingStageText"] = "Heifer";
                }
                else
                {
                    int lact = stage - 1;
                    dtRet.Rows[i]["BreedingStageText"] = lact.ToString();
                }
                status = (eAnimalBreedingState)dtRet.Rows[i]["BreedingState"];
                dtRet.Rows[i]["BreedStatusText"] = status.ToString();

                // now eat the events
                DataAccess da = new DataAccess();
                // One query per animal, so the cost grows with the size of the herd.
                da.LoadJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", id, "BreedingEvent", "LifeCycleRecord", "");

                DataView dv1 = new DataView(da.ds.Tables[0]);
                // the last event date covers the events of all breeding stages
                for (int k = 0; k < dv1.Count; ++k)
                {
                    // First pass over the events of all stages, to find the latest done date.
                    if ((eEventState)dv1[k]["State"] == eEventState.Done)
                    {
                        DateTime doneDate = (DateTime)dv1[k]["DoneDate"];
                        if (lastEventDate < doneDate)
                        {
                            lastEventDate = doneDate;
                        }
                    }
                }
                // Then the view is narrowed to the current stage and ordered by due date for the
                // text columns.
                s = string.Format("BreedingStage = '{0}'", stage);
                dv1.RowFilter = s;
                dv1.Sort = "DueDate";

                for (int j = 0; j < dv1.Count; ++j)
                {
                    string description;
                    eEventState state = (eEventState)dv1[j]["State"];
                    if (state == eEventState.Due)
                    {
                        DateTime dueDate = (DateTime)dv1[j]["DueDate"];
                        // A fixed "dd/M/yy" format whatever the culture: the 5th of March prints
                        // "05/3/" followed by the two-digit year.
                        description = "Due-" + dueDate.ToString("dd/M/yy");
                    }
                    else
                    {
                        DateTime doneDate = (DateTime)dv1[j]["DoneDate"];
                        description = doneDate.ToString("dd/M/yy");
                        if (lastEventDate < doneDate)
                        {
                            lastEventDate = doneDate;
                        }
                    }

                    eBreedingEventType eventType;
                    eventType = (eBreedingEventType)dv1[j]["EventType"];
                    switch (eventType)
                    {
                        case eBreedingEventType.EarlyHeat:
                            // New columns start as DBNull, which concatenates as an empty string,
                            // so the first append gives just the description.
                            dtRet.Rows[i]["HeatText"] = dtRet.Rows[i]["HeatText"] + description + "(in VWP)<br>";
                            break;

                        case eBreedingEventType.Heat:
                            dtRet.Rows[i]["HeatText"] = dtRet.Rows[i]["HeatText"] + " " + description + "<br>";
                            break;

                        case eBreedingEventType.Scan:
                            if (state == eEventState.Done)
                            {
                                if ((int)dv1[j]["PregnancyResult"] == 1)
                                {
                                    description = description + "(Preg)";
                                }
                                else
                                {
                                    description = description + "(Not Preg)";
                                }
                            }
                            else
                            {
                                // The last due scan in due-date order sets ScanDueDate.
                                dtRet.Rows[i]["ScanDueDate"] = (DateTime)dv1[j]["DueDate"];
                            }
                            dtRet.Rows[i]["ScanText"] = dtRet.Rows[i]["ScanText"] + description + "<br>";
                            break;

                        case eBreedingEventType.AIService:
                            string stockName = "";
                            // Same choice between the sire stock name and NameOfService as in
                            // formatForDisplay.
                            if (dv1[j]["SireStockID"] != null && dv1[j]["SireStockID"].ToString().Trim() != ""
                                    && (long)dv1[j]["SireStockID"] != 0)
                            {
                                SireStock sireStock = new SireStock();

                                stockName = sireStock.View((long)dv1[j]["SireStockID"])["Name"].ToString().Trim();
                            }
                            else
                            {
                                stockName = dv1[j]["NameOfService"].ToString().Trim();
                            }
                            dtRet.Rows[i]["ServiceText"] = dtRet.Rows[i]["ServiceText"] + description + "(AI)" + stockName
                                            + "<br>";
                            if (state != eEventState.Done)
                                break;
                            ++serveCount;
                            break;

                        case eBreedingEventType.BullService:
                            // The tag is cut to its last six characters; unlike
                            // FastListHerdBreedingInfo, sheep herds still show "(Bull)".
                            string tagRead = dv1[j]["EarTagBullPresent"].ToString().Trim();
                            string shortTag = "";
                            if (tagRead.Length <= 6)
                            {
                                shortTag = tagRead;
                            }
                            else
                            {
                                shortTag = tagRead.Substring(tagRead.Length - 6, 6);
                            }
                            dtRet.Rows[i]["ServiceText"] = dtRet.Rows[i]["ServiceText"] + description + "(Bull)" + dv1[j]["NameBullPresent"].ToString().Trim()
                                                + shortTag + "<br>";
                            if (state != eEventState.Done)
                                break;
                            ++serveCount;
                            break;

                        case eBreedingEventType.DryOff:
                            // Dry-off rows are appended here, whereas FastListHerdBreedingInfo
                            // keeps only the last one.
                            dtRet.Rows[i]["DryOffText"] = dtRet.Rows[i]["DryOffText"] + description + "<br>";
                            break;

                        case eBreedingEventType.Birth:
                            if (state == eEventState.Due)
                            {
                                DateTime birthDue = (DateTime)dv1[j]["DueDate"];
                                // ToShortDateString follows the thread culture, unlike the fixed
                                // format used in the descriptions.
                                dtRet.Rows[i]["BirthDueText"] = birthDue.ToShortDateString(); 
                                dtRet.Rows[i]["BirthDue"] = birthDue;
                            }
                            else
                            {
                                DateTime dt1 = (DateTime)dv1[j]["DoneDate"];
                                // Each done birth overwrites the days-in-milk and birth detail
                                // columns, so the last one in due-date order remains.
                                dtRet.Rows[i]["DaysInMilkText"] = (ReferenceDate - dt1).Days.ToString();
                                dtRet.Rows[i]["BirthDifficulty"] = (int)dv1[j]["BirthDifficulty"];
                                dtRet.Rows[i]["BirthAfterDelivered"] = (int)dv1[j]["AfterBirthDelivered"];
                                dtRet.Rows[i]["BirthDone"] = dt1;
                                dtRet.Rows[i]["BirthDoneText"] = dtRet.Rows[i]["BirthDoneText"] + description + "<br>";
                            }
                            break;

                        default:
                            break;
                    }

                }
                // Stored even when there is no event, in which case it is tick zero rather than
                // DBNull.
                dtRet.Rows[i]["LastEventDate"] = lastEventDate;
                dtRet.Rows[i]["ServedNo"] = serveCount;
            }
            return dtRet;
        }

        /// <summary>
        /// Done events whose done date lies between pStartDate and pEndDate, for live,
        /// non-superseded animals used for breeding, returned without display columns.
        /// </summary>
        public DataTable ListHerdBreedingEvents(long pHerdID, DateTime pStartDate, DateTime pEndDate)
        {
            // Both bounds are inclusive and are formatted with SystemConstants.CULTURE.
            string s = string.Format("and DoneDate >= '{0}' and DoneDate <= '{1}' "
                                    + "and LifeCycleRecord.State = '{2}' AND Animal.Superceded = '0' AND " 
                                    + "Animal.UsedForBreeding = '1' "
                    + "AND Animal.State = '{3}'",
                    pStartDate.ToString(SystemConstants.CULTURE), 
                    pEndDate.ToString(SystemConstants.CULTURE),
                    (int)eEventState.Done, (int)eAnimalState.Live);


            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, "NationalID", "FreezeBrand");

            DataTable dt = da.ds.Tables[0];
            return dt;
        }

        // overloaded version without checks for open cow status, useful to  include animals
        // that are no longer in the herd
        public DataTable ListAllHerdBreedingEvents(long pHerdID, DateTime pStartDate, DateTime pEndDate)
        {
            // Same done-date window as ListHerdBreedingEvents, without the UsedForBreeding
            // condition and with CurrentBreedingStage in the result; Animal.State must still equal
            // Live.
            string s = string.Format("and DoneDate >= '{0}' and DoneDate <= '{1}' "
                                    + "and LifeCycleRecord.State = '{2}' AND Animal.Superceded = '0' AND "
                    + "Animal.State = '{3}'",
                    pStartDate.ToString(SystemConstants.CULTURE),
                    pEndDate.ToString(SystemConstants.CULTURE),
                    (int)eEventState.Done, (int)eAnimalState.Live);


            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, "NationalID", "FreezeBrand", "CurrentBreedingStage");

            DataTable dt = da.ds.Tables[0];
            return dt;
        }

        // legacy version still in use
        public DataTable ListAllHerdBreedingEventsIncMoves(long pHerdID, DateTime pStartDate, DateTime pEndDate)
        {
            // Done events in the window for live animals, plus non-live ones whose DateOfMovement
            // is on or after pStartDate, so animals that left during or after the window keep
            // their events.
            string s = string.Format("and DoneDate >= '{0}' and DoneDate <= '{1}' "
                                      + "and LifeCycleRecord.State = '{2}' AND Animal.Superceded = '0' AND "
                      + "(Animal.State = {3} OR (Animal.State != {3} and DateOfMovement >= '{0}'))",
                      pStartDate.ToString(SystemConstants.CULTURE),
                      pEndDate.ToString(SystemConstants.CULTURE),
                      (int)eEventState.Done, (int)eAnimalState.Live);


            DataAccess da = new DataAccess();

            // DateOfMovement and JoinDate are returned alongside the events.
            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, 
                "NationalID", "FreezeBrand", "DateOfMovement", "CurrentBreedingStage", "JoinDate");

            DataTable dt = da.ds.Tables[0];
            return dt;
        }
        /// <summary>
        /// Selects by due date and not by state, so both due and done events whose due date lies in
        /// the window are returned for live animals.
        /// </summary>
        public DataTable ListDueDoneHerdBreedingEvents(long pHerdID,
                DateTime pStartDate, DateTime pEndDate, string pFilterString)
        {
            string s = string.Format("and DueDate >= '{0}' and DueDate <= '{1}' AND Animal.Superceded = '0'  AND Animal.State = '{2}'"
                    , pStartDate.ToString(SystemConstants.CULTURE),
                    pEndDate.ToString(SystemConstants.CULTURE), (int)eAnimalState.Live);
            // pFilterString is appended as is, straight after the closing quote, so it needs its
            // own leading space and connector, such as " AND ...".
            s += pFilterString;

            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, 
                "NationalID", "FreezeBrand", "DateOfBirth", "Name", "ElectronicID",   
                "CurrentBreedingStage", "[Group]", "CreationDate");

            DataTable dt = da.ds.Tables[0];
            return dt;
        }

        // leagcy version about to be retired
        public DataTable ListDueDoneHerdBreedingEventsOut(long pHerdID,
                DateTime pStartDate, DateTime pEndDate, string pFilterString)
        {
            // Same as ListDueDoneHerdBreedingEvents but for animals whose state is not Live, and
            // without the Group column.
            string s = string.Format("and DueDate >= '{0}' and DueDate <= '{1}' AND Animal.Superceded = '0'  AND Animal.State <> '{2}'"
                    , pStartDate.ToString(SystemConstants.CULTURE),
                    pEndDate.ToString(SystemConstants.CULTURE), (int)eAnimalState.Live);
            s += pFilterString;

            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, "NationalID", "FreezeBrand", 
                "DateOfBirth", "Name", "ElectronicID", "CurrentBreedingStage", "CreationDate");

            DataTable dt = da.ds.Tables[0];
            return dt;
        }

        // overloaded version without checks for open cow status, useful to  include animals
        // that are no longer in the herd
        public DataTable ListAllDueDoneHerdBreedingEvents(long pHerdID,
                DateTime pStartDate, DateTime pEndDate, string pFilterString)
        {
            // No animal state condition at all; this fragment ends with a space, but pFilterString
            // still needs its own connector.
            string s = string.Format("and DueDate >= '{0}' and DueDate <= '{1}' AND Animal.Superceded = '0' "
                    , pStartDate.ToString(SystemConstants.CULTURE),
                    pEndDate.ToString(SystemConstants.CULTURE));
            s += pFilterString;

            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, 
                "NationalID", "FreezeBrand", "DateOfBirth", "Name", "ElectronicID", 
                "CurrentBreedingStage");

            DataTable dt = da.ds.Tables[0];
            return dt;
        }

        public DataTable ListDoneHerdBreedingEvents(long pHerdID,
                DateTime pStartDate, DateTime pEndDate, string pFilterString)
        {
            // Done-date window for live animals, with the caller's extra filter appended as is.
            string s = string.Format("and DoneDate >= '{0}' and DoneDate <= '{1}' AND Animal.Superceded = '0'  AND Animal.State = '{2}'"
                    , pStartDate.ToString(SystemConstants.CULTURE),
                    pEndDate.ToString(SystemConstants.CULTURE), (int)eAnimalState.Live);
            s += pFilterString;

            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, "NationalID", "FreezeBrand",
                "DateOfBirth", "Name", "ElectronicID", "CurrentBreedingStage", "[Group]");

            DataTable dt = da.ds.Tables[0];
            return dt;
        }

        public DataTable ListAllDoneHerdBreedingEvents(long pHerdID,
                DateTime pStartDate, DateTime pEndDate, string pFilterString)
        {
            // Done-date window with no animal state condition.
            string s = string.Format("and DoneDate >= '{0}' and DoneDate <= '{1}' AND Animal.Superceded = '0'"
                    , pStartDate.ToString(SystemConstants.CULTURE),
                    pEndDate.ToString(SystemConstants.CULTURE));
            s += pFilterString;

            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, "NationalID", 
                "FreezeBrand", "DateOfBirth", "Name", "ElectronicID", "CurrentBreedingStage");

            DataTable dt = da.ds.Tables[0];
            return dt;
        }

        // replacement for ListCowsSentToPasture, as it does not check for correct animal state,
        // and is inaccurate
        public int CountHerdBreedingEvents(long pHerdID)
        {
            // Counts done event rows, not animals, across all animal states; superseded animals
            // are excluded.
            string s = string.Format("AND Animal.Superceded = '0' and LifecycleRecord.State = {0}",
                                   (int)eEventState.Done);

            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, "NationalID", "FreezeBrand");

            return da.ds.Tables[0].Rows.Count;
        }

        public int CountHerdBreedingEventsSince(long pHerdID, DateTime pSinceDate)
        {
            // Same count, limited to events done on or after pSinceDate.
            string s = string.Format("AND Animal.Superceded = '0' and LifeCycleRecord.DoneDate >= '{0}' and LifecycleRecord.State = {1}",
                                 pSinceDate.ToString(SystemConstants.CULTURE),
                                   (int)eEventState.Done);

            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, "NationalID", "FreezeBrand");

            return da.ds.Tables[0].Rows.Count;
        }

        /// <summary>
        /// Due events whose due date falls in pDate's calendar month, for live breeding animals,
        /// with display columns.
        /// </summary>
        public DataTable ListMonthsBreedingEvents(long pHerdID, DateTime pDate)
        {
            // Steps back to the 1st: a pDate on the 17th goes back 16 days.
            DateTime sDate = pDate.AddDays(-(pDate.Day - 1));
            // Steps forward to the month's last day: the 17th of a 30-day month moves 13 days, to
            // the 30th. Both bounds keep pDate's time of day.
            DateTime eDate = pDate.AddDays(DateTime.DaysInMonth(pDate.Year, pDate.Month) - (int)pDate.Day);

            string s = string.Format("and DueDate >= '{0}' and DueDate <= '{1}' "
                                    + "and LifeCycleRecord.State = '{2}' AND Animal.Superceded = '0' AND Animal.State = '{3}' and Animal.UsedForBreeding = '1'",
            sDate.ToString(SystemConstants.CULTURE),
             eDate.ToString(SystemConstants.CULTURE),
            (int)eEventState.Due, (int)eAnimalState.Live);

            DataAccess da = new DataAccess();

            da.LoadDoubleJoinDatabaseTable(
                "InternalAnimalID", "LifecycleEventID", "InternalHerdID",
                pHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", s, "NationalID", "FreezeBrand");

            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return da.ds.Tables[0];
        }

        /// <summary>
        /// All breeding events of one animal across every stage, in the order the loader returns
        /// them, with display columns added by formatForDisplay.
        /// </summary>
        public DataSet ListBreedingHistory(long pAnimalID)
        {
            DataAccess da = new DataAccess();

            da.LoadJoinDatabaseTable(
                "LifecycleEventID", "InternalAnimalID",
                pAnimalID, "BreedingEvent", "LifeCycleRecord", "");

            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);

            return da.ds;
        }

    }
}
