/*
 * Produces a per-herd fertility XML file for one breeding year from the herd's completed breeding
 * events. BuildEventGrid queries births, scans and AI or bull services for the herd and adds
 * display and sire columns. It then drops services before the service window and births after the
 * calving window. BuildRegFile sorts that view by freeze brand and date and walks it as one run of
 * rows per animal, keeping the last calving, the qualifying services and the latest scan in local
 * variables. Those variables are cleared at each birth and at each change of animal, and each
 * qualifying animal becomes one DairyData element in C:\Xml\<herd>\<year-1>_<year>.xml.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace ExternalInterfaceManager
{

    /// <summary>
    /// This class is responsible for providing the functionality to produce the Fertility output file for DARD. 
    /// </summary>
    public class DardFertility
    {
        // File Dates

        // Format
        private const string DATE_FORMAT = "yyyy-MM-dd";
        
        // Variable Start/End Dates
        private const string SERV_START_DATE = "15/10/";
        /// <summary>
        /// These are day/month prefixes with the year appended before parsing, so for pEndYear 2024
        /// services run from 15/10/2023 to 31/10/2024.
        /// </summary>
        private const string SERV_END_DATE = "31/10/";
        
        // Fixed dates
        private const string CALF_START_DATE = "01/01/";
        /// <summary>
        /// Calvings from 01/01 of the previous year to 31/07 of the end year are kept, and a
        /// calving before 01/07 of the previous year marks an animal that is only written if it has
        /// a qualifying service.
        /// </summary>
        private const string CARRY_OVER_DATE = "01/07/";

        private const string CALF_END_DATE = "31/07/";

        /// <summary>
        /// This is the minimum number of Service blocks written per animal; empty blocks fill the
        /// gap, while an animal with more services keeps all of them.
        /// </summary>
        private const int SERVICE_PAD_NUMER = 5;

        public DardFertility()
		{
		}

        /// <summary>
        /// Build the grid based on the end year passed.  Returns the resulting dataview grid.
        /// </summary>
        /// <param name="pEndYear"></param>
        /// <param name="pHerdID"></param>
        /// <returns></returns>
        public System.Data.DataView BuildEventGrid(int pEndYear, long pHerdID)
        {
            // List of breeding events
            LifecycleManager.BreedingEventList ev = new LifecycleManager.BreedingEventList();

            DateTime endDateStart;
            DateTime endDateFinish;

            // With pEndYear 2024, serviceDateStart is 15/10/2023 and serviceDateFinish is
            // 31/10/2024.
            DateTime serviceDateStart = DateTime.Parse(SERV_START_DATE + (pEndYear - 1).ToString());
            DateTime serviceDateFinish = DateTime.Parse(SERV_END_DATE + pEndYear.ToString());

            // The calving window for the same year is 01/01/2023 to 31/07/2024. The query spans
            // endDateStart to serviceDateFinish, the widest range, and the narrower limits are
            // applied per row in the loop below.
            endDateStart = DateTime.Parse(CALF_START_DATE + (pEndYear - 1).ToString());
            endDateFinish = DateTime.Parse(CALF_END_DATE + pEndYear.ToString());

            // Sql where that we need to add to the list of breeding events we want. Only care about Used for Breeding animals and services completed within the correct period.
            string sqlWhere = string.Format("Animal.UsedForBreeding = '1' AND LifeCycleRecord.State = '{0}' AND (BreedingEvent.EventType = '{1}' OR BreedingEvent.EventType = '{2}' " +
                                            "OR BreedingEvent.EventType = '{3}' OR BreedingEvent.EventType = '{4}')", (int)LifecycleManager.eEventState.Done, (int)LifecycleManager.eBreedingEventType.Birth, 
                                                (int)LifecycleManager.eBreedingEventType.Scan, (int)LifecycleManager.eBreedingEventType.AIService, (int)LifecycleManager.eBreedingEventType.BullService);
            
            // A leading AND is prefixed so the text can follow an existing condition.
            sqlWhere = " AND " + sqlWhere;

            System.Data.DataTable et = ev.ListAllDueDoneHerdBreedingEvents(pHerdID, endDateStart, serviceDateFinish, sqlWhere);
            
            // These columns are filled per row below, and BuildRegFile reads SireName, SireHBN and
            // SireBreed when writing services.
            et.Columns.Add("TypeText", typeof(string));
            et.Columns.Add("DateText", typeof(string));
            et.Columns.Add("SireName", typeof(string));
            et.Columns.Add("SireHBN", typeof(string));
            et.Columns.Add("SireBreed", typeof(string));

            // Breed codes from sire stock records are turned into names through this list.
            IDManagement.ListManager lm = new IDManagement.ListManager("TORROVELBreedCodes");
            
            // Ammend SireID for those dealing with the old system.. Occurs if no link between servce and semen used.
            for (int i = 0; i < et.Rows.Count; i++)
            {
                // The numeric EventType is shown by its enum name, e.g. AIService.
                et.Rows[i]["TypeText"] = ((LifecycleManager.eBreedingEventType)et.Rows[i]["EventType"]).ToString();
                                       
                // Only Done rows get a date, sire details and the window checks.
                if ((LifecycleManager.eEventState)et.Rows[i]["State"] == LifecycleManager.eEventState.Done)
                {
                    et.Rows[i]["DateText"] = ((DateTime)et.Rows[i]["DoneDate"]).ToShortDateString();

                    if ((LifecycleManager.eBreedingEventType)et.Rows[i]["EventType"] == LifecycleManager.eBreedingEventType.AIService ||
                        (LifecycleManager.eBreedingEventType)et.Rows[i]["EventType"] == LifecycleManager.eBreedingEventType.BullService)
                    {
                        // A service done before serviceDateStart falls outside the window. Delete
                        // marks the row so the DataView built at the end leaves it out, and
                        // continue skips the rest of the work for it.
                        if ((DateTime)et.Rows[i]["DoneDate"] < serviceDateStart)
                        {
                            et.Rows[i].Delete();
                            continue;
                        }
                        else
                        {
                            string SireName = "";
                            // A real sire stock link needs a SireStockID that is non-null,
                            // non-blank and non-zero; DBNull gives blank text and so takes the
                            // fallback.
                            if (et.Rows[i]["SireStockID"] != null && et.Rows[i]["SireStockID"].ToString().Trim() != "" && (long)et.Rows[i]["SireStockID"] != 0)
                            {
                                EnterpriseManager.SireStock ss = new EnterpriseManager.SireStock();

                                // Name, herd book number and breed come from the linked sire stock
                                // record.
                                System.Data.DataRow r = ss.View((long)et.Rows[i]["SireStockID"]);

                                SireName = r["Name"].ToString().Trim();
                                et.Rows[i]["SireHBN"] = r["HerdBookNumber"].ToString().Trim();
                                et.Rows[i]["SireBreed"] = lm.GetName(r["Breed"].ToString().Trim());
                            }
                            else
                            {
                                // Without a link the name is the ear tag, the name of the bull
                                // present and the service name joined by spaces, and HBN and breed
                                // stay empty.
                                SireName = et.Rows[i]["EarTagBullPresent"].ToString().Trim() + ' ' + et.Rows[i]["NameBullPresent"].ToString().Trim() + " " + et.Rows[i]["NameOfService"].ToString().Trim();
                            }

                            et.Rows[i]["SireName"] = SireName;
                        }
                    }

                    if ((LifecycleManager.eBreedingEventType)et.Rows[i]["EventType"] == LifecycleManager.eBreedingEventType.Birth)
                    {
                        // Births after endDateFinish fall outside the calving window and are
                        // dropped the same way.
                        if ((DateTime)et.Rows[i]["DoneDate"] > endDateFinish)
                        {
                            et.Rows[i].Delete();
                            continue;
                        }
                    }
                }


            }

            // The default view shows current rows only, so rows deleted above are not seen by
            // callers.
            return new System.Data.DataView(et);
        }

        /// <summary>
        /// Main method to call to build the output file, passing in our year end date and the herd no relating to the animals to be processed.
        /// </summary>
        /// <param name="pEndYear"></param>
        /// <param name="pHerdID"></param>
        /// <returns></returns>
        public string BuildRegFile(int pEndYear, long pHerdID)
        {
            // File Name
            string fileName = (pEndYear - 1) + "_" + pEndYear + ".xml";

            // Get the grid of breeding event information.
            System.Data.DataView et = BuildEventGrid(pEndYear, pHerdID);

            // Loop through the grid, sorting accordingly
            et.Sort = "FreezeBrand, DoneDate";
            
            // Create any directories required for file output.
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo("C:\\Xml");
            // Output goes to a folder per herd, so with herd 42 the file is
            // C:\Xml\42\2023_2024.xml.
            di.CreateSubdirectory(pHerdID.ToString());

            System.IO.FileInfo fi = new System.IO.FileInfo("C:\\Xml\\" + pHerdID + "\\" + fileName);

            // CreateText replaces any file of the same name, so rerunning a year rewrites it.
            System.IO.StreamWriter w = fi.CreateText();
                w.WriteLine("<?xml version=\"1.0\" standalone=\"yes\" ?>");
                w.WriteLine("<DairyDataset>");
            
                // Local Variables    
                string serviceXML = "";
                // This is per-animal state: services kept since the last calving, the latest
                // calving text, the latest scan result and the lactation stage, plus flags
                // deciding whether the animal is written.
                int serviceCount = 0;
            
                string lastCalvingDate = "";

                int pregnancyResult = 0;

                int lastLactationNo = 0;

                long lastInternalAnimalID = 0;

                // DateTime(0) is the earliest date, so any real service or scan date is later.
                DateTime lastServiceDate = new DateTime(0);
                DateTime lastScanDate = new DateTime(0);

                // newAnimal means the last calving fell before carryOverDate, and writeAnimal
                // means at least one service qualified after it.
                bool newAnimal = false;

                bool writeAnimal = false;
                
                // This is 01/07 of the previous year, e.g. 01/07/2023 for pEndYear 2024.
                DateTime carryOverDate = DateTime.Parse(CARRY_OVER_DATE + (pEndYear - 1));

                // Rows come sorted by FreezeBrand then DoneDate, so each animal's events are
                // expected to be adjacent and in date order, and the state below belongs to the
                // animal whose run is being read.
                for(int i = 0; i < et.Count;i++)
                {
                    lastInternalAnimalID = (long)et[i]["InternalAnimalID"];
                
                    LifecycleManager.eBreedingEventType eventType = (LifecycleManager.eBreedingEventType)et[i]["EventType"];
                
                    if (eventType == LifecycleManager.eBreedingEventType.AIService || eventType == LifecycleManager.eBreedingEventType.BullService)
                    {
                        DateTime serviceDate = (DateTime)et[i]["DoneDate"];
                        
                        if (lastCalvingDate != "")
                            {
                                // A service counts only if it is at least 14 days after the last
                                // calving. After a 2024-03-01 calving, 2024-03-14 is skipped and
                                // 2024-03-15 is kept, and services before any calving in the run
                                // are ignored.
                                if (DateTime.Parse(lastCalvingDate).AddDays(14) <= serviceDate)
                                {
                                    writeAnimal = true;

                                    serviceCount++;
                                    
                                    // Elements are numbered Service1, Service2 and so on in date
                                    // order.
                                    serviceXML += "<Service" + serviceCount + ">\n";    
                                    serviceXML += "<Date>" + serviceDate.ToString(DATE_FORMAT) + "</Date>\n";
                                    serviceXML += "<PedName>" + et[i]["SireName"].ToString().Trim() + "</PedName>\n";
                                    serviceXML += "<PedNo>" + et[i]["SireHBN"].ToString().Trim() + "</PedNo>\n";
                                    serviceXML += "<BreedCode>" + et[i]["SireBreed"].ToString().Trim() + "</BreedCode>\n";
                                    serviceXML += "</Service" + serviceCount + ">\n";

                                    // This tracks the latest counted service for the pregnancy
                                    // check at output.
                                    if ((DateTime)et[i]["DoneDate"] > lastServiceDate)                        
                                        lastServiceDate = (DateTime)et[i]["DoneDate"];
                                }
                            }
                    }
                    
                    if (eventType == LifecycleManager.eBreedingEventType.Scan)
                    {
                        // Only the most recent scan's PregnancyResult is kept.
                        if ((DateTime)et[i]["DoneDate"] > lastScanDate)
                        {
                            pregnancyResult = (int)et[i]["PregnancyResult"];
                            lastScanDate = (DateTime)et[i]["DoneDate"];
                        }
                    }

                    if (eventType == LifecycleManager.eBreedingEventType.Birth)
                    {
                        // A birth starts a new cycle: services and scans before it are discarded,
                        // so only data after the animal's last calving reaches the file.
                        writeAnimal = false;
                        serviceCount = 0;
                        serviceXML = "";
                        pregnancyResult = 0;

                        lastServiceDate = new DateTime(0);   
                        lastScanDate = new DateTime(0);                     

                        // This is the BreedingStage of the birth, written later less one as
                        // LactationNo.
                        lastLactationNo = (int)et[i]["BreedingStage"];

                        lastCalvingDate = ((DateTime)et[i]["DoneDate"]).ToString(DATE_FORMAT);

                        // A calving before carryOverDate marks the animal as needing a qualifying
                        // service to be written.
                        if ((DateTime)et[i]["DoneDate"] < carryOverDate)
                            newAnimal = true;
                        else
                            newAnimal = false;
                    }

                    // The animal's run ends on the last row or when the next row belongs to
                    // another animal; i+1 is only read when i is not the last index.
                    if (i + 1 == et.Count || lastInternalAnimalID != (long)et[i+1]["InternalAnimalID"])
                    {
                        // An animal is written if its last calving is on or after carryOverDate or
                        // if it has a qualifying service, and a calving is needed in both cases.
                        if (!newAnimal || writeAnimal == true)
                        {
                            if (lastCalvingDate != "")
                            {
                                string cowID = et[i]["FreezeBrand"].ToString().Trim();
                                string uk9 = et[i]["NationalID"].ToString().Trim();
                                // This removes the UK 9 text from the national ID and trims what
                                // is left.
                                uk9 = uk9.Replace("UK 9", "").Trim();
                        
                                w.WriteLine("<DairyData>");
                                w.WriteLine("<CowID>" + cowID + "</CowID>");
                                w.WriteLine("<UK9>" + uk9 + "</UK9>");
                                w.WriteLine("<Calving>" + lastCalvingDate + "</Calving>");
                        
                                // Pad if necessary
                                while (serviceCount < SERVICE_PAD_NUMER)
                                {
                                    // With 2 services, Service3 to Service5 are added empty; with
                                    // 5 or more, nothing is added.
                                    serviceCount++;
                                    serviceXML += "<Service" + serviceCount + ">\n";
                                    serviceXML += "<Date />\n";
                                    serviceXML += "<PedName />\n";
                                    serviceXML += "<PedNo />\n";
                                    serviceXML += "<BreedCode />\n";
                                    serviceXML += "</Service" + serviceCount + ">\n";
                                } 
                        
                                if (serviceXML != "")
                                    w.WriteLine(serviceXML);

                                // reset the pregnancy result to non pregnant if the last service event is after 
                                // the last scan.
                                if (lastServiceDate > lastScanDate)
                                    pregnancyResult = 0;

                                // With no scan, lastScanDate stays at DateTime(0), so any counted
                                // service sets 0; with no services and no scan the result is
                                // already 0.
                                w.WriteLine("<Pregnant>" + pregnancyResult + "</Pregnant>");
                        
                                // For example, BreedingStage 3 on the last birth is written as 2.
                                w.WriteLine("<LactationNo>" + (lastLactationNo - 1) + "</LactationNo>");
                        
                                w.WriteLine("</DairyData>");
                            }
                        }
                        
                        // Clearing all state here stops one animal's calving, services or scan
                        // from carrying into the next animal's run.
                        serviceCount = 0;
                        serviceXML = "";
                        lastCalvingDate = "";
                        pregnancyResult = 0;
                        lastLactationNo = 0;
        
                        lastServiceDate = new DateTime(0);
                        lastScanDate = new DateTime(0);
                        writeAnimal = false;
                        newAnimal = false;
                    }
                }
            
                w.WriteLine("</DairyDataset>");
            
            // Closing flushes the writer, and the returned value is the file name without its
            // folder.
            w.Close();
            
            return fi.Name;
        }
    }
}
