namespace BELVIVAN.Pivot
{
    /// <summary>
    /// How the grid, chart and raw data are scaled on the printed page (the report and content options, the print
    /// manager): the newer grid's print modes, with the pivot's other names of the same modes.
    /// </summary>
    public enum GridScaleMode
    {
        /// <summary>Print according to the actual size of the cells.</summary>
        ActualSize,
        /// <summary>Scale the content to fit the paper's width.</summary>
        PageWidth,
        /// <summary>Scale the content to fit one printed page.</summary>
        SinglePage,
        /// <summary>Scale the selection to fit one printed page.</summary>
        Selection,
        /// <summary>Same as ActualSize: all the content at its size (the content options' "actual size").</summary>
        ShowAll = ActualSize,
        /// <summary>Same as SinglePage: all the content on one page.</summary>
        ShowOne = SinglePage,
        /// <summary>Same as PageWidth: the content kept to the page's width.</summary>
        MaintainWidth = PageWidth,
        /// <summary>Same as ActualSize: the smallest of the report options' sizes.</summary>
        Small = ActualSize,
        /// <summary>Same as PageWidth: the report options' middle size.</summary>
        Medium = PageWidth,
        /// <summary>Same as SinglePage: the content fills the page.</summary>
        Page = SinglePage
    }
}
