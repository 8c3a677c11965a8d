namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Specifies the type of chart the pivot chart shows (the order of the localized names in Strings.ChartTypes).
    /// </summary>
    public enum ChartType
    {
        /// <summary>Horizontal bars.</summary>
        Bar,
        /// <summary>Vertical columns.</summary>
        Column,
        /// <summary>Filled areas.</summary>
        Area,
        /// <summary>Lines with symbols.</summary>
        Line,
        /// <summary>Lines between the points.</summary>
        Scatter,
        /// <summary>One pie per series.</summary>
        Pie
    }
}
