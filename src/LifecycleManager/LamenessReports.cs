using System;
using System.Data;
using System.Collections;

using AnimalManager;
using DatabaseInteraction;
using IDManagement;
using Utilities;

namespace LifecycleManager
{
	/// <summary>
	/// Summary description for LamenessReports.
	/// </summary>
	public class LamenessReports
	{
		private long	internalHerdID;
		private const int	MAX_LAMENESS_SCORE	= 5;
		public LamenessReports(long pInternalHerdID)
		{
			internalHerdID			= pInternalHerdID;
		}

		/// <summary>
		/// Builds one row per sheep category with a count and a "(%)" column per date. Until the
		/// final pass, the "(%)" column holds a running total of animals assessed, not a
		/// percentage.
		/// </summary>
		public DataTable BuildScoreDashboard(DateTime pStartDate, DateTime pEndDate, int pIntervalDays, int pScoreThreshold)
		{
			ListManager	sheepCategoryTypeNames	= new ListManager("FlockSheepCategory");

			DataTable	dt				= new DataTable();
			
			DataColumn	column	= new DataColumn("Type", typeof(string)); // First column provides the Row Label
			dt.Columns.Add(column);
			DataColumn [] primaryKeyColumns = {column};

			dt.PrimaryKey			= primaryKeyColumns;

			// Now setup all the columns - a count and a percentage column for each date
			ArrayList	columnLabels		= new ArrayList();

			DateTime	date = pStartDate;
			// A zero interval would never advance the date in the loop below, so that case gets a
			// fixed start and end column pair instead.
			if(pIntervalDays != 0)
			{
				while(date < pEndDate)
				{
					columnLabels.Add(date.ToShortDateString());

					column	= new DataColumn(date.ToShortDateString(), typeof(int));
					column.DefaultValue	= 0;
					dt.Columns.Add(column);

					column	= new DataColumn(date.ToShortDateString() + " (%)", typeof(int));
					column.DefaultValue	= 0;
					dt.Columns.Add(column);

					date	= date.AddDays(pIntervalDays);
				}
			}
			else
			{
				columnLabels.Add(date.ToShortDateString());

				column	= new DataColumn(date.ToShortDateString(), typeof(int));
				column.DefaultValue	= 0;
				dt.Columns.Add(column);

				column	= new DataColumn(pEndDate.ToShortDateString(), typeof(int));
				column.DefaultValue	= 0;
				// When start and end are the same day the end column would reuse the start
				// column's name, which a DataTable rejects, so it is added under a suffixed name.
				if(date == pEndDate)
				{
					dt.Columns.Add(column.ColumnName + "Add");
				}
				else
				{
					dt.Columns.Add(column);
				}

				column	= new DataColumn(date.ToShortDateString() + " (%)", typeof(int));
				column.DefaultValue	= 0;
				dt.Columns.Add(column);

				column	= new DataColumn(pEndDate.ToShortDateString() + " (%)", typeof(int));
				column.DefaultValue	= 0;
				if(date == pEndDate)
				{
					dt.Columns.Add(column.ColumnName + "Add");
				}
				else
				{
					dt.Columns.Add(column);
				}
			}

			// Now setup all the rows with 0 values for each different mob type		
			ArrayList	mobTypeNames	= sheepCategoryTypeNames.GetNames();
		
			for(int n = 0; n < mobTypeNames.Count; n++)
			{
				DataRow newRow	= dt.NewRow();
				newRow["Type"]	= mobTypeNames[n].ToString();
				for(int i = 0; i < columnLabels.Count; i++)
				{
					newRow[columnLabels[i].ToString()]	= 0;
				}
				dt.Rows.Add(newRow);
			}

			// First add the scores recorded for whole groups of animals
			HerdEvent	herdEvent	= new HerdEvent(internalHerdID);
			DataView	dv		= new DataView(herdEvent.ListScores(pStartDate, pEndDate, internalHerdID, eScoreType.Lameness.ToString()));

			for(int n = 0; n < dv.Count; n++)
			{
				DateTime	sampleDate	= (DateTime)dv[n]["DoneDate"];

				// Find the correct row
				DataRow	row			= dt.Rows.Find(sheepCategoryTypeNames.GetName(dv[n]["SheepCategoryID"].ToString().Trim()));

				// Find the correct column for the date
				int		i			= 0;
				// Picks the last label dated on or before the sample; earlier samples fall into
				// the first column. With labels 1, 8 and 15 Jan, a 10 Jan sample lands in 8 Jan.
				string	columnLabel	= columnLabels[0].ToString();
				while(i < columnLabels.Count)
				{
					if(sampleDate < DateTime.Parse(columnLabels[i].ToString()))
					{
						break;
					}
					columnLabel	= columnLabels[i].ToString();
					i++;
				}

				// Add the number of animals at or above the threshold score
				for(int score = pScoreThreshold; score <= MAX_LAMENESS_SCORE; score++)
				{
					// Adds the group counts stored under the score-named columns from the
					// threshold up to the maximum. A threshold of 3 sums columns "3", "4" and "5".
					row[columnLabel]	= (int)row[columnLabel] + (int)dv[n][score.ToString()];
				}

				int	noOfAnimals		= (int)dv[n]["NoOfAnimals"];
				// Adds every assessed animal in the group, not only lame ones, to the total that
				// later becomes the divisor.
				row[columnLabel + " (%)"]	= (int)row[columnLabel + " (%)"] + noOfAnimals;
			}

			// Now go through all the individually scored animals for this herd within the date ranges
			ScoreEvent mobScores = new ScoreEvent();
			dv		= new DataView(mobScores.ListHerdScoreEvents(internalHerdID, pStartDate, pEndDate, eScoreType.Lameness));

			for(int n = 0; n < dv.Count; n++)
			{
				DateTime	sampleDate	= (DateTime)dv[n]["DoneDate"];

				// Find the correct row
				DataRow	row			= dt.Rows.Find(sheepCategoryTypeNames.GetName(dv[n]["SheepCategory"].ToString().Trim()));

				// Find the correct column for the date
				int		i			= 0;
				string	columnLabel	= columnLabels[0].ToString();
				while(i < columnLabels.Count)
				{
					if(sampleDate < DateTime.Parse(columnLabels[i].ToString()))
					{
						break;
					}
					columnLabel	= columnLabels[i].ToString();
					i++;
				}

				// An individual animal is added to both the count and the running total only when
				// it meets the threshold.
				if(Convert.ToDouble(dv[n]["ScoreValue"]) >= Convert.ToDouble(pScoreThreshold))
				{
					row[columnLabel]			= (int)row[columnLabel] + 1;
					row[columnLabel + " (%)"]	= (int)row[columnLabel + " (%)"] + 1;
				}
			}

			// Finally turn the totals into percentages
			for(int n = 0; n < dt.Rows.Count; n++)
			{
				date			= pStartDate;
				DataRow	row		= dt.Rows[n];
				// With an interval, the percentage is based on the herd size on each column date,
				// overwriting the running total. Integer division truncates: 7 of 30 gives 23.
				if(pIntervalDays != 0)
				{
					while(date < pEndDate)
					{
						Herd	herd		= new Herd(internalHerdID);
						int		herdSize	= herd.ListHerd(date, true).Rows.Count;
						if(herdSize > 0)
						{
							row[date.ToShortDateString() + " (%)"]	= 100 * (int)row[date.ToShortDateString()] / herdSize;
						}
						date	= date.AddDays(pIntervalDays);
					}
				}
				else
				{
					// With a zero interval, the running total is the divisor. It is skipped when
					// zero, and the second pass is skipped when start equals end.
					for(int i = 1; i <= 2; i++)
					{
						if(i == 2)
						{
							if(pEndDate == pStartDate)
							{
								break;
							}
							date	= pEndDate;
						}
						if((int)row[date.ToShortDateString() + " (%)"] > 0)
						{
							row[date.ToShortDateString() + " (%)"]	= 100 * (int)row[date.ToShortDateString()] / (int)row[date.ToShortDateString() + " (%)"];
						}
					}
				}
			}
			return dt;
		}
		
