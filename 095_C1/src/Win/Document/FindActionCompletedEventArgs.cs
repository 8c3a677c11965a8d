using System;
using System.ComponentModel;

namespace C1.Win.Document
{
	/// <summary>
	/// This event arguments class provides the <see cref="C1FindTextAction"/> instance and some
	/// extra information about the completed text search operation.
	/// </summary>
	public class FindActionCompletedEventArgs : AsyncCompletedEventArgs
	{
		/// <summary>
		/// Creates a new instance of the <see cref="FindActionCompletedEventArgs"/> class.
		/// </summary>
		/// <param name="action">The completed search action.</param>
		/// <param name="position">The position found by the search action.</param>
		/// <param name="error">The error that occurred during the operation, if any.</param>
		/// <param name="cancelled">Whether the operation was cancelled.</param>
		public FindActionCompletedEventArgs(C1FindTextAction action, C1FoundPosition position, Exception error, bool cancelled)
			: base(error, cancelled, null)
		{
			// Error and cancelled flags go to the base class; no user state is kept.
			_action = action;
			_position = position;
		}
		/// <summary>
		/// Gets the <see cref="C1FindTextAction"/> that was completed.
		/// Use its <see cref="C1FindTextAction.Result"/> property to receive a result of the search operation.
		/// </summary>
		public C1FindTextAction Action { get { return _action; } }

		/// <summary>
		/// Gets a reference to the <see cref="C1FoundPosition"/> instance created by the search action
		/// and completed just now.
		/// </summary>
		/// <remarks>
		/// The value of this property is changed in the event handler that is called whenever a new position
		/// is found.
		/// </remarks>
		public C1FoundPosition Position
		{
			// Throws the stored error when the operation failed or was cancelled, as the base
			// class check does, instead of returning a position.
			get { RaiseExceptionIfNecessary(); return _position; }
		}

		private C1FindTextAction _action;
		private C1FoundPosition _position;
	}
}
