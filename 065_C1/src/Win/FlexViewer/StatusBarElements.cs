using System.ComponentModel;
using System.Drawing.Text;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents elements located in the status toolbar.
    /// </summary>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class StatusBarElements
    {
        private LabelActionElement _statusLabel; 
        private BaseActionElement _progressBar;
        private ButtonActionElement _rotateCCW;
        private ButtonActionElement _rotateCW;
        private ButtonActionElement _pageViewSingle;
        private ButtonActionElement _pageViewContinuous;
        private ButtonActionElement _pageViewTwoUp;
        private ButtonActionElement _pageViewTwoUpContinuous;
        private BaseActionElement _zoomTrack;
        private ButtonActionElement _zoomLevel;

        /// <summary>
        /// Each element is created once per viewer and wraps the viewer's own control field. Every
        /// constructor argument pair here ends with false, true.
        /// </summary>
        internal StatusBarElements(SelbeVex fv)
        {               
            // The status label uses LabelActionElement, so its property type exposes
            // label-specific settings.
            _statusLabel = new LabelActionElement(fv, fv._statusLabel, FlexViewerAction.StatusLabel, false, true);
            // The progress bar and zoom track use the plain BaseActionElement wrapper, so they
            // offer only the base element settings.
            _progressBar = new BaseActionElement(fv, fv._sbProgressBar, FlexViewerAction.ProgressBar, false, true);
            _rotateCCW = new ButtonActionElement(fv, fv._rotateCCWButton, FlexViewerAction.RotateCounterClockwise, false, true);
            _rotateCW = new ButtonActionElement(fv, fv._rotateCWButton, FlexViewerAction.RotateClockwise, false, true);
            _pageViewSingle = new ButtonActionElement(fv, fv._singlePageButton, FlexViewerAction.PageViewSingle, false, true);
            _pageViewContinuous = new ButtonActionElement(fv, fv._continuousViewButton, FlexViewerAction.PageViewContinuous, false, true);
            _pageViewTwoUp = new ButtonActionElement(fv, fv._twoPagesButton, FlexViewerAction.PageViewTwoUp, false, true);
            _pageViewTwoUpContinuous = new ButtonActionElement(fv, fv._twoPagesContinuousButton, FlexViewerAction.PageViewTwoUpContinuous, false, true);
            _zoomTrack = new BaseActionElement(fv, fv._zoomTrackBar, FlexViewerAction.ZoomTrack, false, true);
            _zoomLevel = new ButtonActionElement(fv, fv._sbZoomLevelButton, FlexViewerAction.ZoomLevel, false, true);
        }

        /// <summary>
        /// Gets the element for the StatusLabel item.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.StatusLabel", "Gets the element for the StatusLabel item.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public LabelActionElement StatusLabel
        {
            get
            {
                return _statusLabel;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeStatusLabel()
        {
            // Returning false keeps an unmodified element out of InitializeComponent.
            return Util.ShouldSerializeObject( _statusLabel );
        }
        /// <summary>
        /// Gets the element for the ProgressBar item.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.ProgressBar", "Gets the element for the ProgressBar item.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public BaseActionElement ProgressBar
        {
            get
            {
                return _progressBar;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeProgressBar()
        {
            return Util.ShouldSerializeObject( _progressBar );
        }
        /// <summary>
        /// Gets the element for the RotateCounterClockwise action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.RotateCounterClockwise", "Gets the element for the RotateCounterClockwise action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public BaseActionElement RotateCounterClockwise
        {
            get
            {
                return _rotateCCW;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeRotateCounterClockwise()
        {
            return Util.ShouldSerializeObject( _rotateCCW );
        }
        /// <summary>
        /// Gets the element for the RotateClockwise action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.RotateClockwise", "Gets the element for the RotateClockwise action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public BaseActionElement RotateClockwise
        {
            get
            {
                return _rotateCW;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeRotateClockwise()
        {
            return Util.ShouldSerializeObject( _rotateCW );
        }
        /// <summary>
        /// Gets the element for the PageViewSingle action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.PageViewSingle", "Gets the element for the PageViewSingle action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement PageViewSingle
        {
            get
            {
                return _pageViewSingle;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializePageViewSingle()
        {
            return Util.ShouldSerializeObject( _pageViewSingle );
        }
        /// <summary>
        /// Gets the element for the PageViewContinuous action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.PageViewContinuous", "Gets the element for the PageViewContinuous action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement PageViewContinuous
        {
            get
            {
                return _pageViewContinuous;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializePageViewContinuous()
        {
            return Util.ShouldSerializeObject( _pageViewContinuous );
        }
        /// <summary>
        /// Gets the element for the PageViewTwoUp action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.PageViewTwoUp", "Gets the element for the PageViewTwoUp action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement PageViewTwoUp
        {
            get
            {
                return _pageViewTwoUp;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializePageViewTwoUp()
        {
            return Util.ShouldSerializeObject( _pageViewTwoUp );
        }
        /// <summary>
        /// Gets the element for the PageViewTwoUpContinuous action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.PageViewTwoUpContinuous", "Gets the element for the PageViewTwoUpContinuous action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement PageViewTwoUpContinuous
        {
            get
            {
                return _pageViewTwoUpContinuous;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializePageViewTwoUpContinuous()
        {
            return Util.ShouldSerializeObject( _pageViewTwoUpContinuous );
        }
        /// <summary>
        /// Gets the element for the ZoomTrack item.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.ZoomTrack", "Gets the element for the ZoomTrack item.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public BaseActionElement ZoomTrack
        {
            // This getter never returns null, because the constructor always assigns the field.
            get
            {
                return _zoomTrack;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeZoomTrack()
        {
            return Util.ShouldSerializeObject( _zoomTrack );
        }
        /// <summary>
        /// Gets the element for the ZoomLevel action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("StatusBarElements.ZoomLevel", "Gets the element for the ZoomLevel action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement ZoomLevel
        {
            // ZoomLevel is exposed as a button element, not as a text or label element.
            get
            {
                return _zoomLevel;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeZoomLevel()
        {
            return Util.ShouldSerializeObject( _zoomLevel );
        }
    }
}
