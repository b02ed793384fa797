using System;
using System.Data;
using DatabaseInteraction;
using IDManagement;
using Utilities;

namespace ExternalInterfaceManager
{
	/// <summary>
	/// Requests to the BCMS agent that reads what the CTS web services do not give (an animal's movements, the herd's
	/// free tags, its calving history) from the BCMS web site. Each request is a row of table AARequest; the agent
	/// answers it by setting State to answered and Answer to what it read. A request is made once and answered later.
	/// </summary>
	public class AARequest
	{
		private const int REQUEST_MOVE_IN = 1;
		private const int REQUEST_MOVE_OFF = 2;
		private const int REQUEST_TAGS = 3;
		private const int REQUEST_CALVING_HISTORY = 4;

		private const int STATE_OUTSTANDING = 0;
		private const int STATE_ANSWERED = 1;

		private long internalHerdID;

		public AARequest(long pInternalHerdID)
		{
			internalHerdID = pInternalHerdID;
		}

		/// <summary>
		/// Fill MoveDate and FromTo of each animal (NationalID) from its answered request, the answer being
		/// "date,from or to"; request the ones not asked yet. True when every animal's movement was answered.
		/// </summary>
		public bool RequestMovementInformation(ref DataTable pTable, bool pIn, bool pSearchMarket)
		{
			int type = pIn ? REQUEST_MOVE_IN : REQUEST_MOVE_OFF;
			DataView requests = new DataView(listRequests(type));
			bool allAnswered = true;

			foreach (DataRow row in pTable.Rows)
			{
				string nationalID = row["NationalID"].ToString().Trim();
				requests.RowFilter = string.Format("NationalID = '{0}'", nationalID.Replace("'", "''"));
				if (requests.Count == 0)
				{
					addRequest(type, nationalID, pSearchMarket);
					allAnswered = false;
				}
				else if ((int)requests[0]["State"] != STATE_ANSWERED)
				{
					allAnswered = false;
				}
				else
				{
					string[] answer = requests[0]["Answer"].ToString().Split(',');
					if (pTable.Columns.Contains("MoveDate"))
					{
						row["MoveDate"] = DateTime.Parse(answer[0].Trim(), SystemConstants.CULTURE);
					}
					if (answer.Length > 1 && pTable.Columns.Contains("FromTo"))
					{
						row["FromTo"] = answer[1].Trim();
					}
				}
			}
			return allAnswered;
		}

		/// <summary>
		/// The number of births in the herd's answered calving history (one line a calf); requests it when not asked yet
		/// </summary>
		public bool ParseCalvingHistory(out int pNoOfBirths)
		{
			pNoOfBirths = 0;
			string answer;
			if (!getAnswer(REQUEST_CALVING_HISTORY, out answer))
			{
				return false;
			}
			foreach (string line in answer.Split('\n'))
			{
				if (line.Trim() != "")
				{
					pNoOfBirths++;
				}
			}
			return true;
		}

		/// <summary>
		/// The herd's free tags, one a line: requests them when not asked yet and waits up to a minute for the answer
		/// (BCMS.GetFreeTags clears the request once it has read it)
		/// </summary>
		public string RequestBCMSTags()
		{
			string answer;
			for (int wait = 0; !getAnswer(REQUEST_TAGS, out answer) && wait < 120; wait++)
			{
				System.Threading.Thread.Sleep(500);
			}
			return answer;
		}

		public void ClearOutStandingMovements(bool pIn, DataAccess pDa)
		{
			pDa.ClearDatabaseTableTransaction("InternalHerdID", internalHerdID, "AARequest",
				string.Format("RequestType = {0}", pIn ? REQUEST_MOVE_IN : REQUEST_MOVE_OFF));
		}

		public void ClearOutStandingTags()
		{
			DataAccess da = new DataAccess();
			da.ClearDatabaseTable("InternalHerdID", internalHerdID, "AARequest", string.Format("RequestType = {0}", REQUEST_TAGS));
		}

		private bool getAnswer(int pType, out string pAnswer)
		{
			pAnswer = "";
			DataTable requests = listRequests(pType);
			if (requests.Rows.Count == 0)
			{
				addRequest(pType, "", false);
				return false;
			}
			if ((int)requests.Rows[0]["State"] != STATE_ANSWERED)
			{
				return false;
			}
			pAnswer = requests.Rows[0]["Answer"].ToString();
			return true;
		}

		private DataTable listRequests(int pType)
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, string.Format("RequestType = '{0}'", pType), "AARequest");
			return da.ds.Tables[0];
		}

		private void addRequest(int pType, string pNationalID, bool pSearchMarket)
		{
			IDManager idManager = new IDManager("AARequestID");
			SqlStringBuilder ssb = new SqlStringBuilder(eSqlStringType.Insert);
			ssb.AddNameValue("AARequestID", idManager.CurrentID);
			ssb.AddNameValue("InternalHerdID", internalHerdID);
			ssb.AddNameValue("RequestType", pType);
			ssb.AddNameValue("NationalID", pNationalID);
			ssb.AddNameValue("SearchMarket", pSearchMarket ? 1 : 0);
			ssb.AddNameValue("DateRequested", DateTime.Now);
			ssb.LastNameValue("State", STATE_OUTSTANDING);
			DataAccess da = new DataAccess();
			da.InsertRow(string.Format("INSERT INTO [AARequest] ({0}) VALUES ({1})", ssb.Columns, ssb.Values), false);
		}
	}
}
