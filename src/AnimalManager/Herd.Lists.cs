/*
 * Builds animal, herd and sire listings for the herd held in internalHerdID and adds display text
 * to them. Most list methods follow one path: build a filter string, have a new DataAccess load
 * the rows, then pass the first table to FormatForDisplay. FormatForDisplay appends many text
 * columns and fills them row by row from lookup lists, related animals, herds, groups and supplier
 * enterprises. AddHeifersToBCM is the only method here that saves anything: it changes loaded
 * Animal objects first and then writes them all in one transaction. FormatForDisplay adds its
 * columns each time it runs, so a table must pass through it only once.
 */
using System;
using System.Collections;
using Utilities;
using DatabaseInteraction;
using System.Data;
using EnterpriseManager;
using IDManagement;

namespace AnimalManager
{
	public partial class Herd
	{
		public DataView ListAllMovedCows(DateTime pEndDate)
		{
			// The filter keeps current (non-superseded) females whose state is Moved or Sold and
			// whose movement date is on or before pEndDate; the herd key is passed to the load
			// separately.
			string where = string.Format("Superceded = '0' AND DateOfMovement <= '{0}' AND (State = '{1}' OR State = '{2}') AND Sex = '{3}' ",
				pEndDate.ToString(SystemConstants.CULTURE),
				(int)eAnimalState.Moved, (int)eAnimalState.Sold, (int)eAnimalSex.Female);

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");

			DataTable dt = da.ds.Tables[0];
			// AgeAtMovement is added before FormatForDisplay runs, so it keeps this name alongside
			// the display columns added later.
			dt.Columns.Add("AgeAtMovement", typeof(int));

			for (int i = 0; i < dt.Rows.Count; i++)
			{
				// Age is the whole-day difference between movement and birth. For example, a
				// movement 600 days after birth stores 600.
				dt.Rows[i]["AgeAtMovement"] = ((DateTime)dt.Rows[i]["DateOfMovement"] - (DateTime)dt.Rows[i]["DateOfBirth"]).Days;
			}
			FormatForDisplay(ref dt);
			DataView dv = new DataView(dt);
			// Keeps only rows with more than 540 days between birth and movement. A cow moved at
			// 541 days is listed; one moved at exactly 540 days is not.
			dv.RowFilter = "AgeAtMovement > 540";
			return dv;
		}

		public DataSet ListBoughtInCows(DateTime pStartDate, DateTime pEndDate)
		{
			// Selects current females that joined between the two dates, both ends included, and
			// are flagged UsedForBreeding.
			string where = string.Format("Superceded = '{0}' AND JoinDate >= '{1}' AND JoinDate <= '{2}'  AND UsedForBreeding = 1 AND Sex = '{3}'",
				0,
				pStartDate.ToString(SystemConstants.CULTURE),
				pEndDate.ToString(SystemConstants.CULTURE),(int)eAnimalSex.Female);

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");

			DataTable dt = da.ds.Tables[0];
			// FormatForDisplay changes the table inside da.ds, so the returned DataSet holds the
			// display columns.
			FormatForDisplay(ref dt);
			return da.ds;
		}

		public DataTable ListSireOptions()
		{
			DataAccess da = new DataAccess();
			// Loads the whole MasterSireList table without formatting; callers get the raw
			// columns.
			da.LoadDatabaseTable("MasterSireList");

			return da.ds.Tables[0];
		}

		public DataTable GetSireList(string sireName)
		{
			DataAccess da = new DataAccess();
			// Looks up MasterSireList rows by exact SireName. An unmatched name gives an empty
			// table, not an error.
			da.LoadDatabaseTable("SireName", sireName, "MasterSireList");
			return da.ds.Tables[0];
		}

		public DataSet ListAllHerds(long pEnterpriseID)
		{
			// The opening parenthesis is left unclosed on purpose; further herd IDs are appended
			// with OR and the bracket is closed after the loop.
			string where = string.Format("Superceded = '0' AND (InternalHerdID = {0}",
				internalHerdID);

			DataAccess da2 = new DataAccess();
			// Reads every herd of the enterprise so that their animals can be listed together with
			// this herd's.
			da2.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "Herd");


			for (int i = 0; i < da2.ds.Tables[0].Rows.Count; i++)
			{
                long pInternalHerdID = (long)da2.ds.Tables[0].Rows[i]["InternalHerdID"];
				// This herd's ID is already in the filter, so it is skipped to avoid a duplicate
				// OR term. With this herd 5 and enterprise herds 5, 7 and 9, the result is
				// "(InternalHerdID = 5 OR InternalHerdID = 7 OR InternalHerdID = 9)".
				if (pInternalHerdID != internalHerdID)
					where += string.Format(" OR InternalHerdID = {0}", pInternalHerdID);
			}

