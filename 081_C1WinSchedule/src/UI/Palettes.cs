/*
 * Holds the schedule's color palettes in a collection looked up by each palette's key color, and
 * refills it with one of four fixed sets of built-in palettes. Each Fill method first clears the
 * collection and then adds its set in a fixed order, so the last Fill called decides the whole
 * contents and their index order. The static default properties build a fresh palette on every
 * access; the fill methods reuse them, so a default and the matching entry in the collection are
 * separate objects with equal colors. Because items are keyed by color, two palettes in one set
 * must never share a key color.
 */
using System.Collections.ObjectModel;
using System.Drawing;
namespace C1.Win.Schedule.UI
{
    /// <summary>
    /// KeyedCollection keeps both a list order and a Color-to-Palette lookup, so callers can use
    /// this[int] for position or this[Color] for the palette with that key color. Adding an item
    /// whose key equals one already present throws ArgumentException, and looking up an absent
    /// color throws KeyNotFoundException.
    /// </summary>
    public class Palettes : KeyedCollection<Color, Palette>
    {
        /// <summary>
        /// The collection calls this on every insert or replace to index the item under its
        /// KeyColor, so a palette's key is fixed by what KeyColor returns at that moment. A null
        /// item reaches item.KeyColor and throws NullReferenceException.
        /// </summary>
        protected override Color GetKeyForItem(Palette item)
        {
            return item.KeyColor;
        }
        /// <summary>
        /// Expression-bodied, so each read calls CreateOffice2007Palette again and returns a new
        /// instance built from these ten colors; comparing two reads by reference gives false.
        /// </summary>
        internal static Palette Office2007DefaultBlue  => Palette.CreateOffice2007Palette(Color.FromArgb(231, 239, 247), Color.FromArgb(165, 190, 231), Color.FromArgb(214, 227, 247), Color.FromArgb(140, 174, 222), Color.FromArgb(231, 239, 255), Color.FromArgb(198, 215, 239), Color.FromArgb(90, 142, 206), Color.FromArgb(41, 77, 123), Color.FromArgb(49, 97, 156), Color.FromArgb(82, 97, 165));
        /// <summary>
        /// Same ten-color layout as the blue default; the same arguments always go to the factory,
        /// so repeated reads give palettes with equal colors but distinct objects.
        /// </summary>
        internal static Palette Office2007DefaultBlack => Palette.CreateOffice2007Palette(Color.FromArgb(239, 235, 239), Color.FromArgb(198, 203, 214), Color.FromArgb(222, 227, 231), Color.FromArgb(181, 182, 189), Color.FromArgb(231, 227, 239), Color.FromArgb(181, 186, 198), Color.FromArgb(148, 154, 165), Color.FromArgb(74, 81, 90), Color.FromArgb(99, 105, 115), Color.FromArgb(123, 105, 115));
        /// <summary>
        /// Replaces the contents with fifteen Office 2007 palettes, the two defaults first. Every
        /// entry goes through CreateOffice2007Palette with ten colors in the same argument order,
        /// so adding a variant means passing ten colors in that order.
        /// </summary>
        internal void FillOffice2007Palettes()
        {
            // Clearing first lets this method be called again, or after another Fill method,
            // without duplicate-key exceptions from palettes that are already present.
            Clear();
            // The blue default goes at index 0 and the black default at index 1, so positional
            // lookups of those two stay stable as long as this order is kept.
            Add(UI.Palettes.Office2007DefaultBlue);
            Add(UI.Palettes.Office2007DefaultBlack);
            // The remaining thirteen entries are built inline rather than through static
            // properties, so nothing outside this method can obtain them before the collection is
            // filled.
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(239, 243, 231), Color.FromArgb(181, 207, 165), Color.FromArgb(222, 235, 214), Color.FromArgb(156, 190, 140), Color.FromArgb(239, 243, 231), Color.FromArgb(206, 223, 198), Color.FromArgb(115, 166, 90), Color.FromArgb(57, 89, 49), Color.FromArgb(82, 113, 57), Color.FromArgb(107, 113, 57)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(247, 235, 239), Color.FromArgb(222, 174, 189), Color.FromArgb(239, 219, 231), Color.FromArgb(214, 150, 173), Color.FromArgb(255, 235, 247), Color.FromArgb(239, 199, 214), Color.FromArgb(189, 105, 132), Color.FromArgb(107, 56, 74), Color.FromArgb(132, 73, 90), Color.FromArgb(156, 73, 99)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(231, 243, 247), Color.FromArgb(165, 207, 206), Color.FromArgb(214, 235, 239), Color.FromArgb(140, 190, 198), Color.FromArgb(239, 243, 247), Color.FromArgb(198, 223, 222), Color.FromArgb(90, 166, 165), Color.FromArgb(49, 89, 90), Color.FromArgb(57, 113, 115), Color.FromArgb(82, 113, 123)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(239, 235, 247), Color.FromArgb(156, 154, 222), Color.FromArgb(222, 219, 247), Color.FromArgb(140, 142, 214), Color.FromArgb(239, 235, 255), Color.FromArgb(206, 203, 239), Color.FromArgb(115, 113, 206), Color.FromArgb(57, 60, 115), Color.FromArgb(74, 77, 148), Color.FromArgb(90, 77, 156)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(231, 243, 239), Color.FromArgb(165, 207, 181), Color.FromArgb(214, 235, 222), Color.FromArgb(140, 195, 156), Color.FromArgb(239, 243, 239), Color.FromArgb(198, 223, 206), Color.FromArgb(90, 166, 115), Color.FromArgb(49, 93, 66), Color.FromArgb(66, 117, 82), Color.FromArgb(90, 117, 90)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(247, 235, 239), Color.FromArgb(222, 174, 173), Color.FromArgb(239, 219, 222), Color.FromArgb(214, 150, 148), Color.FromArgb(255, 235, 239), Color.FromArgb(239, 199, 206), Color.FromArgb(198, 105, 107), Color.FromArgb(107, 56, 57), Color.FromArgb(132, 73, 74), Color.FromArgb(156, 73, 82)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(247, 243, 231), Color.FromArgb(206, 203, 165), Color.FromArgb(231, 231, 214), Color.FromArgb(189, 186, 140), Color.FromArgb(247, 243, 239), Color.FromArgb(222, 219, 198), Color.FromArgb(156, 158, 82), Color.FromArgb(82, 85, 49), Color.FromArgb(107, 109, 57), Color.FromArgb(115, 109, 74)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(239, 235, 247), Color.FromArgb(189, 174, 231), Color.FromArgb(231, 219, 247), Color.FromArgb(173, 154, 222), Color.FromArgb(247, 235, 255), Color.FromArgb(214, 203, 239), Color.FromArgb(140, 109, 206), Color.FromArgb(74, 60, 107), Color.FromArgb(99, 77, 140), Color.FromArgb(107, 77, 148)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(247, 239, 231), Color.FromArgb(206, 195, 165), Color.FromArgb(239, 227, 214), Color.FromArgb(198, 178, 140), Color.FromArgb(255, 243, 239), Color.FromArgb(231, 215, 198), Color.FromArgb(173, 142, 90), Color.FromArgb(90, 77, 49), Color.FromArgb(115, 101, 66), Color.FromArgb(123, 101, 74)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(231, 243, 239), Color.FromArgb(165, 207, 189), Color.FromArgb(214, 235, 231), Color.FromArgb(140, 190, 173), Color.FromArgb(239, 243, 247), Color.FromArgb(198, 223, 214), Color.FromArgb(90, 166, 140), Color.FromArgb(49, 89, 74), Color.FromArgb(57, 113, 99), Color.FromArgb(74, 113, 107)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(231, 239, 247), Color.FromArgb(173, 199, 214), Color.FromArgb(214, 231, 239), Color.FromArgb(148, 182, 206), Color.FromArgb(239, 243, 255), Color.FromArgb(198, 219, 231), Color.FromArgb(99, 150, 181), Color.FromArgb(49, 81, 99), Color.FromArgb(66, 105, 123), Color.FromArgb(82, 105, 132)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(255, 251, 231), Color.FromArgb(255, 231, 156), Color.FromArgb(255, 247, 214), Color.FromArgb(255, 223, 132), Color.FromArgb(255, 251, 239), Color.FromArgb(255, 239, 189), Color.FromArgb(255, 211, 82), Color.FromArgb(181, 150, 66), Color.FromArgb(214, 174, 66), Color.FromArgb(214, 174, 74)));
            Add(Palette.CreateOffice2007Palette(Color.FromArgb(239, 239, 247), Color.FromArgb(173, 190, 222), Color.FromArgb(222, 227, 239), Color.FromArgb(148, 170, 214), Color.FromArgb(239, 239, 255), Color.FromArgb(206, 211, 239), Color.FromArgb(107, 134, 189), Color.FromArgb(57, 73, 107), Color.FromArgb(74, 93, 132), Color.FromArgb(82, 93, 140)));
        }

        /// <summary>
        /// Builds a new two-toned Office 2010 palette on each read from six colors; in this one, as
        /// in every 2010 entry below, the second and fifth arguments are the same color.
        /// </summary>
        internal static Palette Office2010DefaultBlue =>
         Palette.CreateOffice2010Palette(
            Color.FromArgb(230, 237, 247),
            Color.FromArgb(165, 191, 225),
            Color.FromArgb(213, 225, 241),
            Color.FromArgb(141, 174, 217),
            Color.FromArgb(165, 191, 225),
            Color.FromArgb(41, 76, 122));

        /// <summary>
        /// Fresh instance per read, like the blue default; FillOffice2010Palettes adds it at index
        /// 3, not index 1 as in the 2007 set.
        /// </summary>
        internal static Palette Office2010DefaultBlack =>
            Palette.CreateOffice2010Palette(
               Color.FromArgb(232, 234, 238),
               Color.FromArgb(199, 203, 209),
               Color.FromArgb(221, 224, 227),
               Color.FromArgb(176, 182, 190),
               Color.FromArgb(199, 203, 209),
               Color.FromArgb(76, 83, 92));

        /// <summary>
        /// Builds a PaletteOffice2016 of type Office2016 and then sets AlternateMonth to white
        /// through the object initializer; none of the other 2016 entries set AlternateMonth here.
        /// Unlike those entries, its third and fourth colors are equal (0, 120, 212) instead of
        /// ending in (0, 114, 198).
        /// </summary>
        internal static Palette Office365Default => new PaletteOffice2016(PaletteType.Office2016,
               Color.FromArgb(161, 211, 242), Color.White,
               Color.FromArgb(0, 120, 212),
               Color.FromArgb(0, 120, 212)) { AlternateMonth = Color.White };
        /// <summary>
        /// Replaces the contents with fifteen Office 2010 palettes, each made by
        /// CreateOffice2010Palette from six colors. The blue default sits at index 0 and the black
        /// default at index 3, between the inline entries.
        /// </summary>
        internal void FillOffice2010Palettes()
        {
            // Clears first so that switching from another palette set leaves only Office 2010
            // entries and no key collisions with the earlier set.
            Clear();
            Add(Office2010DefaultBlue);
            // Each inline entry repeats the pattern of the defaults: the first four colors run
            // from light to darker tints, the fifth equals the second, and the sixth is the
            // darkest value, for example (63, 91, 50) here.
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(233, 241, 230),
               Color.FromArgb(177, 205, 164),
               Color.FromArgb(220, 232, 214),
               Color.FromArgb(156, 191, 139),
               Color.FromArgb(177, 205, 164),
               Color.FromArgb(63, 91, 50)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(245, 232, 236),
               Color.FromArgb(219, 172, 188),
               Color.FromArgb(239, 217, 225),
               Color.FromArgb(209, 149, 170),
               Color.FromArgb(219, 172, 188),
               Color.FromArgb(105, 58, 74)));
            // Reuses the static black default so that the collection entry has the same colors as
            // Office2010DefaultBlack, though it is a separate object.
            Add(Office2010DefaultBlack);
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(230, 241, 241),
               Color.FromArgb(164, 205, 205),
               Color.FromArgb(214, 232, 232),
               Color.FromArgb(140, 191, 192),
               Color.FromArgb(164, 205, 205),
               Color.FromArgb(50, 91, 91)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(233, 233, 247),
               Color.FromArgb(155, 155, 220),
               Color.FromArgb(219, 219, 242),
               Color.FromArgb(140, 140, 215),
               Color.FromArgb(155, 155, 220),
               Color.FromArgb(62, 62, 113)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(230, 241, 234),
               Color.FromArgb(165, 206, 178),
               Color.FromArgb(214, 233, 220),
               Color.FromArgb(141, 193, 157),
               Color.FromArgb(165, 206, 178),
               Color.FromArgb(51, 92, 64)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(246, 232, 232),
               Color.FromArgb(221, 172, 172),
               Color.FromArgb(239, 217, 217),
               Color.FromArgb(211, 150, 150),
               Color.FromArgb(221, 172, 172),
               Color.FromArgb(107, 58, 58)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(240, 240, 229),
               Color.FromArgb(201, 201, 162),
               Color.FromArgb(230, 230, 213),
               Color.FromArgb(186, 186, 137),
               Color.FromArgb(201, 201, 162),
               Color.FromArgb(87, 87, 48)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(237, 233, 247),
               Color.FromArgb(191, 175, 225),
               Color.FromArgb(226, 219, 241),
               Color.FromArgb(174, 153, 216),
               Color.FromArgb(191, 175, 225),
               Color.FromArgb(77, 61, 111)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(242, 238, 230),
               Color.FromArgb(207, 193, 165),
               Color.FromArgb(233, 227, 214),
               Color.FromArgb(195, 176, 141),
               Color.FromArgb(207, 193, 165),
               Color.FromArgb(93, 79, 51)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(230, 241, 237),
               Color.FromArgb(164, 205, 191),
               Color.FromArgb(214, 232, 226),
               Color.FromArgb(139, 191, 174),
               Color.FromArgb(164, 205, 191),
               Color.FromArgb(50, 91, 77)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(231, 239, 243),
               Color.FromArgb(168, 197, 212),
               Color.FromArgb(215, 229, 235),
               Color.FromArgb(144, 182, 200),
               Color.FromArgb(168, 197, 212),
               Color.FromArgb(54, 83, 98)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(255, 248, 228),
               Color.FromArgb(255, 230, 159),
               Color.FromArgb(255, 244, 212),
               Color.FromArgb(255, 223, 134),
               Color.FromArgb(255, 230, 159),
               Color.FromArgb(179, 149, 64)));
            Add(Palette.CreateOffice2010Palette(
               Color.FromArgb(232, 236, 245),
               Color.FromArgb(172, 188, 219),
               Color.FromArgb(217, 224, 238),
               Color.FromArgb(150, 169, 209),
               Color.FromArgb(172, 188, 219),
               Color.FromArgb(58, 74, 105)));
        }

        /// <summary>
        /// Replaces the contents with nine light Office 2016 palettes, each constructed directly as
        /// PaletteOffice2016 with type Office2016 and four colors. Office365Default comes first at
        /// index 0; the other eight all pass (0, 114, 198) as their last color.
        /// </summary>
        internal void FillOffice2016Palettes()
        {
            // Clearing here also removes any Office 2007 or 2010 palettes, which were built by
            // other factories, so the collection never mixes sets.
            Clear();
            // Reading Office365Default creates the instance added here, so its AlternateMonth of
            // white is set before it enters the collection.
            Add(Office365Default);
            // The first two colors form a light pair, for example (179, 229, 184) and (220, 241,
            // 222) here, followed by a stronger third color and the shared (0, 114, 198).
            Add(new PaletteOffice2016(PaletteType.Office2016,
                Color.FromArgb(179, 229, 184), Color.FromArgb(220, 241, 222),
                Color.FromArgb(73, 130, 5),
                Color.FromArgb(0, 114, 198)));
            Add(new PaletteOffice2016(PaletteType.Office2016,
                Color.FromArgb(253, 201, 157), Color.FromArgb(253, 229, 211),
                Color.FromArgb(218, 59, 1),
                Color.FromArgb(0, 114, 198)));
            Add(new PaletteOffice2016(PaletteType.Office2016,
                Color.FromArgb(215, 215, 215), Color.FromArgb(238, 238, 238),
                Color.FromArgb(105, 121, 126),
                Color.FromArgb(0, 114, 198)));
            Add(new PaletteOffice2016(PaletteType.Office2016,
                Color.FromArgb(248, 234, 146), Color.FromArgb(251, 244, 207),
                Color.FromArgb(253, 227, 0),
                Color.FromArgb(0, 114, 198)));
            Add(new PaletteOffice2016(PaletteType.Office2016,
                Color.FromArgb(159, 235, 227), Color.FromArgb(212, 245, 242),
                Color.FromArgb(0, 183, 195),
                Color.FromArgb(0, 114, 198)));
            Add(new PaletteOffice2016(PaletteType.Office2016,
                Color.FromArgb(246, 183, 218), Color.FromArgb(251, 228, 241),
                Color.FromArgb(227, 0, 140),
                Color.FromArgb(0, 114, 198)));
            Add(new PaletteOffice2016(PaletteType.Office2016,
                Color.FromArgb(219, 187, 164), Color.FromArgb(238, 226, 216),
                Color.FromArgb(142, 86, 46),
                Color.FromArgb(0, 114, 198)));
            Add(new PaletteOffice2016(PaletteType.Office2016,
                Color.FromArgb(249, 167, 179), Color.FromArgb(250, 223, 227),
                Color.FromArgb(197, 15, 31),
                Color.FromArgb(0, 114, 198)));
        }

        /// <summary>
        /// Replaces the contents with nine palettes of type Office2016Dark. In each one the first
        /// two arguments are the same color, the third is a darker variant of it, and the last is
        /// always (88, 184, 254); this set has no static default property.
        /// </summary>
        internal void FillOffice2016DarkPalettes()
        {
            // Without this Clear, adding the dark set after a light one could collide with an
            // existing key color and throw.
            Clear();
            // First entry, index 0: (0, 120, 215) twice, (13, 91, 195) as the darker variant. Any
            // new dark entry needs a key color distinct from the eight others or Add throws.
            Add(new PaletteOffice2016(PaletteType.Office2016Dark,
                Color.FromArgb(0, 120, 215), Color.FromArgb(0, 120, 215),
                Color.FromArgb(13, 91, 195),
                Color.FromArgb(88, 184, 254)));
            Add(new PaletteOffice2016(PaletteType.Office2016Dark,
                Color.FromArgb(41, 136, 53), Color.FromArgb(41, 136, 53),
                Color.FromArgb(36, 108, 43),
                Color.FromArgb(88, 184, 254)));
            Add(new PaletteOffice2016(PaletteType.Office2016Dark,
                Color.FromArgb(216, 59, 1), Color.FromArgb(216, 59, 1),
                Color.FromArgb(186, 36, 2),
                Color.FromArgb(88, 184, 254)));
            Add(new PaletteOffice2016(PaletteType.Office2016Dark,
                Color.FromArgb(30, 54, 152), Color.FromArgb(30, 54, 152),
                Color.FromArgb(8, 28, 93),
                Color.FromArgb(88, 184, 254)));
            Add(new PaletteOffice2016(PaletteType.Office2016Dark,
                Color.FromArgb(255, 185, 0), Color.FromArgb(255, 185, 0),
                Color.FromArgb(245, 157, 9),
                Color.FromArgb(88, 184, 254)));
            Add(new PaletteOffice2016(PaletteType.Office2016Dark,
                Color.FromArgb(11, 133, 125), Color.FromArgb(11, 133, 125),
                Color.FromArgb(41, 101, 94),
                Color.FromArgb(88, 184, 254)));
            Add(new PaletteOffice2016(PaletteType.Office2016Dark,
                Color.FromArgb(228, 0, 137), Color.FromArgb(228, 0, 137),
                Color.FromArgb(183, 4, 128),
                Color.FromArgb(88, 184, 254)));
            Add(new PaletteOffice2016(PaletteType.Office2016Dark,
                Color.FromArgb(180, 0, 158), Color.FromArgb(180, 0, 158),
                Color.FromArgb(136, 2, 125),
                Color.FromArgb(88, 184, 254)));
            // Last entry, index 8; all nine dark palettes share the fourth color, so it cannot be
            // what distinguishes their keys.
            Add(new PaletteOffice2016(PaletteType.Office2016Dark,
                Color.FromArgb(168, 0, 0), Color.FromArgb(168, 0, 0),
                Color.FromArgb(118, 0, 9),
                Color.FromArgb(88, 184, 254)));
        }
    }
}
