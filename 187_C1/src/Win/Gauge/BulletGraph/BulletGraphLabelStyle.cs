/*
 * Shared base for caption, scale label and value label styles. Color, Font and FontSize are kept
 * in the BaseStyle property store under string keys. ApplyToStyle copies them onto a gauge label
 * collection, a single label or a caption. Each ShouldSerialize and Reset pair uses the same keys
 * and the constructor's defaults.
 */
using System.Drawing;

namespace C1.Win.Gauge.BulletGraph
{
    /// <summary>
    /// Provides a base style containing display attributes that determine how label element is drawn.
    /// </summary>
    public abstract class BulletGraphLabelStyle : BaseStyle
    {
        #region ** ctor

        internal BulletGraphLabelStyle()
            : base()
        {
            Color = Color.Black;

            // NaN is the FontSize default, and ResetFontSize restores the same value; the
            // constructor never assigns Font, whose reset value is null.
            FontSize = double.NaN;
        }

        #endregion

        #region ** public

        /// <summary>
        /// Tries the three target types in turn and returns after the first match, so each call
        /// updates at most one object; any other object, or null, is left untouched.
        /// </summary>
        internal void ApplyToStyle(object dst)
        {
            C1GaugeLabels gs = dst as C1GaugeLabels;
            if (gs != null)
            {
                gs.Color = Color;
                gs.Font = Font;
                gs.FontSize = FontSize;

                return;
            }

            C1GaugeSingleLabel ss = dst as C1GaugeSingleLabel;
            if (ss != null)
            {
                ss.Color = Color;
                ss.Font = Font;
                ss.FontSize = FontSize;

                return;
            }

            C1GaugeCaption cs = dst as C1GaugeCaption;
            if (cs != null)
            {
                cs.Color = Color;
                cs.Font = Font;
                cs.FontSize = FontSize;

                return;
            }
        }

        #endregion

        #region ** options

        /// <summary>
        /// Gets or sets the color of the C1BulletGraph element.
        /// </summary>
        [C1.Win.Gauge.Localization.C1Description("Style.Color", "Gets or sets the color of the C1BulletGraph element.")]
        public Color Color
        {
            get { return (Color)GetProperty("Color"); }
            // The key string must match the ones used in ShouldSerializeColor and ResetColor, or
            // the serialization checks would look at a different entry.
            set { SetProperty(value, "Color"); }
        }

        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1.Win.Gauge.Localization.C1Description("Style.Font", "Gets or sets text font of element.")]
        public Font Font
        {
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }

        /// <summary>
        /// Gets or sets the font size of the C1BulletGraph element.
        /// </summary>
        [C1.Win.Gauge.Localization.C1Description("BulletGraphLabelStyle.FontSize", "Gets or sets the font size of the C1BulletGraph element.")]
        public double FontSize
        {
            get { return (double)GetProperty("FontSize"); }
            set { SetProperty(value, "FontSize"); }
        }
        #endregion

        #region ** serialization / deserialization

        protected bool ShouldSerializeColor()
        {
            return !IsDefaultProperty("Color");
        }

        protected void ResetColor()
        {
            // Black matches the default the constructor assigns.
            ResetProperty("Color", Color.Black);
        }

        protected bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }

        protected void ResetFont()
        {
            ResetProperty("Font", null);
        }

        protected bool ShouldSerializeFontSize()
        {
            return !IsDefaultProperty("FontSize");
        }

        protected void ResetFontSize()
        {
            ResetProperty("FontSize", double.NaN);
        }

        #endregion
    }
}
