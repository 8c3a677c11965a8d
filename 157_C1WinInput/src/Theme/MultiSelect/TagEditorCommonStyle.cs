using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// Style defines the common appearance of control and also contains Hot, Disabled and other styles.
	/// </summary>
	public class TagEditorCommonStyle : BaseTagEditorCommonStyle
	{
		#region ** constructor
		/// <summary>
		/// Padding and margins start empty; the theme provider supplies a one-pixel padding for the
		/// empty theme.
		/// </summary>
		internal TagEditorCommonStyle()
		{
			this.Padding = Thickness.Empty;
			this.Margins = Thickness.Empty;

			this.Hot = new BaseTagEditorCommonStyle();
			this.Disabled = new BaseTagEditorCommonStyle();
		}
		#endregion ** constructor


		#region ** slave apply styles to style
		/// <summary>
		/// Hot and Disabled receive the font, padding and margins of the normal state before their
		/// own values are applied.
		/// </summary>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			base.ApplyToStyle(dst);
			BaseApplyToStyle(dst);

			if (dst.Hot == null)
				dst.Hot = new C1.Framework.Style();
			BaseApplyToStyle(dst.Hot);
			this.Hot.ApplyToStyle(dst.Hot);

			if (dst.Disabled == null)
				dst.Disabled = new C1.Framework.Style();
			BaseApplyToStyle(dst.Disabled);
			this.Disabled.ApplyToStyle(dst.Disabled);
			return true;
		}

		private void BaseApplyToStyle(C1.Framework.Style dst)
		{
			// The font is shared by every state, so a Hot or Disabled style cannot carry a
			// different font through this path.
			dst.Font = Font;
			dst.Padding = Padding;
			dst.Margins = Margins;
		}
		#endregion

		#region ** properties
		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		[C1Description("Style.Font", "Gets or sets text font of element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual System.Drawing.Font Font
		{
			get { return (System.Drawing.Font)GetProperty("Font"); }
			set { SetProperty(value, "Font"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeFont()
		{
			return !this.IsDefaultProperty("Font");
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetFont()
		{
			// Reset restores the system default font, not null, so the copied Font is never left
			// unset by a reset.
			ResetProperty("Font", System.Drawing.SystemFonts.DefaultFont);
		}

		/// <summary>
		/// Gets or sets the thickness of the padding between the element edges and its content.
		/// </summary>
		[C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Padding
		{
			get { return (Thickness)GetProperty("Padding"); }
			set { SetProperty(value, "Padding"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializePadding()
		{
			return !this.IsDefaultProperty("Padding");
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetPadding()
		{
			ResetProperty("Padding", Thickness.Empty);
		}

		/// <summary>
		/// Gets or sets the thickness of the margins around the element.
		/// </summary>
		[C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual Thickness Margins
		{
			get { return (Thickness)GetProperty("Margins"); }
			set { SetProperty(value, "Margins"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeMargins()
		{
			return !this.IsDefaultProperty("Margins");
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetMargins()
		{
			ResetProperty("Margins", Thickness.Empty);
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is hot.
		/// </summary>
		[C1Description("Style.Hot", "Gets or sets the style to be used when the element is hot.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseTagEditorCommonStyle Hot
		{
			get { return (BaseTagEditorCommonStyle)GetProperty("Hot"); }
			set { SetProperty(value, "Hot"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHot()
		{
			return !Hot.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHot()
		{
			Hot.Reset();
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is disabled.
		/// </summary>
		[C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseTagEditorCommonStyle Disabled
		{
			get { return (BaseTagEditorCommonStyle)GetProperty("Disabled"); }
			set { SetProperty(value, "Disabled"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeDisabled()
		{
			return !Disabled.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetDisabled()
		{
			Disabled.Reset();
		}
		#endregion ** properties
	}

	/// <summary>
	/// Base class of the common style.
	/// </summary>
	public class BaseTagEditorCommonStyle : BaseContentStyle
	{
	}
}
