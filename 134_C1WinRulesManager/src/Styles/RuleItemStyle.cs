namespace C1.Win.RulesManager.Styles {

	/// <summary>
	/// Defines a set of display attributes used to customize the appearance of an RulesManager's rule item.
	/// </summary>
	/// <seealso cref="C1.Win.C1Themes.BaseStyle"/>
	public class RuleItemStyle: ClickableElementStyle {

		internal RuleItemStyle() {
			// Font2 starts as null, meaning no label font is set until one is assigned.
			Font2 = null;

			// Every nested style is created before any other use. The ShouldSerialize and Reset
			// methods below call IsDefault and Reset on them without null checks.
			Glyph = new ClickableElementStyle();
			Default = new StateElementStyle();
			Hot = new StateElementStyle();
			Pressed = new StateElementStyle();
			HotPressed = new StateElementStyle();
		}

		#region Font

		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		/// <value>Text font of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.RuleItemStyle.Font"/>.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.RuleItemStyle.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.RuleItemStyle.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Font", "Gets or sets text font of element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Font Font {
			get {
				// The "Font" key is shared by the getter, setter, ShouldSerializeFont and
				// ResetFont; all four must use the same string.
				return (System.Drawing.Font)GetProperty("Font");
			}
			set {
				SetProperty(value, "Font");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFont() {
			return !IsDefaultProperty("Font");
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFont() {
			ResetProperty("Font");
		}

		#endregion

		#region Font2

		/// <summary>
		/// Gets or sets label font of the element.
		/// </summary>
		/// <value>Text font of the element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.RuleItemStyle.Font2"/> to change
		/// label font of element.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.RuleItemStyle.Font2 = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.RuleItemStyle.Font2 = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Font2", "Gets or sets label font of the element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Font Font2 {
			get {
				// Font2 has its own "Font2" key, so setting or resetting it never affects Font.
				return (System.Drawing.Font)GetProperty("Font2");
			}
			set {
				SetProperty(value, "Font2");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFont2() {
			// Found by name by the designer. The property emits code only while Font2 differs from
			// its stored default.
			return !IsDefaultProperty("Font2");
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFont2() {
			ResetProperty("Font2");
		}

		#endregion

		#region Glyph

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the glyph button.
		/// </summary>
		/// <value>Instance of <see cref="ClickableElementStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.RuleItemStyle.Glyph"/> to change
		/// text font of the glyph button.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.RuleItemStyle.Glyph.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.RuleItemStyle.Glyph.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph button.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public ClickableElementStyle Glyph {
			get {
				// Glyph is serialized as Content, so the designer writes into this existing child
				// instead of replacing it.
				return (ClickableElementStyle)GetProperty("Glyph");
			}
			set {
				SetProperty(value, "Glyph");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeGlyph() {
			// Glyph depends on the instance created in the constructor. If Glyph is set to null,
			// this method and ResetGlyph will throw.
			return !Glyph.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetGlyph() {
			// Reset clears Glyph's values in place, so the object identity is kept.
			Glyph.Reset();
		}

		#endregion
	}
}
