/*
 * Shows a node cell's text as a single TextElement inside a one-column, one-row grid panel.
 * SetStyle stores the cell styles and copies word wrap and alignment onto the element. SetFormat
 * sets the format string that SetValue uses to turn values into text. ToolTipText measures that
 * text with the stored styles' font, so SetStyle must have been called before it is read. Node
 * must be assigned before IsEnabled or UseTheme is read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.TreeView
{
    internal class TextPresenterElement : GridPanel, ICellContentPresenter, IToolTipElement
    {
        /// <summary>
        /// The only content element, created in the constructor. All text, style and focus calls go
        /// through it.
        /// </summary>
        private TextElement _textElement;

        public TextPresenterElement()
            : base()
        {
            Focusable = true;

            Columns.Add(new GridColumn());
            GridRow row = new GridRow();
            Rows.Add(row);

            ShowFocusRectangle = true;
            
            _textElement = new TextElement();
            _textElement.Style = new Style();
            _textElement.Style.Padding = new Thickness(1, 3, 1, 5);
            row.Children.Add(_textElement);
        }

        /// <summary>
        /// Holds the styles from the last SetStyle call. ToolTipText reads their font, so it is
        /// null until SetStyle has run.
        /// </summary>
        private TreeNodeCellStyles _styles;
        public virtual void SetStyle(TreeNodeCellStyles styles)
        {
            _styles = styles;

            // The element is marked dirty only when wrapping actually changes, since wrapping can
            // change the measured text size. Alignment is reassigned on every call without forcing
            // a new layout.
            if (_textElement.Style.WordWrap != styles.WordWrap)
            {
                _textElement.Style.WordWrap = styles.WordWrap;
                SetDirty(true);
            }

            _textElement.Style.HorizontalAlignment = TreeNodeCellStyles.FromHorizontalAlignment(styles.HorizontalAlign);
            _textElement.Style.VerticalAlignment = TreeNodeCellStyles.FromVerticalAlignment(styles.VerticalAlign);
        }

        public virtual void SetValue(object value)
        {
            if (value != null)
            {
                // Text is produced through the style's Format, so SetFormat must come before
                // SetValue. A format set afterwards does not reformat text that is already stored.
                _textElement.Text = _textElement.Style.FormatValue(value);
            }
            else
            {
                _textElement.Text = string.Empty;
            }
        }

        /// <summary>
        /// Focus is forwarded to the text element.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            _textElement.OnGotFocus(e);
        }

        /// <summary>
        /// Gets a value indicating whether the this element is interactively enabled.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                // In design mode, a disabled node still counts as enabled, but only while the base
                // panel is enabled too.
                return (Node.Enabled || Node.TreeModel.IsDesignMode) && base.IsEnabled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the text inside the cell.
        /// </summary>
        public string Text
        {
            get
            {
                return _textElement.Text;
            }
            set
            {
                _textElement.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the parent node of the cell.
        /// </summary>
        public C1TreeNode Node { get; set; }

        /// <summary>
        /// Gets the parent node presenter of the cell.
        /// </summary>
        protected NodePresenter Owner
        {
            // Finds an ancestor of type NodeCellPresenter and returns its Owner.
            get { return ((NodeCellPresenter)GetParentOfType(typeof(NodeCellPresenter))).Owner; }
        }
        
        /// <summary>
        /// Returns true if the node use an existing visual style.
        /// </summary>
        protected bool UseTheme
        {
            get { return Node.TreeModel.UseTheme; }
        }

        /// <summary>
        /// Returns the tootip text for this element.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                // An empty content size, as before the first layout, yields no tooltip.
                Size size = _textElement.ContentBounds.Size;
                if (!size.IsEmpty)
                {
                    // The text is measured within the content area using the element's format
                    // flags. For example, with a 100x20 area and text measuring 140x18, the width
                    // overflows and the full text becomes the tooltip. If the text measured 80x18
                    // instead, it fits and the tooltip is empty.
                    Size textSize = TextRenderer.MeasureText(_textElement.Text, _styles.Font, size, _textElement.Style.TFormatFlags);
                    if (textSize.Width <= size.Width && textSize.Height <= size.Height)
                        return string.Empty;
                    else
                        return _textElement.Text;
                }
                return string.Empty;
            }
        }

        public void SetFormat(string format)
        {
            _textElement.Style.Format = format;
        }
    }
}
