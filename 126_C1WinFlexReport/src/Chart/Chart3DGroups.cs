using System.ComponentModel;
using System.Reflection;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the options for ChartGroups in 3D chart.
	/// </summary>
	/// <c1ds>
	///   <propignore name="Chart" />
	/// </c1ds>
	public class Chart3DGroups : ChartObject
	{
		private static readonly PropsTable s_PropsTable = new PropsTable();
		private const string c_ColumnLabels = "ColumnLabels";
		private const string c_RowLabels = "RowLabels";
		private const string c_Group0 = "Group0";
		private const string c_ContourStyles = "ContourStyles";

		private Chart3DDataLabelsCollection _columnLabels;
		private Chart3DDataLabelsCollection _rowLabels;
		private Chart3DGroup _group0;
		private Chart3DContourStyles _contourStyles;

		private ChartField _chart;
		
		internal Chart3DGroups(ChartField chart)
		{
			_chart = chart;
			Init();
		}

		private void Init()
		{
			// The child objects are created once here and never replaced, so the event handlers
			// attached below stay valid for the life of this object.
			_contourStyles = new Chart3DContourStyles(this);
			_group0 = new Chart3DGroup(this, c_Group0);

			_rowLabels = new Chart3DDataLabelsCollection();
			_columnLabels = new Chart3DDataLabelsCollection();

			// Every child change, including changes to the group and the label collections, is
			// reported under the ContourStyles name, so listeners cannot tell from the name which
			// child changed.
			_contourStyles.PropertyChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
			_group0.PropertyChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
			_rowLabels.CollectionChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
			_columnLabels.CollectionChanged += (s, e) => OnPropertyChanged(c_ContourStyles);
		}

		internal ChartField Chart
		{
			get { return _chart; }
		}
		
		#region public properties

		/// <summary>
		/// Collection of labels for rows (Y-axis) in the chart. Used when the Y-axis has its AnnoMethod property set to DataLabels.
		/// </summary>
		/// <c1>
		/// <features>Design</features>
		/// </c1>
		[C1Description("Chart3DGroups.RowLabels", "The collection of labels for rows (Y-axis) in the chart, used when the Y-axis has its AnnoMethod property set to DataLabels.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DDataLabelsCollection RowLabels
		{
			get { return _rowLabels; }
		}

		/// <summary>
		/// This method returns true when the content of <see cref="RowLabels"/> should be serialized.
		/// </summary>
		/// <returns>True when <see cref="RowLabels"/> isn't default.</returns>
		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeRowLabels()
		{
			// An empty label collection is treated as default and is not written.
			return _rowLabels.Count > 0;
		}

		/// <summary>
		/// Collection of labels for columns (X-axis) in the chart. Used when the X-axis has its AnnoMethod property set to DataLabels.
		/// </summary>
		/// <c1>
		/// <features>Design</features>
		/// </c1>
		[C1Description("Chart3DGroups.ColumnLabels", "The collection of labels for columns (X-axis) in the chart, used when the X-axis has its AnnoMethod property set to DataLabels.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DDataLabelsCollection ColumnLabels
		{
			get { return _columnLabels; }
		}

		/// <summary>
		/// This method returns true when the content of <see cref="ColumnLabels"/> should be serialized.
		/// </summary>
		/// <returns>True when <see cref="ColumnLabels"/> isn't default.</returns>
		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeColumnLabels()
		{
			return _columnLabels.Count > 0;
		}

		/// <summary>
		/// Gets first chart group.
		/// </summary>
		/// <c1>
		/// <features>Design</features>
		/// </c1>
		[C1Description("Chart3DGroups.Group0", "The first chart group.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DGroup Group0
		{
			get { return _group0; }
		}

		/// <summary>
		/// This method returns true when the content of <see cref="Group0"/> should be serialized.
		/// </summary>
		/// <returns>True when <see cref="Group0"/> isn't default.</returns>
		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeGroup0()
		{
			return !_group0.IsDefault;
		}

		/// <summary>
		/// Gets the collection of contour styles.
		/// </summary>
		/// <c1>
		/// <features>Design</features>
		/// </c1>
		[C1Description("Chart3DGroups.ContourStyles", "The contour styles collection.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DContourStyles ContourStyles 
		{ 
			get { return _contourStyles; }
		}

		/// <summary>
		/// This method returns true when the content of <see cref="ContourStyles"/> should be serialized.
		/// </summary>
		/// <returns>True when <see cref="ContourStyles"/> isn't default.</returns>
		[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeContourStyles()
		{
			return !_contourStyles.IsDefault;
		}

		#endregion

		internal override bool IsDefault
		{
			get
			{
				// Default only when both label collections are empty, Group0 and ContourStyles are
				// default, and the base state is default.
				return base.IsDefault
					&& !ShouldSerializeColumnLabels()
					&& !ShouldSerializeRowLabels()
					&& _group0.IsDefault
					&& _contourStyles.IsDefault;
			}
		}

		#region overrides

		/// <summary>
		/// Copies the value of another ChartObject into this one.
		/// </summary>
		/// <param name="source">Another ChartObject.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			Chart3DGroups src = source as Chart3DGroups;
			if (src == null)
				return;
		
			// The children are filled in place rather than replaced, so existing references and
			// event subscriptions on this object's children remain in effect.
			_group0.AssignFrom(src._group0);
			_rowLabels.AssignFrom(src._rowLabels);
			_columnLabels.AssignFrom(src._columnLabels);
			_contourStyles.AssignFrom(src._contourStyles);
		}

		#endregion

		#region serialize

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<Chart3DGroups>
		{
			public PropsTable()
			{
				base.RegisterProp(
					c_Group0,
					(w, o) => { if (o.ShouldSerializeGroup0()) w.WriteObject(c_Group0, o._group0, false, false); },
					(r, o) => { r.ReadObject(o._group0, null); });

				base.RegisterProp(
					c_ContourStyles,
					(w, o) => { if (o.ShouldSerializeContourStyles()) w.WriteObject(c_ContourStyles, o._contourStyles, false, false); },
					(r, o) => { r.ReadObject(o._contourStyles, null); });

				base.RegisterProp(
					c_RowLabels,
					(w, o) => { if (o.ShouldSerializeRowLabels()) w.WriteCollection(c_RowLabels, o._rowLabels, false, false, false, true); },
					(r, o) => { r.ReadCollection(o._rowLabels, null); });

				base.RegisterProp(
					c_ColumnLabels,
					(w, o) => { if (o.ShouldSerializeColumnLabels()) w.WriteCollection(c_ColumnLabels, o._columnLabels, false, false, false, true); },
					(r, o) => { r.ReadCollection(o._columnLabels, null); });
			}
		}

		#endregion
	}
}
