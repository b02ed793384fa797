/*
 * Builds DataTables of fields, grazing assignments, field history, soil analyses, crop
 * recommendations and application stock for one enterprise, and adds human-readable text columns
 * for display. The constructor you choose sets the filter: a single field ID, or a colon-separated
 * group of field IDs turned into an SQL fragment. Each list method loads rows through a new
 * DataAccess and then passes the table to one or more Format...ForDisplay methods, which add named
 * columns and fill them row by row from ListManager lookups and enum names. Because adding a
 * column whose name already exists throws, each formatter can run only once per table.
 * ListNutrientStatus combines ListRecommendations with totalAppliedNutrients, and
 * ListFormattedFieldHistory turns ListFieldHistory into HTML.
 */
using System;
using System.Net;

using Utilities;
using DatabaseInteraction;
using IDManagement;
using System.Data;


namespace FieldRecordManager
{
    public class FieldCollection
    {
        /// <summary>
        /// Enterprise that scopes every enterprise-wide query; 0 means it was not supplied, and the
        /// grazing and listing methods still run with it.
        /// </summary>
        private long enterpriseID = 0;
        /// <summary>
        /// Set only by the two-argument constructor; ListFieldHistory, ListSoilAnalysis and
        /// totalAppliedNutrients filter on it, so with the other constructors they query field 0.
        /// </summary>
        private long internalFieldID = 0;
        /// <summary>
        /// Filter fragment appended to group queries; it stays empty unless the field-group
        /// constructor ran, which is what the group list methods test for.
        /// </summary>
        private string fieldGroupSQLWhere = "";

        public FieldCollection(long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }

        public FieldCollection(long pEnterpriseID, long pFieldID)
        {
            enterpriseID = pEnterpriseID;
            internalFieldID = pFieldID;
        }

        public FieldCollection(long pEnterpriseID, string pFieldGroup)
        {
            enterpriseID = pEnterpriseID;

            char[] delimiter = { ':' };
            // Splitting a null pFieldGroup throws here, before any state beyond enterpriseID is
            // set.
            string[] splitgroup = pFieldGroup.Split(delimiter);
            fieldGroupSQLWhere = "AND (";
            string separator = "";
            // Tokens that do not parse as long are skipped silently. For example, "3:7:x" gives
            // "AND ( Field.InternalFieldID = 3 OR Field.InternalFieldID = 7)". If no token parses,
            // the result is "AND ()".
            for(int i = 0; i < splitgroup.Length; i++)
            {
                long fieldID;
                if (long.TryParse(splitgroup[i], out fieldID))
                {
                    fieldGroupSQLWhere += string.Format("{0} Field.InternalFieldID = {1}", separator, fieldID);
                    // The separator is empty for the first ID that parses and " OR" for each later
                    // one, so the terms join without a leading OR.
                    separator = " OR";
                }
            }
            fieldGroupSQLWhere += ")";
        }

        #region manage events
        //---------- GRAZING PLAN SPECIFIC ------------------------------
        public DataTable BuildAvailableFieldList(DateTime pStartDate, int pNoOfDays)
        {
            if (enterpriseID == 0) { ErrorLog elog = new ErrorLog(new Exception(), "No enterpriseID set"); }

            // Produces one row per field per day plus a final placeholder row. For example, 3
            // fields over 7 days give 22 rows.
            DataTable fieldDT = new DataTable();
            int i = 0; DataRow newRow = null;
            fieldDT.Columns.Add("Date", typeof(DateTime));
            fieldDT.Columns.Add("InternalFieldID", typeof(Int64));
            fieldDT.Columns.Add("Name", typeof(System.String));
            fieldDT.Columns.Add("NameAvailable", typeof(System.String));
            fieldDT.Columns.Add("Available", typeof(System.Double));
            fieldDT.Columns.Add("GrazingGroup", typeof(System.Int32));

            PastureMonitor pm = new PastureMonitor(enterpriseID);
            
            // The field list covers the two months ending at pStartDate. Its LastCover, Rate and
            // FieldSizeHa columns must hold doubles for the unboxing casts below to succeed.
            DataView dv = new DataView(pm.ListFields(pStartDate.AddMonths(-2), pStartDate)); // go back two months

            for (i = 0; i < dv.Count; i++) // for each field
            {
                // j is the day offset from pStartDate, and it also multiplies the daily growth
                // rate on the projected-cover line.
                for (int j = 0; j < pNoOfDays; j++)
                {
                    newRow = fieldDT.NewRow();
                    newRow["Date"] = pStartDate.AddDays(j);
                    newRow["InternalFieldID"] = dv[i]["InternalFieldID"];
                    newRow["Name"] = dv[i]["Name"];
                    newRow["GrazingGroup"] = dv[i]["GrazingGroup"];

                    // Projected cover is (LastCover + j × Rate) × FieldSizeHa. With LastCover
                    // 2000, Rate 50, size 4 and j = 2, that is (2000 + 100) × 4 = 8400. Day 0 uses
                    // LastCover unchanged.
                    newRow["Available"] = ((double)dv[i]["LastCover"] + (j * (double)dv[i]["Rate"])) * (double)dv[i]["FieldSizeHa"];

                    // The f0 format drops decimals, so a field named North with 8400.6 available
                    // shows as "North(8401)".
                    newRow["NameAvailable"] = string.Format("{0}({1:f0})", dv[i]["Name"], (double)newRow["Available"]);
                    fieldDT.Rows.Add(newRow);

                }//eo:: day
            }//eo:: field

            //add last "no grazing row"
            newRow = fieldDT.NewRow();
            // The placeholder row leaves Date, Name, Available and GrazingGroup as DBNull. Its ID
            // of 0 is the same value GetbyGrazingGroup returns when no field is assigned.
            newRow["InternalFieldID"] = 0;
            newRow["NameAvailable"] = "Please Select";
            fieldDT.Rows.Add(newRow);

            return fieldDT;
        }

