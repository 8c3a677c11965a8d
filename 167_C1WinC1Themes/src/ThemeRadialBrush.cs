/*
 * Implements the radial gradient brushes. ThemeRadialBrush holds a center point given in percent,
 * and CreateBrush builds a PathGradientBrush along an ellipse around the rectangle. The two-color
 * and multi-color subclasses call the base first in every reset, read, write, encode, decode and
 * copy step, then handle their own fields, so the encoded items start with the center. Each
 * GetBrush returns null for an empty rectangle; otherwise it colors the brush that CreateBrush
 * returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes
{
    #region ThemeRadialBrush

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeRadialBrush : ThemeBrushBase
    {
        /// <summary>
        /// The center is in percent of the inflated ellipse bounds, so (50, 50) is the middle.
        /// </summary>
        private static readonly Point c_DefCenter = new Point(50, 50);

        private const string c_propCenter = "Center";

        private Point _center = c_DefCenter;

        protected override void SerializeReset()
        {
            _center = c_DefCenter;
        }

        /// <summary>
        /// Unknown names are ignored here; subclasses check their own names first.
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propCenter)
            {
                _center = serializer.ReadPoint();
            }
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            if (_center != c_DefCenter)
            {
                serializer.WritePointProp(c_propCenter, _center);
            }
        }

        /// <summary>
        /// The rectangle is taken by value, so Inflate below changes only the local copy.
        /// </summary>
        protected PathGradientBrush CreateBrush(Rectangle brushRect)
        {
            PathGradientBrush pgb;

            using (GraphicsPath gp = new GraphicsPath())
            {
                // Grows each side by a quarter of the size, using integer division, so a 100x40
                // rectangle at (0,0) becomes (-25,-10,150,60). The ellipse in that box has
                // half-axes of 0.75 of the width and height, so the original corners lie inside
                // it: (0.5/0.75)² + (0.5/0.75)² ≈ 0.89 < 1.
                brushRect.Inflate(brushRect.Width / 4, brushRect.Height / 4);

                gp.AddEllipse(brushRect);

                // The brush is built while the path is still alive; the path is disposed when the
                // block ends.
                pgb = new PathGradientBrush(gp);
            }

            // Maps the percent center into the inflated box. With (-25,-10,150,60) and center
            // (50,50), the point is (-25+75, -10+30) = (50,20), which is the middle of the
            // original 100x40 rectangle. The cast truncates toward zero.
            pgb.CenterPoint = new Point(brushRect.Left + (int)(_center.X * brushRect.Width / 100f), brushRect.Top + (int)(_center.Y * brushRect.Height / 100f));

            return pgb;
        }

        private protected override void EncodeValues(ValuesStore store)
        {
            // Adds one item only; subclasses append their items after it.
            store.Add(Utils.Utils.PointToString(_center));
        }

        private protected override bool DecodeValues(ValuesStore store)
        {
            // The out argument overwrites _center even when parsing fails.
            if (!store.Next() || !Utils.Utils.TryPointFromString(store.Value, out _center))
            {
                return false;
            }

            return true;
        }

        public override void AssignFrom(ThemeBrushBase source)
        {
            // Sources outside the radial family are ignored.
            ThemeRadialBrush rb = source as ThemeRadialBrush;

            if (rb != null)
            {
                _center = rb._center;
            }
        }

        /// <summary>
        /// Declared here because this class derives from ThemeBrushBase directly, not from
        /// ThemeGradientBrush.
        /// </summary>
        public override bool DependOnRect()
        {
            return true;
        }

        public Point Center
        {
            get { return _center; }
            set { _center = value; }
        }
    }

    #endregion

    #region ThemeTwoColorRadialBrush

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeTwoColorRadialBrush : ThemeRadialBrush 
    {
        private static readonly Color c_DefCenterColor = Color.Transparent;
        private static readonly Color c_DefSurroundColor = Color.Transparent;

        private const string c_propCenterColor = "CenterColor";
        private const string c_propSurroundColor = "SurroundColor";
        private const string c_propBlend = "Blend";

        private Color _centerColor = c_DefCenterColor;
        private Color _surroundColor = c_DefSurroundColor;
        /// <summary>
        /// When null, no Blend is written or applied, although an item is still encoded for it.
        /// </summary>
        private Blend _blend = null;

        protected override void SerializeReset()
        {
            base.SerializeReset();
            _centerColor = c_DefCenterColor;
            _surroundColor = c_DefSurroundColor;
            _blend = null;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case c_propCenterColor:
                    _centerColor = serializer.ReadColor();
                    break;

                case c_propSurroundColor:
                    _surroundColor = serializer.ReadColor();
                    break;

                case c_propBlend:
                    _blend = serializer.ReadBlend();
                    break;

                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        /// <summary>
        /// Calls base first, so a non-default Center is written as well.
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            base.SerializeWrite(serializer);

            if (_centerColor != c_DefCenterColor)
            {
                serializer.WriteColorProp(c_propCenterColor, _centerColor);
            }

            if (_surroundColor != c_DefSurroundColor)
            {
                serializer.WriteColorProp(c_propSurroundColor, _surroundColor);
            }

            if (_blend != null)
            {
                serializer.WriteBlendProp(c_propBlend, _blend);
            }
        }

        private protected override void EncodeValues(ValuesStore store)
        {
            // The item order is center, center color, surround color, blend.
            base.EncodeValues(store);

            store.Add(Utils.Utils.ColorToString(_centerColor));
            store.Add(Utils.Utils.ColorToString(_surroundColor));
            store.Add(Utils.Utils.BlendToString(_blend));
        }

        private protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
            {
                return false;
            }

            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _centerColor))
            {
                return false;
            }

            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _surroundColor))
            {
                return false;
            }

            if (!store.Next() || !Utils.Utils.TryBlendFromString(store.Value, out _blend))
            {
                return false;
            }

            return true;
        }

        public override void AssignFrom(ThemeBrushBase source)
        {
            // The base copies Center from any radial source, but the colors and blend come over
            // only from this same type.
            base.AssignFrom(source);

            ThemeTwoColorRadialBrush rbc = source as ThemeTwoColorRadialBrush;

            if (rbc != null)
            {
                _centerColor = rbc._centerColor;
                _surroundColor = rbc._surroundColor;
                // Shares the Blend reference with the source.
                _blend = rbc._blend;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            // An empty rectangle gives null rather than a path brush around a degenerate ellipse.
            if (brushRect.Width == 0 || brushRect.Height == 0)
            {
                return null;
            }

            PathGradientBrush pgb = CreateBrush(brushRect);

            pgb.CenterColor = _centerColor;
            // A one-element array gives every point on the ellipse path the same surround color.
            pgb.SurroundColors = new Color[] { _surroundColor };

            if (_blend != null)
            {
                pgb.Blend = _blend;
            }

            return pgb;
        }

        public override bool Equals(object obj)
        {
            ThemeTwoColorRadialBrush tb = obj as ThemeTwoColorRadialBrush;

            // Colors are compared by ARGB, so a named and an unnamed color with equal values
            // match.
            return 
                tb != null &&
                this.Center == tb.Center &&
                _centerColor.ToArgb() == tb._centerColor.ToArgb() &&
                _surroundColor.ToArgb() == tb._surroundColor.ToArgb() &&
                Utils.Utils.IsBlendEqual(_blend, tb._blend);
        }

        public override int GetHashCode()
        {
            // A center of (50,50) gives 50 ^ 50 = 0, so the default center adds nothing; the Blend
            // is left out of the hash.
            return this.Center.X ^ this.Center.Y ^ _centerColor.ToArgb() ^ _surroundColor.ToArgb();
        }

        public Color CenterColor
        {
            get { return _centerColor; }
            set { _centerColor = value; }
        }

        public Color SurroundColor
        {
            get { return _surroundColor; }
            set { _surroundColor = value; }
        }

        public Blend Blend
        {
            get { return _blend; }
            set { _blend = value; }
        }
    }

    #endregion

    #region ThemeMultiColorRadialBrush

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeMultiColorRadialBrush : ThemeRadialBrush 
    {
        private const string c_propInterpolationColors = "InterpolationColors";

        private ColorBlend _interpolationColors = null;

        protected override void SerializeReset()
        {
            base.SerializeReset();
            _interpolationColors = null;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propInterpolationColors)
            {
                _interpolationColors = serializer.ReadColorBlend();
                return;
            }

            base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <summary>
        /// Calls base first, so a non-default Center is written as well.
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            base.SerializeWrite(serializer);

            if (_interpolationColors != null)
            {
                serializer.WriteColorBlendProp(c_propInterpolationColors, _interpolationColors);
            }
        }

        private protected override void EncodeValues(ValuesStore store)
        {
            base.EncodeValues(store);

            store.Add(Utils.Utils.ColorBlendToString(_interpolationColors));
        }

        private protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
            {
                return false;
            }

            // Reads the item after the center; it fails if the item is missing or does not parse.
            if (!store.Next() || !Utils.Utils.TryColorBlendFromString(store.Value, out _interpolationColors))
            {
                return false;
            }

            return true;
        }

        public override void AssignFrom(ThemeBrushBase source)
        {
            base.AssignFrom(source);

            ThemeMultiColorRadialBrush rbc = source as ThemeMultiColorRadialBrush;

            if (rbc != null)
            {
                // Shares the ColorBlend reference with the source.
                _interpolationColors = rbc._interpolationColors;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            if (brushRect.Width == 0 || brushRect.Height == 0)
            {
                return null;
            }

            PathGradientBrush pgb = CreateBrush(brushRect);

            if (_interpolationColors != null)
            {
                // When null, no interpolation colors are set, and the brush keeps the colors it
                // was created with.
                pgb.InterpolationColors = _interpolationColors;
            }

            return pgb;
        }

        public override bool Equals(object obj)
        {
            ThemeMultiColorRadialBrush tb = obj as ThemeMultiColorRadialBrush;

            return
                tb != null &&
                this.Center == tb.Center &&
                Utils.Utils.IsColorBlendEqual(_interpolationColors, tb._interpolationColors);
        }

        public override int GetHashCode()
        {
            // Only the center is hashed, so brushes with the same center collide. For example,
            // (30,70) gives 30 ^ 70 = 88.
            return this.Center.X ^ this.Center.Y;
        }

        public ColorBlend InterpolationColors
        {
            get { return _interpolationColors; }
            set { _interpolationColors = value; }
        }
    }

    #endregion
}
