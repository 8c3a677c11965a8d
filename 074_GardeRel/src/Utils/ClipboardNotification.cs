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
			#region Constructors

			public NotificationForm()
			{
				// Parenting to the message-only window keeps the form invisible while it still
				// receives window messages.
				Win32.SetParent(this.Handle, new IntPtr(Win32.HWND_MESSAGE));
				// This joins the clipboard viewer chain, so the form gets a message on each
				// clipboard change.
				Win32.SetClipboardViewer(this.Handle);
			}

			#endregion

			#region Overrides

			protected override void WndProc(ref Message m)
			{
				// Handlers are raised with a null sender, and the message is always passed on to
				// the base handler.
				if (m.Msg == Win32.WM_DRAWCLIPBOARD &&
					s_ClipboardUpdate != null)
				{
					s_ClipboardUpdate(null, EventArgs.Empty);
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

		/// <summary>
		/// The hidden form is created once, on first use of this class.
		/// </summary>
		private static NotificationForm _form = new NotificationForm();

		#endregion
	}
}
