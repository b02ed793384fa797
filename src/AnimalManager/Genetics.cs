/*
 * Computes herd genetics figures: breed compositions measured in sixteenths, a breeding worth for
 * each cow, and an inbreeding coefficient for a sire and dam pairing. Static helpers parse
 * composite strings made of breed letters, each followed by a count. BuildCompositeBreedString
 * merges a bull's looked-up breed split with a dam's composite. CalculateBreedingWorth turns an
 * animal's PTA figures into milk, fat and protein values using per-breed linear coefficients,
 * fetches further values from up to three ancestral sires through getSirePathWayBv and
 * alignSirePathwayRows, and weights everything by the EV constants; BuildBWTable runs it over a
 * herd list and ranks the results. CalculateInbreedingCo uses the SireTree and DamTree fields as
 * pedigree caches that persist across calls.
 */
using System;
using System.Data;
using System.Collections;
using Utilities;

namespace AnimalManager
{
	/// <summary>
	/// An instance is tied to one herd by the constructor. Set IsUSA before calling
	/// CalculateBreedingWorth or BuildBWTable, because it decides which coefficient set every PTA
	/// conversion uses.
	/// </summary>
	public class Genetics
	{
		long internalHerdID; //This will contain the internalHerdID whenever it has been created.
		/// <summary>
		/// US counterpart of the GEU_*_UK set, chosen in CalculateBreedingWorth when IsUSA is true
		/// and the PTA evaluation group is 5 or 7.
		/// </summary>
		double GEU_MILK_BASE_US = 0.0;
		double GEU_FAT_BASE_US = 0.0;
		double GEU_PROT_BASE_US = 0.0;
		double GEU_MILK_FACT_US = 0.0;
		double GEU_FAT_FACT_US = 0.0;
		double GEU_PROT_FACT_US = 0.0;

		/// <summary>
		/// Pedigree caches read by CalculateInbreedingCo, which fills each one only while it is
		/// empty. That method clears SireTree before returning but keeps DamTree, so a caller
		/// reusing the instance for a different dam must first assign DamTree a new empty list.
		/// </summary>
		public System.Collections.ArrayList DamTree;
		public System.Collections.ArrayList SireTree;

		/// <summary>
		/// Each breed set holds a pair per trait, used as BASE + FACT * PTA, with fat and protein
		/// PTAs divided by 10 before the factor is applied. The UK sets are the defaults; the *_US
		/// sets replace them when IsUSA is true.
		/// </summary>
		double JSY_MILK_BASE_UK	= -821.0785;
		double JSY_FAT_BASE_UK	= -20.4402;
		double JSY_PROT_BASE_UK	= -20.9383;
		double JSY_MILK_FACT_UK	=   1.0591;
		double JSY_FAT_FACT_UK	=   1.06;
		double JSY_PROT_FACT_UK	=   0.9751;

		double HOL_MILK_BASE_UK	= 731.9378;
		double HOL_FAT_BASE_UK	=   2.2129;
		double HOL_PROT_BASE_UK	=  12.0724;
		double HOL_MILK_FACT_UK	=   0.8553;
		double HOL_FAT_FACT_UK	=   0.9218;
		double HOL_PROT_FACT_UK	=   0.9269;

		double GEU_MILK_BASE_UK	= -683.9519;
		double GEU_FAT_BASE_UK	=  -32.2316;
		double GEU_PROT_BASE_UK	=  -25.0212;
		double GEU_MILK_FACT_UK	=    1.1397;
		double GEU_FAT_FACT_UK	=    1.3405;
		double GEU_PROT_FACT_UK	=    1.3351;

		double RDC_MILK_BASE_UK	= -163.8557;
		double RDC_FAT_BASE_UK	=  -25.0375;
		double RDC_PROT_BASE_UK	=  -10.0444;
		double RDC_MILK_FACT_UK	=    1.0008;
		double RDC_FAT_FACT_UK	=    1.2687;
		double RDC_PROT_FACT_UK	=    1.1636;


		double HOL_MILK_BASE_US	= 887.4966;
		double HOL_FAT_BASE_US	=   1.6327;
		double HOL_PROT_BASE_US	=  14.5166;
		double HOL_MILK_FACT_US	=   0.3025;
		double HOL_FAT_FACT_US	=   0.3394;
		double HOL_PROT_FACT_US	=   0.3265;

		double JSY_MILK_BASE_US	= -441.5106;
		double JSY_FAT_BASE_US	=  -18.1154;
		double JSY_PROT_BASE_US	=  -13.111;
		double JSY_MILK_FACT_US	=    0.3316;
		double JSY_FAT_FACT_US	=    0.3585;
		double JSY_PROT_FACT_US	=    0.329;

		double RDC_MILK_BASE_US	=  -48.6498;
		double RDC_FAT_BASE_US	=  -23.7969;
		double RDC_PROT_BASE_US	=   -9.4627;
		double RDC_MILK_FACT_US	=    0.4106;
		double RDC_FAT_FACT_US	=    0.4451;
		double RDC_PROT_FACT_US	=    0.3907;
		
		/// <summary>
		/// CalculateBreedingWorth multiplies each breeding value by its weight here and sums the
		/// products to give the breeding worth. Reliabilities do not enter that sum.
		/// </summary>
		double FAT_EV				= 1.57;
		double PROTEIN_EV			= 8.215;
		double SCC_EV				= -30.001;
		double LIVEWEIGHT_EV		= -1.238;
		double FERTILITY_EV			=  2.867;
		double MILK_EV				= -0.085;
		double RESIDUAL_VALUE_EV	= 0.043;

		public bool IsUSA;

		/// <summary>
		/// One pedigree match found by CalculateInbreedingCo: Bull is the position in the flattened
		/// sire-side list and Cow the position in the dam-side list. Only entries with Use equal to
		/// 1 add to the coefficient.
		/// </summary>
		struct ALERT
		{
			public int Bull;
			public int Cow;
			public int Use;
		}

		/// <summary>
		/// Column names read from bull records by getSirePathWayBv. The same strings become the
		/// column names of its result table, so CalculateBreedingWorth reads values back with them.
		/// </summary>
		string LIVEWEIGHT_BV_STR = "Liveweight BV";
		string FERTILITY_BV_STR = "Fertility BV";
		string SCC_BV_STR = "Somatic Cell BV";
		string MILK_BV_STR = "Milk BV";
		string FAT_BV_STR = "Fat BV";
		string PROT_BV_STR = "Protein BV";

		string LIVEWEIGHT_BV_REL_STR = "Liveweight BV Reliability";
		string FERTILITY_BV_REL_STR = "Fertility BV Reliability";
		string SCC_BV_REL_STR = "Somatic Cell BV Reliability";
		string MILK_BV_REL_STR = "Milk BV Reliability";
		string FAT_BV_REL_STR = "Fat BV Reliability";
		string PROT_BV_REL_STR = "Protein BV Reliability";

		/// <summary>
		/// The trees start empty so that the first CalculateInbreedingCo call builds them.
		/// </summary>
		public Genetics(long pInternalHerdID)
		{
			internalHerdID = pInternalHerdID;
			SireTree = new ArrayList();
			DamTree = new ArrayList();

		}//end of constructor

		/// <summary>
		/// Converts a composite written in percentages into sixteenths. Brackets, percent signs,
		/// spaces, lowercase x and hyphens are stripped; then each run of up to three non-letter
		/// characters is read as a number n and replaced by n*16/100 in integer arithmetic. For
		/// example "F(75%)xJ(25%)" becomes "F75J25", then 75 gives 12 and 25 gives 4, returning
		/// "F12J4". Any non-letter character that is not a digit and survives the stripping reaches
		/// int.Parse and throws FormatException.
		/// </summary>
		public static string ConvertInterherdCompositeBreed(string pIHCompositeBreed)
		{
			string outCompositeBreed = pIHCompositeBreed.Replace(")","");
			outCompositeBreed = outCompositeBreed.Replace("(","");
			outCompositeBreed = outCompositeBreed.Replace("%","");
			outCompositeBreed = outCompositeBreed.Replace(" ","");
			outCompositeBreed = outCompositeBreed.Replace("x","");
			outCompositeBreed = outCompositeBreed.Replace("-","");

			char[] comCh = outCompositeBreed.ToCharArray();

			ArrayList numRemoveStrings = new ArrayList();
			ArrayList numAddStrings = new ArrayList();

			// After a number is read, i += numDigits plus the loop increment moves past the number
			// and the one character after it. In a string like "F75J25", that character is the
			// next breed letter.
			for(int i = 0; i < comCh.Length; i++)
			{
				string currNum = comCh[i].ToString();

				if(!char.IsLetter(comCh[i]))
				{
					int numDigits = 1;
					if(i < comCh.Length-1 && !char.IsLetter(comCh[i+1]))
					{
						numDigits = 2;
						if(i < comCh.Length-2 && !char.IsLetter(comCh[i+2]))
						{
							numDigits = 3;
						}
					}
					
					string numstr = "";
					int numconv = 0;
					for(int x = 0; x < numDigits; x++)
					{
						numstr += comCh[i+x].ToString();
					}
					numconv = (int.Parse(numstr)*16)/100;
					numRemoveStrings.Add(numstr);
					numAddStrings.Add(numconv);
					i += numDigits;
				}
			}
			// Each recorded number string is replaced everywhere it occurs in the whole string, in
			// the order the numbers were found.
			for(int j = 0; j < numRemoveStrings.Count; j++)
			{
				outCompositeBreed = outCompositeBreed.Replace(numRemoveStrings[j].ToString(),numAddStrings[j].ToString());
			}

			return outCompositeBreed;
		}

