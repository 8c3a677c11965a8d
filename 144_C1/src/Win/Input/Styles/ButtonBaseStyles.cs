using System.ComponentModel;
using C1.Win.Themes;

namespace C1.Win.Input.Styles
{
	/// <summary>
	/// Represents the element style with common style information.
	/// </summary>
	public abstract class ButtonBaseStyles : InputStyles
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonBaseStyles"/> class.
		/// </summary>
		protected ButtonBaseStyles()
			: this(null)
		{
		}

		/// <summary>
		/// Each state gets its own fresh sub-style instance, so states never share one object. A
		/// change to Hot cannot leak into Pressed.
		/// </summary>
		internal ButtonBaseStyles(BaseThemeProvider provider)
			: base(provider)
		{
			// The border and corners start empty, so an element has no frame and square corners
			// unless a theme sets them.
			Border = C1.Framework.Thickness.Empty;
			Corners = C1.Framework.Corners.Empty;
			Default = new StateElementStyle();
			Hot = new StateElementStyle();
			Pressed = new StateElementStyle();
			HotPressed = new StateElementStyle();
			Disabled = new StateElementStyle();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Applies the style properties to the destination style.
		/// </summary>
		/// <param name="dst">A C1.Framework.Style instance.</param>
		/// <returns>True if properties was applied.</returns>
		public override bool ApplyToStyle(C1.Framework.Style dst)
		{
			// Common properties go onto the destination first and the Default state values after
			// them, so Default wins wherever both set a value.
			base.ApplyToStyle(dst);

			Default.ApplyToStyle(dst);
			// Each state sub-style of the destination may be null and is then skipped. The common
			// properties are written into it before the state's own values so that state values
			// take precedence. Default is not merged into the other states.
			if (dst.Hot != null)
			{
				base.ApplyToStyle(dst.Hot);
				Hot.ApplyToStyle(dst.Hot);
			}
			if (dst.Pressed != null)
			{
				base.ApplyToStyle(dst.Pressed);
				Pressed.ApplyToStyle(dst.Pressed);
			}
			if (dst.HotPressed != null)
			{
				base.ApplyToStyle(dst.HotPressed);
				HotPressed.ApplyToStyle(dst.HotPressed);
			}
			if (dst.Disabled != null)
			{
				base.ApplyToStyle(dst.Disabled);
				Disabled.ApplyToStyle(dst.Disabled);
			}

			// The result is always true, whichever state sub-styles were present.
			return true;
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
				// The cast assumes the property bag holds a Thickness under this key, which the
				// constructor ensures by assigning Border.
				return (C1.Framework.Thickness)GetProperty("Border");
			}
			set
			{
				SetProperty(value, "Border");
			}
		}

		/// <summary>
		/// Border is written by the designer only when it differs from its default value.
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
		/// Gets or sets the radii of the element corners.
		/// </summary>
		[C1.Win.Input.Localization.C1Description("Style.Corners", "The radii of the element corners.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public C1.Framework.Corners Corners
		{
			get 
			{
				return (C1.Framework.Corners)GetProperty("Corners");
			}
			set
			{
				SetProperty(value, "Corners");
			}
		}

		protected bool ShouldSerializeCorners()
		{
			return !IsDefaultProperty("Corners");
		}

		protected void ResetCorners()
		{
			ResetProperty("Corners");
		}

		/// <summary>
		/// Gets or sets the style containing display attributes that determine the general appearance of the element in the default state.
		/// </summary>
		[C1.Win.Input.Localization.C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StateElementStyle Default
		{
			get 
			{
				return (StateElementStyle)GetProperty("Default");
			}
			set
			{
				SetProperty(value, "Default");
			}
		}

		/// <summary>
		/// The state styles serialize by content, so the check looks inside the sub-style rather
		/// than at the reference.
		/// </summary>
		protected bool ShouldSerializeDefault()
		{
			return !Default.IsDefault;
		}

		/// <summary>
		/// The sub-style is cleared in place, so the same instance stays attached and references to
		/// it stay valid.
		/// </summary>
		protected void ResetDefault()
		{
			Default.Reset();
		}

		/// <summary>
		/// Gets or sets the style containing display attributes that determine the general appearance of element on the screen when 
		/// the cursor is over it.
		/// </summary>
		[C1.Win.Input.Localization.C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StateElementStyle Hot
		{
			get 
			{
				return (StateElementStyle)GetProperty("Hot");
			}
			set
			{
				SetProperty(value, "Hot");
			}
		}

		protected bool ShouldSerializeHot()
		{
			return !Hot.IsDefault;
		}

		/// <summary>
		/// This clears Hot's values but keeps the instance, matching the Content serialization of
		/// the property.
		/// </summary>
		protected void ResetHot()
		{
			Hot.Reset();
		}

		/// <summary>
		/// Gets or sets the style containing display attributes that determine the general appearance 
		/// of the pressed element on the screen.
		/// </summary>
		[C1.Win.Input.Localization.C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StateElementStyle Pressed
		{
			get 
			{
				return (StateElementStyle)GetProperty("Pressed");
			}
			set
			{
				SetProperty(value, "Pressed");
			}
		}

		protected bool ShouldSerializePressed()
		{
			return !Pressed.IsDefault;
		}

		protected void ResetPressed()
		{
			Pressed.Reset();
		}

		/// <summary>
		/// Gets or sets the style containing display attributes that determine the general appearance
		/// of the pressed element on the screen when the cursor is over it.
		/// </summary>
		[C1.Win.Input.Localization.C1Description("Style.HotPressed", "The style containing display attributes that determine the general appearance of the pressed element on the screen when the cursor is over it.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StateElementStyle HotPressed
		{
			get 
			{
				return (StateElementStyle)GetProperty("HotPressed");
			}
			set
			{
				SetProperty(value, "HotPressed");
			}
		}

		/// <summary>
		/// A HotPressed style with all-default values is left out of generated designer code.
		/// </summary>
		protected bool ShouldSerializeHotPressed()
		{
			return !HotPressed.IsDefault;
		}

		protected void ResetHotPressed()
		{
			HotPressed.Reset();
		}

		/// <summary>
		/// Gets or sets the style containing display attributes that determine the general appearance of the disabled element on the screen.
		/// </summary>
		[C1.Win.Input.Localization.C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public StateElementStyle Disabled
		{
			get 
			{
				return (StateElementStyle)GetProperty("Disabled");
			}
			set
			{
				SetProperty(value, "Disabled");
			}
		}

		protected bool ShouldSerializeDisabled()
		{
			return !Disabled.IsDefault;
		}

		/// <summary>
		/// Disabled is reset in place like the other states.
		/// </summary>
		protected void ResetDisabled()
		{
			Disabled.Reset();
		}
		#endregion
	}
}
