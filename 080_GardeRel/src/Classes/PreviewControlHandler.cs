/*
 * Maps a preview control to the screen area it covers, a path and a tooltip. PreviewControlHandler
 * answers every query with one area that spans the whole control and carries its fixed path,
 * ignoring the coordinates. PreviewArea holds the result and compares by value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace GardeRel.Classes
{
    public abstract class PreviewControlHandlerBase
    {
        public abstract PreviewArea GetPreviewArea(Object control, int x, int y);
    }

    public class PreviewControlHandler : PreviewControlHandlerBase
    {
        private string _path;

        public PreviewControlHandler(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Objects that are not controls yield the shared Empty area.
        /// </summary>
        public override PreviewArea GetPreviewArea(Object control, int x, int y)
        {
            Control cntrl = control as Control;

            if (cntrl == null)
                return PreviewArea.Empty;

            return new PreviewArea(cntrl, _path, cntrl.GetType().Name);
        }
    }

    public class PreviewArea
    {
        /// <summary>
        /// Shared placeholder with default bounds and a null path and tooltip.
        /// </summary>
        public static readonly PreviewArea Empty = new PreviewArea();

        private Rectangle _bounds;
        private string _path;
        private string _tooltip;

        private PreviewArea()
        {
        }

        public PreviewArea(Control control, string path, string tooltip)
        {
            // GetWindowRect returns the window's rectangle in screen coordinates; reading Handle
            // creates the control's window if it does not exist yet.
            Win32.RECT r = new Win32.RECT();
            Win32.GetWindowRect(control.Handle, ref r);
            _bounds = r.ToRectangle();
            _path = path;
            _tooltip = string.Format(Strings.PreviewArea.TooltipFmt, tooltip);
        }

        public PreviewArea(Rectangle bounds, string path, string tooltip)
        {
            _bounds = bounds;
            _path = path;
            _tooltip = string.Format(Strings.PreviewArea.TooltipFmt, tooltip);
        }

        /// <summary>
        /// Value equality over bounds, path and tooltip. GetHashCode combines the same three fields
        /// and counts a null string as 0, so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            PreviewArea p = obj as PreviewArea;

            if (p == null)
                return false;

            return _bounds == p._bounds && _tooltip == p._tooltip && _path == p._path;
        }

        public override int GetHashCode()
        {
            return _bounds.GetHashCode() ^ (_path == null ? 0 : _path.GetHashCode()) ^ (_tooltip == null ? 0 : _tooltip.GetHashCode()); 
        }

        public Rectangle Bounds
        {
            get 
            {
                return _bounds;
            }
        }

        public string Path
        {
            get
            {
                return _path;
            }
        }

        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
        }
    }
}
