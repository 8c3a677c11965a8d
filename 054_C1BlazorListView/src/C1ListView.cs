/*
 * A Blazor list component that shows a source collection as rows in a virtualizing stack panel
 * inside a scroll viewer, and tracks row selection through a C1RangeSelectionManager. Setting
 * ItemsSource wraps the source in DataCollection and builds Items, a flat indexed view in which
 * each group, when grouping exists, adds a header row in front of its own items. Every row index
 * used for styling, content, selection and scrolling refers to Items. The panel, captured by
 * reference during rendering and given this view through its ListView property, can obtain per-row
 * content and style from GetItemContent and PrepareItemStyle. Taps, checkbox clicks and keys feed
 * the selection manager, whose changes are forwarded to SelectionChanged, and most property
 * changes call Refresh to invalidate the panel.
 */
using C1.Blazor.Core;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace C1.Blazor.ListView
{
    public class C1ListView<T> : C1View, IDependencyObject
    {
        #region DependencyProperties

        /// <summary>
        /// A change rebuilds DataCollection and Items and resubscribes to change notifications; the
        /// changing callback passed here has an empty body.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<C1ListView<T>, IEnumerable>(nameof(ItemsSource), null, (listView, o, n) => listView.OnItemsSourceChanging(o, n), (s, o, n) => s.OnItemsSourceChanged(o, n));

        /// <summary>
        /// A change copies the mode into the selection manager and clears the current selection, so
        /// switching modes always starts from nothing selected.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<C1ListView<T>, C1SelectionMode>(nameof(SelectionMode), C1SelectionMode.Single, null, (listView, o, n) => listView.OnSelectionModeChanged());

        /// <summary>
        /// This and the color properties below only invalidate the panel when changed; no data or
        /// selection is rebuilt.
        /// </summary>
        public static readonly DependencyProperty SeparatorWidthProperty =
            DependencyPropertyEx.Register<C1ListView<T>, double>(nameof(SeparatorWidth), 1, null, (listView, o, n) => listView.Refresh());

        public static readonly DependencyProperty ScrollBarVisibilityProperty =
            DependencyPropertyEx.Register<C1ListView<T>, ScrollBarVisibility>(nameof(ScrollBarVisibility), ScrollBarVisibility.Auto, null, (listView, o, n) => listView.Refresh());

        public static readonly DependencyProperty ItemBackgroundColorProperty =
            DependencyPropertyEx.Register<C1ListView<T>, C1Color>(nameof(ItemBackgroundColor), ColorEx.Default, null, (listView, o, n) => listView.Refresh());

        public static readonly DependencyProperty ItemTextColorProperty =
            DependencyPropertyEx.Register<C1ListView<T>, C1Color>(nameof(ItemTextColor), ColorEx.Default, null, (listView, o, n) => listView.Refresh());

        public static readonly DependencyProperty AlternatingItemBackgroundColorProperty =
            DependencyPropertyEx.Register<C1ListView<T>, C1Color>(nameof(AlternatingItemBackgroundColor), ColorEx.Default, null, (listView, o, n) => listView.Refresh());

        public static readonly DependencyProperty AlternatingItemTextColorProperty =
            DependencyPropertyEx.Register<C1ListView<T>, C1Color>(nameof(AlternatingItemTextColor), ColorEx.Default, null, (listView, o, n) => listView.Refresh());

        public static readonly DependencyProperty GroupBackgroundColorProperty =
            DependencyPropertyEx.Register<C1ListView<T>, C1Color>(nameof(GroupBackgroundColor), ColorEx.Default, null, (listView, o, n) => listView.Refresh());

        public static readonly DependencyProperty GroupTextColorProperty =
            DependencyPropertyEx.Register<C1ListView<T>, C1Color>(nameof(GroupTextColor), ColorEx.Default, null, (listView, o, n) => listView.Refresh());

        /// <summary>
        /// The default C1Style is created once, when the static field is initialized, from the
        /// application theme's selection brushes at that time.
        /// </summary>
        public static readonly DependencyProperty SelectionStyleProperty =
            DependencyPropertyEx.Register<C1ListView<T>, C1Style>(nameof(SelectionStyle), 
                new C1Style() 
                { 
                    BackgroundColor = ThemeEx.ApplicationTheme.SelectionBackgroundBrush, 
                    Color = ThemeEx.ApplicationTheme.SelectionForegroundBrush 
                }, 
                null, (listView, o, n) => listView.Refresh());

        /// <summary>
        /// A change walks the new set and sends each index to the selection manager, see
        /// OnSelectionChanged.
        /// </summary>
        public static readonly DependencyProperty SelectionProperty =
            DependencyPropertyEx.Register<C1ListView<T>, C1OrderedSet>(nameof(Selection), null, null, (listView, o, n) => listView.OnSelectionChanged());

        public static readonly DependencyProperty ShowCheckboxesProperty =
            DependencyPropertyEx.Register<C1ListView<T>, bool>(nameof(ShowCheckboxes), false, null, (listView, o, n) => listView.Refresh());

        #endregion DependencyProperties

        #region Parameters

        /// <summary>
        /// Each non-group row is cast to T before this template is applied, so the source items
        /// must be of type T when it is set.
        /// </summary>
        [Parameter]
        public RenderFragment<T> ItemTemplate { get; set; }

        /// <summary>
        /// Raised from PrepareItemStyle after the row colors are set and before the selection style
        /// is merged, so handlers can change the style but selection still wins.
        /// </summary>
        [Parameter]
        public EventHandler<ListViewItemStyleEventArgs> LoadingItem { get; set; }

        /// <summary>
        /// Read only by the default item template; a null value is passed on as an empty string.
        /// </summary>
        [Parameter]
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// Used for group header rows in Items; without it the default template renders the group's
        /// key in bold.
        /// </summary>
        [Parameter]
        public RenderFragment<IDataCollectionGroup<Object, Object>> GroupTemplate { get; set; }

        [Parameter]
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        [Parameter]
        public C1SelectionMode SelectionMode
        {
            get => (C1SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        [Parameter]
        public double SeparatorWidth
        {
            get => (double)GetValue(SeparatorWidthProperty);
            set => SetValue(SeparatorWidthProperty, value);
        }

        [Parameter]
        public ScrollBarVisibility ScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty);
            set => SetValue(ScrollBarVisibilityProperty, value);
        }

        /// <summary>
        /// Only its Height is read here, through ItemHeight.
        /// </summary>
        [Parameter]
        public C1Style ItemStyle { get; set; }

        [Parameter]
        public C1Color ItemBackgroundColor
        {
            get => (C1Color)GetValue(ItemBackgroundColorProperty);
            set => SetValue(ItemBackgroundColorProperty, value);
        }

        [Parameter]
        public C1Color ItemTextColor
        {
            get => (C1Color)GetValue(ItemTextColorProperty);
            set => SetValue(ItemTextColorProperty, value);
        }

        [Parameter]
        public C1Color AlternatingItemBackgroundColor
        {
            get => (C1Color)GetValue(AlternatingItemBackgroundColorProperty);
            set => SetValue(AlternatingItemBackgroundColorProperty, value);
        }

        [Parameter]
        public C1Color AlternatingItemTextColor
        {
            get => (C1Color)GetValue(AlternatingItemTextColorProperty);
            set => SetValue(AlternatingItemTextColorProperty, value);
        }

        [Parameter]
        public C1Color GroupBackgroundColor
        {
            get => (C1Color)GetValue(GroupBackgroundColorProperty);
            set => SetValue(GroupBackgroundColorProperty, value);
        }

        [Parameter]
        public C1Color GroupTextColor
        {
            get => (C1Color)GetValue(GroupTextColorProperty);
            set => SetValue(GroupTextColorProperty, value);
        }

        [Parameter]
        public C1Style SelectionStyle
        {
            get => (C1Style)GetValue(SelectionStyleProperty);
            set => SetValue(SelectionStyleProperty, value);
        }

        [Parameter]
        public C1OrderedSet Selection
        {
            get => (C1OrderedSet)GetValue(SelectionProperty);
            set => SetValue(SelectionProperty, value);
        }

        internal C1RangeSelectionManager SelectionManager => _selectionManager;

        [Parameter]
        public bool ShowCheckboxes
        {
            get => (bool)GetValue(ShowCheckboxesProperty);
            set => SetValue(ShowCheckboxesProperty, value);
        }


        /// <summary>
        /// Invoked with the manager's SelectedItems after every selection change; the returned task
        /// is not awaited.
        /// </summary>
        [Parameter]
        public EventCallback<IEnumerable<int>> SelectionChanged { get; set; }

        [Parameter]
        public EventHandler<ListViewInputEventArgs> ItemTapped { get; set; }

        [Parameter]
        public EventHandler<ListViewInputEventArgs> ItemDoubleTapped { get; set; }

        protected virtual void OnItemTapped(ListViewInputEventArgs e)
        {
            ItemTapped?.Invoke(this, e);
        }

        protected virtual void OnItemDoubleTapped(ListViewInputEventArgs e)
        {
            ItemDoubleTapped?.Invoke(this, e);
        }

        protected virtual void OnLoadingItem(ListViewItemStyleEventArgs e)
        {
            LoadingItem?.Invoke(this, e);
        }


        #endregion Parameters

        #region Properties

        /// <summary>
        /// The source as a data collection: used as is when it already implements
        /// IDataCollection&lt;Object&gt;, otherwise wrapped in a new C1DataCollection.
        /// </summary>
        public IDataCollection<Object> DataCollection { get; private set; }

        /// <summary>
        /// The flat row list actually shown; equals DataCollection when there are no group
        /// descriptions.
        /// </summary>
        public IDataCollection<Object> Items { get; private set; }

        /// <summary>
        /// Counts as server-side while the scroll viewer has not been captured yet.
        /// </summary>
        internal bool IsInServer => ScrollViewer?.IsInServer ?? true;

        #endregion Properties

        #region Fields

        private C1RangeSelectionManager _selectionManager;

        /// <summary>
        /// Index in Items of the keyboard cursor; -1 means no cursor, so the first ArrowDown moves
        /// it to 0.
        /// </summary>
        private int CursorItem { get; set; } = -1;

        private ListViewVirtualStackPanel<T> Panel { get; set; }

        private C1ScrollViewer ScrollViewer { get; set; }

        private RenderFragment<Object> DefaultItemTemplate { get; set; }

        private RenderFragment<IDataCollectionGroup<Object, Object>> DefaultGroupTemplate { get; set; }

        #endregion Fields

        #region Utils

        private void SetValue(DependencyProperty dp, object value) => dp.SetValue(this, value, true);

        private object GetValue(DependencyProperty dp) => dp.GetValue(this);

        /// <summary>
        /// Does nothing until the scroll viewer has been captured by the first render; passing null
        /// keeps the horizontal offset.
        /// </summary>
        public Task ChangeViewAsync(double verticalOffset)
        {
            if (ScrollViewer == null)
                return Task.CompletedTask;
            return ScrollViewer.ChangeViewAsync(horizontalOffset: null, verticalOffset: verticalOffset);
        }

        /// <summary>
        /// Waits for initialization because ScrollViewer is only set once the component has
        /// rendered.
        /// </summary>
        public async override Task<bool> FocusAsync()
        {
            await AwaitInitialized();
            return await ScrollViewer.FocusAsync();
        }

        /// <summary>
        /// Passes the inverse of the row's current state, so calling it on a selected row asks for
        /// deselection.
        /// </summary>
        public void Select(int index)
        {
            _selectionManager.HandleSelectionChange(index, !IsItemSelected(index), false, false);
        }

        /// <summary>
        /// A pixel Height on ItemStyle is used directly, e.g. 32px gives 32; any other kind or
        /// unit, or no height, gives 40. Scrolling and paging assume every row, group headers
        /// included, has this height.
        /// </summary>
        public double ItemHeight
        {
            get
            {
                if (ItemStyle?.Height is C1StyleLength h &&
                    h.Kind == C1StyleLengthKind.Length &&
                    h.Unit == C1StyleLengthUnit.PX)
                    return h.Value;
                else
                    return 40;
            }
        }


        public double ViewportHeight => ScrollViewer?.ViewportHeight ?? 0;

        #endregion Utils

        #region Initialization

        public C1ListView()
        {
            // Reads the DisplayMemberPath property from the item as a string; a null item or a
            // null result renders empty text.
            DefaultItemTemplate = item => builder => builder.AddContent(0, (item == null ? null : ObjectEx.GetPropertyValue<string>(item, DisplayMemberPath ?? "", new DefaultValueConverter(), null, null)) ?? "");

            DefaultGroupTemplate = group => builder =>
            {
                builder.OpenElement(0, "span");
                builder.AddAttribute(1, "style", "font-weight:bold");
                builder.AddContent(2, group.Group?.ToString() ?? "");
                builder.CloseElement();
            };
            // The manager's event is subscribed before Selection is assigned, so selection changes
            // from here on reach SelectionChanged.
            _selectionManager = new C1RangeSelectionManager();
            _selectionManager.SelectionChanged += _selectionManager_SelectionChanged;
            Selection = new C1OrderedSet();
        }

        /// <summary>
        /// Pushes the first viewport to the panel; it has an effect only once both the panel and
        /// scroll viewer references exist.
        /// </summary>
        protected override Task InitializeAsync()
        {
            UpdatePanelViewport();
            return Task.CompletedTask;
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            LicenseManager.Validate();
        }

        #endregion Initialization

        #region Rendering

        /// <summary>
        /// Renders a scroll viewer holding one virtual stack panel; size and scroll changes
        /// recompute the panel viewport, and the reference captures store ScrollViewer and Panel
        /// after rendering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<C1ScrollViewer>(0);
            builder.AddAttribute(1, "Class", GetCssClass());
            builder.AddAttribute(2, "Style", Style);
            builder.AddAttribute(3, "VerticalScrollBarVisibility", ScrollBarVisibility);
            builder.AddAttribute(4, "SizeChanged", new Action<C1ScrollViewerSizeChangedEventArgs>(e => UpdatePanelViewport()));
            builder.AddAttribute(5, "ViewportChanged", new Action<C1ScrollViewerViewChangedEventArgs>(e => UpdatePanelViewport()));
            builder.AddAttribute(6, "KeyDown", new Action<KeyboardEventArgs>(OnKeyDown));
            builder.AddAttribute(6, "KeyUp", new Action<KeyboardEventArgs>(OnKeyUp));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)((builder2) =>
            {
                builder2.OpenComponent(8, typeof(ListViewVirtualStackPanel<T>));
                builder2.AddComponentReferenceCapture(9, r => UpdatePanel(r as ListViewVirtualStackPanel<T>));
                builder2.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(10, r => ScrollViewer = r as C1ScrollViewer);
            builder.CloseComponent();

            builder.OpenComponent<RenderSynchronizer>(20);
            builder.CloseComponent();
        }

        private string GetCssClass()
        {
            var result = "c1view";
            if (!string.IsNullOrEmpty(Class))
                result += " " + Class;
            return result;
        }

        /// <summary>
        /// Clears the old panel's back-reference before attaching the new one, so only the current
        /// panel points at this view.
        /// </summary>
        private void UpdatePanel(ListViewVirtualStackPanel<T> panel)
        {
            if (Panel != null)
                Panel.ListView = null;

            Panel = panel;

            if (Panel != null)
                Panel.ListView = this;
        }

        #endregion Rendering

        #region Event Handlers

        private void OnItemsSourceChanging(IEnumerable o, IEnumerable n)
        {
        }

        /// <summary>
        /// Unsubscribing the old Items first stops change events from an abandoned collection from
        /// shifting the current selection.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (Items != null)
                Items.CollectionChanged -= OnCollectionChanged;

            this.DataCollection = newSource as IDataCollection<Object> ?? new C1DataCollection<Object>(newSource);

            if (this.DataCollection.GetGroupDescriptions().Count > 0)
            {
                // Each top-level group becomes a sequence of the group object itself, as a header
                // row, followed by the group's own items. For groups A with a1, a2 and B with b1
                // the lambda yields A, a1, a2 then B, b1, five rows in all.
                Items = new C1SelectManyDataCollection<Object, Object>(
                    this.DataCollection,
                    (index, item) =>
                    {
                        var group = item as IDataCollectionGroup<object, object>;
                        var items = new C1SequenceDataCollection<object>(null);
                        items.Collections.Add(new C1WrapDataCollection<IDataCollectionGroup<object, object>>(new[] { group }));
                        items.Collections.Add(group);
                        return items;
                    });
            }
            else
            {
                this.Items = this.DataCollection;
            }

            this.Items.CollectionChanged += OnCollectionChanged;

            Refresh();
        }

        /// <summary>
        /// Keeps selected indices aligned with Items: inserts shift them, removals shrink them, a
        /// reset clears them, and other actions leave the selection untouched before the panel is
        /// invalidated.
        /// </summary>
        private async void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    _selectionManager.Shift(e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    _selectionManager.Shrink(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    _selectionManager.ClearSelection();
                    break;
            }
            Refresh();
        }

        private void OnSelectionModeChanged()
        {
            _selectionManager.SelectionMode = SelectionMode;
            _selectionManager.ClearSelection();
            Refresh();
        }

        /// <summary>
        /// Each index in Selection is sent with the inverse of its current state, so an index that
        /// is already selected is asked to be deselected.
        /// </summary>
        private void OnSelectionChanged()
        {
            foreach(var index in Selection)
            {
                _selectionManager.HandleSelectionChange(index, !IsItemSelected(index), false, false);
            }
        }

        #endregion Event Handlers

        #region Internal

        /// <summary>
        /// On the server the viewport is enlarged vertically by the larger of its height and 500
        /// px, so the panel gets rows beyond the visible area. Example: offset 1000 and height 300
        /// give top 750 and height 800.
        /// </summary>
        private void UpdatePanelViewport()
        {
            if (Panel != null && ScrollViewer != null)
            {
                var viewport = new C1Rect(ScrollViewer.HorizontalOffset, ScrollViewer.VerticalOffset, ScrollViewer.ViewportWidth, ScrollViewer.ViewportHeight);
                Panel.Viewport = IsInServer
                ? AugmentViewport(viewport, 0, Math.Max(ScrollViewer.ViewportHeight, 500))
                : viewport;
            }
        }

        /// <summary>
        /// Half of each enlargement goes above and half below, but the top is clamped at 0 while
        /// the height still grows by the full amount; offset 100 with augment 500 gives top 0 and
        /// height viewport plus 500.
        /// </summary>
        private static C1Rect AugmentViewport(C1Rect viewport, double augmentWidth, double augmentHeight)
        {
            var left = Math.Max(0, viewport.Left - augmentWidth / 2);
            var top = Math.Max(0, viewport.Top - augmentHeight / 2);
            var width = viewport.Width + augmentWidth;
            var height = viewport.Height + augmentHeight;
            return new C1Rect(left, top, width, height);
        }

        /// <summary>
        /// Set by a checkbox click so that the next OnItemTapped call returns early once and clears
        /// it, leaving the selection as the checkbox changed it.
        /// </summary>
        private bool isCheckboxClicked = false;

        /// <summary>
        /// A handler setting Cancel stops both the selection change and the cursor move; focus is
        /// taken in either case.
        /// </summary>
        internal void OnItemTapped(MouseEventArgs originalArgs, int index)
        {
            if (isCheckboxClicked)
            {
                isCheckboxClicked = false;
                return;
            }

            var e = new ListViewInputEventArgs(new GaldaZoEventArgs(originalArgs), new Range<int>(index, index));
            OnItemTapped(e);
            if (!e.Cancel)
            {
                _selectionManager.HandleSelectionChange(index, !IsItemSelected(index), originalArgs.CtrlKey, originalArgs.ShiftKey);
                CursorItem = index;
            }

            Focus();
        }

        /// <summary>
        /// Shift-clicks on the checkbox are ignored. In Extended or Single mode the row is toggled
        /// as with Ctrl held; in any other mode nothing happens and the flag stays clear, so the
        /// row's tap handling then runs normally.
        /// </summary>
        internal void OnCheckboxChanged(MouseEventArgs originalArgs, int index)
        {
            if (!originalArgs.ShiftKey)
            {
                if (SelectionMode == C1SelectionMode.Extended || SelectionMode == C1SelectionMode.Single)
                {
                    _selectionManager.HandleSelectionChange(index, !IsItemSelected(index), true, false);
                    isCheckboxClicked = true;
                    CursorItem = index;
                    Focus();
                }
            }
        }

        internal void OnItemDoubleTapped(MouseEventArgs originalArgs, int index)
        {
            var e = new ListViewInputEventArgs(new GaldaZoEventArgs(originalArgs), new Range<int>(index, index));
            OnItemDoubleTapped(e);
        }

        /// <summary>
        /// Starts the scroll without waiting for it to finish.
        /// </summary>
        public void ScrollIntoView(int index) => ScrollIntoViewAsync(index);

        /// <summary>
        /// Builds a rectangle from the uniform row height: index 5 with ItemHeight 40 gives top 200
        /// and height 40.
        /// </summary>
        public Task ScrollIntoViewAsync(int index)
        {
            if (ScrollViewer == null) 
                return Task.CompletedTask;
            Range<int> range = new Range<int>(index, index);
            var y = range.LowerBound * ItemHeight;
            var rect = new C1Rect(
                    0,
                    y,
                    0,
                    (range.UpperBound - range.LowerBound + 1) * ItemHeight);

            return ScrollViewer.ScrollIntoViewAsync(rect);
        }

        private bool IsItemSelected(int index)
        {
            return _selectionManager.SelectedItems.Contains(index);
        }

        /// <summary>
        /// Colors are chosen by row kind, then by parity of the Items index, so group header rows
        /// count in the alternation: with no groups, row 0 uses the item colors and row 3 the
        /// alternating ones.
        /// </summary>
        internal void PrepareItemStyle(int index, C1Style style)
        {
            if (Items[index] is IDataCollectionGroup<object, object>)
            {
                style.BackgroundColor = GroupBackgroundColor;
                style.Color = GroupTextColor;
            }
            else if (index % 2 == 0)
            {
                style.BackgroundColor = ItemBackgroundColor;
                style.Color = ItemTextColor;
            }
            else
            {
                style.BackgroundColor = AlternatingItemBackgroundColor;
                style.Color = AlternatingItemTextColor;
            }

            OnLoadingItem(new ListViewItemStyleEventArgs(new Range<int>(index, index), style));
            
            if(IsItemSelected(index))
            {
                style.Merge(SelectionStyle);
            }
        }

        /// <summary>
        /// Returns null for a null row. Group rows use GroupTemplate or the default; other rows use
        /// ItemTemplate, cast to T, or the DisplayMemberPath template.
        /// </summary>
        internal RenderFragment GetItemContent(int index)
        {
            var o = Items[index];
            if (o != null)
            {
                RenderFragment element = null;
                var groupCollection = o as IDataCollectionGroup<Object, Object>;
                if (groupCollection != null)
                {
                    element = (GroupTemplate ?? DefaultGroupTemplate)(groupCollection);
                }
                else
                {
                    element = ItemTemplate != null ? ItemTemplate((T)o) : DefaultItemTemplate(o);
                }
                if (ShowCheckboxes)
                {
                    return builder =>
                    {
                        builder.OpenElement(0, "div");
                        builder.OpenElement(1, "span");
                        builder.AddAttribute(2, "class", "list-view-checkbox-wrapper");
                        // The click handler is bound on the wrapper span and captures this row's
                        // index.
                        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => OnCheckboxChanged(e, index)));
                        builder.OpenElement(4, "input");
                        builder.AddAttribute(5, "type", "checkbox");
                        builder.AddAttribute(6, "class", "list-view-checkbox");
                        // The checked state reflects selection only at render time, so it follows
                        // selection changes only after the panel is invalidated.
                        builder.AddAttribute(7, "checked", IsItemSelected(index));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.OpenElement(8, "span");
                        builder.AddContent(9, element);
                        builder.CloseElement();
                        builder.CloseElement();
                    };
                }
                else
                    return element;
            }
            else
                return null;
        }

        #endregion Internal

        #region Public

        /// <summary>
        /// Does nothing before the panel reference has been captured.
        /// </summary>
        public void Refresh()
        {
            Panel?.Invalidate();
        }

        #endregion Public


        #region Methods

        protected virtual async void OnKeyUp(KeyboardEventArgs e)
        {
        }

        /// <summary>
        /// The page step is the number of whole rows that fit in the viewport: height 400 with
        /// ItemHeight 40 gives 10. Home and End reuse the Ctrl path to jump to the ends.
        /// </summary>
        protected virtual async void OnKeyDown(KeyboardEventArgs e)
        {
            string currentKey = KeyboardEx.GetKey(e);
            var shift = KeyboardEx.IsShiftPressed(e);
            var ctrl = KeyboardEx.IsCtrlPressed(e);
            var pageSizeInterval = (int)Math.Floor(ScrollViewer.ViewportHeight / ItemHeight);

            if (currentKey == "ArrowDown")
            {
                await Navigate(1, shift, ctrl);
            }
            else if (currentKey == "ArrowUp")
            {
                await Navigate(-1, shift, ctrl);
            }
            else if (currentKey == "Home")
            {
                await Navigate(-1, shift, true);
            }
            else if (currentKey == "End")
            {
                await Navigate(1, shift, true);
            }
            else if (currentKey == "PageUp")
            {
                await Navigate(-pageSizeInterval, shift, false);
            }
            else if (currentKey == "PageDown")
            {
                await Navigate(pageSizeInterval, shift, false);
            }

        }

        /// <summary>
        /// With Ctrl the step becomes the row count with the original sign, so with 50 rows a step
        /// of -1 becomes -50 and the target is bounded by MathEx.Between to 0 through Count-1.
        /// </summary>
        private async Task Navigate(int direction, bool shift, bool ctrl)
        {
            if (ctrl)
            {
                direction = Math.Sign(direction) * Items.Count;
            }

            int myIndex = CursorItem;
            // Shift in Extended mode grows the selection from one of its ends without moving
            // CursorItem: with selection 3, 4, 5 and cursor 3, ArrowDown targets 5 + 1 = 6. With
            // nothing selected the target stays at CursorItem.
            if (shift && SelectionMode == C1SelectionMode.Extended)
            {
                if (_selectionManager.SelectedItems != null && _selectionManager.SelectedItems.Count > 0)
                {
                    myIndex = MathEx.Between(0, Items.Count - 1, _selectionManager.SelectedItems.ElementAt(0) >= CursorItem ? _selectionManager.SelectedItems.Last() + direction : _selectionManager.SelectedItems.First() + direction, true);
                }
                _selectionManager.HandleSelectionChange(myIndex, !IsItemSelected(myIndex), ctrl, shift);
            }
            else
            {
                CursorItem = MathEx.Between(0, Items.Count - 1, CursorItem + direction, true);
                myIndex = CursorItem;
                _selectionManager.HandleSelectionChange(CursorItem, !IsItemSelected(CursorItem), ctrl, shift);
            }
            // The panel is invalidated before scrolling so the new selection is drawn, then the
            // target row is brought into view.
            Refresh();
            await ScrollIntoViewAsync(myIndex);
        }

        /// <summary>
        /// Forwards the manager's own SelectedItems collection to the SelectionChanged parameter
        /// without awaiting the callback.
        /// </summary>
        private void _selectionManager_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            var selection = _selectionManager.SelectedItems;
            SelectionChanged.InvokeAsync(selection);
        }


        #endregion
    }
}
