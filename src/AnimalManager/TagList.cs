/*
 * Keeps a herd's free tag numbers in the FreeTagList table, widened where needed to the other
 * herds of the same enterprise. The constructor gathers those sister herd IDs once, and only when
 * the MultiHerdProfile plug-in check succeeds. Listing, deleting, overwrite-clearing and
 * electronic ID lookup then work on the own herd followed by each sister. Inserts, electronic ID
 * updates and uniqueness checks use only the stored herd. GetFreeTagEidList replaces the stored
 * herd ID when given a nonzero argument, so later calls on the same instance use that herd while
 * the sister list stays as built.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using Utilities;
namespace AnimalManager
{
    public class TagList
    {
        private long internalHerdID;
        /// <summary>
        /// Boxed long IDs of the other herds in the enterprise, with this herd left out; it stays
        /// empty when the plug-in check fails, so every sister loop is skipped.
        /// </summary>
        private ArrayList sisterHerdIDs;
        public TagList(long pInternalHerdID)
        {
            long enterpriseID = 0;
            internalHerdID = pInternalHerdID;
            sisterHerdIDs = new ArrayList();
            // Besides the yes/no answer, the check gives back the enterprise ID, which is used to
            // load every Herd row of that enterprise.
            if (UserManager.UserPlugIn.CheckForPlugInFromHerdID(internalHerdID, UserManager.ePlugIns.MultiHerdProfile, out enterpriseID) == true)
            {
                DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
                da.LoadDatabaseTable("EnterpriseID", enterpriseID, "Herd");
                for (int herd = 0; herd < da.ds.Tables[0].Rows.Count; herd++)
                {
                    // Unboxing to long needs the column to hold an Int64; any other boxed type
                    // throws InvalidCastException.
                    long sisterHerdID = (long)da.ds.Tables[0].Rows[herd]["InternalHerdID"];
                    // The own herd is left out because callers handle it first and then loop the
                    // sisters, so it would otherwise be processed twice.
                    if (sisterHerdID != internalHerdID)
                    {
                        sisterHerdIDs.Add(sisterHerdID);
                    }
                }
            }
        }
        private static string escapeSql(string pValue)
        {
            // Doubling single quotes lets the value sit inside a quoted SQL literal; a null input
            // comes back as null, which string interpolation then renders as empty text.
            return pValue == null ? null : pValue.Replace("'", "''");
        }
        /// <summary>
        /// Runs inside the caller's transaction and neither starts nor commits it; RemoveFreeTag is
        /// the self-contained wrapper.
        /// </summary>
        public void RemoveFreeTagTransaction(string pFreeTag, DatabaseInteraction.DataAccess pDa)
        {
            // For herd 5 with sisters 7 and 9 this builds "(InternalHerdID = '5' OR InternalHerdID
            // = '7' OR InternalHerdID = '9')", so the tag is removed from whichever herd of the
            // enterprise holds it.
            string wcl = $"(InternalHerdID = '{internalHerdID}'";
            for (int i = 0; i < sisterHerdIDs.Count; i++)
            {
                wcl += $" OR InternalHerdID = '{(long)sisterHerdIDs[i]}'";
            }
            wcl += ")";
            pDa.DeleteSingleRowTransaction("FreeTagNo", pFreeTag, "FreeTagList", wcl);
        }
        public void RemoveFreeTag(string pFreeTag)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.StartTransaction();
            this.RemoveFreeTagTransaction(pFreeTag, da);
            da.CommitTransaction();
        }
        /// <summary>
        /// Rows of the own herd come first and then each sister's rows, all trimmed; the whole list
        /// is then sorted once.
        /// </summary>
        public ArrayList GetFreeTagList()
        {
            ArrayList freeTags = new ArrayList();
            DataSet ds = LoadTagList();
            for (int row = 0; row < ds.Tables[0].Rows.Count; row++)
            {
                freeTags.Add(ds.Tables[0].Rows[row]["FreeTagNo"].ToString().Trim());
            }
            for (int herd = 0; herd < sisterHerdIDs.Count; herd++)
            {
                DatabaseInteraction.DataAccess sisterDa = new DatabaseInteraction.DataAccess();
                sisterDa.LoadDatabaseTable("InternalHerdID", (long)sisterHerdIDs[herd], "FreeTagList");
                ds = sisterDa.ds;
                for (int row = 0; row < ds.Tables[0].Rows.Count; row++)
                {
                    freeTags.Add(ds.Tables[0].Rows[row]["FreeTagNo"].ToString().Trim());
                }
            }

            if (freeTags.Count > 0)
            {
                // The comparer is picked from the first tag only, and "UK 9" must be tested before
                // "UK" because every "UK 9" tag also starts with "UK". The last check needs the
                // first hyphen to be at index 4. Anything else falls back to the default comparer.
                if (freeTags[0].ToString().IndexOf("UK 9") == 0)
                {
                    IComparer sortOrder = new NIEarTagSorter();
                    freeTags.Sort(sortOrder);
                }
                else if (freeTags[0].ToString().IndexOf("UK") == 0)
                {
                    IComparer sortOrder = new GBEarTagSorter();
                    freeTags.Sort(sortOrder);
                }
                else if (freeTags[0].ToString().IndexOf("-") == 4)
                {
                    IComparer sortOrder = new NZEarTagSorter();
                    freeTags.Sort(sortOrder);
                }
                else
                {
                    freeTags.Sort();
                }
            }
            return freeTags;
        }
        /// <summary>
        /// With pOverWrite set, the rows of the own herd and of every sister herd are cleared
        /// first. Each new tag is then inserted under this herd's ID only, with no duplicate check,
        /// and everything shares one transaction that is committed at the end.
        /// </summary>
        public void AddFreeTagList(ArrayList NewTags, bool pOverWrite)
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.StartTransaction();
            if( pOverWrite )
            {
                da.ClearDatabaseTableTransaction("InternalHerdID", internalHerdID, "FreeTagList");
                for( int herd = 0; herd < sisterHerdIDs.Count; herd++ )
                {
                    long tempInternalHerdID = (long)sisterHerdIDs[herd];
                    da.ClearDatabaseTableTransaction("InternalHerdID", tempInternalHerdID, "FreeTagList");
                }
            }
            for( int i = 0; i < NewTags.Count; i++ )
            {
                DatabaseInteraction.SqlStringBuilder sb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);
                sb.AddNameValue("InternalHerdID", internalHerdID);
                sb.LastNameValue("FreeTagNo", NewTags[i].ToString());
                string sql = $"INSERT INTO FreeTagList ({sb.Columns}) VALUES ({sb.Values})";
                da.InsertRow(sql, true);
            }
            da.CommitTransaction();
        }
        /// <summary>
        /// Only the own herd's rows are loaded here; GetFreeTagList adds the sister herds itself.
        /// </summary>
        public DataSet LoadTagList()
        {
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "FreeTagList");
            return da.ds;
        }
        /// <summary>
        /// A herdID of 0 means the stored herd is used; a nonzero value overwrites the stored herd
        /// for this call and all later ones. The filter takes the enterprise of that herd and
        /// returns free tags for every herd in it, whether or not the plug-in list was built.
        /// </summary>
        public DataSet GetFreeTagEidList(long herdID= 0)
        {
            if (herdID == 0)
            {
                herdID = internalHerdID;
            }
            else
            {
                internalHerdID = herdID;
            }
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();

            string wcl = $"InternalHerdID in (select InternalHerdID from Herd where EnterpriseID in (select top 1 EnterpriseID from Herd where InternalHerdID = {internalHerdID}))";

            da.LoadWhereDatabaseTable(wcl, "FreeTagList");
            return da.ds;
        }
        /// <summary>
        /// The own herd is searched first. Sisters are tried in order only when the own herd has no
        /// row, stopping at the first whose ElectronicID is not blank. A DBNull value turns into
        /// empty text through ToString, so it counts as blank, and 0 is returned when nothing
        /// usable is found.
        /// </summary>
        public long GetElectronicID(string pNationalID)
        {
            long electronicID = 0;
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            string wcl = $"FreeTagNo = '{escapeSql(pNationalID)}'";
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, wcl, "FreeTagList");
            if (da.ds.Tables[0].Rows.Count == 0)
            {
                for (int herd = 0; herd < sisterHerdIDs.Count; herd++)
                {
                    da.LoadDatabaseTable("InternalHerdID", (long)sisterHerdIDs[herd], wcl, "FreeTagList");
                    if (da.ds.Tables[0].Rows.Count > 0)
                    {
                        if (da.ds.Tables[0].Rows[0]["ElectronicID"] != null && da.ds.Tables[0].Rows[0]["ElectronicID"].ToString().Trim() != "")
                        {
                            electronicID = (long)da.ds.Tables[0].Rows[0]["ElectronicID"];
                            break;
                        }
                    }
                }
            }
            else
            {
                if (da.ds.Tables[0].Rows[0]["ElectronicID"] != null && da.ds.Tables[0].Rows[0]["ElectronicID"].ToString().Trim() != "")
                {
                    electronicID = (long)da.ds.Tables[0].Rows[0]["ElectronicID"];
                }
            }
            return electronicID;
        }
        /// <summary>
        /// Works only on the own herd. The message carrying the row count goes to CheckSingleRow
        /// when at least one row matched, and the update then sets ElectronicID on rows matching
        /// both the tag and the herd.
        /// </summary>
        public bool SetElectronicIDIfExists(string pNationalID,  long pElectronicID)
        {
            bool exists = false;
            DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
            string wcl = $"FreeTagNo = '{escapeSql(pNationalID)}'";
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, wcl, "FreeTagList");
            string error = $"Problem with unique Free Tag entries with single nationalID {pNationalID} Number of rows {da.ds.Tables[0].Rows.Count}";
            if (da.ds.Tables[0].Rows.Count > 0)
            {
                da.CheckSingleRow(error);
                exists = true;
                DatabaseInteraction.SqlStringBuilder sb = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update);
                sb.AddNameValue("InternalHerdID", internalHerdID);
                sb.AddNameValue("ElectronicID", pElectronicID);
                sb.LastNameValue("FreeTagNo", pNationalID);
                string sql = $"UPDATE [FreeTagList] SET {sb.SetString} WHERE FreeTagNo = '{escapeSql(pNationalID)}' and InternalHerdID = {internalHerdID}";
                da.UpdateTable(sql, false, true);
            }
            return exists;
        }

        /// <summary>
        /// Runs one query per tag against the own herd only and returns the tags that are already
        /// stored, in input order. Repeats inside pTags are not compared with each other.
        /// </summary>
        public void CheckTagsUnique(ArrayList pTags,out ArrayList pNonUniqueTags)
        {
            pNonUniqueTags = new ArrayList();
            for (var i=0;i<pTags.Count;i++)
            {
                DatabaseInteraction.DataAccess da = new DatabaseInteraction.DataAccess();
                string wcl = $"FreeTagNo = '{escapeSql(pTags[i].ToString())}'";
                da.LoadDatabaseTable("InternalHerdID", internalHerdID, wcl, "FreeTagList");
                if (da.ds.Tables[0].Rows.Count > 0)
                {
                    pNonUniqueTags.Add(pTags[i]);
                }
            };
            return;
        }
    }
}
