// Stand-in for the adorner/glyph/behavior layer of the out-of-process WinForms designer SDK
// (Microsoft.DotNet.DesignTools.Designers.Behaviors), which NuGet does not serve: only the members the
// design-server parts call. BehaviorService stands in for the host's adorner window: its origin is the
// root control's client origin, and it hands mouse input to the glyph that claims the point.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DotNet.DesignTools.Designers.Behaviors
{
    public class Behavior
    {
        public virtual bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc) => false;
        public virtual bool OnMouseUp(Glyph g, MouseButtons button, Point adornerCoordinates) => false;
        public virtual bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc) => false;
        public virtual bool OnMouseEnter(Glyph g) => false;
        public virtual bool OnMouseHover(Glyph g, Point adornerCoordinates) => false;
        public virtual bool OnMouseLeave(Glyph g) => false;
    }

    public abstract class Glyph
    {
        protected Glyph(Behavior behavior) => Behavior = behavior;

        public virtual Behavior Behavior { get; }

        public virtual Rectangle Bounds => Rectangle.Empty;

        /// <summary>A cursor when the glyph claims the adorner-window point, else null.</summary>
        public abstract Cursor GetHitTest(Point p);

        public abstract void Paint(PaintEventArgs pe);
    }

    public class GlyphCollection : Collection<Glyph>
    {
    }

    public class Adorner
    {
        public GlyphCollection Glyphs { get; } = new GlyphCollection();
        public bool Enabled { get; set; } = true;
    }

    public class AdornerCollection : Collection<Adorner>
    {
    }

    public class BehaviorService
    {
        private readonly Control _adornerWindow;
        private Glyph _hit;

        /// <param name="adornerWindow">The control whose client area the adorner window covers.</param>
        public BehaviorService(Control adornerWindow) => _adornerWindow = adornerWindow;

        public AdornerCollection Adorners { get; } = new AdornerCollection();

        /// <summary>Position of the control's client origin in adorner-window coordinates.</summary>
        public Point ControlToAdornerWindow(Control c)
        {
            var p = Point.Empty;
            for (; c != null && c != _adornerWindow; c = c.Parent)
                p.Offset(c.Left, c.Top);
            return p;
        }

        /// <summary>The first glyph of an enabled adorner that claims the point, as the adorner window asks on each mouse message.</summary>
        private Glyph HitTest(Point p, out Cursor cursor)
        {
            foreach (var adorner in Adorners)
                if (adorner.Enabled)
                    foreach (var glyph in adorner.Glyphs)
                        if ((cursor = glyph.GetHitTest(p)) != null)
                            return glyph;
            cursor = null;
            return null;
        }

        public bool OnMouseMove(MouseButtons button, Point p)
        {
            var hit = HitTest(p, out _);
            if (hit != _hit)
            {
                if (_hit != null) _hit.Behavior?.OnMouseLeave(_hit);
                _hit = hit;
                if (hit != null) hit.Behavior?.OnMouseEnter(hit);
            }
            return hit?.Behavior != null && hit.Behavior.OnMouseMove(hit, button, p);
        }

        public bool OnMouseDown(MouseButtons button, Point p)
        {
            var hit = HitTest(p, out _);
            return hit?.Behavior != null && hit.Behavior.OnMouseDown(hit, button, p);
        }

        public bool OnMouseUp(MouseButtons button, Point p)
        {
            var hit = HitTest(p, out _);
            return hit?.Behavior != null && hit.Behavior.OnMouseUp(hit, button, p);
        }
    }
}
