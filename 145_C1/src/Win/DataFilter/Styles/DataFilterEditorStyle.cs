using C1.Win.Themes;
using C1.Win.DataFilter.Localization;
using System.ComponentModel;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Contains the data filter editor display style information at various times.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseTextElementStyle" />
    public class DataFilterEditorStyle : BaseTextElementStyle
    {
        /// <summary>
        /// All four children are created here, so Arrow, Hot, Selected and HotSelected are never
        /// null when serialization checks them.
        /// </summary>
        internal DataFilterEditorStyle()
        {
            Arrow = new DataFilterArrowStyle();
            Hot = new DataFilterEditorHotStyle();
            Selected = new DataFilterEditorSelectedStyle();
            HotSelected = new DataFilterEditorHotSelectedStyle();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the arrow ellement on the screen
        /// when the cursor is over it.
        /// </summary>
        [C1Description("DataFilterEditorStyle.Arrow", "Gets style containing display attributes that determine the general appearance of the arrow ellement on the screen when the cursor is over it."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterArrowStyle Arrow
        {
            get { return (DataFilterArrowStyle)GetProperty("Arrow"); }
            internal set { SetProperty(value, "Arrow"); }
        }
        /// <summary>
        /// Indicates whether Arrow should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeArrow()
        {
            return !Arrow.IsDefault;
        }
        /// <summary>
        /// Reset Arrow to default value.
        /// </summary>
        protected void ResetArrow()
        {
            // Resets the arrow's values in place.
            Arrow.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the element on the screen
        /// when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterEditorHotStyle Hot
        {
            get { return (DataFilterEditorHotStyle)GetProperty("Hot"); }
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
            Hot.Reset();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the selected element on the screen.
        /// </summary>
        [C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the selected element on the screen."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterEditorSelectedStyle Selected
        {
            get { return (DataFilterEditorSelectedStyle)GetProperty("Selected"); }
            internal set { SetProperty(value, "Selected"); }
        }
        /// <summary>
        /// Indicates whether Selected should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeSelected()
        {
            return !Selected.IsDefault;
        }
        /// <summary>
        /// Reset Selected to default value.
        /// </summary>
        protected void ResetSelected()
        {
            Selected.Reset();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the selected element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the selected element on the screen when the cursor is over it."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterEditorHotSelectedStyle HotSelected
        {
            get { return (DataFilterEditorHotSelectedStyle)GetProperty("HotSelected"); }
            internal set { SetProperty(value, "HotSelected"); }
        }
        /// <summary>
        /// Indicates whether HotSelected should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeHotSelected()
        {
            // Serialized only when the hot selected style differs from its defaults.
            return !HotSelected.IsDefault;
        }
        /// <summary>
        /// Reset HotSelected to default value.
        /// </summary>
        protected void ResetHotSelected()
        {
            HotSelected.Reset();
        }
    }
    /// <summary>
    /// Contains data filter editor hot style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterEditorHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterEditorHotStyle"/> class.
        /// </summary>
        public DataFilterEditorHotStyle()
        {
        }
    }
    /// <summary>
    /// Contains data filter editor selected style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterEditorSelectedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterEditorSelectedStyle"/> class.
        /// </summary>
        public DataFilterEditorSelectedStyle()
        {
        }
    }
    /// <summary>
    /// Contains data filter editor hot selected style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterEditorHotSelectedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterEditorHotSelectedStyle"/> class.
        /// </summary>
        public DataFilterEditorHotSelectedStyle()
        {
        }
    }

    /// <summary>
    /// Contains arrow display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseItemStyle" />
    public class DataFilterArrowStyle : BaseItemStyle
    {
        /// <summary>
        /// Hot and Pressed are created here so the arrow's states are never null.
        /// </summary>
        internal DataFilterArrowStyle()
        {
            Hot = new DataFilterArrowHotStyle();
            Pressed = new DataFilterArrowPressedStyle();
        }
    }
    /// <summary>
    /// Contains arrow element hot style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterArrowHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterArrowHotStyle"/> class.
        /// </summary>
        public DataFilterArrowHotStyle()
        {
        }
    }
    /// <summary>
    /// Contains arrow element pressed style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterArrowPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterArrowPressedStyle"/> class.
        /// </summary>
        public DataFilterArrowPressedStyle()
        {
        }
    }
}
