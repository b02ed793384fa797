/*
 * Builds per-herd event uploads in the SybeTix format and sends each one through the same Tag web
 * call. The constructor fills one shared tagFile header from the herd record. Each Upload method
 * then reads one kind of record for a date range, converts the rows into AnimalEventType objects,
 * replaces tagFile.AnimalEvent and TotalRecords with its own batch, sends the file, and hands the
 * reply to processResponse. UploadAll runs every upload for each herd that has a tag project and
 * collects the outcomes into one HTML-style report string.
 */
using System;
using System.Data;
using System.Collections;

using AnimalManager;
using LifecycleManager;
using DatabaseInteraction;
using IDManagement;
using Utilities;

namespace ExternalInterfaceManager
{
	public class TagTORROVELInterface
	{
		private long internalHerdID;
		/// <summary>
		/// Header and event payload reused by every upload on this instance; each Upload method
		/// overwrites AnimalEvent and TotalRecords, so batches never carry over between calls.
		/// </summary>
		private SybeTix.SYBETIXFileType tagFile;
		private string ministryHerdNumber;
		/// <summary>
		/// Shared count used only by UploadLambingEvents and UploadAnimalTagEvents; the other
		/// uploads count with a local of the same name.
		/// </summary>
		private int numRecords;
		/// <summary>
		/// Reply from the most recent Tag call; processResponse reads it, so it must be set just
		/// before that call.
		/// </summary>
		private SybeTix.SYBETIXResponse response;

		/// <summary>
		/// Exposes the intermediate lambing table from the last UploadLambingEvents call, with one
		/// row per ewe, for inspection.
		/// </summary>
		public DataTable Debug;
		/// <summary>
		/// Rebuilt by every processResponse call, so it only describes the most recent upload and
		/// must be read before the next one.
		/// </summary>
		public string ErrorMessage;

		/// <summary>
		/// Matches the four L1 to L4 column groups in the lambing table; raising it also needs
		/// matching columns, or the column lookups fail.
		/// </summary>
		private int MAX_LAMBS = 4;
		/// <summary>
		/// Stamped as UserId on every event this class sends.
		/// </summary>
		private string USER_ID = "FWZ";

		/// <summary>
		/// Reads the herd row once, so the header's CustomerID and the holding number used by every
		/// later event come from the same record.
		/// </summary>
		public TagTORROVELInterface(long pInternalHerdID)
		{
			numRecords = 0;

			internalHerdID = pInternalHerdID;
			Herd herd = new Herd(internalHerdID);
			DataRow dr = herd.ViewHerd();

			tagFile = new SybeTix.SYBETIXFileType();

			tagFile.GeneralInfo = new SybeTix.GeneralInfoType();
			tagFile.GeneralInfo.FileCreationDate = System.DateTime.Now;
			tagFile.GeneralInfo.DeviceSoftwareVersion = "1.0";
			tagFile.GeneralInfo.TimeZone = 0;
			tagFile.GeneralInfo.ReaderID = 1;
			tagFile.GeneralInfo.DaylightSaving = 0;
			// The unboxing cast needs TagProjectID to be stored as an int; any other stored type
			// throws InvalidCastException here.
			tagFile.GeneralInfo.CustomerID = (int)dr["TagProjectID"];
			tagFile.Version = "V1";

			// Trimmed because the value is copied into every CPH and KnownAs field, where padding
			// would change the text sent.
			ministryHerdNumber = dr["MinistryHerdNumber"].ToString().Trim();
		}

		/// <summary>
		/// Uses the same window for every call, the last ten months up to now, and a new instance
		/// per herd. Failures are reported in the text and do not stop the later uploads or herds.
		/// </summary>
		public static string UploadAll()
		{
			string istrResults = "";

			// A herd is included only when it has a positive tag project id, the same value the
			// constructor writes as CustomerID.
			string strWhereClause = "TagProjectID > 0";

			DataAccess db = new DataAccess();
			db.LoadWhereDatabaseTable(strWhereClause, "Herd");

			DataView dv = new DataView(db.ds.Tables[0]);

			for (int i = 0; i < dv.Count; i++)
			{
				// The unboxing cast needs InternalHerdID to come back as a long.
				long internalHerdID = (long)dv[i]["InternalHerdID"];

				istrResults = istrResults + "</br></br>\nTransferring flock ID " + dv[i]["TagProjectID"].ToString().Trim();

				TagTORROVELInterface tagTORROVEL = new TagTORROVELInterface(internalHerdID);

				// ErrorMessage is appended right after each call, because the next upload's
				// processResponse clears and rebuilds it.
				if (tagTORROVEL.UploadAnimalTagEvents(System.DateTime.Now.AddMonths(-10), System.DateTime.Now) == true)
				{
					istrResults += "</br>\nTAG events success";
				}
				else
				{
					istrResults = istrResults + "</br>\nTAG events failed " + tagTORROVEL.ErrorMessage;
				}

				if (tagTORROVEL.UploadLambingEvents(System.DateTime.Now.AddMonths(-10), System.DateTime.Now) == true)
				{
					istrResults += "</br>\nLambing events success";
				}
				else
				{
					istrResults = istrResults + "</br>\nLambing events failed " + tagTORROVEL.ErrorMessage;
				}

				if (tagTORROVEL.UploadWeighEvents(System.DateTime.Now.AddMonths(-10), System.DateTime.Now) == true)
				{
					istrResults += "</br>\nWeight events success";
				}
				else
				{
					istrResults = istrResults + "</br>\nWeight events failed " + tagTORROVEL.ErrorMessage;
				}

				// Movements run twice, once per direction, since UploadMovements handles a single
				// direction per call.
				if (tagTORROVEL.UploadMovements(eSheepMovementType.In, System.DateTime.Now.AddMonths(-10), System.DateTime.Now) == true)
				{
					istrResults += "</br>\nMoves in events success";
				}
				else
				{
					istrResults = istrResults + "</br>\nMoves in events failed " + tagTORROVEL.ErrorMessage;
				}

				if (tagTORROVEL.UploadMovements(eSheepMovementType.Out, System.DateTime.Now.AddMonths(-10), System.DateTime.Now) == true)
				{
					istrResults += "</br>\nMoves out events success";
				}
				else
				{
					istrResults = istrResults + "</br>\nMoves out events failed " + tagTORROVEL.ErrorMessage;
				}

				if (tagTORROVEL.UploadScanEvents(System.DateTime.Now.AddMonths(-10), System.DateTime.Now) == true)
				{
					istrResults += "</br>\nPDs events success";
				}
				else
				{
					istrResults = istrResults + "</br>\nPDs events failed " + tagTORROVEL.ErrorMessage;
				}

				if (tagTORROVEL.UploadHealthEvents(System.DateTime.Now.AddMonths(-10), System.DateTime.Now) == true)
				{
					istrResults += "</br>\nHealth events success";
				}
				else
				{
					istrResults = istrResults + "</br>\nHealth events failed " + tagTORROVEL.ErrorMessage;
				}
			}

			return istrResults;
		}

