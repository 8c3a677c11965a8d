using System.Drawing;
using System.ComponentModel;
using C1.Win.Themes;
using C1.Framework;
using C1.Win.FlexPivot.Slicer.Localization;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>Contains style informatiun for a state of the button.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonStateStyle : BaseC1FrameworkStyle, IButtonStateStyles
    {
        /// <summary>
        /// These values are the defaults the Reset methods restore: no back colour, a one-pixel
        /// border and a black border colour.
        /// </summary>
        internal ButtonStateStyle()
        {
            BackColor = Color.Empty;
            Border = new Thickness(1);
            BorderColor = Color.Black;
        }

        /// <summary>
        /// Copies a themed brush into this style's BackBrushProvider, which then takes over what
        /// BackColor returns.
        /// </summary>
        internal void SetBackBrush(BackgroundBrushProvider bbp)
        {
            if (BackBrushProvider == null)
                BackBrushProvider = new BackgroundBrushProvider();
            Themes.BackgroundBrushProviderExtension.Copy(BackBrushProvider, bbp);
        }

        #region Properties

        /// <summary>
        /// Determines the item background.
        /// </summary>
        [C1Description("Style.BackColor", "Color to paint background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            get
            {
                // While a brush provider is present, BackColor reports the brush's colour, not the
                // stored one.
                return BackBrushProvider != null ?
                    BackBrushProvider.BackColor :
                    (Color)GetProperty("BackColor");
            }
            set
            {
                // Clearing the brush first makes an explicit colour take effect; otherwise the
                // getter would still read the brush.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }

        /// <summary>
        /// Determines whether <see cref="BackColor"/> must be serialized.
        /// </summary>
        /// <returns>True if <see cref="BackColor"/> is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }
        /// <summary>
        /// Resets the backcolor to default (transparent) value.
        /// </summary>
        protected void ResetBackColor()
        {
            // Color.Empty is the transparent default, matching what the constructor sets.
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
            // Must match the constructor's Thickness(1), or a reset would not count as default and
            // would still be serialized.
            ResetProperty("Border", new Thickness(1));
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
            // Must match the constructor's Color.Black default.
            ResetProperty("BorderColor", Color.Black);
        }
        #endregion
    }
}
