using System;
using System.Threading.Tasks;
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace C1.Blazor.Input
{
    /// <summary>Where a popup is placed against its target: the side it opens on, then the edge it is aligned with.</summary>
    public enum PopupPosition
    {
        /// <summary>Below the target, aligned with its left edge.</summary>
        BottomLeft,

        /// <summary>Right of the target, aligned with its top edge.</summary>
        TopRight,
    }

    /// <summary>The user actions that open or close a popup.</summary>
    [Flags]
    public enum PopupTrigger
    {
        None = 0,
        Click = 1,
        GotFocus = 2,
        LostFocus = 4,
        KeyboardClick = 8,
    }

    /// <summary>
    /// A popup shown next to a target element. It shows its <see cref="PopupContent"/> only while open, and reports each
    /// change of its open state through <see cref="IsPopupOpenChanged"/>. Losing focus closes it when
    /// <see cref="CloseTrigger"/> holds <see cref="PopupTrigger.LostFocus"/>; the triggers on the target element itself
    /// (click, focus, Enter or Space) reach it from the page script C1Popup.init (_content/C1.Blazor.Input/c1.blazor.input.js).
    /// </summary>
    public class C1Popup : C1View
    {
        private bool _isOpen;
        private PopupPosition _position = PopupPosition.BottomLeft;
        private readonly string _popupId = Guid.NewGuid().ToString();
        private DotNetObjectReference<C1Popup> _reference;

        /// <summary>The triggers the page script watches on the target element.</summary>
        private const PopupTrigger TargetTriggers = PopupTrigger.Click | PopupTrigger.GotFocus | PopupTrigger.KeyboardClick;

        /// <summary>Gets or sets the id of the element the popup is placed against.</summary>
        [Parameter]
        public string Target { get; set; }

        /// <summary>Gets or sets a selector of the element the popup is placed against, used when no <see cref="Target"/> is given.</summary>
        [Parameter]
        public string TargetQuery { get; set; }

        /// <summary>Gets or sets the actions on the target that open the popup.</summary>
        [Parameter]
        public PopupTrigger OpenTrigger { get; set; }

        /// <summary>Gets or sets the actions that close the popup.</summary>
        [Parameter]
        public PopupTrigger CloseTrigger { get; set; }

        /// <summary>Gets or sets whether the popup follows its target when the target moves.</summary>
        [Parameter]
        public bool IsPosUpdated { get; set; } = true;

        /// <summary>Gets or sets whether the popup closes when its target moves.</summary>
        [Parameter]
        public bool CloseOnPlacementTargetPositionChanged { get; set; }

        /// <summary>Gets or sets the content shown while the popup is open.</summary>
        [Parameter]
        public RenderFragment PopupContent { get; set; }

        /// <summary>Occurs when the popup opens (true) or closes (false).</summary>
        [Parameter]
        public EventCallback<bool> IsPopupOpenChanged { get; set; }

        /// <summary>Whether the popup is open.</summary>
        public bool IsOpened() => _isOpen;

        /// <summary>Opens the popup; does nothing when it is open.</summary>
        public void Open() => SetIsOpen(true);

        /// <summary>Closes the popup; does nothing when it is closed.</summary>
        public void Close() => SetIsOpen(false);

        /// <summary>Sets where the popup opens against its target.</summary>
        public void SetPosition(PopupPosition position)
        {
            if (_position != position)
            {
                _position = position;
                Invalidate();
            }
        }

        private void SetIsOpen(bool isOpen)
        {
            if (_isOpen == isOpen)
                return;
            _isOpen = isOpen;
            Invalidate();
            if (IsPopupOpenChanged.HasDelegate)
                IsPopupOpenChanged.InvokeAsync(isOpen);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders the popup's batched redraws (Invalidate), also while it is closed.
            builder.OpenComponent<RenderSynchronizer>(20);
            builder.CloseComponent();
            if (!_isOpen)
                return;
            var style = new C1Style { Position = C1StylePosition.Absolute, ZIndex = 1000 };
            if (_position == PopupPosition.TopRight)
            {
                style.Top = 0;
                style.Left = "100%";
            }
            else
            {
                style.Top = "100%";
                style.Left = 0;
            }
            style.Merge(Style);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", $"c1-popup {Class}".TrimEnd());
            builder.AddAttribute(2, "style", style.ToString());
            builder.AddAttribute(3, "data-target", Target ?? TargetQuery);
            builder.AddAttribute(4, "tabindex", TabIndex ?? -1);
            builder.AddAttribute(5, "onfocusout", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocusOut));
            builder.AddContent(6, PopupContent);
            builder.CloseElement();
        }

        /// <summary>Has the page script report the open and close triggers on the target element.</summary>
        protected override async Task InitializeAsync()
        {
            if (((OpenTrigger | CloseTrigger) & TargetTriggers) == 0 || (Target == null && TargetQuery == null))
                return;
            _reference = DotNetObjectReference.Create(this);
            await Js.InvokeVoidAsync("C1Popup.init", _popupId, Target, TargetQuery, (int)((OpenTrigger | CloseTrigger) & TargetTriggers), _reference);
        }

        /// <summary>Called by the page script on a trigger on the target: opens the closed popup on an open trigger and
        /// closes the open popup on a close trigger.</summary>
        [JSInvokable]
        public void OnTargetTrigger(int trigger)
        {
            var t = (PopupTrigger)trigger;
            if (!_isOpen && (OpenTrigger & t) != 0)
                Open();
            else if (_isOpen && (CloseTrigger & t) != 0)
                Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (_reference != null)
            {
                try
                {
                    // Not awaited: the page may already be gone.
                    Js.InvokeVoidAsync("C1Popup.dispose", _popupId);
                }
                catch
                {
                }
                _reference.Dispose();
                _reference = null;
            }
            base.Dispose(disposing);
        }

        private void OnFocusOut(FocusEventArgs e)
        {
            if ((CloseTrigger & PopupTrigger.LostFocus) != 0)
                Close();
        }
    }
}
