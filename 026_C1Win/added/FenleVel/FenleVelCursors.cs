using System.Windows.Forms;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// The cursors of the preview pane (in no part; written from the pane's callers). The product's own cursor
    /// images are in no part: each cursor is the system cursor of the same meaning (the pan markers are the
    /// system's mouse-wheel pan cursors).
    /// </summary>
    public class FenleVelCursors
    {
        /// <summary>Over a page in hand mode.</summary>
        public Cursor HandHover { get { return Cursors.Hand; } }
        /// <summary>While the hand drags the view.</summary>
        public Cursor HandGrab { get { return Cursors.SizeAll; } }
        /// <summary>The zoom-in tool.</summary>
        public Cursor ZoomIn { get { return Cursors.Cross; } }
        /// <summary>The zoom-out tool.</summary>
        public Cursor ZoomOut { get { return Cursors.Cross; } }

        /// <summary>Hides all margins (a click on the corner of the rulers).</summary>
        public Cursor MarginsHide { get { return Cursors.SizeAll; } }
        /// <summary>Hides the left and right margins.</summary>
        public Cursor MarginsHideH { get { return Cursors.VSplit; } }
        /// <summary>Hides the top and bottom margins.</summary>
        public Cursor MarginsHideV { get { return Cursors.HSplit; } }
        /// <summary>Shows all margins.</summary>
        public Cursor MarginsShow { get { return Cursors.SizeAll; } }
        /// <summary>Shows the left and right margins.</summary>
        public Cursor MarginsShowH { get { return Cursors.SizeWE; } }
        /// <summary>Shows the top and bottom margins.</summary>
        public Cursor MarginsShowV { get { return Cursors.SizeNS; } }

        /// <summary>The pan start point, when the view pans both ways.</summary>
        public Cursor PanMarker { get { return Cursors.NoMove2D; } }
        /// <summary>The pan start point, when the view pans only horizontally.</summary>
        public Cursor PanMarkerEW { get { return Cursors.NoMoveHoriz; } }
        /// <summary>The pan start point, when the view pans only vertically.</summary>
        public Cursor PanMarkerNS { get { return Cursors.NoMoveVert; } }
        public Cursor PanMarkerN { get { return Cursors.PanNorth; } }
        public Cursor PanMarkerNE { get { return Cursors.PanNE; } }
        public Cursor PanMarkerE { get { return Cursors.PanEast; } }
        public Cursor PanMarkerSE { get { return Cursors.PanSE; } }
        public Cursor PanMarkerS { get { return Cursors.PanSouth; } }
        public Cursor PanMarkerSW { get { return Cursors.PanSW; } }
        public Cursor PanMarkerW { get { return Cursors.PanWest; } }
        public Cursor PanMarkerNW { get { return Cursors.PanNW; } }
    }

    /// <summary>The steps of drawing a rubber-band rectangle or line (zoom rectangle, margin resize line).</summary>
    internal enum RubberDrawOp
    {
        /// <summary>The first drawing.</summary>
        Begin,
        /// <summary>Drawing at the new position.</summary>
        Draw,
        /// <summary>Erasing the last drawing.</summary>
        Erase,
        /// <summary>The end: the drawing is removed.</summary>
        End,
    }
}
