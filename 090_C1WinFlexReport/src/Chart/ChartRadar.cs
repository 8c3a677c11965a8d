/*
 * Holds the radar-chart options of one Chart2DGroup: a start angle, the unit that angle is given
 * in, and two drawing flags. Each setter stores a value only when it changes and then raises
 * OnPropertyChanged with the name constant that the static props table also uses as its
 * serialization key. IsDefault, AssignFrom and the props table each cover the same four fields
 * after delegating to the base ChartObject.
 */
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Radar charts options (not used for other charts).
	/// </summary>
	public class ChartRadar : ChartObject
	{
		#region constants

		/// <summary>
		/// Each string is both a props table key and a change-notification name, so its value
		/// decides what is written and read.
		/// </summary>
		const string c_Degrees    = "Degrees";
		const string c_Start      = "Start";
		const string c_Filled     = "Filled";
		const string c_FlatGridLines = "FlatGridLines";

		/// <summary>
		/// These defaults are compared in IsDefault and passed to the writers, so they define the
		/// default state alongside the field values below.
		/// </summary>
		const bool   c_DefDegrees = true;
		const double c_DefStart   = 0.0;
		const bool   c_DefFilled  = false;
		const bool   c_DefFlatGridLines = false;

		#endregion

		#region fields

		private bool         _degrees = c_DefDegrees;
		/// <summary>
		/// The last three fields have no initializers; C# zero-initializes them to 0.0 and false,
		/// which match their default constants, so a new instance is default whenever its base is.
		/// </summary>
		private double       _start;
		private bool         _filled;
		private bool         _flatGridLines;
		private Chart2DGroup _group;

		#endregion

		#region object model

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartRadar"/> class.
		/// </summary>
		internal ChartRadar(Chart2DGroup group)
		{
			_group = group;
		}

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		[C1Description("ChartRadar.Degrees", "Specifies whether the Start value is specified in degrees or radians.")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Degrees
		{
			get { return _degrees; }
			set
			{
				if (_degrees == value)
					return;

				_degrees = value;
				OnPropertyChanged(c_Degrees);
			}
		}

		[C1Description("ChartRadar.Start", "The starting angle, measured counter-clockwise from the 12 o'clock position.")]
		[DefaultValue(c_DefStart)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double Start
		{
			get { return _start; }
			set
			{
				// Double equality treats 0.0 and -0.0 as equal, so switching between them raises
				// nothing, while NaN never compares equal and notifies on every assignment.
				if (_start == value)
					return;

				_start = value;
				OnPropertyChanged(c_Start);
			}
		}

		[C1Description("ChartRadar.Filled", "Specifies whether Radar charts should be filled.")]
		[DefaultValue(c_DefFilled)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Filled
		{
			get { return _filled; }
			set
			{
				if (_filled == value)
					return;

				_filled = value;
				OnPropertyChanged(c_Filled);
			}
		}

		[C1Description("ChartRadar.FlatGridLines", "Specifies whether Radar charts should use flat Y coordinate gridlines.")]
		[DefaultValue(c_DefFlatGridLines)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool FlatGridLines
		{
			get { return _flatGridLines; }
			set
			{
				if (_flatGridLines == value)
					return;

				_flatGridLines = value;
				OnPropertyChanged(c_FlatGridLines);
			}
		}

		#endregion

		#region overrides

		/// <summary>
		/// Gets value indicating whether object has all its properties set to default values.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				// Every field must match its constant; for example, a Start of 90 makes this false
				// regardless of Degrees.
				return base.IsDefault &&
					_degrees == c_DefDegrees &&
					_start == c_DefStart &&
					_filled == c_DefFilled &&
					_flatGridLines == c_DefFlatGridLines;
			}
		}

		/// <summary>
		/// Assigns properties of the current object from the source object.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			// The base copy runs first and happens even when source is not a ChartRadar; only the
			// radar fields depend on the type check.
			base.AssignFrom(source);
			ChartRadar src = source as ChartRadar;
			if (src == null)
				return;

			// The four fields are assigned directly, so copying raises no OnPropertyChanged.
			_degrees = src._degrees;
			_start = src._start;
			_filled = src._filled;
			_flatGridLines = src._flatGridLines;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion

		#region props table

		/// <summary>
		/// A single static table is shared by all ChartRadar instances and returned from
		/// GetPropsTable.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartRadar>
		{
			public PropsTable()
			{
				RegisterProp(c_Degrees, (w, o) => { w.WriteBool(c_Degrees, o._degrees, c_DefDegrees); },   (r, o) => { o._degrees = r.ReadBool(); }   );
				// Start is the only double option, so it goes through WriteDouble and ReadDouble;
				// like the flags, its reader sets the field without calling the setter.
				RegisterProp(c_Start,   (w, o) => { w.WriteDouble(c_Start, o._start, c_DefStart); },        (r, o) => { o._start = r.ReadDouble(); }   );
				RegisterProp(c_Filled,  (w, o) => { w.WriteBool(c_Filled, o._filled, c_DefFilled); },       (r, o) => { o._filled = r.ReadBool(); }    );
				RegisterProp(c_FlatGridLines, (w, o) => { w.WriteBool(c_FlatGridLines, o._flatGridLines, c_DefFlatGridLines); }, (r, o) => { o._flatGridLines = r.ReadBool(); } );
			}
		}

		#endregion
	}
}
