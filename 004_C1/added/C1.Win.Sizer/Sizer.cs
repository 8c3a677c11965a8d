// The sizer controls (C1.Win.Sizer), which no part holds, written from their callers (the sizer's design
// server, part 004). C1Sizer is a container whose grid (see Grid.cs) keeps each child control in its cells:
// when the sizer is resized, or a grid line is dragged, the children follow their cells. C1SizerLight makes the
// controls of a form grow and shrink with the form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using C1.Util.Licensing;

namespace C1.Win.Sizer
{
    /// <summary>A container that lays out its child controls on a grid of rows and columns.</summary>
    [ToolboxItem(true)]
    [Designer("C1.Win.Sizer.Design.C1SizerDesigner, C1.Win.Sizer.6.Design")]
    public class C1Sizer : Control
    {
        public C1Sizer()
        {
            ProviderInfo.Validate(typeof(C1Sizer), this);
            SetStyle(ControlStyles.ContainerControl | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Grid = new Grid(this);
        }

        /// <summary>The rows and columns of the sizer.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Grid Grid { get; }

        /// <summary>
        /// The grid in text form, as the form's code keeps it: the row sizes, '|', the column sizes; see
        /// <see cref="BandCollection"/> for a band's form. Setting it makes the grid hold the child controls whose
        /// edges lie on its lines.
        /// </summary>
        [Browsable(false)]
        public string GridDefinition
        {
            get => Grid.Save();
            set => Grid.Load(value);
        }

        /// <summary>Puts each child control in the grid cells nearest to its edges and sizes it to them.</summary>
        public void SnapToGrid() => Grid.SnapToGrid();

        /// <summary>Raised when a row or column changes.</summary>
        public event EventHandler GridChanged;

        internal void OnGridChanged() => GridChanged?.Invoke(this, EventArgs.Empty);

        protected override Size DefaultSize => new Size(200, 100);

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Grid.UpdateLayout();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Grid.HandleMouseDown(e);
            if (Grid.DraggingSplitter != null) Capture = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Grid.HandleMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Grid.HandleMouseUp(e);
            Capture = false;
        }

        /// <summary>On the design surface the grid lines are drawn dashed, the selected bands shaded.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Site?.DesignMode != true) return;
            using (var pen = new Pen(SystemColors.ControlDark) { DashStyle = DashStyle.Dash })
            using (var shade = new SolidBrush(Color.FromArgb(40, SystemColors.Highlight)))
            {
                foreach (var bands in new[] { Grid.Rows, Grid.Columns })
                    foreach (var band in bands)
                    {
                        var r = bands.IsRows ? new Rectangle(0, band.Position, ClientSize.Width, band.Size) : new Rectangle(band.Position, 0, band.Size, ClientSize.Height);
                        if (Grid.SelectedObjects?.Contains(band) == true)
                            e.Graphics.FillRectangle(shade, r);
                        if (bands.IsRows) e.Graphics.DrawLine(pen, 0, r.Bottom - 1, ClientSize.Width, r.Bottom - 1);
                        else e.Graphics.DrawLine(pen, r.Right - 1, 0, r.Right - 1, ClientSize.Height);
                    }
            }
        }
    }

    /// <summary>
    /// Makes the controls of the forms it is set on keep their places and proportions when the form is resized:
    /// bounds and font sizes scale with the form's client size.
    /// </summary>
    [ToolboxItem(true)]
    [ProvideProperty("AutoResize", typeof(Form))]
    [Designer("C1.Win.Sizer.Design.C1SizerLightDesigner, C1.Win.Sizer.6.Design")]
    public class C1SizerLight : Component, IExtenderProvider
    {
        private sealed class Layout
        {
            public Size ClientSize;
            public readonly Dictionary<Control, (Rectangle Bounds, float FontSize)> Controls = new Dictionary<Control, (Rectangle, float)>();
        }

        private readonly Dictionary<Form, Layout> _forms = new Dictionary<Form, Layout>();

        public C1SizerLight()
        {
            ProviderInfo.Validate(typeof(C1SizerLight), this);
        }

        public C1SizerLight(IContainer container) : this() => container?.Add(this);

        /// <summary>Any form can take the AutoResize property.</summary>
        public bool CanExtend(object extendee) => extendee is Form;

        [DefaultValue(false)]
        public bool GetAutoResize(Form form) => form != null && _forms.ContainsKey(form);

        /// <summary>Starts (from the form's present layout) or stops keeping the form's layout.</summary>
        public void SetAutoResize(Form form, bool value)
        {
            if (form == null || value == _forms.ContainsKey(form)) return;
            if (value)
            {
                _forms[form] = Capture(form);
                form.Resize += Form_Resize;
                form.Disposed += Form_Disposed;
            }
            else
            {
                _forms.Remove(form);
                form.Resize -= Form_Resize;
                form.Disposed -= Form_Disposed;
            }
        }

        private static Layout Capture(Form form)
        {
            var layout = new Layout { ClientSize = form.ClientSize };
            var pending = new Stack<Control>(form.Controls.Cast<Control>());
            while (pending.Count > 0)
            {
                var c = pending.Pop();
                layout.Controls[c] = (c.Bounds, c.Font.Size);
                foreach (Control child in c.Controls) pending.Push(child);
            }
            return layout;
        }

        private void Form_Resize(object sender, EventArgs e)
        {
            var form = (Form)sender;
            var layout = _forms[form];
            if (form.WindowState == FormWindowState.Minimized || layout.ClientSize.Width == 0 || layout.ClientSize.Height == 0) return;
            float sx = (float)form.ClientSize.Width / layout.ClientSize.Width, sy = (float)form.ClientSize.Height / layout.ClientSize.Height;
            form.SuspendLayout();
            foreach (var pair in layout.Controls)
            {
                var b = pair.Value.Bounds;
                pair.Key.Bounds = Rectangle.FromLTRB((int)Math.Round(b.Left * sx), (int)Math.Round(b.Top * sy), (int)Math.Round(b.Right * sx), (int)Math.Round(b.Bottom * sy));
                float size = pair.Value.FontSize * Math.Min(sx, sy);
                if (size > 1 && Math.Abs(size - pair.Key.Font.Size) > 0.1f)
                    pair.Key.Font = new Font(pair.Key.Font.FontFamily, size, pair.Key.Font.Style);
            }
            form.ResumeLayout();
        }

        private void Form_Disposed(object sender, EventArgs e) => SetAutoResize((Form)sender, false);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (var form in _forms.Keys.ToList())
                    SetAutoResize(form, false);
            base.Dispose(disposing);
        }
    }
}
