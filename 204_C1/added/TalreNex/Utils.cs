// The print document engine's helpers (Utils) that 204's engine files call, written from their callers: the number
// format of lengths, stream copy and deflate of cached image data, type lookup by name, byte flags.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using C1.Zip;

namespace C1.TalreNex
{
	internal static class Utils
	{
		/// <summary>The number format lengths are written and parsed with (invariant: '.' decimals).</summary>
		public static readonly NumberFormatInfo FloatFormatInfo = CultureInfo.InvariantCulture.NumberFormat;

		/// <summary>Copies the rest of <paramref name="source"/> to <paramref name="dest"/>.</summary>
		public static void CopyStream(Stream source, Stream dest)
		{
			byte[] buffer = new byte[81920];
			int read;
			while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
				dest.Write(buffer, 0, read);
		}

		/// <summary>Deflates the whole of <paramref name="source"/> (fastest for BestSpeed, else the smallest).</summary>
		public static MemoryStream Compress(MemoryStream source, CompressionLevelEnum level)
		{
			MemoryStream result = new MemoryStream();
			System.IO.Compression.CompressionLevel deflateLevel = level == CompressionLevelEnum.BestSpeed
				? System.IO.Compression.CompressionLevel.Fastest : System.IO.Compression.CompressionLevel.Optimal;
			using (DeflateStream deflate = new DeflateStream(result, deflateLevel, true))
			{
				source.Position = 0;
				CopyStream(source, deflate);
			}
			result.Position = 0;
			return result;
		}

		/// <summary>Inflates <paramref name="source"/> from its start into a new stream.</summary>
		public static MemoryStream Decompress(Stream source)
		{
			MemoryStream result = new MemoryStream();
			source.Position = 0;
			using (DeflateStream inflate = new DeflateStream(source, CompressionMode.Decompress, true))
				CopyStream(inflate, result);
			result.Position = 0;
			return result;
		}

		/// <summary>The type named <paramref name="typeName"/> in this assembly or any loaded one (null when none).</summary>
		public static Type FindType(string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
				return null;
			Type type = Type.GetType(typeName, false) ?? typeof(Utils).Assembly.GetType(typeName, false);
			if (type != null)
				return type;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(typeName, false);
				if (type != null)
					return type;
			}
			return null;
		}

		public static bool GetFlag(byte flags, int flag)
		{
			return (flags & flag) != 0;
		}

		public static void SetFlag(ref byte flags, int flag, bool value)
		{
			if (value)
				flags = (byte)(flags | flag);
			else
				flags = (byte)(flags & ~flag);
		}
	}
}
