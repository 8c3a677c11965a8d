using System.Drawing;
using C1.Win.C1Themes;
using C1.Framework;

namespace C1.Win.RulesManager.Styles {
	/// <summary>
	/// Defines a set of display attributes used to customize the appearance of an RulesManager's grid text element.
	/// </summary>
	/// <seealso cref="C1.Win.C1Themes.BaseStyle"/>
	public class TextStyle: BaseElementStyle {

		internal TextStyle() {
			// All three colors start as Color.Empty, meaning no color has been set yet.
			ForeColor = Color.Empty;
			BackColor = Color.Empty;
			BorderColor = Color.Empty;
		}

		#region Font

		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		/// <value>Text font of element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextStyle.Font"/> to change
		/// text font of element.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.ContractTextStyle.Font = new System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic);
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.ContractTextStyle.Font = New System.Drawing.Font("Tahoma", 12.0, System.Drawing.FontStyle.Italic)
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.Font", "Gets or sets text font of element.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Font Font {
			get {
				// The value is stored under the key "Font"; the serialize and reset helpers must
				// use the same key.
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

		#region ForeColor

		/// <summary>
		/// Gets or sets the System.Drawing.Color used to paint the text.
		/// </summary>
		/// <value>The System.Drawing.Color used to paint the text.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextStyle.ForeColor"/> to change
		/// color of text.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.ContractTextStyle.ForeColor = System.Drawing.Color.Red;
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.ContractTextStyle.ForeColor = System.Drawing.Color.Red
		/// </code>
		/// </example>
		[C1.Win.RulesManager.Localization.C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Color ForeColor {
			get {
				// Unboxes the stored value, so the "ForeColor" entry must always hold a Color. The
				// constructor seeds it with Color.Empty for that reason.
				return (System.Drawing.Color)GetProperty("ForeColor");
			}
			set {
				SetProperty(value, "ForeColor");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeForeColor() {
			// ForeColor is written by the designer only when it differs from its stored default.
			return !IsDefaultProperty("ForeColor");
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetForeColor() {
			ResetProperty("ForeColor");
		}

		#endregion

		#region BackColor

		/// <summary>
		/// Gets or sets the System.Drawing.Color used to paint the background.
		/// </summary>
		/// <value>The System.Drawing.Color used to paint the background.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextStyle.BackColor"/> to change
		/// color of background.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.ContractTextStyle.BackColor = System.Drawing.Color.Blue;
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.ContractTextStyle.BackColor = System.Drawing.Color.Blue
		/// </code>
		/// </example>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[C1.Win.RulesManager.Localization.C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
		public System.Drawing.Color BackColor {
			get {
				// While a background brush provider is attached, its color takes precedence over
				// the stored BackColor value.
				if(BackBrushProvider != null)
					return BackBrushProvider.BackColor;
				
				return (System.Drawing.Color)GetProperty("BackColor");
			}
			set {
				// The provider is cleared before the value is stored. Without this, the getter
				// would keep returning the provider's color and the new value would never be seen.
				BackBrushProvider = null;

				SetProperty(value, "BackColor");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBackColor() {
			// Serialization checks only the stored value, not the provider's color.
			return !IsDefaultProperty("BackColor");
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBackColor() {
			// Resetting restores only the stored value and does not detach a brush provider.
			ResetProperty("BackColor");
		}

		#endregion

		#region BorderColor

		/// <summary>
		/// Gets or sets the System.Drawing.Color used to draw the border around the element.
		/// </summary>
		/// <value>The System.Drawing.Color used to draw the border around the element.</value>
		/// <example>
		/// This sample demonstrates use <see cref="C1RulesManager.TextStyle.BorderColor"/> to change
		/// color of border.
		/// <code lang="CS">
		/// C1.Win.RulesManager.Styles.Style style1 = c1RulesManager1.Styles.Add("Style1");
		/// style1.ContractTextStyle.BorderColor = System.Drawing.Color.Green;
		/// </code>
		/// <code lang="VB">
		/// Dim style1 As C1.Win.RulesManager.Styles.Style = c1RulesManager1.Styles.Add("Style1")
		/// style1.ContractTextStyle.BorderColor = System.Drawing.Color.Green
		/// </code>
		/// </example>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		[C1.Win.RulesManager.Localization.C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
		public virtual System.Drawing.Color BorderColor {
			// BorderColor is virtual, so derived styles may change how it is read or stored.
			get {
				// Unboxes the stored value, so the "BorderColor" entry must hold a Color; the
				// constructor seeds it with Color.Empty.
				return (System.Drawing.Color)GetProperty("BorderColor");
			}
			set {
				SetProperty(value, "BorderColor");
			}
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderColor() {
			// BorderColor is written only when it differs from its stored default.
			return !IsDefaultProperty("BorderColor");
		}

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorderColor() {
			ResetProperty("BorderColor");
		}

		#endregion
	}
}