		/// <summary>
		/// Joins every error in the reply as description, field and value, each part after a
		/// "&lt;/br&gt;" break, and returns the reply's Accepted flag as the upload result. Error
		/// text can be present even when the result is true.
		/// </summary>
		private bool processResponse()
		{
			ErrorMessage = "";

			for (int i = 0; i < response.Errors.Length; i++)
			{
				SybeTix.ErrorType tagError = response.Errors[i];

				ErrorMessage = ErrorMessage + "</br>" + tagError.Description;
				ErrorMessage = ErrorMessage + "</br>Field " + tagError.Field;
				ErrorMessage = ErrorMessage + "</br>Value " + tagError.Value;
			}

			return response.Accepted;
		}

		/// <summary>
		/// Keeps only the last 15 characters of an id. A 16-character "ABCDEFGHIJKLMNOP" becomes
		/// "BCDEFGHIJKLMNOP". Shorter ids come back unchanged, which is why callers still check for
		/// a length of 15.
		/// </summary>
		private string convertEID(string pEID)
		{
			string strReturn = pEID;

			if (strReturn.Length > 15)
			{
				strReturn = strReturn.Substring(strReturn.Length - 15);
			}

			return strReturn;
		}

		/// <summary>
		/// Flattens done birth events into one row per ewe. Each row holds the ew's id, date,
		/// assistance, stillborn count, breed and up to MAX_LAMBS lambs with id, sex and weight.
		/// UploadLambingEvents then turns these rows into Parturition events.
		/// </summary>
		private DataTable buildLambingEvents(DateTime pStartDate, DateTime pEndDate)
		{
			ArrayList lambedEwes = new ArrayList();

			DataTable dtLambing = new DataTable();

			dtLambing.Columns.Add("EID", typeof(string));
			dtLambing.Columns.Add("CreationDate", typeof(System.DateTime));
			dtLambing.Columns.Add("Date", typeof(System.DateTime));
			dtLambing.Columns.Add("TagsRead", typeof(string));
			dtLambing.Columns.Add("Assistance", typeof(string));
			dtLambing.Columns.Add("Prolapse", typeof(string));
			dtLambing.Columns.Add("Breed", typeof(string));
			dtLambing.Columns.Add("IsCross", typeof(int));
			dtLambing.Columns.Add("BornDead", typeof(string));
			dtLambing.Columns.Add("L1Eid", typeof(string));
			dtLambing.Columns.Add("L1Sex", typeof(string));
			dtLambing.Columns.Add("L1Weight", typeof(string));
			dtLambing.Columns.Add("L2Eid", typeof(string));
			dtLambing.Columns.Add("L2Sex", typeof(string));
			dtLambing.Columns.Add("L2Weight", typeof(string));
			dtLambing.Columns.Add("L3Eid", typeof(string));
			dtLambing.Columns.Add("L3Sex", typeof(string));
			dtLambing.Columns.Add("L3Weight", typeof(string));
			dtLambing.Columns.Add("L4Eid", typeof(string));
			dtLambing.Columns.Add("L4Sex", typeof(string));
			dtLambing.Columns.Add("L4Weight", typeof(string));

			ListManager breedsList = new ListManager("SheepBreeds");

			BreedingEventList lm = new BreedingEventList();
			// The list can hold due events and other event types as well, so the loop below keeps
			// only rows that are Done and of type Birth.
			DataTable dtLambings = lm.ListDueDoneHerdBreedingEvents(internalHerdID, pStartDate, pEndDate, "");

			DataView dv = new DataView(dtLambings);
			dv.Sort = "InternalAnimalID,DoneDate";			// Need to sort to drive the multiple birth logic

			// Counts stillborn rows seen for the current ewe until her record is written, then
			// starts again from zero.
			int numBornDead = 0;

			for (int i = 0; i < dv.Count; i++)
			{
				eEventState eventState = (eEventState)dv[i]["State"];
				eBreedingEventType eventType = (eBreedingEventType)dv[i]["EventType"];

				if ((eventState == eEventState.Done) && (eventType == eBreedingEventType.Birth))
				{
					long lngInternalAnimalID = (long)dv[i]["InternalAnimalID"];
					eBirthDifficulty ebDifficulty = (eBirthDifficulty)dv[i]["BirthDifficulty"];

					// With rows sorted by ewe then date, a ewe with two stillborn rows followed by
					// a live one skips the first two, counting 2, and writes one record from the
					// third row with BornDead 2. A stillborn row that is the ewe's last row writes
					// the record itself, counting itself.
					if (ebDifficulty == eBirthDifficulty.StillBorn)
					{
						// Increment the number of still born first
						numBornDead++;

						// We default to the last of multiple births
						if (i < (dv.Count - 1) && (lngInternalAnimalID == (long)dv[i + 1]["InternalAnimalID"]))
						{
							// Don't create the record yet.
							continue;
						}
					}

					// A ewe gets at most one row per run; later birth rows for the same ewe only
					// reset the stillborn counter in the else branch.
					if (!lambedEwes.Contains(lngInternalAnimalID))
					{
						lambedEwes.Add(lngInternalAnimalID);

						DataRow dr = dtLambing.NewRow();

						dr["EID"] = dv[i]["ElectronicID"];
						dr["CreationDate"] = dv[i]["CreationDate"];
						// The int is stored in a string column, and UploadLambingEvents parses it
						// back.
						dr["BornDead"] = numBornDead;
						dr["Date"] = (DateTime)dv[i]["DoneDate"];
						// The raw difficulty value is stored as text and later parsed with
						// int.Parse, so it has to be numeric.
						dr["Assistance"] = dv[i]["BirthDifficulty"];
						dr["Prolapse"] = "0";

						// Reset once the count is written, so the next ewe starts from zero.
						numBornDead = 0;

						Animal eweAnimal = new Animal((long)dv[i]["InternalAnimalID"]);
						eweAnimal.LoadFromDatabase();

						// Lambs are looked up by the ewe and the done date of this birth row.
						DataTable dtLambs = eweAnimal.GetCalves((DateTime)dv[i]["DoneDate"]);

						if (dtLambs.Rows.Count > 0)
						{
							dr["TagsRead"] = "true";
							// The breed of the first lamb is used for the whole litter.
							dr["Breed"] = breedsList.GetAphisBcmsName(dtLambs.Rows[0]["Breed"].ToString().Trim());

							for (int x = 0; x < dtLambs.Rows.Count; x++)
							{
								// Only add up to the max lambs
								if (x == MAX_LAMBS)
								{
									break;
								}

								dr["L" + (x + 1).ToString() + "Eid"] = dtLambs.Rows[x]["ElectronicID"].ToString();
								dr["L" + (x + 1).ToString() + "Sex"] = ((eAphisAnimalSex)dtLambs.Rows[x]["Sex"]).ToString();

								// Looks up a Weigh event for the lamb on the birth date itself.
								BeefEvent be = new BeefEvent((long)dtLambs.Rows[x]["InternalAnimalID"], (DateTime)dv[i]["DoneDate"], eBeefEventType.Weigh);

								if (be.Exists)
								{
									dr["L" + (x + 1).ToString() + "Weight"] = be.Weight.ToString();
								}
								else
								{
									// Written when the lamb has no Weigh event on the birth date,
									// so the weight column is never empty for a listed lamb.
									dr["L" + (x + 1).ToString() + "Weight"] = "2";
								}

								// Set again for each lamb, so the last lamb processed, at most the
								// fourth, decides IsCross for the whole row.
								if (dtLambs.Rows[x]["IsCross"].ToString().Trim() == "1")
								{
									dr["IsCross"] = 1;
								}
								else
								{
									dr["IsCross"] = 0;
								}
							}
						}
						else
						{
							// No lambs found: the L columns stay null and become empty strings
							// when read, so the upload adds no animals.
							dr["TagsRead"] = "false";
						}

						dtLambing.Rows.Add(dr);
					}
					else
					{
						// A repeat birth row for a ewe that already has a record only clears the
						// counter.
						numBornDead = 0;
					}
				}
			}

			return dtLambing;
		}

