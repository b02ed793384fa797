/*
 * Handles ear-tag ordering for a herd: listing tag types by region, pricing a quantity from
 * supplier tiers, placing an order and reporting past orders. The four-argument constructor loads
 * herd and contact rows, sets the region flag from the contact's country, and picks the supplier
 * type and order email address. GetQuote and PlaceOrder then filter supplier rows by that type.
 * PlaceOrder writes the order to the herd log and emails the supplier. ShowPreviousHerdOrders
 * reads those log entries back.
 */
using System;
using System.Data;

using AnimalManager;
using DatabaseInteraction;
using Utilities;

namespace ExternalInterfaceManager
{
	public class TagOrdering
	{
		private long enterpriseID;
		private long userID;
		private long herdID;
		/// <summary>
		/// Decides the region: when true, GB tag columns are used, otherwise NI ones. It is set
		/// only by the constructors that read contact details.
		/// </summary>
		private bool isGb = false;
		private DataRow herdDetails;
		private DataRow contactDetails;
		private string orderEmailAddress;
		/// <summary>
		/// Supplier of the order. If parsing fails, it keeps the enum's default value.
		/// </summary>
		private eTagOrderType type;

		/// <summary>
		/// Sets only the contact details and region flag. This is enough for ListTagTypes, but not
		/// for quoting or ordering.
		/// </summary>
		public TagOrdering(long pUserID)
		{
			contactDetails = UserManager.User.ViewUserContact(pUserID);
			if (contactDetails["Country"].ToString().Trim() == "196")
			{
				//uk herd
				isGb = true;
			}
		}
		/// <summary>
		/// Stores only the IDs. The region flag stays false, so ListTagTypes filters on the NI
		/// column.
		/// </summary>
		public TagOrdering(long pEnterpriseID, long pUserID, long pHerdID)
		{
			enterpriseID = pEnterpriseID;
			userID = pUserID;
			herdID = pHerdID;
		}
		public DataTable ListTagTypes(int pReplacement)
		{
			string countryFilter;
			if (isGb)
			{
				countryFilter = "DEFRA";
			}
			else
			{
				countryFilter = "DARDNI";
			}
			// Selects tag types whose region column equals 1, for example "DEFRA = 1" when isGb is
			// true.
			string filter = string.Format("{0} = 1", countryFilter);

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("Replacement", pReplacement, filter, "TagTypes");
			return da.ds.Tables[0];
		}
		public TagOrdering(long pEnterpriseID, long pUserID, long pHerdID, string pTagType)
		{
			enterpriseID = pEnterpriseID;
			userID = pUserID;
			herdID = pHerdID;
			Herd herd = new Herd(herdID);
			herdDetails = herd.ViewHerd();
			contactDetails = UserManager.User.ViewUserContact(userID);
			if (contactDetails["Country"].ToString().Trim() == "196")
			{
				//uk herd
				isGb = true;
			}

			// A tag type name that does not parse is written to the error log and construction
			// continues.
			try
			{
				type = (eTagOrderType)Enum.Parse(typeof(eTagOrderType), pTagType);
			}
			catch (Exception err)
			{
				string err_message = string.Format("Error when converting tag type {0} to enum from received string ", pTagType);
				new ErrorLog(err, err_message);
			}
			// Maps the supplier to its order address. A supplier with no case leaves the address
			// null.
			switch(type)
			{
				case eTagOrderType.FarmRiteRitchie:
				case eTagOrderType.FarmRiteAllFlex:
				case eTagOrderType.FarmRitePerma:
					orderEmailAddress = "orders@tagsupplier-one.example;accounts@tagsupplier-one.example";
					break;
				case eTagOrderType.CsAllFlex:
					orderEmailAddress = "info@tagsupplier-two.example";
					break;
				case eTagOrderType.NordicStar:
					orderEmailAddress = "sales@tagsupplier-three.example";
					break;
				case eTagOrderType.Dalton:
					orderEmailAddress = "orders@tagsupplier-four.example";
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Uses pNumber to choose a price-tier column, then multiplies that tier's unit price by
		/// pNumber. For example, 10 tags use "&lt;20", 4 use "&lt;5", and 30 use "25+". The result
		/// is 0 when no supplier row matches the tag type and type.
		/// </summary>
		public double GetQuote(int pType, int pNumber)
		{
			string qStr = "25+";
			double val = 0;
			if (pNumber < 25)
			{
				if (pNumber < 5)
				{
					qStr = "<5";
				}
				else if (pNumber < 20)
				{
					qStr = "<20";
				}
				else
				{
					qStr = "<25";
				}
			}
			string sqlFilter = String.Format("SupplierCode = {0}", (int)type);
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("TagTypeID", pType, sqlFilter, "TagSuppliers");
			if (da.ds.Tables[0].Rows.Count > 0)
			{
				// Only the first matching row is priced.
				val = pNumber * double.Parse(da.ds.Tables[0].Rows[0][qStr].ToString().Trim());
			}
			return val;
		}
		/// <summary>
		/// Needs the four-argument constructor, because it reads herd details, contact details,
		/// type and the order address. It returns false without logging or emailing when no
		/// supplier/tag-type row joins.
		/// </summary>
		public bool PlaceOrder(int pNumber, int pType, string pNationalID)
		{
			int MAX_LOG_SIZE = 600;
      
			string sqlExtend = String.Format(" AND SupplierCode = {0}", (int)type);
			DataAccess da = new DataAccess();
			da.LoadJoinDatabaseTable("TagTypeID", "A.TagTypeID", pType, "TagSuppliers", "TagTypes", sqlExtend);
			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			//find row to use
			string codeFilter = "OrderCodeNI";
			if (isGb)
			{
				codeFilter = "OrderCodeGB";
			}
			string tagCode = da.ds.Tables[0].Rows[0][codeFilter].ToString().Trim();
			string tagType = da.ds.Tables[0].Rows[0]["Description"].ToString().Trim();
			int replacemnet = int.Parse(da.ds.Tables[0].Rows[0]["Replacement"].ToString().Trim());
			string orderMessage = "";
			string logMessage = "";
			//do label if required
			if (replacemnet == 0)
			{
				//new tags for herd
				orderMessage = string.Format("{0} new tags of type {1} {7} - Product Code - {8}  for {2}\nAddress {3}\n Herd Number {4}\n phone number {5}\n mobile number {6}",
					pNumber, tagType, contactDetails["FullNameText"], contactDetails["AddressText"],
					(herdDetails["MinistryHerdNumber"] + "-" + herdDetails["HerdMark"]), contactDetails["TelephoneNo"],
					contactDetails["MobileNumber"], type, tagCode);
				//view log message
				logMessage = pNumber + " " + tagType + " ear tags ordered from " + type;

			}
			else
			{
				//replacement tags just supply details of them
				orderMessage = string.Format("Replacement tag for numbers \n{0}\n of type {1} {7} - Product Code - {8} for {2}\nAddress {3}\n Herd Number {4}\n Phone number {5}\n Mobile number {6}", 
					pNationalID, tagType, contactDetails["FullNameText"], contactDetails["AddressText"],
					herdDetails["MinistryHerdNumber"].ToString().Trim() + "-" + herdDetails["HerdMark"],
					contactDetails["TelephoneNo"].ToString().Trim(), 
					contactDetails["MobileNumber"].ToString().Trim(), type, tagCode);
				//view log message
				logMessage = pNumber + " " + tagType + " replacement ear tags ordered from " + type + ". Tags are " + pNationalID;
			}
			
			//Log order in the herd history, split into parts of MAX_LOG_SIZE characters
			int messageCount = 1;
			// Splits long log text into chunks of at most MAX_LOG_SIZE. A 700-character message
			// gives 1 + 700/600 = 2 entries, of 600 and 100 characters.
			if (logMessage.Length > MAX_LOG_SIZE)
			{
				messageCount += logMessage.Length/MAX_LOG_SIZE;
			}
			for (int i=0; i<messageCount; i++)
			{
				int range = logMessage.Substring(i*MAX_LOG_SIZE).Length;
				if (range > MAX_LOG_SIZE)
				{
					range = MAX_LOG_SIZE;
				}
				Logger logger = new Logger(userID, enterpriseID, herdID, eLogOriginator.TagOrder, eLogType.Information, logMessage.Substring(i*MAX_LOG_SIZE, range));
				logger.AddToDatabase();
			}
			//send the email
			sendMessage(orderMessage);
			return true;
		}
		/// <summary>
		/// Despite the parameter name, it returns tag-order log entries stamped on or after
		/// pBeforeDate. Each entry is the date, then HTML-encoded text, then a "&lt;/br&gt;" break.
		/// </summary>
		public string ShowPreviousHerdOrders(DateTime pBeforeDate)
		{
			//find all tag log messages in herd
			string result = "";
			DataView messages = new DataView(Logger.ListHerdLogs(herdID));
			messages.RowFilter = String.Format("DateTimeStamp >= '{0}' AND LogOriginator = '{1}'", pBeforeDate, (int)eLogOriginator.TagOrder);
			for (int i=0; i<messages.Count; i++)
			{
				result += ((DateTime)messages[i]["DateTimeStamp"]).ToShortDateString() + ":"
					+ System.Web.HttpUtility.HtmlEncode(messages[i]["LogMessage"].ToString().Trim()) + "</br>";
			}
			return result;
		}
		/// <summary>
		/// Sends through a local SMTP server. The To field may hold several addresses separated by
		/// semicolons, as one supplier case sets.
		/// </summary>
		private void sendMessage(string pMessage)
		{
			System.Web.Mail.MailMessage msg = new System.Web.Mail.MailMessage();
			msg.To = orderEmailAddress;
			msg.Cc = "info@jaldezo.com";
			msg.From = "infoDraf@jaldezo.com";
			msg.Subject = "Tag Order from JaldeZo";
			msg.Body = pMessage;
			System.Web.Mail.SmtpMail.SmtpServer = "localhost";
			System.Web.Mail.SmtpMail.Send(msg);
		}
	}
}
