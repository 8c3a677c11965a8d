using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Linq;
using BELVIVAN.Core;

namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Enables drag and drop functionality between DragSource and DropTarget elements.
	/// </summary>
	internal class Marquee
	{
        class DragSourceInfo
        {
            public readonly ModifierKeys Keys;
            public DragDropEffect Effect;
            internal C1DragHelper DragHelper;

            public DragSourceInfo(ModifierKeys keys, DragDropEffect effect)
            {
                Keys = keys;
                Effect = effect;
            }
        }
        class DragSourceDictionary : Dictionary<FrameworkElement, DragSourceInfo> { }

        private DragSourceDictionary _sources = new DragSourceDictionary();
        private List<FrameworkElement> _targets = new List<FrameworkElement>();

        /// <summary>
		/// Specifies how far the mouse must travel from the start of a DragDrop event before the operation is considered a move.
		/// </summary>
        [DefaultValue(8)]
        public int DragThreshold { get => _dragThreshold; set => _dragThreshold = value; }
        private int _dragThreshold = 8;
        /// <summary>
        /// Gets or sets the side-effect of the drag operation.
        /// </summary>
        public DragDropEffect Effect { get => _effect; set => _effect = value; }

        /// <summary>
        /// Get or sets the value indicating whether the ScrollViewer will automatically scroll
        /// its contents during a drap drop operation.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoScroll { get => _autoScroll; set => _autoScroll = value; }
        private int _scrollEdge = 5;
        private int _scrollStep = 10;
        private int _scrollDelay = 120;

        /// <summary>
        /// Get or sets the offset value defining an active scroll zone 
        /// to perform the scroll operation during a drag/drop process.
        /// </summary>
        [DefaultValue(5)]
        public int AutoScrollEdge { get => _scrollEdge; set => _scrollEdge = value; }

        /// <summary>
        /// Gets or sets the scroll offset that is performed with each scroll step 
        /// while a drag/drop operation.
        /// </summary>
        [DefaultValue(10)]
        public int AutoScrollStep { get => _scrollStep; set => _scrollStep = value; }

        /// <summary>
        /// Gets or sets the delay between two consecutive drag/drop autosrolling steps.
        /// </summary>
        [DefaultValue(120)]
        public int AutoScrollDelay
        {
            // Durations are clamped to zero or more so a negative delay never reaches the
            // storyboard; a running auto-scroll picks up the new value on its next Begin.
            get => _scrollDelay;
            set
            {
                _scrollDelay = value;
                if (_sbScroll != null)
                    _sbScroll.Duration = TimeSpan.FromMilliseconds(Math.Max(0, value));
            }
        }

        Color _borderColor;
        /// <summary>
        /// Gets or sets the stroke color brush of the marker displayed during drag drop operation.
        /// </summary>
        internal Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        private bool _autoScroll = true;

        /// <summary>
        /// Event raised when a drag operation has been initiated.
        /// </summary>
        public event DragDropEventHandler DragStart;

        /// <summary>
        /// Raised when the drag source (object) is dragged within a registered drop target.
        /// </summary>
        public event DragDropEventHandler DragEnter;
        /// <summary>
        /// Raised while the object is being dragged within the registered drop target.
        /// </summary>
        public event DragDropEventHandler DragOver;
        /// <summary>
        /// Raised when the drag source leaves a registered drop target
        /// </summary>
        public event DragDropEventHandler DragLeave;
        /// <summary>
        /// Raised when the drag process is finished on a drop target.
        /// </summary>
        public event DragDropEventHandler DragDrop;

        /// <summary>
        /// Raised when a scroll operation has been performed during drag / drop operation.
        /// DragOver is raised right before DragAutoScroll
        /// </summary>
        public event DragDropEventHandler DragAutoScroll;


        /// <summary>
        /// Unregisters all drop targets.
        /// </summary>
        public void ClearTargets()
        {
            // Iterates over a copy because RegisterDropTarget removes from _targets while looping.
            foreach (var target in new List<FrameworkElement>(_targets))
                RegisterDropTarget(target, false);
        }
        /// <summary>
        /// Unregisters all draggable objects.
        /// </summary>
        public void ClearSources()
        {
            // Iterates over a copy because unregistering removes keys from _sources during the
            // loop.
            foreach (var target in new List<FrameworkElement>(_sources.Keys))
                RegisterDragSource(target, DragDropEffect.None, 0);
        }

        /// <summary>
        /// Registers a drop target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="register">True to register the object as a drop target,
        /// false to unregister it.</param>
        public void RegisterDropTarget(FrameworkElement target, bool register)
        {
            // Duplicate registrations are ignored and unregistering an unknown target does
            // nothing.
            var index = _targets.IndexOf(target);
            if (register)
            { if (index < 0) _targets.Add(target); }
            else if (index > -1) _targets.RemoveAt(index);
        }

        /// <summary>
        /// Registers a drag source object.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="effect">The drag effect of the source; None unregisters it.</param>
        /// <param name="keys">The modifier keys of the source.</param>
        /// <param name="handledEventsToo">True to also handle events already marked as handled.</param>
        public void RegisterDragSource(FrameworkElement source, DragDropEffect effect, ModifierKeys keys, bool handledEventsToo = false)
        {
            // Re-registering a source first drops its old helper, so one element never keeps two
            // helpers raising DragDelta twice.
            if (_sources.ContainsKey(source))
            {
                var dgi = _sources[source];
                _sources.Remove(source);
                dgi.DragHelper.FinalizeHelper();
            }

            // None means unregister, so only the old entry is removed and the marker is hidden.
            if (effect != DragDropEffect.None)
            {
                var se = new DragSourceInfo(keys, effect);
                _sources[source] = se;

                // attach drag helper
                se.DragHelper = new C1DragHelper(source, C1DragHelperMode.TranslateXY, 0, false, handledEventsToo, false, false, false);
                se.DragHelper.DragDelta += OnSourceDragDelta;


                // should in fact be parameters of DoDragDrop method.
                // however, DoDragDrop is intended to behave just as original DragDrop
                // for backwards compatibility
                this._effect = effect;
                // Registering also makes this the current source and effect, so a later DoDragDrop
                // or marker update uses the most recently registered element.
                _source = source;
            }
            else
                HideDropMarkder();

        }

        /// <summary>
        /// Unregisters the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        public void UnregisterDragSource(FrameworkElement source)
        {
            RegisterDragSource(source, DragDropEffect.None, 0);
            return;
        }

        /// <summary>
        /// Starts the drag drop operation once the source has been dragged farther than the drag threshold.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSourceDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (_sources.TryGetValue(sender as FrameworkElement, out var dsInfo))
            {
                // Uses the Manhattan distance: a move of 5 right and 4 down gives 9, which passes
                // the default threshold of 8.
                double dist = Math.Abs(e.CumulativeTranslation.X) + Math.Abs(e.CumulativeTranslation.Y);
                if (dist > DragThreshold)
                {
                    // The helper's own drag is completed before the drag/drop starts, so the two
                    // never track the mouse at the same time.
                    e.Complete();
                    DoDragDrop(sender as FrameworkElement, (e.OriginalEventArgs as MouseEventArgs), dsInfo.Effect);
                }
            }
        }

        // current status

        /// <summary>
        /// Gets the drag and drop canvas.
        /// </summary>
        public Canvas Canvas { get { CreatePopup(); return _canvas; } }

        /// <summary>
        /// Gets the visual that provides user with visual feedback during a drag-and-drop operation.
        /// </summary>
        public Border TargetMarker { get { CreatePopup(); return _targetMarker; } }

        private Point _ptOffset;

        internal void ShowDropMarker(FrameworkElement source, MouseEventArgs e)
        {
            // The first registered drop target hosts the marker canvas; with no targets registered
            // this throws, and a non-Panel target leaves the canvas unattached.
            _root = _targets[0] as Panel;
            if (_root != null && !_root.Children.Contains(_canvas))
                _root.Children.Add(_canvas);
            _targetMarker.Width = source.Width;
            _targetMarker.Height = source.Height;
            // The grab point inside the source keeps the marker under the cursor at the same
            // relative spot during a move.
            _ptOffset = GaldaZoEventArgs.GetPosition(e, source);
            _targetMarker.Visibility = Visibility.Visible;
            _canvas.UpdateLayout();
            UpdateDropMarkerPosition(e);
        }

        internal void HideDropMarkder()
        {
            if (_targetMarker != null)
                _targetMarker.Visibility = Visibility.Collapsed;
        }

        internal void UpdateDropMarkerPosition(MouseEventArgs e)
        {
            if (e == null || _source == null) return;

            var pt = GaldaZoEventArgs.GetPosition(e, _canvas);
            // Origin of the source in canvas coordinates; every marker is placed relative to it.
            var start = _source.C1TransformToVisual(_canvas).Transform(new Point());
            // Horizontal pointer position inside the source bar; it can be negative or larger than
            // the bar when the pointer is outside it.
            var offset = e.GetPosition(_source).X;

            switch(_effect)
            {
                case DragDropEffect.Percent:
                    // The task bar fills 4/11 of the source height: a 22 px row gives an 8 px bar,
                    // centred with 7 px above and below.
                    var h = _source.ActualHeight / 11 * 4;  // height of actual task, determined from source
                    _targetMarker.SetValue(Canvas.LeftProperty, start.X - 1);
                    _targetMarker.SetValue(Canvas.TopProperty, start.Y + (_source.ActualHeight - h) / 2 - 1);
                    // Past the right end of the bar the width is left unchanged, so the progress
                    // marker never grows beyond the bar.
                    if (offset <= _source.ActualWidth)
                        _targetMarker.Width = offset > 0 ? offset : 0;
                    _targetMarker.Height = h;
                    break;
                case DragDropEffect.Move:
                case DragDropEffect.DeadLine:
                    _targetMarker.SetValue(Canvas.TopProperty, start.Y - 1);
                    // Moves keep the row and follow the pointer horizontally, shifted back by the
                    // grab offset.
                    _targetMarker.SetValue(Canvas.LeftProperty, pt.X - _ptOffset.X);
                    break;
                case DragDropEffect.GoLeft:
                    _targetMarker.SetValue(Canvas.LeftProperty, pt.X);
                    _targetMarker.SetValue(Canvas.TopProperty, start.Y - 1);
                    // Resizing from the left keeps the right edge fixed: a 100 px bar with the
                    // pointer at 30 gives a 70 px marker starting at the pointer.
                    _targetMarker.Width = _source.ActualWidth - offset > 0 ? _source.ActualWidth - offset : 0;
                    break;
                case DragDropEffect.GoRight:
                    _targetMarker.SetValue(Canvas.LeftProperty, start.X - 1);
                    _targetMarker.SetValue(Canvas.TopProperty, start.Y - 1);
                    // Resizing from the right keeps the left edge fixed and uses the pointer
                    // position as the width.
                    _targetMarker.Width = offset > 0 ? offset : 0;
                    break;
                case DragDropEffect.Create:
                    // A new task marker is 11/28 of the row height, so a 28 px row gives 11 px,
                    // centred vertically.
                    _targetMarker.Height = _source.ActualHeight / 28 * 11;
                    _targetMarker.SetValue(Canvas.TopProperty, start.Y + (_source.ActualHeight - _targetMarker.Height) / 2);
                    // Drawing can go either way from the press point; the marker always spans from
                    // the press point to the pointer with a non-negative width.
                    if (offset - _startPoint.X > 0)
                    {
                        _targetMarker.SetValue(Canvas.LeftProperty, start.X + _startPoint.X - 1);
                        _targetMarker.Width = offset - _startPoint.X;
                    }
                    else
                    {
                        _targetMarker.SetValue(Canvas.LeftProperty, pt.X);
                        _targetMarker.Width = _startPoint.X - offset;
                    }
                    break;
                case DragDropEffect.AddLink:
                    // nothing to update
                    break;
            }
        }

        // scroll the nearest valid scroll viewer
        private bool PerformAutoScroll(MouseEventArgs e, ScrollViewer scroller)
        {
            var pt = GaldaZoEventArgs.GetPosition(e, scroller);

            var edge = AutoScrollEdge;
            // A negative step is treated as zero, so scrolling never runs backwards.
            var step = Math.Max(0, AutoScrollStep);
            var scrollDelta = new Point();

            // Within the edge band on either side the viewer scrolls one step toward that side; a
            // 5 px edge on a 400 px viewer scrolls left below 5 and right above 395.
            scrollDelta.X = pt.X < edge ? -step : pt.X > scroller.ActualWidth - edge ? step : 0;
            scrollDelta.Y = pt.Y < edge ? -step : pt.Y > scroller.ActualHeight - edge ? step : 0;
            if (scrollDelta.X != 0 || scrollDelta.Y != 0)
            {
                // maintain auto-scroll
                if (ApplyOffset(e, scrollDelta, scroller))
                {
                    // initialize scroll animation
                    if (_sbScroll == null)
                    {
                        var delay = Math.Max(0, AutoScrollDelay);
                        _sbScroll = new Storyboard();
                        _sbScroll.Duration = TimeSpan.FromMilliseconds(delay);
                        _sbScroll.Completed += new EventHandler(_sbScroll_Completed);
                    }

                    // continue to auto-scroll
                    _sbScroll.Begin();
                    return true;
                }
            }
            else
            {
                // stop auto-scrolling
            }

            return false;
        }

        // apply an offset to a ScrollViewer
        private bool ApplyOffset(MouseEventArgs e, Point delta, ScrollViewer scroller)
        {
            Point scroll = new Point(scroller.HorizontalOffset, scroller.VerticalOffset);
            scroll.X += delta.X;
            scroll.Y += delta.Y;
            // Offsets are clamped to the scrollable range; DragAutoScroll is raised only if the
            // offset really changed, which also ends the repeat at the limits.
            scroll.X = Math.Max(0, Math.Min(scroller.ScrollableWidth, scroll.X));
            scroll.Y = Math.Max(0, Math.Min(scroller.ScrollableHeight, scroll.Y));

            if (scroller.VerticalOffset != scroll.Y || scroller.HorizontalOffset != scroll.X)
            {
                scroller.ScrollToHorizontalOffset(scroll.X);
                scroller.ScrollToVerticalOffset(scroll.Y);
                DragDropEventArgs ea = new DragDropEventArgs(e, _source, _target, _effect, scroller);
                OnDragAutoScroll(ea);
                return true;
            }
            return false;
        }

        // =========================================================================
        // implementation
        // =========================================================================

        // create popup
        private void CreatePopup()
        {
            if (_canvas == null)
            {
                _canvas = new Canvas();
                // The canvas is made very large so the marker can be placed anywhere over the
                // chart without being clipped.
                _canvas.Width = _canvas.Height = 30000;
                _canvas.MouseMove += _canvas_MouseMove;
                _canvas.MouseLeftButtonUp += _canvas_MouseLeftButtonUp;
                _canvas.LostMouseCapture += _canvas_LostMouseCapture;

                // add element to detect keys
                _keyMonitor = new Control();
                // The key monitor stays invisible but must be in the tree and focusable so it
                // receives Escape and modifier keys.
                _keyMonitor.Opacity = 0;
                _canvas.Children.Add(_keyMonitor);

                // add element used to mark drop operation

                _targetMarker = new Border();
                _targetMarker.BorderBrush = new SolidColorBrush(BorderColor);
                _targetMarker.BorderThickness = new Thickness(1);
                _targetMarker.CornerRadius = new CornerRadius(1);
                _canvas.Children.Add(_targetMarker);

                // make the element non hittestable so we don't have to use it
                _targetMarker.IsHitTestVisible = false;
            }
        }

        private Brush GetMarkerBrush(Color c)
        {
            var lgb = new LinearGradientBrush();
            lgb.StartPoint = new Point(0, 0);
            lgb.EndPoint = new Point(0, 1);
            for (int i = 0; i < 3; i++)
            { 
                var stop = new GradientStop();
                // Alpha goes 50, 100, 50 over offsets 0, 0.5, 1, so the brush is most opaque in
                // the middle.
                stop.Color = Color.FromArgb((byte)(i * (2 - i) * 50 + 50), c.R, c.G, c.B);
                stop.Offset = (double)i / 2;
                lgb.GradientStops.Add(stop);
            }
            return lgb;
        }
        // ------------------------------------------------------------------------
        // internal data
        private FrameworkElement _source;       // current drag/drop source
        private FrameworkElement _target;       // current target (or null)
        private DragDropEffect _effect;         // current drag effect
        private Canvas _canvas;                 // drag/drop marker layer
        private Panel _root;                    // the main parent of drag drop canvas (in chart's visual tree)
        private Control _keyMonitor;            // invisible control to monitor keys
        private Control _saveFocus;             // save focus before dragging
        private Border _targetMarker;           // drag/drop marker
        private MouseEventArgs _lastMouseEvent; // mouse arguments from last mouse move event
        private ScrollViewer _userScroller;     // cached ScrollViewer owner while scrolling during Drag/Drop operation raised by user through events
        private Point _startPoint;

        /// <summary>
        /// Begins a drag-and-drop operation.
        /// </summary>
        /// <param name="source">The object where the drag originated.</param>
        /// <param name="e">The mouse event arguments.</param>
        /// <param name="effect">The kind of side-effects of the drag operation.</param>
        public void DoDragDrop(FrameworkElement source, MouseEventArgs e, DragDropEffect effect)
        {
            // initialize
            _effect = effect;
            _source = source;
            // Press point inside the source; Create draws the new task from here.
            _startPoint = e != null ? new Point(e.GetPosition(source).X, e.GetPosition(source).Y) : new Point();

            // create drag/drop layer
            CreatePopup();

            // copy appearance from source to target
            var sz = GetElementSize(source);
            _targetMarker.Width = sz.Width;
            _targetMarker.Height = sz.Height;

            // DragStart handlers may change or cancel the effect or source through
            // ApplyEventParameterValues, so the checks below read the updated fields.
            OnDragStart(e);

            // check effect invoked by user
            if (_effect == DragDropEffect.None || _source == null) 
                return;

            // locate marker inside root
            if (e != null)
            { 
                _ptOffset = GaldaZoEventArgs.GetPosition(e, source);
                UpdateDropMarkerPosition(e);
                _targetMarker.Visibility = Visibility.Visible;
            }
            else
            {
                _targetMarker.Visibility = Visibility.Collapsed;
                _ptOffset = new Point(0, 0);
            }

            _root = _targets[0] as Panel;
            if (_root != null && !_root.Children.Contains(_canvas))
                _root.Children.Add(_canvas);

            // prepare to complete drag and drop
            if (Mouse.Captured is GanttChartView) Mouse.Captured.ReleaseMouseCapture();
            // Without capture, mouse-up and Escape would never reach the canvas, so the operation
            // is abandoned.
            if(!_canvas.TryCaptureMouse())
            {
                Finish();
                return;
            }

            // remember focus so we can restore it when we're done
            // (fixes bug with detail cells losing focus after drag/drop/drag/drop...)
            _saveFocus = PlatformIndependent.GetKeyboardFocusedElement() as Control;

            // force drag/drop on key changes
            _keyMonitor.KeyDown += new KeyEventHandler(_canvas_KeyUpDown);
            _keyMonitor.KeyUp += new KeyEventHandler(_canvas_KeyUpDown);
            _keyMonitor.Focus();

            // force mouse move now to support drag without movement
            _canvas_MouseMove(_canvas, e);
        }
        // find the top-most adorner layer starting at the given target object
        private static AdornerLayer TopMostAdornerLayer(Visual v)
        {
            // Climbs to the outermost adorner layer and returns null if the visual has none.
            var al = AdornerLayer.GetAdornerLayer(v);
            while (al != null)
            {
                var p = VisualTreeHelper.GetParent(al) as Visual;
                if (p == null)
                    break;
                var parentLayer = AdornerLayer.GetAdornerLayer(p);
                if (parentLayer == null)
                    break;
                al = parentLayer;
            }
            return al;
        }

        // mouse moving
        private void _canvas_MouseMove(object sender, MouseEventArgs e)
        {
            _lastMouseEvent = e;

            // get root elements (headers excluded)
            var roots = GetRoots();

            // hit test drop targets and see which one is containing the pointer
            FrameworkElement target = null;
            foreach (var root in roots)
            {
                // The hit element and its ancestors are searched for the nearest registered
                // target; nothing found leaves the target null.
                target = (root
                    .InputHitTest(GaldaZoEventArgs.GetPosition(e, root)) as FrameworkElement)
                    .GetParents(true, false)
                    .FirstOrDefault(element => _targets.Contains(element));

                if (target != null)
                    break;
            }

            // notify target change
            if (_target != target)
            {
                // Leave is raised for the old target before Enter for the new one, and _target is
                // updated between them.
                if (_target != null) OnDragLeave(e);
                if ((_target = target) != null) OnDragEnter(e);
            }

            // drag over target
            if (_target != null)
            {
                OnDragOver(e);
            }

            // perform auto-scroll
            PerformAutoScroll(e, roots);

            // choose cursor depending on mode
            switch (_effect)
            {
                case DragDropEffect.None:
                    // With no effect the marker is dimmed rather than hidden and the default
                    // cursor returns.
                    _targetMarker.Opacity = 0.25;
                    _canvas.Cursor = null;
                    break;
                case DragDropEffect.Percent:
                    _canvas.Cursor = Preset.ChangePercentCursor;
                    break;
                case DragDropEffect.Move:
                case DragDropEffect.DeadLine:
                    _canvas.Cursor = Preset.TaskMovingCursor;
                    break;
                case DragDropEffect.GoLeft:
                    _canvas.Cursor = Preset.StretchLeftCursor;
                    break;
                case DragDropEffect.GoRight:
                    _canvas.Cursor = Preset.StretchRightCursor;
                    break;
                case DragDropEffect.AddLink:
                    _canvas.Cursor = Preset.AddLinkCursor;
                    break;
            }

            // move drop marker to apropriate position
            UpdateDropMarkerPosition(e);
            _targetMarker.Visibility = Visibility.Visible;
        }

        private static UIElement GetTopMostParent(UIElement element, Dictionary<DependencyObject, DependencyObject> parentsCache)
        {
            // Climbs the visual tree and crosses into a Popup's owner when the visual tree ends,
            // caching parents so repeated calls reuse lookups.
            DependencyObject parent = element;
            while (true)
            {
                DependencyObject nextParent;
                if (!parentsCache.TryGetValue(parent, out nextParent))
                {
                    nextParent = VisualTreeHelper.GetParent(parent);
                    parentsCache.Add(parent, nextParent);
                }

                if (nextParent is UIElement)
                {
                    parent = (UIElement)nextParent;
                }
                else if (nextParent != null)
                {
                    parent = nextParent;
                }
                else if (parent is FrameworkElement && ((FrameworkElement)parent).Parent is System.Windows.Controls.Primitives.Popup)
                {
                    var fe = parent as FrameworkElement;
                    parent = fe.Parent;
                }
                else
                    break;
            }
            return parent as UIElement;
        }

        private FrameworkElement[] GetRoots()
        {
            // The outermost ancestor of the canvas is the single root used for hit testing.
            return new FrameworkElement[]{ _canvas    // canvas
                .GetParents(true, false)        // all ancestors
                .Last() };
        }

        // mouse up (end of drag drop)
        private void _canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // notify drop target, if there is one
            if (_target != null)
                OnDragDrop(e);

            // done...
            _canvas.ReleaseMouseCapture();
        }

        // lost mouse capture
        private void _canvas_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // notify target we're leaving
            if (_target != null) OnDragLeave(e);
            Finish();
        }

        // key press/release when dragging
        private void _canvas_KeyUpDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // Escape cancels without a drop, notifying the current target first.
                    if (_target != null) OnDragLeave(_lastMouseEvent);
                    Finish();
                    break;
                case Key.LeftShift:
                case Key.RightShift:
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    // Modifier changes replay the last move so handlers can change the effect
                    // without mouse movement.
                    if (_lastMouseEvent != null)
                        _canvas_MouseMove(_canvas, _lastMouseEvent);
                    break;
            }
        }

        // perform automatic scrolling during drag-drop operations
        private void PerformAutoScroll(MouseEventArgs e, UIElement[] roots)
        {
            // no autoscroll? done...
            if (!_autoScroll) return;

            // check user-defined ScrollViewer
            if (_userScroller != null)
            {
                PerformAutoScroll(e, _userScroller);
                return;
            }

            // find best scroll viewer
            foreach (UIElement root in roots)
            {
                foreach (UIElement child in root.HitTestProjectionWorkaround(GaldaZoEventArgs.GetPosition(e, (FrameworkElement)null)))
                {
                    var sv = child as ScrollViewer;
                    if (sv != null)
                    {
                        // Only viewers that can actually scroll are tried; the first one that
                        // scrolls stops the search.
                        if (sv.ScrollableHeight > 0 || sv.ScrollableWidth > 0)
                        {
                            if (PerformAutoScroll(e, sv))
                            {
                                // active scroll viewer found
                                break;
                            }
                        }
                    }
                }
            }
        }

        // autoscroll after drag/drop animation complete
        void _sbScroll_Completed(object sender, EventArgs e)
        {
            // re-check scroll pos
            if (_lastMouseEvent != null)
            {
                // Uses the last mouse position, so scrolling continues while the pointer rests at
                // an edge; it stops once Finish clears the event.
                var roots = GetRoots();
                PerformAutoScroll(_lastMouseEvent, roots);
            }
        }

        // create animation to use for scrolling
        Storyboard _sbScroll;

        // get element size (if possible)
        private Size GetElementSize(UIElement e)
        {
            var sz = e.RenderSize;
            // RenderSize is zero before the first layout pass, so the actual size is used as a
            // fallback.
            if (sz.Width == 0 && sz.Height == 0 && e is FrameworkElement)
            {
                var fe = e as FrameworkElement;
                sz = new Size(fe.ActualWidth, fe.ActualHeight);
            }
            return sz;
        }

        // raise events

        /// <summary>
        /// Raises the <see cref="DragStart"/> event.
        /// </summary>
        /// <param name="e">Event args parameter.</param>
        protected virtual void OnDragStart(RoutedEventArgs e)
        {
            if (DragStart != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                DragStart(this, ea);
                ApplyEventParameterValues(ea);
            }
        }
        /// <summary>
        /// Raises the <see cref="DragEnter"/> event.
        /// </summary>
        /// <param name="e">Event args parameter.</param>
        protected virtual void OnDragEnter(RoutedEventArgs e)
        {
            if (DragEnter != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                DragEnter(this, ea);
                ApplyEventParameterValues(ea);
            }
        }
        /// <summary>
        /// Raises the <see cref="DragOver"/> event.
        /// </summary>
        /// <param name="e">Event args parameter.</param>
        protected virtual void OnDragOver(RoutedEventArgs e)
        {
            if (DragOver != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                DragOver(this, ea);
                ApplyEventParameterValues(ea);
            }
        }
        /// <summary>
        /// Raises the <see cref="DragLeave"/> event.
        /// </summary>
        /// <param name="e">Event args parameter.</param>
        protected virtual void OnDragLeave(RoutedEventArgs e)
        {
            if (DragLeave != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                DragLeave(this, ea);
                ApplyEventParameterValues(ea);
            }

        }
        /// <summary>
        /// Raises the <see cref="DragDrop"/> event.
        /// </summary>
        /// <param name="e">Event args parameter.</param>
        protected virtual void OnDragDrop(RoutedEventArgs e)
        {
            if (DragDrop != null)
            {
                var ea = new DragDropEventArgs(e, _source, _target, _effect, _userScroller);
                DragDrop(this, ea);
                ApplyEventParameterValues(ea);
            }
        }
        /// <summary>
        /// Raises the <see cref="DragAutoScroll"/> event.
        /// </summary>
        /// <param name="e">Event args parameter.</param>
        protected virtual void OnDragAutoScroll(DragDropEventArgs e)
        {
            if (DragAutoScroll != null)
            {
                DragAutoScroll(this, e);
            }
        }
        /// <summary>
        /// Applies given event parameter values to be used in later processes related with drag drop.
        /// </summary>
        /// <param name="ea"></param>
        private void ApplyEventParameterValues(DragDropEventArgs ea)
        {
            // Handlers can replace effect, source, target and scroll viewer; the drag continues
            // with their values.
            _effect = ea.Effect;
            _source = ea.DragSource;
            _target = ea.DropTarget;
            _userScroller = ea.ScrollViewer;
        }

        /// <summary>
        /// Finalizes the Mouse event stat that has activated the drag drop operation
        /// </summary>
        private void Finish()
        {
            // remove marker layer
            if (_root != null &&
                 _root.Children.Contains(_canvas))
            {
                _root.Children.Remove(_canvas);
            }

            // done
            _source = _target = null;
            _lastMouseEvent = null;
            _canvas.Cursor = null;
            // Handlers are detached by delegate equality, so a new delegate for the same method
            // removes the one added in DoDragDrop.
            _keyMonitor.KeyDown -= new KeyEventHandler(_canvas_KeyUpDown);
            _keyMonitor.KeyUp -= new KeyEventHandler(_canvas_KeyUpDown);

            // restore focus to make sure cells stay in edit mode after dragging
            if (_saveFocus != null)
            {
                // Focus is taken by the key monitor during the drag and given back here.
                _saveFocus.Focus();
            }
        }
    }
}
