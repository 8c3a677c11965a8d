// The rich tooltip that Utils' tooltip helpers fill; its assembly is in no part. A WinForms
// ToolTip holding the images the tooltip text names; the text is shown as given.
using System.Windows.Forms;

namespace C1.Win.SuperTooltip
{
    public class C1SuperTooltip : ToolTip
    {
        private readonly ImageList _images = new ImageList();

        public ImageList.ImageCollection Images
        {
            get { return _images.Images; }
        }
    }
}
