/*
 * Checks access by querying the database. EnterpriseSecurity tests whether an animal belongs to a
 * herd of the enterprise given at construction. AdminSecurity tests whether a user holds a role
 * row with RoleID 1. Each check opens its own DataAccess, loads one filtered table and judges by
 * how many rows it returns.
 */
using System;
using System.Linq;

namespace AlreTia
{
    /// <summary>
    /// Summary description for EnterpriseSecurity.
    /// </summary>
    public class EnterpriseSecurity
    {
        private long enterpriseID;

        public EnterpriseSecurity(long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }

        /// <summary>
        /// Joins the animal to its herd, keeping only herd rows of this enterprise with Superceded
        /// '0', then passes a message carrying the row count to CheckSingleRow.
        /// </summary>
        public void CheckAnimal(long pAnimalID)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            //possible enhancement will need to be Superceded
            string lCondition = String.Format("AND EnterpriseID = {0} AND Superceded = '0'", enterpriseID);
            da.LoadJoinDatabaseTable("InternalHerdID", "InternalAnimalID", pAnimalID, "Animal", "herd", lCondition);
            string lMessage = String.Format("Problem with check of animal {0} ent {1} rows {2}", pAnimalID, enterpriseID, da.ds.Tables[0].Rows.Count);
            da.CheckSingleRow(lMessage);
        }
    }

	/// <summary>
	/// Summary description for AdminSecurity.
	/// </summary>
	public class AdminSecurity
	{
		private long adminUserID;

		public AdminSecurity(long pAdminUserID)
		{
			adminUserID = pAdminUserID;
		}

		/// <summary>
		/// Loads this user's Roles rows with RoleID 1 and hands the count-bearing message to
		/// CheckSingleRow.
		/// </summary>
		public static void CheckAdmin(long pAdminUserID)
		{
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			string lWhere2 = String.Format("RoleID = {0}", 1);
			da.LoadDatabaseTable("InternalUserID", pAdminUserID, lWhere2, "Roles");
			string lMessage = String.Format("Problem with check of Admin User {0}, Rows {1}",pAdminUserID, da.ds.Tables[0].Rows.Count);
			da.CheckSingleRow(lMessage);
		}

		/// <summary>
		/// Returns true only when exactly one matching role row exists; zero or several rows both
		/// give false.
		/// </summary>
		public static bool IsAdmin(long pAdminUserID)
		{
			DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
			string lWhere2 = String.Format("RoleID = {0}", 1);
			da.LoadDatabaseTable("InternalUserID", pAdminUserID, lWhere2, "Roles");
			if(da.ds.Tables[0].Rows.Count == 1)
				return true;
			return false;
		}
	}
}
