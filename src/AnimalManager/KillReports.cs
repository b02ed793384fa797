/*
 * Builds two reports for one enterprise from animal records loaded through DataAccess join
 * queries. The first walks cut records sorted by destination and animal, tallying cuts per
 * supplier and cut type and origins per animal, then emits one row per destination with
 * line-broken summary text and the summed weight. The second buckets animals into monthly columns
 * by how many months remain until they reach a target age. Both use the enterprise ID given to the
 * constructor, and each call builds its own working tables.
 */
using IDManagement;
using DatabaseInteraction;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Utilities;

namespace AnimalManager
{
    public class KillReports
    {
        /// <summary>
        /// Passed as the key value to every join query in this class.
        /// </summary>
        private long enterpriseID;
        private int listType;

        public KillReports(long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }

        /// <summary>
        /// Returns one row per destination. The carcass and origins tables are scratch accumulators
        /// that hold counts for the current destination only and are cleared after each output row.
        /// </summary>
        public DataTable CheckersButcheryReport(DateTime pStartDate, DateTime pEndDate)
        {
            DataTable returnTable = new DataTable();
            ListManager L = new ListManager("CheckersWesternCape");
            returnTable.Columns.Add("Butchery", typeof(string));
            returnTable.Columns.Add("Origin", typeof(string));
            returnTable.Columns.Add("Supplier", typeof(string));
            returnTable.Columns.Add("TotalWeight", typeof(double));

            DataTable origins = new DataTable();
            origins.Columns.Add("Origin", typeof(string));
            origins.Columns.Add("Number", typeof(int));

            DataTable carcass = new DataTable();
            carcass.Columns.Add("Supplier", typeof(string));
            carcass.Columns.Add("Cut", typeof(string));
            carcass.Columns.Add("Number", typeof(int));

            DataAccess d = new DataAccess();
            // Keeps only non-superseded rows whose DateOfMovement falls within the inclusive
            // range, with both dates formatted using SystemConstants.CULTURE.
            string extraTestAnimal = string.Format("AND Superceded = 0 and DateOfMovement >= '{0}' AND DateOfMovement <= '{1}'",
                pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));
            d.LoadTripleOuterJoinDatabaseTable(
                "InternalAnimalID", "InternalHerdID", "EnterpriseID", "ConsultantEnterpriseID", enterpriseID,
                "AnimalCut", "Animal", "Herd", "ConsultantMapper", extraTestAnimal);

            DataView dv = new DataView(d.ds.Tables[0]);
            // This sort is what makes the look-ahead checks on dv[i + 1] correct. All rows of one
            // animal and all rows of one destination end up adjacent, so a change in the next row
            // marks the end of a group.
            dv.Sort = "Destination,InternalAnimalID";

            double total = 0;

            for (int i = 0; i < dv.Count; i++)
            {
                int destination = (int)dv[i]["Destination"];
                long internalAnimalID = (long)dv[i]["InternalAnimalID"];
                EnterpriseManager.Enterprise E = new EnterpriseManager.Enterprise((long)dv[i]["EnterpriseID"]);

                string supplierName = E.CompanyName;

                long cphNo = 0;
                // An ElectronicID of "0" leaves cphNo at 0. That value is still passed to the
                // location trace.
                if (dv[i]["ElectronicID"].ToString().Trim() != "0")
                {
                    cphNo = (long)dv[i]["ElectronicID"];
                }

                double weight = 0;
                // A blank Weight, such as DBNull whose ToString is empty, counts as 0 toward the
                // destination total.
                if (dv[i]["Weight"].ToString().Trim() != "")
                {
                    weight = (double)dv[i]["Weight"];
                }

                string cutType = ((eAnimalCutType)dv[i]["CutType"]).ToString();

                // Counts every cut row once under its supplier and cut pair. Single quotes in the
                // supplier name are doubled so the RowFilter literal stays valid.
                DataView dv2 = new DataView(carcass);
                dv2.RowFilter = string.Format("Supplier = '{0}' and Cut = '{1}'",
                    (supplierName ?? "").Replace("'", "''"), cutType);
                if (dv2.Count == 0)
                {
                    DataRow NewROW = carcass.NewRow();
                    NewROW["Supplier"] = supplierName;
                    NewROW["Cut"] = cutType;
                    NewROW["Number"] = 1;
                    carcass.Rows.Add(NewROW);
                }
                else
                {
                    dv2[0]["Number"] = (int)dv2[0]["Number"] + 1;
                }

                string destinationName = L.GetName(destination.ToString());

                total += weight;

                // Runs only on an animal's last row, so each animal adds one origin count however
                // many cuts it has. The trace uses the ElectronicID from that last row.
                if (i + 1 == dv.Count || (long)dv[i + 1]["InternalAnimalID"] != internalAnimalID)
                {
                    string location = "";
                    Animal.RunLocationTrace(cphNo.ToString(), out location);
                    DataView dvOrigins = new DataView(origins);
                    dvOrigins.RowFilter = string.Format("Origin = '{0}'", (location ?? "").Replace("'", "''"));
                    if (dvOrigins.Count == 0)
                    {
                        DataRow NewROW = origins.NewRow();
                        NewROW["Origin"] = location;
                        NewROW["Number"] = 1;
                        origins.Rows.Add(NewROW);
                    }
                    else
                    {
                        dvOrigins[0]["Number"] = (int)dvOrigins[0]["Number"] + 1;
                    }
                }
                // Runs on a destination's last row, after the origin check, so the final animal's
                // origin is already counted. For example, animal 10 with cuts of 5.0 and 4.0 and
                // animal 11 with one 6.0 cut give TotalWeight 15, three carcass counts and two
                // origin counts.
                if (i + 1 == dv.Count || (int)dv[i + 1]["Destination"] != destination)
                {
                    string originsString = "";
                    string carcassString = "";
                    for (int j = 0; j < origins.Rows.Count; j++)
                    {
                        // Each entry is written as value-count followed by a break tag, so the
                        // cell can be rendered as HTML lines.
                        originsString += string.Format("{0}-{1}</br>", origins.Rows[j]["Origin"], origins.Rows[j]["Number"]);
                    }
                    for (int j = 0; j < carcass.Rows.Count; j++)
                    {
                        carcassString += string.Format("{0}-{1}-{2}</br>", carcass.Rows[j]["Supplier"],
                            carcass.Rows[j]["Cut"], carcass.Rows[j]["Number"]);
                    }

                    DataRow dr = returnTable.NewRow();
                    dr["Butchery"] = destinationName;
                    dr["Origin"] = originsString;
                    dr["Supplier"] = carcassString;
                    dr["TotalWeight"] = total;
                    returnTable.Rows.Add(dr);
                    // Resetting here keeps totals and tallies from carrying over into the next
                    // destination.
                    total = 0;
                    carcass.Rows.Clear();
                    origins.Rows.Clear();
                }
            }

