using System;
using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word.Canvas {
    /// <summary>
    /// Enum ShapeLineStyle
    /// </summary>
    internal enum ShapeLineStyle {
        /// <summary>
        /// The simple
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Simple")]
        Simple,
        /// <summary>
        /// The double
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Simple")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Double")]
        Double,
        /// <summary>
        /// The thick thin
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Thin")]
        ThickThin,
        /// <summary>
        /// The thin thick
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Thin")]
        ThinThick,
        /// <summary>
        /// The triple
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Triple")]
        Triple
    }
}
