/*
 * Edits a color theme value through text, a 20-pixel swatch, a ColorDropDownForm drop-down and a
 * modal ColorDialog. Text is converted with the Utils display-text helpers using the empty-color
 * caption. Parsing rejects Transparent or Empty when the matching Allow flag is off. OnLinkChanged
 * copies these flags and the caption from a linked ColorProp, and the drop-down reads them each
 * time it is shown. Value reads from ThemeValueInfo and writes through SetValue.
 */
namespace GardeRel.Controls.ThemeTree.Editors
{
	using System;
	using System.Drawing;
	using C1.Win.Themes;
	using GardeRel.Utils;
	using System.Windows.Forms;
	using System.ComponentModel;
	using C1.Win.Localization;
	
	public class ColorEditor : ThemeTreeEditor
	{
		private const bool c_DefAllowTransparent = true;
		private const bool c_DefAllowEmpty = false;

		private bool _allowTransparent = c_DefAllowTransparent;
		private bool _allowEmpty;
		private string? _emptyColorCaption;

		public ColorEditor()
		{
			ButtonsSettings.DropDownButton.Visible = true;
			ButtonsSettings.ModalButton.Visible = true;
		}

		protected override C1.Framework.IDropDownForm CreateDropDownForm()
		{
			return new ColorDropDownForm(this);
		}

		protected override void ValueToText( ref ValueToTextArgs e)
		{
			e.Text = Utils.GetColorDisplayText((Color)e.Value, _emptyColorCaption);
		}

		/// <summary>
		/// Empty text becomes an empty value only when CanBeEmpty is true. For example, with
		/// AllowTransparent false, text that parses to Color.Transparent returns false and leaves
		/// e.Value unset.
		/// </summary>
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

			if (!Utils.TryParseColorFromDisplayText(e.Text, _emptyColorCaption, out Color c))
			{
				return false;
			}
			if (c == Color.Transparent && !AllowTransparent)
			{
				return false;
			}
			if (c == Color.Empty && !AllowEmpty)
			{
				return false;
			}
			
			e.Value = c;

			return true;
		}

		protected override void UpdateTooltip()
		{
			// A color value sets a color tooltip; no value clears it.
			Color? value = Value;
			if (value != null)
			{
				Utils.SetColorTooltip(Tooltip, this, value.Value);
			}
			else
			{
				ClearTooltip();
			}
		}

		/// <summary>
		/// Transparent opens the dialog on White, and no value leaves the dialog's default. The
		/// value changes only on OK.
		/// </summary>
		protected override void OnModalButtonClick(EventArgs e)
		{
			using (var dlg = new ColorDialog())
			{
				Color? value = Value;

				if(value != null)
				{
					if(value.Value == Color.Transparent)
					{
						dlg.Color = Color.White;
					}
					else
					{
						dlg.Color = value.Value;
					}
				}

				if(dlg.ShowDialog(this)== DialogResult.OK)
				{
					SetValue(dlg.Color);
				}
			}
		}

		/// <summary>
		/// Reserves room for the swatch that DrawIcon paints. When there is no value, nothing is
		/// drawn.
		/// </summary>
		protected override int GetIconWidth()
		{
			return 20;
		}

		protected override void DrawIcon(Graphics g, Rectangle bounds)
		{
			Color? c = Value;

			if (c != null)
			{
				Utils.DrawColorMark(g, c.Value, true, bounds);
			}
		}

		/// <summary>
		/// Only ColorProp links update the limits. A null link or another property type keeps the
		/// previous settings.
		/// </summary>
		protected override void OnLinkChanged()
		{
			base.OnLinkChanged();
			if(Link!= null)
			{
				if(Link.ThemeProp is ColorProp)
				{
					ColorProp colorProp = (ColorProp)Link.ThemeProp;

					AllowTransparent = colorProp.AllowTransparent;
					AllowEmpty = colorProp.AllowEmpty;
					EmptyColorCaption = colorProp.EmptyColorCaption;
				}
			}
		}

		/// <summary>
		/// A reference takes precedence over a direct color. When there is neither, this returns
		/// null.
		/// </summary>
		protected override ThemeValueBase? GetThemeValue()
		{
			if (ThemeValueInfo is null)
			{
				return null;
			}

			if (ThemeValueInfo.Ref is not null)
			{
				return new ThemeColorValue((ThemePropBase)ThemeValueInfo.Ref);
			}

			if (ThemeValueInfo.HasValue)
			{
				return new ThemeColorValue((Color)ThemeValueInfo.Value!);
			}

			return null;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowTransparent
		{
			get { return _allowTransparent; }
			set { _allowTransparent = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowEmpty
		{
			get { return _allowEmpty; }
			set { _allowEmpty = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string? EmptyColorCaption
		{
			get { return _emptyColorCaption; }
			set
			{
				// The caption feeds the displayed text, so a change repaints the control.
				if (_emptyColorCaption == value)
				{
					return;
				}
				_emptyColorCaption = value;
				Invalidate();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color? Value
		{
			// Null when there is no ThemeValueInfo or it holds no value.
			get {
				if (ThemeValueInfo == null || !ThemeValueInfo.HasValue)
				{
					return null;
				}
				return (Color)ThemeValueInfo.Value;
			}
			set {
				if (value != null)
				{
					SetValue(value.Value);
				}
				else
				{
					SetValue(null);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ThemeColorValue? ThemeValue
		{
			get { return (ThemeColorValue?)base.ThemeValue; }
			set { base.ThemeValue = value; }
		}
	}
}
