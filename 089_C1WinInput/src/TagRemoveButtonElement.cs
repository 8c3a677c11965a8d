/*
 * The remove button inside a tag, which removes the tag on mouse down. It tints one icon, taken
 * from the theme or from the embedded default, into three images using the normal, hot and
 * disabled fore colors. It then sizes itself to fit that icon.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Theme;

namespace C1.Win.Input
{
	internal class TagRemoveButtonElement : ButtonElement
	{
		Win.ImageWorkerService _iws;
		Theme.MultiSelect.TagEditorThemeProvider _themeProvider;
		public TagRemoveButtonElement(Theme.MultiSelect.TagEditorThemeProvider themeProvider) 
		{ 		
			_themeProvider = themeProvider;

			_iws = new ImageWorkerService();			
			UpdateStyle();
		}

		TagElement Owner
		{
			get
			{
				return (Parent as TagElement);
			}
		}

		/// <summary>
		/// Removal fires on mouse down, not on click.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			var owner = Owner;
			if (owner != null)
				owner.RemoveTag();
		}

		C1.Win.Input.Theme.MultiSelect.TagEditorStyles Theme 
			=> _themeProvider.CurrentTheme as C1.Win.Input.Theme.MultiSelect.TagEditorStyles;

		internal void UpdateStyle()
		{
			if (Style == null)
				Style = new Style();

			Theme.RemoveButton.ApplyToStyle(Style);
			var image = Theme.RemoveButton.Image;
			if(image == null)
				image = ImageWorkerService.GetImageFromResource("RemoveButton.png");

			Style.BackImage = _iws.GetColoredImage(image, Style.ForeColor);
			Style.Hot.BackImage = _iws.GetColoredImage(image, Style.Hot.ForeColor);
			Style.Disabled.BackImage = _iws.GetColoredImage(image, Style.Disabled.ForeColor);

			// For example, a 12-pixel-wide icon with Margins.Width 4 and Padding.Width 2 gives
			// Width 18.
			Width = Style.BackImage.Width + Style.Margins.Width + Style.Padding.Width;
			Height = Style.BackImage.Height + Style.Margins.Height + Style.Padding.Height;
		}
	}
}
