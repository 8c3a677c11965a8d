using System.IO;
using System;
using C1.Win.TrueDBGrid.Localization;
using System.Text;
namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// 文件操作参考类
	/// </summary>
	/// <remarks>
	/// 可以通过继承该类实现下列方法:
	/// 1.以任意方式打开,读,写或创建文件
	/// 2.从任意文件按指定的数量读入指定的数据类型
	/// 3.在任意文件中某个特定的位置写入指定的数值
	///</remarks>
	internal class BaseIOFile
	{
		/// <summary>
		/// One FileStream is shared by every reader and writer below, so they all move the same
		/// position and any Seek by one affects the others.
		/// </summary>
		private FileStream _baseIOFileStream;
		private StreamReader _baseIOStreamReader;
		private BinaryReader _baseIOBinaryReader;
		private BinaryWriter _baseIOBinaryWriter;
		private StreamWriter _baseIOStreamWriter;
		private string _filePath;
		private bool _initSettings;
		/// <summary>
		/// Used only by InitStreamWriter; OpenFile with initSettings true creates its StreamWriter
		/// without it.
		/// </summary>
		private Encoding _encoding = null;

		/// <summary>
		/// 构造函数,初始化所有私有变量成员
		/// </summary>
		internal BaseIOFile()
		{
			InitToNull();
		}

		/// <summary>
		/// The path is not checked here; an empty path makes OpenFile throw, and a null path is not
		/// caught by that check.
		/// </summary>
		internal BaseIOFile(string filePath)
		{
			InitToNull();			
			_filePath = filePath;
		}

		internal BaseIOFile(string filePath, Encoding enc)
		{
			InitToNull();
			_filePath = filePath;
			_encoding = enc;
		}

		/// <summary>
		/// 初始化所有对象为NULL
		/// </summary>
		private void InitToNull()
		{
			_baseIOFileStream = null;
			_baseIOStreamReader = null;
			_baseIOBinaryReader = null;
			_baseIOBinaryWriter = null;
			_baseIOStreamWriter = null;
			// The empty string marks "no path", which OpenFile rejects before touching the disk.
			_filePath = "";
		}

		/// <summary>
		/// 打开文件
		/// </summary>
		/// <param name="fileMode">指定文件的打开方式</param>
		/// <param name="fileAccess">指定打开后的访问模式</param>
		/// <param name="fileShare">指定打开后的文件共享模式</param>
		///<returns>FileOpenReslt类型值</returns>
		internal FileOpenResult OpenFile(
			FileMode fileMode,
			FileAccess fileAccess,
			FileShare fileShare)
		{
			// A null path passes this check and fails later in File.Exists or the FileStream
			// constructor.
			if (_filePath == "")
			{
				//抛出没有初始化路径的异常
				throw new Exception(Strings.FilePathNotInitialized);
			}

			//如果是新创建类型的文件则值为TRUE
			bool isCreateNew = false;

			//比较文件的打开方式是否为覆盖某一个已经存在的文件
			if (fileMode == FileMode.Create ||
				fileMode == FileMode.CreateNew ||
				fileMode == FileMode.Append ||
				fileMode == FileMode.OpenOrCreate)
			{
				// Append and OpenOrCreate are grouped with the create modes because they also make
				// the file when it is missing, so the existence check below must not reject them.
				isCreateNew = true;
			}
			//如果文件不是新版类型而且文件又不存在则返回找不到文件的结果
			if (!File.Exists(_filePath) && (isCreateNew == false))
			{
				// Only Open and Truncate reach this return; a missing file gives a result code
				// rather than an exception.
				return FileOpenResult.CanNotFindFile;
			}
			// Any exception from the FileStream constructor, such as a sharing or access failure,
			// becomes CanNotOpenFile, and the cause is lost.
			try
			{
				//创建一个文件输入/输出流
				this._baseIOFileStream = new FileStream(_filePath, fileMode, fileAccess, fileShare);
			}
			catch
			{
				//如果出现异常则关闭该输入/输出流
				if (this._baseIOFileStream != null)
				{
					// The constructor either returns a stream or throws, so this only closes a
					// stream left from an earlier open of this instance.
					this._baseIOFileStream.Close();
				}
				//打开文件失败
				return FileOpenResult.CanNotOpenFile;
			}

			//判断是否需要初始化输入/输出器
			if (_initSettings == false)
			{
				//创建文件成功
				return FileOpenResult.Success;
			}

			//基于指定的文件访问方式初始化文件流及文件流读写器
			switch (fileAccess)
			{
				// Readers and writers here are built on the same FileStream and share its position
				// and buffers.
				case (FileAccess.Read):
					this._baseIOStreamReader = new StreamReader(this._baseIOFileStream);
					this._baseIOBinaryReader = new BinaryReader(this._baseIOFileStream);
					break;
				case (FileAccess.ReadWrite):
					this._baseIOStreamReader = new StreamReader(this._baseIOFileStream);
					this._baseIOBinaryReader = new BinaryReader(this._baseIOFileStream);
					// This StreamWriter always uses the default encoding, not _encoding;
					// InitStreamWriter is the only path that honours it.
					this._baseIOStreamWriter = new StreamWriter(this._baseIOFileStream);
					this._baseIOBinaryWriter = new BinaryWriter(this._baseIOFileStream);
					break;
				case (FileAccess.Write):
					this._baseIOStreamWriter = new StreamWriter(this._baseIOFileStream);
					this._baseIOBinaryWriter = new BinaryWriter(this._baseIOFileStream);
					break;
			}
			//创建文件成功
			return FileOpenResult.Success;
		}

		/// <summary>
		/// 以只读方式打开一个现有文件
		/// </summary>
		/// <param name="initSettings">在打开操作的同时是否初始化文件的输入/输出器</param>
		internal FileOpenResult OpenExistReadOnlyFile(bool initSettings)
		{
			// The flag is stored on the instance, so it also applies to later direct calls to
			// OpenFile.
			_initSettings = initSettings;
			return OpenFile(FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		/// <summary>
		/// 以写模式打开一个现有文件
		/// </summary>
		/// <param name="initSettings">在打开操作的同时是否初始化文件的输入/输出器</param>
		internal FileOpenResult OpenExistForWriteFile(bool initSettings)
		{
			_initSettings = initSettings;
			// FileShare.Write lets other handles write but not read while this one is open.
			return OpenFile(FileMode.Open, FileAccess.Write, FileShare.Write);
		}

		/// <summary>
		/// 如果指定的文件名已经存在则打开该文件,否则建立新文件
		/// </summary>
		/// <param name="initSettings">在打开操作的同时是否初始化输入/输出器</param>
		internal FileOpenResult OpenOrCreateFile(bool initSettings)
		{
			_initSettings = initSettings;
			return OpenFile(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		}

		/// <summary>
		/// 建立指定的文件名的新文件,如果已经存在则覆盖原文件
		/// </summary>
		/// <param name="initSettings">在打开操作的同时是否初始化输入/输出器</param>
		internal FileOpenResult OpenOrCreateForWriteFile(bool initSettings)
		{
			_initSettings = initSettings;
			// FileMode.Create truncates an existing file to zero length before writing.
			return OpenFile(FileMode.Create, FileAccess.Write, FileShare.Write);
		}

		/// <summary>
		/// 建立指定的文件名的新文件,如果已经存在则覆盖原文件
		/// </summary>
		/// <param name="initSettings">在打开操作的同时是否初始化输入/输出器</param>
		internal FileOpenResult CreateForWriteFile(bool initSettings)
		{
			// This does the same as OpenOrCreateForWriteFile.
			_initSettings = initSettings;
			return OpenFile(FileMode.Create, FileAccess.Write, FileShare.Write);
		}


		/// <summary>
		/// 从指定的位置开始读取已定大小的字节内容
		/// </summary>
		/// <param name="startPos">输入的起始位置</param>
		/// <param name="Size">读取大小</param>
		/// <param name="readSize">成功读取的字节数</param>
		///<returns>一个字节的数组,如果字节大小为0则返回NULL</returns>
		///<example>
		///<code>
		///	byte[] byteList = ReadBytes(10,2,out readSize);
		///	if(byteList!=null)
		///		MessageBox.Show(byteList[0].ToString()+byteList[1].ToString());
		///</code>
		///</example>
		internal byte[] ReadBytes(long startPos, long Size, out long readSize)
		{
			// The check needs the StreamReader even though the bytes come from its BaseStream, so
			// an instance holding only a BinaryReader cannot use this method.
			if (startPos < 0 || Size < 0)
			{
				//抛出非法参数调用异常
				throw new ArgumentOutOfRangeException();
			}
			//判断字节输入流是否为空
			if (_baseIOStreamReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamReaderNotInitialized);
			}
			//定义一个和需要读取的长度等长的数组
			byte[] bytes = new byte[Size];
			//将指定的位置开始读入指定大小的数据,并返回实际大小
			this._baseIOStreamReader.BaseStream.Seek(startPos, SeekOrigin.Begin);
			// Size is cast to int, so values above int.MaxValue overflow; the buffer allocation
			// above would already fail for them. Read may also return fewer bytes than asked, so
			// only the first readSize entries are valid.
			readSize = this._baseIOStreamReader.BaseStream.Read(bytes, 0, (int)Size);
			if (readSize <= 0)
			{
				// The end of the file gives null, never an empty array.
				return null;
			}
			else
			{
				// The array is always Size long; entries past readSize stay zero.
				return bytes;
			}
		}

		/// <summary>
		/// 从文件的当前位置开始读取已定大小的字节内容
		/// </summary>
		/// <param name="Size">读取大小</param>
		/// <param name="readSize">成功读取的字节数</param>
		///<returns>一个字节的数组,如果字节大小为0则返回NULL</returns>
		internal byte[] ReadBytes(long Size, out long readSize)
		{
			// This reads from the shared stream position, which a text reader or binary reader may
			// have moved.
			if (Size < 0)
			{
				//抛出非法参数调用异常
				throw new ArgumentOutOfRangeException();
			}
			//判断字节输入流是否为空
			if (_baseIOStreamReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamReaderNotInitialized);
			}
			//定义一个和需要读取的长度等长的数组
			byte[] bytes = new byte[Size];
			//从当前位置读入指定大小的数据,并返回实际大小
			readSize = this._baseIOStreamReader.BaseStream.Read(bytes, 0, (int)Size);
			if (readSize <= 0)
			{
				return null;
			}
			else
			{
				return bytes;
			}
		}


		/// <summary>
		/// A negative startPos reads from the current position; see ReadValue.
		/// </summary>
		internal byte[] ReadBinaryBytes(long startPos, int count)
		{
			return (byte[])(ReadValue(startPos, count, ValueType.vBytes));
		}

		/// <summary>
		/// The -1 tells ReadValue not to seek.
		/// </summary>
		internal byte[] ReadBinaryBytes(int count)
		{
			return ReadBinaryBytes(-1, count);
		}

		internal char[] ReadBinaryChars(long startPos, int count)
		{
			return (char[])(ReadValue(startPos, count, ValueType.vChars));
		}

		internal char[] ReadBinaryChars(int count)
		{
			return ReadBinaryChars(-1, count);
		}

		/// <summary>
		/// 从指定的位置开始读取一个SHORT型的值
		/// </summary>
		/// <param name="startPos">输入的起始位置</param>
		/// <returns>短整型值</returns>
		internal short ReadShort(long startPos)
		{
			// The count is ignored for scalar types, so 0 is passed.
			return (short)(this.ReadValue(startPos, 0, ValueType.vShort));
		}
		internal short ReadShort()
		{
			return ReadShort(-1);
		}

		/// <summary>
		/// 从指定的位置开始读取一个INTEGER型的值
		/// </summary>
		/// <param name="startPos">输入的起始位置</param>
		/// <returns>整形值</returns>
		///<see cref="ReadShort(long)"/>
		internal int ReadInt(long startPos)
		{
			//返回调用结果
			return (int)(this.ReadValue(startPos, 0, ValueType.vInt));
		}
		internal int ReadInt()
		{
			return ReadInt(-1);
		}

		/// <summary>
		/// 从指定的位置开始读取一个LONG型的值
		/// </summary>
		/// <param name="startPos">输入的起始位置</param>
		/// <returns>长整型值</returns>
		///<see cref="ReadShort(long)"/>
		internal long ReadLong(long startPos)
		{
			//返回调用结果
			return (long)(this.ReadValue(startPos, 0, ValueType.vLong));
		}
		internal long ReadLong()
		{
			return ReadLong(-1);
		}


		/// <summary>
		/// 从指定的位置开始读取一个BOOL型的值
		/// </summary>
		/// <param name="startPos">输入的起始位置</param>
		/// <returns>布尔值</returns>
		///<see cref="ReadShort(long)"/>
		internal bool ReadBool(long startPos)
		{
			//返回调用结果
			return (bool)(this.ReadValue(startPos, 0, ValueType.vBool));
		}
		internal bool ReadBool()
		{
			return ReadBool(-1);
		}

		/// <summary>
		/// 从指定的位置开始读取一个FLOAT型的值
		/// </summary>
		/// <param name="startPos">输入的起始位置</param>
		/// <returns>单精度值</returns>
		///<see cref="ReadShort(long)"/>
		internal float ReadSingle(long startPos)
		{
			//返回调用结果
			return (float)(this.ReadValue(startPos, 0, ValueType.vSingle));
		}
		internal float ReadSingle()
		{
			return ReadSingle(-1);
		}

		/// <summary>
		/// 从指定的位置开始读取一个DOUBLE型的值
		/// </summary>
		/// <param name="startPos">输入的起始位置</param>
		/// <returns>双精度值</returns>
		internal double ReadDouble(long startPos)
		{
			//返回调用结果
			return (double)(this.ReadValue(startPos, 0, ValueType.vDouble));
		}
		internal double ReadDouble()
		{
			return ReadDouble(-1);
		}


		/// <summary>
		/// 从指定的位置读取一个BYTE类型的值
		/// </summary>
		/// <param name="startPos">输入的起始位置</param>
		/// <returns>字节值</returns>
		internal byte ReadBinaryByte(long startPos)
		{
			//返回调用结果
			return (byte)(this.ReadValue(startPos, 0, ValueType.vByte));
		}
		internal byte ReadBinaryByte()
		{
			return ReadBinaryByte(-1);
		}

		/// <summary>
		/// 从指定的位置读取一个CHAR类型的值
		/// </summary>
		/// <param name="startPos">输入的起始位置</param>
		/// <returns>字符值</returns>
		internal char ReadBinaryChar(long startPos)
		{
			//返回调用结果
			return (char)(this.ReadValue(startPos, 0, ValueType.vChar));
		}

		internal char ReadBinaryChar()
		{
			return ReadBinaryChar(-1);
		}



		/* ReadValue:   用于从一个输入/输出流中读取指定类型的值
			* 输入参数   :
			* startPos   :开始读取的位置
			* count   :读取数组时的元素个数
			* type   :希望读取的类型
			* 输出参数   :无
			* 返回值   :读取的结果值
			*/
		private object ReadValue(long startPos, int count, ValueType type)
		{

			//判断字节输入流是否为空
			if (this._baseIOBinaryReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.BinaryReaderNotInitialized);
			}

			//如果startPos小于0则保持流的当前位置
			if (startPos >= 0)
			{
				// Seeking the BaseStream directly skips any data the BinaryReader may hold in its
				// buffer.
				this._baseIOBinaryReader.BaseStream.Seek(startPos, SeekOrigin.Begin);
			}

			//定义返回值
			object returnVal = new object();

			//根据type的值读取数据
			switch (type)
			{
				case ValueType.vBool:
					// Reads past the end of the file throw EndOfStreamException instead of giving
					// a result code.
					returnVal = this._baseIOBinaryReader.ReadBoolean();
					break;
				case ValueType.vInt:
					returnVal = this._baseIOBinaryReader.ReadInt32();
					break;
				case ValueType.vLong:
					returnVal = this._baseIOBinaryReader.ReadInt64();
					break;
				case ValueType.vShort:
					returnVal = this._baseIOBinaryReader.ReadInt16();
					break;
				case ValueType.vSingle:
					returnVal = this._baseIOBinaryReader.ReadSingle();
					break;
				case ValueType.vDouble:
					returnVal = this._baseIOBinaryReader.ReadDouble();
					break;
				case ValueType.vByte:
					returnVal = this._baseIOBinaryReader.ReadByte();
					break;
				case ValueType.vChar:
					returnVal = this._baseIOBinaryReader.ReadChar();
					break;
				case ValueType.vBytes:
					// At the end of the file this can return fewer than count bytes, down to an
					// empty array.
					returnVal = this._baseIOBinaryReader.ReadBytes(count);
					break;
				case ValueType.vChars:
					// The number of bytes used depends on the reader's encoding; with the default
					// UTF-8, one char can take 1 to 3 bytes.
					returnVal = this._baseIOBinaryReader.ReadChars(count);
					break;
			}
			return returnVal;
		}

		/// <summary>
		/// 判断Binary Reader的文件流是否已经到达了文件的末尾
		/// </summary>
		/// <returns>如果为文件末尾则返回true,反之为false</returns>
		/// <remarks>
		/// 由于读取的时候都是按字节读取的,因此,建议在读之前,判断是否到达了文件的尾部
		///</remarks>
		internal bool IsBinaryEndOfFile()
		{
			//判断是否到达了文件末尾
			if (this._baseIOBinaryReader.PeekChar() == -1)
			{
				// PeekChar decodes a character, so invalid or partial UTF-8 at the end can throw
				// instead of returning -1.
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 获取Binary Reader的当前位置
		/// </summary>
		/// <returns>当前的读取位置</returns>
		internal long GetCurrentBinaryPosition()
		{
			// There is no null check here, so calling this without a BinaryReader throws
			// NullReferenceException.
			return this._baseIOBinaryReader.BaseStream.Position;
		}

		internal void WriteShort(long startPos, short writeValue)
		{
			//调用公共方法写入值
			WriteValue(startPos, writeValue, ValueType.vShort);

		}

		/// <summary>
		/// 在指定的位置写入一个整型的值
		/// </summary>
		/// <param name="startPos">开始输入的位置</param>
		/// <param name="writeValue">要写入的值</param>
		/// <see cref="WriteShort(long,short)"/>
		///<example>
		/// <code>
		/// // 写入一个整型值
		/// WriteInt(0,Int32.Parse("1"));
		///</code>
		/// </example>
		internal void WriteInt(long startPos, int writeValue)
		{
			//调用公共方法写入值
			WriteValue(startPos, writeValue, ValueType.vInt);
		}

		/// <summary>
		/// 在指定的位置写入一个长整型的值
		/// </summary>
		/// <param name="startPos">开始输入的位置</param>
		/// <param name="writeValue">要写入的值</param>
		/// <see cref="WriteShort(long,short)"/>
		internal void WriteLong(long startPos, long writeValue)
		{
			//调用公共方法写入值
			WriteValue(startPos, writeValue, ValueType.vLong);
		}

		/// <summary>
		/// 在指定的位置写入一个布尔型的值
		/// </summary>
		/// <param name="startPos">开始输入的位置</param>
		/// <param name="writeValue">要写入的值</param>
		/// <see cref="WriteShort(long,short)"/>
		internal void WriteBool(long startPos, bool writeValue)
		{
			//调用公共方法写入值
			WriteValue(startPos, writeValue, ValueType.vBool);
		}

		/// <summary>
		/// 在指定的位置写入一个字节值
		/// </summary>
		/// <param name="startPos">开始输入的位置</param>
		/// <param name="writeValue">要写入的值</param>
		/// <see cref="WriteShort(long,short)"/>
		internal void WriteBinaryByte(long startPos, byte writeValue)
		{
			//调用公共方法写入值
			WriteValue(startPos, writeValue, ValueType.vByte);
		}

		internal void WriteBinaryBytes(long startPos, byte[] writeValue)
		{
			WriteValue(startPos, writeValue, ValueType.vBytes);
		}

		internal void WriteBinaryChar(long startPos, char writeValue)
		{
			WriteValue(startPos, writeValue, ValueType.vChar);
		}

		internal void WriteBinaryChars(long startPos, char[] writeValue)
		{
			WriteValue(startPos, writeValue, ValueType.vChars);
		}

		internal void WriteDouble(long startPos, double writeValue)
		{
			WriteValue(startPos, writeValue, ValueType.vDouble);
		}

		internal void WriteFloat(long startPos, float writeValue)
		{
			WriteValue(startPos, writeValue, ValueType.vSingle);
		}


		/* WriteValue:   在指定的位置写入一个指定的类型的值
			* 输入參數   :
			* startPos   :开始输入的位置
			* writeValue   :要写入的值
			* type   :希望写入的类型
			* 返回值   :无
			*/
		private void WriteValue(long startPos, object writeValue, ValueType type)
		{
			//如果startPos小于0则抛出异常
			if (startPos < 0)
			{
				//抛出非法参数调用异常
				throw new ArgumentOutOfRangeException();
			}
			//判断字节出入流是否为空
			if (this._baseIOBinaryWriter == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.BinaryWriterNotInitialized);
			}

			//设定输出器到指定的位置
			this._baseIOBinaryWriter.BaseStream.Seek(startPos, SeekOrigin.Begin);

			//根据类型写入值
			switch (type)
			{
				case ValueType.vShort:
					// Each unboxing cast must match the boxed type exactly; a boxed int passed as
					// vShort would throw InvalidCastException.
					this._baseIOBinaryWriter.Write((short)writeValue);
					break;
				case ValueType.vInt:
					this._baseIOBinaryWriter.Write((int)writeValue);
					break;
				case ValueType.vLong:
					this._baseIOBinaryWriter.Write((long)writeValue);
					break;
				case ValueType.vBool:
					this._baseIOBinaryWriter.Write((bool)writeValue);
					break;
				case ValueType.vByte:
					this._baseIOBinaryWriter.Write((byte)writeValue);
					break;
				case ValueType.vBytes:
					// A byte[] is written raw, with no length prefix.
					this._baseIOBinaryWriter.Write((byte[])writeValue);
					break;
				case ValueType.vChar:
					this._baseIOBinaryWriter.Write((char)writeValue);
					break;
				case ValueType.vChars:
					// A char[] is encoded without a length prefix; a single string would be
					// length-prefixed instead.
					this._baseIOBinaryWriter.Write((char[])writeValue);
					break;
				case ValueType.vDouble:
					this._baseIOBinaryWriter.Write((double)writeValue);
					break;
				case ValueType.vSingle:
					this._baseIOBinaryWriter.Write((float)writeValue);
					break;
			}

			//刷新输出使得场所的输出被写入
			this._baseIOBinaryWriter.Flush();
		}

		internal long BinaryMoveToBeginning()
		{
			if (this._baseIOBinaryReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.BinaryReaderNotInitialized);
			}
			//设置数据读入器指向文件的开始处
			return this._baseIOBinaryReader.BaseStream.Seek(0, SeekOrigin.Begin);
		}

		/// <summary>
		/// 设置Binary Reader的文件流当前位置到文件尾,并返回设置后的位置
		/// </summary>
		/// <returns>当前文件的尾部位置</returns>
		/// <see cref="GetCurrentBinaryPosition"/>
		internal long BinaryMoveToEnd()
		{
			if (this._baseIOBinaryReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.BinaryReaderNotInitialized);
			}
			//设置数据读入器指向文件的尾部
			return this._baseIOBinaryReader.BaseStream.Seek(0, SeekOrigin.End);
		}

		/// <summary>
		/// 移动输入流的当前位置到指定位置
		/// </summary>
		/// <param name="pos">指定当前文件流的位置</param>
		/// <returns>移动后的文件位置</returns>
		///<see cref="GetCurrentBinaryPosition"/>
		internal long BinaryMoveToPos(long pos)
		{
			//比较不合法的参数
			if (pos < 0)
			{
				//抛出非法参数调用异常
				throw new ArgumentOutOfRangeException();
			}

			//判断字节流是否为空
			if (this._baseIOBinaryReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.BinaryReaderNotInitialized);
			}

			//设置读入器指向指定的位置
			return this._baseIOBinaryReader.BaseStream.Seek(pos, SeekOrigin.Begin);
		}

		/// <summary>
		/// 设置Reader到文本文件开始处
		/// </summary>
		/// <returns>返回当前位置,肯定是0</returns>
		/// <see cref="MoveToStreamPos"/>
		/// <see cref="MoveToStreamEnd"/>
		internal long MoveToStreamBeginning()
		{
			// This moves only the BaseStream; characters already buffered in the StreamReader will
			// still be returned by the next ReadLine.
			if (this._baseIOStreamReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamReaderNotInitialized);
			}
			//移到Reader指针到文本文件的开始处
			return this._baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
		}

		/// <summary>
		/// 移动Reader到文本文件的结尾处
		/// </summary>
		/// <returns>返回文本文件的长度</returns>
		/// <see cref="MoveToStreamPos"/>
		/// <see cref="MoveToStreamBeginning"/>
		internal long MoveToStreamEnd()
		{
			if (this._baseIOStreamReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamReaderNotInitialized);
			}

			//设置Reader指针到文本文件的末尾处
			return this._baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.End);
		}

		/// <summary>
		/// 移动Reader到文本的指定位置
		/// </summary>
		/// <param name="pos">指定要移动到的位置</param>
		/// <returns>返回当前Reader指针的位置</returns>
		///<see cref="MoveToStreamBeginning"/>
		///<see cref="MoveToStreamEnd"/>
		internal long MoveToStreamPos(long pos)
		{
			//比较不合法的参数
			if (pos < 0)
			{
				//抛出非法参数调用异常
				throw new ArgumentOutOfRangeException();
			}

			//判断字节流是否为空
			if (this._baseIOStreamReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamReaderNotInitialized);
			}

			//设置读入器指向指定的位置
			return this._baseIOStreamReader.BaseStream.Seek(pos, SeekOrigin.Begin);
		}

		/// <summary>
		/// 判断是否还有下一行文本
		/// </summary>
		/// <returns>可以判断当文件是否结束</returns>
		///<see cref="InitStreamReader"/>
		internal bool HasFurtherLine()
		{
			if (this._baseIOStreamReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamReaderNotInitialized);
			}
			//判断是否到达了文件末尾
			if (this._baseIOStreamReader.Peek() <= -1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// 读取文本文件的第一行
		/// </summary>
		/// <returns>文本文件的第一个字符串行</returns>
		internal string ReadFirstLine()
		{
			if (this._baseIOStreamReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamReaderNotInitialized);
			}
			//设置Reader指针到起始处
			this._baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
			this._baseIOStreamReader.DiscardBufferedData();
			// Returns null for an empty file.
			return this._baseIOStreamReader.ReadLine();
		}

		/// <summary>
		/// 读取文本文件的下一行
		/// </summary>
		/// <returns>文本文件的下一个字符串行</returns>
		/// <remarks>
		/// 当Reader指针到达文本文件的末尾处的时候会读取不到数据
		///	所以在程序中应该判断是否已经到达末尾处
		/// </remarks>
		///<see cref="HasFurtherLine"/>
		internal string ReadNextLine()
		{
			if (this._baseIOStreamReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamReaderNotInitialized);
			}
			// Returns null once the end is reached; call HasFurtherLine first.
			return this._baseIOStreamReader.ReadLine();
		}

		/// <summary>
		/// 获得当前文件的大小
		/// </summary>
		/// <returns>文档的大小</returns>
		///<remarks>
		/// 函数在输入/输出器定位文档的时候使用
		///</remarks>
		internal long GetFileSize()
		{
			if (this._baseIOStreamReader == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamReaderNotInitialized);
			}
			// This moves the shared position to the end as a side effect; later reads start from
			// there unless the caller seeks back.
			return this._baseIOStreamReader.BaseStream.Seek(0, SeekOrigin.End);
		}

		/// <summary>
		/// 在当前文件中写入一个空行
		/// </summary>
		internal void WriteLine()
		{
			//判断流输出流是否为空
			if (this._baseIOStreamWriter == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamWriterNotInitialized);
			}

			//定位输出指针到文件的末尾
			this._baseIOStreamWriter.BaseStream.Seek(0, SeekOrigin.End);

			//写入空行
			this._baseIOStreamWriter.WriteLine();			//保存写入的信息

			//刷新输出流,便于确保输出写入文件
			this._baseIOStreamWriter.Flush();

		}

		/// <summary>
		/// 在当前文件最后一行依次写入字符串
		/// </summary>
		/// <param name="str">要写入的字符串</param>
		///<see cref="WriteLine()"/>
		internal void WriteLine(string str)
		{
			//判断流输出流是否为空
			if (this._baseIOStreamWriter == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamWriterNotInitialized);
			}

			//定位输出指针到文件的末尾
			this._baseIOStreamWriter.BaseStream.Seek(0, SeekOrigin.End);

			//记录转换之后要写入的字符串
			this._baseIOStreamWriter.WriteLine(str);			//保存写入的信息

			//刷新输出流,便于确保输出写入文件
			this._baseIOStreamWriter.Flush();
		}

		internal void Write(byte[] bytes)
		{
			if (this._baseIOStreamWriter == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamWriterNotInitialized);
			}

			//定位输出指针到文件的末尾
			this._baseIOStreamWriter.BaseStream.Seek(0, SeekOrigin.End);

			//写入字节数据
			this._baseIOStreamWriter.BaseStream.Write(bytes, 0, bytes.Length);			//保存写入的信息

			//刷新输出流,便于确保输出写入文件
			this._baseIOStreamWriter.Flush();
		}

		internal void WriteLine(byte[] bytes)
		{
			if (this._baseIOStreamWriter == null)
			{
				//抛出没有初始化对象的异常
				throw new Exception(Strings.StreamWriterNotInitialized);
			}

			//定位输出指针到文件的末尾
			this._baseIOStreamWriter.BaseStream.Seek(0, SeekOrigin.End);

			//写入字节数据
			this._baseIOStreamWriter.BaseStream.Write(bytes, 0, bytes.Length);			//保存写入的信息
			// Writes the newline through the StreamWriter, after the raw bytes, and the Flush
			// below pushes it out.
			this._baseIOStreamWriter.WriteLine();

			//刷新输出流,便于确保输出写入文件
			this._baseIOStreamWriter.Flush();
		}

		//返回或设置文件的路径
		internal string FilePath
		{
			get
			{
				return this._filePath;
			}
			set
			{
				this._filePath = value;
			}
		}

		//返回或设置是否需要初始化输入/输出器
		internal bool InitSettings
		{
			get
			{
				return this._initSettings;
			}
			set
			{
				this._initSettings = value;
			}
		}

		/// <summary>
		/// 初始化输入文件器
		/// </summary>
		/// <see cref="OpenOrCreateForWriteFile(bool)"/>
		/// <see cref="InitStreamWriter"/>
		/// <see cref="InitBinaryReader"/>		
		internal void InitStreamReader()
		{
			//初始化文件输入流
			this._baseIOStreamReader = new StreamReader(this._baseIOFileStream);
		}

		/// <summary>
		/// 初始化二进制输入器
		/// </summary>
		/// <see cref="OpenOrCreateForWriteFile(bool)"/>
		/// <see cref="InitStreamReader"/>
		/// <see cref="InitStreamWriter()"/>
		/// <see cref="InitBinaryWriter"/>		
		internal void InitBinaryReader()
		{
			//初始化二进制文件输入流
			this._baseIOBinaryReader = new BinaryReader(this._baseIOFileStream);
		}

		/// <summary>
		/// 初始化输出文件器
		/// </summary>
		/// <see cref="OpenOrCreateForWriteFile(bool)"/>
		/// <see cref="InitStreamReader"/>
		/// <see cref="InitBinaryReader"/>
		/// <see cref="InitBinaryWriter"/>
		internal void InitStreamWriter()
		{
			//初始化文件出入流
			if (_encoding != null)
				this._baseIOStreamWriter = new StreamWriter(this._baseIOFileStream, _encoding);
			else
				this._baseIOStreamWriter = new StreamWriter(this._baseIOFileStream);
		}

		/// <summary>
		/// 初始化二进制输出器
		/// </summary>
		/// <see cref="OpenOrCreateForWriteFile(bool)"/>
		/// <see cref="InitStreamReader"/>
		/// <see cref="InitStreamWriter()"/>
		/// <see cref="InitBinaryReader"/>		
		internal void InitBinaryWriter()
		{
			//初始化文件出入流
			this._baseIOBinaryWriter = new BinaryWriter(this._baseIOFileStream);
		}

		/// <summary>
		/// 关闭流文件输入流
		/// </summary>
		/// <remarks>
		/// 使用Stream的Reader读取文件的时候，在打开后应使用该函数关闭
		/// Reader和Writer不能同时打开，如果需要改变文件的打开方式，
		/// 应该首先关闭，然后再打开方式下打开文件
		/// </remarks>
		///<see cref="InitStreamReader"/>
		///<see cref="InitStreamWriter"/>
		internal void CloseStreamReader()
		{
			if (this._baseIOStreamReader != null)
			{
				// Closing a reader or writer also closes the shared FileStream, so the other
				// readers and writers on it stop working.
				this._baseIOStreamReader.Close();
				this._baseIOStreamReader = null;
			}
		}

		/// <summary>
		/// 关闭二进制读取器
		/// </summary>
		/// <remarks>
		/// 使用Binary的Reader读取文件的时候，在打开后应使用该函数关闭
		/// Reader和Writer不能同时打开，如果需要改变文件的打开方式，
		/// 应该首先关闭，然后再打开方式下打开文件
		/// </remarks>
		///<see cref="InitStreamReader"/>
		///<see cref="InitBinaryReader"/>
		///<see cref="InitStreamWriter"/>
		///<see cref="InitBinaryWriter"/>
		internal void CloseBinaryReader()
		{
			if (this._baseIOBinaryReader != null)
			{
				this._baseIOBinaryReader.Close();
				this._baseIOBinaryReader = null;
			}
		}

		/// <summary>
		/// 关闭文件流写入器
		/// </summary>
		/// <remarks>
		/// 使用Stream的Writer写入文件的时候，在打开后应使用该函数关闭
		/// Reader和Writer不能同时打开，如果需要改变文件的打开方式，
		/// 应该首先关闭，然后再打开方式下打开文件
		/// </remarks>
		///<see cref="CloseStreamReader"/>
		///<see cref="CloseBinaryReader"/>
		///<see cref="InitStreamWriter"/>
		///<see cref="InitBinaryWriter"/>
		internal void CloseStreamWriter()
		{
			if (this._baseIOStreamWriter != null)
			{
				this._baseIOStreamWriter.Close();
				this._baseIOStreamWriter = null;
			}
		}

		/// <summary>
		/// 关闭二进制文档写入器
		/// </summary>
		/// <remarks>
		/// 使用Binary的Writer写入文件的时候，在打开后应使用该函数关闭
		/// Reader和Writer不能同时打开，如果需要改变文件的打开方式，
		/// 应该首先关闭，然后再打开方式下打开文件
		/// </remarks>
		///<see cref="CloseStreamReader"/>
		///<see cref="CloseBinaryReader"/>
		///<see cref="InitStreamWriter"/>
		///<see cref="InitBinaryWriter"/>
		internal void CloseBinaryWriter()
		{
			if (this._baseIOBinaryWriter != null)
			{
				this._baseIOBinaryWriter.Close();
				this._baseIOBinaryWriter = null;
			}
		}

		/// <summary>
		/// 关闭输入/输出流所有正在使用的操作
		/// </summary>
		/// <example>
		///	objClass.Close();
		///</example>
		///<see cref="CloseStreamReader"/>
		///<see cref="CloseBinaryReader"/>
		///<see cref="CloseStreamWriter()"/>
		///<see cref="CloseBinaryWriter()"/>
		internal void Close()
		{
			// The first close already shuts the shared FileStream; the calls that follow only
			// dispose objects that wrap a closed stream.
			this.CloseStreamWriter();
			this.CloseBinaryWriter();
			this.CloseStreamReader();
			this.CloseBinaryReader();
			if (this._baseIOFileStream != null)
			{
				this._baseIOFileStream.Close();
				this._baseIOFileStream = null;
			}
		}
	}
}
