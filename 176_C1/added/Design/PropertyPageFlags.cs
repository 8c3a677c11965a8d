// The 2D chart designer's property dialog by pages (in no part): the pages a caller selects with PropertyPageFlags and
// C1Chart.ShowProperties(PropertyPageFlags, ref Rectangle) that opens it, written from its caller (the report
// designer's legacy chart field, which shows the chart's type, area, titles and legend, and the data and series pages
// of the groups whose data the field holds itself).
using System;

namespace C1.Win.C1Chart
{
    /// <summary>The pages of the 2D chart's property dialog.</summary>
    [Flags]
    public enum PropertyPageFlags
    {
        /// <summary>No page.</summary>
        None = 0,
        /// <summary>The first chart group's chart type.</summary>
        ChartType = 0x1,
        /// <summary>The chart area (plot area, axes, style).</summary>
        ChartArea = 0x2,
        /// <summary>The first chart group's data.</summary>
        Group0Data = 0x4,
        /// <summary>The first chart group's series.</summary>
        Group0Series = 0x10,
        /// <summary>The second chart group's data.</summary>
        Group1Data = 0x20,
        /// <summary>The second chart group's series.</summary>
        Group1Series = 0x80,
        /// <summary>The chart's header and footer.</summary>
        Titles = 0x100,
        /// <summary>The chart's legend.</summary>
        Legend = 0x08000000
    }
}
