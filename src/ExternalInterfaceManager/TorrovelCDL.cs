/*
 * Reads a comma-separated file named cdl.dat from a given directory, where the trimmed first field
 * of each line is a record-type code, and turns herd, animal, sire and event records into
 * DataTables or breeding and treatment objects. The constructor first reads the herd record to
 * check the herd number and to set herdLinkageID. It then builds liveAnimalList, which keeps only
 * animals whose linkage column equals that ID, so the order of these two calls matters.
 * LoadBreedingInfo maps each event's cow identifier through liveAnimalList to an internal animal
 * ID, collects events of the requested kind and writes them in one database transaction. Every
 * method that reads the file opens it again and scans it from the start.
 */
using System;
using System.Web;

namespace ExternalInterfaceManager
{
    /// <summary>
    /// Summary description for TorrovelCDL
    /// </summary>
    public class TorrovelCDL
    {
        private int infoSource;
        private string fileName;
        /// <summary>
        /// Passed to AnimalManager.Animal.GetCheckInternalIDFromFbEverInHerd when a file cow is
        /// resolved to an internal animal ID.
        /// </summary>
        private long internalHerdID;
        /// <summary>
        /// Set only by verifyTorrovelHerdNumber from column 17 of the herd record. If the file has
        /// no herd record it stays null, and no animal record can match it in
        /// BuildEarTagFreezeBrandList.
        /// </summary>
        private string herdLinkageID;

        /// <summary>
        /// Record-type codes, compared with the trimmed first field of each split line.
        /// </summary>
        private const string TORROVEL_CDL_Herd = "091006";
        private const string TORROVEL_CDL_Animal = "990002";
        private const string TORROVEL_CDL_Sire_Identity = "091010";
        private const string TORROVEL_CDL_Animal_Event = "091005";
        private const string TORROVEL_CDL_Insemination = "990009";
        private const string TORROVEL_CDL_Parturition = "990011";

        private const string TORROVEL_CDL_Event_PDPlus = "66"; // pregnancy diagnosis positive
        /// <summary>
        /// Event codes, compared with column 2 of animal event records in LoadBreedingInfo.
        /// </summary>
        private const string TORROVEL_CDL_Event_PDNeg = "65";
        private const string TORROVEL_CDL_Event_Dry = "55";
        private const string TORROVEL_CDL_Event_Lameness = "73";
        private const string TORROVEL_CDL_Event_Mastitis = "76";
        /// <summary>
        /// Compared with column 28 of an animal record to decide whether the animal is still in the
        /// herd.
        /// </summary>
        private const string LIVE = "1";

        /// <summary>
        /// Built once in the constructor from live animals only. getInternalAnimalIDFromNMRID
        /// searches it, so events for animals missing from it resolve to 0 and are skipped.
        /// </summary>
        private System.Data.DataTable liveAnimalList;

        /// <summary>
        /// Constructor to 'load in' the file for data access.
        /// The passed parameters of herdnumber and file path will identify which herd to
        /// retrieve animal informaiton for and which file to get the information from.
        /// </summary>
        /// <param name="pInternalHerdID"></param>
        /// <param name="pDirectoryName"></param>
        public TorrovelCDL(MilkRecordManager.eInformationSourceType pInfo, string pDirectoryName, long pInternalHerdID, string pTorrovelHerdNumber)
        {
            // Hold the torrovel herd to do the funky cow mappings
            infoSource = (int)pInfo;
            string fileNameTemp = "cdl.dat";
            
            // The directory and file name are joined with a forward slash, so pDirectoryName
            // should not end with a separator.
            this.fileName = pDirectoryName + "/" + fileNameTemp;
            this.internalHerdID = pInternalHerdID;

            string fileTORROVELNumber;
            
            // This must run before the list is built, because it is what sets herdLinkageID. A
            // mismatch is only logged, and construction still goes on.
            if (!verifyTorrovelHerdNumber(pTorrovelHerdNumber, out fileTORROVELNumber))
            {
                string userNotes = String.Format("TORROVEL Herd Nos not matching, TORROVEL no is {0}, herd ID is {1} number in file is {2}", pTorrovelHerdNumber, internalHerdID, fileTORROVELNumber);

                // The log entry is given a new, empty exception so that userNotes carries the
                // details.
                new Utilities.ErrorLog(new System.Exception(), userNotes);
            }

            // Build cow list..
            liveAnimalList = BuildEarTagFreezeBrandList();
        }

