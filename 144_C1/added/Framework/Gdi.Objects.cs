// GDI objects the wrappers use and no part holds, written from their callers: the release of a
// GDI handle, pens and a brush of one colour, the hollow pen, font metrics and unit conversions.
using System;
using System.Drawing;
using C1.Framework.Mathematics;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
    public abstract partial class GdiObject
    {
        /// <summary>Deletes the GDI object the handle names (the finalizer path too: the handle is unmanaged).</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_handle != IntPtr.Zero)
            {
                UnsafeNativeMethods.DeleteObject(_handle);
                _handle = IntPtr.Zero;
            }
        }
    }

    /// <summary>A solid pen of one colour, one pixel wide.</summary>
    public sealed class ColorPen : Pen
    {
        private readonly Color _color;

        public ColorPen(Color color)
        {
            _color = color;
            Handle = UnsafeNativeMethods.CreatePen(0 /* PS_SOLID */, 1, ColorTranslator.ToWin32(color));
            if (Handle == IntPtr.Zero)
                throw new SystemErrorException();
        }

        public Color Color => _color;

        public override object Clone()
        {
            return new ColorPen(_color);
        }
    }

    /// <summary>A pen that draws nothing, for shapes that are only filled.</summary>
    public sealed class HollowPen : Pen
    {
        public HollowPen()
        {
            Handle = UnsafeNativeMethods.CreatePen(5 /* PS_NULL */, 0, 0);
            if (Handle == IntPtr.Zero)
                throw new SystemErrorException();
        }

        public override object Clone()
        {
            return new HollowPen();
        }
    }

    /// <summary>A solid brush of a (system) colour.</summary>
    public sealed class ColorBrush : Brush
    {
        private readonly Color _color;

        public ColorBrush(Color color)
        {
            _color = color;
            Handle = UnsafeNativeMethods.CreateSolidBrush(ColorTranslator.ToWin32(color));
            if (Handle == IntPtr.Zero)
                throw new SystemErrorException();
        }

        public Color Color => _color;

        public override object Clone()
        {
            return new ColorBrush(_color);
        }
    }

    /// <summary>The metrics of a font in logical units (a TEXTMETRIC).</summary>
    public struct FontMetric
    {
        public int Height;
        public int Ascent;
        public int Descent;
        public int InternalLeading;
        public int ExternalLeading;
        public int AveCharWidth;
        public int MaxCharWidth;
        public int Weight;
        public int Overhang;
        public int DigitizedAspectX;
        public int DigitizedAspectY;
        public char FirstChar;
        public char LastChar;
        public char DefaultChar;
        public char BreakChar;
        public byte Italic;
        public byte Underlined;
        public byte StruckOut;
        public byte PitchAndFamily;
        public byte CharSet;
    }

    /// <summary>Inches per unit of the page units.</summary>
    internal static class MeasureConversionTable
    {
        public static readonly Fraction<int> InchPerMillimeter = new Fraction<int>(10, 254);
        public static readonly Fraction<int> InchPerDocument = new Fraction<int>(1, 300);
        public static readonly Fraction<int> InchPerPoint = new Fraction<int>(1, 72);
    }
}

namespace C1.Framework
{
    internal static class EnumHelper
    {
        /// <summary>True when the value lies in [minimum, maximum].</summary>
        public static bool IsValid(int value, int minimum, int maximum)
        {
            return value >= minimum && value <= maximum;
        }
    }
}
