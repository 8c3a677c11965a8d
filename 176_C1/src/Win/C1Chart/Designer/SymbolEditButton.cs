/*
 * Shows the current marker symbol (shape, fill color, size, outline color, outline width) as a
 * caption and a small drawn sample, and edits those values with SymbolEditorForm when clicked. A
 * click copies all five values into the form, shows it modally, copies them back whatever the
 * outcome and repaints. An empty outline color means the sample is drawn without an outline.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;

using C1.Util.Localization;

namespace C1.Win.C1Chart.Designer
{
	internal class SymbolEditButton : DropDownButton
	{
		// symbol
		private Color _clr = Color.Red;
		private Color _oclr = Color.Red;
		private int	_sz;
		private int	_ow;
		private SymbolShapeEnum	_shape;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Color
		{
			get
			{
				return _clr;
			}
			set
			{
				_clr = value;
				Invalidate();
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color OutlineColor
		{
			get
			{
				return _oclr;
			}
			set
			{
				_oclr = value;
				Invalidate();
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SymbolSize
		{
			get
			{
				return _sz;
			}
			set
			{
				_sz = value;
				Invalidate();
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int OutlineWidth
		{
			get
			{
				return _ow;
			}
			set
			{
				_ow = value;
				Invalidate();
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SymbolShapeEnum Shape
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

		/// <summary>
		/// Captions are shared by all instances and fetched on the first construction. The null
		/// check on _sSymbol guards both strings.
		/// </summary>
		static string	_sNoSymbol;
		static string	_sSymbol;
		public SymbolEditButton() : base()
		{
			if (_sSymbol == null)
			{
				_sSymbol = C1Localizer.GetString("Symbol");
				_sNoSymbol = C1Localizer.GetString("No symbol");
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// Shape value 0 is treated as no symbol, both for the caption and for the sample.
			if (_shape == 0)
				Text = _sNoSymbol;
			else
				Text = _sSymbol;
			base.OnPaint (e);

			// The sample is centred 36 pixels left of the right edge, at mid height.
			int x = this.ClientRectangle.Right - 36;
			int ycenter = this.ClientRectangle.Y + this.ClientRectangle.Height/2;
			if (_shape != 0)
			{
				// The designer's shape value is cast by number to the chart base enum.
				C1.Win.C1ChartBase.baseSymbolDraw b = new C1.Win.C1ChartBase.baseSymbolDraw(
					(C1.Win.C1ChartBase.SymbolShapeEnum)_shape, _clr, _sz);
				// Outline color and width are passed on only when an outline color is set.
				if (!_oclr.IsEmpty)
				{
					b.Color2 = _oclr;
					b.Size2 = _ow;
				}
				// symbol button drawing rule: size will not exceed 12
				if (b.Size > 12)
					b.Size = 12;
				if (b.Size2 > 2)
					b.Size2 = 2;
				b.Draw(e.Graphics, new Point(x, ycenter));
				b.Dispose();
			}
		}
		protected override void OnClick(EventArgs e)
		{
			SymbolEditorForm f = new SymbolEditorForm(this);
			f.Color = _clr;
			f.Shape = _shape;
			f.OutlineColor = _oclr;
			f.SymbolSize = _sz;
			f.OutlineWidth = _ow;
			
			f.ShowDialog();

			_clr = f.Color;
			_shape = f.Shape;
			_oclr = f.OutlineColor;
			_sz = f.SymbolSize;
			_ow = f.OutlineWidth;
			
			base.OnClick (e);
			Invalidate();
		}
	}
}
