/*
 * Root style container for the tag editor. It groups the common, tag and remove-button styles
 * under one object built by TagEditorThemeProvider. Each group is stored in the base property
 * store by name and serialized by content, so the designer writes the nested values. Each group's
 * ShouldSerialize/Reset pair delegates to that group's own IsDefault and Reset.
 */
using C1.Win.Themes;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Input.MultiSelect;
using C1.Win.Input.MultiSelect.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class TagEditorStyles : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Passes the owning provider and null to the base, then sets Root and creates the three
        /// groups, so their getters return objects before the provider fills them.
        /// </summary>
        internal TagEditorStyles(TagEditorThemeProvider themeProvider)
            : base(themeProvider, null)
        {
            // Root is set to a fixed string; it is not derived from the provider.
            Root = "GaldaZo\\C1MultiSelect\\C1TagEditor";
            
            // Each group starts with its own constructor defaults, including fresh state
            // sub-styles. TagEditorThemeProvider.CreateEmptyTheme then overwrites colors and
            // borders on them.
            Common = new TagEditorCommonStyle();
            Tag = new TagStyle();
            RemoveButton = new RemoveButtonStyle();
        }

        #region Common
        /// <summary>Gets or sets style contains display attributes that determine the appearance of C1TagEditor control on the screen.</summary>
        [C1Description("TagEditorStyles.Common", "Gets or sets style contains display attributes that determine the appearance of C1TagEditor control on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TagEditorCommonStyle Common
        {
            get { return (TagEditorCommonStyle)GetProperty("Common"); }
            set { SetProperty(value, "Common"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeCommon()
        {
            // True once any value inside Common differs from its default.
            return !this.Common.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetCommon()
        {
            // Resets Common's values in place rather than replacing the object, so references to
            // it keep pointing at the live group.
            this.Common.Reset();
        }
        #endregion

        #region Tag

        /// <summary>Gets or sets style contains display attributes that determine the appearance of tag element on the screen.</summary>
        [C1Description("TagEditorStyles.Tag", "Gets or sets style contains display attributes that determine the appearance of tag element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TagStyle Tag
        {
            get { return (TagStyle)GetProperty("Tag"); }
            set { SetProperty(value, "Tag"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeTag()
        {
            return !this.Tag.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetTag()
        {
            this.Tag.Reset();
        }
        #endregion

        #region RemoveButton

        /// <summary>Gets or sets style contains display attributes that determine the appearance of RemoveButton element on the screen.</summary>
        [C1Description("TagEditorStyles.RemoveButton", "Gets or sets style contains display attributes that determine the appearance of RemoveButton element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RemoveButtonStyle RemoveButton
        {
            get { return (RemoveButtonStyle)GetProperty("RemoveButton"); }
            set { SetProperty(value, "RemoveButton"); }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeRemoveButton()
        {
            return !this.RemoveButton.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetRemoveButton()
        {
            this.RemoveButton.Reset();
        }
        #endregion
    }
}
