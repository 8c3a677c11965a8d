/*
 * Inserts a panel between a form or control and its children so those children can be zoomed as
 * one block, while ribbon and status bar controls stay on the owner outside it. AttachParent must
 * run first. For a non-MDI owner it moves every other child into the panel, shrinks the panel by
 * the ribbon and status bar heights, and builds a ZoomSizeHelper on the panel. For an MDI
 * container it builds the helper on the owner and moves nothing. ZoomControls resizes and shifts
 * the panel around a center point and hands the children to the helper, DetachParent zooms back to
 * 1.0 and returns the children, and input events the panel gets are forwarded to the owner's
 * protected handlers through cached reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class ZoomPanel : Panel
    {
        /// <summary>
        /// Control given to AttachParent; target of forwarded events, and the control the helper
        /// zooms in MDI mode.
        /// </summary>
        Control _owner;
        /// <summary>
        /// Height of the last ribbon found. Children move up by it on attach and down by it on
        /// detach, and 0 means no shift.
        /// </summary>
        int _ribbonDY;
        /// <summary>
        /// Ribbon and status bar controls left on the owner, kept so they can be re-added after the
        /// panel and again on detach.
        /// </summary>
        List<Control> _ribbonControls = new List<Control>();
        ZoomSizeHelper _zoomSizeHelper;
        /// <summary>
        /// Handler lookups keyed by method name, with misses stored as null, so reflection runs at
        /// most once per name.
        /// </summary>
        Dictionary<string, MethodInfo> _cachedMethods = new Dictionary<string, MethodInfo>();
        /// <summary>
        /// True while ZoomControls is running, so a nested call during the zoom is ignored.
        /// </summary>
        bool _zoomingFlag;
        
        public ZoomPanel()
        {
            // The panel only hosts moved children, so it stays out of the tab order; double
            // buffering paints it off screen during zoom resizes.
            TabStop = false;
            DoubleBuffered = true;
        }

        public IZoomCustimzeEvents ZoomCustimzeEvents { get; set; }

        /// <summary>
        /// Reads 1 until AttachParent has created the helper.
        /// </summary>
        public float CurrentZoomFactor
        {
            get 
            { 
                if (_zoomSizeHelper == null)
                    return 1;
                return _zoomSizeHelper.CurrentFactor;
            }
        }

        public bool IsMdiForm
        {
            get { return _owner is Form && (_owner as Form).IsMdiContainer; }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<Control> RibbonControls
        {
            get
            {
                return _ribbonControls;
            }
        }

        public void AttachParent(Control control, ZoomPolicyStorege zoomPolicyStorege)
        {
            // Unhooks callbacks from the previous helper before it is replaced.
            if (_zoomSizeHelper != null)
                _zoomSizeHelper.ZoomCustimzeEvents = null;

            _owner = control;
            _ribbonControls.Clear();
            _ribbonDY = 0;
            if (IsMdiForm)
            {
                _zoomSizeHelper = new ZoomSizeHelper(_owner, zoomPolicyStorege);
            }
            else
            {
                var parentBounds = control.ClientSize;
                // The owner's padding moves onto the panel and the owner's becomes empty, so the
                // padding is applied inside the panel.
                Padding = control.Padding;
                control.Padding = Padding.Empty;
                // Double buffering is forced on during the move and switched back off at the end
                // only if it was off before.
                bool defaultDoubleBufferFlag = DoubleBufferHelper.GetDoubleBuffer(control);
                if (!defaultDoubleBufferFlag)
                    DoubleBufferHelper.SetDoubleBuffer(control, true);
                // Focus is captured before the child collection is cleared and rebuilt, and
                // restored afterwards.
                IntPtr lastFocusedHandle = User32.GetFocus();
                
                List<Control> newControls = new List<Control>();
                var siblings = control.Controls;

                // Auto scaling is turned off on container children so WinForms does not rescale
                // them on its own while the zoom sets their sizes.
                foreach (var c in siblings)
                {
                    var containerSub = c as ContainerControl;
                    if (containerSub != null)
                        containerSub.AutoScaleMode = AutoScaleMode.None;
                }
                for (int i = 0; i < siblings.Count; i++)
                {
                    var sibling = siblings[i];
                    // Types are matched by full name string, so the ribbon library needs no
                    // reference. Each match takes its height off the panel, but only a ribbon sets
                    // _ribbonDY. Example: client 800x600, ribbon 150, status bar 22 gives a panel
                    // of 800x428; with several ribbons the last one's height wins.
                    switch (sibling.GetType().ToString())
                    {
                        case "C1.Win.C1Ribbon.C1Ribbon":
                        case "C1.Win.Ribbon.C1Ribbon":
                            _ribbonDY = sibling.Height;
                            parentBounds.Height -= _ribbonDY;
                            _ribbonControls.Add(sibling);
                            break;
                        case "C1.Win.Ribbon.C1StatusBar":
                        case "C1.Win.C1Ribbon.C1StatusBar":
                            parentBounds.Height -= sibling.Height;
                            _ribbonControls.Add(sibling);
                            break;
                        default:
                            newControls.Add(sibling);
                            break;
                    }
                }

                Size = parentBounds;
                siblings.Clear();
                
                for (int i = 0; i < newControls.Count; i++)
                {
                    var newControl = newControls[i];
                    // Each child moves up by the ribbon height, e.g. Top 200 with a 150 ribbon
                    // becomes 50; DetachParent adds it back.
                    if (_ribbonDY != 0)
                        newControl.Top -= _ribbonDY;
                    Controls.Add(newControl);
                }

                // The owner's background image moves to the panel so it shows behind the moved
                // children.
                BackgroundImage = control.BackgroundImage;
                BackgroundImageLayout = control.BackgroundImageLayout;
                control.BackgroundImage = null;

                // The panel is added first, then the ribbon controls after it.
                siblings.Add(this);
                for (int i = 0; i < _ribbonControls.Count; i++)
                {
                    siblings.Add(_ribbonControls[i]);
                }
                if (!defaultDoubleBufferFlag)
                    DoubleBufferHelper.SetDoubleBuffer(control, false);

                if (lastFocusedHandle != IntPtr.Zero)
                {
                    // Focus restoration is best effort; any exception is ignored.
                    try
                    {
                        User32.SetFocus(lastFocusedHandle);
                    }
                    catch
                    {
                        
                    }
                }

                _zoomSizeHelper = new ZoomSizeHelper(this, zoomPolicyStorege);
            }

            _zoomSizeHelper.ZoomCustimzeEvents = ZoomCustimzeEvents;
        }

        public void DetachParent(bool disposed = false) 
        {
            // Children move back only while the owner and panel are both alive and the caller
            // hasn't reported disposal; otherwise only the helper's events are unhooked.
            if (_owner != null && !IsMdiForm && !_owner.IsDisposed && !_owner.Disposing && !Disposing && !IsDisposed && !disposed)
            {
                // Children are zoomed back to factor 1.0 before they leave the panel.
                ZoomControls(1.0f, Point.Empty);
                _owner.BackgroundImage = BackgroundImage;

                var siblings = _owner.Controls;
                BackgroundImage = null;
                List<Control> tmpCONS = new List<Control>();
                // Copied first because the panel's collection is cleared before the children are
                // re-added.
                for(int i = 0; i < Controls.Count; i++)
                {
                    tmpCONS.Add(Controls[i]);
                }
                Controls.Clear();
                siblings.Clear();
                for (int i = 0; i < tmpCONS.Count; i++)
                {
                    var newControl = tmpCONS[i];
                    if (_ribbonDY != 0)
                        newControl.Top += _ribbonDY;
                    
                    siblings.Add(newControl);
                }
                for (int i = 0; i < _ribbonControls.Count; i++)
                    siblings.Add(_ribbonControls[i]);
                _ribbonControls.Clear();
                _ribbonDY = 0;
            }
            _zoomSizeHelper.ZoomCustimzeEvents = null;
        }

        /// <summary>
        /// Left empty so WinForms automatic scaling does not resize the panel; its size comes only
        /// from AttachParent and ZoomControls.
        /// </summary>
        protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
        {
            
        }

        public void ZoomControls(float zoomFactor, Point center = default(Point))
        {
            // Equality is tested before the clamp to 1.0. A request below 1.0 returns here when
            // the factor is already 1.0; at a higher factor it is clamped to 1.0 and zooms out to
            // that.
            if (zoomFactor == CurrentZoomFactor)
                return;

            if (!_zoomingFlag)
            {
                _zoomingFlag = true;
                zoomFactor = Math.Max(1.0f, zoomFactor);
                SizerInfo sizerInfo = null;
                try
                {
                    if (IsMdiForm)
                    {
                        sizerInfo = new SizerInfo(_owner, _zoomSizeHelper);
                    }
                    else
                    {
                        sizerInfo = new SizerInfo(this, _zoomSizeHelper);

                        Size newSize = _zoomSizeHelper.Zoom(Size, zoomFactor);
                        Point newLocation = Location;
                        // Shifts the panel by center minus center's zoomed coordinate, so the
                        // content point under center stays in place. If Zoom scales by target over
                        // current, center (100,50) going from 1.0 to 2.0 maps to (200,100) and the
                        // panel moves by (-100,-50).
                        newLocation.Offset(center.X - ZoomSizeHelper.Zoom(center.X, CurrentZoomFactor, zoomFactor), center.Y - ZoomSizeHelper.Zoom(center.Y, CurrentZoomFactor, zoomFactor));
                        Bounds = new Rectangle(newLocation, newSize);
                        ZoomSizeHelper.ZoomPadding(this, CurrentZoomFactor, zoomFactor);
                    }
                    _zoomSizeHelper.ZoomBoth(zoomFactor, sizerInfo);
                }
                finally
                {
                    // Runs even if zooming throws, so the sizer session ends and the guard is
                    // cleared and later zooms are not blocked.
                    if (sizerInfo != null)
                        sizerInfo.Terminate();
                    _zoomingFlag = false;
                }
            }
        }

        private MethodInfo EnsureMethod(string eventName, Type eventArgsType)
        {
            MethodInfo mi;
            if (!_cachedMethods.TryGetValue(eventName, out mi))
            {
                // Looks for an instance method on the owner's runtime type, public or not, that
                // takes exactly one parameter of the given args type.
                mi = _owner.GetType().GetMethod(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { eventArgsType }, new ParameterModifier[] { });
                _cachedMethods[eventName] = mi;
            }
            return mi;
        }

        /// <summary>
        /// Calls the owner's handler of the same name so handlers on the owner run for input
        /// landing on the panel. A missing method is skipped, and exceptions from the handler are
        /// swallowed.
        /// </summary>
        private void ReriseEvent(string eventName, object args, Type eventArgsType)
        {
            var mi = EnsureMethod(eventName, eventArgsType);
            if (mi != null)
            {
                try
                {
                    mi.Invoke(_owner, new object[] { args });
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Each override runs the panel's own handling first and then forwards the same args, so
        /// mouse coordinates stay relative to the panel, not the owner.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ReriseEvent("OnClick", e, typeof(EventArgs));
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            ReriseEvent("OnDoubleClick", e, typeof(EventArgs));
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            ReriseEvent("OnMouseCaptureChanged", e, typeof(EventArgs));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ReriseEvent("OnMouseClick", e, typeof(MouseEventArgs));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ReriseEvent("OnMouseDoubleClick", e, typeof(MouseEventArgs));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            ReriseEvent("OnMouseDown", e, typeof(MouseEventArgs));
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ReriseEvent("OnMouseEnter", e, typeof(EventArgs));
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            ReriseEvent("OnMouseHover", e, typeof(EventArgs));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ReriseEvent("OnMouseLeave", e, typeof(EventArgs));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ReriseEvent("OnMouseMove", e, typeof(MouseEventArgs));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            ReriseEvent("OnMouseUp", e, typeof(MouseEventArgs));
        }
    }
}
