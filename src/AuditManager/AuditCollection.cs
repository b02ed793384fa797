using System;
using System.Data;
using System.Collections;
#region // Class Documentation
/// <summary>
/// A list of audits for a particular entity
/// </summary>
/// <remarks>
/// Using a page level object allows us to account for the differences between herds and flocks<br/>
/// As both entities are classified is being assessed independantly
/// <para>FileName: AuditCollection.cs</para>
/// <para>Version: 1.4</para>
/// </remarks>
#endregion
namespace AuditManager
{
	public class AuditCollection
	{
		#region declarations
		private long entityID;
		private int entityType;
		private const string AUDIT_LANG_AREA = "Audit";
		private long userID;
		#endregion


		#region constructor
		/// <summary>
		/// The entity type is kept as an int because it is formatted straight into the filter
		/// strings.
		/// </summary>
		public AuditCollection(long pEntityID, eAuditEntityType pType)
		{
			this.entityID = pEntityID;
			this.entityType = (int)pType;
		}
		#endregion constructor

		#region private function
		private void formatForDisplay(ref DataTable pDt)
		{
			UIControls.MultiCultureControl lMc = new UIControls.MultiCultureControl(userID);
			pDt.Columns.Add("DescriptionText",typeof(String));
			pDt.Columns.Add("HelpText",typeof(String));
			pDt.Columns.Add("GroupText",typeof(String));
			pDt.Columns.Add("MasterID",typeof(String));
			for (int lCount = 0; lCount<pDt.Rows.Count; lCount++)
			{
				pDt.Rows[lCount]["DescriptionText"] = lMc.GetText(AUDIT_LANG_AREA, pDt.Rows[lCount]["DescriptionID"].ToString()).Item1.ToString();
				pDt.Rows[lCount]["HelpText"] = lMc.GetText(AUDIT_LANG_AREA, pDt.Rows[lCount]["HelpID"].ToString()).Item1.ToString();
				pDt.Rows[lCount]["GroupText"] = lMc.GetText(AUDIT_LANG_AREA, pDt.Rows[lCount]["GroupID"].ToString()).Item1.ToString();
				// Tag in case the cluster text changes
				pDt.Rows[lCount]["MasterID"] = lMc.GetText(AUDIT_LANG_AREA, pDt.Rows[lCount]["DescriptionID"].ToString()).Item2.ToString();
				// A row whose group has no translated text aborts the whole table build, and the
				// exception message is that row's GroupID.
				if (pDt.Rows[lCount]["GroupText"].ToString().Trim() == "")
					throw new Exception(pDt.Rows[lCount]["GroupID"].ToString());
			}
		}
		#endregion

		#region public functions
		public DataTable ListCurrentItems(eAuditType pAuditType, long pUserID)
		{
			// userID must be set before formatForDisplay, which builds its translator from it.
			userID = pUserID;
			DatabaseInteraction.DataAccess dao = new DatabaseInteraction.DataAccess();
			// Only items in the Live state for this entity type are listed.
			string lWhere = string.Format("EntityType = {0} and State = {1}",entityType,(int)eAuditItemState.Live);
			dao.LoadDatabaseTable("AuditType",(int)pAuditType, lWhere, "AuditItem");
			DataTable lDt = dao.ds.Tables[0];
			formatForDisplay(ref lDt);
			return lDt;
		}

