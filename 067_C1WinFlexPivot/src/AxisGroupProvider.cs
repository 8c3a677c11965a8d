/*
 * Builds grouped labels for a FlexChart axis from the pivot engine's row fields. GetRanges scans
 * the pivot view rows, skips total rows, and merges runs of consecutive rows that share a
 * formatted key value at the requested level into one range over their row indexes. Each label is
 * word-wrapped to its field's width, measured with the axis font, and cut short with an ellipsis
 * when it won't fit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using C1.Chart;
using C1.PivotEngine;
using C1.Win.Chart;
using SizeF = System.Drawing.SizeF;

namespace C1.Win.FlexPivot
{
    internal class AxisGroupProvider : IAxisGroupProvider
    {
        C1PivotEngine eng;
        FlexChart chart;
        Axis axis;

        public AxisGroupProvider(C1PivotEngine eng, FlexChart chart, Axis axis)
        {
            this.eng = eng;
            this.chart = chart;
            this.axis = axis;
        }

        #region IAxisGroupProvider

        public int GetLevels(IRange range)
        {
            // One group level per row field except one; with three row fields this returns 2.
            return eng.RowFields.Count - 1;
        }

        public IList<IRange> GetRanges(IRange range, int level)
        {
            var list = new List<IRange>();
            // Level 0 gets no ranges, so the list stays empty.
            if (level > 0)
            {
                var data = eng.PivotDefaultView;
                var totals = eng.GetTotalRows();
                string val = null;
                int start = 0;
                int width = 0;
                // At most the first 1000 view rows are scanned.
                for (int i = 0; i < data.Count && i < 1000; i++)
                {
                    var row = data[i] as DataRowView;
                    if (totals == null || !totals.ContainsKey(row.Row))
                    {
                        var key = eng.GetPivotKey(row.Row);
                        if (key != null)
                        {
                            // The field index counts back from the last row field: with three row
                            // fields, level 1 reads field 1 and level 2 reads field 0.
                            var txt = key.GetFormattedValue(eng.RowFields.Count - level - 1);
                            if (txt != val)
                            {
                                if (val != null)
                                {
                                    // A finished group spans half a unit past its first and last
                                    // rows, so rows 2 to 4 become the range 1.5 to 4.5.
                                    list.Add(new DoubleRange(Wrap(val, width), start - 0.5, i - 0.5));
                                }
                                val = txt;
                                start = i;
                                width = key.Fields[eng.RowFields.Count - level - 1].Width;
                            }
                        }
                    }
                }
                if (val != null)
                {
                    // The last group is added as well, even when it is made of just the last row.
                    list.Add(new DoubleRange(Wrap(val, width), start - 0.5, data.Count - 0.5));
                }
            }
            return list;
        }
        #endregion

        SizeF MeasureString(string s)
        {
            // A new Graphics is created and disposed for every measurement.
            using (var g = chart.CreateGraphics())
            {
                var font = axis.Style.Font ?? chart.Font;
                return g.MeasureString(s, font);
            }
        }

        static readonly string EllipsisChars = "...";
        /// <summary>
        /// Greedy wrap: each word is appended to the current line until the measured width exceeds
        /// w, and then that word starts a new line.
        /// </summary>
        string Wrap(string s, double w, int maxLines = 0)
        {
            if (w <= 0) return s;
            var words = s.Split(' ');
            var lines = new List<string>();
            var line = new StringBuilder();
            foreach (var word in words)
            {
                var prev = line.ToString();
                if (line.Length > 0) line.Append(" " + word);
                else line.Append(word);
                if (MeasureString(line.ToString()).Width > w)
                {
                    if (prev.Length > 0)
                    {
                        lines.Add(prev);
                        line.Clear();
                        line.Append(word);
                    }
                    else
                    {
                        //first word too long!
                        return Compact(s, w);
                    }
                }
            }
            if (line.Length > 0) lines.Add(line.ToString());
            // maxLines of 0 means no line limit, and GetRanges never passes one.
            if (maxLines > 0 && lines.Count > maxLines)
            {
                lines = lines.Take(maxLines).ToList();
                lines[lines.Count - 1] = Compact(lines[lines.Count - 1] + EllipsisChars, w);
            }
            else if (lines.Count > 0)
            {
                lines[lines.Count - 1] = Compact(lines[lines.Count - 1], w);
            }
            return string.Join("\r\n", lines);
        }

        /// <summary>
        /// Searches by halving steps for the longest prefix that still fits with "..." appended;
        /// for a 10-character string the step sizes are 5, 3, 2 and 1.
        /// </summary>
        string Compact(string s, double w)
        {
            var size = MeasureString(s);
            if (size.Width <= w) return s;
            int cut = 0;
            int step = s.Length;
            string res = "";
            while (step > 1)
            {
                step = step - (step >> 1);
                var pos = cut + step;
                var e = s.Length;
                if (pos <= e)
                {
                    var r = s.Substring(0, pos) + EllipsisChars + s.Substring(e);
                    size = MeasureString(r);
                    if (size.Width <= w)
                    {
                        cut += step;
                        res = r;
                    }
                }
            }
            // No prefix fitted, so only the ellipsis is returned.
            if (cut == 0) return EllipsisChars;
            return res;
        }
    }
}
