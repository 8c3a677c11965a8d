/*
 * Renders a grid column header cell as a Blazor component. The cell holds a flex row of numbered
 * outline buttons, the title span, an optional sort icon, an options container that can hold a
 * drop-down, and a trailing RenderSynchronizer. Each public parameter reads and writes a
 * registered DependencyProperty whose change callback reacts to edits. Most callbacks return early
 * until the first render sets IsUIInitialized. After that render, the options container's element
 * reference goes to a JavaScript initializer. Later changes to menu visibility or the open state
 * send both values again through a second JavaScript call.
 */
using C1.Blazor.GridControl.Core;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.ComponentModel.DataAnnotations;
using C1.Blazor.Core;
using C1.CodeGeneration;
using C1.Blazor.Menu;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using C1.Blazor.Input;
using C1.DataCollection;

namespace C1.Blazor.Grid
{
    [C1Control(CheckLicense = false)]
    [C1TemplatePart(Name = "OptionsDropDown", Type = typeof(C1DropDown))]
    public class GridColumnHeaderCell : C1View, IDependencyObject
    {
        #region Fields
        /// <summary>
        /// Reference to the options container div, captured in BuildRenderTree. It is only valid
        /// after the first render, so every JavaScript call that receives it runs in OnAfterRender
        /// or behind an initialization guard.
        /// </summary>
        ElementReference _optionsElemRef;

        /// <summary>
        /// Default padding on each side of the title, and the margin around the sort icon.
        /// </summary>
        private const double DEFAULT_SORT_PADDING = 4;

        #region Dependency Fields

