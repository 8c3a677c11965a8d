/*
 * Parses the records of an RPL report stream. Every record derives from RplRec, whose ReadRec
 * wraps the type-specific Read with optional indented logging. Value records each read one
 * primitive, string, color, size, enum or byte block from the RplReader. Container records loop
 * over child records and look up each type byte in a static RecTable, which maps it to a factory
 * and a default value, until a finish byte ends the list. Callers then pull typed values out of a
 * container's Children, falling back to the table default or to a supplied default when a child is
 * absent.
 */
#region ** using
using System;
using System.Collections.Generic;
using System.Globalization;

using System.Windows;
using System.Windows.Media;
using BELVIVAN.Core;
#endregion ** using

namespace BELVIVAN.Ssrs.RplReader.Recs
{
	#region ** RecTable

	/// <summary>
	/// One row of a RecTable: how to create the record for one child type byte, and the value
	/// GetValue&lt;T&gt; returns when that child is absent.
	/// </summary>
	public class RecTableItem
	{
		/// <summary>
		/// Called by ReadChildren to create a fresh record for each occurrence of the type byte in
		/// the stream.
		/// </summary>
		public CreateRplRec CreateMethod;
		
		/// <summary>
		/// Returned by GetValue&lt;T&gt;(byte) through an unboxing cast, so its boxed type must be
		/// exactly T. The (byte)0 default for ConsumeContainerWhiteSpace works with
		/// GetValue&lt;byte&gt;, but GetValue&lt;int&gt; on it would throw InvalidCastException.
		/// </summary>
		public object DefaultValue;
	}