		// Single manual and manual total built from database
		public DataTable BuildSingleChart(DateTime pStartDate, DateTime pEndDate, eAuditType pAuditType, long pUserID, string chartVal)
		{

			this.userID = pUserID;
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			// Both date bounds are inclusive.
			string lWhere = string.Format("AND A.EntityType = {0} and A.AuditType = {1} and A.DoneDate >= '{2}' and A.DoneDate <= '{3}'",this.entityType, (int)pAuditType, pStartDate.ToString(Utilities.SystemConstants.CULTURE), pEndDate.ToString(Utilities.SystemConstants.CULTURE) );
			lDa.LoadJoinDatabaseTable("AuditItemID","A.EntityID",entityID, "AuditEvent", "AuditItem", lWhere);
			DataTable lDt = lDa.ds.Tables[0];

			formatForDisplay(ref lDt);
			// Build the result table

			// List of results names
			ArrayList lResults = new ArrayList();

			DataTable lResultsTable = new DataTable();
			lResultsTable.Columns.Add("Date", typeof(string));

			for (int lCount = 0; lCount < lDt.Rows.Count; lCount++ )
			{
			    // Only descriptions in the requested group become columns, and each distinct
			    // trimmed text is added once.
			    if (!lResults.Contains(lDt.Rows[lCount]["DescriptionText"].ToString().Trim()) && lDt.Rows[lCount]["GroupID"].ToString().Trim() == chartVal)
			    {
			        lResults.Add(lDt.Rows[lCount]["DescriptionText"].ToString().Trim() );
			    }
			}

			// Setup result columns
			for (int lCount = 0; lCount < lResults.Count; lCount++ )
			{
				lResultsTable.Columns.Add(lResults[lCount].ToString(), typeof(double));
			}

            // FarmFactor is added after all the group columns, so every result column between Date
            // and FarmFactor is a group value.
            lResultsTable.Columns.Add("FarmFactor", typeof(double));

			// So we can easily loop through the data
			DataView lLoopTable = new DataView(lDt);
			// Sorting by DoneDate puts equal dates next to each other, which the end-of-date check
			// needs because it looks only at the next row.
			lLoopTable.Sort = "DoneDate,GroupID";

			// Keep track of totals
			int newCount = 0;
			double groupTotal = 0;

			// Add a new result
			DataRow lNewRow = lResultsTable.NewRow();

			// Loop throught the datasource 
			for (int lCount = 0; lCount < lLoopTable.Count; lCount++ )
			{
				newCount++;
				groupTotal += (Double)lLoopTable[lCount]["Score"] * (Double)lLoopTable[lCount]["GroupWeighting"];
				if (lLoopTable[lCount]["GroupID"].ToString().Trim() != "" && lLoopTable[lCount]["GroupID"].ToString().Trim() == chartVal)
				{
					lNewRow[lLoopTable[lCount]["DescriptionText"].ToString().Trim()] = Math.Round(((Double)groupTotal / newCount), 2);
				}
				// Both totals reset after every row, so a cell here holds one row's Score ×
				// GroupWeighting. For example, 3 × 0.5 gives 1.5. A later row with the same
				// description on the same date overwrites it.
				newCount = 0;
				groupTotal = 0;

				// if next is new heading or end of ifs
				if ((lCount+1) == lLoopTable.Count || (DateTime)lLoopTable[lCount+1]["DoneDate"] != (DateTime)lLoopTable[lCount]["DoneDate"])
				{
				  
				    // record date entry
				    lNewRow["Date"] = ((DateTime)lLoopTable[lCount]["DoneDate"]).ToShortDateString();
				    // The farm factor is average over the groups
				    double calcNew = 0;
				    int countNew = 0;
				    // The loop starts at 1 to skip the string Date column. FarmFactor is still
				    // empty at this point, so TryParse rejects it, and only filled group cells are
				    // counted. For example, cells 1.5 and 2.5 give a FarmFactor of 2.
				    for (int lGroupCount = 1; lGroupCount < lResultsTable.Columns.Count; lGroupCount++)
				    {
				        double groupTotalSum = 0;
				        if(Double.TryParse(lNewRow[lGroupCount].ToString(), out groupTotalSum))
				        {
				            calcNew += groupTotalSum; 
				            countNew++;
				        }
				    }
				    // If no group cell was filled, this is 0.0 / 0, which gives NaN in double
				    // arithmetic instead of throwing.
				    lNewRow["FarmFactor"] = Math.Round(((Double)calcNew / countNew), 2);
				    // Add new row for result
				    lResultsTable.Rows.Add(lNewRow);

				    lNewRow = lResultsTable.NewRow();
				}
			}
			return lResultsTable;
		}