		/// <summary>
		/// Classifies a composite by its first letter. A second letter marks it as multi-breed
		/// unless "PED" appears anywhere in the string. First letters A, F and J each map to one
		/// code when single-breed and another when multi-breed; any other first letter, or no
		/// letter at all, returns 0. For example "F12J4" has the second letter J and no "PED", so
		/// it returns 185, while "F16" returns 12.
		/// </summary>
		public static int GetBreedFromComposite(string pCompositeBreed)
		{
			string currBreed = "";
			bool multiBreed = false;
			char[] compCh = pCompositeBreed.ToCharArray();
			int breedCode = 0;
			for(int i = 0; i < compCh.Length; i++)
			{
				string currNum = compCh[i].ToString();
				if(char.IsLetter(compCh[i]) )
				{
					if(currBreed == "")
					{
						currBreed = currNum;
					}
					else
					{
						// The letters of "PED" are themselves letters, so without this check a
						// string such as "FPED" would be treated as multi-breed.
						if(pCompositeBreed.IndexOf("PED") >= 0)
						{
							break;
						}
						multiBreed = true;
						break;
					}
				}
			}
			
			if(currBreed == "A")
			{
				if(multiBreed)
				{
					breedCode = 70;
				}
				else
				{
					breedCode = 2;
				}
			}
			else if(currBreed == "F")
			{
				if(multiBreed)
				{
					breedCode = 185;
				}
				else
				{
					breedCode = 12;
				}
			}
			else if(currBreed == "J")
			{
				if(multiBreed)
				{
					breedCode = 127;
				}
				else
				{
					breedCode = 20;
				}
			}

			return breedCode;

		}

		/// <summary>
		/// Builds a composite breed string in sixteenths for the offspring of a dam and a sire
		/// stock. Each breed gets (dam16ths + sire16ths)/2 by integer division, written as its
		/// first letter followed by the number, with sire breeds first; if the halves sum to less
		/// than 16, the breed with the highest total gains one. For example sire F16 with dam F9J7
		/// gives F 25/2 = 12 and J 7/2 = 3; the sum of 15 is short, so F becomes 13 and the result
		/// is "F13J3". An empty string is returned when the sire stock ID is 0, its herd book
		/// number is not a whole number, no single bull record matches, or the dam has no
		/// composite.
		/// </summary>
		public string BuildCompositeBreedString(long pDamID, long pSireStockID)
		{
			DataTable breedTable = new DataTable();
			string sireBreed_1;
			string sireBreed_2;
			int sire16ths_1 = 0;
			int sire16ths_2 = 0;

			string retString = "";

			// Breed is the primary key so that Rows.Find can merge the dam's count into the row
			// the sire already created for the same letter.
			DataColumn tempCol = new DataColumn("Breed");
			breedTable.Columns.Add(tempCol);
			DataColumn[] pKeys = new DataColumn[1];
			pKeys[0] = tempCol;
			breedTable.PrimaryKey = pKeys;

			// The 16ths columns have no declared type and so hold strings; every sum parses them
			// with int.Parse.
			tempCol = new DataColumn("Dam16ths");
			tempCol.DefaultValue = "0";
			breedTable.Columns.Add(tempCol);

			tempCol = new DataColumn("Sire16ths");
			tempCol.DefaultValue = "0";
			breedTable.Columns.Add(tempCol);

			// Total is typed int so that the "Total desc" sort below is numeric.
			tempCol = new DataColumn("Total",typeof(int));
			tempCol.DefaultValue = 0;
			breedTable.Columns.Add(tempCol);

			//Analyse Sire
			EnterpriseManager.SireStock thisSireStock = new EnterpriseManager.SireStock();
			if(pSireStockID == 0)
			{
				return retString;
			}
			string temp2 = thisSireStock.View(pSireStockID)["HerdBookNumber"].ToString().Trim();
			// The parse only tests that the herd book number is a whole number; the parsed value
			// is discarded.
			try
			{
				long temp = long.Parse(temp2);
			}
			catch
			{
				return retString;
			}
			// The bull is looked up two ways: by AB code or Animal Key in the bull table, and by
			// International ID through a join with the international ID table.
			string ABWhereStr = string.Format("(([AB code] = '{0}') OR ([Animal Key] = '{0}'))",temp2);
			string LICWhereStr = string.Format("(B.[International ID] = '{0}')",temp2);
			DatabaseInteraction.DataAccess oDAFINAL1 = new DatabaseInteraction.DataAccess();
			oDAFINAL1.LoadWhereDatabaseTable(ABWhereStr,"LicBulls");
			DataTable tempABData = oDAFINAL1.ds.Tables[0];

			DatabaseInteraction.DataAccess oDAFINAL2 = new DatabaseInteraction.DataAccess();
			oDAFINAL2.LoadJoinDatabaseTable("[Animal Key]","LicBulls","LicInternationalIDs",LICWhereStr);
			DataTable tempLICData = oDAFINAL2.ds.Tables[0];

			if(oDAFINAL1.ds.Tables[0].Rows.Count == 0 && oDAFINAL2.ds.Tables[0].Rows.Count == 0)
			{
				return retString;
			}

			DataView ABDataView = new DataView(tempABData);

			// The direct match is preferred, and the international ID match is read only when
			// there is no direct match. More than one row from whichever source is used gives an
			// empty result.
			if(ABDataView.Count == 1)
			{
				sireBreed_1 = ABDataView[0]["Breed 1"].ToString().Trim();
				sireBreed_2 = ABDataView[0]["Breed 2"].ToString().Trim();
				// The second breed's count is read only when its name is non-empty, so a one-breed
				// bull keeps sire16ths_2 at 0.
				sire16ths_1 = int.Parse(ABDataView[0]["Breed 1 16ths"].ToString().Trim());

				if(sireBreed_2 != "")
				{
					sire16ths_2 = int.Parse(ABDataView[0]["Breed 2 16ths"].ToString().Trim());
				}
			}
			else if(ABDataView.Count == 0)
			{
				DataView LICDataView = new DataView(tempLICData);
				if(LICDataView.Count == 1)
				{
					sireBreed_1 = LICDataView[0]["Breed 1"].ToString().Trim();
					sireBreed_2 = LICDataView[0]["Breed 2"].ToString().Trim();
					sire16ths_1 = int.Parse(LICDataView[0]["Breed 1 16ths"].ToString().Trim());

					if(sireBreed_2 != "")
					{
						sire16ths_2 = int.Parse(LICDataView[0]["Breed 2 16ths"].ToString().Trim());
					}
				}
				else
				{
					return retString;
				}
			}
			else
			{
				return retString;
			}

			DataRow sireRow = breedTable.NewRow();
			// Only the first character of the breed name is stored, so breeds are identified by
			// their initial letter, the same form the dam's composite uses.
			sireRow["Breed"] = sireBreed_1.Substring(0,1);
			sireRow["Sire16ths"] = sire16ths_1;
			breedTable.Rows.Add(sireRow);
			// If both sire breed names share a first letter, this second row breaks the primary
			// key and Rows.Add throws ConstraintException.
			if(sire16ths_2 > 0)
			{
				sireRow = breedTable.NewRow();
				sireRow["Breed"] = sireBreed_2.Substring(0,1);//add to length to use full word
				sireRow["Sire16ths"] = sire16ths_2;
				breedTable.Rows.Add(sireRow);
			}
			//Now analyse dam
			Animal damAnimal = new Animal(pDamID);

			if(damAnimal.CompositeBreedString == "")
			{
				return retString;
			}
			// A composite starting with a digit gets a "U" prefix, so the parse below sees a
			// letter before the first number.
			if(!char.IsLetter(damAnimal.CompositeBreedString.Substring(0,1).ToCharArray()[0]))
			{
				damAnimal.CompositeBreedString = "U" + damAnimal.CompositeBreedString;
			}

			char[] compCh = damAnimal.CompositeBreedString.ToCharArray();


			DataRow aRow = null;
			bool newRow = false;
			string currBreed = "";
			// Letters collect into currBreed. At the first digit, the inner loop gathers the whole
			// digit run into currPerc, then steps i back one so that the outer loop's increment
			// lands on the next letter. For dam "F9J7" with a sire row F already present, F's
			// Dam16ths becomes 0 + 9 and a new J row gets "7".
			for(int i = 0; i < compCh.Length; i++)
			{
				string currNum = compCh[i].ToString();

				if(char.IsLetter(compCh[i]))
				{
					currBreed += currNum;
				}
				else
				{
					string currPerc = "";
					while(i < compCh.Length)
					{
						if(!char.IsLetter(compCh[i]))
						{
							currPerc += compCh[i].ToString();
							i++;
						}
						else
						{
							i--;
							break;
						}
					}
					
					// A row created for the previous breed is only added to the table here, before
					// the next Find, so a letter repeated later in the dam string finds that row
					// and adds to it.
					if(aRow != null && newRow)
					{
						newRow = false;
						breedTable.Rows.Add(aRow);
					}
					// If the lookup throws, the error is logged with the dam composite, and aRow
					// keeps the row from the previous breed.
					try
					{
						aRow = breedTable.Rows.Find(currBreed.Substring(0,1));
					}
					catch(Exception e)
					{
						new Utilities.ErrorLog(e,damAnimal.CompositeBreedString + " Dam is " + currBreed);
					}

					if(aRow == null)
					{
						newRow = true;
						aRow = breedTable.NewRow();
						aRow["Breed"] = currBreed.Substring(0,1);//add to length to use full word
						aRow["Dam16ths"] = currPerc;
					}
					else
					{
						aRow["Dam16ths"] = (int.Parse(aRow["Dam16ths"].ToString().Trim())) + (int.Parse(currPerc));
					}
					currBreed = "";
					// A dam composite containing "PED" after its first character counts as 16
					// sixteenths of the breed just read, and parsing stops there.
					if(damAnimal.CompositeBreedString.IndexOf("PED") > 0 || damAnimal.CompositeBreedString.Length == 1)//or on entire dam composite
					{
						aRow["Dam16ths"] = "16";
						break;
					}
				}
			}//end of for necessary even if we break out of loop
			// When no digit was met, as in "F" or "FPED", aRow is still null, and the whole dam
			// counts as 16 sixteenths of the first collected letter.
			if(aRow == null && currBreed != "")
			{
				aRow = breedTable.Rows.Find(currBreed.Substring(0,1));
				if(aRow == null)
				{
					newRow = true;
					aRow = breedTable.NewRow();
					aRow["Breed"] = currBreed.Substring(0,1);
				}
				aRow["Dam16ths"] = "16";
			}
			// Adds any new row still pending from the loop or from the block above.
			if(aRow != null && newRow)
			{
				breedTable.Rows.Add(aRow);
			}

			// totalBreeds sums the halved values using integer division, so each odd total loses a
			// half. The loop below makes up for this by adding one to the top breed.
			int totalBreeds = 0;
			for(int i = 0; i < breedTable.Rows.Count; i++)
			{
				int dam16ths = int.Parse(breedTable.Rows[i]["Dam16ths"].ToString().Trim());
				int sire16ths = int.Parse(breedTable.Rows[i]["Sire16ths"].ToString().Trim());
				breedTable.Rows[i]["Total"] = dam16ths + sire16ths;
				totalBreeds += (dam16ths + sire16ths)/2;
			}
			DataView totalDataView	= new DataView(breedTable);
			totalDataView.Sort		= "Total desc";
			string topBreed = totalDataView[0]["Breed"].ToString().Trim();

			for(int i = 0; i < breedTable.Rows.Count; i++)
			{
				int adjust16ths = 0;
				// Only one sixteenth is added, to the breed first in the sorted view, whatever the
				// size of the shortfall.
				if(totalBreeds < 16 && breedTable.Rows[i]["Breed"].ToString().Trim() == topBreed)
				{
					adjust16ths = 1;
				}

				int dam16ths = int.Parse(breedTable.Rows[i]["Dam16ths"].ToString().Trim());
				int sire16ths = int.Parse(breedTable.Rows[i]["Sire16ths"].ToString().Trim());
				retString = retString + string.Format("{0}{1}",breedTable.Rows[i]["Breed"],(adjust16ths + (dam16ths + sire16ths)/2));
			}

			return retString;
		}

