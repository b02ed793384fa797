/*
 * Drives the APHIS livestock web site the way a logged-in browser would: it posts forms, follows
 * pages and scrapes the returned HTML with IndexOf and Substring. With this it reads herds, animal
 * status, movements, progeny and market lists, and registers births, twins, deaths, stillbirths
 * and movement notifications. Each request after login carries the session cookies in the shared
 * cookies field, which Authenticate first fills and which navigatePage, Authenticate and
 * NotifyMovement replace from each response. Authenticate must therefore run first, and each
 * process page is normally preceded by a navigatePage to its entry page. Scraped herd rows are
 * cached in the single AphisImportTable of aphisHerdDs by loadHerd and reused by status,
 * comparison, download and movement lookups. Registration results go back into the caller's
 * DataView columns AphisReply, AphisWarning and AphisWritten.
 */
namespace ExternalInterfaceManager
{
	using System;
	using System.Web.Mail;
	using System.Web; 
	using System.Data;
	using System.Net;
	using System.Text;
	using System.IO;
	using System.Collections;
	using System.Web.Configuration;
	using Utilities;
	using DatabaseInteraction;
	using UserManager;
	using AnimalManager;
	using IDManagement;
	using System.Xml;
	using System.Web.UI;

	/// <summary>
	/// Summary description for APHIS.
	/// </summary>
	public class APHIS
	{

		/// <summary>
		/// Marker texts located in pages that APHIS returns. They are found with case-sensitive
		/// IndexOf on the raw HTML unless a method lower-cases the page first, so any change of
		/// wording on the site makes the matching parse find nothing.
		/// </summary>
		private const string SELECT_HERD_TAG = "select the herd number that you wish to use in APHIS";
		private const string HERD_NO_TAG = "HerdNo:";
		private const string CONFIRMATION_TAG = "Confirmation ID";
		/// <summary>
		/// ERROR_TAG includes the leading '&gt;' so that findResponse starts reading the message
		/// text right after the closing bracket of the element that holds it.
		/// </summary>
		private const string ERROR_TAG = ">ERROR: ";
		/// <summary>
		/// ERROR_CANT_FIND is what GetCurrentStatus looks for to decide that the number was not
		/// recognised and should be retried in retag format.
		/// </summary>
		private const string ERROR_CANT_FIND = "ERROR: Animal number";
		private const string PERMIT_ERROR_TAG = "The following Animals included in this move require a licence:";
		private const string FQAS_TAG = "FQAS Eligible";
		private const string STATUSES_TAG = "Statuses";
		/// <summary>
		/// The twin registration page spells the confirmation label without a space, so
		/// findMultipleResponse searches for this variant instead of CONFIRMATION_TAG.
		/// </summary>
		private const string CONFIRMATION_TAG_TWIN = "ConfirmationID";
		private const string DVO_TAG = "contact your local DVO";
		private const string PROGENY_TAG = ">Progeny<";
		/// <summary>
		/// getDamID returns the text between this JavaScript call prefix and the next single quote,
		/// e.g. OpenDAMDetails('X') gives X.
		/// </summary>
		private const string DAM_JS_DETAILS_TAG = "OpenDAMDetails('";
		private const string WARNING_TAG = "The following warnings have been issued:";

		/// <summary>
		/// Row ceilings for the three table parsers. Going over one only builds an ErrorLog;
		/// parsing carries on and the extra rows are still added.
		/// </summary>
		private const int MAX_APHIS_COUNT = 2000;
		private const int MAX_PROGENY_COUNT = 20;
		private const int MAX_MOVEMENT_COUNT = 5000;
		/// <summary>
		/// Cells read per scraped row. Cells are stored by position, so each count must match the
		/// leading columns of its target table: 11 for AphisImportTable, the first 8 columns of
		/// MovementsTable and all 5 of CalfTable.
		/// </summary>
		private const int MOVEMENT_ITEM_NO = 8;
		private const int APHIS_ITEM_NO = 11;
		private const int PROGENY_ITEM_NO = 5;
		/// <summary>
		/// Age limit in months used by convertMovements: an animal whose DOB plus 26 months is
		/// before now gets Warning "&gt; 26".
		/// </summary>
		private const int WARN_AGE = 26;
		private const string ANIMALS_IN_TAG = "Animals Moved In";
		private const string ANIMALS_OUT_TAG = "Animals Moved Out";
		/// <summary>
		/// Prefix that convertMovements puts before a FromTo value that parses as an integer, e.g.
		/// 123456 becomes "Herd No: 123456".
		/// </summary>
		private const string HERD_NO = "Herd No: ";
		private const string OPTION_VALUE = "option value='";
		/// <summary>
		/// Facility codes posted as hidFacility by NotifyMovement for move type "A" and "M"
		/// respectively.
		/// </summary>
		private const string ABATTOIR_FACILITY = "ABAT";
		private const string MARKET_FACILITY = "MARK";
		/// <summary>
		/// Reply texts compared against the trimmed findResponse reply. The first triggers a single
		/// retry with the dam number in retag format; the second triggers a progeny lookup to name
		/// the conflicting calf. APHIS_DAM_PROBLEM is matched in RegisterEntries to give a clearer
		/// message.
		/// </summary>
		private const string APHIS_ERROR_BAD_DAM_NO = "Dam number entered is invalid";
		private const string APHIS_ERROR_BIRTH_CONFLICT = "It is not possible to register this animal as there is a birth conflict with another animal, please contact your local DVO to complete the registration.";
		private const string BAD_ANIMAL_TAG = "ERROR: Animal number";
		private const string GEN_ERROR_TAG = "ERROR";
		/// <summary>
		/// Compared against the lower-cased page in CheckNumber, so it must stay lower case.
		/// </summary>
		private const string DEAD_ANIMAL_TAG = "<td>dead</td>";
		private const string APHIS_DAM_PROBLEM = "UNDEFINED ERROR WHILST PROCESSING ANIMAL"; 

		/// <summary>
		/// Base URL read once per process from the AphisSiteURL setting, with a built-in fallback.
		/// Most page URLs below are built from it when an instance is created, so a changed setting
		/// is only picked up by a new process.
		/// </summary>
		private static string aphisURL = DatabaseInteraction.DataAccess.Setting("AphisSiteURL", "https://eservices.ruralni.gov.uk/eservices/aphis/");
		private static string aphisMarketURL = "https://www2.dardni.gov.uk/AphisPortals/eservices/elivestock/";


		// Aphis URLs
		private string verifyURL = DatabaseInteraction.DataAccess.Setting("AphisURL", "https://www2.dardni.gov.uk") + "/AphisPortals/Login.aspx";
		/// <summary>
		/// Pages whose names end in Nav are entry pages fetched with navigatePage; the matching
		/// Process pages receive the form POST that follows.
		/// </summary>
		private string movementNotifyURL = aphisURL + "MV-Move-Nav.asp";
		private string movementNavURL = aphisURL + "MV-CheckODT-Process.asp";
		private string movementFacilityURL = aphisURL + "MV-Process.asp";
		private string movementFacility2URL = aphisURL + "MV-Process-Nav.asp";
		private string movementsMC2 = aphisURL + "MV-MC2a.asp";
		private string marketNavigateURL = aphisMarketURL + "EL-CH-Reg-Nav.asp";
		private string marketChooseDateURL = aphisMarketURL + "EL-CH-MarketSO-Process.asp";
		private string marketDownloadURL = aphisMarketURL + "EL-MV-MarketList-Reg-Nav.asp?MarketListType=1";
		private string marketShowDetailsURL = aphisMarketURL + "EL-AN-Results.asp";
		private string regBirthEntryURL = aphisURL + "RB-Reg-Nav.asp";
		private string regBirthURL = aphisURL + "RB-Process.asp";
		private string herdURL = aphisURL + "herdlist.asp?Status=true&OrderBy=SortKey";
		private string indexHerdURL = aphisURL + "index.asp";
		/// <summary>
		/// Text whose presence in the login reply sets isAuthenticated.
		/// </summary>
		private string successLoginString = "You have successfully logged in";
		private string batchEntryURL = aphisURL + "To Specify";
		private string batchRegisterURL = aphisURL + "To Specify";
		private string regDeathEntryURL = aphisURL + "RD-Reg-Nav.asp";
		private string regDeathURL = aphisURL + "RD-Process.asp";
		private string regStillBornEntryURL = aphisURL + "RS-Reg-Nav.asp";
		private string regStillBornURL = aphisURL + "RS-Process.asp";
		private string regTwinBirthEntryURL = aphisURL + "RB-MultiReg-Nav.asp";
		private string regTwinBirthURL = aphisURL + "RB-MultiProcess.asp";
		private string animalDetailsEntryURL = aphisURL + "AN-Reg-Nav.asp";
		private string animalDetailsURL = aphisURL + "AN-Process.asp";
		private string movementsInEntryURL = aphisURL + "MV-Animal-Nav.asp?Direction=IN";
		private string movementsOutEntryURL = aphisURL + "MV-Animal-Nav.asp?Direction=OUT";
		private string movementsURL = aphisURL + "MV-Animal-Process.asp";
		private string changeHerdURL = aphisURL + "CH-Process.asp";

		// Members		
		private System.Net.CookieCollection cookies = new CookieCollection();
		/// <summary>
		/// Local herd key, set by CheckInconsistancies and InitialDownload before convertToFwHerd
		/// builds animals under it.
		/// </summary>
		private long internalHerdID;
		private string ministryHerdID;
		/// <summary>
		/// Cache holding the one table AphisImportTable, created by makeAphisTable in both
		/// constructors and refilled by loadHerd.
		/// </summary>
		private DataSet aphisHerdDs;
		/// <summary>
		/// Kept from a successful Authenticate, because the registration forms post it again as
		/// txtPassword.
		/// </summary>
		private string password;
		/// <summary>
		/// Herd the session works on: navigatePage uses it to pick the herd when APHIS offers a
		/// choice, CheckNumber posts it, and NotifyMovement sends it as hidFromHerd.
		/// </summary>
		private string herdNo;
		private string debugString;
		/// <summary>
		/// Set only by a successful Authenticate. Methods that check it only log when it is false
		/// and still make their requests.
		/// </summary>
		private bool isAuthenticated;
		/// <summary>
		/// Set by loadHerd after a successful parse. convertToFwHerd logs when it is false, and
		/// loadHerd logs when it is already true.
		/// </summary>
		private bool herdLoadedInCache;
		private eAphisRegMethod regMethod;
		/// <summary>
		/// One-shot guards for the recursive retries in registerCalf, registerStillBorn and
		/// GetCurrentStatus. Each is 0 before a first attempt, and the caller or the retrying
		/// method sets it back to 0 afterwards.
		/// </summary>
		private int birthRetries;
		private int statusRetries;
		/// <summary>
		/// HttpWebRequest timeouts are in milliseconds: 2400000 is 40 minutes and 300000 is 5
		/// minutes.
		/// </summary>
		private const int APHIS_REQUEST_TIMEOUT_LONG = 2400000;
		private const int APHIS_REQUEST_TIMEOUT_SHORT = 300000;

		/// <summary>
		/// Every response body is decoded with code page 1252, the same code page the form bodies
		/// are encoded in.
		/// </summary>
		private Encoding enc=Encoding.GetEncoding(1252);

		#region Constructors and Properties

		/// <summary>
		/// Returns debugString, which no method shown here assigns.
		/// </summary>
		public string DebugString
		{
			get
			{
				return this.debugString;
			}
		}

		public string HerdNo
		{
			get
			{
				return herdNo;
			}
			set
			{
				herdNo = value;
			}
		}

		public bool IsAuthenticated
		{
			get
			{
				return isAuthenticated;
			}
		}

