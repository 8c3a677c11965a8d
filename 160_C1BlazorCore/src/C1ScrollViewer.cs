using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using C1.CodeGeneration;

namespace C1.Blazor.Core
{
    /// <summary>
    /// The container control that can scroll its content both horizontally and vertically.
    /// </summary>
    [C1Control]
    public partial class C1ScrollViewer : C1View, IDependencyObject
    {
        /// <summary>
        /// Each of the four content fragments names UpdateContentAndHeaders as its change callback
        /// through this attribute.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = "UpdateContentAndHeaders")]
        private RenderFragment _childContent;

        [C1DependencyProperty(OnChangedCallback = "UpdateContentAndHeaders")]
        private RenderFragment _topLeftHeader;

        [C1DependencyProperty(OnChangedCallback = "UpdateContentAndHeaders")]
        private RenderFragment _topHeader;

        [C1DependencyProperty(OnChangedCallback = "UpdateContentAndHeaders")]
        private RenderFragment _leftHeader;

        internal ElementReference ScrollableReference { get; set; }

        private ElementReference ContentReference { get; set; }

        private ElementReference TopHeaderReference { get; set; }

        private ElementReference LeftHeaderReference { get; set; }

        private ElementReference TopLeftHeaderReference { get; set; }

        internal ElementReference HiddenTexBoxReference { get; set; }

        private C1ScrollViewerReference ComponentReference { get; set; }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        protected async override Task InitializeAsync()
        {
            // The wrapper is kept in a property so the object behind the DotNetObjectReference
            // below stays reachable from this control for as long as script may call it.
            ComponentReference = new C1ScrollViewerReference(this);
            // The element references are filled by the captures in BuildRenderTree, so they hold
            // default values until a render has run. A header whose fragment is null is never
            // rendered, and its reference stays default. JSOnScroll and the key list are read only
            // here.
            var task = Js.InvokeVoidAsync("C1ScrollViewer.init", ScrollableReference, ContentReference,
                TopHeaderReference, LeftHeaderReference, TopLeftHeaderReference, HiddenTexBoxReference, JSOnScroll, PreventDefaultBehaviorKeysList,
                DotNetObjectReference.Create(this.ComponentReference)).AsTask();
            // The viewport is read while init runs. This method completes when both have finished,
            // and a failure in either is thrown from here.
            await Task.WhenAll(UpdateViewportAsync(), task);
        }

        /// <summary>
        /// Gets the horizontal distance between the edge of the 
        /// content and the left edge of the viewport.
        /// </summary>
        /// <value>
        /// The horizontal distance, represented as device independent units (1/96 inch) unit, from the edge of the 
        /// content to the left edge of the viewport.
        /// </value>
        public double HorizontalOffset => _currentView.HorizontalOffset;

        /// <summary>
        /// Gets the vertical distance between the edge of the 
        /// content and the top edge of the viewport.
        /// </summary>
        /// <value>
        /// The vertical distance from the edge of the Content 
        /// to the top edge of the viewport.
        /// </value>
        public double VerticalOffset => _currentView.VerticalOffset;

        /// <summary>
        ///  Gets the height of the viewport.
        /// </summary>
        public double ViewportHeight { get; private set; }

        /// <summary>
        /// Gets the width of the viewport for the current <see cref="C1ScrollViewer"/>.
        /// </summary>
        public double ViewportWidth { get; private set; }

        /// <summary>
        /// Occurs when view has been changed (offset or zoom-factor).
        /// </summary>
        [Parameter] public Action<C1ScrollViewerViewChangedEventArgs> ViewportChanged { get; set; }
        /// <summary>
        /// Occurs when size of the scroll-viewer changed (not content - viewport).
        /// </summary>
        [Parameter] public Action<C1ScrollViewerSizeChangedEventArgs> SizeChanged { get; set; }

        /// <summary>
        /// Whether component is running on the server-side
        /// </summary>
        public bool IsInServer => !(Js is IJSInProcessRuntime);

        /// <summary>
        /// A parameter the callback of the 'keydown' event.
        /// </summary>
        [Parameter]
        public Action<KeyboardEventArgs> KeyDown { get; set; }

        /// <summary>
        /// A parameter the callback of the 'keyup' event.
        /// </summary>
        [Parameter]
        public Action<KeyboardEventArgs> KeyUp { get; set; }

