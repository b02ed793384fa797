/*
 * Manages the link between one consultant enterprise and the enterprises, herds, animals and users
 * mapped to it through the ConsultantMapper table, and prices animals for two payment schemes.
 * Most queries are keyed by consultantEnterpriseID, which is set by the one-argument constructor,
 * so objects made with the empty constructor query with 0. SetUse, AddEnterprise and
 * UpdateEnterprise store the target enterprise in enterpriseID before writing, and writeToDatabase
 * reads those stored fields. Several listing methods build on each other: CountAllAnimals uses
 * ListInUseHerds, BuildLiveHerdSummaryTable uses ListInUseLiveAnimals, and
 * ListAllAnimalsWithPerformanceData and GetAllEntriesFromConsultantGroup use ListAllAnimals.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using UserManager;

/// <summary>
/// this deals with consultant functions
/// </summary>
namespace AdminManager
{
    /// <summary>
    /// Instances are not tied to a single enterprise; enterpriseID, inUse and managementCode are
    /// overwritten by each write call, so one instance can map several enterprises in turn.
    /// </summary>
    public class Consultant
    {

        /// <summary>
        /// Target enterprise of the last SetUse, AddEnterprise or UpdateEnterprise call;
        /// writeToDatabase uses it both as a column value and in the UPDATE WHERE clause.
        /// </summary>
        private long enterpriseID;
        /// <summary>
        /// Key for every consultant-scoped query and for the ConsultantMapper rows written; stays 0
        /// when the empty constructor is used.
        /// </summary>
        private long consultantEnterpriseID;
        /// <summary>
        /// Written to the InUse column by writeToDatabase; AddEnterprise and UpdateEnterprise
        /// always set it to 1 first.
        /// </summary>
        private int inUse;
        private string managementCode;
        /// <summary>
        /// Built lazily on the first SetADKPrice call and then reused for the life of this
        /// instance.
        /// </summary>
        private DataTable scoreWeightPriceTable;

        public Consultant()
        {
        }

        public Consultant(long pConsultantEnterpriseID)
        {
            consultantEnterpriseID = pConsultantEnterpriseID;
        }

        /// <summary>
        /// Creates the lookup of weight and age windows for each FrameScore and Sex pair. Each of
        /// the eight pairs (frame scores 3 to 6, sex values 2 and 3) appears exactly once, so a
        /// filter on both columns matches at most one row. Any other frame score or sex value
        /// matches no row.
        /// </summary>
        private void buildScoreWeightPriceTable()
        {
            scoreWeightPriceTable = new DataTable();
            DataColumn pDC = new DataColumn("FrameScore", typeof(Int32));
            scoreWeightPriceTable.Columns.Add(pDC);
            pDC = new DataColumn("Sex", typeof(Int32));
            scoreWeightPriceTable.Columns.Add(pDC);
            pDC = new DataColumn("MinWeight", typeof(Int32));
            scoreWeightPriceTable.Columns.Add(pDC);
            pDC = new DataColumn("MaxWeight", typeof(Int32));
            scoreWeightPriceTable.Columns.Add(pDC);
            pDC = new DataColumn("MinAge", typeof(Int32));
            scoreWeightPriceTable.Columns.Add(pDC);
            pDC = new DataColumn("MaxAge", typeof(Int32));
            scoreWeightPriceTable.Columns.Add(pDC);
            // MALES
            DataRow pRow = scoreWeightPriceTable.NewRow();
            pRow["FrameScore"] = 3;
            pRow["Sex"] = 3;
            pRow["MinWeight"] = 498;
            pRow["MaxWeight"] = 579;
            pRow["MinAge"] = 13;
            pRow["MaxAge"] = 19;
            scoreWeightPriceTable.Rows.Add(pRow);

            pRow = scoreWeightPriceTable.NewRow();
            pRow["FrameScore"] = 3;
            pRow["Sex"] = 2;
            pRow["MinWeight"] = 546;
            pRow["MaxWeight"] = 632;
            pRow["MinAge"] = 14;
            pRow["MaxAge"] = 21;
            scoreWeightPriceTable.Rows.Add(pRow);

            pRow = scoreWeightPriceTable.NewRow();
            pRow["FrameScore"] = 4;
            pRow["Sex"] = 3;
            pRow["MinWeight"] = 540;
            pRow["MaxWeight"] = 626;
            pRow["MinAge"] = 14;
            pRow["MaxAge"] = 20;
            scoreWeightPriceTable.Rows.Add(pRow);

            pRow = scoreWeightPriceTable.NewRow();
            pRow["FrameScore"] = 4;
            pRow["Sex"] = 2;
            pRow["MinWeight"] = 594;
            pRow["MaxWeight"] = 684;
            pRow["MinAge"] = 15;
            pRow["MaxAge"] = 23;
            scoreWeightPriceTable.Rows.Add(pRow);

            pRow = scoreWeightPriceTable.NewRow();
            pRow["FrameScore"] = 5;
            pRow["Sex"] = 3;
            pRow["MinWeight"] = 578;
            pRow["MaxWeight"] = 666;
            pRow["MinAge"] = 15;
            pRow["MaxAge"] = 22;
            scoreWeightPriceTable.Rows.Add(pRow);

            pRow = scoreWeightPriceTable.NewRow();
            pRow["FrameScore"] = 5;
            pRow["Sex"] = 2;
            pRow["MinWeight"] = 642;
            pRow["MaxWeight"] = 736;
            pRow["MinAge"] = 17;
            pRow["MaxAge"] = 24;
            scoreWeightPriceTable.Rows.Add(pRow);

            pRow = scoreWeightPriceTable.NewRow();
            pRow["FrameScore"] = 6;
            pRow["Sex"] = 3;
            pRow["MinWeight"] = 621;
            pRow["MaxWeight"] = 713;
            pRow["MinAge"] = 16;
            pRow["MaxAge"] = 23;
            scoreWeightPriceTable.Rows.Add(pRow);

            pRow = scoreWeightPriceTable.NewRow();
            pRow["FrameScore"] = 6;
            pRow["Sex"] = 2;
            pRow["MinWeight"] = 690;
            pRow["MaxWeight"] = 788;
            pRow["MinAge"] = 18;
            pRow["MaxAge"] = 26;
            scoreWeightPriceTable.Rows.Add(pRow);
        }

        /// <summary>
        /// Each scheme sets the two increments added to the base price in SetADKPrice: Base gives
        /// 0.0 and 0.2, IncrementOne gives 0.25 and 0.45, and IncrementTwo gives 0.65 and 0.85.
        /// </summary>
        private enum ePricingScheme { Base=1, IncrementOne=2, IncrementTwo=3}; 

        /// <summary>
        /// Returns pBasePrice plus an increment chosen by weight, age and sale month. If the
        /// hanging weight is inside the row's weight window, the scheme is IncrementTwo when the
        /// age is also inside the age window, otherwise IncrementOne. If no row matches, or the
        /// weight is outside the window, the scheme stays Base.
        /// </summary>
        public double SetADKPrice(long pInternalAnimalID, double pBasePrice, DateTime pSaleDate,
            double pHangingWeight, int pFrameScore)
        {
            double returnValue = 0.0;
            ePricingScheme pricingScheme = ePricingScheme.Base;
            // The table is built at most once per instance; later calls reuse it.
            if (scoreWeightPriceTable == null)
            {
                buildScoreWeightPriceTable();
            }
            DataView pView = new DataView(scoreWeightPriceTable);
            AnimalManager.Animal pAnimal = new AnimalManager.Animal(pInternalAnimalID);
            // Age is whole months, computed as days divided by 30.5 and truncated. For example,
            // 500 days gives 16.39, which becomes 16.
            int age = (int)((pSaleDate - pAnimal.DateOfBirth).Days / 30.5);
            int sex = pAnimal.Sex;
            // A sex value of 1 is looked up as 2, so both values share the rows keyed by 2.
            if (sex == 1)
            {
                sex = 2;
            }
            pView.RowFilter = String.Format("Sex = {0} and FrameScore = {1}", sex, pFrameScore);
            // When several rows match, the call is logged and the scheme stays Base. When no row
            // matches, the scheme also stays Base.
            if (pView.Count > 1)
            {
                new Utilities.ErrorLog(new Exception(), "More than one price view for " + sex + " " + pFrameScore);
            }
            else if (pView.Count > 0 && pHangingWeight >= (int)pView[0]["MinWeight"] && pHangingWeight <= (int)pView[0]["MaxWeight"])
            {
                // here we need to check age
                if (age >= (int)pView[0]["MinAge"] && age <= (int)pView[0]["MaxAge"])
                {
                    pricingScheme = ePricingScheme.IncrementTwo;
                }
                else
                {
                    pricingScheme = ePricingScheme.IncrementOne;
                }
            }

            // These are the Base increments. pomInc applies from June to October, and ipmInc
            // applies from December to April.
            double pomInc = 0.0;
            double ipmInc = 0.2;
            int daysInSaleDateMonth = DateTime.DaysInMonth(pSaleDate.Year, pSaleDate.Month);
            if (pricingScheme == ePricingScheme.IncrementOne)
            {
                pomInc = 0.25;
                ipmInc = 0.45;
            }
            else if (pricingScheme == ePricingScheme.IncrementTwo)
            {
                pomInc = 0.65;
                ipmInc = 0.85;
            }
            // June to October adds pomInc flat. November moves linearly from pomInc towards
            // ipmInc, and May moves back from ipmInc towards pomInc, in both cases by the fraction
            // of the month elapsed.
            if (pSaleDate.Month >= 6 && pSaleDate.Month <= 10)
            {
                returnValue = pBasePrice + pomInc;
            }
            else if (pSaleDate.Month == 11)
            {
                // Example: 15 November under IncrementTwo gives base + 0.65 + 0.20 × 15 / 30 =
                // base + 0.75. On the last day of the month the full ipmInc is reached.
                returnValue = pBasePrice + pomInc + (ipmInc - pomInc) * pSaleDate.Day / daysInSaleDateMonth;
            }
            else if (pSaleDate.Month == 12 || pSaleDate.Month <= 4)
            {
                returnValue = pBasePrice + ipmInc;
            }
            else if (pSaleDate.Month == 5)
            {
                // Example: 31 May under IncrementOne gives base + 0.45 − 0.20 × 31 / 31 = base +
                // 0.25, which is the summer pomInc.
                returnValue = pBasePrice + ipmInc + (pomInc - ipmInc) * pSaleDate.Day / daysInSaleDateMonth;
            }
            else
            {
                new Utilities.ErrorLog(new Exception(), "Shouldnt be here");
            }
            return returnValue;
        }

        /// <summary>
        /// Prices an animal from the CalfPayment row matched to its breed and sex. The result is
        /// the row's 45_50_Percentage multiplied by pAveCarcassWeight, adjusted by a deviation
        /// column chosen from pWeight. The method returns 0 when no row matches.
        /// </summary>
        public double SetGaldaTorPrice(long pInternalAnimalID, double pWeight, double pAveCarcassWeight)
        {
            double returnValue = 0.0;
            IDManagement.ListManager pList = new IDManagement.ListManager("AnimalBreeds");
            AnimalManager.Animal pAnimal = new AnimalManager.Animal(pInternalAnimalID);
            // The breed code is turned into a name, and every "X" in the name is replaced by
            // "Cross" so it matches BreedName in BreedCategory. For example, "HX" becomes
            // "HCross".
            string breedName = pList.GetName(pAnimal.Breed.ToString()).Replace("X", "Cross");
            // An animal with sex value 3 is matched on 'F'; every other sex value is matched on
            // 'B'.
            string sex = "B";
            if (pAnimal.Sex == 3)
            {
                sex = "F";
            }
            string addFilter = String.Format(" AND Sex = '{0}'",sex);
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();//Conjoined to BreedCategory
            // Joins BreedCategory to CalfPayment through the CalfPaymentBreedCategory key,
            // filtered by the breed name and the sex letter.
            da.LoadJoinDatabaseTable("BreedCategory", "BreedName", breedName, "CalfPaymentBreedCategory", "CalfPayment",addFilter);
            DataTable dt = da.ds.Tables[0];
            // we now have the record
            if (dt.Rows.Count > 0)
            {
                // Only the first row is used; CheckSingleRow is passed the breed and sex for its
                // message when there is more than one.
                da.CheckSingleRow(String.Format("Viewing processor payment for breed/sex {0}/{1}",breedName,sex));
                returnValue = (double.Parse(dt.Rows[0]["45_50_Percentage"].ToString().Trim())) * pAveCarcassWeight;
                // Weights above 65 use the 65_Deviation column, and weights from 45 to 50
                // inclusive add nothing. Any other weight builds the column name from the number
                // itself, so 55 reads "55_Deviation" and 40 reads "40_Deviation".
                if (pWeight > 65)
                {
                    returnValue = returnValue + (double.Parse(dt.Rows[0]["65_Deviation"].ToString().Trim()));
                }
                else if (pWeight >= 45 && pWeight <= 50)
                {
                    // nothing to change in returnValue
                }
                else
                {
                    try
                    {
                        // pWeight.ToString() keeps any fraction, so 55.5 looks for
                        // "55.5_Deviation".
                        returnValue = returnValue + (double.Parse(dt.Rows[0][pWeight.ToString() + "_Deviation"].ToString().Trim()));
                    }
                    catch
                    {
                        // A missing column or an unparsable value discards the whole price, not
                        // only the deviation, so the method returns 0.
                        returnValue = 0.0;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Set the consultant to be in use for current data queries
        /// </summary>
        /// <param name="pEnterpriseID"></param>
        /// <param name="pInUse"></param>
        public void SetUse(long pEnterpriseID, int pInUse)
        {
            // Stores pEnterpriseID in enterpriseID as a side effect, then sets InUse on the single
            // mapper row for this consultant and that enterprise.
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            enterpriseID =pEnterpriseID;
            string sqlString = String.Format("UPDATE [ConsultantMapper] SET InUse={0} WHERE ConsultantEnterpriseID = {1} AND EnterpriseID = {2}",
                pInUse, consultantEnterpriseID, enterpriseID);
            da.UpdateTable(sqlString, false, true);
        }

        /// <summary>
        /// Joins Enterprise, ContactDetails and ConsultantMapper on EnterpriseID for this
        /// consultant. It then adds the text columns from formatUserForDisplay to the first table
        /// and returns the whole DataSet.
        /// </summary>
        public DataSet ListAllUsers()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDoubleJoinDatabaseTable("EnterpriseID", "EnterpriseID", "ConsultantEnterpriseID", consultantEnterpriseID,
                "Enterprise", "ContactDetails", "ConsultantMapper", "");
            DataTable dt = da.ds.Tables[0];
            formatUserForDisplay(ref dt);
            return da.ds;
        }

        /// <summary>
        /// Joins ConsultantMapper, Enterprise, EnterpriseUserMapper and User to list the user
        /// records behind this consultant's enterprises, returned unformatted.
        /// </summary>
        public DataTable ListInternalUsers()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadTripleJoinDatabaseTable("EnterpriseID", "EnterpriseID", "InternalUserID", "ConsultantEnterpriseID",
                consultantEnterpriseID, "ConsultantMapper", "Enterprise", "EnterpriseUserMapper", "User", "");
            return da.ds.Tables[0];
        }

        /// <summary>
        /// Returns the herds of every enterprise mapped to this consultant, whatever its InUse or
        /// Hidden value.
        /// </summary>
        public DataSet ListAllHerds()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDoubleJoinDatabaseTable("EnterpriseID", "EnterpriseID", "ConsultantEnterpriseID", consultantEnterpriseID,
                "Enterprise", "Herd", "ConsultantMapper", "");
            DataTable dt = da.ds.Tables[0];
            return da.ds;
        }

        /// <summary>
        /// The plug-in check only writes to ErrorLog; the query below still runs. The query is not
        /// limited by consultantEnterpriseID: it returns herds of every enterprise whose
        /// ThirdPartyCustomerType is CalfExporter.
        /// </summary>
        public DataTable ListAllCogentCalledUpHerds()
        {
            if (!UserPlugIn.CheckForPlugIn(consultantEnterpriseID, ePlugIns.Cogent))
            {
                new Utilities.ErrorLog(new Exception(), "Attempt to call list for CogentCalledUpHerds on non Cogent account");
            }
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadJoinDatabaseTable("EnterpriseID","ThirdPartyCustomerType",(int)EnterpriseManager.eCompanyType.CalfExporter,
                "Enterprise","Herd","");
            return da.ds.Tables[0];
        }

        /// <summary>
        /// Creates a placeholder user and enterprise named after the ministry herd number, gives
        /// the enterprise a finishing herd, and maps the enterprise to this consultant. The method
        /// returns the new herd's ID.
        /// </summary>
        public long AddGhostFinisher(string pMinistryHerdNo)
        {
            string myPhoneNumber = "154";
            ArrayList openFunctions = new ArrayList();
            ArrayList additionalPackages = new ArrayList();
            additionalPackages.Add(5);
            UserManager.User newUser = new UserManager.User();
            EnterpriseManager.Enterprise newEnterprise = new EnterpriseManager.Enterprise();
            string myTitle = "Mr";
            string myUserName = pMinistryHerdNo;
            // The herd number is used as the user's second name and as the enterprise user name;
            // most other fields are fixed placeholder values.
            newUser.SetValues(myTitle, "", pMinistryHerdNo, "", "", "hidden", "hidden", "", "Unknown", "Unknown", "Unknown", "0", "Unknown", myPhoneNumber,
                "0", "Unknown", "Unknown", "", "", "", "", "",  // no email etc
                openFunctions, additionalPackages, 0.0, 0.0);
            string myConsultantID = "5";
            // newUser.InternalUserID is read here, before either record has been written to the
            // database.
            newEnterprise.SetValues("", myUserName, myConsultantID, "", "", "", newUser.InternalUserID, newUser.InternalUserID, "Unknown", "Unknown", "Unknown", "0",
                "Unknown", myPhoneNumber, "0", "Unknown", "Unknown", "", "", "", myUserName, "", "No", "", "", "", "HerdManager", 0.0, 0.0);

            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            // The user and enterprise inserts share one transaction, so both are committed or
            // neither is. The herd creation and the mapper insert that follow run outside it.
            da.StartTransaction();
            newUser.AddToDatabaseTransaction(da);
            newEnterprise.AddToDatabaseTransaction(da);
            da.CommitTransaction();
            // Uses newEnterprise.EnterpriseID after the commit; the herd is then added through a
            // FarmEnterprise built for that enterprise.
            EnterpriseManager.FarmEnterprise farm = new EnterpriseManager.FarmEnterprise(newEnterprise.EnterpriseID,
                "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", true);
            long ghostHerdID =  farm.AddHerd(pMinistryHerdNo, "Finishing", false, "BeefFinishing","","",AnimalManager.eGovRegType.BCMS, true, "");
            // Inserts the ConsultantMapper row with InUse 1 and an empty management code, which
            // overwrites enterpriseID on this instance.
            AddEnterprise(newEnterprise.EnterpriseID, "");
            return ghostHerdID;
        }

        /// <summary>
        /// Lists herds of every enterprise holding the Cogent plug-in, across all consultants.
        /// </summary>
        public DataTable ListAllCogentHerds()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDoubleJoinDatabaseTable("EnterpriseID", "EnterpriseID","PlugInID", (long)ePlugIns.Cogent, 
                "UserPlugins", "Herd", "Enterprise", "");
            return da.ds.Tables[0];
        }

        /// <summary>
        /// Lists enterprises holding the Mirotia plug-in whose Package is CalfSupplier, not limited
        /// to this consultant.
        /// </summary>
        public DataTable ListAllMirotiaCalfSupplierHerds()
        {
            string addFilter = String.Format(" AND {0} = {1}", "Package", (int)EnterpriseManager.ePackages.CalfSupplier);
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadJoinDatabaseTable("EnterpriseID", "PlugInID", (int)ePlugIns.Mirotia, 
                "UserPlugins", "Enterprise", addFilter);
            return da.ds.Tables[0];
        }

        /// <summary>
        /// Lists this consultant's herds whose enterprise holds the CalfSupplier plug-in.
        /// </summary>
        public DataTable ListAllCalfSupplierHerds()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            string addFilter = String.Format(" AND {0} = {1}", "PlugInID", (int)ePlugIns.CalfSupplier);
            da.LoadDoubleJoinDatabaseTable("EnterpriseID", "EnterpriseID", "ConsultantEnterpriseID", consultantEnterpriseID,
                "UserPlugins", "Herd", "ConsultantMapper", addFilter);
            return da.ds.Tables[0];
        }

        /// <summary>
        /// Finds the consultant of pMyEnterpriseID from the first ConsultantMapper row and lists
        /// the calf suppliers owned by that consultant. A row with EnterpriseID 0 and the name N/A
        /// is then added. If the enterprise has no mapper row, the method returns an empty table
        /// that has no columns.
        /// </summary>
        public static DataTable ListSchemeSuppliers(long pMyEnterpriseID)
        {
            DataTable dt = new DataTable();
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("EnterpriseID", pMyEnterpriseID, "ConsultantMapper");
            if (da.ds.Tables[0].Rows.Count > 0)
            {
                EnterpriseManager.Enterprise pEnterprise = new EnterpriseManager.Enterprise((long)da.ds.Tables[0].Rows[0]["ConsultantEnterpriseID"]);
                dt = pEnterprise.ListMyOwned(EnterpriseManager.ePackages.CalfSupplier);
                // add a pseudosrecord of no supplier, meaning all animals
                DataRow newRow = dt.NewRow();
                newRow["EnterpriseID"] = 0;
                newRow["CompanyName"] = "N/A";
                dt.Rows.Add(newRow);
            }
            return dt;
        }

        public bool DoesHerdExist(string pHerdNumber)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            // A null herd number is treated as empty, and single quotes are doubled so the value
            // stays inside the SQL string literal.
            string addFilter = String.Format("AND MinistryHerdNumber = '{0}'", (pHerdNumber ?? "").Replace("'", "''"));
            da.LoadDoubleJoinDatabaseTable("EnterpriseID", "EnterpriseID", "ConsultantEnterpriseID", consultantEnterpriseID,
                "Enterprise", "Herd", "ConsultantMapper", addFilter);
            if (da.ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Counts the animals in the given state that are not superseded, across the herds returned
        /// by ListInUseHerds. It returns 0 when the consultant has no in-use herds.
        /// </summary>
        public int CountAllAnimals(AnimalManager.eAnimalState pState)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            String pFilter = "AND A.Superceded = '0' AND (";
            Consultant pCosultant = new Consultant(consultantEnterpriseID);
            DataTable pDT = pCosultant.ListInUseHerds();
            // Returning here avoids building an empty "AND ()" group, which would not be a valid
            // filter.
            if (pDT.Rows.Count == 0)
            {
                return 0;
            }
            // Builds one OR group of herd IDs. For herds 7 and 9 the filter ends "AND
            // ((A.InternalHerdID = 7)  OR (A.InternalHerdID = 9) )".
            for (int i = 0; i < pDT.Rows.Count; i++)
            {
                pFilter = pFilter + String.Format("(A.InternalHerdID = {0}) ", pDT.Rows[i]["InternalHerdID"]);
                if (i < pDT.Rows.Count - 1)
                {
                    pFilter = pFilter + " OR ";
                }
            }
            pFilter = pFilter + ")";
            da.LoadJoinDatabaseTable("InternalHerdID", "State", (int)pState, "Animal", "Herd", pFilter);
            // The count is the number of rows loaded, so every matching animal row is fetched just
            // to be counted.
            return da.ds.Tables[0].Rows.Count;
        }

        public DataTable BuildLiveHerdSummaryTable()
        {
            return BuildLiveHerdSummaryTable("");
        }

        /// <summary>
        /// Builds one summary row per herd of live in-use animals. Each row holds the total, the
        /// average days on farm, and counts in 31 age buckets (0mths to 30mths) and 105
        /// time-on-farm buckets (0wksOnFarm to 104wksOnFarm). pAddFilter, when not empty, is
        /// applied as a DataView RowFilter. The AgeBreakdown, Icon, OverStays and MaxWeeks columns
        /// are never filled here.
        /// </summary>
        public DataTable BuildLiveHerdSummaryTable(string pAddFilter)
        {
            DataTable summaryTable = new DataTable();
            summaryTable.Columns.Add("EnterpriseID", typeof(long));
            summaryTable.Columns.Add("InternalHerdID", typeof(long));
            DataColumn dc = new DataColumn("Total", typeof(int));
            // Total and every bucket column default to 0, so a new row can be incremented without
            // a DBNull check.
            dc.DefaultValue = 0;
            summaryTable.Columns.Add(dc);
            summaryTable.Columns.Add("AveDaysOnFarm", typeof(int));
            summaryTable.Columns.Add("HerdType", typeof(int));
            summaryTable.Columns.Add("HerdName", typeof(string));
            summaryTable.Columns.Add("AgeBreakdown", typeof(string));
            summaryTable.Columns.Add("Icon", typeof(string));
            summaryTable.Columns.Add("OverStays", typeof(int));
            summaryTable.Columns.Add("MaxWeeks", typeof(int));
            for (int i = 0; i <= 30; i++)
            {
                dc = new DataColumn(i.ToString() + "mths", typeof(int));
                dc.DefaultValue = 0;
                summaryTable.Columns.Add(dc);
            }
            for (int i = 0; i <= 104; i++)
            {
                dc = new DataColumn(i.ToString() + "wksOnFarm", typeof(int));
                dc.DefaultValue = 0;
                summaryTable.Columns.Add(dc);
            }

            DataView pView = new DataView(ListInUseLiveAnimals());
            // Sorting by herd places all of a herd's animals together. The loop relies on this to
            // close a summary row whenever the herd ID changes.
            pView.Sort = "InternalHerdID";
            if (pAddFilter != "")
            {
                pView.RowFilter = pAddFilter;
            }
            double aveDaysSum = 0.0;
            DataRow dr = summaryTable.NewRow();
            for (int i = 0; i < pView.Count; i++)
            {
                // Total is incremented before the birth-date check, so an animal whose birth date
                // is after now counts in Total but adds to no bucket or average.
                dr["Total"] = (int)dr["Total"] + 1;
                int daysOld = (DateTime.Now - (DateTime)pView[i]["DateOfBirth"]).Days;
                if (daysOld < 0)
                {
                    continue;
                }
                int daysOnFarm = (DateTime.Now - (DateTime)pView[i]["JoinDate"]).Days;
                // Both values round to the nearest unit. For example, 100 days old gives 3.28 +
                // 0.5, which becomes 3 months, and 10 days on farm gives 1.43 + 0.5, which becomes
                // 1 week.
                int monthsOld = (int)(0.5 + (daysOld / 30.5));
                int weeksOnFarm = (int)(0.5 + (daysOnFarm / 7.0));
                // Ages above 30 months fall into the 30mths bucket, and stays above 104 weeks fall
                // into 104wksOnFarm. A negative stay, from a join date after now, falls into
                // 0wksOnFarm.
                if (monthsOld > 30)
                {
                    monthsOld = 30;
                }
                if (weeksOnFarm > 104)
                {
                    weeksOnFarm = 104;
                }
                else if (weeksOnFarm < 0)
                {
                    weeksOnFarm = 0;
                }
                dr[monthsOld.ToString() + "mths"] = (int)dr[monthsOld.ToString()+ "mths"] + 1;
                dr[weeksOnFarm.ToString() + "wksOnFarm"] = (int)dr[weeksOnFarm.ToString()+ "wksOnFarm"] + 1;
                aveDaysSum = aveDaysSum + (DateTime.Now - (DateTime)pView[i]["JoinDate"]).TotalDays;
                // The row is closed at the last animal or when the next animal belongs to another
                // herd. Checking i + 1 == pView.Count first stops pView[i + 1] from reading past
                // the end.
                if (i + 1 == pView.Count || (long)pView[i]["InternalHerdID"] != (long)pView[i + 1]["InternalHerdID"])
                {
                    // Example: three animals on farm for 10, 20 and 31 days give 61 / 3 = 20.33
                    // for AveDaysOnFarm.
                    dr["AveDaysOnFarm"] = aveDaysSum / (int)dr["Total"];
                    dr["HerdType"] = pView[i]["HerdType"];
                    dr["HerdName"] = pView[i]["FriendlyName"];
                    dr["EnterpriseID"] = pView[i]["EnterpriseID"];
                    dr["InternalHerdID"] = pView[i]["InternalHerdID"];
                    // When the herd has no friendly name, the ministry herd number is shown
                    // instead.
                    if(dr["HerdName"].ToString().Trim() == "")
                    {
                        dr["HerdName"] = pView[i]["MinistryHerdNumber"];
                    }
                    // Resets the running sum for the next herd; Total and the buckets start again
                    // from their defaults in the new row.
                    aveDaysSum = 0.0;
                    summaryTable.Rows.Add(dr);
                    dr = summaryTable.NewRow();
                }
            }
            return summaryTable;
        }

        /// <summary>
        ///  This is very central for generating results very quickly
        /// </summary>
        /// <param name="pFilter"></param>
        /// <returns></returns>
        public DataTable ListAllAnimalsWithPerformanceData(string pFilter)
        {
            // Columns fetched by the five-table outer join below. Birth, join and movement dates,
            // herd naming and ready-to-move data are needed both by BeefStatistics and by the rows
            // added later.
            ArrayList displayColumns = new ArrayList();
            displayColumns.Add("Animal.JoinDate");
            displayColumns.Add("Animal.DateOfBirth");
            displayColumns.Add("Animal.DateOfMovement");
            displayColumns.Add("Animal.InternalAnimalID");
            displayColumns.Add("Animal.InternalHerdID");
            displayColumns.Add("Herd.InternalHerdID");
            displayColumns.Add("Herd.FriendlyName");
            displayColumns.Add("Herd.MinistryHerdNumber");
            displayColumns.Add("ConsultantMapper.EnterpriseID");
            displayColumns.Add("ConsultantMapper.ConsultantEnterpriseID");
            displayColumns.Add("Animal.State");
            displayColumns.Add("Animal.Sex");
            displayColumns.Add("Animal.NationalID");
            displayColumns.Add("Animal.FreezeBrand");
            displayColumns.Add("Animal.DamNationalID");
            displayColumns.Add("Animal.PurchasedFrom");
            displayColumns.Add("Animal.Location");
            displayColumns.Add("Animal.[Group]");
            displayColumns.Add("Animal.Batch");
            displayColumns.Add("Animal.Grade");
            displayColumns.Add("Animal.MarketPersonBought");
            displayColumns.Add("Animal.Breed");
            displayColumns.Add("Animal.CompositeBreedString");
            displayColumns.Add("Animal.ElectronicID");
            displayColumns.Add("Animal.CreationDate");
            displayColumns.Add("Animal.SireNationalID");
            displayColumns.Add("Animal.SireName");
            displayColumns.Add("Animal.SireStockID");
            displayColumns.Add("Animal.SupplierEnterpriseID");
            displayColumns.Add("Animal.SchemeID");
            displayColumns.Add("Animal.ReadyToMove");
            displayColumns.Add("Animal.AnalysisGroup");

            displayColumns.Add("Animal.MovementOutID");
            displayColumns.Add("LifeCycleRecord.DoneDate");
            displayColumns.Add("LifeCycleRecord.Notes");
            displayColumns.Add("LifeCycleRecord.InternalAnimalID");
            displayColumns.Add("BeefEvent.EventType");
            displayColumns.Add("BeefEvent.Price");
            displayColumns.Add("BeefEvent.Weight");

            // First query to get all animals on herds that are in use
            string consultantFilter = String.Format("and (LifeCycleRecord.State = '{0}') " +
            "AND Animal.Superceded = '0' and (Animal.State = {2} OR (Animal.State <> {2} and DateOfMovement > '{3}')) " +
            "AND (LifeCycleRecord.Type = '{1}') ", (int)LifecycleManager.eLifecycleState.Done,
            (int)LifecycleManager.eLifecycleEvent.BeefLifeCycle, (int)AnimalManager.eAnimalState.Alive, DateTime.Now.AddMonths(-1).ToString(Utilities.SystemConstants.CULTURE));
            // need to get rid of historical animals, but leaving in any ready to move. Then birth weights always
            // taken from earliest birth weight date
            consultantFilter = consultantFilter + " AND " + pFilter;
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess("480");
            // Joins ConsultantMapper, Herd, Animal, LifeCycleRecord and BeefEvent for this
            // consultant. It keeps finished beef lifecycle records of animals that are not
            // superseded and are either alive or moved within the last month.
            da.LoadQuinOuterJoinDatabaseTableWithSpecificColumns("EnterpriseID", "InternalHerdID", "InternalAnimalID", "LifecycleEventID",
                "ConsultantMapper.ConsultantEnterpriseID", consultantEnterpriseID, "ConsultantMapper","Herd", "Animal", "LifeCycleRecord", "BeefEvent",
                consultantFilter, displayColumns);
            LifecycleManager.BeefStatistics myStats = new LifecycleManager.BeefStatistics();
            // BeefStatistics turns the joined event rows into a view of performance rows, which
            // are then read by InternalAnimalID.
            DataView pView = myStats.BuildAnimalPerformanceTableWithCarcass(da.ds.Tables[0]);
            // next convert the remaining rows to display rows where they havent already been recorded
            ArrayList myAnimals = new ArrayList();
            for (int i = 0; i < pView.Count; i++)
            {
                myAnimals.Add((long)pView[i]["InternalAnimalID"]);
            }
            // Second query to get remaining animals ready to move, but havent been killed
            DataView dRTMView = new DataView(ListAllAnimals());
            // Limits the second pass to live animals of this consultant that also match the
            // caller's filter.
            dRTMView.RowFilter = pFilter = pFilter + " AND State = " + (int)AnimalManager.eAnimalState.Alive;
            for (int i = 0; i < dRTMView.Count; i++)
            {
                if (!myAnimals.Contains((long)dRTMView[i]["InternalAnimalID"]))
                {
                    DataRow pRow = pView.Table.NewRow();
                    pRow["InternalAnimalID"] = dRTMView[i]["InternalAnimalID"];
                    pRow["NationalID"] = dRTMView[i]["NationalID"];
                    pRow["ReadyToMove"] = dRTMView[i]["ReadyToMove"];
                    pRow["MovementOutID"] = dRTMView[i]["MovementOutID"];
                    // Added rows have no carcass or sale data, so weights and price are set to 0
                    // and the movement date stands in the SaleDate column.
                    pRow["DeadWeight"] = 0;
                    pRow["LastWeight"] = 0;
                    pRow["SalePrice"] = 0;
                    pRow["SaleDate"] = dRTMView[i]["DateOfMovement"];
                    pRow["Origin"] = dRTMView[i]["PurchasedFrom"];
                    // State is stored as the enum name rather than its number, to match the text
                    // form used by the performance rows.
                    pRow["State"] = ((AnimalManager.eAnimalState)dRTMView[i]["State"]).ToString();
                    pRow["PurchaseDate"] = dRTMView[i]["JoinDate"];
                    pRow["FreezeBrand"] = dRTMView[i]["FreezeBrand"];
                    pRow["HerdName"] = dRTMView[i]["FriendlyName"];
                    if (pRow["HerdName"].ToString().Trim() == "")
                    {
                        pRow["HerdName"] = dRTMView[i]["MinistryHerdNumber"];
                    }
                    pView.Table.Rows.Add(pRow);
                }
            }
            // Returns the view's underlying table, so any sort or row filter set on the view is
            // not carried into the result.
            return pView.Table;
        }

        /// <summary>
        /// Lists every non-superseded animal in this consultant's non-hidden herds, whatever its
        /// state or the mapper's InUse flag. Only the named columns are returned.
        /// </summary>
        public DataTable ListAllAnimals()
        {
            ArrayList displayColumns = new ArrayList();
            displayColumns.Add("InternalAnimalID");
            displayColumns.Add("InternalHerdID");
            displayColumns.Add("FreezeBrand");
            displayColumns.Add("Colour");
            displayColumns.Add("Breed");
            displayColumns.Add("Sex");
            displayColumns.Add("DateOfBirth");
            displayColumns.Add("JoinDate");
            displayColumns.Add("PurchasedFrom");
            displayColumns.Add("SireName");
            displayColumns.Add("SireNationalID");
            displayColumns.Add("DamNationalID");
            displayColumns.Add("State");
            displayColumns.Add("NationalID");
            displayColumns.Add("DateOfMovement");
            displayColumns.Add("DestructionDetails");
            displayColumns.Add("MarketPersonBought");
            displayColumns.Add("ReadyToMove");
            displayColumns.Add("MovementOutID");
            displayColumns.Add("ReasonForCull");
            displayColumns.Add("SireStockID");
            displayColumns.Add("ElectronicID");
            displayColumns.Add("[Group]");
            displayColumns.Add("Location");
            displayColumns.Add("Batch");
            displayColumns.Add("SupplierEnterpriseID");
            displayColumns.Add("SchemeID");
            displayColumns.Add("BuyerEnterpriseID");
            displayColumns.Add("LotNumber");

            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();

            string consultantFilter = String.Format(" AND Herd.Hidden = 0 and ConsultantEnterpriseID = {0}", consultantEnterpriseID);
            da.LoadDoubleJoinDatabaseTable("InternalHerdID", "EnterpriseID", "Superceded", 0L,
                "Animal", "Herd", "ConsultantMapper", consultantFilter, displayColumns);
            return da.ds.Tables[0];
        }

        // this is slow to load
        public DataTable ListInUseLiveAnimals()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            string addFilter = String.Format(" AND Animal.Superceded = '0' AND Animal.State = {0} and ConsultantMapper.InUse = 1 and Herd.Hidden = 0 ",
                (int)AnimalManager.eAnimalState.Alive);
            da.LoadDoubleJoinDatabaseTable("EnterpriseID", "InternalHerdID", "ConsultantEnterpriseID", consultantEnterpriseID, 
                "ConsultantMapper", "Herd", "Animal", addFilter);
            return da.ds.Tables[0];
        }

        public DataTable ListInUseHerds()
        {
            return ListInUseHerds(false);
        }

        /// <summary>
        /// Lists this consultant's in-use, non-hidden herds with their enterprise and contact
        /// details, adding display columns. When pIncludeAccess is true, each herd also costs two
        /// more queries to fill the days-since columns; otherwise those three columns stay DBNull.
        /// </summary>
        public DataTable ListInUseHerds(bool pIncludeAccess)
        {
            IDManagement.ListManager pList = new IDManagement.ListManager("Counties");
            IDManagement.ListManager pCoList = new IDManagement.ListManager("CompanyType");
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            string filter = "AND InUse = 1 and Hidden = 0";
            da.LoadTripleJoinDatabaseTable("EnterpriseID", "EnterpriseID", "EnterpriseID",
                "ConsultantEnterpriseID", consultantEnterpriseID, "Enterprise", "Herd", "ContactDetails", "ConsultantMapper", filter);
            DataTable returnTable = da.ds.Tables[0];
            returnTable.Columns.Add("DisplayName", typeof(string));
            returnTable.Columns.Add("MinistryHerdNumberName", typeof(string));
            returnTable.Columns.Add("CountyText", typeof(string));
            returnTable.Columns.Add("TypeText", typeof(string));
            returnTable.Columns.Add("MinistryHerdNumberNo", typeof(int));
            returnTable.Columns.Add("DaysSinceLastLoggedOn", typeof(int));
            returnTable.Columns.Add("DaysSinceLastConfirmed", typeof(int));
            returnTable.Columns.Add("DaysSinceLastConfirmedConfirmationDate", typeof(int));
            for (int i = 0; i < returnTable.Rows.Count; i++)
            {
                string myCounty = returnTable.Rows[i]["County"].ToString().Trim();
                // County codes "0" and "1" get no lookup, so CountyText stays DBNull for them.
                if (myCounty != "0" && myCounty != "1")
                {
                    returnTable.Rows[i]["CountyText"] = pList.GetName(myCounty);
                }
                returnTable.Rows[i]["TypeText"] = pCoList.GetName(returnTable.Rows[i]["CompanyType"].ToString().Trim());
                // There needs to be the required display name based on preferences
                returnTable.Rows[i]["DisplayName"] = returnTable.Rows[i]["FriendlyName"];
                if (returnTable.Rows[i]["DisplayName"].ToString().Trim() == "")
                {
                    returnTable.Rows[i]["DisplayName"] = returnTable.Rows[i]["MinistryHerdNumber"];
                }
                // Produces text such as "12345-CompanyName", then stores the herd number trimmed.
                returnTable.Rows[i]["MinistryHerdNumberName"] = returnTable.Rows[i]["MinistryHerdNumber"].ToString().Trim()
                    + "-" + returnTable.Rows[i]["CompanyName"].ToString().Trim();
                returnTable.Rows[i]["MinistryHerdNumber"] = returnTable.Rows[i]["MinistryHerdNumber"].ToString().Trim();
                // Gives a numeric herd number for sorting. Non-numeric values such as "AB12" fall
                // back to 0.
                try
                {
                    returnTable.Rows[i]["MinistryHerdNumberNo"] = int.Parse(returnTable.Rows[i]["MinistryHerdNumber"].ToString().Trim());
                }
                catch
                {
                    returnTable.Rows[i]["MinistryHerdNumberNo"] = 0;
                }
                if (pIncludeAccess)
                {
                    // 999 marks herds with no prediction or access record. DaysSinceLastLoggedOn
                    // copies that same default.
                    returnTable.Rows[i]["DaysSinceLastConfirmed"] = 999;
                    returnTable.Rows[i]["DaysSinceLastConfirmedConfirmationDate"] = 999;
                    returnTable.Rows[i]["DaysSinceLastLoggedOn"] = returnTable.Rows[i]["DaysSinceLastConfirmed"];
                    DatabaseInteraction.DataAccess pDA = new DatabaseInteraction.DataAccess();
                    pDA.LoadJoinDatabaseTable("InternalAnimalID","InternalHerdID",(long)returnTable.Rows[i]["InternalHerdID"],
                    "Animal","AnimalPrediction","");
                    if(pDA.ds.Tables[0].Rows.Count > 0)
                    {
                        DataView pDView = new DataView(pDA.ds.Tables[0]);
                        // Sorting descending on DateOfPrediction puts the latest prediction first,
                        // so row 0 gives the shortest gap in days.
                        pDView.Sort ="DateOfPrediction DESC";
                        returnTable.Rows[i]["DaysSinceLastConfirmed"] = (DateTime.Now - (DateTime)pDView[0]["DateOfPrediction"]).Days;
                        pDView = new DataView(pDA.ds.Tables[0]);
                        // A second, fresh view counts only predictions with a confirmed finish
                        // date after the cutoff. The unfiltered view is not reused, so the two
                        // values stay independent.
                        pDView.RowFilter ="ConfirmedFinishDate > '01/01/2016'";
                        pDView.Sort ="DateOfPrediction DESC";
                        if(pDView.Count > 0)
                        {
                            returnTable.Rows[i]["DaysSinceLastConfirmedConfirmationDate"] = (DateTime.Now - (DateTime)pDView[0]["DateOfPrediction"]).Days;
                        }
                    }
                    DatabaseInteraction.DataAccess pLoggedDB = new DatabaseInteraction.DataAccess();
                    // Joins EnterpriseUserMapper, User and AccessLog through InternalUserID and
                    // UserName to find the enterprise's latest access.
                    pLoggedDB.LoadDoubleJoinDatabaseTable("InternalUserID","UserName","EnterpriseID",(long)returnTable.Rows[i]["EnterpriseID"],
                        "EnterpriseUserMapper","[User]","AccessLog","");
                    if(pLoggedDB.ds.Tables[0].Rows.Count > 0)
                    {
                        DataView pLoggedDView = new DataView(pLoggedDB.ds.Tables[0]);
                        pLoggedDView.Sort ="AccessDate DESC";
                        returnTable.Rows[i]["DaysSinceLastLoggedOn"] = (DateTime.Now - (DateTime)pLoggedDView[0]["AccessDate"]).Days;
                    }
                }
            }
            return returnTable;
        }

        /// <summary>
        /// Used when saving historical data
        /// </summary>
        /// <param name="pEnterpriseID"></param>
        /// <returns></returns>
        public static long GetMyUniqueConsultantID(long pEnterpriseID)
        {
            long returnValue = 0;
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            string filter = String.Format("InUse = 1");
            da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, filter, "ConsultantMapper");
            if (da.ds.Tables[0].Rows.Count > 0)
            {
                da.CheckSingleRow("Finding consultant for enterprise " + pEnterpriseID);
                returnValue = (long)da.ds.Tables[0].Rows[0]["ConsultantEnterpriseID"];
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the distinct trimmed, non-empty values of one ListAllAnimals column over animals
        /// moved within the last pMonthsBack months. It always ends with the "Other, enter value
        /// &gt;" entry, so even an empty result holds one item.
        /// </summary>
        public ArrayList GetAllEntriesFromConsultantGroup(string pDatabaseFieldName, 
            int pMonthsBack)
        {
            ArrayList returnAL = new ArrayList();
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            string filter = String.Format("InUse = 1");
            DataView pView = new DataView(ListAllAnimals());
            // The date is written with ToShortDateString, so how it is compared depends on the
            // current culture's date format.
            pView.RowFilter = string.Format("DateOfMovement >= '{0}'", DateTime.Now.AddMonths(-pMonthsBack).ToShortDateString());
            for (int i = 0; i < pView.Count; i++)
            {
                string checkValue = pView[i][pDatabaseFieldName].ToString().Trim();
                if (checkValue != "" && !returnAL.Contains(checkValue))
                {
                    returnAL.Add(checkValue);
                }
            }
            returnAL.Add("Other, enter value >");
            return returnAL;
        }

        /// <summary>
        /// Inserts a new ConsultantMapper row for this consultant with InUse 1. Calling it again
        /// for the same pair adds another row rather than updating the existing one.
        /// </summary>
        public void AddEnterprise(long pEnterpriseID, string pManagementCode)
        {
            enterpriseID = pEnterpriseID;
            managementCode = pManagementCode;
            inUse = 1;
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            writeToDatabase(da, false, true);
        }

        /// <summary>
        /// Rewrites the existing mapper row for this consultant and pEnterpriseID, setting InUse
        /// back to 1 along with the new management code.
        /// </summary>
        public void UpdateEnterprise(long pEnterpriseID, string pManagementCode)
        {
            enterpriseID = pEnterpriseID;
            inUse = 1;
            managementCode = pManagementCode;
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            writeToDatabase(da, false, false);
        }

        /// <summary>
        /// Removes the mapper row for the child enterprise. When pCompletelyRemove is true, it also
        /// deletes the enterprise's user through UserAdministration as pAdminUserID.
        /// </summary>
        public void DeleteEnterprise(long pChildEnterpriseID, long pAdminUserID, EnterpriseManager.ePackages pPackage, bool pCompletelyRemove)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.DeleteSingleRow("EnterpriseID", pChildEnterpriseID, "ConsultantMapper");
            if (pCompletelyRemove)
            {
                // get the users to remove
                da.LoadDatabaseTable("EnterpriseID", pChildEnterpriseID, "EnterpriseUserMapper");
                da.CheckSingleRow("More than one user in Enteprise");
                UserAdministration admin = new UserAdministration(pAdminUserID);
                admin.DeleteUserFromDatabase((long)da.ds.Tables[0].Rows[0]["InternalUserID"], pChildEnterpriseID, pPackage);
            }
        }

        /// <summary>
        /// Writes the four mapper columns from the instance fields. A new entry is an INSERT;
        /// otherwise an UPDATE keyed on enterpriseID and consultantEnterpriseID. LastNameValue
        /// closes the column list, so it must be the final call on the builder.
        /// </summary>
        private void writeToDatabase(DatabaseInteraction.DataAccess pDa, Boolean pTransaction, Boolean pNewEntry)
        {
            DatabaseInteraction.SqlStringBuilder sqlBuilderObject;
            if (pNewEntry)
            {
                sqlBuilderObject = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);
            }
            else
            {
                sqlBuilderObject = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update);
            }
            sqlBuilderObject.AddNameValue("EnterpriseID", enterpriseID);
            sqlBuilderObject.AddNameValue("ConsultantEnterpriseID", consultantEnterpriseID);
            sqlBuilderObject.AddNameValue("InUse", inUse);
            sqlBuilderObject.LastNameValue("ManagementCode", managementCode);

            string sqlString;
            if (pNewEntry)
            {
                sqlString = String.Format("INSERT INTO [ConsultantMapper] ({0}) VALUES ({1})",
                    sqlBuilderObject.Columns, sqlBuilderObject.Values);
                pDa.InsertRow(sqlString, pTransaction);
            }
            else
            {
                sqlString = String.Format("UPDATE [ConsultantMapper] SET {0} WHERE EnterpriseID = '{1}' AND consultantEnterpriseID = '{2}'",
                    sqlBuilderObject.SetString, enterpriseID, consultantEnterpriseID);
                pDa.UpdateTable(sqlString, pTransaction, true);
            }

        }

        /// <summary>
        /// Adds FullName as CompanyName, FirstName and SecondName trimmed and joined by single
        /// spaces. For example, "A", "B" and "C" give "A B C"; an empty part leaves a double space.
        /// </summary>
        private void formatForDisplay(ref DataTable dt)
        {
            dt.Columns.Add("FullName", typeof(String));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["FullName"] = String.Format("{0} {1} {2}", dt.Rows[i]["CompanyName"].ToString().Trim(),
                    dt.Rows[i]["FirstName"].ToString().Trim(), dt.Rows[i]["SecondName"].ToString().Trim());
            }
            return;
        }


        /// <summary>
        /// Adds display text columns to a table that must already hold Country, CountyString,
        /// InUse, CompanyName, Package, AddressLine1, AddressLine2 and Town columns. It is used by
        /// ListAllUsers and ViewUser.
        /// </summary>
        private void formatUserForDisplay(ref DataTable dt)
        {
            dt.Columns.Add("FullNameText", typeof(String));
            dt.Columns.Add("AddressText", typeof(String));
            dt.Columns.Add("CountryText", typeof(String));
            dt.Columns.Add("InUseText", typeof(String));
            dt.Columns.Add("PackageText", typeof(String));
            IDManagement.ListManager pLists = new IDManagement.ListManager("Countries");
            IDManagement.ListManager cLists = new IDManagement.ListManager("Counties");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string pCountryName = pLists.GetName(dt.Rows[i]["Country"].ToString());
                string pCountyName = dt.Rows[i]["CountyString"].ToString();
                // InUse must be stored as an int for this cast. Any value other than 0 shows as
                // "Yes".
                if ((int)dt.Rows[i]["InUse"] == 0)
                {
                    dt.Rows[i]["InUseText"] = "No";
                }
                else
                {
                    dt.Rows[i]["InUseText"] = "Yes";
                }
                dt.Rows[i]["FullNameText"] = dt.Rows[i]["CompanyName"].ToString().Trim();
                // Shows the ePackages name. A value with no matching member shows as its number.
                dt.Rows[i]["PackageText"] = ((EnterpriseManager.ePackages)dt.Rows[i]["Package"]).ToString();
                // Builds text such as "Line1 Line2 Town, Co CountyName" from the raw county string
                // rather than a list lookup.
                dt.Rows[i]["AddressText"] = String.Format("{0} {1} {2}, Co {3}", dt.Rows[i]["AddressLine1"], dt.Rows[i]["AddressLine2"],
                    dt.Rows[i]["Town"], pCountyName);
                dt.Rows[i]["CountryText"] = pCountryName;
            }
            return;
        }

        /// <summary>
        /// Looks up an enterprise by its mapper row, not by this consultant, and returns the first
        /// row formatted for display. It throws when no row matches.
        /// </summary>
        public DataRow ViewUser(long pEnterpriseID)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDoubleJoinDatabaseTable("EnterpriseID", "EnterpriseID", "ConsultantMapper.EnterpriseID", pEnterpriseID,
                "Enterprise", "ContactDetails", "ConsultantMapper", "");
            DataTable dt = da.ds.Tables[0];
            formatUserForDisplay(ref dt);
            return dt.Rows[0];
        }

        /// <summary>
        /// Returns the herd row extended with HerdCount from AnimalManager.Herd.CountHerd,
        /// HerdNumber and HerdID, the last stored as text. It throws when no herd has the given ID.
        /// </summary>
        public DataRow ViewHerdDetails(long pInternalHerdID)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, "Herd");
            long herdID = (long)da.ds.Tables[0].Rows[0]["InternalHerdID"];
            string herdNumber = da.ds.Tables[0].Rows[0]["MinistryHerdNumber"].ToString();
            AnimalManager.Herd myHerd = new AnimalManager.Herd(herdID);
            int count = myHerd.CountHerd();
            DataTable myHerdTable = da.ds.Tables[0];
            myHerdTable.Columns.Add("HerdCount", typeof(int));
            myHerdTable.Columns.Add("HerdNumber", typeof(string));
            myHerdTable.Columns.Add("HerdID", typeof(string));
            myHerdTable.Rows[0]["HerdCount"] = count;
            myHerdTable.Rows[0]["HerdNumber"] = herdNumber;
            myHerdTable.Rows[0]["HerdID"] = herdID.ToString();
            return myHerdTable.Rows[0];
        }
    }
}
