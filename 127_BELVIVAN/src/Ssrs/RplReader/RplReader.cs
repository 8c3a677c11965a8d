/*
 * Reads an RPL stream in sequence. Init checks the prefix, version and report header and caches
 * the report properties. After that, ReadPage is called repeatedly, parsing one page per call
 * until the offsets record ends the page list. The record classes call back into the reader for
 * size checks, date reading and shared-record lookups. Shared properties and images are read by
 * seeking to their stream offset and cached by that offset, and the position is restored so
 * sequential page reading carries on. Parsing failures surface as RplParsingException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace BELVIVAN.Ssrs.RplReader
{
	public class RplParsingException : ReaderException
	{
		public RplParsingException() : base("Invalid RPL stream")
		{
		}

		public RplParsingException(string message) : base(message)
		{
		}

		/// <summary>
		/// The message is a format string filled with args, such as a record type byte.
		/// </summary>
		public RplParsingException(string message, params object[] args) : base(string.Format(message, args))
		{
		}
	}

	/// <summary>
	///		Original report RPL-reader. Подразумевает последовательное чтение страниц-отчетов.
	/// </summary>
	public class RplReader : ReaderBase
	{

		#region ** fields
		/// <summary>
		/// Compared with the stream's version by value, so a stream whose build number is not 0 is
		/// rejected by ReadPage.
		/// </summary>
		private static readonly Version c_RPL_10_3 = new Version("10.3.0");
		private static readonly Version c_RPL_10_6 = new Version("10.6.0");
		private const string c_Prefix = "RPLIF";
		private const byte c_Report = 0x00;
		private const byte c_ReportProperties = 0x02;
		private const byte c_PageContent = 0x13;
		private const byte c_OffsetsArrayElement = 0x12;
		private const byte c_ReportElementEnd = 0xFE;

		private Version _version;
		
		private string _description;
		private string _location;
		private string _language;
		private DateTime _executionTime;
		private string _author;
		private int _autoRefresh;
		private string _reportName;

		private bool _consumeContainerWhiteSpace;

		/// <summary>
		/// Caches keyed by stream offset, so each shared record is parsed once however many
		/// elements refer to it.
		/// </summary>
		private readonly Dictionary<long, Recs.ImageDataProperties> _sharedImages = new Dictionary<long, Recs.ImageDataProperties>();
		private readonly Dictionary<long, Recs.ElementProperties> _sharedProperties = new Dictionary<long,Recs.ElementProperties>();
		private readonly Recs.ReportItemCollection _reportItems = new Recs.ReportItemCollection();

		/// <summary>
		/// Offset of each page read so far, in read order.
		/// </summary>
		private List<long> _pageContentOffsets;

		/// <summary>
		/// Set once the offsets record is reached; from then on ReadPage returns null without
		/// touching the stream.
		/// </summary>
		private bool _allPagesRead;

		#endregion ** fields

		#region ** ctor
		public RplReader(Stream stream, IReaderLog log) : base(stream, log)
		{
		}
		#endregion ** ctor
		#region ** Parsing routines

		/// <summary>
		/// The header must come in this order: prefix string, version record, report byte 0x00,
		/// report properties byte 0x02, then the property children up to 0xFF. Absent properties
		/// take their table defaults, so _executionTime becomes DateTime.MinValue and _autoRefresh
		/// 0.
		/// </summary>
		protected override void Init()
		{
			_pageContentOffsets = new List<long>();

			
			if (ReadString() != c_Prefix)
			{
				throw new RplParsingException(Strings.RplReaderInvalidStreamPrefix, c_Prefix);
			}

			var rec1 = new Recs.Version();
			rec1.ReadRec(this);
			_version = rec1.ToVersion();

			if (ReadByte() != c_Report)
			{
				throw new RplParsingException(Strings.RplReaderReportRecNotFound);
			}

			if (ReadByte() != c_ReportProperties)
			{
				throw new RplParsingException(Strings.RplReaderReportPropertiesRecNotFound);
			}

			var rec2 = new Recs.ReportProperties();
			rec2.ReadRec(this);

			_description = rec2.GetValue<string>(Recs.ReportProperties.c_Description);
			_location = rec2.GetValue<string>(Recs.ReportProperties.c_Location);
			_language = rec2.GetValue<string>(Recs.ReportProperties.c_Language);
			_executionTime = rec2.GetValue<DateTime>(Recs.ReportProperties.c_ExecutionTime);
			_author = rec2.GetValue<string>(Recs.ReportProperties.c_Author);
			_autoRefresh = rec2.GetValue<int>(Recs.ReportProperties.c_AutoRefresh);
			_reportName = rec2.GetValue<string>(Recs.ReportProperties.c_ReportName);
			_consumeContainerWhiteSpace = (rec2.GetValue<byte>(Recs.ReportProperties.c_ConsumeContainerWhiteSpace) != 0);
		}

		/// <summary>
		/// Needs at least one expected type, since the first one is used unconditionally. For
		/// example, (0x05, 0x13, 0x12) puts "0x13, 0x12" in the message.
		/// </summary>
		internal static RplParsingException CreateUnexpectedRecordException(byte recType, params byte[] expectedTypes)
		{
			var expStr = new System.Text.StringBuilder(string.Format("0x{0:X2}", expectedTypes[0]));

			for (int i = 1; i < expectedTypes.Length; i++)
			{
				expStr.Append(", ");
				expStr.Append(string.Format("0x{0:X2}", expectedTypes[i]));
			}

			return new RplParsingException(Strings.RplReaderUnexpectedRecord, recType, expStr.ToString());
		}

		/// <summary>
		/// The first registration for an offset wins; later ones are ignored.
		/// </summary>
		internal void AddSharedProperties(long offset, Recs.ElementProperties properties)
		{
			if (_sharedProperties.ContainsKey(offset))
			{
				return;
			}
			
			_sharedProperties.Add(offset, properties);
		}

		/// <summary>
		/// On a cache miss, the caller's emptyProperties object is filled from the offset and
		/// becomes the cached instance. The finally block restores the position even when reading
		/// throws, and a failed read is not cached.
		/// </summary>
		internal Recs.ElementProperties GetSharedProperties(long offset, Recs.ElementProperties emptyProperties)
		{
			Recs.ElementProperties properties;

			// Извлекаем из словаря 
			if (_sharedProperties.TryGetValue(offset, out properties))
				return properties;


			// Подготовка к чтению из потока
			var oldPos = Stream.Position;

			try
			{
				Stream.Position = offset;
				emptyProperties.ReadRec(this);
				_sharedProperties.Add(offset,emptyProperties);
				return emptyProperties;
			}
			finally
			{
				Stream.Position = oldPos;
			}
		}

		/// <summary>
		/// Same seek, read, cache and restore pattern as GetSharedProperties, but this method
		/// creates the ImageDataProperties itself.
		/// </summary>
		internal Recs.ImageDataProperties GetSharedImage(long offset)
		{
			Recs.ImageDataProperties properties;

			// Извлекаем из словаря 
			if (_sharedImages.TryGetValue(offset, out properties))
				return properties;

			// Подготовка к чтению из потока
			var oldPos = Stream.Position;

			try
			{
				Stream.Position = offset;
				properties = new Recs.ImageDataProperties();
				properties.ReadRec(this);
				_sharedImages.Add(offset, properties);
				return properties;
			}
			finally
			{
				Stream.Position = oldPos;
			}
		}

		/// <summary>
		/// Throws when fewer than size bytes remain after the current position. It needs a stream
		/// that reports Length and Position.
		/// </summary>
		internal void CheckSize(int size)
		{
			if ((Stream.Length - Stream.Position) < size)
			{
				throw new RplParsingException();
			}
		}

		/// <summary>
		/// Non-positive tick counts map to DateTime.MinValue. A count beyond DateTime.MaxValue's
		/// ticks makes the DateTime constructor throw ArgumentOutOfRangeException.
		/// </summary>
		internal DateTime ReadDateTime()
		{
			long val = m_Br.ReadInt64();

			if (val <= 0)
				return DateTime.MinValue;
			else
				return new DateTime(val);
		}

		#endregion

		#region ** public properties
		public Dictionary<long, Recs.ElementProperties> SharedProperties
		{
			get { return _sharedProperties; }
		}

		public Dictionary<long, Recs.ImageDataProperties> SharedImages
		{
			get { return _sharedImages; }
		}

		#endregion 
		#region ** public methods
		/// <summary>
		/// Returns the next page, or null once the offsets record has been read.
		/// </summary>
		public Recs.PageContentBase ReadPage()
		{
			if (_allPagesRead)
			{
				return null;
			}

			var type = ReadByte();

			if (type == c_PageContent)
			{
				// Taken right after the type byte, and stored in _pageContentOffsets only after
				// the page has parsed.
				var offset = Offset;

				Recs.PageContentBase page;

				if (_version == c_RPL_10_3)
				{
					page = new Recs.PageContent_10_3();
				}
				else if (_version == c_RPL_10_6)
				{
					page = new Recs.PageContent_10_6();
				}
				else
				{
					throw new RplParsingException(Strings.RplReaderUnsupportedRPLVersion, _version.Minor, _version.Major);
				}

				page.ReadRec(this);

				_pageContentOffsets.Add(offset);

				// After each page, every item collected so far is rescanned, and any RichTextBox
				// named by another item's ToggleItem is marked as a toggle.
				foreach (var item in _reportItems)
				{
					Recs.ReportItem linkItem;

					if (item.Properties != null
						&& !string.IsNullOrEmpty(item.Properties.ToggleItem)
						&& _reportItems.TryGetValue(item.Properties.ToggleItem, out linkItem))
					{
						var rt = linkItem as Recs.RichTextBox;
						if (rt != null)
						{
							rt.IsToggle = true;
						}
					}
				}

				return page;
			}
			else if (type == c_OffsetsArrayElement)
			{
				_allPagesRead = true;
				return null;
			}
			else
			{
				// Any other byte aborts, and the message lists both expected types.
				throw CreateUnexpectedRecordException(type, c_PageContent, c_OffsetsArrayElement);
			}
		}

		#endregion

		#region ** public properties
		public Recs.ReportItemCollection ReportItems
		{
			get { return _reportItems; }
		}
		#endregion


	}
}
