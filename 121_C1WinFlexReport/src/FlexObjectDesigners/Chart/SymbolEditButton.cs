/*
 * Shows a chart symbol's settings on a drop-down style button and edits them in a popup
 * SymbolEditorForm. The five public properties store a value and repaint. OnPaint labels the
 * button and draws a size-limited preview of the symbol near its right edge. OnClick copies the
 * fields into the form, shows it modally, then copies the form's values back and repaints.
 * DefColor is the fill used when Color is Transparent; it is passed to the form but never read
 * back from it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexObjectDesigners.Common;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    //************************************************************
    // SymbolEditButton
    internal class SymbolEditButton : DropDownButton
    {
        /// <summary>
        /// Label texts shared by all instances, filled in by the first constructor call.
        /// </summary>
        static string _sNoSymbol;
        static string _sSymbol;

        int _symbolSize;
        int _outlineWidth;
        Color _defColor = Color.Black;
        Color _color = Color.Red;
        Color _outlineColor = Color.Red;
        ChartSymbolShape _shape;

        public SymbolEditButton()
            : base()
        {
            // Once the first instance has set the shared labels, later constructors skip the
            // assignment.
            if (_sSymbol != null)
                return;
            _sSymbol = "Symbol"; _sNoSymbol = "No symbol";
        }

        // default color (if Color is Transparent)
        internal Color DefColor
        {
            set { _defColor = value; }
        }

		/// <summary>
		/// Gets or sets the symbol color.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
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
		/// Gets or sets the outline color.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color OutlineColor
        {
            get
            {
                return _outlineColor;
            }
            set
            {
                _outlineColor = value;
                Invalidate();
            }
        }
		/// <summary>
		/// Gets or sets the symbol size.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SymbolSize
        {
            get
            {
                return _symbolSize;
            }
            set
            {
                _symbolSize = value;
                Invalidate();
            }
        }

		/// <summary>
		/// Gets or sets the outline width.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int OutlineWidth
        {
            get
            {
                return _outlineWidth;
            }
            set
            {
                _outlineWidth = value;
                Invalidate();
            }
        }
		/// <summary>
		/// Gets or sets the symbol shape.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ChartSymbolShape Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                _shape = value;
                Invalidate();
            }
        }

        // to draw
        protected override void OnPaint(PaintEventArgs e)
        {
            // Text is set before base.OnPaint so the base drawing shows the label that matches the
            // current shape.
            Text = _shape == ChartSymbolShape.NoSymbol ? _sNoSymbol : _sSymbol;

            base.OnPaint(e);

            if (_shape == ChartSymbolShape.NoSymbol)
                return;
            // A Transparent fill falls back to DefColor, which defaults to Black.
            Color colr = _color == Color.Transparent ? _defColor : _color;
            SymbolDraw symDrawer = new SymbolDraw(_shape, colr, _symbolSize);
            // The outline is applied only for a non-empty, non-transparent outline color;
            // otherwise no outline color or width is assigned to the drawer.
            if (!_outlineColor.IsEmpty && _outlineColor != Color.Transparent)
            {
                symDrawer.Color2 = _outlineColor;
                symDrawer.Size2 = _outlineWidth;
            }
            // The symbol is shrunk to fit the button: a SymbolSize of 20 is drawn at 12 and an
            // OutlineWidth of 4 at 2, while the stored fields keep 20 and 4.
            if (symDrawer.Size > 12)
                symDrawer.Size = 12;
            if (symDrawer.Size2 > 2)
                symDrawer.Size2 = 2;

            // The symbol is centred 36 pixels left of the right edge at the vertical middle, for
            // example at (64, 11) for a 100 by 23 client area at the origin.
            int xPos = ClientRectangle.Right - 36;
            int yPos = ClientRectangle.Y + ClientRectangle.Height / 2;
            symDrawer.Draw(e.Graphics, new Point(xPos, yPos));
            symDrawer.Dispose();
        }

        protected override void OnClick(EventArgs e)
        {
            // The button is passed as owner, and the form uses it to place itself.
            SymbolEditorForm form = new SymbolEditorForm(this);
            form.DefColor = _defColor;
            form.Color = _color;
            form.Shape = _shape;
            form.OutlineColor = _outlineColor;
            form.SymbolSize = _symbolSize;
            form.OutlineWidth = _outlineWidth;

            form.ShowDialog();

            // Values are copied back whatever ShowDialog returns, so every edit made in the form
            // is kept; DefColor is not read back.
            _color = form.Color;
            _shape = form.Shape;
            _outlineColor = form.OutlineColor;
            _symbolSize = form.SymbolSize;
            _outlineWidth = form.OutlineWidth;

            // base.OnClick runs after the fields are updated, so Click handlers see the edited
            // values.
            base.OnClick(e);
            Invalidate();
        }
    }		// SymbolEditButton
}
