/*
 * Works out the costs allocated to one entity, such as a herd or an animal, from AllocatedCost
 * records, most of them queried through DataAccess joins with FeedRecord or MedicalStock. Stock
 * usage becomes money as Amount times Cost divided by QuantityPurchased. The constructor fixes the
 * entity ID and type that every query filters on. BuildGroupTables fills two public tables: days
 * each animal spent in each of up to 45 groups, and per-group costs with total animal days.
 * BuildCostAnalysisTable calls BuildGroupTables and reads its day totals to scale per-head-per-day
 * costs. ShowAllCosts lists individual cost records, and the GetTotalCost overloads sum
 * animal-level costs with a text breakdown.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using DatabaseInteraction;
using Utilities;
using IDManagement;
using AnimalManager;
using EnterpriseManager;
using LifecycleManager;

namespace EnterpriseManager
{
	/// <summary>
	/// Summary description for AllocatedCost.
	/// </summary>
	public class AllocatedCostAnalysis
	{
		/// <summary>
		/// The eAllocationType value held as an int, so it can be written into filter strings and
		/// compared with enum values cast to int.
		/// </summary>
		private int allocationEntityType;
		/// <summary>
		/// With the Herd type this ID is also matched against the animals' InternalHerdID in the
		/// animal joins.
		/// </summary>
		private long allocationEntityID;
		/// <summary>
		/// Used both as the Month key of the row that collects costs dated with the SQL null date
		/// and as the column holding each month's share of those costs.
		/// </summary>
		private const string LIFETIME_ALLOCATION = "Lifetime";

		/// <summary>
		/// One row per animal, holding InternalAnimalID and the day counts Group1 to Group45; it
		/// stays null until BuildGroupTables runs.
		/// </summary>
		public DataTable AnimalGroupDaysTable;

		/// <summary>
		/// Row index group - 1 holds group number group, because BuildGroupTables adds the rows in
		/// order from 1 to 45; lookups by Rows[group - 1] rely on that order.
		/// </summary>
		public DataTable GroupCostsTable;

		public AllocatedCostAnalysis(long pallocationEntityID, eAllocationType pAllocationType)
		{
			allocationEntityID = pallocationEntityID;
			allocationEntityType = (int)pAllocationType;
		}

		/// <summary>
		/// Key format for month rows; both the monthly rows and Rows.Find on dated costs use it, so
		/// 3 March and 28 March 2010 both map to "03/10".
		/// </summary>
		string dateFormat = "MM/yy";

		/// <summary>
		/// Rebuilds both group tables for the period: per-group costs from three queries per group,
		/// then group-day counts from the herd's group history, walked animal by animal.
		/// </summary>
		public void BuildGroupTables(DateTime pStartDate, DateTime pEndDate)
		{
			// A type other than Herd is only logged, and the tables are still built from the herd
			// join.
			if (allocationEntityType != (int)eAllocationType.Herd)
			{
				new ErrorLog(new Exception(), "Wrong allocation entity type " + allocationEntityType.ToString());
			}
				

			// Each call replaces the previously built tables.
			AnimalGroupDaysTable = new DataTable();
			DataColumn dataColumn = new DataColumn("InternalAnimalID", typeof(System.Int64));
			AnimalGroupDaysTable.Columns.Add(dataColumn);
			// History entries with a group number above this are skipped below, since no Group
			// column exists for them.
			int maxGroups = 45;
			for(int i = 0; i < maxGroups; i++)
			{
				dataColumn = new DataColumn(string.Format("Group{0}",i + 1),typeof(System.Int32));
				// DefaultValue 0 lets the day counts be added to with an (int) cast without a
				// DBNull check.
				dataColumn.DefaultValue = 0;
				AnimalGroupDaysTable.Columns.Add(dataColumn);
			}

			GroupCostsTable = new DataTable();
			dataColumn = new DataColumn("Group", typeof(System.Int32));
			GroupCostsTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("Feed", typeof(System.Double));
			dataColumn.DefaultValue = 0;
			GroupCostsTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("Medicine", typeof(System.Double));
			dataColumn.DefaultValue = 0;
			GroupCostsTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("NonStock", typeof(System.Double));
			dataColumn.DefaultValue = 0;
			GroupCostsTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("PerHeadPerDay", typeof(System.Double));
			dataColumn.DefaultValue = 0;
			GroupCostsTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("TotalDays", typeof(System.Int32));
			dataColumn.DefaultValue = 0;
			GroupCostsTable.Columns.Add(dataColumn);

			DataRow newRow = GroupCostsTable.NewRow();

			// Adds 45 rows in group order, so TotalDays starts at 0 in each and is accumulated in
			// the history loop.
			for (int i = 0; i < maxGroups; i++)
			{

				newRow = GroupCostsTable.NewRow();
				int group = i + 1;
				newRow["Group"] = group;
				newRow["Feed"] = GetStockGroupAllocated(eStockType.FeedStuff , group, pStartDate, pEndDate);
				newRow["Medicine"] = GetStockGroupAllocated(eStockType.Medicine , group, pStartDate, pEndDate);
				double nonStock = 0;
				double perHead = 0;
				// Fills both the lump total and the summed per-head-per-day rate for this group in
				// one query.
				GetNonStockGroupAllocated(group, pStartDate, pEndDate,
										  ref nonStock, ref perHead);
				newRow["NonStock"] =  nonStock;
				newRow["PerHeadPerDay"] = perHead;
				GroupCostsTable.Rows.Add(newRow);
			}

			DataAccess dataAccess = new DataAccess();
			// History is loaded from 36 months before pStartDate so that an animal already in a
			// group when the period begins is found; its in-date is clamped to pStartDate below.
			// Only entries with a positive GroupID are loaded.
			string filterStr = string.Format("AND A.Superceded = '0' AND B.InDate >= '{0}' and B.InDate <= '{1}' and B.GroupID > 0",
					pStartDate.AddMonths(-36).ToString(SystemConstants.CULTURE),
					pEndDate.ToString(SystemConstants.CULTURE));
			dataAccess.LoadJoinDatabaseTable("InternalAnimalID","A.InternalHerdID", allocationEntityID,
				"Animal", "GroupHistory", filterStr);

			// Sorting by animal and then in-date puts each animal's moves together and in time
			// order, which the look-ahead to row i + 1 depends on.
			DataView dataView = new DataView(dataAccess.ds.Tables[0]);
			dataView.Sort = "InternalAnimalID,InDate";
			long internalAnimalID = 0;
			// internalAnimalID always names the animal whose row is open in newRow.
			if (dataView.Count > 0)
			{
				newRow = AnimalGroupDaysTable.NewRow();
				internalAnimalID = (long)dataView[0]["InternalAnimalID"];
				newRow["InternalAnimalID"] = internalAnimalID;

			}

			// Each entry counts days from its in-date to the next entry's in-date for the same
			// animal, or, for the animal's last entry, up to the period end. Example: group 2 on 1
			// Jan, group 3 on 11 Jan, period end 31 Jan, still in herd: 10 days go to Group2 and
			// 20 days to Group3.
			for (int i = 0; i < dataView.Count; i++)
			{
			
				//this is the state the animals was put into the group history table.
				//State = 2 is a movement out of the herd
				//Now is typically when the animal has been taken from the database because it left the herd
				//However these rogue animals still need to be added to the analysis.
				eAnimalState state = (eAnimalState)dataView[i]["State"];
				
				//the group number
				int group = (int)dataView[i]["GroupID"];

				//ignore larger group numbers than we can cope with!
				if (group > maxGroups) 
				{
					continue;
				}


				// Time in a group before the period is not counted: an earlier in-date starts at
				// pStartDate.
				DateTime startInDate = (DateTime)dataView[i]["InDate"];

				if (startInDate.Date < pStartDate.Date)
				{
					startInDate = pStartDate;
				}

				// A move that starts after the period adds no days.
				if (startInDate.Date > pEndDate.Date)
				{
					continue;
				}

				//do not use only in date of last row
				if ((i + 1) != dataView.Count  && internalAnimalID == (long)dataView[i + 1]["InternalAnimalID"])
				{
					// If the next move is also before pStartDate, the difference from the clamped
					// start is zero or negative and adds nothing.
					int iteratorDays = ((DateTime)(dataView[i + 1]["InDate"]) - startInDate).Days;
					if (iteratorDays > 0) 
					{
						// The same days are added to the animal's group column and to the group's
						// TotalDays in GroupCostsTable.
						newRow["Group" + group] = (int)newRow["Group" + group] + iteratorDays;
						GroupCostsTable.Rows[group - 1]["TotalDays"] = (int)GroupCostsTable.Rows[group - 1]["TotalDays"] + iteratorDays;
					}
				}
				else 
				{
					// The last entry runs to pEndDate, unless the state is not Inherd and
					// DateOfMovement comes earlier, in which case it stops at the movement date.
					DateTime endInDate = pEndDate;
					if (state != eAnimalState.Inherd && endInDate > (DateTime)dataView[i]["DateOfMovement"])
					{
						endInDate = (DateTime)dataView[i]["DateOfMovement"];
					}

					int iteratorDays = (endInDate - startInDate).Days;

					if (iteratorDays > 0) 
					{
						newRow["Group" + group] = (int)newRow["Group" + group] + iteratorDays;
						GroupCostsTable.Rows[group - 1]["TotalDays"] = (int)GroupCostsTable.Rows[group - 1]["TotalDays"] + iteratorDays;
					}
					
					// The animal's row is added only at its last entry; a new row is then opened
					// for the animal in the next history row.
					AnimalGroupDaysTable.Rows.Add(newRow);
					if ((i + 1) < dataView.Count)
					{
						newRow = AnimalGroupDaysTable.NewRow();
						internalAnimalID = (long)dataView[i + 1]["InternalAnimalID"];
						newRow["InternalAnimalID"] = internalAnimalID;
					}
				}
			}
		
		}

		//Get the non stock cost allocated for pGroup
		//Returns a total and a per head per day
		public void GetNonStockGroupAllocated(int pGroup, 
					  DateTime pStartDate, 
					  DateTime pEndDate,
					  ref double pTotal,
					  ref double pPerHead)
					  
		{
			// Both outputs are reset, because ref arguments may arrive holding the caller's
			// values.
			pTotal = 0;
			pPerHead = 0;

			// The window opens 12 months before pStartDate. Per-head-per-day amounts anywhere in
			// that window are summed as a rate, while other amounts count toward the total only
			// from pStartDate. Example: a 0.5 rate dated 6 months before the start is included in
			// pPerHead.
			string filterStr = string.Format("AllocationEntityType = '{0}'  and " 
					+ "AllocationEntityID = '{1}' and Date >= '{2}' and Date <= '{3}' and [Group] = {4}", 
					allocationEntityType, allocationEntityID, 
					pStartDate.AddMonths(-12).ToString(SystemConstants.CULTURE),
					pEndDate.ToString(SystemConstants.CULTURE),
					pGroup);

			DataAccess dataAccess = new DataAccess();
			dataAccess.LoadDatabaseTable("StockType", 0, //start at beginning
				filterStr, "AllocatedCost");	

			DataView dataView = new DataView(dataAccess.ds.Tables[0]);
			for (int i = 0; i < dataView.Count; i++)
			{
				// Several per-head-per-day records for the group add up, for example 0.5 + 0.25
				// gives 0.75.
				if (((eAllocationAmountUnit)dataView[i]["AmountUnit"]) == eAllocationAmountUnit.PerHeadPerDay)
				{
					pPerHead += (Double)dataView[i]["Amount"];	
				}
				else if (((DateTime)dataView[i]["Date"]) >= pStartDate )
				{
					pTotal += (Double)dataView[i]["Amount"];
				}
			}
		}

		//Returns the total cost of Pstocktype specific to Group pGroup between dates.
		public double GetStockGroupAllocated(eStockType pStockType, 
			int pGroup, DateTime pStartDate, DateTime pEndDate)
		{
			
			// Sums the money for stock allocated to pGroup within the dates. Example: Cost 200 and
			// QuantityPurchased 50 give 4 per unit, and an allocated Amount of 10 adds 40.
			double totalMoney = 0;
			string filterStr = string.Format("AND AllocationEntityType = '{0}'  and " 
				                   + "AllocationEntityID = '{1}' and Date >= '{2}' and Date <= '{3}'", 
								   allocationEntityType, allocationEntityID, pStartDate.ToString(SystemConstants.CULTURE),
								   pEndDate.ToString(SystemConstants.CULTURE));

			DataAccess dataAccess = new DataAccess();
			// Only FeedStuff and Medicine have a join; any other type is logged as a bad stock
			// type.
			if (pStockType == eStockType.FeedStuff) 
			{
				dataAccess.LoadJoinDatabaseTable("StockEntityID","FeedRecordID", "[Group]",pGroup,
					"AllocatedCost", "FeedRecord", filterStr);
			} 
			else if (pStockType == eStockType.Medicine) 
			{
				dataAccess.LoadJoinDatabaseTable("StockEntityID","MedicalStockID", "[Group]",pGroup,
					"AllocatedCost", "MedicalStock", filterStr);	
			} 
			else 
			{
				new ErrorLog(new Exception(),"Bad stock type");
			}	
			
			for (int i = 0; i < dataAccess.ds.Tables[0].Rows.Count; i++) 
			{
				DataRow row = dataAccess.ds.Tables[0].Rows[i];
				// The empty catch makes a row whose Cost, QuantityPurchased or Amount cannot be
				// cast to double add nothing.
				try 
				{
					double singleCost = (double)row["Cost"] / (double)row["QuantityPurchased"];
					totalMoney = totalMoney +  ((double)row["Amount"] * singleCost);
				}
				catch{}
			}
			
			return totalMoney;

		}

		//Returns the total cost of Pstocktype between dates.
		public double GetStockAllocated(eStockType pStockType, DateTime pStartDate, DateTime pEndDate)
		{
			
			// Same money calculation as GetStockGroupAllocated, but with no group condition; the
			// join matches on AllocationEntityType instead.
			double totalMoney = 0;
			string filterStr = string.Format("AND AllocationEntityID = '{0}' and " 
				+ "Date >= '{1}' and Date <= '{2}'", allocationEntityID, pStartDate.ToString(SystemConstants.CULTURE),
				pEndDate.ToString(SystemConstants.CULTURE));

			DataAccess dataAccess = new DataAccess();
			if (pStockType == eStockType.FeedStuff) 
			{
				dataAccess.LoadJoinDatabaseTable("StockEntityID","FeedRecordID", "AllocationEntityType",allocationEntityType,
					"AllocatedCost", "FeedRecord", filterStr);
			} 
			else if (pStockType == eStockType.Medicine) 
			{
				dataAccess.LoadJoinDatabaseTable("StockEntityID","MedicalStockID","AllocationEntityType",allocationEntityType,
					"AllocatedCost", "MedicalStock", filterStr);	
			} 
			else 
			{
				new ErrorLog(new Exception(),"Bad stock type");
			}			

			for (int i = 0; i < dataAccess.ds.Tables[0].Rows.Count; i++) 
			{
				DataRow row = dataAccess.ds.Tables[0].Rows[i];
				try 
				{
					double singleCost = (double)row["Cost"] / (double)row["QuantityPurchased"];
					totalMoney = totalMoney +  ((double)row["Amount"] * singleCost);
				}
				catch{}
			}
			
			return totalMoney;

		}

		///Total Quantity * cost / quantity given the stock.		
		///Once all medicines and feeds are allocated per animal this method wont be needed. 
		public double GetTotalAllocated(long pStockEntityID, eStockType pStockType)
		{

			// Unlike the methods above, this sums the raw Amount values allocated from one stock
			// entity, without multiplying by a unit cost.
			double cost = 0;
			string filterStr = string.Format("AND AllocationEntityType = '{0}'  and " 
				+ "AllocationEntityID = '{1}'", allocationEntityType, allocationEntityID);

			DataAccess dataAccess = new DataAccess();
			if (pStockType == eStockType.FeedStuff) 
			{
				dataAccess.LoadJoinDatabaseTable("StockEntityID","FeedRecordID", "StockEntityID", pStockEntityID,
					"AllocatedCost", "FeedRecord", filterStr);
			} 
			else if (pStockType == eStockType.Medicine) 
			{
				dataAccess.LoadJoinDatabaseTable("StockEntityID","MedicalStockID","StockEntityID",pStockEntityID,
					"AllocatedCost", "MedicalStock", filterStr);	
			} 
			else 
			{
				new ErrorLog(new Exception(),"Bad stock type");
			}			
			
			for (int i = 0; i < dataAccess.ds.Tables[0].Rows.Count; i++) 
			{
				cost +=  (double)dataAccess.ds.Tables[0].Rows[i]["Amount"];					
			}
			
			return cost ;

		}

		
		///Calculate the total cost between dates.
		public DataTable ShowAllCosts(DateTime pStartDate, DateTime pEndDate)
		{
			//NonStock first then stock

			DataRow newRow;
			// The output lists stock rows first and then non-stock rows. Amount is display text,
			// and AmountValue carries the number for calculations.
			DataTable dtCosts = new DataTable();

			DataColumn dataColumn = new DataColumn("Date", typeof(System.DateTime));
			dtCosts.Columns.Add(dataColumn);
			
			dataColumn = new DataColumn("Type", typeof(System.String));
			dtCosts.Columns.Add(dataColumn);

			dataColumn = new DataColumn("Name", typeof(System.String));
			dtCosts.Columns.Add(dataColumn);

			dataColumn = new DataColumn("Supplier", typeof(System.String));
			dtCosts.Columns.Add(dataColumn);

			dataColumn = new DataColumn("NationalID", typeof(System.String));
			dtCosts.Columns.Add(dataColumn);

			dataColumn = new DataColumn("StockType", typeof(System.String));
			dtCosts.Columns.Add(dataColumn);

			dataColumn = new DataColumn("Amount", typeof(System.String));
			dtCosts.Columns.Add(dataColumn);

			dataColumn = new DataColumn("AmountValue", typeof(System.Double));
			dtCosts.Columns.Add(dataColumn);

			dataColumn = new DataColumn("AllocatedCostID", typeof(System.Int64));
			dtCosts.Columns.Add(dataColumn);

			dataColumn = new DataColumn("EnterpriseID", typeof(System.Int64));
			dtCosts.Columns.Add(dataColumn);

			dataColumn = new DataColumn("Group", typeof(System.String));
			dtCosts.Columns.Add(dataColumn);

			
			string filterStrNoStock =string.Format("AllocationEntityType = '{0}' AND Date >= '{1}' AND "
										   + " Date <= '{2}' and AllocationEntityID = '{3}'",
										    allocationEntityType, 
											pStartDate.ToString(SystemConstants.CULTURE),
											pEndDate.ToString(SystemConstants.CULTURE),
											allocationEntityID);

			// The join loader takes the filter with a leading AND, while LoadDatabaseTable below
			// takes it bare.
			string filterStr = "AND " + filterStrNoStock;

			//stock costs
			ListManager costTypesList = new ListManager("CostTypes");

			DataAccess dataAccess = new DataAccess();

			// Any enum name other than FeedStuff loads the medical stock join, so each name yields
			// one pass.
			string[] enumInfo = Enum.GetNames(typeof(eStockType)); 

			foreach (string enumName in enumInfo)
			{
				if (eStockType.FeedStuff.ToString() == enumName) 
				{
					dataAccess.LoadJoinDatabaseTable("StockEntityID","FeedRecordID", "StockType",1,
						"AllocatedCost", "FeedRecord", filterStr);
				} 
				else 
				{
					dataAccess.LoadJoinDatabaseTable("StockEntityID","MedicalStockID", "StockType",2,
						"AllocatedCost", "MedicalStock", filterStr);
				}

				DataView stockView = new DataView(dataAccess.ds.Tables[0]);

				for (int i = 0; i < stockView.Count; i++)
				{
					newRow = dtCosts.NewRow();					
					newRow["AllocatedCostID"] = (long)stockView[i]["AllocatedCostID"];
					newRow["Date"] =(DateTime)stockView[i]["Date"];
					newRow["Type"] = enumName;
					newRow["StockType"] = enumName;
					newRow["Name"] = stockView[i]["Name"];
					newRow["Group"] = stockView[i]["Group"];
					newRow["Supplier"] = stockView[i]["Supplier"];
					newRow["EnterpriseID"] = stockView[i]["EnterpriseID"];					
					newRow["Amount"] = (double)stockView[i]["Amount"];
					newRow["AmountValue"] = (double)stockView[i]["Amount"];
					dtCosts.Rows.Add(newRow);
				}

				// Clearing the DataSet removes the rows just listed, so they are not listed again
				// by the next pass.
				dataAccess.ds.Clear();	
			}

			
			//Load up non stock costs from Cost table.
			dataAccess.LoadDatabaseTable("StockType", 0, //start at beginning
				filterStrNoStock, "AllocatedCost");	
			// Adding NationalID lets the animal rows imported below keep their NationalID, because
			// ImportRow copies only columns with matching names; rows not allocated to animals
			// leave it null.
			dataAccess.ds.Tables[0].Columns.Add("NationalID",typeof(System.String));

			// For Animal or Herd types, this appends animal-level costs in the period for animals
			// whose InternalHerdID equals allocationEntityID, excluding superseded animals.
			if (allocationEntityType == (int)eAllocationType.Animal 
				|| allocationEntityType == (int)eAllocationType.Herd)  //Inc. animals
			{
				string filterStrAnimals = string.Format("AND A.Superceded = 0 AND AllocationEntityType = '{0}' AND ((Date >= '{1}' AND "
					+ " Date <= '{2}'))",
					(int)eAllocationType.Animal, 
					pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));

				DataAccess animalDataAccess = new DataAccess();
				animalDataAccess.LoadJoinDatabaseTable("InternalAnimalID","AllocationEntityID", "InternalHerdID", allocationEntityID, "Animal", "AllocatedCost", filterStrAnimals);
				
				for (int i = 0; i < animalDataAccess.ds.Tables[0].Rows.Count; i++)
				{
					DataRow row = animalDataAccess.ds.Tables[0].Rows[i];
					dataAccess.ds.Tables[0].ImportRow(row);
				}
			}

			DataView view = new DataView(dataAccess.ds.Tables[0]);

			for (int i = 0; i < view.Count; i++)
			{
				// The stored cost type code is turned into its display name through the CostTypes
				// list.
				string costTypeStr = costTypesList.GetName(view[i]["CostType"].ToString().Trim());
					
				newRow = dtCosts.NewRow();					
				newRow["AllocatedCostID"] = (long)view[i]["AllocatedCostID"];
				newRow["Date"] = (DateTime)view[i]["Date"];
				newRow["Type"] = costTypeStr;
				newRow["Supplier"] = view[i]["CostSupplier"];
				newRow["Name"] = view[i]["NationalID"];
				newRow["Group"] = view[i]["Group"];
				newRow["EnterpriseID"] = view[i]["EnterpriseID"];
				newRow["AmountValue"] = (double)view[i]["Amount"];
				// The text joins the number and the unit name, for example "2.5 PerHeadPerDay".
				newRow["Amount"] =   ((double)view[i]["Amount"]) + " " + ((eAllocationAmountUnit)view[i]["AmountUnit"]).ToString();
				dtCosts.Rows.Add(newRow);

			}

			return dtCosts;
		}

		/// <summary>
		/// Sums every cost allocated to allocationEntityID as an animal, with no date limit. The
		/// breakdown is "name,amount " pairs, and amounts whose type name is exactly "Generic Feed"
		/// or "General Medicine" are also summed into the two out values.
		/// </summary>
		public double GetTotalCost(out string pCostBreakDown, out double pFeedSpecific, out double pMedicineSpecific)
		{
			pFeedSpecific = 0;
			pMedicineSpecific = 0;
			double totalMoney = 0;
			pCostBreakDown = "";
			string filterStr =string.Format("AllocationEntityType = '{0}' AND AllocationEntityID = '{1}'",
								(int)eAllocationType.Animal,allocationEntityID);

			DataAccess dataAccess = new DataAccess();
			//Load up non stock costs from Cost table.
			dataAccess.LoadDatabaseTable("StockType", 0, //start at beginning
				filterStr, "AllocatedCost");	

			ListManager costTypesList = new ListManager("CostTypes");
			
			for (int i = 0; i < dataAccess.ds.Tables[0].Rows.Count; i++) 
			{
				totalMoney = totalMoney +  (double)dataAccess.ds.Tables[0].Rows[i]["Amount"];
				pCostBreakDown = pCostBreakDown + 
					costTypesList.GetName(dataAccess.ds.Tables[0].Rows[i]["CostType"].ToString().Trim()) + "," +
					dataAccess.ds.Tables[0].Rows[i]["Amount"].ToString().Trim() + " "  ;
				if (costTypesList.GetName(dataAccess.ds.Tables[0].Rows[i]["CostType"].
					ToString().Trim()) == "Generic Feed") 
				{
					pFeedSpecific = pFeedSpecific + (double)dataAccess.ds.Tables[0].Rows[i]["Amount"];
				}
				else if (costTypesList.GetName(dataAccess.ds.Tables[0].Rows[i]["CostType"].
					ToString().Trim()) == "General Medicine") 
				{
					pMedicineSpecific = pMedicineSpecific + (double)dataAccess.ds.Tables[0].Rows[i]["Amount"];
				}
			}
			
			return totalMoney;

		}
		
		
		/// <summary>
		/// Returns total cost up to pToDate
		/// </summary>
		public double GetTotalCost(out string pCostBreakDown, DateTime pToDate)
		{
			// Delegates to the dated overload and discards the feed and medicine subtotals.
			double pFeedSpecific = 0;
			double pMedicineSpecific = 0;
			return GetTotalCost(out pCostBreakDown, pToDate, out pFeedSpecific, out pMedicineSpecific);

		}

		/// <summary>
		/// Same as the undated overload, but limited to records dated on or before pToDate.
		/// </summary>
		public double GetTotalCost(out string pCostBreakDown, DateTime pToDate, out double pFeedSpecific, out double pMedicineSpecific)
		{
			pFeedSpecific = 0;
			pMedicineSpecific = 0;
			double totalMoney = 0;
			pCostBreakDown = "";
			string filterStr =string.Format("AllocationEntityType = '{0}' AND AllocationEntityID = '{1}' and Date <= '{2}'",
				(int)eAllocationType.Animal,allocationEntityID, pToDate.ToString(SystemConstants.CULTURE));

			DataAccess dataAccess = new DataAccess();
			//Load up non stock costs from Cost table.
			dataAccess.LoadDatabaseTable("StockType", 0, //start at beginning
				filterStr, "AllocatedCost");	

			ListManager costTypesList = new ListManager("CostTypes");
			
			for (int i = 0; i < dataAccess.ds.Tables[0].Rows.Count; i++) 
			{
				totalMoney = totalMoney +  (double)dataAccess.ds.Tables[0].Rows[i]["Amount"];
				pCostBreakDown = pCostBreakDown + 
					costTypesList.GetName(dataAccess.ds.Tables[0].Rows[i]["CostType"].ToString().Trim()) + "," +
					dataAccess.ds.Tables[0].Rows[i]["Amount"].ToString().Trim() + " "  ;
				if (costTypesList.GetName(dataAccess.ds.Tables[0].Rows[i]["CostType"].
					ToString().Trim()) == "Generic Feed") 
				{
					pFeedSpecific = pFeedSpecific + (double)dataAccess.ds.Tables[0].Rows[i]["Amount"];
				}
				if (costTypesList.GetName(dataAccess.ds.Tables[0].Rows[i]["CostType"].
					ToString().Trim()) == "General Medicine") 
				{
					pMedicineSpecific = pMedicineSpecific + (double)dataAccess.ds.Tables[0].Rows[i]["Amount"];
				}
			}
			
			return totalMoney;
		}

		/// <summary>
		/// Builds a table showing allocated costs between pStartDate and pEndDate in monthly
		/// (pMonthlyBreakdown) or annual amounts
		/// </summary>
		/// <returns>Cost analysis table</returns>
		public DataTable BuildCostAnalysisTable(DateTime pStartDate, DateTime pEndDate, Boolean pMonthlyBreakdown, 
			                          int pTotalAnimalDays, Boolean pIncAnimals)
		{
		
			// The result has one row per month when pMonthlyBreakdown is set, then a Lifetime row
			// and a Total row. Every cost is added to the Total row, and dated costs are also
			// added to their month row when the breakdown is monthly.
			DataTable dtCostAnalysis = new DataTable();

		
			DateTime myLongTimeAgo = DateTime.Now;
			myLongTimeAgo.ToString();
			DataColumn dataColumn;     
			dataColumn = new DataColumn("Month");
			dtCostAnalysis.Columns.Add(dataColumn);
		
			// Month is the primary key, so Rows.Find can locate a month row by its "MM/yy" text or
			// the Lifetime row by its label.
			DataColumn[] primaryKeyColumn = new DataColumn[1];
                primaryKeyColumn[0] = dataColumn;	
			dtCostAnalysis.PrimaryKey = primaryKeyColumn;


			dataColumn = new DataColumn("MonthNo",typeof(System.Int32));
			dtCostAnalysis.Columns.Add(dataColumn);			
			
			// Each stock type gets a cost column, a supplier list column and a quantity column,
			// named from the enum value.
			foreach (string costType in Enum.GetNames(typeof(eStockType)))
			{
				dataColumn = new DataColumn("Cost " + costType,typeof(System.Double));
				dataColumn.DefaultValue = 0;
				dtCostAnalysis.Columns.Add(dataColumn);	

				dataColumn = new DataColumn("Suppliers " + costType,typeof(System.String));
				dtCostAnalysis.Columns.Add(dataColumn);
				
				dataColumn = new DataColumn("Amount " + costType,typeof(System.Double));
				dataColumn.DefaultValue = 0;
				dtCostAnalysis.Columns.Add(dataColumn);	
			}

			dataColumn = new DataColumn("NonStockCost",typeof(System.Double));
			dataColumn.DefaultValue = 0;
			dtCostAnalysis.Columns.Add(dataColumn);	

			dataColumn = new DataColumn("NonStockFeedCost",typeof(System.Double));
			dataColumn.DefaultValue = 0;
			dtCostAnalysis.Columns.Add(dataColumn);	

			dataColumn = new DataColumn("NonStockMedCost",typeof(System.Double));
			dataColumn.DefaultValue = 0;
			dtCostAnalysis.Columns.Add(dataColumn);	

			dataColumn = new DataColumn("AnimalDays",typeof(System.Int32));
			dataColumn.DefaultValue = 0;
			dtCostAnalysis.Columns.Add(dataColumn);	

			dataColumn = new DataColumn(LIFETIME_ALLOCATION,typeof(System.Double));
			dataColumn.DefaultValue = 0;
			dtCostAnalysis.Columns.Add(dataColumn);	

			dataColumn = new DataColumn("GroupText",typeof(System.String));
			dataColumn.DefaultValue = 0;
			dtCostAnalysis.Columns.Add(dataColumn);	

			//other costs - depends on the type of costs
			ListManager costTypesList = new ListManager("CostTypes");

			// Each cost type name gets its own money and supplier columns; a non-stock cost goes
			// to the column named by its type.
			foreach (string costType in costTypesList.GetNames())
			{
				dataColumn = new DataColumn(costType,typeof(System.Double));
				dataColumn.DefaultValue = 0;
				dtCostAnalysis.Columns.Add(dataColumn);	

				dataColumn = new DataColumn("Suppliers " + costType,typeof(System.String));
				dtCostAnalysis.Columns.Add(dataColumn);
				
			}
	
			
			DataRow newRow;
			int monthNo = 0;
			if (pMonthlyBreakdown) 
			{
				// animalMonthlyDays is read by the same month index as the rows built here, so it
				// must have a row for each month in the same order.
				BeefStatistics beefStats = new BeefStatistics(allocationEntityID, true);
				DataTable animalMonthlyDays = beefStats.GetMonthlyAnimalDays(pStartDate, pEndDate);

				// Months step from pStartDate itself: a 15 Jan start and a 10 Mar end give 15 Jan
				// and 15 Feb, which is two rows.
				for (DateTime iteratorDate = pStartDate;iteratorDate <= pEndDate; iteratorDate = iteratorDate.AddMonths(1))
				{
					newRow = dtCostAnalysis.NewRow();
					newRow["MonthNo"] = monthNo;
					newRow["Month"] = iteratorDate.ToString(dateFormat);
					newRow["AnimalDays"] = (int)animalMonthlyDays.Rows[monthNo]["AnimalDays"];
					dtCostAnalysis.Rows.Add(newRow);
					monthNo++;
				}
			}

			// After this, monthNo is the index of the Total row. With 3 months, rows 0 to 2 are
			// months, 3 is Lifetime and 4 is Total, so monthNo is 4.
			newRow = dtCostAnalysis.NewRow();
			newRow["MonthNo"] = monthNo;
			newRow["Month"] = LIFETIME_ALLOCATION;
			dtCostAnalysis.Rows.Add(newRow);
			monthNo++;

			newRow = dtCostAnalysis.NewRow();
			newRow["MonthNo"] = monthNo;
			newRow["Month"] = "Total";
			dtCostAnalysis.Rows.Add(newRow);

			//load all non stock costs - including animals
			string filterStr = string.Format("AllocationEntityType = '{0}' AND ((Date >= '{1}' AND "
									   + " Date <= '{2}') OR Date = '{3}') and AllocationEntityID = '{4}'",
										this.allocationEntityType, pStartDate.ToString(SystemConstants.CULTURE),
										pEndDate.ToString(SystemConstants.CULTURE), ((DateTime)SqlDateTime.Null).ToString(SystemConstants.CULTURE), allocationEntityID);

			string pStockOnlyFilter = "AND " + filterStr;

			DataAccess dataAccess = new DataAccess();

			//Add to dt from first till last month
			//Add feed and med seperatly as shown in the analysis

			string[] enumInfo = Enum.GetNames(typeof(eStockType)); 

			foreach (string enumName in enumInfo)
			{
				if (eStockType.FeedStuff.ToString() == enumName) 
				{
					dataAccess.LoadJoinDatabaseTable("StockEntityID","FeedRecordID", "StockType",1,
						"AllocatedCost", "FeedRecord", pStockOnlyFilter);
				} 
				else 
				{
					dataAccess.LoadJoinDatabaseTable("StockEntityID","MedicalStockID", "StockType",2,
						"AllocatedCost", "MedicalStock", pStockOnlyFilter);
				}

				DataView stockView = new DataView(dataAccess.ds.Tables[0]);

				for (int i = 0; i < stockView.Count; i++)
				{
					string columnCost = "Cost " + enumName;
					string columnAmount = "Amount " + enumName;
					string columnSupplier = "Suppliers " + enumName;


					// Cost per unit bought: for example, 200 for 50 units is 4, and an Amount of
					// 10 adds 40 to the cost column.
					double cost = (double)stockView[i]["Cost"] / (double)stockView[i]["QuantityPurchased"];;
					double amount =  (double)stockView[i]["Amount"];

					
					string supplier = stockView[i]["Supplier"].ToString().Trim(); 
					
					DateTime date = (DateTime)stockView[i]["Date"];

					// Stock costs always accumulate in the Total row.
					dtCostAnalysis.Rows[monthNo][columnCost] = 
									(double)dtCostAnalysis.Rows[monthNo][columnCost] 
									+ (cost * amount);

					dtCostAnalysis.Rows[monthNo][columnAmount] =
						(double)dtCostAnalysis.Rows[monthNo][columnAmount]
						+ amount;

					// A supplier is appended only when its name is not already part of the list
					// text, so each name appears once.
					if (dtCostAnalysis.Rows[monthNo][columnSupplier].ToString().IndexOf(supplier)< 0) 
					{					
						dtCostAnalysis.Rows[monthNo][columnSupplier] =
							dtCostAnalysis.Rows[monthNo][columnSupplier] + " " + supplier;
					}

					//and the TOTALS rows if not monthlybreakdownz

					if (pMonthlyBreakdown || date == (DateTime)SqlDateTime.Null) 
					{
						DataRow totalRow = null;
						if (date == (DateTime)SqlDateTime.Null) 
						{
							totalRow = dtCostAnalysis.Rows.Find(LIFETIME_ALLOCATION);	
						}
						else 
						{
							totalRow = dtCostAnalysis.Rows.Find(date.ToString(dateFormat));
						}
					
						totalRow[columnCost] = (double)totalRow[columnCost] + (cost * amount);

						totalRow[columnAmount] = (double)totalRow[columnAmount]	+ amount;

						if (totalRow[columnSupplier].ToString().IndexOf(supplier)< 0) 
						{					
							totalRow[columnSupplier] = totalRow[columnSupplier] + " " + supplier;
						}
					}
				}

				// Clearing the rows keeps the next stock type's pass from counting this pass's
				// rows again.
				dataAccess.ds.Clear();	
			}

			//Load up all other costs from Cost table - including herd and animal and group
			//Includes the nonstock cost

			filterStr = string.Format("AllocationEntityType = '{0}' AND ((Date >= '{1}' AND "
									   + " Date <= '{2}') OR Date = '{3}') and AllocationEntityID = '{4}'",
										this.allocationEntityType, pStartDate.AddMonths(-12).ToString(SystemConstants.CULTURE),
										pEndDate.ToString(SystemConstants.CULTURE), ((DateTime)SqlDateTime.Null).ToString(SystemConstants.CULTURE), allocationEntityID);

			DataAccess nonStockDataAccess = new DataAccess();
			nonStockDataAccess.LoadDatabaseTable("StockType", 0, //start at beginning
										filterStr, "AllocatedCost");	

			DataTable nonStockTable = nonStockDataAccess.ds.Tables[0];

			// Animal-level costs are added only for a herd when pIncAnimals is set, and they use
			// the unextended period plus null-dated records.
			if (allocationEntityType == (int)eAllocationType.Herd 
				&& pIncAnimals)  //Inc. animals
			{
				string filterStrAnimals = string.Format("AND A.Superceded = 0 AND AllocationEntityType = '{0}' AND ((Date >= '{1}' AND "
												   + " Date <= '{2}') OR Date = '{3}')",
													(int)eAllocationType.Animal, 
													pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE),
													((DateTime)SqlDateTime.Null).ToString(SystemConstants.CULTURE));

				DataAccess animalDataAccess = new DataAccess();
				animalDataAccess.LoadJoinDatabaseTable("InternalAnimalID","AllocationEntityID", 
					"InternalHerdID", allocationEntityID, "Animal", "AllocatedCost", filterStrAnimals);
				
				for (int i = 0; i < animalDataAccess.ds.Tables[0].Rows.Count; i++)
				{
					DataRow row = animalDataAccess.ds.Tables[0].Rows[i];
					nonStockTable.ImportRow(row);
				}
			}

			DataView costView = new DataView(nonStockTable);

			
			// GroupCostsTable must be rebuilt before the loop, because its TotalDays values scale
			// the group per-head-per-day costs.
			BuildGroupTables(pStartDate,pEndDate);

			string groupText = "";

			// Each record's cost is scaled if needed and then added to its cost type column, to
			// NonStockCost and to the suppliers on the Total row, and on monthly or null-dated
			// records also to the matching row.
			for (int i = 0; i < costView.Count; i++)
			{

				double cost = (double)costView[i]["Amount"];

				eAllocationAmountUnit amountUnit = (eAllocationAmountUnit)costView[i]["AmountUnit"];

				//Some group costs hold Per Head Per Day amount.
				//We need to find out how many animals where in this group during 
				//the date period and then multiply by this.
				
				DateTime date = (DateTime)costView[i]["Date"];

				//ignore the animal cost date (null)
				//we cannot ignore these animals out of the date range. Need this to allocate
				//the animal lifetime costs
				if (amountUnit == eAllocationAmountUnit.PerHeadPerDay) 
				{
					string groupStr = costView[i]["Group"].ToString().Trim();
					
					if (groupStr != ""
						&& groupStr != "0"
						&& !pMonthlyBreakdown) //This has already been done for monthly 
					{
						//find out how many days animal was in group.
						DataView view = new DataView(this.GroupCostsTable);
						view.RowFilter = string.Format("Group = {0}",costView[i]["Group"].ToString().Trim());

						// A group not found among the 45 rows leaves the rate unscaled.
						if (view.Count == 1)
						{
							cost *= (int)view[0]["TotalDays"];
							// groupText accumulates across all records, and each pass writes the
							// whole text to the Total row.
							groupText += string.Format("G{0},{1}d. ", 
								groupStr, view[0]["TotalDays"].ToString().Trim());
						}
					}
					else if (pTotalAnimalDays != 0) 
					{
						cost *= pTotalAnimalDays;
					}

				}
				else if (date < pStartDate) //dont add the non-stock cost when animal was recieved in the past. Direct costing.
				{
					//ignore - not thrown away
					continue;
				}
				
				string supplier = costView[i]["CostSupplier"].ToString().Trim(); 
				string columnCostType = costTypesList.GetName(costView[i]["CostType"].ToString().Trim());	
				string columnSupplier = "Suppliers " + columnCostType;

				dtCostAnalysis.Rows[monthNo][columnCostType] = 
					(double)dtCostAnalysis.Rows[monthNo][columnCostType] 
					+ cost;

				if (dtCostAnalysis.Rows[monthNo][columnSupplier].ToString().IndexOf(supplier)< 0) 
				{					
					dtCostAnalysis.Rows[monthNo][columnSupplier] =
						dtCostAnalysis.Rows[monthNo][columnSupplier] + " " + supplier;
				}

				dtCostAnalysis.Rows[monthNo]["NonStockCost"] =
					(double)dtCostAnalysis.Rows[monthNo]["NonStockCost"]
					+ cost;

				// Records with CostType 10 or 11 are also summed into the feed or medicine
				// non-stock columns.
				if ((int)costView[i]["CostType"] == 10)
				{
					dtCostAnalysis.Rows[monthNo]["NonStockFeedCost"] =
						(double)dtCostAnalysis.Rows[monthNo]["NonStockFeedCost"]
						+ cost;
				}

				if ((int)costView[i]["CostType"] == 11)
				{
					dtCostAnalysis.Rows[monthNo]["NonStockMedCost"] =
						(double)dtCostAnalysis.Rows[monthNo]["NonStockMedCost"]
						+ cost;
				}

				dtCostAnalysis.Rows[monthNo]["GroupText"] = groupText;
				
				//and the TOTALS rows if not monthlybreakdownz

				if (pMonthlyBreakdown || date == (DateTime)SqlDateTime.Null) 
				{
					DataRow totalRow = null;
					// A null-dated cost goes to the Lifetime row. With a monthly breakdown, each
					// month's Lifetime column also gets the cost times that month's AnimalDays;
					// for example, 2.0 over 310 days adds 620.
					if (date == (DateTime)SqlDateTime.Null) 
					{
						totalRow = dtCostAnalysis.Rows.Find(LIFETIME_ALLOCATION);

						if (pMonthlyBreakdown)
						{
							int monthNumber = 0;
							for (DateTime iteratorDate = pStartDate;iteratorDate <= pEndDate; iteratorDate = iteratorDate.AddMonths(1))
							{
								dtCostAnalysis.Rows[monthNumber][LIFETIME_ALLOCATION] =
									(double)dtCostAnalysis.Rows[monthNumber][LIFETIME_ALLOCATION]
									+ (cost * (int)dtCostAnalysis.Rows[monthNumber]["AnimalDays"]);

								monthNumber++;
									
							}
						}
					}
					else 
					{
						// Rate records dated before the period reached this point unskipped; they
						// count in the Total row but not in a month row.
						if (date < pStartDate) 
						{
							continue;
						}

						totalRow = dtCostAnalysis.Rows.Find(date.ToString(dateFormat));
					}
					
					// The Lifetime row or the month row gets the same cost, NonStockCost and
					// supplier updates as the Total row.
					totalRow[columnCostType] = (double)totalRow[columnCostType] + cost;

					totalRow["NonStockCost"] = (double)totalRow["NonStockCost"] + cost;

					if (totalRow[columnSupplier].ToString().IndexOf(supplier)< 0) 
					{					
						totalRow[columnSupplier] = totalRow[columnSupplier] + " " + supplier;
					}
				}
			}

			return dtCostAnalysis;
		}





	}
}
