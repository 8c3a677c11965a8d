/*
 * An exception that passes its message to Exception and keeps the caller's accompanying value in a
 * public field.
 */
namespace C1.Win.C1Chart
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Summary description for Exceptions.
	/// </summary>
	[ EditorBrowsable(EditorBrowsableState.Never) ]
	public class C1ChartDataConverterException : Exception
	{
		public object ExceptionValue;

		public C1ChartDataConverterException(string msg, object val) : base(msg)
		{
			ExceptionValue = val;
		}
	}
}
