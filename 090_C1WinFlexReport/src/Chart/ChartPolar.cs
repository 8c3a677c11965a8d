/*
 * Holds a chart group's polar settings: the start angle, whether that angle is read in degrees or
 * radians, and whether radian charts are annotated with Pi ratios. Setters raise OnPropertyChanged
 * only on an actual change, and IsDefault, AssignFrom and the static PropsTable each cover the
 * same three fields and default constants.
 */
using System.Linq;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Instances belong to the Chart2DGroup given to the internal constructor.
	/// </summary>
	public class ChartPolar : ChartObject
	{
		#region ** constants

		/// <summary>
		/// These names are used as both notification names and serialization keys.
		/// </summary>
		private const string c_Degrees = "Degrees";
		private const string c_Start = "Start";
		private const string c_PiRatioAnnotation = "PiRatioAnnotation";

		private const bool c_DefDegrees = true;
		private const bool c_DefPiRotioAnnotation = true;
		private const double c_DefStart = 0;

		#endregion ** constants

		#region ** temp 

		private double _start = c_DefStart;
		private Chart2DGroup _group;
		/// <summary>
		/// These two are initialized with the literal true instead of their default constants, so
		/// changing a constant also requires changing these initializers to keep IsDefault correct
		/// for new objects.
		/// </summary>
		private bool _degrees = true;
		private bool _piRatioAnnotation = true;

		internal ChartPolar(Chart2DGroup group)
		{
			_group = group;
		}

		internal Chart2DGroup Group => _group;

		#endregion ** temp 

		#region ** properties

		/// <summary>
		/// Gets or sets a value that specifies whether the Start value is specified in degrees or radians.
		/// </summary>
		[
		C1Description("ChartPolar.Degrees", "Specifies whether the Start value is specified in degrees or radians."),
		DefaultValue(c_DefDegrees),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool Degrees
		{
			get { return _degrees; }
			set
			{
				if (_degrees == value)
				{
					return;
				}
				_degrees = value;
				OnPropertyChanged(c_Degrees);
			}
		}

		/// <summary>
		/// Gets or sets the starting angle, measured counter-clockwise from the 12 o'clock position.
		/// </summary>
		[
		C1Description("ChartPolar.Start", "The starting angle, measured counter-clockwise from the 12 o'clock position."),
		DefaultValue(c_DefStart),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public double Start
		{
			get { return _start; }
			set
			{
				// Only the number is stored; the Degrees setting is not applied to it. Start 90
				// stays 90 when Degrees switches to false and is then read as 90 radians.
				if (_start == value)
				{
					return;
				}
				_start = value;
				OnPropertyChanged(c_Start);
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies whether polar charts measured in radians should be annotated with Pi ratios.
		/// </summary>
		[
		C1Description("ChartPolar.PiRatioAnnotation", "Specifies whether polar charts measured in radians should be annotated with Pi ratios."),
		DefaultValue(c_DefPiRotioAnnotation),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool PiRatioAnnotation
		{
			get { return _piRatioAnnotation; }
			set
			{
				if (_piRatioAnnotation == value)
				{
					return;
				}
				_piRatioAnnotation = value;
				OnPropertyChanged(c_PiRatioAnnotation);
			}
		}

		#endregion ** properties

		#region ** overrides

		/// <summary>
		/// True only when the base state is default and Degrees, Start and PiRatioAnnotation all
		/// equal their constants; any nonzero Start makes it false.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return
					base.IsDefault &&
					_degrees == c_DefDegrees &&
					_start == c_DefStart &&
					_piRatioAnnotation == c_DefPiRotioAnnotation;
			}
		}
		/// <summary>
		/// Base state is copied first, and the polar fields are copied only when source is a
		/// ChartPolar. They are written directly, so no change notifications are raised.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			ChartPolar o = source as ChartPolar;
			if (o == null)
			{
				return;
			}
			_degrees = o._degrees;
			_start = o._start;
			_piRatioAnnotation = o._piRatioAnnotation;
		}

		#region ** serialization

		internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private static PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// One static instance serves every ChartPolar. Each writer receives the field value with
		/// its default constant, and each reader sets the field without going through the setter.
		/// </summary>
		private sealed class PropsTable : C1.Win.Document.Serialization.C1PropsTable<ChartPolar>
		{
			public PropsTable()
			{
				this.RegisterProp(ChartPolar.c_Degrees,
					(w, o) => w.WriteBool(ChartPolar.c_Degrees, o._degrees, ChartPolar.c_DefDegrees),
					(r, o) => o._degrees = r.ReadBool());
				this.RegisterProp(ChartPolar.c_Start,
					(w, o) => w.WriteDouble(ChartPolar.c_Start, o._start, ChartPolar.c_DefStart),
					(r, o) => o._start = r.ReadDouble());
				this.RegisterProp(ChartPolar.c_PiRatioAnnotation,
					(w, o) => w.WriteBool(ChartPolar.c_PiRatioAnnotation, o._piRatioAnnotation, ChartPolar.c_DefPiRotioAnnotation),
					(r, o) => o._piRatioAnnotation = r.ReadBool());
			}
		}

		#endregion ** serialization

		#endregion ** overrides
	}
}
