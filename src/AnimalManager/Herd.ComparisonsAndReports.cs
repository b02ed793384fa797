#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using DatabaseInteraction;
using Utilities;

#endregion

namespace AnimalManager
{
	#region Herd Class
	/// <summary>
	///  Description: Class to manage Herds and Animals. Contains an array
	///  of animals and can build the herd
	/// </summary>
	public partial class Herd
	{
		public void LoadHerdAnimalsFromDatabase()
		{
			int i;
			// Only animals that are not superseded and are live are loaded.
			string whereClause = string.Format("Superceded = '{0}' AND State = '{1}'",
				0, (int) eAnimalState.Live);

			DataAccess dat = new DataAccess();
			dat.LoadDatabaseTable("InternalHerdID", internalHerdID, whereClause, 
				"Animal");
			int nrows = dat.ds.Tables[0].Rows.Count;
						
			Animal tempAnimal;

			for(i = 0; i < nrows; i++)
			{
				tempAnimal = new Animal(
					Int64.Parse(dat.ds.Tables[0].Rows[i]["InternalAnimalID"].ToString()),
					internalHerdID);

				// Load the Breeding info
				tempAnimal.LoadFromDatabase();

				// Add to the herd
				this.herdArray.Add(tempAnimal);
			}
		}

		/// <summary>
		/// Marks all animals in a herd as not Ready To Move
		/// </summary>
		public void ClearAllReadyToMove()

		{
			string cmdString;

			// Add the data into the animal table
			cmdString = string.Format("UPDATE [Animal] SET ReadyToMove = 0 WHERE InternalHerdID = '{0}'",
				internalHerdID);

			DataAccess da = new DataAccess();

			// Perform the update of the Animal table

			da.UpdateTable(cmdString, false, false);

		}
		/// <summary>
		/// To Compare the current herd with another for quality Assurance
		/// Returns four array lists of animals
		/// </summary>
		/// <param name="pOtherHerd"></param>
		/// <param name="otherOnly"></param>
		/// <param name="thisOnly"></param>
		/// <param name="otherDiffs"></param>
		/// <param name="thisDiffs"></param>
		public void QACompare(Herd pOtherHerd,
			out ArrayList otherOnly, out ArrayList thisOnly,
			out ArrayList otherDiffs, out ArrayList thisDiffs)
		{
			otherOnly = new ArrayList();  // Animals only in the second herd
			thisOnly = new ArrayList();   // Animals only in this herd
			otherDiffs = new ArrayList(); // Animals that are different in the other herd;
			thisDiffs = new ArrayList();  // Animals that are different in this herd

			int j;
			int k;

			bool matchFound;
			
			Animal tempAni;
			Animal otherTempAni;

			// Go through the current animals and compare them
			// with the second herd
			for(j = 0; j < herdArray.Count; j++)
			{
				matchFound = false;

				tempAni = (Animal) herdArray[j];

				for(k = 0; k < pOtherHerd.herdArray.Count; k++)
				{
					otherTempAni = (Animal) pOtherHerd.herdArray[k];

					// This herd's tag in new APHIS format is matched against the other herd's
					// NationalID as stored. A tag matching several animals adds one pair per
					// match.
					if(tempAni.ShowNewAphisTagFormat().Trim() == 
						otherTempAni.NationalID.Trim())
					{
						matchFound = true;

						// Check the gender, colour, breed, dob, joindate and dam
						// if the dam in either is empty, it matches by default
						// no idea why the dam field is empty for some animals....
						if(!string.IsNullOrEmpty(tempAni.DamNationalID) && 
							!string.IsNullOrEmpty(otherTempAni.DamNationalID) &&
							(tempAni.DamNationalID  != 
							Animal.ConvertToBeforeRetagFormat(otherTempAni.DamNationalID))
							&& (tempAni.DamNationalID  != "UK " + 
							Animal.ConvertToBeforeRetagFormat(otherTempAni.DamNationalID))
							&& (tempAni.DamNationalID.Replace(" ","").Replace("UK","")  != 
							otherTempAni.DamNationalID.Replace(" ","").Replace("UK","")))
						{
							thisDiffs.Add(tempAni);
							otherDiffs.Add(otherTempAni);
						}
						else if((tempAni.Sex != otherTempAni.Sex) ||
							(tempAni.Colour != otherTempAni.Colour) ||
							(tempAni.Breed != otherTempAni.Breed) ||
							(tempAni.DateOfBirth != otherTempAni.DateOfBirth) ||
							(tempAni.JoinDate != otherTempAni.JoinDate))
						{
							thisDiffs.Add(tempAni);
							otherDiffs.Add(otherTempAni);
						}
					}
				}

				if(matchFound == false)
				{
					thisOnly.Add(tempAni);
				}
			}

			// Now look for those animals in the other herd but
			// not in this one.
			for(j = 0; j < pOtherHerd.herdArray.Count; j++)
			{
				matchFound = false;

				otherTempAni = (Animal) pOtherHerd.herdArray[j];

				for(k = 0; k < herdArray.Count; k++)
				{
					tempAni = (Animal) herdArray[k];

					if(tempAni.ShowNewAphisTagFormat().Trim()  ==
						otherTempAni.NationalID.Trim())
					{
						matchFound = true;
					}
				}

				if(matchFound == false)
				{
					otherOnly.Add(otherTempAni);
				}
			}
		}
		
