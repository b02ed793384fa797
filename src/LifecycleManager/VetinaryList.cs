/*
 * Reads veterinary treatment records joined with animal and lifecycle data through DataAccess, and
 * turns them into tables, views, counts and HTML text ready for display. Most list methods build
 * an SQL condition string, load a joined table and pass it to FormatForDisplay, which adds text
 * and day-count columns row by row. The case-grouping methods then walk a sorted DataView of that
 * table and compare each row with the one before. Text arguments placed inside quoted literals go
 * through EscapeSqlLiteral first. FormatForDisplay adds columns, so it can run only once on a
 * given table.
 */
#region

using System;
using System.Data;
using System.Net;
using AnimalManager;
using DatabaseInteraction;
using IDManagement;
using Utilities;
using EnterpriseManager;

#endregion

namespace LifecycleManager
{
    /// <summary>
    /// Holds no fields, and every method builds its own DataAccess, so one instance can serve calls
    /// in any order.
    /// </summary>
    public class VetinaryList
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VetinaryList"/> class.
        /// </summary>
        public VetinaryList()
        {
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL literal.
        /// </summary>
        /// <param name="pValue">The value.</param>
        /// <returns></returns>
        private static string EscapeSqlLiteral(string pValue)
        {
            // Doubling each single quote keeps the value inside the surrounding quotes, so a'b
            // becomes a''b. Only quotes are changed, so % and _ keep their LIKE meaning. A null
            // value becomes an empty string, which inside LIKE '%{2}%' matches any non-null code.
            return pValue == null ? "" : pValue.Replace("'", "''");
        }

        /// <summary>
        /// Formats for display.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public void FormatForDisplay(ref DataTable dt)
        {
            // Columns.Add throws DuplicateNameException when a column of that name already exists.
            // The method must therefore run at most once per table, and callers that add their own
            // columns must use other names.
            dt.Columns.Add("QuantityUnitsText", typeof(string));
            dt.Columns.Add("DoneDateText", typeof(String));
            dt.Columns.Add("DateWithdrawalMilkText", typeof(string));
            dt.Columns.Add("DateWithdrawalMeatText", typeof(string));
            dt.Columns.Add("DateWithdrawalOtherText", typeof(string));
            dt.Columns.Add("DateWithdrawalOrganicText", typeof(string));
            dt.Columns.Add("DateTreatmentFinishedText", typeof(string));
            dt.Columns.Add("UdderQuarterText", typeof(string));
            dt.Columns.Add("SheepCategoryText", typeof(string));
            dt.Columns.Add("UnitsText", typeof(string));
            dt.Columns.Add("ActivityText", typeof(string));
            dt.Columns.Add("EditedText", typeof(String));
            dt.Columns.Add("ShortTag", typeof(int));
            dt.Columns.Add("FreezeBrandNo", typeof(int));
            dt.Columns.Add("MeatWithdrawalDaysLeft", typeof(int));
            dt.Columns.Add("MilkWithdrawalDaysLeft", typeof(int));
            dt.Columns.Add("OtherWithdrawalDaysLeft", typeof(int));
            dt.Columns.Add("OrganicWithdrawalDaysLeft", typeof(int));            
            dt.Columns.Add("HerdName", typeof(string));
            

            // Both lookups are created once per call and reused for every row. GetName turns a
            // row's trimmed code into the text stored in ActivityText or SheepCategoryText.
            ListManager veterinaryActivity = new ListManager("VetActivities");
            ListManager sheepCategoryActivity = new ListManager("SheepCategories");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow r = dt.Rows[i];
                // The day counts start at zero, so rows with no withdrawal date, a past date or no
                // medicine still hold a number rather than DBNull.
                r["MeatWithdrawalDaysLeft"] = 0;
                r["MilkWithdrawalDaysLeft"] = 0;
                r["OtherWithdrawalDaysLeft"] = 0;
                r["OrganicWithdrawalDaysLeft"] = 0;
               



                try
                {
                    // Unboxing to the enum throws if the column holds DBNull or a type that cannot
                    // unbox to it. The empty catch then leaves UdderQuarterText as DBNull, just as
                    // the NONE case does.
                    if (((eUdderQuarter)r["UdderQuarter"]) != eUdderQuarter.NONE)
                    {
                        r["UdderQuarterText"] = ((eUdderQuarter)r["UdderQuarter"]).ToString();
                    }
                }
                catch
                {
                }
                try
                {
                    // A tag or freeze brand that fails to convert is swallowed, leaving ShortTag
                    // and FreezeBrandNo as DBNull. The catch also covers tables that lack the
                    // NationalID or FreezeBrand column.
                    dt.Rows[i]["ShortTag"] = Animal.GetShortTag(dt.Rows[i]["NationalID"].ToString().Trim());
                    dt.Rows[i]["FreezeBrandNo"] =
                        Animal.GetOrderFreezeBrandNo(dt.Rows[i]["FreezeBrand"].ToString().Trim());
                }
                catch
                {
                }

                // DBNull.ToString() returns an empty string, so this test is true only when a
                // DoneDate is stored. Otherwise the event is shown by its due date as Due-
                // followed by the short date, and DueDate must then hold a DateTime or the cast
                // throws.
                if (r["DoneDate"].ToString().Trim() != "")
                {
                    DateTime date = (DateTime)r["DoneDate"];
                    r["DoneDateText"] = date.ToShortDateString();
                }
                else
                {
                    r["DoneDateText"] = "Due-" + ((DateTime)r["DueDate"]).ToShortDateString();
                }
                // Without a finish date, DateTreatmentFinishedText stays DBNull.
                if (r["DateTreatmentFinished"].ToString().Trim() != "")
                {
                    DateTime date = (DateTime)r["DateTreatmentFinished"];
                    r["DateTreatmentFinishedText"] = date.ToShortDateString();
                }

                // A non-zero MedicalStockID marks a treatment that used stock medicine. Such rows
                // get quantity and withdrawal texts, while all others get an activity name. The
                // unboxing needs the column to hold a long; DBNull or an int throws here and is
                // not caught.
                if ((long)r["MedicalStockID"] != 0)
                {
                    try
                    {

                        // Example: QuantityOfMedicine 5 with a unit enum named X gives the text 5
                        // X. If the conversion fails, the failure is logged and both unit texts
                        // stay DBNull.
                        eQuantityUnits Units = (eQuantityUnits)r["Units"];
                        string quantity = string.Format("{0} {1}", r["QuantityOfMedicine"], Units.ToString());
                        r["QuantityUnitsText"] = quantity;
                        r["UnitsText"] = Units.ToString();
                    }
                    catch (Exception ex)
                    {
                        string msg = String.Format("Error when converting unit {0} to enum ", r["Units"]);

                        // The ErrorLog instance is not kept, and the row carries on to its
                        // withdrawal dates.
                        new ErrorLog(ex, msg);
                    }

                    try
                    {
                        // A DBNull date makes the cast throw, which the catch turns into N/A.
                        // TimeSpan.Days drops the fraction, so a date 2 days 20 hours ahead shows
                        // 2 days left. A date less than one day ahead shows 0, like a past one.
                        DateTime date = (DateTime)r["DateWithdrawalMilk"];
                        r["DateWithdrawalMilkText"] = date.ToShortDateString();
                        if (date > DateTime.Now)
                        {
                            r["MilkWithdrawalDaysLeft"] = (date - DateTime.Now).Days;
                        }
                    }
                    catch
                    {
                        r["DateWithdrawalMilkText"] = "N/A";
                    }

                    try
                    {
                        // Meat withdrawal follows the milk pattern with its own fallback, so one
                        // missing date does not blank the others.
                        DateTime date = (DateTime)r["DateWithdrawalMeat"];
                        r["DateWithdrawalMeatText"] = date.ToShortDateString();
                        if (date > DateTime.Now)
                        {
                            r["MeatWithdrawalDaysLeft"] = (date - (DateTime.Now)).Days;
                        }
                    }
                    catch
                    {
                        r["DateWithdrawalMeatText"] = "N/A";
                    }

                    try
                    {
                        // Other withdrawal follows the same pattern, with its own N/A fallback.
                        DateTime date = (DateTime)r["DateWithdrawalOther"];
                        r["DateWithdrawalOtherText"] = date.ToShortDateString();
                        if (date > DateTime.Now)
                        {
                            r["OtherWithdrawalDaysLeft"] = (date - DateTime.Now).Days;
                        }
                    }
                    catch
                    {
                        r["DateWithdrawalOtherText"] = "N/A";
                    }

                    // Organic withdrawal is tested for an empty value instead of catching a failed
                    // cast. The days left and the text are both set only when a date is present.
                    if (r["DateWithdrawalOrganic"].ToString().Trim() != "")
                    {
                        DateTime date = (DateTime)r["DateWithdrawalOrganic"];
                        if (date > DateTime.Now)
                        {
                            r["OrganicWithdrawalDaysLeft"] = (date - DateTime.Now).Days;
                        }
                        r["DateWithdrawalOrganicText"] = date.ToShortDateString();
                    }
                    else
                    {
                        r["DateWithdrawalOrganicText"] = "N/A";
                    }
                }
                else
                {
                    // Non-medicine rows take their display name from the VetActivities list and
                    // overwrite the row's own Name. Later readers of Name, such as the HTML built
                    // in ListAnimalTreatmentEvents, therefore see the activity text. This step
                    // needs a Name column, since it is not inside a try.
                    r["ActivityText"] = veterinaryActivity.GetName(r["Activity"].ToString().Trim());
                    r["Name"] = r["ActivityText"];
                }

                // Any Superceded value other than the text 1, including DBNull, is shown as No.
                if( dt.Rows[i]["Superceded"].ToString().Trim() == "1")
                {
                    dt.Rows[i]["EditedText"] = "Yes";
                }
                else
                {
                    dt.Rows[i]["EditedText"] = "No";
                }


                try
                {
                    // Empty and 0 both mean no category and leave SheepCategoryText as DBNull.
                    // Lookup errors and a missing SheepCategory column are swallowed.
                    string sheepCategory = dt.Rows[i]["SheepCategory"].ToString().Trim();
                    if (sheepCategory != "" && sheepCategory != "0")
                    {
                        dt.Rows[i]["SheepCategoryText"] = sheepCategoryActivity.GetName(sheepCategory);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Lists all herd vetinary events.
        /// </summary>
        /// <param name="pHerdID">The p herd ID.</param>
        /// <returns></returns>
        public DataSet ListAllHerdVetinaryEvents(long pHerdID)
        {
            DataAccess dao = new DataAccess();
            // The condition starts with AND and is passed as extra conditions. It keeps animal
            // rows whose Superceded is 0 and pairs each lifecycle record with the treatment row of
            // the same event.
            string inner = "AND Animal.Superceded = '0' AND LifeCycleRecord.EventID = VetinaryTreatment.VetinaryEventID";
            // The trailing names include NationalID, FreezeBrand and SheepCategory, which
            // FormatForDisplay reads.
            dao.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal",
                "LifeCycleRecord", "VetinaryTreatment", inner, "NationalID", "FreezeBrand", "DateOfBirth", "DateOfMovement", "SheepCategory", "Sex", "JoinDate");

            DataTable dt = dao.ds.Tables[0];
            // FormatForDisplay changes the DataSet's first table in place, so the returned DataSet
            // carries the added text columns.
            FormatForDisplay(ref dt);
            return dao.ds;
        }


        /// <summary>
        /// Lists all herd vetinary events with med type.
        /// </summary>
        /// <param name="pHerdID">The p herd ID.</param>
        /// <returns></returns>
        public DataSet ListAllHerdVetinaryEventsWithMedType(long pHerdID)
        {
            DataAccess dao = new DataAccess();
            ListManager medTypes = new ListManager("MedicineTypes");
            // Table-qualified names limit the result to these columns plus all lifecycle and
            // treatment columns. MedicineType, Cost and QuantityPurchased feed the loop below.
            string [] columns = new string[]{"Animal.State","Animal.FreezeBrand","Animal.DateOfBirth","Animal.Sex","Animal.DateOfMovement",
                    "Animal.SheepCategory","LifeCycleRecord.*","VetinaryTreatment.*","MedicalStock.MedicineType","MedicalStock.Cost",
                    "MedicalStock.QuantityPurchased", "Animal.NationalID"
                   };
            string inner = "AND Animal.Superceded = '0' AND LifeCycleRecord.EventID = VetinaryTreatment.VetinaryEventID";

            dao.LoadTripleOuterJoinDatabaseTableSpecificColumns("InternalAnimalID", "LifecycleEventID", "MedicalStockID", "InternalHerdID", pHerdID, "Animal",
                "LifeCycleRecord", "VetinaryTreatment", "MedicalStock", inner, columns);

            DataTable dt = dao.ds.Tables[0];
            FormatForDisplay(ref dt);
            // These columns are added after FormatForDisplay and under names it does not use,
            // because a duplicate name would throw.
            dt.Columns.Add("MedicineTypeText");
            dt.Columns.Add("CostText");
            dt.Columns.Add("StateText");
            for(int i = 0; i< dt.Rows.Count; i++ )
            {
                DataRow r = dt.Rows[i];
                // StateText is the enum name of Animal.State, and a DBNull state throws here.
                r["StateText"] = ((AnimalManager.eAnimalState)r["State"]).ToString();
                // Only medicine rows get a type and a cost text; for all others both stay DBNull.
                if ((long)r["MedicalStockID"] != 0)
                {
                    r["MedicineTypeText"] = medTypes.GetName(r["MedicineType"].ToString().Trim());

                    // The cost text is the share of the purchase cost used by this treatment: Cost
                    // × QuantityOfMedicine ÷ QuantityPurchased. For example, 40 × 3 ÷ 12 gives
                    // 10.00. double.Parse uses the current culture, and a QuantityPurchased of 0
                    // is a double division by zero, which yields infinity or NaN text rather than
                    // an exception.
                    if (r["Cost"].ToString().Trim() != "")
                    {
                        r["CostText"] = string.Format("{0:F2}",
                                            double.Parse(r["Cost"].ToString().Trim()) *
                                            double.Parse(r["QuantityOfMedicine"].ToString().Trim()) /
                                            double.Parse(r["QuantityPurchased"].ToString().Trim()));
                    }
                }

            } 

            return dao.ds;
        }

        /// <summary>
        /// Lists the health events.
        /// </summary>
        /// <param name="pHerdID">The p herd ID.</param>
        /// <param name="pStartDate">The p start date.</param>
        /// <param name="pEndDate">The p end date.</param>
        /// <param name="pHealthCode">The p health code.</param>
        /// <returns></returns>
        public DataTable ListHealthEvents(long pHerdID,
                                           DateTime pStartDate,
                                           DateTime pEndDate,
                                           string pHealthCode)
        {
            DataAccess dao = new DataAccess();
            // The DoneDate bounds are inclusive at both ends and formatted with
            // SystemConstants.CULTURE. HealthCode must equal the escaped argument, with no
            // trimming or upper-casing done in this code.
            string inner = string.Format(
                "AND Animal.Superceded = '0' AND LifeCycleRecord.DoneDate >= '{0}' AND LifeCycleRecord.DoneDate <= '{1}' AND HealthCode = '{2}'" +
                "AND LifeCycleRecord.EventID = VetinaryTreatment.VetinaryEventID",
                pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE), EscapeSqlLiteral(pHealthCode));
            dao.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord", "VetinaryTreatment", inner, "NationalID", "FreezeBrand", "DateOfBirth", "DateOfMovement", "ElectronicID");

            DataTable dt = dao.ds.Tables[0];
            // Unlike the herd listing, this returns the formatted table itself rather than its
            // DataSet.
            FormatForDisplay(ref dt);

            return dt;
        }


        /// <summary>
        /// Lists the herd treatment events.
        /// </summary>
        /// <param name="pHerdID">The p herd ID.</param>
        /// <param name="pStartDate">The p start date.</param>
        /// <param name="pEndDate">The p end date.</param>
        /// <param name="pHealthCode">The p health code.</param>
        /// <param name="pDaysBetweenCases">The p days between cases.</param>
        /// <returns></returns>
        public DataView ListHerdTreatmentEvents(long pHerdID,
                                           DateTime pStartDate,
                                           DateTime pEndDate,
                                           string pHealthCode,
                                           int pDaysBetweenCases,
                                           out int pNoOfCases)
        {
            DataAccess dao = new DataAccess();
            // LIKE '%code%' matches any HealthCode that contains the argument, so a code of MAS
            // also matches longer codes that contain it. An empty argument matches every non-null
            // code.
            string inner = string.Format(
                 "AND Animal.Superceded = '0' AND LifeCycleRecord.DoneDate >= '{0}' AND LifeCycleRecord.DoneDate <= '{1}' AND HealthCode Like '%{2}%'" +
                 "AND LifeCycleRecord.EventID = VetinaryTreatment.VetinaryEventID",
                 pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE), EscapeSqlLiteral(pHealthCode));
            dao.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord", "VetinaryTreatment", inner, "NationalID", "FreezeBrand", "DateOfBirth", "DateOfMovement", "ElectronicID");

            DataTable dt = dao.ds.Tables[0];
            // CalvingDate and DaysInMilk are added before FormatForDisplay, under names it does
            // not add. The loop fills them only on the first row of each case.
            DataColumn CalvingDate = new DataColumn("CalvingDate", typeof(DateTime));
            dt.Columns.Add(CalvingDate);
            CalvingDate = new DataColumn("DaysInMilk", typeof(int));
            dt.Columns.Add(CalvingDate);
            FormatForDisplay(ref dt);
            DataView dv = new DataView(dt);

            // Sorting by animal and then date puts each animal's events together in time order.
            // The case loop depends on this to compare each row with the previous one.
            dv.Sort = "InternalAnimalID,DoneDate";
            pNoOfCases = 0;
            // These start values are never compared, because the first row always starts a case.
            DateTime dtLastEventDate = new DateTime(0);
            long lastAnimal = 0;
            for (int i = 0; i < dv.Count; i++)
            {
                bool isNewCase = true;
                if (i != 0)
                {
                    // A row continues the current case when it is the same animal and no more than
                    // pDaysBetweenCases whole days after the previous event, not after the case's
                    // first event. With 7, events on days 1, 6 and 12 form one case, while days 1
                    // and 9 form two. ts.Days truncates, so a gap of 7 days 20 hours counts as 7.
                    TimeSpan ts = (DateTime)dv[i]["DoneDate"] - dtLastEventDate;
                    if (ts.Days <= pDaysBetweenCases && lastAnimal == (long)dv[i]["InternalAnimalID"])
                    {  // there is no new case
                        isNewCase = false;
                    }
                }

                if (isNewCase)
                {
                    pNoOfCases++;

                    // The original notes are HTML-encoded and prefixed with the case number and a
                    // line break tag, so Notes is then HTML text. The change is written through
                    // the view into the underlying table.
                    dv[i]["Notes"] = " NEW CASE " + pNoOfCases + ":<br>" + WebUtility.HtmlEncode(dv[i]["Notes"].ToString());

                    // GetMostRecentCalf is asked only once per case and returns a date as text, or
                    // an empty string when there is none.
                    string calvingDate = BreedingEvent.GetMostRecentCalf((long)dv[i]["InternalAnimalID"],
                        (DateTime)dv[i]["DoneDate"]);

                    if (calvingDate != "")
                    {
                        try
                        {
                            DateTime dCalvingDate = DateTime.Parse(calvingDate);
                            // Only a calving strictly before the treatment date counts. DaysInMilk
                            // is the number of whole days between the two, so a calving 45 days
                            // and 3 hours earlier gives 45.
                            if (dCalvingDate < (DateTime)dv[i]["DoneDate"])
                            {
                                dv[i]["CalvingDate"] = dCalvingDate;
                                dv[i]["DaysInMilk"] = (int)((DateTime)dv[i]["DoneDate"] - dCalvingDate).Days;
                            }
                        }
                        catch
                        {
                            // Text that DateTime.Parse cannot read is rethrown as a plain
                            // Exception whose message is that text, which ends the whole listing.
                            throw new Exception(calvingDate);
                        }
                    }
                }

                // The previous date and animal are updated on every row, so each gap is measured
                // between consecutive events.
                dtLastEventDate = (DateTime)dv[i]["DoneDate"];
                lastAnimal = (long)dv[i]["InternalAnimalID"];
            }

            return dv;
        }

        /// <summary>
        /// Counts veterinary events per normalised HealthCode for a herd and an inclusive date
        /// range, returning one row per distinct code with its count.
        /// </summary>
        public DataTable BuildIllnessOccuranceTable(long pHerdID, DateTime pStartDate, DateTime pEndDate)
        {



            DataTable dtOccurances = new DataTable();

            DataColumn dcHealthCode = new DataColumn("HealthCode", typeof(string));
            dtOccurances.Columns.Add(dcHealthCode);

            DataColumn dcOccurances = new DataColumn("Occurances", typeof(int));
            dcOccurances.DefaultValue = 0;
            dtOccurances.Columns.Add(dcOccurances);

            // Unlike the other herd queries, this passes no health-code filter and no extra
            // columns, so every treatment in the window is counted.
            string inner = string.Format("AND Animal.Superceded = '0' AND " + "LifeCycleRecord.DoneDate >= '{0}' " + "AND LifeCycleRecord.DoneDate <= '{1}'" +
                                         "AND LifeCycleRecord.EventID = VetinaryTreatment.VetinaryEventID",
                                         pStartDate.ToString(SystemConstants.CULTURE),
                                         pEndDate.ToString(SystemConstants.CULTURE));

            DataAccess dao = new DataAccess();
            dao.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID",
                                            "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord",
                                            "VetinaryTreatment", inner);
            DataTable dt = dao.ds.Tables[0];

            // set everything to the same case
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Trimming, removing all spaces and upper-casing make codes such as mast itis and
                // MASTITIS identical. The change is made in the loaded table so the sort below
                // groups these variants. A DBNull code becomes an empty string and is counted as a
                // code of its own.
                dt.Rows[i]["HealthCode"] = dt.Rows[i]["HealthCode"].ToString().Trim().Replace(" ", "").ToUpper();

            }


