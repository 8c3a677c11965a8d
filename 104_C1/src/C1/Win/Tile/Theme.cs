/*
 * Loads and hands out the bitmaps embedded in the assembly as manifest resources, and holds the
 * fixed colors used for design-time highlights, tiles, check marks and scrollbars. The static
 * constructor reads the small check and arrow images once into read-only fields. The larger
 * number, star and symbol sheets are loaded only on first request by their getters and cached in
 * private fields. ClearCache resets that cache so the next call reloads. All resource lookups
 * match a name suffix, because manifest names carry a namespace prefix.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Tile
{
	internal static class Theme
	{
		internal static readonly Color DesignSelectedColor1 = Color.Black;
		internal static readonly Color DesignSelectedColor2 = Color.White;
		internal static readonly Color DesignHotGroupColor1 = Color.Olive;
		internal static readonly Color DesignHotGroupColor2 = Color.Yellow;
		internal static readonly Color DesignHotTileColor1 = Color.Green;
		internal static readonly Color DesignHotTileColor2 = Color.LimeGreen;

		internal static readonly Color DefaultTileBackColor = Color.SeaGreen;
		internal static readonly Color DefaultTileForeColor = Color.White;
		internal static readonly Color DefaultHotBorderColor = Color.Silver;
		internal static readonly Color DefaultFocusedBorderColor = Color.White;
		internal static readonly Color DefaultCheckBorderColor = Color.FromArgb(0xff, 0x09, 0x68, 0xc5);
		internal static readonly Color DefaultCheckMarkColor = Color.White;
		internal static readonly Color DefaultCheckWaitingColor = Color.FromArgb(0xff, 0xa0, 0xa0, 0xa0);
		internal static readonly Color DefaultTileBorderColor = Color.FromArgb(0x20, 0xff, 0xff, 0xff);
		internal static readonly Color DefaultThumbBorderColor = Color.FromArgb(125, 0x99, 0x99, 0x99);
		internal static readonly Color DefaultThumbInnerColor = Color.FromArgb(0xff, 0xcd, 0xcd, 0xcd);
		internal static readonly Color ResizingRectColor = Color.Red;

		internal static readonly Color StdTrackColor = Color.FromArgb(0xe0, 0xa0, 0xa0, 0xa0);
		internal static readonly Color W8TrackColor = Color.FromArgb(0x59, 0xd4, 0xd4, 0xd4);
		internal static readonly Color W8PressedThumbBorderColor = Color.FromArgb(0xf3, 0x58, 0x58, 0x58);
		internal static readonly Color W8PressedThumbInnerColor = Color.FromArgb(0xbd, 0x28, 0x28, 0x28);
		internal static readonly Color W8HotThumbBorderColor = Color.FromArgb(0x9f, 0xc0, 0xc0, 0xc0);
		internal static readonly Color W8HotThumbInnerColor = Color.FromArgb(0xff, 0xda, 0xda, 0xda);

		internal static readonly Image CheckCorner;
		internal static readonly Image CheckMark;

		internal static readonly Image W8ArrDownHot;
		internal static readonly Image W8ArrDownNormal;
		internal static readonly Image W8ArrDownPressed;

		internal static readonly Image W8ArrLeftHot;
		internal static readonly Image W8ArrLeftNormal;
		internal static readonly Image W8ArrLeftPressed;

		internal static readonly Image W8ArrRightHot;
		internal static readonly Image W8ArrRightNormal;
		internal static readonly Image W8ArrRightPressed;

		internal static readonly Image W8ArrUpHot;
		internal static readonly Image W8ArrUpNormal;
		internal static readonly Image W8ArrUpPressed;

		/// <summary>
		/// Scans every resource name once. The else-if chain lets each name fill at most one field.
		/// The null check keeps the first match if two resources end with the same suffix. An image
		/// with no matching resource stays null.
		/// </summary>
		static Theme()
		{
			// Thread-safe load from manifest resources.
			var asm = Assembly.GetExecutingAssembly();
			var names = asm.GetManifestResourceNames();

			// LockObj is initialized here even though it is declared further down, because static
			// field initializers run before the body of the static constructor.
			lock (LockObj)
			{
				for (int i = 0; i < names.Length; i++)
				{
					var name = names[i];

					// The leading dot makes the match cover a whole name segment. For example,
					// "X.CheckCorner.png" matches, but "X.MyCheckCorner.png" does not.
					if (CheckCorner == null && name.EndsWith(".CheckCorner.png"))
						CheckCorner = new Bitmap(asm.GetManifestResourceStream(name));
					else if (CheckMark == null && name.EndsWith(".CheckMark.png"))
						CheckMark = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrDownHot == null && name.EndsWith(".W8ArrDownHot.png"))
						W8ArrDownHot = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrDownNormal == null && name.EndsWith(".W8ArrDownNormal.png"))
						W8ArrDownNormal = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrDownPressed == null && name.EndsWith(".W8ArrDownPressed.png"))
						W8ArrDownPressed = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrLeftHot == null && name.EndsWith(".W8ArrLeftHot.png"))
						W8ArrLeftHot = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrLeftNormal == null && name.EndsWith(".W8ArrLeftNormal.png"))
						W8ArrLeftNormal = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrLeftPressed == null && name.EndsWith(".W8ArrLeftPressed.png"))
						W8ArrLeftPressed = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrRightHot == null && name.EndsWith(".W8ArrRightHot.png"))
						W8ArrRightHot = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrRightNormal == null && name.EndsWith(".W8ArrRightNormal.png"))
						W8ArrRightNormal = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrRightPressed == null && name.EndsWith(".W8ArrRightPressed.png"))
						W8ArrRightPressed = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrUpHot == null && name.EndsWith(".W8ArrUpHot.png"))
						W8ArrUpHot = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrUpNormal == null && name.EndsWith(".W8ArrUpNormal.png"))
						W8ArrUpNormal = new Bitmap(asm.GetManifestResourceStream(name));
					else if (W8ArrUpPressed == null && name.EndsWith(".W8ArrUpPressed.png"))
						W8ArrUpPressed = new Bitmap(asm.GetManifestResourceStream(name));
				}
			}
		}

		internal static object LockObj = new object();

		internal const int NumberRows = 101;
		internal const int StarsRows = 11;
		internal const int SymbolColumns = 24;

		static Image _numbers, _stars, _symbols16, _symbols24, _symbols32, _symbols40, _symbols48, _symbols56, _symbols64, _symbols80, _symbols96;

		/// <summary>
		/// Only drops the cached references to the sheets. The read-only images loaded by the
		/// static constructor are not touched. Each getter reloads its sheet through LoadImage on
		/// its next call.
		/// </summary>
		internal static void ClearCache()
		{
			lock (LockObj)
			{
				_numbers = null;
				_stars = null;
				_symbols16 = null;
				_symbols24 = null;
				_symbols32 = null;
				_symbols40 = null;
				_symbols48 = null;
				_symbols56 = null;
				_symbols64 = null;
				_symbols80 = null;
				_symbols96 = null;
			}
		}

		/// <summary>
		/// Loads the sheet on first use and then returns the same instance. If LoadImage returns
		/// null, the cache stays empty and every later call searches the resources again. The other
		/// sheet getters below follow the same pattern.
		/// </summary>
		internal static Image GetNumbers()
		{
			if (_numbers == null)
			{
				_numbers = LoadImage(".Numbers.png");
			}

			return _numbers;
		}

		internal static Image GetStars()
		{
			if (_stars == null)
			{
				_stars = LoadImage(".Stars.png");
			}

			return _stars;
		}

		internal static Image GetSymbols16()
		{
			if (_symbols16 == null)
			{
				_symbols16 = LoadImage(".Symbols16.png");
			}

			return _symbols16;
		}

		internal static Image GetSymbols24()
		{
			if (_symbols24 == null)
			{
				_symbols24 = LoadImage(".Symbols24.png");
			}

			return _symbols24;
		}

		internal static Image GetSymbols32()
		{
			if (_symbols32 == null)
			{
				_symbols32 = LoadImage(".Symbols32.png");
			}

			return _symbols32;
		}

		internal static Image GetSymbols40()
		{
			if (_symbols40 == null)
			{
				_symbols40 = LoadImage(".Symbols40.png");
			}

			return _symbols40;
		}

		internal static Image GetSymbols48()
		{
			if (_symbols48 == null)
			{
				_symbols48 = LoadImage(".Symbols48.png");
			}

			return _symbols48;
		}

		internal static Image GetSymbols56()
		{
			if (_symbols56 == null)
			{
				_symbols56 = LoadImage(".Symbols56.png");
			}

			return _symbols56;
		}

		internal static Image GetSymbols64()
		{
			if (_symbols64 == null)
			{
				_symbols64 = LoadImage(".Symbols64.png");
			}

			return _symbols64;
		}

		internal static Image GetSymbols80()
		{
			if (_symbols80 == null)
			{
				_symbols80 = LoadImage(".Symbols80.png");
			}

			return _symbols80;
		}

		internal static Image GetSymbols96()
		{
			if (_symbols96 == null)
			{
				_symbols96 = LoadImage(".Symbols96.png");
			}

			return _symbols96;
		}

		/// <summary>
		/// Expects a suffix with a leading dot, such as ".Symbols16.png", and matches it against
		/// the namespace-qualified resource names. A name like "A.B.Symbols16.png" matches, while
		/// "A.B.MySymbols16.png" does not.
		/// </summary>
		private static Image LoadImage(string fileName)
		{
			var asm = Assembly.GetExecutingAssembly();
			var names = asm.GetManifestResourceNames();

			// Stops at the first matching name in the order the assembly reports its resources.
			// Any later duplicate is ignored.
			foreach (var name in names)
			{
				if (name.EndsWith(fileName))
					return new Bitmap(asm.GetManifestResourceStream(name));
			}

			// Callers get null when no resource has the suffix, so code drawing from these sheets
			// has to handle a missing image.
			return null;
		}
	}
}
