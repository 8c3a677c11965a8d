/*
 * Three chart settings objects for 3D charts: projection flags, grid-line planes and style, and
 * the data layout with its grid, irregular-grid and unbound data sets. Each class pairs a static
 * property table that reads and writes its state by name with change-notifying properties, an
 * IsDefault test and an AssignFrom copy. Nested settings objects are created once in Init and
 * never replaced. Their PropertyChanged events are forwarded to the owner under the owning
 * property's name, so any edit inside a nested object is reported as a change of that property.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;

using C1.Win.C1Chart;

namespace C1.Win.FlexReport.Chart
{
	public class Chart3DProjection : ChartObject
	{
		#region C1PropsTable
		/// <summary>
		/// One table is shared by every instance; GetPropsTable hands it out, and each lambda in it
		/// acts on the instance passed as o.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1.Win.Document.Serialization.C1PropsTable<Chart3DProjection>
		{
			public PropsTable()
			{
				// Each registration pairs a property name with a writer and a reader. The writer
				// is given the same default constant that the DefaultValue attribute declares, so
				// the two must stay equal.
				RegisterProp(
					c_IsContoured,
					(w, o) => { w.WriteBool(c_IsContoured, o._isContoured, c_DefIsContoured); },
					(r, o) => { o._isContoured = r.ReadBool(); }
					);
				RegisterProp(
					c_IsZoned,
					(w, o) => { w.WriteBool(c_IsZoned, o._isZoned, c_DefIsZoned); },
					(r, o) => { o._isZoned = r.ReadBool(); }
					);
			}
		}
		#endregion

		#region Properties

		private const string c_IsContoured = "IsContoured";
		private const string c_IsZoned = "IsZoned";

		private const bool c_DefIsContoured = false;
		private const bool c_DefIsZoned = false;

		private bool _isContoured;
		private bool _isZoned;

		[
		C1Description("Chart3DProjection.IsContoured", "Specifies whether projected contours are to be drawn."),
		DefaultValue(c_DefIsContoured),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool IsContoured
		{
			get { return _isContoured; }
			set
			{
				// The comparison means that assigning the current value raises no change
				// notification.
				if (_isContoured != value)
				{
					_isContoured = value;
					OnPropertyChanged(c_IsContoured);
				}
			}
		}

		[
		C1Description("Chart3DProjection.IsZoned", "Specifies whether the projected zones are to be drawn."),
		DefaultValue(c_DefIsZoned),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool IsZoned
		{
			get { return _isZoned; }
			set
			{
				if (_isZoned != value)
				{
					_isZoned = value;
					OnPropertyChanged(c_IsZoned);
				}
			}
		}
		#endregion

		#region Overrides
		/// <summary>
		/// The projection counts as default only when the base state is default and both flags are
		/// false. For example, IsZoned = true makes it non-default.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					!_isContoured &&
					!_isZoned;
			}
		}

		/// <summary>
		/// The base state is copied first. If the source is not a Chart3DProjection, only that base
		/// state is taken. The fields are assigned directly, so these copies raise no
		/// OnPropertyChanged.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			Chart3DProjection s = source as Chart3DProjection;
			if (s == null) return;

			_isContoured = s._isContoured;
			_isZoned = s._isZoned;
		}
		#endregion

		internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
	}
}
namespace C1.Win.FlexReport.Chart
{
	public class Chart3DGridLines : ChartObject
	{
		#region C1PropsTable
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1.Win.Document.Serialization.C1PropsTable<Chart3DGridLines>
		{
			public PropsTable()
			{
				RegisterProp(
					c_IsOnXYPlane,
					(w, o) => { w.WriteBool(c_IsOnXYPlane, o._isOnXYPlane, c_DefIsOnXYPlane); },
					(r, o) => { o._isOnXYPlane = r.ReadBool(); }
					);
				RegisterProp(
					c_IsOnXZPlane,
					(w, o) => { w.WriteBool(c_IsOnXZPlane, o._isOnXZPlane, c_DefIsOnXZPlane); },
					(r, o) => { o._isOnXZPlane = r.ReadBool(); }
					);
				RegisterProp(
					c_IsOnYZPlane,
					(w, o) => { w.WriteBool(c_IsOnYZPlane, o._isOnYZPlane, c_DefIsOnYZPlane); },
					(r, o) => { o._isOnYZPlane = r.ReadBool(); }
					);
				// Style is written only when it differs from its defaults. On read, the data is
				// loaded into the existing _style object rather than a new one, so the
				// subscription made in Init is kept.
				RegisterProp(
					c_Style,
					(w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
					(r, o) => { r.ReadObject(o._style); }
					);
			}
		}
		#endregion

		#region Constructor

		private const string c_IsOnXYPlane = "IsOnXYPlane";
		private const string c_IsOnXZPlane = "IsOnXZPlane";
		private const string c_IsOnYZPlane = "IsOnYZPlane";
		private const string c_Style = "Style";

		private const bool c_DefIsOnXYPlane = false;
		private const bool c_DefIsOnXZPlane = false;
		private const bool c_DefIsOnYZPlane = false;

		private bool _isOnXYPlane;
		private bool _isOnXZPlane;
		private bool _isOnYZPlane;
		private ChartLineStyle _style;

		/// <summary>
		/// Init must run before any read or copy, because the reader and AssignFrom both fill
		/// _style in place.
		/// </summary>
		internal Chart3DGridLines()
		{
			Init();
		}

		private void Init()
		{
			_style = new ChartLineStyle();
			// Any change inside the line style is reported on this object as a change of Style.
			_style.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
		}
		#endregion

		#region Properties

		[
		C1Description("Chart3DGridLines.IsOnXYPlane", "Specifies whether grid lines are to appear on the XY-plane."),
		DefaultValue(c_DefIsOnXYPlane),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool IsOnXYPlane
		{
			get { return _isOnXYPlane; }
			set
			{
				if (_isOnXYPlane != value)
				{
					_isOnXYPlane = value;
					OnPropertyChanged(c_IsOnXYPlane);
				}
			}
		}

		[
		C1Description("Chart3DGridLines.IsOnXZPlane", "Specifies whether grid lines are to appear on the XZ-plane."),
		DefaultValue(c_DefIsOnXZPlane),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool IsOnXZPlane
		{
			get { return _isOnXZPlane; }
			set
			{
				if (_isOnXZPlane != value)
				{
					_isOnXZPlane = value;
					OnPropertyChanged(c_IsOnXZPlane);
				}
			}
		}

		[
		C1Description("Chart3DGridLines.IsOnYZPlane", "Specifies whether grid lines are to appear on the YZ-plane."),
		DefaultValue(c_DefIsOnYZPlane),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool IsOnYZPlane
		{
			get { return _isOnYZPlane; }
			set
			{
				if (_isOnYZPlane != value)
				{
					_isOnYZPlane = value;
					OnPropertyChanged(c_IsOnYZPlane);
				}
			}
		}

		/// <summary>
		/// The property has no setter, so the style object created in Init is the only one this
		/// instance ever uses.
		/// </summary>
		[
		C1Description("Chart3DGridLines.Style", "The line style used to draw the grid."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public ChartLineStyle Style
		{
			get { return _style; }
		}

		/// <summary>
		/// Both the props table writer and the designer's ShouldSerialize name convention use this
		/// check, so Style is saved only when it is non-default.
		/// </summary>
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeStyle()
		{
			return !_style.IsDefault;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// The result is true only if no plane flag is set and the line style is also default.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					!_isOnXYPlane &&
					!_isOnXZPlane &&
					!_isOnYZPlane &&
					_style.IsDefault;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			Chart3DGridLines s = source as Chart3DGridLines;
			if (s == null) return;

			_isOnXYPlane = s._isOnXYPlane;
			_isOnXZPlane = s._isOnXZPlane;
			_isOnYZPlane = s._isOnYZPlane;
			// The style is copied into the existing object, not shared with the source, so the two
			// instances stay independent.
			_style.AssignFrom(s._style);
		}
		#endregion

		internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
	}
}
namespace C1.Win.FlexReport.Chart
{
	public class Chart3DData : ChartData
	{
		#region C1PropsTable
		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// The table derives from the ChartData table type parameterized on this class and adds the
		/// four 3D data entries.
		/// </summary>
		private class PropsTable : ChartData.PropsTable<Chart3DData>
		{
			public PropsTable()
			{
				RegisterProp(
					c_Layout,
					(w, o) => { w.WriteEnum(c_Layout, o._layout, c_DefLayout); },
					(r, o) => { o._layout = r.ReadEnum<Chart3DDataLayout>(); }
					);
				// Each nested data set is written only when non-default. This happens whatever
				// Layout is chosen, so unused layouts keep their settings when saved.
				RegisterProp(
					c_GridData,
					(w, o) => { if (o.ShouldSerializeGridData()) w.WriteObject(c_GridData, o._gridData); },
					(r, o) => { r.ReadObject(o._gridData); }
					);
				RegisterProp(
					c_IrGridData,
					(w, o) => { if (o.ShouldSerializeIrGridData()) w.WriteObject(c_IrGridData, o._irGridData); },
					(r, o) => { r.ReadObject(o._irGridData); }
					);
				RegisterProp(
					c_UnboundData,
					(w, o) => { if (o.ShouldSerializeUnboundData()) w.WriteObject(c_UnboundData, o._unboundData); },
					(r, o) => { r.ReadObject(o._unboundData); }
					);
			}
		}
		#endregion

		#region Constructor
		private const string c_Layout = "Layout";
		private const string c_GridData = "GridData";
		private const string c_IrGridData = "IrGridData";
		private const string c_UnboundData = "UnboundData";

		/// <summary>
		/// The IsDefault check compares against Chart3DDataLayout.GridData directly rather than
		/// this constant, so the two must be kept equal.
		/// </summary>
		private const Chart3DDataLayout c_DefLayout = Chart3DDataLayout.GridData;

		Chart3DDataLayout _layout = Chart3DDataLayout.GridData;
		Chart3DGridData _gridData;
		Chart3DIrGridData _irGridData;
		Chart3DUnboundData _unboundData;

		/// <summary>
		/// The chart and the 3D group are passed to the base constructor before the nested data
		/// objects are built.
		/// </summary>
		internal Chart3DData(ChartField chart, Chart3DGroup parent)
			: base(chart, parent)
		{
			Init();
		}

		private void Init()
		{
			_gridData = new Chart3DGridData();
			_irGridData = new Chart3DIrGridData();
			// The unbound data set is given this owner, unlike the two grid settings.
			_unboundData = new Chart3DUnboundData(this);

			// The forwarded name is the owner's property name. For example, an edit inside
			// GridData is raised here as GridData.
			_gridData.PropertyChanged += (s, e) => OnPropertyChanged(c_GridData);
			_irGridData.PropertyChanged += (s, e) => OnPropertyChanged(c_IrGridData);
			_unboundData.PropertyChanged += (s, e) => OnPropertyChanged(c_UnboundData);
		}
		#endregion

		#region Properties

		[
		C1Description("Chart3DData.Layout", "The chart data layout type."),
		DefaultValue(c_DefLayout),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public Chart3DDataLayout Layout
		{
			get { return _layout; }
			set
			{
				if (_layout != value)
				{
					_layout = value;
					OnPropertyChanged(c_Layout);
				}
			}
		}

		[
		C1Description("Chart3DData.GridData", "Settings for regular grid data layout."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public Chart3DGridData GridData
		{
			get { return _gridData; }
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeGridData()
		{
			return !_gridData.IsDefault;
		}

		[
		C1Description("Chart3DData.IrGridData", "Settings for irregular grid data layout."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public Chart3DIrGridData IrGridData
		{
			get { return _irGridData; }
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeIrGridData()
		{
			return !_irGridData.IsDefault;
		}

		[
		C1Description("Chart3DData.UnboundData", "The unbound data set."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public Chart3DUnboundData UnboundData
		{
			get { return _unboundData; }
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeUnboundData()
		{
			return !_unboundData.IsDefault;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// All three data sets count toward this result, whichever one Layout selects. A
		/// non-default IrGridData under the GridData layout still makes the whole object
		/// non-default.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					_layout == Chart3DDataLayout.GridData &&
					_gridData.IsDefault &&
					_irGridData.IsDefault &&
					_unboundData.IsDefault;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			Chart3DData s = source as Chart3DData;
			if (s == null) return;

			// Layout is assigned without the setter, so no Layout notification is raised. The
			// nested objects are copied into the existing instances, so the event forwarding wired
			// in Init keeps working.
			_layout = s._layout;
			_gridData.AssignFrom(s._gridData);
			_irGridData.AssignFrom(s._irGridData);
			_unboundData.AssignFrom(s._unboundData);
		}
		#endregion

		internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
	}
}
