/*
 * Records and reports an abattoir's kills for one enterprise. It turns weigh-scale uploads and
 * fixed-width slaughter files into animal, carcass, cut and deduction records, and it turns
 * database joins back into kill summaries, stock takes, movement lists and PDF remittance bills.
 * The enterprise ID given to the constructor scopes the listing queries, and GetListOfSheep and
 * GetListOfCattle feed the summary and bill methods. PrintCattleBill resets the deductionTable and
 * totalDeductions fields, fills them through addToDeductionTable for each paid animal and then
 * renders them with CreateDeductionTable, so within one bill those three must run in that order.
 * Input is mostly read with exact casts and Parse calls, so a malformed row throws unless the
 * method catches it.
 */
using System;
using System.Data;
using System.Collections;

using DatabaseInteraction;
using IDManagement;
using AnimalManager;
using AdminManager;
using UserManager;
using Utilities;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.IO;


namespace EnterpriseManager
{
    /// <summary>
    /// This class manages any operations related to the abattoir from 
    /// carcass weighing to payment for a wholesale business
    /// </summary>
    public class AbattoirManager
    {

        /// <summary>
        /// Enterprise this manager works for. It is set once in the constructor and is used to
        /// filter movement and herd queries and to name the PDF output folder.
        /// </summary>
        private long enterpriseID;
        /// <summary>
        /// Per-bill summary of deductions, keyed on the Description column, and null until
        /// addToDeductionTable first runs for a bill. PrintCattleBill sets it back to null at the
        /// start of each bill so rows from an earlier bill do not carry over. CreateDeductionTable
        /// reads it afterwards.
        /// </summary>
        private DataTable deductionTable;
        /// <summary>
        /// Running sum of every deduction added by addToDeductionTable, with VAT included for
        /// VAT-bearing types. PrintCattleBill zeroes it for each bill and subtracts it for the
        /// "Total Less Deductions" line. PrintSheepBill declares a local of the same name and does
        /// not use this field.
        /// </summary>
        private double totalDeductions;
        /// <summary>
        /// VAT rate held as a fraction. A 10.00 deduction that carries VAT gets 2.00 VAT and a
        /// gross value of 12.00.
        /// </summary>
        private double CURRENT_VAT = 0.20;

        public AbattoirManager(long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }

        private void formatSheepForDisplay(ref DataTable dt)
        {
            // Adds the display columns to the loaded table in place. The loop below needs MoveDate
            // as DateTime, ElectronicID as long and MovedToAbattoir as int, because the casts
            // throw on any other type or on DBNull. Adding a column name that already exists
            // throws, so this can run only once per freshly loaded table.
            dt.Columns.Add("WeighText", typeof(System.String));
            dt.Columns.Add("MoveDateText", typeof(System.String));
            dt.Columns.Add("LocationText", typeof(System.String));
            dt.Columns.Add("TagNo", typeof(System.String));

            // Each row gets its date as short text and its tag converted from the numeric
            // electronic ID by Animal.ConvertEidNoVis. Its location is "Abattoir" when
            // MovedToAbattoir is 1 and "Lairage" for any other value.
            for (int d = 0; d < dt.Rows.Count; d++)
            {
                dt.Rows[d]["MoveDateText"] = ((DateTime)dt.Rows[d]["MoveDate"]).ToShortDateString();
                dt.Rows[d]["TagNo"] = Animal.ConvertEidNoVis((long)dt.Rows[d]["ElectronicID"]);
                if ((int)dt.Rows[d]["MovedToAbattoir"] == 1)
                {
                    dt.Rows[d]["LocationText"] = "Abattoir";
                }
                else
                {
                    dt.Rows[d]["LocationText"] = "Lairage";
                }
            }
        }

        private void formatCattleForDisplay(ref DataTable dt)
        {
            // Same in-place column additions for cattle rows, except that the date comes from
            // JoinDate and there is no tag column.
            dt.Columns.Add("WeighText", typeof(System.String));
            dt.Columns.Add("MoveDateText", typeof(System.String));
            dt.Columns.Add("LocationText", typeof(System.String));

            for (int d = 0; d < dt.Rows.Count; d++)
            {
                dt.Rows[d]["MoveDateText"] = ((DateTime)dt.Rows[d]["JoinDate"]).ToShortDateString();
                // AbbStatus is trimmed before comparing, so "C " counts as "Abattoir". Any other
                // status is shown as "Lairage", including blank and DBNull, which ToString turns
                // into "".
                if (dt.Rows[d]["AbbStatus"].ToString().Trim() == "C")
                {
                    dt.Rows[d]["LocationText"] = "Abattoir";
                }
                else
                {
                    dt.Rows[d]["LocationText"] = "Lairage";
                }
            }
        }

        /// <summary>
        /// A handy method to convert a country name into a two letter country code
        /// </summary>
        /// <param name="pCountry"></param>
        /// <returns></returns>
        private string convertToShortCode(string pCountry)
        {
            // Matching is exact and case-sensitive after trimming: "" becomes "UK", "IRELAND"
            // becomes "IE" and "ROMANIA" becomes "RO". Any other name, such as "Ireland" in mixed
            // case, returns "??". A null argument throws on Trim.
            string retCode = "??";
            if (pCountry.Trim() == "")
            {
                retCode = "UK";
            }
            else if (pCountry.Trim() == "IRELAND")
            {
                retCode = "IE";
            }
            else if (pCountry.Trim() == "ROMANIA")
            {
                retCode = "RO";
            }
            return retCode;
        }

        /// <summary>
        /// Summarises results into output categories for use with a killnumber data grid
        /// </summary>
        /// <param name="pStartDate">start kill date</param>
        /// <param name="pEndDate">end kill date</param>
        /// <param name="pIsSheep">is this a sheep summary</param>
        /// <returns></returns>
        public DataTable SummaryKillReport(DateTime pStartDate, DateTime pEndDate, bool pIsSheep)
        {
            // The result has one row per category in a fixed order, each starting at zero. Animals
            // are then added to a category by row index, so the order of the labels below must
            // stay in step with the index values chosen later. The same list holds the cattle
            // labels when pIsSheep is false, and a Total row is appended last.
            ArrayList sheepToCheck = new ArrayList();
            DataTable ret = new DataTable();
            ret.Columns.Add("Type", typeof(string));
            ret.Columns.Add("Number", typeof(int));
            ret.Columns.Add("Weight", typeof(double));

            if (pIsSheep)
            {
                sheepToCheck.Add("<12Kgs");
                sheepToCheck.Add("12-18Kgs");
                sheepToCheck.Add(">18Kgs");

                for (int t = 0; t < sheepToCheck.Count; t++)
                {
                    DataRow numRow = ret.NewRow();
                    numRow["Type"] = sheepToCheck[t];
                    numRow["Number"] = 0;
                    numRow["Weight"] = 0;
                    ret.Rows.Add(numRow);
                }

                // GetListOfSheep may write missing InternalAnimalID values back to the database
                // before returning, so running this report can update movement records.
                DataView dvListOfSheep = new DataView(GetListOfSheep(pStartDate, pEndDate));


                for (int j = 0; j < dvListOfSheep.Count; j++)
                {
                    CarcassInfo lambCarcassInfo = new CarcassInfo((long)dvListOfSheep[j]["InternalAnimalID"]);
                    // Animals without a CarcassInfo record are skipped and are not counted in any
                    // band or in the total.
                    lambCarcassInfo.LoadFromDatabase();

                    if (lambCarcassInfo.Exists)
                    {
                        double weight = lambCarcassInfo.ColdDeadWeight;

                        // Bands use strict greater-than tests, so a boundary weight falls into the
                        // lower band. For example, 12.0 kg goes to "<12Kgs" (index 0), 12.5 kg and
                        // 18.0 kg go to "12-18Kgs" (index 1), and 18.1 kg goes to ">18Kgs" (index
                        // 2).
                        int index = 0;
                        if (weight > 18)
                        {
                            index = 2;
                        }
                        else if (weight > 12)
                        {
                            index = 1;
                        }

                        // Both the count and the summed cold dead weight are updated for the
                        // chosen row. The casts match the int and double column types declared
                        // above.
                        ret.Rows[index]["Number"] = (int)ret.Rows[index]["Number"] + 1;
                        ret.Rows[index]["Weight"] = (double)ret.Rows[index]["Weight"] + weight;
                    }
                }
            }
            else
            {
                sheepToCheck.Add("Steers");
                sheepToCheck.Add("Heifers");
                sheepToCheck.Add("Cows");
                sheepToCheck.Add("Bulls");
                for (int t = 0; t < sheepToCheck.Count; t++)
                {
                    DataRow numRow = ret.NewRow();
                    numRow["Type"] = sheepToCheck[t];
                    numRow["Number"] = 0;
                    numRow["Weight"] = 0;
                    ret.Rows.Add(numRow);
                }

                // GetListOfCattle returns only cattle whose JoinDate falls within the range and
                // which are not superceded.
                DataView dvListOfCattle = new DataView(GetListOfCattle(pStartDate, pEndDate));
                int index = 0;

                for (int j = 0; j < dvListOfCattle.Count; j++)
                {
                    // Reset for each animal because index is declared outside the loop. Without
                    // the reset, a bull's index 3 would carry into the next animal.
                    index = 0;
                    CarcassInfo cattleCarcassInfo = new CarcassInfo((long)dvListOfCattle[j]["InternalAnimalID"]);
                    cattleCarcassInfo.LoadFromDatabase();

                    if (cattleCarcassInfo.Exists)
                    {
                        // Sex B goes to Bulls (3). Sex F goes to Heifers (1), or to Cows (2) when
                        // LastProgenyDate is not blank. Any other sex stays at Steers (0). DBNull
                        // in LastProgenyDate gives "" from ToString, so a female with no progeny
                        // date counts as a heifer.
                        eAphisAnimalSex cattleSex = (eAphisAnimalSex)dvListOfCattle[j]["Sex"];
                        if (cattleSex == eAphisAnimalSex.B)
                        {
                            index = 3;
                        }
                        if (cattleSex == eAphisAnimalSex.F)
                        {
                            index = 1;
                            if (dvListOfCattle[j]["LastProgenyDate"].ToString().Trim() != "")
                            {
                                index = 2;
                            }
                        }
                        double weight = cattleCarcassInfo.ColdDeadWeight;

                        ret.Rows[index]["Number"] = (int)ret.Rows[index]["Number"] + 1;
                        ret.Rows[index]["Weight"] = (double)ret.Rows[index]["Weight"] + weight;
                    }
                }
            }
            // Give total
            DataRow infoRow = ret.NewRow();
            // The Total row is added last, so the loop stops at Count - 1 and sums every category
            // row but not the total itself. For example, sheep counts of 3, 5 and 2 with weights
            // of 30, 75 and 40 give a total of 10 animals and 145 kg.
            infoRow["Type"] = "Total";
            infoRow["Number"] = 0;
            infoRow["Weight"] = 0;
            ret.Rows.Add(infoRow);
            for (int t = 0; t < ret.Rows.Count - 1; t++)
            {
                ret.Rows[ret.Rows.Count - 1]["Number"] = (int)ret.Rows[ret.Rows.Count - 1]["Number"] + (int)ret.Rows[t]["Number"];
                ret.Rows[ret.Rows.Count - 1]["Weight"] = (double)ret.Rows[ret.Rows.Count - 1]["Weight"] + (double)ret.Rows[t]["Weight"];
            }
            return ret;
        }

