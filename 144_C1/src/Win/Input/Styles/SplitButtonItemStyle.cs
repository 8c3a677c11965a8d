using C1.Win.Input.Localization;
using C1.Win.Themes;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents style of item in drop down part.
    /// </summary>
    [ComVisible(false)]
    public class SplitButtonItemStyle : ItemStyle
    {
        /// <summary>
        /// Icon is created here so that its ShouldSerialize and Reset methods always have an
        /// instance to use.
        /// </summary>
        internal SplitButtonItemStyle()
        {
            Icon = new StateElementStyle();
        }


        #region Icon

        /// <summary>
        /// Gets or sets icon of the item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("SplitButtonItemStyle.Icon", "The style containing display attributes that determine the general appearance of checkbox or icon for the drop down item.")]
        public StateElementStyle Icon
        {
            // Icon covers both a check glyph and an image for a drop-down item, and it must stay
            // non-null.
            get { return (StateElementStyle)GetProperty("Icon"); }
            set { SetProperty(value, "Icon"); }
        }

        /// <summary>
        /// Indicates whether the Icon property should be persisted.
        /// </summary>
        /// <returns>Returns a value indicating whether the Icon should be saved to designer's buffer.</returns>
        protected bool ShouldSerializeIcon() { return !Icon.IsDefault; }

        /// <summary>
        /// Indicates whether the Icon property should be reset.
        /// </summary>
        protected void ResetIcon() { Icon.Reset(); }

        #endregion Icon
    }
}
