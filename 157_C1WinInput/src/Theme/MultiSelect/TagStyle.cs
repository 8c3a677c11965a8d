/*
 * Describes a tag element's look in two layers. TagStyle holds the layout shared by all states
 * (corners, padding, margins) and three state sub-styles: Hot, Pressed and Disabled. ApplyToStyle
 * writes the base content values and the shared layout into a framework Style. It then fills each
 * state slot, creating it if missing, with the shared layout followed by that state's sub-style.
 * Properties are stored by name through GetProperty and SetProperty, and each one has a
 * ShouldSerializeX/ResetX pair used by the designer. BaseTagStyle turns off word wrap and centers
 * content vertically.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input.Theme.MultiSelect
{
	/// <summary>
	/// Style defines the appearance of a Tag element.
	/// </summary>
	public class TagStyle : BaseTagStyle
	{
		#region ** constructor
		/// <summary>
		/// These starting values match what the Reset methods restore: empty padding and margins,
		/// zero corners.
		/// </summary>
		internal TagStyle()
		{
			this.Padding = Thickness.Empty;
			this.Margins = Thickness.Empty;

			this.Corners = 0;

			// All three state sub-styles are created here because the serialization, reset and
			// apply code uses them without null checks.
			this.Hot = new BaseTagStyle();
			this.Pressed = new BaseTagStyle();
			this.Disabled = new BaseTagStyle();
		}
		#endregion ** constructor

		#region ** slave apply styles to style
		/// <summary>
		/// Base values go first, then the shared layout. For each state, the shared layout is
		/// copied before the state sub-style, so the state sub-style overrides it.
		/// </summary>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			base.ApplyToStyle(dst);
			BaseApplyToStyle(dst);
			if (dst.Hot == null)
				dst.Hot = new C1.Framework.Style();
			BaseApplyToStyle(dst.Hot);
			this.Hot.ApplyToStyle(dst.Hot);

			// Unlike RemoveButtonStyle, a tag also has a Pressed slot, created and filled the same
			// way as Hot.
			if (dst.Pressed == null)
				dst.Pressed = new C1.Framework.Style();
			BaseApplyToStyle(dst.Pressed);
			this.Pressed.ApplyToStyle(dst.Pressed);

			if (dst.Disabled == null)
				dst.Disabled = new C1.Framework.Style();
			BaseApplyToStyle(dst.Disabled);
			this.Disabled.ApplyToStyle(dst.Disabled);
			return true;
		}

		private void BaseApplyToStyle(C1.Framework.Style dst)
		{
			// Corners is kept as an int and cast to the framework's Corners type when copied.
			dst.Corners = (C1.Framework.Corners)Corners;
			dst.Padding = Padding;
			dst.Margins = Margins;
		}
		#endregion

		#region ** properties
		/// <summary>
		/// Gets or sets the radii of the element corners.
		/// </summary>
		[C1Description("Style.Corners", "Gets or sets the radii of the element corners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int Corners
		{
			// GetProperty returns object, so the value is unboxed to int here.
			get { return (int)GetProperty("Corners"); }
			set { SetProperty(value, "Corners"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeCorners()
		{
			return !this.IsDefaultProperty("Corners");
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetCorners()
		{
			// Resets to 0, the same value the constructor sets.
			ResetProperty("Corners", 0);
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
		public BaseTagStyle Hot
		{
			get { return (BaseTagStyle)GetProperty("Hot"); }
			set { SetProperty(value, "Hot"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHot()
		{
			// The sub-style is serialized only when one of its own values differs from its
			// default.
			return !Hot.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHot()
		{
			Hot.Reset();
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is pressed.
		/// </summary>
		[C1Description("Style.Pressed", "Gets or sets the style to be used when the element is pressed.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseTagStyle Pressed
		{
			// Content serialization writes out the sub-style's members instead of replacing the
			// object.
			get { return (BaseTagStyle)GetProperty("Pressed"); }
			set { SetProperty(value, "Pressed"); }
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializePressed()
		{
			return !Pressed.IsDefault;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetPressed()
		{
			// Resets the existing Pressed sub-style's values in place; the object itself is kept.
			Pressed.Reset();
		}

		/// <summary>
		/// Gets or sets the style to be used when the element is disabled.
		/// </summary>
		[C1Description("Style.Disabled", "Gets or sets the style to be used when the element is disabled.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseTagStyle Disabled
		{
			get { return (BaseTagStyle)GetProperty("Disabled"); }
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
	/// Style defines the base properties of a Tag element
	/// </summary>
	public class BaseTagStyle : BaseContentStyle
	{
		#region ** slave apply styles to style
		/// <summary>
		/// This runs on each state slot after the shared layout has been copied, so every state
		/// ends up without word wrap.
		/// </summary>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			base.ApplyToStyle(dst);

			dst.WordWrap = false;
			// Centers tag content vertically in every state, whatever the base style set.
			dst.VerticalAlignment = C1.Framework.Alignment.Center;
			return true;
		}
		#endregion
	}
}
