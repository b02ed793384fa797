/*
 * Holds one herd's milk cheque payment settings for a date range (contract type, base and solids
 * prices, fat and protein threshold steps, up to ten cell count tiers and a fallback) and stores
 * them in the MilkChequePayoutSettings table, keyed by herd and start date. The Set methods fill
 * the fields, and writeToDatabase writes every field as a single insert or update. The same class
 * also values milk: BuildHerdValueTable walks the herd's breeding list and calls
 * CalculateAnimalValue for each calved animal, which calls calculateTestValue for each milk
 * recording. calculateTestValue reads the stored settings row whose range covers each test date
 * rather than this object's fields, so valuation depends on rows already saved. The herd ID,
 * milkTestCompanyType and lactationLength are the only fields valuation uses.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using MilkRecordManager;
using DatabaseInteraction;
using LifecycleManager;
using Utilities;

namespace MilkRecordManager
{
    /// <summary>
    /// Instances are built either to create a new settings row, to load one by herd and start date,
    /// or with only a herd ID for listing and valuation.
    /// </summary>
    public class MilkChequePayoutSettings
    {
        /// <summary>
        /// Set only by the herd-and-start-date constructor, to the loaded table row; the other
        /// constructors leave it null.
        /// </summary>
        public DataRow DataEntryRow;
        /// <summary>
        /// Lactation length in days used by the herd-only constructor; CalculateAnimalValue
        /// projects value up to this many days after calving when no dry date is known.
        /// </summary>
        const int DEFAULT_COW_LACTATION = 305;

        #region Variable declarations...
        /// <summary>
        /// Used in every query, and together with startDate identifies the row that UpdateDatabase
        /// and Delete act on.
        /// </summary>
        private Int64 internalHerdID;
        /// <summary>
        /// Part of the row key: UpdateDatabase and Delete match on this value, so changing it
        /// through SetDateRange makes them target the row with the new start date.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate;

        // base details

        private double basePrice;
        private double proteinPrice;
        private double fatPrice;
        /// <summary>
        /// Holds an eMilkContractType as int; calculateTestValue overwrites it with the contract
        /// type of each settings row it reads, so a later write stores the last value read.
        /// </summary>
        private int contractType;

        /// <summary>
        /// The threshold, increment and bonus values are only stored and written here;
        /// calculateTestValue reads the equivalent columns from the database row instead.
        /// </summary>
        private double fatLowThreshold;
        private double fatHighThreshold;
        private double proteinLowThreshold;
        private double proteinHighThreshold;
        private double proteinThresholdIncrement;
        private double fatThresholdIncrement;
        private double proteinBonusPenalty;
        private double fatBonusPenalty;

        /// <summary>
        /// Ten thresholds paired by position with the ten bonus/penalty values below; filled by
        /// SetCellCountThresholdValues, and any tier not supplied keeps its earlier value (zero by
        /// default).
        /// </summary>
        private int cellCountThresholdOne;
        private int cellCountThresholdTwo;
        private int cellCountThresholdThree;
        private int cellCountThresholdFour;
        private int cellCountThresholdFive;
        private int cellCountThresholdSix;
        private int cellCountThresholdSeven;
        private int cellCountThresholdEight;
        private int cellCountThresholdNine;
        private int cellCountThresholdTen;
        private double cellCountBonusPenaltyOne;
        private double cellCountBonusPenaltyTwo;
        private double cellCountBonusPenaltyThree;
        private double cellCountBonusPenaltyFour;
        private double cellCountBonusPenaltyFive;
        private double cellCountBonusPenaltySix;
        private double cellCountBonusPenaltySeven;
        private double cellCountBonusPenaltyEight;
        private double cellCountBonusPenaltyNine;
        private double cellCountBonusPenaltyTen;
        private double otherBonus;
        /// <summary>
        /// Number of tiers in use; calculateTestValue ignores any tier whose position is at or
        /// beyond this count.
        /// </summary>
        private int cellCountThresholdNumber;
        private int lactationLength;
        /// <summary>
        /// Copy of the last supplied bonus/penalty; calculateTestValue applies it when the average
        /// cell count matches no active tier.
        /// </summary>
        private double cellCountBonusPenaltyMax;


        // work values
        private eInformationSourceType milkTestCompanyType;



        #endregion

        #region Constructors

        /// <summary>
        /// Creates settings for a new range; an overlap with an existing range only creates an
        /// ErrorLog and does not stop construction.
        /// </summary>
        public MilkChequePayoutSettings(Int64 pInternalHerdID, DateTime pStartDate, DateTime pEndDate, eMilkContractType pContractType, int pLactationLength)
        {
            this.internalHerdID = pInternalHerdID;
            this.startDate = pStartDate;
            this.endDate = pEndDate;
            this.contractType = (int)pContractType;
            this.lactationLength = pLactationLength;


            if (!IsDateRangeUnique(pStartDate, pEndDate, pInternalHerdID))
            {
                ErrorLog el = new ErrorLog(new Exception(), "non unique date range");
            }

            // The profile must be loaded before RecordingType is read, since that value decides
            // the QMMS fat and protein conversion.
            MilkRecordingProfileInfo mrp = new MilkRecordingProfileInfo(pInternalHerdID);
            mrp.LoadFromDatabase();
            milkTestCompanyType = (eInformationSourceType)mrp.RecordingType;

        }

        /// <summary>
        /// Dates stay at their defaults here; lactationLength is set so that valuation can project
        /// unfinished lactations to 305 days.
        /// </summary>
        public MilkChequePayoutSettings(Int64 pInternalHerdID)
        {
            this.internalHerdID = pInternalHerdID;
            lactationLength = DEFAULT_COW_LACTATION;
            MilkRecordingProfileInfo mrp = new MilkRecordingProfileInfo(pInternalHerdID);
            mrp.LoadFromDatabase();
            milkTestCompanyType = (eInformationSourceType)mrp.RecordingType;
        }

        /// <summary>
        /// Constructor that creates a MilkChequePayment object from the database.
        /// </summary>
        /// <param name="pInternalHerdID"></param>
        /// <param name="pStartDate"></param>
        public MilkChequePayoutSettings(Int64 pInternalHerdID, DateTime pStartDate)
        {
            // Only EndDate and ContractType are copied into fields; prices, thresholds and tiers
            // keep their defaults, and writeToDatabase writes every field, so the Set methods have
            // to be called before UpdateDatabase.
            this.internalHerdID = pInternalHerdID;
            this.startDate = pStartDate;

            DataAccess da = new DataAccess();

            // Dates in every query of this class are formatted with SystemConstants.CULTURE,
            // because the WHERE clauses compare them as quoted literals.
            string strWhere = string.Format("StartDate = '{0}'", pStartDate.ToString(SystemConstants.CULTURE));

            da.LoadDatabaseTable("InternalHerdID", this.internalHerdID, strWhere, "MilkChequePayoutSettings");

            // The message passed to CheckSingleRow names the herd and start date being looked up.
            da.CheckSingleRow(string.Format("Viewing Payout settings for {0} {1} ", this.internalHerdID, pStartDate.ToString()));

            // Rows[0] is read straight after the single-row check, so the herd and start date have
            // to match a stored row.
            DataEntryRow = da.ds.Tables[0].Rows[0];

            this.endDate = (DateTime)DataEntryRow["EndDate"];
            this.contractType = (int)DataEntryRow["ContractType"];
        }
        #endregion

        #region Public and Private methods

        /// <summary>
        /// Two inclusive ranges overlap when the stored start is on or before the new end and the
        /// stored end is on or after the new start. Example: stored 1 Jun to 30 Nov and new 30 Nov
        /// to 31 Dec: 1 Jun &lt;= 31 Dec and 30 Nov &gt;= 30 Nov, so a row is found and the result
        /// is false; a shared end day counts as an overlap.
        /// </summary>
        public static bool IsDateRangeUnique(DateTime pStartDate, DateTime pEndDate, Int64 pHerdID)
        {
            DataAccess da = new DataAccess();
            string strWhere = string.Format("(StartDate <= '{1}' AND EndDate >= '{0}')", pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));
            da.LoadWhereDatabaseTable("InternalHerdID", pHerdID, strWhere, "MilkChequePayoutSettings");

            if (da.ds.Tables[0].Rows.Count == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Takes two parallel lists read by index and parsed through ToString, so pBonusPenalties
        /// needs at least as many entries as pThresholds. Example: thresholds [150, 250, 400] and
        /// penalties [2, 0, -3] set the count to 3, tiers one to three, and the fallback to -3.
        /// </summary>
        public void SetCellCountThresholdValues(ArrayList pThresholds, ArrayList pBonusPenalties)
        {
            this.cellCountThresholdNumber = pThresholds.Count;
            if (pThresholds.Count > 0)
            {
                // The fallback is the last supplied penalty; with an empty threshold list it keeps
                // its earlier value.
                cellCountBonusPenaltyMax = double.Parse(pBonusPenalties[pThresholds.Count - 1].ToString());
            }
            // More than ten entries only creates an ErrorLog: the count is still stored as given,
            // but entries past the tenth match no branch in the loop and are dropped.
            if (cellCountThresholdNumber > 10)
            {
                // Should never happen.
                ErrorLog el = new ErrorLog(new Exception(), "too many cell count thresholds " + cellCountThresholdNumber);
            }
            

            for (int n = 0; n < pThresholds.Count; n++)
            {
                if (n == 0)
                {
                    cellCountBonusPenaltyOne = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdOne = int.Parse(pThresholds[n].ToString());
                }
                if (n == 1)
                {
                    cellCountBonusPenaltyTwo = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdTwo = int.Parse(pThresholds[n].ToString());
                }
                if (n == 2)
                {
                    cellCountBonusPenaltyThree = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdThree = int.Parse(pThresholds[n].ToString());
                }
                if (n == 3)
                {
                    cellCountBonusPenaltyFour = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdFour = int.Parse(pThresholds[n].ToString());
                }
                if (n == 4)
                {
                    cellCountBonusPenaltyFive = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdFive = int.Parse(pThresholds[n].ToString());
                }
                if (n == 5)
                {
                    cellCountBonusPenaltySix = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdSix = int.Parse(pThresholds[n].ToString());
                }
                if (n == 6)
                {
                    cellCountBonusPenaltySeven = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdSeven = int.Parse(pThresholds[n].ToString());
                }
                if (n == 7)
                {
                    cellCountBonusPenaltyEight = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdEight = int.Parse(pThresholds[n].ToString());
                }
                if (n == 8)
                {
                    cellCountBonusPenaltyNine = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdNine = int.Parse(pThresholds[n].ToString());
                }
                if (n == 9)
                {
                    cellCountBonusPenaltyTen = double.Parse(pBonusPenalties[n].ToString());
                    cellCountThresholdTen = int.Parse(pThresholds[n].ToString());
                }
            }

        }

        /// <summary>
        /// Also changes the key that UpdateDatabase and Delete match on.
        /// </summary>
        public void SetDateRange(DateTime pStartDate, DateTime pEndDate)
        {
            this.startDate = pStartDate;
            this.endDate = pEndDate;
        }

        /// <summary>
        /// Prices for the VolumePlusSolids contract; the base and threshold fields are left as they
        /// are.
        /// </summary>
        public void SetSolidsVolumeValues(double pProteinPrice, double pFatPrice, double pOtherBonus)
        {
            proteinPrice = pProteinPrice;
            fatPrice = pFatPrice;
            otherBonus = pOtherBonus;
        }

        /// <summary>
        /// Values for the BasePlusSolidsBonus contract; OtherBonus is also set by
        /// SetSolidsVolumeValues, and whichever runs last wins.
        /// </summary>
        public void SetSolidsBonusValues(double pBasePrice, double pFatLowThreshold, double pFatHighThreshold, double pProteinLowThreshold, double pProteinHighThreshold, double pProteinThresholdIncrement, double pFatThresholdIncrement, double pProteinBonusPenalty, double pFatBonusPenalty, double pOtherBonus)

        {
            basePrice = pBasePrice;
            fatLowThreshold = pFatLowThreshold;
            fatHighThreshold = pFatHighThreshold;
            proteinLowThreshold = pProteinLowThreshold;
            proteinHighThreshold = pProteinHighThreshold;
            proteinThresholdIncrement = pProteinThresholdIncrement;
            fatThresholdIncrement = pFatThresholdIncrement;
            proteinBonusPenalty = pProteinBonusPenalty;
            fatBonusPenalty = pFatBonusPenalty;
            otherBonus = pOtherBonus;
        }

        /// <summary>
        /// Builds one row per calendar month from pStartDate to pEndDate, keyed by "MM/yy", then,
        /// for each calved animal, counts calving and dry-off months and spreads the animal's
        /// per-day value over the days between its recordings into month totals. Returns null as
        /// soon as one animal cannot be valued, and rethrows other failures with a trace of the
        /// animals processed.
        /// </summary>
        public DataTable BuildHerdValueTable(DateTime pStartDate, DateTime pEndDate)
        {
            DataTable dtValue = new DataTable();
            DataColumn myDataColumn;

            // Every Rows.Find uses this key, so a date outside the built months finds no row and
            // is silently skipped.
            string strMonthFormat = "MM/yy";

            // Create new DataColumn, set DataType, ColumnName and add to DataTable.    
            myDataColumn = new DataColumn("Month");
            dtValue.Columns.Add(myDataColumn);

            // Create Primary Key Column.
            DataColumn[] PrimaryKeyColumnsForTable = new DataColumn[1];
            PrimaryKeyColumnsForTable[0] = myDataColumn;
            dtValue.PrimaryKey = PrimaryKeyColumnsForTable;

            myDataColumn = new DataColumn("MonthNo", typeof(int));
            dtValue.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn("CowsCalved", typeof(int));
            dtValue.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn("CowsDried", typeof(int));
            dtValue.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn("Value", typeof(double));
            dtValue.Columns.Add(myDataColumn);
            DataTable dtLatestMilkRec = new DataTable();

            myDataColumn = new DataColumn("InternalAnimalID", typeof(Int64));
            dtLatestMilkRec.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn("RecordingDate", typeof(DateTime));
            dtLatestMilkRec.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn("Value", typeof(double));
            dtLatestMilkRec.Columns.Add(myDataColumn);

            int nMonthNo = 0;
            // Compares year*12+month so the end month is included whatever its day. Example: 15
            // Jan 2020 to 3 Mar 2020 gives keys 24241 to 24243, which makes three rows with
            // MonthNo 0, 1 and 2.
            for (DateTime dDate = pStartDate; dDate.Year * 12 + dDate.Month <= pEndDate.Year * 12 + pEndDate.Month; dDate = dDate.AddMonths(1))
            {

                DataRow dr = dtValue.NewRow();
                dr["MonthNo"] = nMonthNo;
                dr["Month"] = dDate.ToString(strMonthFormat);
                dr["Value"] = 0;
                dr["CowsCalved"] = 0;
                dr["CowsDried"] = 0;
                dtValue.Rows.Add(dr);
                nMonthNo++;
            }

            BreedingEventList bel = new BreedingEventList();
            // Columns read from this view are InternalAnimalID, BirthDone, FreezeBrand,
            // BreedingState, DryOffText and DueDryDate.
            DataView dv = new DataView(bel.FastListHerdBreedingInfo(this.internalHerdID));

            // Collects freeze brands, lactation values, row counts and recording values, and is
            // used only as the message of the exception thrown at the end.
            string fbDebug = string.Empty;
            try
            {
                for (int n = 0; n < dv.Count; n++)
                {
                    Int64 animalID = (Int64)dv[n]["InternalAnimalID"];
                    double lactationValue;         // actual value of lactation in period
                    double dblPredictedLactationValue;         // projected lactatioln value if dried off early
                    DateTime dryDate = new DateTime(0);                       // projected date

                    // Animals with an empty BirthDone are skipped entirely, so they add nothing to
                    // any count or value.
                    if (dv[n]["BirthDone"].ToString().Trim() != "")
                    {
                        fbDebug += dv[n]["FreezeBrand"].ToString().Trim() + " : ";
                        // A milking animal takes its dry date from DryOffText with any "<br>"
                        // removed; otherwise DueDryDate is used if present. With neither, dryDate
                        // stays at DateTime(0), which tells CalculateAnimalValue to project to the
                        // lactation length.
                        if (dv[n]["BreedingState"].ToString().Trim() == ((int)eBreedingState.Milking).ToString())
                        {
                            // DateTime.Parse uses the current culture, so the text has to be in a
                            // date format that culture can read.
                            dryDate = DateTime.Parse(dv[n]["DryOffText"].ToString().Trim().Replace("<br>", ""));
                            DataRow drDryEvent = dtValue.Rows.Find(dryDate.ToString(strMonthFormat));
                            if (drDryEvent != null)
                            {
                                drDryEvent["CowsDried"] = (int)drDryEvent["CowsDried"] + 1;
                            }
                        }
                        else if (dv[n]["DueDryDate"].ToString().Trim() != "")
                        {
                            // Still Springing in first, second at third lactation - may or may not go onto milking.

                            dryDate = (DateTime)dv[n]["DueDryDate"];
                            DataRow drDryEvent = dtValue.Rows.Find(dryDate.ToString(strMonthFormat));
                            if (drDryEvent != null)
                            {
                                drDryEvent["CowsDried"] = (int)drDryEvent["CowsDried"] + 1;
                            }

                        }
                        // dtLatestMilkRec comes back with a calving row at value 0, one row per
                        // recording and possibly a projected row; a false result means no stored
                        // settings row covers one of the test dates.
                        if (!CalculateAnimalValue(animalID, (DateTime)dv[n]["BirthDone"], dryDate, out lactationValue, out dblPredictedLactationValue, ref dtLatestMilkRec))
                        {
                            return null;
                        }
                        fbDebug += (lactationValue.ToString() + " : ");

                        // The calving month is counted only after valuation succeeds, because a
                        // failure returns before this point.
                        DataRow drCalvingEvent = dtValue.Rows.Find(((DateTime)dv[n]["BirthDone"]).ToString(strMonthFormat));

                        if (drCalvingEvent != null)
                        {
                            drCalvingEvent["CowsCalved"] = (int)drCalvingEvent["CowsCalved"] + 1;
                        }

                        // Each recording's value is added once for each day from the previous
                        // row's date up to the day before its own date. Example: calving 28 Jan,
                        // then a test on 3 Feb worth 1.5 a day: 28 to 31 Jan add 6.0 to January
                        // and 1 to 2 Feb add 3.0 to February. The calving row's value is never
                        // added itself.
                        DateTime dLastGreenRecDate = new DateTime(0);
                        DateTime dCurrentGreenRecDate = new DateTime(0);
                        fbDebug += (dtLatestMilkRec.Rows.Count.ToString() + " : ");
                        for (int x = 0; x < dtLatestMilkRec.Rows.Count; x++)
                        {
                            if (x == 0)
                            {
                                dLastGreenRecDate = (DateTime)dtLatestMilkRec.Rows[x]["RecordingDate"];
                            }
                            else
                            {
                                dCurrentGreenRecDate = (DateTime)dtLatestMilkRec.Rows[x]["RecordingDate"];

                                fbDebug += ((double)dtLatestMilkRec.Rows[x]["Value"] + " on " + dCurrentGreenRecDate.ToShortDateString() + " : ");
                                // Steps one day at a time so that an interval crossing a month
                                // boundary is split between both months.
                                for (; dCurrentGreenRecDate > dLastGreenRecDate; dLastGreenRecDate = dLastGreenRecDate.AddDays(1))
                                {
                                    DataRow drDailyAverage = dtValue.Rows.Find(dLastGreenRecDate.ToString(strMonthFormat));
                                    if (drDailyAverage != null)
                                    {
                                        drDailyAverage["Value"] = (double)drDailyAverage["Value"] + (double)dtLatestMilkRec.Rows[x]["Value"];
                                    }
                                }
                                dLastGreenRecDate = dCurrentGreenRecDate;

                            }
                        }
                        // Cleared so that the next animal's intervals do not start from this
                        // animal's last date.
                        dtLatestMilkRec.Rows.Clear();
                    }

                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, and fbDebug shows how far
                // processing got.
                throw new Exception(fbDebug, ex);
            }

            return dtValue;
        }

        /// <summary>
        /// This method caluates an animals lifetime value based on the internal
        /// value at each milk recording
        /// </summary>
        /// <param name="pInternalAnimalID"></param>
        /// <param name="pCalvingDate"></param>
        /// <param name="pDryDate">Date Dried or date due dry. DateTime(0) where this is not available.</param>
        /// <param name="pActualValue"></param>
        /// <param name="pPredictedLactation"></param>
        /// <returns></returns>
        public bool CalculateAnimalValue(Int64 pInternalAnimalID, DateTime pCalvingDate, DateTime pDryDate, out double pActualValue, out double pPredictedLactation)
        {
            // Passes null, so CalculateAnimalValue records no running rows.
            DataTable dt = null;
            return CalculateAnimalValue(pInternalAnimalID, pCalvingDate, pDryDate, out pActualValue, out pPredictedLactation, ref dt);
        }

        /// <summary>
        /// This method caluates an animals lifetime value based on the internal
        /// value at each milk recording. It also builds a running value table of the 
        /// animals value for each period from the start of lactation up to the dry date or the lactation length.
        /// </summary>
        /// <param name="pInternalAnimalID"></param>
        /// <param name="pCalvingDate"></param>
        /// <param name="pDryDate">Date Dried or date due dry. DateTime(0) where this is not available.</param>
        /// <param name="pActualValue"></param>
        /// <param name="pPredictedLactation"></param>
        /// <returns></returns>
        public bool CalculateAnimalValue(Int64 pInternalAnimalID, DateTime pCalvingDate, DateTime pDryDate, out double pActualValue, out double pPredictedLactation, ref DataTable pRunningValueTable)
        {
            // Outputs start at zero, so a false return can leave a partly summed pActualValue.
            // Example: calving 1 Mar and one test on 31 Mar priced at 1200 gives 30 * (1200 / 100)
            // = 360.
            pActualValue = 0;
            pPredictedLactation = 0;
            DateTime lastDate = pCalvingDate;
            // get milk values for lactation
            MilkTestAnimalReports mta = new MilkTestAnimalReports(pInternalAnimalID);
            // Filters to recordings strictly after the calving date, so a test on the calving day
            // is excluded, then sorts by date because each interval is measured from the previous
            // row.
            DataView dv = mta.ViewAll();

            dv.RowFilter = string.Format("RecordingDate > '{0}'", pCalvingDate);
            dv.Sort = "RecordingDate";
            int nTests = 0;                     // number of milk recordings
            int nAveCellCount = 0;              // actual used in milk cheques
            double dAverageValue = 0;           // value of last milk test per day
            int nDaysInProduction = 0;          // day in milk - cummulative
            DateTime dCurrent = new DateTime(0); // current test date.
            DateTime extrapolatedDate;
            double extrapolatedDateTestValue;

            if (pRunningValueTable != null)
            {
                DataRow drNewValue = pRunningValueTable.NewRow();
                drNewValue["InternalAnimalID"] = pInternalAnimalID;
                drNewValue["RecordingDate"] = pCalvingDate;
                drNewValue["Value"] = 0;
                pRunningValueTable.Rows.Add(drNewValue);

            }

            for (int n = 0; n < dv.Count; n++)
            {
                nTests++;
                dCurrent = (DateTime)dv[n]["RecordingDate"];
                // The first interval is measured from the calving date, and later ones from the
                // previous test.
                int tmpDaysFromLastTest = (dCurrent - lastDate).Days;
                lastDate = dCurrent;
                // Keeps a running sum; the integer division below passes the average up to this
                // test. Example: cell counts 200, 100 and 151 give 200, then 150, then 150.
                nAveCellCount += (int)dv[n]["CellCount"];

                double intMilkYield = (double)dv[n]["MilkYield"];
                double dblFat = (double)dv[n]["ButterFat"];
                double dblProtein = (double)dv[n]["Protein"];

                if (this.milkTestCompanyType == eInformationSourceType.QMMS)
                {
                    // Converts amounts to percentages of yield: yield 20 with fat 0.9 gives 4.5. A
                    // zero yield makes these doubles infinite or NaN rather than throwing.
                    dblFat = (100 * dblFat) / intMilkYield;
                    dblProtein = (100 * dblProtein) / intMilkYield;
                }

                dAverageValue = calculateTestValue(dCurrent, intMilkYield, dblFat, dblProtein, nAveCellCount / nTests);

                // -1 means calculateTestValue found no settings row for this test date, and the
                // whole valuation fails.
                if (dAverageValue == -1)
                {
                    return false;
                }

                // Each day since the previous test is valued at this test's rate.
                pActualValue += tmpDaysFromLastTest * (dAverageValue / 100); // Test in cents per kg-ms

                if (pRunningValueTable != null)
                {
                    DataRow drLatestRecording = pRunningValueTable.NewRow();
                    drLatestRecording["InternalAnimalID"] = pInternalAnimalID;
                    drLatestRecording["RecordingDate"] = dCurrent;
                    drLatestRecording["Value"] = (dAverageValue / 100);
                    pRunningValueTable.Rows.Add(drLatestRecording);

                }

                nDaysInProduction += tmpDaysFromLastTest;
            }


            // A known dry date extends the last rate from the last test to that date; otherwise a
            // lactation shorter than lactationLength is extended to it. Example: 305 days with 200
            // in production at 12 a day adds 105 * 12 = 1260 and dates the projection at calving +
            // 305. With no tests, the last rate is 0, so nothing is added.
            extrapolatedDate = new DateTime(0);
            extrapolatedDateTestValue = 0;
            if (pDryDate != new DateTime(0))
            {
                extrapolatedDate = pDryDate;
                extrapolatedDateTestValue = ((pDryDate - dCurrent).Days * (dAverageValue / 100));
                pPredictedLactation = pActualValue + extrapolatedDateTestValue;
            }
            else if (nDaysInProduction < this.lactationLength)
            {
                extrapolatedDateTestValue = (this.lactationLength - nDaysInProduction) * (dAverageValue / 100);
                pPredictedLactation = pActualValue + extrapolatedDateTestValue;
                extrapolatedDate = pCalvingDate.AddDays(this.lactationLength);
            }
            else
            {
                pPredictedLactation = pActualValue;
            }

            // A projected row is added only when a projection date was set, so BuildHerdValueTable
            // spreads the last rate up to that date.
            if (pRunningValueTable != null && extrapolatedDate != new DateTime(0))
            {
                DataRow drExtrapolation = pRunningValueTable.NewRow();
                drExtrapolation["InternalAnimalID"] = pInternalAnimalID;
                drExtrapolation["RecordingDate"] = extrapolatedDate;
                drExtrapolation["Value"] = (dAverageValue / 100);
                pRunningValueTable.Rows.Add(drExtrapolation);

            }
            return true;
        }


        /// <summary>
        /// Looks up the settings row whose inclusive range covers the test date and returns -1 when
        /// none exists. It builds a rate per unit of yield from the contract, adds one cell count
        /// tier and OtherBonus, then multiplies by pYield.
        /// </summary>
        private double calculateTestValue(DateTime pTestDate, double pYield, double pFat, double pProtein, int pAveCellCount)
        {
            double payout = 0;

            string strWhere = string.Format("StartDate <= '{0}' and EndDate >= '{0}'", pTestDate.ToString(SystemConstants.CULTURE));

            DataAccess da = new DataAccess();
            da.LoadWhereDatabaseTable("InternalHerdID", this.internalHerdID, strWhere, "MilkChequePayoutSettings");

            if (da.ds.Tables[0].Rows.Count == 0)
            {
                return -1;
            }

            da.CheckSingleRow(string.Format("Viewing milk cheque payment info for {0} test Date {1}  ", this.internalHerdID, pTestDate.ToShortDateString()));
            DataRow drRow = da.ds.Tables[0].Rows[0];

            // Overwrites the contractType field with this row's contract.
            contractType = (int)drRow["ContractType"];

            if (contractType == (int)eMilkContractType.BasePlusSolidsBonus)
            {
                payout = (double)drRow["BasePrice"];
                // Inside the low-to-high band no fat adjustment applies; outside it, each started
                // increment adds one more step. Example: low 3.5, increment 0.1, fat 3.32: (3.5 -
                // 3.32) / 0.1 = 1.8 truncates to 1, so -2 steps times FatBonusPenalty.
                if (pFat < (double)drRow["FatLowThreshold"] || pFat > (double)drRow["FatHighThreshold"])
                {
                    int fatBonusPenalty = 0;
                    if (pFat < (double)drRow["FatLowThreshold"])
                    {
                        fatBonusPenalty = -1 - (int)(((double)drRow["FatLowThreshold"] - pFat) / (double)drRow["FatThresholdIncrement"]);
                    }
                    else
                    {
                        // Above the band, being just over counts as one step: high 4.5, increment
                        // 0.1, fat 4.62 gives 1 + 1 = 2 steps.
                        fatBonusPenalty = 1 + (int)((pFat - (double)drRow["FatHighThreshold"]) / (double)drRow["FatThresholdIncrement"]);
                    }

                    payout += fatBonusPenalty * (double)drRow["FatBonusPenalty"];
                }
                // Protein uses the same stepping as fat, with its own thresholds, increment and
                // per-step amount.
                if (pProtein < (double)drRow["ProteinLowThreshold"] || pProtein > (double)drRow["ProteinHighThreshold"])
                {
                    int proteinBonusPenalty = 0;
                    if (pProtein < (double)drRow["ProteinLowThreshold"])
                    {
                        proteinBonusPenalty = -1 - (int)(((double)drRow["ProteinLowThreshold"] - pProtein) / (double)drRow["ProteinThresholdIncrement"]);
                    }
                    else
                    {
                        proteinBonusPenalty = 1 + (int)((pProtein - (double)drRow["ProteinHighThreshold"]) / (double)drRow["ProteinThresholdIncrement"]);
                    }

                    payout += proteinBonusPenalty * (double)drRow["ProteinBonusPenalty"];
                }

                // calculate bonus for protein and fat.
            }
            else if (contractType == (int)eMilkContractType.VolumePlusSolids)
            {
                // Volume and Solids cheque

                payout = pProtein * (double)drRow["ProteinPrice"] + pFat * (double)drRow["FatPrice"];

            }
            else
            {
                // An unrecognised contract leaves the rate at 0, but the cell count and OtherBonus
                // amounts are still added below.
                ErrorLog el = new ErrorLog(new Exception(), "Dont recognise contract type " + contractType);
            }
            // calculate cell count bonus/penalty. This works for both Base+solids and Volume+Solids
            int tmpThreshold = (int)drRow["CellCountThresholdNumber"];
            // Only the first matching tier applies: a tier matches when the average is below its
            // threshold and its position is within CellCountThresholdNumber. Example: thresholds
            // 150, 250 and 400 with count 3: 120 gives tier one, 200 gives tier two, and 500 fails
            // all three active tiers and every inactive one, so it falls to the fallback.
            if (pAveCellCount < (int)drRow["CellCountThresholdOne"] && tmpThreshold > 0)
            {

                payout += (double)drRow["CellCountBonusPenaltyOne"];

            }
            else if (pAveCellCount < (int)drRow["CellCountThresholdTwo"] && tmpThreshold > 1)
            {

                payout += (double)drRow["CellCountBonusPenaltyTwo"];

            }
            else if (pAveCellCount < (int)drRow["CellCountThresholdThree"] && tmpThreshold > 2)
            {

                payout += (double)drRow["CellCountBonusPenaltyThree"];

            }
            else if (pAveCellCount < (int)drRow["CellCountThresholdFour"] && tmpThreshold > 3)
            {

                payout += (double)drRow["CellCountBonusPenaltyFour"];

            }
            else if (pAveCellCount < (int)drRow["CellCountThresholdFive"] && tmpThreshold > 4)
            {

                payout += (double)drRow["CellCountBonusPenaltyFive"];
            }
            else if (pAveCellCount < (int)drRow["CellCountThresholdSix"] && tmpThreshold > 5)
            {

                payout += (double)drRow["CellCountBonusPenaltySix"];
            }
            else if (pAveCellCount < (int)drRow["CellCountThresholdSeven"] && tmpThreshold > 6)
            {

                payout += (double)drRow["CellCountBonusPenaltySeven"];

            }
            else if (pAveCellCount < (int)drRow["CellCountThresholdEight"] && tmpThreshold > 7)
            {

                payout += (double)drRow["CellCountBonusPenaltyEight"];

            }
            else if (pAveCellCount < (int)drRow["CellCountThresholdNine"] && tmpThreshold > 8)
            {

                payout += (double)drRow["CellCountBonusPenaltyNine"];

            }
            else if (pAveCellCount < (int)drRow["CellCountThresholdTen"] && tmpThreshold > 9)
            {

                payout += (double)drRow["CellCountBonusPenaltyTen"];

            }
            else
            {

                payout += (double)drRow["CellCountBonusPenaltyMax"];

            }

            // Added for every contract, including an unrecognised one.
            payout += (double)drRow["OtherBonus"];

            // Every part of the rate is per unit of yield; CalculateAnimalValue divides this
            // result by 100 for its daily value.
            return payout * pYield;
        }

        /// <summary>
        /// Lists rows whose start date lies within the inclusive range and adds the text columns
        /// built by formatForDisplay.
        /// </summary>
        public DataTable List(DateTime pFromDate, DateTime pToDate)
        {
            DataAccess da = new DataAccess();

            string strWhere = string.Format("StartDate >= '{0}' AND StartDate <= '{1}'",
                pFromDate.ToString(SystemConstants.CULTURE),
                pToDate.ToString(SystemConstants.CULTURE));

            da.LoadDatabaseTable("InternalHerdID", this.internalHerdID, strWhere, "MilkChequePayoutSettings");

            DataTable dt = da.ds.Tables[0];

            this.formatForDisplay(ref dt);

            return dt;
        }

        /// <summary>
        /// Adds ContractText, Narrative and DateRangeText to each row. Any contract other than
        /// BasePlusSolidsBonus gets the fat and protein price narrative.
        /// </summary>
        private void formatForDisplay(ref DataTable dt)
        {
            dt.Columns.Add("ContractText", typeof(string));
            dt.Columns.Add("Narrative", typeof(string));
            dt.Columns.Add("DateRangeText", typeof(string));

            for (int n = 0; n < dt.Rows.Count; n++)
            {
                DataRow dr = dt.Rows[n];
                // ContractText is the enum name, so a stored value with no enum member shows as
                // its number.
                eMilkContractType mct = (eMilkContractType)dr["ContractType"];
                dr["ContractText"] = mct.ToString();
                dr["DateRangeText"] = string.Format("{0}-{1}", ((DateTime)dr["StartDate"]).ToShortDateString(), ((DateTime)dr["EndDate"]).ToShortDateString());

                if (mct == eMilkContractType.BasePlusSolidsBonus)
                {
                    dr["Narrative"] = string.Format("Base={0},BF Bonus {1},Protein Bonus {2}",
                        dr["BasePrice"].ToString().Trim(),
                        dr["FatBonusPenalty"].ToString().Trim(),
                        dr["ProteinBonusPenalty"].ToString().Trim());
                }
                else
                {
                    dr["Narrative"] = string.Format("BF {0},Protein {1}",
                        dr["FatPrice"].ToString().Trim(),
                        dr["ProteinPrice"].ToString().Trim());

                }
            }
        }

        /// <summary>
        /// Sends the object as a new entry to the database in a transaction.
        /// </summary>
        /// <param name="pDa"></param>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Uses the caller's DataAccess with the transaction flag set.
            writeToDatabase(true, pDa, true);
        }


        /// <summary>
        /// Sends the object as a new entry to the database.
        /// </summary>
        public void AddToDatabase()
        {
            // Uses a new DataAccess and no transaction.
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// Updates the database with the new values in this object.
        /// </summary>
        public void UpdateDatabase()
        {
            // The update finds its row by the current startDate and herd.
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }

        /// <summary>
        /// One builder supplies the column/value lists for an insert or the SET list for an update,
        /// so both statements cover the same columns, including every cell count tier whether or
        /// not it is in use.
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
            ssb.AddNameValue("StartDate", startDate);
            ssb.AddNameValue("EndDate", endDate);
            ssb.AddNameValue("BasePrice", basePrice);
            ssb.AddNameValue("ProteinPrice", proteinPrice);
            ssb.AddNameValue("FatPrice", fatPrice);
            ssb.AddNameValue("ContractType", contractType);
            ssb.AddNameValue("FatLowThreshold", fatLowThreshold);
            ssb.AddNameValue("FatHighThreshold", fatHighThreshold);
            ssb.AddNameValue("ProteinLowThreshold", proteinLowThreshold);
            ssb.AddNameValue("ProteinHighThreshold", proteinHighThreshold);
            ssb.AddNameValue("ProteinThresholdIncrement", proteinThresholdIncrement);
            ssb.AddNameValue("FatThresholdIncrement", fatThresholdIncrement);
            ssb.AddNameValue("ProteinBonusPenalty", proteinBonusPenalty);
            ssb.AddNameValue("FatBonusPenalty", fatBonusPenalty);
            ssb.AddNameValue("OtherBonus", otherBonus);
            ssb.AddNameValue("CellCountThresholdNumber", this.cellCountThresholdNumber);
            ssb.AddNameValue("CellCountThresholdOne", cellCountThresholdOne);
            ssb.AddNameValue("CellCountThresholdTwo", cellCountThresholdTwo);
            ssb.AddNameValue("CellCountThresholdThree", cellCountThresholdThree);
            ssb.AddNameValue("CellCountThresholdFour", cellCountThresholdFour);
            ssb.AddNameValue("CellCountThresholdFive", cellCountThresholdFive);
            ssb.AddNameValue("CellCountThresholdSix", cellCountThresholdSix);
            ssb.AddNameValue("CellCountThresholdSeven", cellCountThresholdSeven);
            ssb.AddNameValue("CellCountThresholdEight", cellCountThresholdEight);
            ssb.AddNameValue("CellCountThresholdNine", cellCountThresholdNine);
            ssb.AddNameValue("CellCountThresholdTen", cellCountThresholdTen);

            ssb.AddNameValue("CellCountBonusPenaltyOne", cellCountBonusPenaltyOne);
            ssb.AddNameValue("CellCountBonusPenaltyTwo", cellCountBonusPenaltyTwo);
            ssb.AddNameValue("CellCountBonusPenaltyThree", cellCountBonusPenaltyThree);
            ssb.AddNameValue("CellCountBonusPenaltyFour", cellCountBonusPenaltyFour);
            ssb.AddNameValue("CellCountBonusPenaltyFive", cellCountBonusPenaltyFive);
            ssb.AddNameValue("CellCountBonusPenaltySix", cellCountBonusPenaltySix);
            ssb.AddNameValue("CellCountBonusPenaltySeven", cellCountBonusPenaltySeven);
            ssb.AddNameValue("CellCountBonusPenaltyEight", cellCountBonusPenaltyEight);
            ssb.AddNameValue("CellCountBonusPenaltyNine", cellCountBonusPenaltyNine);
            ssb.AddNameValue("CellCountBonusPenaltyMax", cellCountBonusPenaltyMax);
            ssb.LastNameValue("CellCountBonusPenaltyTen", cellCountBonusPenaltyTen);

            string strSQL;

            if (pNewEntry)
            {
                strSQL = string.Format("INSERT INTO [MilkChequePayoutSettings] ({0}) VALUES ({1})",
                    ssb.Columns, ssb.Values);
                pDa.InsertRow(strSQL, pTransaction);
            }
            else
            {
                // The WHERE clause matches on startDate and herd, so the row's start date itself
                // cannot be changed through this update.
                strSQL = string.Format("UPDATE [MilkChequePayoutSettings] SET {0} WHERE StartDate = '{1}' AND InternalHerdID = '{2}'", ssb.SetString, startDate.ToString(SystemConstants.CULTURE), internalHerdID);
                pDa.UpdateTable(strSQL, pTransaction, true);
            }

        }

        /// <summary>
        /// Removes the row for this herd and start date.
        /// </summary>
        public void Delete()
        {
            // A zero herd ID only creates an ErrorLog, and the delete is still attempted.
            if (internalHerdID == 0)
            {
                ErrorLog el = new ErrorLog(new Exception(), "No internalHerdID set");
            }
            DataAccess da = new DataAccess();

            string strWhere = string.Format("StartDate = '{0}'", startDate.ToString(SystemConstants.CULTURE));

            da.DeleteSingleRow("InternalHerdID", internalHerdID, "MilkChequePayoutSettings", strWhere);

        }
        #endregion

    }
}