		public int? IndividualTreatmentAlerts(long pinternalHerdID)
		{
			DataAccess	da	= new DataAccess();

			return da.IndividualAlerts(pinternalHerdID);
		}

		public DataTable LamenessAlerts(long pinternalHerdID)
		{
			DataAccess	da	= new DataAccess();

			return da.LamenessLastAlerts(pinternalHerdID);
		}

		public DataTable BatchLamenessAlerts(long pinternalHerdID, DateTime startDate, DateTime EndDate)
		{
			DataAccess	da	= new DataAccess();

			return da.BatchLamenessAlertsLastWeeks(pinternalHerdID, startDate, EndDate);
		}

		public DataTable BuildBatchLamenessControl(DateTime pStartDate, DateTime pEndDate)
		{
			HerdTreatment da = new AnimalManager.HerdTreatment(internalHerdID);
			return da.ListTreatments(pStartDate, pEndDate, internalHerdID);
		}

		public DataTable BuildFootrotRecord(DateTime pStartDate, DateTime pEndDate)
		{
			ScoreEvent se = new ScoreEvent();
			return se.ListFootrotRecords(pStartDate, pEndDate, internalHerdID);
	
		}


	/// <summary>
	/// pIntervalDays must be above zero, or the column loop never advances.
	/// </summary>
	public DataTable BuildLesionReport(DateTime pStartDate, DateTime pEndDate, int pIntervalDays)
		{
			ListManager	lesionListManager	= new ListManager("Lesion");

			DataTable	dt				= new DataTable();
			
			DataColumn	column	= new DataColumn("LesionType", typeof(string)); 
			dt.Columns.Add(column);
			DataColumn [] primaryKeyColumns = {column};

			dt.PrimaryKey			= primaryKeyColumns;

			// Now setup all the columns
			ArrayList	columnLabels		= new ArrayList();

		
			DateTime	date = pStartDate;
			while(date < pEndDate)
			{
				columnLabels.Add(date.ToShortDateString());

				column	= new DataColumn(date.ToShortDateString(), typeof(int));
				dt.Columns.Add(column);

				date	= date.AddDays(pIntervalDays);
			}
	

			// Now setup all the rows with 0 values for each different lesion type		
			ArrayList	lesionTypeNames	= lesionListManager.GetNames();
		
			for(int n = 0; n < lesionTypeNames.Count; n++)
			{
				DataRow newRow = dt.NewRow();
				newRow["LesionType"] = lesionTypeNames[n].ToString();
				for(int i = 0; i < columnLabels.Count; i++)
				{
					newRow[columnLabels[i].ToString()] = 0;
				}
				dt.Rows.Add(newRow);
			}

			// Now go through all the animals for this herd within the date ranges
			ScoreEvent mobScores = new ScoreEvent();
			DataView dv	= new DataView(mobScores.ListHerdScoreEvents(internalHerdID, pStartDate, pEndDate, eScoreType.Lameness));
			// Keeps only scores where a lesion was recorded.
			dv.RowFilter = "LesionID > 0";

			for(int n = 0; n < dv.Count; n++)
			{
				// Need to add to the correct column and row - some conversions are required first
				// For lesion type, convert from the master code value
				string lesionTypeName = lesionListManager.GetName(dv[n]["LesionID"].ToString().Trim());

				// For the date, find the correct column
				DateTime sampleDate	= (DateTime)dv[n]["DoneDate"];
				int	i = 0;
				string columnLabel = (string)columnLabels[0];
				// Same bucketing as the dashboard: the last column dated on or before the sample.
				while(i < columnLabels.Count)
				{
					if(sampleDate >= System.Convert.ToDateTime(columnLabels[i]))
					{
						columnLabel	= (string)columnLabels[i];
					}
					else
					{
						break;
					}
					i++;
				}

				// Find the correct row
				DataRow	row	= dt.Rows.Find(lesionTypeName);

				// Now add the value to the correct column
				row[columnLabel] = System.Convert.ToDouble(row[columnLabel]) + 1;
			}

			return dt;
		}
	}
}