        /// <summary>
        /// A parameter the callback of the 'input' event.
        /// </summary>
        [Parameter]
        public Action<ChangeEventArgs> Input { get; set; }

        /// <summary>
        /// This is passed to the script only at init, so setting it later has no effect through
        /// this class.
        /// </summary>
        internal string JSOnScroll { get; set; }


        /// <summary>
        /// Scrolls the content of a <see cref="C1ScrollViewer"/> to a specified horizontal and vertical position.
        /// </summary>
        /// <param name="horizontalOffset">
        /// The position that you want to scroll horizontally.
        /// </param>
        /// <param name="verticalOffset">
        /// The position that you want to scroll vertically.
        /// </param>
        public void ChangeView(double? horizontalOffset, double? verticalOffset)
        {
            // The task is not awaited, so this returns before the script has scrolled.
            // HorizontalOffset and VerticalOffset keep their old values until the scroll callback
            // arrives.
            ChangeViewAsync(horizontalOffset, verticalOffset);
        }

        /// <summary>
        /// Scrolls the content of a <see cref="C1ScrollViewer"/> to a specified horizontal and vertical position async.
        /// </summary>
        /// <param name="horizontalOffset">
        /// The position that you want to scroll horizontally.
        /// </param>
        /// <param name="verticalOffset">
        /// The position that you want to scroll vertically.
        /// </param>
        public async Task ChangeViewAsync(double? horizontalOffset, double? verticalOffset)
        {
            // Before initialization the request is dropped, not queued.
            if (IsInitialized)
            {
                // A null offset is passed through to the script unchanged.
                await Js.InvokeAsync<object>("C1ScrollViewer.setScroll", ScrollableReference, horizontalOffset, verticalOffset);
            }
        }

        /// <summary>
        /// Scrolls the content of a <see cref="C1ScrollViewer"/> such that the specified <see cref="C1Rect"/> is within view.
        /// </summary>
        /// <param name="rect">
        /// The rectangle to bring into view (in unscaled units).
        /// </param>
        internal async Task ScrollIntoViewAsync(C1Rect rect)
        {
            // Zoom is fixed at 1, so the divisions leave the viewport size and offsets as they
            // are.
            var zoom = 1;
            var vpWidth = ViewportWidth / zoom;
            var vpHeigth = ViewportHeight / zoom;
            var horzOffset = HorizontalOffset / zoom;
            var vertOffset = VerticalOffset / zoom;

            // The bounds are the offset that just shows the right edge and the offset that puts
            // the left edge at the viewport's left. For a rect with Left 500 and Right 600 in a
            // viewport 400 wide, they are 200 and 500; a current offset of 0 becomes 200, while
            // 300 stays.
            double newHorzOffset = MathEx.Between(rect.Right - vpWidth, rect.Left, horzOffset);
            // The same rule applies vertically, using Top, Bottom and the viewport height.
            double newVertOffset = MathEx.Between(rect.Bottom - vpHeigth, rect.Top, vertOffset);

            await ChangeViewAsync(newHorzOffset, newVertOffset);
        }

