#nullable disable

using Microsoft.AspNetCore.Components;
using C1.Blazor.Core;

namespace C1.Blazor.Grid
{
    [C1ControlAttribute(CheckLicense = false)]
    public partial class GridGroupRowCell : C1View, IDependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridGroupRowCell"/> class.
        /// </summary>
        public GridGroupRowCell()
        {
            // Each cell takes its theme from its own rendering context, so it is resolved once
            // here in the constructor rather than on every render.
            Theme = ThemeEx.ForContext(this);
        }

        private void UpdateGroupText()
        {
        }

        private void OnIsCollapsedChanged()
        {
        }

        [Parameter]
        public EventCallback<bool> IsCollapsedChanged { get; set; }

        private void UpdateGroupIcon()
        {
            // Icon updates can arrive from property callbacks before the first render has
            // happened. This guard keeps them from touching UI state that does not exist yet.
            if (!IsUIInitialized)
            {
                return;
            }
        }

        /// <summary>
        /// Method invoked after each time the component has been rendered interactively and
        /// the UI is finished applying those changes (for example updating the DOM).
        /// </summary>
        /// <param name="firstRender">
        /// Set to <c>true</c> if this is the first time <see cref="OnAfterRender(bool)"/> has been invoked
        /// on this component instance; otherwise <c>false</c>.
        /// </param>
        /// <remarks>
        /// The <see cref="OnAfterRender(bool)"/> and <see cref="OnAfterRenderAsync(bool)"/> lifecycle methods
        /// are useful for performing interop with the DOM via JavaScript because, at this
        /// point, the DOM exists. Integrating with third-party JavaScript libraries that
        /// manipulate or measure the DOM cannot be done reliably during execution of
        /// <see cref="OnInitialized"/>/<see cref="OnInitializedAsync"/> or
        /// <see cref="OnParametersSet"/>/<see cref="OnParametersSetAsync"/>, because those run
        /// before the elements actually exist in the DOM.
        /// </remarks>
        protected override void OnAfterRender(bool firstRender)
        {
            // The base class runs its own after-render logic first. The UI is only marked
            // initialized after that has finished.
            base.OnAfterRender(firstRender);

            // The UI is set up once, on the first render. Later renders only repaint from the
            // current property values.
            if (firstRender)
            {
                // The flag is set before InitializeUI runs, because UpdateGroupIcon inside it
                // returns early while the flag is false.
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        /// <summary>
        /// Releases resources allocated by the control.
        /// </summary>
        /// <param name="disposing">Value indicating whether this method has been called during the call to Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            // Dispose can be called more than once. A second call returns here, so FinalizeUI
            // never runs twice.
            if (IsDisposed)
            {
                return;
            }

            base.Dispose(disposing);

            // UI resources are released only when disposing explicitly and only if the first
            // render actually set them up. A cell disposed before it ever rendered skips this
            // step.
            if (disposing && IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        private void InitializeUI()
        {
            // Both refreshes run after the initialized flag is set, so the icon update is not
            // skipped.
            UpdateGroupIcon();
            UpdateGroupText();
        }

        /// <summary>
        /// Clears up resources allocated by the control.
        /// </summary>
        private void FinalizeUI()
        {
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Values are always stored as local values on this instance. The registered changed
        /// callbacks (UpdateGroupIcon, UpdateGroupText, OnIsCollapsedChanged) fire through here.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value) => dp.SetValue(this, value, setLocal: true);

        private object GetValue(DependencyProperty dp) => dp.GetValue(this);

        private void ClearValue(DependencyProperty dp) => dp.ClearValue(this);


        #region DependencyProperties

        /// <summary>
        /// Identifies the <see cref="GroupText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupTextProperty =
            DependencyPropertyEx.Register<GridGroupRowCell, string>(
                nameof(GroupText), // Dependently property name.
                "",
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { c.UpdateGroupText(); }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.
        /// <summary>
        /// Gets or sets the group text.
        /// </summary>
        [Parameter]
        public string GroupText
        {
            get => (string)GetValue(GroupTextProperty);
            set => SetValue(GroupTextProperty, value);
        }


        /// <summary>
        /// Identifies the <see cref="ExpandDown"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandDownProperty =
            DependencyPropertyEx.Register<GridGroupRowCell, bool>(
                nameof(ExpandDown), // Dependently property name.
                true,
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { c.UpdateGroupIcon(); }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.
        /// <summary>
        /// Gets or sets the value indicating whether the group expanded icon rotated 180 degrees.
        /// </summary>
        [Parameter]
        public bool ExpandDown
        {
            get => (bool)GetValue(ExpandDownProperty);
            set => SetValue(ExpandDownProperty, value);
        }


        /// <summary>
        /// Identifies the <see cref="GroupExpandedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupExpandedIconTemplateProperty =
            DependencyPropertyEx.Register<GridGroupRowCell, RenderFragment<C1Style>>(
                nameof(GroupExpandedIconTemplate), // Dependently property name.
                C1IconTemplate.ChevronDown,
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { c.UpdateGroupIcon(); }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.
        /// <summary>
        /// Gets or sets the icon of expanded group row.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> GroupExpandedIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(GroupExpandedIconTemplateProperty);
            set => SetValue(GroupExpandedIconTemplateProperty, value);
        }


        /// <summary>
        /// Identifies the <see cref="GroupCollapsedIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupCollapsedIconTemplateProperty =
            DependencyPropertyEx.Register<GridGroupRowCell, RenderFragment<C1Style>>(
                nameof(GroupCollapsedIconTemplate), // Dependently property name.
                null,
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { c.UpdateGroupIcon(); }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.
        /// <summary>
        /// Gets or sets the icon of collapsed group row.
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> GroupCollapsedIconTemplate
        {
            get => (RenderFragment<C1Style>)GetValue(GroupCollapsedIconTemplateProperty);
            set => SetValue(GroupCollapsedIconTemplateProperty, value);
        }


        /// <summary>
        /// Identifies the <see cref="IsCollapsed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyPropertyEx.Register<GridGroupRowCell, bool>(
                nameof(IsCollapsed), // Dependently property name.
                true,
                onChanged: null, // PropertyChangedCallback for non-generic implementation.
                (c, o, n) => { c.OnIsCollapsedChanged(); }, // PropertyChangedCallback for generic implementation.
                false); // Value indicating whether property should be bindable and visible in markup.
        /// <summary>
        /// Gets or sets a value indicating whether this group row is collapsed.
        /// </summary>
        [Parameter]
        public bool IsCollapsed
        {
            get => (bool)GetValue(IsCollapsedProperty);
            set => SetValue(IsCollapsedProperty, value);
        }

        #endregion DependencyProperties

        /// <summary>
        /// Layout is an inline div holding a toggle button followed by the group text. The button's
        /// checked state mirrors IsCollapsed, so checked means collapsed.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");//outer div 
            // Inline display keeps the toggle and the text on one line inside the row.
            builder.AddAttribute(1, "style", new C1Style()
            {
                Display = C1StyleDisplay.Inline
            });
            { //button
                builder.OpenComponent<C1ToggleButton>(2);
                // IsCollapsed defaults to true, so a new group row renders in its collapsed state
                // until told otherwise.
                builder.AddAttribute(3, "IsChecked", this.IsCollapsed);
                builder.AddAttribute(4, "UncheckedContent", (RenderFragment)((b) =>
                {
                    // The expanded icon is shown while the row is not collapsed. When ExpandDown
                    // is false, scale(-1) flips the icon in both axes, which turns a downward
                    // chevron to point up.
                    b.AddContent(5, this.GroupExpandedIconTemplate(new C1Style()
                    {
                        Width = Grid.C1GridControl.DefaultIconSize,
                        Height = Grid.C1GridControl.DefaultIconSize,
                        ["transform"] = this.ExpandDown ? "" : "scale(-1)"
                    }));
                }));
                builder.AddAttribute(6, "CheckedContent", (RenderFragment)((b) =>
                {
                    // If no collapsed template is given, the expanded icon is reused and rotated
                    // by -90deg, so the default down chevron points sideways. A custom collapsed
                    // template is drawn as it is, with no transform.
                    b.AddContent(7, (this.GroupCollapsedIconTemplate ?? this.GroupExpandedIconTemplate)(new C1Style()
                    {
                        Width = Grid.C1GridControl.DefaultIconSize,
                        Height = Grid.C1GridControl.DefaultIconSize,
                        ["transform"] = this.GroupCollapsedIconTemplate == null ? "rotate(-90deg)" : ""
                    }));
                }));
                // The padding constant is applied only left and right, for example 8px, 0, 8px, 0,
                // which leaves the row height set by the icon size.
                builder.AddAttribute(8, "Style", new C1Style()
                {
                    Padding = ThicknessEx.Create(DEFAULT_BUTTON_PADDING, 0, DEFAULT_BUTTON_PADDING, 0)
                });

                // User toggles go through OnChecked, which updates IsCollapsed and notifies the
                // parent.
                builder.AddAttribute(9, "IsCheckedChanged", EventCallback.Factory.Create<bool?>(this, OnChecked));

                builder.CloseComponent();
            }
            // GroupText defaults to an empty string, so an unset value renders nothing after the
            // button.
            builder.AddContent(10, GroupText);
            builder.CloseElement();
        }
        private const double DEFAULT_BUTTON_PADDING = 8;
        private const double DEFAULT_TITLE_PADDING = 4;

        private void OnChecked(bool? isChecked)
        {
            // A null (indeterminate) toggle state is treated as expanded.
            IsCollapsed = isChecked ?? false;
            // The parent is notified with the value just stored, which lets it use two-way binding
            // on IsCollapsed. The returned task is not awaited.
            IsCollapsedChanged.InvokeAsync(IsCollapsed);
        }
    }
}
