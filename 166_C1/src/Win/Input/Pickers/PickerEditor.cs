/*
 * A TextBox that forwards mouse enter and leave and focus changes to the picker view stored in its
 * Tag. When it is empty and unfocused, it also paints a placeholder string over itself.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using static C1.Win.Input.Pickers.WndProcHelper;

namespace C1.Win.Input.Pickers
{
    [ExcludeFromCodeCoverage]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class PickerEditor : TextBox, IPickerEditor
    {
        private IPickerView _owner;
        /// <summary>
        /// Resolved lazily from Tag on first use and then cached, so Tag must hold an IPickerView
        /// before the first forwarded event. Later changes to Tag are ignored.
        /// </summary>
        private IPickerView Owner 
        { 
            get
            {
                if (_owner == null)
                {
                    _owner = Tag as IPickerView;
                }
                return _owner;
            }
        }

        public string PlaceHolder { get; set; } = string.Empty;
        public Color PlaceHolderForeColor { get; set; }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            Owner.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            Owner.OnMouseLeave(e);
        }
        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            Owner.OnGotFocus(e);
        }
        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            Owner.OnLostFocus(e);
        }
        protected override void WndProc(ref Message m)
        {
            // The base paint runs first, so the placeholder is drawn on top of the native text box
            // painting.
            base.WndProc(ref m);
            // The placeholder is drawn only when all of these hold: the message is a paint, the
            // box has no focus and no text, and a placeholder is set.
            if (m.Msg == WM_PAINT && !Focused && string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(PlaceHolder))
            {
                using (Graphics g = CreateGraphics())
                {
                    TextFormatFlags flags = TextFormatFlags.NoPadding;
                    if (Multiline)
                    {
                        // In multiline mode the placeholder wraps within ClientRectangle instead
                        // of drawing on one line.
                        flags |= TextFormatFlags.WordBreak;
                    }
                    TextRenderer.DrawText(g, PlaceHolder, Font, ClientRectangle, PlaceHolderForeColor, BackColor, flags);
                }
            }
        }
        #region IPickerEditor
        object IPickerEditor.Tag { get => Tag; set => Tag = value; }
        #endregion
    }
}
