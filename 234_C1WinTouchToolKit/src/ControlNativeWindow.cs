/*
 * Subclasses a window, given either a control or a raw handle, and passes each message through an
 * IWndProcHooker: the pre-step can consume a message, and the post-step always runs afterward.
 * When the owner's handle is destroyed, the subclass is released at once if this window's
 * procedure is still the one installed. Otherwise the release waits on Application.Idle until that
 * holds or 500 ms pass. A handle created while that release is pending is assigned only after the
 * release finishes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
	class ControlNativeWindow : NativeWindow
	{
		private Control _owner;
		private IWndProcHooker _hooker;
		private bool _handleReleasing;
		private int _timeStamp;

		#region Fields

		internal Control Owner
		{
			get { return _owner; }
		}

		internal IWndProcHooker Hooker
		{
			get { return _hooker; }
		}

		private IntPtr _handle = IntPtr.Zero;
		private static FieldInfo _windowProcPtrField;
		#endregion Fields

		#region Constructors

		internal ControlNativeWindow(Control control, IWndProcHooker hooker)
		{
			_owner = control;
			_hooker = hooker;

			_handle = IntPtr.Zero;

			if (_owner.IsHandleCreated)
			{
				OnOwnerHandleCreated(_owner, EventArgs.Empty);
			}

			_owner.HandleCreated += new EventHandler(OnOwnerHandleCreated);
			_owner.HandleDestroyed += new EventHandler(OnOwnerHandleDestroyed);
		}

		internal ControlNativeWindow(IntPtr handle, IWndProcHooker hooker)
		{
			_owner = null;

			_handle = handle;
			_hooker = hooker;

			OnOwnerHandleCreated(this, EventArgs.Empty);
		}
			
		#endregion Constructors

		#region Methods

		private static FieldInfo WindowProcPtrField
		{
			get
			{
				if (_windowProcPtrField == null)
				{
					// Reads NativeWindow's non-public windowProcPtr field by reflection. It is
					// looked up once and then cached for all instances.
					_windowProcPtrField = typeof(NativeWindow).GetField(
						"windowProcPtr", BindingFlags.NonPublic | BindingFlags.Instance);
				}
				return _windowProcPtrField;
			}
		}

		private IntPtr WindowProcPtr
		{
			get
			{
				// Yields zero if the field is absent or reading it throws. IsHandleValid then
				// reports false.
				if (WindowProcPtrField != null)
				{
					try
					{
						return (IntPtr)_windowProcPtrField.GetValue(this);
					}
					catch { }
				}
				return IntPtr.Zero;
			}
		}

		private Boolean IsHandleValid()
		{
			// Uses the owner's live handle when there is one, otherwise the handle stored by the
			// raw-handle constructor.
			IntPtr handle = Owner != null && Owner.IsHandleCreated && !Owner.IsDisposed ? Owner.Handle : _handle;

			var windowsFunctionPointer = User32.GetWindowLong(new HandleRef(this, handle), WindowLongFlags.GWL_WNDPROC);

			// True only when the procedure installed on the window is this NativeWindow's own,
			// meaning no later subclass sits above it.
			return WindowProcPtr != IntPtr.Zero && WindowProcPtr == windowsFunctionPointer;
		}

		internal virtual void DetachHandle()
		{
			_handleReleasing = true;
			// Start time for the 500 ms cutoff in Application_Idle.
			_timeStamp = Environment.TickCount;

			if (IsHandleValid())
			{
				ReleaseHandleCore();
			}
			else
			{
				// delay to release handle
				Application.Idle += new EventHandler(Application_Idle);
			}
		}

		private void Application_Idle(object sender, EventArgs e)
		{
			// Example: with _timeStamp 10000, an idle tick at 10600 gives 600 > 500, so the
			// release goes ahead even if the handle is still not valid.
			if (IsHandleValid() || Environment.TickCount - _timeStamp > 500)
			{
				Application.Idle -= new EventHandler(Application_Idle);
				ReleaseHandleCore();

				if (_needAssignHandle)
				{
					_needAssignHandle = false;
					AssignHandleCore();
				}
			}
		}

		private bool _needAssignHandle;
		internal virtual void OnOwnerHandleCreated(object sender, EventArgs e)
		{
			// A handle created during a pending release must wait, or it would be assigned and
			// then released straight away.
			if (_handleReleasing)
			{
				_needAssignHandle = true;
				return;
			}

			AssignHandleCore();
		}

		private void AssignHandleCore()
		{
			if (_owner != null)
			{
				AssignHandle(_owner.Handle);
			}
			else
			{
				AssignHandle(_handle);
			}
		}

		private void ReleaseHandleCore()
		{
			_handleReleasing = false;

			try
			{
				ReleaseHandle();
			}
			catch { }
		}

		internal virtual void OnOwnerHandleDestroyed(object sender, EventArgs e)
		{
			DetachHandle();
		}

		protected override void WndProc(ref Message m)
		{
			// While a release is pending, the hooker is skipped and messages go straight to the
			// default handling.
			if (_handleReleasing)
			{
				base.WndProc(ref m);
				return;
			}

			bool handled = _hooker.PreProcessWndProc(ref m);

			// When the pre-step returns true, the base procedure is never called for that message.
			if (!handled)
			{
				base.WndProc(ref m);
			}

			_hooker.PostProcessWndProc(m, handled);
		}

		#endregion Methods
	}
}
