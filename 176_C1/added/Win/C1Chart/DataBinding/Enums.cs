// Enumerations the files use and no file holds; members are the ones the code names.
using System;

namespace C1.Win.C1Chart.DataBinding
{
	[Flags]
	public enum DataBindingFlags
	{
		Default = 0,
		SecondChartGroup = 1,
		KeepData = 2,
		YInSingleSeries = 4
	}
}
