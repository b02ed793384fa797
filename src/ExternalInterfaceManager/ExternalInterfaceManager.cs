/*
 * Keeps a herd's breed society login details and a log of calf registration requests in the
 * database, and sends those requests to a remote society service over HTTP. BreedSocietyInfo rows
 * are loaded by their own ID or by herd and registration body. HolsteinSocietyInterface takes one
 * of those rows, logs in with its type, prefix and PIN, and keeps the reply's cookies, so later
 * certificate, bull list, dam list and registration calls send the same session back.
 * ExternalRegistration loads a logged request, builds an interface from its BreedSocietyInfoID,
 * calls RegisterCalf, and writes the reply text and registered flag back to its row. Most replies
 * are read by plain string searches for tags; the bull and dam lists go through XmlDocument.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Net;

using DatabaseInteraction;
using Utilities;
using IDManagement;

namespace ExternalInterfaceManager
{
    /// <summary>
    /// Represents the breed society details for each herd
    /// </summary>
    public class BreedSocietyInfo
    {
        #region Attributes
        private long internalHerdID;
        private long breedSocietyInfoID;
        /// <summary>
        /// type and registrationBody hold the integer values of eBreedSociety and
        /// eRegistrationBody; the string constructors fill them through Enum.Parse.
        /// </summary>
        private int type;
        private int registrationBody;
        private string prefix;
        private string pin;
        #endregion

        #region Properties
        public long BreedSocietyInfoID
        {
            get { return breedSocietyInfoID; }
            set { breedSocietyInfoID = value; }
        }
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }
        public string Pin
        {
            get { return pin; }
            set { pin = value; }
        }
        public long InternalHerdID
        {
            get { return internalHerdID; }
            set { internalHerdID = value; }
        }
        public int Type
        {
            get { return type; }
            set { type = value; }
        }
        public int RegistrationBody
        {
            get { return registrationBody; }
            set { registrationBody = value; }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Leaves every field at its default, so the properties must be set before a write or the
        /// row is stored with zero IDs.
        /// </summary>
        public BreedSocietyInfo()
        {

        }
        /// <summary>
        /// Builds a new entry for insertion. Enum.Parse throws ArgumentException on a string that
        /// is neither a member name nor a number, so a bad type or body fails here, before anything
        /// is written.
        /// </summary>
        public BreedSocietyInfo(long pInternalHerdID, string pType,
                                string pPrefix, string pPin, string pBody)
        {
            // The new ID is read once here; this object is not stored until AddToDatabase or
            // AddToDatabaseTransaction is called.
            IDManager lIDs = new IDManager("BreedSocietyInfoID");
            breedSocietyInfoID = lIDs.CurrentID;
            this.internalHerdID = pInternalHerdID;
            this.type = (int)Enum.Parse(typeof(eBreedSociety), pType);
            this.registrationBody = (int)Enum.Parse(typeof(eRegistrationBody), pBody);
            this.prefix = pPrefix;
            this.pin = pPin;

        }
        /// <summary>
        /// Given a herd id, get the breed society info. Can have more than one
        /// </summary>
        /// <returns></returns>
        public DataTable GetSocietyInfo(long pInternalHerdID)
        {
            // Needs no instance state. It loads every BreedSocietyInfo row with this
            // InternalHerdID and returns the first table of the result, with no single-row check,
            // so several rows can come back for one herd.
            DataAccess lDa = new DataAccess();
            lDa.LoadDatabaseTable("InternalHerdID",
                pInternalHerdID, "BreedSocietyInfo");

            return lDa.ds.Tables[0];

        }

        /// <summary>
        /// If we have this breed society info by id
        /// </summary>
        /// <param name="pBreedSocietyInfoID"></param>
        public BreedSocietyInfo(long pBreedSocietyInfoID)
        {
            // The key is set before loadFromDatabase because that method reads the row by
            // breedSocietyInfoID.
            this.breedSocietyInfoID = pBreedSocietyInfoID;
            loadFromDatabase();
        }
        /// <summary>
        /// Finds an existing entry for a herd and registration body. pType is parsed and checked by
        /// Enum.Parse, but loadFromDatabaseByHerd filters only on herd and body.
        /// </summary>
        public BreedSocietyInfo(long pInternalHerdID, string pType,
                               string pBody)
        {
            this.internalHerdID = pInternalHerdID;
            this.type = (int)Enum.Parse(typeof(eBreedSociety), pType);
            this.registrationBody = (int)Enum.Parse(typeof(eRegistrationBody), pBody);
            loadFromDatabaseByHerd();
        }
        /// <summary>
        /// Shared by the four public add and update methods. pNewEntry picks INSERT or UPDATE, and
        /// pTransaction is handed to DataAccess so that the transactional variants run on the
        /// caller's DataAccess. Both cases give the builder all six columns.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa,
                        bool pTransaction)
        {
            SqlStringBuilder lSb;

            if (pNewEntry)
            {
                lSb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                lSb = new SqlStringBuilder(eSqlStringType.Update);
            }

            lSb.AddNameValue("InternalHerdID", this.internalHerdID);
            // On update, BreedSocietyInfoID is also in the SET list with the same value the WHERE
            // clause matches, so the key itself does not change.
            lSb.AddNameValue("BreedSocietyInfoID", this.breedSocietyInfoID);
            lSb.AddNameValue("Type", this.type);
            lSb.AddNameValue("Prefix", this.prefix);
            lSb.AddNameValue("RegistrationBody", this.registrationBody);
            lSb.LastNameValue("Pin", this.pin);

            string lStrSql;

            if (pNewEntry)
            {

                lStrSql = string.Format(
                    @"INSERT INTO [BreedSocietyInfo] ({0}) VALUES ({1})",
                    lSb.Columns, lSb.Values);
                pDa.InsertRow(lStrSql, pTransaction);
            }
            else
            {
                // The row is matched by breedSocietyInfoID, so an object built by the herd
                // constructor must have that ID filled from the loaded row before UpdateDatabase
                // will hit it.
                lStrSql = string.Format(
                @"UPDATE [BreedSocietyInfo] SET {0} WHERE BreedSocietyInfoID = '{1}' ",
                lSb.SetString, this.breedSocietyInfoID);
                pDa.UpdateTable(lStrSql, pTransaction, true);
            }
        }
        private void loadFromDatabase()
        {

            // Reads the row keyed by breedSocietyInfoID, passes a message naming that ID to
            // CheckSingleRow, then copies the row into this object with PopulateVariables.
            DataAccess Da = new DataAccess();

            Da.LoadDatabaseTable("BreedSocietyInfoID", this.breedSocietyInfoID,
                                  "BreedSocietyInfo");

            Da.CheckSingleRow("Viewing Breed Society Info with ID " +
                this.breedSocietyInfoID + " ");

            Da.PopulateVariables(this);

        }

        /// <summary>
        /// Load the society info for the herd and registration body
        /// </summary>
        private void loadFromDatabaseByHerd()
        {
            // The extra condition has a leading space and no AND and is handed to
            // LoadDatabaseTable next to the herd key; for registrationBody 2 it reads "
            // RegistrationBody = '2'".
            string lWhere = string.Format(
            @" RegistrationBody = '{0}'", this.registrationBody);

            DataAccess Da = new DataAccess();
            Da.LoadDatabaseTable("InternalHerdID", this.internalHerdID, lWhere,
                                "BreedSocietyInfo");

            Da.CheckSingleRow("Viewing Breed Society Info by body with herd ID " +
              this.internalHerdID + " ");

            Da.PopulateVariables(this);
        }


        /// <summary>
        /// Uses a DataAccess of its own and inserts outside any transaction;
        /// AddToDatabaseTransaction joins a caller's transaction on a shared DataAccess instead.
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess Da = new DataAccess();
            writeToDatabase(true, Da, false);
        }
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }
        /// <summary>
        /// Updates the row keyed by breedSocietyInfoID, using a fresh DataAccess and no
        /// transaction.
        /// </summary>
        public void UpdateDatabase()
        {
            DataAccess Da = new DataAccess();
            writeToDatabase(false, Da, false);
        }

        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }

        #endregion

    }
    /// <summary>
    /// A interface to the holstein external api calls
    /// </summary>
    public class HolsteinSocietyInterface
    {
        /// <summary>
        /// Base address for the login, list and registration pages, read through DataAccess.Setting
        /// under the key HolsteinUKURL.
        /// </summary>
        private static String holsteinUKURL = DataAccess.Setting("HolsteinUKURL", @"http://dairyfacts.co.uk/CalfRegistration");
        private static String holsteinPublicURL = @"http://195.153.22.85/holsteinUK/publicweb/";

        /// <summary>
        /// ShowHUKICertificate appends the numeric animal ID directly after the equals sign at the
        /// end of this address.
        /// </summary>
        private static String ancestoryURL = @"http://ukcows.com/holsteinUK/publicweb/AnimalData/data/ASAncestrydetails.asp?AnimalID=";
        /// <summary>
        /// These page names are joined to holsteinUKURL with a slash between them.
        /// </summary>
        private static String loginURL = @"login.asp";
        private static String bullListURL = @"bullList.asp";
        private static String damListURL = @"cowList.asp";
        private static String registerURL = @"AddAnimalXML.asp";

        private static String UPID = "YOUR_UPID"; // BCMS Code for herd
        private static String APPID = "xxx";

        /// <summary>
        /// Put at the start of the calf registration body, before the CalfRegistration element.
        /// </summary>
        private static String XML_HEAD = @"<?xml version=""1.0"" encoding=""UTF-8""?>";

        /// <summary>
        /// UK and ROI are the two values RegisterCalf sends as BatchCountry; the ID constructor
        /// picks one from the enterprise's country code.
        /// </summary>
        private static String UK = @"UK";
        private static String ROI = @"RI";
        /// <summary>
        /// The list parsers cut each reply from the first occurrence of this text, so XmlDocument
        /// gets a string that starts at the RESPONSE element.
        /// </summary>
        private static String RESPONSE_START_TAG = @"<RESPONSE";

        // Cookies
        private CookieCollection cookies = new CookieCollection();

        /// <summary>
        /// Code page 1252 decodes every reply read in this class, and RegisterCalf encodes its
        /// request body with it too.
        /// </summary>
        private Encoding enc = Encoding.GetEncoding(1252);

        private long internalHerdID;
        /// <summary>
        /// Set to true only by authenticate when RC is 0; nothing sets it back to false.
        /// </summary>
        private bool isAuthenticated = false;

        /// <summary>
        /// ErrorMessage and AcceptanceCode are cleared at the start of authenticate and
        /// RegisterCalf and filled from the reply of that call.
        /// </summary>
        public string ErrorMessage;
        public string AcceptanceCode;

        /// <summary>
        /// Stays null if the enterprise's country code is not one of those handled in the ID
        /// constructor.
        /// </summary>
        private string country;

        /// <summary>
        /// Filled from the herd row by the ID constructor. RegisterCalf uses it to look up AI
        /// sires, so with the parameterless constructor it stays 0.
        /// </summary>
        private long enterpriseID;


        /// <summary>
        /// Only is true if the interface has authenticated
        /// </summary>
        public bool IsAuthenticated
        {
            get { return isAuthenticated; }
        }
        /// <summary>
        /// Get results from a certificate page in a row collection
        /// </summary>
        /// <param name="pTableID">Numeric ID of table</param>
        /// <param name="pHtml"></param>
        /// <returns></returns>
        private string getTableRowsFromCertificate(int pTableID,string pHtml)
        {
            int start = 0;
            int startRow = 0;
            int endTab;

            string ret;

            try
            {
                // The search runs on a lower-cased copy while the indexes are used on pHtml.
                // String.ToLower maps character for character, so positions in the copy line up
                // with the original.
                start = pHtml.ToLower().IndexOf(
                    "id=\"table" + pTableID,
                    start);
                // From the table's id, moves on to the next TAGS.ROW_START_TAG_OPEN, so the
                // returned text starts there and not at the table's own tag.
                start = pHtml.ToLower().IndexOf(TAGS.ROW_START_TAG_OPEN, start);
                startRow = start;

                // The end is the next TAGS.TAB_END_TAG after that row, and the substring stops
                // before it, so the caller supplies its own closing tags.
                endTab = pHtml.ToLower().IndexOf(TAGS.TAB_END_TAG, startRow);
            }
            catch (Exception ex)
            {
                // If the id is missing, start becomes -1 and the next IndexOf throws
                // ArgumentOutOfRangeException; it is wrapped here with the table ID and the whole
                // page as its message.
                throw new Exception(pTableID + ":" + pHtml, ex);
            }


            // If no end tag is found, endTab is -1 and Substring throws; ShowHUKICertificate
            // catches that and returns an empty string.
            ret = pHtml.Substring(startRow, endTab - startRow);

            //Strip the ancetrory link
            startRow = ret.IndexOf(@"<a href");

            // Only the first anchor's opening tag is removed. '<td><a href="x">Name</a></td>'
            // becomes '<td>Name</a></td>', so the link text stays and its closing tag remains.
            if (startRow >= 0)
            {
                endTab = ret.IndexOf(">", startRow);
                endTab++; // put it after the >

                return ret.Substring(0, startRow) + ret.Substring(endTab);
            }

            return ret;

        }
        /// <summary>
        /// Fetches the ancestry page for one animal with the stored cookies and gathers the rows of
        /// tables 3, 5, 6 and 14, in that order, into one table of HTML. A failed request or a
        /// missing table yields an empty string.
        /// </summary>
        public string ShowHUKICertificate(long pHolsteinID)
        {
            // Setup the header
            string ret = "<table><tbody>";

            DataSet dsData = new DataSet();

            System.Net.HttpWebRequest req =
                (HttpWebRequest)HttpWebRequest.Create(
                string.Format("{0}{1}", ancestoryURL, pHolsteinID));

            // A new container is made for each request and filled from cookies, which holds
            // whatever the previous reply left.
            req.CookieContainer = new CookieContainer();
            req.CookieContainer.Add(cookies);

            // Timeout is in milliseconds, so the page must answer within two seconds; a timeout or
            // any other request error makes the catch return an empty string.
            req.Timeout = 2000;
            HttpWebResponse resp;

            try
            {
                resp = (HttpWebResponse)req.GetResponse();
            }
            catch
            {
                // Timed out so dairyfacts is probably being slow
                return "";
            }

            // cookies is replaced by this reply's cookie collection, which the next request sends
            // back.
            cookies = resp.Cookies;
            StreamReader st = new StreamReader(resp.GetResponseStream(), enc);

            string strTemp = st.ReadToEnd();

            resp.Close();
            st.Close();

            try
            {

                // Rows are appended table by table; if any later table is missing, the catch drops
                // the rows already gathered as well.
                ret = ret + getTableRowsFromCertificate(3, strTemp);
                ret = ret + getTableRowsFromCertificate(5, strTemp);
                ret = ret + getTableRowsFromCertificate(6, strTemp);
                ret = ret + getTableRowsFromCertificate(14, strTemp);

                ret = ret + "</tbody></table>";
            }
            catch
            {
                ret = "";
            }

            return ret;
        }
        # region Public Interface
        /// <summary>
        /// Leaves the object unauthenticated, with no herd, enterprise or country, and with an
        /// empty cookie collection for later requests.
        /// </summary>
        public HolsteinSocietyInterface()
        {

        }
        /// <summary>
        /// Standard constructor uses the society info by id
        /// </summary>
        /// <param name="pBreedSocietyInfoID"></param>
        public HolsteinSocietyInterface(long pBreedSocietyInfoID)
        {
            // A society entry for a different registration body is logged, but login is still
            // tried with that entry's type, prefix and PIN.
            BreedSocietyInfo lBsi = new BreedSocietyInfo(
                pBreedSocietyInfoID);
            if (lBsi.RegistrationBody != (int)eRegistrationBody.HolsteinUK)
            {
                ErrorLog el = new ErrorLog(new Exception(),
                    "Wrong body for registering on Holstein " + lBsi.RegistrationBody.ToString());
            }
            // Login needs only the society entry; the herd and enterprise are read afterwards, and
            // only to set country.
            authenticate(lBsi.Type, lBsi.Prefix, lBsi.Pin);
            this.internalHerdID = lBsi.InternalHerdID;

            // Set up country so we can sort out data country for registration
            AnimalManager.Herd lHerd = new AnimalManager.Herd(internalHerdID);

            DataRow dr = lHerd.ViewHerd();

            // The cast unboxes straight to long, so EnterpriseID must come back as a non-null
            // 64-bit integer.
            this.enterpriseID = (long)dr["EnterpriseID"];

            DataRow ecD = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(this.enterpriseID);

            // Codes 140 and 196 both give UK and 154 gives ROI. Any other value is logged and
            // country stays null, so RegisterCalf then sends an empty BatchCountry.
            if ((int)ecD["Country"] == 140 ||
                 (int)ecD["Country"] == 196)
            {
                this.country = UK;
            }
            else if ((int)ecD["Country"] == 154)
            {
                this.country = ROI;
            }
            else
            {
                ErrorLog el = new ErrorLog(new Exception(),
                    "Unsupported country set for holstein reg");
            }
        }
        /// <summary>
        /// Get the list of bulls from holsteinuk and append it to the
        /// passed in data table
        /// </summary>
        /// <returns></returns>
        public void LoadBullList(ref DataTable pDt)
        {

            DataSet lDs = new DataSet();

            // Fetches the bull list with the session cookies. Unlike ShowHUKICertificate, there is
            // no timeout and no catch, so request errors reach the caller.
            System.Net.HttpWebRequest lReq =
                (HttpWebRequest)HttpWebRequest.Create(
                string.Format("{0}/{1}", holsteinUKURL, bullListURL));

            lReq.CookieContainer = new CookieContainer();
            lReq.CookieContainer.Add(cookies);

            HttpWebResponse resp = (HttpWebResponse)lReq.GetResponse();

            cookies = resp.Cookies;
            StreamReader st = new StreamReader(resp.GetResponseStream(), enc);

            string strTemp = st.ReadToEnd();

            resp.Close();
            st.Close();

            // Rows are added to the caller's table, which must already have Name, HBN, Breed,
            // SRCode and NationalID columns.
            loadBullXml(strTemp, ref pDt);


        }
        /// <summary>
        /// Do the xml thing for the returned list of bulls
        /// i.e. generally painful
        /// </summary>
        /// <param name="pXml"></param>
        /// <param name="pDT"></param>
        private void loadBullXml(string pXml, ref DataTable pDt)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // If the reply lacks RESPONSE_START_TAG, i is -1 and Substring throws
            // ArgumentOutOfRangeException.
            int i = pXml.IndexOf(RESPONSE_START_TAG);
            doc.LoadXml(pXml.Substring(i));

            // The path is absolute, so only BULL children of a root RESPONSE element are read.
            System.Xml.XmlNodeList nodes = doc.DocumentElement.SelectNodes("/RESPONSE/BULL");

            for (int j = 0; j < nodes.Count; j++)
            {
                DataRow dr = pDt.NewRow();

                // Each BULL must have PREFIX, NAME, HBN, BREED, SRCODE and EARTAG children, or
                // indexing gives null and InnerText throws. PREFIX 'Abc' with NAME 'Star' gives
                // Name 'Abc Star', and EARTAG goes into NationalID.
                dr["Name"] = nodes.Item(j)["PREFIX"].InnerText + " " +
                    nodes.Item(j)["NAME"].InnerText;
                dr["HBN"] = nodes.Item(j)["HBN"].InnerText;
                dr["Breed"] = nodes.Item(j)["BREED"].InnerText;
                dr["SRCode"] = nodes.Item(j)["SRCODE"].InnerText;
                dr["NationalID"] = nodes.Item(j)["EARTAG"].InnerText;
                pDt.Rows.Add(dr);
            }
        }
        /// <summary>
        /// Get the list of dams from holsteinuk as a new data table
        /// </summary>
        /// <returns></returns>
        public DataTable LoadDamList()
        {

            DataSet lDs = new DataSet();

            // Uses the same request pattern as LoadBullList, but returns a new table from
            // loadDamXml instead of filling one passed in.
            System.Net.HttpWebRequest lReq =
                (HttpWebRequest)HttpWebRequest.Create(
                string.Format("{0}/{1}", holsteinUKURL, damListURL));

            lReq.CookieContainer = new CookieContainer();
            lReq.CookieContainer.Add(cookies);

            HttpWebResponse resp = (HttpWebResponse)lReq.GetResponse();

            cookies = resp.Cookies;
            StreamReader st = new StreamReader(resp.GetResponseStream(), enc);

            string strTemp = st.ReadToEnd();

            resp.Close();
            st.Close();

            return loadDamXml(strTemp);

        }
        /// <summary>
        /// Do the xml parse for a dam list
        /// </summary>
        /// <param name="pXml"></param>
        /// <param name="pDT"></param>
        private DataTable loadDamXml(string pXml)
        {
            // The nine string columns are defined here, so callers get a fixed shape. Unlike the
            // bull list, prefix and name stay in separate columns and the ID element goes to
            // HolsteinUKID.
            DataTable lDt = new DataTable("DamTable");

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            lDt.Columns.Add("EarTag", typeof(String));
            lDt.Columns.Add("Name", typeof(String));
            lDt.Columns.Add("Prefix", typeof(String));
            lDt.Columns.Add("HBN", typeof(String));
            lDt.Columns.Add("Breed", typeof(String));
            lDt.Columns.Add("SRCode", typeof(String));
            lDt.Columns.Add("DOB", typeof(String));
            lDt.Columns.Add("LineNo", typeof(String));
            lDt.Columns.Add("HolsteinUKID", typeof(String));

            // A reply without RESPONSE_START_TAG makes Substring throw, as in loadBullXml.
            int i = pXml.IndexOf(RESPONSE_START_TAG);
            doc.LoadXml(pXml.Substring(i));

            System.Xml.XmlNodeList nodes = doc.DocumentElement.SelectNodes("/RESPONSE/COW");

            for (int j = 0; j < nodes.Count; j++)
            {
                DataRow dr = lDt.NewRow();

                dr["Prefix"] = nodes.Item(j)["PREFIX"].InnerText;
                dr["Name"] = nodes.Item(j)["NAME"].InnerText;
                dr["HBN"] = nodes.Item(j)["HBN"].InnerText;
                dr["Breed"] = nodes.Item(j)["BREED"].InnerText;
                dr["SRCode"] = nodes.Item(j)["SRCODE"].InnerText;
                dr["EarTag"] = nodes.Item(j)["EARTAG"].InnerText;
                dr["DOB"] = nodes.Item(j)["DOB"].InnerText;
                dr["LineNo"] = nodes.Item(j)["LINENO"].InnerText; ;
                dr["HolsteinUKID"] = nodes.Item(j)["ID"].InnerText;
                lDt.Rows.Add(dr);
            }

            return lDt;
        }
        # endregion
        # region Internal Interface Utilities
        /// <summary>
        /// Authenticate against the society with the herd's prefix and pin
        /// </summary>
        private void authenticate(int pType, string pPrefix, string pPin)
        {
            // Clears the last message and code so that a failed login reports only its own reason.
            ErrorMessage = "";
            AcceptanceCode = "";
            // Prefix and PIN are escaped for the query string, with null sent as empty; pType is
            // sent as its integer text.
            HttpWebRequest lReq =
                (HttpWebRequest)HttpWebRequest.Create(
                string.Format(@"{0}/{1}?UPID={2}&Society={3}&Prefix={4}&PIN={5}&APPID={6}",
                holsteinUKURL, loginURL,
                UPID, pType.ToString(), Uri.EscapeDataString(pPrefix ?? ""), Uri.EscapeDataString(pPin ?? ""), APPID));

            // A fresh container collects the session cookies from the login reply, and no earlier
            // cookies are sent.
            lReq.CookieContainer = new CookieContainer();

            HttpWebResponse resp = (HttpWebResponse)lReq.GetResponse();

            // resp.Cookies is set from what the container now holds for the request URI, and that
            // set becomes the stored session.
            resp.Cookies = lReq.CookieContainer.GetCookies(lReq.RequestUri);

            // An empty cookie set is logged with the prefix, but the reply is still read and RC
            // alone decides IsAuthenticated.
            if (resp.Cookies.Count == 0)
            {
                Exception ex = new Exception();
                string strMessage =
                    string.Format("Could not get cookie from Holstein Prefix = {0} ",
                        pPrefix);
                ErrorLog el = new ErrorLog(ex, strMessage);
            }

            cookies = resp.Cookies;
            StreamReader st = new StreamReader(resp.GetResponseStream(), enc);





            string strTemp = st.ReadToEnd();

            resp.Close();
            st.Close();

            // RC of 0 is treated as a successful login; any other value leaves isAuthenticated
            // unchanged and takes STRMSG as the message.
            if (this.getValue(strTemp, "RC") == "0")
            {
                isAuthenticated = true;
            }
            else
            {
                ErrorMessage = this.getValue(strTemp, "STRMSG");
            }
        }


        /// <summary>
        /// Get a value, for xml transactions only
        /// </summary>
        /// <param name="TokenList"></param>
        /// <param name="Token"></param>
        /// <returns></returns>
        private string getValue(string pBuffer, string pToken)
        {
            // We need to strip this, so only look between "" after this
            string szSearch = string.Format("<{0} VALUE = \"", pToken);

            // Looks for the spaced form first and then '<TOKEN VALUE="'. For '<RC VALUE="0"/>' the
            // second search matches, and the text up to the next quote, '0', is returned.
            int i = pBuffer.IndexOf(szSearch);

            if (i == -1)
            {
                szSearch = string.Format("<{0} VALUE=\"", pToken);
                i = pBuffer.IndexOf(szSearch);
                // When neither form is found, the miss is logged through ErrorLog.
                if (i == -1)
                {
                    ErrorLog el = new ErrorLog(new Exception(),
                        "Cant get XML value for " + pToken + "in string " + pBuffer);
                }
            }
            // Moves i past the opening quote, so j marks the first character of the value.
            i += szSearch.Length;

            int j = i;

            // The value ends at the next double quote after its start.
            i = pBuffer.IndexOf("\"", i);

            return pBuffer.Substring(j, i - j);

        }
        #endregion

        #region Calf Registration interface
        /// <summary>
        /// Attempt to register the animal
        /// </summary>
        /// <returns></returns>

        public bool RegisterCalf(long pInternalAnimalID)
        {

            // Checks the sire and dam data, builds the CalfRegistration XML, posts it with the
            // session cookies, then reads RC and ACCEPTCODE from the reply. Each validation
            // failure sets ErrorMessage and returns false before any request is sent.
            HttpWebResponse resp;
            string strTemp;
            byte[] bytesToSend;

            // hbn holds a herd book number that parses as a whole number. If parsing fails, the
            // trimmed text goes into hbn12 and hbn stays 0, and that later decides which one is
            // sent as SireHBN.
            long hbn = 0;
            string hbn12 = "";
            int breed = 0;
            string srGrade = "";

            ErrorMessage = "";
            AcceptanceCode = "";

            // Populate calf information
            AnimalManager.Animal calf =
                new AnimalManager.Animal(pInternalAnimalID);

            // Sort out sire information

            // Natural Sire is by animal code
            if (string.IsNullOrEmpty(calf.SireNationalID))
            {

                // AI_Sire is by search value since we need all info
                EnterpriseManager.SireStock AISire =
                    new EnterpriseManager.SireStock(
                        enterpriseID, calf.SireStockID);
                // An empty SireNationalID takes the AI path: the sire is loaded from the
                // enterprise's sire stock by SireStockID, and any exception while loading is
                // reported as a sire not in the list.
                try
                {
                    AISire.LoadFromDatabase();
                }
                catch
                {
                    ErrorMessage = "Calf sire not from sire list";
                    return false;
                }
                // Breed, HBN and SRGrade have to be set

                if (AISire.Breed == 0)
                {
                    ErrorMessage = "Sire breed not set";
                    return false;
                }
                if (AISire.HerdBookNumber == "")
                {
                    ErrorMessage = "Sire Herd Book Number not set";
                    return false;
                }
                if (AISire.SrGrade == "")
                {
                    ErrorMessage = "Sire Supplementary Registry not set";

                    return false;
                }
                // Breed, HerdBookNumber and SrGrade are checked in that order, and the first one
                // missing is reported; with all three set, breed is kept as an integer for
                // two-digit formatting later.
                breed = AISire.Breed;
                try
                {
                    // ' 123 ' trims and parses to 123 and is later sent as 000000000123; 'UK123'
                    // fails to parse and is sent as typed through hbn12.
                    hbn = System.Int64.Parse(AISire.HerdBookNumber.Trim());
                }
                catch
                {
                    hbn12 = AISire.HerdBookNumber.Trim();
                }
                srGrade = AISire.SrGrade.ToString();
            }
            else
            {
                //Interfering character, kept being set to "NS"
                string parsedNatName = calf.SireNationalID;
                // Text from the first '(' on is dropped along with the character just before it,
                // then the rest is trimmed, so 'UK123 (NS)' becomes 'UK123'.
                if (parsedNatName.IndexOf("(") >= 0)
                {
                    parsedNatName = parsedNatName.Substring(0, parsedNatName.IndexOf("(") - 1).Trim();
                }

                // A natural sire is looked up by national ID among animals ever in this herd, and
                // its TORROVELBreedCode, HerdBookNumber and SRGrade must all be set.
                AnimalManager.Animal sire =
                    new AnimalManager.Animal(AnimalManager.Animal.GetInternalIDEverInHerd(parsedNatName, internalHerdID));
                // Breed, HBN and SRGrade have to be set
                if (sire.TORROVELBreedCode == 0)
                {
                    ErrorMessage = "Natural Sire breed not set";

                    return false;
                }
                if (sire.HerdBookNumber == "")
                {
                    ErrorMessage = "Sire Herd Book Number not set";
                    return false;
                }
                if (sire.SRGrade == "")
                {
                    ErrorMessage = "Sire Supplementary Registry not set";

                    return false;
                }
                breed = sire.TORROVELBreedCode;
                try
                {
                    hbn = System.Int64.Parse(sire.HerdBookNumber.Trim());
                }
                catch
                {
                    hbn12 = sire.HerdBookNumber.Trim();
                }
                srGrade = sire.SRGrade.ToString();
            }
            // Iinital version only pedigree no. Here comes a bit zurrrst for the dam
            AnimalManager.Animal dam =
                new AnimalManager.Animal(AnimalManager.Animal.GetInternalIDEverInHerd(calf.DamNationalID, internalHerdID));
            // Breed, HBN and SRGrade have to be set

            if (dam.TORROVELBreedCode == 0)
            {
                // The dam is found the same way as a natural sire, by DamNationalID among animals
                // ever in the herd, and the same three fields are required of it.
                ErrorMessage = "Dam breed not set";
  
                return false;
            }
            if (dam.HerdBookNumber == "")
            {
                ErrorMessage = "Dam Herd Book Number not set";
                return false;
            }
            if (dam.SRGrade == "")
            {
                ErrorMessage = "Dam Supplementary Registry not set";

                return false;
            }


            // OK construct the XML, this must be a grade A peice of work for BritishFriesian
            string eartagP = calf.NationalID.Substring(
                calf.NationalID.Length - 6, 6);
            // The last six characters of the national ID form the suffix and the rest form the
            // prefix, so 'UK123456789012' gives 'UK123456' and '789012'. An ID shorter than six
            // characters makes Substring throw.
            string tagPrefix =
            calf.NationalID.Substring(
                0, calf.NationalID.Length - 6);

            // Male and castrate both send M; every other sex value sends F.
            string sexBF = "F";
            if (calf.Sex == (int)eGender.Male || calf.Sex == (int)eGender.Castrate)
            {
                sexBF = "M";
            }

            // Service type BF
            string serviceBF = "NS";

            // Only the Artificial paternity type sends AI; every other type sends NS.
            if (calf.PaternityType == (int)ePaternityType.Artificial)
            {
                serviceBF = "AI";
            }

            // The body is built by concatenation in the element order below, and fields with no
            // value are written as empty elements rather than left out.
            string strXML = XML_HEAD + "<CalfRegistration><Animal>";
            // Calf details


            strXML = appendXMLField(strXML, "DOB", calf.DateOfBirth.ToString("yyyyMMdd"));
            // appendXMLField escapes the value, so a name containing & or < is sent as entities.
            strXML = appendXMLField(strXML, "Name", calf.Name);

            strXML = appendXMLField(strXML, "SerialNo", calf.SerialNumber.ToString());

            strXML = appendXMLField(strXML, "EarTagPrefix", tagPrefix.Replace(" ", ""));
            strXML = appendXMLField(strXML, "EarTagSuffix", eartagP.Replace(" ", ""));
            // FreezeBrand is the value sent as LineNo.
            strXML = appendXMLField(strXML, "LineNo", calf.FreezeBrand);
            strXML = appendXMLField(strXML, "Service", serviceBF);

            // Ignore errors is at the end

            if (calf.PaternityType == (int)ePaternityType.Artificial)
            {
                // ConceptionDate is sent only for AI services; any other service gets an empty
                // AIDate element.
                strXML = appendXMLField(strXML, "AIDate", calf.ConceptionDate.ToString("yyyyMMdd"));
            }
            else
            {
                strXML = strXML + "<AIDate/>";
            }
            strXML = strXML + "<ETNo/>";
            strXML = strXML + "<ETEarmark/>";

            strXML = appendXMLField(strXML, "Sex", sexBF);

            // TwinInfo other than 'N' is sent as given; 'N' gives an empty Twin element.
            if (calf.TwinInfo != "N")
            {
                strXML = appendXMLField(strXML, "Twin", calf.TwinInfo);
            }
            else
            {
                strXML = strXML + "<Twin/>";
            }

            // The birth difficulty from LifecycleManager is sent one higher, so a stored 0 goes
            // out as 1.
            strXML = appendXMLField(strXML, "Calving",
                (LifecycleManager.BreedingEvent.GetBirthDifficulty(
                pInternalAnimalID) + 1).ToString());

            // Red is Y only when the calf's colour equals eColour.BritishFriesian.
            if (calf.Colour == (int)eColour.BritishFriesian)
            {
                strXML = appendXMLField(strXML, "Red", "Y");
            }
            else
            {
                strXML = appendXMLField(strXML, "Red", "N");
            }

            // Sire details
            strXML = strXML + "<SirePrefix/>";
            strXML = strXML + "<SireName/>";
            strXML = strXML + "<SireSerialNo/>";


            // A parsed number is zero-padded to 12 digits, so 4567 gives 000000004567; otherwise
            // the text in hbn12 is sent. A herd book number of '0' parses to 0 and falls through
            // to hbn12, which is then empty.
            if (hbn != 0)
            {
                strXML = appendXMLField(strXML, "SireHBN",
                string.Format("{0:D12}", hbn));
            }
            else
            {
                strXML = appendXMLField(strXML, "SireHBN", hbn12);
            }

            // D2 pads the breed to two digits, so 5 is sent as 05.
            strXML = appendXMLField(strXML, "SireBreed",
                string.Format("{0:D2}", breed));

            strXML = appendXMLField(strXML, "SireHBNFlag", "H");
            strXML = appendXMLField(strXML, "SireSRCode", srGrade);
            strXML = strXML + "<SireEarMark/>";


            // Dam details

            strXML = appendXMLField(strXML, "DamPrefix", dam.Prefix.ToString().Trim());
            strXML = appendXMLField(strXML, "DamName", dam.Name.ToString().Trim());

            // A dam serial number of 0 or less gives an empty DamSerialNo element.
            if (dam.SerialNumber > 0)
            {
                strXML = appendXMLField(strXML, "DamSerialNo", dam.SerialNumber.ToString().Trim());
            }
            else
            {
                strXML = strXML + "<DamSerialNo/>";
            }


            // Unlike the sire's, the dam's herd book number must parse as a whole number; text
            // such as 'UK123' makes Int64.Parse throw FormatException out of RegisterCalf.
            strXML = appendXMLField(strXML, "DamHBN",
                string.Format("{0:D12}", System.Int64.Parse(dam.HerdBookNumber.Trim())));

            strXML = appendXMLField(strXML, "DamBreed",
                string.Format("{0:D2}", dam.TORROVELBreedCode));

            strXML = appendXMLField(strXML, "DamHBNFlag", "H");
            strXML = appendXMLField(strXML, "DamSRCode", dam.SRGrade.ToString());
            strXML = strXML + "<DamEarmark/>";

            // Ignore errors

            strXML = appendXMLField(strXML, "IgnoreErrors", "N");

            // We are not issuing passports (UK registering authority)
            strXML = appendXMLField(strXML, "Passport", "N");
            // Like IgnoreErrors and Passport, Pedigree is a fixed value that is not read from any
            // record.
            strXML = appendXMLField(strXML, "Pedigree", "Y");

            // Now some stuff from dairy facts for UK we actually have in database
            strXML = strXML + "<CPH/>";
            strXML = strXML + "<CPHSuffix/>";
            strXML = strXML + "<CPHAlt/>";
            strXML = strXML + "<CPHAltSuffix/>";

            // country comes from the ID constructor; it is null with the parameterless constructor
            // or an unhandled code, and the element is then written empty.
            strXML = appendXMLField(strXML, "BatchCountry", country);
            strXML = strXML + "<BCMSBreed/>";
            strXML = strXML + "<ElectronicID/>";

            // Closing tags
            strXML = strXML + "</Animal></CalfRegistration>";


            // The XML is posted raw as the request body under a form content type, with the
            // cookies from login attached.
            System.Net.HttpWebRequest req =
            (HttpWebRequest)HttpWebRequest.Create(
            string.Format("{0}/{1}",
            holsteinUKURL, registerURL));

            req.CookieContainer = new CookieContainer();
            req.CookieContainer.Add(cookies);

            req.Method = "POST";

            req.ContentType = "application/x-www-form-urlencoded";

            // The body is encoded with code page 1252, the same one used to read replies.
            bytesToSend = System.Text.Encoding.GetEncoding(1252).GetBytes(strXML);

            req.ContentLength = bytesToSend.Length;

            // This replaces the byte count just set with the character count; code page 1252 maps
            // each character to one byte, so the two are equal.
            req.ContentLength = strXML.Length;

            Stream oStream = req.GetRequestStream();

            oStream.Write(bytesToSend, 0, bytesToSend.Length);
            oStream.Close();

            // There is no catch here, so an error status or a timeout throws out of RegisterCalf
            // after the XML is built.
            resp = (HttpWebResponse)req.GetResponse();

            cookies = resp.Cookies;

            StreamReader st = new StreamReader(resp.GetResponseStream(), enc);

            strTemp = st.ReadToEnd();

            resp.Close();
            st.Close();

            // RC of 0 with a non-empty ACCEPTCODE is the only path that returns true; RC of 0
            // without a code collects the MESSAGE texts instead.
            if (this.getValue(strTemp, "RC") == "0")
            {
                AcceptanceCode = this.getValue(strTemp, "ACCEPTCODE");
                if (AcceptanceCode == "")
                {
                    ErrorMessage = this.getFields(strTemp, "MESSAGE");
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // On a non-zero RC, the MESSAGE elements are used first, and STRMSG only when
                // there are none.
                ErrorMessage = this.getFields(strTemp, "MESSAGE");

                if (ErrorMessage == "")
                {
                    ErrorMessage = this.getValue(strTemp, "STRMSG");
                }
                return false;
            }
        }

        /// <summary>
        /// Attach a field to the xml request
        /// </summary>
        /// <param name="pString"></param>
        /// <param name="pToken"></param>
        /// <param name="pValue"></param>
        /// <returns></returns>
        private string appendXMLField(string pString, string pToken, string pValue)
        {
            // SecurityElement.Escape turns &, <, >, quotes and apostrophes into entities, so token
            // Name with value 'A&B' appends <Name>A&amp;B</Name>. A null value yields an empty
            // element.
            return pString + "<" + pToken + ">" + System.Security.SecurityElement.Escape(pValue) + "</" + pToken + ">";
        }

        /// <summary>
        /// Get a field, for xml transactions only
        /// </summary>
        /// <param name="TokenList"></param>
        /// <param name="Token"></param>
        /// <returns></returns>
        private string getFields(string pBuffer, string pToken)
        {
            // Collects the text of every <TOKEN> element in order, each prefixed by ' : '.
            // '<MESSAGE>Bad tag</MESSAGE><MESSAGE>No dam</MESSAGE>' gives ' : Bad tag : No dam',
            // and no match gives an empty string.
            string ret = "";
            string szSearch = @"<" + pToken + ">";
            int j = szSearch.Length;
            int i = 0;

            try
            {
                i = pBuffer.IndexOf(szSearch);
            }
            catch
            {
                ErrorLog el = new ErrorLog(new Exception(),
                    "Cant get field in " + pBuffer + pToken);
            }

            while (i != -1)
            {
                i += j;
                int k = i;

                // Each value ends at the next '<', and the next search starts one past it.
                int lEnd = pBuffer.IndexOf("<", i);
                ret = ret + " : " + pBuffer.Substring(k, lEnd - k);
                lEnd++;
                i = pBuffer.IndexOf(szSearch, lEnd);

            }
            return ret;

        }
        #endregion
    }
    /// <summary>
    /// Log for external (dairyfacts registrations)
    /// </summary>
    public class ExternalRegistration
    {
        #region Attributes

        private long internalAnimalID;
        /// <summary>
        /// Set to the current time on each RegSingle attempt, whether it succeeds or not.
        /// </summary>
        private DateTime lastWritten;
        private DateTime requestedDate;
        private string reply;
        /// <summary>
        /// registered becomes 1 when RegSingle succeeds, and ListRegistrations filters on it.
        /// </summary>
        private int registered;
        private long registrationID;
        private long breedSocietyInfoID;
        /// <summary>
        /// internalHerdID has no property and is set only by the herd constructor, for use by
        /// ListRegistrations.
        /// </summary>
        private long internalHerdID;

        #endregion

        #region Properties

        public long InternalAnimalID
        {
            get { return internalAnimalID; }
            set { internalAnimalID = value; }
        }
        public DateTime LastWritten
        {
            get { return lastWritten; }
            set { lastWritten = value; }
        }
        public DateTime RequestedDate
        {
            get { return requestedDate; }
            set { requestedDate = value; }
        }
        public string Reply
        {
            get { return reply; }
            set { reply = value; }
        }
        public int Registered
        {
            get { return registered; }
            set { registered = value; }
        }
        public long RegistrationID
        {
            get { return registrationID; }
            set { registrationID = value; }
        }
        public long BreedSocietyInfoID
        {
            get { return breedSocietyInfoID; }
            set { breedSocietyInfoID = value; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Standard constructor populates all attributes
        /// </summary>
        public ExternalRegistration(long pRegistrationID)
        {
            // The ID is set first because loadFromDatabase reads the row by registrationID.
            this.registrationID = pRegistrationID;
            loadFromDatabase();
        }
        /// <summary>
        /// Used with SetValues followed by AddToDatabaseTransaction to create a new request.
        /// </summary>
        public ExternalRegistration()
        {

        }
        /// <summary>
        /// Alternative constructor for view registrations
        /// </summary>
        /// <param name="pInternalHerdID"></param>
        /// <param name="pRegistered"></param>
        public ExternalRegistration(long pInternalHerdID, int pRegistered)
        {
            // Sets only the herd and the registered filter, for use with ListRegistrations rather
            // than for writing.
            this.internalHerdID = pInternalHerdID;
            this.registered = pRegistered;
        }
        /// <summary>
        /// List all the registrations, called if constrcted with alternative method
        /// </summary>
        /// <returns></returns>
        public DataTable ListRegistrations()
        {
            // A zero herd is logged, but the query still runs.
            if (internalHerdID == 0)
            {
                ErrorLog el = new ErrorLog(new Exception(), "Bad call to list registrations");
            }
            // Keeps rows with the given Registered value whose animal is not superseded and is in
            // the Live state; with registered 0, these are the requests not yet marked registered.
            string including =
                string.Format
                (@"AND ExternalRegistration.Registered = '{0}' AND Animal.Superceded = '0' AND Animal.State = '{1}'",
                this.registered, (int)LifecycleManager.eState.Live);

            DataAccess Da = new DataAccess();

            // Passes the two join columns and the three table names, with Animal.InternalHerdID as
            // the key and the extra filter above.
            Da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "BreedSocietyInfoID",
                "Animal.InternalHerdID", this.internalHerdID,
                "Animal", "ExternalRegistration", "BreedSocietyInfo", including);

            DataTable dt = Da.ds.Tables[0];

            // Format the history and dates
            formatForDisplay(ref dt);

            return dt;
        }

        public DataRow ViewSingle(long pRegistrationID)
        {
            // Runs the same joined query as ListRegistrations, but keyed by RegistrationID and
            // without the Registered and State filters, so a registered or non-live animal's entry
            // can still be viewed.
            string including =
                string.Format
                (@"AND Animal.Superceded = '0'");

            DataAccess Da = new DataAccess();

            Da.LoadDoubleJoinDatabaseTable("InternalAnimalID", "BreedSocietyInfoID",
                "ExternalRegistration.RegistrationID", pRegistrationID,
                "Animal", "ExternalRegistration", "BreedSocietyInfo", including);

            Da.CheckSingleRow("Wrong no of rows with registration ID = " +
                pRegistrationID);
            DataTable dt = Da.ds.Tables[0];

            // Format the history and dates
            formatForDisplay(ref dt);

            // Returns the first row of the formatted table; CheckSingleRow is given the ID for its
            // message.
            return dt.Rows[0];

        }
        /// <summary>
        /// Make the currently opened request
        /// </summary>
        /// <returns></returns>
        public bool RegSingle()
        {
            // Works on the fields loaded by the ID constructor, and ret stays false unless the
            // calf registration succeeds.
            bool ret = false;
            // A zero ID or an entry already marked registered is only logged, and registration is
            // still attempted.
            if (this.registrationID == 0)
            {
                ErrorLog el = new ErrorLog(new Exception(), "Registration ID not set ");
            }
            else if (this.registered == 1)
            {
                ErrorLog el = new ErrorLog(new Exception(), "Entry already registered with ID " +
                    registrationID.ToString());
                // but still reregister
            }

            this.lastWritten = DateTime.Now;

            // Creating the interface logs in with the society entry's prefix and PIN, so each call
            // makes a fresh login.
            HolsteinSocietyInterface hsc = new HolsteinSocietyInterface(this.breedSocietyInfoID);

            if (!hsc.IsAuthenticated)
            {
                // A failed login stores a fixed message and skips RegisterCalf; otherwise reply
                // gets the acceptance code on success or the error text on failure.
                this.reply = string.Format("Unable to authenticate your details on holstein UK database");
            }
            else if (hsc.RegisterCalf(this.internalAnimalID))
            {
                this.reply = hsc.AcceptanceCode;

                ret = true;
                this.registered = 1;
            }
            else
            {
                this.reply = hsc.ErrorMessage;
            }

            // The row is updated whatever the outcome, so LastWritten and Reply record every
            // attempt, while Registered changes only on success.
            UpdateDatabase();

            return ret;
        }

        private void formatForDisplay(ref DataTable dt)
        {
            // Adds three text columns and fills them for each row. RequestedDate must be a
            // non-null DateTime or the cast throws, while a null LastWritten fails its cast inside
            // the try and leaves WrittenDateText unset.
            DateTime lDt = new DateTime();
            dt.Columns.Add("RequestedDateText", typeof(string));
            dt.Columns.Add("WrittenDateText", typeof(string));
            dt.Columns.Add("RegistrationBodyText", typeof(string));

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                lDt = (DateTime)dt.Rows[i]["RequestedDate"];
                dt.Rows[i]["RequestedDateText"] = lDt.ToShortDateString();
                try
                {
                    lDt = new DateTime();

                    lDt = (DateTime)dt.Rows[i]["LastWritten"];
                    dt.Rows[i]["WrittenDateText"] = lDt.ToShortDateString();
                }
                catch
                {
                }
                // The column is unboxed as the enum, so it must hold an Int32; a value with no
                // enum member prints as its number.
                dt.Rows[i]["RegistrationBodyText"] =
                    ((eRegistrationBody)dt.Rows[i]["RegistrationBody"]).ToString();
            }
        }
        /// <summary>
        /// In order to save this we need to create an ID
        /// </summary>
        public void SetValues(long pAnimalID, long pBreedSocietyInfoID)
        {
            // Takes a new ID and stamps RequestedDate with the local time; lastWritten, reply and
            // registered keep their defaults, and the insert writes them as they are.
            IDManager lIDs = new IDManager("ExternalRegistrationID");
            this.registrationID = lIDs.CurrentID;
            this.breedSocietyInfoID = pBreedSocietyInfoID;
            this.internalAnimalID = pAnimalID;
            this.requestedDate = DateTime.Now;
        }

        # endregion
        #region Database Methods

        /// <summary>
        /// Inserts through the caller's DataAccess inside its transaction; the class has no insert
        /// on a DataAccess of its own.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }
        // No add to database as these are done by the other routines
        public void UpdateDatabase()
        {
            // Updates the row keyed by registrationID with a new DataAccess outside any
            // transaction; RegSingle calls it after every attempt.
            DataAccess Da = new DataAccess();
            writeToDatabase(false, Da, false);
        }

        /// <summary>
        /// Follows the same INSERT or UPDATE pattern as BreedSocietyInfo.writeToDatabase, over the
        /// seven registration columns. On update, RegistrationID is also written in the SET list
        /// with the value the WHERE clause matches.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa,
                bool pTransaction)
        {


            SqlStringBuilder lSb;

            if (pNewEntry)
            {
                lSb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                lSb = new SqlStringBuilder(eSqlStringType.Update);
            }

            lSb.AddNameValue("RegistrationID", this.registrationID);
            lSb.AddNameValue("BreedSocietyInfoID", this.breedSocietyInfoID);
            lSb.AddNameValue("InternalAnimalID", this.internalAnimalID);
            lSb.AddNameValue("RequestedDate", this.requestedDate);
            lSb.AddNameValue("LastWritten", this.lastWritten);
            lSb.AddNameValue("Reply", this.reply);
            lSb.LastNameValue("Registered", this.registered);


            string lStrSql;

            if (pNewEntry)
            {

                lStrSql = string.Format(
                    @"INSERT INTO [ExternalRegistration] ({0}) VALUES ({1})",
                    lSb.Columns, lSb.Values);
                pDa.InsertRow(lStrSql, pTransaction);
            }
            else
            {
                lStrSql = string.Format(
                @"UPDATE [ExternalRegistration] SET {0} WHERE RegistrationID = '{1}'",
                lSb.SetString, this.registrationID);
                pDa.UpdateTable(lStrSql, pTransaction, true);
            }
        }


        private void loadFromDatabase()
        {
            // A zero ID is logged, but the load still runs.
            if (this.registrationID == 0)
            {
                Exception ex = new Exception();
                string strMessage =
                String.Format("Registration ID value not set");
                ErrorLog el = new ErrorLog(ex, strMessage);
            }

            DataAccess Da = new DataAccess();

            Da.LoadDatabaseTable("registrationID", this.registrationID,
                                  "ExternalRegistration");

            // The message passed to CheckSingleRow names the ID; PopulateVariables then copies the
            // row into this object.
            Da.CheckSingleRow("Viewing External Registration with ID " + this.registrationID);

            Da.PopulateVariables(this);


        }

        # endregion

    }

}
