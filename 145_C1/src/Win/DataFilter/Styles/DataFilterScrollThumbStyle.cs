namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// Defines display attributes that determine the general appearance of data filter scroll bar thumb on the screen.
	/// </summary>
	public class DataFilterScrollThumbStyle : BaseScrollStyle
	{
		/// <summary>
		/// Hot and Pressed are created eagerly, because ApplyToScrollBar calls
		/// Thumb.Hot.ApplyToStyle and Thumb.Pressed.ApplyToStyle unconditionally.
		/// </summary>
		internal DataFilterScrollThumbStyle()
			: base()
		{
			Hot = new DataFilterScrollThumbHotStyle();
			Pressed = new DataFilterScrollThumbPressedStyle();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterScrollThumbHotStyle Hot
		{
			get
			{
				return (DataFilterScrollThumbHotStyle)GetProperty("Hot");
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
			// The hover style is serialized only when it differs from its defaults; reset changes
			// it in place.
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
		/// Gets style containing display attributes that determine the general appearance of pressed element on the screen
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterScrollThumbPressedStyle Pressed
		{
			get
			{
				return (DataFilterScrollThumbPressedStyle)GetProperty("Pressed");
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
			// This mirrors ShouldSerializeHot for the pressed thumb state.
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
	/// Defines display attributes that determine the general appearance of data filter scroll bar thumb on the screen when the cursor is over it.
	/// </summary>
	public class DataFilterScrollThumbHotStyle : BaseScrollStyle
	{
		/// <summary>
		/// Initializes a new instance of the DataFilterScrollThumbHotStyle class.
		/// </summary>
		public DataFilterScrollThumbHotStyle()
			: base()
		{ }
	}

	/// <summary>
	/// Defines display attributes that determine the general appearance of pressed data filter scroll bar thumb on the screen.
	/// </summary>
	public class DataFilterScrollThumbPressedStyle : BaseScrollStyle
	{
		/// <summary>
		/// Initializes a new instance of the DataFilterScrollThumbPressedStyle class.
		/// </summary>
		public DataFilterScrollThumbPressedStyle()
			: base()
		{ }
	}
}