        /// <summary>
        /// The attribute names the change callback, and the same callback is registered with the
        /// matching DependencyProperty further down.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateTitle))]
        private string _title = "";

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateTitle))]
        private C1Thickness _titlePadding = ThicknessEx.Create(DEFAULT_SORT_PADDING);

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateElementsPositions))]
        private C1HorizontalAlignment _titleAlignment = HorizontalAlignmentEx.Left;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSort))]
        private SortDirection? _sortState;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSort))]
        private bool _showSort = true;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSortIcons))]
        private RenderFragment<C1Style> _sortAscendingIconTemplate;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateSortIcons))]
        private RenderFragment<C1Style> _sortDescendingIconTemplate;

        [C1DependencyProperty]
        private RenderFragment<C1Style> _sortIndeterminateIconTemplate;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateElementsPositions))]
        private GridSortIconPosition _sortIconPosition = GridSortIconPosition.Inline;

        /// <summary>
        /// -1 renders no outline buttons, because the loop in BuildRenderTree runs from 0 to
        /// MaxOutline inclusive. A value of 2 renders buttons labelled 1, 2 and 3.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateOutlines))]
        private int _maxOutline = -1;

        [C1DependencyProperty]
        private C1Color _outlineColor;

        [C1DependencyProperty]
        private C1Color _outlineBorderColor;

        [C1DependencyProperty]
        private double _outlineBorderWidth;

        [C1DependencyProperty]
        private GridColumnOptionsMenuVisibility _optionsMenuVisibility = GridColumnOptionsMenuVisibility.Auto;

        [C1DependencyProperty]
        private bool _isOptionsDropDownOpen;

        [C1DependencyProperty]
        private RenderFragment<C1Style> _optionsIconTemplate = C1IconTemplate.ThreeDotsHorizontal;

        [C1DependencyProperty]
        private RenderFragment _optionsDropDownContent;

        #endregion Dependency Fields

        #endregion Fields

        #region Properties

        [Parameter]
        public EventCallback<GridOutlineEventArgs> OutlineTapped { get; set; }

        [Parameter]
        public EventHandler<C1.Blazor.Core.PropertyChangedEventArgs<bool>> IsOptionsDropDownOpenChanged { get; set; }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Set by the component reference capture on each render that includes the drop-down, which
        /// means OptionsMenuVisibility is not Hidden.
        /// </summary>
        C1DropDown _elementOptionsDropDown;

        /// <summary>
        /// Forwards outline taps to the parent through the OutlineTapped parameter. If no parent
        /// set it, the default EventCallback does nothing.
        /// </summary>
        protected internal Task OnOutlineTapped(GridOutlineEventArgs e) =>
             OutlineTapped.InvokeAsync(e);

        /// <summary>
        /// Clears the padding on the side that touches the sort icon, so the icon's own
        /// DEFAULT_SORT_PADDING margin supplies that gap. With TitlePadding 4 on all sides and a
        /// visible icon, Left gives (0,4,4,4) and Right or Inline gives (4,4,0,4). Without an icon
        /// the padding is returned unchanged.
        /// </summary>
        private C1Thickness GetTitlePadding(bool isSortButtonVisible)
        {
            C1Thickness padding = TitlePadding;

            switch (SortIconPosition)
            {
                case GridSortIconPosition.Left:
                    if (isSortButtonVisible)
                        padding = ThicknessEx.Create(0, TitlePadding.Top, TitlePadding.Right, TitlePadding.Bottom);
                    break;
                case GridSortIconPosition.Right:
                case GridSortIconPosition.Inline:
                    if (isSortButtonVisible)
                        padding = ThicknessEx.Create(TitlePadding.Left, TitlePadding.Top, 0, TitlePadding.Bottom);
                    break;
                // Any other position value leaves TitlePadding as is.
                default:
                    break;
            }

            return padding;
        }

        /// <summary>
        /// A font change can affect title layout, so it goes through the same path as a title
        /// change.
        /// </summary>
        protected override void OnFontChanged()
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            if (!IsUIInitialized)
                return;
        }

        private void UpdatePadding()
        {
        }

        private void UpdateSort()
        {
          if (!IsUIInitialized)
              return;
        }

        private void UpdateElementsPositions()
        {
            if (!IsUIInitialized)
                return;

            UpdatePadding();
        }

        private void UpdateSortIcons()
        {
          if (!IsUIInitialized)
              return;
        }

        /// <summary>
        /// Requires both the post-first-render flag and the base IsInitialized before asking for a
        /// re-render, because MaxOutline sets the number of buttons built.
        /// </summary>
        private void UpdateOutlines()
        {
            if (!IsUIInitialized)
                return;

            if (IsInitialized)
                Invalidate();
        }

        private Task OnOutlineTapped(MouseEventArgs e, int level)
        {
            // The level is the zero-based button index, so the button labelled "1" reports level
            // 0.
            var eventArgs = new GridOutlineEventArgs(level);
            return OnOutlineTapped(eventArgs);
        }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Outlines
            builder.OpenElement(0, "div");
            // Flex container stretched to the parent height, which lays the outline buttons side
            // by side.
            builder.AddAttribute(1, "style", new C1Style
            {
                Display = C1StyleDisplay.Flex,
                Height = C1StyleLength.FitParent,
            });
            for (int i = 0; i <= MaxOutline; i++)
            {
                // Copies the loop variable into a new variable for each pass. A C# for loop shares
                // one i across passes, so lambdas that captured i directly would all report
                // MaxOutline + 1.
                var index = i;
                builder.OpenComponent<C1HtmlButton>(2);
                // A null OutlineColor falls back to the cell's own text color. The background and
                // border are cleared so only the digit shows.
                builder.AddAttribute(3, "Style", new C1Style
                {
                    MinWidth = 20,
                    TextAlign = C1StyleTextAlign.Center,
                    BackgroundColor = C1Color.Transparent,
                    Color = OutlineColor ?? Style.Color,
                    BorderWidth = 0,
                });
                // -1 keeps the outline buttons out of the keyboard tab order.
                builder.AddAttribute(4, "TabIndex", -1);
                builder.AddAttribute(5, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (e) => OnOutlineTapped(e, index)));
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(b => b.AddContent(0, $"{index + 1}")));
                builder.CloseComponent();
            }
            builder.CloseElement();

            // title
            builder.OpenElement(10, "span");
            // The margin argument is true when a sort icon will be drawn: a sort state is set, or
            // ShowSort is on and an indeterminate template exists. && binds tighter than ||, which
            // gives the same test as the sort indicator block.
            C1Style titleStyle = new C1Style
            {
                Color = Style.Color,
                Margin = GetTitlePadding(SortState != null || ShowSort && SortIndeterminateIconTemplate != null)
            };
            // Auto left margin pushes the title right. With no sort icon and Center alignment,
            // both auto margins apply and the title is centered. With an Inline icon and Center
            // alignment, only this margin applies, and the icon's auto right margin centers the
            // title and icon together.
            if (SortState == null && SortIndeterminateIconTemplate == null && TitleAlignment != HorizontalAlignmentEx.Left
                || SortIconPosition != GridSortIconPosition.Left && (TitleAlignment == HorizontalAlignmentEx.Center || TitleAlignment == HorizontalAlignmentEx.Right))
                titleStyle["margin-left"] = "auto";
            // Auto right margin pushes the title left. It is skipped for an Inline icon, because
            // that icon takes the auto margin itself.
            if (SortState == null && SortIndeterminateIconTemplate == null && TitleAlignment != HorizontalAlignmentEx.Right
                || SortIconPosition != GridSortIconPosition.Inline && (TitleAlignment == HorizontalAlignmentEx.Center || TitleAlignment == HorizontalAlignmentEx.Left))
                titleStyle["margin-right"] = "auto";
            builder.AddAttribute(11, "style", titleStyle);            
            builder.AddContent(12, Title);            
            builder.CloseElement();

            // sort indicator
            if (SortState != null || ShowSort && SortIndeterminateIconTemplate != null)
            {
                // Chooses the icon for the state: the matching template, else the opposite
                // template, else a built-in chevron. A null SortState uses the indeterminate
                // template, which is non-null here because the enclosing condition required it.
                var iconTemplate = SortState == SortDirection.Ascending 
                    ? (SortAscendingIconTemplate ?? SortDescendingIconTemplate ?? C1IconTemplate.ChevronUp) 
                    : SortState == SortDirection.Descending
                        ? (SortDescendingIconTemplate ?? SortAscendingIconTemplate ?? C1IconTemplate.ChevronDown) 
                        : SortIndeterminateIconTemplate;
                // scale(-1) flips the opposite-direction template when it stands in for a missing
                // one. For example, Ascending with only SortDescendingIconTemplate set draws the
                // descending icon turned over.
                var style = new C1Style
                {
                    Width = C1GridControl.DefaultIconSize,
                    Height = C1GridControl.DefaultIconSize,
                    Color = Style.Color,
                    ["transform"] = SortState == SortDirection.Ascending
                        ? (SortAscendingIconTemplate == null && SortDescendingIconTemplate != null ? "scale(-1)" : "")
                        : SortState == SortDirection.Descending
                            ? (SortDescendingIconTemplate == null && SortAscendingIconTemplate != null ? "scale(-1)" : "")
                            : "",
                    Margin = new C1Thickness(DEFAULT_SORT_PADDING),
                };

                // A left-placed icon with a non-left title takes the auto left margin, so the icon
                // and title move right together.
                if (SortIconPosition == GridSortIconPosition.Left && TitleAlignment != HorizontalAlignmentEx.Left)
                    style["margin-left"] = "auto";
                if (SortIconPosition == GridSortIconPosition.Inline && TitleAlignment != HorizontalAlignmentEx.Right)
                    style["margin-right"] = "auto";
                // The icon is emitted after the title, so a flex order of -1 is needed to show it
                // first.
                if (SortIconPosition == GridSortIconPosition.Left)
                    style["order"] = "-1";

                // Calls the template with the computed style to get the fragment to insert.
                builder.AddContent(13, iconTemplate(style));
            }

            // editing options sub-element
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "column-header-options-container");

            // When the menu is Hidden, only the drop-down is left out. The container div is still
            // rendered and captured, so the JavaScript calls always have an element.
            if (OptionsMenuVisibility != GridColumnOptionsMenuVisibility.Hidden)
            {
                // Ignores its style argument and builds its own icon style in the Foreground
                // color. The same template serves for both the expanded and collapsed button
                // icons.
                RenderFragment<C1Style> buttonIconTemplate = (v) => b =>
                {
                    b.AddContent(0, OptionsIconTemplate(new C1Style { Width = C1GridControl.DefaultIconSize, Height = C1GridControl.DefaultIconSize, Color = Foreground }));
                };

                builder.OpenComponent<C1DropDown>(30);                
                builder.AddAttribute(31, "Style", new C1Style("place-items: center;")
                {
                    GridTemplateRows = "1fr",
                    BorderWidth = 0.0,
                    BorderRadius = 0.0,
                    Height = C1StyleLength.FitParent,
                });
                builder.AddAttribute(32, "DropDownBehavior", DropDownBehavior.Clickable);
                builder.AddAttribute(34, "ShowButton", true);
                builder.AddAttribute(35, "ExpandedButtonIcon", buttonIconTemplate);
                builder.AddAttribute(36, "CollapsedButtonIcon", buttonIconTemplate);
                builder.AddAttribute(37, "ButtonStyle", new C1Style("min-height: 24px; min-width: 24px; justify-content: center; cursor: pointer;"));
                // Passes the current open state down. The change callback below writes the new
                // state back, which keeps the property and the drop-down in step.
                builder.AddAttribute(38, "IsDropDownOpen", IsOptionsDropDownOpen);
                builder.AddAttribute(39, "ChildContent", OptionsDropDownContent);
                builder.AddAttribute(40, "IsDropDownOpenChanged", EventCallback.Factory.Create<bool>(this, (opened) => 
                {
                    IsOptionsDropDownOpen = opened;
                    // OldValue is taken as the opposite of the new value, because the change
                    // callback carries only the new bool.
                    IsOptionsDropDownOpenChanged?.Invoke(this, new Core.PropertyChangedEventArgs<bool> { NewValue = opened, OldValue = !opened});
                }));
                // Keeps the rendered drop-down instance in _elementOptionsDropDown.
                builder.AddComponentReferenceCapture(45, r => _elementOptionsDropDown = (C1DropDown)r);
                builder.CloseComponent();
            }

            // Captures the container element that InitializeUI and the visibility callbacks pass
            // to JavaScript.
            builder.AddElementReferenceCapture(50, r => _optionsElemRef = r);
            builder.CloseElement();

            // fake to invalidate rendering
            builder.OpenComponent<RenderSynchronizer>(100);
            builder.CloseComponent();
        }
        #endregion Methods

        /// <summary>
        /// Set true in the first OnAfterRender and reset on disposal. The update callbacks return
        /// while it is false, because nothing has been rendered for them to update.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }
        public GridColumnHeaderCell()
        {
            // Resolves the theme for this instance before the model is set up.
            Theme = ThemeEx.ForContext(this);
            InitializeModel();
        }

        /// <inheritdoc />
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            // Runs only once, because element references hold real DOM elements only after the
            // first render completes.
            if (firstRender)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Disposing twice returns at once. The base is disposed before the UI teardown runs.
            if (IsDisposed)
                return;

            base.Dispose(disposing);

            // Teardown runs only on an explicit dispose that happened after the first render.
            if (disposing && IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
        }

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {
            // Sends the container reference, the visibility as its enum name, and the open flag.
            // The returned task is not awaited, so the call is fire-and-forget.
            Js.InvokeVoidAsync("C1.Grid.initInstanceGridColumnHeaderCell", _optionsElemRef, OptionsMenuVisibility.ToString(), IsOptionsDropDownOpen);
        }

        private void FinalizeUI()
        {

        }

        /// <summary>
        /// Property accessors read and write through these helpers on the registered
        /// DependencyProperty objects, not through the private fields.
        /// </summary>
        private void SetValue(Core.DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(Core.DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(Core.DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        #region Dependency properties

        /// <summary>
        /// Registered with the name, the default "", a null argument, and a change lambda that
        /// ignores its second and third parameters and calls UpdateTitle on the cell.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty TitleProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, string>("Title", "", null, (c, o, n) => c.UpdateTitle(), false);

        [Parameter]
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// The default matches the field's initial value: DEFAULT_SORT_PADDING on every side.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty TitlePaddingProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, C1Thickness>("TitlePadding", ThicknessEx.Create(DEFAULT_SORT_PADDING), null, (c, o, n) => c.UpdateTitle(), false);

        [Parameter]
        public C1Thickness TitlePadding
        {
            get { return (C1Thickness)GetValue(TitlePaddingProperty); }
            set { SetValue(TitlePaddingProperty, value); }
        }

        /// <summary>
        /// Alignment changes go through UpdateElementsPositions, which also calls UpdatePadding.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty TitleAlignmentProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, C1HorizontalAlignment>("TitleAlignment", HorizontalAlignmentEx.Left, null, (c, o, n) => c.UpdateElementsPositions(), false);

        [Parameter]
        public C1HorizontalAlignment TitleAlignment
        {
            get { return (C1HorizontalAlignment)GetValue(TitleAlignmentProperty); }
            set { SetValue(TitleAlignmentProperty, value); }
        }

        /// <summary>
        /// null is the default and means unsorted. The icon then appears only through ShowSort and
        /// the indeterminate template.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty SortStateProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, SortDirection?>("SortState", null, null, (c, o, n) => c.UpdateSort(), false);

        [Parameter]
        public SortDirection? SortState
        {
            get { return (SortDirection?)GetValue(SortStateProperty); }
            set { SetValue(SortStateProperty, value); }
        }

        /// <summary>
        /// Each directional template is also the fallback for the other direction, drawn flipped.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty SortAscendingIconTemplateProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, RenderFragment<C1Style>>("SortAscendingIconTemplate", null, null, (c, o, n) => c.UpdateSortIcons(), false);

        [Parameter]
        public RenderFragment<C1Style> SortAscendingIconTemplate
        {
            get { return (RenderFragment<C1Style>)GetValue(SortAscendingIconTemplateProperty); }
            set { SetValue(SortAscendingIconTemplateProperty, value); }
        }

        public static readonly C1.Blazor.Core.DependencyProperty SortDescendingIconTemplateProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, RenderFragment<C1Style>>("SortDescendingIconTemplate", null, null, (c, o, n) => c.UpdateSortIcons(), false);

        [Parameter]
        public RenderFragment<C1Style> SortDescendingIconTemplate
        {
            get { return (RenderFragment<C1Style>)GetValue(SortDescendingIconTemplateProperty); }
            set { SetValue(SortDescendingIconTemplateProperty, value); }
        }

        /// <summary>
        /// This template affects both which icon is drawn and whether one is drawn, so its change
        /// runs both the icon and sort updates.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty SortIndeterminateIconTemplateProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, RenderFragment<C1Style>>("SortIndeterminateIconTemplate", null, null, (c, o, n) => c.OnSortIndeterminateIconTemplateChanged(), false);

        [Parameter]
        public RenderFragment<C1Style> SortIndeterminateIconTemplate
        {
            get { return (RenderFragment<C1Style>)GetValue(SortIndeterminateIconTemplateProperty); }
            set { SetValue(SortIndeterminateIconTemplateProperty, value); }
        }

        void OnSortIndeterminateIconTemplateChanged()
        {
            UpdateSortIcons();
            UpdateSort();
        }

        /// <summary>
        /// ShowSort only controls the indeterminate icon. A non-null SortState draws its icon
        /// regardless of this value.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty ShowSortProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, bool>("ShowSort", true, null, (c, o, n) => c.UpdateSort(), false);

        [Parameter]
        public bool ShowSort
        {
            get { return (bool)GetValue(ShowSortProperty); }
            set { SetValue(ShowSortProperty, value); }
        }

        /// <summary>
        /// Inline is the default. The title then loses its right padding next to the icon.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty SortIconPositionProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, GridSortIconPosition>("SortIconPosition", GridSortIconPosition.Inline, null, (c, o, n) => c.UpdateElementsPositions(), false);

        [Parameter]
        public GridSortIconPosition SortIconPosition
        {
            get { return (GridSortIconPosition)GetValue(SortIconPositionProperty); }
            set { SetValue(SortIconPositionProperty, value); }
        }

        /// <summary>
        /// The default -1 matches the field and renders no outline buttons.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty MaxOutlineProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, int>("MaxOutline", -1, null, (c, o, n) => c.UpdateOutlines(), false);

        [Parameter]
        public int MaxOutline
        {
            get { return (int)GetValue(MaxOutlineProperty); }
            set { SetValue(MaxOutlineProperty, value); }
        }

        /// <summary>
        /// The change callback is a no-op, so a new color appears only on the next render of the
        /// outline buttons.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty OutlineColorProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, C1Color>("OutlineColor", null, null, (c, o, n) => { }, false);

        [Parameter]
        public C1Color OutlineColor
        {
            get { return (C1Color)GetValue(OutlineColorProperty); }
            set { SetValue(OutlineColorProperty, value); }
        }

        public static readonly C1.Blazor.Core.DependencyProperty OutlineBorderColorProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, C1Color>("OutlineBorderColor", null, null, (c, o, n) => { }, false);

        [Parameter]
        public C1Color OutlineBorderColor
        {
            get { return (C1Color)GetValue(OutlineBorderColorProperty); }
            set { SetValue(OutlineBorderColorProperty, value); }
        }

        /// <summary>
        /// Default width 0.0. Changing it runs no update.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty OutlineBorderWidthProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, double>("OutlineBorderWidth", 0.0, null, (c, o, n) => { }, false);

        [Parameter]
        public double OutlineBorderWidth
        {
            get { return (double)GetValue(OutlineBorderWidthProperty); }
            set { SetValue(OutlineBorderWidthProperty, value); }
        }

        /// <summary>
        /// Changes run OnIsOptionsDropDownOpenChanged, which updates the JavaScript side after
        /// initialization.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty IsOptionsDropDownOpenProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, bool>("IsOptionsDropDownOpen", false, null, (c, o, n) => c.OnIsOptionsDropDownOpenChanged(), false);

        [Parameter]
        public bool IsOptionsDropDownOpen
        {
            get { return (bool)GetValue(IsOptionsDropDownOpenProperty); }
            set { SetValue(IsOptionsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Before initialization the change is only stored. The first-render call to InitializeUI
        /// sends the current value then.
        /// </summary>
        void OnIsOptionsDropDownOpenChanged()
        {
            if (!IsInitialized)
                return;

            // Sends both the visibility and the open flag each time, so the JavaScript side
            // receives the current pair whichever one changed.
            Js.InvokeVoidAsync("C1.Grid.invokeMethod", _optionsElemRef, "invalidateOptionsMenuVisibilityBehaviour", OptionsMenuVisibility.ToString(), IsOptionsDropDownOpen);
        }

        /// <summary>
        /// Content shown inside the options drop-down. It is passed as ChildContent on each render.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty OptionsDropDownContentProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, RenderFragment>("OptionsDropDownContent", null, null, (c, o, n) => { }, false);
        
        [Parameter]
        public RenderFragment OptionsDropDownContent
        {
            get { return (RenderFragment)GetValue(OptionsDropDownContentProperty); }
            set { SetValue(OptionsDropDownContentProperty, value); }
        }

        /// <summary>
        /// Auto by default. Only Hidden stops the drop-down from rendering. Other values are passed
        /// as strings to JavaScript.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty OptionsMenuVisibilityProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, GridColumnOptionsMenuVisibility>("OptionsMenuVisibility", GridColumnOptionsMenuVisibility.Auto, null, (c, o, n) => c.OnOptionsMenuVisibilityChanged(), false);
        
        [Parameter]
        public GridColumnOptionsMenuVisibility OptionsMenuVisibility
        {
            get { return (GridColumnOptionsMenuVisibility)GetValue(OptionsMenuVisibilityProperty); }
            set { SetValue(OptionsMenuVisibilityProperty, value); }
        }

        /// <summary>
        /// Uses the same JavaScript call as the open-state handler, so the two properties stay in
        /// step on the script side.
        /// </summary>
        void OnOptionsMenuVisibilityChanged()
        {
            if (!IsInitialized)
                return;

            Js.InvokeVoidAsync("C1.Grid.invokeMethod", _optionsElemRef, "invalidateOptionsMenuVisibilityBehaviour", OptionsMenuVisibility.ToString(), IsOptionsDropDownOpen);
        }

        /// <summary>
        /// The default three-dots icon is drawn through the button icon template built in
        /// BuildRenderTree.
        /// </summary>
        public static readonly C1.Blazor.Core.DependencyProperty OptionsIconTemplateProperty = C1.Blazor.Core.DependencyPropertyEx.Register<GridColumnHeaderCell, RenderFragment<C1Style>>("OptionsIconTemplate", C1IconTemplate.ThreeDotsHorizontal, null, (c, o, n) => { }, false);
        
        [Parameter]
        public RenderFragment<C1Style> OptionsIconTemplate
        {
            get { return (RenderFragment<C1Style>)GetValue(OptionsIconTemplateProperty); }
            set { SetValue(OptionsIconTemplateProperty, value); }
        }

        #endregion Dependency properties
    }
}
