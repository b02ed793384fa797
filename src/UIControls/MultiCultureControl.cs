/*
 * Looks up localized caption text by area name and control ID, using a user's culture string fixed
 * at construction and defaulting to en-GB when blank. PopulatePageControls queries once per
 * second-level control and writes non-empty results into Label controls; GetText returns the text
 * and MasterID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DatabaseInteraction;
using UserManager;

namespace UIControls
{
    public class MultiCultureControl
    {
        private String cultureString;
        private const String DEFAULT_CULTURE_STR = "en-GB";

        public MultiCultureControl(Int64 pUserID)
        {
            User mUser = new User(pUserID);

            cultureString = mUser.CultureString;
            // A null, empty or whitespace-only culture falls back to the default.
            if (cultureString == null || cultureString.Trim() == "")
                cultureString = DEFAULT_CULTURE_STR;
        }

        public void PopulatePageControls(String pFileName, ControlCollection pControls)
        {
            foreach (Control mCtrl in pControls)
            {
                // Only direct children of the top-level controls are visited, not deeper
                // descendants.
                foreach (Control mInnerCtrl in mCtrl.Controls)
                {
                    String mcaption = GetText(pFileName, mInnerCtrl.ID).Item1.ToString();
                    // The type name must match exactly, so subclasses of Label are skipped.
                    if (mcaption != "" && Convert.ToString(mInnerCtrl.GetType()) == "System.Web.UI.WebControls.Label")
                        ((Label)mInnerCtrl).Text = mcaption;
                }
            }

        }

        public Tuple<String, String> GetText(String pAreaName, String pControlID)
        {
            String textContent = "";
            String masterId = "";

            // Doubling single quotes keeps a quote in the value from ending the SQL string
            // literal, e.g. O'Neil becomes O''Neil.
            String safeAreaName = pAreaName == null ? null : pAreaName.Replace("'", "''");
            String safeControlID = pControlID == null ? null : pControlID.Replace("'", "''");
            String where = String.Format("AreaName = '{0}' and ControlID = '{1}'", safeAreaName, safeControlID);

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("CultureString", cultureString, "MultiCulture", where);

            // Zero or several matching rows both leave the empty-string defaults.
            if (da.ds.Tables[0].Rows.Count == 1)
            {
                textContent = da.ds.Tables[0].Rows[0]["Text"].ToString().Trim();
                masterId = da.ds.Tables[0].Rows[0]["MasterID"].ToString().Trim();
            }

            return new Tuple<String, String>(textContent, masterId);
        }
    }
}
