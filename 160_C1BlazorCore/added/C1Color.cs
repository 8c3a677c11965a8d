// Written for the build: no part holds C1Color. A reference type (null means "no colour set", see
// ColorEx.Default), parsed and written as CSS colour text.
using System;
using System.Globalization;

namespace C1.Blazor.Core
{
    /// <summary>
    /// An ARGB colour used by the styles and brushes of the Blazor controls.
    /// </summary>
    public sealed class C1Color : IEquatable<C1Color>
    {
        private C1Color(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static C1Color Transparent { get; } = FromArgb(0, 255, 255, 255);
        public static C1Color White { get; } = FromArgb(255, 255, 255, 255);
        public static C1Color Black { get; } = FromArgb(255, 0, 0, 0);
        public static C1Color LightGray { get; } = FromArgb(255, 211, 211, 211);
        public static C1Color DarkGray { get; } = FromArgb(255, 169, 169, 169);

        public static C1Color FromArgb(byte a, byte r, byte g, byte b) => new C1Color(a, r, g, b);

        public static C1Color Parse(string text) => ColorEx.Parse(text);

        public static bool TryParse(string text, out C1Color color)
        {
            if (text != null && ColorEx.TryParse(text.Trim(), out var a, out var r, out var g, out var b))
            {
                color = FromArgb(a, r, g, b);
                return true;
            }
            color = null;
            return false;
        }

        /// <summary>
        /// CSS colour text (as <see cref="Parse"/> reads it) used where a colour is expected.
        /// </summary>
        public static implicit operator C1Color(string text) => text == null ? null : Parse(text);

        public int ToArgb() => A << 24 | R << 16 | G << 8 | B;

        /// <summary>
        /// CSS text: "#rrggbb" when opaque, else "rgba(r,g,b,alpha)" with alpha from 0 to 1.
        /// </summary>
        public override string ToString()
        {
            if (A == 255)
                return ColorEx.ToHexString(this, false);
            return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3:0.###})", R, G, B, A / 255.0);
        }

        public bool Equals(C1Color other) => !(other is null) && ToArgb() == other.ToArgb();
        public override bool Equals(object obj) => Equals(obj as C1Color);
        public override int GetHashCode() => ToArgb();
        public static bool operator ==(C1Color c1, C1Color c2) => c1 is null ? c2 is null : c1.Equals(c2);
        public static bool operator !=(C1Color c1, C1Color c2) => !(c1 == c2);
    }
}
