/*
 * Gives admin and read access to member news items. Write methods run only when the instance came
 * from the admin constructor; otherwise they log an error and write nothing. Writes go through
 * NewsItem, except deletion, which works on the tables directly. Each read opens its own
 * DataAccess and returns its DataSet, view or row.
 */
using System;
using System.Data;
using DatabaseInteraction;
using System.Collections;
using Utilities;

namespace UserManager
{
	public class MemberNews
	{
		private long adminUserID;
		/// <summary>
		/// Set to true only by the admin constructor, after the CheckAdmin call returns; it gates
		/// every write method.
		/// </summary>
		private bool isAdmin;

		public MemberNews()
		{
			isAdmin = false;
		}

		public MemberNews(long pAdminUserID)
		{
			adminUserID = pAdminUserID;
			AlreTia.AdminSecurity.CheckAdmin(adminUserID);
			isAdmin = true;
		}

		public void DeleteNewsItem(long pNewsItemID)
		{
			if (isAdmin)
			{
				DataAccess da = new DataAccess();
				// Link rows in NewsToInterestArea are cleared first; the MemberNews row is then
				// loaded and passed through CheckSingleRow before it is deleted.
				da.ClearDatabaseTable("NewsItemID", pNewsItemID, "NewsToInterestArea");
				da.LoadDatabaseTable("NewsItemID", pNewsItemID, "MemberNews");
				da.CheckSingleRow(string.Format("Viewing news Item with ID {0}", pNewsItemID));
				da.DeleteSingleRow("NewsItemID", pNewsItemID, "MemberNews");
			}
			else
			{
				Exception ex = new Exception();
				string txt = string.Format("Instance not initialised for admin task ");
				new ErrorLog(ex, txt);
			}

		}

		/// <summary>
		/// Builds a NewsItem holding only the ID, so Update supplies every other column value from
		/// these arguments.
		/// </summary>
		public void UpdateNewsItem(long pNewsItemID, string pHeadline, string pAbstract, string pDetails, string pDetails2, string pNewsDate, ArrayList pInterestAreas)
		{
			if (isAdmin)
			{
				NewsItem ni = new NewsItem(pNewsItemID);
				ni.Update(pHeadline, pAbstract, pDetails, pDetails2, pNewsDate, pInterestAreas);
			}
			else
			{
				Exception ex = new Exception();
				string txt = string.Format("Instance not initialised for admin task ");
				new ErrorLog(ex, txt);
			}
			
		}

		public void AddNewsItem(string pHeadline, string pAbstract, string pDetails, string pDetails2, string pNewsDate, ArrayList pInterestAreas)
		{
			if (isAdmin)
			{
				NewsItem ni = new NewsItem(pHeadline, pAbstract, pDetails, pDetails2, pNewsDate, pInterestAreas);
				ni.AddToDatabase();
			}
			else
			{
				Exception ex = new Exception();
				string txt = string.Format("Instance not initialised for admin task ");
				new ErrorLog(ex, txt);
			}
		}

		/// <summary>
		/// Builds an OR filter on the joined link table; for example {2, 7} gives "B.InterestArea =
		/// '2' OR B.InterestArea = '7'".
		/// </summary>
		public DataSet ListNewsItems(int[] pInterestAreas)
		{
			string str = "";
			int i = 0, val = 0;			

			// An empty array is logged here, but the code then goes on to read element 0.
			if (pInterestAreas.Length == 0)
			{
				Exception ex = new Exception();
				string txt = string.Format("No interest areas specified");
				new ErrorLog(ex, txt);
			}

			val = pInterestAreas[0];
			str = string.Format("B.InterestArea = '{0}'", val.ToString());

			for (i = 1; i < pInterestAreas.Length; i++)
			{
				val = pInterestAreas[i];
				str = str + string.Format(" OR B.InterestArea = '{0}'", val.ToString());
			}

			DataAccess da = new DataAccess();
			// Joins MemberNews to NewsToInterestArea on NewsItemID and applies the filter built
			// above.
			da.LoadJoinDatabaseTable("NewsItemID", "MemberNews", "NewsToInterestArea", str);	
			
			return da.ds;
		}

		public DataSet ListUsersNewsItems(long pInternalUserID)
		{
			DataAccess da = new DataAccess();
			// Collects the user's interest area IDs from UserToInterestArea. A user with no rows
			// gives an empty array, which reaches the empty-array case in ListNewsItems.
			da.LoadDatabaseTable("InternalUserID", pInternalUserID, "UserToInterestArea");
			DataTable dt = da.ds.Tables[0];
			int[] areas = new int[dt.Rows.Count];
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				areas[i] = (int)dt.Rows[i]["InterestArea"];
			}
			return ListNewsItems(areas);
		}

		public DataSet ListNewsItems()
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("MemberNews");
			
			return da.ds;
		}

		public DataView ListPublicNewsItems()
		{
			// Passes a one-element area list, and the result is sorted newest first by DatePosted.
			int[] nums = {5};
			DataSet ds = ListNewsItems(nums);

			DataView dv = new DataView(ds.Tables[0]);
			dv.Sort = "DatePosted DESC";

			return dv;
		}

		public string ViewNewsDetails(long pNewsItemID)
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("NewsItemID", pNewsItemID, "MemberNews");
			// CheckSingleRow runs before Rows[0] is read, with a message naming the ID.
			da.CheckSingleRow(string.Format("Viewing news Item with ID {0}", pNewsItemID));

			return da.ds.Tables[0].Rows[0]["Details"].ToString();
		}

		public DataRow ViewNewsItem(long pNewsItemID)
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("NewsItemID", pNewsItemID, "MemberNews");
			da.CheckSingleRow(string.Format("Viewing news Item with ID {0}", pNewsItemID));

			//Now Add In The Interest Areas
			da.ds.Tables[0].Columns.Add("InterestAreaList", typeof(ArrayList));
			IDManagement.ListManager lmia = new IDManagement.ListManager("InterestAreas"); 
			DataAccess da2 = new DataAccess();
			da2.LoadDatabaseTable("NewsItemID", pNewsItemID, "NewsToInterestArea");
			DataTable dt = da2.ds.Tables[0];
			ArrayList a1 = new ArrayList();
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				a1.Add(lmia.GetName(dt.Rows[i]["InterestArea"].ToString()));
			}
			// The list is stored only in the first row, the one CheckSingleRow has checked.
			da.ds.Tables[0].Rows[0]["InterestAreaList"] = a1;

			return da.ds.Tables[0].Rows[0];
		}

	}
}