		/// <summary>
		/// Returns the share of pBreed, a single letter, in a composite: the digits after the first
		/// matching letter, up to the next letter, divided by the sum of all numbers in the string.
		/// For "F12J4" and "J" the total is 16 and the digits are "4", giving 0.25. A breed absent
		/// from the string gives 0, while a matching letter in a string containing "PED", or in a
		/// one-character string, gives 1.
		/// </summary>
		public static double GetPercentageFromComposite(string pCompositeBreed, string pBreed)
		{
			char[] compCh = pCompositeBreed.ToCharArray();
			double per;
			per = 0;
			bool inBreed = false;
			string currPercent = "";
			string currAdd = "";
			int totalAdd = 0;
			for(int i = 0; i < compCh.Length; i++)
			{
				string currNum = compCh[i].ToString();

				if(char.IsLetter(compCh[i]))
				{
					if(currAdd != "")
					{
						totalAdd += int.Parse(currAdd);
						currAdd = "";
					}
				}
				else
				{
					currAdd += compCh[i].ToString();
				}
				if(i == compCh.Length - 1)
				{
					if("" != currAdd)
					{
						totalAdd += int.Parse(currAdd);
					}
				}
			}

			// A total above 16 is logged but still used as the divisor, so the returned share
			// stays relative to the actual total.
			if(totalAdd > 16)
			{
				new Utilities.ErrorLog(new Exception(),pCompositeBreed + ":" + totalAdd);
			}

			for(int i = 0; i < compCh.Length; i++)
			{
				string currNum = compCh[i].ToString();
				if(char.IsLetter(compCh[i]))
				{
					if(inBreed == true)
					{
						break;
					}

					if(currNum.ToString() == pBreed)
					{
						inBreed = true;

						if(pCompositeBreed.IndexOf("PED") >= 0)
						{
							per = 1;
							break;
						}
						else if(pCompositeBreed.Length == 1)
						{
							per = 1;
							break;
						}

					}
				}
				else
				{
					if(inBreed)
					{
						currPercent += compCh[i].ToString();
					}
					
				}
			}//end of for necessary even if we break out of loop
			if(currPercent != "")
			{
				per = double.Parse(currPercent)/(double)(totalAdd);
			}

			return per;
		}

		/// <summary>
		/// Loads bull records for every herd book number in pSires with one query per source, then
		/// filters them in memory per sire. The result has a Name column plus one string column per
		/// entry of pRequestedBv. It holds one row per sire, in pSires order, for each sire that
		/// matched exactly one direct row or, when there is no direct row, exactly one
		/// international ID row; other sires get no row. A requested name missing from the source
		/// table makes the DataRowView indexer throw ArgumentException.
		/// </summary>
		DataTable getSirePathWayBv(ArrayList pRequestedBv, ArrayList pSires)
		{
			DataTable retDT = new DataTable();

			retDT.Columns.Add("Name",typeof(string));

			for(int i = 0; i < pRequestedBv.Count; i++)
			{
				retDT.Columns.Add(pRequestedBv[i].ToString(),typeof(string));
			}

			string ABWhereStr = "";
			string LICWhereStr = "";
			// The clauses are joined with OR, so an empty pSires leaves both clauses empty.
			// CalculateBreedingWorth only calls this method with at least one number.
			for(int i = 0; i < pSires.Count; i++)
			{
				ABWhereStr += string.Format("(([AB code] = '{0}') OR ([Animal Key] = '{0}'))",pSires[i].ToString());
				LICWhereStr += string.Format("(B.[International ID] = '{0}')",pSires[i].ToString());
				if(i < pSires.Count-1)
				{
					ABWhereStr += " OR ";
					LICWhereStr += " OR ";
				}
			}
			DatabaseInteraction.DataAccess oDAFINAL1 = new DatabaseInteraction.DataAccess();
			oDAFINAL1.LoadWhereDatabaseTable(ABWhereStr,"LicBulls");
			DataTable tempABData = oDAFINAL1.ds.Tables[0];

			DatabaseInteraction.DataAccess oDAFINAL2 = new DatabaseInteraction.DataAccess();
			oDAFINAL2.LoadJoinDatabaseTable("[Animal Key]","LicBulls","LicInternationalIDs",LICWhereStr);
			DataTable tempLICData = oDAFINAL2.ds.Tables[0];

			for(int i = 0; i < pSires.Count; i++)
			{
				DataView ABDataView = new DataView(tempABData);
				ABDataView.RowFilter = string.Format("(([AB code] = '{0}') OR ([Animal Key] = '{0}'))",pSires[i].ToString());


				if(ABDataView.Count == 1)
				{
					DataRow workRow = retDT.NewRow();
					workRow["Name"] = pSires[i].ToString();
					for(int j = 0; j < pRequestedBv.Count; j++)
					{
						workRow[pRequestedBv[j].ToString()] = ABDataView[0][pRequestedBv[j].ToString()];
					}

					retDT.Rows.Add(workRow);
				}
				else if(ABDataView.Count == 0)
				{
					DataView LICDataView = new DataView(tempLICData);
					LICDataView.RowFilter = string.Format("([International ID] = '{0}')",pSires[i].ToString());
					if(LICDataView.Count == 1)
					{
						DataRow workRow = retDT.NewRow();
						workRow["Name"] = pSires[i].ToString();
						for(int j = 0; j < pRequestedBv.Count; j++)
						{
							workRow[pRequestedBv[j].ToString()] = LICDataView[0][pRequestedBv[j].ToString()];
						}

						retDT.Rows.Add(workRow);
					}
				}

			}


			return retDT;

		}

