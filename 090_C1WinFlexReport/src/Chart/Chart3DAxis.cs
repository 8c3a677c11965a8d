using System.ComponentModel;
using C1.Util.Localization;
using C1.Win.Document.Serialization;
using System.Reflection;
using C1.Win.Document;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Defines properties of the axis in 3D chart area.
	/// </summary>
	public class Chart3DAxis : ChartAxis
	{
		/// <summary>
		/// These keys are used both for change notifications and as element names in the saved
		/// layout.
		/// </summary>
		private const string c_AnnoMethod = "AnnoMethod";
		private const string c_AnnoPosition = "AnnoPosition";
		private const string c_AnnoRotated = "AnnoRotated";
		private const string c_MajorGrid = "MajorGrid";
		private const string c_ValueLabels = "ValueLabels";

		/// <summary>
		/// These defaults must match the DefaultValue attributes and the defaults passed to the
		/// writers. Otherwise IsDefault, the designer and saving will disagree.
		/// </summary>
		private const Chart3DAnnotationMethod c_DefAnnoMethod = Chart3DAnnotationMethod.Auto;
		private const Chart3DAnnoPosition c_DefAnnoPosition = Chart3DAnnoPosition.Both;
		private const bool c_DefAnnoRotated = false;
		private static readonly PropsTable s_PropsTable = new PropsTable();

		// backing fields
		private Chart3DAnnotationMethod _annoMethod = c_DefAnnoMethod;
		private Chart3DAnnoPosition _annoPosition;
		private bool _annoRotated;
		private Chart3DGridLines _majorGrid;
		private ChartValueLabelsCollection _valueLabels;

		/// <summary>
		/// This is the owning area; the base class receives the area's chart.
		/// </summary>
		private Chart3DArea _area;
		internal Chart3DAxis(Chart3DArea area, ChartAxisId axisId)
			: base(area.Chart, axisId)
		{
			_area = area;
			Init();
		}

		/// <summary>
		/// Grid and label changes are raised as changes of this axis, and the area then passes them
		/// on.
		/// </summary>
		private void Init()
		{
			_majorGrid = new Chart3DGridLines();
			_valueLabels = new ChartValueLabelsCollection();
			_majorGrid.PropertyChanged += (s, e) => { OnPropertyChanged(c_MajorGrid); };
			_valueLabels.CollectionChanged += (s, e) => { OnPropertyChanged(c_ValueLabels); };
		}

		/// <summary>
		/// Gets or sets the annotation method of the axis.
		/// Use the <see cref="AnnoPosition"/> property to control the axis annotation position.
		/// </summary>
		[C1Description("Chart3DAxis.AnnoMethod", "The annotation method of the axis.")]
		[DefaultValue(Chart3DAnnotationMethod.Auto)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DAnnotationMethod AnnoMethod
		{
			get { return _annoMethod; }
			set
			{
				// An unchanged value raises no event, so assigning the same value does not mark
				// the report as modified.
				if (_annoMethod == value)
					return;
				_annoMethod = value;
				OnPropertyChanged(c_AnnoMethod);
			}
		}

		/// <summary>
		/// Gets or sets the position of the axis annotation and text.
		/// </summary>
		[C1Description("Chart3DAxis.AnnoPosition", "Gets or sets the position of the axis annotation and text.")]
		[DefaultValue(Chart3DAnnoPosition.Both)]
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
		/// Gets or sets a value that determines whether the axis annotation is rotated. 
		/// </summary>
		[C1Description("Chart3DAxis.AnnoRotated", "Specifies whether annotation is rotated.")]
		[DefaultValue(false)]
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
		/// A grid line (gridline) consists of two lines extending from an ordinate (y) and abscissa (x) along the plane, forming a grid.
		/// </summary>
		[C1Description("Chart3DAxis.MajorGrid", "Specifies the major grid lines appearance.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DGridLines MajorGrid
		{
			get { return _majorGrid; }
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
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
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeValueLabels()
		{
			// A non-empty label list always counts as a setting; the content of the labels is not
			// checked.
			return _valueLabels.Count > 0;
		}

		internal override bool IsDefault
		{
			get
			{
				// All own settings must be at their defaults and the label list must be empty, in
				// addition to the base axis check.
				return base.IsDefault && this.AnnoMethod == c_DefAnnoMethod && this.AnnoPosition == c_DefAnnoPosition && this.AnnoRotated == c_DefAnnoRotated &&
					this.MajorGrid.IsDefault && !ShouldSerializeValueLabels();
			}
		}

		/// <summary>
		/// Copies attribute settings from one axis to another. 
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			// The base part is copied for any source; the 3D fields are copied only when the
			// source is also a 3D axis.
			base.AssignFrom(source);

			Chart3DAxis a = source as Chart3DAxis;
			if (a == null)
				return;

			// These fields are set directly, bypassing the setters, so their individual change
			// events are not raised here.
			_annoMethod = a._annoMethod;
			_annoPosition = a._annoPosition;
			_annoRotated = a._annoRotated;
			_majorGrid.AssignFrom(a._majorGrid);
			// The labels are copied into this axis's own collection, so the two axes do not share
			// a collection.
			_valueLabels.AssignFrom(a._valueLabels);
		}

		/// <summary>
		/// Gets properties table.
		/// </summary>
		/// <returns>The per-type serialization properties table.</returns>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : PropsTable<Chart3DAxis>
		{
			public PropsTable()
			{
				// anno method
				RegisterProp(c_AnnoMethod,
					(w, o) => w.WriteEnum(c_AnnoMethod, o._annoMethod, c_DefAnnoMethod),
					(r, o) => o._annoMethod = r.ReadEnum<Chart3DAnnotationMethod>()
				);

				// anno position
				RegisterProp(c_AnnoPosition,
					(w, o) => w.WriteEnum(c_AnnoPosition, o._annoPosition, c_DefAnnoPosition),
					(r, o) => o._annoPosition = r.ReadEnum<Chart3DAnnoPosition>()
				);

				// anno rotated
				RegisterProp(c_AnnoRotated,
					(w, o) => w.WriteBool(c_AnnoRotated, o._annoRotated, c_DefAnnoRotated),
					(r, o) => o._annoRotated = r.ReadBool()
				);

				// major grid
				RegisterProp(c_MajorGrid,
					(w, o) => { if (o.ShouldSerializeMajorGrid()) w.WriteObject(c_MajorGrid, o._majorGrid); },
					(r, o) => r.ReadObject(o._majorGrid)
				);

				// value labels
				RegisterProp(c_ValueLabels,
					(w, o) => { if (o.ShouldSerializeValueLabels()) w.WriteCollection(c_ValueLabels, o._valueLabels); },
					(r, o) => r.ReadCollection(o._valueLabels)
				);
			}

		}
	}
}
