using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    /// <summary>
    /// Custom button with dropdown color picker.
    /// </summary>
    internal class ColorPickerButton : DropDownButton
    {
        private SolidBrush _brush;
        private Color _color = Color.Red;

        /// <summary>
        /// Creates new instance of <see cref="ColorPickerButton"/>.
        /// </summary>
        public ColorPickerButton ()
        {
            _brush = new SolidBrush(_color);
        }

        /// <summary>
        /// Selected color.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                Invalidate();
            }
        }

        /// <summary>
        /// On paint override to draw Color button
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The swatch spans Right - 53 to Right - 23, just left of the 15-pixel drop-down arrow
            // that DropDownButton draws from Right - 20.
            Rectangle rect = new Rectangle(ClientRectangle.Right - 53, ClientRectangle.Top + 5, 30, ClientRectangle.Height - 10);
            // Null once the button has been disposed.
            if (_brush == null)
                return;
            _brush.Color = _color;
            e.Graphics.FillRectangle(_brush, rect);
        }

        /// <summary>
        /// On click method overridden to show Color Picker.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(System.EventArgs e)
        {
            // Color is read back as soon as ShowDialog returns. This works because DoEvents
            // defaults to true and the picker blocks until it closes. base.OnClick runs
            // afterwards, so Click handlers see the new color.
            IsDialog = true;

            ColorPickerForm colorPicker = new ColorPickerForm(this);
            colorPicker.Color = Color;
            colorPicker.ShowDialog();

            Color = colorPicker.Color;

            base.OnClick (e);
            IsDialog = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _brush != null)
            {
                _brush.Dispose();
                _brush = null;
            }
            base.Dispose(disposing);
        }
    }
}
