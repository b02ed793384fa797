/*
 * Queues, lists and submits APHIS writes for animals and lifecycle events, with each instance
 * mirroring one row of the AphisWrite table. New requests are built with SetValues and inserted
 * through AddToDatabaseTransaction; existing ones are reloaded with LoadFromDatabase and saved
 * with UpdateDatabase. The listing methods join writes to animal, herd and enterprise data, drop
 * superseded animals and add readable text columns. RegisterEntries groups unwritten rows by herd,
 * sends each herd through either the APHIS or the APHIS_WS client, and then saves each row's
 * outcome back to its own AphisWrite record. The static regInProcess flag is shared by all
 * instances in the process.
 */
using System;
using System.Data;
using System.Web;
using DatabaseInteraction;

namespace ExternalInterfaceManager
{
	public class AphisWrite
	{
		/// <summary>
		/// Holds an eAphisUpdateType value stored as an int, because that is how it is written to
		/// the UpdateType column.
		/// </summary>
		private int			updateType;
		private long		internalAnimalID;
		private DateTime	requestedDate;
		private DateTime	lastAphisWrite;
		private string		aphisReply;
		private string		aphisWarning;
		private int			aphisWritten;
		/// <summary>
		/// Set by the BreedingEvent overload of SetValues, which is used for still births; the
		/// Animal overload sets internalAnimalID instead.
		/// </summary>
		private	long		lifecycleEventID;
		private	long		aphisWriteID;
		/// <summary>
		/// Stays 0 unless a user ID is passed to a constructor; the admin listing and registration
		/// methods log an error entry when it is 0.
		/// </summary>
		private	long		adminID;
		/// <summary>
		/// Used only as the herd filter in ListMyWrites; RegisterEntries and RegisterEntriesWS
		/// overwrite it when given a herd ID. Neither this nor adminID is saved by writeToDatabase.
		/// </summary>
		private long		internalHerdID;

		/// <summary>
		/// Static, so one flag covers every instance. RegisterAllEntries sets it, and it is cleared
		/// by ResetSema or when either register method ends.
		/// </summary>
		private static bool regInProcess;

		public int			UpdateType {set{updateType=value;} get{return updateType;}}
		public long			InternalAnimalID {set{internalAnimalID=value;} get{return internalAnimalID;}}
		public DateTime		RequestedDate {set{requestedDate=value;} get{return requestedDate;}}
		public DateTime		LastAphisWrite{set{lastAphisWrite=value;} get{return lastAphisWrite;}}
		public string		AphisReply {set{aphisReply=value;} get{return aphisReply;}}
		public string		AphisWarning {set{aphisWarning=value;} get{return aphisWarning;}}
		public int			AphisWritten {set{aphisWritten=value;} get{return aphisWritten;}}
		public	long		LifecycleEventID {set{lifecycleEventID=value;} get{return lifecycleEventID;}}
		public	long		AphisWriteID {set{aphisWriteID=value;} get{return aphisWriteID;}}

		/// <summary>
		/// Takes a new row key from the "AphisWriteID" ID manager. AddToDatabaseTransaction inserts
		/// under this key, while the register loops replace it before calling LoadFromDatabase.
		/// </summary>
		public AphisWrite()
		{
			IDManagement.IDManager idm = new IDManagement.IDManager("AphisWriteID");
			this.aphisWriteID = idm.CurrentID;
		}

		public AphisWrite(long pUserID)
		{
			AlreTia.AdminSecurity.CheckAdmin(pUserID);	//Check appropritate rights
			this.adminID = pUserID;
		}

		/// <summary>
		/// Unlike the single-argument constructor, this one runs no admin check.
		/// </summary>
		public AphisWrite(long pUserID, long pInternalHerdID)
		{
			this.adminID = pUserID;
			this.internalHerdID = pInternalHerdID;
		}

		public void ResetSema()
		{
			regInProcess = false;
		}

