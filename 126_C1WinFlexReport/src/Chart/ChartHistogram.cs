/*
 * Holds the histogram settings of a chart group: whether bars are normalized, the normalization
 * interval width, and a nested ChartNormalCurve that describes the Gaussian curve overlay. The
 * curve is created once in the constructor and kept for the object's lifetime. Its change events
 * are re-raised as a NormalDisplay change, so anyone listening to the histogram also sees edits
 * made inside the curve. Copying, default checks and serialization all treat the curve as part of
 * this object's state and delegate to its own AssignFrom, IsDefault and serialization.
 */
using System.ComponentModel;
using System.Reflection;

using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a set of histogram object settings for chart.
	/// </summary>
	public class ChartHistogram : ChartObject
	{
		#region ** fields

		private const string
			c_NormalDisplay = "NormalDisplay",
			c_NormalizationInterval = "NormalizationInterval",
			c_Normalized = "Normalized";
		
		/// <summary>
		/// IsDefault, the DefaultValue attribute and the writer all compare against this exact
		/// value.
		/// </summary>
		private const double
                                                                                                             c_DefNormalizationInterval = -1.0;
		private const bool
			c_DefNormalized			= false;

        /// <summary>
        /// No setter exists, so after construction this always refers to the same instance, and the
        /// subscription made in Init stays attached.
        /// </summary>
        private ChartNormalCurve _normalDisplay;
        private double _normalizationInterval = c_DefNormalizationInterval;
        private bool _normalized = c_DefNormalized;
		private Chart2DGroup _group;
		#endregion // ** fields

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of <see cref="ChartHistogram"/>
		/// </summary>
		internal ChartHistogram(Chart2DGroup group)
		{
			_group = group;
			// Init runs after _group is set because the curve is constructed with that group.
			Init();
		}

		private void Init()
		{
			_normalDisplay = new ChartNormalCurve(_group);
			// Every change inside the curve arrives here as a single NormalDisplay change,
			// whichever of the curve's properties moved.
			_normalDisplay.PropertyChanged += (s, e) => OnPropertyChanged(c_NormalDisplay);
		}

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		#endregion // ** ctor

        #region ** object model

		/// <summary>
		/// Gets the appearance of a Gaussian normal curve display.
		/// </summary>
		[C1Description("ChartHistogram.NormalDisplay", "Specifies the appearance of a Gaussian normal curve display.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartNormalCurve NormalDisplay
		{
			get { return _normalDisplay; }
		}
		/// <summary>
		/// Follows the ShouldSerialize naming convention used by System.ComponentModel for the
		/// get-only NormalDisplay. The props table writer also calls it, so the curve is written
		/// only when it differs from its defaults.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeNormalDisplay()
		{
			return !_normalDisplay.IsDefault;
		}

		/// <summary>
		/// Gets or sets the normalization interval width.
		/// </summary>
		[C1Description("ChartHistogram.NormalizationInterval", "The normalization interval width.")]
		[DefaultValue(c_DefNormalizationInterval)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double NormalizationInterval
		{
			get
			{
				return _normalizationInterval;
			}
			set
			{
                // Uses exact double equality, so assigning 2.0 twice raises one notification,
                // while any differing value raises another.
                if (_normalizationInterval != value)
				{
					_normalizationInterval = value;
					OnPropertyChanged(c_NormalizationInterval);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the histogram is normalized.
		/// </summary>
		[C1Description("ChartHistogram.Normalized", "The normalization interval width.")]
		[DefaultValue(c_DefNormalized)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Normalized
		{
			get
			{
				return _normalized;
			}
			set
			{
				if (_normalized != value)
				{
					_normalized = value;
					OnPropertyChanged(c_Normalized);
				}
			}
		}

		#endregion // **object model

		#region ** overridable

        /// <summary>
        /// Gets a value indicating whether the current state of ChartHistogram instance is the default state.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // Also checks the nested curve, so making only the normal curve visible makes the
                // histogram non-default.
                return base.IsDefault
                    && !_normalized
                    && _normalizationInterval == c_DefNormalizationInterval
                    && _normalDisplay.IsDefault;
            }
        }

        /// <summary>
        /// Assigns the ChartHistogram instance from the specified source instance.
        /// </summary>
        /// <param name="source">Another instance to assign from.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            ChartHistogram chart = source as ChartHistogram;
            if (chart == null) return;
            // The curve is copied into the existing instance instead of being replaced, which
            // keeps the forwarding handler attached in Init.
            _normalized = chart._normalized;
			_normalizationInterval = chart._normalizationInterval;
            _normalDisplay.AssignFrom(chart._normalDisplay);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        private static readonly PropsTable s_PropsTable = new PropsTable();

        class PropsTable : C1PropsTable<ChartHistogram>
        {
            public PropsTable()
            {
                RegisterProp(c_Normalized,
                    (C1WriterBase w, ChartHistogram o) =>
                    { w.WriteBool(c_Normalized, o._normalized, c_DefNormalized); },
                    (C1ReaderBase r, ChartHistogram o) => { o._normalized = r.ReadBool(); });
                RegisterProp(c_NormalizationInterval,
                    (C1WriterBase w, ChartHistogram o) =>
                    { w.WriteDouble(c_NormalizationInterval, o._normalizationInterval, c_DefNormalizationInterval); },
                    (C1ReaderBase r, ChartHistogram o) => { o._normalizationInterval = r.ReadDouble(); });
                // The curve is read into the existing instance, so event forwarding survives
                // loading. On writing, the whole entry is skipped while the curve is default.
                RegisterProp(c_NormalDisplay,
                    (C1WriterBase w, ChartHistogram o) =>
                    { if (o.ShouldSerializeNormalDisplay())w.WriteObject(c_NormalDisplay, o._normalDisplay); },
                    (C1ReaderBase r, ChartHistogram o) => r.ReadObject(o._normalDisplay));
            }
        }
        #endregion // **overridable
    }
}