        /// <summary>
        /// Builds a table of animals that have been placed in abattoir but not yet processed
        /// </summary>
        /// <param name="pDate">the stocktake date</param>
        /// <param name="pIsSheep">is this a sheep stocktake</param>
        /// <returns>the datatable of stock</returns>
        public DataTable RunStockTake(DateTime pDate, bool pIsSheep)
        {
            // Build result table
            DataTable retTable = new DataTable();
            // There is one output row per AnimalCut row found. Each carries the animal's grade and
            // a running Remaining weight for that animal.
            retTable.Columns.Add("InternalAnimalID", typeof(long));
            retTable.Columns.Add("NationalID", typeof(string));
            retTable.Columns.Add("KillNo", typeof(string));
            retTable.Columns.Add("DateTime", typeof(DateTime));
            retTable.Columns.Add("CutText", typeof(string));
            retTable.Columns.Add("DestinationText", typeof(string));
            retTable.Columns.Add("Grade", typeof(string));
            retTable.Columns.Add("FatClass", typeof(string));
            retTable.Columns.Add("GradeFatClass", typeof(string));
            retTable.Columns.Add("Scale", typeof(int));
            retTable.Columns.Add("Weight", typeof(double));
            retTable.Columns.Add("Remaining", typeof(double));

            DataAccess db = new DataAccess();
            if (pIsSheep)
            {
                // For sheep, the join runs from SheepMovement through AnimalMovementNumber and
                // CarcassInfo to AnimalCut for this enterprise, limited to moves on or before
                // pDate. The date is written with SystemConstants.CULTURE, the same culture used
                // by the other date filters in this class.
                string extraQuery = string.Format("AND SheepMovement.MoveDate <= '{0}'", pDate.ToString(SystemConstants.CULTURE));
                db.LoadTripleJoin3DatabaseTable("InternalHerdID", "InternalAnimalID", "InternalAnimalID", "SheepMovement.EnterpriseID", enterpriseID, "SheepMovement", "AnimalMovementNumber", "CarcassInfo", "AnimalCut", extraQuery);
            }
            else
            {
                // For cattle, the join goes from the consultant mapping through Herd and Animal to
                // CarcassInfo and AnimalCut. It keeps animals that joined on or before pDate and
                // are not superceded.
                string extraQuery = string.Format(" AND Animal.JoinDate <= '{0}' AND Animal.Superceded = '0'", pDate.ToString(SystemConstants.CULTURE));
                db.LoadQuadrupleJoinDatabaseTable("EnterpriseID", "InternalHerdID", "InternalAnimalID", "InternalAnimalID", "ConsultantMapper.ConsultantEnterpriseID", enterpriseID, "ConsultantMapper", "Herd", "Animal", "CarcassInfo", "AnimalCut", extraQuery);
            }

            // Sort by animal ID then date
            DataView dv = new DataView(db.ds.Tables[0]);
            // Sorting by InternalAnimalID first keeps each animal's cuts together, which the
            // running total and the group-end check below depend on. Within an animal, rows from
            // scale 1 come before higher scale IDs, and ties are ordered by time.
            dv.Sort = "InternalAnimalID,ScaleID,DoneDateTime";

            // Per-animal state: currentTotal holds the remaining weight, and firstTimeThrough asks
            // for the carcass grade to be loaded. Both are reset when the next row belongs to
            // another animal.
            double currentTotal = 0;
            bool firstTimeThrough = true;

            string grade = "";
            string fatClass = "";
            string fullGrade = "";

            // Turns the numeric Destination value into a name for display.
            ListManager destinations = new ListManager("AbattoirDestinations");

            for (int j = 0; j < dv.Count; j++)
            {
                // These casts require the exact column types and throw on DBNull. Every joined row
                // must therefore carry an animal ID, scale, destination, cut type and weight.
                long idd = (long)dv[j]["InternalAnimalID"];
                int scaleType = (int)dv[j]["ScaleID"];
                int destType = (int)dv[j]["Destination"];
                int cutType = (int)dv[j]["CutType"];
                double weight = (double)dv[j]["Weight"];

                DataRow myRow = retTable.NewRow();
                myRow["InternalAnimalID"] = idd;
                myRow["NationalID"] = dv[j]["NationalID"].ToString().Trim();
                myRow["KillNo"] = dv[j]["LotNumber"].ToString().Trim();
                myRow["DateTime"] = (DateTime)dv[j]["DoneDateTime"];

                if (firstTimeThrough)
                {
                    // The CarcassInfo record is loaded only for the first row of each animal. Its
                    // grade, fat class and formatted grade are then reused for each later row of
                    // the same animal.
                    CarcassInfo carcass = new CarcassInfo(idd);
                    carcass.LoadFromDatabase();
                    fatClass = ((eBeefFatClassType)carcass.FatClass).ToString();
                    grade = ((eBeefGradeType)carcass.Grade).ToString();
                    fullGrade = CarcassInfo.FormatGradeString(((eBeefGradeType)carcass.Grade).ToString() + " " + ((eBeefFatClassType)carcass.FatClass).ToString());
                    firstTimeThrough = false;
                }

                myRow["Grade"] = grade;
                myRow["FatClass"] = fatClass;
                myRow["GradeFatClass"] = fullGrade;


                myRow["Weight"] = weight;
                myRow["Scale"] = scaleType;
                myRow["CutText"] = ((eAnimalCutType)cutType).ToString();
                myRow["DestinationText"] = destinations.GetName(destType.ToString());

                // Compute remaining
                if (scaleType == 1)
                {
                    currentTotal = currentTotal + weight;
                }
                else if (destType == 1)
                {
                    currentTotal = currentTotal - weight;
                }

                // Scale 1 rows add their weight. Rows from other scales subtract theirs only when
                // Destination is 1, and any other row leaves the total unchanged. Example for one
                // animal: a scale 1 cut of 20 gives 20, another scale 1 cut of 21 gives 41, a
                // scale 2 row of 15 with destination 1 gives 26, and a scale 2 row of 10 with
                // destination 2 stays at 26.
                myRow["Remaining"] = currentTotal;

                // Zero if next animals number is different
                if ((j + 1) == dv.Count || (long)(dv[j + 1]["InternalAnimalID"]) != idd)
                {
                    // The next row is read only when one exists, because || stops at the first
                    // true test. After the last row of an animal, the total goes back to zero and
                    // the next animal's grade will be loaded.
                    currentTotal = 0;
                    firstTimeThrough = true;
                }

                retTable.Rows.Add(myRow);
            }

            return retTable;
        }


