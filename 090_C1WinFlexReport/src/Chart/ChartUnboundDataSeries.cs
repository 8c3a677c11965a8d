/*
 * Holds an unbound chart series as five double arrays, X and Y through Y3, each replaced as a
 * whole. The per-array ShouldSerialize checks drive the component model, IsDefault, SeriesData and
 * the property table writers, so a null and an empty array count alike as unset. The owning
 * collection sets Parent, which also rebases the data label style, and GetChartGroup climbs that
 * same chain. AssignFrom deep-copies the arrays.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the unbound data series.
	/// </summary>
    public partial class ChartUnboundDataSeries : ChartDataSeries
    {
		#region constants
		private const string c_X = "X";
		private const string c_Y = "Y";
		private const string c_Y1 = "Y1";
		private const string c_Y2 = "Y2";
		private const string c_Y3 = "Y3";
		#endregion

		#region fieds
        /// <summary>
        /// Each array stays null until assigned; every ShouldSerialize check below treats null and
        /// zero-length the same.
        /// </summary>
        private double[] _x;
        private double[] _y;
        private double[] _y1;
        private double[] _y2;
        private double[] _y3;
    	/// <summary>
    	/// The owning collection sets this on insert and clears it on removal or clear.
    	/// </summary>
    	private ChartUnboundDataSeriesCollection _parent;
        #endregion

		#region ctors
		/// <summary>
		/// Creates a new instance of the <see cref="ChartUnboundDataSeries"/> class.
		/// </summary>
		public ChartUnboundDataSeries()
		{
		}
		#endregion

        #region PropsTable
    	internal ChartUnboundDataSeriesCollection Parent
    	{
    		get { return _parent; }
    		set
    		{
    			_parent = value;
                // Attaching makes the chart's default label style the base of this series' data
                // label style; detaching passes null and drops that base. The lookup reads
                // _parent.Parent.Chart, so the collection needs its Chart2DData owner.
                DataLabel.Style.SetBaseStyle(_parent == null ? null : _parent.Parent.Chart.DefaultLabelStyle);
    		}
    	}

        /// <summary>
        /// Gets or sets the X value collection.
        /// </summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.X", "The array that manages X data.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double[] X
        {
            get { return _x; }
            set
            {
                // Arrays compare by reference, so reassigning the same instance after editing its
                // elements raises no notification, while a new array with equal contents does.
                if (_x == value)
                {
                    return;
                }
                _x = value;
                OnPropertyChanged(c_X);
            }
        }

		/// <summary>
		/// Found by name through reflection under the component model's ShouldSerialize convention.
		/// IsDefault and the property table writer call it too; for example, an X of length 0
		/// returns false and is not persisted.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeX()
		{
			return _x != null && _x.Length > 0;
		}

        /// <summary>
        /// Gets or sets the Y value collection.
        /// </summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.Y", "The array that manages Y data.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double[] Y
        {
            get { return _y; }
            set
            {
                if (_y == value)
                {
                    return;
                }
                _y = value;
                OnPropertyChanged(c_Y);
            }
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeY()
		{
			return _y != null && _y.Length > 0;
		}

        /// <summary>
        /// Gets or sets the Y1 value collection.
        /// </summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.Y1", "The array that manages Y1 data.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double[] Y1
        {
            get { return _y1; }
            set
            {
                if (_y1 == value)
                {
                    return;
                }
                _y1 = value;
                OnPropertyChanged(c_Y1);
            }
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeY1()
		{
			return _y1 != null && _y1.Length > 0;
		}

        /// <summary>
        /// Gets or sets the Y2 value collection.
        /// </summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.Y2", "The array that manages Y2 data.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double[] Y2
        {
            get { return _y2; }
            set
            {
                if (_y2 == value)
                {
                    return;
                }
                _y2 = value;
                OnPropertyChanged(c_Y2);
            }
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeY2()
		{
			return _y2 != null && _y2.Length > 0;
		}

        /// <summary>
        /// Gets or sets the Y3 value collection.
        /// </summary>
        [C1Category("Data")]
        [C1Description("ChartUnboundDataSeries.Y3", "The array that manages Y3 data.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double[] Y3
        {
            get { return _y3; }
            set
            {
                if (_y3 == value)
                {
                    return;
                }
                _y3 = value;
                OnPropertyChanged(c_Y3);
            }
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeY3()
		{
			return _y3 != null && _y3.Length > 0;
		}

        /// <summary>
        /// Gets the current series.
        /// </summary>
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
        [C1Category("Data")]
		[C1Description("ChartUnboundDataSeries.SeriesData", "Gets the current series.")]
		[TypeConverter(typeof(TypeConverter))]
        public ChartUnboundDataSeries SeriesData
        {
            get
            {
                // Returns this same instance, not a copy, so edits made through it change the
                // series directly.
                return this;
            }
        }

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeSeriesData()
		{
			// True when any one array holds data; for example, X null and Y = {1, 2} gives true.
			return ShouldSerializeX() || ShouldSerializeY() ||
				ShouldSerializeY1() || ShouldSerializeY2() || ShouldSerializeY3();
		}

		internal override bool IsDefault
		{
			get
			{
				// Only the base part being default plus all five arrays null or empty counts, so a
				// series whose only data is Y3 = {5} is not default.
				return
					base.IsDefault &&
					!ShouldSerializeX() && !ShouldSerializeY() &&
					!ShouldSerializeY1() && !ShouldSerializeY2() && !ShouldSerializeY3();
			}
		}
		#endregion

        /// <summary>
        /// Gets the related <see cref="Chart2DGroup"/> element for this data series.
        /// </summary>
		/// <returns> The related <see cref="Chart2DGroup"/> object.</returns>
        public Chart2DGroup GetChartGroup()
        {
			// Climbs from the series to the collection, to the Chart2DData, to its owner, and
			// returns null at the first missing link.
			if (Parent == null || Parent.Parent == null || Parent.Parent.Parent == null) return null;

			// The as-cast also yields null when that owner is not a Chart2DGroup.
			return Parent.Parent.Parent as Chart2DGroup;
		}

        /// <summary>
        /// Assign new value for series data from specified source.
        /// </summary>
        /// <param name="source">The object from which the new values will be copied.</param>
        public override void AssignFrom(ChartObject source)
        {
            // Base properties are copied first; a source of another ChartObject type stops after
            // that step.
            base.AssignFrom(source);
			var series = source as ChartUnboundDataSeries;
			if (series == null)
			{
				return;
			}
			// Source arrays are cloned, so later element edits stay separate. A null source array
			// leaves the current one in place, and no change notification is raised.
			if (series._x != null)
			{
				_x = series._x.Clone() as double[];
			}
			if (series._y != null)
			{
				_y = series._y.Clone() as double[];
			}
			if (series._y1 != null)
			{
				_y1 = series._y1.Clone() as double[];
			}
			if (series._y2 != null)
			{
				_y2 = series._y2.Clone() as double[];
			}
			if (series._y3 != null)
			{
				_y3 = series._y3.Clone() as double[];
			}
        }
    }
}
