/*
 * Builds the web controls and helpers of the site's pages in code and renders them to strings with
 * RenderControl, without a page or web server. The businesses, herds, users and plug-ins behind
 * them come from the helper methods of the other test classes and the shared database.
 * Package-dependent controls first read a log-in cookie built by cookie(). The label printer
 * instead writes to HttpContext.Current.Response, so its test installs a context over
 * ResponseCapture and reads the PDF back from the captured bytes. Each test sets the British
 * culture first, as the pages run in it.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using AnimalManager;
using DatabaseInteraction;
using EnterpriseManager;
using UICommon;
using UIControls;
using UserManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// The controls and helpers of the product's web pages, rendered under Mono's System.Web without a web server.
    /// </summary>
    [Collection("database")]
    public class UIControlTests
    {
        public UIControlTests()
        {
            // Dates made with ToShortDateString in plugIn follow this culture, which the library
            // then parses.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>A request whose response body is kept, as the web server would send it.</summary>
        private class ResponseCapture : SimpleWorkerRequest
        {
            /// <summary>
            /// Gathers every chunk the response sends, in order, so the whole body can be read once
            /// the response is flushed.
            /// </summary>
            public MemoryStream Body = new MemoryStream();
            /// <summary>
            /// Gives the request a page name of labels.aspx and no query string. The writer given
            /// is TextWriter.Null, since the body is sent to Body instead.
            /// </summary>
            public ResponseCapture() : base("labels.aspx", "", TextWriter.Null) { }
            /// <summary>
            /// Only the byte-array overload is overridden, so only output sent through it reaches
            /// Body.
            /// </summary>
            public override void SendResponseFromMemory(byte[] pData, int pLength)
            {
                Body.Write(pData, 0, pLength);
            }
        }

        /// <summary>The cookie the log-in page sets for a user of a business on a package.</summary>
        private static HttpCookie cookie(ePackages pPackage, long pEnterpriseID, long pHerdID)
        {
            HttpCookie c = new HttpCookie("JaldeZo");
            c.Values["Package"] = ((int)pPackage).ToString();
            c.Values["FullName"] = "Pat Farmer";
            c.Values["EnterpriseID"] = pEnterpriseID.ToString();
            c.Values["UserID"] = "1";
            c.Values["MultiHerd"] = "1";
            c.Values["HerdID"] = pHerdID.ToString();
            return c;
        }

        /// <summary>
        /// Renders the control on its own into a string so the tests can search the HTML it writes.
        /// </summary>
        private static string render(Control pControl)
        {
            StringWriter html = new StringWriter();
            pControl.RenderControl(new HtmlTextWriter(html));
            return html.ToString();
        }

        /// <summary>
        /// The plug-in runs from a year before today to a year after, so it is active whenever the
        /// test runs. It is saved inside its own transaction.
        /// </summary>
        internal static void plugIn(long pEnterpriseID, ePlugIns pPlugIn)
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();
            new UserPlugIn(pEnterpriseID, (int)pPlugIn, DateTime.Today.AddYears(-1).ToShortDateString(), DateTime.Today.AddYears(1).ToShortDateString()).AddToDatabaseTransaction(da);
            da.CommitTransaction();
        }

        [Fact]
        public void PrivateMenuShowsThePackagesAreasAndPlugInsAndLogsAnAreaOutsideThePackage()
        {
            Enterprise business = HerdStockTests.business("Menu Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            plugIn(business.EnterpriseID, ePlugIns.Accounts);
            // The herd helper chooses the ministry herd number, so it is read back to know what
            // the menu should show.
            string herdNo = new Herd(herdID).ViewHerd()["MinistryHerdNumber"].ToString().Trim();

            PrivateMenu menu = new PrivateMenu();
            menu.Area = eCurrentArea.Farm;
            // Reads the package, business and herd from the cookie and checks the menu's Area is
            // allowed for that package; the rendered links depend on both.
            menu.SetandCheckPackage(cookie(ePackages.GBHerdManager, business.EnterpriseID, herdID));
            string html = render(menu);
            Assert.Contains("Pat Farmer", html);
            Assert.Contains("Herd " + herdNo, html);
            // The registration link comes with the GB herd package, and the accounts link with the
            // Accounts plug-in added above.
            Assert.Contains("GovRegistration.aspx?GovDatabase=BCMS", html);
            Assert.Contains("ChartOfAccounts.aspx", html);

            Enterprise community = HerdStockTests.business("Village Farm");
            menu = new PrivateMenu();
            menu.Area = eCurrentArea.Farm;
            // A Community business has no herd, so the herd ID is 0. Its menu offers the message
            // board but neither the medical nor the accounts pages.
            menu.SetandCheckPackage(cookie(ePackages.Community, community.EnterpriseID, 0));
            html = render(menu);
            Assert.Contains("MessageBoard.aspx", html);
            Assert.DoesNotContain("medical.aspx", html);
            Assert.DoesNotContain("ChartOfAccounts.aspx", html);

            menu = new PrivateMenu();
            menu.Area = eCurrentArea.Accounts;
            // Asking for the Accounts area under the Community package throws while the cookie is
            // checked. Only the message is pinned, not the exception type.
            Exception denied = Assert.ThrowsAny<Exception>(() => menu.SetandCheckPackage(cookie(ePackages.Community, community.EnterpriseID, 0)));
            Assert.Contains("Invalid access to Accounts area", denied.Message);
        }

        [Fact]
        public void RedesignedMenuShowsThePackagesAreasAndPlugIns()
        {
            Enterprise business = HerdStockTests.business("New Menu Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            plugIn(business.EnterpriseID, ePlugIns.Accounts);

            RedesignedPrivateMenu menu = new RedesignedPrivateMenu();
            // The redesigned menu is set to the HerdManager area; with the same cookies it must
            // show the same package and plug-in links as the older menu.
            menu.Area = eCurrentArea.HerdManager;
            menu.SetandCheckPackage(cookie(ePackages.GBHerdManager, business.EnterpriseID, herdID));
            string html = render(menu);
            Assert.Contains("GovRegistration.aspx?GovDatabase=BCMS", html);
            Assert.Contains("ChartOfAccounts.aspx", html);

            Enterprise community = HerdStockTests.business("New Village Farm");
            menu = new RedesignedPrivateMenu();
            menu.Area = eCurrentArea.HerdManager;
            menu.SetandCheckPackage(cookie(ePackages.Community, community.EnterpriseID, 0));
            html = render(menu);
            Assert.Contains("MessageBoard.aspx", html);
            Assert.DoesNotContain("medical.aspx", html);
            Assert.DoesNotContain("ChartOfAccounts.aspx", html);
        }

        [Fact]
        public void AuditEntryTickerAndPictureRender()
        {
            Enterprise business = HerdStockTests.business("Audit Entry Farm");
            long herdID = HerdStockTests.herd(business.EnterpriseID, "Dairy");
            User vet = UserJobTests.user("entry" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.RegisteredUser);

            // The audit type, entity and user are set before rendering, and the rendered form
            // depends on them.
            AuditEntry entry = new AuditEntry();
            entry.AuditType = AuditManager.eAuditType.DairyWalkThrough;
            entry.AuditEntityType = AuditManager.eAuditEntityType.Herd;
            entry.InternalUserID = vet.InternalUserID;
            entry.EntityID = herdID;
            string html = render(entry);
            // the items in their entry order, a table per group, a score from 0 to 3 each
            Assert.True(html.IndexOf("<h3>Housing</h3>") < html.IndexOf("Cubicle comfort"));
            Assert.True(html.IndexOf("Water troughs") < html.IndexOf("<h3>Nutrition</h3>"));
            // Every scored item renders as a select whose first option is blank, then 0 to 3; this
            // one is named "3".
            Assert.Contains("<select name = \"3\" ><option value=\" \"> </option><option value=\"0\">0</option><option value=\"1\">1</option><option value=\"2\">2</option><option value=\"3\">3</option></select>", html);

            // Only the start of the ticker's news list is pinned: its list element and first item.
            Assert.StartsWith("<ul id=\"js-news\" class=\"js-hidden\"><li class=\"news-item\"><a href=\"#\">Treat lame ewes and rams now!</a></li>", render(new TickerJavaScript()));

            PictureDisplay picture = new PictureDisplay();
            picture.Picture = new byte[] { 71, 73, 70 };
            picture.ContentType = "image/gif";
            // The bytes are written inline as a base64 data URI with the content type given, in a
            // bare img tag.
            Assert.Equal("<img src=\"data:image/gif;base64,R0lG\" />", render(picture));
        }

        [Fact]
        public void PageLabelsTakeTheTextOfTheUsersCulture()
        {
            Enterprise business = HerdStockTests.business("Culture Farm");
            User u = UserJobTests.user("culture" + business.EnterpriseID, business.EnterpriseID, (int)eRoles.RegisteredUser);
            // The user's culture is saved so that MultiCultureControl, built from the user ID,
            // reads it from the database.
            u.CultureString = "fr-FR";
            u.UpdateDatabase();
            // The page name includes the business ID so this run's translation rows cannot meet
            // rows left by other runs.
            string page = "Herd" + business.EnterpriseID + ".aspx";
            new DataAccess().InsertRow("INSERT INTO [MultiCulture] ([CultureString], [AreaName], [ControlID], [Text]) VALUES ('fr-FR', '" + page + "', 'lblTitle', 'Troupeau')", false);

            MultiCultureControl texts = new MultiCultureControl(u.InternalUserID);
            Assert.Equal("Troupeau", texts.GetText(page, "lblTitle").Item1);
            // A control with no row for the culture gets "" rather than an error, and so does a
            // user on the default culture.
            Assert.Equal("", texts.GetText(page, "lblOther").Item1);
            Assert.Equal("", new MultiCultureControl(UserJobTests.user("english" + business.EnterpriseID, business.EnterpriseID).InternalUserID).GetText(page, "lblTitle").Item1);

            // the labels inside the page's form, with their text as the page wrote it
            Control pageControl = new Control();
            // The labels sit one level down, under a form, so PopulatePageControls must search
            // child controls and not only the top level.
            Control form = new Control();
            pageControl.Controls.Add(form);
            Label title = new Label();
            title.ID = "lblTitle";
            title.Controls.Add(new LiteralControl("Herd"));
            Label other = new Label();
            other.ID = "lblOther";
            other.Controls.Add(new LiteralControl("Other"));
            form.Controls.Add(title);
            form.Controls.Add(other);
            texts.PopulatePageControls(page, pageControl.Controls);
            // The label with a translation takes the French text.
            Assert.Equal("Troupeau", title.Text);
            // The label without a translation keeps the literal child the page gave it.
            Assert.True(other.HasControls());
        }

        [Fact]
        public void LabelListIsAPdfWrittenToTheResponse()
        {
            long herdID = HerdStockTests.herd("Dairy");
            Animal cow = LifecycleJobTests.cow(herdID, "B7"), second = LifecycleJobTests.cow(herdID, "B8");
            // the site's logo, where the page's folder keeps it
            File.Copy(Path.Combine(Programs.Root, "images", "NewLogo2.gif"), "C:\\pdf\\NewLogo2.gif", true);
            ResponseCapture request = new ResponseCapture();
            // PrintLabelList writes to HttpContext.Current.Response, so a context over
            // ResponseCapture is installed. The finally clears it again so later tests do not see
            // it.
            HttpContext.Current = new HttpContext(request);
            try
            {
                new LabelPrinter().PrintLabelList(new ArrayList { cow.InternalAnimalID, second.InternalAnimalID }, 1);
                // the page then sends what the response holds
                HttpContext.Current.Response.Flush();
            }
            finally
            {
                HttpContext.Current = null;
            }
            // The PDF is saved to a temporary file because PageText and PdfReader read from a
            // path.
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, request.Body.ToArray());
            string text = AnimalJobTests.PageText(file, 1);
            Assert.Contains("2nd Tag: B7", text);
            Assert.Contains("Sex: Female", text);
            // a label a page, each animal's once
            iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(file);
            // The two animals are printed one per page, which gives exactly two pages.
            Assert.Equal(2, reader.NumberOfPages);
            reader.Close();
            Assert.Contains("2nd Tag: B8", AnimalJobTests.PageText(file, 2));
        }
    }
}
