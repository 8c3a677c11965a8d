/*
 * Two design-time editors that paint a preview swatch for a GradientStyleEnum or HatchStyleEnum
 * value in a property grid. Each reads BackColor and BackColor2 from the edited object through
 * TypeDescriptor, or uses black and white when there is no instance. When the style is None or
 * BackColor2 is empty, it fills the bounds with a solid BackColor brush; otherwise it uses a
 * gradient or hatch brush. Any exception during painting is swallowed.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Util.Styles;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
namespace C1.Win.C1ChartBase
{ 
    internal class GradientStyleEditor : UITypeEditor
    { 	
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override void  PaintValue(PaintValueEventArgs e)
		{
			Color backColor = Color.Black, backColor2 = Color.White;
			try 
			{
				GradientStyleEnum gradientStyle = (GradientStyleEnum) e.Value;
				if (e.Context != null && e.Context.Instance != null)
				{
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(e.Context.Instance);
					backColor = (Color)properties["BackColor"].GetValue(e.Context.Instance);
					backColor2 = (Color)properties["BackColor2"].GetValue(e.Context.Instance);
				}
				System.Drawing.Brush brush = null;
				if (gradientStyle == GradientStyleEnum.None || backColor2.IsEmpty)
				{
					brush = new SolidBrush(backColor);
				}
				else
				{
					// The gradient is sized to e.Bounds, so it spans the whole swatch.
					brush = StyleContext.CreateGradientBrush(backColor, backColor2, e.Bounds, gradientStyle);
				}
				if (brush != null)
				{
					e.Graphics.FillRectangle(brush, e.Bounds);
					brush.Dispose();
				}
			}
			catch 
			{}
		}
    }
    internal class HatchStyleEditor : UITypeEditor
    {
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override void  PaintValue(PaintValueEventArgs e)
		{
			Color backColor = Color.Black, backColor2 = Color.White;
			try 
			{
				HatchStyleEnum hatchStyle = (HatchStyleEnum) e.Value;
				if (e.Context != null && e.Context.Instance != null)
				{
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(e.Context.Instance);
					backColor = (Color)properties["BackColor"].GetValue(e.Context.Instance);
					backColor2 = (Color)properties["BackColor2"].GetValue(e.Context.Instance);
				}
				System.Drawing.Brush brush = null;
				if (hatchStyle == HatchStyleEnum.None || backColor2.IsEmpty)
				{
					brush = new SolidBrush(backColor);
				}
				else
				{
					// The value is cast directly to the System.Drawing hatch enum; BackColor2
					// draws the hatch lines over a BackColor background.
					brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)hatchStyle, backColor2, backColor);
				}
				if (brush != null)
				{
					e.Graphics.FillRectangle(brush, e.Bounds);
					brush.Dispose();
				}
			}
			catch { }
		}
    }
}
