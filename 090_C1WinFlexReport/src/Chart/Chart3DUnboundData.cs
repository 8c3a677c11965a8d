/*
 * Holds the two unbound datasets of a 3D chart: a grid set for grid layouts and a point set for
 * point layouts. The object belongs to a Chart3DData parent, whose Layout decides which set
 * HasUnboundData consults. The constructor creates both sets once and relays every PropertyChanged
 * they raise as a change of GridSet or PointSet on this object. Both properties are read-only, and
 * AssignFrom copies into the existing sets. Serialization writes a set only when it is not
 * default, and reads into the existing instance.
 */
using System.ComponentModel;
using System.Reflection;

using C1.Win.Document.Serialization;

using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represent the layout data of 3D chart.
	/// </summary>
	public class Chart3DUnboundData : ChartObject
	{
		#region ** constants

		const string c_GridSet = "GridSet";
		const string c_PointSet = "PointSet";
		#endregion

		#region ** fields

		Chart3DDataSetGrid _gridSet;
		Chart3DDataSetPoint _pointSet;
		#endregion

		/// <summary>
		/// Parent is set before Init runs. HasUnboundData dereferences Parent.Layout, so it needs a
		/// non-null parent.
		/// </summary>
		public Chart3DUnboundData(Chart3DData parent)
		{
			Parent = parent;
			Init();
		}

		#region ** initialize
		private void Init()
		{
			// The grid set receives this object as its argument and the point set receives none.
			// Any property change inside either set is reported here only as GridSet or PointSet,
			// without the inner property name.
			_gridSet = new Chart3DDataSetGrid(this);
			_pointSet = new Chart3DDataSetPoint();

			_gridSet.PropertyChanged += (s, e) =>
			{
				OnPropertyChanged(c_GridSet);
			};
			_pointSet.PropertyChanged += (s, e) =>
			{
				OnPropertyChanged(c_PointSet);
			};
		}
		#endregion

		#region ** object model

		internal Chart3DData Parent
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the gird dataset which is used as data source for 3D chart grid type layout.
		/// </summary>
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Chart3DUnboundData.GridSet", "The dataset for GridData or IrGridData layout.")]
		public Chart3DDataSetGrid GridSet
		{
			get
			{
				return _gridSet;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeGridSet()
		{
			return !_gridSet.IsDefault;
		}


		/// <summary>
		/// Gets the point dataset which is used as data source for 3D chart point type layout.
		/// </summary>
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Chart3DUnboundData.PointSet", "The dataset for PointData layout.")]
		public Chart3DDataSetPoint PointSet
		{
			get
			{
				return _pointSet;
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializePointSet()
		{
			return !_pointSet.IsDefault;
		}
		#endregion

		#region ** overrides

		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _gridSet.IsDefault
					&& _pointSet.IsDefault;
			}
		}

		/// <summary>
		/// Copying into the existing sets rather than replacing them keeps the PropertyChanged
		/// handlers attached in Init. A new instance would no longer forward its changes.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			var s = source as Chart3DUnboundData;
			if (s == null)
			{
				return;
			}
			_gridSet.AssignFrom(s._gridSet);
			_pointSet.AssignFrom(s._pointSet);
		}

		/// <summary>
		/// Any layout other than PointData, such as GridData or IrGridData, is answered by the grid
		/// set.
		/// </summary>
		internal bool HasUnboundData()
		{
			if (Parent.Layout != Chart3DLayoutOption.PointData)
			{
				return _gridSet.HasUnboundData();
			}
			else
			{
				return _pointSet.HasUnboundData();
			}
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion

		#region ** serialization

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<Chart3DUnboundData>
		{
			public PropsTable()
			{
				// Each set is written only when it differs from its defaults. The reader fills the
				// existing instance, so the handlers attached in Init stay in place.
				RegisterProp(c_GridSet,
					(w, o) =>
					{
						if (o.ShouldSerializeGridSet())
						{
							w.WriteObject(c_GridSet, o._gridSet, false, false);
						}
					},
					(r, o) => r.ReadObject(o._gridSet, null));
				RegisterProp(c_PointSet,
					(w, o) =>
					{
						if (o.ShouldSerializePointSet())
						{
							w.WriteObject(c_PointSet, o._pointSet, false, false);
						}
					},
					(r, o) => r.ReadObject(o._pointSet, null));
			}
		}
		#endregion
	}
}
