using System;

namespace C1.FlexMap
{
    /// <summary>
    /// Specifies the data type of a geometry record field.
    /// </summary>
    public enum GeoGeometryRecordFieldType
    {
        /// <summary>
        /// A string value.
        /// </summary>
        String = 0,
        /// <summary>
        /// A boolean value.
        /// </summary>
        Boolean = 1,
        /// <summary>
        /// A date and time value.
        /// </summary>
        DateTime = 2,
        /// <summary>
        /// A 32-bit integer value.
        /// </summary>
        Integer = 3,
        /// <summary>
        /// A 64-bit integer value.
        /// </summary>
        Long = 4,
        /// <summary>
        /// A single-precision floating point value.
        /// </summary>
        Float = 5,
        /// <summary>
        /// A double-precision floating point value.
        /// </summary>
        Double = 6,
        /// <summary>
        /// A decimal value.
        /// </summary>
        Decimal = 7,
    }
}
