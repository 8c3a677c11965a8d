/*
 * Holds the settings of one chart axis (X, Y, Y2 or Z) of a report chart field: annotation format,
 * automatic or fixed range and tick units, visibility and title. The owning ChartField and the
 * axis id are fixed by the constructor, and Init derives the read-only Name from the id. Each
 * setter ignores an assignment of the current value and otherwise reports the change through
 * OnPropertyChanged, under the same key the serializer uses for that setting. AssignFrom,
 * IsDefault and the shared PropsTable each handle the same settable fields, so a new setting has
 * to be added to all three to be copied, checked against defaults and saved.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using C1.Win.FlexChart;
using C1.Win.Document.Serialization;
using C1.Win.C1Chart;


namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Implements a chart axis in FlexReport.
	/// </summary>
	public class ChartAxis : ChartObject
	{
		#region Property names

		/// <summary>
		/// Each key serves twice: as the property name passed to OnPropertyChanged and as the name
		/// a value is registered, written and read under in PropsTable, so renaming one changes the
		/// saved format.
		/// </summary>
		private const string c_Name = "Name";
		private const string c_AnnoFormat = "AnnoFormat";
		private const string c_AnnoFormatString = "AnnoFormatString";	
		private const string c_AutoMajor = "AutoMajor";	
		private const string c_AutoMinor = "AutoMinor";
		private const string c_AutoMax = "AutoMax";
		private const string c_AutoMin = "AutoMin";
		private const string c_Max = "Max";
		private const string c_Min = "Min";
		private const string c_UnitMajor = "UnitMajor";
		private const string c_UnitMinor = "UnitMinor";
		private const string c_DivisionsMajor = "DivisionsMajor";
		private const string c_Visible = "Visible";
		private const string c_Title = "Title";
		#endregion

		#region Defaults

		/// <summary>
		/// These defaults are used in three places that must agree: the DefaultValue attributes
		/// seen by the designer, the IsDefault check, and the default argument handed to each
		/// writer in PropsTable.
		/// </summary>
		private const ChartFormat c_DefAnnoFormat = ChartFormat.NumericGeneral;
		private const string c_DefAnnoFormatString = "";
		private const bool c_DefAutoMajor = true;
		private const bool c_DefAutoMinor = true;
		private const bool c_DefAutoMax = true;
		private const bool c_DefAutoMin = true;
		private const double c_DefMax = 0;
		private const double c_DefMin = 0;
		private const double c_DefUnitMajor = 0;
		private const double c_DefUnitMinor = 0;
		private const int c_DefDivisionsMajor = 0;
		private const bool c_DefVisible = true;
		private const string c_DefTitle = "";

		#endregion

		#region Fields

		/// <summary>
		/// These numeric fields have no initializer, so they start at zero, which matches c_DefMax,
		/// c_DefMin, c_DefUnitMajor, c_DefUnitMinor and c_DefDivisionsMajor, and a new axis
		/// therefore reports IsDefault for these settings.
		/// </summary>
		private double _max;
		private double _min;
		private double _unitMajor;
		private double _unitMinor;
		private int _divisionsMajor;

		private ChartFormat _annoFormat = c_DefAnnoFormat;
		private string _name = c_DefAnnoFormatString;
		private string _annoFormatString = c_DefAnnoFormatString;
		private bool _autoMajor = c_DefAutoMajor;
		private bool _autoMinor = c_DefAutoMinor;
		private bool _autoMax = c_DefAutoMax;
		private bool _autoMin = c_DefAutoMin;
		private bool _visible = c_DefVisible;
		private string _title = c_DefTitle;

		/// <summary>
		/// The axis id and owning chart are set only by the constructor; neither AssignFrom nor the
		/// serializer touches them, so an axis keeps its identity when settings are copied or
		/// loaded into it.
		/// </summary>
		private ChartAxisId _axisId;
		private ChartField _chart;

		#endregion

		#region Object model
		
		/// <summary>
		/// Only code in this assembly can create an axis, and the owning ChartField passes its own
		/// id; Init must run after _axisId is stored because it switches on it.
		/// </summary>
		internal ChartAxis(ChartField chart, ChartAxisId axisId)
		{
			_chart = chart;
			_axisId = axisId;
			Init();
		}

		/// <summary>
		/// Maps the axis id to its display name; an id outside the four cases leaves _name at its
		/// field initializer.
		/// </summary>
		private void Init()
		{
			switch(_axisId)
			{
				case ChartAxisId.X:
					_name = "X";
					break;

				case ChartAxisId.Y:
					_name = "Y";
					break;

				case ChartAxisId.Y2:
					_name = "Y2";
					break;

				case ChartAxisId.Z:
					_name = "Z";
					break;
			}
		}
		#endregion

		#region Properties
		
		/// <summary>
		/// Gets the chart.
		/// </summary>
		internal ChartField Chart
		{
			// Returns the owning chart passed to the constructor; no member in this class changes
			// it afterwards.
			get
			{
				return _chart;
			}
		}

		/// <summary>
		/// Gets the id of the axis.
		/// </summary>
		[C1Description("ChartAxis.AxisID", "The kind (X, Y, Y2 or Z) of the axis.")]
		public ChartAxisId AxisID
		{
			// Read-only; the id cannot change after construction, which is why it is absent from
			// AssignFrom and the properties table.
			get
			{
				return _axisId;
			}
		}

		/// <summary>
		/// Gets the name of the axis.
		/// </summary>
		[C1Description("ChartAxis.Name", "The name (X, Y, Y2 or Z) of the axis.")]
		public string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Gets or sets annotation format.
		/// </summary>
		[C1Description("ChartAxis.AnnoFormat", "The annotation format for the axis.")]
		[DefaultValue(c_DefAnnoFormat)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public ChartFormat AnnoFormat
		{
			get	{ return _annoFormat;	}
			set
			{
				// Returning early on an unchanged value means OnPropertyChanged fires only for
				// real changes; every setter below follows the same pattern.
				if (_annoFormat == value) return;
				_annoFormat = value;
				OnPropertyChanged(c_AnnoFormat);
			}
		}

		/// <summary>
		/// Manually set a number format.
		/// </summary>
		[C1Description("ChartAxis.AnnoFormatString", "The annnotation format string used with manual formats.")]
		[DefaultValue(c_DefAnnoFormatString)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public string AnnoFormatString
		{
			get { return _annoFormatString; }
			set
			{
				// String comparison with == is by value, so assigning an equal but different
				// string instance raises no change notification.
				if (_annoFormatString == value) return;
				_annoFormatString = value;
				OnPropertyChanged(c_AnnoFormatString);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether major tick mark values are calculated automatically.
		/// </summary>
		[C1Description("ChartAxis.AutoMajor", "Specifies whether major tick mark values are calcualted automatically.")]
		[DefaultValue(c_DefAutoMajor)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public bool AutoMajor
		{
			get	{ return _autoMajor; }
			set
			{
				if (_autoMajor == value) return;
				_autoMajor = value;
				OnPropertyChanged(c_AutoMajor);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether minor tick mark values are calculated automatically.
		/// </summary>
		[C1Description("ChartAxis.AutoMinor", "Specifies whether minor tick mark values are calculated automatically.")]
		[DefaultValue(c_DefAutoMinor)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public bool AutoMinor
		{
			get	{ return _autoMinor; }
			set
			{
				if (_autoMinor == value) return;
				_autoMinor = value;
				OnPropertyChanged(c_AutoMinor);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether axis maximum value is calculated automatically.
		/// </summary>
		[C1Description("ChartAxis.AutoMax", "Specifies whether the axis maximum value is calculated automatically.")]
		[DefaultValue(c_DefAutoMax)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public bool AutoMax
		{
			get { return _autoMax; }
			set
			{
				if (_autoMax == value) return;
				_autoMax = value;
				OnPropertyChanged(c_AutoMax);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether axis minimum value is calculated automatically.
		/// </summary>
		[C1Description("ChartAxis.AutoMin", "Specifies whether the axis minimum value is calculated automatically.")]
		[DefaultValue(c_DefAutoMin)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public bool AutoMin
		{
			get	{ return _autoMin; }
			set
			{
				if (_autoMin == value) return;
				_autoMin = value;
				OnPropertyChanged(c_AutoMin);
			}
		}

		/// <summary>
		/// Gets or sets the maximum value of the axis (or auto).
		/// </summary>
		[C1Description("ChartAxis.Max", "Specifies the maximum value of the axis.")]
		[DefaultValue(c_DefMax)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public double Max
		{
			get	{ return _max; }
			set
			{
				// Doubles are compared exactly, so any nonzero difference, however small, counts
				// as a change and raises the notification.
				if (_max == value) return;
				_max = value;
				OnPropertyChanged(c_Max);
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of the axis (or auto).
		/// </summary>
		[C1Description("ChartAxis.Min", "The minimum value of the axis.")]
		[DefaultValue(c_DefMin)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public double Min
		{
			get	{ return _min; }
			set
			{
				if (_min == value) return;
				_min = value;
				OnPropertyChanged(c_Min);
			}
		}

		/// <summary>
		/// Gets or sets the units between major tick marks (or auto).
		/// </summary>
		[C1Description("ChartAxis.UnitMajor", "The units between major tick marks.")]
		[DefaultValue(c_DefUnitMajor)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public double UnitMajor
		{
			get	{ return _unitMajor; }
			set
			{
				if (_unitMajor == value) return;
				_unitMajor = value;
				OnPropertyChanged(c_UnitMajor);
			}
		}

		/// <summary>
		/// Gets or sets the units between minor tick marks (or auto).
		/// </summary>
		[C1Description("ChartAxis.UnitMinor", "The units between minor tick marks.")]
		[DefaultValue(c_DefUnitMinor)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public double UnitMinor
		{
			get	{ return _unitMinor; }
			set
			{
				if (_unitMinor == value) return;
				_unitMinor = value;
				OnPropertyChanged(c_UnitMinor);
			}
		}

		/// <summary>
		/// Gets or sets the division numbers of major tick marks.
		/// </summary>
		[C1Description("ChartAxis.DivisionsMajor", "The division numbers of major tick marks (ignored and UnitMajor is used if this value is zero or negative).")]
		[DefaultValue(c_DefDivisionsMajor)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		internal int DivisionsMajor
		{
			// Internal, so it is not shown to outside callers, but it is still compared in
			// IsDefault, copied in AssignFrom and saved in PropsTable like the public settings.
			get	{ return _divisionsMajor; }
			set
			{
				if (_divisionsMajor == value) return;
				_divisionsMajor = value;
				OnPropertyChanged(c_DivisionsMajor);
			}
		}

		/// <summary>
		/// Gets or sets the axis visibility.
		/// </summary>
		[C1Description("ChartAxis.Visible", "The axis visibility.")]
		[DefaultValue(c_DefVisible)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public bool Visible
		{
			get	{ return _visible; }
			set
			{
				if (_visible == value) return;
				_visible = value;
				OnPropertyChanged(c_Visible);
			}
		}

		/// <summary>
		/// Gets or sets textual caption of the axis.
		/// </summary>
		[C1Description("ChartAxis.Title", "Textual caption of the axis.")]
		[DefaultValue(c_DefTitle)]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public string Title
		{
			get{ return _title;	}
			set
			{
				if (_title == value) return;
				_title = value;
				OnPropertyChanged(c_Title);
			}
		}
		#endregion

		#region Overrides and implementation

		// ChartObject's overrides
		internal override bool	IsDefault
		{
			get 
			{ 
				// True only when the base state and every settable field equal their defaults; the
				// axis id and name are left out because they are fixed per instance. For example,
				// setting AutoMax to false alone makes this false, even if Max stays 0.
				return base.IsDefault &&
					_annoFormat == c_DefAnnoFormat &&
					_annoFormatString == c_DefAnnoFormatString &&
					_autoMajor == c_DefAutoMajor &&
					_autoMinor == c_DefAutoMinor &&
					_autoMin == c_DefAutoMin &&
					_autoMax == c_DefAutoMax &&
					_max == c_DefMax &&
					_min == c_DefMin &&
					_unitMajor == c_DefUnitMajor &&
					_unitMinor == c_DefUnitMinor &&
					_divisionsMajor == c_DefDivisionsMajor &&
					_visible == c_DefVisible &&
					_title == c_DefTitle;
			}
		}

		/// <summary>
		/// Implements cloning.
		/// </summary>
		/// <param name="source">The object to assign from.</param>
		public override void AssignFrom(ChartObject source)
		{
			// The base part is copied first and copied even when source is not a ChartAxis; in
			// that case the early return leaves this axis's own settings unchanged.
			base.AssignFrom(source);
			ChartAxis src = source as ChartAxis;
			if (src == null)
				return;
			// Fields are written directly rather than through the setters, so copying raises no
			// OnPropertyChanged for any of these values.
			_annoFormat = src._annoFormat;
			_annoFormatString = src._annoFormatString;
			_autoMajor = src._autoMajor;
			_autoMinor = src._autoMinor;
			_autoMax = src._autoMax;
			_autoMin = src._autoMin;
			_max = src._max;
			_min = src._min;
			_unitMajor = src._unitMajor;
			_unitMinor = src._unitMinor;
			_divisionsMajor = src._divisionsMajor;
			_visible = src._visible;
			_title = src._title;
		}

		/// <summary>
		/// Gets a properties table.
		/// </summary>
		/// <returns>The properties table specific to the given class type.</returns>
		internal override IC1PropsTable GetPropsTable()
		{
			// Returns the one static table shared by every ChartAxis instance, not a table built
			// per object.
			return s_PropsTable;
		}
		#endregion // ChartObject's overrides

		#region Serialization support
		
		/// <summary>
		/// Built once when the class is initialized; every registration in the constructor below
		/// runs a single time and the table then serves all axes.
		/// </summary>
		static readonly PropsTable<ChartAxis> s_PropsTable = new PropsTable<ChartAxis>();
		
		/// <summary>
		/// The type parameter is constrained to ChartAxis so the delegates can reach the private
		/// fields of the object being written or read.
		/// </summary>
		internal class PropsTable<T> : C1PropsTable<T> where T : ChartAxis
		{
			/// <summary>
			/// Each registration pairs a writer delegate, which passes the key, the current field
			/// value and its default, with a reader delegate that stores the value read straight
			/// into the field, so loading bypasses the setters and raises no change notifications.
			/// </summary>
			public PropsTable ()
			{
				// The enum is written and read with ChartFormat as its explicit type argument, so
				// writer and reader agree on the type used for this value.
				RegisterProp(c_AnnoFormat, 
					delegate (C1WriterBase w, T o) { w.WriteEnum<ChartFormat>(c_AnnoFormat, o._annoFormat, c_DefAnnoFormat); },
					delegate (C1ReaderBase r, T o) { o._annoFormat = r.ReadEnum<ChartFormat>(); }
					);
				RegisterProp(c_AnnoFormatString, 
					delegate (C1WriterBase w, T o) { w.WriteString(c_AnnoFormatString, o._annoFormatString, c_DefAnnoFormatString); },
					delegate (C1ReaderBase r, T o) { o._annoFormatString = r.ReadString(); }
					);
				RegisterProp(c_Title, 
					delegate (C1WriterBase w, T o) { w.WriteString(c_Title, o._title, c_DefTitle); },
					delegate (C1ReaderBase r, T o) { o._title = r.ReadString(); }
					);
				RegisterProp(c_AutoMajor, 
					delegate (C1WriterBase w, T o) { w.WriteBool(c_AutoMajor, o._autoMajor, c_DefAutoMajor); },
					delegate (C1ReaderBase r, T o) { o._autoMajor = r.ReadBool(); }
					);
				RegisterProp(c_AutoMinor, 
					delegate (C1WriterBase w, T o) { w.WriteBool(c_AutoMinor, o._autoMinor, c_DefAutoMinor); },
					delegate (C1ReaderBase r, T o) { o._autoMinor = r.ReadBool(); }
					);
				RegisterProp(c_AutoMax, 
					delegate (C1WriterBase w, T o) { w.WriteBool(c_AutoMax, o._autoMax, c_DefAutoMax); },
					delegate (C1ReaderBase r, T o) { o._autoMax = r.ReadBool(); }
					);
				RegisterProp(c_AutoMin, 
					delegate (C1WriterBase w, T o) { w.WriteBool(c_AutoMin, o._autoMin, c_DefAutoMin); },
					delegate (C1ReaderBase r, T o) { o._autoMin = r.ReadBool(); }
					);
				RegisterProp(c_Visible, 
					delegate (C1WriterBase w, T o) { w.WriteBool(c_Visible, o._visible, c_DefVisible); },
					delegate (C1ReaderBase r, T o) { o._visible = r.ReadBool(); }
					);
				// Range and unit values are stored as doubles with a default of 0, the same value
				// the unset fields hold.
				RegisterProp(c_Max, 
					delegate (C1WriterBase w, T o) { w.WriteDouble(c_Max, o._max, c_DefMax); },
					delegate (C1ReaderBase r, T o) { o._max = r.ReadDouble(); }
					);
				RegisterProp(c_Min, 
					delegate (C1WriterBase w, T o) { w.WriteDouble(c_Min, o._min, c_DefMin); },
					delegate (C1ReaderBase r, T o) { o._min = r.ReadDouble(); }
					);
				RegisterProp(c_UnitMajor, 
					delegate (C1WriterBase w, T o) { w.WriteDouble(c_UnitMajor, o._unitMajor, c_DefUnitMajor); },
					delegate (C1ReaderBase r, T o) { o._unitMajor = r.ReadDouble(); }
					);
				RegisterProp(c_UnitMinor, 
					delegate (C1WriterBase w, T o) { w.WriteDouble(c_UnitMinor, o._unitMinor, c_DefUnitMinor); },
					delegate (C1ReaderBase r, T o) { o._unitMinor = r.ReadDouble(); }
					);
				// Written and read as an int so it round-trips with the same type as the field;
				// its key and default come from the same constants used by IsDefault.
				RegisterProp(c_DivisionsMajor, 
					delegate (C1WriterBase w, T o) { w.WriteInt(c_DivisionsMajor, o._divisionsMajor, c_DefDivisionsMajor); },
					delegate (C1ReaderBase r, T o) { o._divisionsMajor = r.ReadInt(); }
					);
			}
		}//PropsTable<T>
		#endregion //Serialization support
	}//ChartAxis
}