		/// <summary>
		/// Turns each row from buildLambingEvents into one Parturition event and sends them all in
		/// a single file. Rows that fail to convert are logged and left out.
		/// </summary>
		public bool UploadLambingEvents(DateTime pStartDate, DateTime pEndDate)
		{
			ArrayList lambedEwes = new ArrayList();

			// Reset here because the field also carries the count from any earlier lambing or tag
			// upload on this instance.
			numRecords = 0;

			Herd herd = new Herd(internalHerdID);
			herd.ViewHerd();

			DataTable dt = buildLambingEvents(pStartDate, pEndDate);
			Debug = dt;

			ArrayList lambingEvents = new ArrayList();

			for (int i = 0; i < dt.Rows.Count; i++)
			{
				// A bad row, for example a non-numeric value or a sex name with no match, is
				// logged by ErrorLog and skipped so the rest still upload.
				try
				{
					SybeTix.AnimalEventType animalEvent = new SybeTix.AnimalEventType();
					animalEvent.ItemElementName = SybeTix.ItemChoiceType.Parturition;
					animalEvent.DateEntered = System.DateTime.Now;

					// The id is read from the TORROVELEventID counter for each event.
					IDManager animalEID = new IDManager("TORROVELEventID");
					animalEvent.EventID = (int)animalEID.CurrentID;

					animalEvent.Mode = SybeTix.AnimalEventTypeMode.Add;
					animalEvent.UserId = USER_ID;

					SybeTix.ParturitionType lambing = new SybeTix.ParturitionType();

					DataRow dr = dt.Rows[i];

					lambing.Dam = new SybeTix.DamType();

					// Marks only the stillborn count as present and leaves the female, male and
					// fostered counts unsent.
					if (dr["BornDead"].ToString() != "")
					{
						lambing.Dam.BornDeadCount = (SByte)int.Parse(dr["BornDead"].ToString().Trim());

						lambing.Dam.BornDeadCountSpecified = true;
						lambing.Dam.FemalesCountSpecified = false;
						lambing.Dam.MalesCountSpecified = false;
						lambing.Dam.FosteredCountSpecified = false;
					}

					string eid = dr["EID"].ToString().Trim();
					// A dam id that is not exactly 15 characters skips the whole row, so no event
					// is sent for that ewe.
					if (eid.Length == 15)
					{
						lambing.Dam.EID = eid;
						lambing.Dam.IDDate = (DateTime)dr["CreationDate"];
					}
					else
					{
						continue;
					}

					lambing.YoungstockTagsRead = true;
					int assistance = int.Parse(dr["Assistance"].ToString().Trim());

					// Shouldn't be necessary
					if (assistance > 3)
					{
						// Caps the value so it fits the assistance range sent, for example a
						// stored 5 is sent as 3.
						assistance = 3;
					}

					lambing.Assistance = (SByte)assistance;
					lambing.AssistanceSpecified = true;
					lambing.Prolapse = (SByte)int.Parse(dr["Prolapse"].ToString().Trim());
					lambing.ProlapseSpecified = true;

					lambing.CPH = new SybeTix.HoldingType();
					lambing.CPH.CPH = ministryHerdNumber;
					lambing.CPH.KnownAs = ministryHerdNumber;

					lambing.Date = (DateTime)dr["Date"];
					lambing.DateSpecified = true;

					ArrayList lambs = new ArrayList();

					// Always tries all four slots; a slot whose id is not 15 characters, including
					// an empty one, is left out.
					for (int x = 0; x < MAX_LAMBS; x++)
					{
						string strEID = dr["L" + (x + 1) + "Eid"].ToString().Trim();
						string strSex = dr["L" + (x + 1) + "Sex"].ToString().Trim();
						string strWeight = dr["L" + (x + 1) + "Weight"].ToString().Trim();

						if (strEID.Length == 15)
						{
							SybeTix.BreedUserReferencedType breed = new SybeTix.BreedUserReferencedType();
							breed.Id = dr["Breed"].ToString();

							if ((int)dr["IsCross"] > 0)
							{
								breed.Cross = true;
							}
							else
							{
								breed.Cross = false;
							}

							SybeTix.AnimalsTypeAnimal lamb = new SybeTix.AnimalsTypeAnimal();
							// The 15-character check above makes this call return the id
							// unchanged.
							lamb.EID = convertEID(strEID);

							lamb.IDDate = (DateTime)dr["Date"];
							// The text saved by buildLambingEvents must match a SybeTix sex name
							// exactly, or Enum.Parse throws and the catch drops the row.
							lamb.Sex = (SybeTix.AbstractBaseAnimalSex)Enum.Parse(typeof(SybeTix.AbstractBaseAnimalSex), strSex);
							lamb.SexSpecified = true;
							lamb.Breed = breed;
							lamb.DOBSpecified = true;
							lamb.DOB = (DateTime)dr["Date"];

							if (strWeight != "")
							{
								lamb.WeightSpecified = true;
								lamb.Weight = decimal.Parse(strWeight);
							}

							lambs.Add(lamb);
						}
					}

					// The Parturition event is sent even without lambs; only YoungstockTagsRead
					// changes to false.
					if (lambs.Count > 0)
					{
						lambing.YoungstockTagsRead = true;

						lambing.Animals = new SybeTix.AnimalsTypeAnimal[lambs.Count];

						for (int x = 0; x < lambs.Count; x++)
						{
							lambing.Animals[x] = (SybeTix.AnimalsTypeAnimal)lambs[x];
						}

						lambingEvents.Add(lambing);
					}
					else
					{
						lambing.YoungstockTagsRead = false;
					}

					animalEvent.Item = lambing;

					lambedEwes.Add(animalEvent);
					numRecords++;
				}
				catch (Exception ex)
				{
					// The ewe id is passed with the exception so the skipped row can be traced.
					new Utilities.ErrorLog(ex, dt.Rows[i]["EID"].ToString());
				}
			}

			// The explicit cast wraps rather than throws in the default unchecked context: a count
			// of 65536 would be sent as 0.
			tagFile.GeneralInfo.TotalRecords = (UInt16)numRecords;

			tagFile.AnimalEvent = new SybeTix.AnimalEventType[lambedEwes.Count];

			for (int i = 0; i < lambedEwes.Count; i++)
			{
				tagFile.AnimalEvent[i] = (SybeTix.AnimalEventType)lambedEwes[i];
			}

			SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events events = new SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events();

			// The reply is kept in the field because processResponse reads it from there.
			response = events.Tag(tagFile);

			return processResponse();
		}

