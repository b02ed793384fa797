using System;
using System.Collections;
using System.Data;
using Utilities;

namespace MilkRecordManager
{
	public class MilkTestHerdReports
	{
		private long internalHerdID;

		public MilkTestHerdReports(long pInternalHerdID)
		{
			internalHerdID = pInternalHerdID;
		}
		#region MilkSolids

		/// <summary>
		/// Get the animal average values for the most recent completed lactation
		/// </summary>
		/// <returns>A datatable with the animals values used to view them in a data grid</returns>
		public DataTable ListMilkSolidsRecentLactation()
		{
			return ListMilkSolidsRecentLactation(true);
		}


		public DataTable ListMilkSolidsRecentLactation(bool pCompleteIfAvailable)
		{
			DataTable averageValues;

			averageValues = new DataTable("AverageValues");
			averageValues.Columns.Add("FreezeBrand", typeof(string));
			averageValues.Columns.Add("FreezeBrandNo", typeof(Int32));
			averageValues.Columns.Add("CalvedDate");
			averageValues.Columns.Add("TotalDays", typeof(Int32));
			averageValues.Columns.Add("TotalMilk", typeof(double));
			averageValues.Columns.Add("Lactation", typeof(Int32));
			averageValues.Columns.Add("FatPercent", typeof(double));
			averageValues.Columns.Add("ProteinPercent", typeof(double));
			averageValues.Columns.Add("TotalSolids", typeof(Int32));
            averageValues.Columns.Add("AveCellCount", typeof(Int32));
			averageValues.Columns.Add("CalfTag", typeof(string));
			averageValues.Columns.Add("CalfSex", typeof(string));
			averageValues.Columns.Add("CalfBreed", typeof(string));
			averageValues.Columns.Add("SireName", typeof(string));

		
			string filterSql = string.Format("AND A.State = {0} and A.Superceded = 0 ", 1);

			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			if(pCompleteIfAvailable)
				dataAccess.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", internalHerdID, "Animal", "CompletedLactationInfo", filterSql);

			string calfDateColumn = "ThisCalfDate";
			string daysColumn = "TotalDays";
			string totalMilkColumn = "TotalMilk";
			string cellCountColumn = "AveCellCount";
			
			bool dealwithh = false;
			DataView breedingEvents = new DataView();
			if(!pCompleteIfAvailable || (dataAccess.ds.Tables[0].Rows.Count == 0))
			{
				dataAccess.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", internalHerdID, "Animal", "CurrentLactationAnimalInfo", filterSql);
				LifecycleManager.BreedingEventList events = new LifecycleManager.BreedingEventList();
				breedingEvents = new DataView(events.FastListHerdBreedingInfo(internalHerdID));

			}
			else
			{
				dealwithh = true;
				calfDateColumn = "CalfDate";
				daysColumn = "Days";
				totalMilkColumn = "Yield";
                cellCountColumn = "AveCellCount";
			}
			DataView dv1 = new DataView(dataAccess.ds.Tables[0]);
			dv1.Sort = "InternalAnimalID, LactationNumber";


			long id = 0;
			bool calvedYoung;
			

			try
			{
				//For each row of data we got back
				for(int i = 0; i < dv1.Count; i++)
				{
					
					id = ((long)dv1[i]["InternalAnimalID"]);

					//Check if it is the last row
					if(i == dv1.Count -1)
					{
						DataRow newRow = averageValues.NewRow();
						//It is so add
						newRow["FreezeBrand"] = dv1[i]["FreezeBrand"];

						newRow["FreezeBrandNo"] = AnimalManager.Animal.GetOrderFreezeBrandNo(dv1[i]["FreezeBrand"].ToString().Trim());

						calvedYoung = false;
						
						if(dv1[i][calfDateColumn].ToString().Trim() != "")
						{
							newRow["CalvedDate"] = ((DateTime)dv1[i][calfDateColumn]).ToShortDateString();
							AnimalManager.Animal animal = new AnimalManager.Animal(id);
							animal.LoadFromDatabase();
							DataTable calfData = animal.GetCalves((DateTime)dv1[i][calfDateColumn]);
							string sireName = "";
							if(calfData.Rows.Count > 0)
							{
								if((calfData.Rows[0]["SireStockID"] != null) && (calfData.Rows[0]["SireStockID"].ToString().Trim() != "") && ((long)calfData.Rows[0]["SireStockID"] != 0))
								{
									EnterpriseManager.SireStock sire = new EnterpriseManager.SireStock();
									sireName = sire.View((long)calfData.Rows[0]["SireStockID"])["Name"].ToString().Trim();
								}
								else
								{
									sireName = calfData.Rows[0]["SireName"].ToString().Trim() + " " + calfData.Rows[0]["SireNationalID"].ToString().Trim();
								}
								newRow["CalfSex"] = calfData.Rows[0]["SexText"];
								newRow["CalfTag"] = calfData.Rows[0]["NationalID"].ToString().Trim();
								newRow["CalfBreed"] = calfData.Rows[0]["BreedText"].ToString().Trim();
								newRow["SireName"] = sireName;
							}
							if(calfData.Rows.Count == 2)
							{
								newRow["CalfSex"] = newRow["CalfSex"].ToString() + ", " +calfData.Rows[1]["SexText"];
								newRow["CalfTag"] = newRow["CalfTag"].ToString() + ", " + calfData.Rows[1]["NationalID"].ToString().Trim();
								newRow["CalfBreed"] = newRow["CalfBreed"].ToString() + ", " + calfData.Rows[1]["BreedText"].ToString().Trim();
							}
						}


						newRow["TotalDays"] = dv1[i][daysColumn];
						newRow["TotalMilk"] = dv1[i][totalMilkColumn];
						newRow["Lactation"] = dv1[i]["LactationNumber"];
                        newRow["AveCellCount"] = dv1[i][cellCountColumn];

						if(dealwithh)
						{
							newRow["TotalSolids"] = double.Parse(dv1[i]["Fat"].ToString().Trim()) + double.Parse(dv1[i]["Protein"].ToString().Trim());
							newRow["FatPercent"] = 100 * double.Parse(dv1[i]["Fat"].ToString().Trim()) / double.Parse(dv1[i]["Yield"].ToString().Trim());
							newRow["ProteinPercent"] = 100* double.Parse(dv1[i]["Protein"].ToString().Trim()) / double.Parse(dv1[i]["Yield"].ToString().Trim());
						}
						else
						{
							newRow["FatPercent"] = dv1[i]["FatPercent"];
							newRow["ProteinPercent"] = dv1[i]["ProteinPercent"];
							newRow["TotalSolids"] = double.Parse(dv1[i]["TotalFat"].ToString().Trim()) + double.Parse(dv1[i]["TotalProtein"].ToString().Trim());

							if(calvedYoung)
							{
								int thisLactationDays = DateTime.Now.Subtract(DateTime.Parse(newRow["CalvedDate"].ToString().Trim())).Days;
								if((int)dv1[i]["BreedingState"] == 5)
								{
									breedingEvents.RowFilter = "InternalAnimalID = " + dv1[i]["InternalAnimalID"].ToString().Trim();
									if(breedingEvents.Count == 1)
									{
										thisLactationDays = (int)breedingEvents[0]["DaysInMilk"];
									}
								}
								if(thisLactationDays > int.Parse(newRow["TotalDays"].ToString().Trim()))
								{
									newRow["TotalSolids"] = int.Parse(newRow["TotalSolids"].ToString().Trim()) * (thisLactationDays / int.Parse(newRow["TotalDays"].ToString().Trim()));
									newRow["TotalMilk"] =  double.Parse(newRow["TotalMilk"].ToString().Trim()) * (thisLactationDays / int.Parse(newRow["TotalDays"].ToString().Trim()));
									newRow["TotalDays"] = thisLactationDays;
								}
							}

						}
										

						averageValues.Rows.Add(newRow);

					}
					else
					{
                        if (id != ((long)dv1[i + 1]["InternalAnimalID"]))
                        {
                            //It isn't so check if it the next animal is a different id
                            //if so then add
                            DataRow newRow = averageValues.NewRow();
                            //It is so add
                            newRow["FreezeBrand"] = dv1[i]["FreezeBrand"];
                            newRow["FreezeBrandNo"] = AnimalManager.Animal.GetOrderFreezeBrandNo(dv1[i]["FreezeBrand"].ToString().Trim());
                            calvedYoung = false;
                            if (dv1[i][calfDateColumn].ToString().Trim() != "")
                            {
                                newRow["CalvedDate"] = ((DateTime)dv1[i][calfDateColumn]).ToShortDateString();

                                AnimalManager.Animal animal = new AnimalManager.Animal(id);
                                animal.LoadFromDatabase();
                                DataTable calfData = animal.GetCalves((DateTime)dv1[i][calfDateColumn]);
                                string sireName = "";
                                if (calfData.Rows.Count > 0)
                                {
                                    if ((calfData.Rows[0]["SireStockID"] != null) && (calfData.Rows[0]["SireStockID"].ToString().Trim() != "") && ((long)calfData.Rows[0]["SireStockID"] != 0))
                                    {
                                        EnterpriseManager.SireStock sire = new EnterpriseManager.SireStock();
                                        sireName = sire.View((long)calfData.Rows[0]["SireStockID"])["Name"].ToString().Trim();
                                    }
                                    else
                                        sireName = calfData.Rows[0]["SireName"].ToString().Trim() + " " + calfData.Rows[0]["SireNationalID"].ToString().Trim();
                                    newRow["CalfSex"] = calfData.Rows[0]["SexText"];
                                    newRow["CalfTag"] = calfData.Rows[0]["NationalID"].ToString().Trim();
                                    newRow["CalfBreed"] = calfData.Rows[0]["BreedText"].ToString().Trim();
                                    newRow["SireName"] = sireName;

                                }
                                if (calfData.Rows.Count == 2)
                                {
                                    newRow["CalfSex"] = newRow["CalfSex"].ToString() + ", " + calfData.Rows[1]["SexText"];
                                    newRow["CalfTag"] = newRow["CalfTag"].ToString() + ", " + calfData.Rows[1]["NationalID"].ToString().Trim();
                                    newRow["CalfBreed"] = newRow["CalfBreed"].ToString() + ", " + calfData.Rows[1]["BreedText"].ToString().Trim();
                                }
                            }
                            newRow["TotalDays"] = dv1[i][daysColumn];
                            newRow["TotalMilk"] = dv1[i][totalMilkColumn];
                            newRow["Lactation"] = dv1[i]["LactationNumber"];
                            newRow["AveCellCount"] = dv1[i][cellCountColumn];
                            if (dealwithh)
                            {
                                newRow["TotalSolids"] = double.Parse(dv1[i]["Fat"].ToString().Trim()) + double.Parse(dv1[i]["Protein"].ToString().Trim());
                                newRow["FatPercent"] = 100 * double.Parse(dv1[i]["Fat"].ToString().Trim()) / double.Parse(dv1[i]["Yield"].ToString().Trim());
                                newRow["ProteinPercent"] = 100 * double.Parse(dv1[i]["Protein"].ToString().Trim()) / double.Parse(dv1[i]["Yield"].ToString().Trim());
                            }
                            else
                            {
                                newRow["FatPercent"] = dv1[i]["FatPercent"];
                                newRow["ProteinPercent"] = dv1[i]["ProteinPercent"];
                                newRow["TotalSolids"] = double.Parse(dv1[i]["TotalFat"].ToString().Trim()) + double.Parse(dv1[i]["TotalProtein"].ToString().Trim());

                                if (calvedYoung)
                                {
                                    int thisLactationDays = DateTime.Now.Subtract(DateTime.Parse(newRow["CalvedDate"].ToString().Trim())).Days;
                                    if ((int)dv1[i]["BreedingState"] == 5)
                                    {
                                        breedingEvents.RowFilter = "InternalAnimalID = " + dv1[i]["InternalAnimalID"].ToString().Trim();
                                        if (breedingEvents.Count == 1)
                                        {
                                            thisLactationDays = (int)breedingEvents[0]["DaysInMilk"];
                                        }
                                    }
                                    if (thisLactationDays > int.Parse(newRow["TotalDays"].ToString().Trim()))
                                    {
                                        newRow["TotalSolids"] = int.Parse(newRow["TotalSolids"].ToString().Trim()) * (thisLactationDays / int.Parse(newRow["TotalDays"].ToString().Trim()));
                                        newRow["TotalMilk"] = double.Parse(newRow["TotalMilk"].ToString().Trim()) * (thisLactationDays / int.Parse(newRow["TotalDays"].ToString().Trim()));
                                        newRow["TotalDays"] = thisLactationDays;
                                    }
                                }
                                
                                
                            }
                            averageValues.Rows.Add(newRow);
                        }
					}
					
				}
			}
			catch(Exception e)
			{
				new ErrorLog(e, id.ToString());
			}

			
			return averageValues;
		}

