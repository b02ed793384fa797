/*
 * Represents one business entry and moves it between memory and the Enterprise table, along with
 * its contact details, marketing answers, pictures and user mappings. A new object takes its ID
 * from IDManager. One built from an ID loads its fields from the table at once. Callers fill the
 * fields through SetQuickValues or SetValues, which also build the ContactDetails and
 * MarketingInfo children, then persist with AddToDatabase or UpdateDatabase, or with the
 * Transaction variants when they already hold an open DataAccess. The static methods read joined
 * rows for display without building an object.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections;
using DatabaseInteraction;
using Utilities;
using UserManager;
using IDManagement;

namespace EnterpriseManager
{
	public class Enterprise
	{
		/// <summary>Herd.BeefEnterpriseType, numbered as AnimalManager.eBeefEnterpriseType (BeefFinishing 4: after weaning)</summary>
		public enum eBeefEnterpriseType
		{
			Post = 4
		}

		/// <summary>
		/// Set only by the constructors. Every insert, update, child record and user mapping is
		/// keyed by it, so it must be in place before any write.
		/// </summary>
		private long enterpriseID;								
		private string vatNumber;
		private string companyName;
		private int companyType;
		private string otherCompanyType;
		private string keyWords;
		private string productInfo;
		private DateTime dateAdded;
		private long addedByUserID;
		private long ownedByEnterpriseID;
		private string thirdPartyAccountNo;
		private int thirdPartyCustomerType;
		private long ownedByUserID;
		private int directoryStatus;
		private int package;
		/// <summary>
		/// Null after the first SetQuickValues overload. The write methods test for null and then
		/// skip the child record.
		/// </summary>
		private ContactDetails contactDetails;
		/// <summary>
		/// Built only by the full SetValues. Both SetQuickValues overloads clear it, so quick
		/// entries store no marketing row.
		/// </summary>
		private MarketingInfo marketingInfo;
		private byte[] thumbPicture;
		/// <summary>
		/// Decides whether writeToDatabase stores the thumbnail bytes: they are written only when
		/// this is above zero, whatever the array holds.
		/// </summary>
		private int thumbPictureSize;
		private string thumbPictureType;
		private byte[] mainPicture;
		/// <summary>
		/// Plays the same gating role for the main picture bytes.
		/// </summary>
		private int mainPictureSize;
		private string mainPictureType;
		
		public string VatNumber
		{
			get{return vatNumber;}
			set{vatNumber = value;}
		}
		public string CompanyName
		{
			get{return companyName;}
			set{companyName = value;}
		}
		public int CompanyType
		{
			get {return companyType;}
			set {companyType = value;}
		}
		public string ThirdPartyAccountNo
		{
			get {return thirdPartyAccountNo;}
			set {thirdPartyAccountNo = value;}
		}
		public int ThirdPartyCustomerType
		{
			get {return thirdPartyCustomerType;}
			set {thirdPartyCustomerType = value;}
		}
		public string OtherCompanyType
		{
			get{return otherCompanyType;}
			set{otherCompanyType = value;}
		}
		public string KeyWords
		{
			get{return keyWords;}
			set{keyWords = value;}
		}
		public string ProductInfo
		{
			get{return productInfo;}
			set{productInfo = value;}
		}
		public DateTime DateAdded
		{
			get{return dateAdded;}
			set{dateAdded = value;}
		}
		public long AddedByUserID
		{
			get{return addedByUserID;}
			set{addedByUserID = value;}
		}
		public int DirectoryStatus
		{
			get{return directoryStatus;}
			set{directoryStatus = value;}
		}
		public int Package
		{
			get{return package;}
			set{package = value;}
		}
		public byte[] ThumbPicture
		{
			get {return thumbPicture;}
			set {thumbPicture = value;}
		}
		public int ThumbPictureSize
		{
			get {return thumbPictureSize;}
			set {thumbPictureSize = value;}
		}
		public string ThumbPictureType
		{
			get {return thumbPictureType;}
			set {thumbPictureType = value;}
		}
		public byte[] MainPicture
		{
			get {return mainPicture;}
			set {mainPicture = value;}
		}
		public int MainPictureSize
		{
			get {return mainPictureSize;}
			set {mainPictureSize = value;}
		}
		public string MainPictureType
		{
			get {return mainPictureType;}
			set {mainPictureType = value;}
		}
		public long EnterpriseID
		{
			get {return enterpriseID;}
		}
		/// <summary>
		/// Starts empty. writeToDatabase adds a second mapping insert only when it holds IDs.
		/// </summary>
		private ArrayList otherUserIDs = new ArrayList();

		/// <summary>
		/// Takes the value IDManager currently holds for the EnterpriseID key. No row is written
		/// until AddToDatabase or AddToDatabaseTransaction runs.
		/// </summary>
		public Enterprise()
		{
			IDManager id = new IDManager("EnterpriseID");
			enterpriseID = id.CurrentID;
		}

		/// <summary>
		/// Loads straight away, so a row with this ID is expected. loadFromDatabase runs
		/// CheckSingleRow on the result with a message naming the ID.
		/// </summary>
		public Enterprise(long pEnterpriseID)
		{
			enterpriseID = pEnterpriseID;
			loadFromDatabase();
		}

		/// <summary>
		/// Stores the enum's numeric value, not its name, in thirdPartyCustomerType.
		/// </summary>
		public void SetNavisionDetails(string pNavisionNo, eCogentNavisionType pType)
		{
			thirdPartyAccountNo = pNavisionNo;
			thirdPartyCustomerType = (int) pType;
		}

		/// <summary>
		/// Minimal entry with no contact or marketing data: directoryStatus becomes 2 and dateAdded
		/// the current local time. Enum.Parse matches package names case-sensitively and also
		/// accepts a numeric string. On failure the error is logged and package keeps its previous
		/// value, 0 on a fresh object.
		/// </summary>
		public void SetQuickValues(string pVatNumber, string pCompanyName, long pOwnedByEnterpriseID, string pPackage)
		{
			vatNumber = pVatNumber;
			companyName = pCompanyName;
			ownedByEnterpriseID = pOwnedByEnterpriseID;
			dateAdded = System.DateTime.Now;
			directoryStatus = 2;

			try 
			{
				package = (int) Enum.Parse(typeof(ePackages),pPackage);
			} 
			catch (Exception e)
			{
				string s = String.Format("Error when converting package {0} to enum from received string ", pPackage);
				ErrorLog el = new ErrorLog(e,s);
			}
			contactDetails = null;
			marketingInfo = null;
		}

		/// <summary>
		/// Works like the other quick setter but builds a ContactDetails with county, mobile, fax,
		/// e-mail and web left blank, a fixed country value of "196", the company name as contact
		/// name and a state of "0". enterpriseID must already be set because it is handed to the
		/// child.
		/// </summary>
		public void SetQuickValues(string pCompanyName, string pAddressLine1, string pAddressLine2, string pTown, string pPostCode, string pTelephoneNo, long pOwnedByEnterpriseID,string pPackage)
		{
			companyName = pCompanyName;
			ownedByEnterpriseID = pOwnedByEnterpriseID;
			dateAdded = System.DateTime.Now;
			directoryStatus = 2;

			try 
			{
				package = (int) Enum.Parse(typeof(ePackages),pPackage);
			} 
			catch (Exception e)
			{
				string s = String.Format("Error when converting package {0} to enum from received string ", pPackage);
				ErrorLog el = new ErrorLog(e,s);
			}

			contactDetails = new ContactDetails(pAddressLine1, pAddressLine2, pTown, "", pPostCode, "196", pTelephoneNo, "", "", "", "", 0, enterpriseID, pCompanyName, "0");
			marketingInfo = null;
		}
		
		public void SetValues(string pVatNumber, string pCompanyName, string pCompanyType, string pOtherCompanyType, 
			string pKeyWords, string pProductInfo, long pAddedByUserID, long pOwnedByUserID, string pAddressLine1, 
			string pAddressLine2, string pTown, string pCounty, string pPostcode, string pCountry,
			string pTelephoneNo, string pMobileNumber, string pFaxNo, string pEmailAddress, string pWebSite,
			string pContactName, string pWhereHear, string pExistingSware, string pNameExistSware, 
			string pBBandAccess, string pWantBBAccess, string pPackage, double pLongitude, double pLatitude)
		{
			// Forwards to the full overload with the state argument fixed to "0". All other
			// arguments pass through in the same order.
			SetValues(pVatNumber,pCompanyName,pCompanyType,pOtherCompanyType,pKeyWords, pProductInfo,
				pAddedByUserID,pOwnedByUserID, pAddressLine1,pAddressLine2,pTown,pCounty,pPostcode,
				pCountry,"0",pTelephoneNo,pMobileNumber,pFaxNo,pEmailAddress,pWebSite,
				pContactName,pWhereHear,pExistingSware,pNameExistSware, 
				pBBandAccess,pWantBBAccess,pPackage, pLongitude, pLatitude);

		}
		
		/// <summary>
		/// Marks the entry with directoryStatus 1, unlike the quick setters' 2. It sets GPS on the
		/// new ContactDetails right after creating it. Both children receive the current
		/// enterpriseID.
		/// </summary>
		public void SetValues(string pVatNumber, string pCompanyName, string pCompanyType, string pOtherCompanyType, 
			string pKeyWords, string pProductInfo, long pAddedByUserID, long pOwnedByUserID, string pAddressLine1, 
			string pAddressLine2, string pTown, string pCounty, string pPostcode, string pCountry, string pState,
			string pTelephoneNo, string pMobileNumber, string pFaxNo, string pEmailAddress, string pWebSite,
			string pContactName, string pWhereHear, string pExistingSware, string pNameExistSware, 
			string pBBandAccess, string pWantBBAccess, string pPackage, double pLongitude, double pLatitude)
		{

			companyType = Utilities.Conversion.StringToInt32(pCompanyType);
			vatNumber = pVatNumber;
			companyName = pCompanyName;
			otherCompanyType = pOtherCompanyType;
			keyWords = pKeyWords;
			productInfo = pProductInfo;
			addedByUserID = pAddedByUserID;
			ownedByUserID = pOwnedByUserID;
			dateAdded = System.DateTime.Now;
			
			try 
			{
				package = (int) Enum.Parse(typeof(ePackages),pPackage);
			} 
			catch (Exception e)
			{
				string s = String.Format("Error when converting package {0} to enum from received string ", pPackage);
				ErrorLog el = new ErrorLog(e,s);
			}
			directoryStatus = 1;
			contactDetails = new ContactDetails(pAddressLine1, pAddressLine2, pTown, pCounty, pPostcode, pCountry, pTelephoneNo, pMobileNumber, pFaxNo, pEmailAddress, pWebSite, 0, enterpriseID, pContactName, pState);
			contactDetails.SetGps(pLongitude,pLatitude);
			marketingInfo = new MarketingInfo(pWhereHear, pExistingSware, pNameExistSware, pBBandAccess, pWantBBAccess, enterpriseID);
		}

		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			// The Enterprise row, pictures and owner mapping go first, then the children, all on
			// the caller's DataAccess so they share its transaction. A null child is skipped, so
			// an entry from the first SetQuickValues writes only the Enterprise row.
			writeToDatabase(true, pDa, true);

			if(contactDetails != null)
			{
				contactDetails.InsertToDatabase(pDa);
			}

			if(marketingInfo != null)
			{
				marketingInfo.InsertToDatabase(pDa,true);
			}
		}

		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			// Only contact details follow the update. marketingInfo is not written here, and owner
			// mappings are added only for new entries.
			writeToDatabase(false, pDa, true);
			if(contactDetails != null)
			{
				contactDetails.UpdateDatabase(pDa);
			}

		}

		/// <summary>
		/// Keeps a reference to the caller's array rather than a copy, so later changes to that
		/// array show up when written. The size argument, not the array length, decides whether
		/// writeToDatabase stores the bytes.
		/// </summary>
		public void SetMainPicture(ref byte[] pPicture, string pPictureType, int pPictureSize)
		{
			mainPicture = pPicture;
			mainPictureType = pPictureType;
			mainPictureSize = pPictureSize;
			
		}

		public void SetThumbPicture(ref byte[] pPicture, string pPictureType, int pPictureSize)
		{
			thumbPicture = pPicture;
			thumbPictureType = pPictureType;
			thumbPictureSize = pPictureSize;
		}

		/// <summary>
		/// Wraps AddToDatabaseTransaction in its own DataAccess transaction and commits it.
		/// </summary>
		public void AddToDatabase()
		{
			DataAccess da = new DataAccess();

			da.StartTransaction();
			AddToDatabaseTransaction(da);
			da.CommitTransaction();
		}

		/// <summary>
		/// Adds a mapping with Owner 0 for the user, in transaction mode on the caller's
		/// DataAccess. A zero enterpriseID is only logged and the insert still runs.
		/// </summary>
		public void AddUser(DataAccess pDa, long pUserID)
		{
			if (enterpriseID == 0)
			{
				ErrorLog el = new ErrorLog(new Exception(),"No ent ID set");
			}
			SqlStringBuilder sb = new SqlStringBuilder(eSqlStringType.Insert);
			sb.AddNameValue("InternalUserID",pUserID);
			sb.AddNameValue("Owner",0);
			sb.LastNameValue("EnterpriseID",enterpriseID);
			string sqlMapStr = string.Format("INSERT INTO EnterpriseUserMapper ({0}) VALUES ({1})",sb.Columns,sb.Values);
			
			pDa.InsertRow(sqlMapStr,true);
		}

		/// <summary>
		/// Builds one column list for either insert or update, with EnterpriseID among the columns
		/// in both modes. Picture bytes are not in that list and are written afterwards by
		/// AddBinary against the same row. For a new entry whose ownedByUserID is above zero, an
		/// owner mapping (Owner 1) is inserted, followed by one built from otherUserIDs when that
		/// list has entries.
		/// </summary>
		public void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
			short owner = 1;
			short notOwner = 0;
			bool areOtherUsers = false;
			SqlStringBuilder sb;
			if(pNewEntry)
			{
				sb = new SqlStringBuilder(eSqlStringType.Insert);
			}
			else
			{
				sb = new SqlStringBuilder(eSqlStringType.Update);
			}
			
			sb.AddNameValue("EnterpriseID",enterpriseID);
			sb.AddNameValue("ThirdPartyAccountNo",thirdPartyAccountNo);
			sb.AddNameValue("ThirdPartyCustomerType",thirdPartyCustomerType);
			sb.AddNameValue("VatNumber",vatNumber);
			sb.AddNameValue("CompanyName",companyName);
			sb.AddNameValue("CompanyType",companyType);
			sb.AddNameValue("OtherCompanyType",otherCompanyType);
			sb.AddNameValue("Keywords",keyWords);
			sb.AddNameValue("ProductInfo",productInfo);
			sb.AddNameValue("DateAdded",dateAdded);
			sb.AddNameValue("DirectoryStatus",directoryStatus);
			sb.AddNameValue("Package",package);	
			sb.AddNameValue("MainPictureType", mainPictureType);
			sb.AddNameValue("MainPictureSize", mainPictureSize);
			sb.AddNameValue("OwnedByEnterpriseID", ownedByEnterpriseID);
			sb.AddNameValue("ThumbPictureType",thumbPictureType);
			sb.AddNameValue("ThumbPictureSize",thumbPictureSize);
			// LastNameValue closes the list; every list in this class ends with it.
			sb.LastNameValue("AddedByUserID",addedByUserID);

			if(pNewEntry)
			{
				string sqlStr = string.Format("INSERT INTO [Enterprise] ({0}) VALUES ({1})",sb.Columns, sb.Values);
				pDa.InsertRow(sqlStr,pTransaction);
			}
			else
			{
				// The update matches the row by this object's enterpriseID.
				string sqlStr = string.Format("UPDATE [Enterprise] SET {0} WHERE EnterpriseID = '{1}'",sb.SetString,enterpriseID);
				pDa.UpdateTable(sqlStr,pTransaction, true);
			}

			// Example: a thumbnail set with size 0 leaves the stored ThumbPicture untouched.
			if (thumbPictureSize > 0)
			{
				pDa.AddBinary("Enterprise","EnterpriseID",enterpriseID,"ThumbPicture",thumbPicture,pTransaction);
			}

			if (mainPictureSize > 0)
			{
				pDa.AddBinary("Enterprise","EnterpriseID",enterpriseID,"MainPicture",mainPicture,pTransaction);
			}

			if(pNewEntry && ownedByUserID > 0)
			{
				sb = new SqlStringBuilder(eSqlStringType.Insert);
				sb.AddNameValue("InternalUserID",ownedByUserID);
				sb.AddNameValue("Owner",owner);
				sb.LastNameValue("EnterpriseID",enterpriseID);
				string sqlMapStr = string.Format("INSERT INTO EnterpriseUserMapper ({0}) VALUES ({1})",sb.Columns,sb.Values);
				
				SqlStringBuilder sb2 = new SqlStringBuilder(eSqlStringType.Insert);
				string sqlMap2str;
				for (int i = 0; i < otherUserIDs.Count; i++)
				{
					areOtherUsers = true;
					sb2.AddNameValue("InternalUserID",otherUserIDs[i]);
					sb2.AddNameValue("Owner",notOwner);
					if(i == otherUserIDs.Count-1)
					{
						sb2.LastNameValue("EnterpriseID",otherUserIDs[i]);
					}
					else
					{
						sb2.AddNameValue("EnterpriseID",otherUserIDs[i]);
					}
				}
				sqlMap2str = string.Format("INSERT INTO EnterpriseUserMapper ({0}) VALUES ({1})",sb2.Columns,sb2.Values);

				pDa.InsertRow(sqlMapStr,pTransaction);
				if(areOtherUsers)
				{
					pDa.InsertRow(sqlMap2str,pTransaction);
				}
			}




			
		}

		public void UpdateDatabase()
		{
			DataAccess da = new DataAccess();

			da.StartTransaction();
			
			UpdateDatabaseTransaction(da);

			da.CommitTransaction();
		}

		/// <summary>
		/// Returns enterprises whose OwnedByEnterpriseID is this one, joined to ContactDetails. The
		/// package filter is appended as an extra condition using the enum's integer value; a
		/// package worth 3 adds " AND Package = '3'".
		/// </summary>
		public DataTable ListMyOwned(ePackages pack)
		{
			string sqlString = string.Format(" AND Package = '{0}'",(int) pack);
			DataAccess da = new DataAccess();
			da.LoadJoinDatabaseTable("EnterpriseID","OwnedByEnterpriseID",enterpriseID,"Enterprise","ContactDetails",sqlString);
			return da.ds.Tables[0];
		}

		private void loadFromDatabase()
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("EnterpriseID",enterpriseID,"Enterprise");
			da.CheckSingleRow(string.Format("Viewing Enterprise with ID {0}",enterpriseID));

			// Fills this object's fields from the loaded row.
			da.PopulateVariables(this);

		}

		/// <summary>
		/// Loads the Enterprise row joined to its ContactDetails and checks it with CheckSingleRow.
		/// AgriDirectory then formats the table for display, and the first row is returned.
		/// </summary>
		public static DataRow ViewEnterpriseContactDetails(long pEnterpiseID)
		{
			DataAccess da = new DataAccess();
			da.LoadJoinDatabaseTable("EnterpriseID","A.EnterpriseID",pEnterpiseID,"Enterprise","ContactDetails","");
			da.CheckSingleRow(string.Format("Viewing Enterpise with ID {0}", pEnterpiseID));
			DataTable dt = da.ds.Tables[0];
			AgriDirectory ad = new AgriDirectory();
			ad.FormatForDisplay(ref dt);
			return dt.Rows[0];	
		}

		/// <summary>
		/// Joins Enterprise to EnterpriseUserMapper and then to [User], so each row is one user
		/// mapped to the enterprise, with that user's columns.
		/// </summary>
		public static DataTable ListUserContactDetails(long pEnterpriseID)
		{
			DataAccess da = new DataAccess();
			da.LoadDoubleJoinDatabaseTable("EnterpriseID","InternalUserID","Enterprise.EnterpriseID",pEnterpriseID,"Enterprise","EnterpriseUserMapper","[User]","");
			return da.ds.Tables[0];
		}

		/// <summary>
		/// Adds FullName from the trimmed FirstName and SecondName joined by a space; "Ann " and "
		/// Lee" give "Ann Lee". Both columns must exist or the row indexer throws, and a DBNull
		/// value becomes an empty part.
		/// </summary>
		private void formatForDisplay(ref DataTable dt)
		{
			dt.Columns.Add("FullName", typeof(string));

			for(int i=0;i<dt.Rows.Count;i++)
			{
				dt.Rows[i]["FullName"] = string.Format("{0} {1}", dt.Rows[i]["FirstName"].ToString().Trim(), dt.Rows[i]["SecondName"].ToString().Trim());
			}
		}
	}
}
