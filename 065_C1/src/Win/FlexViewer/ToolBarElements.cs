using System.ComponentModel;
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents elements located in the viewer's toolbar.
    /// </summary>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class ToolBarElements
    {
        private ButtonActionElement _printLayout;
        private ButtonActionElement _parameters;
        private ButtonActionElement _outlines;
        private ButtonActionElement _thumbnails;
        private BaseActionElement _separator1;        
        private ButtonActionElement _firstPage;
        private ButtonActionElement _prevPage;
        private TextBoxActionElement _pageNumberBox;
        private LabelActionElement _pageCountLabel;
        private ButtonActionElement _nextPage;
        private ButtonActionElement _lastPage;
        private BaseActionElement _separator2;        
        private ButtonActionElement _print;
        private ButtonActionElement _export;
        private ButtonActionElement _findTextTool;
        private ButtonActionElement _minimizeRibbon;
        private ButtonActionElement _expandRibbon;

        /// <summary>
        /// Every toolbar element except the two ribbon buttons passes true as the fourth
        /// constructor argument. Check that pattern when adding a new element.
        /// </summary>
        internal ToolBarElements(SelbeVex fv)
        {
            _printLayout = new ButtonActionElement(fv, fv._tbPaginatedButton, FlexViewerAction.PrintLayout, true, true);
            _parameters = new ButtonActionElement(fv, fv._tbParametersButton, FlexViewerAction.Parameters, true, true);
            _outlines = new ButtonActionElement(fv, fv._tbOutlinesButton, FlexViewerAction.Outlines, true, true);
            _thumbnails = new ButtonActionElement(fv, fv._tbThumbnailsButton, FlexViewerAction.Thumbnails, true, true);
            // Both toolbar separators use FlexViewerAction.None and have no public property, so
            // they are not customisable in the designer.
            _separator1 = new BaseActionElement(fv, fv._tbSeparator1, FlexViewerAction.None, true, true);            
            _firstPage = new ButtonActionElement(fv, fv._tbFirstPageButton, FlexViewerAction.FirstPage, true, true);
            _prevPage = new ButtonActionElement(fv, fv._tbPrevPageButton, FlexViewerAction.PrevPage, true, true);
            // The page number box and the page count label use their own wrapper types, unlike the
            // surrounding buttons.
            _pageNumberBox = new TextBoxActionElement(fv, fv._tbPageNumberBox, FlexViewerAction.PageNumberBox, true, true);
            _pageCountLabel = new LabelActionElement(fv, fv._tbPageCountLabel, FlexViewerAction.PageCountLabel, true, true);
            _nextPage = new ButtonActionElement(fv, fv._tbNextPageButton, FlexViewerAction.NextPage, true, true);
            _lastPage = new ButtonActionElement(fv, fv._tbLastPageButton, FlexViewerAction.LastPage, true, true);
            _separator2 = new BaseActionElement(fv, fv._tbSeparator2, FlexViewerAction.None, true, true);
            _print = new ButtonActionElement(fv, fv._tbPrintButton, FlexViewerAction.Print, true, true);
            _export = new ButtonActionElement(fv, fv._tbExportButton, FlexViewerAction.Export, true, true);
            _findTextTool = new ButtonActionElement(fv, fv._tbFindTextButton, FlexViewerAction.FindTextTool, true, true);
            // The minimize and expand ribbon buttons are the only toolbar elements created with
            // false as the fourth argument.
            _minimizeRibbon = new ButtonActionElement(fv, fv._tbMinimizeRibbonButton, FlexViewerAction.MinimizeRibbon, false, true);
            _expandRibbon = new ButtonActionElement(fv, fv._tbExpandRibbonButton, FlexViewerAction.ExpandRibbon, false, true);
        }

        /// <summary>
        /// Gets the element for the PrintLayout action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.PrintLayout", "Gets the element for the PrintLayout action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement PrintLayout
        {
            // The getter always returns the instance created in the constructor, so designer edits
            // apply directly to the live toolbar element.
            get
            {
                return _printLayout;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializePrintLayout()
        {
            // Returning false leaves an untouched element out of the generated code.
            return Util.ShouldSerializeObject( _printLayout );
        }
        /// <summary>
        /// Gets the element for the Parameters action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.Parameters", "Gets the element for the Parameters action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement Parameters
        {
            get
            {
                return _parameters;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeParameters()
        {
            return Util.ShouldSerializeObject( _parameters );
        }
        /// <summary>
        /// Gets the element for the Outlines action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.Outlines", "Gets the element for the Outlines action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement Outlines
        {
            get
            {
                return _outlines;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeOutlines()
        {
            return Util.ShouldSerializeObject( _outlines );
        }
        /// <summary>
        /// Gets the element for the Thumbnails action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.Thumbnails", "Gets the element for the Thumbnails action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement Thumbnails
        {
            get
            {
                return _thumbnails;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeThumbnails()
        {
            return Util.ShouldSerializeObject( _thumbnails );
        }
        /// <summary>
        /// Gets the element for the FirstPage action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.FirstPage", "Gets the element for the FirstPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement FirstPage
        {
            get
            {
                return _firstPage;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeFirstPage()
        {
            return Util.ShouldSerializeObject( _firstPage );
        }
        /// <summary>
        /// Gets the element for the PrevPage action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.PrevPage", "Gets the element for the PrevPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement PrevPage
        {
            get
            {
                return _prevPage;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializePrevPage()
        {
            return Util.ShouldSerializeObject( _prevPage );
        }
        /// <summary>
        /// Gets the element for the PageNumberBox item.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.PageNumberBox", "Gets the element for the PageNumberBox item.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public TextBoxActionElement PageNumberBox
        {
            get
            {
                return _pageNumberBox;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializePageNumberBox()
        {
            return Util.ShouldSerializeObject( _pageNumberBox );
        }
        /// <summary>
        /// Gets the element for the PageCountLabel item.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.PageCountLabel", "Gets the element for the PageCountLabel item.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public LabelActionElement PageCountLabel
        {
            get
            {
                return _pageCountLabel;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializePageCountLabel()
        {
            return Util.ShouldSerializeObject( _pageCountLabel );
        }
        /// <summary>
        /// Gets the element for the NextPage action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.NextPage", "Gets the element for the NextPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement NextPage
        {
            get
            {
                return _nextPage;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeNextPage()
        {
            return Util.ShouldSerializeObject( _nextPage );
        }
        /// <summary>
        /// Gets the element for the LastPage action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.LastPage", "Gets the element for the LastPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement LastPage
        {
            get
            {
                return _lastPage;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeLastPage()
        {
            return Util.ShouldSerializeObject( _lastPage );
        }
        /// <summary>
        /// Gets the element for the Print action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.Print", "Gets the element for the Print action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement Print
        {
            get
            {
                return _print;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializePrint()
        {
            return Util.ShouldSerializeObject( _print );
        }
        /// <summary>
        /// Gets the element for the Export action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.Export", "Gets the element for the Export action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement Export
        {
            get
            {
                return _export;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeExport()
        {
            return Util.ShouldSerializeObject( _export );
        }
        /// <summary>
        /// Gets the element for the FindTextTool action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.FindTextTool", "Gets the element for the FindTextTool action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement FindTextTool
        {
            get
            {
                return _findTextTool;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeFindTextTool()
        {
            return Util.ShouldSerializeObject( _findTextTool );
        }
        /// <summary>
        /// Gets the element for the MinimizeRibbon action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.MinimizeRibbon", "Gets the element for the MinimizeRibbon action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement MinimizeRibbon
        {
            get
            {
                return _minimizeRibbon;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeMinimizeRibbon()
        {
            return Util.ShouldSerializeObject( _minimizeRibbon );
        }
        /// <summary>
        /// Gets the element for the ExpandRibbon action.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("ToolBarElements.ExpandRibbon", "Gets the element for the ExpandRibbon action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content) ]
        public ButtonActionElement ExpandRibbon
        {
            get
            {
                return _expandRibbon;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>False if value was not modified otherwise true.</returns>
        protected bool ShouldSerializeExpandRibbon()
        {
            return Util.ShouldSerializeObject( _expandRibbon );
        }
    }
}
