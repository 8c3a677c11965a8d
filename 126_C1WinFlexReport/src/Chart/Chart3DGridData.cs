/*
 * Holds the four numbers of an evenly spaced 3D grid dataset: the row and column origins and a
 * single row and column spacing, with defaults 0, 0, 1 and 1. Each setter ignores a value equal to
 * the current one and otherwise raises a property change under the property's name. IsDefault
 * compares the fields against the same default constants that the DefaultValue attributes and the
 * serialization writers use. AssignFrom and the serialization readers write the fields directly,
 * so they skip the change notification that the setters raise.
 */
using System.ComponentModel;

using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Describes the info of the Grid3D dataset.
    /// </summary>
	public class Chart3DGridData : ChartObject
	{
        #region Properties

        /// <summary>
        /// Gets or sets the Y-coordinate of the grid origin.
        /// </summary>
		[C1Description("Chart3DGridData.RowOrigin", "The Y-coordinate of the grid origin.")]
		[DefaultValue(c_DefRowOrigin)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double RowOrigin
		{
			get
			{
				return _rowOrigin;
			}
			set
			{
				// Exact double comparison: assigning the current value raises no notification, but
				// 1.0 replaced by 1.0000001 does.
				if (_rowOrigin == value)
				{
					return;
				}

				_rowOrigin = value;

				// The notification key is the same constant string that the property table
				// registers, so listeners and serialization agree on one name per property.
				OnPropertyChanged(c_RowOrigin);
			}
		}
		private const string c_RowOrigin = "RowOrigin";
		private const double c_DefRowOrigin = 0;
		private double _rowOrigin = c_DefRowOrigin;

        /// <summary>
        /// Gets or sets the X-coordinate of the grid origin.
        /// </summary>
		[C1Description("Chart3DGridData.ColumnOrigin", "The X-coordinate of the grid origin.")]
		[DefaultValue(c_DefColumnOrigin)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double ColumnOrigin
		{
			get
			{
				return _columnOrigin;
			}
			set
			{
				if (_columnOrigin == value)
				{
					return;
				}

				_columnOrigin = value;

				OnPropertyChanged(c_ColumnOrigin);
			}
		}
		private const string c_ColumnOrigin = "ColumnOrigin";
		private const double c_DefColumnOrigin = 0;
		private double _columnOrigin = c_DefColumnOrigin;

        /// <summary>
        /// Gets or sets the amount of space between a data value and its neighboring row in grid dataset.
        /// </summary>
		[C1Description("Chart3DGridData.RowDelta", "The amount of space between a data value and its neighboring row in grid dataset.")]
		[DefaultValue(c_DefRowDelta)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double RowDelta
		{
			get
			{
				return _rowDelta;
			}
			set
			{
				if (_rowDelta == value)
				{
					return;
				}

				_rowDelta = value;

				OnPropertyChanged(c_RowDelta);
			}
		}
		private const string c_RowDelta = "RowDelta";
		/// <summary>
		/// A spacing of 1 is the default here, unlike the origins, which default to 0; IsDefault
		/// and the writer both depend on these constants.
		/// </summary>
		private const double c_DefRowDelta = 1;
		private double _rowDelta = c_DefRowDelta;

        /// <summary>
        /// Gets or sets the amount of space between a data value and its neighboring column in grid dataset.
        /// </summary>
		[C1Description("Chart3DGridData.ColumnDelta", "The amount of space between a data value and its neighboring column in grid dataset.")]
		[DefaultValue(c_DefColumnDelta)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double ColumnDelta
		{
			get
			{
				return _columnDelta;
			}
			set
			{
				if (_columnDelta == value)
				{
					return;
				}

				_columnDelta = value;

				OnPropertyChanged(c_ColumnDelta);
			}
		}
		private const string c_ColumnDelta = "ColumnDelta";
		private const double c_DefColumnDelta = 1;
		private double _columnDelta = c_DefColumnDelta;

		#endregion Properties

		/// <summary>
		/// True only if the base state is default and all four fields still equal their constants;
		/// setting RowDelta to 2, for example, makes it false.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _rowOrigin == c_DefRowOrigin
					&& _columnOrigin == c_DefColumnOrigin

					&& _rowDelta == c_DefRowDelta
					&& _columnDelta == c_DefColumnDelta;
			}
		}
		/// <summary>
		/// Base state is copied first; when the source is some other ChartObject type, only that
		/// base state is taken and the four fields keep their values.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			var obj = source as Chart3DGridData;
			if (obj == null) return;

			// Fields are assigned directly, so copying raises no PropertyChanged for these
			// properties.
			_rowOrigin = obj._rowOrigin;
			_columnOrigin = obj._columnOrigin;

			_rowDelta = obj._rowDelta;
			_columnDelta = obj._columnDelta;
		}

		/// <summary>
		/// Every instance returns the one static table, so per-property read and write logic is
		/// built once per type.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		#region Implement IC1Serializable

		/// <summary>
		/// Each registration pairs a property name with a writer lambda, which passes the field and
		/// its default to WriteDouble, and a reader lambda, which sets the field directly without
		/// equality check or notification.
		/// </summary>
		private class PropsTable : C1PropsTable<Chart3DGridData>
		{
			public PropsTable()
			{
				RegisterProp(c_RowOrigin,
					(w, o) =>
					{
						w.WriteDouble(c_RowOrigin, o._rowOrigin, c_DefRowOrigin);
					},
					(r, o) =>
					{
						o._rowOrigin = r.ReadDouble();
					});
				RegisterProp(c_ColumnOrigin,
					(w, o) =>
					{
						w.WriteDouble(c_ColumnOrigin, o._columnOrigin, c_DefColumnOrigin);
					},
					(r, o) =>
					{
						o._columnOrigin = r.ReadDouble();
					});

				RegisterProp(c_RowDelta,
					(w, o) =>
					{
						w.WriteDouble(c_RowDelta, o._rowDelta, c_DefRowDelta);
					},
					(r, o) =>
					{
						o._rowDelta = r.ReadDouble();
					});
				RegisterProp(c_ColumnDelta,
					(w, o) =>
					{
						w.WriteDouble(c_ColumnDelta, o._columnDelta, c_DefColumnDelta);
					},
					(r, o) =>
					{
						o._columnDelta = r.ReadDouble();
					});
			}
		}
		#endregion //Implement IC1Serializable
	}
}