		/// <summary>
		/// To Compare the current herd with another for quality Assurance in BCMS format
		/// Returns four array lists of animals
		/// </summary>
		/// <param name="pOtherHerd"></param>
		/// <param name="otherOnly"></param>
		/// <param name="thisOnly"></param>
		/// <param name="otherDiffs"></param>
		/// <param name="thisDiffs"></param>
		public void BcmsQACompare(Herd pOtherHerd,
			out ArrayList otherOnly, out ArrayList thisOnly,
			out ArrayList otherDiffs, out ArrayList thisDiffs)
		{
			otherOnly = new ArrayList();  // Animals only in the second herd
			thisOnly = new ArrayList();   // Animals only in this herd
			otherDiffs = new ArrayList(); // Animals that are different in the other herd;
			thisDiffs = new ArrayList();  // Animals that are different in this herd

			int j;
			int k;

			bool matchFound;
			
			Animal tempAni;
			Animal otherTempAni;

			// Go through the current animals and compare them
			// with the second herd
			for(j = 0; j < herdArray.Count; j++)
			{
				matchFound = false;

				tempAni = (Animal) herdArray[j];

				for(k = 0; k < pOtherHerd.herdArray.Count; k++)
				{
					otherTempAni = (Animal) pOtherHerd.herdArray[k];

					// IDs are compared after BCMS conversion with all spaces removed, so spacing
					// differences do not stop a match.
					if(Animal.ConvertToBCMS(tempAni.NationalID.ToUpper()).Replace(" ","") ==
						Animal.ConvertToBCMS(otherTempAni.NationalID.ToUpper().Trim()).Replace(" ",""))
					{
						matchFound = true;

						// Check the gender, breed, dob, joindate and dam
						// if the dam in either is empty, it matches by default
						// no idea why the dam field is empty for some animals....

						// Adjust the bull calves to be the same again
						int firstSex = (tempAni.Sex == 1)? 2 : tempAni.Sex;
						int secondSex = (otherTempAni.Sex == 1)? 2 : otherTempAni.Sex;
						if(!string.IsNullOrEmpty(tempAni.DamNationalID) &&
							!string.IsNullOrEmpty(otherTempAni.DamNationalID) &&
							(tempAni.DamNationalID.Replace(" ","").ToUpper() != 
							otherTempAni.DamNationalID.Replace(" ","").ToUpper()))
						{
							thisDiffs.Add(tempAni);
							otherDiffs.Add(otherTempAni);
						}
						else if( (firstSex !=  secondSex) ||
							(tempAni.Breed != otherTempAni.Breed) ||
							
							(tempAni.DateOfBirth != otherTempAni.DateOfBirth) ||
							(tempAni.JoinDate != otherTempAni.JoinDate))
						{
							thisDiffs.Add(tempAni);
							otherDiffs.Add(otherTempAni);
						}
					}
				}

				if(matchFound == false)
				{
					thisOnly.Add(tempAni);
				}
			}

			// Now look for those animals in the other herd but
			// not in this one.
			for(j = 0; j < pOtherHerd.herdArray.Count; j++)
			{
				matchFound = false;

				otherTempAni = (Animal) pOtherHerd.herdArray[j];

				for(k = 0; k < herdArray.Count; k++)
				{
					tempAni = (Animal) herdArray[k];

					if(Animal.ConvertToBCMS(tempAni.NationalID).Replace(" ","") ==
						Animal.ConvertToBCMS(otherTempAni.NationalID).Replace(" ",""))
					{
						matchFound = true;
					}
				}

				if(matchFound == false)
				{
					otherOnly.Add(otherTempAni);
				}
			}
		}

		/// <summary>
		/// Constructor used when creating a Herd for the first time.
		/// Creates and uses a new unique Herd number
		/// </summary>
		/// <param name="pMinistryHerdNumber"></param>
		/// <param name="pHerdType"></param>
		/// <param name="pEnterpriseID"></param>
		/// <param name="pGovUsername"></param>
		/// <param name="pGovPassword"></param>
		/// <param name="pGovType"></param>
		public Herd(string pMinistryHerdNumber, string pHerdType,
			long pEnterpriseID, string pGovUsername, string pGovPassword,
			eGovRegType pGovType)
		{
			// How to create the internal Herd Number ?
			ministryHerdNumber = pMinistryHerdNumber;

			// A herd type that fails to parse is logged and construction continues. herdType keeps
			// whatever value it held before.
			try
			{
				this.herdType = (int)Enum.Parse(typeof(eAnimalType), pHerdType);
			}
			catch(Exception e)
			{
				string errorMsg = string.Format(
					"Error when converting herd type {0} to enum from received string ",
					pHerdType);

				ErrorLog el = new ErrorLog(e,errorMsg);
			}

			//Then the database can be updated
			IDManagement.IDManager IDMan = new IDManagement.IDManager("HerdID");
			// Each call draws a fresh internal herd ID from the "HerdID" sequence.
			internalHerdID = IDMan.CurrentID;
			enterpriseID = pEnterpriseID;

			govUsername = pGovUsername;
			govPassword = pGovPassword;
			govType = (int) pGovType;       

			herdArray = new ArrayList();

			// Check if we need a Breedinfo stuff. Not needed for 
			// sheep and eventually not needed for pigs. Currently no
			// code for pigs in the program anyway though
			if(herdType == (int) eAnimalType.Pig ||
				herdType == (int) eAnimalType.Bovine)
			{
				breedInfo = new HerdBreedingInfo(internalHerdID);
				breedInfo.SetValues("Spread" , "Weekly" , "1",
					"1" , "1" , "1" , "1" , "1" , "1" , "1" , "1" , "1" , "1" ,"42", 
					"01/01/2004", "None","01/01/2011");  
			}
		}
		//end Herd