		/// <summary>
		/// Exposes the cache DataSet; its AphisImportTable is only filled after loadHerd has run.
		/// </summary>
		public System.Data.DataSet Ds
		{
			get
			{
				return aphisHerdDs;
			}
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="pHerdNo">Aphis Herdno</param>
		public APHIS(string pHerdNo)
		{
			// Builds the empty cache table; nothing contacts APHIS until Authenticate is called.
			aphisHerdDs = new DataSet();
			herdNo =  pHerdNo;
			makeAphisTable();
			this.isAuthenticated = false;
			herdLoadedInCache = false;

		}
		/// <summary>
		/// Constructor 
		/// </summary>

		public APHIS()
		{
			// Leaves herdNo unassigned, so the herd must be set through HerdNo before methods that
			// post or compare it are used.
			aphisHerdDs = new DataSet();
			this.makeAphisTable();
			this.isAuthenticated = false;
			herdLoadedInCache = false;
		}

		#endregion

		#region Public methods 
		// ---------------------------------------------------- PUBLIC METHODS ---------------------------------------------

		public static string GetAphisURL()
		{
			// Exposes the configured base URL without needing an instance.
			return aphisURL;
		}


		/// <summary>
		/// Gets calf list
		/// </summary>
		/// <param name="pNationalID">Aphis Dam No</param>
		/// <param name="pHerdNo">Aphis Herdno</param>
		public DataTable GetCalfList(string pNationalID, string pHerdNo)
		{
			// Tell APHIS that we want to query status

			navigatePage(this.animalDetailsEntryURL);

			// Opens the animal details entry page, posts the dam number and herd, and parses the
			// progeny table of the reply into CalfTable rows (NationalID, Colour, Breed, Sex,
			// DOB). Uses the pHerdNo argument, not the instance herd.
			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = (HttpWebRequest)WebRequest.Create(this.animalDetailsURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "txtNumber=" + System.Web.HttpUtility.UrlEncode(pNationalID) + "&hidHerdNo = " + System.Web.HttpUtility.UrlEncode(pHerdNo) + "&hidNumber=" + System.Web.HttpUtility.UrlEncode(pNationalID);
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
            // Timeout is set after the body has been written; it governs the GetResponse call that
            // follows.
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            HttpWebResponse webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();

			return loadProgenyDataSet(aphisHtml);
		}

		/// <summary>
		/// Same request as GetCalfList, but the reply is searched for the dam link and the dam
		/// number is returned, or an empty string when the page has none.
		/// </summary>
		public string GetDamID(string pNationalID, string pHerdNo)
		{
			// Tell APHIS that we want to query status
			navigatePage(this.animalDetailsEntryURL);
			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = (HttpWebRequest)WebRequest.Create(this.animalDetailsURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "txtNumber=" + System.Web.HttpUtility.UrlEncode(pNationalID) + "&hidHerdNo = " + System.Web.HttpUtility.UrlEncode(pHerdNo) + "&hidNumber=" + System.Web.HttpUtility.UrlEncode(pNationalID);
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            HttpWebResponse webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();

			return getDamID(aphisHtml);
		}

		/// <summary>
		/// Checks if an animal number exists
		/// </summary>
		/// <param name="pNationalID">Ear tag number</param>
		public int CheckNumber(string pNationalID)
		{
			// Tell APHIS that we want to query status
			navigatePage(this.animalDetailsEntryURL);
			// Posts the number with the instance herdNo to the animal details page and reduces the
			// reply to a code: 0 not found or error, 1 found, 2 recorded dead, 3 found with the
			// 01/01/1960 date. An empty herdNo only produces an ErrorLog; the request still goes
			// out.
			if(herdNo=="")
			{
				ErrorLog el = new ErrorLog(new Exception(),"Herd No not set");
			}
			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = (HttpWebRequest)WebRequest.Create(this.animalDetailsURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "txtNumber=" + System.Web.HttpUtility.UrlEncode(pNationalID) + "&hidHerdNo = " + System.Web.HttpUtility.UrlEncode(herdNo) + "&hidNumber=" + System.Web.HttpUtility.UrlEncode(pNationalID);
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            HttpWebResponse webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();

			// The tests run in this order, so any "ERROR" text returns 0 before the dead or date
			// checks are reached. RegisterEntries treats 0 as a cue to retry in retag format, 2 as
			// already dead, 3 as registered but unsellable, and any value above 0 as already on
			// APHIS.
			if(aphisHtml.IndexOf(GEN_ERROR_TAG)>-1)
			{
				return 0;
			}
			else if(aphisHtml.ToLower().IndexOf(DEAD_ANIMAL_TAG)>-1||aphisHtml.IndexOf("A06555")>-1||aphisHtml.IndexOf("A04999")>-1||aphisHtml.IndexOf("A07999")>-1||aphisHtml.IndexOf("A06999")>-1)
			{
				return 2;
			}
			else if(aphisHtml.ToLower().IndexOf("01/01/1960")>-1)
			{
				return 3;
			}
			else if(aphisHtml.IndexOf(pNationalID)>-1)
			{
				return 1;
			}
			else
			{
				return 0;
			}
			
		}

		/// <summary>
		/// Gets status for animal
		/// </summary>
		public void GetCurrentStatus(string pNationalID, string pHerdNo, out string pCorrectedNationalID, out string pFqas, out string pStatuses)
		{
			// Defaults returned when the number cannot be found even after the retry: the number
			// as last posted, with empty FQAS and statuses.
			pCorrectedNationalID = pNationalID;
			pFqas = "";
			pStatuses = "";
			// Tell APHIS that we want to query 
			navigatePage(this.animalDetailsEntryURL);
			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = (HttpWebRequest)WebRequest.Create(this.animalDetailsURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "txtNumber=" + System.Web.HttpUtility.UrlEncode(pNationalID) + "&hidHerdNo = " + System.Web.HttpUtility.UrlEncode(pHerdNo) + "&hidNumber=" + System.Web.HttpUtility.UrlEncode(pNationalID);
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            HttpWebResponse webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();

			// When the number is not found on the first try, the number is converted with
			// Animal.ConvertToAphisRetagFormat and the whole query runs once more. statusRetries
			// stops a second recursion and is cleared on return, so the next call may retry again.
			// The inner call's corrected number is what the caller receives.
			int badNoIndex = aphisHtml.IndexOf(ERROR_CANT_FIND);
			if((badNoIndex != -1)&&(statusRetries==0))
			{
				statusRetries ++;
				pCorrectedNationalID = Animal.ConvertToAphisRetagFormat(pNationalID);

				GetCurrentStatus(pCorrectedNationalID, pHerdNo, out pCorrectedNationalID, out pFqas, out pStatuses);
				statusRetries = 0;
			}
			else if(badNoIndex == -1)
			{
				// getFqasStatus returns "?" for either value whose label is missing from the page.
				getFqasStatus(aphisHtml, out pFqas, out pStatuses);
			}


		}

		/// <summary>
		/// Gets movements into or out of a herd
		/// </summary>
		/// <param name="pHerdNo">Aphis Herdno</param>
		/// <param name="pIn">True for in movements</param>
		/// <param name="pFrom">From date</param>
		/// <param name="pTo">Until date</param>
		/// <param name="pIgnoreDams">True if should no query APHIS for dams</param>
		public DataTable GetMovements(string pHerdNo , bool pIn, DateTime pFrom, DateTime pTo, bool pIgnoreDams, bool pGetFqas)
		{
			// Tell APHIS that we want to query
			// Maintain Aphis session
			navigatePage(this.indexHerdURL);
			// Navigate    
			if(pIn)
			{
				// The In and Out entry pages set which direction the following MV-Animal-Process
				// post lists.
				navigatePage(this.movementsInEntryURL);
			}
			else
			{
				navigatePage(this.movementsOutEntryURL);
			}

			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = (HttpWebRequest)WebRequest.Create(this.movementsURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			// Dates are split into separate unpadded month, day and year fields, e.g. 5 March 2021
			// posts monthFrom=3, dayFrom=5, yearFrom=2021. The hid fields carry today's date.
			param1 = "monthFrom=" + System.Web.HttpUtility.UrlEncode(pFrom.Month.ToString()) + 
				"&dayFrom=" + System.Web.HttpUtility.UrlEncode(pFrom.Day.ToString()) + 
                "&yearFrom=" + System.Web.HttpUtility.UrlEncode(pFrom.Year.ToString()) +
                "&monthTo=" + System.Web.HttpUtility.UrlEncode(pTo.Month.ToString()) + 
				"&dayTo=" + System.Web.HttpUtility.UrlEncode(pTo.Day.ToString()) + 
				"&yearTo=" + System.Web.HttpUtility.UrlEncode(pTo.Year.ToString()) + 
				"&hidMonth=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Month.ToString()) +
                "&hidDay=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Day.ToString()) + 
                "&hidYear=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Year.ToString());
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            HttpWebResponse webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();

			// Parsing fills dams and FQAS from the cached herd for inward moves; convertMovements
			// then rewrites FromTo codes into readable text in place.
			DataTable movements = loadMovementsDataSet(aphisHtml, pIn, pIgnoreDams, pGetFqas);
			convertMovements(ref movements);

			return movements;

		}

		/// <summary>
		/// Convert Aphis IDs in a Movement table to strings
		/// </summary>
		private void convertMovements(ref DataTable dt)
		{
			ListManager lmAbattoirs = new ListManager("NIAbattoirs");
			ListManager lmMarkets= new ListManager("NIMarkets");
			for(int rowCount =0;rowCount<dt.Rows.Count;rowCount++)
			{
				int lFrom =0;
				string aphisFrom=dt.Rows[rowCount]["FromTo"].ToString().Trim();
				string ahisString="";
				if((aphisFrom!="BIRTH")&&(aphisFrom!="DEAD")&&(aphisFrom!="LPTRANSIT")&&(aphisFrom!="SUSPENSE"))
				{
					lFrom = lmAbattoirs.TryItemIDFromAphis(aphisFrom);
					// TryItemIDFromAphis returning 0 is taken as no match, so the market list is
					// consulted only when the abattoir list gives 0.
					if(lFrom!=0)
					{
						ahisString=aphisFrom+", "+lmAbattoirs.GetName(lFrom.ToString());
					}
					else
					{
						lFrom = lmMarkets.TryItemIDFromAphis(aphisFrom);
						if(lFrom!=0)
						{
							ahisString=aphisFrom+", "+lmMarkets.GetName(lFrom.ToString());
						}
					}
				
					if(ahisString!="")
					{
						dt.Rows[rowCount]["FromTo"]=ahisString;
					}
					else
					{
						// int.Parse is used only as a numeric test; a code with letters throws, is
						// caught and keeps its original text.
						try
						{
							int.Parse(aphisFrom);
							dt.Rows[rowCount]["FromTo"]=HERD_NO+aphisFrom;
						}
						catch
						{
						}
					}
					// A DOB that does not parse is skipped without a warning, e.g. DOB 01/01/2020
					// plus 26 months gives 01/03/2022, so any later run sets "> 26".
					try
					{
						if(DateTime.Parse(dt.Rows[rowCount]["DOB"].ToString().Trim()).AddMonths(WARN_AGE)<DateTime.Now)
						{
							dt.Rows[rowCount]["Warning"]="> "+WARN_AGE;
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Builds xml file
		/// </summary>
		private string buildXMLFile(DataView pDv, eAphisUpdateType pType)
		{
			
			// Writes a birth registration list to C:\Xml using the current XmlFileID number as the
			// file name. The file holds a header, then one NewAnimalRegInfo block per view row,
			// with sex, breed and colour mapped to their APHIS names. Any type other than Birth
			// returns an empty name without creating a file.
			int rowCount;
			IDManager idManager = new IDManager("XmlFileID");
			long fileID = idManager.CurrentID;
			string fileName = fileID.ToString()+".xml";

			if(pType!=eAphisUpdateType.Birth)
			{
				return "";
			}
			
			System.IO.FileInfo fi= new FileInfo("C:\\Xml/"+fileName);

			System.IO.StreamWriter fileWriter = fi.CreateText();

			fileWriter.WriteLine("<Filename>"+fileName+"</Filename>");

			ListManager breedManager = new ListManager("AnimalBreeds");
			ListManager animalManager = new ListManager("AnimalColours");

			if(pType==eAphisUpdateType.Birth)
			{
				fileWriter.WriteLine("<RegType>B</RegType>");
				fileWriter.WriteLine("<FileId>"+fileID.ToString()+"</FileId>");
				fileWriter.WriteLine("<NoOfAnimals>"+pDv.Count.ToString()+"</NoOfAnimals>");

				for(rowCount=0;rowCount<pDv.Count;rowCount++)
				{
					// Sex is stored as the integer value of eAphisAnimalSex and written as the
					// enum member name; a value outside the enum would be written as its number.
					string sex = ((eAphisAnimalSex) int.Parse(pDv[rowCount]["Sex"].ToString().Trim())).ToString();
					string breed = breedManager.GetAphisName(pDv[rowCount]["Breed"].ToString().Trim());
					string colour = animalManager.GetAphisName(pDv[rowCount]["Colour"].ToString().Trim());
					fileWriter.WriteLine("<NewAnimalRegInfo>");
					fileWriter.WriteLine("<HerdNo>"+pDv[rowCount]["MinistryHerdNumber"].ToString().Trim()+"</HerdNo>");
					fileWriter.WriteLine("<AnimalNo>"+pDv[rowCount]["NationalID"].ToString().Trim()+"</AnimalNo>");
					fileWriter.WriteLine("<Colour>"+colour+"</Colour>");
					fileWriter.WriteLine("<Sex>"+sex+"</Sex>");
					fileWriter.WriteLine("<Breed>"+breed+"</Breed>");
					// DateOfBirth must hold a DateTime; ToShortDateString follows the current
					// culture's date format.
					fileWriter.WriteLine("<DOB>"+((DateTime)pDv[rowCount]["DateOfBirth"]).ToShortDateString()+"</DOB>");
					fileWriter.WriteLine("<DamNo>"+pDv[rowCount]["DamNationalID"].ToString().Trim()+"</DamNo>");
					fileWriter.WriteLine("</NewAnimalRegInfo>");
				}
				fileWriter.Close();
			}
			return fileName;

		}

		/// <summary>
		/// Registers every row of the view and records the outcome in its AphisReply, AphisWarning
		/// and AphisWritten columns. The browser path handles births, deaths and stillbirths one
		/// row at a time, and any other update type is only logged.
		/// </summary>
		public void RegisterEntries(DataView pHerdDv, eAphisUpdateType pType)
		{
			string aphisReply;

			if(regMethod ==eAphisRegMethod.XmlFile)
			{
				string fn = buildXMLFile(pHerdDv, pType);
				bool res = upload(fn, pType, out aphisReply);

				// In the file path every row gets the same reply and is marked written when the
				// upload reports success; nothing is changed on failure.
				for(int rowCount=0;rowCount<pHerdDv.Count;rowCount++)
				{
					if(res)
					{
						pHerdDv[rowCount]["AphisReply"] = aphisReply;
						pHerdDv[rowCount]["AphisWritten"] = 1;
					}
				}

			}
			else if(regMethod== eAphisRegMethod.Browser)
			{
				// Opening the index page refreshes the session cookies and selects the herd before
				// any registration page is opened.
				navigatePage(this.indexHerdURL);

				if(pType==eAphisUpdateType.Birth)
				{
		
					// Births loop round and execute each. Complicated because multiple births
					for(int rowCount=0;rowCount<pHerdDv.Count;rowCount++)
					{
						bool res= false;
						aphisReply ="";
		
						// Twins are found only by comparing neighbouring rows, so rows with the
						// same dam must be next to each other in the view. For dams A, A, B, rows
						// 0 and 1 go as twins and row 2 alone. Three adjacent rows with one dam
						// all get "No triplets" and are skipped, so a fourth row with that dam
						// would start a new group.
						if(rowCount<(pHerdDv.Count-1)&&(pHerdDv[rowCount]["DamNationalID"].ToString().Trim()==pHerdDv[rowCount+1]["DamNationalID"].ToString().Trim()))
						{
							if(rowCount<(pHerdDv.Count-2)&&(pHerdDv[rowCount+1]["DamNationalID"].ToString().Trim()==pHerdDv[rowCount+2]["DamNationalID"].ToString().Trim()))
							{
								string tripleMessage = "No triplets";
								pHerdDv[rowCount]["AphisReply"] = tripleMessage;
								pHerdDv[rowCount+1]["AphisReply"] = tripleMessage;
								pHerdDv[rowCount+2]["AphisReply"] = tripleMessage;
				
								// Together with the loop increment this moves past all three rows
								// of the triplet.
								rowCount+=2;
							}
							else
							{
								string aphisReply2;
								bool res2 = false;
								try
								{
									string damNo = pHerdDv[rowCount]["DamNationalID"].ToString().Trim();
									string damNo2 = pHerdDv[rowCount+1]["DamNationalID"].ToString().Trim();
									// A dam number APHIS does not find is converted with
									// Animal.ConvertToAphisRetagFormat before posting; the number
									// is not checked again after conversion.
									if(CheckNumber(damNo)==0)
									{
										damNo = Animal.ConvertToAphisRetagFormat(damNo);
									}
									if(CheckNumber(damNo2)==0)
									{
										damNo2 = Animal.ConvertToAphisRetagFormat(damNo2);
									}

									// Placeholder reply that stays in place if navigation or the
									// twin post throws, since the catch below leaves the row
									// unchanged.
									pHerdDv[rowCount]["AphisReply"]="Can't navigate";
									navigatePage(regTwinBirthEntryURL);
				
									registerTwinCalves(pHerdDv[rowCount]["NationalID"].ToString().Trim(),
										pHerdDv[rowCount]["Sex"].ToString().Trim(), 										
										pHerdDv[rowCount]["Colour"].ToString().Trim(),
										pHerdDv[rowCount]["Breed"].ToString().Trim(),
										(DateTime)pHerdDv[rowCount]["DateOfBirth"],								
										damNo,
										pHerdDv[rowCount+1]["NationalID"].ToString().Trim(),
										pHerdDv[rowCount+1]["Sex"].ToString().Trim(), 										
										pHerdDv[rowCount+1]["Colour"].ToString().Trim(),
										pHerdDv[rowCount+1]["Breed"].ToString().Trim(),
										(DateTime)pHerdDv[rowCount+1]["DateOfBirth"],								
										damNo2,
										out aphisReply,
										out aphisReply2,
										out res, out res2);
		
									pHerdDv[rowCount]["AphisReply"] = aphisReply;
									pHerdDv[rowCount+1]["AphisReply"] = aphisReply2;
								}
								catch
								{
								}
								// For a calf that did not register, CheckNumber tells whether
								// APHIS already holds it. Only codes 1 and 2 mark the row written;
								// code 3 gets the MC1 message and stays unwritten.
								if(res)
								{
									pHerdDv[rowCount]["AphisWritten"] = 1;
								}
								else
								{
									int aphisStatus = CheckNumber(pHerdDv[rowCount]["NationalID"].ToString().Trim());
									if(aphisStatus == 3)
									{
										pHerdDv[rowCount]["AphisReply"] = "Calf registered on APHIS but cannot be sold, you must send in a paper MC1 within 27 days of birth";
									}
									else if(aphisStatus>0)
									{
										pHerdDv[rowCount]["AphisReply"] = "Calf already registered on APHIS"; 
										pHerdDv[rowCount]["AphisWritten"] =1;
									}
								}
								if(res2)
								{
									pHerdDv[rowCount+1]["AphisWritten"] =1;
								}	
								else
								{
									int aphisStatus = CheckNumber(pHerdDv[rowCount+1]["NationalID"].ToString().Trim());
									if(aphisStatus == 3)
									{
										pHerdDv[rowCount+1]["AphisReply"] = "Calf registered on APHIS but cannot be sold, you must send in a paper MC1 within 27 days of birth";
									}
									else if(aphisStatus>0)
									{
										pHerdDv[rowCount+1]["AphisReply"] = "Calf already registered on APHIS"; 
										pHerdDv[rowCount+1]["AphisWritten"] = 1;
									}	
								}
								// Skips the second twin, which was handled together with the
								// first.
								rowCount ++;	
							}
						}
						else
						{
							
							try
							{
								// Placeholder reply kept if anything below throws before the real
								// reply is stored.
								pHerdDv[rowCount]["AphisReply"]="System Error";

								string damNo = pHerdDv[rowCount]["DamNationalID"].ToString().Trim();
								if(CheckNumber(damNo)==0)
								{
									damNo = Animal.ConvertToAphisRetagFormat(damNo);
								}
								navigatePage(regBirthEntryURL);
								res = registerCalf(pHerdDv[rowCount]["NationalID"].ToString().Trim(),
									pHerdDv[rowCount]["Sex"].ToString().Trim(), 										
									pHerdDv[rowCount]["Colour"].ToString().Trim(),
									pHerdDv[rowCount]["Breed"].ToString().Trim(),
									(DateTime)pHerdDv[rowCount]["DateOfBirth"],								
									damNo,out aphisReply);
								pHerdDv[rowCount]["AphisReply"] = aphisReply;
							
								// registerCalf sets birthRetries to 1 when it retries, so it is
								// cleared here to allow a retry for the next calf. The catch
								// clears it as well.
								this.birthRetries = 0;

								if(!res)
								{
									// See if APHIS has it
									int aphisStatus = CheckNumber(pHerdDv[rowCount]["NationalID"].ToString().Trim());
									if(aphisStatus == 3)
									{
										// this calf has no registration date - something wrong and cannot be sold
										pHerdDv[rowCount]["AphisReply"] = "Calf registered on APHIS but cannot be sold, you must send in a paper MC1 within 27 days of birth";
									}
									else if(aphisStatus>0)
									{
										pHerdDv[rowCount]["AphisReply"] = "Calf already registered on APHIS"; 
										pHerdDv[rowCount]["AphisWritten"] = 1;
									}
									// This check runs after the CheckNumber messages and replaces
									// them when APHIS returned the undefined-processing error.
									if(aphisReply == APHIS_DAM_PROBLEM)
									{
										pHerdDv[rowCount]["AphisReply"] = "Selected Dam rejected by APHIS, it may have had calf within last 9 months";
									}
								}
						
							}
							catch
							{
								this.birthRetries = 0;
							}

							if(res)
							{
								pHerdDv[rowCount]["AphisWritten"] = 1;
							}
						}
					}
		
				}
				else if(pType==eAphisUpdateType.Death)
				{
					// Deaths  - navigate to death section and execute
					for(int rowCount=0;rowCount<pHerdDv.Count;rowCount++)
					{
						string aphisWarning;

						// The stored number is converted to the format APHIS uses for this herd.
						// If CheckNumber gives 0, the retag format is tried, and that result
						// decides whether the death is already on record.
						string calfID = Animal.ConvertToNewAphisTagFormat(pHerdDv[rowCount]["NationalID"].ToString().Trim(), (long) pHerdDv[rowCount]["InternalHerdID"]);

						int res = CheckNumber(calfID);
						if(res ==0)
						{
							calfID = Animal.ConvertToAphisRetagFormat(calfID);
							res = CheckNumber(calfID);
						}

						// Code 2 means APHIS already shows the animal dead, so the row is marked
						// written without posting a death.
						if(res == 2)
						{
							pHerdDv[rowCount]["AphisReply"]="Animal already recorded dead on APHIS";
							pHerdDv[rowCount]["AphisWritten"] = 1;
						}
						
						else 
						{
							navigatePage(regDeathEntryURL);
							bool isSuccess = registerDeath(calfID ,
								(DateTime) pHerdDv[rowCount]["DateOfMovement"],
								pHerdDv[rowCount]["DestructionDetails"].ToString().Trim(),out aphisReply, out aphisWarning); 
							pHerdDv[rowCount]["AphisReply"] = aphisReply;
							pHerdDv[rowCount]["AphisWarning"] = aphisWarning;
							if(isSuccess)
							{
								pHerdDv[rowCount]["AphisWritten"] = 1;
							}
						}


					}

				}
				else if(pType== eAphisUpdateType.StillBorn)
				{
					// StillBorns  - navigate and execute	
					for(int rowCount=0;rowCount<pHerdDv.Count;rowCount++)
					{
						string aphisWarning = "";
						aphisReply = "";
						// The number is converted to retag format when not found, but unlike
						// deaths no already-dead check is made; the stillbirth is always posted.
						string stillbornID = Animal.ConvertToNewAphisTagFormat(pHerdDv[rowCount]["NationalID"].ToString().Trim(), (long) pHerdDv[rowCount]["InternalHerdID"]);
						int   res = CheckNumber(stillbornID);
						if(res ==0)
						{
							stillbornID = Animal.ConvertToAphisRetagFormat(stillbornID);
						}

						navigatePage(regStillBornEntryURL);
						// The stillbirth date comes from DoneDate and the comment from Notes. The
						// herd sent is the row's MinistryHerdNumber, not the instance herd.
						bool isSuccess =registerStillBorn(stillbornID,
							(DateTime) pHerdDv[rowCount]["DoneDate"],
							pHerdDv[rowCount]["MinistryHerdNumber"].ToString().Trim(),
							pHerdDv[rowCount]["Notes"].ToString().Trim(),							
							out aphisReply, out aphisWarning);
						pHerdDv[rowCount]["AphisReply"] = aphisReply;
						pHerdDv[rowCount]["AphisWarning"] = aphisWarning;
						if(isSuccess)
						{
							pHerdDv[rowCount]["AphisWritten"] = 1;
						}
							

					}

				}
				else
				{
					ErrorLog el = new ErrorLog(new Exception(),"Unrecognised update type request:"+pType.ToString());
				}


			}
			else
			{
				ErrorLog el = new ErrorLog(new Exception(),"Should not have got here");
			}
		}




		/// <summary>
		/// Authenticate the user and get the session from Aphis website
		/// 
		/// </summary>
		public void Authenticate(string pPortalID, string pPassword)
		{

			// Posts the portal ID and password, both trimmed, to the login page with an empty
			// cookie container. Whatever cookies the site sets become the session for every later
			// call. Success is judged only by successLoginString in the reply.
			byte[] buffer1;
			string param1;
			
			// Get the cookie and ...
			HttpWebRequest webRequest3 = (HttpWebRequest)WebRequest.Create(this.verifyURL);
			
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "PortalID=" + System.Web.HttpUtility.UrlEncode(pPortalID.Trim()) + "&password=" + System.Web.HttpUtility.UrlEncode(pPassword.Trim());
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
			HttpWebResponse webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			// The response cookies are read back from the request's container for the login URL,
			// so only cookies that container holds for that address are kept.
			webResponse.Cookies = webRequest3.CookieContainer.GetCookies((webRequest3.RequestUri));
			if(webResponse.Cookies.Count == 0)
			{
				Exception e= new Exception();
				string msg = String.Format("Could not get cookie from APIS ID {0} ", pPortalID);
				ErrorLog el = new ErrorLog(e, msg);
			}
			// The session cookies are replaced even when none came back; the zero-count case only
			// produces an ErrorLog.
			cookies = webResponse.Cookies;
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();

			// Success
			if(aphisHtml.IndexOf(successLoginString)!=-1)
			{
				// The password is kept only after a successful login, for the txtPassword fields
				// in later forms.
				isAuthenticated = true;
				password = pPassword;
			}

		}


		#endregion
		#region Non public methods 

		private bool upload(string pFileName, eAphisUpdateType pType, out string pReply )
		{
			byte[] buffer1;
			string param1;

			pReply = "Not supported yet";
						

			// Tell APHIS that we want to register
			navigatePage(indexHerdURL);
			navigatePage(batchEntryURL);

			HttpWebRequest webRequest3;
			Stream PostData;
			webRequest3= (HttpWebRequest)WebRequest.Create(batchRegisterURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);
			

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "";
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
			HttpWebResponse webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();
			
			// Success
			if(aphisHtml.IndexOf(successLoginString)!=-1)
			{
				isAuthenticated = true;
			}

	
			return true;

		}



		/// <summary>
		/// Posts one calf to the birth process page and reads the confirmation with findResponse.
		/// Sex, breed and colour are mapped to APHIS names first, and the reply is passed back
		/// through pReply. A bad-dam reply leads to one retry with the dam in retag format; a
		/// birth-conflict reply is rewritten to name the dam's most recent listed calf.
		/// </summary>
		private bool registerCalf(string pNationalID, string pSex, string pColour, string pBreed, DateTime pDateOfBirth, string pDamNationalID, out string pReply)
		{
			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = null;
			HttpWebResponse webResponse = null;

			ListManager lmBreeds = new ListManager("AnimalBreeds");
			ListManager lmColours = new ListManager("AnimalColours");

			// pSex must hold the integer value of an eAphisAnimalSex member; anything that is not
			// a number throws FormatException before a request is made.
			string sex = ((eAphisAnimalSex) int.Parse(pSex)).ToString();
			string breed = lmBreeds.GetAphisName(pBreed);
			string colour = lmColours.GetAphisName(pColour);

			// Date parts are unpadded, e.g. 5 March 2021 gives day 5, month 3 and hidDOB
			// "5/3/2021". The hid day, month and year fields carry today's date.
			string day = pDateOfBirth.Day.ToString();
			string month = pDateOfBirth.Month.ToString();
			string year = pDateOfBirth.Year.ToString();

			webRequest3= (HttpWebRequest)WebRequest.Create(regBirthURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "selTagNo=" + System.Web.HttpUtility.UrlEncode(pNationalID) +
				"&selSex=" + System.Web.HttpUtility.UrlEncode(sex) +
				"&selColour=" + System.Web.HttpUtility.UrlEncode(colour) +
				"&selBreed=" +   System.Web.HttpUtility.UrlEncode(breed) +
				"&month=" + System.Web.HttpUtility.UrlEncode(month) +
				"&day=" + System.Web.HttpUtility.UrlEncode(day) +
				"&year=" + System.Web.HttpUtility.UrlEncode(year) +
				"&txtPassword=" + System.Web.HttpUtility.UrlEncode(password) +     
				"&hidDay=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Day.ToString()) +
				"&hidMonth=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Month.ToString())+
				"&hidYear=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Year.ToString())+
				"&hidDOB=" + System.Web.HttpUtility.UrlEncode(day+"/"+month+"/"+year)+
				"&hidDamNo=" + System.Web.HttpUtility.UrlEncode(pDamNationalID);
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();

			DateTime startTime = System.DateTime.Now;
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
			// A failed GetResponse is logged with the elapsed seconds; the method then goes on to
			// read webResponse.
			try
			{
				webResponse = (HttpWebResponse)webRequest3.GetResponse();
			}
			catch (Exception ex)
			{
				ErrorLog el = new ErrorLog(ex, "Timeout after "+(System.DateTime.Now-startTime).Seconds.ToString());
			}
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();
			

			bool res = findResponse(aphisHtml, out pReply);

			if(!res)
			{
				// The retry recurses with the same calf and a converted dam number. birthRetries
				// at 1 makes a second bad-dam reply take the else branch, which resets it, and
				// RegisterEntries resets it after the call as well.
				if(pReply.Trim() == APHIS_ERROR_BAD_DAM_NO)
				{
					if(this.birthRetries==0)
					{
						this.birthRetries=1;
						// retry but convert the dam id to the old format first
						res = this.registerCalf(pNationalID, pSex, pColour, pBreed, pDateOfBirth, Animal.ConvertToAphisRetagFormat(pDamNationalID).Trim(), out pReply);

					}
					else
					{
						this.birthRetries = 0;
					}
				}
				else if(pReply.Trim() == APHIS_ERROR_BIRTH_CONFLICT)
				{
					// Progeny are looked up for the dam as posted. The last row of the calf table
					// is reported, and only when the table has more than one row.
					DataTable calfList = GetCalfList(pDamNationalID,herdNo);
					if(calfList.Rows.Count>1)
					{
						DataRow r =calfList.Rows[calfList.Rows.Count-1];
						pReply = string.Format("Birth conflict dam {0} has calf {1} registered on {2}", pDamNationalID, r["NationalID"].ToString().Trim(), r["DOB"].ToString().Trim());
					}
				}
			}

            return res;
		}
		/// <summary>
		/// Posts both twins in a single multi-birth form and reads two confirmations from one
		/// reply. The second is looked for only after the end of the first, and only when the first
		/// succeeded; otherwise both calves share the first result and reply.
		/// </summary>
		private void registerTwinCalves(string pNationalID1, string pSex1, string pColour1, string pBreed1, DateTime pDateOfBirth1,
			string pDamNationalID1,string pNationalID2, string pSex2, string pColour2, string pBreed2, DateTime pDateOfBirth2,
			string pDamNationalID2, out string pReply1, out string pReply2, out bool pReturn1, out bool pReturn2)
		{
			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = null;
			HttpWebResponse webResponse = null;

			ListManager lmBreeds = new ListManager("AnimalBreeds");
			ListManager lmColours = new ListManager("AnimalColours");

			string sex1 = ((eAphisAnimalSex) int.Parse(pSex1)).ToString();
			string breed1 = lmBreeds.GetAphisName(pBreed1);
			string colour1 = lmColours.GetAphisName(pColour1);
			string day1 = pDateOfBirth1.Day.ToString();
			string month1 = pDateOfBirth1.Month.ToString();
			string year1 = pDateOfBirth1.Year.ToString();

			string sex2 = ((eAphisAnimalSex) int.Parse(pSex2)).ToString();
			string breed2 = lmBreeds.GetAphisName(pBreed2);
			string colour2 = lmColours.GetAphisName(pColour2);

			string day2 = pDateOfBirth2.Day.ToString();
			string month2 = pDateOfBirth2.Month.ToString();
			string year2 = pDateOfBirth2.Year.ToString();

			webRequest3 = (HttpWebRequest)WebRequest.Create(regTwinBirthURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  
			// Each value is sent twice, as sel and hid fields. The second dam also goes out as
			// hidCurrentDamNo, and the form declares two animals, both flagged TRUE.
			param1 = "&hidNoAnimals=2&hidAnimal1=TRUE&hidAnimal2=TRUE"+			
				"&txtPassword=" + System.Web.HttpUtility.UrlEncode(password)+
				"&hidDay=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Day.ToString())+
				"&hidMonth="+ System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Month.ToString())+
				"&hidYear=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Year.ToString())+
				"&selTagNo1=" + System.Web.HttpUtility.UrlEncode(pNationalID1) +
				"&selSex1=" + System.Web.HttpUtility.UrlEncode(sex1)+
				"&hidSex1=" + System.Web.HttpUtility.UrlEncode(sex1) +
				"&selColour1=" + System.Web.HttpUtility.UrlEncode(colour1) +
				"&hidColour1=" + System.Web.HttpUtility.UrlEncode(colour1) +
				"&selBreed1=" +   System.Web.HttpUtility.UrlEncode(breed1) +
				"&hidBreed1=" +   System.Web.HttpUtility.UrlEncode(breed1) +
				"&month1=" + System.Web.HttpUtility.UrlEncode(month1) +
				"&day1=" + System.Web.HttpUtility.UrlEncode(day1) +
				"&year1=" + System.Web.HttpUtility.UrlEncode(year1) +					
				"&hidDOB1=" + System.Web.HttpUtility.UrlEncode(day1+"/"+month1+"/"+year1)+
				"&selDamNo1=" + System.Web.HttpUtility.UrlEncode(pDamNationalID1)  +
				"&hidDamNo1=" + System.Web.HttpUtility.UrlEncode(pDamNationalID1) +
				"&selTagNo2=" + System.Web.HttpUtility.UrlEncode(pNationalID2) +
				"&selSex2=" + System.Web.HttpUtility.UrlEncode(sex2) +
				"&hidSex2=" + System.Web.HttpUtility.UrlEncode(sex2) +
				"&selColour2=" + System.Web.HttpUtility.UrlEncode(colour2) +
				"&hidColour2=" + System.Web.HttpUtility.UrlEncode(colour2) +
				"&selBreed2=" +   System.Web.HttpUtility.UrlEncode( breed2) +
				"&hidBreed2=" +   System.Web.HttpUtility.UrlEncode( breed2) +
				"&month2=" + System.Web.HttpUtility.UrlEncode(month2) +
				"&day2=" + System.Web.HttpUtility.UrlEncode(day2) +
				"&year2=" + System.Web.HttpUtility.UrlEncode(year2) +					
				"&hidDOB2=" + System.Web.HttpUtility.UrlEncode(day2+"/"+month2+"/"+year2)+
				"&selDamNo2=" + System.Web.HttpUtility.UrlEncode(pDamNationalID2)   +
				"&hidCurrentDamNo=" + System.Web.HttpUtility.UrlEncode(pDamNationalID2) +
				"&hidDamNo2=" + System.Web.HttpUtility.UrlEncode( pDamNationalID2);						

			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
			DateTime startTime = System.DateTime.Now;
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            try
			{
				webResponse = (HttpWebResponse)webRequest3.GetResponse();
			}
			catch (Exception ex)
			{
				ErrorLog el = new ErrorLog(ex, "Timeout after "+(System.DateTime.Now-startTime).Seconds.ToString());
			}
			
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();
			

			int startIndex;
			// Searching starts at index 0; startIndex returns the end of the first confirmation
			// cell so the second search begins after it.
			pReturn1 = findMultipleResponse(aphisHtml, out pReply1, 0, out startIndex);
			pReply2 = pReply1;
			pReturn2 = pReturn1;
			int nextIndex = startIndex;
			if(pReturn1)
			{
				pReturn2 = findMultipleResponse(aphisHtml, out pReply2, nextIndex, out startIndex);
			}
			


		}

		/// <summary>
		/// Register Death on APHIS
		/// </summary>
		private bool registerDeath(string pNationalID, DateTime pDateOfDeath, string pManner, out string pReply, out string pWarning)
		{
			// Looks up the disposal code in NIDisposalMethods. Its APHIS name is posted as
			// selManner, and its display name must be "manner,place", whose two parts go to
			// hidManner and hidPlace. Warnings are taken from the reply before findResponse
			// decides success.
			ListManager lm = new ListManager("NIDisposalMethods");
			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = null;
			HttpWebResponse webResponse = null;

			string ipPlaceCode = lm.GetAphisName(pManner);
			string realPlaceCode = lm.GetName(pManner);
			char[] sep = ",".ToCharArray();
			string[] ipAndRealPlaceCodes = realPlaceCode.Split(sep);
			pReply = "";
            pWarning = "";

            // A display name without a comma splits into one part, so the method returns false
            // with a formatting message and posts nothing.
            if (ipAndRealPlaceCodes.Length < 2)
			{
				pReply ="Carcass disposal details not correctly formatted";
				return false;
			}


			string day = pDateOfDeath.Day.ToString();
			string month = pDateOfDeath.Month.ToString();
			string year = pDateOfDeath.Year.ToString();
			// The full display name, e.g. "manner,place", is sent as the comment after the "Death
			// Registered:- " prefix.
			string comment = "Death Registered:- "+realPlaceCode;

			webRequest3 = (HttpWebRequest)WebRequest.Create(this.regDeathURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "selTagNo=" + System.Web.HttpUtility.UrlEncode(pNationalID) +						
				"&month=" + System.Web.HttpUtility.UrlEncode(month) +
				"&day=" + System.Web.HttpUtility.UrlEncode(day) +
				"&year=" + System.Web.HttpUtility.UrlEncode(year) +                       
				"&selManner=" + System.Web.HttpUtility.UrlEncode(ipPlaceCode) +
				"&hidComment=" + System.Web.HttpUtility.UrlEncode(comment) +
				"&hidManner=" + System.Web.HttpUtility.UrlEncode(ipAndRealPlaceCodes[0]) +
				"&hidPlace=" +  System.Web.HttpUtility.UrlEncode(ipAndRealPlaceCodes[1]) +
				"&txtPassword=" + System.Web.HttpUtility.UrlEncode(password)+
				"&hidDay=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Day.ToString()) +
				"&hidMonth="+ System.Web.HttpUtility.UrlEncode( System.DateTime.Now.Month.ToString()) +
				"&hidYear=" + System.Web.HttpUtility.UrlEncode( System.DateTime.Now.Year.ToString())+
				"&hidDOD=" + System.Web.HttpUtility.UrlEncode(day+"/"+month+"/"+year) +
				"&hidTagNo=" + System.Web.HttpUtility.UrlEncode(pNationalID);						

			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();

            // checkForWarning runs first, so pWarning is filled whether the registration succeeded
            // or not.
            checkForWarning(aphisHtml, out pWarning);

			return findResponse(aphisHtml, out pReply);
		}

		/// <summary>
		/// Register a still born calf on APHIS
		/// </summary>
		private bool registerStillBorn(string pNationalID, DateTime pDateOfBirth, string pHerdNo, string pComment, out string pReply, out string pWarning)
		{
			// Posts a stillbirth. The animal number passed in goes out as the hidDamNo field,
			// together with the birth date, herd and comment; warnings and the confirmation are
			// then read from the reply.
			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = null;
			HttpWebResponse webResponse = null;
	
			string day = pDateOfBirth.Day.ToString();
			string month = pDateOfBirth.Month.ToString();
			string year = pDateOfBirth.Year.ToString();

			webRequest3 = (HttpWebRequest)WebRequest.Create(this.regStillBornURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "hidDamNo=" + System.Web.HttpUtility.UrlEncode(pNationalID) +
				"&month=" + System.Web.HttpUtility.UrlEncode(month) +
				"&day=" + System.Web.HttpUtility.UrlEncode(day) +
				"&year=" + System.Web.HttpUtility.UrlEncode(year) +
				"&txtPassword=" + System.Web.HttpUtility.UrlEncode(password)+
				"&hidDay=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Day.ToString()) +
				"&hidMonth=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Month.ToString()) +
				"&hidYear=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Year.ToString())+
				"&hidHerdNo=" + System.Web.HttpUtility.UrlEncode(pHerdNo) +
				"&hidDOB=" + System.Web.HttpUtility.UrlEncode(day+"/"+month+"/"+year) +
				"&hidComment=" + System.Web.HttpUtility.UrlEncode(pComment);						

			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
			webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();

            checkForWarning(aphisHtml, out pWarning);

			bool res = findResponse(aphisHtml, out pReply);

			// Same recovery as registerCalf: one retry with the number in retag format guarded by
			// birthRetries, with any exception from the retry swallowed. A birth conflict is
			// reported from the progeny of the number posted.
			if(!res)
			{
				if(pReply.Trim() == APHIS_ERROR_BAD_DAM_NO)
				{
					if(this.birthRetries==0)
					{
						this.birthRetries=1;
						// retry but convert the dam id to the old format first
						try
						{
							res =this.registerStillBorn(Animal.ConvertToAphisRetagFormat(pNationalID),
								pDateOfBirth, 
								pHerdNo, 
								pComment,								
								out pReply, 
								out pWarning);
						}
						catch{}
					}
					else
					{
						this.birthRetries = 0;
					}
				}
				else if(pReply.Trim() == APHIS_ERROR_BIRTH_CONFLICT)
				{
					DataTable calfList = GetCalfList(pNationalID, herdNo);
					if(calfList.Rows.Count>1)
					{
						DataRow r =calfList.Rows[calfList.Rows.Count-1];
						pReply = string.Format("Birth conflict dam {0} has calf {1} registered on {2}", pNationalID, r["NationalID"].ToString().Trim(), r["DOB"].ToString().Trim());
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Reads one twin confirmation starting at pStartIndex and passes back through pNextIndex
		/// where the next search should begin. An incoming index of -1 switches to looking for the
		/// DVO message instead.
		/// </summary>
		private bool findMultipleResponse(string pHtml, out string pReply, int pStartIndex, out int pNextIndex)
		{
			
			pReply = "Problem registering";
			bool bres= false;
			int startIndex= pStartIndex;
			pNextIndex = pStartIndex;
			if(startIndex!=-1)
			{
				// The search starts one character after pStartIndex, so the confirmation already
				// read is not found again.
				startIndex++;
				startIndex = pHtml.IndexOf(CONFIRMATION_TAG_TWIN, startIndex);
				if(startIndex!=-1)
				{
					startIndex++;
					// The confirmation text sits after the cell start and its non-breaking-space
					// entity and runs to the cell end; the index arithmetic assumes all three
					// markers are present after the label.
					startIndex = pHtml.ToLower().IndexOf(TAGS.CELL_START_TAG_OPEN, startIndex);
					startIndex = pHtml.ToLower().IndexOf(TAGS.NBSP, startIndex);
					startIndex += TAGS.NBSP.Length;
					int bTagIndex =startIndex;
					int eTagIndex = pHtml.ToLower().IndexOf(TAGS.CELL_END_TAG, bTagIndex);
					pReply = pHtml.Substring(bTagIndex, eTagIndex-bTagIndex);
					// A reply longer than 19 characters is replaced with "System Error" but still
					// counts as success; e.g. a 25-character cell yields "System Error" with a
					// true result.
					if(pReply.Length>19)
					{
						pReply = "System Error";
					}
					pNextIndex = eTagIndex;
					bres = true;
				}
				else
				{
					bres = false;
				}
			}
			else
			{
				// The DVO message gives a clearer reply, but the result is still false.
				startIndex = pHtml.IndexOf(DVO_TAG);
				if(startIndex!=-1)
				{
					pReply = "Contact local DVO";
					pNextIndex = startIndex+1;
				}
				bres = false;
			}
			// On any failure the whole page is mailed through the local SMTP server; a send error
			// is swallowed so registration handling goes on.
			if(!bres)
			{
				MailMessage mm = new MailMessage();
				mm.To="info@herdlink.example"; 
				mm.From="exception@herdlink.example";
				mm.Subject="Problem with APHIS twin reg";
				mm.Body = pHtml;
				try
				{
					SmtpMail.SmtpServer="localhost"; 
					SmtpMail.Send(mm); 
				}
				catch
				{
				}
			}


			return bres;

		}


		/// <summary>
		/// Takes the confirmation from the second occurrence of CONFIRMATION_TAG, reading the bold
		/// text inside the next cell. A page with the label only once returns false with the
		/// default reply. When there is no label, the text after "&gt;ERROR: " up to the cell end
		/// becomes the reply, and failing that the DVO message is used.
		/// </summary>
		private bool findResponse(string pHtml, out string pReply)
		{
			pReply = "Problem registering";
			bool bres =false;
			int startIndex = pHtml.IndexOf(CONFIRMATION_TAG);
			int errorIndex = pHtml.IndexOf(ERROR_TAG);
			int bTagIndex = 0;
			int eTagIndex;
			if(startIndex!=-1)
			{
				// The first occurrence is skipped on purpose: the search restarts one character
				// after it, so only a second occurrence counts as a confirmation.
				startIndex ++;
				startIndex = pHtml.IndexOf(CONFIRMATION_TAG, startIndex);
				if(startIndex!=-1)
				{
					startIndex++;
					startIndex = pHtml.ToLower().IndexOf(TAGS.CELL_START_TAG_OPEN, startIndex);
					// The fixed offset of 3 after the bold start tag index is where the
					// confirmation text begins.
					bTagIndex = pHtml.ToLower().IndexOf(TAGS.BOLD_START_TAG, startIndex)+3;
					eTagIndex = pHtml.ToLower().IndexOf(TAGS.BOLD_END_TAG, bTagIndex);
					pReply = pHtml.Substring(bTagIndex, eTagIndex-bTagIndex);
					if(pReply.Length>19)
					{
						pReply = "System Error";
					}
					bres = true;
				}
				else
				{
					bres = false;
				}
			}
			else if(errorIndex!=-1)
			{
				// The error path fills pReply with the APHIS message but leaves the result false,
				// so callers such as registerCalf can compare the message with the known error
				// texts.
				errorIndex += ERROR_TAG.Length;
				bTagIndex = errorIndex;
				eTagIndex = pHtml.ToLower().IndexOf(TAGS.CELL_END_TAG, bTagIndex);
				pReply = pHtml.Substring(bTagIndex, eTagIndex-bTagIndex);
			}
			else
			{
				startIndex = pHtml.IndexOf(DVO_TAG);
				if(startIndex!=-1)
				{
					pReply = "Contact local DVO";
				}
				bres = false;
			}
			// Every failure, including a plain error reply, mails the full HTML through the local
			// SMTP server; send errors are ignored.
			if(!bres)
			{
				MailMessage mm = new MailMessage();
				mm.To="info@herdlink.example"; 
				mm.From="exception@herdlink.example";
				mm.Subject="Problem with APHIS reg";
				mm.Body = pHtml;
				try
				{
					SmtpMail.SmtpServer="localhost"; 
					SmtpMail.Send(mm); 
				}
                catch
				{
				}
			}


			return bres;
		}

		/// <summary>
		/// Copies from the start of the warning heading, heading included, up to the next cell end;
		/// pWarning stays empty when the heading is absent.
		/// </summary>
		private void checkForWarning(string pHtml, out string pWarning)
		{
			int warningTagStartIndex =  pHtml.IndexOf(WARNING_TAG);
			pWarning = "";
			if(warningTagStartIndex!=-1)
			{
				int bTagIndex =warningTagStartIndex;
				int eTagIndex = pHtml.ToLower().IndexOf(TAGS.CELL_END_TAG, warningTagStartIndex);
				pWarning= pHtml.Substring(bTagIndex, eTagIndex-bTagIndex);
			}


		}
			
		/// <summary>
		/// True when the page asks which herd to use, which makes navigatePage post a herd choice.
		/// </summary>
		private bool checkForMultipleHerds(string pHtml)
		{
			if(pHtml.IndexOf(SELECT_HERD_TAG)!=-1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Gets Aphis status of herd
		/// </summary>
		public DataTable GetStatusInfo()
		{
			// Returns animal numbers and APHIS statuses for the instance herd. If the herd page
			// cannot be confirmed as that herd, an empty two-column table comes back.
			DataTable dt = new DataTable();
			dt.Columns.Add("NationalID", typeof(string));
			dt.Columns.Add("Status", typeof(string));
			if(!loadHerd(this.herdNo))
			{
				return dt;
			}
			else
			{
				DataTable aphisImport = aphisHerdDs.Tables["AphisImportTable"];
				for(int rowCount = 0;rowCount<aphisImport.Rows.Count;rowCount++)
				{
					DataRow dr = dt.NewRow();
					dr["NationalID"] = aphisImport.Rows[rowCount]["AnimalNumber"];
					dr["Status"] = aphisImport.Rows[rowCount]["Status"];
					dt.Rows.Add(dr);
				}
			}
			return dt;
		}

		/// <summary>
		/// Aphis-FW animal collection function that compares all  the parts of the animal record
		/// </summary>
		public bool CheckInconsistancies(long pInternalHerdID, string pMinistryHerdID, out DataSet aphisOnlySet, out DataSet fwOnlySet, out DataSet inconsistanciesSet)
		{
			// Compares the herd on APHIS with the locally stored herd. It produces three
			// single-table DataSets: animals only on APHIS, animals only held locally, and paired
			// records that differ, each formatted for display. It returns false, with the empty
			// sets, when the APHIS page is not for pMinistryHerdID.
			inconsistanciesSet = new DataSet();
			aphisOnlySet = new DataSet();
			fwOnlySet = new DataSet();
			ArrayList fwDeleteList;
			ArrayList aphisAddList;
			ArrayList fwOnlyList;
			ArrayList aphisOnlyList;


			DataTable aphisOnlyDt = new DataTable("AphisOnlyTable");
			DataTable fwOnlyDt = new DataTable("FwOnlyTable");
			DataTable inconsistanciesDt = new DataTable("Inconsistancies");
			aphisOnlyDt.Columns.Add("NationalID", typeof(string));
			aphisOnlyDt.Columns.Add("FreezeBrand", typeof(string));
			aphisOnlyDt.Columns.Add("Sex", typeof(int));
			aphisOnlyDt.Columns.Add("Breed", typeof(int));
			aphisOnlyDt.Columns.Add("DateOfBirth", typeof(DateTime));
			aphisOnlyDt.Columns.Add("JoinDate", typeof(DateTime));
			aphisOnlyDt.Columns.Add("Colour", typeof(int));
			aphisOnlyDt.Columns.Add("DamNationalID", typeof(string));

			fwOnlyDt.Columns.Add("NationalID", typeof(string));
			fwOnlyDt.Columns.Add("FreezeBrand", typeof(string));
			fwOnlyDt.Columns.Add("Sex", typeof(int));
			fwOnlyDt.Columns.Add("Breed", typeof(int));
			fwOnlyDt.Columns.Add("DateOfBirth", typeof(DateTime));
			fwOnlyDt.Columns.Add("JoinDate", typeof(DateTime));
			fwOnlyDt.Columns.Add("Colour", typeof(int));
			fwOnlyDt.Columns.Add("DamNationalID", typeof(string));

			inconsistanciesDt.Columns.Add("NationalID", typeof(string));
			inconsistanciesDt.Columns.Add("FreezeBrand", typeof(string));
			inconsistanciesDt.Columns.Add("Sex", typeof(int));
			inconsistanciesDt.Columns.Add("Breed", typeof(int));
			inconsistanciesDt.Columns.Add("DateOfBirth", typeof(DateTime));
			inconsistanciesDt.Columns.Add("JoinDate", typeof(DateTime));
			inconsistanciesDt.Columns.Add("Colour", typeof(int));
			inconsistanciesDt.Columns.Add("DamNationalID", typeof(string));
			inconsistanciesDt.Columns.Add("DataFrom", typeof(string));

			// Stored before loading because convertToFwHerd builds every APHIS animal under this
			// herd ID.
			this.internalHerdID = pInternalHerdID;

			// Get aphis herd data: first query the website and load into the aphisHerdDs
			if(!loadHerd(pMinistryHerdID))
			{
				return false;
			}
			// Convert into FW herd
			AnimalManager.Herd aphisHerd;
			this.convertToFwHerd(this.internalHerdID,out aphisHerd);
			// Get FW herd: create a herd object and load from database
			AnimalManager.Herd fwHerd = new AnimalManager.Herd(pInternalHerdID);
			fwHerd.LoadHerdAnimalsFromDatabase();
			
			// If Multi herd plugin active then also add animals from other herds
			long enterpriseID=0;
			// With the multi-herd plug-in, every other herd in the enterprise is loaded into the
			// same Herd object by switching its InternalHerdID. The requested herd is skipped
			// because it was loaded just above.
			if(UserManager.UserPlugIn.CheckForPlugInFromHerdID(this.internalHerdID, UserManager.ePlugIns.MultiHerdProfile, out enterpriseID))
			{
				DataAccess da = new DataAccess();
				da.LoadDatabaseTable("EnterpriseID", enterpriseID, "Herd");
				for(int rowCount =0;rowCount<da.ds.Tables[0].Rows.Count;rowCount++)
				{
					long IDfromTable =(long) da.ds.Tables[0].Rows[rowCount]["InternalHerdID"];
					
					if(IDfromTable!=pInternalHerdID)
					{
						fwHerd.InternalHerdID = IDfromTable;
						fwHerd.LoadHerdAnimalsFromDatabase();
					}
				}
			}

			// Call comparison
			fwHerd.QACompare(aphisHerd, out aphisOnlyList, out fwOnlyList, out aphisAddList, out fwDeleteList);
			int loopCount;
			for(loopCount =0 ; loopCount<aphisOnlyList.Count;loopCount++)
			{
				AnimalManager.Animal an = (AnimalManager.Animal) aphisOnlyList[loopCount]; 
				DataRow dr = aphisOnlyDt.NewRow();
				dr["NationalID"] = an.NationalID;
				dr["FreezeBrand"] = an.FreezeBrand;
				dr["Sex"] = an.Sex;
				dr["Breed"] = an.Breed;
				dr["DateOfBirth"] = an.DateOfBirth;
				dr["JoinDate"] = an.JoinDate;
				dr["Colour"] = an.Colour;
				dr["DamNationalID"] = an.DamNationalID;
				aphisOnlyDt.Rows.Add(dr);
			}
			for(loopCount =0 ; loopCount<fwOnlyList.Count;loopCount++)
			{
				AnimalManager.Animal an = (AnimalManager.Animal) fwOnlyList[loopCount]; 
				DataRow dr = fwOnlyDt.NewRow();
				dr["NationalID"] = an.NationalID;
				dr["FreezeBrand"] = an.FreezeBrand;
				dr["Sex"] = an.Sex;
				dr["Breed"] = an.Breed;
				dr["DateOfBirth"] = an.DateOfBirth;
				dr["JoinDate"] = an.JoinDate;
				dr["Colour"] = an.Colour;
				dr["DamNationalID"] = an.DamNationalID;
				fwOnlyDt.Rows.Add(dr);
			}
			// aphisAddList and fwDeleteList are paired by index, so a count mismatch is logged
			// before the pairs are written.
			if(aphisAddList.Count!=fwDeleteList.Count)
			{
				ErrorLog el = new ErrorLog(new Exception(),"Not same Inconsistancy counts FW is "+fwDeleteList.Count+"APHIS is "+aphisAddList.Count);
			}
			// Each differing animal becomes two consecutive rows, the APHIS version first and the
			// local version second, told apart by DataFrom.
			for(loopCount =0 ; loopCount<aphisAddList.Count;loopCount++)
			{
				AnimalManager.Animal an = (AnimalManager.Animal) aphisAddList[loopCount]; 
				DataRow dr = inconsistanciesDt.NewRow();
				dr["NationalID"] = an.NationalID;
				dr["FreezeBrand"] = an.FreezeBrand;
				dr["Sex"] = an.Sex;
				dr["Breed"] = an.Breed;
				dr["DateOfBirth"] = an.DateOfBirth;
				dr["JoinDate"] = an.JoinDate;
				dr["Colour"] = an.Colour;
				dr["DamNationalID"] = an.DamNationalID;
				dr["DataFrom"] = "APHIS";
				inconsistanciesDt.Rows.Add(dr);
				an = (AnimalManager.Animal) fwDeleteList[loopCount]; 
				DataRow dr2 = inconsistanciesDt.NewRow();
				dr2["NationalID"] = an.NationalID;
				dr2["FreezeBrand"] = an.FreezeBrand;
				dr2["Sex"] = an.Sex;
				dr2["Breed"] = an.Breed;
				dr2["DateOfBirth"] = an.DateOfBirth;
				dr2["JoinDate"] = an.JoinDate;
				dr2["Colour"] = an.Colour;
				dr2["DamNationalID"] = an.DamNationalID;
				dr2["DataFrom"] = "JaldeZo";
				inconsistanciesDt.Rows.Add(dr2);

			}

			// Formatting is done through a Herd for the original internal herd ID, whatever herds
			// were merged above.
			AnimalManager.Herd displayConvertHerd = new AnimalManager.Herd(internalHerdID);
			displayConvertHerd.FormatForDisplay(ref aphisOnlyDt);
			displayConvertHerd.FormatForDisplay(ref fwOnlyDt);
			displayConvertHerd.FormatForDisplay(ref inconsistanciesDt);

			inconsistanciesSet.Tables.Add(inconsistanciesDt);
			fwOnlySet.Tables.Add(fwOnlyDt);
			aphisOnlySet.Tables.Add(aphisOnlyDt);


			return true;
		}
		/// <summary>
		/// Loads an Aphis herd using the Aphis id
		/// </summary>
		/// <param name="pMinistryHerdID">Ministry Herd ID</param>
		public DataTable LoadHerd(string pMinistryHerdID)
		{
			// Returns the cache table whether or not loading succeeded; after a herd mismatch it
			// keeps whatever it held before.
			loadHerd(pMinistryHerdID);
			return aphisHerdDs.Tables["AphisImportTable"];

		}

		/// <summary>
		/// GETs a page with the current session cookies and then replaces the session with the
		/// cookies held for that URL. If the page asks for a herd and herdNo is set, the matching
		/// option value is posted to the change-herd page and the cookies are replaced again. Most
		/// process-page posts depend on this having been called on their entry page just before.
		/// </summary>
		private void navigatePage(string pUrl)
		{
			HttpWebRequest webRequest;
			HttpWebResponse webResponse = null;
			webRequest= (HttpWebRequest)WebRequest.Create(pUrl);
            webRequest.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            webRequest.CookieContainer = new CookieContainer();
			webRequest.CookieContainer.Add(this.cookies);
			
			// A failed GetResponse is only logged, and execution continues to the cookie handling
			// below.
			try
			{
				webResponse = (HttpWebResponse)webRequest.GetResponse();
			}
			catch (Exception ex)
			{
				ErrorLog el = new ErrorLog(ex, 	string.Format("Timeout on call to {0} for herd no {1}", pUrl, this.herdNo));
			}
			webResponse.Cookies = webRequest.CookieContainer.GetCookies((webRequest.RequestUri));
			if(webResponse.Cookies.Count == 0)
			{
				Exception e= new Exception();
				string msg = string.Format("Could not get cookie from APHIS URL {0}", pUrl);
				ErrorLog el = new ErrorLog(e, msg);
			}
			cookies = webResponse.Cookies;
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();
			
			if((herdNo!="")&&(checkForMultipleHerds(aphisHtml)))
			{
				// The option is found by the herd number as a prefix, and its full value up to
				// "'>" is posted. E.g. with herdNo 123 and markup option value='123abc'>, the
				// value posted is 123abc.
				string searchString=OPTION_VALUE+this.herdNo;
				int startIndex = aphisHtml.IndexOf(searchString);
				int endIndex = aphisHtml.IndexOf("'>",startIndex+1);
				startIndex += OPTION_VALUE.Length;
				searchString = aphisHtml.Substring(startIndex, endIndex-startIndex);

				webRequest = (HttpWebRequest)WebRequest.Create(this.changeHerdURL);
				webRequest.CookieContainer = new CookieContainer();
				webRequest.CookieContainer.Add(this.cookies);

				webRequest.Method="POST"; 
				webRequest.ContentType="application/x-www-form-urlencoded";  			
				string param1 = "selHerdNo=" + System.Web.HttpUtility.UrlEncode(searchString);
				byte[] buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
				webRequest.ContentLength = buffer1.Length;
				Stream PostData = webRequest.GetRequestStream();
				PostData.Write(buffer1, 0, buffer1.Length);
				PostData.Close();

				try
				{
					webResponse = (HttpWebResponse)webRequest.GetResponse();
				}
				catch (Exception ex)
				{
					ErrorLog el = new ErrorLog(ex, string.Format("Timeout on call to {0} for herd no {1}", pUrl, this.herdNo));
				}
				webResponse.Cookies = webRequest.CookieContainer.GetCookies((webRequest.RequestUri));
				if(webResponse.Cookies.Count == 0)
				{
					Exception e= new Exception();
					string msg = string.Format("Could not get cookie from APHIS URL {0}", pUrl);
					ErrorLog el = new ErrorLog(e, msg);
				}
				cookies = webResponse.Cookies;
				webResponse.Close();
				readStream.Close();
			}

		}

		/// <summary>
		/// Get the list of free ear tags from Aphis
		/// </summary>
		public bool GetFreeTags(out ArrayList pFreeEarTags)
		{
			// Opens the birth entry page and collects the text of each option of its first select
			// list, skipping the first, blank option. The list is returned through pFreeEarTags,
			// and the method returns true whenever it completes.
			pFreeEarTags = new ArrayList();

			// An unauthenticated call is only logged; the request is still made.
			if(!this.IsAuthenticated)
			{
				ErrorLog el = new ErrorLog(new Exception(), "Unauthenticated attempt to get free tag list");
			}
			// get the cookie
			navigatePage(this.indexHerdURL);
			HttpWebRequest webRequest3= (HttpWebRequest)WebRequest.Create(this.regBirthEntryURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);
			
			HttpWebResponse webResponse = (HttpWebResponse)webRequest3.GetResponse();
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();
			int bTag;
			int eTag;
			int eCell;

			bTag = aphisHtml.ToLower().IndexOf(TAGS.SELECT_START_TAG);
			if (bTag == -1)
				new ErrorLog(new Exception(aphisHtml), "Bad HTML structure 1");
				
			eTag = aphisHtml.ToLower().IndexOf(TAGS.SELECT_END_TAG, bTag);
			if (eTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 2");
				
			// Moves one character past the first option so the next search finds the second
			// option.
			bTag = aphisHtml.ToLower().IndexOf(TAGS.OPTION_START_TAG, bTag);
			bTag ++;//Skip blank option
			bTag = aphisHtml.ToLower().IndexOf(TAGS.OPTION_START_TAG, bTag);

			// Each option's text runs from its '>' to the next '<'. The loop ends once the next
			// option start lies past the closing select tag, or when no further option exists.
			while(bTag < eTag)
			{
				bTag = aphisHtml.ToLower().IndexOf(">", bTag);
				int bCell= bTag+1;
				bTag = aphisHtml.ToLower().IndexOf("<", bTag);
				eCell = bTag;
				pFreeEarTags.Add(aphisHtml.Substring(bCell, eCell-bCell));

				bTag = aphisHtml.ToLower().IndexOf(TAGS.OPTION_START_TAG, bTag);
				if (bTag == -1)
					break;
				
			} // END WHILE-LOOP
			
			return true;
		}

		/// <summary>
		/// Download from Aphis website and create animals on JaldeZo and herd profile
		/// </summary>
		public bool InitialDownload(long pInternalHerdID, string pMinistryHerdID, bool pOverWrite)
		{
			// Copies the APHIS herd into the local database. It returns false when the page is not
			// for pMinistryHerdID, or when local animals exist and pOverWrite is false; otherwise
			// existing local data is cleared and the converted herd is written.
			this.internalHerdID = pInternalHerdID;
			// Get aphis herd data
			if(!loadHerd(pMinistryHerdID))
			{
				return false;
			}
			else
			{
				AnimalManager.Herd convertedHerd;
				AnimalManager.Herd checkHerd = new AnimalManager.Herd(pInternalHerdID);
				if(checkHerd.CountHerd()>0)
				{
					if(!pOverWrite)
					{
						return false;
					}
					checkHerd.ClearData();
				}
				convertToFwHerd(this.internalHerdID, out  convertedHerd);
				convertedHerd.WriteToDatabase();
				return true;
			}
		}

		/// <summary>
		/// Turns each cached APHIS row into an Animal for pInternalHerdID. Breed and colour codes
		/// are mapped to item IDs, and the sex text is parsed as an eAphisAnimalSex member name.
		/// The dam number, animal number and FQAS are copied as trimmed text.
		/// </summary>
		private void convertToFwHerd(long pInternalHerdID, out AnimalManager.Herd convertedHerd)
		{
			DataTable dt = aphisHerdDs.Tables["AphisImportTable"];
			ListManager lmBreeds = new ListManager("AnimalBreeds");
			ListManager lmColours = new ListManager("AnimalColours");
			int sex = 0;
			convertedHerd = new Herd(pInternalHerdID);
			// Converting without login or without a loaded cache is only logged; the loop still
			// runs over whatever the table holds.
			if(!this.IsAuthenticated||!this.herdLoadedInCache)
			{
				ErrorLog el = new ErrorLog(new Exception(),"Invalid attempt to convert herd");
			}
			for(int rowCount =0;rowCount<dt.Rows.Count;rowCount++)
			{
				int breed = lmBreeds.GetItemIDFromAphis(dt.Rows[rowCount]["Brd"].ToString().Trim());
				int colour = lmColours.GetItemIDFromAphis(dt.Rows[rowCount]["Col"].ToString().Trim());

				try
				{
					sex = (int) Enum.Parse(typeof(eAphisAnimalSex),dt.Rows[rowCount]["Sex"].ToString().Trim());
				}
				catch(Exception sexEx)
				{
					string msg = string.Format("Error when converting APHIS sex {0} to enum  ", dt.Rows[rowCount]["Sex"]);
					ErrorLog el = new ErrorLog(sexEx, msg);
				}
				string damNo = dt.Rows[rowCount]["DamNo"].ToString().Trim();
				string id = dt.Rows[rowCount]["AnimalNumber"].ToString().Trim();
				string fqas = dt.Rows[rowCount]["FQAS"].ToString().Trim();
				DateTime dob; 
				DateTime inDate;
				// An UNKNOWN birth date and the 11/11/1111 entry date are both stored as
				// 01/01/1960, the same date CheckNumber treats as code 3.
				if(dt.Rows[rowCount]["DOB"].ToString().Trim()=="UNKNOWN")
				{
					dob = Conversion.StringToDate("01/01/1960");
				}
				else
				{
					dob = Conversion.StringToDate(dt.Rows[rowCount]["DOB"].ToString().Trim());
				}
				if(dt.Rows[rowCount]["InDate"].ToString().Trim()=="11/11/1111")
				{
					inDate=Conversion.StringToDate("01/01/1960");
				}
				else
				{
					inDate = Conversion.StringToDate(dt.Rows[rowCount]["InDate"].ToString().Trim());
				}
				Animal convertedAnimal = new Animal(damNo, id, sex, colour, breed, pInternalHerdID, dob, inDate, fqas);

				convertedHerd.AddToHerd(convertedAnimal);
					
			}
		}

		/// <summary>
		/// Gets market animals
		/// </summary>
		public DataTable LoadMarketList(string pHerdNo, string pMonth, string pDay, string pYear, int pStartLotNo, int pEndLotNo)
		{
			// Chooses the market sale date for pHerdNo, downloads the market list, and, for each
			// animal in the lot range, fetches its details page and counts its moves. It returns
			// one row per fetched animal with its number, four summary cells, lot number,
			// residency count and the raw details HTML.
			byte[] buffer1;
			string param1;
			HttpWebRequest webRequest3 = null;
			HttpWebResponse webResponse = null;

			// Tell APHIS that we want to register
			navigatePage(this.marketNavigateURL);

			// The date-choice response is not read; the post only sets the session state the
			// download page relies on.
			webRequest3 = (HttpWebRequest)WebRequest.Create(this.marketChooseDateURL);
			webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webRequest3.Method="POST"; 
			webRequest3.ContentType="application/x-www-form-urlencoded";  			
			param1 = "selHerdNo=" + System.Web.HttpUtility.UrlEncode(pHerdNo)+
				"&day=" + System.Web.HttpUtility.UrlEncode(pDay)+
				"&month=" +System.Web.HttpUtility.UrlEncode(pMonth)+
				"&year=" +System.Web.HttpUtility.UrlEncode(pYear)+
				"&hidSODate=" + System.Web.HttpUtility.UrlEncode(pDay+"/"+pMonth+"/"+pYear);
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest3.ContentLength = buffer1.Length;
			Stream PostData = webRequest3.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
			
			string aphisHtml;
			StreamReader readStream;
			DateTime startTime = System.DateTime.Now;
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
			int loadStartIndex = 0;

			try
			{
				webResponse = (HttpWebResponse)webRequest3.GetResponse();
			}
			catch (Exception ex)
			{
				ErrorLog el = new ErrorLog(ex, "Timeout after "+(System.DateTime.Now-startTime).Seconds.ToString());
			}
			
			
			// The download request runs with the cookies left by the entry page, since this method
			// does not replace the cookies field after its own posts.
			webRequest3 = (HttpWebRequest)WebRequest.Create(this.marketDownloadURL);
            webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            webRequest3.CookieContainer = new CookieContainer();
			webRequest3.CookieContainer.Add(this.cookies);

			webResponse = (HttpWebResponse)webRequest3.GetResponse();

			readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			aphisHtml = readStream.ReadToEnd();
			string sourceHtml=aphisHtml;
			webResponse.Close();
			readStream.Close();
			int tokenIndexStart= 0;
			int tokenIndexEnd= 0;
			string lotString="";
			DataTable residencyTable = new DataTable();
			residencyTable.Columns.Add("NationalID", typeof(string));
			residencyTable.Columns.Add("OtherData", typeof(string));
			residencyTable.Columns.Add("LotNumber", typeof(int));
			residencyTable.Columns.Add("ResidencyCount", typeof(int));
			residencyTable.Columns.Add("HTML", typeof(string));

			// Each animal is found by the text "'UK" in the list. Its lot number is the first
			// value="..." at most 100 characters before it, and its number runs from the U up to
			// the next single quote.
			while(true)
			{
				// Get the cow number
				tokenIndexStart=sourceHtml.IndexOf("'UK",tokenIndexStart);
				if(tokenIndexStart ==-1)
				{
					break;
				}
				// Going back 100 characters assumes the lot input sits close before the animal
				// number; an index below zero throws from IndexOf.
				int namePos = tokenIndexStart-100;
				namePos = sourceHtml.IndexOf("value=\"", namePos);
				namePos+="value=\"".Length;
				int endNamePos = sourceHtml.IndexOf("\"", namePos);
				string lotNo = "";
				try
				{
					lotNo = sourceHtml.Substring(namePos, endNamePos-namePos);
				}
				catch
				{
					throw new Exception(tokenIndexStart+":"+tokenIndexEnd+":"+aphisHtml);
				}
				int numLotNo = 0; 
				try
				{
					// A lot number that is not an integer stays 0, and lot 0 always passes the
					// filter below.
					numLotNo = int.Parse(lotNo);
				}
				catch
				{
				}
				tokenIndexStart++;
				tokenIndexEnd=sourceHtml.IndexOf("'",tokenIndexStart);
				if(tokenIndexEnd == -1)
				{
					break;
				}
				string cowNumber="";
				try
				{
					cowNumber=sourceHtml.Substring(tokenIndexStart, tokenIndexEnd-tokenIndexStart);
				}
				catch
				{
					throw new Exception(tokenIndexStart+":"+tokenIndexEnd+":"+aphisHtml);
				}

				tokenIndexStart = tokenIndexEnd+1;
				string otherBits="";
				// The four cells after the animal number are joined with a trailing hyphen each,
				// e.g. a, b, c, d gives "a-b-c-d-".
				for(int count =0;count<4;count++)
				{
					tokenIndexStart=sourceHtml.IndexOf("<td>",tokenIndexStart);
					tokenIndexStart+=4;
					tokenIndexEnd=sourceHtml.IndexOf("</td>",tokenIndexStart);
					otherBits+=sourceHtml.Substring(tokenIndexStart, tokenIndexEnd-tokenIndexStart)+"-";
					tokenIndexStart=tokenIndexEnd;
				}

				lotString = lotString +" "+cowNumber;
				// A start lot of 0 takes every animal; otherwise both ends are inclusive. E.g.
				// range 10–20 takes lots 10, 15 and 20 but not 25.
				if(pStartLotNo == 0 || numLotNo == 0 ||(numLotNo>=pStartLotNo && numLotNo<=pEndLotNo) )
				{
					webRequest3 = (HttpWebRequest)WebRequest.Create(this.marketShowDetailsURL+"?Source=MC2MoveIn&HerdNo="+pHerdNo+"&AnimalNo="+System.Web.HttpUtility.UrlEncode(cowNumber));
					webRequest3.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
					webRequest3.CookieContainer = new CookieContainer();
					webRequest3.CookieContainer.Add(this.cookies);
					webResponse = (HttpWebResponse)webRequest3.GetResponse();

					readStream= new StreamReader(webResponse.GetResponseStream(), enc);
					aphisHtml = readStream.ReadToEnd();
					DataRow dr = residencyTable.NewRow();
					dr["NationalID"] = cowNumber;
					// Residency is worked out from the details page just read; the page itself is
					// also kept in the HTML column.
					dr["ResidencyCount"] = this.getMarketResidencyCount(aphisHtml);
					dr["LotNumber"] = numLotNo;
					dr["OtherData"] = otherBits;
					dr["HTML"] = aphisHtml;
					residencyTable.Rows.Add(dr);
					webResponse.Close();
					readStream.Close();
				}

				loadStartIndex++;
			}

			webResponse.Close();
			readStream.Close();
			
			return residencyTable;

		}

		/// <summary>
		/// Reads the movement history rows that the details page carries inside an HTML comment,
		/// each with from herd, to herd and move date. It returns APHIS_WS.CountAnimalMoves on them
		/// plus one, or 0 when no commented block follows the Movement History heading.
		/// </summary>
		private int getMarketResidencyCount(string pHtml)
		{
			int res = 0;
			DataTable movements = new DataTable("MovementHistory");
			string problemMoves =""; 
			movements.Columns.Add("MoveDate", typeof(DateTime));
			movements.Columns.Add("FromHerd", typeof(string));
			movements.Columns.Add("ToHerd", typeof(string));
						
			int start =0;
			int eCell= 0;

			// Look for the comment containing the form
			start = pHtml.IndexOf("Movement History", start);
			// The end of the commented block is looked up before the start is checked, and rows
			// are read only while the search position stays before it.
			start=pHtml.IndexOf("<!--<TR>", start);
			eCell = pHtml.IndexOf("</TR>-->", start);
			if(start ==-1)
			{
				return res;
			}
			start+="<!--".Length;
			while(start<eCell)
			{
				start=pHtml.IndexOf("<TR><td>", start);
				if(start==-1)
				{
					break;
				}
				DataRow dr = movements.NewRow();
				start+="<TR><td>".Length;
				int end = pHtml.IndexOf("</td>", start);
				dr["FromHerd"] = pHtml.Substring(start, end-start);
				start = end;
				start=pHtml.IndexOf("<td>", start);
				start+="<td>".Length;
				end=pHtml.IndexOf("</td>", start);
				dr["ToHerd"] = pHtml.Substring(start, end-start);
				start = end;
				// The date cell uses upper-case TD tags while the other two cells use lower case,
				// and the searches are case-sensitive.
				start=pHtml.IndexOf("<TD>", start);
				start+="<TD>".Length;
				end=pHtml.IndexOf("</TD>", start);
				dr["MoveDate"] = pHtml.Substring(start, end-start); ;
				start = end;
				movements.Rows.Add(dr);
			}

			res = APHIS_WS.CountAnimalMoves(movements, out problemMoves)+1;
			return res;
		}


		#endregion

		#region Private methods 
		/// <summary>
		/// Loads herd ds from HTML
		/// </summary>
		/// <param name="pMinistryHerdID"></param>
		private bool loadHerd(string pMinistryHerdID )
		{
			// Fetches the herd list page for pMinistryHerdID and, only if that page names the same
			// herd, clears the cache table and refills it from the page. A mismatch returns false
			// and leaves the cache as it was.
			string url = herdURL+"&HerdNo="+pMinistryHerdID;

			// Both guards only log; the request goes ahead either way.
			if(!this.IsAuthenticated)
			{
				ErrorLog el = new ErrorLog(new Exception(),"Unauthenticated attempt to load herd");
			}

			if(this.herdLoadedInCache)
			{
				ErrorLog el = new ErrorLog(new Exception(),"Attempt to load cache again");
			}

			navigatePage(this.indexHerdURL);

			// Get the cookie
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
			// The herd list URL is requested twice: the first response is closed unread and only
			// the second is parsed.
			webRequest.CookieContainer = new CookieContainer();
			webRequest.CookieContainer.Add(this.cookies);
            webRequest.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
			webResponse.Close();
			
			webRequest = (HttpWebRequest)WebRequest.Create(url);
			webRequest.CookieContainer = new CookieContainer();
			webRequest.CookieContainer.Add(this.cookies);
            webRequest.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            webResponse = (HttpWebResponse)webRequest.GetResponse();
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();
				
			// Herd no not in there - not got right herd cookie
			if(!this.checkHerdID(pMinistryHerdID, aphisHtml))
			{
				return false;
			}

			this.ministryHerdID = pMinistryHerdID;
			aphisHerdDs.Tables["AphisImportTable"].Clear();
			loadHerdDataSet(aphisHtml);
			this.herdLoadedInCache = true;
			return true;
		}

		/// <summary>
		/// Takes the text after the first "HerdNo:" that follows the first table start, up to the
		/// next '&lt;', and compares it trimmed with the requested herd. E.g. "HerdNo: 123456&lt;"
		/// matches "123456".
		/// </summary>
		private bool checkHerdID(string pMinistryHerdID, string pHtml)
		{
			int bTag =0;
			int eTag;
			int tagStart;
			bool result=false;
			bTag = pHtml.ToLower().IndexOf(TAGS.TAB_START_TAG);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 1");
			bTag = pHtml.IndexOf(HERD_NO_TAG, bTag);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure getting Herd No, html is "+pHtml);

			tagStart = bTag+HERD_NO_TAG.Length;
			bTag = pHtml.ToLower().IndexOf("<", bTag);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 2");
			eTag =bTag;

			if (tagStart > eTag)
				new ErrorLog(new Exception(), "Bad HTML structure 3 "+eTag+" "+tagStart);

			if(pHtml.Substring(tagStart, eTag-tagStart).Trim()==pMinistryHerdID.Trim())
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Column order must match the cell order on the herd list page, because loadHerdDataSet
		/// fills columns by position for the first APHIS_ITEM_NO cells.
		/// </summary>
		private void makeAphisTable()
		{
			DataTable aphisImportTable = new DataTable("AphisImportTable");
			aphisImportTable.Columns.Add("AnimalNumber",typeof(string));
			aphisImportTable.Columns.Add("Col",typeof(string));
			aphisImportTable.Columns.Add("Brd",typeof(string));
			aphisImportTable.Columns.Add("Sex",typeof(string));
			aphisImportTable.Columns.Add("DOB",typeof(string));
			aphisImportTable.Columns.Add("InDate",typeof(string));			
			aphisImportTable.Columns.Add("DamNo",typeof(string));
			aphisImportTable.Columns.Add("SireNo",typeof(string));
			aphisImportTable.Columns.Add("FQAS",typeof(string));
			aphisImportTable.Columns.Add("1760",typeof(string));
			aphisImportTable.Columns.Add("Status",typeof(string));
			aphisHerdDs.Tables.Add(aphisImportTable);
		}

		/// <summary>
		/// Loads the DAta into the cache
		/// </summary>
		private void loadHerdDataSet(string pHtml)
		{
			// Parses the second table on the herd list page into AphisImportTable, skipping its
			// first row as the header. The first 11 cells of each later row go into the columns in
			// order, until a row start lies past the table end.
			int bTag;
			int eTag;
			int rowCount=0;
			int count =0;
			
			bTag = pHtml.ToLower().IndexOf(TAGS.TAB_START_TAG);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 1");
				
			// Moving one character past the first table start makes the next search find the
			// second table, which holds the animals.
			bTag ++;//second table
			bTag = pHtml.ToLower().IndexOf(TAGS.TAB_START_TAG, bTag);
				
			eTag = pHtml.ToLower().IndexOf(TAGS.TAB_END_TAG, bTag);
			if (eTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 2");
				
			bTag = pHtml.ToLower().IndexOf(TAGS.ROW_START_TAG, bTag);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 3");
				
			bTag = pHtml.ToLower().IndexOf(TAGS.ROW_END_TAG, bTag);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 4");
			// eTag is the first table end after the animal table start, so a table nested inside a
			// row would end the scan early.
			while(true)
			{
				bTag = pHtml.ToLower().IndexOf(TAGS.ROW_START_TAG, bTag);
				if(bTag >eTag|| bTag ==-1)
				{
					break;
				}
				rowCount++;
				DataRow newRow = aphisHerdDs.Tables["AphisImportTable"].NewRow();
				if(rowCount>MAX_APHIS_COUNT)
				{
					ErrorLog el =new ErrorLog(new Exception(), "Over max number of APHIS rows: "+rowCount);
				}
				int tEnd = pHtml.ToLower().IndexOf(TAGS.ROW_END_TAG, bTag);
				int bCell;
				int eCell;
				count =0;
				bool rowSpan = false;
				for(;count<APHIS_ITEM_NO;count++)
				{
					int currentBTag = bTag;
					bTag = pHtml.ToLower().IndexOf(TAGS.CELL_START_TAG, bTag);
					if (bTag == -1)
					{
						// When no further cell start exists but a row-span marker follows, the
						// partial row is dropped and not counted.
						if(pHtml.ToLower().IndexOf(TAGS.CELL_SPAN_ROW, currentBTag)!=-1)
						{
							rowSpan =true;
							bTag = currentBTag+1;
							rowCount --;
							break;
						}
						else
						{
							ErrorLog el5 = new ErrorLog(new Exception(), "Bad HTML structure 5 "+count+":"+rowCount);
						}
					}
					
					bTag += 4;
					// A cell that starts with a link holds the animal number in its query string:
					// the value runs from animalNo= to the next &amp.
					if(pHtml.Substring(bTag, 2)=="<a")
					{
						bTag = pHtml.ToLower().IndexOf("animalno=",bTag);
						if (bTag == -1)
						{
							ErrorLog el6 = new ErrorLog(new Exception(), "Bad HTML structure 9998"+rowCount+" "+count);
						}
						bTag += "animalNo=".Length;
						bCell = bTag;
						bTag = pHtml.ToLower().IndexOf("&amp",bTag);
						if (bTag == -1)
						{
							ErrorLog el6 = new ErrorLog(new Exception(), "Bad HTML structure 998"+rowCount+" "+count);
						}
						eCell = bTag;
					}
					else
					{
						// Any other cell yields its text up to the next '<', so cell content with
						// inner markup is cut at the first tag.
						bCell = bTag;
						bTag = pHtml.ToLower().IndexOf("<", bTag);
						if (bTag == -1)
						{
							ErrorLog el6 = new ErrorLog(new Exception(), "Bad HTML structure 8"+rowCount+" "+count);
						}
						eCell = bTag;
					}
					if (eCell < bCell)
					{
						ErrorLog el7 = new ErrorLog(new Exception(), "Bad HTML structure 10"+rowCount+" "+count+" "+eCell+bCell);
					}
					newRow[count] = pHtml.Substring(bCell, eCell-bCell);
					bTag = pHtml.ToLower().IndexOf(TAGS.CELL_END_TAG, bTag) ;
					if (bTag == -1)
					{
						ErrorLog el8 = new ErrorLog(new Exception(), "Bad HTML structure 9"+rowCount+" "+count);
					}
				}
				if (!rowSpan)
				{
					aphisHerdDs.Tables["AphisImportTable"].Rows.Add(newRow);
				}
			}
		}
		#endregion

		/// <summary>
		/// Loads the instance herd into the cache and returns a view of its first table, which is
		/// AphisImportTable.
		/// </summary>
		public DataView GetLiveHerd()
		{
			loadHerd(this.herdNo);
			return new DataView(aphisHerdDs.Tables[0]);
		}

		/// <summary>
		/// Notifies APHIS of a move from the instance herd to pToHerd, in five steps. It opens the
		/// check page, posts the facility, posts the facility and destination, and checks each
		/// animal number against that reply. It then posts the confirmation and finally posts the
		/// hidden fields of the confirmation page to the address that page names. It returns the
		/// licence message on a licence refusal, otherwise the final page.
		/// </summary>
		public string NotifyMovement(string pToHerd, string pAnimalCount, string pAnimalList,  string pMoveDate, string pMoveType, out bool pSuccess )
		{
			// Get facility
			byte[] buffer1;
			string param1;
			string facility="";
			int loopCount=0;

			// Only "A" (abattoir) and "M" (market) are known; any other type is logged and posts
			// an empty facility.
			if(pMoveType=="A")
			{
				facility=ABATTOIR_FACILITY;
			}
			else if(pMoveType == "M")
			{
				facility = MARKET_FACILITY;
			}
			else
			{
				ErrorLog el1 = new ErrorLog(new Exception(), "Unrecognised facility "+facility);
			}

			if(!this.IsAuthenticated)
			{
				ErrorLog el = new ErrorLog(new Exception(),"Unauthenticated attempt to notify movements");
			}


            navigatePage(this.movementNavURL);
			
			HttpWebRequest webRequest;
			HttpWebResponse webResponse;

			webRequest = (HttpWebRequest)WebRequest.Create(this.movementFacilityURL);
            webRequest.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            webRequest.CookieContainer = new CookieContainer();
			webRequest.CookieContainer.Add(this.cookies);
			webRequest.Method="POST"; 
			webRequest.ContentType="application/x-www-form-urlencoded";  			
			param1 = "hidFacility=" + System.Web.HttpUtility.UrlEncode(facility);
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest.ContentLength = buffer1.Length;
			Stream PostData = webRequest.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
			
			webResponse = (HttpWebResponse)webRequest.GetResponse();
			webResponse.Cookies = webRequest.CookieContainer.GetCookies((webRequest.RequestUri));
			cookies = webResponse.Cookies;
			
			StreamReader readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			string aphisHtml = readStream.ReadToEnd();
			webResponse.Close();

			webRequest = (HttpWebRequest)WebRequest.Create(this.movementFacility2URL);
            webRequest.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            webRequest.CookieContainer = new CookieContainer();
			webRequest.CookieContainer.Add(this.cookies);
			webRequest.Method="POST"; 
			webRequest.ContentType="application/x-www-form-urlencoded";  
			param1 = "hidFacility=" + System.Web.HttpUtility.UrlEncode(facility)+
				"&hidToHerd=" + System.Web.HttpUtility.UrlEncode(pToHerd);
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest.ContentLength = buffer1.Length;
			PostData = webRequest.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
			webResponse = (HttpWebResponse)webRequest.GetResponse();
            webRequest.Timeout = APHIS_REQUEST_TIMEOUT_LONG;

            webResponse.Cookies = webRequest.CookieContainer.GetCookies((webRequest.RequestUri));
			cookies = webResponse.Cookies;

			readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			
			// Reverse engineer Aphis list
			char[] sep = "|".ToCharArray();
			// pAnimalList must start with '|', since element 0 of the split is skipped. E.g.
			// "|A|B" splits into "", "A", "B", which must match an animal count of 2.
			string[] inputList = pAnimalList.Split(sep);
			string list="|";
			if(inputList.Length-1!=int.Parse(pAnimalCount))
			{
				ErrorLog el = new ErrorLog(new Exception(),"Animal list not matching count "+inputList.Length+":"+pAnimalCount+":"+pAnimalList);
			}
			// Each number is kept as given when it appears in the facility page and is otherwise
			// converted to retag format. The list is rebuilt with a leading '|', e.g. "|A|B".
			for(int listCount = 1;listCount<inputList.Length;listCount++)
			{
				string animal = inputList[listCount].Trim();
				// First see if animal number given is in correct format
				loopCount = aphisHtml.IndexOf(animal);
				// If not then convert and try again
				if(loopCount == -1)
				{
					animal = Animal.ConvertToAphisRetagFormat(animal);
				}
				list+=animal;
				if(listCount<inputList.Length-1)
				{
					list+="|";
				}
			}


            webRequest = (HttpWebRequest)WebRequest.Create(this.movementNotifyURL);
            webRequest.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            webRequest.CookieContainer = new CookieContainer();
			webRequest.CookieContainer.Add(this.cookies);
			webRequest.Method="POST"; 
			webRequest.ContentType="application/x-www-form-urlencoded";  

			param1 = "hidFacility=" + System.Web.HttpUtility.UrlEncode(facility)+
				"&hidFromHerd=" + System.Web.HttpUtility.UrlEncode(this.herdNo)+
				"&hidToHerd=" +   System.Web.HttpUtility.UrlEncode(pToHerd.Trim())+
				"&hidAddedAnimals=" + System.Web.HttpUtility.UrlEncode(list.Trim())+
				"&hidAnimalCount=" +   System.Web.HttpUtility.UrlEncode(pAnimalCount.Trim())+
				"&hidMoveDate=" + System.Web.HttpUtility.UrlEncode(pMoveDate.Trim())+				
				"&hidMonth=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Month.ToString())+
				"&hidDay="  + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Day.ToString())+
				"&hidYear=" + System.Web.HttpUtility.UrlEncode(System.DateTime.Now.Year.ToString())+
				"&Button=confirm";
			buffer1 = System.Text.Encoding.GetEncoding(1252).GetBytes(param1);
			webRequest.ContentLength = buffer1.Length;
			PostData = webRequest.GetRequestStream();
			PostData.Write(buffer1, 0, buffer1.Length);
			PostData.Close();
			webResponse = (HttpWebResponse)webRequest.GetResponse();
			webResponse.Cookies = webRequest.CookieContainer.GetCookies((webRequest.RequestUri));
			cookies = webResponse.Cookies;
			
			readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			aphisHtml = readStream.ReadToEnd();

			// Look for message with licence warnings
			loopCount = aphisHtml.IndexOf(PERMIT_ERROR_TAG);
			// A licence warning ends the method with pSuccess false and returns the text after the
			// heading up to ITEM_TAG_CLOSE; the response is left open on this path.
			if(loopCount != -1)
			{
				loopCount+=PERMIT_ERROR_TAG.Length;
				int beginTag = loopCount;
				int endTag = aphisHtml.ToLower().IndexOf(TAGS.ITEM_TAG_CLOSE, beginTag);
				pSuccess = false;
				return aphisHtml.Substring(beginTag, endTag-beginTag);
			}
			webResponse.Close();
			readStream.Close();

			string XMlMessage="";
			// hidType and hidDBEnv are joined without a separator. A missing field throws from
			// populateFromMovement, which sets pSuccess to false, yet the final post below is
			// still made.
			try
			{
				// Populate the XMLMessage
				XMlMessage = "XMLMESSAGE=" + this.populateFromMovement("hidType", aphisHtml)+
					this.populateFromMovement("hidDBEnv", aphisHtml)+
					"&ClientRef="+this.populateFromMovement("hidClient", aphisHtml)+
					"&PortalID=" + this.populateFromMovement("hidPortalID", aphisHtml)+
					"&SysDocCode=" +this.populateFromMovement("hidCode", aphisHtml)+
					"&PrintInfo=" +this.populateFromMovement("hidDocNo", aphisHtml)+
					"&FromHerd=" +this.populateFromMovement("hidFromHerdNo", aphisHtml)+
					"&ToHerd=" +this.populateFromMovement("hidToHerdNo", aphisHtml);
				pSuccess = true;
			}
			catch
			{
				pSuccess = false;
			}
			
			// Input the XMLMessage
			webRequest = (HttpWebRequest)WebRequest.Create("https://"+this.populateFromMovement("hidBase", aphisHtml));
			webRequest.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
			webRequest.CookieContainer = new CookieContainer();
			webRequest.CookieContainer.Add(this.cookies);
			webRequest.Method="POST"; 
			webRequest.ContentType="application/x-www-form-urlencoded";  			
			string param = XMlMessage;
			buffer1 = Encoding.GetEncoding(1252).GetBytes(param);
			webRequest.ContentLength = buffer1.Length;
			Stream PostData2 = webRequest.GetRequestStream();
			PostData2.Write(buffer1, 0, buffer1.Length);
			PostData2.Close();
			webResponse = (HttpWebResponse)webRequest.GetResponse();
			webResponse.Cookies = webRequest.CookieContainer.GetCookies((webRequest.RequestUri));
			cookies = webResponse.Cookies;
			
			readStream= new StreamReader(webResponse.GetResponseStream(), enc);
			aphisHtml = readStream.ReadToEnd();
			webResponse.Close();
			readStream.Close();
			return aphisHtml;	
		}

		/// <summary>
		/// Finds the first element whose id starts with the token, so a longer id with the same
		/// prefix can match first. It returns the value attribute after it up to the closing quote,
		/// e.g. id="hidCode" value="X1" gives X1.
		/// </summary>
		private string populateFromMovement(string pToken, string pHtml)
		{
			
			int tokenStart;
			int tokenEnd;
			int found = pHtml.IndexOf(string.Format("id=\"{0}",pToken));
			if(found == -1)
			{
				ErrorLog el = new ErrorLog(new Exception(),"Bad HTML structure for Movemement searching for token "+pToken+pHtml);
			}
			// A missing id is only logged; the -1 then becomes 0 and the search starts from the
			// top of the page.
			found++;
			found = pHtml.IndexOf("value=\"", found);
			if(found == -1)
			{
				ErrorLog el = new ErrorLog(new Exception(),"Bad HTML structure 2 for Movemement searching for token "+pToken+pHtml);
			}
			found +="value=\"".Length;
			tokenStart=found;
			tokenEnd = pHtml.IndexOf("\"", found);
			return pHtml.Substring(tokenStart, tokenEnd-tokenStart);
		}


		/// <summary>
		/// Loads a movement datatable
		/// </summary>
		private DataTable loadMovementsDataSet(string pHtml, bool pIn, bool pIgnoreDams, bool pGetFqas)
		{
			// Builds MovementsTable from the movements page. The first 8 cells of each row fill
			// NationalID through FromTo by position, and ShortTag comes from the first cell.
			// Inward moves can take the dam number and FQAS from the cached herd when exactly one
			// cached animal matches.
			int bTag;
			int eTag;
			int rowCount=0;
			int count =0;
			DataRow newRow;
			DataView dv = new DataView();
			// New naural id format a la aphis
			DataTable movementsTable = new DataTable("MovementsTable");
			movementsTable.Columns.Add("NationalID",typeof(string));
			movementsTable.Columns.Add("Colour",typeof(string));
			movementsTable.Columns.Add("Sex",typeof(string));
			movementsTable.Columns.Add("Breed",typeof(string));
			movementsTable.Columns.Add("DOB",typeof(string));
			movementsTable.Columns.Add("MoveDate",typeof(string));
			movementsTable.Columns.Add("MoveDocument",typeof(string));
			movementsTable.Columns.Add("FromTo",typeof(string));
			movementsTable.Columns.Add("DamNationalID",typeof(string));
			movementsTable.Columns.Add("Fqas",typeof(string));
			movementsTable.Columns.Add("Warning",typeof(string));
			movementsTable.Columns.Add("FreezeBrand",typeof(string));
			movementsTable.Columns.Add("ShortTag",typeof(int));
			movementsTable.Columns.Add("Cost", typeof(double));
			string divider = "";
			if(pIn)
			{
				divider = ANIMALS_IN_TAG;
				// The herd cache is loaded for inward moves when dams are wanted or FQAS is
				// requested; the bitwise '|' evaluates both operands but gives the same result as
				// '||'.
				if(!pIgnoreDams|pGetFqas)
				{
					this.loadHerd(this.herdNo);
					dv = new DataView(aphisHerdDs.Tables[0]);
				}
			}
			else
			{
				divider = ANIMALS_OUT_TAG;
			}

			// The section heading appears twice and rows are read after the second occurrence;
			// either one missing returns the empty table.
			bTag = pHtml.IndexOf(divider);
			if(bTag == -1)
			{
				return movementsTable;
			}
			bTag ++;
			bTag = pHtml.IndexOf(divider, bTag);
			if(bTag == -1)
			{
				return movementsTable;
			}
			
			
			// From the first table after the heading, two row starts are skipped: the herd details
			// row and the column headings.
			bTag++;
			bTag = pHtml.ToLower().IndexOf(TAGS.TAB_START_TAG, bTag);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 3");
				
			bTag ++;//skip first table - herd details
			bTag = pHtml.ToLower().IndexOf(TAGS.ROW_START_TAG, bTag); //skip first row of first table column headings
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 4");

			bTag ++; //skip row
			bTag = pHtml.ToLower().IndexOf(TAGS.ROW_START_TAG, bTag); //skip column headings row
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 5");

			bTag ++; //skip row
				
			eTag = pHtml.ToLower().IndexOf(TAGS.TAB_END_TAG, bTag);
			if (eTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure  6");
				
			
			// Rows are read until the next row start lies past the first table end after the
			// headings.
			while(true)
			{
				bTag = pHtml.ToLower().IndexOf(TAGS.ROW_START_TAG, bTag);
				if(bTag >eTag|| bTag ==-1)
				{
					break;
				}
				rowCount++;
				newRow = movementsTable.NewRow();
				if(rowCount> MAX_MOVEMENT_COUNT)
				{
					ErrorLog el = new ErrorLog(new Exception(), "Over max number of APHIS movement rows allowed: "+rowCount);
				}
				count =0;
				for(;count<MOVEMENT_ITEM_NO;count++)
				{
					bTag = pHtml.ToLower().IndexOf(TAGS.CELL_START_TAG_OPEN, bTag);
					if (bTag == -1)
						new ErrorLog(new Exception(), "Bad HTML structure 7");
				
					// Each cell's value runs from the '>' of its opening tag to the next '<'.
					bTag = pHtml.ToLower().IndexOf(">", bTag);
					if (bTag == -1)
					{
						ErrorLog el4 = new ErrorLog(new Exception(), "Bad HTML structure 7"+rowCount+" "+count);
					}
					int bCell= bTag+1;
					bTag = pHtml.ToLower().IndexOf("<", bTag);
					if (bTag == -1)
					{
						ErrorLog el5 = new ErrorLog(new Exception(), "Bad HTML structure 8"+rowCount+" "+count);
					}
					int eCell = bTag;
					if (eCell < bCell)
					{
						ErrorLog el4 = new ErrorLog(new Exception(), "Bad HTML structure 10"+rowCount+" "+count+" "+eCell+bCell);
					}
					newRow[count] = pHtml.Substring(bCell, eCell-bCell);
					bTag = pHtml.ToLower().IndexOf(TAGS.CELL_END_TAG, bTag);

					if (bTag == -1)
					{
						ErrorLog el5 = new ErrorLog(new Exception(), "Bad HTML structure 9"+rowCount+" "+count);
					}
					if(count==0)
					{
						newRow["ShortTag"] = Animal.GetShortTag(newRow[count].ToString());
					}

					if(( count==0)&&(pIn))
					{
						if(!pIgnoreDams)
						{
							// Quotes in the number are doubled for the RowFilter literal, e.g. O'X
							// is filtered as 'O''X'. When zero or several cached animals match,
							// the column stays empty.
							dv.RowFilter = string.Format("AnimalNumber = '{0}'",newRow[count].ToString().Replace("'", "''"));
							if(dv.Count == 1)
							{
								newRow["DamNationalID"] = dv[0]["DamNo"];
							}
						}
						if(pGetFqas)
						{
							dv.RowFilter = string.Format("AnimalNumber = '{0}'",newRow[count].ToString().Replace("'", "''"));
							if(dv.Count == 1)
							{
								newRow["Fqas"] = dv[0]["FQAS"];
							}
						}
					}
				}
				movementsTable.Rows.Add(newRow);
			}

			return movementsTable;
		}
/// <summary>
/// Get the FQAS status of a given animal from a herd
/// </summary>
		private void getFqasStatus(string pHtml, out string pFqas, out string pStatuses)
		{
			// Reads the cell after the FQAS label and the cell after the Statuses label. Each
			// stays "?" when its label is missing; a missing FQAS label also leaves statuses at
			// "?".
			pFqas = "?";
			pStatuses = "?";
			int bTag = pHtml.IndexOf(FQAS_TAG);
			if(bTag == -1)
			{
				return;
			}
			bTag = pHtml.ToLower().IndexOf(TAGS.CELL_START_TAG, bTag);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 1");

			int bCell= bTag+TAGS.CELL_START_TAG.Length;
			bTag = pHtml.ToLower().IndexOf(TAGS.CELL_END_TAG, bTag);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 2");
				
			int eCell = bTag;
			pFqas = pHtml.Substring(bCell, eCell-bCell);


			bTag = pHtml.IndexOf(STATUSES_TAG);
			if(bTag == -1)
			{
				return;
			}
			bTag = pHtml.ToLower().IndexOf(TAGS.CELL_START_TAG, bTag);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 3");

			bCell= bTag+TAGS.CELL_START_TAG.Length;
			bTag = pHtml.ToLower().IndexOf(TAGS.CELL_END_TAG, bTag);
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 4");
				
			eCell = bTag;
			pStatuses = pHtml.Substring(bCell, eCell-bCell);

		}

		/// <summary>
		/// Parses the progeny table into CalfTable. Reading starts at the Progeny heading, skips
		/// the first row as headings, and takes 5 cells per row until the first table end after
		/// that row.
		/// </summary>
		private DataTable loadProgenyDataSet(string pHtml)
		{
			int bTag;
			int eTag;
			int rowCount=0;
			int count =0;
			DataRow newRow;
			// New naural id format a la aphis
			DataTable calfTable = new DataTable("CalfTable");
			calfTable.Columns.Add("NationalID",typeof(string));
			calfTable.Columns.Add("Colour",typeof(string));
			calfTable.Columns.Add("Breed",typeof(string));
			calfTable.Columns.Add("Sex",typeof(string));
			calfTable.Columns.Add("DOB",typeof(string));

			// A reply without the Progeny heading gives an empty table, which registerCalf and
			// registerStillBorn treat as no conflicting calf.
			bTag = pHtml.IndexOf(PROGENY_TAG);
			if(bTag == -1)
			{
				return calfTable;
			}
			bTag ++;
			bTag = pHtml.ToLower().IndexOf(TAGS.ROW_START_TAG, bTag); //skip first row of first table column headings
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 3");

			bTag = pHtml.ToLower().IndexOf(TAGS.ROW_END_TAG, bTag); 
			if (bTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 4");

			eTag = pHtml.ToLower().IndexOf(TAGS.TAB_END_TAG, bTag);
			if (eTag == -1)
				new ErrorLog(new Exception(), "Bad HTML structure 2");
				
			
			while(true)
			{
				bTag = pHtml.ToLower().IndexOf(TAGS.ROW_START_TAG, bTag);
				if(bTag >eTag|| bTag ==-1)
				{
					break;
				}
				rowCount++;
				newRow = calfTable.NewRow();
				if(rowCount> MAX_PROGENY_COUNT)
				{
					ErrorLog el = new ErrorLog(new Exception(), "Over max number of APHIS Progeny rows allowed: "+rowCount);
				}
				count =0;
				for(;count<PROGENY_ITEM_NO;count++)
				{
					bTag = pHtml.ToLower().IndexOf(TAGS.CELL_START_TAG, bTag);
					
					if (bTag == -1)
					{
						ErrorLog el = new ErrorLog(new Exception(), "Bad HTML structure 5");
					}
				
					bTag = pHtml.ToLower().IndexOf(">", bTag);
					if (bTag == -1)
					{
						ErrorLog el4 = new ErrorLog(new Exception(), "Bad HTML structure 7"+rowCount+" "+count);
					}
					int bCell= bTag+1;
					bTag = pHtml.ToLower().IndexOf("<", bTag);
					if (bTag == -1)
					{
						ErrorLog el5 = new ErrorLog(new Exception(), "Bad HTML structure 8"+rowCount+" "+count);
					}
					int eCell = bTag;
					if (eCell < bCell)
					{
						ErrorLog el4 = new ErrorLog(new Exception(), "Bad HTML structure 10"+rowCount+" "+count+" "+eCell+bCell);
					}
					newRow[count] = pHtml.Substring(bCell, eCell-bCell);
					bTag = pHtml.ToLower().IndexOf(TAGS.CELL_END_TAG, bTag);
					if (bTag == -1)
					{
						ErrorLog el5 = new ErrorLog(new Exception(), "Bad HTML structure 9"+rowCount+" "+count);
					}
				}
				calfTable.Rows.Add(newRow);
			}

			return calfTable;
		}

		/// <summary>
		/// Returns the dam number from the first OpenDAMDetails link, or an empty string when the
		/// link or its closing quote is missing.
		/// </summary>
		private string getDamID(string pHtml)
		{
			int startIndex = pHtml.IndexOf(DAM_JS_DETAILS_TAG);
			if(startIndex == -1)
			{
				return "";
			}
			else
			{
				startIndex+=DAM_JS_DETAILS_TAG.Length;
				int beginTag = startIndex;
				int endTag = pHtml.ToLower().IndexOf("'", startIndex);
				if(endTag == -1)
				{
					return "";
				}
				else
				{
					return pHtml.Substring(beginTag, endTag-beginTag);
				}
			}
		}
	}
}
