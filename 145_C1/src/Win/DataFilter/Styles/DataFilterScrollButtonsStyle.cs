namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// Defines display attributes that determine the general appearance of data filter scroll bar buttons on the screen.
	/// </summary>
	public class DataFilterScrollButtonsStyle : BaseSubItemStyle
	{
		/// <summary>
		/// Hot and Pressed are created eagerly, because ApplyToScrollBarButton reads Buttons.Hot
		/// and Buttons.Pressed without checking for null.
		/// </summary>
		internal DataFilterScrollButtonsStyle()
		{
			Hot = new DataFilterScrollButtonsHotStyle();
			Pressed = new DataFilterScrollButtonsPressedStyle();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterScrollButtonsHotStyle Hot
		{
			get
			{
				return (DataFilterScrollButtonsHotStyle)GetProperty("Hot");
			}
			internal set
			{
				SetProperty(value, "Hot");
			}
		}

		/// <summary>
		/// Determines if the Hot property should be serialized.
		/// </summary>
		/// <returns>True if the Hot property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeHot()
		{
			// Serialization follows the sub-style's own default state, so an untouched hover style
			// is left out of designer code.
			return !Hot.IsDefault;
		}

		/// <summary>
		/// Resets the Hot property to its default value.
		/// </summary>
		protected void ResetHot()
		{
			Hot.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of pressed element on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterScrollButtonsPressedStyle Pressed
		{
			get
			{
				return (DataFilterScrollButtonsPressedStyle)GetProperty("Pressed");
			}
			internal set
			{
				SetProperty(value, "Pressed");
			}
		}

		/// <summary>
		/// Determines if the Pressed property should be serialized.
		/// </summary>
		/// <returns>True if the Pressed property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializePressed()
		{
			return !Pressed.IsDefault;
		}

		/// <summary>
		/// Resets the Pressed property to its default value.
		/// </summary>
		protected void ResetPressed()
		{
			Pressed.Reset();
		}
	}

	/// <summary>
	/// Defines display attributes that determine the general appearance of data filter scroll bar buttons on the screen when the cursor is over them.
	/// </summary>
	public class DataFilterScrollButtonsHotStyle : BaseSubItemStyle
	{
		/// <summary>
		/// Initializes a new instance of the DataFilterScrollButtonsHotStyle class.
		/// </summary>
		public DataFilterScrollButtonsHotStyle()
			: base()
		{ }
	}

	/// <summary>
	/// Defines display attributes that determine the general appearance of pressed data filter scroll bar buttons on the screen.
	/// </summary>
	public class DataFilterScrollButtonsPressedStyle : BaseSubItemStyle
	{
		/// <summary>
		/// Initializes a new instance of the DataFilterScrollButtonsPressedStyle class.
		/// </summary>
		public DataFilterScrollButtonsPressedStyle()
			: base()
		{ }
	}
}
