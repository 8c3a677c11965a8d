using System;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Custom is the zero member, so default(C1StyleFontWeight), which every failed parse returns,
    /// is Custom with weight 0 and prints "0".
    /// </summary>
    public enum C1StyleFontWeightKind
    {
        Custom,
        Normal,
        Bold,
        Bolder,
        Lighter,
        Inherit,
        Initial,
    }

    internal static class C1StyleFontWeightKindEx
    {
        public static string ToString(this C1StyleFontWeightKind? fontSize)
        {
            if (fontSize == null)
                return null;
            return ToString(fontSize.Value);
        }

        public static string ToString(this C1StyleFontWeightKind fontSize)
        {
            switch (fontSize)
            {
                case C1StyleFontWeightKind.Normal: return "normal";
                case C1StyleFontWeightKind.Bold: return "bold";
                case C1StyleFontWeightKind.Bolder: return "bolder";
                case C1StyleFontWeightKind.Lighter: return "lighter";
                case C1StyleFontWeightKind.Inherit: return "inherit";
                case C1StyleFontWeightKind.Initial: return "initial";
                // Custom yields an empty string because C1StyleFontWeight.ToString writes the
                // number itself for that kind.
                case C1StyleFontWeightKind.Custom: return "";
                default: return "";
            }
        }

        public static bool TryParse(string text, out C1StyleFontWeightKind fontSizeKind)
        {
            // Lower-casing makes keyword matching case-insensitive, so "BOLD" gives Bold. Null
            // falls to the default branch.
            switch (text?.ToLower())
            {
                case "normal":
                    fontSizeKind = C1StyleFontWeightKind.Normal;
                    return true;
                case "bold":
                    fontSizeKind = C1StyleFontWeightKind.Bold;
                    return true;
                case "bolder":
                    fontSizeKind = C1StyleFontWeightKind.Bolder;
                    return true;
                case "lighter":
                    fontSizeKind = C1StyleFontWeightKind.Lighter;
                    return true;
                case "inherit":
                    fontSizeKind = C1StyleFontWeightKind.Inherit;
                    return true;
                case "initial":
                    fontSizeKind = C1StyleFontWeightKind.Initial;
                    return true;
                default:
                    // On failure the output is Initial, so callers must check the return value
                    // rather than the output.
                    fontSizeKind = C1StyleFontWeightKind.Initial;
                    return false;
            }
        }

        public static C1StyleFontWeightKind? Parse(string text)
        {
            if (TryParse(text, out var fontWeightKind))
            {
                return fontWeightKind;
            }
            return null;
        }
    }


    /// <summary>
    /// Represents CSS font-weight style property.
    /// </summary>
    public struct C1StyleFontWeight
    {
        #region predefined

        /// <summary>
        /// Predefined font weight.
        /// </summary>
        public static C1StyleFontWeight Normal { get; private set; } = new C1StyleFontWeight(C1StyleFontWeightKind.Normal);
        /// <summary>
        /// Predefined font weight.
        /// </summary>
        public static C1StyleFontWeight Bold { get; private set; } = new C1StyleFontWeight(C1StyleFontWeightKind.Bold);
        /// <summary>
        /// Predefined font weight.
        /// </summary>
        public static C1StyleFontWeight Bolder { get; private set; } = new C1StyleFontWeight(C1StyleFontWeightKind.Bolder);
        /// <summary>
        /// Predefined font weight.
        /// </summary>
        public static C1StyleFontWeight Lighter { get; private set; } = new C1StyleFontWeight(C1StyleFontWeightKind.Lighter);
        /// <summary>
        /// Predefined font weight.
        /// </summary>
        public static C1StyleFontWeight Initial { get; private set; } = new C1StyleFontWeight(C1StyleFontWeightKind.Initial);
        /// <summary>
        /// Predefined font weight.
        /// </summary>
        public static C1StyleFontWeight Inherit { get; private set; } = new C1StyleFontWeight(C1StyleFontWeightKind.Inherit);

        #endregion

        /// <summary>
        /// Initializes new instance of <see cref="C1StyleFontWeight"/> 
        /// in <see cref="C1StyleFontWeightKind.Custom"/> state.
        /// </summary>
        public C1StyleFontWeight(int weight)
        {
            // No range is enforced here; only C1StyleFontWeightEx.TryParse limits numbers to
            // 1..1000.
            Kind = C1StyleFontWeightKind.Custom;
            Weight = weight;
        }

        /// <summary>
        /// Initializes new instance of <see cref="C1StyleFontWeight"/> 
        /// not in <see cref="C1StyleFontWeightKind.Custom"/> state.
        /// </summary>
        private C1StyleFontWeight(C1StyleFontWeightKind kind)
        {
            Kind = kind;
            // Keyword kinds keep weight 0 so that equality and hashing depend on the kind alone.
            Weight = 0;
        }

        /// <summary>
        /// Gets font weight kind.
        /// </summary>
        public C1StyleFontWeightKind  Kind { get; }

        /// <summary>
        /// Gets numeric value of the font weight.
        /// It is zero if <see cref="Kind"/> property isn't equal to <see cref="C1StyleFontWeightKind.Custom"/>.
        /// </summary>
        public int Weight { get; }

        /// <summary>
        /// Implicit convertion from the integer to C1StyleFontWeight.
        /// </summary>
        /// <param name="weight">The font weight value as an integer.</param>
        public static implicit operator C1StyleFontWeight(int weight)
        {
            return new C1StyleFontWeight (weight);
        }

        /// <summary>
        /// Implicit convertion from the string to C1StyleFontWeight.
        /// </summary>
        /// <param name="weightString">The CSS string that represents the font weight.</param>
        public static implicit operator C1StyleFontWeight(string weightString)
        {
            // The parse result is ignored. Unrecognized text gives the default value, which is
            // Custom with weight 0.
            TryParse(weightString, out var result);
            return result;
        }

        /// <summary>
        /// Gets bool value indicating whether the specified text can be converted to instance of <see cref="C1StyleFontWeight"/>.
        /// </summary>
        /// <param name="text">String representing font weight.</param>
        /// <param name="fontWeight">The output font weight.</param>
        /// <returns>True if text is converted to the font weight successfully, false otherwise.</returns>
        public static bool TryParse(string text, out C1StyleFontWeight fontWeight)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                fontWeight = default(C1StyleFontWeight);
                return false;
            }
            // Keywords come first; only text that isn't a keyword reaches int.TryParse.
            if (C1StyleFontWeightKindEx.TryParse(text, out var fontWeightKind))
            {
                fontWeight = new C1StyleFontWeight(fontWeightKind);
                return true;
            }
            // int.TryParse uses the current culture and allows surrounding whitespace and a sign.
            // So " 700 " gives 700 and "-5" gives -5, with no range check.
            if (int.TryParse(text, out var weight))
            {
                fontWeight = new C1StyleFontWeight(weight);
                return true;
            }
            fontWeight = default(C1StyleFontWeight);
            return false;
        }

        /// <summary>
        /// Parses text to <see cref="C1StyleFontWeight"/> struct.
        /// </summary>
        /// <param name="text">String representing font weight.</param>
        /// <returns>Parsed font weight.</returns>
        public static C1StyleFontWeight? Parse(string text)
        {
            if (TryParse(text, out var fontSize))
            {
                return fontSize;
            }
            return null;
        }

        /// <summary>
        /// Compares the two instances of <see cref="C1StyleFontWeight"/>.
        /// Kinds and weights must be equal.
        /// </summary>
        /// <param name="c1">The first instance.</param>
        /// <param name="c2">The second instance.</param>
        /// <returns>True if <see cref="C1StyleFontWeight"/> instances are equal.</returns>
        public static bool operator ==(C1StyleFontWeight c1, C1StyleFontWeight c2)
        {
            if (ReferenceEquals(c1, c2))
            {
                return true;
            }
            if (ReferenceEquals(c1, null) || ReferenceEquals(c2, null))
            {
                return false;
            }
            return c1.Kind == c2.Kind && c1.Weight == c2.Weight;
        }

        /// <summary>
        /// Compares the two instances of <see cref="C1StyleFontWeight"/>.
        /// Kinds and weights must be equal.
        /// </summary>
        /// <param name="c1">The first instance.</param>
        /// <param name="c2">The second instance.</param>
        /// <returns>True if <see cref="C1StyleFontWeight"/> instances aren't equal.</returns>
        public static bool operator !=(C1StyleFontWeight c1, C1StyleFontWeight c2)
        {
            return !(c1 == c2);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj is C1StyleFontWeight c)
            {
                return c.Kind == Kind && c.Weight == Weight;
            }
            return false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Kind.GetHashCode() ^ Weight.GetHashCode();
        }

        /// <summary>
        /// Returns the string represents font weight value.
        /// </summary>
        /// <returns>The font weight string.</returns>
        public override string ToString()
        {
            // Custom writes the number, so weight 700 gives "700".
            if (Kind == C1StyleFontWeightKind.Custom)
            {
                return Weight.ToString();
            }
            return C1StyleFontWeightKindEx.ToString(Kind);
        }
    }

    /// <summary>
    /// Parses more strictly than C1StyleFontWeight.TryParse: numeric weights must lie in 1..1000.
    /// </summary>
    internal static class C1StyleFontWeightEx
    {
        public static string ToString(this C1StyleFontWeight? fontWeight)
        {
            if (fontWeight == null)
                return null;
            return ToString(fontWeight.Value);
        }

        public static string ToString(this C1StyleFontWeight fontWeight)
        {
            // The struct already writes lower-case keywords or digits, so lower-casing changes
            // nothing for these values.
            return fontWeight.ToString().ToLower();
        }

        public static bool TryParse(string text, out C1StyleFontWeight fontWeight)
        {
            // The keyword check guards the struct parser, which would otherwise accept any
            // integer. When the check fails, numbers take the range-checked path below.
            if (C1StyleFontWeightKindEx.TryParse(text, out _) && C1StyleFontWeight.TryParse(text, out fontWeight))
            {
                return true;
            }
            // Zero is excluded and 1000 is included: "1000" passes, while "0" and "1001" fail.
            if (int.TryParse(text, out int weight) && weight > 0 && weight <= 1000)
            {
                // The implicit int conversion gives the Custom kind.
                fontWeight = weight;
                return true;
            }
            fontWeight = default(C1StyleFontWeight);
            return false;
        }

        /// <summary>
        /// Returns null wherever TryParse fails, never the default value.
        /// </summary>
        public static C1StyleFontWeight? Parse(string text)
        {
            if (TryParse(text, out var fontWeight))
            {
                return fontWeight;
            }
            return null;
        }
    }
}
