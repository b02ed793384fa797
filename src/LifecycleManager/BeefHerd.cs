/*
 * Builds a herd's beef purchase and live-stock reports by joining Animal, LifeCycleRecord and
 * BeefEvent rows through DataAccess, with every query limited to the herd ID given to the
 * constructor. GetAnimalCostAndFB and GetAnimalPurchaseInfo read join-date price, weight and
 * freeze brand for one animal. ListLiveHerd loads all rows for the herd, sorts them by animal and
 * event date, and walks them once. It gathers price, weights and weight history in local variables
 * and writes one output row when the next row belongs to a different animal. When asked, it also
 * spreads herd, group and animal-level costs over each animal to give cost and break-even figures.
 */
using System;
using System.Data;
using Utilities;
using UserManager;
using AnimalManager;
using IDManagement;
using DatabaseInteraction;

namespace LifecycleManager
{
	/// <summary>
	/// Holds one herd ID; each query below passes it to DataAccess as the InternalHerdID filter.
	/// </summary>
	public class BeefHerd
	{
		private long internalHerdID;
		/// <summary>
		/// Filled from the database in the constructor and exposed read-only through Herd.
		/// </summary>
		private HerdBeefInfo herd;

		public AnimalManager.HerdBeefInfo Herd
		{
			get { return herd; }
		}

		/// <summary>
		/// Constructing an instance loads the herd's beef info at once, so each new BeefHerd costs
		/// a database read.
		/// </summary>
		public BeefHerd(long pHerdID)
		{
			internalHerdID = pHerdID;
			herd = new HerdBeefInfo(internalHerdID);
			herd.LoadFromDatabase();
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal; null is
		/// passed back unchanged.
		/// </summary>
		private static string EscapeSqlValue(string pValue)
		{
			return pValue == null ? null : pValue.Replace("'", "''");
		}

		/// <summary>
		/// Returns the join-date price of the animal matching pNationalID and sets its freeze
		/// brand; returns 0 and an empty brand when no row matches.
		/// </summary>
		public double GetAnimalCostAndFB(string pNationalID, out string pFreezeBrand)
		{
			double anmlPrice = 0;
			pFreezeBrand = "";
			// Matches either the exact national ID or any ID containing its before-retag form, so
			// one call can return rows for several animals; only live, non-superseded animals and
			// event type 1 are kept.
			string extraWhere = " AND Animal.Superceded = '0'  AND Animal.State = '1'"
								+ " AND (Animal.NationalID = '" + EscapeSqlValue(pNationalID) + "' OR Animal.NationalID LIKE '%" + EscapeSqlValue(Animal.ConvertToBeforeRetagFormat(pNationalID)) + "%')"
								+ "   AND BeefEvent.EventType = '1'";
			DataAccess da = new DataAccess("60");
			da.LoadDoubleOuterJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID,
				"Animal", "LifeCycleRecord", "BeefEvent", extraWhere,
				new string[] { "NationalID", "Breed", "DateOfBirth", "JoinDate", "InternalAnimalID", "FreezeBrand" });
			DataView dv = new DataView(da.ds.Tables[0]);
			// Keeps only events done on the animal's join date; sorting by DoneDate puts the
			// animal with the latest join date last.
			dv.RowFilter = "DoneDate = JoinDate";
			dv.Sort = "DoneDate";
			// Both branches read the last row of the view, which is the only row when there is
			// exactly one.
			if (dv.Count > 1)
			{
				anmlPrice = (double)dv[dv.Count - 1]["Price"];
				pFreezeBrand = dv[dv.Count - 1]["FreezeBrand"].ToString().Trim();
			}
			else if (dv.Count == 1)
			{
				anmlPrice = (double)dv[0]["Price"];
				pFreezeBrand = dv[0]["FreezeBrand"].ToString().Trim();
			}
			return anmlPrice;
		}