			where += ")";

			DataAccess da = new DataAccess();
			// The State key limits the result to animals currently in a herd, combined with the
			// superseded and herd-ID filter.
			da.LoadDatabaseTable("State", (int)eAnimalState.Inherd, where, "Animal");
			DataTable dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			return da.ds;
		}

		public DataSet ListAllHerdsIncMoved(long pEnterpriseID)
		{
			// Unlike ListAllHerds, this filter has no state condition, so moved, sold and dead
			// animals are included; only the Superceded = 0 key passed to the load limits the
			// rows.
			string where = string.Format("InternalHerdID = {0}", internalHerdID);

			DataAccess da2 = new DataAccess();
			da2.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "Herd");


			for (int i = 0; i < da2.ds.Tables[0].Rows.Count; i++)
			{
                long pInternalHerdID = (long)da2.ds.Tables[0].Rows[i]["InternalHerdID"];
				if (pInternalHerdID != internalHerdID)
					where += string.Format(" OR InternalHerdID = {0}", pInternalHerdID);
			}


			DataAccess da = new DataAccess();
			// Superceded 0 is supplied as the load key here, and the where text holds only the
			// OR-joined herd IDs.
			da.LoadDatabaseTable("Superceded", 0, where, "Animal");
			DataTable dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			return da.ds;
		}

		public int AddHeifersToBCM(int pDaysOld)
		{
			ArrayList theCows = new ArrayList();
			// A fresh Herd is built for the same ID so that ListHerd gives the current in-herd
			// animals, already formatted.
			Herd pH = new Herd(internalHerdID);
			DataView dvHerd = new DataView(pH.ListHerd().Tables[0]);
			// Keeps females born before the cutoff. With pDaysOld 365, only females born more than
			// a year before now pass.
			dvHerd.RowFilter = string.Format("Sex = {0} and DateOfBirth < '{1}'", (int)eAnimalSex.Female, DateTime.Now.AddDays(-pDaysOld));
			for (int i = 0; i < dvHerd.Count; i++)
			{
				long iref = (long)dvHerd[i]["InternalAnimalID"];
				Animal a = new Animal(iref);
				// A freeze brand is derived only when none is set; existing brands are kept.
				if (a.FreezeBrand == "")
				{
					char[] tag = " -".ToCharArray();
					// NationalID is split on spaces and hyphens. When the first part is "IE", the
					// last part becomes the brand: "IE-12-345" gives "345". Other IDs use the
					// short tag number instead.
					string[] parts = a.NationalID.Split(tag);
					if (parts[0] == "IE")
					{
						a.FreezeBrand = parts[parts.Length - 1];
					}
					else
					{
						a.FreezeBrand = Animal.GetShortTag(a.NationalID).ToString();
					}
				}
				a.UsedForBreeding = 1;
				// Only animals with no breeding stage are moved to Heifer; animals already at a
				// later stage keep it.
				if (a.CurrentBreedingStage == (int) eBreedingStage.None)
					a.CurrentBreedingStage =(int) eBreedingStage.Heifer;
				// Animals are collected first so that all updates can share one transaction below.
				theCows.Add(a);
			}

			DataAccess da = new DataAccess();
			// Every collected animal is written through the same DataAccess between
			// StartTransaction and CommitTransaction.
			da.StartTransaction();

			for (int i = 0; i < theCows.Count; i++)
			{
				Animal a = (Animal)theCows[i];
				a.UpdateDatabaseTransaction(da);
			}

			da.CommitTransaction();

			// Returns the number of animals processed, which includes those whose brand and stage
			// were already set.
			return theCows.Count;
		}

		public DataSet ListHerd()
		{
			// Current in-herd animals of this herd only; several other methods here reuse this
			// list as the herd's present stock.
			string where = string.Format("Superceded = '0' AND State = '{0}'", (int)eAnimalState.Inherd);

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
			DataTable dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			return da.ds;
		}

		public DataTable ListMarkedForCull()
		{
			// Same as ListHerd, narrowed to animals flagged MarkedForCull, and returned as a table
			// instead of a DataSet.
			string where = string.Format("Superceded = '0' AND State = '{0}' AND MarkedForCull = 1", (int)eAnimalState.Inherd);

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
			DataTable dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			return dt;
		}

		public DataTable ListHerd(DateTime pRefDate, bool pLameness=false)
		{
			string dt = pRefDate.Date.ToString(SystemConstants.CULTURE);
			// An animal counts as present on the reference day if it joined on or before that day
			// and has no later move. A null movement date, or one before 1901, counts as not
			// moved. When JoinDate is null, CreationDate stands in for it. NeverInStock animals
			// are excluded.
			string where = string.Format("Superceded = '0' AND State <> {1} AND ((JoinDate <= '{0}' AND (DateOfMovement > '{0}' OR DateOfMovement IS NULL OR DateOfMovement < '01/01/1901') ) OR (JoinDate IS NULL AND CreationDate <= '{0}'  AND (DateOfMovement > '{0}'  OR DateOfMovement IS NULL OR DateOfMovement < '01/01/1901')))",
				dt, (int)eAnimalState.NeverInStock);

			DataAccess da = new DataAccess();
			da.LoadWhereDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
			DataTable dt2 = da.ds.Tables[0];
			// With pLameness true, the raw rows are returned without display columns; ages are
			// otherwise measured from pRefDate, not from now.
			if (!pLameness) FormatForDisplay(ref dt2, pRefDate);
			return dt2;
		}

		public DataTable ListHerd(DateTime pRefDate, string pAddHerdWhere)
		{
			string dt = pRefDate.Date.ToString(SystemConstants.CULTURE);
			// The caller's pAddHerdWhere text becomes the first condition and takes the place of
			// the herd-ID key, so it decides which herds are covered; it must be valid filter text
			// that can be followed by AND.
			string where = string.Format("{2} AND State <> {1} AND ((JoinDate <= '{0}' AND (DateOfMovement > '{0}' OR DateOfMovement IS NULL OR DateOfMovement < '01/01/1901') ) OR (JoinDate IS NULL AND CreationDate <= '{0}'  AND (DateOfMovement > '{0}'  OR DateOfMovement IS NULL OR DateOfMovement < '01/01/1901')))",
				dt, (int)eAnimalState.NeverInStock, pAddHerdWhere);

			DataAccess da = new DataAccess();
			// Superceded 0 is applied through the load key, since the where text no longer states
			// it.
			da.LoadWhereDatabaseTable("Superceded", 0, where, "Animal");
			DataTable dt2 = da.ds.Tables[0];
			FormatForDisplay(ref dt2, pRefDate);
			return dt2;
		}

		public DataTable ListCowsOnBcm(DateTime pRefDate)
		{
			string dt = pRefDate.ToString(SystemConstants.CULTURE);
			// Same presence test as ListHerd, but the full timestamp is used and the movement
			// comparison is >=, so an animal moved on the reference moment still counts.
			// Culled-flagged animals and those not used for breeding are left out.
			string where = string.Format("Superceded = '0' AND Sex = 3 and MarkedForCull <> 1 and UsedForBreeding=1 and ((JoinDate <= '{0}' AND (DateOfMovement >= '{0}' OR DateOfMovement IS NULL OR DateOfMovement < '01/01/1901') ) OR (JoinDate IS NULL AND CreationDate <= '{0}'  AND (DateOfMovement >= '{0}'  OR DateOfMovement IS NULL OR DateOfMovement < '01/01/1901')))",
				dt);

			DataAccess da = new DataAccess();
			da.LoadWhereDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
			DataTable dt2 = da.ds.Tables[0];
			FormatForDisplay(ref dt2);
			return dt2;
		}

		public DataSet ListHerdWithEventOn(DateTime pRefDate)
		{
			// This filter begins with AND and uses A. and B. prefixes, matching the two tables
			// passed to LoadJoinDatabaseTable in the order Animal, LifeCycleRecord.
			string where = "AND A.Superceded = 0 AND  (B.DoneDate > '{0}') AND (B.DoneDate < '{1}')";

			// Both bounds are exclusive. DoneDate must be after midnight starting the previous day
			// and before midnight starting the next day.
			string frmDate = pRefDate.Date.AddDays(-1).ToString(SystemConstants.CULTURE);
			string toDate = pRefDate.Date.AddDays(1).ToString(SystemConstants.CULTURE);

			where = string.Format(where,
				frmDate,
				toDate);

			DataAccess da = new DataAccess();
			// Joins Animal to LifeCycleRecord on InternalAnimalID for this herd. An animal with
			// several matching records appears once per record.
			da.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", where);

			DataTable dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			return da.ds;
		}


		//deals with animals who have no life record at all
		public DataTable ListHerdWithLastEventBefore(DateTime pRefDate, int pDays)
		{
			DataAccess da = new DataAccess();
			// Only in-herd animals and records in the Current record state are joined.
			string where = string.Format(" AND A.State = {0} and B.State = {1}",
				(int)eAnimalState.Inherd, (int)eRecordState.Current);

			//make array to store animals with record in life cycle table
			ArrayList theAnimalID = new ArrayList();

			// Each joined row pairs an animal with one of its life cycle records, so an animal
			// appears once per record.
			da.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord", where);

			DataTable dt = da.ds.Tables[0];
			//table not sorted so must find latest manually
			DataTable dtEarliest = new DataTable();
            DataColumn myDataColumn;

            // Create new DataColumn, set DataType, ColumnName and add to DataTable.    
             myDataColumn = new DataColumn ( "InternalAnimalID",  Type.GetType("System.Int64" ));
			dtEarliest.Columns.Add(myDataColumn);
			myDataColumn = new DataColumn ( "NationalID",  Type.GetType("System.String" ));
			dtEarliest.Columns.Add(myDataColumn);
            myDataColumn = new DataColumn("DoneDate", Type.GetType("System.DateTime"));
            dtEarliest.Columns.Add(myDataColumn);

			DataView dv = new DataView(dt);
			// Sorting by animal and then ascending DoneDate puts each animal's latest record last
			// in its run of rows.
			dv.Sort = "InternalAnimalID,DoneDate";
			for (int i = 0; i < dv.Count; i++)
			{
				DateTime dt1 = (DateTime)dv[i]["DoneDate"];
                
                long tmpInternalAnimalID = (long)dv[i]["InternalAnimalID"];

				// A row is the last of its animal's run when it is the final row or the next row
				// belongs to another animal; only that latest record is tested.
				if (i + 1 >= dv.Count || (long)dv[i + 1]["InternalAnimalID"] != tmpInternalAnimalID )
				{
					// Every animal with any record is noted, whether or not it qualifies, so the
					// second pass does not list it as having no events.
					theAnimalID.Add(tmpInternalAnimalID);

					TimeSpan dR = pRefDate.Subtract(dt1);	// difference between dates

					// Listed when the latest event is at least pDays before pRefDate. With pDays
					// 30, an event 45 days earlier qualifies and one 10 days earlier does not.
					if (dR.TotalDays >= pDays)
					{

						DataRow dr = dtEarliest.NewRow();
						// NationalID is stored with the event date appended, as "ID-date", for
						// display.
						dr["NationalID"] = string.Format("{0}-{1}", dv[i]["NationalID"].ToString().Trim(), dt1.ToShortDateString());
						dr["InternalAnimalID"] = dv[i]["InternalAnimalID"];
						dr["DoneDate"] = dt1;
						dtEarliest.Rows.Add(dr);
					}
				}
			}

			//check to see if any animals in herd have no record of event
			Herd pH = new Herd(internalHerdID);
			// Compares against the current herd to find in-herd animals that have no current life
			// cycle record at all.
			DataTable dt2 = pH.ListHerd().Tables[0];

			for (int i=0; i<dt2.Rows.Count; i++)
			{
                long tmpInternalAnimalID = (long)dt2.Rows[i]["InternalAnimalID"];
				if (theAnimalID.Contains(tmpInternalAnimalID) == false)
				{
					theAnimalID.Add(tmpInternalAnimalID);
					DataRow dr = dtEarliest.NewRow();
					// Such animals get "None" in place of a date, and their DoneDate is left null.
					dr["NationalID"] = string.Format("{0}-{1}", dt2.Rows[i]["NationalID"].ToString().Trim(), "None");
					dr["InternalAnimalID"] = dt2.Rows[i]["InternalAnimalID"];
					dtEarliest.Rows.Add(dr);
				}
			}

			return dtEarliest;
		}

		public DataSet ListEverInHerd()
		{
			// Only the superseded flag filters here, so animals of every state that were ever in
			// this herd are returned.
			string where = string.Format("Superceded = '0'");

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
			DataTable dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			return da.ds;
		}

		public void FormatForDisplay(ref DataTable dt)
		{
			// Ages and days in herd are measured from the current time when no reference date is
			// given.
			FormatForDisplay(ref dt, DateTime.Now);
		}

		public void FormatForDisplay(ref DataTable dt, DateTime pRefDate)
		{

			// These variables live outside the row loop and are reassigned per row. tempDOB is
			// read later by the sheep sibling and join-age steps.
			eAnimalSex theSex;
            eEarOfTagging deartag;

			DateTime tempDOB = new DateTime(0);
			DateTime tempDOM;
			DateTime tempCDate;
			eAnimalState currentState;

			bool isSheep = false;
            bool isGoat = false;

			// Lookup lists that turn stored codes into names; the cull reason list is replaced
			// below for sheep and goat herds.
			ListManager pBreed = new ListManager("AnimalBreeds");
			ListManager pColour = new ListManager("AnimalColours");
			ListManager pDisposalMethod = new ListManager("NIDisposalMethods");
			ListManager pReasonForCull = new ListManager("ReasonsForCull");
			DataView dv = new DataView();
			bool hasGroups = false;

			// Herd type and groups can be read only when the instance has a herd ID. With 0 or
			// less, the table is formatted as cattle and group names are not resolved.
			if (internalHerdID > 0)
			{
				Herd pH = new Herd(internalHerdID);
				DataRow dr = pH.ViewHerd();
				DataAccess da = new DataAccess();

				// Loads this herd's group names; dv is filtered per row below to turn a group ID
				// into a name.
				da.LoadDatabaseTable("InternalHerdID", internalHerdID, "GroupName");
				dv = new DataView(da.ds.Tables[0]);
				if (dv.Count > 0)
					hasGroups = true;

				if ((eAnimalType)dr["HerdType"] == eAnimalType.Sheep)
				{
					isSheep = true;
					pReasonForCull = new ListManager("SheepReasonsForCull");
				}
                else if ((eAnimalType)dr["HerdType"] == eAnimalType.Goat)
                {
                    isGoat = true;
                    pReasonForCull = new ListManager("SheepReasonsForCull");
                }

			}

			// All display columns are added here. Adding a name the table already has throws, so
			// this method must not run twice on the same table.
			dt.Columns.Add("BreedText", typeof(string));
			dt.Columns.Add("ColourText", typeof(string));
			dt.Columns.Add("BreedShortText", typeof(string));
			dt.Columns.Add("ColourShortText", typeof(string));
			dt.Columns.Add("SexText", typeof(string));
			dt.Columns.Add("AgeText", typeof(string));
			dt.Columns.Add("AgeDays", typeof(int));
			dt.Columns.Add("SexShortText", typeof(string));
			dt.Columns.Add("DateOfBirthText", typeof(string));
			dt.Columns.Add("CreationDateText", typeof(string));
			dt.Columns.Add("EarOfTaggingText", typeof(string));
			dt.Columns.Add("JoinDateText", typeof(string));
			dt.Columns.Add("JoinAgeText", typeof(string));
			dt.Columns.Add("JoinAge", typeof(int));
			dt.Columns.Add("DisposalDateText", typeof(string));
			dt.Columns.Add("DeathDateText", typeof(string));
			dt.Columns.Add("DestructionText", typeof(string));
			dt.Columns.Add("SireNameText", typeof(string));
			dt.Columns.Add("CullReasonText", typeof(string));
			dt.Columns.Add("SheepCategoryText", typeof(string));
			dt.Columns.Add("ShortTag", typeof(int));
            dt.Columns.Add("ReportGroupMembership", typeof(string));
            dt.Columns.Add("EditedText", typeof(string));
            dt.Columns.Add("GroupText", typeof(string));
            dt.Columns.Add("ListBoxText", typeof(string));
            dt.Columns.Add("FreezeBrandNo", typeof(int));
            dt.Columns.Add("Siblings", typeof(int));
            dt.Columns.Add("DaysInHerd", typeof(int));
            dt.Columns.Add("CurrentHerdText", typeof(string));
            dt.Columns.Add("MotherBreedType", typeof(string));
            dt.Columns.Add("MotherBreed", typeof(string));
            dt.Columns.Add("AutoSearchText", typeof(string));
		

			for (int i = 0; i < dt.Rows.Count; i++)
			{
				string theDestruct = "";
				string theReasonForCull = "";


				string theNID = dt.Rows[i]["NationalID"].ToString().Trim();
				string theB = dt.Rows[i]["Breed"].ToString();
				string theC = dt.Rows[i]["Colour"].ToString();


				try
				{
					// GroupText defaults to the raw group value and is replaced by the group name
					// only when exactly one group row has that ID.
					dt.Rows[i]["GroupText"] = dt.Rows[i]["Group"].ToString();
					if (hasGroups)
					{
						dv.RowFilter = string.Format("ID = '{0}'", dt.Rows[i]["Group"].ToString());
						if (dv.Count == 1)
						{
							dt.Rows[i]["GroupText"] = dv[0]["Name"].ToString().Trim();
						}
					}
				}
				catch
				{ }

				try
				{
					theDestruct = dt.Rows[i]["DestructionDetails"].ToString();
				}
				catch
				{ }
				try
				{
					theReasonForCull = dt.Rows[i]["ReasonForCull"].ToString();
				}
				catch
				{ }
				// The short tag number is derived from the trimmed NationalID.
				dt.Rows[i]["ShortTag"] = Animal.GetShortTag(theNID);

#region set serail AutoSearchText 
				// Search text is the freeze brand followed by the national ID, trimmed, so an
				// animal with no brand gives just its ID.
				dt.Rows[i]["AutoSearchText"] = string.Format("{0} {1}",  dt.Rows[i]["FreezeBrand"].ToString().Trim(), dt.Rows[i]["NationalID"].ToString().Trim()).Trim();
#endregion

				
				// The numeric form of the freeze brand is stored in FreezeBrandNo.
				dt.Rows[i]["FreezeBrandNo"] = Animal.GetOrderFreezeBrandNo(dt.Rows[i]["FreezeBrand"].ToString().Trim());

                 
#region set Sire Name
				try
				{
					string sireID = dt.Rows[i]["SireStockID"].ToString().Trim();
					// A stored sire stock ID other than empty or "0" takes priority and its name
					// is read from SireStock. Otherwise the free-text sire name and sire national
					// ID are joined with a space.
					if (sireID != "" && sireID != "0")
					{
						SireStock ss = new SireStock();
						DataRow dr = ss.View(long.Parse(sireID));
						dt.Rows[i]["SireNameText"] = dr["Name"].ToString().Trim();
					}
					else
					{

						dt.Rows[i]["SireNameText"] = dt.Rows[i]["SireName"].ToString().Trim() + " " + dt.Rows[i]["SireNationalID"].ToString().Trim();
					}
				}
                catch
                { }
#endregion			

#region Set ages
				try
				{
					tempDOB = (DateTime)dt.Rows[i]["DateOfBirth"];
					dt.Rows[i]["DateOfBirthText"] = tempDOB.ToShortDateString();
					// AgeText is the age in 30-day blocks, with the days truncated before
					// division. 400.7 days gives 400 / 30 = 13.
					dt.Rows[i]["AgeText"] = ((int)(pRefDate - tempDOB).TotalDays / 30).ToString();
					dt.Rows[i]["AgeDays"] = (int)(pRefDate - tempDOB).TotalDays;
				}
				catch (Exception ex)
				{
					string pDetails = string.Format("Cant get date of birth for animal no {0} ", dt.Rows[i]["NationalID"]);
					ErrorLog pEL = new ErrorLog(ex, pDetails);
				}
#endregion

#region Set Mother Breed from
				// Mother breed is looked up only when NeedMotherBreed is set, since each row may
				// load another Animal.
				if (NeedMotherBreed)
				{
					if (dt.Rows[i]["DamNationalID"].ToString().Trim() != "")
					{
						// The dam is found only if she was ever in this herd; otherwise both
						// mother breed columns stay empty.
						long internalID = Animal.CheckGetInternalIDEverInHerd(dt.Rows[i]["DamNationalID"].ToString().Trim(),internalHerdID);
						if (internalID > 0)
						{
							Animal pA = new Animal(internalID);

							dt.Rows[i]["MotherBreed"] =  pBreed.GetName(pA.Breed.ToString());

							// Animal.IsDairyBreed decides the label: any breed it does not class
							// as dairy is shown as Beef.
							if (Animal.IsDairyBreed(pA.Breed.ToString()))
							{
								dt.Rows[i]["MotherBreedType"] = "Dairy";
							}
							else
							{
								dt.Rows[i]["MotherBreedType"] = "Beef";
							}
						}
					}				
				}
#endregion

				if (isSheep || isGoat)
				{

#region Set sheep info
					// A stored sibling count other than empty or "0" is used as is. Otherwise the
					// count is worked out from birth date, dam and herd.
					if (dt.Rows[i]["SiblingInfo"] != null && dt.Rows[i]["SiblingInfo"].ToString().Trim() != "" && dt.Rows[i]["SiblingInfo"].ToString().Trim() !="0" )
					{
						dt.Rows[i]["Siblings"] = dt.Rows[i]["SiblingInfo"];
					}
					else
					{
						// will only work when mother present
						dt.Rows[i]["Siblings"] = Animal.GetSiblingNo(tempDOB, dt.Rows[i]["DamNationalID"].ToString().Trim(), internalHerdID);
					}


					// Sheep and goat breeds come from their own lists instead of the cattle list;
					// IsCross "1" appends " X" to the name.
					ListManager pSB = new ListManager("SheepBreeds");
                    if (isGoat)
                    {
                        pSB = new ListManager("GoatBreeds");
                    }
                    dt.Rows[i]["BreedText"] = pSB.GetName(theB);
					if (dt.Rows[i]["IsCross"].ToString().Trim() == "1")
					{
						dt.Rows[i]["BreedText"] = dt.Rows[i]["BreedText"] + " X";
					}
					// Colour is not recorded for sheep and goats, so a fixed "N/A" is shown.
					dt.Rows[i]["ColourText"] = "N/A";

					ListManager pCat = new ListManager("SheepCategories");
					dt.Rows[i]["SheepCategoryText"] = pCat.GetName(dt.Rows[i]["SheepCategory"].ToString().Trim());
#endregion				
				}
				else
				{
#region Set breed
					try
					{
						// A composite breed string, when present, replaces the coded breed name.
						// If the column is missing, the catch falls back to the breed list.
						if (dt.Rows[i]["CompositeBreedString"].ToString().Trim() != "")
						{
							string myBreedDetails = dt.Rows[i]["CompositeBreedString"].ToString().Trim();
							dt.Rows[i]["BreedText"] = myBreedDetails;
						}
						else
						{
							dt.Rows[i]["BreedText"] = pBreed.GetName(theB);
						}
					}
					catch
					{
						dt.Rows[i]["BreedText"] = pBreed.GetName(theB);
					}
#endregion

					dt.Rows[i]["ColourText"] = pColour.GetName(theC);

#region Set Aphis Values if relevant
					try
					{
						// Short breed and colour names from the lookup lists are filled only for
						// cattle; a lookup failure leaves them empty.
						dt.Rows[i]["BreedShortText"] = pBreed.GetAphisBcmsName(theB);
						dt.Rows[i]["ColourShortText"] = pColour.GetAphisBcmsName(theC);
					}
					catch
					{ }
#endregion
				}

#region set short tag number

				string tag = dt.Rows[i]["FreezeBrand"].ToString().Trim();
				if (tag != "")
				{
					tag = "FB-" + tag + ":";
				}
				// ListBoxText is "FB-brand:ET-nationalID", or "ET-nationalID" without a brand. The
				// group step below may append ":SG-groupname".
				dt.Rows[i]["ListBoxText"] = string.Format("{0}ET-{1}", tag, dt.Rows[i]["NationalID"].ToString().Trim());



#endregion




#region Sex
				theSex = (eAnimalSex)dt.Rows[i]["Sex"];
				dt.Rows[i]["SexText"] = theSex.ToString();
				// The short sex text is the first letter of the enum name.
				dt.Rows[i]["SexShortText"] = theSex.ToString().Substring(0, 1);
#endregion

#region EOT
				try
				{
                    // An empty EarOfTagging value is shown as Unknown instead of failing the enum
                    // cast.
                    if (dt.Rows[i]["EarOfTagging"].ToString() != "")
                        deartag = (eEarOfTagging)dt.Rows[i]["EarOfTagging"];
                    else
                        deartag = eEarOfTagging.Unknown;

					dt.Rows[i]["EarOfTaggingText"] = deartag.ToString();
				}
				catch
				{ }
#endregion
				try
				{
					dt.Rows[i]["CreationDateText"] = ((DateTime)dt.Rows[i]["CreationDate"]).ToShortDateString();
				}
				catch
				{ }
#region Join date & age
				try
				{
					tempCDate = (DateTime)dt.Rows[i]["JoinDate"];
					// DaysInHerd counts from the join date to the reference date.
					dt.Rows[i]["DaysInHerd"] = (pRefDate - tempCDate).TotalDays;
					dt.Rows[i]["JoinDateText"] = tempCDate.ToShortDateString();

					// The join age is built from year and month differences only, ignoring days.
					// With birth in month 11 and joining in month 3 two calendar years later, yr
					// is 2 and months is -8, which becomes 1 yr and 4 months.
					if (tempCDate >= tempDOB)
					{
						int yr = tempCDate.Year - tempDOB.Year;
						dt.Rows[i]["JoinAge"]=(tempCDate - tempDOB).TotalDays;
						int months = tempCDate.Month - tempDOB.Month;

						if (months < 0)
						{
							yr--;
							months = 12 + months;
						}
						if (yr < 0)
						{
							ErrorLog pEM = new ErrorLog(new Exception(), "Join date " + tempCDate.ToString() + " less then dob " + tempDOB.ToString());
						}
						dt.Rows[i]["JoinAgeText"] = string.Format("{0} yrs, {1} mths", yr.ToString(), months.ToString());
					}
					else
					{
						// A join date before birth is shown as zero age instead of a negative one.
						dt.Rows[i]["JoinAgeText"] = "0 yrs, 0 mths";
						dt.Rows[i]["JoinAge"] =0;
					}
				}
				catch
				{
					dt.Rows[i]["JoinDateText"] = "Unknown";
				}
				

				#endregion


#region Group
                try
                {

                    // A superseded row is shown as edited, with the time of its last update.
                    if (dt.Rows[i]["Superceded"].ToString().Trim() == "1")
                    {
                        dt.Rows[i]["EditedText"] = "Yes on " + ((DateTime)dt.Rows[i]["DateOfLastUpdate"]).ToString();
                    }
                    else
                    {
                        dt.Rows[i]["EditedText"] = "No";
                    }

                    string theG = dt.Rows[i]["Group"].ToString().Trim();
                    // Group "0" or empty means no group, so nothing is appended to ListBoxText.
                    if (theG != "" && theG != "0")
                    {
                        GroupUI pG = new GroupUI(internalHerdID);
                        dt.Rows[i]["ListBoxText"] = dt.Rows[i]["ListBoxText"] +":SG-"+ pG.GetName(int.Parse(theG)) ;
                    }
                }
                catch
                {
                }
#endregion
#region Set current herd, disposal method, destruction and dates
                try
                {
                    currentState = (eAnimalState)dt.Rows[i]["State"];

                    if (currentState == eAnimalState.Inherd)
                    {
                        // Each in-herd row loads its own herd record. The friendly name is shown
                        // when set, otherwise the ministry herd number.
                        Herd pH = new Herd((long)dt.Rows[i]["InternalHerdID"] );
                        pH.LoadFromDatabase();

                        if (pH.FriendlyName != "")
                        {
                            dt.Rows[i]["CurrentHerdText"] = pH.FriendlyName ;
                        }
                        else
                        {
                            dt.Rows[i]["CurrentHerdText"] = pH.MinistryHerdNumber;
                        }
                    }
                    else
                    {
                        try
                        {
                            // If the movement date cannot be read, ErrorLog receives the failure.
                            // The cull reason, death, destruction and disposal texts below are
                            // then all skipped for that row.
                            tempDOM = (DateTime)dt.Rows[i]["DateOfMovement"];

                            if (theReasonForCull != "" && theReasonForCull != "0")
                            {
                                dt.Rows[i]["CullReasonText"] = pReasonForCull.GetName(theReasonForCull);
                            }

                            if (currentState == eAnimalState.Dead)
                            {
                                dt.Rows[i]["DeathDateText"] = tempDOM.ToShortDateString();
                                try
                                {
                                    // Destruction details are turned into a disposal method name;
                                    // if the lookup throws, the raw text is shown instead.
                                    dt.Rows[i]["DestructionText"] = pDisposalMethod.GetName(theDestruct);
                                }
                                catch
                                {
                                    dt.Rows[i]["DestructionText"] = theDestruct;
                                }
                            }

                            // Sold and moved animals share one disposal date column, taken from
                            // the movement date.
                            if (currentState == eAnimalState.Sold || currentState == eAnimalState.Moved)
                            {
                                dt.Rows[i]["DisposalDateText"] = tempDOM.ToShortDateString();
                            }
                        }
                        catch (Exception ex)
                        {
                            string pDetails = string.Format("Cant get date of movement for animal no {0} ", dt.Rows[i]["NationalID"]);
                            ErrorLog pEL = new ErrorLog(ex, pDetails);

                        }
                    }
                }
                catch
                { }

                // add info on seller
                try
                {
                    
                   // PurchasedFrom is not one of the columns added above. It is filled only when
                   // the loaded table already has that column; otherwise the empty catch skips
                   // this step.
                   if(dt.Rows[i]["SupplierEnterpriseID"].ToString().Trim() != "" && dt.Rows[i]["SupplierEnterpriseID"].ToString().Trim() != "0")
                   {
                       DataRow dr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long)dt.Rows[i]["SupplierEnterpriseID"]);
                       dt.Rows[i]["PurchasedFrom"] = dr["CompanyName"].ToString().Trim();

                   }

                }
                catch { }
