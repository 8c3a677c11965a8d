/*
 * Holds a scrollbar theme style made of four arrow images plus the Buttons and Thumb sub-styles,
 * all kept in the base class's named property store, and copies those values onto framework
 * scrollbar elements. ApplyToScrollBarPanel calls ApplyToScrollBar once for each orientation.
 * ApplyToScrollBar styles the page buttons with this style's own values, routes the line buttons
 * through ApplyToScrollBarButton, and styles the thumb from Thumb. An element style is created
 * only when it is missing, and theme values are applied to it on every call. A single image worker
 * is created lazily, shared by every button call and released in Dispose.
 */
using System.Drawing;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// Defines display attributes that determine the general appearance of scrollbar on the screen.
	/// </summary>
	public class DataFilterScrollBarStyle : BaseScrollStyle
	{
		/// <summary>
		/// Stays null until the first ApplyToScrollBarButton call, then tints the arrow images for
		/// every button styled afterwards.
		/// </summary>
		private C1.Win.ImageWorkerService _iws;

		/// <summary>
		/// Registers the four arrow entries as Image-typed styled properties; the accessors below
		/// and ApplyToScrollBar look them up by exactly these strings.
		/// </summary>
		internal DataFilterScrollBarStyle()
            : base(new C1.Win.Themes.StyledPropertyInfo[] { new C1.Win.Themes.StyledPropertyInfo("ArrowUp", typeof(System.Drawing.Image))
                , new C1.Win.Themes.StyledPropertyInfo("ArrowDown", typeof(System.Drawing.Image))
                , new C1.Win.Themes.StyledPropertyInfo("ArrowLeft", typeof(System.Drawing.Image))
                , new C1.Win.Themes.StyledPropertyInfo("ArrowRight", typeof(System.Drawing.Image))
                })
		{
			ArrowUp = C1.Win.ImageWorkerService.GetImageFromResource("ArrowUp.png");
			ArrowDown = C1.Win.ImageWorkerService.GetImageFromResource("ArrowDown.png");
			ArrowLeft = C1.Win.ImageWorkerService.GetImageFromResource("ArrowLeft.png");
			ArrowRight = C1.Win.ImageWorkerService.GetImageFromResource("ArrowRight.png");

			// ShouldSerializeButtons, ResetButtons, ApplyToScrollBarButton and ApplyToScrollBar
			// dereference Buttons and Thumb without a null check, so both must be set here.
			Buttons = new DataFilterScrollButtonsStyle();
			Thumb = new DataFilterScrollThumbStyle();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal System.Drawing.Image ArrowUp
		{
			// The key must match the name registered in the constructor, or the lookup and cast
			// fail.
			get { return (System.Drawing.Image)GetProperty("ArrowUp"); }
			set { SetProperty(value, "ArrowUp"); }
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal System.Drawing.Image ArrowDown
		{
			get { return (System.Drawing.Image)GetProperty("ArrowDown"); }
			set { SetProperty(value, "ArrowDown"); }
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal System.Drawing.Image ArrowLeft
		{
			get { return (System.Drawing.Image)GetProperty("ArrowLeft"); }
			set { SetProperty(value, "ArrowLeft"); }
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal System.Drawing.Image ArrowRight
		{
			get { return (System.Drawing.Image)GetProperty("ArrowRight"); }
			set { SetProperty(value, "ArrowRight"); }
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the scrollbar buttons on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterScrollBarStyle.Buttons", "Gets style containing display attributes that determine the general appearance of the scrollbar buttons on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterScrollButtonsStyle Buttons
		{
			get
			{
				return (DataFilterScrollButtonsStyle)GetProperty("Buttons");
			}
			internal set
			{
				SetProperty(value, "Buttons");
			}
		}

		/// <summary>
		/// Determines if the Buttons property should be serialized.
		/// </summary>
		/// <returns>True if the Buttons property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeButtons()
		{
			// Buttons is written by the designer only when it differs from its defaults; Thumb
			// follows the same rule below.
			return !Buttons.IsDefault;
		}

		/// <summary>
		/// Resets the Buttons property to its default value.
		/// </summary>
		protected void ResetButtons()
		{
			Buttons.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes that determine the general appearance of the scrollbar thumb on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterScrollBarStyle.Thumb", "Gets style containing display attributes that determine the general appearance of the scrollbar thumb on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterScrollThumbStyle Thumb
		{
			get
			{
				return (DataFilterScrollThumbStyle)GetProperty("Thumb");
			}
			internal set
			{
				SetProperty(value, "Thumb");
			}
		}

		/// <summary>
		/// Determines if the Thumb property should be serialized.
		/// </summary>
		/// <returns>True if the Thumb property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeThumb()
		{
			return !Thumb.IsDefault;
		}

		/// <summary>
		/// Resets the Thumb property to its default value.
		/// </summary>
		protected void ResetThumb()
		{
			Thumb.Reset();
		}

		#region Internals

		/// <summary>
		/// imageName is one of the arrow property keys. The plain, Hot and Pressed states each get
		/// that image tinted with the matching fore colour of Buttons.
		/// </summary>
		internal void ApplyToScrollBarButton(C1.Framework.Element sbb, string imageName)
		{
			if (_iws == null)
			{
				_iws = new C1.Win.ImageWorkerService();
			}

			// BackImage is assigned only while the state style is being created, so later calls in
			// this method leave an existing image unchanged.
			if (sbb.Style == null)
			{
				sbb.Style = new C1.Framework.Style();
				sbb.Style.Border = 1;
				sbb.Style.BackImage = _iws.GetColoredImage((Image)GetProperty(imageName), Buttons.ForeColor);
				sbb.Style.BackImageAlignment = C1.Framework.ImageAlignment.Center;
				sbb.Style.BackImageScaling = C1.Framework.ImageScaling.Normal;
			}

			// This check reads sbb.Style.Hot, which relies on the block above having created Style
			// when it was null.
			if (sbb.Style.Hot == null)
			{
				sbb.Style.Hot = new C1.Framework.Style();
				sbb.Style.Hot.Border = 1;
				sbb.Style.Hot.BackImage = _iws.GetColoredImage((Image)GetProperty(imageName), Buttons.Hot.ForeColor);
				sbb.Style.Hot.BackImageAlignment = C1.Framework.ImageAlignment.Center;
				sbb.Style.Hot.BackImageScaling = C1.Framework.ImageScaling.Normal;
			}

			if (sbb.Style.Pressed == null)
			{
				sbb.Style.Pressed = new C1.Framework.Style();
				sbb.Style.Pressed.Border = 1;
				sbb.Style.Pressed.BackImage = _iws.GetColoredImage((Image)GetProperty(imageName), Buttons.Pressed.ForeColor);
				sbb.Style.Pressed.BackImageAlignment = C1.Framework.ImageAlignment.Center;
				sbb.Style.Pressed.BackImageScaling = C1.Framework.ImageScaling.Normal;
			}

			// Runs on every call, after the creation blocks, because it needs all three state
			// styles to exist.
			Buttons.ApplyToStyle(sbb.Style);
			Buttons.Hot.ApplyToStyle(sbb.Style.Hot);
			Buttons.Pressed.ApplyToStyle(sbb.Style.Pressed);
		}

		/// <summary>
		/// With isVertical true, the page buttons get Thickness(1, 0) and the line buttons use
		/// ArrowDown and ArrowUp. With false, they get Thickness(0, 1) and use ArrowRight and
		/// ArrowLeft.
		/// </summary>
		internal void ApplyToScrollBar(C1.Framework.ScrollBarElement sb, bool isVertical)
		{
			if (sb.PageDownButton.Style == null)
			{
				sb.PageDownButton.Style = new C1.Framework.Style();
				sb.PageDownButton.Style.Border = new C1.Framework.Thickness(isVertical ? 1 : 0, isVertical ? 0 : 1);
			}

			if (sb.PageUpButton.Style == null)
			{
				sb.PageUpButton.Style = new C1.Framework.Style();
				sb.PageUpButton.Style.Border = new C1.Framework.Thickness(isVertical ? 1 : 0, isVertical ? 0 : 1);
			}

			// The page buttons take this scrollbar style's own values rather than those of
			// Buttons.
			ApplyToStyle(sb.PageDownButton.Style);
			ApplyToStyle(sb.PageUpButton.Style);

			ApplyToScrollBarButton(sb.LineDownButton, isVertical ? "ArrowDown" : "ArrowRight");
			ApplyToScrollBarButton(sb.LineUpButton, isVertical ? "ArrowUp" : "ArrowLeft");

			// The thumb's three state styles start with only a border of 1 and no image; Thumb and
			// its Hot and Pressed styles supply the rest.
			if (sb.Thumb.Style == null)
			{
				sb.Thumb.Style = new C1.Framework.Style();
				sb.Thumb.Style.Border = 1;
			}

			if (sb.Thumb.Style.Hot == null)
			{
				sb.Thumb.Style.Hot = new C1.Framework.Style();
				sb.Thumb.Style.Hot.Border = 1;
			}

			if (sb.Thumb.Style.Pressed == null)
			{
				sb.Thumb.Style.Pressed = new C1.Framework.Style();
				sb.Thumb.Style.Pressed.Border = 1;
			}

			Thumb.ApplyToStyle(sb.Thumb.Style);
			Thumb.Hot.ApplyToStyle(sb.Thumb.Style.Hot);
			Thumb.Pressed.ApplyToStyle(sb.Thumb.Style.Pressed);
		}

		/// <summary>
		/// The horizontal bar is styled before the vertical one, and both share the same image
		/// worker.
		/// </summary>
		internal void ApplyToScrollBarPanel(C1.Framework.ScrollBarPanel sbp)
		{
			ApplyToScrollBar(sbp.ScrollBarHorizontal, false);
			ApplyToScrollBar(sbp.ScrollBarVertical, true);
		}

		#endregion

		/// <summary>
		/// Frees resources used by the DataFilterScrollBarStyle.
		/// </summary>
		/// <param name="disposing">Value indicating whether this instance is being disposed.</param>
		protected override void Dispose(bool disposing)
		{
			// The image worker is released only on an explicit dispose; the null-conditional call
			// covers a style that never styled a button.
			if (disposing)
			{
				_iws?.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
