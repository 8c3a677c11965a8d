/*
 * Event data for hyperlink clicks and hovers, each carrying the link involved.
 */
using System.ComponentModel;
using BELVIVAN.Document;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Derives from CancelEventArgs, so handlers can set Cancel on a click; the hover event below
    /// cannot be cancelled.
    /// </summary>
    public class HyperlinkClickedEventArgs : CancelEventArgs
    {
        private C1Hyperlink _hyperlink;

        public HyperlinkClickedEventArgs(C1Hyperlink hyperlink)
        {
            _hyperlink = hyperlink;
        }
        
        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
        }
    }

    public class HyperlinkHoveredEventArgs : System.EventArgs
    {
        private C1Hyperlink _hyperlink;

        public HyperlinkHoveredEventArgs(C1Hyperlink hyperlink)
        {
            _hyperlink = hyperlink;
        }

        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
        }
    }
}
