/*
 * Converts CSS style values between typed C# forms and their CSS text. The structs C1StyleLength,
 * C1StyleGridSpan and C1StyleGridArea hold parsed values and write them back out through ToString.
 * The internal classes ending in Ex give each style enum the same three methods: ToString for the
 * CSS keyword, TryParse that reports success and fills a fallback value on failure, and Parse that
 * wraps TryParse and returns null on failure. Length parsing hands its unit suffix to
 * C1StyleLengthUnitEx.TryParse, and length printing uses C1StyleLengthUnitEx.ToString, so the two
 * must agree on how units are spelled.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Maps C1StyleLengthUnit values to and from the suffix text that follows the number in a
    /// length, such as "px" or "%".
    /// </summary>
    internal static class C1StyleLengthUnitEx
    {
        /// <summary>
        /// Percentage is the one unit whose text is not its lowercased member name. Every other
        /// unit prints as its enum name in lower case. An instance method wins over an extension
        /// method of the same name, so unit.ToString() inside resolves to Enum.ToString. This
        /// method is reached only by a static call such as C1StyleLengthUnitEx.ToString(Unit).
        /// </summary>
        public static string ToString(this C1StyleLengthUnit unit)
        {
            if (unit == C1StyleLengthUnit.PERCENTAGE)
            {
                return "%";
            }
            else
            {
                return unit.ToString().ToLower();
            }
        }

        /// <summary>
        /// A null, empty or whitespace-only suffix counts as pixels and succeeds, so a bare number
        /// such as "12" parses as 12px in C1StyleLength.TryParse. Other text is matched against the
        /// enum names ignoring case. On failure the out value is PX and the result is false.
        /// </summary>
        public static bool TryParse(string text, out C1StyleLengthUnit unit)
        {
            if (string.IsNullOrWhiteSpace(text) || text == "px")
            {
                unit = C1StyleLengthUnit.PX;
                return true;
            }
            if (text == "%")
            {
                unit = C1StyleLengthUnit.PERCENTAGE;
                return true;
            }

            C1StyleLengthUnit u;
            if (Enum.TryParse<C1StyleLengthUnit>(text, ignoreCase: true, out u))
            {
                unit = u;
                return true;
            }
            else
            {
                unit = C1StyleLengthUnit.PX;
                return false;
            }
        }
    }


    /// <summary>
    /// Represents a value keyword ($auto, $min-content, $max-content and $inherit) or a number with a unit.
    /// </summary>
    /// <remarks>
    /// In addition to numeric lengths, this structure provides 4 special values represented by keywords -
    /// $auto, $min-content, $max-content and $inherit.
    /// </remarks>
    public struct C1StyleLength
    {
        /// <summary>
        /// "auto" length.
        /// </summary>
        public static C1StyleLength Auto { get; private set; } = new C1StyleLength(C1StyleLengthKind.Auto);

        /// <summary>
        /// "min-content" length.
        /// </summary>
        public static C1StyleLength MinContent { get; private set; } = new C1StyleLength(C1StyleLengthKind.MinContent);

        /// <summary>
        /// "max-content" length.
        /// </summary>
        public static C1StyleLength MaxContent { get; private set; } = new C1StyleLength(C1StyleLengthKind.MaxContent);

        /// <summary>
        /// Length that occupies the entire available parent content area.
        /// </summary>
        public static C1StyleLength FitParent { get; private set; } = new C1StyleLength(100, C1StyleLengthUnit.PERCENTAGE);

        /// <summary>
        /// "inherited" length.
        /// </summary>
        public static C1StyleLength Inherit { get; internal set; } = new C1StyleLength(C1StyleLengthKind.Inherit);

        /// <summary>
        /// Keyword lengths carry Value 1 and Unit PX whatever their kind, so only Kind tells them
        /// apart. Equality compares all three fields, which makes two keyword lengths equal exactly
        /// when their kinds match.
        /// </summary>
        private C1StyleLength(C1StyleLengthKind kind)
        {
            Kind = kind;
            Value = 1;
            Unit = C1StyleLengthUnit.PX;
        }

        /// <summary>
        /// Numeric lengths default to pixels, and the implicit conversion from double builds them
        /// this way, so 12 becomes 12px.
        /// </summary>
        public C1StyleLength(double value, C1StyleLengthUnit unit = C1StyleLengthUnit.PX)
        {
            Kind = C1StyleLengthKind.Length;
            Value = value;
            Unit = unit;
        }

        public C1StyleLengthKind Kind { get; }
        public C1StyleLengthUnit Unit { get; }
        public double Value { get; }
        /// <summary>
        /// True only for plain pixel lengths. Keyword lengths also carry PX, but the Kind check
        /// excludes them.
        /// </summary>
        public bool IsAbsolute { get { return Kind == C1StyleLengthKind.Length && Unit == C1StyleLengthUnit.PX; } }

        /// <summary>
        /// Tries to parse a length from its string representation.
        /// </summary>
        public static bool TryParse(string text, out C1StyleLength length)
        {
            // Null, empty or whitespace input fails with a default struct rather than any of the
            // keyword lengths.
            if (string.IsNullOrWhiteSpace(text))
            {
                length = default(C1StyleLength);
                return false;
            }

            // Trimming happens before the keyword checks, so " auto " matches. The keyword
            // comparisons are case-sensitive, so "Auto" falls through to number scanning, finds no
            // leading digits, and fails.
            text = text.Trim();

            // auto
            if (text == "auto")
            {
                length = Auto;
                return true;
            }
            if (text == "min-content")
            {
                length = MinContent;
                return true;
            }
            if (text == "max-content")
            {
                length = MaxContent;
                return true;
            }
            if (text == "inherit")
            {
                length = Inherit;
                return true;
            }

            // Takes the leading run of digits, dots and minus signs as the number; the rest is the
            // unit suffix. For "12.5%" the run is "12.5" and the suffix is "%", giving 12.5
            // PERCENTAGE.
            int idx = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (!char.IsDigit(c) && c != '.' && c != '-')
                {
                    break;
                }
                idx++;
            }

            // The suffix is everything after the run, including any space, so "10 px" yields the
            // suffix " px". If the unit parser rejects that suffix, the pixel fallback below still
            // gives 10px.
            string valueString = text.Substring(0, idx);
            string unitString = text.Substring(valueString.Length);
            double value;
            // The number is read with the invariant culture, so the decimal separator is a dot
            // whatever the current culture. A run that is not a valid number makes the whole parse
            // fail. Examples are "-", "1.2.3", or the empty run left by text such as "px".
            if (double.TryParse(valueString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                C1StyleLengthUnit unit;
                // An unrecognized suffix does not fail the parse. The number is kept and the unit
                // falls back to pixels, so "12foo" succeeds as 12px.
                if (C1StyleLengthUnitEx.TryParse(unitString, out unit))
                {
                    length = new C1StyleLength(value, unit);
                }
                else
                {
                    length = new C1StyleLength(value, C1StyleLengthUnit.PX);
                }
                return true;
            }

            length = default(C1StyleLength);
            return false;
        }

        /// <summary>
        /// Nullable wrapper over TryParse, where null stands for any text that TryParse rejects.
        /// </summary>
        public static C1StyleLength? Parse(string text)
        {
            C1StyleLength length;
            if (TryParse(text, out length))
            {
                return length;
            }
            return null;
        }

        /// <summary>
        /// Lets a plain number be used where a length is expected; the number is taken as pixels.
        /// </summary>
        public static implicit operator C1StyleLength(double lengthValue)
        {
            return new C1StyleLength(lengthValue);
        }

        /// <summary>
        /// The result is whatever TryParse writes to its out argument, so a recognized string gives
        /// its parsed length.
        /// </summary>
        public static implicit operator C1StyleLength(string lengthString)
        {
            C1StyleLength length = new C1StyleLength(C1StyleLengthKind.Auto);
            TryParse(lengthString, out length);
            return length;
        }

        /// <summary>
        /// Compares Kind, Unit and Value. Two lengths with the same number but different units,
        /// such as 10px and 10%, are unequal.
        /// </summary>
        public static bool operator ==(C1StyleLength c1, C1StyleLength c2)
        {
            if (object.ReferenceEquals(c1, c2))
            {
                return true;
            }
            if (((object)c1 == null) || ((object)c2 == null))
            {
                return false;
            }
            return c1.Kind == c2.Kind && c1.Unit == c2.Unit && c1.Value == c2.Value;
        }

        public static bool operator !=(C1StyleLength c1, C1StyleLength c2)
        {
            return !(c1 == c2);
        }

        /// <summary>
        /// Same field-by-field comparison as ==, applied to boxed values. Any object that is not a
        /// C1StyleLength is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is C1StyleLength)
            {
                C1StyleLength c = (C1StyleLength)obj;
                return c.Kind == this.Kind && c.Unit == this.Unit && c.Value == this.Value;
            }
            return false;
        }

        /// <summary>
        /// XOR of the three field hashes. Equal lengths share all three fields, so their hashes
        /// match.
        /// </summary>
        public override int GetHashCode()
        {
            return Kind.GetHashCode() ^ Unit.GetHashCode() ^ Value.GetHashCode();
        }

        /// <summary>
        /// Keywords print as their CSS keyword whatever Value and Unit hold, which lets TryParse
        /// read them back. Numbers print with the invariant culture followed by the unit suffix, so
        /// 12.5 PERCENTAGE gives "12.5%".
        /// </summary>
        public override string ToString()
        {
            if (Kind == C1StyleLengthKind.Auto)
            {
                return "auto";
            }
            if (Kind == C1StyleLengthKind.MinContent)
            {
                return "min-content";
            }
            if (Kind == C1StyleLengthKind.MaxContent)
            {
                return "max-content";
            }
            if (Kind == C1StyleLengthKind.Inherit)
            {
                return "inherit";
            }

            // Zero prints as a bare "0" with no unit, so 0% and 0px both give "0". TryParse reads
            // that text back as 0px.
            if (Value == 0)
            {
                return "0";
            }
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + C1StyleLengthUnitEx.ToString(Unit);
        }
    }

    #region C1 Style Enum Extensions

    /// <summary>
    /// C1 display style enum string representation extensions.
    /// </summary>
    internal static class C1StyleDisplayEx
    {
        /// <summary>
        /// C1 display style enum string representation extension method.
        /// </summary>
        public static string ToString(this C1StyleDisplay? display)
        {
            // A missing value maps to null rather than to a string. Nullable<T> has its own
            // instance ToString, so a call written as display.ToString() binds to that one, and
            // this overload has to be called in static form.
            if (!display.HasValue)
            {
                return null;
            }
            return ToString(display.Value);
        }

        /// <summary>
        /// C1 display style enum string representation extension method.
        /// </summary>
        public static string ToString(this C1StyleDisplay display)
        {
            // Each listed member maps to its hyphenated lowercase CSS keyword. A value outside the
            // listed members, such as an integer cast to the enum, maps to the empty string.
            switch (display)
            {
                case C1StyleDisplay.Inline:
                    return "inline";
                case C1StyleDisplay.Block:
                    return "block";
                case C1StyleDisplay.Contents:
                    return "contents";
                case C1StyleDisplay.Flex:
                    return "flex";
                case C1StyleDisplay.Grid:
                    return "grid";
                case C1StyleDisplay.InlineBlock:
                    return "inline-block";
                case C1StyleDisplay.InlineFlex:
                    return "inline-flex";
                case C1StyleDisplay.InlineGrid:
                    return "inline-grid";
                case C1StyleDisplay.InlineTable:
                    return "inline-table";
                case C1StyleDisplay.ListItem:
                    return "list-item";
                case C1StyleDisplay.RunIn:
                    return "run-in";
                case C1StyleDisplay.Table:
                    return "table";
                case C1StyleDisplay.TableCaption:
                    return "table-caption";
                case C1StyleDisplay.TableColumnGroup:
                    return "table-column-group";
                case C1StyleDisplay.TableHeaderGroup:
                    return "table-header-group";
                case C1StyleDisplay.TableFooterGroup:
                    return "table-footer-group";
                case C1StyleDisplay.TableRowGroup:
                    return "table-row-group";
                case C1StyleDisplay.TableCell:
                    return "table-cell";
                case C1StyleDisplay.TableColumn:
                    return "table-column";
                case C1StyleDisplay.TableRow:
                    return "table-row";
                case C1StyleDisplay.None:
                    return "none";
            }
            return "";
        }

        /// <summary>
        /// Tries to convert a string display style to a C1StyleDisplay enum value.
        /// </summary>
        public static bool TryParse(string text, out C1StyleDisplay display)
        {
            // Matching is exact and case-sensitive, with no trimming, so "Block" and " block"
            // fail, and null text matches no case. The accepted strings are the ones ToString
            // produces, so every listed member converts to text and back to the same value.
            switch (text)
            {
                case "inline":
                    display = C1StyleDisplay.Inline;
                    return true;
                case "block":
                    display = C1StyleDisplay.Block;
                    return true;
                case "contents":
                    display = C1StyleDisplay.Contents;
                    return true;
                case "flex":
                    display = C1StyleDisplay.Flex;
                    return true;
                case "grid":
                    display = C1StyleDisplay.Grid;
                    return true;
                case "inline-block":
                    display = C1StyleDisplay.InlineBlock;
                    return true;
                case "inline-flex":
                    display = C1StyleDisplay.InlineFlex;
                    return true;
                case "inline-grid":
                    display = C1StyleDisplay.InlineGrid;
                    return true;
                case "inline-table":
                    display = C1StyleDisplay.InlineTable;
                    return true;
                case "list-item":
                    display = C1StyleDisplay.ListItem;
                    return true;
                case "run-in":
                    display = C1StyleDisplay.RunIn;
                    return true;
                case "table":
                    display = C1StyleDisplay.Table;
                    return true;
                case "table-caption":
                    display = C1StyleDisplay.TableCaption;
                    return true;
                case "table-column-group":
                    display = C1StyleDisplay.TableColumnGroup;
                    return true;
                case "table-header-group":
                    display = C1StyleDisplay.TableHeaderGroup;
                    return true;
                case "table-footer-group":
                    display = C1StyleDisplay.TableFooterGroup;
                    return true;
                case "table-row-group":
                    display = C1StyleDisplay.TableRowGroup;
                    return true;
                case "table-cell":
                    display = C1StyleDisplay.TableCell;
                    return true;
                case "table-column":
                    display = C1StyleDisplay.TableColumn;
                    return true;
                case "table-row":
                    display = C1StyleDisplay.TableRow;
                    return true;
                case "none":
                    display = C1StyleDisplay.None;
                    return true;
            }
            // On failure the out value is Inline and the result is false. Callers tell failure
            // apart from a real Inline by the return value, or by using Parse.
            display = C1StyleDisplay.Inline;
            return false;
        }

        /// <summary>
        /// Converts a string display style to a C1StyleDisplay enum? value.
        /// </summary>
        public static C1StyleDisplay? Parse(string text)
        {
            // Returns null for text that TryParse rejects, so a caller can treat an unparsable
            // display value as unset.
            C1StyleDisplay display;
            if (TryParse(text, out display))
            {
                return display;
            }
            return null;
        }
    }

    /// <summary>
    /// C1 position style enum string representation extensions.
    /// </summary>
    internal static class C1StylePositionEx
    {
        /// <summary>
        /// Null for a missing value; otherwise this delegates to the non-nullable overload below.
        /// </summary>
        public static string ToString(this C1StylePosition? position)
        {
            if (!position.HasValue)
            {
                return null;
            }
            return ToString(position.Value);
        }

        /// <summary>
        /// The CSS keyword is simply the enum member name in lower case.
        /// </summary>
        public static string ToString(this C1StylePosition position)
        {
            return position.ToString().ToLower();
        }

        /// <summary>
        /// Parsing ignores case, so a differently cased name still succeeds, unlike the
        /// switch-based parsers in this file. Enum.TryParse also accepts numeric strings, so text
        /// such as "1" succeeds with whatever value that number casts to.
        /// </summary>
        public static bool TryParse(string text, out C1StylePosition position)
        {
            C1StylePosition result;
            if (Enum.TryParse<C1StylePosition>(text, true, out result))
            {
                position = result;
                return true;
            }
            else
            {
                // On failure the out value is Static and the result is false.
                position = C1StylePosition.Static;
                return false;
            }
        }

        /// <summary>
        /// Null when TryParse fails.
        /// </summary>
        public static C1StylePosition? Parse(string text)
        {
            C1StylePosition position;
            if (TryParse(text, out position))
            {
                return position;
            }
            return null;
        }
    }

    /// <summary>
    /// C1 justify content style enum string representation extensions.
    /// </summary>
    internal static class C1StyleJustifyContentEx
    {
        /// <summary>
        /// Null for a missing value; otherwise this delegates to the non-nullable overload.
        /// </summary>
        public static string ToString(this C1StyleJustifyContent? justifyContent)
        {
            if (!justifyContent.HasValue)
            {
                return null;
            }
            return ToString(justifyContent.Value);
        }

        public static string ToString(this C1StyleJustifyContent justifyContent)
        {
            // Only the five listed members have text; any other value maps to "".
            switch (justifyContent)
            {
                case C1StyleJustifyContent.FlexStart:
                    return "flex-start";
                case C1StyleJustifyContent.FlexEnd:
                    return "flex-end";
                case C1StyleJustifyContent.Center:
                    return "center";
                case C1StyleJustifyContent.SpaceBetween:
                    return "space-between";
                case C1StyleJustifyContent.SpaceAround:
                    return "space-around";
            }
            return "";
        }

        public static bool TryParse(string text, out C1StyleJustifyContent justifyContent)
        {
            // Exact, case-sensitive match against the same strings ToString produces. Failure
            // leaves FlexStart and returns false.
            switch (text)
            {
                case "flex-start":
                    justifyContent = C1StyleJustifyContent.FlexStart;
                    return true;
                case "flex-end":
                    justifyContent = C1StyleJustifyContent.FlexEnd;
                    return true;
                case "center":
                    justifyContent = C1StyleJustifyContent.Center;
                    return true;
                case "space-between":
                    justifyContent = C1StyleJustifyContent.SpaceBetween;
                    return true;
                case "space-around":
                    justifyContent = C1StyleJustifyContent.SpaceAround;
                    return true;
            }
            justifyContent = C1StyleJustifyContent.FlexStart;
            return false;
        }

        /// <summary>
        /// Null when TryParse rejects the text.
        /// </summary>
        public static C1StyleJustifyContent? Parse(string text)
        {
            C1StyleJustifyContent justifyContent;
            if (TryParse(text, out justifyContent))
            {
                return justifyContent;
            }
            return null;
        }
    }

    /// <summary>
    /// Keyword conversions for C1StyleAlignItems, shaped like the justify-content pair but adding
    /// stretch, baseline, initial and inherit.
    /// </summary>
    internal static class C1StyleAlignItemsEx
    {
        public static string ToString(this C1StyleAlignItems? alignItems)
        {
            if (!alignItems.HasValue)
            {
                return null;
            }
            return ToString(alignItems.Value);
        }

        public static string ToString(this C1StyleAlignItems alignItems)
        {
            // Unlisted values map to the empty string.
            switch (alignItems)
            {
                case C1StyleAlignItems.FlexStart:
                    return "flex-start";
                case C1StyleAlignItems.FlexEnd:
                    return "flex-end";
                case C1StyleAlignItems.Center:
                    return "center";
                case C1StyleAlignItems.Stretch:
                    return "stretch";
                case C1StyleAlignItems.Baseline:
                    return "baseline";
                case C1StyleAlignItems.Initial:
                    return "initial";
                case C1StyleAlignItems.Inherit:
                    return "inherit";
            }
            return "";
        }

        /// <summary>
        /// Exact, case-sensitive match. Failure sets Stretch and returns false; the justify-content
        /// parser falls back to FlexStart instead.
        /// </summary>
        public static bool TryParse(string text, out C1StyleAlignItems justifyContent)
        {
            switch (text)
            {
                case "flex-start":
                    justifyContent = C1StyleAlignItems.FlexStart;
                    return true;
                case "flex-end":
                    justifyContent = C1StyleAlignItems.FlexEnd;
                    return true;
                case "center":
                    justifyContent = C1StyleAlignItems.Center;
                    return true;
                case "stretch":
                    justifyContent = C1StyleAlignItems.Stretch;
                    return true;
                case "baseline":
                    justifyContent = C1StyleAlignItems.Baseline;
                    return true;
                case "initial":
                    justifyContent = C1StyleAlignItems.Initial;
                    return true;
                case "inherit":
                    justifyContent = C1StyleAlignItems.Inherit;
                    return true;
            }
            justifyContent = C1StyleAlignItems.Stretch;
            return false;
        }

        /// <summary>
        /// Null when TryParse fails.
        /// </summary>
        public static C1StyleAlignItems? Parse(string text)
        {
            C1StyleAlignItems alignItems;
            if (TryParse(text, out alignItems))
            {
                return alignItems;
            }
            return null;
        }
    }

    /// <summary>
    /// Text-align conversions built on the enum names: output is the lowercased name, and input
    /// uses case-insensitive Enum.TryParse.
    /// </summary>
    internal static class C1StyleTextAlignEx
    {
        public static string ToString(this C1StyleTextAlign? textAlign)
        {
            if (!textAlign.HasValue)
            {
                return null;
            }
            return ToString(textAlign.Value);
        }

        public static string ToString(this C1StyleTextAlign textAlign)
        {
            return textAlign.ToString().ToLower();
        }

        /// <summary>
        /// On failure the out value is Left and the result is false. As with position, numeric
        /// strings are accepted by Enum.TryParse.
        /// </summary>
        public static bool TryParse(string text, out C1StyleTextAlign textAlign)
        {
            C1StyleTextAlign result;
            if (Enum.TryParse<C1StyleTextAlign>(text, true, out result))
            {
                textAlign = result;
                return true;
            }
            else
            {
                textAlign = C1StyleTextAlign.Left;
                return false;
            }
        }

        /// <summary>
        /// Null when TryParse fails.
        /// </summary>
        public static C1StyleTextAlign? Parse(string text)
        {
            C1StyleTextAlign textAlign;
            if (TryParse(text, out textAlign))
            {
                return textAlign;
            }
            return null;
        }
    }

    /// <summary>
    /// Vertical-align keyword conversions. The member BaseLine is written and read as "baseline",
    /// and TextTop and TextBottom as hyphenated words.
    /// </summary>
    internal static class C1StyleVerticalAlignEx
    {
        public static string ToString(this C1StyleVerticalAlign? verticalAlign)
        {
            if (!verticalAlign.HasValue)
            {
                return null;
            }
            return ToString(verticalAlign.Value);
        }

        public static string ToString(this C1StyleVerticalAlign verticalAlign)
        {
            switch (verticalAlign)
            {
                case C1StyleVerticalAlign.BaseLine:
                    return "baseline";
                case C1StyleVerticalAlign.Top:
                    return "top";
                case C1StyleVerticalAlign.Bottom:
                    return "bottom";
                case C1StyleVerticalAlign.Middle:
                    return "middle";
                case C1StyleVerticalAlign.TextTop:
                    return "text-top";
                case C1StyleVerticalAlign.TextBottom:
                    return "text-bottom";
                case C1StyleVerticalAlign.Sub:
                    return "sub";
                case C1StyleVerticalAlign.Super:
                    return "super";
                case C1StyleVerticalAlign.Length:
                    return "length";
            }
            return "base-line";
        }

        public static bool TryParse(string text, out C1StyleVerticalAlign verticalAlign)
        {
            // Exact, case-sensitive match. "length" is accepted as a keyword and maps to Length.
            // Failure gives BaseLine and false.
            switch (text)
            {
                case "baseline":
                    verticalAlign = C1StyleVerticalAlign.BaseLine;
                    return true;
                case "top":
                    verticalAlign = C1StyleVerticalAlign.Top;
                    return true;
                case "bottom":
                    verticalAlign = C1StyleVerticalAlign.Bottom;
                    return true;
                case "middle":
                    verticalAlign = C1StyleVerticalAlign.Middle;
                    return true;
                case "text-top":
                    verticalAlign = C1StyleVerticalAlign.TextTop;
                    return true;
                case "text-bottom":
                    verticalAlign = C1StyleVerticalAlign.TextBottom;
                    return true;
                case "sub":
                    verticalAlign = C1StyleVerticalAlign.Sub;
                    return true;
                case "super":
                    verticalAlign = C1StyleVerticalAlign.Super;
                    return true;
                case "length":
                    verticalAlign = C1StyleVerticalAlign.Length;
                    return true;
            }
            verticalAlign = C1StyleVerticalAlign.BaseLine;
            return false;
        }
        /// <summary>
        /// Null when TryParse fails.
        /// </summary>
        public static C1StyleVerticalAlign? Parse(string text)
        {
            C1StyleVerticalAlign verticalAlign;
            if (TryParse(text, out verticalAlign))
            {
                return verticalAlign;
            }
            return null;
        }
    }

    /// <summary>
    /// Border-style conversions that follow the enum names: lowercased output and case-insensitive
    /// input.
    /// </summary>
    internal static class C1StyleBorderStyleEx
    {
        public static string ToString(this C1StyleBorderStyle? borderStyle)
        {
            if (!borderStyle.HasValue)
            {
                return null;
            }
            return ToString(borderStyle.Value);
        }

        public static string ToString(this C1StyleBorderStyle borderStyle)
        {
            return borderStyle.ToString().ToLower();
        }

        public static bool TryParse(string text, out C1StyleBorderStyle borderStyle)
        {
            C1StyleBorderStyle result;
            // On failure the out value is None and the result is false; numeric strings are
            // accepted through Enum.TryParse.
            if (Enum.TryParse<C1StyleBorderStyle>(text, true, out result))
            {
                borderStyle = result;
                return true;
            }
            else
            {
                borderStyle = C1StyleBorderStyle.None;
                return false;
            }
        }

        /// <summary>
        /// Null when TryParse fails.
        /// </summary>
        public static C1StyleBorderStyle? Parse(string text)
        {
            C1StyleBorderStyle borderStyle;
            if (TryParse(text, out borderStyle))
            {
                return borderStyle;
            }
            return null;
        }
    }

    /// <summary>
    /// CSS grid span.
    /// </summary>
    public struct C1StyleGridSpan
    {
        /// <summary>
        /// Index is the grid line the item starts at, and Span is the number of tracks it covers.
        /// </summary>
        public C1StyleGridSpan(int index, int span)
        {
            Index = index;
            Span = span;
        }

        public int Index { get; }
        public int Span { get; }

        /// <summary>
        /// An integer becomes a one-track span starting at that index, so 3 prints back as "3".
        /// </summary>
        public static implicit operator C1StyleGridSpan(int index)
        {
            return new C1StyleGridSpan(index, 1);
        }

        /// <summary>
        /// The result is whatever TryParse writes to its out argument.
        /// </summary>
        public static implicit operator C1StyleGridSpan(string spanString)
        {
            C1StyleGridSpan span = new C1StyleGridSpan(0, 1);
            TryParse(spanString, out span);
            return span;
        }

        /// <summary>
        /// Splits on "/" and drops empty pieces; the first piece must be an integer index. If the
        /// second piece contains "span", the count is the number after that word. Otherwise the
        /// second piece is read as an end index and the count is end minus start. Both "2 / span 3"
        /// and "2 / 5" yield index 2, span 3. int.TryParse allows surrounding spaces, so the pieces
        /// need no trimming.
        /// </summary>
        public static bool TryParse(string text, out C1StyleGridSpan span)
        {
            var items = text.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
            int index;
            if (items.Length > 0 && int.TryParse(items[0], out index))
            {
                int count = 1;
                if (items.Length > 1)
                {
                    var str = items[1];
                    int idx = str.IndexOf("span");
                    if (idx >= 0)
                    {
                        // When the text after "span" is not a number, int.TryParse writes 0 into
                        // count. So "2 / span x" yields a span of 0 rather than 1.
                        int.TryParse(str.Substring(idx + 4), out count);
                    }
                    else
                    {
                        int end;
                        if (int.TryParse(str, out end))
                        {
                            count = end - index;
                        }
                    }
                }
                // Pieces beyond the second are ignored. A non-numeric second piece without "span"
                // leaves the count at 1.
                span = new C1StyleGridSpan(index, count);
                return true;
            }
            else
            {
                // A missing or non-numeric first piece fails with the default struct, which has
                // index 0 and span 0.
                span = default(C1StyleGridSpan);
            }

            return false;
        }

        public static C1StyleGridSpan? Parse(string text)
        {
            C1StyleGridSpan span;
            if (TryParse(text, out span))
            {
                return span;
            }

            return null;
        }

        /// <summary>
        /// Equal when both index and span match.
        /// </summary>
        public static bool operator ==(C1StyleGridSpan c1, C1StyleGridSpan c2)
        {
            if (object.ReferenceEquals(c1, c2))
            {
                return true;
            }
            if (((object)c1 == null) || ((object)c2 == null))
            {
                return false;
            }
            return c1.Index == c2.Index && c1.Span == c2.Span;
        }

        public static bool operator !=(C1StyleGridSpan c1, C1StyleGridSpan c2)
        {
            return !(c1 == c2);
        }

        public override bool Equals(object obj)
        {
            if (obj is C1StyleGridSpan)
            {
                C1StyleGridSpan c = (C1StyleGridSpan)obj;
                return c.Index == this.Index && c.Span == this.Span;
            }
            return false;
        }

        /// <summary>
        /// XOR of both hashes. (1, 2) and (2, 1) share a hash, but equality still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return Index.GetHashCode() ^ Span.GetHashCode();
        }

        /// <summary>
        /// Writes the form TryParse reads: a bare index for a one-track span, otherwise "index /
        /// span count", so (2, 3) gives "2 / span 3".
        /// </summary>
        public override string ToString()
        {
            if (Span == 1)
            {
                return Index.ToString();
            }
            return $"{Index} / span {Span}";
        }
    }

    /// <summary>
    /// CSS grid area.
    /// </summary>
    public struct C1StyleGridArea
    {
        /// <summary>
        /// A numbered area whose spans default to one track each. ItemName stays null, and that is
        /// how the other members tell a numbered area from a named one.
        /// </summary>
        public C1StyleGridArea(int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Row = row;
            Column = column;
            RowSpan = rowSpan;
            ColumnSpan = columnSpan;
            ItemName = null;
        }

        /// <summary>
        /// A named area. Row, column and spans are set to 1. ToString and GetHashCode ignore them
        /// while a name is present, but == still compares them.
        /// </summary>
        public C1StyleGridArea(string itemName)
        {
            Row = 1;
            Column = 1;
            RowSpan = 1;
            ColumnSpan = 1;
            ItemName = itemName;
        }

        public int Row { get; }

        public int Column { get; }

        public int RowSpan { get; }

        public int ColumnSpan { get; }

        public string ItemName { get; }

        /// <summary>
        /// new C1StyleGridArea() here is the all-zero struct with no name; the result is whatever
        /// TryParse writes.
        /// </summary>
        public static implicit operator C1StyleGridArea(string areaString)
        {
            C1StyleGridArea area;
            area = new C1StyleGridArea();
            TryParse(areaString, out area);
            return area;
        }

        /// <summary>
        /// Splits on "/" and drops empty pieces. A single piece is taken as an area name without
        /// trying it as a number, so "3" becomes a named area "3". Two or more pieces need an
        /// integer row and column first. Spans are read only when there are exactly four pieces, so
        /// "1 / 2 / span 2" keeps both spans at 1.
        /// </summary>
        public static bool TryParse(string text, out C1StyleGridArea span)
        {
            var items = text.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length > 0)
            {
                if (items.Length == 1)
                {
                    span = new C1StyleGridArea(items[0]);
                    return true;
                }
                int rowIndex, colIndex;
                if (int.TryParse(items[0], out rowIndex) && int.TryParse(items[1], out colIndex))
                {
                    int rowCount = 1;
                    int colCount = 1;
                    // "1 / 2 / span 2 / span 3" gives row 1, column 2, row span 2 and column span
                    // 3. A third or fourth piece without "span" leaves that span at 1. A piece
                    // with "span" but no number after it sets that span to 0, since int.TryParse
                    // writes 0 on failure.
                    if (items.Length == 4)
                    {
                        var str = items[2];
                        int idx = str.IndexOf("span");
                        if (idx >= 0)
                        {
                            int.TryParse(str.Substring(idx + 4), out rowCount);
                        }

                        str = items[3];
                        idx = str.IndexOf("span");
                        if (idx >= 0)
                        {
                            int.TryParse(str.Substring(idx + 4), out colCount);
                        }
                    }
                    span = new C1StyleGridArea(rowIndex, colIndex, rowCount, colCount);
                    return true;
                }
            }
            // Reached for input with no pieces, such as "" or "/", or when the row or column is
            // not an integer.
            span = default(C1StyleGridArea);

            return false;
        }

        public static C1StyleGridArea? Parse(string text)
        {
            C1StyleGridArea span;
            if (TryParse(text, out span))
            {
                return span;
            }

            return null;
        }

        /// <summary>
        /// Equality covers all five values; ItemName is compared by string value.
        /// </summary>
        public static bool operator ==(C1StyleGridArea c1, C1StyleGridArea c2)
        {
            if (object.ReferenceEquals(c1, c2))
            {
                return true;
            }
            if (((object)c1 == null) || ((object)c2 == null))
            {
                return false;
            }
            return c1.Row == c2.Row && c1.Column == c2.Column && c1.RowSpan == c2.RowSpan
                && c1.ColumnSpan == c2.ColumnSpan && c1.ItemName == c2.ItemName;
        }

        public static bool operator !=(C1StyleGridArea c1, C1StyleGridArea c2)
        {
            return !(c1 == c2);
        }

        /// <summary>
        /// Delegates to ==, so a boxed comparison follows the same five-value rule.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is C1StyleGridArea && (C1StyleGridArea)obj == this;
        }

        /// <summary>
        /// Named areas hash by name only. Two equal areas have the same name, or both have none, so
        /// their hashes still agree.
        /// </summary>
        public override int GetHashCode()
        {
            if (ItemName != null)
            {
                return ItemName.GetHashCode();
            }
            return Row.GetHashCode() ^ Column.GetHashCode() ^ RowSpan.GetHashCode() ^ ColumnSpan.GetHashCode();
        }

        /// <summary>
        /// A name takes priority over the numbers. When either span differs from 1, both spans are
        /// written, giving the four-piece form TryParse needs to read spans back. For example, (1,
        /// 2, 1, 3) gives "1 / 2 / span 1 / span 3".
        /// </summary>
        public override string ToString()
        {
            if (ItemName != null)
            {
                return ItemName;
            }
            else if (ColumnSpan != 1 || RowSpan != 1)
            {
                return $"{Row} / {Column} / span {RowSpan} / span {ColumnSpan}";
            }
            else
            {
                return $"{Row} / {Column}";
            }
        }
    }

    /// <summary>
    /// White-space keyword conversions using the exact-match pattern, with hyphenated output for
    /// PreLine and PreWrap and "nowrap" without a hyphen.
    /// </summary>
    internal static class C1StyleWhiteSpaceEx
    {
        public static string ToString(this C1StyleWhiteSpace? wordWrap)
        {
            if (!wordWrap.HasValue)
            {
                return null;
            }
            return ToString(wordWrap.Value);
        }

        public static string ToString(this C1StyleWhiteSpace wordWrap)
        {
            // Unlisted values map to the empty string.
            switch (wordWrap)
            {
                case C1StyleWhiteSpace.Normal:
                    return "normal";
                case C1StyleWhiteSpace.NoWrap:
                    return "nowrap";
                case C1StyleWhiteSpace.Pre:
                    return "pre";
                case C1StyleWhiteSpace.PreLine:
                    return "pre-line";
                case C1StyleWhiteSpace.PreWrap:
                    return "pre-wrap";
            }
            return "";
        }

        public static bool TryParse(string text, out C1StyleWhiteSpace wordWrap)
        {
            // Exact, case-sensitive match against the strings ToString produces. Failure yields
            // Normal and false.
            switch (text)
            {
                case "normal":
                    wordWrap = C1StyleWhiteSpace.Normal;
                    return true;
                case "nowrap":
                    wordWrap = C1StyleWhiteSpace.NoWrap;
                    return true;
                case "pre":
                    wordWrap = C1StyleWhiteSpace.Pre;
                    return true;
                case "pre-line":
                    wordWrap = C1StyleWhiteSpace.PreLine;
                    return true;
                case "pre-wrap":
                    wordWrap = C1StyleWhiteSpace.PreWrap;
                    return true;
            }
            wordWrap = C1StyleWhiteSpace.Normal;
            return false;
        }

        /// <summary>
        /// Null when TryParse fails.
        /// </summary>
        public static C1StyleWhiteSpace? Parse(string text)
        {
            C1StyleWhiteSpace wordWrap;
            if (TryParse(text, out wordWrap))
            {
                return wordWrap;
            }
            return null;
        }
    }

    /// <summary>
    /// Named font-size keyword conversions, covering the absolute sizes from xx-small to xx-large,
    /// the relative smaller and larger, and inherit and initial.
    /// </summary>
    internal static class C1StyleFontSizeKindEx
    {
        public static string ToString(this C1StyleFontSizeKind? fontSize)
        {
            if (!fontSize.HasValue)
            {
                return null;
            }
            return ToString(fontSize.Value);
        }

        public static string ToString(this C1StyleFontSizeKind fontSize)
        {
            // Unlisted values map to the empty string.
            switch (fontSize)
            {
                case C1StyleFontSizeKind.Medium:
                    return "medium";
                case C1StyleFontSizeKind.Small:
                    return "small";
                case C1StyleFontSizeKind.XSmall:
                    return "x-small";
                case C1StyleFontSizeKind.XXSmall:
                    return "xx-small";
                case C1StyleFontSizeKind.Large:
                    return "large";
                case C1StyleFontSizeKind.XLarge:
                    return "x-large";
                case C1StyleFontSizeKind.XXLarge:
                    return "xx-large";
                case C1StyleFontSizeKind.Smaller:
                    return "smaller";
                case C1StyleFontSizeKind.Larger:
                    return "larger";
                case C1StyleFontSizeKind.Inherit:
                    return "inherit";
                case C1StyleFontSizeKind.Initial:
                    return "initial";
            }
            return "";
        }

        /// <summary>
        /// Exact, case-sensitive match. Failure yields Initial and false, so a real "initial" is
        /// told apart only by the return value.
        /// </summary>
        public static bool TryParse(string text, out C1StyleFontSizeKind fontSizeKind)
        {
            switch (text)
            {
                case "medium":
                    fontSizeKind = C1StyleFontSizeKind.Medium;
                    return true;
                case "small":
                    fontSizeKind = C1StyleFontSizeKind.Small;
                    return true;
                case "x-small":
                    fontSizeKind = C1StyleFontSizeKind.XSmall;
                    return true;
                case "xx-small":
                    fontSizeKind = C1StyleFontSizeKind.XXSmall;
                    return true;
                case "large":
                    fontSizeKind = C1StyleFontSizeKind.Large;
                    return true;
                case "x-large":
                    fontSizeKind = C1StyleFontSizeKind.XLarge;
                    return true;
                case "xx-large":
                    fontSizeKind = C1StyleFontSizeKind.XXLarge;
                    return true;
                case "smaller":
                    fontSizeKind = C1StyleFontSizeKind.Smaller;
                    return true;
                case "larger":
                    fontSizeKind = C1StyleFontSizeKind.Larger;
                    return true;
                case "inherit":
                    fontSizeKind = C1StyleFontSizeKind.Inherit;
                    return true;
                case "initial":
                    fontSizeKind = C1StyleFontSizeKind.Initial;
                    return true;
            }
            fontSizeKind = C1StyleFontSizeKind.Initial;
            return false;
        }

        /// <summary>
        /// Null when TryParse fails.
        /// </summary>
        public static C1StyleFontSizeKind? Parse(string text)
        {
            C1StyleFontSizeKind fontSizeKind;
            if (TryParse(text, out fontSizeKind))
            {
                return fontSizeKind;
            }
            return null;
        }
    }

    #endregion
}
