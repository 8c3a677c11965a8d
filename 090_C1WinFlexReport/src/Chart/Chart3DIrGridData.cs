/*
 * Stores the origin of an irregular 3D chart grid, plus arrays that give spacing values one entry
 * at a time for rows and for columns. The array setters compare element by element, so assigning
 * equal contents raises no notification. New arrays are then checked before they are stored: no
 * entry may be negative, and no entry after the first may be zero. For serialization, each array
 * is written as a comma-separated invariant-culture string, but only when it is non-null and
 * non-empty. On reading, the string is parsed back with per-position fallback values and assigned
 * to the field directly. AssignFrom gives the target its own copies of the source arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

using C1.Win.Document.Serialization;

using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represent the irregular layout of <see cref="Chart3DLayoutOption.IrGridData"/>.
	/// </summary>
	public class Chart3DIrGridData : ChartObject
	{
		#region ** constants

		const string c_RowOrigin = "RowOrigin";
		const string c_ColumnOrigin = "ColumnOrigin";
		const string c_RowDeltaArray = "RowDeltaArray";
		const string c_ColumnDeltaArray = "ColumnDeltaArray";

		const double c_DefRowOrigin = 0;
		const double c_DefColumnOrigin = 0;
		#endregion

		#region ** fields

		double _rowOrigin;
		double _columnOrigin;
		double[] _rowDeltaArray;
		double[] _columnDeltaArray;

		/// <summary>
		/// A null array becomes an empty string. For example, {0, 1.5, 2} becomes "0,1.5,2" with a
		/// decimal point whatever the current culture, so CreateDeltaArray can parse it back.
		/// </summary>
		private string GetDeltaArrayString(double[] deltaArray)
		{
			if (deltaArray == null)
			{
				return "";
			}
			return string.Join(",", deltaArray.Select(x => x.ToString(CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// A null or empty string yields null. Otherwise every comma-separated piece becomes one
		/// element, and a piece that does not parse takes a fallback value. For example, "0,x,2.5"
		/// yields {0, 1, 2.5}, and "x" yields {0}.
		/// </summary>
		private double[] CreateDeltaArray(string content)
		{
			if (string.IsNullOrEmpty(content))
			{
				return null;
			}
			string[] arr = content.Split(',');
			double[] d = new double[arr.Length];
			for (int i = 0; i < arr.Length; i++)
			{
				// The fallback is 0 for the first entry, where 0 is a valid value, and 1 for later
				// entries, where CheckDeltaArray rejects zero.
				double def = i == 0 ? 0 : 1; //the first item in deltaArray is position, valid value is include 0
				double parsed;
				if (double.TryParse(arr[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed))
				{
					def = parsed;
				}
				d[i] = def;
			}

			return d;
		}


		/// <summary>
		/// Null is accepted. Negative values fail at any index, and zero fails at any index after
		/// the first. For example, {0, 1, 2} passes, while {1, 0} and {-1} fail.
		/// </summary>
		private bool CheckDeltaArray(double[] arr)
		{
			if (arr == null)
			{
				return true;
			}
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i] < 0)
				{
					return false;
				}
				//the first item in deltaArray is position, valid value is start from 0
				if (i != 0 && arr[i] == 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Null equals only null, so an empty array and null are different here. Otherwise the
		/// lengths must match and every element must be exactly equal.
		/// </summary>
		private bool DeltaArrayAreSame(double[] arr1, double[] arr2)
		{
			if (arr1 == null)
			{
				return arr2 == null;
			}
			if (arr2 == null)
			{
				return false;
			}
			if (arr1.Length != arr2.Length)
			{
				return false;
			}
			var len = arr1.Length;
			for (int i = 0; i < len; i++)
			{
				if (arr1[i] != arr2[i])
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region ** object model

		/// <summary>
		/// Gets or sets the position where should start populating the grid.
		/// </summary>
		[C1Description("Chart3DIrGridData.RowOrigin", "The Y-coordinate of the grid origin.")]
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
		[C1Description("Chart3DIrGridData.ColumnOrigin", "The X-coordinate of the grid origin.")]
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
		/// Gets or sets the positions where should start populating the grid.
		/// </summary>
		[C1Description("Chart3DIrGridData.RowDeltaArray", "The array which indicates the amounts of space between a data value and its neighboring row in grid dataset.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double[] RowDeltaArray
		{
			get
			{
				return _rowDeltaArray;
			}
			set
			{
				// This comparison comes before validation, so assigning equal contents, even as
				// another array instance, neither validates nor notifies.
				if (DeltaArrayAreSame(_rowDeltaArray, value))
				{
					return;
				}
				// An invalid array throws before any state changes. A valid array is stored by
				// reference, so later edits to the caller's array show through without a
				// notification.
				if (!CheckDeltaArray(value))
				{
					throw new ArgumentException(Strings.ChartFieldExceptionPositiveValues);
				}
				_rowDeltaArray = value;
				OnPropertyChanged(c_RowDeltaArray);
			}
		}

		/// <summary>
		/// Follows the designer's ShouldSerialize naming convention. IsDefault and the writer also
		/// call it, so a null array and an empty array are both treated as nothing to save.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeRowDeltaArray()
		{
			return _rowDeltaArray != null && _rowDeltaArray.Length != 0;
		}

		/// <summary>
		/// Gets or sets the positions where should start populating the grid.
		/// </summary>
		[C1Description("Chart3DIrGridData.ColumnDeltaArray", "The array which indicates the amounts of space between a data value and its neighboring column in grid dataset.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double[] ColumnDeltaArray
		{
			get
			{
				return _columnDeltaArray;
			}
			set
			{
				if (DeltaArrayAreSame(_columnDeltaArray, value))
				{
					return;
				}
				if (!CheckDeltaArray(value))
				{
					throw new ArgumentException(Strings.ChartFieldExceptionPositiveValues);
				}
				_columnDeltaArray = value;
				OnPropertyChanged(c_ColumnDeltaArray);
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeColumnDeltaArray()
		{
			return _columnDeltaArray != null && _columnDeltaArray.Length != 0;
		}
		#endregion

		#region ** overrides

		internal override bool IsDefault
		{
			get
			{
				// Because this goes through the ShouldSerialize methods, an empty delta array
				// counts as default just like null.
				return base.IsDefault
					&& _rowOrigin == c_DefRowOrigin
					&& _columnOrigin == c_DefColumnOrigin
					&& !ShouldSerializeRowDeltaArray()
					&& !ShouldSerializeColumnDeltaArray();
			}
		}

		/// <summary>
		/// The base state is copied first. Each array is copied into a new array so that the source
		/// and the target never share one. Fields are set directly, so no notifications fire.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			var s = source as Chart3DIrGridData;
			if (s == null)
			{
				return;
			}
			_rowOrigin = s._rowOrigin;
			_columnOrigin = s._columnOrigin;
			if (s._rowDeltaArray == null)
			{
				_rowDeltaArray = null;
			}
			else
			{
				_rowDeltaArray = new double[s._rowDeltaArray.Length];
				s._rowDeltaArray.CopyTo(_rowDeltaArray, 0);
			}
			if (s._columnDeltaArray == null)
			{
				_columnDeltaArray = null;
			}
			else
			{
				_columnDeltaArray = new double[s._columnDeltaArray.Length];
				s._columnDeltaArray.CopyTo(_columnDeltaArray, 0);
			}
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion

		#region ** serialization

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<Chart3DIrGridData>
		{
			public PropsTable()
			{
				RegisterProp(c_RowOrigin,
					(w, o) => w.WriteDouble(c_RowOrigin, o._rowOrigin, c_DefRowOrigin),
					(r, o) => o._rowOrigin = r.ReadDouble());
				RegisterProp(c_ColumnOrigin,
					(w, o) => w.WriteDouble(c_ColumnOrigin, o._columnOrigin, c_DefColumnOrigin),
					(r, o) => o._columnOrigin = r.ReadDouble());
				// The writer emits the string only for a non-empty array. The reader assigns the
				// parsed result straight to the field, skipping CheckDeltaArray and the change
				// notification.
				RegisterProp(c_RowDeltaArray,
					(w, o) =>
					{
						if (o.ShouldSerializeRowDeltaArray())
						{
							w.WriteString(c_RowDeltaArray, o.GetDeltaArrayString(o._rowDeltaArray));
						}
					},
					(r, o) => o._rowDeltaArray = o.CreateDeltaArray(r.ReadString()));
				RegisterProp(c_ColumnDeltaArray,
					(w, o) =>
					{
						if (o.ShouldSerializeColumnDeltaArray())
						{
							w.WriteString(c_ColumnDeltaArray, o.GetDeltaArrayString(o._columnDeltaArray));
						}
					},
					(r, o) => o._columnDeltaArray = o.CreateDeltaArray(r.ReadString()));
			}
		}
		#endregion
	}
}
