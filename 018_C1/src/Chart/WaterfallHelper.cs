/*
 * Reshapes a waterfall series before plotting. When the data is relative it turns the y values
 * into running totals, then inserts intermediate totals, an optional start value and a final
 * total. UpdateXItems makes the same insertions in the x labels, so labels and values stay aligned
 * only while both see the same settings. A parallel list records which plotted points are
 * intermediate totals, and the class also supplies legend names and styles for the rising, falling
 * and total parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart
{
  internal class WaterfallHelper
  {
    private IWaterfall _waterfall;
    private double[] _yValues;

    /// <summary>
    /// Runs parallel to the returned values: original values are stored as doubles, intermediate
    /// totals as true, and the start and total as false.
    /// </summary>
    private List<object> _intermediateTotalPos = new List<object>();

    public WaterfallHelper(IWaterfall waterfall)
    {
      _waterfall = waterfall;
    }

    public double[] GetValues(double[] original, int dim)
    {
      if(original == null)
      {
        return original;
      }

      // Only the first dimension is reshaped; other dimensions pass through unchanged.
      if(dim == 0)
      {
        _intermediateTotalPos.Clear();
        if (_waterfall.RelativeData)
        {
          double total = 0;
          double[] totals = new double[original.Length];
          // Running sum, e.g. [10, -3, 5] becomes [10, 7, 12].
          for (int j = 0; j < totals.Length; j++)
          {
            totals[j] = total + original[j];
            total = totals[j];
          }
          _yValues = totals;
        }
        else
        {
          _yValues = original;
        }

        List<double> tmp = _yValues.ToList();
        foreach (double val in tmp)
        {
          _intermediateTotalPos.Add(val);
        }
        if (tmp.Count > 0)
        {
          int i;
          var itPos = _waterfall.IntermediateTotalPositions;
          var count = itPos == null ? -1 : itPos.Count;
          //Intermediate
          if (_waterfall.ShowIntermediateTotal && count > 0)
          {
            // Positions are handled from last to first so that inserts at higher indices leave
            // lower positions valid. Each total repeats the value just before it, e.g. [10, 7, 12]
            // with position 2 becomes [10, 7, 7, 12].
            for (i = count - 1; i >= 0; i--)
            {
              int itp = itPos[i];
              double intTotal;
              if (itp == 0)
                intTotal = tmp[itp];
              else
                intTotal = tmp[Math.Min(itp, tmp.Count) - 1];
              // A position past the end appends the total after the last value instead.
              if (tmp.Count > itp)
              {
                tmp.Insert(itp, intTotal);
                _intermediateTotalPos.Insert(itp, true);
              }
              else
              {
                tmp.Add(intTotal);
                _intermediateTotalPos.Add(true);
              }
            }
          }
          //Start
          if (_waterfall.Start != null)
          {
            tmp.Insert(0, _waterfall.Start.Value);
            _intermediateTotalPos.Insert(0, false);
          }
          //Total
          if (_waterfall.ShowTotal)
          {
            // The grand total repeats the last running value.
            tmp.Add(tmp[tmp.Count - 1]);
            _intermediateTotalPos.Add(false);
          }        
        }
        _yValues = tmp.ToArray();
        return _yValues;
      }

      return original;

    }

    public void UpdateXItems(List<object> items)
    {
      var itPos = _waterfall.IntermediateTotalPositions;
      var count = itPos == null ? -1 : itPos.Count;
      //Intermediate
      if (_waterfall.ShowIntermediateTotal && count > 0)
      {
        var vTy = _waterfall.IntermediateTotalLabels;
        if (vTy != null)
        {
          int i, j = count - 1;
          List<string> tmp = new List<string>();
          if (vTy is string)
          {
            tmp = ((string) vTy).Split(',').ToList();
          }
          else if (vTy is IEnumerable<string>)
          {
            foreach (var value in (IEnumerable<string>) vTy)
            {
              tmp.Add(value);
            }
          }
          // Labels are matched to positions from the end, the last label with the last position.
          for (i = count - 1; i >= 0; i--)
          {
            int itp = _waterfall.IntermediateTotalPositions[i];
            var lb = tmp[j];

            if (items.Count > itp)
            {
              items.Insert(itp, lb);
            }
            else
            {
              items.Add(lb);
            }
            j--;
          }
        }
      }
      //Start
      if (_waterfall.Start != null)
      {
        items.Insert(0, _waterfall.StartLabel);
      }
      //Total
      if (_waterfall.ShowTotal)
      {
        items.Add(_waterfall.TotalLabel);
      }
    }

    public double[] GetYValues()
    {
      return _yValues;
    }

    public bool IsIntermediateTotal(int index)
    {
      var val = _intermediateTotalPos[index];
      // Only entries stored as true mark intermediate totals.
      return (val.GetType() == typeof(bool) && bool.Parse(val.ToString()));
    }

    public int GetLegendItemsCount()
    {
      // Rising and falling entries, plus one for totals when they are shown.
      return _waterfall.ShowTotal ? 3 : 2;
    }

    public string GetLegendItemName(int index)
    {
      string name = string.Empty;
      if (_waterfall.Name != null)
      {
        var names = _waterfall.Name.Split(',');
        if (names != null && names.Length - 1 >= index)
        {
          name = names[index].Trim();
        }
      }
      return name;
    }

    public _Style GetLegendStyles(int index)
    {
      if (index < 0)
      {
        return null;
      }
      IStyleProvider styleProvider = _waterfall;
      styleProvider.GetStyle(null);
      // Index 0 is Rising, 1 is Falling and any higher index is Total.
      if (index == 0)
      {
        return styleProvider.GetStyle("Rising");
      }
      else if (index == 1)
      {
        return styleProvider.GetStyle("Falling");
      }
      else
      {
        return styleProvider.GetStyle("Total");
      }
    }
  }
}
