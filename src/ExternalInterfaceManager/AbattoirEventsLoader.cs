/*
 * Downloads a POP3 mailbox and turns processor kill-report e-mails into rows of an in-memory
 * DataTable. connectAndGetStat logs in and reads the STAT reply. LoadLatest then retrieves every
 * message and, for the ABP processor type, hands each to appendABPDataSet, which walks the HTML
 * table cells by string search. ClearMailBox is a separate call that deletes all messages. Rows
 * and the list of seen national IDs live on the instance, so they build up across messages and
 * across repeated LoadLatest calls.
 */
using System;
using System.Collections;
using System.Data;

using Pop3Reader;
using Utilities;

namespace ExternalInterfaceManager
{
	public class AbattoirEventsLoader
	{
		/// <summary>
		/// Each data row reads eight cells into columns 0 to 7, KillNo through Weight. Notes is
		/// never filled by the cell loop, and Date is set separately.
		/// </summary>
		private const int MAX_ABP_ITEM_NO = 8;
		private const int MAX_ABP_ROW_NO = 100;
		private const string ABP_SOURCE_ADDRESS = "from: livestockinfo@processor.example";
		private const string ABP_KILL_DATE_TAG = "kill date";

		public const string POP_SERVER = "mail.jaldezo.com";

		private DataTable listTable;
		/// <summary>
		/// Holds the NationalID values already added, so an animal that appears in several e-mails
		/// or loads gives only one row.
		/// </summary>
		private ArrayList alreadyAdded;

		/// <summary>
		/// Constructor
		/// </summary>
		public AbattoirEventsLoader()
		{
			listTable = new DataTable();
			listTable.Columns.Add("KillNo", typeof(string));
			listTable.Columns.Add("NationalID", typeof(string));
			listTable.Columns.Add("Grade", typeof(string));
			listTable.Columns.Add("Origin", typeof(string));
			listTable.Columns.Add("Group", typeof(string));
			listTable.Columns.Add("Breed", typeof(string));
			listTable.Columns.Add("Age", typeof(string));
			listTable.Columns.Add("Weight", typeof(string));
			listTable.Columns.Add("Notes", typeof(string));
			listTable.Columns.Add("Date", typeof(string));

			alreadyAdded = new ArrayList();
		}

