/*
 * Answers directory queries about enterprises. It lists company type names, loads enterprises
 * joined with their contact details under a DirectoryStatus condition of 2, loads sponsoring
 * enterprises through a double join, and searches enterprises by several optional fields. Each
 * query fills a fresh DataAccess and reads its dataset. Loaded tables pass through
 * FormatForDisplay, which adds text columns looked up through ListManager lists. Searches then
 * narrow the rows in memory with a DataView RowFilter built from escaped user values.
 */
using System;
using System.Data ;
using System.Collections;

using Utilities;
using IDManagement;
using DatabaseInteraction;

namespace EnterpriseManager
{
	/// <summary>
	/// Summary description for AgriDirectory.
	/// </summary>
	public class AgriDirectory
	{
		public AgriDirectory()
		{
		}
		/// <summary>
		/// Returns the names held by the CompanyType list.
		/// </summary>
		public ArrayList ListCompanyTypes()
		{
			ListManager						   
				lm = new ListManager("CompanyType");
			ArrayList
				al = new ArrayList();
			al = lm.GetNames();

			return al;
		}
		public DataSet ListEnterprises(string pCompanyType)
		{
			DataAccess
				da = new DataAccess();
			int
				companyID = 0;
			string
				conditions = string.Format("AND DirectoryStatus = {0} ", 2);


			ListManager
				lm = new ListManager("CompanyType");

			// The company type name is turned into its list ID, which the join matches against
			// A.CompanyType.
			companyID = lm.GetItemID(pCompanyType) ;
			da.LoadJoinDatabaseTable("EnterpriseID", "A.CompanyType", companyID, "Enterprise", "ContactDetails", conditions); 

			return da.ds;
		}
		public DataTable ListSponsoringEnterprises()
		{
			DataAccess
				da = new DataAccess();
			
			// Joins ContactDetails, UserPlugIns and Enterprise on EnterpriseID, keeping rows whose
			// PlugInID is 8, with no extra condition string.
			da.LoadDoubleJoinDatabaseTable("EnterpriseID", "EnterpriseID", "PlugInID", 8, 
					"ContactDetails", "UserPlugIns", "Enterprise", "");
			DataTable
				dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			return dt ;
		}
		/// <summary>
		/// Adds display columns, then looks up Country, County and CompanyType text for each row.
		/// The table must already hold those three ID columns. Calling this twice on the same table
		/// fails, because Columns.Add throws when a column name already exists.
		/// </summary>
		public void FormatForDisplay(ref DataTable dt)
		{
                ListManager
                    lmCountry = new ListManager("Countries"),
                    lmCounty = new ListManager("Counties"),
                    lmCompanyType = new ListManager("CompanyType");
                dt.Columns.Add("CountryText", typeof(string));
                dt.Columns.Add("CountyText", typeof(string));
                dt.Columns.Add("CompanyTypeText", typeof(string));
                dt.Columns.Add("ImageURL", typeof(string));
                dt.Columns.Add("HyperLink", typeof(string));
                dt.Columns.Add("ProductInfoShortText", typeof(string));
                for(int i=0;i<dt.Rows.Count;i++)
				{
					string 
						countryID = dt.Rows[i]["Country"].ToString().Trim(),
						countyID = dt.Rows[i]["County"].ToString().Trim();
				
					dt.Rows[i]["CountryText"] = lmCountry.GetName(countryID) ;
					// County IDs "0" and "1" get no lookup, so CountyText stays DBNull for those
					// rows.
					if((countyID != "0") && (countyID != "1"))
					{
						dt.Rows[i]["CountyText"] = lmCounty.GetName(countyID) ;
					}
                    dt.Rows[i]["CompanyTypeText"] = lmCompanyType.GetName(dt.Rows[i]["CompanyType"].ToString().Trim());
                }

		}
		
		/// <summary>
		/// Empty search values add no clause, and a blank RowFilter lets every loaded row through.
		/// For example, name "Farm" and postcode "AB1" give "CompanyName LIKE '*Farm*' AND Postcode
		/// LIKE '*AB1*'".
		/// </summary>
		public DataView SearchEnterprises(string pCompanyType, string pCompanyName, string pKeyWords, string pPostcode)
		{
			int
				companyID = 0 ;
			System.Text.StringBuilder
				sb = new System.Text.StringBuilder("");
			if(pCompanyName != "")
			{
				sb.Append(string.Format("CompanyName LIKE '*{0}*'",escapeLikeValue(pCompanyName)));
			}
			if(pKeyWords != "")
			{
				if(sb.Length > 0)
					sb.Append(" AND ");
				sb.Append(string.Format("ProductInfo LIKE '*{0}*'",escapeLikeValue(pKeyWords)));
			}
			if(pPostcode != "")
			{
				if(sb.Length > 0)
					sb.Append(" AND ");
				sb.Append(string.Format("Postcode LIKE '*{0}*'",escapeLikeValue(pPostcode)));
			}
			DataTable
				dt ;
			string
				conditions = string.Format("AND DirectoryStatus = '{0}'", 2);
			if(pCompanyType != "")
			{
				ListManager
					lm = new ListManager("CompanyType");

				companyID = lm.GetItemID(pCompanyType) ;
				DataAccess
					da = new DataAccess();
				da.LoadJoinDatabaseTable("EnterpriseID", "A.CompanyType", companyID, "Enterprise", "ContactDetails", conditions); 
				dt = da.ds.Tables[0];
				FormatForDisplay(ref dt);

				DataView
					dv = new DataView(dt);
				// The filter runs after FormatForDisplay, so it sees the added columns as well as
				// the loaded ones.
				dv.RowFilter = sb.ToString();
				return dv;
			}
			else
			{
				DataAccess
					da = new DataAccess();
				// Without a company type, the leading "AND " is cut off so the condition stands
				// alone, as "DirectoryStatus = '2'".
				da.LoadJoinDatabaseTable("EnterpriseID", "Enterprise", "ContactDetails", conditions.Substring("AND ".Length)); 
				dt = da.ds.Tables[0];
				FormatForDisplay(ref dt);
				DataView
					dv = new DataView(dt);
				dv.RowFilter = sb.ToString();
				return dv;
			}
		}
		/// <summary>
		/// Doubles single quotes so the value stays inside its quoted literal. Wraps *, %, [ and ]
		/// in brackets so LIKE treats them as plain characters. For example, "O'Neil*" becomes
		/// "O''Neil[*]", and null gives "".
		/// </summary>
		private static string escapeLikeValue(string pValue)
		{
			if(pValue == null)
				return "";
			System.Text.StringBuilder
				sb = new System.Text.StringBuilder(pValue.Length);
			foreach(char c in pValue)
			{
				if(c == '\'')
					sb.Append("''");
				else if(c == '*' || c == '%' || c == '[' || c == ']')
					sb.Append('[').Append(c).Append(']');
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
