using C1.Win.Themes;
using C1.Win.DataFilter.Localization;
using C1.Framework;
using System.ComponentModel;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Contains data filter button display style information at various times.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseTextElementStyle" />
    public class DataFilterButtonStyle : BaseTextElementStyle
    {
        /// <summary>
        /// Both child states are created here, so Hot and Pressed are never null for the
        /// ShouldSerialize and Reset calls below.
        /// </summary>
        internal DataFilterButtonStyle()
        {
            Hot = new DataFilterButtonHotStyle();
            Pressed = new DataFilterButtonPressedStyle();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of element on the screen
        /// when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterButtonHotStyle Hot
        {
            get { return (DataFilterButtonHotStyle)GetProperty("Hot"); }
            internal set { SetProperty(value, "Hot"); }
        }
        /// <summary>
        /// Indicates whether Hot should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeHot()
        {
            return !Hot.IsDefault;
        }
        /// <summary>
        /// Reset Hot to default value.
        /// </summary>
        protected void ResetHot()
        {
            // Resets the existing child in place instead of assigning a new one, so any code
            // holding a reference to it still sees the change.
            Hot.Reset();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of pressed element on the screen.
        /// </summary>
        [C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterButtonPressedStyle Pressed
        {
            get { return (DataFilterButtonPressedStyle)GetProperty("Pressed"); }
            internal set { SetProperty(value, "Pressed"); }
        }
        /// <summary>
        /// Indicates whether Pressed should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializePressed()
        {
            return !Pressed.IsDefault;
        }
        /// <summary>
        /// Reset Pressed to default value.
        /// </summary>
        protected void ResetPressed()
        {
            Pressed.Reset();
        }
    }
    /// <summary>
    /// Contains data filter button element hot style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterButtonHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterButtonHotStyle"/> class.
        /// </summary>
        public DataFilterButtonHotStyle()
        {
        }
    }
    /// <summary>
    /// Contains data filter button element pressed style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterButtonPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterButtonPressedStyle"/> class.
        /// </summary>
        public DataFilterButtonPressedStyle()
        {
        }
    }
}