		/// <summary>
		/// Constructor use when creating a Herd for the first time.
		/// Includes sheep identifiers in the creation as well
		/// </summary>
		/// <param name="pMinistryHerdNumber"></param>
		/// <param name="pHerdType"></param>
		/// <param name="pEnterpriseID"></param>
		/// <param name="pGovPassword"></param>
		/// <param name="pGovType"></param>
		/// <param name="pPpsn"></param>
		/// <param name="pVat"></param>
		/// <param name="pCro"></param>
		/// <param name="pPac"></param>
		public Herd(string pMinistryHerdNumber, string pHerdType,
			long pEnterpriseID, string pGovPassword, eGovRegType pGovType,
			string pPpsn, string pVat, string pCro, string pPac)
		{
			// How to create the internal Herd Number ?
			ministryHerdNumber = pMinistryHerdNumber;

			try
			{
				this.herdType = (int)Enum.Parse(typeof(eAnimalType), pHerdType);
			}
			catch(Exception e)
			{
				string errorMsg = string.Format(
					"Error when converting herd type {0} to enum from received string ",
					pHerdType);

				ErrorLog el = new ErrorLog(e,errorMsg);
			}

			//Then the database can be updated
			IDManagement.IDManager IDMan = new IDManagement.IDManager("HerdID");
			internalHerdID = IDMan.CurrentID;
			enterpriseID = pEnterpriseID;

			ppsn = pPpsn;
			vat = pVat;
			cro = pCro;
			pac = pPac;

			govPassword = pGovPassword;
			govType = (int) pGovType;

			herdArray = new ArrayList();

			// Check if we need a Breedinfo stuff. Not needed for 
			// sheep and eventually not needed for pigs. Currently no
			// code for pigs in the program anyway though
			if(herdType == (int) eAnimalType.Pig ||
				herdType == (int) eAnimalType.Bovine)
			{
				breedInfo = new HerdBreedingInfo(internalHerdID);
				breedInfo.SetValues("Spread" , "Weekly" , "1",
					"1" , "1" , "1" , "1" , "1" , "1" , "1" , "1" , "1" , "1" ,"42", 
					"01/01/2004", "None","01/01/2011");  
			}
		}
		//end Herd
		#region Build Data Tables

