/*
 * Holds the farm-side record of an enterprise, keyed by the same EnterpriseID, and manages its
 * herds. The long constructor turns its string inputs into list IDs, an enum value and numbers. It
 * then inserts the FarmEnterprise row, plus a plug-in record for beef farms, in one transaction
 * that it commits itself. The ID-only constructor just stores the key, so LoadFromDatabase must be
 * called to read the rest. AddHerd writes a herd and optional beef details in a transaction,
 * DisplayHerds lists the enterprise's herds with a display name, and GetMinistryHerdNo reads one
 * herd's number.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using DatabaseInteraction;
using IDManagement;
using Utilities;
using LifecycleManager;
using AnimalManager;


namespace EnterpriseManager
{
    public class FarmEnterprise
    {
        private long enterpriseID;

		private int milkRecCompany		;
		private int milkBuyer			;
		private int informAI			;

		private string aiMobileNo		;
		private string aiEmailAddressNo	;
		private string rPATRegNo			;
		private string torroVelRecordNo		;
		private string milkBuyerNo		;
		private int quotaYear			;
		private int assignedQuota		;
		private decimal butterFatBase		;
		private int yearToDateSupply		;
		private decimal butterFatAveToDate	;
		private string torroVelUsername		;
		private string torroVelPassword		;
		private DateTime lastUpdated		;
		private decimal farmSize		;
		private decimal conAcre			;

		/// <summary>
		/// Not set by the long constructor. They come from the properties or LoadFromDatabase, and
		/// they are what the first AddHerd passes to LoadFromAPHIS.
		/// </summary>
		private string aPHISUsername;
		private string aPHISPassword;

		private ArrayList herdList;

        public long EnterpriseID { get { return enterpriseID; } }
        public string APHISUsername { get { return aPHISUsername; } set { aPHISUsername = value; } }
        public string APHISPassword { get { return aPHISPassword; } set { aPHISPassword = value; } }

        public FarmEnterprise() { }

        /// <summary>
        /// Does not load anything; call LoadFromDatabase before relying on any other field.
        /// </summary>
        public FarmEnterprise(long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }

        public FarmEnterprise(long pEnterpriseID, string pMilkRecCompany, string pMilkBuyer, string pInformAI, string pAiMobileNo, string pAiEmailAddress,
                              string pRPATRegNo, string pTORROVELRecordNo, string pMilkBuyerNo, string pQuotaYear, string pAssignedQuota, string pButterFatBase,
                              string pYearToDateSupply, string pButterFatAveToDate, string pTORROVELUsername, string pTORROVELPassword, string pFarmSize,
                              string pConAcre, bool pBeef)
		{
			enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
			da.StartTransaction();

            if(pBeef)
            {
                // The plug-in record gets 3 as its second argument and today's date as both date
                // strings, formatted with the current culture's short date pattern.
                UserManager.UserPlugIn up = new UserManager.UserPlugIn(enterpriseID, 3, System.DateTime.Now.ToShortDateString(), System.DateTime.Now.ToShortDateString());
                up.AddToDatabaseTransaction(da);
            }


			// A blank name skips the lookup and leaves the ID at 0. Otherwise ListManager turns
			// the name into its item ID from the named list.
			if(pMilkRecCompany != "")
			{
				ListManager lm = new ListManager("MilkRecorders");
				milkRecCompany = lm.GetItemID(pMilkRecCompany);
			}

			if(pMilkBuyer != "")
			{
				ListManager lm = new ListManager("MilkBuyers");
				milkBuyer = lm.GetItemID(pMilkBuyer);
			}

			// Enum.Parse is case-sensitive here. An unknown name is logged, informAI stays 0, and
			// the constructor carries on.
			if(pInformAI != "")
			{
				try 
				{
					informAI = (int) Enum.Parse(typeof(eNotificationMethod),pInformAI);
				} 
				catch (Exception e)
				{
					string s = String.Format("Error when converting notification methods {0} to enum from received string ", pInformAI);
					ErrorLog el = new ErrorLog(e,s);
				}
			}

			enterpriseID = pEnterpriseID;
			aiMobileNo  	= pAiMobileNo;
			aiEmailAddressNo 	= pAiEmailAddress;
			rPATRegNo 		= pRPATRegNo;
			torroVelRecordNo 	= pTORROVELRecordNo;
			milkBuyerNo 	= pMilkBuyerNo;
			torroVelUsername 	= pTORROVELUsername;
			torroVelPassword 	= pTORROVELPassword;
			lastUpdated 	= System.DateTime.Now;
			herdList		= new ArrayList();
			
			quotaYear 		= Utilities.Conversion.StringToInt32(pQuotaYear);
			assignedQuota 	= Utilities.Conversion.StringToInt32(pAssignedQuota);
			yearToDateSupply= Utilities.Conversion.StringToInt32(pYearToDateSupply);
			butterFatBase 	= Utilities.Conversion.StringToDecimal(pButterFatBase);
			butterFatAveToDate = Utilities.Conversion.StringToDecimal(pButterFatAveToDate);
			farmSize 		= Utilities.Conversion.StringToDecimal(pFarmSize);
			conAcre 		= Utilities.Conversion.StringToDecimal(pConAcre);

			// The APHIS fields are still null at this point, so the insert is given null for them.
			// This insert and the plug-in record share the transaction opened above, which is
			// committed next.
			insertToDatabase(da, true);

			da.CommitTransaction();
		}

        public static void RecordAnimalCost(DataAccess pDa, long pInternalAnimalID, decimal pCost)
        {

        }


        public void LoadFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, "FarmEnterprise");
            da.CheckSingleRow(string.Format("Viewing Farm Enterprise with ID {0}", enterpriseID));

            da.PopulateVariables(this);

        }

        /// <summary>
        /// Writes the fields into a new FarmEnterprise row. The caller supplies the DataAccess and
        /// whether it runs in transaction mode.
        /// </summary>
        public void insertToDatabase(DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder sb = new SqlStringBuilder(eSqlStringType.Insert);
            sb.AddNameValue("EnterpriseID", enterpriseID);
            sb.AddNameValue("milkRecCompany", milkRecCompany);
            sb.AddNameValue("milkBuyer", milkBuyer);
            sb.AddNameValue("informAI", informAI);
            sb.AddNameValue("AiMobileNo", aiMobileNo);
            sb.AddNameValue("AiEmailAddress", aiEmailAddressNo);
            sb.AddNameValue("RPATRegNo", rPATRegNo);
            sb.AddNameValue("MilkBuyerNo", milkBuyerNo);
            sb.AddNameValue("QuotaYear", quotaYear);
            sb.AddNameValue("AssignedQuota", assignedQuota);
            sb.AddNameValue("ButterFatBase", butterFatBase);
            sb.AddNameValue("YearToDateSupply", yearToDateSupply);
            sb.AddNameValue("ButterFatAveToDate", butterFatAveToDate);
            sb.AddNameValue("TORROVELUsername", torroVelUsername);
            sb.AddNameValue("TORROVELPassword", torroVelPassword);
            sb.AddNameValue("LastUpdated", lastUpdated);
            sb.AddNameValue("FarmSize", farmSize);
            sb.AddNameValue("ConAcre", conAcre);
            sb.AddNameValue("APHISUsername", aPHISUsername);
            sb.LastNameValue("APHISPassword", aPHISPassword);

            string sqlStr = string.Format("INSERT INTO [FarmEnterprise] ({0}) VALUES ({1})", sb.Columns, sb.Values);

            pDa.InsertRow(sqlStr, pTransaction);
        }

        /// <summary>
        /// The herd, its optional friendly name and, for beef, its HerdBeefInfo are written in one
        /// committed transaction. The APHIS load runs only after the commit, outside that
        /// transaction, and uses this object's APHIS credentials rather than the pGov arguments.
        /// Returns the new herd's internal ID.
        /// </summary>
        public long AddHerd(string pMinistryHerdNumber, string pHerdType, bool pLoadFromAPHIS, string pBeefType, string pGovUsername, string pGovPassword, AnimalManager.eGovRegType pGovType, bool pBeef, string pFriendlyName)
        {
            Herd newHerd = new Herd(pMinistryHerdNumber, pHerdType, enterpriseID, pGovUsername, pGovPassword, pGovType);

            if (pFriendlyName != "")
            {
                newHerd.SetFriendlyName(pFriendlyName);
            }

            DataAccess da = new DataAccess();
            da.StartTransaction();
            newHerd.WriteHerdToDatabase(da, true, true);

            if (pBeef)
            {
                HerdBeefInfo herdBeefInfo = new HerdBeefInfo(newHerd.InternalHerdID);
                herdBeefInfo.SetValues(pBeefType);
                herdBeefInfo.AddToDatabaseTransaction(da);
            }

            da.CommitTransaction();

            if (pLoadFromAPHIS)
            {
                newHerd.LoadFromAPHIS(aPHISUsername, aPHISPassword, pMinistryHerdNumber);
            }

            return newHerd.InternalHerdID;
        }

        /// <summary>
        /// Follows the same steps as the other AddHerd, but builds the herd from pPpsn, pVat, pCro
        /// and pPac. It has no APHIS load and no return value.
        /// </summary>
        public void AddHerd(string pMinistryHerdNumber, string pHerdType, string pBeefType, string pPpsn, string pVat, string pCro, string pPac, 
            string pGovPassword, AnimalManager.eGovRegType pGovType, bool pBeef, string pFriendlyName)
        {
            Herd newHerd = new Herd(pMinistryHerdNumber, pHerdType, enterpriseID, pGovPassword, pGovType, pPpsn, pVat, pCro, pPac);

            if(pFriendlyName != "")
            {
                newHerd.SetFriendlyName(pFriendlyName);
            }

            DataAccess da = new DataAccess();
            da.StartTransaction();
            newHerd.WriteHerdToDatabase(da, true, true);

            if (pBeef)
            {
                HerdBeefInfo herdBeefInfo = new HerdBeefInfo(newHerd.InternalHerdID);
                herdBeefInfo.SetValues(pBeefType);
                herdBeefInfo.AddToDatabaseTransaction(da);
            }

            da.CommitTransaction();
        }

        /// <summary>
        /// DisplayName copies FriendlyName and falls back to MinistryHerdNumber when that is blank
        /// or only spaces; a DBNull friendly name reads as empty and falls back too. For example,
        /// FriendlyName "  " with herd number "H1" shows "H1".
        /// </summary>
        public DataTable DisplayHerds()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID",enterpriseID,"Herd");
            DataTable dt = da.ds.Tables[0];
            dt.Columns.Add("DisplayName", typeof(string));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["DisplayName"] = dt.Rows[i]["FriendlyName"];

                if (dt.Rows[i]["DisplayName"].ToString().Trim() == "")
                {
                    dt.Rows[i]["DisplayName"] = dt.Rows[i]["MinistryHerdNumber"];
                }
            }
            return dt;
        }

        /// <summary>
        /// A herd belonging to another enterprise is only logged, and its number is still returned.
        /// long.Parse throws if the stored EnterpriseID is empty or not numeric.
        /// </summary>
        public string GetMinistryHerdNo(long pInternalHerdID)
        {
            DataAccess da = new DataAccess();
            
            da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, "Herd");
            da.CheckSingleRow(string.Format("Viewing Herd with ID {0}", pInternalHerdID));
            if (long.Parse(da.ds.Tables[0].Rows[0]["EnterpriseID"].ToString()) != enterpriseID)
            {
                Exception e = new Exception();
                string s = string.Format("Bad data in herd table expected Enterprise ID {0} stored is {1} ", enterpriseID, da.ds.Tables[0].Rows[0]["EnterpriseID"]);
                ErrorLog el = new ErrorLog(e, s);
            }
            return da.ds.Tables[0].Rows[0]["MinistryHerdNumber"].ToString();
        }

	}
}
