/*
 * Implements a drop-down panel tied to an owner control, whose text it takes as caption. The panel
 * closes on Escape or when it loses activation, each time only if CanClose allows.
 * ShowDialogInternal shows it modelessly, optionally pumps messages until it is hidden, then
 * returns focus to the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	internal class PanelForm : DropDownFormBase
	{
		private Control m_owner;

		internal PanelForm(Control owner)
			: base()
		{
			this.m_owner = owner;
			this.KeyPreview = true;
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			if (owner != null)
			{
				this.SetCaption(owner.Text);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape && CanClose)
			{
				this.Close();
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (CanClose)
			{
				this.Close();
			}
		}
		
		private bool _doEvents = true;
		public bool DoEvents
		{
			get { return _doEvents; }
			set { _doEvents = value; }
		}
		
		/// <summary>
		/// Show is modeless; with DoEvents on, the loop pumps messages until the form hides, so the
		/// call blocks like a dialog, while with it off the call returns at once with the current
		/// DialogResult.
		/// </summary>
		protected DialogResult ShowDialogInternal()
		{
			this.Show();
			if (DoEvents)
			{
				while (this.Visible)
				{
					Application.DoEvents();
				}
			}
			if (m_owner != null)
			{
				m_owner.Focus();
			}
			return this.DialogResult;
		}

		/// <summary>
		/// Subclasses override this to keep the panel open on Escape or deactivation.
		/// </summary>
		protected virtual bool CanClose
		{
			get { return true; }
		}

		protected bool InForm
		{
			get
			{
				Rectangle rc = new Rectangle(this.Location, this.Size);
				// For a top-level form Location is in screen coordinates, matching
				// Control.MousePosition.
				return rc.Contains(Control.MousePosition);
			}
		}
	}
}
