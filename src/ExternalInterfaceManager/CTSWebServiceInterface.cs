using System;
using System.Data;
using System.Text;
using System.Xml;
using Utilities;

namespace ExternalInterfaceManager
{
	/// <summary>
	/// The British Cattle Movement Service's CTS web services, reached through the DEFRA data transfer service
	/// (DefraDataTransfer.DefraDataTransferPublicNWSE): the cattle on a holding, and birth and movement registrations.
	/// Requests and answers are XML documents whose elements carry the table columns by name.
	/// </summary>
	public class CTSWebServiceInterface
	{
		private const string DATA_TYPE = "XML";

		private string username;
		private string password;
		private string holdingNo;
		private DefraDataTransfer.DefraDataTransferPublicNWSE service;

		public CTSWebServiceInterface(string pUsername, string pPassword, string pHoldingNo)
		{
			username = pUsername;
			password = pPassword;
			holdingNo = pHoldingNo;
			service = new DefraDataTransfer.DefraDataTransferPublicNWSE();
		}

		/// <summary>
		/// Add a row to the table for each animal on the holding, filling the columns the answer names
		/// </summary>
		public void GetHerdList(ref DataTable pTable)
		{
			string request = string.Format("<Request><Holding>{0}</Holding></Request>", escape(holdingNo));
			XmlDocument answer = call(eCTSServiceType.Get_Cattle_On_Holding, request);
			if (answer.DocumentElement == null || answer.DocumentElement.Name == "Error")
			{
				new ErrorLog(new Exception(), "CTS refused the cattle on holding " + holdingNo + ": " + answer.OuterXml);
			}
			foreach (XmlNode animal in answer.SelectNodes("//Animal"))
			{
				DataRow row = pTable.NewRow();
				foreach (XmlNode field in animal.ChildNodes)
				{
					if (pTable.Columns.Contains(field.Name))
					{
						row[field.Name] = field.InnerText.Trim();
					}
				}
				pTable.Rows.Add(row);
			}
		}

		/// <summary>
		/// Register each row (a GovWrite with its animal) and set its Written flag and the Reply from the validation results
		/// </summary>
		public void RegisterEvents(ref DataTable pDt, eCTSRegServiceType pType)
		{
			eCTSServiceType register = eCTSServiceType.Register_Births_Asynchronous;
			eCTSServiceType results = eCTSServiceType.Get_Register_Births_Validation_Results;
			if (pType == eCTSRegServiceType.Move)
			{
				register = eCTSServiceType.Register_Movements_Asynchronous;
				results = eCTSServiceType.Get_Register_Movements_Validation_Results;
			}

			StringBuilder request = new StringBuilder();
			request.AppendFormat("<Request><Holding>{0}</Holding>", escape(holdingNo));
			foreach (DataRow row in pDt.Rows)
			{
				request.Append("<Registration>");
				foreach (DataColumn column in pDt.Columns)
				{
					object value = row[column];
					string text = value is DateTime ? ((DateTime)value).ToString(SystemConstants.CULTURE) : value.ToString().Trim();
					request.AppendFormat("<{0}>{1}</{0}>", column.ColumnName, escape(text));
				}
				request.Append("</Registration>");
			}
			request.Append("</Request>");

			XmlDocument receipt = call(register, request.ToString());
			XmlNode requestID = receipt.SelectSingleNode("//RequestID");
			if (requestID == null)
			{
				new ErrorLog(new Exception(), "No request ID from CTS: " + receipt.OuterXml);
			}

			XmlDocument validation = call(results, string.Format("<Request><RequestID>{0}</RequestID></Request>", escape(requestID.InnerText.Trim())));
			foreach (DataRow row in pDt.Rows)
			{
				XmlNode result = validation.SelectSingleNode(string.Format("//Result[@WriteID='{0}']", row["WriteID"]));
				if (result != null)
				{
					row["Written"] = result.Attributes["Written"] != null && result.Attributes["Written"].Value == "1" ? 1 : 0;
					row["Reply"] = result.InnerText.Trim();
				}
			}
		}

		private XmlDocument call(eCTSServiceType pService, string pData)
		{
			string answer = service.TransferData(username, password, pService.ToString(), pData, DATA_TYPE);
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.LoadXml(answer);
			}
			catch (XmlException e)
			{
				new ErrorLog(e, string.Format("CTS {0} answered: {1}", pService, answer));
			}
			return doc;
		}

		private static string escape(string pText)
		{
			return System.Security.SecurityElement.Escape(pText);
		}
	}
}
