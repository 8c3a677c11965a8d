/*
 * Adds font preview to the shared combo box. The PreviewFonts flag decides whether each item of a
 * linked element's RibbonComboBox is owner drawn.
 */
namespace C1.Win.C1Ribbon
{
    internal class SharedFontComboBox : SharedComboBox
    {
        bool _previewFonts = true;

        internal SharedFontComboBox(XRibbonComboBox firstElement)
            : base(firstElement)
        {
        }

        internal override void Append(XRibbonElement newElement)
        {
            UpdateOwnerdraw(newElement);
            base.Append(newElement);
        }

        internal bool PreviewFonts
        {
            get { return _previewFonts; }
            set
            {
                if (_previewFonts != value)
                {
                    _previewFonts = value;
                    foreach (var e in SyncElements)
                    {
                        UpdateOwnerdraw(e);
                    }
                }
            }
        }

        /// <summary>
        /// Casts every entry of the element's item list to RibbonButton and sets OwnerDraw to the
        /// current flag. It runs during Append before the base copies the shared settings, and
        /// again for all elements whenever PreviewFonts changes.
        /// </summary>
        private void UpdateOwnerdraw(XRibbonElement e)
        {
            var ribbonItems = ((RibbonComboBox)e.RibbonItem).Items;
            for (int j = 0; j < ribbonItems.Count; j++)
            {
                ((RibbonButton)ribbonItems[j]).OwnerDraw = _previewFonts;
            }
        }

        internal event ShouldDrawFontEventHandler ShouldDrawFont;

        internal ShouldDrawFontEventHandler GetShouldDrawFontHandler()
        {
            return ShouldDrawFont;
        }
    }
}
