/*
 * Stores one 3D point as three double coordinates that default to zero. Each setter raises a
 * change notification named after its coordinate, but only when the value actually differs.
 * Copying and deserialization write the fields directly. A nested property table shared by all
 * points maps the names X, Y and Z to writer and reader callbacks. The owning collection sets
 * Parent on insert and clears it on removal.
 */
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents single point in the <see cref="Chart3DPointSeries"/>.
    /// </summary>
    public class Chart3DPoint : ChartObject
    {
        private const string c_X = "X";
        private const string c_Y = "Y";
        private const string c_Z = "Z";

        private const double c_DefX = 0d;
        private const double c_DefY = 0d;
        private const double c_DefZ = 0d;

        private double _x;
        private double _y;
        private double _z;

        /// <summary>
        /// Chart3DPointsCollection sets this on insert and resets it to null on removal or clear.
        /// Insertion throws ArgumentException if it is already set, so a point belongs to at most
        /// one collection at a time.
        /// </summary>
        internal Chart3DPointsCollection Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets point X coordinate.
        /// </summary>
        [DefaultValue(c_DefX)]
        [C1Description("Chart3DPoint.X", "The X-coordinate of the point.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double X
        {
            get
            {
                return _x;
            }
            set
            {
                // Equal values return early, so no notification fires. Assigning double.NaN always
                // gets past this check, because NaN never equals itself.
                if (_x == value)
                {
                    return;
                }
                _x = value;
                OnPropertyChanged(c_X);
            }
        }

        /// <summary>
        /// Gets or sets point Y coordinate.
        /// </summary>
        [DefaultValue(c_DefY)]
        [C1Description("Chart3DPoint.Y", "The Y-coordinate of the point.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double Y
        {
            get
            {
                return _y;
            }
            set
            {
                if (_y == value)
                {
                    return;
                }
                _y = value;
                OnPropertyChanged(c_Y);
            }
        }

        /// <summary>
        /// Gets or sets point Z coordinate.
        /// </summary>
        [DefaultValue(c_DefZ)]
        [C1Description("Chart3DPoint.Z", "The Z-coordinate of the point.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public double Z
        {
            get
            {
                return _z;
            }
            set
            {
                if (_z == value)
                {
                    return;
                }
                _z = value;
                OnPropertyChanged(c_Z);
            }
        }

        internal override bool IsDefault
        {
            get
            {
                // Uses exact comparison against zero, so a point at (0, 0, 1e-300) is not default.
                return base.IsDefault && _x == c_DefX && _y == c_DefY && _z == c_DefZ;
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Formats with the current culture. A point (1.5, 0, -2) prints X=1.5, Y=0, Z=-2,
            // while a comma-decimal culture prints X=1,5 instead.
            return string.Format("X={0}, Y={1}, Z={2}", _x, _y, _z);
        }

        /// <summary>
        /// Copies members of <see cref="Chart3DPoint"/> from the specified source object.
        /// </summary>
        /// <param name="source">The object to copy properties from.</param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            Chart3DPoint point = source as Chart3DPoint;
            if (point == null)
            {
                return;
            }
            // Fields are assigned directly, bypassing the setters, so copying raises no X, Y or Z
            // notification. Parent is not copied.
            _x = point._x;
            _y = point._y;
            _z = point._z;
        }

        /// <summary>
        /// A single table is shared by all points.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1PropsTable<Chart3DPoint>
        {
            public PropsTable()
            {
                // Each writer receives the zero default alongside the value. Readers set the
                // fields without notification, just like AssignFrom.
                RegisterProp(c_X, (w, o) => w.WriteDouble(c_X, o._x, c_DefX), (r, o) => o._x = r.ReadDouble());
                RegisterProp(c_Y, (w, o) => w.WriteDouble(c_Y, o._y, c_DefY), (r, o) => o._y = r.ReadDouble());
                RegisterProp(c_Z, (w, o) => w.WriteDouble(c_Z, o._z, c_DefZ), (r, o) => o._z = r.ReadDouble());
            }
        }
    }
}
