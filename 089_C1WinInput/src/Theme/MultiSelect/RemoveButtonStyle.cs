/*
 * Describes the remove button's look: on top of the shared content settings it stores corners,
 * padding, margins and a back image, plus separate Hot and Disabled sub-styles. ApplyToStyle
 * writes all of this into a framework Style and fills dst.Hot and dst.Disabled the same way. Each
 * property lives in the base class's named property store through GetProperty and SetProperty.
 * Paired ShouldSerialize/Reset methods tell the designer when a value differs from its default and
 * how to restore it. Hot and Disabled are serialized by content, so the designer writes their
 * inner values rather than replacing the objects.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Win.Input.MultiSelect.Localization;
using C1.Framework;
using System.Drawing;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class RemoveButtonStyle : BaseRemoveButtonStyle
    {
        /// <summary>
        /// Starts every value at the one its Reset method restores. It creates the two state
        /// objects here so that ApplyToStyle and the Hot/Disabled serialization checks have
        /// instances to call into.
        /// </summary>
        internal RemoveButtonStyle()
            : base()
        {
            this.Padding = Thickness.Empty;
            this.Margins = Thickness.Empty;
            this.Corners = 0;
            this.Image = null;
            this.Hot = new BaseRemoveButtonStyle();
            this.Disabled = new BaseRemoveButtonStyle();
        }

        /// <summary>
        /// Order matters. The normal style is written first. Each state style then gets the normal
        /// geometry and image copied in before its own settings are applied, so a state overrides
        /// only what its sub-style sets and otherwise matches the normal look. Missing dst.Hot or
        /// dst.Disabled objects are created on demand. Always returns true.
        /// </summary>
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            base.ApplyToStyle(dst);
            // Runs after the base content settings, so these four values are what dst ends up with
            // for the normal state.
            BaseApplyToStyle(dst);

            if (dst.Hot == null)
                dst.Hot = new C1.Framework.Style();
            // The state inherits the normal corners, padding, margins and image, and the Hot
            // sub-style's own ApplyToStyle then runs on top of them.
            BaseApplyToStyle(dst.Hot);
            this.Hot.ApplyToStyle(dst.Hot);
            

            if (dst.Disabled == null)
                dst.Disabled = new C1.Framework.Style();
            BaseApplyToStyle(dst.Disabled);
            this.Disabled.ApplyToStyle(dst.Disabled);
            

            return true;
        }

        /// <summary>
        /// Copies the four values that only this class defines. It is shared by the normal, Hot and
        /// Disabled targets so all three stay in step.
        /// </summary>
        private void BaseApplyToStyle(C1.Framework.Style dst)
        {
            // The stored int is cast straight to the framework Corners type, so the default 0
            // becomes (Corners)0.
            dst.Corners = (Corners)this.Corners;
            dst.Padding = this.Padding;
            dst.Margins = this.Margins;
            dst.BackImage = this.Image;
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
            // The value lives in the base property store under the name "Corners"; that name must
            // match the one used by ShouldSerializeCorners and ResetCorners.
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
            // Restores 0, the same value the constructor assigns.
            ResetProperty("Corners", 0);
        }
        #endregion

        #region Image

        /// <summary>
        /// Gets the Image for the element style.
        /// </summary>
        [C1Description("Style.Image", "Gets or sets the Image for the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Image Image
        {
            get { return (Image)GetProperty("Image"); }
            set { SetProperty(value, "Image"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeImage()
        {
            return !IsDefaultProperty("Image");
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetImage()
        {
            // Restores null, matching the constructor.
            ResetProperty("Image", null);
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
        public BaseRemoveButtonStyle Hot
        {
            get { return (BaseRemoveButtonStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHot()
        {
            // Whether Hot is serialized depends on whether any value inside the nested style
            // differs from its default, not on the object reference.
            return !this.Hot.IsDefault;
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetHot()
        {
            // Resets the nested style's contents in place; the Hot object itself is kept.
            this.Hot.Reset();
        }
        #endregion

        #region Disabled

        /// <summary>
        /// Gets or sets the style to be used when the element is disabled.
        /// </summary>
        [C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseRemoveButtonStyle Disabled
        {
            get { return (BaseRemoveButtonStyle)GetProperty("Disabled"); }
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
