using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.FenleVel
{
    // The rest of the preview's strings, written from the pane's, control's and tools' callers with
    // English defaults; looked up like Strings.ShowMessage.
    internal static partial class Strings
    {
        public static class About
        {
            public static string AboutFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); }
            }
        }

        public static class DocumentHandler
        {
            public static string CannotAssignPageSettings
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page settings cannot be assigned: there is no document."); }
            }

            public static string UnsupportedDocument
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The preview cannot show a document of type {0}."); }
            }
        }

        public static class Export
        {
            public static string DefaultProviderDesc
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Export provider"); }
            }

            public static string OptionsForExporterFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Options for the {0} exporter."); }
            }
        }

        public static class Global
        {
            public static string DotC1mdx
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), ".c1mdx"); }
            }

            public static string ErrorEntry
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(error)"); }
            }

            public static string None
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(none)"); }
            }

            public static string Unknown
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(unknown)"); }
            }
        }

        public static class History
        {
            public static string Cols
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Columns: {0}"); }
            }

            public static string ContinuousFalse
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Continuous view off"); }
            }

            public static string ContinuousTrue
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Continuous view on"); }
            }

            public static string DocumentOpen
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open {0}"); }
            }

            public static string DocumentOpenNoCaption
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open document"); }
            }

            public static string HideMarginsState
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide margins: {0}"); }
            }

            public static string HyperlinkJump
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go to {0}"); }
            }

            public static string PageLayout
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page layout: {0}"); }
            }

            public static string PrinterSettings
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Printer: {0}"); }
            }

            public static string PrintingLayoutFalse
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Printing layout off"); }
            }

            public static string PrintingLayoutTrue
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Printing layout on"); }
            }

            public static string Rows
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rows: {0}"); }
            }

            public static string Scroll
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Scroll"); }
            }

            public static string ShowPrintableAreaFalse
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Printable area hidden"); }
            }

            public static string ShowPrintableAreaTrue
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Printable area shown"); }
            }

            public static string ShowRulers
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rulers: {0}"); }
            }

            public static string StartPageChange
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page {0}"); }
            }

            public static string UnnamedDocumentCaption
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Document {0}"); }
            }

            public static string Zoom
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom: {0:0.##}"); }
            }

            public static string ZoomMode
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom mode: {0}"); }
            }
        }

        public static class PreviewAction
        {
            public static string ToolTipCloseSearch
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Close search"); }
            }

            public static string ToolTipFileOpen
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open file"); }
            }

            public static string ToolTipFileSave
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save file"); }
            }

            public static string ToolTipFind
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Find text"); }
            }

            public static string ToolTipGoToFirstPage
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "First page"); }
            }

            public static string ToolTipGoToNextPage
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next page"); }
            }

            public static string ToolTipGoToPrevPage
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous page"); }
            }

            public static string ToolTipGotoLastPage
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Last page"); }
            }

            public static string ToolTipHistoryNext
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next view"); }
            }

            public static string ToolTipHistoryPrev
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous view"); }
            }

            public static string ToolTipMatchCase
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Match case"); }
            }

            public static string ToolTipMatchWholeWord
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Match whole word"); }
            }

            public static string ToolTipPageNo
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page number"); }
            }

            public static string ToolTipPageSetup
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page setup"); }
            }

            public static string ToolTipPrint
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Print"); }
            }

            public static string ToolTipReflow
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reflow"); }
            }

            public static string ToolTipSearchNext
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Search next"); }
            }

            public static string ToolTipSearchPrevious
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Search previous"); }
            }

            public static string ToolTipToolHand
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hand tool"); }
            }

            public static string ToolTipToolTextSelect
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text select tool"); }
            }

            public static string ToolTipToolZoomIn
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom in tool"); }
            }

            public static string ToolTipToolZoomOut
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom out tool"); }
            }

            public static string ToolTipViewContinuous
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Continuous view"); }
            }

            public static string ToolTipViewFacing
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Facing pages view"); }
            }

            public static string ToolTipViewFacingContinuous
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Facing continuous view"); }
            }

            public static string ToolTipViewSinglePage
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Single page view"); }
            }

            public static string ToolTipZoomFactor
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom factor"); }
            }

            public static string ToolTipZoomIn
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom in"); }
            }

            public static string ToolTipZoomOut
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom out"); }
            }
        }

        public static class PreviewFileActions
        {
            public static string C1dFileFilter
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1 documents (*.c1d;*.c1dx;*.c1mdx)|*.c1d;*.c1dx;*.c1mdx|All files (*.*)|*.*"); }
            }
        }

        public static class PreviewPane
        {
            public static string PaneIsBusy
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The preview is busy: the operation cannot be performed now."); }
            }

            public static string LoadVisitedDocEventNotDefined
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The LoadVisitedDocument event must be handled to load this document."); }
            }

            public static string SaveVisitedDocEventNotDefined
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The SaveVisitedDocument event must be handled to save this document."); }
            }

            public static string ScrollPageOfPagesFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page {0} of {1}"); }
            }

            public static class ContextMenu
            {
                public static string Copy
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Copy"); }
                }

                public static string DeselectAll
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Deselect all"); }
                }

                public static string Find
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Find..."); }
                }

                public static string HandTool
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hand tool"); }
                }

                public static string Print
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Print..."); }
                }

                public static string SelectAll
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select all"); }
                }

                public static string SelectTool
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text select tool"); }
                }

                public static string ZoomIn
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom in"); }
                }

                public static string ZoomOut
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom out"); }
                }

                public static string ZoomTool
                {
                    get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom tool"); }
                }
            }
        }

        public static class PreviewPaneToolTips
        {
            public static string DoubleClickToHideMarginsAll
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to hide all margins"); }
            }

            public static string DoubleClickToHideMarginsHorz
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to hide the left and right margins"); }
            }

            public static string DoubleClickToHideMarginsVert
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to hide the top and bottom margins"); }
            }

            public static string DoubleClickToShowMarginsAll
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to show all margins"); }
            }

            public static string DoubleClickToShowMarginsHorz
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to show the left and right margins"); }
            }

            public static string DoubleClickToShowMarginsVert
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Double-click to show the top and bottom margins"); }
            }

            public static string HideMarginsAll
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide all margins"); }
            }

            public static string HideMarginsHorz
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide the left and right margins"); }
            }

            public static string HideMarginsVert
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide the top and bottom margins"); }
            }

            public static string ResizeMarginBottom
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag to resize the bottom margin"); }
            }

            public static string ResizeMarginLeft
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag to resize the left margin"); }
            }

            public static string ResizeMarginRight
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag to resize the right margin"); }
            }

            public static string ResizeMarginTop
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag to resize the top margin"); }
            }

            public static string ShowMarginsAll
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show all margins"); }
            }

            public static string ShowMarginsHorz
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show the left and right margins"); }
            }

            public static string ShowMarginsVert
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show the top and bottom margins"); }
            }
        }

        public static class PrintPreviewControl
        {
            public static string DescriptionItemVisible
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Whether the item is visible."); }
            }

            public static string DescriptionToolbarVisible
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Whether the toolbar is visible."); }
            }

            public static string OutlineViewCaption
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Outline"); }
            }

            public static string ThumbnailViewCaption
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Thumbnails"); }
            }

            public static string UnknownToolStripItem
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tool strip item is not one of the preview's items."); }
            }
        }

        public static class TextSearch
        {
            public static string InstancesFoundFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} instance(s) found"); }
            }

            public static string NoInstancesFound
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "No instances found"); }
            }

            public static string Searching
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Searching..."); }
            }
        }

        public static class Thumbnails
        {
            public static string PageFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page {0}"); }
            }

            public static string UnknownPage
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unknown page"); }
            }
        }

        public static class ToolsIntegrator
        {
            public static string LabelFind
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Find:"); }
            }

            public static string LabelMatchCase
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Match case"); }
            }

            public static string LabelMatchWholeWord
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Whole word"); }
            }

            public static string LabelPage
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page"); }
            }

            public static string OfPagesFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "of {0}"); }
            }

            public static string ZoomItemActualSize
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Actual size"); }
            }

            public static string ZoomItemPageWidth
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page width"); }
            }

            public static string ZoomItemTextWidth
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text width"); }
            }

            public static string ZoomItemWholePage
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Whole page"); }
            }

            public static string ZoomPercentItemFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0:0%}"); }
            }

            public static string ZoomPercentTextFmt
            {
                get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0:0%}"); }
            }
        }
    }
}
