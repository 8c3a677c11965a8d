using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.FlexPivot.Slicer.Localization;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Defines the appearance of element in different states (default, hot, pressed).
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonStateStyle : BaseC1FrameworkStyle, IButtonStateStyles
    {
        /// <summary>
        /// These values must match the explicit defaults passed to the matching Reset methods, or a
        /// reset value would count as changed.
        /// </summary>
        internal ButtonStateStyle()
        {
            BackColor = Color.Empty;
            Border = new Thickness(1);
            BorderColor = Color.Black;
        }

        #region - BackColor

        /// <summary>
        /// Gets or sets a background color.
        /// </summary>
        [C1Description("Style.BackColor", "Color to paint background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            // A background brush provider, when present, takes priority over the stored colour.
            get { return BackBrushProvider != null ? BackBrushProvider.BackColor : (Color)GetProperty(nameof(BackColor)); }
            set
            {
                // Setting a plain colour drops any brush provider first, so the explicit colour is
                // what the getter returns next.
                BackBrushProvider = null;
                SetProperty(value, nameof(BackColor));
            }
        }

        /// <summary>
        /// Determines if BackColor should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty(nameof(BackColor));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetBackColor()
        {
            // Color.Empty matches the constructor default, which leaves the state background
            // unpainted by this style.
            ResetProperty(nameof(BackColor), Color.Empty);
        }
        #endregion

        #region - Border

        /// <summary>
        /// Gets or sets a thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "Thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Border
        {
            get { return (Thickness)GetProperty("Border"); }
            set { SetProperty(value, "Border"); }
        }

        /// <summary>
        /// Determines if Border should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty("Border");
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetBorder()
        {
            // A 1-pixel border on all sides, the same as the constructor sets.
            ResetProperty("Border", new Thickness(1));
        }
        #endregion

        #region - BorderColor

        /// <summary>
        /// Gets or sets a color of the border around the element.
        /// </summary>
        [C1Description("Style.BorderColor", "Color of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }

        /// <summary>
        /// Determines if border color should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetBorderColor()
        {
            ResetProperty("BorderColor", Color.Black);
        }
        #endregion

        /// <summary>
        /// Copies the settings into the existing brush provider rather than replacing it, so this
        /// is valid only while BackBrushProvider is non-null.
        /// </summary>
        internal void SetBackBrush(BackgroundBrushProvider bbp)
        {
            BackBrushProvider.Copy(bbp);
        }
    }
}