        /// <summary>
        /// Parses a CSV string of weights to check against sheep attributes
        /// </summary>
        /// <param name="inputString">the uploaded CSV</param>
        /// <param name="pDebug">debug info</param>
        /// <returns>was it successful</returns>
        public bool ParseAbattoirWeighScaleUpload(string inputString, out string pDebug)
        {
            // Expects lines separated by '\n', each with at least seven comma fields: status, tag,
            // date, time, weight, cut type and destination. A line with fewer fields throws before
            // the blank-tag check, nothing here catches it, and lines already handled stay saved.
            // Each field is trimmed, which also strips a trailing '\r' from Windows line endings.
            pDebug = "";
            char[] delimiter = new char[] { '\n' };
            string[] infoLines = inputString.Trim().Split(delimiter);
            for (int i = 0; i < infoLines.Length; i++)
            {
                char[] delimiter2 = new char[] { ',' };
                string[] csvInfo = infoLines[i].Split(delimiter2);
                string status = csvInfo[0].Trim();
                string dangleTag = csvInfo[1].Trim();
                string weighTime = csvInfo[2].Trim() + " " + csvInfo[3].Trim();
                string weight = csvInfo[4].Trim();
                string cutSided = csvInfo[5].Trim();
                string destination = csvInfo[6].Trim();

                if (dangleTag == "")
                {
                    continue;
                }

                // The in-use herd list is loaded again for every line, and the animal search is
                // limited to those herds.
                Consultant cmd = new Consultant(enterpriseID);
                DataTable inUseHerdList = cmd.ListInUseHerds();
                DataAccess da = new DataAccess();

                // Builds an OR list of herd IDs inside one bracket. With herds 5 and 9 it gives
                // "AND Animal.Superceded = '0' AND ((Animal.InternalHerdID = 5)  OR
                // (Animal.InternalHerdID = 9) )".
                string moreWhere = "AND Animal.Superceded = '0' AND (";

                for (int j = 0; j < inUseHerdList.Rows.Count; j++)
                {
                    moreWhere += string.Format("(Animal.InternalHerdID = {0}) ", inUseHerdList.Rows[j]["InternalHerdID"]);
                    if (j < inUseHerdList.Rows.Count - 1)
                    {
                        moreWhere += " OR ";
                    }
                }
                moreWhere += ")";

                long requiredMovementID = 0;
                // First, the tag is matched against the NationalID of non-superceded animals in
                // those herds.
                da.LoadDoubleJoinDatabaseTable("InternalHerdID", "EnterpriseID", "NationalID", dangleTag, "Animal", "Herd", "Enterprise", moreWhere);

                // When no animal matches, the tag is read as a visual electronic ID, converted
                // with Animal.ConvertEidVisNo and looked up among this enterprise's sheep
                // movements. Finding nothing there makes the whole upload return false at once,
                // leaving later lines unread. On the first path requiredMovementID stays 0, which
                // turns off the sibling search below.
                if (da.ds.Tables[0].Rows.Count == 0)
                {
                    moreWhere = "AND B.EnterpriseID = " + enterpriseID;
                    da.LoadJoinDatabaseTable("MovementID", "A.ElectronicID", Animal.ConvertEidVisNo(dangleTag), "AnimalMovementNumber", "SheepMovement", moreWhere);
                    if (da.ds.Tables[0].Rows.Count == 0)
                    {
                        return false;
                    }
                    requiredMovementID = long.Parse(da.ds.Tables[0].Rows[0]["MovementID"].ToString().Trim());
                }

                // Whichever query succeeded, the InternalAnimalID of its first row is used.
                long lambID = (long)da.ds.Tables[0].Rows[0]["InternalAnimalID"];


                // The cut is built from the parsed fields, keeping only the date part of the weigh
                // time. int.Parse, double.Parse and DateTime.Parse use the current culture and
                // throw on bad text. Below, DoesExist is read as "this cut is already recorded".
                AnimalCut myNewCut = new AnimalCut(lambID, (eAnimalCutType)(int.Parse(cutSided)), double.Parse(weight), int.Parse(destination), DateTime.Parse(weighTime).Date, int.Parse(status));

                // didnt find correct lamb because it has the same tag number, lets try find a lambid within the same movementID
                if (myNewCut.DoesExist && requiredMovementID != 0 && int.Parse(cutSided) == 0)
                {
                    // Applies only when the animal came from the movement path and the cut type is
                    // 0. The other animals of the same movement are tried in turn, and the first
                    // one without this cut takes the weight. If every one already has it, myNewCut
                    // stays on the last animal tried and the weight is reported as already
                    // present.
                    ArrayList lambIDs = AnimalMovementNumber.ListAnimalIDs(requiredMovementID);
                    for (int y = 0; y < lambIDs.Count; y++)
                    {
                        long newLambID = long.Parse(lambIDs[y].ToString().Trim());
                        if (newLambID != lambID)
                        {
                            myNewCut = new AnimalCut(newLambID, (eAnimalCutType)(int.Parse(cutSided)), double.Parse(weight), int.Parse(destination), DateTime.Parse(weighTime).Date, int.Parse(status));
                            if (!myNewCut.DoesExist)
                            {
                                lambID = newLambID;
                                break;
                            }
                        }

                    }
                }

                if (!myNewCut.DoesExist)
                {
                    // pDebug collects one line per handled upload line, either an addition or an
                    // "already present" notice, for the caller.
                    pDebug += "Adding new weight for " + dangleTag + " weight= " + weight + " ID " + lambID + " Scale/Dest " + status + "/" + destination + "\n";
                    myNewCut.AddToDatabase();


                    // Estimate live weight as cold dead weight - 2% for loss
                    if (int.Parse(cutSided) == 0)
                    {
                        CarcassInfo newInfo = new CarcassInfo(lambID);
                        newInfo.LoadFromDatabase();
                        double kgs = double.Parse(weight);
                        // Only whole cuts (type 0) update the carcass record. For example, a
                        // weight of 20 kg stores 20 - 0.4 = 19.6 kg as the cold dead weight. The
                        // record is updated when it exists and inserted otherwise.
                        newInfo.ColdDeadWeight = kgs - (kgs * 0.02);
                        if (newInfo.Exists)
                        {
                            newInfo.UpdateDatabase();
                        }
                        else
                        {
                            newInfo.AddToDatabase();
                        }
                    }
                }
                else
                {
                    pDebug += "Weight already present for " + dangleTag + " weight= " + weight + "\n";
                }
            }
            // Reached only when every line was skipped for a blank tag, added, or reported as
            // present.
            return true;
        }


        /// <summary>
        /// Parses a single weigh scale entry for a carcass
        /// </summary>
        /// <param name="pInternalAnimalID">lamb internal id</param>
        /// <param name="pWeight">the carcass weight</param>
        /// <param name="pGrade">the grade of the beast (resets average)</param>
        /// <param name="pFatClass">the fatclass of the beast (resets average)</param>
        /// <param name="pSpecies">sheep or cattle</param>
        /// <param name="pKillDate">date of the kill irrespective of sheep weight times</param>
        /// <param name="pSide">side of the beast (cattle only)</param>
        /// <param name="pDebug">debug info</param>
        /// <returns>was it successful</returns>
        public bool ParseAbattoirWeighScaleUploadWebService(long pInternalAnimalID, string pWeight, string pGrade, string pFatClass, eAnimalType pSpecies, DateTime pKillDate, int pSide, out string pDebug)
        {
            // For cattle, each call stores one side, and the carcass record is written only when
            // the other side is already stored. The method always returns true, and parse failures
            // throw to the caller.
            double currentWeight = 0;
            long lambID = pInternalAnimalID;
            pDebug = "";

            bool sideTwoPresent = false;

            eAnimalCutType sideOne = eAnimalCutType.SideOne;
            eAnimalCutType sideTwo = eAnimalCutType.SideTwo;

            // Just to be sure
            if (pSpecies == eAnimalType.Sheep)
            {
                // Sheep are always recorded as a whole cut. For cattle, pSide 2 stores the reading
                // as SideTwo and looks for SideOne as the partner; any other pSide stores SideOne
                // and looks for SideTwo.
                sideOne = eAnimalCutType.Whole;
            }
            else if (pSide == 2)
            {
                // Reverse sides due to replicator bug can rethink implementation!
                sideOne = eAnimalCutType.SideTwo;
                sideTwo = eAnimalCutType.SideOne;
            }

            // Just to be sure
            int status = 1;
            // Both values are fixed at 1. scaleType goes into the AnimalCut argument that
            // ParseAbattoirWeighScaleUpload fills from its destination field, and the debug text
            // below prints status and scaleType after "Scale/Dest".
            int scaleType = 1;

            AnimalCut myNewCut = new AnimalCut(lambID, sideOne, double.Parse(pWeight), scaleType, pKillDate.Date, status);
            currentWeight = double.Parse(pWeight);
            myNewCut.Weight = currentWeight;

            // Try fetch the other side
            if (pSpecies != eAnimalType.Sheep)
            {
                // When the partner side is already stored, its saved Weight is added. For example,
                // side readings of 150.5 and 148.0 give a currentWeight of 298.5.
                AnimalCut sideTwoCut = new AnimalCut(lambID, sideTwo, double.Parse(pWeight), scaleType, pKillDate.Date, status);

                if (sideTwoCut.DoesExist)
                {
                    sideTwoPresent = true;
                    currentWeight += sideTwoCut.Weight;
                }
            }

            // The debug line is written before the add or update and reports the combined total.
            // That total equals pWeight alone when no partner side was found.
            pDebug += "Adding new weight for " + lambID + " weight= " + pWeight + " total = " + currentWeight + " Scale/Dest " + status + "/" + scaleType + "\n";

            // A missing cut is inserted, and an existing one is updated instead of inserted, so
            // sending the same side again goes through UpdateDatabase with the new weight.
            if (!myNewCut.DoesExist)
            {
                myNewCut.AddToDatabase();
            }
            else
            {
                pDebug += " Is an update ";
                myNewCut.UpdateDatabase();
            }



            // Estimate live weight as cold dead weight - 2% for loss
            // but only when we have a complete weight
            if (sideOne == eAnimalCutType.Whole || sideTwoPresent)
            {
                CarcassInfo newInfo = new CarcassInfo(lambID);
                newInfo.LoadFromDatabase();
                // For example, 298.5 kg across both sides stores 298.5 - 5.97 = 292.53 kg. A
                // single cattle side with no partner skips this block, leaving the carcass record
                // as it was.
                newInfo.ColdDeadWeight = currentWeight - (currentWeight * 0.02);

                // "NA" or an empty string leaves the stored grade or fat class unchanged. Any
                // other value must be an enum member name or number, which Enum.Parse matches
                // case-sensitively and otherwise throws on.
                if (pGrade != "NA" && pGrade != "")
                {
                    newInfo.Grade = (int)Enum.Parse(typeof(eBeefGradeType), pGrade);
                }

                if (pFatClass != "NA" && pFatClass != "")
                {
                    newInfo.FatClass = (int)Enum.Parse(typeof(eBeefFatClassType), pFatClass);
                }

                if (newInfo.Exists)
                {
                    newInfo.UpdateDatabase();
                }
                else
                {
                    newInfo.AddToDatabase();
                }
            }
            return true;
        }

