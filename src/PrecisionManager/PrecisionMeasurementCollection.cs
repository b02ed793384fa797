using DatabaseInteraction;
using System;
using System.Collections;
using System.Data;
using Utilities;

namespace PrecisionManager
{
    //-----------------------------------------------------------------------------------------------
    // This class represents a collection Precision MeasurementD 
    //-----------------------------------------------------------------------------------------------
    public class PrecisionMeasurementCollection
    {
        //variables
        private long internalHerdID;
        public DataTable AnimalTable;
        const int MAX_HIST_WATER = 1;
        const int MINS_NEEDED_FOR_WATER_CHECK = 5;      // number of minutes worth of data before and after water event (assumes these are from different days)
        const double WATER_DECREMENT_PER_MINUTE = .02;      // 100 l divided by 4500 the maximum drink time - note this might be larger on boggy days and smaller on tiny animals
    //-------------------------
    // constructor  
    //------------------------
    public PrecisionMeasurementCollection(long pHerdID)
    {
        // The parameterless constructor leaves this at 0. AppendTempData,
        // CheckForTempAlertsByMovingTimeOfDayMedian and ParseUploadString all query or store
        // against this value.
        internalHerdID = pHerdID;
    }
   //-------------------------
   // overloaded constructor  
   //------------------------
    public PrecisionMeasurementCollection()
    {
    }
    //----------------------------------------------------------------------------------------------------------
    // Get the time stamp of the most recent temperature measurement for an animal.
    // Return DateTime.MinValue if there is none. 
    //----------------------------------------------------------------------------------------------------------
    public DateTime GetMostRecentTempTimeStamp(long pAnimalID)
    {
        DateTime output = DateTime.MinValue;
        DataAccess da = new DataAccess();
        String whereClause = String.Format("Type = {0}", 1);
        da.LoadWhereDatabaseTable("InternalAnimalID", pAnimalID, whereClause, "PrecisionMeasurement");
        DataTable dt = da.ds.Tables[0];

        // No rows means the caller gets DateTime.MinValue.
        if (dt.Rows.Count > 0)
        {
            DataView dv = new DataView(dt);
            // Descending order puts the latest reading at index 0.
            dv.Sort = "TimeStamp DESC";
            output = (DateTime)dv[0]["TimeStamp"];
        }
        return output;
    }
    //-------------------------------------------------------------------------------------
    // Build the graph points for a given animal.
    // This method also sets up 3 new columns in the output data table that contain the 24 hour timeofday median temp, a string containing the readings and a string containing the ignored readings
    //-------------------------------------------------------------------------------------
    public DataView BuildAnimalTempGraphPoints(long pAnimalID, DateTime pFrom, DateTime pTo)
    {
        DataAccess da = new DataAccess();
        // Readings are loaded from DAYS_BACK_TO_ANALYSE days before pFrom so the hourly averages
        // have history. Those earlier rows stay in dt but are hidden by the row filter below.
        String whereClause = String.Format("Type = {0} and TimeStamp >= '{1}' and TimeStamp <= '{2}'", 1, pFrom.AddDays(-PrecisionAlert.DAYS_BACK_TO_ANALYSE).ToString(SystemConstants.CULTURE), pTo.ToString(SystemConstants.CULTURE));
        da.LoadWhereDatabaseTable("InternalAnimalID", pAnimalID, whereClause, "PrecisionMeasurement");
        DataTable dt = da.ds.Tables[0];

        DataTable medianTable = BuildTwentyFourHourTimeOfDayMedian(dt);

        // Add three columns to this datatable median, median readings and ignored readings - so that the grid shows these
        dt.Columns.Add("Median", typeof(double));
        dt.Columns.Add("MedianReadings", typeof(string));
        dt.Columns.Add("CSVIgnores", typeof(string));

        // set the median and readings in the Data table by matching the hour of the day to the relevant column in the median table
        DataView dv = new DataView(dt);
        dv.RowFilter = String.Format("TimeStamp >= '{0}'", pFrom.ToString());
        // Data for a single animal gives at most one median row. With none, the three added
        // columns stay DBNull.
        if (medianTable.Rows.Count == 1)
        {
            for (int i = 0; i < dv.Count; i++)
            {
                // Example: a reading at 14:37 reads "14Median", "14CSVReadings" and
                // "14CSVIgnores".
                int hour = ((DateTime)dv[i]["TimeStamp"]).Hour;
                dv[i]["Median"] = medianTable.Rows[0][hour.ToString() + "Median"];
                dv[i]["MedianReadings"] = medianTable.Rows[0][hour.ToString() + "CSVReadings"];
                dv[i]["CSVIgnores"] = medianTable.Rows[0][hour.ToString() + "CSVIgnores"];
            }
        }
        // Values are written through the view into dt. The view is sorted afterwards so it is
        // returned newest first.
        dv.Sort = "TimeStamp DESC";
        return dv;
    }
    //------------------------------------------------------------------
    // Build the 24 hour of day Median as a datatable - called lots of times - so performance is an issue
    //------------------------------------------------------------------
    private DataTable BuildTwentyFourHourTimeOfDayMedian(DataTable pDt)
    {
        const int minDataRequired = 3;   // Minimum number of readings in an hour of the day before a median is set
        const double lowTempDropAllowance = -1.1;   // drops larger than this over a longer period are ignored
        const int lowTempDropTimeAllowance = 120;   // the period in minutes after which the low temp drop allowance applies
        // The range is inclusive: a value of exactly 38 or 45 is kept.
        double minTemp = 38;    // Readings below this are ignored
        double maxTemp = 45;    // Readings above this are ignored
        DataTable dt = new DataTable();
        DataView dv = new DataView(pDt);
        // Sorting by animal and then time is required. The drop test reads the previous row and
        // the end-of-animal test reads the next row.
        dv.Sort = "InternalAnimalID, Timestamp";
        String medianString = "";

        // Create the columns in the output table
        dt.Columns.Add("InternalAnimalID", typeof(long));
        for (int i = 0; i < 24; i++)
        {
            // Median for a particular hour in the day
            DataColumn medianCol = new DataColumn(i.ToString() + "Median", typeof(double));
            // Every hour's median starts at 38.5, and the loop below only overwrites hours that
            // have at least one valid reading. An hour with no valid readings therefore keeps
            // 38.5, and the gap fill below treats it as a real value.
            medianCol.DefaultValue = 38.5;
            dt.Columns.Add(medianCol);

            // CSV string of valid recorded values in a particular hour of the day for this animal
            dt.Columns.Add(i.ToString() + "CSVReadings", typeof(string));

            // CSV string of ignored readings in a particular hour of the day for this animal
            dt.Columns.Add(i.ToString() + "CSVIgnores", typeof(string));
        }

        //If there are no data at all return an empty table
        if (dv.Count == 0)
        {
            // With no input rows the caller gets the full column layout and zero rows.
            return dt;
        }

        // One row accumulates the current animal's readings. It is added and replaced once that
        // animal's last row is reached.
        DataRow newmedianrow = dt.NewRow();

        // Populate the median of the readings for all the days for each hour in the day for all animals in this DataTable
        for (int i = 0; i < dv.Count; i++)
        {

            int hour = ((DateTime)dv[i]["TimeStamp"]).Hour;
            double measurementValue = (double)dv[i]["MeasurementValue"];
            bool erroneous = false;
            // Conditions for bad data
            // Lower than minTemp or higher than maxTemp
            if (measurementValue < minTemp || measurementValue > maxTemp)
            {
                erroneous = true;
            }
            // Temperatures that have a high drop over a short period - these are caused by water drinking
            else if ( i > 0 && (long)dv[i]["InternalAnimalID"] == (long)dv[i-1]["InternalAnimalID"])
                {
                    // The drop test only runs against the previous row of the same animal, so the
                    // first reading of each animal is never tested. The previous reading is used
                    // even if it was itself ignored.
                    double valueDifference = measurementValue - (double)dv[i-1]["MeasurementValue"];
                    // if temp has dropped check time lines
                    if (valueDifference < 0)
                    {
                        TimeSpan timeDifference = (DateTime)dv[i]["TimeStamp"] - (DateTime)dv[i - 1]["TimeStamp"];
                        // Gaps of 5 minutes or less skip both drop tests, so the reading counts as
                        // valid.
                        if (timeDifference.TotalMinutes > MINS_NEEDED_FOR_WATER_CHECK)
                        {
                            // Temperature drops off at a rate similar to water
                            if (-valueDifference / timeDifference.TotalMinutes > WATER_DECREMENT_PER_MINUTE || (timeDifference.TotalMinutes > lowTempDropTimeAllowance && valueDifference < lowTempDropAllowance))
                            {
                                // Example: a 0.3 drop over 10 minutes is 0.03 per minute, above
                                // 0.02, so it is ignored. A 1.2 drop over 150 minutes is only
                                // 0.008 per minute, but 150 > 120 and -1.2 < -1.1, so it is also
                                // ignored.
                                erroneous = true;
                            }
                        }
                     }
                }

            if (!erroneous)
            {
                // Every value is appended with a leading comma, e.g. ",38.6,38.9". Splitting then
                // yields an empty first element, which the parse loop skips by starting at k = 1.
                newmedianrow[hour.ToString() + "CSVReadings"] = newmedianrow[hour.ToString() + "CSVReadings"].ToString() + "," + measurementValue;
            }
            else
            {
                // Ignored readings are recorded by timestamp, not by value.
                newmedianrow[hour.ToString() + "CSVIgnores"] = newmedianrow[hour.ToString() + "CSVIgnores"].ToString() + "," + dv[i]["TimeStamp"].ToString();
            }



            // Check whether we have reached a new animal in the next record
            if (i + 1 == dv.Count || (long)dv[i + 1]["InternalAnimalID"] != (long)dv[i]["InternalAnimalID"])
            {
                // We have built up the CSV of values - now we find the median of these
                medianString = "";
                for (int j = 0; j < 24; j++)
                {
                    String csvReadings = newmedianrow[j.ToString() + "CSVReadings"].ToString();
                    medianString = medianString + j + ":" + csvReadings + "  \n";
                    // Split by the delimiter - get the length of the split
                    char[] delimiters = ",".ToCharArray();
                    String[] splitReadings = csvReadings.Split(delimiters);

                    // Only perform this if there are any results - otherwise null
                    if (splitReadings.Length > 1)
                    {
                        // Start the arrays at 1 off the beginning to ignore the first , delim which will be null
                        double[] inputArray = new double[splitReadings.Length - 1];
                        double sum = 0;
                        for (int k = 1; k < splitReadings.Length; k++)
                        {
                            inputArray[k - 1] = double.Parse(splitReadings[k]);
                            sum += double.Parse(splitReadings[k]);
                        }
                        // average temperature instead
                        sum = sum / (splitReadings.Length - 1);
                        Array.Sort(inputArray);
                        int fullLength = inputArray.Length;

                        // An hour with fewer than 3 valid readings gets 0, which the gap fill
                        // below replaces with a neighbouring hour's value.
                        if (fullLength < minDataRequired)
                        {
                            newmedianrow[j.ToString() + "Median"] = 0.0;
                        }
                        else
                        {
                            // The median column holds the average of the readings
                            int middle = fullLength / 2;
                            try
                            {
                                newmedianrow[j.ToString() + "Median"] = sum;
                                medianString = medianString + "Median is:" + newmedianrow[j.ToString() + "Median"] + "\n";

                            }
                            catch
                            {
                                throw new Exception(csvReadings + ":" + fullLength + ":" + middle);
                            }
                        }
                    }
                }
                newmedianrow["InternalAnimalID"] = dv[i]["InternalAnimalID"];

                // Find the first Median thats not null and work along but ignore 0s
                double lastvalidmedian = 0;
                // Find the first non-zero hour so that leading zero hours have something to take.
                // Example: hours 0-2 hold 0 and hour 3 holds 38.7, so hours 0-2 become 38.7. If
                // all 24 hours are 0, the value stays 0 and so do they.
                for (int l = 0; l < 24; l++)
                {
                    if (newmedianrow[l.ToString() + "Median"].ToString() != "" && newmedianrow[l.ToString() + "Median"].ToString().Trim() != "0")
                    {
                        lastvalidmedian = (double)newmedianrow[l.ToString() + "Median"];
                    }
                    if (lastvalidmedian > 0)
                    {
                        break;
                    }
                }

                // Each zero hour takes the value of the nearest earlier non-zero hour. A DBNull or
                // 0.0 prints as "" or "0", which is what the test checks for.
                for (int m = 0; m < 24; m++)
                {
                    if (newmedianrow[m.ToString() + "Median"].ToString() != "" && newmedianrow[m.ToString() + "Median"].ToString().Trim() != "0")
                    {
                        lastvalidmedian = (double)newmedianrow[m.ToString() + "Median"];

                    }
                    else
                    {
                        newmedianrow[m.ToString() + "Median"] = lastvalidmedian;
                    }
                }
                dt.Rows.Add(newmedianrow);
                newmedianrow = dt.NewRow();
            }
        }

        return dt;
    }
    //------------------------------------------------
    // Go through all the raw temp values and categorise them.
    // Use the medians for the time of day so we take into account the change in temp throughout the day.
    //------------------------------------------------
    public void AppendTempData(ref DataTable pHerdDt, DateTime pFrom, DateTime pTo)
    {
        const int MAX_DAYS_BACK = 7;
        
        // Get the settings with inheriteance- there could be herd level or lower level overrides
        PrecisionSetting ps = new PrecisionSetting(this.internalHerdID, ePrecisionEntityType.Herd);
        ps.LoadFromDatabase();
        DataAccess da = new DataAccess();

        // Create the numeric coloumns in the graph
        DataColumn dc = new DataColumn("IncidentsOver", typeof(int));
        dc.DefaultValue = 0;
        // Adding a column that pHerdDt already has throws, so a table can only go through this
        // method once. The 0 default is what lets the (int) casts below add to existing rows.
        pHerdDt.Columns.Add(dc);

        dc = new DataColumn("IncidentsUnder", typeof(int));
        dc.DefaultValue = 0;
        pHerdDt.Columns.Add(dc);

        dc = new DataColumn("TempReadings", typeof(int));
        dc.DefaultValue = 0;
        pHerdDt.Columns.Add(dc);

        // and add the average column
        pHerdDt.Columns.Add("AveTemp", typeof(double));

        pHerdDt.Columns.Add("IncidentsOverText", typeof(String));

        DateTime newFrom = pFrom;

        // If we have less than the max days of readings then we need to analyse more - we do this by moving the 'from' backwards.
        if ((pTo - pFrom).Days < MAX_DAYS_BACK)
        {
            newFrom = pTo.AddDays(-MAX_DAYS_BACK);
        }
        
        //  Get the live animals measurements that live in this herd after the lower limit of analysis
        String whereClause = String.Format(" and A.Superceded = 0 and A.State = {3} and B.Type = {0} and B.TimeStamp >= '{1}' and B.TimeStamp <= '{2}'", 1, newFrom.ToString(SystemConstants.CULTURE), pTo.ToString(SystemConstants.CULTURE), (int)AnimalManager.eAnimalState.ALIVE);
        da.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", (long)internalHerdID, "Animal", "PrecisionMeasurement", whereClause);

        // Build the 24 hour of day median table 
        DataTable medianTable = BuildTwentyFourHourTimeOfDayMedian(da.ds.Tables[0]);
        String liner = medianTable.Rows.Count.ToString();

        // Sort the other source table
        DataView dv = new DataView(da.ds.Tables[0]);
        dv.Sort = "InternalAnimalID, TimeStamp";
        // Only readings strictly after pFrom count towards incidents, readings and the average.
        // The widened window only feeds the medians.
        dv.RowFilter = String.Format("Timestamp > '{0}' ", pFrom.ToString());

        double dailyTempTotal = 0;
        int dailyCountCompleted = 0;
        bool matchingAnimalFound = false;

        // Row in the median table where animalID's match 
        DataView matchingMedianRow = new DataView();

        // Row in the herd table where we place the results
        DataView resultsRow = new DataView();

        // Identify records with the same InternalAnimalID
        long internalAnimalID = 0;
        try
        {
            for (int i = 0; i < dv.Count; i++)
            {
                internalAnimalID = (long)dv[i]["InternalAnimalID"];
                // Step markers for the error log. They are cleared at the end of each animal.
                liner += " 1";

                if (!matchingAnimalFound)
                {
                    // This is the first animal record that we need to analyse
                    matchingMedianRow = new DataView(medianTable);
                    matchingMedianRow.RowFilter = "InternalAnimalID = " + internalAnimalID; // This is the data about the median over time of day for this animal

                    matchingAnimalFound = true;

                    resultsRow = new DataView(pHerdDt);
                    resultsRow.RowFilter = "InternalAnimalID = " + internalAnimalID;    // This is the result grid
                }

                // resultsRow updated below in the below section
                dailyCountCompleted++;

                liner += " 2";

                // Locate the median temp from the timeOfDay median column
                int hour = ((DateTime)dv[i]["TimeStamp"]).Hour;

                // This is the temp we need to analyse for the whole herd
                double measurementValue = (double)dv[i]["MeasurementValue"];

                // For calculating the average temp for this animal
                dailyTempTotal += measurementValue;

                liner += " 3a ";

                // Increment the temp readings counter
                
                resultsRow[0]["TempReadings"] = (int)resultsRow[0]["TempReadings"] + 1;
                liner += "3";

                //if we have data for that time of day
                if (matchingMedianRow.Count > 0)
                {
                    double median = (double)matchingMedianRow[0][hour.ToString() + "Median"];
                    // A median of 0 means this hour has no usable average even after gap filling,
                    // so the reading is not classified.
                    if (median > 0)
                    {
                        if (measurementValue > (median + ps.HighTempThreshold))
                        {
                            resultsRow[0]["IncidentsOver"] = (int)resultsRow[0]["IncidentsOver"] + 1;
                            // Only the most recent over-threshold reading is kept in the text.
                            resultsRow[0]["IncidentsOverText"] = measurementValue + " " + (DateTime)dv[i]["TimeStamp"];
                        }
                        else if (measurementValue < (median - ps.LowTempThreshold))
                        {
                            resultsRow[0]["IncidentsUnder"] = (int)resultsRow[0]["IncidentsUnder"] + 1;
                        }
                    }
                }
                liner += "4";

                // When we hit the last measurement for an animal we can calculate the averages
                if (i + 1 == dv.Count || (long)(dv[i + 1]["InternalAnimalID"]) != internalAnimalID)
                {
                    // Average the temp for this animal - we store the average in the outgoing DS
                    resultsRow[0]["AveTemp"] = dailyTempTotal / dailyCountCompleted;

                    dailyTempTotal = 0;
                    dailyCountCompleted = 0;
                    matchingAnimalFound = false;
                    liner = "";
                }
            }
        }
        catch (Exception e)
        {
            // The log text carries the animal ID and the step markers reached. Counts already
            // written to pHerdDt stay as they are.
            new ErrorLog(e, internalAnimalID.ToString() + liner);
        }

    }  // end AppendTempData()
    //------------------------------------------------
    // Go through all the raw temp values and categorise them - make the major alert if a threshold is exceeded.
    // Test for water dropping events 
    //------------------------------------------------
    public int CheckForTempAlertsByMovingTimeOfDayMedian()
    {
        // Get the settings with inheriteance- there could be herd level or lower level overrides
        PrecisionSetting ps = new PrecisionSetting(this.internalHerdID, ePrecisionEntityType.Herd);
        ps.LoadFromDatabase();
        DataAccess da = new DataAccess();
        ArrayList incidentList = new ArrayList();

        //  Get the live animals measurements that live in this herd after the lower limit of analysis
        String whereClause = String.Format(" and A.Superceded = 0 and A.State = {2} and B.Type = {0} and B.TimeStamp >= '{1}'", 1,DateTime.Now.AddDays(-PrecisionAlert.DAYS_BACK_TO_ANALYSE).ToString(SystemConstants.CULTURE), (int)AnimalManager.eAnimalState.ALIVE);
        da.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", (long)internalHerdID, "Animal", "PrecisionMeasurement", whereClause);

        // Build the 24 hour of day median table 
        DataTable medianTable = BuildTwentyFourHourTimeOfDayMedian(da.ds.Tables[0]);
        String liner = medianTable.Rows.Count.ToString();

        // Sort the other source table
        DataView dv = new DataView(da.ds.Tables[0]);
        dv.Sort = "InternalAnimalID, TimeStamp";

        // Identify records with the same InternalAnimalID
        for (int i = 0; i < dv.Count; i++)
        {

            long internalAnimalID = (long)dv[i]["InternalAnimalID"];

            // Check whether we have reached a new animal in the next record
            if (i + 1 == dv.Count || (long)dv[i + 1]["InternalAnimalID"] != internalAnimalID)
            {

                // Row in the median table where animalID's match 
                DataView matchingMedianRow = new DataView(medianTable);

                matchingMedianRow.RowFilter = "InternalAnimalID = " + internalAnimalID; // This is the data about the median over time of day for this animal

                liner = liner + "-" + internalAnimalID + " " + matchingMedianRow.Count;

                // If we have data for this animal
                if (matchingMedianRow.Count !=0)
                {
                    // Get this animals settings - which may differ from the herds
                    PrecisionSetting setting = new PrecisionSetting(internalAnimalID, ePrecisionEntityType.Animal);
                    setting.LoadFromDatabase();

                    // Animal-level settings replace the herd's only when a row exists for the
                    // animal.
                    PrecisionSetting localSetting = setting;
                    if (!localSetting.DoesExist)
                    {
                        localSetting = ps;
                    }

                    int consecutiveTempOver = 0;
                    int consecutiveTempUnder = 0;
                    // Go back and check the latest temps to see if they are out of limits compared to the median
                    for (int j = 0; j < localSetting.NoOfTimesAllowedOut; j++)
                    {
                        // Stop at the start of the view or when the walk reaches the previous
                        // animal's rows.
                        if (i - j >= 0) // Do we have enough readings to check this time back in history without going out of range?
                            if ((long)dv[i - j]["InternalAnimalID"] == internalAnimalID)        // Have we already moved on to a different animal?
                            {
                                // Locate the median temp from the timeOfDay median column
                                DateTime timestamp = (DateTime)dv[i - j]["TimeStamp"];
                                int hour = timestamp.Hour;

                                // This is the temp we need to analyse for the whole herd
                                double measurementValue = (double)dv[i - j]["MeasurementValue"];
                                double median = 0;
                                // If the median cannot be read as a double, median stays 0 and
                                // this reading is skipped.
                                try
                                {
                                    median = (double)matchingMedianRow[0][hour.ToString() + "Median"];
                                }
                                catch
                                {
                                }
                                liner = liner + "-" + internalAnimalID + " Median " + median + "this Temp: " + measurementValue + "\n";

                                //Note: We may have no data for this animal at this time of day - even though we have data over the larger period - so we are just going round the block until we find data.
                                if (median != 0)
                                {
                                    if (measurementValue > (median + localSetting.HighTempThreshold))
                                    {
                                        // The loop makes at most NoOfTimesAllowedOut passes, so an
                                        // alert needs every pass to land over the threshold.
                                        // Example with 3: the latest three readings are all above
                                        // median + HighTempThreshold, and the alert is stamped
                                        // with the oldest of the three. A pass that is in range or
                                        // has no median uses up an iteration without resetting the
                                        // counter.
                                        consecutiveTempOver++;
                                        if (consecutiveTempOver < localSetting.NoOfTimesAllowedOut)
                                        {
                                            continue;
                                        }
                                        liner = liner + " HIGH ";
                                        // We have gone over the threshold - create the precision alert
                                        PrecisionAlert pa = new PrecisionAlert((DateTime)dv[i - j]["TimeStamp"], ePrecisionEntityType.Animal, internalAnimalID, ePrecisionAlertType.HighTemperature, "");
                                        // An alert that already exists is not queued again, and
                                        // the scan for this animal stops.
                                        if (pa.Exists)
                                        {
                                            break;
                                        }
                                        incidentList.Add(pa);
                                        break;
                                    }
                                    else if (measurementValue < (median - localSetting.LowTempThreshold))
                                    {
                                        bool waterDroppingUnproven = false;
                                        // When AlertOnWater is 0, a low reading counts only if the
                                        // drop from the preceding row was slower than
                                        // WATER_DECREMENT_PER_MINUTE over more than 5 minutes.
                                        // Otherwise it is treated as possible drinking.
                                        if (localSetting.AlertOnWater == 0)     // If we alert only on water dropping then we need to check for this
                                        {
                                            waterDroppingUnproven = true;
                                            // identify dropping through time as well
                                            if (i - j - 1 > 0)     // Is there data just before the first part of this analysis
                                            {
                                                double valueDifference = measurementValue - (double)dv[i - j - 1]["MeasurementValue"];
                                                TimeSpan timeDifference = (DateTime)dv[i - j]["TimeStamp"] - (DateTime)dv[i - j - 1]["TimeStamp"];

                                                // This 5 matches MINS_NEEDED_FOR_WATER_CHECK but is
                                                // written separately, so changing one does not
                                                // change the other.
                                                if (timeDifference.TotalMinutes > 5)
                                                {
                                                    // Example: a 0.1 drop over 10 minutes is 0.01 per
                                                    // minute, below 0.02, so the reading is counted. A
                                                    // rise gives a negative rate and is counted as well.
                                                    if (-valueDifference / timeDifference.TotalMinutes < WATER_DECREMENT_PER_MINUTE)
                                                    {
                                                        waterDroppingUnproven = false;
                                                    }
                                                }
                                            }
                                        }

                                        // If we have suspected water drinking then do not incremnt the counter
                                        if (!waterDroppingUnproven)
                                        {
                                            consecutiveTempUnder++;
                                            if (consecutiveTempUnder >= localSetting.NoOfTimesAllowedOut)
                                            {
                                                liner = liner + " LOW ";
                                                // We have gone under the threshold - create the precision alert
                                                PrecisionAlert pa = new PrecisionAlert((DateTime)dv[i - j]["TimeStamp"], ePrecisionEntityType.Animal, internalAnimalID, ePrecisionAlertType.LowTemperature, "");
                                                if (pa.Exists)
                                                {
                                                    break;
                                                }
                                                incidentList.Add(pa);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                    }
                }
            }
        }

        // Alerts are written only after the whole scan, in one transaction. The return value is
        // the number of new alerts queued.
        da = new DataAccess();
        // This could be a large number of transactions
        da.StartTransaction();
        for (int i = 0; i < incidentList.Count; i++)
        {
            (incidentList[i] as PrecisionAlert).AddToDatabaseTransaction(da);
        }
        da.CommitTransaction();
        return incidentList.Count;
    }  // end CheckForTempAlertsByMovingTimeOfDayMedian()
    //-----------------------------------------------------------------------------------
    // Purpose: Break up an upload string into measurements and pass it to the TempCache Table
    // Format: SupplierID,MeasurementType:DevID,Measurement,Timestamp
    //-----------------------------------------------------------------------------------
    public void ParseUploadString(string pSupplierID,string pMeasurementType, string pUploadString)
    {
        // Collection of temp cache
        ArrayList tempCacheCollection = new ArrayList();

        // Break the temp strings into lines
        char[] delim = "\n".ToCharArray();
        // Trim drops a trailing newline so no empty last line is produced. A "\r" left at the end
        // of a line is removed by the field Trims.
        String[] lines = pUploadString.Trim().Split(delim);
        string liner = "";
        eMeasurementType mType = eMeasurementType.Temperature;
        try
        {
            // If either parse fails, the failure is logged and mType stays Temperature, so the
            // lines are still processed. pSupplierID is only checked for being an integer.
            mType = (eMeasurementType)Enum.Parse(typeof(eMeasurementType), pMeasurementType);
            int.Parse(pSupplierID);
        }
        catch (Exception e)
        {
            liner = String.Format("Error when converting measurement type {0} to enum or {1} to integer  ", pMeasurementType, pSupplierID);
            new ErrorLog(e, liner);
        }
        // Break the lines into temp cache
        for (int i = 0; i < lines.Length; i++)
        {
            char[] delimField = ",".ToCharArray();
            String[] splitFields = lines[i].Split(delimField);

            // Lines for other measurement types are never stored.
            if (mType == eMeasurementType.Temperature)
            {
                string devID = splitFields[0].Trim();
                // Each line needs at least three comma-separated fields. A shorter line throws
                // here, outside any try.
                string measurement = splitFields[1].Trim();
                string timestamp = splitFields[2].Trim();

                double measurementVal = 0;
                long devIDVal = 0;
                DateTime timestampVal = DateTime.MinValue;
                // Parsing runs in this order, so a bad timestamp leaves measurement and device ID
                // at 0. The reading is still cached with whatever values parsed.
                try
                {
                    timestampVal = DateTime.ParseExact(timestamp, TemperatureCache.DateTimeFormatStr, null);
                    measurementVal = double.Parse(measurement);
                    devIDVal = long.Parse(devID);
                }
                catch (Exception e)
                {
                    // The format of the measurement throws an error - log it.
                    ErrorLog el = new ErrorLog(e, String.Format("Incorrectly Formatted measurement {0}-{1} dev ID {2}", measurement, timestamp, devID));
                }
                TemperatureCache tc = new TemperatureCache(measurementVal, timestampVal, devIDVal, this.internalHerdID);
                // Readings already in the cache are skipped.
                if (!tc.Exists)
                {
                    tempCacheCollection.Add(tc);
                }
            }

        }

        // All new readings are written in one transaction.
        DataAccess da = new DataAccess();
        // This could be a large number of transactions
        da.StartTransaction();
        for (int i = 0; i < tempCacheCollection.Count; i++)
        {
            (tempCacheCollection[i] as TemperatureCache).AddToDatabaseTransaction(da);
        }
        da.CommitTransaction();
    } // end ParseUploadString()
    } // end PrecisionMeasurementCollection class
} // end namespace
