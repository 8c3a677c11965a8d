// Binds a zoomed form's size to the zoom, written from TouchZoomHost's calls (234's SizerToZoomProcessor is the
// earlier edition): resizing the form zooms its content (AllowZoomByResize), and a zoom resizes the form to
// the zoomed content (AllowResizeByZoom). Both act in the MiddleCenter layout only, as in 234. Not written:
// the bitmap preview during a resize (the zoom is applied directly).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class ControlBinder
    {
        private Form _ownerForm;
        private TouchZoomHost _host;
        private AlternativeContentView _preview;
        private bool _allowZoomByResize = true;
        private bool _allowResizeByZoom;
        private bool _paused;
        private bool _resizing;
        private bool _zooming;
        private Size _beginClientSize;
        private float _beginFactor;
        private Size _lastFormSize;

        /// <summary>AllowZoomByResize.</summary>
        internal bool k() => _allowZoomByResize;

        internal void f(bool allowZoomByResize) => _allowZoomByResize = allowZoomByResize;

        /// <summary>AllowResizeByZoom.</summary>
        internal bool f() => _allowResizeByZoom;

        internal void d(bool allowResizeByZoom) => _allowResizeByZoom = allowResizeByZoom;

        /// <summary>Binds a form that is not an MDI container; other controls keep their size.</summary>
        internal void d(Control control, TouchZoomHost host)
        {
            l();
            Form form = control as Form;
            if (form == null || form.IsMdiContainer)
                return;
            _ownerForm = form;
            _host = host;
            _lastFormSize = form.ClientSize;
            form.ClientSizeChanged += OnClientSizeChanged;
            form.ResizeBegin += OnResizeBegin;
            form.Resize += OnResize;
            form.ResizeEnd += OnResizeEnd;
        }

        /// <summary>The preview view shown while zooming (null when none).</summary>
        internal void d(AlternativeContentView preview) => _preview = preview;

        /// <summary>Unbinds the form.</summary>
        internal void l()
        {
            if (_ownerForm != null)
            {
                _ownerForm.ClientSizeChanged -= OnClientSizeChanged;
                _ownerForm.ResizeBegin -= OnResizeBegin;
                _ownerForm.Resize -= OnResize;
                _ownerForm.ResizeEnd -= OnResizeEnd;
            }
            _ownerForm = null;
            _host = null;
            _resizing = false;
        }

        /// <summary>Pauses the binding (full-screen changes).</summary>
        internal void h() => _paused = true;

        /// <summary>Resumes it and takes the form's current size as the new start.</summary>
        internal void g()
        {
            _paused = false;
            if (_ownerForm != null)
                OnClientSizeChanged(_ownerForm, EventArgs.Empty);
        }

        private bool Centered => _host != null && _host.LayoutMode == InnerPanelLayoutMode.MiddleCenter;

        private void OnClientSizeChanged(object sender, EventArgs e)
        {
            if (_paused)
                return;
            if (!_allowZoomByResize || _resizing || _zooming)
            {
                _lastFormSize = _ownerForm.ClientSize;
                return;
            }
            if (_ownerForm.WindowState == FormWindowState.Minimized)
                return;
            // A size change without a resize drag (maximize, restore, code) zooms in one step.
            if (Math.Abs(_lastFormSize.Width - _ownerForm.ClientSize.Width) > 3 || Math.Abs(_lastFormSize.Height - _ownerForm.ClientSize.Height) > 3)
            {
                if (Centered)
                {
                    _resizing = true;
                    BeginZoomByResize(_lastFormSize);
                    ZoomByResize();
                    _resizing = false;
                }
                _lastFormSize = _ownerForm.ClientSize;
            }
        }

        private void OnResizeBegin(object sender, EventArgs e)
        {
            if (_paused || !_allowZoomByResize || _resizing || _zooming || !Centered)
                return;
            _resizing = true;
            BeginZoomByResize(_ownerForm.ClientSize);
        }

        private void OnResize(object sender, EventArgs e)
        {
            if (_allowZoomByResize && _resizing && !_paused)
                ZoomByResize();
        }

        private void OnResizeEnd(object sender, EventArgs e)
        {
            if (_resizing)
            {
                _resizing = false;
                _lastFormSize = _ownerForm.ClientSize;
            }
        }

        private void BeginZoomByResize(Size startClientSize)
        {
            _beginClientSize = startClientSize;
            _beginFactor = _host.CurrentZoom;
        }

        /// <summary>
        /// Zooms by the side that changed most, but never below the zoom at which the content fills
        /// the client on one side.
        /// </summary>
        private void ZoomByResize()
        {
            if (_beginClientSize.Width <= 0 || _beginClientSize.Height <= 0)
                return;
            Size clientSize = _ownerForm.ClientSize;
            float width = (float)clientSize.Width / _beginClientSize.Width;
            float height = (float)clientSize.Height / _beginClientSize.Height;
            float widthChange = width < 1 ? 1 / width : width;
            float heightChange = height < 1 ? 1 / height : height;
            float stretch = widthChange > heightChange ? width : height;
            float target = stretch * _beginFactor;
            Panel content = _host.GetZoomContent();
            if (content != null)
            {
                Size unzoomed = ControlScaler.ScaleSize(content.Size, _host.CurrentZoom, 1f);
                if (unzoomed.Width > 0 && unzoomed.Height > 0)
                    target = Math.Max(target, Math.Min((float)clientSize.Width / unzoomed.Width, (float)clientSize.Height / unzoomed.Height));
            }
            target = Math.Min(target, _host.MaxZoom);
            _zooming = true;
            try
            {
                _host.SetZoom(target);
            }
            finally
            {
                _zooming = false;
            }
        }

        /// <summary>
        /// Resizes the form so its client covers the given screen rectangle, within the form's minimum
        /// and maximum size and the screen's working area. Only with AllowResizeByZoom, for a form that
        /// is not maximized.
        /// </summary>
        internal void d(Rectangle clientScreenBounds)
        {
            if (_ownerForm == null || !_allowResizeByZoom || _resizing || _paused || _ownerForm.WindowState == FormWindowState.Maximized)
                return;
            _zooming = true;
            try
            {
                Rectangle client = _ownerForm.RectangleToScreen(_ownerForm.ClientRectangle);
                Rectangle bounds = _ownerForm.Bounds;
                Padding border = new Padding(client.X - bounds.X, client.Y - bounds.Y, bounds.Right - client.Right, bounds.Bottom - client.Bottom);
                Rectangle target = new Rectangle(clientScreenBounds.X - border.Left, clientScreenBounds.Y - border.Top, clientScreenBounds.Width + border.Horizontal, clientScreenBounds.Height + border.Vertical);
                if (_ownerForm.MinimumSize != Size.Empty)
                {
                    target.Width = Math.Max(target.Width, _ownerForm.MinimumSize.Width);
                    target.Height = Math.Max(target.Height, _ownerForm.MinimumSize.Height);
                }
                if (_ownerForm.MaximumSize != Size.Empty)
                {
                    target.Width = Math.Min(target.Width, _ownerForm.MaximumSize.Width);
                    target.Height = Math.Min(target.Height, _ownerForm.MaximumSize.Height);
                }
                Rectangle area = Screen.GetWorkingArea(_ownerForm);
                target.Width = Math.Min(target.Width, area.Width);
                target.Height = Math.Min(target.Height, area.Height);
                target.X = Math.Max(area.X, Math.Min(target.X, area.Right - target.Width));
                target.Y = Math.Max(area.Y, Math.Min(target.Y, area.Bottom - target.Height));
                _ownerForm.Bounds = target;
                _lastFormSize = _ownerForm.ClientSize;
            }
            finally
            {
                _zooming = false;
            }
        }
    }
}
