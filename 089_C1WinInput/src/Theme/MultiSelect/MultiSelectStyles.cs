using System.ComponentModel;
using System.Reflection;
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;
using C1.Win.Themes;
using C1.Win.TreeView;
using C1.Win.TreeView.Styles;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// Used for storing and accessing of theme specfic dynamic properties.
	/// </summary>
	public class MultiSelectStyles : BaseC1FrameworkStyle
	{
		/// <summary>
		/// The tag editor and checklist styles are not stored here but reached through the theme
		/// provider, which must have them set before use.
		/// </summary>
		internal MultiSelectStyles(MultiSelectThemeProvider themeProvider) : base(themeProvider, null)
		{
			this.Root = "GaldaZo\\C1MultiSelect";
			this.DropDownButton = new DropDownButtonStyle();
		}

		#region ** properties
		[Browsable(false)]
		[StyledPropertyCollection.ExcludeFromStyledProperty]
		public override bool IsDefault
		{
			// Default only when the button, checklist and tag editor styles are all default.
			get { return DropDownButton.IsDefault && !ShouldSerializeCheckList() && TagEditor.IsDefault; }
		}

		/// <summary>
		/// Base reset does not cover the tag editor and checklist, since they live outside this
		/// style's property store.
		/// </summary>
		new public void Reset()
		{
			base.Reset();
			TagEditor.Reset();
			ResetCheckList();
		}

		#region ** copy
		/// <summary>
		/// Copies another instance of MultiSelectStyles into the
		/// current instance.
		/// </summary>
		/// <param name="prototype">Another instance of MultiSelectStyles from
		/// which to copy values.</param>
		public override void Copy(BaseStyle prototype)
		{
			base.Copy(prototype);

			var ms = prototype as MultiSelectStyles;
			if (ms != null)
			{
				// Copying between the same provider is skipped; otherwise both current and default
				// tag editor themes are copied so resets in the target match the source.
				if (TagEditorThemeProvider != ms.TagEditorThemeProvider)
				{
					TagEditorThemeProvider.CurrentTheme.Copy(ms.TagEditorThemeProvider.CurrentTheme);
					TagEditorThemeProvider.DefaultTheme.Copy(ms.TagEditorThemeProvider.DefaultTheme);
				}
			}
		}

		#endregion
		/// <summary>
		/// Gets or sets style contains display attributes that determine the appearance of DropDownButton element on the screen.
		/// </summary>
		[C1Description("MultiSelectStyles.DropDownButton", "Gets or sets style contains display attributes that determine the appearance of DropDownButton element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DropDownButtonStyle DropDownButton
		{
			get { return (DropDownButtonStyle)this.GetProperty("DropDownButton"); }
			set { this.SetProperty(value, "DropDownButton"); }
		}

		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeDropDownButton()
		{
			return (!this.DropDownButton.IsDefault);
		}

		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetDropDownButton()
		{
			this.DropDownButton.Reset();
		}

		/// <summary>
		/// Gets or sets style contains display attributes that determine the appearance of TagEditor element on the screen.
		/// </summary>
		[C1Description("MultiSelectStyles.TagEditor", "Gets or sets style contains display attributes that determine the appearance of TagEditor element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[StyledPropertyCollection.ExcludeFromStyledProperty]
		public TagEditorStyles TagEditor
		{
			// Returns null while no tag editor provider is attached; setting then does nothing.
			get { return TagEditorThemeProvider?.CurrentTheme as TagEditorStyles; }
			// Goes through the provider setter, which copies into the existing theme object.
			set { if (TagEditorThemeProvider != null) TagEditorThemeProvider.CurrentTheme = value; }
		}

		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeTagEditor()
		{
			return (!this.TagEditor.IsDefault);
		}

		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetTagEditor()
		{
			this.TagEditor.Reset();
		}

		/// <summary>
		/// Excluded from styled properties because it is a link to another provider, not a stored
		/// value.
		/// </summary>
		[StyledPropertyCollection.ExcludeFromStyledProperty]
		TagEditorThemeProvider TagEditorThemeProvider 
			=> ((MultiSelectThemeProvider)ThemeProvider).TagEditorThemeProvider;


		/// <summary>
		/// Gets or sets style contains display attributes that determine the appearance of CheckList element on the screen.
		/// </summary>
		[C1Description("MultiSelectStyles.CheckList", "Gets or sets style contains display attributes that determine the appearance of CheckList element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[StyledPropertyCollection.ExcludeFromStyledProperty]
		public CheckListStyles CheckList => CheckListInternal.Styles;

		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal bool ShouldSerializeCheckList()
		{
			return CheckListInternal.ShouldSerializeStyles();
		}

		[
		System.Reflection.Obfuscation(Exclude = true),
		SmartAssembly.Attributes.DoNotObfuscate()
		]
		internal void ResetCheckList()
		{
			CheckListInternal.ResetStyles();
		}

		/// <summary>
		/// The checklist owns its own styles; this style only forwards to it.
		/// </summary>
		[StyledPropertyCollection.ExcludeFromStyledProperty]
		C1CheckList CheckListInternal => ((MultiSelectThemeProvider)ThemeProvider).CheckList;

		#endregion
	}
}
