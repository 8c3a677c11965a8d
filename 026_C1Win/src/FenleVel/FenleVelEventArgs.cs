using System.Windows.Forms;

namespace C1.Win.FenleVel
{
	//------------------------------------------------------------------------
	#region PreviewPrint event
	/// <summary>
	///		Provides additional information for the PreviewPrintEvent event.
	/// </summary>
	public class PreviewPrintEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// May be null if the caller passes null.
		/// </summary>
		private PrintDialog	_printDialog = null;
		//------------------------------------------------------------------------
		/// <summary>
		///		Initializes a new instance of the PreviewPrintEventArgs class with the specified printDialog.
		/// </summary>
		/// <param name="printDialog">The printDialog to set for the new instance.</param>
		public PreviewPrintEventArgs(PrintDialog printDialog)
		{
			// Handlers may cancel printing through CancelEventArgs.Cancel.
			this._printDialog = printDialog;
		}
		//------------------------------------------------------------------------
		/// <summary>
		///		Gets the printDialog for the event.
		/// </summary>
		public PrintDialog PrintDialog
		{
			get { return this._printDialog; }
		}
	}
	#endregion
	//------------------------------------------------------------------------
	#region UserAction event
	/// <summary>
	///		Provides additional information for the C1PrintPreviewControl.UserAction event.
	/// </summary>
	public class UserActionEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// Exit is only the field default; the constructor always overwrites it.
		/// </summary>
		private FenleVelActionEnum _previewAction = FenleVelActionEnum.Exit;
		//------------------------------------------------------------------------
		/// <summary>
		///		Initializes a new instance of the UserActionEventArgs class with the specified preview action.
		/// </summary>
		/// <param name="previewAction">The preview action to set for the new instance.</param>
		public UserActionEventArgs(FenleVelActionEnum previewAction)
		{
			// Setting Cancel stops the default handling of this action.
			this._previewAction = previewAction;
		}
		//------------------------------------------------------------------------
		/// <summary>
		///		Gets the preview action for event.
		/// </summary>
		public FenleVelActionEnum PreviewAction
		{
			get { return this._previewAction; }
		}
	}
	#endregion
}
