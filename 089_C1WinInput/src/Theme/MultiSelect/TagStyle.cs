/*
 * Describes a single tag's look: on top of the shared content settings it keeps corners, padding
 * and margins, plus Hot, Pressed and Disabled sub-styles of the plain tag type. ApplyToStyle
 * writes these into a framework Style and its three state sub-styles, creating each state when
 * absent. Values sit in the base property store by name. ShouldSerialize/Reset pairs follow the
 * designer's naming convention, so renaming a property without its pair breaks default detection.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Win.Input.MultiSelect.Localization;
using C1.Framework;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class TagStyle : BaseTagStyle
    {
        /// <summary>
        /// Starts corners, padding and margins at their Reset values and creates all three state
        /// objects. ApplyToStyle requires these objects, and TagEditorThemeProvider later fills
        /// them with colors.
        /// </summary>
        internal TagStyle()
            : base()
        {
            this.Padding = Thickness.Empty;
            this.Margins = Thickness.Empty;
            this.Corners = 0;
            this.Hot = new BaseTagStyle();
            this.Pressed = new BaseTagStyle();
            this.Disabled = new BaseTagStyle();
        }

        /// <summary>
        /// The normal style goes first. For each of Hot, Pressed and Disabled, in that order, a
        /// missing destination sub-style is created and the normal corners, padding and margins are
        /// copied into it. The matching state style then applies its content settings on top, so a
        /// state changes only what its sub-style sets. Always returns true.
        /// </summary>
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            base.ApplyToStyle(dst);
            // BaseTagStyle settings come first, so the geometry written next is final for the
            // normal style.
            BaseApplyToStyle(dst);

            if (dst.Hot == null)
                dst.Hot = new C1.Framework.Style();
            BaseApplyToStyle(dst.Hot);
            this.Hot.ApplyToStyle(dst.Hot);

            if (dst.Pressed == null)
                dst.Pressed = new C1.Framework.Style();
            // Pressed is handled exactly like Hot; each state writes a separate destination, so
            // the states do not affect one another.
            BaseApplyToStyle(dst.Pressed);
            this.Pressed.ApplyToStyle(dst.Pressed);
            

            if (dst.Disabled == null)
                dst.Disabled = new C1.Framework.Style();
            BaseApplyToStyle(dst.Disabled);
            this.Disabled.ApplyToStyle(dst.Disabled);
            

            return true;
        }

        /// <summary>
        /// Copies the three values only this class defines; it is shared by the normal target and
        /// all three state targets.
        /// </summary>
        private void BaseApplyToStyle(C1.Framework.Style dst)
        {
            // The int is cast straight to the framework Corners type; for example, the default 0
            // becomes (Corners)0.
            dst.Corners = (Corners)this.Corners;
            dst.Padding = this.Padding;
            dst.Margins = this.Margins;
        }

        #region Properties

        #region Corners


        /// <summary>
        /// Gets or sets the radii of the element corners.
        /// </summary>
        [C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual int Corners
        {
            // Stored under "Corners"; the key must match ShouldSerializeCorners and ResetCorners.
            get { return (int)GetProperty("Corners"); }
            set { SetProperty(value, "Corners"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeCorners()
        {
            return !IsDefaultProperty("Corners");
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetCorners()
        {
            // Restores 0, the constructor's starting value.
            ResetProperty("Corners", 0);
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
            // Restores Thickness.Empty, as the constructor sets.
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
        public BaseTagStyle Hot
        {
            get { return (BaseTagStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHot()
        {
            return !this.Hot.IsDefault;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetHot()
        {
            this.Hot.Reset();
        }
        #endregion

        #region Pressed

        /// <summary>
        /// Gets or sets the style to be used when the element is pressed.
        /// </summary>
        [C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseTagStyle Pressed
        {
            get { return (BaseTagStyle)GetProperty("Pressed"); }
            set { SetProperty(value, "Pressed"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializePressed()
        {
            // Pressed is serialized only when a value inside it differs from its default.
            return !this.Pressed.IsDefault;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetPressed()
        {
            // Resets Pressed's values in place, keeping the object ApplyToStyle reads from.
            this.Pressed.Reset();
        }
        #endregion

        #region Disabled

        /// <summary>
        /// Gets or sets the style to be used when the element is disabled.
        /// </summary>
        [C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseTagStyle Disabled
        {
            get { return (BaseTagStyle)GetProperty("Disabled"); }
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
