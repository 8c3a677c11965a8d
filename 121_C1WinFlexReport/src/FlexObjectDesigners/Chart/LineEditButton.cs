/*
 * Drop-down button that shows a line's color, pattern and width and edits them in a
 * LineEditorForm. A click copies the three values and the default color into the form and shows it
 * modally. It then reads the values back and repaints. The face shows "No line" or "Line" with a
 * sample stroke built by CreatePen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection.Emit;
using System.Xml.Serialization;
using System.Xml.Schema;
using C1.Win.C1Chart;
using C1.Win.FlexReport.FlexDesigner;
using SmartAssembly.Attributes;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using ChartLp = C1.Win.FlexReport.Chart.ChartLinePattern;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class LineEditButton : DropDownButton
    {
        private Color _color = Color.Red;
        /// <summary>
        /// Color drawn whenever the chosen color is Transparent, so the sample stays visible.
        /// </summary>
        private Color _defColor = Color.Black;
        private SolidBrush _brush;
        private int _width;
        private ChartLp _pattern;
        /// <summary>
        /// Shared by all instances and filled on the first constructor call.
        /// </summary>
        private static string sNoLine;
        private static string sLine;

        public LineEditButton()
        {
            if (sNoLine == null)
            {
                sNoLine = "No line";
                sLine = "Line";
            }

            _brush = new SolidBrush(_color);
        }

        internal Color DefColor
        {
            set { _defColor = value; }
        }

        /// <summary>
        /// Color and LineColor read and write the same field, and both repaint when set. The
        /// attributes hide it from the property grid and from designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color Color
        {
            get { return _color; }
            set 
            { 
                _color = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Returns null for the None pattern, so OnPaint draws nothing. The width is capped by
        /// LineEditorForm.LimitPen against this button's height. The cast to DashStyle relies on
        /// ChartLp values matching DashStyle values.
        /// </summary>
        private Pen CreatePen()
        {
            if (_pattern == ChartLp.None) return null;

            Color clr = _color == Color.Transparent ? _defColor : _color;
            int width = LineEditorForm.LimitPen(this, _width);

            Pen res = new Pen(clr, (float)width);
            res.DashStyle = (System.Drawing.Drawing2D.DashStyle)_pattern;            
            return res;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Text is set before base painting so the label matches the current pattern.
            this.Text = _pattern == ChartLp.None ? sNoLine : sLine;
            base.OnPaint(e);
            Pen pen = CreatePen();
            if (pen == null) return;
            int y = ClientRectangle.Y + ClientRectangle.Height / 2;

            // The sample stroke is 30 pixels long and ends 23 pixels from the right edge.
            e.Graphics.DrawLine(pen, ClientRectangle.Right - 53, y,
                ClientRectangle.Right - 23, y);
            pen.Dispose();
        }

        protected override void OnClick(EventArgs e)
        {
            LineEditorForm form = new LineEditorForm(this);
            form.DefColor = _defColor;
            form.LineColor = _color;
            form.LinePattern = _pattern;
            form.LineWidth = _width;
            form.ShowDialog();
            // Values are read back whatever the dialog result, so closing the form keeps any edits
            // made in it.
            _color = form.LineColor;
            _pattern = form.LinePattern;
            _width = form.LineWidth;

            // Base click handlers run after the new values are stored, so they see the edited
            // line.
            base.OnClick(e);
            Invalidate();
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing && _brush != null)
            {
                _brush.Dispose();
                _brush = null;
            }

            base.Dispose(disposing);
        }

        #region public LINE-PROPERTIES

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color LineColor
        {
            get { return _color; }
            set
            {
                _color = value;
                Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int LineWidth
        {
            get { return _width; }
            set
            {
                _width = value;
                Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ChartLp LinePattern
        {
            get { return _pattern; }
            set
            {
                _pattern = value;
                Invalidate();
            }
        }
        #endregion
    }
}
