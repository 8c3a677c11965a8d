/*
 * A list button offering every ChartSymbolShape value. When painting, it captions itself "Symbol"
 * or "No symbol" and draws a fixed size-7 preview of the selected shape in ForeColor near the
 * right edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	internal class SymbolShapeButton : C1.Win.FlexReport.FlexObjectDesigners.Common.ListButton
	{
		static string _sNoSymbol;
		static string _sSymbol;

		public SymbolShapeButton()
		{
			if (_sNoSymbol == null)
			{
				_sNoSymbol = "No symbol";
				_sSymbol = "Symbol";
			}
			// Items are all enum values, in declaration order.
			Items = Enum.GetValues(typeof(ChartSymbolShape));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			ChartSymbolShape shape = ChartSymbolShape.NoSymbol;
			// With nothing selected, the text stays unchanged and no symbol is drawn.
			if (ListBox.SelectedItem != null)
			{
				shape = (ChartSymbolShape)ListBox.SelectedItem;
				Text = shape == ChartSymbolShape.NoSymbol ? _sNoSymbol : _sSymbol;
			}
			base.OnPaint(e);
			if (ListBox.SelectedItem == null)
				return;
			if (shape == ChartSymbolShape.NoSymbol)
				return;
			SymbolDraw s = new SymbolDraw(shape, ForeColor, 7);
			int x = ClientRectangle.Right - 36;
			int y = ClientRectangle.Y + ClientRectangle.Height/2;
			s.Draw(e.Graphics, new Point(x, y));
			s.Dispose();
		}
	}
}
