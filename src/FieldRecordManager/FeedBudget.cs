/*
 * Builds a feed budget for one enterprise. The long constructor sums the area of eligible fields
 * and loads one breeding table per herd. CreateNew then splits the start–end span into
 * fixed-length periods, counts stock at each period's end through GetNumCows, and writes every
 * period in one transaction. The short constructor only sets the enterprise, for listing, loading
 * and deleting saved budgets by name. GetNumCows reads cowTables, so LoadBreedingStockData must
 * have run first; the long constructor does this, the short one does not.
 */
using System;
using System.Data;
using Utilities;

namespace FieldRecordManager
{
	/// <summary>
	/// Summary description for FeedBudget.
	/// </summary>
	public class FeedBudget
	{
		#region FeedBudget constructor and vars
		long enterpriseID;
		DateTime start;
		DateTime end;
		int days;
		string budgetName;
		/// <summary>
		/// One breeding-info DataTable per herd of the enterprise, filled by LoadBreedingStockData
		/// and read by GetNumCows.
		/// </summary>
		System.Collections.ArrayList cowTables;
		/// <summary>
		/// Sum of field sizes in acres or hectares, as chosen in the long constructor; passed to
		/// each new period as its area.
		/// </summary>
		double farmSize;
		public bool DoesExist;

		public string BudgetName
		{
			get
			{
				return budgetName;
			}
		}

		public FeedBudget(long pEnterpriseID)
		{
			enterpriseID=pEnterpriseID;
		}
		
		/// <summary>
		/// Replaces cowTables on each call, so repeated calls reload the herd tables rather than
		/// appending to them.
		/// </summary>
		public void LoadBreedingStockData()
		{
			cowTables=new System.Collections.ArrayList();
			DatabaseInteraction.DataAccess da=new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, "Herd");
			for (int i=0; i<da.ds.Tables[0].Rows.Count;i++)
			{
				long internalHerdID=(long) da.ds.Tables[0].Rows[i]["InternalHerdID"];
				LifecycleManager.BreedingEventList bel=new LifecycleManager.BreedingEventList();
				DataTable dt=bel.FastListHerdBreedingInfo(internalHerdID);
				cowTables.Add(dt);
			}
		}
		
