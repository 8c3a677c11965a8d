using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Layout.Localization;


namespace C1.Win.Layout.Styles
{
    /// <summary>
    /// Base for cue styles; the default back colour is white.
    /// </summary>
    public abstract class BaseCuesStyle : BaseC1FrameworkStyle
    {
        internal BaseCuesStyle()
        {
            BackColor = Color.White;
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
                if (BackBrushProvider != null) return BackBrushProvider.BackColor;
                return (Color)GetProperty("BackColor");
            }
            set
            {
                // Transparent is silently ignored, so cues always keep a visible colour.
                if (value != Color.Transparent)
                {
                    BackBrushProvider = null;
                    this.SetProperty(value, "BackColor");
                }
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
            // Must match the constructor default, Color.White.
            ResetProperty("BackColor", Color.White);
        }
        #endregion

        #endregion
    }
}
