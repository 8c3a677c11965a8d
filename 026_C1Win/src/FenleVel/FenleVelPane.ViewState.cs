/*
 * Holds a preview pane's start page, column count, scroll position, zoom mode and zoom factor as a
 * plain object that can be captured from a pane and written back later. CreateFromPreviewPane
 * copies these values out of a pane, and ApplyToPreviewPane pushes them into a pane while a
 * counter on that pane marks the update as running.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using C1.FenleVel;
using C1.Win.FenleVel.Design;
using C1.Win.FenleVel.Properties;
using C1.Win.C1Themes.Shared;

namespace C1.Win.FenleVel
{
    #region FenleVelPane class
    // The class attributes are in FenleVelPane.cs (repeated here, CS0579).
    public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1WmComponentChanged, IC1ThemeControl
    { }
    #endregion FenleVelPane class

    #region ViewState class
    [System.ComponentModel.Design.Serialization.DesignerSerializer("C1.Win.FenleVel.Design.ViewStateKVCodeDomSerializer, C1.Win.FenleVel.Design" + C1.Util.Licensing.ProviderInfo.PublicKeyString, "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [TypeConverter(typeof(C1.Util.Localization.C1GlobalizedExpandableObjectConverter))]
    public partial class ViewState
    {
        /// <summary>
        /// Internal, so instances come only from code in this assembly, such as
        /// CreateFromPreviewPane.
        /// </summary>
        internal ViewState()
        {
        }
        internal static ViewState CreateFromPreviewPane(FenleVelPane owner)
        {
            ViewState vs = new ViewState();
            vs.StartPageIdx = owner.StartPageIdx;
            vs.Cols = owner.Cols;
            vs.PreviewScrollPosition = owner.PreviewScrollPosition;
            vs.ZoomMode = owner.ZoomMode;
            // The factor goes through the pane's two zoom helpers for the current mode instead of
            // copying owner.ZoomFactor, so the state keeps the value those helpers derive.
            vs.ZoomFactor = owner._calcZoomFactor(owner.ZoomMode, 
                    owner._calcRawZoomFactor(owner.ZoomMode, owner.ZoomFactor), true);
            return vs;
        }
        internal void ApplyToPreviewPane(FenleVelPane pane)
        {
            try
            {
                // Raised before any setter runs and lowered in finally, so the counter returns to
                // its old value even if a setter throws, and nested applies stay balanced.
                pane._inViewStateUpdating++;

                pane.StartPageIdx = StartPageIdx;
                pane.Cols = Cols;
                // Mode is set before the factor, and the saved factor is written only for Custom;
                // in any other mode the pane's own factor is left as it is.
                pane.ZoomMode = ZoomMode;
                if (ZoomMode == ZoomModeEnum.Custom)
                    pane.ZoomFactor = ZoomFactor;
                // Scroll position is applied last, after page, columns and zoom are in place.
                pane.PreviewScrollPosition = PreviewScrollPosition;
            }
            finally
            {
                pane._inViewStateUpdating--;
            }
        }

        /// <summary>
        /// Each property below simply stores its value with no range check, so a value such as a
        /// negative column count is kept as given until it is applied to a pane.
        /// </summary>
        [Category("(c1)Preview")]
        [Description("")]
        [DefaultValue(-1)]
        public int StartPageIdx
        {
            get
            {
                return _startPageIdx;
            }
            set
            {
                _startPageIdx = value;
            }
        }

        [Category("(c1)Preview")]
        [Description("")]
        public PointF PreviewScrollPosition
        {
            get
            {
                return _previewScrollPos;
            }
            set
            {
                _previewScrollPos = value;
            }
        }

        [Category("(c1)Preview")]
        [Description("")]
        [DefaultValue(1)]
        public int Cols
        {
            get
            {
                return _cols;
            }
            set
            {
                _cols = value;
            }
        }

        [Category("(c1)Preview")]
        [Description("")]
        [DefaultValue(typeof(ZoomModeEnum), "Custom")] // ZoomModeEnum stands beside the pane, not in it
        public ZoomModeEnum ZoomMode
        {
            get
            {
                return _zoomMode;
            }
            set
            {
                _zoomMode = value;
            }
        }

        /// <summary>
        /// With a default of 1f, a factor of 1 counts as the default for the designer.
        /// </summary>
        [Category("(c1)Preview")]
        [Description("")]
        [DefaultValue(1f)]
        public float ZoomFactor
        {
            get
            {
                return _zoomFactor;
            }
            set
            {
                _zoomFactor = value;
            }
        }
    }
    #endregion ViewState class

}
