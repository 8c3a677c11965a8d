// The rich tooltip the chart shows over task bars; its assembly is in no part. A WinForms ToolTip
// holding the images the tooltip text names; the text is shown as given.
using System.Windows.Forms;

namespace C1.Win.SuperTooltip
{
    internal class C1SuperTooltip : ToolTip
    {
        private readonly ImageList _images = new ImageList();

        public ImageList.ImageCollection Images
        {
            get { return _images.Images; }
        }

        /// <summary>
        /// Hides the tooltip shown now (switching the tooltip off and on again hides it).
        /// </summary>
        public void Hide()
        {
            Active = false;
            Active = true;
        }
    }
}