		/// <summary>
		/// Sends one OnFarmMove or OffFarmMove event per movement row of the herd inside the date
		/// range, depending on the direction asked for.
		/// </summary>
		public bool UploadMovements(eSheepMovementType pMoveType, DateTime pStartDate, DateTime pEndDate)
		{
			// This local hides the numRecords field, so the field keeps whatever value an earlier
			// upload left.
			int numRecords = 0;
			ArrayList events = new ArrayList();
			SybeTix.ItemChoiceType eventType = SybeTix.ItemChoiceType.OnFarmMove;

			string uniqueKey = "MovementInID";

			// Out changes both the join key and the event type, so the key and the event type
			// always stay matched.
			if (pMoveType == eSheepMovementType.Out)
			{
				uniqueKey = "MovementOutID";
				eventType = SybeTix.ItemChoiceType.OffFarmMove;
			}

			// Dates are formatted with SystemConstants.CULTURE and pasted into the SQL text, with
			// both ends of the range included.
			string strWhereClause = string.Format("AND (B.MoveDate >= '{0}') AND (B.MoveDate <= '{1}')",
									pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));

			DataAccess db = new DataAccess();

			db.LoadJoinDatabaseTable(uniqueKey, "MovementID", "A.InternalHerdID", internalHerdID,
									 "Animal", "SheepMovement", strWhereClause);

