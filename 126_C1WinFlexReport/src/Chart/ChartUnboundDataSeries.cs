/*
 * Holds chart series data as five double arrays (X, Y, Y1, Y2, Y3) that are supplied directly
 * rather than computed from expressions. A set of ShouldSerialize methods defines when an array
 * has data: it must be non-null and non-empty. That single rule drives designer persistence,
 * SeriesData, IsDefault and the serialization writers. When ChartUnboundDataSeriesCollection
 * inserts a series it assigns Parent, which links the data label style to the owning chart's
 * default label style. The nested PropsTable writes each array as one delimited string using the
 * round-trip format and parses it back on read.
 */
namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a ChartUnboundDataSeries.
    /// </summary>
    public class ChartUnboundDataSeries : ChartDataSeries
    {
        #region fields

        private const string c_X = "X";
        private const string c_Y = "Y";
        private const string c_Y1 = "Y1";
        private const string c_Y2 = "Y2";
        private const string c_Y3 = "Y3";

        /// <summary>
        /// These five arrays are independent, and this class never compares their lengths with each
        /// other.
        /// </summary>
        private double[] _x;
        private double[] _y;
        private double[] _y1;
        private double[] _y2;
        private double[] _y3;

        private ChartUnboundDataSeriesCollection _parent;
        #endregion

        #region object model

        /// <summary>
        /// Changing Parent also rebases DataLabel.Style. Joining a collection inherits the chart's
        /// DefaultLabelStyle through collection, then Chart2DData, then Chart; setting null
        /// detaches that base style.
        /// </summary>
        internal ChartUnboundDataSeriesCollection Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                this.DataLabel.Style.SetBaseStyle(_parent == null ? null : _parent.Parent.Chart.DefaultLabelStyle);
            }
        }

        /// <summary>Gets or sets the X value.</summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.X", "The array that manages X data.")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public double[] X
        {
            get { return _x; }
            set
            {
                // This comparison is by reference. Editing elements of the current array and
                // assigning the same instance again returns early with no notification, so only a
                // new array instance raises OnPropertyChanged.
                if (_x == value) return;
                _x = value;
                OnPropertyChanged(c_X);
            }
        }
        /// <summary>
        /// Uses the ShouldSerialize naming convention that designer serialization and the property
        /// grid look up by reflection. A null array and a zero-length array (new double[0]) both
        /// return false.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeX() { return _x != null && _x.Length != 0; }

        /// <summary>Gets or sets the Y value.</summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.Y", "The array that manages Y data.")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public double[] Y
        {
            get { return _y; }
            set
            {
                if (_y == value) return;
                _y = value;
                OnPropertyChanged(c_Y);
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeY() { return _y != null && _y.Length != 0; }

        /// <summary>Gets or sets the Y1 value.</summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.Y1", "The array that manages Y1 data.")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public double[] Y1
        {
            get { return _y1; }
            set
            {
                if (_y1 == value) return;
                _y1 = value;
                OnPropertyChanged(c_Y1);
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeY1() { return _y1 != null && _y1.Length != 0; }

        /// <summary>Gets or sets the Y2 value.</summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.Y2", "The array that manages Y2 data.")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public double[] Y2
        {
            get { return _y2; }
            set
            {
                if (_y2 == value) return;
                _y2 = value;
                OnPropertyChanged(c_Y2);
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeY2() { return _y2 != null && _y2.Length != 0; }

        /// <summary>Gets or sets the Y3 value.</summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.Y3", "The array that manages Y3 data.")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        public double[] Y3
        {
            get { return _y3; }
            set
            {
                if (_y3 == value) return;
                _y3 = value;
                OnPropertyChanged(c_Y3);
            }
        }
        /// <summary>
        /// The five ShouldSerialize results are combined by SeriesData, IsDefault and the
        /// PropsTable writers.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeY3() { return _y3 != null && _y3.Length != 0; }
        

        /// <summary>Gets the current ChartUnboundDataSeries.</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.SeriesData", "Gets the current series.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.TypeConverter))]
        public ChartUnboundDataSeries SeriesData { get { return this; } }
        /// <summary>
        /// SeriesData returns this series, so it is persisted whenever at least one of the five
        /// arrays holds data.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeSeriesData()
        {
            return ShouldSerializeX() || ShouldSerializeY() || ShouldSerializeY1() || ShouldSerializeY2() || ShouldSerializeY3();
        }

        /// <summary>
        /// Empty arrays count as default exactly like null arrays, because this getter reuses the
        /// ShouldSerialize checks.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && !ShouldSerializeX() && !ShouldSerializeY() && !ShouldSerializeY1()
                    && !ShouldSerializeY2() && !ShouldSerializeY3();
            }
        }

        /// <summary>
        /// Walks up three levels: collection, then its Chart2DData, then that object's Parent.
        /// Returns null if any link is missing or if the top object is not a Chart2DGroup.
        /// </summary>
        public Chart2DGroup GetChartGroup()
        {
            if (Parent == null || Parent.Parent == null || Parent.Parent.Parent == null) return null;

            return Parent.Parent.Parent as Chart2DGroup;
        }

        /// <summary>
        /// Clone gives the target its own arrays, so later edits to the source's elements do not
        /// show up here. When a source array is null, the target keeps its current array. Fields
        /// are set directly, so no change notifications fire.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source); // Base

            var other = source as ChartUnboundDataSeries;
            if (other == null) return;
            if (other._x != null) _x = other._x.Clone() as double[];
            if (other._y != null) _y = other._y.Clone() as double[];
            if (other._y1 != null) _y1 = other._y1.Clone() as double[];
            if (other._y2 != null) _y2 = other._y2.Clone() as double[];
            if (other._y3 != null) _y3 = other._y3.Clone() as double[];
        }
        #endregion

        #region serialization
        /// <summary>
        /// Provides a collection of properties (<see cref="C1.Win.C1Document.Serialization.C1PropsTable{T}"/> instance) 
        /// that can be assigned to a specific type.
        /// </summary>
        private class PropsTable : ChartDataSeries.PropsTable<ChartUnboundDataSeries>
        {
            /// <summary>
            /// The "r" round-trip format makes each double parse back to the same value. Writer and
            /// reader must use the same comma delimiter for StringToDoubleArray to split the string
            /// correctly.
            /// </summary>
            private const char Delim = ',';
            private const string Fmt = "r";

            public PropsTable()
            {
                // The writer emits only when ShouldSerializeX is true, so an empty X is left out
                // entirely. The reader replaces _x with whatever array the parsed string yields.
                RegisterProp(c_X,
                    (w, o) => { if (o.ShouldSerializeX()) w.WriteString(c_X, ChartUtils.DoubleArrayToString(o._x, Delim, Fmt)); },
                    (r, o) => { o._x = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); });

                RegisterProp(c_Y,
                    (w, o) => { if (o.ShouldSerializeY()) w.WriteString(c_Y, ChartUtils.DoubleArrayToString(o._y, Delim, Fmt)); },
                    (r, o) => { o._y = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); });

                RegisterProp(c_Y1,
                    (w, o) => { if (o.ShouldSerializeY1()) w.WriteString(c_Y1, ChartUtils.DoubleArrayToString(o._y1, Delim, Fmt)); },
                    (r, o) => { o._y1 = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); });

                RegisterProp(c_Y2,
                    (w, o) => { if (o.ShouldSerializeY2()) w.WriteString(c_Y2, ChartUtils.DoubleArrayToString(o._y2, Delim, Fmt)); },
                    (r, o) => { o._y2 = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); });

                RegisterProp(c_Y3,
                    (w, o) => { if (o.ShouldSerializeY3()) w.WriteString(c_Y3, ChartUtils.DoubleArrayToString(o._y3, Delim, Fmt)); },
                    (r, o) => { o._y3 = ChartUtils.StringToDoubleArray(r.ReadString(), Delim); });
            }
        }

        /// <summary>
        /// A single table instance is shared by every ChartUnboundDataSeries and is returned by
        /// GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion
    }
}
