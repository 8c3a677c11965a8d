using C1.Framework;

namespace C1.Win.RulesManager.Styles {
	/// <summary>
	/// Defines a set of display attributes used to customize the appearance of an RulesManager's contract text box.
	/// </summary>
	/// <seealso cref="C1.Win.C1Themes.BaseStyle"/>
	public class TextBoxStyle: BaseElementStyle {

		internal TextBoxStyle() {
			// Every state style and the Button style is created here, because the ShouldSerialize
			// and Reset methods, and ApplyToStyle for the states it uses, dereference them without
			// null checks.
			Default = new StateElementStyle();
			Hot = new StateElementStyle();
			Selected = new StateElementStyle();
			HotSelected = new StateElementStyle();
			Disabled = new StateElementStyle();
			Invalid = new StateElementStyle();
			Button = new ClickableElementStyle();
		}

		/// <summary>
		/// Copies this style's settings into a rendering style and its state sub-styles. Returns
		/// false, and changes nothing, when dst is null.
		/// </summary>
		public override bool ApplyToStyle(C1.Framework.Style dst) {
			if(dst == null) return false;

			// The shared base attributes are applied first and the state style second. This order
			// lets values set on Default override the common ones; reversing it would let the base
			// values win.
			BaseApplyToStyle(dst);

			Default.ApplyToStyle(dst);

			// A state sub-style on the target may be null; that state is then skipped rather than
			// treated as an error.
			C1.Framework.Style dstHot = dst.Hot;
			if(dstHot != null) {
				// Each state target receives the base attributes first, so it starts from the
				// common look before its own overrides are applied.
				BaseApplyToStyle(dstHot);
				Hot.ApplyToStyle(dstHot);
			}

			// The text box's Selected style maps onto the target's Pressed state.
			C1.Framework.Style dstPressed = dst.Pressed;
			if(dstPressed != null) {
				BaseApplyToStyle (dstPressed);
				Selected.ApplyToStyle(dstPressed);
			}

			// HotSelected maps onto the target's HotPressed state, following the same pairing as
			// Selected with Pressed.
			C1.Framework.Style dstHotPressed = dst.HotPressed;
			if(dstHotPressed != null) {
				BaseApplyToStyle(dstHotPressed);
				HotSelected.ApplyToStyle(dstHotPressed);
			}

			// The Disabled state is filled the same way: base attributes first, then the Disabled
			// overrides.
			C1.Framework.Style dstDisabled = dst.Disabled;
			if(dstDisabled != null) {
				BaseApplyToStyle(dstDisabled);
				Disabled.ApplyToStyle(dstDisabled);
			}

			return true;
		}

		/// <summary>
		/// Calls the inherited ApplyToStyle directly. Calling ApplyToStyle on a state target from
		/// inside the override above would re-enter that override and apply the state styles to the
		/// wrong target. Derived classes can override this method to change what counts as the base
		/// layer.
		/// </summary>
		protected virtual void BaseApplyToStyle(C1.Framework.Style dst) {
			base.ApplyToStyle(dst);
		}