        /// <summary>
        /// Parses the text file from the Livestock Premium Service for abattoir upload
        /// Refer to Technical Specification 1.2 section 5 for format
        /// </summary>
        /// <param name="inputString"></param>
        /// <param name="pDebug"></param>
        /// <returns></returns>
        public string ParseNIAbattoirUpload(string inputString, out string pDebug)
        {
            // Reads fixed-width records in groups of four lines: the animal record, a header line
            // with the herd numbers, a herd details line read only when the herd must be created,
            // and one more line that is stepped over. Lines reading "EOF" are skipped. Each group
            // is saved in its own transaction, and every record of type "C" appends a block of
            // label text to the returned string.
            long internalHerdID = 0;
            pDebug = "";

            Consultant cmd = new Consultant(enterpriseID);
            // The in-use herd list is loaded once and reloaded only after a new herd is created.
            DataTable inUseHerdList = cmd.ListInUseHerds();
            DataAccess da = new DataAccess();
            string csvOut = "";

            char[] delimiter = new char[] { '\n' };
            string[] infoLines = inputString.Trim().Split(delimiter);
            for (int i = 0; i < infoLines.Length; i++)
            {
                // These lists queue the group's changes so they can all be written in one
                // transaction after parsing. csvLocalOut holds this group's label text.
                ArrayList animalUpdates = new ArrayList();
                ArrayList naniUpdates = new ArrayList();
                ArrayList animalAdds = new ArrayList();
                ArrayList naniAdds = new ArrayList();
                ArrayList deductionAdds = new ArrayList();
                string csvLocalOut = "";

                string infoLine = infoLines[i];

                if (infoLine.Trim() == "EOF")
                {
                    continue;
                }

                string headerLine = infoLines[i + 1];

                // Lets get the herd number
                string herdNumber = headerLine.Substring(0, 6).Trim();
                // The herd number is characters 0-5 of the header, replaced by characters 90-99
                // unless those read "NONE". The header is read outside the try block, so a record
                // on the last line, or a header shorter than 100 characters, throws out of the
                // method.
                string herdNumberNI = headerLine.Substring(90, 10).Trim();
                if (herdNumberNI != "NONE")
                {
                    herdNumber = herdNumberNI;
                }

                // Have we got that herd number in this account
                DataView filteredInUseHerdList = new DataView(inUseHerdList);
                // The filter matches the trimmed herd number against MinistryHerdNumber. One match
                // supplies the herd ID, and no match creates the herd. More than one match leaves
                // internalHerdID at the value from the previous group, or 0 for the first group.
                filteredInUseHerdList.RowFilter = string.Format("MinistryHerdNumber = '{0}'", herdNumber);

                if (filteredInUseHerdList.Count == 1)
                {
                    internalHerdID = (long)filteredInUseHerdList[0]["InternalHerdID"];
                }
                else if (filteredInUseHerdList.Count == 0)
                {
                    // We need to make this herd now
                    string herdInfoLine = infoLines[i + 2];
                    // Farm, title, forename, address, postcode and phone come from fixed offsets
                    // in the herd details line. That line must be at least 187 characters long, or
                    // Substring throws.
                    string farmName = herdInfoLine.Substring(0, 25).Trim();
                    string title = herdInfoLine.Substring(25, 3).Trim();
                    string forename = herdInfoLine.Substring(28, 22).Trim();
                    string addressLine1 = herdInfoLine.Substring(50, 32).Trim();
                    string postcode = herdInfoLine.Substring(82, 32).Trim();
                    string typeID = "2"; // Farmer
                    string countryID = "140";

                    string phone = herdInfoLine.Substring(178, 9).Trim();

                    ArrayList userRoles = new ArrayList();
                    ArrayList groupRoles = new ArrayList();

                    groupRoles.Add(5);

                    User user = new User();
                    Enterprise newCompany = new Enterprise();

                    // The combined title, forename and farm name string goes to the enterprise
                    // record. The user record gets the title "Mr" with the forename and farm name
                    // as separate values.
                    string system = title + " " + forename + " " + farmName;
                    title = "Mr";

                    user.SetValues(title, forename, farmName, "", "", "hidden", "hidden", "", addressLine1, postcode, "", typeID, phone, countryID, "0", "", "", "", "", "", "", "", userRoles, groupRoles, 0, 0);
                    newCompany.SetValues("", system, "4", "", "", "", user.InternalUserID, user.InternalUserID, addressLine1, postcode, "", typeID, phone, countryID, "0", "", "", "", "", "", system, "", "No", "", "", "", "NIHerdManager", 0, 0);

                    // User and enterprise are added in one transaction, user first. The enterprise
                    // was given user.InternalUserID before either was added.
                    DataAccess trans = new DataAccess();
                    trans.StartTransaction();
                    user.AddToDatabaseTransaction(trans);
                    newCompany.AddToDatabaseTransaction(trans);
                    trans.CommitTransaction();

                    // After the commit, the herd is added to the new enterprise, the enterprise is
                    // attached to this consultant, and the herd list is reloaded so the new herd's
                    // ID can be found. When it still cannot be found, internalHerdID keeps its
                    // earlier value, and an error is logged only if that value is 0.
                    FarmEnterprise newCompanyHerd = new FarmEnterprise(newCompany.EnterpriseID);

                    newCompanyHerd.AddHerd(herdNumber, "Beef", false, "4", "", "", eGovRegType.APHIS, true, "");

                    cmd.AddEnterprise(newCompany.EnterpriseID, "");
                    inUseHerdList = cmd.ListInUseHerds();
                    filteredInUseHerdList = new DataView(inUseHerdList);

                    filteredInUseHerdList.RowFilter = string.Format("MinistryHerdNumber = '{0}'", herdNumber);

                    if (filteredInUseHerdList.Count == 1)
                    {
                        internalHerdID = (long)filteredInUseHerdList[0]["InternalHerdID"];
                    }

                    if (internalHerdID == 0)
                    {
                        new Utilities.ErrorLog(new Exception(), "Cant add herd " + herdNumber);
                    }
                }

                try
                {
                    // Offsets of the record line's fields. The line must be at least 177
                    // characters long, or Substring throws. Any exception in this block is logged
                    // with the line and caught, and whatever was queued before it is still written
                    // below.
                    string recordType = infoLine.Substring(0, 1).Trim();
                    string nationalID = infoLine.Substring(1, 20).Trim();
                    string departDate = infoLine.Substring(21, 10).Trim();

                    string lotNumber = infoLine.Substring(31, 5).Trim();
                    string birthDate = infoLine.Substring(36, 8).Trim();
                    string breedCode = infoLine.Substring(44, 3).Trim();
                    string breedCodeNI = infoLine.Substring(47, 3).Trim();
                    string sex = infoLine.Substring(50, 1).Trim();

                    string fqas = infoLine.Substring(51, 1).Trim();
                    string slaughterDate = infoLine.Substring(52, 8).Trim();
                    string typeCode = infoLine.Substring(60, 1).Trim();
                    string country = infoLine.Substring(61, 20).Trim();
                    string originCountryCode = infoLine.Substring(81, 3).Trim();

                    string motherIDCheck = infoLine.Substring(84, 8).Trim();
                    string sireIDCheck = infoLine.Substring(92, 4).Trim();

                    string gradesHad = infoLine.Substring(96, 2).Trim();
                    string fatClass = infoLine.Substring(98, 2).Trim();
                    string coldDeadWeight = infoLine.Substring(100, 2).Trim();
                    string niSpecial = infoLine.Substring(102, 1).Trim();
                    string grade = infoLine.Substring(103, 2).Trim();
                    string motherBreed = infoLine.Substring(105, 3).Trim();
                    string naniBreed = infoLine.Substring(108, 3).Trim();
                    string motherOrigID = infoLine.Substring(111, 8).Trim();
                    string special = infoLine.Substring(119, 1).Trim();

                    string awardedQ41 = infoLine.Substring(120, 1).Trim();
                    string awardedPrime = infoLine.Substring(121, 1).Trim();
                    string isSpring = infoLine.Substring(122, 1).Trim();
                    string dam2 = infoLine.Substring(123, 1).Trim();
                    string herdNumberSuffix = infoLine.Substring(124, 10).Trim();
                    string flockNumberSuffix = infoLine.Substring(134, 7).Trim();
                    string rollOver = infoLine.Substring(141, 15).Trim();
                    string ageVerification = infoLine.Substring(156, 21).Trim();
                    string originCountry = "UK";
                    long internalAnimalID = 0;

                    // A positive result is an existing animal in this herd, which takes the update
                    // path. Otherwise the animal is created.
                    internalAnimalID = Animal.GetCheckInternalID(nationalID, internalHerdID);

                    country = convertToShortCode(country);

                    // sameFarm is 1 when awardedQ41 is "Y" and becomes the last character of the
                    // label code.
                    int sameFarm = 0;
                    if (awardedQ41 == "Y")
                    {
                        sameFarm = 1;
                    }

                    // Letter rules: F with a mother original ID gives "D", and F without one gives
                    // "E". B gives "B" when special is "Y" and stays "A" otherwise. Any other sex
                    // gives "C".
                    if (recordType == "C")
                    {
                        string dangleTag = "A";

                        if (sex == "F")
                        {
                            if (motherOrigID != "")
                            {
                                dangleTag = "D";
                            }
                            else
                            {
                                dangleTag = "E";
                            }

                        }
                        else if (sex == "B")
                        {
                            if (special == "Y")
                            {
                                dangleTag = "B";
                            }
                        }
                        else
                        {
                            dangleTag = "C";
                        }


                        string dangle = "A300,1000,1,4,1,2,N,\"Kill No=" + lotNumber + "\"";
                        // The label code is the lot number padded to six digits, then the letter,
                        // the short country code, origin "UK" and sameFarm. For example, lot
                        // "123", sex F with a mother ID, a blank country and awardedQ41 "N" give
                        // "000123DUKUK0".
                        csvLocalOut = "\nN\nQ1799\nB200,1000,1,1A,1,1,100,B,\"" + lotNumber.PadLeft(6, '0') + dangleTag + country + originCountry + sameFarm + "\"\n" + dangle + "\nP3,3\n";
                    }
                    if (internalAnimalID > 0)
                    {
                        Animal lamb = new Animal(internalAnimalID);

                        // An update is queued only when the status, lot number or kill date
                        // differs. The kill date is compared as text, with slaughterDate checked
                        // against JoinDate.ToShortDateString().
                        if (lamb.AbbStatus != recordType || lamb.LotNumber != lotNumber || lamb.JoinDate.ToShortDateString() != slaughterDate)
                        {
                            pDebug += "\nUpdating status/Kill No/Kill Date for animal " + lamb.NationalID;

                            lamb.JoinDate = Conversion.StringToDate2(slaughterDate);
                            lamb.AbbStatus = recordType;
                            lamb.LotNumber = lotNumber;
                            // CountryOfOrigin is set only for the "UK" and "IE" codes. "RO" and
                            // "??" leave the stored value unchanged.
                            if (country == "UK")
                            {
                                lamb.CountryOfOrigin = 196;
                            }
                            else if (country == "IE")
                            {
                                lamb.CountryOfOrigin = 154;
                            }
                            lamb.Fqas = fqas;
                            animalUpdates.Add(lamb);

                            // The matching NI record carries the grading and scheme fields and is
                            // queued for update alongside the animal.
                            NorthernIrelandAnimal naniAnimalUpdate = new NorthernIrelandAnimal(lamb.InternalAnimalID, typeCode, gradesHad, fatClass, coldDeadWeight, niSpecial,
                                                                        grade, isSpring, herdNumberSuffix, flockNumberSuffix, rollOver, ageVerification,
                                                                        special, awardedQ41, awardedPrime, dam2);

                            naniUpdates.Add(naniAnimalUpdate);
                        }

                        // Moves the index past the rest of this group. If the try block throws
                        // before this point, the loop moves on by only one line, so the next pass
                        // starts at the header line.
                        i += 3;
                    }
                    else
                    {

                        // Insert cached lookups
                        ListManager breedManager = new ListManager("AnimalBreeds");
                        ListManager colorManager = new ListManager("AnimalColours");

                        int sex1 = 0;

                        int nationalBreed = 0;
                        int motherBreed1 = 0;
                        int naniBreed1 = 0;

                        // Breed and colour codes are looked up by code in the cached lists. The
                        // mother and NI breeds stay 0 when their fields are blank.
                        nationalBreed = breedManager.GetItemIDFromAphis(breedCode);

                        if (motherBreed != "")
                        {
                            motherBreed1 = breedManager.GetItemIDFromAphis(motherBreed);
                        }

                        if (naniBreed != "")
                        {
                            naniBreed1 = breedManager.GetItemIDFromAphis(naniBreed);
                        }

                        int colour = colorManager.GetItemIDFromAphis(breedCodeNI);

                        // Sex must be a member name of eAphisAnimalSex, such as "F" or "B". Any
                        // other letter throws, and the record is logged and not queued.
                        sex1 = (int)Enum.Parse(typeof(eAphisAnimalSex), sex);
                        // Conversion.StringToDate2 turns the eight-character birth and slaughter
                        // date fields into DateTime values.
                        DateTime dob = Conversion.StringToDate2(birthDate);
                        DateTime doa = Conversion.StringToDate2(slaughterDate);

                        Animal lamb = new Animal("", nationalID, sex1, colour, nationalBreed, internalHerdID, dob, doa, fqas);

                        lamb.SetAbattoirValues(country, originCountryCode, motherIDCheck, sireIDCheck, motherBreed1, naniBreed1, motherOrigID, recordType, lotNumber, departDate);

                        // The new animal's ID is taken from the object so that the NI record and
                        // the deductions below refer to the same animal.
                        internalAnimalID = lamb.InternalAnimalID;
                        NorthernIrelandAnimal naniNewAnimal = new NorthernIrelandAnimal(lamb.InternalAnimalID, typeCode, gradesHad, fatClass, coldDeadWeight, niSpecial,
                                                                                                            grade, isSpring, herdNumberSuffix, flockNumberSuffix, rollOver, ageVerification,
                                                                                                             special, awardedQ41, awardedPrime, dam2);

                        pDebug += "\nAdding animal " + lamb.NationalID;
                        naniAdds.Add(naniNewAnimal);
                        animalAdds.Add(lamb);

                        // Same skip to the next group as on the update path.
                        i += 3;
                    }

                    // Default deductions are queued only for "C" records. wasCustombuilt follows
                    // awardedQ41 "Y", and wasNibovRaised is true unless fqas is "Y".
                    // CarcassDeduction.DefaultDeductions chooses the list from these two flags.
                    if (recordType == "C")
                    {
                        bool wasCustombuilt = false;
                        bool wasNibovRaised = true;

                        if (awardedQ41 == "Y")
                        {
                            wasCustombuilt = true;
                        }

                        if (fqas == "Y")
                        {
                            wasNibovRaised = false;
                        }

                        CarcassDeduction rectorDeductions = new CarcassDeduction(internalAnimalID);
                        ArrayList defaultRectorList = rectorDeductions.DefaultDeductions(wasCustombuilt, wasNibovRaised);

                        for (int t = 0; t < defaultRectorList.Count; t++)
                        {
                            deductionAdds.Add((CarcassDeduction)defaultRectorList[t]);
                        }


                    }
                }
                catch (Exception excep)
                {
                    new Utilities.ErrorLog(excep, infoLine);
                }

                // Uses a new DataAccess for each group. Additions are written before updates, NI
                // records before animals, and the transaction is committed even when nothing was
                // queued.
                da = new DataAccess();
                da.StartTransaction();
                for (int t = 0; t < naniAdds.Count; t++)
                {
                    ((NorthernIrelandAnimal)naniAdds[t]).AddToDatabaseTransaction(da);
                }

                for (int t = 0; t < animalAdds.Count; t++)
                {
                    ((Animal)animalAdds[t]).AddToDatabaseTransaction(da);
                }
                for (int t = 0; t < deductionAdds.Count; t++)
                {
                    ((CarcassDeduction)deductionAdds[t]).AddToDatabaseTransaction(da);
                }
                for (int t = 0; t < animalUpdates.Count; t++)
                {
                    ((Animal)animalUpdates[t]).UpdateDatabaseTransaction(da);
                }
                for (int t = 0; t < naniUpdates.Count; t++)
                {
                    ((NorthernIrelandAnimal)naniUpdates[t]).UpdateDatabaseTransaction(da);
                }


                da.CommitTransaction();


                // Only "C" groups add label text; other groups leave csvLocalOut empty.
                csvOut += csvLocalOut;

            }
            return csvOut;
        }