		/// <summary>
		/// Returns the first price and first weight recorded on the animal's join date, ordered by
		/// DoneDate; either stays 0 when no such event exists.
		/// </summary>
		public void GetAnimalPurchaseInfo(long pInternalAnimalID, out double pPrice, out double pWeight)
		{
			pPrice = 0;
			pWeight = 0;
			// The inner join plus DoneDate = JoinDate keeps only events logged on the day the
			// animal joined.
			string extraWhere = " AND Animal.Superceded = '0'  AND Animal.State = '1' AND Animal.InternalAnimalID = '" + pInternalAnimalID + "'" +
								" AND LifeCycleRecord.DoneDate = Animal.JoinDate";
			DataAccess da = new DataAccess("60");
			da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID,
				"Animal", "LifeCycleRecord", "BeefEvent", extraWhere);
			DataView dv = new DataView(da.ds.Tables[0]);
			dv.Sort = "DoneDate";
			for (int i = 0; i < dv.Count; i++)
			{
				if ((eBeefEventType)dv[i]["EventType"] == eBeefEventType.Price)
				{
					// The first price wins, but a recorded price of 0 lets a later price row
					// replace it; weights follow the same rule.
					if (pPrice == 0)
					{
						pPrice = (double)dv[i]["Price"];
					}
				}
				else if ((eBeefEventType)dv[i]["EventType"] == eBeefEventType.Weigh)
				{
					if (pWeight == 0)
					{
						pWeight = (double)dv[i]["Weight"];
					}
				}
				else
				{
					// Rows with other event types are logged and skipped; the loop carries on.
					new ErrorLog(new Exception(), "Unrecognised beef event type ID " + dv[i]["EventID"]);
				}
			}
		}

		/// <summary>
		/// Same as the three-argument overload with costs included.
		/// </summary>
		public DataTable ListLiveHerd(DateTime pRefDate, int pRefAgeMths)
		{
			return ListLiveHerd(pRefDate, pRefAgeMths, true);
		}

