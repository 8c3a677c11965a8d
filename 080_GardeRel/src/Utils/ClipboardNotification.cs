/*
 * Raises the static ClipboardUpdate event when the clipboard content changes, using a hidden
 * window that joins the clipboard viewer chain when the _form field is initialized. The window
 * passes each change notice on to the next viewer. As other windows leave the chain, it keeps its
 * link to that viewer current.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Util.Win;

namespace GardeRel.Utils
{
	// Custom implementation of the form handling clipboard viewer routines.
	//-------------------------------------------------------------------------
	public static class ClipboardNotification
	{
		#region Fields

		//---------------------------------------------------------------------
		static EventHandler s_ClipboardUpdate;

		#endregion

		#region Events

		//---------------------------------------------------------------------
		public static event EventHandler ClipboardUpdate
		{
			add { s_ClipboardUpdate += value; }
			remove { s_ClipboardUpdate -= value; }
		}

		#endregion

		#region NotificationForm implementation
		
		//---------------------------------------------------------------------
		private class NotificationForm : Form
		{
			private const int HWND_MESSAGE = -3;
			private const int WM_DRAWCLIPBOARD = 0x0308;
			private const int WM_CHANGECBCHAIN = 0x030D;

			private IntPtr _nextViewer;

			public NotificationForm()
			{
				// Reparenting to HWND_MESSAGE turns the form into a message-only window that is
				// never shown but still receives clipboard messages.
				Win32.SetParent(Handle, new IntPtr(HWND_MESSAGE));
				_nextViewer = Win32.SetClipboardViewer(Handle);
				// The form lives as long as the program, so it leaves the chain on exit.
				Application.ApplicationExit += delegate { Win32.ChangeClipboardChain(Handle, _nextViewer); };
			}

			protected override void WndProc(ref Message m)
			{
				if (m.Msg == WM_DRAWCLIPBOARD)
				{
					if (s_ClipboardUpdate != null)
						s_ClipboardUpdate(null, EventArgs.Empty);
					if (_nextViewer != IntPtr.Zero)
						Win32.SendMessage(_nextViewer, m.Msg, m.WParam, m.LParam);
				}
				else if (m.Msg == WM_CHANGECBCHAIN)
				{
					// WParam is the window leaving the chain and LParam is its successor. If the
					// leaving window is our next viewer, we link to its successor; otherwise the
					// notice goes on down the chain.
					if (m.WParam == _nextViewer)
						_nextViewer = m.LParam;
					else if (_nextViewer != IntPtr.Zero)
						Win32.SendMessage(_nextViewer, m.Msg, m.WParam, m.LParam);
				}
				base.WndProc(ref m);
			}
		}

		private static NotificationForm _form = new NotificationForm();
		#endregion
	}
}
