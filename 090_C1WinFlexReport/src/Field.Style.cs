/*
 * Turns a shape field's border line and background brush into a cached style. Equals and
 * GetHashCode let keys with equal settings find one built style, and BuildStyle applies the line
 * and the fill.
 */
using System;
using System.Drawing;
using C1.Win.Document;
using C1.Win.FlexReport.Rendering;

namespace C1.Win.FlexReport
{
    partial class Field
    {
        private class ShapeStyleKey : StyleKeyBase
        {
            public Line Line;
            public C1Brush Background;

            /// <summary>
            /// A solid brush becomes a plain fill color, and any other brush is set as the fill
            /// brush. First, the key's own fields are replaced with their Clone results, and those
            /// instances are what the style receives.
            /// </summary>
            public override void BuildStyle(Style style)
            {
                Line = (Line)Line.Clone();
                Background = (C1Brush)Background.Clone();

                style.ShapeLine = Line;

                C1SolidBrush solidBrush = Background as C1SolidBrush;
                if (solidBrush != null)
                {
                    style.ShapeFillColor = solidBrush.Color;
                }
                else
                {
                    style.ShapeFillBrush = Background;
                }
            }

            public override bool Equals(object obj)
            {
                ShapeStyleKey other = obj as ShapeStyleKey;
                if (other == null)
                    return false;

                return base.Equals(obj) &&
                    VisualPrimitive.Compare(Line, other.Line) &&
                    VisualPrimitive.Compare(Background, other.Background);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode() ^
                    Line.GetHashCodeInt() ^
                    Background.GetHashCodeInt();
            }
        }
    }
}
