using C1.Win.FlexReport.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Specifies a type of filling of a chart element.
	/// </summary>
	[Editor(typeof(C1.Win.FlexReport.Design.ChartGradientStyleEditor), typeof(UITypeEditor))]
	public enum ChartGradientStyle
	{
		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="None" />
		None = 0,

		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="Horizontal" />
		Horizontal = 1,

		/// <commentsfrom  cref="UI:GpAttrs.GradientStyle" filter="HorizontalCenter" />
		HorizontalCenter = 2,

		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="Vertical" />
		Vertical = 3,

		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="VerticalCenter" />
		VerticalCenter = 4,

		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="Diagonal" />
		Diagonal = 5,

		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="DiagonalCenter" />
		DiagonalCenter = 6,

		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="DiagonalBack" />
		DiagonalBack = 7,

		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="DiagonalBackCenter" />
		DiagonalBackCenter = 8,

		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="Radial" />
		Radial = 9,

		/// <commentsfrom cref="UI:GpAttrs.GradientStyle" filter="FromCenter" />
		FromCenter = 10
	}

}
