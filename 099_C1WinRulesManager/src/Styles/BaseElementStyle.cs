/*
 * Abstract style base that adds four box values (padding, margins, border thickness and corners)
 * to the base style's property bag. Each value is read and written by a string key equal to its
 * property name. ApplyToStyle copies them into a framework Style after scaling by Util.HighDpi, so
 * stored values stay in unscaled units while the applied ones match the display. Each property has
 * a ShouldSerialize and Reset pair that the designer finds by name, so only changed values are
 * persisted and the designer can restore them.
 */
using System.Windows.Forms;

namespace C1.Win.RulesManager.Styles
{
    using C1.Framework;
    using C1.Win.RulesManager.Localization;
    using C1.Win.Themes;
    using System.ComponentModel;
    using System.Drawing.Design;

    /// <summary>
    /// Because the only constructor is internal, derived styles can only be declared where this
    /// assembly's internals are visible.
    /// </summary>
    public abstract class BaseElementStyle : BaseC1FrameworkStyle
    {
        internal BaseElementStyle()
        {
            // Sets all four box values through the public setters, so a new style starts with
            // empty padding, margins, border and corners.
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            Border = Thickness.Empty;
            Corners = Corners.Empty;
        }

        public override bool ApplyToStyle(Framework.Style dst)
        {
            // A null target is left alone and reported as false; otherwise the base values are
            // applied first and these four then overwrite the matching ones on dst.
            if (dst is null) return false;
            base.ApplyToStyle(dst);
            // Scaled copies go to dst while this style keeps its own values; at a ScaleFactor of
            // 1.5, a padding of 2 on each side becomes 3.
            dst.Padding = Util.HighDpi.Scale(Padding);
            dst.Margins = Util.HighDpi.Scale(Margins);
            dst.Border = Util.HighDpi.Scale(Border);
            // Corners is rebuilt one corner at a time because HighDpi has no overload that scales
            // a whole Corners value.
            dst.Corners = new Corners(Util.HighDpi.Scale(Corners.LeftTop), Util.HighDpi.Scale(Corners.RightTop), Util.HighDpi.Scale(Corners.LeftBottom), Util.HighDpi.Scale(Corners.RightBottom));
            return true;
        }

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            // The key string must match the one used by ShouldSerializePadding and ResetPadding,
            // or the three would act on different entries.
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }

        /// <summary>
        /// Found by the designer by name: Padding is written to designer code only when it differs
        /// from its default.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }

        /// <summary>
        /// Called by the designer's reset command to return Padding to its default.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetPadding()
        {
            ResetProperty("Padding");
        }

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetMargins()
        {
            ResetProperty("Margins");
        }

        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            // Virtual so a derived style can change how Border is read or stored;
            // ShouldSerializeBorder and ResetBorder still work directly on the "Border" key.
            get { return (Thickness)GetProperty("Border"); }
            set { SetProperty(value, "Border"); }
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty("Border");
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorder()
        {
            ResetProperty("Border");
        }
       
        /// <summary>
        /// Gets or sets corners of the element.
        /// </summary>
        [C1Description("Style.Corners", "Gets or sets corners of the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Corners Corners
        {
            get { return (Corners)GetProperty("Corners"); }
            set { SetProperty(value, "Corners"); }
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCorners()
        {
            // Same rule as the other three values: Corners is persisted only when it is not at its
            // default.
            return !IsDefaultProperty("Corners");
        }

        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCorners()
        {
            ResetProperty("Corners");
        }
    }
}
