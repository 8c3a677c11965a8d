/*
 * Looks up font metrics: a static table maps font names to AfmInfo objects, each mapping glyph
 * names to GlyphMetrics, and both lookups return null for unknown names.
 */
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font
{
	internal partial class AfmInfo
	{
		private static Dictionary<string, AfmInfo> s_Infos;
		
		private string _fontName;
		private Dictionary<string, GlyphMetrics> _glyphMetrics = new Dictionary<string, GlyphMetrics>();

		/// <summary>
		/// Being private, only code inside AfmInfo can create instances.
		/// </summary>
		private AfmInfo()
		{
		}
		
		public GlyphMetrics GetGlyphMetrics(string glyphName)
		{
			GlyphMetrics m;
			if (_glyphMetrics.TryGetValue(glyphName, out m))
				return m;
			return null;
		}
		
		public string FontName
		{
			get
			{
				return _fontName;
			}
		}
		
		public static AfmInfo Get(string fontName)
		{
			AfmInfo info;
			if (s_Infos.TryGetValue(fontName, out info))
				return info;
			return null;
		}
	}
}
