using System;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Medium is the zero member, so default(C1StyleFontSize), which every failed parse returns,
    /// has the Medium kind. Only Length uses the length field; the other members are keywords.
    /// </summary>
    public enum C1StyleFontSizeKind
    {
        Medium,
        Small,
        XSmall,
        XXSmall,
        Large,
        XLarge,
        XXLarge,
        Smaller,
        Larger,
        Initial,
        Inherit,
        Length,
    }

    /// <summary>
    /// Represents CSS font-size style property.
    /// Supports the absolute, relative and percent length units.
    /// </summary>
    public struct C1StyleFontSize
    {
        private readonly C1StyleFontSizeKind _kind;
        private readonly C1StyleLength _length;

        #region predefined

        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize Medium { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.Medium);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize Small { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.Small);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize XSmall { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.XSmall);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize XXSmall { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.XXSmall);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize Large { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.Large);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize XLarge { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.XLarge);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize XXLarge { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.XXLarge);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize Smaller { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.Smaller);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize Larger { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.Larger);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize Initial { get; private set; } = new C1StyleFontSize(C1StyleFontSizeKind.Initial);
        /// <summary>
        /// Predefined font size.
        /// </summary>
        public static C1StyleFontSize Inherit { get; internal set; } = new C1StyleFontSize(C1StyleFontSizeKind.Inherit);

        #endregion

        /// <summary>
        /// Initializes new instance of <see cref="C1StyleFontSize"/> 
        /// not in <see cref="C1StyleFontSizeKind.Length"/> state.
        /// </summary>
        private C1StyleFontSize(C1StyleFontSizeKind kind)
        {
            // Keyword kinds keep the default length so that equality and hashing, which include
            // the length, depend on the kind alone.
            _kind = kind;
            _length = default(C1StyleLength);
        }

        /// <summary>
        /// Creates new <see cref="C1StyleFontSize"/> instance.
        /// </summary>
        /// <param name="length">Font size.</param>
        public C1StyleFontSize(C1StyleLength length)
        {
            // This constructor always sets the Length kind, even when the length is the default.
            _kind = C1StyleFontSizeKind.Length;
            _length = length;
        }

        /// <summary>
        /// Gets length font size kind.
        /// </summary>
        public readonly C1StyleFontSizeKind Kind => _kind;

        /// <summary>
        /// Gets length of the font size.
        /// </summary>
        public readonly C1StyleLength Length => _length;

        /// <summary>
        /// Implicit convertion from double <see cref="Double"/> value to font size in pixels.
        /// </summary>
        /// <param name="lengthValue">The double value in pixels.</param>
        public static implicit operator C1StyleFontSize(double lengthValue)
        {
            // The number goes through C1StyleLength's explicit conversion, so its unit follows
            // that conversion.
            return new C1StyleFontSize((C1StyleLength)lengthValue);
        }

        /// <summary>
        /// Implicit convertion from the string to C1StyleFontSize.
        /// </summary>
        /// <param name="lengthString">The CSS string that represents the length.</param>
        public static implicit operator C1StyleFontSize(string lengthString)
        {
            // The parse result is ignored. Null, blank or unrecognized text gives
            // default(C1StyleFontSize) with the Medium kind, not an error.
            TryParse(lengthString, out var result);
            return result;
        }

        /// <summary>
        /// Gets bool value indicating whether the specified text can be converted to instance of <see cref="C1StyleFontSize"/>.
        /// </summary>
        /// <param name="text">String representing font size.</param>
        /// <param name="fontSize">The output font size.</param>
        /// <returns>True if text is converted to the font size successfully, false otherwise.</returns>
        public static bool TryParse(string text, out C1StyleFontSize fontSize)
        {
            // Blank text is rejected here, so neither the keyword parser nor the length parser
            // receives it.
            if (string.IsNullOrWhiteSpace(text))
            {
                fontSize = default(C1StyleFontSize);
                return false;
            }
            // Keywords are tried before lengths, so keyword text never reaches
            // C1StyleLength.TryParse.
            if (C1StyleFontSizeKindEx.TryParse(text, out var fontSizeKind))
            {
                fontSize = new C1StyleFontSize(fontSizeKind);
                return true;
            }
            if (C1StyleLength.TryParse(text, out var length))
            {
                fontSize = new C1StyleFontSize(length);
                return true;
            }
            fontSize = default(C1StyleFontSize);
            return false;
        }

        /// <summary>
        /// Parses text to <see cref="C1StyleFontSize"/> struct.
        /// </summary>
        /// <param name="text">String representing font size.</param>
        /// <returns>Parsed font size.</returns>
        public static C1StyleFontSize? Parse(string text)
        {
            // Returns null instead of throwing when the text is neither a keyword nor a length.
            if (TryParse(text, out var fontSize))
            {
                return fontSize;
            }
            return null;
        }

        /// <summary>
        /// Compares the two instances of <see cref="C1StyleFontSize"/>.
        /// Kinds and lengths must be equal.
        /// </summary>
        /// <param name="c1">The first instance.</param>
        /// <param name="c2">The second instance.</param>
        /// <returns>True if <see cref="C1StyleFontSize"/> instances are equal.</returns>
        public static bool operator ==(C1StyleFontSize c1, C1StyleFontSize c2)
        {
            if (ReferenceEquals(c1, c2))
            {
                return true;
            }
            if (ReferenceEquals(c1, null) || ReferenceEquals(c2, null))
            {
                return false;
            }
            return c1.Kind == c2.Kind && c1.Length == c2.Length;
        }

        /// <summary>
        /// Compares the two instances of <see cref="C1StyleFontSize"/>.
        /// Kinds and lengths must be equal.
        /// </summary>
        /// <param name="c1">The first instance.</param>
        /// <param name="c2">The second instance.</param>
        /// <returns>True if <see cref="C1StyleFontSize"/> instances aren't equal.</returns>
        public static bool operator !=(C1StyleFontSize c1, C1StyleFontSize c2)
        {
            return !(c1 == c2);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj is C1StyleFontSize c)
            {
                return c.Kind == Kind && c.Length == Length;
            }
            return false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares; change both together.
            return Kind.GetHashCode() ^ Length.GetHashCode();
        }

        /// <summary>
        /// Returns the string represents font size value.
        /// </summary>
        /// <returns>The font size string.</returns>
        public override string ToString()
        {
            // Only the Length kind writes the length. Every keyword, Medium included, is written
            // by C1StyleFontSizeKindEx.
            if (Kind == C1StyleFontSizeKind.Length)
            {
                return Length.ToString();
            }
            return C1StyleFontSizeKindEx.ToString(Kind);
        }
    }
}
