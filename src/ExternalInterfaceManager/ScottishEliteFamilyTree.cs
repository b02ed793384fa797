/*
 * Holds a four-generation pedigree for one animal and moves it to and from the
 * ScottishEliteFamilyTree table. The pedigree has 30 ancestor positions, each with a name,
 * management number, tag, birth date, herd book number and colour. Callers construct it with the
 * animal's internal ID, fill the public fields, then call AddToDatabase or one of the transaction
 * methods. All three of those funnel into writeToDatabase, which builds an INSERT or UPDATE
 * through SqlStringBuilder. Reading goes the other way: ShowHtmlDet fetches the stored row through
 * getAnimalEntry and formats one ancestor's columns as an HTML fragment, and because no row is
 * kept on the instance, each read queries the table again.
 */
using System;
using System.Data;
using DatabaseInteraction;

namespace ExternalInterfaceManager
{
    /// <summary>
    /// Field names map onto column prefixes by capitalising the first letter: sSD becomes SD and
    /// dDSS becomes DDSS. The letters read as a path from the animal, S for sire and D for dam, so
    /// SD is the sire's dam and SSSD is the sire's sire's sire's dam. There are 15 positions per
    /// side (one parent, two grandparents, four great-grandparents and eight
    /// great-great-grandparents), with six fields each.
    /// </summary>
    public class ScottishEliteFamilyTree
    {
        /// <summary>
        /// Unique identifier of animal
        /// </summary>
        private long internalAnimalID;
        /// <summary>
        /// The constructor sets none of these public fields. An unassigned string stays null until
        /// the caller sets it, and writeToDatabase sends whatever each field holds at the time of
        /// the call.
        /// </summary>
        public string sName;
        public string sManagementNo;
        public string sTag;
        /// <summary>
        /// An unassigned DOB holds default(DateTime), which is 0001-01-01, and that value is passed
        /// to the builder like any other date.
        /// </summary>
        public DateTime sDOB;
        public string sHerdBookNo;
        public string sColour;
        public string sSName;
        public string sSManagementNo;
        public string sSTag;
        public DateTime sSDOB;
        public string sSHerdBookNo;
        public string sSColour;
        public string sDName;
        public string sDManagementNo;
        public string sDTag;
        public DateTime sDDOB;
        public string sDHerdBookNo;
        public string sDColour;
        /// <summary>
        /// From here each three-letter position is followed by its two parents, so SS is followed
        /// by SSS, SSSS and SSSD, then SSD, SSDS and SSDD. The sire's-dam branch and the dam side
        /// keep the same nesting.
        /// </summary>
        public string sSSName;
        public string sSSManagementNo;
        public string sSSTag;
        public DateTime sSSDOB;
        public string sSSHerdBookNo;
        public string sSSColour;
        public string sSSSName;
        public string sSSSManagementNo;
        public string sSSSTag;
        public DateTime sSSSDOB;
        public string sSSSHerdBookNo;
        public string sSSSColour;
        public string sSSDName;
        public string sSSDManagementNo;
        public string sSSDTag;
        public DateTime sSSDDOB;
        public string sSSDHerdBookNo;
        public string sSSDColour;
        public string sSDName;
        public string sSDManagementNo;
        public string sSDTag;
        public DateTime sSDDOB;
        public string sSDHerdBookNo;
        public string sSDColour;
        public string sSDSName;
        public string sSDSManagementNo;
        public string sSDSTag;
        public DateTime sSDSDOB;
        public string sSDSHerdBookNo;
        public string sSDSColour;
        public string sSDDName;
        public string sSDDManagementNo;
        public string sSDDTag;
        public DateTime sSDDDOB;
        public string sSDDHerdBookNo;
        public string sSDDColour;
        public string sDSName;
        public string sDSManagementNo;
        public string sDSTag;
        public DateTime sDSDOB;
        public string sDSHerdBookNo;
        public string sDSColour;
        public string sDSDName;
        public string sDSDManagementNo;
        public string sDSDTag;
        public DateTime sDSDDOB;
        public string sDSDHerdBookNo;
        public string sDSDColour;
        public string sDSSName;
        public string sDSSManagementNo;
        public string sDSSTag;
        public DateTime sDSSDOB;
        public string sDSSHerdBookNo;
        public string sDSSColour;
        public string sDDName;
        public string sDDManagementNo;
        public string sDDTag;
        public DateTime sDDDOB;
        public string sDDHerdBookNo;
        public string sDDColour;
        public string sDDDName;
        public string sDDDManagementNo;
        public string sDDDTag;
        public DateTime sDDDDOB;
        public string sDDDHerdBookNo;
        public string sDDDColour;
        public string sDDSName;
        public string sDDSManagementNo;
        public string sDDSTag;
        public DateTime sDDSDOB;
        public string sDDSHerdBookNo;
        public string sDDSColour;
        /// <summary>
        /// The dam side mirrors the sire side: 15 positions whose prefixes start with D, with the
        /// same six fields for each.
        /// </summary>
        public string dName;
        public string dManagementNo;
        public string dTag;
        public DateTime dDOB;
        public string dHerdBookNo;
        public string dColour;
        public string dSName;
        public string dSManagementNo;
        public string dSTag;
        public DateTime dSDOB;
        public string dSHerdBookNo;
        public string dSColour;
        public string dDName;
        public string dDManagementNo;
        public string dDTag;
        public DateTime dDDOB;
        public string dDHerdBookNo;
        public string dDColour;
        public string dSSName;
        public string dSSManagementNo;
        public string dSSTag;
        public DateTime dSSDOB;
        public string dSSHerdBookNo;
        public string dSSColour;
        public string dSSDName;
        public string dSSDManagementNo;
        public string dSSDTag;
        public DateTime dSSDDOB;
        public string dSSDHerdBookNo;
        public string dSSDColour;
        public string dSSSName;
        public string dSSSManagementNo;
        public string dSSSTag;
        public DateTime dSSSDOB;
        public string dSSSHerdBookNo;
        public string dSSSColour;
        public string dSDName;
        public string dSDManagementNo;
        public string dSDTag;
        public DateTime dSDDOB;
        public string dSDHerdBookNo;
        public string dSDColour;
        public string dSDDName;
        public string dSDDManagementNo;
        public string dSDDTag;
        public DateTime dSDDDOB;
        public string dSDDHerdBookNo;
        public string dSDDColour;
        public string dSDSName;
        public string dSDSManagementNo;
        public string dSDSTag;
        public DateTime dSDSDOB;
        public string dSDSHerdBookNo;
        public string dSDSColour;
        public string dDSName;
        public string dDSManagementNo;
        public string dDSTag;
        public DateTime dDSDOB;
        public string dDSHerdBookNo;
        public string dDSColour;
        public string dDSDName;
        public string dDSDManagementNo;
        public string dDSDTag;
        public DateTime dDSDDOB;
        public string dDSDHerdBookNo;
        public string dDSDColour;
        public string dDSSName;
        public string dDSSManagementNo;
        public string dDSSTag;
        public DateTime dDSSDOB;
        public string dDSSHerdBookNo;
        public string dDSSColour;
        public string dDDName;
        public string dDDManagementNo;
        public string dDDTag;
        public DateTime dDDDOB;
        public string dDDHerdBookNo;
        public string dDDColour;
        public string dDDSName;
        public string dDDSManagementNo;
        public string dDDSTag;
        public DateTime dDDSDOB;
        public string dDDSHerdBookNo;
        public string dDDSColour;
        public string dDDDName;
        public string dDDDManagementNo;
        public string dDDDTag;
        public DateTime dDDDDOB;
        public string dDDDHerdBookNo;
        public string dDDDColour;

