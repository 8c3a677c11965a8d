/*
 * Groups the seven ButtonActionElement objects that wrap the viewer's context-menu buttons, one
 * per FlexViewerAction, and exposes them as read-only properties for the designer's property grid.
 * The internal constructor builds every element from a button field of the owning viewer, and each
 * element registers itself with that viewer through the base constructor. Content serialization
 * visibility makes a designer write each element's changed inner properties rather than replace
 * the element. Every ShouldSerialize method delegates that decision for its element to
 * Util.ShouldSerializeObject.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.FlexViewer.Localization;
using C1.Win.Ribbon;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Serves as a collection of context menu elements.
    /// </summary>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class ContextMenuElements
    {
        /// <summary>
        /// Created once in the constructor and never reassigned, so each property returns the same
        /// instance for the lifetime of this object.
        /// </summary>
        private ButtonActionElement _copyText;
        private ButtonActionElement _deselectAll;
        private ButtonActionElement _selectAll;
        private ButtonActionElement _selectTool;
        private ButtonActionElement _zoomIn;
        private ButtonActionElement _zoomOut;
        private ButtonActionElement _findText;

        /// <summary>
        /// Requires the viewer's context-menu button fields to be set beforehand, each a
        /// RibbonButton or RibbonSplitButton. The viewer's main ribbon must also exist, because
        /// each element reads its QAT membership to record a ShowInQat default.
        /// </summary>
        internal ContextMenuElements(SelbeVex fv)
        {
            // Elements are registered with the viewer in this order, since each base constructor
            // calls AddActionElement; all use the defaults of not for the minimized ribbon and
            // visible.
            _copyText = new ButtonActionElement(fv, fv._ctxCopyButton, FlexViewerAction.CopyText);
            _deselectAll = new ButtonActionElement(fv, fv._ctxDeselectAllButton, FlexViewerAction.DeselectAll);
            _selectAll = new ButtonActionElement(fv, fv._ctxSelectAllButton, FlexViewerAction.SelectAll);
            // The field is named _selectTool, but the property and its ShouldSerialize method use
            // SelectTextTool; the method name must match the property name for the designer's
            // by-name ShouldSerialize lookup.
            _selectTool = new ButtonActionElement(fv, fv._ctxSelectToolButton, FlexViewerAction.SelectTextTool);
            _zoomIn = new ButtonActionElement(fv, fv._ctxZoomInButton, FlexViewerAction.ZoomIn);
            _zoomOut = new ButtonActionElement(fv, fv._ctxZoomOutButton, FlexViewerAction.ZoomOut);
            _findText = new ButtonActionElement(fv, fv._ctxFindTextButton, FlexViewerAction.FindText);
        }

        /// <summary>
        /// Gets the element for the <see cref="FlexViewerAction.CopyText"/> action.
        /// </summary>
        [C1Description("ContextMenuElements.CopyText", "Gets the element for the CopyText action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonActionElement CopyText
        {
            get { return _copyText; }
        }
        /// <summary>
        /// Protected rather than public; the designer finds these methods by name through
        /// reflection, which also sees non-public members.
        /// </summary>
        protected bool ShouldSerializeCopyText()
        {
            return Util.ShouldSerializeObject(_copyText);
        }

        /// <summary>
        /// Gets the element for the <see cref="FlexViewerAction.DeselectAll"/> action.
        /// </summary>
        [C1Description("ContextMenuElements.DeselectAll", "Gets the element for the DeselectAll action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonActionElement DeselectAll
        {
            get { return _deselectAll; }
        }
        protected bool ShouldSerializeDeselectAll()
        {
            return Util.ShouldSerializeObject(_deselectAll);
        }

        /// <summary>
        /// Gets the element for the <see cref="FlexViewerAction.SelectAll"/> action.
        /// </summary>
        [C1Description("ContextMenuElements.SelectAll", "Gets the element for the SelectAll action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonActionElement SelectAll
        {
            get { return _selectAll; }
        }
        protected bool ShouldSerializeSelectAll()
        {
            return Util.ShouldSerializeObject(_selectAll);
        }

        /// <summary>
        /// Gets the element for the <see cref="FlexViewerAction.SelectTextTool"/> action.
        /// </summary>
        [C1Description("ContextMenuElements.SelectTextTool", "Gets the element for the SelectTextTool action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonActionElement SelectTextTool
        {
            get { return _selectTool; }
        }
        protected bool ShouldSerializeSelectTextTool()
        {
            return Util.ShouldSerializeObject(_selectTool);
        }

        /// <summary>
        /// Gets the element for the <see cref="FlexViewerAction.ZoomIn"/> action.
        /// </summary>
        [C1Description("ContextMenuElements.ZoomIn", "Gets the element for the ZoomIn action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonActionElement ZoomIn
        {
            get { return _zoomIn; }
        }
        protected bool ShouldSerializeZoomIn()
        {
            return Util.ShouldSerializeObject(_zoomIn);
        }

        /// <summary>
        /// Gets the element for the <see cref="FlexViewerAction.ZoomOut"/> action.
        /// </summary>
        [C1Description("ContextMenuElements.ZoomOut", "Gets the element for the ZoomOut action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonActionElement ZoomOut
        {
            get { return _zoomOut; }
        }
        protected bool ShouldSerializeZoomOut()
        {
            return Util.ShouldSerializeObject(_zoomOut);
        }

        /// <summary>
        /// Gets the element for the <see cref="FlexViewerAction.FindText"/> action.
        /// </summary>
        [C1Description("ContextMenuElements.FindText", "Gets the element for the FindText action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonActionElement FindText
        {
            get { return _findText; }
        }
        /// <summary>
        /// Last of the seven pairs; adding an element takes a new field, a constructor line, a
        /// property and a ShouldSerialize method named after that property.
        /// </summary>
        protected bool ShouldSerializeFindText()
        {
            return Util.ShouldSerializeObject(_findText);
        }
    }
}
