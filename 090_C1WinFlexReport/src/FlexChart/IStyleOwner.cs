/*
 * Declares an internal interface that exposes one read-only FlexChartFieldBase field.
 */
using System.ComponentModel.Design.Serialization;
using C1.Win.C1Chart;
using C1.Win.Chart;
using Axis = C1.Win.C1Chart.Axis;
using System.Drawing.Design;

namespace C1.Win.FlexReport.FlexChart
{
	internal interface IStyleOwner
	{
		FlexChartFieldBase Field { get; }
	}
}
