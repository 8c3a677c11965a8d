/*
 * Lets a C1SplitContainer's splitter be dragged on the design surface. SizingGlyph sits in the
 * designer's adorner and hit-tests pointer positions. It finds the splitter under the pointer and
 * its cursor, and stores that splitter in the designer's Splitter property. ScSizingBehavior then
 * forwards mouse down, move and up to that splitter in container client coordinates. The two
 * classes share state only through the designer's Splitter and SplitterMoving properties.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.SplitContainer.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Behaviors;

namespace C1.Win.SplitContainer.Design.Server.Glyphs
{
    internal class SizingGlyph : Glyph
    {
        readonly C1SplitContainerDesigner _designer;
        readonly C1SplitContainer _splitContainer;

        public SizingGlyph(C1SplitContainerDesigner designer) : base(new ScSizingBehavior(designer))
        {
            _designer = designer;
            _splitContainer = designer.SplitContainer;
        }

        /// <summary>
        /// During a drag, the captured splitter keeps its cursor wherever the pointer is. Otherwise
        /// the capture is cleared, and a splitter is taken only when three things hold: the point
        /// is not hidden, a splitter cursor exists there, and the selection holds nothing but the
        /// container. Any other selected component makes the glyph miss.
        /// </summary>
        public override Cursor GetHitTest(Point p)
        {
            if (_designer.Splitter != null && _designer.SplitterMoving)
                return C1SplitContainer.GetSplitterCursor(_designer.Splitter);

            _designer.Splitter = null;
            var selService = _designer.GetSelectionService();
            if (_designer.BelongsToPS(p))
            {
                var offset = _designer.ControlToAdornerOffset;
                // Converts an adorner point to a container client point: with an offset of
                // (30,40), (130,90) becomes (100,50).
                p.Offset(-offset.X, -offset.Y);
                var splitter = _splitContainer.HitTest(p);
                var cursor = C1SplitContainer.GetSplitterCursor(splitter);
                if (selService != null && cursor != null)
                {
                    var selComposition = selService.GetSelectedComponents();
                    foreach (var o in selComposition)
                    {
                        if (!ReferenceEquals(o, _splitContainer))
                            return null;
                    }

                    _designer.Splitter = splitter;
                    return cursor;
                }
            }
            return null;
        }

        /// <summary>
        /// Draws nothing; the glyph exists only for hit testing and the cursor.
        /// </summary>
        public override void Paint(PaintEventArgs pe)
        {
        }
    }

    internal class ScSizingBehavior : Behavior
    {
        readonly C1SplitContainerDesigner _designer;
        readonly C1SplitContainer _splitContainer;

        public ScSizingBehavior(C1SplitContainerDesigner designer)
        {
            _designer = designer;
            _splitContainer = designer.SplitContainer;
        }

        /// <summary>
        /// Mouse down is forwarded whenever the hit test captured a splitter, and the container's
        /// answer afterwards sets SplitterMoving.
        /// </summary>
        public override bool OnMouseDown(Glyph g, System.Windows.Forms.MouseButtons button, Point mouseLoc)
        {
            var splitter = _designer.Splitter;
            if (splitter != null)
            {
                // The position comes from the current screen mouse position converted to container
                // client coordinates, not from mouseLoc, which is in adorner coordinates.
                var p = _splitContainer.PointToClient(Control.MousePosition);
                splitter.OnMouseDown(new MouseEventArgs(button, 1, p.X, p.Y, 0));
                _designer.SplitterMoving = C1SplitContainer.GetSplitterResizeMode(splitter);
            }
            return base.OnMouseDown(g, button, mouseLoc);
        }

        public override bool OnMouseMove(Glyph g, System.Windows.Forms.MouseButtons button, Point mouseLoc)
        {
            var splitter = _designer.Splitter;
            // Moves are forwarded only while resizing, and SplitterMoving is refreshed from the
            // container after each one.
            if (splitter != null && _designer.SplitterMoving)
            {
                var p = _splitContainer.PointToClient(Control.MousePosition);
                splitter.OnMouseMove(new MouseEventArgs(button, 1, p.X, p.Y, 0));
                _designer.SplitterMoving = C1SplitContainer.GetSplitterResizeMode(splitter);
            }
            return base.OnMouseMove(g, button, mouseLoc);
        }

        public override bool OnMouseUp(Glyph g, System.Windows.Forms.MouseButtons button, Point mouseLoc)
        {
            var splitter = _designer.Splitter;
            // Button-ups are forwarded under the same condition, and the resize mode is read again
            // after the splitter handles them.
            if (splitter != null && _designer.SplitterMoving)
            {
                var p = _splitContainer.PointToClient(Control.MousePosition);
                splitter.OnMouseUp(new MouseEventArgs(button, 1, p.X, p.Y, 0));
                _designer.SplitterMoving = C1SplitContainer.GetSplitterResizeMode(splitter);
            }
            return base.OnMouseUp(g, button, mouseLoc);
        }
    }
}
