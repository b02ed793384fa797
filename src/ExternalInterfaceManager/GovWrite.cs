/*
 * Tracks animal events (births, moves on and moves off) that must be registered with a government
 * database, one GovWrite row per request. The list methods join GovWrite with Animal, Herd and
 * FarmEnterprise, filter on the written flag and this instance's govDatabase, and formatForDisplay
 * adds readable text columns. RegisterEntries takes a herd's pending writes, sends them through
 * CTSWebServiceInterface, reads each row's Written and Reply back from the table, and saves them
 * in one transaction. BuildRegFile writes the same kind of rows to a comma-separated text file
 * instead. Herd-based listing needs internalHerdID and govDatabase set first, by a constructor or
 * RegisterEntries.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using Utilities;
using DatabaseInteraction;
using IDManagement;
using AlreTia;

namespace ExternalInterfaceManager
{
    public class GovWrite
    {
        /// <summary>
        /// Integer value of eGovWriteType; used in list filters and saved with the row.
        /// </summary>
        private int writeType;
        private long internalAnimalID;
        private DateTime requestedDate;
        private DateTime lastWritten;
        private string reply;
        private string warning;
        /// <summary>
        /// 1 once the write has been registered, 0 while pending; the list methods filter on it.
        /// </summary>
        private int written;
        /// <summary>
        /// Shown as Yes only when 1.
        /// </summary>
        private int passportReceived;
        private long writeID;
        /// <summary>
        /// Herd whose writes ListWrites returns; set by the herd constructor or RegisterEntries,
        /// and used by formatForDisplay to look up the dam.
        /// </summary>
        private long internalHerdID;
        /// <summary>
        /// Integer value of eGovDatabaseType; every list query filters on it and it is saved with
        /// each row.
        /// </summary>
        private int govDatabase;
        // Max length of reply allowed by CTS
        private static int MAX_CTS_REPLY = 600;

        public int GovDatabase
        {
            get { return this.govDatabase; }
            set { this.govDatabase = value; }
        }

        public int PassportReceived
        {
            get { return this.passportReceived; }
            set { this.passportReceived = value; }
        }

        public int WriteType
        {
            get { return this.writeType; }
            set { this.writeType = value; }
        }

        public long InternalAnimalID
        {
            get { return this.internalAnimalID; }
            set { this.internalAnimalID = value; }
        }

        public long WriteID
        {
            get { return this.writeID; }
            set { this.writeID = value; }
        }

        public DateTime RequestedDate
        {
            get { return this.requestedDate; }
            set { this.requestedDate = value; }
        }

        public DateTime LastWritten
        {
            get { return this.lastWritten; }
            set { this.lastWritten = value; }
        }

        public string Reply
        {
            get { return this.reply; }
            set { this.reply = value; }
        }
        public string Warning
        {
            get { return this.warning; }
            set { this.warning = value; }
        }
        public int Written
        {
            get { return this.written; }
            set { this.written = value; }
        }

        /// <summary>
        /// New constructor - just set the gov database
        /// </summary>
        /// <param name="pGovDatabase"></param>
        public GovWrite(eGovDatabaseType pGovDatabase)
        {
            // Leaves WriteID at 0, so this instance serves listing, not loading or saving a single
            // row.
            this.govDatabase = Convert.ToInt32(pGovDatabase);
        }

        /// <summary>
        /// constructors
        /// </summary>
        public GovWrite()
        {
            // Takes the WriteID from the GovWriteID counter so that a new row can be inserted with
            // it.
            IDManager idm = new IDManager("GovWriteID");
            this.writeID = idm.CurrentID;
        }

        public GovWrite(long pWriteID)
        {
            // Only stores the ID; call LoadFromDatabase to fill the other fields.
            this.writeID = pWriteID;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GovWrite(eGovDatabaseType pGovDatabase, long pInternalHerdID)
        {
            // Gives a new WriteID along with the database and herd, so the instance can both list
            // a herd's writes and be inserted.
            IDManager nextMaIdm = new IDManager("GovWriteID");
            this.writeID = nextMaIdm.CurrentID;
            this.govDatabase = Convert.ToInt32(pGovDatabase);

            this.internalHerdID = pInternalHerdID;
        }

        /// <summary>
        /// Constructor by type and animal ID
        /// </summary>
        public GovWrite(long pInternalAnimalID, eGovWriteType pUpdateType)
        {
            this.internalAnimalID = pInternalAnimalID;
            this.writeType = Convert.ToInt32(pUpdateType);
            // Fills the fields from the single GovWrite row for this animal and type.
            this.loadFromDatabaseByAnimalAndType();
        }

        /// <summary>
        /// Set the update so as not to be done again
        /// </summary>
        public void SetAsWritten()
        {
            // Marks the write as done in memory only; UpdateDatabase or UpdateDatabaseTransaction
            // persists it.
            this.lastWritten = DateTime.Now;
            this.written = 1;
        }

        /// <summary>
        /// List Writes by type
        /// </summary>
        /// <param name="pUpdateType"></param>
        /// <param name="pWhere"></param>
        private DataTable listWrites(eGovWriteType pUpdateType, string pWhere)
        {
            // Only show animals that are not superceded
            string where = pWhere + " AND Animal.Superceded = '0'";
            // pWhere must start with AND, since the superceded condition is appended with another
            // AND; the WriteType column and value passed to the loader restrict rows to the
            // requested type.
            DataAccess da = new DataAccess();
            da.LoadTripleJoinDatabaseTable("InternalAnimalID", "InternalHerdID", "EnterpriseID", 
                "GovWrite.WriteType", Convert.ToInt32(pUpdateType), "GovWrite", "Animal", "Herd",
                "FarmEnterprise", where);
            DataTable dt = da.ds.Tables[0];
            this.formatForDisplay(ref dt);
            return dt;
        }

        /// <summary>
        /// List all
        /// </summary>
        /// <param name="pWhere"></param>
        private DataTable listAllWrites(string pWhere)
        {
            // Only list animals not superceded
            DataAccess da = new DataAccess();
            // Uses Animal.Superceded = 0 as the key filter in place of a type, so writes of every
            // type are returned.
            da.LoadTripleJoinDatabaseTable("InternalAnimalID","InternalHerdID","EnterpriseID", 
                "Animal.Superceded", 0,
                "GovWrite","Animal","Herd","FarmEnterprise", pWhere);
            DataTable dt = da.ds.Tables[0];
            this.formatForDisplay(ref dt);
            return dt;
        }

        /// <summary>
        /// Build text File for registration
        /// </summary>
        /// <param name="pDv"></param>
        /// <param name="pType"></param>
        /// <returns></returns>
        public string BuildRegFile(DataView pDv, eGovWriteType pType)
        {
            // Each file takes a fresh number from the XmlFileID counter; e.g. Birth with number 42
            // gives code Birth42, the file C:\Registrations\Birth42.txt, and a return value of
            // Birth42.txt.
            IDManager idm = new IDManager("XmlFileID");
            long idxml = idm.CurrentID;
            string idxmlstr = idxml.ToString();

            // Set name of the file
            string registrationCodeStr = pType.ToString() + idxmlstr;
            // Any type other than Birth, MoveOn or MoveOff returns Error before a file is created.
            switch (pType)
            {
                case eGovWriteType.Birth:
                    break;
                case eGovWriteType.MoveOn:
                    break;
                case eGovWriteType.MoveOff:
                    break;
                default:
                    return "Error";
            }
            // Start in root directory
            string pathStr = "C:\\Registrations\\" + registrationCodeStr + ".txt";

            // Declare file
            System.IO.FileInfo fi = new System.IO.FileInfo(pathStr);
            // CreateText overwrites an existing file of the same name.
            System.IO.StreamWriter sw = fi.CreateText();

            // The header carries the record count; detail lines are numbered from 1, and a blank
            // ET dam or sire writes two empty fields so the field count stays fixed.
            if (pType == eGovWriteType.Birth)
            {
                // Write header
                sw.WriteLine(registrationCodeStr + ",H,RBI," + pDv.Count + ",,,,,,,,,,");
                ListManager lm = new ListManager("AnimalBreeds");
                for (int i = 0; i < pDv.Count; i++)
                {
                    int sex = (int)pDv[i]["Sex"];
                    string bcmsSex = "F";
                    // Sex values of 2 or less are written as M, all others as F.
                    if (sex <= 2) bcmsSex = "M";
                    string bcmsBreed = lm.GetBcmsName(pDv[i]["Breed"].ToString().Trim());
                    string recordStr = registrationCodeStr + ",D," + (i + 1).ToString() + ",ET,"
                        + pDv[i]["NationalID"].ToString().Trim() + ",ET,"
                        + pDv[i]["DamNationalID"].ToString().Trim();
                    if (pDv[i]["ETDam"].ToString().Trim() != "")
                        recordStr = recordStr + ",ET," + pDv[i]["ETDam"].ToString().Trim();
                    else
                        recordStr = recordStr + ",,";
                    if (pDv[i]["SireNationalID"].ToString().Trim() != "") 
                        recordStr = recordStr + ",ET," + pDv[i]["SireNationalID"].ToString().Trim();
                    else
                        recordStr = recordStr + ",,";
                    // DateOfBirth must hold a date for the cast to succeed; ToShortDateString uses
                    // the current culture's format.
                    recordStr = recordStr + "," + ((DateTime)pDv[i]["DateOfBirth"]).ToShortDateString();
                    recordStr = recordStr + "," + bcmsSex;
                    recordStr = recordStr + "," + bcmsBreed;
                    recordStr = recordStr + ",,,,,,,,,,,,,,,,,,,,";
                    sw.WriteLine(recordStr);
                }
            }
            else if (pType == eGovWriteType.MoveOff || pType == eGovWriteType.MoveOn)
            {
                //Write header
                sw.WriteLine(registrationCodeStr + ",H,BEM," + pDv.Count + ",,,,,,,,,,");
                // MoveOn lines use code 2 and JoinDate, MoveOff lines code 3 and DateOfMovement;
                // e.g. the first MoveOn row gives MoveOn42,D,1,ET,<NationalID>,2,<JoinDate>
                // followed by empty fields.
                string typeCode = "";
                string dateColumn = "";
                if (pType == eGovWriteType.MoveOn)
                {
                    typeCode = ",2,"; // on
                    dateColumn = "JoinDate";
                }
                else
                {
                    typeCode = ",3,"; // off
                    dateColumn = "DateOfMovement";
                }
                for (int i = 0; i < pDv.Count; i++)
                {
                    string recordStr = registrationCodeStr + ",D," + (i + 1).ToString() + ",ET,"
                        + pDv[i]["NationalID"].ToString().Trim() + typeCode
                        + ((DateTime)pDv[i][dateColumn]).ToShortDateString();
                    recordStr = recordStr + ",,,,,,,,,,,,,,,,,,,,";
                    sw.WriteLine(recordStr);
                }
            }

            // Closing flushes the lines to disk; fi.Name is the file name without its folder.
            sw.Close();
            return fi.Name;
        }

        /// <summary>
        /// List a herd
        /// </summary>
        /// <param name="pInternalHerdID"></param>
        private DataTable listWritesByHerd(long pInternalHerdID)
        {
            // Only list animals not superceded
            string where = " AND A.Superceded = '0'";
            DataAccess da = new DataAccess();
            // Joins Animal and GovWrite on InternalAnimalID for one herd and returns the rows
            // without added text columns.
            da.LoadJoinDatabaseTable("InternalAnimalID", "InternalHerdID", pInternalHerdID,
                "Animal", "GovWrite", where);
            return da.ds.Tables[0];
        }

        /// <summary>
        /// List 
        /// </summary>
        /// <param name="pInternalHerdID"></param>
        /// <param name="pType"></param>
        /// <param name="pWritten"></param>
        /// <returns></returns>
        public DataView ListWritesByHerdAndType(long pInternalHerdID, eGovWriteType pType, int pWritten)
        {
            DataTable dt = this.listWritesByHerd(pInternalHerdID);
            DataView dv = new DataView(dt);
            // Both values are matched as strings in the filter; pWritten is expected to be 0 or 1.
            dv.RowFilter = string.Format("WriteType = '{0}' and Written = '{1}'", (int)pType, pWritten);
            return dv;
        }

        /// <summary>
        /// Format a list output for display
        /// </summary>
        /// <param name="dt"></param>
        private void formatForDisplay(ref DataTable dt)
        {
            // Adds twelve text columns, so it must run once per table: adding a column name that
            // already exists throws.
            DateTime dob = new DateTime(0);
            dt.Columns.Add("DateOfBirthText", typeof(string));
            dt.Columns.Add("RequestedDateText", typeof(string));
            dt.Columns.Add("DateOfMovementText", typeof(string));
            dt.Columns.Add("DoneDateText", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("MobileNo", typeof(string));
            dt.Columns.Add("BreedText", typeof(string));
            dt.Columns.Add("DamFreezeBrand", typeof(string));
            dt.Columns.Add("PassportReceivedText", typeof(string));
            dt.Columns.Add("BcmsBreedText", typeof(string));
            dt.Columns.Add("SexText", typeof(string));
            dt.Columns.Add("SireText", typeof(string));
            ListManager lm = new ListManager("AnimalBreeds");

            // Now add the animal details
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Casting a null date throws, so the catch leaves that text column empty; dob is
                // reset between fields.
                try
                {
                    dob = (DateTime)dt.Rows[i]["DateOfBirth"];
                    dt.Rows[i]["DateOfBirthText"] = dob.ToShortDateString();                    
                }
                catch
                {
                    // Do nothing
                }
                dob = new DateTime(0);
                try
                {
                    dob = (DateTime)dt.Rows[i]["RequestedDate"];
                    dt.Rows[i]["RequestedDateText"] = dob.ToShortDateString();                    
                }
                catch
                {
                    // Do nothing
                }

                // Fetch DAm freeze brand
                if (dt.Rows[i]["DamNationalID"].ToString().Trim().Length > 3)
                {
                    // Only dam IDs longer than three characters are looked up, within this
                    // instance's internalHerdID; a result of 0 or less leaves the freeze brand
                    // empty.
                    long damID = AnimalManager.Animal.GetInternalIDEverInHerdExact(
                        dt.Rows[i]["DamNationalID"].ToString().Trim(), internalHerdID);
                    if (damID > 0)
                    {
                        AnimalManager.Animal dam = new AnimalManager.Animal(damID);
                        dt.Rows[i]["DamFreezeBrand"] = dam.FreezeBrand;
                    }
                }

                // Date of movemnt...i.e. death 
                dob = new DateTime(0);
                try
                {
                    dob = (DateTime)dt.Rows[i]["DateOfMovement"];
                    dt.Rows[i]["DateOfMovementText"] = dob.ToShortDateString();
                }
                catch
                {
                    // Do nothing
                }
                dob = new DateTime(0);
                try
                {
                    dob = (DateTime)dt.Rows[i]["DoneDate"];
                    dt.Rows[i]["DoneDateText"] = dob.ToShortDateString();
                }
                catch
                {
                    // Do nothing
                }

                // Set sire
                string sireStr = dt.Rows[i]["SireNationalID"].ToString().Trim();
                // A nonzero SireStockID gives Name(NationalID) from the sire stock record, e.g.
                // name Max and ID 123 give Max(123); otherwise the stored SireName is used.
                if (dt.Rows[i]["SireStockID"] != null
                    && dt.Rows[i]["SireStockID"].ToString().Trim() != ""
                    && (long)dt.Rows[i]["SireStockID"] != 0)
                {
                    EnterpriseManager.SireStock stock = new EnterpriseManager.SireStock();
                    DataRow dr = stock.View((long)dt.Rows[i]["SireStockID"]);
                    sireStr = dr["Name"].ToString().Trim() + "(" + dr["NationalID"].ToString().Trim() + ")";
                }
                else
                {
                    sireStr = dt.Rows[i]["SireName"].ToString().Trim();
                }
                dt.Rows[i]["SireText"] = sireStr;
                // Enterprise contact details are fetched for each row to fill company name and
                // mobile number.
                DataRow dr1 = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long)dt.Rows[i]["EnterpriseID"]);
                dt.Rows[i]["CompanyName"] = dr1["CompanyName"];
                dt.Rows[i]["MobileNo"] = dr1["MobileNumber"];
             
                // PassportReceived must parse as an integer; only 1 shows Yes.
                if (int.Parse(dt.Rows[i]["PassportReceived"].ToString().Trim())==1)
                    dt.Rows[i]["PassportReceivedText"] = "Yes";
                else
                    dt.Rows[i]["PassportReceivedText"] = "No";
                string breed = dt.Rows[i]["Breed"].ToString();
                // The breed code becomes both its display name and its Bcms name.
                dt.Rows[i]["BreedText"] = lm.GetName(breed);
                dt.Rows[i]["BcmsBreedText"] = lm.GetBcmsName(breed);
                // The stored Sex value is shown as its eAnimalSex name.
                AnimalManager.eAnimalSex animalSex = (AnimalManager.eAnimalSex)dt.Rows[i]["Sex"];
                dt.Rows[i]["SexText"] = animalSex.ToString();
            }
        }

        /// <summary>
        /// List all writes of a type
        /// </summary>
        /// <param name="pWritten"></param>
        /// <param name="pUpdateType"></param>
        /// <param name="pAdminID"></param>
        /// <returns></returns>
        public DataTable ListAllWritesByType(bool pWritten, eGovWriteType pUpdateType, long pAdminID)
        {
            // The admin check runs before any query; the filter uses this instance's govDatabase,
            // so construct with a database type.
            AdminSecurity.CheckAdmin(pAdminID);
            DataAccess da = new DataAccess();
            int written = 0;
            if (pWritten) written = 1;
            string where = string.Format("AND Written = {0}  AND GovDatabase = {1}",
                written, this.govDatabase);
            return this.listWrites(pUpdateType, where);
        }

        /// <summary>
        /// List all wrties
        /// </summary>
        /// <param name="pWritten"></param>
        /// <param name="pAdminID"></param>
        /// <returns></returns>
        public DataTable ListAllWrites(bool pWritten, long pAdminID)
        {
            // Same filters as ListAllWritesByType, with no restriction on type.
            AdminSecurity.CheckAdmin(pAdminID);
            DataAccess da = new DataAccess();
            int written = 0;
            if (pWritten) written = 1;
            string where = string.Format("AND Written = {0}  AND GovDatabase = {1}",
                written, this.govDatabase);
            return this.listAllWrites(where);
        }

        /// <summary>
        /// List Writes for a herd
        /// </summary>
        /// <param name="pWritten"></param>
        /// <param name="pUpdateType"></param>
        /// <returns></returns>
        public DataTable ListWrites(bool pWritten, eGovWriteType pUpdateType)
        {
            // An unset herd or database is only logged; the query below still runs with the values
            // as they are.
            if (internalHerdID == 0 || this.govDatabase == 0)
            {
                ErrorLog el = new ErrorLog(new Exception(), "Herd ID or Gov Database not set");
            }
            DataAccess da = new DataAccess();
            int written = 0;
            if (pWritten) written = 1;
            long pluginID = 0;
            // Allow multiherd plugin to see acroos all herds
            string herds = "(Animal.InternalHerdID = " + this.internalHerdID;
            // With the MultiHerdProfile plugin, pluginID is the enterprise whose other herds are
            // ORed in; e.g. herd 5 with sibling herds 7 and 9 gives (Animal.InternalHerdID = 5 OR
            // Animal.InternalHerdID = 7 OR Animal.InternalHerdID = 9).
            if (UserManager.UserPlugIn.CheckForPlugInFromHerdID(this.internalHerdID,
                UserManager.ePlugIns.MultiHerdProfile, out pluginID))
            {
                // Now find all other herds under this enterprise
                DataAccess da1 = new DataAccess();
                da1.LoadDatabaseTable("EnterpriseID", pluginID, "Herd");
                for (int i = 0; i < da1.ds.Tables[0].Rows.Count; i++)
                {
                    long internalHerdID = (long)da1.ds.Tables[0].Rows[i]["InternalHerdID"];
                    if (internalHerdID != this.internalHerdID)
                    {
                        herds = herds + " OR Animal.InternalHerdID = " + internalHerdID;
                    }
                }
            }
            herds = herds + ")";
            string where = string.Format("AND Written = {0} and {1}  AND GovDatabase = {2}",
                written, herds, this.govDatabase);
            return this.listWrites(pUpdateType, where);
        }

        /// <summary>
        /// Registration without a herd registers nothing
        /// </summary>
        /// <param name="pUpdateType"></param>
        /// <returns></returns>
        public int RegisterEntries(eGovWriteType pUpdateType)
        {
            // Always returns 0; the overload taking a herd ID does the registering.
            return 0;
        }

        /// <summary>
        /// Register By Herd
        /// </summary>
        /// <param name="pUpdateType"></param>
        /// <param name="pInternalHerdID"></param>
        /// <returns></returns>
        public int RegisterEntries(eGovWriteType pUpdateType, long pInternalHerdID)
        {
            // Sets the herd that ListWrites reads, then lists only pending writes of this type.
            this.internalHerdID = pInternalHerdID;
            ArrayList writeArr = new ArrayList();
            DataTable dt = this.ListWrites(false, pUpdateType);
            int numRows = dt.Rows.Count;
            // With nothing pending, returns 0 without contacting the service.
            if (numRows == 0)
            {
                return numRows;
            }
            // Make sure all requests being registered are under same username and password
            DataRow dr = dt.Rows[0];
            // Create interface
            CTSWebServiceInterface wi = new CTSWebServiceInterface(
                dr["GovUsername"].ToString().Trim(), dr["GovPassword"].ToString().Trim(),
                dr["MinistryHerdNUmber"].ToString().Trim());
            // Service
            if (pUpdateType == eGovWriteType.Birth)
            {
                // RegisterEvents receives the table by reference, and the loop below reads each
                // row's Written and Reply from it afterwards; MoveOn and MoveOff both use the Move
                // service, and other types make no call.
                wi.RegisterEvents(ref dt, eCTSRegServiceType.Birth);
            }
            else if (pUpdateType == eGovWriteType.MoveOn)
            {
                wi.RegisterEvents(ref dt, eCTSRegServiceType.Move);
            }
            else if (pUpdateType == eGovWriteType.MoveOff)
            {
                wi.RegisterEvents(ref dt, eCTSRegServiceType.Move);
            }
                        
            // Process Result into arr list
            for (int i = 0; i < numRows; i++)
            {
                dr = dt.Rows[i];
                // Reloading by WriteID keeps the stored fields, so the update changes only
                // LastWritten, Written and Reply.
                GovWrite gw = new GovWrite((long)dr["WriteID"]);
                gw.LoadFromDatabase();
                gw.LastWritten = DateTime.Now;
                gw.Written = (int)dr["Written"];
                string reply = dr["Reply"].ToString().Trim();
                // Cut down reply if too big for CTS
                if (reply.Length > MAX_CTS_REPLY)
                {
                    // Replies longer than MAX_CTS_REPLY (600) are cut, e.g. a 750-character reply
                    // keeps its first 600 characters.
                    reply = reply.Substring(0, MAX_CTS_REPLY);
                }
                gw.Reply = reply;
                writeArr.Add(gw);
            }
            // Send results back to DB
            DataAccess da = new DataAccess();
            // All updates share one transaction, committed after every write has been updated.
            da.StartTransaction();
            for (int i = 0; i < writeArr.Count; i++)
            {
                ((GovWrite)writeArr[i]).UpdateDatabaseTransaction(da);
            }
            da.CommitTransaction();
            // The count is the number of pending rows listed, whatever each row's Written value
            // turned out to be.
            return numRows;
        }

        /// <summary>
        /// Set values
        /// </summary>
        /// <param name="pType"></param>
        /// <param name="pAnimalID"></param>
        public void SetValues(eGovWriteType pType, long pAnimalID)
        {
            // Prepares a new request stamped with the current time; AddToDatabaseTransaction then
            // inserts it.
            this.writeType = Convert.ToInt32(pType);
            this.internalAnimalID = pAnimalID;
            this.requestedDate = DateTime.Now;
        }

        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Inserts a new row through the caller's DataAccess inside its transaction.
            this.writeToDatabase(true, pDa, true);
        }

        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            this.writeToDatabase(false, pDa, true);
        }

        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            // Updates outside any transaction, with its own DataAccess.
            this.writeToDatabase(false, da, false);
        }

        /// <summary>
        /// Write to database
        /// </summary>
        /// <param name="pNewEntry"></param>
        /// <param name="pDa"></param>
        /// <param name="pTransaction"></param>
        private void writeToDatabase(bool pNewEntry,
            DataAccess pDa, bool pTransaction)
        {
            // Use the sqlString Builder
            SqlStringBuilder ssb;
            if (pNewEntry)
            {
                ssb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                ssb = new SqlStringBuilder(eSqlStringType.Update);
            }
            // Insert and update write the same ten columns; GovDatabase goes last through
            // LastNameValue.
            ssb.AddNameValue("WriteID", (object)this.writeID);
            ssb.AddNameValue("WriteType", (object)this.writeType);
            ssb.AddNameValue("InternalAnimalID", (object)this.internalAnimalID);
            ssb.AddNameValue("RequestedDate", this.requestedDate);
            ssb.AddNameValue("LastWritten", this.lastWritten);
            ssb.AddNameValue("Reply", (object)this.Reply);
            ssb.AddNameValue("PassportReceived", (object)this.passportReceived);
            ssb.AddNameValue("Warning", (object)this.Warning);
            ssb.AddNameValue("Written", (object)this.Written);
            ssb.LastNameValue("GovDatabase", (object)this.govDatabase);

            // Do the insert/Update
            string sql;
            if (pNewEntry)
            {
                sql = string.Format("INSERT INTO [GovWrite] ({0}) VALUES ({1})",ssb.Columns, ssb.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                // The update matches the row by this.writeID, so the ID must be set.
                sql = string.Format("UPDATE [GovWrite] SET {0} WHERE WriteID = '{1}'",ssb.SetString, this.writeID);
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }

        /// <summary>
        /// Populate Object From Database
        /// </summary>
        /// <returns></returns>
        public void LoadFromDatabase()
        {
            // A zero WriteID is only logged; loading still goes ahead.
            if (this.writeID == 0)
            {
                string exceptionString;
                Exception ex = new Exception();
                exceptionString = string.Format("Write ID value not set", new object[0]);
                ErrorLog el = new ErrorLog(ex, exceptionString);
            }
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("WriteID", this.writeID, "GovWrite");
            // CheckSingleRow gets a message naming the ID, and PopulateVariables then copies the
            // loaded row into this object's fields.
            da.CheckSingleRow(string.Format("Viewing Write Update with ID {0}", this.writeID));
            da.PopulateVariables(this);
        }

        /// <summary>
        /// Load from database by type and animal
        /// </summary>
        private void loadFromDatabaseByAnimalAndType()
        {
            if (this.internalAnimalID == 0)
            {
                string exceptionString;
                Exception ex = new Exception();
                exceptionString = string.Format("Animal ID value not set", new object[0]);
                ErrorLog el = new ErrorLog(ex, exceptionString);
            }
            // Filters on this.writeType, so it must be set first, as the type-and-animal
            // constructor does.
            string where = string.Format("WriteType = {0}", this.writeType);
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalAnimalID", this.internalAnimalID, where, "GovWrite");
            da.CheckSingleRow(string.Format("Viewing Internal AnimalID with ID {0}", this.internalAnimalID));
            da.PopulateVariables(this);
        }
    }
}