		public bool ClearMailBox(string pUsername, string pPassword, string pPop3Server)
		{
			int nummessages, mailSize;
			POP3 pop;
			if (!connectAndGetStat(out pop, out nummessages, out mailSize, pUsername, pPassword, pPop3Server))
			{
				return false;
			}
			if (nummessages == 0)
			{
				return true;
			}

			for (int i=0; i<nummessages ; i++)
			{
				// POP3 message numbers start at 1, hence i+1. Under POP3, DELE only marks a
				// message, and the deletions take effect at the QUIT that follows.
				pop.Dele(i+1);
			}
			pop.Quit();

			return true;
		}
		/// <summary>
		/// Returns false only when the login reply is "-ERR". When the mailbox is empty, or the
		/// count is 0, the session is already closed on return, so callers must not use pop3
		/// further.
		/// </summary>
		private bool connectAndGetStat(out POP3 pop3, out int numMessages, out int mailSize, string pUsername, string pPassword, string pPop3Server)
		{
			string stat;
			string[] splitstat = new string[3];
			char[] seperator = new char[] {' '};

			pop3 = new POP3();
			numMessages = 0;
			mailSize = 0;

			//Connect to POP3 using username and password (USER and PASS)
			if (pop3.DoConnect(pPop3Server, 110, pUsername, pPassword)=="-ERR")
			{
				pop3.Quit();
				return false;
			}
			//Stat the POP3 class
			stat = pop3.GetStat();
			// A STAT reply holding "0 0" means no messages and no size, so the counts stay 0.
			if(stat.IndexOf("0 0") != -1)
			{
				//Quit the session if no new messages
				pop3.Quit();
				return true;
			}
			//split the stat into number of messages and mail size
			splitstat = stat.Split(seperator);
			if (splitstat.Length == 0)
			{
				new ErrorLog(new Exception(), "Stat string is empty");
			}
			// The reply is split on spaces, so "+OK 3 4200" gives three messages and a mailSize of
			// 4200 bytes.
			numMessages = int.Parse(splitstat[1]);
			mailSize = int.Parse(splitstat[2]);

			if (numMessages == 0)
			{
				pop3.Quit();
			}
			return true;
		}
		/// <summary>
		/// Returns false only when the connection fails. pList is always a view over the shared
		/// listTable, so it may still show rows from earlier calls.
		/// </summary>
		public bool LoadLatest(string pUsername, string pPassword, string pPop3Server, eBeefProcessorType pProcessorName, string pProducerCode, out DataView pList)
		{
			int nummessages, mailSize;
			POP3 pop;
			if (!connectAndGetStat(out pop, out nummessages, out mailSize, pUsername, pPassword, pPop3Server))
			{
				pList = new DataView(listTable);
				return false;
			}
			if (nummessages == 0)
			{
				pList = new DataView(listTable);
				return true;
			}

			// The mailbox size limit is one million bytes, and going over it is reported through
			// ErrorLog.
			if (mailSize > 1000000)
			{
				pop.Quit();
				new ErrorLog(new Exception(), "Mailbox too big " + mailSize);
			}
			ArrayList messages = new ArrayList();
			for (int i=0; i<nummessages ; i++)
			{
				messages.Add(pop.Retr(i+1));
			}
			pop.Quit();
			
			// Messages are fetched for any processor type, but only ABP messages are decoded into
			// rows. For other types the view is returned unchanged.
			if (pProcessorName == eBeefProcessorType.ABP)
			{
				decodeABPEmails(messages, pProducerCode);
			}
			pList = new DataView(listTable);
			return true;
		}
		private void decodeABPEmails(ArrayList pMessages, string pProducerCode)
		{
			for (int i=0; i<pMessages.Count; i++)
			{
				string message = (string)pMessages[i];
				checkABPProducer(message, pProducerCode);
				appendABPDataSet(message);
			}
		}

