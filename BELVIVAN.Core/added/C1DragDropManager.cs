// Written from its callers (the field lists of 014's FlexPivotPanel and 203's C1OlapPanel: RegisterDragSource,
// RegisterDropTarget, ClearTargets, AutoScroll, DragEnter/DragLeave/DragDrop with DragSource, DropTarget and
// GetPosition, and the Canvas whose Cursor and MouseMove they set while dragging); no part holds the WPF drag and
// drop manager. (219's Marquee is the gantt view's own internal variant: its effects are the gantt's bar drags and
// its sources need modifier keys, so these callers' calls don't fit it.)
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    /// <summary>
    /// What a drag does with the element it carries.
    /// </summary>
    public enum DragDropEffect
    {
        /// <summary>The drop is refused.</summary>
        None,
        /// <summary>The element is copied to the target.</summary>
        Copy,
        /// <summary>The element is moved to the target.</summary>
        Move,
        /// <summary>The target links to the element.</summary>
        Link
    }

    /// <summary>
    /// Handles the drag and drop events of a <see cref="C1DragDropManager"/>.
    /// </summary>
    public delegate void DragDropEventHandler(object source, DragDropEventArgs e);

    /// <summary>
    /// Event data of a drag between registered elements.
    /// </summary>
    public class DragDropEventArgs : EventArgs
    {
        private readonly MouseEventArgs _mouse;
        private readonly UIElement _root;

        internal DragDropEventArgs(UIElement dragSource, UIElement dropTarget, DragDropEffect effect, MouseEventArgs mouse, UIElement root)
        {
            DragSource = dragSource;
            DropTarget = dropTarget;
            Effect = effect;
            _mouse = mouse;
            _root = root;
        }

        /// <summary>Gets the element being dragged.</summary>
        public UIElement DragSource { get; private set; }

        /// <summary>Gets the registered drop target under the mouse, or null.</summary>
        public UIElement DropTarget { get; private set; }

        /// <summary>Gets what the drag does with its element.</summary>
        public DragDropEffect Effect { get; private set; }

        /// <summary>Gets or sets whether a handler has dealt with the event.</summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Gets the mouse position relative to an element, or to the root of the drag's window when it is null.
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            return _mouse != null ? _mouse.GetPosition(relativeTo ?? _root) : Mouse.GetPosition(relativeTo ?? _root);
        }
    }

    /// <summary>
    /// Drags registered source elements with the mouse and drops them on registered target elements.
    /// </summary>
    public class C1DragDropManager
    {
        // A target's scroll viewer scrolls a line while the mouse is this close to its top or bottom edge.
        private const double AutoScrollMargin = 20;

        private readonly Dictionary<UIElement, DragDropEffect> _sources = new Dictionary<UIElement, DragDropEffect>();
        private readonly List<UIElement> _targets = new List<UIElement>();
        private readonly Canvas _canvas = new Canvas { Background = Brushes.Transparent };
        private readonly Popup _popup = new Popup { AllowsTransparency = true, Placement = PlacementMode.Relative };

        private UIElement _pressed;
        private Point _pressPoint;
        private UIElement _dragSource;
        private UIElement _root;
        private UIElement _currentTarget;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DragDropManager"/> class.
        /// </summary>
        public C1DragDropManager()
        {
            AutoScroll = true;
            _popup.Child = _canvas;
            _canvas.MouseMove += Canvas_MouseMove;
            _canvas.MouseLeftButtonUp += Canvas_MouseLeftButtonUp;
            _canvas.LostMouseCapture += (s, e) => EndDrag(null, false);
        }

        /// <summary>Occurs when a drag enters a registered drop target.</summary>
        public event DragDropEventHandler DragEnter;

        /// <summary>Occurs when a drag leaves a drop target, or ends over one.</summary>
        public event DragDropEventHandler DragLeave;

        /// <summary>Occurs when the dragged element is dropped on a registered drop target.</summary>
        public event DragDropEventHandler DragDrop;

        /// <summary>
        /// Gets or sets whether a target's scroll viewer scrolls while the mouse is near its edge.
        /// </summary>
        public bool AutoScroll { get; set; }

        /// <summary>
        /// Gets the canvas laid over the window while a drag is on; it has the mouse until the drop.
        /// </summary>
        public Canvas Canvas
        {
            get { return _canvas; }
        }

        /// <summary>
        /// Lets the element be dragged, moving it.
        /// </summary>
        public void RegisterDragSource(UIElement source)
        {
            RegisterDragSource(source, DragDropEffect.Move);
        }

        /// <summary>
        /// Lets the element be dragged with the given effect.
        /// </summary>
        public void RegisterDragSource(UIElement source, DragDropEffect effect)
        {
            if (!_sources.ContainsKey(source))
            {
                source.PreviewMouseLeftButtonDown += Source_PreviewMouseLeftButtonDown;
                source.PreviewMouseMove += Source_PreviewMouseMove;
                source.PreviewMouseLeftButtonUp += Source_PreviewMouseLeftButtonUp;
            }
            _sources[source] = effect;
        }

        /// <summary>
        /// Lets dragged elements be dropped on the target, or stops it when allowDrop is false.
        /// </summary>
        public void RegisterDropTarget(UIElement target, bool allowDrop)
        {
            if (!allowDrop)
            {
                _targets.Remove(target);
            }
            else if (!_targets.Contains(target))
            {
                _targets.Add(target);
            }
        }

        /// <summary>
        /// Removes every drop target.
        /// </summary>
        public void ClearTargets()
        {
            _targets.Clear();
        }

        private void Source_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _pressed = (UIElement)sender;
            _pressPoint = e.GetPosition(_pressed);
        }

        private void Source_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _pressed = null;
        }

        private void Source_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_pressed != sender || _dragSource != null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Vector moved = e.GetPosition(_pressed) - _pressPoint;
            if (Math.Abs(moved.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(moved.Y) >= SystemParameters.MinimumVerticalDragDistance)
            {
                StartDrag(_pressed);
            }
        }

        // Lays the canvas over the source's window and gives it the mouse until the drop.
        private void StartDrag(UIElement source)
        {
            var root = PresentationSource.FromVisual(source)?.RootVisual as FrameworkElement;
            if (root == null)
            {
                return;
            }
            _dragSource = source;
            _root = root;
            _pressed = null;
            _canvas.Width = root.ActualWidth;
            _canvas.Height = root.ActualHeight;
            _popup.PlacementTarget = root;
            _popup.IsOpen = true;
            _canvas.CaptureMouse();
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragSource == null)
            {
                return;
            }
            UIElement target = TargetAt(e.GetPosition(_root));
            if (target != _currentTarget)
            {
                if (_currentTarget != null)
                {
                    DragLeave?.Invoke(this, NewArgs(_currentTarget, e));
                }
                _currentTarget = target;
                if (target != null)
                {
                    DragEnter?.Invoke(this, NewArgs(target, e));
                }
            }
            if (AutoScroll && target != null)
            {
                ScrollNearEdge(target, e);
            }
        }

        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            EndDrag(e, true);
        }

        // Drops on the target under the mouse (when asked to), tells it the drag left, and takes the canvas away.
        private void EndDrag(MouseEventArgs e, bool drop)
        {
            if (_dragSource == null)
            {
                return;
            }
            UIElement target = _currentTarget;
            if (drop && target != null && _sources[_dragSource] != DragDropEffect.None)
            {
                DragDrop?.Invoke(this, NewArgs(target, e));
            }
            if (target != null)
            {
                DragLeave?.Invoke(this, NewArgs(target, e));
            }
            _dragSource = null;
            _currentTarget = null;
            _popup.IsOpen = false;
            if (_canvas.IsMouseCaptured)
            {
                _canvas.ReleaseMouseCapture();
            }
        }

        private DragDropEventArgs NewArgs(UIElement target, MouseEventArgs e)
        {
            return new DragDropEventArgs(_dragSource, target, _sources[_dragSource], e, _root);
        }

        // The registered target whose bounds hold the point (relative to the root); the innermost when they nest.
        private UIElement TargetAt(Point point)
        {
            UIElement found = null;
            foreach (UIElement target in _targets)
            {
                if (!target.IsVisible || !_root.IsAncestorOf(target))
                {
                    continue;
                }
                Rect bounds = target.TransformToAncestor(_root).TransformBounds(new Rect(target.RenderSize));
                if (bounds.Contains(point) && (found == null || found.IsAncestorOf(target)))
                {
                    found = target;
                }
            }
            return found;
        }

        private static void ScrollNearEdge(UIElement target, MouseEventArgs e)
        {
            ScrollViewer viewer = FindScrollViewer(target);
            if (viewer == null)
            {
                return;
            }
            Point point = e.GetPosition(viewer);
            if (point.Y < AutoScrollMargin)
            {
                viewer.LineUp();
            }
            else if (point.Y > viewer.ActualHeight - AutoScrollMargin)
            {
                viewer.LineDown();
            }
        }

        private static ScrollViewer FindScrollViewer(DependencyObject element)
        {
            var viewer = element as ScrollViewer;
            if (viewer != null)
            {
                return viewer;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                viewer = FindScrollViewer(VisualTreeHelper.GetChild(element, i));
                if (viewer != null)
                {
                    return viewer;
                }
            }
            return null;
        }
    }
}