		/// <summary>
		/// pWhere is either empty or a clause that starts with AND, and the superseded filter is
		/// appended to it. For example, "AND AphisWritten = 0" becomes "AND AphisWritten = 0 AND
		/// Animal.Superceded = '0'". Still-birth writes reach Animal through LifecycleRecord by
		/// LifecycleEventID, while every other type joins on InternalAnimalID.
		/// </summary>
		private DataTable listWrites(eAphisUpdateType pUpdateType, string pWhere)
		{
			string where = pWhere + " AND Animal.Superceded = '0'";

			DataAccess da = new DataAccess();
			if(pUpdateType == eAphisUpdateType.StillBorn)
			{
				da.LoadQuadrupleJoinDatabaseTable("LifecycleEventID", "InternalAnimalID", "InternalHerdID", "EnterpriseID",
					"AphisWrite.UpdateType", (int)pUpdateType, 
					"AphisWrite", "LifecycleRecord", "Animal", "Herd", "FarmEnterprise", where);

			}
			else
			{
				da.LoadTripleJoinDatabaseTable("InternalAnimalID", "InternalHerdID", "EnterpriseID",
					"AphisWrite.UpdateType", (int)pUpdateType, 
					"AphisWrite", "Animal", "Herd", "FarmEnterprise", where);
			}
			DataTable dt = da.ds.Tables[0];
			this.formatForDisplay(ref dt);
			return dt;
		}

		/// <summary>
		/// Adds string columns and fills them row by row. A date column that is DBNull or absent
		/// makes the cast or lookup throw; the empty catch then leaves that text column DBNull.
		/// </summary>
		private void formatForDisplay(ref DataTable dt)
		{
			DateTime dob = new DateTime(0);
			IDManagement.ListManager lmBreed = new IDManagement.ListManager("AnimalBreeds");
			IDManagement.ListManager lmColour = new IDManagement.ListManager("AnimalColours");
			IDManagement.ListManager lmDisp = new IDManagement.ListManager("NIDisposalMethods");

			dt.Columns.Add("DateOfBirthText", typeof(string));
			dt.Columns.Add("RequestedDateText", typeof(string));
			dt.Columns.Add("DateOfMovementText", typeof(string));
			dt.Columns.Add("DoneDateText", typeof(string));

			dt.Columns.Add("CompanyName", typeof(string));
			dt.Columns.Add("MobileNo", typeof(string));
			dt.Columns.Add("DamFreezeBrand", typeof(string));

			dt.Columns.Add("BreedText", typeof(string));
			dt.Columns.Add("SexText", typeof(string));
			dt.Columns.Add("DisposedTo", typeof(string));
			dt.Columns.Add("ColourText", typeof(string));

			
			for(int i = 0; i < dt.Rows.Count; i++)
			{
				string dispDetails = "";
				try
				{
					dob = (DateTime)dt.Rows[i]["DateOfBirth"];
					dt.Rows[i]["DateOfBirthText"] = dob.ToShortDateString();
				}
				catch
				{
				}

				try
				{
					// If the query has no DestructionDetails column, dispDetails stays "" and is
					// used later only for dead animals.
					dispDetails = dt.Rows[i]["DestructionDetails"].ToString();
				}
				catch{}
				dob = new DateTime(0);
				try
				{
					dob = (DateTime)dt.Rows[i]["RequestedDate"];
					dt.Rows[i]["RequestedDateText"] = dob.ToShortDateString();
				}
				catch
				{
				}
				dob = new DateTime(0);
				try
				{
					dob = (DateTime)dt.Rows[i]["DateOfMovement"];
					dt.Rows[i]["DateOfMovementText"] = dob.ToShortDateString();
				}
				catch
				{
				}
				dob = new DateTime(0);
				try
				{
					dob = (DateTime)dt.Rows[i]["DoneDate"];
					dt.Rows[i]["DoneDateText"] = dob.ToShortDateString();
				}
				catch
				{
				}

				
					

					// Only dam IDs longer than three characters after trimming are looked up,
					// within the row's own herd. A result of 0 or less means no dam was found, and
					// DamFreezeBrand is left unset.
					if (dt.Rows[i]["DamNationalID"].ToString().Trim().Length > 3)
				
				{
					long animalID = AnimalManager.Animal.GetInternalIDEverInHerdExact(dt.Rows[i]["DamNationalID"].ToString().Trim(), (long)dt.Rows[i]["InternalHerdID"]);
					if(animalID > 0)
					{
						AnimalManager.Animal damAn = new AnimalManager.Animal(animalID);
						dt.Rows[i]["DamFreezeBrand"] = damAn.FreezeBrand;
					}
				}

				string strBr = dt.Rows[i]["Breed"].ToString();
				string strCol = dt.Rows[i]["Colour"].ToString();
				dt.Rows[i]["BreedText"] = lmBreed.GetName(strBr);
				dt.Rows[i]["ColourText"] = lmColour.GetName(strCol);
				// These lookups are not wrapped in try, so a Sex or State value that cannot be
				// unboxed, or a failed contact lookup, ends the whole listing with an exception.
				AnimalManager.eAnimalSex sex = (AnimalManager.eAnimalSex)dt.Rows[i]["Sex"];
				dt.Rows[i]["SexText"] = sex.ToString();
				// Contact details are fetched once per row, so a herd with many pending writes
				// repeats the same enterprise lookup.
				DataRow dr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long)dt.Rows[i]["EnterpriseID"]);
				dt.Rows[i]["CompanyName"] = dr["CompanyName"];
				dt.Rows[i]["MobileNo"] = dr["MobileNumber"];

