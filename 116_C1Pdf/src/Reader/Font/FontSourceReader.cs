/*
 * Reads font data as a cursor over a byte array: every getter reads at the current offset and
 * moves it forward, and callers seek by setting Offset. Multi-byte integers are stored big-endian
 * in font files. GetData reverses them into the order BitConverter reads on a little-endian
 * machine. It also decodes CFF offsets of one to four bytes and the CFF operand encodings,
 * including real numbers packed in nibbles.
 */
using System;
using System.Text;
using C1.Pdf.Reader.Parser;

namespace C1.Pdf.Reader.Font
{
    internal class FontSourceReader
    {
        #region ** field
        /// <summary>
        /// May be null; IsEnd then reports true and CurrentData throws.
        /// </summary>
        private byte[] _data;
        /// <summary>
        /// The single cursor shared by every read and seek, so reading one table moves the position
        /// for all others.
        /// </summary>
        private long _pos;
        #endregion

        #region ** property

        /// <summary>
        /// The setter does no range check; table parsers seek here before reading.
        /// </summary>
        public long Offset
        {
            get
            {
                return _pos;
            }
            set
            {
                _pos = value;
            }
        }
                
        /// <summary>
        /// Peeks at the byte under the cursor without moving it.
        /// </summary>
        public byte CurrentData
        {
            get
            {
                if (_data == null)
                {
                    throw new Exception("has no data");
                }
                return _data[this.Offset];
            }
        }

        public bool IsEnd
        {
            get
            {
                if (_data == null)
                {
                    return true;
                }
                else
                {
                    return this.Offset >= _data.Length;
                }
            }
        }
        #endregion

        #region ** external functions

        public byte[] GetByteArray(int length)
        {
            // The subtraction is done in long so that a large length cannot overflow; for example,
            // 10 bytes of data at position 7 with a length of 4 throws, because 7 > 6.
            if (length < 0 || _data == null || _pos < 0 || _pos > _data.Length - (long)length)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            byte[] temp = new byte[length];

            Array.Copy(_data, _pos, temp, 0, length);
            _pos = _pos + length;

            return temp;
        }
        #endregion

        #region ** ctor
        public FontSourceReader(byte[] data)
        {
            _data = data;
        }
        #endregion

        #region ** private function

        /// <summary>
        /// When a buffer is passed in, its first len slots are filled and any slots beyond them
        /// keep their values.
        /// </summary>
        private byte[] GetData(int len, byte[] data = null)
        {
            byte[] temp = new byte[len];

            if (data != null)
            {
                temp = data;
            }

            // Filling from the last index backward turns the big-endian bytes into the order
            // BitConverter expects; for example, bytes 01 02 read as a ushort give 0x0102 = 258.
            for (int i = len - 1; i >= 0; i--)
            {
                // At end of data the loop stops and the bytes not yet filled stay zero instead of
                // throwing.
                if (IsEnd)
                {
                    break;
                }
                temp[i] = _data[(int)_pos++];
            }

            return temp;
        }

        #endregion

        #region ** read data

        #region Primitive Datatypes

        /// <summary>
        /// A single byte is widened to a char, with no text decoding.
        /// </summary>
        public char GetChar()
        {
            return (char)_data[(int)_pos++];
        }

        /// <summary>
        /// 1byte
        /// </summary>
        public byte GetByte()
        {
            return _data[_pos++];
        }

        /// <summary>
        /// 2 byte
        /// </summary>
        public ushort GetUShort()
        {
            byte[] temp = GetData(2);
            return BitConverter.ToUInt16(temp, 0);
        }

        /// <summary>
        /// 2 byte
        /// </summary>
        public short GetShort()
        {
            byte[] temp = GetData(2);
            return BitConverter.ToInt16(temp, 0);
        }

        /// <summary>
        /// 4 byte
        /// </summary>
        public uint GetULong()
        {
            byte[] temp = GetData(4);
            return BitConverter.ToUInt32(temp, 0);
        }

        /// <summary>
        /// 4 byte
        /// </summary>
        public int GetLong()
        {
            byte[] temp = GetData(4);
            return BitConverter.ToInt32(temp, 0);
        }

        public long GetDateTime()
        {
            byte[] temp = GetData(8);
            return BitConverter.ToInt64(temp, 0);
        }

        public float GetFixed()
        {
            // The signed 16-bit whole part is read first, then the unsigned 16-bit fraction over
            // 65536; for example, 0001 8000 gives 1.5.
            return GetShort() + (GetUShort() / 65536f);
        }
        public float GetFloat()
        {
            // This is a 2.14 value: 0x4000 (16384) gives 1.0 and 0xC000 gives -1.0.
            return GetShort() / (float)(1<<14);
        }

        public string GetString()
        {
            // A one-byte length prefix limits the string to 255 bytes.
            byte length = GetByte();
            byte[] temp = new byte[length];

            for (int i = 0; i < length; i++)
            {
                temp[i] = GetByte();
            }

            return Encoding.UTF8.GetString(temp, 0, length);
        }
        #endregion

        #region CFF Datatypes

        /// <summary>
        /// 1 byte
        /// </summary>
        public byte GetCard8()
        {
            return GetByte();
        }

        /// <summary>
        /// 2 byte
        /// </summary>
        public ushort GetCard16()
        {
            return GetUShort();
        }