		/// <summary>
		/// Returns one row per entry of pStuds, in that order, copying values from the first pFound
		/// row whose Name matches. When no row matches, "0" is written into every value column, so
		/// a stud with no record yields a row of zeros. Column 0 is Name, so copying starts at
		/// column 1.
		/// </summary>
		private DataTable alignSirePathwayRows(DataTable pFound, string[] pStuds)
		{
			DataTable aligned = pFound.Clone();
			for(int i = 0; i < pStuds.Length; i++)
			{
				DataRow[] match = pFound.Select(string.Format("Name = '{0}'", pStuds[i]));
				DataRow newRow = aligned.NewRow();
				newRow["Name"] = pStuds[i];
				for(int c = 1; c < aligned.Columns.Count; c++)
				{
					newRow[c] = (match.Length > 0) ? match[0][c] : "0";
				}
				aligned.Rows.Add(newRow);
			}
			return aligned;
		}

		/// <summary>
		/// Returns the breeding worth of one animal and fills the breeding values and reliabilities
		/// through the out parameters. Milk, fat and protein values come from the animal's PTAs.
		/// When all three PTAs are zero, the method returns 0 unless pAllowSirePathway is set; in
		/// that case sirePathwayUsed is set and those three values come from ancestral sire records
		/// instead. Somatic cell, liveweight and fertility values come only from ancestral sire
		/// records, and they stay 0 when no usable herd book number is found.
		/// </summary>
		public double CalculateBreedingWorth(	long pInternalAnimalID,
			DataTable pMilkRecords,
			out double milkBv,
			out double protBv ,
			out double fatBv,
			out double sccBv,
			out double liveWeightBv,
			out double fertilityBv,
			out double residualValueBv,
			out double sccBvRel,
			out double liveWeightBvRel,
			out double fertilityBvRel,
			out double milkBvRel,
			out double fatBvRel,
			out double protBvRel,
			bool pAllowSirePathway,
			out bool sirePathwayUsed)
		{
			double retBs = 0;
			milkBv = 0;
			protBv = 0;
			fatBv = 0;
			sccBv = 0;
			liveWeightBv = 0;
			fertilityBv = 0;
			residualValueBv = 0;
			sirePathwayUsed = false;
			sccBvRel =0;
			liveWeightBvRel = 0;
			fertilityBvRel = 0;
			milkBvRel = 0;
			fatBvRel = 0;
			protBvRel = 0;

			long damID = 0;
			long damID_2 = 0;

			Animal thisAnimal = new Animal(pInternalAnimalID);
			// All three PTAs at zero is read as no PTA having been entered.
			if(thisAnimal.PtaMilk == 0 && thisAnimal.PtaFat == 0 && thisAnimal.PtaProtein == 0)
			{
				if(pAllowSirePathway)
				{
					sirePathwayUsed = true;
				}
				else
				{
					return retBs;
				}
			}
			else
			{
				// The breed name is only consulted when the animal has no composite and its
				// evaluation group is outside 1 to 7.
				IDManagement.ListManager breedList	= new IDManagement.ListManager("AnimalBreeds");
				string stBreed							= breedList.GetName(thisAnimal.Breed.ToString());

				// Starts from the UK coefficients; IsUSA overwrites every set below.
				double jsy_milk_base = JSY_MILK_BASE_UK;
				double jsy_fat_base = JSY_FAT_BASE_UK;
				double jsy_prot_base = JSY_PROT_BASE_UK;
				double jsy_milk_fact = JSY_MILK_FACT_UK;
				double jsy_fat_fact = JSY_FAT_FACT_UK;
				double jsy_prot_fact = JSY_PROT_FACT_UK;

				double hol_milk_base = HOL_MILK_BASE_UK;
				double hol_fat_base = HOL_FAT_BASE_UK;
				double hol_prot_base = HOL_PROT_BASE_UK;
				double hol_milk_fact = HOL_MILK_FACT_UK;
				double hol_fat_fact = HOL_FAT_FACT_UK;
				double hol_prot_fact = HOL_PROT_FACT_UK;

				double geu_milk_base = GEU_MILK_BASE_UK;
				double geu_fat_base = GEU_FAT_BASE_UK;
				double geu_prot_base = GEU_PROT_BASE_UK;
				double geu_milk_fact = GEU_MILK_FACT_UK;
				double geu_fat_fact = GEU_FAT_FACT_UK;
				double geu_prot_fact = GEU_PROT_FACT_UK;

				double rdc_milk_base = RDC_MILK_BASE_UK;
				double rdc_fat_base = RDC_FAT_BASE_UK;
				double rdc_prot_base = RDC_PROT_BASE_UK;
				double rdc_milk_fact = RDC_MILK_FACT_UK;
				double rdc_fat_fact = RDC_FAT_FACT_UK;
				double rdc_prot_fact = RDC_PROT_FACT_UK;

				if(IsUSA)
				{
					jsy_milk_base = JSY_MILK_BASE_US;
					jsy_fat_base = JSY_FAT_BASE_US;
					jsy_prot_base = JSY_PROT_BASE_US;
					jsy_milk_fact = JSY_MILK_FACT_US;
					jsy_fat_fact = JSY_FAT_FACT_US;
					jsy_prot_fact = JSY_PROT_FACT_US;

					hol_milk_base = HOL_MILK_BASE_US;
					hol_fat_base = HOL_FAT_BASE_US;
					hol_prot_base = HOL_PROT_BASE_US;
					hol_milk_fact = HOL_MILK_FACT_US;
					hol_fat_fact = HOL_FAT_FACT_US;
					hol_prot_fact = HOL_PROT_FACT_US;

					geu_milk_base = GEU_MILK_BASE_US;
					geu_fat_base = GEU_FAT_BASE_US;
					geu_prot_base = GEU_PROT_BASE_US;
					geu_milk_fact = GEU_MILK_FACT_US;
					geu_fat_fact = GEU_FAT_FACT_US;
					geu_prot_fact = GEU_PROT_FACT_US;

					rdc_milk_base = RDC_MILK_BASE_US;
					rdc_fat_base = RDC_FAT_BASE_US;
					rdc_prot_base = RDC_PROT_BASE_US;
					rdc_milk_fact = RDC_MILK_FACT_US;
					rdc_fat_fact = RDC_FAT_FACT_US;
					rdc_prot_fact = RDC_PROT_FACT_US;

				}

					// With a composite, the J share uses the JSY set, the A share the RDC set, and
					// the remainder the HOL set. For example "F12J4" with PtaMilk 100 under the UK
					// set: jsyPer 0.25 and aysPer 0 give milkBv = (-821.0785 + 105.91) * 0.25 +
					// (731.9378 + 85.53) * 0.75, about -178.79 + 613.10 = 434.31.
					if(thisAnimal.CompositeBreedString != "")
					{

						double jsyPer = GetPercentageFromComposite(thisAnimal.CompositeBreedString,"J");
						double aysPer = GetPercentageFromComposite(thisAnimal.CompositeBreedString,"A");

						milkBv = ((jsy_milk_base + (jsy_milk_fact * thisAnimal.PtaMilk)) * jsyPer) 
							+ ((rdc_milk_base + (rdc_milk_fact * thisAnimal.PtaMilk)) * aysPer)
							+ ((hol_milk_base + (hol_milk_fact * thisAnimal.PtaMilk)) * (1-(jsyPer+aysPer)));

						protBv = ((jsy_prot_base + (jsy_prot_fact * thisAnimal.PtaProtein/10)) * jsyPer) 
							+ ((rdc_prot_base + (rdc_prot_fact * thisAnimal.PtaProtein/10)) * aysPer)
							+ ((hol_prot_base + (hol_prot_fact * thisAnimal.PtaProtein/10)) * (1-(jsyPer+aysPer)));

						fatBv = ((jsy_fat_base + (jsy_fat_fact * thisAnimal.PtaFat/10)) * jsyPer)
							+ ((rdc_fat_base + (rdc_fat_fact * thisAnimal.PtaFat/10)) * aysPer)
							+ ((hol_fat_base + (hol_fat_fact * thisAnimal.PtaFat/10)) * (1-(jsyPer+aysPer)));

					}
					else
					{
						// Without a composite, evaluation group 1 uses HOL, groups 2 or 3 use RDC,
						// groups 4 or 6 use JSY, and groups 5 or 7 use GEU. Other groups fall back
						// to the breed name: exactly "jersey" uses JSY, a name containing
						// "holstein" and no "x" uses HOL, and anything else averages JSY and HOL
						// equally.
						if(thisAnimal.PtaEvalGroup == 1)
						{
							milkBv = hol_milk_base + (hol_milk_fact * thisAnimal.PtaMilk);
							protBv = hol_prot_base + (hol_prot_fact * thisAnimal.PtaProtein/10);
							fatBv = hol_fat_base + (hol_fat_fact * thisAnimal.PtaFat/10);
						}
						else if(thisAnimal.PtaEvalGroup == 2  || thisAnimal.PtaEvalGroup == 3)
						{
							milkBv = rdc_milk_base + (rdc_milk_fact * thisAnimal.PtaMilk);
							protBv = rdc_prot_base + (rdc_prot_fact * thisAnimal.PtaProtein/10);
							fatBv = rdc_fat_base + (rdc_fat_fact * thisAnimal.PtaFat/10);
						}
						else if(thisAnimal.PtaEvalGroup == 4 || thisAnimal.PtaEvalGroup == 6)
						{
							milkBv = jsy_milk_base + (jsy_milk_fact * thisAnimal.PtaMilk);
							protBv = jsy_prot_base + (jsy_prot_fact * thisAnimal.PtaProtein/10);
							fatBv = jsy_fat_base + (jsy_fat_fact * thisAnimal.PtaFat/10);
						}
						else if(thisAnimal.PtaEvalGroup == 5 || thisAnimal.PtaEvalGroup == 7)
						{
							milkBv = geu_milk_base + (geu_milk_fact * thisAnimal.PtaMilk);
							protBv = geu_prot_base + (geu_prot_fact * thisAnimal.PtaProtein/10);
							fatBv = geu_fat_base + (geu_fat_fact * thisAnimal.PtaFat/10);

						}
						else if(stBreed.ToLower() == "jersey")
						{
							milkBv = jsy_milk_base + (jsy_milk_fact * thisAnimal.PtaMilk);
							protBv = jsy_prot_base + (jsy_prot_fact * thisAnimal.PtaProtein/10);
							fatBv = jsy_fat_base + (jsy_fat_fact * thisAnimal.PtaFat/10);
						}
						else if(stBreed.ToLower().IndexOf("x") < 0 && stBreed.ToLower().IndexOf("holstein") >=0)
						{
							milkBv = hol_milk_base + (hol_milk_fact * thisAnimal.PtaMilk);
							protBv = hol_prot_base + (hol_prot_fact * thisAnimal.PtaProtein/10);
							fatBv = hol_fat_base + (hol_fat_fact * thisAnimal.PtaFat/10);
						}
						else
						{
							milkBv = ((jsy_milk_base + (jsy_milk_fact * thisAnimal.PtaMilk)) * 0.5) + ((hol_milk_base + (hol_milk_fact * thisAnimal.PtaMilk)) * 0.5);
							protBv = ((jsy_prot_base + (jsy_prot_fact * thisAnimal.PtaProtein/10)) * 0.5) + ((hol_prot_base + (hol_prot_fact * thisAnimal.PtaProtein/10)) * 0.5);
							fatBv = ((jsy_fat_base + (jsy_fat_fact * thisAnimal.PtaFat/10)) * 0.5) + ((hol_fat_base + (hol_fat_fact * thisAnimal.PtaFat/10)) * 0.5);
						}
					}
			
			
			}//end of pta entered

			// damStud holds the herd book number of the animal's own sire stock, damStud_2 that of
			// the dam's sire, and damdamStud that of the dam's dam's sire. This order is the one
			// later passed to alignSirePathwayRows.
			string damStud		= "";
			string damStud_2	= "";
			string damdamStud	= "";
		
			EnterpriseManager.SireStock	sireStock = new EnterpriseManager.SireStock();
			
			if(thisAnimal.SireStockID != 0)
			{
				damStud = sireStock.View(thisAnimal.SireStockID)["HerdBookNumber"].ToString().Trim();
			}

			// Dam lookups run only for a dam national ID longer than three characters. A dam found
			// in the herd supplies her own records; otherwise the milk recording rows are
			// searched.
			if(thisAnimal.DamNationalID.Length > 3)
			{
				damID = Animal.GetInternalIDEverInHerdExact(thisAnimal.DamNationalID,thisAnimal.InternalHerdID);
				if(damID == 0)
				{
					// Milk record rows are matched on column "et" using the ear tag form from
					// ConvertToMRecEarTag, and they must match exactly once. Their "sire" and
					// "dam" columns give the next herd book value and the next dam tag.
					if(pMilkRecords.Rows.Count > 0)
					{
						string newDamNational = "";
						//dam is not currently in herd, so look for her in the herd records file to see if they recorded her or had
						//entered her in ther computer.
						DataView damView = new DataView(pMilkRecords);
						damView.RowFilter = string.Format("et = '{0}'",Animal.ConvertToMRecEarTag(thisAnimal.DamNationalID));
						if(damView.Count == 1)
						{
							damStud_2 = damView[0]["sire"].ToString().Trim();
							newDamNational = damView[0]["dam"].ToString().Trim();
						}
						if(newDamNational != "")
						{
							damView = new DataView(pMilkRecords);
							// The dam's dam is matched on the "dam" value as read, without
							// ConvertToMRecEarTag.
							damView.RowFilter = string.Format("et = '{0}'",newDamNational);
							if(damView.Count == 1)
							{
								damdamStud = damView[0]["sire"].ToString().Trim();
							}
						}
					}
				}
				else
				{
					Animal damAnimal = new Animal(damID); 
					if(damAnimal.SireStockID != 0)
					{
						damStud_2 = sireStock.View(damAnimal.SireStockID)["HerdBookNumber"].ToString().Trim();
					}
					// The dam's dam is looked up by her national ID in the same herd. If she is
					// not found, only damdamStud is sought in the milk records.
					damID_2 = Animal.GetInternalIDEverInHerdExact(damAnimal.DamNationalID,thisAnimal.InternalHerdID);
					if(damID_2 == 0)
					{
						if(pMilkRecords.Rows.Count > 0)
						{
							//dam is not currently in herd, so look for her in the herd records file to see if they recorded her or had
							//entered her in ther computer.
							DataView damView = new DataView(pMilkRecords);
							damView.RowFilter = string.Format("et = '{0}'",Animal.ConvertToMRecEarTag(damAnimal.DamNationalID));
							if(damView.Count == 1)
							{
								damdamStud = damView[0]["sire"].ToString().Trim();
							}
						}
					}
					else
					{
						Animal dam2Animal = new Animal(damID_2); 
						if(dam2Animal.SireStockID != 0)
						{
							damdamStud = sireStock.View(dam2Animal.SireStockID)["HerdBookNumber"].ToString().Trim();
						}
					}
				}
			}
			// Only values that int.Parse accepts are searched. A non-numeric or out-of-range value
			// is dropped by the empty catch but keeps its place in the alignment below, where it
			// gets zeros.
			ArrayList searchArr = new ArrayList();
			ArrayList returnABArr = new ArrayList();
			if(damStud != "")
			{
				try
				{
					int i_damStud = int.Parse(damStud);
					searchArr.Add(damStud);
				}
				catch
				{

				}
			}
			if(damStud_2 != "")
			{
				try
				{
					int i_damStud_2 = int.Parse(damStud_2);
					searchArr.Add(damStud_2);
				}
				catch
				{

				}
			}
			if(damdamStud != "")
			{
				try
				{
					int i_damdamStud = int.Parse(damdamStud);
					searchArr.Add(damdamStud);
				}
				catch
				{

				}
			}

			// The three non-production values and their reliabilities are always requested. Milk,
			// fat and protein are requested only on the sire pathway, so they never overwrite
			// PTA-derived values.
			if(searchArr.Count > 0)
			{
				returnABArr.Add(LIVEWEIGHT_BV_STR);
				returnABArr.Add(FERTILITY_BV_STR);
				returnABArr.Add(SCC_BV_STR);
				returnABArr.Add(LIVEWEIGHT_BV_REL_STR);
				returnABArr.Add(FERTILITY_BV_REL_STR);
				returnABArr.Add(SCC_BV_REL_STR);

				if(sirePathwayUsed)
				{
					returnABArr.Add(MILK_BV_STR);
					returnABArr.Add(FAT_BV_STR);
					returnABArr.Add(PROT_BV_STR);

					returnABArr.Add(MILK_BV_REL_STR);
					returnABArr.Add(FAT_BV_REL_STR);
					returnABArr.Add(PROT_BV_REL_STR);
				}

				// After alignment, retDT holds one row per stud in the fixed order: animal's sire,
				// dam's sire, dam's dam's sire, with zeros where nothing was found.
				DataTable retDT = alignSirePathwayRows(getSirePathWayBv(returnABArr,searchArr), new string[]{damStud, damStud_2, damdamStud});

				// Values are weighted by ancestor position at 0.5, 0.25 and 0.125, and
				// reliabilities by roughly the squares: 0.25, 0.0625 and 0.0156. For example
				// somatic cell values of 10, 20 and 0 give 0.5*10 + 0.25*20 + 0 = 10.
				if(retDT.Rows.Count == 1)
				{
					sccBv = 0.5 * double.Parse(retDT.Rows[0][SCC_BV_STR].ToString().Trim());
					liveWeightBv = 0.5 * double.Parse(retDT.Rows[0][LIVEWEIGHT_BV_STR].ToString().Trim());
					fertilityBv = 0.5 * double.Parse(retDT.Rows[0][FERTILITY_BV_STR].ToString().Trim());

					sccBvRel = 0.25 * double.Parse(retDT.Rows[0][SCC_BV_REL_STR].ToString().Trim());
					liveWeightBvRel = 0.25 * double.Parse(retDT.Rows[0][LIVEWEIGHT_BV_REL_STR].ToString().Trim());
					fertilityBvRel = 0.25 * double.Parse(retDT.Rows[0][FERTILITY_BV_REL_STR].ToString().Trim());

					if(sirePathwayUsed)
					{
						milkBv = 0.5 * double.Parse(retDT.Rows[0][MILK_BV_STR].ToString().Trim());
						fatBv = 0.5 * double.Parse(retDT.Rows[0][FAT_BV_STR].ToString().Trim());
						protBv = 0.5 * double.Parse(retDT.Rows[0][PROT_BV_STR].ToString().Trim());

						milkBvRel = 0.25 * double.Parse(retDT.Rows[0][MILK_BV_REL_STR].ToString().Trim());
						fatBvRel = 0.25 * double.Parse(retDT.Rows[0][FAT_BV_REL_STR].ToString().Trim());
						protBvRel = 0.25 * double.Parse(retDT.Rows[0][PROT_BV_REL_STR].ToString().Trim());
					}
				}
				else if(retDT.Rows.Count == 2)
				{
					sccBv = 0.5 * double.Parse(retDT.Rows[0][SCC_BV_STR].ToString().Trim()) 
						+ 0.25 * double.Parse(retDT.Rows[1][SCC_BV_STR].ToString().Trim());

					liveWeightBv = 0.5 * double.Parse(retDT.Rows[0][LIVEWEIGHT_BV_STR].ToString().Trim())
						+ 0.25 * double.Parse(retDT.Rows[1][LIVEWEIGHT_BV_STR].ToString().Trim());

					fertilityBv = 0.5 * double.Parse(retDT.Rows[0][FERTILITY_BV_STR].ToString().Trim())
						+ 0.25 * double.Parse(retDT.Rows[1][FERTILITY_BV_STR].ToString().Trim());
					sccBvRel = 0.25 * double.Parse(retDT.Rows[0][SCC_BV_REL_STR].ToString().Trim())
						+ 0.0625 * double.Parse(retDT.Rows[1][SCC_BV_REL_STR].ToString().Trim());

					liveWeightBvRel = 0.25 * double.Parse(retDT.Rows[0][LIVEWEIGHT_BV_REL_STR].ToString().Trim())
						+ 0.0625 * double.Parse(retDT.Rows[1][LIVEWEIGHT_BV_REL_STR].ToString().Trim());

					fertilityBvRel =  0.25 * double.Parse(retDT.Rows[0][FERTILITY_BV_REL_STR].ToString().Trim())
						+ 0.0625 *double.Parse(retDT.Rows[1][FERTILITY_BV_REL_STR].ToString().Trim());

					if(sirePathwayUsed)
					{
						milkBv = 0.5 * double.Parse(retDT.Rows[0][MILK_BV_STR].ToString().Trim())
							+ 0.25 * double.Parse(retDT.Rows[1][MILK_BV_STR].ToString().Trim());

						fatBv = 0.5 * double.Parse(retDT.Rows[0][FAT_BV_STR].ToString().Trim())
							+ 0.25 * double.Parse(retDT.Rows[1][FAT_BV_STR].ToString().Trim());

						protBv =  0.5 * double.Parse(retDT.Rows[0][PROT_BV_STR].ToString().Trim())
							+ 0.25 * double.Parse(retDT.Rows[1][PROT_BV_STR].ToString().Trim());

						milkBvRel = 0.25 * double.Parse(retDT.Rows[0][MILK_BV_REL_STR].ToString().Trim())
							+ 0.0625 * double.Parse(retDT.Rows[1][MILK_BV_REL_STR].ToString().Trim());

						fatBvRel =  0.25 * double.Parse(retDT.Rows[0][FAT_BV_REL_STR].ToString().Trim())
							+ 0.0625 * double.Parse(retDT.Rows[1][FAT_BV_REL_STR].ToString().Trim());

						protBvRel = 0.25 * double.Parse(retDT.Rows[0][PROT_BV_REL_STR].ToString().Trim())
							+ 0.0625 * double.Parse(retDT.Rows[1][PROT_BV_REL_STR].ToString().Trim());
					}
				}
				else if(retDT.Rows.Count == 3)
				{
					sccBv = 0.5 * double.Parse(retDT.Rows[0][SCC_BV_STR].ToString().Trim()) 
						+ 0.25 * double.Parse(retDT.Rows[1][SCC_BV_STR].ToString().Trim())
						+ 0.125* double.Parse(retDT.Rows[2][SCC_BV_STR].ToString().Trim());

					liveWeightBv = 0.5 * double.Parse(retDT.Rows[0][LIVEWEIGHT_BV_STR].ToString().Trim())
						+ 0.25 * double.Parse(retDT.Rows[1][LIVEWEIGHT_BV_STR].ToString().Trim())
						+ 0.125 * double.Parse(retDT.Rows[2][LIVEWEIGHT_BV_STR].ToString().Trim());

					fertilityBv = 0.5 * double.Parse(retDT.Rows[0][FERTILITY_BV_STR].ToString().Trim())
						+ 0.25 * double.Parse(retDT.Rows[1][FERTILITY_BV_STR].ToString().Trim())
						+ 0.125 * double.Parse(retDT.Rows[2][FERTILITY_BV_STR].ToString().Trim());

					sccBvRel = 0.25 * double.Parse(retDT.Rows[0][SCC_BV_REL_STR].ToString().Trim())
						+ 0.0625 * double.Parse(retDT.Rows[1][SCC_BV_REL_STR].ToString().Trim())
						+ 0.0156 * double.Parse(retDT.Rows[2][SCC_BV_REL_STR].ToString().Trim());

					liveWeightBvRel = 0.25 * double.Parse(retDT.Rows[0][LIVEWEIGHT_BV_REL_STR].ToString().Trim())
						+ 0.0625 * double.Parse(retDT.Rows[1][LIVEWEIGHT_BV_REL_STR].ToString().Trim())
						+ 0.0156 * double.Parse(retDT.Rows[2][LIVEWEIGHT_BV_REL_STR].ToString().Trim());

					fertilityBvRel =  0.25 * double.Parse(retDT.Rows[0][FERTILITY_BV_REL_STR].ToString().Trim())
						+ 0.0625 *double.Parse(retDT.Rows[1][FERTILITY_BV_REL_STR].ToString().Trim())
						+ 0.0156 *double.Parse(retDT.Rows[2][FERTILITY_BV_REL_STR].ToString().Trim());

					if(sirePathwayUsed)
					{
						milkBv = 0.5 * double.Parse(retDT.Rows[0][MILK_BV_STR].ToString().Trim())
							+ 0.25 * double.Parse(retDT.Rows[1][MILK_BV_STR].ToString().Trim())
							+ 0.125 * double.Parse(retDT.Rows[2][MILK_BV_STR].ToString().Trim());

						fatBv = 0.5 * double.Parse(retDT.Rows[0][FAT_BV_STR].ToString().Trim())
							+ 0.25 * double.Parse(retDT.Rows[1][FAT_BV_STR].ToString().Trim())
							+ 0.125 * double.Parse(retDT.Rows[2][FAT_BV_STR].ToString().Trim());

						protBv =  0.5 * double.Parse(retDT.Rows[0][PROT_BV_STR].ToString().Trim())
							+ 0.25 * double.Parse(retDT.Rows[1][PROT_BV_STR].ToString().Trim()) 
							+ 0.125 * double.Parse(retDT.Rows[2][PROT_BV_STR].ToString().Trim());

						milkBvRel = 0.25 * double.Parse(retDT.Rows[0][MILK_BV_REL_STR].ToString().Trim())
							+ 0.0625 * double.Parse(retDT.Rows[1][MILK_BV_REL_STR].ToString().Trim())
							+ 0.0156 * double.Parse(retDT.Rows[2][MILK_BV_REL_STR].ToString().Trim());

						fatBvRel =  0.25 * double.Parse(retDT.Rows[0][FAT_BV_REL_STR].ToString().Trim())
							+ 0.0625 * double.Parse(retDT.Rows[1][FAT_BV_REL_STR].ToString().Trim())
							+ 0.0156 * double.Parse(retDT.Rows[2][FAT_BV_REL_STR].ToString().Trim());

						protBvRel = 0.25 * double.Parse(retDT.Rows[0][PROT_BV_REL_STR].ToString().Trim())
							+ 0.0625 * double.Parse(retDT.Rows[1][PROT_BV_REL_STR].ToString().Trim())
							+ 0.0156 * double.Parse(retDT.Rows[2][PROT_BV_REL_STR].ToString().Trim());
					}

				}


			}

			// Residual value is fixed at 0, so RESIDUAL_VALUE_EV adds nothing to the worth.
			residualValueBv = 0;

			// Continuing the milk example, a milkBv of 434.31 contributes 434.31 * -0.085, about
			// -36.92.
			retBs =	(double)(milkBv)	*	MILK_EV +
					(double)(protBv)	*	PROTEIN_EV +
					(double)(fatBv)		*	FAT_EV +
					(double)(sccBv)		*	SCC_EV +
					(double)(liveWeightBv)	*	LIVEWEIGHT_EV +
					(double)(fertilityBv)	*	FERTILITY_EV +
					(double)(residualValueBv) *	RESIDUAL_VALUE_EV;



			return retBs;
		}



