using C1.Win.Themes;
using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.FlexPivot.Slicer.Localization;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>Contains style informatiun for the header area of <see cref="C1.Win.FlexPivot.Slicer.C1Slicer"/></summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class HeaderStyle : BaseC1FrameworkStyle, IHeaderStyle
    {
        /// <summary>
        /// These values are the defaults the Reset methods restore; Font is not set here, so it
        /// starts unset.
        /// </summary>
        internal HeaderStyle()
        {
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;

            BackColor = Color.Empty;
            Border = Thickness.Empty;
            BorderColor = Color.Black;
            ForeColor = Color.Black;
            Corners = Corners.Empty;

            HorizontalAlignment = Alignment.Center;
            VerticalAlignment = Alignment.Center;

            // Images and Button are created once here; their setters are non-public, so resets
            // change their contents in place.
            Images = new ButtonImages();
            Button = new ButtonStyles();
        }

        /// <summary>
        /// Copies a themed brush in; BackColor then reports the brush's colour until a colour is
        /// set directly.
        /// </summary>
        internal void SetBackBrush(BackgroundBrushProvider bbp)
        {
            if (BackBrushProvider == null)
                BackBrushProvider = new BackgroundBrushProvider();
            Themes.BackgroundBrushProviderExtension.Copy(BackBrushProvider, bbp);
        }

        #region Properties
        /// <summary>
        /// Header font.
        /// </summary>
        [C1Description("Style.Font", "Font of the header text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }
        /// <summary>
        /// Determines whether Font must be serialized.
        /// </summary>
        /// <returns>True if Font is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }
        /// <summary>
        /// Resets the Font to its default value.
        /// </summary>
        protected void ResetFont()
        {
            // A null default leaves the header font unset, which the drawing code must then
            // handle.
            ResetProperty("Font", null);
        }

        /// <summary>
        /// Specifies the vertical alignment of header text.
        /// </summary>
        [C1Description("Style.VerticalAlignment", "Specifies the vertical alignment of header text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Alignment VerticalAlignment
        {
            get { return (Alignment)GetProperty("VerticalAlignment"); }
            set { SetProperty(value, "VerticalAlignment"); }
        }
        /// <summary>
        /// Determines whether VerticalAlignment must be serialized.
        /// </summary>
        /// <returns>True if VerticalAlignment is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeVerticalAlignment()
        {
            return !IsDefaultProperty("VerticalAlignment");
        }
        /// <summary>
        /// Resets the VerticalAlignment to its default value.
        /// </summary>
        protected void ResetVerticalAlignment()
        {
            // Center is both the constructor value and the reset value for both alignments.
            ResetProperty("VerticalAlignment", Alignment.Center);
        }

        /// <summary>
        /// Horizontal alignment of header text.
        /// </summary>
        [C1Description("Style.HorizontalAlignment", "Horizontal alignment of header text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Alignment HorizontalAlignment
        {
            get { return (Alignment)GetProperty("HorizontalAlignment"); }
            set { SetProperty(value, "HorizontalAlignment"); }
        }
        /// <summary>
        /// Determines whether HorizontalAlignment must be serialized.
        /// </summary>
        /// <returns>True if HorizontalAlignment is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeHorizontalAlignment()
        {
            return !IsDefaultProperty("HorizontalAlignment");
        }
        /// <summary>
        /// Resets the HorizontalAlignment to its default value.
        /// </summary>
        protected void ResetHorizontalAlignment()
        {
            // Must match the constructor's Alignment.Center.
            ResetProperty("HorizontalAlignment", Alignment.Center);
        }

        /// <summary>Padding between the element edges and its content.</summary>
        [C1Description("Style.Padding", "Padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }
        /// <summary>
        /// Determines whether Padding must be serialized.
        /// </summary>
        /// <returns>True if Padding is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }
        /// <summary>
        /// Resets the Padding to its default value.
        /// </summary>
        protected void ResetPadding()
        {
            ResetProperty("Padding", Thickness.Empty);
        }

        /// <summary>Margins around the element.</summary>
        [C1Description("Style.Margins", "Margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }
        /// <summary>
        /// Determines whether Margins must be serialized.
        /// </summary>
        /// <returns>True if Margins is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }
        /// <summary>
        /// Resets the Margins to its default value.
        /// </summary>
        protected void ResetMargins()
        {
            ResetProperty("Margins", Thickness.Empty);
        }

        /// <summary>
        /// Gets a reference to the style of the button on header.
        /// </summary>
        [C1Description("HeaderStyle.Button", "Style of the button on the header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonStyles Button
        {
            // Content visibility serializes the button style's members in place, which suits its
            // internal setter.
            get { return (IButtonStyles)GetProperty("Button"); }
            internal set { SetProperty(value, "Button"); }
        }
        /// <summary>
        /// Determines whether Button must be serialized.
        /// </summary>
        /// <returns>True if Button is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeButton()
        {
            // The cast assumes the stored value is a ButtonStyles, which the constructor sets.
            return !((ButtonStyles)Button).IsDefault;
        }
        /// <summary>
        /// Resets the Button to its default value.
        /// </summary>
        protected void ResetButton()
        {
            ((ButtonStyles)Button).Reset();
        }

        /// <summary>
        /// Determines the slicer header background.
        /// </summary>
        [C1Description("Style.BackColor", "Color to paint background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            get
            {
                // A brush provider, when set, overrides the stored colour.
                return BackBrushProvider != null ?
                    BackBrushProvider.BackColor :
                    (Color)GetProperty("BackColor");
            }
            set
            {
                // Clearing the brush first makes the explicit colour the one the getter returns.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }
        /// <summary>
        /// Determines whether BackColor must be serialized.
        /// </summary>
        /// <returns>True if BackColor is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }
        /// <summary>
        /// Resets the BackColor to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            ResetProperty("BackColor", Color.Empty);
        }

        /// <summary>
        /// Gets or sets border thickness.
        /// </summary>
        /// <remarks>
        /// Use <see cref="Thickness"/> to specify thickness of the individual borders.
        /// </remarks>
        [C1Description("Style.Border", "Thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Border
        {
            get { return (Thickness)GetProperty("Border"); }
            set { SetProperty(value, "Border"); }
        }

        /// <summary>
        /// Determines whether Border must be serialized.
        /// </summary>
        /// <returns>True if Border is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty("Border");
        }
        /// <summary>
        /// Resets the Border to its default value.
        /// </summary>
        protected void ResetBorder()
        {
            // Unlike the button states, the header has no border by default; the reset must keep
            // Thickness.Empty to match.
            ResetProperty("Border", Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets border color.
        /// </summary>
        [C1Description("Style.BorderColor", "Color of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }

        /// <summary>
        /// Determines whether BorderColor must be serialized.
        /// </summary>
        /// <returns>True if BorderColor is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }
        /// <summary>
        /// Resets the BorderColor to its default value.
        /// </summary>
        protected void ResetBorderColor()
        {
            // Must match the constructor's Color.Black.
            ResetProperty("BorderColor", Color.Black);
        }

        /// <summary>
        /// Radii of the element's corners.
        /// </summary>
        [C1Description("Style.Corners", "Radii of the element's corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Corners Corners
        {
            get { return (Corners)GetProperty("Corners"); }
            set { SetProperty(value, "Corners"); }
        }

        /// <summary>
        /// Determines whether Corners must be serialized.
        /// </summary>
        /// <returns>True if Corners is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeCorners()
        {
            return !IsDefaultProperty("Corners");
        }
        /// <summary>
        /// Resets the Corners to its default value.
        /// </summary>
        protected void ResetCorners()
        {
            // Must match the constructor's Corners.Empty.
            ResetProperty("Corners", Corners.Empty);
        }

        /// <summary>
        /// Determines the header foreground.
        /// </summary>
        [C1Description("Style.ForeColor", "Color to draw the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }
        /// <summary>
        /// Determines whether ForeColor must be serialized.
        /// </summary>
        /// <returns>True if ForeColor is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }
        /// <summary>
        /// Resets the ForeColor to its default value.
        /// </summary>
        protected void ResetForeColor()
        {
            // Must match the constructor's Color.Black.
            ResetProperty("ForeColor", Color.Black);
        }

        /// <summary>
        /// Gets a reference to the Images.
        /// </summary>
        [C1Description("HeaderStyle.Images", "Images used in buttons.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IButtonImages Images
        {
            // The private setter means only the constructor can replace this object; all other
            // changes go through its image properties.
            get { return (IButtonImages)GetProperty("Images"); }
            private set { SetProperty(value, "Images"); }
        }
        /// <summary>
        /// Determines whether Images must be serialized.
        /// </summary>
        /// <returns>True if Images is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeImages()
        {
            // The cast assumes a ButtonImages, which only the constructor assigns.
            return !((ButtonImages)Images).IsDefault;
        }
        /// <summary>
        /// Resets the Images to its default value.
        /// </summary>
        protected void ResetImages()
        {
            ((ButtonImages)Images).Reset();
        }
        #endregion
    }
}
