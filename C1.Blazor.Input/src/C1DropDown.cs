using System.Threading.Tasks;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Input
{
    /// <summary>
    /// A header with a drop-down button; the button opens and closes a drop-down part below the header. Derived
    /// controls give the header and the drop-down content (<see cref="GetHeaderFragment"/>,
    /// <see cref="GetContentFragment"/>); by default they are <see cref="Header"/> (or <see cref="EditableHeader"/>
    /// when <see cref="IsEditable"/>) and <see cref="ChildContent"/>.
    /// </summary>
    public class C1DropDown : C1View
    {
        private bool _isDropDownOpen;
        private string _popupWidth;

        /// <summary>Gets or sets the content of the header.</summary>
        [Parameter]
        public virtual RenderFragment Header { get; set; }

        /// <summary>Gets or sets the content of the header while <see cref="IsEditable"/> is set.</summary>
        [Parameter]
        public virtual RenderFragment EditableHeader { get; set; }

        /// <summary>Gets or sets the content of the drop-down part.</summary>
        [Parameter]
        public virtual RenderFragment ChildContent { get; set; }

        /// <summary>Gets or sets whether the header shows <see cref="EditableHeader"/>.</summary>
        [Parameter]
        public virtual bool IsEditable { get; set; }

        /// <summary>Gets or sets whether the drop-down part is shown.</summary>
        [Parameter]
        public virtual bool IsDropDownOpen
        {
            get => _isDropDownOpen;
            set
            {
                if (_isDropDownOpen != value)
                {
                    _isDropDownOpen = value;
                    _ = OnIsDropDownOpenChanged();
                }
            }
        }

        /// <summary>Gets or sets whether the drop-down part covers the whole window instead of opening below the header.</summary>
        [Parameter]
        public bool IsFullScreen { get; set; }

        /// <summary>Gets or sets the style of the drop-down part.</summary>
        [Parameter]
        public C1Style DropDownStyle { get; set; } = new C1Style();

        /// <summary>Gets or sets what opens the drop-down part: its button only, or a click anywhere on the control.</summary>
        [Parameter]
        public DropDownBehavior DropDownBehavior { get; set; }

        /// <summary>Gets or sets whether the drop-down button is shown.</summary>
        [Parameter]
        public bool ShowButton { get; set; } = true;

        /// <summary>Gets or sets the icon of the button while the drop-down part is open (a chevron by default).</summary>
        [Parameter]
        public RenderFragment<C1Style> ExpandedButtonIcon { get; set; }

        /// <summary>Gets or sets the icon of the button while the drop-down part is closed (a chevron by default).</summary>
        [Parameter]
        public RenderFragment<C1Style> CollapsedButtonIcon { get; set; }

        /// <summary>Gets or sets the style of the drop-down button.</summary>
        [Parameter]
        public C1Style ButtonStyle { get; set; }

        /// <summary>Occurs when <see cref="IsDropDownOpen"/> changes.</summary>
        [Parameter]
        public EventCallback<bool> IsDropDownOpenChanged { get; set; }

        /// <summary>Called when <see cref="IsDropDownOpen"/> changes; redraws the control and raises <see cref="IsDropDownOpenChanged"/>.</summary>
        protected virtual Task OnIsDropDownOpenChanged()
        {
            Invalidate();
            return IsDropDownOpenChanged.InvokeAsync(_isDropDownOpen);
        }

        /// <summary>The drop-down button was pressed: opens a closed drop-down part and closes an open one.</summary>
        internal virtual void OnButtonCheckedChanged()
        {
            IsDropDownOpen = !IsDropDownOpen;
        }

        /// <summary>Sets the width of the drop-down part (a CSS length) and redraws when it changes.</summary>
        protected void SetPopupWidth(string width)
        {
            if (_popupWidth != width)
            {
                _popupWidth = width;
                Invalidate();
            }
        }

        /// <summary>The style of the whole control.</summary>
        internal virtual C1Style GetStyle() => new C1Style(Style);

        internal virtual RenderFragment GetHeaderFragment() => IsEditable ? EditableHeader : Header;

        internal virtual RenderFragment GetContentFragment() => ChildContent;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var style = new C1Style { Position = C1StylePosition.Relative, Display = C1StyleDisplay.InlineBlock };
            style.Merge(GetStyle());

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"c1-dropdown {Class}".TrimEnd());
            builder.AddAttribute(2, "style", style.ToString());

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "c1-dropdown-header");
            builder.AddAttribute(12, "style", "display:flex;align-items:center;");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "style", "flex:1 1 auto;");
            if (DropDownBehavior == DropDownBehavior.Clickable)
                builder.AddAttribute(16, "onclick", EventCallback.Factory.Create(this, OnButtonCheckedChanged));
            builder.AddContent(15, GetHeaderFragment());
            builder.CloseElement();
            if (ShowButton)
            {
                var icon = (IsDropDownOpen ? ExpandedButtonIcon : CollapsedButtonIcon) ?? C1IconTemplate.ChevronDown;
                builder.OpenElement(20, "button");
                builder.AddAttribute(21, "type", "button");
                builder.AddAttribute(22, "class", "c1-dropdown-button");
                builder.AddAttribute(26, "style", ButtonStyle?.ToString());
                builder.AddAttribute(23, "aria-expanded", IsDropDownOpen ? "true" : "false");
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create(this, OnButtonCheckedChanged));
                builder.AddContent(25, icon(new C1Style { Width = 16, Height = 16 }));
                builder.CloseElement();
            }
            builder.CloseElement();

            if (IsDropDownOpen)
            {
                var popupStyle = IsFullScreen
                    ? new C1Style { Position = C1StylePosition.Fixed, Top = 0, Left = 0, Width = "100%", Height = "100%" }
                    : new C1Style { Position = C1StylePosition.Absolute, Top = "100%", Left = 0 };
                popupStyle.ZIndex = 1000;
                if (_popupWidth != null && !IsFullScreen)
                    popupStyle["width"] = _popupWidth;
                popupStyle.Merge(DropDownStyle);

                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "c1-dropdown-popup");
                builder.AddAttribute(32, "style", popupStyle.ToString());
                builder.AddContent(33, GetContentFragment());
                builder.CloseElement();
            }

            builder.CloseElement();

            // Renders the control's batched redraws (Invalidate).
            builder.OpenComponent<RenderSynchronizer>(40);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// What opens a <see cref="C1DropDown"/>.
    /// </summary>
    public enum DropDownBehavior
    {
        /// <summary>Only a tap on the drop-down button.</summary>
        ButtonTap,
        /// <summary>A click anywhere on the control, the header included.</summary>
        Clickable
    }
}
