// Themed scroll bars a scrollable control may be given (namespace C1.Win.Themes.Shared); no part
// holds them. The grid never creates one itself: it keeps the state its owner sets and, when in
// use, leaves the frame's messages to the system bars (same result as unthemed bars).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Themes.Shared
{
	public class ThemeScrollBars
	{
		private Size _scrollSize;

		public ThemeScrollBars(Control owner, bool ownerDrawsFrame)
		{
		}

		public ScrollBars ScrollBars { get; set; }
		public bool Use { get; set; }
		public bool ForceVerticalScrollBar { get; set; }
		public bool ForceHorizontalScrollBar { get; set; }
		public int HorizontalPosition { get; set; }
		public int VerticalPosition { get; set; }
		public int HorizontalTrackPosition => HorizontalPosition;
		public int VerticalTrackPosition => VerticalPosition;
		public bool HorizontalScrollBarIsVisible => ForceHorizontalScrollBar || (ScrollBars & ScrollBars.Horizontal) != 0 && _scrollSize.Width > 0;
		public bool VerticalScrollBarIsVisible => ForceVerticalScrollBar || (ScrollBars & ScrollBars.Vertical) != 0 && _scrollSize.Height > 0;
		public int VerticalScrollBarWidth => SystemInformation.VerticalScrollBarWidth;
		public object Theme { get; private set; }
		public string ThemePath { get; private set; }

		public void SetScrollSize(Size size) { _scrollSize = size; }

		public void ApplyScrollBarsStyle(object theme, string path, params object[] args)
		{
			Theme = theme;
			ThemePath = path;
		}

		public void ResetScrollBarsStyle()
		{
			Theme = null;
			ThemePath = null;
		}

		public void NcCalcSize(ref Message m) { }
		public void NcHitTest(ref Message m) { }
		public void NcMouseHover(ref Message m) { }
		public void MouseMove(ref Message m) { }
		public void NcMouseMove(ref Message m) { }
		public void NcMouseLeave(ref Message m) { }
		public void NcLButtonDown(ref Message m) { }
		public void LButtonUp(ref Message m) { }
		public void NcPaint(IntPtr hdc) { }
	}
}

namespace C1.Win.FlexGrid.Util.BaseControls
{
	/// <summary>Border around the grid control.</summary>
	public enum BorderStyleEnum
	{
		None, FixedSingle, Fixed3D, Light3D, XpThemes,
	}
}
