using C1.Win.DataFilter.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents an element style that inherits from <see cref="BaseC1FrameworkStyle"/>.
    /// </summary>
    public abstract class BaseDropDownItemStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Defaults here must match the Reset values below: black text and an empty back colour.
        /// </summary>
        internal BaseDropDownItemStyle()
        {
            ForeColor = Color.Black;
            BackColor = Color.Empty;
        }

        /// <summary>
        /// Applies this style to another <see cref="StyleBase"/>. 
        /// </summary>
        /// <param name="dst">The <see cref="StyleBase"/> to apply the style to.</param>
        /// <returns>Returns a <see cref="Boolean"/> value that determines whether to apply the
        /// outer part of the style.</returns>
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            base.ApplyToStyle(dst);
            if (dst.Hot != null)
            {
                dst.Hot.Font = Font;
            }

            return true;
        }

        #region ** BackBrushProvider
        /// <summary>
        /// Copies into the existing provider instead of replacing it. This needs BackBrushProvider
        /// to be non-null, and the BackColor setter sets it to null.
        /// </summary>
        internal void SetBackBrush(C1.Framework.BackgroundBrushProvider bbp)
        {
            (BackBrushProvider ?? (BackBrushProvider = new C1.Framework.BackgroundBrushProvider())).Copy(bbp); // created when there is none
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            // Stored in the property bag under the key "Font". The keys must match across getter,
            // ShouldSerialize and Reset, or persistence breaks.
            get
            {
                return (Font)this.GetProperty("Font");
            }
            set
            {
                this.SetProperty(value, "Font");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="Font"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }
        /// <summary>
        /// Resets value <see cref="Font"/> to its default value.
        /// </summary>
        protected void ResetFont()
        {
            // With no font set, the default is null, so inherited or theme fonts apply.
            ResetProperty("Font", null);
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used to draw the text.
        /// </summary>
        [C1Description("Style.ForeColor", "Gets or sets the Color used to draw the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get
            {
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
            // A background brush provider, when present, takes precedence over the stored
            // BackColor.
            get
            {
                return BackBrushProvider != null
                    ? BackBrushProvider.BackColor
                    : (Color)this.GetProperty("BackColor");
            }
            set
            {
                // Setting a plain colour drops any brush provider so the getter returns the stored
                // colour.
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
        /// Gets style containing display attributes that determine the general
        /// appearance of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseDropDownSubItemStyle Hot
        {
            // The Hot sub-style is set internally only. Designers edit its contents through
            // Content serialization.
            get
            {
                return (BaseDropDownSubItemStyle)this.GetProperty("Hot");
            }
            internal set
            {
                this.SetProperty(value, "Hot");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="Hot"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeHot()
        {
            // Hot is assumed to be non-null here and in ResetHot.
            return !Hot.IsDefault;
        }
        /// <summary>
        /// Resets value <see cref="Hot"/> to its default value.
        /// </summary>
        protected void ResetHot()
        {
            Hot.Reset();
        }
        #endregion
    }
}
