/*
 * Raises the static ClipboardUpdate event when clipboard contents change, using a hidden
 * message-only window registered in the Win32 clipboard viewer chain. A static field initializer
 * creates the window. It removes itself from the chain when the application exits.
 */
using C1.Util.Win;
using System;
using System.Windows.Forms;

namespace GardeRel.Utils
{
	public static class ClipboardNotification
	{
		#region Static members

		private class NotificationForm : Form
		{
			private const int WM_CHANGECBCHAIN = 0x030D;

			private IntPtr _nextViewer;

			private void LeaveChain(object sender, EventArgs e)
			{
				Win32.ChangeClipboardChain(this.Handle, _nextViewer);
			}

			#region Constructors

			public NotificationForm()
			{
				Win32.SetParent(this.Handle, new IntPtr(Win32.HWND_MESSAGE));
				_nextViewer = Win32.SetClipboardViewer(this.Handle);
				Application.ApplicationExit += LeaveChain;
			}

			#endregion

			#region Overrides

			protected override void WndProc(ref Message m)
			{
				if (m.Msg == Win32.WM_DRAWCLIPBOARD)
				{
					if (s_ClipboardUpdate != null)
						s_ClipboardUpdate(null, EventArgs.Empty);
					if (_nextViewer != IntPtr.Zero)
						Win32.SendMessage(_nextViewer, m.Msg, m.WParam, m.LParam);
				}
				else if (m.Msg == WM_CHANGECBCHAIN)
				{
					// If the viewer leaving is this window's successor, the chain is relinked to
					// that viewer's successor. Otherwise the notice is passed down the chain.
					if (m.WParam == _nextViewer)
						_nextViewer = m.LParam;
					else if (_nextViewer != IntPtr.Zero)
						Win32.SendMessage(_nextViewer, m.Msg, m.WParam, m.LParam);
				}
				base.WndProc(ref m);
			}

			#endregion
		}

		#endregion

		#region Static events and properties

		private static EventHandler s_ClipboardUpdate;
		public static event EventHandler ClipboardUpdate
		{
			add { s_ClipboardUpdate += value; }
			remove { s_ClipboardUpdate -= value; }
		}

		#endregion

		#region Fields

		private static NotificationForm _form = new NotificationForm();

		#endregion
	}
}
