/*
 * Builds the navigation HTML for signed-in pages as one string and writes it when the control
 * renders. The links it includes depend on the user's package, the enterprise's plug-ins, the
 * user's roles, the herd type and the current area. A page sets Area and any display fields, then
 * calls SetandCheckPackage with the login cookie. That call fills the shared identity, herd and
 * package fields and logs any area the package's permission table does not grant. Render then
 * reads those fields: with IsNewLook it emits a full document head and a dropdown masthead through
 * renderNewLook, otherwise a left side navigation whose sub-link groups open only for the current
 * area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AnimalManager;
using UserManager;

namespace UIControls
{
    /// <summary>
    /// All output is produced in Render from private fields that SetandCheckPackage fills. If
    /// Render runs before that call, it sees zero IDs, a null herd, a null herd label and the
    /// zero-valued package and area, and builds its menus from those defaults.
    /// </summary>
    public class RedesignedPrivateMenu : System.Web.UI.Control
    {

        /// <summary>
        /// new eCurrentArea() is the enum member with value zero. The area is both the column index
        /// into the permission table and the switch that decides which side-navigation sub-link
        /// group is expanded, so set it through Area before SetandCheckPackage runs its check.
        /// </summary>
        eCurrentArea area = new eCurrentArea();
        /// <summary>
        /// Starts as the zero-valued package and is replaced by the cookie's package in
        /// SetandCheckPackage. The replacement happens even when the permission check fails, so the
        /// menus always follow the cookie's package.
        /// </summary>
        EnterpriseManager.ePackages package = new EnterpriseManager.ePackages();
        /// <summary>
        /// Passed to every UserPlugIn.CheckForPlugIn call, so every plug-in driven banner, menu
        /// group and link depends on this value parsed from the cookie.
        /// </summary>
        long enterpriseID;
        /// <summary>
        /// Passed to User.CheckForRole for the ReadOnly, NoGovAccess and output-only role checks
        /// that hide data-entry and government-interface links.
        /// </summary>
        long userID;
        long herdID;
        /// <summary>
        /// Only the value 1 counts: it triggers the herd label lookup in SetandCheckPackage and
        /// adds the Change Herd links in both layouts.
        /// </summary>
        int multiHerd;
        /// <summary>
        /// Holds the HTML-encoded friendly name or ministry number of the current herd, or the text
        /// "Please set" when HerdID is 0. Many branches compare its trimmed value with "Please set"
        /// to decide whether herd-level menus appear. It stays null for users who are neither
        /// multi-herd nor on one of the packages listed in SetandCheckPackage.
        /// </summary>
        string herdNo;
        /// <summary>
        /// The display name from the cookie, cut to 15 characters plus a dot. It is stored raw and
        /// HTML-encoded only where it is written out.
        /// </summary>
        string fullName;
        /// <summary>
        /// Inserted immediately after the text "&lt;body" with no separator, so any value needs its
        /// own leading space.
        /// </summary>
        string bodyText;
        /// <summary>
        /// Assigned only when HerdID is above zero. Render reads the herd type from it, and
        /// SetandCheckPackage reads ClientRefNo from it, so both code paths must cope with it being
        /// null.
        /// </summary>
        Herd hrd;
        /// <summary>
        /// Set only for the two NI packages. When true, the side-navigation APHIS links point at
        /// the page names carrying the "WS" suffix.
        /// </summary>
        bool useNIWebServices;

        /// <summary>
        /// Extra attributes written into the body tag
        /// </summary>
        public string BodyText
        {
            set { bodyText = value; }
        }
        /// <summary>
        /// Area drops in on this page. Must be set
        /// </summary>
        public eCurrentArea Area
        {
            set { area = value; }
        }

        /// <summary>
        /// Rows are indexed by package value and columns by area value. SetandCheckPackage
        /// allocates and fills a fresh table on every call.
        /// </summary>
        bool[,] allowedArray;
        /// <summary>
        /// Selects renderNewLook over the side-navigation layout in Render.
        /// </summary>
        public bool IsNewLook = false;
        /// <summary>
        /// Written into the title element exactly as given, with no HTML encoding.
        /// </summary>
        public string NewLookTitle;
        /// <summary>
        /// Written into the breadcrumb h1 exactly as given, with no HTML encoding.
        /// </summary>
        public string NewLookBreadcrumb;
        /// <summary>
        /// When true, renderNewLook stops after the head and the opening body tag, so no masthead
        /// or breadcrumb is produced.
        /// </summary>
        public bool HeaderOnly = false;

        /// <summary>
        /// Private method to build a two dim array of package and current area to identify access permissions
        /// </summary>
        private void buildAllowedArray()
        {
            // The dimensions come from the enum member counts. Indexing with (int) casts therefore
            // stays inside the table only while every member's value lies between zero and count
            // minus one; a member with a larger explicit value would raise
            // IndexOutOfRangeException.
            int areaArrayLength = Enum.GetValues(typeof(eCurrentArea)).Length;
            int packageArrayLength = Enum.GetValues(typeof(EnterpriseManager.ePackages)).Length;
            allowedArray = new bool[packageArrayLength, areaArrayLength];
            // A new bool array starts all false, so any cell not set here denies access. Areas
            // never named in this method, such as Accounts, PastureMonitor, FieldRecords,
            // FieldStock and ProductionValue, stay false in every row, and the check logs visits
            // to them for every package.
            for (int i = 0; i < packageArrayLength; i++)
            {
                //every package has access to these
                allowedArray[i, (int)eCurrentArea.Analysis] = true;
                allowedArray[i, (int)eCurrentArea.ChooseAreaForParlour] = true;
                allowedArray[i, (int)eCurrentArea.DataImport] = true;
                allowedArray[i, (int)eCurrentArea.Feed] = true;
                allowedArray[i, (int)eCurrentArea.HerdManager] = true;
                allowedArray[i, (int)eCurrentArea.MembersMarketSquare] = true;
                allowedArray[i, (int)eCurrentArea.NoPlugIn] = true;
                allowedArray[i, (int)eCurrentArea.PlugIn] = true;
                // Row 0 receives only the eight shared areas above. Every other row receives the
                // eight below, plus MilkRecords and whatever the package-specific switch adds.
                if (i != 0) //non-community users
                {
                    allowedArray[i, (int)eCurrentArea.HerdFeed] = true;
                    allowedArray[i, (int)eCurrentArea.HerdQa] = true;
                    allowedArray[i, (int)eCurrentArea.HerdVet] = true;
                    allowedArray[i, (int)eCurrentArea.RuleReports] = true;
                    allowedArray[i, (int)eCurrentArea.Sales] = true;
                    allowedArray[i, (int)eCurrentArea.Weather] = true;
                    allowedArray[i, (int)eCurrentArea.ManureMovement] = true;
                    allowedArray[i, (int)eCurrentArea.NIAccounting] = true;
                    // The regional extras depend on the row index. The two NI packages gain
                    // HerdAphis, and the two GB packages gain BillingManager; NIAccounting is
                    // already set a few lines above.
                    if (i == (int)EnterpriseManager.ePackages.NIDairyHerdManager || i == (int)EnterpriseManager.ePackages.NIHerdManager)
                    {
                        allowedArray[i, (int)eCurrentArea.HerdAphis] = true;
                    }
                    else if (i == (int)EnterpriseManager.ePackages.GBDairyHerdManager || i == (int)EnterpriseManager.ePackages.GBHerdManager)
                    {
                        allowedArray[i, (int)eCurrentArea.NIAccounting] = true;
                        allowedArray[i, (int)eCurrentArea.BillingManager] = true; //dairy bill manager
                    }
                    // MilkRecords is granted to every non-zero row, whatever its package.
                    allowedArray[i, (int)eCurrentArea.MilkRecords] = true;
                    // Packages without a case here, for example FarmSecretary or SheepMartManager,
                    // keep only the shared and regional grants. Worked example: the SheepManager
                    // row ends with 8 shared, 8 non-community, MilkRecords, HerdBcms, HerdAphis
                    // and BillingManager. Its NIAccounting was already set, so it has 20 distinct
                    // true cells.
                    switch (i)
                    {
                        case (int)EnterpriseManager.ePackages.NIDairyHerdManager:
                        case (int)EnterpriseManager.ePackages.GBDairyHerdManager:
                        case (int)EnterpriseManager.ePackages.DairyHerdManager:
                        case (int)EnterpriseManager.ePackages.DairyContract:
                            // For the dairy group, NIDairyHerdManager totals 23 granted areas: 8
                            // shared, 8 non-community, HerdAphis, MilkRecords and these five.
                            allowedArray[i, (int)eCurrentArea.BeefCostings] = true;
                            allowedArray[i, (int)eCurrentArea.BillingManager] = true; //dairy bill manager
                            allowedArray[i, (int)eCurrentArea.BeefManager] = true;
                            allowedArray[i, (int)eCurrentArea.MilkYieldManagement] = true;
                            allowedArray[i, (int)eCurrentArea.MilkBcm] = true;
                            break;
                        case (int)EnterpriseManager.ePackages.BeefContractManager:
                        case (int)EnterpriseManager.ePackages.ValueChainOwner:
                            allowedArray[i, (int)eCurrentArea.BeefManager] = true;
                            allowedArray[i, (int)eCurrentArea.BeefCostings] = true;
                            allowedArray[i, (int)eCurrentArea.BillingManager] = true;
                            break;
                        case (int)EnterpriseManager.ePackages.HerdManager:
                        case (int)EnterpriseManager.ePackages.CalfBuyer:
                        case (int)EnterpriseManager.ePackages.AbattoirManager:
                            allowedArray[i, (int)eCurrentArea.BeefManager] = true;
                            allowedArray[i, (int)eCurrentArea.BeefCostings] = true;
                            allowedArray[i, (int)eCurrentArea.NIAccounting] = true;
                            allowedArray[i, (int)eCurrentArea.HerdAphis] = true;
                            break;
                        case (int)EnterpriseManager.ePackages.SheepManager:
                            allowedArray[i, (int)eCurrentArea.HerdBcms] = true;
                            allowedArray[i, (int)eCurrentArea.HerdAphis] = true;
                            allowedArray[i, (int)eCurrentArea.BillingManager] = true;
                            allowedArray[i, (int)eCurrentArea.NIAccounting] = true;
                            break;
                        case (int)EnterpriseManager.ePackages.VetClinic:
                        case (int)EnterpriseManager.ePackages.AITechnician:
                            // Pedigree and HerdBcms are granted only to these two consultant
                            // packages and, for HerdBcms, to SheepManager. Other packages visiting
                            // those areas are logged by the check.
                            allowedArray[i, (int)eCurrentArea.Pedigree] = true;
                            allowedArray[i, (int)eCurrentArea.HerdBcms] = true;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads the login cookie into the shared fields that both render paths use. It then logs,
        /// without blocking, a page area the package's permission row does not grant. Area must
        /// already be set, because the check reads it. Only the Package value is guarded: FullName,
        /// EnterpriseID, UserID, HerdID and MultiHerd must be present, and the numeric ones must
        /// parse, or the exception leaves this method.
        /// </summary>
        public void SetandCheckPackage(HttpCookie pCookie)
        {
            // This is the package kept when the cookie's Package value cannot be parsed.
            EnterpriseManager.ePackages chosenPackage = EnterpriseManager.ePackages.Community;
            try
            {
                // A missing key gives int.Parse a null (ArgumentNullException), and text that is
                // not a number gives a FormatException; both land in the catch. A number outside
                // the enum still casts successfully and then fails as an index at the table lookup
                // below.
                chosenPackage = (EnterpriseManager.ePackages)int.Parse(pCookie.Values["Package"]);
            }
            catch (Exception x)
            {
                // The description embeds the whole cookie value string. After the ErrorLog object
                // is created, execution continues with Community as the package.
                string Description = string.Format("Error when cant get package ID from Cookie {0}",pCookie.Values.ToString());     
                Utilities.ErrorLog errLog = new Utilities.ErrorLog(x, Description);
            }
            //build the allowed array - access outside the package is logged
            buildAllowedArray();
            // A false cell only produces an ErrorLog entry built around a new Exception that is
            // never thrown. The method carries on and the menus still render. Example: a row-0
            // package on a page whose area is Weather finds false and is logged.
            if (!allowedArray[(int)chosenPackage, (int)area])
            {
                Exception x = new Exception();
                string Description = string.Format("Invalid access to {0} area with user on Package {1}, cookie is {2}", area.ToString(), chosenPackage.ToString(),pCookie.Values.ToString());
                Utilities.ErrorLog errLog = new Utilities.ErrorLog(x, Description);
            }
            package = chosenPackage;
            fullName = pCookie.Values["FullName"];
            // Example: a 20-character name such as "ABCDEFGHIJKLMNOPQRST" becomes
            // "ABCDEFGHIJKLMNO." (16 characters). The cut works on raw characters, before the HTML
            // encoding applied at output.
            if (fullName.Length > 15)
            {
                fullName = fullName.Substring(0, 15) + ".";
            }
            // These parses have no try/catch. A missing or non-numeric EnterpriseID, UserID,
            // HerdID or MultiHerd throws out of this method, after package and fullName have
            // already been assigned.
            enterpriseID = long.Parse(pCookie.Values["EnterpriseID"]);
            userID = long.Parse(pCookie.Values["UserID"]);
            herdID = long.Parse(pCookie.Values["HerdID"]);
            multiHerd = int.Parse(pCookie.Values["MultiHerd"]);
            // The herd label is computed only for multi-herd users and the listed consultant and
            // contract packages. All other users keep herdNo null, which the new-look code tests
            // for and which string concatenation prints as empty.
            if (multiHerd == 1
                 || chosenPackage == EnterpriseManager.ePackages.VetClinic
                 || chosenPackage == EnterpriseManager.ePackages.AITechnician
                 || chosenPackage == EnterpriseManager.ePackages.FarmSecretary
                 || chosenPackage == EnterpriseManager.ePackages.DairyContract
                 || chosenPackage == EnterpriseManager.ePackages.BeefContractManager)
            {
                // HerdID 0 means no herd is chosen. "Please set" is the sentinel that many render
                // branches compare against to hide herd-level links.
                if (herdID == 0)
                {
                    herdNo = "Please set";
                }
                else
                {
                    // This local Herd is separate from the hrd field, which is assigned further
                    // down. The first row returned by ViewHerd supplies both name columns.
                    Herd hrd = new Herd(herdID);
                    DataRow dr = hrd.ViewHerd();
                    string herdNumber = dr["MinistryHerdNumber"].ToString().Trim();
                    string friendlyName = dr["FriendlyName"].ToString().Trim();
                    // The friendly name is preferred, and the ministry number is the fallback when
                    // the friendly name is blank after trimming. Both are HTML-encoded here, so
                    // render code inserts herdNo without encoding it again.
                    if (friendlyName == "")
                    {
                        herdNo = HttpUtility.HtmlEncode(herdNumber);
                    }
                    else
                    {
                        herdNo = HttpUtility.HtmlEncode(friendlyName);
                    }
                }
            }
            // Leaves hrd null for HerdID 0. Render's herd-type lookup then fails and falls back to
            // its defaults.
            if (herdID > 0)
            {
                hrd = new Herd(herdID);
            }
            // Only the two NI packages assign the flag. For every other package it keeps its
            // default of false.
            if (chosenPackage == EnterpriseManager.ePackages.NIHerdManager || chosenPackage == EnterpriseManager.ePackages.NIDairyHerdManager)
            {
                // The null test short-circuits, so ViewHerd is not called without a herd. A
                // non-blank ClientRefNo yields true, which selects the WS variants of the APHIS
                // pages.
                if (hrd != null && hrd.ViewHerd()["ClientRefNo"].ToString().Trim() != "") //check if hard coded to web services
                {
                    useNIWebServices = true;
                }
                else
                {
                    useNIWebServices = false;
                }
            }
        }

        /// <summary>
        /// Returns the banner div for the side-navigation layout. The first matching plug-in in the
        /// order LicBranding, Cogent, OrchidBranding wins, so an enterprise holding both
        /// LicBranding and OrchidBranding gets the LicBranding banner.
        /// </summary>
        private string showHeader()
        {
            string header = "";
            if (UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.LicBranding))
            {
                header ="<div class=\"header\"><img src=\"/images/newlicjaldezo.jpg\"  alt=\"JaldeZo\" /></div>";
            }
            else if(UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.Cogent))
            {
                // Only this branch adds a second div after the image: a row of outbound links
                // separated by &#124;, the numeric character reference for a vertical bar.
                header ="<div class=\"header\"><img src=\"../images/CogentPrecision.jpg\"  alt=\"JaldeZoOrchidCogent\" /></div><div><a href=\"http://www.farmpartner.example\" style=\"color:black\">www.farmpartner.example</a> &#124;<a href=\"http://www.farmpartner.example/support\" style=\"color:black\">Submit a Support Item</a> &#124; <a href=\"http://www.farmpartner.example/resources/dairy-help\" style=\"color:black\">Orchid JaldeZo Help</a> &#124;<a href=\"http://www.twitter.com/farmpartner\" style=\"color:black\">Follow us on Twitter</a> &#124; <a href=\"http://www.facebook.com/FarmPartner\" style=\"color:black\">Follow us on Facebook</a></div>";
            }
            else if(UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.OrchidBranding))
            {
                header = "<div class=\"header\"><img src=\"../images/orchidjaldezo-extended.jpg\"  alt=\"JaldeZo\" /></div>";
            }
            else
            {
                // This default banner is used when none of the three branding plug-ins is present
                // for the enterprise.
                header ="<div class=\"header\"><img src=\"/img/header.jpg\"  alt=\"JaldeZo\" /></div>";
            }
            return header;
        }

        /// <summary>
        /// Returns a whole HTML document start for the new look in one string. It first derives
        /// labels and feature flags from the herd type, plug-ins and package. It then writes the
        /// head, stops there when HeaderOnly is set, builds a masthead whose navigation depends on
        /// the package, and ends with the breadcrumb row that closes the masthead.
        /// </summary>
        private string renderNewLook(string pSpeciesLabel, AnimalManager.eAnimalType pHerdType)
        {
            // Every flag starts false and is switched on below by a plug-in check or a package
            // test. Each CheckForPlugIn call is made once per flag, so the same enterprise is
            // queried several times per render.
            bool isDairy = false;
            bool isLIC = false;
            bool isCogent = false;
            bool isMilkRecs = false;
            bool isBeefManager = false;
            bool isGBHerd = false;
            bool isNIHerd = false;
            bool isSire = false;
            bool isHolstein = false;
            bool isNewLook = false;
            bool isWales = false;
            bool isAccounts = false;
            bool isSheep = false;
            bool isSilentVet = false;

            // These are label texts placed inside menu items. They keep their cattle wording
            // unless the herd type below is Sheep or Goat.
            string herdCow = "Herd";
            string animalCow = "Cow";
            bool isGoats = false;

            // Despite their names, isBeef and isGrowth are label strings, not flags. isBeef names
            // the second top-level menu and isGrowth heads the performance groups.
            string isBeef = "Beef";
            string isGrowth = "Beef";

            // Worked example for a Goat herd: isBeef and isGrowth become "Goat", isSheep becomes
            // true and animalCow becomes "Goat". herdCow stays "Herd", so the top menu reads "Herd
            // Manager" and "Goat Manager". Any herd type other than these three keeps the "Beef"
            // labels and leaves both flags false.
            if (pHerdType == AnimalManager.eAnimalType.Dairy)
            {
                isBeef = "Dairy";
                isGrowth = "Growth";
                isSheep = true;
            }
            else if (pHerdType == AnimalManager.eAnimalType.Sheep)
            {
                isBeef = "Sheep";
                isGrowth = "Sheep";
                isWales = true;
                herdCow = "Flock";
                animalCow = "Sheep";
            }
            else if (pHerdType == AnimalManager.eAnimalType.Goat)
            {
                isBeef = "Goat";
                isGrowth = "Goat";
                isSheep = true;
                animalCow = "Goat";
            }

            // This is the logo image used in the general masthead branch. It is replaced when the
            // enterprise has the OrchidBranding plug-in.
            string BCMSLink = "/img/jaldezo.gif";
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.OrchidBranding))
            {
                BCMSLink = "/img/orchid-newFW.png";
            }

            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.SilentVet))
            {
                isSilentVet = true;
            }
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.Accounts))
            {
                isAccounts = true;
            }
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.LicGenetics))
            {
                isLIC = true;
            }
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.Cogent))
            {
                isCogent = true;
            }
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.MilkRecords))
            {
                isMilkRecs = true;
            }
            // isNIHerd, isGBHerd and isDairy come from the package alone, not from the herd type.
            // For example, DairyHerdManager counts as dairy but as neither NI nor GB, so it gets
            // neither government-interface group.
            if (package == EnterpriseManager.ePackages.NIDairyHerdManager || package == EnterpriseManager.ePackages.NIHerdManager)
            {
                isNIHerd = true;
            }
            if (package == EnterpriseManager.ePackages.GBDairyHerdManager || package == EnterpriseManager.ePackages.GBHerdManager)
            {
                isGBHerd = true;
            }
            if (package == EnterpriseManager.ePackages.NIDairyHerdManager || package == EnterpriseManager.ePackages.GBDairyHerdManager || package == EnterpriseManager.ePackages.DairyHerdManager)
            {
                isDairy = true;
            }

            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.BeefManager))
            {
                isBeefManager = true;
            }
            // This local flag is driven by the FieldRecords plug-in and gates the Fields menu item
            // and the target4 dropdown. It is unrelated to the public IsNewLook field.
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.FieldRecords))
            {
                isNewLook = true;
            }

            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.SemenStock))
            {
                isSire = true;
            }
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.HolsteinRegistration))
            {
                isHolstein = true;
            }
            string outputtable = "";
            // NewLookTitle goes into the title element unencoded. The head then links the font,
            // bootstrap, autocomplete, date-picker and layout stylesheets in that order.
            outputtable +="<!DOCTYPE html><html><head><title>" + NewLookTitle + "</title><!-- Fonts -->";
            outputtable +="<link href='http://fonts.googleapis.com/css?family=Roboto+Condensed:400italic,400,700|Roboto:400,700,400italic' rel='stylesheet' type='text/css'>";
            outputtable +="<!-- Bootstrap --><link href=\"/css/bootstrap.css\" rel=\"stylesheet\" media=\"screen\"><link href=\"/css/awesomplete.css\" rel=\"stylesheet\" media=\"screen\">";
            // bodyText is appended directly after "<body". A value of " class=\"home\"" yields
            // <body class="home">, and a null value yields plain <body>.
            outputtable += "<link id=\"bsdp-css\" href=\"/css/datepicker.css\" rel=\"stylesheet\"><link href=\"/css/newlookstyle.css\" rel=\"stylesheet\" media=\"screen\"><!--[if IE 6]><link rel=\"stylesheet\" type=\"text/css\" href=\"css/ie6.css\" /><![endif]--></head><body" + bodyText +">";
            // The early return leaves the body open without masthead or breadcrumb, so the page
            // has to supply the rest of the markup itself.
            if (HeaderOnly == true)
            {
                return outputtable;
            }
            // This opens masthead, topheader, container and row. Each branch below closes row,
            // container and topheader, while the masthead stays open until the breadcrumb string
            // at the end of the method.
            outputtable += "<div class=\"masthead\"><div class=\"topheader\"><div class=\"container\"><div class=\"row\">";

            // Set when the compact contract header below has already closed the topheader, so the
            // package-specific chain that follows is skipped.
            bool isHeaderClosed = false;
            if (package == EnterpriseManager.ePackages.BeefContractManager || package == EnterpriseManager.ePackages.CalfBuyer)
            {
                
                // The compact header is used only when the Mirotia plug-in is present and no herd
                // is chosen, that is, herdNo is null or exactly "Please set" after trimming. In
                // every other case these packages fall through to the chain below.
                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.Mirotia))
                {
                    if (herdNo == null || herdNo.Trim() == "Please set")
                    {
                        outputtable += " <div class=\"span3\"><a href=\"#\"><img src=\"/img/jaldezo.gif\" class=\"logo\" alt=\"JaldeZo\" width=\"170\" height=\"30\" /></a></div>";
                        // The navigation links are left out for the three output-only roles and
                        // always for CalfBuyer. A CalfBuyer here therefore gets only the logo
                        // before the header closes.
                        if (!UserManager.User.CheckForRole(userID, eRoles.RentalixOutputOnly) && !UserManager.User.CheckForRole(userID, eRoles.MQOutputOnly) && !UserManager.User.CheckForRole(userID, eRoles.CoopOutputOnly) && package != EnterpriseManager.ePackages.CalfBuyer)
                        {
                            outputtable += "<div class=\"span9\"><ul id=\"mainnav\"><li class=\"dashboard current\"><a href=\"contractFarmHomePage.aspx?Type=Buttons\">Home</a></li><li class=\"dashboard current\"><a href=\"contractFarmHomePage.aspx\">Inputs</a></li><li class=\"dashboard current\"><a href=\"contractFarmHomePage.aspx?Type=Outputs&SubType=Totals\">Outputs</a></li><li class=\"dashboard current\"><a href=\"contractFarmHomePage.aspx?Type=DashBoard\">Dashboard</a></li><li class=\"dashboard current\"><a href=\"SupplierMap.aspx\">Maps</a></li><li class=\"dashboard current\"><a href=\"BeefCostings.aspx?ConsultantGroup=All\">Reports</a></li></ul></div>";
                        }
                        outputtable += "</div><!-- /row --></div><!-- /container --></div><!-- /topheader -->";
                        isHeaderClosed = true;
                    }
                }
                
            }
            // Exactly one branch of this chain runs: ValueChainOwner, AbattoirManager,
            // BeefContractManager, AITechnician, or the general branch for every other package,
            // including a CalfBuyer without the compact header.
            if (!isHeaderClosed)
            {
                // Both of these packages get a fixed logo and a fixed home navigation, with no
                // dropdown blocks.
                if (package == EnterpriseManager.ePackages.ValueChainOwner)
                {
                    outputtable += "<div class=\"span3\"><a href=\"#\"><img src=\"/img/jaldezo.gif\" class=\"logo\" alt=\"JaldeZo\" width=\"170\" height=\"30\" /></a></div><div class=\"span9\"><ul id=\"mainnav\"><li class=\"dashboard current\"><a href=\"valueChain.aspx?View=LotManagement\">Home</a></li><li class=\"dashboard current\"><a href=\"consultantHomePage.aspx\">Supplier Lists</a></li></ul></div></div><!-- /row --></div><!-- /container --></div><!-- /topheader -->";
                }
                else if (package == EnterpriseManager.ePackages.AbattoirManager)
                {
                    outputtable += "<div class=\"span3\"><a href=\"#\"><img src=\"/img/jaldezo.gif\" class=\"logo\" alt=\"JaldeZo\" width=\"170\" height=\"30\" /></a></div><div class=\"span9\"><ul id=\"mainnav\"><li class=\"dashboard current\"><a href=\"valueChain.aspx?View=Processing\">Home</a></li></ul></div></div><!-- /row --></div><!-- /container --></div><!-- /topheader -->";
                }
                else if (package == EnterpriseManager.ePackages.BeefContractManager)
                {
                    // The home entry depends on plug-ins, checked in order: Mirotia gives a Home
                    // link, otherwise SupplyChainCompliance gives Customer Lots plus Herd Admin,
                    // and otherwise only Herd Admin is shown.
                    outputtable += "<div class=\"span3\"><a href=\"#\"><img src=\"/img/jaldezo.gif\" class=\"logo\" alt=\"JaldeZo\" width=\"170\" height=\"30\" /></a></div><div class=\"span9\"><ul id=\"mainnav\">";
                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.Mirotia))
                    {
                        outputtable +="<li class=\"dashboard current\"><a href=\"contractFarmHomePage.aspx?Type=Buttons\">Home</a></li>";
                    }
                    else if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.SupplyChainCompliance))
                    {
                        outputtable +="<li class=\"dashboard current\"><a href=\"ValueChain.aspx?View=AnimalBatch\">Customer Lots</a></li><li class=\"dashboard current\"><a href=\"contractFarmHomePage.aspx\">Herd Admin</a></li>";
                    }
                    else
                    {
                        outputtable +="<li class=\"dashboard current\"><a href=\"contractFarmHomePage.aspx\">Herd Admin</a></li>";
                    }
                    // The herd item embeds herdNo, which SetandCheckPackage has already encoded
                    // and which is never null for this package. The target1 dropdown with the
                    // enterprise-wide sire, report, workflow and data-entry links is always
                    // emitted.
                    outputtable += "<li class=\"dashboard current\"><a href=\"contractFarmHomePage.aspx?Type=DashBoard\">Dashboard</a></li><li class=\"herdmanager\"><a href=\"#\">All Herds</a></li><li class=\"milkmanager\"><a href=\"contractFarmHomePage.aspx\">" + herdNo + " Herd</a></li></ul></div></div><!-- /row --></div><!-- /container --></div><!-- /topheader --><div id=\"target1\">\t<div class=\"dropdownmenu\"><ul><li><strong>Sire Stock:</strong></li><li><a href=\"sirerecords.aspx?User=Super\">Master Sire List</a></li><li><a href=\"EditSireStock.aspx?Action=3&User=Super\">Add Master Sire</a></li><li><a href=\"sireDownload.aspx?User=Super\">Download Sires</a></li></ul><ul><li><strong>Reports:</strong></li><li><a href=\"RunTrace.aspx\">Run Trace</a></li><li><a href=\"SupplierMap.aspx\">Supplier Map</a></li><li><a href=\"beefPerformance.aspx?ConsultantGroup=All\">Animal Lists</a></li><li><a href=\"BeefCostings.aspx?ConsultantGroup=All\">Reports</a></li></ul><ul><li><strong>Workflow Management:</strong></li><li><a href=\"workflowmanager.aspx?ConsultantGroup=1\">Set Tasks</a></li></ul><ul><li><strong>Data Entry:</strong></li><li><a href=\"batchupdatebeef.aspx?ConsultantGroup=1\">Entry/Exit Price/Weight & Grade</a></li><li><a href=\"quickHomePage.aspx?Action=AddAnimals&ConsultantGroup=1\">Quick Add Animals</a></li></ul></div></div> <!-- /target1 -->";
                    // The herd-level target2 dropdown appears only when a herd is chosen, so a
                    // user whose herd is still "Please set" sees only target1.
                    if (herdNo.Trim() != "Please set")
                    {
                        outputtable += "<div id=\"target2\"><div class=\"dropdownmenu\"><ul><li><strong>Herd Manager:</strong></li><li><a href=\"herd.aspx\">List Herd</a></li><li><a href=\"herd.aspx?Entry=Batch\">Batch Manager</a></li><li><a href=\"EditAnimal.aspx?Action=2\">Add Animal</a></li><li><a href=\"reportMaker.aspx?Action=1\">QA Reports</a></li><li><a href=\"dataimport.aspx\">Data Import</a></li><li><a href=\"readdanimal.aspx\">Re-add animal</a></li>";
                        // Passport scanning and BCMS registration links are added only when
                        // Utilities.Conversion.IsGBOnEnt is true for the enterprise.
                        if (Utilities.Conversion.IsGBOnEnt(enterpriseID))
                        {
                            outputtable += "<li><a href=\"passportScanner.aspx\">Scan Passports</a></li><li><a href=\"GovRegistration.aspx?GovDatabase=BCMS\">BCMS Registrations</a></li>";
                        }
                        outputtable += "<li><a href=\"quickHomePage.aspx?Action=AddAnimals\">Quick Add Animals</a></li><li><a href=\"premovement.aspx\">Pre-movements</a></li><li><a onclick=\"window.open('anicard.aspx','_blank','left=100, top=100, width=770,  menubar=no,scrollbars=yes,  resizable=yes');\" Target=\"_blank\" class=\"home\">" + animalCow + " Card</a></li></ul><ul><li><strong>Medicines:</strong></li><li><a href=\"medical.aspx\">List Medicines</a></li><li><a href=\"EditBatch.aspx?Action=3\">Add Medicine</a></li><li><strong>Feedstuff:</strong></li><li><a href=\"feedrecords.aspx\">List Feedstuff</a></li><li><a href=\"EditFeedRecord.aspx?Action=3\">Add Feedstuff</a></li><li><strong>Rule Reports:</strong></li><li><a href=\"reportMaker.aspx?Action=6\">Animals</a></li><li><a href=\"reportMaker.aspx?Action=7\">Treatments</a></li></ul><ul><li><strong>Herd Sires:</strong></li><li><a href=\"EditSireStock.aspx?Action=3\">Add Sire</a></li><li><a href=\"sireDownload.aspx\">Download Sires</a></li><li><a href=\"sirerecords.aspx\">List Sires</a></li></ul><ul><li><strong>Costings:</strong></li><li><a href=\"BeefCostings.aspx\">Reports</a></li><li><a href=\"beefStats.aspx\">Statistics</a></li><li><a href=\"EditCost.aspx?Action=3&PerAnimal=1\">Allocate Animal Cost</a></li><li><a href=\"costManagement.aspx\">List Herd Costs</a></li></ul><ul><li><strong>Growth Performance:</strong></li><li><a href=\"beefPerformance.aspx\">Reports</a></li><li><a href=\"beefList.aspx\">Live Herd</a></li><li><a href=\"beefPurchase.aspx\">View/Edit Animal</a></li><li><a href=\"batchUpdateBeef.aspx\">Set Prices/Weights</a></li><li><a href=\"weightGraphicalAnalysis.aspx\">Weigh Reports</a></li></ul></div></div> <!-- /target2 -->";
                    }

                }
                else if (package == EnterpriseManager.ePackages.AITechnician)
                {
                    // The AITechnician masthead lists the master sire tools in target1. The herd
                    // menu item carries the current herd label.
                    outputtable += "<div class=\"span3\"><a href=\"#\"><img src=\"/img/jaldezo.gif\" class=\"logo\" alt=\"JaldeZo\" width=\"170\" height=\"30\" /></a></div><div class=\"span9\"><ul id=\"mainnav\"><li class=\"dashboard current\"><a href=\"consultantHomePage.aspx\">Select Herd</a></li><li class=\"herdmanager\"><a href=\"#\">All Herds</a></li><li class=\"milkmanager\"><a href=\"consultantHomePage.aspx\">" + herdNo + " Herd</a></li></ul></div></div><!-- /row --></div><!-- /container --></div><!-- /topheader --><div id=\"target1\">\t<div class=\"dropdownmenu\"><ul><li><strong>Sire Stock:</strong></li><li><a href=\"sirerecords.aspx?User=Super\">Master Sire List</a></li><li><a href=\"EditSireStock.aspx?Action=3&User=Super\">Add Master Sire</a></li><li><a href=\"sireDownload.aspx?User=Super\">Download Sires</a></li></ul><ul><li><strong><a href=\"BenchMarking.aspx\">Bench Marking</a></strong></li><li><a href=\"quickHomePage.aspx?Action=AddAnimals&ConsultantGroup=1\">Quick Add Animals</a></li></ul></div></div> <!-- /target1 -->";
                    if (herdNo.Trim() != "Please set")
                    {
                        outputtable += "<div id=\"target2\"><div class=\"dropdownmenu\">";
                        // ReadOnly users keep the Reports group of target2, but the Enter Data,
                        // Herd Manager, Breed Cycle Manager and Data Transfer groups are emitted
                        // only for other users.
                        if (!UserManager.User.CheckForRole(userID, eRoles.ReadOnly))
                        {
                            outputtable += "<ul><li><strong>Enter Data:</strong></li><li><a href=\"quickHomePage.aspx?Action=Birth\">Add Birth</a></li><li><a href=\"quickHomePage.aspx?Action=Heat\">Add Heat</a></li><li><a href=\"quickHomePage.aspx?Action=AI\">Add AI</a></li><li><a href=\"quickHomePage.aspx?Action=DryOff\">Add Dry Off</a></li><li><a href=\"quickHomePage.aspx?Action=Vet\">Add Treatment</a></li><li><a href=\"quickHomePage.aspx?Action=Sale\">Add Sale</a></li><li><a href=\"quickHomePage.aspx?Action=Death\">Add Death</a></li><li><a href=\"EditBatch.aspx?Action=3\">Add Medicine</a></li></ul><ul><li><strong>Herd Manager:</strong></li><li><a href=\"quickHomePage.aspx\">Client Home</a></li><li><a href=\"herd.aspx\">Herd Mgr</a></li><li><a href=\"addtags.aspx\">Add Tags</a></li><li><a href=\"Herd.aspx?Entry=Batch\">Batch Manager</a></li><li><a href=\"GroupManagement.aspx\">Group Manager</a></li><li><a href=\"EditAnimal.aspx?Action=2\">Add Animal</a></li><li><a onclick=\"window.open('anicard.aspx','_blank','left=100, top=100, width=770,  menubar=no,scrollbars=yes,  resizable=yes');\" Target=\"_blank\" class=\"home\">" + animalCow + " Card</a></li></ul>";
                        }
                        outputtable += "<ul><li><strong>Reports:</strong></li><li><a href=\"VetFertilityStats.aspx\">Statistics</a></li><li><a href=\"bcmList.aspx?Type=Navigation\">Easy Report (Navigator)</a></li><li><a href=\"bcmList.aspx?Type=Quick\">Quick Reports</a></li><li><a href=\"bcmList.aspx?Type=Rule\">Fertility Rule Reports</a></li><li><a href=\"bcmList.aspx\">Cow Reports</a></li><li><a href=\"bcmMgmtList.aspx\">7 Day Planner</a></li><li><a href=\"bcmList.aspx?Type=Event\">Event Reports</a></li><li><a href=\"reportMaker.aspx?Action=4\">Med Purchases</a></li><li><a href=\"reportMaker.aspx?Action=3\">Treatments</a></li></ul>";
                        if (!UserManager.User.CheckForRole(userID, eRoles.ReadOnly))
                        {
                            outputtable += "<ul><li><strong>Breed Cycle Manager:</strong></li><li><a href=\"editBcmSettings.aspx\">Settings</a></li><li><a href=\"bcmHerd.aspx?Action=1\">Add To BCM</a></li><li><a href=\"EditSireStock.aspx?Action=3\">Add Sire</a></li><li><a href=\"sireDownload.aspx\">Download Sires</a></li><li><a href=\"sirerecords.aspx\">List Sires</a></li></ul><ul><li><strong>Data Transfer:</strong></li><li><a href=\"dataimport.aspx\">Data Import</a></li><li><a href=\"loadmilkrecords.aspx\">Milk Records</a></li></ul>";
                        }
                        outputtable += "</div></div> <!-- /target2 -->";
                    }

                }
                else
                {
                    // This general branch serves every remaining package. Home always comes first;
                    // the other top items depend on plug-ins and roles.
                    outputtable += "<div class=\"span3\"><a href=\"#\"><img src=\"" + BCMSLink + "\" class=\"logo\" alt=\"JaldeZo\" width=\"170\" height=\"30\" /></a></div><div class=\"span9\"><ul id=\"mainnav\"><li class=\"dashboard current\"><a href=\"quickhomepage.aspx\">Home</a></li>";
                    // With SupplyChainCompliance only Home stays in the top navigation. The
                    // dropdown blocks further down are still emitted under their own conditions.
                    if (!UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.SupplyChainCompliance))
                    {
                        if (!UserManager.User.CheckForRole(userID, eRoles.ReadOnly))
                        {
                            // Worked labels: a Sheep herd shows "Flock Manager" and "Sheep
                            // Manager", a Dairy herd shows "Herd Manager" and "Dairy Manager", and
                            // a herd of any other type shows "Herd Manager" and "Beef Manager".
                            outputtable +="<li class=\"herdmanager\"><a href=\"#\">" + herdCow + " Manager</a></li><li class=\"milkmanager\"><a href=\"#\">" + isBeef + " Manager</a></li>";
                        }
                        outputtable +="<li class=\"reports\"><a href=\"#\">Reports</a></li>";
                        if (!UserManager.User.CheckForRole(userID, eRoles.ReadOnly))
                        {
                            if (isNewLook)
                            {
                                outputtable +="<li class=\"fields\"><a href=\"#\">Fields</a></li>";
                            }
                            if (isAccounts)
                            {
                                outputtable +="<li class=\"accounts\"><a href=\"#\">Accounts</a></li>";
                            }
                            if (isSilentVet)
                            {
                                outputtable +="<li class=\"accounts\"><a href=\"precisionmeasurement.aspx\">Silent Vet</a></li>";
                            }
                            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.StaffManager))
                            {
                                outputtable +="<li class=\"accounts\"><a href=\"workflowmanager.aspx\">Staff Manager</a></li>";
                            }
                            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.MilkingParlour))
                            {
                                outputtable +="<li class=\"accounts\"><a href=\"milkingparlour.aspx\">Milking Parlour</a></li>";
                            }
                        }
                    }
                    // This closes the top navigation list and the row, container and topheader
                    // divs opened before the branch chain.
                    outputtable +="</ul></div></div><!-- /row --></div><!-- /container --></div><!-- /topheader -->";

                    // ReadOnly users get neither target1 nor target2. For them, target3 (reports)
                    // is the only dropdown that this branch always emits.
                    if (!UserManager.User.CheckForRole(userID, eRoles.ReadOnly))
                    {
                        outputtable += "<div id=\"target1\">\t<div class=\"dropdownmenu\"><ul><li><strong>Enter Data:</strong></li>";
                        // The breeding entries follow the package, while Dry Off also needs a
                        // Dairy herd type. Example: a DairyHerdManager user with a Goat herd gets
                        // Birth, Heat, AI and Scan but no Dry Off.
                        if (isDairy)
                        {
                            outputtable += "<li><a href=\"quickHomePage.aspx?Action=Birth\">Add Birth</a></li><li><a href=\"quickHomePage.aspx?Action=Heat\">Add Heat</a></li><li><a href=\"quickHomePage.aspx?Action=AI\">Add AI</a></li><li><a href=\"quickHomePage.aspx?Action=Scan\">Add Scan</a></li>";
                            if (pHerdType == AnimalManager.eAnimalType.Dairy)
                            {
                                outputtable +="<li><a href=\"quickHomePage.aspx?Action=DryOff\">Add Dry Off</a></li>";
                            }
                        }
                        outputtable +="<li><a href=\"quickHomePage.aspx?Action=Vet\">Add Treatment</a></li><li><a href=\"quickHomePage.aspx?Action=Sale\">Add Sale</a></li><li><a href=\"quickHomePage.aspx?Action=Death\">Add Death</a></li><li><a href=\"EditBatch.aspx?Action=3\">Add Medicine</a></li></ul>";
                        // isWales is true only for Sheep herds. It swaps the herd list group for
                        // the individual-animal group with movement and lambing links.
                        if (isWales)
                        {
                            outputtable +="<ul><li><strong>Individual Manager:</strong></li><li><a href=\"herd.aspx\">Individual Management</a></li><li><a href=\"AddSheep.aspx?Type=In&Unique=1\">Move On</a></li><li><a href=\"AddSheep.aspx?Type=Birth&Unique=1\">Add Lambing</a></li><li><a href=\"herd.aspx?Entry=Batch\">Batch Manager</a></li><li><a href=\"premovement.aspx\">Marked For Move</a></li><li><a href=\"groupmanagement.aspx\">Group Manager</a></li><li><a href=\"readdanimal.aspx\">Re-Add Animal</a></li></ul>";
                        }
                        else
                        {
                            outputtable +="<ul><li><strong>Herd Manager:</strong></li><li><a href=\"herd.aspx\">List Herd</a></li><li><a href=\"addtags.aspx\">Add Tags</a></li><li><a href=\"addtags.aspx?OrderOnly=1\">Order Tags</a></li><li><a href=\"EditAnimal.aspx?Action=2\">Add Animal</a></li><li><a href=\"invoicereader.aspx\">Parse Invoice</a></li><li><a href=\"groupmanagement.aspx\">Group Manager</a></li><li><a href=\"readdanimal.aspx\">Re-add animal</a></li><li><a href=\"herd.aspx?Entry=Batch\">Batch Manager</a></li>";
                            // The Change Herd link appears only when the cookie's MultiHerd value
                            // was 1.
                            if (multiHerd == 1)
                            {
                                outputtable +="<li><a href=\"changeHerd.aspx\">Change Herd</a></li>";
                            }
                            outputtable +="<li><a onclick=\"window.open('anicard.aspx','_blank','left=100, top=100, width=770,  menubar=no,scrollbars=yes,  resizable=yes');\" Target=\"_blank\" class=\"home\">" +animalCow + " Card</a></li></ul>";
                        }
                        // Government interface groups need both the regional package and the
                        // absence of the NoGovAccess role. In this layout the APHIS links always
                        // point at the WS pages, whereas the side navigation chooses between the
                        // two page sets by useNIWebServices.
                        if (isGBHerd && !UserManager.User.CheckForRole(userID,eRoles.NoGovAccess ))
                        {
                            outputtable +="<ul><li><strong>BCMS Interface:</strong></li><li><a href=\"bcmsMovements.aspx\">Movements</a></li><li><a href=\"GovRegistration.aspx?GovDatabase=BCMS\">Registrations</a></li><li><a href=\"bcmsReconcile.aspx\">Differences</a></li><li><a href=\"passportScanner.aspx\">Scan Passports</a></li><li><a href=\"premovement.aspx\">Pre Moves</a></li></ul>";
                        }
                        if (isNIHerd && !UserManager.User.CheckForRole(userID, eRoles.NoGovAccess))
                        {
                            outputtable +="<ul><li><strong>APHIS Interface:</strong></li><li><a href=\"AphisWritesWS.aspx\">Registration</a></li><li><a href=\"aphisReconcileWS.aspx\">Differences</a></li><li><a href=\"permitbuilderWS.aspx\">Permit Builder</a></li><li><a href=\"aphisMovementsWS.aspx\">Movements</a></li></ul>";
                        }
                        // This single string ends the target1 dropdown and opens target2. Each
                        // target2 group below is added independently, so a user with no matching
                        // flags gets an empty target2 dropdown.
                        outputtable +="<ul><li><strong>Vet Centre:</strong></li><li><a href=\"medical.aspx\">List Vet Medicine</a></li><li><a href=\"EditBatch.aspx?Action=3\">Add Vet Medicine</a></li></ul><ul><li><strong>Feed Records:</strong></li><li><a href=\"feedrecords.aspx\">List Feedstuff Records</a></li><li><a href=\"EditFeedRecord.aspx?Action=3\">Add Feedstuff</a></li></ul><ul><li><strong><a href=\"dataimport.aspx\">Data Import</strong></a></li><li><strong><a href=\"eidsettings.aspx\">EID Settings</strong></a></li></ul></div></div> <!-- /target1 --><div id=\"target2\"><div class=\"dropdownmenu\">";
                        // isSheep is true for Dairy and Goat herds only. It gates the yield and
                        // production-value groups.
                        if (isSheep)
                        {
                            outputtable +="<ul><li><strong>Yield Manager:</strong></li><li><a href=\"batchMilkRecord.aspx\">View/Update</a></li><li><a href=\"batchMilkRecord.aspx?Action=1\">Record New</a></li><li><a href=\"yieldGraphicalAnalysis.aspx\">Graphical Analysis</a></li></ul><ul><li><strong>Production Value:</strong></li><li><a href=\"milkChequePayouts.aspx\">Payment Schedules</a></li><li><a href=\"milkChequePayouts.aspx?Action=3\">Herd Revenue</a></li><li><a href=\"bcmList.aspx?PresetReport=ProductionValue\">Cow Production Value</a></li><li><a href=\"milkHerdPerformance.aspx?Type=Forecast\">Production Forecast</a></li></ul>";
                        }
                        if (isDairy)
                        {
                            outputtable +="<ul><li><strong>Breed Cycle Manager:</strong></li><li><a href=\"bcmHerd.aspx?Action=1\">Add Cows</a></li><li><a href=\"bcmHerd.aspx?Action=2\">Remove Cows</a></li><li><a href=\"batchBirth.aspx\">Batch Birth (from due)</a></li><li><a href=\"batchScan.aspx\">Batch Scan (from due)</a></li><li><a href=\"bcmMain.aspx\">Calendar</a></li><li><a href=\"editBcmSettings.aspx\">Settings</a></li></ul>";
                        }
                        if (isMilkRecs)
                        {
                            outputtable +="<ul><li><strong>Milk Records:</strong></li><li><a href=\"loadmilkrecords.aspx\">Data Transfer</a></li><li><a href=\"MilkGraphicalAnalysis.aspx\">Graphical Analysis</a></li></ul>";
                        }
                        if (isHolstein)
                        {
                            outputtable +="<ul><li><strong>Pedigree Breeder:</strong></li><li><a href=\"ExternalRegistration.aspx\">HUK Registrations</a></li><li><a href=\"pedigreeHerd.aspx\">Pedigree Herd</a></li></ul>";
                        }
                        if (isSire)
                        {
                            outputtable +="<ul><li><strong>Semen Stock:</strong></li><li><a href=\"EditSireStock.aspx?Action=3\">Add Semen Stock</a></li><li><a href=\"sirerecords.aspx\">List Semen Stock</a></li><li><a href=\"siredownload.aspx\">Download Sires</a></li></ul>";
                        }
                        if (isBeefManager)
                        {
                            // With the BeefManager plug-in, the EID and performance groups appear.
                            // Their heading reads "Growth Performance Manager" for a Dairy herd
                            // and "Beef Performance Manager" for a beef herd.
                            outputtable +="<ul><li><strong>EID Config:</strong></li><li><a href=\"EidSettings.aspx\">Configuration</a></li><li><a href=\"Syncwithreaderinstall.aspx\">Data Transfer</a></li><li><a href=\"EidReaderWrites.aspx\">Logs</a></li></ul><ul><li><strong>" + isGrowth + " Performance Manager:</strong></li><li><a href=\"beefPurchase.aspx\" >View/Edit Animal</a></li><li><a href=\"batchUpdateBeef.aspx\" >Batch Update</a></li><li><a href=\"loadBeefEvents.aspx\" >Download Kill Info</a></li></ul>";           
                        }
                        outputtable +="</div></div> <!-- /target2 -->";
                    }
                    // The reports dropdown target3 is emitted for every user of this branch,
                    // including ReadOnly users.
                    outputtable +="<div id=\"target3\"><div class=\"dropdownmenu\">";
                    // The fertility reports and statistics appear only for the three dairy
                    // packages. Within them, the LicGenetics, Cogent and isSheep flags each add
                    // their own links before the list closes.
                    if (isDairy)
                    {
                        outputtable +="<ul><li><strong>Fertility Reports:</strong></li><li><a href=\"bcmList.aspx?Type=Navigation\">Easy Report (Navigator)</a></li><li><a href=\"bcmList.aspx?Type=Quick\">Quick Reports</a></li><li><a href=\"bcmList.aspx?Type=Rule\">Fertility Rule Reports</a></li><li><a href=\"bcmList.aspx\">Cow Reports</a></li><li><a href=\"bcmMgmtList.aspx\">7 Day Planner</a></li><li><a href=\"bcmList.aspx?Type=Event\">Event Reports</a></li></ul><ul><li><strong>Statistics:</strong></li><li><a href=\"vetFertilityStats.aspx\">Year Round</a></li><li><a href=\"vetFertilityStats.aspx?Type=BlockGeneral\">Block Calving</a></li>";
                        if (isLIC)
                        {
                            outputtable +="<li><a href=\"vetFertilityStats.aspx?Type=LIC\">LIC Fertility Report</a></li><li><strong>Ancestry:</strong></li><li><a href=\"#\">In Breeding</a></li><li><a href=\"#\">Breeding Worth</a></li>";
                        }
                        if (isCogent)
                        {
                            outputtable +="<li><a href=\"vetFertilityStats.aspx?Type=CogentFull\">Cogent Fertility Report</a></li><li><a href=\"vetFertilityStats.aspx?Type=CogentKPI\">Cogent KPI</a></li>";
                        }
                        if (isSheep)
                        {
                            outputtable +="<li><a href=\"batchMilkRecord.aspx?Action=2\">Milk Yield</a></li>";
                        }
                        outputtable +="</ul>";
                        // This Milk Records report group is nested inside the dairy test, so the
                        // MilkRecords plug-in alone does not show it for non-dairy packages.
                        if (isMilkRecs)
                        {
                            outputtable +="<ul><li><strong>Milk Records:</strong></li><li><a href=\"milkherdperformance.aspx\">Herd Summary</a></li><li><a href=\"milktestresults.aspx\">Test Results</a></li><li><a href=\"cellcount.aspx\">Cell Count</a></li></ul>";
                        }
                    }
                    // Sheep herds get the sheep report pages. The register label follows herdCow,
                    // so it reads "Flock Register" for sheep and "Herd Register" otherwise.
                    outputtable +="<ul><li><strong>QA Reporting:</strong></li>";
                    if (isWales)
                    {
                        outputtable +="<li><a href=\"SheepReportMaker.aspx?Action=7\">Flock Inventory</a></li><li><a href=\"sheepreportMaker.aspx\">Design Report</a></li>";
                    }
                    else
                    {
                        outputtable +="<li><a href=\"reportMaker.aspx\">Design Report</a></li>";
                    }
                    outputtable +="<li><a href=\"reportMaker.aspx?Action=2\">" + herdCow + " Register</a></li><li><a href=\"reportMaker.aspx?Action=3\">Vet Treatments</a></li><li><a href=\"reportMaker.aspx?Action=4\">Medical Purchases</a></li><li><a href=\"reportMaker.aspx?Action=5\">Feedstuff Records</a></li>";
                    // The BCMS reportable-events report is offered only to the two GB packages.
                    if (isGBHerd)
                    {
                        outputtable +="<li><a href=\"reportMaker.aspx?Action=10\">BCMS Reportable Events</a></li>";
                    }
                    outputtable +="</ul><ul><li><strong>Rule Reports:</strong></li><li><a href=\"reportMaker.aspx?Action=6\">Animals</a></li><li><a href=\"reportMaker.aspx?Action=7\">Treatments</a></li><li><strong>Herd Health:</strong></li><li><a href=\"reportMaker.aspx?Action=7&StoredReport=Animals%20in%20Meat%20Withholding\">Animals in Meat Withholding</a></li><li><a href=\"reportMaker.aspx?Action=7&StoredReport=Animals%20in%20Milk%20Withholding\">Animals in Milk Withholding</a></li></ul>";
                    // This performance report group uses the same isGrowth heading as target2 and
                    // herdCow for its analysis label. For example, a Sheep herd shows "Sheep
                    // Performance" and "Flock Analysis".
                    if (isBeefManager)
                    {
                        outputtable +="<ul><li><strong>" + isGrowth + " Performance:</strong></li><li><a href=\"beefstats.aspx\">" + herdCow + " Analysis</a></li><li><a href=\"weightGraphicalAnalysis.aspx\">Weigh Analysis</a></li><li><a href=\"beefCostings.aspx?Costs=No\">Sale Reports</a></li><li><a href=\"beefList.aspx\">Live Reports</a></li><li><a href=\"beefPerformance.aspx?Type=Sire\">Animal Performance</a></li><li><a href=\"beefDamPerformance.aspx?Type=Sire\">Sire Performance</a></li><li><a href=\"beefDamPerformance.aspx?Type=Dam\">Dam Performance</a></li></ul>";
                    }
                    if (isWales)
                    {
                        outputtable +="<ul><li><a href=\"bcmSheepList.aspx\"><strong>Ewe Fertility</strong></a></li></ul>";
                    }
                    outputtable +="</div></div> <!-- /target3 -->";
                    // The fields dropdown (target4) and the accounts dropdown (target5) each need
                    // a plug-in flag and a user who is not ReadOnly.
                    if (!UserManager.User.CheckForRole(userID, eRoles.ReadOnly))
                    {
                        if (isNewLook)
                        {
                            outputtable += "<div id=\"target4\"><div class=\"dropdownmenu\"><ul><li><strong>Map Manager:</strong></li><li><a href=\"mapping.aspx\">Show Map</a></li></ul><ul><li><strong>Pasture Monitor:</strong></li><li><a href=\"quickPastureMonitor.aspx\">Home Dashboard</a></li><li><a href=\"fieldInspection.aspx?Action=List\">Walk Report/Feed Wedge</a></li><li><a href=\"fieldInspection.aspx?Action=Fields\">Growth Report</a></li><li><a href=\"feedbudget.aspx\">Feed Budget</a></li><li><a href=\"fieldInspection.aspx\">Record Walk</a></li><li><a href=\"grazinggroups.aspx\">Grazing Groups</a></li><li><a href=\"assignfields.aspx\">Assign Fields</a></li></ul><ul><li><strong>Field Mgmt:</strong></li><li><a href=\"FieldRecords.aspx\">List Fields</a></li><li><a href=\"EditFieldRecord.aspx?Action=3\">Add Field</a></li><li><a href=\"NitratesCompliance.aspx?ComplianceType=NitrogenFertiliser\">Fertiliser Compliance</a></li><li><a href=\"NitratesCompliance.aspx?ComplianceType=LivestockManure\">Livestock N Production</a></li></ul><ul><li><strong>Application Stock:</strong></li><li><a href=\"ApplicationStock.aspx\">List Stock</a></li><li><a href=\"EditApplicationStock.aspx?Action=3&Type=Spray\">Add Spray</a></li><li><a href=\"EditApplicationStock.aspx?Action=3&Type=Fertiliser\">Add Fertiliser</a></li><li><a href=\"EditApplicationStock.aspx?Action=3&Type=Lime\">Add Lime</a></li></ul><ul><li><strong>Import/Exports:</strong></li><li><a href=\"NutrientMovement.aspx\" >List</a></li><li><a href=\"NutrientMovement.aspx?Action=2\">Add Import</a></li><li><a href=\"NutrientMovement.aspx?Action=1\">Add Export</a></li></ul></div></div> <!-- /target4 -->";
                        }
                        if (isAccounts)
                        {
                            outputtable +="<div id=\"target5\"><div class=\"dropdownmenu\"><ul><li><a href=\"ChartOfAccounts.aspx\" >Chart of Accounts</a></li></ul><ul><li><a href=\"AccountsLedgerEntry.aspx?Action=AddBill&Type=Bill\" >Add Bill</a></li><li><a href=\"AccountsLedgerEntry.aspx?Action=AddInvoice&Type=Invoice\" >Add Invoice</a></li></ul><ul><li><a href=\"AccountsLedgerEntry.aspx?Type=Bill\" >List Bills</a></li><li><a href=\"AccountsLedgerEntry.aspx?Type=Invoice\" >List Invoices</a></li></ul><ul><li><a href=\"AccountsReports.aspx?Type=Invoice\">Reports</a></li></ul><ul></div></div> <!-- /target5 -->";
                        }
                    }
                }
            }

            // This closes the masthead opened above the branch chain. Here fullName is encoded at
            // output, NewLookBreadcrumb is written as given, and herdNo is already encoded, or
            // prints as empty when it is null.
            outputtable +="<div id=\"modal\"><a class=\"black-top\" title=\"Close\"></a></div><div class=\"breadheader\"><div class=\"container\"><div class=\"row\"><div class=\"span8\"><h1>" + NewLookBreadcrumb + "</h1></div><div class=\"span2\"><h3>" + HttpUtility.HtmlEncode(fullName) + "</h3></div><div class=\"span2\"><h3>" + herdNo +"</h3></div></div><!-- /row --></div><!-- /container --></div><!-- /breadheader --></div><!-- /masthead -->";
            return outputtable;
        }
        /// <summary>
        /// Works out the herd type and its animal label first, then writes either the new-look
        /// document or the side-navigation markup. The whole output is built as one string and
        /// written in one call.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            // These defaults stand whenever the lookup below fails.
            AnimalManager.eAnimalType herdType = AnimalManager.eAnimalType.Dairy;
             string animalCow = "Cow";
            try
            {
                // Any exception from the lookup or the enum cast is swallowed. Example: with
                // HerdID 0, hrd is null, the call throws NullReferenceException, and the render
                // continues with Dairy and "Cow".
                herdType = (AnimalManager.eAnimalType)hrd.ViewHerd()["HerdType"];
                if (herdType == AnimalManager.eAnimalType.Sheep)
                {
                    animalCow = "Sheep";
                }
                if (herdType == AnimalManager.eAnimalType.Goat)
                {
                    animalCow = "Goat";
                }
            }
            catch { }

            
            // The new-look path returns here, so none of the side-navigation code below runs for
            // it. HeaderOnly is honoured inside renderNewLook.
            if (IsNewLook == true)
            {
                output.Write(renderNewLook(animalCow,herdType));
                return;
            }


            // The Cogent plug-in switches the container's bgcolor attribute from the light blue
            // default to white.
            string line1bgcolor = "#e9f3f8";
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.Cogent))
            {
                line1bgcolor = "white";
            }
            // This starts the container with the branded banner from showHeader and then opens the
            // left column and side navigation. The first link is the user's HTML-encoded name.
            string outputtable = "<div bgcolor=\"" + line1bgcolor + "\" class=\"container\">" + showHeader() + "<div class=\"leftCol\"><div class=\"sideNav\"><div class=\"sideNav-link\"><a href=\"quickHomePage.aspx\" class=\"home\">" + HttpUtility.HtmlEncode(fullName) + "</a></div>";
            // && binds tighter than ||, so the test reads (LicBranding and not AITechnician and
            // not DairyContract) or one of the three dairy packages. A DairyHerdManager user gets
            // this dairy menu without the plug-in, while an AITechnician with LicBranding goes to
            // the else branch.
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.LicBranding) && package != EnterpriseManager.ePackages.AITechnician && package != EnterpriseManager.ePackages.DairyContract
                || package == EnterpriseManager.ePackages.NIDairyHerdManager || package == EnterpriseManager.ePackages.GBDairyHerdManager
                || package == EnterpriseManager.ePackages.DairyHerdManager)
            {
                outputtable +="<div class=\"sideNav-link\"><a href=\"quickHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"quickHomePage.aspx\" class=\"home\">Home</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"bcmList.aspx?Type=Quick\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"bcmList.aspx?Type=Quick\" class=\"home\">Quick Report</a></li><li><a href=\"bcmList.aspx?Type=Navigation\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"bcmList.aspx?Type=Navigation\" class=\"home\">Easy Report</a></li>";
                // The 7 Day Plan entry is left out when the enterprise has LicBranding, so that
                // enterprise sees one less dairy quick link.
                if (!UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.LicBranding))
                {
                    outputtable +="<li><a href=\"VetFertilityStats.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Statistics\" /></a><a href=\"bcmMgmtList.aspx\" class=\"home\">7 Day Plan</a></li>";
                }
                outputtable +="<li><a href=\"VetFertilityStats.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Statistics\" /></a><a href=\"VetFertilityStats.aspx\" class=\"home\">Statistics</a></li><li><a href=\"GroupManagement.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Group\" /></a><a href=\"GroupManagement.aspx\" class=\"home\">Group Manager</a></li><li><a href=\"Herd.aspx?Entry=Batch\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Batch\" /></a><a href=\"Herd.aspx?Entry=Batch\" class=\"home\">Batch Manager</a></li><li><a href=\"bcmList.aspx?Type=Rule\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Rule Report\" /></a><a href=\"bcmList.aspx?Type=Rule\" class=\"home\">Fert Rule Rpt</a></li><li><a href=\"TraderList.aspx?Action=2&Type=1\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"For Sale\" /></a><a href=\"TraderList.aspx?Action=2&Type=1\" class=\"home\">For Sale</a></li><li><a onclick=\"window.open('/private/anicard.aspx','_blank','left=100, top=100, width=770, menubar=no, scrollbars=yes, resizable=yes');\" Target=\"_blank\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Animal Card\" /></a><a onclick=\"window.open('/private/anicard.aspx','_blank','left=100, top=100, width=770,  menubar=no,scrollbars=yes,  resizable=yes');\" Target=\"_blank\" class=\"home\">" + animalCow + " Card</a></li></ul>";
            }
            else
            {
                // AITechnician and BeefContractManager skip this general home block because their
                // own blocks below supply a home heading.
                if (package != EnterpriseManager.ePackages.AITechnician && package != EnterpriseManager.ePackages.BeefContractManager)
                {
                    outputtable +="<div class=\"sideNav-link\"><a href=\"quickHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"quickHomePage.aspx\" class=\"home\">Home</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"Herd.aspx?Entry=Batch\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"Herd.aspx?Entry=Batch\" class=\"home\">Batch Mgmt</a></li><li><a href=\"GroupManagement.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Group\" /></a><a href=\"GroupManagement.aspx\" class=\"home\">Group Manager</a></li><li><a onclick=\"window.open('/private/anicard.aspx','_blank','left=100, top=100, width=770, menubar=no, scrollbars=yes, resizable=yes');\" Target=\"_blank\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Animal Card\" /></a><a onclick=\"window.open('/private/anicard.aspx','_blank','left=100, top=100, width=770,  menubar=no,scrollbars=yes,  resizable=yes');\" Target=\"_blank\" class=\"home\">" + animalCow + " Card</a></li></ul>";
                }
                // The Dovecote item is added for any package reaching this branch whose enterprise
                // has the plug-in.
                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.DovecoteCattleConnect))
                {
                    outputtable +="<li><a href=\"MessageBoard.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Dovecote\" /></a><a href=\"MessageBoard.aspx?PlugInGroup=16\" class=\"home\">Dovecote</a></li>";
                }

                // Village Hall and For Sale are shown to all but AITechnician. The six market
                // sub-links expand only when the page's area is MembersMarketSquare.
                if (package != EnterpriseManager.ePackages.AITechnician)
                {
                    outputtable += "<ul class=\"sideNav-sub-link\"><li><a href=\"MessageBoard.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"hall\" /></a><a href=\"MessageBoard.aspx\" class=\"home\">Village Hall</a></li>";
                    outputtable += "<li><a href=\"TraderList.aspx?Action=2&Type=1\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Sale\" /></a><a href=\"TraderList.aspx?Action=2&Type=1\" class=\"home\">For Sale</a></li>";
                    if (area == eCurrentArea.MembersMarketSquare)
                    {
                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"TraderList.aspx?Action=2&Type=1\" class=\"home\">- Items for sale</a></li><li><a href=\"TraderList.aspx?Action=2&Type=2\" class=\"home\">- Items wanted</a></li><li><a href=\"TraderList.aspx?Action=2&Type=1&Browse=MySale\" class=\"home\">- My sale items</a></li><li><a href=\"TraderList.aspx?Action=2&Type=1&Browse=MySold\" class=\"home\">- My sold items</a></li><li><a href=\"TraderList.aspx?Action=2&Type=2&Browse=MySale\" class=\"home\">- My wanted items</a></li><li><a href=\"TraderList.aspx?Action=2&Type=2&Browse=MySold\" class=\"home\">- My got items</a></li></ul><div class=\"clear\"></div>";
                    }
                    outputtable += "</ul>";
                }
            }
            // The consultant blocks form one else-if chain for MilkRecorder, AITechnician,
            // DairyContract and VetClinic. FarmSecretary and later packages are tested with
            // separate ifs.
            if (package == EnterpriseManager.ePackages.MilkRecorder)
            {
                outputtable +="<div class=\"sideNav-link\"><a href=\"ConsultantHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ConsultantHomePage.aspx\" class=\"home\">Milk Record</a></div>";
            }
            else if (package == EnterpriseManager.ePackages.AITechnician)
            {
                outputtable +="<div class=\"sideNav-link\"><a href=\"ConsultantHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ConsultantHomePage.aspx\" class=\"home\">AI Tech</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"ConsultantHomePage.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ConsultantHomePage.aspx\" class=\"home\">Set Live Farm</a></li><li><a href=\"sirerecords.aspx?User=Super\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"sirerecords.aspx?User=Super\" class=\"home\">Master Sire List</a></li>\n<li><a href=\"EditSireStock.aspx?Action=3&User=Super\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"EditSireStock.aspx?Action=3&User=Super\" class=\"home\">Add Master Sire</a></li><li><a href=\"sireDownload.aspx?User=Super\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"sireDownload.aspx?User=Super\" class=\"home\">Download Sires</a></li>";
                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.LicGenetics))
                {
                    outputtable += "<li><a href=\"BenchMarking.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"BenchMarking.aspx\" class=\"home\">Benchmarking</a></li>";
                }

                // The heading shows at most six characters of the trimmed label. For example,
                // "Please set" is shown as "Herd(Please)".
                string cutHerdName = herdNo.Trim();
                if (cutHerdName.Length > 6)
                {
                    cutHerdName = cutHerdName.Substring(0, 6);
                }
                
                outputtable +="</ul><div class=\"sideNav-link\"><a href=\"ConsultantHomePage.aspx\" class=\"home\">Herd(" + cutHerdName + ")</a></div>";
                // The herd-level technician links are added only once a herd is chosen. herdNo is
                // never null for AITechnician because SetandCheckPackage always labels that
                // package.
                if (herdNo.Trim() != "Please set")
                {
                    outputtable +="<ul class=\"sideNav-sub-link\"><li><a href=\"quickHomePage.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Home\" /></a><a href=\"quickHomePage.aspx\" class=\"home\">Home</a></li><li><a href=\"VetFertilityStats.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Statistics\" /></a><a href=\"VetFertilityStats.aspx\" class=\"home\">Statistics</a></li><li><a href=\"editBcmSettings.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Group\" /></a><a href=\"editBcmSettings.aspx\" class=\"home\">Settings</a></li><li><a href=\"bcmList.aspx?Type=Navigation\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Easy\" /></a><a href=\"bcmList.aspx?Type=Navigation\" class=\"home\">Easy Reports</a></li><li><a href=\"bcmList.aspx?Type=Quick\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Batch\" /></a><a href=\"bcmList.aspx?Type=Quick\" class=\"home\">Quick Reports</a></li><li><a href=\"EditSireStock.aspx?Action=3\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"EditSireStock.aspx?Action=3\" class=\"home\">Add Sire</a></li><li><a href=\"sireDownload.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"sireDownload.aspx\" class=\"home\">Download Sires</a></li><li><a href=\"sirerecords.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"List Sires\" /></a><a href=\"sirerecords.aspx\" class=\"home\">List Sires</a></li><li><a href=\"herd.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Herd Mgr\" /></a><a href=\"herd.aspx\" class=\"home\">Herd Mgr</a></li><li><a href=\"Herd.aspx?Entry=Batch\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"Herd.aspx?Entry=Batch\" class=\"home\">Batch Mgmt</a></li><li><a href=\"GroupManagement.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Group\" /></a><a href=\"GroupManagement.aspx\" class=\"home\">Group Manager</a></li><li><a onclick=\"window.open('/private/anicard.aspx','_blank','left=100, top=100, width=770, menubar=no, scrollbars=yes, resizable=yes');\" Target=\"_blank\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Animal Card\" /></a><a onclick=\"window.open('/private/anicard.aspx','_blank','left=100, top=100, width=770,  menubar=no,scrollbars=yes,  resizable=yes');\" Target=\"_blank\" class=\"home\">" + animalCow + " Card</a></li><li><a href=\"dataimport.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Data Import\" /></a><a href=\"dataimport.aspx\" class=\"home\">Data Import</a></li><li><a href=\"loadmilkrecords.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Milk Recs\" /></a><a href=\"loadmilkrecords.aspx\" class=\"home\">Milk Recs</a></li><li><a href=\"bcmHerd.aspx?Action=1\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Add to BCM\" /></a><a href=\"bcmHerd.aspx?Action=1\" class=\"home\">Add To BCM</a></li><li><a href=\"EditAnimal.aspx?Action=2\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Add Animal\" /></a><a href=\"EditAnimal.aspx?Action=2\" class=\"home\">Add Animal</a></li>";
                }
                outputtable +="</ul>";
            }
            else if (package == EnterpriseManager.ePackages.DairyContract)
            {
                // The heading embeds the full trimmed herd label. The farm-level links after
                // List/Select Farm appear only once a herd is chosen.
                outputtable += "<div class=\"sideNav-link\"><a href=\"ConsultantHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ConsultantHomePage.aspx\" class=\"home\">Dairy Corporate - Herd(" + herdNo.Trim() + ")</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"ConsultantHomePage.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ConsultantHomePage.aspx\" class=\"home\">List/Select Farm</a></li>";
                if (herdNo.Trim() != "Please set")
                {
                    outputtable +="<li><a href=\"VetFertilityStats.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Statistics\" /></a><a href=\"VetFertilityStats.aspx\" class=\"home\">Statistics</a></li><li><a href=\"editBcmSettings.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Group\" /></a><a href=\"editBcmSettings.aspx\" class=\"home\">Settings</a></li><li><a href=\"bcmList.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Batch\" /></a><a href=\"bcmList.aspx\" class=\"home\">Reports</a></li><li><a href=\"EditSireStock.aspx?Action=3\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"EditSireStock.aspx?Action=3\" class=\"home\">Add Sire</a></li><li><a href=\"sireDownload.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"sireDownload.aspx\" class=\"home\">Download Sires</a></li><li><a href=\"sirerecords.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"List Sires\" /></a><a href=\"sirerecords.aspx\" class=\"home\">List Sires</a></li>";
                }
                outputtable += "</ul>";
            }

            else if (package == EnterpriseManager.ePackages.VetClinic)
            {
                // The Vet Clinic block mirrors DairyContract but swaps the sire links for three
                // milk analysis pages.
                outputtable += "<div class=\"sideNav-link\"><a href=\"ConsultantHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ConsultantHomePage.aspx\" class=\"home\">Vet Clinic - Herd(" + herdNo.Trim() + ")</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"ConsultantHomePage.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ConsultantHomePage.aspx\" class=\"home\">List/Select Farm</a></li>";
                if (herdNo.Trim() != "Please set")
                {
                    outputtable +="<li><a href=\"VetFertilityStats.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Statistics\" /></a><a href=\"VetFertilityStats.aspx\" class=\"home\">Statistics</a></li><li><a href=\"editBcmSettings.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Group\" /></a><a href=\"editBcmSettings.aspx\" class=\"home\">Settings</a></li><li><a href=\"bcmList.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Batch\" /></a><a href=\"bcmList.aspx\" class=\"home\">Reports</a></li><li><a href=\"MilkTestResults.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Batch\" /></a><a href=\"MilkTestResults.aspx\" class=\"home\">Milk Test Results</a></li><li><a href=\"MilkHerdPerformance.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Batch\" /></a><a href=\"MilkHerdPerformance.aspx\" class=\"home\">Milk Herd Performance</a></li><li><a href=\"MilkGraphicalAnalysis.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Batch\" /></a><a href=\"MilkGraphicalAnalysis.aspx\" class=\"home\">Milk Graphical Analysis</a></li>";
                }
                    outputtable += "</ul>";
            }
            // This is a separate if rather than part of the chain above. A package has only one
            // value, so at most one of these consultant headings is produced.
            if (package == EnterpriseManager.ePackages.FarmSecretary) 
            {
                outputtable += "<div class=\"sideNav-link\"><a href=\"ConsultantHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ConsultantHomePage.aspx\" class=\"home\">Farm Secretary - Herd(" + herdNo.Trim() + ")</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"ConsultantHomePage.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ConsultantHomePage.aspx\" class=\"home\">List/Select Farm</a></li>";
                if (herdNo.Trim() != "Please set")
                {
                    outputtable +="<li><a href=\"VetFertilityStats.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Statistics\" /></a><a href=\"VetFertilityStats.aspx\" class=\"home\">Statistics</a></li><li><a href=\"editBcmSettings.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Group\" /></a><a href=\"editBcmSettings.aspx\" class=\"home\">Settings</a></li><li><a href=\"bcmList.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Batch\" /></a><a href=\"bcmList.aspx\" class=\"home\">Reports</a></li><li><a href=\"EditSireStock.aspx?Action=3\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"EditSireStock.aspx?Action=3\" class=\"home\">Add Sire</a></li><li><a href=\"sireDownload.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"sireDownload.aspx\" class=\"home\">Download Sires</a></li><li><a href=\"sirerecords.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"List Sires\" /></a><a href=\"sirerecords.aspx\" class=\"home\">List Sires</a></li>";
                }
                outputtable += "</ul>";
            }
            if (package == EnterpriseManager.ePackages.BeefContractManager)
            {
                // The contract manager's enterprise-wide links are always shown. The per-herd
                // block below needs a chosen herd.
                outputtable +="<div class=\"sideNav-link\">\n<a href=\"ContractFarmHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">Contract Mgr</a>\n</div>\n<ul class=\"sideNav-sub-link\">\n<li><a href=\"ContractFarmHomePage.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">List/Select Farm</a></li>\n<li><a href=\"RunTrace.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"RunTrace.aspx\" class=\"home\">Run Trace</a></li>\n<li><a href=\"SupplierMap.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"SupplierMap.aspx\" class=\"home\">Supplier Map</a></li>\n<li><a href=\"beefPerformance.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"beefPerformance.aspx?ConsultantGroup=All\" class=\"home\">Animal Lists</a></li>\n<li><a href=\"BeefCostings.aspx?ConsultantGroup=All\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"BeefCostings.aspx?ConsultantGroup=All\" class=\"home\">Reports</a></li>\n<li><a href=\"sirerecords.aspx?User=Super\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"sirerecords.aspx?User=Super\" class=\"home\">Master Sire List</a></li>\n<li><a href=\"EditSireStock.aspx?Action=3&User=Super\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"EditSireStock.aspx?Action=3&User=Super\" class=\"home\">Add Master Sire</a></li><li><a href=\"sireDownload.aspx?User=Super\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"Add Sire\" /></a><a href=\"sireDownload.aspx?User=Super\" class=\"home\">Download Sires</a></li></ul>\n";
                if (herdNo.Trim() != "Please set")
                {
                    // The heading is cut to 11 characters. For example, "Herd ABC123456" becomes
                    // "Herd ABC123". Because herdNo is already encoded, an entity such as &amp;
                    // counts as five characters in that limit.
                    string thisHerdNo = "Herd " + herdNo;
                    if(thisHerdNo.Length > 11)
                    {
                        thisHerdNo = thisHerdNo.Substring(0,11);
                    }
                    outputtable +="<div class=\"sideNav-link\"><a href=\"ContractFarmHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">" + thisHerdNo + "</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"dataimport.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"dataimport.aspx\" class=\"home\">Import Data</a></li><li><a href=\"abblist.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"abblist.aspx\" class=\"home\">Print Barcodes</a></li><li><a href=\"herd.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"herd.aspx\" class=\"home\">Herd Mgmt</a></li><ul class=\"sideNav-sub-sub-link\"><li><a href=\"herd.aspx\" class=\"home\">- List Herd</a></li><li><a href=\"permitbuilder.aspx\" class=\"home\">- Create Permit</a></li><li><a href=\"aphisMovements.aspx\" class=\"home\">- APHIS Moves</a></li><li><a href=\"EditAnimal.aspx?Action=2\" class=\"home\">- Add Animal</a></li><li><a href=\"EditSireStock.aspx?Action=3\" class=\"home\">- Add Sire</a></li><li><a href=\"sireDownload.aspx\" class=\"home\">- Download Sires</a></li><li><a href=\"sirerecords.aspx\" class=\"home\">- List Sire Stock</a></li><li><a href=\"reportMaker.aspx?Action=1\" class=\"home\">- QA Report</a></li></ul><div class=\"clear\"></div><li><a href=\"medical.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"medical.aspx\" class=\"home\">Medicines</a></li><ul class=\"sideNav-sub-sub-link\"><li><a href=\"medical.aspx\" class=\"home\">- List Medicines</a></li><li><a href=\"EditBatch.aspx?Action=3\" class=\"home\">- Add Medicine</a></li></ul><div class=\"clear\"></div><li><a href=\"feedrecords.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"feedrecords.aspx\" class=\"home\">Feedstuff</a></li><ul class=\"sideNav-sub-sub-link\"><li><a href=\"feedrecords.aspx\" class=\"home\">- List Feedstuff Records</a></li><li><a href=\"EditFeedRecord.aspx?Action=3\" class=\"home\">- Add Feedstuff</a></li></ul><div class=\"clear\"></div><li><a href=\"CostManagement.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Quick\" /></a><a href=\"CostManagement.aspx\" class=\"home\">Beef Costings</a></li><ul class=\"sideNav-sub-sub-link\"><li><a href=\"BeefCostings.aspx\" class=\"home\">- Reports</a></li><li><a href=\"beefStats.aspx\" class=\"home\">- Statistics</a></li><li><a href=\"CostManagement.aspx\" class=\"home\">- Cost Mgmt</a></li><li><a href=\"EditCost.aspx?Action=3&StockType=FeedStuff\" class=\"home\">- Allocate Feed</a></li><li><a href=\"EditCost.aspx?Action=3&StockType=Medicine\" class=\"home\">- Allocate Med</a></li><li><a href=\"EditCost.aspx?Action=3\" class=\"home\">- Allocate Ord</a></li><li><a href=\"EditCost.aspx?Action=3&PerAnimal=1\" class=\"home\">- Allocate Animal</a></li></ul><div class=\"clear\"></div><li><a href=\"beefPerformance.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"beefPerformance.aspx\" class=\"home\">Animal Analysis</a></li><ul class=\"sideNav-sub-sub-link\"><li><a href=\"beefPerformance.aspx\" class=\"home\">- Reports</a></li><li><a href=\"beefList.aspx\" class=\"home\">- Live Herd</a></li><li><a href=\"beefPurchase.aspx\" class=\"home\">- View/Edit Animal</a></li><li><a href=\"batchUpdateBeef.aspx\" class=\"home\">- Batch Update</a></li><li><a href=\"weightGraphicalAnalysis.aspx\" class=\"home\">- Weigh Reports</a></li><li><a href=\"EditCost.aspx?Action=3\" class=\"home\">- Allocate Ord</a></li><li><a href=\"EditCost.aspx?Action=3&PerAnimal=1\" class=\"home\">- Allocate Animal</a></li></ul><div class=\"clear\"></div>";
                }
                
            }
            // The abattoir package has two variants: with the AbattoirManager plug-in it gets
            // customer, billing, pricing and cattle links plus a Sheep section, otherwise only the
            // sheep abattoir links. In both, the EID sub-links expand for the DataImport area.
            if (package == EnterpriseManager.ePackages.NIAbattoirCPR)
            {
                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.AbattoirManager))
                {
                    outputtable +="<div class=\"sideNav-link\"><a href=\"ContractFarmHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">Abattoir Mgr</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"ContractFarmHomePage.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">Customer Mgr</a></li><li><a href=\"KilledAnimals.aspx?Type=Bill\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"KilledAnimals.aspx?Type=Bill\" class=\"home\">Bills</a></li><li><a href=\"CarcassPricingGrid.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"CarcassPricingGrid.aspx\" class=\"home\">Pricing Grid</a></li><li><a href=\"KilledAnimals.aspx?Type=Cattle\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"KilledAnimals.aspx?Type=Cattle\" class=\"home\">Cattle List</a></li><li><a href=\"KilledAnimals.aspx?Type=Sheep\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"KilledAnimals.aspx?Type=Sheep\" class=\"home\">Sheep List</a></li><li><a href=\"Syncwithreaderinstall.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"Syncwithreaderinstall.aspx\" class=\"home\">EID Transfer</a></li>";
                    if (area == eCurrentArea.DataImport)
                    {
                        outputtable +="<ul class=\"sideNav-sub-sub-link\"><li><a href=\"Syncwithreaderinstall.aspx\" class=\"home\">- Data Transfer</a></li><li><a href=\"EidReaderWrites.aspx\" class=\"home\">- Logs</a></li></ul>";
                    }
                    outputtable += "</ul><div class=\"sideNav-link\"><a href=\"ContractFarmHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">Sheep</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"SheepMovement.aspx?Type=Abattoir\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"SheepMovement.aspx?Type=Abattoir\" class=\"home\">Move In</a></li><li><a href=\"ListSheepMovements.aspx?Type=AbattoirLairage\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ListSheepMovements.aspx?Type=AbattoirLairage\" class=\"home\">Lairage List</a></li><li><a href=\"ListSheepMovements.aspx?Type=Abattoir\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ListSheepMovements.aspx?Type=Abattoir\" class=\"home\">Abattoir List</a></li>";

                }
                else
                {
                    outputtable += "<div class=\"sideNav-link\"><a href=\"ContractFarmHomePage.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">Sheep Abb Mgr</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"ContractFarmHomePage.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">Mnge Customers</a></li><li><a href=\"SheepMovement.aspx?Type=Abattoir\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"SheepMovement.aspx?Type=Abattoir\" class=\"home\">Move In</a></li><li><a href=\"ListSheepMovements.aspx?Type=AbattoirLairage\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ListSheepMovements.aspx?Type=AbattoirLairage\" class=\"home\">Moves to Lair</a></li><li><a href=\"ListSheepMovements.aspx?Type=Abattoir\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ListSheepMovements.aspx?Type=Abattoir\" class=\"home\">Moves to Abb</a></li><li><a href=\"Syncwithreaderinstall.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"Syncwithreaderinstall.aspx\" class=\"home\">EID Transfer</a></li>";
                    if (area == eCurrentArea.DataImport)
                    {
                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"Syncwithreaderinstall.aspx\" class=\"home\">- Data Transfer</a></li><li><a href=\"EidReaderWrites.aspx\" class=\"home\">- Logs</a></li></ul>";
                    }
                }
                outputtable += "</ul></div></div>";
            }
            if (package == EnterpriseManager.ePackages.SheepMartManager)
            {
                // EAC is checked after SCC and overrides its heading. An enterprise with both
                // plug-ins therefore reads "EAC Mgr" while isSCC stays true and still hides the
                // lot links.
                bool isSCC = false;
                string marketName = "Market";
                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.SCC))
                {
                    isSCC = true;
                    marketName = "SCC";
                }
                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.EAC))
                {
                    marketName = "EAC";
                }
                outputtable += "<div class=\"sideNav-link\"><a href=\"SheepMovement.aspx?Type=Out\"><img src=\"/img/side-nav-home-icon.png\" alt=\"home\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">" + marketName + " Mgr</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"marketAniCard.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"marketAniCard.aspx\" class=\"home\">Cattle Display</a></li><li><a href=\"ContractFarmHomePage.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ContractFarmHomePage.aspx\" class=\"home\">Customer Mgr</a></li><li><a href=\"SheepMovement.aspx?Type=Presented\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"SheepMovement.aspx?Type=Presented\" class=\"home\">Move In</a></li>";
                // The lot allocation and lot listing links are offered only when the SCC plug-in
                // is absent.
                if (!isSCC)
                {
                    outputtable += "<li><a href=\"SheepMovement.aspx?Type=In\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"SheepMovement.aspx?Type=In\" class=\"home\">Allocate Lot</a></li>";
                }
                outputtable += "<li><a href=\"SheepMovement.aspx?Type=Out\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"SheepMovement.aspx?Type=Out\" class=\"home\">Move Out</a></li><li><a href=\"ListSheepMovements.aspx?Type=Presented\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ListSheepMovements.aspx?Type=Presented\" class=\"home\">List Moves In</a></li>";
                if (!isSCC)
                {
                    outputtable += "<li><a href=\"ListSheepMovements.aspx?Type=In\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ListSheepMovements.aspx?Type=In\" class=\"home\">List Lots</a></li>";
                }
                outputtable += "<li><a href=\"ListSheepMovements.aspx?Type=Out\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"ListSheepMovements.aspx?Type=Out\" class=\"home\">List Moves Out</a></li><li><a href=\"Syncwithreaderinstall.aspx\"><img src=\"/img/sub-icons/side-nav-quickreport-sub-icon.png\" alt=\"Quick\" /></a><a href=\"Syncwithreaderinstall.aspx\" class=\"home\">EID Transfer</a></li>";
                if (area == eCurrentArea.DataImport)
                {
                    outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"Syncwithreaderinstall.aspx\" class=\"home\">- Data Transfer</a></li><li><a href=\"EidReaderWrites.aspx\" class=\"home\">- Logs</a></li></ul>";
                }
            }
            // The Accounts group depends only on the plug-in, so any package can show it. Its
            // sub-links expand when the area is Accounts.
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.Accounts))
            {
                outputtable += "<div class=\"sideNav-link\"><a href=\"ChartOfAccounts.aspx\"><img src=\"/img/side-nav-home-icon.png\" alt=\"Account\" /></a><a href=\"ChartOfAccounts.aspx\" class=\"home\">Accounts</a></div><ul class=\"sideNav-sub-link\"><li><a href=\"ChartOfAccounts.aspx\"><img src=\"/img/sub-icons/side-nav-monitor-sub-icon.png\" alt=\"Accounts\" /></a><a href=\"ChartOfAccounts.aspx\" class=\"fields\">Accounts</a></li>";
                if (area == eCurrentArea.Accounts)
                {
                    outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"ChartOfAccounts.aspx\" class=\"home\">- Chart of Accounts</a></li><li><a href=\"AccountsLedgerEntry.aspx?Action=AddBill&Type=Bill\" class=\"home\">- Add Bill</a></li><li><a href=\"AccountsLedgerEntry.aspx?Action=AddInvoice&Type=Invoice\" class=\"home\">- Add Invoice</a></li><li><a href=\"AccountsLedgerEntry.aspx?Type=Bill\" class=\"home\">- List Bills</a></li><li><a href=\"AccountsLedgerEntry.aspx?Type=Invoice\" class=\"home\">- List Invoices</a></li><li><a href=\"AccountsReports.aspx?Type=Invoice\" class=\"home\">- Reports</a></li></ul>";
                }
                outputtable += "</ul>";
            }
            // This herd manager section is produced for every package except the nine listed, for
            // example HerdManager, the NI, GB and dairy herd packages, SheepManager and CalfBuyer.
            if (package != EnterpriseManager.ePackages.Community && package != EnterpriseManager.ePackages.VetClinic && package != EnterpriseManager.ePackages.MilkRecorder && package != EnterpriseManager.ePackages.SheepMartManager && package != EnterpriseManager.ePackages.AITechnician && package != EnterpriseManager.ePackages.DairyContract && package != EnterpriseManager.ePackages.NIAbattoirCPR && package != EnterpriseManager.ePackages.FarmSecretary && package != EnterpriseManager.ePackages.BeefContractManager)
            {
                string whichHerd = "Herd";
                // The label is concatenated with "Mgr" without a space, giving "HerdMgr", or
                // "FlockMgr" for SheepManager without the GoatMilker plug-in.
                if (package == EnterpriseManager.ePackages.SheepManager)
                {
                    if (!UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.GoatMilker))
                    {
                        whichHerd = "Flock";
                    }
                }
                outputtable += "<div class=\"sideNav-link\"><a href=\"herd.aspx\"><img src=\"/img/side-nav-herd-icon.png\" alt=\"Herds\" /></a><a href=\"herd.aspx\" class=\"fields\">" + whichHerd + "Mgr</a></div>";
                // SheepManager gets individual-animal management. Its sub-links expand only in the
                // HerdManager area, and GoatMilker swaps the birth and ewe entries for Goat
                // Fertility.
                if (package == EnterpriseManager.ePackages.SheepManager)
                { 
                    outputtable += "<ul class=\"sideNav-sub-link\"><li><a href=\"herd.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"herds\" /></a><a href=\"herd.aspx\" class=\"fields\">Individual Mgmt</a></li>";
                    if (area == eCurrentArea.HerdManager)
                    {
                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"herd.aspx\" class=\"herds\">- Individual Mgmt</a></li><li><a href=\"AddSheep.aspx?Type=In&Unique=1\" class=\"herds\">- Move On</a></li>";
                        if (!UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.GoatMilker))
                        {
                            outputtable += "<li><a href=\"AddSheep.aspx?Type=Birth&Unique=1\" class=\"herds\">- Add Birth</a></li><li><a href=\"bcmSheepList.aspx\" class=\"herds\">- Ewe Fertility</a></li>";
                        }
                        else
                        {
                            outputtable += "<li><a href=\"bcmSheepList.aspx\" class=\"herds\">- Goat Fertility</a></li>";
                        }
                        outputtable += "<li><a href=\"EditAnimal.aspx?Action=2\" class=\"herds\">- Uniquely tag</a></li><li><a href=\"premovement.aspx\" class=\"herds\">- Marked for Move</a></li><li><a href=\"groupmanagement.aspx\" class=\"herds\">- Group Manager</a></li></ul><div class=\"clear\"></div>";
                    }
                }
                else
                {
                    // Other packages get the cattle herd list, whose sub-links open in the
                    // HerdManager area. The PDA plug-in adds a PDA Control entry there.
                    outputtable += "<ul class=\"sideNav-sub-link\"><li><a href=\"herd.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"herds\" /></a><a href=\"herd.aspx\" class=\"herds\">Herd Mgr</a></li>";
                    if (area == eCurrentArea.HerdManager)
                    {
                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"herd.aspx\" class=\"herds\">- List Herd</a></li><li><a href=\"AddTags.aspx\" class=\"herds\">- Add Tags</a></li><li><a href=\"AddTags.aspx?OrderOnly=1\" class=\"herds\">- Order Tags</a></li><li><a href=\"EditAnimal.aspx?Action=2\" class=\"herds\">- Add Animal</a></li><li><a href=\"InvoiceReader.aspx\" class=\"herds\">- Parse Invoice</a></li><li><a href=\"groupmanagement.aspx\" class=\"herds\">- Group Manager</a></li><li><a href=\"ReAddAnimal.aspx\" class=\"herds\">- Readd animal</a></li>";
                        if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.PDA))
                        {
                            outputtable += "<li><a href=\"MobileWrites.aspx\" class=\"herds\">- PDA Control</a></li>";
                        }
                        outputtable += "</ul><div class=\"clear\"></div>";
                    }
                }
                // Multi-herd users see the current herd label and a Change Herd link, both
                // pointing at changeHerd.aspx.
                if (multiHerd == 1)
                {
                    outputtable += "<li><a href=\"changeHerd.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"herds\" /></a><a href=\"changeHerd.aspx\" class=\"fields\">Herd " + herdNo + "</a></li><li><a href=\"changeHerd.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"herds\" /></a><a href=\"changeHerd.aspx\" class=\"fields\">Change Herd</a></li>";
                }
                // withWebs switches every APHIS page name. With useNIWebServices true,
                // "AphisWrites" + "WS" + ".aspx" gives AphisWritesWS.aspx; otherwise the plain
                // page names are used.
                if (package == EnterpriseManager.ePackages.NIHerdManager || package == EnterpriseManager.ePackages.NIDairyHerdManager)
                {
                    string withWebs = "";
                    if (useNIWebServices)
                    {
                        withWebs = "WS";
                    }
                    outputtable += "<li><a href=\"AphisWrites" + withWebs + ".aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"herds\" /></a><a href=\"AphisWrites" + withWebs + ".aspx\" class=\"fields\">APHIS Interface</a></li>";
                    if (area == eCurrentArea.HerdAphis)
                    {
                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"aphisWrites" + withWebs + ".aspx\" class=\"herds\">- Registration</a></li><li><a href=\"aphisReconcile" + withWebs + ".aspx\" class=\"herds\">- Differences</a></li><li><a href=\"permitbuilder" + withWebs + ".aspx\" class=\"herds\">- Permit Builder</a></li><li><a href=\"aphisMovements" + withWebs + ".aspx\" class=\"herds\">- Movements</a></li></ul>";
                    }
                    
                }
                else if(package == EnterpriseManager.ePackages.GBHerdManager || package == EnterpriseManager.ePackages.GBDairyHerdManager)
                {
                    // The BCMS entry and its sub-links are hidden from users holding the
                    // NoGovAccess role. The sub-links expand only in the HerdBcms area.
                    if (!UserManager.User.CheckForRole(userID, eRoles.NoGovAccess))
                    {
                        outputtable += "<li><a href=\"GovRegistration.aspx?GovDatabase=BCMS\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"herds\" /></a><a href=\"GovRegistration.aspx?GovDatabase=BCMS\" class=\"fields\">BCMS Interface</a></li>";
                        if (area == eCurrentArea.HerdBcms)
                        {
                            outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"bcmsMovements.aspx\" class=\"herds\">- Movements</a></li><li><a href=\"GovRegistration.aspx?GovDatabase=BCMS\" class=\"herds\">- Registrations</a></li><li><a href=\"bcmsReconcile.aspx\" class=\"herds\">- Differences</a></li><li><a href=\"passportScanner.aspx\" class=\"herds\">- Scan Passports</a></li><li><a href=\"premovement.aspx\" class=\"herds\">- Pre Moves</a></li></ul><div class=\"clear\"></div>";
                        }
                    }
                }

                // Vet Centre, Feed Records and Rule Reports appear for every package reaching this
                // section. Each expands only when the area matches its own value.
                outputtable += "<li><a href=\"medical.aspx\"><img src=\"/img/sub-icons/side-nav-vet-sub-icon.png\" alt=\"herds\" /></a><a href=\"medical.aspx\" class=\"fields\">Vet Centre</a></li>";
                if (area == eCurrentArea.HerdVet)
                {
                    outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"medical.aspx\" class=\"herds\">- List Vet Medicine</a></li><li><a href=\"EditBatch.aspx?Action=3\" class=\"herds\">- Add Vet Medicine</a></li></ul><div class=\"clear\"></div>";
                }
                    outputtable += "<li><a href=\"feedrecords.aspx\"><img src=\"/img/sub-icons/side-nav-records-sub-icon.png\" alt=\"herds\" /></a><a href=\"feedrecords.aspx\" class=\"fields\">Feed Records</a></li>";
                    if (area == eCurrentArea.HerdFeed)
                {
                    outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"feedrecords.aspx\" class=\"herds\">- List Feedstuff Records</a></li><li><a href=\"EditFeedRecord.aspx?Action=3\" class=\"herds\">- Add Feedstuff</a></li></ul><div class=\"clear\"></div>";
                }
            

                outputtable += "<li><a href=\"reportMaker.aspx?Action=6\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"herds\" /></a><a href=\"reportMaker.aspx?Action=6\" class=\"fields\">Rule Reports</a></li>";
                if (area == eCurrentArea.RuleReports)
                {
                    outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"reportMaker.aspx?Action=6\" class=\"herds\">- Animals</a></li><li><a href=\"reportMaker.aspx?Action=7\" class=\"herds\">- Treatments</a></li></ul><div class=\"clear\"></div>";
                }
                // SheepManager gets the sheep QA report pages. The Lite plug-in replaces its Data
                // Import link with EID Config, whereas other packages always get Data Import.
                if (package == EnterpriseManager.ePackages.SheepManager)
                {
                    outputtable += "<li><a href=\"sheepreportMaker.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"herds\" /></a><a href=\"sheepreportMaker.aspx\" class=\"fields\">QA Reporting</a></li>";
                    if (area == eCurrentArea.HerdQa)
                    {
                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"sheepreportMaker.aspx?Action=1\" class=\"herds\">- Design Report</a></li><li><a href=\"sheepreportMaker.aspx?Action=3\" class=\"herds\">- Veterinary Treatments</a></li><li><a href=\"sheepreportMaker.aspx?Action=4\" class=\"herds\">- Medical Purchases</a></li><li><a href=\"sheepreportMaker.aspx?Action=5\" class=\"herds\">- Feedstuff Records</a></li></ul><div class=\"clear\"></div>";
                    }
                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.Lite))
                    {
                        outputtable += "<li><a href=\"EIDSettings.aspx\"><img src=\"/img/sub-icons/side-nav-records-sub-icon.png\" alt=\"herds\" /></a><a href=\"EIDSettings.aspx\" class=\"fields\">EID Config</a></li>";
                    }
                    else
                    {
                        outputtable += "<li><a href=\"dataimport.aspx\"><img src=\"/img/sub-icons/side-nav-import-sub-icon.png\" alt=\"herds\" /></a><a href=\"dataimport.aspx\" class=\"fields\">Data Import</a></li>";
                    }
                    
                }
                else
                {
                    outputtable += "<li><a href=\"reportMaker.aspx\"><img src=\"/img/sub-icons/side-nav-report-sub-icon.png\" alt=\"herds\" /></a><a href=\"reportMaker.aspx\" class=\"fields\">QA Reporting</a></li>";
                    if (area == eCurrentArea.HerdQa)
                    {
                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"reportMaker.aspx?Action=1\" class=\"herds\">- Design Report</a></li><li><a href=\"reportMaker.aspx?Action=3\" class=\"herds\">- Veterinary Treatments</a></li><li><a href=\"reportMaker.aspx?Action=4\" class=\"herds\">- Medical Purchases</a></li><li><a href=\"reportMaker.aspx?Action=5\" class=\"herds\">- Feedstuff Records</a></li></ul><div class=\"clear\"></div>";
                    }

                    outputtable += "<li><a href=\"dataimport.aspx\"><img src=\"/img/sub-icons/side-nav-import-sub-icon.png\" alt=\"herds\" /></a><a href=\"dataimport.aspx\" class=\"fields\">Data Import</a></li>";
                }
                outputtable += "</ul>";

                // These labels and the icon are the defaults used in the milk or performance
                // section heading and the BeefManager sub-links.
                string milkHdr = "Milk";
                string herdHdr = "Herd";
                string damHdr = "Dam";
                string sireHdr = "Sire";
                string iconURL = "/img/side-nav-milk-icon.png";
                // The section needs a dairy package or the BeefManager plug-in. The Lite check
                // just below then hides the whole section.
                if (package == EnterpriseManager.ePackages.DairyHerdManager || package == EnterpriseManager.ePackages.NIDairyHerdManager || package == EnterpriseManager.ePackages.GBDairyHerdManager || UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.BeefManager))
                {
                            if (!UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.Lite))
                            {
                                // Worked labels: a HerdManager package with BeefManager and a Beef
                                // herd reads "Beef Mgr" with the herd icon, SheepManager without
                                // GoatMilker reads "Sheep Mgr" with Flock, Ewe and Ram sub-labels,
                                // and a dairy package without BeefManager keeps "Milk Mgr" with
                                // the milk icon.
                                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.BeefManager))
                                {
                                    iconURL = "/img/side-nav-herd-icon.png";
                                    if (package == EnterpriseManager.ePackages.SheepManager)
                                    {
                                        if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.GoatMilker))
                                        {
                                            milkHdr = "Goat";
                                        }
                                        else
                                        {
                                            milkHdr = "Sheep";
                                            herdHdr = "Flock";
                                            damHdr = "Ewe";
                                            sireHdr = "Ram";
                                        }
                                    }
                                    else if(herdType != AnimalManager.eAnimalType.Dairy)
                                    {
                                        milkHdr = "Beef";
                                    }
                                }
                                outputtable += "<div class=\"sideNav-link\"><a href=\"#\"><img src=\"" + iconURL + "\" alt=\"Herds\" /></a><a href=\"bcmMgmtList.aspx\" class=\"milk\">" + milkHdr + " Mgr</a></div><ul class=\"sideNav-sub-link\">";
                                // Breeding and yield tools are shown for the dairy packages or
                                // whenever the GoatMilker plug-in is present.
                                if (package == EnterpriseManager.ePackages.DairyHerdManager || package == EnterpriseManager.ePackages.GBDairyHerdManager || package == EnterpriseManager.ePackages.NIDairyHerdManager || UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.GoatMilker))
                                {
                                    // The LIC Genetics entry needs both SemenStock and
                                    // LicGenetics. Its sub-links open in the Pedigree area, which
                                    // the Pedigree Brdr group further down also uses.
                                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.SemenStock) && UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.LicGenetics))
                                    {
                                        outputtable += "<li><a href=\"Inbreeding.aspx\"><img src=\"/img/sub-icons/side-nav-monitor-sub-icon.png\" alt=\"herds\" /></a><a href=\"InBreeding.aspx\" class=\"fields\">LIC Genetics</a></li>";
                                        if (area == eCurrentArea.Pedigree)
                                        {
                                            outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"EditSireStock.aspx?Action=3\" class=\"milk\">- Add Semen Stock</a></li><li><a href=\"sireDownload.aspx\" class=\"milk\">- Download Sires</a></li><li><a href=\"sirerecords.aspx\" class=\"milk\">- List Semen Stock</a></li><li><a href=\"Inbreeding.aspx\" class=\"milk\">- In Breeding</a></li><li><a href=\"breedingworth.aspx\" class=\"milk\">- Breeding Worth</a></li></ul><div class=\"clear\"></div>";
                                        }
                                    }
                                    // Yield Manager is shown unless BeefManager is present without
                                    // GoatMilker. For example, a dairy enterprise holding
                                    // BeefManager gets no Yield Manager entry.
                                    if (!UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.BeefManager) || UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.GoatMilker))
                                    {
                                        outputtable += "<li><a href=\"batchMilkRecord.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"herds\" /></a><a href=\"batchMilkRecord.aspx\" class=\"fields\">Yield Manager</a></li>";
                                        if (area == eCurrentArea.MilkYieldManagement)
                                        {
                                            outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"batchMilkRecord.aspx\" class=\"milk\">- View/Update</a></li><li><a href=\"batchMilkRecord.aspx?Action=1\" class=\"milk\">- Record New</a></li><li><a href=\"yieldGraphicalAnalysis.aspx\" class=\"milk\">- Graphical Analysis</a></li></ul><div class=\"clear\"></div>";
                                        }
                                    }
                                    // Only the breed cycle sub-link wording changes, to "goats"
                                    // under GoatMilker.
                                    string voraWhat = "cows";
                                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.GoatMilker))
                                    {
                                        voraWhat = "goats";
                                    }
                                    outputtable += "<li><a href=\"bcmMgmtList.aspx\"><img src=\"/img/sub-icons/side-nav-cycle-sub-icon.png\" alt=\"herds\" /></a><a href=\"bcmMgmtList.aspx\" class=\"fields\">Brd Cycle Mgr</a></li>";
                                    if (area == eCurrentArea.MilkBcm)
                                    {
                                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"bcmHerd.aspx?Action=1\" class=\"milk\">- Add " + voraWhat + "</a></li><li><a href=\"bcmHerd.aspx?Action=2\" class=\"milk\">- Remove " + voraWhat + "</a></li><li><a href=\"batchBirth.aspx\" class=\"milk\">- Batch Birth</a></li><li><a href=\"batchScan.aspx\" class=\"milk\">- Batch Scan</a></li><li><a href=\"bcmMain.aspx\" class=\"milk\">- Calendar</a></li><li><a href=\"bcmList.aspx\" class=\"milk\">- Animal Lists/Reports</a></li><li><a href=\"editBcmSettings.aspx\" class=\"milk\">- Settings</a></li><li><a href=\"bcmMgmtList.aspx\" class=\"milk\">- Work Planner</a></li><li><a href=\"VetFertilityStats.aspx\" class=\"milk\">- Vet Analysis</a></li><li><a href=\"bcmStats.aspx\" class=\"milk\">- Statistics</a></li>"; 
                                        // The DARD benchmarking link is added only for the
                                        // NIDairyHerdManager package.
                                        if (package == EnterpriseManager.ePackages.NIDairyHerdManager)
                                        {
                                            outputtable += "<li><a href=\"DardFertility.aspx\" class=\"fields\">- DARD Fertility Benchmarking</a></li>";
                                        }
                                        // The semen sub-links appear under the breed cycle manager
                                        // only with SemenStock and neither HolsteinRegistration
                                        // nor LicGenetics, the two plug-ins whose own groups list
                                        // semen stock.
                                        if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.SemenStock) && !UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.HolsteinRegistration) && !UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.LicGenetics))
                                        {
                                            outputtable += "<li><a href=\"SireDownload.aspx\" class=\"milk\">- Download Sires</a></li><li><a href=\"EditSireStock.aspx?Action=3\" class=\"milk\">- Add Semen Stock</a></li><li><a href=\"sirerecords.aspx\" class=\"milk\">- List Semen Stock</a></li>";
                                        }
                                        outputtable += "</ul><div class=\"clear\"></div>";
                                    }
                                    // The Product Value sub-links open only in the ProductionValue
                                    // area.
                                    outputtable += "<li><a href=\"milkChequePayouts.aspx\"><img src=\"/img/sub-icons/side-nav-cycle-sub-icon.png\" alt=\"herds\" /></a><a href=\"milkChequePayouts.aspx\" class=\"fields\">Product Value</a></li>";
                                    if (area == eCurrentArea.ProductionValue)
                                    {
                                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"milkChequePayouts.aspx\" class=\"milk\">- Payment Schedules</a></li><li><a href=\"milkChequePayouts.aspx?Action=3\" class=\"milk\">- Herd Revenue</a></li><li><a href=\"bcmList.aspx?PresetReport=ProductionValue\" class=\"milk\">- Cow Production Value</a></li></ul><div class=\"clear\"></div>";
                                    }
                                    
                                }

                                // The EID and performance tools need the BeefManager plug-in and a
                                // user who is not ReadOnly. The sub-link labels use the herd, dam
                                // and sire labels chosen above.
                                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.BeefManager) && !UserManager.User.CheckForRole(userID, eRoles.ReadOnly))
                                {
                                    outputtable += "<li><a href=\"EIDSettings.aspx\"><img src=\"/img/sub-icons/side-nav-records-sub-icon.png\" alt=\"herds\" /></a><a href=\"EIDSettings.aspx\" class=\"fields\">EID Config</a></li>";
                                    if (area == eCurrentArea.DataImport)
                                    {
                                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"Syncwithreaderinstall.aspx\" class=\"herds\">- Data Transfer</a></li><li><a href=\"EidReaderWrites.aspx\" class=\"herds\">- Logs</a></li><li><a href=\"EIDSettings.aspx\" class=\"herds\">- Config</a></li></ul><div class=\"clear\"></div>";
                                    }
                                    outputtable += "<li><a href=\"beefStats.aspx\"><img src=\"/img/sub-icons/side-nav-monitor-sub-icon.png\" alt=\"herds\" /></a><a href=\"beefStats.aspx\" class=\"fields\">Perform Mgr</a></li>";
                                    if (area == eCurrentArea.BeefManager)
                                    {
                                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"beefStats.aspx\" class=\"herds\">-" + herdHdr + " Perform</a></li><li><a href=\"beefPerformance.aspx\" class=\"herds\">-Animal Perform</a></li><li><a href=\"beefDamPerformance.aspx?Type=Dam\" class=\"herds\">-" + damHdr + " Perform</a></li><li><a href=\"beefDamPerformance.aspx?Type=Sire\" class=\"herds\">-" + sireHdr + " Perform</a></li><li><a href=\"beefList.aspx\" class=\"herds\">- Live Reports</a></li><li><a href=\"weightGraphicalAnalysis.aspx\" class=\"herds\">- Weigh Reports</a></li><li><a href=\"beefCostings.aspx?Costs=No\" class=\"herds\">- Sale Reports</a></li><li><a href=\"beefPurchase.aspx\" class=\"herds\">- View/Edit Animal</a></li><li><a href=\"batchUpdateBeef.aspx\" class=\"herds\">- Batch Update</a></li><li><a href=\"loadBeefEvents.aspx\" class=\"herds\">- Download Kill Info</a></li>";
                                        // The sire stock links in the performance group are
                                        // limited to the three herd manager packages holding
                                        // SemenStock.
                                        if (package == EnterpriseManager.ePackages.HerdManager || package == EnterpriseManager.ePackages.GBHerdManager || package == EnterpriseManager.ePackages.NIHerdManager)
                                        {
                                            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.SemenStock))
                                            {
                                                outputtable += "<li><a href=\"EditSireStock.aspx?Action=3\" class=\"herds\">- Add Sire Stock</a></li><li><a href=\"sireDownload.aspx\" class=\"herds\">- Auto Download Sires</a></li><li><a href=\"sirerecords.aspx\" class=\"herds\">- List Sire Stock</a></li>";
                                            }
                                        }
                                        outputtable += "</ul><div class=\"clear\"></div>";
                                    }
                                }
                                // The Pedigree Brdr group needs both SemenStock and
                                // HolsteinRegistration.
                                if(UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.SemenStock) && UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.HolsteinRegistration))
                                {
                                    outputtable += "<li><a href=\"ExternalRegistration.aspx\"><img src=\"/img/sub-icons/side-nav-records-sub-icon.png\" alt=\"herds\" /></a><a href=\"ExternalRegistration.aspx\" class=\"fields\">Pedigree Brdr</a></li>";
                                    if (area == eCurrentArea.Pedigree)
                                    {
                                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"EditSireStock.aspx?Action=3\" class=\"herds\">- Add Semen Stock</a></li><li><a href=\"sireDownload.aspx\" class=\"herds\">- Download Sires</a></li><li><a href=\"sirerecords.aspx\" class=\"herds\">- List Semen Stock</a></li><li><a href=\"pedigreeHerd.aspx\" class=\"herds\">- Pedigree Herd</a></li><li><a href=\"ExternalRegistration.aspx\" class=\"herds\">- External Registration</a></li></ul><div class=\"clear\"></div>";
                                    }
                                }
                                // The Milk Records entry depends only on its plug-in within this
                                // section. Its five sub-links open in the MilkRecords area.
                                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.MilkRecords))
                                {
                                    outputtable += "<li><a href=\"MilkHerdPerformance.aspx\"><img src=\"/img/sub-icons/side-nav-records-sub-icon.png\" alt=\"herds\" /></a><a href=\"MilkHerdPerformance.aspx\" class=\"milk\">Milk Records</a></li>";
                                    if (area == eCurrentArea.MilkRecords)
                                    {
                                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"LoadMilkRecords.aspx\" class=\"milk\">- Data Transfer</a></li><li><a href=\"CellCount.aspx\" class=\"milk\">- Cell Count Reports</a></li><li><a href=\"MilkTestResults.aspx\" class=\"milk\">- Test Results</a></li><li><a href=\"MilkHerdPerformance.aspx\" class=\"milk\">- Herd Performance</a></li><li><a href=\"MilkGraphicalAnalysis.aspx\" class=\"milk\">- Graphical Analysis</a></li></ul><div class=\"clear\"></div>";
                                    }
                                }
                                // The Beef Costings entry depends only on its plug-in within this
                                // section. Its sub-links open in the BeefCostings area.
                                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.BeefCostings))
                                {
                                    outputtable += "<li><a href=\"CostManagement.aspx\"><img src=\"/img/sub-icons/side-nav-cycle-sub-icon.png\" alt=\"herds\" /></a><a href=\"CostManagement.aspx\" class=\"herds\">Beef Costings</a></li>";
                                    if (area == eCurrentArea.BeefCostings)
                                    {
                                        outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"BeefCostings.aspx\" class=\"herds\">- Reports</a></li><li><a href=\"CostManagement.aspx\" class=\"herds\">- Cost Mgmt</a></li><li><a href=\"EditCost.aspx?Action=3\" class=\"herds\">- Add Herd Cost</a></li><li><a href=\"EditCost.aspx?Action=3&PerAnimal=1\" class=\"herds\">- Add Animal Cost</a></li><li><a href=\"EditCost.aspx?Action=3&StockType=FeedStuff\" class=\"herds\">- Allocate Feed</a></li></ul><div class=\"clear\"></div>";
                                    }
                                }
                                // The Milking Parlour entry links straight to the transfer page
                                // and has no sub-links.
                                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.ParlourDataTransfer))
                                {
                                    outputtable += "<li><a href=\"ParlourDataTransfer.aspx\"><img src=\"/img/sub-icons/side-nav-vet-sub-icon.png\" alt=\"herds\" /></a><a href=\"ParlourDataTransfer.aspx\" class=\"herds\">Milking Parlour</a></li>";
                                }
                            }
                }


                outputtable += "</ul>";
            }
            // The fields group depends only on the FieldRecords plug-in, so any package can show
            // it. Its four entries each expand for their own area: PastureMonitor, FieldRecords,
            // FieldStock and ManureMovement.
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.FieldRecords))
            {
                outputtable += "<div class=\"sideNav-link\"><a href=\"FieldRecords.aspx\"><img src=\"/img/side-nav-fields-icon.png\" alt=\"fields\" /></a><a href=\"FieldRecords.aspx\" class=\"fields\">Fields</a></div><ul class=\"sideNav-sub-link\">";
                outputtable += "<li><a href=\"mapping.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Pasture Monitor\" /></a><a href=\"mapping.aspx\" class=\"fields\">Map Manager</a></li>";
                outputtable += "<li><a href=\"quickPastureMonitor.aspx\"><img src=\"/img/sub-icons/side-nav-monitor-sub-icon.png\" alt=\"Pasture Monitor\" /></a><a href=\"quickPastureMonitor.aspx\" class=\"fields\">Pasture Monitor</a></li>";
                if (area == eCurrentArea.PastureMonitor)
                {
                    outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"EditFieldRecord.aspx?Action=3&From=PM\" class=\"fields\">- Add Field</a></li><li><a href=\"fieldInspection.aspx?Action=List\" class=\"fields\">- Walk Report/Feed Wedge</a></li><li><a href=\"fieldInspection.aspx?Action=Fields\" class=\"fields\">- Growth Report</a></li><li><a href=\"feedbudget.aspx\" class=\"fields\">- Feed Budget</a></li><li><a href=\"fieldInspection.aspx\" class=\"fields\">- Record Walk</a></li><li><a href=\"grazinggroups.aspx\" class=\"fields\">- Grazing Grps</a></li><li><a href=\"assignfields.aspx\" class=\"fields\">- Assign Fields</a></li></ul>";
                }
                outputtable += "<li><a href=\"FieldRecords.aspx\"><img src=\"/img/sub-icons/side-nav-manager-sub-icon.png\" alt=\"Field Mgmt\" /></a><a href=\"FieldRecords.aspx\" class=\"fields\">Field Mgmt</a></li>";
                if (area == eCurrentArea.FieldRecords)
                {
                    outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"FieldRecords.aspx\" class=\"fields\">- Record Activity</a></li><li><a href=\"EditFieldRecord.aspx?Action=3\" class=\"fields\">- Add Field</a></li><li><a href=\"NitratesCompliance.aspx?ComplianceType=NitrogenFertiliser\" class=\"fields\">- Fertiliser Compliance</a></li><li><a href=\"NitratesCompliance.aspx?ComplianceType=LivestockManure\" class=\"fields\">- Livestock N Production</a></li></ul>";
                }
                outputtable += "<li><a href=\"ApplicationStock.aspx\"><img src=\"/img/sub-icons/side-nav-tick-sub-icon.png\" alt=\"App Stock\" /></a><a href=\"ApplicationStock.aspx\" class=\"fields\">App Stock</a></li>";
                if (area == eCurrentArea.FieldStock)
                {
                    outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"ApplicationStock.aspx\" class=\"fields\">- List Stock</a></li><li><a href=\"EditApplicationStock.aspx?Action=3&Type=Spray\" class=\"fields\">- Add Spray</a></li><li><a href=\"EditApplicationStock.aspx?Action=3&Type=Fertiliser\" class=\"fields\">- Add Fertiliser</a></li><li><a href=\"EditApplicationStock.aspx?Action=3&Type=Lime\" class=\"fields\">- Add Lime</a></li></ul>";
                }
                outputtable += "<li><a href=\"NutrientMovement.aspx\"><img src=\"/img/sub-icons/side-nav-importexport-sub-icon.png\" alt=\"Imp Exports\" /></a><a href=\"NutrientMovement.aspx\" class=\"fields\">Import/Exports</a></li>";
                if (area == eCurrentArea.ManureMovement)
                {
                    outputtable += "<ul class=\"sideNav-sub-sub-link\"><li><a href=\"NutrientMovement.aspx\" class=\"fields\">- List</a></li><li><a href=\"NutrientMovement.aspx?Action=2\" class=\"fields\">- Add Import</a></li><li><a href=\"NutrientMovement.aspx?Action=1\" class=\"fields\">- Add Export</a></li></ul>";
                }


            }

            // This closes the side navigation's last list and the navigation divs opened at the
            // start.
            outputtable += "</ul></div></div>";

            // The whole navigation is written in a single call, after every plug-in and role query
            // has been made.
            output.Write(outputtable);
        }

    }
}
