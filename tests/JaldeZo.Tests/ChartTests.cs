using System.Data;
using System.Linq;
using UICommon;
using Xunit;

namespace JaldeZo.Tests
{
    public class ChartTests
    {
        private static DataView cows()
        {
            // The six text columns come first and the three int columns last, and each row's
            // values follow that order.
            DataTable t = new DataTable();
            foreach (string c in new[] { "BreedStatusText", "DaysInMilkText", "BreedingStageText", "FreezeBrand", "NationalID", "InternalAnimalID" })
                t.Columns.Add(c, typeof(string));
            t.Columns.Add("DaysInMilk", typeof(int));
            t.Columns.Add("DaysHeiferReady", typeof(int));
            t.Columns.Add("ServedNo", typeof(int));
            t.Rows.Add("Served", "60", "Cow", "12", "UK 1 00012", "1", 60, 0, 1);
            t.Rows.Add("Served", "90", "Cow", "13", "UK 1 00013", "2", 90, 0, 2);
            t.Rows.Add("Pregnant", "500", "Cow", "14", "UK 1 00014", "3", 500, 0, 1);
            t.Rows.Add("PreHeat", "", "Heifer", "15", "UK 1 00015", "4", 0, 30, 0);
            t.Rows.Add("PreHeat", "", "Heifer", "16", "UK 1 00016", "5", 0, 0, 0);
            return new DataView(t);
        }

        [Fact]
        public void BrayBoardPlacesEachCowInTheSeriesOfItsStatus()
        {
            // Herd -1 matches no herd, so the reference lines take their defaults.
            var series = UICharts.BuildBrayBoard(-1, cows());

            // six status series, then the six reference lines
            Assert.Equal(12, series.Count);
            var served = series.Single(s => s.LegendEntry.Value == "Served");
            // A cow's X is its days in milk and its Y its served number.
            Assert.Equal(new double[] { 60, 90 }, served.Elements.Select(e => e.XValue));
            Assert.Equal(new double[] { 1, 2 }, served.Elements.Select(e => e.YValue));
            // The link carries the InternalAnimalID of the second served cow, "2".
            Assert.Equal("AniCard.aspx?AnimalID=2", served.Elements[1].URL);

            // past the 450 days shown, a cow stands at the edge and its tooltip gives its days
            var pregnant = series.Single(s => s.LegendEntry.Value == "Pregnant");
            // A cow at 500 days in milk is drawn at the 450-day edge.
            Assert.Equal(450, pregnant.Elements[0].XValue);
            // The tooltip reads freeze brand, national ID, then the real days in brackets.
            Assert.Equal("14-UK 1 00014 (500 days)", pregnant.Elements[0].ToolTip);

            // a heifer is shown only once ready for breeding, and then under "Calved" by its days ready
            var calved = series.Single(s => s.LegendEntry.Value == "Calved");
            // The heifer with DaysHeiferReady 0 is left out; the one at 30 is drawn at 30.
            Assert.Equal(new double[] { 30 }, calved.Elements.Select(e => e.XValue));

            // with no herd settings to read, the lines stand at the defaults: 42 days, 82 days
            Assert.All(series.Single(s => s.LegendEntry.Value == "Out of VWP").Elements, e => Assert.Equal(42, e.XValue));
            Assert.All(series.Single(s => s.LegendEntry.Value == "Must breed by").Elements, e => Assert.Equal(82, e.XValue));
            Assert.NotEmpty(series.Single(s => s.LegendEntry.Value == "Must breed heifer by").Elements);
        }
    }
}