			DataView dv = new DataView(db.ds.Tables[0]);
			// Sorting by MovementID keeps the events in movement order.
			dv.Sort = "MovementID";

			for (int i = 0; i < dv.Count; i++)
			{
				DateTime dateOfMovement = (DateTime)dv[i]["MoveDate"];
				string nationalID = dv[i]["NationalID"].ToString().Trim();
				string eid = dv[i]["ElectronicID"].ToString().Trim();

				SybeTix.AnimalEventType movement = new SybeTix.AnimalEventType();

				movement.ItemElementName = eventType;			// OnFarmMove or OffFarmMove
				movement.DateEntered = System.DateTime.Now;

				IDManager animalEID = new IDManager("TORROVELEventID");
				movement.EventID = (int)animalEID.CurrentID;

				movement.Mode = SybeTix.AnimalEventTypeMode.Add;
				movement.UserId = USER_ID;

				SybeTix.AnimalsTypeAnimal animal = new SybeTix.AnimalsTypeAnimal();

				animal.EID = convertEID(dv[i]["ElectronicID"].ToString().Trim());
				animal.IDDate = (DateTime)dv[i]["CreationDate"];

				SybeTix.HoldingType herd = new SybeTix.HoldingType();

				// With no holding number the holding is sent with empty CPH and KnownAs.
				if (ministryHerdNumber != "")
				{
					herd.CPH = ministryHerdNumber;
					herd.KnownAs = ministryHerdNumber;
				}

				SybeTix.TransporterType transport = new SybeTix.TransporterType();
				string nameOfTransporter = dv[i]["NameOfTransporter"].ToString().Trim();

				// Every movement gets this same fixed registration, whatever the row's transporter
				// name.
				transport.VehicleRegNo = "WCZ7400";

				if (pMoveType == eSheepMovementType.In)
				{
					SybeTix.OnFarmMoveType onFarmMove = new SybeTix.OnFarmMoveType();

					onFarmMove.CPH = herd;
					onFarmMove.Date = dateOfMovement;
					onFarmMove.DateSpecified = true;

					SybeTix.HoldingType purchasedFrom = new SybeTix.HoldingType();

					purchasedFrom.KnownAs = dv[i]["PurchasedFrom"].ToString();
					purchasedFrom.CPH = dv[i]["PurchasedFrom"].ToString();

					onFarmMove.TransporterUsed = transport;

					onFarmMove.Animals = new SybeTix.AnimalsTypeAnimal[1];
					onFarmMove.Animals[0] = animal;

					movement.Item = onFarmMove;

					events.Add(movement);
				}
				else
				{
					if (pMoveType == eSheepMovementType.Out)
					{
						SybeTix.OffFarmMoveType offFarmMove = new SybeTix.OffFarmMoveType();

						offFarmMove.CPH = herd;
						offFarmMove.Date = dateOfMovement;
						offFarmMove.DateSpecified = true;

						// Mirotia
						string mirotia = "55/066/8347";
						// Dummy phone number, make sure it goes in the bottom non-match
						string telephone = "55/555/5555";
						// Matches two digits, three digits and four digits separated by slashes,
						// the holding-number layout used for destinations.
						string cphPattern = @"([\d]{2}/[\d]{3}/[\d]{4})";

						SybeTix.HoldingType sentTo = new SybeTix.HoldingType();
						string strSale = dv[i]["MarketPersonBought"].ToString().Trim();

						// The capture group makes Split return the match as its own element, so
						// "Sold 12/345/6789 lot" gives ["Sold ", "12/345/6789", " lot"] and
						// parts[1] is the holding number.
						if (System.Text.RegularExpressions.Regex.IsMatch(strSale, cphPattern))
						{
							System.Text.RegularExpressions.Regex split = new System.Text.RegularExpressions.Regex(cphPattern);
							string[] parts = split.Split(strSale);
							strSale = parts[1];
						}
						// Mirotia cold and hot
						else if (strSale.IndexOf("Mirotia") >= 0)
						{
							strSale = mirotia;
						}
						// Welsh Food Partners hot and cold
						else if (strSale.IndexOf("Llandovery") >= 0)
						{
							strSale = "55/045/8552";
						}
						// Ysbyty Ystwyth cold
						else if (strSale.IndexOf("Ruithin") >= 0)
						{
							strSale = "56/078/8008";
						}
						else
						{
							strSale = telephone;
						}

						// Only CPH is filled on the destination; KnownAs stays unset.
						sentTo.CPH = strSale;
						offFarmMove.Destination = sentTo;

						offFarmMove.TransporterUsed = transport;

						offFarmMove.Animals = new SybeTix.AnimalsTypeAnimal[1];
						offFarmMove.Animals[0] = animal;

						movement.Item = offFarmMove;

						events.Add(movement);
					}
				}

				numRecords++;
			}

			// Replaces any events left in the shared file by an earlier upload.
			tagFile.AnimalEvent = new SybeTix.AnimalEventType[events.Count];

			for (int i = 0; i < events.Count; i++)
			{
				tagFile.AnimalEvent[i] = (SybeTix.AnimalEventType)events[i];
			}

			tagFile.GeneralInfo.TotalRecords = (UInt16)numRecords;

			SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events movements = new SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events();

			response = movements.Tag(tagFile);

			return processResponse();
		}