		public DataTable BuildCogentKPITable(DateTime pRefDate, int pMonthsBack)
		{
			HerdBreedingInfo hbi = new HerdBreedingInfo(internalHerdID);
			hbi.LoadFromDatabase();

			int pVWP = hbi.VoluntaryWaitingPeriod;
			int pMBP = hbi.MustBreedByPeriod;

			LifecycleManager.VetAnalysisReports vetRep = new LifecycleManager.VetAnalysisReports(internalHerdID);
			string errorMessage = "";
			// 378 days is 18 spans of the 21 days passed here. The table must reach back far
			// enough that every monthly reference date below has a span before it.
			DataTable pYearRoundTable = vetRep.PeriodYearRoundFertilityAnalysis(pRefDate.AddDays(-378),
				pRefDate,21 , LifecycleManager.ePregRateMode.CowsOnly, out errorMessage);
			DataTable dt = new DataTable();
			DataColumn col = new DataColumn("Date",typeof(System.DateTime));
			dt.Columns.Add(col);
			col = new DataColumn("TotalBreeding",typeof(decimal));
			dt.Columns.Add(col);
			col = new DataColumn("TotalOpen",typeof(decimal));
			dt.Columns.Add(col);	
			col = new DataColumn("OpenPercent",typeof(decimal));
			dt.Columns.Add(col);
			col = new DataColumn("PregnantPercent",typeof(decimal));
			dt.Columns.Add(col);
			col = new DataColumn("AveDaysInMilk",typeof(decimal));
			dt.Columns.Add(col);
			col = new DataColumn("AvePregnanciesPerWeek",typeof(decimal));
			dt.Columns.Add(col);
			col = new DataColumn("AvePregRate",typeof(decimal));
			dt.Columns.Add(col);
			col = new DataColumn("AveHeatDetectionRate",typeof(decimal));
			dt.Columns.Add(col);
			col = new DataColumn("OutsideVWPNoHeatPercent",typeof(decimal));
			dt.Columns.Add(col);
			col = new DataColumn("OutsideSDNoServedPercent",typeof(decimal));
			dt.Columns.Add(col);

			for(int i = 0; i < pMonthsBack; i++)
			{
				DateTime aRefDate;
				
				// Row i is i whole months before pRefDate, which puts the newest month in row 0.
				aRefDate = pRefDate.AddMonths(-i);
				DateTime adultDate;
				adultDate = aRefDate.AddDays(-720);

				DataView snapShotView = new DataView(this.ListHerd(aRefDate, false));
				// Constraint: is breeding and was born 720 days ago ( heifers calve first at 30 mths)
				if(aRefDate.Date == DateTime.Now.Date)  // Shows current animals
				{
					snapShotView.RowFilter = string.Format("Sex = '{0}' and UsedForBreeding = 1",
						(int) eAnimalSex.Female);
				}
				else  // Else show animals alive on that date
				{
 					snapShotView.RowFilter = string.Format("DateOfBirth <= '{0}' and Sex = '{1}' and UsedForBreeding = 1",
						adultDate.ToShortDateString(),
						(int) eAnimalSex.Female);
				}

				int outsideVWPNoHeat = 0;
				int outsideSDNoServed = 0;
				int totalOpenAnim = 0;
				int sumDIM = 0;
				int numDIMProv = 0;
				for(int j=0; j < snapShotView.Count; j++)
				{
					bool volWaitingPeriodBreach1;
					bool setToBreedBreach1;
					bool missingPregInfo1;
					int daysInMilk;
					LifecycleManager.BreedingEvent.GetCogentCowStatus((long)snapShotView[j]["InternalAnimalID"],
						aRefDate,
						pVWP,
						pMBP,
						out daysInMilk,
						out volWaitingPeriodBreach1,
						out setToBreedBreach1,
						out missingPregInfo1);

					// Only non-negative days in milk count toward the average, and numDIMProv
					// counts those animals. If none qualify, AveDaysInMilk stays DBNull.
					if (daysInMilk > -1)
					{
						numDIMProv++;
						sumDIM += daysInMilk;
					}
					if(volWaitingPeriodBreach1)
					{
						outsideVWPNoHeat ++;
					}

					if(setToBreedBreach1)
					{
						outsideSDNoServed ++;
					}

					if(missingPregInfo1)
					{
						totalOpenAnim ++;
					}
				}

				DataRow row = dt.NewRow();
				row["Date"] = aRefDate;
				row["TotalBreeding"] = snapShotView.Count;
				row["TotalOpen"] = snapShotView.Count - totalOpenAnim;
				if(snapShotView.Count > 0)
				{
					row["OpenPercent"] = ((decimal)(100) * (decimal)row["TotalOpen"] ) / (decimal)row["TotalBreeding"];
					// Banker's rounding to a whole percent. For example, 7 of 40 gives 17.5, which
					// rounds to 18. PregnantPercent is then 82, so the two always sum to 100.
					row["OpenPercent"] = Math.Round((decimal)row["OpenPercent"], MidpointRounding.ToEven);  // makes sure rounding is correct
					row["PregnantPercent"] = (decimal)(100 ) - (decimal)row["OpenPercent"];
					row["OutsideVWPNoHeatPercent"] = Math.Round((decimal)(100 * outsideVWPNoHeat / snapShotView.Count), MidpointRounding.ToEven);
					row["OutsideSDNoServedPercent"] = Math.Round((decimal)(100 * outsideSDNoServed / snapShotView.Count), MidpointRounding.ToEven);
				}

				if(numDIMProv > 0)
				{
					row["AveDaysInMilk"] = Math.Round((decimal)sumDIM / (decimal)numDIMProv , MidpointRounding.ToEven);
				}

				for(int j = 0; j < pYearRoundTable.Rows.Count; j++)
				{
					DataRow analysisPeriod = pYearRoundTable.Rows[j];
					int ndays = 0;
					int ndays2 = 0;
					// The row whose period start reaches aRefDate (or the last row) ends the scan,
					// and the row before it is taken as the period containing aRefDate. When no
					// earlier row exists the loop breaks and the three averages stay DBNull.
					if(j >= (pYearRoundTable.Rows.Count - 1) || DateTime.Parse(analysisPeriod["Period"].ToString().Trim()) >= aRefDate)
					{
						if(j == 0)
						{
							break;
						}
						analysisPeriod = pYearRoundTable.Rows[j-1];
						ndays = (int) aRefDate.Subtract(DateTime.Parse(analysisPeriod["Period"].ToString().Trim())).TotalDays;

						decimal pregNum1;
						pregNum1 = 0;
						decimal servedRate1;
						servedRate1 = 0;
						decimal pregRate1;
						pregRate1 = 0;

						if(j > 1)
						{
							DataRow previousPeriod = pYearRoundTable.Rows[j-2];
							// ndays2 is the part of the month before aRefDate that falls in the
							// earlier period. With a period starting 10 March and aRefDate 25
							// March, ndays is 15, ndays2 is 13 (from 25 February) and totalDays is
							// 28.
							ndays2 = (DateTime.Parse(analysisPeriod["Period"].ToString().Trim()) - aRefDate.AddMonths(-1)).Days;
							servedRate1 = (decimal) previousPeriod["ServedPercent"];
							pregRate1 = (decimal) previousPeriod["PregnancyRate"];
							pregNum1 = (decimal) previousPeriod["Pregnant"];
						}

						decimal totalDays = ndays + ndays2;

						// This is a day-weighted blend of the two periods. In the example above it
						// is Pregnant × 15/28 + previous Pregnant × 13/28.
						decimal aveNumPreg = (((decimal)analysisPeriod["Pregnant"] * (decimal)ndays)/ totalDays) + (pregNum1 * (decimal)ndays2)/totalDays;
						// The analysis was requested with 21-day spans, so dividing by 3 turns a
						// span's count into a weekly figure.
						row["AvePregnanciesPerWeek"] = Math.Round( (aveNumPreg/ 3 ) , MidpointRounding.ToEven);
						row["AvePregRate"] = ((decimal)analysisPeriod["PregnancyRate"] * (decimal)ndays)/ totalDays +
							(pregRate1 * (decimal) ndays2 )/ totalDays;

						row["AveHeatDetectionRate"] = ((decimal)analysisPeriod["ServedPercent"] * (decimal)ndays) / totalDays +
							(servedRate1 * (decimal) ndays2 )/ totalDays;

						row["AvePregRate"] = Math.Round((decimal)row["AvePregRate"]);
						row["AveHeatDetectionRate"] = Math.Round((decimal)row["AveHeatDetectionRate"]);

						break;
					}
				}
				

				dt.Rows.Add(row);
			}

			// Rows run newest first, so row 0 is pRefDate and row 2 is two months earlier. If the
			// newest date is within 42 days of now, its pregnancy figures are replaced by those
			// from two months back.
			if(dt.Rows.Count > 2 && (DateTime) dt.Rows[0]["Date"] >= DateTime.Now.AddDays(-42))
			{
				dt.Rows[0]["AvePregnanciesPerWeek"] = dt.Rows[2]["AvePregnanciesPerWeek"];
				dt.Rows[0]["AvePregRate"] = dt.Rows[2]["AvePregRate"];
			}

			return dt;
		}
		/// <summary>
		/// Counts the number of breeding cows moved between two dates
		/// </summary>
		/// <param name="pStartDate"></param>
		/// <param name="pEndDate"></param>
		/// <returns></returns>
		public int CountMovedBreeders(DateTime pStartDate, DateTime pEndDate)
		{
			DateTime adultDate;
			// Breeders are females born more than 330 days before pStartDate that died or were
			// sold. Both movement bounds are inclusive.
			adultDate = pStartDate.AddDays(-(330));

			string whereClause = string.Format(
				"DateOfMovement >= '{0}' AND DateOfMovement <= '{1}' AND (State = '{2}' OR State = '{3}') AND Sex = '{4}' AND DateOfBirth < '{5}'",
				pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE),((int) eAnimalState.Dead).ToString(SystemConstants.CULTURE),
				((int) eAnimalState.Sold).ToString(SystemConstants.CULTURE), ((int) eAnimalSex.Female).ToString(SystemConstants.CULTURE), adultDate.ToString(SystemConstants.CULTURE));
			
