/*
 * Implements the single-color brush. It serializes its color only when the color is not
 * Transparent, encodes it as one item after the type alias, and turns it into a SolidBrush on
 * request.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeSolidBrush : ThemeBrushBase
    {
        private static readonly Color c_DefColor = Color.Transparent;

        private const string c_propColor = "Color";

        private Color _color = c_DefColor;

        public ThemeSolidBrush()
        {
            // No Implementation
        }

        /// <summary>
        /// Sets the color directly. The parameterless constructor is the one that Clone and the
        /// registered factory use.
        /// </summary>
        public ThemeSolidBrush(Color color)
        {
            _color = color;
        }

        protected override void SerializeReset()
        {
            _color = c_DefColor;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propColor)
            {
                _color = serializer.ReadColor();
            }
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            if (_color != c_DefColor)
            {
                serializer.WriteColorProp(c_propColor, _color);
            }
        }

        private protected override void EncodeValues(ValuesStore store)
        {
            store.Add(Utils.Utils.ColorToString(_color));
        }

        private protected override bool DecodeValues(ValuesStore store)
        {
            // Fails on a missing or unparsable item; the out argument overwrites _color either
            // way.
            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _color))
            {
                return false;
            }

            return true;
        }

        public override void AssignFrom(ThemeBrushBase source)
        {
            ThemeSolidBrush sb = source as ThemeSolidBrush;

            if (sb != null)
            {
                _color = sb._color;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            // No brush is made for an empty color or the named Transparent. A color built from
            // ARGB with zero alpha is not equal to Color.Transparent under Color equality, so it
            // still gets a brush.
            if (_color.IsEmpty || _color == Color.Transparent)
            {
                return null;
            }

            return new SolidBrush(this.Color);
        }

        /// <summary>
        /// GetBrush ignores the rectangle, so the result does not depend on it.
        /// </summary>
        public override bool DependOnRect()
        {
            return false;
        }

        public override int GetHashCode()
        {
            return _color.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ThemeSolidBrush sb = obj as ThemeSolidBrush;

            // Compares by ARGB value, so two colors with the same components match even if only
            // one is named.
            return sb != null && _color.ToArgb() == sb._color.ToArgb();
        }

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
