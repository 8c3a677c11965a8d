using System;
using System.ComponentModel;

namespace C1.FlexMap
{
    internal interface IDbfField
    {
        int Ordinal { get; }

        string Name { get; }

        DbfType Type { get; }

        int Length { get; }
    }

    /// <summary>
    /// Exposes field values by ordinal or by name, both as object, alongside the field
    /// descriptions.
    /// </summary>
    internal interface IDbfRecord
    {
        object this[int index] { get; }

        object this[string name] { get; }

        System.Collections.Generic.IEnumerable<IDbfField> Fields { get; }

        string GetInvariantString(int ordinal);
    }

    /// <summary>
    /// Byte-backed so a value converts to and from a single type byte. Unlisted bytes still cast to
    /// DbfType without error.
    /// </summary>
    internal enum DbfType : byte
    {
        Autoincrement = 0x2B,
        Timestamp = 0x40,
        Binary = 0x42,
        Char = 0x43,
        Date = 0x44,
        Float = 0x46,
        Ole = 0x47,
        Long = 0x49,
        Logical = 0x4C,
        Memo = 0x4D,
        Numeric = 0x4E,
        Double = 0x4F,
    }

    /// <summary>
    /// Provides projection and unprojection between longitude/latitude and screen coordinate.
    /// </summary>
    /// <remarks>Modules outside of C1FlexMap should not use this interface.</remarks>
    public interface ICoordinateSystem : IMapProjection
    {
        /// <summary>
        /// Get the absolute boundary of a polyline along the equator at the center meridian.
        /// </summary>
        C1.Win.Interop.Rect LimitBounds { get; }

        /// <summary>
        /// Calculates distance between two points in meters.
        /// </summary>
        /// <param name="longLat1">Longitude/latitude coordinates of the first point in degrees.</param>
        /// <param name="longLat2">Longitude/latitude coordinates of the second point in degrees.</param>
        /// <returns>The distance in meters</returns>
        double Distance(C1.Win.Interop.Point longLat1, C1.Win.Interop.Point longLat2);

        /// <summary>
        /// Occurs when the properties of a <see cref="ICoordinateSystem"/> object are changed.
        /// </summary>
        event EventHandler<EventArgs> ValueChanged;
    }

    /// <summary>
    /// Hidden from IntelliSense. SetNotify hands over the INotify whose NotifyChanges receives
    /// change notices.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INotifier
    {
        void SetNotify(INotify notify);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INotify
    {
        void NotifyChanges();
    }
}
