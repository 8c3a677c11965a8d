// The ribbon's view modes of the newer edition (C1Ribbon.ViewMode), in no part; written from its caller (082's
// RibbonTools sets ViewMode.Simplified) and the newer views that read it (src/XRibbon.cs, src/ArrowPanel.cs).
namespace C1.Win.Ribbon
{
    /// <summary>
    /// Specifies how the ribbon shows the groups of its selected tab.
    /// </summary>
    public enum ViewMode
    {
        /// <summary>
        /// The classic view: the groups are full height, with their captions, and items show large images.
        /// </summary>
        Full,
        /// <summary>
        /// The simplified view: the groups are laid out in one row of medium items, without captions.
        /// </summary>
        Simplified
    }
}
