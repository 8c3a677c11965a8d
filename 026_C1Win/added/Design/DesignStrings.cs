namespace C1.Win.FenleVel.Design
{
    // The design-time texts of the preview, in no part: the sample document's, which the pane names
    // (SampleC1PrintDocument), and those of the designers, glyphs and designer forms, each its name made
    // readable ("Fmt" texts take the argument their callers pass).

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

        /// <summary>Texts of the preview designer base designer.</summary>
        public static class PreviewDesignerBase
        {
            public const string EnableDesignerUI = "Enable designer UI";
        }

        /// <summary>Texts of the preview pane designer.</summary>
        public static class PreviewPane
        {
            public const string AppearanceToolTip = "Appearance";
            public const string BehaviorToolTip = "Behavior";
            public const string CreatePreview = "Create preview";
            public const string CreatePreviewDesc = "Create preview description";
            public const string CreateStatusBar = "Create status bar";
            public const string CreateStatusBarDesc = "Create status bar description";
            public const string CreateToolBars = "Create toolbars";
            public const string CreateToolBarsDesc = "Create toolbars description";
            public const string EnableRulersToolTip = "Enable rulers";
            public const string ExportOptionsFmt = "{0} export options";
            public const string HorizontalPageMarginStatus = "Horizontal page margin";
            public const string HorizontalPagePaddingStatus = "Horizontal page padding";
            public const string HorizontalRulerStatus = "Horizontal ruler";
            public const string Integration = "Integration";
            public const string LayoutAndZoomToolTip = "Layout and zoom";
            public const string MarginResizeStatus = "Margin resize";
            public const string MarginsToolTip = "Margins";
            public const string NotSupportedInControl = "Not supported in control";
            public const string PageBodyStatus = "Page body";
            public const string SetExportOptionsToolTip = "Set export options";
            public const string SetPrintOptionsToolTip = "Set print options";
            public const string SetTooltipsToolTip = "Set tooltips";
            public const string VerticalPageMarginStatus = "Vertical page margin";
            public const string VerticalPagePaddingStatus = "Vertical page padding";
            public const string VerticalRulerStatus = "Vertical ruler";
        }

        /// <summary>Texts of the print preview control designer.</summary>
        public static class PrintPreviewControl
        {
            public const string ChangeToolbarTransactionFmt = "Change toolbar {0}";
            public const string ChangeToolbarsSectionName = "Change toolbars";
            public const string ClickToSwitchToPanelStatus = "Click to switch to panel";
            public const string ImageSetToolTip = "Image set";
            public const string InplaceTextEditStatus = "In-place text edit";
            public const string LocalizeToolTip = "Localize";
            public const string NavigationPanelVisible = "Navigation panel visible";
            public const string PanelVisibilityToolTip = "Panel visibility";
            public const string StatusBarVisible = "Status bar visible";
            public const string ToolBarsVisible = "Toolbars visible";
            public const string ToolStripItemStatusFmt = "Tool strip item: {0}";
            public const string ToolStripStatus = "Tool strip";
            public const string ToolbarColorToolTip = "Toolbar color";
            public const string ToolbarImageToolTip = "Toolbar image";
            public const string ToolbarLayoutToolTip = "Toolbar layout";
            public const string ToolbarMoreToolTip = "Toolbar more";
            public const string ToolbarTextToolTip = "Toolbar text";
            public const string ToolbarVisibilityToolTip = "Toolbar visibility";
            public const string ToolbarsTreeNode = "Toolbars";
        }

        /// <summary>Texts of the outline designer.</summary>
        public static class Outline
        {
            public const string AppearanceToolTip = "Appearance";
            public const string BehaviorToolTip = "Behavior";
            public const string StatusText = "Outline";
        }

        /// <summary>Texts of the text search designer.</summary>
        public static class TextSearch
        {
            public const string AppearanceToolTip = "Appearance";
            public const string BehaviorToolTip = "Behavior";
            public const string StatusText = "Text search";
        }

        /// <summary>Texts of the thumbnails designer.</summary>
        public static class Thumbnails
        {
            public const string AppearanceToolTip = "Appearance";
            public const string BehaviorToolTip = "Behavior";
            public const string StatusText = "Thumbnails";
        }
    }
}
