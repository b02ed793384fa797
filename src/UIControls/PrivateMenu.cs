/*
 * Builds the HTML for a page frame made of a banner, a dark top link bar and a left navigation
 * menu. The menu's contents depend on the user's package, the enterprise's plug-ins and the area
 * of the page being shown. The code needs Area set before SetandCheckPackage, and
 * SetandCheckPackage called before Render. SetandCheckPackage reads the login cookie, rebuilds a
 * package-by-area permission table, logs any area the package is not granted, and fills the
 * package, name, enterprise, user, multi-herd and herd-label fields that Render reads. Render
 * concatenates the whole fragment into one string, taking the banner rows from showHeader, and
 * writes it in a single call. Sub-menus under a heading are expanded only when Area matches that
 * heading's area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Utilities;
using System.Data;

namespace UIControls
{
    /// <summary>
    /// A server control whose only output comes from Render; it adds no child controls, so
    /// everything it shows is the markup string built there. Its fields are filled by the Area
    /// setter and SetandCheckPackage and keep those values for the life of the control instance.
    /// </summary>
    public class PrivateMenu : System.Web.UI.Control
    {

        /// <summary>
        /// The page area in use; it picks the column checked in allowedArray and decides which
        /// sub-menus Render expands. Until Area is set it holds the enum's default value.
        /// </summary>
        eCurrentArea area;
        /// <summary>
        /// The package taken from the cookie, or Community when the cookie value cannot be parsed;
        /// most branches in Render test it.
        /// </summary>
        EnterpriseManager.ePackages package;
        /// <summary>
        /// Passed to every CheckForPlugIn call in showHeader and Render, so it decides which
        /// branding and plug-in groups appear.
        /// </summary>
        long enterpriseID;
        /// <summary>
        /// Used only by the ReadOnly role check that gates the EID transfer and Performance Manager
        /// entries in Render.
        /// </summary>
        long userID;
        /// <summary>
        /// Parsed from the MultiHerd cookie value; 1 makes SetandCheckPackage look up the current
        /// herd and makes Render add the herd and Change Herd links. Any other value counts as
        /// single-herd.
        /// </summary>
        int multiHerd;
        /// <summary>
        /// herdNo holds either the HTML-encoded herd label or the literal Please set, and is
        /// assigned only on the herd-lookup path of SetandCheckPackage; fullName is the cookie name
        /// cut to fifteen characters plus a dot, and is encoded only when Render writes it.
        /// </summary>
        string herdNo,fullName;
        /// <summary>
        /// Write-only. Set it before SetandCheckPackage, because the permission check there reads
        /// area, and keep it set for Render, which uses it to pick the expanded sub-menus.
        /// </summary>
        public eCurrentArea Area
        {
            set
            {
                area = value;
            }

        }
        /// <summary>
        /// Rows are package values and columns are area values; an entry is true when the package
        /// may use the area. It is rebuilt on every SetandCheckPackage call and read only there.
        /// </summary>
        bool[,] allowedArray;
        /// <summary>
        /// Fills allowedArray from scratch. A new bool array starts all false, so any package and
        /// area pair not granted below is denied. The (int) casts used as indices only line up with
        /// the array if each enum's values run from zero up to one less than its member count,
        /// since the bounds come from those counts.
        /// </summary>
        private void buildAllowedArray()
        {
            // The bounds follow the member counts, so adding a member to either enum grows the
            // table without edits here, but the new entries stay false until a grant below names
            // them.
            int areaMax = Enum.GetValues(typeof(eCurrentArea)).Length;
            int packageMax = Enum.GetValues(typeof(EnterpriseManager.ePackages)).Length;
            // Sized as [package, area], the same index order every lookup in this class uses.
            allowedArray = new bool[packageMax, areaMax];

            // One pass per package index; each grant below compares the loop variable with a
            // casted package value.
            for (int package = 0; package < packageMax; package++)
            {
                // These eight areas are granted to every package, including Community, which
                // receives nothing else.
                allowedArray[package, (int)eCurrentArea.CheckersSummary] = true;
                allowedArray[package, (int)eCurrentArea.MessageBoard] = true;
                allowedArray[package, (int)eCurrentArea.MembersMarketSquare] = true;
                allowedArray[package, (int)eCurrentArea.Navigation] = true;
                allowedArray[package, (int)eCurrentArea.Farm] = true;
                allowedArray[package, (int)eCurrentArea.Directory] = true;
                allowedArray[package, (int)eCurrentArea.Medical] = true;
                allowedArray[package, (int)eCurrentArea.BreedCycleManagement] = true;

                // Every package other than Community also receives the next eight areas and
                // RuleReports, plus whatever the package checks after them add.
                if (package != (int)EnterpriseManager.ePackages.Community)
                {
                    // Grants here and below only ever set true, so a grant repeated by a later
                    // branch changes nothing.
                    allowedArray[package, (int)eCurrentArea.Accounts] = true;
                    allowedArray[package, (int)eCurrentArea.HerdVeterinary] = true;
                    allowedArray[package, (int)eCurrentArea.QualityAssurance] = true;
                    allowedArray[package, (int)eCurrentArea.Feed] = true;
                    allowedArray[package, (int)eCurrentArea.MilkRecords] = true;
                    allowedArray[package, (int)eCurrentArea.BeefManager] = true;
                    allowedArray[package, (int)eCurrentArea.HerdAphis] = true;
                    allowedArray[package, (int)eCurrentArea.ResourcePlanner] = true;
                    // HerdManager and SheepManager gain the HerdManager area here;
                    // BeefContractManager and NIAbattoirCPR take the else branch and gain
                    // DataImport. For example the NIAbattoirCPR row ends with the eight shared
                    // areas, the nine non-Community areas and DataImport, because the switch below
                    // has no case for it.
                    if (package == (int)EnterpriseManager.ePackages.HerdManager || package == (int)EnterpriseManager.ePackages.SheepManager)
                    {
                        allowedArray[package, (int)eCurrentArea.HerdManager] = true;
                    }
                    else if (package == (int)EnterpriseManager.ePackages.BeefContractManager || package == (int)EnterpriseManager.ePackages.NIAbattoirCPR)
                    {
                        allowedArray[package, (int)eCurrentArea.ResourcePlanner] = true;
                        allowedArray[package, (int)eCurrentArea.DataImport] = true;
                    }
                    allowedArray[package, (int)eCurrentArea.RuleReports] = true;

                    // Adds the remaining per-package grants. A package can pass through both the
                    // if-chain above and a case here, so grants accumulate; packages without a
                    // case, such as HerdManager or DairyContract, keep only what was granted
                    // before the switch.
                    switch (package)
                    {
                        case (int)EnterpriseManager.ePackages.GBHerdManager:
                        case (int)EnterpriseManager.ePackages.NIHerdManager:
                        case (int)EnterpriseManager.ePackages.BeefContractManager:
                        case (int)EnterpriseManager.ePackages.SheepManager:
                            // Shared by GBHerdManager, NIHerdManager, BeefContractManager and
                            // SheepManager. SheepManager therefore ends with the eight shared
                            // areas, the nine non-Community ones, HerdManager from the if above
                            // and these five.
                            allowedArray[package, (int)eCurrentArea.MilkYieldManagement] = true;
                            allowedArray[package, (int)eCurrentArea.Pedigree] = true;
                            allowedArray[package, (int)eCurrentArea.DataImport] = true;
                            allowedArray[package, (int)eCurrentArea.MilkBcm] = true;
                            allowedArray[package, (int)eCurrentArea.BeefCostings] = true;
                            break;
                        case (int)EnterpriseManager.ePackages.VetClinic:
                        case (int)EnterpriseManager.ePackages.AITechnician:
                            // VetClinic and AITechnician gain the breed-cycle, pedigree and import
                            // areas.
                            allowedArray[package, (int)eCurrentArea.MilkBcm] = true;
                            allowedArray[package, (int)eCurrentArea.Pedigree] = true;
                            allowedArray[package, (int)eCurrentArea.DataImport] = true;
                            break;
                        case (int)EnterpriseManager.ePackages.GBDairyHerdManager:
                        case (int)EnterpriseManager.ePackages.NIDairyHerdManager:
                        case (int)EnterpriseManager.ePackages.DairyHerdManager:
                            // The three dairy packages get the HerdManager area from this case,
                            // because the earlier if names only HerdManager and SheepManager.
                            allowedArray[package, (int)eCurrentArea.MilkBcm] = true;
                            allowedArray[package, (int)eCurrentArea.Pedigree] = true;
                            allowedArray[package, (int)eCurrentArea.ResourcePlanner] = true;
                            allowedArray[package, (int)eCurrentArea.HerdManager] = true;
                            break;
                        case (int)EnterpriseManager.ePackages.MilkRecorder:
                            // MilkRecorder gains the VetClinic area together with HerdManager,
                            // DataImport and ResourcePlanner.
                            allowedArray[package, (int)eCurrentArea.VetClinic] = true;
                            allowedArray[package, (int)eCurrentArea.HerdManager] = true;
                            allowedArray[package, (int)eCurrentArea.DataImport] = true;
                            allowedArray[package, (int)eCurrentArea.ResourcePlanner] = true;
                            break;
                        case (int)EnterpriseManager.ePackages.FarmSecretary:
                            // FarmSecretary and SheepMartManager, in the next case, receive the
                            // same two extra areas, HerdBcms and VetClinic.
                            allowedArray[package, (int)eCurrentArea.HerdBcms] = true;
                            allowedArray[package, (int)eCurrentArea.VetClinic] = true;
                            break;
                        case (int)EnterpriseManager.ePackages.SheepMartManager:
                            allowedArray[package, (int)eCurrentArea.HerdBcms] = true;
                            allowedArray[package, (int)eCurrentArea.VetClinic] = true;
                            break;
                        // Any other non-Community package keeps just the grants made before the
                        // switch.
                        default:
                            break;
                    }
                }
            } 
        } 

        /// <summary>
        /// Reads the login cookie, checks the package against the current area and loads the fields
        /// Render depends on. A missing or non-numeric EnterpriseID, UserID, MultiHerd or HerdID
        /// value makes the matching Parse call throw, and those exceptions are not caught here.
        /// </summary>
        public void SetandCheckPackage(HttpCookie pCookie)
        {
            // Fallback used when the Package value cannot be parsed, so a bad cookie leaves the
            // user on Community, the package with the fewest granted areas.
            EnterpriseManager.ePackages desiredPackage = EnterpriseManager.ePackages.Community;
            try
            {
                // The parsed number is cast without a range check. A number outside the enum's
                // range is not caught here and makes the allowedArray lookup below throw
                // IndexOutOfRangeException.
                desiredPackage = (EnterpriseManager.ePackages)int.Parse(pCookie.Values["Package"]);
            }
            catch(Exception error)
            {
                // Runs when the Package value is missing or not an integer. If pCookie itself is
                // null, reading pCookie.Values here throws again and that second exception leaves
                // the method.
                string userText = String.Format("Error when cant get package ID from Cookie {0}", pCookie.Values.ToString());
                // The ErrorLog instance is created only for what its constructor does and is not
                // kept; execution then carries on with Community.
                new ErrorLog(error, userText);
            }

            // Rebuilt on each call before it is read, so the table never depends on an earlier
            // call or on a previous package.
            buildAllowedArray();
            // A denied area is logged but not blocked: execution falls through, the package is
            // still stored and Render can still run with it. This method itself refuses nothing.
            if (allowedArray[(int)desiredPackage, (int)area] == false)
            {
                // A fresh Exception with no message is created only so ErrorLog receives an
                // exception object; the detail travels in userText, which includes the area, the
                // package and the whole cookie.
                Exception error = new Exception();
                string userText = String.Format("Invalid access to {0} area with user on Package {1}, cookie is {2}", area.ToString(), desiredPackage.ToString(), pCookie.Values.ToString());
                new ErrorLog(error, userText);
            }
            package = desiredPackage;
            // A missing FullName value gives null, and the Length test below then throws
            // NullReferenceException.
            fullName = pCookie.Values["FullName"];
            // Names longer than fifteen characters are cut and marked: ABCDEFGHIJKLMNOPQRST (20
            // characters) becomes ABCDEFGHIJKLMNO. (16 characters). A name of exactly fifteen
            // characters is left unchanged.
            if (fullName.Length > 15)
            {
                // Substring(0, 15) keeps the characters at positions 0 to 14; the dot shows the
                // name was shortened.
                fullName = fullName.Substring(0, 15) + ".";
            }
            // enterpriseID must be filled here because showHeader and the plug-in checks
            // throughout Render pass it to CheckForPlugIn.
            enterpriseID = long.Parse(pCookie.Values["EnterpriseID"]);
            userID= long.Parse(pCookie.Values["UserID"]);
            // Only the value 1 is tested later, so 0, 2 or any other number behaves as
            // single-herd.
            multiHerd = int.Parse(pCookie.Values["MultiHerd"]);
            // Herd lookup runs for multi-herd users and for the five consultant-style packages
            // listed. These are exactly the cases in which Render reads herdNo (the AITechnician,
            // DairyContract, VetClinic, FarmSecretary and BeefContractManager blocks and the
            // multiHerd == 1 links), so on other paths herdNo can stay unassigned without being
            // read.
            if (multiHerd == 1 || 
                package == EnterpriseManager.ePackages.VetClinic || 
                package == EnterpriseManager.ePackages.AITechnician ||
                package == EnterpriseManager.ePackages.FarmSecretary || 
                package == EnterpriseManager.ePackages.DairyContract || 
                package == EnterpriseManager.ePackages.BeefContractManager)
            {
                // HerdID is parsed only on this path, so a single-herd user of another package
                // needs no HerdID in the cookie.
                long herdID = long.Parse(pCookie.Values["HerdID"]);
                // 0 means no herd has been chosen. The Please set text stored instead is compared
                // literally in Render to hide per-herd links, so the text here and the comparisons
                // there must stay identical.
                if (herdID == 0)
                {
                    herdNo = "Please set";
                }
                else
                {
                    // The herd row is fetched again on each call that reaches this branch.
                    AnimalManager.Herd theHerd = new AnimalManager.Herd(herdID);
                    DataRow theRow = theHerd.ViewHerd();
                    // ToString on a database null gives an empty string, so a null column becomes
                    // empty text before trimming.
                    string ministryNumber = theRow["MinistryHerdNumber"].ToString().Trim();
                    string friendlyName = theRow["FriendlyName"].ToString().Trim();
                    // The friendly name wins when present; when FriendlyName is empty the ministry
                    // number is shown instead, even if that is empty too.
                    if (friendlyName == "")
                    {
                        // Encoded here so Render can place herdNo straight into markup without
                        // escaping it again; both branches store encoded text.
                        herdNo = HttpUtility.HtmlEncode(ministryNumber);
                    }
                    else
                    {
                        herdNo = HttpUtility.HtmlEncode(friendlyName);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the banner rows at the top of the frame: one of three fixed markups chosen by
        /// the enterprise's branding plug-ins. Every variant contains a white cell spanning six
        /// rows down the right-hand edge.
        /// </summary>
        private string showHeader()
        {
            string output="";
            // LicBranding is tested first, so an enterprise with both branding plug-ins gets this
            // banner and the OrchidBranding test is never reached.
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.LicBranding) == true)
            {
                // Two rows: a one-pixel row of spacer cells, then a single 90-pixel-high image
                // cell spanning four columns across 763 pixels.
                output +=
                "<tr><td align=\"middle\" width=\"121\" height=\"1\"><td width=\"12\" bgcolor=\"#ffffff\">" +
                    "&nbsp;</td>" +
                    "<td >" +
                    "<td>" +
                "<td bgcolor=\"#ffffff\" rowspan=\"6\">&nbsp;</td></tr>" +
                        "<tr>" +
                            "<td colspan=\"4\" align=\"left\" width=\"763\" height=\"90\">" +
                                    "<img alt=\"Farm Wizard\" src=\"../images/LICFarmWizard.jpg\" border=\"0\" />" +
                            "</td>" +
                        "</tr>";
            } 
            else if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.OrchidBranding) == true)
            {
                // Same two-row layout as the branch above; only the banner image file differs.
                output +=
                 "<tr><td align=\"middle\" width=\"121\" height=\"1\"><td width=\"12\" bgcolor=\"#ffffff\">" +
                    "&nbsp;</td>" +
                    "<td >" +
                    "<td>" +
                "<td bgcolor=\"#ffffff\" rowspan=\"6\">&nbsp;</td></tr>" +
                        "<tr>" +
                            "<td colspan=\"4\" align=\"left\" width=\"763\" height=\"90\">" +
                                    "<img alt=\"Farm Wizard\" src=\"../images/OrchidFarmWizard.jpg\" border=\"0\" />" +
                            "</td>" +
                        "</tr>";
            } 
            else
            {
                // Without either branding plug-in the banner is a single 86-pixel row of three
                // images, 121, 450 and 290 pixels wide, with a 12-pixel white gap after the first.
                output += "<tr>" +
                            "<td align=\"middle\" width=\"121\" height=\"86\">" +
                                "<img height=\"86\" alt=\"Farm Wizard\" src=\"../images/innerLogo.gif\" width=\"121\" border=\"0\" />" +
                            "</td>" +
                            "<td width=\"12\" bgcolor=\"#ffffff\">&nbsp;</td>" +
                            "<td><img height=\"86\" alt=\"Members\" src=\"../images/membersPic.gif\" width=\"450\" border=\"0\" />" +
                            "</td>" +
                            "<td><img height=\"86\" alt=\"members area\" src=\"../images/membersArea.jpg\" width=\"290\" border=\"0\" />" +
                            "</td>" +
                            "<td bgcolor=\"#ffffff\" rowspan=\"6\">&nbsp;</td>" +
                        "</tr>";
            }
            return output;
        }
        /// <summary>
        /// The main render that places the back ground colours on the web page.
        /// The controls that are outputed are outputed in the asp.net code.
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output)
        {
            /************************************************************************************
             * ROW ONE *
             ***********************************************************************************/

            string text = "<td bgcolor=\"#e9f3f8\" colspan=\"2\" height=\"5\">" +
                        "&nbsp;" +
                        "</td>" +
                        "<td width=\"340\" bgcolor=\"#d3e9f3\">" +
                        "&nbsp;" +
                        "</td>" +
                        "<td width=\"290\" bgcolor=\"#e9f3f8\">" +
                        "&nbsp;" +
                    "</td>" +
                    "<td width=\"43\" bgcolor=\"#e9f3f8\">" +
                        "&nbsp;" +
                    "</td>" +
                 "</tr>";



            /************************************************************************************
             * ROWS TWO TO FOUR *
             ***********************************************************************************/

            text = text + showHeader();

            /************************************************************************************
             * ROW FIVE *
             ***********************************************************************************/
            text = text + "<tr>" +
                        "<td bgcolor=\"#ffffff\" colspan=\"4\" height=\"2\">" +
                        "<img height=\"2\" alt=\"\" src=\"../images/blank.gif\" width=\"1\" border=\"0\" />" +
                    "</td>" +
                "</tr>";


            /************************************************************************************
             * ROW SIX *
             ***********************************************************************************/

            text = text + "<tr>" +
                        "<td bgcolor=\"#464646\" colspan=\"2\" height=\"23\">" +
                        "&nbsp;" +
                    "</td>" +
                    "<td bgcolor=\"#464646\" colspan=\"2\">" +
                        "<a class=\"menu\" href=\"..\\public\\main.aspx\">Home</a> " +
                        "<a class=\"menu\" href=\"..\\public\\about.aspx\">About Us</a> " +
                        "<a class=\"menu\" href=\"..\\private\\TraderList.aspx?Action=2&Type=1\">Members area</a> " +
                        "<a class=\"menu\" href=\"..\\private\\directory.aspx\">Agricultural Business Directory</a> " +
                        "<a class=\"menu\" href=\"..\\public\\contact.aspx\">Contact Us</a>" +
                        "<a class=\"menu\" href=\"..\\public\\products.aspx\">Products & Services</a>" +
                    "</td>" +
                "</tr>";
            /************************************************************************************
             * ROW SEVEN *
             ***********************************************************************************/
            text = text + "<tr>" +
                        "<td bgcolor=\"#ffffff\" colspan=\"4\" height=\"2\">" +
                        "<img height=\"2\" alt=\"\" src=\"../images/blank.gif\" width=\"1\" border=\"0\" />" +
                    "</td>" +
                "</tr>";

            /************************************************************************************
             * ROW EIGHT *
             ***********************************************************************************/

            text = text + "<tr>" +
                    "<td valign=\"top\" rowspan=\"3\">" +
                        "<!-- Navigation //-->" +
                        "<table height=\"239\" cellspacing=\"0\" cellpadding=\"0\" width=\"121\" border=\"0\">" +
                        "<tbody>" +
                            "<tr>" +
                                "<td bgcolor=\"#464646\" colspan=\"3\" height=\"23\">&nbsp;" +
                                "</td> "+
                                "</tr> " +
                                "<tr>" +
                                "<td width=\"16\" bgcolor=\"#464646\" height=\"6\">" +
                                    "<img height=\"2\" alt=\"\" src=\"../images/blank.gif\" width=\"1\" border=\"0\" />" +
                                "</td>" +
                                "<td class=\"paddedMenu\" bgcolor=\"#ffffff\" colspan=\"2\">Welcome:</br><b>" + HttpUtility.HtmlEncode(fullName) +"</b></td> " +
                            "</tr>" +
                            "<tr>" +
                                "<td width=\"16\" bgcolor=\"#464646\"> &nbsp;</td>" +
                                "<td width=\"4\" bgcolor=\"#999999\">" +
                                    "<img height=\"2\" alt=\"\" src=\"../images/blank.gif\" width=\"1\" border=\"0\" />" +
                                "</td>" +
                                "<td valign=\"top\" width=\"101\" bgcolor=\"#999999\">";

            /************************************************************************************
             * SIDE NAV MENU *
             ***********************************************************************************/

            // Checkers AA Pilot
            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.CheckersAAPilotAutoAdd) == true)
            {

                // By this point text holds the first row's cells, the banner rows from showHeader,
                // two thin white rows, the dark top link bar and the start of the navigation
                // table, whose welcome cell shows fullName HTML-encoded; the string opens with
                // bare cells, so it only forms a whole row after an open row tag. Every addition
                // from here lands inside the navigation's 101-pixel grey cell. The first menu
                // group is a three-way choice in which the CheckersAAPilotAutoAdd plug-in outranks
                // both the branding plug-in and the package; this branch emits a complete, closed
                // table.
                text += "<a class=\"subMenu\" href=\"CheckersSummary.aspx?Action=2&Type=1\">Checkers Traceability</a><br /> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                "  <tbody>" +
                "     <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "     <a class=\"subsubMenu\" href=\"CheckersSummary.aspx\">Activity Summary</a>" +
                "  </td>" +
                "  </tr> </tr>"+
                " </tbody></table>";
     
            }
            else if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.LicBranding) == true && 
                        package != EnterpriseManager.ePackages.AITechnician && 
                        package != EnterpriseManager.ePackages.DairyContract)
            {

                // Reached with the LicBranding plug-in unless the package is AITechnician or
                // DairyContract. Those two fall through to the package-based else, where neither
                // matches the dairy or herd lists, so both get the Members Home heading. This
                // branch also closes its own table.
                text += "<a class=\"subMenu\" href=\"quickHomePage.aspx\">Home Page</a><br /> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
    "  <tbody> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
    "     <a class=\"subsubMenu\" href=\"bcmList.aspx?Type=Quick\">Quick Report</a>" +
    "  </td>" +
    "  </tr> </tr> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
    "     <a class=\"subsubMenu\" href=\"VetFertilityStats.aspx\">Statistics</a>" +
    "  </td> </tr> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
    "     <a class=\"subsubMenu\" href=\"GroupManagement.aspx\">Group Mgr</a>" +
    "  </td> </tr> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
    "     <a class=\"subsubMenu\" href=\"Herd.aspx?Entry=Batch\">Batch Mgr</a>" +
    "  </td> </tr> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
    "     <a class=\"subsubMenu\" href=\"bcmList.aspx?Type=Rule\">Fert Rule Rpt</a>" +
    "  </td> </tr> </tr> </tbody></table>";
            }
            else
            {
                // Dairy herd packages
                if (package == EnterpriseManager.ePackages.NIDairyHerdManager ||
                    package == EnterpriseManager.ePackages.GBDairyHerdManager ||
                    package == EnterpriseManager.ePackages.DairyHerdManager)
                {
                    // The three dairy packages get quick links to reports, statistics, group and
                    // batch pages; the table is left open so the shared rows below can be appended
                    // to it.
                    text += "<a class=\"subMenu\" href=\"quickHomepage.aspx\">Members Home</a><br /> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
            "  <tbody> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
            "     <a class=\"subsubMenu\" href=\"bcmList.aspx?Type=Quick\">Quick Report</a>" +
            "  </td>" +
            "  </tr> </tr> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
            "     <a class=\"subsubMenu\" href=\"VetFertilityStats.aspx\">Statistics</a>" +
            "  </td> </tr> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
            "     <a class=\"subsubMenu\" href=\"GroupManagement.aspx\">Group Mgr</a>" +
            "  </td> </tr> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
            "     <a class=\"subsubMenu\" href=\"Herd.aspx?Entry=Batch\">Batch Mgr</a>" +
            "  </td> </tr> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
            "     <a class=\"subsubMenu\" href=\"bcmList.aspx?Type=Rule\">Fert Rule Rpt</a>" +
            "  </td> </tr>";
                }

                else if (package == EnterpriseManager.ePackages.SheepManager ||
                            package == EnterpriseManager.ePackages.GBHerdManager ||
                            package == EnterpriseManager.ePackages.HerdManager || 
                            package == EnterpriseManager.ePackages.NIHerdManager)
                {
                    // SheepManager and the three cattle herd packages get a Home Page heading with
                    // a single batch management link, again leaving the table open.
                    text += "<a class=\"subMenu\" href=\"quickHomepage.aspx\">Home Page</a><br /> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
        "  <tbody> <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
        "     <a class=\"subsubMenu\" href=\"Herd.aspx?Entry=Batch\">Batch Mgmt</a>" +
        "  </td> </tr>";
                }
                else
                {
                    // Every other package starts with just the heading and an open tbody, which
                    // the shared rows below fill.
                    text += "<a class=\"subMenu\" href=\"TraderList.aspx?Action=2&Type=1\">Members Home</a><br /> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    "  <tbody>";
                }

                // From here the else branch appends rows common to all three package cases and
                // then closes the table one of them opened.
                text += "     <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                         "     <a class=\"subsubMenu\" href=\"MessageBoard.aspx\">Village Hall</a>" +
                         "  </td>" +
                         "  </tr>";

                // Adds a second message-board link that passes a plug-in group number to the board
                // page; shown only with the DovecoteCattleConnect plug-in.
                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.DovecoteCattleConnect) == true)
                {
                    text += "     <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                         "     <a class=\"subsubMenu\" href=\"MessageBoard.aspx?PlugInGroup=16\">Dovecote</a>" +
                         "  </td>" +
                         "  </tr>";
                }

                // The For Sale cell is left open here so that the optional market sub-table below
                // sits inside it; the cell is closed after the if.
                text += "     <tr> <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +

                "     <a class=\"subsubMenu\" href=\"TraderList.aspx?Action=2&Type=1\">For Sale</a>";
                // Members market Square OPEN

                if (area == eCurrentArea.MembersMarketSquare)
                {
                    // Expanded only on the MembersMarketSquare area. The links pair Type=1 with
                    // the for-sale labels and Type=2 with the wanted labels, and Browse=MySale or
                    // Browse=MySold narrows each list to the user's own items.
                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"TraderList.aspx?Action=2&Type=1\">Items for sale</a>" +
                    "  </td> </tr> <tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"TraderList.aspx?Action=2&Type=2\">Items wanted</a>" +
                    "  </td> </tr> <tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"TraderList.aspx?Action=2&Type=1&Browse=MySale\">My items for sale</a>" +
                    "  </td> </tr> <tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"TraderList.aspx?Action=2&Type=1&Browse=MySold\">My sold Items</a>" +
                    "  </td> </tr> <tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"TraderList.aspx?Action=2&Type=2&Browse=MySale\">My wanted items</a>" +
                    "  </td> </tr> <tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"TraderList.aspx?Action=2&Type=2&Browse=MySold\">My obtained items</a>" +
                    "  </td> </tr> </tbody></table>";
                }

                 
                 // Closes the For Sale cell and row, then the table opened by whichever of the
                 // three package cases ran.
                 text += "  </td>" +
                 "  </tr></tbody></table>";
            }


            // Milk Recorder
            if (package == EnterpriseManager.ePackages.MilkRecorder)
            {
                // The chain from here picks at most one consultant or trade block by package.
                // MilkRecorder gets a single heading link with no sub-table.
                text += " <a class=\"subMenu\" href=\"ConsultantHomePage.aspx\">Milk Recorder</a> <br />";
               

            }

            // AI Tech
            else if (package == EnterpriseManager.ePackages.AITechnician )
            {
                // The herd label in the heading is trimmed and cut to six characters: Please set
                // shows as Please, and a label such as ABC1234567 shows as ABC123.
                string displayHerdNo = herdNo.Trim();
                if (displayHerdNo.Length > 6)
                {
                    displayHerdNo = displayHerdNo.Substring(0, 6);
                }
                text += " <a class=\"subMenu\" href=\"ConsultantHomePage.aspx\">AI Tech - Herd(" + displayHerdNo + ")</a> <br />";
                // The Select Farm row is always shown; the table stays open for the optional herd
                // rows and is closed after the if.
                text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ConsultantHomePage.aspx\">Select Farm</a>" +
                "  </td> </tr>";

  
                // Per-herd links appear only when the cookie carried a HerdID other than 0,
                // detected by comparing with the Please set text stored for 0.
                if (herdNo.Trim() != "Please set")
                {

                    // Eleven links for the chosen herd: home, statistics, settings, quick and easy
                    // reports, three sire stock pages, herd, milk records and data import.
                    text += " <tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"quickHomePage.aspx\">Home</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"VetFertilityStats.aspx\">Statistics</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"editBcmSettings.aspx\">Settings</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"bcmList.aspx\">Quick Reports</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"bcmList.aspx?Type=Navigation\">Easy Reports</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"EditSireStock.aspx?Action=3\">Add Sire</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"sireDownload.aspx\">Download Sires</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"sirerecords.aspx\">List Sires</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"herd.aspx\">Herd Mgr</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"loadMilkRecords.aspx\">Milk Rcds</a>" +
                    "  </td> </tr> <tr>" +
                   " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"dataimport.aspx\">Data Import</a>" +
                    "  </td> </tr>";



                }
                // Closes the table opened with the Select Farm row, whether or not herd rows were
                // added.
                text += " </tbody></table>";
            }
              // Dairy Contract
            else if (package == EnterpriseManager.ePackages.DairyContract)
            {
                // Unlike the AITechnician heading, this heading shows the whole trimmed herd label
                // with no length cut.
                text += " <a class=\"subMenu\" href=\"ConsultantHomePage.aspx\">Dairy Corporate - Herd(" + herdNo.Trim() + ")</a> <br />";

                // The table stays open for the optional herd rows, as in the AITechnician block.
                text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ConsultantHomePage.aspx\">List/Select Farm</a>" +
                "  </td> </tr>";

                // Same sentinel test: with no herd chosen only the farm selection row remains.
                if (herdNo.Trim() != "Please set")
                {

                    // Six per-herd links covering statistics, settings, reports and sire stock;
                    // this block offers no herd, milk-record or import page.
                    text += " <tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"VetFertilityStats.aspx\">Stats</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"editBcmSettings.aspx\">Settings</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"bcmList.aspx\">Reports</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"EditSireStock.aspx?Action=3\">Add Sire</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"sireDownload.aspx\">Download Sires</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"sirerecords.aspx\">List Sires</a>" +
                    "  </td> </tr>";

                }

                text += " </tbody></table>";
            }



            // Vet Centre
            else if (package == EnterpriseManager.ePackages.VetClinic)
            {
                // VetClinic, FarmSecretary and BeefContractManager share one pattern: a farm
                // selection table, then, once a herd is chosen, a second heading labelled with
                // herdNo over a nested menu.
                text += " <a class=\"subMenu\" href=\"ConsultantHomePage.aspx\">Vet Clinic</a> <br />";

                // Closed at once, unlike the AITechnician and DairyContract tables, because the
                // herd menu below is built as a separate table.
                text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ConsultantHomePage.aspx\">List/Select Farm</a>" +
                "  </td> </tr> </tbody></table>";

                // With HerdID 0 the vet user sees only the Vet Clinic heading and List/Select
                // Farm.
                if (herdNo.Trim() != "Please set")
                {

                    // herdNo is inserted untrimmed and without further encoding, relying on
                    // SetandCheckPackage having encoded it. Every sub-list in this menu is always
                    // expanded, unlike the herd-manager menu further down, which expands a
                    // sub-list only when Area matches.
                    text += " <a class=\"subMenu\" href=\"ConsultantHomePage.aspx\">Herd " + herdNo + "</a> <br />" +

                    " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"herd.aspx\">Herd Mgmt</a>" +
                    " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"herd.aspx\">List Herd</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"AddTags.aspx\">Add tags</a>" +
                    "  </td> </tr> <tr>" +
                    "<tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"dataimport.aspx\">Import data</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditAnimal.aspx?Action=2\">Add animal</a>" +
                    "  </td> </tr> </tbody></table></td></tr><tr>" +
                  "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                  "  <a class=\"subsubMenu\" href=\"GovRegistration.aspx?GovDatabase=BCMS\">APHIS Interface</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                  " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"aphisWrites.aspx\">Registrations</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"aphisReconcile.aspx\">Differences</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"permitbuilder.aspx\">Permit Builder</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"aphisMovements.aspx\">Movements</a>" +
                    "  </td> </tr> </tbody></table></td></tr><tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\"><a class=\"subsubMenu\" href=\"reportMaker.aspx\">QA Reporting</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=1\">Design Report</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=2\">Herd Reg</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=3\">Vet Treats</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=4\">Med Purchases</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=5\">Feed </a>" +
                    "  </td> </tr> </tbody></table> </td></tr><tr>" +
           " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"medical.aspx\">Medicines</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"medical.aspx\">List</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditBatch.aspx?Action=3\">Add</a>" +
                    "  </td> </tr> </tbody></table></td></tr><tr>" +
           " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"VetFertilityStats.aspx\">Vet Analysis</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"VetFertilityStats.aspx\">Vet Stats</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"vetMgmtList.aspx\">Planner</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"bcmList.aspx\">Animal Lists/Reports</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"bcmStats.aspx\">Fertility</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"CellCount.aspx\">Cell Count </a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"MilkTestResults.aspx\">Test Results</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"MilkHerdPerformance.aspx\">Herd Performance</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"MilkGraphicalAnalysis.aspx\">Graph Analysis</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"LoadMilkRecords.aspx\">Milk Records Transfer</a>" +
                    "  </td>" +
                    "  </tr>" +
                    "</tbody></table>"+
                    "  </td>" +
                    " </tr> </tbody></table>";

                }
                    
            }

            // Farm Secretary

            else if (package == EnterpriseManager.ePackages.FarmSecretary)
            {
                // FarmSecretary follows the VetClinic layout with a different set of herd pages.
                text += " <a class=\"subMenu\" href=\"ConsultantHomePage.aspx\">Farm Secretary</a> <br />";

                // Closed straight away, so the herd menu below starts its own table.
                text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ConsultantHomePage.aspx\">List/Select Farm</a>" +
                "  </td> </tr> </tbody></table>";

                // Without a chosen herd only the heading and the farm selection row are shown.
                if (herdNo.Trim() != "Please set")
                {

                    // Herd menu for the chosen farm: herd and tag pages, the GovRegistration and
                    // bcms pages, rule and QA reports, medicines and feedstuff, all expanded
                    // regardless of Area. Tag ordering reuses AddTags.aspx with OrderOnly=1.
                    text += " <a class=\"subMenu\" href=\"ConsultantHomePage.aspx\">Herd " + herdNo + "</a> <br />" +

                    " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"herd.aspx\">Herd Mgmt</a>" +
                    " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"herd.aspx\">List Herd</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"AddTags.aspx\">Add tags</a>" +
                    "  </td> </tr> <tr>" +
                    "<tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"AddTags.aspx?OrderOnly=1\">Order tags</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditAnimal.aspx?Action=2\">Add animal</a>" +
                    "  </td> </tr> </tbody></table></td></tr><tr>" +
           " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"GovRegistration.aspx?GovDatabase=BCMS\">BCMS Interface</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"bcmsMovements.aspx\">Movements</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"bcmsReconcile.aspx\">Differences</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"GovRegistration.aspx?GovDatabase=BCMS\">Registrations</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"passportScanner.aspx\">Scan Passports</a>" +
                    "  </td> </tr> </tbody></table></td></tr><tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\"><a class=\"subsubMenu\" href=\"reportMaker.aspx?Action=6\">Rule Reports</a></tr><tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\"><a class=\"subsubMenu\" href=\"reportMaker.aspx\">QA Reporting</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=1\">Design Report</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=2\">Bovine Herd Register</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=3\">Veterinary Treatments</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=4\">Medical Purchases</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=5\">Feedstuff Records</a>" +
                    "  </td> </tr> </tbody></table> </td></tr><tr>" +
           " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +

                    "  <a class=\"subsubMenu\" href=\"medical.aspx\">Medicines</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"medical.aspx\">List Medicine</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditBatch.aspx?Action=3\">Add Medicine</a>" +
                    "  </td> </tr> </tbody></table></td></tr> " +
                           " <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"feedrecords.aspx\">Feedstuff</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"feedrecords.aspx\">List Feedstuff Records</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditFeedRecord.aspx?Action=3\">Add Feedstuff</a>" +
                    "  </td> </tr> </tbody></table></td></tr>" +
           " </tbody></table>";
                }

            }

            // Beef Contract
            else if (package == EnterpriseManager.ePackages.BeefContractManager)
            {
                // BeefContractManager shows farm-wide links even before a herd is chosen, and its
                // headings point to ContractFarmHomePage rather than ConsultantHomePage.
                text += " <a class=\"subMenu\" href=\"ContractFarmHomePage.aspx\">Contract Farm Manager</a> <br />";

                // The last row passes ConsultantGroup=All to the costings page, while the per-herd
                // Reports link below calls the same page without that value.
                text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ContractFarmHomePage.aspx\">List/Select Farm</a>" +
                "  </td> </tr> " +

                "<tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"RunTrace.aspx\">Run Trace</a>" +
                "  </td> </tr> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"SupplierMap.aspx\">Supplier Map</a>" +
                "  </td> </tr> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"GroupReports.aspx\">Kill Reports</a>" +
                "  </td> </tr> <tr>" +
                 " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"beefPerformance.aspx\">Ani Lists</a>" +
                "  </td> </tr> <tr>" +
 " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"BeefCostings.aspx?ConsultantGroup=All\">Reports</a>" +
                "  </td> </tr>" +
                " </tbody></table>";


                // The per-herd menu is added only once a herd is chosen; the farm-wide table above
                // is already closed.
                if (herdNo.Trim() != "Please set")
                {

                    // Adds import, barcode, herd, medicine, feedstuff, costing and animal-analysis
                    // groups for the chosen herd. The four cost allocation links share one page
                    // and differ only by the StockType or PerAnimal value in the query string.
                    text += " <a class=\"subMenu\" href=\"ContractFarmHomePage.aspx\">Herd " + herdNo + "</a> <br />" +
                    " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +

                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"dataimport.aspx\">Import Data</a></td></tr><tr>" +

                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"abblist.aspx\">Print Barcodes</a></td></tr><tr>" +

                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"herd.aspx\">Herd Mgmt</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"herd.aspx\">List Herd</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"permitbuilder.aspx\">Create Permit</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"aphisMovements.aspx\">Move Animals</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditAnimal.aspx?Action=2\">Add animal</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditSireStock.aspx?Action=3\">Add Sire Stock</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"sireDownload.aspx\">Auto Download Sires</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"sirerecords.aspx\">List Sire Stock</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=1\">QA Report</a>" +
                    "  </td> </tr> </tbody></table></td></tr> <tr>" +

           " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"medical.aspx\">Medicines</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"medical.aspx\">List Medicine</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditBatch.aspx?Action=3\">Add Medicine</a>" +
                    "  </td> </tr> </tbody></table></td></tr> <tr>" +


                           " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubMenu\" href=\"feedrecords.aspx\">Feedstuff</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"feedrecords.aspx\">List Feedstuff Records</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditFeedRecord.aspx?Action=3\">Add Feedstuff</a>" +
                    "  </td> </tr> </tbody></table></td></tr>" +

          "<tr>" +

           " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"CostManagement.aspx\">Beef Costings</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"BeefCostings.aspx\">Reports</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"beefStats.aspx\">Statistics</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"CostManagement.aspx\">Cost Mgmt</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditCost.aspx?Action=3&StockType=FeedStuff\">Allocate Feed</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditCost.aspx?Action=3&StockType=Medicine\">Allocate Med</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditCost.aspx?Action=3&\">Allocate Ord</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditCost.aspx?Action=3&PerAnimal=1\">Allocate Animal</a>" +
                    "  </td> </tr> " +
                    " </tbody> </table>" +
                    "  </td>" +
                    " </tr>"+
          "<tr>" +

          " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"beefPerformance.aspx\">Animal Analysis</a> <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                    " <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"beefPerformance.aspx\">Reports</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"beefList.aspx\">Live Herd</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"beefPurchase.aspx\">View/Edit Animal</a>" +
                    "  </td> </tr>" +
                    
                    "<tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"batchUpdateBeef.aspx\">Batch Update</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"weightGraphicalAnalysis.aspx\">Weigh Reports</a>" +
                    "  </td> </tr> " +
                    " </tbody> </table>" +
                    "  </td>" +
                    " </tr>"+
                    "</tbody></table>";
                }

            }

            // NI Abattoir
             else if (package == EnterpriseManager.ePackages.NIAbattoirCPR)
             {
                 // NIAbattoirCPR menus depend on the AbattoirManager plug-in: with it the user
                 // gets an Abattoir Mgr group followed by a separate Sheep group, without it a
                 // single sheep abattoir group. No herd label is used in either case.
                 if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.AbattoirManager) == true)
                 {
                     // The Bills, Cattle List and Sheep List links share KilledAnimals.aspx,
                     // chosen by Type; the final EID Data Transfer cell is left open so the
                     // optional sub-table can sit inside it.
                     text += " <a class=\"subMenu\" href=\"ContractFarmHomePage.aspx\">Abattoir Mgr</a> <br />" +
                     " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                     " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"ContractFarmHomePage.aspx\">Customer Mgr</a>" +
                     "  </td> </tr> <tr>" +
                     " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"KilledAnimals.aspx?Type=Bill\">Bills</a>" +
                     "  </td> </tr> <tr>" +
                     " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"CarcassPricingGrid.aspx\">Pricing Grid</a>" +
                     "  </td> </tr> <tr>" +
                     " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"KilledAnimals.aspx?Type=Cattle\">Cattle List</a>" +
                     "  </td> </tr><tr>" +
                     " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"KilledAnimals.aspx?Type=Sheep\">Sheep List</a>" +
                     "  </td> </tr><tr><td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "  <a class=\"subsubMenu\" href=\"Syncwithreaderinstall.aspx\">EID Data Transfer</a>";


                     // Expanded only on the DataImport area, the same test every EID transfer
                     // entry in this control uses.
                     if (area == eCurrentArea.DataImport)
                     {


                         text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                         " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                         "      <a class=\"subsubsubMenu\" href=\"Syncwithreaderinstall.aspx\">Data Transfer</a>" +
                         "  </td> </tr> <tr>" +
                         " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                         "      <a class=\"subsubsubMenu\" href=\"EidReaderWrites.aspx\">Logs</a>" +
                         "  </td> </tr> </tbody> </table>";
                     }
                     // Closes the first group, then starts the Sheep heading that follows it.
                     text += "  </td>" +
                     "  </tr>" +
                     "</tbody></table>" +
                 
                    " <a class=\"subMenu\" href=\"ContractFarmHomePage.aspx\">Sheep</a> <br />";

                     // The Sheep group's table is left open here; the shared closing after the
                     // else ends it.
                     text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"SheepMovement.aspx?Type=Abattoir\">Move In</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"ListSheepMovements.aspx?Type=AbattoirLairage\">Lairage List</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"ListSheepMovements.aspx?Type=Abattoir\">Abattoir List</a>" +
                    "  </td> </tr> ";
                 }
                 else
                 {
                     // Without the plug-in the heading links to the outbound sheep movement page.
                     text += " <a class=\"subMenu\" href=\"SheepMovement.aspx?Type=Out\">Sheep Abattoir Manager</a> <br />";


                     // Customers, movement lists and EID transfer share one table, with the last
                     // cell left open for the optional sub-table.
                     text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                     " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"ContractFarmHomePage.aspx\">Manage Customers</a>" +
                     "  </td> </tr> <tr>" +
                     " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"SheepMovement.aspx?Type=Abattoir\">Move In</a>" +
                     "  </td> </tr> <tr>" +
                     " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"ListSheepMovements.aspx?Type=AbattoirLairage\">List Moves To Lairage</a>" +
                     "  </td> </tr> <tr>" +
                     " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"ListSheepMovements.aspx?Type=Abattoir\">List Moves To Abattoir</a>" +
                     "  </td> </tr> <tr><td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                     "      <a class=\"subsubMenu\" href=\"Syncwithreaderinstall.aspx\">EID Data Transfer</a>";

                     // Same DataImport expansion as in the plug-in branch.
                     if (area == eCurrentArea.DataImport)
                     {
                         text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                         " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                         "      <a class=\"subsubsubMenu\" href=\"Syncwithreaderinstall.aspx\">Data Transfer</a>" +
                         "  </td> </tr> <tr>" +
                         " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                         "      <a class=\"subsubsubMenu\" href=\"EidReaderWrites.aspx\">Logs</a>" +
                         "  </td> </tr> </tbody> </table>";
                     }
                 }
                     // Runs after either branch and closes the cell, row and table that branch
                     // left open.
                     text += "  </td>" +
                     "  </tr>" +
                     "</tbody></table>";
             }
            // Sheep Mart Manager and SCC
            else if (package == EnterpriseManager.ePackages.SheepMartManager)
            {
                // pilot hides the lot allocation and lot list links; additional becomes the first
                // word of the heading.
                bool pilot = false;
                string additional = "Sheep Mart"; 
                // The SCC plug-in both relabels the heading and sets pilot.
                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.SCC) == true)
                {
                    pilot = true;
                    additional = "SCC";
                }
                // EAC changes only the label and is tested second, so it decides the label: with
                // both plug-ins the heading reads EAC Manager while pilot stays true from the SCC
                // test.
                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.EAC) == true)
                {
                   
                    additional = "EAC";
                }
                // Examples: no plug-in gives Sheep Mart Manager, SCC alone gives SCC Manager, EAC
                // alone gives EAC Manager with every lot link shown.
                text += " <a class=\"subMenu\" href=\"SheepMovement.aspx?Type=Out\">" + additional + " Manager</a> <br />";


                // Move In here uses Type=Presented, whereas the abattoir Move In uses
                // Type=Abattoir on the same page.
                text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ContractFarmHomePage.aspx\">Manage Customers</a>" +
                "  </td> </tr> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"SheepMovement.aspx?Type=Presented\">Move In</a>" +
                "  </td> </tr>";

                // Lot allocation (Type=In) is shown only when pilot is false, that is without the
                // SCC plug-in.
                if (pilot == false)
                {
                    text += " <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubMenu\" href=\"SheepMovement.aspx?Type=In\">Allocate Lot</a>" +
                        "  </td> </tr>";
                }

                text += " <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"SheepMovement.aspx?Type=Out\">Move Out</a>" +
                "  </td> </tr> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ListSheepMovements.aspx?Type=Presented\">List Moves In</a>" +
                "  </td> </tr>";

                // The lot list is hidden under the same condition as Allocate Lot, so both lot
                // links appear or vanish together.
                if (pilot == false)
                {
                    text += " <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubMenu\" href=\"ListSheepMovements.aspx?Type=In\">List Lots</a>" +
                        "  </td> </tr>";
                }

                // The EID Data Transfer cell is left open for the optional sub-table, then closed
                // after the if.
                text += " <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ListSheepMovements.aspx?Type=Out\">List Moves Out</a>" +
                "  </td> </tr> " +
                " <tr>" +
                "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"Syncwithreaderinstall.aspx\">EID Data Transfer</a>";
                if (area == eCurrentArea.DataImport)
                {
                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"Syncwithreaderinstall.aspx\">Data Transfer</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EidReaderWrites.aspx\">Logs</a>" +
                    "  </td> </tr> </tbody> </table>";
                }
                text += "  </td>" +
                "  </tr>" +
                "</tbody></table>";

            }

            /***************************************************************************************************
             * FIELD RECORDS PLUG-IN
             **************************************************************************************************/

            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.FieldRecords) == true)
            {
                // The Field Records group depends only on the FieldRecords plug-in, so it is
                // appended after whatever package block ran, for any package. Each of its four
                // sub-headings leaves its cell open, adds a sub-table only when Area matches, then
                // closes the cell and opens the next row.
                text += " <a class=\"subMenu\" href=\"FieldRecords.aspx\">Field Records</a> <br />" +
                " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"quickPastureMonitor.aspx\">Pasture Monitor</a>";

                // Pasture links expand on PastureMonitor; the Add Field link in this list passes
                // From=PM, unlike the one under Field Management.
                if (area == eCurrentArea.PastureMonitor)
                {

                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditFieldRecord.aspx?Action=3&From=PM\">Add Field</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"fieldInspection.aspx?Action=List\">Walk Report & Feed Wedge</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"fieldInspection.aspx?Action=Fields\">Growth Report</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"feedbudget.aspx\">Feed Budget</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"fieldInspection.aspx\">Record Walk</a>" +
                    "  </td> </tr> </tbody></table>";
                }

                text += "  </td>" +
                " </tr> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"FieldRecords.aspx\">Field Management</a>";

                // Expands on FieldRecords with field and compliance pages; ComplianceType chooses
                // fertiliser or livestock manure on one compliance page.
                if (area == eCurrentArea.FieldRecords)
                {

                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"FieldRecords.aspx\">List Fields</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditFieldRecord.aspx?Action=3\">Add Field</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"NitratesCompliance.aspx?ComplianceType=NitrogenFertiliser\">Fertiliser Compliance</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"NitratesCompliance.aspx?ComplianceType=LivestockManure\">Livestock N Production</a>" +
                    "  </td> </tr> </tbody></table>";
                }
                text += "  </td>" +
                " </tr> <tr>" +

                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ApplicationStock.aspx\">Application Stock</a>";

                // Expands on FieldStock; the three add links share one page and differ only by
                // Type.
                if (area == eCurrentArea.FieldStock)
                {
                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"ApplicationStock.aspx\">List Stock</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditApplicationStock.aspx?Action=3&Type=Spray\">Add Spray</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditApplicationStock.aspx?Action=3&Type=Fertiliser\">Add Fertiliser</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditApplicationStock.aspx?Action=3&Type=Lime\">Add Lime</a>" +
                    "  </td> </tr> </tbody></table>";
                }
                text += "  </td>" +
                " </tr> <tr>" +

                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"NutrientMovement.aspx\">Import/Exports</a>";

                // Expands on ManureMovement; on the same page Action=2 adds an import and Action=1
                // an export.
                if (area == eCurrentArea.ManureMovement)
                {
                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"NutrientMovement.aspx\">List</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"NutrientMovement.aspx?Action=2\">Add Import</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"NutrientMovement.aspx?Action=1\">Add Export</a>" +
                    "  </td> </tr> </tbody></table>";
                }
                // Closes the last sub-heading cell and the group's table.
                text += "  </td>" +
                " </tr> </tbody></table>";
            }

            /***************************************************************************************************
             * ACCOUNTS PLUG-IN
             **************************************************************************************************/

            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.Accounts) == true)
            {
                // The Accounts group depends only on the Accounts plug-in, whatever the package.
                text += " <a class=\"subMenu\" href=\"ChartOfAccounts.aspx\">Accounts</a> <br />" +
                " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                "      <a class=\"subsubMenu\" href=\"ChartOfAccounts.aspx\">Accounts</a>";

                // Expanded on the Accounts area. The ledger page serves both bills and invoices,
                // chosen by Type, and an Action value marks the add links.
                if (area == eCurrentArea.Accounts)
                {
                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"ChartOfAccounts.aspx\">Chart of Accounts</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"AccountsLedgerEntry.aspx?Action=AddBill&Type=Bill\">Add Bill</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"AccountsLedgerEntry.aspx?Action=AddInvoice&Type=Invoice\">Add Invoice</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"AccountsLedgerEntry.aspx?Type=Bill\">List Bills</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"AccountsLedgerEntry.aspx?Type=Invoice\">List Invoices</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"AccountsReports.aspx?Type=Invoice\">Reports</a>" +
                    "  </td> </tr> </tbody></table>";
                }

                text += " </tbody></table>";
            }

            // The herd-manager menu is built only for packages outside this list of nine, such as
            // HerdManager, GBHerdManager, NIHerdManager, SheepManager and the dairy packages; the
            // consultant and trade packages handled above never reach it.
            if (package != EnterpriseManager.ePackages.Community &&
                package != EnterpriseManager.ePackages.VetClinic &&
                package != EnterpriseManager.ePackages.MilkRecorder &&
                package != EnterpriseManager.ePackages.SheepMartManager &&
                package != EnterpriseManager.ePackages.AITechnician &&
                package != EnterpriseManager.ePackages.DairyContract &&
                package != EnterpriseManager.ePackages.NIAbattoirCPR &&
                package != EnterpriseManager.ePackages.FarmSecretary &&
                package != EnterpriseManager.ePackages.BeefContractManager)
            {
                // pageTitle names the animal group in headings: Herd by default, Flock for
                // SheepManager unless GoatMilker is present.
                string pageTitle = "Herd";
                if (package == EnterpriseManager.ePackages.SheepManager )
                {
                    // So a SheepManager enterprise with GoatMilker keeps Herd Manager, while one
                    // without it shows Flock Manager.
                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.GoatMilker) == false)
                    {
                        pageTitle = "Flock";
                    }
                }

                // Opens the group table and its first row; the sheep and cattle branches below
                // each fill that row's cell.
                text += " <a class=\"subMenu\" href=\"Herd.aspx\">" + pageTitle + " Manager</a> <br />" +
                " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>";



                //*************************************************
                // Herd/Flock Management
                if (package == EnterpriseManager.ePackages.SheepManager)
                {

                    // For sheep the first sub-heading links to the sheep report page with Action=6
                    // and repeats pageTitle as its label.
                    text += "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"SheepReportMaker.aspx?Action=6\">" + pageTitle + " Manager</a>";


                    // Both sheep sub-lists expand on the HerdManager area. The batch movement,
                    // birth and death links use Unique=0, while the individual links further down
                    // call the same page with Unique=1.
                    if (area == eCurrentArea.HerdManager)
                    {

                        text += "<table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"AddSheep.aspx?Type=In&Unique=0\">Batch Move On</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"AddSheep.aspx?Type=Birth&Unique=0\">Batch Birth</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"AddSheep.aspx?Type=Out&Unique=0\">Batch Move Off</a>" +
                        "  </td> </tr> <tr>" +
                        "<tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"AddSheep.aspx?Type=Death&Unique=0\">Batch Death</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"EditMedical.aspx?Action=4\">" + pageTitle + " Treat</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"GroupManagement.aspx\">Group Mgr</a>" +
                        "  </td> </tr> </tbody></table>";

                    }

                    // Closes the row started under the heading and opens one for individual
                    // management.
                    text += "</tr><tr>" +
                    "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"herd.aspx\">Individual Mgmt</a>";

                    if (area == eCurrentArea.HerdManager)
                    {

                        text += "<table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"herd.aspx\">Individual Mgmt</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"AddSheep.aspx?Type=In&Unique=1\">Move On</a>" +
                        "  </td> </tr>";
                        // Without GoatMilker the list offers Add Birth and Ewe Fertility; with it
                        // only Goat Fertility, which points at the same fertility page.
                        if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.GoatMilker) == false)
                        {
                            text += " <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"AddSheep.aspx?Type=Birth&Unique=1\">Add Birth</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"bcmSheepList.aspx\">Ewe Fertility</a>" +
                            "  </td> </tr>";
                        }
                        else
                        {
                            text += " <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"bcmSheepList.aspx\">Goat Fertility</a>" +
                            "  </td> </tr>";
                        }
                        // The batch manager and marked-for-move links close both variants, and
                        // then the sub-table ends.
                        text += " <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"Herd.aspx?Entry=Batch\">Batch Manager</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"premovement.aspx\">Marked for Move</a>" +
                        "  </td> </tr> </tbody></table>";
                    }
                }
                else
                {

                    // Cattle and dairy packages get a single Herd Manager sub-heading in place of
                    // the two sheep ones.
                    text += "  <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubMenu\" href=\"herd.aspx\">Herd Manager</a>";

                    // Expanded on the HerdManager area with listing, tagging, animal, invoice,
                    // group and re-add pages.
                    if (area == eCurrentArea.HerdManager)
                    {

                        text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"herd.aspx\">List herd</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"AddTags.aspx\">Add tags</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"AddTags.aspx?OrderOnly=1\">Order tags</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"EditAnimal.aspx?Action=2\">Add animal</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"InvoiceReader.aspx\">Parse invoice</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"GroupManagement.aspx\">Group Mgr</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"ReAddAnimal.aspx\">Readd animal</a>" +
                        "  </td> </tr>";

                        // PDA
                        if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.PDA))
                        {

                            // PDA Control joins the expanded list only with the PDA plug-in.
                            text += " <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"MobileWrites.aspx\">PDA Control</a>" +
                            "  </td> </tr>";

                        }

                        text += " </tbody></table>";

                    }


                }
                // Closes the herd-management cell, row and table for both the sheep and the cattle
                // branch.
                text += "  </td>" +
                " </tr>" +
                "</tbody></table>";

                // With multiHerd 1, SetandCheckPackage has set herdNo to the encoded herd label or
                // Please set; both links go to the herd change page.
                if (multiHerd == 1)
                {
                    text += "<table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"><tbody>" +
                   " <tr><td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                   "    <a class=\"subsubMenu\" href=\"changeHerd.aspx\">Herd " + herdNo + "</a>" +
                   " </td> " +
                   " </tr> <tr><td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                   "    <a class=\"subsubMenu\" href=\"changeHerd.aspx\">Change Herd</a>" +
                   " </td> " +
                   " </tr></tbody> " +
                    " </table>";

                }

                //*****************************
                // APHIS
                if (package == EnterpriseManager.ePackages.NIHerdManager || package == EnterpriseManager.ePackages.NIDairyHerdManager)
                {
                    // NIHerdManager and NIDairyHerdManager get the AphisWrites interface,
                    // GBHerdManager and GBDairyHerdManager the GovRegistration interface; other
                    // packages reaching this block get neither.
                    text += "<table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"><tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "    <a class=\"subsubMenu\" href=\"AphisWrites.aspx\">APHIS Interface</a>";

                    // APHIS Menu Items
                    if (area == eCurrentArea.HerdAphis)
                    {

                        // Expanded only on HerdAphis.
                        text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"aphisWrites.aspx\">Registrations</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"aphisReconcile.aspx\">Differences</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"permitbuilder.aspx\">Permit Builder</a>" +
                        "  </td> </tr> <tr>" +
                       
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"aphisMovements.aspx\">Movements</a>" +
                        "  </td> </tr> </tbody></table>";

                    }
                    text += " </td>" +
                    "  </tr></tbody>" +
                    "  </table>";
                }
                else if (package == EnterpriseManager.ePackages.GBHerdManager || package == EnterpriseManager.ePackages.GBDairyHerdManager)
                {

                    text += "<table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"><tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "    <a class=\"subsubMenu\" href=\"GovRegistration.aspx?GovDatabase=BCMS\">BCMS Interface</a>";

                    // BCMS Menu Items
                    if (area == eCurrentArea.HerdBcms)
                    {

                        // Expanded only on HerdBcms; it adds a passport scanner and a pre-movement
                        // page that the NI list lacks.
                        text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"bcmsMovements.aspx\">Movements</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"GovRegistration.aspx?GovDatabase=BCMS\">Registrations</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"bcmsReconcile.aspx\">Differences</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"passportScanner.aspx\">Scan Passports</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"premovement.aspx\">Pre Moves</a>" +
                        "  </td> </tr> </tbody></table>";
                    }

                    text += " </td>" +
                    "  </tr></tbody>" +
                    "  </table>";
                }

                //**********************************************
                // Veterinary Centre
                text += "<table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> " +
                " <tbody> " +
                " <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +

                "  <a class=\"subsubMenu\" href=\"medical.aspx\">Veterinary Centre</a>";

                // Each of the next three groups is a one-row table shown in this block for every
                // package, expanding on HerdVet, HerdFeed and RuleReports in turn.
                if (area == eCurrentArea.HerdVet)
                {

                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"medical.aspx\">List Vet Medicine</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditBatch.aspx?Action=3\">Add Vet Medicine</a>" +
                    "  </td> </tr> </tbody></table>";
                }

                // Closes the Veterinary Centre cell and its table before the feed group starts its
                // own.
                text += " </td> " +
                "  </tr></tbody> " +
                "</table>";

                //******************************************
                // Feed Allocation
                text += "<table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> " +
                " <tbody> " +
                " <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +

                "  <a class=\"subsubMenu\" href=\"feedrecords.aspx\">Feedstuff Records</a>";
                if (area == eCurrentArea.HerdFeed)
                {

                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"feedrecords.aspx\">List Feedstuff Records</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"EditFeedRecord.aspx?Action=3\">Add Feedstuff</a>" +
                    "  </td> </tr> </tbody></table>";
                }

                // Closes the feedstuff cell and table.
                text += " </td> " +
                "  </tr></tbody> " +
                "</table>";

                //**********************************************
                // Rule Reports
                text += "<table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> " +
                " <tbody> " +
                " <tr>" +
                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +

                "  <a class=\"subsubMenu\" href=\"reportMaker.aspx?Action=6\">Rule Reports</a>";

                // Rule reports use Action=6 for animals and Action=7 for treatments on the report
                // page.
                if (area == eCurrentArea.RuleReports)
                {

                    text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=6\">Animals</a>" +
                    "  </td> </tr> <tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=7\">Treatments</a>" +
                    "  </td> </tr> </tbody></table>";
                }

                text += " </td> " +
                "  </tr></tbody> " +
                "</table>";

                //***********************
                // QA Reporting
                text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\">" +
                        " <tbody>" +
                        " <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">";
                // QA Reporting points at the sheep report page for SheepManager and at the cattle
                // report page otherwise; both lists expand on HerdQa.
                if (package == EnterpriseManager.ePackages.SheepManager )
                {
                    text += "<a class=\"subsubMenu\" href=\"sheepreportMaker.aspx\">QA Reporting</a>";

                    if (area == eCurrentArea.HerdQa)
                    {

                        // The sheep list has no Action=2 entry, which the cattle list uses for the
                        // herd register.
                        text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"sheepreportMaker.aspx?Action=1\">Design Report</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"sheepreportMaker.aspx?Action=3\">Veterinary Treatments</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"sheepreportMaker.aspx?Action=4\">Medical Purchases</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"sheepreportMaker.aspx?Action=5\">Feedstuff Records</a>" +
                        "  </td> </tr> </tbody></table>";
                    }

                    // Data Import follows QA Reporting in the same cell after a line break,
                    // whether or not the list expanded.
                    text += "</br><a class=\"subsubMenu\" href=\"dataimport.aspx\">Data Import</a>";

                }
                else
                {
                    // Cattle specific
                    text += "<a class=\"subsubMenu\" href=\"reportMaker.aspx\">QA Reporting</a>";
                    if (area == eCurrentArea.HerdQa)
                    {

                        text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=1\">Design Report</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=2\">Bovine Herd Register</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=3\">Veterinary Treatments</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=4\">Medical Purchases</a>" +
                        "  </td> </tr> <tr>" +
                        " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubsubMenu\" href=\"reportMaker.aspx?Action=5\">Feedstuff Records</a>" +
                        "  </td> </tr> </tbody></table>";
                    }
                    text += "</br><a class=\"subsubMenu\" href=\"dataimport.aspx\">Data Import</a>";

                }
                // Closes the QA cell and its table for both branches.
                text += " </td></tr></tbody> " +
                "</table>";

                //***********************************************
                // Dairy, beef and sheep managers

                string printMilked = "Milk";
                // These defaults fill the production heading and the performance labels; the
                // BeefManager checks below can replace them.
                string printHerd = "Herd";
                string printDam = "Dam";
                string printSire = "Sire";

                // The production group is built for the three dairy packages and for any package
                // in this block with the BeefManager plug-in; others, such as a SheepManager
                // without BeefManager, end after the QA group.
                if (package == EnterpriseManager.ePackages.DairyHerdManager
                    || package == EnterpriseManager.ePackages.NIDairyHerdManager
                     || package == EnterpriseManager.ePackages.GBDairyHerdManager
                                            || UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.BeefManager) == true)
                {
                    // The heading word is resolved this way: a dairy package without BeefManager
                    // keeps Milk; any non-sheep package with BeefManager, dairy included, gets
                    // Beef; SheepManager with BeefManager gets Goat under GoatMilker and otherwise
                    // Sheep, with Flock, Ewe and Ram in the performance labels.
                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.BeefManager) == true)
                    {
                        if (package == EnterpriseManager.ePackages.SheepManager)
                        {
                            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.GoatMilker) == true)
                            {
                                // Goat milkers change only the heading word; the performance
                                // labels keep Herd, Dam and Sire.
                                printMilked = "Goat";

                            }
                            else
                            {
                                printMilked = "Sheep";
                                printHerd = "Flock";
                                printDam = "Ewe";
                                printSire = "Ram";
                            }
                        }
                        else
                        {
                            printMilked = "Beef";
                        }
                    }
                    // The heading points to #, so clicking it stays on the current page; the table
                    // opened here holds every sub-group below.
                    text += " <a class=\"subMenu\" href=\"#\">" + printMilked + " Manager</a> <br />" +
                    " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> " +
                    " <tbody>";


                    // Genetics, yield and breed-cycle sub-groups are offered to the dairy packages
                    // and to any package reaching this group with GoatMilker.
                    if (package == EnterpriseManager.ePackages.DairyHerdManager ||
                        package == EnterpriseManager.ePackages.GBDairyHerdManager ||
                        package == EnterpriseManager.ePackages.NIDairyHerdManager ||
                        UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.GoatMilker) == true)
                    {
                        // LIC genetics Menu
                        if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.SemenStock) == true &&
                            UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.LicGenetics) == true)
                        {
                            // Needs both SemenStock and LicGenetics. Its sub-list expands on the
                            // Pedigree area, the same area that expands Pedigree Breeder further
                            // down.
                            text += "  <tr>" +
                            "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubMenu\" href=\"Inbreeding.aspx\">LIC Genetics</a>";

                            if (area == eCurrentArea.Pedigree)
                            {
                                text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"EditSireStock.aspx?Action=3\">Add Semen Stock</a>" +
                                "  </td> </tr> <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"sireDownload.aspx\">Download Sires</a>" +
                                "  </td> </tr> <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"sirerecords.aspx\">List Semen Stock</a>" +
                                "  </td> </tr> <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"Inbreeding.aspx\">In Breeding</a>" +
                                "  </td> </tr>" +
                                " <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"breedingworth.aspx\">Breeding Worth</a>" +
                                "  </td> </tr> " +
                        
                                " </tbody> </table>";
                            }

                            // Closes the genetics cell and row whether or not its sub-list
                            // expanded.
                            text += "  </td>" +
                            "  </tr>";
                        }


                        // Milk Yield Management
                        if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.BeefManager) == false ||
                            UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.GoatMilker) == true)
                        {
                            // Yield Management is skipped only when BeefManager is present without
                            // GoatMilker: a dairy package with BeefManager alone loses this row,
                            // while one with both plug-ins keeps it.
                            text +=
                            "  <tr>" +
                            "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubMenu\" href=\"batchMilkRecord.aspx\">Yield Management</a>";

                            // Expands on MilkYieldManagement; Record New reuses the yield page
                            // with Action=1.
                            if (area == eCurrentArea.MilkYieldManagement)
                            {
                                text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"batchMilkRecord.aspx\">View/Update</a>" +
                                "  </td> </tr> <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"batchMilkRecord.aspx?Action=1\">Record New</a>" +
                                "  </td> </tr> <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"yieldGraphicalAnalysis.aspx\">Graphical Analysis</a>" +
                                "  </td> </tr></tbody></table>";
                            }

                            text += "  </td>" +
                            "  </tr>";
                        }


                        // Breed Cycle Management
                        string cows = "cows";
                        // The add and remove labels read cows by default and goats under
                        // GoatMilker, for example Add goats.
                        if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.GoatMilker) == true)
                        {
                            cows = "goats";
                        }
                        // Breed Cycle Manager appears for every package inside this dairy-or-goat
                        // branch; its cell stays open for the sub-list.
                        text += "  <tr>" +
                        "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubMenu\" href=\"bcmMgmtList.aspx\">Breed Cycle Manager</a>";

                        // Expands on MilkBcm with ten links, then optional entries below before
                        // the sub-table closes.
                        if (area == eCurrentArea.MilkBcm)
                        {
                            text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"bcmHerd.aspx?Action=1\">Add " + cows + "</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"bcmHerd.aspx?Action=2\">Remove " + cows + "</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"batchBirth.aspx\">Batch Birth</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"batchScan.aspx\">Batch Scan</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"bcmMain.aspx\">Calendar</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"bcmList.aspx\">Animal Lists/Reports</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"editBcmSettings.aspx\">Settings</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"bcmMgmtList.aspx\">Work Planner</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"VetFertilityStats.aspx\">Vet Analysis</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"bcmStats.aspx\">Statistics</a>" +
                            "  </td> </tr>";

                            // Only NIDairyHerdManager gets the fertility benchmarking link.
                            if (package == EnterpriseManager.ePackages.NIDairyHerdManager)
                            {
                                text += " <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"DardFertility.aspx\">DARD Fertility Benchmarking</a>" +
                                "  </td> </tr>";
                            }


                            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.SemenStock) == true)
                            {
                                // The three semen links appear here only when neither
                                // HolsteinRegistration nor LicGenetics is present, because each of
                                // those plug-ins, together with SemenStock, brings its own group
                                // carrying the same three links.
                                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.HolsteinRegistration) == false &&
                                    UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.LicGenetics) == false)
                                {
                                    text += " <tr>" +
                                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                    "      <a class=\"subsubsubMenu\" href=\"SireDownload.aspx\">Download sires</a>" +
                                    "  </td> </tr> <tr>" +
                                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                    "      <a class=\"subsubsubMenu\" href=\"EditSireStock.aspx?Action=3\">Add Semen Stock</a>" +
                                    "  </td> </tr> <tr>" +
                                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                    "      <a class=\"subsubsubMenu\" href=\"sirerecords.aspx\">List Semen Stock</a>" +
                                    "  </td> </tr>";
                                }
                            }

                            // Closes the breed-cycle sub-table, which exists only when the area
                            // matched.
                            text += " </tbody></table>";
                        }

                        // Closes the Breed Cycle Manager cell and row in every case.
                        text += "  </td>" +
                        "  </tr>";
                    }




                    // Beef tools need the BeefManager plug-in and a user without the ReadOnly
                    // role; read-only users see neither EID Data Transfer nor Performance Manager.
                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.BeefManager) == true  && 
                        !UserManager.User.CheckForRole(userID, UserManager.eRoles.ReadOnly) )
                    {

                         

                        // Data Import
                        text += "  <tr>" +
                        "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubMenu\" href=\"Syncwithreaderinstall.aspx\">EID Data Transfer</a>";

                        // Besides transfer and logs, this expansion adds an EID lists page that
                        // the other EID entries do not offer.
                        if (area == eCurrentArea.DataImport)
                        {

                            text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"Syncwithreaderinstall.aspx\">Data Transfer</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"EidReaderWrites.aspx\">Logs</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"EIDSettings.aspx\">Lists</a>" +
                            "  </td> </tr> </tbody> </table>";
                        }

                        // Closes the EID cell and row for both outcomes of the area test.
                        text += "  </td>" +
                        "  </tr>";



                        // Beef Performance Management
                        text += "  <tr>" +
                            "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubMenu\" href=\"beefStats.aspx\">Performance Manager</a>";

                        // Expanded on the BeefManager area. Labels take the words chosen earlier,
                        // so a sheep flock shows Flock Perform, Ewe Perform and Ram Perform, and
                        // the dam and sire entries share one page selected by Type.
                        if (area == eCurrentArea.BeefManager)
                        {
                            text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"beefStats.aspx\">" + printHerd + " Perform</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"beefPerformance.aspx\">Animal Perform</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"beefDamPerformance.aspx?Type=Dam\">" + printDam + " Perform</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"beefDamPerformance.aspx?Type=Sire\">" + printSire + " Perform</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"beefList.aspx\">Live Reports</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"weightGraphicalAnalysis.aspx\">Weigh Reports</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"beefCostings.aspx?Costs=No\">Sale Reports</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"beefPurchase.aspx\">View/Edit Animal</a>" +
                            "  </td> </tr>"+
                    
               "<tr>" +
                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                    "  <a class=\"subsubsubMenu\" href=\"abblist.aspx\">Print Barcodes</a></td></tr><tr>" +

                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"batchUpdateBeef.aspx\">Batch Update</a>" +
                            "  </td> <tr>" +
                           
                             " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "  <a class=\"subsubsubMenu\" href=\"loadBeefEvents.aspx\">Download Kill Info</a>" +
                            "  </td> </tr>";

                            // Purchase Locations needs the PurchaseAnalysis plug-in.
                            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.PurchaseAnalysis) == true)
                            {
                                text += " <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "  <a class=\"subsubsubMenu\" href=\"PurchaseAnalysis.aspx\">Purchase Locations</a>" +
                                "  </td> </tr>";
                            }

                            // Sire stock links are added for the three cattle herd packages with
                            // SemenStock; dairy packages get their semen links from the
                            // breed-cycle, genetics or pedigree groups instead, and SheepManager
                            // gets none here.
                            if (package == EnterpriseManager.ePackages.HerdManager || 
                                    package == EnterpriseManager.ePackages.GBHerdManager|| 
                                    package == EnterpriseManager.ePackages.NIHerdManager)
                            {

                                if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.SemenStock) == true)
                                {
                                    text += " <tr>" +
                                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                    "      <a class=\"subsubsubMenu\" href=\"EditSireStock.aspx?Action=3\">Add Sire Stock</a>" +
                                    "  </td> </tr> <tr>" +
                                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                    "      <a class=\"subsubsubMenu\" href=\"sireDownload.aspx\">Auto Download Sires</a>" +
                                    "  </td> </tr> <tr>" +
                                    " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                    "      <a class=\"subsubsubMenu\" href=\"sirerecords.aspx\">List Sire Stock</a>" +
                                    "  </td> </tr>";
                                }
                            }

                            // Closes the performance sub-table; the next statement closes the
                            // Performance Manager cell for both outcomes.
                            text += "  </tbody> </table>";
                        }

                        // Runs whether or not the performance list expanded, keeping the rows of
                        // the production table balanced.
                        text += "  </td>" +
                        "  </tr>";

                    }


                    // Pedigree Breeder
                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.SemenStock) == true  &&
                        UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.HolsteinRegistration) == true)
                    {

                        // Pedigree Breeder needs SemenStock and HolsteinRegistration and does not
                        // depend on BeefManager or the dairy test; it expands on the Pedigree
                        // area.
                        text += "  <tr>" +
                        "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubMenu\" href=\"ExternalRegistration.aspx\">Pedigree Breeder</a>";

                        if (area == eCurrentArea.Pedigree)
                        {
                            text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"EditSireStock.aspx?Action=3\">Add Semen Stock</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"sireDownload.aspx\">Download Sires</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"sirerecords.aspx\">List Semen Stock</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"pedigreeHerd.aspx\">Pedigree Herd</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"ExternalRegistration.aspx\">External Registration</a>" +
                            "  </td> </tr> " +
                            " </tbody> </table>";

                        }

                        // Closes the Pedigree Breeder cell and row.
                        text += "  </td>" +
                        "  </tr>";
                    }



                    // Milk Recording
                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.MilkRecords) == true)
                    {

                        // Milk Records needs the MilkRecords plug-in and expands on the
                        // MilkRecords area.
                        text += "  <tr>" +
                        "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubMenu\" href=\"MilkHerdPerformance.aspx\">Milk Records</a>";

                        if (area == eCurrentArea.MilkRecords)
                        {

                            text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"LoadMilkRecords.aspx\">Data Transfer</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"CellCount.aspx\">Cell Count Reports</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"MilkTestResults.aspx\">Test Results</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"MilkHerdPerformance.aspx\">Herd Performance</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"MilkGraphicalAnalysis.aspx\">Graphical Analysis</a>" +
                            "  </td> </tr> " +
                            " </tbody> </table>";

                        }

                        // Closes the Milk Records cell and row.
                        text += "  </td>" +
                        "  </tr>";
                    }



                    // Beef Costing
                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.BeefCostings) == true)
                    {
                        // Beef Costings needs the BeefCostings plug-in and expands on the
                        // BeefCostings area; the cost links share one page and differ only by the
                        // PerAnimal query value.
                        text += "  <tr>" +
                        "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubMenu\" href=\"CostManagement.aspx\">Beef Costings</a>";

                        if (area == eCurrentArea.BeefCostings)
                        {
                            text += " <table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\" border=\"0\"> <tbody> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"BeefCostings.aspx\">Reports</a>" +
                            "  </td> </tr> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"EditCost.aspx?Action=3&PerAnimal=1\">Allocate Animal Cost</a>" +
                            "  </td> </tr> " +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"EditCost.aspx?Action=3&\">Add Herd Cost</a>" +
                            "  </td> <tr>" +
                            " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                            "      <a class=\"subsubsubMenu\" href=\"EditCost.aspx?Action=3&PerAnimal=1\">Add Animal Cost</a>" +
                            "  </td> </tr>";

                            // Buyer Lists needs the BuyerAnalysis plug-in and is added before the
                            // sub-table closes.
                            if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.BuyerAnalysis) == true)
                            {
                                text += " <tr>" +
                                " <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                                "      <a class=\"subsubsubMenu\" href=\"BuyerAnalysis.aspx\">Buyer Lists</a>" +
                                "  </td> </tr>";
                            }

                            text += "  </tbody> </table>";
                        }

                        // Closes the Beef Costings cell and row.
                        text += "  </td>" +
                        "  </tr>";
                    }



                    // Milking parlour link

                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.ParlourDataTransfer) == true)
                    {

                        // Milking Parlour Link needs the ParlourDataTransfer plug-in and has no
                        // sub-list, so its cell is closed straight away.
                        text += "  <tr>" +
                        "   <td class=\"paddedMenu\" bgcolor=\"#ffffff\">" +
                        "      <a class=\"subsubMenu\" href=\"ParlourDataTransfer.aspx\">Milking Parlour Link</a>";

                        text += "  </td>" +
                        "  </tr>";
                    }


                    // Closes the table opened under the production heading.
                    text += "  </tbody> </table>";
                }
            }
            // End of all mainframe herd manager
            text += " </td>" +
             "  </tr>" +
             "  <tr>" +
             "   <td bgcolor=\"#464646\" colspan=\"3\" height=\"105\">" +
             "       &nbsp;" +
             "   </td>" +
             "  </tr></tbody> </table>";

            //Last TD
            text += " </td>";
            // The closing markup above ends the navigation cell, adds a dark 105-pixel filler row,
            // closes the navigation table and then the left cell opened in row eight. The frame is
            // written in one call, so nothing reaches output until the whole string is built.
            output.Write(text);
        }
    }
}
