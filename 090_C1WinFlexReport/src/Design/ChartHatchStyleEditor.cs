/*
 * Paints a ChartHatchStyle preview with colors read from the edited object, defaulting to black
 * and white without a context. The second color is looked up as BackColor2, then Color2, then
 * ForeColor. None or an empty second color gives a solid fill in the first color.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.Design
{
	/// <summary>
	/// ChartModel hatch style custom editor.
	/// </summary>
	class ChartHatchStyleEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return !context.Instance.GetType().IsArray;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			Color color1 = Color.Black;
			Color color2 = Color.White;
			ChartHatchStyle hatch = (ChartHatchStyle)e.Value;
			object fieldContainer = e.Context != null ? e.Context.Instance : null;
			if (fieldContainer != null)
			{
				PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(fieldContainer);
				PropertyDescriptor pd1 = pds["BackColor"] ?? pds["Color1"];
				PropertyDescriptor pd2 = pds["BackColor2"] ?? pds["Color2"] ?? pds["ForeColor"];
				color1 = (Color)pd1.GetValue(fieldContainer);
				color2 = (Color)pd2.GetValue(fieldContainer);
			}

			Brush brush;
			if (hatch == ChartHatchStyle.None || color2.IsEmpty)
				brush = new SolidBrush(color1);
			else
				brush = new HatchBrush((HatchStyle)hatch, color2, color1);
			e.Graphics.FillRectangle(brush, e.Bounds);
			brush.Dispose();
		}
	}
}