		public FeedBudget(long pEnterpriseID, DateTime pStart, DateTime pEnd, int pDays, string pBudgetName, bool pIsPoundsAcres)
		{
			enterpriseID=pEnterpriseID;
			start=pStart;
			end=pEnd;
			days=pDays;
			budgetName=pBudgetName;
			
			FieldRecordManager.Field f=new FieldRecordManager.Field();
			DatabaseInteraction.DataAccess da=new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, "Field");
			DataTable dt=da.ds.Tables[0];
			// Only fields whose FieldControl check passes for the budget's start year add to
			// farmSize; pIsPoundsAcres picks acres, otherwise hectares.
			for (int i=0; i<dt.Rows.Count; i++)
			{
				long internalFieldID=(long) dt.Rows[i]["InternalFieldID"];
				FieldControl fc=new FieldControl(internalFieldID, pStart.Year.ToString());
				if (fc.CheckControl())
				{
					if (pIsPoundsAcres)
					{
						farmSize+=f.GetSize(internalFieldID, eSizeUnitType.Acres);
					}
					else
					{
						farmSize+=f.GetSize(internalFieldID, eSizeUnitType.Hectares);
					}
				}
				
			}
			LoadBreedingStockData();
		}
		#endregion
		#region Viewing
		public System.Collections.ArrayList ListExisting()
		{
			System.Collections.ArrayList existing=new System.Collections.ArrayList();
			DatabaseInteraction.DataAccess da=new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, "FeedBudgetPeriod");
			
			for(int i=0; i<da.ds.Tables[0].Rows.Count;i++)
			{
				string name=da.ds.Tables[0].Rows[i]["BudgetName"].ToString().Trim();
				// Keeps names distinct in first-seen order, since a stored budget has one row per
				// period and so repeats its name.
				if (!existing.Contains(name))
				{
					existing.Add(name);
				}
			}
			return existing;
		}
		
		private void formatForDisplay(ref DataTable dt)
		{
			dt.Columns.Add("PeriodStartText", typeof(string));
			dt.Columns.Add("PeriodEndText", typeof(string));
			dt.Columns.Add("DaysText", typeof(string));
			for (int i=0; i<dt.Rows.Count; i++)
			{
				// Whole days between PeriodStart and PeriodEnd; a period starting on the 1st and
				// ending on the 11th of a month shows "10".
				dt.Rows[i]["DaysText"]=((DateTime) dt.Rows[i]["PeriodEnd"]-(DateTime) dt.Rows[i]["PeriodStart"]).Days.ToString();
				dt.Rows[i]["PeriodStartText"]=((DateTime) dt.Rows[i]["PeriodStart"]).ToShortDateString();
				dt.Rows[i]["PeriodEndText"]=((DateTime) dt.Rows[i]["PeriodEnd"]).ToShortDateString();
			}
		}

		
		public DataTable LoadExisting(string pBudgetName)
		{
			// Remembers the name as this object's current budget.
			budgetName=pBudgetName;
			DatabaseInteraction.DataAccess da=new DatabaseInteraction.DataAccess();
			
				// Doubling single quotes keeps a name such as Farm's plan inside the quoted filter
				// as Farm''s plan; a null name becomes an empty string.
				string filter=string.Format("BudgetName = '{0}'", (pBudgetName ?? "").Replace("'", "''"));
			
			
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, filter, "FeedBudgetPeriod");
			DataTable dt=da.ds.Tables[0];
			formatForDisplay(ref dt);
			return dt;
		}
		
		public void DeleteExisting(string pBudgetName)
		{
			DatabaseInteraction.DataAccess da=new DatabaseInteraction.DataAccess();
			
				string filter=string.Format("BudgetName = '{0}'", (pBudgetName ?? "").Replace("'", "''"));
			
			da.ClearDatabaseTable("EnterpriseID", enterpriseID, "FeedBudgetPeriod", filter);
		}

		/// <summary>
		/// Counts young stock by age from every herd listing, then classifies each cow row in
		/// cowTables by breeding stage and by its due, done and dry dates relative to pRefDate.
		/// </summary>
		public void GetNumCows(DateTime pRefDate, out int pMilking, out int pDry, out int pHeifer, out int pCalves, out int pYearlings)
		{
			pMilking=0;
			pDry=0;
			pHeifer=0;
			pCalves=0;
			pYearlings=0;
			
			DatabaseInteraction.DataAccess da=new DatabaseInteraction.DataAccess();
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, "Herd");
			for (int i=0; i<da.ds.Tables[0].Rows.Count;i++)
			{
				AnimalManager.Herd herd=new AnimalManager.Herd((long) da.ds.Tables[0].Rows[i]["InternalHerdID"]);
				DataView animals=new DataView(herd.ListHerd(pRefDate, false));
				
				for (int j=0; j<animals.Count; j++)
				{
					DateTime dob=(DateTime) animals[j]["DateOfBirth"];
					// Age bands: under 365 days is a calf, 365 to 729 days is a yearling, and
					// older animals add to neither count; 400 days old gives a yearling.
					if ((pRefDate-dob).Days<365.0)
					{
						pCalves++;
					}
					else if ((pRefDate-dob).Days<2*365.0)
					{
						pYearlings++;
					}
				}
			}
			
			
			for (int i=0; i<cowTables.Count; i++)
			{
				DataView cows=new DataView((DataTable) cowTables[i]);
				for (int j=0; j<cows.Count; j++)
				{
					DateTime due=new DateTime(0);
					DateTime done=new DateTime(0);
					DateTime drydate=new DateTime(0);

					
					// A missing or non-date value such as DBNull makes the cast throw, so the
					// variable keeps the DateTime(0) sentinel that later tests treat as unset.
					try
					{
						due=(DateTime) cows[j]["BirthDue"];
					}
					catch {}
					
					try
					{
						done=(DateTime) cows[j]["BirthDone"];
					}
					catch {}
					
					try
					{
						drydate=(DateTime) cows[j]["DueDryDate"];
					}
					catch {}
					
					
	
					// A heifer counts as milking once its due date has passed, as dry once its dry
					// date has passed, and otherwise as a heifer.
					if (cows[j]["BreedingStageText"].ToString().Trim()=="Heifer")
					{
						if (due<pRefDate && due!=new DateTime(0))
						{
							pMilking++;
						}
						else if (drydate<pRefDate && drydate!=new DateTime(0))
						{
							pDry++;
						}
						else
						{
							pHeifer++;
						}

					}
					else if(cows[j]["BreedingStageText"].ToString().Trim()=="1")
					{
						// Stage "1" counts as a heifer only while BirthDone is after pRefDate;
						// otherwise the row adds to no count.
						if (done>pRefDate)
						{
							pHeifer++;
						}
						
					}
					else if ((int) cows[j]["BreedingState"] ==5 && due<pRefDate)
					{
						// Reached when BreedingState is 5 and BirthDue is before pRefDate; an
						// unset BirthDue (DateTime(0)) also compares as before.
						pDry++;
					}
					else if (drydate<pRefDate && drydate!= new DateTime(0) && due>pRefDate)
					{
						// Dry when the dry date has passed but the birth is still due after
						// pRefDate.
						pDry++;
					}
					else
					{
						// Every cow not matched above counts as milking.
						pMilking++;
					}
				}
				
			}
		}
		
		/// <summary>
		/// Moves the start field forward as it goes, so a second call on the same object creates
		/// nothing. A 25-day span with days=10 gives periods 1, 2 and 3, the last running 5 days
		/// past end.
		/// </summary>
		public void CreateNew()
		{	

			System.Collections.ArrayList ups=new System.Collections.ArrayList();
			int periodNo=0;
			while (start<end)
			{
				periodNo++;
				int milkingCows;
				int dryCows;
				int heiferCows;
				int lactatingCalves;
				int lactatingYearlings;
				
				FeedBudgetPeriod up=new FeedBudgetPeriod(enterpriseID, start, start.AddDays(days), budgetName, periodNo);
				// An existing period with the same name and number is only logged; it is still
				// counted and added.
				if (up.DoesExist)
				{
					ErrorLog al=new ErrorLog(new Exception(), "Trying to recreate existing FeedB");
				}
				// Stock is counted at the period's end date, not its start.
				GetNumCows(start.AddDays(days), out milkingCows, out dryCows, out heiferCows, out lactatingCalves, out lactatingYearlings);
				up.SetDefaultValues(farmSize, milkingCows, dryCows);
				ups.Add(up);
				start=start.AddDays(days);
			}
			
			DatabaseInteraction.DataAccess da=new DatabaseInteraction.DataAccess();
			// Every period is inserted inside one transaction, committed only after the last
			// insert.
			da.StartTransaction();
			for (int i=0; i<ups.Count; i++)
			{
				((FeedBudgetPeriod) ups[i]).AddToDatabaseTransaction(da);
			}
			da.CommitTransaction();
		}
		#endregion
	}
}
