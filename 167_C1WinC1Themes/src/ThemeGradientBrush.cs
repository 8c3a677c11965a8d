/*
 * Implements the linear gradient brushes. ThemeLinearBrush holds gamma correction and angle and
 * handles their serialization, value encoding and copying. The two-color and multi-color
 * subclasses extend each of those steps by calling the base first and then handling their own
 * fields. As a result the encoded items run gamma, angle, then subclass items, and DecodeValues
 * must read them back in that same order. GetBrush builds a LinearGradientBrush over the rectangle
 * it is given, which is why DependOnRect returns true for every gradient.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes
{
    #region ThemeGradientBrush

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeGradientBrush : ThemeBrushBase
    {
        /// <summary>
        /// A gradient is built from the rectangle passed to GetBrush, unlike a solid color.
        /// </summary>
        public override bool DependOnRect()
        {
            return true;
        }
    }

    #endregion

    #region ThemeLinearBrush

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeLinearBrush : ThemeGradientBrush 
    {
        /// <summary>
        /// SerializeWrite compares against these defaults so that only changed values are written,
        /// and SerializeReset restores them.
        /// </summary>
        private static readonly bool c_DefGammaCorrection = true;
        private static readonly float c_DefAngle = 0.0f;

        private const string c_propGammaCorrection = "GammaCorrection";
        private const string c_propAngle = "Angle";

        private bool _gammaCorrection = c_DefGammaCorrection;
        private float _angle = c_DefAngle;

        /// <summary>
        /// Restores the defaults before properties are read, so a property absent from the stream
        /// keeps its default.
        /// </summary>
        protected override void SerializeReset()
        {
            _gammaCorrection = c_DefGammaCorrection;
            _angle = c_DefAngle;
        }

        /// <summary>
        /// Unknown property names are ignored here; subclasses check their own names before falling
        /// back to this method.
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propGammaCorrection)
            {
                _gammaCorrection = serializer.ReadBool();
            }
            else if (propName == c_propAngle)
            {
                _angle = serializer.ReadFloat();
            }
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            if (_gammaCorrection != c_DefGammaCorrection)
            {
                serializer.WriteBoolProp(c_propGammaCorrection, _gammaCorrection);
            }

            if (_angle != c_DefAngle)
            {
                serializer.WriteFloatProp(c_propAngle, _angle);
            }
        }

        private protected override void EncodeValues(ValuesStore store)
        {
            // Items are appended in a fixed order that DecodeValues reads back: gamma, then angle.
            // The angle uses the invariant culture, so 22.5 stays "22.5" under any locale.
            store.Add(Utils.Utils.BoolToString(_gammaCorrection));
            store.Add(_angle.ToString(CultureInfo.InvariantCulture));
        }

        private protected override bool DecodeValues(ValuesStore store)
        {
            // Each Next must succeed and each item must parse. The first failure returns false,
            // but fields read before it are already overwritten.
            if (!store.Next() || !Utils.Utils.TryBoolFromString(store.Value, out _gammaCorrection))
            {
                return false;
            }

            // NumberStyles.Any with the invariant culture accepts the text that EncodeValues
            // writes.
            if (!store.Next() || !Single.TryParse(store.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out _angle))
            {
                return false;
            }

            return true;
        }

        public override void AssignFrom(ThemeBrushBase source)
        {
            // A source from the radial or solid family is ignored, and nothing is copied.
            ThemeLinearBrush lb = source as ThemeLinearBrush;

            if (lb != null)
            {
                _gammaCorrection = lb._gammaCorrection;
                _angle = lb._angle;
            }
        }

        public bool GammaCorrection
        {
            get { return _gammaCorrection; }
            set { _gammaCorrection = value; }
        }

        public float Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
    }

    #endregion

    #region ThemeTwoColorLinearBrush

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeTwoColorLinearBrush : ThemeLinearBrush 
    {
        private static readonly Color c_DefStartColor = Color.Transparent;
        private static readonly Color c_DefEndColor = Color.Transparent;

        private const string c_propStartColor = "StartColor";
        private const string c_propEndColor = "EndColor";
        private const string c_propBlend = "Blend";

        private Color _startColor = c_DefStartColor;
        private Color _endColor = c_DefEndColor;
        /// <summary>
        /// Null means no custom Blend, so none is written or applied to the brush.
        /// </summary>
        private Blend _blend = null;

        protected override void SerializeReset()
        {
            base.SerializeReset();
            _startColor = c_DefStartColor;
            _endColor = c_DefEndColor;
            _blend = null;
        }

        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case c_propStartColor: 
                    _startColor = serializer.ReadColor();
                    break;

                case c_propEndColor:
                    _endColor = serializer.ReadColor();
                    break;

                case c_propBlend:
                    _blend = serializer.ReadBlend();
                    break;

                // The gamma and angle names reach the base handler through this branch.
                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        /// <summary>
        /// Calls base first, so non-default gamma and angle are written as well.
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            base.SerializeWrite(serializer);

            // Uses Color equality, so only a value equal to Color.Transparent is skipped.
            if (_startColor != c_DefStartColor)
            {
                serializer.WriteColorProp(c_propStartColor, _startColor);
            }

            if (_endColor != c_DefEndColor)
            {
                serializer.WriteColorProp(c_propEndColor, _endColor);
            }

            if (_blend != null)
            {
                serializer.WriteBlendProp(c_propBlend, _blend);
            }
        }

        private protected override void EncodeValues(ValuesStore store)
        {
            // Base items come first, which gives the order gamma, angle, start color, end color,
            // blend.
            base.EncodeValues(store);

            store.Add(Utils.Utils.ColorToString(_startColor));
            store.Add(Utils.Utils.ColorToString(_endColor));
            // An item is added even when the blend is null, which keeps the item count fixed at
            // five for DecodeValues.
            store.Add(Utils.Utils.BlendToString(_blend));
        }

        private protected override bool DecodeValues(ValuesStore store)
        {
            // The base consumes the first two items, and this method continues from where it
            // stopped.
            if (!base.DecodeValues(store))
            {
                return false;
            }

            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _startColor))
            {
                return false;
            }

            if (!store.Next() || !Utils.Utils.TryColorFromString(store.Value, out _endColor))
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
            // The base copies gamma and angle from any linear source, but colors and blend come
            // over only from this same type.
            base.AssignFrom(source);

            ThemeTwoColorLinearBrush lbc = source as ThemeTwoColorLinearBrush;

            if (lbc != null)
            {
                _startColor = lbc._startColor;
                _endColor = lbc._endColor;
                // Copies the Blend reference, so source and target share one Blend object.
                _blend = lbc._blend;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            // The LinearGradientBrush constructor rejects a rectangle with zero width or height,
            // so null is returned instead.
            if (brushRect.Width == 0 || brushRect.Height == 0)
            {
                return null;
            }

            // Angle is in degrees, measured clockwise from the x-axis of the rectangle.
            LinearGradientBrush lgb = new LinearGradientBrush(brushRect, _startColor, _endColor, this.Angle);

            lgb.GammaCorrection = this.GammaCorrection;

            if (_blend != null)
            {
                lgb.Blend = _blend;
            }

            return lgb;
        }

        public override int GetHashCode()
        {
            // The angle is truncated to an int, so 45.2 and 45.9 both give 45, and the Blend is
            // left out. For example, angle 90 with gamma on gives 90 ^ 1 = 91, which is then XORed
            // with both ARGB values.
            return (int)this.Angle ^ (this.GammaCorrection ? 1 : 0) ^ _startColor.ToArgb() ^ _endColor.ToArgb();
        }

        public override bool Equals(object obj)
        {
            ThemeTwoColorLinearBrush tb = obj as ThemeTwoColorLinearBrush;

            // Colors are compared by ARGB value, so a named color equals an unnamed color with the
            // same components.
            return 
                tb != null &&
                this.GammaCorrection == tb.GammaCorrection &&
                this.Angle == tb.Angle &&
                _startColor.ToArgb() == tb._startColor.ToArgb() &&
                _endColor.ToArgb() == tb._endColor.ToArgb() &&
                Utils.Utils.IsBlendEqual(_blend, tb._blend);
        }

        public Color StartColor
        {
            get { return _startColor; }
            set { _startColor = value; }
        }

        public Color EndColor
        {
            get { return _endColor; }
            set { _endColor = value; }
        }

        public Blend Blend
        {
            get { return _blend; }
            set { _blend = value; }
        }
    }

    #endregion

    #region ThemeMultiColorLinearBrush

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeMultiColorLinearBrush : ThemeLinearBrush 
    {
        private const string c_propInterpolationColors = "InterpolationColors";

        /// <summary>
        /// When null, the gradient keeps the constructor colors and no property is written.
        /// </summary>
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
        /// Calls base first, so non-default gamma and angle are written as well.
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

            // Always adds exactly one item after the base's two, even when the value is null.
            store.Add(Utils.Utils.ColorBlendToString(_interpolationColors));
        }

        private protected override bool DecodeValues(ValuesStore store)
        {
            if (!base.DecodeValues(store))
            {
                return false;
            }

            // Reads the third item; it fails if the item is missing or does not parse.
            if (!store.Next() || !Utils.Utils.TryColorBlendFromString(store.Value, out _interpolationColors))
            {
                return false;
            }

            return true;
        }

        public override void AssignFrom(ThemeBrushBase source)
        {
            base.AssignFrom(source);

            ThemeMultiColorLinearBrush lbc = source as ThemeMultiColorLinearBrush;

            if (lbc != null)
            {
                // Shares the ColorBlend reference with the source.
                _interpolationColors = lbc._interpolationColors;
            }
        }

        public override Brush GetBrush(Rectangle brushRect)
        {
            if (brushRect.Width == 0 || brushRect.Height == 0)
            {
                return null;
            }

            // White and Black only show when InterpolationColors is null; otherwise the ColorBlend
            // replaces them.
            LinearGradientBrush lgb = new LinearGradientBrush(brushRect, Color.White, Color.Black, this.Angle) { GammaCorrection = this.GammaCorrection };

            if (_interpolationColors != null)
            {
                lgb.InterpolationColors = _interpolationColors;
            }

            return lgb;
        }

        public override int GetHashCode()
        {
            // Only gamma and angle enter the hash. With gamma on and angle 30.5, the result is 1 ^
            // 30 = 31.
            return (this.GammaCorrection ? 1 : 0) ^ (int)this.Angle;
        }

        public override bool Equals(object obj)
        {
            ThemeMultiColorLinearBrush tb = obj as ThemeMultiColorLinearBrush;

            return 
                tb != null &&
                this.GammaCorrection == tb.GammaCorrection &&
                this.Angle == tb.Angle &&
                Utils.Utils.IsColorBlendEqual(_interpolationColors, tb._interpolationColors);
        }

        public ColorBlend InterpolationColors
        {
            get { return _interpolationColors; }
            set { _interpolationColors = value; }
        }
    }

    #endregion
}
