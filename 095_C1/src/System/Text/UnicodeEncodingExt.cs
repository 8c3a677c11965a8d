/*
 * Extension that decodes len bytes at an unmanaged pointer by copying them into a managed array
 * first.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Text
{
	internal static class UnicodeEncodingExt
	{
		public static unsafe string GetString(this UnicodeEncoding ue, byte* p, int len)
		{
			// Non-positive lengths return an empty string without reading p.
			if (len <= 0)
				return string.Empty;
			var buffer = new Byte[len];
			Marshal.Copy((IntPtr)p, buffer, 0, len);
			return ue.GetString(buffer);
		}
	}
}
