/*
 * Builds nutrient compliance reports for one enterprise as DataTables for display. The two
 * fertiliser reports read every manure or application-stock activity that overlaps the
 * constructor's date range, sort those rows and walk them once, summing quantities and nitrogen
 * (and phosphate in the field report) into a running group. A detail row is emitted whenever the
 * next row starts a new product, and a summary row whenever it starts a new crop or field; the
 * group-level columns are written back onto the group's first detail row. The livestock report
 * instead counts the herd on six dates of a given year, converts the average counts into nitrogen,
 * adds imported and exported nitrogen, and divides by the area of qualifying fields.
 */
using System;
using System.Collections;
using System.Data;

namespace FieldRecordManager
{
    /// <summary>
    /// Summary description for ComplianceReport.
    /// </summary>
    public class ComplianceReport
    {
        private long enterpriseID;
        /// <summary>
        /// Date range used by listAllFertiliserActivities and by the harvest-year filter in
        /// BuildFieldReport.
        /// </summary>
        private DateTime fromDate;
        private DateTime toDate;
        /// <summary>
        /// Chooses between the two grazing limits when a grazing crop group is summarised.
        /// </summary>
        private eComplianceClassification classification;
        /// <summary>
        /// Crop types 2 to 4 are rewritten to this id in the nitrogen report, so they form one
        /// grazing group.
        /// </summary>
        private const int GRAZING_ID = 7;

        /// <summary>
        /// Per-hectare N ceilings compared against totalN / totalArea for the grazing group; other
        /// crops use a fixed 80.
        /// </summary>
        private const int OTHER_GRASS_LIMIT_N = 239;
        private const int DAIRY_GRASS_LIMIT_N = 289;

        public ComplianceReport(long pEnterpriseID, DateTime pFromDate, DateTime pToDate, eComplianceClassification pClassification)
        {
            enterpriseID = pEnterpriseID;
            fromDate = pFromDate;
            toDate = pToDate;
            classification = pClassification;
        }

        /// <summary>
        /// Leaves fromDate and toDate at default(DateTime), so the fertiliser reports would query
        /// from and to DateTime.MinValue. BuildLivestockNitrogenReport takes its year as a
        /// parameter and needs only enterpriseID.
        /// </summary>
        public ComplianceReport(long pEnterpriseID, eComplianceClassification pClassification)
        {
            enterpriseID = pEnterpriseID;
            classification = pClassification;
        }

