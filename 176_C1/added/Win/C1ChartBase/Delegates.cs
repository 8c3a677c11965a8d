// Delegates and interfaces the chart base files use and no file holds; written from their callers.
using System;

namespace C1.Win.C1ChartBase
{
	internal delegate void baseChartStyleEventHandler(object sender, baseChartStyleEventArgs e);
	public delegate void baseChartRectEventHandler(object sender, baseChartRectEventArgs e);

	public interface iChartRect
	{
		System.Drawing.Size Size { get; }
		System.Drawing.SizeF DrawFactor { get; }
		void Invalidate();
		void Invalidate(System.Drawing.Rectangle r);
	}

	public interface IMemberTypeEncoder
	{
		string TypeToString(object o);
		Type StringToType(string str);
	}

	public interface IChartSeriesInfo
	{
		int Count { get; }
		string[] GetLabels();
		string[] GetLabelsUnique();
		void SetSeriesRect(int series, System.Drawing.Rectangle rect);
	}

	public interface IOnLongOpInProgressProvider
	{
		void OnLongOpInProgress();
	}

	public enum TypeSerialization
	{
		None,
		Auto,
		FullName,
		AssemblyQualifiedName,
		Custom
	}
}
