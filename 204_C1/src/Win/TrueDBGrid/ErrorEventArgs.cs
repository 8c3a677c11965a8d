using System;

#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the ExceptionThrown event.
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
		private Exception _exception;
		private bool _handled;
		private bool _continue;

		internal ErrorEventArgs(Exception exception)
		{
			_exception = exception;
		}
		/// <summary>
		/// The exception which caused the Event to be raised.
		/// </summary>
		[Localization.C1Description("ErrorEventArgs.Exception", "The exception which caused the Event to be raised.")]
		public Exception Exception {get {return _exception;}}

		/// <summary>
		/// True if the exception has been handled.
		/// </summary>
		[Localization.C1Description("ErrorEventArgs.Handled", "True if the exception has been handled.")]
		public bool Handled {get {return _handled;} set {_handled = value;}}
		/// <summary>
		/// True to continue as if no exception was raised.
		/// </summary>
		[Localization.C1Description("ErrorEventArgs.Continue", "True to continue as if no exception was raised.")]
		public bool Continue { get { return _continue; } set { _continue = value; } }
	}
}
