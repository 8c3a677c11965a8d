using C1.Win.DataFilter.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents an element style that inherits from <see cref="BaseC1FrameworkStyle"/>.
    /// </summary>
    public abstract class BaseNodeStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Node defaults of black text, empty back colour and empty margins and padding must match
        /// the Reset methods.
        /// </summary>
        internal BaseNodeStyle()
        {
            ForeColor = Color.Black;
            BackColor = Color.Empty;
            Margins = C1.Framework.Thickness.Empty;
            Padding = C1.Framework.Thickness.Empty;
        }

        #region ** BackBrushProvider
        /// <summary>
        /// Copies into the existing provider, which must be non-null. Assigning BackColor sets the
        /// provider to null.
        /// </summary>
        internal void SetBackBrush(C1.Framework.BackgroundBrushProvider bbp)
        {
            (BackBrushProvider ?? (BackBrushProvider = new C1.Framework.BackgroundBrushProvider())).Copy(bbp); // created when there is none
        }
        #endregion

        #region ** Properties

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used to draw the text.
        /// </summary>
        [C1Description("Style.ForeColor", "Gets or sets the Color used to draw the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get
            {
                // Stored under "ForeColor". The getter, ShouldSerialize and Reset must use the
                // same key.
                return (Color)this.GetProperty("ForeColor");
            }
            set
            {
                this.SetProperty(value, "ForeColor");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="ForeColor"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }
        /// <summary>
        /// Resets value <see cref="ForeColor"/> to its default value.
        /// </summary>
        protected void ResetForeColor()
        {
            ResetProperty("ForeColor", Color.Black);
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used to paint the background.
        /// </summary>
        [C1Description("Style.BackColor", "Gets or sets the Color used to paint the background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            get
            {
                // The brush provider, when present, decides the reported back colour.
                return BackBrushProvider != null
                    ? BackBrushProvider.BackColor
                    : (Color)this.GetProperty("BackColor");
            }
            set
            {
                // A plain colour replaces any brush provider.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="BackColor"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }
        /// <summary>
        /// Resets value <see cref="BackColor"/> to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            ResetProperty("BackColor", Color.Empty);
        }

        /// <summary>
        /// Gets or sets the thickness of the padding around the element.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1.Framework.Thickness Padding
        {
            get
            {
                // Stored under "Padding", with an empty thickness as the default.
                return (C1.Framework.Thickness)this.GetProperty("Padding");
            }
            set
            {
                this.SetProperty(value, "Padding");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="Padding"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }
        /// <summary>
        /// Resets value <see cref="Padding"/> to its default value.
        /// </summary>
        protected void ResetPadding()
        {
            ResetProperty("Padding", C1.Framework.Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1.Framework.Thickness Margins
        {
            get
            {
                // Stored under "Margins", with an empty thickness as the default.
                return (C1.Framework.Thickness)this.GetProperty("Margins");
            }
            set
            {
                this.SetProperty(value, "Margins");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="Margins"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }
        /// <summary>
        /// Resets value <see cref="Margins"/> to its default value.
        /// </summary>
        protected void ResetMargins()
        {
            ResetProperty("Margins", C1.Framework.Thickness.Empty);
        }
        #endregion
    }
}
