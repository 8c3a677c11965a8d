/*
 * Rescales a tree of child controls, fonts first and then bounds, from the current zoom factor to
 * a target factor using ZoomPolicy objects looked up by control type. ZoomBoth walks a SizerInfo
 * tree, which holds each control with its recorded font size and bounds. It raises customization
 * events through ZoomCustimzeEvents, whose handlers can mark a control or its children handled,
 * and it marks controls visited so each is zoomed at most once per pass. A control with no
 * registered policy is skipped together with its children. When a control ends up at bounds other
 * than the expected ones, those expected bounds are cached until the control is next resized.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class ZoomSizeHelper
    {
        private Control _ownerControl;

        private Size _startSize;

        /// <summary>
        /// The factor the tree is currently at; it starts at 1 (unzoomed) and changes only after
        /// both passes of ZoomBoth complete.
        /// </summary>
        private float _currentFactor = 1;

        /// <summary>
        /// Only for disposing <see cref="Control.SizeChanged"/> event.
        /// </summary>
        private Dictionary<Control, Rectangle> _cacheSize = new Dictionary<Control, Rectangle>();

        /// <summary>
        /// When the zooming policy is disabled, the DefaultZoomPolicy is to be used.
        /// </summary>
        private ZoomPolicy _defaultZoomPolicy = new DefaultZoomPolicy();

        /// <summary>
        /// The collection event of control zooming fonts.
        /// </summary> 
        private List<Font> _zoomedFonts = new List<Font>();

        /// <summary>
        /// The collection event of control bounds zooming .
        /// </summary>
        private Dictionary<Control, bool> _zoomedContols = new Dictionary<Control, bool>();

        private ZoomPolicyStorege _zoomPolicyStorege;

        public ZoomSizeHelper(Control control, ZoomPolicyStorege zoomPolicyStorege)
        {
            _ownerControl = control;
            _startSize = control.ClientSize;
            _zoomPolicyStorege = zoomPolicyStorege;
        }

        public float CurrentFactor
        {
            get
            {
                return _currentFactor;
            }
        }


        public ZoomPolicyStorege ZoomPolicyStorege
        {
            get
            {
                return _zoomPolicyStorege;
            }
        }

        public IZoomCustimzeEvents ZoomCustimzeEvents
        {
            get;
            set;
        }

        #region Public Method

        /// <summary>
        /// Zooms controls including their bounds and fonts recursively.
        /// </summary>
        /// <param name="targetFactor">The target factor</param>
        /// <param name="info"></param>
        public void ZoomBoth(float targetFactor, SizerInfo info)
        {
            // Layout is suspended across both passes and resumed with a layout pass in finally,
            // even if zooming throws.
            _ownerControl.SuspendLayout();

            try
            {
                // Ratio between the target and current factors; for example, going from 1.5 to 2
                // gives about 1.333.
                float factorDelta = targetFactor / _currentFactor;

                // The root's own font is zoomed without recursion, then each direct child with its
                // subtree; the root's bounds are never changed.
                ZoomFont(factorDelta, _currentFactor, targetFactor, info, false);

                foreach (SizerInfo childInfo in info._children.Values)
                {
                    ZoomFont(factorDelta, _currentFactor, targetFactor, childInfo, true);
                }

                // Both passes share the visited set, so it is emptied before the bounds pass.
                _zoomedContols.Clear();
                foreach (SizerInfo childInfo in info._children.Values)
                {
                    ZoomBounds(childInfo, targetFactor);
                }
                // Updated only after both passes, so every Zoom helper during the pass divides by
                // the old factor.
                _currentFactor = targetFactor;
            }
            finally
            {
                // The per-pass sets are emptied even on failure, so the next call starts fresh.
                _zoomedContols.Clear();
                _zoomedFonts.Clear();
                _ownerControl.ResumeLayout(true);
            }
        }

        #endregion

        #region Zoom both

        /// <summary>
        /// Recursively Zooms <see cref="Control"/>'s fonts.
        /// </summary>
        /// <param name="factorDelta"></param>
        /// <param name="currentFactor">The current factor</param>
        /// <param name="targetFactor">The target factor</param>
        /// <param name="info"></param>
        /// <param name="zoomChildren"></param>
        internal void ZoomFont(float factorDelta, float currentFactor, float targetFactor, SizerInfo info, bool zoomChildren = true)
        {
            // HasZoomed also marks the control, so a control reached twice is processed only once.
            if (HasZoomed(info._ctl))
                return;

            ZoomFontInfo zoomInfo = new ZoomFontInfo(this, factorDelta, currentFactor, targetFactor);
            // The starting size comes from the recorded SizerInfo, not from the control's current
            // font.
            zoomInfo.CurrentFontSize = info._ctlFontSize;

            ControlFontZoomingEventArgs e = new ControlFontZoomingEventArgs(info._ctl, zoomInfo);
            // The event is raised before the policy lookup, even for types with no policy.
            OnControlFontZooming(e);

            ZoomPolicy policy = null;
            _zoomPolicyStorege.TryGetValue(info._ctl.GetType(), out policy);

            if (policy != null)
            {
                // A disabled policy is swapped for DefaultZoomPolicy instead of stopping, so the
                // control and its children are still handled.
                if (!policy.Enabled)
                {
                    policy = _defaultZoomPolicy;
                }
                // Handled suppresses only this control's own zoom; ChildrenHandled separately
                // suppresses recursion.
                if (!e.Handled && policy.CanZoom(info._ctl))
                {
                    policy.ZoomFont(info._ctl, zoomInfo);
                }

                // zoomChildren is false only for the root call from ZoomBoth, whose children are
                // visited there.
                if (!e.ChildrenHandled && policy.CanZoomChildren(info._ctl) && zoomChildren)
                {
                    foreach (SizerInfo child in info._children.Values)
                    {
                        ZoomFont(factorDelta, _currentFactor, targetFactor, child, true);
                    }
                }
            }
        }

        /// <summary>
        /// Zooms <see cref="Control"/>'s bounds.
        /// </summary>
        /// <param name="info">Current loop's info</param>
        /// <param name="targetFactor">The target factor</param>
        internal void ZoomBounds(SizerInfo info, float targetFactor)
        {
            if (HasZoomed(info._ctl))
                return;

            ZoomBoundsInfo zoomInfo = new ZoomBoundsInfo(this, CurrentFactor, targetFactor);
            zoomInfo.CurrentBounds = info._ctlBounds;

            ControlBoundsZoomingEventArgs e = new ControlBoundsZoomingEventArgs(info._ctl, zoomInfo);
            OnControlBoundsZooming(e);

            ZoomPolicy policy = null;
            _zoomPolicyStorege.TryGetValue(info._ctl.GetType(), out policy);

            if (policy != null)
            {
                if (!policy.Enabled)
                {
                    policy = _defaultZoomPolicy;
                }
                if (!e.Handled && policy.CanZoom(info._ctl))
                {
                    // The expected bounds are computed from the recorded bounds before the policy
                    // runs, using the old factor.
                    Rectangle expectBounds = this.Zoom(info._ctlBounds, targetFactor);
                    policy.ZoomBounds(info._ctl, zoomInfo);
                    // If the control ends up anywhere else, the expected rectangle is cached. The
                    // SizeChanged hook is added after the policy ran, so this zoom's own resize
                    // does not clear it.
                    if (info._ctl.Bounds != expectBounds)
                    {
                        //Saves the Control which has been zoomed before. 
                        CacheSize(info._ctl, expectBounds);
                    }
                }
                if (!e.ChildrenHandled && policy.CanZoomChildren(info._ctl))
                {
                    foreach (SizerInfo child in info._children.Values)
                    {
                        ZoomBounds(child, targetFactor);
                    }
                }
            }
        }

        /// <summary>
        /// Zooms <see cref="Rectangle.Size"/> based on the specified target factor.
        /// </summary>
        /// <param name="bounds">The target bounds</param>
        /// <param name="targetFactor">The target factor</param>
        private Rectangle Zoom(Rectangle bounds, float targetFactor)
        {
            // Location and size are scaled separately, both through the current factor.
            return new Rectangle(
                this.Zoom(bounds.Location, targetFactor),
                this.Zoom(bounds.Size, targetFactor));
        }

        /// <summary>
        /// Zooms <see cref="Point"/> based on the specified target factor.
        /// </summary>
        /// <param name="point">The target point</param>
        /// <param name="targetFactor">The target factor</param>
        private Point Zoom(Point point, float targetFactor)
        {
            return new Point(
                Zoom(point.X, _currentFactor, targetFactor),
                Zoom(point.Y, _currentFactor, targetFactor));
        }

        /// <summary>
        /// Zooms <see cref="Size"/> based on the specified target factor.
        /// </summary>
        /// <param name="size">The target size</param>
        /// <param name="targetFactor">The target factor</param>
        internal Size Zoom(Size size, float targetFactor)
        {
            return Zoom(size, _currentFactor, targetFactor);
        }

        internal static Size Zoom(Size size, float currentFactor, float targetFactor)
        {
            return new Size(
                Zoom(size.Width, currentFactor, targetFactor),
                Zoom(size.Height, currentFactor, targetFactor));
        }

        /// <summary>
        /// Zooms value from current factor to target factor.
        /// </summary>
        internal static int Zoom(int value, float currentFactor, float targetFactor)
        {
            // At factor 1 a single rounding is done with default to-even rounding; for example, 5
            // at 1.5 gives 8 and 3 at 1.5 gives 4. Otherwise the value is first divided back to
            // its unzoomed size, rounded away from zero, then scaled. For example, 7 from 1.5 to 2
            // gives 4.667, which rounds to 5 and then to 10.
            if (currentFactor == 1)
            {
                return (int)Math.Round(value * targetFactor);
            }
            int tempValue = (int)Math.Round((value / currentFactor), MidpointRounding.AwayFromZero);
            return (int)Math.Round(tempValue * targetFactor, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Zooms <see cref="Control"/> padding.
        /// </summary>
        internal static void ZoomPadding(Control control, float currentFactor, float targetFactor)
        {
            // Padding is touched only when some side is positive; sides that are zero or negative
            // are kept as they are. Example: (3,0,3,0) from 1 to 2 becomes (6,0,6,0).
            if (control.Padding.Top > 0 || control.Padding.Left > 0 || control.Padding.Right > 0 || control.Padding.Bottom > 0)
            {
                Padding zoomPadding = new Padding();
                zoomPadding.Top = control.Padding.Top <= 0 ? control.Padding.Top : Zoom(control.Padding.Top, currentFactor, targetFactor);
                zoomPadding.Left = control.Padding.Left <= 0 ? control.Padding.Left : Zoom(control.Padding.Left, currentFactor, targetFactor);
                zoomPadding.Right = control.Padding.Right <= 0 ? control.Padding.Right : Zoom(control.Padding.Right, currentFactor, targetFactor);
                zoomPadding.Bottom = control.Padding.Bottom <= 0 ? control.Padding.Bottom : Zoom(control.Padding.Bottom, currentFactor, targetFactor);
                control.Padding = zoomPadding;
            }
        }

        #endregion

        #region Cached Size

        /// <summary>
        /// Caches the expected bounds of the specified <see cref="Control"/>.
        /// </summary>
        /// <param name="ctl">The specified control</param>
        internal void CacheSize(Control ctl, Rectangle expectBounds)
        {
            // The first expected bounds are kept; later calls for the same control are ignored
            // until it is cleared, so the SizeChanged handler is added once per entry.
            if (!_cacheSize.ContainsKey(ctl))
            {
                _cacheSize.Add(ctl, expectBounds);
                ctl.SizeChanged += new EventHandler(ctl_SizeChanged);
            }
        }

        /// <summary>
        /// Clears the cached bounds when the <see cref="Control"/> is resized.
        /// </summary>
        private void ctl_SizeChanged(object sender, EventArgs e)
        {
            // Any resize of a cached control drops its entry and unhooks the handler.
            ClearCache(sender as Control);
        }

        internal bool ContainsCacheSize(Control ctl)
        {
            return _cacheSize.ContainsKey(ctl);
        }

        internal Rectangle GetCachedBounds(Control ctl)
        {
            // Throws KeyNotFoundException for a control that is not cached; check
            // ContainsCacheSize first.
            return _cacheSize[ctl];
        }

        internal void ClearCache(Control ctl)
        {
            // Removing a handler that is not attached, or a key that is not present, does nothing.
            ctl.SizeChanged -= new EventHandler(ctl_SizeChanged);
            _cacheSize.Remove(ctl);
        }

        #endregion

        #region On Saving

        protected virtual void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e)
        {
            // Events are forwarded only when a ZoomCustimzeEvents object is set.
            if (ZoomCustimzeEvents != null)
            {
                ZoomCustimzeEvents.OnControlBoundsZooming(e);
            }
        }

        protected virtual void OnControlFontZooming(ControlFontZoomingEventArgs e)
        {
            if (ZoomCustimzeEvents != null)
            {
                ZoomCustimzeEvents.OnControlFontZooming(e);
            }
        }

        #endregion

        #region Cached Font

        private bool IsZoomed(Font font)
        {
            foreach (Font zoomedFont in _zoomedFonts)
            {
                // The object cast forces a reference comparison, so an equal but distinct Font
                // counts as not zoomed.
                if ((object)zoomedFont == font)
                {
                    return true;
                }
            }

            return false;
        }

        internal Font GetZoomFont(Font font, float currentFactor, float targetFactor)
        {
            // A font created earlier in this pass is returned unchanged, so controls that share a
            // font already zoomed in this pass do not scale it a second time.
            if (IsZoomed(font))
            {
                return font;
            }
            Font zoomedFont = FontHelper.ChangeFontSize(font, currentFactor, targetFactor);
            _zoomedFonts.Add(zoomedFont);

            return zoomedFont;
        }

        #endregion

        #region Zoomed Controls

        /// <summary>
        /// Test-and-mark in one step: the first call for a control returns false and records it,
        /// and every later call in the same pass returns true.
        /// </summary>
        private bool HasZoomed(Control control)
        {
            if (_zoomedContols.ContainsKey(control))
                return true;
            else
            {
                _zoomedContols.Add(control, true);
                return false;
            }
        }

        #endregion

    }
}