            DataView dv = new DataView(dt);
            // After sorting, equal codes sit next to each other, so each run of equal values is
            // one group.
            dv.Sort = "HealthCode";

            // One pending row is filled and added at the end of each run, then replaced by a fresh
            // row. The row created after the last run is never added.
            DataRow drOccurance = dtOccurances.NewRow();

            int occurances = 0;
            for (int i = 0; i < dv.Count; i++)
            {

                occurances++;

                // A run ends on the last row or when the next code differs. For example, sorted
                // codes A, A, B give the rows (A, 2) and (B, 1). An empty table gives an empty
                // result.
                if (i + 1 >= dv.Count || dv[i + 1]["HealthCode"].ToString().Trim() != dv[i]["HealthCode"].ToString().Trim())
                {
                    drOccurance["HealthCode"] = dv[i]["HealthCode"].ToString().Trim();
                    drOccurance["Occurances"] = occurances;
                    dtOccurances.Rows.Add(drOccurance);
                    drOccurance = dtOccurances.NewRow();
                    occurances = 0;
                }

            }

            return dtOccurances;
        }

        /// <summary>
        /// Lists all the animals and the date for the health case that has occured at least the sent
        /// amount of times.
        /// </summary>
        /// <param name="pStartDate"></param>
        /// <param name="pEndDate"></param>
        /// <param name="pHealthCode"></param>
        /// <returns></returns>
        public DataTable ListMultipleOccurances(long pHerdID, DateTime pStartDate, DateTime pEndDate,
                                                 string pHealthCode, int pTimes)
        {
            DataTable dtMultiple = new DataTable();

            DataColumn dcAnimalID = new DataColumn("InternalAnimalID", typeof(long));
            dtMultiple.Columns.Add(dcAnimalID);

            DataColumn dcNationalID = new DataColumn("NationalID", typeof(string));
            dtMultiple.Columns.Add(dcNationalID);

            DataColumn dcOccuranceDate = new DataColumn("DoneDate", typeof(DateTime));
            dtMultiple.Columns.Add(dcOccuranceDate);

            DataAccess dao = new DataAccess();
            // Only animals whose State equals the integer of eAnimalState.ALIVE are included, and
            // the health code must match exactly.
            string inner = string.Format(
                 "AND Animal.Superceded = '0' AND LifeCycleRecord.DoneDate >= '{0}' AND LifeCycleRecord.DoneDate <= '{1}' AND HealthCode = '{2}' " +
                 "and Animal.State = {3}" +
                "AND LifeCycleRecord.EventID = VetinaryTreatment.VetinaryEventID",
                 pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE), EscapeSqlLiteral(pHealthCode), (int)AnimalManager.eAnimalState.ALIVE);

            dao.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pHerdID, "Animal", "LifeCycleRecord", "VetinaryTreatment", inner, "NationalID", "FreezeBrand", "DateOfBirth", "DateOfMovement", "ElectronicID");

            DataTable dt = dao.ds.Tables[0];

            DataView dv = new DataView(dt);

            // Sorting by animal and then DoneDate makes each animal's events adjacent and in
            // ascending order. The last row of each run therefore holds that animal's latest
            // event.
            dv.Sort = "InternalAnimalID,DoneDate";

            int occurances = 0;

            // find the number of occurance for each animal normall the number of times this shoul come
            // up is 1 but there can be less.
            for (int i = 0; i < dv.Count; i++)
            {
                // The date is read on every row, so the value kept when a run ends is the latest
                // one.
                DateTime dtOccuranceDate = (DateTime)dv[i]["DoneDate"];
                long lAnimalID = (long)dv[i]["InternalAnimalID"];

                occurances++;

                // if this is the last one or it is not the same being we have finished the records
                // for that animal
                if (i + 1 >= dv.Count || (long)dv[i + 1]["InternalAnimalID"] != lAnimalID)
                {
                    // Animals with at least pTimes events are listed. With pTimes 2, an animal
                    // with 3 events becomes one row whose NationalID is the trimmed ID followed by
                    // x3, and whose DoneDate is the third event's. A pTimes of 1 or less lists
                    // every animal found.
                    if (occurances >= pTimes)
                    {
                        DataRow drAnimal = dtMultiple.NewRow();
                        drAnimal["NationalID"] = String.Format("{0} x{1}", dv[i]["NationalID"].ToString().Trim(),
                                                               occurances);
                        drAnimal["InternalAnimalID"] = dv[i]["InternalAnimalID"];
                        drAnimal["DoneDate"] = dtOccuranceDate;

                        dtMultiple.Rows.Add(drAnimal);

                    }

                    // The count restarts for each animal, whether or not that animal was listed.
                    occurances = 0;
                }


            }

            return dtMultiple;
        }







        /// <summary>
        /// Medicine that has no relation to a particular animal
        /// </summary>
        /// <param name="pEnterpriseID"></param>
        /// <returns></returns>
        public DataSet ListNonSpecificVetinaryEvents(long pEnterpriseID)
        {
            DataAccess dao = new DataAccess();

            // The join starts from MedicalStock, filters on EnterpriseID and passes no extra
            // conditions. No Animal table is part of this join.
            dao.LoadDoubleJoinDatabaseTable("MedicalStockID", "LifecycleEventID", "EnterpriseID",
                pEnterpriseID, "MedicalStock", "VetinaryTreatment", "LifeCycleRecord", "");

            DataTable dt = dao.ds.Tables[0];
            // FormatForDisplay's udder, tag and sheep category steps sit inside empty catches, so
            // columns this join lacks leave those texts DBNull.
            FormatForDisplay(ref dt);
            return dao.ds;
        }

        /// <summary>
        /// Lists the veterinary events of an animal
        /// </summary>
        /// <param name="pAnimalID"></param>
        /// <returns></returns>
        public DataSet ListAnimalVetinaryEvents(long pAnimalID)
        {
            string t2 = "LifeCycleRecord";
            string t3 = "VetinaryTreatment";
            string iColumn = "InternalAnimalID";
            string jColumn = "LifecycleEventID";

            DataAccess dao = new DataAccess();


            // The animal filter is passed as A.InternalAnimalID, so A is the table holding the
            // animal ID, Superceded and EventID, and B holds VetinaryEventID. Animal itself is not
            // joined here.
            string inner = "AND A.Superceded = '0' AND A.EventID = B.VetinaryEventID";
            dao.LoadJoinDatabaseTable(jColumn, "A." + iColumn, pAnimalID, t2, t3, inner);

            DataTable dt = dao.ds.Tables[0];
            FormatForDisplay(ref dt);

            return dao.ds;
        }

        /// <summary>
        /// Lists the veterinary events of an animal
        /// </summary>
        /// <param name="pAnimalID"></param>
        /// <returns></returns>
        public DataSet ListDoneAnimalVetinaryEvents(long pAnimalID)
        {
            string t2 = "LifeCycleRecord";
            string t3 = "VetinaryTreatment";
            string iColumn = "InternalAnimalID";
            string jColumn = "LifecycleEventID";

            DataAccess dao = new DataAccess();


            // This adds A.State equal to the integer of eAnimalState.DONE to the condition used by
            // ListAnimalVetinaryEvents, so only records in that state are listed.
            string inner = string.Format("AND A.Superceded = '0' AND A.EventID = B.VetinaryEventID and A.State = {0}", (int)AnimalManager.eAnimalState.DONE);
            dao.LoadJoinDatabaseTable(jColumn, "A." + iColumn, pAnimalID, t2, t3, inner);

            DataTable dt = dao.ds.Tables[0];
            FormatForDisplay(ref dt);

            return dao.ds;
        }


        /// <summary>
        /// Lists the animal treatment events.
        /// </summary>
        /// <param name="pAnimalID">The p animal ID.</param>
        /// <param name="pDaysBack"></param>
        /// <param name="pHealthCode">The p health code.</param>
        /// <param name="pDaysBetweenCases">The p days between cases.</param>
        /// <param name="pNoOfCases">The p no of cases.</param>
        /// <param name="pHtmlFormated">The p HTML formated.</param>
        /// <returns></returns>
        public DataView ListAnimalTreatmentEvents(long pAnimalID, int pDaysBack, string pHealthCode, int pDaysBetweenCases, out int pNoOfCases, out string pHtmlFormated)
        {
            // The window runs from pDaysBack days before now up to now; for example, 30 gives the
            // last 30 days. The two DateTime.Now calls are separate, so the bounds can differ by
            // the time between them.
            return ListAnimalTreatmentEvents(pAnimalID, DateTime.Now.AddDays(-pDaysBack), DateTime.Now, pHealthCode, pDaysBetweenCases, out pNoOfCases, out pHtmlFormated);
        }

        /// <summary>
        /// Lists the animal treatment events.
        /// </summary>
        /// <param name="pAnimalID">The p animal ID.</param>
        /// <param name="pHealthCode">The p health code.</param>
        /// <param name="pDaysBetweenCases">The p days between cases.</param>
        /// <param name="pNoOfCases">The p no of cases.</param>
        /// <param name="pHtmlFormated">The p HTML formated.</param>
        /// <returns></returns>
        public DataView ListAnimalTreatmentEvents(long pAnimalID, DateTime pFrom, DateTime pTo, string pHealthCode, int pDaysBetweenCases, out int pNoOfCases, out string pHtmlFormated)
        {
            string t2 = "LifeCycleRecord";
            string t3 = "VetinaryTreatment";
            string iColumn = "InternalAnimalID";
            string jColumn = "LifecycleEventID";

            DataAccess dao = new DataAccess();


            // The date bounds are inclusive, and the health code is a contained-text LIKE match,
            // as in the herd treatment listing.
            string inner = string.Format("AND A.Superceded = '0' AND A.DoneDate >= '{0}' AND A.DoneDate <= '{1}' " +
                				 " AND B.HealthCode like '%{2}%' AND A.EventID = B.VetinaryEventID", pFrom.ToString(SystemConstants.CULTURE), pTo.ToString(SystemConstants.CULTURE), EscapeSqlLiteral(pHealthCode));

            dao.LoadJoinDatabaseTable(jColumn, "A." + iColumn, pAnimalID, t2, t3, inner);

            DataTable dt = dao.ds.Tables[0];
            FormatForDisplay(ref dt);

            DataView dv = new DataView(dt);
            // Rows are newest first, so each gap is the previous (later) date minus the current
            // one and is never negative.
            dv.Sort = "DoneDate desc";
            pNoOfCases = 0;
            pHtmlFormated = "";
            DateTime dtLastEventDate = new DateTime(0);
            for (int i = 0; i < dv.Count; i++)
            {
                // A new case starts on the first row, or when the gap to the previous event is
                // more than pDaysBetweenCases whole days. With 7, events on the 20th, 15th and 1st
                // give CASE 1 for the first two and CASE 2 for the 1st.
                if (i == 0 || (dtLastEventDate - (DateTime)dv[i]["DoneDate"]).Days > pDaysBetweenCases)
                {
                    pNoOfCases++;
                    pHtmlFormated = pHtmlFormated + "CASE " + pNoOfCases + ":<br>";
                }


                dtLastEventDate = (DateTime)dv[i]["DoneDate"];
                // Each event adds one HTML line made of the quantity, name, date text, health
                // code, udder quarter and notes, each HTML-encoded. The text columns come from
                // FormatForDisplay, so it must run before this loop.
                pHtmlFormated = pHtmlFormated + string.Format("{0} {1} {2} {3} {4} {5}<br>",
                                                              WebUtility.HtmlEncode(dv[i]["QuantityUnitsText"].ToString().Trim()),
                                                              WebUtility.HtmlEncode(dv[i]["Name"].ToString().Trim()),
                                                              WebUtility.HtmlEncode(dv[i]["DoneDateText"].ToString().Trim()),
                                                              WebUtility.HtmlEncode(dv[i]["HealthCode"].ToString().Trim()),
                                                              WebUtility.HtmlEncode(dv[i]["UdderQuarterText"].ToString().Trim()),
                                                              WebUtility.HtmlEncode(dv[i]["Notes"].ToString().Trim()));
            }


            return dv;
        }

        /// <summary>
        /// Views the vetinary event.
        /// </summary>
        /// <param name="pVetinaryEventID">The p vetinary event ID.</param>
        /// <returns></returns>
        public DataRow ViewVetinaryEvent(long pVetinaryEventID)
        {


            DataAccess dao = new DataAccess();

            string inner = "AND B.Superceded = 0";
            // The ID is matched against VetinaryEventID. The B.Superceded condition applies to the
            // second table passed, LifeCycleRecord.
            dao.LoadJoinDatabaseTable("LifecycleEventID", "VetinaryEventID", pVetinaryEventID, "VetinaryTreatment", "LifeCycleRecord", inner);

            // The message is built before CheckSingleRow, using the number of rows the query
            // returned.
            string msg = String.Format("Problem with no of row with Lifecycle ID {0} rows {1}", pVetinaryEventID, dao.ds.Tables[0].Rows.Count);

            dao.CheckSingleRow(msg);

            DataTable dt = dao.ds.Tables[0];
            FormatForDisplay(ref dt);
            // Rows[0] needs at least one row, and on an empty table the indexer throws
            // IndexOutOfRangeException. The returned row belongs to a table that FormatForDisplay
            // has extended, so it carries the display columns.
            return dt.Rows[0];

        }
    }
}
