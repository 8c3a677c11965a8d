using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.Themes;

namespace C1.Win.Input.Styles
{
	/// <summary>
	/// Represents the element style for TextBox controls (C1.Win.GaldaZo.C1TextBox and C1.Win.GaldaZo.C1MaskedTextBox).
	/// </summary>
	public abstract class InputEditorStyles : InputStyles
	{
		#region Ctor

		/// <summary>
		/// The border starts empty so an editor has no frame until a theme sets one, as each theme
		/// provider does with 1. The button style is created here so it is never null.
		/// </summary>
		internal InputEditorStyles(BaseThemeProvider provider)
			: base(provider)
		{
			Border = C1.Framework.Thickness.Empty;
			Button = new ItemStyle();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the thickness of the border around the element.
		/// </summary>
		[C1.Win.Input.Localization.C1Description("Style.Border", "The thickness of the border around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual C1.Framework.Thickness Border
		{
			get 
			{
				return (C1.Framework.Thickness)GetProperty("Border");
			}
			set
			{
				SetProperty(value, "Border");
			}
		}

		/// <summary>
		/// Border is written to designer code only when it was changed from its default.
		/// </summary>
		protected bool ShouldSerializeBorder()
		{
			return !IsDefaultProperty("Border");
		}

		protected void ResetBorder()
		{
			ResetProperty("Border");
		}

		/// <summary>
		/// Gets or sets the style containing display attributes that determine the general appearance of the button element.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ItemStyle Button
		{
			get 
			{
				return (ItemStyle)GetProperty("Button");
			}
			set
			{
				SetProperty(value, "Button");
			}
		}

		/// <summary>
		/// Button is serialized by content, so the check asks whether any of its values differ from
		/// their defaults.
		/// </summary>
		protected bool ShouldSerializeButton()
		{
			return !Button.IsDefault;
		}

		/// <summary>
		/// The existing ItemStyle is reset in place and not replaced.
		/// </summary>
		protected void ResetButton()
		{
			Button.Reset();
		}
		#endregion
	}
}
