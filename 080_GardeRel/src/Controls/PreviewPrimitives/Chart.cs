/*
 * Enumerations that choose a chart layout: three two-dimensional views and three three-dimensional
 * views.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.C1Chart;
using SmartAssembly.Attributes;
using Chart = C1.Win.C1Chart.C1Chart;

namespace GardeRel.Controls.PreviewPrimitives
{
	public enum ChartView2D
	{
		XYPlot,
		Bar,
		Bar3D
	}

	public enum ChartView3D
	{
		Surface,
		Bar,
		Scatter
	}
}
