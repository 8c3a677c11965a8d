namespace C1.Win.RulesManager.Styles {

	/// <summary>
	/// Defines a set of display attributes used to customize the appearance of an RulesManager's rule item.
	/// </summary>
	/// <seealso cref="C1.Win.C1Themes.BaseStyle"/>
	public class StringsStyle: C1.Win.C1Themes.BaseC1FrameworkStyle {

		internal StringsStyle() {
			// All three text styles are created up front, because their ShouldSerialize and Reset
			// methods dereference them without null checks.
			Header = new TextStyle();
			Titles = new TextStyle();
			Labels = new TextStyle();
		}

		#region Header

		/// <summary>
		/// Gets the TextStyle containing display attributes that determine the general appearance of the control header on the screen.
		/// </summary>
		/// <value>Instance of <see cref="TextStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.StringsStyle.Header"/> to change
		/// text font of element.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.StringsStyles.Header.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.StringsStyle.Header.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Header", "The TextStyle containing display attributes that determine the general appearance of the control header on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TextStyle Header {
			get {
				// The value is stored under the key "Header"; the getter and setter must share
				// that key.
				return (TextStyle)GetProperty("Header");
			}
			set {
				SetProperty(value, "Header");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHeader() {
			// Header is written by the designer only when some nested value differs from its
			// default.
			return !Header.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHeader() {
			// Header is reset in place, so callers holding the TextStyle keep a live reference.
			Header.Reset();
		}

		#endregion

		#region Titles

		/// <summary>
		/// Gets the TextStyle containing display attributes that determine the general appearance of the titles on the screen.
		/// </summary>
		/// <value>Instance of <see cref="TextStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.StringsStyle.Titles"/> to change
		/// text font of element.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.StringsStyles.Titles.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.StringsStyle.Titles.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Titles", "The TextStyle containing display attributes that determine the general appearance of the titles on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TextStyle Titles {
			get {
				// The value is stored under the key "Titles", separate from Header and Labels.
				return (TextStyle)GetProperty("Titles");
			}
			set {
				SetProperty(value, "Titles");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeTitles() {
			// Titles is written only when changed from its defaults.
			return !Titles.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetTitles() {
			Titles.Reset();
		}

		#endregion

		#region Labels

		/// <summary>
		/// Gets the TextStyle containing display attributes that determine the general appearance of the label elements on the screen.
		/// </summary>
		/// <value>Instance of <see cref="TextStyle"/> containing style of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.StringsStyle.Labels"/> to change
		/// text font of element.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.StringsStyles.Labels.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.StringsStyle.Labels.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Titles", "The TextStyle containing display attributes that determine the general appearance of the label elements on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TextStyle Labels {
			get {
				// The value is stored under the key "Labels"; the property store key is what keeps
				// it independent of Titles.
				return (TextStyle)GetProperty("Labels");
			}
			set {
				SetProperty(value, "Labels");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeLabels() {
			// Labels is written only when changed from its defaults.
			return !Labels.IsDefault;
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetLabels() {
			// Labels is reset in place rather than replaced.
			Labels.Reset();
		}

		#endregion
	}
}
