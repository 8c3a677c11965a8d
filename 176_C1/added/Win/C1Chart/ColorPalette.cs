// ColorPalette, with its theme enum in namespace Office2007ColorPalette.Editor (as ColorGenerationEditor's using names it):
// the Office 2007 theme palettes behind C1Chart.ColorGeneration, used by C1Chart, ChartDataSeries and
// ColorGenerationEditor and held by no file. Each theme lists dark1, light1, dark2, light2 and the six
// accents of the published Office 2007 theme; Standard holds Office's row of standard colours.
using System;
using System.Drawing;
using Office2007ColorPalette.Editor;

namespace Office2007ColorPalette.Editor
{
	internal enum Office2007Themes
	{
		Standard = 0, Office = 1, GrayScale = 2, Apex = 3, Aspect = 4, Civic = 5, Concourse = 6, Equity = 7, Flow = 8, Foundry = 9, Median = 10,
		Metro = 11, Module = 12, Opulent = 13, Oriel = 14, Origin = 15, Paper = 16, Solstice = 17, Technic = 18, Trek = 19, Urban = 20, Verve = 21
	}
}

namespace C1.Win.C1Chart
{
	internal class ColorPalette
	{
		static readonly int[][] s_themes =
		{
			new int[] { 0xC00000, 0xFF0000, 0xFFC000, 0xFFFF00, 0x92D050, 0x00B050, 0x00B0F0, 0x0070C0, 0x002060, 0x7030A0 },
			new int[] { 0x000000, 0xFFFFFF, 0x1F497D, 0xEEECE1, 0x4F81BD, 0xC0504D, 0x9BBB59, 0x8064A2, 0x4BACC6, 0xF79646 },
			new int[] { 0x000000, 0xFFFFFF, 0x000000, 0xF8F8F8, 0xDDDDDD, 0xB2B2B2, 0x969696, 0x808080, 0x5F5F5F, 0x4D4D4D },
			new int[] { 0x000000, 0xFFFFFF, 0x69676D, 0xC9C2D1, 0xCEB966, 0x9CB084, 0x6BB1C9, 0x6585CF, 0x7E6BC9, 0xA379BB },
			new int[] { 0x000000, 0xFFFFFF, 0x323232, 0xE3DED1, 0xF07F09, 0x9F2936, 0x1B587C, 0x4E8542, 0x604878, 0xC19859 },
			new int[] { 0x000000, 0xFFFFFF, 0x646B86, 0xC5D1D7, 0xD16349, 0xCCB400, 0x8CADAE, 0x8C7B70, 0x8FB08C, 0xD19049 },
			new int[] { 0x000000, 0xFFFFFF, 0x464646, 0xDEF5FA, 0x2DA2BF, 0xDA1F28, 0xEB641B, 0x39639D, 0x474B78, 0x7D3C4A },
			new int[] { 0x000000, 0xFFFFFF, 0x696464, 0xE9E5DC, 0xD34817, 0x9B2D1F, 0xA28E6A, 0x956251, 0x918485, 0x855D5D },
			new int[] { 0x000000, 0xFFFFFF, 0x04617B, 0xDBF5F9, 0x0F6FC6, 0x009DD9, 0x0BD0D9, 0x10CF9B, 0x7CCA62, 0xA5C249 },
			new int[] { 0x000000, 0xFFFFFF, 0x676A55, 0xEAEBDE, 0x72A376, 0xB0CCB0, 0xA8CDD7, 0xC0BEAF, 0xCEC597, 0xE8B7B7 },
			new int[] { 0x000000, 0xFFFFFF, 0x775F55, 0xEBDDC3, 0x94B6D2, 0xDD8047, 0xA5AB81, 0xD8B25C, 0x7BA79D, 0x968C8C },
			new int[] { 0x000000, 0xFFFFFF, 0x4E5B6F, 0xD6ECFF, 0x7FD13B, 0xEA157A, 0xFEB80A, 0x00ADDC, 0x738AC8, 0x1AB39F },
			new int[] { 0x000000, 0xFFFFFF, 0x5A6378, 0xD4D4D6, 0xF0AD00, 0x60B5CC, 0xE66C7D, 0x6BB76D, 0xE88651, 0xC64847 },
			new int[] { 0x000000, 0xFFFFFF, 0xB13F9A, 0xF4E7ED, 0xB83D68, 0xAC66BB, 0xDE6C36, 0xF9B639, 0xCF6DA4, 0xFA8D3D },
			new int[] { 0x000000, 0xFFFFFF, 0x575F6D, 0xFFF39D, 0xFE8637, 0x7598D9, 0xB32C16, 0xF5CD2D, 0xAEBAD5, 0x777C84 },
			new int[] { 0x000000, 0xFFFFFF, 0x464653, 0xDDE9EC, 0x727CA3, 0x9FB8CD, 0xD2DA7A, 0xFADA7A, 0xB88472, 0x8E736A },
			new int[] { 0x000000, 0xFFFFFF, 0x444D26, 0xFEFAC9, 0xA5B592, 0xF3A447, 0xE7BC29, 0xD092A7, 0x9C85C0, 0x809EC2 },
			new int[] { 0x000000, 0xFFFFFF, 0x4F271C, 0xE7DEC9, 0x3891A7, 0xFEB80A, 0xC32D2E, 0x84AA33, 0x964305, 0x475A8D },
			new int[] { 0x000000, 0xFFFFFF, 0x3B3B3B, 0xD4D2D0, 0x6EA0B0, 0xCCAF0A, 0x8D89A4, 0x748560, 0x9E9273, 0x7E848D },
			new int[] { 0x000000, 0xFFFFFF, 0x4E3B30, 0xFBEEC9, 0xF0A22E, 0xA5644E, 0xB58B80, 0xC3986D, 0xA19574, 0xC17529 },
			new int[] { 0x000000, 0xFFFFFF, 0x424456, 0xDEDEDE, 0x53548A, 0x438086, 0xA04DA3, 0xC4652D, 0x8B5D3D, 0x5C92B5 },
			new int[] { 0x000000, 0xFFFFFF, 0x666666, 0xD2D2D2, 0xFF388C, 0xE40059, 0x9C007F, 0x68007F, 0x005BD3, 0x00349E },
		};
		static readonly ColorPalette[] s_palettes = new ColorPalette[s_themes.Length];

		Color[] _colors;
		int _next;

		ColorPalette(Color[] colors)
		{
			_colors = colors;
		}

		internal static Color[] GetOfficeColors(Office2007Themes theme)
		{
			int[] t = s_themes[(int)theme];
			Color[] cs = new Color[t.Length];
			for (int i = 0; i < t.Length; i++)
				cs[i] = Color.FromArgb(255, Color.FromArgb(t[i]));
			return cs;
		}

		internal static ColorPalette GetOfficePalette(ColorGeneration cg)
		{
			int i = (int)cg;
			if (s_palettes[i] == null)
				s_palettes[i] = new ColorPalette(GetOfficeColors((Office2007Themes)i));
			return s_palettes[i];
		}

		/// <summary>Starts the palette of cg over at its first accent; Custom has no palette.</summary>
		internal static void Reset(ColorGeneration cg)
		{
			if ((int)cg >= 0)
				GetOfficePalette(cg)._next = 0;
		}

		/// <summary>The six accents (entries 4 to 9) in turn, starting over after the last.</summary>
		internal Color GetNextAccent()
		{
			Color c = _colors[4 + _next];
			_next = (_next + 1) % 6;
			return c;
		}
	}
}
