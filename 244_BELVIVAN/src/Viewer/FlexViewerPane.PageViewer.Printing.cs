/*
 * Holds the printing state of FlexViewerPane: a graphics object, the print queue and ticket,
 * whether the pane owns that queue, the bounds and step of the page range, the page size in
 * floats, and a flag set while printing.
 */
using BELVIVAN.Document.Printing;
using BELVIVAN.DxToolkit;
using System.Printing;
using System.Windows;
using System.Windows.Xps;
using BELVIVAN.Document;
using System.Drawing.Printing;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Viewer
{
    public partial class FlexViewerPane
    {
        #region ** fields
        private C1DXGraphics _graphics;
        private PrintQueue _printQueue;
        private PrintTicket _printTicket;
        private bool _ownPrintQueue;
        private int _printPageFrom;
        private int _printPageTo;
        private int _printPageDelta;
        private float _printPageWidth;
        private float _printPageHeight;
        private bool _printing;
        #endregion
    }
}
