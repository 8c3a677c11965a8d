using System.ComponentModel;
using C1.Win.FlexViewer.Localization;
using C1.Win.Ribbon;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Serves as a base class for all action elements.
    /// </summary>
    public class BaseActionElement
    {
        /// <summary>
        /// The owning viewer; also the source of enabled state and the target of visibility
        /// refreshes.
        /// </summary>
        private SelbeVex _fv;
        /// <summary>
        /// Link used by the owning viewer to chain elements; this class only stores it.
        /// </summary>
        private BaseActionElement _nextElement;
        private RibbonItem _ribbonItem;
        private FlexViewerAction _action;
        private string _toolTipDefault;
        private bool _forMinimizedRibbon;
        private bool _visibleDefault;
        private bool _visible;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseActionElement"/> class.
        /// </summary>
        /// <param name="fv"><see cref="SelbeVex"/> object that owns this element.</param>
        /// <param name="ribbonItem">Corresponding ribbon item.</param>
        /// <param name="action">Corresponding action.</param>
        /// <param name="forMinimizedRibbon">Indicates whether the element is for the minimized ribbon.</param>
        /// <param name="visibleDefault">Default visibility of the element.</param>
        public BaseActionElement(SelbeVex fv, RibbonItem ribbonItem, FlexViewerAction action, bool forMinimizedRibbon = false, bool visibleDefault = true)
        {
            // Fields are set before the viewer registration below so the viewer sees a fully
            // initialized element.
            _fv = fv;
            _ribbonItem = ribbonItem;
            _action = action;
            _forMinimizedRibbon = forMinimizedRibbon;
            _visibleDefault = visibleDefault;
            // Current visibility starts equal to the default, so ShouldSerializeVisible is false
            // for a fresh element.
            _visible = visibleDefault;
            // The tooltip the ribbon item carries at construction becomes the reset target for
            // ToolTip.
            _toolTipDefault = ribbonItem.ToolTip;
            // Tagging the ribbon item lets code holding only the item find its element.
            ribbonItem.Tag = this;
            // Registration happens last; the viewer receives this element only after every field
            // above is set.
            fv.AddActionElement(this);
        }

        #region object model

        /// <summary>
        /// Gets <see cref="SelbeVex"/> object that owns this element.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelbeVex FlexViewer
        {
            get { return _fv; }
        }

        /// <summary>
        /// Gets or sets the next element in the sequence.
        /// </summary>
        internal BaseActionElement NextElement
        {
            get { return _nextElement; }
            set { _nextElement = value; }
        }

        /// <summary>
        /// Gets the corresponding ribbon item.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonItem RibbonItem
        {
            get { return _ribbonItem; }
        }

        /// <summary>
        /// Gets the corresponding FlexViewer action.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FlexViewerAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// Gets whether this strip is for the minimized ribbon.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForMinimizedRibbon
        {
            get { return _forMinimizedRibbon; }
        }

        /// <summary>
        /// Gets or sets the tooltip text.
        /// </summary>
        [C1Description("BaseActionElement.ToolTip", "Gets or sets the tooltip text.")]
        public string ToolTip
        {
            // ToolTip has no backing field; it reads and writes the ribbon item directly.
            get { return _ribbonItem.ToolTip; }
            set { _ribbonItem.ToolTip = value; }
        }
        protected internal bool ShouldSerializeToolTip()
        {
            // object.Equals handles null on either side, so a null tooltip compares without
            // throwing.
            return !object.Equals(ToolTip, ToolTipDefault);
        }
        protected internal void ResetToolTip()
        {
            ToolTip = ToolTipDefault;
        }
        /// <summary>
        /// Gets the default tooltip text.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ToolTipDefault
        {
            get { return _toolTipDefault; }
            set
            {
                // Null is stored as an empty string, and the current tooltip is then reset to
                // match.
                _toolTipDefault = value ?? string.Empty;
                ResetToolTip();
            }
        }

        /// <summary>
        /// Gets or sets whether the element can be enabled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        [C1Description("BaseActionElement.Enabled", "Gets or sets whether the element can be enabled.")]
        public bool Enabled
        {
            // Enabled state is held by the viewer per action, so elements sharing an action share
            // this value.
            get { return _fv.GetUserEnabledState(_action); }
            set { _fv.SetUserEnabledState(_action, value); }
        }

        /// <summary>
        /// Gets or sets whether the element can be shown.
        /// </summary>
        [C1Description("BaseActionElement.Visible", "Gets or sets whether the element can be shown.")]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Unchanged values skip the refresh, which updates every element, not just this
                // one.
                if (_visible != value)
                {
                    _visible = value;
                    _fv.UpdateAllVisible();
                }
            }
        }
        protected internal bool ShouldSerializeVisible()
        {
            return Visible != VisibleDefault;
        }
        protected internal void ResetVisible()
        {
            Visible = VisibleDefault;
        }
        /// <summary>
        /// Gets the default visibility of the element.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VisibleDefault
        {
            // Setting the default does not touch the current Visible value, unlike the other
            // default setters.
            get { return _visibleDefault; }
            set { _visibleDefault = value; }
        }
        #endregion
    }
}
