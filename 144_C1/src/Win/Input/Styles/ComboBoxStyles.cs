using System.ComponentModel;
using C1.Win.Themes;
using C1.Win.Input.Localization;
using C1.Win.Input.Theming;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Contains methods to work with the themes of the C1.Win.GaldaZo.C1ComboBox control.
    /// </summary>
    public class ComboBoxStyles : DropDownControlStyles
    {
        #region Constructors.

        /// <summary>
        /// This runs after the DropDownControlStyles constructor, so this Root wins over the
        /// drop-down root.
        /// </summary>
        internal ComboBoxStyles(ComboBoxThemeProvider provider) : base(provider)
        {
            //set root folder for the styles.
            Root = @"GaldaZo\C1ComboBox";
            // Item is created here so ShouldSerializeItem and ResetItem never see a null value.
            Item = new ItemStyle();
        }

        #endregion

        #region Properties.

        #region Item

        /// <summary>
        /// Gets or sets the style used to draw an drop down item.
        /// </summary>
        [C1Description("SplitButtonStyles.Item", "The style containing display attributes that determine the drop down item on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ItemStyle Item
        {
            get { return ((ItemStyle)GetProperty("Item")); }
            set { SetProperty(value, "Item"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeItem()
        {
            // A nested style is serialized only when one of its own values differs from its
            // default.
            return !Item.IsDefault;
        }

        /// <exclude/>
        protected void ResetItem()
        {
            Item.Reset();
        }

        #endregion

        #endregion
    }
}
