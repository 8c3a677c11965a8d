// The radial gradient's centre picker (GradientCenterDropDownForm of both editions, RadialGradientEditor), in no
// part, written from its callers: it draws a radial gradient from CenterColor at the centre to SurroundColor at the
// edge (or through InterpolationColors, shaped by Blend) and moves the centre, kept in percent of the area
// (0..100 each way), to where the user clicks or drags, raising GradientCenterChanged.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GardeRel.Controls.BackgroundEditor
{
    [ToolboxItem(true)]
    public class GradientCenterEditor : BaseUserControl
    {
        private const int c_MarkerRadius = 4;

        private Point _gradientCenter = new Point(50, 50);
        private Color _centerColor = Color.White;
        private Color _surroundColor = Color.Black;
        private ColorBlend _interpolationColors;
        private Blend _blend;
        private bool _dragging;
        private EventHandler _gradientCenterChanged;

        public GradientCenterEditor()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        /// <summary>Puts the editor in its start state: the centre in the middle, white to black.</summary>
        public void Init()
        {
            _interpolationColors = null;
            _blend = null;
            _centerColor = Color.White;
            _surroundColor = Color.Black;
            _gradientCenter = new Point(50, 50);
            Invalidate();
        }

        /// <summary>The centre in percent of the width and height (each 0..100).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point GradientCenter
        {
            get { return _gradientCenter; }
            set
            {
                value = new Point(Math.Min(100, Math.Max(0, value.X)), Math.Min(100, Math.Max(0, value.Y)));
                if (_gradientCenter == value) return;
                _gradientCenter = value;
                Invalidate();
                OnGradientCenterChanged(EventArgs.Empty);
            }
        }

        public Color CenterColor
        {
            get { return _centerColor; }
            set { _centerColor = value; Invalidate(); }
        }

        public Color SurroundColor
        {
            get { return _surroundColor; }
            set { _surroundColor = value; Invalidate(); }
        }

        /// <summary>The colours from the edge (position 0) to the centre (1); null draws CenterColor to SurroundColor.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorBlend InterpolationColors
        {
            get { return _interpolationColors; }
            set { _interpolationColors = value; Invalidate(); }
        }

        /// <summary>The blend of the two colours; null is a plain one.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Blend Blend
        {
            get { return _blend; }
            set { _blend = value; Invalidate(); }
        }

        public event EventHandler GradientCenterChanged
        {
            add { _gradientCenterChanged += value; }
            remove { _gradientCenterChanged -= value; }
        }

        protected virtual void OnGradientCenterChanged(EventArgs e)
        {
            if (_gradientCenterChanged != null)
                _gradientCenterChanged(this, e);
        }

        /// <summary>The area the gradient fills.</summary>
        protected Rectangle PreviewBounds
        {
            get
            {
                Rectangle r = ClientRectangle;
                r.Inflate(-c_MarkerRadius, -c_MarkerRadius);
                return r;
            }
        }

        private Point CenterToPixel()
        {
            Rectangle r = PreviewBounds;
            return new Point(r.X + r.Width * _gradientCenter.X / 100, r.Y + r.Height * _gradientCenter.Y / 100);
        }

        private Point PixelToCenter(Point location)
        {
            Rectangle r = PreviewBounds;
            if (r.Width <= 0 || r.Height <= 0) return _gradientCenter;
            return new Point((int)Math.Round((location.X - r.X) * 100.0 / r.Width), (int)Math.Round((location.Y - r.Y) * 100.0 / r.Height));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            Focus();
            _dragging = true;
            Capture = true;
            GradientCenter = PixelToCenter(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging)
                GradientCenter = PixelToCenter(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = false;
            Capture = false;
        }

        /// <summary>The arrow keys move the centre by one percent.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left: GradientCenter = new Point(_gradientCenter.X - 1, _gradientCenter.Y); return true;
                case Keys.Right: GradientCenter = new Point(_gradientCenter.X + 1, _gradientCenter.Y); return true;
                case Keys.Up: GradientCenter = new Point(_gradientCenter.X, _gradientCenter.Y - 1); return true;
                case Keys.Down: GradientCenter = new Point(_gradientCenter.X, _gradientCenter.Y + 1); return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = PreviewBounds;
            if (r.Width <= 1 || r.Height <= 1) return;
            Graphics g = e.Graphics;
            Point center = CenterToPixel();
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddRectangle(r);
                using (PathGradientBrush brush = new PathGradientBrush(path))
                {
                    brush.CenterPoint = center;
                    if (_interpolationColors != null)
                    {
                        brush.InterpolationColors = _interpolationColors;
                    }
                    else
                    {
                        brush.CenterColor = _centerColor;
                        brush.SurroundColors = new[] { _surroundColor };
                        if (_blend != null)
                            brush.Blend = _blend;
                    }
                    g.FillRectangle(brush, r);
                }
            }
            g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            Rectangle marker = new Rectangle(center.X - c_MarkerRadius, center.Y - c_MarkerRadius, 2 * c_MarkerRadius, 2 * c_MarkerRadius);
            g.FillEllipse(Brushes.White, marker);
            g.DrawEllipse(Focused ? SystemPens.Highlight : Pens.Black, marker);
        }
    }
}
