/*
 * Turns resizing of the owning form into zoom factor changes, and in the other direction resizes
 * the form to follow the zoom preview's image bounds. Attach hooks the form's size events. A drag
 * resize runs ResizeBegin to take a baseline, then Resize to apply a new factor to the preview or
 * the processor, then ResizeEnd to commit it through EndBitmapPreview. Other client size changes
 * run the same three steps at once from ClientSizeChanged. The reverse path starts from the
 * preview panel's events and ends in ChangeFormSizeByZoom, and the shared _resizing and _zooming
 * flags keep a size change made by one direction from being fed back into the other.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class SizerToZoomProcessor
    {
        /// <summary>
        /// Client size at the start of a resize step; the factor for each new size is the stretch
        /// ratio against this size times _beginFactor.
        /// </summary>
        private Size _beginClientSize = Size.Empty;
        private Form _ownerForm;
        private PinchZoomProcessor _pinchZoomProcessor;
        private float _beginFactor;
        /// <summary>
        /// Stretch ratio last applied, compared with the new ratio to tell growing from shrinking;
        /// every new baseline resets it to 1.
        /// </summary>
        private float _lastFactorDelta;
        private Size _lastFormSize = Size.Empty;
        /// <summary>
        /// True while a resize-to-zoom sequence runs; during it ClientSizeChanged only records the
        /// size and OperationWhenChange returns early.
        /// </summary>
        private bool _resizing;
        private bool _allowZoomByResize = true;
        private PreviewPanel _previewPanel;
        /// <summary>
        /// Set between FullScreenModeChanging and FullScreenModeChanged; ClientSizeChanged ignores
        /// the form for that span.
        /// </summary>
        private bool _fullScreenModeChanging;

        /// <summary>
        /// True only while OperationWhenChange resizes the form, so the size events that resize
        /// raises are not turned back into a zoom.
        /// </summary>
        private bool _zooming;
        private bool _allowResizeByZoom;

        public SizerToZoomProcessor()
        {
        }

        public void Attach(Control control, PinchZoomProcessor processor)
        {
            Form form = control as Form;
            // Only a non-MDI form is hooked. For any other control nothing is subscribed and
            // _ownerForm stays null, which also makes the PreviewPanel setter ignore values.
            if (form != null && form.IsMdiContainer == false)
            {
                _ownerForm = form;
                // Starting size for the 3-pixel change test in ClientSizeChanged.
                _lastFormSize = _ownerForm.ClientSize;

                _pinchZoomProcessor = processor;

                _ownerForm.ClientSizeChanged += _ownerForm_ClientSizeChanged;
                _ownerForm.ResizeBegin += _ownerForm_ResizeBegin;
                _ownerForm.ResizeEnd += _ownerForm_ResizeEnd;
                _ownerForm.Resize += _ownerForm_Resize;
            }
        }

        /// <summary>
        /// Unsubscribes the form and preview panel handlers; the fields keep their values.
        /// </summary>
        public void Detach()
        {
            if (_ownerForm != null)
            {
                _ownerForm.ClientSizeChanged -= _ownerForm_ClientSizeChanged;
                _ownerForm.ResizeBegin -= _ownerForm_ResizeBegin;
                _ownerForm.ResizeEnd -= _ownerForm_ResizeEnd;
                _ownerForm.Resize -= _ownerForm_Resize;
            }
            if (_previewPanel != null)
            {
                _previewPanel.ImageBoundsLocationChanged -= PreviewPanel_ImageBoundsLocationChanged;
                _previewPanel.VisibleChanged -= _previewPanel_VisibleChanged;
            }
        }

        public bool AllowZoomByResize
        {
            get
            {
                return _allowZoomByResize;
            }
            set
            {
                _allowZoomByResize = value;
            }
        }

        #region ChangeZoomFactorByResize
        void _ownerForm_ClientSizeChanged(object sender, EventArgs e)
        {
            // During a drag resize _resizing is already true, so this only records the size; size
            // changes outside a drag, such as programmatic ones, take the else branch.
            if (_fullScreenModeChanging) return;
            if (!AllowZoomByResize || _resizing || _zooming)
                _lastFormSize = _ownerForm.ClientSize;
            else if (_ownerForm.WindowState != FormWindowState.Minimized)
            {
                // Changes of 3 pixels or less on both axes are ignored and _lastFormSize is not
                // updated, so small steps add up; from 800x600, 803x600 is ignored but 804x600
                // zooms.
                if (Math.Abs(_lastFormSize.Width - _ownerForm.ClientSize.Width) > 3 || Math.Abs(_lastFormSize.Height - _ownerForm.ClientSize.Height) > 3)
                {
                    if (_pinchZoomProcessor.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                    {
                        // Runs the whole begin/change/end sequence at once, baselined on the
                        // previous size; _resizing makes any nested ClientSizeChanged only record
                        // the size.
                        _resizing = true;
                        PrepareToChangeZoomFactorByResize(_lastFormSize);
                        ChangeZoomFactorByResize(true);
                        AdjustPreviewPanelLocation();
                        EndChangeZoomFactorByResize();
                        _resizing = false;
                    }
                    // Recorded in every layout mode once the threshold is passed, not only when a
                    // zoom was applied.
                    _lastFormSize = _ownerForm.ClientSize;
                }
            }
        }
        
        void _ownerForm_Resize(object sender, EventArgs e)
        {
            // Acts only between a ResizeBegin that set _resizing and the matching ResizeEnd.
            if (AllowZoomByResize && _resizing)
            {
                ChangeZoomFactorByResize();
                AdjustPreviewPanelLocation();
            }
        }

        void _ownerForm_ResizeEnd(object sender, EventArgs e)
        {
            if (AllowZoomByResize && _resizing)
            {
                EndChangeZoomFactorByResize();
                _resizing = false;
            }
        }

        void _ownerForm_ResizeBegin(object sender, EventArgs e)
        {
            // A drag that starts while resize-to-zoom is off, while another sequence runs, or
            // during a zoom-driven form resize is not tracked.
            if (!AllowZoomByResize || _resizing || _zooming)
                return;

            if (_pinchZoomProcessor.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
            {
                _resizing = true;
                PrepareToChangeZoomFactorByResize(_ownerForm.ClientSize);
            }
        }

        private void PrepareToChangeZoomFactorByResize(Size startClientSize)
        {
            // Every baseline also starts a preview on the zoom panel; the starting factor comes
            // from the preview panel if one is set, otherwise from the processor.
            _pinchZoomProcessor.StartPreview(_pinchZoomProcessor.ZoomPanel, Point.Empty, true);
            _beginClientSize = startClientSize;
            
            if (this.PreviewPanel != null)
                _beginFactor = this.PreviewPanel.CurrentFactor;
            else
                _beginFactor = _pinchZoomProcessor.ZoomFactor;

            _lastFactorDelta = 1;
        }

        private void ChangeZoomFactorByResize(bool isFromClientSizeChanged = false)
        {
            Size clientSize = _ownerForm.ClientSize;

            float width = (float)clientSize.Width / _beginClientSize.Width;
            float height = (float)clientSize.Height / _beginClientSize.Height;
            // The axis whose ratio lies farther from 1, in either direction, gives stretchFactor.
            // With a baseline of 800x600, 1000x600 gives ratios 1.25 and 1, so 1.25; 640x600 gives
            // a width ratio of 0.8, which counts as 1.25 away, so 0.8.
            float originBigger = width < 1 ? 1 / width : width;
            float originSmaller = height < 1 ? 1 / height : height;
            float stretchFactor = originBigger > originSmaller ? width : height;

            // calculate target factor
            float targetFactor = stretchFactor * _beginFactor;

            // get current factor
            float currentZoomFactor = _pinchZoomProcessor.ZoomFactor;
            float checkFactor = currentZoomFactor;
            if (this.PreviewPanel != null)
                checkFactor = this.PreviewPanel.CurrentFactor;
            // get the minimum zoom factor
            Size zoomOriginalSize = ZoomSizeHelper.Zoom(_pinchZoomProcessor.ZoomPanel.Size, currentZoomFactor, 1.0f);
            // The zoom panel size is taken from the current factor back to 1.0, and minimumFactor
            // is the smaller client-to-size ratio, the factor at which the content just fits the
            // tighter axis.
            float widthRatio = (float)clientSize.Width / zoomOriginalSize.Width;
            float heightRatio = (float)clientSize.Height / zoomOriginalSize.Height;
            float minimumFactor = Math.Min(widthRatio, heightRatio);

            // When growing with the factor already at or past minimumFactor, the baseline is reset
            // to the current size and no zoom is applied; otherwise the target is capped at
            // minimumFactor. Shrinking mirrors this with the comparisons reversed.
            if (stretchFactor > _lastFactorDelta)
            {
                if (checkFactor >= minimumFactor)
                {
                    PrepareToChangeZoomFactorByResize(_ownerForm.ClientSize);
                    return;
                }
                else
                {
                    if (targetFactor > minimumFactor)
                        targetFactor = minimumFactor;
                }
            }
            else
            {
                if (checkFactor <= minimumFactor)
                {
                    PrepareToChangeZoomFactorByResize(_ownerForm.ClientSize);
                    return;
                }
                else
                {
                    if (targetFactor < minimumFactor)
                        targetFactor = minimumFactor;
                }
            }

            // Clamped to between 1.0 and MaxZoomFactor; no snap points are passed.
            targetFactor = VisualFeedBackAlgorithm.GetAdjustedFactor(targetFactor, _pinchZoomProcessor.MaxZoomFactor, null, 0.0f);

            // With a preview panel the zoom is shown on it around GetZoomCenter's point; without
            // one the factor is set on the processor directly.
            if (this.PreviewPanel != null)
                this.PreviewPanel.Zoom(targetFactor, this.GetZoomCenter(targetFactor, isFromClientSizeChanged), Point.Empty, _pinchZoomProcessor.MaxZoomFactor, false);
            else
                _pinchZoomProcessor.ZoomFactor = targetFactor;

            // Stored only when a zoom was applied; the early returns above have already reset it
            // to 1.
            _lastFactorDelta = stretchFactor;
        }

        /// <summary>
        /// Returns Point.Empty for drag resizes. For ClientSizeChanged, each axis where the client
        /// is larger than the image, either now or after scaling to targetFactor, uses the client
        /// midpoint. It reads _previewPanel without a null check and is only called when
        /// PreviewPanel is set.
        /// </summary>
        private Point GetZoomCenter(float targetFactor, bool isFromClientSizeChanged)
        {
            Point center = Point.Empty;

            if (isFromClientSizeChanged)
            {
                if (_ownerForm.ClientSize.Width > _previewPanel.ImageBounds.Width || _ownerForm.ClientSize.Width > ZoomSizeHelper.Zoom(_previewPanel.ImageBounds.Width, _previewPanel.CurrentFactor, targetFactor))
                    center.X = _ownerForm.ClientSize.Width / 2;
                if (_ownerForm.ClientSize.Height > _previewPanel.ImageBounds.Height || _ownerForm.ClientSize.Height > ZoomSizeHelper.Zoom(_previewPanel.ImageBounds.Height, _previewPanel.CurrentFactor, targetFactor))
                    center.Y = _ownerForm.ClientSize.Height / 2;
            }

            return center;
        }

        private void EndChangeZoomFactorByResize()
        {
            // Commits the preview's factor and image bounds; without a preview panel this does
            // nothing.
            if (_previewPanel != null)
                _pinchZoomProcessor.EndBitmapPreview(this.PreviewPanel.CurrentFactor, this.PreviewPanel.ImageBounds, true, false);
        }
        #endregion
        #region ChangeFormSizeByZoom
        private void AdjustPreviewPanelLocation()
        {
            // After each size step the preview image is pulled to the edges, or centred when
            // smaller than the client, using the MiddleCenter rules.
            if (this.PreviewPanel != null && this.PreviewPanel.Visible)
                this.PreviewPanel.ImageBounds = new Rectangle(VisualFeedBackAlgorithm.GetAdjustedLocation(this.PreviewPanel.ImageBounds, _ownerForm.ClientSize, InnerPanelLayoutMode.MiddleCenter), this.PreviewPanel.ImageBounds.Size);
        }

        internal void FullScreenModeChanging()
        {
            _fullScreenModeChanging = true;
        }

        internal void FullScreenModeChanged()
        {
            _fullScreenModeChanging = false;
            // Replays one ClientSizeChanged, so the size change made during the full screen switch
            // is handled once, against _lastFormSize from before the switch.
            if (_ownerForm != null)
                _ownerForm_ClientSizeChanged(_ownerForm, EventArgs.Empty);
        }

        public bool AllowResizeByZoom
        {
            get
            {
                return _allowResizeByZoom;
            }
            set
            {
                _allowResizeByZoom = value;
            }
        }

        public PreviewPanel PreviewPanel
        {
            get
            {
                return _previewPanel;
            }
            set
            {
                // Ignored until Attach has found a form. Handlers move from the old panel to the
                // new one, and assigning the same panel again does nothing.
                if (_ownerForm != null && _previewPanel != value)
                {
                    if (_previewPanel != null)
                    {
                        _previewPanel.ImageBoundsLocationChanged -= PreviewPanel_ImageBoundsLocationChanged;
                        _previewPanel.VisibleChanged -= _previewPanel_VisibleChanged;
                    }

                    _previewPanel = value;

                    if (_previewPanel != null)
                    {
                        _previewPanel.ImageBoundsLocationChanged += PreviewPanel_ImageBoundsLocationChanged;
                        _previewPanel.VisibleChanged += _previewPanel_VisibleChanged;
                    }
                }
            }
        }

        void _previewPanel_VisibleChanged(object sender, EventArgs e)
        {
            // When the preview hides while showing normal content, the form is fitted to the zoom
            // panel's size at the current client origin in screen coordinates.
            if (!_previewPanel.Visible && !_previewPanel.UseAlternativeContent)
            {
                this.OperationWhenChange(new Rectangle(_ownerForm.PointToScreen(Point.Empty), _pinchZoomProcessor.ZoomPanel.Size));
            }
        }

        void PreviewPanel_ImageBoundsLocationChanged(object sender, ScrollLocationChangedEventArgs e)
        {
            // The new image location is client-relative, so it is converted to screen coordinates
            // before the form bounds are computed.
            this.OperationWhenChange(new Rectangle(_ownerForm.PointToScreen(e.NewLocation), e.NewSize));
        }

        private void OperationWhenChange(Rectangle newBounds)
        {
            // No resize-by-zoom while a resize is driving the zoom, while a full screen mode is
            // set, or while the form is maximized.
            if (!AllowResizeByZoom || _resizing || _pinchZoomProcessor.FullScreenMode != FullScreenMode.None || _ownerForm.WindowState == FormWindowState.Maximized)
                return;

            // The finally block clears _zooming even if setting the form bounds throws.
            _zooming = true;
            try
            {
                if (_pinchZoomProcessor.InnerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                {
                    ChangeFormSizeByZoom(newBounds);
                }
            }
            finally
            {
                _zooming = false;
            }
        }

        /// <summary>
        /// targetBounds arrives as the wanted client area in screen coordinates and is widened by
        /// the border to give window bounds.
        /// </summary>
        internal void ChangeFormSizeByZoom(Rectangle targetBounds)
        {
            Padding borderSize = GetFormBorderSize();
            targetBounds = new Rectangle(targetBounds.X - borderSize.Left, targetBounds.Y - borderSize.Top, targetBounds.Width + borderSize.Horizontal, targetBounds.Height + borderSize.Vertical);


            bool formWidthHasChange = false;
            bool formHeightHasChange = false;
            // limit 
            if (_ownerForm.MinimumSize != Size.Empty)
            {
                if (targetBounds.Width < _ownerForm.MinimumSize.Width)
                {
                    targetBounds.Width = _ownerForm.MinimumSize.Width;
                    formWidthHasChange = true;
                }
                if (targetBounds.Height < _ownerForm.MinimumSize.Height)
                {
                    targetBounds.Height = _ownerForm.MinimumSize.Height;
                    formHeightHasChange = true;
                }
            }
            if (_ownerForm.MaximumSize != Size.Empty)
            {
                if (targetBounds.Width > _ownerForm.MaximumSize.Width)
                {
                    targetBounds.Width = _ownerForm.MaximumSize.Width;
                    formWidthHasChange = true;
                }
                if (targetBounds.Height > _ownerForm.MaximumSize.Height)
                {
                    targetBounds.Height = _ownerForm.MaximumSize.Height;
                    formHeightHasChange = true;
                }
            }

            // recalculate target location
            if (_previewPanel != null)
            {
                if (_previewPanel.ZoomCenter.HasValue)
                {
                    Point zoomCenter = _previewPanel.ZoomCenter.Value;
                    if (formWidthHasChange)
                    {
                        // On a clamped axis the form is placed so the zoom centre's client point
                        // keeps its screen position at the new client size; with form X 100,
                        // centre X 200, old client width 400 and new client width 600, X becomes
                        // 100 + 200 − round(200·600/400) = 0.
                        targetBounds.X = _ownerForm.Location.X + zoomCenter.X - (int)Math.Round((float)(zoomCenter.X * (targetBounds.Width - borderSize.Horizontal)) / (float)_ownerForm.ClientSize.Width, MidpointRounding.AwayFromZero);
                    }
                    if (formHeightHasChange)
                    {
                        targetBounds.Y = _ownerForm.Location.Y + zoomCenter.Y - (int)Math.Round((float)(zoomCenter.Y * (targetBounds.Height - borderSize.Vertical)) / (float)_ownerForm.ClientSize.Height, MidpointRounding.AwayFromZero);
                    }
                }
            }

            // make form in working area
            Rectangle workingArea = Screen.GetWorkingArea(_ownerForm);

            if (targetBounds.X < workingArea.X)
            {
                targetBounds.X = workingArea.X;
            }
            if (targetBounds.Y < workingArea.Y)
            {
                targetBounds.Y = workingArea.Y;
            }
            if (targetBounds.Width > workingArea.Width)
            {
                targetBounds.Width = workingArea.Width;
            }
            if (targetBounds.Height > workingArea.Height)
            {
                targetBounds.Height = workingArea.Height;
            }
            if (targetBounds.Right > workingArea.Right)
            {
                targetBounds.X -= (targetBounds.Right - workingArea.Right);
            }
            if (targetBounds.Bottom > workingArea.Bottom)
            {
                targetBounds.Y -= (targetBounds.Bottom - workingArea.Bottom);
            }
            // record offset
            int xOffset = _ownerForm.Location.X - targetBounds.X;
            int yOffset = _ownerForm.Location.Y - targetBounds.Y;


            Rectangle oldBounds = _ownerForm.Bounds;
            _ownerForm.Bounds = targetBounds;

            if (_previewPanel != null && _previewPanel.Visible)
            {
                Rectangle adjustBounds = new Rectangle(this.PreviewPanel.ImageBounds.X + xOffset, this.PreviewPanel.ImageBounds.Y + yOffset, this.PreviewPanel.ImageBounds.Width, this.PreviewPanel.ImageBounds.Height);
                Point adjustedLocation = VisualFeedBackAlgorithm.GetAdjustedLocation(adjustBounds, _ownerForm.ClientSize, InnerPanelLayoutMode.MiddleCenter);
                // An axis is re-aligned by the edge and centring rules only if the form moved or
                // changed size along it.
                if (xOffset != 0 || targetBounds.Width != oldBounds.Width)
                {
                    adjustBounds.X = adjustedLocation.X;
                }
                if (yOffset != 0 || targetBounds.Height != oldBounds.Height)
                {
                    adjustBounds.Y = adjustedLocation.Y;
                }
                _previewPanel.ImageBounds = adjustBounds;
            }
        }

        /// <summary>
        /// Border thickness on each side, taken as the difference between the window bounds and the
        /// client rectangle in screen coordinates; Top includes the caption.
        /// </summary>
        private Padding GetFormBorderSize()
        {
            Rectangle clientScreenRect = _ownerForm.RectangleToScreen(_ownerForm.ClientRectangle);
            return new Padding(clientScreenRect.X - _ownerForm.Bounds.X, clientScreenRect.Y - _ownerForm.Bounds.Y, _ownerForm.Bounds.Right - clientScreenRect.Right, _ownerForm.Bounds.Bottom - clientScreenRect.Bottom);
        }
        #endregion
    }
}
