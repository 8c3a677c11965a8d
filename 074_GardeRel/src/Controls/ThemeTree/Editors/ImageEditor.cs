/*
 * Edits an image theme value without typed text. The drop-down offers only a reference picker, and
 * the modal button opens a file dialog whose file is loaded and stored as a ThemeImage named after
 * that file. The box shows the image's source, the word "Image" when the image has no source, or
 * the localized none text when there is no image. It also draws a 20-pixel-wide icon of the image
 * and shows the image in its tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using C1.Win.Input;

using GardeRel.Utils;

using C1.Win.Themes;
using C1.Win.Themes.Shared;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class ImageEditor : ThemeTreeEditor
	{
		#region ** ctor

		public ImageEditor()
		{
			this.ButtonsSettings.DropDownButton.Visible = true;
			this.ButtonsSettings.ModalButton.Visible = true;
			this._isOnlyReferenceDropdown = true;
		}

		#endregion

		#region ** overrides

		protected override C1.Framework.IDropDownForm CreateDropDownForm()
		{
			// The drop-down is a ReferenceDropDownForm, so a reference is the only thing it can
			// set.
			return new ReferenceDropDownForm(this);
		}

		protected override void ValueToText(ref ValueToTextArgs e)
		{
			ThemeImage image = e.Value as ThemeImage;
			if (image == null)
			{
				e.Text = Strings.None;
			}
			else
			{
				// Images loaded through the modal button have a source of only the file name, e.g.
				// "logo.png".
				if (string.IsNullOrEmpty(image.Source))
					e.Text = "Image";
				else
					e.Text = image.Source;
			}
		}

		protected override void UpdateTooltip()
		{
			ThemeImage image = this.Value;
			if (image != null)
			{
				// With no image set, the tooltip is cleared instead.
				this.SetTooltip(null, image.Image);
			}
			else
			{
				this.ClearTooltip();
			}
		}
		#endregion

		#region ** modal button
		protected override void OnModalButtonClick(EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Title = Strings.OpenImageDialogCaption;
				dlg.Filter = Strings.ImageDialogFilter;

				ThemeImage oldImg = this.Value;
				if (oldImg != null)
				{
					// Prefills the dialog with the stored source, which for a file chosen here is
					// only the file name without its folder.
					dlg.FileName = oldImg.Source;
				}

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// Only the file name is kept as Source; the full path is used just to load the
					// image.
					this.SetValue(new ThemeImage(Utils.Utils.LoadImage(dlg.FileName), Path.GetFileName(dlg.FileName)));
				}
			}
		}
		#endregion

		#region ** icon

		protected override int GetIconWidth()
		{
			return 20;
		}

		protected override void DrawIcon(Graphics g, Rectangle bounds)
		{
			ThemeImage themeImage = this.Value;
			if (this.Value != null)
			{
				// The image is fitted into the icon bounds and centred.
				DrawHelper.RenderImage(g, themeImage.Image, bounds, ImageScaling.AutoFit, ImageAlignment.MiddleCenter);
			}
		}
		#endregion

		#region ** properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeImage Value
		{
			get
			{
				if (this.ThemeValueInfo == null || !this.ThemeValueInfo.HasValue)
					return null;
				return (ThemeImage)this.ThemeValueInfo.Value;
			}
		}

		/// <summary>
		/// With Enter not updating and text input suppressed, the value changes only through the
		/// dialog or a reference.
		/// </summary>
		protected override bool EnterUpdatesValue
		{
			get
			{
				return false;
			}
		}

		public override bool SuppressTextInput
		{
			get
			{
				return true;
			}
		}

		#endregion
	}
}
