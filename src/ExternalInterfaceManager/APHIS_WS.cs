/*
 * Connects one herd to the APHIS web services and moves cattle data between them and the local
 * herd records. The constructor reads the herd's client reference and ministry herd number from
 * the database. Authenticate logs in through the Gateway and stores the session cookies in one
 * CookieContainer, and every service proxy created afterwards reuses that container, so
 * Authenticate is meant to run before any other call. LoadHerd copies the APHIS herd list into an
 * in-memory table. GetCurrentStatus, GetMovements and the conversion used by CheckInconsistancies
 * and InitialDownload all read that table. The registration methods send births, deaths and
 * stillbirths, then write each outcome back into the caller's DataView rows. NotifyMovement
 * creates a movement and then renders the MC2 PDF. ErrorMessage, Confirmation and ErrorCode are
 * public fields that several methods reset and then fill from the service replies.
 */
namespace ExternalInterfaceManager
{
    using System;
	using System.Net;
	using System.Web;
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using System.Xml.Serialization;
	using System.Data;
	using System.Collections;
    using System.IO;

    using Newtonsoft.Json;

	using iTextSharp.text;
	using iTextSharp.text.xml;
	using iTextSharp.text.pdf;

	using DardGateway;
	using Utilities;
	using UserManager;
	using AnimalManager;
	using IDManagement;
    using EnterpriseManager;

    /// <summary>
    /// Holds the session and cached herd data for a single herd. The client reference is fixed at
    /// construction, while the herd number can be changed afterwards through HerdNo.
    /// </summary>
    public class APHIS_WS
	{
        #region "Private Members"

        /// <summary>
        /// Session cookies from Authenticate. Each service proxy is handed this same container, so
        /// the login session carries over to those calls.
        /// </summary>
        private CookieContainer cookies;
        private long internalHerdID;
        private string ministryHerdID;
        /// <summary>
        /// Holds exactly one table, AphisImportTable, added by makeAphisTable. Tables[0] and
        /// Tables["AphisImportTable"] therefore refer to the same cache table.
        /// </summary>
        private DataSet aphisHerdDs;
        private string password;
        private string herdNo;
        private string debugString;
        private bool isAuthenticated;
        /// <summary>
        /// Only LoadHerd sets this, and only after a successful reply. convertToFwHerd checks it
        /// before converting.
        /// </summary>
        private bool herdLoadedInCache = false;
        /// <summary>
        /// Compared for exact equality with the stillborn service's error text; a match triggers
        /// the one retry with the retag format.
        /// </summary>
        private const string APHIS_ERROR_BAD_DAM_NO = "Dam number entered is invalid";
        private const int MAX_APHIS_COUNT = 2000;
        private const int MAX_PROGENY_COUNT = 20;
        private const int MAX_MOVEMENT_COUNT = 5000;
        /// <summary>
        /// Age in months. convertMovements adds this to the date of birth and flags the row if the
        /// result is earlier than now.
        /// </summary>
        private const int WARN_AGE = 26;
        /// <summary>
        /// Prefix that convertMovements puts in front of purely numeric locations, for example
        /// "123" becomes "HerdNo: 123".
        /// </summary>
        private const string HERD_NO = "HerdNo: ";
        /// <summary>
        /// Limits GetCurrentStatus to one recursive retry with the converted tag.
        /// </summary>
        private int statusRetries = 0;
        /// <summary>
        /// Timeout in milliseconds (300000 ms is five minutes). It is applied to the herd list
        /// download and to movement notification, the two calls that can return large replies.
        /// </summary>
        private const int APHIS_REQUEST_TIMEOUT_LONG = 300000;
        /// <summary>
        /// Limits registerStillBorn to a single recursive retry when the dam number is rejected.
        /// </summary>
        private int retries = 0;
        /// <summary>
        /// These three facility names are sent as NotificationInput.facility; NotifyMovement picks
        /// one from the single-letter move types "A", "M" and "F".
        /// </summary>
        private const string WS_ABATTOIR_FACILITY = "Abattoir";
        private const string WS_MARKET_FACILITY = "Market";
        private const string WS_FARM_FACILITY = "Farm";
        
        // Login
        private const string GG_AGENT_ID = "YOUR_GATEWAY_ID";
        /// <summary>
        /// Used only by Authenticate, in the Gateway.Login call.
        /// </summary>
        private const string PASSWORD = "YOUR_PASSWORD";
        /// <summary>
        /// Passed as the first argument to the birth-info, herd-list, buyer-confirmation, death and
        /// birth registration calls.
        /// </summary>
        private const int AGENT_ID = 0;
        /// <summary>
        /// Placed in GenericInput.username for the write operations: confirmations, deaths,
        /// stillbirths and births.
        /// </summary>
        private const string USERNAME = "SERVICE_USER";
        private const string SPECIES_CODE = "BOV";
        /// <summary>
        /// Herd number that APHIS reports for a dead animal. CheckNumber maps it to status 2, and
        /// convertMovements leaves such locations unconverted.
        /// </summary>
        private const string DEAD_ANIMAL_TAG = "DEAD";
        /// <summary>
        /// Parsed with int.Parse before most service calls, so a non-numeric reference throws a
        /// FormatException at the first call.
        /// </summary>
        private string clientRefNo;
        private string customerID;
        private const string callingLocation = "";
        private const string channel = "";
        private const string environment = "";
        // Return values

        public string Confirmation;
        public string ErrorMessage;
        public string ErrorCode;
        public string AcceptanceCode;


        #endregion

        #region "Public Accessors"

        public string DebugString
		{
			get{return debugString;}
		}

        public string HerdNo
        {
            get { return herdNo; }
            set { herdNo = value; }
        }

        public bool IsAuthenticated
        {
            get { return this.isAuthenticated; }
        }

		public DataSet Ds
		{
			get{return aphisHerdDs;}
		}

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Only reads the local herd row and builds the empty cache table; no network call is made
        /// here. Authenticate and then LoadHerd must follow before the cache holds data.
        /// </summary>
        public APHIS_WS(long pInternalHerdID)
        {
            cookies = new CookieContainer();
  
            internalHerdID = pInternalHerdID;
            Herd h = new Herd(internalHerdID);
            DataRow dr = h.ViewHerd();
            clientRefNo = dr["ClientRefNo"].ToString().Trim();
            herdNo = dr["MinistryHerdNumber"].ToString().Trim();
            customerID = clientRefNo;

            aphisHerdDs = new DataSet();
            makeAphisTable();      
        }

        /// <summary>
        /// Looks the tag up in the cached herd list and downloads the whole herd on first use, when
        /// the cache is empty. pCorrectedNationalID returns the form of the tag that was last
        /// tried. If the first lookup fails, the recursive call sets it to the retag-format tag,
        /// because its own first statement copies its input to the out parameter.
        /// </summary>
        public void GetCurrentStatus(string pNationalID, string pHerdNo, out string pCorrectedNationalID, out string pFqas, out string pStatuses)
        {
            pCorrectedNationalID = pNationalID;
            pFqas = "";
            pStatuses = "";

            // Initial download into cache of the full herd
         
            if ((aphisHerdDs.Tables[0].Rows.Count == 0) && (!LoadHerd()))
                new ErrorLog(new Exception(), "Cant get herd " + ErrorMessage);
           
            // Filter herd for any match to display the FQA status and the full Aphis Movement Status
            DataView dv = new DataView(aphisHerdDs.Tables[0]);
            dv.RowFilter = string.Format("AnimalNumber = '{0}'", pNationalID);

            // Only a single exact match fills the outputs; zero or several matches leave them
            // empty unless the retry below finds one.
            if (dv.Count == 1)
            {
                pFqas = dv[0]["FQAS"].ToString().Trim();
                pStatuses = dv[0]["Status"].ToString().Trim();
            }
            // Repeat if not found with the corrected Aphis tag number, Note some Scottish animals work with one format of the other format
            else if (this.statusRetries == 0)
            {
                // The counter is raised before recursing so the inner call cannot retry again. It
                // is reset afterwards so the next lookup gets its own retry.
                this.statusRetries++;
                pCorrectedNationalID = AnimalManager.Animal.ConvertToAphisRetagFormat(pNationalID);
                GetCurrentStatus(pCorrectedNationalID, pHerdNo, out pCorrectedNationalID, out pFqas, out pStatuses);
                this.statusRetries = 0;
            }
        }

        #endregion

        #region "Private and Other Methods"

       

        /// <summary>
        /// Builds a local Herd from every row of the cached APHIS table. Breed and colour codes are
        /// mapped to local item IDs through ListManager, and sex is parsed by enum name. Each row
        /// becomes an Animal that is added to convertedHerd.
        /// </summary>
        private void convertToFwHerd(long pInternalHerdID, out Herd convertedHerd)
		{
			DataTable dt = this.aphisHerdDs.Tables["AphisImportTable"];
			ListManager lmBreeds = new ListManager("AnimalBreeds");
			ListManager lmColours = new ListManager("AnimalColours");
			int animalSex = 0;
			convertedHerd = new Herd(pInternalHerdID);

            // ErrorLog only records the problem; execution carries on and converts whatever the
            // cache holds.
            if (!this.IsAuthenticated || ! this.herdLoadedInCache)
                new ErrorLog(new Exception(), "Invalid attempt to convert herd");

			for( int t=0; t< dt.Rows.Count ; t++ )
			{
				int breedID = lmBreeds.GetItemIDFromAphis(dt.Rows[t]["Brd"].ToString().Trim());
				int colourID = lmColours.GetItemIDFromAphis(dt.Rows[t]["Col"].ToString().Trim());
				try
				{
					// animalSex is declared outside the loop. If parsing fails, the row keeps the
					// value from the previous row, or 0 for the first row.
					animalSex= (int)Enum.Parse(typeof(AnimalManager.eAphisAnimalSex),dt.Rows[t]["Sex"].ToString().Trim());
				}
				catch(Exception ex)
				{
					string exceptionString = string.Format("Error when converting APHIS sex {0} to enum  ",dt.Rows[t]["Sex"]);
					new ErrorLog(ex, exceptionString);
				}

                string damNo = dt.Rows[t]["DamNo"].ToString().Trim();
                string nationalID = dt.Rows[t]["AnimalNumber"].ToString().Trim();
                string fqas = dt.Rows[t]["FQAS"].ToString().Trim();
                DateTime dob;
                DateTime joinDate;

				// A DOB of "UNKNOWN" is replaced with 01/01/1960. CheckNumber treats that same
				// date as status 3.
				if(dt.Rows[t]["DOB"].ToString().Trim() == "UNKNOWN")
					dob = Conversion.StringToDate("01/01/1960");
				else
					dob = Conversion.StringToDate(dt.Rows[t]["DOB"].ToString().Trim());

				// An InDate of "11/11/1111" is also replaced with 01/01/1960 before conversion.
				if(dt.Rows[t]["InDate"].ToString().Trim() == "11/11/1111")
                    joinDate = Conversion.StringToDate("01/01/1960");
				else
					joinDate = Conversion.StringToDate(dt.Rows[t]["InDate"].ToString().Trim());

				Animal ani  = new Animal(damNo,
					nationalID,
					animalSex,
					colourID,
					breedID,
					pInternalHerdID,
					dob,
					joinDate,
					fqas);

				convertedHerd.AddToHerd(ani);
			}
		}

