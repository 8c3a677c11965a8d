/*
 * Paints the same controls as StandardPainter through the visual-style theme held in _xpTheme, and
 * each Draw call defers to the base class when XPTheme.Available is false. The constructor
 * subscribes to SystemEvents.UserPreferenceChanged so that the theme object is rebuilt after a
 * visual-style change; Dispose and the finalizer dispose the theme and unsubscribe. Static mappers
 * turn ControlStateEnum flags into theme state ids. The Prepare methods paint the parent's
 * background wherever a themed part is partly transparent. When a custom back color is given, the
 * content area is filled and drawn first and then excluded from clipping, so the themed background
 * paints only the frame around it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using static C1.FenleVel.GraphicsUtils;

namespace C1.FenleVel
{
	internal class WinXpPainter : StandardPainter, IDisposable
	{
		/// <summary>
		/// Theme wrapper used by every themed call; RecreateTheme replaces it and Dispose sets it
		/// to null.
		/// </summary>
		private XPTheme _xpTheme;
		public WinXpPainter()
		{
			_xpTheme = new XPTheme();
			// The handler sits on a static event, so this instance stays reachable until Dispose
			// removes the handler.
			Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
		}

		~WinXpPainter()
		{
			Dispose();
		}

		private void RecreateTheme()
		{
			// Disposal and replacement happen under a lock on PainterBase.WinXpPainter, so code
			// that takes the same lock sees either the old theme or the new one, never a disposed
			// one in between.
			lock (PainterBase.WinXpPainter)
			{
				((IDisposable)_xpTheme).Dispose();
				_xpTheme = new XPTheme();
			}
		}
		private void OnUserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
		{
			// Only visual-style changes rebuild the theme; other preference categories are
			// ignored.
			if (e.Category == Microsoft.Win32.UserPreferenceCategory.VisualStyle)
			{
				RecreateTheme();
			}
		}

		private static EDITTEXT ControlStateToEditState(ControlStateEnum state)
		{
			// The order sets precedence: Focused wins over Disabled, Hot and ReadOnly, so a
			// focused read-only box maps to ETS_FOCUSED.
			if ((state & ControlStateEnum.Focused) != 0) return EDITTEXT.ETS_FOCUSED;
			else if ((state & ControlStateEnum.Disabled) != 0) return EDITTEXT.ETS_DISABLED;
			else if ((state & ControlStateEnum.Hot) != 0) return EDITTEXT.ETS_HOT;
			else if ((state & ControlStateEnum.ReadOnly) != 0) return EDITTEXT.ETS_READONLY;
			else return EDITTEXT.ETS_NORMAL;
		}

		private static COMBOBOX ControlStateToComboBoxState(ControlStateEnum state)
		{
			// Disabled wins over Pushed, and Pushed over Hot; Focused plays no part in the combo
			// button's state.
			if ((state & ControlStateEnum.Disabled) != 0) return COMBOBOX.CBXS_DISABLED;
			else if ((state & ControlStateEnum.Pushed) != 0) return COMBOBOX.CBXS_PRESSED;
			else if ((state & ControlStateEnum.Hot) != 0) return COMBOBOX.CBXS_HOT;
			else return COMBOBOX.CBXS_NORMAL;
		}

		private static PUSHBUTTON ControlStateToPushButtonState(ControlStateEnum state)
		{
			// Default is used only when the button is not disabled, pushed or hot, so hovering
			// over a default button gives PBS_HOT.
			if ((state & ControlStateEnum.Disabled) != 0) return PUSHBUTTON.PBS_DISABLED;
			else if ((state & ControlStateEnum.Pushed) != 0) return PUSHBUTTON.PBS_PRESSED;
			else if ((state & ControlStateEnum.Hot) != 0) return PUSHBUTTON.PBS_HOT;
			else if ((state & ControlStateEnum.Default) != 0) return PUSHBUTTON.PBS_DEFAULTED;
			else return PUSHBUTTON.PBS_NORMAL;
		}

		private static CHECKBOX CheckBoxSelect(ControlStateEnum state, CHECKBOX checkedState, CHECKBOX uncheckedState, CHECKBOX indeterminateState)
		{
			// A state with neither Checked nor Unchecked falls through to the mixed variant, so a
			// two-state box needs one of those flags set.
			if ((state & ControlStateEnum.Checked) != 0) return checkedState;
			else if ((state & ControlStateEnum.Unchecked) != 0) return uncheckedState;
			else return indeterminateState;
		}

		private static CHECKBOX ControlStateToCheckBoxState(ControlStateEnum state)
		{
			// The interaction flag picks the row (Disabled, then Pushed, then Hot, else normal),
			// and CheckBoxSelect picks the check variant within it; for example Hot plus Checked
			// gives CBS_CHECKEDHOT.
			if ((state & ControlStateEnum.Disabled) != 0) return CheckBoxSelect(state, CHECKBOX.CBS_CHECKEDDISABLED, CHECKBOX.CBS_UNCHECKEDDISABLED, CHECKBOX.CBS_MIXEDDISABLED);
			else if ((state & ControlStateEnum.Pushed) != 0) return CheckBoxSelect(state, CHECKBOX.CBS_CHECKEDPRESSED, CHECKBOX.CBS_UNCHECKEDPRESSED, CHECKBOX.CBS_MIXEDPRESSED);
			else if ((state & ControlStateEnum.Hot) != 0) return CheckBoxSelect(state, CHECKBOX.CBS_CHECKEDHOT, CHECKBOX.CBS_UNCHECKEDHOT, CHECKBOX.CBS_MIXEDHOT);
			else return CheckBoxSelect(state, CHECKBOX.CBS_CHECKEDNORMAL, CHECKBOX.CBS_UNCHECKEDNORMAL, CHECKBOX.CBS_MIXEDNORMAL);
		}

		private static RADIOBUTTON RadioButtonSelect(ControlStateEnum state, RADIOBUTTON checkedState, RADIOBUTTON uncheckedState)
		{
			// Radio buttons have no mixed state, so anything not Checked is drawn unchecked.
			if ((state & ControlStateEnum.Checked) != 0) return checkedState;
			else return uncheckedState;
		}

		private static RADIOBUTTON ControlStateToRadioButtonState(ControlStateEnum state)
		{
			if ((state & ControlStateEnum.Disabled) != 0) return RadioButtonSelect(state, RADIOBUTTON.RBS_CHECKEDDISABLED, RADIOBUTTON.RBS_UNCHECKEDDISABLED);
			else if ((state & ControlStateEnum.Pushed) != 0) return RadioButtonSelect(state, RADIOBUTTON.RBS_CHECKEDPRESSED, RADIOBUTTON.RBS_UNCHECKEDPRESSED);
			else if ((state & ControlStateEnum.Hot) != 0) return RadioButtonSelect(state, RADIOBUTTON.RBS_CHECKEDHOT, RADIOBUTTON.RBS_UNCHECKEDHOT);
			else return RadioButtonSelect(state, RADIOBUTTON.RBS_CHECKEDNORMAL, RADIOBUTTON.RBS_UNCHECKEDNORMAL);
		}

		private void DrawText(IntPtr dc, Win32.RECT rc, string s, Font f, Color color, uint formatFlags, CLASSES controlClass, int iPartId, int iStateId, ControlStateEnum state)
		{
			// Null or empty text returns before any GDI font is created, so there is nothing to
			// clean up.
			if (s == null || s.Length <= 0) return;
			Win32.LOGFONT lf = new Win32.LOGFONT();
			GraphicsUtils.ToLogFont(f, lf);
			// A native font is built from the managed Font through a LOGFONT and selected into the
			// DC; hOldFont keeps the previous font for restoring.
			IntPtr hFontDc = Win32.CreateFontIndirect(lf);
			IntPtr hOldFont = Win32.SelectObject(dc, hFontDc);
			// Transparent mode keeps the text from painting a box over the background that is
			// already drawn.
			int oldMode = Win32.SetBkMode(dc, Win32.TRANSPARENT);
			GdiDc.AdjustTextRect(dc, s, ref rc, formatFlags);
			// An empty color means the theme's own text color for this part and state is used; any
			// other color is drawn with plain Win32 DrawText after it is set as the DC text color
			// for the call.
			if (Utils.IsColorEmpty(color)) _xpTheme.DrawText(controlClass, dc, iPartId, iStateId, s, (int)formatFlags, rc.ToRectangle());
			else
			{
				int oldColor = Win32.SetTextColor(dc, ColorTranslator.ToWin32(color));
				Win32.DrawText(dc, s, s.Length, ref rc, formatFlags);
				Win32.SetTextColor(dc, oldColor);
			}
			// Settings are restored in reverse order, and the old font is selected back before
			// DeleteObject releases the created font, because a font still selected into a DC
			// should not be deleted.
			Win32.SetBkMode(dc, oldMode);
			Win32.SelectObject(dc, hOldFont);
			Win32.DeleteObject(hFontDc);
		}

		private void DrawText(IntPtr dc, Rectangle bounds, string s, Font f, Color color, uint formatFlags, CLASSES controlClass, int iPartId, int iStateId, ControlStateEnum state)
		{
			// Overload that only converts the managed rectangle to a Win32.RECT.
			DrawText(dc, new Win32.RECT(bounds), s, f, color, formatFlags, controlClass, iPartId, iStateId, state);
		}

		#region IDisposable Members

		public void Dispose()
		{
			// The null check means a second Dispose, such as the finalizer after an explicit call,
			// leaves the theme alone; removing a handler that is no longer attached does nothing.
			if (_xpTheme != null)
			{
				((IDisposable)_xpTheme).Dispose();
				_xpTheme = null;
			}
			Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new Microsoft.Win32.UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
		}

		#endregion

		public override Rectangle GetTextBoxContentAreaBounds(Rectangle bounds, double zoomFactor)
		{
			if (XPTheme.Available)
			{
				// A screen DC is borrowed only to query theme metrics, and the finally block
				// releases it even if the theme call throws.
				IntPtr dc = Win32.GetDC(IntPtr.Zero);
				try
				{
					// The theme's margins are measured at normal size and then scaled by
					// zoomFactor, while the outer bounds stay fixed. For bounds at Left 10, Width
					// 100 and a content rect at Left 12, Width 96, a zoom of 1.5 gives Left
					// 10+3=13 and Width 100-6=94.
					Rectangle contentBounds = _xpTheme.GetBackgroundContentRect(CLASSES.EDIT, dc, Win32.EP_EDITTEXT, Win32.ETS_NORMAL, bounds);
					//calculate content area without margins (margin is affected by zoom)
					Rectangle r = new Rectangle(bounds.Left + Utils.Round((contentBounds.Left - bounds.Left) * zoomFactor),
						bounds.Top + Utils.Round((contentBounds.Top - bounds.Top) * zoomFactor),
						bounds.Width - Utils.Round((bounds.Width - contentBounds.Width) * zoomFactor),
						bounds.Height - Utils.Round((bounds.Height - contentBounds.Height) * zoomFactor)
					);
					return r;
				}
				finally
				{
					Win32.ReleaseDC(IntPtr.Zero, dc);
				}
			}
			else
				return base.GetTextBoxContentAreaBounds(bounds, zoomFactor);
		}

		protected override void PrepareTextBoxBackground(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			// When the themed edit background has transparent pixels, the parent's background is
			// painted into bounds first so that those pixels show the parent.
			if (_xpTheme.IsThemeBackgroundPartiallyTransparent(Win32.EP_EDITTEXT, (int)ControlStateToEditState(state), CLASSES.EDIT)) XPTheme.DrawParentBackground(controlHandle, dc.Dc, bounds);
		}

		protected override void DrawTextBox(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, bool borderVisible)
		{
			if (XPTheme.Available)
			{
				int editState = (int)ControlStateToEditState(state);
				if (borderVisible)
				{
					// With no custom color the theme draws both frame and interior. A custom color
					// fills the content rect first, and that rect is then clipped out so the
					// themed background adds only the frame around it.
					if (Utils.IsColorEmpty(backColor)) _xpTheme.DrawBackground(CLASSES.EDIT, dc.Dc, Win32.EP_EDITTEXT, editState, bounds);
					else
					{
						Rectangle contentBounds = _xpTheme.GetBackgroundContentRect(CLASSES.EDIT, dc.Dc, Win32.EP_EDITTEXT, editState, bounds);
						dc.FillRect(contentBounds, backColor);
						dc.SetClipRegion(contentBounds, THGdi.RegionCombineMode.Diff);
						_xpTheme.DrawBackground(CLASSES.EDIT, dc.Dc, Win32.EP_EDITTEXT, editState, bounds);
					}
				}
				else if (!Utils.IsColorEmpty(backColor)) dc.FillRect(bounds, backColor);
			}
			else base.DrawTextBox(controlHandle, dc, bounds, state, backColor, foreColor, borderVisible);
		}

		protected override void PrepareComboBoxButtonBackground(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			if (_xpTheme.IsThemeBackgroundPartiallyTransparent(Win32.EP_EDITTEXT, (int)ControlStateToComboBoxState(state), CLASSES.COMBOBOX)) XPTheme.DrawParentBackground(controlHandle, dc.Dc, bounds);
		}

		protected override void DrawComboBoxButton(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			if (XPTheme.Available)
			{
				int comboBoxState = (int)ControlStateToComboBoxState(state);
				_xpTheme.DrawBackground(CLASSES.COMBOBOX, dc.Dc, 1, comboBoxState, bounds);
			}
			else base.DrawComboBoxButton(controlHandle, dc, bounds, state);
		}

		protected override void PrepareComboBoxBackground(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			if (_xpTheme.IsThemeBackgroundPartiallyTransparent(Win32.EP_EDITTEXT, (int)ControlStateToEditState(state), CLASSES.EDIT)) XPTheme.DrawParentBackground(controlHandle, dc.Dc, bounds);
		}

		protected override void DrawComboBox(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state,
			Color backColor, Color foreColor, string s, Font f, Rectangle textBounds, bool drawText, bool borderVisible)
		{
			if (XPTheme.Available)
			{
				int editState = (int)ControlStateToEditState(state);
				// Focused text is drawn first on a highlight fill with a focus rectangle, then
				// clipped out so that the background drawing below cannot cover it. Unfocused text
				// is drawn in each branch below, after that branch's fill.
				if (drawText && (state & ControlStateEnum.Focused) != 0)
				{
					dc.FillRect(textBounds, SystemColors.Highlight);
					dc.DrawFocusRect(textBounds);
					DrawText(dc.Dc, textBounds, s, f, foreColor, Win32.DT_VCENTER, CLASSES.EDIT, Win32.EP_EDITTEXT, (int)ControlStateToEditState(state), state);
					dc.SetClipRegion(textBounds, THGdi.RegionCombineMode.Diff);
				}
				if (borderVisible)
				{
					if (Utils.IsColorEmpty(backColor))
					{
						_xpTheme.DrawBackground(CLASSES.EDIT, dc.Dc, Win32.EP_EDITTEXT, editState, bounds);
						if (drawText && (state & ControlStateEnum.Focused) == 0)
							DrawText(dc.Dc, textBounds, s, f, foreColor, Win32.DT_VCENTER, CLASSES.EDIT, Win32.EP_EDITTEXT, (int)ControlStateToEditState(state), state);
					}
					else
					{
						// The custom color fills only the themed content rect and the text goes on
						// top of it; only then is the content rect clipped out, so the theme draws
						// the border alone.
						Rectangle contentBounds = _xpTheme.GetBackgroundContentRect(CLASSES.EDIT, dc.Dc, Win32.EP_EDITTEXT, editState, bounds);
						dc.FillRect(contentBounds, backColor);
						if (drawText && (state & ControlStateEnum.Focused) == 0)
							DrawText(dc.Dc, textBounds, s, f, foreColor, Win32.DT_VCENTER, CLASSES.EDIT, Win32.EP_EDITTEXT, (int)ControlStateToEditState(state), state);
						dc.SetClipRegion(contentBounds, THGdi.RegionCombineMode.Diff);
						_xpTheme.DrawBackground(CLASSES.EDIT, dc.Dc, Win32.EP_EDITTEXT, editState, bounds);
					}
				}
				else
				{
					// Without a border there is no themed drawing, and an empty backColor leaves
					// the background as the Prepare step or parent left it.
					if (!Utils.IsColorEmpty(backColor)) dc.FillRect(bounds, backColor);
					if (drawText && (state & ControlStateEnum.Focused) == 0)
						DrawText(dc.Dc, textBounds, s, f, foreColor, Win32.DT_VCENTER, CLASSES.EDIT, Win32.EP_EDITTEXT, (int)ControlStateToEditState(state), state);
				}
			}
			else base.DrawComboBox(controlHandle, dc, bounds, state, backColor, foreColor, s, f, textBounds, drawText, borderVisible);
		}

		protected override void PrepareButtonBackground(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			if (_xpTheme.IsThemeBackgroundPartiallyTransparent(Win32.BP_PUSHBUTTON, (int)ControlStateToPushButtonState(state), CLASSES.BUTTON)) XPTheme.DrawParentBackground(controlHandle, dc.Dc, bounds);
		}

		protected override void DrawButton(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, ContentAlignment textAlign)
		{
			if (XPTheme.Available)
			{
				int buttonState = (int)ControlStateToPushButtonState(state);
				// The content rect is queried for the current push state, so text placement
				// follows the theme's inset for that state.
				Rectangle contentBounds = _xpTheme.GetBackgroundContentRect(CLASSES.BUTTON, dc.Dc, Win32.BP_PUSHBUTTON, buttonState, bounds);
				// With a custom color, the face is filled, text and focus are drawn one pixel
				// inside it, and that area is clipped out before the theme draws. With no custom
				// color, the theme draws the whole button first and the text goes on top
				// afterwards.
				if (!Utils.IsColorEmpty(backColor))
				{
					dc.FillRect(contentBounds, backColor);
					contentBounds.Inflate(-1, -1);
					DrawText(dc.Dc, contentBounds, s, f, foreColor, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign), CLASSES.BUTTON, Win32.BP_PUSHBUTTON, buttonState, state);
					if ((state & ControlStateEnum.Focused) != 0) dc.DrawFocusRect(contentBounds);
					dc.SetClipRegion(contentBounds, THGdi.RegionCombineMode.Diff);
				}
				_xpTheme.DrawBackground(CLASSES.BUTTON, dc.Dc, Win32.BP_PUSHBUTTON, buttonState, bounds);
				if (Utils.IsColorEmpty(backColor))
				{
					// Same one-pixel inset as in the custom-color path, so the text lands in the
					// same place in both cases.
					contentBounds.Inflate(-1, -1);
					DrawText(dc.Dc, contentBounds, s, f, foreColor, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign), CLASSES.BUTTON, Win32.BP_PUSHBUTTON, buttonState, state);
					if ((state & ControlStateEnum.Focused) != 0) dc.DrawFocusRect(contentBounds);
				}
			}
			else base.DrawButton(controlHandle, dc, bounds, state, backColor, foreColor, s, f, textAlign);
		}

		protected override void PrepareCheckBoxBackground(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			// Uses the check box part and mapped state, so the parent shows through wherever the
			// themed glyph is transparent for that state.
			if (_xpTheme.IsThemeBackgroundPartiallyTransparent(Win32.BP_CHECKBOX, (int)ControlStateToCheckBoxState(state), CLASSES.BUTTON)) XPTheme.DrawParentBackground(controlHandle, dc.Dc, bounds);
		}

		protected override void DrawCheckBoxText(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state, Color foreColor, string s, Font f, ContentAlignment textAlign)
		{
			// Label text uses the check box part and state, so an empty foreColor picks up the
			// theme's text color, for example a disabled one.
			if (XPTheme.Available)
				DrawText(dc.Dc, bounds, s, f, foreColor, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign), CLASSES.BUTTON, Win32.BP_CHECKBOX, (int)ControlStateToCheckBoxState(state), state);
			else
				base.DrawCheckBoxText(controlHandle, dc, bounds, state, foreColor, s, f, textAlign);
		}

		protected override void DrawCheckBoxCheck(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			if (XPTheme.Available)
				_xpTheme.DrawBackground(CLASSES.BUTTON, dc.Dc, Win32.BP_CHECKBOX, (int)ControlStateToCheckBoxState(state), bounds);
			else
				base.DrawCheckBoxCheck(controlHandle, dc, bounds, state);
		}

		protected override void PrepareRadioButtonBackground(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			if (_xpTheme.IsThemeBackgroundPartiallyTransparent(Win32.BP_RADIOBUTTON, (int)ControlStateToRadioButtonState(state), CLASSES.BUTTON)) XPTheme.DrawParentBackground(controlHandle, dc.Dc, bounds);
		}

		protected override void DrawRadioButtonText(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state, Color foreColor, string s, Font f, ContentAlignment textAlign)
		{
			if (XPTheme.Available)
				DrawText(dc.Dc, bounds, s, f, foreColor, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign), CLASSES.BUTTON, Win32.BP_RADIOBUTTON, (int)ControlStateToRadioButtonState(state), state);
			else
				base.DrawRadioButtonText(controlHandle, dc, bounds, state, foreColor, s, f, textAlign);
		}

		protected override void DrawRadioButtonCheck(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			if (XPTheme.Available)
				_xpTheme.DrawBackground(CLASSES.BUTTON, dc.Dc, Win32.BP_RADIOBUTTON, (int)ControlStateToRadioButtonState(state), bounds);
			else
				base.DrawRadioButtonCheck(controlHandle, dc, bounds, state);
		}
	}
}
