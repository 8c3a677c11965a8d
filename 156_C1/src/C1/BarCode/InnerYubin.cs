/*
 * Turns the symbol text into a fixed sequence of 23 codes and draws each code as three bars of
 * four possible vertical extents. OnConvertCode looks up each character in CHARMAP, which yields
 * one or two codes, then pads or cuts the data to 20 codes, frames it with a start code, a parity
 * code and an end code, and stores the result in gc. CalculateAutoModuleSize, OnCalculateSize and
 * OnRender all read gc, so OnConvertCode must run first. OnRender then looks up each code's bar
 * shapes in CODEMAP.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
	class InnerYubin : InnerBarCodeBase
	{
		/// <summary>
		/// Marks a CHARMAP entry whose character yields only one code.
		/// </summary>
		private const byte ND = 255;
		/// <summary>
		/// Code written into every unused data slot up to the fixed length.
		/// </summary>
		private const byte CODE_CC4 = 14;

		protected override void OnConvertCode()
		{
			base.OnConvertCode();

			// More than 20 characters is rejected before any lookup, but 20 or fewer can still
			// yield more than 20 codes, which are cut below.
			if (m_Symbol.Length > 20)
				throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);

			// The loop can stop with size at most 23 (size 21 plus a two-code character), so 24
			// slots always suffice.
			byte[] bBuf = new byte[24];
			int i, n;
			int nParity;
			int size = 0;

			// Slot 0 holds index 19, the CODEMAP entry commented as the start code; the parity sum
			// below leaves it out.
			bBuf[size++] = 19; // 101	(@ or A)

			for (i = 0; i < m_Symbol.Length; i++)
			{
				// Linear search that stops at the match or at the '\0' sentinel, so a '\0' in the
				// symbol is also rejected.
				for (n = 0; InnerYubin.CHARMAP.Datas[n].Char != '\0'
					&& InnerYubin.CHARMAP.Datas[n].Char != m_Symbol[i]; n++) ;
				if (InnerYubin.CHARMAP.Datas[n].Char == '\0')
					throw new BarCodeException(BarCodeException.EnumErrorCode.BadValue);

				bBuf[size++] = InnerYubin.CHARMAP.Datas[n].Val1;
				// A character whose second value is ND takes one slot; any other takes two.
				if (InnerYubin.CHARMAP.Datas[n].Val2 != ND)
					bBuf[size++] = InnerYubin.CHARMAP.Datas[n].Val2;

				// Stops reading once past slot 21, since only slots 1 to 20 are kept.
				if (size > 21)
					break;
			}
			// Pads short input, e.g. "123" fills slots 1 to 3 and slots 4 to 20 receive 14.
			while (size < 21)
			{
				bBuf[size] = CODE_CC4;
				size++;
			}

			// Dropping anything past slot 20 fixes the data at 20 codes, so gc always ends up 23
			// codes long.
			size = 21; // Size of Maximum < 20
			nParity = 0;
			for (i = 1; i < size; i++) nParity += bBuf[i];

			// Picks n in 0..18 so that the data sum plus n is a multiple of 19; e.g. a sum of 45
			// gives 45 % 19 = 7, so n = 12 and 45 + 12 = 57 = 3 * 19.
			n = nParity % 19;
			if (n != 0) n = 19 - n;

			bBuf[size++] = (byte)n;
			// Index 20 is the CODEMAP entry commented as the end code.
			bBuf[size++] = 20;	// 101 (A or D)

			gc = new byte[size];
			Array.Copy(bBuf, gc, size);
		}

		/// <summary>
		/// Starts InnerModuleSize at 470, converted by ConvertModuleSize when DpiX is set, and
		/// raises it only when a non-zero ClipSize width allows a larger module.
		/// </summary>
		protected override void CalculateAutoModuleSize()
		{
			double dWidth, modsiz;

			int nLength = gc.Length;

			// Reference width of 50 per code plus 10 per gap; for 23 codes, 23 * 50 + 22 * 10 =
			// 1370.
			dWidth = nLength * 50 + (nLength - 1) * 10;
			dWidth += 0;

			// calc min size
			InnerModuleSize = 470;

			if (DpiX != -1)
				ConvertModuleSize();

			if (ClipSize.Width == 0)
			{
				modsiz = InnerModuleSize;
			}
			else
			{
				// A negative clip width counts as 0, which gives modsiz 0 and keeps the minimum.
				double sw = (ClipSize.Width < 0) ? 0 : ClipSize.Width;
				// E.g. a width of 137000 gives 137000 * 10 / 1370 = 1000, which replaces the
				// minimum only if larger.
				modsiz = sw * 10 / dWidth;
				InnerModuleSize = (modsiz < InnerModuleSize) ? InnerModuleSize : modsiz;
			}
		}

		/// <summary>
		/// Data width is 3n bars plus 3n - 1 one-module gaps, less 4 modules for the two 0 map
		/// entries that OnRender skips, each saving a bar and a gap; for 23 codes that is 69 + 68 -
		/// 4 = 133 modules. Height is 6 modules, scaled by DpiY / DpiX when DpiX is set.
		/// </summary>
		protected override Size OnCalculateSize()
		{
			double dHeight;

			// calc bar width
			int nLength = gc.Length;
			m_DataWidth = nLength * 3 * InnerModuleSize
				+ (nLength * 3 - 1) * InnerModuleSize - 4 * InnerModuleSize;

			// calc bar height
			double dWidth = m_DataWidth;

			if (DpiX != -1)
				dHeight = InnerModuleSize * DpiY * 6 / DpiX;
			else
				dHeight = InnerModuleSize * 6;

			// The int casts truncate both dimensions toward zero.
			return new Size((int)dWidth, (int)dHeight); // note: force conversion
		}

		/// <summary>
		/// Splits the real height into thirds Dy: map value 1 spans y 0 to 3*Dy, 2 spans 0 to 2*Dy,
		/// 3 spans Dy to 3*Dy and 4 spans Dy to 2*Dy. Each drawn bar moves leftEdge by two modules,
		/// so 23 codes give 67 bars and the last one starts at 132 modules.
		/// </summary>
		protected override void OnRender(IDrawingDevice dc, Color fillColor)
		{
			double Dy = m_RealSize.Height / 3;	// bar height per code

			int Length = gc.Length;
			double leftEdge = 0;	// bar's left edge
			int i, j;
			byte[] CodeMap;

			for (i = 0; i < Length; i++)
			{
				CodeMap = InnerYubin.CODEMAP.Datas[gc[i]].Maps;
				for (j = 0; j < 3; j++)
				{
					switch (CodeMap[j])
					{
						case 1:
							DrawBar(dc, fillColor,
								leftEdge, 0,
								leftEdge + CalcBarRatio(InnerModuleSize), Dy * 3);
							leftEdge += InnerModuleSize * 2;
							break;
						case 2:
							DrawBar(dc, fillColor,
								leftEdge, 0,
								leftEdge + CalcBarRatio(InnerModuleSize), Dy * 2);
							leftEdge += InnerModuleSize * 2;
							break;
						case 3:
							DrawBar(dc, fillColor,
								leftEdge, Dy,
								leftEdge + CalcBarRatio(InnerModuleSize), Dy * 3);
							leftEdge += InnerModuleSize * 2;
							break;
						case 4:
							DrawBar(dc, fillColor,
								leftEdge, Dy,
								leftEdge + CalcBarRatio(InnerModuleSize), Dy * 2);
							leftEdge += InnerModuleSize * 2;
							break;
						default:
							// Moves on to the next of the three entries without drawing or moving
							// leftEdge.
							continue;
					}
				}
			}
		}

		/// <summary>
		/// Holds three bar shapes per code, indexed by the values in gc; the values are the cases
		/// OnRender draws, and 0 means no bar.
		/// </summary>
		private struct CODEMAP
		{
			public byte[] Maps;

			public CODEMAP(byte b1, byte b2, byte b3)
			{
				Maps = new byte[3];

				Maps[0] = b1;
				Maps[1] = b2;
				Maps[2] = b3;
			}

			public static CODEMAP[] Datas = new CODEMAP[]	// index = 0-20
			{ new CODEMAP(1, 4, 4),	// '0'
		  new CODEMAP(1, 1, 4),	// '1'
		  new CODEMAP(1, 3, 2),	// '2'
		  new CODEMAP(3, 1, 2),	// '3'
		  new CODEMAP(1, 2, 3),	// '4'
		  new CODEMAP(1, 4, 1),	// '5'
		  new CODEMAP(3, 2, 1),	// '6'
		  new CODEMAP(2, 1, 3),	// '7'
		  new CODEMAP(2, 3, 1),	// '8'
		  new CODEMAP(4, 1, 1),	// '9'
		  new CODEMAP(4, 1, 4),	// '-'
		  new CODEMAP(3, 2, 4),	// 'A' or '1A'
		  new CODEMAP(3, 4, 2),	// 'B' or '1B'
		  new CODEMAP(2, 3, 4),	// 'C' or '1C'
		  new CODEMAP(4, 3, 2),	// 'D' or '1D'
		  new CODEMAP(2, 4, 3),	// 'E' or '1E'
		  new CODEMAP(4, 2, 3),	// 'F' or '1F'
		  new CODEMAP(4, 4, 1),	// 'CC4'
		  new CODEMAP(1, 1, 1),	// '@' or '0D'
		  new CODEMAP(0, 1, 3),	// start code
		  new CODEMAP(3, 1, 0)	// end code
			};
		};

		/// <summary>
		/// Maps a character to one code (Val2 == ND) or two; new entries must go before the '\0'
		/// sentinel that ends OnConvertCode's search.
		/// </summary>
		private struct CHARMAP
		{
			public char Char;
			public byte Val1;
			public byte Val2;

			public CHARMAP(char ch, byte val1, byte val2)
			{
				Char = ch;
				Val1 = val1;
				Val2 = val2;
			}

			public static CHARMAP[] Datas = new CHARMAP[]
			{ new CHARMAP('0', 0, ND),	// ' ' + |...#
		  new CHARMAP('1', 1, ND),	// ' ' + #|..#
		  new CHARMAP('2', 2, ND),	// ' ' + #|.#.
		  new CHARMAP('3', 3, ND),	// ' ' + .#|#.
		  new CHARMAP('4', 4, ND),	// ' ' + #.|.#
		  new CHARMAP('5', 5, ND),	// ' ' + #.|#.
		  new CHARMAP('6', 6, ND),	// ' ' + .#|.#
		  new CHARMAP('7', 7, ND),	// ' ' + .#.#|
		  new CHARMAP('8', 8, ND),	// ' ' + #..#|
		  new CHARMAP('9', 9, ND),	// ' ' + #...|
		  new CHARMAP('-', 10, ND),	// ' ' + ...#|

		  new CHARMAP('Á', 11, ND),	// 101 + |...#
		  new CHARMAP('Â', 12, ND),	// 101 + #|..#
		  new CHARMAP('Ã', 13, ND),	// 101 + #|.#.
		  new CHARMAP('Ä', 14, ND),	// 101 + .#|#.
		  new CHARMAP('Å', 15, ND),	// 101 + #.|.#
		  new CHARMAP('Æ', 16, ND),	// 101 + #.|#.
		  new CHARMAP('Ç', 17, ND),	// 101 + .#|.#
		  new CHARMAP('È', 18, ND),	// 101 + .#.#|

		  new CHARMAP('A', 11, 0),	// ' ' + |...# + 101 + |...#
		  new CHARMAP('B', 11, 1),	// ' ' + |...# + 101 + #|..#
		  new CHARMAP('C', 11, 2),	// ' ' + |...# + 101 + #|.#.
		  new CHARMAP('D', 11, 3),	// ' ' + |...# + 101 + .#|#.
		  new CHARMAP('E', 11, 4),	// ' ' + |...# + 101 + #.|.#
		  new CHARMAP('F', 11, 5),	// ' ' + |...# + 101 + #.|#.
		  new CHARMAP('G', 11, 6),	// ' ' + |...# + 101 + .#|.#
		  new CHARMAP('H', 11, 7),	// ' ' + |...# + 101 + .#.#|
		  new CHARMAP('I', 11, 8),	// ' ' + |...# + 101 + #..#|
		  new CHARMAP('J', 11, 9),	// ' ' + |...# + 101 + #...|

		  new CHARMAP('K', 12, 0),	// ' ' + #|..# + 101 + |...#
		  new CHARMAP('L', 12, 1),	// ' ' + #|..# + 101 + #|..#
		  new CHARMAP('M', 12, 2),	// ' ' + #|..# + 101 + #|.#.
		  new CHARMAP('N', 12, 3),	// ' ' + #|..# + 101 + .#|#.
		  new CHARMAP('O', 12, 4),	// ' ' + #|..# + 101 + #.|.#
		  new CHARMAP('P', 12, 5),	// ' ' + #|..# + 101 + #.|#.
		  new CHARMAP('Q', 12, 6),	// ' ' + #|..# + 101 + .#|.#
		  new CHARMAP('R', 12, 7),	// ' ' + #|..# + 101 + .#.#|
		  new CHARMAP('S', 12, 8),	// ' ' + #|..# + 101 + #..#|
		  new CHARMAP('T', 12, 9),	// ' ' + #|..# + 101 + #...|

		  new CHARMAP('U', 13, 0),	// ' ' + #|.#. + 101 + |...#
		  new CHARMAP('V', 13, 1),	// ' ' + #|.#. + 101 + #|..#
		  new CHARMAP('W', 13, 2),	// ' ' + #|.#. + 101 + #|.#.
		  new CHARMAP('X', 13, 3),	// ' ' + #|.#. + 101 + .#|#.
		  new CHARMAP('Y', 13, 4),	// ' ' + #|.#. + 101 + #.|.#
		  new CHARMAP('Z', 13, 5),	// ' ' + #|.#. + 101 + #.|#.

		  new CHARMAP('\0', 0, 0)	// sentinel
			};
		};
	}
}
