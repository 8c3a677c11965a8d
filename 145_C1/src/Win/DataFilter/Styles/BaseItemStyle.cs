using C1.Win.DataFilter.Localization;
using C1.Win.Themes;
using System.ComponentModel;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents an element style that inherits from <see cref="BaseC1FrameworkStyle"/>.
    /// </summary>
    public abstract class BaseItemStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Padding and margins start empty, matching the values their Reset methods restore.
        /// </summary>
        internal BaseItemStyle()
        {
            this.Padding = C1.Framework.Thickness.Empty;
            this.Margins = C1.Framework.Thickness.Empty;
        }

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
                // Value comes from the property bag under "Padding". The same key is used for
                // serialisation and reset.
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
            // Empty thickness is the default, so no padding is serialised unless set.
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
                // Value comes from the property bag under "Margins". The same key is used for
                // serialisation and reset.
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
        /// Gets style containing display attributes that determine the general
        /// appearance of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseSubItemStyle Hot
        {
            // Hover state style. The setter is internal, so only its contents can be changed from
            // outside.
            get
            {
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

        /// <summary>
        /// Gets style containing display attributes that determine the general
        /// appearance of pressed element on the screen.
        /// </summary>
        [C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseSubItemStyle Pressed
        {
            // Pressed state style, handled like Hot and persisted by content.
            get
            {
                return (BaseSubItemStyle)this.GetProperty("Pressed");
            }
            internal set
            {
                this.SetProperty(value, "Pressed");
            }
        }
        /// <summary>
        /// Gets a value indicating whether <see cref="Pressed"/> should be persisted.
        /// </summary>
        /// <returns>
        /// True if the property value has changed from its default; otherwise, false.
        /// </returns>
        protected bool ShouldSerializePressed()
        {
            // Pressed is assumed to be non-null.
            return !Pressed.IsDefault;
        }
        /// <summary>
        /// Resets value <see cref="Pressed"/> to its default value.
        /// </summary>
        protected void ResetPressed()
        {
            Pressed.Reset();
        }
        #endregion
    }
}
