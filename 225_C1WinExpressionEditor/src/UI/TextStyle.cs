/*
 * Defines abstract, designer-visible style classes whose colors and thicknesses live in the base
 * style's property store under string keys. BaseStyle adds a helper that reduces any theme brush
 * to one color. BaseItemStyle carries back, fore and border colors; BasePropStyle carries back and
 * border colors plus padding, margins and border thickness, and writes padding and margins
 * DPI-scaled into a framework Style. Each property has a ShouldSerialize and Reset pair, which the
 * designer finds by name.
 */
using C1.Framework;
using C1.Util.Win;
using C1.Win.ExpressionEditor.Localization;
using C1.Win.Editor;
using C1.Win.ExpressionEditor.Util;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.Win.Themes.Editor;
using System.Drawing.Imaging;

namespace C1.Win.ExpressionEditor.UI
{
    #region Style
    /// <summary>
    /// ExpandableObjectConverter lets the property grid expand a style into its individual
    /// properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseStyle : BaseC1FrameworkStyle
    {
        internal BaseStyle()
        {
        }

        internal BaseStyle(BaseThemeProvider provider)
            : base(provider)
        {
        }

        /// <summary>
        /// Picks one representative color: the solid color, the start color of a two-color linear
        /// brush, the center color of a two-color radial brush, or the first interpolation color of
        /// a multi-color brush. A null or any other brush type matches no check and returns
        /// SystemColors.Control.
        /// </summary>
        internal static Color GetBackColor(ThemeBrushBase tbr)
        {
            if (tbr is ThemeSolidBrush)
            {
                return ((ThemeSolidBrush)tbr).Color;
            }
            if (tbr is ThemeTwoColorLinearBrush)
            {
                return ((ThemeTwoColorLinearBrush)tbr).StartColor;
            }
            if (tbr is ThemeTwoColorRadialBrush)
            {
                return ((ThemeTwoColorRadialBrush)tbr).CenterColor;
            }
            if (tbr is ThemeMultiColorLinearBrush)
            {
                return ((ThemeMultiColorLinearBrush)tbr).InterpolationColors.Colors[0];
            }
            if (tbr is ThemeMultiColorRadialBrush)
            {
                return ((ThemeMultiColorRadialBrush)tbr).InterpolationColors.Colors[0];
            }

            return SystemColors.Control;
        }
    }

    /// <summary>
    /// The Style object is used by many of the control's properties for specifying how Elements and cells should paint themselves.
    /// </summary>
    public abstract class BaseItemStyle : BaseStyle
    {
        #region ** Constructor

        /// <summary>
        /// Initilize a new instance of BaseItemStyle.
        /// </summary>
        internal BaseItemStyle()
        {
            // Starting colors for every item style: white background with black text and border.
            this.BackColor = System.Drawing.Color.White;
            this.ForeColor = System.Drawing.Color.Black;
            this.BorderColor = System.Drawing.Color.Black;
        }

        #endregion

        #region ** Properties

        /// <exclude/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        public virtual Color BackColor
        {
            // A brush provider takes precedence over the stored color. Setting BackColor clears
            // the provider, so an explicit color wins until a brush is assigned again.
            get
            {
                if (this.BackBrushProvider != null)
                    return this.BackBrushProvider.BackColor;
                return (System.Drawing.Color)this.GetProperty("BackColor");
            }
            set
            {
                this.BackBrushProvider = null;
                this.SetProperty(value, "BackColor");
            }
        }
        /// <summary>
        /// Found by name through the designer's ShouldSerialize convention, so the name must stay
        /// as it is; the value is written only when it differs from the default.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }
        /// <summary>
        /// Also found by name, through the Reset convention.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBackColor()
        {
            // Unlike BasePropStyle, no explicit default value is passed here.
            ResetProperty("BackColor");
        }

        /// <exclude/>
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color ForeColor
        {
            // A plain stored value with no brush involvement, unlike BackColor.
            get
            {
                return (System.Drawing.Color)this.GetProperty("ForeColor");
            }
            set
            {
                SetProperty(value, "ForeColor");
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeForeColor()
        {
            return !this.IsDefaultProperty("ForeColor");
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetForeColor()
        {
            this.ResetProperty("ForeColor");
        }

        /// <exclude/>
        [C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color BorderColor
        {
            get
            {
                return (Color)GetProperty("BorderColor");
            }
            set
            {
                SetProperty(value, "BorderColor");
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorderColor()
        {
            ResetProperty("BorderColor");
        }

        #endregion
    }

    /// <summary>
    /// The Style object is used by many of the control's properties for specifying how Elements and cells should paint themselves.
    /// </summary>
    public abstract class BasePropStyle : BaseStyle
    {

        #region ** Constructor
        /// <summary>
        /// Initilize a new instance of BasePropStyle.
        /// </summary>
        internal BasePropStyle()
        {
            // These match the values the Reset methods below pass, so a reset returns a property
            // to its constructed state.
            this.Padding = Thickness.Empty;
            this.Margins = Thickness.Empty;
            this.BackColor = Color.White;
            this.Border = Thickness.Empty;
            this.BorderColor = Color.Black;
        }
        #endregion

        /// <summary>
        /// The base copies the style first; padding and margins are then overwritten with values
        /// passed through HighDpiHelper.Scale. Returns true in every case.
        /// </summary>
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            base.ApplyToStyle(dst);
            dst.Padding = HighDpiHelper.Scale(Padding);
            dst.Margins = HighDpiHelper.Scale(Margins);

            return true;
        }

        #region ** Properties

        /// <exclude/>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Padding
        {
            get
            {
                return (Thickness)GetProperty("Padding");
            }
            set
            {
                SetProperty(value, "Padding");
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetPadding()
        {
            // Thickness.Empty matches the constructor default.
            ResetProperty("Padding", Thickness.Empty);
        }

        /// <exclude/>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Margins
        {
            get
            {
                return (Thickness)GetProperty("Margins");
            }
            set
            {
                SetProperty(value, "Margins");
            }
        }

        [System.Reflection.Obfuscation(Exclude=true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetMargins()
        {
            ResetProperty("Margins", Thickness.Empty);
        }

        /// <exclude/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        public virtual Color BackColor
        {
            // Same rule as BaseItemStyle.BackColor: a brush provider wins, and setting a color
            // clears the provider.
            get
            {
                if (this.BackBrushProvider != null)
                    return this.BackBrushProvider.BackColor;
                return (System.Drawing.Color)this.GetProperty("BackColor");
            }
            set
            {
                this.BackBrushProvider = null;
                this.SetProperty(value, "BackColor");
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBackColor()
        {
            // Resets to White, which matches the constructor.
            ResetProperty("BackColor", Color.White);
        }

        /// <exclude/>
        [C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            // Border thickness; its color is kept separately under BorderColor.
            get
            {
                return (Thickness)GetProperty("Border");
            }
            set
            {
                SetProperty(value, "Border");
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty("Border");
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorder()
        {
            ResetProperty("Border", Thickness.Empty);
        }

        /// <exclude/>
        [C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color BorderColor
        {
            get
            {
                return (Color)GetProperty("BorderColor");
            }
            set
            {
                SetProperty(value, "BorderColor");
            }
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorderColor()
        {
            // Black, which matches the constructor default.
            ResetProperty("BorderColor", System.Drawing.Color.Black);
        }

        #endregion ** Properties
    }

    #endregion //Style
}
