using System;
using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word.Canvas {
    /// <summary>
    /// Enum ShapeDashedLineStyle
    /// </summary>
    internal enum ShapeDashedLineStyle {
        /// <summary>
        /// The solid
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Solid")]
        Solid,
        /// <summary>
        /// The dash
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dash")]
        Dash,
        /// <summary>
        /// The dot
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dot")]
        Dot,
        /// <summary>
        /// The dash dot
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dash")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dot")]
        DashDot,
        /// <summary>
        /// The dash dot dot
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dash")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dot")]
        DashDotDot,
        /// <summary>
        /// The square dot
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dot")]
        SquareDot,
        /// <summary>
        /// The short dash
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dash")]
        ShortDash,
        /// <summary>
        /// The long dash
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dash")]
        LongDash,
        /// <summary>
        /// The short dash dot
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dash")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dot")]
        ShortDashDot,
        /// <summary>
        /// The long dash dot
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dash")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dot")]
        LongDashDot,
        /// <summary>
        /// The long dash dot dot
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dash")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Dot")]
        LongDashDotDot
    }
}
