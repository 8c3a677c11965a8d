/*
 * Answers the tablet system-gesture status query with a fixed flag value and reports it handled,
 * so base processing never sees that message. Every other message passes through untouched, and
 * the post-step does nothing.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	class PressAndHoldWndProcHooker : IWndProcHooker
	{
		private const int WM_TABLET_QUERYSYSTEMGESTURESTATUS = 0x02CC;
		private const long TABLET_DISABLE_PRESSANDHOLD_AND_FLICKS = 0x00010001;

		bool IWndProcHooker.PreProcessWndProc(ref Message m)
		{
			return ProcessWndProc(ref m);
		}

		void IWndProcHooker.PostProcessWndProc(Message m, bool handled)
		{
		}

		#region Methods

		public static bool ProcessWndProc(ref Message m)
		{
			if (m.Msg == WM_TABLET_QUERYSYSTEMGESTURESTATUS)
			{
				m.Result = new IntPtr(TABLET_DISABLE_PRESSANDHOLD_AND_FLICKS);
				return true;
			}

			return false;
		}

		#endregion Methods
	}
}
