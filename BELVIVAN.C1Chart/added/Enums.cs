// Written from its callers (203's OLAP chart and page): the older WPF chart's enums, with the values they name. The
// palettes are the WinForms chart's (176's ColorGeneration) with the two 203 names besides (Office2007, DarkRainbow).
namespace BELVIVAN.C1Chart
{
    /// <summary>The kinds of chart.</summary>
    public enum ChartType
    {
        /// <summary>Vertical bars.</summary>
        Column,
        /// <summary>Vertical bars stacked by series.</summary>
        ColumnStacked,
        /// <summary>Horizontal bars.</summary>
        Bar,
        /// <summary>Horizontal bars stacked by series.</summary>
        BarStacked,
        /// <summary>Lines through the points.</summary>
        Line,
        /// <summary>Lines stacked by series.</summary>
        LineStacked,
        /// <summary>Filled areas under the lines.</summary>
        Area,
        /// <summary>Filled areas stacked by series.</summary>
        AreaStacked,
        /// <summary>Points at their values.</summary>
        XYPlot,
        /// <summary>A pie of the first series.</summary>
        Pie,
        /// <summary>A pie ring per series.</summary>
        PieStacked
    }

    /// <summary>The color sets the chart gives its series.</summary>
    public enum ColorGeneration
    {
        /// <summary>Plain primary colors.</summary>
        Standard,
        /// <summary>The Office colors.</summary>
        Office,
        /// <summary>Grays.</summary>
        GrayScale,
        /// <summary>Apex colors.</summary>
        Apex,
        /// <summary>Aspect colors.</summary>
        Aspect,
        /// <summary>Civic colors.</summary>
        Civic,
        /// <summary>Concourse colors.</summary>
        Concourse,
        /// <summary>Equity colors.</summary>
        Equity,
        /// <summary>Flow colors.</summary>
        Flow,
        /// <summary>Foundry colors.</summary>
        Foundry,
        /// <summary>Median colors.</summary>
        Median,
        /// <summary>Metro colors.</summary>
        Metro,
        /// <summary>Module colors.</summary>
        Module,
        /// <summary>Opulent colors.</summary>
        Opulent,
        /// <summary>Oriel colors.</summary>
        Oriel,
        /// <summary>Origin colors.</summary>
        Origin,
        /// <summary>Paper colors.</summary>
        Paper,
        /// <summary>Solstice colors.</summary>
        Solstice,
        /// <summary>Technic colors.</summary>
        Technic,
        /// <summary>Trek colors.</summary>
        Trek,
        /// <summary>Urban colors.</summary>
        Urban,
        /// <summary>Verve colors.</summary>
        Verve,
        /// <summary>The Office 2007 theme's accent colors.</summary>
        Office2007,
        /// <summary>The rainbow's hues, darkened.</summary>
        DarkRainbow
    }

    /// <summary>Which side of the plot an axis stands on.</summary>
    public enum AxisPosition
    {
        /// <summary>Near the origin (left or bottom).</summary>
        Near,
        /// <summary>Away from the origin (right or top).</summary>
        Far
    }

    /// <summary>Which direction an axis measures.</summary>
    public enum AxisType
    {
        /// <summary>The horizontal axis.</summary>
        X,
        /// <summary>The vertical axis.</summary>
        Y
    }
}
