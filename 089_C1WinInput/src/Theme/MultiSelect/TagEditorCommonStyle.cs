/*
 * Describes the overall tag editor look: on top of the shared content settings it keeps font,
 * padding and margins, plus Hot and Disabled sub-styles of the plain base type. ApplyToStyle
 * writes these into a framework Style and into its Hot and Disabled sub-styles, creating them when
 * absent. Values sit in the base property store by name. ShouldSerialize/Reset pairs let the
 * designer skip defaults and restore them.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Win.Input.MultiSelect.Localization;
using C1.Framework;
using System.Drawing;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class TagEditorCommonStyle : BaseTagEditorCommonStyle
    {
        /// <summary>
        /// Sets padding and margins to the values their Reset methods restore and creates both
        /// state objects, so later calls never start from an empty slot. Font is left unassigned
        /// here.
        /// </summary>
        internal TagEditorCommonStyle()
            : base()
        {
            this.Padding = Thickness.Empty;
            this.Margins = Thickness.Empty;
            this.Hot = new BaseTagEditorCommonStyle();
            this.Disabled = new BaseTagEditorCommonStyle();
        }

        /// <summary>
        /// Writes the normal style first. Each state then receives the normal font, padding and
        /// margins before its own content style is applied over them, so a state changes only what
        /// its sub-style sets. Always returns true.
        /// </summary>
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            base.ApplyToStyle(dst);
            BaseApplyToStyle(dst);

            if (dst.Hot == null)
                dst.Hot = new C1.Framework.Style();
            BaseApplyToStyle(dst.Hot);
            this.Hot.ApplyToStyle(dst.Hot);
            

            if (dst.Disabled == null)
                dst.Disabled = new C1.Framework.Style();
            BaseApplyToStyle(dst.Disabled);
            this.Disabled.ApplyToStyle(dst.Disabled);
            

            return true;
        }

        /// <summary>
        /// Copies the three values defined only in this class; it is reused for the normal, Hot and
        /// Disabled targets.
        /// </summary>
        private void BaseApplyToStyle(C1.Framework.Style dst)
        {
            dst.Font = this.Font;
            dst.Padding = this.Padding;
            dst.Margins = this.Margins;
        }

        #region Properties

        #region Font


        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Font Font
        {
            // Stored by name; ShouldSerializeFont and ResetFont rely on the same "Font" key.
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetFont()
        {
            // Reset restores SystemFonts.DefaultFont rather than null.
            ResetProperty("Font", SystemFonts.DefaultFont);
        }
        #endregion

        #region Padding

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Padding
        {
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetPadding()
        {
            // Restores Thickness.Empty, the constructor's value.
            ResetProperty("Padding", Thickness.Empty);
        }

        #endregion

        #region Margins

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetMargins()
        {
            ResetProperty("Margins", Thickness.Empty);
        }
        #endregion

        #region Hot

        /// <summary>
        /// Gets or sets the style to be used when the element is hot.
        /// </summary>
        [C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseTagEditorCommonStyle Hot
        {
            get { return (BaseTagEditorCommonStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHot()
        {
            // Hot is written only when some value inside it differs from its default.
            return !this.Hot.IsDefault;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetHot()
        {
            // Clears the nested values in place, keeping the same object.
            this.Hot.Reset();
        }
        #endregion

        #region Disabled

        /// <summary>
        /// Gets or sets the style to be used when the element is disabled.
        /// </summary>
        [C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseTagEditorCommonStyle Disabled
        {
            get { return (BaseTagEditorCommonStyle)GetProperty("Disabled"); }
            set { SetProperty(value, "Disabled"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeDisabled()
        {
            return !this.Disabled.IsDefault;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetDisabled()
        {
            this.Disabled.Reset();
        }
        #endregion

        #endregion
    }
}