		/// <summary>
		/// Scans one message forward with a single position, pos. Each search begins at or after
		/// the last match, so the order of the searches must follow the layout of the e-mail's
		/// tables. Each failed search is reported through ErrorLog with a short code.
		/// </summary>
		private void appendABPDataSet(string pMessage)
		{
			int pos = 0;
			int strStart, strEnd, end;
			int row = 0;
			int item=0;
			DataRow newRow;
			string killDate = "";
			string error = "Bad ABP Mail structure";

			//find end of the header tab table
			pos = pMessage.ToLower().IndexOf(TAGS.TAB_START_TAG, pos);
			if (pos == -1)
			{
				new ErrorLog(new Exception(), error + " 1e");
			}
			// Moving past the match makes the next IndexOf find the following tag rather than the
			// same one again.
			pos++;
			//do it twice
			pos = pMessage.ToLower().IndexOf(TAGS.TAB_START_TAG, pos);
			if (pos == -1)
			{
				new ErrorLog(new Exception(), error + " 1e2");
			}
			pos++;

			//find and decode the kill date
			pos = pMessage.ToLower().IndexOf(ABP_KILL_DATE_TAG, pos);
			if (pos == -1)
			{
				new ErrorLog(new Exception(), error + ":1a " + pMessage);
			}
			pos++;
			pos = pMessage.ToLower().IndexOf(TAGS.CELL_START_TAG_OPEN, pos);
			if (pos == -1)
			{
				new ErrorLog(new Exception(), error + " 1b");
			}
			pos++;
			pos = pMessage.ToLower().IndexOf("black'>", pos);
			if (pos == -1)
			{
				new ErrorLog(new Exception(), error + " 1c");
			}
			// Seven is the length of "black'>", so the value starts just after that text and runs
			// to the next "<".
			strStart = pos + 7;
			pos = pMessage.ToLower().IndexOf("<", pos);
			if (pos == -1)
			{
				new ErrorLog(new Exception(), error + " 1d");
			}
			strEnd = pos;
			killDate = pMessage.Substring(strStart, strEnd-strStart).Trim();
			// The result is discarded. The call only checks that the kill-date text can be parsed,
			// and the text itself is stored on each row.
			DateTime.Parse(killDate);

			//skip 2 empty table cells and 1 kill date cell
			for (int i=0; i<3; i++)
			{
				// Skips three more table starts, which leaves pos at the table that holds the
				// animal rows.
				pos = pMessage.ToLower().IndexOf(TAGS.TAB_START_TAG, pos);
				if (pos == -1)
				{
					new ErrorLog(new Exception(), error + " 1 " + i);
				}
				pos++;
			}
			// end marks the close of the data table. Row starts found beyond it end the row loop.
			end = pMessage.ToLower().IndexOf(TAGS.TAB_END_TAG, pos);
			if (end == -1)
			{
				new ErrorLog(new Exception(), error + " 2");
			}

			//find start of the data row
			pos = pMessage.ToLower().IndexOf(TAGS.ROW_START_TAG_OPEN, pos);
			if (pos == -1)
			{
				new ErrorLog(new Exception(), error + " 3");
			}
			// The first two row starts after the table opening are passed over, so neither becomes
			// a data row.
			pos++;
			//do it twice
			pos = pMessage.ToLower().IndexOf(TAGS.ROW_START_TAG_OPEN, pos);
			if (pos == -1)
			{
				new ErrorLog(new Exception(), error + " 4");
			}
			pos++;
   
			//loop round looking for data rows
			while (true)
			{
				// Each further row start before end produces one DataRow.
				pos = pMessage.ToLower().IndexOf(TAGS.ROW_START_TAG_OPEN, pos);

				if (pos > end || pos == -1)
				{
					//no more rows/end of table
					break;
				}
				row++;

				//new data row
				newRow = listTable.NewRow();

				// The count includes rows later skipped as blank or duplicate.
				if (row > MAX_ABP_ROW_NO)
				{
					new ErrorLog(new Exception(), "Over max number of ABP MAIL ITEM rows: " + row);
				}

				//make sure the end tag is there
				if (pMessage.ToLower().IndexOf(TAGS.ROW_END_TAG, pos) == -1)
				{
					new ErrorLog(new Exception(), error + " 5 " + row.ToString() + pMessage);
				}

				//get each item
				for (item = 0; item < MAX_ABP_ITEM_NO; item++)
				{
					//<td
					pos = pMessage.ToLower().IndexOf(TAGS.CELL_START_TAG_OPEN, pos);
					if (pos == -1)
					{
						new ErrorLog(new Exception(), error + " 6 " + item.ToString() + ":" + row.ToString());
					}
					pos++;

					//'>'
					pos = pMessage.ToLower().IndexOf("black'>", pos);
					if (pos == -1)
					{
						new ErrorLog(new Exception(), error + " 7" + row + " " + item);
					}
					// Each cell is found by its opening tag and then "black'>". Its trimmed text
					// runs up to the next "<", and the search then moves on to the cell's end tag
					// before the next item.
					strStart = pos + 7;
					pos = pMessage.ToLower().IndexOf("<", pos);
					if (pos == -1)
					{
						new ErrorLog(new Exception(), error + " 8" + row + " " + item);
					}
					strEnd = pos;

					if (strEnd < strStart)
					{
						new ErrorLog(new Exception(), error + " 9" + row + " " + item + " " + strEnd + strStart);
					}
					newRow[item] = pMessage.Substring(strStart, strEnd-strStart).Trim();
  
					//find end of the cell
					pos = pMessage.ToLower().IndexOf(TAGS.CELL_END_TAG, pos);
					if (pos == -1)
					{
						new ErrorLog(new Exception(), error + " 10" + row + " " + item);
					}
				}

				// A NationalID cell holding only "&nbsp;" is an empty row and is not added.
				if (!(newRow[1].ToString().Trim() == "&nbsp;"))
				{
					//add the data
					if (!alreadyAdded.Contains(newRow[1]))
					{
						//need to add kill date
						newRow["Date"] = killDate;
						// Only rows with a NationalID not seen before get the kill date and are
						// appended. The ID is then recorded so later copies are skipped.
						listTable.Rows.Add(newRow);
						alreadyAdded.Add(newRow[1]);
					}
				}
			}
		}
		private void checkABPProducer(string pMessage, string pProducerCode)
		{
		}
	}
}
