/*
 * Models the two gradient kinds of a background image, their color stops, and the direction of a
 * linear gradient. Each gradient subclass fixes its base kind from the repeating flag. In ToString
 * it writes itself back to CSS text by joining its direction or definition with its stops. The
 * direction struct holds either one of eight keyword directions or an angle in degrees. It parses
 * "Ndeg" and "to side [side]" text, supplies shared keyword instances, and compares by kind and
 * angle.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;

namespace C1.Blazor.Core
{
    /// <summary>
    /// The kind passed to the base is LinearGradient or RepeatingLinearGradient, so base equality
    /// tells repeating from non-repeating gradients but not one set of stops from another.
    /// </summary>
    public class C1StyleLinearGradient : C1StyleBackgroundImage
    {
        public C1StyleLinearGradient(C1StyleLinearGradientDirection direction, IReadOnlyCollection<C1StyleGradientStop> gradientStops, bool repeating = false):
            base(repeating ? C1StyleBackgroundImageKind.RepeatingLinearGradient : C1StyleBackgroundImageKind.LinearGradient)
        {
            this.Direction = direction;
            this.GradientStops = gradientStops;
            this.Repeating = repeating;
        }

        public bool Repeating { get; private set;}
        public C1StyleLinearGradientDirection Direction { get; private set; }
        public IReadOnlyCollection<C1StyleGradientStop> GradientStops { get; private set; }

        /// <summary>
        /// Example: a Right direction with a stop without offset and a stop with offset gives
        /// linear-gradient(to right,a,b 50%) when the colors print as a and b and the offset as
        /// 50%; a repeating gradient adds the repeating- prefix. The direction is always written,
        /// so a gradient parsed without one shows 0deg.
        /// </summary>
        public override string ToString()
        {
            var directionString = $"{this.Direction},";
            // Stops are joined by commas without spaces; a stop with an offset prints the color, a
            // space, then the offset.
            var gradientStops = string.Join(",", GradientStops.Select(gs => gs.Offset == null ? $"{gs.Color}" : $"{gs.Color} {gs.Offset}").ToArray());
            return $"{(Repeating ? "repeating-" : "")}linear-gradient({directionString}{gradientStops})";
        }
    }

    /// <summary>
    /// Same layout as the linear gradient, with a definition in place of the direction.
    /// </summary>
    public class C1StyleRadialGradient : C1StyleBackgroundImage
    {
        public C1StyleRadialGradient(C1StyleRadialGradientDefinition definition, IReadOnlyCollection<C1StyleGradientStop> gradientStops, bool repeating = false) :
            base(repeating ? C1StyleBackgroundImageKind.RepeatingRadialGradient : C1StyleBackgroundImageKind.RadialGradient)
        {
            this.Definition = definition;
            this.GradientStops = gradientStops;
            this.Repeating = repeating;
        }

        public bool Repeating { get; private set; }
        public C1StyleRadialGradientDefinition Definition { get; private set; }
        public IReadOnlyCollection<C1StyleGradientStop> GradientStops { get; private set; }

        public override string ToString()
        {
            // A null definition is left out entirely, so the stops follow the opening parenthesis
            // directly.
            var definitionString = this.Definition == null ? "" : $"{this.Definition},";
            var gradientStops = string.Join(",", GradientStops.Select(gs => gs.Offset == null ? $"{gs.Color}" : $"{gs.Color} {gs.Offset}").ToArray());
            return $"{(Repeating ? "repeating-" : "")}radial-gradient({definitionString}{gradientStops})";
        }
    }

    /// <summary>
    /// A color with an optional position; a null Offset prints as the color alone.
    /// </summary>
    public struct C1StyleGradientStop
    {
        public C1StyleGradientStop(C1StyleLength? offset, C1Color color)
        {
            this.Offset = offset;
            this.Color = color;
        }

        public C1StyleLength? Offset { get; private set; }
        public C1Color Color { get; private set; }
    }

    /// <summary>
    /// The To-prefixed names and Angle share the values of the first nine members, so either
    /// spelling compares equal. Enum.ToString on such a value may return either name; the
    /// direction's ToString uses its own switch, so its output does not depend on that choice.
    /// </summary>
    public enum C1StyleLinearGradientDirectionKind
    {
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        BottomLeft,
        Left,
        TopLeft,
        Degrees,
        // The names the grid's export (193) uses.
        ToTop = Top,
        ToTopRight = TopRight,
        ToRight = Right,
        ToBottomRight = BottomRight,
        ToBottom = Bottom,
        ToBottomLeft = BottomLeft,
        ToLeft = Left,
        ToTopLeft = TopLeft,
        Angle = Degrees,
    }

    /// <summary>
    /// Holds either a keyword direction with Angle 0 or a Degrees direction with an angle. The
    /// default value has kind Top and angle 0, so it equals the predefined Top.
    /// </summary>
    public struct C1StyleLinearGradientDirection
    {

        #region predefined

        public static C1StyleLinearGradientDirection Top { get; private set; } = new C1StyleLinearGradientDirection(C1StyleLinearGradientDirectionKind.Top);
        public static C1StyleLinearGradientDirection TopRight { get; private set; } = new C1StyleLinearGradientDirection(C1StyleLinearGradientDirectionKind.TopRight);
        public static C1StyleLinearGradientDirection Right { get; private set; } = new C1StyleLinearGradientDirection(C1StyleLinearGradientDirectionKind.Right);
        public static C1StyleLinearGradientDirection BottomRight { get; private set; } = new C1StyleLinearGradientDirection(C1StyleLinearGradientDirectionKind.BottomRight);
        public static C1StyleLinearGradientDirection Bottom { get; private set; } = new C1StyleLinearGradientDirection(C1StyleLinearGradientDirectionKind.Bottom);
        public static C1StyleLinearGradientDirection BottomLeft { get; private set; } = new C1StyleLinearGradientDirection(C1StyleLinearGradientDirectionKind.BottomLeft);
        public static C1StyleLinearGradientDirection Left { get; private set; } = new C1StyleLinearGradientDirection(C1StyleLinearGradientDirectionKind.Left);
        public static C1StyleLinearGradientDirection TopLeft { get; private set; } = new C1StyleLinearGradientDirection(C1StyleLinearGradientDirectionKind.TopLeft);

        #endregion

        /// <summary>
        /// Initializes new instance of <see cref="C1StyleLinearGradientDirection"/> 
        /// </summary>
        private C1StyleLinearGradientDirection(C1StyleLinearGradientDirectionKind kind)
        {
            this.Kind = kind;
            // Keeping the angle at zero for keyword kinds lets equality and hashing treat all
            // instances of one keyword kind alike.
            this.Angle = 0;
        }

        /// <summary>
        /// Creates new <see cref="C1StyleLinearGradientDirection"/> instance.
        /// </summary>
        /// <param name="angle">Angle in degrees.</param>
        public C1StyleLinearGradientDirection(double angle)
        {
            this.Kind = C1StyleLinearGradientDirectionKind.Degrees;
            this.Angle = angle;
        }

        public C1StyleLinearGradientDirectionKind Kind { get; }
        public double Angle { get; }


        /// <summary>
        /// Implicit convertion from double value to direction in degrees.
        /// </summary>
        /// <param name="lengthValue">The double value in degrees.</param>
        public static implicit operator C1StyleLinearGradientDirection(double lengthValue)
        {
            // Any double is taken as is, with no range normalisation; 450 stays 450.
            return new C1StyleLinearGradientDirection(lengthValue);
        }

        /// <summary>
        /// Implicit convertion from the string to C1StyleLinearGradientDirection.
        /// </summary>
        /// <param name="lengthString">The CSS string that represents the direction.</param>
        public static implicit operator C1StyleLinearGradientDirection(string lengthString)
        {
            var result = new C1StyleLinearGradientDirection(0.0);
            // TryParse always assigns its out value, so on failure the result is the zero-degree
            // angle that TryParse sets.
            TryParse(lengthString, out result);
            return result;
        }

        /// <summary>
        /// The degree branch accepts an unsigned whole number followed by deg, e.g. "45deg". The
        /// keyword branch takes "to" followed by one or more space-separated sides, each captured
        /// into direction; "to top right" gives top and right. Matching is case-sensitive.
        /// </summary>
        private static Regex DIRECTION_VALUES_REGEX = new Regex("^(?<degrees>\\d+)deg|to(\\s(?<direction>top|bottom|right|left))+$", RegexOptions.Compiled);

        /// <summary>
        /// Gets bool value indicating whether the specified text can be converted to instance of <see cref="C1StyleLinearGradientDirection"/>.
        /// </summary>
        /// <param name="text">String representing gradient direction.</param>
        /// <param name="direction">The output parsed value.</param>
        /// <returns>True if text is converted to the direction successfully, false otherwise.</returns>
        public static bool TryParse(string text, out C1StyleLinearGradientDirection direction)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                direction = default(C1StyleLinearGradientDirection);
                return false;
            }
            // Trimming lets padded params from the gradient regex, such as " to right", match.
            text = text.Trim();
            // Only the first match is read.
            var matches = DIRECTION_VALUES_REGEX.Matches(text);
            if (matches.Count > 0)
            {
                if (matches[0].Groups["degrees"].Success)
                {
                    // The angle comes from the digits alone, so "45deg" yields an angle of 45.
                    direction = double.Parse(matches[0].Groups["degrees"].Captures[0].Value);
                    return true;
                }
                if (matches[0].Groups["direction"].Success)
                {
                    var values = matches[0].Groups["direction"].Captures.Cast<Capture>().Select(c => c.Value).ToList();
                    // A single side maps straight to its keyword instance.
                    if (values.Count == 1)
                    {
                        if (values[0] == "top")
                        {
                            direction = C1StyleLinearGradientDirection.Top;
                            return true;
                        }
                        else if (values[0] == "right")
                        {
                            direction = C1StyleLinearGradientDirection.Right;
                            return true;
                        }
                        else if (values[0] == "bottom")
                        {
                            direction = C1StyleLinearGradientDirection.Bottom;
                            return true;
                        }
                        else if (values[0] == "left")
                        {
                            direction = C1StyleLinearGradientDirection.Left;
                            return true;
                        }
                    } else if (values.Count == 2)
                    {
                        // Two sides are checked with Contains, so their order does not matter: "to
                        // right top" also gives TopRight. Pairs such as top with bottom, or a
                        // repeated side, fall through to failure, as do three or more sides.
                        if (values.Contains("top") && values.Contains("right"))
                        {
                            direction = C1StyleLinearGradientDirection.TopRight;
                            return true;
                        }
                        else if (values.Contains("bottom") && values.Contains("right"))
                        {
                            direction = C1StyleLinearGradientDirection.BottomRight;
                            return true;
                        }
                        else if (values.Contains("bottom") && values.Contains("left"))
                        {
                            direction = C1StyleLinearGradientDirection.BottomLeft;
                            return true;
                        }
                        else if (values.Contains("top") && values.Contains("left"))
                        {
                            direction = C1StyleLinearGradientDirection.TopLeft;
                            return true;
                        }
                    }
                }
            }
            // Failure assigns through the double conversion, giving a Degrees direction with angle
            // 0.
            direction = 0;
            return false;
        }

        /// <summary>
        /// Parses text to <see cref="C1StyleLinearGradientDirection"/> struct.
        /// </summary>
        /// <param name="text">String representing direction value.</param>
        /// <returns>Parsed value.</returns>
        public static C1StyleLinearGradientDirection? Parse(string text)
        {
            if (TryParse(text, out var direction))
            {
                return direction;
            }
            return null;
        }

        /// <summary>
        /// Compares the two instances of <see cref="C1StyleLinearGradientDirection"/>.
        /// Kinds and angles must be equal.
        /// </summary>
        /// <param name="c1">The first instance.</param>
        /// <param name="c2">The second instance.</param>
        /// <returns>True if <see cref="C1StyleLinearGradientDirection"/> instances are equal.</returns>
        public static bool operator ==(C1StyleLinearGradientDirection c1, C1StyleLinearGradientDirection c2)
        {
            if (ReferenceEquals(c1, c2))
            {
                return true;
            }
            if (ReferenceEquals(c1, null) || ReferenceEquals(c2, null))
            {
                return false;
            }
            // The angle only separates Degrees values, since keyword kinds always carry 0.
            return c1.Kind == c2.Kind && c1.Angle == c2.Angle;
        }

        /// <summary>
        /// Compares the two instances of <see cref="C1StyleLinearGradientDirection"/>.
        /// Kinds and angles must be equal.
        /// </summary>
        /// <param name="c1">The first instance.</param>
        /// <param name="c2">The second instance.</param>
        /// <returns>True if <see cref="C1StyleLinearGradientDirection"/> instances aren't equal.</returns>
        public static bool operator !=(C1StyleLinearGradientDirection c1, C1StyleLinearGradientDirection c2)
        {
            return !(c1 == c2);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj is C1StyleLinearGradientDirection c)
            {
                return c.Kind == Kind && c.Angle == Angle;
            }
            return false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // XOR of the two field hashes; equal values give equal hashes because Equals compares
            // the same two fields.
            return Kind.GetHashCode() ^ Angle.GetHashCode();
        }

        /// <summary>
        /// Returns the string representing the direction value.
        /// </summary>
        /// <returns>The string value.</returns>
        public override string ToString()
        {
            // Each keyword kind prints its "to ..." form, with the vertical side first for the
            // diagonal kinds, e.g. TopRight as "to top right".
            switch (Kind)
            {
                case C1StyleLinearGradientDirectionKind.Top:
                    return "to top";
                case C1StyleLinearGradientDirectionKind.TopRight:
                    return "to top right";

                case C1StyleLinearGradientDirectionKind.Right:
                    return "to right";

                case C1StyleLinearGradientDirectionKind.BottomRight:
                    return "to bottom right";

                case C1StyleLinearGradientDirectionKind.Bottom:
                    return "to bottom";

                case C1StyleLinearGradientDirectionKind.BottomLeft:
                    return "to bottom left";

                case C1StyleLinearGradientDirectionKind.Left:
                    return "to left";

                case C1StyleLinearGradientDirectionKind.TopLeft:
                    return "to top left";
            }
            // Degrees falls through to here. The invariant culture keeps a point as the decimal
            // separator, so 22.5 prints as "22.5deg" under any system culture.
            return Angle.ToString(CultureInfo.InvariantCulture) + "deg";
        }
    }
}