        /// <summary>
        /// Returns 0 for a blank string and for the literal tokens "0-2", "A1", "0-3" and "0-7".
        /// Otherwise it parses the trimmed text, logs any value that fails to parse and returns 0
        /// for it. For example, " 12 " gives 12 and "x" gives 0 with a log entry.
        /// </summary>
        private int getInt (string pString)
        {
            int result = 0;
           
            if (pString.Trim() != "" && pString.Trim() != "0-2" && pString.Trim() != "A1" && pString.Trim() != "0-3" && pString.Trim() != "0-7")
            {
                try
                {
                    result = Int32.Parse(pString.Trim());
                }
                catch (Exception ex)
                {
                    string userNotes = String.Format("Dont recognise integer " + pString.Trim());

                    new Utilities.ErrorLog(ex, userNotes);
                }
            }
            
            return result;
        }

        /// <summary>
        /// Scans the whole file for sire identity records and takes the name from column 7, the HBN
        /// from column 2 and the breed code from column 1. Prefix is always empty.
        /// </summary>
        public System.Data.DataTable BuildSireList()
        {
            System.Data.DataTable dsSireInfo = new System.Data.DataTable();

            dsSireInfo.Columns.Add("SireName", typeof(string));
            dsSireInfo.Columns.Add("HBN", typeof(string));
            dsSireInfo.Columns.Add("BreedCode", typeof(int));
            dsSireInfo.Columns.Add("SrCode", typeof(string));
            dsSireInfo.Columns.Add("Prefix", typeof(string));

            System.IO.StreamReader sr = System.IO.File.OpenText(fileName);
            string input;

            // Split always returns at least one element, even for a blank line, so reading
            // dataArray[0] is safe on any line. A matching record with fewer than 8 fields throws
            // an index exception here.
            while ((input = sr.ReadLine()) != null)
            {
                string[] dataArray = input.Split(",".ToCharArray());

                if (dataArray[0].Trim() == TORROVEL_CDL_Sire_Identity)
                {
                    System.Data.DataRow dr = dsSireInfo.NewRow();

                    dr["SireName"] = dataArray[7].Trim();
                    dr["Prefix"] = "";
                    dr["HBN"] = dataArray[2].Trim();
                    try
                    {
                        // getInt handles parse failures itself, so an unparseable breed code is
                        // stored as 0.
                        dr["BreedCode"] = getInt(dataArray[1].Trim());
                    }
                    catch
                    {
                        dr["BreedCode"] = 1;
                    }

                    dsSireInfo.Rows.Add(dr);
                }
            }

            sr.Close();

            return dsSireInfo;
        }
            /// <summary>
        /// Creates a list of animals from the TORROVEL CDL information.  This list will contain any animals that have been added since
        /// the last run of the information, it will also contain the lastest animals.  It is important that the data is verified after this
        /// function has been called;
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable BuildEarTagFreezeBrandList()
        {
            return BuildEarTagFreezeBrandList(false);
        }

        /// <summary>
        /// Builds one row per animal record whose column 24 matches herdLinkageID. With
        /// pIncludeLeftAnimals false, only rows whose column 28 equals LIVE are kept. With it true,
        /// every animal of the herd is kept whatever its status.
        /// </summary>
        public System.Data.DataTable BuildEarTagFreezeBrandList(bool pIncludeLeftAnimals)
        {
            System.Data.DataTable et = new System.Data.DataTable();
            
            et.Columns.Add("fb", typeof(string));
            et.Columns.Add("et", typeof(string));
            et.Columns.Add("hbn", typeof(string));
            et.Columns.Add("dam", typeof(string));
            et.Columns.Add("damBreed", typeof(string));
            et.Columns.Add("sire", typeof(string));
            et.Columns.Add("torrovelID", typeof(string));
            et.Columns.Add("sireBreed", typeof(string));
            et.Columns.Add("sname", typeof(string));
            et.Columns.Add("lname", typeof(string));
            System.Data.DataRow dr;

            System.IO.StreamReader sr = System.IO.File.OpenText(fileName);
            string input;

            while ((input = sr.ReadLine()) != null)
            {
                string[] dataArray = input.Split(",".ToCharArray());

                // Going to load all the information in for live animals, determing the main type by the file within the TORROVEL directory that is being used
                // All the files are live files.
                if (dataArray[0].Trim() == TORROVEL_CDL_Animal && dataArray[24].Trim() == herdLinkageID && (dataArray[28].Trim() == LIVE || pIncludeLeftAnimals))
                {
                    dr = et.NewRow();

                    // Column 1 becomes fb. getInternalAnimalIDFromNMRID later parses it as an
                    // Int32.
                    dr["fb"] = dataArray[1].Trim();
                    dr["et"] = dataArray[10].Trim();
                    dr["sname"] = dataArray[6].Trim();
                    dr["lname"] = dataArray[17].Trim();
                    dr["sire"] = dataArray[12].Trim();
                    dr["sireBreed"] = dataArray[18].Trim();
                    dr["dam"] = dataArray[13].Trim();

                    // Column 25 is the key that getInternalAnimalIDFromNMRID filters on to map
                    // event records to animals.
                    dr["torrovelID"] = dataArray[25].Trim();

                    et.Rows.Add(dr);
                }
            }

            sr.Close();

            return et;
        }

