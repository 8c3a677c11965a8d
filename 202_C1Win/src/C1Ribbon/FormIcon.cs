/*
 * Places and draws the form's window icon at the caption's leading edge. UpdateBounds decides
 * visibility: a system menu and title bar are required, and the border style must not be
 * FixedDialog or a tool window. It then computes a rectangle from the border to the icon's far
 * edge over the caption height, plus the offsets Render draws at. FormTitle reads Visible and
 * DrawXOffset to place its text, and UpdateBounds returns true only when visibility changed.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	class FormIcon
	{
		private C1RibbonForm _form;
		private IntPtr _icon;
		Rectangle _bounds;
		int _drawXOffset;
		int _drawYOffset;
		int _wholeWidth;
		bool _visible;

		public FormIcon(C1RibbonForm form)
		{
			_form = form;
		}

		#region Properties

		internal IntPtr Icon
		{
			get { return _icon; }
			set { _icon = value; }
		}

		internal Rectangle Bounds
		{
			get { return _bounds; }
		}

		internal int DrawXOffset
		{
			get { return _drawXOffset; }
		}

		internal int DrawYOffset
		{
			get { return _drawYOffset; }
		}

		internal bool Visible
		{
			get { return _visible; }
		}

		#endregion Properties

		#region Helpers

		internal bool UpdateBounds(Rectangle windowRect)
		{
			bool oldVisible = _visible;

			// When the icon is hidden, bounds and offsets keep their previous values.
			_visible = false;

			_wholeWidth = windowRect.Width;

			FormBorderStyle style;
			style = _form.FormBorderStyle;
			if (_form.HasSystemMenu && _form.HasTitleBar &&
				style != FormBorderStyle.FixedDialog && style != FormBorderStyle.FixedToolWindow && style != FormBorderStyle.SizableToolWindow)
			{
				_visible = true;

				int border, iconWidth, xOffset, yOffset, captionHeight;
				if (_form.CustomStyle)
				{
					border = _form.GetCustomBorder();
					StyleConstSet constSet = _form.RibbonStyle.ConstSet;
					xOffset = constSet[StyleConst.FormIconOffsetX] + border;
					yOffset = constSet[StyleConst.FormIconOffsetY] + border;
					captionHeight = constSet[StyleConst.FormTitleHeight];
				}
				else
				{
					border = FormUtil.BorderThickness;
					captionHeight = Util.Scale(FormUtil.TopMargin) - border;

					xOffset = FormUtil.IconXOffset;
					yOffset = FormUtil.IconYOffset;

					if (_form.State == FormWindowState.Maximized)
					{
						if (FormUtil.IsBasicTheme || FormUtil.IsAeroTheme)
						{
							xOffset += 4;
							yOffset += 5;
						}
						else if (FormUtil.IsClassicTheme)
						{
							++xOffset;
							++yOffset;
						}
					}

					if (FormUtil.IsAeroTheme)
						xOffset += 2;

					xOffset = Util.Scale(xOffset);
					yOffset = Util.Scale(yOffset);
				}

				iconWidth = Util.Scale(16);

				// Example left to right: X 0, border 8, xOffset 10 and icon width 16 give bounds
				// from 8 to 26, ending at the icon's right edge. Right to left, a rectangle of the
				// same width starts at the icon's left edge, measured from the right side.
				if (!_form.Rtl)
				{
					_bounds = new Rectangle(windowRect.X + border, windowRect.Y + border, xOffset + iconWidth - border, captionHeight);
					_drawXOffset = xOffset;
					_drawYOffset = yOffset;
				}
				else
				{
					_bounds = new Rectangle(windowRect.X + windowRect.Width - xOffset - iconWidth, windowRect.Y + border, xOffset + iconWidth - border, captionHeight);
					_drawXOffset = windowRect.Width - xOffset - iconWidth;
					_drawYOffset = yOffset;
				}
			}

			return (_visible != oldVisible);
		}

		internal void Render(Graphics g)
		{
			if (!_visible || _form.WindowIcon == null)
				return;

			// The icon is drawn square at 16 pixels through Util.Scale, whatever its own size.
			int iconWidth = Util.Scale(16);
			g.DrawImage(_form.WindowIcon, _drawXOffset, _drawYOffset, iconWidth, iconWidth);
		}

		#endregion Helpers
	}
}
