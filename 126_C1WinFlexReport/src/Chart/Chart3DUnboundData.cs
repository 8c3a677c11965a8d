/*
 * Groups the two unbound datasets of a 3D chart, one for grid layouts and one for point layouts,
 * created once by the constructor and exposed through get-only properties. Any property change
 * inside either child is re-raised by this object under "GridSet" or "PointSet". The owning
 * Chart3DData's Layout decides which child HasUnboundData asks. Serialization writes a child only
 * when it is non-default and reads into the existing child instances.
 */
using System.ComponentModel;

using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Describes the unbound data which is used in Chart3D.
	/// </summary>
	public class Chart3DUnboundData : ChartObject
	{
		#region Properties

		/// <summary>
		/// Gets the grid dataset (used for GridData or IrGridData).
		/// </summary>
		[C1Description("Chart3DUnboundData.GridSet", "The dataset for GridData or IrGridData layout.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Chart3DDataSetGrid GridSet
		{
			get
			{
				return _gridSet;
			}
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeGridSet()
        {
            // Writes the grid set only when it differs from its defaults.
            return !_gridSet.IsDefault;
        }
		private const string c_GridSet = "GridSet";
		private Chart3DDataSetGrid _gridSet;

		/// <summary>
		/// Gets the point dataset (used for PointData).
		/// </summary>
		[C1Description("Chart3DUnboundData.PointSet", "The dataset for PointData layout.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Chart3DDataSetPoint PointSet
		{
			get
			{
				return _pointSet;
			}
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializePointSet()
        {
            return !_pointSet.IsDefault;
        }
		private const string c_PointSet = "PointSet";
		private Chart3DDataSetPoint _pointSet;

		#endregion Properties

		#region ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Chart3DUnboundData"/> class.
		/// </summary>
		/// <param name="parent">The parent of the <see cref="Chart3DUnboundData"/> instance.</param>
		public Chart3DUnboundData(Chart3DData parent)
        {
			// Parent is assigned before Init, and HasUnboundData dereferences Parent, so that call
			// needs a non-null parent.
			Parent = parent;
			Init();
		}

        private void Init()
		{
			// The grid set is given this object as its owner; the point set is created without
			// one.
			_gridSet = new Chart3DDataSetGrid(this);
			_pointSet = new Chart3DDataSetPoint();

			// These forwarding handlers keep the containing chart informed of nested edits; the
			// handlers are attached once and the children are never replaced, so they stay in
			// force.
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

		internal Chart3DData Parent { get; set; }

		/// <summary>
		/// Default only when the base and both child datasets are default.
		/// </summary>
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
		/// Copies into the existing children instead of replacing them, which keeps the event
		/// forwarding from Init attached.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			var obj = source as Chart3DUnboundData;
			if (obj == null) return;
			
			_gridSet.AssignFrom(obj._gridSet);
			_pointSet.AssignFrom(obj._pointSet);
		}

		/// <summary>
		/// Any layout other than PointData is answered by the grid set, so both GridData and
		/// IrGridData layouts read from GridSet.
		/// </summary>
		internal bool HasUnboundData()
		{
			// Check chart data
			if (Parent.Layout != Chart3DDataLayout.PointData)
            {
                return _gridSet.HasUnboundData();
            }
            return _pointSet.HasUnboundData();
		}

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        #region Implement IC1Serializable

        private class PropsTable : C1PropsTable<Chart3DUnboundData>
        {
            public PropsTable()
            {
                RegisterProp(c_GridSet,
				(w, o) =>
				{
					if (o.ShouldSerializeGridSet())
					{
						w.WriteObject(c_GridSet, o._gridSet, false, false);
					}
				},
				(r, o) =>
				{
					// The reader fills the existing child rather than creating a new one, so the
					// forwarding subscriptions survive deserialization.
					r.ReadObject(o._gridSet);
				});
				RegisterProp(c_PointSet,
					(w, o) =>
					{
						if (o.ShouldSerializePointSet())
						{
							w.WriteObject(c_PointSet, o._pointSet, false, false);
						}
					},
					(r, o) =>
					{
						r.ReadObject(o._pointSet);
					});
			}
        }
        #endregion //Implement IC1Serializable
    }
}