		/// <summary>
		/// Sends one Weighing event per Weigh event of the herd in the range. Zero weights and ids
		/// of "0" are skipped and not counted.
		/// </summary>
		public bool UploadWeighEvents(DateTime pStartDate, DateTime pEndDate)
		{
			int numRecords = 0;
			ArrayList weighEvents = new ArrayList();

			BeefEvent eventList = new BeefEvent();
			DataTable dtWeighEvents = eventList.ListHerdBeefEvents(internalHerdID, pStartDate, pEndDate);
			DataView dv = new DataView(dtWeighEvents);

			for (int i = 0; i < dv.Count; i++)
			{
				eBeefEventType eventType = (eBeefEventType)dv[i]["EventType"];
				DateTime eventDate = (DateTime)dv[i]["DoneDate"];

				// Other beef event types in the list are passed over.
				if (eventType == eBeefEventType.Weigh)
				{
					SybeTix.AnimalEventType weigh = new SybeTix.AnimalEventType();

					weigh.ItemElementName = SybeTix.ItemChoiceType.Weighing;
					weigh.DateEntered = System.DateTime.Now;

					IDManager animalEID = new IDManager("TORROVELEventID");
					weigh.EventID = (int)animalEID.CurrentID;

					weigh.Mode = SybeTix.AnimalEventTypeMode.Add;
					weigh.UserId = USER_ID;

					SybeTix.AnimalEventTypeWeighing eventWeight = new SybeTix.AnimalEventTypeWeighing();

					eventWeight.CPH = new SybeTix.HoldingType();
					eventWeight.CPH.CPH = ministryHerdNumber;
					eventWeight.CPH.KnownAs = ministryHerdNumber;
					eventWeight.Date = eventDate;
					eventWeight.DateSpecified = true;

					// double.Parse on the text form throws on an empty or null weight, and nothing
					// here catches it.
					double dblWeight = double.Parse(dv[i]["Weight"].ToString().Trim());

					if (dblWeight != 0.0)
					{
						eventWeight.Animals = new SybeTix.AnimalsTypeAnimal[1];

						SybeTix.AnimalsTypeAnimal animal = new SybeTix.AnimalsTypeAnimal();
						animal.WeightSpecified = true;

						// The int cast drops the fraction, so 37.8 kg is sent as 37.
						animal.Weight = (decimal)(int)dblWeight;

						animal.EID = convertEID(dv[i]["ElectronicID"].ToString().Trim());

						// convertEID returns "0" unchanged, so a stored id of "0" is caught here,
						// after the weight test.
						if (animal.EID != "0")
						{
							animal.IDDate = (DateTime)dv[i]["CreationDate"];

							eventWeight.Animals[0] = animal;
							weigh.Item = eventWeight;

							weigh.ItemElementName = SybeTix.ItemChoiceType.Weighing;

							weighEvents.Add(weigh);

							numRecords++;
						}
					}
				}
			}

			tagFile.AnimalEvent = new SybeTix.AnimalEventType[weighEvents.Count];

			for (int i = 0; i < weighEvents.Count; i++)
			{
				tagFile.AnimalEvent[i] = (SybeTix.AnimalEventType)weighEvents[i];
			}

			tagFile.GeneralInfo.TotalRecords = (UInt16)numRecords;

			SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events weighs = new SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events();
			response = weighs.Tag(tagFile);

			return processResponse();
		}

		/// <summary>
		/// Sends one Scan event per done scan breeding event in the range, with the pregnancy
		/// result and lamb count.
		/// </summary>
		public bool UploadScanEvents(DateTime pStartDate, DateTime pEndDate)
		{
			int numRecords = 0;
			ArrayList scanEvents = new ArrayList();

			// Narrows the breeding-event query to Scan events by the enum's integer value.
			string whereClause = string.Format(" AND EventType = '{0}'", (int)eBreedingEventType.Scan);

			BreedingEventList lm = new BreedingEventList();
			DataTable dt = lm.ListDoneHerdBreedingEvents(internalHerdID, pStartDate, pEndDate, whereClause);
			DataView dv = new DataView(dt);

			for (int i = 0; i < dv.Count; i++)
			{
				DateTime scanDate = (DateTime)dv[i]["DoneDate"];

				SybeTix.AnimalEventType move = new SybeTix.AnimalEventType();

				move.ItemElementName = SybeTix.ItemChoiceType.Scan;
				move.DateEntered = System.DateTime.Now;

				IDManager animalEID = new IDManager("TORROVELEventID");
				move.EventID = (int)animalEID.CurrentID;

				move.Mode = SybeTix.AnimalEventTypeMode.Add;
				move.UserId = USER_ID;

				SybeTix.EventBaseType scan = new SybeTix.EventBaseType();

				scan.CPH = new SybeTix.HoldingType();
				scan.CPH.CPH = ministryHerdNumber;
				scan.CPH.KnownAs = ministryHerdNumber;
				scan.Date = scanDate;
				scan.DateSpecified = true;

				scan.Animals = new SybeTix.AnimalsTypeAnimal[1];

				SybeTix.AnimalsTypeAnimal animal = new SybeTix.AnimalsTypeAnimal();
				animal.ScanResultSpecified = true;
				int result = (int)dv[i]["PregnancyResult"];
				int numLambs = (int)dv[i]["NumInUtero"];

				// A lamb count of zero or less is left unsent instead of being sent as 0.
				if (numLambs > 0)
				{
					animal.ScanLambsSpecified = true;
					animal.ScanLambs = numLambs;
				}

				// Only a stored result of exactly 1 counts as pregnant; every other value is sent
				// as No.
				if (result == 1)
				{
					animal.ScanResult = SybeTix.AnimalTypeScanResult.Yes;
				}
				else
				{
					animal.ScanResult = SybeTix.AnimalTypeScanResult.No;
				}

				animal.EID = convertEID(dv[i]["ElectronicID"].ToString().Trim());

				scan.Animals[0] = animal;

				move.Item = scan;

				scanEvents.Add(move);

				numRecords++;
			}

			tagFile.AnimalEvent = new SybeTix.AnimalEventType[scanEvents.Count];

			for (int i = 0; i < scanEvents.Count; i++)
			{
				tagFile.AnimalEvent[i] = (SybeTix.AnimalEventType)scanEvents[i];
			}

			tagFile.GeneralInfo.TotalRecords = (UInt16)numRecords;

			SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events scans = new SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events();
			response = scans.Tag(tagFile);

			return processResponse();
		}

