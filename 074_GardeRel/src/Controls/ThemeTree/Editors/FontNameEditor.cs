/*
 * Edits a font-name theme value, opens FontNameDropDownForm as its drop-down, and keeps one
 * most-recently-used list of font names shared by all instances. Typed text is accepted only when
 * it names an installed TrueType or OpenType font. Whenever the theme value changes to a non-empty
 * name, that name moves to the front of the shared list, which the drop-down reads under the same
 * type lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class FontNameEditor : ThemeTreeEditor
	{
		#region ** fields
		private static List<string> s_UsedFonts = new List<string>();
		#endregion

		#region ** ctor

		public FontNameEditor()
		{
			this.ButtonsSettings.DropDownButton.Visible = true;
		}

		#endregion

		#region ** overrides

		protected override C1.Framework.IDropDownForm CreateDropDownForm()
		{
			return new FontNameDropDownForm(this);
		}

		protected override bool TextToValue(ref TextToValueArgs e)
		{
			if (string.IsNullOrEmpty(e.Text))
				return false;

			GardeRel.Utils.FontInfo info = Utils.FontInfoCollection.InstalledFonts.FindByName(e.Text);
			// A name that is not installed, or that is installed as any other font type, is
			// rejected.
			if (info == null || (info.Type != Utils.FontType.TrueType && info.Type != Utils.FontType.OpenType))
				return false;
			e.Value = e.Text;

			return true;
		}

		protected override void ValueToText(ref ValueToTextArgs e)
		{
			e.Text = e.Value as string;
		}

		protected override void OnThemeValueChanged()
		{
			base.OnThemeValueChanged();

			if (this.ThemeValueInfo != null && this.ThemeValueInfo.HasValue)
			{
				string name = this.ThemeValueInfo.Value as string;
				if (!string.IsNullOrEmpty(name))
				{
					lock (typeof(FontNameEditor))
					{
						// Remove-then-insert keeps each name once, newest first: with [Arial,
						// Verdana], a change to Verdana gives [Verdana, Arial].
						int i = UsedFonts.IndexOf(name);
						if (i != -1)
							UsedFonts.RemoveAt(i);
						UsedFonts.Insert(0, name);
					}
				}
			}
		}

		#endregion

		#region ** properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Value
		{
			get
			{
				if (this.ThemeValueInfo == null || !this.ThemeValueInfo.HasValue)
					return null;
				return (string)this.ThemeValueInfo.Value;
			}
		}

		public static List<string> UsedFonts
		{
			get { return s_UsedFonts; }
		}

		#endregion
	}
}
