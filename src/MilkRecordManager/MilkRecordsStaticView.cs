/*
 * Builds two HTML table snippets for each animal in a herd and stores them in the
 * MilkRecordsStaticView table, one row per animal. The first snippet covers the current
 * lactation's milk tests and the second covers completed lactations. BuildView reads herd-wide
 * rows through MilkTestAnimalReports and groups them by animal. For each animal it constructs an
 * instance whose constructor loads any stored row, so DoesExist decides between update and insert.
 * Every write goes through writeToDatabase, which escapes and truncates the text and stamps the
 * update time. The Transaction methods join a caller's DataAccess transaction, while AddToDatabase
 * and UpdateDatabase open and commit their own.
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
    public class MilkRecordsStaticView
    {
        private Int64 internalAnimalID;
        private DateTime dateOfLastUpdate;

        /// <summary>
        /// Both views start empty, so writeToDatabase can escape and measure them even when only
        /// one of them was set.
        /// </summary>
        private string mobileCurrentLactView = "";
        private string mobilePreviousLactView = "";

        /// <summary>
        /// Longest text stored per view; writeToDatabase cuts anything reaching this length down to
        /// 1997 characters plus "..".
        /// </summary>
        private int MAX_VIEW_SIZE = 2000;

        /// <summary>
        /// Set by loadFromDatabase to true when a row for the animal is already stored, telling
        /// callers to update rather than insert.
        /// </summary>
        public bool DoesExist;

        public Int64 InternalAnimalID
        {
            get { return internalAnimalID; }
            set { internalAnimalID = value; }
        }

        public DateTime DateOfLastUpdate
        {
            get { return dateOfLastUpdate; }
            set { dateOfLastUpdate = value; }
        }

        public string MobileCurrentLactView
        {
            get { return mobileCurrentLactView; }
            set { mobileCurrentLactView = value; }
        }

        public string MobilePreviousLactView
        {
            get { return mobilePreviousLactView; }
            set { mobilePreviousLactView = value; }
        }

        /// <summary>
        /// Every construction queries the database; when no row is stored, the views stay empty and
        /// DoesExist stays false.
        /// </summary>
        public MilkRecordsStaticView(Int64 pInternalAnimalID)
        {
            internalAnimalID = pInternalAnimalID;
            DoesExist = false;
            loadFromDatabase();
        }

        public void SetValues(string pMobileCurrentLactView, string pMobilePreviousLactView)
        {
            mobileCurrentLactView = pMobileCurrentLactView;
            mobilePreviousLactView = pMobilePreviousLactView;
        }

        /// <summary>
        /// Rebuilds both views for a herd's animals in two passes, each committed in its own
        /// transaction. The second pass constructs each animal again after the first commit, so an
        /// animal written in pass one is found and updated rather than inserted a second time.
        /// Animals that have only completed lactations are inserted in pass two.
        /// </summary>
        public static void BuildView(Int64 pHerdID)
        {
            ArrayList newMILsv = new ArrayList();
            ArrayList updateMILsv = new ArrayList();

            MilkTestAnimalReports milReports = new MilkTestAnimalReports();
            milReports.InternalHerdID = pHerdID;
            DataView dv = milReports.ViewAll();
            // Sorting by animal and then newest recording first keeps each animal's rows together,
            // which the group-end test below relies on. It also puts the most recent test first.
            dv.Sort = "InternalAnimalID,RecordingDate DESC";

            DataView dvPrevLact = (new MilkTestAnimalReports()
            {
                InternalHerdID = pHerdID
            })
            .ViewPreviousLactations();
            // The grouping below again needs each animal's rows kept together; within an animal,
            // lactations are listed in ascending number.
            dvPrevLact.Sort = "InternalAnimalID,LactationNumber";
            
            // These are per-animal accumulators: the sum of cell counts, the number of tests
            // counted, and the most recent nonzero cell count. All three are reset at each animal
            // boundary.
            int AveCC = 0;
            int index = 0;
            int lastCC = 0;

            string animalCurrLactView = "<table class='table table-stripey table-condensed'><tbody><tr><td>Date</td><td>Yield</td><td>Fat</td><td>Protein</td><td>SCC</td></tr>";
            string animalPrevLactView = "<table class='table table-stripey table-condensed'><tbody><tr><td>Lact</td><td>Yield</td><td>Fat</td><td>Protein</td><td>SCC</td></tr>";
            
            for (int i = 0; i < dv.Count; i++)
            {
                Int64 animalID = (Int64)dv[i]["InternalAnimalID"];

                // Rows without a calving date, or tested on or before it, are skipped. The animal
                // still gets a view when its group ends, with only the header row if no test
                // qualified.
                if (dv[i]["ThisCalfDate"].ToString().Trim() != "")
                {
                    if ((DateTime)dv[i]["RecordingDate"] > (DateTime)dv[i]["ThisCalfDate"])
                    {
                        index++;
                        AveCC = AveCC + (int)dv[i]["CellCount"];
                        // Rows run newest first, so this keeps the first nonzero count met; a zero
                        // count leaves lastCC at 0 and an older test's count is taken instead.
                        if (lastCC == 0)
                        {
                            lastCC = (int)dv[i]["CellCount"];
                        }
                        animalCurrLactView += string.Format("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4} </td></tr>",
                              ((DateTime) dv[i]["RecordingDate"]).ToShortDateString(),
                              dv[i]["MilkYield"],
                              dv[i]["ButterFat"],
                              dv[i]["Protein"],
                              dv[i]["CellCount"]);
                    }       
                }

                // This row ends the current animal's group when it is the last row or the next row
                // belongs to another animal.
                if (i + 1 == dv.Count || animalID != (Int64)dv[i + 1]["InternalAnimalID"])
                {
                    if (index > 0)
                    {
                        // Prepends a summary to the table. Example: counts 120, 200 and 85, newest
                        // first, give Recent SCC = 120 and Lact Ave = 405/3 = 135 by integer
                        // division. The separator is already written as &lt;br/&gt;, so the later
                        // escaping of < and > leaves it unchanged.
                        animalCurrLactView = String.Format("Recent SCC = {1}:Lact Ave = {2}{0}{3}", "&lt;br/&gt;", lastCC, AveCC/index, animalCurrLactView);
                    }

                    // Construction loads any stored row, which sets DoesExist for the
                    // insert-or-update choice below.
                    MilkRecordsStaticView msv = new MilkRecordsStaticView(animalID);
  
                    animalCurrLactView += "</tbody></table>";
                    msv.MobileCurrentLactView = animalCurrLactView;

                    if (msv.DoesExist)
                    {
                        updateMILsv.Add(msv);
                    }
                    else
                    {
                        newMILsv.Add(msv);
                    }
                    // Resets the table for the next animal.
                    animalCurrLactView = "<table class = 'table table-stripey table-condensed'><tbody><tr><td>Date</td><td>Yield</td><td>Fat</td><td>Protein</td><td>SCC</td></tr>";
                    AveCC = 0;
                    index = 0;
                    lastCC = 0;
                }
            }

            // All first-pass writes share one transaction, committed before the second pass
            // begins.
            DataAccess da = new DataAccess();
            da.StartTransaction();

            for (int mN = 0; mN < updateMILsv.Count; mN++)
            {
                ((MilkRecordsStaticView)updateMILsv[mN]).UpdateDatabaseTransaction(da);
            }

            for (int nN = 0; nN < newMILsv.Count; nN++)
            {
                ((MilkRecordsStaticView)newMILsv[nN]).AddToDatabaseTransaction(da);
            }

            da.CommitTransaction();


            // Fresh lists ensure pass-one objects are not written again.
            newMILsv = new ArrayList();
            updateMILsv = new ArrayList();

            animalPrevLactView = "<table class = 'table table-stripey table-condensed'><tbody><tr><td>Lact</td><td>Yield</td><td>Fat</td><td>Protein</td><td>SCC</td></tr>";
            for (int i = 0; i < dvPrevLact.Count; i++)
            {
                Int64 animalID = (Int64)dvPrevLact[i]["InternalAnimalID"];

                // Fat and protein are percentages computed by ViewPreviousLactations and shown to
                // two decimals. Rows whose yield was zero or unparsable hold no value in those
                // columns.
                animalPrevLactView += String.Format("<tr><td>{0}</td><td>{1}</td><td>{2:f2}%</td><td>{3:f2}%</td><td>{4}</td></tr>",
                    dvPrevLact[i]["LactationNumber"],
                    dvPrevLact[i]["Yield"],
                    dvPrevLact[i]["FatPercent"],
                    dvPrevLact[i]["ProteinPercent"],
                    dvPrevLact[i]["AveCellCount"]);

                if (i + 1 == dvPrevLact.Count || animalID != (Int64)dvPrevLact[i + 1]["InternalAnimalID"])
                {
                    // Only MobilePreviousLactView is set here, so the current-lactation column is
                    // written from whatever the object holds after construction.
                    MilkRecordsStaticView msv = new MilkRecordsStaticView(animalID);
                    animalPrevLactView += "</tbody></table>";
                    msv.MobilePreviousLactView = animalPrevLactView;

                    if (msv.DoesExist)
                    {
                        updateMILsv.Add(msv);
                    }
                    else
                    {
                        newMILsv.Add(msv);
                    }

                    animalPrevLactView = "<table class = 'table table-stripey table-condensed'><tbody><tr><td>Lact</td><td>Yield</td><td>Fat</td><td>Protein</td><td>SCC</td></tr>";
                }
            }

            // Second transaction on the same DataAccess, carrying the previous-lactation views.
            da.StartTransaction();

            for (int mN = 0; mN < updateMILsv.Count; mN++)
            {
                ((MilkRecordsStaticView)updateMILsv[mN]).UpdateDatabaseTransaction(da);
            }

            for (int nN = 0; nN < newMILsv.Count; nN++)
            {
                ((MilkRecordsStaticView)newMILsv[nN]).AddToDatabaseTransaction(da);
            }

            da.CommitTransaction();
        }

        /// <summary>
        /// Removes the animal's rows from MilkRecordsStaticView inside the caller's transaction;
        /// nothing is committed here.
        /// </summary>
        public void DeleteFromDatabaseTransaction(DataAccess pDa)
        {
            pDa.ClearDatabaseTableTransaction("InternalAnimalID", internalAnimalID, "MilkRecordsStaticView");
        }

        /// <summary>
        /// Inserts within the caller's transaction; the caller must commit.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }

        /// <summary>
        /// Updates within the caller's transaction; the caller must commit.
        /// </summary>
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }

        /// <summary>
        /// Opens, writes and commits its own transaction.
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            AddToDatabaseTransaction(da);
            da.CommitTransaction();
        }

        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            UpdateDatabaseTransaction(da);
            da.CommitTransaction();
        }

        /// <summary>
        /// Escapes the angle brackets in both views so the stored text holds no raw tags, then
        /// truncates it. Escaping runs first, so length is measured on the escaped text:
        /// "&lt;td&gt;" counts as 10 characters. The fields themselves are changed, so after the
        /// write the object keeps the escaped, truncated text. An update matches on
        /// InternalAnimalID alone.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            dateOfLastUpdate = System.DateTime.Now;
            SqlStringBuilder ssb;
            if (pNewEntry)
            {
                ssb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                ssb = new SqlStringBuilder(eSqlStringType.Update);
            }

            mobileCurrentLactView = mobileCurrentLactView.Replace("<", "&lt;");
            mobileCurrentLactView = mobileCurrentLactView.Replace(">", "&gt;");
            mobilePreviousLactView = mobilePreviousLactView.Replace("<", "&lt;");
            mobilePreviousLactView = mobilePreviousLactView.Replace(">", "&gt;");
            
            // Example: a 2500-character escaped view becomes its first 1997 characters plus "..",
            // 1999 characters in all, which is under MAX_VIEW_SIZE.
            if (mobileCurrentLactView.Length >= MAX_VIEW_SIZE)
            {
                mobileCurrentLactView = mobileCurrentLactView.Substring(0,MAX_VIEW_SIZE - 3) + "..";
            }
            if (mobilePreviousLactView.Length >= MAX_VIEW_SIZE)
            {
                mobilePreviousLactView = mobilePreviousLactView.Substring(0,MAX_VIEW_SIZE - 3) + "..";
            }

            ssb.AddNameValue("InternalAnimalID", internalAnimalID);
            ssb.AddNameValue("DateOfLastUpdate", dateOfLastUpdate);
            ssb.AddNameValue("MobileCurrentLactView", mobileCurrentLactView);
            ssb.LastNameValue("MobilePreviousLactView", mobilePreviousLactView);
            string sql;

            if (pNewEntry)
            {
                sql = string.Format("INSERT INTO [MilkRecordsStaticView] ({0}) VALUES ({1})",
                                    ssb.Columns,
                                    ssb.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                sql = string.Format("UPDATE [MilkRecordsStaticView] SET {0} WHERE InternalAnimalID = '{1}'",
                                    ssb.SetString,
                                    internalAnimalID);
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }
            
        /// <summary>
        /// A zero ID is only logged, and the lookup still runs. With no row, DoesExist is false and
        /// the fields keep their constructor values. Otherwise CheckSingleRow receives a message
        /// that includes the row count, and then PopulateVariables copies the row into this object.
        /// </summary>
        private void loadFromDatabase()
        {
            string errorMessage;
            if (internalAnimalID == 0)
            {
                System.Exception e = new System.Exception();
                errorMessage = string.Format("No animalID set for loadFromDatabase");
                new Utilities.ErrorLog(e, errorMessage);
            }
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, "MilkRecordsStaticView");
            errorMessage = String.Format("Problem with unique animals events with single ID {0} Number of rows {1}", internalAnimalID, da.ds.Tables[0].Rows.Count);
            
            if (da.ds.Tables[0].Rows.Count == 0)
            {
                DoesExist = false;
                return;
            }

            da.CheckSingleRow(errorMessage);
            DoesExist = true;
            da.PopulateVariables(this);
        }
    }

}
