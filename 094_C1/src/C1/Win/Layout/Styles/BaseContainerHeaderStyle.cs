using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Layout.Localization;


namespace C1.Win.Layout.Styles
{
    /// <summary>
    /// Header colours shared by the normal and Hot header styles.
    /// </summary>
    public class BaseContainerHeaderStyle : BaseC1FrameworkStyle
    {
        internal BaseContainerHeaderStyle()
        {
            ForeColor = Color.Black;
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
                // A brush overrides the stored colour while one is set.
                if (BackBrushProvider != null) return BackBrushProvider.BackColor;
                return (Color)GetProperty("BackColor");
            }
            set
            {
                // Assigning a colour removes the brush so the getter returns this colour.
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
            // Must match the constructor default, or a fresh style would count as changed.
            ResetProperty("BackColor", SystemColors.Control);
        }
        #endregion

        #region ForeColor

        ///<summary>
        ///Gets or sets the <see cref="Color"/>
        ///used to paint the text. 
        ///</summary>
        [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get
            {
                return (Color)GetProperty("ForeColor");
            }
            set
            {
                SetProperty(value, "ForeColor");
            }
        }

        /// <summary>
        /// This method is used by a designer to determine whether or not 
        /// the ForeColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }

        /// <summary>
        /// This method is used by a designer to reset the ForeColor property.
        /// </summary>
        protected void ResetForeColor()
        {
            // Must match the constructor's Color.Black.
            ResetProperty("ForeColor", Color.Black);
        }
        #endregion

        #endregion
    }
}
