/*
 * A drop-down style button that shows a chart symbol's shape, fill color, outline color and width,
 * and size, and edits them through SymbolEditorForm. Each property setter stores its value and
 * repaints. OnPaint sets the caption to "Symbol" or "No symbol" and draws a size-capped preview
 * near the right edge. OnClick copies the state into the form, shows it modally, reads every value
 * except DefColor back, and repaints once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	internal class SymbolEditButton : C1.Win.FlexReport.FlexObjectDesigners.Common.DropDownButton
	{
		private int _symbolSize;
		private int _outlineWidth;
		private ChartSymbolShape _shape;
		private Color _defColor = Color.Black;
		private Color _color = Color.Red, _outlineColor = Color.Red;
		/// <summary>
		/// Captions shared by all instances; the first constructed button assigns them.
		/// </summary>
		static string _sNoSymbol;
		static string _sSymbol;

		public SymbolEditButton()
		{
			// Only the first instance sets the captions; later instances return at once.
			if (_sSymbol != null)
				return;
			_sSymbol = "Symbol";
			_sNoSymbol = "No symbol";
		}

		/// <summary>
		/// Write-only; used instead of a transparent fill color, both in the preview and in the
		/// editor form.
		/// </summary>
		internal Color DefColor
		{
			set { _defColor = value; }
		}
		
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Color
		{
			get { return _color; }
			set
			{
				_color = value;
				Invalidate();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color OutlineColor
		{
			get { return _outlineColor; }
			set
			{
				_outlineColor = value;
				Invalidate();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SymbolSize
		{
			get { return _symbolSize; }
			set
			{
				_symbolSize = value;
				Invalidate();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int OutlineWidth
		{
			get { return _outlineWidth; }
			set
			{
				_outlineWidth = value;
				Invalidate();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartSymbolShape Shape
		{
			get { return _shape; }
			set
			{
				_shape = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The caption is set before base painting so the base draws the current text.
			Text = _shape == ChartSymbolShape.NoSymbol ? _sNoSymbol : _sSymbol;
			base.OnPaint(e);
			if (_shape == ChartSymbolShape.NoSymbol)
				return;
			Color color = _color == Color.Transparent ? _defColor : _color;
			SymbolDraw s = new SymbolDraw(_shape, color, _symbolSize);
			// Outline values are put on the symbol only when the outline color is neither empty
			// nor transparent.
			if (_outlineColor.IsEmpty == false && _outlineColor != Color.Transparent)
			{
				s.Color2 = _outlineColor;
				s.Size2 = _outlineWidth;
			}
			// Only the preview is clamped so it fits the button: SymbolSize 20 is drawn at 12,
			// width 4 at 2, and the stored values stay unchanged.
			if (s.Size > 12) s.Size = 12;
			if (s.Size2 > 2) s.Size2 = 2;
			int x = ClientRectangle.Right - 36;
			int y = ClientRectangle.Y + ClientRectangle.Height/2;
			s.Draw(e.Graphics, new Point(x, y));
			s.Dispose();
		}

		protected override void OnClick(EventArgs e)
		{
			SymbolEditorForm form = new SymbolEditorForm(this);
			form.DefColor = _defColor;
			form.Color = _color;
			form.Shape = _shape;
			form.OutlineColor = _outlineColor;
			form.SymbolSize = _symbolSize;
			form.OutlineWidth = _outlineWidth;
			form.ShowDialog();
			// Values are read back whatever the dialog result. Fields are assigned directly, so a
			// single Invalidate below repaints instead of one per setter.
			_color = form.Color;
			_shape = form.Shape;
			_outlineColor = form.OutlineColor;
			_symbolSize = form.SymbolSize;
			_outlineWidth = form.OutlineWidth;
			base.OnClick(e);
			Invalidate();
		}
	}
}
