using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.RulesManager.Styles
{
	/// <summary>
	/// Defines a style for popup list.
	/// </summary>
	public class ListStyle : FormStyle
	{
		/// <summary>
		/// Items is created here, so ShouldSerializeItems and ResetItems can use it without a null
		/// check.
		/// </summary>
		internal ListStyle()
		{
			Items = new ClickableElementStyle();
		}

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
		/// Gets style containing display attributes that determine the general appearance of the list items
		/// </summary>
		[C1Description("Style.Items", "Gets style containing display attributes that determine the general appearance of the list items")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ClickableElementStyle Items
		{
			get { return (ClickableElementStyle)GetProperty("Items"); }
			set { SetProperty(value, "Items"); }
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal bool ShouldSerializeItems()
		{
			// The list items style is saved only when one of its settings has been changed.
			return !Items.IsDefault;
		}
  [DoNotObfuscate]
  [Obfuscation(Exclude=true)]
		internal void ResetItems()
		{
			// Resets in place, so the Items instance is kept.
			Items.Reset();
		}
	}
}
