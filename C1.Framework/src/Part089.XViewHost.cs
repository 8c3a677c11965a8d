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

    /// <summary>
    /// An element that shows a child control of the host view over its content area.
    /// </summary>
    public class ControlHostElement : Element
    {
        private Control _control;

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
            if (_control == null)
                return;
            AttachControl();
            _control.Bounds = GetBounds(null, true);
            _control.Visible = Visible;
        }

        protected override Size MeasureContent(Graphics g) => _control?.Size ?? Size.Empty;

        public override void Layout(Graphics g)
        {
            ApplyStyle();
            base.Layout(g);
        }

        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);
            UpdateControlBounds();
        }
    }
}