        /// <summary>
        /// Produces, per crop, one row per fertiliser product and per manure type, then a summary
        /// row with total N, N per hectare and an over-limit warning. pWarnings collects a note for
        /// each field that turns up under more than one crop group.
        /// </summary>
        public DataTable BuildChemicalNitrogenReport(out string pWarnings)
        {
            DataTable dt = listAllFertiliserActivities();
            IDManagement.ListManager lm = new IDManagement.ListManager("CropTypes");
            int i = 0;
            pWarnings = "";
            // The remap happens before the view is sorted, so all grazing crop types sort and
            // group together.
            for (i = 0; i < dt.Rows.Count; i++)
            {
                int lCropID = (int)dt.Rows[i]["CropType"];
                if (lCropID >= 2 && lCropID <= 4)
                    dt.Rows[i]["CropType"] = GRAZING_ID;
            }
            DataView dv = new DataView(dt);
            DataTable retVal = buildReportTable();
            // cropList spans the whole report while fieldList is cleared at each crop change. A
            // field seen again under a later crop therefore raises the duplicate warning, while
            // repeat rows for it within one crop add its area only once.
            ArrayList cropList = new ArrayList();
            ArrayList fieldList = new ArrayList();
            dv.Sort = "CropType, ManureType, ApplicationStockID";
            // crpRowIndex points at the first detail row of the current crop group; crpRowVirgin
            // stays false until that row exists.
            int crpRowIndex = 0;
            bool crpRowVirgin = false;
            double totalArea = 0;
            double totalNPerHa = 0;
            double totalN = 0;
            double totalFert = 0;
            double totalNOnActivity = 0;
            // The loop relies on the sort: a group closes when the next row has a different key.
            // Every lookahead on dv[i + 1] is guarded by the i + 1 == dv.Count test, which
            // short-circuits on the last row.
            for (i = 0; i < dv.Count; i++)
            {
                long fieldID = (long)dv[i]["InternalFieldID"];
                int cropID = (int)dv[i]["CropType"];
                int manID = (int)dv[i]["ManureType"];
                long actStockID = (long)dv[i]["ApplicationStockID"];
                Field lField = new Field();
                // Area in hectares, used to turn per-hectare rates into totals.
                double currArea = lField.GetSize(fieldID, eSizeUnitType.Hectares);
                if (!fieldList.Contains(fieldID))
                {
                    totalArea += currArea;
                    fieldList.Add(fieldID);
                    if (cropList.Contains(fieldID))
                    {
                        pWarnings = pWarnings + String.Format("Duplicate Crop on Field {0}. ", dv[i]["Name"].ToString().Trim());
                    }
                    else
                        cropList.Add(fieldID);
                }
                // ManureType 0 marks an application-stock row; a row with both IDs zero is logged
                // but still processed here and in the manure branch below.
                if (manID == 0)
                {
                    if (actStockID == 0)
                        new Utilities.ErrorLog(new Exception(), "Manure Type and Application type = 0, id = " + fieldID);
                    eFertiliserUnitType unitsApplied = (eFertiliserUnitType)dv[i]["UnitsApplied"];
                    double conversionRate = FieldRecordingConstants.GetConversionRate(eFertiliserUnitType.KgPerHectare, unitsApplied);
                    double quantApplied = (double)dv[i]["QuantityApplied"];
                    // Per-acre units treat the converted quantity itself as N and scale the
                    // product total by 50 / N; other units treat N as a percentage of the product.
                    // Example with a conversion rate of 1: 200 applied on a 2 ha field with N 34
                    // adds 400 to totalFert and 0.34 × 400 = 136 to totalNOnActivity.
                    if (unitsApplied == eFertiliserUnitType.UnitsPerAcre)
                    {
                        totalFert += (conversionRate * quantApplied) * currArea * (50.0 / (double)dv[i]["N"]);
                        totalNOnActivity += conversionRate * quantApplied * currArea;
                    }
                    else
                    {
                        totalFert += (conversionRate * quantApplied) * currArea;
                        totalNOnActivity += ((double)dv[i]["N"] / 100) * (conversionRate * quantApplied * currArea);
                    }
                    // A fertiliser row closes when the next row changes stock item or crop, so
                    // repeated applications of one product within a crop are summed into a single
                    // row.
                    if ((i + 1 == dv.Count) || ((long)dv[i + 1]["ApplicationStockID"] != actStockID) || ((int)dv[i + 1]["CropType"] != cropID))
                    {
                        if (!crpRowVirgin)
                        {
                            crpRowIndex = retVal.Rows.Count;
                            crpRowVirgin = true;
                        }
                        DataRow row = retVal.NewRow();
                        row["ChemicalDate"] = dv[i]["DateActivityEnded"];
                        row["ChemicalType"] = dv[i]["Name1"];
                        row["TotalFertiliser"] = totalFert;
                        // The per-hectare figure uses the area accumulated so far in this crop
                        // group, because totalArea grows as new fields are met.
                        totalNPerHa += totalNOnActivity / totalArea;
                        totalN += totalNOnActivity;
                        row["TotalFertiliserN"] = totalNOnActivity;
                        row["TotalNPerHa"] = totalNOnActivity / totalArea;
                        retVal.Rows.Add(row);
                        totalFert = 0;
                        totalNOnActivity = 0;
                    }
                }
                // ApplicationStockID 0 marks a manure row; its N comes from the FarmManures list's
                // AvailableNitrogen value per unit of manure applied.
                if (actStockID == 0)
                {
                    if (manID == 0)
                        new Utilities.ErrorLog(new Exception(), "Manure Type and Application type = 0, id = " + fieldID);
                    IDManagement.ListManager lm1 = new IDManagement.ListManager("FarmManures");
                    double conversionRate = 1.0; // this is for units/ acre
                    // Only gallons per acre are converted; any other unit is taken as already per
                    // hectare.
                    if ((eManureUnitType)dv[i]["UnitsApplied"] == eManureUnitType.GallonsPerAcre)
                        conversionRate = FieldRecordingConstants.GallonsToM3Conversion / FieldRecordingConstants.HectareToAcreConversion;
                    //in data, conversion is in m3/ha for manure - will cause problems if contine in gallons!!!
                    double quantApplied = (double)dv[i]["QuantityApplied"] * conversionRate;
                    totalFert += quantApplied * currArea;
                    double n = lm1.GetExtendableColumnValue(manID, "AvailableNitrogen");
                    totalNOnActivity += n * quantApplied * currArea;
                    // Within each crop, fertiliser rows (ManureType 0) sort first, ordered by
                    // stock item, and manure rows follow grouped by type. A manure row therefore
                    // closes on a change of manure type or crop.
                    if ((i + 1 == dv.Count) || ((int)dv[i + 1]["ManureType"] != manID) || ((int)dv[i + 1]["CropType"] != cropID))
                    {
                        if (!crpRowVirgin)
                        {
                            crpRowIndex = retVal.Rows.Count;
                            crpRowVirgin = true;
                        }
                        DataRow row = retVal.NewRow();
                        row["ManureType"] = lm1.GetName(manID.ToString());
                        row["TotalManure"] = totalFert;
                        // AvailableN shows the rate looked up for the last row of the group, which
                        // depends only on manID and so is shared by the whole group.
                        row["AvailableN"] = n;
                        row["TotalAvailableN"] = totalNOnActivity;
                        row["TotalNPerHa"] = totalNOnActivity / totalArea;
                        retVal.Rows.Add(row);
                        totalNPerHa += totalNOnActivity / totalArea;
                        totalN += totalNOnActivity;
                        totalFert = 0;
                        totalNOnActivity = 0;
                    }
                }
                // On a crop change, the crop-level columns go onto the group's first detail row
                // rather than a row of their own. A summary row is then appended and all group
                // state is reset.
                if ((i + 1 == dv.Count) || ((int)dv[i + 1]["CropType"] != cropID))
                {
                    string cropName = lm.GetName(cropID.ToString());
                    retVal.Rows[crpRowIndex]["Crop"] = cropName;
                    retVal.Rows[crpRowIndex]["TotalArea"] = totalArea;
                    // Example: 500 kg N on 2 ha of grazing gives 250 per ha. That is under 289 for
                    // a Dairy classification, so no warning; under any other classification it
                    // exceeds 239 and is flagged.
                    if (cropID == GRAZING_ID)
                    {
                        if (classification == eComplianceClassification.Dairy)
                            retVal.Rows[crpRowIndex]["CropRequirement"] = DAIRY_GRASS_LIMIT_N;
                        else
                            retVal.Rows[crpRowIndex]["CropRequirement"] = OTHER_GRASS_LIMIT_N;
                    }
                    else
                        retVal.Rows[crpRowIndex]["CropRequirement"] = 80; //present limit
                    totalNPerHa = totalN / totalArea; //needed as total wouild include nutrients from the grazed ost years
                    DataRow row1 = retVal.NewRow();
                    if (totalNPerHa > (double)retVal.Rows[crpRowIndex]["CropRequirement"])
                        row1["Warning"] = "You may be over limit please check records";
                    row1["TotalN"] = totalN;
                    row1["TotalNPerHa"] = totalNPerHa;
                    retVal.Rows.Add(row1);
                    totalArea = 0;
                    crpRowIndex = 0;
                    totalNPerHa = 0;
                    totalN = 0;
                    crpRowVirgin = false;
                    fieldList.Clear();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Follows the same walk as BuildChemicalNitrogenReport but groups by field instead of
        /// crop. It adds phosphate totals, per-field soil phosphate indices and N and P
        /// recommendations, and its per-hectare figures use the field's own area. Crop types are
        /// not remapped here, and the crop label comes from the last row of each field group.
        /// </summary>
        public DataTable BuildFieldReport(out string pWarnings)
        {
            DataTable tbl = listAllFertiliserActivities();
            IDManagement.ListManager lm = new IDManagement.ListManager("CropTypes");
            int i = 0;
            pWarnings = "";
            DataView dv = new DataView(tbl);
            DataTable retVal = buildReportTable();
            // Sorting by field first makes each field a contiguous group; within each field and
            // crop, fertiliser rows (ManureType 0) precede manure rows.
            dv.Sort = "InternalFieldID, CropType, ManureType, ApplicationStockID";
            int cropRowIndex = 0;
            bool cropRowVirgin = false;
            double totalAreaPerCrop = 0;
            double totalNPerHa = 0;
            double totalPPerHa = 0;
            double totalNPerCrop = 0;
            double totalPPerCrop = 0;
            double totalMan = 0;
            double totalAn = 0;
            double totalAp = 0;
            string fieldName = "";
            try
            {
                for (i = 0; i < dv.Count; i++)
                {
                    long fieldID = (long)dv[i]["InternalFieldID"];
                    int cropID = (int)dv[i]["CropType"];
                    int manID = (int)dv[i]["ManureType"];
                    long actStockID = (long)dv[i]["ApplicationStockID"];
                    DateTime altStartDate = (DateTime)dv[i]["DateActivityStarted"];
                    Field lField = new Field();
                    double currArea = lField.GetSize(fieldID, eSizeUnitType.Hectares);
                    fieldName = lField.Name;
                    if (manID == 0)
                    {
                        if (actStockID == 0)
                            new Utilities.ErrorLog(new Exception(), "Manure Type and Application type = 0, id = " + fieldID);
                        eFertiliserUnitType unitsApplied = (eFertiliserUnitType)dv[i]["UnitsApplied"];
                        double conversionRate = FieldRecordingConstants.GetConversionRate(eFertiliserUnitType.KgPerHectare, unitsApplied);
                        double quantApplied = (double)dv[i]["QuantityApplied"];
                        // P follows the same rule as N: per-acre quantities scale by P / N, while
                        // percentage units take P / 100 of the product. Example with a conversion
                        // rate of 1: 100 on 3 ha with N 20 and P 10 adds 300 product, 60 N and 30
                        // P.
                        if (unitsApplied == eFertiliserUnitType.UnitsPerAcre)
                        {
                            totalMan += conversionRate * quantApplied * currArea * (50.0 / (double)dv[i]["N"]);
                            totalAn += conversionRate * quantApplied * currArea;
                            totalAp += conversionRate * quantApplied * currArea * ((double)dv[i]["P"] / (double)dv[i]["N"]);
                        }
                        else
                        {
                            totalMan += conversionRate * quantApplied * currArea;
                            totalAn += ((double)dv[i]["N"] / 100) * (conversionRate * quantApplied * currArea);
                            totalAp += ((double)dv[i]["P"] / 100) * (conversionRate * quantApplied * currArea);
                        }
                        //add the row
                        //has to be start date - will come up in another field though
                        if ((i + 1 == dv.Count) || ((long)dv[i + 1]["ApplicationStockID"] != actStockID) || ((DateTime)dv[i + 1]["DateActivityStarted"] != altStartDate) || ((long)dv[i + 1]["InternalFieldID"] != fieldID))
                        {
                            // This block is reached when the next row changes stock item, start
                            // date or field, so each dated application of a product on a field
                            // gets its own row. The first such row of a field becomes the row that
                            // receives the field-level columns.
                            if (!cropRowVirgin)
                            {
                                cropRowIndex = retVal.Rows.Count;
                                cropRowVirgin = true;
                            }
                            DataRow row = retVal.NewRow();
                            row["ChemicalType"] = dv[i]["Name1"];
                            row["ChemicalDate"] = dv[i]["DateActivityEnded"];
                            row["TotalFertiliser"] = totalMan;
                            // Dividing by the field's own area makes a row's N per hectare equal
                            // the applied rate times its N fraction; in the example above, 60 / 3
                            // = 20.
                            totalNPerHa += totalAn / currArea;
                            totalNPerCrop += totalAn;
                            totalPPerHa += totalAp / currArea;
                            totalPPerCrop += totalAp;
                            row["TotalFertiliserN"] = totalAn;
                            row["TotalFertiliserP"] = totalAp;
                            row["TotalNPerHa"] = totalAn / currArea;
                            row["TotalPPerHa"] = totalAp / currArea;
                            retVal.Rows.Add(row);
                            totalMan = 0;
                            totalAn = 0;
                            totalAp = 0;
                        }
                    }
                    if (actStockID == 0)
                    {
                        if (manID == 0)
                            new Utilities.ErrorLog(new Exception(), "Manure Type and Application type = 0, id = " + fieldID);
                        IDManagement.ListManager lm1 = new IDManagement.ListManager("FarmManures");
                        double conversionRate = 1.0; // this is for units/ acre changed as deimal from previous report
                        if ((eManureUnitType)dv[i]["UnitsApplied"] == eManureUnitType.GallonsPerAcre)
                            conversionRate = FieldRecordingConstants.GallonsToM3Conversion / FieldRecordingConstants.HectareToAcreConversion;
                        //in data, conversion is in m3/ha for manure - will cause problems if contine in gallons!!!
                        double quantApplied = (double)dv[i]["QuantityApplied"] * conversionRate;
                        totalMan += quantApplied * currArea;
                        // N and P per unit of this manure come from the FarmManures list's
                        // extendable columns.
                        double n = lm1.GetExtendableColumnValue(manID, "AvailableNitrogen");
                        double p = lm1.GetExtendableColumnValue(manID, "AvailableP");
                        totalAn += n * quantApplied * currArea;
                        totalAp += p * quantApplied * currArea;
                        // Manure rows close on a change of manure type or field without checking
                        // dates, so all applications of one manure on a field are summed into one
                        // row.
                        if ((i + 1 == dv.Count) || ((int)dv[i + 1]["ManureType"] != manID) || ((long)dv[i + 1]["InternalFieldID"] != fieldID))
                        {
                            //add the row
                            if (!cropRowVirgin)
                            {
                                cropRowIndex = retVal.Rows.Count;
                                cropRowVirgin = true;
                            }
                            DataRow row = retVal.NewRow();
                            row["ManureType"] = lm1.GetName(manID.ToString());
                            row["TotalManure"] = totalMan;
                            row["AvailableN"] = n;
                            row["AvailableP"] = p;
                            row["TotalAvailableN"] = totalAn;
                            row["TotalNPerHa"] = totalAn / currArea;
                            row["TotalAvailableP"] = totalAp;
                            row["TotalPPerHa"] = totalAp / currArea;
                            retVal.Rows.Add(row);
                            totalNPerHa += totalAn / currArea;
                            totalNPerCrop += totalAn;
                            totalPPerHa += totalAp / currArea;
                            totalPPerCrop += totalAp;
                            totalMan = 0;
                            totalAn = 0;
                            totalAp = 0;
                        }
                    }
                    if ((i + 1 == dv.Count) || ((long)dv[i + 1]["InternalFieldID"] != fieldID))
                    {
                        string pIndex = "";
                        string pRec = "";
                        string nRec = "";
                        // Soil analyses come from a FieldCollection built for this enterprise and
                        // field. Each analysis appends its phosphate index labelled with its test
                        // date. Each of its recommendations whose HarvestYear matches fromDate's
                        // or toDate's year appends its P and N labelled by year. Entries are
                        // concatenated without separators, e.g. 2(test date)3(test date).
                        FieldCollection lField1 = new FieldCollection(enterpriseID, fieldID);
                        DataView dv1 = new DataView(lField1.ListSoilAnalysis());
                        for (int y = 0; y < dv1.Count; y++)
                        {
                            //which one recommendation for the crop/year either 2 years before harvest and the previous years recommendation
                            //the list will only be called for an individual field etc - otherwise it will be a miscalculation.
                            pIndex += String.Format("{0}({1})", dv1[y]["PhosphateIndex"].ToString().Trim(), ((DateTime)dv1[y]["DateOfTest"]).ToShortDateString());
                            DataView dv2 = new DataView(lField1.ListRecommendations((long)dv1[y]["SoilAnalysisID"]));
                            // HarvestYear is compared as a quoted string; when both dates fall in
                            // one year, both alternatives of the filter are the same.
                            dv2.RowFilter = String.Format("((HarvestYear = '{0}') OR (HarvestYear = '{1}'))", fromDate.Year, toDate.Year);
                            for (int d = 0; d < dv2.Count; d++)
                            {
                                pRec += String.Format("{0}({1})", dv2[d]["P"], dv2[d]["HarvestYear"]);
                                nRec += String.Format("{0}({1})", dv2[d]["N"], dv2[d]["HarvestYear"]);
                            }
                        }
                        //build into table
                        string cropName = lm.GetName(cropID.ToString());
                        retVal.Rows[cropRowIndex]["Crop"] = cropName;
                        // TotalArea is the last row's currArea, which is the same for every row of
                        // one field.
                        retVal.Rows[cropRowIndex]["TotalArea"] = currArea;
                        retVal.Rows[cropRowIndex]["PIndex"] = pIndex;
                        retVal.Rows[cropRowIndex]["PRecommendation"] = pRec;
                        retVal.Rows[cropRowIndex]["NRecommendation"] = nRec;
                        retVal.Rows[cropRowIndex]["Field"] = fieldName;
                        DataRow row1 = retVal.NewRow();
                        row1["TotalN"] = totalNPerCrop;
                        row1["TotalNPerHa"] = totalNPerHa;
                        row1["TotalP"] = totalPPerCrop;
                        row1["TotalPPerHa"] = totalPPerHa;
                        retVal.Rows.Add(row1);
                        cropRowIndex = 0;
                        totalNPerHa = 0;
                        totalNPerCrop = 0;
                        totalPPerHa = 0;
                        totalPPerCrop = 0;
                        cropRowVirgin = false;
                    }
                }
            }
            catch (Exception e)
            {
                // The rethrown exception's message is the index of the sorted row being processed,
                // with the original kept as the inner exception, which locates the failing record.
                throw new Exception(i.ToString(), e);
            }
            return retVal;
        }

        /// <summary>
        /// One wide schema is shared by both fertiliser reports. Each row fills only the columns
        /// for its role (fertiliser detail, manure detail, group columns on the first detail row,
        /// or summary) and leaves the rest null.
        /// </summary>
        private DataTable buildReportTable()
        {
            return new DataTable("Fertiliser")
            {
                Columns = { { "Crop", typeof(string) }, { "Field", typeof(string) }, { "TotalArea", typeof(double) }, { "CropRequirement", typeof(double) }, { "PIndex", typeof(string) }, { "PRecommendation", typeof(string) }, { "NRecommendation", typeof(string) }, { "ManureType", typeof(string) }, { "TotalManure", typeof(double) }, { "AvailableN", typeof(double) }, { "AvailableP", typeof(double) }, { "TotalAvailableN", typeof(double) }, { "TotalAvailableP", typeof(double) }, { "ChemicalType", typeof(string) }, { "ChemicalDate", typeof(DateTime) }, { "TotalFertiliser", typeof(double) }, { "TotalFertiliserN", typeof(double) }, { "TotalFertiliserP", typeof(double) }, { "TotalN", typeof(double) }, { "TotalP", typeof(double) }, { "TotalNPerHa", typeof(double) }, { "TotalPPerHa", typeof(double) }, { "Warning", typeof(string) } }
            };
        }

        /// <summary>
        /// Gets all the fertiliser data for display or feeding
        /// </summary>
        /// <returns></returns>
        private DataTable listAllFertiliserActivities()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            // Keeps rows with a manure type or an application stock item whose activity overlaps
            // the report range: it ended on or after fromDate and started on or before toDate. An
            // activity spanning fromDate is therefore included whole. Dates are written into the
            // query text using SystemConstants.CULTURE.
            string lCondition = String.Format("AND ((ManureType > 0) OR (ApplicationStock.ApplicationStockID > 0))" +
                " AND (DateActivityEnded >= '{0}' AND DateActivityStarted <= '{1}')", fromDate.ToString(Utilities.SystemConstants.CULTURE), toDate.ToString(Utilities.SystemConstants.CULTURE));
            // Rows are selected by Field.EnterpriseID. Both reports read the activity, unit,
            // quantity, N, P and name columns from the first table of the result.
            da.LoadDoubleOuterJoinDatabaseTable("InternalFieldID", "ApplicationStockID", "Field.EnterpriseID", enterpriseID, "Field", "FieldHistory", "ApplicationStock", lCondition);
            return da.ds.Tables[0];
        }

        #region Livestock N Report
        /// <summary>
        /// AnimalClassification is the primary key, so rows can be located with Rows.Find. The
        /// count and N columns default to 0, so new rows can be incremented and summed without null
        /// checks. Column order matters: Feb to Dec sit at ordinals 5 to 10, which the report fills
        /// by position.
        /// </summary>
        private DataTable buildLivestockNTable()
        {
            DataTable dt = new DataTable("LivestockN");
            DataColumn col = new DataColumn("AnimalClassification", typeof(int));
            dt.Columns.Add(col);
            DataColumn[] key = new DataColumn[1];
            key[0] = col;
            dt.PrimaryKey = key;
            dt.Columns.Add("LivestockType", typeof(string));
            col = new DataColumn("NProduced", typeof(double));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            col = new DataColumn("TotalNProduced", typeof(double));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            col = new DataColumn("AvePerYear", typeof(double));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            col = new DataColumn("Feb", typeof(int));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            col = new DataColumn("Apr", typeof(int));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            col = new DataColumn("Jun", typeof(int));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            col = new DataColumn("Aug", typeof(int));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            col = new DataColumn("Oct", typeof(int));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            col = new DataColumn("Dec", typeof(int));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            col = new DataColumn("Total", typeof(int));
            col.DefaultValue = 0;
            dt.Columns.Add(col);
            return dt;
        }

        /// <summary>
        /// Seeds eight classification rows keyed 1 to 8, each with a per-head NProduced figure;
        /// every rowID chosen for an animal must be one of these keys.
        /// </summary>
        private void addValues(ref DataTable dt)
        {
            DataRow row = dt.NewRow();
            row["LivestockType"] = "Dairy cows";
            row["AnimalClassification"] = 1;
            row["NProduced"] = 91;
            dt.Rows.Add(row);
            row = dt.NewRow();
            row["LivestockType"] = "Suckler cows";
            row["AnimalClassification"] = 2;
            row["NProduced"] = 54;
            dt.Rows.Add(row);
            row = dt.NewRow();
            row["LivestockType"] = "Heifer (> 2 yrs)";
            row["AnimalClassification"] = 3;
            row["NProduced"] = 54;
            dt.Rows.Add(row);
            row = dt.NewRow();
            row["LivestockType"] = "Heifer (1-2 yrs)";
            row["AnimalClassification"] = 4;
            row["NProduced"] = 47;
            dt.Rows.Add(row);
            row = dt.NewRow();
            row["LivestockType"] = "Heifer (<1 yrs)";
            row["AnimalClassification"] = 5;
            row["NProduced"] = 19;
            dt.Rows.Add(row);
            row = dt.NewRow();
            row["LivestockType"] = "Male (> 2 yrs)";
            row["AnimalClassification"] = 6;
            row["NProduced"] = 54;
            dt.Rows.Add(row);
            row = dt.NewRow();
            row["LivestockType"] = "Male (1-2 yrs)";
            row["AnimalClassification"] = 7;
            row["NProduced"] = 47;
            dt.Rows.Add(row);
            row = dt.NewRow();
            row["LivestockType"] = "Male (<1 yrs)";
            row["AnimalClassification"] = 8;
            row["NProduced"] = 19;
            dt.Rows.Add(row);
        }

        /// <summary>
        /// Builds the livestock nitrogen report, counting the herd every second month of the year.
        /// </summary>
        /// <param name="pCalendarYear">This is the calendar year the report will relate to</param>
        /// <param name="pInternalHerdID">This is the herd for the report</param>
        /// <returns></returns>
        public DataTable BuildLivestockNitrogenReport(string pCalendarYear, long pInternalHerdID)
        {
            DataTable retVal = buildLivestockNTable();
            // The strings are day/month/year, so the current culture must parse dates in that
            // order; the same holds for the sampling dates below.
            DateTime dStart = DateTime.Parse("01/01/" + pCalendarYear);
            DateTime dEnd = DateTime.Parse("31/12/" + pCalendarYear);
            addValues(ref retVal);
            // Advances once per sampled month, so the Feb to Dec counts land in ordinals 5 to 10.
            int rowCount = 5;//index of the first month column
            // Samples the first day of every second month, from 1 Feb to 1 Dec.
            for (int i = 2; i <= 12; i += 2)
            {
                DateTime d = DateTime.Parse(String.Format("1/{0}/{1}", i, pCalendarYear));
                // An animal counts as in the herd on d when it is not superceded and joined on or
                // before d (or, lacking a JoinDate, was created on or before d). It must also have
                // no movement date, or one on or after d.
                string lWhere = String.Format("Superceded = '0' AND ((JoinDate <= '{0}' AND (DateOfMovement >= '{0}' OR DateOfMovement IS NULL) ) OR (JoinDate IS NULL AND CreationDate <= '{0}' " +
                    " AND (DateOfMovement >= '{0}'  OR DateOfMovement IS NULL)))", d.ToString(Utilities.SystemConstants.CULTURE));
                DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
                da.LoadWhereDatabaseTable("InternalHerdID", pInternalHerdID, lWhere, "Animal");
                for (int w = 0; w < da.ds.Tables[0].Rows.Count; w++)
                {
                    AnimalManager.eAnimalSex lSex = (AnimalManager.eAnimalSex)da.ds.Tables[0].Rows[w]["Sex"];
                    // Age is in whole 30-day months: the cast truncates TotalDays before the
                    // integer division, so 400 days gives 13 months.
                    int age = (int)(d - (DateTime)da.ds.Tables[0].Rows[w]["DateOfBirth"]).TotalDays / 30;
                    int rowID = 0;
                    // Females of 24 months or more are split by HadCowCalved at d and then by
                    // IsDairyBreed; younger females and all males go by age band. A female born
                    // after d has a negative age, matches no band and triggers the exception,
                    // while a male in that case lands in row 8.
                    if (lSex == AnimalManager.eAnimalSex.Female)
                    {
                        if (age >= 24)
                        {
                            if (LifecycleManager.BreedingEvent.HadCowCalved((long)da.ds.Tables[0].Rows[w]["InternalAnimalID"], d))
                            {
                                if (AnimalManager.Animal.IsDairyBreed((da.ds.Tables[0].Rows[w]["Breed"]).ToString().Trim()))
                                    rowID = 1;
                                else
                                    rowID = 2;
                            }
                            else
                                rowID = 3; //heifer older
                        }
                        else if (age >= 12 && age < 24)
                            rowID = 4; //heifer1_2
                        else if (age >= 0 && age < 12)
                            rowID = 5; //heifer < 1
                    }
                    else
                    {
                        if (age < 12)
                            rowID = 8; //male < 1
                        else if (age >= 12 && age < 24)
                            rowID = 7; //male1_2
                        else
                            rowID = 6; //male2
                    }
                    //if we dont have the right classification we're in trouble
                    if (rowID == 0)
                        throw new Exception("Cant classify animal " + age);
                    // Find uses the primary key, and the month count sits in the column at ordinal
                    // rowCount.
                    DataRow row = retVal.Rows.Find(rowID);
                    int counter = (int)row[rowCount];
                    counter++;
                    row[rowCount] = counter;
                }
                rowCount++;
            }
            //We now have the table filled with the months for the year, so work across the table and work total
            double totN = 0.0;
            int i1 = 0;
            i1 = 0;
            for (; i1 < retVal.Rows.Count; i1++)
            {
                DataRow row = retVal.Rows[i1];
                // Example: counts of 10, 12, 12, 14, 10 and 8 average 66 / 6 = 11 head, which at
                // an NProduced of 91 gives a TotalNProduced of 1001.
                row["AvePerYear"] = (((int)row["Feb"] + (int)row["Apr"] + (int)row["Jun"] + (int)row["Aug"] + (int)row["Oct"] + (int)row["Dec"]) / 6.0);
                row["TotalNProduced"] = (double)row["AvePerYear"] * (double)row["NProduced"];
                totN += (double)row["TotalNProduced"];
            }
            NutrientMovement nm = new NutrientMovement();
            double nIn, nOut;
            nIn = nOut = 0.0;
            // ListAll fills the imported and exported nitrogen for the calendar year. Each figure
            // is shown and applied to the total only when positive: imports add to it and exports
            // subtract from it.
            nm.ListAll(enterpriseID, dStart, dEnd, out nIn, out nOut);
            if (nIn > 0.0)
            {
                DataRow row = retVal.NewRow();
                row["LivestockType"] = "N Imported";
                // Summary rows use keys 100, 101, 0 and 99, distinct from the classification keys
                // 1 to 8, so the primary key accepts them.
                row["AnimalClassification"] = 100;
                row["TotalNProduced"] = nIn;
                retVal.Rows.Add(row);
                totN += nIn;
            }
            if (nOut > 0.0)
            {
                DataRow row = retVal.NewRow();
                row["LivestockType"] = "N Exported";
                row["AnimalClassification"] = 101;
                row["TotalNProduced"] = nOut;
                retVal.Rows.Add(row);
                totN -= nOut;
            }
            DataRow row1 = retVal.NewRow();
            row1["LivestockType"] = "Total";
            row1["AnimalClassification"] = 0;
            row1["TotalNProduced"] = totN;
            retVal.Rows.Add(row1);
            // The area counts only those enterprise fields for which CheckControl on a
            // FieldControl for this year returns true. The total N is divided by that area, which
            // the label shows to two decimals.
            Field field = new Field();
            double ha = 0;
            DatabaseInteraction.DataAccess da1 = new DatabaseInteraction.DataAccess();
            da1.LoadDatabaseTable("EnterpriseID", enterpriseID, "Field");
            DataTable fields = da1.ds.Tables[0];
            for (int i2 = 0; i2 < fields.Rows.Count; i2++)
            {
                long fieldID = (long)fields.Rows[i2]["InternalFieldID"];
                FieldControl lField = new FieldControl(fieldID, pCalendarYear);
                if (lField.CheckControl())
                {
                    ha += field.GetSize(fieldID, eSizeUnitType.Hectares);
                }
            }
            row1 = retVal.NewRow();
            row1["LivestockType"] = String.Format("Total Per Ha ({0:f2})", ha);
            row1["AnimalClassification"] = 99;
            row1["TotalNProduced"] = totN / ha;
            retVal.Rows.Add(row1);
            return retVal;
        }
        #endregion
    }
}
