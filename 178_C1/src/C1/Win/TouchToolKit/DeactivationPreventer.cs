/*
 * Tracks top-level windows by handle, subclassing each with a NativeWindow so its messages reach
 * this class before the window's own procedure. TryAddWindow attaches a handle once; RemoveWindow,
 * ReleaseAll and Dispose detach it. A window being destroyed also removes itself from the
 * dictionary. WM_NCACTIVATE and the registered private message go to the owner's handlers and are
 * swallowed, while WM_ACTIVATE is handled and then still passed on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	partial class DeactivationPreventer : IDisposable
	{
		private bool DisableActionCenterFeatureFlag = false;

		// Key: Handle (IntPtr)
		private Dictionary<IntPtr, ActivationWindow> _topLevelWindows = new Dictionary<IntPtr, ActivationWindow>();

		public DeactivationPreventer()
		{
		}

		public Boolean TryAddWindow(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero)
				return false;

			// A handle already tracked returns false, so a window is never subclassed twice.
			if (!_topLevelWindows.ContainsKey(hWnd))
			{
				_topLevelWindows[hWnd] = new ActivationWindow(this, hWnd);
				return true;
			}

			return false;
		}

		public void RemoveWindow(IntPtr hWnd)
		{
			if (_topLevelWindows.ContainsKey(hWnd))
			{
				var activationWindow = _topLevelWindows[hWnd];
				_topLevelWindows.Remove(hWnd);
				activationWindow.Dispose();
			}
		}

		public void ReleaseAll()
		{
			foreach (ActivationWindow activationWindow in _topLevelWindows.Values)
				activationWindow.Dispose();

			_topLevelWindows.Clear();
		}

		private void UnregisterWindowPrivate(IntPtr hWnd)
		{
			if (_topLevelWindows.ContainsKey(hWnd))
				_topLevelWindows.Remove(hWnd);
		}

		private void ProcessWMACTIVATE(ActivationWindow sender, ref Message m)
		{
			if (DisableActionCenterFeatureFlag)
			{
				// A deactivation is rewritten as activation; an activation passes unchanged.
				if (NativeMethods.LOWORD(IntPtrConverter.ToInt32Safe(m.WParam)) == NativeMethods.WA_INACTIVE)
				{
					m.WParam = new IntPtr(NativeMethods.WA_ACTIVE);
				}
			}
		}

		public void Dispose()
		{
			foreach (ActivationWindow activationWindow in _topLevelWindows.Values)
				activationWindow.Dispose();

			_topLevelWindows.Clear();
		}

		internal class ActivationWindow : NativeWindow, IDisposable
		{
			DeactivationPreventer parent;
			/// <summary>
			/// Static, so the id is obtained once and shared by every instance.
			/// </summary>
			internal static readonly int DeactivateMessageId = NativeMethods.RegisterWindowMessage("WinFormPreventDeactivateMessage");

			public ActivationWindow(DeactivationPreventer parent, IntPtr handle)
			{
				this.parent = parent;
				AssignHandle(handle);
			}

			public void Dispose()
			{
				ReleaseHandle();
				parent = null;
			}

			protected override void WndProc(ref Message m)
			{
				if (parent != null)
				{
					switch (m.Msg)
					{
						case NativeMethods.WM_DESTROY:
							// The entry is removed first, base handles the destroy, and only then
							// is the handle released.
							parent.UnregisterWindowPrivate(m.HWnd);
							base.WndProc(ref m);
							Dispose();
							return;
						case NativeMethods.WM_NCACTIVATE:
							parent.ProcessWMNCACTIVATE(this, ref m);
							return;
						case NativeMethods.WM_ACTIVATE:
							parent.ProcessWMACTIVATE(this, ref m);
							break;
					}
					// Checked outside the switch because a registered id is not a compile-time
					// constant.
					if (m.Msg == DeactivateMessageId)
					{
						parent.ProcessPreventDeactivateMessage(this, ref m);
						return;
					}
				}
				base.WndProc(ref m);
			}

		}
	}
}
