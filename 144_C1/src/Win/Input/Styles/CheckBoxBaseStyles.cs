using System.ComponentModel;
using C1.Win.Themes;

namespace C1.Win.Input.Styles
{
	/// <summary>
	/// Represents the element style with common style information.
	/// </summary>
	public abstract class CheckBoxBaseStyles : InputStyles
	{
		#region Ctor

		/// <summary>
		/// Both appearances get their own style objects up front, so Normal and Button are never
		/// null after construction.
		/// </summary>
		internal CheckBoxBaseStyles(BaseThemeProvider provider)
			: base(provider)
		{
			Normal = new CheckBoxStyle();
			Button = new ButtonStyle();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the style containing display attributes that determine the general appearance 
		/// of the element in the normal appearance.
		/// </summary>
		[C1.Win.Input.Localization.C1Description("CheckBoxBaseStyles.Normal", "The style containing display attributes that determine the general appearance of the element in the normal appearance.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CheckBoxStyle Normal
		{
			get 
			{
				return (CheckBoxStyle)GetProperty("Normal");
			}
			set
			{
				SetProperty(value, "Normal");
			}
		}

		/// <summary>
		/// Normal is serialized as content and written only when something inside it differs from
		/// its defaults.
		/// </summary>
		protected bool ShouldSerializeNormal()
		{
			return !Normal.IsDefault;
		}

		protected void ResetNormal()
		{
			Normal.Reset();
		}

		/// <summary>
		/// Gets or sets the style containing display attributes that determine the general appearance 
		/// of the element in the button appearance.
		/// </summary>
		[C1.Win.Input.Localization.C1Description("CheckBoxBaseStyles.Button", "The style containing display attributes that determine the general appearance of the element in the button appearance.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonStyle Button
		{
			get 
			{
				return (ButtonStyle)GetProperty("Button");
			}
			set
			{
				SetProperty(value, "Button");
			}
		}

		protected bool ShouldSerializeButton()
		{
			return !Button.IsDefault;
		}

		/// <summary>
		/// The button style is cleared in place and not replaced, so the same instance stays
		/// attached.
		/// </summary>
		protected void ResetButton()
		{
			Button.Reset();
		}
		#endregion
	}
}
