/*
 * Trend-line support for the chart. TrendLinesCollection holds TrendLine objects, points each one
 * back at itself on insert, draws them per chart group, and marks the owning chart dirty and
 * repaints it after any add, remove, clear or replace. ClipEngine clips polylines to a rectangle
 * and joins the clipped pieces back into continuous runs. SeriesIndexConverter lists the allowed
 * series indexes in a property grid, and RegressionOptions exposes a trend line's regression
 * settings as one expandable property.
 */
using System.Collections;
using System.Drawing;
using C1.Win.C1ChartBase;
using System.Drawing.Design;
using System;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	internal class SeriesIndexConverter : Int32Converter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
		{
			return true;
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
		{
			return true;
		}
		/// <summary>
		/// Builds the choices -1 through count-1. For example, a count of 3 gives {-1, 0, 1, 2}.
		/// When the count is zero or unknown it returns null, so no list is offered.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
		{
			int count = GetCount(ctx);
			if (count > 0)
			{
				int[] si = new int[count + 1];
				for (int i = 0; i < si.Length; i++)
					si[i] = i - 1;
				return new StandardValuesCollection(si);
			}
			return null;
		}
		/// <summary>
		/// Reads the count through reflection from a non-public instance property named after the
		/// edited property plus "Count". For example, "SeriesIndex" maps to "SeriesIndexCount". It
		/// yields 0 when there is no instance or no such property.
		/// </summary>
		private int GetCount(ITypeDescriptorContext ctx)
		{
			if (ctx.Instance != null)
			{
				string s = ctx.PropertyDescriptor.Name + "Count";
				PropertyInfo prop = ctx.Instance.GetType().GetProperty(s, 
					BindingFlags.NonPublic | BindingFlags.Instance);
				if (prop != null)
					return (int)prop.GetValue(ctx.Instance, null);
			}
			return 0;
		}
	}

    [Editor(typeof(TrendLinesCollectionEditor), typeof(UITypeEditor))]
    public class TrendLinesCollection : CollectionBase
    {
        /// <summary>
        /// Link back to the owning chart data. NotifyChanges does nothing until both this and its
        /// chart are set.
        /// </summary>
        private ChartData _cdata;
        internal ChartData ChartData
        {
            get
            {
                return _cdata;
            }
            set
            {
                _cdata = value;
            }
        }
        internal TrendLinesCollection() 
        {
        }
        public TrendLine this[int i] 
        { 
            get { return (TrendLine)this.List[i]; } 
        }
        /// <summary>
        /// Draws every visible trend line in one pass. Nothing is drawn for stacked groups.
        /// </summary>
        internal void Draw(Graphics g, ChartGroup cg)
        {
            // no trend lines on stacked charts
            if (cg.Stacked)
                return;
            foreach (TrendLine tl in this)
            {
                if (tl.Visible == false)
                    continue;
                
                tl.Draw(g, cg);
            }
        }
        /// <summary>
        /// Layered variant, called once per layer. Only lines whose PlotOverData equals over are
        /// drawn, so a call with false and a call with true between them cover each visible line
        /// once. Lines with a negative SeriesIndex are skipped here, though the single-pass
        /// overload draws them.
        /// </summary>
        internal void Draw(Graphics g, ChartGroup cg, bool over)
        {
            if (cg.Stacked)
                return;
            foreach (TrendLine tl in this)
            {
                if (tl.SeriesIndex < 0)
                    continue;
                if (tl.PlotOverData != over)
                    continue;
                if (tl.Visible == false)
                    continue;
                tl.Draw(g, cg);
            }
        }
        /// <summary>
        /// The line is added before InitStyle runs, so OnInsert has already set its TLs
        /// back-reference by then.
        /// </summary>
        public TrendLine AddNewTrendLine() 
        {
            TrendLine TL = new TrendLine();
            this.List.Add(TL);
            TL.InitStyle();
        	return TL;
        }
        public int Add(TrendLine tl) 
        {
            return this.List.Add(tl);
        }
        public void Insert(int index, TrendLine tl)
        {
            this.List.Insert(index, tl);
        }
        public void Remove(TrendLine tl)
        {
            this.List.Remove(tl);
        }
        public bool Contains(TrendLine tl)
        {
            return this.List.Contains(tl);
        }
        public void CopyTo(TrendLine[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
        public int IndexOf(TrendLine tl)
        {
            return this.List.IndexOf(tl);
        }

        /// <summary>
        /// Sets the back-reference on each inserted TrendLine before the base insert. Values that
        /// are not TrendLine objects pass through without it.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            TrendLine tl = value as TrendLine;
            if (tl != null)
                tl.TLs = this;
            base.OnInsert(index, value);
        }
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            this.NotifyChanges();
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            this.NotifyChanges();
        }
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.NotifyChanges();
        }
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
        	this.NotifyChanges();
        }
        /// <summary>
        /// Marks the chart dirty and invalidates it so the change is redrawn. The collection-change
        /// hooks above call this after each insert, remove, clear and replace.
        /// </summary>
        internal void NotifyChanges()
        {
            if (_cdata != null && _cdata._chart != null)
            {
                _cdata._chart.Dirty = true;
                _cdata._chart.Invalidate();
            }
        }

        /// <summary>
        /// Passes the dirty state down to every trend line, whether it is visible or not.
        /// </summary>
        internal void SetDirty()
        {
            foreach (TrendLine tl in this)
            {
                tl.SetDirty();
            }
        }
    }

    /// <summary>
    /// Provides clipping calculation for series lines
    /// </summary>
    internal class ClipEngine
    {
        public static bool ValidNumber(double d)
        {
            return !(
                   double.IsNaN(d)
                   || double.IsNegativeInfinity(d) 
                   || double.IsPositiveInfinity(d)
                   );
        }
        /// <summary>
        /// A point is usable only if both coordinates are finite.
        /// </summary>
        private static bool ValidPoint(PointF pf)
        {
            return !(
                   float.IsNaN(pf.X) || float.IsNaN(pf.Y)
                   || float.IsNegativeInfinity(pf.X) || float.IsNegativeInfinity(pf.Y)
                   || float.IsPositiveInfinity(pf.X) || float.IsPositiveInfinity(pf.Y)
                   );
        }

        /// <summary>
        /// Primary function - clips given points using clip rect.
        /// </summary>
        /// <param name="pts">Points to be clipped</param>
        /// <returns>Array of PointF[]. Each array element contains a line. NULL if no line should be drawn</returns>
        public static Array ClipPoints(RectangleF rect, PointF[] pts)
        {
            // Fewer than two points cannot form a segment, so there is nothing to draw.
            if (pts.Length <= 1)
                return null;
            ArrayList allpts = new ArrayList();
            // First pass: clips each consecutive pair as its own segment and collects the results
            // in one flat list. A pair is skipped when its first point is NaN or infinite.
            for (int i = 0; i < pts.Length - 1; i++)
            {
                PointF p1 = pts[i];
                if (!ValidPoint(p1))
                    continue;
                PointF p2 = pts[i + 1];
                PointF[] linePts = C1ChartBase.baseChartUtils.ClipSegmentCS(rect, new PointF[] { p1, p2 });
                if (linePts != null)
                    allpts.AddRange(linePts);
            }
            PointF[] lpts = (PointF[])allpts.ToArray(typeof(PointF));
            allpts.Clear();
            // Second pass: reads the flat list two points at a time as segments and merges each
            // segment whose start equals the previous end into the current run. For example, the
            // segments (A,B), (B,C), (D,E) become the runs [A,B,C] and [D,E].
            ArrayList res = new ArrayList();
            for (int i = 0; i < lpts.Length; i += 2)
            {
                if (allpts.Count > 0)
                {
                    // This index is safe: allpts is non-empty only after at least one pair has
                    // been added, so i is at least 2 here.
                    if (lpts[i - 1].Equals(lpts[i]))
                    {
                        allpts.Add(lpts[i + 1]);
                        continue;
                    }
                    else
                    {
                        PointF[] linePts = (PointF[])allpts.ToArray(typeof(PointF));
                        res.Add(linePts);
                        allpts.Clear();
                    }
                }
                allpts.Add(lpts[i]);
                allpts.Add(lpts[i + 1]);
            }
            // Flushes the last run, which the loop never closes on its own.
            if (allpts.Count > 0)
            {
                PointF[] linePts = (PointF[])allpts.ToArray(typeof(PointF));
                res.Add(linePts);
            }
            if (res.Count > 0)
            {
                return res.ToArray(typeof(PointF[]));
            }
            return null;
        }
        /// <summary>
        /// Conditional - determines whether there is reason to clip at all
        /// </summary>
        /// <returns>true if worth checking</returns>
        public static bool IsLargeRange(double xmin, double ymin, double xmax, double ymax, ChartAxis xaxis, ChartAxis yaxis)
        {
            // True when the data span on either axis is more than 10000 times the axis span. For
            // example, x data from 0 to 1e6 on an axis from 0 to 50 gives a ratio of 20000. A
            // zero-width axis divides by zero, which gives infinity or NaN rather than an
            // exception.
            return (
                   (xmax - xmin) / (xaxis.Max - xaxis.Min) > 10000.0
                   || (ymax - ymin) / (yaxis.Max - yaxis.Min) > 10000.0
                   );
        }
    }

    /// <summary>
    /// Regression options
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class RegressionOptions
    {
        /// <summary>
        /// Every property reads and writes straight through to this trend line, and no state is
        /// kept here.
        /// </summary>
        private TrendLine _tl;
        internal RegressionOptions(TrendLine tl)
        {
            _tl = tl;
        }
        /// <summary>
        /// Gets or sets the number of terms in regression equation. Only for polynomial and Fourier trend lines.
        /// </summary>
        [DefaultValue(2), C1Description("Gets or sets the number of terms in regression equation. Only for polynomial and Fourier trend lines.")]
        public int NumTerms
        {
            get
            {
                return _tl.NumTerms;
            }
            set
            {
                _tl.NumTerms = value;
            }
        }
        /// <summary>
        /// Gets or sets whether the trend line uses YIntercept property. Only for polynomial trend line.
        /// </summary>
        [DefaultValue(false), C1Description("Gets or sets whether the trend line uses YIntercept property. Only for polynomial trend line.")]
        public bool UseYIntercept
        {
            get
            {
                return _tl.UseYIntercept;
            }
            set
            {
                _tl.UseYIntercept = value;
            }
        }
        /// <summary>
        /// Gets or sets the y value at which trend line intercepts x=0 line. Only for polynomial trend line.
        /// </summary>
        [DefaultValue(0d), C1Description("Gets or sets the y value at which trend line intercepts x=0 line. Only for polynomial trend line.")]
        public double YIntercept
        {
            get
            {
                return _tl.YIntercept;
            }
            set
            {
                _tl.YIntercept = value;
            }
        }
    }
}
