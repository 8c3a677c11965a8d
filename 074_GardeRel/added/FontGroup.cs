// The font list's groups (FontListBox.FontGroups: the drop-down's recently used and theme fonts), in no part;
// written from the callers (FontListBox.FillItems, FontNameDropDownForm).
using System.Collections.Generic;

namespace GardeRel.Controls
{
    /// <summary>Fonts listed first in a font list box under a caption.</summary>
    public class FontGroup
    {
        /// <summary>The caption shown with the group's first font.</summary>
        public string Caption { get; set; }

        /// <summary>The names of the group's fonts, in order; null for none.</summary>
        public string[] Fonts { get; set; }
    }

    /// <summary>The groups of a font list box, in the order they are listed.</summary>
    public class FontGroupCollection : List<FontGroup>
    {
        /// <summary>The first group of the given caption, or null.</summary>
        public FontGroup FindByCaption(string caption)
        {
            foreach (FontGroup group in this)
                if (group.Caption == caption)
                    return group;
            return null;
        }
    }
}
