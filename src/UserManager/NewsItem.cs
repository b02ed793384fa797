/*
 * Holds one member news article and its interest areas, and writes them to MemberNews and
 * NewsToInterestArea. The full constructor takes a new ID from the NewsItemID counter and turns
 * area names into IDs. Update and AddToDatabase each start a transaction on a new DataAccess, call
 * writeToDatabase and then commit. For updates, the link rows are deleted and written again.
 */
using System;
using System.Collections;
using DatabaseInteraction;
using Utilities;

namespace UserManager
{
	public class NewsItem
	{
		private long newsItemID;
		private DateTime datePosted;
		private string headline, articleAbstract, details, details2, linkType, attachmentLocation;
		/// <summary>
		/// Holds interest area IDs from the InterestAreas list, not names.
		/// </summary>
		private ArrayList interestAreas;

		public NewsItem() {}

		/// <summary>
		/// Sets only the ID; Update must then be called to fill the other fields and the area list.
		/// </summary>
		public NewsItem(long pNewsItemID)
		{
			newsItemID = pNewsItemID;
		}

		public NewsItem(string pHeadline, string pAbstract, string pDetails, string pDetails2, string pNewsDate, ArrayList pInterestAreas)
		{
			interestAreas = new ArrayList();

			IDManagement.IDManager idm = new IDManagement.IDManager("NewsItemID");
			newsItemID = idm.CurrentID;

			datePosted = Conversion.StringToDate(pNewsDate);
			headline = pHeadline;
			articleAbstract = pAbstract;
			details = pDetails;
			details2 = pDetails2;

			IDManagement.ListManager lm = new IDManagement.ListManager("InterestAreas");
			for (int i = 0; i < pInterestAreas.Count; i++)
			{
				// Each name is cast to string and turned into its ID; for example, two names give
				// two entries.
				interestAreas.Add(lm.GetItemID((string)pInterestAreas[i]));
			}
		}

		public void Update(string pHeadline, string pAbstract, string pDetails, string pDetails2, string pNewsDate, ArrayList pInterestAreas)
		{
			// The area list is rebuilt from scratch, so the stored set becomes exactly the names
			// passed in.
			interestAreas = new ArrayList();

			datePosted = Conversion.StringToDate(pNewsDate);
			headline = pHeadline;
			articleAbstract = pAbstract;
			details = pDetails;
			details2 = pDetails2;

			IDManagement.ListManager lm = new IDManagement.ListManager("InterestAreas");
			for (int i = 0; i < pInterestAreas.Count; i++)
			{
				interestAreas.Add(lm.GetItemID((string)pInterestAreas[i]));
			}

			DataAccess da = new DataAccess();
			da.StartTransaction();
			writeToDatabase(false, da, true);
			da.CommitTransaction();
		}

		public void AddToDatabase()
		{
			DataAccess da = new DataAccess();
			da.StartTransaction();
			writeToDatabase(true, da, true);
			da.CommitTransaction();
		}

		private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
			SqlStringBuilder ssb, ssb2;
			string qry;

			// Callers in this class always pass true; false is only logged.
			if (!pTransaction)
			{
				Exception ex = new Exception();
				string txt = string.Format("Needs to be written as a transaction");
				new ErrorLog(ex, txt);
			}

			if (pNewEntry)
			{
				//For If We Are Adding A Record
				ssb = new SqlStringBuilder(eSqlStringType.Insert);
			}
			else
			{
				//For If We Are Updating A Record
				ssb = new SqlStringBuilder(eSqlStringType.Update);
			}
			ssb.AddNameValue("NewsItemID", newsItemID);
			ssb.AddNameValue("DatePosted", datePosted);
			ssb.AddNameValue("Headline", headline);
			ssb.AddNameValue("Abstract", articleAbstract);
			ssb.AddNameValue("Details", details);
			ssb.AddNameValue("Details2", details2);
			// linkType and attachmentLocation are never assigned in this class, so they are
			// written as null.
			ssb.AddNameValue("LinkType", linkType);
			ssb.LastNameValue("AttachmentLocation", attachmentLocation);

			if (pNewEntry)
			{
				qry = string.Format("INSERT INTO [MemberNews] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
				pDa.InsertRow(qry, pTransaction);
			}
			else
			{
				// The SET list also includes NewsItemID, which is set to its current value.
				qry = String.Format("UPDATE [MemberNews] SET {0} WHERE NewsItemID = '{1}'", ssb.SetString, newsItemID);
				pDa.UpdateTable(qry, pTransaction, true);
			}

			if (!pNewEntry)
			{
				// Old link rows are removed inside the same transaction before the loop inserts
				// one row per area.
				pDa.ClearDatabaseTableTransaction("NewsItemID", newsItemID, "NewsToInterestArea");
			}

			for (int i = 0; i < interestAreas.Count; i++)
			{
				ssb2 = new SqlStringBuilder(eSqlStringType.Insert);

				ssb2.AddNameValue("NewsItemID", newsItemID);
				ssb2.LastNameValue("InterestArea", interestAreas[i]);

				qry = string.Format("INSERT INTO [NewsToInterestArea] ({0}) VALUES ({1})", ssb2.Columns, ssb2.Values);
				pDa.InsertRow(qry, pTransaction);
			}
		}



	}
}
