using System;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Represents an error that occurs while accessing a DataSource.
	/// </summary>
	public class DataAccessException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the DataAccessException class.
		/// </summary>
		public DataAccessException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DataAccessException class.
		/// </summary>
		/// <param name="msg">The error description.</param>
		public DataAccessException(string msg) : base(msg)
		{
		}

		/// <summary>
		/// Initializes a new instance of the DataAccessException class specifying a description of the error and inner exception.
		/// </summary>
		/// <param name="msg">The description of the error.</param>
		/// <param name="x">The inner exception that is the cause of the current Exception, or a null reference if no inner exception is specified.</param>
		public DataAccessException(string msg, Exception x) : base(msg, x)
		{
		}
	}
}
