/*
 * Holds an ordered list of named colors and builds, once, a table of shared palettes keyed by
 * Office2007ColorTheme. Entries are ColorPaletteEntry objects created only here; Add appends them
 * and Set rewrites one in place, so a palette stays mutable after it is handed out.
 * GetColorPalette fills the static table on its first call through BuildThemeTable, which fills
 * three palettes directly and derives the rest by Clone followed by Set on indices 2 to 9. Rgb
 * turns a packed 0xRRGGBB integer into an opaque Color for those tables, and the class enumerates
 * its entries in insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace BELVIVAN.ColorPicker
{
    /// <summary>
    /// Index order is insertion order, and no member removes a single entry, so indices only change
    /// when Clear empties the list.
    /// </summary>
    public sealed class ColorPalette : IEnumerable<ColorPaletteEntry>
    {
        /// <summary>
        /// Backing list for the indexer, Count, the searches and enumeration; entries are held by
        /// reference, so changing an entry returned by the indexer changes this palette.
        /// </summary>
        List<ColorPaletteEntry> _entries;
        /// <summary>
        /// Display name only; changing it through ThemeName does not move the palette to another
        /// key in the built-in table.
        /// </summary>
        string _themeName;
        /// <summary>
        /// Shared by all instances and filled lazily by BuildThemeTable; it stays null until the
        /// first GetColorPalette call.
        /// </summary>
        static Dictionary<Office2007ColorTheme, ColorPalette> _builtIns;

        /// <summary>
        /// Starts empty; themeName is stored as given, null included.
        /// </summary>
        public ColorPalette(string themeName)
        {
            _entries = new List<ColorPaletteEntry>();
            _themeName = themeName;
        }

        public string ThemeName
        {
            get
            {
                return _themeName;
            }
            set
            {
                _themeName = value;
            }
        }

        /// <summary>
        /// Read-only slot, but the returned entry is the stored object, not a copy; an index below
        /// 0 or at or past Count throws ArgumentOutOfRangeException from the list.
        /// </summary>
        public ColorPaletteEntry this[int index]
        {
            get { return _entries[index]; }
        }

        public int Count
        {
            get { return _entries.Count; }
        }

        /// <summary>
        /// Linear scan using Color.Equals, which compares every channel including alpha, so a
        /// semi-transparent version of a palette color is not found.
        /// </summary>
        public bool Contains(Color color)
        {
            for (int i = 0; i < _entries.Count; i++)
            {
                if (_entries[i].Color.Equals(color))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first matching position or -1. Duplicates resolve to the earliest: in the
        /// GrayScale palette black sits at index 1 and again at index 3, so IndexOf of black gives
        /// 1.
        /// </summary>
        public int IndexOf(Color color)
        {
            for (int i = 0; i < _entries.Count; i++)
            {
                if (_entries[i].Color.Equals(color))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Without a name, the entry names itself from the color's ToString text and gets an empty
        /// description.
        /// </summary>
        public void Add(Color color)
        {
            _entries.Add(new ColorPaletteEntry(color));
        }

        /// <summary>
        /// The description defaults to the empty string.
        /// </summary>
        public void Add(Color color, string colorName)
        {
            _entries.Add(new ColorPaletteEntry(color, colorName));
        }

        /// <summary>
        /// None of the Add overloads checks for an equal color already present, so a repeat becomes
        /// a second entry that IndexOf never returns.
        /// </summary>
        public void Add(Color color, string colorName, string description)
        {
            _entries.Add(new ColorPaletteEntry(color, colorName, description));
        }

        /// <summary>
        /// Changes the entry in place, so every holder of that entry object sees the new color; the
        /// name is reset to the color's ToString text and the description is kept.
        /// </summary>
        public void Set(int index, Color color)
        {
            _entries[index].SetColor(color);
        }

        /// <summary>
        /// Replaces the color and name but leaves the description, which is how the derived theme
        /// palettes keep the Office labels such as Accent 1.
        /// </summary>
        public void Set(int index, Color color, string colorName)
        {
            _entries[index].SetColor(color, colorName);
        }

        /// <summary>
        /// On a palette obtained from GetColorPalette, this empties the shared instance for every
        /// later caller.
        /// </summary>
        public void Clear()
        {
            _entries.Clear();
        }

        /// <summary>
        /// Copies at entry level: each entry is rebuilt with the same color, name and description,
        /// so Set on the copy cannot reach the source palette. BuildThemeTable relies on this to
        /// derive one theme from another.
        /// </summary>
        public ColorPalette Clone(string themeName)
        {
            ColorPalette palette = new ColorPalette(themeName);
            foreach (ColorPaletteEntry entry in _entries)
            {
                palette._entries.Add(new ColorPaletteEntry(entry.Color, entry.ColorName, entry.Description));
            }
            return palette;
        }

        /// <summary>
        /// Returns the shared palette itself, not a copy, so changes made by a caller show up in
        /// every later call; Clone gives a private copy to edit.
        /// </summary>
        public static ColorPalette GetColorPalette(Office2007ColorTheme colorPalette)
        {
            // The table is built on first use, and later calls reuse it.
            if (_builtIns == null)
            {
                BuildThemeTable();
            }
            // Each of the 23 enum values has a key; a value cast from an integer outside the enum
            // throws KeyNotFoundException.
            return _builtIns[colorPalette];
        }

        /// <summary>
        /// Each palette is stored in the table before it is filled, which works because the table
        /// holds the same object. A derived theme must be cloned only after its source is finished,
        /// since Clone copies the entries as they are at that moment.
        /// </summary>
        static void BuildThemeTable()
        {
            // Replaces any earlier table; GetColorPalette calls this only while the field is null.
            _builtIns = new Dictionary<Office2007ColorTheme, ColorPalette>();

            // Standard and Highlight are flat lists of ten named colors with empty descriptions.
            ColorPalette standard = new ColorPalette("Standard");
            _builtIns[Office2007ColorTheme.Standard] = standard;
            standard.Add(Rgb(0x00C00000), "Dark Red");
            standard.Add(Rgb(0x00FF0000), "Red");
            standard.Add(Rgb(0x00FFC000), "Orange");
            standard.Add(Rgb(0x00FFFF00), "Yellow");
            standard.Add(Rgb(0x0092D050), "Light Green");
            standard.Add(Rgb(0x0000B050), "Green");
            standard.Add(Rgb(0x0000B0F0), "Light Blue");
            standard.Add(Rgb(0x000070C0), "Blue");
            standard.Add(Rgb(0x00002060), "Dark Blue");
            standard.Add(Rgb(0x007030A0), "Purple");

            ColorPalette highlight = new ColorPalette("Highlight");
            _builtIns[Office2007ColorTheme.Highlight] = highlight;
            highlight.Add(Rgb(0x00FFFF00), "Yellow");
            highlight.Add(Rgb(0x0000FF00), "Bright Green");
            highlight.Add(Rgb(0x00FF00FF), "Pink");
            highlight.Add(Rgb(0x000000FF), "Blue");
            highlight.Add(Rgb(0x00FF0000), "Red");
            highlight.Add(Rgb(0x00008080), "Teal");
            highlight.Add(Rgb(0x00008000), "Green");
            highlight.Add(Rgb(0x00800080), "Violet");
            highlight.Add(Rgb(0x00808080), "Gray-50%");
            highlight.Add(Rgb(0x00000000), "Black");

            // The Office palette is the template for every theme after it: index 0 is the
            // background, 1 the text color, 2 and 3 the second background and text pair, and 4 to
            // 9 the six accents, as its descriptions say.
            ColorPalette office = new ColorPalette("Office");
            _builtIns[Office2007ColorTheme.Office] = office;
            office.Add(Rgb(0x00FFFFFF), "White", "Background 1");
            office.Add(Rgb(0x00000000), "Black", "Text 1");
            office.Add(Rgb(0x00EEECE1), "Tan", "Background 2");
            office.Add(Rgb(0x001F497D), "Dark Blue", "Text 2");
            office.Add(Rgb(0x004F81BD), "Blue", "Accent 1");
            office.Add(Rgb(0x00C0504D), "Red", "Accent 2");
            office.Add(Rgb(0x009BBB59), "Olive Green", "Accent 3");
            office.Add(Rgb(0x008064A2), "Purple", "Accent 4");
            office.Add(Rgb(0x004BACC6), "Aqua", "Accent 5");
            office.Add(Rgb(0x00F79646), "Orange", "Accent 6");

            // GrayScale and every later theme overwrite exactly indices 2 through 9. From the
            // clone source they therefore inherit only entries 0 and 1, White and Black, plus the
            // Office descriptions; for example, Apex index 4 keeps the description Accent 1 while
            // its name becomes Tan.
            ColorPalette gray = office.Clone("GrayScale");
            _builtIns[Office2007ColorTheme.GrayScale] = gray;
            gray.Set(2, Rgb(0x00F8F8F8), "White");
            gray.Set(3, Rgb(0x00000000), "Black");
            gray.Set(4, Rgb(0x00DDDDDD), "Gray-25%");
            gray.Set(5, Rgb(0x00B2B2B2), "Gray-25%");
            gray.Set(6, Rgb(0x00969696), "Gray-50%");
            gray.Set(7, Rgb(0x00808080), "Gray-50%");
            gray.Set(8, Rgb(0x005F5F5F), "Gray-80%");
            gray.Set(9, Rgb(0x004D4D4D), "Gray-80%");

            // Apex through Equity each clone the theme finished just above them; because indices 2
            // to 9 are all replaced, the choice of source does not change the result.
            ColorPalette apex = gray.Clone("Apex");
            _builtIns[Office2007ColorTheme.Apex] = apex;
            apex.Set(2, Rgb(0x00C9C2D1), "Lavender");
            apex.Set(3, Rgb(0x0069676D), "Gray-50%");
            apex.Set(4, Rgb(0x00CEB966), "Tan");
            apex.Set(5, Rgb(0x009CB084), "Olive Green");
            apex.Set(6, Rgb(0x006BB1C9), "Aqua");
            apex.Set(7, Rgb(0x006585CF), "Blue");
            apex.Set(8, Rgb(0x007E6BC9), "Lavender");
            apex.Set(9, Rgb(0x00A379BB), "Lavender");

            ColorPalette aspect = apex.Clone("Aspect");
            _builtIns[Office2007ColorTheme.Aspect] = aspect;
            aspect.Set(2, Rgb(0x00E3DED1), "Tan");
            aspect.Set(3, Rgb(0x00323232), "Gray-80%");
            aspect.Set(4, Rgb(0x00F07F09), "Orange");
            aspect.Set(5, Rgb(0x009F2936), "Red");
            aspect.Set(6, Rgb(0x001B587C), "Dark Blue");
            aspect.Set(7, Rgb(0x004E8542), "Dark Green");
            aspect.Set(8, Rgb(0x00604878), "Dark Purple");
            aspect.Set(9, Rgb(0x00C19859), "Tan");

            ColorPalette civic = aspect.Clone("Civic");
            _builtIns[Office2007ColorTheme.Civic] = civic;
            civic.Set(2, Rgb(0x00C5D1D7), "Ice Blue");
            civic.Set(3, Rgb(0x00646B86), "Blue-Gray");
            civic.Set(4, Rgb(0x00D16349), "Red");
            civic.Set(5, Rgb(0x00CCB400), "Dark Yellow");
            civic.Set(6, Rgb(0x008CADAE), "Teal");
            civic.Set(7, Rgb(0x008C7B70), "Brown");
            civic.Set(8, Rgb(0x008FB08C), "Green");
            civic.Set(9, Rgb(0x00D19049), "Orange");

            ColorPalette concourse = civic.Clone("Concourse");
            _builtIns[Office2007ColorTheme.Concourse] = concourse;
            concourse.Set(2, Rgb(0x00DEF5FA), "Light Turquoise");
            concourse.Set(3, Rgb(0x00464646), "Gray-80%");
            concourse.Set(4, Rgb(0x002DA2BF), "Turquoise");
            concourse.Set(5, Rgb(0x00DA1F28), "Red");
            concourse.Set(6, Rgb(0x00EB641B), "Orange");
            concourse.Set(7, Rgb(0x0039639D), "Blue");
            concourse.Set(8, Rgb(0x00474B78), "Indigo");
            concourse.Set(9, Rgb(0x007D3C4A), "Dark Red");

            // Equity then serves as the clone source for every remaining theme; it is not changed
            // after this block, so each of those copies starts from the same ten entries.
            ColorPalette equity = concourse.Clone("Equity");
            _builtIns[Office2007ColorTheme.Equity] = equity;
            equity.Set(2, Rgb(0x00E9E5DC), "Tan");
            equity.Set(3, Rgb(0x00696464), "Gray-50%");
            equity.Set(4, Rgb(0x00D34817), "Orange");
            equity.Set(5, Rgb(0x009B2D1F), "Dark Red");
            equity.Set(6, Rgb(0x00A28E6A), "Brown");
            equity.Set(7, Rgb(0x00956251), "Brown");
            equity.Set(8, Rgb(0x00918485), "Gray-50%");
            equity.Set(9, Rgb(0x00855D5D), "Brown");

            ColorPalette flow = equity.Clone("Flow");
            _builtIns[Office2007ColorTheme.Flow] = flow;
            flow.Set(2, Rgb(0x00DBF5F9), "Light Turquoise");
            flow.Set(3, Rgb(0x0004617B), "Dark Teal");
            flow.Set(4, Rgb(0x000F6FC6), "Blue");
            flow.Set(5, Rgb(0x00009DD9), "Turquoise");
            flow.Set(6, Rgb(0x000BD0D9), "Turquoise");
            flow.Set(7, Rgb(0x0010CF9B), "Bright Green");
            flow.Set(8, Rgb(0x007CCA62), "Green");
            flow.Set(9, Rgb(0x00A5C249), "Lime");

            ColorPalette foundry = equity.Clone("Foundry");
            _builtIns[Office2007ColorTheme.Foundry] = foundry;
            foundry.Set(2, Rgb(0x00EAEBDE), "Tan");
            foundry.Set(3, Rgb(0x00676A55), "Olive Green");
            foundry.Set(4, Rgb(0x0072A376), "Green");
            foundry.Set(5, Rgb(0x00B0CCB0), "Light Green");
            foundry.Set(6, Rgb(0x00A8CDD7), "Sky Blue");
            foundry.Set(7, Rgb(0x00C0BEAF), "Tan");
            foundry.Set(8, Rgb(0x00CEC597), "Tan");
            foundry.Set(9, Rgb(0x00E8B7B7), "Rose");

            ColorPalette median = equity.Clone("Median");
            _builtIns[Office2007ColorTheme.Median] = median;
            median.Set(2, Rgb(0x00EBDDC3), "Tan");
            median.Set(3, Rgb(0x00775F55), "Brown");
            median.Set(4, Rgb(0x0094B6D2), "Ice Blue");
            median.Set(5, Rgb(0x00DD8047), "Orange");
            median.Set(6, Rgb(0x00A5AB81), "Olive Green");
            median.Set(7, Rgb(0x00D8B25C), "Gold");
            median.Set(8, Rgb(0x007BA79D), "Green");
            median.Set(9, Rgb(0x00968C8C), "Gray-50%");

            ColorPalette metro = equity.Clone("Metro");
            _builtIns[Office2007ColorTheme.Metro] = metro;
            metro.Set(2, Rgb(0x00D6ECFF), "Light Blue");
            metro.Set(3, Rgb(0x004E5B6F), "Blue-Gray");
            metro.Set(4, Rgb(0x007FD13B), "Green");
            metro.Set(5, Rgb(0x00EA157A), "Pink");
            metro.Set(6, Rgb(0x00FEB80A), "Gold");
            metro.Set(7, Rgb(0x0000ADDC), "Turquoise");
            metro.Set(8, Rgb(0x00738AC8), "Periwinkle");
            metro.Set(9, Rgb(0x001AB39F), "Teal");

            ColorPalette module = equity.Clone("Module");
            _builtIns[Office2007ColorTheme.Module] = module;
            module.Set(2, Rgb(0x00D4D4D6), "Gray-25%");
            module.Set(3, Rgb(0x005A6378), "Blue-Gray");
            module.Set(4, Rgb(0x00F0AD00), "Gold");
            module.Set(5, Rgb(0x0060B5CC), "Aqua");
            module.Set(6, Rgb(0x00E66C7D), "Rose");
            module.Set(7, Rgb(0x006BB76D), "Green");
            module.Set(8, Rgb(0x00E88651), "Orange");
            module.Set(9, Rgb(0x00C64847), "Red");

            ColorPalette opulent = equity.Clone("Opulent");
            _builtIns[Office2007ColorTheme.Opulent] = opulent;
            opulent.Set(2, Rgb(0x00F4E7ED), "Lavender");
            opulent.Set(3, Rgb(0x00B13F9A), "Pink");
            opulent.Set(4, Rgb(0x00B83D68), "Pink");
            opulent.Set(5, Rgb(0x00AC66BB), "Purple");
            opulent.Set(6, Rgb(0x00DE6C36), "Orange");
            opulent.Set(7, Rgb(0x00F9B639), "Gold");
            opulent.Set(8, Rgb(0x00CF6DA4), "Pink");
            opulent.Set(9, Rgb(0x00FA8D3D), "Orange");

            ColorPalette oriel = equity.Clone("Oriel");
            _builtIns[Office2007ColorTheme.Oriel] = oriel;
            oriel.Set(2, Rgb(0x00FFF39D), "Light Yellow");
            oriel.Set(3, Rgb(0x00575F6D), "Blue-Gray");
            oriel.Set(4, Rgb(0x00FE8637), "Orange");
            oriel.Set(5, Rgb(0x007598D9), "Blue");
            oriel.Set(6, Rgb(0x00B32C16), "Red");
            oriel.Set(7, Rgb(0x00F5CD2D), "Gold");
            oriel.Set(8, Rgb(0x00AEBAD5), "Ice Blue");
            oriel.Set(9, Rgb(0x00777C84), "Gray-50%");

            ColorPalette origin = equity.Clone("Origin");
            _builtIns[Office2007ColorTheme.Origin] = origin;
            origin.Set(2, Rgb(0x00DDE9EC), "Ice Blue");
            origin.Set(3, Rgb(0x00464653), "Indigo");
            origin.Set(4, Rgb(0x00727CA3), "Blue-Gray");
            origin.Set(5, Rgb(0x009FB8CD), "Ice Blue");
            origin.Set(6, Rgb(0x00D2DA7A), "Lime");
            origin.Set(7, Rgb(0x00FADA7A), "Light Yellow");
            origin.Set(8, Rgb(0x00B88472), "Brown");
            origin.Set(9, Rgb(0x008E736A), "Brown");

            ColorPalette paper = equity.Clone("Paper");
            _builtIns[Office2007ColorTheme.Paper] = paper;
            paper.Set(2, Rgb(0x00FEFAC9), "Light Yellow");
            paper.Set(3, Rgb(0x00444D26), "Dark Green");
            paper.Set(4, Rgb(0x00A5B592), "Olive Green");
            paper.Set(5, Rgb(0x00F3A447), "Orange");
            paper.Set(6, Rgb(0x00E7BC29), "Gold");
            paper.Set(7, Rgb(0x00D092A7), "Lavender");
            paper.Set(8, Rgb(0x009C85C0), "Lavender");
            paper.Set(9, Rgb(0x00809EC2), "Blue-Gray");

            ColorPalette solstice = equity.Clone("Solstice");
            _builtIns[Office2007ColorTheme.Solstice] = solstice;
            solstice.Set(2, Rgb(0x00E7DEC9), "Tan");
            solstice.Set(3, Rgb(0x004F271C), "Brown");
            solstice.Set(4, Rgb(0x003891A7), "Aqua");
            solstice.Set(5, Rgb(0x00FEB80A), "Gold");
            solstice.Set(6, Rgb(0x00C32D2E), "Red");
            solstice.Set(7, Rgb(0x0084AA33), "Green");
            solstice.Set(8, Rgb(0x00964305), "Brown");
            solstice.Set(9, Rgb(0x00475A8D), "Indigo");

            ColorPalette technic = equity.Clone("Technic");
            _builtIns[Office2007ColorTheme.Technic] = technic;
            technic.Set(2, Rgb(0x00D4D2D0), "Gray-25%");
            technic.Set(3, Rgb(0x003B3B3B), "Gray-80%");
            technic.Set(4, Rgb(0x006EA0B0), "Aqua");
            technic.Set(5, Rgb(0x00CCAF0A), "Gold");
            technic.Set(6, Rgb(0x008D89A4), "Lavender");
            technic.Set(7, Rgb(0x00748560), "Olive Green");
            technic.Set(8, Rgb(0x009E9273), "Brown");
            technic.Set(9, Rgb(0x007E848D), "Gray-50%");

            ColorPalette trek = equity.Clone("Trek");
            _builtIns[Office2007ColorTheme.Trek] = trek;
            trek.Set(2, Rgb(0x00FBEEC9), "Light Yellow");
            trek.Set(3, Rgb(0x004E3B30), "Brown");
            trek.Set(4, Rgb(0x00F0A22E), "Orange");
            trek.Set(5, Rgb(0x00A5644E), "Brown");
            trek.Set(6, Rgb(0x00B58B80), "Brown");
            trek.Set(7, Rgb(0x00C3986D), "Brown");
            trek.Set(8, Rgb(0x00A19574), "Brown");
            trek.Set(9, Rgb(0x00C17529), "Orange");

            ColorPalette urban = equity.Clone("Urban");
            _builtIns[Office2007ColorTheme.Urban] = urban;
            urban.Set(2, Rgb(0x00DEDEDE), "Gray-25%");
            urban.Set(3, Rgb(0x00424456), "Blue-Gray");
            urban.Set(4, Rgb(0x0053548A), "Indigo");
            urban.Set(5, Rgb(0x00438086), "Teal");
            urban.Set(6, Rgb(0x00A04DA3), "Purple");
            urban.Set(7, Rgb(0x00C4652D), "Orange");
            urban.Set(8, Rgb(0x008B5D3D), "Brown");
            urban.Set(9, Rgb(0x005C92B5), "Blue-Gray");

            ColorPalette verve = equity.Clone("Verve");
            _builtIns[Office2007ColorTheme.Verve] = verve;
            verve.Set(2, Rgb(0x00D2D2D2), "Gray-25%");
            verve.Set(3, Rgb(0x00666666), "Gray-50%");
            verve.Set(4, Rgb(0x00FF388C), "Pink");
            verve.Set(5, Rgb(0x00E40059), "Pink");
            verve.Set(6, Rgb(0x009C007F), "Plum");
            verve.Set(7, Rgb(0x0068007F), "Dark Purple");
            verve.Set(8, Rgb(0x00005BD3), "Blue");
            verve.Set(9, Rgb(0x0000349E), "Dark Blue");
        }

        /// <summary>
        /// Unpacks a 0xRRGGBB integer: the top byte is masked away and alpha is always 255. For
        /// 0x00C00000, red is 0xC0 = 192 and green and blue are 0, giving opaque (255, 192, 0, 0).
        /// </summary>
        static Color Rgb(int rgb)
        {
            // Masking before the shift keeps a nonzero top byte, such as that of a negative int,
            // out of the red channel.
            byte r = (byte)((rgb & 0xFF0000) >> 16);
            byte g = (byte)((rgb & 0x00FF00) >> 8);
            byte b = (byte)(rgb & 0x0000FF);
            return Color.FromArgb(255, r, g, b);
        }

        #region IEnumerable<ColorPaletteEntry> Members

        /// <summary>
        /// Both enumerators hand out the list's own enumerator, so Add or Clear during a foreach
        /// throws InvalidOperationException, while Set does not, because it changes an entry and
        /// not the list.
        /// </summary>
        IEnumerator<ColorPaletteEntry> IEnumerable<ColorPaletteEntry>.GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        #endregion
    }
}
