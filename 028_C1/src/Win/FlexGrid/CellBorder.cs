using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

#if !COMPOSITIONAL_ASM
using C1.Win.FlexGrid.Util.Styles;
#endif

namespace C1.Win.FlexGrid
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CellBorder
    {
        // Private members
        internal Style _style;
        internal BorderStyleEnum _borderStyle;
        internal BorderDirEnum _dir;
        internal Color _color;
        internal int _width;

        #region Construction
        internal CellBorder(Style style)
        {
            _style = style;
            // initialize our properties
            GetCellBorder();
        }
        #endregion

        #region CellBorder props
        /// <summary>
        /// Gets or sets the border style.        
        /// </summary>
        [C1Description("Bdr.Style", "Gets or sets the border style."), DefaultValue(BorderStyleEnum.Flat), RefreshProperties(RefreshProperties.Repaint)]
        public BorderStyleEnum Style
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                if (_borderStyle == value) return;
                _borderStyle = value;
                SetBorder();
            }
        }

        /// <summary>
        /// Gets or sets the border direction.        
        /// </summary>
        [C1Description("Bdr.Direction", "Gets or sets the border direction."), DefaultValue(BorderDirEnum.Both), RefreshProperties(RefreshProperties.Repaint)]
        public BorderDirEnum Direction
        {
            get
            {
                return _dir;
            }
            set
            {
                if (_dir == value) return;
                _dir = value;
                SetBorder();
            }
        }

        /// <summary>
        /// Gets or sets the border color (except for 3D borders).        
        /// </summary>
        [C1Description("Bdr.Color", "Gets or sets the border color (except for 3D borders)."), RefreshProperties(RefreshProperties.Repaint)]
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (_color == value) return;
                _color = value;
                SetBorder();
            }
        }

        /// <summary>
        /// Gets or sets the border width (except for 3D borders).        
        /// </summary>
        [C1Description("Bdr.Width", "Gets or sets the border width (except for 3D borders)."), DefaultValue(1), RefreshProperties(RefreshProperties.Repaint)]
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value) return;
                _width = value;
                SetBorder();
            }
        }
        #endregion

        #region implementation
        internal void GetCellBorder()
        {
            Border b = (Border)_style.GetAttribute("Border");
            _color = Color.Black;
            _width = 1;

            if (b is BorderEmpty)
            {
                _borderStyle = BorderStyleEnum.None;
            }
            else if (b is BorderRaised)
            {
                _borderStyle = BorderStyleEnum.Raised;
            }
            else if (b is BorderInset)
            {
                _borderStyle = BorderStyleEnum.Inset;
            }
            else if (b is BorderGroove)
            {
                _borderStyle = BorderStyleEnum.Groove;
            }
            else if (b is BorderFillet)
            {
                _borderStyle = BorderStyleEnum.Fillet;
            }
            else if (b is GridBorderDotted)
            {
                _borderStyle = BorderStyleEnum.Dotted;
                _color = ((GridBorderDotted)b)._color;
            }
            else if (b is GridBorderDouble)
            {
                _borderStyle = BorderStyleEnum.Double;
                b = ((GridBorderDouble)b)._inner;
                SolidBrush sb = (SolidBrush)b._brush;
                _color = sb != null ? sb.Color : Color.Black;
                _width = Math.Max(b._insets.Right, b._insets.Bottom);
            }
            else
            {
                _borderStyle = BorderStyleEnum.Flat;
                _color = ((SolidBrush)b._brush).Color;
                _width = Math.Max(b._insets.Right, b._insets.Bottom);
            }

            _dir = BorderDirEnum.Both;

            Margins m = b.GetInsets();
            if (m.Right > 0 && m.Bottom == 0)
            {
                _dir = BorderDirEnum.Vertical;
            }
            if (m.Right == 0 && m.Bottom > 0)
            {
                _dir = BorderDirEnum.Horizontal;
            }
        }

        internal void SetBorder()
        {
            int w = _dir == BorderDirEnum.Vertical ? 0 : _width;
            int h = _dir == BorderDirEnum.Horizontal ? 0 : _width;
            int dw = _dir == BorderDirEnum.Vertical ? 0 : 1;
            int dh = _dir == BorderDirEnum.Horizontal ? 0 : 1;

            Border b = null;
            switch (_borderStyle)
            {
                case BorderStyleEnum.None:
                    b = new BorderEmpty();
                    break;
                case BorderStyleEnum.Flat:
                    b = new Border(_color, 0, h, 0, w);
                    break;
                case BorderStyleEnum.Raised:
                    b = new BorderRaised(dw, dh);
                    break;
                case BorderStyleEnum.Inset:
                    b = new BorderInset(dw, dh);
                    break;
                case BorderStyleEnum.Groove:
                    b = new BorderGroove(dw, dh);
                    break;
                case BorderStyleEnum.Fillet:
                    b = new BorderFillet(dw, dh);
                    break;
                case BorderStyleEnum.Double:
                    b = new GridBorderDouble(_color, w, h);
                    break;
                case BorderStyleEnum.Dotted:
                    b = new GridBorderDotted(_color, dw, dh);
                    break;
            }

            _style.SetAttribute("Border", b, true);
        }
        #endregion

        #region Border implementations
        internal class GridBorderDotted : BorderPen
        {

            private bool _disposed;
            internal Color _color;

            public GridBorderDotted(Color color, int horz, int vert)
            {
                this._color = color;
                this.Pen = new Pen(color);
                this.Pen.DashStyle = DashStyle.Dot;
                this._insets = new Margins(0, vert, 0, horz);
            }
            public override void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false)
            {
                List<Point> l = null;
                if (_insets.Bottom > 0)
                {
                    l = new System.Collections.Generic.List<Point>() { new Point(r.X - 1, r.Bottom - 1), new Point(r.Right - 1, r.Bottom - 1) };
                }
                if (_insets.Right > 0)
                {
                    if (l != null)
                    {
                        l.Add(new Point(r.Right - 1, r.Y - 1));
                    }
                    else
                    {
                        l = new System.Collections.Generic.List<Point>() { new Point(r.Right - 1, r.Bottom - 1), new Point(r.Right - 1, r.Y - 1) };
                    }
                }
                g.DrawLines(Pen, l.ToArray());
            }
            protected override void Dispose(bool disposing)
            {
                if (_disposed) { return; }

                if (disposing && Pen != null)
                {
                    Pen.Dispose();
                }
                _disposed = true;

                base.Dispose(disposing);
            }
        }

        internal class GridBorderDouble : BorderCompound
        {
            public GridBorderDouble(Color color, int horz, int vert)
            {
                var hp = horz > 0 ? 1 : 0;
                var vp = vert > 0 ? 1 : 0;
                this._outer = new BorderEmpty(0, vp, 0, hp);
                this.AddInner(new Border(color, vert, vert, horz, horz));
            }
        }

        #endregion
    }
}
