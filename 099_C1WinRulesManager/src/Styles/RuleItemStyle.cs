using C1.Framework;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines a style used to paint the rule item.
	/// </summary>
	public class RuleItemStyle : ClickableElementStyle
	{
		/// <summary>
		/// Font2 starts as null, so a null label font is the default and is not saved. All nested
		/// state styles are created here so later calls on them need no null checks.
		/// </summary>
		internal RuleItemStyle()
		{
			// Storing null explicitly records it as the default for Font2.
			Font2 = null;
			Glyph = new ClickableElementStyle();
			Default = new StateElementStyle();
			Hot = new StateElementStyle();
			Pressed = new StateElementStyle();
			HotPressed = new StateElementStyle();
		}

		#region new properties

		/// <summary>
		/// Gets or sets text font of element.
		/// </summary>
		[C1Description("Style.Font", "Gets or sets text font of element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return (Font)GetProperty("Font"); }
			set { SetProperty(value, "Font"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeFont()
		{
			return !IsDefaultProperty("Font");
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetFont()
		{
			ResetProperty("Font");
		}

		/// <summary>
		/// Gets or sets label font of the element.
		/// </summary>
		[C1Description("Style.Font2", "Gets or sets label font of the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font2
		{
			get { return (Font)GetProperty("Font2"); }
			set { SetProperty(value, "Font2"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeFont2()
		{
			return !IsDefaultProperty("Font2");
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetFont2()
		{
			ResetProperty("Font2");
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the glyph button.
		/// </summary>
		[C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ClickableElementStyle Glyph
		{
			get { return (ClickableElementStyle)GetProperty("Glyph"); }
			set { SetProperty(value, "Glyph"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeGlyph()
		{
			// The glyph style is saved as content only when one of its own settings differs from
			// its defaults.
			return !Glyph.IsDefault;
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetGlyph()
		{
			// Resets the existing glyph style in place rather than creating a new one.
			Glyph.Reset();
		}
		#endregion
	}
}