		#endregion

		#region Averages

		/// <summary>
		/// lists the averages for a given date range
		/// </summary>
		/// <param name="pFromDate">the start date</param>
		/// <param name="pToDate">the end date</param>
		/// <returns></returns>
		public DataTable ListAverageValuesInRange(DateTime pFromDate, DateTime pToDate)
		{
			DataTable averageValues;

			averageValues = new DataTable("AverageValues");
			averageValues.Columns.Add("FreezeBrand", typeof(string));
			averageValues.Columns.Add("AveYield", typeof(Int32));
			averageValues.Columns.Add("AveProtein", typeof(double));
			averageValues.Columns.Add("AveFat", typeof(double));
			averageValues.Columns.Add("AveCellCount", typeof(Int32));
			

			string filterSql = string.Format("and A.RecordingDate >= '{0}' and A.RecordingDate <= '{1}'", pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));
			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			dataAccess.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", internalHerdID, "CurrentLactationMilkTest", "Animal", filterSql);
			
			DataView dv = new DataView(dataAccess.ds.Tables[0]);
			dv.Sort = "InternalAnimalID, RecordingDate";
			
			double butterFat = 0;
			double protein = 0;
			double yield = 0;
			int cellCount = 0;
			int total = 0;
			
			for(int i = 0; i < dv.Count; i++)
			{

				long id = ((long)dv[i]["InternalAnimalID"]);
				
				butterFat = butterFat + (double)dv[i]["ButterFat"];
				protein = protein + (double)dv[i]["Protein"];
				yield = yield + (double)dv[i]["MilkYield"];
				cellCount = cellCount + (int)dv[i]["CellCount"];
				total++;

				//Check if it is the last row
				if(i == dv.Count - 1)
				{
					DataRow newRow = averageValues.NewRow();
					//It is so add
					newRow["FreezeBrand"] = dv[i]["FreezeBrand"];
					newRow["AveYield"] = yield / total;
					newRow["AveProtein"] = protein / total;
					newRow["AveFat"] = butterFat / total;
					newRow["AveCellCount"] = cellCount / total;
					
					averageValues.Rows.Add(newRow);

				}
				else
				{
		
					//It isn't so check if it the next animal is a different id
					//if so then add
					if(id != ((long)dv[i + 1]["InternalAnimalID"]))
					{
						DataRow newRow = averageValues.NewRow();
						//It is so add
						newRow["FreezeBrand"] = dv[i]["FreezeBrand"];
						newRow["AveYield"] = yield / total;
						newRow["AveProtein"] = protein / total;
						newRow["AveFat"] = butterFat / total;
						newRow["AveCellCount"] = cellCount / total;
						
						averageValues.Rows.Add(newRow);
		
						butterFat = 0;
						protein = 0;
						yield = 0;
						cellCount = 0;
						total = 0;
		
					}
				}
				
			}
			
