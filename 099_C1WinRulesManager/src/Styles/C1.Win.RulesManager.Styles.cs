#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
using C1.Win.RulesManager.Styles;
using System.Drawing.Design;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.RulesManager.Localization;
using C1.Win.Themes;
using C1.Framework.Localization;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines styles that influence the appearance of C1RulesManager.
	/// </summary>
	public class RulesManagerStyles : BaseC1FrameworkStyle
	{
		internal RulesManagerStyles(RulesThemeProvider provider)
			: base(provider, null)
		{
			// Registry path for this style tree, relative to the theme; its text must match the
			// theme files' node names or the theme's values will not be found.
			this.Root = "C1RulesManager\\C1RulesManagerStyles";

            // Set default values
            Common = new CommonStyle();
            // Each child style is created here so the getters below never return null; the
            // ShouldSerialize and Reset members read them without a null check.
            TextBoxes = new TextBoxStyle();
            Buttons = new ButtonsStyle();
            Rules = new RuleItemStyle();
            Strings = new StringsStyle();
            DropDowns = new DropDownsStyle();
		}

		#region styles

		/// <summary>
		/// Gets CommonStyle containing display attributes that determine the general appearance of the control on the screen.
		/// </summary>
		[C1Description("Style.Common", "The CommonStyle containing display attributes that determine the general appearance of the control on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonStyle Common
		{
            // The key string must equal the property name, because the theme engine and the
            // ShouldSerialize/Reset pair both address the value by that name.
            get { return (CommonStyle)GetProperty("Common"); }
            set { SetProperty(value, "Common"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeCommon()
		{
			// Common is written to designer code only when some nested value differs from its
			// default.
			return !Common.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetCommon()
		{
			// Resets the nested values in place instead of swapping in a new object, so references
			// already held to Common stay valid.
			Common.Reset();
		}

		/// <summary>
		/// Gets TextBoxStyle containing display attributes that determine the general appearance of the TextBox elements on the screen.
		/// </summary>
		[C1Description("Style.TextBoxes", "Gets TextBoxStyle containing display attributes that determine the general appearance of the TextBox elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextBoxStyle TextBoxes
		{
            // Same pattern as Common: the key matches the property name and the instance is
            // created in the constructor.
            get { return (TextBoxStyle)GetProperty("TextBoxes"); }
            set { SetProperty(value, "TextBoxes"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeTextBoxes()
		{
			return !TextBoxes.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetTextBoxes()
		{
			TextBoxes.Reset();
		}

		/// <summary>
		/// Gets ButtonsStyle containing display attributes that determine the general appearance of all individual buttons on the screen.
		/// </summary>
		[C1Description("Style.Buttons", "Gets ButtonsStyle containing display attributes that determine the general appearance of all individual buttons on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonsStyle Buttons
		{
			// Groups the per-button styles; each one is created in the ButtonsStyle constructor.
			get { return (ButtonsStyle)GetProperty("Buttons"); }
			set { SetProperty(value, "Buttons"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeButtons()
		{
			return !Buttons.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetButtons()
		{
			Buttons.Reset();
		}

		/// <summary>
		/// Gets RuleItemStyle containing display attributes that determine the general appearance of the rule item elements on the screen.
		/// </summary>
		[C1Description("Style.Rules", "Gets RuleItemStyle containing display attributes that determine the general appearance of the rule item elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RuleItemStyle Rules
		{
			// The key "Rules" must stay in step with the property name and the
			// ShouldSerializeRules/ResetRules pair.
			get { return (RuleItemStyle)GetProperty("Rules"); }
			set { SetProperty(value, "Rules"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeRules()
		{
			return !Rules.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetRules()
		{
			Rules.Reset();
		}

		/// <summary>
		/// Gets StringsStyle containing display attributes that determine the general appearance of the all text elements on the screen.
		/// </summary>
		[C1Description("Style.Strings", "Gets StringsStyle containing display attributes that determine the general appearance of the all text elements on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StringsStyle Strings
		{
			// Same get/set pattern; the instance is created in the constructor, so
			// Strings.IsDefault can be read at once.
			get { return (StringsStyle)GetProperty("Strings"); }
			set { SetProperty(value, "Strings"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeStrings()
		{
			return !Strings.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetStrings()
		{
			Strings.Reset();
		}

		/// <summary>
		/// Gets DropDownsStyle containing display attributes that determine the general appearance of the drop down forms on the screen.
		/// </summary>
		[C1Description("Style.DropDowns", "Gets DropDownsStyle containing display attributes that determine the general appearance of the drop down forms on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DropDownsStyle DropDowns
		{
			// The DropDowns instance is created in the constructor, so ShouldSerializeDropDowns
			// can read it without a null check.
			get { return (DropDownsStyle)GetProperty("DropDowns"); }
			set { SetProperty(value, "DropDowns"); }
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal bool ShouldSerializeDropDowns()
		{
			return !DropDowns.IsDefault;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal void ResetDropDowns()
		{
			DropDowns.Reset();
		}
		#endregion
	}
}

#pragma warning restore CS1591
