/*
 * Reads a dBase table from a stream. The constructor parses a 32-byte fixed header, then 32-byte
 * field descriptors up to a terminator byte, then skips any leftover header bytes so the shared
 * BinaryReader sits at the first record. ReadRecords then walks that same reader lazily, skips
 * deleted records and keeps each field's raw bytes. The bytes are turned into typed values only
 * when a DbfRecord is indexed. Because every record comes from the one stream position, records
 * can be read in a single forward pass only, and only until Dispose is called.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace C1.FlexMap
{
    class DbfReader : IDisposable
    {
        /// <summary>
        /// One encoding decodes the bytes of every Char, Float, Numeric and Date field when a
        /// record value is read.
        /// </summary>
        private readonly Encoding _encoding = Encoding.UTF8;
        private readonly BinaryReader _stream;
        private readonly DbfHeader _header;
        /// <summary>
        /// Set only by the file-name constructor, so a stream passed in by the caller is left open
        /// by Dispose.
        /// </summary>
        private readonly bool _closeStream;
        private bool _isDisposed;

        public int Version
        {
            // Keeps only the low three bits of the signature byte.
            get { return _header.Signature & 0x7; }
        }

        public int RecordsCount
        {
            get { return _header.RecordsCount; }
        }

        public IDbfField[] Fields
        {
            get { return _header.Fields; }
        }

        public DbfReader(string/*!*/ fileName)
            : this(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            // Assigned after the chained constructor has already read the header from the file it
            // opened.
            _closeStream = true;
        }

        public DbfReader(Stream/*!*/ inputStream)
        {
            _stream = new BinaryReader(inputStream);
            _header = ReadHeader(_stream);
            // Move from the end of the header to the start of records
            int unreadLength = _header.HeaderLength - (32 + 32 * _header.Fields.Length) - 1;
            // The fixed header is 32 bytes, each descriptor is 32 bytes and the terminator is 1
            // byte. For example, with 3 fields and HeaderLength 130, 130 - 128 - 1 = 1 byte is
            // skipped; a zero or negative result skips nothing.
            if (unreadLength > 0)
                _stream.ReadBytes(unreadLength);
        }

        /// <summary>
        /// Does not close the underlying stream unless this reader opened it; the flag makes later
        /// record reads throw.
        /// </summary>
        public void Dispose()
        {
            if (_closeStream)
                _stream.Close();
            _isDisposed = true;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "The method can not be property because it's not thread safe - it returns some kind of IEnumerator")]
        public IEnumerable<IDbfRecord> ReadRecords()
        {
            while (true)
            {
                if (_isDisposed)
                    throw new DbfException("Object is disposed");
                // A fresh array per record keeps earlier yielded records from sharing buffers with
                // later ones.
                var data = new byte[_header.Fields.Length][];
                try
                {
                    // Loops past deleted records until it reaches a valid record, the end marker,
                    // or an unknown flag byte, which is treated as a corrupt file.
                    while (true)
                    {
                        var flag = _stream.ReadByte();
                        if (flag == DbfConsts.ValidRecord)
                            break;
                        if (flag == DbfConsts.EndOfData)
                            yield break;
                        if (flag != DbfConsts.Deleted)
                            throw new DbfException("Invalid file format");
                        // The flag byte has already been consumed, so only RecordLength - 1 bytes
                        // remain in the deleted record.
                        _stream.ReadBytes(_header.RecordLength - 1);
                    }
                    // Each field's bytes are stored at its ordinal, in descriptor order, matching
                    // how GetValue indexes them later.
                    foreach (var field in _header.Fields)
                        data[field.Ordinal] = _stream.ReadBytes(field.Length);
                }
                catch (EndOfStreamException)
                {
                    // EndOfStreamException derives from IOException, so it must be caught first;
                    // running out of data ends enumeration quietly instead of raising
                    // DbfException.
                    yield break;
                }
                catch (IOException ex)
                {
                    throw new DbfException("Failed to read file", ex);
                }
                yield return new DbfRecord(this, data);
            }
        }

        static DbfHeader ReadHeader(BinaryReader/*!*/ dataInput)
        {
            var header = new DbfHeader();

            // The header fields below add up to 32 bytes: 1+1+1+1+4+2+2+2+1+1+4+4+4+1+1+2.
            header.Signature = dataInput.ReadByte(); // version number (Bit 0-2).	Bit 3 and 7 will be set if a memofile exists
            dataInput.ReadByte(); // last update year
            dataInput.ReadByte(); // last update month
            dataInput.ReadByte(); // last update day
            // Stored for RecordsCount only; ReadRecords stops on the end marker or the end of the
            // stream, not on this count.
            header.RecordsCount = dataInput.ReadInt32(); // number of records in file
            header.HeaderLength = dataInput.ReadInt16(); // number of bytes in header
            header.RecordLength = dataInput.ReadInt16(); // number of bytes in record
            dataInput.ReadInt16(); // not used
            dataInput.ReadByte(); // incomplete transaction
            dataInput.ReadByte(); // encryption flag (unused)
            dataInput.ReadInt32(); // free record thread (not supported)
            dataInput.ReadInt32(); // reserved for multi-user dBASE
            dataInput.ReadInt32();
            dataInput.ReadByte(); // production .mdx file flag
            dataInput.ReadByte(); // language driver ID
            dataInput.ReadInt16(); // not used

            var fields = new List<IDbfField>();
            var ordinal = 0;
            // Ordinals are assigned in descriptor order starting at 0; a null result from
            // ReadField means the terminator byte was reached.
            while (true)
            {
                var field = ReadField(dataInput, ordinal);
                if (field == null)
                    break;
                fields.Add(field);
                ordinal++;
            }
            header.Fields = fields.ToArray();
            return header;
        }

        internal static IDbfField ReadField(BinaryReader reader, int ordinal)
        {
            // The first byte is either the header terminator or the first byte of the field name.
            var first = reader.ReadByte();
            if (first == DbfConsts.EndOfField)
                return null;
            var buffer = new byte[11];
            buffer[0] = first;
            reader.Read(buffer, 1, 10);
            // The name ends at the first zero byte inside the 11-byte name area.
            var name = Encoding.ASCII.GetString(buffer, 0, Array.IndexOf(buffer, (byte)0));
            var type = (DbfType)reader.ReadByte();
            reader.ReadInt32(); // field data address        
            int length = reader.ReadByte(); // length of field in bytes
            var decimalCount = reader.ReadByte(); // number or decimal places
            // Stupid guess for character type, because Visual FoxPro supports Length > 255
            // But lowest byte has always 0 when Length > 255
            if (type == DbfType.Char)
                length += decimalCount << 8;

            // Together with the name (11), type (1), address (4), length (1), decimal count (1)
            // and work area (1), these 13 skipped bytes complete the 32-byte descriptor.
            reader.ReadBytes(13);
            reader.ReadByte(); //work area ID
            return new DbfField(ordinal, name, type, length);
        }

        /// <summary>
        /// Immutable descriptor shared by every record through the reader's Fields array.
        /// </summary>
        private class DbfField : IDbfField
        {
            public int Ordinal { get; private set; }
            public string Name { get; private set; }
            public DbfType Type { get; private set; }
            public int Length { get; private set; }

            public DbfField(int ordinal, string/*!*/ name, DbfType type, int length)
            {
                Ordinal = ordinal;
                Name = name;
                Type = type;
                Length = length;
            }
        }

        /// <summary>
        /// Holds one record's raw field bytes and decodes them again on every indexer call; the
        /// reader supplies the field metadata and the encoding.
        /// </summary>
        private class DbfRecord : IDbfRecord
        {
            private readonly DbfReader/*!*/ _reader;
            private readonly byte[][] _data;

            public DbfRecord(DbfReader/*!*/ reader, byte[][] data)
            {
                _reader = reader;
                _data = data;
            }

            public IEnumerable<IDbfField> Fields
            {
                get { return _reader.Fields; }
            }

            /// <summary>
            /// IConvertible values are formatted with the invariant culture, so a Float prints with
            /// a '.' decimal separator whatever the current culture; DBNull formats as an empty
            /// string.
            /// </summary>
            public string GetInvariantString(int ordinal)
            {
                object value = GetValue(ordinal);
                var value2 = value as IConvertible;
                return value2 == null ? value.ToString() : value2.ToString(CultureInfo.InvariantCulture);
            }

            public object this[int index]
            {
                get { return GetValue(index); }
            }

            public object this[string name]
            {
                get { return GetValue(GetOrdinal(name)); }
            }

            /// <summary>
            /// Chooses the conversion from the field's declared type. A Float or Numeric field that
            /// is blank, or whose trimmed text ends with the null marker, yields DBNull; for
            /// example, "   12.50" as Numeric yields 12.50m. Memo fields throw, and types with no
            /// case here yield DBNull.
            /// </summary>
            private object GetValue(int index)
            {
                switch (_reader.Fields[index].Type)
                {
                    case DbfType.Char:
                        // TrimEnd since dBase doesn't need exact stings, and merges fields when no space between them
                        return GetString(index).TrimEnd();
                    case DbfType.Float:
                        try
                        {
                            var str = GetString(index).Trim();
                            return str.Length == 0 || str[str.Length - 1] == DbfConsts.NumericDbNull ?
                                DBNull.Value : (object)double.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
                        }
                        catch (FormatException ex)
                        {
                            throw new DbfException("Invalid Float format", ex);
                        }
                    case DbfType.Numeric:
                        try
                        {
                            var str = GetString(index).Trim();
                            return str.Length == 0 || str[str.Length - 1] == DbfConsts.NumericDbNull ?
                                DBNull.Value : (object)decimal.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
                        }
                        catch (FormatException ex)
                        {
                            throw new DbfException("Invalid Numeric format", ex);
                        }
                    case DbfType.Logical:
                        // The Logical value is the first byte only; the codes listed in the two
                        // switches give true, the null marker gives DBNull and any other byte
                        // gives false.
                        var c = _data[index][0];
                        switch (c)
                        {
                            case 0x59:
                            case 0x79:
                                return true;
                        }
                        switch (c)
                        {
                            case 0x54:
                            case 0x74:
                                return true;
                        }
                        return c == DbfConsts.BoolDbNull ? DBNull.Value : (object)false;
                    case DbfType.Date:
                        try
                        {
                            // A date must be exactly eight characters: four year digits, then two
                            // month digits, then two day digits. Blank text gives DBNull, and an
                            // impossible month or day surfaces as ArgumentOutOfRangeException,
                            // which is wrapped below.
                            var str = GetString(index).Trim();
                            if (str == string.Empty)
                                return DBNull.Value;
                            if (str.Length != 8)
                                throw new DbfException("Invalid Date format");
                            var year = int.Parse(str.Substring(0, 4));
                            var month = int.Parse(str.Substring(4, 2));
                            var day = int.Parse(str.Substring(6, 2));
                            return new DateTime(year, month, day);
                        }
                        catch (FormatException ex)
                        {
                            throw new DbfException("Invalid Date format", ex);
                        }
                        catch (ArgumentOutOfRangeException ex)
                        {
                            throw new DbfException("Invalid Date format", ex);
                        }
                    case DbfType.Memo:
                        throw new DbfException("Memo type is not supported");
                    default:
                        return DBNull.Value;
                }
            }

            /// <summary>
            /// Does a linear, case-insensitive search and returns the first field whose name
            /// matches; an unknown name throws DbfException rather than returning a sentinel.
            /// </summary>
            private int GetOrdinal(string/*!*/ name)
            {
                if (name == null)
                    throw new ArgumentNullException("name");
                var field = _reader.Fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.InvariantCultureIgnoreCase));
                if (field == null)
                    throw new DbfException("Field not found: " + name);
                return field.Ordinal;
            }

            private string GetString(int index)
            {
                return _reader._encoding.GetString(_data[index]);
            }

        }

        /// <summary>
        /// Byte markers for the record flag and the descriptor terminator, plus the null markers
        /// checked in Logical and numeric field text.
        /// </summary>
        private static class DbfConsts
        {
            public const byte ValidRecord = 0x20;
            public const byte Deleted = 0x2A;
            public const byte EndOfData = 0x1A;
            public const byte EndOfField = 0x0D;
            public const byte BoolDbNull = 0x3F;
            public const char NumericDbNull = '?';
        }

        /// <summary>
        /// A mutable struct filled in by ReadHeader and then kept as the reader's readonly header.
        /// </summary>
        private struct DbfHeader
        {
            public byte Signature;
            public short HeaderLength;
            public int RecordsCount;
            public short RecordLength;
            public IDbfField[] Fields;
        }
    }
}
