/*
 * Reads one herd's comma-separated milk-recording export, in which the trimmed first field of each
 * line is a record code, and turns it into milk recordings, lactation records, breeding events,
 * eartag/freeze brand rows, evaluation rows and sire rows. The constructor picks the file for the
 * information source, may switch to a fallback file, and checks the herd number against the first
 * C1 line. Each Load method re-reads the whole file from the start and fills private lists and the
 * public counters. WriteAll or WriteAllNoDelete then saves those lists in one database
 * transaction, so the Load calls must come first. LoadBreedingInfo saves its own events, and the
 * Build methods return or fill DataTables without touching the lists.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using DatabaseInteraction;
using Utilities;
using System.Globalization;

using AnimalManager;
using LifecycleManager;
using MilkRecordManager;

namespace ExternalInterfaceManager
{
	public class TorrovelDataStream
	{
		/// <summary>
		/// The information source enum stored as an int; passed to MilkRecording.SetValues and
		/// compared with 1 to choose the cell count column of S3 lines.
		/// </summary>
		private int infoSource;
		/// <summary>
		/// Full path of the file that every reader opens; verifyTorrovelHerdNumber may replace it
		/// with the cdl.dat path.
		/// </summary>
		private string fileName;
		private long internalHerdID;
		/// <summary>
		/// MilkRecording objects from HD/HE line pairs, at most one per test date, saved by
		/// WriteAll or WriteAllNoDelete.
		/// </summary>
		private System.Collections.ArrayList milkRecordingList; 
		/// <summary>
		/// One CurrentLactationAnimalInfo for each resolved animal whose S1 block reached an SX
		/// line.
		/// </summary>
		private System.Collections.ArrayList currentLactationAnimalInfoList;
		/// <summary>
		/// One CurrentLactationMilkTest for each S3 line inside a resolved S1 block.
		/// </summary>
		private System.Collections.ArrayList currentLactationMilkTestList; 
		/// <summary>
		/// CompletedLactationInfo objects built from L1 to L5 line groups by
		/// LoadCompletedLactationInfo.
		/// </summary>
		private System.Collections.ArrayList completedLactationInfoList;
		private System.IFormatProvider dateCulture = new CultureInfo("en-US", true);
		private string[] dateFormats =  new string[1] {"d"};
		
		#region Consts

		/// <summary>
		/// Each code is compared with the trimmed first comma-separated field of a line to decide
		/// how the rest of that line, and often the lines after it, are read.
		/// </summary>
		private const string HD = "HD";
		private const string HE = "HE";
		private const string S1 = "S1"; 
		private const string S3 = "S3"; 
		private const string S5 = "S5"; 
		private const string S4 = "S4"; 
		private const string SX = "SX"; 
		private const string C1 = "C1"; 
		private const string C2 = "C2"; 
		private const string C3 = "C3"; 
		private const string C4 = "C4"; 
		private const string C5 = "C5"; 
		private const string L1 = "L1"; 
		private const string L2 = "L2"; 
		private const string L3 = "L3"; 
		private const string L4 = "L4"; 
		private const string L5 = "L5"; 
		private const string L6 = "L6"; 
		private const string B1 = "B1"; 
		private const string SC = "SC"; 
		/// <summary>
		/// A date field holding this value is treated as having no date, and is skipped before it
		/// reaches getDate where the code checks for it.
		/// </summary>
		private const string NULL_DATE = "000000";
		/// <summary>
		/// Compared with field 12 of an S5 line; only when they match are the extra calf fields
		/// added to the birth event text.
		/// </summary>
		private const string LIVE = "0";
		#endregion


		/// <summary>
		/// Counters that the Load methods only ever increment and never reset, so loading twice
		/// adds to them. MilkRecordings counts recordings kept after date de-duplication, MilkTests
		/// counts S3 lines, and CowsTested counts animals added to the current lactation list.
		/// </summary>
		public int MilkRecordings;
		public int MilkTests;
		public int CowsTested;
		/// <summary>
		/// Starts at the DateTime default and only moves forward, ending at the latest HD test date
		/// read.
		/// </summary>
		public System.DateTime LatestDate;

		/// <summary>
		/// fileName must be set before verifyTorrovelHerdNumber runs, because that check reads the
		/// file. A failed check is only logged, and the object stays usable for loading.
		/// </summary>
		public TorrovelDataStream(eInformationSourceType pInfo, string pDirectoryName, long pInternalHerdID, string pTorrovelHerdNumber)
		{
			infoSource = (int)pInfo;
			// Any other source keeps DsMember.dat; TORROVEL and QMMS each get their own file name.
			string fn = "DsMember.dat";
			if (pInfo == MilkRecordManager.eInformationSourceType.TORROVEL)
			{
				fn = "DSMEMBER.DAT";
			}
			else if (pInfo == eInformationSourceType.QMMS)
			{
				fn =  "gattling.csv";
			}

			// The directory and file name are joined with a forward slash.
			fileName = pDirectoryName + "/" + fn;
			internalHerdID = pInternalHerdID;
			milkRecordingList = new System.Collections.ArrayList(); 
			currentLactationAnimalInfoList = new System.Collections.ArrayList(); 
			currentLactationMilkTestList = new System.Collections.ArrayList(); 
			completedLactationInfoList = new System.Collections.ArrayList();

			if (!verifyTorrovelHerdNumber(pTorrovelHerdNumber, pDirectoryName))
			{
				string d = string.Format("TORROVEL Herd Nos not matching, TORROVEL no is {0}, herd ID is {1}", pTorrovelHerdNumber, internalHerdID); 
				ErrorLog er = new ErrorLog(new Exception(), d);
			}


		}

		/// <summary>
		/// Decides from the first C1 line only: the herd number must equal fields 1, 2 and 3
		/// trimmed and joined. Returns false if the file has no C1 line, or if neither file exists.
		/// </summary>
		private bool verifyTorrovelHerdNumber(string pTorrovelHerdNumber, string pDirectoryName)
		{
			bool verified = false;
			if (File.Exists(fileName))
			{
				StreamReader sr = File.OpenText(fileName); 
				String line; 
				while ((line = sr.ReadLine()) != null)    
				{
					string[] param = line.Split(",".ToCharArray()); 
					if (param[0].Trim() == TorrovelDataStream.C1)
					{ 
						// Example: fields " 12", "345 " and "6" make "123456", which must match
						// pTorrovelHerdNumber exactly.
						if(pTorrovelHerdNumber == param[1].Trim() + param[2].Trim() + param[3].Trim())
						{
							verified = true;
						}
						// Stops at the first C1 line whether or not it matched, so later C1 lines
						// never count.
						break;
					}
				}
			}
			else if (File.Exists(pDirectoryName + "/cdl.dat"))
			{
				fileName = pDirectoryName + "/cdl.dat";
				StreamReader sr = File.OpenText(fileName);
				verified = true;
			}
			return verified;
		}

		/// <summary>
		/// Parses a yymmdd field as year 2000+yy, and falls back to 1900+yy when that year is later
		/// than the current one. Example: "050317" gives 17 March 2005, and "991231" first gives
		/// 2099, which is too late, so it becomes 31 December 1999.
		/// </summary>
		private System.DateTime getDate(string pDate)
		{
			// The year is parsed outside the try, so a non-numeric year throws out to the caller
			// instead of being logged.
			int pDYear = Int32.Parse(pDate.Substring(0, 2));
			System.DateTime retVal = new System.DateTime(0);
			try
			{
				retVal = new System.DateTime(2000 + pDYear, System.Convert.ToInt32(pDate.Substring(2,2)), System.Convert.ToInt32(pDate.Substring(4,2)), 0,0,0);
				// -1 year millenium thing
				if (retVal.Year > System.DateTime.Now.Year)
				{
					retVal = new System.DateTime(1900 + pDYear, System.Convert.ToInt32(pDate.Substring(2,2)), System.Convert.ToInt32(pDate.Substring(4,2)), 0,0,0);
				}

			}
			catch (Exception e)
			{
				// An invalid month or day, including "000000", is logged here and the method
				// returns DateTime(0), which is 1 January of year 1.
				string d = string.Format("Dont recognise date " + pDate); 
				ErrorLog er = new ErrorLog(e, d);
			}
			
			return retVal;
		}

		/// <summary>
		/// Same parsing and fallback as the one-argument overload; the extra text, which callers
		/// fill with the freeze brand number, is only added to the logged message.
		/// </summary>
		private System.DateTime getDate(string pDate, string debug)
		{
			int pDYear = Int32.Parse(pDate.Substring(0, 2));
			System.DateTime retVal = new System.DateTime(0);
			try
			{
				retVal = new System.DateTime(2000 + pDYear, System.Convert.ToInt32(pDate.Substring(2,2)), System.Convert.ToInt32(pDate.Substring(4,2)), 0,0,0);
				// -1 year millenium thing
				if (retVal.Year > System.DateTime.Now.Year)
				{
					retVal = new System.DateTime(1900 + pDYear, System.Convert.ToInt32(pDate.Substring(2,2)), System.Convert.ToInt32(pDate.Substring(4,2)), 0,0,0);
				}

			}
			catch (Exception e)
			{
				string d = string.Format("Dont recognise date " + pDate + "Debug string is " + debug); 
				ErrorLog er = new ErrorLog(e, d);
			}
			
			return retVal;
		}

		/// <summary>
		/// Blank fields and the few literal tokens listed here give 0 without logging. Any other
		/// text that is not an integer is logged and also gives 0, so callers cannot tell a real 0
		/// from a bad field.
		/// </summary>
		private int getInt(string pString)
		{
			int retValue = 0;
			if (pString.Trim() != "" && pString.Trim() != "0-2" && pString.Trim() != "A1" && pString.Trim() != "0-3" && pString.Trim() != "0-7")
			{
				try
				{
					retValue = Int32.Parse(pString.Trim());
				}
				catch (Exception e)
				{
					string d = string.Format("Dont recognise integer " + pString.Trim()); 
					ErrorLog er = new ErrorLog(e, d);
				}
			}
			return retValue;
		}

		/// <summary>
		/// Blank fields give 0, and text that cannot be parsed is logged and gives 0.
		/// </summary>
		private double getDouble(string pString)
		{
			double retValue = 0;
			if (pString.Trim() != "")
			{
				try
				{
					retValue = Double.Parse(pString.Trim());
				}
				catch (Exception e)
				{
					string d = string.Format("Dont recognise double " + pString.Trim()); 
					ErrorLog er = new ErrorLog(e, d);
				}
			}
			return retValue;
		}

		/// <summary>
		/// Builds one MilkRecording per HD line, using the HE line that must follow it. If the list
		/// is already filled, that is only logged, and the new recordings are appended to the
		/// existing ones.
		/// </summary>
		public bool LoadMilkRecordingList()
		{
			ArrayList dates = new ArrayList();
			if (milkRecordingList.Count != 0)
			{
				Exception e = new Exception();
				string d = string.Format("Milk Recording List already loaded");
				ErrorLog er = new ErrorLog(e, d);
			}

			string debug = "Corrupt data reading Milk Record";
			StreamReader sr = File.OpenText(fileName);
			String input; 
			while ((input = sr.ReadLine()) != null)    
			{
				string[] param = input.Split(",".ToCharArray()); 
				// Lines with any other code are passed over; only HD lines and the line read
				// straight after them are used.
				if (param[0].Trim() == TorrovelDataStream.HD)
				{
					// The HE line is taken directly from the reader, so it is consumed here and
					// never reaches the outer loop's code check.
					string line2 = sr.ReadLine();
					if (line2 == null)
					{
						new ErrorLog(new Exception(), debug);
					}

					string[] param2 = line2.Split(",".ToCharArray());
					if (param2[0].Trim() != TorrovelDataStream.HE)
					{
						new ErrorLog(new Exception(), debug);
					}

					//milkrecord object
					int pNumMilkCows = 0;
					try
					{
						// If field 12 is missing or not an integer, the milking cow count stays 0
						// instead of failing the recording.
						pNumMilkCows = Int32.Parse(param[12].Trim());
					}
					catch{}
					System.DateTime temp = getDate(param[1].Trim());
					MilkRecording mr = new MilkRecording(temp, internalHerdID);
					try
					{
						// LatestDate moves forward before SetValues runs, so a date still counts
						// even if its values then fail to parse.
						if (this.LatestDate < temp)
						{
							this.LatestDate = temp;
						}
						// The raw integers are scaled by the fixed divisors shown. Example: a
						// field 7 of "325" becomes 32.5, and a field 8 of "41500" becomes 4.15. A
						// parse failure anywhere here is logged, and the recording is still kept
						// with whatever values it already had.
						mr.SetValues(Int32.Parse(param[2].Trim()), Int32.Parse(param[4].Trim()), Int32.Parse(param[5].Trim()), Int32.Parse(param[6].Trim()), Double.Parse(param[7].Trim())/10, Double.Parse(param[8].Trim())/10000, 
							Double.Parse(param[9].Trim())/10000, Double.Parse(param[10].Trim())/10000, Int32.Parse(param[11].Trim()), pNumMilkCows, getInt(param[13]), Int32.Parse(param2[1].Trim()), Double.Parse(param2[2].Trim())/100, 
							Double.Parse(param2[3].Trim())/100, Double.Parse(param2[4].Trim())/100, Int32.Parse(param2[5].Trim()),
  							this.infoSource);
					}
					catch (Exception f)
					{
						new ErrorLog(f, "Problem Setting data for test date " + param[1].Trim());
					}
					// Only the first HD line for a given test date is kept. The dates list is
					// local, so this de-duplication does not cover recordings from an earlier
					// call.
					if (!dates.Contains(temp))
					{
						milkRecordingList.Add(mr);
						MilkRecordings++;
					}
					dates.Add(temp);
				}

			}
			sr.Close();
			return true;
		}

		/// <summary>
		/// For each S1 line with field 1 equal to "0", resolves the animal and then reads the lines
		/// that follow as that animal's block until an SX line ends it. S3 lines add milk tests, S5
		/// sets the calving date, and SX fills the totals and adds the animal.
		/// </summary>
		public bool LoadCurrentLactationList()
		{
			if (currentLactationAnimalInfoList.Count != 0 || currentLactationMilkTestList.Count != 0 )
			{
				Exception e = new Exception();
				string d = string.Format("Current Lactation Lists already loaded");
				ErrorLog er = new ErrorLog(e, d);
			}

			//milk test info
			string debug = "Corrupt data reading current lactation milk tests";
			StreamReader sr = File.OpenText(fileName);
			String input; 
			while ((input = sr.ReadLine()) != null)    
			{
				//lets just look at S1's , leave anyone with a left herd date
				string[] param = input.Split(",".ToCharArray()); 
				// S1 lines whose field 1 is not "0" are skipped along with their block, because
				// the outer loop ignores every line that is not S1.
				if (param[0].Trim() == TorrovelDataStream.S1 && param[1].Trim() == "0") 
				{
					long aId = 0;
					string fbNo = param[2].Trim();
					// Tries three forms of the freeze brand number in turn. Example: "0042" is
					// tried as "42", then "042", then "s42". A failed parse or lookup leaves aId
					// at 0 and moves on to the next form.
					try
					{
						aId = Animal.GetInternalIDFromFb(Int32.Parse(fbNo).ToString(), this.internalHerdID);
					}
					catch(Exception)
					{
					}
					if (aId == 0)
					{
						try
						{
							aId = Animal.GetInternalIDFromFb("0" + Int32.Parse(fbNo).ToString(), this.internalHerdID);
						}
						catch(Exception)
						{
						}
					}

                                        
					if (aId == 0)
					{
						try
						{
							aId = Animal.GetInternalIDFromFb("s" + Int32.Parse(fbNo).ToString(), this.internalHerdID);
						}
						catch
						{
						}
					}
					// For an animal that cannot be resolved, its S3/S5/SX lines are left to the
					// outer loop, which ignores them.
					if (aId != 0)
					{
                        

						//animal object
						CurrentLactationAnimalInfo cli = new CurrentLactationAnimalInfo(aId);
						cli.LactationNumber = getInt(param[5].Trim());
						cli.Complete305 = getInt(param[8].Trim());
						// The previous calving date is set only when field 9 is not NULL_DATE;
						// otherwise it keeps its default.
						if (param[9].Trim() != TorrovelDataStream.NULL_DATE)
						{
							cli.PrevCalfDate = getDate(param[9].Trim());
						}
						cli.DryDays = getInt(param[14].Trim());
						cli.InternalHerdID = this.internalHerdID;
						bool calvingDone = false;
						bool dryDone = false;

						// This inner loop reads from the same reader, so the lines it consumes are
						// never seen by the outer loop. If no SX line follows, it runs to the end
						// of the file and the animal is never added.
						while ((input = sr.ReadLine()) != null)    
						{
							if (input == null)
							{
								new ErrorLog(new Exception(), debug + " No line after S1 " + fbNo);
							}

							//milk test object
							string[] param2 = input.Split(",".ToCharArray());
							string recode = param2[0].Trim();
							switch(recode)
							{
								
								case TorrovelDataStream.S3:
									int pCc = 0;
									// The cell count comes from field 11 when infoSource is 1, and
									// from field 10 for every other source.
									if (this.infoSource == 1)
									{
										pCc = Int32.Parse(param2[11].Trim());
									}
									else
									{
										pCc = Int32.Parse(param2[10].Trim());
									}
									CurrentLactationMilkTest clt = new CurrentLactationMilkTest(aId);
									clt.RecordingDate = getDate(param2[1].Trim());
									clt.EstResInd = getInt(param2[2].Trim());
									clt.TimesMilked = getInt(param2[3].Trim());
									clt.ABSampInd = getInt(param2[4].Trim());
									// Example: a yield field of "254" is stored as 25.4, and a fat
									// field of "412" as 4.12.
									clt.MilkYield = Double.Parse(param2[5].Trim())/10;
									clt.ButterFat = Double.Parse(param2[6].Trim())/100;
									clt.Protein = Double.Parse(param2[7].Trim())/100;
									clt.Lactose = Double.Parse(param2[8].Trim())/100;
									clt.CellCount = pCc;
									clt.InternalHerdID = this.internalHerdID;
									currentLactationMilkTestList.Add(clt);
									MilkTests++;
									break;

								// A second S5 line in the same block is logged, and its date
								// overwrites the first.
								case TorrovelDataStream.S5:
									if (calvingDone)
									{
										new ErrorLog(new Exception(), debug + " S5 " + fbNo);
									}
									calvingDone = true;
									cli.ThisCalfDate = getDate(param2[1].Trim());						
									break;

								// Fills the totals with the same divide-by-10 or divide-by-100
								// scaling; only the FVR indicator is kept as raw text.
								case TorrovelDataStream.SX:
									if (dryDone)
									{
										new ErrorLog(new Exception(), debug + " SX " + fbNo);
									}
									dryDone = true;


									cli.TotalDays = Double.Parse(param2[1].Trim())/10;
									cli.TotalMilk = Double.Parse(param2[2].Trim())/10;
									cli.TotalFat = Double.Parse(param2[3].Trim())/100;
									cli.TotalProtein = Double.Parse(param2[4].Trim())/100;
									cli.TotalLactose = Double.Parse(param2[5].Trim())/100;
									cli.FatPercent = Double.Parse(param2[6].Trim())/100;
									cli.ProteinPercent = Double.Parse(param2[7].Trim())/100;
									cli.LactosePercent = Double.Parse(param2[8].Trim())/100;
									cli.TotalValue = Double.Parse(param2[9].Trim())/10;
									cli.AvePPL = Double.Parse(param2[10].Trim())/100;
									cli.FvrInd = param2[11].Trim();
									cli.AveCellCount = getInt(param2[12].Trim());
									break;									
							}
							// The SX line closes the animal's block, so the animal is added at
							// most once, and only after its totals are set.
							if (dryDone)
							{
								currentLactationAnimalInfoList.Add(cli);
								CowsTested++;
								break;
							}
						}
					}

				}

			}
			sr.Close();
			return true;
		}

		/// <summary>
		/// Reads lines as a state machine in which each L1 line starts a new animal. The L2, L4 and
		/// L5 lines that follow fill the current CompletedLactationInfo. The finished record is
		/// added when the next L1 line arrives or when the file ends.
		/// </summary>
		public bool LoadCompletedLactationInfo()
		{
			if (completedLactationInfoList.Count != 0)
			{
				Exception e = new Exception();
				string d = string.Format("Completed Lactation Lists already loaded");
				ErrorLog er = new ErrorLog(e, d);
			}

			string debug = "Corrupt data reading completed lactation info";
			StreamReader sr = File.OpenText(fileName);
			String input; 

			// These flags catch repeated L2, L4 and L5 lines within one animal's group; the code
			// also checks l1Set and l2Set before the final add at the end of the file.
			bool l1Set = false;
			bool l2Set = false;
			bool l4Set = false;
			bool l5Set = false;

			long aId = 0;
			string fbNo = "";
			// A placeholder so cli is never null; it is only ever added after an L1 line has
			// replaced it.
			CompletedLactationInfo cli = new CompletedLactationInfo();


			while ((input = sr.ReadLine()) != null)    
			{
				string[] param = input.Split(",".ToCharArray()); 
				switch (param[0].Trim())
				{
					// Before starting a new animal, the previous one is added if it was resolved.
					// A missing L2 line is logged but does not stop the add.
					case TorrovelDataStream.L1:
						if (aId != 0)
						{
							if (!l2Set)
							{
								new ErrorLog(new Exception(), debug + " l2 not set " + fbNo);
							}
							completedLactationInfoList.Add(cli);

							l1Set = false;
							l2Set = false;
							l4Set = false;
							l5Set = false;
							aId = 0;
						}
						// An L1 line whose field 1 is not "0" leaves aId at 0, so that animal's
						// L2, L4 and L5 lines are skipped.
						if (param[1].Trim() == "0")
						{
							fbNo = param[2].Trim();
							try
							{
								aId = Animal.GetInternalIDFromFb(Int32.Parse(fbNo).ToString(), this.internalHerdID);
							}
							catch
							{
							}
							if (aId == 0)
							{
								try
								{
									aId = Animal.GetInternalIDFromFb("0" + Int32.Parse(fbNo).ToString(), this.internalHerdID);
								}
								catch
								{
									// If the second lookup throws, this line is dropped. If it
									// returns 0 instead, a record is still built with aId 0, but
									// its L lines are skipped and the record is never added.
									continue;
								}
							}
							// The lactation number from field 3 is passed into the constructor. A
							// dry days value that cannot be parsed leaves the default in place.
							int lactationNumber = getInt(param[3].Trim());
							cli = new CompletedLactationInfo(aId, this.internalHerdID, lactationNumber);
							try
							{
								cli.DryDays = Int32.Parse(param[8].Trim());
							}
							catch
							{
							}
							l1Set = true;
						}
						break;

					case TorrovelDataStream.L2:
						if (aId == 0)
						{
							break;
						}
						if (l2Set)
						{
							new ErrorLog(new Exception(), debug + " l2 " + fbNo + completedLactationInfoList.Count.ToString());
						}
						l2Set = true;
						cli.CalfInterval = getInt(param[1].Trim());
						cli.CalfDate = getDate(param[3].Trim(), fbNo);
						break;

					case TorrovelDataStream.L4:
						if (aId == 0)
						{
							break;
						}
						if (l4Set)
						{
							new ErrorLog(new Exception(), debug + " l4 " + fbNo);
						}
						l4Set = true;
						
						// The field order here is not the same as the property order: days come
						// from field 7, and yield, fat, protein and lactose come from fields 3 to
						// 6.
						cli.Days = Double.Parse(param[7].Trim())/10;
						cli.Yield = Double.Parse(param[3].Trim())/10;
						cli.Fat = Double.Parse(param[4].Trim())/100;
						cli.Protein = Double.Parse(param[5].Trim())/100;
						cli.Lactose = Double.Parse(param[6].Trim())/100;
						if (param[10].Trim() != TorrovelDataStream.NULL_DATE)
						{
							cli.EndDate = getDate(param[10].Trim(), fbNo);
						}
						cli.EndReason = getInt(param[11].Trim());
						cli.NoTests = getInt(param[12].Trim());
						cli.AveCellCount = getInt(param[13].Trim());
						cli.CellsOverLimit = getInt(param[14].Trim());
						break;

					case TorrovelDataStream.L5:
						if (aId == 0)
						{
							break;
						}
						if (l5Set)
						{
							new ErrorLog(new Exception(), debug + " l5 " + fbNo);
						}
						l5Set = true;
						// Reads the same field positions as L4, but into the Nat properties.
						cli.NatDays = Double.Parse(param[7].Trim())/10;
						cli.NatYield = Double.Parse(param[3].Trim())/10;
						cli.NatFat = Double.Parse(param[4].Trim())/100;
						cli.NatProtein = Double.Parse(param[5].Trim())/100;
						cli.NatLactose = Double.Parse(param[6].Trim())/100;
						cli.NatEndDate = getDate(param[10].Trim());
						cli.NatEndReason = getInt(param[11].Trim());
						cli.NatNoTests = getInt(param[12].Trim());
						cli.NatAveCellCount = getInt(param[13].Trim());
						cli.NatCellsOverLimit = getInt(param[14].Trim());
						break;
				}		
			}
			// The last animal is only added if both its L1 and L2 lines were seen, which is
			// stricter than the add made when a later L1 line arrives.
			if (l2Set && l1Set)
			{
				completedLactationInfoList.Add(cli);
			}

			sr.Close();
			return true;
		}

		public DataTable BuildEarTagFreezeBrandList()
		{
			return BuildEarTagFreezeBrandList(false);
		}

		/// <summary>
		/// Returns one row per C1 line where field 4 is "0", or per every C1 line when
		/// pIncludeLeftAnimals is true. Each C1 line is expected to be followed by its C2, C3 and
		/// C4 lines.
		/// </summary>
		public DataTable BuildEarTagFreezeBrandList(bool pIncludeLeftAnimals)
		{
			// Create new DataTable and DataSource objects.
			DataTable table = new DataTable();

			table.Columns.Add("fb", typeof(string));
			table.Columns.Add("et", typeof(string));			
			table.Columns.Add("hbn", typeof(string));			
			table.Columns.Add("dam", typeof(string));			
			table.Columns.Add("damBreed", typeof(string));			
			table.Columns.Add("sire", typeof(string));			
			table.Columns.Add("sireBreed", typeof(string));			
			table.Columns.Add("sname", typeof(string));
			table.Columns.Add("lname", typeof(string));

			DataRow row;
			string debug = "Corrupt data reading freeze brand / eartag lists";
			StreamReader sr = File.OpenText(fileName);
			String input; 
			while ((input = sr.ReadLine()) != null)    
			{
				//lets just look at C1
				string[] param = input.Split(",".ToCharArray()); 
				// Because | binds tighter than &&, this reads as: code is C1 AND (field 4 is "0"
				// OR pIncludeLeftAnimals).
				if (param[0].Trim() == TorrovelDataStream.C1 && param[4].Trim() == "0"  | pIncludeLeftAnimals) 
				{
					//animal object
					row = table.NewRow();
					row[0] = param[5].Trim();		// fb
					// Rows whose freeze brand is "0000" are dropped. Their C2 to C4 lines then go
					// back to the outer loop, which ignores them.
					if (row["fb"].ToString().Trim() == "0000")
					{
						continue;				//dont use fb as is 
					}
					string fBNo = row["fb"].ToString();
					// When field 8 is "2", the eartag is field 7 and the next line is skipped
					// unread. When it is "1", field 7 is the herd book number and the eartag comes
					// from field 2 of the C2 line. Any other value reads no extra line, so the
					// next line read must be the C3 line.
					if (param[8].Trim() == "2")
					{
						row["et"] = param[7].Trim();	// eartag
						sr.ReadLine();
					}
					else if (param[8].Trim() == "1")
					{
						row["hbn"] = param[7].Trim();		// herd book no

						string line2 = sr.ReadLine();
						if (line2 == null)
						{
							new ErrorLog(new Exception(), debug + " No line after C1 " + fBNo);
						}
						string[] param2 = line2.Split(",".ToCharArray());
						if (param2[0].Trim() != TorrovelDataStream.C2)
						{
							new ErrorLog(new Exception(), debug + " No c2 line after C1 " + fBNo);
						}

						row["et"] = param2[2].Trim();	// eartag from c2
					}
					// The C3 and C4 lines are read straight from the reader; a wrong code is
					// logged, but its fields are still used.
					string[] param3 = sr.ReadLine().Split(",".ToCharArray());
					if (param3[0].Trim() != TorrovelDataStream.C3)
					{
						new ErrorLog(new Exception(), debug + " No c3 line after C1,C2 " + fBNo);
					}

					row["sname"] = param3[1].Trim();		// sname
					row["lname"] = param3[2].Trim();		// lname
					
					string[] param4 = sr.ReadLine().Split(",".ToCharArray());
					if (param4[0].Trim() != TorrovelDataStream.C4)
					{
						new ErrorLog(new Exception(), debug + " No c4 line after C3 " + fBNo);
					}
					row["sire"] = param4[2].Trim();
					row["sireBreed"] = param4[1].Trim();
					row["dam"] = param4[6].Trim();
					row["damBreed"] = param4[5].Trim();
					table.Rows.Add(row);
				}
			}
			sr.Close();
			return table;
		}


		/// <summary>
		/// Adds one row per living C1 line to the caller's table. That table must already have fb
		/// as column 0, plus et, BreedCode and the Pta columns. Every C1 line is assumed to be
		/// followed by its C2, C3, C4 and C5 lines in that order.
		/// </summary>
		public void BuildEvaluationData(ref DataTable pEvalTable)
		{
			DataRow row;
			string debug = "Corrupt data reading lists";
			StreamReader sr = File.OpenText(fileName);
			String input; 
			while ((input = sr.ReadLine()) != null)    
			{
				//lets just look at C1, living
				string[] param = input.Split(",".ToCharArray()); 
				if (param[0].Trim() == TorrovelDataStream.C1 && param[4].Trim() == "0") 
				{
					row = pEvalTable.NewRow();
					row[0] = param[5].Trim();		// fb
					if (row["fb"].ToString().Trim() == "0000")
					{
						continue;				//dont use fb as is 
					}
					string fBNo = row["fb"].ToString();
					

					// The next line is always consumed here, even when field 8 means the eartag is
					// on the C1 line itself.
					string line2 = sr.ReadLine();
					if (line2 == null)
					{
						new ErrorLog(new Exception(), debug + " No line after C1 " + fBNo);
					}

					//eartag or hbn
					if (param[8].Trim() == "2")
					{
						row["et"] = param[7].Trim();	// eartag
					}
					else if (param[8].Trim() == "1")
					{
						string[] param2 = line2.Split(",".ToCharArray());
						if (param2[0].Trim() != TorrovelDataStream.C2)
						{
							new ErrorLog(new Exception(), debug + " No c2 line after C1 " + fBNo);
						}
						row["et"] = param2[2].Trim();	// eartag from c2
					}

					//dotn need next 2 lines
					sr.ReadLine();
					sr.ReadLine();
					
					//the eval line
					string[] param3 = sr.ReadLine().Split(",".ToCharArray());
					if (param3[0].Trim() != TorrovelDataStream.C5)
					{
						new ErrorLog(new Exception(), debug + " No c5 line " + fBNo);
					}

					//updated, active
					if (param3[3].Trim() != TorrovelDataStream.NULL_DATE && param3[1].Trim() != "00")
					{
						// The evaluation columns are set only when the C5 date is not NULL_DATE
						// and the breed code is not "00". Otherwise the row is still added, with
						// those columns left at their defaults.
						row["PtaEvaluationDate"] = getDate(param3[3].Trim());
						row["BreedCode"] = Int32.Parse(param3[1].Trim());
						row["PtaMilk"] =  Double.Parse(param3[4].Trim());
						row["PtaFat"] =  Double.Parse(param3[5].Trim());
						row["PtaProtein"] =  Double.Parse(param3[6].Trim());
						row["PtaFatPercent"] =  Double.Parse(param3[7].Trim());
						row["PtaProteinPercent"] =  Double.Parse(param3[8].Trim());
						row["PtaReliability"] =  Double.Parse(param3[9].Trim());
					}

					// add row now
					pEvalTable.Rows.Add(row);
				}
			}

			sr.Close();
			return;
		}

		/// <summary>
		/// Runs one transaction in two phases. First it deletes the stored data matching every
		/// loaded lactation item. Then it writes all four lists. The deletes must come first so
		/// that re-imported records replace the stored ones instead of sitting beside them.
		/// </summary>
		public void WriteAll()
		{
			//spacs hack to write quickly!
			DataAccess da = new DataAccess();
			da.StartTransaction();

			// Each animal's current lactation info is removed in full, but milk tests are removed
			// only for the exact animal and recording date being imported.
			for (int i = 0; i < currentLactationAnimalInfoList.Count; i++)
			{
				CurrentLactationAnimalInfo cli = (CurrentLactationAnimalInfo)currentLactationAnimalInfoList[i];
				cli.RemoveAllAnimalFromDatabaseTransaction(da);
			}		

			for (int i = 0; i < currentLactationMilkTestList.Count; i++)
			{
				CurrentLactationMilkTest clt = (CurrentLactationMilkTest)currentLactationMilkTestList[i];
				clt.RemoveAnimalFromDatabaseTransactionByDate(da, clt.InternalAnimalID, clt.RecordingDate);
			}		

			for (int i = 0; i < completedLactationInfoList.Count; i++)
			{
				CompletedLactationInfo clt = (CompletedLactationInfo)completedLactationInfoList[i];
				clt.RemoveAllAnimalFromDatabaseTransaction(da);
			}		

			// A milk recording is updated in place when EntryExists is true and inserted
			// otherwise, so it has no delete step.
			for (int i = 0; i < milkRecordingList.Count; i++)
			{
				MilkRecording mr = (MilkRecording)milkRecordingList[i];
				if (mr.EntryExists)
				{
					mr.UpdateDatabaseTransaction(da);
				}
				else
				{
					mr.AddToDatabaseTransaction(da);
				}
			}

			// The inserts run only after all the deletes, all inside the transaction that is
			// committed below.
			for (int i = 0; i < currentLactationAnimalInfoList.Count; i++)
			{
				CurrentLactationAnimalInfo cli = (CurrentLactationAnimalInfo)currentLactationAnimalInfoList[i];
				cli.AddToDatabaseTransaction(da);
			}		

			for (int i = 0; i < currentLactationMilkTestList.Count; i++)
			{
				CurrentLactationMilkTest clt = (CurrentLactationMilkTest)currentLactationMilkTestList[i];
				clt.AddToDatabaseTransaction(da);
			}		

			for (int i = 0; i < completedLactationInfoList.Count; i++)
			{
				CompletedLactationInfo clt = (CompletedLactationInfo)completedLactationInfoList[i];
				clt.AddToDatabaseTransaction(da);
			}		
			

			// Nothing is committed until every delete and insert has run.
			da.CommitTransaction();
			return;
		}

		/// <summary>
		/// Clears every stored milk recording for the herd, then inserts all four lists in one
		/// transaction. Current and completed lactation records already in the database are not
		/// deleted first.
		/// </summary>
		public void WriteAllNoDelete()
		{
			//speed hack to write quickly!
			DataAccess da = new DataAccess();
			da.StartTransaction();

			// This MilkRecording is built from the herd ID alone and is used only to remove every
			// recording of the herd.
			MilkRecording mr = new MilkRecording(internalHerdID);
			mr.RemoveAllHerdFromDatabaseTransaction(da);


			CurrentLactationAnimalInfo cli = new CurrentLactationAnimalInfo();


			CurrentLactationMilkTest clt = new CurrentLactationMilkTest();


			CompletedLactationInfo cmt = new CompletedLactationInfo();



			// The mr, cli, clt and cmt variables declared above are simply overwritten with each
			// list item.
			for (int i = 0; i < milkRecordingList.Count; i++)
			{
				mr = (MilkRecording)milkRecordingList[i];
				mr.AddToDatabaseTransaction(da);
			}

			for (int i = 0; i < currentLactationAnimalInfoList.Count; i++)
			{
				cli = (CurrentLactationAnimalInfo)currentLactationAnimalInfoList[i];
				cli.AddToDatabaseTransaction(da);
			}		

			for (int i = 0; i < currentLactationMilkTestList.Count; i++)
			{
				clt = (CurrentLactationMilkTest)currentLactationMilkTestList[i];
				clt.AddToDatabaseTransaction(da);
			}		

			for (int i = 0; i < completedLactationInfoList.Count; i++)
			{
				cmt = (CompletedLactationInfo)completedLactationInfoList[i];
				cmt.AddToDatabaseTransaction(da);
			}		


			da.CommitTransaction();
			return;
		}

		/// <summary>
		/// Scans each resolved S1 block and, depending on pType, builds birth, AI service, scan or
		/// dry-off events. The events are written in one transaction after the file is closed, and
		/// the method returns how many events it created.
		/// </summary>
		public int LoadBreedingInfo(eBreedingEventType pType)
		{
			string debug = "Corrupt data reading current lactation breed info";
			StreamReader sr = File.OpenText(fileName);
			String input; 
			ArrayList breedEventList = new ArrayList();
			while ((input = sr.ReadLine()) != null)    
			{
				//lets just look at S1's , leave anyone with a left herd date
				string[] param = input.Split(",".ToCharArray()); 
				if (param[0].Trim() == TorrovelDataStream.S1 && param[1].Trim() == "0") 
				{

					long aId = 0;
					string fbNo = param[2].Trim();
					// This only tries the plain and "0"-prefixed forms of the freeze brand number.
					// A lookup that throws, or a final aId of 0, skips the animal, and its block
					// lines are then ignored by the outer loop.
					try
					{
						aId = Animal.GetInternalIDFromFb(Int32.Parse(fbNo).ToString(), this.internalHerdID);
					}
					catch
					{
						continue;
					}
					if (aId == 0)
					{
						try
						{
							aId = Animal.GetInternalIDFromFb("0" + Int32.Parse(fbNo).ToString(), this.internalHerdID);
						}
						catch
						{
							continue;
						}
						if (aId == 0)
						{
							continue;
						}
					}

					// The lactation number from the S1 line is passed to every birth event in this
					// block.
					int temp_lact_no = getInt(param[5].Trim());

					bool calvingDone = false;
					bool dryDone = false;

	
					while ((input = sr.ReadLine()) != null)    
					{
						if (input == null)
						{
							new ErrorLog(new Exception(), debug + " No line after S1 " + fbNo);
						}

						string[] param2 = input.Split(",".ToCharArray());
						string recode = param2[0].Trim();
						switch(recode)
						{
								
							case TorrovelDataStream.S5:
								if (calvingDone)
								{
									new ErrorLog(new Exception(), debug + " S5 " + fbNo);
								}
								calvingDone = true;
								// Example: sex "F", blank remarks and calving ease "1" give
								// "F,,1". The live indicator, calf indicator and body weight are
								// appended only when field 12 equals LIVE.
								if (pType == eBreedingEventType.Birth)
								{
									string pRemarks = param2[5].Trim();
									string pBwCalfInd = param2[10].Trim();
									string pSex = param2[4].Trim();
									string pLiveInd = param2[9].Trim();
									string pDystoInd = param2[8].Trim();
									string pBodyWeight = param2[14].Trim();
									// A field of all zeros is treated as empty before it goes into
									// the event text.
									if(pRemarks == "000000000000")
									{
										pRemarks = "";
									}
									if(pBwCalfInd == "000000000000")
									{
										pBwCalfInd = "";
									}
									System.DateTime bDate = getDate(param2[1].Trim()); 
									string calfInfo = pSex + "," + pRemarks + "," +  pDystoInd;
									if (param2[12].Trim() == TorrovelDataStream.LIVE)
									{
										calfInfo = calfInfo + "," + pLiveInd + "," + pBwCalfInd + "," +  pBodyWeight;
									}
									//added temp_lact_no - check for incomplete lactation sheets int
									BreedingEvent be = new BreedingEvent(eBreedingEventType.Birth); 
									be.AddTORROVELHistoricBirthEvent(aId, bDate, calfInfo, temp_lact_no);
									breedEventList.Add(be);
								}
								break;

							case TorrovelDataStream.S4:
								// Inside the switch, continue moves on to the next line of this
								// block. S4 lines are used only for AI service and scan imports,
								// and lines with a NULL_DATE date are skipped.
								if (pType != eBreedingEventType.AIService && pType != eBreedingEventType.Scan)
								{
									continue;
								}
								if (param2[1].Trim() == TorrovelDataStream.NULL_DATE)
								{
									continue;
								}
								System.DateTime evDate = getDate(param2[1].Trim()); 
								// Example: field 5 "BOLTON" and field 4 "01" give "BOLTON(01)".
								string sireInfo = param2[5].Trim() + "(" + param2[4].Trim() + ")";
								// A non-numeric field 9 throws out of this method.
								int retInd = Int32.Parse(param2[9].Trim());
								if (pType == eBreedingEventType.AIService)
								{
									BreedingEvent be = new BreedingEvent(eBreedingEventType.AIService); 
									be.AddTORROVELHistoricAIEvent(aId, evDate, sireInfo, retInd);
									breedEventList.Add(be);
								}
								else if (retInd > 0)
								{
									// A scan event is created only when field 9 is positive and
									// the most recent service returned for the animal falls on the
									// same day as this line.
									System.DateTime dateOfLastService = BreedingEvent.FindMostRecentService(aId).DoneDate; 
									if (dateOfLastService.Date == evDate.Date)
									{
										BreedingEvent be = new BreedingEvent(eBreedingEventType.Scan);
										string notInCalf = "No";
										if (retInd == 2)
										{
											notInCalf = "Yes";
										}
										// The scan is dated 35 days after the service. Example: a
										// service on 1 March gives a scan on 5 April. A field 9
										// value of 2 gives "Yes", and any other positive value
										// gives "No".
										be.AddScanEvent(aId, evDate.AddDays(35).ToShortDateString(), "From Milk Records", "", notInCalf, "", "5", "0", true);
										breedEventList.Add(be);
									}
								}
								break;

							// Only a dry-off import uses SC lines; the date is passed as a short
							// date string in the current culture.
							case SC:
								if (pType != eBreedingEventType.DryOff)
								{
									continue;
								}
								System.DateTime ddate = getDate(param2[1].Trim()); 
								BreedingEvent ddBe = new BreedingEvent(eBreedingEventType.DryOff); 
								ddBe.AddDryOffEvent(aId, 0, ddate.ToShortDateString(), "", "", "From Milk Records", true);
								breedEventList.Add(ddBe);
								break;

							// The SX line ends this animal's block here as well, after a repeat SX
							// line in the same block has been logged.
							case TorrovelDataStream.SX:
								if (dryDone)
								{
									new ErrorLog(new Exception(), debug + " SX " + fbNo);
								}
								dryDone = true;
								break;	
						}
						if (dryDone)
						{
							break;
						}
					}
				}
			}
			sr.Close();

			// Events are saved only after the whole file has been read, and are committed together
			// in one transaction.
			DataAccess da = new DataAccess();
			da.StartTransaction();
			for (int i = 0; i < breedEventList.Count; i++)
			{
				BreedingEvent be = (BreedingEvent)breedEventList[i];
				be.AddToDatabaseTransaction(da);
			}		
			da.CommitTransaction();
			return breedEventList.Count;
		}

		/// <summary>
		/// Returns one row per B1 line, holding the sire name, prefix, herd book number and breed
		/// code.
		/// </summary>
		public DataTable BuildSireList()
		{
			// Create new DataTable and DataSource objects.
			DataTable table = new DataTable();

			table.Columns.Add("SireName", typeof(string));
			table.Columns.Add("HBN", typeof(string));			
			table.Columns.Add("BreedCode", typeof(Int32));
			table.Columns.Add("SrCode", typeof(string));
			table.Columns.Add("Prefix", typeof(string));
	
			StreamReader sr = File.OpenText(fileName);
			String input; 
			while ((input = sr.ReadLine()) != null)    
			{
				
				string[] param = input.Split(",".ToCharArray()); 
				if (param[0].Trim() == TorrovelDataStream.B1) 
				{
					DataRow row = table.NewRow();
					row["SireName"] = param[3].Trim();
					row["Prefix"] = param[4].Trim();
					row["HBN"] = param[2].Trim();
					try
					{
						// getInt gives 0 for a blank or unreadable breed code.
						row["BreedCode"] = getInt(param[1].Trim());
					}
					catch
					{
						row["BreedCode"] = 1;
					}
					table.Rows.Add(row);
				}
			}
			sr.Close();
			return table;
		}
		
	}
}
