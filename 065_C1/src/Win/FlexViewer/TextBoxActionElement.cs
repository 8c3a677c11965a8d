using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.FlexViewer;
using C1.Win.FlexViewer.Localization;
using C1.Win.Ribbon;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents an element corresponding to a <see cref="RibbonTextBox"/>.
    /// </summary>
    public class TextBoxActionElement : BaseActionElement
    {
        private string _labelDefault = string.Empty;
        private string _keyTipDefault = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxActionElement"/> class.
        /// </summary>
        /// <param name="fv"><see cref="SelbeVex"/> object that owns this element.</param>
        /// <param name="ribbonTextBox">Corresponding ribbon item.</param>
        /// <param name="action">Corresponding action.</param>
        /// <param name="forMinimizedRibbon">Indicates whether this element is for the minimized ribbon.</param>
        /// <param name="visibleDefault">Default visibility of the element.</param>
        public TextBoxActionElement(SelbeVex fv, RibbonTextBox ribbonTextBox, FlexViewerAction action, bool forMinimizedRibbon = false, bool visibleDefault = true)
            : base(fv, ribbonTextBox, action, forMinimizedRibbon, visibleDefault)
        {
            // Defaults come from the ribbon text box as built; the empty-string initializers are
            // overwritten here.
            _labelDefault = ribbonTextBox.Label;
            _keyTipDefault = ribbonTextBox.KeyTip;
        }

        #region object model

        /// <summary>
        /// Gets or sets the label text.
        /// </summary>
        [C1Description("TextBoxActionElement.Label", "Gets or sets the label text.")]
        public string Label
        {
            // No backing field; a non-RibbonTextBox item makes this cast throw.
            get { return ((RibbonTextBox)RibbonItem).Label; } 
            set { ((RibbonTextBox)RibbonItem).Label = value; }
        }
        protected internal bool ShouldSerializeLabel()
        {
            return Label != LabelDefault;
        }
        protected internal void ResetLabel()
        {
            Label = LabelDefault;
        }
        /// <summary>
        /// Gets the default value of the <see cref="Label"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LabelDefault
        {
            get { return _labelDefault; }
            set
            {
                // Null is normalized to empty, and the label is then reset to the new default.
                _labelDefault = value ?? string.Empty;
                ResetLabel();
            }
        }

        /// <summary>
        /// Gets or sets the KeyTip text.
        /// </summary>
        [C1Description("TextBoxActionElement.KeyTip", "Gets or sets the KeyTip text.")]
        public string KeyTip
        {
            get { return ((RibbonTextBox)RibbonItem).KeyTip; }
            set { ((RibbonTextBox)RibbonItem).KeyTip = value; }
        }
        protected internal bool ShouldSerializeKeyTip()
        {
            // Comparison is by value; a null KeyTip differs from an empty default.
            return KeyTip != KeyTipDefault;
        }
        protected internal void ResetKeyTip()
        {
            KeyTip = KeyTipDefault;
        }
        /// <summary>
        /// Gets the default value of the <see cref="KeyTip"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string KeyTipDefault
        {
            get { return _keyTipDefault; }
            set
            {
                // Null is normalized to empty, and the KeyTip is then reset to the new default.
                _keyTipDefault = value ?? string.Empty;
                ResetKeyTip();
            }
        }
        #endregion
    }
}
