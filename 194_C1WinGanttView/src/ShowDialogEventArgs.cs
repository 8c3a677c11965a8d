using System;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Provides data for the <see cref="RenvaLin.ShowDialog"/> event.
	/// </summary>
	public class ShowDialogEventArgs : System.EventArgs
	{
		/// <summary>
		/// A handler may replace this form through Dialog, so the dialog that is shown can differ
		/// from the one passed in.
		/// </summary>
		private Form _dialog;
		private DialogType _dialogType;

		/// <summary>
		/// Initializes a new instance of the <see cref="ShowDialogEventArgs"/> class with the specified arguments.
		/// </summary>
		/// <param name="dialogType">The <see cref="DialogType"/> to initialize with.</param>
		/// <param name="dialog">The dialog <see cref="System.Windows.Forms.Form"/> to initialize with.</param>
		public ShowDialogEventArgs(DialogType dialogType, Form dialog)
		{
			this._dialogType = dialogType;
			this._dialog = dialog;
		}

		/// <summary>
		/// Gets or sets a dialog form.
		/// </summary>
		public Form Dialog
		{
			get { return _dialog; }
			// There is no null check here; whatever is assigned is stored as given.
			set { _dialog = value; }
		}

		/// <summary>
		/// Gets a type of dialog.
		/// </summary>
		public DialogType DialogType
		{
			// This is read-only after construction, so handlers can swap the dialog but not change
			// which kind of dialog is being shown.
			get { return _dialogType; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="RenvaLin.ShowDialog"/> event when <see cref="ShowDialogEventArgs.DialogType"/> is equal to <b>LinkDialog</b>.
	/// </summary>
	public class ShowLinkDialogEventArgs : ShowDialogEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ShowLinkDialogEventArgs"/> class with the specified arguments.
		/// </summary>
		/// <param name="dialogType">The <see cref="DialogType"/> to initialize with.</param>
		/// <param name="dialog">The dialog <see cref="Form"/> to initialize with.</param>
		/// <param name="predecessor">The <see cref="Predecessor"/> to initialize with.</param>
		public ShowLinkDialogEventArgs(DialogType dialogType, Form dialog, Predecessor predecessor)
			: base(dialogType, dialog)
		{
			// Set once here; the private setter keeps handlers from replacing the predecessor the
			// dialog edits.
			this.Predecessor = predecessor;
		}

		/// <summary>
		/// Specifies the predecessor changed by the end-user.
		/// </summary>
		public Predecessor Predecessor { get; private set; }
	}
}
