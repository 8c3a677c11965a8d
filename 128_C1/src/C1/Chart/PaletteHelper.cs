#if !CLIENTPROFILE
using System.ComponentModel.Design;
#endif

namespace C1.Chart
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class PaletteHelper : IPalette
	{
		private uint[] _clrs;

		public void Update(Palette palette)
		{
			switch (palette)
			{
				case Palette.Standard:
					_clrs = standard; break;
				case Palette.Cocoa:
					_clrs = cocoa; break;
				case Palette.Coral:
					_clrs = coral; break;
				case Palette.Dark:
					_clrs = dark; break;
				case Palette.Highcontrast:
					_clrs = highcontrast; break;
				case Palette.Light:
					_clrs = light; break;
				case Palette.Midnight:
					_clrs = midnight; break;
				case Palette.Modern:
					_clrs = modern; break;
				case Palette.Organic:
					_clrs = organic; break;
				case Palette.Slate:
					_clrs = slate; break;
				case Palette.Zen:
					_clrs = zen; break;
				case Palette.Cyborg:
					_clrs = cyborg; break;
				case Palette.Superhero:
					_clrs = superhero; break;
				case Palette.Flatly:
					_clrs = flatly; break;
				case Palette.Darkly:
					_clrs = darkly; break;
				case Palette.Cerulean:
					_clrs = cerulean; break;
			}
		}

		public object GetColor(int i)
		{
			if (_clrs != null && _clrs.Length > 0)
			{
				return unchecked((int)_clrs[(i % _clrs.Length)]);
			}
			else
			{
				return unchecked((int)0xFF000000);
			}
		}

		private static uint[] standard = new uint[]
									 {
										0xFF88BDE6,
										0xFFFBB258,
										0xFF90CD97,
										0xFFF6AAC9,
										0xFFBFA554,
										0xFFBC99C7,
										0xFFEDDD46,
										0xFFF07E6E,
										0xFF8C8C8C
									 };

		private static uint[] cocoa = new uint[]
									 {
										0xFF466BB0,
										0xFFC8B422,
										0xFF14886E,
										0xFFB54836,
										0xFF6E5944,
										0xFF8B3872,
										0xFF73B22B,
										0xFFB87320,
										0xFF141414
									 };

		private static uint[] coral = new uint[]
									 {
										0xFF84D0E0,
										0xFFF48256,
										0xFF95C78C,
										0xFFEFA5D6,
										0xFFBA8452,
										0xFFAB95C2,
										0xFFEDE9D0,
										0xFFE96B7D,
										0xFF888888
									 };

		private static uint[] dark = new uint[]
									 {
										0xFF005FAD,
										0xFFF06400,
										0xFF009330,
										0xFFE400B1,
										0xFFB65800,
										0xFF6A279C,
										0xFFD5A211,
										0xFFDC0127,
										0xFF000000
									 };

		private static uint[] highcontrast = new uint[]
									 {
										0xFFFF82B0,
										0xFF0DDA2C,
										0xFF0021AB,
										0xFFBCF28C,
										0xFF19C23B,
										0xFF890D3A,
										0xFF607EFD,
										0xFF1B7700,
										0xFF000000
									 };

		private static uint[] light = new uint[]
									 {
										0xFFDDCA9A,
										0xFF778DEB,
										0xFFCB9FBB,
										0xFFB5EAE2,
										0xFF7270BE,
										0xFFA6C7A7,
										0xFF9E95C7,
										0xFF95B0C7,
										0xFF9B9B9B
									 };

		private static uint[] midnight = new uint[]
									 {
										0xFF83AACA,
										0xFFE37849,
										0xFF14A46A,
										0xFFE097DA,
										0xFFA26D54,
										0xFFA584B7,
										0xFFD89C54,
										0xFFE86996,
										0xFF2C343B
									 };

		private static uint[] modern = new uint[]
									 {
										0xFF2D9FC7,
										0xFFEC993C,
										0xFF89C235,
										0xFFE377A4,
										0xFFA68931,
										0xFFA672A6,
										0xFFD0C041,
										0xFFE35855,
										0xFF68706A
									 };

		private static uint[] organic = new uint[]
									 {
										0xFF9C88D9,
										0xFFA3D767,
										0xFF8EC3C0,
										0xFFE9C3A9,
										0xFF91AB36,
										0xFFD4CCC0,
										0xFF61BBD8,
										0xFFE2D76F,
										0xFF80715A
									 };

		private static uint[] slate = new uint[]
									 {
										0xFF7493CD,
										0xFFF99820,
										0xFF71B486,
										0xFFE4A491,
										0xFFCB883B,
										0xFFAE83A4,
										0xFFBACC5C,
										0xFFE5746A,
										0xFF505D65
									 };

		private static uint[] zen = new uint[]
									 {
										0xFF7BB5AE,
										0xFFE2D287,
										0xFF92B8DA,
										0xFFEAC4CB,
										0xFF7B8BBD,
										0xFFC7D189,
										0xFFB9A0C8,
										0xFFDFB397,
										0xFFA9A9A9
									 };

		private static uint[] cyborg = new uint[]
									 {
										0xFF2A9FD6,
										0xFF77B300,
										0xFF9933CC,
										0xFFFF8800,
										0xFFCC0000,
										0xFF00CCA3,
										0xFF3D6DCC,
										0xFF525252,
										0xFF000000
									 };

		private static uint[] superhero = new uint[]
									 {
										0xFF5CB85C,
										0xFFF0AD4E,
										0xFF5BC0DE,
										0xFFD9534F,
										0xFF9F5BDE,
										0xFF46DB8C,
										0xFFB6B86E,
										0xFF4E5D6C,
										0xFF2B3E4B
									 };

		private static uint[] flatly = new uint[]
									 {
										0xFF18BC9C,
										0xFF3498DB,
										0xFFF39C12,
										0xFF6CC1BE,
										0xFF99A549,
										0xFF8F54B5,
										0xFFE74C3C,
										0xFF8A9899,
										0xFF2C3E50
									 };

		private static uint[] darkly = new uint[]
									 {
										0xFF375A7F,
										0xFF00BC8C,
										0xFF3498DB,
										0xFFF39C12,
										0xFFE74C3C,
										0xFF8F61B3,
										0xFFB08725,
										0xFF4A4949,
										0xFF000000
									 };

		private static uint[] cerulean = new uint[]
									 {
										0xFF033E76,
										0xFF87C048,
										0xFF59822C,
										0xFF53B3EB,
										0xFFFC6506,
										0xFFD42323,
										0xFFE3BB00,
										0xFFCCCCCC,
										0xFF222222
									 };
	}
}