        public DataTable BuildFieldAssignmentList(DateTime pStartDate, int pNoOfDays, long pInternalHerdID)
        {
            if (enterpriseID == 0)
            {
                ErrorLog elog = new ErrorLog(new Exception(), "No enterpriseID set");
            }

            // The short date string is parsed again later with a time appended, so
            // ToShortDateString and DateTime.Parse must use the same current culture for the round
            // trip to work.
            string filterDate = pStartDate.ToShortDateString();
            DataTable groupCrossTab = new DataTable();
            groupCrossTab.Columns.Add("Date", typeof(DateTime));
            groupCrossTab.Columns.Add("DateText", typeof(String));

            // Each herd group from HerdGroupType.V1 to V6 inclusive gets an AM and a PM column,
            // numbered from 1: (V1 + 1) − V1 = 1 gives "Group 1 AM". These columns have no type,
            // so they are string columns, and the field IDs stored in them become text.
            for (int i = (int)HerdGroupType.V1; i <= (int)HerdGroupType.V6; i++)
            {
                groupCrossTab.Columns.Add(string.Format("Group {0} AM", (i + 1) - (int)HerdGroupType.V1));
                groupCrossTab.Columns.Add(string.Format("Group {0} PM", (i + 1) - (int)HerdGroupType.V1)); // column for the second grazing of the day
            }

            for (int j = 0; j < pNoOfDays; j++)
            {
                DataRow dr = groupCrossTab.NewRow();
                dr["Date"] = pStartDate.AddDays(j);
                dr["DateText"] = pStartDate.AddDays(j).ToShortDateString();

                // The lookups use the exact instants 08:00 and 17:00 of day j. A history entry
                // that starts at any other time on that day does not match the equality filter in
                // GetbyGrazingGroup.
                DateTime morning = DateTime.Parse(filterDate + " 08:00:00").AddDays(j);
                DateTime night = DateTime.Parse(filterDate + " 17:00:00").AddDays(j);

                for (int i = (int)HerdGroupType.V1; i <= (int)HerdGroupType.V6; i++)
                {
                    // Each cell holds the InternalFieldID of the field where that group's activity
                    // started at that instant, or 0 if there is none. This costs one database
                    // query per cell, which is two per group per day.
                    dr[string.Format("Group {0} AM", (i + 1) - (int)HerdGroupType.V1)] = this.GetbyGrazingGroup(enterpriseID, i, morning);
                    dr[string.Format("Group {0} PM", (i + 1) - (int)HerdGroupType.V1)] = this.GetbyGrazingGroup(enterpriseID, i, night);
                }
                groupCrossTab.Rows.Add(dr);
            }

            return groupCrossTab;
        }

        private long GetbyGrazingGroup(long pEnterpriseID, int pGrazingGroup, DateTime pDateTime)
        {
            long fieldID = 0;

            // DateActivityStarted is compared for equality with the instant formatted in
            // SystemConstants.CULTURE. The B prefix refers to the second table of the join,
            // FieldHistory.
            string SQLWhere = string.Format("AND B.GrazingGroup = {0} and DateActivityStarted = '{1}'", pGrazingGroup,
                pDateTime.ToString(SystemConstants.CULTURE));

            DataAccess objData = new DataAccess();
            // Joins Field to FieldHistory on InternalFieldID, restricted to the enterprise and to
            // the grazing-group and start-time filter.
            objData.LoadJoinDatabaseTable("InternalFieldID", "EnterpriseID", pEnterpriseID, "Field", "FieldHistory", SQLWhere);

            if (objData.ds.Tables[0].Rows.Count == 0)
            {
                return fieldID; //is zero!!
            }

            // When rows exist, CheckSingleRow receives a message naming the enterprise, group and
            // time. The first row's field ID is then used.
            objData.CheckSingleRow(string.Format("Viewing history info for {0} {1} {2}", pEnterpriseID, pGrazingGroup, pDateTime));
            fieldID = (long)objData.ds.Tables[0].Rows[0]["InternalFieldID"];

            return fieldID;
        }