		/// <summary>
		/// Compares the herd as APHIS holds it with the local database herd and returns three
		/// display-ready DataSets: animals only on APHIS, animals only held locally, and paired
		/// mismatches. It returns false only when the APHIS herd list cannot be loaded, in which
		/// case ErrorMessage holds the reason.
		/// </summary>
		public bool CheckInconsistancies(long pInternalHerdID, string pMinistryHerdID, out DataSet aphisOnlySet, out DataSet fwOnlySet, out DataSet inconsistanciesSet)
		{
			inconsistanciesSet = new DataSet();
			aphisOnlySet = new DataSet();
			fwOnlySet = new DataSet();
			ArrayList aphisList;
			ArrayList herdList;
			ArrayList aphisInconsistancies;
			ArrayList herdInconsistancies;
			int t;

			DataTable aphisAni = new DataTable("AphisOnlyTable");
			
			aphisAni.Columns.Add("NationalID",typeof(string));
			aphisAni.Columns.Add("FreezeBrand",typeof(string));
			aphisAni.Columns.Add("Sex",typeof(int));
			aphisAni.Columns.Add("Breed",typeof(int));
			aphisAni.Columns.Add("DateOfBirth",typeof(DateTime));
			aphisAni.Columns.Add("JoinDate",typeof(DateTime));
			aphisAni.Columns.Add("Colour",typeof(int));
			aphisAni.Columns.Add("DamNationalID",typeof(string));

			DataTable fwAni = new DataTable("FwOnlyTable");
			
			fwAni.Columns.Add("NationalID",typeof(string));
			fwAni.Columns.Add("FreezeBrand",typeof(string));
			fwAni.Columns.Add("Sex",typeof(int));
			fwAni.Columns.Add("Breed",typeof(int));
			fwAni.Columns.Add("DateOfBirth",typeof(DateTime));
			fwAni.Columns.Add("JoinDate",typeof(DateTime));
			fwAni.Columns.Add("Colour",typeof(int));
			fwAni.Columns.Add("DamNationalID",typeof(string));

			DataTable incons = new DataTable("Inconsistancies");
			
			incons.Columns.Add("NationalID",typeof(string));
			incons.Columns.Add("FreezeBrand",typeof(string));
			incons.Columns.Add("Sex",typeof(int));
			incons.Columns.Add("Breed",typeof(int));
			incons.Columns.Add("DateOfBirth",typeof(DateTime));
			incons.Columns.Add("JoinDate",typeof(DateTime));
			incons.Columns.Add("Colour",typeof(int));
			incons.Columns.Add("DamNationalID",typeof(string));
			incons.Columns.Add("DataFrom",typeof(string));

			// Overwrites the instance's herd ID. Later calls such as buildMC2Pdf and
			// findFacilityAddress then use this herd, while clientRefNo and herdNo still come from
			// the constructor.
			this.internalHerdID = pInternalHerdID;
            // Reloads the cache on every comparison so the result reflects APHIS at this moment,
            // not an earlier download.
            if (!this.LoadHerd())
                return false;
			Herd aphisHerd;
            this.convertToFwHerd(internalHerdID, out aphisHerd);
			Herd fwHerd = new Herd(pInternalHerdID);
			fwHerd.LoadHerdAnimalsFromDatabase();
            long multiHerdProfileID = 0;
            // With the multi-herd profile plug-in, fwHerd is reloaded once for each other herd ID
            // in the same enterprise, skipping the herd passed in.
            if (UserPlugIn.CheckForPlugInFromHerdID(this.internalHerdID, UserManager.ePlugIns.MultiHerdProfile, out multiHerdProfileID))
            {
                DatabaseInteraction.DataAccess d = new DatabaseInteraction.DataAccess();
                d.LoadDatabaseTable("EnterpriseID", multiHerdProfileID, "Herd");
                for (int r = 0; r < d.ds.Tables[0].Rows.Count; r++)
                {
                    long herdID = (long)d.ds.Tables[0].Rows[r]["InternalHerdID"];
                    if (herdID != pInternalHerdID)
                    {
                        fwHerd.InternalHerdID = herdID;
                        fwHerd.LoadHerdAnimalsFromDatabase();
                    }
                }
            }
                 
			// QACompare fills four lists: APHIS-only animals, local-only animals, and the two
			// sides of each mismatch.
			fwHerd.QACompare(aphisHerd, out aphisList,out herdList, out aphisInconsistancies, out herdInconsistancies);

			for(t = 0; t < aphisList.Count; t++)
			{
				Animal a = (Animal)aphisList[t];
				DataRow aniRow = aphisAni.NewRow();
				aniRow["NationalID"]=a.NationalID;
				aniRow["FreezeBrand"]=a.FreezeBrand;
				aniRow["Sex"]=a.Sex;
				aniRow["Breed"]=a.Breed;   
				aniRow["DateOfBirth"]=a.DateOfBirth;
				aniRow["JoinDate"]=a.JoinDate;
				aniRow["Colour"]=a.Colour;
				aniRow["DamNationalID"]=a.DamNationalID;
				aphisAni.Rows.Add(aniRow);            
			}

			for(t = 0; t < herdList.Count; t++)
			{
				Animal a = (Animal)herdList[t];
				DataRow aniRow = fwAni.NewRow();
				aniRow["NationalID"]=a.NationalID;
				aniRow["FreezeBrand"]=a.FreezeBrand;
				aniRow["Sex"]=a.Sex;
				aniRow["Breed"]=a.Breed;   
				aniRow["DateOfBirth"]=a.DateOfBirth;
				aniRow["JoinDate"]=a.JoinDate;
				aniRow["Colour"]=a.Colour;
				aniRow["DamNationalID"]=a.DamNationalID;
				fwAni.Rows.Add(aniRow);            
			}


			// A count difference is only logged. The loop below still walks the APHIS list and
			// reads the local list at the same index.
			if(aphisInconsistancies.Count != herdInconsistancies.Count)
				new ErrorLog(new Exception(), "Not same Inconsistancy counts FW is " + herdInconsistancies.Count + 
					"APHIS is " + aphisInconsistancies.Count );

			// Each mismatch produces two consecutive rows: the APHIS version first, then the local
			// version, told apart by DataFrom.
			for( t = 0; t < aphisInconsistancies.Count; t++)
			{
				Animal a = (Animal)aphisInconsistancies[t];
				DataRow aniRow = incons.NewRow();
				aniRow["NationalID"]=a.NationalID;
				aniRow["FreezeBrand"]=a.FreezeBrand;
				aniRow["Sex"]=a.Sex;
				aniRow["Breed"]=a.Breed;   
				aniRow["DateOfBirth"]=a.DateOfBirth;
				aniRow["JoinDate"]=a.JoinDate;
				aniRow["Colour"]=a.Colour;
				aniRow["DamNationalID"]=a.DamNationalID;
				aniRow["DataFrom"]="APHIS";
				incons.Rows.Add(aniRow); 

			
				a = (Animal)herdInconsistancies[t];
				aniRow = incons.NewRow();
				aniRow["NationalID"]=a.NationalID;
				aniRow["FreezeBrand"]=a.FreezeBrand;
				aniRow["Sex"]=a.Sex;
				aniRow["Breed"]=a.Breed;   
				aniRow["DateOfBirth"]=a.DateOfBirth;
				aniRow["JoinDate"]=a.JoinDate;
				aniRow["Colour"]=a.Colour;
				aniRow["DamNationalID"]=a.DamNationalID;
				aniRow["DataFrom"]="FarmWizard";
				incons.Rows.Add(aniRow);
			}

			// FormatForDisplay takes each table by ref and reshapes it before it is placed in its
			// DataSet.
			Herd h = new Herd(internalHerdID);
			h.FormatForDisplay(ref aphisAni);
			h.FormatForDisplay(ref fwAni);
			h.FormatForDisplay(ref incons);

			inconsistanciesSet.Tables.Add(incons);
			fwOnlySet.Tables.Add(fwAni);
			aphisOnlySet.Tables.Add(aphisAni);

			return true;
		}