		/// <summary>
		/// Combines two sources into one Health upload: lameness records and animals that left the
		/// herd by death in the range. Both need a 15-character id after conversion.
		/// </summary>
		public bool UploadHealthEvents(DateTime pStartDate, DateTime pEndDate)
		{
			int numRecords = 0;
			ArrayList healthEvents = new ArrayList();

			VetinaryList lm = new VetinaryList();
			// The last argument narrows the health list to lameness records.
			DataView dv = new DataView(lm.ListHealthEvents(internalHerdID, pStartDate, pEndDate, "Lameness"));

			for (int i = 0; i < dv.Count; i++)
			{
				string eid = convertEID(dv[i]["ElectronicID"].ToString().Trim());

				if (eid.Length == 15)
				{
					DateTime doneDate = (DateTime)dv[i]["DoneDate"];

					SybeTix.AnimalEventType lame = new SybeTix.AnimalEventType();

					lame.ItemElementName = SybeTix.ItemChoiceType.Health;
					lame.DateEntered = System.DateTime.Now;

					IDManager animalEID = new IDManager("TORROVELEventID");
					lame.EventID = (int)animalEID.CurrentID;

					lame.Mode = SybeTix.AnimalEventTypeMode.Add;
					lame.UserId = USER_ID;

					SybeTix.AnimalEventTypeHealth lameness = new SybeTix.AnimalEventTypeHealth();

					lameness.Lame = new SybeTix.LameType();

					lameness.Lame.CPH = new SybeTix.HoldingType();
					lameness.Lame.CPH.CPH = ministryHerdNumber;
					lameness.Lame.CPH.KnownAs = ministryHerdNumber;
					lameness.Lame.Date = doneDate;
					lameness.Lame.DateSpecified = true;

					lameness.Lame.Animals = new SybeTix.AnimalsTypeAnimal[1];

					SybeTix.AnimalsTypeAnimal animal = new SybeTix.AnimalsTypeAnimal();
					animal.EID = eid;

					lameness.Lame.Animals[0] = animal;

					lame.Item = lameness;

					healthEvents.Add(lame);

					numRecords++;
				}
			}

			// Death events are added to the same list, so the one Tag call below sends lameness
			// and deaths together.
			Herd herd = new Herd(internalHerdID);
			dv = new DataView(herd.ListDeadAnimals(pStartDate, pEndDate));

			for (int i = 0; i < dv.Count; i++)
			{
				string eid = convertEID(dv[i]["ElectronicID"].ToString().Trim());

				if (eid.Length == 15)
				{
					// The date of the animal's last movement is used as the death date.
					DateTime lastHerdDate = (DateTime)dv[i]["DateOfMovement"];

					SybeTix.AnimalEventType death = new SybeTix.AnimalEventType();

					death.ItemElementName = SybeTix.ItemChoiceType.Health;
					death.DateEntered = System.DateTime.Now;

					IDManager animalEID = new IDManager("TORROVELEventID");
					death.EventID = (int)animalEID.CurrentID;

					death.Mode = SybeTix.AnimalEventTypeMode.Add;
					death.UserId = USER_ID;

					SybeTix.AnimalEventTypeHealth card = new SybeTix.AnimalEventTypeHealth();

					card.Death = new SybeTix.DeathType();

					card.Death.CPH = new SybeTix.HoldingType();
					card.Death.CPH.CPH = ministryHerdNumber;
					card.Death.CPH.KnownAs = ministryHerdNumber;
					card.Death.Date = lastHerdDate;
					card.Death.DateSpecified = true;

					card.Death.Animals = new SybeTix.AnimalsTypeAnimal[1];

					SybeTix.AnimalsTypeAnimal animal = new SybeTix.AnimalsTypeAnimal();
					animal.EID = eid;

					card.Death.Animals[0] = animal;

					death.Item = card;

					healthEvents.Add(death);

					numRecords++;
				}
			}

			// TotalRecords counts both lameness and death events.
			tagFile.AnimalEvent = new SybeTix.AnimalEventType[healthEvents.Count];

			for (int i = 0; i < healthEvents.Count; i++)
			{
				tagFile.AnimalEvent[i] = (SybeTix.AnimalEventType)healthEvents[i];
			}

			tagFile.GeneralInfo.TotalRecords = (UInt16)numRecords;

			SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events health = new SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events();
			response = health.Tag(tagFile);

			return processResponse();
		}

		/// <summary>
		/// Sends a single Tag event listing every current animal in the herd that joined in the
		/// range. Breed, sex, birth date and, for weaned animals, scan results are included.
		/// </summary>
		public bool UploadAnimalTagEvents(DateTime pFromDate, DateTime pToDate)
		{
			ListManager breedsList = new ListManager("SheepBreeds");

			numRecords = 0;

			// Superceded = 0 keeps only current animal records; JoinDate bounds are inclusive and
			// formatted with SystemConstants.CULTURE.
			string strWhereClause = string.Format("Superceded = 0 and JoinDate >= '{0}' and JoinDate <= '{1}'",
													pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));

			DataAccess db = new DataAccess();
			db.LoadDatabaseTable("InternalHerdID", internalHerdID, strWhereClause, "Animal");
			DataTable dtTags = db.ds.Tables[0];

