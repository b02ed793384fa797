/*
 * Converts supplier invoice and movement text in several formats into rows of one DataTable of
 * animal details. The constructor fixes the format and builds the table's columns. Parse then runs
 * one branch for that format: an XML reader, two comma-separated readers, three space-separated
 * readers for abattoir and sale statements, and a fixed-column reader for any other format. Every
 * branch appends to TranslatedData, which is not cleared between calls. Errors go to ErrorMessage,
 * which Parse clears first; most failures stop parsing and keep the rows already added.
 */
using System;
using System.Data;
using System.Collections;

namespace ExternalInterfaceManager
{
	/// <summary>
	/// Translates invoice data 
	/// </summary>
	public class InvoiceReader
	{
		/// <summary>
		/// Set once by the constructor; Parse uses it to choose its branch.
		/// </summary>
		eInvoiceType type;
		/// <summary>
		/// The output animal table that contains converted details from the invoice
		/// </summary>
		public DataTable TranslatedData;
		/// <summary>
		/// A generic error message describing what went wrong
		/// </summary>
		public string ErrorMessage;
		/// <summary>
		/// For some formats the 'purchase date' will be specified in the file, 
		/// in other formats it will be null and can be set as a parameter to the translator
		/// </summary>
		public DateTime PurchaseDate;

		//Index of fields in headings / fields in supplier invoice file
		private const int ST_FROM_POS = 31;
		/// <summary>
		/// Character offsets into fixed-width lines; the ST_ set is the default layout, and the
		/// CAL_ set replaces it for the alternate layout inside Parse.
		/// </summary>
		private const int ST_MOVE_DATE_POS = 62;
		private const int ST_TAG_POS = 36;
		private const int ST_BREED_POS = 17;
		private const int ST_SEX_POS = 21;
		private const int ST_DOB_POS = 52;
		private const int ST_QA_POS = 52;
		private const int ST_PRICE_POS = 87;
		private const int ST_WEIGHT_POS = 66;
		private const int CAL_FROM_POS = 34;
		private const int CAL_MOVE_DATE_POS = 84;
		private const int CAL_TAG_POS = 44;
		private const int CAL_BREED_POS = 23;
		private const int CAL_SEX_POS = 30;
		private const int CAL_DOB_POS = 46;
		private const int CAL_PRICE_POS = 86;
		private const int CAL_WEIGHT_POS = 67;
		private const int CAL_QA_POS = 61;
		/// <summary>
		/// Lines containing this text are skipped by the fixed-width reader.
		/// </summary>
		private const string CAL_BLANK = "FA/No";

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pType">Which format of invoice should be expected byte this translator instance</param>
		public InvoiceReader(eInvoiceType pType)
		{
			type = pType;
			initialiseTable();
			// A tick count of zero marks the purchase date as not set; Parse compares against this
			// value before using or filling it.
			PurchaseDate = new DateTime(0);
		}

		//Initialise the standard translated data table
		private void initialiseTable()
		{
			// Several branches assign text to the DateTime and double columns, relying on the
			// table to convert the value when it is set.
			TranslatedData = new DataTable();
			TranslatedData.Columns.Add("NationalID", typeof(string));
			TranslatedData.Columns.Add("Col", typeof(string));
			TranslatedData.Columns.Add("BreedText", typeof(string));
			TranslatedData.Columns.Add("SexText", typeof(string));
			TranslatedData.Columns.Add("FromTo", typeof(string));
			TranslatedData.Columns.Add("DateOfBirthText", typeof(string));
			TranslatedData.Columns.Add("DOB", typeof(DateTime));
			TranslatedData.Columns.Add("InDate", typeof(DateTime));
			TranslatedData.Columns.Add("InDateText", typeof(string));
			TranslatedData.Columns.Add("OutDate", typeof(DateTime));
			TranslatedData.Columns.Add("Price", typeof(double));
			TranslatedData.Columns.Add("Weight", typeof(double));
			TranslatedData.Columns.Add("CarcassString", typeof(string));
		}

