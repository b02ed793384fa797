/*
 * Holds one enterprise's marketing answers. The constructor turns Yes/No strings into 1/0 shorts,
 * and InsertToDatabase writes them as one MarketingInfo row through the caller's DataAccess. With
 * the parameterless constructor, every field keeps its default (null strings, zeros).
 */
using System;

using Utilities ;
using DatabaseInteraction ;

namespace EnterpriseManager
{
	/// <summary>
	/// Summary description for MarketingInfo.
	/// </summary>
	public class MarketingInfo
	{
		private long
			enterpriseID;
		private string
			whereHear,
			nameExistSware ;
		private short
			existingSware,
			bBandAccess,
			wantBBAccess;

		public MarketingInfo()
		{
		}
		/// <summary>
		/// ExistingSware must be "Yes" or "No", while the two broadband answers may also be empty.
		/// Any other value leaves that field at 0 and sets the flag. The flag logs an error through
		/// ErrorLog, but construction still completes.
		/// </summary>
		public MarketingInfo(string pWhereHear, string pExistingSware, string pNameExistSware, 
			string pBBandAccess, string pWantBBAccess, long pEnterpriseID)
		{
			bool
				exception=false ;

			whereHear = pWhereHear;

			if(pExistingSware == "Yes")
			{
				existingSware = 1;
			}
			else if(pExistingSware == "No")
			{
				existingSware = 0 ;
			}
			else
			{
				exception=true;
			}
			nameExistSware = pNameExistSware ;
			enterpriseID = pEnterpriseID ;

			if(pBBandAccess == "Yes")
			{
				bBandAccess = 1;
			}
			else if(pBBandAccess == "No")
			{
				bBandAccess = 0;
			}
			else if(pBBandAccess != "")
			{
				exception=true;
			}

			if(pWantBBAccess == "Yes")
			{
				wantBBAccess = 1;
			}
			else if(pWantBBAccess == "No")
			{
				wantBBAccess = 0 ;
			}
			else if(pWantBBAccess != "")
			{
				exception=true;
			}
			if(exception)
			{
				string 
					txt = string.Format("Error when converting to bool from received string ");
				ErrorLog
					er = new ErrorLog(new Exception(),txt );
			}
		}
		/// <summary>
		/// Adds the six name/value pairs in column order, with the last one going through
		/// LastNameValue. The builder's Columns and Values strings go into the INSERT text, which
		/// runs on pDa under the given transaction flag.
		/// </summary>
		public void InsertToDatabase(DataAccess pDa, bool pTransaction)
		{
			SqlStringBuilder
				sb = new SqlStringBuilder(eSqlStringType.Insert) ;
			sb.AddNameValue("EnterpriseID", enterpriseID);
			sb.AddNameValue("WhereHear", whereHear);
			sb.AddNameValue("ExistingSware", existingSware);
			sb.AddNameValue("NameExistSware", nameExistSware);
			sb.AddNameValue("BBandAccess", bBandAccess);
			sb.LastNameValue("WantBBAccess", wantBBAccess);
			string
				insertText = string.Format("INSERT INTO MarketingInfo ({0}) VALUES ({1})",
				sb.Columns, sb.Values);
			pDa.InsertRow(insertText, pTransaction);
		}
	}
}
