using System.ComponentModel;
using System.Reflection;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// This class contains style properties used for the Tag Editor control.
	/// </summary>
	public class TagEditorStyles : BaseTheme
    {
		#region ** constructor
		/// <summary>
		/// Creates a new instance of TagEditorStyles.
		/// </summary>
		/// <param name="prototype">The object to copy the properties from.</param>
		public TagEditorStyles(TagEditorStyles prototype) : this((TagEditorThemeProvider)prototype.GetThemeProvider())
		{
			// The prototype's own theme provider is passed on first, so the copied properties land
			// on an instance bound to the same provider.
			Copy(prototype);
		}

		internal TagEditorStyles() : this((TagEditorThemeProvider)null)
		{ }

		internal TagEditorStyles(TagEditorThemeProvider themeProvider) : base(themeProvider)
		{
			// Root is the key path under which this style tree is stored in a theme; changing it
			// detaches the control from existing themes.
			this.Root = @"GaldaZo\C1MultiSelect\C1TagEditor";
			// Each sub-style is created here so the getters below never return null for a freshly
			// constructed instance.
			this.Common = new TagEditorCommonStyle();
			this.Tag = new TagStyle();
			this.RemoveButton = new RemoveButtonStyle();
		}
		#endregion ** constructor

		#region ** properties
		/// <summary>
		/// Gets or sets style contains display attributes that determine the appearance of the control.
		/// </summary>
		[C1Description("TagEditorStyles.Common", "Gets or sets style contains display attributes that determine the appearance of C1TagEditor control on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TagEditorCommonStyle Common
		{
			// Values live in the base property store keyed by name; the string must match the
			// property name used by ShouldSerialize and Reset.
			get { return (TagEditorCommonStyle)GetProperty("Common"); }
			set { SetProperty(value, "Common"); }
		}

		/// <summary>
		/// The designer finds ShouldSerializeXxx and ResetXxx by name through reflection, so these
		/// members are kept out of renaming.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeCommon()
		{
			// Common is serialized only when it differs from its defaults, which keeps designer
			// code free of unchanged sub-styles.
			return !Common.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetCommon()
		{
			// Resets the existing sub-style in place rather than replacing it, so references held
			// elsewhere stay valid.
			Common.Reset();
		}

		/// <summary>
		/// Gets or sets style contains display attributes that determine the appearance of tag element.
		/// </summary>
		[C1Description("TagEditorStyles.Tag", "Gets or sets style contains display attributes that determine the appearance of tag element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TagStyle Tag
		{
			get { return (TagStyle)GetProperty("Tag"); }
			set { SetProperty(value, "Tag"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeTag()
		{
			return !Tag.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetTag()
		{
			Tag.Reset();
		}

		/// <summary>
		/// Gets or sets style contains display attributes that determine the appearance of RemoveButton element.
		/// </summary>
		[C1Description("TagEditorStyles.RemoveButton", "Gets or sets style contains display attributes that determine the appearance of RemoveButton element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RemoveButtonStyle RemoveButton
		{
			get { return (RemoveButtonStyle)GetProperty("RemoveButton"); }
			set { SetProperty(value, "RemoveButton"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeRemoveButton()
		{
			return !RemoveButton.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetRemoveButton()
		{
			RemoveButton.Reset();
		}
		#endregion ** properties
	}
}