			DataAccess dat = new DataAccess();
			dat.LoadDatabaseTable("InternalHerdID", internalHerdID,
				whereClause,"Animal");

			return dat.ds.Tables[0].Rows.Count;
		}

		/// <summary>
		/// Counts the number of animals in herd
		/// </summary>
		/// <returns></returns>
		public int CountHerd()
		{
			DataAccess dat = new DataAccess();
			// All non-superseded animals are counted, in any state.
			string whereClause = "Superceded = 0";

			dat.LoadDatabaseTable("InternalHerdID", internalHerdID, whereClause, 
				"Animal");

			return dat.ds.Tables[0].Rows.Count;
		}

		/// <summary>
		/// Returns a list of the distinct buyers of animals in the herd
		/// </summary>
		/// <returns></returns>
		public ArrayList ShowPreviousBuyers()

		{
			string whereClause = "Buyer <> ''";

			DataAccess dat = new DataAccess();
			dat.LoadDatabaseTable("InternalHerdID", internalHerdID, whereClause,
				"Animal");

			ArrayList returnArray = new ArrayList();

			for(int i=0; i< dat.ds.Tables[0].Rows.Count; i++)
			{
				string buyerName = dat.ds.Tables[0].Rows[i]["Buyer"].ToString().Trim();

				// Names are trimmed, blanks are dropped, and repeats are skipped with a
				// case-sensitive match. The list keeps the order of first appearance.
				if(buyerName != "" && !returnArray.Contains(buyerName))
				{
					returnArray.Add(buyerName);
				}
			}

			return returnArray;
		}
		
		/// <summary>
		/// Searches through a herd and checks if the animal identification is presently unique.  Live animals have to be unique but sold, 
		/// dead etc animals do not need to be unique ie only check super Ceded animals.
		/// </summary>
		/// <param name="pEarTag"></param>
		/// <param name="pInternalAnimalID"></param>
		/// <returns></returns>
		public bool CheckUniqueEarTag(string pEarTag, long pInternalAnimalID)
		{
			// Single quotes are doubled so that the tag stays inside the quoted literal.
			string safeEarTag = (pEarTag == null) ? null : pEarTag.Replace("'", "''");
			string whereClause = string.Format("NationalID = '{0}' and Superceded = '0' and State = '{1}'", 
				safeEarTag, (int) eAnimalState.Live);
			
			DataAccess dat = new DataAccess();
			dat.LoadDatabaseTable("InternalHerdID", internalHerdID,
				whereClause, "Animal");
			
			// The check returns true when no animal has the tag, or when the only match is the
			// animal being edited. Two or more matches are logged and return false.
			if(dat.ds.Tables[0].Rows.Count == 0)
				return true;
			else if( dat.ds.Tables[0].Rows.Count == 1)
			{
				// We could be editing an animal in this herd, ...
				if(pInternalAnimalID == (long) dat.ds.Tables[0].Rows[0]["InternalAnimalID"])
					return true;
				else
					return false;
			}
				// Error: more than one per herd!
			else
			{
				Exception e = new Exception();
				ErrorLog el = new ErrorLog(e, string.Format(
					"More than one animal with Ear Tag {0} for herd {1} ", pEarTag, 
					internalHerdID));

			}

			return false;
		}
		
		/// <summary>
		/// Searches through a herd and checks if the animal identification is ever unique.  For new animals
		/// </summary>
		/// <param name="pEarTag"></param>
		/// <param name="pInternalAnimalID"></param>
		/// <returns></returns>
		public bool CheckAlwaysUniqueEarTag(string pEarTag, long pInternalAnimalID)
		{
			string safeEarTag = (pEarTag == null) ? null : pEarTag.Replace("'", "''");
			// Unlike CheckUniqueEarTag, there is no state filter here, so sold or dead animals
			// that are not superseded also block the tag.
			string whereClause = string.Format("NationalID = '{0}' and Superceded = '0'", 
				safeEarTag);
			
			DataAccess dat = new DataAccess();
			dat.LoadDatabaseTable("InternalHerdID", internalHerdID,
				whereClause, "Animal");
			
			if(dat.ds.Tables[0].Rows.Count == 0)
				return true;
			else if( dat.ds.Tables[0].Rows.Count == 1)
			{
				// We could be editing an animal in this herd, ...
				if(pInternalAnimalID == (long) dat.ds.Tables[0].Rows[0]["InternalAnimalID"])
					return true;
				else
					return false;
			}
				// Error: more than one per herd!
			else
			{
				Exception e = new Exception();
				ErrorLog el = new ErrorLog(e, string.Format(
					"More than one animal with Ear Tag {0} for herd {1} ", pEarTag, 
					internalHerdID));

			}

			return false;
		}
		
		/// <summary>
		/// Calculates the number of males, females and lactating females
		/// </summary>
		/// <param name="pRange1"></param>
		/// <param name="pRange2"></param>
		/// <param name="pRange3"></param>
		/// <param name="pRange4"></param>
		/// <param name="pTypes"></param>
		/// <returns></returns>

