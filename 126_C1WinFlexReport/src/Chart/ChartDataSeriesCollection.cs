/*
 * Keeps the series of one ChartData. Each inserted series is bound to this collection through its
 * Parent, and series without a label receive a generated "SeriesN" label. Add, RemoveAt and Clear
 * go through the base InternalAdd, InternalRemoveAt and InternalClear methods, whose completion
 * hooks set or clear Parent. SerializeAdd sets a flag around its insert so that deserialized
 * series keep their stored labels.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using C1.Win.FlexReport.Chart.Core;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
  [Editor(typeof(ChartDataSeriesCollectionEditor), typeof(UITypeEditor))]
  public class ChartDataSeriesCollection : ChartObjectCollection<ChartDataSeries>
  {
    private readonly ChartData _parent;
    /// <summary>
    /// This flag is true only for the duration of SerializeAdd, where it makes InitSeries skip
    /// label generation.
    /// </summary>
    private bool _onSerializeAdd;

    internal ChartDataSeriesCollection(ChartData parent)
    {
      _parent = parent;
    }

    internal ChartData Parent
    { get { return _parent; } }
    
    private void InitSeries(ChartDataSeries series)
    {
      if (_onSerializeAdd)
        return;

      if (series.Label == null)
      {
        series.Label = GetUniqueName();
      }
    }

    private string GetUniqueName()
    {
      // Label hash codes are compared rather than the strings. The loop tries Series0, Series1 and
      // so on, and returns the first candidate whose hash is not present. For example, existing
      // labels "Series0" and "Series1" yield "Series2".
      var existingNames = this.Where(series => series.Label != null).Select(series => series.Label.GetHashCode()).ToList();
      for (var i = 0; ; i++)
      {
        var name = "Series" + i;
        if (!existingNames.Contains(name.GetHashCode()))
          return name;
      }
    }

    internal override void SerializeAdd(object obj)
    {
      _onSerializeAdd = true;
      var item = (ChartDataSeries)obj;
      InternalAdd(item);
      _onSerializeAdd = false;
    }

    internal override void OnInsertComplete(int index, ChartDataSeries series)
    {
      // A series that already has a Parent is rejected before the base hook runs, so one series
      // cannot belong to two collections.
      if (series.Parent != null)
        throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Series"));

      base.OnInsertComplete(index, series);
      series.Parent = this;
      InitSeries(series);
    }

    internal override void OnRemoveComplete(int index, ChartDataSeries series)
    {
      base.OnRemoveComplete(index, series);
      series.Parent = null;
    }

    internal override void OnClear()
    {
      base.OnClear();
      foreach (ChartDataSeries series in this)
      {
        series.Parent = null;
      }
    }

    public void Add(ChartDataSeries series)
    {
      InternalAdd(series);
    }

    public ChartDataSeries AddNewSeries()
    {
      var series = new ChartDataSeries();
      Add(series);
      return series;
    }

    public void RemoveAt(int index)
    {
      InternalRemoveAt(index);
    }

    public void Remove(ChartDataSeries series) {
      int index = IndexOf(series);
      // A series that is not in the collection gives an index of -1, and nothing is removed.
      if (index >= 0) {
        RemoveAt(index);
      }
    }

    public void Clear()
    {
      InternalClear();
    }
  }
}
