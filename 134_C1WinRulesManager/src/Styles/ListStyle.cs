namespace C1.Win.RulesManager.Styles {

	/// <summary>
	/// Defines a set of display attributes used to customize the appearance of an RulesManager's rule item.
	/// </summary>
	/// <seealso cref="C1.Win.C1Themes.BaseStyle"/>
	public class ListStyle: FormStyle {

		/// <summary>
		/// Items is created here so that ShouldSerializeItems and ResetItems, which dereference it
		/// without a null check, always have an instance to work on.
		/// </summary>
		internal ListStyle() {
			Items = new ClickableElementStyle();
		}

		#region Font

		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		/// <value>Text font of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.ListStyle.Font"/> to change
		/// text font of element.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.ListStyle.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.ListStyle.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Font", "Gets or sets text font of element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Font Font {
			get {
				// The value lives in the base property store under the key "Font"; the same key
				// string must be used in the getter, setter, ShouldSerializeFont and ResetFont, or
				// they will read and reset different entries.
				return (System.Drawing.Font)GetProperty("Font");
			}
			set {
				SetProperty(value, "Font");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeFont() {
			// The Windows Forms designer finds ShouldSerializeFont and ResetFont by name through
			// reflection. Renaming either one silently drops code generation and the "Reset" menu
			// item for Font.
			return !IsDefaultProperty("Font");
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetFont() {
			ResetProperty("Font");
		}

		#endregion

		#region Items

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the list items.
		/// </summary>
		/// <value>Instance of <see cref="ClickableElementStyle"/> containing style of element.</value>
		[C1.Win.RulesManager.Localization.C1Description("Style.Items", "Gets style containing display attributes that determine the general appearance of the list items")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public ClickableElementStyle Items {
			get {
				// Items is serialized as Content, so the designer writes the nested values of this
				// instance rather than replacing the object.
				return (ClickableElementStyle)GetProperty("Items");
			}
			set {
				SetProperty(value, "Items");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeItems() {
			// Nested values are emitted only when the child style differs from its defaults. An
			// untouched Items style produces no designer code.
			return !Items.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetItems() {
			// Reset clears the existing child in place instead of assigning a new one, so
			// references already held to Items stay valid.
			Items.Reset();
		}

		#endregion
	}
}
