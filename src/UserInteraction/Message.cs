using System;
using System.Data;
using Utilities;

namespace UserInteraction
{
	/// <summary>
	/// A Class For Storing Messages On A Message Board
	/// </summary>
	public class Message
	{
		private long internalUserID, messageID;
		private string subject, text;
		private DateTime postDate;

		private int interestArea, groupSpecific;
		private long parentMessageID;
		private int blocked;

		#region Constructors

		/// <summary>
		/// Constructor For A Blank Message Object
		/// </summary>
		public Message()
		{
			groupSpecific = 0;
		}

		/// <summary>
		/// Constructor For An Existing Message Object
		/// </summary>
		/// <param name="pMessageID">The Unique Number Of The Message</param>
		public Message(long pMessageID)
		{
			messageID = pMessageID;
			groupSpecific = 0;
		}

		/// <summary>
		/// Constructor For An Existing Message Object (Defines Type)
		/// </summary>
		/// <param name="pMessageID">The Unique Number Of The Message</param>
		public Message(long pMessageID, int pGroupSpecific)
		{
			messageID = pMessageID;
			groupSpecific = pGroupSpecific;
		}

		/// <summary>
		/// Constructor For A Blank Message Object (Defines Type)
		/// </summary>
		public Message(int pGroupSpecific)
		{
			groupSpecific = pGroupSpecific;
		}

		public Message(long pParentMessageID, long pInternalUserID, string pSubject, string pText, string pInterestArea, int pGroupSpecific)
		{
			subject = pSubject;
			text = pText;

			IDManagement.IDManager idm = new IDManagement.IDManager("MessageID");
			messageID = idm.CurrentID;

			IDManagement.ListManager lm = new IDManagement.ListManager("MessageInterestAreas");
			interestArea = lm.GetItemID(pInterestArea);

			internalUserID = pInternalUserID;
			groupSpecific = pGroupSpecific;
			postDate = DateTime.Now;
			parentMessageID = pParentMessageID;

			if (parentMessageID >= messageID)
			{
				Exception ex = new Exception();
				string txt = string.Format("Parent MessageID {0} greater than main message ID {1}", parentMessageID, messageID);
				new ErrorLog(ex, txt);
			}
			blocked = 0;
		}
		#endregion

		#region General Functions

		/// <summary>
		/// Formats The DataTable For Viewing. Adding Extra Columns
		/// </summary>
		/// <param name="dt">A Datatable Of Messages</param>
		private void formatForDisplay(ref DataTable dt)
		{
			dt.Columns.Add("FullNameText", typeof(string));
			dt.Columns.Add("ReplyCountText", typeof(string));
			dt.Columns.Add("InterestAreaText", typeof(string));
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				long val = (long)dt.Rows[i]["MessageID"];
				int ia = (int)dt.Rows[i]["InterestArea"];
				Message m1 = new Message(val, groupSpecific);
				DataTable dt2 = m1.GetChildMessages();
				IDManagement.ListManager lm = new IDManagement.ListManager("MessageInterestAreas"); 
				dt.Rows[i]["InterestAreaText"] = lm.GetName(ia.ToString().Trim());
				dt.Rows[i]["ReplyCountText"] = dt2.Rows.Count.ToString();
				dt.Rows[i]["FullNameText"] = string.Format("{0} {1}", dt.Rows[i]["FirstName"].ToString().Trim(), dt.Rows[i]["SecondName"].ToString().Trim());
			}
		}

