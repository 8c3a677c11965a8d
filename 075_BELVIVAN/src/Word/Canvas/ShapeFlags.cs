using System;

namespace BELVIVAN.Word.Canvas {
    /// <summary>
    /// Enum ShapeFlags
    /// </summary>
    [Flags]
    internal enum ShapeFlags : ushort {
        /// <summary>
        /// The flip horizontal
        /// </summary>
        FlipHorizontal = 0x0001,
        /// <summary>
        /// The flip vertical
        /// </summary>
        FlipVertical = 0x0002,
        /// <summary>
        /// The fit shape to text
        /// </summary>
        FitShapeToText = 0x0004,
        /// <summary>
        /// The fit text to shape
        /// </summary>
        FitTextToShape = 0x0008,
        /// <summary>
        /// The shadow
        /// </summary>
        Shadow = 0x0010,
        /// <summary>
        /// The view3 d
        /// </summary>
        View3D = 0x0020,
        /// <summary>
        /// The wrap text
        /// </summary>
        WrapText = 0x0040
    }
}
