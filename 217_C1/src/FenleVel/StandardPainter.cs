/*
 * Paints text boxes, combo boxes, push buttons, check boxes and radio buttons with classic Win32
 * drawing. Borders and glyphs come from DrawEdge and DrawFrameControl, and buttons get hand-drawn
 * 3D frames. Each Draw override receives a GdiDc, bounds and a ControlStateEnum flag set. It
 * converts the bounds to a Win32.RECT where a native call needs one, and it uses system colors
 * when a passed color is empty. WinXpPainter derives from this class and calls these methods
 * whenever visual styles are not available.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static C1.FenleVel.GraphicsUtils;
using C1.Util.Win;

namespace C1.FenleVel
{
	internal class StandardPainter : PainterBase
	{
		/// <summary>
		/// Margin before zoom that GetTextBoxContentAreaBounds passes to OffsetRect together with
		/// the zoom factor.
		/// </summary>
		public const int c_TextBoxContentAreaMargin = 2;
		public override Rectangle GetTextBoxContentAreaBounds(Rectangle bounds, double zoomFactor)
		{
			return OffsetRect(bounds, zoomFactor, c_TextBoxContentAreaMargin);
		}

		protected override void DrawTextBox(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, bool borderVisible)
		{
			Win32.RECT r = new Win32.RECT(bounds);
			// BF_ADJUST makes DrawEdge shrink r by the width of the sunken edge, so the fill below
			// covers only the interior and leaves the border intact; without a border the fill
			// covers all of bounds.
			if (borderVisible) Win32.DrawEdge(dc.Dc, ref r, Win32.BDR_SUNKENOUTER | Win32.BDR_SUNKENINNER, Win32.BF_RECT | Win32.BF_ADJUST);
			if (Utils.IsColorEmpty(backColor)) dc.FillRect(r, SystemColors.Window);
			else dc.FillRect(r, backColor);
		}

		protected override void DrawComboBoxButton(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			Win32.RECT r = new Win32.RECT(bounds);
			// The scroll-combo glyph is combined with the flags that ControlStateToDFCS derives
			// from state, so one call draws both the arrow and its pressed or disabled look.
			Win32.DrawFrameControl(dc.Dc, ref r, Win32.DFC_SCROLL, Win32.DFCS_SCROLLCOMBOBOX | ControlStateToDFCS(state));
		}

		protected override void DrawComboBox(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state,
			Color backColor, Color foreColor, string s, Font f, Rectangle textBounds, bool drawText, bool borderVisible)
		{
			if (Utils.IsColorEmpty(backColor)) backColor = SystemColors.Window;
			Win32.RECT r = new Win32.RECT(bounds);
			// Same sunken border and adjusted fill as DrawTextBox, so a combo box and a text box
			// with equal bounds get equal interiors.
			if (borderVisible) Win32.DrawEdge(dc.Dc, ref r, Win32.BDR_SUNKENOUTER | Win32.BDR_SUNKENINNER, Win32.BF_RECT | Win32.BF_ADJUST);
			if (Utils.IsColorEmpty(backColor)) dc.FillRect(r, SystemColors.Window);
			else dc.FillRect(r, backColor);
			if (drawText)
			{
				Color drawBackColor = backColor;
				// Disabled is tested first, so a disabled control that also has focus gets gray
				// text; drawBackColor changes only in the focused branch.
				if ((state & ControlStateEnum.Disabled) != 0) foreColor = SystemColors.GrayText;
				else if ((state & ControlStateEnum.Focused) != 0)
				{
					foreColor = SystemColors.HighlightText;
					drawBackColor = SystemColors.Highlight;
				}
				else if (Utils.IsColorEmpty(foreColor)) foreColor = SystemColors.WindowText;
				// Only a focused combo gets its text area filled with the highlight color plus a
				// focus rectangle; otherwise the text sits on the fill drawn above.
				if ((state & ControlStateEnum.Focused) != 0)
				{
					dc.FillRect(textBounds, drawBackColor);
					dc.DrawFocusRect(textBounds);
				}
				// DT_NOPREFIX shows an ampersand literally instead of as a mnemonic underline.
				dc.DrawText(s, textBounds, f, foreColor, Win32.DT_NOPREFIX | Win32.DT_VCENTER);
			}
		}

		protected override void DrawButton(IntPtr handle, GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, ContentAlignment textAlign)
		{
			Win32.RECT r = new Win32.RECT(bounds);
			// An unpushed button gets a raised look: an optional black frame for the default
			// button, then an outer highlight/dark-shadow frame and an inner light/shadow frame,
			// each step moving r inward. For a 75x23 default button r becomes 73x21 after the
			// black frame and 69x17 after both 3D frames.
			if ((state & ControlStateEnum.Pushed) == 0)
			{
				if ((state & ControlStateEnum.Default) != 0)
				{
					dc.DrawFrameRectangle(r, Color.Black);
					r.Inflate(-1, -1);
				}
				dc.DrawComplexFrame(r, SystemColors.ButtonHighlight, COLOR_3DDKSHADOW);
				r.Inflate(-1, -1);
				dc.DrawComplexFrame(r, COLOR_3DLIGHT, SystemColors.ButtonShadow);
				r.Inflate(-1, -1);
			}
			else
			{
				// A pushed button gets a flat look: a black frame, then a frame in the shadow
				// color on both sides.
				dc.DrawFrameRectangle(r, Color.Black);
				r.Inflate(-1, -1);
				dc.DrawComplexFrame(r, SystemColors.ButtonShadow, SystemColors.ButtonShadow);
				r.Inflate(-1, -1);
			}
			if (Utils.IsColorEmpty(backColor)) backColor = SystemColors.ButtonFace;
			dc.FillRect(r, backColor);
			// The focus rectangle and the text sit one more step inside the filled face.
			r.Inflate(-1, -1);
			if ((state & ControlStateEnum.Focused) != 0) dc.DrawFocusRect(r);
			// Moving the text one pixel right and down makes the face look pressed in.
			if ((state & ControlStateEnum.Pushed) != 0) r.Offset(1, 1);
			if (Utils.IsColorEmpty(foreColor)) foreColor = COLOR_BTNTEXT;
			// DrawDisabledText takes no color argument, so foreColor has no effect on disabled
			// buttons.
			if ((state & ControlStateEnum.Disabled) != 0) dc.DrawDisabledText(s, r, f, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign));
			else dc.DrawText(s, r, f, foreColor, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign));
		}

		protected override void DrawCheckBoxText(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state, Color foreColor, string s, Font f, ContentAlignment textAlign)
		{
			if ((state & ControlStateEnum.Disabled) != 0) dc.DrawDisabledText(s, bounds, f, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign));
			else
			{
				if (Utils.IsColorEmpty(foreColor)) foreColor = COLOR_BTNTEXT;
				dc.DrawText(s, bounds, f, foreColor, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign));
			}
		}

		protected override void DrawCheckBoxCheck(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			Win32.RECT r = new Win32.RECT(bounds);
			Win32.DrawFrameControl(dc.Dc, ref r, Win32.DFC_BUTTON, Win32.DFCS_BUTTONCHECK | ((state & ControlStateEnum.Indeterminate) != 0 ? Win32.DFCS_CHECKED : 0) | ControlStateToDFCS(state));
		}

		protected override void DrawRadioButtonText(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state, Color foreColor, string s, Font f, ContentAlignment textAlign)
		{
			if ((state & ControlStateEnum.Disabled) != 0) dc.DrawDisabledText(s, bounds, f, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign));
			else
			{
				if (Utils.IsColorEmpty(foreColor)) foreColor = COLOR_BTNTEXT;
				dc.DrawText(s, bounds, f, foreColor, Win32.DT_WORDBREAK | ContentAlignmentToDT(textAlign));
			}
		}

		protected override void DrawRadioButtonCheck(IntPtr controlHandle, GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			Win32.RECT r = new Win32.RECT(bounds);
			Win32.DrawFrameControl(dc.Dc, ref r, Win32.DFC_BUTTON, Win32.DFCS_BUTTONRADIO | ControlStateToDFCS(state));
		}
	}
}
