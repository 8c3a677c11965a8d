/*
 * Describes a Gaussian normal curve overlay: three flags for foreground drawing, visibility and
 * anti-aliasing, plus nested fill and line styles. The flags follow the same pattern as the other
 * chart settings and raise OnPropertyChanged by name only when a value changes. The two style
 * objects are created once in Init and never replaced. Their change events are re-raised as
 * FillStyle or LineStyle changes, and copying, loading and default checks all work on them in
 * place. Every flag defaults to false, so a curve counts as default only when all three flags are
 * false and both styles report default.
 */
using System.ComponentModel;
using System.Reflection;

using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a set of gaussian normal curve object settings for chart.
	/// </summary>
	public class ChartNormalCurve : ChartObject
	{
		#region ** fields

		/// <summary>
		/// Serve as notification names and as serialization keys; FillStyle and LineStyle are also
		/// the names under which the forwarded nested changes are reported.
		/// </summary>
		private const string
			   c_FillStyle = "FillStyle",
			   c_ForegroundDisplay = "ForegroundDisplay",
			   c_LineStyle = "LineStyle",
			   c_Visible = "Visible",
			   c_UseAntiAlias = "UseAntiAlias";

        /// <summary>
        /// All three flags default to false, so a newly built curve is hidden, drawn behind the
        /// data and not anti-aliased until set otherwise.
        /// </summary>
        private const bool
            c_DefForegroundDisplay = false;
        private const bool
            c_DefVisible = false;
        private const bool
            c_DefUseAntiAlias = false;

        private bool _foregroundDisplay = c_DefForegroundDisplay;
        private bool _visible = c_DefVisible;
        private bool _useAntiAlias = c_DefUseAntiAlias;
        /// <summary>
        /// Created in Init and exposed without setters, so neither is null after construction and
        /// both keep the handlers attached to them.
        /// </summary>
        private ChartFillStyle _fillStyle;
		private ChartLineStyle _lineStyle;
        private Chart2DGroup _group;
		#endregion // ** fields

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of <see cref="ChartNormalCurve"/>
		/// </summary>
		internal ChartNormalCurve(Chart2DGroup group)
		{
            _group = group;
			Init();
		}

		private void Init()
		{
            // The fill style is given this curve as a constructor argument, while the line style
            // is created without one.
            _fillStyle = new ChartFillStyle(this);
            _lineStyle = new ChartLineStyle();
            // A change to any property of either style reaches listeners on this curve as a single
            // FillStyle or LineStyle change, and through the histogram's own handler as a
            // NormalDisplay change.
            _fillStyle.PropertyChanged += (s, e) => OnPropertyChanged(c_FillStyle);
            _lineStyle.PropertyChanged += (s, e) => OnPropertyChanged(c_LineStyle);
        }

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		#endregion // ** ctor

		#region ** object model

		/// <summary>
		/// Gets or sets whether the Normal (Gaussian) curve is displayed on top of the chart data display.
		/// </summary>
		[C1Description("ChartNormalCurve.ForegroundDisplay", "Specifies whether the Normal (Gaussian) curve is displayed on top of the chart data display.")]
		[DefaultValue(c_DefForegroundDisplay)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool ForegroundDisplay
		{
			get
			{
				return _foregroundDisplay;
			}
			set
			{
				if (_foregroundDisplay != value)
				{
					_foregroundDisplay = value;
					OnPropertyChanged(c_ForegroundDisplay);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the Normal curve is drawn.
		/// </summary>
		[C1Description("ChartNormalCurve.Visible", "Specifies whether the Normal curve is drawn.")]
		[DefaultValue(c_DefVisible)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible != value)
				{
					_visible = value;
					OnPropertyChanged(c_Visible);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the Normal curve is drawn using anti-aliasing.
		/// </summary>
		[C1Description("ChartNormalCurve.UseAntiAlias", "Specifies whether the Normal curve is drawn using anti-aliasing.")]
		[DefaultValue(c_DefUseAntiAlias)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool UseAntiAlias
		{
			get
			{
				return _useAntiAlias;
			}
			set
			{
				if (_useAntiAlias != value)
				{
					_useAntiAlias = value;
					OnPropertyChanged(c_UseAntiAlias);
				}
			}
		}

		/// <summary>
		/// Gets the appearance of the area under the Normal curve.
		/// </summary>
		[C1Description("ChartNormalCurve.FillStyle", "Specifies the appearance of the area under the Normal curve.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartFillStyle FillStyle
		{
			get { return _fillStyle; }
		}
		/// <summary>
		/// Convention method for the get-only FillStyle; the props table writer also calls it to
		/// skip writing an unchanged fill style.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeFillStyle()
		{
			return !_fillStyle.IsDefault;
		}

		/// <summary>
		/// Gets the appearance of the line representing the Normal curve.
		/// </summary>
		[C1Description("ChartNormalCurve.LineStyle", "Specifies the appearance of the line representing the Normal curve.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartLineStyle LineStyle
		{
			get
			{
				return _lineStyle;
			}
		}
		/// <summary>
		/// Same role for LineStyle: the style is written only when it reports non-default state.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeLineStyle()
		{
			return !_lineStyle.IsDefault;
		}
		#endregion // **object model

		#region ** overridable

        /// <summary>
        /// Gets a value indicating whether the current state of ChartNormalCurve instance is the default state.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                // The nested styles count too; for example, Visible false with a changed line
                // style still yields false.
                return base.IsDefault
                    && !_foregroundDisplay
                    && !_visible
                    && !_useAntiAlias
                    && _fillStyle.IsDefault
                    && _lineStyle.IsDefault;
            }
        }

        /// <summary>
        /// Assigns the ChartNormalCurve instance from the specified source instance.
        /// </summary>
        /// <param name="source">Another instance to assign from.</param>
        public override void AssignFrom(ChartObject source)
        {
            // Base first, then the three flags; a source of another ChartObject type stops after
            // the base part. Flags are assigned directly and raise no PropertyChanged here.
            base.AssignFrom(source);
            ChartNormalCurve chart = source as ChartNormalCurve;
            if (chart == null) return;
            _foregroundDisplay = chart._foregroundDisplay;
            _visible = chart._visible;
            _useAntiAlias = chart._useAntiAlias;
            // Styles are copied into the existing objects, so the handlers from Init stay
            // attached.
            _fillStyle.AssignFrom(chart._fillStyle);
            _lineStyle.AssignFrom(chart._lineStyle);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        private static readonly PropsTable s_PropsTable = new PropsTable();

        class PropsTable : C1PropsTable<ChartNormalCurve>
        {
            public PropsTable()
            {
                // Flag readers assign fields directly, bypassing the setters, so loading raises no
                // notifications.
                RegisterProp(c_ForegroundDisplay,
                    (C1WriterBase w, ChartNormalCurve o) =>
                    { w.WriteBool(c_ForegroundDisplay, o._foregroundDisplay, c_DefForegroundDisplay); },
                    (C1ReaderBase r, ChartNormalCurve o) => { o._foregroundDisplay = r.ReadBool(); });
                RegisterProp(c_Visible,
                    (C1WriterBase w, ChartNormalCurve o) =>
                    { w.WriteBool(c_Visible, o._visible, c_DefVisible); },
                    (C1ReaderBase r, ChartNormalCurve o) => { o._visible = r.ReadBool(); });
                RegisterProp(c_UseAntiAlias,
                    (C1WriterBase w, ChartNormalCurve o) =>
                    { w.WriteBool(c_UseAntiAlias, o._useAntiAlias, c_DefUseAntiAlias); },
                    (C1ReaderBase r, ChartNormalCurve o) => { o._useAntiAlias = r.ReadBool(); });
                // Style entries are written only when non-default and read into the existing
                // objects, which keeps event forwarding intact after loading.
                RegisterProp(c_FillStyle,
                    (C1WriterBase w, ChartNormalCurve o) =>
                    { if (o.ShouldSerializeFillStyle()) w.WriteObject(c_FillStyle, o._fillStyle); },
                    (C1ReaderBase r, ChartNormalCurve o) => r.ReadObject(o._fillStyle));
                RegisterProp(c_LineStyle,
                    (C1WriterBase w, ChartNormalCurve o) =>
                    { if (o.ShouldSerializeLineStyle()) w.WriteObject(c_LineStyle, o._lineStyle); },
                    (C1ReaderBase r, ChartNormalCurve o) => r.ReadObject(o._lineStyle));
            }
        }
		#endregion // **overridable
	}
}
