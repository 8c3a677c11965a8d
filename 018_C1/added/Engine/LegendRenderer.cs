// The engine's legend layout and drawing (the chart legends hand GetPosition, GetDesiredSize, Render and
// HitTest to it); no file holds it, so it is written from its callers in the chart and legend classes.
using System;
using System.Collections.Generic;

namespace C1.Chart
{
    internal class LegendRenderer
    {
        const double Gap = 4, SymbolSize = 10;

        protected IChartBase _chart;
        protected ILegend _legend;
        readonly List<KeyValuePair<_Rect, int>> _items = new List<KeyValuePair<_Rect, int>>();

        public LegendRenderer(IChartBase chart, ILegend legend)
        {
            _chart = chart;
            _legend = legend;
        }

        public _Rect Rect { get; private set; }

        protected virtual LegendScrollBars ScrollBars
        {
            get { return LegendScrollBars.None; }
        }

        public virtual Position GetPosition(double w, double h)
        {
            var pos = _legend.Position;
            if (pos == Position.Auto)
                pos = w >= h ? Position.Right : Position.Bottom;
            return pos;
        }

        // Items as (index, name, style): one per legend entry of each series, or one per pie slice.
        List<Tuple<int, string, _Style>> GetItems()
        {
            var list = new List<Tuple<int, string, _Style>>();
            var chart = _chart as IChart;
            if (chart != null)
            {
                var series = chart.Series;
                for (int i = 0; i < series.Count; i++)
                {
                    var s = series[i];
                    var vis = s as SeriesBase;
                    if (vis != null && (vis.Visibility == SeriesVisibility.Hidden || vis.Visibility == SeriesVisibility.Plot))
                        continue;
                    int n = s.GetLegendItemLength();
                    for (int j = 0; j < n; j++)
                        list.Add(Tuple.Create(i, s.GetLegendItemName(j), s.GetLegendItemStyle(j)));
                }
            }
            else
            {
                var pie = _chart as IPieChart;
                var labels = pie != null ? pie.GetLegendLabels() : null;
                if (labels != null)
                    for (int i = 0; i < labels.Length; i++)
                        list.Add(Tuple.Create(i, labels[i], (_Style)null));
            }
            if (_legend.Reversed)
                list.Reverse();
            return list;
        }

        void SetFont(IRenderEngine engine, string name)
        {
            var sty = ((IStyleProvider)_legend).GetStyle(name);
            if (sty != null && sty.Font != null)
                engine.SetFont(sty.Font);
        }

        public virtual _Size GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            var pos = GetPosition(w, h);
            if (pos == Position.None)
                return new _Size(0, 0);
            double width = 0, height = 0;
            if (!string.IsNullOrEmpty(_legend.Title))
            {
                SetFont(engine, "Title");
                var ts = engine.MeasureString(_legend.Title);
                width = ts.Width;
                height = ts.Height + Gap;
            }
            SetFont(engine, null);
            bool vertical = pos == Position.Left || pos == Position.Right;
            double rowW = 0, rowH = 0;
            foreach (var it in GetItems())
            {
                var sz = engine.MeasureString(it.Item2 ?? "");
                double iw = SymbolSize + 2 * Gap + sz.Width, ih = Math.Max(SymbolSize, sz.Height) + Gap;
                if (vertical)
                {
                    width = Math.Max(width, iw);
                    height += ih;
                }
                else
                {
                    if (rowW > 0 && rowW + iw > w)
                    {
                        width = Math.Max(width, rowW);
                        height += rowH;
                        rowW = rowH = 0;
                    }
                    rowW += iw;
                    rowH = Math.Max(rowH, ih);
                }
            }
            if (!vertical)
            {
                width = Math.Max(width, rowW);
                height += rowH;
            }
            return new _Size(width + 2 * Gap, height + Gap);
        }

        public virtual void Render(IRenderEngine engine, Position pos, _Rect rect)
        {
            Rect = rect;
            _items.Clear();
            double x = rect.Left + Gap, y = rect.Top + Gap;
            if (!string.IsNullOrEmpty(_legend.Title))
            {
                SetFont(engine, "Title");
                var sty = ((IStyleProvider)_legend).GetStyle("Title");
                if (sty != null && sty.Stroke != null) engine.SetFill(sty.Stroke);
                var ts = engine.MeasureString(_legend.Title);
                engine.DrawString(_legend.Title, new _Point(x, y));
                y += ts.Height + Gap;
            }
            SetFont(engine, null);
            var tsty = ((IStyleProvider)_legend).GetStyle(null);
            bool vertical = pos == Position.Left || pos == Position.Right || pos == Position.None;
            double rowH = 0;
            var chart = _chart as IChart;
            foreach (var it in GetItems())
            {
                var sz = engine.MeasureString(it.Item2 ?? "");
                double iw = SymbolSize + 2 * Gap + sz.Width, ih = Math.Max(SymbolSize, sz.Height) + Gap;
                if (!vertical && x > rect.Left + Gap && x + iw > rect.Right)
                {
                    x = rect.Left + Gap;
                    y += rowH;
                    rowH = 0;
                }
                var sty = it.Item3;
                object fill = sty != null && sty.Fill != null ? sty.Fill : (chart != null ? chart.GetColor(it.Item1) : ((IPalette)_chart).GetColor(it.Item1));
                object stroke = sty != null && sty.Stroke != null ? sty.Stroke : fill;
                engine.SetFill(fill);
                engine.SetStroke(stroke);
                engine.SetStrokeThickness(1);
                double sy = y + 0.5 * (ih - Gap - SymbolSize);
                engine.DrawRect(x, sy, SymbolSize, SymbolSize);
                if (tsty != null && tsty.Stroke != null) engine.SetFill(tsty.Stroke);
                engine.DrawString(it.Item2 ?? "", new _Point(x + SymbolSize + Gap, y));
                _items.Add(new KeyValuePair<_Rect, int>(new _Rect(x, y, iw, ih), it.Item1));
                if (vertical)
                    y += ih;
                else
                {
                    x += iw;
                    rowH = Math.Max(rowH, ih);
                }
            }
        }

        public virtual int HitTest(_Point pt)
        {
            foreach (var it in _items)
                if (it.Key.Contains(pt.X, pt.Y))
                    return it.Value;
            return -1;
        }
    }
}
