/*
 * Holds an ordered, indexable list of color entries and, through the static constructor, a shared
 * table of built-in palettes keyed by OfficeColorPalette. The static constructor first fills an
 * ARGB-to-named-Color table from the System.Drawing named colors. It then builds each built-in
 * palette by passing hex RGB values through Rgb and ColorFromArgb, so any value that matches a
 * named color comes back as that named Color. Most theme palettes are made by cloning the previous
 * theme and overwriting entries 2 through 9, so the Office palette's ten-entry layout runs through
 * all of them. Lookups by color use Color.Equals in a linear scan that stops at the first match.
 */
using System.Collections;
using System.Collections.Generic;
using C1.Win.C1Ribbon.Localization;
using System.Drawing;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a color palette consisting of RibbonColorPaletteEntry objects.  The colors in the
	/// palette are used in such places as the background pickers in RibbonButton and RibbonToggleButton.
	/// </summary>
	public class RibbonColorPalette : IEnumerable, IEnumerable<RibbonColorPaletteEntry>
	{
		#region Fields (4)

		/// <summary>
		/// Maps enumeration members to built-in RibbonColorPalette instances.
		/// </summary>
		private static Dictionary<OfficeColorPalette, RibbonColorPalette> _builtIns;
		/// <summary>
		/// Contains all entries in the color palette.
		/// </summary>
		private List<RibbonColorPaletteEntry> _entries;
		/// <summary>
		/// Maps ARGB to known Color objects.
		/// </summary>
		private static Dictionary<int, Color> _knownColors;
		/// <summary>
		/// Holds the name of the color palette.
		/// </summary>
		private string _themeName;

		#endregion Fields

		#region Public Constructors (1)

		/// <summary>
		/// Creates a new RibbonColorPalette with the specified name.
		/// </summary>
		/// <param name="themeName">The name of the resulting RibbonColorPalette instance.</param>
		public RibbonColorPalette(string themeName)
		{
			// Each palette owns its own list. Entries created through Add or Clone receive the
			// palette that holds them as their owner.
			this._entries = new List<RibbonColorPaletteEntry>();
			// The name is stored as given. The built-in Standard and Highlight palettes use an
			// empty name.
			this._themeName = themeName;
		}

		#endregion Public Constructors

		#region Static Constructor (1)

		/// <summary>
		/// Runs once, before the type is first used, so _builtIns and _knownColors are filled
		/// before GetColorPalette or ColorFromArgb can read them. An exception thrown while
		/// building surfaces as a TypeInitializationException and leaves the type unusable.
		/// </summary>
		static RibbonColorPalette()
		{
			// All static state is created in this single call, and nothing else assigns the two
			// dictionaries.
			BuildThemeTable();
		}

		#endregion Static Constructor

		#region Explicit Interface Methods (2)

		/// <summary>
		/// IEnumerable requires this non-generic enumerator. It delegates to the list, so both
		/// enumerators walk the entries in insertion order.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)this._entries).GetEnumerator();
		}

		/// <summary>
		/// Both enumerators are explicit, so foreach over a RibbonColorPalette variable binds to
		/// this typed IEnumerable&lt;T&gt; implementation. Adding to or clearing the palette during
		/// enumeration makes the List enumerator throw InvalidOperationException.
		/// </summary>
		IEnumerator<RibbonColorPaletteEntry> IEnumerable<RibbonColorPaletteEntry>.GetEnumerator()
		{
			return this._entries.GetEnumerator();
		}

		#endregion Explicit Interface Methods

		#region Public Properties (3)

		/// <summary>
		/// Gets or sets the name of the palette.
		/// </summary>
		public string ThemeName
		{
			get { return this._themeName; }
			// Only the name changes; the entries are untouched.
			set { this._themeName = value; }
		}

		/// <summary>
		/// Gets the RibbonColorPaletteEntry at the given index.
		/// </summary>
		public RibbonColorPaletteEntry this[int index]
		{
			// Access is read-only; entries are changed through Set, not by assignment. An index
			// outside 0 to Count-1 throws ArgumentOutOfRangeException from the list.
			get { return this._entries[index]; }
		}

		/// <summary>
		/// Gets the number of items in this collection.
		/// </summary>
		public int Count
		{
			// This is the bound for the indexer and for Set; valid indexes are 0 to Count-1.
			get { return this._entries.Count; }
		}

		#endregion Public Properties

		#region Public Methods (10)

		/// <summary>
		/// Adds an entry to the color palette using only the given color.  The
		/// ColorName and Description properties will be set to empty strings.
		/// </summary>
		/// <param name="color">The color of the added entry.</param>
		public void Add(Color color)
		{
			// Duplicates are allowed because Add never checks Contains. The same color can sit at
			// several indexes, and IndexOf then reports the first one.
			this._entries.Add(new RibbonColorPaletteEntry(this, color));
		}

		/// <summary>
		/// Adds an entry to the color palette using only the given color and color name.
		/// The Description property will be set to an empty string.
		/// </summary>
		/// <param name="color">The color of the added entry.</param>
		/// <param name="colorName">The name of the added entry.</param>
		public void Add(Color color, string colorName)
		{
			this._entries.Add(new RibbonColorPaletteEntry(this, color, colorName));
		}

		/// <summary>
		/// Adds an entry to the color palette using the given color, color name, and description.
		/// </summary>
		/// <param name="color">The color of the added entry.</param>
		/// <param name="colorName">The name of the added entry.</param>
		/// <param name="description">The description of the added entry.</param>
		public void Add(Color color, string colorName, string description)
		{
			// The palette passes itself as the owner of each new entry, the same link that Clone
			// sets up for its copies.
			this._entries.Add(new RibbonColorPaletteEntry(this, color, colorName, description));
		}

		/// <summary>
		/// Removes all entries from this color palette.
		/// </summary>
		public void Clear()
		{
			// Removes only the entries and keeps ThemeName. GetColorPalette hands out shared
			// instances, so clearing one of those empties it for every caller.
			this._entries.Clear();
		}

		/// <summary>
		/// Creates a copy of this color palette with the given name.
		/// </summary>
		/// <param name="themeName">The name of the result.</param>
		/// <returns>The result.</returns>
		public RibbonColorPalette Clone(string themeName)
		{
			// The copy starts empty and is filled directly through _entries instead of Add, so
			// each entry's Description is carried over as well.
			RibbonColorPalette result = new RibbonColorPalette(themeName);
			foreach(RibbonColorPaletteEntry entry in this._entries)
			{
				// A fresh entry owned by the copy is made for each source entry. Later Set calls
				// on the copy therefore leave this palette's entries unchanged. BuildThemeTable
				// relies on this when it clones one theme and then overwrites the copy.
				result._entries.Add(new RibbonColorPaletteEntry(result, entry.Color, entry.ColorName, entry.Description));
			}
			// The copy has the same count and order as the source, so indexes used with Set on the
			// source mean the same entries on the copy.
			return result;
		}

		/// <summary>
		/// Determines if this collection contains the given color.
		/// </summary>
		/// <param name="color">The color to test.</param>
		/// <returns>True if this collection contains the given color, false if not.</returns>
		public bool Contains(Color color)
		{
			// Linear scan that stops at the first match. An empty palette returns false at once.
			for(int i = 0; i < this._entries.Count; i++)
			{
				// In System.Drawing, Color.Equals compares named state as well as the ARGB value,
				// so an unnamed Color.FromArgb(0xFFFF0000) does not equal Color.Red. Palette
				// colors built through Rgb are already the named Color when their value matches
				// one, so searching with Color.Red finds them.
				if(this._entries[i].Color.Equals(color))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns a built-in color palette.
		/// </summary>
		/// <param name="colorPalette">The enumeration member describing the palette to return.</param>
		/// <returns>The required palette.</returns>
		public static RibbonColorPalette GetColorPalette(OfficeColorPalette colorPalette)
		{
			// Returns the shared instance itself, not a copy; clone it before changing it if other
			// users must not see the change. A member that BuildThemeTable did not register throws
			// KeyNotFoundException.
			return _builtIns[colorPalette];
		}

		/// <summary>
		/// Determines the zero-based index of the given color.
		/// </summary>
		/// <param name="color">The color whose index to search for.</param>
		/// <returns>The zero-based index of the given color if found, -1 if not found.</returns>
		public int IndexOf(Color color)
		{
			// Uses the same first-match scan and Color.Equals rule as Contains. A non-negative
			// result is a valid index for Set and for the indexer.
			for(int i = 0; i < this._entries.Count; i++)
			{
				if(this._entries[i].Color.Equals(color))
					return i;
			}
			// Also returned for an empty palette. Passing -1 straight to Set or the indexer
			// throws.
			return -1;
		}

		/// <summary>
		/// Changes the color of an entry.
		/// </summary>
		/// <param name="index">The zero-based index of the entry whose color to set.</param>
		/// <param name="color">The new color of the entry.</param>
		public void Set(int index, Color color)
		{
			// The list indexer throws ArgumentOutOfRangeException for an index outside 0 to
			// Count-1. The entry object is changed in place, so the new color shows through every
			// reference to that entry.
			this._entries[index].SetColor(color);
		}

		/// <summary>
		/// Changes the color and color name of an entry.
		/// </summary>
		/// <param name="index">The zero-based index of the entry whose color to set.</param>
		/// <param name="color">The new color of the entry.</param>
		/// <param name="colorName">The new color name of the entry.</param>
		public void Set(int index, Color color, string colorName)
		{
			// This overload takes no description argument. BuildThemeTable uses it for every theme
			// change it makes after cloning.
			this._entries[index].SetColor(color, colorName);
		}

		#endregion Public Methods

		#region Internal Methods (1)

		/// <summary>
		/// Builds a color from an ARGB value.
		/// </summary>
		/// <param name="argb">The ARGB value of the desired color.</param>
		/// <returns>The specified color.</returns>
		internal static Color ColorFromArgb(int argb)
		{
			// Looks up the exact ARGB value, alpha included, in the named-color table. For
			// example, 0xFFFF0000 finds Color.Red. 0x80FF0000 differs in alpha, misses, and yields
			// an unnamed color.
			Color result;
			if(!_knownColors.TryGetValue(argb, out result))
			{
				// This unnamed fallback has the same ARGB value as the input. Color.Equals against
				// a named color with that value is still false.
				result = Color.FromArgb(argb);
			}
			return result;
		}

		#endregion Internal Methods

		#region Private Methods (3)

		/// <summary>
		/// Builds the table of colors known by ARGB and the built-in palettes.
		/// </summary>
		private static void BuildThemeTable()
		{
			// Both tables are created here. _knownColors must be filled before the first Rgb call
			// below, because Rgb reads it through ColorFromArgb.
			_builtIns = new Dictionary<OfficeColorPalette, RibbonColorPalette>();
			_knownColors = new Dictionary<int, Color>();

			// Registers the System.Drawing named colors by ARGB. Aqua and Cyan share one value, as
			// do Fuchsia and Magenta. AddKnown keeps whichever comes first, so lookups for those
			// values return Aqua and Fuchsia.
			AddKnown(Color.AliceBlue);
			AddKnown(Color.AntiqueWhite);
			AddKnown(Color.Aqua);
			AddKnown(Color.Aquamarine);
			AddKnown(Color.Azure);
			AddKnown(Color.Beige);
			AddKnown(Color.Bisque);
			AddKnown(Color.Black);
			AddKnown(Color.BlanchedAlmond);
			AddKnown(Color.Blue);
			AddKnown(Color.BlueViolet);
			AddKnown(Color.Brown);
			AddKnown(Color.BurlyWood);
			AddKnown(Color.CadetBlue);
			AddKnown(Color.Chartreuse);
			AddKnown(Color.Chocolate);
			AddKnown(Color.Coral);
			AddKnown(Color.CornflowerBlue);
			AddKnown(Color.Cornsilk);
			AddKnown(Color.Crimson);
			AddKnown(Color.Cyan);
			AddKnown(Color.DarkBlue);
			AddKnown(Color.DarkCyan);
			AddKnown(Color.DarkGoldenrod);
			AddKnown(Color.DarkGray);
			AddKnown(Color.DarkGreen);
			AddKnown(Color.DarkKhaki);
			AddKnown(Color.DarkMagenta);
			AddKnown(Color.DarkOliveGreen);
			AddKnown(Color.DarkOrange);
			AddKnown(Color.DarkOrchid);
			AddKnown(Color.DarkRed);
			AddKnown(Color.DarkSalmon);
			AddKnown(Color.DarkSeaGreen);
			AddKnown(Color.DarkSlateBlue);
			AddKnown(Color.DarkSlateGray);
			AddKnown(Color.DarkTurquoise);
			AddKnown(Color.DarkViolet);
			AddKnown(Color.DeepPink);
			AddKnown(Color.DeepSkyBlue);
			AddKnown(Color.DimGray);
			AddKnown(Color.DodgerBlue);
			AddKnown(Color.Firebrick);
			AddKnown(Color.FloralWhite);
			AddKnown(Color.ForestGreen);
			AddKnown(Color.Fuchsia);
			AddKnown(Color.Gainsboro);
			AddKnown(Color.GhostWhite);
			AddKnown(Color.Gold);
			AddKnown(Color.Goldenrod);
			AddKnown(Color.Gray);
			AddKnown(Color.Green);
			AddKnown(Color.GreenYellow);
			AddKnown(Color.Honeydew);
			AddKnown(Color.HotPink);
			AddKnown(Color.IndianRed);
			AddKnown(Color.Indigo);
			AddKnown(Color.Ivory);
			AddKnown(Color.Khaki);
			AddKnown(Color.Lavender);
			AddKnown(Color.LavenderBlush);
			AddKnown(Color.LawnGreen);
			AddKnown(Color.LemonChiffon);
			AddKnown(Color.LightBlue);
			AddKnown(Color.LightCoral);
			AddKnown(Color.LightCyan);
			AddKnown(Color.LightGoldenrodYellow);
			AddKnown(Color.LightGray);
			AddKnown(Color.LightGreen);
			AddKnown(Color.LightPink);
			AddKnown(Color.LightSalmon);
			AddKnown(Color.LightSeaGreen);
			AddKnown(Color.LightSkyBlue);
			AddKnown(Color.LightSlateGray);
			AddKnown(Color.LightSteelBlue);
			AddKnown(Color.LightYellow);
			AddKnown(Color.Lime);
			AddKnown(Color.LimeGreen);
			AddKnown(Color.Linen);
			AddKnown(Color.Magenta);
			AddKnown(Color.Maroon);
			AddKnown(Color.MediumAquamarine);
			AddKnown(Color.MediumBlue);
			AddKnown(Color.MediumOrchid);
			AddKnown(Color.MediumPurple);
			AddKnown(Color.MediumSeaGreen);
			AddKnown(Color.MediumSlateBlue);
			AddKnown(Color.MediumSpringGreen);
			AddKnown(Color.MediumTurquoise);
			AddKnown(Color.MediumVioletRed);
			AddKnown(Color.MidnightBlue);
			AddKnown(Color.MintCream);
			AddKnown(Color.MistyRose);
			AddKnown(Color.Moccasin);
			AddKnown(Color.NavajoWhite);
			AddKnown(Color.Navy);
			AddKnown(Color.OldLace);
			AddKnown(Color.Olive);
			AddKnown(Color.OliveDrab);
			AddKnown(Color.Orange);
			AddKnown(Color.OrangeRed);
			AddKnown(Color.Orchid);
			AddKnown(Color.PaleGoldenrod);
			AddKnown(Color.PaleGreen);
			AddKnown(Color.PaleTurquoise);
			AddKnown(Color.PaleVioletRed);
			AddKnown(Color.PapayaWhip);
			AddKnown(Color.PeachPuff);
			AddKnown(Color.Peru);
			AddKnown(Color.Pink);
			AddKnown(Color.Plum);
			AddKnown(Color.PowderBlue);
			AddKnown(Color.Purple);
			AddKnown(Color.Red);
			AddKnown(Color.RosyBrown);
			AddKnown(Color.RoyalBlue);
			AddKnown(Color.SaddleBrown);
			AddKnown(Color.Salmon);
			AddKnown(Color.SandyBrown);
			AddKnown(Color.SeaGreen);
			AddKnown(Color.SeaShell);
			AddKnown(Color.Sienna);
			AddKnown(Color.Silver);
			AddKnown(Color.SkyBlue);
			AddKnown(Color.SlateBlue);
			AddKnown(Color.SlateGray);
			AddKnown(Color.Snow);
			AddKnown(Color.SpringGreen);
			AddKnown(Color.SteelBlue);
			AddKnown(Color.Tan);
			AddKnown(Color.Teal);
			AddKnown(Color.Thistle);
			AddKnown(Color.Tomato);
			// Transparent has zero alpha and Rgb always sets alpha to 255, so no palette color
			// built here resolves to it. It is found only when ColorFromArgb is called with its
			// exact value.
			AddKnown(Color.Transparent);
			AddKnown(Color.Turquoise);
			AddKnown(Color.Violet);
			AddKnown(Color.Wheat);
			AddKnown(Color.White);
			AddKnown(Color.WhiteSmoke);
			AddKnown(Color.Yellow);
			AddKnown(Color.YellowGreen);

			// Standard has an empty theme name and ten entries. Each hex value is RGB without
			// alpha, and Rgb makes it opaque. For example, Rgb(0xFF0000) becomes 0xFFFF0000, which
			// resolves to the named Color.Red.
			RibbonColorPalette standard = new RibbonColorPalette(string.Empty);
			// Each palette is stored in _builtIns before it is filled. The dictionary holds the
			// reference, so the Add and Set calls that follow still show up in what
			// GetColorPalette returns.
			_builtIns[OfficeColorPalette.Standard] = standard;
			standard.Add(Rgb(0xC00000), Strings.Colors.DarkRed);
			standard.Add(Rgb(0xFF0000), Strings.Colors.Red);
			standard.Add(Rgb(0xFFC000), Strings.Colors.Orange);
			standard.Add(Rgb(0xFFFF00), Strings.Colors.Yellow);
			standard.Add(Rgb(0x92D050), Strings.Colors.LightGreen);
			standard.Add(Rgb(0x00B050), Strings.Colors.Green);
			standard.Add(Rgb(0x00B0F0), Strings.Colors.LightBlue);
			standard.Add(Rgb(0x0070C0), Strings.Colors.Blue);
			standard.Add(Rgb(0x002060), Strings.Colors.DarkBlue);
			standard.Add(Rgb(0x7030A0), Strings.Colors.Purple);

			// Highlight is built on its own, not cloned from Standard. Entries whose value matches
			// a named color come back as that named Color.
			RibbonColorPalette highlight = new RibbonColorPalette(string.Empty);
			_builtIns[OfficeColorPalette.Highlight] = highlight;
			highlight.Add(Rgb(0xFFFF00), Strings.Colors.Yellow);
			highlight.Add(Rgb(0x00FF00), Strings.Colors.BrightGreen);
			highlight.Add(Rgb(0x00FFFF), Strings.Colors.Turquoise);
			highlight.Add(Rgb(0xFF00FF), Strings.Colors.Pink);
			highlight.Add(Rgb(0x0000FF), Strings.Colors.Blue);
			highlight.Add(Rgb(0xFF0000), Strings.Colors.Red);
			highlight.Add(Rgb(0x000080), Strings.Colors.DarkBlue);
			highlight.Add(Rgb(0x008080), Strings.Colors.Teal);
			highlight.Add(Rgb(0x008000), Strings.Colors.Green);
			highlight.Add(Rgb(0x800080), Strings.Colors.Violet);
			highlight.Add(Rgb(0x800000), Strings.Colors.DarkRed);
			highlight.Add(Rgb(0x808000), Strings.Colors.DarkYellow);
			highlight.Add(Rgb(0x808080), Strings.Colors.Gray50);
			highlight.Add(Rgb(0xC0C0C0), Strings.Colors.Gray25);
			highlight.Add(Rgb(0x000000), Strings.Colors.Black);

			// Office is the base of the theme chain below. Entries 0 and 1 carry the Background1
			// and Text1 descriptions; entries 2 to 9 carry Background2, Text2 and Accent1 to
			// Accent6, for ten entries in all.
			RibbonColorPalette office = new RibbonColorPalette(Strings.Palettes.Office);
			_builtIns[OfficeColorPalette.Office] = office;
			office.Add(Rgb(0xFFFFFF), Strings.Colors.White, Strings.OfficeColorDescriptions.Background1);
			office.Add(Rgb(0x000000), Strings.Colors.Black, Strings.OfficeColorDescriptions.Text1);
			office.Add(Rgb(0xEEECE1), Strings.Colors.Tan, Strings.OfficeColorDescriptions.Background2);
			office.Add(Rgb(0x1F497D), Strings.Colors.DarkBlue, Strings.OfficeColorDescriptions.Text2);
			office.Add(Rgb(0x4F81BD), Strings.Colors.Blue, Strings.OfficeColorDescriptions.Accent1);
			office.Add(Rgb(0xC0504D), Strings.Colors.Red, Strings.OfficeColorDescriptions.Accent2);
			office.Add(Rgb(0x9BBB59), Strings.Colors.OliveGreen, Strings.OfficeColorDescriptions.Accent3);
			office.Add(Rgb(0x8064A2), Strings.Colors.Purple, Strings.OfficeColorDescriptions.Accent4);
			office.Add(Rgb(0x4BACC6), Strings.Colors.Aqua, Strings.OfficeColorDescriptions.Accent5);
			office.Add(Rgb(0xF79646), Strings.Colors.Orange, Strings.OfficeColorDescriptions.Accent6);

			// From here on, each theme is a Clone of the previous one with entries 2 to 9
			// overwritten. It keeps the ten-entry layout and entries 0 and 1 from Office.
			// Overwriting index 9 needs at least ten entries, or Set throws.
			RibbonColorPalette grayScale = office.Clone(Strings.Palettes.GrayScale);
			_builtIns[OfficeColorPalette.GrayScale] = grayScale;
			// GrayScale's own entries change here. Office is unaffected because Clone gave the
			// copy separate entry objects.
			grayScale.Set(2, Rgb(0xF8F8F8), Strings.Colors.White);
			grayScale.Set(3, Rgb(0x000000), Strings.Colors.Black);
			grayScale.Set(4, Rgb(0xDDDDDD), Strings.Colors.Gray25);
			grayScale.Set(5, Rgb(0xB2B2B2), Strings.Colors.Gray25);
			grayScale.Set(6, Rgb(0x969696), Strings.Colors.Gray50);
			grayScale.Set(7, Rgb(0x808080), Strings.Colors.Gray50);
			grayScale.Set(8, Rgb(0x5F5F5F), Strings.Colors.Gray80);
			grayScale.Set(9, Rgb(0x4D4D4D), Strings.Colors.Gray80);

			// Cloned from grayScale rather than office. Every index from 2 to 9 is overwritten, so
			// only the entry count and entries 0 and 1 are actually inherited, and those still
			// match Office.
			RibbonColorPalette apex = grayScale.Clone(Strings.Palettes.Apex);
			_builtIns[OfficeColorPalette.Apex] = apex;
			apex.Set(2, Rgb(0xC9C2D1), Strings.Colors.Lavender);
			apex.Set(3, Rgb(0x69676D), Strings.Colors.Gray50);
			apex.Set(4, Rgb(0xCEB966), Strings.Colors.Tan);
			apex.Set(5, Rgb(0x9CB084), Strings.Colors.OliveGreen);
			apex.Set(6, Rgb(0x6BB1C9), Strings.Colors.Aqua);
			apex.Set(7, Rgb(0x6585CF), Strings.Colors.Blue);
			apex.Set(8, Rgb(0x7E6BC9), Strings.Colors.Lavender);
			apex.Set(9, Rgb(0xA379BB), Strings.Colors.Lavender);

			// Same pattern: clone the previous theme under a new name, register it, then replace
			// entries 2 to 9 with this theme's colors and names.
			RibbonColorPalette aspect = apex.Clone(Strings.Palettes.Aspect);
			_builtIns[OfficeColorPalette.Aspect] = aspect;
			aspect.Set(2, Rgb(0xE3DED1), Strings.Colors.Tan);
			aspect.Set(3, Rgb(0x323232), Strings.Colors.Gray80);
			aspect.Set(4, Rgb(0xF07F09), Strings.Colors.Orange);
			aspect.Set(5, Rgb(0x9F2936), Strings.Colors.Red);
			aspect.Set(6, Rgb(0x1B587C), Strings.Colors.DarkBlue);
			aspect.Set(7, Rgb(0x4E8542), Strings.Colors.DarkGreen);
			aspect.Set(8, Rgb(0x604878), Strings.Colors.DarkPurple);
			aspect.Set(9, Rgb(0xC19859), Strings.Colors.Tan);

			RibbonColorPalette civic = aspect.Clone(Strings.Palettes.Civic);
			_builtIns[OfficeColorPalette.Civic] = civic;
			civic.Set(2, Rgb(0xC5D1D7), Strings.Colors.IceBlue);
			civic.Set(3, Rgb(0x646B86), Strings.Colors.BlueGray);
			civic.Set(4, Rgb(0xD16349), Strings.Colors.Red);
			civic.Set(5, Rgb(0xCCB400), Strings.Colors.DarkYellow);
			civic.Set(6, Rgb(0x8CADAE), Strings.Colors.Teal);
			civic.Set(7, Rgb(0x8C7B70), Strings.Colors.Brown);
			civic.Set(8, Rgb(0x8FB08C), Strings.Colors.Green);
			civic.Set(9, Rgb(0xD19049), Strings.Colors.Orange);

			RibbonColorPalette concourse = civic.Clone(Strings.Palettes.Concourse);
			_builtIns[OfficeColorPalette.Concourse] = concourse;
			concourse.Set(2, Rgb(0xDEF5FA), Strings.Colors.LightTurquoise);
			concourse.Set(3, Rgb(0x464646), Strings.Colors.Gray80);
			concourse.Set(4, Rgb(0x2DA2BF), Strings.Colors.Turquoise);
			concourse.Set(5, Rgb(0xDA1F28), Strings.Colors.Red);
			concourse.Set(6, Rgb(0xEB641B), Strings.Colors.Orange);
			concourse.Set(7, Rgb(0x39639D), Strings.Colors.Blue);
			concourse.Set(8, Rgb(0x474B78), Strings.Colors.Indigo);
			concourse.Set(9, Rgb(0x7D3C4A), Strings.Colors.DarkRed);

			RibbonColorPalette equity = concourse.Clone(Strings.Palettes.Equity);
			_builtIns[OfficeColorPalette.Equity] = equity;
			equity.Set(2, Rgb(0xE9E5DC), Strings.Colors.Tan);
			equity.Set(3, Rgb(0x696464), Strings.Colors.Gray50);
			equity.Set(4, Rgb(0xD34817), Strings.Colors.Orange);
			equity.Set(5, Rgb(0x9B2D1F), Strings.Colors.DarkRed);
			equity.Set(6, Rgb(0xA28E6A), Strings.Colors.Brown);
			equity.Set(7, Rgb(0x956251), Strings.Colors.Brown);
			equity.Set(8, Rgb(0x918485), Strings.Colors.Gray50);
			equity.Set(9, Rgb(0x855D5D), Strings.Colors.Brown);

			// Changing the length of, or entries 0 and 1 of, any palette earlier in the chain
			// changes what every later clone inherits.
			RibbonColorPalette flow = equity.Clone(Strings.Palettes.Flow);
			_builtIns[OfficeColorPalette.Flow] = flow;
			flow.Set(2, Rgb(0xDBF5F9), Strings.Colors.LightTurquoise);
			flow.Set(3, Rgb(0x04617B), Strings.Colors.DarkTeal);
			flow.Set(4, Rgb(0x0F6FC6), Strings.Colors.Blue);
			flow.Set(5, Rgb(0x009DD9), Strings.Colors.Turquoise);
			flow.Set(6, Rgb(0x0BD0D9), Strings.Colors.Turquoise);
			flow.Set(7, Rgb(0x10CF9B), Strings.Colors.BrightGreen);
			flow.Set(8, Rgb(0x7CCA62), Strings.Colors.Green);
			flow.Set(9, Rgb(0xA5C249), Strings.Colors.Lime);

			RibbonColorPalette foundry = flow.Clone(Strings.Palettes.Foundry);
			_builtIns[OfficeColorPalette.Foundry] = foundry;
			foundry.Set(2, Rgb(0xEAEBDE), Strings.Colors.Tan);
			foundry.Set(3, Rgb(0x676A55), Strings.Colors.OliveGreen);
			foundry.Set(4, Rgb(0x72A376), Strings.Colors.Green);
			foundry.Set(5, Rgb(0xB0CCB0), Strings.Colors.LightGreen);
			foundry.Set(6, Rgb(0xA8CDD7), Strings.Colors.SkyBlue);
			foundry.Set(7, Rgb(0xC0BEAF), Strings.Colors.Tan);
			foundry.Set(8, Rgb(0xCEC597), Strings.Colors.Tan);
			foundry.Set(9, Rgb(0xE8B7B7), Strings.Colors.Rose);

			RibbonColorPalette median = foundry.Clone(Strings.Palettes.Median);
			_builtIns[OfficeColorPalette.Median] = median;
			median.Set(2, Rgb(0xEBDDC3), Strings.Colors.Tan);
			median.Set(3, Rgb(0x775F55), Strings.Colors.Brown);
			median.Set(4, Rgb(0x94B6D2), Strings.Colors.IceBlue);
			median.Set(5, Rgb(0xDD8047), Strings.Colors.Orange);
			median.Set(6, Rgb(0xA5AB81), Strings.Colors.OliveGreen);
			median.Set(7, Rgb(0xD8B25C), Strings.Colors.Gold);
			median.Set(8, Rgb(0x7BA79D), Strings.Colors.Green);
			median.Set(9, Rgb(0x968C8C), Strings.Colors.Gray50);

			RibbonColorPalette metro = median.Clone(Strings.Palettes.Metro);
			_builtIns[OfficeColorPalette.Metro] = metro;
			metro.Set(2, Rgb(0xD6ECFF), Strings.Colors.LightBlue);
			metro.Set(3, Rgb(0x4E5B6F), Strings.Colors.BlueGray);
			metro.Set(4, Rgb(0x7FD13B), Strings.Colors.Green);
			metro.Set(5, Rgb(0xEA157A), Strings.Colors.Pink);
			metro.Set(6, Rgb(0xFEB80A), Strings.Colors.Gold);
			metro.Set(7, Rgb(0x00ADDC), Strings.Colors.Turquoise);
			metro.Set(8, Rgb(0x738AC8), Strings.Colors.Periwinkle);
			metro.Set(9, Rgb(0x1AB39F), Strings.Colors.Teal);

			RibbonColorPalette module = metro.Clone(Strings.Palettes.Module);
			_builtIns[OfficeColorPalette.Module] = module;
			module.Set(2, Rgb(0xD4D4D6), Strings.Colors.Gray25);
			module.Set(3, Rgb(0x5A6378), Strings.Colors.BlueGray);
			module.Set(4, Rgb(0xF0AD00), Strings.Colors.Gold);
			module.Set(5, Rgb(0x60B5CC), Strings.Colors.Aqua);
			module.Set(6, Rgb(0xE66C7D), Strings.Colors.Rose);
			module.Set(7, Rgb(0x6BB76D), Strings.Colors.Green);
			module.Set(8, Rgb(0xE88651), Strings.Colors.Orange);
			module.Set(9, Rgb(0xC64847), Strings.Colors.Red);

			RibbonColorPalette opulent = module.Clone(Strings.Palettes.Opulent);
			_builtIns[OfficeColorPalette.Opulent] = opulent;
			opulent.Set(2, Rgb(0xF4E7ED), Strings.Colors.Lavender);
			opulent.Set(3, Rgb(0xB13F9A), Strings.Colors.Pink);
			opulent.Set(4, Rgb(0xB83D68), Strings.Colors.Pink);
			opulent.Set(5, Rgb(0xAC66BB), Strings.Colors.Purple);
			opulent.Set(6, Rgb(0xDE6C36), Strings.Colors.Orange);
			opulent.Set(7, Rgb(0xF9B639), Strings.Colors.Gold);
			opulent.Set(8, Rgb(0xCF6DA4), Strings.Colors.Pink);
			opulent.Set(9, Rgb(0xFA8D3D), Strings.Colors.Orange);

			RibbonColorPalette oriel = opulent.Clone(Strings.Palettes.Oriel);
			_builtIns[OfficeColorPalette.Oriel] = oriel;
			oriel.Set(2, Rgb(0xFFF39D), Strings.Colors.LightYellow);
			oriel.Set(3, Rgb(0x575F6D), Strings.Colors.BlueGray);
			oriel.Set(4, Rgb(0xFE8637), Strings.Colors.Orange);
			oriel.Set(5, Rgb(0x7598D9), Strings.Colors.Blue);
			oriel.Set(6, Rgb(0xB32C16), Strings.Colors.Red);
			oriel.Set(7, Rgb(0xF5CD2D), Strings.Colors.Gold);
			oriel.Set(8, Rgb(0xAEBAD5), Strings.Colors.IceBlue);
			oriel.Set(9, Rgb(0x777C84), Strings.Colors.Gray50);

			// Several names, such as IceBlue or Brown, repeat across entries and themes. The
			// entries are told apart only by index and color, not by name.
			RibbonColorPalette origin = oriel.Clone(Strings.Palettes.Origin);
			_builtIns[OfficeColorPalette.Origin] = origin;
			origin.Set(2, Rgb(0xDDE9EC), Strings.Colors.IceBlue);
			origin.Set(3, Rgb(0x464653), Strings.Colors.Indigo);
			origin.Set(4, Rgb(0x727CA3), Strings.Colors.BlueGray);
			origin.Set(5, Rgb(0x9FB8CD), Strings.Colors.IceBlue);
			origin.Set(6, Rgb(0xD2DA7A), Strings.Colors.Lime);
			origin.Set(7, Rgb(0xFADA7A), Strings.Colors.LightYellow);
			origin.Set(8, Rgb(0xB88472), Strings.Colors.Brown);
			origin.Set(9, Rgb(0x8E736A), Strings.Colors.Brown);

			RibbonColorPalette paper = origin.Clone(Strings.Palettes.Paper);
			_builtIns[OfficeColorPalette.Paper] = paper;
			paper.Set(2, Rgb(0xFEFAC9), Strings.Colors.LightYellow);
			paper.Set(3, Rgb(0x444D26), Strings.Colors.DarkGreen);
			paper.Set(4, Rgb(0xA5B592), Strings.Colors.OliveGreen);
			paper.Set(5, Rgb(0xF3A447), Strings.Colors.Orange);
			paper.Set(6, Rgb(0xE7BC29), Strings.Colors.Gold);
			paper.Set(7, Rgb(0xD092A7), Strings.Colors.Lavender);
			paper.Set(8, Rgb(0x9C85C0), Strings.Colors.Lavender);
			paper.Set(9, Rgb(0x809EC2), Strings.Colors.BlueGray);

			RibbonColorPalette solstice = paper.Clone(Strings.Palettes.Solstice);
			_builtIns[OfficeColorPalette.Solstice] = solstice;
			solstice.Set(2, Rgb(0xE7DEC9), Strings.Colors.Tan);
			solstice.Set(3, Rgb(0x4F271C), Strings.Colors.Brown);
			solstice.Set(4, Rgb(0x3891A7), Strings.Colors.Aqua);
			solstice.Set(5, Rgb(0xFEB80A), Strings.Colors.Gold);
			solstice.Set(6, Rgb(0xC32D2E), Strings.Colors.Red);
			solstice.Set(7, Rgb(0x84AA33), Strings.Colors.Green);
			solstice.Set(8, Rgb(0x964305), Strings.Colors.Brown);
			solstice.Set(9, Rgb(0x475A8D), Strings.Colors.Indigo);

			RibbonColorPalette technic = solstice.Clone(Strings.Palettes.Technic);
			_builtIns[OfficeColorPalette.Technic] = technic;
			technic.Set(2, Rgb(0xD4D2D0), Strings.Colors.Gray25);
			technic.Set(3, Rgb(0x3B3B3B), Strings.Colors.Gray80);
			technic.Set(4, Rgb(0x6EA0B0), Strings.Colors.Aqua);
			technic.Set(5, Rgb(0xCCAF0A), Strings.Colors.Gold);
			technic.Set(6, Rgb(0x8D89A4), Strings.Colors.Lavender);
			technic.Set(7, Rgb(0x748560), Strings.Colors.OliveGreen);
			technic.Set(8, Rgb(0x9E9273), Strings.Colors.Brown);
			technic.Set(9, Rgb(0x7E848D), Strings.Colors.Gray50);

			RibbonColorPalette trek = technic.Clone(Strings.Palettes.Trek);
			_builtIns[OfficeColorPalette.Trek] = trek;
			trek.Set(2, Rgb(0xFBEEC9), Strings.Colors.LightYellow);
			trek.Set(3, Rgb(0x4E3B30), Strings.Colors.Brown);
			trek.Set(4, Rgb(0xF0A22E), Strings.Colors.Orange);
			trek.Set(5, Rgb(0xA5644E), Strings.Colors.Brown);
			trek.Set(6, Rgb(0xB58B80), Strings.Colors.Brown);
			trek.Set(7, Rgb(0xC3986D), Strings.Colors.Brown);
			trek.Set(8, Rgb(0xA19574), Strings.Colors.Brown);
			trek.Set(9, Rgb(0xC17529), Strings.Colors.Orange);

			RibbonColorPalette urban = trek.Clone(Strings.Palettes.Urban);
			_builtIns[OfficeColorPalette.Urban] = urban;
			urban.Set(2, Rgb(0xDEDEDE), Strings.Colors.Gray25);
			urban.Set(3, Rgb(0x424456), Strings.Colors.BlueGray);
			urban.Set(4, Rgb(0x53548A), Strings.Colors.Indigo);
			urban.Set(5, Rgb(0x438086), Strings.Colors.Teal);
			urban.Set(6, Rgb(0xA04DA3), Strings.Colors.Purple);
			urban.Set(7, Rgb(0xC4652D), Strings.Colors.Orange);
			urban.Set(8, Rgb(0x8B5D3D), Strings.Colors.Brown);
			urban.Set(9, Rgb(0x5C92B5), Strings.Colors.BlueGray);

			// Verve is the last palette in the chain. Its Set calls change only its own entries,
			// because Clone created new entries for it.
			RibbonColorPalette verve = urban.Clone(Strings.Palettes.Verve);
			_builtIns[OfficeColorPalette.Verve] = verve;
			verve.Set(2, Rgb(0xD2D2D2), Strings.Colors.Gray25);
			verve.Set(3, Rgb(0x666666), Strings.Colors.Gray50);
			verve.Set(4, Rgb(0xFF388C), Strings.Colors.Pink);
			verve.Set(5, Rgb(0xE40059), Strings.Colors.Pink);
			verve.Set(6, Rgb(0x9C007F), Strings.Colors.Plum);
			verve.Set(7, Rgb(0x68007F), Strings.Colors.DarkPurple);
			verve.Set(8, Rgb(0x005BD3), Strings.Colors.Blue);
			verve.Set(9, Rgb(0x00349E), Strings.Colors.DarkBlue);
		}

		/// <summary>
		/// Registers a color that is known by its ARGB value.
		/// </summary>
		/// <param name="c">The color to register.</param>
		private static void AddKnown(Color c)
		{
			// ToArgb packs alpha, red, green and blue into one int, so colors that differ only in
			// alpha become separate keys.
			int argb = c.ToArgb();
			// A value that is already present is skipped instead of letting Dictionary.Add throw
			// on the duplicate key. The first color registered for an ARGB value wins.
			if(!_knownColors.ContainsKey(argb))
			{
				_knownColors.Add(argb, c);
			}
		}

		/// <summary>
		/// Internal helper function for converting a numeric value to a color and setting
		/// the alpha channel to max.
		/// </summary>
		/// <param name="rgb">The numeric value.</param>
		/// <returns>The color.</returns>
		private static Color Rgb(int rgb)
		{
			// The constant is larger than int.MaxValue, so unchecked is needed for the cast.
			// OR-ing it sets the alpha byte to 255 whatever the input's top byte held. For
			// example, 0xC00000 becomes 0xFFC00000 before the named-color lookup.
			return ColorFromArgb(rgb | unchecked((int)0xFF000000));
		}

		#endregion Private Methods
	}
}
