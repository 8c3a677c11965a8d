using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
    // Members of the preview pane and its helpers that the pane's files call and no part holds, written
    // from their callers: the view state's store (FenleVelPane.ViewState.cs), the zoom a view state keeps, the context menu's
    // tags (FenleVelPane.cs), the visited documents' pane, the preview control a tool finds itself in, the toolbars'
    // text boxes' disposal (C1PrintPreviewControl.cs) and the older theme namespace's proxy.

    public partial class FenleVelPane
    {
        /// <summary>Raised while a view state is applied to the pane (the pane's setters then record no history).</summary>
        internal int _inViewStateUpdating;

        /// <summary>The zoom a zoom mode stands for without the pane's layout: 1 for actual size, else the factor given.</summary>
        internal double _calcRawZoomFactor(ZoomModeEnum zoomMode, double zoomFactor)
        {
            return zoomMode == ZoomModeEnum.ActualSize ? 1.0 : zoomFactor;
        }

        /// <summary>The zoom kept for a zoom mode: the raw zoom, limited to the pane's zoom range when asked.</summary>
        internal float _calcZoomFactor(ZoomModeEnum zoomMode, double rawZoomFactor, bool limit)
        {
            double zoom = rawZoomFactor;
            if (limit)
                zoom = Math.Min(Math.Max(zoom, MinZoomFactor), MaxZoomFactor);
            return (float)zoom;
        }

        /// <summary>The tags of the pane's context menu items (a host finds the pane's items in the menu by them).</summary>
        internal static class ContextMenuTags
        {
            public const string SelectTool = "FenleVelPane.ContextMenu.SelectTool";
            public const string HandTool = "FenleVelPane.ContextMenu.HandTool";
            public const string ZoomTool = "FenleVelPane.ContextMenu.ZoomTool";
            public const string Copy = "FenleVelPane.ContextMenu.Copy";
            public const string SelectAll = "FenleVelPane.ContextMenu.SelectAll";
            public const string DeselectAll = "FenleVelPane.ContextMenu.DeselectAll";
            public const string Print = "FenleVelPane.ContextMenu.Print";
            public const string Find = "FenleVelPane.ContextMenu.Find";
            public const string ZoomIn = "FenleVelPane.ContextMenu.ZoomIn";
            public const string ZoomOut = "FenleVelPane.ContextMenu.ZoomOut";
        }
    }

    public partial class ViewState
    {
        private int _startPageIdx = -1;
        private PointF _previewScrollPos;
        private int _cols = 1;
        private ZoomModeEnum _zoomMode = ZoomModeEnum.Custom;
        private float _zoomFactor = 1f;

        /// <summary>
        /// Sets the pane's start page, columns and zoom from the view state (the scroll position is the caller's: the
        /// pane sets it after its layout).
        /// </summary>
        internal void CopyToPreviewPane(FenleVelPane pane)
        {
            try
            {
                pane._inViewStateUpdating++;
                pane.StartPageIdx = StartPageIdx;
                pane.Cols = Cols;
                pane.ZoomMode = ZoomMode;
                if (ZoomMode == ZoomModeEnum.Custom)
                    pane.ZoomFactor = ZoomFactor;
            }
            finally
            {
                pane._inViewStateUpdating--;
            }
        }
    }

    public partial class VisitedDocument
    {
        /// <summary>The pane whose visited documents hold this one (null when in none).</summary>
        public FenleVelPane Pane
        {
            get { return Owner == null ? null : Owner.Pane; }
        }
    }

    public partial class VisitedDocumentCollection
    {
        internal VisitedDocumentCollection(FenleVelPane pane)
        {
            Pane = pane;
        }

        /// <summary>The pane whose visited documents these are.</summary>
        public FenleVelPane Pane { get; private set; }
    }

    internal static partial class Util
    {
        /// <summary>The preview control a control stands in (its nearest parent of that type), or null.</summary>
        public static C1PrintPreviewControl GetParentPreviewControl(Control control)
        {
            for (Control c = control == null ? null : control.Parent; c != null; c = c.Parent)
            {
                C1PrintPreviewControl previewControl = c as C1PrintPreviewControl;
                if (previewControl != null)
                    return previewControl;
            }
            return null;
        }
    }

    /// <summary>
    /// Disposes the text boxes of a tool strip with the strip: a ToolStripTextBox whose strip is disposed while the
    /// item is not keeps its TextBox (and the handle) alive.
    /// </summary>
    internal static class ToolStripTextBoxDisposeHelper
    {
        public static void CreateToolStripDisposeHelpers(ToolStrip toolStrip)
        {
            if (toolStrip == null)
                return;
            toolStrip.Disposed += delegate
            {
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    ToolStripControlHost host = item as ToolStripControlHost;
                    if (host != null && host.Control != null && !host.Control.IsDisposed)
                        host.Control.Dispose();
                }
            };
        }
    }
}