			return averageValues;
		}
		#endregion

		#region Cell Count

		/// <summary>
		/// returns the daiy tests list that are the same as the date that and have 
		/// a cell count above the threshold
		/// they also contain the days in milk the cow is on and the last calf date
		/// this is used to build the cow list for the end of month summery used for the 
		/// cell count cream kit.
		/// </summary>
		/// <param name="pThreshold"></param>
		/// <param name="pLastTest"></param>
		/// <returns></returns>
		public DataView CellCount(int pThreshold, out DateTime pLastTest)
		{
			//create a milk recording object to get the latest tests date
			MilkRecording recording = new MilkRecording(internalHerdID);
			pLastTest = recording.GetLatestTestDate();

			//make the sql filter for the dataset
		    string filterSql;

			filterSql = "AND Animal.State = '{0}' AND ANIMAL.Superceded = '0' and CurrentLactationMilkTest.RecordingDate >= '{1}'";
			filterSql = string.Format(filterSql, 1, DateTime.Now.AddMonths(-12).ToString(SystemConstants.CULTURE));

			
			//Create the datatable used to show the information
			DataTable testList;

			testList = new DataTable("HerdCellCount");
			testList.Columns.Add("FreezeBrand", typeof(string));
			testList.Columns.Add("Lactation", typeof(Int32));
			testList.Columns.Add("InternalAnimalID", typeof(Int64));
			testList.Columns.Add("DaysInMilk", typeof(Int32));
			testList.Columns.Add("Yield", typeof(double));
			testList.Columns.Add("CellCount", typeof(Int32));
			testList.Columns.Add("CellCountPercent", typeof(double));
			testList.Columns.Add("AveCellCount", typeof(Int32));
			testList.Columns.Add("NoTests", typeof(Int32));
			testList.Columns.Add("NoTestsOver", typeof(Int32));
			testList.Columns.Add("PercentageOver", typeof(Int32));

			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			dataAccess.LoadDoubleJoinDatabaseTable("InternalAnimalID", "InternalAnimalID", "Animal.InternalHerdID", internalHerdID, "Animal", "CurrentLactationAnimalInfo", "CurrentLactationMilkTest", filterSql);

			//if there are no tests then return an empty table and lets not waste our time
			if(dataAccess.ds.Tables[0].Rows.Count == 0)
				return new DataView(testList);

			DataView tests = new DataView(dataAccess.ds.Tables[0]);
			tests.Sort = "InternalAnimalID, RecordingDate";

			//zero the variables
			int noTests = 0;
			int noTestsOver = 0;
			int totalCellCount = 0;
			
			//loop through the results
			for(int i = 0; i < tests.Count; i++)
			{
				//get the animal id for reference
				Int64 id = ((Int64)tests[i]["InternalAnimalID"]);

				//if EstResInd is above 1 skip to the next one 
				if((tests[i]["EstResInd"].ToString() != "") && ((int)tests[i]["EstResInd"] > 1))
				{
					//but if its the last one with that id then start again
					if((i == tests.Count - 1) || (id != ((Int64)tests[i + 1]["InternalAnimalID"])))
					{
						noTests = 0;
						noTestsOver = 0;
					}
				}
				else
				{
					noTests++;
					//count the cell count
					if((int)tests[i]["CellCount"] > pThreshold)
						noTestsOver++;
					
					//Check if it is the last test in the list for that cow
					if((i == tests.Count - 1) || (id != ((Int64)tests[i + 1]["InternalAnimalID"])))
					{
						DateTime thisRecord = (DateTime)tests[i]["RecordingDate"];

						if(thisRecord.Date == pLastTest)
						{
							
							DataRow newRow = testList.NewRow();

							//setup the table row
							newRow["FreezeBrand"] = tests[i]["FreezeBrand"].ToString().Trim();
							newRow["Lactation"] = (int)tests[i]["LactationNumber"];
							newRow["CellCount"] = (int)tests[i]["CellCount"];
							newRow["AveCellCount"] = (int)tests[i]["AveCellCount"];
							newRow["NoTests"] = noTests;
							newRow["NoTestsOver"] = noTestsOver;

							if(noTestsOver > 0)
								newRow["PercentageOver"] = (noTestsOver * 100) / noTests;

							newRow["Yield"] = (double)tests[i]["MilkYield"];
							newRow["InternalAnimalID"] = (Int64)tests[i]["InternalAnimalID"];
							
							//calulae the day in milk the animal was on
							try
							{
								newRow["DaysInMilk"] = (DateTime.Now - (DateTime)tests[i]["ThisCalfDate"]).Days;
							}
							catch
							{
								newRow["DaysInMilk"] = 0;
							}
							newRow["CellCountPercent"] = 0;

							//add the row
							testList.Rows.Add(newRow);
	
							//increment the overall cell count
							totalCellCount += (int)tests[i]["CellCount"];
						}
						noTestsOver = 0;
						noTests = 0;

					}
					
				}

			}

			for(int i = 0; i < testList.Rows.Count; i++)
			{
				if(totalCellCount > 0)
					testList.Rows[i]["CellCountPercent"] = ((int)testList.Rows[i]["CellCount"] * 100) / totalCellCount;
			}
			return new DataView(testList);
		}
		#endregion

