/*
 * Each value packs a side into the high bits (Top 0, Left 256, Right 512, Bottom 1024) and a
 * position 0 to 3 into the low bits; for example, RightMiddle is 512 + 2 = 514.
 */
using System;

namespace C1.Win.Input.GrapeCity.Editors
{
    [Serializable]
    internal enum AttachAlignment
    {
        Left = 256,
        LeftTop = 257,
        LeftMiddle = 258,
        LeftBottom = 259,
        Top = 0,
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 3,
        Right = 512,
        RightTop = 513,
        RightMiddle = 514,
        RightBottom = 515,
        Bottom = 1024,
        BottomLeft = 1025,
        BottomCenter = 1026,
        BottomRight = 1027
    }
}