        /// <summary>
        /// Focuses text box.
        /// </summary>
        public async override Task<bool> FocusAsync()
        {
            // This waits for initialization so the hidden input's reference has been captured
            // before focusing it.
            await AwaitInitialized();
            return await FocusAsync(Js, HiddenTexBoxReference, true, true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "c1ScrollViewer" + (String.IsNullOrWhiteSpace(Class) ? "" : " " + Class));
            // Auto, the default, writes no overflow-y entry and leaves whatever value Style
            // already holds.
            if (VerticalScrollBarVisibility == ScrollBarVisibility.Visible)
            {
                Style["overflow-y"] = "scroll";
            }
            else if (VerticalScrollBarVisibility == ScrollBarVisibility.Hidden)
            {
                Style["overflow-y"] = "hidden";
            }
            if (HorizontalScrollBarVisibility == ScrollBarVisibility.Visible)
            {
                Style["overflow-x"] = "scroll";
            }
            else if (HorizontalScrollBarVisibility == ScrollBarVisibility.Hidden)
            {
                Style["overflow-x"] = "hidden";
            }
            builder.AddAttribute(2, "style", Style);
            // InitializeModel sets -1, which under HTML makes the div focusable by script but
            // leaves it out of the Tab order.
            if (TabIndex != null)
            {
                builder.AddAttribute(3, "tabindex", TabIndex.Value.ToString());
            }
            // Sequence numbers must stay fixed literals per call site for Blazor's diffing; gaps
            // between them are allowed.
            builder.AddElementReferenceCapture(5, (r) => ScrollableReference = r);
            builder.OpenElement(6, "div");
            // The input sits in a fixed, zero-size wrapper with hidden overflow. It can take focus
            // and keystrokes without being seen, and it neither scrolls with the content nor adds
            // to the content's extent.
            builder.AddAttribute(7, "style", new C1Style
            {
                Position = C1StylePosition.Fixed,
                Width = 0,
                Height = 0,
                ["overflow"] = "hidden"
            });
            builder.OpenElement(8, "input");
            // inputmode none asks touch devices not to open an on-screen keyboard when the input
            // gets focus.
            builder.AddAttribute(9, "inputmode", "none");
            builder.AddElementReferenceCapture(10, (c) => HiddenTexBoxReference = c);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(15, "div"); // <-------------- Scroll content's parent
            // This is a 2x2 grid: row 1 and column 1 size to the headers' content, and the content
            // goes in cell (2,2), so the headers line up with it.
            builder.AddAttribute(16, "style", new C1Style
            {
                MinWidth = C1StyleLength.FitParent,
                Display = C1StyleDisplay.InlineGrid,
                GridTemplateRows = "max-content auto",
                GridTemplateColumns = "max-content auto"
            });
            builder.OpenElement(20, "div"); // <-------------------- Div wrapper around ContentReference
            builder.AddAttribute(21, "style", new C1Style
            {
                GridColumn = 2,
                GridRow = 2
            });
            builder.AddElementReferenceCapture(22, (r) => ContentReference = r);
            builder.AddContent(23, ChildContent); // ************* ScrollContent (ChildContent)
            builder.CloseElement();
            // Row and column headers share one level. The corner gets z + 1 so it stays on top
            // where both sticky headers pass beneath it.
            var z = 10; // higher than l/r scrollbar
            // The top header is pinned to the top edge while the content scrolls beneath it, and
            // is rendered only when a fragment is set.
            if (TopHeader != null)
            {
                builder.OpenElement(30, "div");
                // The -webkit-sticky value is given before Sticky. In CSS the later value a
                // browser understands wins, so older engines fall back to the prefixed one.
                builder.AddAttribute(31, "style", new C1Style
                {
                    AllowRepeatedAttributes = true,
                    ["position"] = "-webkit-sticky",
                    Position = C1StylePosition.Sticky,
                    Top = 0,
                    Display = C1StyleDisplay.InlineBlock,
                    ZIndex = z,
                    GridColumn = 2,
                    GridRow = 1
                });
                builder.AddElementReferenceCapture(32, (r) => TopHeaderReference = r);
                builder.AddContent(33, TopHeader);
                builder.CloseElement();
            }
            // The left header is pinned to the left edge, beside the content in column 1, row 2.
            if (LeftHeader != null)
            {
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "style", new C1Style
                {
                    AllowRepeatedAttributes = true,
                    ["position"] = "-webkit-sticky",
                    Position = C1StylePosition.Sticky,
                    Left = 0,
                    ZIndex = z,
                    GridColumn = 1,
                    GridRow = 2
                });
                builder.AddElementReferenceCapture(42, (r) => LeftHeaderReference = r);
                builder.AddContent(43, LeftHeader);
                builder.CloseElement();
            } 
            // The corner cell is pinned to both edges, so it stays put when scrolling in either
            // direction.
            if (TopLeftHeader != null)
            {
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "style", new C1Style
                {
                    AllowRepeatedAttributes = true,
                    ["position"] = "-webkit-sticky",
                    Position = C1StylePosition.Sticky,
                    Top = 0,
                    Left = 0,
                    ZIndex = z + 1,
                    GridColumn = 1,
                    GridRow = 1
                });
                builder.AddElementReferenceCapture(52, (r) => TopLeftHeaderReference = r);
                builder.AddContent(53, TopLeftHeader);
                builder.CloseElement();
            }
            builder.CloseElement(); // <-------------- Scroll content's parent
            builder.CloseElement(); // <--------- Main body
        }

        private void DisconnectContentAndHeaders()
        {
        }

        private void UpdateContentAndHeaders()
        {
        }

        private void UpdateZoomFactor()
        {
        }

        private void UpdateZoomMode()
        {
        }

        /// <summary>
        /// Both views start at zero offset with zoom 1, until the first viewport read replaces
        /// _currentView.
        /// </summary>
        private C1ScrollViewerView _currentView = new C1ScrollViewerView(0, 0, 1);
        private C1ScrollViewerView _lastNotifiedView = new C1ScrollViewerView(0, 0, 1);

        [C1DependencyProperty]
        private ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;

        [C1DependencyProperty]
        private ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;

        private void InitializeModel()
        {
            TabIndex = -1;
        }

        private void OnScroll(C1ScrollViewerView view, C1Size viewportSize)
        {
            // Script callbacks can still arrive after disposal; they are ignored then.
            if (IsDisposed)
            {
                return;
            }

            // This is a value comparison through C1ScrollViewerView's ==, so ViewportChanged fires
            // only when an offset or the zoom actually changes. The event args carry nothing;
            // handlers read HorizontalOffset and VerticalOffset.
            if (_currentView != view)
            {
                _currentView = view;
                ViewportChanged?.Invoke(new C1ScrollViewerViewChangedEventArgs());
            }

            // Size is checked separately from the view, so one callback can raise ViewportChanged
            // and then SizeChanged. The comparison is exact, so any fractional change counts.
            if (viewportSize.Width != ViewportWidth || viewportSize.Height != ViewportHeight)
            {
                ViewportWidth = viewportSize.Width;
                ViewportHeight = viewportSize.Height;
                SizeChanged?.Invoke(new C1ScrollViewerSizeChangedEventArgs());
            }
        }

        private async Task UpdateViewportAsync()
        {
            var result = await Js.InvokeAsync<double[]>("C1ScrollViewer.getViewport", ScrollableReference); //<----- x, y, width, height
            // This throws if the script returns fewer than four values. Zoom is always 1 here.
            OnScroll(new C1ScrollViewerView(result[0], result[1], 1), new C1Size(result[2], result[3]));
        }

        private void OnKeyDownAsync(KeyboardEventArgs key)
        {
            if (IsDisposed)
            {
                return;
            }

            // Handlers run synchronously despite the Async names.
            KeyDown?.Invoke(key);
        }

        private void OnKeyUpAsync(KeyboardEventArgs key)
        {
            if (IsDisposed)
            {
                return;
            }

            KeyUp?.Invoke(key);
        }

        private void OnInputAsync(ChangeEventArgs key)
        {
            if (IsDisposed)
            {
                return;
            }

            Input?.Invoke(key);
        }

        /// <summary>
        /// The list is sent to the script once at init; changing the array afterwards does not
        /// reach the script through this class.
        /// </summary>
        internal string[] PreventDefaultBehaviorKeysList { get; set; } = {"Tab", "PageUp", "PageDown"};

        /// <summary>
        /// Reference that keeps a circular reference to the current control.
        /// Used to prevent GC from collecting the .net control while it is exposed to the JS-side.
        /// </summary>
        public class C1ScrollViewerReference
        {
            /// <summary>
            /// This is a strong reference, so while script holds the DotNetObjectReference to this
            /// wrapper, the viewer is kept alive too.
            /// </summary>
            private C1ScrollViewer ScrollViewer;

            internal C1ScrollViewerReference(C1ScrollViewer scrollViewer)
            {
                ScrollViewer = scrollViewer;
            }

            /// <summary>
            /// Called by scroll viewer JS when it is ready.
            /// </summary>
            [JSInvokable]
            public void OnScrollViewerScroll(double x, double y, double width, double height) =>
                ScrollViewer.OnScroll(new C1ScrollViewerView(x, y, 1), new C1Size(width, height));

            [JSInvokable]
            public void OnScrollViewerKeyDownAsync(string key, string code, float location, bool repeat, bool ctrlKey,
                bool shiftKey, bool altKey, bool metaKey)
            {
                // Code falls back to Key when the script sends null. Location arrives as a float
                // and is stored as given.
                var eventArgs = new KeyboardEventArgs
                {
                    Key = key, Code = code ?? key, Location = location, Repeat = repeat, CtrlKey = ctrlKey,
                    ShiftKey = shiftKey, AltKey = altKey, MetaKey = metaKey
                };
                ScrollViewer.OnKeyDownAsync(eventArgs);
            }

            [JSInvokable]
            public void OnScrollViewerKeyUpAsync(string key, string code, float location, bool repeat, bool ctrlKey,
                bool shiftKey, bool altKey, bool metaKey)
            {
                var eventArgs = new KeyboardEventArgs
                {
                    Key = key, Code = code ?? key, Location = location, Repeat = repeat, CtrlKey = ctrlKey,
                    ShiftKey = shiftKey, AltKey = altKey, MetaKey = metaKey
                };
                ScrollViewer.OnKeyUpAsync(eventArgs);
            }

            [JSInvokable]
            public void OnScrollViewerInputAsync(string data)
            {
                // The input text is passed on as a string; Value is null when the script sends
                // none.
                ScrollViewer.OnInputAsync(new ChangeEventArgs {Value = data});
            }
        }
    }

    /// <summary>
    /// Provides information about <see cref="C1ScrollViewer.ViewportChanged"/> event.
    /// </summary>
    public class C1ScrollViewerViewChangingEventArgs : EventArgs
    {
        internal C1ScrollViewerViewChangingEventArgs(C1ScrollViewerView nextView)
        {
            NextView = nextView;
        }

        /// <summary>
        /// Next view that will be applied.
        /// </summary>
        public C1ScrollViewerView NextView { get; private set; }
    }
    /// <summary>
    /// Provides information about <see cref="C1ScrollViewer.ViewportChanged"/> event.
    /// </summary>
    public class C1ScrollViewerViewChangedEventArgs : EventArgs
    {
        internal C1ScrollViewerViewChangedEventArgs()
        {
        }
    }
    /// <summary>
    /// Provides information about <see cref="C1ScrollViewer.SizeChanged"/> event.
    /// </summary>
    public class C1ScrollViewerSizeChangedEventArgs : EventArgs
    {
        internal C1ScrollViewerSizeChangedEventArgs()
        {
        }
    }

    /// <summary>
    /// Contains viewport position and zoom applied to it.
    /// </summary>
    public class C1ScrollViewerView
    {
        internal C1ScrollViewerView(double horizontalOffset, double verticalOffset, double zoomFactor)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomFactor = zoomFactor;
        }

        /// <summary>
        /// The value of this property indicates the horizontal distance between
        /// the edge of the content and the left edge of the viewport.
        /// </summary>
        public double HorizontalOffset { get; private set; }
        /// <summary>
        /// The value of this property indicates the vertical distance between
        /// the edge of the content and the top edge of the viewport.
        /// </summary>
        public double VerticalOffset { get; private set; }
        /// <summary>
        /// Zoom, applied on top of HorizontalOffset and VerticalOffset.
        /// </summary>
        public double ZoomFactor { get; private set; }

        /// <summary>
        /// Checks whether two <see cref="C1ScrollViewerView"/> are the same.
        /// </summary>
        public static bool operator ==(C1ScrollViewerView view1, C1ScrollViewerView view2)
        {
            // Two nulls are equal; a null and a non-null view are not. Equals returns false for a
            // null right-hand side.
            if (view1 is null)
            {
                return view2 is null;
            }
            return view1.Equals(view2);
        }
        /// <summary>
        /// Checks whether two <see cref="C1ScrollViewerView"/> are different.
        /// </summary>
        public static bool operator !=(C1ScrollViewerView view1, C1ScrollViewerView view2) => !(view1 == view2);
        /// <summary>
        /// See overriden method.
        /// </summary>
        public override int GetHashCode() => HorizontalOffset.GetHashCode() ^ VerticalOffset.GetHashCode() ^ ZoomFactor.GetHashCode();
        /// <summary>
        /// See overriden method.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is C1ScrollViewerView)) return false;
            var view = (C1ScrollViewerView)obj;
            // Offsets and zoom are compared exactly, so a sub-pixel difference counts as a new
            // view.
            return HorizontalOffset == view.HorizontalOffset && VerticalOffset == view.VerticalOffset && ZoomFactor == view.ZoomFactor;
        }
    }
}
