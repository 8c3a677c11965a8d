/*
 * Edits ThemeFont theme values. Typed text is parsed with ThemeFont.TryParse, the modal button
 * opens a FontDialog, and the drop-down is a ReferenceDropDownForm flagged as reference-only.
 */
namespace GardeRel.Controls.ThemeTree.Editors
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.Themes;

	public class FontEditor : ThemeTreeEditor
	{
		public FontEditor()
		{
			ButtonsSettings.DropDownButton.Visible = true;
			ButtonsSettings.ModalButton.Visible = true;
			_isOnlyReferenceDropdown = true;
		}

		protected override C1.Framework.IDropDownForm CreateDropDownForm()
		{
			return new ReferenceDropDownForm(this);
		}

		protected override bool TextToValue(ref TextToValueArgs e)
		{
			if (string.IsNullOrEmpty(e.Text))
			{
				if (CanBeEmpty)
				{
					e.EmptyValue = true;
					return true;
				}
				return false;
			}
			ThemeFont f;
			if (!ThemeFont.TryParse(e.Text, out f))
			{
				return false;
			}
			e.Value = f;
			return true;
		}

		protected override void ValueToText(ref ValueToTextArgs e)
		{
			e.Text = ((ThemeFont)e.Value).ToString();
		}

		/// <summary>
		/// The current value is cast to Font to seed the dialog. The chosen font's name, size and
		/// four style flags build the new ThemeFont. Any exception during setup or the dialog shows
		/// a warning box instead of propagating.
		/// </summary>
		protected override void OnModalButtonClick(EventArgs e)
		{
			try
			{
				using (FontDialog dlg = new FontDialog())
				{
					ThemeFont? v = Value;
					if(v!= null)
					{
						dlg.Font = (Font)v;
					}

					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						SetValue(new ThemeFont(dlg.Font.Name, dlg.Font.Size, dlg.Font.Bold, dlg.Font.Italic, dlg.Font.Underline, dlg.Font.Strikeout));
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(String.Format("Error while running the font selection dialog:\r\n\r\n{0}\r\n\r\nThis could be caused by choosing an unsupported font. Please try again but select a different font.", ex.Message), "Font Dialog Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Read-only here; null when there is no ThemeValueInfo or no value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeFont? Value
		{
			get {
				if (ThemeValueInfo == null || !ThemeValueInfo.HasValue)
				{
					return null;
				}
				return (ThemeFont)ThemeValueInfo.Value;
			}
		}
	}
}