        /// <summary>
        /// Stops at the first herd record, returns its column 1 through the out parameter and sets
        /// herdLinkageID from column 17. It returns true only when column 1 exactly equals
        /// pTorrovelHerdNumber. With no herd record, the out value is "" and the result is false.
        /// </summary>
        private bool verifyTorrovelHerdNumber(string pTorrovelHerdNumber, out string pFileTORROVELNumber)
        {
            System.IO.StreamReader sr = System.IO.File.OpenText(fileName);
            string input;

            bool result = false;

            pFileTORROVELNumber = "";

            while ((input = sr.ReadLine()) != null)
            {
                string[] dataArray = input.Split(",".ToCharArray());

                // Going to load all the information in for live animals, determing the main type by the file within the TORROVEL directory that is being used
                // All the files are live files.
                if (dataArray[0].Trim() == TORROVEL_CDL_Herd)
                {
                    pFileTORROVELNumber = dataArray[1].Trim();
                    herdLinkageID = dataArray[17].Trim();
                    result = (pFileTORROVELNumber == pTorrovelHerdNumber);
                    break;
                }
            }

            sr.Close();

            return result;

        }

        /// <summary>
        /// Filters liveAnimalList on torrovelID and returns 0 when nothing matches. Single quotes
        /// are doubled so the value stays one RowFilter string literal, for example O'B becomes
        /// 'O''B'.
        /// </summary>
        private long getInternalAnimalIDFromNMRID(string pTorrovelID)
        {
            long intAnimalID = 0;

            System.Data.DataView dv = new System.Data.DataView(liveAnimalList);

            dv.RowFilter = String.Format("torrovelID = '{0}'", pTorrovelID.Replace("'", "''"));

            if (dv.Count > 0)
            {
                // Duplicates are logged, but the first matching row is still used.
                if (dv.Count > 1)
                    new Utilities.ErrorLog(new System.Exception(), dv.Count + " records for NMRID " + pTorrovelID);

                // Parsing fb to Int32 and back removes leading zeros, so "00123" is looked up as
                // "123". A non-numeric fb throws here.
                intAnimalID = AnimalManager.Animal.GetCheckInternalIDFromFbEverInHerd(Int32.Parse(dv[0]["fb"].ToString().Trim()).ToString(), internalHerdID);
            }

            return intAnimalID;
        }

