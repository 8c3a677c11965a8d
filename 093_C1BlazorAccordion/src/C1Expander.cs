using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;

namespace C1.Blazor.Accordion
{
    /// <summary>
    /// Defines C1Expander
    /// </summary>
    [C1Control(GenerateCommonApi =true)]
    [C1TemplatePart(Name ="ExpandButton",Type =typeof(ExpanderButton))]
    [C1VisualState(Name = "IconLeft", GroupName = "IconAlignment", Condition = "ExpandIconAlignment == ExpanderIconAlignment.Left")]
    [C1VisualState(Name = "IconRight", GroupName = "IconAlignment")]
    [C1VisualState(Name = "Expanded", GroupName = "Expansion", Condition = "IsExpanded")]
    [C1VisualState(Name = "Collapsed", GroupName = "Expansion")]
    [C1VisualState(Name = "Up", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Up")]
    [C1VisualState(Name = "Down", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Down")]
    [C1VisualState(Name = "Left", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Left")]
    [C1VisualState(Name = "Right", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Right")]
    public partial class C1Expander : C1View, IDependencyObject
    {
        /// <summary>
        /// Reference to the rendered header button, captured during rendering; it stays null until
        /// the first render completes, so callers must tolerate null.
        /// </summary>
        private C1ToggleButton toggleButton;

        /// <summary>
        /// Change handler receives old and new values and also raises IsExpandedChanged, which lets
        /// a parent bind to IsExpanded two ways.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true, OnChangedEvent = true)]
        private bool _isExpanded;

        [C1DependencyProperty]
        private ExpandDirection _expandDirection;

        [C1DependencyProperty]
        private C1Style _expandIconStyle;

        [C1DependencyProperty]
        private object _header;

        [C1DependencyProperty]
        private RenderFragment<object> _headerTemplate;

        [C1DependencyProperty]
        private C1Style _headerStyle;

        /// <summary>
        /// Defaults to true so a new expander can be toggled unless the page turns this off.
        /// </summary>
        [C1DependencyProperty]
        private bool _isExpandable = true;

        /// <summary>
        /// Default icon points down; the render code flips or rotates it through ExpandIconStyle
        /// instead of swapping templates.
        /// </summary>
        [C1DependencyProperty]
        private RenderFragment<C1Style> _expandIconTemplate = C1IconTemplate.ChevronDown;

        /// <summary>
        /// Icon sits after the header text unless Left is chosen.
        /// </summary>
        [C1DependencyProperty]
        private ExpanderIconAlignment _expandIconAlignment = ExpanderIconAlignment.Right;

        private ExpanderButton _elementExpandButton;

        /// <summary>
        /// Fallback used whenever HeaderTemplate is null: wraps Header in a bold span with 8px
        /// padding, left-aligned.
        /// </summary>
        private RenderFragment<object> DefaultHeaderTemplate = header => builder =>
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "style", new C1Style()
            {
                FontWeight = C1StyleFontWeight.Bold,
                Padding = 8,
                JustifyContent = C1StyleJustifyContent.FlexStart,
            });
            builder.AddContent(2, header);
            builder.CloseElement();
        };

        /// <inheritdoc/>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // License check runs after base initialisation, so validation happens once per
            // component instance before the first render.
            LicenseManager.Validate();
        }

        /// <summary>
        /// Gets or sets the content of the expander.
        /// </summary>
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Gives the icon a 14x14 box with a 4px margin; the rotated and flipped icon styles are
        /// copied from this, so all orientations share one size.
        /// </summary>
        private void InitializeModel()
        {
            ExpandIconStyle = new C1Style()
            {
                Width = 14,
                Height = 14,
                Margin = 4,
            };
        }

        /// <summary>
        /// The null-conditional matters here: before the first render no button has been captured,
        /// and the enable state is skipped.
        /// </summary>
        private void InitializeUI()
        {
            toggleButton?.SetEnable(IsExpandable);
        }

        private void FinalizeUI()
        {
        }

        /// <summary>
        /// Gets or sets whether the expander is expanded or collapsed.
        /// The default value is false
        /// </summary>
        [Parameter]
        public bool IsExpanded { get { return (bool)GetValue(IsExpandedProperty); } set { SetValue(IsExpandedProperty, value); } }

        /// <summary>
        /// Keeps the template part in step with the property; when no ExpanderButton was assigned
        /// the change only affects the next render.
        /// </summary>
        private void OnIsExpandedChanged(bool oldValue, bool newValue)
        {
            if (_elementExpandButton is not null)
            {
                _elementExpandButton.IsChecked = IsExpanded;
            }
        }

        /// <summary>
        /// Occurs when <see cref="IsExpanded"/> is changed
        /// </summary>
        [Parameter]
        public EventCallback<bool> IsExpandedChanged { get; set; }

        /// <summary>
        /// Gets or sets whether this can be expanded or collapsed.
        /// </summary>
        [Parameter]
        public bool IsExpandable { get { return (bool)GetValue(IsExpandableProperty); } set { SetValue(IsExpandableProperty, value); } }

        /// <summary>
        /// Gets or sets the expand direction
        /// </summary>
        [Parameter]
        public ExpandDirection ExpandDirection { get { return (ExpandDirection)GetValue(ExpandDirectionProperty); } set { SetValue(ExpandDirectionProperty, value); } }

        /// <summary>
        /// Gets or sets the Icon Style 
        /// </summary>
        [Parameter]
        public C1Style ExpandIconStyle { get { return (C1Style)GetValue(ExpandIconStyleProperty); } set { SetValue(ExpandIconStyleProperty, value); } }

        /// <summary>
        /// Gets or sets the template for the Expanded and Collapsed Icons
        /// </summary>
        [Parameter]
        public RenderFragment<C1Style> ExpandIconTemplate { get { return (RenderFragment<C1Style>)GetValue(ExpandIconTemplateProperty); } set { SetValue(ExpandIconTemplateProperty, value); } }

        /// <summary>
        /// Gets or sets the content for the expander header row.
        /// </summary>
        [Parameter]
        public object Header { get { return GetValue(HeaderProperty);} set { SetValue(HeaderProperty, value); } }

        /// <summary>
        /// Gets or sets the template that is used to display the <see cref="Header" /> content.
        /// </summary>
        [Parameter]
        public RenderFragment<object> HeaderTemplate { get { return (RenderFragment<object>)GetValue(HeaderTemplateProperty); } set { SetValue(HeaderTemplateProperty, value); } }

        /// <summary>
        /// Gets or sets the Style for the header
        /// </summary>
        [Parameter]
        public C1Style HeaderStyle { get { return (C1Style)GetValue(HeaderStyleProperty); } set { SetValue(HeaderStyleProperty, value); } }

        /// <summary>
        /// Gets or sets the Expand Icon Alignment
        /// </summary>
        [Parameter]
        public ExpanderIconAlignment ExpandIconAlignment { get { return (ExpanderIconAlignment)GetValue(ExpandIconAlignmentProperty); } set { SetValue(ExpandIconAlignmentProperty, value); } }
    }
}
