// The separator's hidden mode, set by the theme designer's main form (080_GardeRel): a hidden separator keeps its
// place among the items but takes no width (XRibbonSeparator). It is held by the item's shared part (SharedSeparator),
// which passes it to each of the item's views.
using System.ComponentModel;

namespace C1.Win.C1Ribbon
{
    public partial class RibbonSeparator
    {
        /// <summary>
        /// Gets or sets whether the separator is hidden: it takes no width and draws no line.
        /// </summary>
        [DefaultValue(false)]
        public bool HiddenMode
        {
            get { return ((SharedSeparator)_sharedItem).HiddenMode; }
            set { ((SharedSeparator)_sharedItem).HiddenMode = value; }
        }
    }
}
