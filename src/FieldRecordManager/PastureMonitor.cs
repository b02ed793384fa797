/*
 * Summarises the pasture walks of an enterprise's fields over a date range, one row for each
 * field. It loads the fields joined with their walks and sorts them so that each field's walks sit
 * together, newest first. It then reads each group once, taking the latest cover, the daily growth
 * between the two newest walks, and the field's size in hectares.
 */
using System;
using System.Data;
using DatabaseInteraction;
using Utilities;

namespace FieldRecordManager
{
    /// <summary>
    /// The pasture walks of an enterprise's fields: the grass cover (kg dry matter a hectare) measured on each field on
    /// a date, table PastureMonitor
    /// </summary>
    public class PastureMonitor
    {
        /// <summary>
        /// Hectares in one acre; for example, a 10-acre field becomes 4.04686 ha.
        /// </summary>
        private const double HECTARES_PER_ACRE = 0.404686;

        private long enterpriseID;

        public PastureMonitor(long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }

        /// <summary>
        /// Each field walked between the dates, with its latest cover, its growth a day between its last two walks,
        /// and its size in hectares
        /// </summary>
        public DataTable ListFields(DateTime pFromDate, DateTime pToDate)
        {
            DataTable fields = new DataTable();
            fields.Columns.Add("InternalFieldID", typeof(Int64));
            fields.Columns.Add("Name", typeof(String));
            fields.Columns.Add("GrazingGroup", typeof(Int32));
            fields.Columns.Add("LastCover", typeof(Double));
            fields.Columns.Add("Rate", typeof(Double));
            fields.Columns.Add("FieldSizeHa", typeof(Double));

            // Both bounds are inclusive and are written in SystemConstants.CULTURE so the dates
            // match the stored day/month order.
            string where = string.Format("AND B.WalkDate >= '{0}' AND B.WalkDate <= '{1}'",
                pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));
            DataAccess da = new DataAccess();
            da.LoadJoinDatabaseTable("InternalFieldID", "A.EnterpriseID", enterpriseID, "Field", "PastureMonitor", where);
            DataView walks = new DataView(da.ds.Tables[0]);
            // Grouping by field with the newest walk first means the first row of each group holds
            // the latest cover.
            walks.Sort = "InternalFieldID, WalkDate DESC";

            int i = 0;
            while (i < walks.Count)
            {
                long fieldID = (long)walks[i]["InternalFieldID"];
                DataRow row = fields.NewRow();
                row["InternalFieldID"] = fieldID;
                row["Name"] = walks[i]["Name"].ToString().Trim();
                // A field with no grazing group is given 0.
                row["GrazingGroup"] = walks[i]["GrazingGroup"] == DBNull.Value ? 0 : (int)walks[i]["GrazingGroup"];
                row["LastCover"] = (double)walks[i]["Cover"];
                row["Rate"] = 0.0;
                // Growth needs a second walk of the same field; for example, a cover of 2500 on
                // the 10th and 2200 on the 4th gives (2500 - 2200) / 6 = 50 a day.
                if (i + 1 < walks.Count && (long)walks[i + 1]["InternalFieldID"] == fieldID)
                {
                    double days = ((DateTime)walks[i]["WalkDate"] - (DateTime)walks[i + 1]["WalkDate"]).TotalDays;
                    // Two walks on the same day would divide by zero, so in that case the rate
                    // stays 0.
                    if (days > 0)
                    {
                        row["Rate"] = ((double)walks[i]["Cover"] - (double)walks[i + 1]["Cover"]) / days;
                    }
                }
                double size = Convert.ToDouble(walks[i]["Size"]);
                row["FieldSizeHa"] = (int)walks[i]["Units"] == (int)eSizeUnitType.Acres ? size * HECTARES_PER_ACRE : size;
                fields.Rows.Add(row);

                // Skips the rest of this field's walks so the next pass starts on the next field.
                while (i < walks.Count && (long)walks[i]["InternalFieldID"] == fieldID)
                {
                    i++;
                }
            }
            return fields;
        }
    }
}
