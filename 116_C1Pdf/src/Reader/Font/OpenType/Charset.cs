/*
 * Maps glyph IDs to glyph names and back for a CFF font. The string IDs come either from a charset
 * in format 0, 1 or 2 read from the font, or from an array passed in. Both paths end in
 * Initialize, which looks up each string ID in the string index and fills a name array and a
 * name-to-ID dictionary. Glyph 0 is left out of the stored data, so stored entry i stands for
 * glyph i + 1.
 */
using System;
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font.OpenType
{
    internal class Charset : CFF
	{
		#region Fields

		private readonly int count;
		private Dictionary<string, ushort> indices;
		private string[] names;
		private StringIndex stringIndex;
		private FontSourceReader reader;
		#endregion

		#region Constructors

		public Charset(StringIndex stringIndex, long offset, int count, FontSourceReader reader)
			: base(offset)
		{
			this.count = count;
			this.stringIndex = stringIndex;
			this.reader = reader;
		}

		/// <summary>
		/// Builds the maps at once from the given IDs instead of from font data; count stays 0
		/// here.
		/// </summary>
		public Charset(StringIndex stringIndex, ushort[] glyphs, FontSourceReader reader)
			: base(-1)
		{
			this.stringIndex = stringIndex;
			this.reader = reader;
			Initialize(glyphs);
		}
		#endregion

		#region FontSourceMember implementation

		public override void Parser(FontSourceReader reader)
		{
			byte format = reader.GetCard8();
			ushort[] data;
			switch (format)
			{
				case 0x00:
					data = GetFormat0(reader);
					break;

				case 0x01:
					data = GetFormat1(reader);
					break;

				case 0x02:
					data = GetFormat2(reader);

					break;
				default:
					throw new Exception("Charset format is not supported.");
			}

			Initialize(data);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// If a name occurs twice, the later glyph wins in indices, while names keeps both entries.
		/// </summary>
		void Initialize(ushort[] data)
		{
			indices = new Dictionary<string, ushort>(data.Length);
			names = new string[data.Length];

			for (ushort i = 0; i < data.Length; i++)
			{
				string str = stringIndex.GetString(reader, data[i]);
				indices[str] = (ushort)(i + 1);
				names[i] = str;
			}
		}

		ushort[] GetFormat2(FontSourceReader reader)
		{
			// count includes glyph 0, which gets no entry, so a count of 5 gives 4 slots; Math.Max
			// stops a count of 0 from giving a negative array size.
			int nLeft = Math.Max(count - 1, 0);
			ushort[] data = new ushort[nLeft];
			ushort first, nLeftInRange;
			int i = 0;

			while (i < nLeft)
			{
				first = reader.GetSID();
				nLeftInRange = reader.GetCard16();

				data[i++] = first;
				// A range covers first plus nLeftInRange more IDs, and the i < nLeft check cuts
				// off a range that runs past the glyph count. For example, first 10 with
				// nLeftInRange 2 fills three slots with 10, 11 and 12.
				for (int j = 0; j < nLeftInRange && i < nLeft; j++)
					data[i++] = (ushort)(first + j + 1);
			}

			return data;
		}

		ushort[] GetFormat1(FontSourceReader reader)
		{
			int nLeft = Math.Max(count - 1, 0);
			ushort[] data = new ushort[nLeft];
			ushort first;
			byte nLeftInRange;
			int i = 0;

			while (i < nLeft)
			{
				first = reader.GetSID();
				nLeftInRange = reader.GetCard8();

				data[i++] = first;
				for (int j = 0; j < nLeftInRange && i < nLeft; j++)
					data[i++] = (ushort)(first + j + 1);
			}

			return data;
		}

		ushort[] GetFormat0(FontSourceReader reader)
		{
			int nGlyphs = Math.Max(count - 1, 0);
			ushort[] iStrings = new ushort[nGlyphs];
			for (int i = 0; i < nGlyphs; i++)
			{
				iStrings[i] = reader.GetSID();
			}

			return iStrings;
		}


		internal ushort GetGlyphId(string name)
		{
			ushort id = 0;
			// A name that is not found leaves id at 0, so it maps to glyph 0.
			indices.TryGetValue(name, out id);
			return id;
		}

		internal string GetGlyphName(ushort id)
		{
			// Names are stored from glyph 1; glyph 0 is always .notdef.
			return id == 0 ? ".notdef" : names[id - 1];
		}
		#endregion
	}
}
