using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Framework.Platform;

namespace C1.Framework.Forms
{
	/// <summary>
	/// This is an alternative to <see cref="NativeWindow"/> that<b>supports subclassing</b> meaning that you will write your own WndProc() function, get it's pointer and call SetWindowLong(GWL_WNDPROC, your_wndproc).
	/// </summary>
	public partial class SubclassNativeWindow : MarshalByRefObject, IWin32Window
	{
		private IntPtr _defWindowProc;
		private IntPtr _handle;
		private bool _suppressedGC;
		private IntPtr _userDefWindowProc;
		private IntPtr _windowProcPtr;
		private NativeMethods.WndProc _windowProc;
		private WeakReference _weakReferenceThis;

		/// <summary>
		/// Initializes a new instance of the <see cref="SubclassNativeWindow"/> class.
		/// </summary>
		public SubclassNativeWindow()
		{
			// The weak reference lets Callback and UnSubclass tell whether this object is still
			// reachable before calling overridable code.
			this._weakReferenceThis = new WeakReference(this);
		}

		/// <summary>
		/// Releases current handle and assigns its pointer.
		/// </summary>
		public void ReleaseHandle()
		{
			this.ReleaseHandle(true);
		}

		/// <summary>
		/// Raises <see cref="OnHandleChange()"/> event.
		/// </summary>
		protected virtual void OnHandleChange()
		{ }

		/// <summary>
		/// Raises <see cref="OnThreadException(Exception)"/> when exception is raised.
		/// </summary>
		/// <param name="e">The exception that accured.</param>
		protected virtual void OnThreadException(Exception e)
		{
		}

		/// <summary>
		/// Called when a new message is received by control.
		/// </summary>
		/// <param name="m">The message that is called.</param>
		protected virtual void WndProc(ref Message m)
		{
			this.DefWndProc(ref m);
		}

		private void UnSubclass()
		{
			HandleRef handleRef = new HandleRef(this, this._handle);
			if (UnsafeNativeMethods.GetWindowLong(handleRef, GWL.WNDPROC) == this._windowProcPtr)
			{
				// If the object is no longer reachable, the window gets the user-supplied
				// procedure back instead of the saved default one.
				if (!_weakReferenceThis.IsAlive || this._weakReferenceThis.Target == null)
				{
					UnsafeNativeMethods.SetWindowLong(handleRef, GWL.WNDPROC, new HandleRef(this, this._userDefWindowProc));
				}
				else
				{
					UnsafeNativeMethods.SetWindowLong(handleRef, GWL.WNDPROC, new HandleRef(this, this._defWindowProc));
				}
			}
			else
			{
				// Another procedure has subclassed the window after this one, so the user-supplied
				// procedure is written back regardless.
				UnsafeNativeMethods.SetWindowLong(handleRef, GWL.WNDPROC, new HandleRef(this, this._userDefWindowProc));
			}
		}

		/// <summary>
		/// Every message reaches this method through the native procedure pointer, so exceptions
		/// are caught here and never cross into native code.
		/// </summary>
		private IntPtr Callback(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
		{
			Message m = Message.Create(hWnd, msg, wparam, lparam);
			try
			{
				if (_weakReferenceThis.IsAlive && this._weakReferenceThis.Target != null)
				{
					this.WndProc(ref m);
				}
				else
				{
					// Once the object is no longer reachable, messages bypass the overridable
					// WndProc and go straight to the default handling.
					this.DefWndProc(ref m);
				}
			}
			catch (Exception e)
			{
				this.OnThreadException(e);
			}
			finally
			{
				// WM_NCDESTROY is the last message a window receives, so the handle is released in
				// finally even when WndProc throws.
				if (msg == WindowMessages.WM_NCDESTROY)
				{
					this.ReleaseHandle(false);
				}
			}
			// The result comes from the message after processing, so it is whatever WndProc or
			// DefWndProc stored in m.Result.
			return m.Result;
		}

		/// <summary>
		/// Gets the handle of native window.
		/// </summary>
		public IntPtr Handle
		{
			get { return this._handle; }
		}
	}
}
