/*
 * Displays a node cell's value as text inside a one-column, one-row grid panel holding a single
 * TextElement. SetStyle stores the cell styles and copies wrapping and alignment onto the text
 * element. SetFormat sets the format string that SetValue then uses to turn values into text.
 * ToolTipText measures the text against the space it has and offers a tooltip only when the text
 * does not fit.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.TreeView
{
    internal class TextPresenterElement : GridPanel, ICellContentPresenter, IToolTipElement
    {
        TextElement _textElement;
        TreeNodeCellStyles _styles;

        public TextPresenterElement()
        {
            this.Focusable = true;
            this.Columns.Add(new GridColumn());
            GridRow row = new GridRow();
            this.Rows.Add(row);
            this.ShowFocusRectangle = true;
            _textElement = new TextElement();
            _textElement.Style = new Style();
            _textElement.Style.Padding = new Thickness(1, 3, 1, 5);
            row.Children.Add(_textElement);
        }

        #region ICellContentPresenter
        public virtual void SetStyle(TreeNodeCellStyles styles)
        {
            // The stored styles are read later by ToolTipText for the font, so SetStyle has to run
            // before a tooltip is asked for.
            this._styles = styles;
            // Layout is marked dirty only when word wrapping changes, since wrapping can change
            // the measured size. Alignment changes are applied without a new layout.
            if (this._textElement.Style.WordWrap != styles.WordWrap)
            {
                this._textElement.Style.WordWrap = styles.WordWrap;
                this.SetDirty(true);
            }
            this._textElement.Style.HorizontalAlignment = TreeNodeCellStyles.FromHorizontalAlignment(styles.HorizontalAlign);
            this._textElement.Style.VerticalAlignment = TreeNodeCellStyles.FromVerticalAlignment(styles.VerticalAlign);
        }

        public virtual void SetValue(object value)
        {
            // Non-null values go through the style's FormatValue, which takes the string stored by
            // SetFormat; null shows as empty text.
            if (value != null)
                this._textElement.Text = this._textElement.Style.FormatValue(value);
            else
                this._textElement.Text = string.Empty;
        }
        #endregion ICellContentPresenter

        /// <summary>
        /// Focus is forwarded to the inner text element, and the base handler is not called.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            this._textElement.OnGotFocus(e);
        }

        public override bool IsEnabled
        {
            get
            {
                // In design mode a disabled node still counts as enabled, which keeps it usable in
                // the designer.
                return (this.Node.Enabled || this.Node.TreeModel.IsDesignMode) && base.IsEnabled;
            }
        }

        /// <summary>
        /// Gets or sets the text for this item.
        /// </summary>
        public string Text
        {
            get
            {
                return this._textElement.Text;
            }
            set
            {
                this._textElement.Text = value;
            }
        }
        /// <summary>
        /// Gets or sets the node that this element belongs to.
        /// </summary>
        public C1TreeNode Node { get; set; }
        /// <summary>
        /// Get the owner of this element
        /// </summary>
        protected NodePresenter Owner
        {
            get
            {
                // Looks up the nearest NodeCellPresenter ancestor and returns its owner.
                return ((NodeCellPresenter)(GetParentOfType(typeof(NodeCellPresenter)))).Owner;
            }
        }
        protected bool UseTheme
        {
            get
            {
                return this.Node.TreeModel.UseTheme;
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets the ToolTip text to display
        /// for this element. This value is null for the base element.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                Size size = this._textElement.ContentBounds.Size;
                if (!size.IsEmpty)
                {
                    // For example, content space of 100x20 with text that measures 140x16 gives a
                    // width that does not fit, so the full text is returned. Text measuring 80x16
                    // fits and yields an empty string.
                    Size tsize = TextRenderer.MeasureText(this._textElement.Text, _styles.Font, size, this._textElement.Style.TFormatFlags);

                    if (tsize.Width <= size.Width && tsize.Height <= size.Height)
                        return string.Empty;
                    return this._textElement.Text;
                }
                // Before layout has given the text element a size, no tooltip is offered.
                return string.Empty;

            }
        }

        public void SetFormat(string format)
        {
            _textElement.Style.Format = format;
        }
    }
}