		public DataView CalculateStockingDensity(DateTime pRefDate, 
			int pRange1, int pRange2, int pRange3, int pRange4, ArrayList pTypes)
		{
			DataTable dt = new DataTable();
			DataColumn[] PrimaryKeyColumns = new DataColumn[1];

			string strRange1 = "0-" + pRange1 + " mths";

			string strRange2 = pRange1 + "-" + pRange2 + " mths";
			string strRange3 = pRange3 + "-" + pRange4 + " mths";
			string strRange4 = ">" + pRange4 + " mths";
			string whereClause2 = string.Format(@" AND Animal.Superceded = '0' AND " +
				"BreedingEvent.EventType = '{0}' AND LifecycleRecord.State = {1} AND LifecycleRecord.DoneDate <= '{2}'", (int) LifecycleManager.eBreedingEventType.Birth,
				2, pRefDate.ToString(Utilities.SystemConstants.CULTURE));
			
			// When the herd belongs to an enterprise, this OR list covers every herd of that
			// enterprise. The same list feeds both the birth-event join and ListHerd.
			string tempStrGetHerds = "(" + "InternalHerdID = " + internalHerdID + " ";

			if(EnterpriseID > 0)
			{
				DataAccess da2 = new DataAccess();
				da2.LoadDatabaseTable("EnterpriseID", EnterpriseID, "Herd");

				for(int i = 0; i < da2.ds.Tables[0].Rows.Count; i ++)
				{
					long intHerdId = (long) da2.ds.Tables[0].Rows[i]["InternalHerdID"];

					if(intHerdId != this.internalHerdID)
					{
						tempStrGetHerds += " OR InternalHerdID = " +  intHerdId ;
					}
				}
			}

			tempStrGetHerds += ")";
			whereClause2 = " AND " + tempStrGetHerds +  whereClause2;

			DataAccess da = new DataAccess("60");	

			da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", 
				"LifecycleRecord.Type", 
				(int) LifecycleManager.eLifecycleEventType.BreedingEvent, "Animal",
				"LifeCycleRecord", "BreedingEvent", 
				whereClause2 , "InternalAnimalID", "FreezeBrand", "NationalID");

			DataView lacView = new DataView(da.ds.Tables[0]);

			ArrayList firstCalving = new ArrayList();

			for(int j = 0; j < lacView.Count; j++)
			{
				if(!firstCalving.Contains(lacView[j]["InternalAnimalID"].ToString().Trim()))
				{
					firstCalving.Add(lacView[j]["InternalAnimalID"].ToString().Trim());
				}
			}
			DataColumn col = new DataColumn();
			col.DataType = System.Type.GetType("System.String");
			col.ColumnName = "Type";
			dt.Columns.Add(col);
			dt.Columns.Add(strRange1, typeof(System.Int32));
			dt.Columns.Add(strRange2, typeof(System.Int32));
			dt.Columns.Add(strRange3, typeof(System.Int32));
			dt.Columns.Add(strRange4, typeof(System.Int32));

			PrimaryKeyColumns[0] = col;
			dt.PrimaryKey = PrimaryKeyColumns;

			//1 : dairy/beef array
			DataRow row, row2, row3, row3Milk, row3NotMilk, rowTotal;

			for(int i = 0; i < pTypes.Count; i++)
			{
				row = dt.NewRow();
				row["Type"] = "Dairy " + (eAnimalSex) pTypes[i];

				row[strRange1] = 0;
				row[strRange2] = 0;
				row[strRange3] = 0;
				row[strRange4] = 0;

				dt.Rows.Add(row);
			}

			for(int i = 0; i < pTypes.Count; i++)
			{
				row2 = dt.NewRow();
				row2["Type"] = "Beef " + (eAnimalSex) pTypes[i];

				row2[strRange1] = 0;
				row2[strRange2] = 0;
				row2[strRange3] = 0;
				row2[strRange4] = 0;

				dt.Rows.Add(row2);
			}

			//2: current array
			for(int i = 0; i < pTypes.Count; i++)
			{
				row3 = dt.NewRow();

				row3["Type"] = (eAnimalSex) pTypes[i];

				row3[strRange1] = 0;
				row3[strRange2] = 0;
				row3[strRange3] = 0;
				row3[strRange4] = 0;

				dt.Rows.Add(row3);
			}

			//2: current array
			row3Milk = dt.NewRow();

			row3Milk["Type"] = "Lactating Female";

			row3Milk[strRange1] = 0;
			row3Milk[strRange2] = 0;
			row3Milk[strRange3] = 0;
			row3Milk[strRange4] = 0;

			dt.Rows.Add(row3Milk);

			//2: current array
			row3NotMilk = dt.NewRow();

			row3NotMilk["Type"] = "Non Lactating Female";

			row3NotMilk[strRange1] = 0;
			row3NotMilk[strRange2] = 0;
			row3NotMilk[strRange3] = 0;
			row3NotMilk[strRange4] = 0;

			dt.Rows.Add(row3NotMilk);

			// The Total row is updated directly and added only after the loop, so it is always
			// last and is never found by Find.
			rowTotal = dt.NewRow();

			rowTotal["Type"] = "Total";

			rowTotal[strRange1] = 0;
			rowTotal[strRange2] = 0;
			rowTotal[strRange3] = 0;
			rowTotal[strRange4] = 0;

			DataTable table = new DataTable();
			if(EnterpriseID > 0)
			{
				table = ListHerd(pRefDate, tempStrGetHerds);       //IMPORTANT: for ages do not subtract a day as the program assumes that dt is zero at the first of the next day

			}
			else
			{
				table = ListHerd(pRefDate, false);       //IMPORTANT: for ages do not subtract a day as the program assumes that dt is zero at the first of the next day
			}
			// work around for data bug
			Hashtable uniqueIDTable = new Hashtable();

			ArrayList allRowsToRemove = new ArrayList();

			// Only the first row per NationalID is kept. The duplicates are gathered first and
			// removed after the loop, because removing from Rows during foreach throws.
			foreach(DataRow evilRow in table.Rows)
			{
				if(uniqueIDTable.Contains(evilRow["NationalID"]))
				{
					allRowsToRemove.Add(evilRow);
				}
				else
				{
					uniqueIDTable.Add(evilRow["NationalID"], string.Empty);
				}
			}

