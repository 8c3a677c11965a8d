using System.ComponentModel;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents <see cref="ChartObject"/> that defines data label properties.
	/// </summary>
	public class ChartDataLabel : ChartObject
	{
		#region Property names

		private const string c_Compass = "Compass";
		private const string c_Connected = "Connected";
		private const string c_Filter = "Filter";
		private const string c_Offset = "Offset";
		private const string c_Style = "Style";
		private const string c_Text = "Text";
		private const string c_Visible = "Visible";
		#endregion

		#region Default values

		private const ChartLabelCompass c_DefCompass = ChartLabelCompass.East;
		/// <summary>
		/// This default is used by the attribute, the field, IsDefault and the writer, so changing
		/// it here changes all four consistently.
		/// </summary>
		private const bool c_DefConnnected = false;
		private const int c_DefFilter = 1;
		private const double c_DefOffset = 0;
		private const string c_DefText = "";
		/// <summary>
		/// Labels start hidden, and an unchanged label is left out of the saved output.
		/// </summary>
		private const bool c_DefVisible = false;

		#endregion

		#region Fields

		private ChartLabelCompass _compass = c_DefCompass;
		private bool _connected = c_DefConnnected;
		private int _filter = c_DefFilter;
		private double _offset = c_DefOffset;
		private bool _visible = c_DefVisible;
		private ChartStyle _style;
		private string _text = c_DefText;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartDataLabel"/> class.
		/// </summary>
		public ChartDataLabel()
		{
			Init();
		}

		#region Properties

		/// <summary>
		/// The style is created once and never replaced; Style has no setter, so the subscription
		/// below stays attached for the object's lifetime.
		/// </summary>
		private void Init()
		{
			_style = new ChartStyle();
			// Any change inside the style is reported as a change to Style itself, so listeners on
			// the label see nested edits.
			_style.PropertyChanged += (sender, e) => OnPropertyChanged(c_Style);
		}

		/// <summary>
		/// Gets or sets the compass direction, or position of the label in compass directions (north, east, west, and south), depending on the chart type.
		/// </summary>
		[C1Description("ChartDataLabel.Compass", "The position of the label relative to its specified location.")]
		[DefaultValue(ChartLabelCompass.East)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartLabelCompass Compass
		{
			get => _compass;
			set
			{
				if (_compass == value)
					return;
				_compass = value;
				OnPropertyChanged(c_Compass);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a connecting line is drawn to the associated data point.
		/// </summary>
		[C1Description("ChartDataLabel.Connected", "Indicates whether a connecting line is drawn to the associated data point.")]
		[DefaultValue(c_DefConnnected)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Connected
		{
			get => _connected;
			set
			{
				if (_connected == value)
					return;
				_connected = value;
				OnPropertyChanged(c_Connected);
			}
		}

		/// <summary>
		/// Gets or sets the filter value of the data label: 1 to label each data point, 2 to label every other data point.
		/// </summary>
		[C1Description("ChartDataLabel.Filter", "The filter value of the data label: 1 to label each data point, 2 to label every other data point.")]
		[DefaultValue(c_DefFilter)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int Filter
		{
			get => _filter;
			set
			{
				if (_filter == value)
					return;
				_filter = value;
				OnPropertyChanged(c_Filter);
			}
		}

		/// <summary>
		/// Gets or sets the offset distance (pixels) from the associated data point.
		/// </summary>
		[C1Description("ChartDataLabel.Offset", "The offset distance (pixels) from the associated data point.")]
		[DefaultValue(c_DefOffset)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double Offset
		{
			get => _offset;
			set
			{
				if (_offset == value)
					return;
				_offset = value;
				OnPropertyChanged(c_Offset);
			}
		}

		/// <summary>
		/// Gets or sets the text of the label.
		/// </summary>
		[C1Description("ChartDataLabel.Text", "The text of the label.")]
		[DefaultValue(c_DefText)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Text
		{
			get => _text;
			set
			{
				// A plain string comparison is used, so null and the empty string count as
				// different values, and both raise a notice when one replaces the other.
				if (_text == value)
					return;
				_text = value;
				OnPropertyChanged(c_Text);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the label is visible.
		/// </summary>
		[C1Description("ChartDataLabel.Visible", "The label visibility.")]
		[DefaultValue(c_DefVisible)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Visible
		{
			get => _visible;
			set
			{
				if (_visible == value)
					return;
				_visible = value;
				OnPropertyChanged(c_Visible);
			}
		}

		/// <summary>
		/// Gets <see cref="ChartStyle"/> object that contains style information,
		/// such as fonts and colors, for the <see cref="ChartDataLabel"/>.
		/// </summary>
		[C1Description("ChartDataLabel.Style", "The style of the label.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartStyle Style => _style;

		/// <summary>
		/// The designer finds ShouldSerializeStyle and ResetStyle by name through reflection, so
		/// these names must stay as they are.
		/// </summary>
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
			// Reset works on the existing style instance, which keeps the change subscription made
			// in Init.
			_style.ResetProperties();
		}

		/// <summary>
		/// A null Text is not equal to the empty default, so it makes IsDefault false even though
		/// the writer skips null text.
		/// </summary>
		internal override bool IsDefault => base.IsDefault
			&& _compass == c_DefCompass
			&& _connected == c_DefConnnected
			&& _filter == c_DefFilter
			&& _offset == c_DefOffset
			&& _text == c_DefText
			&& _visible == c_DefVisible
			&& _style.IsDefault;
		#endregion

		/// <summary>
		/// Copies all properties of specified <see cref="ChartObject"/> to this object.
		/// </summary>
		/// <param name="source"><see cref="ChartObject"/> to copy properties from.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			if (!(source is ChartDataLabel src))
				return;

			_compass = src._compass;
			_connected = src._connected;
			_filter = src._filter;
			_offset = src._offset;
			_text = src._text;
			_visible = src._visible;
			// The style is copied into the existing instance rather than shared, so the two labels
			// never share one style and the Init subscription stays in place.
			_style.AssignFrom(src._style);
		}

		internal override IC1PropsTable GetPropsTable() => s_PropsTable;

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartDataLabel>
		{
			public PropsTable()
			{
				RegisterProp(c_Compass,
					(w, o) => w.WriteEnum(c_Compass, o._compass, c_DefCompass),
					(r, o) => o._compass = r.ReadEnum<ChartLabelCompass>());

				RegisterProp(c_Connected,
					(w, o) => w.WriteBool(c_Connected, o._connected, c_DefConnnected),
					(r, o) => o._connected = r.ReadBool());

				RegisterProp(c_Filter,
					(w, o) => w.WriteInt(c_Filter, o._filter, c_DefFilter),
					(r, o) => o._filter = r.ReadInt());

				RegisterProp(c_Offset,
					(w, o) => w.WriteDouble(c_Offset, o._offset, c_DefOffset),
					(r, o) => o._offset = r.ReadDouble());

				RegisterProp(c_Text,
					(w, o) => w.WriteIfNotNullOrEmpty(c_Text, o._text),
					(r, o) => o._text = r.ReadString());

				RegisterProp(c_Visible,
					(w, o) => w.WriteBool(c_Visible, o._visible, c_DefVisible),
					(r, o) => o._visible = r.ReadBool());

				RegisterProp(c_Style,
					(w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style, false, false); },
					(r, o) => r.ReadObject(o._style, null));
			}
		}
	}
}
