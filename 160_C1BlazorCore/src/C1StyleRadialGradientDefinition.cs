using System;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

namespace C1.Blazor.Core
{
    /// <summary>
    /// C1StyleRadialGradientDefinition parameter that controls the appearance of a radial gradient.
    /// </summary>
    public struct C1StyleRadialGradientDefinition
    {
        /// <summary>
        /// Every part is optional and the pattern is anchored at both ends. The text may hold only
        /// these lowercase keywords, in this order: shape, size, then an optional "at" clause. The
        /// position is either "center" or two non-whitespace tokens separated by exactly one space.
        /// </summary>
        private static Regex RADIAL_DEFINITION_REGEX = new Regex("^\\s*(?<shape>circle|ellipse)?\\s*(?<size>farthest-corner|closest-side|closest-corner|farthest-side)?\\s*(at (?<position>center|(?<positionx>\\S*) (?<positiony>\\S*)))?$", RegexOptions.Compiled);

        /// <summary>
        /// Initializes a new instance of the <see cref="C1StyleRadialGradientDefinition" /> structure.
        /// </summary>
        /// <param name="shape">The shape of the radial shape.</param>
        /// <param name="size">The size of the radial shape.</param>
        /// <param name="positionX">Horizontal position of the radial shape.</param>
        /// <param name="positionY">Vertical position of the radial shape.</param>
        public C1StyleRadialGradientDefinition(C1StyleRadialGradientShape? shape, C1StyleRadialGradientSize? size, C1StyleLength? positionX, C1StyleLength? positionY)
        {
            this.Shape = shape;
            this.Size = size;
            this.PositionX = positionX;
            this.PositionY = positionY;
        }

        /// <summary>
        /// Gets the shape of the radial shape.
        /// </summary>
        public C1StyleRadialGradientShape? Shape { get; }

        /// <summary>
        /// Gets the size of the radial shape.
        /// </summary>
        public C1StyleRadialGradientSize? Size { get; }

        /// <summary>
        /// Gets the horizontal position of the radial shape.
        /// </summary>
        public C1StyleLength? PositionX { get; }

        /// <summary>
        /// Gets the vertical position of the radial shape.
        /// </summary>
        public C1StyleLength? PositionY { get; }

        /// <summary>
        /// Converts a text representation of a radial gradient definition to it equivalent struct representation.
        /// </summary>
        /// <param name="radialDefinitionString">The string representaion of the definition.</param>
        public static implicit operator C1StyleRadialGradientDefinition(string radialDefinitionString)
        {
            C1StyleRadialGradientDefinition result = default;
            // TryParse assigns the out value on every path, so invalid text converts to the
            // default definition without throwing.
            TryParse(radialDefinitionString, out result);

            return result;
        }

        /// <summary>
        /// Converts the string representation of a radial gradient definition to the struct representation.
        /// A return value indicates whether the conversion succeeded or failed.
        /// </summary>
        /// <param name="text">The string representaion of the definition.</param>
        /// <param name="definition">When this method returns, contains the <see cref="C1StyleRadialGradientDefinition" /> equivalent of the radial gradient definition contained in <paramref name="text" />, if the conversion succeeded, or a default value if the conversion failed. The conversion fails if the <paramref name="text" /> parameter is null or <see cref="String.Empty" />. </param>
        /// <returns>true if <paramref name="text" /> was converted successfully; otherwise, false.</returns>
        public static bool TryParse(string text, out C1StyleRadialGradientDefinition definition)
        {
            // Rejected here because every regex group is optional, so empty or blank text would
            // otherwise match and yield an empty definition.
            if (string.IsNullOrWhiteSpace(text))
            {
                definition = default;
                return false;
            }

            Match match = RADIAL_DEFINITION_REGEX.Match(text);
            if (match.Success)
            {
                var shapeGroup = match.Groups["shape"];
                var sizeGroup = match.Groups["size"];

                C1StyleRadialGradientShape? shape = default;
                C1StyleRadialGradientSize? size = default;

                // A missing shape keyword hits the default branch and leaves the shape null.
                switch (shapeGroup.Value)
                {
                    case "ellipse":
                        shape = C1StyleRadialGradientShape.Ellipse;
                        break;

                    case "circle":
                        shape = C1StyleRadialGradientShape.Circle;
                        break;

                    default:
                        break;
                }

                // Same for size: no keyword means null, not a default size.
                switch (sizeGroup.Value)
                {
                    case "farthest-corner":
                        size = C1StyleRadialGradientSize.FarthestCorner;
                        break;

                    case "closest-side":
                        size = C1StyleRadialGradientSize.ClosestSide;
                        break;

                    case "closest-corner":
                        size = C1StyleRadialGradientSize.ClosestCorner;
                        break;

                    case "farthest-side":
                        size = C1StyleRadialGradientSize.FarthestSide;
                        break;

                    default:
                        break;
                }

                C1StyleLength? posX = null;
                C1StyleLength? posY = null;
                var posGroup = match.Groups["position"];
                if (posGroup.Success)
                {
                    if(posGroup.Value == "center")
                    {
                        // "center" is stored as 50% on both axes, the same value ToString writes
                        // for a missing axis.
                        posX = new C1StyleLength(50, C1StyleLengthUnit.PERCENTAGE);
                        posY = new C1StyleLength(50, C1StyleLengthUnit.PERCENTAGE);
                    }
                    else
                    {
                        // Side keywords may come in either order, as in "top left".
                        var swap = match.Groups["positionx"].Value is "top" or "bottom" || match.Groups["positiony"].Value is "left" or "right";
                        var posXGroup = match.Groups[swap ? "positiony" : "positionx"];
                        if (posXGroup.Success)
                        {
                          // A position token that is neither a side keyword nor a valid length
                          // makes the parse fail.
                          if (!TryParsePosition(posXGroup.Value, "left", "right", out var x))
                          {
                              definition = default;
                              return false;
                          }
                            posX = x;
                        }
                        var posYGroup = match.Groups[swap ? "positionx" : "positiony"];
                        if (posYGroup.Success)
                        {
                            if (!TryParsePosition(posYGroup.Value, "top", "bottom", out var y))
                            {
                                definition = default;
                                return false;
                            }
                            posY = y;
                        }
                    }
                }

                // Any match with valid positions counts as success; for example "circle" gives Shape Circle with Size
                // null.
                definition = new C1StyleRadialGradientDefinition(shape, size, posX, posY);
                return true;
            }

            definition = default;
            return false;
        }