		public DataTable BuildAuditResultTable(DateTime pStartDate, DateTime pEndDate, eAuditType pAuditType, long pUserID, bool chartVal = false)
		{
			this.userID = pUserID;
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			string lWhere = string.Format("AND A.EntityType = {0} and A.AuditType = {1} and A.DoneDate >= '{2}' and A.DoneDate <= '{3}'",this.entityType, (int)pAuditType, pStartDate.ToString(Utilities.SystemConstants.CULTURE), pEndDate.ToString(Utilities.SystemConstants.CULTURE) );
			lDa.LoadJoinDatabaseTable("AuditItemID","A.EntityID",entityID, "AuditEvent", "AuditItem", lWhere);
			DataTable lDt = lDa.ds.Tables[0];
			formatForDisplay(ref lDt);

			// Build the result table

			// List of results names
			ArrayList lResults = new ArrayList();

			DataTable lResultsTable = new DataTable();
			lResultsTable.Columns.Add("Date", typeof(string));

			// When true, columns are keyed by MasterID, falling back to GroupText when MasterID is
			// blank. When false, they are keyed by GroupText alone.
			if (chartVal)
			{
				for (int lCount = 0; lCount < lDt.Rows.Count; lCount++ )
				{
					if (!lResults.Contains(lDt.Rows[lCount]["MasterID"].ToString().Trim()) )
					{
						if(lDt.Rows[lCount]["MasterID"].ToString().Trim() != "")
							lResults.Add(lDt.Rows[lCount]["MasterID"].ToString().Trim() );
                        else if (!lResults.Contains(lDt.Rows[lCount]["GroupText"].ToString().Trim()))
						    lResults.Add(lDt.Rows[lCount]["GroupText"].ToString().Trim());
					}
				}
				// Setup result columns
				for (int lCount = 0; lCount < lResults.Count; lCount++ )
				{
					lResultsTable.Columns.Add(lResults[lCount].ToString(), typeof(double));
				}

				lResultsTable.Columns.Add("FarmFactor", typeof(double));

				// So we can easily loop through the data
				DataView lLoopTable = new DataView(lDt);
				lLoopTable.Sort = "DoneDate,MasterID";

				// Keep track of totals
				int newCount = 0;
				string groupVal = "";
                double groupTotal = 0;
				DataRow lNewRow = lResultsTable.NewRow();

				for (int lCount = 0; lCount < lLoopTable.Count; lCount++ )
				{
					// The run key is MasterID, or GroupID when MasterID is blank. It must match
					// the key computed for the next row at the break test below.
					if(lLoopTable[lCount]["MasterID"].ToString().Trim() != "")
						groupVal = lLoopTable[lCount]["MasterID"].ToString().Trim();
					else
						groupVal = lLoopTable[lCount]["GroupID"].ToString().Trim();

					// newCount keeps track of number within group
					newCount++;
					// The cell written at the break is the mean of the weighted scores in the run.
					// For example, scores 4 and 2 at weighting 0.5 give (2 + 1) / 2 = 1.5.
					groupTotal += (Double)lLoopTable[lCount]["Score"] * (Double)lLoopTable[lCount]["GroupWeighting"];
                    // if next is new heading or end of ifs
                    if ((lCount + 1) == lLoopTable.Count || groupVal != (lLoopTable[lCount + 1]["MasterID"].ToString().Trim() != "" ?
                        lLoopTable[lCount + 1]["MasterID"].ToString().Trim() : lLoopTable[lCount + 1]["GroupID"].ToString().Trim()) ||
                        (DateTime)lLoopTable[lCount + 1]["DoneDate"] != (DateTime)lLoopTable[lCount]["DoneDate"])
                    {
                        if (lLoopTable[lCount]["MasterID"].ToString().Trim() != "")
                            lNewRow[lLoopTable[lCount]["MasterID"].ToString().Trim()] = Math.Round(((Double)groupTotal/newCount),2);
                        else
                            lNewRow[lLoopTable[lCount]["GroupText"].ToString().Trim()] = Math.Round(((Double)groupTotal/newCount),2);
                        newCount = 0;
                        groupVal = "";
                        groupTotal = 0;
                    }
					// if next is new heading or end of ifs
					if ((lCount+1) == lLoopTable.Count || (DateTime)lLoopTable[lCount+1]["DoneDate"] != (DateTime)lLoopTable[lCount]["DoneDate"])
					{
						// new row
						lNewRow["Date"] = ((DateTime)lLoopTable[lCount]["DoneDate"]).ToShortDateString();
						// The farm factor is average over the groups
						double calc = 0;
						int count = 0;
						for (int lGroupCount = 1; lGroupCount < lResultsTable.Columns.Count; lGroupCount++)
						{
						    double groupTotalSum = 0;
						    if(Double.TryParse(lNewRow[lGroupCount].ToString(), out groupTotalSum))
						    {
						        calc += groupTotalSum; 
						        count++;
						    }
						}
						// As in the other averages, this is NaN if no group cell on the date holds
						// a value.
						lNewRow["FarmFactor"] = Math.Round(((Double)calc/count),2);

						// Add new row for result
						lResultsTable.Rows.Add(lNewRow);

						lNewRow = lResultsTable.NewRow();
					}
				}
			}
			else
			{
				for (int lCount = 0; lCount < lDt.Rows.Count; lCount++ )
				{
					if (!lResults.Contains(lDt.Rows[lCount]["GroupText"].ToString().Trim()) )
					{
						lResults.Add(lDt.Rows[lCount]["GroupText"].ToString().Trim() );
					}
				}
				// Setup result columns
				for (int lCount = 0; lCount < lResults.Count; lCount++ )
				{
					lResultsTable.Columns.Add(lResults[lCount].ToString(), typeof(double));
				}

				lResultsTable.Columns.Add("FarmFactor", typeof(double));

				// So we can easily loop through the data
				DataView lLoopTable = new DataView(lDt);
				lLoopTable.Sort = "DoneDate,GroupID";

				// Keep track of totals
				int newCount = 0;
				string groupVal = "";
				double groupTotal = 0;

				// Add a new result
				DataRow lNewRow = lResultsTable.NewRow();

				// Loop throught the datasource 
				for (int lCount = 0; lCount < lLoopTable.Count; lCount++ )
				{
					groupVal = lLoopTable[lCount]["GroupID"].ToString().Trim();

					// newCount keeps track of number within group
					newCount++;
					groupTotal += (Double)lLoopTable[lCount]["Score"] * (Double)lLoopTable[lCount]["GroupWeighting"];

					// if next is new heading or end of ifs
					if ((lCount+1) == lLoopTable.Count || groupVal != lLoopTable[lCount+1]["GroupID"].ToString().Trim())
					{
						// The column is found by GroupText while runs are split by GroupID. Two
						// groups sharing one text write to the same cell.
						lNewRow[lLoopTable[lCount]["GroupText"].ToString().Trim()] = Math.Round(((Double)groupTotal/newCount),2);
						newCount = 0;
						groupVal = "";
						groupTotal = 0;
					}
					// if next is new heading or end of ifs
					if ((lCount+1) == lLoopTable.Count || (DateTime)lLoopTable[lCount+1]["DoneDate"] != (DateTime)lLoopTable[lCount]["DoneDate"])
					{
						// record date entry
                        lNewRow["Date"] = ((DateTime)lLoopTable[lCount]["DoneDate"]).ToShortDateString();
						// The farm factor is average over the groups
						double calc = 0;
						int count = 0;
						for (int lGroupCount = 1; lGroupCount < lResultsTable.Columns.Count; lGroupCount++)
						{
						    double groupTotalSum = 0;
						    if(Double.TryParse(lNewRow[lGroupCount].ToString(), out groupTotalSum))
						    {
						        calc += groupTotalSum; 
						        count++;
						    }
						}
						lNewRow["FarmFactor"] = Math.Round(((Double)calc/count),2);
						// Add new row for result
						lResultsTable.Rows.Add(lNewRow);

						lNewRow = lResultsTable.NewRow();
					}
				}
			}
			return lResultsTable;
		}
		#endregion
	}
}
