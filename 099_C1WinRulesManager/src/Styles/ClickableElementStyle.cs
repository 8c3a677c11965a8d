using System.Reflection;
using SmartAssembly.Attributes;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using C1.Framework;
using C1.Win.Themes;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines the properties of the style applied to elements of the rule C1RulesManager.
	/// </summary>
    public class ClickableElementStyle : BaseElementStyle
	{
        /// <summary>
        /// Every clickable element carries four state styles; all of them are created here so
        /// ApplyToStyle can use them without null checks.
        /// </summary>
        internal ClickableElementStyle() : base()
		{
            // set default values
            Default = new StateElementStyle();
            Hot = new StateElementStyle();
            Pressed = new StateElementStyle();
            HotPressed = new StateElementStyle();
		}

		/// <summary>
		/// Applies the style described by this object to the <see cref="C1.Framework.Style" />.
		/// </summary>
		/// <param name="dst">The C1.Framework.Style to be filled.</param>
		/// <returns>
		/// Returns true if successful or false if the <see cref="Style" /> passed is null.
		/// </returns>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			// A null target returns false and does nothing.
			if (dst == null)
			{
				return false;
			}
			// Shared attributes go first and the Default state values are layered on top, so the
			// state values win where both set the same attribute.
			BaseApplyToStyle(dst);
            Default.ApplyToStyle(dst);

            // A target may lack a Hot sub-style; in that case the hot values are skipped without
            // error.
            Style hotStyle = dst.Hot;
            if (hotStyle != null)
            {
                // Each state sub-style first gets the shared attributes, then its own state
                // values, so each state is complete on its own.
                BaseApplyToStyle(hotStyle);
                Hot.ApplyToStyle(hotStyle);
            }

            Style pressedStyle = dst.Pressed;
            if (pressedStyle != null)
            {
                BaseApplyToStyle(pressedStyle);
                Pressed.ApplyToStyle(pressedStyle);
            }

            Style hotPressedStyle = dst.HotPressed;
            if (hotPressedStyle != null)
            {
                BaseApplyToStyle(hotPressedStyle);
                HotPressed.ApplyToStyle(hotPressedStyle);
            }
			return true;
		}

        /// <summary>
        /// Applies the attributes described by this object to the <see cref="C1.Framework.Style" />.
        /// </summary>
        /// <param name="dst">The C1.Framework.Style to be filled.</param>
        protected virtual void BaseApplyToStyle(C1.Framework.Style dst)
        {
            // Kept separate so ApplyToStyle can call the base behaviour on each sub-style; an
            // override changes the shared attributes for all four states.
            base.ApplyToStyle(dst);
        }

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the element in the default state.
		/// </summary>
        [C1Description("Style.Default", "Gets style containing display attributes that determine the general appearance of the element in the default state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Default
		{
            // Holds the state styles; Reset and ShouldSerialize act on the nested object, not on
            // this key.
            get { return (StateElementStyle)GetProperty("Default"); }
            set { SetProperty(value, "Default"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
        internal bool ShouldSerializeDefault()
		{
            return !Default.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
        internal void ResetDefault()
		{
            Default.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
		/// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Hot
		{
            get { return (StateElementStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeHot()
		{
			return !Hot.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetHot()
		{
			Hot.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of pressed element on the screen.
		/// </summary>
        [C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Pressed
		{
            get { return (StateElementStyle)GetProperty("Pressed"); }
            set { SetProperty(value, "Pressed"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
        internal bool ShouldSerializePressed()
		{
            return !Pressed.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
        internal void ResetPressed()
		{
            Pressed.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the pressed element on the screen when the cursor is over it.
		/// </summary>
        [C1Description("Style.HotPressed", "Gets style containing display attributes that determine the general appearance of the pressed element on the screen when the cursor is over it.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle HotPressed
		{
            get { return (StateElementStyle)GetProperty("HotPressed"); }
            set { SetProperty(value, "HotPressed"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
        internal bool ShouldSerializeHotPressed()
		{
            return !HotPressed.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
        internal void ResetHotPressed()
		{
            HotPressed.Reset();
		}
	}
}