        /// <summary>
        /// The side keywords of the axis and "center" give 0%, 100% and 50%; any other token must
        /// be a length.
        /// </summary>
        private static bool TryParsePosition(string text, string start, string end, out C1StyleLength length)
        {
            if (text == start || text == "center" || text == end)
            {
                length = new C1StyleLength(text == start ? 0 : text == end ? 100 : 50, C1StyleLengthUnit.PERCENTAGE);
                return true;
            }
            return C1StyleLength.TryParse(text, out length);
        }

        /// <summary>
        /// Converts the string representation of a radial gradient definition to the struct representation.
        /// </summary>
        /// <param name="text">The string representaion of the definition.</param>
        /// <returns>A struct equivalent of the definition described by the <paramref name="text"/>, or null if it can not be converted.</returns>
        public static C1StyleRadialGradientDefinition? Parse(string text)
        {
            // Returns null rather than throwing on text that TryParse rejects.
            return TryParse(text, out var radial) ? (C1StyleRadialGradientDefinition?)radial : null;
        }

        /// <summary>
        /// Compares 2 radial gradient definitions
        /// </summary>
        /// <param name="c1">Radial Gradient definition 1</param>
        /// <param name="c2">Radial Gradient definition 2</param>
        /// <returns>Boolean value indicating if the radial gradient definitions are equal</returns>
        public static bool operator ==(C1StyleRadialGradientDefinition c1, C1StyleRadialGradientDefinition c2)
        {
            // Shape, Size and both position axes take part in equality.
            return c1.Shape == c2.Shape
                && c1.Size == c2.Size
                && Equals(c1.PositionX, c2.PositionX)
                && Equals(c1.PositionY, c2.PositionY);
        }

        /// <summary>
        /// Determines whether the specified radial gradient definition is not equal to another specified radial gradient definition.
        /// </summary>
        /// <returns>True/False</returns>
        public static bool operator !=(C1StyleRadialGradientDefinition c1, C1StyleRadialGradientDefinition c2)
        {
            return !(c1 == c2);
        }

        /// <summary>
        /// Compares 2 radial gradient definitions
        /// </summary>
        /// <param name="obj">Radial Gradient definition to compare</param>
        /// <returns>Boolean value indicating if the radial gradient definitions are equal</returns>
        public override bool Equals(object obj)
        {
            return obj is C1StyleRadialGradientDefinition other && this == other;
        }

        /// <summary>
        /// Gets the combined GetHashCode value of the struct's properties Shape and Size
        /// </summary>
        /// <returns>Combined Hasde Code of the struct's properties used in the Equals method</returns>
        public override int GetHashCode()
        {
            // Hashes Shape and Size, two of the fields that equality compares.
            return Shape.GetHashCode() ^ Size.GetHashCode();
        }

        /// <summary>
        /// Converts radial gradient definition to string
        /// </summary>
        /// <returns>The string representation of the gradient definition</returns>
        public override string ToString()
        {
            // Parts are joined with single spaces and absent parts are skipped; for example Shape
            // Circle, Size ClosestSide and no position gives "circle closest-side".
            var sb = new StringBuilder();
            
            if(Shape != null)
            {
                // Any non-null shape other than Circle is written as "ellipse".
                sb.Append(Shape == C1StyleRadialGradientShape.Circle ? "circle" : "ellipse");
            }

            if(Size != null)
            {
                if(sb.Length > 0)
                {
                    sb.Append(' ');
                }
                switch (Size)
                {
                    case C1StyleRadialGradientSize.FarthestCorner:
                        sb.Append("farthest-corner");
                    break;
                    case C1StyleRadialGradientSize.ClosestSide:
                        sb.Append("closest-side");
                    break;
                    case C1StyleRadialGradientSize.ClosestCorner:
                        sb.Append("closest-corner");
                    break;
                    case C1StyleRadialGradientSize.FarthestSide:
                        sb.Append("farthest-side");
                    break;
                    default:
                    break;
                }
            }

            if(PositionX != null || PositionY != null)
            {
                if (sb.Length > 0)
                {
                  sb.Append(' ');
                }
                // A null axis is written as 50%, so a position with only X set still yields two
                // values after "at".
                sb.Append($"at {PositionX ?? new C1StyleLength(50, C1StyleLengthUnit.PERCENTAGE)} {PositionY ?? new C1StyleLength(50, C1StyleLengthUnit.PERCENTAGE)}");
            }

            return sb.ToString();
        }
    }    
}