		/// <summary>
		/// Returns one row per animal on the herd at pRefDate, with purchase data, weights, ages
		/// and, when pIncludeCosts is true, allocated costs and break-even values; pRefAgeMths sets
		/// the target age used for DaysLeft.
		/// </summary>
		public DataTable ListLiveHerd(DateTime pRefDate, int pRefAgeMths, bool pIncludeCosts)
		{
			bool isSheep = false;
			bool isGoat = false;
			// Display dates use day-first format unless the herd is flagged as USA; the SQL date
			// strings below use SystemConstants.CULTURE instead.
			IFormatProvider format = new System.Globalization.CultureInfo("en-GB", true);
			if (Conversion.IsUSA(internalHerdID))
			{
				format = new System.Globalization.CultureInfo("en-US", true);
			}

			Herd herd = new Herd(internalHerdID);
			DataRow drHerd = herd.ViewHerd();

			// Sheep and dairy herds use 12 months and all other herd types use 24; this bounds the
			// breeding filter below.
			int maxAgeForBreeding = 24; //months
			if ((eAnimalType)drHerd["HerdType"] == eAnimalType.Sheep)
			{
				isSheep = true;
				maxAgeForBreeding = 12; //months
			}
			else if ((eAnimalType)drHerd["HerdType"] == eAnimalType.Goat)
			{
				isGoat = true;
			}
			else if ((eAnimalType)drHerd["HerdType"] == eAnimalType.Dairy)
			{
				maxAgeForBreeding = 12; //months
			}

			string dateStr = pRefDate.ToString(SystemConstants.CULTURE);
			string minDate = pRefDate.AddMonths(-maxAgeForBreeding).ToString(SystemConstants.CULTURE);
			// An animal used for breeding is kept only if it was born after minDate. With 24
			// months, a breeding animal born 30 months before pRefDate is left out. An animal must
			// also have joined, or been created if it has no join date, on or before pRefDate, and
			// must have moved on or after it or not at all.
			string extraWhere = "AND (Animal.UsedForBreeding = 0 OR Animal.DateOfBirth > '" + minDate + "') AND Animal.Superceded = '0' " +
								"AND ((Animal.JoinDate <= '" + dateStr + "' AND (Animal.DateOfMovement >= '" + dateStr + "' OR Animal.DateOfMovement IS NULL) ) " +
								"OR (Animal.JoinDate IS NULL AND Animal.CreationDate <= '" + dateStr + "'  AND (Animal.DateOfMovement >= '" + dateStr + "'  OR Animal.DateOfMovement IS NULL)))";
			//if its for now() then dont include animals which havent arrived yet

			if (pRefDate.Date == DateTime.Now.Date)
			{
				// State 1 is required only when the report is for today, so past dates can include
				// animals whose state has since changed.
				extraWhere += " AND Animal.State = " + 1;
			}

			DataAccess da = new DataAccess("60");
			da.LoadDoubleOuterJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID,
				"Animal", "LifeCycleRecord", "BeefEvent", extraWhere,
				"NationalID", "Breed", "DateOfBirth", "JoinDate", "InternalAnimalID", "Colour", "FreezeBrand", "Sex", "Fqas", "PurchasedFrom", "Location",
				"ElectronicID", "[Group]", "Batch", "Grade", "IsCross", "OldNationalID", "SheepCategory", "Colour", "SireName", "SireStockID", "SireNationalID", "DamNationalID", "NoOfFarmMoves",
				"SchemeID", "NFCID");
			DataTable dtOut = new DataTable();
			#region define output table
			dtOut.Columns.Add("NationalID", typeof(string));
			dtOut.Columns.Add("FreezeBrand", typeof(string));
			dtOut.Columns.Add("ShortTag", typeof(int));
			dtOut.Columns.Add("FreezeBrandNo", typeof(int));
			dtOut.Columns.Add("InternalAnimalID", typeof(long));
			dtOut.Columns.Add("BoughtAge", typeof(int));
			dtOut.Columns.Add("BoughtPrice", typeof(double));
			dtOut.Columns.Add("BoughtDate", typeof(string));
			dtOut.Columns.Add("BoughtDateSort", typeof(DateTime));
			dtOut.Columns.Add("BoughtFrom", typeof(string));
			dtOut.Columns.Add("BoughtWeight", typeof(double));
			dtOut.Columns.Add("LastWeight", typeof(double));
			dtOut.Columns.Add("Breed", typeof(string));
			dtOut.Columns.Add("Sex", typeof(string));
			dtOut.Columns.Add("Colour", typeof(string));
			dtOut.Columns.Add("Fqas", typeof(string));
			dtOut.Columns.Add("DateOfBirth", typeof(DateTime));
			dtOut.Columns.Add("DateOfBirthText", typeof(string));
			dtOut.Columns.Add("LastWeightDateText", typeof(string));
			dtOut.Columns.Add("CurrentAge", typeof(int));
			dtOut.Columns.Add("TotalDays", typeof(int));
			dtOut.Columns.Add("DaysLeft", typeof(int));
			dtOut.Columns.Add("CurrentFqas", typeof(int));
			dtOut.Columns.Add("Location", typeof(string));
			dtOut.Columns.Add("ElectronicID", typeof(string));
			dtOut.Columns.Add("Group", typeof(string));
			dtOut.Columns.Add("Batch", typeof(string));
			dtOut.Columns.Add("InGrade", typeof(string));
			dtOut.Columns.Add("BreedValue", typeof(string));
			dtOut.Columns.Add("SexValue", typeof(string));
			dtOut.Columns.Add("BreedText", typeof(string));
			dtOut.Columns.Add("GroupHistory", typeof(string));
			dtOut.Columns.Add("IsCross", typeof(string));
			dtOut.Columns.Add("OldNumber", typeof(string));
			dtOut.Columns.Add("Class", typeof(string));
			dtOut.Columns.Add("WeightHistoryText", typeof(string));
			dtOut.Columns.Add("SireText", typeof(string));
			dtOut.Columns.Add("DamText", typeof(string));
			dtOut.Columns.Add("NoOfFarmMoves", typeof(int));
			dtOut.Columns.Add("SchemeID", typeof(int));
			dtOut.Columns.Add("HerdType", typeof(int));
			dtOut.Columns.Add("NFCID", typeof(string));
			// Cost columns default to 0 because the group loop below adds to them in place.
			DataColumn newDC = new DataColumn("FeedCost", typeof(double));
			newDC.DefaultValue = 0;
			dtOut.Columns.Add(newDC);
			newDC = new DataColumn("MedicineCost", typeof(double));
			newDC.DefaultValue = 0;
			dtOut.Columns.Add(newDC);
			newDC = new DataColumn("OtherCost", typeof(double));
			newDC.DefaultValue = 0;
			dtOut.Columns.Add(newDC);
			dtOut.Columns.Add("TotalCost", typeof(double));
			dtOut.Columns.Add("BreakEven", typeof(double));
			dtOut.Columns.Add("DLWG", typeof(double));
			dtOut.Columns.Add("EstWeight", typeof(double));
			dtOut.Columns.Add("BreakEvenPPK", typeof(double));
			#endregion

