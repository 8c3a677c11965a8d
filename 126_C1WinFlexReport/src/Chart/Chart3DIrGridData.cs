/*
 * Describes an unevenly spaced 3D grid: row and column origins plus per-row and per-column spacing
 * arrays. The array setters skip contents equal to the current ones, reject negative entries and
 * any zero after the first entry with an ArgumentException, and then raise a property change. For
 * serialization each array is turned into a comma-separated string in the invariant culture and
 * parsed back, with fallback values for entries that fail to parse. Null and empty arrays both
 * count as default, both for IsDefault and for whether the array is written at all.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Describes the info of the IrGrid3D dataset.
    /// </summary>
    public class Chart3DIrGridData : ChartObject
	{
		#region Properties

        /// <summary>
        /// Gets or sets the Y-coordinate of the grid origin.
        /// </summary>
		[C1Description("Chart3DIrGridData.RowOrigin", "The Y-coordinate of the grid origin.")]
		[DefaultValue(c_DefRowOrigin)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double RowOrigin
		{
			get { return _rowOrigin; }
			set
			{
				// Exact equality check, so reassigning the same origin raises no notification.
				if (_rowOrigin == value) return;
				_rowOrigin= value;
				OnPropertyChanged(c_RowOrigin);
			}
		}
		private const string c_RowOrigin = "RowOrigin";
		private const double c_DefRowOrigin = 0;
		private double _rowOrigin = c_DefRowOrigin;

        /// <summary>
        /// Gets or sets the X-coordinate of the grid origin.
        /// </summary>
		[C1Description("Chart3DIrGridData.ColumnOrigin", "The X-coordinate of the grid origin.")]
		[DefaultValue(c_DefColumnOrigin)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double ColumnOrigin
		{
			get { return _columnOrigin; }
			set
			{
				if (_columnOrigin == value) return;
				_columnOrigin = value;
				OnPropertyChanged(c_ColumnOrigin);
			}
		}
		private const string c_ColumnOrigin = "ColumnOrigin";
		private const double c_DefColumnOrigin = 0;
		private double _columnOrigin = c_DefColumnOrigin;

        /// <summary>
        /// Gets or sets the array which indicates the amounts of space between
        /// a data value and its neighboring row in grid dataset.
        /// </summary>
        [C1Description("Chart3DIrGridData.RowDeltaArray", "The array which indicates the amounts of space between "
                +"a data value and its neighboring row in grid dataset.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double[] RowDeltaArray
		{
			get { return _rowDeltaArray; }
			set
			{
				// Contents are compared, not references, so assigning a new array with equal
				// elements keeps the stored array and raises nothing.
				if (DeltaArrayAreSame(_rowDeltaArray, value)) return;
				// Null passes validation. For example {0, 2, 3} is accepted, while {1, 0} and {-1}
				// throw.
				if (!CheckDeltaArray(value))
				{
					throw new ArgumentException(Strings.ChartFieldExceptionPositiveValues);
				}
				// The caller's array itself is stored rather than a copy, so later writes to its
				// elements change this dataset without any notification.
				_rowDeltaArray = value;
				OnPropertyChanged(c_RowDeltaArray);
			}
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeRowDeltaArray()
		{
			return _rowDeltaArray != null && _rowDeltaArray.Length != 0;
		}

		private const string c_RowDeltaArray = "RowDeltaArray";
		private double[] _rowDeltaArray;

        /// <summary>
        /// Gets or sets the array which indicates the amounts of space between
        /// a data value and its neighboring column in grid dataset.
        /// </summary>
        [C1Description("Chart3DIrGridData.ColumnDeltaArray",
			"The array which indicates the amounts of space between "
			+ "a data value and its neighboring column in grid dataset.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double[] ColumnDeltaArray
		{
			get { return _columnDeltaArray; }
			set
			{
				if (DeltaArrayAreSame(_columnDeltaArray, value)) return;
				if (!CheckDeltaArray(value))
				{
					throw new ArgumentException(Strings.ChartFieldExceptionPositiveValues);
				}
				_columnDeltaArray = value;
				OnPropertyChanged(c_ColumnDeltaArray);
			}
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeColumnDeltaArray()
		{
			return _columnDeltaArray != null && _columnDeltaArray.Length != 0;
		}
		private const string c_ColumnDeltaArray = "ColumnDeltaArray";
		private double[] _columnDeltaArray;

		#endregion Properties


		#region Helper data methods.
		/// <summary>
		/// Uses the round-trip "R" format with the invariant culture, so a value such as 1.5 is
		/// written as "1.5" in every locale and parses back to the same double; {0, 1.5, 2} becomes
		/// "0,1.5,2", and null becomes an empty string.
		/// </summary>
		private string GetDeltaArrayString(double[] deltaArray)
		{
			if (deltaArray == null)
			{
				return "";
			}
			return string.Join(",", deltaArray.Select(d => d.ToString("R", CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// Inverse of GetDeltaArrayString: a null or empty string yields null rather than an empty
		/// array, and each comma-separated piece becomes one element.
		/// </summary>
		private double[] CreateDeltaArray(string content)
		{
			if (string.IsNullOrEmpty(content))
			{
				return null;
			}
			var resVec = content.Split(',');

			double[] array = new double[resVec.Length];
			for (int i = 0; i < resVec.Length; i++)
			{
				double def;
				if (!double.TryParse(resVec[i], NumberStyles.Float, CultureInfo.InvariantCulture, out def))
				{
					// An unparsable entry falls back to 0 at index 0 and to 1 elsewhere, matching
					// the rule in CheckDeltaArray that only the first entry may be zero; "x,abc,3"
					// gives {0, 1, 3}.
					def = i == 0 ? 0 : 1;
				}
				array[i] = def;
			}
			return array;
		}

		/// <summary>
		/// Null and empty arrays pass. Any negative entry fails, and zero fails at every index
		/// except 0.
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
				if (i != 0 && arr[i] == 0)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Null equals only null, arrays of different length differ, and elements are compared with
		/// exact double equality, so an array holding NaN never matches even itself.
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
				return false;

			for (int i = 0, len = arr1.Length; i < len; i++)
			{
				if (arr1[i] != arr2[i])
				{
					return false;
				}
			}
			return true;

		}
		#endregion

		/// <summary>
		/// Default only when both origins are 0 and both arrays are null or empty.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& _rowOrigin == c_DefRowOrigin
					&& _columnOrigin == c_DefColumnOrigin
					&& !ShouldSerializeRowDeltaArray()
					&& !ShouldSerializeColumnDeltaArray();
			}
		}
		/// <summary>
		/// Unlike the setters, this path runs no validation and raises no notifications; the
		/// source's arrays are trusted as they are.
		/// </summary>
		public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            var obj = source as Chart3DIrGridData;
            if (obj == null) return;

            _rowOrigin = obj._rowOrigin;
            _columnOrigin = obj._columnOrigin;
            // The arrays are copied element by element so that the two objects never share an
            // array instance, and a null source array clears this one.
            if (obj._rowDeltaArray == null)
            {
                _rowDeltaArray = null;
            }
            else
            {
                _rowDeltaArray = new double[obj._rowDeltaArray.Length];
                obj._rowDeltaArray.CopyTo(_rowDeltaArray, 0);
            }
			if (obj._columnDeltaArray == null)
			{
				_columnDeltaArray = null;
			}
			else
			{
				_columnDeltaArray = new double[obj._columnDeltaArray.Length];
				obj._columnDeltaArray.CopyTo(_columnDeltaArray, 0);
			}
			
		}

		internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        #region Implement IC1Serializable

        private class PropsTable : C1PropsTable<Chart3DIrGridData>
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

                // An array is written as a string only when it has elements; on reading, an empty
                // string comes back as null, which IsDefault also treats as default.
                RegisterProp(c_RowDeltaArray,
					(w, o) =>
					{
						if (o.ShouldSerializeRowDeltaArray())
						{
							w.WriteString(c_RowDeltaArray, o.GetDeltaArrayString(o._rowDeltaArray));
						}
					},
					(r, o) =>
					{
						// The reader assigns the parsed array directly, bypassing the setter's
						// equality check and notification.
						o._rowDeltaArray = o.CreateDeltaArray(r.ReadString());
					});

				RegisterProp(c_ColumnDeltaArray,
					(w, o) =>
					{
						if (o.ShouldSerializeColumnDeltaArray())
						{
							w.WriteString(c_ColumnDeltaArray, o.GetDeltaArrayString(o._columnDeltaArray));
						}
					},
					(r, o) =>
					{
						o._columnDeltaArray = o.CreateDeltaArray(r.ReadString());
					});
			}
        }
        #endregion //Implement IC1Serializable
    }
}