		#region Font

		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		/// <value>Text font of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextBoxStyle.Font"/> to change
		/// text font of element.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.TextBoxStyle.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.TextBoxStyle.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Font", "Gets or sets text font of element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Font Font {
			get {
				// The value is stored under the key "Font"; ShouldSerializeFont and ResetFont must
				// use the same string.
				return (System.Drawing.Font)GetProperty("Font");
			}
			set {
				SetProperty(value, "Font");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFont() {
			// Font is emitted by the designer only when it differs from its stored default.
			return !IsDefaultProperty("Font");
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFont() {
			ResetProperty("Font");
		}

		#endregion

		#region Default

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the element in the default state.
		/// </summary>
		/// <value>Instance of <see cref="StateElementStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextBoxStyle.Default"/> to change
		/// text font of element in the default state.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.TextBoxStyle.Default.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.TextBoxStyle.Default.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Default", "Gets style containing display attributes that determine the general appearance of the element in the default state.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public StateElementStyle Default {
			get {
				// Default is serialized as Content: the designer writes into this existing child
				// rather than assigning a new one.
				return (StateElementStyle)GetProperty("Default");
			}
			set {
				SetProperty(value, "Default");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDefault() {
			// Default is written only when some nested value has changed.
			return !Default.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetDefault() {
			// Default is reset in place, so references to it stay valid.
			Default.Reset();
		}

		#endregion

		#region Hot

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
		/// </summary>
		/// <value>Instance of <see cref="StateElementStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextBoxStyle.Hot"/> to change
		/// text font of element when the cursor is over it.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.TextBoxStyle.Hot.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.TextBoxStyle.Hot.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public StateElementStyle Hot {
			get {
				// The value is stored under the key "Hot"; it is applied to the target's Hot
				// sub-style in ApplyToStyle.
				return (StateElementStyle)GetProperty("Hot");
			}
			set {
				SetProperty(value, "Hot");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHot() {
			// Hot is written only when changed from its defaults.
			return !Hot.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHot() {
			Hot.Reset();
		}

		#endregion

		#region Selected

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the element when it is selected.
		/// </summary>
		/// <value>Instance of <see cref="StateElementStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextBoxStyle.Selected"/> to change
		/// text font of element when it is selected.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.TextBoxStyle.Selected.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.TextBoxStyle.Selected.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the element when it is selected.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public StateElementStyle Selected {
			get {
				// The value is stored under the key "Selected"; ApplyToStyle applies it to the
				// target's Pressed sub-style.
				return (StateElementStyle)GetProperty("Selected");
			}
			set {
				SetProperty(value, "Selected");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeSelected() {
			// Selected is written only when changed from its defaults.
			return !Selected.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetSelected() {
			Selected.Reset();
		}

		#endregion

		#region HotSelected

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the element when it is selected and the cursor is over it.
		/// </summary>
		/// <value>Instance of <see cref="StateElementStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextBoxStyle.HotSelected"/> to change
		/// text font of element when it is selected and the cursor is over it.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.TextBoxStyle.HotSelected.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.TextBoxStyle.HotSelected.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.HotSelected", "Gets style containing display attributes that determine the general appearance of the element when it is selected and the cursor is over it.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public StateElementStyle HotSelected {
			get {
				// The value is stored under the key "HotSelected"; ApplyToStyle applies it to the
				// target's HotPressed sub-style.
				return (StateElementStyle)GetProperty("HotSelected");
			}
			set {
				SetProperty(value, "HotSelected");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHotSelected() {
			// HotSelected is written only when changed from its defaults.
			return !HotSelected.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHotSelected() {
			HotSelected.Reset();
		}

		#endregion

		#region Disabled

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the element when it is disabled.
		/// </summary>
		/// <value>Instance of <see cref="StateElementStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextBoxStyle.Disabled"/> to change
		/// text font of element when it is disabled.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.TextBoxStyle.Disabled.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.TextBoxStyle.Disabled.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Disabled", "Gets style containing display attributes that determine the general appearance of the element when it is disabled.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public StateElementStyle Disabled {
			get {
				// The value is stored under the key "Disabled"; ApplyToStyle applies it to the
				// target's Disabled sub-style.
				return (StateElementStyle)GetProperty("Disabled");
			}
			set {
				SetProperty(value, "Disabled");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDisabled() {
			// Disabled is written only when changed from its defaults.
			return !Disabled.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetDisabled() {
			Disabled.Reset();
		}

		#endregion

		#region Invalid

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the element when it contains an invalid value.
		/// </summary>
		/// <value>Instance of <see cref="StateElementStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextBoxStyle.Invalid"/> to change
		/// text font of element when it contains an invalid value.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.TextBoxStyle.Invalid.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.TextBoxStyle.Invalid.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Default", "Gets style containing display attributes that determine the general appearance of the element when it contains an invalid value.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public StateElementStyle Invalid {
			get {
				// The value is stored under the key "Invalid", kept separately from the other
				// states.
				return (StateElementStyle)GetProperty("Invalid");
			}
			set {
				SetProperty(value, "Invalid");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeInvalid() {
			// Invalid is written only when changed from its defaults.
			return !Invalid.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetInvalid() {
			Invalid.Reset();
		}

		#endregion

		#region Button

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the drop down button.
		/// </summary>
		/// <value>Instance of <see cref="ClickableElementStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextBoxStyle.Button"/> to change
		/// text font of the drop down button.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.TextBoxStyle.Button.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.TextBoxStyle.Button.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Button", "Gets style containing display attributes that determine the general appearance of the drop down button.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public ClickableElementStyle Button {
			get {
				// The value is stored under the key "Button", holding the drop-down button's own
				// clickable-element style.
				return (ClickableElementStyle)GetProperty("Button");
			}
			set {
				SetProperty(value, "Button");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeButton() {
			// Button is written only when changed from its defaults.
			return !Button.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetButton() {
			// Button is reset in place rather than replaced.
			Button.Reset();
		}

		#endregion
	}
}