        /// <summary>
        /// Adds one animal's deductions to the per-bill summary table and to totalDeductions. Types
        /// below SlaughterFeeNet, and IAPS, carry VAT at CURRENT_VAT; all other types are added at
        /// their net amount. Rows are merged by description text: Quantity counts occurrences,
        /// while NetValue, VAT and GrossValue accumulate. For example, two carcasses that each have
        /// a 10.00 VAT-bearing deduction with the same text give Quantity 2, NetValue 20, VAT 4 and
        /// GrossValue 24, and add 24 to totalDeductions.
        /// </summary>
        private void addToDeductionTable(long pInternalAnimalID)
        {
            // If the table has not been initialised this should be done
            // Otherwise the value is updated if already present or new line
            // added if not
            if (deductionTable == null)
            {
                deductionTable = new DataTable();
                DataColumn KeyColumn = new DataColumn("Description");
                deductionTable.Columns.Add(KeyColumn);
                DataColumn[] PrimaryKeyColumns = new DataColumn[1];
                PrimaryKeyColumns[0] = KeyColumn;
                // Making Description the primary key is what lets Rows.Find merge repeated
                // deductions into one row.
                deductionTable.PrimaryKey = PrimaryKeyColumns;

                deductionTable.Columns.Add("PerCarcass", typeof(double));

                deductionTable.Columns.Add("Quantity", typeof(int));
                deductionTable.Columns.Add("NetValue", typeof(double));
                deductionTable.Columns.Add("VAT", typeof(double));
                deductionTable.Columns.Add("GrossValue", typeof(double));
            }

            CarcassDeduction carcassDeductions = new CarcassDeduction(pInternalAnimalID);
            DataTable data = carcassDeductions.ListDeductions();

            for (int i = 0; i < data.Rows.Count; i++)
            {

                string deductionText = data.Rows[i]["DeductionText"].ToString().Trim();
                int deductionType = (int)data.Rows[i]["DeductionType"];

                if (deductionType < (int)eDeductionType.SlaughterFeeNet || deductionType == (int)eDeductionType.IAPS)
                {
                    // totalDeductions gets the gross figure: the amount times 1.2 for VAT-bearing
                    // types, and the plain amount otherwise.
                    totalDeductions += ((double)data.Rows[i]["Amount"] * (1 + CURRENT_VAT));
                }
                else
                {
                    totalDeductions += (double)data.Rows[i]["Amount"];
                }

                DataRow tmpRow = deductionTable.Rows.Find(deductionText);

                if (tmpRow == null)
                {
                    tmpRow = deductionTable.NewRow();
                    tmpRow["Description"] = deductionText;
                    tmpRow["Quantity"] = 1;
                    tmpRow["NetValue"] = (double)data.Rows[i]["Amount"];

                    if (deductionType < (int)eDeductionType.SlaughterFeeNet || deductionType == (int)eDeductionType.IAPS)
                    {
                        // A new row without VAT leaves its VAT cell as DBNull, and
                        // CreateDeductionTable skips such blank cells when adding up.
                        tmpRow["VAT"] = (double)data.Rows[i]["Amount"] * CURRENT_VAT;
                        tmpRow["GrossValue"] = (double)tmpRow["NetValue"] + (double)tmpRow["VAT"];
                    }
                    else
                    {
                        tmpRow["GrossValue"] = (double)tmpRow["NetValue"];
                    }

                    // PerCarcass records the amount from the first occurrence only; later matches
                    // do not change it.
                    tmpRow["PerCarcass"] = (double)data.Rows[i]["Amount"];

                    deductionTable.Rows.Add(tmpRow);
                }
                else
                {
                    tmpRow["Quantity"] = (int)tmpRow["Quantity"] + 1;
                    tmpRow["NetValue"] = (double)tmpRow["NetValue"] + (double)data.Rows[i]["Amount"];
                    if (deductionType < (int)eDeductionType.SlaughterFeeNet || deductionType == (int)eDeductionType.IAPS)
                    {
                        tmpRow["VAT"] = (double)tmpRow["VAT"] + ((double)data.Rows[i]["Amount"] * CURRENT_VAT);
                        tmpRow["GrossValue"] = (double)tmpRow["NetValue"] + (double)tmpRow["VAT"];
                    }
                    else
                    {
                        tmpRow["GrossValue"] = (double)tmpRow["NetValue"];
                    }
                }
            }
        }


