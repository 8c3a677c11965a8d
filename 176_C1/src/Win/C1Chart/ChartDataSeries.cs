using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// ChartDataSeriesCollection represents a collection of ChartDataSeries objects. 
    /// </summary>
    [Editor(typeof(ChartDataSeriesCollectionEditor), typeof(UITypeEditor))]
    public class ChartDataSeriesCollection : CollectionBase
    {
        ChartData m_parent;

        internal ChartData _parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        /// <summary>
        /// ChartDataSeriesCollection constructor. Creates a default ChartDataSeriesCollection.
        /// </summary>
        public ChartDataSeriesCollection()
        {
            m_parent = null;
        }

        /// <summary>
        /// ChartDataSeriesCollection constructor. Creates a ChartDataSeriesCollection with specified parent ChartData.
        /// </summary>
        /// <param name="parent">ChartData parent of this collection</param>
        public ChartDataSeriesCollection(ChartData parent)
        {
            m_parent = parent;
        }

        internal void NotifyChanges()
        {
            if (m_parent != null)
            {
                m_parent.NotifyChanges();
            }
        }

        private bool m_inCollectionEditor = false;

        internal bool _inCollectionEditor
        {
            get { return m_inCollectionEditor; }
            set { m_inCollectionEditor = value; }
        }

        /// <summary>
        /// Gets the specified ChartDataSeries from the collection 
        /// by numeric index  
        /// </summary>
        [C1Description("Gets the specified ChartDataSeries from the collection by numeric index")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ChartDataSeries this[int index]
        {
            get
            {
                return (ChartDataSeries)this.InnerList[index];
            }
        }

        const int SymbolShapeEnumSize = 16;

        internal static Color getColorByIndex(int index)
        {
            // shift
            index += SymbolShapeEnumSize;
            // Adding SymbolShapeEnumSize first offsets colour picks from the shape index, so the
            // same unique number doesn't yield matching colour and shape sequences. The modulo
            // keeps the result in 0..139 for any non-negative index.
            index = index % 140;
            index++;
            // The offset shifts 0..139 into KnownColor values 28..167, so the range starting at
            // (KnownColor)28 must hold 140 consecutive usable colours. A negative index would give
            // a negative remainder and step below 28.
            return Color.FromKnownColor((KnownColor)(index + 27));
        }

        /// <summary>
        /// Removes the data series from this collection.
        /// </summary>
        /// <param name="s">The data series to remove.</param>
        public void Remove(ChartDataSeries s)
        {
            this.List.Remove(s);
        }

        /// <summary>
        /// Removes all data series from this collection.
        /// </summary>
        public void RemoveAll()
        {
            // The collection editor keeps its own copies of the series, so label styles are
            // released only outside it.
            if (!_inCollectionEditor)
            {
                this.RemoveAllStyles();
            }
            
            if (m_parent != null && m_parent._chart != null && m_parent._chart.m_legend != null)
                m_parent._chart.m_legend.clearSeriesInfo();
           
            // InnerList is used so CollectionBase hooks don't run. Styles, legend info and change
            // notification are handled explicitly here instead.
            this.InnerList.RemoveRange(0, this.Count);
            this.NotifyChanges();
        }

        internal void clearUniqueNameCache()
        {
            if (m_parent != null)
            {
                // This assumes _chart is set whenever a parent is present.
                m_parent._chart.ChartGroups.clearUniqueNameCache();
            }
        }

        internal void ResetAllSeriesColors(bool setAsCustom)
        {
            // This consumes one unique number before the loop. The value is discarded, and each
            // series is reset with -1.
            m_parent.unique();
            foreach (ChartDataSeries s in this.InnerList)
            {
                if (setAsCustom)
                {
                    s.LineStyle.m_defColor = s.LineStyle.m_color;
                    s.SymbolStyle.m_defColor = s.SymbolStyle.m_color;
                    s.SymbolStyle.m_defColor2 = s.SymbolStyle.m_color2;
                    // Custom mode records the current colours as the defaults and skips
                    // regeneration for this series.
                    continue;
                }
                else
                {
                    s.LineStyle.m_colorModified = s.SymbolStyle.m_colorModified = false;
                    s.SymbolStyle.m_color2 = Color.Empty;
                }
                this._resetSeriesColors(s, -1);
            }
            this.NotifyChanges();
        }

        private void _resetSeriesColors(ChartDataSeries s, int unique)
        {
            ColorGeneration cg = _parent._chart.ColorGeneration;
            if (cg == ColorGeneration.Custom)
            {
                // A unique of -1 means the call comes from ResetAllSeriesColors. The stored
                // defaults are restored and marked modified, so the steps below keep them instead
                // of generating new ones.
                if (unique == -1) {
                    s.LineStyle.m_color = s.LineStyle.m_defColor;
                    s.SymbolStyle.m_color = s.SymbolStyle.m_defColor;
                    s.SymbolStyle.m_color2 = s.SymbolStyle.m_defColor2;
                    s.LineStyle.m_colorModified = s.SymbolStyle.m_colorModified = true;
                }

                Color pca = _parent._chart._chartarea._plotarea.Style.BackColor;
                Color pla = _parent._chart.m_legend.Style.BackColor;
                bool fixedClash = false;
                while (!fixedClash)
                {                
                    if (!s.LineStyle.m_colorModified)
                    {
                        // The line colour is offset 7 entries from the symbol colour so the two
                        // differ within one series.
                        s.LineStyle.m_color = getColorByIndex(unique + 7);
                        s.LineStyle.m_defColor = s.LineStyle.m_color;
                        s.LineStyle.m_colorModified = true;
                    }
                    if (!s.SymbolStyle.m_colorModified)
                    {
                        s.SymbolStyle.m_color = getColorByIndex(unique);
                        s.SymbolStyle.m_defColor = s.SymbolStyle.m_color;
                        s.SymbolStyle.m_colorModified = true;
                    }
                    // Both flags were set true just above, so these clash tests read as false and
                    // the loop ends on the first pass. Calling unique() again only happens if a
                    // flag is still false here.
                    bool clrlclash = !s.LineStyle.m_colorModified &&
                        (s.LineStyle.Color.Equals(pca) || s.LineStyle.Color.Equals(pla));
                    bool clrsclash = !s.SymbolStyle.m_colorModified && 
                        (s.SymbolStyle.Color.Equals(pca) || s.SymbolStyle.Color.Equals(pla));
                    if (clrlclash || clrsclash) {
                        // Each retry draws a fresh unique number, so the next pass picks line and
                        // symbol colours further along the known-colour table.
                        unique = m_parent.unique();
                    }
                    else {
                        fixedClash = true;
                        s.LineStyle.m_colorModified = s.SymbolStyle.m_colorModified = true;
                    }
                }
            }
            else {
                // Palette modes give line and symbol the same accent. The next accent is taken on
                // every call, so each series advances the palette.
                s.LineStyle.m_color = s.SymbolStyle.m_color = ColorPalette.GetOfficePalette(cg).GetNextAccent();
                if (unique != -1)
                    s.LineStyle.m_defColor = s.SymbolStyle.m_defColor = s.LineStyle.m_color;
                else if (s.SymbolStyle.m_defColor2 != Color.Empty)
                    s.SymbolStyle.m_color2 = ControlPaint.Dark(s.SymbolStyle.m_color, 0.15f);
                s.LineStyle.m_colorModified = s.SymbolStyle.m_colorModified = true;
            }
        }

        private void _initSeries(ChartDataSeries s)
        {
            int unique = m_parent.unique();

            if (s._parent == null)
                s._parent = m_parent;

            if (s.Label.Length == 0)
            {
                s.m_label = m_parent._chart.ChartGroups.GetUniqueSeriesName();
            }
            else
            {
                // A caller-supplied label may collide with cached generated names, so the cache is
                // dropped.
                clearUniqueNameCache();
            }
			if (!s.SymbolStyle.m_shapeModified) {
                // Shapes cycle through values 1..15, skipping 0. For example unique 17 gives 17 %
                // 15 + 1 = 3.
                s.SymbolStyle.m_shape = (SymbolShapeEnum)(unique % (SymbolShapeEnumSize - 1) + 1);
                s.SymbolStyle.m_shapeModified = true;
            }

            // Colours are generated only when either the line or the symbol colour is still unset.
            if (!(s.LineStyle.m_colorModified && s.SymbolStyle.m_colorModified))
            {
                this._resetSeriesColors(s, unique);
            }

            s.InitDataLabel();
        }

        /// <summary>
        /// Adds the specified data series to this collection.
        /// </summary>
        /// <param name="Series">The data series to add.</param>
        /// <returns>The index at which the data series was added.</returns>
        public int Add(ChartDataSeries Series)
        {
            _initSeries(Series);

            int n = this.InnerList.Add(Series);
            this.NotifyChanges();
            return n;
        }

        /// <summary>
        /// Inserts the specified data series at the specified index into this collection.
        /// </summary>
        /// <param name="index">The index at which the data series is to be inserted.</param>
        /// <param name="Series">The data series to insert.</param>
        public void Insert(int index, ChartDataSeries Series)
        {
            // Insert writes to InnerList directly and calls NotifyChanges itself, like Add.
            this._initSeries(Series);

            this.InnerList.Insert(index, Series);
            this.NotifyChanges();
        }

        /// <summary>
        /// Adds a new ChartDataSeries to this collection.
        /// </summary>
        /// <returns></returns>
        public ChartDataSeries AddNewSeries()
        {
            ChartDataSeries newSeries = new ChartDataSeries();
            this.Add(newSeries);
            return newSeries;
        }

        /// <summary>
        /// Inserts a new ChartDataSeries to this collection at the specified index.
        /// </summary>
        /// <param name="index">The index at which the data series is to be inserted.</param>
        /// <returns></returns>
        public ChartDataSeries InsertNewSeries(int index)
        {
            ChartDataSeries newSeries = new ChartDataSeries();
            this.Insert(index, newSeries);
            return newSeries;
        }

        /// <summary>
        /// Perform custom action when inserting a value in this collection.
        /// </summary>
        /// <param name="index">Index of item to insert.</param>
        /// <param name="value">Value of item to insert.</param>
        protected override void OnInsert(int index, object value)
        {
            // OnInsert runs for inserts through the IList interface. Add and Insert call
            // _initSeries themselves and then write to InnerList, which bypasses this hook, so
            // each series is initialised once.
            _initSeries((ChartDataSeries)value);
            base.OnInsert(index, value);

        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (!this._inCollectionEditor)
            {
                // The removed series' label style is detached from its styling context so it isn't
                // left behind after the series is removed.
                C1.Win.C1ChartBase.baseChartStyle st = (value as ChartDataSeries).m_dlabel._label.m_ChartStyle;
                if (st != null)
                {
                    st.RemoveFromContext();
                    st = null;
                }
            }
            // Removing a series may free its generated name, so the cache is cleared before the
            // chart is notified.
            this.clearUniqueNameCache();
            this.NotifyChanges();
        }

        #region legend

        internal string[] getLabels()
        {
            int count = this.Count;
            string[] arr = null;
            // A collection with no series yields an empty array, not null.
            arr = (string[])Array.CreateInstance(typeof(System.String), count);
            for (int i = 0; i < count; i++)
            {
                arr[i] = this[i].Label;
            }
            return arr;
        }

        #endregion

        public int IndexOf(ChartDataSeries ser)
        {
            return this.InnerList.IndexOf(ser);
        }

        /// <summary>
        /// Counts only series whose Display is not Exclude.
        /// </summary>
        internal int CountNonExcluded
        {
            get
            {
                int count = 0;
                foreach (ChartDataSeries ds in this)
                {
                    if (ds.Display != SeriesDisplayEnum.Exclude)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Performs additional custom processes when clearing the contents 
        /// of the Item instance (ChartDataSeriesCollection)
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.clearUniqueNameCache();
            this.NotifyChanges();
        }

        /// <summary>
        /// Performs additional custom processes when clearing the contents 
        /// of the Item instance (ChartDataSeriesCollection)
        /// </summary>
        protected override void OnClear()
        {
            if (!this._inCollectionEditor)
            {
                // Styles must be released before base.OnClear empties the list, because
                // RemoveAllStyles reads them through the indexer.
                this.RemoveAllStyles();
            }
            base.OnClear();
        }

        private void RemoveAllStyles()
        {
            if (this._inCollectionEditor) return;
            int count = this.Count;
            for (int index = 0; index < count; index++)
            {
                C1.Win.C1ChartBase.baseChartStyle st = this[index].m_dlabel._label.m_ChartStyle;
                if (st != null)
                {
                    st.RemoveFromContext();
                    st = null;
                }
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            this.NotifyChanges();
        }

    }

    /// <summary>
    /// ChartDataEventArgs class is the event arguments class. 
    /// </summary>
    public class ChartDataEventArgs : EventArgs
    {
        public ChartDataEventArgs()
        {
        }
    }
}
