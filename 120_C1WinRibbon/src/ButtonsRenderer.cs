/*
 * Computes where the caption buttons (help, minimize, maximize, close) and the MDI child buttons
 * sit on the form's custom-drawn frame, then paints them. A caller runs UpdateBounds when the
 * window rectangle or form settings change, UpdateState when hover, press or caption activation
 * changes, and Render to paint. The two update methods return true only on a real change, so the
 * caller can skip repainting when nothing moved. Each button reads its layout constants, colors
 * and glyphs from the form's RibbonStyle and keeps a cached vector-icon renderer. The renderer is
 * used only when the style has no ready-made colored image, and it is released by Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// One caption button of a ribbon form. It keeps its bounds in window coordinates and its
	/// drawing offsets relative to the window's top-left corner.
	/// </summary>
	internal class FormButton : IDisposable
	{
		private Rectangle _bounds;
		/// <summary>
		/// The path icon, glyph kind and renderer are cached together and rebuilt as a set only
		/// when the glyph kind to draw changes.
		/// </summary>
		private C1PathIcon _icon;
		private PathIconRenderer _renderer;
		private StyleGlyph _glyph;
		private bool _disposed;

		public FormButton(C1RibbonForm form, FormButtonStyle style)
		{
			Form = form;
			ButtonStyle = style;
		}

		#region Public Properties
		public bool Visible { get; protected set; }

		public bool Enabled { get; protected set; }

		public Rectangle Bounds
		{
			get
			{
				return _bounds;
			}
			protected set
			{
				_bounds = value;
			}
		}

		public int DrawXOffset { get; protected set; }
		
		public int DrawYOffset { get; protected set; }

		#endregion

		#region Service methods
		protected C1RibbonForm Form { get; }

		protected FormButtonStyle ButtonStyle { get; }

		protected FormButtonState ButtonState { get; private set; }

		protected PathIconRenderer Renderer
		{
			get
			{
				return _renderer;
			}
			set
			{
				_renderer = value;
			}
		}

		protected C1PathIcon Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value; 
			}
		}

		protected StyleGlyph Glyph
		{
			get
			{
				return _glyph;
			}
			set
			{
				_glyph = value;
			}
		}

		/// <summary>
		/// Works out this button's visual state from the form's hot button, pressed button and
		/// caption activity. It returns whether the state changed. A hidden button keeps its old
		/// state and reports no change.
		/// </summary>
		internal bool UpdateState()
		{
			if (!Visible)
				return false;

			var oldButtonState = ButtonState;

			ButtonState = FormButtonState.Active;

			if (!Enabled)
			{
				ButtonState = FormButtonState.Inactive;
			}
			else
			{
				// Pressed needs the mouse both pressed on this button and still over it. Dragging
				// off the button while it is held shows it as Active or Inactive, not Pressed.
				if (Form.PressedButton == ButtonStyle && Form.HotButton == ButtonStyle)
				{
					ButtonState = FormButtonState.Pressed;
				}
				else if (Form.PressedButton == FormButtonStyle.None && Form.HotButton == ButtonStyle)
				{
					ButtonState = FormButtonState.Hot;
				}
				else if (!Form.CaptionActive)
				{
					ButtonState = FormButtonState.Inactive;
				}
			}
			return ButtonState != oldButtonState;
		}

		/// <summary>
		/// Lays buttons out from the outer window edge inward, each one slot of the style's button
		/// width: Close first, then Maximize, then Minimize. Help takes Maximize's slot. It returns
		/// true when visibility or enablement changed.
		/// </summary>
		internal virtual bool UpdateBounds(Rectangle windowRect)
		{
			int xOffset;
			int yOffset;

			xOffset = yOffset = Form.GetCustomBorder();

			// A maximized window gets no extra vertical offset, so its buttons sit directly at the
			// border inset.
			if (Form.State != FormWindowState.Maximized)
				yOffset += Form.LogicalToDeviceUnits(Form.RibbonStyle.ConstSet[StyleConst.FormButtonOffsetY]);

			int width = Form.LogicalToDeviceUnits(Form.RibbonStyle.ConstSet[StyleConst.FormButtonWidth]);
			int height = Form.LogicalToDeviceUnits(Form.RibbonStyle.ConstSet[StyleConst.FormButtonHeight]);

			int x;
			int y = windowRect.Y + yOffset;
			if (!Form.Rtl)
			{
				// Example: X=0, Width=800, border 8, button width 46 gives x=792. Close then lands
				// at 746, Maximize at 700 and Minimize at 654.
				x = windowRect.X + windowRect.Width - xOffset;
				switch (ButtonStyle)
				{
					case FormButtonStyle.Help:
						x -= width * 2;
						break;
					case FormButtonStyle.Minimize:
						x -= width * 3;
						break;
					case FormButtonStyle.Maximize:
						x -= width * 2;
						break;
					case FormButtonStyle.Close:
						x -= width;
						break;
				}
			}
			else
			{
				// In right-to-left layout the order is mirrored from the left border: Close at the
				// border, Maximize or Help one width in, Minimize two widths in.
				x = windowRect.X + xOffset;
				switch (ButtonStyle)
				{
					case FormButtonStyle.Help:
						x += width;
						break;
					case FormButtonStyle.Minimize:
						x += (width * 2);
						break;
					case FormButtonStyle.Maximize:
						x += width;
						break;
				}
			}

			// These offsets are relative to the window origin. Render positions with them, and
			// FormTitle reads them to find where the caption text must stop.
			DrawXOffset = x - windowRect.X;
			DrawYOffset = y - windowRect.Y;
			_bounds = new Rectangle(x, y, width, height);

			bool vis = Visible;
			bool enb = Enabled;

			Visible = false;
			Enabled = false;

			switch (ButtonStyle)
			{
				case FormButtonStyle.Help:
					// Help is shown only when neither minimize nor maximize is present. That
					// leaves its shared slot with Maximize free.
					if (Form.HelpButton && !Form.MinimizeBox && !Form.MaximizeBox)
					{
						Visible = true;
						Enabled = true;
					}
					break;
				case FormButtonStyle.Minimize:
					if (Form.MinimizeBox)
					{
						Visible = true;
						Enabled = true;
					}
					else if (Form.MaximizeBox)
					{
						Visible = true;
						Enabled = false;
					}
					break;
				case FormButtonStyle.Maximize:
					if (Form.MaximizeBox)
					{
						Visible = true;
						Enabled = true;
					}
					else if (Form.MinimizeBox)
					{
						Visible = true;
						Enabled = false;
					}
					break;
				case FormButtonStyle.Close:
					Visible = true;
					Enabled = Form.CloseButtonEnabled;
					break;
			}

			// Without a system menu, every caption button is hidden, whatever the settings above
			// decided.
			if (!Form.HasSystemMenu)
				Visible = false;

			return ((Visible != vis) || (Enabled != enb));
		}

		/// <summary>
		/// Paints the button at its draw offsets, shifted back by the caller's offsets. It chooses
		/// a glyph by button kind and window state, and a color and optional background by
		/// ButtonState.
		/// </summary>
		internal virtual void Render(Graphics g, int xOffset, int yOffset)
		{
			if (!Visible)
				return;

			StyleGlyph glyphStyle = StyleGlyph.None;

			if (ButtonStyle == FormButtonStyle.Close)
				glyphStyle = StyleGlyph.CloseButton;
			else if ((ButtonStyle == FormButtonStyle.Minimize && Form.State == FormWindowState.Minimized) ||
				(ButtonStyle == FormButtonStyle.Maximize && Form.State == FormWindowState.Maximized))
				glyphStyle = StyleGlyph.RestoreButton;
			else if (ButtonStyle == FormButtonStyle.Minimize)
				glyphStyle = StyleGlyph.MinimizeButton;
			else if (ButtonStyle == FormButtonStyle.Maximize)
				glyphStyle = StyleGlyph.MaximizeButton;
			else if (ButtonStyle == FormButtonStyle.Help)
				glyphStyle = StyleGlyph.HelpButton;

			Color glyphColor = Color.Empty;
			IBrushProvider bcolorBrush = null;
			RibbonStyle currentStyle = Form.RibbonStyle;

			switch (ButtonState)
			{
				case FormButtonState.Active:
					glyphColor = currentStyle.ColorSet[StyleColor.FormActiveGlyph];
					break;
				case FormButtonState.Hot:
					if (ButtonStyle == FormButtonStyle.Close)
					{
						glyphColor = currentStyle.ColorSet[StyleColor.FormHotCloseButton];
						bcolorBrush = currentStyle.BrushSet.GetBrushProvider(StyleBrush.FormHotCloseButton);
					}
					else
					{
						glyphColor = currentStyle.ColorSet[StyleColor.FormHotGlyph];
						bcolorBrush = currentStyle.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
					}
					break;
				// Inactive covers both a disabled button and an enabled button on an inactive
				// caption. Only the disabled one gets the dimmed glyph color.
				case FormButtonState.Inactive:
					glyphColor = currentStyle.ColorSet[Enabled ? StyleColor.FormActiveGlyph : StyleColor.FormInactiveGlyph];
					break;
				case FormButtonState.Pressed:
					if (ButtonStyle == FormButtonStyle.Close)
					{
						glyphColor = currentStyle.ColorSet[StyleColor.FormPressedCloseButton];
						bcolorBrush = currentStyle.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
					}
					else
					{
						glyphColor = currentStyle.ColorSet[StyleColor.FormPressedGlyph];
						bcolorBrush = currentStyle.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
					}
					break;
			}

			// The caller's horizontal offset is negated in right-to-left layout, so the shift
			// moves the mirrored button in the matching direction.
			if (Form.Rtl)
				xOffset = -xOffset;

			var bounds = new Rectangle(DrawXOffset - xOffset, DrawYOffset - yOffset, _bounds.Width, _bounds.Height);

			// Only Hot and Pressed states set a background brush. Active and Inactive buttons draw
			// just the glyph.
			if (bcolorBrush is not null)
			{
				var brush = bcolorBrush.GetBrush(bounds);
				if (brush is not null)
				{
					g.FillRectangle(brush, bounds);
					// The brush is disposed only when its provider says it was made for this call.
					if (bcolorBrush.DisposeBrushAfterUse)
						brush.Dispose();
				}
			}

			var image = currentStyle.GlyphSet.GetColored(glyphStyle, glyphColor, Form.Rtl);

			// A null colored image means the style has no bitmap for this glyph, so the glyph is
			// drawn from a vector path icon instead.
			if (image is null)
			{
				if (_glyph != glyphStyle)
				{
					_glyph = glyphStyle;
					_icon = currentStyle.GlyphSet.CreateIcon(glyphStyle);
					_renderer?.Dispose();
					// The renderer is built at 96 DPI, and the real device DPI is assigned on
					// every render below. A DPI change therefore needs no rebuild.
					_renderer = new(_icon, 96);
				}
				_renderer.Color = glyphColor;
				_renderer.DeviceDpi = Form.DeviceDpi;
				_renderer.RightToLeft = Form.RightToLeftLayout && Form.RightToLeft is RightToLeft.Yes;

				var glyphSize = Form.LogicalToDeviceUnits(_icon.Size);

				if (_renderer is not null)
				{
					image = _renderer.GetImage();
					if (image is not null)
					{
						// Centers the glyph in the button. Example: a 46-pixel-wide button with a
						// 10-pixel glyph draws it 18 pixels in from the left.
						g.DrawImage(image, ((bounds.Width - glyphSize.Width) / 2) + bounds.X, ((bounds.Height - glyphSize.Height) / 2) + bounds.Y,
							glyphSize.Width, glyphSize.Height);
					}
				}
			}
			else
			{
				var size = currentStyle.GlyphSet.GetSize(glyphStyle);
								g.DrawImage(image, ((bounds.Width - size.Width) / 2) + bounds.X, ((bounds.Height - size.Height) / 2) + bounds.Y,
									size.Width, size.Height);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the cached icon renderer is released. The form and style are not owned by the
		/// button.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;
			if (disposing)
				_renderer?.Dispose();
			_disposed = true;
		}
		#endregion

	}

	/// <summary>
	/// A caption button for the active MDI child. It is drawn on a second row just below the main
	/// title bar.
	/// </summary>
	internal class FormChildButton : FormButton
	{
		public FormChildButton(C1RibbonForm form, FormButtonStyle style) : base(form, style)
		{
		}

		internal override bool UpdateBounds(Rectangle windowRect)
		{
			int xOffset;
			int yOffset;

			xOffset = yOffset = Form.GetCustomBorder();

			if (Form.State != FormWindowState.Maximized)
				yOffset += Form.LogicalToDeviceUnits(Form.RibbonStyle.ConstSet[StyleConst.FormButtonOffsetY]);
			// Adding the title height pushes the child buttons below the main caption row.
			yOffset += Form.LogicalToDeviceUnits(Form.RibbonStyle.ConstSet[StyleConst.FormTitleHeight]);

			var constSet = Form.RibbonStyle.ConstSet;
			// Sizes come from the MDI child constants, not the main form button constants.
			int width = Form.LogicalToDeviceUnits(constSet[StyleConst.MdiChildButtonWidth]);
			int height = Form.LogicalToDeviceUnits(constSet[StyleConst.MdiFormTitleHeight]);

			int x;
			int y = windowRect.Y + yOffset;
			if (!Form.Rtl)
			{
				x = windowRect.X + windowRect.Width - xOffset;
				switch (ButtonStyle)
				{
					case FormButtonStyle.MinimizeChild:
						x -= width * 3;
						break;
					case FormButtonStyle.RestoreChild:
						x -= width * 2;
						break;
					case FormButtonStyle.CloseChild:
						x -= width;
						break;
				}
			}
			else
			{
				x = windowRect.X + xOffset;
				switch (ButtonStyle)
				{
					case FormButtonStyle.MinimizeChild:
						x += width * 2;
						break;
					case FormButtonStyle.RestoreChild:
						x += width;
						break;
					case FormButtonStyle.CloseChild:
						break;
				}
			}

			DrawXOffset = x - windowRect.X;
			DrawYOffset = y - windowRect.Y;
			Bounds = new Rectangle(x, y, width, height);

			bool vis = Visible;
			bool enb = Enabled;
			Visible = false;
			Enabled = false;

			switch (ButtonStyle)
			{
				case FormButtonStyle.MinimizeChild:
					Visible = true;
					// This reads Form.ActiveMdiChild without a null check, so it requires an
					// active MDI child to exist. Restore and Close are always enabled.
					if (Form.ActiveMdiChild.MinimizeBox)
						Enabled = true;
					break;
				case FormButtonStyle.RestoreChild:
					Visible = true;
					Enabled = true;
					break;
				case FormButtonStyle.CloseChild:
					Visible = true;
					Enabled = true;
					break;
			}

			if (!Form.HasSystemMenu)
				Visible = false;

			return ((Visible != vis) || (Enabled != enb));
		}

		internal override void Render(Graphics g, int xOffset, int yOffset)
		{
			if (!Visible)
				return;

			StyleGlyph glyphStyle = StyleGlyph.None;

			if (ButtonStyle == FormButtonStyle.CloseChild)
				glyphStyle = StyleGlyph.CloseButton;
			// The close glyph set above survives, because neither branch below matches CloseChild.
			if (ButtonStyle == FormButtonStyle.RestoreChild)
				glyphStyle = StyleGlyph.RestoreButton;
			else if (ButtonStyle == FormButtonStyle.MinimizeChild)
				glyphStyle = StyleGlyph.MinimizeButton;

			Color glyphColor = Color.Empty;
			IBrushProvider bcolorBrush = null;

			var currentStyle = Form.RibbonStyle;
			switch (ButtonState)
			{
				case FormButtonState.Active:
					glyphColor = currentStyle.ColorSet[StyleColor.FormActiveGlyph];
					break;
				case FormButtonState.Hot:
					if (ButtonStyle == FormButtonStyle.CloseChild)
					{
						glyphColor = currentStyle.ColorSet[StyleColor.FormHotCloseButton];
						bcolorBrush = currentStyle.BrushSet.GetBrushProvider(StyleBrush.FormHotCloseButton);
					}
					else
					{
						glyphColor = currentStyle.ColorSet[StyleColor.FormHotGlyph];
						bcolorBrush = currentStyle.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
					}
					break;
				case FormButtonState.Inactive:
					glyphColor = currentStyle.ColorSet[Enabled ? StyleColor.FormActiveGlyph : StyleColor.FormInactiveGlyph];
					break;
				case FormButtonState.Pressed:
					if (ButtonStyle == FormButtonStyle.CloseChild)
					{
						glyphColor = currentStyle.ColorSet[StyleColor.FormPressedCloseButton];
						bcolorBrush = currentStyle.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
					}
					else
					{
						glyphColor = currentStyle.ColorSet[StyleColor.FormPressedGlyph];
						bcolorBrush = currentStyle.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
					}
					break;
			}

			if (Form.Rtl)
				xOffset = -xOffset;

			var bounds = new Rectangle(DrawXOffset - xOffset, DrawYOffset - yOffset, Bounds.Width, Bounds.Height);

			if (bcolorBrush is not null)
			{
				var brush = bcolorBrush.GetBrush(bounds);
				if (brush is not null)
				{
					g.FillRectangle(brush, bounds);
					if (bcolorBrush.DisposeBrushAfterUse)
						brush.Dispose();
				}
			}

			var image = currentStyle.GlyphSet.GetColored(glyphStyle, glyphColor, Form.Rtl);

			if (image is null)
			{
				if (Glyph != glyphStyle)
				{
					Glyph = glyphStyle;
					Icon = currentStyle.GlyphSet.CreateIcon(glyphStyle);
					Renderer?.Dispose();
					Renderer = new PathIconRenderer(Icon, 96);
				}
				Renderer.Color = glyphColor;
				Renderer.DeviceDpi = Form.DeviceDpi;
				Renderer.RightToLeft = Form.RightToLeftLayout && Form.RightToLeft is RightToLeft.Yes;

				var glyphSize = Form.LogicalToDeviceUnits(Icon.Size);
				
				if (Renderer is not null)
				{
					image = Renderer.GetImage();
					if (image is not null)
						g.DrawImage(image, ((bounds.Width - glyphSize.Width) / 2) + bounds.X, ((bounds.Height - glyphSize.Height) / 2) + bounds.Y,
							glyphSize.Width, glyphSize.Height);
				}
			}
			else
			{
				var size = currentStyle.GlyphSet.GetSize(glyphStyle);
								g.DrawImage(image, ((bounds.Width - size.Width) / 2) + bounds.X, ((bounds.Height - size.Height) / 2) + bounds.Y,
									size.Width, size.Height);

			}
		}
	}
}
