/*
 * Holds the settings of a chart legend for the owning ChartField passed to the constructor: its
 * compass position, text, style, orientation and the 2D and 3D legend options. Each property
 * setter stores a changed value and raises a property change under a fixed name. Changes made
 * inside the style are passed on under the Style name. IsDefault compares every field with its
 * default, AssignFrom copies the fields from another legend, and a shared props table writes and
 * reads them by name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// The <see cref="ChartLegend"/> class defines the common positioning and text; and the additional 2D, 3D legend
	/// parameters for a legend on <see cref="ChartField.Legend"/> 
	/// </summary>
	public class ChartLegend : ChartRect
	{
        #region Private fields

        #region Const

        /// <summary>
        /// Property names used both for change notifications and as the keys under which the props
        /// table writes and reads each value.
        /// </summary>
        private const string c_Compass = "Compass";
		private const string c_Style = "Style";
		private const string c_Text = "Text";
		private const string c_Orienntation = "Orientation";
		private const string c_Reversed = "Reversed";
		private const string c_Separator = "Separator";
		private const string c_Type = "Type";
		private const string c_FormatString = "FormatString";

        /// <summary>
        /// Default values; IsDefault, the DefaultValue attributes and the props table writers all
        /// compare against these, so changing one shifts what counts as default.
        /// </summary>
        private const ChartCompass c_DefCompass = ChartCompass.East;
        private const string c_DefText = "";
        private const ChartLegendOrientation c_DefOrientation = ChartLegendOrientation.Auto;
        private const bool c_DefReversed = false;
        private const Chart3DLegendSeparator c_DefSeparator = Chart3DLegendSeparator.Ellipsis;
        private const Chart3DLegendType c_DefType = Chart3DLegendType.Continuous;
        private const string c_DefFormatString = "";
        #endregion

        private ChartCompass _compass = c_DefCompass;
        /// <summary>
        /// Created once and never replaced, so the change subscription made in Init stays attached;
        /// AssignFrom and reading copy into this same instance.
        /// </summary>
        private readonly ChartStyle _style = new ChartStyle();
		private string _text = c_DefText;
        private ChartLegendOrientation _orientation;
        private bool _reversed;
        private Chart3DLegendSeparator _separator;
        private Chart3DLegendType _type = c_DefType;
        private string _formatString = c_DefFormatString;

        private readonly ChartField _chart;
        #endregion

        internal ChartLegend(ChartField chart)
		{
			_chart = chart;
			// Init must run after _chart is set, since it reads the chart's DefaultStyle.
			Init();
		}

        #region Private methods
        private void Init()
		{
			SetDefaultVisible(false);
			// Links the legend style to the chart's default style as its base.
			_style.SetBaseStyle(_chart.DefaultStyle);
			// Any change reported by the style is raised again as a change of this legend's Style
			// property, so listeners need only watch the legend.
			_style.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
		}
		#endregion

		#region Properties
		internal ChartField Chart
		{
			get { return _chart; }
		}			

		/// <summary>
		/// Gets or sets the general positioning of the legend.
		/// </summary>
		[C1Description("ChartLegend.Compass", "Gets or sets the general positioning of the legend.")]
		[DefaultValue(c_DefCompass)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartCompass Compass
		{
			get { return _compass; }
			set
			{
				// Assigning the current value returns early, so no change notification is raised;
				// the other setters follow the same pattern.
				if (_compass == value)
					return;

				_compass = value;
				OnPropertyChanged(c_Compass);
			}
		}

		/// <summary>
		/// The legend style.
		/// </summary>
		[C1Description("ChartLegend.Style", "The legend style.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartStyle Style
		{
			get { return _style;}
		}

		/// <summary>
		/// ShouldSerializeStyle and ResetStyle follow the designer naming convention for Style,
		/// which has no DefaultValue attribute because it is an object; the props table writer also
		/// uses ShouldSerializeStyle.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Base style is not created here.")]
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			return !_style.IsDefault;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetStyle()
		{
			// Resets the existing style object rather than replacing it, as the field is readonly
			// and carries the Init subscription.
			_style.ResetProperties();
		}

		/// <summary>
		/// The legend text.
		/// </summary>
		[C1Description("ChartLegend.Text", "The legend text.")]
		[DefaultValue(c_DefText)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public string Text
		{
			get { return _text; }
			set
			{
				// String equality here is by value, so an equal string raises nothing; null is
				// accepted and stored.
				if (_text == value)
					return;

				_text = value;
				OnPropertyChanged(c_Text);
			}
		}

		/// <summary>
		/// The orientation of the legend entries.
		/// </summary>
		[C1Description("ChartLegend.Orientation", "The orientation of the legend entries.")]
		[DefaultValue(c_DefOrientation)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartLegendOrientation Orientation
		{
			get { return _orientation; }
			set
			{
				if (_orientation == value)
					return;

				_orientation = value;
				OnPropertyChanged(c_Orienntation);
			}
		}

		/// <summary>
		/// The order of the <see cref="ChartGroup2D"/>s in the legend of a 2D chart.
		/// </summary>
		[C1Description("ChartLegend.Legend2DReversed", "The order of the ChartGroups2D in the legend of a 2D chart.")]
		[DefaultValue(c_DefReversed)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Legend2DReversed", Justification = "To be consistent with FlexChart naming.")]
		public bool Legend2DReversed
		{
			get { return _reversed; }
			set
			{
				if (_reversed == value)
					return;

				_reversed = value;
				OnPropertyChanged(c_Reversed);
			}
		}

		/// <summary>
		/// The separator between range values of a stepped legend of a 3D chart.
		/// </summary>
		[C1Description("ChartLegend.Legend3DSeparator", "The separator between range values of a stepped legend of a 3D chart.")]
		[DefaultValue(c_DefSeparator)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Legend3DSeparator")]
		public Chart3DLegendSeparator Legend3DSeparator
		{
			get { return _separator; }
			set
			{
				if (_separator == value)
					return;

				_separator = value;
				OnPropertyChanged(c_Separator);
			}
		}

		/// <summary>
		/// The type of a 3D chart legend.
		/// </summary>
		[C1Description("ChartLegend.Legend3DType", "The type of a 3D chart legend.")]
		[DefaultValue(c_DefType)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Legend3DType", Justification = "To be consistent with FlexChart naming.")]
		public Chart3DLegendType Legend3DType
		{
			get { return _type; }
			set
			{
				if (_type == value)
					return;

				_type = value;
				OnPropertyChanged(c_Type);
			}
		}

		/// <summary>
		/// The 3D chart legend format string for numerical values.
		/// </summary>
		[C1Description("ChartLegend.Legend3DFormatString", "The 3D chart legend format string for numerical values.")]
		[DefaultValue(c_DefFormatString)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Legend3DFormatString")]
		public string Legend3DFormatString
		{
			get { return _formatString; }
			set
			{
				if (_formatString == value)
					return;

				_formatString = value;
				OnPropertyChanged(c_FormatString);
			}
		}
		#endregion

		#region ChartObject
		internal override bool IsDefault
		{
			get
			{
                // True only when the base part and every legend field match their defaults; a Text
                // of null, for example, differs from the empty default, so that legend is not
                // default.
                return base.IsDefault &&
                    _compass == c_DefCompass &&
                    _style.IsDefault &&
                    String.Equals(_text, c_DefText) &&
                    _orientation == c_DefOrientation &&
                    _reversed == c_DefReversed &&
                    _separator == c_DefSeparator &&
                    _type == c_DefType &&
                    String.Equals(_formatString, c_DefFormatString);
			}
		}

		/// <summary>
		/// Copy the Flexreport object settings from the <c>ChartLegend</c> <paramref name="source"/>.
		/// </summary>
		/// <param name="source">The legend whose settings are copied.</param>
		public override void AssignFrom(ChartObject source)
		{
			// Base settings are copied first; a source that is not a ChartLegend stops after that.
			base.AssignFrom(source);
			var legend = source as ChartLegend;
			if (legend == null)
				return;

			// Fields are assigned directly rather than through the setters, so no per-property
			// change notifications are raised for them.
			_compass = legend._compass;
			_text = legend._text;
			// The style is copied into the existing instance instead of sharing the source's
			// object.
			_style.AssignFrom(legend._style);

			_orientation = legend._orientation;
			_reversed = legend._reversed;
			_separator = legend._separator;
			_type = legend._type;
			_formatString = legend._formatString;
		}
		#endregion
		#region Serialization

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion

		/// <summary>
		/// One table is shared by all legends; it maps each property name to a writer and a reader
		/// for that field.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();
		private class PropsTable : ChartRect.PropsTable<ChartLegend>
		{
			public PropsTable()
			{
				// Writers pass the default value along with the field, and readers set the field
				// directly, again without change notifications.
				RegisterProp(c_Compass,
					(w, o) => w.WriteEnum(c_Compass, o._compass, c_DefCompass),
					(r, o) => o._compass = r.ReadEnum<ChartCompass>());
				// Text is written only when it is neither null nor empty, so an empty text
				// produces no entry.
				RegisterProp(c_Text,
					(w, o) => w.WriteIfNotNullOrEmpty(c_Text, o._text),
					(r, o) => o._text = r.ReadString());
				// The style is written only when it is not default, and on reading it is filled
				// into the existing style object.
				RegisterProp(c_Style,
					(w, o) =>
					{
						if (o.ShouldSerializeStyle())
							w.WriteObject(c_Style, o._style, false);
					},
					(r, o) => r.ReadObject(o._style, null));
				RegisterProp(c_Orienntation, 
					(w, o) => w.WriteEnum(c_Orienntation, o._orientation, c_DefOrientation),
					(r, o) => o._orientation = r.ReadEnum<ChartLegendOrientation>());
				RegisterProp(c_Reversed, 
					(w, o) => w.WriteBool(c_Reversed, o._reversed, c_DefReversed),
					(r, o) => o._reversed = r.ReadBool());
				RegisterProp(c_Separator, 
					(w, o) => w.WriteEnum(c_Separator, o._separator, c_DefSeparator),
					(r, o) => o._separator = r.ReadEnum<Chart3DLegendSeparator>());
				RegisterProp(c_Type, 
					(w, o) => w.WriteEnum(c_Type, o._type, c_DefType),
					(r, o) => o._type = r.ReadEnum<Chart3DLegendType>());
				RegisterProp(c_FormatString, 
					(w, o) => w.WriteString(c_FormatString, o._formatString, c_DefFormatString),
					(r, o) => o._formatString = r.ReadString());
			}
		}
	}
}
