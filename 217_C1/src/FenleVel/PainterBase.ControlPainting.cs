/*
 * Paints form controls (text boxes, combo boxes and their buttons, push buttons, check boxes and
 * radio buttons) onto a GDI device context, with abstract members left for each style subclass to
 * draw the actual look. Each public Draw method takes a Graphics, target bounds and a zoom factor.
 * When the zoom changes the size, it records the control at unzoomed size into an enhanced
 * metafile, runs the matching Prepare hook on the real context, then plays the metafile stretched
 * into the bounds. Otherwise it runs the hook and draws directly. GetPainter and the static
 * properties hand out one shared instance per style.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.FenleVel
{
	internal abstract class PainterBase
	{
		/// <summary>
		/// One instance per style is created at type initialization, and GetPainter and the
		/// properties below return these same objects on every call.
		/// </summary>
		private static StandardPainter c_StandardPainter = new StandardPainter();
		private static WinXpPainter c_WinXpPainter = new WinXpPainter();
		private static AcrobatPainter c_AcrobatPainter = new AcrobatPainter();
		private static InfoPathPainter c_InfoPathPainter = new InfoPathPainter();

		/// <summary>
		/// The system colors are read once during static initialization, so a later change of the
		/// system palette does not reach these fields.
		/// </summary>
		protected static Color COLOR_3DDKSHADOW = ColorTranslator.FromWin32(C1.Util.Win.Win32.GetSysColor(C1.Util.Win.Win32.COLOR_3DDKSHADOW));
		protected static Color COLOR_3DLIGHT = ColorTranslator.FromWin32(C1.Util.Win.Win32.GetSysColor(C1.Util.Win.Win32.COLOR_3DLIGHT));
		protected static Color COLOR_BTNTEXT = ColorTranslator.FromWin32(C1.Util.Win.Win32.GetSysColor(C1.Util.Win.Win32.COLOR_BTNTEXT));

		/// <summary>
		/// The edit margins are applied by GetTextBoxEditAreaBounds and GetComboBoxEditAreaBounds
		/// through OffsetRect, scaled by the zoom factor. The text box uses 4 at the bottom and 3
		/// elsewhere.
		/// </summary>
		public const int c_TextBoxEditLeftMargin = 3;
		public const int c_TextBoxEditTopMargin = 3;
		public const int c_TextBoxEditRightMargin = 3;
		public const int c_TextBoxEditBottomMargin = 4;
		public const int c_ComboBoxEditLeftMargin = 3;
		public const int c_ComboBoxEditTopMargin = 3;
		public const int c_ComboBoxEditRightMargin = 3;
		public const int c_ComboBoxEditBottomMargin = 3;

		/// <summary>
		/// The check glyph size used by both DrawCheckBox and DrawRadioButton when splitting the
		/// bounds into glyph and text areas.
		/// </summary>
		public const int c_CheckBoxCheckWidth = 13;
		public const int c_CheckBoxCheckHeight = 13;

		/// <summary>
		/// Style-specific drawing primitives. In the zoomed path they receive a metafile context
		/// and unzoomed bounds whose origin is 0,0, so implementations should draw relative to the
		/// bounds given.
		/// </summary>
		abstract public Rectangle GetTextBoxContentAreaBounds(Rectangle bounds, double zoomFactor);
		abstract protected void DrawTextBox(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, bool borderVisible);

		abstract protected void DrawComboBoxButton(IntPtr controlHandle, GraphicsUtils.GdiDc g, Rectangle bounds, ControlStateEnum state);
		abstract protected void DrawComboBox(IntPtr controlHandle, GraphicsUtils.GdiDc g, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, Rectangle textBounds, bool drawText, bool borderVisible);

		abstract protected void DrawButton(IntPtr handle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, ContentAlignment textAlign);

		abstract protected void DrawCheckBoxCheck(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state);
		abstract protected void DrawCheckBoxText(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color foreColor, string s, Font f, ContentAlignment textAlign);

		abstract protected void DrawRadioButtonCheck(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state);
		abstract protected void DrawRadioButtonText(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color foreColor, string s, Font f, ContentAlignment textAlign);

		/// <summary>
		/// Gets a GDI handle from the metafile and plays it stretched into bounds on the target
		/// context. The handle is released in the finally block even if playback throws.
		/// </summary>
		private void PlayEnhMetafile(IntPtr dc, Metafile m, Rectangle bounds)
		{
			C1.Util.Win.Win32.RECT rcBounds = new C1.Util.Win.Win32.RECT(bounds);
			IntPtr hemf = m.GetHenhmetafile();
			try
			{
				C1.Util.Win.Win32.PlayEnhMetaFile(dc, hemf, ref rcBounds);
			}
			finally
			{
				C1.Util.Win.Win32.DeleteEnhMetaFile(hemf);
			}
		}

		//-----------------------
		protected static uint ControlStateToDFCS(ControlStateEnum state)
		{
			uint dfcs = 0;

			if ((state & ControlStateEnum.Indeterminate) != 0)
				dfcs |= C1.Util.Win.Win32.DFCS_BUTTON3STATE;
			if ((state & ControlStateEnum.Checked) != 0)
				dfcs |= C1.Util.Win.Win32.DFCS_CHECKED;
			if ((state & ControlStateEnum.Hot) != 0)
				dfcs |= C1.Util.Win.Win32.DFCS_HOT;
			if ((state & ControlStateEnum.Disabled) != 0)
				dfcs |= C1.Util.Win.Win32.DFCS_INACTIVE;
			if ((state & ControlStateEnum.Pushed) != 0)
				dfcs |= C1.Util.Win.Win32.DFCS_PUSHED;

			return dfcs;
		}

		/// <summary>
		/// Maps each of the nine single ContentAlignment values to a vertical plus horizontal
		/// DrawText flag pair. Any other value, including combined flags, falls to default and
		/// returns 0.
		/// </summary>
		protected static uint ContentAlignmentToDT(ContentAlignment alignment)
		{
			switch (alignment)
			{
				case ContentAlignment.BottomCenter:
					return C1.Util.Win.Win32.DT_BOTTOM | C1.Util.Win.Win32.DT_CENTER;
				case ContentAlignment.BottomLeft:
					return C1.Util.Win.Win32.DT_BOTTOM | C1.Util.Win.Win32.DT_LEFT;
				case ContentAlignment.BottomRight:
					return C1.Util.Win.Win32.DT_BOTTOM | C1.Util.Win.Win32.DT_RIGHT;
				case ContentAlignment.MiddleCenter:
					return C1.Util.Win.Win32.DT_VCENTER | C1.Util.Win.Win32.DT_CENTER;
				case ContentAlignment.MiddleLeft:
					return C1.Util.Win.Win32.DT_VCENTER | C1.Util.Win.Win32.DT_LEFT;
				case ContentAlignment.MiddleRight:
					return C1.Util.Win.Win32.DT_VCENTER | C1.Util.Win.Win32.DT_RIGHT;
				case ContentAlignment.TopCenter:
					return C1.Util.Win.Win32.DT_TOP | C1.Util.Win.Win32.DT_CENTER;
				case ContentAlignment.TopLeft:
					return C1.Util.Win.Win32.DT_TOP | C1.Util.Win.Win32.DT_LEFT;
				case ContentAlignment.TopRight:
					return C1.Util.Win.Win32.DT_TOP | C1.Util.Win.Win32.DT_RIGHT;
				default:
					return 0;
			}
		}

		/// <summary>
		/// The bounds count as zoomed only if scaling changes the integer width or height after
		/// Utils.Round. For example, a 100x20 rectangle at 1.5 gives 150 and so is zoomed, while a
		/// factor close enough to 1 to round back to 100x20 is not.
		/// </summary>
		protected static bool IsZoomed(Rectangle bounds, double zoomFactor)
		{
			return Utils.Round(bounds.Width * zoomFactor) != bounds.Width || Utils.Round(bounds.Height * zoomFactor) != bounds.Height;
		}

		/// <summary>
		/// The result keeps only the size, at origin 0,0. The Draw methods pass 1/zoomFactor here
		/// to recover the unzoomed size: 150x30 at zoom 1.5 gives 100x20.
		/// </summary>
		protected static Rectangle ZoomRectSize(Rectangle bounds, double zoomFactor)
		{
			return new Rectangle(0, 0, Utils.Round(bounds.Width * zoomFactor), Utils.Round(bounds.Height * zoomFactor));
		}

		/// <summary>
		/// Unlike ZoomRectSize, this scales the position as well. DrawComboBox uses it to bring
		/// textBounds into the same unzoomed space as the control.
		/// </summary>
		protected static Rectangle ZoomRect(Rectangle bounds, double zoomFactor)
		{
			return new Rectangle(Utils.Round(bounds.X * zoomFactor), Utils.Round(bounds.Y * zoomFactor), Utils.Round(bounds.Width * zoomFactor), Utils.Round(bounds.Height * zoomFactor));
		}

		/// <summary>
		/// Shrinks bounds by the margins scaled by zoomFactor; the width and height lose the scaled
		/// sum of both opposite margins. Example: bounds 10,10,100,20 with zoom 2 and margins
		/// 3,3,3,4 give X 16, Y 16, width 88 and height 6. Large margins can make the size zero or
		/// negative.
		/// </summary>
		protected static Rectangle OffsetRect(Rectangle bounds, double zoomFactor, int leftMargin, int topMargin, int rightMargin, int bottomMargin)
		{
			return  new Rectangle(bounds.X + Utils.Round(leftMargin * zoomFactor), bounds.Y + Utils.Round(topMargin * zoomFactor),
				bounds.Width - Utils.Round((leftMargin + rightMargin) * zoomFactor), bounds.Height - Utils.Round((topMargin + bottomMargin) * zoomFactor));
		}

		protected static Rectangle OffsetRect(Rectangle bounds, double zoomFactor, int margins)
		{
			return OffsetRect(bounds, zoomFactor, margins, margins, margins, margins);
		}

		/// <summary>
		/// Disabled takes precedence over Checked and gives a gray fill. An enabled, unchecked
		/// state returns without drawing anything.
		/// </summary>
		protected static void DrawCheckButtonSmallCheck(GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			Color clrText;

			if ((state & ControlStateEnum.Disabled) != 0)
				clrText = SystemColors.GrayText;
			else if ((state & ControlStateEnum.Checked) != 0)
				clrText = COLOR_BTNTEXT;
			else
				return;

			dc.FillRect(bounds, clrText);
		}

		/// <summary>
		/// Places a checkWidth x checkHeight glyph inside bounds according to checkAlign and
		/// returns the rest as the text area. A left glyph pushes the text right and a right glyph
		/// narrows it. A centered glyph moves the text only for TopCenter (below the glyph) or
		/// BottomCenter (above it); MiddleCenter leaves the text overlapping the glyph. Example:
		/// bounds 0,0,100,20, MiddleLeft, 13x13 gives check 0,3 (integer (20-13)/2) and text
		/// 13,0,87,20.
		/// </summary>
		protected virtual void CalculateCheckButton(Rectangle bounds, ContentAlignment textAlign, ContentAlignment checkAlign, int checkWidth, int checkHeight, out Rectangle checkRect, out Rectangle textRect)
		{
			int xDelta = 0;
			int yDelta = 0;
			int heightDelta = 0;
			int widthDelta = 0;

			checkRect = new Rectangle(0, 0, checkWidth, checkHeight);

			// For a checkAlign outside the nine cases, neither switch matches, so the glyph stays
			// at 0,0 and the text area equals bounds.
			switch (checkAlign)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					checkRect.X = bounds.X;
					xDelta = checkRect.Width;
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					checkRect.X = bounds.X + (bounds.Width - checkWidth) / 2;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					checkRect.X = bounds.Right - checkWidth;
					widthDelta = checkWidth;
					break;
			}

			switch (checkAlign)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					checkRect.Y = bounds.Y;
					if (checkAlign == ContentAlignment.TopCenter)
						yDelta = checkHeight;
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					checkRect.Y = bounds.Y + (bounds.Height - checkHeight) / 2;
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					checkRect.Y = bounds.Bottom - checkHeight;
					if (checkAlign == ContentAlignment.BottomCenter)
						heightDelta = checkHeight;
					break;
			}

			textRect = bounds;
			textRect.X += xDelta;
			textRect.Y += yDelta;
			textRect.Width -= xDelta + widthDelta;
			textRect.Height -= yDelta + heightDelta;
		}

		//-----------------------
		public Rectangle GetTextBoxEditAreaBounds(Rectangle bounds, double zoomFactor)
		{
			return OffsetRect(bounds, zoomFactor, c_TextBoxEditLeftMargin, c_TextBoxEditTopMargin, c_TextBoxEditRightMargin, c_TextBoxEditBottomMargin);
		}

		/// <summary>
		/// Hook that runs on the real target context before the text box is drawn or played back.
		/// It does nothing here and subclasses may paint underneath the control.
		/// </summary>
		protected virtual void PrepareTextBoxBackground(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
		}

		/// <summary>
		/// Renders at unzoomed size so the style code always sees the control at its natural pixel
		/// size, and the metafile stretch does the scaling.
		/// </summary>
		public virtual void DrawTextBox(IntPtr controlHandle, Graphics g, Rectangle bounds, ControlStateEnum state, Color	backColor, Color foreColor, double zoomFactor, bool borderVisible)
		{
			if (IsZoomed(bounds, zoomFactor))
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					// Bounds are already in zoomed device units, so 1/zoomFactor gives the
					// internal size the primitives draw at.
					Rectangle rcInternal = ZoomRectSize(bounds, 1 / zoomFactor);

					// The frame is one pixel larger than the internal size in each direction, so
					// the right and bottom edges drawn at Width and Height stay inside the
					// recording.
					using (Metafile m = new Metafile(dc.Dc, new Rectangle(0, 0, rcInternal.Width + 1, rcInternal.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly))
					{
						// The recording Graphics and its GdiDc are disposed before playback, which
						// finishes the metafile recording first.
						using (Graphics gg = Graphics.FromImage(m))
						using (GraphicsUtils.GdiDc ggdc = new GraphicsUtils.GdiDc(gg, false))
							DrawTextBox(controlHandle, ggdc, rcInternal, state, backColor, foreColor, borderVisible);

						// The hook runs after recording but before playback, so anything it paints
						// lies under the played-back control.
						PrepareTextBoxBackground(controlHandle, dc, bounds, state);
						PlayEnhMetafile(dc.Dc, m, bounds);
					}
				}
			}
			else
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					PrepareTextBoxBackground(controlHandle, dc, bounds, state);
					DrawTextBox(controlHandle, dc, bounds, state, backColor, foreColor, borderVisible);
				}
			}
		}
		//-----------------------
		public Rectangle GetComboBoxEditAreaBounds(Rectangle bounds, double zoomFactor)
		{
			return OffsetRect(bounds, zoomFactor, c_ComboBoxEditLeftMargin, c_ComboBoxEditTopMargin, c_ComboBoxEditRightMargin, c_ComboBoxEditBottomMargin);
		}

		protected virtual void PrepareComboBoxButtonBackground(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
		}

		/// <summary>
		/// Same record-then-play scheme as DrawTextBox, for the drop-down button alone.
		/// </summary>
		public virtual void DrawComboBoxButton(IntPtr controlHandle, Graphics g, Rectangle bounds, ControlStateEnum state, double zoomFactor)
		{
			if (IsZoomed(bounds, zoomFactor))
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					Rectangle rcInternal = ZoomRectSize(bounds, 1 / zoomFactor);

					using (Metafile m = new Metafile(dc.Dc, new Rectangle(0, 0, rcInternal.Width + 1, rcInternal.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly))
					{
						using (Graphics gg = Graphics.FromImage(m))
						using (GraphicsUtils.GdiDc ggdc = new GraphicsUtils.GdiDc(gg, false))
							DrawComboBoxButton(controlHandle, ggdc, rcInternal, state);

						PrepareComboBoxButtonBackground(controlHandle, dc, bounds, state);
						PlayEnhMetafile(dc.Dc, m, bounds);
					}
				}
			}
			else
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					PrepareComboBoxButtonBackground(controlHandle, dc, bounds, state);
					DrawComboBoxButton(controlHandle, dc, bounds, state);
				}
			}
		}

		protected virtual void PrepareComboBoxBackground(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
		}

		/// <summary>
		/// textBounds is also converted with ZoomRect in the zoomed path, so the text area stays
		/// aligned with the unzoomed control drawn into the metafile.
		/// </summary>
		public virtual void DrawComboBox(IntPtr controlHandle, Graphics g, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, Rectangle textBounds, bool drawText, double zoomFactor, bool borderVisible)
		{
			if (IsZoomed(bounds, zoomFactor))
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					Rectangle rcInternal = ZoomRectSize(bounds, 1 / zoomFactor);

					using (Metafile m = new Metafile(dc.Dc, new Rectangle(0, 0, rcInternal.Width + 1, rcInternal.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly))
					{
						using (Graphics gg = Graphics.FromImage(m))
						using (GraphicsUtils.GdiDc ggdc = new GraphicsUtils.GdiDc(gg, false))
							DrawComboBox(controlHandle, ggdc, rcInternal, state, backColor, foreColor, s, f, ZoomRect(textBounds, 1 / zoomFactor), drawText, borderVisible);

						PrepareComboBoxBackground(controlHandle, dc, bounds, state);
						PlayEnhMetafile(dc.Dc, m, bounds);
					}
				}
			}
			else
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					PrepareComboBoxBackground(controlHandle, dc, bounds, state);
					DrawComboBox(controlHandle, dc, bounds, state, backColor, foreColor, s, f, textBounds, drawText, borderVisible);
				}
			}
		}

		//-----------------------
		protected virtual void PrepareButtonBackground(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle rcBounds, ControlStateEnum state)
		{
		}

		/// <summary>
		/// In the unzoomed path the bounds are filled white after the hook and before the style
		/// draws the button, which covers whatever the hook painted.
		/// </summary>
		public virtual void DrawButton(IntPtr controlHandle, Graphics g, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, ContentAlignment textAlign, double zoomFactor)
		{
			if (IsZoomed(bounds, zoomFactor))
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					Rectangle rcInternal = ZoomRectSize(bounds, 1 / zoomFactor);

					using (Metafile m = new Metafile(dc.Dc, new Rectangle(0, 0, rcInternal.Width + 1, rcInternal.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly))
					{
						using (Graphics gg = Graphics.FromImage(m))
						using (GraphicsUtils.GdiDc ggdc = new GraphicsUtils.GdiDc(gg, false))
							DrawButton(controlHandle, ggdc, rcInternal, state, backColor, foreColor, s, f, textAlign);

						PrepareButtonBackground(controlHandle, dc, bounds, state);
						PlayEnhMetafile(dc.Dc, m, bounds);
					}
				}
			}
			else
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					PrepareButtonBackground(controlHandle, dc, bounds, state);
					//need to fill the default color first
					dc.FillRect(bounds, Color.White);
					DrawButton(controlHandle, dc, bounds, state, backColor, foreColor, s, f, textAlign);
				}
			}
		}

		//-----------------------
		protected virtual void PrepareCheckBoxBackground(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle rcBounds, ControlStateEnum state)
		{
		}

		/// <summary>
		/// Dispatches to the protected overload below, either into a metafile at unzoomed size or
		/// straight onto the target context.
		/// </summary>
		public virtual void DrawCheckBox(IntPtr controlHandle, Graphics g, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, Color parentBackColor, ContentAlignment textAlign, ContentAlignment checkAlign, CheckMarkStyleEnum checkStyle, double zoomFactor)
		{
			if (IsZoomed(bounds, zoomFactor))
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					Rectangle rcInternal = ZoomRectSize(bounds, 1 / zoomFactor);

					using (Metafile m = new Metafile(dc.Dc, new Rectangle(0, 0, rcInternal.Width + 1, rcInternal.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly))
					{
						using (Graphics gg = Graphics.FromImage(m))
						using (GraphicsUtils.GdiDc ggdc = new GraphicsUtils.GdiDc(gg, false))
							DrawCheckBox(controlHandle, ggdc, rcInternal, state, backColor, foreColor, s, f, parentBackColor, textAlign, checkAlign, checkStyle);

						PrepareCheckBoxBackground(controlHandle, dc, bounds, state);
						PlayEnhMetafile(dc.Dc, m, bounds);
					}
				}
			}
			else
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					PrepareCheckBoxBackground(controlHandle, dc, bounds, state);
					DrawCheckBox(controlHandle, dc, bounds, state, backColor, foreColor, s, f, parentBackColor, textAlign, checkAlign, checkStyle);
				}
			}
		}

		/// <summary>
		/// Draws a framed box with diagonal lines. The interior, inset by 1 pixel, gets ButtonFace
		/// when disabled, pushed or indeterminate and Window otherwise. The line color follows
		/// Disabled, then Checked, then Indeterminate. An enabled, unchecked, determinate box keeps
		/// only its frame and fill.
		/// </summary>
		protected void DrawCheckBoxCrossCheck(GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			C1.Util.Win.Win32.RECT r = new C1.Util.Win.Win32.RECT(bounds);
			dc.DrawFrameRectangle(r, COLOR_BTNTEXT);
			r.Inflate(-1, -1);
			Color brushColor;
			if ((state & ControlStateEnum.Disabled) != 0)
				brushColor = SystemColors.ButtonFace;
			else if ((state & ControlStateEnum.Pushed) != 0)
				brushColor = SystemColors.ButtonFace;
			else if ((state & ControlStateEnum.Indeterminate) != 0)
				brushColor = SystemColors.ButtonFace;
			else
				brushColor = SystemColors.Window;
			dc.FillRect(r, brushColor);

			Color lineColor;
			if ((state & ControlStateEnum.Disabled) != 0)
				lineColor = SystemColors.GrayText;
			else if ((state & ControlStateEnum.Checked) != 0)
				lineColor = COLOR_BTNTEXT;
			else if ((state & ControlStateEnum.Indeterminate) != 0)
				lineColor = SystemColors.ButtonShadow;
			else
				return;
			// Two lines corner to corner make the X across the inset rectangle.
			dc.Line(r.left, r.top, r.right, r.bottom, lineColor);
			dc.Line(r.left, r.bottom, r.right, r.top, lineColor);
		}

		/// <summary>
		/// Lays out glyph and text, paints the background, draws the glyph in the requested style,
		/// then the focus rectangle and the text.
		/// </summary>
		protected virtual void DrawCheckBox(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, Color parentBackColor, ContentAlignment textAlign, ContentAlignment checkAlign, CheckMarkStyleEnum checkStyle)
		{
			Rectangle rcCheck;
			Rectangle rcText;

			CalculateCheckButton(bounds, textAlign, checkAlign, c_CheckBoxCheckWidth, c_CheckBoxCheckHeight, out rcCheck, out rcText);

			// Background precedence: a non-empty backColor fills the bounds; otherwise the themed
			// parent background is drawn when XP themes are available; otherwise parentBackColor
			// is used.
			if (!Utils.IsColorEmpty(backColor))
				dc.FillRect(bounds, backColor);
			else if (C1.Util.Win.XPTheme.Available)
			{
                C1.Util.Win.XPTheme.DrawParentBackground(controlHandle, dc.Dc, bounds);
			}
			else
				dc.FillRect(bounds, parentBackColor);

			if (checkStyle == CheckMarkStyleEnum.Cross)
				DrawCheckBoxCrossCheck(dc, rcCheck, state);
			else
				DrawCheckBoxCheck(controlHandle, dc, rcCheck, state);

			// The text area is inset by 1 pixel on each side, so the focus rectangle and the text
			// sit just inside it.
			rcText.Inflate(-1, -1);
			if ((state & ControlStateEnum.Focused) != 0)
				dc.DrawFocusRect(rcText);
			DrawCheckBoxText(controlHandle, dc, rcText, state, foreColor, s, f, textAlign);
		}

		//-----------------------
		protected virtual void PrepareRadioButtonBackground(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle rcBounds, ControlStateEnum state)
		{
		}

		/// <summary>
		/// Same dispatch as DrawCheckBox, but with no check-mark style because the glyph always
		/// comes from DrawRadioButtonCheck.
		/// </summary>
		public virtual void DrawRadioButton(IntPtr controlHandle, Graphics g, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, Color parentBackColor, ContentAlignment textAlign, ContentAlignment checkAlign, double zoomFactor)
		{
			if (IsZoomed(bounds, zoomFactor))
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					Rectangle rcInternal = ZoomRectSize(bounds, 1 / zoomFactor);

					using (Metafile m = new Metafile(dc.Dc, new Rectangle(0, 0, rcInternal.Width + 1, rcInternal.Height + 1), MetafileFrameUnit.Pixel, EmfType.EmfOnly))
					{
						using (Graphics gg = Graphics.FromImage(m))
						using (GraphicsUtils.GdiDc ggdc = new GraphicsUtils.GdiDc(gg, false))
							DrawRadioButton(controlHandle, ggdc, rcInternal, state, backColor, foreColor, s, f, parentBackColor, textAlign, checkAlign);

						PrepareRadioButtonBackground(controlHandle, dc, bounds, state);
						PlayEnhMetafile(dc.Dc, m, bounds);
					}
				}
			}
			else
			{
				using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, false))
				{
					PrepareRadioButtonBackground(controlHandle, dc, bounds, state);
					DrawRadioButton(controlHandle, dc, bounds, state, backColor, foreColor, s, f, parentBackColor, textAlign, checkAlign);
				}
			}
		}

		/// <summary>
		/// Mirrors the protected DrawCheckBox: the same 13x13 layout and background precedence, but
		/// the glyph always comes from the style's DrawRadioButtonCheck.
		/// </summary>
		protected virtual void DrawRadioButton(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, Color parentBackColor, ContentAlignment textAlign, ContentAlignment checkAlign)
		{
			Rectangle rcCheck;
			Rectangle rcText;

			CalculateCheckButton(bounds, textAlign, checkAlign, c_CheckBoxCheckWidth, c_CheckBoxCheckHeight, out rcCheck, out rcText);

			if (!Utils.IsColorEmpty(backColor))
				dc.FillRect(bounds, backColor);
			else if (C1.Util.Win.XPTheme.Available)
			{
                C1.Util.Win.XPTheme.DrawParentBackground(controlHandle, dc.Dc, bounds);
			}
			else
				dc.FillRect(bounds, parentBackColor);

			DrawRadioButtonCheck(controlHandle, dc, rcCheck, state);

			rcText.Inflate(-1, -1);
			if ((state & ControlStateEnum.Focused) != 0)
				dc.DrawFocusRect(rcText);

			DrawRadioButtonText(controlHandle, dc, rcText, state, foreColor, s, f, textAlign);
		}

		//-----------------------
		public static PainterBase GetPainter(FormsStyleEnum formsStyle)
		{
			switch (formsStyle)
			{
				case FormsStyleEnum.Acrobat:
					return c_AcrobatPainter;
				case FormsStyleEnum.InfoPath:
					return c_InfoPathPainter;
				case FormsStyleEnum.WinClassic:
					return c_StandardPainter;
				case FormsStyleEnum.WinXp:
					return c_WinXpPainter;
				default:
					return c_AcrobatPainter;
			}
		}
		/// <summary>
		/// Each static property returns the single shared instance created in the static fields, so
		/// all callers use the same object.
		/// </summary>
		public static StandardPainter StandardPainter
		{
			get
			{
				return c_StandardPainter;
			}
		}
		public static WinXpPainter WinXpPainter
		{
			get
			{
				return c_WinXpPainter;
			}
		}
		public static AcrobatPainter AcrobatPainter
		{
			get
			{
				return c_AcrobatPainter;
			}
		}
		public static InfoPathPainter InfoPathPainter
		{
			get
			{
				return c_InfoPathPainter;
			}
		}
	}
}
