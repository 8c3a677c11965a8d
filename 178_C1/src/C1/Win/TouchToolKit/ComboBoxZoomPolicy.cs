/*
 * Keeps an editable combo box's text selection across a zoom. Initialize records the selection
 * start and length of each DropDown-style combo box. ZoomBounds resizes through the base policy,
 * writes the recorded selection back and drops the entry. Fonts are zoomed only once the window
 * handle exists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	public class ComboBoxZoomPolicy : ControlZoomPolicy
	{
		/// <summary>
		/// Selection saved per combo box; an entry lives until the first ZoomBounds with a created
		/// handle, or until any Terminate empties the table.
		/// </summary>
		Dictionary<ComboBox, SelectionState> infos = new Dictionary<ComboBox, SelectionState>();

		public ComboBoxZoomPolicy()
		{
		}

		public override Type TargetType
		{
			get { return typeof(ComboBox); }
		}

		public override void Initialize(Control control)
		{
			if (control is ComboBox)
			{
				ComboBox cb = control as ComboBox;
				// Only the first Initialize for a combo box records its selection; later calls
				// leave the saved values as they are.
				if (cb.DropDownStyle == ComboBoxStyle.DropDown && !this.infos.ContainsKey(cb))
				{
					this.infos.Add(cb, new SelectionState(cb.SelectionStart, cb.SelectionLength));
				}
			}
			base.Initialize(control);
		}

		public override void Terminate(Control control)
		{
			base.Terminate(control);
			this.infos.Clear();
		}

		public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
		{
			ComboBox cb = control as ComboBox;
			base.ZoomBounds(control, infos);
			// Without a handle the selection is not restored and the entry stays for a later
			// ZoomBounds.
			if (control.IsHandleCreated)
			{
				if (cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown && this.infos.ContainsKey(cb))
				{
					cb.SelectionStart = this.infos[cb].GetSelectionStart();
					cb.SelectionLength = this.infos[cb].GetSelectionLength();
					this.infos.Remove(cb);
				}
			}
		}

		public override void ZoomFont(Control control, ZoomFontInfo infos)
		{
			if (!control.IsHandleCreated)
				return;
			base.ZoomFont(control, infos);
		}

		private class SelectionState
		{
			private int selectionStart;
			private int selectionLength;

			public SelectionState(int selectionStart, int selectionLength)
			{
				this.SetSelectionStart(selectionStart);
				this.SetSelectionLength(selectionLength);
			}
			
			public int GetSelectionStart()
			{
				return this.selectionStart;
			}

			public void SetSelectionStart(int value)
			{
				this.selectionStart = value;
			}

			public int GetSelectionLength()
			{
				return this.selectionLength;
			}

			public void SetSelectionLength(int value)
			{
				this.selectionLength = value;
			}
		}
	}
}
