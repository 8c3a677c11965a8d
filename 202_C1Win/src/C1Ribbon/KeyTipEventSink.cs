/*
 * Control that holds keyboard focus while ribbon key tips are shown and turns keystrokes into
 * calls on the owning C1Ribbon. Typed characters and Alt+key combinations are dispatched as key
 * tip input. Navigation keys, a lone Alt press and release, focus loss and disposal hide the tips.
 * The ribbon's TipSourceKey is shared state: key-down sets it to Alt when a character arrives with
 * Alt held, and the Alt key-up reads it to decide whether to hide.
 */
using System;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.C1Ribbon
{
	internal class KeyTipEventSink : Control
	{
		private C1Ribbon _ribbon;
		/// <summary>
		/// Read here only by Dispose, which hides the key tips first when it is true.
		/// </summary>
		private bool _active;
		
		//------------------------------------------------------------------------
		#region Construction and Disposing
		
		public KeyTipEventSink(C1Ribbon ribbon)
		{
			_ribbon = ribbon;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_active)
				{
					_ribbon.DispatchHideKeyTips(false, !C1.Framework.Element.ApplicationHasFocus(false));
				}
				_ribbon.DetachKte();
			}
			base.Dispose(disposing);
		}

		#endregion
		
		//------------------------------------------------------------------------
		#region Properties

		internal bool Active
		{
			get { return _active; }
			set { _active = value; }
		}

		#endregion

		//------------------------------------------------------------------------
		#region Event handlers

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Left:
				case Keys.Right:
					// Arrow and page keys close the key tips and are claimed as input keys, so
					// they reach the control rather than moving focus. Values are matched exactly,
					// so a combination such as Shift+Up falls through to the base class.
					_ribbon.DispatchHideKeyTips(true, false);
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			_ribbon.DispatchFromKeyTip(e.KeyChar);
			e.Handled = true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Menu)
			{
				_ribbon.TipSourceKey = TipSourceKey.None;
			}
			else if (e.Alt)
			{
				//   ALT+F4 hides the key tips first and then asks the ribbon's form to close.
				if (e.KeyCode == Keys.F4)
				{
					_ribbon.DispatchHideKeyTips(false, true);
					Form form = _ribbon.RibbonForm as Form;
					if (form != null && form.IsHandleCreated)
					{
						// The close request is posted, so the form handles it after this key
						// handler has returned.
						Win32.PostMessage(form.Handle, Win32.WM.SYSCOMMAND, (IntPtr)Win32.SC.CLOSE, IntPtr.Zero);
					}
				}
				else
				{
					// A result of 0 means the key maps to no character, and nothing is dispatched.
					int ch = Win32.MapVirtualKey(e.KeyValue, Win32.MAPVK.VK_TO_CHAR);
					if (ch > 0)
					{
						_ribbon.TipSourceKey = TipSourceKey.Alt;
						_ribbon.DispatchFromKeyTip((char)ch);
					}
				}
			}
			e.Handled = true;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Menu)
			{
				TipSourceKey saveKey = _ribbon.TipSourceKey;
				_ribbon.TipSourceKey = TipSourceKey.None;

				// Pressing and releasing Alt alone hides the tips, but once Alt+letter has
				// dispatched a tip (source Alt), releasing Alt leaves them shown.
				if (saveKey != TipSourceKey.Alt)
				{
					_ribbon.DispatchHideKeyTips(true, true);
				}
			}
			e.Handled = true;
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus (e);

			// Skipped while the ribbon is already hiding tips or this control is not visible, so
			// focus moving during a hide does not start a second one.
			if (!_ribbon.HidingKeyTip && Visible)
			{
				_ribbon.DispatchHideKeyTips(false, !C1.Framework.Element.ApplicationHasFocus(false));
			}
		}

		#endregion
	}
}
