// The panel that holds a zoomed control's children while C1Zoom/C1ZoomPanel zoom it, and the snapshot tree
// a zoom pass walks. Written from their callers (TouchZoomHost, ScrollIndicatorController, ControlScaler,
// ControlAnimator); 234's ZoomPanel and SizerInfo are the earlier edition of the same two classes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class ZoomContent : Panel
    {
        private Control _owner;
        private int _overlayOffset;
        private readonly List<Control> _overlayControls = new List<Control>();
        private ControlScaler _scaler;
        private IZoomHost _zoomHost;
        // Set while a zoom runs, so a nested zoom started by layout during the pass is ignored.
        private bool _zooming;

        public ZoomContent()
        {
            TabStop = false;
            DoubleBuffered = true;
        }

        /// <summary>An MDI container keeps its children: they are zoomed in place and nothing is wrapped.</summary>
        public bool SafeMode
        {
            get { return _owner is Form && ((Form)_owner).IsMdiContainer; }
        }

        /// <summary>Ribbons and status bars of the host stay on the host, above the zoomed content.</summary>
        public List<Control> OverlayCtrlCollection
        {
            get { return _overlayControls; }
        }

        public float ZoomFactor
        {
            get { return _scaler == null ? 1f : _scaler.CurrentScale; }
        }

        internal float g() => ZoomFactor;

        internal bool f() => SafeMode;

        /// <summary>The host whose zooming events each control's font and bounds zoom raises.</summary>
        internal void e(IZoomHost zoomHost)
        {
            _zoomHost = zoomHost;
            if (_scaler != null)
                _scaler.EventListener = zoomHost;
        }

        /// <summary>
        /// Takes every child of the control but its ribbons and status bars; the caller puts this panel
        /// on the control. An MDI container keeps its children and is zoomed itself.
        /// </summary>
        internal void e(Control control, ZoomPolicyRegistry policies)
        {
            _owner = control;
            _overlayControls.Clear();
            _overlayOffset = 0;
            if (SafeMode)
            {
                _scaler = new ControlScaler(_owner, policies);
            }
            else
            {
                Size size = control.ClientSize;
                // The host's padding moves onto the panel, so the children keep their inset.
                Padding = control.Padding;
                control.Padding = Padding.Empty;
                List<Control> children = new List<Control>();
                foreach (Control child in control.Controls)
                {
                    if (child is ContainerControl)
                        ((ContainerControl)child).AutoScaleMode = AutoScaleMode.None;
                    switch (child.GetType().FullName)
                    {
                        case "C1.Win.Ribbon.C1Ribbon":
                        case "C1.Win.C1Ribbon.C1Ribbon":
                            _overlayOffset = child.Height;
                            size.Height -= child.Height;
                            _overlayControls.Add(child);
                            break;
                        case "C1.Win.Ribbon.C1StatusBar":
                        case "C1.Win.C1Ribbon.C1StatusBar":
                            size.Height -= child.Height;
                            _overlayControls.Add(child);
                            break;
                        default:
                            children.Add(child);
                            break;
                    }
                }
                Size = size;
                control.Controls.Clear();
                foreach (Control child in children)
                {
                    if (_overlayOffset != 0)
                        child.Top -= _overlayOffset;
                    Controls.Add(child);
                }
                BackgroundImage = control.BackgroundImage;
                BackgroundImageLayout = control.BackgroundImageLayout;
                control.BackgroundImage = null;
                _scaler = new ControlScaler(this, policies);
            }
            _scaler.EventListener = _zoomHost;
        }

        /// <summary>
        /// Zooms back to 1 and gives the children back to the host (skipped when the host or this panel
        /// is being disposed).
        /// </summary>
        internal void e(bool disposing)
        {
            if (_owner != null && !SafeMode && !disposing && !_owner.IsDisposed && !_owner.Disposing && !IsDisposed && !Disposing)
            {
                e(1f, Point.Empty);
                _owner.BackgroundImage = BackgroundImage;
                BackgroundImage = null;
                List<Control> children = new List<Control>();
                foreach (Control child in Controls)
                    children.Add(child);
                Controls.Clear();
                _owner.Controls.Clear();
                foreach (Control child in children)
                {
                    if (_overlayOffset != 0)
                        child.Top += _overlayOffset;
                    _owner.Controls.Add(child);
                }
                foreach (Control overlay in _overlayControls)
                    _owner.Controls.Add(overlay);
                _owner.Padding = Padding;
                _overlayControls.Clear();
                _overlayOffset = 0;
            }
            if (_scaler != null)
                _scaler.EventListener = null;
        }

        /// <summary>Zooms to the factor so that the content point under center stays where it is.</summary>
        internal void e(float zoom, Point center)
        {
            if (_scaler == null || zoom == ZoomFactor || _zooming)
                return;
            _zooming = true;
            ZoomNode node = null;
            try
            {
                float current = ZoomFactor;
                if (SafeMode)
                {
                    node = new ZoomNode(_owner, _scaler);
                }
                else
                {
                    node = new ZoomNode(this, _scaler);
                    Size size = _scaler.ScaleSize(Size, zoom);
                    Point location = Location;
                    location.Offset(center.X - ControlScaler.ScaleInt(center.X, current, zoom), center.Y - ControlScaler.ScaleInt(center.Y, current, zoom));
                    Bounds = new Rectangle(location, size);
                    ControlScaler.ScalePadding(this, current, zoom);
                }
                _scaler.ApplyZoom(zoom, node);
            }
            finally
            {
                if (node != null)
                    node.Terminate();
                _zooming = false;
            }
        }

        // Form auto scaling never resizes the panel; only a zoom does.
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
        }
    }

    /// <summary>
    /// One control as it was before a zoom pass: its font size, its bounds (the bounds the scaler
    /// remembered, when a policy or handler moved it) and a node for each child its policy zooms.
    /// </summary>
    internal class ZoomNode
    {
        private readonly ControlScaler _scaler;
        private readonly AnchorStyles? _anchor;

        public ZoomNode(Control control, ControlScaler scaler)
        {
            _scaler = scaler;
            ZoomingControl = control;
            // Windows Forms' own scaling would fight the zoom.
            if (control is ContainerControl)
                ((ContainerControl)control).AutoScaleMode = AutoScaleMode.None;
            CurrentFontSize = control.Font.Size;
            if (scaler.IsTracked(control))
            {
                CurrentBounds = scaler.GetOriginalBounds(control);
                scaler.StopTracking(control);
            }
            else
            {
                CurrentBounds = control.Bounds;
            }
            ZoomPolicy policy = FindPolicy(control);
            if (policy != null)
                policy.Initialize(control);
            // Anchors are dropped during the pass, so resizing a parent does not move its children twice.
            if (control.Anchor != (AnchorStyles.Top | AnchorStyles.Left))
            {
                _anchor = control.Anchor;
                control.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            Children = new Dictionary<Control, ZoomNode>();
            IEnumerable<Control> children = policy != null ? policy.GetChildren(control) : control.Controls.Cast<Control>();
            foreach (Control child in children)
            {
                if (child is MdiClient)
                    continue;
                Children.Add(child, new ZoomNode(child, scaler));
            }
        }

        public Control ZoomingControl { get; private set; }

        public float CurrentFontSize { get; private set; }

        public Rectangle CurrentBounds { get; private set; }

        public Dictionary<Control, ZoomNode> Children { get; private set; }

        private ZoomPolicy FindPolicy(Control control)
        {
            ZoomPolicy policy;
            if (_scaler.PolicyProvider != null && _scaler.PolicyProvider.TryFindPolicy(control.GetType(), out policy) && policy.Enabled)
                return policy;
            return null;
        }

        /// <summary>Children first, then this control's policy; the anchor comes back last.</summary>
        public void Terminate()
        {
            foreach (ZoomNode child in Children.Values)
                child.Terminate();
            ZoomPolicy policy = FindPolicy(ZoomingControl);
            if (policy != null)
                policy.Terminate(ZoomingControl);
            if (_anchor.HasValue)
                ZoomingControl.Anchor = _anchor.Value;
        }
    }
}