        /// <summary>
        /// Creates a payment breakdown table using the summary deduction table
        /// </summary>
        /// <returns>the pdf table</returns>
        private Table CreateDeductionTable()
        {
            // Renders deductionTable, which must already exist, as a PDF table with one column per
            // data column plus totals for VAT and gross value. The cell layout assumes six
            // columns: the title spans 6, and the total label spans 4 before the VAT and gross
            // cells.
            double totalVAT = 0;
            double totalCarcass = 0;
            Cell cellu;
            int fontSize = 8;

            Table newDeducTable = new Table(deductionTable.Columns.Count);
            newDeducTable.Padding = 1;
            newDeducTable.Spacing = 1;
            cellu = new iTextSharp.text.Cell(new Phrase("Deduction Breakdown", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            cellu.Colspan = 6;
            newDeducTable.AddCell(cellu);

            for (int j = 0; j < deductionTable.Columns.Count; j++)
            {
                cellu = new Cell(new Phrase(deductionTable.Columns[j].ColumnName, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                newDeducTable.AddCell(cellu);
            }

            for (int i = 0; i < deductionTable.Rows.Count; i++)
            {
                for (int j = 0; j < deductionTable.Columns.Count; j++)
                {
                    cellu = new Cell(new Phrase(deductionTable.Rows[i][j].ToString().Trim(), FontFactory.GetFont(FontFactory.HELVETICA, fontSize)));
                    newDeducTable.AddCell(cellu);
                }

                // Blank cells are skipped because DBNull prints as "", so the casts only see
                // stored doubles. The totals are printed with default double formatting and are
                // not rounded to two places.
                if (deductionTable.Rows[i]["VAT"].ToString().Trim() != "")
                {
                    totalVAT += (double)deductionTable.Rows[i]["VAT"];
                }
                if (deductionTable.Rows[i]["GrossValue"].ToString().Trim() != "")
                {
                    totalCarcass += (double)deductionTable.Rows[i]["GrossValue"];
                }
            }
            cellu = new Cell(new Phrase("Total Deductions", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            cellu.Colspan = 4;
            newDeducTable.AddCell(cellu);

            cellu = new Cell(new Phrase(totalVAT.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            newDeducTable.AddCell(cellu);

            cellu = new Cell(new Phrase(totalCarcass.ToString(), FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            newDeducTable.AddCell(cellu);

            return newDeducTable;
        }

        /// <summary>
        /// Creates a pdf sales document for a cattle batch
        /// </summary>
        /// <param name="pKillDate">the slaughter date</param>
        /// <param name="pBatchNo">the batch no (note this refers to the sellers batch number)</param>
        /// <returns>the file location the pdf</returns>
        public string PrintCattleBill(DateTime pKillDate, string pBatchNo)
        {
            string filePath = "";
            // Clears the per-bill deduction state shared with addToDeductionTable and
            // CreateDeductionTable.
            deductionTable = null;
            totalDeductions = 0;
            // Takes the cattle killed on pKillDate and keeps only the requested seller batch. When
            // none match, "" is returned and no file is created.
            DataView dv = new DataView(GetListOfCattle(pKillDate, pKillDate));
            ListManager breeds = new ListManager("AnimalBreeds");
            dv.RowFilter = string.Format("Batch = '{0}'", pBatchNo);
            if (dv.Count == 0)
            {
                return filePath;
            }

            // Creates C:\Pdf\<enterpriseID> if needed, and the bill is written there as
            // "<batch>-Cattlebill.pdf".
            DirectoryInfo em = new DirectoryInfo("C:\\Pdf");
            em.CreateSubdirectory(enterpriseID.ToString());

            string pdfFolder = Path.GetFullPath(Path.Combine("C:\\Pdf", enterpriseID.ToString())) + Path.DirectorySeparatorChar;
            filePath = "C:\\Pdf/" + enterpriseID + "/" + pBatchNo + "-Cattlebill.pdf";
            // The full path must resolve inside the enterprise folder. A batch number with path
            // parts, such as "..\other", resolves elsewhere, and the method returns "" before
            // opening any file.
            if (!Path.GetFullPath(filePath).StartsWith(pdfFolder, StringComparison.OrdinalIgnoreCase))
            {
                return "";
            }

            Document pdfRet = new Document(PageSize.A4, 5, 5, 50, 5);
            PdfWriter.GetInstance(pdfRet, new FileStream(filePath, FileMode.Create));
            pdfRet.Open();

            // The table has ten columns. The title spans 10, the seller and abattoir blocks span 5
            // each, and each animal fills exactly ten cells.
            Table pageTable = new Table(10);
            pageTable.Padding = 2;
            pageTable.Spacing = 1;

            string kill_dateText = pKillDate.ToShortDateString();
            // Seller details are taken from the first row of the batch.
            string seller_ContactInfo = dv[0]["ContactName"].ToString().Trim();
            string seller_AddressInfo = string.Format("{0}\n{1}\n{2}\n{3}", dv[0]["AddressLine1"].ToString().Trim(), dv[0]["AddressLine2"].ToString().Trim(), dv[0]["Town"].ToString().Trim(), dv[0]["Postcode"].ToString().Trim());
            string txtSeller_Info = string.Format("Seller Address:\n{0}\n{1}\nDoc No:{2} Herd:{3}", seller_ContactInfo, seller_AddressInfo, dv[0]["Batch"].ToString().Trim(), dv[0]["MinistryHerdNumber"].ToString().Trim());
            string txtHeader_Info = string.Format("The following animals were killed on {0}:", kill_dateText);


            DataRow myAddress = Enterprise.ViewEnterpriseContactDetails(enterpriseID);
            string abbatoir_Name = myAddress["CompanyName"].ToString().Trim();
            string abbatoir_Address = string.Format("{0}\n{1}\n{2}\n{3}\nVAT REG{4}", myAddress["AddressLine1"].ToString().Trim(), myAddress["AddressLine2"].ToString().Trim(), myAddress["Town"].ToString().Trim(), myAddress["PostCode"].ToString().Trim(), myAddress["VatNumber"].ToString().Trim());
            int fontSize = 8;
            string abbatoirText = string.Format("{0}\n{1}", abbatoir_Name, abbatoir_Address);

            Cell myTitleCell = new Cell(new Phrase("Remittance Detail Report\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.HorizontalAlignment = Element.ALIGN_CENTER;
            myTitleCell.Colspan = 10;
            myTitleCell.Border = 0;
            myTitleCell.BackgroundColor = new BaseColor(192, 192, 192);
            pageTable.AddCell(myTitleCell);
            myTitleCell = new Cell(new Phrase(txtSeller_Info, FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 5;
            pageTable.AddCell(myTitleCell);
            myTitleCell = new Cell(new Phrase(abbatoirText, FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 5;
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase(txtHeader_Info, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            myTitleCell.Colspan = 10;
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Kill No", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("ID", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Breed", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Sex", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Age", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Grade", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Hot Wght", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Net Wght", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("P/KG", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Value", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            double totalPence = 0;
            double totalKillWeight = 0;

            for (int i = 0; i < dv.Count; i++)
            {
                long cattleID = (long)dv[i]["InternalAnimalID"];
                string nationalID = dv[i]["NationalID"].ToString().Trim();
                string kill_no = dv[i]["LotNumber"].ToString().Trim();
                string grade = "";
                double killWeight = 0;
                string pencePerKill = "";
                string weight = "";
                double pencePerKillft = 0;

                string sex = ((eAphisAnimalSex)dv[i]["Sex"]).ToString().Trim();
                string breed = breeds.GetAphisName(dv[i]["Breed"].ToString().Trim());
                // Age in months is days divided by 30.5, to one decimal place; 610 days shows
                // "20.0".
                string ageInMonths = string.Format("{0:f1}", (pKillDate - (DateTime)dv[i]["DateOfBirth"]).Days / 30.5);

                CarcassInfo myInfo = new CarcassInfo(cattleID);
                myInfo.LoadFromDatabase();
                // Animals without a carcass record print blank grade, weight and price columns and
                // add nothing to the totals. With a record, "Hot Wght" is the cold dead weight
                // divided by 0.98, the reverse of the 2% reduction applied in the upload methods,
                // so 294 kg shows 300.0. The value is pence per kilo times cold weight divided by
                // 100, for example 400 × 294 / 100 = 1176.00.
                if (myInfo.Exists)
                {
                    grade = CarcassInfo.FormatGradeString(((eBeefGradeType)myInfo.Grade).ToString() + " " + ((eBeefFatClassType)myInfo.FatClass).ToString());
                    killWeight = myInfo.ColdDeadWeight;
                    weight = string.Format("{0:F1}", myInfo.ColdDeadWeight / 0.98);
                    pencePerKill = string.Format("{0:F1}", myInfo.PencePerKilo);
                    pencePerKillft = myInfo.PencePerKilo * myInfo.ColdDeadWeight / 100;
                    totalPence += pencePerKillft;
                    totalKillWeight += killWeight;
                }

                // Deductions are gathered only for animals with a positive value, so unpriced
                // animals do not reduce the bill.
                if (pencePerKillft > 0)
                {
                    addToDeductionTable(cattleID);
                }
                myTitleCell = new Cell(new Phrase(kill_no, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(nationalID, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(breed, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(sex, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(ageInMonths, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(grade, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(weight, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(string.Format("{0:F1}", killWeight), FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(pencePerKill, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(string.Format("{0:F2}", pencePerKillft), FontFactory.GetFont(FontFactory.HELVETICA, fontSize + 1, Font.BOLD)));
                pageTable.AddCell(myTitleCell);
            }

            myTitleCell = new Cell(new Phrase("Total Value", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 8;

            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase(string.Format("{0:F2}", totalPence), FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 2;

            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Total Less Deductions", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 8;

            pageTable.AddCell(myTitleCell);

            // The net total is the sum of carcass values minus totalDeductions, which includes VAT
            // on the VAT-bearing deductions.
            myTitleCell = new Cell(new Phrase(string.Format("{0:F2}", totalPence - totalDeductions), FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 2;

            pageTable.AddCell(myTitleCell);
            pdfRet.Add(pageTable);
            // The breakdown table is added only when the bill has a positive value. totalPence > 0
            // means at least one animal had a positive value, so addToDeductionTable has run and
            // deductionTable is not null.
            if (totalPence > 0)
            {
                pdfRet.Add(this.CreateDeductionTable());
            }

            pdfRet.Close();
            return filePath;
        }

        /// <summary>
        /// Creates a pdf sales document for a sheep batch
        /// </summary>
        /// <param name="pKillDate">the slaughter date</param>
        /// <param name="pBatchNo">the batch no (knackery slip number)</param>
        /// <returns>the file location the pdf</returns>
        public string PrintSheepBill(DateTime pKillDate, string pBatchNo, long pInternalHerdID)
        {
            string filePath = "";
            // Takes the sheep killed on pKillDate for this enterprise and keeps only one lot. When
            // none match, "" is returned and no file is created.
            DataView dv = new DataView(GetListOfSheep(pKillDate, pKillDate));
            dv.RowFilter = string.Format("LotNo = '{0}'", pBatchNo);
            if (dv.Count == 0)
            {
                return filePath;
            }

            // The file name comes from the first matching row's MovementID, and the seller block
            // is read from that movement.
            long moveID = (long)dv[0]["MovementID"];

            DirectoryInfo em = new DirectoryInfo("C:\\Pdf");
            em.CreateSubdirectory(enterpriseID.ToString());

            filePath = "C:\\Pdf/" + enterpriseID + "/" + moveID + "-Sheepbill.pdf";

            Document pdfRet = new Document(PageSize.A4, 5, 5, 50, 5);
            PdfWriter.GetInstance(pdfRet, new FileStream(filePath, FileMode.Create));
            pdfRet.Open();

            Table pageTable = new Table(8);
            pageTable.Padding = 4;
            pageTable.Spacing = 1;

            SheepMovement moveDetails = new SheepMovement();
            DataRow myMove = moveDetails.ShowSingleMoveDetails(moveID, enterpriseID);

            string kill_dateText = ((DateTime)myMove["MoveDate"]).ToShortDateString().Trim();
            string seller_ContactInfo = myMove["ContactName"].ToString().Trim();
            string seller_AddressInfo = myMove["AddressText"].ToString().Trim();
            string txtSeller_Info = string.Format("Seller Address:\n{0}\n{1}\nDoc No:{2} Flock:{3}", seller_ContactInfo, seller_AddressInfo, myMove["MoveDocumentNumber"].ToString().Trim(), myMove["MinistryHerdNumber"].ToString().Trim());

            // Any "<br>" or "</br>" in the movement's text is turned into a newline for the PDF.
            txtSeller_Info = txtSeller_Info.Replace("</br>", "\n");
            txtSeller_Info = txtSeller_Info.Replace("<br>", "\n");

            string txtHeader_Info = string.Format("The following sheep were killed on {0}:", kill_dateText);

            // The flock number printed in the abattoir block comes from pInternalHerdID, not from
            // the movement.
            Herd finder = new Herd(pInternalHerdID);
            string herdNumber = finder.ViewHerd()["MinistryHerdNumber"].ToString();

            DataRow myAddress = Enterprise.ViewEnterpriseContactDetails(enterpriseID);
            string abbatoir_Name = myAddress["CompanyName"].ToString().Trim();
            string abbatoir_Address = string.Format("{0}\n{1}\n{2}\n{3}\nVAT REG{4}\nFlock No:{5}", myAddress["AddressLine1"].ToString().Trim(), myAddress["AddressLine2"].ToString().Trim(), myAddress["Town"].ToString().Trim(), myAddress["PostCode"].ToString().Trim(), myAddress["VatNumber"].ToString().Trim(), herdNumber);
            int fontSize = 8;
            string abbatoirText = string.Format("{0}\n{1}", abbatoir_Name, abbatoir_Address);

            Cell myTitleCell = new Cell(new Phrase("Remittance Detail Report\n\n", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.HorizontalAlignment = Element.ALIGN_CENTER;
            myTitleCell.Colspan = 8;
            myTitleCell.Border = 0;
            myTitleCell.BackgroundColor = new BaseColor(192, 192, 192);
            pageTable.AddCell(myTitleCell);
            myTitleCell = new Cell(new Phrase(txtSeller_Info, FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 4;
            pageTable.AddCell(myTitleCell);
            myTitleCell = new Cell(new Phrase(abbatoirText, FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 4;
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase(txtHeader_Info, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            myTitleCell.Colspan = 8;
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Kill No", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("ID", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Grade", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Hot Wght", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Net Wght", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("P/KG", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Deductions", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Value", FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
            pageTable.AddCell(myTitleCell);

            double totalCarcass = 0;
            double totalKillWeight = 0;
            // This local total hides the totalDeductions field, so this bill neither reads nor
            // changes the cattle-bill deduction state. Sheep deductions are summed without VAT.
            double totalDeductions = 0;

            // Use same buffer as general manager for this
            CarcassPricing maxBuffer = new CarcassPricing(enterpriseID, 1);
            // A maxWeight of 0 or less means there is no cap.
            double maxWeight = maxBuffer.GetMaxWeight(pKillDate);

            for (int i = 0; i < dv.Count; i++)
            {
                long lambID = (long)dv[i]["InternalAnimalID"];
                string tagNumber = Animal.ConvertEidNoVis((long)dv[i]["ElectronicID"]);
                string kill_no = dv[i]["KillNo"].ToString().Trim();
                string grade = "";
                double killWeight = 0;
                double fullKillWeight = 0;
                string pencePerKill = "";
                string weight = "";
                double pencePerKillft = 0;
                double currentDeductions = 0;
                string deductionText = "";

                CarcassInfo myInfo = new CarcassInfo(lambID);
                myInfo.LoadFromDatabase();
                if (myInfo.Exists)
                {
                    grade = CarcassInfo.FormatGradeString(((eBeefGradeType)myInfo.Grade).ToString() + " " + ((eBeefFatClassType)myInfo.FatClass).ToString());
                    killWeight = myInfo.ColdDeadWeight;
                    fullKillWeight = myInfo.ColdDeadWeight;

                    // Payment uses the capped weight, while the table shows the real one. For
                    // example, with a cap of 21 kg, a cold weight of 23 kg and 500 p/kg, the
                    // animal is paid 500 × 21 / 100 = 105.00 but prints 23.00 as the net weight.
                    // "Hot Wght" here is the cold weight times 1.02, so 20 kg shows 20.4.
                    if (maxWeight > 0 && fullKillWeight > maxWeight)
                    {
                        fullKillWeight = maxWeight;
                    }
                    weight = string.Format("{0:F1}", myInfo.ColdDeadWeight * 1.02);
                    pencePerKill = string.Format("{0:F2}", myInfo.PencePerKilo);
                    pencePerKillft = myInfo.PencePerKilo * fullKillWeight / 100;
                    totalCarcass += pencePerKillft;
                    totalKillWeight += killWeight;
                }

                CarcassDeduction carcassDeductions = new CarcassDeduction(lambID);
                DataTable data = carcassDeductions.ListDeductions();

                for (int t = 0; t < data.Rows.Count; t++)
                {
                    // Each deduction is listed as "text-amount" on its own line in the Deductions
                    // cell and is added to the animal's and the bill's totals.
                    deductionText += string.Format("{0}-{1}\n", data.Rows[t]["DeductionText"], data.Rows[t]["Amount"]);
                    currentDeductions += (double)data.Rows[t]["Amount"];
                }

                totalDeductions += currentDeductions;

                myTitleCell = new Cell(new Phrase(kill_no, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(tagNumber, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(grade, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(weight, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(string.Format("{0:F2}", killWeight), FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(pencePerKill, FontFactory.GetFont(FontFactory.HELVETICA, fontSize, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(deductionText, FontFactory.GetFont(FontFactory.HELVETICA, fontSize - 1, Font.BOLD)));
                pageTable.AddCell(myTitleCell);

                myTitleCell = new Cell(new Phrase(string.Format("{0:F2}", pencePerKillft), FontFactory.GetFont(FontFactory.HELVETICA, fontSize + 1, Font.BOLD)));
                pageTable.AddCell(myTitleCell);
            }

            // Each footer row uses a 7-column label plus one value cell to fill the 8-column
            // table. The third row, also labelled "Total Value", shows the carcass value minus
            // deductions.
            myTitleCell = new Cell(new Phrase("Total Value", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 7;

            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase(string.Format("{0:F2}", totalCarcass), FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));

            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Total Deductions", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 7;

            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase(string.Format("{0:F2}", totalDeductions), FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));

            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase("Total Value", FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));
            myTitleCell.Colspan = 7;

            pageTable.AddCell(myTitleCell);

            myTitleCell = new Cell(new Phrase(string.Format("{0:F2}", totalCarcass - totalDeductions), FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD)));

            pageTable.AddCell(myTitleCell);

            pdfRet.Add(pageTable);

            pdfRet.Close();
            return filePath;

        }

        /// <summary>
        /// List all the movements with a human summary
        /// </summary>
        /// <param name="pStartDate">start kill date</param>
        /// <param name="pEndDate">inclusive of the end date</param>
        /// <returns></returns>
        public DataTable GetListOfMovements(DateTime pStartDate, DateTime pEndDate)
        {
            // Combines sheep and cattle into one list: one row per sheep movement, then one row
            // per cattle batch.
            DataTable table = new DataTable();
            table.Columns.Add("LotNumber", typeof(string));
            table.Columns.Add("VendorDetails", typeof(string));
            table.Columns.Add("KillDate", typeof(string));
            table.Columns.Add("MinistryHerdNo", typeof(string));
            table.Columns.Add("AnimalText", typeof(string));
            table.Columns.Add("NumInBatch", typeof(string));
            table.Columns.Add("Type", typeof(string));
            table.Columns.Add("Status", typeof(string));

            SheepMovement sheepGetter = new SheepMovement();
            // ListAllMoves supplies the sheep rows already summarised, including the tag summary
            // and the batch size.
            DataTable moveList = sheepGetter.ListAllMoves(pStartDate, pEndDate, this.enterpriseID);

            for (int i = 0; i < moveList.Rows.Count; i++)
            {
                DataRow row = table.NewRow();
                row["LotNumber"] = moveList.Rows[i]["LotNo"].ToString();
                row["KillDate"] = ((DateTime)moveList.Rows[i]["MoveDate"]).ToShortDateString();
                row["VendorDetails"] = moveList.Rows[i]["ContactName"].ToString();
                row["MinistryHerdNo"] = moveList.Rows[i]["MinistryHerdNumber"].ToString();
                row["AnimalText"] = moveList.Rows[i]["AnimalTagsSummary"].ToString();
                row["NumInBatch"] = moveList.Rows[i]["NumInBatch"];
                row["Type"] = "Sheep";
                table.Rows.Add(row);
            }

            // Cattle are taken by JoinDate, with both ends of the range included, and superceded
            // animals are ignored.
            string extraQuery = string.Format(" AND Animal.JoinDate >= '{0}' and Animal.JoinDate <= '{1}' AND Animal.Superceded = '0'", pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));


            DataAccess da = new DataAccess();
            da.LoadTripleJoin2DatabaseTable("EnterpriseID", "InternalHerdID", "EnterpriseID", "ConsultantMapper.ConsultantEnterpriseID", enterpriseID, "ConsultantMapper", "Herd", "Animal", "ContactDetails", extraQuery);

            DataView dv = new DataView(da.ds.Tables[0]);
            // Sorting by Batch puts each batch's animals next to each other. One pass can then
            // collect them and close the group when the next row's batch differs or the view ends.
            dv.Sort = "Batch";

            string tempID = "";
            int tempNum = 0;

            for (int i = 0; i < dv.Count; i++)
            {
                // tempID gathers the IDs with a leading space, for example " UK1 UK2" for two
                // animals. The kill date, vendor and herd are taken from the batch's last row.
                tempID += " " + dv[i]["NationalID"].ToString().Trim();
                tempNum++;
                if ((i + 1) == dv.Count || dv[i + 1]["Batch"].ToString().Trim() != dv[i]["Batch"].ToString().Trim())
                {
                    DataRow row = table.NewRow();
                    row["LotNumber"] = dv[i]["Batch"].ToString().Trim();
                    row["KillDate"] = ((DateTime)dv[i]["JoinDate"]).ToShortDateString();
                    row["VendorDetails"] = dv[i]["ContactName"].ToString();
                    row["MinistryHerdNo"] = dv[i]["MinistryHerdNumber"].ToString();
                    row["AnimalText"] = tempID;
                    row["NumInBatch"] = tempNum;
                    row["Type"] = "Cattle";
                    table.Rows.Add(row);
                    tempID = "";
                    tempNum = 0;
                }
            }
            return table;
        }

        /// <summary>
        /// Aggregates sheep movements between a date range and prepares
        /// the columns for lambs with formatted data
        /// </summary>
        /// <param name="pStartDate">start kill date</param>
        /// <param name="pEndDate">inclusive of the end date</param>
        /// <returns>the data table for formatting</returns>
        public DataTable GetListOfSheep(DateTime pStartDate, DateTime pEndDate)
        {
            // Both dates are included in the range and are written with SystemConstants.CULTURE.
            string extraQuery = string.Format("AND SheepMovement.MoveDate >= '{0}' AND SheepMovement.MoveDate <= '{1}'", pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));

            DataAccess da = new DataAccess();
            // Joins movements to the herd, contact details and AnimalMovementNumber entries for
            // this enterprise, giving one row per movement entry.
            da.LoadTripleJoin2DatabaseTable("InternalHerdID", "EnterpriseID", "MovementID", "SheepMovement.EnterpriseID", enterpriseID, "SheepMovement", "Herd", "ContactDetails", "AnimalMovementNumber", extraQuery);

            DataTable ret = da.ds.Tables[0];

            // Formatting happens before the ID check, so a reload repeats it on the fresh table.
            formatSheepForDisplay(ref ret);
            // Assign InternalAnimalID's if missing lamb data
            bool ranOne = false;
            // Rows whose InternalAnimalID is 0 get one assigned through AnimalMovementNumber, and
            // it is saved. The method then calls itself to reload, so the returned table carries
            // the stored IDs. Callers such as SummaryKillReport cast this column to long, so it
            // must not be DBNull.
            for (int i = 0; i < ret.Rows.Count; i++)
            {
                if ((long)ret.Rows[i]["InternalAnimalID"] == 0)
                {
                    ranOne = true;
                    AnimalMovementNumber trans = new AnimalMovementNumber((long)ret.Rows[i]["ElectronicID"], (long)ret.Rows[i]["MovementID"]);
                    trans.LoadFromDatabase();
                    trans.AssignInternalAnimalID();
                    trans.UpdateDatabase();
                }
            }

            if (ranOne)
            {
                return GetListOfSheep(pStartDate, pEndDate);
            }
            return ret;
        }

        /// <summary>
        /// Aggregates cattle movements between a date range and prepares
        /// the columns for cattle with formatted data
        /// </summary>
        /// <param name="pStartDate">start kill date</param>
        /// <param name="pEndDate">inclusive of the end date</param>
        /// <returns>the data table for formatting</returns>
        public DataTable GetListOfCattle(DateTime pStartDate, DateTime pEndDate)
        {
            string extraQuery = string.Format(" AND Animal.JoinDate >= '{0}' and Animal.JoinDate <= '{1}' AND Animal.Superceded = '0'", pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));

            // Unlike the other queries in this class, DataAccess is created here with "60". The
            // join reaches cattle through this consultant's mapped herds and their contact
            // details.
            DataAccess da = new DataAccess("60");
            da.LoadTripleJoin2DatabaseTable("EnterpriseID", "InternalHerdID", "EnterpriseID", "ConsultantMapper.ConsultantEnterpriseID", enterpriseID, "ConsultantMapper", "Herd", "Animal", "ContactDetails", extraQuery);

            DataTable ret = da.ds.Tables[0];

            // Adds the display columns, with JoinDate serving as the kill date.
            formatCattleForDisplay(ref ret);

            return ret;
        }

    }
}
