/*
 * Reconciles the herd kept in the local database with the herd list fetched for one holding from
 * the BCMS web service, and fills in movement details for the animals that differ. loadHerd
 * downloads the list once into a string-typed cache table, which convertToFwHerd turns into a
 * Herd. CheckInconsistancies compares that Herd with the database animals through BcmsQACompare
 * and builds three display tables. GetMovements hands one of those tables to AARequest to add
 * movement data. The other public methods either delegate to AARequest or write the cached list to
 * the database, so the holding number and credentials from the three-argument constructor must be
 * set before any path that calls loadHerd.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Collections;
using AnimalManager;
using ExternalInterfaceManager; 
using DatabaseInteraction;
using ListManager = IDManagement.ListManager;
using UserPlugIn = UserManager.UserPlugIn;
using Utilities;

namespace ExternalInterfaceManager
{
	/// <summary>
	/// Holds the state for one holding: its cached service herd list, credentials and the local
	/// herd ID it is being compared with.
	/// </summary>
	public class BCMS
	{
		/// <summary>
		/// Set by the single-argument long constructor or overwritten by CheckInconsistancies and
		/// InitialDownload before they load anything; every AARequest call is built from it.
		/// </summary>
		private long internalHerdID;
		private string holdingNo;
		/// <summary>
		/// Holds the single table "BcmsImportTable" created by makeBcmsTable; the holding-number
		/// constructors create it, while the herd-ID constructor leaves it null.
		/// </summary>
		private DataSet bcmsHerdDs;
		private string password;
		private string username;
		/// <summary>
		/// Set only from which constructor was used, never from a service reply; convertToFwHerd
		/// logs, but does not stop, when it is false.
		/// </summary>
		private bool isAuthenticated;
		/// <summary>
		/// Becomes true after loadHerd fills the cache; loadHerd and convertToFwHerd only log when
		/// this flag is not what they expect, and still carry on.
		/// </summary>
		private bool herdLoadedInCache;

		public bool IsAuthenticated
		{
			get
			{
				return isAuthenticated;
			}
		}

		public DataSet Ds
		{
			get  
			{
				return bcmsHerdDs;
			}
		}

		const int MAX_BCMS_COUNT = 8000;
		const string XML_HEAD = @"<?xml version=""1.0"" encoding=""UTF-8""?>";

		/// <summary>
		/// Written into the DataFrom column of the inconsistency table to mark the local-side row
		/// of each pair.
		/// </summary>
		const string FARMWIZARD_DESC = "FarmWizard";
		const string BCMS_IMPORT_STRING = "Import";
		/// <summary>
		/// Movement locations matching these names are treated as markets by the inbound search in
		/// getMovementInfo.
		/// </summary>
		const string BCMS_LIVESTOCK_MARKET_STRING = "LIVESTOCK MARKET";
		const string BCMS_MART_STRING = "MART";
		const string BCMS_AUCTION_STRING = "AUCTION";
		const string BCMS_BENTHAM_STRING = "BENTHAM";
		const string BCMS_DEATH_STRING = "Death";

		/// <summary>
		/// Matched against the fifth cell of a parsed movement row to tell on, off, inferred and
		/// death movements apart.
		/// </summary>
		const string BCMS_ON_HOLDING = "On Holding";
		const string BCMS_OFF_HOLDING = "Off Holding";

		/// <summary>
		/// Shown in FromTo when an animal left the holding but no receiving holding could be
		/// matched.
		/// </summary>
		const string BCMS_NEXT_OWNER_NOT_MESSAGE = "Animal buyer not recorded on BCMS, please enter";
		const string BCMS_INFERRED_ON_HOLDING = "Inferred On Movement";
		/// <summary>
		/// These markers are lower case because getMovementInfo searches a lower-cased copy of each
		/// page, so the match ignores the page's original casing.
		/// </summary>
		const string BCMS_END_MOVEMENT_TABLE = "<tr><td colspan=\"11\">movements marked with";
		const string BCMS_START_MOVEMENT_TABLE = "<td class=\"tblcolhdr\" colspan=\"2\">date received</td></tr>";

		const string BCMS_DATE_DEATH_STRING = "Date of Death";
		const string BCMS_SCRAPE_MAX_MOVEMENTS = "50";
		const string BCMS_SCRAPE_RETRIES = "1";
		/// <summary>
		/// The first cell with this class holds the animal's tag; for outbound pages the fifth such
		/// cell is read as a date.
		/// </summary>
		const string BCMS_START_NATIONALID = "<td class=\"gridtext\">";


		/********************************************************************/
		public BCMS(string pHoldingNo)
		/********************************************************************/
		{
			// Builds an instance without credentials, so IsAuthenticated stays false and any later
			// loadHerd call passes null for the username and password.
			bcmsHerdDs = new DataSet();
			holdingNo = pHoldingNo;
			makeBcmsTable();

			isAuthenticated = false;
			herdLoadedInCache = false;
		}

		/********************************************************************/
		public BCMS(string pHoldingNo,string pUsername, string pPassword)
		/********************************************************************/
		{
			bcmsHerdDs = new DataSet();
			holdingNo = pHoldingNo;
			makeBcmsTable();
			
			// Marks the instance as authenticated as soon as credentials are supplied; nothing
			// here contacts the service.
			isAuthenticated = true;
			herdLoadedInCache = false;
			username = pUsername;
			password = pPassword;
		}

		/********************************************************************/
		public BCMS(long pInternalHerdID)
			/********************************************************************/
		{
			// Only the herd ID is set, so this form suits ParseBirths, ClearOutStandingMovements
			// and GetFreeTags, which pass just internalHerdID on to AARequest.
			internalHerdID = pInternalHerdID;
			
		}
		/********************************************************************/
		public bool GetMovements(bool pIn,
								 long pInternalHerdID,
								 out DataTable pMovements,
								 string pLocID,
								 bool pSearchMarket,
								 int pMaxMoves,
								 bool pExpressMovements)
		/********************************************************************/
		{
			DataSet inconsistanciesSet;
			DataSet bcmsOnlySet;
			DataSet fwOnlySet;
			DataTable inTable = new DataTable();
			
			bool isScraperSuccessful = true;

			pMovements = new DataTable();
			
			// Runs the full comparison first; if it returns false, pMovements stays an empty table
			// and the method returns false without contacting AARequest.
			if(CheckInconsistancies(pInternalHerdID,out bcmsOnlySet,out fwOnlySet,out inconsistanciesSet))
			{
				
				if(pIn)
				{
					// Inbound uses the table filled from BcmsQACompare's first list, and outbound
					// uses the table filled from its second list; both are keyed by NationalID.
					inTable=bcmsOnlySet.Tables[0];
				}
				else
				{
					inTable=fwOnlySet.Tables[0];
				}
				
				// Express mode and an empty table both skip AARequest, so the method then returns
				// true with the unenriched table.
				if((inTable.Rows.Count > 0) && (!pExpressMovements))
				{
					AARequest aarRequest = new AARequest(pInternalHerdID);
					isScraperSuccessful= aarRequest.RequestMovementInformation(ref inTable,pIn,pSearchMarket);
				}

				pMovements = inTable;
				return isScraperSuccessful;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Builds a fresh AARequest on internalHerdID and returns its success flag together with
		/// the number of births it reports.
		/// </summary>
		public bool ParseBirths(out int pNoOfBirths)
		{
			AARequest aarRequest = new AARequest(this.internalHerdID);
			return aarRequest.ParseCalvingHistory(out pNoOfBirths);
		}
		/// <summary>
		/// Passes the caller's DataAccess through, so the caller decides which connection or
		/// transaction the cleanup runs in.
		/// </summary>
		public void ClearOutStandingMovements(bool pIn,DataAccess pDa)
		{
			AARequest aarRequest = new AARequest(this.internalHerdID);
			aarRequest.ClearOutStandingMovements(pIn,pDa);

		}
		

		private void appendMoveHeader(ref string pRegString)
		{
		}
		

		public void RegisterCalves(long pInternalHerdID,DataTable pDt)
		{
			string calvesRegString="";
			appendMoveHeader(ref calvesRegString);
			for(int i=0;i<pDt.Rows.Count;i++)
			{
			}
		}
		/// <summary>
		/// Returns true for animals born before 1 January 2000 whose tag does not start with "UK"
		/// or "IE". Those tags get two leading spaces in ProcessMovementTable. The row must have a
		/// non-null DateOfBirth and a NationalID of at least two characters, or the cast or
		/// Substring throws.
		/// </summary>
		private bool checkIfGBDoubleSpaceNeeded(DataRow pRow)
		{
			bool addSpace = false;
			if
				(
				((DateTime)pRow["DateOfBirth"] < DateTime.Parse("01/01/2000")) &&
				(pRow["NationalID"].ToString().Substring(0,2) != "UK") &&
				(pRow["NationalID"].ToString().Substring(0,2) != "IE")
				)
			{
				addSpace = true;
			}
			return addSpace;
		}

		/// <summary>
		/// Joins every row's NationalID into one comma-separated list and passes it on. For
		/// example, row 0 "UK123" born 2005 and row 1 "fr456!" born 1998 give "UK123,  FR456".
		/// Later rows are upper-cased and lose "!", while the first row is only trimmed. The table
		/// must have at least one row, or Rows[0] throws.
		/// </summary>
		public void ProcessMovementTable(ref DataTable pDt,bool pIn,string pLocID,bool pSearchMarket,int pMaxMoves)
		{
			string listOfTags = pDt.Rows[0]["NationalID"].ToString().Trim();

			if(checkIfGBDoubleSpaceNeeded(pDt.Rows[0]))
			{
				listOfTags = "  " + listOfTags;
			}			
	
			for(int i=1;i<pDt.Rows.Count;i++)
			{
				string addStr = "";
				if(checkIfGBDoubleSpaceNeeded(pDt.Rows[i]))
				{
					addStr = "  ";
				}

				listOfTags = listOfTags + "," + addStr + pDt.Rows[i]["NationalID"].ToString().Trim().ToUpper().Replace("!","");
			}

			getMovementInfo(listOfTags,pIn,ref pDt,pLocID,pSearchMarket,pMaxMoves);
		}

		/// <summary>
		/// Splits the AARequest tag text on newlines and trims each piece, so "\r" is removed. For
		/// example, "UK1\r\nUK2\n" gives "UK1", "UK2" and a trailing empty string. Outstanding tags
		/// are cleared after reading, and the method returns true whenever no call throws.
		/// </summary>
		public bool GetFreeTags(out ArrayList pFreeEarTags)
		{
			pFreeEarTags = new ArrayList();

			AARequest aarRequest = new AARequest(this.internalHerdID);

			string freeTags = aarRequest.RequestBCMSTags();

			char[] delimiter = new char[1];
			delimiter[0] = Convert.ToChar("\n");
			
			string[] tags = freeTags.Split(delimiter);
			for(int tagCounter=0;tagCounter < tags.Length;tagCounter++)
			{
				pFreeEarTags.Add(tags[tagCounter].Trim());
			}

			//When done clear any oustanding tags
			aarRequest.ClearOutStandingTags();

			return true;
		}


		/// <summary>
		/// For each non-null page entry in tpageList, reads the tag and the movement grid out of
		/// the HTML and writes MoveDate, MoveDateText and FromTo onto the pDt row whose NationalID
		/// key matches the tag. Any exception that escapes is rethrown with the page index, stage
		/// counter, debug text and page.
		/// </summary>
		private void getMovementInfo(string pNationalIDList,bool pIn,ref DataTable pDt,string pLocID,bool pSearchMarket,int pMaxMoves)
		{
			int i = 0;
			string[] tpageList = new string[pDt.Rows.Count];
			string debugStr = "";
			
			int startPointer;
			int endPointer;
			int tableStart=0;
			int cellIndex=0;
			

			try
			{
				i=0;
				for(i=0;i<tpageList.Length;i++)
				{
					debugStr="";
					// cellIndex counts the stages reached for the current page: 1 before the row
					// scan, 2 after it and 3 after classification. The outer exception message
					// reports it.
					cellIndex=0;
					ArrayList movements=new ArrayList();
					string tDate ="";
					string offDate ="";

					if(tpageList[i] != null)
					{
						string tString = "";
						// Searching uses a lower-cased copy, but cell text is later cut from the
						// original page at the same offsets, which keeps the tag and location
						// casing.
						string tpage = tpageList[i].ToLower();

						int ss=0;
						tableStart=0;
						string tDateXML = "";


						//First two of these bits of html give an opportunity to pickup the dob from the scraped page as 
						//AA in their wisdom deem it necessary to set the date of births in SPCs to 01/06 
						try
						{
							tableStart=tpage.IndexOf(BCMS_START_NATIONALID,tableStart);
						}
						catch(Exception q111)
						{
							new ErrorLog(q111,"Failed a111 : " +tpageList[i]);
						}
						// If the marker is missing, IndexOf returns -1 and the start becomes the
						// marker length minus one, so the substring below reads from near the top
						// of the page; a failure is only logged and testTag stays empty.
						tableStart = tableStart+ BCMS_START_NATIONALID.Length;
						

						try
						{
							ss = tpage.IndexOf(TAGS.CELL_END_TAG,tableStart);
						}
						catch(Exception q11)
						{
							new ErrorLog(q11,"Failed a11 : " +tpageList[i]);
						}
						string testTag = "";
						try
						{
							testTag = tpage.Substring(tableStart,ss-tableStart).Trim().ToUpper();
						}
						catch(Exception q1)
						{
							new ErrorLog(q1,"Failed aba1 : " +tpageList[i]);
						}
						//these deal with when the animal has died and gone from the herd page
						if(!pIn)
						{
							// Outbound pages step over four more tag-class cells. The fourth is
							// kept as tDateXML only if DateTime.Parse accepts it; otherwise it is
							// blanked. Afterwards the position goes back to just after the tag
							// cell.
							int strtIndex = tableStart;
							//keep going and get the 4 (should just be there) deaths height
							for(int z=0;z<4;z++)
							{
								try
								{
									tableStart=tpage.IndexOf(BCMS_START_NATIONALID,tableStart);
								}
								catch(Exception q10)
								{
									new ErrorLog(q10,z + " Failed a111 : " +tpageList[i]);
								}
                            	tableStart = tableStart+ BCMS_START_NATIONALID.Length;
								try
								{
									ss = tpage.IndexOf(TAGS.CELL_END_TAG,tableStart);
								}
								catch(Exception q11)
								{
									new ErrorLog(q11,z + " Failed a11 : " +tpageList[i]);
								}
								//after these four should be the dob
								if(z==3)
								{
									tDateXML = tpage.Substring(tableStart,ss-tableStart).Trim().ToUpper();
									try
									{
										DateTime.Parse(tDateXML);
									}
									catch
									{
										tDateXML = "";
									}
								}
							}
							tableStart=strtIndex;
						}
						//---------------------------------------------------------------------------
						//Get the start and end pointers go get the movement grid
						//First catch the messing data where we can
						try
						{
							// ss marks the end of the movement grid. The row loop stops at the
							// first row start found at or beyond it, or when no further row start
							// exists.
							tableStart=tpage.IndexOf(BCMS_START_MOVEMENT_TABLE,tableStart);
						}
						catch(Exception q1)
						{
							new ErrorLog(q1,"Failed a1 : " +tpageList[i]);
						}
						try
						{
							ss = tpage.IndexOf(BCMS_END_MOVEMENT_TABLE,tableStart);
						}
						catch(Exception q)
						{
							new ErrorLog(q,"Failed 1 : " + tableStart + ":" + ss + ":" +tpageList[i]);
						}
						//-- OK we got the table---------------------------------------------
						//Now iterate around till we find the end of the table
						cellIndex++;
						while(true)
						{
							string[] aMove = new string[6];
							try
							{
								tableStart=tpage.IndexOf(TAGS.ROW_START_TAG,tableStart);
							}
							catch(Exception q)
							{
								new ErrorLog(q,"Failed 2 : " + tpageList[i]);
							}
							//Determine if we are at the end of the table
							if(tableStart>=ss || tableStart == -1)
							{
								//End of the table
								break;
							}
							else
							{
								//Start of a row
								try
								{
									tableStart=tpage.IndexOf(TAGS.CELL_START_TAG_OPEN,tableStart);
								}
								catch(Exception q)
								{
									new ErrorLog(q,"Failed 3 : " + tpageList[i]);
								}
								if(tableStart == -1)
								{
									new ErrorLog(new Exception(),"Bad HTML structure 4 row " + movements.Count);
								}
								// Reads six cells per row. Each step moves one character past the
								// current position, finds the next cell opening, and keeps the
								// text between its ">" and the following "<". Structural problems
								// are logged, not thrown.
								int cellCounter=0;
								//Get the six bits we are interested in from the table
								for(cellCounter=0;cellCounter<6;cellCounter++)
								{
									tableStart++;
									try
									{
										tableStart=tpage.IndexOf(TAGS.CELL_START_TAG_OPEN,tableStart);
									}
									catch(Exception q)
									{
										new ErrorLog(q,"Failed 4 :" + cellCounter + "row " + movements.Count + ":" + tpageList[i] );
									}
									try
									{
										tableStart=tpage.IndexOf(">",tableStart);
									}
									catch(Exception q)
									{
										new ErrorLog(q,"Failed 5 :" + cellCounter + "row " + movements.Count + ":" + tpageList[i] );
									}
									if(tableStart == -1)
									{
										new ErrorLog(new Exception(),"Bad HTML structure 1 " + cellCounter + "row " + movements.Count);
									}
									startPointer = tableStart+1;
									try
									{
										tableStart=tpage.IndexOf("<",tableStart);
									}
									catch(Exception q)
									{
										new ErrorLog(q,"Failed 6 :" + cellCounter + "row " + movements.Count + ":" + tpageList[i] );
									}
									if(tableStart == -1)
									{
										new ErrorLog(new Exception(),"Bad HTML structure 2 " + cellCounter + "row " + movements.Count);
									}
									endPointer = tableStart;
									if(endPointer < startPointer )
									{
										new ErrorLog(new Exception(),"Bad HTML structure 3 " + cellCounter + "row " + movements.Count);
									}

									//Add the contents so we can work with it
									aMove[cellCounter] = tpageList[i].Substring(startPointer,endPointer-startPointer).Trim();
								}
								movements.Add(aMove);							
							}
						}
						cellIndex++;
						// The flags pair two kinds of row for inbound pages: a row on our holding
						// (locationFound) and a row elsewhere (marketFound). A match needs both,
						// in either order, unless our row is an import.
						bool foundOn=false;
						//We have all the moves found, next establish if one of the moves is to our location
						//We do this by checking for the existance of our holding number

						//Now search our movements to see if we can find a movement to our holding
						//Also look for any movements to markets
						bool locationFound = false;
						bool marketFound = false;
						bool onOrOffHolding = false;
									
						int r=0;
						for(r=0;r<movements.Count;r++)
						{
							string[] aMove=new string[] {"Error"};
			
							try
							{
								// Entries that cannot be cast back to string[] are skipped rather
								// than ending the scan.
								aMove = (string[])movements[r];
							}
							catch
							{
								continue;
							}
							try
							{
								debugStr += "next: " + aMove[0] + ":" + aMove[1] + ":" + aMove[2] + ":" + aMove[3];
							}
							catch{}
							if(pIn)
							{
								// On our holding, the date is taken from the third cell. An
								// "Import" type ends the search at once with "Import" as the
								// source; otherwise the match completes only if a row elsewhere
								// was already seen.
								if(aMove[0] == this.holdingNo)
								{
									tDate = aMove[2];;
									//First find the locid which means its an import
									if(aMove[4] == BCMS_IMPORT_STRING)
									{
										tString = aMove[4];
										foundOn = true;
										break;
									}
									else
									{
										if(marketFound)
										{
											foundOn = true;
											break;
										}
										else
										{
											locationFound = true;
										}
									}
								}
								else if(pSearchMarket)
								{
									// With market search on, a location containing MART, BENTHAM
									// or AUCTION, or equal to LIVESTOCK MARKET, supplies "holding
									// name" as the source. If no market row appears by the last
									// row and that row is not ours, the second row (index 1) is
									// used as the source instead.
									if(aMove[1]== BCMS_LIVESTOCK_MARKET_STRING ||
										aMove[1].IndexOf(BCMS_MART_STRING)>=0 ||
										aMove[1].IndexOf(BCMS_BENTHAM_STRING) >= 0 ||
										aMove[1].IndexOf(BCMS_AUCTION_STRING)>=0)
									{
										tString = aMove[0] + " " + aMove[1];
										if(locationFound)
										{
											foundOn = true;
											break;
										}
										else
										{
											marketFound =  true;
										}
									}
									else
									{
										//If nothing found put in the first move if we find it
										if((r == movements.Count-1) && (aMove[0] != this.holdingNo))
										{
											//We got to the end of the movements and didnt get a location move so set 
											//tstring to the first one
											try
											{
												aMove = (string[])movements[1];
												tString = aMove[0] + "," + aMove[1];
											}
											catch{}
											if(locationFound)
											{
												foundOn = true;
												break;
											}
											else
											{
												marketFound =  true;
											}
										}
									}
								}
								else
								{
									// Without market search, any row away from our holding at a
									// non-market location supplies "holding,name". BENTHAM is not
									// excluded on this branch.
									if(aMove[0] != this.holdingNo 
										&& aMove[1] != BCMS_LIVESTOCK_MARKET_STRING
										&& aMove[1].IndexOf(BCMS_MART_STRING) < 0	
										&& aMove[1].IndexOf(BCMS_AUCTION_STRING) < 0)
									{
										tString = aMove[0]+ "," + aMove[1];
										//If nothing found put in the first move if we find it
										if(locationFound)
										{
											foundOn = true;
											break;
										}
										else
										{
											marketFound =  true;
										}
									}
								}
							}
							else
							{
								/* NON BRITISH ANIMALS will not have their CPHs recorded and so will not have been located
								 * First check to see if there is a movement from another holding
								 * and look for any and everything*/
								if(aMove[0] != this.holdingNo && aMove[0] != TAGS.NBSP && aMove[0] != "")
								{
									//OK there is one,now check to make sure there is no death
									//Its allowed to be inferred move as these will be ones that do only have one 
									//place recorded
									if(aMove[4] == BCMS_ON_HOLDING || aMove[4] == BCMS_INFERRED_ON_HOLDING)
									{
										// Outbound: the first row from another, non-blank holding
										// with an On Holding or Inferred On Movement type ends the
										// scan and supplies the destination and the third-cell
										// date.
										tString = aMove[0] + "," + aMove[1];
										tDate = aMove[2];
										foundOn = true;
										break;
									}
								}
								// A death on our holding ends the scan with "Death" and the
								// fourth-cell date. An Off Holding row only records its
								// fourth-cell date and keeps scanning, so a later match can still
								// win.
								if(aMove[0] == this.holdingNo
									&& aMove[4] == BCMS_DEATH_STRING)
								{
									tString = BCMS_DEATH_STRING;
									tDate = aMove[3];
									foundOn = true;
									break;
								}
								if(aMove[0] == this.holdingNo && aMove[4] == BCMS_OFF_HOLDING)
								{
									onOrOffHolding = true;
									offDate = aMove[3];
								}
							}
						}
						cellIndex++;
						debugStr = foundOn.ToString()+ ":" + testTag;
						if(foundOn)
						{
							try
							{

								//This will deal with tags which have spaces in with the tags 
								//e.g. UK 001 from bcmds and UK001 from FW
								testTag = testTag.Replace(TAGS.NBSP.ToUpper()," ").Trim();
								// Rows.Find uses the NationalID primary key; a tag with no
								// matching row yields null, and the resulting exception is caught
								// and logged below.
								DataRow aRow = pDt.Rows.Find(testTag);
								if(pIn)
								{
									aRow["MoveDate"]=tDate;
									aRow["MoveDateText"]=tDate;
									aRow["FromTo"]=tString;
								}
								else
								{
									// An outbound date is accepted only if it falls after the
									// animal's JoinDate. For example, a JoinDate of 2010-03-01 and
									// a move on 2012-05-04 are accepted, while an earlier move
									// falls back to the off-holding date or the "not recorded"
									// text.
									if(((DateTime)aRow["JoinDate"]).Date < DateTime.Parse(tDate).Date)
									{
										//To be sure that this is the date this animal was taken off the herd
										aRow["MoveDate"]=tDate;
										aRow["MoveDateText"]=tDate;
										aRow["FromTo"]=tString;
									}
									else
									{
										if(onOrOffHolding)
										{
											aRow["MoveDate"]=offDate;
											aRow["MoveDateText"]=offDate;
											aRow["FromTo"]=BCMS_NEXT_OWNER_NOT_MESSAGE;
										}
										else
										{
											aRow["FromTo"]="Move off your herd not recorded with BCMS";
											//as the movement could not be picked up they at least display
											//the site the animal departed from and the date
											if(tDateXML !="")
											{
												aRow["MoveDate"]=tDateXML;
												aRow["MoveDateText"]=tDateXML;
											}
										}
									}
								}
							}
							catch(Exception q1)
							{
								new ErrorLog(q1,"Problem tag is " + testTag + " row is " + r.ToString() + "Date is " + tDate + "Desc is " + tString + " Debug is " + debugStr);
							}
						}
						else
						{							
							try
							{
								testTag = testTag.Replace(TAGS.NBSP.ToUpper()," ").Trim();
								DataRow aRow = pDt.Rows.Find(testTag);
								if(pIn)
								{
									// When nothing matched inbound, the row at position i is
									// compared on DateOfBirth and MoveDate as short date strings,
									// and equal values mark the animal "Born In Herd". A null in
									// either column throws into the empty catch below.
									if(((DateTime)pDt.Rows[i]["DateOfBirth"]).ToShortDateString() == ((DateTime)pDt.Rows[i]["MoveDate"]).ToShortDateString())
									{
										aRow["FromTo"]="Born In Herd";
									}
									else
									{
										if(onOrOffHolding)
										{
											//To be sure that this is the date this animal was taken off the herd
											aRow["MoveDate"]=offDate;
											aRow["MoveDateText"]=offDate;
											aRow["FromTo"]=BCMS_NEXT_OWNER_NOT_MESSAGE;
										}
										else
										{
											aRow["FromTo"]="Cant get movement info";
											//as the movement could not be picked up they at least display
											//the site the animal departed from and the date
											if(tDateXML !="")
											{
												aRow["MoveDate"]=tDateXML;
												aRow["MoveDateText"]=tDateXML;
											}
										}
									}
								}
								else
								{
									if(onOrOffHolding)
									{
										//To be sure that this is the date this animal was taken off the herd
										aRow["MoveDate"]=offDate;
										aRow["MoveDateText"]=offDate;
										aRow["FromTo"]=BCMS_NEXT_OWNER_NOT_MESSAGE;
									}
									else
									{
										aRow["FromTo"]="Cant get movement info";
										//as the movement could not be picked up they at least display
										//the site the animal departed from and the date
										if(tDateXML !="")
										{
											aRow["MoveDate"]=tDateXML;
											aRow["MoveDateText"]=tDateXML;
										}
									}
								}
							}
							catch{}
						}
					}
				}
			}
			catch(Exception err)
			{
				// Wraps any failure with the page index, stage counter and debug text so the log
				// shows which page and stage broke.
				throw new Exception(i + "::" + cellIndex + "::" +  debugStr + "::" + tpageList[i],err);
			}
		}
		
		
		/// <summary>
		/// Returns false only if loadHerd does. Otherwise it fills three single-table sets from
		/// BcmsQACompare: one from bothIn, one from missingFromBcms and one with paired
		/// inconsistency rows.
		/// </summary>
		public bool CheckInconsistancies(long pInternalHerdID,out DataSet bcmsOnlySet,out DataSet fwOnlySet,out DataSet inconsistanciesSet)
		{
			//Carries out the quality analysis cross check
			//Return the three data sets

			ArrayList bothIn;
			ArrayList missingFromBcms;
			ArrayList onlyInBcms;
			ArrayList inconsistancies;
			int i;
		
			DataTable bcmsOnlyTbl = new DataTable("bcmsOnlyTable");
			DataTable fwOnlyTbl = new DataTable("FwOnlyTable");;
			DataTable ConsTbl = new DataTable("Inconsistancies");

			inconsistanciesSet = new DataSet();
			bcmsOnlySet  = new DataSet();
			fwOnlySet = new DataSet();
			
			// Both per-animal tables are keyed on NationalID, so an animal that appears twice in
			// one comparison list makes Rows.Add throw.
			DataColumn nid = new DataColumn("NationalID");
			bcmsOnlyTbl.Columns.Add(nid);
			DataColumn[] keys = new DataColumn[1];
			keys[0] = nid;

			bcmsOnlyTbl.PrimaryKey = keys;
			bcmsOnlyTbl.Columns.Add("FreezeBrand",typeof(string));
			bcmsOnlyTbl.Columns.Add("Sex",typeof(int));
			bcmsOnlyTbl.Columns.Add("Breed",typeof(int));
			bcmsOnlyTbl.Columns.Add("Colour",typeof(int));
			bcmsOnlyTbl.Columns.Add("DateOfBirth",typeof(DateTime));
			bcmsOnlyTbl.Columns.Add("MoveDate",typeof(DateTime));
			bcmsOnlyTbl.Columns.Add("MoveDateText",typeof(string));
			bcmsOnlyTbl.Columns.Add("DamNationalID",typeof(string));
			bcmsOnlyTbl.Columns.Add("MoveDocument",typeof(string));
			bcmsOnlyTbl.Columns.Add("FromTo",typeof(string));
			nid = new DataColumn("NationalID");
			fwOnlyTbl.Columns.Add(nid);
			keys = new DataColumn[1];
			keys[0] = nid;
			fwOnlyTbl.PrimaryKey = keys;
			fwOnlyTbl.Columns.Add("FreezeBrand",typeof(string));
			fwOnlyTbl.Columns.Add("Sex",typeof(int));
			fwOnlyTbl.Columns.Add("Breed",typeof(int));
			fwOnlyTbl.Columns.Add("Colour",typeof(int));
			fwOnlyTbl.Columns.Add("DateOfBirth",typeof(DateTime));
			fwOnlyTbl.Columns.Add("JoinDate",typeof(DateTime));
			fwOnlyTbl.Columns.Add("MoveDate",typeof(DateTime));
			fwOnlyTbl.Columns.Add("MoveDateText",typeof(string));
			fwOnlyTbl.Columns.Add("DamNationalID",typeof(string));
			fwOnlyTbl.Columns.Add("MoveDocument",typeof(string));
			fwOnlyTbl.Columns.Add("FromTo",typeof(string));
			// The inconsistency table has no key because each animal appears twice, once per data
			// source.
			ConsTbl.Columns.Add("NationalID",typeof(string));
			ConsTbl.Columns.Add("FreezeBrand",typeof(string));
			ConsTbl.Columns.Add("Sex",typeof(int));
			ConsTbl.Columns.Add("Breed",typeof(int));
			ConsTbl.Columns.Add("Colour",typeof(int));
			ConsTbl.Columns.Add("DateOfBirth",typeof(DateTime));
			ConsTbl.Columns.Add("JoinDate",typeof(DateTime));
			ConsTbl.Columns.Add("DamNationalID",typeof(string));
			ConsTbl.Columns.Add("DataFrom",typeof(string));




			

			this.internalHerdID = pInternalHerdID;
			// This loads the service list into the cache; credentials and holding number come from
			// the constructor.
			if(!this.loadHerd())
			{
				return false;
			}
			//Load fw herd data
			Herd aHerd;
			this.convertToFwHerd(this.internalHerdID,out aHerd);
					
			// The database herd starts with this herd's animals; under the multi-herd plug-in,
			// LoadHerdAnimalsFromDatabase is also called after switching InternalHerdID to each
			// other herd with the same EnterpriseID.
			Herd anIdBasedHerd = new Herd(pInternalHerdID);
			anIdBasedHerd.LoadHerdAnimalsFromDatabase();
			long entId;
			
			if(UserManager.UserPlugIn.CheckForPlugInFromHerdID(this.internalHerdID,UserManager.ePlugIns.MultiHerdProfile,out entId))
			{
				DataAccess da = new DataAccess();
				da.LoadDatabaseTable("EnterpriseID",entId,"Herd");
				
				for(int h=0;h < da.ds.Tables[0].Rows.Count;h++)
				{
					long iDd = (long)da.ds.Tables[0].Rows[h]["InternalHerdID"];
					if(iDd != pInternalHerdID)
					{
						anIdBasedHerd.InternalHerdID = iDd;
						anIdBasedHerd.LoadHerdAnimalsFromDatabase();
					}
				}
			}
			anIdBasedHerd.BcmsQACompare(aHerd,out bothIn,out missingFromBcms,out inconsistancies,out onlyInBcms);
			// The bothIn animals go to the inbound table with JoinDate copied as MoveDate;
			// FreezeBrand and Colour are left unset.
			for(i=0;i<bothIn.Count;i++)
			{
				//Add animals not found onto dataset to be displayed
				Animal a = (Animal)bothIn[i];
				DataRow bcmsInc = bcmsOnlyTbl.NewRow();
				bcmsInc["NationalID"] = a.NationalID;				
				bcmsInc["Sex"] = a.Sex;
				bcmsInc["Breed"] = a.Breed;
				bcmsInc["DateOfBirth"] = a.DateOfBirth;
				bcmsInc["MoveDate"] = a.JoinDate;
				bcmsInc["DamNationalID"] = a.DamNationalID;
				bcmsOnlyTbl.Rows.Add(bcmsInc);
			}
			for(i=0;i<missingFromBcms.Count;i++)
			{
				//Add animals not found onto dataset to be displayed
				Animal a = (Animal)missingFromBcms[i];
				DataRow bcmsInc = fwOnlyTbl.NewRow();
				bcmsInc["NationalID"] = a.NationalID;				
				bcmsInc["Sex"] = a.Sex;
				bcmsInc["FreezeBrand"] = a.FreezeBrand;
				bcmsInc["Breed"] = a.Breed;
				bcmsInc["DateOfBirth"] = a.DateOfBirth;
				bcmsInc["JoinDate"] = a.JoinDate;
				bcmsInc["MoveDate"] = a.JoinDate;
				bcmsInc["DamNationalID"] = a.DamNationalID;
				fwOnlyTbl.Rows.Add(bcmsInc);
				
			}
			// A count mismatch is only logged. The pairing loop below indexes onlyInBcms with the
			// same i, so it relies on that list being at least as long as inconsistancies.
			if(inconsistancies.Count != onlyInBcms.Count)
			{
				new Utilities.ErrorLog(new Exception(),"Not same Inconsistancy counts FW is " + onlyInBcms.Count + "APHIS is " + inconsistancies.Count);
			}
			// Each inconsistency adds two consecutive rows, one labelled "BCMS" and one labelled
			// with FARMWIZARD_DESC. For example, two inconsistencies give four rows in alternating
			// order.
			for(i=0;i<inconsistancies.Count;i++)
			{
				//Add animals not found onto dataset to be displayed
				Animal a = (Animal)inconsistancies[i];
				DataRow bcmsInc = ConsTbl.NewRow();
				bcmsInc["NationalID"] = a.NationalID;				
				bcmsInc["Sex"] = a.Sex;
				bcmsInc["Breed"] = a.Breed;
				bcmsInc["DateOfBirth"] = a.DateOfBirth;
				bcmsInc["JoinDate"] = a.JoinDate;
				bcmsInc["DamNationalID"] = a.DamNationalID;
				bcmsInc["DataFrom"] = "BCMS";
				ConsTbl.Rows.Add(bcmsInc);
				a = (Animal)onlyInBcms[i];
				DataRow bcmsInc1 = ConsTbl.NewRow();
				bcmsInc1["NationalID"] = a.NationalID;				
				bcmsInc1["Sex"] = a.Sex;
				bcmsInc1["Breed"] = a.Breed;
				bcmsInc1["DateOfBirth"] = a.DateOfBirth;
				bcmsInc1["JoinDate"] = a.JoinDate;
				bcmsInc1["DamNationalID"] = a.DamNationalID;
				bcmsInc1["DataFrom"] = FARMWIZARD_DESC;
				ConsTbl.Rows.Add(bcmsInc1);
				
			}

			// FormatForDisplay runs on each table by ref before the tables are placed in their
			// sets.
			Herd displayHerd = new Herd(this.internalHerdID);
			displayHerd.FormatForDisplay(ref bcmsOnlyTbl);
			displayHerd.FormatForDisplay(ref fwOnlyTbl);
			displayHerd.FormatForDisplay(ref ConsTbl);

			inconsistanciesSet.Tables.Add(ConsTbl);
			fwOnlySet.Tables.Add(fwOnlyTbl);
			bcmsOnlySet.Tables.Add(bcmsOnlyTbl);
			return true;

		}

		/// <summary>
		/// Downloads the service herd and writes it as this herd's database animals. If the local
		/// herd already has animals, it clears them when pOverWrite is true and otherwise returns
		/// false. The download happens before that check in both cases.
		/// </summary>
		public bool InitialDownload(long pInternalHerdID,bool pOverWrite)
		{
			this.internalHerdID = pInternalHerdID;
			if(!this.loadHerd())
			{
				return false;
			}
			//Load fw herd data
			Herd aHerd;
			
			Herd fwHerd = new Herd(pInternalHerdID);

			if(fwHerd.CountHerd()>0)
			{
				if(pOverWrite)
				{
					fwHerd.ClearData();
				}
				else
				{
					return false;
				}
			}
			this.convertToFwHerd(this.internalHerdID,out aHerd);
			aHerd.WriteToDatabase();
			return true;
		}
		private void convertToFwHerd(long pInternalHerdID,out Herd convertedHerd)
		{
			// Reads the raw string cache and builds a Herd of Animal objects for pInternalHerdID;
			// nothing here writes to the database.
			DataTable bcmsAnimals = this.bcmsHerdDs.Tables["BcmsImportTable"];
			ListManager aList = new ListManager("AnimalBreeds");
			int sex =0;
			DateTime dob;
			int breed = 0;
			DateTime indate;
			convertedHerd = new Herd(pInternalHerdID);

			if(!IsAuthenticated || !herdLoadedInCache)
			{
				new Utilities.ErrorLog(new Exception(),"Invalid attempt to convert herd");
			}
			for(int i=0;i < bcmsAnimals.Rows.Count;i++)
			{
				
				// Rows with an empty Brd cell are skipped entirely.
				if(bcmsAnimals.Rows[i]["Brd"].ToString().Trim()!="")
				{
					try
					{
						breed = aList.GetItemIDFromBcms(bcmsAnimals.Rows[i]["Brd"].ToString().Trim());
					}
					catch(Exception Err)
					{
						//Must be a message about wrong test area repeating, bleeding etc.etc.
						try
						{
							// If the breed text parses as a date, the row is skipped as a message
							// line. Otherwise the failure is logged and breed keeps the previous
							// row's value, or 0 for the first row.
							DateTime aDate = DateTime.Parse(bcmsAnimals.Rows[i]["Brd"].ToString().Trim());
							continue;
						}
						catch
						{
							string errMess = string.Format("Error when converting Breed {0}",bcmsAnimals.Rows[i]["Brd"]);
							new Utilities.ErrorLog(Err,errMess);
						}
					}
					try
					{
						// Enum.Parse accepts either an eAphisAnimalSex name or its numeric text
						// and is case-sensitive; on failure, sex keeps the previous row's value.
						sex = (int)Enum.Parse(typeof(eAphisAnimalSex),bcmsAnimals.Rows[i]["Sex"].ToString().Trim());
					}
					catch(Exception Err)
					{
						string errMess = string.Format("Error when converting APHIS sex {0} to enum  ",bcmsAnimals.Rows[i]["Sex"]) + ":" + bcmsAnimals.Rows[i]["Brd"];
						new Utilities.ErrorLog(Err,errMess);
					}

					string sire = bcmsAnimals.Rows[i]["Sire"].ToString().Trim();
					string Sdam = bcmsAnimals.Rows[i]["SurDamNo"].ToString().Trim();
					string Gdam = bcmsAnimals.Rows[i]["GenDamNo"].ToString().Trim();
					string tag = bcmsAnimals.Rows[i]["AnimalNumber"].ToString().Trim();

					// Placeholder dates "1111-11-11", "" and "---" become 01/01/1960. Any other
					// unparseable DOB or InDate throws and stops the whole conversion.
					if(bcmsAnimals.Rows[i]["DOB"].ToString().Trim() == "1111-11-11" ||
						bcmsAnimals.Rows[i]["DOB"].ToString().Trim() == "" ||
						bcmsAnimals.Rows[i]["DOB"].ToString().Trim() == "---")
					{
						dob = Conversion.StringToDate("01/01/1960");
					}
					else
					{
						try
						{
							dob = Conversion.StringToDate(bcmsAnimals.Rows[i]["DOB"].ToString().Trim());
						}
						catch(Exception er)
						{
							throw new Exception("Dob not recognised " + bcmsAnimals.Rows[i]["DOB"].ToString().Trim() + ":",er);
						}
					}
					try
					{
						indate = Conversion.StringToDate(bcmsAnimals.Rows[i]["InDate"].ToString().Trim());
					}
					catch(Exception er)
					{
						throw new Exception("In date not recognised",er);
					}
					// Arguments are passed in the constructor's order: GenDamNo, tag, sex,
					// SurDamNo, sire, breed, herd ID, DOB and in date.
					Animal anAnimal = new Animal(Gdam,
												tag,
												sex,
												Sdam,
												sire,
												breed,
												pInternalHerdID,
												dob,
												indate);

					convertedHerd.AddToHerd(anAnimal);
				}
			}
		}
		/// <summary>
		/// Reloads the cache and, for each local animal with a blank dam, copies GenDamNo from the
		/// cached row with the same AnimalNumber. A dam is copied only when exactly one cached row
		/// matches. All updates are written in one transaction, and the number of updated animals
		/// is returned.
		/// </summary>
		public int LoadMissingDams(long pHerdID)
		{
			ArrayList outDated = new ArrayList();
			//Load the herd
			this.loadHerd();
			Herd aHerd = new Herd(pHerdID);
			DataTable bcmsAnimals = this.bcmsHerdDs.Tables["BcmsImportTable"];
			DataSet ds = aHerd.ListAllHerd();
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
			{
				DataRow row = ds.Tables[0].Rows[i];
				if(row["DamNationalID"].ToString().Trim() == "")
				{
					DataView dv = new DataView(bcmsAnimals);
					// Single quotes are doubled for the RowFilter literal, so a tag such as O'1
					// becomes 'O''1'.
					dv.RowFilter = string.Format("AnimalNumber = '{0}'",row["NationalID"].ToString().Trim().Replace("'","''"));
					if(dv.Count == 1)
					{
						Animal a = new Animal((long)row["InternalAnimalID"]);
						a.DamNationalID = dv[0]["GenDamNo"].ToString().Trim();
						outDated.Add(a);			
					}
				}
			}
			DataAccess da = new DataAccess();
			da.StartTransaction();
			for(int i =0;i<outDated.Count;i++)
			{
				((Animal)outDated[i]).UpdateDatabaseTransaction(da);
			}
			da.CommitTransaction();
			return outDated.Count;
		}

		private bool loadHerd()
		{
			// A repeated load is only logged; the service is queried again into the same table.
			if(this.herdLoadedInCache)
			{
				new Utilities.ErrorLog(new Exception(),"Attempt to load cache again");
			}

			// The cached table is passed by ref so GetHerdList fills the table already held in
			// bcmsHerdDs.
			CTSWebServiceInterface ws = new CTSWebServiceInterface(username, password, holdingNo);
            System.Data.DataTable dataTable = this.bcmsHerdDs.Tables["BcmsImportTable"];	
			ws.GetHerdList(ref dataTable);

			this.herdLoadedInCache = true;
			return true;
		}

		private void makeBcmsTable()
		{
			// Every column is a string so the service values are kept as received; convertToFwHerd
			// and LoadMissingDams parse them. There is no key, so duplicate AnimalNumbers can
			// exist, which is why LoadMissingDams requires exactly one match.
			DataTable herdTable = new DataTable("BcmsImportTable");
		
			DataColumn animalNumber = new DataColumn("AnimalNumber", typeof(string));
			DataColumn col = new DataColumn("Col",typeof(string));  
			DataColumn brd = new DataColumn("Brd",typeof(string));  
			DataColumn sex = new DataColumn("Sex",typeof(string));  
			DataColumn dob = new DataColumn("DOB",typeof(string));  
			DataColumn inDate = new DataColumn("InDate",typeof(string));
			DataColumn gDam = new DataColumn("GenDamNo",typeof(string));
			DataColumn sDam = new DataColumn("SurDamNo",typeof(string));
			DataColumn sire = new DataColumn("Sire",typeof(string));

			herdTable.Columns.Add(animalNumber);
			herdTable.Columns.Add(col);
			herdTable.Columns.Add(brd);
			herdTable.Columns.Add(sex);
			herdTable.Columns.Add(dob);
			herdTable.Columns.Add(inDate);
			herdTable.Columns.Add(gDam);
			herdTable.Columns.Add(sDam);
			herdTable.Columns.Add(sire);
			
			bcmsHerdDs.Tables.Add(herdTable);
		}

		private void loadHerdDataSet(ArrayList pHerd)
		{		
		}
	}
}
