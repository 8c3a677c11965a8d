using C1.Win.Themes;
using C1.Win.DataFilter.Localization;
using C1.Framework;
using System.ComponentModel;
using C1.Win.DataFilter.Design.TypeConverters;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Contains caption display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseTextElementStyle" />
    public class DataFilterCaptionStyle : BaseTextElementStyle
    {
        /// <summary>
        /// WordWrap is set false to match ResetWordWrap, and both glyph styles are created so the
        /// serialization checks never see null.
        /// </summary>
        internal DataFilterCaptionStyle()
        {
            WordWrap = false;
            Glyph = new DataFilterCaptionGlyphStyle();
            FilterClearGlyph = new DataFilterClearGlyphStyle();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the glyph on the screen.
        /// </summary>
        [C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph on the screen."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCaptionGlyphStyle Glyph
        {
            get { return (DataFilterCaptionGlyphStyle)GetProperty("Glyph"); }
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
            // Restores the existing glyph style in place rather than building a new one.
            Glyph.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the clear filter button
        /// glyph on the screen.
        /// </summary>
        [C1Description("Style.FilterClearGlyph", "Gets style containing display attributes that determine the general appearance of the clear filter button glyph on the screen."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterClearGlyphStyle FilterClearGlyph
        {
            get { return (DataFilterClearGlyphStyle)GetProperty("FilterClearGlyph"); }
            internal set { SetProperty(value, "FilterClearGlyph"); }
        }
        /// <summary>
        /// Indicates whether FilterClearGlyph should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeFilterClearGlyph()
        {
            return !FilterClearGlyph.IsDefault;
        }
        /// <summary>
        /// Reset FilterClearGlyph to default value.
        /// </summary>
        protected void ResetFilterClearGlyph()
        {
            // The same child object stays in use after the reset.
            FilterClearGlyph.Reset();
        }
        /// <summary>
        /// Gets or sets whether the text should be wrapped when it reaches the border of the column.
        /// </summary>
        /// <value>
        /// Whether text in the cell should be wrapped.
        /// </value>
        [C1Description("Style.WordWrap", "Gets or sets whether text should be allowed to wrap."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool WordWrap
        {
            get { return (bool)GetProperty("WordWrap"); }
            set { SetProperty(value, "WordWrap"); }
        }
        /// <summary>
        /// Indicates whether WordWrap should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeWordWrap()
        {
            return !IsDefaultProperty("WordWrap");
        }
        /// <summary>
        /// Reset WordWrap to default value.
        /// </summary>
        protected void ResetWordWrap()
        {
            ResetProperty("WordWrap", false);
        }
    }
    /// <summary>
    /// Contains caption glyph display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.Themes.BaseC1FrameworkStyle" />
    public class DataFilterCaptionGlyphStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Padding and margins start empty to match their Reset defaults, and the expanded and
        /// collapsed child styles are built here so they are never null.
        /// </summary>
        internal DataFilterCaptionGlyphStyle()
        {
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            Expanded = new DataFilterExpandedGlyphStyle();
            Collapsed = new DataFilterCollapsedGlyphStyle();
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
            set { SetProperty(value, "Padding"); }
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
            // Thickness.Empty must match the value set in the constructor, or a new style would be
            // serialized as changed.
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
            set { SetProperty(value, "Margins"); }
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
            // Same default as the constructor, Thickness.Empty.
            ResetProperty("Margins", Thickness.Empty);
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the glyph on the screen in expanded state.
        /// </summary>
        [C1Description("Style.Expanded", "Gets style containing display attributes that determine the general appearance of the glyph on the screen in expanded state."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterExpandedGlyphStyle Expanded
        {
            get { return (DataFilterExpandedGlyphStyle)GetProperty("Expanded"); }
            internal set { SetProperty(value, "Expanded"); }
        }
        /// <summary>
        /// Indicates whether Expanded should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeExpanded()
        {
            return !Expanded.IsDefault;
        }
        /// <summary>
        /// Reset Expanded to default value.
        /// </summary>
        protected void ResetExpanded()
        {
            Expanded.Reset();
        }
        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the glyph on the screen in collapsed state.
        /// </summary>
        [C1Description("Style.Expanded", "Gets style containing display attributes that determine the general appearance of the glyph on the screen in collapsed state."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCollapsedGlyphStyle Collapsed
        {
            get { return (DataFilterCollapsedGlyphStyle)GetProperty("Collapsed"); }
            internal set { SetProperty(value, "Collapsed"); }
        }
        /// <summary>
        /// Indicates whether Collapsed should be serialized.
        /// </summary>
        /// <returns><c>true</c> if should be serialized; otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeCollapsed()
        {
            return !Collapsed.IsDefault;
        }
        /// <summary>
        /// Reset Collapsed to default value.
        /// </summary>
        protected void ResetCollapsed()
        {
            // Resets the existing collapsed style in place.
            Collapsed.Reset();
        }
    }
    /// <summary>
    /// Contains expanded glyph display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseItemStyle" />
    public class DataFilterExpandedGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// The Hot and Pressed states are created for each glyph state, so every state has its own
        /// substyle objects.
        /// </summary>
        internal DataFilterExpandedGlyphStyle()
        {
            Hot = new DataFilterExpandedGlyphHotStyle();
            Pressed = new DataFilterExpandedGlyphPressedStyle();
        }
    }
    /// <summary>
    /// Contains expanded glyph element hot style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterExpandedGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterExpandedGlyphHotStyle"/> class.
        /// </summary>
        public DataFilterExpandedGlyphHotStyle()
        {
        }
    }
    /// <summary>
    /// Contains expanded glyph element pressed style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterExpandedGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterExpandedGlyphPressedStyle"/> class.
        /// </summary>
        public DataFilterExpandedGlyphPressedStyle()
        {
        }
    }

    /// <summary>
    /// Contains collapsed glyph display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseItemStyle" />
    public class DataFilterCollapsedGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Gives the collapsed glyph its own Hot and Pressed objects, separate from those of the
        /// expanded glyph.
        /// </summary>
        internal DataFilterCollapsedGlyphStyle()
        {
            Hot = new DataFilterCollapsedGlyphHotStyle();
            Pressed = new DataFilterCollapsedGlyphPressedStyle();
        }
    }
    /// <summary>
    /// Contains collapsed glyph element hot style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterCollapsedGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterCollapsedGlyphHotStyle"/> class.
        /// </summary>
        public DataFilterCollapsedGlyphHotStyle()
        {
        }
    }
    /// <summary>
    /// Contains collapsed glyph element pressed style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterCollapsedGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterCollapsedGlyphPressedStyle"/> class.
        /// </summary>
        public DataFilterCollapsedGlyphPressedStyle()
        {
        }
    }

    /// <summary>
    /// Contains clear glyph display style information for all the states combined.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseItemStyle" />
    public class DataFilterClearGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Hot and Pressed are created here so the clear glyph's states are never null.
        /// </summary>
        internal DataFilterClearGlyphStyle()
        {
            Hot = new DataFilterClearGlyphHotStyle();
            Pressed = new DataFilterClearGlyphPressedStyle();
        }
    }
    /// <summary>
    /// Contains clear glyph element hot style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterClearGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterClearGlyphHotStyle"/> class.
        /// </summary>
        public DataFilterClearGlyphHotStyle()
        {
        }
    }
    /// <summary>
    /// Contains clear glyph element pressed style style information.
    /// </summary>
    /// <seealso cref="C1.Win.DataFilter.Styles.BaseSubItemStyle" />
    public class DataFilterClearGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterClearGlyphPressedStyle"/> class.
        /// </summary>
        public DataFilterClearGlyphPressedStyle()
        {
        }
    }
}
