// Stand-in for the dotnetCHARTING charting component (commercial, not served by any registry) that
// src/UICommon/UICharts.cs builds its series with. It only holds what is set on the series, with the types and
// members UICharts.cs uses; it draws nothing.
using System.Collections.Generic;
using System.Drawing;

namespace dotnetCHARTING
{
    public enum SeriesType
    {
        Marker,
        Line
    }

    public class Element
    {
        public double XValue;
        public double YValue;
        public Color Color;
        public string ToolTip;
        public string URL;
        public string URLTarget;
    }

    public class ElementCollection : List<Element>
    {
    }

    public class LegendEntry
    {
        public string Value;
    }

    public class Line
    {
        public int Width;
    }

    public class Series
    {
        public Element DefaultElement = new Element();
        public LegendEntry LegendEntry = new LegendEntry();
        public ElementCollection Elements = new ElementCollection();
        public SeriesType Type = SeriesType.Marker;
        public Line Line = new Line();
    }

    public class SeriesCollection : List<Series>
    {
    }
}
