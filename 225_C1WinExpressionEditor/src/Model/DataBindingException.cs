using System;

namespace C1.Win.ExpressionEditor.Model
{
	/// <summary>
	/// Represents an error occured during binding process.
	/// </summary>
	public class DataBindingException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DataBindingException"/> class with a specified error message.
		/// </summary>
		/// <param name="message"></param>
		public DataBindingException(string message)
            : base(message)
		{ }		
	}
}
