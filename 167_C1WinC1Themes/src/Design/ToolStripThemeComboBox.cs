/*
 * Hosts a ThemeComboBox in a ToolStrip and re-raises the combo's SelectedIndexChanged as this
 * item's own event. The handler is attached and detached in the ToolStripControlHost subscribe and
 * unsubscribe overrides. SelectedThemeName forwards to the hosted combo.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.C1Themes.Design
{
	// ToolStripThemeComboBox hosts a ThemeComboBox in a ToolStrip.
	//
	class ToolStripThemeComboBox : ToolStripControlHost
	{
		/// <summary>
		/// Backing delegate for the public SelectedIndexChanged event; invoked by the forwarding
		/// handler.
		/// </summary>
		EventHandler _selectedIndexChanged;

		#region ** Constructor

		public ToolStripThemeComboBox()
			: base(new ThemeComboBox())
		{
		}

		#endregion
		#region ** event handlers

		/// <summary>
		/// Passes this host item as the sender, so handlers see the tool strip item rather than the
		/// inner combo box.
		/// </summary>
		protected virtual void OnThemeComboBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			if (_selectedIndexChanged != null)
			{
				_selectedIndexChanged(this, e);
			}
		}

		protected override void OnSubscribeControlEvents(Control control)
		{
			base.OnSubscribeControlEvents(control);

			((ThemeComboBox)control).SelectedIndexChanged += new EventHandler(OnThemeComboBoxSelectedIndexChanged);
		}

		/// <summary>
		/// Removing a new delegate for the same method and target detaches the earlier
		/// subscription, because such delegates compare equal.
		/// </summary>
		protected override void OnUnsubscribeControlEvents(Control control)
		{
			base.OnUnsubscribeControlEvents(control);

			((ThemeComboBox)control).SelectedIndexChanged -= new EventHandler(OnThemeComboBoxSelectedIndexChanged);
		}

		#endregion

		#region ** properties

		public ThemeComboBox ThemeComboBox
		{
			get { return Control as ThemeComboBox; }
		}

		public string SelectedThemeName 
		{
			get { return ThemeComboBox.SelectedThemeName;}
			set { ThemeComboBox.SelectedThemeName = value;}
		}

		#endregion

		#region ** events

		public event EventHandler SelectedIndexChanged
		{
			add { _selectedIndexChanged += value; }
			remove { _selectedIndexChanged -= value; }
		}

		#endregion
	}
}
