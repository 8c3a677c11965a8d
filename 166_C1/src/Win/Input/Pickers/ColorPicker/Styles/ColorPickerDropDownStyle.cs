using System.ComponentModel;
using System.Drawing;
using C1.Win.Input.Pickers.Localization;
using System.Windows.Forms;
using C1.Win.Input.Pickers.Styles;
using C1.Win.Input.Styles;
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.Input.Pickers.ColorPicker.Styles
{
    /// <summary>
    /// Lets you get or set style for the ColorPicker dropdown.
    /// </summary>
    public class ColorPickerDropDownStyle : PickerDropDownStyle
    {
        #region Ctor and override
        /// <summary>
        /// Each sub-style gets its own instance, so changing Button never affects Tab. The Item
        /// style is created by the base constructor.
        /// </summary>
        internal ColorPickerDropDownStyle()
        {
            Button = new PickerButtonStyle();
            Tab = new PickerButtonStyle();
            Editor = new PickerEditorStyle();
        }
        #endregion

        #region Publiс properties

        /// <summary>
        /// Gets or sets the System.Drawing.Color used to paint the text.
        /// </summary>
        [C1Description("Style.ForeColor", "The System.Drawing.Color used to paint the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new global::System.Drawing.Color ForeColor
        {
            // This hides the base ForeColor with "new", so the designer serializes it as visible
            // on this type. Both read and write go through the same "ForeColor" key, so they share
            // the stored value.
            get { return (global::System.Drawing.Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        /// <summary>
        /// Determines whether the ForeColor property should be persisted.
        /// </summary>
        /// <returns>Whether the ForeColor property should be persisted.</returns>
        protected bool ShouldSerializeForeColor()
        {
            // The value is persisted only when it differs from the default, which keeps theme
            // files and designer code free of unchanged values.
            return !IsDefaultProperty("ForeColor");
        }

        /// <summary>
        /// Resets the ForeColor property to the default value.
        /// </summary>
        protected void ResetForeColor()
        {
            ResetProperty("ForeColor");
        }

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "The thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new Thickness Padding
        {
            // This hides the base Padding with "new" so it is serialized as visible. It is stored
            // under the same "Padding" key.
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }

        /// <summary>
        /// Determines whether the Padding property should be persisted.
        /// </summary>
        /// <returns>Whether the Padding property should be persisted.</returns>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }

        /// <summary>
        /// Resets the Padding property to the default value.
        /// </summary>
        protected void ResetPadding()
        {
            ResetProperty("Padding");
        }

        /// <summary>
        /// Gets or sets the style containing display attributes that determine the general appearance of buttons.
        /// </summary>
        [C1Description("ColorPickerDropDownStyle.Button", "The style containing display attributes that determine the general appearance of buttons.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PickerButtonStyle Button
        {
            get { return (PickerButtonStyle)GetProperty("Button"); }
            set { SetProperty(value, "Button"); }
        }

        /// <summary>
        /// Determines whether the Button property should be persisted.
        /// </summary>
        /// <returns>Whether the Button property should be persisted.</returns>
        protected bool ShouldSerializeButton()
        {
            // Sub-styles are serialized as Content, meaning their members are persisted and not
            // the object. So the check asks whether any member differs from its default.
            return !Button.IsDefault;
        }

        /// <summary>
        /// Resets the Button property to the default value.
        /// </summary>
        protected void ResetButton()
        {
            // Reset clears the members in place and keeps the same sub-style instance, so any
            // references held elsewhere stay valid.
            Button.Reset();
        }

        /// <summary>
        /// Gets or sets the style containing display attributes that determine the general appearance of tabs.
        /// </summary>
        [C1Description("ColorPickerDropDownStyle.Tab", "The style containing display attributes that determine the general appearance of tabs.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PickerButtonStyle Tab
        {
            get { return (PickerButtonStyle)GetProperty("Tab"); }
            set { SetProperty(value, "Tab"); }
        }

        /// <summary>
        /// Determines whether the Tab property should be persisted.
        /// </summary>
        /// <returns>Whether the Tab property should be persisted.</returns>
        protected bool ShouldSerializeTab()
        {
            // The Tab style is persisted only when one of its values differs from the default.
            return !Tab.IsDefault;
        }

        /// <summary>
        /// Resets the Tab property to the default value.
        /// </summary>
        protected void ResetTab()
        {
            Tab.Reset();
        }

        /// <summary>
        /// Gets or sets the style containing display attributes that determine the general appearance of editors.
        /// </summary>
        [C1Description("ColorPickerDropDownStyle.Editor", "The style containing display attributes that determine the general appearance of editors.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PickerEditorStyle Editor
        {
            get { return (PickerEditorStyle)GetProperty("Editor"); }
            set { SetProperty(value, "Editor"); }
        }

        /// <summary>
        /// Determines whether the Editor property should be persisted.
        /// </summary>
        /// <returns>Whether the Editor property should be persisted.</returns>
        protected bool ShouldSerializeEditor()
        {
            // The Editor style is persisted only when one of its values differs from the default.
            return !Editor.IsDefault;
        }

        /// <summary>
        /// Resets the Editor property to the default value.
        /// </summary>
        protected void ResetEditor()
        {
            Editor.Reset();
        }

        #endregion
    }
}
