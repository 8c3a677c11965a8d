/*
 * Stores where a regular 3D chart grid starts and the uniform spacing between its rows and
 * columns, as four doubles that default to 0, 0, 1 and 1. Each property setter ignores a value
 * equal to the current one; otherwise it stores the value and raises a change notification named
 * by the matching constant. IsDefault compares all four fields with the defaults. AssignFrom
 * copies the fields from another instance without raising notifications. A single static
 * PropsTable, shared by all instances, maps the same constant names to the writer and reader used
 * in serialization.
 */
using System.ComponentModel;

using C1.Win.Document.Serialization;

using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represent the general layout of <see cref="Chart3DLayoutOption.GridData"/>.
	/// </summary>
	public class Chart3DGridData : ChartObject
	{
		#region ** constants

		/// <summary>
		/// Each name is both the property-changed name and the serialization key, so changing one
		/// string changes both.
		/// </summary>
		const string c_RowOrigin = "RowOrigin";
		const string c_ColumnOrigin = "ColumnOrigin";
		const string c_RowDelta = "RowDelta";
		const string c_ColumnDelta = "ColumnDelta";

		/// <summary>
		/// These defaults are used in three places that must agree: the DefaultValue attributes,
		/// the IsDefault comparison and the default passed to each WriteDouble.
		/// </summary>
		const double c_DefRowOrigin = 0;
		const double c_DefColumnOrigin = 0;
		const double c_DefRowDelta = 1;
		const double c_DefColumnDelta = 1;
		#endregion

		#region ** fields

		double _rowOrigin;
		double _columnOrigin;
		/// <summary>
		/// The deltas are initialized to 1 so that a new instance already counts as default; the
		/// origins rely on doubles starting at zero.
		/// </summary>
		double _rowDelta = c_DefRowDelta;
		double _columnDelta = c_DefColumnDelta;

		#endregion

		#region ** object model

		/// <summary>
		/// Gets or sets the position where should start populating the grid.
		/// </summary>
		[C1Description("Chart3DGridData.RowOrigin", "The Y-coordinate of the grid origin.")]
		[DefaultValue(c_DefRowOrigin)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double RowOrigin
		{
			get
			{
				return _rowOrigin;
			}
			set
			{
				// The comparison is exact, so a value that differs only by rounding, such as 0.1 +
				// 0.2 against 0.3, still counts as a change and raises a notification.
				if (_rowOrigin == value)
				{
					return;
				}
				_rowOrigin = value;
				OnPropertyChanged(c_RowOrigin);
			}
		}

		/// <summary>
		/// Gets or sets the position where should start populating the grid.
		/// </summary>
		[C1Description("Chart3DGridData.ColumnOrigin", "The X-coordinate of the grid origin.")]
		[DefaultValue(c_DefColumnOrigin)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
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

		/// <summary>
		/// Gets or sets the amount of space between a data value and its neighboring row.
		/// </summary>
		[C1Description("Chart3DGridData.RowDelta", "The amount of space between a data value and its neighboring row in grid dataset.")]
		[DefaultValue(c_DefRowDelta)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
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

		/// <summary>
		/// Gets or sets the amount of space between a data value and its neighboring column.
		/// </summary>
		[C1Description("Chart3DGridData.ColumnDelta", "The amount of space between a data value and its neighboring column in grid dataset.")]
		[DefaultValue(c_DefColumnDelta)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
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
		#endregion

		#region ** overrides

		/// <summary>
		/// True only when the base state is default and every field equals its default; for
		/// example, setting RowDelta to 2 makes this false.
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
		/// The base state is copied first. If the source is not a Chart3DGridData, only that base
		/// state is copied. Fields are written directly, so no property-changed notifications fire.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			var s = source as Chart3DGridData;
			if (s == null)
			{
				return;
			}
			_rowOrigin = s._rowOrigin;
			_columnOrigin = s._columnOrigin;
			_rowDelta = s._rowDelta;
			_columnDelta = s._columnDelta;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion

		#region ** serialization

		/// <summary>
		/// Built once for the type and returned by GetPropsTable for every instance.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<Chart3DGridData>
		{
			public PropsTable()
			{
				// Each reader assigns the field directly and bypasses the setter, so loading a
				// value raises no change notification.
				RegisterProp(c_RowOrigin,
					(w, o) => w.WriteDouble(c_RowOrigin, o._rowOrigin, c_DefRowOrigin),
					(r, o) => o._rowOrigin = r.ReadDouble());
				RegisterProp(c_ColumnOrigin,
					(w, o) => w.WriteDouble(c_ColumnOrigin, o._columnOrigin, c_DefColumnOrigin),
					(r, o) => o._columnOrigin = r.ReadDouble());
				RegisterProp(c_RowDelta,
					(w, o) => w.WriteDouble(c_RowDelta, o._rowDelta, c_DefRowDelta),
					(r, o) => o._rowDelta = r.ReadDouble());
				RegisterProp(c_ColumnDelta,
					(w, o) => w.WriteDouble(c_ColumnDelta, o._columnDelta, c_DefColumnDelta),
					(r, o) => o._columnDelta = r.ReadDouble());
			}
		}
		#endregion
	}
}