        /// <summary>
        /// pType chooses which events are collected. It is compared with the enum names Scan,
        /// DryOff, AIService and Birth, or with the literals "Lameness" and "Mastitis". The result
        /// is the number of breeding events collected, or the number of treatments for "Lameness"
        /// and "Mastitis".
        /// </summary>
        public int LoadBreedingInfo(string pType)
        {
            System.IO.StreamReader sr = System.IO.File.OpenText(fileName);
            string input;
            
            System.Collections.ArrayList cowBreedingInfo = new System.Collections.ArrayList();
            System.Collections.ArrayList cowTreatmentInfo = new System.Collections.ArrayList();

            while ((input = sr.ReadLine()) != null)
            {
                string[] dataArray = input.Split(",".ToCharArray());

                // The cow identifier sits in column 7 for animal events, column 10 for
                // inseminations and column 14 for parturitions.
                int cowIdColumn = 7;
                
                // Default column number for animal event

                // Going to load all the information in for live animals, determing the main type by the file within the TORROVEL directory that is being used
                // All the files are live files.
                if (dataArray[0].Trim() == TORROVEL_CDL_Animal_Event || dataArray[0].Trim() == TORROVEL_CDL_Insemination || dataArray[0].Trim() == TORROVEL_CDL_Parturition)
                {
                    if (dataArray[0].Trim() == TORROVEL_CDL_Insemination)
                    {
                        cowIdColumn = 10;
                    }
                    else if (dataArray[0].Trim() == TORROVEL_CDL_Parturition)
                    {
                        cowIdColumn = 14;
                    }
                        
                    long anID = 0;

                    string torrovelGroupID = dataArray[1].Trim();

                    // Returns 0 when the cow is not in liveAnimalList, and the whole record is
                    // then ignored.
                    anID = getInternalAnimalIDFromNMRID(dataArray[cowIdColumn].Trim());

                    //Got an animalID from the data sent by the datalog.....
                    if (anID != 0)
                    {


                        // Event selection... Only want to add different events
                        //	-> Scans positive and negative within last 12 months
                        //	-> Dry off
                        //	-> Lameness
                        //	-> Mastitis

                        // Animal Event First
                        if (dataArray[0].Trim() == TORROVEL_CDL_Animal_Event)
                        {
                            // If there is no Date, read no further...
                            if (pType == LifecycleManager.eBreedingEventType.Scan.ToString() ||
                                pType == LifecycleManager.eBreedingEventType.DryOff.ToString() ||
                                pType == "Lameness" || pType == "Mastitis")
                            {
                                // The continue skips the rest of this line and moves on to the
                                // next record.
                                if (string.IsNullOrEmpty(dataArray[3].Trim()))
                                {
                                    continue;
                                }

                                DateTime eventDate = this.getDate(dataArray[3].Trim());
                                string eventType = dataArray[2].Trim();

                                if (pType == LifecycleManager.eBreedingEventType.Scan.ToString())
                                {
                                    if (eventType == TORROVEL_CDL_Event_PDPlus || eventType == TORROVEL_CDL_Event_PDNeg)
                                    {
                                        LifecycleManager.BreedingEvent ev = new LifecycleManager.BreedingEvent(LifecycleManager.eBreedingEventType.Scan);

                                        string preg = "No";

                                        int daysPregnant = 0;

                                        // Diagnoses dated more than 12 months before the current
                                        // time are dropped, whether positive or negative.
                                        if (eventDate < DateTime.Now.AddMonths(-12))
                                            continue;

                                        if (eventType == TORROVEL_CDL_Event_PDPlus)
                                        {
                                            preg = "Yes";

                                            // Find most recent service
                                            LifecycleManager.BreedingEvent birth = LifecycleManager.BreedingEvent.FindMostRecentService(anID);

                                            // A positive diagnosis is kept only if a most recent
                                            // service exists and lies fewer than 284 days before
                                            // the scan. For example, a service on 1 January and a
                                            // scan on 15 March of a non-leap year give 73 days
                                            // pregnant.
                                            if (birth == null || (eventDate - birth.DoneDate).Days >= 284)
                                                continue;

                                            daysPregnant = (eventDate - birth.DoneDate).Days;
                                        }
                                        

                                        // Negative scans reach this call with preg set to "No" and
                                        // daysPregnant set to 0.
                                        ev.AddScanEvent(anID, eventDate.ToShortDateString(), "From CDL Milk Records", "", preg, "", "", "0", true, daysPregnant, "");

                                        cowBreedingInfo.Add(ev);
                                    }
                                }
                                else if (pType == LifecycleManager.eBreedingEventType.DryOff.ToString() && eventType == TORROVEL_CDL_Event_Dry)
                                {
                                    LifecycleManager.BreedingEvent ev = new LifecycleManager.BreedingEvent(LifecycleManager.eBreedingEventType.DryOff);
                                    
                                    ev.AddDryOffEvent(anID, 0, eventDate.ToShortDateString(), "", "", "From CDL Milk Records", true);

                                    cowBreedingInfo.Add(ev);
                                }
                                else if ((pType == "Lameness" && eventType == TORROVEL_CDL_Event_Lameness) || (pType == "Mastitis" && eventType == TORROVEL_CDL_Event_Mastitis))
                                {
                                    // Each matching lameness or mastitis event becomes a treatment
                                    // with the same start and end date, labelled with pType.
                                    LifecycleManager.VetinaryTreatment ev = new LifecycleManager.VetinaryTreatment(anID, 0, eventDate.ToShortDateString(), "", eventDate.ToShortDateString(), "", "From CDL Milk Records", pType, 0, 5, null);

                                    cowTreatmentInfo.Add(ev);
                                }
                            }
                        }

                        // Insemination Event
                        if (dataArray[0].Trim() == TORROVEL_CDL_Insemination)
                        {
                            if (pType == LifecycleManager.eBreedingEventType.AIService.ToString())
                            {
                                // Serv dates
                                string serv = dataArray[2].Trim();

                                if (string.IsNullOrEmpty(serv))
                                {
                                    continue;
                                }

                                DateTime serviceDate = this.getDate(serv);
                                // Builds the sire text as column 4 followed by column 3 in
                                // brackets. For example, "ABC" and "123" give "ABC(123)".
                                string sireInfo = dataArray[4].Trim() + "(" + dataArray[3].Trim() + ")";

                                LifecycleManager.BreedingEvent ev = new LifecycleManager.BreedingEvent(LifecycleManager.eBreedingEventType.AIService);
                                ev.AddTORROVELHistoricAIEvent(anID, serviceDate, sireInfo, 0);

                                cowBreedingInfo.Add(ev);
                            }
                        }

                        if (dataArray[0].Trim() == TORROVEL_CDL_Parturition)
                        {
                            if (pType == LifecycleManager.eBreedingEventType.Birth.ToString())
                            {
                                // Calving dates
                                string calving = dataArray[2].Trim();

                                if (string.IsNullOrEmpty(calving))
                                {
                                    continue;
                                }

                                DateTime calvingDate = this.getDate(calving);

                                // Column 12 goes through getInt, so a blank value or one of its
                                // listed tokens gives a stage of 0.
                                int stage = this.getInt(dataArray[12].Trim());

                                LifecycleManager.BreedingEvent ev = new LifecycleManager.BreedingEvent(LifecycleManager.eBreedingEventType.Birth);
                                ev.AddTORROVELHistoricBirthEvent(anID, calvingDate, "", stage);

                                cowBreedingInfo.Add(ev);
                            }
                        }
                    }
                }
            }

            sr.Close();

            // Add the information to the database in a single transaction.
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();

            // The file is already closed, so every collected event is written in one transaction:
            // breeding events first, then treatments. If any write throws, CommitTransaction is
            // not reached.
            da.StartTransaction();

            for (int i = 0; i < cowBreedingInfo.Count; i++)
            {
                ((LifecycleManager.BreedingEvent)cowBreedingInfo[i]).AddToDatabaseTransaction(da);
            }

            for (int i = 0; i < cowTreatmentInfo.Count; i++)
            {
                ((LifecycleManager.VetinaryTreatment)cowTreatmentInfo[i]).AddToDatabaseTransaction(da);
            }
            
            da.CommitTransaction();

            int totalAdded = cowBreedingInfo.Count;

            // Only one list can be filled for a given pType, so the count comes from the list that
            // pType selects.
            if (pType == "Lameness" || pType == "Mastitis")
                totalAdded = cowTreatmentInfo.Count;

            return totalAdded;
        }
            
        /// <summary>
        /// Parses the first eight characters as yyyymmdd and ignores anything after them. For
        /// example, "20240315" gives 15 March 2024. Strings shorter than 8 characters give
        /// DateTime.MinValue.
        /// </summary>
        private DateTime getDate(string pDate)
        {
            DateTime dateTime = DateTime.MinValue;
            
            if (pDate.Length >= 8)
            {
                // The year is parsed outside the try, so a non-numeric year throws to the caller
                // instead of being logged.
                int year = Int32.Parse(pDate.Substring(0, 4));
                try
                {
                    // An impossible month or day makes the constructor throw. That is logged, and
                    // DateTime.MinValue is returned.
                    dateTime = new DateTime(year, System.Convert.ToInt32(pDate.Substring(4, 2)),System.Convert.ToInt32(pDate.Substring(6, 2)),0,0,0);
                }
                catch (Exception ex)
                {
                    string userNotes = String.Format("Dont recognise date " + pDate);

                    new Utilities.ErrorLog(ex, userNotes);
                }
            }
            return dateTime;
        }
    }
}
