// The newer model's icons by visual state, written from IconElementWithStates (src/), which keeps one
// IconSet per IconVisualState and picks from it the icon for the size it is drawn at.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using C1.Framework;

namespace C1.Win.Ribbon
{
    /// <summary>The visual states an item's icons are given for.</summary>
    internal enum IconVisualState
    {
        Normal
    }

    /// <summary>The icons of one visual state, in several sizes.</summary>
    internal class IconSet : Collection<C1Icon>
    {
        /// <summary>
        /// The icon to draw at the given size: the one of that size, else one that draws at any size,
        /// else the largest smaller one, else the smallest; null when the set is empty.
        /// </summary>
        internal C1Icon GetNextAvailableIcon(Size size)
        {
            C1Icon icon = this.FirstOrDefault(x => x.Size == size);
            if (icon == null)
                icon = this.FirstOrDefault(x => x.IsFreeScale);
            if (icon == null)
                icon = this.Where(x => x.Size.Width <= size.Width && x.Size.Height <= size.Height)
                    .OrderByDescending(x => x.Size.Height).FirstOrDefault();
            if (icon == null)
                icon = this.OrderBy(x => x.Size.Height).FirstOrDefault();
            return icon;
        }
    }

    /// <summary>An item that decides by itself whether its icons are drawn for a dark theme.</summary>
    internal interface IThemedIconItem
    {
        bool IsDarkTheme();
    }
}
