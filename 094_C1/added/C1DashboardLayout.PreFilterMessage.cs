using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Layout
{
    // PreFilterMessage, which the message filter of C1DashboardLayout.cs forwards to; joined from 171_C1WinLayout's copy of the class.
    public partial class C1DashboardLayout
    {
        internal bool PreFilterMessage(ref Message m)
        {
            // Only these five messages are examined; all others pass straight through. Every path
            // returns false, so the application still dispatches each message normally and this
            // filter only observes.
            var messages = new[] { 0x200 /* WM_MOUSEMOVE */, 0x201 /* WM_LBUTTONDOWN */, 0x202 /* WM_LBUTTONUP */, 0x102 /* WM_CHAR */,
                0x2A3 /* WM_MOUSELEAVE */ };
            if (!messages.Contains(m.Msg))
                return false;

            if (DesignMode)
                return false;

            var control = Control.FromHandle(m.HWnd);
            // Walks up from the control under the mouse until it reaches this layout, a DragPanel,
            // a Cue or a header element. While a drag is in progress the walk stops at once, so
            // messages from any window are handled.
            while (control != null && control != this && _utilVars.DraggedItemContainer == null && !(control is DragPanel) && !(control is Cue) && !Options.HeaderElements.Contains(control))
                control = control.Parent;

            // A null result means the message came from a window outside this layout. Header
            // elements keep their own mouse handling.
            if (control == null || Options.HeaderElements.Contains(control))
                return false;

            var pt = PointToClient(MousePosition);

            var isInControl = ClientRectangle.Contains(pt);
            // With a shared UtilVars (GlobalDrag), CurrentInstance records which layout the
            // pointer is over, so only that instance reacts to the drag.
            if (isInControl)
                _utilVars.CurrentInstance = this;

            if (_utilVars.DraggedItemContainer != null)
            {
                if (_utilVars.DraggedItemContainer == null || _utilVars.CurrentInstance != this)
                    return false;
            }

            if (_utilVars.DraggedItemContainer != null && _utilVars.CurrentInstance == this)
            {
                if (!isInControl)
                {
                    // When the pointer leaves the control during a drag, the snapshot saved with
                    // the placeholder is reloaded once. _layoutRestored stops the reload from
                    // repeating on every later message until the pointer comes back.
                    if (!_layoutRestored)
                    {
                        // Updating suppresses the Add and Synchronize callbacks while the loaded
                        // layout recreates item containers.
                        Updating = true;
                        
                        var layout = _storedLayoutWithPlaceholder;
                        if (layout != null)
                        {
                            // The stream was left at its end after saving, so it is rewound before
                            // reading.
                            layout.Position = 0;
                            LoadLayout(layout);
                        }

                        Updating = false;
                        _layoutRestored = true;
                    }
                }
                else
                {
                    _layoutRestored = false;
                }
            }
                
            _itemContainer = CurrentLayout.GetItemContainerOnPoint(pt);

            if (m.Msg == 512 /* WM_MOUSEMOVE */)
            {
                // Windows can post WM_MOUSEMOVE without real movement. Skipping an unchanged
                // position avoids repeating the placeholder and selection work.
                if (_utilVars.PrevMouse == MousePosition)
                    return false;
                _utilVars.PrevMouse = MousePosition;

                return ProcessItemContainerAtPoint(_itemContainer, pt);
            }

            if (m.Msg == 513 /* WM_LBUTTONDOWN */)
            {
                _utilVars.LMouse = true;

                // The drag type, the item's screen bounds and the mouse position are captured at
                // button-down. Later moves are measured from these values, not from the previous
                // move.
                _utilVars.CurrDragType = CurrentLayout.CanDrag(_itemContainer, pt);

                _utilVars.LastRect = _utilVars.CurrDragType != DragType.None ? RectangleToScreen(CurrentLayout.GetBounds(_itemContainer)) : Rectangle.Empty;
                _utilVars.LastMouse = MousePosition;

                return false;
            }

            if (m.Msg == 514 /* WM_LBUTTONUP */)
            {
                _utilVars.LMouse = false;

                ProcessItemContainerAtPoint(_itemContainer, pt);

                // Releasing the button always tears down the drag image. This runs even when no
                // drag took place, so DraggedPanel is disposed after every click.
                if (_utilVars.DraggedPanel.Image != null)
                    _utilVars.DraggedPanel.Image.Dispose();
                _utilVars.DraggedPanel.Image = null;
                _utilVars.DraggedPanel.Parent = null;
                _utilVars.DraggedPanel.Close();
                _utilVars.DraggedPanel.Dispose();

                return false;
            }

            if (m.Msg == 0x2A3 /* WM_MOUSELEAVE */)
            {
                return false;
            }

            // 27 is the Escape character, so Escape cancels the drag and puts the pre-drag layout
            // back.
            if (m.Msg == 258 /* WM_CHAR */ && (Int32)m.WParam == 27 /* KEY_ESC*/)
            {
                CancelDragPanel();
            }

            return false;
        }
    }
}
