using C1.Win.Input.Localization;
using C1.Win.Input.Theming;
using C1.Win.Themes;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using C1.Framework;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Provides element styles for the <see cref="Input.C1TextBox"/> element.
    /// </summary>
    [Editor(
        "C1.Win.Themes.Design.BaseThemesEditor, C1.Win.GaldaZo.5.Design",
        "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [ComVisible(false)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class TextBoxStyles : InputEditorStyles
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="TextBoxStyles" /> class from being created.
        /// </summary>
        protected TextBoxStyles() : this(null)
        {
        }

        /// <summary>
        /// The parameterless constructor passes a null provider here, so this path has to work
        /// without a theme provider.
        /// </summary>
        protected internal TextBoxStyles(BaseThemeProvider provider) : base(provider)
        {
            // The root path selects the C1TextBox section of a theme.
            Root = "GaldaZo\\C1TextBox";
            // MarkEmptyColor starts as Empty, which means no special color until a theme or the
            // user sets one.
            MarkEmptyColor = System.Drawing.Color.Empty;

            // All five state styles are created so the designer and serialization methods never
            // see null.
            Default = new StateElementStyle();
            Hot = new StateElementStyle();
            Focused = new StateElementStyle();
            Readonly = new StateElementStyle();
            Disabled = new StateElementStyle();
        }

        #region MarkEmptyColor

        /// <summary>
        /// Gets or sets the <see cref="InputEditorStyles"/> component's MarkEmptyColor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.MarkEmptyColor", "The System.Drawing.Color used to paint the empty mark.")]
        public System.Drawing.Color MarkEmptyColor
        {
            // The unboxing cast requires a Color to be stored under this key.
            get { return (System.Drawing.Color)GetProperty("MarkEmptyColor"); }
            set { SetProperty(value, "MarkEmptyColor"); }
        }

        /// <summary>
        /// Indicates whether the MarkEmptyColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializeMarkEmptyColor() { return !IsDefaultProperty("MarkEmptyColor"); }

        /// <summary>
        /// Resets the MarkEmptyColor property.
        /// </summary>
        protected void ResetMarkEmptyColor() { ResetProperty("MarkEmptyColor"); }

        #endregion MarkEmptyColor

        #region Default

        /// <summary>
        /// Gets or sets <see cref="StateElementStyle"/> with content and display attributes for the default element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        public StateElementStyle Default
        {
            // Default, Hot, Focused, Readonly and Disabled are kept as separate states, and each
            // is saved only when it differs from its defaults.
            get { return (StateElementStyle)GetProperty("Default"); }
            set { SetProperty(value, "Default"); }
        }

        /// <summary>
        /// Indicates whether the Default property should be persisted.
        /// </summary>
        protected bool ShouldSerializeDefault() { return !Default.IsDefault; }

        /// <summary>
        /// Reset the Default property should be persisted.
        /// </summary>
        protected void ResetDefault() { Default.Reset(); }

        #endregion Default

        #region Hot

        /// <summary>
        /// Gets or sets <see cref="StateElementStyle"/> with content and display attributes for the hot element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        public StateElementStyle Hot
        {
            get { return (StateElementStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }

        /// <summary>
        /// Indicates whether the Hot property should be persisted.
        /// </summary>
        protected bool ShouldSerializeHot() { return !Hot.IsDefault; }

        /// <summary>
        /// Reset the Hot property should be persisted.
        /// </summary>
        protected void ResetHot() { Hot.Reset(); }

        #endregion Hot

        #region Focused

        /// <summary>
        /// Gets or sets <see cref="StateElementStyle"/> with content and display attributes for the focused element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Focused", "The style containing display attributes that determine the general appearance of the focused element on the screen.")]
        public StateElementStyle Focused
        {
            get { return (StateElementStyle)GetProperty("Focused"); }
            set { SetProperty(value, "Focused"); }
        }

        /// <summary>
        /// Indicates whether the Focused property should be persisted.
        /// </summary>
        protected bool ShouldSerializeFocused() { return !Focused.IsDefault; }

        /// <summary>
        /// Reset the Focused property should be persisted.
        /// </summary>
        protected void ResetFocused() { Focused.Reset(); }

        #endregion Focused

        #region Readonly

        /// <summary>
        /// Gets or sets <see cref="StateElementStyle"/> with content and display attributes for the readonly element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Readonly", "The style containing display attributes that determine the general appearance of the readonly element on the screen.")]
        public StateElementStyle Readonly
        {
            // The key and the property name are spelled "Readonly", and theme data has to use that
            // exact spelling.
            get { return (StateElementStyle)GetProperty("Readonly"); }
            set { SetProperty(value, "Readonly"); }
        }

        /// <summary>
        /// Indicates whether the Readonly property should be persisted.
        /// </summary>
        protected bool ShouldSerializeReadonly() { return !Readonly.IsDefault; }

        /// <summary>
        /// Reset the Readonly property should be persisted.
        /// </summary>
        protected void ResetReadonly() { Readonly.Reset(); }

        #endregion Readonly

        #region Disabled

        /// <summary>
        /// Gets or sets <see cref="StateElementStyle"/> with content and display attributes for the disabled element state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
        public StateElementStyle Disabled
        {
            get { return (StateElementStyle)GetProperty("Disabled"); }
            set { SetProperty(value, "Disabled"); }
        }

        /// <summary>
        /// Indicates whether the Disabled property should be persisted.
        /// </summary>
        protected bool ShouldSerializeDisabled() { return !Disabled.IsDefault; }

        /// <summary>
        /// Reset the Disabled property should be persisted.
        /// </summary>
        protected void ResetDisabled() { Disabled.Reset(); }

        #endregion Disabled
    }
}
