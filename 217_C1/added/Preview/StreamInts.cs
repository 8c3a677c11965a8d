// Reading back the whole numbers Utils.WriteInt writes, in no part, written from its callers: the page
// images' storage of the preview's view history (026's src/BELVIVAN/C1Viewer/DocumentHandlerPageList.cs reads each saved
// page's kind and byte count with it).
using System;
using System.IO;

namespace C1.FenleVel
{
	public static partial class Utils
	{
		/// <summary>Reads four bytes, low byte first, written by <see cref="WriteInt"/>; fails at the end of the stream.</summary>
		public static int ReadInt(Stream stream)
		{
			byte[] bytes = new byte[4];
			int read = 0;
			while (read < 4)
			{
				int n = stream.Read(bytes, read, 4 - read);
				if (n <= 0)
					throw new EndOfStreamException();
				read += n;
			}
			return bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | (bytes[3] << 24);
		}
	}
}