		/// <summary>
		/// this method returns a sorted list of the most recent tests with data used in the large animals screen (front of
		/// the recording system)
		/// </summary>
		/// <param name="pDate"></param>
		/// <returns></returns>
		public DataView ListTests(DateTime pDate)
		{
			//create the sql filter
			string filterSql = string.Format("AND Animal.State = '{0}' AND ANIMAL.Superceded = '0'  AND CurrentLactationMilkTest.RecordingDate = '{1}'", 1, pDate.ToString(SystemConstants.CULTURE));

			//get the data
			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			dataAccess.LoadDoubleJoinDatabaseTable("InternalAnimalID", "InternalAnimalID", "Animal.InternalHerdID", internalHerdID, "Animal", "CurrentLactationAnimalInfo", "CurrentLactationMilkTest", filterSql);

			DataTable testList = dataAccess.ds.Tables[0];
			DataTable tests = new DataTable();
			
			//clone the structure as we want to add some columns to it later
			for(int i = 0; i < testList.Columns.Count; i++)
			{
				DataColumn dc = new DataColumn(testList.Columns[i].ColumnName, testList.Columns[i].DataType);
				tests.Columns.Add(dc);
			}

			//now we want to make sure we only have the latest test for each cow
			//first we sort the taest by the tage of the calf
			DataView sorter = new DataView(testList);
			sorter.Sort = "ThisCalfDate DESC";
			
			//we then step through the sorted list adding to the list if the cow isn't already in the
			//test list
			ArrayList addedCows = new ArrayList();
			for(int i = 0; i < sorter.Count; i++)
			{
				if(!addedCows.Contains(sorter[i]["InternalAnimalID"].ToString().Trim()))
				{
					//if they cow isn't there add it
					addedCows.Add(sorter[i]["InternalAnimalID"].ToString().Trim());
					DataRow newRow = tests.NewRow();
					newRow.ItemArray = sorter[i].Row.ItemArray;
					tests.Rows.Add(newRow);
				}
			}
			//now we add some additional columns
			tests.Columns.Add("CombinedTest", typeof(double));
			tests.Columns.Add("CombinedLactation", typeof(double));
			tests.Columns.Add("FreezeBrandNo", typeof(int));
			tests.Columns.Add("TotalMilkPerDay", typeof(double));
			tests.Columns.Add("FatToProteinRatio", typeof(double));
			
			//this is to save repeated processing on the grid control. Seems stupid but as 
			//datagrids can't display the result of a calcuatin and I can't be bothered creating a
			//specific solution for this usecase it will do :-)
			
			for(int i = 0; i < tests.Rows.Count; i++)
			{
				tests.Rows[i]["CombinedTest"] = (double)tests.Rows[i]["ButterFat"] + (double)tests.Rows[i]["Protein"];
				tests.Rows[i]["CombinedLactation"] = (double)tests.Rows[i]["TotalFat"] + (double)tests.Rows[i]["TotalProtein"];
				tests.Rows[i]["FatToProteinRatio"] = (double)tests.Rows[i]["ButterFat"] / (double)tests.Rows[i]["Protein"];
				try
				{
					tests.Rows[i]["FreezeBrandNo"] = int.Parse(tests.Rows[i]["FreezeBrand"].ToString().Trim());
				}
				catch
				{
					tests.Rows[i]["FreezeBrandNo"] = 9999;
				}
				//try to get around the cowrd sorting of freeze brand
				if((double)tests.Rows[i]["TotalDays"] > 0)
					tests.Rows[i]["TotalMilkPerDay"] = (double)tests.Rows[i]["TotalMilk"] / (double)tests.Rows[i]["TotalDays"];
				else
					tests.Rows[i]["TotalMilkPerDay"] = (double)tests.Rows[i]["TotalMilk"];

			}
			return new DataView(tests);
		}