		/// <summary>
		/// Asks the birth-info service for the herd's unused ear tags and copies them into the
		/// list. It always returns true; any service exception passes to the caller.
		/// </summary>
		public bool GetFreeTags(out ArrayList pFreeEarTags)
		{
			pFreeEarTags = new ArrayList(); 
			AphisRegisterBirthInfoNS.AphisGetRegisterBirthInfo regbirthService = new AphisRegisterBirthInfoNS.AphisGetRegisterBirthInfo();
			regbirthService.CookieContainer = cookies;
			AphisRegisterBirthInfoNS.GetBirthRegInfoOutput outInfo;
            outInfo = regbirthService.GetRegisterBirthInfo(AGENT_ID, int.Parse(clientRefNo), herdNo);
			for( int t = 0; t < outInfo.unusedTags.Length; t++)
			{
				pFreeEarTags.Add(outInfo.unusedTags[t]);
			}
			return true;
		}
		
		/// <summary>
		/// Makes a live APHIS lookup for each call; nothing is cached here.
		/// </summary>
		public string GetDamID(string pNationalID)
		{
			AphisViewAnimalNS.ViewAnimalOutputExtended viewAniOut = getAnimalDetails(pNationalID);
            return viewAniOut.damNo;
		}

		public string GetHerdNo(string pNationalID)
		{
			AphisViewAnimalNS.ViewAnimalOutputExtended viewAniOut = getAnimalDetails(pNationalID);
            return viewAniOut.herdNo;
		}

		/// <summary>
		/// Counts movements between herds from a movement history sorted by MoveDate. The first
		/// move's destination is recorded and counted. Later moves count only when the destination
		/// is numeric or starts with "TP". A new destination is counted. A destination already seen
		/// is counted only when it differs from the last entry in the list. One is subtracted at
		/// the end. Example: moves to 123, 456, then back to 123 give counts 1, 2, 3, so 2 is
		/// returned. An empty history returns 99.
		/// </summary>
		public static int CountAnimalMoves(DataTable pMoveHistoryTable, out string pHtmlDebug)
		{
			int count = 0;
			pHtmlDebug = "";
			ArrayList moveCheckList = new ArrayList();
			DataView movesView = new DataView(pMoveHistoryTable);
			movesView.Sort = "MoveDate";
            
			if(movesView.Count == 0)
			{
				pHtmlDebug += "Error, no movement info, count will be set to 99";
				count = 100;
			}
			
			for(int t = 0; t < movesView.Count; t++)
			{
				string toHerd = movesView[t]["ToHerd"].ToString().Trim();
				string fromHerd = movesView[t]["FromHerd"].ToString().Trim();
				// The debug text is HTML, with one "from-to on date" entry per move, separated by
				// </br>. MoveDate must be a DateTime or the cast throws.
				pHtmlDebug += String.Format("{0}-{1} on {2}</br>",fromHerd, toHerd,((System.DateTime)movesView[t]["MoveDate"]).ToShortDateString());

				int tmp = 0;

				if(t == 0)
				{
					moveCheckList.Add(toHerd);
					count++;
				}
				else
				{
					// Destinations that are neither numeric nor prefixed "TP", such as the
					// dead-animal tag, add nothing to the count.
					if((int.TryParse(toHerd, out tmp)) || (toHerd.ToUpper().StartsWith("TP")))
					{
						if(!moveCheckList.Contains(toHerd))
						{
							moveCheckList.Add(toHerd);
							count++;
						}
						else
						{
							// A destination that has been seen before is not appended again, so
							// the last list entry stays the most recently added new herd.
							if(moveCheckList[moveCheckList.Count - 1].ToString().Trim() != toHerd)
								count++;
						}
					}
				}
			}

			return count - 1;
		}

		/// <summary>
		/// Turns one animal's APHIS movement history into a table whose column names match what
		/// CountAnimalMoves reads.
		/// </summary>
		public DataTable GetAnimalMoves(string pNationalID)
		{
            DataTable movesTable = new DataTable("MovementHistory");

            movesTable.Columns.Add("MoveDate", typeof(DateTime));
            movesTable.Columns.Add("FromHerd", typeof(string));
            movesTable.Columns.Add("ToHerd", typeof(string));

			AphisViewAnimalNS.ViewAnimalOutputExtended viewAniOut = getAnimalDetails(pNationalID);

            for (int t = 0; t < viewAniOut.movementDetails.movementHistory.Length; t++)
            {
                AphisViewAnimalNS.Movement m = viewAniOut.movementDetails.movementHistory[t];

                DataRow r = movesTable.NewRow();
                r["MoveDate"] = m.moveDate;
                r["FromHerd"] = m.fromHerd;
                r["ToHerd"] = m.toHerd;
                movesTable.Rows.Add(r);

            }

			return movesTable;
		}

		/// <summary>
		/// Lists the progeny APHIS holds for the given animal, with every value stored as text.
		/// </summary>
		public DataTable GetCalfList(string pNationalID, string pHerdNo)
		{
			DataTable calfTable = new DataTable("CalfTable");
			calfTable.Columns.Add("NationalID",typeof(string));
			calfTable.Columns.Add("Colour",typeof(string));
			calfTable.Columns.Add("Breed",typeof(string));
			calfTable.Columns.Add("Sex",typeof(string));
			calfTable.Columns.Add("DOB",typeof(string));

            AphisViewAnimalNS.ViewAnimalOutputExtended viewAniOut = getAnimalDetails(pNationalID);

            for (int t = 0; t < viewAniOut.progenyList.Length; t++)
            {
                AphisViewAnimalNS.Progeny p = viewAniOut.progenyList[t];

                DataRow r = calfTable.NewRow();
                r["NationalID"] = p.animalNo;
                r["Colour"] = p.colour;
                r["Breed"] = p.breed;
                r["DOB"] = p.DOB;
                r["Sex"] = p.sex;
                calfTable.Rows.Add(r);
            }
			return calfTable;
		}

		/// <summary>
		/// Classifies a tag from a live lookup. It returns 0 when there is no reply or no herd
		/// number, or when the returned animal number differs from the one asked for. It returns 2
		/// for a dead animal or a herd number starting "A0", 3 for a DOB of 01/01/1960, and 1 for
		/// an exact match. The checks run in that order, so a dead animal with that DOB still
		/// returns 2.
		/// </summary>
		public int CheckNumber(string pNationalID)
		{
			AphisViewAnimalNS.ViewAnimalOutputExtended viewAniOut = getAnimalDetails(pNationalID);
		
            if (viewAniOut == null || viewAniOut.herdNo == null || viewAniOut.herdNo == "")
            {
               return 0;
            }
			else if((viewAniOut.herdNo == DEAD_ANIMAL_TAG) || (viewAniOut.herdNo.IndexOf("A0") == 0))
				return 2;
			else if(viewAniOut.DOB == "01/01/1960")
				return 3;
			else if(viewAniOut.animalNo == pNationalID)
				return 1;
			else
				new ErrorLog(new Exception(), "Bad animal details for "  + pNationalID + " hrd " +  herdNo);

			return 0;
		}

        /// <summary>
        /// Creates a new view-animal proxy for each lookup, sharing the session cookies.
        /// </summary>
        private AphisViewAnimalNS.ViewAnimalOutputExtended getAnimalDetails(string pNationalID)
        {
            AphisViewAnimalNS.AphisViewAnimalAOL v1 = new AphisViewAnimalNS.AphisViewAnimalAOL();
            v1.CookieContainer = cookies;
            AphisViewAnimalNS.ViewAnimalOutputExtended viewAniOut = v1.ViewAnimalAOL(int.Parse(clientRefNo), herdNo, pNationalID);
            return viewAniOut;
        }


		/// <summary>
		/// Lists APHIS movements in or out of the herd between two dates as display rows. Dates are
		/// sent as short date strings in the current culture. For inbound moves, the herd cache is
		/// refreshed unless dams are ignored, and that cache then supplies FQAS and dam. Location
		/// codes are rewritten afterwards by convertMovements.
		/// </summary>
		public DataTable GetMovements(bool pIn, DateTime pFrom, DateTime pTo, bool pIgnoreDams)
		{
			DataView dv = new DataView();
			DataTable moveTable = new DataTable("MovementsTable");
			moveTable.Columns.Add("NationalID",typeof(string));
			moveTable.Columns.Add("Colour",typeof(string));
			moveTable.Columns.Add("Sex",typeof(string));
			moveTable.Columns.Add("Breed",typeof(string));
			moveTable.Columns.Add("DOB",typeof(string));
			moveTable.Columns.Add("MoveDate",typeof(string));
            moveTable.Columns.Add("MoveDocument", typeof(string));
			moveTable.Columns.Add("FromTo",typeof(string));
			moveTable.Columns.Add("HerdNo",typeof(string));
			moveTable.Columns.Add("DamNationalID",typeof(string));
			moveTable.Columns.Add("Fqas",typeof(string));
            moveTable.Columns.Add("Warning", typeof(string));
            moveTable.Columns.Add("FreezeBrand", typeof(string));
            moveTable.Columns.Add("ShortTag", typeof(int));
            moveTable.Columns.Add("Cost", typeof(double));

			string direction = "OUT";

			if(pIn)
			{
				if(!pIgnoreDams)
                    this.LoadHerd();
				direction = "IN";
			}

			AphisAnimalMovementInfoNS.AphisAnimalMovementInfo moveInfo = new AphisAnimalMovementInfoNS.AphisAnimalMovementInfo();
			moveInfo.CookieContainer = cookies;

			AphisAnimalMovementInfoNS.AnimalMovementInfoInput inInfo = new AphisAnimalMovementInfoNS.AnimalMovementInfoInput();
			AphisAnimalMovementInfoNS.GenericInput genInfo = new AphisAnimalMovementInfoNS.GenericInput();
			genInfo.clntRefNo_BusId = clientRefNo;
			genInfo.herdNo = herdNo;
			inInfo.genericInput = genInfo;
			inInfo.direction = direction;
			inInfo.endDate = pTo.ToShortDateString();
			inInfo.startDate =pFrom.ToShortDateString();

			AphisAnimalMovementInfoNS.AnimalMovementInfoOutput moveOut = moveInfo.GetAnimalMovementInfo(int.Parse(clientRefNo),herdNo,inInfo);
			// Any error value other than the empty string, null included, returns the empty table
			// with ErrorMessage set.
			if(moveOut.error != "")
			{
				this.ErrorMessage = moveOut.error;
				return moveTable;
			}


			for( int t = 0; t < moveOut.animalMovementInfo.Length; t++)
			{
				DataRow mr = moveTable.NewRow();
				mr["NationalID"] = moveOut.animalMovementInfo[t].animalNo;
				mr["Colour"] = moveOut.animalMovementInfo[t].colour;
				mr["Breed"] = moveOut.animalMovementInfo[t].breed;
				mr["Sex"] = moveOut.animalMovementInfo[t].sex;
				mr["MoveDate"] = moveOut.animalMovementInfo[t].moveDate;
                mr["MoveDocument"] = moveOut.animalMovementInfo[t].movementDocument;

				if(pIn)
					mr["FromTo"] = moveOut.animalMovementInfo[t].fromHerd;
				else
					mr["FromTo"] = moveOut.animalMovementInfo[t].toHerd;

				mr["DOB"] = moveOut.animalMovementInfo[t].DOB;
                mr["ShortTag"] = Animal.GetShortTag(mr["NationalID"].ToString());
				if(pIn)
				{
					// When pIgnoreDams is true the cache is not reloaded, so this lookup uses
					// whatever the cache already holds. An empty cache leaves Fqas and
					// DamNationalID blank.
					dv = new DataView(aphisHerdDs.Tables[0]);
					dv.RowFilter = string.Format("AnimalNumber = '{0}'",mr["NationalID"].ToString() );
					if(dv.Count == 1)
					{
						mr["Fqas"] = dv[0]["FQAS"];
						mr["DamNationalID"] = dv[0]["DamNo"];
					}
				}
				

				moveTable.Rows.Add(mr);
			}
			convertMovements(ref moveTable);
			return moveTable;
		}

