/*
 * Builds the livestock register reports for a farm herd from its stored animal records: a suckler
 * count by category at a date, a sheep or goat summary over a period, a flock register with
 * movement, death and birth tables, and an annual flock register with running totals. Each report
 * reads animal rows from the herd's listing methods and sorts every animal into a category by sex,
 * date of birth, join date, state and movement date. Category and breed codes are turned into
 * names through ListManager lists, and category names then act as row keys or labels.
 * BuildFlockRegister also adds batch records from the SheepMovement table. The last method only
 * copies Bluetooth reader and weigher settings into instance fields.
 */
using System;
using System.Data;
using System.Collections;
using System.ServiceModel;
using DatabaseInteraction;
using Utilities;
using IDManagement;

namespace AnimalManager
{
    /// <summary>
    ///  The Herd module contains information and functionality relating to the animals maintained on a farm, and their movement on and off the farm,
    ///  and collation of registers required to be maintained.
    /// </summary>
    public partial class Herd
    {
        #region Returning reports for various types and styles

        /// <summary>
        /// Collates the suckler herd for the farm at a given date into counts per category.
        /// </summary>
        public void BuildSuckerCurrentStatusReport(
            DateTime pDate, 
            out int pBreedingCows,
            out int pOther,
            out int pBulls, 
            out int pThisYearlings,
            out int pLastYearlings,
            out int pTwoYearlings)
        {
            // Every out counter starts at zero. Each animal in the listing then adds one to
            // exactly one counter, so the six results always sum to the number of rows.
            pBreedingCows = 0;
            pOther = 0;
            pBulls = 0;
            pThisYearlings = 0;
            pLastYearlings = 0;
            pTwoYearlings = 0;
            // Takes the herd as listed by ListHerd for pDate, with the second argument false, and
            // walks it through a DataView in its default order.
            DataTable dt = this.ListHerd(pDate, false);
            DataView dv = new DataView(dt);
            for (int i = 0; i < dv.Count; i++)
            {
                // These column values are cast directly. A DBNull in Sex, UsedForBreeding or
                // DateOfBirth would throw InvalidCastException and end the whole report.
                eAnimalSex tempSex = (eAnimalSex)dv[i]["Sex"];
                int tempUsedForBreeding = (int)dv[i]["UsedForBreeding"];
                DateTime tempDOB = (DateTime)dv[i]["DateOfBirth"];
                // The bull test runs first, so a bull of any age counts only in pBulls and never
                // reaches the age or year tests below.
                if (tempSex == eAnimalSex.Bull)
                {
                    pBulls++;
                }
                else if (tempSex == eAnimalSex.Female && tempUsedForBreeding == 1
                    && (pDate - tempDOB).Days > 365)
                {
                    pBreedingCows++;
                }
                else if (tempDOB.Year == pDate.Year)
                {
                    pThisYearlings++;
                }
                else if (tempDOB.Year == pDate.Year - 1)
                {
                    pLastYearlings++;
                }
                else if (tempDOB.Year == pDate.Year - 2)
                {
                    pTwoYearlings++;
                }
                else
                {
                    pOther++;
                }
            }
        }

