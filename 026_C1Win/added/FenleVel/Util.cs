using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Helpers of the preview's controls (in no part; written from the pane's, the preview control's, the
    /// thumbnail view's and the tools integrator's callers).
    /// </summary>
    internal static partial class Util
    {
        /// <summary>The controls of a type (or derived) among the children of a control, at any depth.</summary>
        public static List<Control> FindChildren(Control parent, Type type)
        {
            List<Control> found = new List<Control>();
            if (parent != null)
                FindChildren(parent, type, found);
            return found;
        }

        private static void FindChildren(Control parent, Type type, List<Control> found)
        {
            foreach (Control child in parent.Controls)
            {
                if (type.IsInstanceOfType(child))
                    found.Add(child);
                FindChildren(child, type, found);
            }
        }

        /// <summary>The items of a type (or derived) of the tool strips (and status strips) under a control.</summary>
        public static List<ToolStripItem> FindToolStripItems(Control parent, Type type)
        {
            List<ToolStripItem> found = new List<ToolStripItem>();
            List<Control> strips = FindChildren(parent, typeof(ToolStrip));
            if (parent is ToolStrip)
                strips.Insert(0, parent);
            foreach (ToolStrip strip in strips)
                foreach (ToolStripItem item in strip.Items)
                    if (type.IsInstanceOfType(item))
                        found.Add(item);
            return found;
        }

        /// <summary>A size in 96-dpi pixels scaled to the screen's resolution.</summary>
        public static Size ScaleToDpi(Size size)
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                return new Size((int)Math.Round(size.Width * g.DpiX / 96f), (int)Math.Round(size.Height * g.DpiY / 96f));
        }

        /// <summary>Shows the page setup dialog owned by a form (or without owner).</summary>
        public static DialogResult ShowPageSetupDialog(PageSetupDialog dialog, IWin32Window owner)
        {
            return owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
        }

        /// <summary>
        /// A text holding a number made a format string: the first number becomes the placeholder {0}, braces are
        /// escaped ("of 12" gives "of {0}"); a text without a number gets the placeholder appended after a space.
        /// </summary>
        public static string StringWithNumberToFmt(string text)
        {
            if (text == null)
                return "{0}";
            string escaped = text.Replace("{", "{{").Replace("}", "}}");
            Match m = Regex.Match(escaped, @"\d+");
            if (!m.Success)
                return escaped.Length == 0 ? "{0}" : escaped + " {0}";
            return escaped.Substring(0, m.Index) + "{0}" + escaped.Substring(m.Index + m.Length);
        }

        /// <summary>
        /// Draws a rubber band (a rectangle or a line, in screen coordinates, clipped to the bounds given to DrawBegin)
        /// reversibly on the screen: each drawing erases the one before, Dispose erases the last.
        /// </summary>
        internal sealed class RubberPainter : IDisposable
        {
            private static readonly Color s_backColor = Color.White;
            private Rectangle _bounds;
            private bool _drawn;
            private bool _isLine;
            private Point _p1;
            private Point _p2;

            /// <summary>Starts drawing within screen bounds.</summary>
            public void DrawBegin(Rectangle screenBounds)
            {
                _bounds = screenBounds;
            }

            /// <summary>Draws the rectangle of two corners.</summary>
            public void DrawRectangle(Point p1, Point p2)
            {
                Erase();
                Draw(false, p1, p2);
            }

            /// <summary>Draws the line between two points.</summary>
            public void DrawLine(Point p1, Point p2)
            {
                Erase();
                Draw(true, p1, p2);
            }

            public void Dispose()
            {
                Erase();
            }

            private void Draw(bool isLine, Point p1, Point p2)
            {
                _isLine = isLine;
                _p1 = Clip(p1);
                _p2 = Clip(p2);
                Paint();
                _drawn = true;
            }

            private void Erase()
            {
                if (!_drawn)
                    return;
                Paint();
                _drawn = false;
            }

            private void Paint()
            {
                if (_isLine)
                    ControlPaint.DrawReversibleLine(_p1, _p2, s_backColor);
                else
                    ControlPaint.DrawReversibleFrame(Rectangle.FromLTRB(Math.Min(_p1.X, _p2.X), Math.Min(_p1.Y, _p2.Y),
                        Math.Max(_p1.X, _p2.X), Math.Max(_p1.Y, _p2.Y)), s_backColor, FrameStyle.Dashed);
            }

            private Point Clip(Point p)
            {
                if (_bounds.IsEmpty)
                    return p;
                return new Point(Math.Max(_bounds.Left, Math.Min(p.X, _bounds.Right - 1)),
                    Math.Max(_bounds.Top, Math.Min(p.Y, _bounds.Bottom - 1)));
            }
        }
    }
}
