using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// A control that fills itself with one inner view: an <see cref="XView"/> (the default) or the
    /// control the derived class passes to <see cref="InitializeComponent(Control)"/>.
    /// </summary>
    [ToolboxItem(false)]
    public class XViewHost : Control
    {
        private Control _view;

        /// <summary>The inner element view, or null when the host shows another control.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public XView XView => _view as XView;

        /// <summary>Creates the inner view (a new <see cref="XView"/> when view is null) and docks it.</summary>
        protected void InitializeComponent(Control view)
        {
            _view = view ?? new XView();
            _view.Dock = DockStyle.Fill;
            Controls.Add(_view);
        }
    }

    public partial class Element
    {
        /// <summary>True when the element lies (at any depth) inside parent.</summary>
        public bool IsChildOf(Element parent)
        {
            for (var e = Parent; e != null; e = e.Parent)
                if (e == parent)
                    return true;
            return false;
        }

        /// <summary>Screen point of a point in this element's own coordinates.</summary>
        public Point PointToScreen(Point p)
        {
            var o = GetBounds(null).Location;
            return HostControl.PointToScreen(new Point(p.X + o.X, p.Y + o.Y));
        }

        /// <summary>Point in this element's own coordinates of a screen point.</summary>
        public Point PointToClient(Point p)
        {
            var o = GetBounds(null).Location;
            p = HostControl.PointToClient(p);
            return new Point(p.X - o.X, p.Y - o.Y);
        }

        protected static Point MousePosition => Control.MousePosition;

        /// <summary>The fore colour the element draws with: its own, else (unless ownOnly) its parents' or the host's.</summary>
        public static Color GetForeColor(Element e, bool ownOnly)
        {
            if (ownOnly)
                return e._style != null ? e.RenderStyle.ForeColor : Color.Empty;
            return e.EffectiveForeColor;
        }

        /// <summary>The back colour the element shows: the first set in it or its parents, else the host's.</summary>
        public static Color GetBackColor(Element e)
        {
            for (var p = e; p != null; p = p.Parent)
                if (p._style != null && !p.RenderStyle.BackColor.IsEmpty && p.RenderStyle.BackColor != Color.Transparent)
                    return p.RenderStyle.BackColor;
            return e.HostControl?.BackColor ?? Control.DefaultBackColor;
        }

        /// <summary>The font the element draws with.</summary>
        public static Font GetFont(Element e) => e.EffectiveFont;

        /// <summary>Moves the visible children index..index+count-1 vertically, each on its own, within content.</summary>
        protected void AlignVertically(Rectangle content, Alignment a, int index, int count)
        {
            for (int i = index; i < index + count; i++)
            {
                var e = Children[i];
                if (e.Visible)
                    e.Location = new Point(e.Left, Align(content.Y, content.Height, e.Height, a));
            }
        }

        /// <summary>Moves the visible children index..index+count-1 horizontally, as one group, within content.</summary>
        protected void AlignHorizontally(Rectangle content, Alignment a, int index, int count)
        {
            int left = int.MaxValue, right = int.MinValue;
            for (int i = index; i < index + count; i++)
            {
                var e = Children[i];
                if (!e.Visible) continue;
                left = Math.Min(left, e.Left);
                right = Math.Max(right, e.Left + e.Width);
            }
            if (left > right)
                return;
            int d = Align(content.X, content.Width, right - left, a) - left;
            for (int i = index; i < index + count; i++)
            {
                var e = Children[i];
                if (e.Visible)
                    e.Location = new Point(e.Left + d, e.Top);
            }
        }
    }

    /// <summary>A control that shows a tree of elements.</summary>
    public interface IView
    {
        Element Element { get; }

        /// <summary>Whether a key pressed in a child control of the view is an input key there (the view may claim it).</summary>
        bool IsInputKey(Control control, Keys keyData);
    }

    public partial class XView : IView
    {
    }

    /// <summary>
    /// An element that shows a child control of the host view over its content area.
    /// </summary>
    public partial class ControlHostElement : Element
    {
        private Control _control;

        public ControlHostElement()
        {
        }

        /// <summary>An element hosting the given control.</summary>
        public ControlHostElement(Control control)
        {
            Control = control;
        }

        /// <summary>Set while the element gives its font to the control, so the control's font change does not restyle it again.</summary>
        public bool SettingFont { get; set; }

        /// <summary>The hosted control; it joins the host view's controls once the element is in a view.</summary>
        public Control Control
        {
            get => _control;
            set
            {
                if (_control == value)
                    return;
                _control?.Parent?.Controls.Remove(_control);
                _control = value;
                AttachControl();
                SetDirty();
            }
        }

        private void AttachControl()
        {
            var host = HostControl;
            if (_control != null && host != null && _control.Parent != host)
                host.Controls.Add(_control);
        }

        /// <summary>Copies the element's state and style to the hosted control.</summary>
        public virtual void ApplyStyle()
        {
            if (_control == null)
                return;
            _control.Enabled = IsEnabled;
            var s = RenderStyle;
            if (!s.BackColor.IsEmpty) _control.BackColor = s.BackColor;
            if (!s.ForeColor.IsEmpty) _control.ForeColor = s.ForeColor;
        }

        /// <summary>Places the hosted control over the element's content area in the view.</summary>
        public virtual void UpdateControlBounds()
        {
            if (_control == null || _control.IsDisposed)
                return;
            AttachControl();
            _control.Bounds = GetBounds(null, true);
            _control.Visible = HostControl != null && IsVisible;
        }

        /// <summary>
        /// The control joins the view the element joins, before the view draws; once in a view it hides
        /// when the element leaves it or is hidden (itself or an ancestor); drawing shows it again.
        /// </summary>
        internal override void OnShownChanged()
        {
            base.OnShownChanged();
            if (_control == null || _control.IsDisposed)
                return;
            AttachControl();
            if (_control.Parent != null && (HostControl == null || !IsVisible))
                _control.Visible = false;
        }

        protected override Size MeasureContent(Graphics g) => _control?.Size ?? Size.Empty;

        public override void Layout(Graphics g)
        {
            ApplyStyle();
            base.Layout(g);
        }

        /// <summary>
        /// Places the control once the view has drawn: placing it can move focus into it, and
        /// focus handlers may change the elements the view is still drawing.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);
            var host = HostControl;
            if (host != null && host.IsHandleCreated)
                host.BeginInvoke((Action)UpdateControlBounds);
            else
                UpdateControlBounds();
        }
    }
}