		/// <summary>
		/// Estimates the inbreeding of a mating between a sire stock and a dam by matching names in
		/// their pedigrees. Each pedigree is flattened into a list whose position 0 holds the
		/// bull's name or the dam's national ID, followed by the tree arrays. Every
		/// case-insensitive match between the two lists, ignoring null, blank and "0" entries, can
		/// add 0.5 raised to (generation of the sire-side position + generation of the dam-side
		/// position + 1); a match at position 1 on both sides adds 0.5^3 = 0.125. Null or blank
		/// tree entries are counted into pMissingDams and pMissingSires.
		/// </summary>
		public double CalculateInbreedingCo(long pSireStockID,
			long pInternalDamID,
			int pLevels,
			out int pMissingDams,
			out int pMissingSires)
		{
			double retInbreeding = 0;
			pMissingDams = 0;
			pMissingSires = 0;

			Animal thisAnimal = new Animal(pInternalDamID);

			EnterpriseManager.SireStock thisSireStock	=	new EnterpriseManager.SireStock();
			DataRow thisSireStockRow					=	thisSireStock.View(pSireStockID);
			string Bullnum								=	thisSireStockRow["HerdBookNumber"].ToString().Trim();
			// The sire tree is built from the bull's herd book number with animal ID 0. Because
			// SireTree is emptied at the end of each call, it is rebuilt every time, while DamTree
			// is built only while it is empty.
			if(SireTree.Count == 0)
			{
				SireTree = thisAnimal.BuildFamilyTree(0,pLevels,false,false,Bullnum);
			}

			if(DamTree.Count == 0)
			{
				DamTree = thisAnimal.BuildFamilyTree(pInternalDamID,pLevels,false,false,"");
			}

			ArrayList SireFamArr = new ArrayList();
			ArrayList DamFamArr = new ArrayList();
			ArrayList AlertList = new ArrayList();

			// The root entries occupy position 0 of each list, so tree entries start at position
			// 1.
			DamFamArr.Add(thisAnimal.NationalID);
			SireFamArr.Add(thisSireStockRow["Name"].ToString().Trim());

			for(int i = 0; i < DamTree.Count; i++)
			{
				string[] arrStrDam = (string[])DamTree[i];
				for(int x = 0; x < arrStrDam.Length; x++)
				{
					// Blank entries are counted as missing but still added, so later entries keep
					// their positions.
					if(arrStrDam[x] == null || arrStrDam[x].ToString().Trim() == "") 
					{
						pMissingDams = pMissingDams + 1;
					}
					DamFamArr.Add(arrStrDam[x]);
				}
			}

			for(int i = 0; i < SireTree.Count; i++)
			{
				string[] arrStrSire = (string[])SireTree[i];
				for(int x = 0; x < arrStrSire.Length; x++)
				{
					if(arrStrSire[x] == null || arrStrSire[x].ToString().Trim() == "") 
					{
						pMissingSires = pMissingSires + 1;
					}
					SireFamArr.Add(arrStrSire[x]);
				}
			}

			for(int i =0; i < SireFamArr.Count; i++)
			{
				if(SireFamArr[i] != null && SireFamArr[i].ToString().Trim() != "0" && SireFamArr[i].ToString().Trim() != "")
				{
				for(int j = 0; j < DamFamArr.Count; j++)
					{
						if(DamFamArr[j] != null && DamFamArr[j].ToString().Trim() != "0" && DamFamArr[j].ToString().Trim() != "")
						{
						if(SireFamArr[i].ToString().Trim().ToUpper() == DamFamArr[j].ToString().Trim().ToUpper())
							{
								ALERT ar;
								ar.Bull = i;
								ar.Cow = j;
								ar.Use = 1;

								// (j-1)/2, applied once and then twice, maps a dam-side position
								// to positions nearer the root in a layout where position k leads
								// to 2k+1 and 2k+2, the layout the bounds in
								// getGenerationFromIndex follow. If any earlier alert sits at one
								// of those dam-side positions, the new match is kept with Use 0
								// and adds nothing to the result.
								if(AlertList.Count > 0)
								{
									int check = (j-1)/2;
									int check2 = (check-1)/2;

									int use = 1;
									for(int a = 0; a < AlertList.Count; a++)
									{
										ALERT ar1 = (ALERT)AlertList[a];
										if(ar1.Cow == check || ar1.Cow == check2)
										{
											use = 0;
											break;
										}
									}
									if(use == 0)
									{
										ar.Use = 0;
									}
								}

								AlertList.Add(ar);
							}
						}
					}
				}
			}
			//Find sire in dams tree.
			for(int i = 0; i < DamFamArr.Count;i++)
			{
				if(DamFamArr[i] != null && DamFamArr[i].ToString().Trim() != "0" && DamFamArr[i].ToString().Trim() != "")
				{
				for(int j = 0; j < SireFamArr.Count;j++)
					{
						if(SireFamArr[j] != null && SireFamArr[j].ToString().Trim() != "0" && SireFamArr[j].ToString().Trim() != "")
						{
						if(SireFamArr[j].ToString().Trim().ToUpper() == DamFamArr[i].ToString().Trim().ToUpper())
							{
								ALERT ar;
								ar.Bull = j;
								ar.Cow = i;
								ar.Use = 1;

								if(AlertList.Count > 0)
								{
									// A pair already recorded by the first pass is not added
									// again.
									int inside2 = 0;
									for(int a = 0; a < AlertList.Count; a++)
									{
										ALERT ar1 = (ALERT)AlertList[a];
										if(ar1.Bull == j && ar1.Cow == i)
										{
											inside2 = 1;
											break;
										}
									}
									if(inside2 == 0)
									{
										int chk = (j-1)/2;
										int chk2 = (chk-1)/2;

										for(int a = 0; a < AlertList.Count; a++)
										{
											ALERT ar1 = (ALERT)AlertList[a];
											if(ar1.Bull != chk || ar1.Bull != chk2)
											{
												AlertList.Add(ar);
												break;
											}
										}
									}
								}
								else
								{
									AlertList.Add(ar);
								}
							}
						}
					}
				}
			}//end of find sire in dam's tree. 

			for(int i = 0; i < AlertList.Count; i++)
			{
				ALERT ar = (ALERT)AlertList[i];
				if(ar.Use == 1)
				{
					// For example, a match at sire-side position 4 and dam-side position 1 has
					// generations 2 and 1, and adds 0.5^4 = 0.0625.
					retInbreeding = retInbreeding + System.Math.Pow(0.5,(getGenerationFromIndex(ar.Bull) + getGenerationFromIndex(ar.Cow) + 1));
				}
			}

			SireTree = new ArrayList();

			return 	retInbreeding;
		}