				// DisposedTo is filled only for dead animals. If the disposal list lookup throws,
				// the raw DestructionDetails text is shown instead.
				if((AnimalManager.eAnimalState)dt.Rows[i]["State"] == AnimalManager.eAnimalState.Dead)
				{
					try
					{
						dt.Rows[i]["DisposedTo"] = lmDisp.GetName(dispDetails);
					}
					catch
					{
						dt.Rows[i]["DisposedTo"] = dispDetails;
					}
				}
			}
		}

		//List all Aphis writes of the given type
		public DataTable ListAllWrites(eAphisUpdateType pUpdateType)
		{
			if(adminID == 0)
			{
				Utilities.ErrorLog err = new Utilities.ErrorLog(new Exception(), "Admin ID not set");
			}
			// An empty clause leaves only the superseded filter in listWrites.
			string where = "";
			return this.listWrites(pUpdateType, where);
		}

		//List all animals that Aphis hasn't been written for
		public DataTable ListAllWrites(bool pWritten, eAphisUpdateType pUpdateType)
		{
			if(adminID == 0)
			{
				Utilities.ErrorLog err = new Utilities.ErrorLog(new Exception(), "Admin ID not set");
			}

			DataAccess scm = new DataAccess();
			// Turns the bool into the 0 or 1 stored in AphisWritten.
			int written = 0;
			if(pWritten)
			{
				written = 1;
			}

			string where = "AND AphisWritten = " + written;
			return this.listWrites(pUpdateType, where);
		}

		//List all animals that Aphis hasn't been written for
		public DataTable ListMyWrites(bool pWritten, eAphisUpdateType pUpdateType)
		{
			if(internalHerdID == 0)
			{
				Utilities.ErrorLog err = new Utilities.ErrorLog(new Exception(), "Herd ID not set");
			}

			DataAccess scm = new DataAccess();
			int written = 0;
			if(pWritten)
			{
				written = 1;
			}

			// With pWritten false and herd 42, this gives "AND AphisWritten = 0 and
			// Animal.InternalHerdID = 42".
			string where = string.Format("AND AphisWritten = {0} and Animal.InternalHerdID = {1}", written, this.internalHerdID);
			return this.listWrites(pUpdateType, where);
		}


		//Register all entries
		public int RegisterAllEntries(eAphisUpdateType pUpdateType)
		{
			if(adminID == 0)
			{
				Utilities.ErrorLog err = new Utilities.ErrorLog(new Exception(), "Admin ID not set");
			}
			if(regInProcess)
			{
				Utilities.ErrorLog err = new Utilities.ErrorLog(new Exception(), "APHIS registration in process");
			}
			// Set here and cleared at the end of RegisterEntries.
			regInProcess = true;
			// A herd ID of 0 makes RegisterEntries list unwritten rows across all herds.
			return this.RegisterEntries(pUpdateType, 0);
		}

		public int RegisterEntries(eAphisUpdateType pUpdateType, long pHerdID)
		{
			DataTable dt = null;
			if(pHerdID == 0)
			{
				dt = this.ListAllWrites(false, pUpdateType);
			}
			else
			{
				this.internalHerdID = pHerdID;
				dt = this.ListMyWrites(false, pUpdateType);
			}
			//Primary sort is by herd
			for(int i = 0; i < dt.Rows.Count; i++)
			{
				// Dam IDs are converted in the table itself before any views are made, so the
				// DamNationalID sort below and the data sent both use the converted form.
				string damNatID = AnimalManager.Animal.ConvertToNewAphisTagFormat(dt.Rows[i]["DamNationalID"].ToString().Trim(),(long)dt.Rows[i]["InternalHerdID"]);
				dt.Rows[i]["DamNationalID"] = damNatID;
			}
			DataView dv = new DataView(dt);
			// Sorting by herd keeps each herd's rows together, so the loop can jump past a whole
			// herd at once. With herd 5 (3 rows) and herd 9 (2 rows), herdRows goes 0, 3, 5, and
			// the method returns 5.
			dv.Sort = "InternalHerdID";
			int herdRows = 0;
			while (herdRows < dv.Count)
			{
				long internalHerdID = (long)dv[herdRows]["InternalHerdID"];
				DataView dv2 = new DataView(dt);
				// This view is over the same table, filtered to the herd at the current position
				// and ordered by dam.
				dv2.RowFilter = string.Format("InternalHerdID = '{0}'", internalHerdID);
				dv2.Sort = "DamNationalID";
				// A non-blank ClientRefNo sends this herd through RegisterEntriesWS. That method
				// re-lists the herd, saves its own outcomes, sets internalHerdID and clears
				// regInProcess. Here the herd's rows are only counted, through dv2.Count.
				if(dv[herdRows]["ClientRefNo"].ToString().Trim() != "")
				{
					this.RegisterEntriesWS(pUpdateType, internalHerdID);
				}
				else
				{
					// The herd number and government credentials are taken from the herd's first
					// row in sort order.
					APHIS a = new APHIS(dv[herdRows]["MinistryHerdNumber"].ToString().Trim());
					a.Authenticate(dv[herdRows]["GovUsername"].ToString().Trim(), dv[herdRows]["GovPassword"].ToString().Trim());
				
				
					if(a.IsAuthenticated)
					{
						// After this call, the loop below reads each row's outcome from dv2's
						// AphisWritten, AphisReply and AphisWarning columns.
						a.RegisterEntries(dv2, pUpdateType);
					}

					for(int i = 0; i < dv2.Count; i++)
					{
						long awID = (long)dv2[i]["AphisWriteID"];
						// A fresh instance per row, so each write is reloaded and updated on its
						// own using the key from the view.
						AphisWrite aph = new AphisWrite();
						aph.AphisWriteID = awID;
						aph.LoadFromDatabase();
						// LastAphisWrite is stamped on every row, whether or not authentication
						// succeeded.
						aph.LastAphisWrite = DateTime.Now;
						if(a.IsAuthenticated)
						{
							aph.AphisWritten = (int)dv2[i]["AphisWritten"];
							string response = dv2[i]["AphisReply"].ToString().Trim();
							string warning = dv2[i]["AphisWarning"].ToString().Trim();
							// The reply is cut to 200 characters and the warning to 500 before
							// saving.
							if(response.Length > 200)
							{
								response = response.Substring(0, 200);
							}
							if(warning.Length > 500)
							{
								warning = warning.Substring(0, 500);
							}
							aph.AphisReply = response;
							aph.AphisWarning = warning;
						}
						else if(!a.IsAuthenticated)
						{
							// When authentication fails, only the reply text changes, and
							// AphisWritten keeps its loaded value.
							aph.AphisReply = "Cant Authenticate";
						}
						aph.UpdateDatabase();
					}
				}
				herdRows += dv2.Count;
			}
			regInProcess = false;
			// Counts every row handled across all herds, including rows whose herd could not
			// authenticate.
			return herdRows;
		}


		/// <summary>
		/// Same herd-by-herd flow as RegisterEntries, but it goes through APHIS_WS, which is built
		/// from the internal herd ID and authenticates without credentials from the row. Update
		/// types other than Birth, Death and StillBorn send nothing, yet their rows are still
		/// stamped and saved.
		/// </summary>
		public int RegisterEntriesWS(eAphisUpdateType pUpdateType, long pHerdID)
		{
			DataTable dt = null;
			if(pHerdID == 0)
			{
				dt = this.ListAllWrites(false, pUpdateType);
			}
			else
			{
				this.internalHerdID = pHerdID;
				dt = this.ListMyWrites(false, pUpdateType);
			}
			//Primary sort is by herd
			for(int i = 0; i < dt.Rows.Count; i++)
			{
				string damNatID = AnimalManager.Animal.ConvertToNewAphisTagFormat(dt.Rows[i]["DamNationalID"].ToString().Trim(),(long)dt.Rows[i]["InternalHerdID"]);
				dt.Rows[i]["DamNationalID"] = damNatID;
			}
			DataView dv = new DataView(dt);
			dv.Sort = "InternalHerdID";
			int herdRows = 0;
			while (herdRows < dv.Count)
			{
				long internalHerdID = (long)dv[herdRows]["InternalHerdID"];
				
				APHIS_WS a = new APHIS_WS(internalHerdID);
				a.Authenticate();
				
				DataView dv2 = new DataView(dt);
				dv2.RowFilter = string.Format("InternalHerdID = '{0}'", internalHerdID);
				dv2.Sort = "DamNationalID";
				if(a.IsAuthenticated)
				{
					if(pUpdateType == eAphisUpdateType.Birth)
					{
						a.RegisterCalves(dv2);
					}
					else if(pUpdateType == eAphisUpdateType.Death)
					{
						a.RegisterDeaths(dv2);
					}
					else if(pUpdateType == eAphisUpdateType.StillBorn)
					{
						a.RegisterStillBorns(dv2);
					}
					
				}

				for(int i = 0; i < dv2.Count; i++)
				{
					long awID = (long)dv2[i]["AphisWriteID"];
					AphisWrite aph = new AphisWrite();
					aph.AphisWriteID = awID;
					aph.LoadFromDatabase();
					aph.LastAphisWrite = DateTime.Now;
					if(a.IsAuthenticated)
					{
						aph.AphisWritten = (int)dv2[i]["AphisWritten"];
						string response = dv2[i]["AphisReply"].ToString().Trim();
						// A non-empty client ErrorMessage replaces every row's reply for this
						// herd.
						if(a.ErrorMessage != "")
						{
							response = a.ErrorMessage;
						}
						string warning = dv2[i]["AphisWarning"].ToString().Trim();
						if(response.Length > 200)
						{
							response = response.Substring(0, 200);
						}
						if(warning.Length > 500)
						{
							warning = warning.Substring(0, 500);
						}
						aph.AphisReply = response;
						aph.AphisWarning = warning;
					}
					else if(!a.IsAuthenticated)
					{
						aph.AphisReply = "Cant Authenticate";
					}
					aph.UpdateDatabase();
				}
				herdRows += dv2.Count;
			}
			regInProcess = false;
			return herdRows;
		}


		/// <summary>
		/// For animal-level writes, a still-birth type is logged as an error.
		/// </summary>
		public void SetValues(eAphisUpdateType pType, AnimalManager.Animal pAn)
		{
			if(pType == eAphisUpdateType.StillBorn)
			{
				Exception e = new Exception();
				string str = string.Format("Update wrongly set to Still born");
				Utilities.ErrorLog er = new Utilities.ErrorLog(e, str);
			}
			this.updateType = (int)pType;
			this.internalAnimalID = pAn.InternalAnimalID;
			this.requestedDate = DateTime.Now;
		}

		/// <summary>
		/// For still births, which are keyed by the breeding event rather than an animal.
		/// </summary>
		public void SetValues(eAphisUpdateType pType, LifecycleManager.BreedingEvent pBreed)
		{
			if(pType != eAphisUpdateType.StillBorn)
			{
				Exception e = new Exception();
				string str = string.Format("Update type is not StillBorn");
				Utilities.ErrorLog er = new Utilities.ErrorLog(e, str);
			}
			this.updateType = (int)pType;
			this.lifecycleEventID = pBreed.LifecycleEventID;
			this.requestedDate = DateTime.Now;
		}


		/// <summary>
		/// Inserts under the key taken in the default constructor, inside the caller's transaction.
		/// </summary>
		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			this.writeToDatabase(true, pDa, true); 
		}

		/// <summary>
		/// Updates the row keyed by aphisWriteID on a new DataAccess, outside any transaction.
		/// </summary>
		public void UpdateDatabase()
		{
			DataAccess da = new DataAccess();
			this.writeToDatabase(false, da, false); 
		}
		/// <summary>
		/// Sends a subject-only message through the local SMTP server, and any send exception is
		/// discarded.
		/// </summary>
		private void emailAdmin()
		{
			System.Web.Mail.MailMessage mm = new System.Web.Mail.MailMessage();
			mm.To = "info@mailhost.example";
			mm.From = "notify@mailhost.example";
			mm.Subject = "Aphis Write";
			try
			{
				System.Web.Mail.SmtpMail.SmtpServer = "localhost";
				System.Web.Mail.SmtpMail.Send(mm);
			}
			catch(Exception err)
			{
			}
		}
		/// <summary>
		/// Both insert and update use the same column list. LastNameValue adds the final pair, and
		/// the update also writes AphisWriteID back into its own key column.
		/// </summary>
		private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
			DatabaseInteraction.SqlStringBuilder sb;
			if(pNewEntry)
			{
				sb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);
			}
			else
			{
				sb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update);
			}
			sb.AddNameValue("AphisWriteID", this.aphisWriteID);
			sb.AddNameValue("UpdateType", this.updateType);
			sb.AddNameValue("InternalAnimalID", this.internalAnimalID);
			sb.AddNameValue("RequestedDate", this.requestedDate);
			sb.AddNameValue("LastAphisWrite", this.lastAphisWrite);
			sb.AddNameValue("AphisReply", this.aphisReply);
			sb.AddNameValue("AphisWarning", this.aphisWarning);
			sb.AddNameValue("AphisWritten", this.aphisWritten);
			sb.LastNameValue("LifecycleEventID", this.lifecycleEventID);

			if(pNewEntry)
			{
				string sql = string.Format("INSERT INTO [AphisWrite] ({0}) VALUES ({1})", sb.Columns, sb.Values);
				pDa.InsertRow(sql, pTransaction);
			}
			else
			{
				string sql = string.Format("UPDATE [AphisWrite] SET {0} WHERE AphisWriteID = '{1}'", sb.SetString, aphisWriteID);
				pDa.UpdateTable(sql, pTransaction, true);
			}
		}


		/// <summary>
		/// Loads the write, then marks it written with a fixed admin-verified warning before
		/// saving.
		/// </summary>
		public void SetAsWritten(long pAphisWriteID)
		{
			this.AphisWriteID = pAphisWriteID;
			this.LoadFromDatabase();
			this.AphisWritten = 1;
			this.AphisWarning = "Verified by admin";
			this.UpdateDatabase();
		}

		/// <summary>
		/// A key of 0 is logged before the query runs. CheckSingleRow is given a message naming the
		/// ID, and PopulateVariables is given this instance for the loaded row.
		/// </summary>
		public void LoadFromDatabase()
		{
			if (this.AphisWriteID == 0)
			{
				string str;
				Exception e = new Exception();
				str = string.Format("Aphis Write ID value not set");
				Utilities.ErrorLog err = new Utilities.ErrorLog(e, str);
			}
			DataAccess da = new DataAccess();

			da.LoadDatabaseTable("AphisWriteID", this.AphisWriteID, "AphisWrite");
            string message = string.Format("Viewing Aphis Write Update with ID {0}", this.AphisWriteID);
            da.CheckSingleRow(message);

            da.PopulateVariables(this);//object in parameter
		}
	}
}
