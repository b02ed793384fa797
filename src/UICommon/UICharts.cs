/*
 * Turns a DataView of herd animals into the series for a "bray board" chart that shows the whole
 * herd's breeding state at once. Each animal becomes a point: X is its days in milk, or its days
 * heifer ready if it has no days-in-milk value. Its series comes from its breeding status, and Y
 * is its position within that series, so animals stack up. Rows with no days in milk are skipped
 * unless they are heifers with a positive ready count. After the points, vertical reference lines
 * are added using herd breeding settings loaded for the herd ID, with defaults as a fallback. The
 * tallest stack found in the first pass sets how high those lines reach.
 */
using System;
using System.Web;
using dotnetCHARTING;
using System.Drawing;
using AnimalManager;
using System.Data;

namespace UICommon
{
    /// <summary>
    /// Mostly uses dotnet charting to draw a chart
    /// </summary>
    public class UICharts
    {
        public UICharts()
        {
        }

        /// <summary>
        /// This completes a bray board which is a visual type of report that shows the herd state 
        /// on one graphic
        /// </summary>
        public static SeriesCollection BuildBrayBoard(long pInternalHerdID, DataView pDv)
        {
            // Tracks the highest Y value given to any point. The reference lines are later drawn
            // from 0 to just above this.
            System.Int32 _maxRows = 0;
            // This is both the right-hand cutoff line and the cap on X values. Animals beyond it
            // are drawn at the cutoff.
            int maxDaysInMilk = 450;
            // Becomes true once any heifer row is plotted. Only then is the heifer must-breed-by
            // line filled in.
            bool isHeiferShowing = false;

            // We have to create the objects first, as they are referenced in the "for" loop
            // These are all groups of animals based on their status which we will generate
            SeriesCollection SC1 = new SeriesCollection();
            //Calved
            Series FemaleSeries4 = new Series();
            FemaleSeries4.DefaultElement.Color = Color.Red;
            FemaleSeries4.LegendEntry.Value = "Calved";
            //Heat
            Series FemaleSeries3 = new Series();
            FemaleSeries3.DefaultElement.Color = Color.Green;
            FemaleSeries3.LegendEntry.Value = "Reference Heat";
            //Served
            Series FemaleSeries0 = new Series();
            FemaleSeries0.DefaultElement.Color = Color.White;
            FemaleSeries0.LegendEntry.Value = "Served";
            //Pregnant
            Series FemaleSeries1 = new Series();
            FemaleSeries1.DefaultElement.Color = Color.Blue;
            FemaleSeries1.LegendEntry.Value = "Pregnant";
            //Dry
            Series FemaleSeries7 = new Series();
            FemaleSeries7.DefaultElement.Color = Color.Yellow;
            FemaleSeries7.LegendEntry.Value = "Dry";
            //Problem
            Series FemaleSeries6 = new Series();
            FemaleSeries6.DefaultElement.Color = Color.Purple;
            FemaleSeries6.LegendEntry.Value = "Problem";


            // We need to loop through our data source and add the elements to the various groups
            for (int i = 0; i < pDv.Count; i++)
            {
                //To keep coding and reading more succint
                Series currSeries = FemaleSeries4;

                // The status text is compared with the eAnimalBreedingState names. Any status not
                // matched below, including PreHeat with no services, stays in the red Calved
                // series.
                string status = pDv[i]["BreedStatusText"].ToString();
                int daysStatus = 0;
                // The empty check is made on DaysInMilkText, but the value is read from the
                // DaysInMilk column cast to Int32.
                if (pDv[i]["DaysInMilkText"].ToString() != "")
                    daysStatus = (System.Int32)pDv[i]["DaysInMilk"];
                else
                {
                    // BreedingStageText is trimmed before the comparison. A row that is not a
                    // heifer, or whose DaysHeiferReady is zero or below, is skipped and does not
                    // count toward the stack heights.
                    if (pDv[i]["BreedingStageText"].ToString().Trim() != "Heifer" || (System.Int32)pDv[i]["DaysHeiferReady"] <= 0)
                        continue;
                    else
                    {
                        isHeiferShowing = true;
                        daysStatus = (System.Int32)pDv[i]["DaysHeiferReady"];
                    }
                }
                bool overMaxMilk = false;
                // For example, 500 days is over the 450 cap. The point is placed at X = 450 and
                // the tooltip gets " (500 days)", so the real figure is still visible.
                if (daysStatus > maxDaysInMilk)
                    overMaxMilk = true;
                //Assign animal to the correct group
                if (status == AnimalManager.eAnimalBreedingState.Heat.ToString())
                    currSeries = FemaleSeries3;
                else if (status == AnimalManager.eAnimalBreedingState.Served.ToString())
                    currSeries = FemaleSeries0;
                else if (status == AnimalManager.eAnimalBreedingState.Pregnant.ToString())
                    currSeries = FemaleSeries1;
                else if (status == AnimalManager.eAnimalBreedingState.DriedOff.ToString())
                    currSeries = FemaleSeries7;
                else if (status == AnimalManager.eAnimalBreedingState.PreHeat.ToString() &&
                        pDv[i]["ServedNo"].ToString().Trim() != "" &&
                        (System.Int32)(pDv[i]["ServedNo"]) > 0)
                    currSeries = FemaleSeries6;

                Element TempElement = new Element();
                string tooltipNote = "";
                if (overMaxMilk)
                {
                    TempElement.XValue = maxDaysInMilk;
                    tooltipNote = " (" + daysStatus + " days)";
                }
                else
                    TempElement.XValue = daysStatus;
                //Add one to yvalue so that it doesn't overlap the login and cutoff lines
                TempElement.YValue = currSeries.Elements.Count + 1;
                //Build tool tip
                TempElement.ToolTip = pDv[i]["FreezeBrand"].ToString().Trim() + "-" + pDv[i]["NationalID"].ToString().Trim() + tooltipNote;
                //Determine the current biggest row, we need this for the lines
                if (TempElement.YValue > _maxRows)
                    _maxRows = (System.Int32)TempElement.YValue;
                //Set link
                TempElement.URLTarget = "_blank";
                // Clicking a point opens that animal's AniCard page in a new window, keyed by
                // InternalAnimalID.
                TempElement.URL = string.Format("AniCard.aspx?AnimalID={0}", pDv[i]["InternalAnimalID"].ToString().Trim());

                //Add it
                currSeries.Elements.Add(TempElement);
            }

            // The animal series are added in a fixed order, before any line series.
            SC1.Add(FemaleSeries4);
            SC1.Add(FemaleSeries3);
            SC1.Add(FemaleSeries0);
            SC1.Add(FemaleSeries1);
            SC1.Add(FemaleSeries7);
            SC1.Add(FemaleSeries6);

            // Now we can create our lines
            //Out of vwp
            Series LCA = new Series();
            LCA.DefaultElement.Color = Color.Green;
            LCA.Type = SeriesType.Line;
            LCA.Line.Width = 2;
            LCA.LegendEntry.Value = "Out of VWP";
            //Must breed by
            Series LCA2 = new Series();
            LCA2.DefaultElement.Color = Color.Orange;
            LCA2.Type = SeriesType.Line;
            LCA2.Line.Width = 2;
            LCA2.LegendEntry.Value = "Must breed by";
            //Heifer must breed by
            Series LCA3 = new Series();
            LCA3.DefaultElement.Color = Color.Orange;
            LCA3.Type = SeriesType.Line;
            LCA3.Line.Width = 2;
            LCA3.LegendEntry.Value = "Must breed heifer by";
            //Optimal dry
            Series LCA4 = new Series();
            LCA4.DefaultElement.Color = Color.Yellow;
            LCA4.Type = SeriesType.Line;
            LCA4.Line.Width = 2;
            LCA4.LegendEntry.Value = "Optimal Dry";
            //Optimal calving
            Series LCA5 = new Series();
            LCA5.DefaultElement.Color = Color.Red;
            LCA5.Type = SeriesType.Line;
            LCA5.Line.Width = 2;
            LCA5.LegendEntry.Value = "Optimal Calved";
            //Cutoff
            Series LCA6 = new Series();
            LCA6.DefaultElement.Color = Color.Black;
            LCA6.Type = SeriesType.Line;
            LCA6.Line.Width = 2;
            LCA6.LegendEntry.Value = "Cut Off";

            // These defaults are kept if HerdBreedingInfo cannot be loaded. The empty catch
            // swallows any exception from the load or the property reads. A read that fails
            // partway leaves the earlier values already copied.
            int _voluntaryWaitingPeriodDays = 42;
            int _mustBreedByDays = 82;
            int _heiferMustBreedBy = 82;
            HerdBreedingInfo hbi = new HerdBreedingInfo(pInternalHerdID);
            try
            {
                hbi.LoadFromDatabase();
                _voluntaryWaitingPeriodDays = hbi.VoluntaryWaitingPeriod;
                _mustBreedByDays = hbi.MustBreedByPeriod;
                _heiferMustBreedBy = hbi.HeiferMustBreedBy;
            }
            catch
            { ;}

            // The step adds _maxRows and then 1, so each line gets just two points: Y = 0 and Y =
            // _maxRows + 1. For example, with _maxRows = 5, i goes 0, then 6, then 12, which stops
            // the loop. Each line therefore spans every stack. With no points at all it still
            // spans 0 to 1.
            for (int i = 0; i < _maxRows + 2; i += _maxRows, i++)
            {
                //MustBreedBy Line (Orange)
                Element mustBreedBy = new Element();
                mustBreedBy.XValue = _mustBreedByDays;
                mustBreedBy.YValue = i;
                LCA2.Elements.Add(mustBreedBy);
                // Without heifers LCA3 stays empty. It is still added to the collection later.
                if (isHeiferShowing)
                {
                    mustBreedBy = new Element();
                    mustBreedBy.XValue = _heiferMustBreedBy;
                    mustBreedBy.YValue = i;
                    LCA3.Elements.Add(mustBreedBy);
                }


                Element optimalTimeToDryByWk43 = new Element();
                optimalTimeToDryByWk43.XValue = _voluntaryWaitingPeriodDays;
                optimalTimeToDryByWk43.YValue = i;
                LCA.Elements.Add(optimalTimeToDryByWk43);


                Element optimalDry = new Element();
                // The optimal dry line is fixed at day 305 and does not come from the herd
                // settings.
                optimalDry.XValue = 305;
                optimalDry.YValue = i;
                LCA4.Elements.Add(optimalDry);

                Element optimalCalving = new Element();
                // The optimal calving line is fixed at day 365.
                optimalCalving.XValue = 365;
                optimalCalving.YValue = i;
                LCA5.Elements.Add(optimalCalving);

                Element cutoff = new Element();
                // This line sits where over-limit animals are clamped.
                cutoff.XValue = maxDaysInMilk;
                cutoff.YValue = i;
                LCA6.Elements.Add(cutoff);
            }

            // The line series follow the animal series. The Out of VWP series is added last.
            SC1.Add(LCA2);
            SC1.Add(LCA3);
            SC1.Add(LCA4);
            SC1.Add(LCA5);
            SC1.Add(LCA6);
            SC1.Add(LCA);

            return SC1;
        }
    }
}