		/// <summary>
		/// Rewrites each row's FromTo into readable text and keeps the raw code in HerdNo. A move
		/// whose DOB text equals its MoveDate text becomes "BIRTH". Other codes, apart from DEAD,
		/// LPTRANSIT and SUSPENSE, are looked up as an abattoir first and then as a market, giving
		/// "code, name". Failing that, a numeric code becomes "HerdNo: code", and anything else is
		/// left unchanged.
		/// </summary>
		private void convertMovements(ref DataTable dt)
		{
			ListManager abattoirManager = new ListManager("NIAbattoirs");
			ListManager marketManager = new ListManager("NIMarkets");
			for(int t = 0; t < dt.Rows.Count; t++ )
			{
				int itemID = 0;
                // The raw location is copied before FromTo is overwritten, so the original code
                // survives in HerdNo.
                dt.Rows[t]["HerdNo"] = dt.Rows[t]["FromTo"];
				string location = dt.Rows[t]["FromTo"].ToString().Trim();
				string modFrom = "";

				if(dt.Rows[t]["DOB"].ToString().Trim() == dt.Rows[t]["MoveDate"].ToString().Trim())
					dt.Rows[t]["FromTo"] = "BIRTH";
				else if((location != DEAD_ANIMAL_TAG) && (location != "LPTRANSIT") && (location != "SUSPENSE"))
				{
					itemID = abattoirManager.TryItemIDFromAphis(location);
					if( itemID != 0)
						modFrom = location + ", " +  abattoirManager.GetName(itemID.ToString());
					else
					{
						itemID = marketManager.TryItemIDFromAphis(location);
						if(itemID != 0)
							modFrom = location + ", " +  marketManager.GetName(itemID.ToString());
					}

					if(modFrom != "")
						dt.Rows[t]["FromTo"] = modFrom;
					else
					{
						try
						{
							// is numeric
							int test = int.Parse(location);
							// int.Parse throws for a non-numeric location. The empty catch then
							// leaves FromTo as it was.
							dt.Rows[t]["FromTo"] = HERD_NO + location;
						}
						catch{}
					}

                    try
                    {
                        // Example: a DOB of 01/01/2020 plus 26 months is 01/03/2022, so the row is
                        // flagged "> 26" after that date. An unparseable DOB is skipped silently.
                        // Birth rows and the three skipped codes never get a warning.
                        if (DateTime.Parse(dt.Rows[t]["DOB"].ToString().Trim()).AddMonths(WARN_AGE) < System.DateTime.Now)
                            dt.Rows[t]["Warning"] = "> " + WARN_AGE;
                    }
                    catch
                    { }
				}
			}
		}

        /// <summary>
        /// Downloads the full APHIS herd list into the cache, using the long timeout, and marks the
        /// cache as loaded. It returns false with ErrorMessage set when APHIS reports an error.
        /// </summary>
        public bool LoadHerd()
        {
            if (!this.isAuthenticated)
                new ErrorLog(new Exception(), "Not authenticated");

            this.ErrorCode = "";
            this.Confirmation = "";
            this.ErrorMessage = "";

            AphisGetListOfAnimalsNS.AphisGetListOfAnimals aniListServ = new AphisGetListOfAnimalsNS.AphisGetListOfAnimals();
            aniListServ.CookieContainer = this.cookies;
            aniListServ.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            
            AphisGetListOfAnimalsNS.HerdListOutput ha = aniListServ.GetListOfAnimals(AGENT_ID, int.Parse(clientRefNo), this.herdNo, "SortKey");

            if (ha.error != null && ha.error != "")
            {
                this.ErrorMessage = ha.error;
                return false;
            }
            // The table is cleared only after a reply without error, so a failed load keeps the
            // previous rows.
            this.aphisHerdDs.Tables["AphisImportTable"].Rows.Clear();
            for (int t = 0; t < ha.animals.Length; t++)
            {
                DataRow nr = this.aphisHerdDs.Tables["AphisImportTable"].NewRow();
                nr["AnimalNumber"] = ha.animals[t].animalNo;
                nr["Col"] = ha.animals[t].colour;
                nr["Brd"] = ha.animals[t].breed;
                nr["Sex"] = ha.animals[t].sex;
                nr["DOB"] = ha.animals[t].DOB;
                nr["InDate"] = ha.animals[t].inDate;


                // Optional fields that APHIS returns as null are skipped and stay DBNull in the
                // row.
                if (ha.animals[t].DAMNo != null)
                    nr["DamNo"] = ha.animals[t].DAMNo;
                if (ha.animals[t].sireNo != null)
                    nr["SireNo"] = ha.animals[t].sireNo;
                if (ha.animals[t].FQASCode != null)
                    nr["FQAS"] = ha.animals[t].FQASCode;
                // The TRStatus value is stored under the column named "1760".
                if (ha.animals[t].TRStatus != null)
                    nr["1760"] = ha.animals[t].TRStatus;

                if (ha.animals[t].statusCode != null)
                    nr["Status"] = ha.animals[t].statusCode;

                this.aphisHerdDs.Tables["AphisImportTable"].Rows.Add(nr);
            }

            this.herdLoadedInCache = true;
            return true;
        }

		/// <summary>
		/// Confirms, as the buyer, receipt of the listed animals on a movement document, using mode
		/// "Update". buyersDIN is filled with today's date as a short date string. ErrorMessage
		/// collects every message list in the reply, separated by spaces. The result is false only
		/// when success is 0.
		/// </summary>
		public bool BuyerConfirmation(ArrayList pAnimalList, string pMoveDocument, string pConfirmationNo, string pSellersHerdNo, string pMoveDate)
		{
            if (!this.isAuthenticated)
                new ErrorLog(new Exception(), "Not authenticated");

			this.ErrorCode="";
			this.Confirmation ="";
			this.ErrorMessage = "";

            AphisBuyerConfirmationNS.MovementConfirmationInput ci = new AphisBuyerConfirmationNS.MovementConfirmationInput();

            AphisBuyerConfirmationNS.GenericInput gi = new AphisBuyerConfirmationNS.GenericInput();
			gi.clntRefNo_BusId = this.clientRefNo;
			gi.herdNo = this.herdNo;
			gi.username = USERNAME;
			ci.genericInput = gi;	
			ci.buyersHerdNo = herdNo;
			ci.sellersHerdNo = pSellersHerdNo;
			ci.email = "info@herd-records.example";
			ci.buyersDIN = System.DateTime.Now.ToShortDateString();
			ci.movementDocument= pMoveDocument;
			ci.confirmationNo = pConfirmationNo;
			ci.mode = "Update";
			ci.moveDate = pMoveDate;
			ci.animalsOnMovementModified = "0";
			// Each list entry is converted with ToString, so the list may hold any objects whose
			// text is the animal number.
			ci.animalsOnMovement = new string[pAnimalList.Count];
			for(int t = 0; t < pAnimalList.Count; t++)
			{
				ci.animalsOnMovement[t] = pAnimalList[t].ToString();
			}
            AphisBuyerConfirmationNS.AphisBuyerConfirmation aniMoveService = new AphisBuyerConfirmationNS.AphisBuyerConfirmation();
            aniMoveService.CookieContainer = cookies;
            AphisBuyerConfirmationNS.MovementConfirmationOutput confOut = aniMoveService.BuyerConfirmation(AGENT_ID, ci);

			if(confOut.completionMessages != null)
			{
				for (int t = 0; t < confOut.completionMessages.Length; t++)
				{
					ErrorMessage += confOut.completionMessages[t] + " ";
				}
			}

			if(confOut.confirmationStickers != null)
			{
				for (int t = 0; t < confOut.confirmationStickers.Length; t++)
				{
					ErrorMessage += confOut.confirmationStickers[t] + " ";
				}
			}


			if(confOut.outstandingNotifications != null)
			{
				for (int t = 0; t < confOut.outstandingNotifications.Length; t++)
				{
					ErrorMessage += confOut.outstandingNotifications[t] + " ";
				}
			}

			if(confOut.unconfirmedMovementDocuments != null)
			{
				for (int t = 0; t < confOut.unconfirmedMovementDocuments.Length; t++)
				{
					ErrorMessage += confOut.unconfirmedMovementDocuments[t] + " ";
				}
			}
			if(confOut.animalsOnMovement != null)
			{
				for (int t = 0; t < confOut.animalsOnMovement.Length; t++)
				{
					ErrorMessage += confOut.animalsOnMovement[t].animalNo + " ";
				}
			}

			if(confOut.messageToConfirm != null)
			{
				ErrorMessage += confOut.messageToConfirm.message;
				ErrorMessage += confOut.messageToConfirm.confirmationType;
				ErrorMessage += confOut.messageToConfirm.notification;
				if(confOut.messageToConfirm.confirmationIdSpecified)
					ErrorMessage += confOut.messageToConfirm.confirmationId;
			}

			if(confOut.criticalAlerts != "")
				ErrorMessage += confOut.criticalAlerts + "</br>";
			if(confOut.comments != "")
				ErrorMessage += confOut.comments + "</br>";
			if(confOut.error != "")
				ErrorMessage += confOut.error + "</br>";

			if(confOut.success == 0)
				return false;
			
			return true;
		}