			foreach(DataRow removalRow in allRowsToRemove)
			{
				table.Rows.Remove(removalRow);
			}
			// end of work around
			for(int j=0; j < table.Rows.Count; j++)
			{
				eAnimalSex sex = (eAnimalSex) table.Rows[j]["Sex"];

				// Despite its name, this is age in 30-day months, truncated. For example, 95 days
				// gives 3.
				int daysOld = (int) (pRefDate - (DateTime) table.Rows[j]["DateOfBirth"]).TotalDays / 30;

				//1: Find Animal
				DataRow pRow = dt.Rows.Find(sex.ToString());
				DataRow lactatingPRow = null;
				if(sex == eAnimalSex.Female)
				{
					// A female counts as lactating when she has a birth event up to pRefDate,
					// going by the join below. Otherwise she is non-lactating.
					if(firstCalving.Contains(table.Rows[j]["InternalAnimalID"].ToString().Trim()))
					{
						lactatingPRow = dt.Rows.Find("Lactating Female");
					}	
					else
					{
						lactatingPRow = dt.Rows.Find("Non Lactating Female");

					}
				}

				// dairy and beef
				DataRow dairyBeefRow;
				
				// A non-empty composite breed string also places the animal in the Dairy rows.
				if(Animal.IsDairyBreed(table.Rows[j]["Breed"].ToString().Trim()) || 
					(table.Rows[j]["CompositeBreedString"].ToString().Trim() != ""))
				{
					// The following is a mess but can't figure the DataRow expression syntax out
					dairyBeefRow = dt.Rows.Find("Dairy " + sex.ToString());
				}
				else
				{
					dairyBeefRow = dt.Rows.Find("Beef " + sex.ToString());
				}
				//2: Find Range + Do it for the total also
				if((daysOld >= 0) && (daysOld < pRange1))
				{
					pRow[strRange1]  = (int) pRow[strRange1] + 1;
					dairyBeefRow[strRange1] = (int) dairyBeefRow[strRange1] + 1;

					rowTotal[strRange1]  =  (int) rowTotal[strRange1] + 1;

					if(lactatingPRow != null)
					{
						lactatingPRow[strRange1]  =  (int) lactatingPRow[strRange1] + 1;
					}
				}
				else if(daysOld >= pRange1 && daysOld < pRange2)
				{
					pRow[strRange2]  = (int) pRow[strRange2] + 1;
					dairyBeefRow[strRange2] = (int) dairyBeefRow[strRange2] + 1;

					rowTotal[strRange2]  =  (int) rowTotal[strRange2] + 1;
					if(lactatingPRow != null)
					{
						lactatingPRow[strRange2]  =  (int) lactatingPRow[strRange2] + 1;
					}

				}
				else if(daysOld >= pRange3 && daysOld < pRange4)
				{
					pRow[strRange3]  = (int) pRow[strRange3] + 1;
					dairyBeefRow[strRange3] = (int) dairyBeefRow[strRange3] + 1;

					rowTotal[strRange3]  =  (int) rowTotal[strRange3] + 1;
					if(lactatingPRow != null)
					{
						lactatingPRow[strRange3]  =  (int) lactatingPRow[strRange3] + 1;
					}

				}
				else if(daysOld >= pRange4)
				{
					pRow[strRange4]  = (int) pRow[strRange4] + 1;
					rowTotal[strRange4]  =  (int) rowTotal[strRange4] + 1;

					dairyBeefRow[strRange4] = (int) dairyBeefRow[strRange4] + 1;	
					if(lactatingPRow != null)
					{
						lactatingPRow[strRange4]  =  (int) lactatingPRow[strRange4] + 1;
					}

				}
				else
				{
					Exception e = new Exception();
					ErrorLog el = new ErrorLog(e, "Outside any range age " + daysOld);
				}					
			}

			dt.Rows.Add(rowTotal);