        /// <summary>
        /// Only the animal ID is set here. It keys both the row lookup in getAnimalEntry and the
        /// WHERE clause of an update, so it must match the stored row before ShowHtmlDet or
        /// UpdateDatabaseTransaction is used.
        /// </summary>
        public ScottishEliteFamilyTree(long pInternalAnimalID)
        {
            internalAnimalID = pInternalAnimalID;
        }

        /// <summary>
        /// Loads the rows whose InternalAnimalID equals this instance's ID and returns the first
        /// one, or null when none match. If several rows match, only the first row from the load is
        /// used. A fresh DataAccess is created on every call, so nothing is cached between calls.
        /// </summary>
        private DataRow getAnimalEntry()
        {
            DataRow dr = null;
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalAnimalID",
                internalAnimalID, "ScottishEliteFamilyTree");
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                dr = dt.Rows[0];
            }
            return dr;
        }
        public string ShowHtmlDet(string pEntry)
        {
            string s = "";
            // Each call reruns the query, so rendering all 30 positions for one animal means 30
            // separate loads of the same row.
            DataRow dr = getAnimalEntry();

            // A missing row returns an empty string before any column is read, so a prefix that
            // names no column only throws once a row exists.
            if (dr == null)
                return "";

            // Stays empty when the DOB column is blank. DBNull converts to an empty string through
            // ToString, so a null DOB also takes this path.
            string cd = "";

            // The DataRow indexer looks columns up by name, so pEntry must be an exact prefix such
            // as S, SD or DDSS. Any other value throws here.
            if (dr[pEntry + " DOB"].ToString().Trim() != "")
            {
                // The stored value is turned into text and parsed back using the current culture.
                // It is then shown as a short date in that culture, and any time part is dropped.
                cd = DateTime.Parse(dr[pEntry + " DOB"].ToString().Trim()).ToShortDateString();
            }


            // Example: prefix SD with Name "Rose ", Tag "A12", Colour "Black", a null DOB and Herd
            // Book No "HB9" gives <b>Rose</b> A12</br>Black//Herd Bk:HB9. The empty date leaves
            // the two slashes adjacent, and every value is trimmed first.
            s = string.Format("<b>{0}</b> {1}</br>{2}/{3}/Herd Bk:{4}",
                                   dr[pEntry + " Name"].ToString().Trim(),
                                   dr[pEntry + " Tag"].ToString().Trim(),
                                   dr[pEntry + " Colour"].ToString().Trim(),
                                   cd,
                                   dr[pEntry + " Herd Book No"].ToString().Trim());

            return s;
        }
        public string PrintAncestoryDocument(long pEnterpriseID)
        {
            string s = "";
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, "ScottishEliteFamilyTree");

            return s;
        }
        /// <summary>
        /// Adds to database.
        /// </summary>
        public void AddToDatabase()
        {
            // Creates its own DataAccess and passes false for the transaction flag, so this insert
            // is not grouped with any caller's other work.
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// Adds to database transaction.
        /// </summary>
        /// <param name="pDa">The p da.</param>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Inserts through the caller's DataAccess with the transaction flag set, so the row is
            // written as part of the work the caller runs on that same object.
            writeToDatabase(true, pDa, true);
        }
        /// <summary>
        /// Updates the database transaction.
        /// </summary>
        /// <param name="pDa">The p da.</param>
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            // Updates exist only in this transaction form. The target row is chosen by
            // internalAnimalID alone, so the ID given to the constructor must already be stored.
            writeToDatabase(false, pDa, true);
        }

        /// <summary>
        /// Writes to database.
        /// </summary>
        /// <param name="pNewEntry">if set to <c>true</c> [p new entry].</param>
        /// <param name="pDa">The p da.</param>
        /// <param name="pTransaction">if set to <c>true</c> [p transaction].</param>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            // The builder mode decides which outputs are read afterwards: Columns and Values for
            // the insert branch, and SetString for the update branch.
            SqlStringBuilder sb;
            if (pNewEntry)
                sb = new SqlStringBuilder(eSqlStringType.Insert);
            else
                sb = new SqlStringBuilder(eSqlStringType.Update);


            // InternalAnimalID is added in both modes, so an update also sets this column, to the
            // same value its WHERE clause matches.
            sb.AddNameValue("InternalAnimalID", internalAnimalID);
            // Column names contain spaces and are therefore bracketed. The sire branch is written
            // first: 15 positions with six columns each, in the same nested order as the fields.
            sb.AddNameValue("[S Name]", sName);
            sb.AddNameValue("[S Management No]", sManagementNo);
            sb.AddNameValue("[S Tag]", sTag);
            // DOB values go in as DateTime rather than text. An unassigned one carries 0001-01-01
            // into the statement, on insert and update alike.
            sb.AddNameValue("[S DOB]", sDOB);
            sb.AddNameValue("[S Herd Book No]", sHerdBookNo);
            sb.AddNameValue("[S Colour]", sColour);
            sb.AddNameValue("[SS Name]", sSName);
            sb.AddNameValue("[SS Management No]", sSManagementNo);
            sb.AddNameValue("[SS Tag]", sSTag);
            sb.AddNameValue("[SS DOB]", sSDOB);
            sb.AddNameValue("[SS Herd Book No]", sSHerdBookNo);
            sb.AddNameValue("[SS Colour]", sSColour);
            sb.AddNameValue("[SD Name]", sDName);
            sb.AddNameValue("[SD Management No]", sDManagementNo);
            sb.AddNameValue("[SD Tag]", sDTag);
            sb.AddNameValue("[SD DOB]", sDDOB);
            sb.AddNameValue("[SD Herd Book No]", sDHerdBookNo);
            sb.AddNameValue("[SD Colour]", sDColour);

            // Great and great-great positions: each column prefix is the field name with its first
            // letter capitalised, so field sSSD writes the [SSSD ...] columns and sSDS writes
            // [SSDS ...].
            sb.AddNameValue("[SSS Name]", sSSName);
            sb.AddNameValue("[SSS Management No]", sSSManagementNo);
            sb.AddNameValue("[SSS Tag]", sSSTag);
            sb.AddNameValue("[SSS DOB]", sSSDOB);
            sb.AddNameValue("[SSS Herd Book No]", sSSHerdBookNo);
            sb.AddNameValue("[SSS Colour]", sSSColour);
            sb.AddNameValue("[SSSD Name]", sSSDName);
            sb.AddNameValue("[SSSD Management No]", sSSDManagementNo);
            sb.AddNameValue("[SSSD Tag]", sSSDTag);
            sb.AddNameValue("[SSSD DOB]", sSSDDOB);
            sb.AddNameValue("[SSSD Herd Book No]", sSSDHerdBookNo);
            sb.AddNameValue("[SSSD Colour]", sSSDColour);
            sb.AddNameValue("[SSSS Name]", sSSSName);
            sb.AddNameValue("[SSSS Management No]", sSSSManagementNo);
            sb.AddNameValue("[SSSS Tag]", sSSSTag);
            sb.AddNameValue("[SSSS DOB]", sSSSDOB);
            sb.AddNameValue("[SSSS Herd Book No]", sSSSHerdBookNo);
            sb.AddNameValue("[SSSS Colour]", sSSSColour);

            sb.AddNameValue("[SSD Name]", sSDName);
            sb.AddNameValue("[SSD Management No]", sSDManagementNo);
            sb.AddNameValue("[SSD Tag]", sSDTag);
            sb.AddNameValue("[SSD DOB]", sSDDOB);
            sb.AddNameValue("[SSD Herd Book No]", sSDHerdBookNo);
            sb.AddNameValue("[SSD Colour]", sSDColour);
            sb.AddNameValue("[SSDS Name]", sSDSName);
            sb.AddNameValue("[SSDS Management No]", sSDSManagementNo);
            sb.AddNameValue("[SSDS Tag]", sSDSTag);
            sb.AddNameValue("[SSDS DOB]", sSDSDOB);
            sb.AddNameValue("[SSDS Herd Book No]", sSDSHerdBookNo);
            sb.AddNameValue("[SSDS Colour]", sSDSColour);
            sb.AddNameValue("[SSDD Name]", sSDDName);
            sb.AddNameValue("[SSDD Management No]", sSDDManagementNo);
            sb.AddNameValue("[SSDD Tag]", sSDDTag);
            sb.AddNameValue("[SSDD DOB]", sSDDDOB);
            sb.AddNameValue("[SSDD Herd Book No]", sSDDHerdBookNo);
            sb.AddNameValue("[SSDD Colour]", sSDDColour);

            sb.AddNameValue("[SDS Name]", sDSName);
            sb.AddNameValue("[SDS Management No]", sDSManagementNo);
            sb.AddNameValue("[SDS Tag]", sDSTag);
            sb.AddNameValue("[SDS DOB]", sDSDOB);
            sb.AddNameValue("[SDS Herd Book No]", sDSHerdBookNo);
            sb.AddNameValue("[SDS Colour]", sDSColour);
            sb.AddNameValue("[SDSS Name]", sDSSName);
            sb.AddNameValue("[SDSS Management No]", sDSSManagementNo);
            sb.AddNameValue("[SDSS Tag]", sDSSTag);
            sb.AddNameValue("[SDSS DOB]", sDSSDOB);
            sb.AddNameValue("[SDSS Herd Book No]", sDSSHerdBookNo);
            sb.AddNameValue("[SDSS Colour]", sDSSColour);
            sb.AddNameValue("[SDSD Name]", sDSDName);
            sb.AddNameValue("[SDSD Management No]", sDSDManagementNo);
            sb.AddNameValue("[SDSD Tag]", sDSDTag);
            sb.AddNameValue("[SDSD DOB]", sDSDDOB);
            sb.AddNameValue("[SDSD Herd Book No]", sDSDHerdBookNo);
            sb.AddNameValue("[SDSD Colour]", sDSDColour);

            sb.AddNameValue("[SDD Name]", sDDName);
            sb.AddNameValue("[SDD Management No]", sDDManagementNo);
            sb.AddNameValue("[SDD Tag]", sDDTag);
            sb.AddNameValue("[SDD DOB]", sDDDOB);
            sb.AddNameValue("[SDD Herd Book No]", sDDHerdBookNo);
            sb.AddNameValue("[SDD Colour]", sDDColour);
            sb.AddNameValue("[SDDS Name]", sDDSName);
            sb.AddNameValue("[SDDS Management No]", sDDSManagementNo);
            sb.AddNameValue("[SDDS Tag]", sDDSTag);
            sb.AddNameValue("[SDDS DOB]", sDDSDOB);
            sb.AddNameValue("[SDDS Herd Book No]", sDDSHerdBookNo);
            sb.AddNameValue("[SDDS Colour]", sDDSColour);
            sb.AddNameValue("[SDDD Name]", sDDDName);
            sb.AddNameValue("[SDDD Management No]", sDDDManagementNo);
            sb.AddNameValue("[SDDD Tag]", sDDDTag);
            sb.AddNameValue("[SDDD DOB]", sDDDDOB);
            sb.AddNameValue("[SDDD Herd Book No]", sDDDHerdBookNo);
            sb.AddNameValue("[SDDD Colour]", sDDDColour);

            // The dam branch has the same shape and order as the sire branch, from the dam herself
            // down to her eight great-great-grandparents.
            sb.AddNameValue("[D Name]", dName);
            sb.AddNameValue("[D Management No]", dManagementNo);
            sb.AddNameValue("[D Tag]", dTag);
            sb.AddNameValue("[D DOB]", dDOB);
            sb.AddNameValue("[D Herd Book No]", dHerdBookNo);
            sb.AddNameValue("[D Colour]", dColour);

            sb.AddNameValue("[DS Name]", dSName);
            sb.AddNameValue("[DS Management No]", dSManagementNo);
            sb.AddNameValue("[DS Tag]", dSTag);
            sb.AddNameValue("[DS DOB]", dSDOB);
            sb.AddNameValue("[DS Herd Book No]", dSHerdBookNo);
            sb.AddNameValue("[DS Colour]", dSColour);
            sb.AddNameValue("[DD Name]", dDName);
            sb.AddNameValue("[DD Management No]", dDManagementNo);
            sb.AddNameValue("[DD Tag]", dDTag);
            sb.AddNameValue("[DD DOB]", dDDOB);
            sb.AddNameValue("[DD Herd Book No]", dDHerdBookNo);
            sb.AddNameValue("[DD Colour]", dDColour);

            sb.AddNameValue("[DSS Name]", dSSName);
            sb.AddNameValue("[DSS Management No]", dSSManagementNo);
            sb.AddNameValue("[DSS Tag]", dSSTag);
            sb.AddNameValue("[DSS DOB]", dSSDOB);
            sb.AddNameValue("[DSS Herd Book No]", dSSHerdBookNo);
            sb.AddNameValue("[DSS Colour]", dSSColour);
            sb.AddNameValue("[DSSD Name]", dSSDName);
            sb.AddNameValue("[DSSD Management No]", dSSDManagementNo);
            sb.AddNameValue("[DSSD Tag]", dSSDTag);
            sb.AddNameValue("[DSSD DOB]", dSSDDOB);
            sb.AddNameValue("[DSSD Herd Book No]", dSSDHerdBookNo);
            sb.AddNameValue("[DSSD Colour]", dSSDColour);
            sb.AddNameValue("[DSSS Name]", dSSSName);
            sb.AddNameValue("[DSSS Management No]", dSSSManagementNo);
            sb.AddNameValue("[DSSS Tag]", dSSSTag);
            sb.AddNameValue("[DSSS DOB]", dSSSDOB);
            sb.AddNameValue("[DSSS Herd Book No]", dSSSHerdBookNo);
            sb.AddNameValue("[DSSS Colour]", dSSSColour);
            sb.AddNameValue("[DSD Name]", dSDName);
            sb.AddNameValue("[DSD Management No]", dSDManagementNo);
            sb.AddNameValue("[DSD Tag]", dSDTag);
            sb.AddNameValue("[DSD DOB]", dSDDOB);
            sb.AddNameValue("[DSD Herd Book No]", dSDHerdBookNo);
            sb.AddNameValue("[DSD Colour]", dSDColour);
            sb.AddNameValue("[DSDS Name]", dSDSName);
            sb.AddNameValue("[DSDS Management No]", dSDSManagementNo);
            sb.AddNameValue("[DSDS Tag]", dSDSTag);
            sb.AddNameValue("[DSDS DOB]", dSDSDOB);
            sb.AddNameValue("[DSDS Herd Book No]", dSDSHerdBookNo);
            sb.AddNameValue("[DSDS Colour]", dSDSColour);
            sb.AddNameValue("[DSDD Name]", dSDDName);
            sb.AddNameValue("[DSDD Management No]", dSDDManagementNo);
            sb.AddNameValue("[DSDD Tag]", dSDDTag);
            sb.AddNameValue("[DSDD DOB]", dSDDDOB);
            sb.AddNameValue("[DSDD Herd Book No]", dSDDHerdBookNo);
            sb.AddNameValue("[DSDD Colour]", dSDDColour);
            sb.AddNameValue("[DDS Name]", dDSName);
            sb.AddNameValue("[DDS Management No]", dDSManagementNo);
            sb.AddNameValue("[DDS Tag]", dDSTag);
            sb.AddNameValue("[DDS DOB]", dDSDOB);
            sb.AddNameValue("[DDS Herd Book No]", dDSHerdBookNo);
            sb.AddNameValue("[DDS Colour]", dDSColour);
            sb.AddNameValue("[DDSD Name]", dDSDName);
            sb.AddNameValue("[DDSD Management No]", dDSDManagementNo);
            sb.AddNameValue("[DDSD Tag]", dDSDTag);
            sb.AddNameValue("[DDSD DOB]", dDSDDOB);
            sb.AddNameValue("[DDSD Herd Book No]", dDSDHerdBookNo);
            sb.AddNameValue("[DDSD Colour]", dDSDColour);
            sb.AddNameValue("[DDSS Name]", dDSSName);
            sb.AddNameValue("[DDSS Management No]", dDSSManagementNo);
            sb.AddNameValue("[DDSS Tag]", dDSSTag);
            sb.AddNameValue("[DDSS DOB]", dDSSDOB);
            sb.AddNameValue("[DDSS Herd Book No]", dDSSHerdBookNo);
            sb.AddNameValue("[DDSS Colour]", dDSSColour);

            sb.AddNameValue("[DDD Name]", dDDName);
            sb.AddNameValue("[DDD Management No]", dDDManagementNo);
            sb.AddNameValue("[DDD Tag]", dDDTag);
            sb.AddNameValue("[DDD DOB]", dDDDOB);
            sb.AddNameValue("[DDD Herd Book No]", dDDHerdBookNo);
            sb.AddNameValue("[DDD Colour]", dDDColour);
            sb.AddNameValue("[DDDD Name]", dDDDName);
            sb.AddNameValue("[DDDD Management No]", dDDDManagementNo);
            sb.AddNameValue("[DDDD Tag]", dDDDTag);
            sb.AddNameValue("[DDDD DOB]", dDDDDOB);
            sb.AddNameValue("[DDDD Herd Book No]", dDDDHerdBookNo);
            sb.AddNameValue("[DDDD Colour]", dDDDColour);
            sb.AddNameValue("[DDDS Name]", dDDSName);
            sb.AddNameValue("[DDDS Management No]", dDDSManagementNo);
            sb.AddNameValue("[DDDS Tag]", dDDSTag);
            sb.AddNameValue("[DDDS DOB]", dDDSDOB);
            sb.AddNameValue("[DDDS Herd Book No]", dDDSHerdBookNo);
            // This is the only pair passed through LastNameValue, and it is the final call on the
            // builder. A new column belongs before it, or must take over this call while the
            // current last pair switches to AddNameValue.
            sb.LastNameValue("[DDDS Colour]", dDDSColour);

            if (pNewEntry)
            {
                // Columns and Values are built from the same ordered pairs, so the nth column
                // lines up with the nth value. That is 181 pairs: the ID plus 30 positions of six
                // values each.
                string sql = string.Format("INSERT INTO [ScottishEliteFamilyTree] ({0}) VALUES ({1})", sb.Columns, sb.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                // The numeric ID is formatted into a quoted literal in the WHERE clause. The SET
                // list covers every column, so a field left unassigned replaces the stored value
                // with whatever the builder makes of null or 0001-01-01.
                string sql = string.Format("UPDATE [ScottishEliteFamilyTree] SET {0} WHERE InternalAnimalID = '{1}' ", sb.SetString, this.internalAnimalID);
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }
    }
}
