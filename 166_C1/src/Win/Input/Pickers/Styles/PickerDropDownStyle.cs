using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.Styles;
using System.ComponentModel;
using C1.Win.Input.Pickers.Localization;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.Styles
{
    /// <summary>
    /// Lets you get or set styles for the drop down.
    /// </summary>
    public class PickerDropDownStyle : C1.Win.Input.Styles.DropDownStyle
    {
        #region Ctor and override
        /// <summary>
        /// Every picker drop-down starts with its own Item style, which derived constructors do not
        /// replace.
        /// </summary>
        internal PickerDropDownStyle()
        {
            Item = new PickerButtonStyle();
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "The thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            // The setter is virtual, so derived styles may override it. The value is stored under
            // the "Border" key.
            get { return (Thickness)GetProperty("Border"); }
            set { SetProperty(value, "Border"); }
        }

        /// <summary>
        /// Determines whether the Border property should be persisted.
        /// </summary>
        /// <returns>Whether the Border property should be persisted.</returns>
        protected bool ShouldSerializeBorder()
        {
            // The Border is persisted only when it differs from its default.
            return !IsDefaultProperty("Border");
        }

        /// <summary>
        /// Resets the Border property to the default value.
        /// </summary>
        protected void ResetBorder()
        {
            ResetProperty("Border");
        }

        /// <summary>
        /// Gets or sets the style containing display attributes that determine the drop down item on the screen.
        /// </summary>
        [C1Description("PickerDropDownStyle.Item", "The style containing display attributes that determine the drop down item on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PickerButtonStyle Item
        {
            // The cast relies on the constructor having stored a PickerButtonStyle under the
            // "Item" key.
            get { return (PickerButtonStyle)GetProperty("Item"); }
            set { SetProperty(value, "Item"); }
        }

        /// <summary>
        /// Determines whether the Item property should be persisted.
        /// </summary>
        /// <returns>Whether the Item property should be persisted.</returns>
        protected bool ShouldSerializeItem()
        {
            // The Item style is persisted only when one of its members differs from its default.
            return !Item.IsDefault;
        }

        /// <summary>
        /// Resets the Item property to the default value.
        /// </summary>
        protected void ResetItem()
        {
            Item.Reset();
        }

        #endregion
    }
}
