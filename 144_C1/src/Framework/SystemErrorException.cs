using System;
using C1.Framework.Platform;
using System.Runtime.InteropServices;

namespace C1.Framework
{
	/// <summary>
	/// Represents an exception when there is a error occured in the Win32 system call.
	/// </summary>
	public class SystemErrorException : SystemException
	{
		/// <summary>
		/// Initiailzes a new instance of the <see cref="SystemErrorException"/> class.
		/// </summary>
		public SystemErrorException() : base("[" + ErrorCode.ToString() + "]:" + GetErrorDescription(ErrorCode))
		{
		}
		/// <summary>
		/// Initiailzes a new instance of the <see cref="SystemErrorException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message string that describes the error.</param>
		public SystemErrorException(string message) : base(message)
		{
		}
		/// <summary>
		/// Initiailzes a new instance of the <see cref="SystemErrorException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message string that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
		public SystemErrorException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Gets the error code of the current exception.
		/// </summary>
		public static int ErrorCode
		{
			get
			{
				// Reads the last Win32 error of the calling thread, so it is only meaningful right
				// after a P/Invoke that sets it; any later interop call can overwrite it.
				return Marshal.GetLastWin32Error();
			}
		}

		/// <summary>
		/// Returns the readable error description of the given error code.
		/// </summary>
		/// <param name="errorCode">The system defined error code.</param>
		/// <returns>A string represents the error description.</returns>
		public static string GetErrorDescription(int errorCode)
		{
			// With the allocate-buffer flag FormatMessage writes a pointer to a system-allocated
			// buffer here, which must be released with LocalFree.
			IntPtr lpMsgBuff = IntPtr.Zero;
			// FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_IGNORE_INSERTS | FORMAT_MESSAGE_FROM_SYSTEM
			UnsafeNativeMethods.FormatMessage(0x1300, IntPtr.Zero, errorCode, 0, ref lpMsgBuff, 0, IntPtr.Zero);
			// The buffer is read as ANSI text; if FormatMessage fails the pointer stays zero and
			// this yields null.
			string ret = Marshal.PtrToStringAnsi(lpMsgBuff);
			// Frees the buffer FormatMessage allocated; the string was copied out first, so
			// freeing before returning is required.
			UnsafeNativeMethods.LocalFree(lpMsgBuff);
			return ret;
		}
	}
}
