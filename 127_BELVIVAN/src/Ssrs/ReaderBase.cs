/*
 * Gives format readers a little-endian BinaryReader over a seekable stream, with UTF-16 as the
 * string encoding. The constructor stores the log and stream, then calls the abstract Init, so
 * subclasses can start reading headers as soon as they are built. Eof and Offset read the stream's
 * position directly.
 */
using System;
using System.Text;
using System.IO;

namespace BELVIVAN.Ssrs
{
	public abstract class ReaderBase : IDisposable
	{
		#region Fields
		IReaderLog _log;

		Stream _stream;

		protected BinaryReader m_Br;
		#endregion

		#region Ctor/Dtor
		public ReaderBase(Stream stream, IReaderLog log)
		{
			// Eof and Offset use Position and Length, so a stream that cannot seek is rejected.
			if (!stream.CanSeek)
				throw new ArgumentException();
			_log = log;
			_stream = stream;
			m_Br = new BinaryReader(stream, Encoding.Unicode);
			// Init runs inside the base constructor, before any derived constructor body, so
			// derived fields set there are not yet assigned.
			Init();
		}
		~ReaderBase()
		{
			Dispose();
		}

		#endregion

		#region Methods
		internal string ReadString()
		{
			int len = 0;
			int offset = 0;
			while (Stream.Position < Stream.Length)
			{
				byte next = m_Br.ReadByte();
				// The length prefix has 7 bits per byte, low bits first. For example, bytes 0x85
				// 0x01 give 5 + (1 << 7) = 133, which counts bytes, not characters.
				len += ((int)(next & (byte)0x7f)) << offset;
				if ((next & 0x80) == 0)
					break;
				offset += 7;

			}
			byte[] bytes = m_Br.ReadBytes(len);
			return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
		}
		internal byte ReadByte()
		{
			return m_Br.ReadByte();
		}
		internal int ReadInt32()
		{
			return m_Br.ReadInt32();
		}
		internal long ReadInt64()
		{
			return m_Br.ReadInt64();
		}
		internal ushort ReadUInt16()
		{
			return m_Br.ReadUInt16();
		}
		internal float ReadFloat()
		{
			return m_Br.ReadSingle();
		}
		internal byte[] ReadBytes(int count)
		{
			byte[] bytes = new byte[count];
			// Read may fill fewer than count bytes near the end of the stream. Any slots it does
			// not fill stay zero.
			m_Br.Read(bytes, 0, count);
			return bytes;
		}

		public virtual void Dispose()
		{
			if (m_Br != null)
			{
				m_Br.Dispose();
				m_Br = null;
			}
		}

		#endregion

		#region Properties

		protected abstract void Init();
		public bool Eof
		{
			get
			{
				return _stream.Position >= _stream.Length;
			}
		}
		public Stream Stream
		{
			get
			{
				return _stream;
			}
		}

		public IReaderLog Log
		{
			get
			{
				return _log;
			}
		}
		public long Offset
		{
			get
			{
				return _stream.Position;
			}
		}
		#endregion
	}
}
