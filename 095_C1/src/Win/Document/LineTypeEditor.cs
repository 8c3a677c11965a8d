/*
 * Paints a preview swatch for a line in a property grid. It draws a horizontal stroke across the
 * middle of the cell in the line's color, width and dash pattern. Values that are not lines are
 * painted by the base editor.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.Document
{
    /// <exclude/>
	public class LineTypeEditor : UITypeEditor
	{
        /// <exclude/>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <exclude/>
        public override void PaintValue(PaintValueEventArgs e)
        {
            Line line = e.Value as Line;
            if (line == null)
            {
                base.PaintValue(e);
                return;
            }
            // Lines of style None paint nothing, leaving the swatch empty.
            if (line.Style == DashStyle.None)
                return;
            using (System.Drawing.Pen pen = new System.Drawing.Pen(line.Color))
            {
                // The line width is treated as twips and converted by Unit.Convert for the
                // target's vertical DPI to give the pen width.
                pen.Width = (float)Unit.Convert(line.Width, UnitTypeEnum.Twip, e.Graphics.DpiY);
                // Styles not matched here keep the pen's default solid pattern.
                switch (line.Style)
                {
                    case DashStyle.Solid:
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        break;
                    case DashStyle.Dash:
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        break;
                    case DashStyle.DashDot:
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                        break;
                    case DashStyle.DashDotDot:
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                        break;
                    case DashStyle.Dot:
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        break;
                }
                // The current clip is saved and later restored. The stroke, even from a wide pen,
                // is then confined to the swatch, and the grid's later painting is not affected.
                var clipBounds = e.Graphics.ClipBounds;
                e.Graphics.SetClip(e.Bounds);
                // The y position uses integer division. For example, Top 2 and Height 15 give 2 +
                // 7 = 9.
                e.Graphics.DrawLine(pen, e.Bounds.Left, e.Bounds.Top + e.Bounds.Height / 2, e.Bounds.Right, e.Bounds.Top + e.Bounds.Height / 2);
                e.Graphics.SetClip(clipBounds);
            }
        }
    }
}