        /// <summary>
        /// Builds a report of Current Herd Animal Population.
        /// </summary>
        /// <param name="pStartDate"></param>
        /// <param name="pEndDate"></param>
        /// <returns></returns>
        public DataTable BuildSheepSummaryTable(DateTime pStartDate, DateTime pEndDate)
        {
            // ViewHerd supplies the herd's own row. Its HerdType is expected to be Sheep or Goat
            // for this summary.
            DataRow tempRow = this.ViewHerd();
            if ((eAnimalType)tempRow["HerdType"] != eAnimalType.Sheep && (eAnimalType)tempRow["HerdType"] != eAnimalType.Goat)
            {
                // For any other herd type this only constructs an ErrorLog with the message, and
                // the table is still built below.
                ErrorLog newError = new ErrorLog(new Exception(), "Wrong herd type");
            }

            DataTable dTable = new DataTable();
            DataColumn[] dKeyList = new DataColumn[1];

            // These strings are both the column names and the keys used on every later row access.
            // The start and end headings include the short date of the period bounds, so reads
            // must go through the same variables and not through literal names.
            string totalAtStartDate = "Total at " + pStartDate.ToShortDateString();
            string purchase = "Purchased/Moved In";
            string born = "Born";
            string sold = "Sold/Moved Out";
            string died = "Died";
            string totalAtEndDate = "Total at " + pEndDate.ToShortDateString();
            string mortalityPercentage = "Mortality %";
            string lambingPercentage = "Lambing %";
            string existingUnique = "Existing Uniquely Identified";
            string bornUnique = "Born & Uniquely Identified";

            // The Category column is the primary key. This lets Rows.Find look up a statistics row
            // by category name.
            DataColumn dColumn = new DataColumn();
            dColumn.DataType = Type.GetType("System.String");
            dColumn.ColumnName = "Category";
            dTable.Columns.Add(dColumn);
            dTable.Columns.Add(totalAtStartDate, typeof(int));
            dTable.Columns.Add(purchase, typeof(int));
            dTable.Columns.Add(born, typeof(int));
            dTable.Columns.Add(sold, typeof(int));
            dTable.Columns.Add(died, typeof(int));
            dTable.Columns.Add(totalAtEndDate, typeof(int));
            dTable.Columns.Add(mortalityPercentage, typeof(int));
            dTable.Columns.Add(lambingPercentage, typeof(int));
            dTable.Columns.Add(existingUnique, typeof(int));
            dTable.Columns.Add(bornUnique, typeof(int));

            // Once Category is the key, adding two rows with the same name throws
            // ConstraintException. Each name returned by the category list must therefore be
            // distinct, and none may be "Total".
            dKeyList[0] = dColumn;
            dTable.PrimaryKey = dKeyList;

            // Each name in the "SheepCategories" list gets one row, with every count set to zero.
            // The per-animal loop below relies on a row existing for every category name it meets.
            ListManager categoryList = new ListManager("SheepCategories");

            ArrayList categories = categoryList.GetNames();
            for (int i = 0; i < categories.Count; i++)
            {
                DataRow newRow = dTable.NewRow();
                newRow["Category"] = categories[i].ToString();
                newRow[totalAtStartDate] = 0;
                newRow[purchase] = 0;
                newRow[born] = 0;
                newRow[sold] = 0;
                newRow[died] = 0;
                newRow[totalAtEndDate] = 0;
                newRow[mortalityPercentage] = 0;
                newRow[lambingPercentage] = 0;
                newRow[existingUnique] = 0;
                newRow[bornUnique] = 0;
                dTable.Rows.Add(newRow);
            }

            // The total row is filled in but only added to the table after the animal loop. Until
            // then Rows.Find cannot return it, and each animal adds to it separately from its
            // category row.
            DataRow totalRow = dTable.NewRow();
            totalRow["Category"] = "Total";
            totalRow[totalAtStartDate] = 0;
            totalRow[purchase] = 0;
            totalRow[born] = 0;
            totalRow[sold] = 0;
            totalRow[died] = 0;
            totalRow[totalAtEndDate] = 0;
            totalRow[mortalityPercentage] = 0;
            totalRow[lambingPercentage] = 0;
            totalRow[existingUnique] = 0;
            totalRow[bornUnique] = 0;

            // ListEverInHerd gives every animal that has ever been in the herd, including ones
            // that have left. Only the first table of the returned DataSet is used.
            DataTable pageData = this.ListEverInHerd().Tables[0];

            for (int i = 0; i < pageData.Rows.Count; i++)
            {
                // Rows with category code "0" are skipped. So are rows whose OldNationalID reads
                // "LOST", compared after trimming and ignoring case.
                if (pageData.Rows[i]["SheepCategory"].ToString().Trim() == "0") continue;
                if (pageData.Rows[i]["OldNationalID"].ToString().Trim().ToUpper() == "LOST") continue;

                // The category code becomes a name, and that name is the key for Rows.Find. Find
                // returns null for a name with no row, and the increments below would then throw.
                string tempCat = categoryList.GetName(pageData.Rows[i]["SheepCategory"].ToString().Trim());
                eAnimalSex tempSex = (eAnimalSex)pageData.Rows[i]["Sex"];

                DateTime tempDOB = (DateTime)pageData.Rows[i]["DateOfBirth"];
                DateTime tempFirstID = (DateTime)pageData.Rows[i]["JoinDate"];
                eAnimalState tempState = (eAnimalState)pageData.Rows[i]["State"];
                // For animals still in the herd, the state date stays at the DateTime default.
                // That falls before any real pStartDate, so the leaving-period test and the
                // start-total test cannot pass on it.
                DateTime tempStateDate = new DateTime(); ;
                if (tempState != eAnimalState.Inherd)
                {
                    tempStateDate = (DateTime)pageData.Rows[i]["DateOfMovement"];
                }

                DataRow tempStatisticsRow = dTable.Rows.Find(tempCat);

                // An animal that joined within the period is counted as born in the flock when its
                // join date equals its date of birth. It then also counts as born and uniquely
                // identified. Otherwise it counts as purchased or moved in.
                if (tempFirstID >= pStartDate && tempFirstID <= pEndDate)
                {
                    if (tempFirstID == tempDOB)
                    {
                        tempStatisticsRow[born] = (int)tempStatisticsRow[born] + 1;
                        totalRow[born] = (int)totalRow[born] + 1;

                        tempStatisticsRow[bornUnique] = (int)tempStatisticsRow[bornUnique] + 1;
                        totalRow[bornUnique] = (int)totalRow[bornUnique] + 1;
                    }
                    else
                    {
                        tempStatisticsRow[purchase] = (int)tempStatisticsRow[purchase] + 1;
                        totalRow[purchase] = (int)totalRow[purchase] + 1;
                    }
                }

                // An animal that left within the period counts as died if its state is Dead. Any
                // other non-herd state, such as sold or moved, goes to Sold/Moved Out.
                if (tempStateDate >= pStartDate && tempStateDate <= pEndDate)
                {
                    if (tempState == eAnimalState.Dead)
                    {
                        tempStatisticsRow[died] = (int)tempStatisticsRow[died] + 1;
                        totalRow[died] = (int)totalRow[died] + 1;
                    }
                    else
                    {
                        tempStatisticsRow[sold] = (int)tempStatisticsRow[sold] + 1;
                        totalRow[sold] = (int)totalRow[sold] + 1;
                    }
                }

                // The start total counts animals that joined on or before pStartDate and were
                // still present then: either still in the herd or leaving on or after that date.
                // An animal sold on the start date itself counts both in the start total and as
                // sold.
                if (tempFirstID <= pStartDate)
                {
                    if (tempState == eAnimalState.Inherd || tempStateDate >= pStartDate)
                    {
                        tempStatisticsRow[totalAtStartDate] = (int)tempStatisticsRow[totalAtStartDate] + 1;
                        totalRow[totalAtStartDate] = (int)totalRow[totalAtStartDate] + 1;
                    }
                }
            }

            // The total row is added only now, so the end-of-period and mortality loop below also
            // computes its derived columns from the accumulated sums.
            dTable.Rows.Add(totalRow);

            // End total = start + existing-unique + purchased + born − (sold + died). The
            // existing-unique column is never incremented here, so it adds zero. Example: 10 + 0 +
            // 2 + 5 − (3 + 1) = 13.
            for (int j = 0; j < dTable.Rows.Count; j++)
            {
                dTable.Rows[j][totalAtEndDate] = (int)dTable.Rows[j][totalAtStartDate]
                    + (int)dTable.Rows[j][existingUnique]
                    + (int)dTable.Rows[j][purchase] + (int)dTable.Rows[j][born]
                    - ((int)dTable.Rows[j][sold] + (int)dTable.Rows[j][died]);

                // Mortality uses died / (died + end total + sold) with integer division, so the
                // result is truncated. Example: 1 × 100 / (1 + 13 + 3) = 100 / 17 = 5. Rows with a
                // zero denominator keep 0.
                int dr = (int)dTable.Rows[j][died] + (int)dTable.Rows[j][totalAtEndDate] + (int)dTable.Rows[j][sold];

                if (dr > 0)
                {
                    dTable.Rows[j][mortalityPercentage] = (int)dTable.Rows[j][died] * 100 / dr;
                }
            }

            // Lambing % is set only on the "Lamb" row: lambs born × 100 / (ewes at end + ewes sold
            // + ewes died). Example: 60 × 100 / (40 + 5 + 5) = 120. Both an "Ewe" and a "Lamb"
            // category must exist, since Find returns null otherwise.
            int denominator = 0;
            tempRow = dTable.Rows.Find("Ewe");
            denominator = (int)tempRow[totalAtEndDate] + (int)tempRow[sold] + (int)tempRow[died];
            if (denominator > 0)
            {
                tempRow = dTable.Rows.Find("Lamb");
                tempRow[lambingPercentage] = (int)tempRow[born] * 100 / denominator;
            }
            return (dTable);
        }