            return returnTable;
        }

        /// <summary>
        /// Returns one row with noMonths columns starting at pStartDate's month. Cell k counts
        /// animals that reach pAgeMonths exactly k months after the start.
        /// </summary>
        public DataRow ProjectedAvailability(DateTime pStartDate, int noMonths, int pAgeMonths, int pCounty, long pInternalHerdID)
        {
            //Create Datatable
            DataTable dt = new DataTable();
            for (int i = 0; i < noMonths; i++)
            {
                DateTime D = pStartDate.AddMonths(i);
                // Columns are named by month number, with the year appended on a repeat. For
                // example, 14 months from January 2024 gives "1" to "12", then "1_2025" and
                // "2_2025".
                string colName = D.Month.ToString();
                if (dt.Columns.Contains(colName))
                {
                    colName += "_" + D.Year.ToString();
                }
                DataColumn dc = new DataColumn(colName, typeof(int));
                // A default of 0 lets the loop below increment cells without null checks.
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);
            }
            DataRow dr = dt.NewRow();

            DataAccess d;
            d = new DataAccess();
            string extraTestAnimal = string.Format("AND State = 1 and Superceded = 0");
            // The county and herd filters are applied only in the triple-join branch, which also
            // joins ContactDetails. With neither filter set, the double join is used.
            if (pCounty == 0 && pInternalHerdID == 0)
            {
                d.LoadDoubleJoinDatabaseTable("InternalHerdID", "EnterpriseID", "ConsultantEnterpriseID", enterpriseID,
                    "Animal", "Herd", "ConsultantMapper", extraTestAnimal);
            }
            else
            {
                if (pCounty > 0)
                {
                    extraTestAnimal += string.Format(" AND County = '{0}'", pCounty);
                }
                if (pInternalHerdID > 0)
                {
                    extraTestAnimal += string.Format(" AND [Herd].InternalHerdID = '{0}'", pInternalHerdID);
                }
                d.LoadTripleJoinDatabaseTable("InternalHerdID", "EnterpriseID", "EnterpriseID", "ConsultantEnterpriseID", enterpriseID,
                    "Animal", "Herd", "ConsultantMapper", "ContactDetails", extraTestAnimal);
            }

            DataView dv = new DataView(d.ds.Tables[0]);
            for (int i = 0; i < dv.Count; i++)
            {
                DateTime birthDate = (DateTime)dv[i]["DateOfBirth"];
                // Age is counted in whole 30.5-day months, truncated. For example, an animal born
                // 100 days before the start is 3 months old. With pAgeMonths 6 the difference is
                // 3, so cell index 3 is incremented. Animals already past the age, or reaching it
                // after the window, are skipped.
                int monthsOld = (int)((pStartDate - birthDate).TotalDays / 30.5);
                int difference = pAgeMonths - monthsOld;
                if (difference < noMonths && difference >= 0)
                {
                    dr[difference] = (int)dr[difference] + 1;
                }
            }
            // Adding the row attaches it to dt, so callers can read the column names through
            // dr.Table.
            dt.Rows.Add(dr);

            return dr;
        }
    }
}
