using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.Input.Base
{
	/// <summary>
	/// An abstract <see cref="C1ButtonControl{TView, TElement}" /> base class that contains base class implementation of corresponding controls.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class C1ButtonControl : C1ButtonBase, IButton, IButtonControl
	{
		/// <summary>
		/// Initializes a new instance of the C1ButtonControl class.
		/// </summary>
		/// <param name="provider">Theme provider instance</param>
		protected C1ButtonControl(Themes.BaseThemeProvider provider)
			: base(provider)
		{				
			// Both are turned off so the base control raises no Click or DoubleClick of its own;
			// OnMouseUp below raises Click exactly once.
			SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
		}

		#region Properties

		/// <summary>
		/// Gets or sets the dialog result that is produced in a dialog box when a ButtonBase is clicked.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Behavior")]
		[C1.Win.Input.Localization.C1Description("C1ButtonControl.DialogResult", "A value that is returned to the parent form when the button is clicked.")]
		[DefaultValue(DialogResult.None)]
		public DialogResult DialogResult { get; set; }

		/// <summary>
		/// Notifies a System.Windows.Forms.Form that this System.Windows.Forms.Button is the default button.
		/// </summary>
		/// <param name="value"><b>true</b> if this System.Windows.Forms.Button should behavior like the default button; otherwise, <b>false</b>.</param>
		public void NotifyDefault(bool value)
		{
			IsDefault = value;
		}

		/// <summary>
		/// Generates a Click event for the control.
		/// </summary>
		public void PerformClick()
		{
			// Nothing happens while the control cannot be selected, for example when it is
			// disabled or hidden.
			if (CanSelect)
			{
				OnClick(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns a String that represents the item.
		/// </summary>
		public override string ToString()
		{
			return base.ToString() + ", Text: " + Text;
		}

		/// <summary>
		/// Processes a mnemonic character.
		/// </summary>
		/// <param name="charCode">The character to process.</param>
		protected override bool ProcessMnemonic(char charCode)
		{
			// The mnemonic is checked against the current Text, so the ampersand in the text
			// decides the access key.
			if (UseMnemonic && CanProcessMnemonic() && IsMnemonic(charCode, Text))
			{
				PerformClick();
				return true;
			}
			return base.ProcessMnemonic(charCode);
		}

		/// <summary>
		/// Generates a <see cref="Click" /> event for the control, simulating a click by a user.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			Form form = FindForm();
			if (form != null)
			{
				// The form's DialogResult is set before Click handlers run. For a modal form, any
				// value other than None closes it after the click; handlers can still change it.
				form.DialogResult = DialogResult;
			}

			base.OnClick(e);
		}

		/// <summary>
		/// Raises the MouseUp event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A click needs the pressed state that mouse down set on this control, so pressing
			// elsewhere and releasing here does not click. The base OnMouseUp runs after and
			// clears that state.
			if (e.Button == MouseButtons.Left && View.IsPressed)
			{
				OnClick(e);
				OnMouseClick(e);
			}
			
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Raises the KeyUp event.
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data.</param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			Form form = FindForm();
			// Escape clicks only on the form's cancel button. On other buttons the base class just
			// cancels a Space press.
			if (e.KeyCode == Keys.Escape && (!e.Handled && form != null && form.CancelButton == this))
			{
				OnClick(EventArgs.Empty);
				View.IsPressed = false;
				e.Handled = true;
			}

			base.OnKeyUp(e);
		}

		/// <summary>
		/// Return the value indicating whether we can process the input.
		/// </summary>
		private bool CanProcessMnemonic()
		{
			// The control and every ancestor must be enabled and visible; any hidden or disabled
			// container blocks the mnemonic.
			if (!Enabled || !Visible)
			{
				return false;
			}

			Control control;
			for (control = Parent; control != null; control = control.Parent)
			{
				if (control.Enabled && control.Visible)
				{
					continue;
				}
				return false;
			}
			return true;
		}

		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether or not the C1Button should auto-size itself.
		/// </summary>
		[C1.Win.Input.Localization.C1Category("Layout")]
		[C1.Win.Input.Localization.C1Description("C1ButtonControl.AutoSizeMode", "The mode by which the button automatically resizes itself.")]
		[DefaultValue(AutoSizeMode.GrowOnly)]
		public AutoSizeMode AutoSizeMode
		{
			get
			{
				return GetAutoSizeMode();
			}
			set
			{
				if (GetAutoSizeMode() != value)
				{
					if (value == AutoSizeMode.GrowAndShrink)
					{
						// When switching to GrowAndShrink, the element is marked dirty so the next
						// layout measures again instead of using the cached size, which lets the
						// control shrink.
						Element?.SetDirty();
					}
					SetAutoSizeMode(value);
					PerformLayout(this, "AutoSize");
				}
			}
		}

		/// <summary>
		/// Occurs when the control is double-clicked.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new event EventHandler DoubleClick
		{
			add { base.DoubleClick += value; }
			remove { base.DoubleClick -= value; }
		}

		/// <summary>
		/// Occurs when the control is double clicked by the mouse.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new event MouseEventHandler MouseDoubleClick
		{
			add { base.MouseDoubleClick += value; }
			remove { base.MouseDoubleClick -= value; }
		}
	}
}
