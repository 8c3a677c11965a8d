/*
 * Holds a 3D chart's data layout choice together with three nested settings objects, one each for
 * regular grid, irregular grid and unbound data. The constructor creates the three children once
 * and subscribes to their PropertyChanged events, so a change inside any child is re-raised here
 * under that child's property name. The child references never change afterwards: the properties
 * have no setters, and AssignFrom and the reader copy into the existing instances. IsDefault
 * combines the base check with the layout and every child. The shared props table writes the
 * layout with its default and writes each child only when it differs from its own default.
 */
using System.ComponentModel;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;

#pragma warning disable 1591

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Encapsulate chart data source settings and bindings for 3D charts.
	/// </summary>
	public class Chart3DData : ChartData
	{
		#region Constants

		private const string c_Layout = "Layout";
		private const string c_GridData = "GridData";
		private const string c_IrGridData = "IrGridData";
		private const string c_UnboundData = "UnboundData";

		/// <summary>
		/// Shared by the DefaultValue attribute, IsDefault and the layout writer so all three
		/// agree; the initializer on _layout spells out the same value.
		/// </summary>
		private const Chart3DDataLayout c_DefLayout = Chart3DDataLayout.GridData;

		#endregion

		#region Fields

		private Chart3DDataLayout _layout = Chart3DDataLayout.GridData;
		private Chart3DGridData _gridData;
		private Chart3DIrGridData _irGridData;
		private Chart3DUnboundData _unboundData;

		#endregion

		#region Constructors

		internal Chart3DData(ChartField chart, Chart3DGroup parent)
			: base(chart, parent)
		{
			Init();
		}

        /// <summary>
        /// Must run before anything else touches the children, because the getters, IsDefault,
        /// AssignFrom and the props table dereference them without null checks.
        /// </summary>
        void Init()
        {
            _gridData = new Chart3DGridData();
            _irGridData = new Chart3DIrGridData();
            _unboundData = new Chart3DUnboundData(this);
            // Each handler drops the child's own event arguments and raises only the child's name,
            // so listeners learn which child changed but not which setting inside it.
            _gridData.PropertyChanged += (s, e) => OnPropertyChanged(c_GridData);
            _irGridData.PropertyChanged += (s, e) => OnPropertyChanged(c_IrGridData);
            _unboundData.PropertyChanged += (s, e) => OnPropertyChanged(c_UnboundData);
        }

		#endregion

		#region Public Properties

		/// <summary>
		/// The chart data layout type.
		/// </summary>
		[C1Description("Chart3DData.Layout", "The chart data layout type.")]
		[DefaultValue(c_DefLayout)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DDataLayout Layout
		{
			get
			{
				return _layout;
			}
			set
			{
				// Returning early means assigning the current layout raises no notification.
				if (_layout == value)
				{
					return;
				}
				_layout = value;
				OnPropertyChanged(c_Layout);
			}
		}

		/// <summary>
		/// Settings for regular grid data layout.
		/// </summary>
		[C1Description("Chart3DData.GridData", "Settings for regular grid data layout.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DGridData GridData
		{
			get
			{
				return _gridData;
			}
		}

		/// <summary>
		/// Follows the System.ComponentModel ShouldSerialize naming convention, and the writer
		/// below also calls it so a grid left at its defaults is skipped.
		/// </summary>
		[DoNotObfuscate]
		private bool ShouldSerializeGridData()
		{
			return !_gridData.IsDefault;
		}
		
		/// <summary>
		/// Settings for irregular grid data layout.
		/// </summary>
		[C1Description("Chart3DData.IrGridData", "Settings for irregular grid data layout.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DIrGridData IrGridData
		{
			get
			{
				return _irGridData;
			}
		}

		[DoNotObfuscate]
		private bool ShouldSerializeIrGridData()
		{
			return !_irGridData.IsDefault;
		}

		/// <summary>
		/// The unbound data set.
		/// </summary>
		[C1Description("Chart3DData.UnboundData", "The unbound data set.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DUnboundData UnboundData
		{
			get
			{
				return _unboundData;
			}
		}

		[DoNotObfuscate]
		private bool ShouldSerializeUnboundData()
		{
			return !_unboundData.IsDefault;
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// True only when the base, the layout and all three children are at their defaults;
		/// changing one setting inside IrGridData, for example, makes it false.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault 
					&& _layout == c_DefLayout
					&& _gridData.IsDefault
					&& _irGridData.IsDefault
					&& _unboundData.IsDefault;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Copies the specified object from the template.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			// Base state is copied first; a source that is not a Chart3DData stops after that,
			// leaving this type's settings untouched.
			base.AssignFrom(source);

			var data = source as Chart3DData;
			if (data == null)
			{
				return;
			}
			// Assigns the field directly, bypassing the Layout setter, so this line raises no
			// Layout notification.
			_layout = data._layout;
			_gridData.AssignFrom(data._gridData);
			_irGridData.AssignFrom(data._irGridData);
			_unboundData.AssignFrom(data._unboundData);
		}

		#endregion

		#region Implementation
		#region Serialization

		/// <summary>
		/// One static table serves every instance; GetPropsTable hands it out.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : ChartData.PropsTable<Chart3DData>
		{
			public PropsTable()
			{
				// The writer receives the default alongside the value, and the reader sets the
				// field directly, so loading raises no Layout notification.
				RegisterProp(c_Layout, (w, o) => { w.WriteEnum(c_Layout, o._layout, c_DefLayout); },
					                   (r, o) => { o._layout = r.ReadEnum<Chart3DDataLayout>(); });
				// Children are read into the existing instances, keeping the forwarding
				// subscriptions made in Init intact.
				RegisterProp(c_GridData, (w, o) => { if (o.ShouldSerializeGridData()) w.WriteObject(c_GridData, o._gridData); },
					                     (r, o) => { r.ReadObject(o._gridData); });
				RegisterProp(c_IrGridData, (w, o) => { if (o.ShouldSerializeIrGridData()) w.WriteObject(c_IrGridData, o._irGridData); },
					                       (r, o) => { r.ReadObject(o._irGridData); });
				RegisterProp(c_UnboundData, (w, o) => { if (o.ShouldSerializeUnboundData()) w.WriteObject(c_UnboundData, o._unboundData); },
					                        (r, o) => { r.ReadObject(o._unboundData); });
			}
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion
		#endregion
	}
}