			// No matching animals gives the empty, fully defined table.
			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return dtOut;
			}
			else
			{
				//get the first join date to avoid days before this
				object minJoinDate = da.ds.Tables[0].Compute("MIN(JoinDate)", "");
				// Compute returns DBNull when every JoinDate is null; in that case the cost period
				// starts at pRefDate.
				DateTime firstJoinDate = minJoinDate is DateTime ? (DateTime)minJoinDate : pRefDate;

				DataView dv = new DataView(da.ds.Tables[0]);
				// The sort keeps each animal's rows together in date order, which the emit check
				// and the weight rotation both rely on.
				dv.Sort = "InternalAnimalID, DoneDate";
				BeefStatistics bs = new BeefStatistics(this.internalHerdID, true);
				EnterpriseManager.AllocatedCostAnalysis ac = new EnterpriseManager.AllocatedCostAnalysis(internalHerdID, EnterpriseManager.eAllocationType.Herd);

				DataView dvGroupTable = new DataView(new DataTable());
				double herdFeedCostPPDPH = 0;
				double herdOtherCostPPDPH = 0;
				double herdMedicineCostPPDPH = 0;

				if (pIncludeCosts)
				{
					//build herd and group costs
					DataTable herdPerfromanceTable = bs.BuildHerdPerformanceTable(firstJoinDate, pRefDate, false, false);
					ac.BuildGroupTables(firstJoinDate, pRefDate);
					dvGroupTable = new DataView(ac.AnimalGroupDaysTable);
					// Herd per-head-per-day costs come from the first row of the performance table
					// for the whole join-to-reference period.
					herdFeedCostPPDPH = (double)herdPerfromanceTable.Rows[0]["FeedCostPerHeadPerDay"];
					herdMedicineCostPPDPH = (double)herdPerfromanceTable.Rows[0]["MedicineCostPerHeadPerDay"];
					herdOtherCostPPDPH = (double)herdPerfromanceTable.Rows[0]["OtherCostPerHeadPerDay"];
				}

				// These accumulators hold one animal's values across its rows and are reset after
				// each output row.
				double boughtPrice = 0;
				double boughtWeight = 0;
				double lastWeight = 0;
				double secLastWeight = 0;
				int noOfWeighs = 0;
				DateTime lastWeightDate = new DateTime();
				DateTime secWeighDate = new DateTime();
				double secLastWeigth = 0;
				DateTime birthDate = new DateTime();
				string weightHistoryText = "";
				long currentAnmlID = 0;


				// Any exception stops the walk; it is logged and the rows built so far are still
				// returned.
				try
				{
					// currentAnmlID holds the row index in dv, not an animal ID.
					for (currentAnmlID = 0; currentAnmlID < dv.Count; currentAnmlID++)
					{
						bool completed = false;
						bool skip = false;
						DataRowView dr = dv[(int)currentAnmlID];
						long intAnmlID = (long)dr["InternalAnimalID"];

						// Rows whose Type is not 3 are not read as events. A Type that cannot be
						// cast, such as the null from an outer join with no lifecycle record, sets
						// skip and makes that row emit on its own.
						try
						{
							if ((int)dr["Type"] != 3)
							{
								completed = true;
							}
						}
						catch
						{
							skip = true;
						}

						if (!skip && !completed)
						{
							eBeefEventType eventType = (eBeefEventType)dr["EventType"];
							if (eventType == eBeefEventType.Price)
							{
								if (boughtPrice == 0)
								{
									boughtPrice = (double)dr["Price"];
								}
							}
							else if (eventType == eBeefEventType.Weigh)
							{
								try
								{
									// Events arrive oldest first. The first weigh only sets
									// lastWeight as a marker. Each later weigh moves the previous
									// weight and date into secLastWeigth and secWeighDate before
									// the current ones are stored.
									if (lastWeight == 0)
									{
										DateTime weighDate = (DateTime)dr["DoneDate"];
										lastWeight = (double)dr["Weight"];
									}
									else
									{
										secLastWeigth = secLastWeight;
										secWeighDate = lastWeightDate;
									}

									// Bought weight is the first weigh whose date equals the join
									// date.
									if (boughtWeight == 0)
									{
										if (((DateTime)dr["DoneDate"]).Date == ((DateTime)dr["JoinDate"]).Date)
										{
											boughtWeight = (double)dr["Weight"];
										}
									}

									// After the last row, secLastWeight holds the most recent
									// weight and lastWeightDate its date.
									secLastWeight = (double)dr["Weight"];
									lastWeightDate = (DateTime)dr["DoneDate"];
									// Adds one "date-weight," entry per weigh, such as a 312.4 kg
									// weigh shown as its date then "-312,".
									weightHistoryText += string.Format("{0}-{1:f0},", lastWeightDate.ToString("d", format), secLastWeight);
									noOfWeighs++;
								}
								catch
								{

								}
							}
							else
							{
								new ErrorLog(new Exception(), "Unrecognised Beef Event ID" + dr["BeefEventID"].ToString());
							}
						}

						// A row is written when this is the animal's last row or the row was
						// skipped.
						if ((currentAnmlID + 1 == dv.Count || (long)dv[(int)currentAnmlID + 1]["InternalAnimalID"] != intAnmlID) || skip)
						{
							string templateID = "AnimalBreeds";
							string className = "";
							// Sheep use their own breed list plus a class name looked up from
							// SheepCategory; goats use the goat breed list.
							if (isSheep)
							{
								templateID = "SheepBreeds";
								ListManager lmClasses = new ListManager("SheepCategories");
								className = lmClasses.GetName(dv[(int)currentAnmlID]["SheepCategory"].ToString());
							}
							if (isGoat)
							{
								templateID = "GoatBreeds";
							}
							ListManager LMBreeds = new ListManager(templateID);
							DataRow newDR = dtOut.NewRow();
							string breedID = dv[(int)currentAnmlID]["Breed"].ToString();
							newDR["Breed"] = LMBreeds.GetAphisBcmsName(breedID);
							newDR["BreedText"] = LMBreeds.GetName(breedID);
							newDR["BreedValue"] = breedID;
							newDR["Class"] = className;
							ListManager LMColours = new ListManager("AnimalColours");
							newDR["Colour"] = LMColours.GetAphisBcmsName(dv[(int)currentAnmlID]["Colour"].ToString());
							string nationalID = dv[(int)currentAnmlID]["NationalID"].ToString().Trim();
							newDR["FreezeBrand"] = dv[(int)currentAnmlID]["FreezeBrand"].ToString().Trim();
							newDR["Location"] = dv[(int)currentAnmlID]["Location"].ToString().Trim();
							newDR["ElectronicID"] = dv[(int)currentAnmlID]["ElectronicID"].ToString().Trim();
							newDR["NFCID"] = dv[(int)currentAnmlID]["NFCID"].ToString().Trim();
							newDR["Group"] = dv[(int)currentAnmlID]["Group"].ToString().Trim();

							newDR["Batch"] = dv[(int)currentAnmlID]["Batch"];

							newDR["NoOfFarmMoves"] = dv[(int)currentAnmlID]["NoOfFarmMoves"];

							newDR["HerdType"] = (int)drHerd["HerdType"];
							// A grade of "" or "0" leaves InGrade null; otherwise the number is
							// shown as a name from the plug-in grade enum when the herd has that
							// plug-in, or else from eBeefGradeType.
							if (dv[(int)currentAnmlID]["Grade"].ToString().Trim() != "" && dv[(int)currentAnmlID]["Grade"].ToString().Trim() != "0")
							{
								long plugInID = 0;
								if (UserPlugIn.CheckForPlugInFromHerdID(this.internalHerdID, ePlugIns.Mirotia, out plugInID))
								{
									newDR["InGrade"] = ((eMirotiaGrade)dv[(int)currentAnmlID]["Grade"]).ToString();
								}
								else
								{
									newDR["InGrade"] = ((eBeefGradeType)dv[(int)currentAnmlID]["Grade"]).ToString();
								}
							}
							string fqasInfo = dv[(int)currentAnmlID]["Fqas"].ToString().Trim();
							newDR["Fqas"] = fqasInfo;
							newDR["InternalAnimalID"] = intAnmlID;
							newDR["BoughtPrice"] = boughtPrice;
							newDR["BoughtWeight"] = boughtWeight;
							newDR["LastWeight"] = secLastWeight;
							birthDate = (DateTime)dv[(int)currentAnmlID]["DateOfBirth"];
							DateTime bupDate = (DateTime)dv[(int)currentAnmlID]["JoinDate"];
							newDR["BoughtDate"] = bupDate.ToString("d", format);
							newDR["BoughtDateSort"] = bupDate;
							newDR["BoughtFrom"] = dv[(int)currentAnmlID]["PurchasedFrom"];
							string sireString = dv[(int)currentAnmlID]["SireName"] + " " + dv[(int)currentAnmlID]["SireNationalID"];
							// A non-zero SireStockID replaces the name and national ID text with
							// the stock record's Name.
							if (dv[(int)currentAnmlID]["SireStockID"] != null && dv[(int)currentAnmlID]["SireStockID"].ToString().Trim() != "" && (long)dv[(int)currentAnmlID]["SireStockID"] != 0)
							{
								EnterpriseManager.SireStock ss = new EnterpriseManager.SireStock();
								sireString = ss.View((long)dv[(int)currentAnmlID]["SireStockID"])["Name"].ToString().Trim();
							}
							newDR["SireText"] = sireString;
							newDR["DamText"] = dv[(int)currentAnmlID]["DamNationalID"];
							// Non-numeric freeze brands get 999999 in FreezeBrandNo instead of
							// throwing.
							try
							{
								newDR["FreezeBrandNo"] = int.Parse(dv[(int)currentAnmlID]["FreezeBrand"].ToString().Trim());
							}
							catch
							{
								newDR["FreezeBrandNo"] = 999999;
							}
							newDR["IsCross"] = dv[(int)currentAnmlID]["IsCross"];
							newDR["OldNumber"] = dv[(int)currentAnmlID]["OldNationalID"];
							newDR["NationalID"] = dv[(int)currentAnmlID]["NationalID"];
							newDR["SchemeID"] = dv[(int)currentAnmlID]["SchemeID"];
							newDR["SexValue"] = dv[(int)currentAnmlID]["Sex"].ToString().Trim();
							newDR["Sex"] = ((eAnimalSex)dv[(int)currentAnmlID]["Sex"]).ToString().Trim();
							DateTime joinDate = bupDate;
							// Days are counted inclusively: joining on the 1st with a reference
							// date of the 10th gives 10.
							int days = (pRefDate - joinDate).Days + 1;
							newDR["TotalDays"] = days;
							newDR["WeightHistoryText"] = weightHistoryText;

							if (pIncludeCosts)
							{
								EnterpriseManager.AllocatedCostAnalysis acAnml = new EnterpriseManager.AllocatedCostAnalysis(intAnmlID, EnterpriseManager.eAllocationType.Animal);
								string unusedTable = "";

								// Selects this animal's row of days spent in each group; no row
								// means the animal gets herd-average costs instead.
								dvGroupTable.RowFilter = string.Format("InternalAnimalID = '{0}'", intAnmlID);
								double knownFeedCosts = 0;
								double knownMedicineCosts = 0;
								if (dvGroupTable.Count == 0)
								{
									newDR["FeedCost"] = herdFeedCostPPDPH * days;
									newDR["MedicineCost"] = herdMedicineCostPPDPH * days;
									newDR["OtherCost"] = herdOtherCostPPDPH * days;
									// Adds the animal's own allocated costs to OtherCost, then
									// moves the known feed and medicine parts out of OtherCost and
									// into their own columns.
									newDR["OtherCost"] = (double)newDR["OtherCost"] + acAnml.GetTotalCost(out unusedTable, pRefDate, out knownFeedCosts, out knownMedicineCosts);
									newDR["OtherCost"] = (double)newDR["OtherCost"] - (knownFeedCosts + knownMedicineCosts);
									newDR["FeedCost"] = (double)newDR["FeedCost"] + knownFeedCosts;
									newDR["MedicineCost"] = (double)newDR["MedicineCost"] + knownMedicineCosts;
									newDR["TotalCost"] = (double)newDR["FeedCost"] + (double)newDR["OtherCost"] + (double)newDR["MedicineCost"];
									newDR["BreakEven"] = boughtPrice + (double)newDR["TotalCost"];
								}
								else
								{
									DataTable dtGroups = ac.GroupCostsTable;
									#region loop through groups to assign costs
									// Reads group rows 0 to 44 and columns Group1 to Group45, so
									// both group tables must hold all 45.
									for (int j = 0; j < 45; j++)
									{
										int groupID = j + 1;
										int totalGroupDays = (int)dtGroups.Rows[j]["TotalDays"];
										int daysInGroup = (int)dvGroupTable[0]["Group" + groupID.ToString()];
										if (totalGroupDays > 0)
										{
											// A group's feed is shared by the animal's share of
											// its days. With Feed 900, TotalDays 300 and 30 days
											// in the group, 90 is added.
											newDR["FeedCost"] = (double)newDR["FeedCost"] + ((double)dtGroups.Rows[j]["Feed"] / totalGroupDays * daysInGroup);
											newDR["MedicineCost"] = (double)newDR["MedicineCost"] + ((double)dtGroups.Rows[j]["Medicine"] / totalGroupDays * daysInGroup);
											newDR["OtherCost"] = (double)newDR["OtherCost"] + ((double)dtGroups.Rows[j]["NonStock"] / totalGroupDays * daysInGroup); //animals are not nesscerily always in this grp
											// Per-head-per-day group cost is charged only for the
											// days spent in that group.
											newDR["OtherCost"] = (double)newDR["OtherCost"] + ((double)dtGroups.Rows[j]["PerHeadPerDay"] * daysInGroup); //just add ppdph for days they have been in grp...diff to above which is ppdph * all days
										}
										if (daysInGroup > 0)
										{
											// Builds text such as "G2(30days)G5(12days)" for
											// groups with at least one day.
											newDR["GroupHistory"] = newDR["GroupHistory"].ToString().Trim() + ("G" + groupID + "(" + daysInGroup + "days)");
										}
									}
									#endregion
									newDR["OtherCost"] = (double)newDR["OtherCost"] + acAnml.GetTotalCost(out unusedTable, pRefDate, out knownFeedCosts, out knownMedicineCosts);
									newDR["OtherCost"] = (double)newDR["OtherCost"] - (knownFeedCosts + knownMedicineCosts);
									newDR["FeedCost"] = (double)newDR["FeedCost"] + knownFeedCosts;
									newDR["MedicineCost"] = (double)newDR["MedicineCost"] + knownMedicineCosts;
									newDR["TotalCost"] = (double)newDR["FeedCost"] + (double)newDR["OtherCost"] + (double)newDR["MedicineCost"];
									newDR["BreakEven"] = boughtPrice + (double)newDR["TotalCost"];
								}
							}

							if (noOfWeighs > 0)
							{
								// Daily gain uses the last two weighs. With 300 kg and then 330 kg
								// 30 days later, 30 / 30 gives 1.00. Negative gains are shown as
								// 0.
								double DLWG = (secLastWeight - secLastWeigth) / (lastWeightDate - secWeighDate).Days;
								newDR["DLWG"] = Math.Round(DLWG, 2, MidpointRounding.ToEven);
								if ((double)newDR["DLWG"] < 0)
								{
									newDR["DLWG"] = 0;
								}
								// A weigh under 5 days old is used as the estimate. Otherwise the
								// gain is projected forward: 330 kg weighed 10 days before
								// pRefDate at 1.00 per day gives 340. A gain of 0 or less leaves
								// EstWeight null.
								if ((pRefDate - lastWeightDate).Days < 5)
								{
									newDR["EstWeight"] = secLastWeight;
								}
								else
								{
									if (DLWG > 0)
									{
										double estWeight = secLastWeight + DLWG * (pRefDate - lastWeightDate).Days;
										newDR["EstWeight"] = Math.Round(estWeight, 0, MidpointRounding.ToEven);
									}
								}
								newDR["LastWeightDateText"] = lastWeightDate.ToString("d", format);

								eAnimalSex sex = (eAnimalSex)dv[(int)currentAnmlID]["Sex"];
								// The factor is 1.82, or 1.85 for females, and multiplies
								// break-even over estimated weight.
								double bw360Weight = 1.82;
								if (sex == eAnimalSex.Female)
								{
									bw360Weight = 1.85;
								}

								if (pIncludeCosts)
								{
									// A null BreakEven or EstWeight converts to an empty string,
									// so BreakEvenPPK is set only when both exist.
									if (newDR["BreakEven"].ToString().Trim() != "" && newDR["EstWeight"].ToString().Trim() != "")
									{
										try
										{
											newDR["BreakEvenPPK"] = (double)(bw360Weight * (double)newDR["BreakEven"] / (double)newDR["EstWeight"]);
										}
										catch (Exception x)
										{
											new ErrorLog(x, newDR["BreakEven"].ToString() + ":" + newDR["EstWeight"].ToString());
										}
									}
								}
							}


							// Ages are whole 30-day periods, so 95 days gives 3.
							newDR["BoughtAge"] = (bupDate - birthDate).Days / 30;
							// DaysLeft is negative once the animal is older than pRefAgeMths.
							newDR["DaysLeft"] = (birthDate.AddMonths(pRefAgeMths) - pRefDate).Days;
							newDR["CurrentAge"] = (pRefDate - birthDate).Days / 30;
							newDR["DateOfBirth"] = birthDate;
							newDR["DateOfBirthText"] = (birthDate).ToString("d", format);
							newDR["ShortTag"] = Animal.GetShortTag(nationalID);
							try
							{
								// "Y" gives 1, while "N" and "?" give 0. A number gives 1 once
								// TotalDays reaches it: "60" with 75 days gives 1. Unparsable text
								// gives 0, and an empty value leaves the column null.
								if (fqasInfo != "")
								{
									if (fqasInfo == "Y")
									{
										newDR["CurrentFqas"] = 1;
									}
									else if (fqasInfo == "N" || fqasInfo == "?")
									{
										newDR["CurrentFqas"] = 0;
									}
									else if (int.Parse(fqasInfo) - (int)newDR["TotalDays"] <= 0)
									{
										newDR["CurrentFqas"] = 1;
									}
									else
									{
										newDR["CurrentFqas"] = 0;
									}
								}
							}
							catch
							{
								newDR["CurrentFqas"] = 0;
							}
							dtOut.Rows.Add(newDR);

							// Clears the per-animal accumulators so the next animal starts fresh.
							boughtPrice = 0;
							boughtWeight = 0;
							secLastWeight = 0;
							noOfWeighs = 0;
							lastWeight = 0;
							weightHistoryText = "";
							skip = false;
							secLastWeigth = 0;
							secWeighDate = new DateTime();
						}
					}
				}
				catch (Exception err)
				{
					// Logs the animal ID of the row being processed when the walk failed.
					new ErrorLog(err, dv[(int)currentAnmlID]["InternalAnimalID"].ToString());
				}


				return dtOut;
			}
		}
	}
}
