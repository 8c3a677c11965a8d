/*
 * Renders an HTML button element whose clicks reach .NET through JavaScript interop instead of a
 * Blazor onclick attribute. During initialization a nested reference object wrapping the component
 * is passed as a DotNetObjectReference to the script function "C1HtmlButton.init", together with
 * the captured button element. OnButtonClickAsync is invokable from script: it turns the
 * modifier-key flags into MouseEventArgs and raises the Click callback. Disposal releases the
 * DotNetObjectReference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace C1.Blazor.Core
{
    public class C1HtmlButton : C1View
    {
        private C1HtmlButtonReference ComponentReference;
        private DotNetObjectReference<C1HtmlButtonReference> ComponentDotNetReference;
        #region ** fields
        private ElementReference ButtonReference;
        #endregion ** fields

        #region ** ctor
        public C1HtmlButton()
        {
            Class = "c1view";
        }
        #endregion ** ctor

        #region ** properties
        [Parameter]
        public bool Disabled
        {
            get;
            set;
        }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<MouseEventArgs> Click { get; set; }

        protected override async Task InitializeAsync()
        {
            ComponentReference = new C1HtmlButtonReference(this);
            ComponentDotNetReference = DotNetObjectReference.Create(ComponentReference);
            // ButtonReference is set only by the element capture in BuildRenderTree, so it holds
            // its default value until the button has been rendered.
            await Js.InvokeAsync<object>("C1HtmlButton.init", ButtonReference, ComponentDotNetReference);
        }

        protected override void Dispose(bool disposing)
        {
            // The guard stops a second call from running base disposal again or disposing the
            // interop handle twice.
            if (IsDisposed)
            {
                return;
            }
            base.Dispose(disposing);

            // The handle is released only on explicit disposal. After that, script can no longer
            // call OnButtonClickAsync through it.
            if (disposing) ComponentDotNetReference?.Dispose();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            LicenseManager.Validate();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            var cls = Class;
            if (!string.IsNullOrWhiteSpace(cls))
            {
                builder.AddAttribute(1, "class", cls);
            }
            builder.AddAttribute(2, "style", Style);
            if (TabIndex.HasValue)
                builder.AddAttribute(3, "tabindex", TabIndex.Value.ToString());
            if (Disabled)
            {
                // Passing true makes Blazor emit the boolean disabled attribute; when Disabled is
                // false, the attribute is left out entirely.
                builder.AddAttribute(3, "disabled", true);
            }
            builder.AddContent(4, ChildContent);
            builder.AddElementReferenceCapture(5, e => ButtonReference = e);
            builder.CloseElement();
            builder.OpenComponent<RenderSynchronizer>(20);
            builder.CloseComponent();
        }
        #endregion ** properties

        #region ** methods
        Task OnClickAsync(MouseEventArgs e)
        {
            return Click.InvokeAsync(e);
        }

        /// <summary>
        /// Sets focus on this control.
        /// </summary>
        /// <returns>True if the focus was set.</returns>
        public async override Task<bool> FocusAsync()
        {
            // Waiting for initialization first ensures that the element reference passed below has
            // been captured.
            await AwaitInitialized();
            return await FocusAsync(Js, ButtonReference, preventScroll: true);
        }

        public class C1HtmlButtonReference
        {
            C1HtmlButton Button;

            internal C1HtmlButtonReference(C1HtmlButton textBox)
            {
                Button = textBox;
            }

            [JSInvokable]
            public Task OnButtonClickAsync(bool ctrlKey, bool shiftKey, bool altKey, bool metaKey)
            {
                // Only the modifier keys come from script. Coordinates and the button number keep
                // their MouseEventArgs defaults.
                var e = new MouseEventArgs()
                {
                    CtrlKey = ctrlKey,
                    ShiftKey = shiftKey,
                    AltKey = altKey,
                    MetaKey = metaKey
                };
                return Button.OnClickAsync(e);
            }
        }
        #endregion ** methods
    }
}