	/// <summary>
	/// Таблица типов дочерних структур. ReportElementType -> RecType
	/// </summary>
	public class RecTable : Dictionary<byte, RecTableItem>
	{
		#region ** public methods
		/// <summary>
		/// Copies every row of another table into this one, sharing the same RecTableItem objects.
		/// A type byte that is already present makes Dictionary.Add throw ArgumentException.
		/// </summary>
		public void Add(RecTable table)
		{
			foreach (var pair in table)
			{
				Add(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// Supports the collection-initializer form {type, factory, default} used by the static
		/// tables, and returns the new row.
		/// </summary>
		public RecTableItem Add(byte recType, CreateRplRec createMethod, object defaultValue)
		{
			var row = new RecTableItem {CreateMethod = createMethod, DefaultValue = defaultValue};
			Add(recType, row);
			return row;
		}
		#endregion ** public methods
	}
	#endregion ** RecTable
	#region ** RplRecs
	/// <summary>
	/// Список контейнера
	/// </summary>
	public class RplRecs : List<RplRec>
	{
		#region ** public methods
		/// <summary>
		/// Linear scan in read order that returns the first child with the given type, or null when
		/// none matches. If a container holds the same type twice, the GetValue methods only see
		/// the earlier one.
		/// </summary>
		public RplRec FindByRecType(byte recType)
		{
			foreach (var rec in this)
			{
				if (rec.RecType == recType)
					return rec;
			}

			return null;
		}
		#endregion ** public methods
	}
	#endregion ** RplRecs

	/// <summary>
	/// Базовая структура RPL-отчета
	/// </summary>
	public abstract class RplRec
	{
		#region ** constants
		public const byte c_Line = 8;
		public const byte c_Image = 9;
		public const byte c_Chart = 11;
		public const byte c_Map = 21;
		public const byte c_GaugePanel = 14;
		public const byte c_Rectangle = 10;
		public const byte c_SubReport = 12;
		public const byte c_RichTextBox = 7;
		public const byte c_Tablix = 13;
		public const byte c_Measurements = 16;

		// Collection of report items
		public static readonly byte[] c_ReportItems = new byte[] { 
			c_Line, 
			c_Image,
			c_Chart, 
			c_Map,
			c_GaugePanel,
			c_Rectangle,
			c_SubReport,
			c_SubReport,
			c_RichTextBox,
			c_Tablix
		};
		#endregion ** constants
		#region ** fields
		/// <summary>
		/// Type byte this record was read under. ReadChildren sets it before ReadRec so the log
		/// lines and FindByRecType see it. Records read directly, such as the Version at the stream
		/// head, keep 0.
		/// </summary>
		public byte RecType;
		#endregion ** fields
		#region ** Parsing routines

		/// <summary>
		/// Reads this record's payload; the type byte has already been consumed by the caller.
		/// </summary>
		protected abstract void Read(RplReader rr);

		/// <summary>
		/// Чтение дочерних структур. 
		/// </summary>
		/// <param name="rr">ридер</param>
		/// <param name="children">Результирующий список</param>
		/// <param name="table">Таблица типов</param>
		/// <param name="finishCode">Код окончания</param>
		protected static void ReadChildren(RplReader rr, RplRecs children, RecTable table, byte finishCode)
		{
			RecTableItem rtai;
			// Stops at the finish byte or at end of stream. Reaching Eof first ends the list
			// without an error.
			while (!rr.Eof)
			{
				// 1) Читаем тип дочерней структуры выходим если прочли код окончания
				var childRecType = rr.ReadByte();

				if (childRecType == finishCode)
				{
					break;
				}

				// 2) Ищем соответствующий тип таблице. Если не нашли - возбуждаем исключение.
				if (!table.TryGetValue(childRecType, out rtai))
				{
					// Any type byte missing from the table aborts the whole parse, with that byte
					// in the message.
					throw new RplParsingException(Strings.RplReaderInvalidChildRecord, childRecType);
				}

				// 3) Создаем структуру и читаем ее
				var rec = rtai.CreateMethod();
				// Set before ReadRec so the READING log line shows the type.
				rec.RecType = childRecType;
				rec.ReadRec(rr);

				// 4) Добавляем структуру в коллекцию потомков
				children.Add(rec);
			}

		}

		/// <summary>
		/// Чтение дочерней структуры
		/// </summary>
		/// <param name="rr">Ридер</param>
		public void ReadRec(RplReader rr)
		{
			// Logging is optional. When a log is present, each nesting level raises the indent by
			// two, and the closing line prints the parsed value through ToString.
			if (rr.Log != null)
			{
				rr.Log.Log("READING: 0x{0:X2} {1}", RecType, GetType().Name);

				rr.Log.Indent += 2;
			}

			Read(rr);

			if (rr.Log != null)
			{
				rr.Log.Indent -= 2;
				rr.Log.Log("READED : 0x{0:X2} {1} Value = {2}", RecType, GetType().Name, ToString());
			}
		}
		#endregion
	}

	/// <summary>
	/// RPL-структура, хранящая в себе значение
	/// </summary>
	/// <typeparam name="T">Тип хранимого значения</typeparam>
	public abstract class RplValueRec<T> : RplRec
	{
		public T Value;
		/// <summary>
		/// Used by the READED log line in ReadRec.
		/// </summary>
		public override string ToString()
		{
			return Value.ToString();
		}

	}


	/// <summary>
	/// RPL-структура, которая может содержать вложенные структуры
	/// </summary>
	public abstract class RplContainerRec : RplRec
	{
		#region ** fields
		/// <summary>
		/// Filled in stream order by Read. It is created up front so lookups on a record that had
		/// no children simply miss.
		/// </summary>
		public RplRecs Children = new RplRecs();
		#endregion ** fields

		#region ** Parsing routines



		/// <summary>
		/// Child types this container accepts, with their defaults. The subclasses shown return a
		/// static table shared by all their instances.
		/// </summary>
		protected abstract RecTable Table { get; }

		/// <summary>
		/// Byte that ends the child list; 0xFF unless a subclass overrides it.
		/// </summary>
		protected virtual byte FinishCode
		{
			get { return 0xFF; }
		}


		protected override void Read(RplReader rr)
		{
			ReadChildren(rr, Children, Table, FinishCode);
		}

		/// <summary>
		/// A present child of matching type gives true and its value. An absent child gives false
		/// and default(T), ignoring the table default. A present child holding another value type
		/// throws.
		/// </summary>
		public  bool TryGetValue<T>(byte childRecType, out T value)
		{
			value = default(T);

			var rpl = Children.FindByRecType(childRecType);

			if (rpl == null)
			{
				return false;
			}


			var srpl = rpl as RplValueRec<T>;

			if (srpl == null)
			{
				throw new RplParsingException(Strings.RplReaderValueNotExists, typeof(T).Name, childRecType, GetType().Name);
			}

			value = srpl.Value;

			return true;
		}


		/// <summary>
		/// An absent child returns the table default for that type byte. A type byte the table does
		/// not know, or a child whose value type is not T, throws RplParsingException.
		/// </summary>
		public T GetValue<T>(byte childRecType)
		{
			var rpl = Children.FindByRecType(childRecType);

			RplValueRec<T> srpl;

			if (rpl == null)
			{
				RecTableItem rtai;

				if (!Table.TryGetValue(childRecType, out rtai))
				{
					throw new RplParsingException(Strings.RplReaderValueNotExists, typeof(T).Name, childRecType, GetType().Name);
				}

				return (T)rtai.DefaultValue;
			}


			srpl = rpl as RplValueRec<T>;

			if (srpl == null)
			{
				throw new RplParsingException(Strings.RplReaderValueNotExists, typeof(T).Name, childRecType, GetType().Name);
			}

			return srpl.Value;
		}

		/// <summary>
		/// Like GetValue&lt;T&gt;(byte), except that an absent child yields defValue instead of the
		/// table default.
		/// </summary>
		public T GetValue<T>(byte childRecType, T defValue)
		{
			var rpl = Children.FindByRecType(childRecType);

			if (rpl == null)
			{
				return defValue;
			}


			var srpl = rpl as RplValueRec<T>;

			if (srpl == null)
			{
				throw new RplParsingException(Strings.RplReaderValueNotExists, typeof(T).Name, childRecType, GetType().Name);
			}

			return srpl.Value;
		}

		/// <summary>
		/// Looks in rcr1 first, then rcr2, then falls back to defValue; either container may be
		/// null. Table defaults are not consulted, so a value missing from both containers always
		/// yields defValue.
		/// </summary>
		public static T GetValue<T>(RplContainerRec rcr1, RplContainerRec rcr2, byte childRecType, T defValue)
		{
			T val;

			if (rcr1 != null && rcr1.TryGetValue(childRecType, out val))
				return val;

			if (rcr2 != null && rcr2.TryGetValue(childRecType, out val))
				return val;

			return defValue;
		}

		#endregion
	}




	#region *** Version Rec

	/// <summary>
	/// Fixed six-byte record: a major byte, a minor byte and an Int32 build.
	/// </summary>
	public class Version : RplRec
	{
		public byte MajorVersion;
		public byte MinorVersion;
		public int Build;

		protected override void Read(RplReader rr)
		{
			// 1 + 1 + 4 bytes must remain before anything is read.
			rr.CheckSize(6);

			MajorVersion = rr.ReadByte();
			MinorVersion = rr.ReadByte();
			Build = rr.ReadInt32();
		}


		/// <summary>
		/// Produces a three-part version; for example 10, 3, 0 gives 10.3.0, which RplReader
		/// compares with its supported versions.
		/// </summary>
		public System.Version ToVersion()
		{
			return new System.Version(MajorVersion, MinorVersion, Build);
		}
	}
	#endregion

	#region *** StringRec

	public class StringRec : RplValueRec<string>
	{
		protected override void Read(RplReader rr)
		{
			Value = rr.ReadString();
		}
	}
	#endregion

	#region *** DateTimeRec

	public class DateTimeRec : RplValueRec<DateTime>
	{
		protected override void Read(RplReader rr)
		{
			Value = rr.ReadDateTime();
		}
	}
	#endregion

	#region *** Int64Rec
	public class Int64Rec : RplValueRec<Int64>
	{
		protected override void Read(RplReader rr)
		{
			Value = rr.ReadInt64();
		}
	}
	#endregion

	#region *** Int32Rec
	public class Int32Rec : RplValueRec<Int32>
	{
		protected override void Read(RplReader rr)
		{
			Value = rr.ReadInt32();
		}
	}
	#endregion

	#region *** ByteRec
	public class ByteRec : RplValueRec<byte>
	{
		protected override void Read(RplReader rr)
		{
			Value = rr.ReadByte();
		}
	}
	#endregion

	#region *** FloatRec
	public class FloatRec : RplValueRec<float>
	{
		protected override void Read(RplReader rr)
		{
			Value = rr.ReadFloat();
		}
	}
	#endregion

	#region *** ColorRec
	public class ColorRec : RplValueRec<Color>
	{
		protected override void Read(RplReader rr)
		{
			// Null and empty strings both give transparent.
			var strColor = rr.ReadString();

			if (string.IsNullOrEmpty(strColor))
			{
				Value = ColorEx.Transparent;
				return;
			}

			var color = new Color();

			// In hex form, #RRGGBB is opaque and #AARRGGBB puts alpha first: #80FF0000 gives alpha
			// 0x80, red 0xFF, and green and blue 0. Any other length, or a pair that is not hex,
			// yields transparent rather than an error.
			if (strColor.StartsWith("#"))
			{
				if (strColor.Length == 7)
				{
					byte r, g, b;
					if (byte.TryParse(strColor.Substring(1, 2),
										NumberStyles.HexNumber,
										CultureInfo.InvariantCulture,
										out r) &&
						byte.TryParse(strColor.Substring(3, 2),
										NumberStyles.HexNumber,
										CultureInfo.InvariantCulture,
										out g) &&
						byte.TryParse(strColor.Substring(5, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
					{
						Value = ColorEx.FromRgb(r, g, b);
					}
					else
					{
						Value = ColorEx.Transparent;
					}

				}
				else if (strColor.Length == 9)
				{
					byte a, r, g, b;

					if (byte.TryParse(strColor.Substring(1, 2),
										NumberStyles.HexNumber,
										CultureInfo.InvariantCulture,
										out a) &&
						byte.TryParse(strColor.Substring(3, 2),
										NumberStyles.HexNumber,
										CultureInfo.InvariantCulture,
										out r) &&
						byte.TryParse(strColor.Substring(5, 2),
										NumberStyles.HexNumber,
										CultureInfo.InvariantCulture,
										out g) &&
						byte.TryParse(strColor.Substring(7, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
					{
						Value = ColorEx.FromArgb(a, r, g, b);
					}
					else
					{
						Value = ColorEx.Transparent;
					}
				}
				else
				{
					Value = ColorEx.Transparent;
				}
			}
			else
			{

				// Any other string is looked up as a color name; unknown names also fall back to
				// transparent.
				if (!ColorEx.TryGetColorByName(strColor, ref color))
				{
					Value = ColorEx.Transparent;
					return;
				}

				Value = color;
			}
		}
	}
	#endregion


	#region *** EnumRec<T>
	public class EnumRec<T> : RplValueRec<T> where T : struct
	{
		protected override void Read(RplReader rr)
		{
			// Only byte-backed enums (one byte) and int-backed enums (four bytes) can be read;
			// other underlying types throw NotSupportedException.
			var baseType = Enum.GetUnderlyingType(typeof (T));

			if (baseType == typeof (byte))
			{
				// Boxing through object is needed because a byte cannot be cast to a generic T
				// directly. The unboxing succeeds because the boxed byte matches the enum's
				// underlying type.
				Value = (T)(object)rr.ReadByte();
			}
			else if (baseType == typeof(int))
			{
				Value = (T)(object)rr.ReadInt32();
			}
			else
			{
				throw new NotSupportedException();
			}
		}
	}
	#endregion EnumRec

	#region *** BytesRec
	public class BytesRec : RplValueRec<byte[]>
	{
		protected override void Read(RplReader rr)
		{
			// An Int32 length prefix, followed by that many bytes.
			var size = rr.ReadInt32();
			if (size < 0)
			{
				throw new RplParsingException();
			}
			// The length is checked against the remaining stream length, so an oversized value
			// fails here before any bytes are read.
			rr.CheckSize(size);
			Value = rr.ReadBytes(size);
		}
	}
	#endregion


	#region *** ReportProperties
	/// <summary>
	/// Свойства отчета
	/// </summary>
	public class ReportProperties : RplContainerRec
	{
		#region *** constants

		public const int c_Description = 9;
		public const int c_Location = 10;
		public const int c_Language = 11;
		public const int c_ExecutionTime = 12;
		public const int c_Author = 13;
		public const int c_AutoRefresh = 14;
		public const int c_ReportName = 15;
		public const int c_ConsumeContainerWhiteSpace = 50;

		#endregion ** constants
		/// <summary>
		/// Built once in the static constructor. Absent string properties default to null and the
		/// execution time to DateTime.MinValue.
		/// </summary>
		private static readonly RecTable ChildTable;
		static ReportProperties()
		{
			ChildTable = new RecTable { 
				{c_Description, () => new StringRec(), null },
				{c_Location, () => new StringRec(), null },
				{c_Language, () => new StringRec(), null },
				{c_ExecutionTime, () => new DateTimeRec(), DateTime.MinValue },
				{c_Author, () => new StringRec(), null },
				{c_AutoRefresh, () => new Int32Rec(), 0 },
				{c_ReportName, () => new StringRec(), null },
				{c_ConsumeContainerWhiteSpace, () => new ByteRec(), (byte)0 }
			
			};
		}

		protected override RecTable Table
		{
			get { return ChildTable; }
		}

	}
	#endregion ReportProperties

	#region *** OffsetsArrayElement
	public class OffsetsArrayElement : RplRec
	{
		#region  ** fields

		public long ReportState;
		public int Count;
		public long[] OffsetsPageContent;

		#endregion ** fields

		#region ** Parsing routine

		/// <summary>
		/// Layout: an Int64 report state, an Int32 count, then count Int64 page offsets.
		/// </summary>
		protected override void Read(RplReader rr)
		{
			ReportState = rr.ReadInt64();
			Count = rr.ReadInt32();
			// The upper bound keeps Count * 8 within int: int.MaxValue / 8 is 268435455, and
			// 268435455 * 8 = 2147483640.
			if (Count < 0 || Count > int.MaxValue / sizeof(long))
			{
				throw new RplParsingException();
			}
			rr.CheckSize(Count * sizeof(long));
			OffsetsPageContent = new long[Count];

			for (int i = 0; i < Count; i++)
			{
				OffsetsPageContent[i] = rr.ReadInt64();
			}
		}
		#endregion

	}
	#endregion OffsetsArrayElement

	#region ** RplSize
	/// <summary>
	/// Immutable pair of a number and a unit, parsed from strings such as 12pt.
	/// </summary>
	public struct RplSize
	{
		public static readonly RplSize Empty = new RplSize(0, RplSizeType.pt);
		public static readonly RplSize Def_1pt = new RplSize(1, RplSizeType.pt);
		public static readonly RplSize Def_FontSize = new RplSize(12, RplSizeType.pt);

		private float _value;
		private RplSizeType _type;

		/// <summary>
		/// Constructs RplSize structure
		/// </summary>
		/// <param name="value">Значение размера</param>
		/// <param name="type">Единицы измерения</param>
		public RplSize(float value, RplSizeType type)
		{
			_value = value;
			_type = type;
		}

		#region ** Properties

		public float Value
		{
			get { return _value; }
		}

		public RplSizeType Type
		{
			get { return _type; }
		}
		#endregion


		/// <summary>
		/// Ignores the unit, so 0mm and 0pt are both zero.
		/// </summary>
		public bool IsZero()
		{
			return _value == 0;
		}



		/// <summary>
		/// Parses the string representation of RplSize to its Size equivalent. 
		/// A return value indicates whether the conversion succeeded or failed.
		/// </summary>
		/// <param name="s">String representation of RplSize.</param>
		/// <param name="value">Конвертированное значение.</param>
		/// <returns>True - если конвертация успешная.</returns>
		public static bool TryParse(string s, out RplSize value)
		{

			// Value starts as Empty, so every false return leaves 0pt.
			value = Empty;

			if (string.IsNullOrEmpty(s))
			{
				return false;
			}

			int i;

			// Splits at the first character that is not a digit, '.' or ','. For example, "12.5
			// mm" splits at index 4 into 12.5 and " mm", which is trimmed to "mm". A leading sign
			// or space stops the scan at 0, so the empty prefix fails to parse.
			for (i = 0; i < s.Length; i++)
			{
				if (char.IsDigit(s, i) || s[i] == '.' || s[i] == ',')
				{
					continue;
				}

				break;
			}


			// A number without a unit, such as "12", is rejected.
			if (i >= s.Length)
			{
				return false;
			}

			if (!float.TryParse(s.Substring(0, i), NumberStyles.Any, CultureInfo.InvariantCulture, out value._value))
			{
				return false;
			}


			var strType = s.Substring(i).Trim();

			// The matching index is cast to RplSizeType, so s_Names must stay in the enum's
			// numeric order; ToString relies on the same mapping. The match ignores case, so "PT"
			// is accepted.
			for (i = 0; i < s_Names.Length; i++)
			{
				if (string.Compare(s_Names[i], strType, StringComparison.CurrentCultureIgnoreCase) == 0)
				{
					value._type = (RplSizeType)i;
					return true;
				}
			}


			return false;


		}


		static readonly string[] s_Names = new[] { "pt", "pc", "in", "mm", "cm" };

		/// <summary>
		/// The invariant culture keeps the decimal point, so 12.5 millimetres prints as 12.5mm,
		/// which TryParse reads back.
		/// </summary>
		public override string ToString()
		{
			return _value.ToString(CultureInfo.InvariantCulture) + s_Names[(int)_type];

		}

	} 
	#endregion ** RplSize

	#region ** RplSizeRec
	public class RplSizeRec : RplValueRec<RplSize>
	{
		protected override void Read(RplReader rr)
		{
			var strSize = rr.ReadString();

			// A size string that cannot be parsed aborts with the string in the message.
			if (!RplSize.TryParse(strSize, out Value))
			{
				throw new RplParsingException(Strings.RplReaderInvalidRplSize, strSize);
			}
		}


	}
	#endregion ** RplSizeRec

	#region ** ImageConsolidationOffsets
	public class ImageConsolidationOffsetsRec : RplValueRec<Rect>
	{
		protected override void Read(RplReader rr)
		{
			// Four Int32 values in x, y, width, height order. WPF's Rect constructor throws
			// ArgumentException for a negative width or height.
			var x = rr.ReadInt32();
			var y = rr.ReadInt32();
			var w = rr.ReadInt32();
			var h = rr.ReadInt32();
			Value = new Rect(x, y, w, h);
		}
	} 
	#endregion

	#region ** InlineSharedImageData
	/// <summary>
	/// Базовый класс: свойства встроенной или разделяемой картинки
	/// </summary>
	public partial class InlineSharedImageDataProperties : RplContainerRec
	{

		#region ** constants
		public const byte c_ImageMimeType = 0;
		public const byte c_ImageName = 1;
		public const byte c_ImageData = 2;
		public const byte c_Width = 3;
		public const byte c_Height = 4;
		public const byte c_HorizontalResolution = 5;
		public const byte c_VerticalResolution = 6;
		public const byte c_RawFormat = 7;

		/// <summary>
		/// Protected so NonSharedImageDataProperties can copy these rows into its own table.
		/// </summary>
		protected static readonly RecTable ChildTable;
		#endregion ** constants

		static InlineSharedImageDataProperties()
		{
			ChildTable = new RecTable
			{
				{c_ImageMimeType, () => new StringRec(), string.Empty},
				{c_ImageName, () => new StringRec(), string.Empty},
				{c_ImageData, () => new BytesRec(), null },
				{c_Width, () => new Int32Rec(), 0},
				{c_Height, () => new Int32Rec(), 0},
				{c_HorizontalResolution, () => new FloatRec(), 0.0f},
				{c_VerticalResolution, () => new FloatRec(), 0.0f},
				{c_RawFormat, () => new EnumRec<ImageRawFormat>(), ImageRawFormat.BMP},

			};
		}

		protected override RecTable Table
		{
			get { return ChildTable; }
		}

		protected override void Read(RplReader rr)
		{
			base.Read(rr);
		}


	}
	#endregion

	#region ** NonSharedImageData
	public class NonSharedImageDataProperties : InlineSharedImageDataProperties
	{
		
		#region ** constants

		public const byte c_ImageConsolidationOffsets_10_3_1 = 0x25;
		public const byte c_ImageConsolidationOffsets_10_6 = 0x31;
		/// <summary>
		/// Hides the base table, and this class's Table override returns it, so only this class
		/// accepts the two consolidation-offset types.
		/// </summary>
		protected static readonly new RecTable ChildTable;
		#endregion ** constants

		static NonSharedImageDataProperties()
		{

			ChildTable = new RecTable();

			// Reading the base field runs the base static constructor first, so the base rows
			// exist before they are copied.
			ChildTable.Add(InlineSharedImageDataProperties.ChildTable);

			// Both type bytes map to the same record type, with Rect.Empty when absent.
			ChildTable.Add(c_ImageConsolidationOffsets_10_3_1, () => new ImageConsolidationOffsetsRec(), Rect.Empty);
			ChildTable.Add(c_ImageConsolidationOffsets_10_6, () => new ImageConsolidationOffsetsRec(), Rect.Empty);
		}

		protected override RecTable Table
		{
			get { return ChildTable; }
		}

		protected override void Read(RplReader rr)
		{
			base.Read(rr);
		}
	}
	#endregion ** NonSharedImageData

	#region ** UseSharedImageDataProperties
	public class UseSharedImageDataProperties : RplRec
	{
		/// <summary>
		/// The whole payload is one Int64 stream offset.
		/// </summary>
		public long Offset;

		protected override void Read(RplReader rr)
		{
			Offset = rr.ReadInt64();
		}
	}
	#endregion




}
