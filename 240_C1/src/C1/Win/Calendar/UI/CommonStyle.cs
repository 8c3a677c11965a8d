using System.ComponentModel;
using System.Drawing;
using C1.Win.Calendar.Localization;
using C1.Win.Themes;
using SmartAssembly.Attributes;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Encapsulates the look of the text elements (for example a text labels).
    /// </summary>
    public class CommonStyle : BaseStyle, ITextStyle
    {
        #region Properties
        /// <summary>
        /// Gets or sets how elements should be aligned in the vertical direction when VerticalOrientationLayout is set to True.
        /// Default is System.C1.Framework.Alignment.Center.
        /// </summary>
        [C1Description("CommonStyle.VerticalAlignment", "Gets or sets how elements should be aligned in the vertical direction when VerticalOrientationLayout is set to True.")]
        public override C1.Framework.Alignment VerticalAlignment
        {
            // The override only forwards to the base property, so storage and defaults are
            // unchanged. It exists so this class can carry its own description.
            get { return base.VerticalAlignment; }
            set { base.VerticalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets text font.
        /// </summary>
        [C1Description("CommonStyle.Font", "Gets or sets text font.")]
        public Font Font
        {
            // Values are stored by property name in the base style store, so nameof keeps the
            // getter, setter and the Serialize/Reset pair pointing at the same key.
            get { return (Font)GetProperty(nameof(Font)); }
            set { SetProperty(value, nameof(Font)); }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public bool ShouldSerializeFont()
        {
            // The designer writes Font to generated code only when it differs from the stored
            // default.
            return !IsDefaultProperty(nameof(Font));
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public void ResetFont()
        {
            // Resetting restores the system default font instead of clearing the value.
            ResetProperty(nameof(Font), SystemFonts.DefaultFont);
        }

        /// <summary>
        /// Gets or sets the background image for the <see cref="C1CalendarView"/> control.
        /// </summary>
        [C1Description("CommonStyle.BackImage", "Gets or sets the background image for the C1CalendarView control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image BackImage
        {
            get { return (Image)GetProperty(nameof(BackImage)); }
            set { SetProperty(value, nameof(BackImage)); }
        }

        /// <summary>
        /// The designer finds ShouldSerializeX and ResetX by name through reflection, so these
        /// members must keep their exact names.
        /// </summary>
        [DoNotObfuscate]
        internal bool ShouldSerializeBackImage()
        {
            return !IsDefaultProperty(nameof(BackImage));
        }

        [DoNotObfuscate]
        internal void ResetBackImage()
        {
            // Reset leaves no background image.
            ResetProperty(nameof(BackImage), null);
        }

        /// <summary>
        /// Gets or sets the alignment used to render the background image of <see cref="C1CalendarView"/> control.
        /// </summary>
        [C1Description("CommonStyle.BackImageAlignment",
            "Gets or sets the alignment used to render the background image of C1CalendarView control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Framework.ImageAlignment BackImageAlignment
        {
            get { return (Framework.ImageAlignment)GetProperty(nameof(BackImageAlignment)); }
            set { SetProperty(value, nameof(BackImageAlignment)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeBackImageAlignment()
        {
            return !IsDefaultProperty(nameof(BackImageAlignment));
        }

        [DoNotObfuscate]
        internal void ResetBackImageAlignment()
        {
            // Reset puts the background image at the left-top corner.
            ResetProperty(nameof(BackImageAlignment), Framework.ImageAlignment.LeftTop);
        }

        /// <summary>
        /// Gets or sets the scaling used to render the background image of the <see cref="C1CalendarView"/> control.
        /// </summary>
        [C1Description("CommonStyle.BackImageScaling",
            "Gets or sets the scaling used to render the background image of the C1CalendarView control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Framework.ImageScaling BackImageScaling
        {
            get { return (Framework.ImageScaling)GetProperty(nameof(BackImageScaling)); }
            set { SetProperty(value, nameof(BackImageScaling)); }
        }

        [DoNotObfuscate]
        internal bool ShouldSerializeBackImageScaling()
        {
            return !IsDefaultProperty(nameof(BackImageScaling));
        }

        [DoNotObfuscate]
        internal void ResetBackImageScaling()
        {
            // Reset draws the background image unscaled.
            ResetProperty(nameof(BackImageScaling), Framework.ImageScaling.None);
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonStyle"/> class.
        /// </summary>
        public CommonStyle()
        {
        }
    }
}
