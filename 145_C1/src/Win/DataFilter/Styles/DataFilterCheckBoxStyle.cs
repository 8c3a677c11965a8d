using C1.Win.Themes;
using C1.Framework;
using C1.Win.DataFilter.Localization;
using System.ComponentModel;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Contains check box display style information at various times.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseTextElementStyle" />
    public class DataFilterCheckBoxStyle : BaseTextElementStyle
    {
        /// <summary>
        /// The glyph style is built here so ShouldSerializeGlyph and ResetGlyph never meet a null.
        /// </summary>
        internal DataFilterCheckBoxStyle()
        {
            Glyph = new DataFilterCheckBoxGlyphStyle();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the glyph on the screen.
        /// </summary>
        [C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph on the screen."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCheckBoxGlyphStyle Glyph
        {
            // The setter is internal, so outside code changes the glyph only through its
            // properties.
            get { return (DataFilterCheckBoxGlyphStyle)GetProperty("Glyph"); }
            internal set { SetProperty(value, "Glyph"); }
        }
        /// <summary>
        /// Indicates whether Glyph should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeGlyph()
        {
            return !Glyph.IsDefault;
        }
        /// <summary>
        /// Reset Glyph to default value.
        /// </summary>
        protected void ResetGlyph()
        {
            Glyph.Reset();
        }
    }
    /// <summary>
    /// Contains checkbox glyph display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.Themes.BaseC1FrameworkStyle" />
    public class DataFilterCheckBoxGlyphStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Padding and margins start empty to match their Reset defaults, and all three check state
        /// styles are created so none of them is null.
        /// </summary>
        internal DataFilterCheckBoxGlyphStyle()
        {
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            Checked = new DataFilterCheckedGlyphStyle();
            Unchecked = new DataFilterUncheckedGlyphStyle();
            Indeterminate = new DataFilterIndeterminateGlyphStyle();
        }
        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        /// <value>The thickness of the padding around the element
        /// </value>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get { return (Thickness)GetProperty("Padding"); }
            internal set { SetProperty(value, "Padding"); }
        }
        /// <summary>
        /// Indicates whether Padding should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }
        /// <summary>
        /// Reset Padding to default value.
        /// </summary>
        protected void ResetPadding()
        {
            // Thickness.Empty, the same value the constructor sets.
            ResetProperty("Padding", Thickness.Empty);
        }
        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        /// <value>The thickness of the margins around the element
        /// </value>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            internal set { SetProperty(value, "Margins"); }
        }
        /// <summary>
        /// Indicates whether Margins should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }
        /// <summary>
        /// Reset Margins to default value.
        /// </summary>
        protected void ResetMargins()
        {
            // Same default as the constructor.
            ResetProperty("Margins", Thickness.Empty);
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of check box on the screen in checked state.
        /// </summary>
        [C1Description("DataFilterCheckBoxGlyphStyle.Checked", "Gets style containing display attributes that determine the general appearance of check box on the screen in checked state."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCheckedGlyphStyle Checked
        {
            get { return (DataFilterCheckedGlyphStyle)GetProperty("Checked"); }
            internal set { SetProperty(value, "Checked"); }
        }
        /// <summary>
        /// Indicates whether Checked should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeChecked()
        {
            // Serialized only when the checked state style holds a non-default value.
            return !Checked.IsDefault;
        }
        /// <summary>
        /// Reset Checked to default value.
        /// </summary>
        protected void ResetChecked()
        {
            // Resets the checked state style in place.
            Checked.Reset();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of check box on the screen in unchecked state.
        /// </summary>
        [C1Description("DataFilterCheckBoxGlyphStyle.Unchecked", "Gets style containing display attributes that determine the general appearance of check box on the screen in unchecked state."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterUncheckedGlyphStyle Unchecked
        {
            get { return (DataFilterUncheckedGlyphStyle)GetProperty("Unchecked"); }
            internal set { SetProperty(value, "Unchecked"); }
        }
        /// <summary>
        /// Indicates whether Unchecked should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeUnchecked()
        {
            // Serialized only when the unchecked state style holds a non-default value.
            return !Unchecked.IsDefault;
        }
        /// <summary>
        /// Reset Unchecked to default value.
        /// </summary>
        protected void ResetUnchecked()
        {
            Unchecked.Reset();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of check box on the screen in Indeterminate state.
        /// </summary>
        [C1Description("DataFilterCheckBoxGlyphStyle.Indeterminate", "Gets style containing display attributes that determine the general appearance of check box on the screen in Indeterminate state."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterIndeterminateGlyphStyle Indeterminate
        {
            get { return (DataFilterIndeterminateGlyphStyle)GetProperty("Indeterminate"); }
            internal set { SetProperty(value, "Indeterminate"); }
        }
        /// <summary>
        /// Indicates whether Indeterminate should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeIndeterminate()
        {
            // Serialized only when the indeterminate state style holds a non-default value.
            return !Indeterminate.IsDefault;
        }
        /// <summary>
        /// Reset Indeterminate to default value.
        /// </summary>
        protected void ResetIndeterminate()
        {
            Indeterminate.Reset();
        }
    }
    /// <summary>
    /// Contains checked glyph display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseItemStyle" />
    public class DataFilterCheckedGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Each check state gets its own Hot and Pressed objects, so styling one state leaves the
        /// others unchanged.
        /// </summary>
        internal DataFilterCheckedGlyphStyle()
        {
            Hot = new DataFilterCheckedGlyphHotStyle();
            Pressed = new DataFilterCheckedGlyphPressedStyle();
        }
    }
    /// <summary>
    /// Contains checked glyph element hot style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterCheckedGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterCheckedGlyphHotStyle"/> class.
        /// </summary>
        public DataFilterCheckedGlyphHotStyle()
        {
        }
    }
    /// <summary>
    /// Contains checked glyph element pressed style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterCheckedGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterCheckedGlyphPressedStyle"/> class.
        /// </summary>
        public DataFilterCheckedGlyphPressedStyle()
        {
        }
    }
    /// <summary>
    /// Contains unchecked glyph display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseItemStyle" />
    public class DataFilterUncheckedGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// The unchecked state has its own Hot and Pressed substyles.
        /// </summary>
        internal DataFilterUncheckedGlyphStyle()
        {
            Hot = new DataFilterUncheckedGlyphHotStyle();
            Pressed = new DataFilterUncheckedGlyphPressedStyle();
        }
    }
    /// <summary>
    /// Contains unchecked glyph element hot style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterUncheckedGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterUncheckedGlyphHotStyle"/> class.
        /// </summary>
        public DataFilterUncheckedGlyphHotStyle()
        {
        }
    }
    /// <summary>
    /// Contains unchecked glyph element pressed style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterUncheckedGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterUncheckedGlyphPressedStyle"/> class.
        /// </summary>
        public DataFilterUncheckedGlyphPressedStyle()
        {
        }
    }

    /// <summary>
    /// Contains indeterminate glyph display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseItemStyle" />
    public class DataFilterIndeterminateGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// The indeterminate state has its own Hot and Pressed substyles.
        /// </summary>
        internal DataFilterIndeterminateGlyphStyle()
        {
            Hot = new DataFilterIndeterminateGlyphHotStyle();
            Pressed = new DataFilterIndeterminateGlyphPressedStyle();
        }
    }
    /// <summary>
    /// Contains indeterminate glyph element hot style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterIndeterminateGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterIndeterminateGlyphHotStyle"/> class.
        /// </summary>
        public DataFilterIndeterminateGlyphHotStyle()
        {
        }
    }
    /// <summary>
    /// Contains indeterminate glyph element pressed style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterIndeterminateGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterIndeterminateGlyphPressedStyle"/> class.
        /// </summary>
        public DataFilterIndeterminateGlyphPressedStyle()
        {
        }
    }
}
