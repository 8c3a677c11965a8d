using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.FlexViewer;
using C1.Win.FlexViewer.Localization;
using C1.Win.Ribbon;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents an element corresponding to a <see cref="RibbonLabel"/>.
    /// </summary>
    public class LabelActionElement : BaseActionElement
    {
        private string _textFormat;
        private string _textDefault;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelActionElement"/> class.
        /// </summary>
        /// <param name="fv"><see cref="SelbeVex"/> object that owns this element.</param>
        /// <param name="ribbonLabel">Corresponding ribbon item.</param>
        /// <param name="action">Corresponding action.</param>
        /// <param name="forMinimizedRibbon">Indicates whether this element is for the minimized ribbon.</param>
        /// <param name="visibleDefault">Default visibility of the element.</param>
        public LabelActionElement(SelbeVex fv, RibbonLabel ribbonLabel, FlexViewerAction action, bool forMinimizedRibbon = false, bool visibleDefault = true)
            : base(fv, ribbonLabel, action, forMinimizedRibbon, visibleDefault)
        {
            _textDefault = ribbonLabel.Text;
            // The label keeps its own format string separate from the ribbon label's displayed
            // text.
            _textFormat = _textDefault;
        }

        #region object model

        /// <summary>
        /// Gets or sets the label format text.
        /// </summary>
        [C1Description("LabelActionElement.Text", "Gets or sets the label format text.")]
        public string Text
        {
            // Returns the format string, not the text currently shown in the ribbon label.
            get { return _textFormat; }
            set
            {
                if (_textFormat != value)
                {
                    _textFormat = value;
                    // While the viewer is already changing action state, it refreshes the text
                    // itself, so no update is pushed from here.
                    if (!FlexViewer.InActionStateChange)
                    {
                        FlexViewer.UpdateActionText(Action);
                    }
                }
            }
        }
        protected internal bool ShouldSerializeText()
        {
            // String comparison by value; null and empty count as different.
            return Text != TextDefault;
        }
        protected internal void ResetText()
        {
            Text = TextDefault;
        }
        /// <summary>
        /// Gets the default value of the <see cref="Text"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TextDefault
        {
            get { return _textDefault; }
            set
            {
                _textDefault = value ?? string.Empty;
                ResetText();
            }
        }
        #endregion
    }
}