		/// <summary>
		/// Registers each row in the view as a stillbirth. The row's tag is converted to the new
		/// format for its own herd, checked online, and switched to the retag format if APHIS does
		/// not recognise it. The outcome goes back into AphisWritten, AphisWarning and AphisReply.
		/// ErrorMessage ends up as the last row's error, or "Success".
		/// </summary>
		public void RegisterStillBorns(DataView pHerdDv)
		{
			for(int t = 0; t < pHerdDv.Count;t++)
			{
				string corrected = AnimalManager.Animal.ConvertToNewAphisTagFormat(pHerdDv[t]["NationalID"].ToString().Trim(), (long)pHerdDv[t]["InternalHerdID"]);
                // CheckNumber makes one live lookup per row before registration.
                if (CheckNumber(corrected) == 0)
                    corrected = AnimalManager.Animal.ConvertToAphisRetagFormat(corrected);

                // The row's own tag is sent as the dam number, and DoneDate as the date of birth.
                AphisStillBornRegisterNS.RegisterStillbornOutput regOut = this.registerStillBorn(corrected, 
					(DateTime)pHerdDv[t]["DoneDate"],
					pHerdDv[t]["MinistryHerdNumber"].ToString().Trim(),
					pHerdDv[t]["Notes"].ToString().Trim());
				if(regOut.error == "")
				{
					// success
					pHerdDv[t]["AphisWritten"] = 1;
					pHerdDv[t]["AphisWarning"] = "";
					pHerdDv[t]["AphisReply"] = regOut.confirmationId;
				}
				else
				{
					pHerdDv[t]["AphisWritten"] = 0;
                    pHerdDv[t]["AphisWarning"] = "";
					pHerdDv[t]["AphisReply"] = regOut.error;
					ErrorMessage = regOut.error;
				}
			}
		}

		/// <summary>
		/// Registers each row's death with APHIS and writes the result back into the row. The tag
		/// is normalised the same way as for stillbirths. A rejected tag gets a second, minimal
		/// request. A reply saying there is no unconfirmed death registration counts as already
		/// recorded.
		/// </summary>
		public void RegisterDeaths(DataView pHerdDv)
		{
            if (!this.isAuthenticated)
                new ErrorLog(new Exception(), "Not authenticated");

            this.ErrorCode = "";
            this.Confirmation = "";
            // ErrorMessage starts as "Success" and is replaced by each failing row's error, so the
            // last failure wins.
            ErrorMessage = "Success";
			ListManager disposalManager = new ListManager("NIDisposalMethods");
			char[] delimiters = ",".ToCharArray();	

            for (int t = 0; t < pHerdDv.Count; t++)
            {


                string corrected = AnimalManager.Animal.ConvertToNewAphisTagFormat(pHerdDv[t]["NationalID"].ToString().Trim(), (long)pHerdDv[t]["InternalHerdID"]);
                int temp = 0;
                if (CheckNumber(corrected) == 0)
                {
                    corrected = AnimalManager.Animal.ConvertToAphisRetagFormat(corrected);
                    CheckNumber(corrected);
                }

                AphisRegisterDeathNS.RegisterDeathInput regInfo = new AphisRegisterDeathNS.RegisterDeathInput();
                AphisRegisterDeathNS.AphisRegisterDeath regService = new AphisRegisterDeathNS.AphisRegisterDeath();
                regService.CookieContainer = cookies;
                AphisRegisterDeathNS.GenericInput genInfo = new AphisRegisterDeathNS.GenericInput();
                genInfo.clntRefNo_BusId = this.clientRefNo;
                genInfo.herdNo = this.herdNo;
                genInfo.username = USERNAME;
                regInfo.genericInput = genInfo;
                // RequestedDate becomes the date in office and DateOfMovement becomes the death
                // date. Both must be DateTime values, or the cast throws.
                regInfo.dateInOffice = ((DateTime)pHerdDv[t]["RequestedDate"]).ToShortDateString();
                regInfo.animalNo = corrected;
                regInfo.deathDate = ((DateTime)pHerdDv[t]["DateOfMovement"]).ToShortDateString();
                AphisRegisterDeathNS.RegisterDeathOutput    regOut;

                if (temp == 0)
                {
                    // The disposal list name must split on a comma into exactly two parts, manner
                    // then place. For example, "Slaughtered,Knacker yard" gives two parts, while a
                    // name without a comma skips the row with AphisWritten set to 0.
                    string[] disposalDetails = disposalManager.GetName(pHerdDv[t]["DestructionDetails"].ToString().Trim()).Split(delimiters);
                    if (disposalDetails.Length != 2)
                    {
                        pHerdDv[t]["AphisWritten"] = 0;
                        pHerdDv[t]["AphisReply"] = "Destruction Details not set";
                        continue;
                    }
                    regInfo.disposalManner = disposalDetails[0]; // slaughtered
                    regInfo.disposalPlace = disposalDetails[1]; // Knacker yard
                }
                regOut = regService.RegisterDeath(AGENT_ID, regInfo);
                if (regOut.error == "")
                {
                    // success
                    pHerdDv[t]["AphisWritten"] = 1;
                    pHerdDv[t]["AphisReply"] = regOut.confirmationId;
                    pHerdDv[t]["AphisWarning"] = regOut.warning;
                }
                else if (regOut.error.IndexOf("ANIMAL TAG INVALID") >= 0)
                {
                    AphisRegisterDeathNS.RegisterDeathInput regInfo2 = new AphisRegisterDeathNS.RegisterDeathInput();
                    regInfo2.genericInput = genInfo;
                    regInfo2.animalNo = corrected;
                    AphisRegisterDeathNS.RegisterDeathOutput regOut2 = regService.RegisterDeath(AGENT_ID, regInfo2);
                    if (regOut2.error == "")
                    {
                        // success
                        pHerdDv[t]["AphisWritten"] = 1;
                        pHerdDv[t]["AphisReply"] = regOut2.confirmationId;
                        pHerdDv[t]["AphisWarning"] = regOut2.warning;
                    }
                    else if (regOut2.error.IndexOf("with unconfirmed death registration was not found") >= 0)
                    {
                        pHerdDv[t]["AphisWritten"] = 1;
                        pHerdDv[t]["AphisReply"] = "Animal already recorded dead on APHIS";
                    }
                    else
                    {
                        pHerdDv[t]["AphisWritten"] = 0;
                        pHerdDv[t]["AphisReply"] = regOut2.error;
                        ErrorMessage = regOut2.error;
                    }
                }
                else
                {
                    pHerdDv[t]["AphisWritten"] = 0;
                    pHerdDv[t]["AphisReply"] = regOut.error;
                    ErrorMessage = regOut.error;
                }

            }
		}
		/// <summary>
		/// Sends one stillbirth registration and passes the tag as damNo. If the reply is exactly
		/// the bad-dam error, it recurses once with the retag format. An exception from that retry
		/// is swallowed, and the first reply is returned.
		/// </summary>
		private AphisStillBornRegisterNS.RegisterStillbornOutput registerStillBorn(string pNationalID,DateTime pDateOfBirth,string pHerdNo, string pComment)
		{
			ErrorMessage = "Success";
			AphisStillBornRegisterNS.RegisterStillbornInfoInput regInfo = new AphisStillBornRegisterNS.RegisterStillbornInfoInput();
			AphisStillBornRegisterNS.AphisStillBornRegister regService = new AphisStillBornRegisterNS.AphisStillBornRegister();
			regService.CookieContainer = cookies;
			AphisStillBornRegisterNS.GenericInput genInfo = new AphisStillBornRegisterNS.GenericInput();
			genInfo.clntRefNo_BusId = this.clientRefNo;
			genInfo.herdNo = this.herdNo;
			genInfo.username = USERNAME;
			regInfo.genericInput = genInfo;
			regInfo.DOB = pDateOfBirth.ToShortDateString();
			regInfo.comment = pComment;
			regInfo.damNo = pNationalID;
			AphisStillBornRegisterNS.RegisterStillbornOutput regOut = regService.RegisterStillborn(regInfo);
			if(regOut.error == APHIS_ERROR_BAD_DAM_NO)
			{
				// The retry counter is raised before recursing. The inner call resets it when it
				// hits the same error, so the next registration can retry again.
				if(retries == 0)
				{
					retries++;
					try
					{
						regOut = registerStillBorn(Animal.ConvertToAphisRetagFormat(pNationalID),pDateOfBirth,pHerdNo, pComment);
					}
					catch
					{}
                }
                else
                    retries = 0; 
			}
            
			return regOut;
		}