        //----------- FIELD SPECIFIC ------------------------------
        public string ListFormattedFieldHistory(bool pWithLink)
        {
            // Builds an HTML fragment from this field's history, newest first. It reads text
            // columns that only exist after ListFieldHistory has run both the history and stock
            // formatters, so it needs the single-field constructor.
            string formattedHist = "";
            DataView hist = new DataView(this.ListFieldHistory());
            hist.Sort = "DateActivityStarted desc";
            for (int j = 0; j < hist.Count; j++)
            {
                if (pWithLink)
                {
                    // Query-string values are URI-escaped and then HTML-encoded for the attribute.
                    // The visible link text is the start date, HTML-encoded.
                    formattedHist += string.Format("<a href=\"EditFieldApplication.aspx?Action=2&FieldID={0}&Type={1}&FieldEventID={2}\" >{3}</a>",
                                                    htmlText(Uri.EscapeDataString(Convert.ToString(hist[j]["InternalFieldID"]))),
                                                    htmlText(Uri.EscapeDataString(Convert.ToString(hist[j]["ApplicationTypeText"]))),
                                                    htmlText(Uri.EscapeDataString(Convert.ToString(hist[j]["FieldEventID"]))),
                                                    htmlText(hist[j]["DateStartedText"]));
                }
                else
                {
                    formattedHist += htmlText(hist[j]["DateStartedText"]);
                }

                // CropText is DBNull when the crop type is 0; htmlText turns that into an empty
                // string, leaving just the comma.
                formattedHist += htmlText(hist[j]["CropText"]) + ",";
                // Rows without stock are plain activities or farm manure and show activity, manure
                // and quantity. Stock rows show type, product name, NPK and quantity. Every entry
                // ends with two line breaks.
                if ((long)hist[j]["ApplicationStockID"] == 0)//normal activity
                {

                    formattedHist += htmlText(hist[j]["ActivityText"]) + htmlText(hist[j]["FarmManureText"]) + htmlText(hist[j]["QuantityAppliedText"]) + "</br>";
                }
                else//spray or fert app
                {
                    formattedHist += htmlText(hist[j]["ApplicationTypeText"]) + ",";
                    formattedHist += htmlText(hist[j]["Name"]) + ",";
                    formattedHist += htmlText(hist[j]["NPKText"]) + ",";
                    formattedHist += htmlText(hist[j]["QuantityAppliedText"]) + "</br>";
                }
                formattedHist += "</br>";

            }
            return formattedHist;
        }

        private static string htmlText(object pValue)
        {
            // Convert.ToString returns an empty string for null and DBNull, so missing cells
            // render as nothing instead of throwing.
            return WebUtility.HtmlEncode(Convert.ToString(pValue));
        }

        public DataTable ListRecommendations(long pSoilAnalysisID)
        {
            DataAccess objData = new DataAccess();

            // Loads every CropRecommendation row for the soil analysis.
            // FormatRecommendationsForDisplay then adds CropText to that same table object, which
            // is why the method returns objData.ds.Tables[0] and still gets the extra column.
            objData.LoadDatabaseTable("SoilAnalysisID", pSoilAnalysisID, "CropRecommendation");

            //extra processing - as done for fieldhist
            DataTable dt = objData.ds.Tables[0];
            FormatRecommendationsForDisplay(ref dt);
            return objData.ds.Tables[0];
        }

