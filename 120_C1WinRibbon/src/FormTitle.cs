/*
 * Lays out and draws the custom title bar contents: the window icon, the MDI child icon and the
 * caption text. FormIcon and FormChildIcon decide from the form's settings whether an icon shows,
 * compute its bounds and draw offsets, and report visibility changes. FormTitle.UpdateBounds
 * places the caption text between the icon and the leftmost visible caption button. It must run
 * after the icon and buttons have updated their own bounds, because it reads their Visible flags
 * and draw offsets. Right-to-left layout mirrors every position across the window width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
	internal class FormIcon
	{
		C1RibbonForm _form;

		#region ctor
		/// <summary>
		/// Initializes an instance of the <see cref="T:FormIcon"/> class.
		/// </summary>
		/// <param name="form">The <see cref="T:C1RibbonForm"/>.</param>
		public FormIcon(C1RibbonForm form)
		{
			_form = form;
		}
		#endregion

		#region Properties

		internal IntPtr Icon
		{
			get;
			set;
		}

		public Rectangle Bounds
		{
			get;
			protected set;
		}

		public int DrawXOffset
		{
			get;
			protected set;
		}

		public int DrawYOffset
		{
			get;
			protected set;
		}

		public bool Visible
		{
			get;
			protected set;
		}

		protected C1RibbonForm Form
		{
			get { return _form; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns true only when visibility changed. When the icon is hidden, Bounds and the draw
		/// offsets keep their last values.
		/// </summary>
		internal virtual bool UpdateBounds(Rectangle windowRect)
		{
			bool vis = Visible;
			Visible = false;
			FormBorderStyle borderStyle = _form.FormBorderStyle;
			// The icon is hidden on fixed dialogs and tool windows, and whenever there is no
			// system menu, title bar or ShowIcon.
			if (_form.HasSystemMenu && _form.ShowIcon && _form.HasTitleBar && borderStyle != FormBorderStyle.FixedDialog
				&& borderStyle != FormBorderStyle.FixedToolWindow && borderStyle != FormBorderStyle.SizableToolWindow)
			{
				Visible = true;
				int xOffset = _form.GetCustomBorder();				
				int x, y, height;
				var constSet = _form.RibbonStyle.ConstSet;
				x = Form.LogicalToDeviceUnits(constSet[StyleConst.FormIconOffsetX]) + xOffset;
				// The border inset is added vertically too, so the icon moves down by the same
				// amount as it moves inward.
				y = Form.LogicalToDeviceUnits(constSet[StyleConst.FormIconOffsetY]) + xOffset;
				height = Form.LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight]);
				var iconPartWidth = Form.LogicalToDeviceUnits(26);
				if (!_form.Rtl)
				{
					// Bounds start at the border and span the icon offset plus its 26-unit width.
					// The border is subtracted again because x already includes it.
					Bounds = new Rectangle(windowRect.X + xOffset, windowRect.Y + xOffset, x + iconPartWidth - xOffset, height);
					DrawXOffset = x;
					DrawYOffset = y;
				}
				else
				{
					Bounds = new Rectangle(windowRect.X + windowRect.Width - x - iconPartWidth, windowRect.Y + xOffset, x + iconPartWidth - xOffset, height);
					// Mirrored: the draw offset puts the icon's right edge x units in from the
					// right side of the window.
					DrawXOffset = windowRect.Width - x - iconPartWidth;
					DrawYOffset = y;
				}
			}
			return Visible != vis;
		}

		internal virtual void Render(Graphics g)
		{
			if (Visible && _form.WindowIcon != null)
			{
				// The icon is always drawn as a 26-logical-unit square, whatever the size of
				// WindowIcon.
				var sz = Form.LogicalToDeviceUnits(26);
				g.DrawImage(_form.WindowIcon, DrawXOffset, DrawYOffset, sz, sz);
			}
		}
		#endregion
	}

	internal class FormChildIcon : FormIcon
	{
		public FormChildIcon(C1RibbonForm form) : base(form)
		{
		}

		/// <summary>
		/// Same rules as the form icon, but it sits one title height lower, uses the MDI title row
		/// height and a smaller 18-unit icon.
		/// </summary>
		internal override bool UpdateBounds(Rectangle windowRect)
		{
			bool vis = Visible;
			Visible = false;

			FormBorderStyle borderStyle = Form.FormBorderStyle;
			if (Form.HasSystemMenu && Form.ShowIcon && Form.HasTitleBar &&
				borderStyle != FormBorderStyle.FixedDialog &&
				borderStyle != FormBorderStyle.FixedToolWindow && borderStyle != FormBorderStyle.SizableToolWindow)
			{
				Visible = true;
				int xOffset = Form.GetCustomBorder();

				int x, y, height;

				var constSet = Form.RibbonStyle.ConstSet;

				x = Form.LogicalToDeviceUnits(constSet[StyleConst.FormIconOffsetX]) + xOffset;
				y = Form.LogicalToDeviceUnits(constSet[StyleConst.FormIconOffsetY]) + xOffset;
				y += Form.LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight]);
				height = Form.LogicalToDeviceUnits(constSet[StyleConst.MdiFormTitleHeight]);
				var iconPartWidth = Form.LogicalToDeviceUnits(18);

				if (!Form.Rtl)
				{
					Bounds = new Rectangle(windowRect.X + xOffset, windowRect.Y + xOffset + Form.LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight]),
						x + iconPartWidth - xOffset, height);
					DrawXOffset = x;
					DrawYOffset = y;
				}
				else
				{
					Bounds = new Rectangle(windowRect.X + windowRect.Width - x - iconPartWidth, windowRect.Y + xOffset + Form.LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight]),
						x + iconPartWidth - xOffset, height);
					DrawXOffset = windowRect.Width - x - iconPartWidth;
					DrawYOffset = y;
				}
			}
			return Visible != vis;
		}

		internal override void Render(Graphics g)
		{
			if (Visible && Form.WindowChildIcon is not null)
			{
				var iconSpan = Form.LogicalToDeviceUnits(18);
				g.DrawImage(Form.WindowChildIcon, DrawXOffset, DrawYOffset, iconSpan, iconSpan);
			}
		}
	}

	/// <summary>
	/// Holds the caption strings and the text rectangle for the title bar. The rectangle is stored
	/// in window-relative coordinates.
	/// </summary>
	internal class FormTitle
	{
		private C1RibbonForm _form;
		private Rectangle _drawingBounds;
		private string _childCaption;
		private bool _showChildCaption;
		private string _caption = string.Empty;

		#region Ctor

		/// <summary>
		/// Initializes an instance of the <see cref="T:FormTitle"/> class.
		/// </summary>
		/// <param name="form">The <see cref="T:C1RibbonForm"/>.</param>
		public FormTitle(C1RibbonForm form)
		{
			_form = form;
		}
		#endregion

		#region Properties
		internal int Bottom
		{
			get
			{
				return _drawingBounds.Bottom;
			}
		}

		internal Rectangle TitleBounds
		{
			get
			{
				return _drawingBounds;
			}
		}

		internal string WindowCaption
		{
			get
			{
				return _caption;
			}
			set
			{
				_caption = value;
			}
		}

		internal string ChildCaption
		{
			get
			{
				return _childCaption;
			}
			set
			{
				_childCaption = value;
			}
		}

		internal bool ShowChildCaption
		{
			get
			{
				return _showChildCaption;
			}
			set
			{
				_showChildCaption = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Updates the bounds.
		/// </summary>
		/// <param name="windowRect">The window rectangle.</param>
		internal void UpdateBounds(Rectangle windowRect)
		{
			// Without a title bar, the previous drawing bounds are kept unchanged.
			if (!_form.HasTitleBar)
				return;
			int xOffset = _form.GetCustomBorder();

			int x, y, top, left, right;

			var constSet = _form.RibbonStyle.ConstSet;
			x = _form.LogicalToDeviceUnits(constSet[StyleConst.FormTextOffsetX]);
			y = _form.LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight]);
			top = 0;
			var buttonWidth = _form.LogicalToDeviceUnits(constSet[StyleConst.FormButtonWidth]);

			top += xOffset;
			if (!_form.Rtl)
			{
				// The text ends at the first visible button in the order Help, Minimize, Maximize,
				// Close. This order follows the buttons' layout, where Help and Minimize sit
				// furthest from the edge.
				if (_form.HelpFormButton.Visible)
					right = _form.HelpFormButton.DrawXOffset;
				else if (_form.MinimizeButton.Visible)
					right = _form.MinimizeButton.DrawXOffset;
				else if (_form.MaximizeButton.Visible)
					right = _form.MaximizeButton.DrawXOffset;
				else if (_form.CloseButton.Visible)
					right = _form.CloseButton.DrawXOffset;
				else
					right = windowRect.Width - xOffset;

				// Example: text offset 6, icon drawn at offset 16, Minimize at 654 gives left=48
				// and right=654. The text width is then 606.
				left = x;
				if (_form.FormIcon.Visible)
					left += _form.FormIcon.DrawXOffset + _form.LogicalToDeviceUnits(26);
				else
					left += xOffset;
			}
			else
			{
				// Mirrored: the text starts just past the button's right edge, found by adding one
				// button width to its draw offset.
				if (_form.HelpFormButton.Visible)
					left = _form.HelpFormButton.DrawXOffset + buttonWidth;
				else if (_form.MinimizeButton.Visible)
					left = _form.MinimizeButton.DrawXOffset + buttonWidth;
				else if (_form.MaximizeButton.Visible)
					left = _form.MaximizeButton.DrawXOffset + buttonWidth;
				else if (_form.CloseButton.Visible)
					left = _form.CloseButton.DrawXOffset + buttonWidth;
				else
					left = xOffset;

				if (_form.FormIcon.Visible)
					right = _form.FormIcon.DrawXOffset - x;
				else
					right = windowRect.Width - x - xOffset;
			}

			// The width can be zero or negative when the buttons crowd the icon. Render skips such
			// narrow bounds.
			_drawingBounds = new Rectangle(left, top, right - left, y);
		}

		/// <summary>
		/// Renders the information.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/>.</param>
		internal void Render(Graphics g)
		{
			var titleBounds = _drawingBounds;
			// Nothing is drawn when the space is 18 logical units wide or less, or when there is
			// no caption and no child caption to show.
			if (titleBounds.Width <= _form.LogicalToDeviceUnits(18) || (_caption.Length == 0 && ! _showChildCaption))
				return;

			var currentStyle = _form.RibbonStyle;

			var font = _form.CaptionFontInner;
			// With a child caption shown, the text reads "child - window" and uses both strings,
			// even if one is empty.
			var text = _showChildCaption ? ChildCaption + " - " + WindowCaption : _caption;

			var color = currentStyle.ColorSet[_form.CaptionActive ? StyleColor.FormActiveCaption : StyleColor.FormInactiveCaption];
			var brushColor = currentStyle.BrushSet.GetBrushProvider(StyleBrush.FormTitle).GetBrushColor();
			var flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter |
				TextFormatFlags.SingleLine |
				TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis;
			if (_form.Rtl)
			{
				flags |= TextFormatFlags.RightToLeft | TextFormatFlags.Right;
			}
			// The title brush's color is used as the text background only if it has one. Otherwise
			// the text is drawn with no background fill.
			if (!brushColor.IsEmpty)
				TextRenderer.DrawText(g, text, font, titleBounds, color, brushColor, flags);
			else
				TextRenderer.DrawText(g, text, font, titleBounds, color, flags);

		}
		#endregion
	}
}
