using C1.Win.DataFilter.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents an element style that inherits from <see cref="BaseC1FrameworkStyle"/>.
    /// </summary>
    public abstract class BasePropStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Property style defaults of empty padding, margins, back colour and border thickness with
        /// a black border colour must match the Reset methods.
        /// </summary>
        internal BasePropStyle()
        {
            this.Padding = C1.Framework.Thickness.Empty;
            this.Margins = C1.Framework.Thickness.Empty;
            this.BackColor = Color.Empty;
            this.Border = C1.Framework.Thickness.Empty;
            this.BorderColor = Color.Black;
        }

        #region ** BackBrushProvider
        /// <summary>
        /// Copies into the provider, created when there is none. Assigning BackColor sets the
        /// provider to null.
        /// </summary>
        internal void SetBackBrush(C1.Framework.BackgroundBrushProvider bbp)
        {
            (BackBrushProvider ?? (BackBrushProvider = new C1.Framework.BackgroundBrushProvider())).Copy(bbp);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1.Framework.Thickness Padding
        {
            get
            {
                // Stored under "Padding". The getter, ShouldSerialize and Reset share this key.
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
                // Stored under "Margins". The getter, ShouldSerialize and Reset share this key.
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

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used to paint the background.
        /// </summary>
        [C1Description("Style.BackColor", "Gets or sets the Color used to paint the background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            get
            {
                // A brush provider, when set, takes precedence over the stored colour.
                return BackBrushProvider != null
                    ? BackBrushProvider.BackColor
                    : (Color)this.GetProperty("BackColor");
            }
            set
            {
                // Clears the provider so the new plain colour shows.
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
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1.Framework.Thickness Border
        {
            get
            {
                // Border thickness and colour are separate. An empty thickness draws no border
                // whatever the colour.
                return (C1.Framework.Thickness)this.GetProperty("Border");
            }
            set
            {
                this.SetProperty(value, "Border");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="Border"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty("Border");
        }
        /// <summary>
        /// Resets value <see cref="Border"/> to its default value.
        /// </summary>
        protected void ResetBorder()
        {
            ResetProperty("Border", C1.Framework.Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used to draw the border around the element.
        /// </summary>
        [C1Description("Style.BorderColor", "Gets or sets the Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get
            {
                // Stored under "BorderColor", with black as the default.
                return (Color)this.GetProperty("BorderColor");
            }
            set
            {
                this.SetProperty(value, "BorderColor");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="BorderColor"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }
        /// <summary>
        /// Resets value <see cref="BorderColor"/> to its default value.
        /// </summary>
        protected void ResetBorderColorr()
        {
            // Restores the black default set in the constructor.
            ResetProperty("BorderColor", Color.Black);
        }
        #endregion
    }
}
