/*
 * Describes a check box's appearance as a tree of nested styles. CheckBoxStyle holds a border
 * thickness and separate Text and Glyph styles. The text style holds default and disabled state
 * styles. The glyph style holds a Checked item and an Unchecked item, and each item carries the
 * five hover and press states through ItemStyle. Every value lives in the inherited property store
 * under its property name. The one piece of logic is CheckBoxGlyphItemStyle.Parent, which points
 * the Unchecked item at its Checked sibling so the two glyph states are linked for style
 * inheritance. The ShouldSerialize and Reset pairs follow the designer naming pattern.
 */
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Represents style for CheckBox control.
    /// </summary>
    public class CheckBoxStyle : BaseC1FrameworkStyle
    {
        #region Constructors

        /// <summary>
        /// Creates the Text and Glyph children up front, so ShouldSerializeText, ResetText and
        /// their Glyph counterparts can call into them without a null check.
        /// </summary>
        internal CheckBoxStyle()
        {
            Border = Thickness.Empty;

            Text = new CheckBoxTextStyle();
            Glyph = new CheckBoxGlyphStyle();
        }

        #endregion

        #region Properties.

        #region Border

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.Border", "The thickness of the border around the element.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public virtual C1.Framework.Thickness Border
        {
            get { return ((C1.Framework.Thickness)GetProperty("Border")); }
            set { SetProperty(value, "Border"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty("Border");
        }

        /// <exclude/>
        protected void ResetBorder()
        {
            ResetProperty("Border");
        }

        #endregion Border

        #region Text

        /// <summary>
        /// Gets or sets the style used to draw a text.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("CheckBoxStyle.Text", "The style containing display attributes that determine the general appearance of the text.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CheckBoxTextStyle Text
        {
            get { return ((CheckBoxTextStyle)GetProperty("Text")); }
            set { SetProperty(value, "Text"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeText()
        {
            // Text counts as changed only when the nested style reports it is not default. With
            // Content visibility, the designer writes Text's inner properties instead of assigning
            // a new object.
            return !Text.IsDefault;
        }

        /// <exclude/>
        protected void ResetText()
        {
            // Resets the existing Text object in place, so the instance stored under "Text" is
            // kept.
            Text.Reset();
        }

        #endregion Text

        #region Glyph

        /// <summary>
        /// Gets or sets the style used to draw a glyph.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("CheckBoxStyle.Glyph", "The style containing display attributes that determine the general appearance of the glyph")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CheckBoxGlyphStyle Glyph
        {
            get { return ((CheckBoxGlyphStyle)GetProperty("Glyph")); }
            set { SetProperty(value, "Glyph"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeGlyph()
        {
            // Serialized only when the glyph style, and so one of its Checked or Unchecked items,
            // reports a non-default state.
            return !Glyph.IsDefault;
        }

        /// <exclude/>
        protected void ResetGlyph()
        {
            Glyph.Reset();
        }

        #endregion Glyph

        #endregion
    }

    /// <summary>
    /// Represents style for text of C1CheckBox.
    /// </summary>
    public class CheckBoxTextStyle : BaseC1FrameworkStyle
    {
        #region Constructors

        /// <summary>
        /// Only two states exist for text: Default and Disabled. Both are StateElementStyle, so
        /// Disabled resolves its Parent to the Default sibling held by this style, unless the owner
        /// provides a long-distance parent with a "Disabled" property.
        /// </summary>
        internal CheckBoxTextStyle()
        {
            Default = new StateElementStyle();
            Disabled = new StateElementStyle();
        }

        #endregion

        #region Properties.

        #region Default

        /// <summary>
        /// Gets or sets the style used to draw a text in default state.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public StateElementStyle Default
        {
            get { return ((StateElementStyle)GetProperty("Default")); }
            set { SetProperty(value, "Default"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeDefault()
        {
            return !Default.IsDefault;
        }

        /// <exclude/>
        protected void ResetDefault()
        {
            Default.Reset();
        }

        #endregion Default

        #region Disabled

        /// <summary>
        /// Gets or sets the style used to draw a text in disabled state.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public StateElementStyle Disabled
        {
            get { return ((StateElementStyle)GetProperty("Disabled")); }
            set { SetProperty(value, "Disabled"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }

        /// <exclude/>
        protected void ResetDisabled()
        {
            Disabled.Reset();
        }

        #endregion Disabled
         
        #endregion
    }

    /// <summary>
    /// Represents style for glyph of C1CheckBox.
    /// </summary>
    public class CheckBoxGlyphStyle : BaseC1FrameworkStyle
    {
        #region Constructors

        /// <summary>
        /// Both glyph items are created here. Unchecked later finds Checked by name through the
        /// Parent override below, so Checked must stay stored under the key "Checked".
        /// </summary>
        internal CheckBoxGlyphStyle()
        {
            Checked = new CheckBoxGlyphItemStyle();
            Unchecked = new CheckBoxGlyphItemStyle();
        }

        #endregion

        #region Properties.

        #region Checked

        /// <summary>
        /// Gets or sets the style used to draw checked state.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("CheckBoxGlyphStyle.Checked", "The style containing display attributes that determine the general appearance of the glyph element in the checked state.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CheckBoxGlyphItemStyle Checked
        {
            get { return ((CheckBoxGlyphItemStyle)GetProperty("Checked")); }
            set { SetProperty(value, "Checked"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeChecked()
        {
            return !Checked.IsDefault;
        }

        /// <exclude/>
        protected void ResetChecked()
        {
            Checked.Reset();
        }

        #endregion Checked

        #region Unchecked

        /// <summary>
        /// Gets or sets the style used to draw unchecked state.
        /// </summary>
        [C1.Win.Input.Localization.C1Description("CheckBoxGlyphStyle.Unchecked", "The style containing display attributes that determine the general appearance of the glyph element in the unchecked state.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CheckBoxGlyphItemStyle Unchecked
        {
            get { return ((CheckBoxGlyphItemStyle)GetProperty("Unchecked")); }
            set { SetProperty(value, "Unchecked"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeUnchecked()
        {
            return !Unchecked.IsDefault;
        }

        /// <exclude/>
        protected void ResetUnchecked()
        {
            Unchecked.Reset();
        }
        #endregion Unchecked
         
        #endregion
    }

    /// <summary>
    /// Represents state item of checkbox.
    /// </summary>
    public class CheckBoxGlyphItemStyle : ItemStyle<StateGlyphStyle>
    {
        #region Private fields.

        /// <summary>
        /// Property key of the sibling item used as the parent. It is static and shared by every
        /// glyph item, so renaming the Checked property means changing this string too.
        /// </summary>
        private static string s_parentPropertyName = "Checked";

        #endregion

        #region Protected properties.

        /// <summary>
        /// Gets a parent styled collection of properties.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected override StyledPropertyCollection Parent
        {
            // This override is also what ItemStyle returns from
            // ILongDistanceInheritance.GetParent. A StateElementBaseStyle nested inside the
            // Unchecked item that asks its owner for a long-distance parent is therefore led into
            // the Checked item, where it looks up its own name.
            get
            {
                // Owner is the style that holds this item. With no owner there is nothing to look
                // up, and the result is null.
                var parent = Owner;
                if (parent != null)
                {
                    object tmp;

                    // Try to get style from the parent.
                    if (Name != s_parentPropertyName && parent.TryGetProperty(out tmp, s_parentPropertyName))
                    {
                        // Example: for the item stored as "Unchecked", Name differs from "Checked"
                        // and the owner has a "Checked" property, so that item becomes the parent.
                        // For the Checked item itself the name test fails, which keeps it from
                        // naming itself as its own parent. If the stored value is not a
                        // StyledPropertyCollection, the as-cast gives null.
                        return tmp as StyledPropertyCollection;
                    }
                }

                // Reached for the Checked item, for an item with no owner, and when the owner has
                // no "Checked" property.
                return null;
            }
        }

        #endregion

        #region Public.

        /// <summary>
        /// Initialize a new instance of the <see cref="CheckBoxGlyphItemStyle"/> class.
        /// </summary>
        public CheckBoxGlyphItemStyle()
        {
        }

        #endregion
    }
}
