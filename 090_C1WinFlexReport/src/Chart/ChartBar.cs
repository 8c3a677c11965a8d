/*
 * Holds a chart group's bar and column settings: the appearance, the lines drawn between stacked
 * series with their color and thickness, the cluster width and overlap percentages, mixed stacking
 * and multi-row plotting. Each setter stores a new value only when it differs from the current
 * one, then raises OnPropertyChanged with that property's name constant, so assigning the same
 * value again sends no notification. IsDefault, AssignFrom and the shared PropsTable each list the
 * same eight fields and default constants, so a new setting must be added to all three to be
 * compared, copied and persisted.
 */
using System.Linq;
using System.Drawing;
using C1.Win.FlexReport.Design;
using System.ComponentModel;
using SA=SmartAssembly.Attributes;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Instances belong to the Chart2DGroup passed to the internal constructor, so only code inside
	/// the assembly creates them.
	/// </summary>
	public class ChartBar : ChartObject
	{
		#region ** constants

		/// <summary>
		/// A static readonly field because a Color struct cannot be a compile-time constant; for
		/// the same reason BarLineColor has no DefaultValue attribute and relies on
		/// ShouldSerializeBarLineColor and ResetBarLineColor instead.
		/// </summary>
		private static readonly Color c_DefBarLineColor = C1Colors.Transparent;

		/// <summary>
		/// These names serve both as change-notification names and as serialization keys in
		/// PropsTable, so renaming one changes the key written to stored reports.
		/// </summary>
		private const string c_Appearance = "Appearance";
		private const string c_BarLineColor = "BarLineColor";
		private const string c_BarLines = "BarLines";
		private const string c_BarLineThickness = "BarLineThickness";
		private const string c_ClusterOverlap = "ClusterOverlap";
		private const string c_ClusterWidth = "ClusterWidth";
		private const string c_MixedStacking = "MixedStacking";
		private const string c_MultiRow = "MultiRow";

		/// <summary>
		/// IsDefault and the serializers compare against these constants, and the DefaultValue
		/// attributes on the properties must hold the same values.
		/// </summary>
		private const ChartBarAppearance c_DefAppearance = ChartBarAppearance.Default;
		private const bool c_DefBarLines = false;
		/// <summary>
		/// Fifteen twips is 15/1440 of an inch, about 0.26 mm.
		/// </summary>
		private const double c_DefBarLineThickness = 15;
		private const int c_DefClusterOverlap = 0;
		private const int c_DefClusterWidth = 50;
		private const bool c_DefMixedStacking = false;
		private const bool c_DefMultiRow = false;

		#endregion ** constants

		#region ** temp 

		/// <summary>
		/// _barLines, _clusterOverlap, _mixedStacking and _multiRow have no initializer because
		/// false and 0 already equal their default constants.
		/// </summary>
		private ChartBarAppearance _appearance;
		private Color _barLineColor = c_DefBarLineColor;
		private bool _barLines;
		private double _barLineThickness = c_DefBarLineThickness;
		private int _clusterOverlap;
		private int _clusterWidth = c_DefClusterWidth;
		private bool _mixedStacking;
		private bool _multiRow;

		/// <summary>
		/// The owning group is set once in the constructor and exposed read-only through Group.
		/// </summary>
		private Chart2DGroup _group;

		internal ChartBar(Chart2DGroup group)
		{
			_group = group;
		}

		internal Chart2DGroup Group => _group;

		#endregion ** temp 

		#region ** properties

		/// <summary>
		/// Gets or sets the appearance of a bar chart.
		/// </summary>
		[
		C1Description("ChartBar.Appearance", "The appearance of a bar chart."),
		DefaultValue(ChartBarAppearance.Default),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public ChartBarAppearance Appearance
		{
			get { return _appearance; }
			set
			{
				if (_appearance == value)
				{
					return;
				}
				_appearance = value;
				OnPropertyChanged(c_Appearance);
			}
		}

		/// <summary>
		/// Gets or sets the color used to render BarLines indicated by the BarLines property (only applies to stacked bar and column charts).
		/// </summary>
		[
		C1Description("ChartBar.BarLineColor", "Color used to rendering BarLines indicated by the BarLines property (only applies to stacked bar and column charts)."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public Color BarLineColor
		{
			get { return _barLineColor; }
			set
			{
				// The same C1Colors.AreColorsEqual test is used in ShouldSerializeBarLineColor
				// and, through it, in IsDefault, so all three agree on what counts as unchanged.
				if (C1Colors.AreColorsEqual(_barLineColor, value))
				{
					return;
				}
				_barLineColor = value;
				OnPropertyChanged(c_BarLineColor);
			}
		}
		/// <summary>
		/// The designer finds these methods by name through the ComponentModel
		/// ShouldSerialize/Reset convention: BarLineColor is persisted only when it differs from
		/// transparent, and Reset restores it through the setter, which raises a notification if
		/// the color changes.
		/// </summary>
		[SA::DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeBarLineColor() { return !C1Colors.AreColorsEqual(_barLineColor, c_DefBarLineColor); }
		[SA::DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private void ResetBarLineColor() { BarLineColor = c_DefBarLineColor; }

		/// <summary>
		/// Gets or sets a value that specifies whether 2D stacked bar and column charts render lines from common series rectangles from one point to the next.
		/// </summary>
		[
		C1Description("ChartBar.BarLines", "Specifies whether 2D stacked bar and column charts render lines from common series rectangles from one point to the next."),
		DefaultValue(false),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool BarLines
		{
			get { return _barLines; }
			set
			{
				if (_barLines == value)
				{
					return;
				}
				_barLines = value;
				OnPropertyChanged(c_BarLines);
			}
		}

		/// <summary>
		/// Gets or sets the thickness of bar lines indicated by the BarLines property, in twips.
		/// </summary>
		[
		C1Description("ChartBar.BarLineThickness", "Thickness of bar lines indicated by the BarLines property, in twips."),
		DefaultValue(c_DefBarLineThickness),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All),
		TypeConverterAttribute(typeof(PageUnitConverter))
		]
		public double BarLineThickness
		{
			get { return _barLineThickness; }
			set
			{
				// Doubles are compared exactly, so any difference, however small, stores the value
				// and raises a notification.
				if (_barLineThickness == value)
				{
					return;
				}
				_barLineThickness = value;
				OnPropertyChanged(c_BarLineThickness);
			}
		}

		/// <summary>
		/// Gets or sets the percentage by which bar elements in the same cluster overlap.
		/// </summary>
		[
		C1Description("ChartBar.ClusterOverlap", "The percentage by which bar elements in the same cluster overlap."),
		DefaultValue(c_DefClusterOverlap),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public int ClusterOverlap
		{
			get { return _clusterOverlap; }
			set
			{
				// Any int is accepted here; the setter does not limit the percentage to a range.
				if (_clusterOverlap == value)
				{
					return;
				}
				_clusterOverlap = value;
				OnPropertyChanged(c_ClusterOverlap);
			}
		}

		/// <summary>
		/// Gets or sets the percentage that each bar cluster occupies.
		/// </summary>
		[
		C1Description("ChartBar.ClusterWidth", "The percentage that each bar cluster occupies."),
		DefaultValue(c_DefClusterWidth),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public int ClusterWidth
		{
			get { return _clusterWidth; }
			set
			{
				// The setter performs no range check, so values above 100 or below 0 are stored as
				// given.
				if (_clusterWidth == value)
				{
					return;
				}
				_clusterWidth = value;
				OnPropertyChanged(c_ClusterWidth);
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies whether bar charts with mixed positive and negative values display both stacks at each point. Always True for 3D bars.
		/// </summary>
		[
		C1Description("ChartBar.MixedStacking", "Specifies whether bar charts with mixed positive and negative values display both stacks at each point. Always True for 3D bars."),
		DefaultValue(c_DefMixedStacking),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool MixedStacking
		{
			get { return _mixedStacking; }
			set
			{
				if (_mixedStacking == value)
				{
					return;
				}
				_mixedStacking = value;
				OnPropertyChanged(c_MixedStacking);
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies whether the 3D bar chart is plotted using multiple rows.
		/// </summary>
		[
		C1Description("ChartBar.MultiRow", "Specifies whether the 3D bar chart is plotted using multiple rows."),
		DefaultValue(c_DefMultiRow),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public bool MultiRow
		{
			get { return _multiRow; }
			set
			{
				if (_multiRow == value)
				{
					return;
				}
				_multiRow = value;
				OnPropertyChanged(c_MultiRow);
			}
		}

		#endregion ** properties

		#region ** overrides

		/// <summary>
		/// True only when the base state is default and every bar field equals its default
		/// constant. For example, ClusterWidth 60 with everything else unchanged makes this false.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return
					base.IsDefault &&
					_appearance == c_DefAppearance &&
					!this.ShouldSerializeBarLineColor() &&
					_barLines == c_DefBarLines &&
					_barLineThickness == c_DefBarLineThickness &&
					_clusterOverlap == c_DefClusterOverlap &&
					_clusterWidth == c_DefClusterWidth &&
					_mixedStacking == c_DefMixedStacking &&
					_multiRow == c_DefMultiRow;
			}
		}
		/// <summary>
		/// Base state is copied first. If source is not a ChartBar, only that base state is taken.
		/// Fields are assigned directly, so no OnPropertyChanged fires for the copied values.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			ChartBar o = source as ChartBar;
			if (o == null)
			{
				return;
			}
			_appearance = o._appearance;
			_barLineColor = o._barLineColor;
			_barLines = o._barLines;
			_barLineThickness = o._barLineThickness;
			_clusterOverlap = o._clusterOverlap;
			_clusterWidth = o._clusterWidth;
			_mixedStacking = o._mixedStacking;
			_multiRow = o._multiRow;
		}

		#region ** serialization

		internal override C1.Win.Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// A single table is built when the type is initialized and shared by every ChartBar.
		/// </summary>
		private static PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// Each property name is mapped to a writer that receives the current value together with
		/// its default constant, and to a reader that assigns the field directly, bypassing setters
		/// and their notifications.
		/// </summary>
		private sealed class PropsTable : C1.Win.Document.Serialization.C1PropsTable<ChartBar>
		{
			public PropsTable()
			{
				this.RegisterProp(ChartBar.c_Appearance,
					(w, o) => w.WriteEnum(ChartBar.c_Appearance, o._appearance, ChartBar.c_DefAppearance),
					(r, o) => o._appearance = r.ReadEnum<ChartBarAppearance>());
				this.RegisterProp(ChartBar.c_BarLineColor,
					(w, o) => w.WriteColor(ChartBar.c_BarLineColor, o._barLineColor, ChartBar.c_DefBarLineColor),
					(r, o) => o._barLineColor = r.ReadColor());
				this.RegisterProp(ChartBar.c_BarLines,
					(w, o) => w.WriteBool(ChartBar.c_BarLines, o._barLines, ChartBar.c_DefBarLines),
					(r, o) => o._barLines = r.ReadBool());
				this.RegisterProp(ChartBar.c_MixedStacking,
					(w, o) => w.WriteBool(ChartBar.c_MixedStacking, o._mixedStacking, ChartBar.c_DefMixedStacking),
					(r, o) => o._mixedStacking = r.ReadBool());
				this.RegisterProp(ChartBar.c_MultiRow,
					(w, o) => w.WriteBool(ChartBar.c_MultiRow, o._multiRow, ChartBar.c_DefMultiRow),
					(r, o) => o._multiRow = r.ReadBool());
				this.RegisterProp(ChartBar.c_BarLineThickness,
					(w, o) => w.WriteDouble(ChartBar.c_BarLineThickness, o._barLineThickness, ChartBar.c_DefBarLineThickness),
					(r, o) => o._barLineThickness = r.ReadDouble());
				this.RegisterProp(ChartBar.c_ClusterOverlap,
					(w, o) => w.WriteInt(ChartBar.c_ClusterOverlap, o._clusterOverlap, ChartBar.c_DefClusterOverlap),
					(r, o) => o._clusterOverlap = r.ReadInt());
				this.RegisterProp(ChartBar.c_ClusterWidth,
					(w, o) => w.WriteInt(ChartBar.c_ClusterWidth, o._clusterWidth, ChartBar.c_DefClusterWidth),
					(r, o) => o._clusterWidth = r.ReadInt());
			}
		}

		#endregion ** serialization

		#endregion ** overrides
	}
}
