/*
 * Exception for unreadable reader input. The overload that takes args formats its message with
 * String.Format.
 */
using System;

namespace BELVIVAN.Ssrs
{
	public class ReaderException : Exception
	{
		public ReaderException()
			: base("Invalid stream")
		{
		}
		public ReaderException(string message)
			: base(message)
		{
		}
		public ReaderException(string message, params object[] args)
			: base(String.Format(message, args))
		{
		}
	}
}