        /// <summary>
        /// offsetSize is the CFF OffSize: the number of bytes in each big-endian offset.
        /// </summary>
        public uint GetOffset(byte offsetSize)
        {
            switch (offsetSize)
            {
                case 1:
                    return this.GetByte();
                case 2:
                    return this.GetUShort();
                case 3:
                    // The four-byte buffer gets the three bytes reversed in slots 2, 1 and 0, and
                    // slot 3 stays zero; bytes 01 02 03 give 0x010203 = 66051.
                    byte[] temp = new byte[4];
                    temp = GetData(3, temp);
                    return BitConverter.ToUInt32(temp, 0);
                case 4:
                    return this.GetULong();
            }
            // Sizes other than 1 to 4 are rejected.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 1 byte
        /// </summary>
        public byte GetOffSize()
        {
            return GetByte();
        }

        /// <summary>
        /// value of 391 is also valid. For that reason an unsigned 16-bit integer SID is used instead.
        /// </summary>
        public ushort GetSID()
        {
            return GetUShort();
        }

        public string GetString(int length)
        {
            var temp = GetByteArray(length);
            return Encoding.UTF8.GetString(temp, 0, temp.Length);
        }

        /// <summary>
        /// b0 is the operand's first byte, already consumed by the caller. The method reads any
        /// further bytes and returns a boxed short, int, sbyte or double, so callers must handle
        /// each type. The real-number form is decoded only when IsDic is true.
        /// </summary>
        public object GetOperand(byte b0, bool? IsDic = null)
        {
            if (b0 == 28)
            {
                byte b1 = GetByte();
                byte b2 = GetByte();
                // The two bytes are swapped so that BitConverter reads the big-endian value; 01 00
                // gives 256.
                return BitConverter.ToInt16(new byte[] { b2, b1 }, 0);
            }
            else if (b0 == 29)
            {
                byte b1 = GetByte();
                byte b2 = GetByte();
                byte b3 = GetByte();
                byte b4 = GetByte();
                return BitConverter.ToInt32(new byte[] { b4, b3, b2, b1 }, 0);
            }
            else if ((b0 == 30) && IsDic != null && IsDic.Value)
            {
                // Each byte holds two nibbles. Digits 0 to 9 map to characters, and the others map
                // to a point, an exponent, a minus sign or nothing. Nibble 15 ends the number.
                bool hasEnd = false;
                var sb = new StringBuilder();
                do
                {
                    byte a1 = GetByte();
                    byte[] bits = BitParser.ToBits(a1);
                    byte b = BitParser.ToByte(bits, 4, 4);
                    // The terminator can sit in either nibble; after it is found, no more bytes
                    // are consumed.
                    if (b == 15)
                    {
                        hasEnd = true;
                        break;
                    }
                    sb.Append(ConvertBitToString(b));
                    byte b2 = BitParser.ToByte(bits, 0, 4);
                    if (b2 == 15)
                    {
                        hasEnd = true;
                        break;
                    }
                    sb.Append(ConvertBitToString(b2));
                }
                while (!hasEnd);

                // The assembled text, for example "-2.25" or "1E-3", is parsed as a double.
                return Util.ParseDouble(sb.ToString());
            }
            else if (32 <= b0 && b0 <= 246)
            {
                // One-byte form: 139 gives 0, 32 gives -107 and 246 gives 107.
                return (sbyte)(b0 - 139);
            }
            else if (247 <= b0 && b0 <= 250)
            {
                byte b1 = GetByte();
                // b0 = 247 with b1 = 0 gives 108; b0 = 250 with b1 = 255 gives 1131.
                return (short)((b0 - 247) * 256 + b1 + 108);
            }
            else if (251 <= b0 && b0 <= 254)
            {
                byte b1 = GetByte();
                // b0 = 251 with b1 = 0 gives -108; b0 = 254 with b1 = 255 gives -1131.
                return (short)(-(b0 - 251) * 256 - b1 - 108);
            }
            else if (b0 == 255)
            {
                byte b1 = GetByte();
                byte b2 = GetByte();
                byte b3 = GetByte();
                byte b4 = GetByte();

                // The first two bytes form the signed whole part and the last two the fraction
                // over 65536; FF FF 80 00 gives -1 + 0.5 = -0.5.
                int molecular = (b1 << 8) | b2;
                int den = (b3 << 8) | b4;

                return (short)molecular + den / 65536.0;
            }
            // Bytes that begin no operand form this method decodes, and a 30 byte outside a
            // dictionary, give null.
            return null;
        }
    
        /// <summary>
        /// Maps one real-number nibble to its text; 15 never reaches here because the caller stops
        /// on it.
        /// </summary>
        private string ConvertBitToString(byte a1)
        {
            if (a1 == 0) { return "0"; }
            if (a1 == 1) { return "1"; }
            if (a1 == 2) { return "2"; }
            if (a1 == 3) { return "3"; }
            if (a1 == 4) { return "4"; }
            if (a1 == 5) { return "5"; }
            if (a1 == 6) { return "6"; }
            if (a1 == 7) { return "7"; }
            if (a1 == 8) { return "8"; }
            if (a1 == 9) { return "9"; }
            if (a1 == 10) { return "."; }
            if (a1 == 11) { return "E"; }
            if (a1 == 12) { return "E-"; }
            // Nibble 13 adds nothing to the text.
            if (a1 == 13) { return ""; }
            if (a1 == 14) { return "-"; }

            return null;
        }

        internal void ReadCFFTable(OpenType.CFF table)
        {
            // Seeks to the table's start before it parses, so the cursor's earlier position does
            // not matter.
            this.Offset = table.StartOffset;
            table.Parser(this);
        }

        #endregion

        #endregion
    }
}