		/// <summary>
		/// Escapes Text For Use Inside A LIKE Row Filter
		/// </summary>
		private static string escapeFilterText(string pText)
		{
			if (string.IsNullOrEmpty(pText))
			{
				return pText;
			}
			return pText.Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]").Replace("'", "''");
		}
		#endregion

		#region Database functions

		/// <summary>
		/// Adds A Message To The Database
		/// </summary>
		public void AddToDatabase()
		{
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			writeToDatabase(true, da, false);
		}

		/// <summary>
		/// Writes To The Database
		/// </summary>
		/// <param name="pNewEntry">A True/False flag to determine if its a new database entry or an update of
		/// an existing one</param>
		/// <param name="pDa">The DataAccess object containing the database connections and transactional queries</param>
		/// <param name="pTransaction">True/False flag to determine if a transaction is currently in place
		/// (the DataAccess object is passed in by another process)</param>
		private void writeToDatabase(bool pNewEntry, DatabaseInteraction.DataAccess pDa, bool pTransaction)
		{
			DatabaseInteraction.SqlStringBuilder ssb;

			//For If We Are Adding A Record
			ssb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);

			ssb.AddNameValue("MessageID", messageID);
			ssb.AddNameValue("ParentMessageID", parentMessageID);
			ssb.AddNameValue("Subject", subject);
			ssb.AddNameValue("Text", text);
			ssb.AddNameValue("InternalUserID", internalUserID);
			ssb.AddNameValue("Blocked", blocked);
			ssb.AddNameValue("InterestArea", interestArea);
			ssb.AddNameValue("GroupSpecific", groupSpecific);
			ssb.LastNameValue("PostDate", postDate);

			string qry = string.Format("INSERT INTO Message ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
			pDa.InsertRow(qry, pTransaction);
		}

		/// <summary>
		/// Returns A View Of A Single Message
		/// </summary>
		/// <returns>A View Of A Message</returns>
		public DataRow ViewMessage()
		{
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			da.LoadJoinDatabaseTable("InternalUserID", "A.MessageID", messageID, "Message", "User", "");
			DataTable dt = da.ds.Tables[0];

			formatForDisplay(ref dt);

			return dt.Rows[0];
		}

		/// <summary>
		/// Returns A View Of Messages Based On Search Criteria
		/// </summary>
		/// <param name="pField1">Table Field</param>
		/// <param name="pText1">Search For</param>
		/// <param name="pField2">Table Field</param>
		/// <param name="pText2">Search For</param>
		/// <returns></returns>
		public DataView SearchMessages(string pField1, string pText1, string pField2, string pText2)
		{
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			int i = 0;

			da.LoadJoinDatabaseTable("InternalUserID", "A.Blocked", i, "Message", "User", "");
			DataTable dt = da.ds.Tables[0];
			formatForDisplay(ref dt);
			DataView dv = new DataView(dt);

			string rowFilter = string.Format("({0} LIKE '*{1}*') OR ({2} LIKE '*{3}*')", pField1, escapeFilterText(pText1), pField2, escapeFilterText(pText2));
			
			dv.RowFilter = rowFilter;
			dv.Sort = "PostDate DESC";

			return dv;
		}

		/// <summary>
		/// A Treeview Display Of Messages
		/// </summary>
		/// <param name="pInterestArea">Which Interest Area The Group Is Based On</param>
		/// <returns>A DataTable Of Messages For The User To View</returns>
		public static DataTable DefaultDisplay(int pInterestArea, int pGroupSpecific)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("Title", typeof(string));
			dt.Columns.Add("Person", typeof(string));
			dt.Columns.Add("Date", typeof(string));
			dt.Columns.Add("ID", typeof(string));
			dt.Columns.Add("Indents", typeof(int));
			loadNextLevel(0, ref dt, 0, pInterestArea, pGroupSpecific);

			return dt;
		}

		/// <summary>
		/// Moves Down To A Level Of A Message Tree
		/// </summary>
		/// <param name="pMessageID">Int For Starting Point</param>
		/// <param name="pDt">Entire DataTable</param>
		/// <param name="pCurIndent">Int For Indent Level</param>
		/// <param name="pInterestArea">Which InterestArea The Group Is Based On</param>
		private static void loadNextLevel(long pMessageID, ref DataTable pDt, int pCurIndent, int pInterestArea, int pGroupSpecific)
		{
			Message m1 = new Message(pMessageID, pGroupSpecific);
			DataView dv = new DataView(m1.GetChildMessages());
			dv.Sort = "PostDate DESC";

			for (int i = 0; i < dv.Count; i++)
			{
				long val = (long)dv[i]["MessageID"];
				if (pInterestArea == (int)dv[i]["InterestArea"] || pInterestArea == 0)
				{
					DataRow dr = pDt.NewRow();
					dr["ID"] = val.ToString();
					dr["Title"] = dv[i]["Subject"].ToString().Trim();
					dr["Person"] = string.Format("{0} {1}", dv[i]["FirstName"].ToString().Trim(), dv[i]["SecondName"].ToString().Trim());
					dr["Date"] = ((DateTime)dv[i]["PostDate"]).ToShortDateString();
					dr["Indents"] = pCurIndent;
					pDt.Rows.Add(dr);
				}
				loadNextLevel(val, ref pDt, pCurIndent + 1, pInterestArea, pGroupSpecific);
			}
		}

		/// <summary>
		/// Retrieves Child Messages From The Current Message
		/// </summary>
		/// <returns>A DataTable Of Messages</returns>
		public DataTable GetChildMessages()
		{
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			string condition = string.Format("and Blocked = '0' and GroupSpecific = {0}", groupSpecific);
			da.LoadJoinDatabaseTable("InternalUserID", "ParentMessageID", messageID, "Message", "User", condition);
			DataTable dt = da.ds.Tables[0];

			formatForDisplay(ref dt);

			return dt;
		}
		#endregion
	}
}