		/// <summary>
		/// Get a list of all the tests for a given date range including superceded tests
		/// </summary>
		/// <param name="pFromDate"> The date of the first set of readings</param>
		/// <param name="pToDate"> The date of the most recent</param>
		/// <returns>A dataview with the test results for the animals</returns>
		public DataView ListTestsInRange(DateTime pFromDate, DateTime pToDate)
		{
			//sql to return
			string sql = string.Format("and A.RecordingDate >= '{0}' and A.RecordingDate <= '{1}' and B.Superceded = 0", pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));
			

			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			dataAccess.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", internalHerdID, "CurrentLactationMilkTest", "Animal", sql);
			return new DataView(dataAccess.ds.Tables[0]);
		}

		/// <summary>
		/// Get the list of the average herd protein percentage over the date range for the 
		/// protein return to calving graph
		/// </summary>
		/// <param name="pStartDIMThreshold"> days in milk from</param>
		/// <param name="pEndDIMThreshold">days in milk to</param>
		/// <param name="pFromDate"> the start date of the readings</param>
		/// <param name="pToDate"> the end date of the readings</param>
		/// <returns></returns>
		public DataTable GetAverageProteinValues(int pStartDIMThreshold, int pEndDIMThreshold, DateTime pFromDate, DateTime pToDate)
		{
			//daata to use
			double totalProtein = 0;
			int numberValues = 0;
			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();

			//the table to display
			DataTable averageValues;

			//the datatable
			averageValues = new DataTable("AverageProduction");
			averageValues.Columns.Add("RecordingDate", typeof(DateTime));
			averageValues.Columns.Add("AveProtein", typeof(double));
			averageValues.Columns.Add("CowsRecorded", typeof(int));

			//the sql filter for the date and others
			string sql = string.Format("RecordingDate >= '{0}' AND RecordingDate <= '{1}'", pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));
			dataAccess.LoadWhereDatabaseTable("InternalHerdID", internalHerdID, sql, "CurrentLactationMilkTest");
			

			DataView dv = new DataView(dataAccess.ds.Tables[0]);
			dv.Sort = "RecordingDate";
			DataRow averageRow = averageValues.NewRow();
			for(int i = 0; i < dv.Count; i++)
			{

				DateTime testDate = new DateTime(0);
				try
				{
					testDate = (DateTime)dv[i]["RecordingDate"];	
				}
				catch
				{
					throw new Exception(dv[i]["RecordingDate"].ToString());
				}
				//get the last calfday to get the Day in milk
				DateTime thisCalfDate = new DateTime(0);
				string calfById = LifecycleManager.BreedingEvent.GetMostRecentCalf((long)dv[i]["InternalAnimalID"], testDate);
				if(calfById != "")
				{
					thisCalfDate = DateTime.Parse(calfById);
					calfById = thisCalfDate.ToShortDateString();
				}

				int days = testDate.Subtract(thisCalfDate).Days;

				if((days >= pStartDIMThreshold) && (days <= pEndDIMThreshold))
				{
					totalProtein += (double)dv[i]["Protein"];
					numberValues++;
				}
		
		
				if(i == dv.Count -1 || testDate != (DateTime)dv[i + 1]["RecordingDate"])
				{
					averageRow["RecordingDate"] = testDate;
					if(numberValues > 0)
						averageRow["AveProtein"] = totalProtein / numberValues;
					averageRow["CowsRecorded"] = numberValues;
					
					averageValues.Rows.Add(averageRow);
		
					totalProtein = 0;
					numberValues = 0;

					averageRow = averageValues.NewRow();
		
				}
		
			}
			return averageValues;
		}

		/// <summary>
		/// Work out the average protein % for the herd for a given test date.
		/// </summary>
		/// <param name="pTestDate">the test date</param>
		/// <returns></returns>
		public DataTable GetProteinVsProductionValues(DateTime pTestDate)
		{

			//the table to display
			DataTable averageValues;

			//the datatable
			averageValues = new DataTable("AverageProduction");
			averageValues.Columns.Add("CowNumber", typeof(string));
			averageValues.Columns.Add("InternalAnimalID", typeof(Int64));
			averageValues.Columns.Add("Protein", typeof(double));
			averageValues.Columns.Add("Yield", typeof(double));

			//the sql filter for the date and others
			string filterSql = string.Format("RecordingDate = '{0}'", pTestDate.ToString(SystemConstants.CULTURE));

			//get the data
			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			dataAccess.LoadWhereDatabaseTable("InternalHerdID", internalHerdID, filterSql, "CurrentLactationMilkTest");
			
			//Do the calculations
			DataView results = new DataView(dataAccess.ds.Tables[0]);
			
			for(int i = 0; i < results.Count; i++)
			{
				DataRow averageRow = averageValues.NewRow();
				averageRow["Yield"] = (double)results[i]["MilkYield"];
				averageRow["Protein"] = (double)results[i]["Protein"];
				averageRow["InternalAnimalID"] = (Int64)results[i]["InternalAnimalID"];
				averageValues.Rows.Add(averageRow);
			}
			return averageValues;



		}

		/// <summary>
		/// Returns the average production values for a the chosen cows over the given date period
		/// </summary>
		/// <param name="pCows"> an arraylist of animal ids to use</param>
		/// <param name="pFromDate"> start date</param>
		/// <param name="pToDate"> end date</param>
		/// <param name="pIncludeFeedSummary"> include the feed summary</param>
		/// <param name="pEnterpriseID"> the enterprise to use for the feed recirds</param>
		/// <param name="pFeedStuffList"> what feeds to crrss correlate</param>
		/// <param name="pIndividualCow"> add the values of each cow</param>
		/// <returns></returns>
		public DataView GetAverageProductionValues(ArrayList pCows, DateTime pFromDate, DateTime pToDate, bool pIncludeFeedSummary, long pEnterpriseID, ArrayList pFeedStuffList, bool pIndividualCow, bool pHerdSummary)
		{
			//the table to display
			DataTable averageValues;

			//the datatable
			averageValues = new DataTable("AverageProduction");

			averageValues.Columns.Add("RecordingDate", typeof(DateTime));
			averageValues.Columns.Add("AveYield", typeof(double));
			averageValues.Columns.Add("AveProtein", typeof(double));
			averageValues.Columns.Add("AveFat", typeof(double));
			averageValues.Columns.Add("CowsRecorded", typeof(int));
			averageValues.Columns.Add("AveCellCount", typeof(double));
			averageValues.Columns.Add("ProteinIntercept", typeof(double));
			averageValues.Columns.Add("FeedSummary", typeof(string));

			for(int i = 0; i < pFeedStuffList.Count; i++)
			{
				averageValues.Columns.Add(pFeedStuffList[i].ToString(), typeof(string));
			}


			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();

			if(!pHerdSummary)
			{

				if(pIndividualCow)
				{
					for(int i = 0; i < pCows.Count; i++)
					{
						AnimalManager.Animal animal = new AnimalManager.Animal(long.Parse(pCows[i].ToString()));
					
						String freezeBrand = animal.FreezeBrand;
					
						
						averageValues.Columns.Add(freezeBrand + " Yield", typeof(double));
						averageValues.Columns.Add(freezeBrand + " Protein", typeof(double));
						averageValues.Columns.Add(freezeBrand + " Fat", typeof(double));
						averageValues.Columns.Add(freezeBrand + " CellCount", typeof(double));
					}
				}
			

				//create the sql filter for the database where clause this can get pretty big depending on number of cows
				string filterSql = "(";

				for(int i = 0; i < pCows.Count; i++)
				{
					filterSql += string.Format("InternalAnimalID = '{0}'", Convert.ToString(pCows[i]).Replace("'", "''"));
					if(i != pCows.Count - 1)
					{
						filterSql += " OR ";
					}
					else
					{
						filterSql += ")";
					}
				}

				filterSql += string.Format("AND RecordingDate >= '{0}' AND RecordingDate <= '{1}'", pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));
				//get the data
			
				dataAccess.LoadWhereDatabaseTable("InternalHerdID", internalHerdID, filterSql, "CurrentLactationMilkTest");
			}
			else
			{
				string filterSql = "";

				filterSql += string.Format("RecordingDate >= '{0}' AND RecordingDate <= '{1}'", pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));
				//get the data
			
				dataAccess.LoadWhereDatabaseTable("InternalHerdID", internalHerdID, filterSql, "MilkRecording");
			}


			double totalMilk = 0;
			double totalProtein = 0;
			double totalFat = 0;
			int totalCellCount = 0;
			int numberCows = 0;

			DateTime lastTestDate = new DateTime(0);
			
			DataView dv = new DataView(dataAccess.ds.Tables[0]);
			dv.Sort = "RecordingDate";
			
			DataRow averageRow = averageValues.NewRow();
			
			for(int i = 0; i < dv.Count; i++)
			{

				DateTime testDate = new DateTime(0);
				try
				{
					testDate = (DateTime)dv[i]["RecordingDate"];	
				}
				catch
				{
					throw new Exception(dv[i]["RecordingDate"].ToString());
				}
				
				
				if(!pHerdSummary)
				{
					totalMilk += (double)dv[i]["MilkYield"];
					totalProtein += (double)dv[i]["Protein"];
					totalFat += (double)dv[i]["ButterFat"];
					totalCellCount += (int)dv[i]["CellCount"];
					numberCows++;
		
					if(pIndividualCow)
					{
						AnimalManager.Animal animal = new AnimalManager.Animal(long.Parse(dv[i]["InternalAnimalID"].ToString()));
					
						string freezeBrand = animal.FreezeBrand;

						averageRow[freezeBrand + " Yield"] = (double)dv[i]["MilkYield"];
						averageRow[freezeBrand + " Protein"] = (double)dv[i]["Protein"];
						averageRow[freezeBrand + " Fat"] = (double)dv[i]["ButterFat"];
						averageRow[freezeBrand + " CellCount"] = (int)dv[i]["CellCount"];
					}
				}
				else
				{
					numberCows = (int)dv[i]["CowsInMilk"];
					totalMilk = (double)dv[i]["HerdTotalWom"];
					totalFat = numberCows * ((double)dv[i]["HerdTotalWof"] / ((double)dv[i]["HerdTotalWom"])  * 100);
					totalProtein = numberCows * ((double)dv[i]["HerdTotalWop"] / ((double)dv[i]["HerdTotalWom"])  * 100);
				}

	
				if(i == dv.Count -1 || testDate != (DateTime)dv[i + 1]["RecordingDate"])
				{
					averageRow["RecordingDate"] = testDate;
					
					if(numberCows > 0)
					{
						averageRow["AveYield"] = totalMilk / numberCows;
						averageRow["AveProtein"] = totalProtein / numberCows;
						averageRow["AveFat"] = totalFat / numberCows;
						averageRow["AveCellCount"] = totalCellCount / numberCows;
					}
		
					averageRow["CowsRecorded"] = numberCows;
		
					if(pIncludeFeedSummary || (pFeedStuffList.Count > 0))
					{
						EnterpriseManager.FeedRecordList feedRecords = new EnterpriseManager.FeedRecordList(pEnterpriseID);
						if(lastTestDate != new DateTime(0))
						{
							DataTable feedDataTable = feedRecords.ListFeedRecords(lastTestDate, testDate).Tables[0];
		
							for(int j = 0; j < pFeedStuffList.Count; j++)
							{
								DataView dv1 = new DataView(feedDataTable);
								dv1.RowFilter = string.Format("Name = '{0}'", Convert.ToString(pFeedStuffList[j]).Replace("'", "''"));
								double quantity = 0;
								for(int l = 0; l < dv1.Count; l++)
								{
									quantity += (double)dv1[l]["QuantityPurchased"];
								}
								averageRow[pFeedStuffList[j].ToString()] = quantity;
							}
		
							string summary = "";
							for(int j = 0; j < feedDataTable.Rows.Count; j++)
							{
								summary = summary + feedDataTable.Rows[j]["Name"].ToString().Substring(0, Math.Min(10, feedDataTable.Rows[j]["Name"].ToString().Length)) + ":";
							}
							averageRow["FeedSummary"] = summary;
						}
					}
		
					averageValues.Rows.Add(averageRow);
		
					totalMilk = 0;
					totalProtein = 0;
					totalFat = 0;
					totalCellCount = 0;
					numberCows = 0;
					
					lastTestDate = testDate;

					averageRow = averageValues.NewRow();
		
				}
		
			}
			


			return new DataView(averageValues);
		}

		/// <summary>
		/// Get the average date for use on the herd summary screen
		/// </summary>
		/// <returns>The result of the query in a dataview</returns>
		public DataView HerdSummary()
		{
			int numberCows = 0;

			DataTable summaryTable;

			//create the datatable to hold the results
			summaryTable = new DataTable("HerdSummary");
			summaryTable.Columns.Add("RecordingDate", typeof(string));
			summaryTable.Columns.Add("TotalMilkers", typeof(Int32));
			summaryTable.Columns.Add("AveDailyYield", typeof(double));
			summaryTable.Columns.Add("AveDailyButterFat", typeof(double));
			summaryTable.Columns.Add("AveDailyProtein", typeof(double));
			summaryTable.Columns.Add("AveScc", typeof(double));
			summaryTable.Columns.Add("AveDaysInMilk", typeof(double));

			//get data
			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			dataAccess.LoadJoinDatabaseTable("RecordingDate", "B.InternalHerdID", internalHerdID, "CurrentLactationMilkTest", "MilkRecording", " AND A.InternalHerdID = B.InternalHerdID");

			if(dataAccess.ds.Tables[0].Rows.Count == 0)
				return new DataView(summaryTable);

			DataView dv = new DataView(dataAccess.ds.Tables[0]);
			dv.Sort = "RecordingDate DESC";
			
			int cellCount = 0;
			string theDate;

			//loop through the results
			for(int i = 0; i < dv.Count; i++)
			{
				
				theDate = ((DateTime)dv[i]["RecordingDate"]).ToShortDateString();


				cellCount += (int)dv[i]["CellCount"];
				numberCows++;

				//Check if it is the last row
				if(i == dv.Count - 1 || theDate != ((DateTime)dv[i+1]["RecordingDate"]).ToShortDateString())
				{
					DataRow newRow = summaryTable.NewRow();
					//It is so add

					newRow["RecordingDate"] = theDate;
	
					int cowsInMilk = (int)dv[i]["CowsInMilk"];

					if(cowsInMilk > 0)
					{
						newRow["TotalMilkers"] = cowsInMilk;
						newRow["AveDailyYield"] = (double)dv[i]["HerdTotalWom"] / cowsInMilk;
					
						if((double)dv[i]["HerdTotalWom"] > 0)
						{
							newRow["AveDailyButterFat"] = ((double)dv[i]["HerdTotalWof"] / (double)dv[i]["HerdTotalWom"]) * 100;
							newRow["AveDailyProtein"] = ((double)dv[i]["HerdTotalWop"] / (double)dv[i]["HerdTotalWom"]) * 100;
						}

						newRow["AveScc"] = cellCount / cowsInMilk;

						
						summaryTable.Rows.Add(newRow);
					}

					cellCount = 0;
					numberCows = 0;
				}
				
			}

			return new DataView(summaryTable);
		}

		/// <summary>
		/// Get a list of all cows in the herd - in milk and not that were recorded on the most
		/// recent test date
		/// </summary>
		/// <returns>A dataview with the list of results</returns>
		public DataView ListAllRecordedCows()
		{
			//Create the sql command to use

			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			dataAccess.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", internalHerdID, "Animal", "CurrentLactationAnimalInfo", "");
			DataTable cows = dataAccess.ds.Tables[0];
			formatCowListForDisplay(ref cows);

			return new DataView(cows);
		}
		/// <summary>
		/// Format the cow list so that it contains the fields we need to show the required details in a nice format
		/// </summary>
		/// <param name="pCows"> the datatable of cows</param>
		private void formatCowListForDisplay(ref DataTable pCows)
		{
			pCows.Columns.Add("ListBoxText", typeof(string));
			pCows.Columns.Add("FreezeBrandNo", typeof(int));

			//Step through the results and build the listbox text
			for(int i = 0; i < pCows.Rows.Count; i++)
			{

				try
				{
					//Check if we have a date or simply an unknown value
					string calfDate = "Unknown";
					if(pCows.Rows[i]["ThisCalfDate"].ToString().Trim() != "")
					{
						calfDate = ((DateTime)pCows.Rows[i]["ThisCalfDate"]).ToShortDateString();
					}

					//Build the text for the lsitbox in a pretty format
					pCows.Rows[i]["ListBoxText"] = string.Format("FB-{0}:ET-{1}:LACT-{2}:CALF-{3}", pCows.Rows[i]["FreezeBrand"], pCows.Rows[i]["NationalID"], pCows.Rows[i]["LactationNumber"], calfDate);

					string group = pCows.Rows[i]["Group"].ToString().Trim();
					
					if(group != "" && group != "0")
						pCows.Rows[i]["ListBoxText"] = pCows.Rows[i]["ListBoxText"] + ":SG-" + pCows.Rows[i]["Group"].ToString().Trim();
				}
				catch
				{
					throw new Exception(pCows.Rows[i]["ThisCalfDate"].ToString());
				}
	
				try
				{
					pCows.Rows[i]["FreezeBrandNo"] = (int)pCows.Rows[i]["FreezeBrand"];
				}
				catch
				{

				}
			}
		}
	}
}
