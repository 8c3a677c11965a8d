/*
 * Lays out and draws the caption text in the gap between the form icon and the caption buttons.
 * UpdateBounds reads the buttons' and icon's Visible and DrawXOffset, so they must be updated
 * first or the bounds are stale. Render uses TextRenderer and style colours for the custom visual
 * style, and GDI+ DrawString with FormUtil colours otherwise, optionally prefixing a child
 * caption.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Ribbon
{
	class FormTitle
	{
		private C1RibbonForm _form;
		private string _caption = string.Empty;
		/// <summary>
		/// Relative to the window origin, like the button and icon draw offsets. Its width stays 0
		/// until the first UpdateBounds with a title bar, which makes Render draw nothing.
		/// </summary>
		Rectangle _drawingBounds;		
		string _childCaption;
		bool _showChildCaption;

		public FormTitle(C1RibbonForm form)
		{
			_form = form;
		}

		#region Properties

		internal int Bottom
		{
			get { return _drawingBounds.Bottom; }
		}

		internal string WindowCaption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		internal string ChildCaption
		{
			get { return _childCaption; }
			set { _childCaption = value; }
		}

		internal bool ShowChildCaption
		{
			get { return _showChildCaption; }
			set { _showChildCaption = value; }
		}

		#endregion Properties

		#region Helpers

		internal void UpdateBounds(Rectangle windowRect)
		{
			// Without a title bar the previous bounds are kept.
			if (!_form.HasTitleBar)
				return;

			int border, captionHeight, xOffset, yOffset, buttonWidth;
			if (_form.CustomStyle)
			{
				border = _form.GetCustomBorder();
				StyleConstSet constSet = _form.RibbonStyle.ConstSet;
				xOffset = constSet[StyleConst.FormTextOffsetX];
				captionHeight = constSet[StyleConst.FormTitleHeight];
				yOffset = 0;
				buttonWidth = constSet[StyleConst.FormButtonWidth];
				yOffset += border;
			}
			else
			{
				border = FormUtil.BorderThickness;
				captionHeight = FormUtil.CaptionHeight;

				if (_form.IsMdiChildOnGlass)
				{
					border = 4;
					captionHeight = 24;
				}

				buttonWidth = FormUtil.FormButtonWidth;

				xOffset = FormUtil.CaptionXOffset;
				yOffset = FormUtil.CaptionYOffset;

				if (_form.State == FormWindowState.Maximized)
				{
					if (Util.IsVistaOrBetter && System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
						yOffset += 4;
					else if (FormUtil.IsClassicTheme)
						++yOffset;
				}
				else
				{
					if (FormUtil.IsClassicTheme)
						++yOffset;
					else
						--yOffset;
				}

				if (FormUtil.IsAeroTheme)
					++yOffset;
				else
					yOffset += 2;

				captionHeight = Util.Scale(captionHeight);
				xOffset = Util.Scale(xOffset);
				yOffset = Util.Scale(yOffset);
				buttonWidth = Util.Scale(buttonWidth);
			}

			int left, right;
			// Left to right, the text ends at the leftmost visible button, found by checking help,
			// minimize, maximize and close in that order, and starts after the icon. Example:
			// minimize at 704, icon at 10 and xOffset 5 give left 31, right 704 and width 673.
			if (!_form.Rtl)
			{
				if (_form.HelpFormButton.Visible)
					right = _form.HelpFormButton.DrawXOffset;
				else if (_form.MinimizeButton.Visible)
					right = _form.MinimizeButton.DrawXOffset;
				else if (_form.MaximizeButton.Visible)
					right = _form.MaximizeButton.DrawXOffset;
				else if (_form.CloseButton.Visible)
					right = _form.CloseButton.DrawXOffset;
				else
					right = windowRect.Width - border;

				left = xOffset;
				if (_form.FormIcon.Visible)
					left += _form.FormIcon.DrawXOffset + Util.Scale(16);
				else
					left += border;
			}
			else
			{
				// Right to left, the same order finds the rightmost visible button, and its right
				// edge (offset plus buttonWidth) starts the text. The text ends xOffset before the
				// icon.
				if (_form.HelpFormButton.Visible)
					left = _form.HelpFormButton.DrawXOffset + buttonWidth;
				else if (_form.MinimizeButton.Visible)
					left = _form.MinimizeButton.DrawXOffset + buttonWidth;
				else if (_form.MaximizeButton.Visible)
					left = _form.MaximizeButton.DrawXOffset + buttonWidth;
				else if (_form.CloseButton.Visible)
					left = _form.CloseButton.DrawXOffset + buttonWidth;
				else
					left = border;

				if (_form.FormIcon.Visible)
					right = _form.FormIcon.DrawXOffset - xOffset;
				else
					right = windowRect.Width - xOffset - border;
			}

			_drawingBounds = new Rectangle(left, yOffset, right - left, captionHeight);
		}

		internal void Render(Graphics g)
		{
			Rectangle r = _drawingBounds;

			// If the form is too narrow to display its caption
			if (r.Width <= Util.Scale(18) || (_caption.Length == 0 && !_showChildCaption))
				return;

			Font font = _form.CaptionFontInner;
			VisualStyle style = _form.VisualStyle;

			if (style == VisualStyle.Custom)
			{
				// When the child caption is shown, it is prefixed to the window caption with a
				// dash separator, as one string.
				string text = _showChildCaption ? _childCaption + " - " + _caption : _caption;
				bool activeForm = _form.CaptionActive;

				Color color = _form.RibbonStyle.ColorSet[activeForm ? StyleColor.FormCaption : StyleColor.FormCaptionInactive];
				Color back = _form.RibbonStyle.BrushSet.GetBrushProvider(StyleBrush.FormTitle).GetBrushColor();

				TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
				if (_form.Rtl)
					flags |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;

				// An empty brush colour draws the text with no background fill.
				if (!back.IsEmpty)
					TextRenderer.DrawText(g, text, font, r, color, back, flags);
				else
					TextRenderer.DrawText(g, text, font, r, color, flags);

				return;
			}

			Color fontColor;

			// An inactive caption overrides the choice between child and top-level colours.
			if (!_form.CaptionActive)
				fontColor = FormUtil.GetInactiveFormCaptionColor(style);
			else if (!_form.TopLevel)
				fontColor = FormUtil.GetChildFormCaptionColor(style);
			else
				fontColor = FormUtil.GetParentFormCaptionColor(style);

			SolidBrush brush = new SolidBrush(fontColor);
			RectangleF drawingBounds = new RectangleF(r.X, r.Y, r.Width, r.Height);
			// A clone is modified and disposed at the end; the text stays on one line, is centred
			// vertically and is trimmed with an ellipsis.
			StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
			format.FormatFlags |= StringFormatFlags.NoWrap;
			if (_form.Rtl)
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;			
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;

			if (!_showChildCaption)
				g.DrawString(_caption, font, brush, drawingBounds, format);
			else
			{
				// An inactive caption draws both parts in one colour. An active one draws the
				// child text in the child colour, then the window caption after it.
				if (!_form.CaptionActive)
					g.DrawString(_childCaption + " - " + _caption, font, brush, drawingBounds, format);
				else
				{
					SizeF childSize = g.MeasureString(_childCaption, font, drawingBounds.Size, format);
					SolidBrush childBrush = new SolidBrush(FormUtil.GetChildFormCaptionColor(style));
					g.DrawString(_childCaption, font, childBrush, drawingBounds, format);
					childBrush.Dispose();
					// The second part is drawn only if more than a scaled 18 pixels remain after
					// the measured child text. In right-to-left text, narrowing the rectangle
					// alone pulls its right edge past the child text, so X moves only for
					// left-to-right.
					if ((r.Width - (int)childSize.Width) > Util.Scale(18))
					{
						drawingBounds.Width -= childSize.Width;
						if (!_form.Rtl)
							drawingBounds.X += childSize.Width;
						g.DrawString(" - " + _caption, font, brush, drawingBounds, format);
					}
				}
			}

			format.Dispose();
			brush.Dispose();
		}

		#endregion Helpers
	}
}
