/*
 * Provides two classes over milk-recording data. MilkTestAnimalReports only reads: each View
 * method joins Animal with a lactation or milk-test table and returns a DataView. Its key is
 * either one animal or, when InternalHerdID is nonzero, a whole herd. BulkTankRecording holds one
 * bulk tank pickup per herd and ticket. UpdateEnterprise walks every herd of an enterprise, and
 * UpdateHerd parses that herd's lines from a lab-results CSV into objects collected in a shared
 * list. That list is then written in one transaction, each object choosing insert or update from
 * whether its constructor found a stored row.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Utilities;
using DatabaseInteraction;
using AnimalManager;


namespace MilkRecordManager
{
    /// <summary>
    /// Set InternalHerdID to query a whole herd; otherwise the animal ID given to the constructor
    /// is used.
    /// </summary>
    public class MilkTestAnimalReports
    {
        /// <summary>
        /// Set only by the second constructor; it stays zero with the parameterless one, which is
        /// used in herd mode.
        /// </summary>
        private Int64 internalAnimalID;
        public Int64 InternalHerdID;

        public MilkTestAnimalReports() 
        {
        }

        public MilkTestAnimalReports(Int64 pInternalAnimalID)
        {
            internalAnimalID = pInternalAnimalID;
        }

        /// <summary>
        /// Joins Animal, CurrentLactationAnimalInfo and CurrentLactationMilkTest on
        /// InternalAnimalID, keeping only animals in the current system state that are not
        /// superseded. In herd mode the view is returned unsorted and unfiltered; for a single
        /// animal it is narrowed to the latest calving.
        /// </summary>
        public DataView ViewAll()
        {
            string w = string.Format("AND Animal.State = '{0}' AND ANIMAL.Superceded = '0'", (int)eSystemState.Current);

            string uniqueStr = "Animal.InternalAnimalID";
            
            Int64 singleID = internalAnimalID;
            // The herd ID takes precedence over the animal ID when both are set.
            if (InternalHerdID != 0)
            {
                uniqueStr = "Animal.InternalHerdID";
                singleID = InternalHerdID;
            }

            DataAccess da = new DataAccess();
            da.LoadDoubleJoinDatabaseTable("InternalAnimalID",
                                           "InternalAnimalID",
                                           uniqueStr,
                                           singleID,
                                           "Animal",
                                           "CurrentLactationAnimalInfo",
                                           "CurrentLactationMilkTest",
                                           w);
                                                         
            DataView dv = new DataView(da.ds.Tables[0]);
            // Applies to single-animal mode only. Sorting by calving date descending finds the
            // latest calving date D, and the filter keeps rows whose calving date is later than
            // the day before D, that is, rows from that calving. The filter is skipped when the
            // first row, before sorting, has no calving date. The returned view keeps the
            // descending sort.
            if (InternalHerdID == 0 && dv.Count > 0 && dv[0]["ThisCalfDate"].ToString().Trim() != "")
            {
                dv.Sort = "ThisCalfDate DESC";
                DateTime lastCalvedDate = (DateTime)dv[0]["ThisCalfDate"];
                dv.RowFilter = string.Format("ThisCalfDate > '{0}'", lastCalvedDate.AddDays(-1).ToShortDateString());
            }
            
            return dv;
        }

        /// <summary>
        /// Uses the same join and state filters as ViewAll but fetches only the listed columns. No
        /// calving filter is applied in any mode.
        /// </summary>
        public DataView ViewAllForMobile()
        {
            string w = string.Format("AND Animal.State = '{0}' AND ANIMAL.Superceded = '0'", (int)eSystemState.Current);

            string uniqueStr = "Animal.InternalAnimalID";
            
            Int64 singleID = internalAnimalID;
            if (InternalHerdID != 0)
            {
                uniqueStr = "Animal.InternalHerdID";
                singleID = InternalHerdID;
            }

            DataAccess da = new DataAccess();
            da.LoadDoubleJoinDatabaseTableWithSpecificColumns("InternalAnimalID",
                                                              "InternalAnimalID",
                                                              uniqueStr,
                                                              singleID,
                                                              "Animal",
                                                              "CurrentLactationAnimalInfo",
                                                              "CurrentLactationMilkTest",
                                                              w,
                                                              "Animal.InternalAnimalID",
                                                              "RecordingDate",
                                                              "ThisCalfDate",
                                                              "CellCount",
                                                              "MilkYield",
                                                              "ButterFat",
                                                              "Protein",
                                                              "CellCount");
                                                         
            DataView dv = new DataView(da.ds.Tables[0]);

            return dv;
        }

        /// <summary>
        /// Queries one animal only; InternalHerdID is ignored. A zero animal ID is logged but still
        /// queried.
        /// </summary>
        public DataView ViewMilkRecords()
        {
            string aNameString = "A.InternalAnimalID";
            Int64 singleID = internalAnimalID;

            if (internalAnimalID == 0)
            {
                System.Exception e = new System.Exception();
                string ss = string.Format("Internal AnimalID not set");
                new Utilities.ErrorLog(e, ss);
            }

            DataAccess da = new DataAccess();
            // Joins CurrentLactationAnimalInfo with CurrentLactationMilkTest without the Animal
            // table, so no state or superseded filter applies.
            da.LoadJoinDatabaseTable("InternalAnimalID",
                                     "InternalAnimalID",
                                     aNameString,
                                     singleID,
                                     "CurrentLactationAnimalInfo",
                                     "CurrentLactationMilkTest",
                                     "");
                                                         
            DataView dv = new DataView(da.ds.Tables[0]);
            return dv;
        }

        /// <summary>
        /// Joins Animal with CurrentLactationMilkTest and filters only on Superceded; unlike
        /// ViewAll, there is no state filter.
        /// </summary>
        public DataView ViewTests()
        {
            string w = string.Format(" AND A.Superceded = '0'");

            string aNameString = "A.InternalAnimalID";
            Int64 singleID = internalAnimalID;
            if (InternalHerdID != 0)
            {
                aNameString = "A.InternalHerdID";
                singleID = InternalHerdID;
            }
            
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalAnimalID",
                                     aNameString,
                                     singleID,
                                     "Animal",
                                     "CurrentLactationMilkTest",
                                     w);
                                                         
            DataView dv = new DataView(da.ds.Tables[0]);
            return dv;
        }

        /// <summary>
        /// Same keying and filter as ViewTests, but joins CurrentLactationAnimalInfo instead of the
        /// milk-test table.
        /// </summary>
        public DataView ViewLactations()
        {
            string w = string.Format(" AND A.Superceded = '0'");

            string aNameString = "A.InternalAnimalID";
            Int64 singleID = internalAnimalID;
            if (InternalHerdID != 0)
            {
                aNameString = "A.InternalHerdID";
                singleID = InternalHerdID;
            }
            
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalAnimalID",
                                     aNameString,
                                     singleID,
                                     "Animal",
                                     "CurrentLactationAnimalInfo",
                                     w);
                                                         
            DataView dv = new DataView(da.ds.Tables[0]);
            return dv;
        }

        /// <summary>
        /// Returns completed lactations for the animal or herd, extended with two computed
        /// percentage columns that MilkRecordsStaticView.BuildView displays.
        /// </summary>
        public DataView ViewPreviousLactations()
        {
            string w = string.Format("AND Superceded = '0'");

            string aNameString = "A.InternalAnimalID";
            Int64 singleID = internalAnimalID;
            if (InternalHerdID != 0)
            {
                aNameString = "A.InternalHerdID";
                singleID = InternalHerdID;
            }
            
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalAnimalID",
                                     aNameString,
                                     singleID,
                                     "Animal",
                                     "CompletedLactationInfo",
                                     w);
            
            DataTable dt = da.ds.Tables[0];
            // These columns are added to the in-memory table only and start empty on every row.
            dt.Columns.Add("FatPercent", typeof(Double));
            dt.Columns.Add("ProteinPercent", typeof(Double));
            DataRow row;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                row = dt.Rows[i];

                double fYield = 0;

                try
                {
                    // Parse failures are swallowed and leave fYield at 0, so a blank or
                    // non-numeric yield leaves both percentage columns empty.
                    fYield = double.Parse(row["Yield"].ToString().Trim());
                }
                catch { }

                if (fYield != 0)
                {
                    // Example: Fat 320 with Yield 8000 gives 320*100/8000 = 4.0. The casts require
                    // Fat, Protein and Yield to hold double values.
                    row["FatPercent"] = (Double)row["Fat"] * 100 / (Double)row["Yield"];
                    row["ProteinPercent"] = (Double)row["Protein"] * 100 / (Double)row["Yield"];
                }
            }

            DataView dv = new DataView(dt);
            return dv;
        }
    }

    /// <summary>
    /// Represents one bulk tank pickup, identified by herd and ticket, with its weight and
    /// composition results, stored in the BulkTankRecording table.
    /// </summary>
    public class BulkTankRecording
    {
        private Int64 internalHerdID;
        private System.DateTime pickUpDate;
        private Int64 ticketID;
        private double weight;
        private double fat;
        private double protein;
        private double lactose;
        private double snf;
        private double osol;
        private int scc;

        /// <summary>
        /// Set only by loadFromDatabase through the two-argument constructor. The herd-only
        /// constructor leaves it false, so Write inserts such an object.
        /// </summary>
        private bool doesExist;

        public Int64 InternalHerdID
        {
            get { return internalHerdID; }
            set { internalHerdID = value; }
        }

        public DateTime PickUpDate
        {
            get { return pickUpDate; }
            set { pickUpDate = value; }
        }

        public Int64 TicketID
        {
            get { return ticketID; }
            set { ticketID = value; }
        }

        public Double Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public Double Fat
        {
            get { return fat; }
            set { fat = value; }
        }

        public Double Protein
        {
            get { return protein; }
            set { protein = value; }
        }

        public Double Lactose
        {
            get { return lactose; }
            set { lactose = value; }
        }

        public Double Snf
        {
            get { return snf; }
            set { snf = value; }
        }

        public Double Osol
        {
            get { return osol; }
            set { osol = value; }
        }

        public int Scc
        {
            get { return scc; }
            set { scc = value; }
        }


        /// <summary>
        /// Does no loading; the object serves as the herd handle for UpdateHerd and ListRecords.
        /// </summary>
        public BulkTankRecording(Int64 pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;
        }

        /// <summary>
        /// Loads any stored row for this ticket within the herd, which sets doesExist and, through
        /// PopulateVariables, the field values.
        /// </summary>
        public BulkTankRecording(Int64 pInternalHerdID, Int64 pTicketID)
        {
            internalHerdID = pInternalHerdID;
            ticketID = pTicketID;
            doesExist = false;
            loadFromDatabase();
        }

        /// <summary>
        /// Collects one list across all of the enterprise's herds and then writes every entry in a
        /// single transaction. Each herd reads the whole CSV file again. A file error escapes
        /// UpdateHerd and stops the loop before anything is written.
        /// </summary>
        public static void UpdateEnterprise(Int64 pEnterpriseID)
        {
            ArrayList l1 = new ArrayList();

            AdminManager.Consultant cons = new AdminManager.Consultant(pEnterpriseID);
            DataView dv = new DataView(cons.ListAllHerds().Tables[0]);
            for (int i = 0; i < dv.Count; i++)
            {
                BulkTankRecording btr = new BulkTankRecording((Int64)dv[i]["InternalHerdID"]);
                // The shared list is passed by ref, and UpdateHerd appends its matches to it.
                btr.UpdateHerd(ref l1);
            }

            DataAccess da = new DataAccess();
            da.StartTransaction();
            for (int i = 0; i < l1.Count; i++)
            {
                ((BulkTankRecording)l1[i]).Write(da);
            }
            da.CommitTransaction();
        }
        /// <summary>
        /// Appends one object per matching CSV line to pBtrList without writing anything; the
        /// caller persists the list.
        /// </summary>
        public void UpdateHerd(ref ArrayList pBtrList)
        {
            // The en-US format makes pickup dates parse month-first whatever the server culture
            // is.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US", false);

            System.Globalization.DateTimeFormatInfo dtfi = ci.DateTimeFormat;

            // A zero herd ID is only logged, and processing continues.
            if (internalHerdID == 0)
            {
                System.Exception e = new System.Exception();
                string ss = string.Format("No HerdID set for update");
                new Utilities.ErrorLog(e, ss);
            }

            // The herd's MinistryHerdNumber is the key matched against the file's first column.
            Herd herd = new Herd(internalHerdID);
            herd.LoadFromDatabase();
            
            using (System.IO.StreamReader sr = System.IO.File.OpenText(@"C:\ValvatorDownloads\LabResultsQuickViewResults.csv"))
            {
                string s;
                string delimStr = ",";

                char[] delimiter = delimStr.ToCharArray();

                while ((s = sr.ReadLine()) != null)
                {
                    try
                    {
                        // Splits on every comma with no quote handling, so the column positions
                        // assume no commas inside fields. A line too short for an index used below
                        // throws, and the catch logs it.
                        string[] split = s.Split(delimiter);
                        if (split.Length == 0) continue;
                        // Keeps lines for this herd that have a ticket number in column 4,
                        // skipping the summary row whose second column is "Total/Avgs".
                        if (split[0].Trim() == herd.MinistryHerdNumber && split[1].Trim() != "Total/Avgs" && split[4].Trim() != "")
                        {
                            // Constructing with the ticket loads any stored record, so Write later
                            // updates it rather than adding a duplicate.
                            BulkTankRecording btr = new BulkTankRecording(internalHerdID, long.Parse(split[4].Trim()));

                            double bWeight = double.Parse(split[6].Trim());
                            // An empty column 7 means no composition results: only the date and
                            // weight are set. The other fields keep whatever the load found, or
                            // zero for a new ticket.
                            if (split[7].Trim() != "")
                            {
                                // Column mapping: column 1 is the date, 6 the weight, 7 to 11 fat,
                                // protein, lactose, snf and osol, and 12 the cell count parsed as
                                // an integer.
                                btr.SetValues(DateTime.Parse(split[1].Trim(), dtfi),
                                       double.Parse(split[6].Trim()),
                                       double.Parse(split[7].Trim()),
                                       double.Parse(split[8].Trim()),
                                       double.Parse(split[9].Trim()),
                                       double.Parse(split[10].Trim()),
                                       double.Parse(split[11].Trim()),
                                       int.Parse(split[12].Trim())
                                       );
                            }
                            else
                            {
                                btr.SetValues(DateTime.Parse(split[1].Trim(), dtfi),double.Parse(split[6].Trim()));
                            }
                            pBtrList.Add(btr);
                        }
                        
                        //Farm,Id,SortDate,Date,Time,pFarm,pTicketNum,pWgt,pFat,pPro,pLac,pSnf,pOsol,pTotal,pScc
                    }
                    catch (System.Exception e)
                    {
                        // A failing line is logged with its raw text and skipped, and later lines
                        // are still read.
                        new Utilities.ErrorLog(e, s);
                    }
                }
            }
        }

        public void SetValues(DateTime pPickUpDate, double pWeight)
        {
            pickUpDate = pPickUpDate;
            weight = pWeight;
        }

        public void SetValues(DateTime pPickUpDate, double pWeight, double pFat, double pProtein, double pLactose, double pSnf, double pOsol, int pScc)
        {
            pickUpDate = pPickUpDate;
            weight = pWeight;
            fat = pFat; 
            protein = pProtein; 
            lactose = pLactose; 
            snf = pSnf; 
            osol = pOsol; 
            scc = pScc;
        }

        /// <summary>
        /// The choice between insert and update comes from the load done by the two-argument
        /// constructor.
        /// </summary>
        public void Write(DataAccess pDa)
        {
            if (doesExist)
            {
                writeToDatabase(false, pDa, true);
            }
            else
            {
                writeToDatabase(true, pDa, true);
            }
        }

        /// <summary>
        /// Writes every field in both modes. An update matches ticket and herd together, so the
        /// same ticket number in different herds stays a separate row.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {

            SqlStringBuilder ssb;
            if (pNewEntry)
            {
                ssb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                ssb = new SqlStringBuilder(eSqlStringType.Update);
            }

            ssb.AddNameValue("InternalHerdID", internalHerdID);
            ssb.AddNameValue("PickUpDate", pickUpDate);
            ssb.AddNameValue("TicketID", ticketID);
            ssb.AddNameValue("Weight", weight);
            ssb.AddNameValue("Fat", fat);
            ssb.AddNameValue("Protein", protein);
            ssb.AddNameValue("Lactose", lactose);
            ssb.AddNameValue("Snf", snf);
            ssb.AddNameValue("Osol", osol);
            ssb.LastNameValue("Scc", scc);
         
            string sql;
            if (pNewEntry)
            {
                sql = string.Format("INSERT INTO [BulkTankRecording] ({0}) VALUES ({1})",
                                    ssb.Columns,
                                    ssb.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                sql = string.Format("UPDATE [BulkTankRecording] SET {0} WHERE TicketID = '{1}' AND InternalHErdID = '{2}'",
                                    ssb.SetString,
                                    ticketID,
                                    internalHerdID);
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }

        /// <summary>
        /// Returns rows in an inclusive PickUpDate range, with both dates formatted using
        /// SystemConstants.CULTURE. A zero herd ID is logged but still queried.
        /// </summary>
        public DataTable ListRecords(DateTime pFromDate, DateTime pToDate)
        {
            if (internalHerdID == 0)
            {
                System.Exception e = new System.Exception();
                string ss = string.Format("No herdID set for list");
                new Utilities.ErrorLog(e, ss);
            }


            string adString = string.Format("PickUpDate >= '{0}' and PickUpDate <= '{1}'", 
                                             pFromDate.ToString(SystemConstants.CULTURE),
                                             pToDate.ToString(SystemConstants.CULTURE));

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, adString, "BulkTankRecording");
            return da.ds.Tables[0];
        }

        /// <summary>
        /// Logs only when both IDs are zero. Looks up by TicketID narrowed to this herd; with no
        /// row, doesExist stays false and the fields keep their constructor values. More than one
        /// row is reported through CheckSingleRow with the count before PopulateVariables fills the
        /// fields.
        /// </summary>
        private void loadFromDatabase()
        {
            string errorMessage;
            if (ticketID == 0 && internalHerdID == 0)
            {
                System.Exception e = new System.Exception();
                errorMessage = string.Format("No ticketID/HerdID set for loadFromDatabase");
                new Utilities.ErrorLog(e, errorMessage);
            }
            string adString = "";
            adString = string.Format("InternalHerdID = {0}", internalHerdID);

            DataAccess da = new DataAccess();

            da.LoadDatabaseTable("TicketID", ticketID, adString, "BulkTankRecording");
            if (da.ds.Tables[0].Rows.Count > 0)
            {
                doesExist = true;
                errorMessage = String.Format("Problem with unique bulk tanks events with single ID {0}/{1} Number of rows {2}", ticketID, internalHerdID, da.ds.Tables[0].Rows.Count);
                da.CheckSingleRow(errorMessage);
                da.PopulateVariables(this);
             }
         
        }
    }
}
