/*
 * Holds the carcass and slaughter figures for one animal, keyed by its internal animal ID, and
 * moves them between input forms, the CarcassInfo table and report summaries. The two SetValues
 * overloads fill the fields from form values, and LoadFromDatabase reads a stored row back into
 * the same fields. The public add and update methods all funnel into writeToDatabase, which writes
 * every field as an insert or as an update keyed on the animal ID. Two static helpers work on many
 * animals at once: one turns a herd's carcasses within a movement-date range into grade and
 * fat-class percentages plus averages, and the other pivots a DataView into a grade-by-fat-class
 * grid.
 */
using System;
using System.Collections;
using System.Data;

using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
    public class CarcassInfo
    {
        /// <summary>
        /// Set only by the constructor and never changed afterwards; it is the lookup key for
        /// LoadFromDatabase and the WHERE value for updates.
        /// </summary>
        long internalAnimalID;
        /// <summary>
        /// Grade and fat class hold the integer values of eBeefGradeType and eBeefFatClassType,
        /// converted from names in the string SetValues overload.
        /// </summary>
        int grade = 0;
        int fatClass = 0;
        /// <summary>
        /// In the numeric SetValues overload this is derived as price divided by weight, not
        /// supplied directly.
        /// </summary>
        double pencePerKilo = 0;
        double coldDeadWeight = 0;
        double killOutPercent = 0;
        /// <summary>
        /// Stored and written as an int rather than a bool; the constructor starts it at 1.
        /// </summary>
        int ignoreGutContent;

        /// <summary>
        /// Set to true only by LoadFromDatabase when a matching row is found, and never set back to
        /// false by this class.
        /// </summary>
        public bool Exists = false;
        int age = 0;
        int conformation = 0;
        int damage = 0;
        int numericGrade = 0;
        int ribEyeScore = 0;
        int muscleColour = 0;
        double fatness = 0;
        int realSlaughterWeight = 0;
        int killSequence = 0;
        string notes = "";

        public long InternalAnimalID
        {
            get { return internalAnimalID; }
        }

        public int NumericGrade
        {
            get { return numericGrade; }
            set { numericGrade = value; }
        }

        public int RibEyeScore
        {
            get { return ribEyeScore; }
            set { ribEyeScore = value; }
        }

        public int RealSlaughterWeight
        {
            get { return realSlaughterWeight; }
            set { realSlaughterWeight = value; }
        }

        public int KillSequence
        {
            get { return killSequence; }
            set { killSequence = value; }
        }

        public int MuscleColour
        {
            get { return muscleColour; }
            set { muscleColour = value; }
        }

        public string Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public int Age
        {
            get { return age; }
            set { age = value; }
        }

        public double Fatness
        {
            get { return fatness; }
            set { fatness = value; }
        }

        public int Conformation
        {
            get { return conformation; }
            set { conformation = value; }
        }


        public int Damage
        {
            get { return damage; }
            set { damage = value; }
        }


        public int Grade
        {
            get { return grade; }
            set { grade = value; }
        }


        public int IgnoreGutContent
        {
            get { return ignoreGutContent; }
            set { ignoreGutContent = value; }
        }


        public int FatClass
        {
            get { return fatClass; }
            set { fatClass = value; }
        }


        public double PencePerKilo
        {
            get { return pencePerKilo; }
            set { pencePerKilo = value; }
        }
        

        public double ColdDeadWeight
        {
            get { return coldDeadWeight; }
            set { coldDeadWeight = value; }
        }
        

        public double KillOutPercent
        {
            get { return killOutPercent; }
            set { killOutPercent = value; }            
        }

        /// <summary>
        /// Set up link to animal
        /// </summary>
        /// <param name="pInternalAnimalID"></param>
        public CarcassInfo(long pInternalAnimalID)
        {
            internalAnimalID = pInternalAnimalID;
            ignoreGutContent = 1; //default - better to have removed gut content included in reporting
        }

        //Use to format grades from numerics to meet enums
        public static string FormatGradeString(string pInput)
        {
            // Turns enum member names into display text by plain substring replacement, applied in
            // order, e.g. "OPlus" becomes "O+" and "FourL" becomes "4L". The output is not a valid
            // name for Enum.Parse, so do not feed it back into SetValues.
            return pInput.Replace("Plus","+").Replace("Minus","-").Replace("One","1").Replace("Two","2").Replace("Three","3").Replace("Four","4").Replace("Five","5");
        }


        /// <summary>
        /// /Called from form population in corrections - new entry has yet to be added to db so don't use default local constructor
        /// </summary>
        /// <param name="pNumericGrade"></param>
        /// <param name="pRibEyeScore"></param>
        /// <param name="pMuscleColour"></param>
        /// <param name="pLiveWeight"></param>
        /// <param name="pKillOutPercent"></param>
        /// <param name="pNotes"></param>
        /// <param name="pPrice"></param>
        public void SetValues(int pNumericGrade, int pRibEyeScore, int pMuscleColour,
            double pLiveWeight, double pKillOutPercent, string pNotes, string pPrice)
        {
            // The weight argument is stored as coldDeadWeight. Grade, fat class, age and the other
            // fields are left untouched.
            numericGrade = pNumericGrade;
            ribEyeScore = pRibEyeScore;
            muscleColour = pMuscleColour;
            coldDeadWeight = pLiveWeight;
            // Price per kilo is only recomputed when there is a positive weight and a non-empty
            // price, e.g. price "300" over weight 250 gives 1.2; otherwise the previous value
            // stays. A non-numeric price makes double.Parse throw out of this method.
            if (pLiveWeight > 0 && pPrice != "")
            {
                pencePerKilo = double.Parse(pPrice) / pLiveWeight;
            }
            killOutPercent = pKillOutPercent;
            notes = pNotes;
        }


        /// <summary>
        /// Common called from both corrections window and killings
        /// </summary>
        /// <param name="pGrade"></param>
        /// <param name="pFatClass"></param>
        /// <param name="pPencePerKilo"></param>
        /// <param name="pColdDeadWeight"></param>
        /// <param name="pKillOutPercent"></param>
        public void SetValues(string pGrade, string pFatClass, string pPencePerKilo, string pColdDeadWeight,
            string pKillOutPercent)       
        {
            // An empty string leaves the current value unchanged. Parse failures for these numeric
            // fields are not caught here, unlike the grade and fat-class conversions below.
            if (pPencePerKilo != "")
            {
                pencePerKilo = double.Parse(pPencePerKilo);
            }
            if (pColdDeadWeight != "")
            {
                coldDeadWeight = double.Parse(pColdDeadWeight);
            }

            // "N/A" leaves the grade as it was. Enum.Parse is case-sensitive and accepts a member
            // name or a numeric string; a failed conversion is logged through ErrorLog, the grade
            // keeps its earlier value and the remaining fields are still processed.
            try
            {
                if (pGrade != "N/A")
                {
                    grade = (int)(Enum.Parse(typeof(eBeefGradeType), pGrade));
                }
            }
            catch (Exception er)
            {
                string s = string.Format("Error when converting Beef Grade Type {0} to enum  ", pGrade);
                new ErrorLog(er, s);
            }

            try
            {
                // Same handling as the grade: "N/A" skips the field, and a failed parse is logged
                // without stopping the method.
                if (pFatClass != "N/A") 
                {
                    fatClass = (int)(Enum.Parse(typeof(eBeefFatClassType), pFatClass));
                }
            }
            catch (Exception er)
            {
                string s = string.Format("Error when converting Beef Fat Class Type {0} to enum  ", pFatClass);
                new ErrorLog(er, s);
            }


            if (pKillOutPercent != "")
            {
                killOutPercent = double.Parse(pKillOutPercent);
            }

        }

        //ADD TO DB
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // The transaction variants write through the caller's DataAccess with the transaction
            // flag set. The variants below create their own DataAccess and pass false.
            writeToDatabase(true, pDa, true);
        }
        
        //UPDATE TO DB
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);            
        }

        /// <summary>
        /// Activated from CarcassInformation class (correctin and animal screens)
        /// </summary>
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
           
            writeToDatabase(false, da, false);
        }


        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
           
            writeToDatabase(true, da, false);
        }


        /// <summary>
        /// Every field is written on both insert and update, including fields that were never set
        /// and so still hold 0 or "". A new column therefore needs a matching AddNameValue call
        /// here. The final pair goes through LastNameValue instead of AddNameValue.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder sb = null;

            if (pNewEntry == true)
            {
                sb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                sb = new SqlStringBuilder(eSqlStringType.Update);
            }
            sb.AddNameValue("InternalAnimalID", internalAnimalID);
            sb.AddNameValue("Grade", grade);
            sb.AddNameValue("FatClass", fatClass);
            sb.AddNameValue("IgnoreGutContent", ignoreGutContent);
            sb.AddNameValue("ColdDeadWeight", coldDeadWeight);
            sb.AddNameValue("KillOutPercent", killOutPercent);
            sb.AddNameValue("Age", age);
            sb.AddNameValue("Fatness", fatness);
            sb.AddNameValue("Conformation", conformation);
            sb.AddNameValue("KillSequence", killSequence);
            sb.AddNameValue("RealSlaughterWeight", realSlaughterWeight);
            sb.AddNameValue("Damage", damage);
            sb.AddNameValue("NumericGrade", numericGrade);
            sb.AddNameValue("RibEyeScore", ribEyeScore);
            sb.AddNameValue("MuscleColour", muscleColour);
            sb.AddNameValue("Notes", notes);
            sb.LastNameValue("PencePerKilo", pencePerKilo);


            // Inserts use the builder's column and value lists. Updates use its SET text and match
            // on InternalAnimalID, so the update also rewrites that column with its own value.
            if (pNewEntry == true)
            {
                string s = string.Format("INSERT INTO [CarcassInfo] ({0}) VALUES ({1})", sb.Columns, sb.Values);
                pDa.InsertRow(s, pTransaction);
            }
            else
            {
                string s = string.Format("UPDATE [CarcassInfo] SET {0} WHERE InternalAnimalID = '{1}'",
                   sb.SetString, internalAnimalID);
                pDa.UpdateTable(s, pTransaction, true);
            }



        }





        public void LoadFromDatabase()
        {
            // A zero ID is only logged; execution continues and the load below still runs with ID
            // 0.
            if (internalAnimalID == 0)
            {
                Exception er = new Exception();
                string s = string.Format("internal animal ID value not set");
                new ErrorLog(er, s);
               
            }

            DataAccess da = new DataAccess();
            // Loads the CarcassInfo rows whose InternalAnimalID equals this object's ID into
            // da.ds.
            da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, "CarcassInfo");
            
            
            // With no matching row, Exists stays false and every field keeps its current value.
            if (da.ds.Tables[0].Rows.Count > 0)
            {
                Exists = true;
                da.CheckSingleRow(string.Format("Viewing Carcass info with ID {0}", internalAnimalID));
                // CheckSingleRow gets a message naming this ID, and then this object is handed to
                // PopulateVariables to be filled from the loaded row.
                da.PopulateVariables(this);
            }
        }

        /// <summary>
        /// Called from View profile - note this is the code used in the analysis dataset - don't start a new definition
        /// </summary>
        /// <param name="pInternalHerdID"></param>
        /// <param name="pStartDate"></param>
        /// <param name="pEndDate"></param>
        /// <param name="pGrade"></param>
        /// <param name="pFatClass"></param>
        /// <param name="pPencePerKilo"></param>
        /// <returns></returns>
        public static bool CalulcateHerdCarcassAverages(long pInternalHerdID, DateTime pStartDate, DateTime pEndDate, out string[] pGrade, out string[] pFatClass,
            out string pPencePerKilo)
        {
            // Convenience overload for callers that do not need the movement-age and weight
            // averages; those two outputs are discarded.
            string s1;
            string s2;
            return CalulcateHerdCarcassAverages(pInternalHerdID, pStartDate, pEndDate, out pGrade, out pFatClass, out pPencePerKilo, out s1, out s2);
        }

        
        
        /// <summary>
        /// Returns false when no animals match, leaving the grade and fat-class arrays full of "0",
        /// pence per kilo as "x" and age and weight as "". Otherwise each row adds to running
        /// weight, age, price, grade and fat-class totals, and the end of the method turns these
        /// into percentages and averages. The result is true even if no row had a usable grade, fat
        /// class or price.
        /// </summary>
        public static bool CalulcateHerdCarcassAverages(long pInternalHerdID, DateTime pStartDate, DateTime pEndDate, out string[] pGrade, out string[] pFatClass,
            out string pPencePerKilo, out string pMovementAge, out string pWeight)  
        {
 
           pMovementAge = "";
           pWeight = "";

            DataAccess db = new DataAccess();

            double price = 0;
            double priceCount = 0; //needs to be a double to get a correct number

            // count is the number of rows with a readable FatClass and zero is the number with a
            // readable Grade; these are the denominators for the fat-class and grade percentages.
            double count = 0;

            double ugrade = 0;
            double rgrade = 0;
            double zero = 0;

            // Each counter is matched to one grade in the switch below and to one pGrade slot at
            // the end: EUR to slot 0, OPlus 1, O 2, OMinus 3, P 4, E 5, U 6, R 7, PPlus 8, PMinus
            // 9, UMinus 10, UPlus 11, EMinus 12, EPlus 13, RPlus 14 and RMinus 15.
            double grade4o = 0;   double grade3o = 0;   double grade2p = 0;   double grade3e = 0;   double grade5u1 = 0;   double grade4r = 0;
            double grade8 = 0;   double grade9 = 0;   double grade10 = 0;   double grade11 = 0;   double grade12 = 0;   double grade13 = 0;
            double grade15 = 0;   double grade16 = 0;


            // Fat-class slots: One goes to slot 0, Two 1, Three 2, FourL 3, FourH (class45) 4,
            // Five 5, FiveL (class55) 6, FiveH (class6) 7, ThreeL 13 and ThreeH 14. Slots 8 to 12
            // are never written and stay "0".
            double class1 = 0;
            double class2 = 0;
            double class3 = 0;
            double class4 = 0;
            double class45 = 0;
            double class5 = 0;
            double class55 = 0;
            double class6 = 0;
            double class3L = 0;
            double class3H = 0;

            double aveAge = 0;
            
            double totalWeight = 0;


            // Both output arrays are sized to their enum's member count and pre-filled with "0".
            // That way an empty bucket, or a zero denominator, still yields a readable value.
            Array grades = Enum.GetValues(typeof(eBeefGradeType));
            pGrade = new string[grades.Length];
            for (int i = 0; i < grades.Length; i++)
            {
                pGrade[i] = "0";
            }
            grades = Enum.GetValues(typeof(eBeefFatClassType));
            pFatClass = new string[grades.Length];
            for (int i = 0; i < grades.Length; i++)
            {
                pFatClass[i] = "0";
            }

            // "x" is what the caller gets when no row has a positive PencePerKilo.
            pPencePerKilo = "x";
            // Adds four filters: Superceded 0, State 3, and a DateOfMovement range that includes
            // both ends. The dates are formatted with SystemConstants.CULTURE.
            string condition = string.Format("AND A.Superceded = '{0}' AND A.State = '{1}'  AND A.DateOfMovement >= '{2}' AND A.DateOfMovement <= '{3}'", 
                0, 3, pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));
            // The call names InternalAnimalID as the join column, A.InternalHerdID as the filter
            // column, and DateOfBirth, DateOfMovement and Sex as extra columns, all of which the
            // loop reads.
            db.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", pInternalHerdID, "Animal", "CarcassInfo", condition, "DateOfBirth", "DateOfMovement", "Sex");
            DataTable da = db.ds.Tables[0];
            if (da.Rows.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < da.Rows.Count; i++)
            {
                // Weight and age in days, from birth to movement, are summed over every row. At
                // the end they are divided by the full row count, not by any of the per-field
                // counters.
                totalWeight += (double)da.Rows[i]["ColdDeadWeight"];
                aveAge += ((DateTime)da.Rows[i]["DateOfMovement"] - (DateTime)da.Rows[i]["DateOfBirth"]).Days;


                double killoutPercentage = 0;

                // A missing KillOutPercent fails the cast and is swallowed, leaving 0, which sends
                // the row to the fallback factor below.
                try
                {
                    killoutPercentage = (double)(da.Rows[i]["KillOutPercent"]);
                }
                catch
                {
 
                }

                double killoutCorrection = 0;
                // With a known kill-out percentage the factor is 100 divided by it, e.g. 55 gives
                // about 1.818. Without one it falls back to 1.82, or 1.85 for females.
                if (killoutPercentage > 0)
                {
                    killoutCorrection = 100 / killoutPercentage;
                }
                else
                {
                    eAnimalSex sex = (eAnimalSex)da.Rows[i]["Sex"];
                    killoutCorrection = 1.82;
                    if (sex == eAnimalSex.Female)
                    {
                        killoutCorrection = 1.85;
                    }
                }

                try
                {
                    if ((double)da.Rows[i]["PencePerKilo"] > 0)
                    {
                        // Only rows with a positive PencePerKilo count. Each adds (10000 /
                        // PencePerKilo) times the factor, e.g. 400 with a factor of 1.818 adds 25
                        // × 1.818 ≈ 45.45. A null value throws on the cast and the row is skipped
                        // for price only.
                        price += 10000 / (double)da.Rows[i]["PencePerKilo"] * killoutCorrection;
                        priceCount++;
                    }
                }
                catch
                {
                    //null database field
                }

                try
                {
                    // Unboxing into the enum throws for DBNull, so such rows are left out of the
                    // grade denominator. Any grade not listed in the switch is still counted in
                    // zero but goes into no bucket.
                    eBeefGradeType gt = (eBeefGradeType)(da.Rows[i]["Grade"]);
                    zero++;
                    switch (gt)
                    {
                        case eBeefGradeType.O:
                            grade4o++;
                            break;
                        case eBeefGradeType.EUR:
                            ugrade++;
                            break;
                        case eBeefGradeType.OPlus:
                            rgrade++;
                            break;

                        case eBeefGradeType.PPlus:
                            grade8++;
                            break;
                        case eBeefGradeType.PMinus:
                            grade9++;
                            break;
                        case eBeefGradeType.UPlus:
                            grade12++;
                            break;
                        case eBeefGradeType.UMinus:
                            grade13++;
                            break;

                        case eBeefGradeType.OMinus:
                            grade3o++;
                            break;
                        case eBeefGradeType.EPlus:
                            grade10++;
                            break;
                        case eBeefGradeType.EMinus:
                            grade11++;
                            break;
                        case eBeefGradeType.RPlus:
                            grade15++;
                            break;
                        case eBeefGradeType.RMinus:
                            grade16++;
                            break;

                        case eBeefGradeType.P:
                            grade2p++;
                            break;
                        case eBeefGradeType.E:
                            grade3e++;
                            break;
                        case eBeefGradeType.U:
                            grade5u1++;
                            break;
                        case eBeefGradeType.R:
                            grade4r++;
                            break;


                        default:
                            break;
                    }
                }
                catch
                {
                    //null value in database
                }
                try
                {


                    // Same pattern for fat class: count rises only after a successful cast, and
                    // values with no case count toward the denominator but no bucket.
                    eBeefFatClassType f = (eBeefFatClassType)(da.Rows[i]["FatClass"]);
                    count++;
                    switch (f)
                    {
                        case eBeefFatClassType.One:
                            class1++;
                            break;
                        case eBeefFatClassType.Two:
                            class2++;
                            break;
                        case eBeefFatClassType.Three:
                            class3++;
                            break;
                        case eBeefFatClassType.FourL:
                            class4++;
                            break;
                        case eBeefFatClassType.FourH:
                            class45++;
                            break;
                        case eBeefFatClassType.FiveL:
                            class55++;
                            break;
                        case eBeefFatClassType.FiveH:
                            class6++;
                            break;
                        case eBeefFatClassType.ThreeL:
                            class3L++;
                            break;
                        case eBeefFatClassType.ThreeH:
                            class3H++;
                            break;
                        case eBeefFatClassType.Five:
                            class5++;
                            break;

                        default:
                            break;
                    }
                }
                catch
                {
                    //null value in database
                }
            }


            // Each slot becomes a two-decimal percentage of the graded rows, e.g. 3 O grades out
            // of 12 graded rows gives "25.00". The slot order follows the mapping listed at the
            // counters, not the declaration order of the counters.
            if (zero > 0)
            {
                pGrade[0] = (ugrade / zero * 100).ToString("F2");
                pGrade[1] = (rgrade / zero * 100).ToString("F2");
                pGrade[2] = (grade4o / zero * 100).ToString("F2");
                pGrade[3] = (grade3o / zero * 100).ToString("F2");
                pGrade[4] = (grade2p / zero * 100).ToString("F2");
                pGrade[5] = (grade3e / zero * 100).ToString("F2");
                pGrade[6] = (grade5u1 / zero * 100).ToString("F2");
                pGrade[7] = (grade4r / zero * 100).ToString("F2");
                pGrade[8] = (grade8 / zero * 100).ToString("F2");
                pGrade[9] = (grade9 / zero * 100).ToString("F2");
                pGrade[10] = (grade13 / zero * 100).ToString("F2");
                pGrade[11] = (grade12 / zero * 100).ToString("F2");

                // Slot 13 takes EPlus and slot 12 takes EMinus, the same plus/minus order as slots
                // 10 and 11 for U.
                pGrade[13] = (grade10 / zero * 100).ToString("F2");
                pGrade[12] = (grade11 / zero * 100).ToString("F2");

                pGrade[14] = (grade15 / zero * 100).ToString("F2");
                pGrade[15] = (grade16 / zero * 100).ToString("F2");
              
            }

            if (count > 0)
            {
                pFatClass[0] = (class1 / count * 100).ToString("F2");
                pFatClass[1] = (class2 / count * 100).ToString("F2");
                pFatClass[2] = (class3 / count * 100).ToString("F2");
                pFatClass[3] = (class4 / count * 100).ToString("F2");
                pFatClass[4] = (class45 / count * 100).ToString("F2");
                pFatClass[5] = (class5 / count * 100).ToString("F2");
                pFatClass[6] = (class55 / count * 100).ToString("F2");
                pFatClass[7] = (class6 / count * 100).ToString("F2");

                // Slots 13 and 14 hold ThreeL and ThreeH, while slots 8 to 12 keep their initial
                // "0".
                pFatClass[13] = (class3L / count * 100).ToString("F2");
                pFatClass[14] = (class3H / count * 100).ToString("F2");
            }

            if (priceCount > 0)
            {
                // The reported price is the plain mean of the per-row values added above, over
                // priced rows only.
                pPencePerKilo = (price / priceCount).ToString("F2");
            }

            // Average age is given in whole days and average weight to one decimal, both divided
            // by the number of rows returned.
            pMovementAge = (aveAge / da.Rows.Count).ToString("F0");
            pWeight = (totalWeight / da.Rows.Count).ToString("F1");
            return true;

        }


        /// <summary>
        /// Build a dataview summary of grades
        /// </summary>
        /// <param name="pDv">Dataview from Db</param>
        /// <param name="pIsAvePrice"></param>
        /// <returns></returns>
        public static DataTable BuildGradeFatClassGridSummaryTable(DataView pDv, bool pIsAvePrice)
        {
            // Builds a pivot with one row per OutGrade, a Number column counting that grade's
            // rows, and one column per distinct FatClass. Each cell holds either the number of
            // rows for that grade and fat class, or, when pIsAvePrice is true, their mean SoldPPK
            // rounded to a whole number. Combinations with no rows keep the default 0.
            DataTable dt = new DataTable();
            DataColumn dc;
            
            DataColumn dcGrade = new DataColumn("Grade");
            dt.Columns.Add(dcGrade);
            DataColumn[] keys = new DataColumn[1];
            keys[0] = dcGrade;
            // Grade is the primary key so that Rows.Find can locate an existing grade row while
            // the view is walked.
            dt.PrimaryKey = keys;

            dc = new DataColumn("Number", typeof(int));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);


            ArrayList fatClasses = new ArrayList();

            // Collects each distinct FatClass string once, so that each one becomes a column.
            for (int n = 0; n < pDv.Count; n++)
            {
                //add columns to the temporary datatable with the grade set as the column header  - this is a dynamic pivot table of sorts
                //fatclasses fetched from database to retain the correct order for display - ie plus and minus grades
                if (!fatClasses.Contains(pDv[n]["FatClass"].ToString()))
                {
                    fatClasses.Add(pDv[n]["FatClass"].ToString());
                }
            }

            // ArrayList.Sort uses the default string comparer, so the fat-class columns appear in
            // alphabetical order.
            fatClasses.Sort();

            for (int n = 0; n < fatClasses.Count; n++)
            {
                if (pIsAvePrice == true)
                {
                    dc = new DataColumn(fatClasses[n].ToString(), typeof(decimal));
                }
                else
                {
                    dc = new DataColumn(fatClasses[n].ToString(), typeof(int));
                }
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
            }

            // Setting Sort on the caller's view reorders it in place. Sorting by grade and then
            // fat class makes equal combinations adjacent, which the run detection below depends
            // on.
            pDv.Sort = "OutGrade,FatClass";

            // total sums SoldPPK and subTotal counts rows within the current grade and fat-class
            // run; number counts rows within the current grade run.
            decimal total = 0;
            int number = 0;
            int subTotal = 0;
            //Calc number and total for each grade and fat class combination
            for (int n = 0; n < pDv.Count; n++)
            {
                string grade = pDv[n]["OutGrade"].ToString().Trim();
                string fatClass = pDv[n]["FatClass"].ToString().Trim();

                // SoldPPK is cast to decimal on every row, even when only counts are wanted, so
                // the column has to hold decimals.
                total += (decimal)pDv[n]["SoldPPK"];
                number++;
                subTotal++;
                // A run ends at the last row or when the next row's trimmed grade or fat class
                // differs. For example, rows (U,2), (U,2), (U,3), (R,2) give U/2 = 2, U/3 = 1 with
                // Number 3 for U, then R/2 = 1 with Number 1 for R.
                if (n + 1 == pDv.Count || pDv[n + 1]["OutGrade"].ToString().Trim() != grade
                    || pDv[n + 1]["FatClass"].ToString().Trim() != fatClass)
                {

                    // The first run of a grade creates that grade's row; later runs for the same
                    // grade fill further cells of the same row.
                    DataRow dr = dt.Rows.Find(grade);
                    
                    //if this is a new grade then add the row and set the grade column to the grade
                    if (dr == null)
                    {
                        dr = dt.NewRow();
                        dr["Grade"] = grade;
                        dt.Rows.Add(dr);
                    }
                    if (pIsAvePrice == true)
                    {
                        // Math.Round with MidpointRounding.ToEven rounds the decimal mean to a
                        // whole number, so 2.5 becomes 2 and 3.5 becomes 4.
                        dr[fatClass] = Math.Round(total / subTotal, MidpointRounding.ToEven);
                    }
                    else
                    {
                        dr[fatClass] = subTotal;
                    }

                    // Both run totals restart for the next combination; number carries on until
                    // the grade itself changes.
                    subTotal = 0;
                    total = 0;
                    // Number is written once, when the grade run ends, so it covers all fat
                    // classes of that grade.
                    if (n + 1 == pDv.Count || pDv[n + 1]["OutGrade"].ToString().Trim() != grade)
                    {
                        dr["Number"] = number;
                        number = 0;
                    }

                }
            }

            return dt;

        }

    }


}
