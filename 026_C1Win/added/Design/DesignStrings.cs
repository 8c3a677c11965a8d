namespace C1.Win.FenleVel.Design
{
    // The design-time texts of the preview (issue 22), in no part: only the sample document's, which the pane names
    // (SampleC1PrintDocument); the designer forms that use the rest are not built.

    /// <summary>Texts of the preview's design-time classes.</summary>
    public static class DesignStrings
    {
        /// <summary>Texts of the sample document shown at design time.</summary>
        public static class SampleDocument
        {
            public const string Sample = "Sample";
            public const string PageHeader = "Page header";
            public const string PageFooter = "Page footer";
            public const string PageOfPages = "Page [PageNo] of [PageCount]";
            public const string TextOnPageFmt = "Text on page {0}";
            public const string PageOutlineFmt = "Page {0}";
            public const string TopNodeFmt = "Top node {0}";
            public const string NestedNodeFmt = "Nested node {0}";
        }
    }
}