        /// <summary>
        /// Gets tables for a flock register using data stored for the herd between two dates.
        /// </summary>
        /// <param name="pEwes">Number of Ewes in the flock register for the period</param>
        /// <param name="pRams">Number of Rams in the flock register for the period</param>
        /// <param name="pLambs">Number of Lambs in the flock register for the period</param>
        /// <param name="pGoats">Number of Goats in the flock register for the period</param>
        /// <param name="pBirths">Number of Births in the flock register for the period</param>
        /// <param name="pMoveOn">Number of Movements on in the flock register for the period</param>
        /// <param name="pMoveOff">Number of Movements off in the flock register for the period</param>
        /// <param name="pDeaths">Number of Deaths in the flock register for the period</param>
        public void BuildFlockRegister(
            DateTime pStartDate, DateTime pEndDate,
            out int pEwes, out int pRams, out int pLambs, out int pGoats, out int pBirths, out int pMoveOn,
            out int pMoveOff, out int pDeaths, out DataTable pMoveTable, out DataTable pDeathTable, out DataTable pBirthIDTable)
        {
            // All eight count outputs start at zero. Both the per-animal pass and the batch
            // movement records below add to them, so one call reports both sources combined.
            pEwes = 0;
            pRams = 0;
            pLambs = 0;
            pGoats = 0;
            pBirths = 0;
            pMoveOn = 0;
            pMoveOff = 0;
            pDeaths = 0;

            // The herd row gives the herd type. A type other than Sheep or Goat only leads to an
            // ErrorLog being constructed, and the register is still built.
            DataRow row = this.ViewHerd();
            if ((eAnimalType)row["HerdType"] != eAnimalType.Sheep && (eAnimalType)row["HerdType"] != eAnimalType.Goat)
            {
                ErrorLog newError = new ErrorLog(new Exception(), "Wrong herd type");
            }
            // Category names always come from the sheep list. Breed names switch to the goat list
            // when the herd itself is a goat herd.
            ListManager categoryList = new ListManager("SheepCategories");
            ListManager breedsList = new ListManager("SheepBreeds");
            if ((eAnimalType)row["HerdType"] == eAnimalType.Goat)
            {
                breedsList = new ListManager("GoatBreeds");
            }

            // The movement, birth/identification and death tables are created empty here. They are
            // filled first from individual animals and then from batch records, and are handed
            // back through the out parameters.
            pMoveTable = new DataTable();
            pMoveTable.Columns.Add("Category", typeof(String));
            pMoveTable.Columns.Add("Date", typeof(DateTime));
            pMoveTable.Columns.Add("Type", typeof(String));
            pMoveTable.Columns.Add("Number", typeof(int));
            pMoveTable.Columns.Add("TagRange", typeof(String));
            pMoveTable.Columns.Add("MovementOn", typeof(String));
            pMoveTable.Columns.Add("MovementOff", typeof(String));
            pMoveTable.Columns.Add("TransportDetails", typeof(String));

            pBirthIDTable = new DataTable();
            pBirthIDTable.Columns.Add("DateOfIdentification", typeof(DateTime));
            pBirthIDTable.Columns.Add("Identification", typeof(String));
            pBirthIDTable.Columns.Add("Number", typeof(int));
            pBirthIDTable.Columns.Add("DateOfBirth", typeof(DateTime));
            pBirthIDTable.Columns.Add("Breed", typeof(String));

            pDeathTable = new DataTable();
            pDeathTable.Columns.Add("DateOfDeath", typeof(DateTime));
            pDeathTable.Columns.Add("Identification", typeof(String));
            pDeathTable.Columns.Add("Number", typeof(int));
            pDeathTable.Columns.Add("Breed", typeof(String));
            pDeathTable.Columns.Add("DestructionDetails", typeof(String));

            // ListAllHerd supplies the animal rows for the per-animal pass, and only its first
            // table is read.
            DataTable pageData = this.ListAllHerd().Tables[0];

            for (int i = 0; i < pageData.Rows.Count; i++)
            {
                string tempCat = categoryList.GetName(pageData.Rows[i]["SheepCategory"].ToString().Trim());
                string tempBreed = breedsList.GetName(pageData.Rows[i]["Breed"].ToString().Trim());
                bool tempGoat = false;
                bool tempInclude = false;
                eAnimalSex tempSex = (eAnimalSex)pageData.Rows[i]["Sex"];
                DateTime tempDOB = (DateTime)pageData.Rows[i]["DateOfBirth"];
                DateTime tempFirstID = (DateTime)pageData.Rows[i]["JoinDate"];
                eAnimalState tempState = (eAnimalState)pageData.Rows[i]["State"];
                DateTime tempStateDate = new DateTime(); ;
                // The goat flag comes from the animal's category name being exactly "Goat", not
                // from the herd type. Goat-category animals are then counted only as goats.
                if (tempCat == "Goat")
                {
                    tempGoat = true;
                }
                // An animal that has left is included only if its movement date is inside the
                // period. An animal still in the herd is included if it joined on or before
                // pEndDate. So animals that left before pStartDate, or left after pEndDate, are
                // not counted.
                if (tempState != eAnimalState.Inherd)
                {
                    tempStateDate = (DateTime)pageData.Rows[i]["DateOfMovement"];
                    if (tempStateDate >= pStartDate && tempStateDate <= pEndDate)
                    {
                        tempInclude = true;
                    }
                }
                else if (tempFirstID <= pEndDate)
                {
                    tempInclude = true;
                }
                if (tempInclude)
                {
                    string tempNatID = pageData.Rows[i]["NationalID"].ToString().Trim();
                    // For an included dead animal the death date is already inside the period, so
                    // this adds one death row with Number 1, its breed and its destruction
                    // details.
                    if (tempState == eAnimalState.Dead
                        && tempStateDate <= pEndDate)
                    {
                        DataRow tempRow = pDeathTable.NewRow();
                        tempRow["DateOfDeath"] = tempStateDate;
                        tempRow["Identification"] = tempNatID;
                        tempRow["Number"] = 1;
                        tempRow["Breed"] = tempBreed;
                        tempRow["DestructionDetails"] = pageData.Rows[i]["DestructionDetails"].ToString().Trim();
                        pDeathTable.Rows.Add(tempRow);
                        pDeaths++;
                    }
                    // A birth is counted when the join date equals the date of birth and is on or
                    // after pStartDate. Every included animal, born in the period or not, still
                    // gets an identification row below.
                    if (tempFirstID == tempDOB && tempFirstID >= pStartDate)
                    {
                        pBirths++;
                    }
                    DataRow tempRow1 = pBirthIDTable.NewRow();
                    tempRow1["DateOfIdentification"] = tempFirstID;
                    tempRow1["Identification"] = tempNatID;
                    tempRow1["Number"] = 1;
                    tempRow1["DateOfBirth"] = tempDOB;
                    tempRow1["Breed"] = tempBreed;
                    pBirthIDTable.Rows.Add(tempRow1);

                    // The first matching test decides the class: goat category, then under 365
                    // whole days old at pEndDate (lamb, whatever the sex), then female (ewe), and
                    // ram for everything else. Example: a female 200 days old at the end date is a
                    // lamb, not a ewe.
                    if (tempGoat)
                    {
                        pGoats++;
                    }
                    else if ((pEndDate - tempDOB).Days < 365)
                    {
                        pLambs++;
                    }
                    else if (tempSex == eAnimalSex.Female)
                    {
                        pEwes++;
                    }
                    else
                    {
                        pRams++;
                    }
                }
            }

            string whereClause;

            // This filter uses the "B." alias and a leading AND, with dates formatted by
            // SystemConstants.CULTURE. doMoves runs once for In and once for Out, receiving the
            // movement table and both movement counters by reference.
            whereClause = String.Format("AND (B.MoveDate >= '{0}') AND (B.MoveDate <= '{1}')",
                pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));
            this.doMoves(eSheepMovementType.In, ref pMoveTable, whereClause, ref pMoveOn, ref pMoveOff);
            this.doMoves(eSheepMovementType.Out, ref pMoveTable, whereClause, ref pMoveOn, ref pMoveOff);

