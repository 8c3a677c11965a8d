using C1.Win.DataFilter.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents an element style that inherits from <see cref="BaseC1FrameworkStyle"/>.
    /// </summary>
    public abstract class BaseDropDownListStyle : BaseSubItemStyle
    {
        /// <summary>
        /// The constructor sets the drop-down back colour to Transparent, but
        /// ResetDropDownBackColor restores Color.Empty, so the two defaults differ.
        /// </summary>
        internal BaseDropDownListStyle()
        {
            DropDownBackColor = Color.Transparent;
            DropDownBorderColor = Color.Black;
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

        #region Properties

        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get
            {
                // Stored in the property bag under "Font". The getter, ShouldSerialize and Reset
                // share this key.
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
            // A null default leaves the font to be inherited.
            ResetProperty("Font", null);
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used to paint the background of the drop-down list.
        /// </summary>
        [C1Description("Style.DropDownBackColor", "Gets or sets the Color used to paint the background of the drop-down list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DropDownBackColor
        {
            get
            {
                return (Color)this.GetProperty("DropDownBackColor");
            }
            set
            {
                this.SetProperty(value, "DropDownBackColor");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="DropDownBackColor"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeDropDownBackColor()
        {
            return !IsDefaultProperty("DropDownBackColor");
        }
        /// <summary>
        /// Resets value <see cref="DropDownBackColor"/> to its default value.
        /// </summary>
        protected void ResetDropDownBackColor()
        {
            // Resets to Color.Empty, not the Transparent value set in the constructor.
            ResetProperty("DropDownBackColor", Color.Empty);
        }

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used to draw the border around the drop-down list.
        /// </summary>
        [C1Description("Style.DropDownBorderColor", "Gets or sets the Color used to draw the border around the drop-down list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color DropDownBorderColor
        {
            get
            {
                return (Color)this.GetProperty("DropDownBorderColor");
            }
            set
            {
                this.SetProperty(value, "DropDownBorderColor");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="DropDownBorderColor"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeDropDownBorderColor()
        {
            return !IsDefaultProperty("DropDownBorderColor");
        }
        /// <summary>
        /// Resets value <see cref="DropDownBorderColor"/> to its default value.
        /// </summary>
        protected void ResetDropDownBorderColor()
        {
            // Matches the black default set in the constructor.
            ResetProperty("DropDownBorderColor", Color.Black);
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general
        /// appearance of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseSubItemStyle Hot
        {
            get
            {
                // Hot uses the general sub-item style type, unlike the drop-down item style's Hot.
                return (BaseSubItemStyle)this.GetProperty("Hot");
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
            return !Hot.IsDefault;
        }
        /// <summary>
        /// Resets value <see cref="Hot"/> to its default value.
        /// </summary>
        protected void ResetHot()
        {
            Hot.Reset();
        }

        /// <summary>
        /// The style for the individual items in the DropDown.
        /// </summary>
        [C1Description("Style.Items","")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseDropDownItemStyle Items
        {
            get
            {
                return (BaseDropDownItemStyle)this.GetProperty("Items");
            }
            internal set
            {
                this.SetProperty(value, "Items");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="Items"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializeItemst()
        {
            // Items is assumed to be non-null.
            return !Items.IsDefault;

        }
        /// <summary>
        /// Resets value <see cref="Items"/> to its default value.
        /// </summary>
        protected void ResetItems()
        {
            Items.Reset();
        }
        #endregion
    }
}
