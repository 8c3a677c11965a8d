/*
 * Wraps a DateTime read from an RTF date group of yr, mo, dy, hr, min and sec numbers. It writes
 * the value back either as the same control words or as an ISO-style string in XML. Read builds
 * the value at the closing group, and hours, minutes and seconds default to 0 when absent.
 */
using System;
using System.Xml;
using System.IO;

namespace C1.ElbeLio.Objects
{
	internal class RtfDateTime : RtfObject
	{
		private DateTime _dt;

		public RtfDateTime(DateTime value)
		{
			_dt = value;
		}

		internal RtfDateTime()
		{ }

		public DateTime DateTime
		{
			get { return _dt; }
		}

		internal override void Read(RtfReader reader)
		{
			// Year, month and day start at -1 so the check at the group end can tell whether they
			// were given.
			int year = -1, month = -1, day = -1, hour = 0, minute = 0, second = 0;
			while (reader.Read(false, false))
			{
				switch (reader.ElementType)
				{
					case RtfElementType.NumberAttribure:
						RtfNumberElement num = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							case "yr":
								year = num.Number;
								break;
							case "mo":
								month = num.Number;
								break;
							case "dy":
								day = num.Number;
								break;
							case "hr":
								hour = num.Number;
								break;
							case "min":
								minute = num.Number;
								break;
							case "sec":
								second = num.Number;
								break;
							default: // "wdy", "cs"
								break;
						}
						break;
					case RtfElementType.OrdinaryGroup:
						// The closing group must come after a positive year, month and day.
						ElbeLioDocument.RtfTest(((RtfGroupElement)reader.Element).Closed && year > 0 && month > 0 && day > 0); 
						// End read for datetime
						_dt = new DateTime(year, month, day, hour, minute, second);
						return;
					default:
						ElbeLioDocument.RtfTest(false);
						break;
				}
			}
		}

		/// <summary>
		/// Seconds are not written, so a round trip through RTF yields 0 seconds.
		/// </summary>
		internal override void Write(RtfWriter writer)
		{
			DateTime dt = this.DateTime;
			writer.WriteNumber("yr", dt.Year);
			writer.WriteNumber("mo", dt.Month);
			writer.WriteNumber("dy", dt.Day);
			writer.WriteNumber("hr", dt.Hour);
			writer.WriteNumber("min", dt.Minute);
		}

		internal override void Read(XmlReader reader)
		{
			// Only checks that the next node is an attribute; the value is not taken from XML.
			if (reader.Read())
				ElbeLioDocument.XmlTest(reader.NodeType == XmlNodeType.Attribute);
		}

		internal override void Write(XmlWriter writer)
		{
			// A value of unspecified kind, as Read produces, is converted as if it were local
			// time; the "u" pattern with its space replaced gives yyyy-MM-ddTHH:mm:ssZ.
			DateTime dt = this.DateTime.ToUniversalTime();
			writer.WriteString(dt.ToString("u").Replace(' ', 'T'));
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
		}

		public static implicit operator DateTime(RtfDateTime dt)
		{
			return dt.DateTime;
		}
	}
}
