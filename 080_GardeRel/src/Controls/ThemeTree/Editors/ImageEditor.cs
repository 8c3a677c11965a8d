/*
 * Editor for a theme image value that shows the image's source name as read-only text, plus a
 * small preview icon. A delete button clears the value, a modal button picks an image file, and
 * the drop-down offers references through ReferenceDropDownForm. Typed text and Enter do not
 * change the value.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using GardeRel.Classes;
using System.ComponentModel;

namespace GardeRel.Controls.ThemeTree.Editors
{
	// Represents image editor
	public class ImageEditor : ThemeTreeEditor
	{
		public ImageEditor()
		{
			this.VisibleButtons = DropDownControlButtonFlags.Custom | DropDownControlButtonFlags.Modal | DropDownControlButtonFlags.DropDown;
			this.ButtonImages.CustomImage = DesignerData.GetImage16x16("SmallDelete.png");
		}

		protected override void ValueToText(ref ThemeTreeEditor.ValueToTextArgs e)
		{
			// The text is Strings.None when there is no image, the literal "Image" when the image
			// has no source, and the source name otherwise.
			ThemeImage image = e.Value as ThemeImage;
			if (image == null)
			{
				e.Text = Strings.None;
				return;
			}

			if (string.IsNullOrEmpty(image.Source))
			{
				e.Text = "Image";
				return;
			}

			e.Text = image.Source;
		}

		protected override void UpdateTooltip()
		{
			ThemeImage value = this.Value;
			if (value != null)
				this.SetTooltip(null, value.Image);
			else
				this.ClearTooltip();
		}

		protected override void OnModalButtonClick(EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Title = Strings.OpenImageDialogCaption;
				dlg.Filter = Strings.ImageDialogFilter;
				ThemeImage imageInfo = this.Value;
				// Pre-selects the current source so the dialog opens on the last chosen file name.
				if (imageInfo != null)
					dlg.FileName = imageInfo.Source;
				// Only the file name, without its folder, is kept as the source, and that is what
				// ValueToText later shows.
				if (dlg.ShowDialog() == DialogResult.OK)
					this.SetValue(new ThemeImage(Utils.Utils.LoadImage(dlg.FileName), Path.GetFileName(dlg.FileName)));
			}
		}

		protected override int GetIconWidth()
		{
			return 20;
		}

		protected override void DrawIcon(Graphics g, Rectangle bounds)
		{
			ThemeImage imageInfo = this.Value;
			if (this.Value != null)
				DrawHelper.RenderImage(g, imageInfo.Image, bounds, ImageScaling.AspectStretched, ImageAlignment.Center);
		}

		protected override void OnCustomButtonClick(EventArgs e)
		{
			// The value is cleared first, so the base handling runs with the value already null.
			this.SetValue(null);
			base.OnCustomButtonClick(e);
		}

		protected override string DefaultDropDownFormClassName
		{
			get { return "GardeRel.Controls.ThemeTree.Editors.ReferenceDropDownForm"; }
		}

		protected override bool EnterUpdatesValue
		{
			get { return false; }
		}

		public override bool SuppressTextInput
		{
			get { return true; }
		}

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
	}
}
