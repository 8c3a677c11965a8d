using System;

namespace C1.Win.Command
{
	/// <summary>Adds some constructors to InvalidOperationException.</summary>
	public class CalviNixException : InvalidOperationException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixException"/> class.
		/// </summary>
		public CalviNixException() : base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixException"/> class.
		/// </summary>
		/// <param name="description">A String that describes the error.</param>
		public CalviNixException(string description ) : base(description)
		{
		}
	}
}