        private void totalAppliedNutrients(int pCrop, int pHarvestYear, out double n, out double p, out double k, out double lime, out double sulphur, out double mg, eFertiliserUnitType pRefType)
        {
            // Each output is zeroed first, so a crop and year with no matching applications report
            // 0 for every nutrient.
            n = 0;
            p = 0;
            k = 0;
            lime = 0;
            sulphur = 0;
            mg = 0;

            // The placeholder order is not sequential: {0} is the crop, {3} the harvest year, and
            // {1}, {2} and {4} the fertiliser, spray and lime type codes.
            string SQLWhere = string.Format("AND CropType = '{0}' and HarvestYear = '{3}' and (Type = '{1}' or Type = '{2}' or Type = '{4}')", pCrop, (int)eApplicationType.Fertiliser, (int)eApplicationType.Spray, pHarvestYear, (int)eApplicationType.Lime);

            DataAccess objData = new DataAccess();
            // Joins this field's FieldHistory rows to the ApplicationStock they used, so each row
            // carries both the applied quantity and the product's nutrient content.
            objData.LoadJoinDatabaseTable("ApplicationStockID", "InternalFieldID", internalFieldID, "FieldHistory", "ApplicationStock", SQLWhere);

            DataTable dt = objData.ds.Tables[0];

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                eFertiliserUnitType unit = (eFertiliserUnitType)dt.Rows[i]["UnitsApplied"];
                // Converts from the unit the row was applied in to pRefType, so every total is
                // expressed in the recommendation's unit.
                double conversion = FieldRecordingConstants.GetConversionRate(pRefType, unit);
                double amountApplied = (double)dt.Rows[i]["QuantityApplied"];
                // amounts are converted into the reference unit passed in
                n += (double)dt.Rows[i]["N"] * conversion * amountApplied;
                p += (double)dt.Rows[i]["P"] * conversion * amountApplied;
                k += (double)dt.Rows[i]["K"] * conversion * amountApplied;
                sulphur += (double)dt.Rows[i]["S"] * conversion * amountApplied;
                mg += (double)dt.Rows[i]["M"] * conversion * amountApplied;
                if ((eApplicationType)dt.Rows[i]["Type"] == eApplicationType.Lime)
                    lime += (double)dt.Rows[i]["QuantityApplied"];//all lime units should be pH

            }


        }

        //throws an exception if no records
        public DataTable ListNutrientStatus(long pSoilAnalysisID)
        {
            DataTable dt = ListRecommendations(pSoilAnalysisID);

            // These columns are added to the table ListRecommendations returns, which already has
            // CropText.
            dt.Columns.Add("NStatus", typeof(String));
            dt.Columns.Add("PStatus", typeof(String));
            dt.Columns.Add("KStatus", typeof(String));
            dt.Columns.Add("LimeStatus", typeof(String));
            dt.Columns.Add("SulphurStatus", typeof(String));
            dt.Columns.Add("MgStatus", typeof(String));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                double N, P, K, lime, sulphur;
                double mag = 0;
                // Uses each recommendation row's crop, harvest year and Units as the reference
                // unit. This runs one query per recommendation row.
                totalAppliedNutrients((int)dt.Rows[i]["CropType"], (int)dt.Rows[i]["HarvestYear"], out N, out P, out K, out lime, out sulphur, out mag, (eFertiliserUnitType)dt.Rows[i]["Units"]);
                // Each status reads "recommended:applied", for example "120:85.5". A DBNull
                // recommendation concatenates as empty and gives ":85.5".
                dt.Rows[i]["NStatus"] = dt.Rows[i]["N"] + ":" + N.ToString();
                dt.Rows[i]["PStatus"] = dt.Rows[i]["P"] + ":" + P.ToString();
                dt.Rows[i]["KStatus"] = dt.Rows[i]["K"] + ":" + K.ToString();
                dt.Rows[i]["LimeStatus"] = dt.Rows[i]["Lime"] + ":" + lime.ToString();
                dt.Rows[i]["SulphurStatus"] = dt.Rows[i]["Sulphur"] + ":" + sulphur.ToString();
                dt.Rows[i]["MgStatus"] = dt.Rows[i]["Mg"] + ":" + mag.ToString();
            }

