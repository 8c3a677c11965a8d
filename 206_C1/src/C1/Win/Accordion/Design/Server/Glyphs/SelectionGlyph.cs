/*
 * Invisible adorner glyph that passes design-surface mouse input on to the accordion's own
 * elements. GetHitTest turns adorner coordinates into control coordinates, hit-tests the
 * accordion's XView, stores the element found, and sends leave and enter calls as the hovered
 * element changes. SelectionBehavior then routes mouse down, up, move, enter, hover and leave to
 * whichever element GetHitTest stored last. Paint draws nothing.
 */
using C1.Framework;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Behaviors;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Accordion.Design.Server.Glyphs
{
    internal class SelectionGlyph : Glyph
    {
        private readonly Designers.C1AccordionDesigner _designer;
        /// <summary>
        /// Rectangle.Empty marks the bounds as not yet computed. Once set, _rect is kept even if
        /// the control later moves or resizes.
        /// </summary>
        private Rectangle _rect;

        private Element _hoveredElement;

        public SelectionGlyph(Designers.C1AccordionDesigner designer) : base(new SelectionBehavior())
        {
            _designer = designer;
        }

        public Element HoveredElement => _hoveredElement;

        public override Rectangle Bounds
        {
            get
            {
                if (_rect == Rectangle.Empty)
                {
                    // Calculate the bounds
                    var accordion = _designer.Accordion;
                    _rect = accordion.GetBounds(accordion.GetElement());

                    // Required to correct the position if a glyph doesn't cover the whole control, 
                    // in this case the LivePropertyDescriptor would be positioned on the root instead of the accordion control.
                    var offset = _designer.ControlToAdornerOffset;
                    _rect.Offset(offset.X, offset.Y);
                    // Inflating by 2 on each side grows the box by 4 in both directions; for
                    // example, 100x50 at 10,10 becomes 104x54 at 8,8.
                    _rect.Inflate(2, 2);
                    return _rect;
                }
                else
                    return _rect;
            }
        }

        /// <summary>
        /// Returning Arrow claims the point for this glyph so its behavior gets the mouse events.
        /// Returning null lets the point fall through to other glyphs, which happens when no
        /// enabled element is under it.
        /// </summary>
        public override Cursor GetHitTest(Point point)
        {
            var previous = _hoveredElement;

            var accordion = _designer.Accordion;
            var xView = accordion.GetXView();
            var offset = _designer.ControlToAdornerOffset;
            // point is a struct passed by value, so shifting it into control coordinates does not
            // change the caller's value.
            point.Offset(-offset.X, -offset.Y);
            _hoveredElement = xView.HitTest(point);

            // Leave calls go to the previous element only when it differs from the new one and is
            // enabled. The current element gets enter calls on every hit test, not only when it
            // changes.
            if (previous != null && previous != _hoveredElement && previous.IsEnabled)
            {
                previous.OnMouseLeaveHover(EventArgs.Empty);
                previous.OnMouseLeave(EventArgs.Empty);
            }

            if (_hoveredElement != null && _hoveredElement.IsEnabled)
            {
                _hoveredElement.OnMouseEnterHover(EventArgs.Empty);
                _hoveredElement.OnMouseEnter(EventArgs.Empty);
                return Cursors.Arrow;
            }
            return null;
        }

        public override void Paint(PaintEventArgs pe)
        {
        }
    }

    /// <summary>
    /// Each override forwards the event to the glyph's stored hovered element and then still
    /// returns the base result. Mouse coordinates are passed as received in adorner coordinates,
    /// with a click count of 1 and a wheel delta of 0.
    /// </summary>
    internal class SelectionBehavior : Behavior
    {
        public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
        {
            if (g is SelectionGlyph glyph)
                (glyph.HoveredElement)?.OnMouseDown(new MouseEventArgs(button, 1, mouseLoc.X, mouseLoc.Y, 0));

            return base.OnMouseDown(g, button, mouseLoc);
        }

        public override bool OnMouseUp(Glyph g, MouseButtons button, Point adornerCoordinates)
        {
            if (g is SelectionGlyph glyph)
                (glyph.HoveredElement)?.OnMouseUp(new MouseEventArgs(button, 1, adornerCoordinates.X, adornerCoordinates.Y, 0));

            return base.OnMouseUp(g, button, adornerCoordinates);
        }

        public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
        {
            if (g is SelectionGlyph glyph)
                (glyph.HoveredElement)?.OnMouseMove(new MouseEventArgs(button, 1, mouseLoc.X, mouseLoc.Y, 0));

            return base.OnMouseMove(g, button, mouseLoc);
        }

        public override bool OnMouseEnter(Glyph g)
        {
            if (g is SelectionGlyph glyph)
                (glyph.HoveredElement)?.OnMouseEnter(EventArgs.Empty);

            return base.OnMouseEnter(g);
        }

        public override bool OnMouseHover(Glyph g, Point adornerCoordinates)
        {
            if (g is SelectionGlyph glyph)
                (glyph.HoveredElement)?.OnMouseEnterHover(EventArgs.Empty);

            return base.OnMouseHover(g, adornerCoordinates);
        }

        public override bool OnMouseLeave(Glyph g)
        {
            if (g is SelectionGlyph glyph)
                (glyph.HoveredElement)?.OnMouseLeave(EventArgs.Empty);

            return base.OnMouseLeave(g);
        }
    }
}
