// The enums 217's own FontProcessingOptions (src/FenleVel/FontProcessingOptions.cs) declares its settings with and no
// part holds, written from that caller with the values it names.
namespace C1.FenleVel
{
	/// <summary>How the fonts of a document are embedded or substituted when it is rendered to PDF.</summary>
	public enum FontHandling
	{
		/// <summary>Fonts are neither embedded nor substituted (the default).</summary>
		None,
	}

	/// <summary>Which glyphs of an embedded font are built into the output.</summary>
	public enum EmbeddedFontsGlyphsBuildMode
	{
		/// <summary>The glyphs of the characters the document uses (the default).</summary>
		UsedChars,
	}
}