            // This second form of the same date range has no alias or leading AND. It is the
            // filter for loading this herd's SheepMovement rows, selected by internalHerdID.
            whereClause = String.Format("MoveDate >= '{0}' AND MoveDate <= '{1}'",
                pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));
            DataAccess newData = new DataAccess();
            newData.LoadDatabaseTable("InternalHerdID", this.internalHerdID, whereClause, "SheepMovement");
            DataView dv = new DataView(newData.ds.Tables[0]);

            for (int i = 0; i < dv.Count; i++)
            {
                DateTime tempDateOfIdentification = (DateTime)dv[i]["MoveDate"];
                string tempNatID = dv[i]["NationalIDStart"].ToString().Trim();
                // NumInBatch is parsed from text with Int32.Parse. Empty or non-numeric text
                // throws FormatException and aborts the register.
                int tempNoAnimals = Int32.Parse(dv[i]["NumInBatch"].ToString().Trim());
                string tempCat = categoryList.GetName(dv[i]["Classification"].ToString().Trim());
                eSheepMovementType tempMoveType = (eSheepMovementType)dv[i]["MoveType"];
                string tempBreed = breedsList.GetName(dv[i]["Breed"].ToString().Trim());

                // Batch records are routed by movement type. In and Out become movement-table rows
                // and add their batch size to pMoveOn or pMoveOff. Death and Birth rows go to
                // their own tables and counters. Any other type is ignored.
                if (tempMoveType == eSheepMovementType.In || tempMoveType == eSheepMovementType.Out)
                {
                    DataRow tempRow = pMoveTable.NewRow();
                    tempRow["Date"] = tempDateOfIdentification;
                    tempRow["TagRange"] = tempNatID;
                    tempRow["Number"] = tempNoAnimals;
                    tempRow["Type"] = tempMoveType;
                    tempRow["Category"] = tempCat;

                    if (tempMoveType == eSheepMovementType.In)
                    {
                        pMoveOn += tempNoAnimals;
                        // The movement-on text joins source, document number and starting national
                        // ID with spaces, without trimming. The movement-off text trims its parts
                        // and ends with the health certificate number instead.
                        tempRow["MovementOn"] = dv[i]["DestinationSource"].ToString() + " " +
                            dv[i]["MoveDocumentNumber"].ToString() + " " + dv[i]["NationalIDStart"].ToString();
                    }
                    else if (tempMoveType == eSheepMovementType.Out)
                    {
                        pMoveOff += tempNoAnimals;
                        tempRow["MovementOff"] = dv[i]["DestinationSource"].ToString().Trim() +
                            " " + dv[i]["MoveDocumentNumber"].ToString().Trim() + " " + dv[i]["HealthCertNum"].ToString().Trim();
                        // Transport details are filled only for outward moves. Inward rows leave
                        // MovementOff and TransportDetails empty.
                        tempRow["TransportDetails"] = dv[i]["VehicleReg"].ToString().Trim() +
                            " " + dv[i]["MeansOfTransport"].ToString().Trim() + " " + dv[i]["NameOfTransporter"].ToString().Trim();
                    }
                    pMoveTable.Rows.Add(tempRow);
                }
                else if (tempMoveType == eSheepMovementType.Death)
                {
                    DataRow tempRow = pDeathTable.NewRow();
                    tempRow["DateOfDeath"] = tempDateOfIdentification;
                    tempRow["Identification"] = tempNatID;
                    tempRow["Number"] = tempNoAnimals;
                    tempRow["Breed"] = tempBreed;
                    tempRow["DestructionDetails"] = dv[i]["DestinationSource"].ToString().Trim();
                    pDeathTable.Rows.Add(tempRow);
                    pDeaths += tempNoAnimals;
                }
                else if (tempMoveType == eSheepMovementType.Birth)
                {
                    DataRow tempRow = pBirthIDTable.NewRow();
                    tempRow["DateOfIdentification"] = tempDateOfIdentification;
                    tempRow["Identification"] = tempNatID;
                    tempRow["Number"] = tempNoAnimals;
                    // A batch birth has no separate date of birth, so the movement date is used
                    // for both identification and birth.
                    tempRow["DateOfBirth"] = tempDateOfIdentification;
                    tempRow["Breed"] = tempBreed;
                    pBirthIDTable.Rows.Add(tempRow);
                    pBirths += tempNoAnimals;
                }
            }
        }

        /// <summary>
        /// Builds an annual flock register using data stored for the herd for a calendar year.
        /// </summary>
        /// <param name="pCalendarYear">The year from 1 January to 31 December (or today, if earlier)</param>
        /// <param name="pLambingStartDate">First birth date found in the year</param>
        /// <param name="pLambingEndDate">Last birth date found in the year</param>
        /// <param name="pTotalLambings">Total number of animals born in flock during this reporting period</param>
        /// <param name="pOpeningEwes">Number of ewes older than 12 months on 1 January of the <c>pCalendarYear</c></param>
        /// <param name="pOpeningEweLambs">Number of female lambs up to 12 months old on 1 January of the <c>pCalendarYear</c></param>
        /// <param name="pOpeningRamLambs">Number of male lambs up to 12 months old on 1 January of the <c>pCalendarYear</c></param>
        /// <param name="pOpeningCastratedLambs">Number of castrated male lambs up to 12 months old on 1 January of the <c>pCalendarYear</c></param>
        /// <param name="pOpeningOthers">Number of other sheep on 1 January of the <c>pCalendarYear</c></param>
        /// <returns>A DataView of the flock register events sorted by date, with running totals per category</returns>
        public DataView BuildAnnualFlockRegister(
            string pCalendarYear,
            out DateTime pLambingStartDate, out DateTime pLambingEndDate,
            out int pTotalLambings, out int pOpeningEwes, out int pOpeningEweLambs, out int pOpeningRamLambs,
            out int pOpeningCastratedLambs, out int pOpeningOthers)
        {
            // All opening and lambing outputs start at zero. The lambing dates start at the
            // DateTime default, which the live-stock pass below uses to detect that no first
            // lambing date has been set yet.
            pTotalLambings = 0;
            pOpeningEwes = 0;
            pOpeningEweLambs = 0;
            pOpeningRamLambs = 0;
            pOpeningOthers = 0;
            pOpeningCastratedLambs = 0;
            // This category name is compared with the list names to pick out castrated males. It
            // is also used as a register category label and to choose the castrated total column.
            string tempCastratedLamb = "Castrated Male";
            ListManager categoryList = new ListManager("SheepCategories");

            pLambingStartDate = new DateTime();
            pLambingEndDate = new DateTime();

            // Day and month are both 1, so the parsed date is 1 January under either day-first or
            // month-first reading. Year text that does not parse throws FormatException.
            DateTime startOfYear = DateTime.Parse("01/01/" + pCalendarYear);

            // The year end is capped at today's date whenever 31 December is still in the future,
            // so a current-year register stops at today.
            DateTime endOfYear = new DateTime(startOfYear.Year, 12, 31);
            if (endOfYear > DateTime.Now)
            {
                endOfYear = DateTime.Now.Date;
            }

            DataRow row = this.ViewHerd();
            if ((eAnimalType)row["HerdType"] != eAnimalType.Sheep && (eAnimalType)row["HerdType"] != eAnimalType.Goat)
            {
                ErrorLog newError = new ErrorLog(new Exception(), "Wrong herd type");
            }
            // Each row of this table is one register event: In, Out or Move, with a Number of
            // animals. The five total columns are filled at the end as running balances, and Total
            // is their sum.
            DataTable flockArray = new DataTable();
            flockArray.Columns.Add("Category", typeof(String));
            flockArray.Columns.Add("Date", typeof(DateTime));
            flockArray.Columns.Add("Type", typeof(String));
            flockArray.Columns.Add("Number", typeof(int));
            flockArray.Columns.Add("InOut", typeof(String));
            flockArray.Columns.Add("TagRange", typeof(String));
            flockArray.Columns.Add("MovementOn", typeof(String));
            flockArray.Columns.Add("MovementOff", typeof(String));
            flockArray.Columns.Add("EweTotal", typeof(int));
            flockArray.Columns.Add("EweLambTotal", typeof(int));
            flockArray.Columns.Add("RamLambTotal", typeof(int));
            flockArray.Columns.Add("CastratedLambTotal", typeof(int));
            flockArray.Columns.Add("OtherTotal", typeof(int));
            flockArray.Columns.Add("Total", typeof(int));

            // open stock
            DataView topUpStockView = new DataView(this.ListHerd(startOfYear, false));
            // Opening stock is the herd as listed at 1 January, leaving out category "0" and dead
            // animals. Animals aged 365 days or less that day are lambs, and the castrated count
            // is chosen by category name. Older females are ewes. Everything else, including young
            // animals of any sex other than Female or Male, counts as other.
            topUpStockView.RowFilter = String.Format("SheepCategory <> '0' and State <> {0}", (int)eAnimalState.Dead);
            for (int i = 0; i < topUpStockView.Count; i++)
            {
                eAnimalSex tempSex = (eAnimalSex)topUpStockView[i]["Sex"];
                DateTime tempDOB = (DateTime)topUpStockView[i]["DateOfBirth"];
                DateTime tempJoin = (DateTime)topUpStockView[i]["JoinDate"];
                string tempCat = categoryList.GetName(topUpStockView[i]["SheepCategory"].ToString().Trim());

                if ((startOfYear - tempDOB).Days <= 365 && tempSex == eAnimalSex.Female)
                {
                    pOpeningEweLambs += 1;
                }
                else if ((startOfYear - tempDOB).Days <= 365 && tempSex == eAnimalSex.Male)
                {
                    if (tempCat == tempCastratedLamb)
                    {
                        pOpeningCastratedLambs += 1;
                    }
                    else
                    {
                        pOpeningRamLambs += 1;
                    }
                }
                else if (tempSex == eAnimalSex.Female)
                {
                    pOpeningEwes += 1;
                }
                else
                {
                    pOpeningOthers += 1;
                }
            }

            // live stock
            DataTable pageData = this.ListEverInHerd().Tables[0];
            // tempInclude counts the animals in the current batch and goes back to zero each time
            // a register row is written.
            int tempInclude = 0;
            DataRow tempRow;
            DataView liveStockView = new DataView(pageData);
            // Arrivals are non-dead, non-"0" animals that joined after 1 January (strictly) and up
            // to the year end. Sorting by join date, sex and category puts animals that form one
            // batch next to each other.
            liveStockView.RowFilter = string.Format("SheepCategory <> '0' and JoinDate > '{0}' and JoinDate <= '{1}' and State <> {2}", startOfYear.ToShortDateString(), endOfYear.ToShortDateString(), (int)eAnimalState.Dead);
            liveStockView.Sort = "JoinDate,Sex,SheepCategory";
            for (int i = 0; i < liveStockView.Count; i++)
            {
                eAnimalSex tempSex = (eAnimalSex)liveStockView[i]["Sex"];
                DateTime tempDOB = (DateTime)liveStockView[i]["DateOfBirth"];
                DateTime tempFirstID = (DateTime)liveStockView[i]["JoinDate"];
                string tempCat = categoryList.GetName(liveStockView[i]["SheepCategory"].ToString().Trim());
                bool tempLambing = false;

                // An animal whose date of birth equals its join date was born in the flock.
                // Because rows are sorted by join date, the first such date found is the earliest
                // lambing date and the maximum kept is the latest. Every born animal adds to
                // pTotalLambings, even when it is merged into a batch row.
                if (tempDOB == tempFirstID)
                {
                    if (pLambingStartDate == new DateTime())
                    {
                        pLambingStartDate = tempDOB;
                    }

                    if (tempDOB > pLambingEndDate)
                    {
                        pLambingEndDate = tempDOB;
                    }

                    pTotalLambings += 1;
                    tempLambing = true;
                }
                tempInclude++;

                // While the next row has the same join date, the same birth year, the same
                // category code and the same sex, the loop continues so the count grows. Only the
                // last animal of a run writes a row. Example: three ewe lambs joining on one day
                // in one category give a single row with Number 3.
                if (i != (liveStockView.Count - 1))
                {
                    if (tempFirstID == (DateTime)liveStockView[i + 1]["JoinDate"])
                    {
                        if (tempDOB.Year == ((DateTime)liveStockView[i + 1]["DateOfBirth"]).Year)
                        {
                            if (liveStockView[i]["SheepCategory"].ToString().Trim() == liveStockView[i + 1]["SheepCategory"].ToString().Trim()
                                && tempSex == (eAnimalSex)liveStockView[i + 1]["Sex"])
                            {
                                continue;
                            }
                        }
                    }
                }
                // The row's type and category come from the last animal of the batch. "Ram" is
                // only a default, and it stays for purchased animals whose sex is neither Female
                // nor Male.
                tempRow = flockArray.NewRow();
                tempRow["InOut"] = "In";
                tempRow["Date"] = tempFirstID;
                tempRow["Number"] = tempInclude;
                tempRow["Category"] = "Ram";
                if (tempLambing)
                {
                    tempRow["Type"] = "Birth";
                    tempRow["MovementOn"] = "Born in Flock";
                    if (tempSex == eAnimalSex.Female)
                    {
                        tempRow["Category"] = "Ewe Lamb";
                    }
                    else
                    {
                        if (tempCat == tempCastratedLamb)
                        {
                            tempRow["Category"] = tempCastratedLamb;
                        }
                        else
                        {
                            tempRow["Category"] = "Ram Lamb";
                        }
                    }
                }
                else
                {
                    // For purchases the category depends on age at joining. A female under 365
                    // days is an Ewe Lamb and an older one is an Ewe. A male under 365 days is a
                    // Ram Lamb, or the castrated category if named so, and an older male is a Ram.
                    tempRow["Type"] = "Purchase";
                    tempRow["MovementOn"] = liveStockView[i]["PurchasedFrom"].ToString().Trim();
                    if (tempSex == eAnimalSex.Female && ((tempFirstID - tempDOB).TotalDays) < 365.0)
                    {
                        tempRow["Category"] = "Ewe Lamb";
                    }
                    else if (tempSex == eAnimalSex.Female)
                    {
                        tempRow["Category"] = "Ewe";
                    }
                    else if (tempSex == eAnimalSex.Male)
                    {
                        if (tempFirstID - tempDOB < TimeSpan.FromDays(365.0))
                        {
                            tempRow["Category"] = "Ram Lamb";
                            if (tempCat == tempCastratedLamb)
                            {
                                tempRow["Category"] = tempCastratedLamb;
                            }
                        }
                        else
                        {
                            tempRow["Category"] = "Ram";
                        }
                    }
                }
                flockArray.Rows.Add(tempRow);

                tempInclude = 0;
            }

            // stock leaving the herd
            topUpStockView = new DataView(pageData);
            // Departures are animals not in the herd whose movement date is after 1 January and up
            // to the year end, including dead animals. Sorting also by destination keeps animals
            // with the same destination next to each other for batching.
            topUpStockView.RowFilter = string.Format("SheepCategory <> '0' and State <> {0} and DateOfMovement > '{1}' and DateOfMovement <= '{2}'",
                (int)eAnimalState.Inherd, startOfYear.ToShortDateString(), endOfYear.ToShortDateString());
            topUpStockView.Sort = "DateOfMovement,Sex,SheepCategory,MarketPersonBought";
            for (int i = 0; i < topUpStockView.Count; i++)
            {
                eAnimalSex tempSex = (eAnimalSex)topUpStockView[i]["Sex"];
                DateTime tempDOB = (DateTime)topUpStockView[i]["DateOfBirth"];
                DateTime tempJoinDate = (DateTime)topUpStockView[i]["JoinDate"];
                DateTime tempDateOut = (DateTime)topUpStockView[i]["DateOfMovement"];
                string tempDestination = topUpStockView[i]["MarketPersonBought"].ToString();
                string tempCat = categoryList.GetName(topUpStockView[i]["SheepCategory"].ToString().Trim());
                eAnimalState tempState = (eAnimalState)topUpStockView[i]["State"];
 
                tempInclude++;

                // A departure batch also needs the same state and the same MarketPersonBought
                // destination as the next row, on top of the same date, birth year, category code
                // and sex.
                if (i != (topUpStockView.Count - 1))
                {
                    if (tempState == (eAnimalState)topUpStockView[i + 1]["State"]
                        && tempDateOut == (DateTime)topUpStockView[i + 1]["DateOfMovement"])
                    {
                        if (tempDOB.Year == ((DateTime)topUpStockView[i + 1]["DateOfBirth"]).Year)
                        {
                            if ((tempDestination == topUpStockView[i + 1]["MarketPersonBought"].ToString())
                                && topUpStockView[i]["SheepCategory"].ToString().Trim() == topUpStockView[i + 1]["SheepCategory"].ToString().Trim()
                                && tempSex == (eAnimalSex)topUpStockView[i + 1]["Sex"])
                            {
                                continue;
                            }
                        }
                    }
                }
                tempRow = flockArray.NewRow();
                tempRow["Date"] = tempDateOut;
                tempRow["InOut"] = "Out";
                tempRow["Number"] = tempInclude;
                tempRow["Category"] = "Ram";
                // Deaths take destruction details and sales take the buyer. A Moved state is
                // marked "Move", which the running totals treat as no change. Other states keep
                // InOut "Out" with no type text.
                if (tempState == eAnimalState.Dead)
                {
                    tempRow["Type"] = "Death";
                    tempRow["MovementOff"] = topUpStockView[i]["DestructionDetails"].ToString().Trim();
                }
                else if (tempState == eAnimalState.Sold)
                {
                    tempRow["Type"] = "Sale";
                    tempRow["MovementOff"] = topUpStockView[i]["MarketPersonBought"].ToString().Trim();
                }
                else if(tempState == eAnimalState.Moved)
                {
                    tempRow["InOut"] = "Move";
                    tempRow["Type"] = "Location Move";
                    tempRow["MovementOff"] = topUpStockView[i]["MarketPersonBought"].ToString().Trim();
                }
                // The category is chosen by age on the day of leaving, using the same 365-day
                // split as for purchases.
                if (tempSex == eAnimalSex.Female && ((tempDateOut - tempDOB).TotalDays) < 365.0)
                {
                    tempRow["Category"] = "Ewe Lamb";
                }
                else if (tempSex == eAnimalSex.Female)
                {
                    tempRow["Category"] = "Ewe";
                }
                else if (tempSex == eAnimalSex.Male)
                {
                    if ((tempDateOut - tempDOB) < TimeSpan.FromDays(365.0))
                    {
                        tempRow["Category"] = "Ram Lamb";
                        if (tempCat == tempCastratedLamb)
                        {
                            tempRow["Category"] = tempCastratedLamb;
                        }
                    }
                    else
                    {
                        tempRow["Category"] = "Ram";
                    }
                }
                flockArray.Rows.Add(tempRow);

                tempInclude = 0;
            }

            // lambs that reach one year of age during the year become ewes or rams
            topUpStockView = new DataView(pageData);
            // Every non-dead animal is checked for a first birthday inside the year. Sorting by
            // date of birth lets animals born in the same month form one batch.
            topUpStockView.RowFilter = String.Format("SheepCategory <> '0' and State <> {0}", (int)eAnimalState.Dead);
            topUpStockView.Sort = "DateOfBirth";
            int tempRam = 0;
            int tempEwe = 0;
            DateTime tempDate = new DateTime();
            for (int i = 0; i < topUpStockView.Count; i++)
            {
                eAnimalSex tempSex = (eAnimalSex)topUpStockView[i]["Sex"];
                DateTime tempDOB = (DateTime)topUpStockView[i]["DateOfBirth"];
                DateTime tempJoinDate = (DateTime)topUpStockView[i]["JoinDate"];
                DateTime tempDateOut = new DateTime();
                eAnimalState tempState = (eAnimalState)topUpStockView[i]["State"];
                string tempCat = categoryList.GetName(topUpStockView[i]["SheepCategory"].ToString().Trim());
                bool tempDecision = true;
                // To qualify, an animal must be at most 365 days old on 1 January and at least 365
                // days old by the year end. If it has left, it must have left at 365 days or older
                // and not before 1 January. It must have joined by its first birthday, and that
                // birthday must fall on or before the year end.
                if ((startOfYear - tempDOB).TotalDays > 365.0)
                {
                    tempDecision = false;
                }
                if ((endOfYear - tempDOB).TotalDays < 365.0)
                {
                    tempDecision = false;
                }
                if (tempState != eAnimalState.Inherd)
                {
                    tempDateOut = (DateTime)topUpStockView[i]["DateOfMovement"];
                    if ((tempDateOut - tempDOB).TotalDays < 365.0 || tempDateOut < startOfYear)
                    {
                        tempDecision = false;
                    }
                }
                // Example: an animal born 200 days before 1 January, joined at birth and still
                // present reaches 365 days 165 days into the year, so it is counted.
                tempDate = tempDOB.AddDays(365.0);
                if (tempJoinDate > tempDate)
                {
                    tempDecision = false;
                }
                if (tempDate > endOfYear)
                {
                    tempDecision = false;
                }
                if (tempDecision)
                {
                    // The date string is built day-first. It yields the first day of the birthday
                    // month only where the current culture reads dates as day/month/year.
                    tempDate = DateTime.Parse("1/" + tempDate.Month.ToString() + "/" + tempDate.Year.ToString());
                    if (tempSex == eAnimalSex.Female)
                    {
                        tempEwe++;
                    }
                    else
                    {
                        tempRam++;
                    }
                }
                // Counts carry over while the next animal was born in the same month and year. At
                // the end of each month's run, the counts are written and then reset.
                if (i != (topUpStockView.Count - 1))
                {
                    if (tempDOB.Month == ((DateTime)topUpStockView[i + 1]["DateOfBirth"]).Month
                        && tempDOB.Year == ((DateTime)topUpStockView[i + 1]["DateOfBirth"]).Year)
                    {
                        continue;
                    }
                }
                // Each month's qualifying animals move as matching pairs: an Out row from the lamb
                // category and an In row into the adult category, with equal Number. Any
                // non-female, castrated or not, moves from Ram Lamb to Ram.
                if (tempEwe > 0)
                {
                    tempRow = flockArray.NewRow();
                    tempRow["Date"] = tempDate;
                    tempRow["InOut"] = "Out";
                    tempRow["Number"] = tempEwe;
                    tempRow["Category"] = "Ewe Lamb";
                    tempRow["Type"] = ">12 mths";
                    flockArray.Rows.Add(tempRow);
                    tempRow = flockArray.NewRow();
                    tempRow["Date"] = tempDate;
                    tempRow["InOut"] = "In";
                    tempRow["Number"] = tempEwe;
                    tempRow["Category"] = "Ewe";
                    tempRow["Type"] = ">12 mths";
                    flockArray.Rows.Add(tempRow);

                }
                if (tempRam > 0)
                {
                    tempRow = flockArray.NewRow();
                    tempRow["Date"] = tempDate;
                    tempRow["InOut"] = "Out";
                    tempRow["Number"] = tempRam;
                    tempRow["Category"] = "Ram Lamb";
                    tempRow["Type"] = ">12 mths";
                    flockArray.Rows.Add(tempRow);
                    tempRow = flockArray.NewRow();
                    tempRow["Date"] = tempDate;
                    tempRow["InOut"] = "In";
                    tempRow["Number"] = tempRam;
                    tempRow["Category"] = "Ram";
                    tempRow["Type"] = ">12 mths";
                    flockArray.Rows.Add(tempRow);

                }
                tempEwe = 0;
                tempRam = 0;

            }

            DataView flockView = new DataView(flockArray);
            flockView.Sort = "Date";
            // Rows are walked in date order. The first row starts from the opening counts and
            // every later row copies the previous row's balances before applying its own change,
            // so each row shows the flock after that event.
            for (int i = 0; i < flockView.Count; i++)
            {
                // Ewe, Ewe Lamb, Ram Lamb and the castrated category each adjust their own column.
                // Ram and any other or empty category adjust OtherTotal.
                string tempTotal = "OtherTotal";
                if (flockView[i]["Category"].ToString().Trim() == "Ewe")
                {
                    tempTotal = "EweTotal";
                }
                else if (flockView[i]["Category"].ToString().Trim() == "Ewe Lamb")
                {
                    tempTotal = "EweLambTotal";
                }
                else if (flockView[i]["Category"].ToString().Trim() == "Ram Lamb")
                {
                    tempTotal = "RamLambTotal";
                }
                else if(flockView[i]["Category"].ToString().Trim() == tempCastratedLamb)
                {
                    tempTotal = "CastratedLambTotal";
                }
                if (i == 0)
                {
                    flockView[i]["EweTotal"] = pOpeningEwes;
                    flockView[i]["EweLambTotal"] = pOpeningEweLambs;
                    flockView[i]["RamLambTotal"] = pOpeningRamLambs;
                    flockView[i]["CastratedLambTotal"] = pOpeningCastratedLambs;
                    flockView[i]["OtherTotal"] = pOpeningOthers;
                }
                else
                {
                    flockView[i]["EweTotal"] = flockView[i - 1]["EweTotal"];
                    flockView[i]["EweLambTotal"] = flockView[i - 1]["EweLambTotal"];
                    flockView[i]["RamLambTotal"] = flockView[i - 1]["RamLambTotal"];
                    flockView[i]["CastratedLambTotal"] = flockView[i - 1]["CastratedLambTotal"];
                    flockView[i]["OtherTotal"] = flockView[i - 1]["OtherTotal"];
                }

                // Subtracting Number × inOut adds In rows (−1), removes Out rows (+1) and leaves
                // Move rows unchanged (0). Example: EweTotal 50 with an Ewe In row of 4 gives 50 −
                // 4 × (−1) = 54.
                int inOut = 1;
                if (flockView[i]["InOut"].ToString().Trim() == "In")
                {
                    inOut = -1;
                }
                else if (flockView[i]["InOut"].ToString().Trim() == "Move")
                {
                    inOut = 0;
                }
                flockView[i][tempTotal] = (int)flockView[i][tempTotal] - (int)flockView[i]["Number"] * (int)inOut;
                flockView[i]["Total"] = (int)flockView[i]["EweTotal"] + (int)flockView[i]["EweLambTotal"] + (int)flockView[i]["RamLambTotal"] + (int)flockView[i]["CastratedLambTotal"] + (int)flockView[i]["OtherTotal"];
            }
            // The returned view is sorted by date over flockArray. The balances written through it
            // are stored in that table's rows. With no events the view is empty and the opening
            // counts appear only in the out parameters.
            return flockView;
        }
        #endregion


        #region function to store the bluetooth device info

        /// <summary>
        /// Copies the reader and weigher device names into instance fields and stores both device
        /// type enums as their integer values. Nothing else is done with them here.
        /// </summary>
        public void SetBluetoothDeviceInfo(
            string pBTReaderDeviceName,
            string pBTWeigherDeviceName,
            eBTReaderDeviceType pReaderType,
            eBTWeigherDeviceType pWeigherType)
        {
            this.bTDeviceName = pBTReaderDeviceName;
            this.bTWeigherDeviceName = pBTWeigherDeviceName;
            this.bTWeigherDeviceType = (int)pWeigherType;
            this.bTReaderDeviceType = (int)pReaderType;
        }
        #endregion
    }


}
