/*
 * Parses CSS background-image gradient text into objects and compares those objects by kind.
 * TryParse tries the linear pattern first and the radial pattern second. On a match it splits the
 * argument list into parameters, lets the direction or definition parser claim the first one, and
 * passes the rest to ParseGradientStops, which turns each into a color with an optional offset.
 * The keyword kinds none, initial and inherit exist as shared predefined instances and map to and
 * from text through the extension class. Gradient text becomes one of the two gradient subclasses,
 * whose kind records whether the gradient repeats.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Only None, Initial and Inherit have a text form in the extension class; the gradient kinds
    /// are written out by the gradient subclasses instead.
    /// </summary>
    public enum C1StyleBackgroundImageKind
    {
        None,
        Initial,
        LinearGradient,
        RadialGradient,
        RepeatingLinearGradient,
        RepeatingRadialGradient,
        Inherit,
    }

    internal static class C1StyleBackgroundImageKindEx
    {
        /// <summary>
        /// A missing kind maps to null rather than to text; the call below resolves to the
        /// non-nullable overload.
        /// </summary>
        public static string ToString(this C1StyleBackgroundImageKind? backgroundImageKind)
        {
            if (backgroundImageKind == null)
                return null;
            return ToString(backgroundImageKind.Value);
        }

        /// <summary>
        /// The gradient kinds fall to the default branch and give an empty string.
        /// </summary>
        public static string ToString(this C1StyleBackgroundImageKind backgroundImageKind)
        {
            switch (backgroundImageKind)
            {
                case C1StyleBackgroundImageKind.None: return "none";
                case C1StyleBackgroundImageKind.Initial: return "initial";
                case C1StyleBackgroundImageKind.Inherit: return "inherit";
                default: return "";
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "None" or " none" fail; on failure the out
        /// value is still None, so callers must check the result.
        /// </summary>
        public static bool TryParse(string text, out C1StyleBackgroundImageKind backgroundImageKind)
        {
            switch (text)
            {
                case "none":
                    backgroundImageKind = C1StyleBackgroundImageKind.None;
                    return true;
                case "inherit":
                    backgroundImageKind = C1StyleBackgroundImageKind.Inherit;
                    return true;
                case "initial":
                    backgroundImageKind = C1StyleBackgroundImageKind.Initial;
                    return true;
                default:
                    backgroundImageKind = C1StyleBackgroundImageKind.None;
                    return false;
            }
        }

        /// <summary>
        /// Wraps TryParse so that unknown text becomes null rather than None.
        /// </summary>
        public static C1StyleBackgroundImageKind? Parse(string text)
        {
            if (TryParse(text, out var backgroundImageKind))
            {
                return backgroundImageKind;
            }
            return null;
        }
    }

    /// <summary>
    /// Base for all background-image values. Equality looks only at Kind, so gradient subclasses
    /// carrying different stops still compare equal whenever their kinds match.
    /// </summary>
    public class C1StyleBackgroundImage
    {
        #region predefined

        /// <summary>
        /// Shared keyword instances; the protected constructor limits creating other instances to
        /// this class and its subclasses.
        /// </summary>
        public static C1StyleBackgroundImage None { get; private set; } = new C1StyleBackgroundImage(C1StyleBackgroundImageKind.None);
        public static C1StyleBackgroundImage Initial { get; private set; } = new C1StyleBackgroundImage(C1StyleBackgroundImageKind.Initial);
        public static C1StyleBackgroundImage Inherit { get; private set; } = new C1StyleBackgroundImage(C1StyleBackgroundImageKind.Inherit);

        #endregion

        protected C1StyleBackgroundImage(C1StyleBackgroundImageKind kind)
        {
            this.Kind = kind;
        }

        /// <summary>
        /// Gets backgrond image kind.
        /// </summary>
        public C1StyleBackgroundImageKind Kind { get; }

        /// <summary>
        /// Matches a whole linear-gradient call, optionally prefixed by repeating-, and captures
        /// each comma-separated argument as a param; a parenthesised part such as a color function
        /// keeps its inner commas within one param. Spaces after commas stay in the captures, and
        /// the text must begin directly with the function name.
        /// </summary>
        private static Regex LINEAR_BACKGROUND_REGEX = new Regex("^(?<repeating>repeating-)?linear-gradient\\(((?<param>[^,\\(\\)]+((?<open>\\([^(]*)+(?<-open>\\))+(?(open)(?!)))*[^,\\(\\)]*),?)+\\)$", RegexOptions.Compiled);
        /// <summary>
        /// Splits one argument into whitespace-separated tokens, keeping parenthesised content with
        /// its token; despite its name it is used for both linear and radial stops.
        /// </summary>
        private static Regex LINEAR_BACKGROUND_PARAMETER_REGEX = new Regex("^(\\s*(?<param>[^,\\(\\)\\s]+((?<open>\\([^(]*)+(?<-open>\\))+(?(open)(?!)))*)+\\s*)*$", RegexOptions.Compiled);
        /// <summary>
        /// Same shape as the linear pattern, but for radial-gradient.
        /// </summary>
        private static Regex RADIAL_BACKGROUND_REGEX = new Regex("^(?<repeating>repeating-)?radial-gradient\\(((?<param>[^,\\(\\)]+((?<open>\\([^(]*)+(?<-open>\\))+(?(open)(?!)))*[^,\\(\\)]*),?)+\\)$", RegexOptions.Compiled);

        /// <summary>
        /// Implicit convertion from the string to C1StyleBackgroundImage.
        /// </summary>
        /// <param name="backgroundString">The CSS string that represents the background image.</param>
        public static implicit operator C1StyleBackgroundImage(string backgroundString)
        {
            // The return value is discarded: blank text converts to None and unrecognised text
            // converts to null.
            TryParse(backgroundString, out var result);
            return result;
        }

        /// <summary>
        /// Gets bool value indicating whether the specified text can be converted to instance of <see cref="C1StyleBackgroundImage"/>.
        /// </summary>
        /// <param name="text">String representing background image.</param>
        /// <param name="backgroundImage">The output background image.</param>
        /// <returns>True if text is converted to the background image successfully, false otherwise.</returns>
        public static bool TryParse(string text, out C1StyleBackgroundImage backgroundImage)
        {
            // Blank input yields None with false, unlike a failed match, which yields null.
            if (string.IsNullOrWhiteSpace(text))
            {
                backgroundImage = C1StyleBackgroundImage.None;
                return false;
            }
            // Example: "linear-gradient(to right, red, blue 50%)" captures the params "to right",
            // " red" and " blue 50%".
            var linearMatch = LINEAR_BACKGROUND_REGEX.Match(text);
            if (linearMatch.Success)
            {
                var repeating = linearMatch.Groups["repeating"].Success;
                var parameterGroups = linearMatch.Groups["param"];
                if (parameterGroups.Success)
                {
                    var parameters = parameterGroups.Captures.Cast<Capture>().Select(c => c.Value).ToArray();
                    // If the first param is a direction, it is removed from the stop list.
                    // Otherwise it stays as a stop, and direction holds the failed parse's value,
                    // a zero-degree angle.
                    if (C1StyleLinearGradientDirection.TryParse(parameters[0], out var direction))
                    {
                        parameters = parameters.Skip(1).ToArray();
                    }
                    var stops = ParseGradientStops(parameters);
                    backgroundImage = new C1StyleLinearGradient(direction, stops, repeating);
                    return true;
                }
            }
            
            // Reached only when the linear pattern did not produce a gradient.
            var radialMatch = RADIAL_BACKGROUND_REGEX.Match(text);
            if (radialMatch.Success)
            {
                var repeating = radialMatch.Groups["repeating"].Success;
                var parameterGroups = radialMatch.Groups["param"];
                if (parameterGroups.Success)
                {
                    var parameters = parameterGroups.Captures.Cast<Capture>().Select(c => c.Value).ToArray();
                    // Mirrors the linear branch: a leading param that the definition parser
                    // accepts is removed before the stops are read.
                    if (C1StyleRadialGradientDefinition.TryParse(parameters[0], out var definition))
                    {
                        parameters = parameters.Skip(1).ToArray();
                    }
                    var stops = ParseGradientStops(parameters);
                    backgroundImage = new C1StyleRadialGradient(definition, stops, repeating);
                    return true;
                }
            }

            // Any other text ends here, including the keywords none, initial and inherit, because
            // only the gradient patterns are matched.
            backgroundImage = null;
            return false;
        }

        /// <summary>
        /// Builds stops in input order. For " blue 50%" the tokens are "blue" and "50%": the first
        /// is read as the color, and the second, if it parses as a length, as the offset. A param
        /// whose first token is not a color is dropped, and tokens past the second are ignored.
        /// </summary>
        private static List<C1StyleGradientStop> ParseGradientStops(string[] parameters)
        {
            var gradientStops = new List<C1StyleGradientStop>();

            foreach (var parameter in parameters)
            {
                var gradientStopCaptures = LINEAR_BACKGROUND_PARAMETER_REGEX.Match(parameter).Groups["param"].Captures;
                var gradientStopParameters = gradientStopCaptures.Cast<Capture>().Select(c => c.Value).ToArray();
                C1StyleLength? offset = null;
                if (gradientStopParameters.Length > 1 && C1StyleLength.TryParse(gradientStopParameters[1], out var length))
                {
                    offset = length;
                }
                if (gradientStopParameters.Length > 0 && C1Color.TryParse(gradientStopParameters[0], out var color))
                {
                    gradientStops.Add(new C1StyleGradientStop(offset, color));
                }
            }
            return gradientStops;
        }

        /// <summary>
        /// Parses text to <see cref="C1StyleBackgroundImage"/> instance.
        /// </summary>
        /// <param name="text">String representing background image.</param>
        /// <returns>Parsed value.</returns>
        public static C1StyleBackgroundImage Parse(string text)
        {
            // Unlike the implicit conversion, blank text gives null here, because TryParse reports
            // false.
            if (TryParse(text, out var backgroundImage))
            {
                return backgroundImage;
            }
            return null;
        }

        /// <summary>
        /// Compares the two instances of <see cref="C1StyleBackgroundImage"/>.
        /// Kinds must be equal.
        /// </summary>
        /// <param name="c1">The first instance.</param>
        /// <param name="c2">The second instance.</param>
        /// <returns>True if <see cref="C1StyleBackgroundImage"/> instances are equal.</returns>
        public static bool operator ==(C1StyleBackgroundImage c1, C1StyleBackgroundImage c2)
        {
            // Two nulls are equal through the reference check; a single null is never equal to an
            // instance.
            if (ReferenceEquals(c1, c2))
            {
                return true;
            }
            if (c1 is null || c2 is null)
            {
                return false;
            }
            // Only the kind decides, so two linear gradients with different stops are equal.
            return c1.Kind == c2.Kind;
        }

        /// <summary>
        /// Compares the two instances of <see cref="C1StyleBackgroundImage"/>.
        /// Kinds must be equal.
        /// </summary>
        /// <param name="c1">The first instance.</param>
        /// <param name="c2">The second instance.</param>
        /// <returns>True if <see cref="C1StyleBackgroundImage"/> instances aren't equal.</returns>
        public static bool operator !=(C1StyleBackgroundImage c1, C1StyleBackgroundImage c2)
        {
            return !(c1 == c2);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj is C1StyleBackgroundImage c)
            {
                return c.Kind == Kind;
            }
            return false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the kind alone, matching Equals.
            return Kind.GetHashCode();
        }

        /// <summary>
        /// Returns the string represents background property value.
        /// </summary>
        /// <returns>The string value.</returns>
        public override string ToString()
        {
            // Called as a static method because the extension named ToString would otherwise be
            // hidden by Enum's own instance ToString; gradient kinds yield an empty string here
            // unless a subclass overrides this.
            return C1StyleBackgroundImageKindEx.ToString(Kind);
        }
    }
}
