using System;

namespace C1.FlexMap
{
    /// <summary>
    /// Specifies the position of the label relative to the <see cref="C1.Win.Map.VectorPlacemark.Marker"/>.
    /// </summary>
    [Flags]
    public enum LabelPosition
    {
        /// <summary>
        /// The Label is draw on the center of <see cref="C1.Win.Map.VectorPlacemark.Marker"/>.
        /// </summary>
        Center = 0x00000000,
        /// <summary>
        /// The Label is draw on the left of <see cref="C1.Win.Map.VectorPlacemark.Marker"/>.
        /// </summary>
        Left = 0x00000001,
        /// <summary>
        /// The Label is draw on the right of <see cref="C1.Win.Map.VectorPlacemark.Marker"/>.
        /// </summary>
        Right = 0x00000002,
        /// <summary>
        /// The Label is draw on the top of <see cref="C1.Win.Map.VectorPlacemark.Marker"/>.
        /// </summary>
        Top = 0x00000003,
        /// <summary>
        /// The Label is draw on the bottom of <see cref="C1.Win.Map.VectorPlacemark.Marker"/>.
        /// </summary>
        Bottom = 0x00000004,
    }
}
