using System.Reflection;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines style for popups including forms and lists.
	/// </summary>
	public class DropDownsStyle : C1.Win.Themes.BaseC1FrameworkStyle
	{
		/// <summary>
		/// Both child styles are created here, so Form and List are never null after construction
		/// and the ShouldSerialize and Reset methods below can use them without checks.
		/// </summary>
		internal DropDownsStyle()
		{
			Form = new FormStyle();
			List = new ListStyle();
		}

		/// <summary>
		/// The FormStyle containing display attributes that determine the general appearance of the form dialogs on the screen.
		/// </summary>
		[C1Description("Style.Form", "The FormStyle containing display attributes that determine the general appearance of the form dialogs on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FormStyle Form
		{
			get { return (FormStyle)GetProperty("Form"); }
			set { SetProperty(value, "Form"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeForm()
		{
			// The child style is saved as content only when at least one of its own settings
			// differs from its defaults.
			return !Form.IsDefault;
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetForm()
		{
			// Resets the existing child in place instead of replacing it, so references already
			// held to Form stay valid.
			Form.Reset();
		}

		/// <summary>
		/// The ListStyle containing display attributes that determine the general appearance of the popup lists on the screen.
		/// </summary>
		[C1Description("Style.List", "The ListStyle containing display attributes that determine the general appearance of the popup lists on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ListStyle List
		{
			get { return (ListStyle)GetProperty("List"); }
			set { SetProperty(value, "List"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeList()
		{
			return !List.IsDefault;
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetList()
		{
			List.Reset();
		}
	}

}