		/// <summary>
		/// Returns "Female" or "Bull" for the listed codes, e.g. "HFR" gives Female and "YB" gives
		/// Bull; matching is exact and case-sensitive.
		/// </summary>
		private string convertToFWSex(string pSex)
		{
			string retVal = "";
			if (pSex == "HFR" || pSex == "F" || pSex == "HF" || pSex == "WN" || pSex == "COW" || pSex == "CC" || pSex == "OTM FEMALE")
			{
				retVal = "Female";
			}
			else if (pSex == "STS" || pSex == "M" || pSex == "FC" || pSex == "BLK" || pSex == "BULL" || pSex == "Y BULL" || pSex == "YB" || pSex == "BUL" || pSex == "BU" || pSex == "OTM MALE")
			{
				retVal = "Bull";
			}
			else
			{
				// The empty return value is what callers test; most branches stop parsing when it
				// is empty and leave this message set.
				ErrorMessage = string.Format("Error, JaldeZo does not recognise sex type {0} contact customer support", pSex);
			}
			return retVal;
		}

		private string convertToFWTag(string pTag)
		{
			string retVal = pTag;
			// Tags need at least two characters, and "IE" tags need at least fourteen, e.g.
			// "IE123456789012" becomes "IE 12-34567-8-9012"; other tags are returned unchanged.
			if (pTag.Substring(0,2) == "IE")
			{
				retVal = pTag.Substring(0, 2) + " " + pTag.Substring(2, 2) + "-" + pTag.Substring(4, 5) + "-" + pTag.Substring(9, 1) + "-" + pTag.Substring(10, 4);
			}
			return retVal;
		}

		/// <summary>
		/// Parse the data in the given data string using the specified delimiters / spacing
		/// </summary>
		/// <param name="pCustomerNo">The name of the customer to expect in the file</param>
		/// <param name="pText">The string containing the invoice data</param>