			return new DataView(dt);
		}

		/// <summary>
		/// Builds an animal mortality report
		/// </summary>
		/// <param name="pDateFrom"></param>
		/// <param name="pDateTo"></param>
		/// <param name="pLessOneMonthPercent"></param>
		/// <param name="pPlusOneMonthPercent"></param>
		/// <param name="pEweMortalityTable"></param>
		/// <param name="pTotalLambs"></param>
		public void BuildAnimalMortalityReport(DateTime pDateFrom, 
			DateTime pDateTo, out double pLessOneMonthPercent, out double pPlusOneMonthPercent,
			out DataTable pEweMortalityTable, out int pTotalLambs)
		{
			IDManagement.ListManager listMan = new IDManagement.ListManager(
				"SheepCategories");

			DataTable table = ListEverInHerd().Tables[0];
			DataView dv = new DataView(table);
			
			// Both date bounds are exclusive, so deaths on pDateFrom or pDateTo are left out.
			dv.RowFilter = string.Format("State = {0} and DateOfMovement > '{1}' and DateOfMovement < '{2}'", 
				(int) eAnimalState.Dead, pDateFrom.ToShortDateString(), pDateTo.ToShortDateString());

			pLessOneMonthPercent = 0;
			pPlusOneMonthPercent = 0;

			pEweMortalityTable = new System.Data.DataTable();

			DataColumn[] PrimaryKeyColumns = new DataColumn[1];
			DataColumn col = new DataColumn();
			col.DataType = System.Type.GetType("System.String");
			col.ColumnName = "Month";
			pEweMortalityTable.Columns.Add(col);
			pEweMortalityTable.Columns.Add("Ewe Deaths", typeof(System.Int32));
			pEweMortalityTable.Columns.Add("Ewe Mortality", typeof(System.String));

			PrimaryKeyColumns[0] = col;
			pEweMortalityTable.PrimaryKey = PrimaryKeyColumns;

			// Months are whole 30-day blocks, truncated. A range of 15 January to 20 March is 64
			// days and gives 2 rows, so the March death above adds only to Total.
			int nMonths = (int) ((pDateTo - pDateFrom).TotalDays/ 30);

			for(int i=0; i< nMonths; i++)
			{
				DataRow newRowEwe = pEweMortalityTable.NewRow();
				newRowEwe["Month"] = (i+1).ToString();
				newRowEwe["Ewe Deaths"] = 0;

				pEweMortalityTable.Rows.Add(newRowEwe);
			}

			DataRow newRowEweTotal = pEweMortalityTable.NewRow();
			newRowEweTotal["Month"] = "Total";
			newRowEweTotal["Ewe Deaths"] = 0;
			pEweMortalityTable.Rows.Add(newRowEweTotal);

			int nLambsBelowAMonth = 0;
			int nLambsAboveAMonth = 0;

			for(int i = 0; i < dv.Count; i++)
			{
				int soldAge = ((DateTime) dv[i]["DateOfMovement"] -
					(DateTime) dv[i]["DateOfBirth"]).Days; 

				if(listMan.GetName(dv[i]["SheepCategory"].ToString().Trim()) == "Ewe")
				{
					// The month index counts calendar months from pDateFrom's month, starting at
					// 1. For pDateFrom 15 January and a death on 3 March, the index is 3.
					DataRow row = pEweMortalityTable.Rows.Find(
					((DateTime) dv[i]["DateOfMovement"]).Month - pDateFrom.Month + 12 * (((DateTime) dv[i]["DateOfMovement"]).Year - pDateFrom.Year) + 1) ;

					if(row != null)
					{
						row["Ewe Deaths"] = (int) row["Ewe Deaths"] + 1;
					}

					row = pEweMortalityTable.Rows.Find("Total");
					row["Ewe Deaths"] = (int) row["Ewe Deaths"] + 1;

				}
				else if (listMan.GetName(dv[i]["SheepCategory"].ToString().Trim()) ==
					"Ram")
				{
					// We have a male lamb or other male death
				}
				else
				{
					// Lambs up to 31 days old at death count as under a month.
					if(soldAge <= 31)  // < a month;
					{
						nLambsBelowAMonth++;

					}
					else
					{	
						nLambsAboveAMonth++;
					}
				}
			
			}

			DataView dv2 = new DataView(ListHerd(pDateFrom, false));

			// The denominator is the females in the herd at pDateFrom that were born at least 12
			// months earlier.
			dv2.RowFilter = string.Format(@"SheepCategory <> '0' and OldNationalID <> 'LOST' and State <> {0} and Sex = {1} and DateOfBirth <= '{2}'",
				(int) eAnimalState.Lost, (int) eAnimalSex.Female, pDateFrom.AddMonths(-12));  // ristrict the number in herd to the past 12 months

			if(dv2.Count > 0)  // just to protect against a divide by 0
			{
				for(int k=0; k < pEweMortalityTable.Rows.Count; k++)
				{
					double percent = ((int) pEweMortalityTable.Rows[k]["Ewe Deaths"]) * 100;
					percent /= dv2.Count;

					// Each row reads deaths/percent, for example "3/1.25%". If the denominator is
					// zero, the column stays DBNull.
					pEweMortalityTable.Rows[k]["Ewe Mortality"] =
						string.Format("{0}/{1:f2}%", (int)pEweMortalityTable.Rows[k]["Ewe Deaths"], percent);
				
				}
			}

			DataView dv3 = new DataView(table);

			// A DateOfBirth equal to JoinDate marks lambs born into the herd. Only those born
			// within the report range form the lamb total.
			dv3.RowFilter = string.Format(@"SheepCategory <> '0' and OldNationalID <> 'LOST' and DateOfBirth = JoinDate  and DateOfBirth >= '{0}' and DateOfBirth <= '{1}'",
								pDateFrom, pDateTo); 

			if(dv3.Count > 0)  // just to protect against a divide by 0
			{
				pLessOneMonthPercent = (nLambsBelowAMonth * 100)/dv3.Count;
				pPlusOneMonthPercent = (nLambsAboveAMonth * 100)/dv3.Count;
			}

			pTotalLambs = dv3.Count;
		}

		/// <summary>
		/// Builds a current status report for sheep
		/// </summary>
		/// <param name="pDate"></param>
		/// <param name="pRams"></param>
		/// <param name="pRamLambs"></param>
		/// <param name="pEweLambs"></param>
		/// <param name="pEweLambsForRetention"></param>
		/// <param name="pEwes"></param>
		/// <param name="pEwesForCull"></param>
		public void BuildSheepCurrentStatusReport(DateTime pDate,
			out int pRams, out int pRamLambs, out int pEweLambs, 
			out int pEweLambsForRetention, out int pEwes, out int pEwesForCull)

		{
			IDManagement.ListManager listMan = new IDManagement.ListManager(
				"SheepCategories");

			pEweLambsForRetention = 0;
			pRams = 0;
			pRamLambs = 0;
			pEweLambs = 0;
			pEwes = 0;
			pEwesForCull = 0;

			DataView dv2 = new DataView(ListHerd(pDate, false));

			dv2.RowFilter = string.Format(@"SheepCategory <> '0' and OldNationalID <> 'LOST' and State <> {0}",
				(int) eAnimalState.Lost);

			for(int i=0; i < dv2.Count; i++)
			{
				eAnimalSex sex = (eAnimalSex) dv2[i]["Sex"];
				int used = (int) dv2[i]["UsedForBreeding"];
				string category = listMan.GetName(dv2[i]["SheepCategory"].ToString().Trim());

				if(category == "Ewe")
				{
					// Only the exact text "1" in MarkedForCull moves a ewe to the cull count.
					if(dv2[i]["MarkedForCull"].ToString().Trim() != "1")
						pEwes = pEwes + 1;
					else
						pEwesForCull = pEwesForCull +1;
				}
				else if(category == "Ram")
				{
					pRams = pRams + 1;
				}
				else if(category == "Lamb")
				{
					if(sex == eAnimalSex.Male)
					{
						pRamLambs = pRamLambs + 1;
					}
					else
					{
						// Female lambs with UsedForBreeding set to 1 count as kept for retention.
						if(used == 1)
						{
							pEweLambsForRetention = pEweLambsForRetention + 1;
						}
						else
						{
							pEweLambs = pEweLambs + 1;
						}
					}
				}
			}
		}
		#endregion
	}
	#endregion
}
