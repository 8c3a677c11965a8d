/*
 * Builds and shows the set of cue forms used while dragging an item. On the first Show, it adds
 * one centre cue for each item container except the placeholder and its descendants. It then walks
 * the control tree and adds four edge cues for each split container. Every Show brings all cues to
 * the top without activating them, marks the cues under the pointer as selected and returns one of
 * them. Hide closes and disposes every cue and empties the list, so the next Show builds the cues
 * again from the current layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.SplitContainer;
using C1.Win.Layout.Styles;
using C1.Util.Win;

namespace C1.Win.Layout
{
    class Cues
    {
        private List<Cue> _cues = new List<Cue>();
        private ControlLayoutHelper _helper;
        private ILayout _layout;
        private C1SplitContainer _container;

        public Cues(ControlLayoutHelper helper)
        {
            _helper = helper;
            _layout = helper.Layout;
            _container = _layout.Container as C1SplitContainer;
        }

        /// <summary>
        /// Works recursively over the control tree; parentR is the screen area of the closest
        /// enclosing split container, or Rectangle.Empty at the top.
        /// </summary>
        internal void ScanContainers(Control container, Rectangle parentR)
        {
            // Controls that are not split containers pass their parent's area on to their children
            // unchanged.
            Rectangle containerR = parentR;

            if (container is C1SplitContainer)
            {
                C1SplitContainer spc = container as C1SplitContainer;
                Rectangle innerR = container.RectangleToScreen(container.DisplayRectangle);
                int margin = 12;  // containers closer than this to a parent's edge do not get cues along the edge

                if (parentR == Rectangle.Empty)
                {
                    // At the top level the parent is the container grown by the margin on each
                    // side, so every edge is exactly 12 pixels from it and keeps its real
                    // position.
                    parentR = new Rectangle(innerR.Left - margin, innerR.Top - margin, innerR.Width + 2 * margin, innerR.Height + 2 * margin);
                }

                // normalize child container area to make sure that cues do not overlap
                int left = innerR.Left - parentR.Left < margin ? parentR.Left + margin : innerR.Left;
                int top = innerR.Top - parentR.Top < margin ? parentR.Top + margin : innerR.Top;
                int right = (parentR.Right - innerR.Right) < margin ? parentR.Right - margin : innerR.Right;
                int bottom = (parentR.Bottom - innerR.Bottom) < margin ? parentR.Bottom - margin : innerR.Bottom;
                containerR = new Rectangle(left, top, right - left, bottom - top);

                // add our four aim cues at start of container (official boddy of new container includes cue aim along edge such that containers touch)
                for (CueAim aim = CueAim.Left; aim <= CueAim.Bottom; aim++)
                {
                    // The loop counts from Left to Bottom with ++, so it relies on those CueAim
                    // values being consecutive.
                    _cues.Add(new Cue(aim, spc, _helper.Theme, containerR));
                }
            }

            // add our children containers - they belong to us!
            foreach (Control child in container.Controls)
            {
                ScanContainers(child, containerR);
            }
        }

        public Cue Show(object itemContainer, Point scrPt)
        {
            // Cues are built only when the list is empty, which happens at the start and after
            // each Hide.
            if (_cues.Count == 0)
            {
                foreach (C1SplitterPanel panel in _layout.LayoutItemContainers)
                {
                    if (panel != _helper.PlaceHolder && !_helper.IsChild(_helper.PlaceHolder, panel))
                    {
                        _cues.Add(new Cue(CueAim.Center, panel, _helper.Theme, Rectangle.Empty));
                    }
                }
                ScanContainers(_container, Rectangle.Empty);
            }

            Cue sel = null;
            // Centre cues come before edge cues in the list, so when several cues contain the
            // point the one added last is returned, though all of them are shown as selected.
            foreach (Cue cue in _cues)
            {
                // The zero position and size values are ignored because of SWP_NOSIZE and
                // SWP_NOMOVE; the call only brings the cue to the top and shows it without
                // activating it.
                Win32.SetWindowPos(cue.Handle, Win32.SWP_HWND.HWND_TOPMOST, 0, 0, 0, 0, Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | Win32.SWP_NOACTIVATE | Win32.SWP_SHOWWINDOW);
                cue.Selected = cue.Bounds.Contains(scrPt);
                if (cue.Selected)
                {
                    sel = cue;
                }
            }
            return sel;
        }

        public void Hide()
        {
            foreach (Cue cue in _cues)
            {
                cue.Close();
                cue.Dispose();
            }
            _cues.Clear();
        }
    }
}