#endregion

			}

		}

		public DataRow ViewAnimal(long pInternalAnimalID)
		{
			DataAccess da = new DataAccess();

			string where = string.Format("Superceded = '0'");

			// Loads the current version of the animal by its internal ID.
			da.LoadDatabaseTable("InternalAnimalID", pInternalAnimalID, where, "Animal");

			// CheckSingleRow is given the message to report when the load does not return exactly
			// one row.
			da.CheckSingleRow(string.Format("Viewing Animal with ID {0}", pInternalAnimalID));

			DataTable dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			// The row is formatted with the current time as reference date before it is returned.
			return dt.Rows[0];
		}

		public DataRow ViewHerd()
		{
			DataAccess da = new DataAccess();
			// Returns the raw herd row without display formatting; FormatForDisplay uses it to
			// read HerdType.
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, "Herd");

			da.CheckSingleRow(string.Format("Viewing Herd with ID {0}", internalHerdID));

			return da.ds.Tables[0].Rows[0];
		}

		public DataRow ViewAnimal(string pNationalID)
		{
			DataAccess da = new DataAccess();
			string where = string.Format("Superceded = '0'");

			// Same as the ID overload but keyed on NationalID. Note the table name and where text
			// are passed in the opposite order.
			da.LoadDatabaseTable("NationalID", pNationalID, "Animal", where);

			da.CheckSingleRow(string.Format("Viewing Animal with ID {0}", pNationalID));

			DataTable dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			return dt.Rows[0];
		}
       
	}
}
