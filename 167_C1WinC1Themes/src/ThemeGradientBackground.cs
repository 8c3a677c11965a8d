/*
 * Describes a gradient background built from three parts: a fallback solid color, the gradient
 * colors (two-color or multi-color) and the gradient mode (linear or radial). BackgroundType is
 * the bitwise OR of the colors' and the mode's gradient types. GetBrush switches on that
 * combination and casts Colors and Mode to the matching concrete classes to collect the brush
 * attributes. Serialization writes only the parts that differ from the shared default instances,
 * and SerializeReset puts those defaults back before a read. Equality, validity, state comparison
 * and reference handling all combine the three parts, and ReplaceReference builds a new instance
 * rather than changing this one.
 */
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Gradient background
    /// </summary>	
    public class ThemeGradientBackground : ThemeBackground
    {
        /// <summary>
        /// Solid color
        /// </summary>
        public ThemeColorValue SolidColor { get; private set; }
        /// <summary>
        /// Gradient colors
        /// </summary>
        public GradientColors Colors { get; private set; }
        /// <summary>
        /// Gradient mode
        /// </summary>
        public GradientModeBase Mode { get; private set; }

        /// <summary>
        /// Default SolidColor color (White)
        /// </summary>
        private static readonly ThemeColorValue c_DefSolidColor = ThemeColorValue.White;
        private const string c_propSolidColor = "SolidColor";
        /// <summary>
        /// Default Colors
        /// </summary>
        private static readonly GradientColors c_DefColors = TwoColorGradient.Default;
        private const string c_propColors = "Colors";
        /// <summary>
        /// Default gradient mode
        /// </summary>
        private static readonly GradientModeBase c_DefMode = LinearGradient.Horizontal;
        private const string c_propMode = "Mode";

        /// <summary>
        /// Creates instance of the class
        /// </summary>
        public ThemeGradientBackground()
        {
            // The defaults are shared static instances; nothing in this class modifies them,
            // because it only reassigns its properties.
            SolidColor = c_DefSolidColor;
            Colors = c_DefColors;
            Mode = c_DefMode;
        }

        /// <summary>
        /// Create an instance of the class
        /// </summary>
        public ThemeGradientBackground(System.Drawing.Color solidColor, GradientColors colors, GradientModeBase mode)
            : this(new ThemeColorValue(solidColor), colors, mode)
        {
        }

        /// <summary>
        /// Create an instance of the class
        /// </summary>
        public ThemeGradientBackground(ThemeColorValue solidColor, GradientColors colors, GradientModeBase mode)
        {
            // Any null part throws ArgumentException, so the members below dereference SolidColor,
            // Colors and Mode without null checks.
            if (solidColor == null || colors == null || mode == null)
                throw new System.ArgumentException();
            SolidColor = solidColor;
            Colors = colors;
            Mode = mode;
        }

        #region Serialization

        /// <summary>
        /// Reset values
        /// </summary>
        protected override void SerializeReset()
        {
            // Restores the defaults, so a part left out of the stream reads back as its default;
            // SerializeWrite leaves a part out when it equals that default.
            SolidColor = c_DefSolidColor;
            Colors = c_DefColors;
            Mode = c_DefMode;
        }

        /// <summary>
        /// Read info
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, System.Type type, string objectName)
        {
            switch (propName)
            {
                case c_propSolidColor:
                    // SolidColor is read with an explicit type. Colors and Mode are read with the
                    // untyped overload, because their concrete class varies: TwoColorGradient or
                    // MultiColorGradient, LinearGradient or RadialGradient.
                    SolidColor = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue));
                    break;
                case c_propColors:
                    Colors = (GradientColors)serializer.ReadObject();
                    break;
                case c_propMode:
                    Mode = (GradientModeBase)serializer.ReadObject();
                    break;
                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        /// <summary>
        /// Write info
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            // Each part is compared with its default by Equals and skipped when equal; the base
            // data is written last.
            if (!SolidColor.Equals(c_DefSolidColor))
                serializer.WriteObjectProp(c_propSolidColor, SolidColor, false);
            if (!Colors.Equals(c_DefColors))
                serializer.WriteObjectProp(c_propColors, Colors, true);
            if (!Mode.Equals(c_DefMode))
                serializer.WriteObjectProp(c_propMode, Mode, true);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region implementation
        #region Object members
        /// <summary>
        /// Returns true if both objects are equal
        /// </summary>
        public override bool Equals(object obj)
        {
            ThemeGradientBackground g2 = obj as ThemeGradientBackground;
            if (g2 == null)
                return false;
            // Two backgrounds are equal only when all three parts are equal. GetHashCode XORs the
            // three part hashes, so equal objects get the same hash.
            return SolidColor.Equals(g2.SolidColor) && Colors.Equals(g2.Colors) && Mode.Equals(g2.Mode);
        }

        /// <summary>
        /// Hash code
        /// </summary>
        public override int GetHashCode()
        {
            return SolidColor.GetHashCode() ^ Colors.GetHashCode() ^ Mode.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Returns null if there is no solid color
        /// </summary>
        /// <returns></returns>
        public override System.Drawing.Color? GetSolidColor()
        {
            // A solid color without a value gives null instead of a Color.
            if (!SolidColor.HasValue)
                return null;
            return SolidColor.Value;
        }

        /// <summary>
        /// Returns the default solid color of the gradient colors
        /// </summary>
        public ThemeColorValue GetDefSolidColor()
        {
            // Asks the gradient colors for their default, independently of the SolidColor stored
            // here.
            return Colors.GetDefSolidColor();
        }

        /// <summary>
        /// Convert current gradient to a different type of gradient mode.
        /// </summary>
        /// <exception cref="System.ArgumentException">conversion is not possible</exception>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override ThemeBackground Convert(ThemeBackgroundType newType)
        {
            // Asking for exactly Solid drops the gradient and keeps only SolidColor. If newType
            // already contains every bit of the current BackgroundType, the instance is returned
            // unchanged; otherwise each part converts itself. For example, a LinearGradient mode
            // asked for a type whose gradient-mode bits equal RadialGradient becomes
            // RadialGradient.Default, while SolidColor is carried over.
            if (newType == ThemeBackgroundType.Solid)
                return new ThemeSolidBackground(SolidColor);
            if ((newType & BackgroundType) == BackgroundType)
                return this;
            return new ThemeGradientBackground(SolidColor, Colors.Convert(newType), Mode.Convert(newType));
        }

        #region IThemeValue

        #region IThemeBrush implementation
        /// <summary>
        ///  Returns a linear/radial brush
        /// </summary>
        /// <returns>Brush object</returns>
        public override ThemeBrushBase GetBrush()
        {
            // The four cases are the only combinations that can be drawn; any other BackgroundType
            // throws EShouldNeverBeHere. Each cast relies on Colors and Mode being the classes
            // that produced those GradientType bits. A part that cannot supply its attributes
            // makes the result null rather than a partial brush.
            switch (BackgroundType)
            {
                case ThemeBackgroundType.MultiColorLinear:
                    {
                        System.Drawing.Drawing2D.ColorBlend interpolationColors;
                        if (!((MultiColorGradient)Colors).GetBrushAttrs(out interpolationColors))
                            return null;
                        float angle;
                        if (!((LinearGradient)Mode).GetBrushAttrs(out angle))
                            return null;
                        return new ThemeMultiColorLinearBrush { Angle = angle, InterpolationColors = interpolationColors };
                    }
                case ThemeBackgroundType.MultiColorRadial:
                    {
                        System.Drawing.Drawing2D.ColorBlend interpolationColors;
                        if (!((MultiColorGradient)Colors).GetBrushAttrs(out interpolationColors))
                            return null;
                        System.Drawing.Point center;
                        if (!((RadialGradient)Mode).GetBrushAttrs(out center))
                            return null;
                        return new ThemeMultiColorRadialBrush { Center = center, InterpolationColors = interpolationColors };
                    }
                case ThemeBackgroundType.TwoColorLinear:
                    {
                        System.Drawing.Color startColor, endColor;
                        System.Drawing.Drawing2D.Blend blend;
                        if (!((TwoColorGradient)Colors).GetBrushAttrs(out startColor, out endColor, out blend))
                            return null;
                        float angle;
                        if (!((LinearGradient)Mode).GetBrushAttrs(out angle))
                            return null;
                        return new ThemeTwoColorLinearBrush
                        {
                            Angle = angle,
                            Blend = blend,
                            EndColor = endColor,
                            StartColor = startColor
                        };
                    }
                case ThemeBackgroundType.TwoColorRadial:
                    {
                        System.Drawing.Color startColor, endColor;
                        System.Drawing.Drawing2D.Blend blend;
                        if (!((TwoColorGradient)Colors).GetBrushAttrs(out startColor, out endColor, out blend))
                            return null;
                        System.Drawing.Point center;
                        if (!((RadialGradient)Mode).GetBrushAttrs(out center))
                            return null;
                        // For a radial brush, the start color becomes the center color and the end
                        // color becomes the surround color.
                        return new ThemeTwoColorRadialBrush
                        {
                            Center = center,
                            Blend = blend,
                            SurroundColor = endColor,
                            CenterColor = startColor
                        };
                    }
                default:
                    throw new EShouldNeverBeHere();
            }
        }
        #endregion

        #region IThemeBackground implementation
        /// <summary>
        /// Returns the type of background
        /// </summary>
        public override ThemeBackgroundType BackgroundType
        {
            get
            {
                // Colors contributes the two-color or multi-color bits and Mode contributes the
                // linear or radial bits; a LinearGradient mode, for example, adds
                // ThemeBackgroundType.LinearGradient.
                return Colors.GradientType | Mode.GradientType;
            }
        }
        #endregion

        /// <summary>
        /// IThemeValue implementation
        /// </summary>		
        public override bool Valid
        {
            get
            {
                // The background is valid only when the solid color has a value and both gradient
                // parts report Valid; BackgroundProp.HasValue depends on this.
                return SolidColor.HasValue && Colors.Valid && Mode.Valid;
            }
        }

        /// <summary>
        /// Compare model's states.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>true if equal</returns>
        public override bool IsStateEqual(object obj)
        {
            ThemeGradientBackground b = obj as ThemeGradientBackground;
            if (b == null)
                return false;
            // State comparison uses each part's IsStateEqual rather than Equals.
            return SolidColor.IsStateEqual(b.SolidColor) && Colors.IsStateEqual(b.Colors) && Mode.IsStateEqual(b.Mode);
        }

        /// <summary>
        /// Returns true if the value contains the reference.
        /// </summary>		
        /// <param name="r">reference</param>
        public override bool ContainsReference(ThemeItem r)
        {
            // The check stops at the first part that holds the reference.
            return SolidColor.ContainsReference(r) || Colors.ContainsReference(r) || Mode.ContainsReference(r);
        }
        /// <summary>
        /// Separates a list of references in the value.
        /// </summary>		
        /// <param name="references">list of references</param>
        public override void GetReferences(List<ThemeItem> references)
        {
            // Each part appends its references to the same list, in the order SolidColor, Colors,
            // Mode; duplicates are not filtered here.
            SolidColor.GetReferences(references);
            Colors.GetReferences(references);
            Mode.GetReferences(references);
        }
        /// <summary>
        /// Replaces references with new ones
        /// </summary>
        /// <param name="oldRef">old reference</param>
        /// <param name="newRef">new reference</param>
        /// <returns>new instance of the value</returns>
        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            // Without the reference, this same instance is returned. Otherwise all three parts go
            // through ReplaceReference and a new background is built from the results, so callers
            // must use the return value.
            if (!ContainsReference(oldRef))
                return this;
            return new ThemeGradientBackground((ThemeColorValue)SolidColor.ReplaceReference(oldRef, newRef),
                (GradientColors)Colors.ReplaceReference(oldRef, newRef), (GradientModeBase)Mode.ReplaceReference(oldRef, newRef));
        }
        #endregion

        #endregion
    }
}