		/// <summary>
		/// Registers all rows as births in one batch request, then matches the reply back to rows
		/// by NationalID. Sex is sent as the enum name of the stored integer, and breed and colour
		/// are mapped to APHIS names. The dam tag is checked online and switched to the retag
		/// format when not found. An exception anywhere in the call or in processing the results
		/// marks every row unwritten.
		/// </summary>
		public void RegisterCalves(DataView pHerdDv)
		{
            if (!this.isAuthenticated)
                new ErrorLog(new Exception(), "Not authenticated");

			ListManager breeds = new ListManager("AnimalBreeds");
			ListManager colours = new ListManager("AnimalColours");
            this.ErrorCode = "";
            this.Confirmation = "";
            ErrorMessage = "Success";
            AphisRegisterBirthNS.RegisterBirthInput calfInfo = new AphisRegisterBirthNS.RegisterBirthInput();
            calfInfo.speciesCode = SPECIES_CODE;
            AphisRegisterBirthNS.GenericInput genInfo = new AphisRegisterBirthNS.GenericInput();
            genInfo.clntRefNo_BusId = this.clientRefNo;
            genInfo.herdNo = this.herdNo;
            genInfo.username = USERNAME;
            calfInfo.genericInput = genInfo;
            AphisRegisterBirthNS.AnimalInput[] aniInfo = new AphisRegisterBirthNS.AnimalInput[pHerdDv.Count];

            for (int t = 0; t < pHerdDv.Count; t++)
            {
                AphisRegisterBirthNS.AnimalInput anInfo = new AphisRegisterBirthNS.AnimalInput();
                string sex = ((AnimalManager.eAphisAnimalSex)int.Parse(pHerdDv[t]["Sex"].ToString().Trim())).ToString();
                string breed = breeds.GetAphisName(pHerdDv[t]["Breed"].ToString().Trim());
                string colour = colours.GetAphisName(pHerdDv[t]["Colour"].ToString().Trim());
                string damNo = pHerdDv[t]["DamNationalID"].ToString().Trim();
                // Inserts a space after "UK" before the 9, for example "UK912345" becomes "UK
                // 912345", before the dam is looked up.
                damNo = damNo.Replace("UK9", "UK 9");
                if (CheckNumber(damNo) == 0)
                    damNo = AnimalManager.Animal.ConvertToAphisRetagFormat(damNo);

                string sireStockID = pHerdDv[t]["SireStockID"].ToString().Trim();
                // A linked sire stock record supplies the sire name. Otherwise the typed SireName
                // is used, unless it is the menu prompt text.
                if (sireStockID != "" && sireStockID != "0")
                {
                    SireStock s = new SireStock();
                    DataRow dr = s.View(long.Parse(sireStockID));
                    anInfo.sireName = dr["Name"].ToString().Trim();
                }
                else if (pHerdDv[t]["SireName"].ToString().Trim() != "Other, enter value >")
                    anInfo.sireName = pHerdDv[t]["SireName"].ToString().Trim();


                // A sire tag, when present, is sent with option "TAG" in sireMenu.
                if (pHerdDv[t]["SireNationalID"].ToString().Trim() != "")
                {
                    anInfo.sireInfoOption = "TAG";
                    anInfo.sireMenu = pHerdDv[t]["SireNationalID"].ToString().Trim();
                }


                anInfo.DOB = ((DateTime)pHerdDv[t]["DateOfBirth"]).ToShortDateString();
                anInfo.dateInOffice = ((DateTime)pHerdDv[t]["RequestedDate"]).ToShortDateString();
                anInfo.animalNo = pHerdDv[t]["NationalID"].ToString().Trim();

                anInfo.breed = breed;
                anInfo.sex = sex;
                anInfo.colour = colour;
                anInfo.damNo = damNo;
                aniInfo[t] = anInfo;
            }
            calfInfo.animalInfoList = aniInfo;
            AphisRegisterBirthNS.AphisRegisterBirth calfService = new AphisRegisterBirthNS.AphisRegisterBirth();
            calfService.CookieContainer = cookies;
            AphisRegisterBirthNS.RegisterBirthOutput calfOut;
            try
            {
                calfOut = calfService.RegisterBirth(AGENT_ID, calfInfo);
                // The service's error text replaces the initial "Success".
                ErrorMessage = calfOut.error;
                if (calfOut.animalsUnSuccessful != null)
                {
                    for (int t = 0; t < calfOut.animalsUnSuccessful.Length; t++)
                    {
                        for (int r = 0; r < pHerdDv.Count; r++)
                        {
                            if (pHerdDv[r]["NationalID"].ToString().Trim() == calfOut.animalsUnSuccessful[t].animalNo)
                            {
                                // Failed calves are checked online again. The TP_Number status
                                // stays unwritten with the paper-form notice. Any other positive
                                // status counts as already registered and is marked written.
                                // Status 0 keeps the service's own error message.
                                int error = CheckNumber(pHerdDv[r]["NationalID"].ToString().Trim());
                                if (error == (int)AnimalManager.eAphisTagStatus.TP_Number)
                                {
                                    pHerdDv[r]["AphisWritten"] = 0;
                                    pHerdDv[r]["AphisReply"] = "Calf registered on APHIS but cannot be sold, you must send in a paper MC1 within 27 days of birth";
                                }
                                else if (error > 0)
                                {
                                    pHerdDv[r]["AphisReply"] = "Calf already registered on APHIS";
                                    pHerdDv[r]["AphisWritten"] = 1;
                                }
                                else
                                {
                                    pHerdDv[r]["AphisWritten"] = 0;
                                    pHerdDv[r]["AphisReply"] = calfOut.animalsUnSuccessful[t].errorMessage;
                                }
                            }
                        }
                    }
                }
                if (calfOut.animalsSuccessful != null)
                {
                    for (int t = 0; t < calfOut.animalsSuccessful.Length; t++)
                    {
                        for (int r = 0; r < pHerdDv.Count; r++)
                        {
                            if (pHerdDv[r]["NationalID"].ToString().Trim() == calfOut.animalsSuccessful[t].animalNo)
                            {
                                // Success
                                pHerdDv[r]["AphisWritten"] = 1;
                                pHerdDv[r]["AphisReply"] = calfOut.animalsSuccessful[t].confirmationId;
                                pHerdDv[r]["AphisWarning"] = calfOut.animalsSuccessful[t].warningMessage;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rows already marked written inside the try are set back to 0 here as well.
                for (int t = 0; t < pHerdDv.Count; t++)
                {
                    pHerdDv[t]["AphisWritten"] = 0;
                    ErrorMessage = "APHIS Link up problem";
                }
            }
		}

        /// <summary>
        /// Renders the MC2 movement form to C:\pdf\&lt;enterprise ID&gt;\MC2.pdf, creating the
        /// folder and overwriting any earlier file. It needs a logo at C:\pdf\pdfLogo.jpg. Each
        /// group of up to eight animals produces two pages, MC2B and then MC2C, that share the same
        /// tables. The header barcode encodes the notification string from the reply.
        /// </summary>
        private string buildMC2Pdf(AphisAnimalMovementNS.NotificationOutput pAniMoveResponse, string[] pAnimals, string pMoveDate, string pMoveTo, string pMoveToAddress)
		{

			int fontSize = 10;
			ListManager breeds = new ListManager("AnimalBreeds");
			ListManager colours = new ListManager("AnimalColours");
			Herd h = new Herd(internalHerdID);
			h.LoadFromDatabase();
			long entrID = h.EnterpriseID;
			string barCodeData = pAniMoveResponse.notification;
			
			Phrase string1 = new Phrase("Electronic Notification of Cattle Movement", FontFactory.GetFont( "Helvetica",10,Font.BOLD));
			Phrase string2 = new Phrase("Cattle Identification (Notification of Births,Deaths and Movements) Regulations (NI) 1999", FontFactory.GetFont( "Helvetica",fontSize-1,Font.BOLD));
			Phrase string3 = new Phrase("For each animal,if all the details match, you, the buyer should place a tick in the receipt confirmation box. Place an 'X' beside any animal that does not match its description. Delete any that you did not receive.\n ", FontFactory.GetFont( "Helvetica",fontSize-1)); 
			Phrase string4 = new Phrase("The information in this document or any related inspection report may be used in support of any function of the Department of Agriculture and Rural Development and may be made available to other Departments/Agencies for the purposes of preventing or detecting crime", FontFactory.GetFont( "Helvetica",fontSize-4));

			DirectoryInfo di = new DirectoryInfo("C:\\pdf");
			di.CreateSubdirectory(entrID.ToString());

			string filename = "C:\\pdf/" + entrID + "/MC2.pdf";
			Document document = new Document(PageSize.A4, 5, 5, 50, 5);//left, right, top, bottom			
            PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(filename, FileMode.Create));
			document.Open();
			// Groups are Length/8 plus one. Example: 7 entries give one group, while 8 entries
			// give two, and the second group has no animal rows.
			int count = pAnimals.Length/8;
			count++;
			for (int i = 0; i < count; i++ ) //use here to iterate pages
			{
            //this header table is on all forms
				Table datatable = new Table(3);
				datatable.Border = 0;
				datatable.Padding = 2;
				datatable.Spacing = 1;
				int[] headerwidths = {1, 2, 1};// percentages
				datatable.SetWidths(headerwidths);
          
				Cell headerCell = new Cell(Image.GetInstance("C:\\pdf\\pdfLogo.jpg"));
				headerCell.Border = 0; 
				datatable.AddCell(headerCell);
          
				headerCell = new Cell(string1 );
				headerCell.Border = 0; 
				datatable.AddCell(headerCell);

				PdfContentByte canvas = writer.DirectContent;
				Barcode128 barcode = new Barcode128();
				barcode.Code = barCodeData ; 
            
				Image img = barcode.CreateImageWithBarcode(canvas,null,null); 
				// The Code 128 image is scaled to 600 percent for the header cell.
				img.ScalePercent(600);
				headerCell = new Cell(img);
				headerCell.Border = 0; 
				datatable.AddCell(headerCell);
				document.Add( datatable );
          
				//Create the table for part 1
          
				Table headerLeft = new Table(1);
				datatable.Padding = 2;
				datatable.Spacing = 1;
          
				headerCell = new Cell(new Phrase("MC2B - CONSIGNEE'S (BUYER'S) FORM\n",FontFactory.GetFont( "Helvetica",16,Font.BOLD)));
				headerCell.Border = 0; 
				headerLeft.AddCell(headerCell);
            
				headerCell = new Cell(new Phrase("This copy is to be confirmed Online or sent to the Department by the buyer on the day the animal(s) arrives in the herd.",FontFactory.GetFont( "Helvetica",fontSize)));
				headerCell.Border = 0; 
				headerLeft.AddCell(headerCell);
          
				headerCell = new Cell(string2 );
				headerCell.Border = 0; 
				headerLeft.AddCell(headerCell);
            
				headerCell = new Cell(string3 );
				headerCell.Border = 0; 
				headerLeft.AddCell(headerCell);

				document.Add( headerLeft );
          
                
				Table animalInfo = new Table(7);
				animalInfo.Padding = 1;
				animalInfo.Spacing = 1;
				int[] tableWidths = {1, 2, 1,1,1,1,1};// percentages
				animalInfo.SetWidths(tableWidths);

				Cell tableHead = new Cell(new Phrase("Part 1 - Details of Cattle",FontFactory.GetFont( "Helvetica",fontSize +2,Font.BOLD,BaseColor.White)));
				tableHead.Colspan = 7;
				tableHead.BackgroundColor = BaseColor.Black;
				animalInfo.AddCell(tableHead);

				tableHead = new Cell(new Phrase("Lot/Kill No",FontFactory.GetFont( "Helvetica",fontSize,Font.BOLD)));
				animalInfo.AddCell(tableHead);
				tableHead = new Cell(new Phrase("Animal No",FontFactory.GetFont( "Helvetica",fontSize,Font.BOLD)));
				animalInfo.AddCell(tableHead);
				tableHead = new Cell(new Phrase("Colour",FontFactory.GetFont( "Helvetica",fontSize,Font.BOLD)));
				animalInfo.AddCell(tableHead);
				tableHead = new Cell(new Phrase("Sex",FontFactory.GetFont( "Helvetica",fontSize,Font.BOLD)));
				animalInfo.AddCell(tableHead);
				tableHead = new Cell(new Phrase("Breed",FontFactory.GetFont( "Helvetica",fontSize,Font.BOLD)));
				animalInfo.AddCell(tableHead);
				tableHead = new Cell(new Phrase("DOB",FontFactory.GetFont( "Helvetica",fontSize,Font.BOLD)));
				animalInfo.AddCell(tableHead);
				tableHead = new Cell(new Phrase("Receipt Confirmed (tick/X)",FontFactory.GetFont( "Helvetica",fontSize,Font.BOLD)));
				animalInfo.AddCell(tableHead);

				int start = i * 8;
				int finish = start + 8; 
				if(finish > pAnimals.Length)
					finish = pAnimals.Length;
	                        
				for(int t = start; t < finish; t++)        
				{
					// Empty entries are skipped, such as element 0 of the pipe-split list
					// NotifyMovement passes in.
					if(pAnimals[t] != "")
					{
						// Each animal's details are read from the local database by tag within
						// this herd, not from the APHIS reply.
						Animal a = new Animal(Animal.GetInternalID(pAnimals[t], internalHerdID));

						tableHead = new Cell(new Phrase("",FontFactory.GetFont( "Helvetica",fontSize)));
						animalInfo.AddCell(tableHead);
						
						tableHead = new Cell(new Phrase(a.NationalID,FontFactory.GetFont( "Helvetica",fontSize)));
						animalInfo.AddCell(tableHead);

						tableHead = new Cell(new Phrase(colours.GetAphisName(a.Colour.ToString()),FontFactory.GetFont( "Helvetica",fontSize)));
						animalInfo.AddCell(tableHead);

						tableHead = new Cell(new Phrase(((AnimalManager.eAphisAnimalSex)a.Sex).ToString().Trim(),FontFactory.GetFont( "Helvetica",fontSize)));
						animalInfo.AddCell(tableHead);
						
						tableHead = new Cell(new Phrase(breeds.GetAphisName(a.Breed.ToString()),FontFactory.GetFont( "Helvetica",fontSize)));
						animalInfo.AddCell(tableHead);
						
						tableHead = new Cell(new Phrase(a.DateOfBirth.ToShortDateString(),FontFactory.GetFont("Helvetica",fontSize)));
						animalInfo.AddCell(tableHead);

						tableHead = new Cell(new Phrase("",FontFactory.GetFont( "Helvetica",fontSize)));
						animalInfo.AddCell(tableHead);

					}
				}

				document.Add( animalInfo );

				//table 2 - movement info
				Table moveInfo = new Table(2);
				moveInfo.Padding = 2;
				moveInfo.Spacing = 1;
				tableHead = new Cell(new Phrase("Part 2 - Movement Details",FontFactory.GetFont( "Helvetica",fontSize +2,Font.BOLD,BaseColor.White)));
				tableHead.Colspan = 2;
				tableHead.BackgroundColor = BaseColor.Black;
				moveInfo.AddCell(tableHead);
				//left header
				tableHead = new Cell(new Phrase("From Premises of:" + herdNo,FontFactory.GetFont( "Helvetica",fontSize)));
				moveInfo.AddCell(tableHead);
				string completionMessage = "";
				for(int t = 0; t < pAniMoveResponse.completionMessages.Length; t++)
				{
					completionMessage += "\n" + pAniMoveResponse.completionMessages[t];
				}

				// Removes every letter "A" from the destination, which also strips the "A" prefix
				// NotifyMovement adds for abattoirs.
				tableHead = new Cell(new Phrase("To Premises of:" + pMoveTo.Replace("A",""),FontFactory.GetFont( "Helvetica",fontSize)));
				moveInfo.AddCell(tableHead);
				
                DataRow enterpriseRow = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(h.EnterpriseID);
                string premisesAddress;
                premisesAddress = enterpriseRow["CompanyName"].ToString().Trim() + "\n" + enterpriseRow["AddressLine1"].ToString().Trim() + "\n" + enterpriseRow["AddressLine2"].ToString().Trim() + "\n" + enterpriseRow["Town"].ToString().Trim() + "\n" + enterpriseRow["PostCode"].ToString().Trim();
                tableHead = new Cell(new Phrase(premisesAddress, FontFactory.GetFont("Helvetica", fontSize)));
                moveInfo.AddCell(tableHead);
               
                tableHead = new Cell(new Phrase(pMoveToAddress,FontFactory.GetFont( "Helvetica",fontSize)));
				moveInfo.AddCell(tableHead);

				tableHead = new Cell(new Phrase("Date of Movement off:\n" + pMoveDate,FontFactory.GetFont( "Helvetica",fontSize)));
				moveInfo.AddCell(tableHead);
				tableHead = new Cell(new Phrase("Dave of Movement on:(if different from Date of Movement off)\n",FontFactory.GetFont( "Helvetica",fontSize)));
				moveInfo.AddCell(tableHead);
                document.Add(moveInfo);

                //Part 3 - 
				Table notfInfoLeft = new Table(2);
				notfInfoLeft.Padding = 4;
				notfInfoLeft.Spacing = 2;

				tableHead = new Cell(new Phrase("Part 3 - Notification Details",FontFactory.GetFont( "Helvetica",fontSize +2,Font.BOLD,BaseColor.White)));
				tableHead.Colspan = 2;
				tableHead.BackgroundColor = BaseColor.Black;
				notfInfoLeft.AddCell(tableHead);


				tableHead = new Cell(new Phrase("Notification of Movement OFF\nI/We hereby notify the Department of Agriculture that the ______ animal(s) listed in Part 1 were moved from my/our herd.\n\nSigned___________________ Date__________",FontFactory.GetFont( "Helvetica",fontSize)));
				notfInfoLeft.AddCell(tableHead);
				tableHead = new Cell(new Phrase("Confirmation of Receipt of Cattle\nI/We, being the keepers of the cattle herby notify the Department of Agriculture that the ______ animal(s) were added to my/our herd.\n\nSigned___________________ Date__________",FontFactory.GetFont( "Helvetica",fontSize)));
				notfInfoLeft.AddCell(tableHead);

				document.Add( notfInfoLeft );

				//Sticker tables
				Table notfInfoRight = new Table(2);
				notfInfoRight.Padding = 2;
				notfInfoRight.Spacing = 1;

				tableHead = new Cell(new Phrase("Yellow (Original) Confirmation sticker issued to receiving herd to be applied here.",FontFactory.GetFont( "Helvetica",fontSize,Font.BOLD)));
				notfInfoRight.AddCell(tableHead);

				tableHead = new Cell(new Phrase("\n",FontFactory.GetFont( "Helvetica",fontSize)));
				tableHead.Border = 0;
				notfInfoRight.AddCell(tableHead);

                document.Add(notfInfoRight);

                Table footer = new Table(4);
				footer.Border = 0;

				Cell blankCell = new Cell( string4);
				blankCell.Border = 0; 
				blankCell.Colspan = 3;
				footer.AddCell(blankCell);

				blankCell = new Cell(new Phrase(pMoveDate,FontFactory.GetFont( "Helvetica",fontSize -2)));
				blankCell.Border = 0; 
				footer.AddCell(blankCell);
				document.Add(footer);
				
				// The second page reuses the header, animal, movement and notification tables
				// already built for the first.
				document.Add( Chunk.Nextpage );

                document.Add(datatable);
				Table headerLeft2 = new Table(1);
				tableHead = new Cell(new Phrase("MC2C - CONSIGNEE'S (BUYER'S) FORM\n",FontFactory.GetFont( "Helvetica",16,Font.BOLD)));
				tableHead.Border = 0; 
				headerLeft2.AddCell(tableHead);
                
				tableHead = new Cell(new Phrase("This copy is to be retained by the Buyer.",FontFactory.GetFont( "Helvetica",fontSize)));
				tableHead.Border = 0; 
				headerLeft2.AddCell(tableHead);
          
				tableHead = new Cell(string2 );
				tableHead.Border = 0; 
				headerLeft2.AddCell(tableHead);
            
				tableHead = new Cell(string3 );
				tableHead.Border = 0;
                headerLeft2.AddCell(tableHead);
                document.Add(headerLeft2);
				document.Add( animalInfo );

				document.Add( moveInfo );

				document.Add( notfInfoLeft );

				Table notfInfoRight2 = new Table(2);
				notfInfoRight2.Padding = 2;
				notfInfoRight2.Spacing = 1;

				tableHead = new Cell(new Phrase("Pink (Copy) Confirmation sticker issued to receiving herd to be applied here.",FontFactory.GetFont( "Helvetica",fontSize,Font.BOLD)));
				notfInfoRight2.AddCell(tableHead);

				tableHead = new Cell(new Phrase("\n",FontFactory.GetFont( "Helvetica",fontSize)));
				tableHead.Border = 0;
				notfInfoRight2.AddCell(tableHead);

				document.Add( notfInfoRight2 );
				document.Add( footer );
			}
			document.Close();

			return filename;
		}



        /// <summary>
        /// Asks the movement service, in "Retrieve" mode, for facilities of the given type on the
        /// move date. It formats the facility whose herd number equals pToHerd as a name line
        /// followed by address lines. It returns an empty string when success is not 1 or nothing
        /// matches. Client reference and herd number come from the database herd.
        /// </summary>
        private string findFacilityAddress(string pToHerd, string pMoveDate, string pMoveFacility )
        {
            string name = "";
            Herd h = new Herd(this.internalHerdID);
            h.LoadFromDatabase();

            AphisAnimalMovementNS.NotificationInput notInput = new AphisAnimalMovementNS.NotificationInput();
            AphisAnimalMovementNS.GenericInput genInfo = new AphisAnimalMovementNS.GenericInput();

            genInfo.clntRefNo_BusId = h.ClientRefNo;
            genInfo.herdNo = h.MinistryHerdNumber;
            notInput.genericInput = genInfo;
            notInput.sellersConfirmation = "0";


            AphisAnimalMovementNS.AphisAnimalMovement aniMoveService = new AphisAnimalMovementNS.AphisAnimalMovement();
            aniMoveService.CookieContainer = cookies;
            notInput.email = "movements@agency.example";
            notInput.mode = "Retrieve";
            notInput.facility = pMoveFacility;
            notInput.moveDate = System.DateTime.Parse(pMoveDate).ToShortDateString();
            notInput.toHerd = pToHerd;

            AphisAnimalMovementNS.NotificationOutput aniMoveResponse = aniMoveService.AnimalMovement(notInput);


            if (aniMoveResponse.success == 1)
            {
                for (int t = 0; t < aniMoveResponse.facilities.Length; t++)
                {
                    if (aniMoveResponse.facilities[t].herdNo == pToHerd)
                    {
                        name = string.Format("{0} {1}\n{2}\n{3}\n{4}\n{5}\n{6}",
                            aniMoveResponse.facilities[t].forename,
                            aniMoveResponse.facilities[t].surname,
                            aniMoveResponse.facilities[t].addressLine1,
                            aniMoveResponse.facilities[t].addressLine2,
                            aniMoveResponse.facilities[t].addressLine3,
                            aniMoveResponse.facilities[t].addressLine4,
                            aniMoveResponse.facilities[t].postcode);
                        break;
                    }
                        
                }
            }
            return name;
        }

        /// <summary>
        /// Creates a movement notification and, on success, returns the path of the generated MC2
        /// PDF, or an empty string on failure. pAnimalList must start with "|". Element 0 is
        /// dropped and the rest fill an array of pAnimalCount, so "|UK1|UK2" with count 2 sends
        /// ["UK1","UK2"]. The count must be at least the number of tags.
        /// </summary>
        public string NotifyMovement(string pToHerd, int pAnimalCount, string pAnimalList, string pMoveDate, string pMoveType, bool pSellerConfirmation, out bool pSuccess)
        {
            string moveType = "";
            pSuccess = false;
            this.ErrorMessage = "";
            string pdfFileName = "";

            // An unrecognised type is logged, and the request is still sent with an empty
            // facility.
            if (pMoveType == "A")
                moveType = WS_ABATTOIR_FACILITY;
            else if (pMoveType == "M")
                moveType = WS_MARKET_FACILITY;
            else if (pMoveType == "F")
                moveType = WS_FARM_FACILITY;
            else
                new ErrorLog(new Exception(), "Unrecognised facility " + moveType);

            if(!this.isAuthenticated)
                new ErrorLog(new Exception(), "Unauthenticated attempt to notify movements");     

            Herd thisHerd = new Herd(this.internalHerdID);
            thisHerd.LoadFromDatabase();

            AphisAnimalMovementNS.NotificationInput notInput = new AphisAnimalMovementNS.NotificationInput();
            AphisAnimalMovementNS.GenericInput genInfo = new AphisAnimalMovementNS.GenericInput();
            genInfo.clntRefNo_BusId = thisHerd.ClientRefNo;
            genInfo.herdNo = thisHerd.MinistryHerdNumber;

            notInput.genericInput = genInfo;
            char[] delim = "|".ToCharArray();
            string[] anList =  pAnimalList.Split(delim);        
            string[] aniArray = new string[pAnimalCount];


            for (int t = 1; t < anList.Length; t++)
            {
                string anID = anList[t].Trim();          
                aniArray[t - 1] = anID;
            }
            notInput.animalsInMovement = aniArray;
            notInput.sellersConfirmation = "0";
            // The seller confirmation flag is sent as the text "1" or "0".
            if(pSellerConfirmation)
                notInput.sellersConfirmation = "1";

            AphisAnimalMovementNS.AphisAnimalMovement aniMoveService = new AphisAnimalMovementNS.AphisAnimalMovement();
            aniMoveService.CookieContainer = cookies;
            aniMoveService.Timeout = APHIS_REQUEST_TIMEOUT_LONG;
            notInput.email = "movements@agency.example";
            notInput.mode = "Create";
            notInput.facility = moveType;
            notInput.moveDate = System.DateTime.Parse(pMoveDate).ToShortDateString();
            notInput.toHerd = pToHerd;

            AphisAnimalMovementNS.NotificationOutput aniMoveResponse = aniMoveService.AnimalMovement(notInput);

            if (aniMoveResponse.alerts != null)
            {
                for (int t = 0; t < aniMoveResponse.alerts.Length; t++)
                {
                    this.ErrorMessage += aniMoveResponse.alerts[t] + " ";
                }
            }
            if (aniMoveResponse.completionMessages != null)
            {
                for (int t = 0; t < aniMoveResponse.completionMessages.Length; t++)
                {
                    this.ErrorMessage += aniMoveResponse.completionMessages[t] + " ";
                }
            }
            //The MC2
            this.ErrorMessage += aniMoveResponse.notification;

            if (aniMoveResponse.success == 0)
            {
                pSuccess = false;
                this.ErrorMessage += aniMoveResponse.error;
            }
            else
            {
                // Correct the ToHerd address for the abattoirs
                if (moveType == WS_ABATTOIR_FACILITY)
                    pToHerd = "A" + pToHerd;

                string address = this.findFacilityAddress(pToHerd, pMoveDate, moveType);

                pdfFileName = this.buildMC2Pdf(aniMoveResponse, anList, pMoveDate, pToHerd, address);
                pSuccess = true;
            }
            return pdfFileName;
        }

        /// <summary>
        /// Creates the cache table with every column typed as string, so LoadHerd stores APHIS
        /// values as text and dates are parsed only in convertToFwHerd.
        /// </summary>
        private void makeAphisTable()
        {
			DataTable dt = new DataTable("AphisImportTable");

			dt.Columns.Add("AnimalNumber",typeof(string));
			dt.Columns.Add("Col",typeof(string));
			dt.Columns.Add("Brd",typeof(string));
			dt.Columns.Add("Sex",typeof(string));
			dt.Columns.Add("DOB",typeof(string));
			dt.Columns.Add("InDate",typeof(string));
			dt.Columns.Add("DamNo",typeof(string));
			dt.Columns.Add("SireNo",typeof(string));
			dt.Columns.Add("FQAS",typeof(string));
			dt.Columns.Add("1760",typeof(string));
			dt.Columns.Add("Status",typeof(string));


			
			aphisHerdDs.Tables.Add(dt);
		}

        /// <summary>
        /// Logs in through the Gateway with the shared cookie container, then keeps the Gateway's
        /// container for later calls. isAuthenticated becomes true only on a successful login; a
        /// failed login leaves it unchanged.
        /// </summary>
        public void Authenticate()
        {
			Gateway g = new Gateway();
			g.CookieContainer = cookies;
			if (g.Login(GG_AGENT_ID, PASSWORD))
				isAuthenticated = true;
            cookies = g.CookieContainer;
        }

		/// <summary>
		/// Seeds the local herd from APHIS. It returns false if the download fails, or if local
		/// animals already exist and pOverWrite is false. With pOverWrite set, the local data is
		/// cleared before the converted herd is written.
		/// </summary>
		public bool InitialDownload(bool pOverWrite)
		{
            if (!LoadHerd())
                return false;

			Herd aphisHerdCon;
			Herd h = new Herd(internalHerdID);

			if(h.CountHerd() > 0)
			{
				if(!pOverWrite)
					return false;
				
				h.ClearData();
			}

			convertToFwHerd(internalHerdID, out aphisHerdCon);
			
            aphisHerdCon.WriteToDatabase();
		    return true;
		}
        #endregion
    }
}
