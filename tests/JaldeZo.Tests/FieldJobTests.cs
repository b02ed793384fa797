/*
 * Exercises the field-record jobs through the library, one scenario per test. The jobs covered are
 * fields, soil analyses and crop recommendations, slurry and fertiliser stock, nutrient movements
 * and field control. So are pasture stock numbers, the nitrogen compliance reports, feed budgets,
 * the field drop-downs and the lookup of a field from a map point. Each test calls the field
 * helper, which makes a new business with its own field, so tests in the shared database
 * collection read only their own rows. Rows that pages would write, such as field history, are put
 * in with raw SQL through DataAccess.InsertRow before the listing or report that reads them. The
 * map test starts a local WFS service process on port 18080 and kills it when the test ends.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.UI.WebControls;
using AnimalManager;
using DatabaseInteraction;
using EnterpriseManager;
using ExternalInterfaceManager;
using FieldRecordManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// FieldRecordManager's jobs on fields, stocks and movements recorded through the library, in the British culture the
    /// pages run in.
    /// </summary>
    [Collection("database")]
    public class FieldJobTests
    {
        public FieldJobTests()
        {
            // The expected strings, such as 02/04/2025 and the ToShortDateString period starts,
            // depend on British day-first dates. They would fail in another culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>A 10-hectare clay grassland field, Long Meadow in the North group, of a new business.</summary>
        private static Field field(out long pEnterpriseID)
        {
            // Each call creates a new business, so a test sees exactly one field. The enterprise
            // ID goes back through the out parameter so the test can attach stock, movements and
            // reports to the same business.
            pEnterpriseID = HerdStockTests.business("Field Farm").EnterpriseID;
            Field f = new Field(pEnterpriseID);
            f.SetValues("Long Meadow", "J123", 1, "North", 1, 1, 10, eSizeUnitType.Hectares);
            f.AddToDatabase();
            return f;
        }

        [Fact]
        public void AFieldIsAddedFoundByNameSizedInAcresAndDeletedWithItsRecords()
        {
            long enterpriseID;
            Field f = field(out enterpriseID);
            Assert.Equal(f.InternalFieldID, Field.GetCheckFieldID("Long Meadow", enterpriseID));
            // Ten hectares come back as 24.7 acres to six decimal places, which is 10 × 2.47. That
            // is the same factor the fertiliser conversion test checks.
            Assert.Equal(24.7, new Field().GetSize(f.InternalFieldID, eSizeUnitType.Acres), 6);
            // Loading a field with an enterprise ID that does not own it throws. Adding 1000 gives
            // an ID other than this field's business.
            Assert.Throws<Exception>(() => new Field(f.InternalFieldID, enterpriseID + 1000));

            Field edited = new Field(f.InternalFieldID, enterpriseID);
            edited.SetValues("Long Meadow", "J124", 2, "South", 1, 1, 12, eSizeUnitType.Hectares);
            edited.UpdateDatabase();
            // A fresh load shows the size of 12 saved by UpdateDatabase, not the 10 from the
            // helper.
            Assert.Equal(12, new Field(f.InternalFieldID, enterpriseID).Size);

            new FieldControl(f.InternalFieldID, "2025").SetControl(1);
            SoilAnalysis soil = new SoilAnalysis(f.InternalFieldID, new DateTime(2025, 3, 1));
            soil.SetValues("lab", 20, 2, 150, 2, 100, 2, 10, 1, "", 6.2, 365);
            soil.AddToDatabase();
            // Before deleting, the field is given a control entry and a soil analysis, so the
            // checks below show that Delete takes these records with it.
            f.Delete();
            // GetCheckFieldID gives 0 when the business has no field of that name.
            Assert.Equal(0, Field.GetCheckFieldID("Long Meadow", enterpriseID));
            Assert.Empty(new FieldControl(f.InternalFieldID).ShowControlHistory());
            Assert.Empty(new FieldCollection(enterpriseID, f.InternalFieldID).ListSoilAnalysis().Rows);
        }

        [Fact]
        public void FieldListsShowTheirListNamesHistoryAnalysesAndRecommendations()
        {
            long enterpriseID;
            Field f = field(out enterpriseID);
            DataRow listed = new FieldCollection(enterpriseID).ListAllFields().Rows.Cast<DataRow>().Single();
            // ListAllFields adds display columns. The size is shown as the number and a unit
            // letter, and the list-box text joins the name and group with a hyphen.
            Assert.Equal(new[] { "Clay", "NVZ 2019-2022", "Grassland", "10 H", "Long Meadow-North" },
                new[] { "SoilText", "NvzText", "ClassificationText", "SizeText", "ListBoxText" }.Select(c => listed[c].ToString()));

            // a spreading recorded by the field application page
            new DataAccess().InsertRow(string.Format("INSERT INTO [FieldHistory] ([FieldEventID], [InternalFieldID], [ApplicationStockID], [Type], [ActivityType], " +
                "[CropType], [ManureType], [Incorporation], [DateActivityStarted], [DateActivityEnded], [QuantityApplied], [UnitsApplied]) VALUES " +
                "(1, {0}, 0, 6, 0, 1, 1, 1, '2025-04-02', '2025-04-02', 30, 1)", f.InternalFieldID), false);
            // The formatted history starts with the activity date, written day-first under the
            // British culture. The coded crop and manure columns of the inserted row come out as
            // text.
            string history = new FieldCollection(enterpriseID, f.InternalFieldID).ListFormattedFieldHistory(false);
            Assert.StartsWith("02/04/2025", history);
            Assert.Contains("Grass silage", history);
            Assert.Contains("Cattle slurry", history);

            SoilAnalysis soil = new SoilAnalysis(f.InternalFieldID, new DateTime(2025, 3, 1));
            soil.SetValues("lab", 20, 2, 150, 2, 100, 2, 10, 1, "", 6.2, 365);
            soil.AddToDatabase();
            // The recommendation is keyed to the analysis ID that AddToDatabase filled in, so the
            // analysis has to be saved first.
            CropRecommendation crop = new CropRecommendation(soil.SoilAnalysisID, 2025, 1);
            crop.SetValues(120, 40, 60, eFertiliserUnitType.KgPerHectare, 0, 0, 0, "", "");
            crop.AddToDatabase();
            DataRow analysis = new FieldCollection(enterpriseID, f.InternalFieldID).ListSoilAnalysis().Rows.Cast<DataRow>().Single();
            // The analysis title is its date, then a colon, then the lab.
            Assert.Equal("01/03/2025:lab", analysis["TestTitleText"]);
            DataRow recommended = new FieldCollection(enterpriseID, f.InternalFieldID).ListRecommendations(soil.SoilAnalysisID).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "Grass silage", "120", "40", "60" }, new[] { "CropText", "N", "P", "K" }.Select(c => recommended[c].ToString()));
        }

        [Fact]
        public void SlurrySpreadOnAFieldComesOffTheStockByTheFieldsArea()
        {
            long enterpriseID;
            Field f = field(out enterpriseID);
            ApplicationStock slurry = new ApplicationStock(enterpriseID, eApplicationType.Slurry);
            slurry.SetValues("Tank 1", "", 500, 500, eApplicationStockUnitType.Tonnes, "", new DateTime(2025, 2, 1), 0, 3, 0, 0, "", 0, 0, 0, 0, "", 6, 0);
            slurry.AddToDatabase();
            // 20 tonnes a hectare over 10 hectares
            slurry.Decrement(slurry.ApplicationStockID, 20, 0, f.InternalFieldID);
            DataRow stock = new FieldCollection(enterpriseID).ListLiveApplicationStock(eApplicationType.Slurry).Rows.Cast<DataRow>().Single();
            // 500 tonnes less 20 × 10 = 200 tonnes spread leaves 300.
            Assert.Equal(300.0, Convert.ToDouble(stock["QuantityRemaining"]));
            // dry fertiliser is held in tonnes: 0.25 tonnes a hectare over the 10 hectares
            ApplicationStock fertiliser = new ApplicationStock(enterpriseID, eApplicationType.Fertiliser);
            fertiliser.SetValues("CAN", "", 6, 6, eApplicationStockUnitType.Tonnes, "", new DateTime(2025, 2, 1), 0, 27, 0, 0, "", 0, 0, 0, 0, "", 0, 0);
            fertiliser.AddToDatabase();
            // The amount is per hectare. The field ID passed here lets Decrement multiply it by
            // the field's area.
            fertiliser.Decrement(fertiliser.ApplicationStockID, 0.25, 0, f.InternalFieldID);
            stock = new FieldCollection(enterpriseID).ListLiveApplicationStock(eApplicationType.Fertiliser).Rows.Cast<DataRow>().Single();
            // 6 tonnes less 0.25 × 10 = 2.5 tonnes leaves 3.5.
            Assert.Equal(3.5, Convert.ToDouble(stock["QuantityRemaining"]));
            // Kilograms per hectare to units per acre uses a factor of 2.47, checked to six
            // decimal places.
            Assert.Equal(2.47, FieldRecordingConstants.GetConversionRate(eFertiliserUnitType.KgPerHectare, eFertiliserUnitType.UnitsPerAcre), 6);
        }

        [Fact]
        public void NutrientMovementsFieldControlAndStockNumbersAreKept()
        {
            long enterpriseID;
            Field f = field(out enterpriseID);
            NutrientMovement export = new NutrientMovement(enterpriseID, eNutrientMovementType.Export);
            export.SetValues(100, eApplicationStockUnitType.Tonnes, 1, "haulier", "Neighbour", new DateTime(2025, 4, 1));
            export.AddToDatabase();
            double imported, exported;
            // ListAll returns the movements in a DataSet and the imported and exported nitrogen
            // totals through its out parameters.
            DataRow moved = new NutrientMovement().ListAll(enterpriseID, new DateTime(2025, 1, 1), new DateTime(2025, 12, 31), out imported, out exported)
                .Tables[0].Rows.Cast<DataRow>().Single();
            // 100 tonnes of cattle slurry at 3 kg nitrogen a tonne
            Assert.Equal(new[] { 0.0, 300.0 }, new[] { imported, exported });
            // The list turns the coded movement type, nutrient type and unit into text. The
            // quantity is the number followed by its unit name.
            Assert.Equal(new[] { "Export", "Cattle slurry", "100 Tonnes" }, new[] { "MoveTypeText", "NutrientTypeText", "QuantityText" }.Select(c => moved[c].ToString()));

            new FieldControl(f.InternalFieldID, "2025").SetControl(1);
            // Setting control twice for the same year leaves one history row holding the last
            // value. Single would throw if both were kept.
            new FieldControl(f.InternalFieldID, "2025").SetControl(0);
            DataRowView control = new FieldControl(f.InternalFieldID).ShowControlHistory().Cast<DataRowView>().Single();
            Assert.Equal(0, Convert.ToInt32(control["InUse"]));
            // deleting the field's control entries leaves the field
            DataAccess controls = new DataAccess();
            // The delete runs on the caller's DataAccess inside its transaction. The test commits
            // before checking that the history is empty and the field is still there.
            controls.StartTransaction();
            new FieldControl(f.InternalFieldID).DeleteFromDatabaseTransaction(controls);
            controls.CommitTransaction();
            Assert.Empty(new FieldControl(f.InternalFieldID).ShowControlHistory());
            Assert.Equal(f.InternalFieldID, Field.GetCheckFieldID("Long Meadow", enterpriseID));

            PastureStockNumbers numbers = new PastureStockNumbers(enterpriseID, new DateTime(2025, 5, 1));
            numbers.SetValues(80, 20, 15, 10, 5, 16, 10, 8, 6, 3);
            numbers.AddToDatabase();
            // Rows are found by business and date. The asserted columns match the first, second
            // and sixth SetValues arguments: 80, 20 and 16.
            DataRow kept = new PastureStockNumbers(enterpriseID, new DateTime(2025, 5, 1)).LoadIfExists().Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { 80, 20, 16 }, new[] { "Milkers", "DryCows", "MilkersConsumption" }.Select(c => Convert.ToInt32(kept[c])));
        }

        [Fact]
        public void TheLivestockNitrogenReportSetsExportsAgainstTheFarmsArea()
        {
            long enterpriseID;
            Field f = field(out enterpriseID);
            long herdID = HerdStockTests.herd(enterpriseID, "Dairy");
            NutrientMovement export = new NutrientMovement(enterpriseID, eNutrientMovementType.Export);
            export.SetValues(100, eApplicationStockUnitType.Tonnes, 1, "haulier", "Neighbour", new DateTime(2025, 4, 1));
            export.AddToDatabase();
            // The livestock report comes back as a table with one row per livestock type or total
            // line, all keyed by the LivestockType text.
            DataTable report = new ComplianceReport(enterpriseID, eComplianceClassification.Dairy).BuildLivestockNitrogenReport("2025", herdID);
            Func<string, int> total = type => Convert.ToInt32(report.Rows.Cast<DataRow>().Single(r => r["LivestockType"].ToString() == type)["TotalNProduced"]);
            // 300 kg exported over the farm's 10 hectares
            Assert.Equal(300, total("N Exported"));
            // Exports count against the farm, so the 300 exported gives a total of -300.
            Assert.Equal(-300, total("Total"));
            // -300 over the 10 hectares is -30 per hectare. The row label carries the area with
            // two decimal places.
            Assert.Equal(-30, total("Total Per Ha (10.00)"));

            // the chemical report: 100 kg a hectare of a 27% nitrogen fertiliser on the grazed field, set against the dairy grazing limit
            ApplicationStock fertiliser = new ApplicationStock(enterpriseID, eApplicationType.Fertiliser);
            fertiliser.SetValues("CAN", "", 6, 6, eApplicationStockUnitType.Tonnes, "", new DateTime(2025, 2, 1), 0, 27, 0, 0, "", 0, 0, 0, 0, "", 0, 0);
            fertiliser.AddToDatabase();
            // This field-history row points at the fertiliser stock through ApplicationStockID, so
            // the chemical report can name the product.
            new DataAccess().InsertRow(string.Format("INSERT INTO [FieldHistory] ([FieldEventID], [InternalFieldID], [ApplicationStockID], [Type], [ActivityType], " +
                "[CropType], [ManureType], [Incorporation], [DateActivityStarted], [DateActivityEnded], [QuantityApplied], [UnitsApplied], [N]) VALUES " +
                "(2, {0}, {1}, 3, 0, 2, 0, 0, '2025-05-01', '2025-05-01', 100, 2, 27)", f.InternalFieldID, fertiliser.ApplicationStockID), false);
            string warnings;
            DataTable chemical = new ComplianceReport(enterpriseID, new DateTime(2025, 1, 1), new DateTime(2025, 12, 31), eComplianceClassification.Dairy).BuildChemicalNitrogenReport(out warnings);
            // 100 kg a hectare at 27% nitrogen is 27 kg a hectare, and over 10 hectares that is
            // 270 kg. The report also carries the crop and the crop requirement for comparison.
            Assert.Equal(new object[] { "Grazing", 289, "CAN", 270.0 }, new object[] { chemical.Rows[0]["Crop"], Convert.ToInt32(chemical.Rows[0]["CropRequirement"]),
                chemical.Rows[0]["ChemicalType"].ToString().Trim(), Convert.ToDouble(chemical.Rows[0]["TotalFertiliserN"]) });
            // The second row carries the nitrogen per hectare, 270 / 10 = 27.
            Assert.Equal(27.0, Convert.ToDouble(chemical.Rows[1]["TotalNPerHa"]));
        }

        [Fact]
        public void AFeedBudgetIsMadeInPeriodsOverTheFarmsGrassland()
        {
            long enterpriseID;
            field(out enterpriseID);
            // The budget runs from 1 April to 30 June in 30-day periods. Starts are 1 April, then
            // 1 April + 30 days = 1 May, then 1 May + 30 days = 31 May.
            new FeedBudget(enterpriseID, new DateTime(2025, 4, 1), new DateTime(2025, 6, 30), 30, "Spring", false).CreateNew();
            DataTable periods = new FeedBudget(enterpriseID).LoadExisting("Spring");
            Assert.Equal(new[] { "01/04/2025", "01/05/2025", "31/05/2025" }, periods.Rows.Cast<DataRow>().Select(r => ((DateTime)r["PeriodStart"]).ToShortDateString()));
            // Each period's area is the farm's 10 hectares of grassland from the helper field.
            Assert.All(periods.Rows.Cast<DataRow>(), r => Assert.Equal(10.0, Convert.ToDouble(r["Area"])));
            Assert.Contains("Spring", new FeedBudget(enterpriseID).ListExisting().Cast<object>().Select(x => x.ToString()));
        }

        [Fact]
        public void TheFieldDropDownsAreFilledFromTheListsAndTheFarmsOwnEntries()
        {
            long enterpriseID;
            field(out enterpriseID);
            // the list drop-downs as the pages declare them: text from TypeName, value from TypeID
            Func<DropDownList> listed = () => new DropDownList { DataTextField = "TypeName", DataValueField = "TypeID" };
            DropDownList soil = listed(), nvz = listed(), classification = listed(), group = new DropDownList();
            // The three static lists are passed by ref and filled in place. Soil comes out with
            // three entries, and Loam has the value 2.
            new FieldUI(enterpriseID).LoadFieldStaticDropDowns(ref soil, ref nvz, ref classification);
            Assert.Equal(new[] { "Clay", "Loam", "Sandy" }, soil.Items.Cast<ListItem>().Select(i => i.Text));
            Assert.Equal("2", soil.Items.FindByText("Loam").Value);
            Assert.Equal(2, nvz.Items.Count);
            // The group list is filled from this business's own entries, so the helper field's
            // group, North, appears in it.
            new FieldUI(enterpriseID).LoadFieldLearnListDropDowns(ref group);
            Assert.Equal("North", group.Items[0].Text);
        }

        [Fact]
        public void AMapPointFindsTheFieldWhoseGeoServerFeatureHoldsIt()
        {
            long enterpriseID;
            Field f = field(out enterpriseID);
            // The using block disposes the process handle. Kill in the finally block stops the
            // service even when an assertion above fails.
            using (Process geoServer = Programs.StartStandIn("geoserver/wfs.py", "--port 18080"))
            {
                try
                {
                    // the field drawn on the map: a WFS insert of its outline, as the map client makes it
                    string inserted = new WebClient().UploadString("http://127.0.0.1:18080/geoserver/wfs",
                        "<wfs:Transaction service=\"WFS\" version=\"1.0.0\" xmlns:wfs=\"http://www.opengis.net/wfs\" xmlns:gml=\"http://www.opengis.net/gml\" xmlns:topp=\"http://www.openplans.org/topp\">" +
                        "<wfs:Insert><topp:GoogleTest3><topp:the_geom><gml:Polygon><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>-6.0,54.5 -5.9,54.5 -5.9,54.6 -6.0,54.6 -6.0,54.5</gml:coordinates>" +
                        "</gml:LinearRing></gml:outerBoundaryIs></gml:Polygon></topp:the_geom></topp:GoogleTest3></wfs:Insert></wfs:Transaction>");
                    // The feature ID is read from the first fid attribute in the insert response.
                    // If nothing matches, Groups[1].Value is an empty string.
                    f.GeoServerFid = Regex.Match(inserted, "fid=\"([^\"]+)\"").Groups[1].Value;
                    f.UpdateDatabase();

                    // The point (-5.95, 54.55) lies inside the square outline inserted above,
                    // which runs from -6.0 to -5.9 in longitude and 54.5 to 54.6 in latitude.
                    Field found = new Field("-5.95", "54.55", enterpriseID);
                    Assert.Equal(new object[] { "GoogleTest3.1", f.InternalFieldID, "Long Meadow" }, new object[] { found.GeoServerFid, found.InternalFieldID, found.Name });
                    // a point outside every field, and a point the service refuses
                    Assert.Equal(new object[] { "", 0L }, new object[] { new GeoServer().ResolveCordinates("-5.0", "54.55"), new Field("-5.0", "54.55", enterpriseID).InternalFieldID });
                    // A non-numeric longitude makes the service answer with an error, which
                    // surfaces as a WebException.
                    Assert.Throws<WebException>(() => new GeoServer().ResolveCordinates("west", "54.55"));
                }
                finally
                {
                    geoServer.Kill();
                }
            }
        }
    }
}