		public void Parse(string pCustomerNo, string pText)
		{
			// Splitting only on '\n' leaves any '\r' on each line, so branches trim lines and
			// cells before comparing them.
			char[] lvDelimiterChars = { '\n' };
			DataRow newInvoiceLine;
			string fromMovementType = "";
			DateTime moveDate = new DateTime(0);
			String leftDate = "";
			// Shared by the sale-statement and fixed-width branches to mark that the heading or
			// move line has been passed.
			bool seenMove = false;
			ErrorMessage = "";
			// XML format: the customer number is not used, and a missing element under an Animal
			// node throws out of Parse.
			if (type == eInvoiceType.ROI_NI_Market)
			{
				System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				// With no resolver, external resources referenced by the document are not loaded.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(pText);
				System.Xml.XmlElement root = xmlDoc.DocumentElement;
				// The source name from the root element becomes FromTo for every animal row.
				string fromName = root.SelectNodes("/AnimalMovements").Item(0)["SourceName"].InnerText;
				System.Xml.XmlNodeList nodes = root.SelectNodes("/AnimalMovements/Animal");
				for (int i = 0; i < nodes.Count; i++)
				{
					newInvoiceLine = TranslatedData.NewRow();
					newInvoiceLine["NationalID"] =  convertToFWTag(nodes.Item(i)["TagNo"].InnerText);
					newInvoiceLine["SexText"] = convertToFWSex(nodes.Item(i)["Sex"].InnerText);
					newInvoiceLine["DOB"] = nodes.Item(i)["DOB"].InnerText;
					newInvoiceLine["DateOfBirthText"] = nodes.Item(i)["DOB"].InnerText;
					newInvoiceLine["InDate"] = nodes.Item(i)["EventDate"].InnerText;
					newInvoiceLine["InDateText"] = nodes.Item(i)["EventDate"].InnerText;
					newInvoiceLine["FromTo"] = fromName;
					newInvoiceLine["BreedText"] = nodes.Item(i)["BreedCode"].InnerText;
					// Price and weight are parsed with the current culture; an unrecognised sex is
					// not checked here, so the row is still added with empty SexText.
					newInvoiceLine["Price"] = double.Parse(nodes.Item(i)["Price"].InnerText);
					newInvoiceLine["Weight"] = double.Parse(nodes.Item(i)["Weight"].InnerText);
					TranslatedData.Rows.Add(newInvoiceLine);
				}
				return;
			}
			// Trimming first drops leading and trailing blank lines before the split.
			var lines = pText.Trim().Split(lvDelimiterChars);
			// Comma layout: cell 0 breed (non-blank marks an animal line), 1 date of birth, 2 sex,
			// 3 source, 4 tag, 7 weight, 8 price and an optional cell 10 in-date.
			if (type == eInvoiceType.Ayr_Scotland || type == eInvoiceType.Lanark_Scotland)
			{
				char[] lvDelChars = { ',' };
				for (int lv1 = 0; lv1 < lines.Length; lv1++)
				{
					var lvCells = lines[lv1].Split(lvDelChars);
					if (lvCells[0].Trim() != "")
					{
						newInvoiceLine = TranslatedData.NewRow();
						newInvoiceLine["NationalID"] = lvCells[4].Trim();
						string instr = lvCells[1].Trim();
						DateTime dt = new DateTime(0);
						try
						{
							string day="";
							string mon="";
							string year="";
							// Digits only, read as ddMMyyyy when eight long, otherwise as dMMyyyy,
							// e.g. "1032019" becomes "1/03/2019" before parsing with the current
							// culture.
							if (instr.Length == 8)
							{
								day = instr.Substring(0, 2);
								mon = instr.Substring(2, 2);
								year = instr.Substring(4, 4);
							}
							else
							{
								day = instr.Substring(0, 1);
								mon = instr.Substring(1, 2);
								year = instr.Substring(3, 4);
							}
							// A zero year is replaced with 1966 so the date still parses.
							if (year == "0000")
								year = "1966";
							dt = DateTime.Parse(day + "/" + mon + "/" + year);
							}
						catch
						{
							ErrorMessage = string.Format("Unconvertable date of birth {0}", instr);
							return;
						}
						newInvoiceLine["DOB"] = dt;
						// Double spaces in the source cell are removed, and the format name is
						// placed in front of it.
						newInvoiceLine["FromTo"] = type.ToString() + lvCells[3].Trim().Replace("  ", "");
						newInvoiceLine["BreedText"] = lvCells[0].Trim();
						newInvoiceLine["SexText"] = convertToFWSex(lvCells[2].Trim());
						// An unrecognised sex ends the whole parse; rows already added stay.
						if (newInvoiceLine["SexText"].ToString().Trim() == "")
							break;
						try
						{
							// A blank price or weight leaves that column null rather than failing.
							if (lvCells[8].Trim() != "")
								newInvoiceLine["Price"] = double.Parse(lvCells[8].Trim());
							if (lvCells[7].Trim() != "")
								newInvoiceLine["Weight"] = double.Parse(lvCells[7].Trim());
						}
						catch
						{
							ErrorMessage = string.Format("Price {0} or Weight {1} not in correct format", lvCells[8].Trim(), lvCells[7].Trim());
							return;
						}
						newInvoiceLine["DateOfBirthText"] = dt.ToShortDateString();
						// Cell 10 is used only when no purchase date was supplied and the line has
						// more than ten cells; its parse is not guarded, so a bad date throws out
						// of Parse.
						if ((PurchaseDate == new DateTime(0)) && (lvCells.Length > 10))
						{
							instr = lvCells[10].Trim();
							dt = DateTime.Parse(instr);
							newInvoiceLine["InDate"] = dt;
							newInvoiceLine["InDateText"] = dt.ToShortDateString();
						}
						else
						{
							newInvoiceLine["InDate"] = PurchaseDate;
							newInvoiceLine["InDateText"] = PurchaseDate.ToShortDateString();
						}
						TranslatedData.Rows.Add(newInvoiceLine);
					}
				}
				return;
			}
			// Second comma layout: cell 0 date of birth, 3 breed, 4 sex, 5 tag, 7 weight, 8 price,
			// 9 in-date; price, weight and in-date are all required.
			if (type == eInvoiceType.UA_Stirling_Scotland)
			{
				char[] lvDelChars = { ',' };
				for (int lv1 = 0; lv1 < lines.Length; lv1++)
				{
					var lvCells = lines[lv1].Split(lvDelChars);
					if (lvCells[0].Trim() != "")
					{
						newInvoiceLine = TranslatedData.NewRow();
						newInvoiceLine["NationalID"] = lvCells[5].Trim();
						string instr = lvCells[0].Trim();
						DateTime dt = new DateTime(0);
						try
						{
							dt = DateTime.Parse(instr);
						}
						catch
						{
							ErrorMessage = string.Format("Unconvertable date of birth {0}", instr);
							return;
						}
						newInvoiceLine["DOB"] = dt;
						newInvoiceLine["FromTo"] = type.ToString();
						newInvoiceLine["BreedText"] = lvCells[3].Trim();
						newInvoiceLine["SexText"] = convertToFWSex(lvCells[4].Trim());
						if (newInvoiceLine["SexText"].ToString().Trim() == "")
							break;
						try
						{
							newInvoiceLine["Price"] = double.Parse(lvCells[8].Trim());
							newInvoiceLine["Weight"] = double.Parse(lvCells[7].Trim());
						}
						catch
						{
							ErrorMessage = string.Format("Price {0} or Weight {1} not in correct format", lvCells[7].Trim(), lvCells[8].Trim());
							return;
						}
						newInvoiceLine["DateOfBirthText"] = dt.ToShortDateString();
						instr = lvCells[9].Trim();
						dt = DateTime.Parse(instr);
						newInvoiceLine["InDate"] = dt;
						newInvoiceLine["InDateText"] = dt.ToShortDateString();
						TranslatedData.Rows.Add(newInvoiceLine);
					}
				}
				return;
			}
			//Dawn meats
			if (type == eInvoiceType.Dawn_abattoir)
			{
				// Abattoir layout split on single spaces, so runs of spaces give empty tokens that
				// still count toward token positions.
				char[] lvdelim = { ' ' };
				for (int lv = 0; lv < lines.Length; lv++)
				{
					var lvCells = lines[lv].Split(lvdelim);
					// The fourth token of the first line is the move date used as OutDate for
					// every animal.
					if (lv == 0)
					{
						try
						{
							moveDate = DateTime.Parse(lvCells[3].Trim());
						}
						catch
						{
							ErrorMessage = string.Format("Unconvertable move date {0}", lvCells[3].Trim());
							return;
						}
					}
					// Animal lines are those whose first token is longer than two characters and
					// starts with "UK"; tokens 10 and 11 give weight and carcass text.
					if ((lvCells[0].Trim().Length > 2) && (lvCells[0].Trim().Substring(0, 2) == "UK"))
					{
						newInvoiceLine = TranslatedData.NewRow();
						newInvoiceLine["NationalID"] = lvCells[0].Trim();
						newInvoiceLine["Weight"] = lvCells[10];
						newInvoiceLine["CarcassString"] = lvCells[11];
						newInvoiceLine["FromTo"] = type.ToString();
						newInvoiceLine["OutDate"] = moveDate.ToShortDateString();
						TranslatedData.Rows.Add(newInvoiceLine);
					}
				}
				return;
			}
			// Block layout: tags, weights and prices each appear as a separate list under their
			// own heading, collected in order and joined by position afterwards.
			if (type == eInvoiceType.Woodhead_abattoir)
			{
				char[] lvdelim = { ' ' };
				DateTime ddate = new DateTime();
				ArrayList tags = new ArrayList();
				ArrayList weights = new ArrayList();
				ArrayList prices = new ArrayList();
				bool ki = false;
				bool w = false;
				bool p = false;
				bool kn = false;
				for (int lv = 0; lv < lines.Length; lv++)
				{
					// Nothing is read until the "Ear Tag" heading; kn marks the current list as
					// finished and is reset at each heading.
					if (lines[lv].Trim() == "Ear Tag")
					{
						ki = true;
						kn = false;
						continue;
					}
					if (!ki)
						continue;
					if (lines[lv].StartsWith("Date Of Slaughter"))
					{
						// The date text starts at offset 18, just after the "Date Of Slaughter"
						// prefix and one separator.
						ddate = DateTime.Parse(lines[lv].Substring(18));
						continue;
					}
					if (lines[lv].Trim() == "Weight Weight Class")
					{
						w = true;
						kn = false;
						continue;
					}
					if (lines[lv].Trim() == "Value")
					{
						p = true;
						kn = false;
						// The line after the "Value" heading is skipped as well.
						lv++;
						continue;
					}
					//Reading tag numbers
					if (ki && !w && !p)
					{
						// Tags are gathered until the "Kill No" line; later lines in this block
						// are ignored.
						if (lines[lv].Trim() == "" || kn) continue;
						if (lines[lv].Trim() == "Kill No")
						{
							kn = true;
							continue;
						}
						tags.Add(lines[lv].Trim());
						continue;
					}
					//Reading weight/carcasses
					if (ki && w && !p)
					{
						// Blank lines are skipped, and once there are as many weights as tags,
						// later lines are ignored until the next heading.
						if ((lines[lv].Trim() == "" && weights.Count == 0) || kn || lines[lv].Trim() == "") continue;
						if (weights.Count == tags.Count)
						{
							kn = true;
							continue;
						}
						weights.Add(lines[lv].Trim());
						continue;
					}
					//Reading price
					if (ki && w && p)
					{
						if ((lines[lv].Trim() == "" && prices.Count == 0) || kn || lines[lv].Trim() == "") continue;
						if (prices.Count == tags.Count)
						{
							kn = true;
							continue;
						}
						prices.Add(lines[lv].Trim());
						continue;
					}
				}
				// All three lists must be the same length, e.g. 3 tags, 3 weights and 2 prices
				// give "Badly formatted invoice 3 3 2" and no rows.
				if ((prices.Count != weights.Count) || (tags.Count != weights.Count))
				{
					ErrorMessage = "Badly formatted invoice " + tags.Count + " " + weights.Count + " " + prices.Count;
					return;
				}
				//Create the carcass lines
				for (int lv1 = 0; lv1 < tags.Count; lv1++)
				{
					// Each weight line holds the weight in token 0 and the carcass text in token
					// 2.
					var lvCells = weights[lv1].ToString().Split(lvdelim);
					newInvoiceLine = TranslatedData.NewRow();
					newInvoiceLine["NationalID"] = tags[lv1].ToString();
					newInvoiceLine["Price"] = prices[lv1].ToString();
					newInvoiceLine["Weight"] = lvCells[0];
					newInvoiceLine["CarcassString"] = lvCells[2];
					newInvoiceLine["FromTo"] = type.ToString();
					newInvoiceLine["OutDate"] = ddate.ToShortDateString();
					TranslatedData.Rows.Add(newInvoiceLine);
				}
				return;
			}
			// Sale statement: lines before the "Buyer's Short Statement" heading are tried as the
			// purchase date while none is set; lines after it are animals until "NO. BOUGHT:".
			if (type == eInvoiceType.BallyJamesDuff_ROI)
			{
				char[] lvdelim = { ' ' };
				bool ib = false;
				for (int lv = 0; lv < lines.Length; lv++)
				{
					if (lines[lv].Trim() == "Buyer's Short Statement")
					{
						seenMove = true;
						// An "(Export)" line after the heading is consumed and shifts every later
						// animal token one place right.
						if (lines[lv + 1].Trim() == "(Export)")
						{
							lv++;
							ib = true;
						}
						continue;
					}
					else if ((!seenMove) && (PurchaseDate == new DateTime(0)))
					{
						try
						{
							// Lines that do not parse as a date are passed over; the first one
							// that parses fixes PurchaseDate for all rows.
							PurchaseDate = DateTime.Parse(lines[lv].Trim());
						}
						catch { continue; }
					}
					else
					{
						if (lines[lv].Trim() == "NO. BOUGHT:") break;
						try
						{
							int inc=0;
							if (ib) inc = 1;
							var lvCells = lines[lv].Split(lvdelim);
							newInvoiceLine = TranslatedData.NewRow();
							newInvoiceLine["NationalID"] = convertToFWTag(lvCells[1].Trim());
							DateTime dt = DateTime.Parse(lvCells[2+inc].Trim());
							newInvoiceLine["DOB"] = dt;
							// Breed and sex share one token separated by "0:00", e.g. "AA0:00M"
							// becomes "AA M", giving sex "M" (Bull) and breed "AA" after zeros and
							// colons are removed.
							var st = lvCells[3+inc].Trim().Replace("0:00"," ").Split(lvdelim);
							newInvoiceLine["SexText"] = convertToFWSex(st[1].Trim());
							newInvoiceLine["BreedText"] = st[0].Replace("0","").Replace(":","");
							newInvoiceLine["FromTo"] = type.ToString();
							try
							{
								newInvoiceLine["Price"] = double.Parse(lvCells[6+inc].Trim());
								newInvoiceLine["Weight"] = double.Parse(lvCells[5+inc].Trim());
							}
							catch
							{
								ErrorMessage = string.Format("Price {0} or Weight {1} not in correct format", lvCells[6+inc].Trim(), lvCells[5+inc].Trim());
								return;
							}
							newInvoiceLine["DateOfBirthText"] = dt.ToShortDateString();
							newInvoiceLine["InDate"] = PurchaseDate;
							newInvoiceLine["InDateText"] = PurchaseDate.ToShortDateString();
						}
						catch { continue; }
						TranslatedData.Rows.Add(newInvoiceLine);
					}
				}
				return;
			}
			//Hand written invoices

			int ST_FROM_POS = InvoiceReader.ST_FROM_POS;
			int ST_MOVE_DATE_POS = InvoiceReader.ST_MOVE_DATE_POS;
			int ST_TAG_POS = InvoiceReader.ST_TAG_POS;
			int ST_BREED_POS = InvoiceReader.ST_BREED_POS;
			int ST_SEX_POS = InvoiceReader.ST_SEX_POS;
			int ST_DOB_POS = InvoiceReader.ST_DOB_POS;
			int ST_PRICE_POS = InvoiceReader.ST_PRICE_POS;
			int ST_WEIGHT_POS = InvoiceReader.ST_WEIGHT_POS;
			int ST_QA_POS = InvoiceReader.ST_QA_POS;
			// yField is the sex field width and yDelta the breed field width; for the alternate
			// layout yDelta becomes 6 - 1 = 5 before yField is reset to 44 - 30 = 14.
			int yField = 6;
			int yDelta = yField - 2;
			if (type == eInvoiceType.Calendonian_Scotland)
			{
				ST_FROM_POS = InvoiceReader.CAL_FROM_POS;
				ST_MOVE_DATE_POS = InvoiceReader.CAL_MOVE_DATE_POS;
				ST_TAG_POS = InvoiceReader.CAL_TAG_POS;
				ST_BREED_POS = InvoiceReader.CAL_BREED_POS;
				ST_SEX_POS = InvoiceReader.CAL_SEX_POS;
				ST_DOB_POS = InvoiceReader.CAL_DOB_POS;
				ST_PRICE_POS = InvoiceReader.CAL_PRICE_POS;
				ST_WEIGHT_POS = InvoiceReader.CAL_WEIGHT_POS;
				ST_QA_POS = InvoiceReader.CAL_QA_POS;
				yDelta = yField - 1;
				yField = ST_TAG_POS - ST_SEX_POS;
			}

			for (int lv1 = 0; lv1 < lines.Length; lv1++)
			{
				int toDelta = 0;
				string qa="";
				bool skip=false;
				//From CHARM move record, must contain search pattern
				if (lines[lv1].Trim() == "") continue;
				// The first line containing the customer number is the move line; every later
				// non-blank line is read as an animal until "MLC LEVY", whether or not it contains
				// the number.
				if (lines[lv1].IndexOf(pCustomerNo) >= 0 || seenMove)
				{
					if (lines[lv1].IndexOf(InvoiceReader.CAL_BLANK) >= 0) continue;
					if (seenMove == false)
					{
						try
						{
							//After this 'MOVE' line, all movement lines are applicable to the same invoice
							fromMovementType = lines[lv1].Substring(ST_FROM_POS, 20).Trim();
							leftDate = lines[lv1].Substring(ST_MOVE_DATE_POS, 8);
							moveDate = DateTime.Parse(leftDate);
						}
						catch
						{
							ErrorMessage = "Badly formatted invoice line for move info " + lines[lv1];
							break;
						}
						seenMove = true;
					}
					else
					{
						//When we get to the certificate number leave (until we start a new invoice)
						if (lines[lv1].IndexOf("MLC LEVY") >= 0) break;
						//We are at an animal movement
						newInvoiceLine = TranslatedData.NewRow();
						try
						{
							// A blank sex field means the line is shifted four characters left, so
							// sex and tag are read at offsets reduced by four and breed keeps the
							// "FR" default.
							string sexType = lines[lv1].Substring(ST_SEX_POS, yField).Trim();
							newInvoiceLine["BreedText"] = "FR";
							if (sexType == "")
							{
								toDelta = 4;
								sexType = lines[lv1].Substring(ST_SEX_POS - toDelta, yField).Trim();
							}
							else if (lines[lv1].Substring(ST_BREED_POS, yDelta).Trim() != "")
								newInvoiceLine["BreedText"] = lines[lv1].Substring(ST_BREED_POS, yDelta).Trim();
							newInvoiceLine["NationalID"] = lines[lv1].Substring(ST_TAG_POS-toDelta, 16).Trim();
							qa = lines[lv1].Substring(ST_QA_POS, 5);
							String dobStr = lines[lv1].Substring(ST_DOB_POS, 8);
							// If the date of birth does not parse, the same offset on the next
							// line is tried; if that succeeds, the next line is consumed as part
							// of this animal.
							try
							{
								newInvoiceLine["DOB"] = DateTime.Parse(dobStr);
							}
							catch
							{
								try
								{
									dobStr =  lines[lv1 + 1].Substring(ST_DOB_POS, 8);
									newInvoiceLine["DOB"] = DateTime.Parse(dobStr);
									skip = true;
								}
								catch
								{
								}
							}
							// The raw text is kept even when neither attempt parsed, leaving DOB
							// null.
							newInvoiceLine["DateOfBirthText"] = dobStr;
							newInvoiceLine["InDate"] = moveDate;
							newInvoiceLine["InDateText"] = leftDate;
							newInvoiceLine["FromTo"] = fromMovementType + " " + qa;
							// Price is everything from its offset to the line end with commas
							// removed, e.g. "1,250.00" gives 1250.
							newInvoiceLine["Price"] = double.Parse(lines[lv1].Substring(ST_PRICE_POS).Replace(",",""));
							newInvoiceLine["Weight"] = double.Parse(lines[lv1].Substring(ST_WEIGHT_POS, 5));
							newInvoiceLine["SexText"] = convertToFWSex(sexType);
							// Sex is checked last, so an unrecognised code stops the parse after
							// the other fields were read.
							if (newInvoiceLine["SexText"].ToString().Trim() == "")
								break;
						}
						catch (Exception) 
						{
							// Any offset beyond the line length or failed number parse ends the
							// parse with this message.
							ErrorMessage = "Badly formatted invoice line for animal info " + lines[lv1];
							break; 
						}
						TranslatedData.Rows.Add(newInvoiceLine);
						if (skip) lv1++;
					}
				}
			}
		}
	}
}