		/// <summary>
		/// Maps a flattened pedigree position to its generation: 0 gives 0, 1–2 give 1, 3–6 give 2
		/// and 7–14 give 3. A position of 15 or more is logged and returns 0, so such a match is
		/// weighted as generation 0.
		/// </summary>
		int getGenerationFromIndex(int pIndex)
		{
			int retValue = 0;
			if(pIndex < 1)
			{
				retValue = 0;
			}
			else if(pIndex < 3)
			{
				retValue = 1;
			}
			else if(pIndex < 7)
			{
				retValue = 2;
			}
			else if(pIndex < 15)
			{
				retValue = 3;
			}
			else
			{
				new Utilities.ErrorLog(new Exception(),"Index too high " + pIndex);
			}
			return retValue;
		}
		//===============================================================================================================================
		public DataTable BuildSirePathwayTable()
		{
		
			// Lists the cows on the herd for today's date and, for each, copies three names from a
			// three-level pedigree: SireText from position 0 of the first array, MGS from position
			// 2 of the second, and MGGS from position 6 of the third. InternalAnimalID must hold a
			// boxed long for the cast to succeed, and each pedigree array must be long enough for
			// those positions.
			Herd thisHerd								=	new Herd(internalHerdID);
			DataTable herdData							=	thisHerd.ListCowsOnBcm(DateTime.Today);
			herdData.Columns.Add("SireText",typeof(string));
			herdData.Columns.Add("MGS",typeof(string));
			herdData.Columns.Add("MGGS",typeof(string));
			for(int i = 0; i < herdData.Rows.Count; i++)
			{
				long internalID	= (long)herdData.Rows[i]["InternalAnimalID"];

				Animal thisAnimal		= new Animal(internalID);
				ArrayList thesePedigree	= thisAnimal.BuildFamilyTree(internalID,3,false,false,"");


				string[] damTree		= (string[])thesePedigree[0]; 
				string[] gDamTree		= (string[])thesePedigree[1]; 
				string[] ggDamTree		= (string[])thesePedigree[2]; 

				herdData.Rows[i]["SireText"]		=	damTree[0];
				herdData.Rows[i]["MGS"]				=	gDamTree[2] ;
				herdData.Rows[i]["MGGS"]			=	ggDamTree[6] ;
			}

			
			
			return herdData;
		}
		
