using C1.Framework;
using C1.Win.RulesManager;
using C1.Win.RulesManager.Styles;
using System.Reflection;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using System.Drawing;
using System.Drawing.Drawing2D;
using static C1.Win.RulesManager.Util;
using C1.Win.Themes;
using SmartAssembly.Attributes;

namespace C1.Win.RulesManager.Styles
{
    /// <summary>
    /// Defines a style used to paint the combo, custom control and md lookup textbox.
    /// </summary>
    public class TextBoxStyle : BaseElementStyle
    {
        /// <summary>
        /// Every state style and the button style is created here, so ApplyToStyle and the
        /// ShouldSerialize and Reset methods can use them without null checks.
        /// </summary>
        internal TextBoxStyle() 
        {
            Default = new StateElementStyle();
            Hot = new StateElementStyle();
            Selected = new StateElementStyle();
            HotSelected = new StateElementStyle();
            Disabled = new StateElementStyle();
            Invalid = new StateElementStyle();
            Button = new ClickableElementStyle();
        }
        #region public interface

        /// <summary>
        /// Each state style of dst gets the shared base settings first and then its own state
        /// settings, so state values override the shared ones. A state missing on dst (null) is
        /// skipped. Invalid and Button are not applied here.
        /// </summary>
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            if (dst == null)
                return false;

            // The base settings go to dst before Default, so Default wins where both set a value.
            BaseApplyToStyle(dst);

            // applying default master style
            Default.ApplyToStyle(dst);

            // applying hot master style
            var newStyle = dst.Hot;
            // Hot maps onto dst.Hot, and the base settings are reapplied first so this state does
            // not keep values left over from another one.
            if (newStyle != null)
            {
                BaseApplyToStyle(newStyle);
                Hot.ApplyToStyle(newStyle);
            }

            // applying pressed master style
            newStyle = dst.Pressed;
            // Selected maps onto dst.Pressed, because the target style names the state "pressed".
            if (newStyle != null)
            {
                BaseApplyToStyle(newStyle);
                Selected.ApplyToStyle(newStyle);
            }

            // applying hot pressed master style
            newStyle = dst.HotPressed;

            // HotSelected maps onto dst.HotPressed.
            if (newStyle != null)
            {
                BaseApplyToStyle(newStyle);
                HotSelected.ApplyToStyle(newStyle);
            }

            // applying disabled master style
            newStyle = dst.Disabled;
            
            if (newStyle != null)
            {
                BaseApplyToStyle(newStyle);
                Disabled.ApplyToStyle(newStyle);
            }
            // Reaching this point always returns true, even if some state styles of dst were null
            // and skipped.
            return true;
        }

        /// <summary>
        /// A virtual hook, so a derived style can change what is copied into each state without
        /// changing the order above. It calls base.ApplyToStyle directly, which avoids a recursive
        /// call into this class's override.
        /// </summary>
        protected virtual void BaseApplyToStyle(C1.Framework.Style dst)
        {
            base.ApplyToStyle(dst);
        }

        #endregion
        #region new properties

        /// <summary>
        /// Gets or sets text font of element.
        /// </summary>
        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetFont()
        {
            ResetProperty("Font");
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the element in the default state.
        /// </summary>
        [C1Description("Style.Default", "Gets style containing display attributes that determine the general appearance of the element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Default
        {
            get { return (StateElementStyle)GetProperty("Default"); }
            set { SetProperty(value, "Default"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeDefault()
        {
            // Default is saved as content only when one of its settings has been changed.
            return !Default.IsDefault;
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetDefault()
        {
            // Resets the existing state style in place instead of creating a new one.
            Default.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Hot
        {
            get { return (StateElementStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeHot()
        {
            return !Hot.IsDefault;
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetHot()
        {
            Hot.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general
        /// appearance of the element when it is selected.
        /// </summary>
        [C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the element when it is selected.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Selected
        {
            get { return (StateElementStyle)GetProperty("Selected"); }
            set { SetProperty(value, "Selected"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeSelected()
        {
            return !Selected.IsDefault;
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetSelected()
        {
            Selected.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of the element when it is selected and the cursor is over it.
        /// </summary>
        [C1Description("Style.HotSelected", "Gets style containing display attributes that determine the general appearance of the element when it is selected and the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle HotSelected
        {
            get { return (StateElementStyle)GetProperty("HotSelected"); }
            set { SetProperty(value, "HotSelected"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeHotSelected()
        {
            return !HotSelected.IsDefault;
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetHotSelected()
        {
            HotSelected.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general
        /// appearance of the element when it is disabled.
        /// </summary>
        [C1Description("Style.Disabled", "Gets style containing display attributes that determine the general appearance of the element when it is disabled.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Disabled
        {
            get { return (StateElementStyle)GetProperty("Disabled"); }
            set { SetProperty(value, "Disabled"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetDisabled()
        {
            Disabled.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of the element when it contains an invalid value.
        /// </summary>
        [C1Description("Style.Default", "Gets style containing display attributes that determine the general appearance of the element when it contains an invalid value.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Invalid
        {
            // Invalid is stored and saved like the other states.
            get { return (StateElementStyle)GetProperty("Invalid"); }
            set { SetProperty(value, "Invalid"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeInvalid()
        {
            return !Invalid.IsDefault;
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetInvalid()
        {
            Invalid.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the drop down button.
        /// </summary>
        [C1Description("Style.Button", "Gets style containing display attributes that determine the general appearance of the drop down button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ClickableElementStyle Button
        {
            get { return (ClickableElementStyle)GetProperty("Button"); }
            set { SetProperty(value, "Button"); }
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal bool ShouldSerializeButton()
        {
            // The button style is saved only when one of its settings differs from its defaults.
            return !Button.IsDefault;
        }
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
        internal void ResetButton()
        {
            Button.Reset();
        }
        #endregion
    }
}
