/*
 * Immutable point pairing float X and Y coordinates with a Curve flag; all three fields are set
 * only through the constructors.
 */
using C1.Util.DX.Direct2D;
using System.Reflection.Emit;
using System.Windows;
using BELVIVAN.Word.Objects;

namespace BELVIVAN.Word
{
    struct RtfPolyPath 
    {
        public readonly float X;
        public readonly float Y;
        public readonly bool Curve;

        /// <summary>
        /// Without the flag argument, Curve defaults to false.
        /// </summary>
        public RtfPolyPath(float x, float y)
        {
            X = x;
            Y = y;
            Curve = false;
        }
        public RtfPolyPath(float x, float y, bool curve)
        {
            X = x;
            Y = y;
            Curve = curve;
        }

    }
}