            return dt;
        }

        public DataTable ListSingleSoilAnalysis(long pSoilAnalysisID)
        {
            DataAccess objData = new DataAccess();

            objData.LoadDatabaseTable("SoilAnalysisID", pSoilAnalysisID, "SoilAnalysis");
            // Passes CheckSingleRow a message that names the soil analysis ID.
            objData.CheckSingleRow(string.Format("Multiple entries for soil analysis ID {0}", pSoilAnalysisID));

            //extra processing - as done for fieldhist
            DataTable dt = objData.ds.Tables[0];
            FormatSoilAnalysisForDisplay(ref dt);
            return objData.ds.Tables[0];
        }

        public DataTable ListSoilAnalysis()
        {
            DataAccess objData = new DataAccess();
            // Loads the soil analyses for the field chosen by the two-argument constructor.
            objData.LoadDatabaseTable("InternalFieldID", internalFieldID, "SoilAnalysis");
            //extra processing - as done for fieldhist
            DataTable soilAnalysisFormatted = objData.ds.Tables[0];
            FormatSoilAnalysisForDisplay(ref soilAnalysisFormatted);
            return objData.ds.Tables[0];
        }

        public DataTable ListGroupSoilAnalysis()
        {
            if (fieldGroupSQLWhere == "")
            {
                ErrorLog log = new ErrorLog(new Exception(), "Field Group SQL string not set");
            }

            // Rewrites the fragment to use the first joined table's alias A and adds an extra
            // opening bracket. "AND ( Field.InternalFieldID = 3)" becomes "AND ( (
            // A.InternalFieldID = 3)".
            string groupSQLWhere = fieldGroupSQLWhere.Replace("Field.", "A.");
            groupSQLWhere = groupSQLWhere.Replace("AND", "AND (");

            DataAccess objData = new DataAccess();
            // The appended ")" closes the bracket added by the second Replace, so the filter stays
            // balanced.
            objData.LoadJoinDatabaseTable("InternalFieldID", "EnterpriseID", enterpriseID, "Field", "SoilAnalysis", groupSQLWhere + ")");

            DataTable dt = objData.ds.Tables[0];
            FormatSoilAnalysisForDisplay(ref dt);

            return dt;
        }

        public DataTable ListGroupSoilAnalysisWithRec()
        {
            if (fieldGroupSQLWhere == "")
            {
                ErrorLog log = new ErrorLog(new Exception(), "Field Group SQL string not set");
            }

            DataAccess objData = new DataAccess();
            // Joins Field to SoilAnalysis on InternalFieldID and then to CropRecommendation on
            // SoilAnalysisID, using the fragment unchanged with its Field. prefix.
            objData.LoadDoubleJoinDatabaseTable("InternalFieldID", "SoilAnalysisID", "EnterpriseID", enterpriseID, "Field",
                                    "SoilAnalysis", "CropRecommendation", fieldGroupSQLWhere);

            DataTable dt = objData.ds.Tables[0];

            FormatSoilAnalysisForDisplay(ref dt);
            // The two formatters add different columns (TestTitleText and CropText), so applying
            // both to one table is allowed.
            FormatRecommendationsForDisplay(ref dt);

            return dt;
        }

        public DataTable ListGroupFieldHistory()
        {
            if(fieldGroupSQLWhere =="")
            {
                ErrorLog log = new ErrorLog(new Exception(), "Field Group SQL string not set");
            }

            DataAccess objData = new DataAccess();

            // Joins Field, FieldHistory and ApplicationStock for the enterprise, filtered by the
            // field group. History rows without stock carry an ApplicationStockID of 0, which both
            // formatters branch on.
            objData.LoadDoubleInnerOuterJoinDatabaseTable("InternalFieldID", "ApplicationStockID", "Field.EnterpriseID", enterpriseID,
                                            "Field", "FieldHistory", "ApplicationStock", fieldGroupSQLWhere);

            DataTable dt = objData.ds.Tables[0];

            // The history formatter runs before the stock formatter. Each adds its own set of
            // columns, and neither reads a column the other adds.
            this.FormatFieldHistoryForDisplay(ref dt);
            this.FormatApplicationStockForDisplay(ref dt);

            //debug:: horrible hack overwritting my DT.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["AppName"] = dt.Rows[i][31]; //dt.Rows[i][31] may not always be 31 !!!!
            }

            return dt;
        }

        public DataTable ListFieldHistory()
        {
            if (internalFieldID == 0)
            {
                ErrorLog log = new ErrorLog(new Exception(), "Internal Field ID not set");
            }

            DataAccess objData = new DataAccess();
            // Same three-table join as the group history, but keyed on Field.InternalFieldID =
            // internalFieldID with no extra filter.
            objData.LoadDoubleInnerOuterJoinDatabaseTable("InternalFieldID", "ApplicationStockID", "Field.InternalFieldID", internalFieldID,
                                            "Field", "FieldHistory", "ApplicationStock", "");

            DataTable dt = objData.ds.Tables[0];

            this.FormatFieldHistoryForDisplay(ref dt);
            this.FormatApplicationStockForDisplay(ref dt);

            return objData.ds.Tables[0];
        }

        //------------------------ METHODS TO LIST RETURN ALL FIELDS FOR AN ENTERPRISE REGARDLESS OF PERMISSIONS --------------

        public DataTable ListAllFields()
        {
            DataSet fieldDataSet = new DataSet();

            DataAccess objData = new DataAccess();
            // Loads every field of the enterprise. FormatFieldForDisplay then adds the display and
            // sequence columns to that same table.
            objData.LoadDatabaseTable("EnterpriseID", enterpriseID, "Field");

            DataTable fieldsFormatted = objData.ds.Tables[0];

            this.FormatFieldForDisplay(ref fieldsFormatted);

            return objData.ds.Tables[0];
        }

        public DataTable ListAllApplicationStock()
        {
            DataAccess objData = new DataAccess();
            // Loads every stock item of the enterprise, whether finished or not.
            objData.LoadDatabaseTable("EnterpriseID", enterpriseID, "ApplicationStock");

            DataTable dt = objData.ds.Tables[0];

            FormatApplicationStockForDisplay(ref dt);

            return objData.ds.Tables[0];
        }
        public DataTable ListLiveApplicationStock(eApplicationType pAppType)
        {
            DataAccess objData = new DataAccess();

            // This filter has no leading AND, unlike the fragments passed to the join loaders. It
            // keeps stock of one type whose StockRemaining flag is 1.
            string SQLWhere = string.Format("Type = {0} and StockRemaining = 1", (int)pAppType);

            objData.LoadDatabaseTable("EnterpriseID", enterpriseID, SQLWhere, "ApplicationStock");

            DataTable dt = objData.ds.Tables[0];

            this.FormatApplicationStockForDisplay(ref dt);

            return objData.ds.Tables[0];
        }

        public void FormatRecommendationsForDisplay(ref DataTable dt)
        {
            // CropTypes is the only lookup needed here; the trimmed CropType value is the key
            // passed to GetName.
            ListManager listCrop = new ListManager("CropTypes");

            //transfer the crop text into human readable format
            dt.Columns.Add("CropText", typeof(String));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // CropType is trimmed as a string before lookup, so the stored value can be
                // numeric or padded text.
                dt.Rows[i]["CropText"] = listCrop.GetName(dt.Rows[i]["CropType"].ToString().Trim());
            }
        }
        public void FormatFieldHistoryForDisplay(ref DataTable dt)
        {
            //make up the look-up table managers.
            ListManager listCrop = new ListManager("CropTypes");
            // One ListManager per lookup table is created on each call and reused for all rows.
            ListManager listActivity = new ListManager("FieldActivities");
            ListManager listIncorp = new ListManager("FieldIncorporations");
            ListManager listFManure = new ListManager("FarmManures");

            dt.Columns.Add("CropText", typeof(String));
            dt.Columns.Add("ActivityText", typeof(String));
            dt.Columns.Add("IncorporationText", typeof(String));
            dt.Columns.Add("QuantityAppliedText", typeof(String));
            dt.Columns.Add("FarmManureText", typeof(String));     // used for farm manure display
            dt.Columns.Add("DateStartedText", typeof(String));
            dt.Columns.Add("DateEndedText", typeof(String));

            // i is declared outside the try so the catch can report which row failed.
            int i = 0;
            try
            {
                for (i = 0; i < dt.Rows.Count; i++)
                {
                    //transfer the crop text into human readable format
                    if (dt.Rows[i]["CropType"].ToString().Trim() != "0")
                    {
                        dt.Rows[i]["CropText"] = listCrop.GetName(dt.Rows[i]["CropType"].ToString().Trim());
                    }

                    // A stock ID of 0 marks a row without a linked product: either farm manure
                    // (ManureType not 0) or a plain activity.
                    if ((long)dt.Rows[i]["ApplicationStockID"] == 0) //this is a basic activity with no reference to fertiliser or spray.
                    {
                        //is this farm manure?
                        if ((int)dt.Rows[i]["ManureType"] != 0)
                        {
                            eManureUnitType meau = (eManureUnitType)dt.Rows[i]["UnitsApplied"];
                            dt.Rows[i]["QuantityAppliedText"] = string.Format("{0} {1}", dt.Rows[i]["QuantityApplied"], meau.ToString());
                            dt.Rows[i]["FarmManureText"] = listFManure.GetName(dt.Rows[i]["ManureType"].ToString().Trim());
                            // The N column is overwritten with the manure's NitrogenContent from
                            // the lookup table's extended column, replacing any value the join
                            // supplied.
                            dt.Rows[i]["N"] = listFManure.GetExtendableColumnValue(int.Parse(dt.Rows[i]["ManureType"].ToString().Trim()), "NitrogenContent");
                            dt.Rows[i]["ActivityText"] = "Manure";
                        }
                        else
                        {
                            dt.Rows[i]["ActivityText"] = listActivity.GetName(dt.Rows[i]["ActivityType"].ToString().Trim());
                            // The number is copied into the text column unformatted, with no unit.
                            dt.Rows[i]["QuantityAppliedText"] = dt.Rows[i]["QuantityApplied"]; // no unit of measure is stored for a basic activity
                        }

                    }
                    else//enum Type can be used to lookup and format spraytype/manuretype,units applied for other 2 app types
                    {
                        // The application type decides which unit enum interprets UnitsApplied.
                        // For example, a fertiliser row with quantity 100 shows as "100 " followed
                        // by the eFertiliserUnitType name.
                        eApplicationType at = (eApplicationType)dt.Rows[i]["Type"];
                        if (at == eApplicationType.Fertiliser || at == eApplicationType.Spray)
                        {
                            eFertiliserUnitType feu = (eFertiliserUnitType)dt.Rows[i]["UnitsApplied"];
                            dt.Rows[i]["QuantityAppliedText"] = string.Format("{0} {1}", dt.Rows[i]["QuantityApplied"], feu.ToString());
                        }
                        else if (at == eApplicationType.Lime)
                        {
                            eLimeUnitType leu = (eLimeUnitType)dt.Rows[i]["UnitsApplied"];
                            dt.Rows[i]["QuantityAppliedText"] = string.Format("{0} {1}", dt.Rows[i]["QuantityApplied"], leu.ToString());
                        }
                        else //fm org /uk/inorg
                        {
                            eManureUnitType meau = (eManureUnitType)dt.Rows[i]["UnitsApplied"];
                            dt.Rows[i]["QuantityAppliedText"] = string.Format("{0} {1}", dt.Rows[i]["QuantityApplied"], meau.ToString());
                        }
                        dt.Rows[i]["ActivityText"] = at.ToString();
                    }

                    //is there incorporation applied
                    if ((int)dt.Rows[i]["Incorporation"] != 0)
                    {
                        // Incorporation 0 means none, and IncorporationText stays DBNull.
                        dt.Rows[i]["IncorporationText"] = listIncorp.GetName(dt.Rows[i]["Incorporation"].ToString().Trim());
                    }

                    //format the dates
                    DateTime buildDate = (DateTime)dt.Rows[i]["DateActivityStarted"];
                    // Both dates must be non-null DateTime values; a DBNull fails the cast and
                    // goes to the catch below.
                    dt.Rows[i]["DateStartedText"] = buildDate.ToShortDateString();
                    buildDate = (DateTime)dt.Rows[i]["DateActivityEnded"];
                    dt.Rows[i]["DateEndedText"] = buildDate.ToShortDateString();
                }
            }
            catch (Exception xe)
            {
                // Rethrows with the failing row's FieldEventID as the message and the original
                // error as the inner exception. This requires FieldEventID to be in the table.
                throw new Exception(dt.Rows[i]["FieldEventID"].ToString(), xe);
            }
        }

        //Method to sort numerical sorting
        private int getSequenceNumber(string pName)
        {
            // Strips every non-digit and parses what remains: "Field 12a" gives 12, "A1B2" gives
            // 12 and "North" gives 0.
            int result = 0;
            string resultString = System.Text.RegularExpressions.Regex.Replace(pName, "[^0-9]", ""); //strip out all non-numeric chars
            if (resultString != "")
            {
                // Digit strings too large for int make int.Parse throw, and the field then sorts
                // as 0.
                try { result = int.Parse(resultString); }
                catch { result = 0; }//if too long! bang in a 0
            }
            return result;
        }

        public void FormatFieldForDisplay(ref DataTable dt)
        {
            // Each field row gets soil, NVZ and classification text from lookups, plus a numeric
            // Sequence so names like "Field 2" and "Field 10" sort by number.
            ListManager listSoil = new ListManager("SoilTypes");
            ListManager listNVZ = new ListManager("NvzActionPrograms");
            ListManager listClassification = new ListManager("CropClassifications");

            dt.Columns.Add("SoilText", typeof(String));
            dt.Columns.Add("Sequence", typeof(int));
            dt.Columns.Add("NvzText", typeof(String));
            dt.Columns.Add("SizeText", typeof(String));
            dt.Columns.Add("ListBoxText", typeof(String));
            dt.Columns.Add("ClassificationText", typeof(String));
            dt.Columns.Add("ApplicationText", typeof(String));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // These casts and lookups need the SoilType, NvzActionProgram, Classification,
                // GrazingGroup, Group, Units and Size columns, all present in the Field table.
                dt.Rows[i]["SoilText"] = listSoil.GetName(dt.Rows[i]["SoilType"].ToString().Trim());
                dt.Rows[i]["NvzText"] = listNVZ.GetName(dt.Rows[i]["NvzActionProgram"].ToString().Trim());
                dt.Rows[i]["ClassificationText"] = listClassification.GetName(dt.Rows[i]["Classification"].ToString().Trim());
                dt.Rows[i]["Sequence"] = this.getSequenceNumber(dt.Rows[i]["Name"].ToString().Trim());
                //added as there is currently no way to set the group.
                if (dt.Rows[i]["GrazingGroup"].ToString().Trim() == "") { dt.Rows[i]["GrazingGroup"] = 0; }
                //workout the list box text - its used in all fields page to look up the details on click pageRequest event
                dt.Rows[i]["ListBoxText"] = string.Format("{0}-{1}", dt.Rows[i]["Name"], dt.Rows[i]["Group"]);

                // SizeText keeps only the first letter of the unit's enum name, for example "4.5 "
                // followed by that initial.
                eSizeUnitType sizeUnits = (eSizeUnitType)dt.Rows[i]["Units"];
                dt.Rows[i]["SizeText"] = dt.Rows[i]["Size"] + " " + sizeUnits.ToString().Substring(0, 1);
            }

        }//eo- format fields

        public void FormatApplicationStockForDisplay(ref DataTable dt)
        {
            // Rows with a stock ID get full stock text. Join rows without stock get only
            // ApplicationTypeText: FarmOrganicManure if ManureType is not 0, otherwise Activity.
            ListManager listSpray = new ListManager("SprayTypes");

            dt.Columns.Add("QuantityRemainingText", typeof(String));
            dt.Columns.Add("QuantityPurchasedText", typeof(String));
            dt.Columns.Add("ApplicationTypeText", typeof(String));
            dt.Columns.Add("DateOfPurchaseText", typeof(String));
            dt.Columns.Add("NPKText", typeof(String));
            dt.Columns.Add("SummaryText", typeof(String));
            dt.Columns.Add("SprayTypeText", typeof(String));
            dt.Columns.Add("AppName", typeof(string));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if ((long)dt.Rows[i]["ApplicationStockID"] != 0)
                {
                    //Deal with whether is a spray,fert or manure
                    if (dt.Rows[i]["SprayType"].ToString() != "" && (int)dt.Rows[i]["SprayType"] > 0)
                    {
                        dt.Rows[i]["SprayTypeText"] = listSpray.GetName(dt.Rows[i]["SprayType"].ToString().Trim());
                        dt.Rows[i]["NPKText"] = "N/A";
                    }
                    else
                    {
                        dt.Rows[i]["NPKText"] = dt.Rows[i]["N"] + ":" + dt.Rows[i]["P"] + ":" + dt.Rows[i]["K"];
                    }
                    dt.Rows[i]["DateOfPurchaseText"] = ((DateTime)dt.Rows[i]["DateOfPurchase"]).ToShortDateString();
                    dt.Rows[i]["ApplicationTypeText"] = ((eApplicationType)dt.Rows[i]["Type"]).ToString();

                    // Units is read once and shared by the remaining and purchased text.
                    eApplicationStockUnitType unit = (eApplicationStockUnitType)dt.Rows[i]["Units"];

                    if ((double)dt.Rows[i]["QuantityRemaining"] > 0)// was stock remaining boolean, but cannot rely on it if user allocated to released-bugfix
                    {
                        // A positive remaining quantity shows two decimals, for example "12.50 "
                        // followed by the unit name. Otherwise the StockRemaining flag decides
                        // between "0" and "Finished".
                        dt.Rows[i]["QuantityRemainingText"] = string.Format("{0:f2} {1}", dt.Rows[i]["QuantityRemaining"], unit.ToString());
                    }
                    else if ((int)dt.Rows[i]["StockRemaining"] == 1)//new stock, populated db style
                    {
                        dt.Rows[i]["QuantityRemainingText"] = "0";
                    }
                    else//stock the user ticked 'finished'
                    {
                        dt.Rows[i]["QuantityRemainingText"] = "Finished";
                    }
                    dt.Rows[i]["QuantityPurchasedText"] = dt.Rows[i]["QuantityPurchased"] + " " + unit.ToString();
                    dt.Rows[i]["AppName"] = dt.Rows[i]["Name"]; //this is just to map the grouped field app history output to display happily
                    // Combines the name and remaining text, for example "name,12.50 unit
                    // remaining" or "name,Finished remaining".
                    dt.Rows[i]["SummaryText"] = dt.Rows[i]["Name"] + "," + dt.Rows[i]["QuantityRemainingText"] + " remaining";
                }//EO
                else if ((int)dt.Rows[i]["ManureType"] != 0)
                {
                    dt.Rows[i]["ApplicationTypeText"] = eApplicationType.FarmOrganicManure.ToString();
                }
                else
                {
                    dt.Rows[i]["ApplicationTypeText"] = eApplicationType.Activity.ToString();
                }
            }//EO for loop
        }//EO

        public void FormatSoilAnalysisForDisplay(ref DataTable dt)
        {
            dt.Columns.Add("TestTitleText", typeof(String));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Titles read "date:AnalysedBy", with the test date in short form; a DBNull
                // AnalysedBy leaves just "date:".
                dt.Rows[i]["TestTitleText"] = ((DateTime)dt.Rows[i]["DateOfTest"]).ToShortDateString() + ":" + dt.Rows[i]["AnalysedBy"];
            }
        }//EO - function

        #endregion manage events

    }
}
