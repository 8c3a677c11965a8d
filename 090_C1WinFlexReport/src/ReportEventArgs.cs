using System;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Contains arguments for various events fired by <see cref="C1FlexReport"/> when a given
	/// page has been generated.
	/// </summary>
	public class ReportEventArgs : EventArgs
	{
		/// <summary>
		/// The page number. Zero-based.
		/// </summary>
		public readonly int Page;
		/// <summary>
		/// Type of the section the event has been fired for.
		/// </summary>
		public readonly SectionTypeEnum Section;

		/// <summary>
		/// Used for section-level events; the page number is zero-based.
		/// </summary>
		internal ReportEventArgs(int page, SectionTypeEnum section)
		{
			Page = page;
			Section = section;
		}
		/// <summary>
		/// Used for page-level events, where no section applies, so Section is Undefined.
		/// </summary>
		internal ReportEventArgs(int page)
		{
			Page = page;
			Section = SectionTypeEnum.Undefined;
		}
	}

	/// <summary>
	/// Contains arguments for the report error event.
	/// </summary>
	public class ReportErrorEventArgs : EventArgs
	{
		/// <summary>
		/// The page number. Zero-based.
		/// </summary>
		public readonly int Page;
		/// <summary>
		/// Reference to the exception that has occurred.
		/// </summary>
		public readonly Exception Exception;
		/// <summary>
		/// Indicates whether the error has been handled.
		/// Initially false for fatal errors.
		/// </summary>
		public bool Handled;

		/// <summary>
		/// Handled starts as the inverse of fatal: non-fatal errors arrive already handled, and
		/// fatal ones only count as handled if a handler sets this to true.
		/// </summary>
		internal ReportErrorEventArgs(int page, Exception e, bool fatal)
		{
			Page = page;
			Exception = e;
			Handled = !fatal;
		}
	}
	/// <summary>
	/// Argument of ReportGetScriptObject method.
	/// </summary>
	public class ReportGetScriptObjectEventArgs : System.EventArgs
	{
		private string _name;
		private object _object;

		/// <summary>
		/// Creates an instance of ReportGetScriptObjectEventArgs.
		/// </summary>
		/// <param name="name">The name of the scripting object.</param>
		public ReportGetScriptObjectEventArgs(string name)
		{
			// The name is stored as given; null is not rejected.
			_name = name;
		}

		/// <summary>
		/// Gets the name of the scripting object.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Gets or sets the instance of the scripting object.
		/// </summary>
		public object Object
		{
			get
			{
				return _object;
			}
			// A handler sets this to supply the object for Name; it stays null if no handler
			// answers.
			set
			{
				_object = value;
			}
		}
	}

}
