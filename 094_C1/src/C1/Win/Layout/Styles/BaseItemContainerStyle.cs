using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Layout.Localization;


namespace C1.Win.Layout.Styles
{
    /// <summary>
    /// Item container background shared by the normal and Hot container styles.
    /// </summary>
    public class BaseItemContainerStyle : BaseC1FrameworkStyle
    {
        internal BaseItemContainerStyle()
        {
            BackColor = SystemColors.Control;
        }

        internal void SetBackBrush(BackgroundBrushProvider bbp)
        {
            // Setting BackColor drops the provider, so one is made again when missing.
            (BackBrushProvider ?? (BackBrushProvider = new BackgroundBrushProvider())).Copy(bbp);
        }

        #region Properties

        #region BackColor
        ///<summary>
        ///Gets or sets the <see cref="Color"/>
        ///used to paint the background.
        ///</summary>
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            get
            {
                // A brush overrides the stored colour while one is set; setting a colour clears
                // the brush.
                if (BackBrushProvider != null) return BackBrushProvider.BackColor;
                return (Color)GetProperty("BackColor");
            }
            set
            {
                BackBrushProvider = null;
                this.SetProperty(value, "BackColor");
            }
        }

        /// <summary>
        /// This method is used by a designer to determine whether or not 
        /// the BackColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }

        /// <summary>
        /// This method is used by a designer to reset the BackColor property.
        /// </summary>
        protected void ResetBackColor()
        {
            // Must match the constructor default, SystemColors.Control.
            ResetProperty("BackColor", SystemColors.Control);
        }
        #endregion

        #endregion
    }
}