			SybeTix.EventBaseType tags = new SybeTix.EventBaseType();

			tags.CPH = new SybeTix.HoldingType();
			tags.CPH.CPH = ministryHerdNumber;
			tags.CPH.KnownAs = ministryHerdNumber;

			SybeTix.AnimalEventType tag = new SybeTix.AnimalEventType();

			tag.ItemElementName = SybeTix.ItemChoiceType.Tag;
			tag.DateEntered = System.DateTime.Now;

			IDManager animalEID = new IDManager("TORROVELEventID");
			// One event id covers the whole batch, because every animal goes inside this one Tag
			// event.
			tag.EventID = (int)animalEID.CurrentID;

			tag.Mode = SybeTix.AnimalEventTypeMode.Add;
			tag.UserId = USER_ID;

			BreedingEventList lm = new BreedingEventList();
			DataTable dtBreeding = lm.FastListHerdBreedingInfo(internalHerdID);

			ArrayList animals = new ArrayList();

			for (int i = 0; i < dtTags.Rows.Count; i++)
			{
				DataRow dr = dtTags.Rows[i];

				DateTime createdDate = (DateTime)dr["CreationDate"];
				DateTime dob = (DateTime)dr["DateOfBirth"];
				string strSex = ((eAphisAnimalSex)dr["Sex"]).ToString().Trim();
				string eid = convertEID(dr["ElectronicID"].ToString().Trim());

				// convertEID leaves "0" and short ids as they are, so both checks are still needed
				// after it.
				if ((eid != "0") && (eid.Length == 15))
				{
					string nationalID = dr["NationalID"].ToString().Trim();
					string breed = breedsList.GetAphisBcmsName(dr["Breed"].ToString().Trim());
					int scanLambs = 0;
					string scanResult = "";

					// Scan details are looked up only for animals in the Weaned breeding state;
					// others send no scan fields.
					if ((int)dr["BreedingState"] == (int)eAnimalBreedingState.Weaned)
					{
						DataView dv = new DataView(dtBreeding);
						dv.RowFilter = string.Format("InternalAnimalID = {0}", dr["InternalAnimalID"].ToString().Trim());

						// Exactly one breeding-info row is needed; none or several leave the scan
						// result empty.
						if (dv.Count == 1)
						{
							string scanText = dv[0]["ScanText"].ToString().Trim();

							// Any scan text containing "(Preg)" counts as pregnant, and the lamb
							// count comes from NumInUtero.
							if (scanText.IndexOf("(Preg)") >= 0)
							{
								scanResult = "Yes";
								scanLambs = (int)dv[0]["NumInUtero"];
							}
							else
							{
								scanResult = "No";
							}
						}
					}

					SybeTix.BreedUserReferencedType breedTORROVEL = new SybeTix.BreedUserReferencedType();
					breedTORROVEL.Id = breed;
					breedTORROVEL.EID = convertEID(eid);

					if ((int)dr["IsCross"] > 0)
					{
						breedTORROVEL.Cross = true;
					}
					else
					{
						breedTORROVEL.Cross = false;
					}

					SybeTix.AnimalsTypeAnimal animal = new SybeTix.AnimalsTypeAnimal();

					SybeTix.GroupType group = new SybeTix.GroupType();
					// Every animal is put in group 1.
					group.GroupNumber = 1;

					animal.Group = new SybeTix.GroupType[1];
					animal.Group[0] = group;

					animal.VIDReplacedSpecified = false;
					animal.EIDReplacedSpecified = false;
					animal.IdenticalReplacementsSpecified = false;
					animal.MobilitySpecified = false;
					animal.DeathReasonSpecified = false;
					animal.EID = convertEID(eid);
					animal.IDDate = createdDate;
					// The name from eAphisAnimalSex must match a SybeTix sex name; no catch here,
					// so one unmatched animal makes the whole upload throw.
					animal.Sex = (SybeTix.AbstractBaseAnimalSex)Enum.Parse(typeof(SybeTix.AbstractBaseAnimalSex), strSex);
					animal.SexSpecified = true;
					animal.Breed = breedTORROVEL;
					animal.DOBSpecified = true;
					animal.DOB = dob;
					animal.WeightSpecified = false;

					// "Yes" and "No" are parsed into the SybeTix scan-result enum, so these
					// strings must match its names.
					if (scanResult != "")
					{
						animal.ScanLambs = scanLambs;
						animal.ScanLambsSpecified = true;

						animal.ScanResultSpecified = true;
						animal.ScanResult = (SybeTix.AnimalTypeScanResult)Enum.Parse(typeof(SybeTix.AnimalTypeScanResult), scanResult);
					}
					else
					{
						animal.ScanLambsSpecified = false;
						animal.ScanResultSpecified = false;
					}

					animals.Add(animal);
				}
			}

			// One record because the file holds a single Tag event, however many animals it lists.
			numRecords = 1;

			tags.Animals = new SybeTix.AnimalsTypeAnimal[animals.Count];

			for (int i = 0; i < animals.Count; i++)
			{
				tags.Animals[i] = (SybeTix.AnimalsTypeAnimal)animals[i];
			}

			// The batch is dated now, not by each animal's join date.
			tags.Date = System.DateTime.Now;
			tags.DateSpecified = true;

			tagFile.GeneralInfo.TotalRecords = (UInt16)numRecords;

			tag.Item = tags;

			// Replaces whatever earlier uploads left in the shared file with this single event.
			tagFile.AnimalEvent = new SybeTix.AnimalEventType[1];
			tagFile.AnimalEvent[0] = tag;

			SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events animal_tags = new SybeTix.Torrovel_BizTalk_EventCapture_TagData_Events();
			response = animal_tags.Tag(tagFile);

			return processResponse();
		}
	}
}
