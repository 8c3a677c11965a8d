/*
 * Drop-down list button for choosing a ChartSymbolShape, filled with every value of that enum,
 * that draws the selected shape beside its label. OnPaint sets the label from the selection before
 * base painting. It then draws the shape at size 7 in ForeColor, 36 pixels left of the right edge
 * at the vertical middle, the same place SymbolEditButton uses.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    //************************************************************************
	// SymbolShapeButton

    internal class SymbolShapeButton : Common.ListButton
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
            Items = Enum.GetValues(typeof(ChartSymbolShape));
        }

        // to draw
        protected override void OnPaint(PaintEventArgs e)
        {
            ChartSymbolShape shape = ChartSymbolShape.NoSymbol;
            // With no selection, Text keeps its current value and no symbol is drawn; NoSymbol
            // changes the label but also draws nothing.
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
            SymbolDraw symDrawer = new SymbolDraw(shape, ForeColor, 7);
            int xPos = ClientRectangle.Right - 36;
            int yPos = ClientRectangle.Y + ClientRectangle.Height / 2;
            symDrawer.Draw(e.Graphics, new Point(xPos, yPos));
            symDrawer.Dispose();
        }
    }   
}
