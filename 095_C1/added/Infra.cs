// Helpers the model files call that no part holds: the rest of the float comparisons aliased as FC (see
// FloatExtensions.cs), the localized description attribute over the part's DesignStrings.
using System;
using C1.Win.Interop;

namespace C1.Win.Document
{
    internal static partial class FC
    {
        public static bool LEQ(double a, double b) { return a < b || EQ(a, b); }
        public static bool GEQ(double a, double b) { return a > b || EQ(a, b); }

        public static int Compare(double a, double b)
        {
            if (EQ(a, b))
                return 0;
            return a < b ? -1 : 1;
        }

        public static bool IsEmpty(double value) { return EQ(value, 0); }

        /// <summary>Whether every side of the thickness is zero.</summary>
        public static bool IsEmpty(Thickness value)
        {
            return IsEmpty(value.Left) && IsEmpty(value.Top) && IsEmpty(value.Right) && IsEmpty(value.Bottom);
        }

        /// <summary>Whether the span [start2, end2] lies within [start1, end1].</summary>
        public static bool Contains(double start1, double end1, double start2, double end2)
        {
            return LEQ(start1, start2) && GEQ(end1, end2);
        }

        public static bool Contains(Rect outer, Rect inner)
        {
            return Contains(outer.Left, outer.Right, inner.Left, inner.Right) && Contains(outer.Top, outer.Bottom, inner.Top, inner.Bottom);
        }

        public static bool Contains(Rect rect, Point pt)
        {
            return LEQ(rect.Left, pt.X) && GEQ(rect.Right, pt.X) && LEQ(rect.Top, pt.Y) && GEQ(rect.Bottom, pt.Y);
        }

        public static bool AreIntersecting(Rect r1, Rect r2)
        {
            return AreIntersecting(r1.Left, r1.Right, r2.Left, r2.Right) && AreIntersecting(r1.Top, r1.Bottom, r2.Top, r2.Bottom);
        }
    }

    [AttributeUsage(AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description) : base(typeof(C1.Win.C1Document.Design.DesignStrings), key, description)
        {
        }
    }
}

namespace C1.Win.Document
{
    /// <summary>The localized category attribute over the part's DesignStrings (as C1DescriptionAttribute above).</summary>
    [AttributeUsage(AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName) : base(typeof(C1.Win.C1Document.Design.DesignStrings), categoryName)
        {
        }
    }
}
