/*
 * Describes one axis of a 3D chart: two enum settings and a bool for annotation, plus a major-grid
 * object and a value-label collection, on top of the members it inherits from ChartAxis. Each
 * setter changes its field and raises PropertyChanged only when the new value differs, and Init
 * raises grid and label-collection changes again under MajorGrid and ValueLabels. The default
 * constants are the single reference for the field initializers, IsDefault and the PropsTable
 * writers. An axis can only be built from a Chart3DArea whose Chart is already set.
 */
using C1.Win.C1Report;
using C1.Win.C1Document.Serialization;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the Chart3D axis object with properties like annotation method, 
	/// annotation position, major grid, value labels, and so on.
	/// </summary>
	public class Chart3DAxis : ChartAxis
	{
		/// <summary>
		/// A single table is shared by every axis instance.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private const string c_AnnoMethod = "AnnoMethod";
		private const string c_AnnoPosition = "AnnoPosition";
		private const string c_AnnoRotated = "AnnoRotated";
		private const string c_MajorGrid = "MajorGrid";
		private const string c_ValueLabels = "ValueLabels";

		/// <summary>
		/// These constants serve as the field initializers, as the comparison values in IsDefault
		/// and as the write defaults in PropsTable, so changing one value here changes all three.
		/// </summary>
		private const Chart3DAnnotationMethod c_DefAnnoMethod = Chart3DAnnotationMethod.Auto;
		private const Chart3DAnnoPosition c_DefAnnoPosition = Chart3DAnnoPosition.Both;
		private const bool c_DefAnnoRotated = false;

		#region Fields

		private Chart3DAnnotationMethod _annoMethod = c_DefAnnoMethod;
		private Chart3DAnnoPosition _annoPosition = c_DefAnnoPosition;
		private bool _annoRotated = c_DefAnnoRotated;
		private Chart3DGridLines _majorGrid;
		private ChartValueLabelsCollection _valueLabels;
		private Chart3DArea _area;

		#endregion

		/// <summary>
		/// area must be non-null and already have its Chart assigned; Chart3DArea.Init creates its
		/// axes only after assigning _chart, and this call relies on that order.
		/// </summary>
		internal Chart3DAxis(Chart3DArea area, ChartAxisId axisId) : base(area.Chart, axisId)
		{
			_area = area;
			Init();
		}

		private void Init()
		{
			_majorGrid = new Chart3DGridLines();
			_valueLabels = new ChartValueLabelsCollection();

			_majorGrid.PropertyChanged += (s, e) => { OnPropertyChanged(c_MajorGrid); };
			// Any add, remove or clear on the labels raises this axis's PropertyChanged as
			// "ValueLabels", which the owning area then raises again under the axis name, for
			// example "AxisZ".
			_valueLabels.CollectionChanged += (s, e) => { OnPropertyChanged(c_ValueLabels); };
		}

		/// <summary>
		/// The annotation method of the axis.
		/// </summary>
		[DefaultValue(Chart3DAnnotationMethod.Auto)]
		[C1Description("Chart3DAxis.AnnoMethod", "The annotation method of the axis.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DAnnotationMethod AnnoMethod
		{
			get { return _annoMethod; }
			set
			{
				// Equal values return early, so assigning the current value again raises no
				// notification.
				if (_annoMethod == value)
					return;

				_annoMethod = value;
				OnPropertyChanged(c_AnnoMethod);
			}
		}

		/// <summary>
		/// The position of the axis annotation and text.
		/// </summary>
		[DefaultValue(Chart3DAnnoPosition.Both)]
		[C1Description("Chart3DAxis.AnnoPosition", "Gets or sets the position of the axis annotation and text.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DAnnoPosition AnnoPosition
		{
			get { return _annoPosition; }
			set
			{
				if (_annoPosition == value)
					return;

				_annoPosition = value;
				OnPropertyChanged(c_AnnoPosition);
			}
		}

		/// <summary>
		/// Determines whether annotation is rotated.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("Chart3DAxis.AnnoRotated", "Specifies whether annotation is rotated.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool AnnoRotated
		{
			get { return _annoRotated; }
			set
			{
				if (_annoRotated == value)
					return;

				_annoRotated = value;
				OnPropertyChanged(c_AnnoRotated);
			}
		}

		/// <summary>
		/// Major grid lines appearance.
		/// </summary>
		[C1Description("Chart3DAxis.MajorGrid", "Specifies the major grid lines appearance.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DGridLines MajorGrid
		{
			get { return _majorGrid; }
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeMajorGrid()
		{
			return !_majorGrid.IsDefault;
		}

		/// <summary>
		/// The labels collection for this axis.
		/// </summary>
		[C1Description("Chart3DAxis.ValueLabels", "The labels collection for this axis.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartValueLabelsCollection ValueLabels
		{
			get { return _valueLabels; }
		}

		/// <summary>
		/// Only an empty collection counts as default; unlike the grid, the content of each label
		/// is not inspected.
		/// </summary>
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeValueLabels()
		{
			return _valueLabels.Count > 0;
		}


		internal override bool IsDefault
		{
			get
			{
				// The label check reuses ShouldSerializeValueLabels, so a single label makes the
				// axis non-default; for example, leaving AnnoPosition at Both but adding one label
				// gives false.
				return base.IsDefault && _annoMethod == c_DefAnnoMethod && _annoPosition == c_DefAnnoPosition && _annoRotated == c_DefAnnoRotated &&
					_majorGrid.IsDefault && !ShouldSerializeValueLabels();
			}
		}

		/// <summary>
		/// Unconditionally copies all the properties from the specified source 
		/// <see cref="Chart3DAxis"/> object.
		/// </summary>
		/// <param name="source">The <see cref="Chart3DAxis"/> object to assign from.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			Chart3DAxis src = source as Chart3DAxis;
			if (src == null)
				return;

			// The plain fields are assigned directly rather than through the setters, so these
			// lines raise no AnnoMethod, AnnoPosition or AnnoRotated notification.
			_annoMethod = src._annoMethod;
			_annoPosition = src._annoPosition;
			_annoRotated = src._annoRotated;
			// The grid and labels are copied into the existing objects, so the handlers attached
			// in Init remain in place.
			_majorGrid.AssignFrom(src._majorGrid);
			_valueLabels.AssignFrom(src._valueLabels);
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : PropsTable<Chart3DAxis>
		{
			public PropsTable()
			{
				// The enum and bool writers receive both the value and its default constant, while
				// the matching readers store whatever value was read.
				RegisterProp(c_AnnoMethod, (w, o) => {
					w.WriteEnum(c_AnnoMethod, o._annoMethod, c_DefAnnoMethod);
				}, (r, o) => {
					o._annoMethod = r.ReadEnum<Chart3DAnnotationMethod>();
				});
				RegisterProp(c_AnnoPosition, (w, o) => {
					w.WriteEnum(c_AnnoPosition, o._annoPosition, c_DefAnnoPosition);
				}, (r, o) => {
					o._annoPosition = r.ReadEnum<Chart3DAnnoPosition>();
				});
				RegisterProp(c_AnnoRotated, (w, o) => {
					w.WriteBool(c_AnnoRotated, o._annoRotated, c_DefAnnoRotated);
				}, (r, o) => {
					o._annoRotated = r.ReadBool();
				});
				RegisterProp(c_MajorGrid, (w, o) => {
					if (o.ShouldSerializeMajorGrid()) w.WriteObject(c_MajorGrid, o._majorGrid);
				}, (r, o) => {
					r.ReadObject(o._majorGrid);
				});
				// The writer is skipped entirely for an empty collection, and the reader fills the
				// existing _valueLabels in place.
				RegisterProp(c_ValueLabels, (w, o) => {
					if (o.ShouldSerializeValueLabels()) w.WriteCollection(c_ValueLabels, o._valueLabels, false, false, false, true);
				}, (r, o) => {
					r.ReadCollection(o._valueLabels);
				});
			}
		}
	}
}
