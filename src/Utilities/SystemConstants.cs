using System;
using System.Data;
using System.Globalization;

namespace Utilities
{
	public class SystemConstants
	{
		/// <summary>
		/// The culture dates and numbers are written in for SQL strings and displays. British: the product is run
		/// from the UK, and the code reads dates back with en-GB everywhere but its US branches
		/// (Utilities.Conversion, BeefHerd, BreedingEventList, SyncWithCogentNavision), so what is written
		/// with CULTURE must read back the same way.
		/// </summary>
		public static readonly CultureInfo CULTURE = new CultureInfo("en-GB", false);

		/// <summary>
		/// The groups every herd has besides its own numbered groups: the grazing groups
		/// </summary>
		public static DataTable GET_GENERIC_GROUPS()
		{
			DataTable groups = new DataTable("DropDown");
			groups.Columns.Add("Name", typeof(System.String));
			groups.Columns.Add("ID", typeof(System.String));
			for (int i = (int)HerdGroupType.V1; i <= (int)HerdGroupType.V6; i++)
			{
				DataRow dr = groups.NewRow();
				dr["ID"] = i;
				dr["Name"] = ((HerdGroupType)i).ToString();
				groups.Rows.Add(dr);
			}
			return groups;
		}
	}
}
