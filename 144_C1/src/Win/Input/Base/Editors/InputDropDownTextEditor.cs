/*
 * Keeps Escape for the dropdown while it is open, and hides the system caret whenever the editor
 * is read-only, reapplying that after focus and read-only changes.
 */
using System;

namespace C1.Win.Input.Base.Editors
{
	/// <summary>
	/// Differences between base implementation and this behavior: 
	/// Do not escape if dropdown is visible
	/// </summary>
	internal class InputDropDownTextEditor : InputTextEditor
	{
		private IDropDownEditorHolder _holder;

		internal override void SetHolder(ITextBoxHolder holder)
		{
			base.SetHolder(holder);
			// The holder must implement IDropDownEditorHolder, or this cast throws
			// InvalidCastException.
			_holder = (IDropDownEditorHolder)holder;
		}

		protected override bool ShouldHandleEscape()
		{
			// Escape is handled here only while the dropdown is closed.
			return !_holder.DroppedDown;
		}

		protected override void OnReadOnlyChanged(EventArgs e)
		{
			base.OnReadOnlyChanged(e);
			HideShowCaret();
		}


		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Reapplied after base focus handling so caret visibility matches ReadOnly.
			HideShowCaret();
		}

		private void HideShowCaret()
		{
			if (ReadOnly)
			{
				C1.Util.Win.Win32.HideCaret(Handle);
			}
			else
			{
				C1.Util.Win.Win32.ShowCaret(Handle);
			}
		}
	}
}
