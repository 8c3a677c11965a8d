/*
 * Renderer that replaces a WebBrowser's printed image with a placeholder: a grey frame crossed by
 * both diagonals, with the document title centred.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class WebBrowserAdapter : ControlRenderer
    {
        #region initialization

        /// <summary>
        /// Initializes a new instance of the WebBrowserAdapter.
        /// </summary>
        public WebBrowserAdapter()
        {
        }
        #region properties

        /// <summary>
        /// Gets the web browser.
        /// </summary>
        public WebBrowser WebBrowserTarget
        {
            get
            {
                return control as WebBrowser;
            }
        }
        #endregion

        #endregion

        #region bitmap

        internal override bool Paint(Graphics g, Rectangle bounds)
        {
            // Shrinking by one keeps the frame's right and bottom edges inside the client area,
            // since a drawn rectangle covers one pixel more than its size.
            bounds.Width -= 1;
            bounds.Height -= 1;
            g.DrawRectangle(SystemPens.ControlDark, bounds);
            g.DrawLine(SystemPens.ControlDark, bounds.Location, new Point(bounds.Width, bounds.Height));
            g.DrawLine(SystemPens.ControlDark, new Point(bounds.Width, 0), new Point(0, bounds.Height));
            g.DrawString(WebBrowserTarget.DocumentTitle, TargetControl.Font, SystemBrushes.ControlDark, bounds, new StringFormat() 
            { 
                LineAlignment = StringAlignment.Center, 
                Alignment = StringAlignment.Center 
            });

            // False suppresses the default WM_PRINT handling, so only the placeholder is printed.
            return false;
        }

        #endregion
    }
}