		//=================================================================================================================================

		public DataTable BuildBWTable(bool pAllowNonProduction)
		{
			
			// Builds the breeding worth table for the herd. With pAllowNonProduction, the whole
			// herd list is used with no milk records, and the sire pathway is allowed for animals
			// without PTAs. Otherwise the milk recording profile may supply an ear tag list, and
			// only cows listed for today's date are used.
			Herd thisHerd	= new Herd(internalHerdID);
			DataSet herdData = null;
			DataTable MRData = new DataTable();
			if(pAllowNonProduction)
			{
				herdData = thisHerd.ListHerd();
			}
			else
			{
				MilkRecordManager.MilkRecordingProfileInfo profile = new MilkRecordManager.MilkRecordingProfileInfo(internalHerdID);
				profile.LoadFromDatabase();
				// Only recording types 1 and 2 produce milk records. Otherwise MRData stays an
				// empty table with no columns, which CalculateBreedingWorth never filters because
				// it checks Rows.Count first.
				if(profile.RecordingType == 1 || profile.RecordingType == 2)
				{
					string dir = "C:\\MRec\\" + internalHerdID.ToString();
					ExternalInterfaceManager.TorrovelDataStream stream = new ExternalInterfaceManager.TorrovelDataStream((MilkRecordManager.eInformationSourceType)profile.RecordingType,dir,internalHerdID,profile.TorrovelHerdNumber.Trim());
					MRData = stream.BuildEarTagFreezeBrandList(true);
				}

				herdData = thisHerd.ListCowsOnBcm(DateTime.Today).DataSet;
			}
			// retTable is the first table of the loaded data set itself, so the columns added
			// below also appear in that data set.
			DataTable retTable = herdData.Tables[0];

			retTable.Columns.Add("BreedingWorth",typeof(double));
			retTable.Columns.Add("MilkBv",typeof(double));
			retTable.Columns.Add("ProteinBv",typeof(double));
			retTable.Columns.Add("FatBv",typeof(double));
			retTable.Columns.Add("SccBv",typeof(double));
			retTable.Columns.Add("LiveweightBv",typeof(double));
			retTable.Columns.Add("FertilityBv",typeof(double));
			retTable.Columns.Add("ResidualValueBv",typeof(double));

			retTable.Columns.Add("SccBvText",typeof(string));
			retTable.Columns.Add("LiveweightBvText",typeof(string));
			retTable.Columns.Add("FertilityBvText",typeof(string));
			retTable.Columns.Add("MilkBvText",typeof(string));
			retTable.Columns.Add("ProtBvText",typeof(string));
			retTable.Columns.Add("FatBvText",typeof(string));
			retTable.Columns.Add("OnlySirePathway",typeof(string));

			retTable.Columns.Add("Rank",typeof(int));
			
			//	Now generate BWs
			for(int i = 0; i < retTable.Rows.Count; i++)
			{
				double milkBv;
				double protBv;
				double fatBv;
				double sccBv;
				double liveWeightBv;
				double fertilityBv;
				double residualValueBv;

				double sccBvRel;
				double liveWeightBvRel;
				double fertilityBvRel;
				double milkBvRel;
				double fatBvRel;
				double protBvRel;

				bool sirePathwayUsed = false;


				long internalID = (long)retTable.Rows[i]["InternalAnimalID"];
				// pAllowNonProduction doubles as pAllowSirePathway here.
				retTable.Rows[i]["BreedingWorth"] = CalculateBreedingWorth(internalID,(DataTable)MRData,out milkBv,out protBv,out  fatBv,out  sccBv,out  liveWeightBv,out  fertilityBv,out residualValueBv,out sccBvRel,out liveWeightBvRel,out fertilityBvRel,out milkBvRel,out fatBvRel,out protBvRel,pAllowNonProduction,out sirePathwayUsed);
				retTable.Rows[i]["MilkBv"] = milkBv;
				retTable.Rows[i]["ProteinBv"] = protBv;
				retTable.Rows[i]["FatBv"] = fatBv;
				retTable.Rows[i]["SccBv"] = sccBv;
				retTable.Rows[i]["LiveweightBv"] = liveWeightBv;
				retTable.Rows[i]["FertilityBv"] = fertilityBv;
				retTable.Rows[i]["ResidualValueBv"] = residualValueBv;

				// Texts read value/reliability with one decimal and a rounded reliability, so
				// 12.34 and 56.7 give "12.3/57". Milk, fat and protein show a reliability only
				// when it is above 0, and only the sire pathway sets those reliabilities.
				retTable.Rows[i]["SccBvText"] = string.Format("{0:f1}/{1:f0}",sccBv,sccBvRel);
				retTable.Rows[i]["LiveweightBvText"] = string.Format("{0:f1}/{1:f0}",liveWeightBv,liveWeightBvRel);
				retTable.Rows[i]["FertilityBvText"] = string.Format("{0:f1}/{1:f0}",fertilityBv,fertilityBvRel);
				// CurrentBreedingStage must already exist as an int column; each row's value is
				// lowered by one.
				retTable.Rows[i]["CurrentBreedingStage"] = (int)retTable.Rows[i]["CurrentBreedingStage"] - 1;
				retTable.Rows[i]["OnlySirePathway"] = sirePathwayUsed.ToString();
				

				if(milkBvRel > 0)
				{
					retTable.Rows[i]["MilkBvText"] = string.Format("{0:f1}/{1:f0}",milkBv,milkBvRel);
				}
				else
				{
					retTable.Rows[i]["MilkBvText"] = string.Format("{0:f1}",milkBv);
				}
				if(fatBvRel > 0)
				{
					retTable.Rows[i]["FatBvText"] = string.Format("{0:f1}/{1:f0}",fatBv,fatBvRel);
				}
				else
				{
					retTable.Rows[i]["FatBvText"] = string.Format("{0:f1}",fatBv);
				}
				if(protBvRel > 0)
				{
					retTable.Rows[i]["ProtBvText"] = string.Format("{0:f1}/{1:f0}",protBv,protBvRel);
				}
				else
				{
					retTable.Rows[i]["ProtBvText"] = string.Format("{0:f1}",protBv);
				}
			}

			// Ranks rows from highest worth down. Rows whose worth prints as "0" get no rank and
			// use up no number, and negative worths are ranked after all positive ones. Writing
			// Rank through the view changes the underlying rows without disturbing the sort, which
			// uses only BreedingWorth.
			DataView tableView	= new DataView(retTable);
			tableView.Sort		= "BreedingWorth desc";

			//Rank
			int rankNum = 1;
			for(int j = 0; j < tableView.Count; j++)
			{	
				if(tableView[j]["BreedingWorth"].ToString().Trim() != "0")
				{
					tableView[j]["Rank"]	= rankNum;
					rankNum++;
				}
			}

			

			return retTable;
		}
	}
}
