// The scroll-bar drawing members of C1XpTheme that AxisScrollBar and C1Chart call and no file holds:
// they draw the themed SCROLLBAR parts through DrawItem, opening the theme data on first use.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.XpThemes
{
	internal partial class C1XpTheme
	{
		// uxtheme SCROLLBAR parts.
		const int SBP_ARROWBTN = 1, SBP_THUMBBTNHORZ = 2, SBP_THUMBBTNVERT = 3, SBP_LOWERTRACKHORZ = 4,
			SBP_UPPERTRACKHORZ = 5, SBP_LOWERTRACKVERT = 6, SBP_UPPERTRACKVERT = 7, SBP_GRIPPERHORZ = 8, SBP_GRIPPERVERT = 9;

		static int StateIndex(ThemeStateEnum state)
		{
			return state == ThemeStateEnum.Hot ? 2 : state == ThemeStateEnum.Pressed ? 3 : 1;
		}

		void Draw(Graphics g, int part, int state, Rectangle rc)
		{
			if (_hScrollBar == IntPtr.Zero)
				_hScrollBar = OpenThemeData(_control.Handle, "SCROLLBAR");
			_hdc = g.GetHdc();
			try
			{
				DrawItem(_hScrollBar, part, state, rc);
			}
			finally
			{
				g.ReleaseHdc(_hdc);
				_hdc = IntPtr.Zero;
			}
		}

		/// <summary>An arrow button: up/down when vertical, left/right when horizontal; far is down or right.</summary>
		internal void DrawScrollArrow(Graphics g, Rectangle rc, Orientation orientation, ThemeStateEnum state, bool far)
		{
			int first = orientation == Orientation.Vertical ? (far ? 5 : 1) : (far ? 13 : 9);
			Draw(g, SBP_ARROWBTN, first + StateIndex(state) - 1, rc);
		}

		internal void DrawScrollThumb(Graphics g, Rectangle rc, Orientation orientation, ThemeStateEnum state)
		{
			Draw(g, orientation == Orientation.Vertical ? SBP_THUMBBTNVERT : SBP_THUMBBTNHORZ, StateIndex(state), rc);
		}

		internal void DrawScrollGripper(Graphics g, Rectangle rc, Orientation orientation, ThemeStateEnum state)
		{
			Draw(g, orientation == Orientation.Vertical ? SBP_GRIPPERVERT : SBP_GRIPPERHORZ, StateIndex(state), rc);
		}

		/// <summary>The track: its lower (left/top) part, or the upper part when lower is false.</summary>
		internal void DrawScrollTrack(Graphics g, Rectangle rc, Orientation orientation, ThemeStateEnum state, bool lower)
		{
			int part = orientation == Orientation.Vertical ? (lower ? SBP_LOWERTRACKVERT : SBP_UPPERTRACKVERT) : (lower ? SBP_LOWERTRACKHORZ : SBP_UPPERTRACKHORZ);
			Draw(g, part, StateIndex(state), rc);
		}

		/// <summary>Releases the theme data opened for drawing.</summary>
		internal void Close()
		{
			if (_hScrollBar != IntPtr.Zero)
				CloseThemeData(_hScrollBar);
			_hScrollBar = IntPtr.Zero;
		}
	}
}
