/*
 * Parses a CFF table by reading its header, name index, top index and string index in turn, each
 * starting where the one before it ended. It then builds the first top dict and reads the global
 * subroutine index, which starts after the string index. Every lookup method forwards to that top
 * dict or to the string index, so Parser must run before any of them is called.
 */
namespace C1.Pdf.Reader.Font.OpenType
{
	/// <summary>
	/// Summary description for CFFTable.
	/// </summary>
	internal class CFFTable: TableMember
	{
		#region Fields

		public Header Header { get; private set; }
		public NameIndex NameIndex { get; private set; }
		public TopIndex TopIndex { get; private set; }
		public StringIndex StringIndex { get; private set; }
		public Top Top { get; private set; }
		#endregion

		#region FontSourceMember implementation

		public override void Parser(FontSourceReader reader)
		{
			Header = new Header();
			reader.ReadCFFTable(Header);

			NameIndex = new NameIndex(reader.Offset);
			reader.ReadCFFTable(NameIndex);

			TopIndex = new TopIndex(NameIndex.EndOffset);
			reader.ReadCFFTable(TopIndex);

			StringIndex = new StringIndex(TopIndex.EndOffset);
			reader.ReadCFFTable(StringIndex);

			// Only entry 0 of the top index becomes Top, so any later fonts in the set are never
			// reached through these methods.
			Top = TopIndex.GetTop(reader, 0);
			
			Top.GlobalSubrs = new SubrsIndex(StringIndex.EndOffset, Top.CharstringType);
			reader.ReadCFFTable(Top.GlobalSubrs);
			Top.StringIndex = StringIndex;
		}
		#endregion

		#region Methods

		public GlyphOutlines GetGlyphOutlines(ushort glyphId, FontSourceReader reader)
		{
			return Top.CharStringIndex.GetGlyphOutlines(reader, glyphId);
		}

		public ushort GetGlyphId(string name)
		{
			return Top.GetGlyphId(name);
		}

		public ushort GetGlyphId(ushort cid)
		{
			return Top.GetGlyphId(cid);
		}

		public string GetGlyphName(ushort cid)
		{
			return Top.GetGlyphName(cid);
		}

		public string ReadString(ushort sid, FontSourceReader reader)
		{
			return StringIndex.GetString(reader, sid);
		}

		public bool UsesCIDFontOperators
		{
			get { return Top.UsesCIDFontOperators; }
		}

		public ushort GetAdvancedWidth(ushort glyphId)
		{
			return Top.GetAdvancedWidth(glyphId);
		}
		#endregion
	}
}
