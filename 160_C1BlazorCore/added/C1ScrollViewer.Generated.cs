// Written for the build: the members that [C1Control] and [C1DependencyProperty] mark on C1ScrollViewer
// and no part holds (constructor, parameters and their dependency properties), in the form the
// other controls of this part carry them.
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Core
{
    partial class C1ScrollViewer
    {
        public C1ScrollViewer()
        {
            InitializeModel();
            LicenseManager.Validate();
        }

        [Parameter]
        public RenderFragment ChildContent { get => (RenderFragment)GetValue(ChildContentProperty); set => SetValue(ChildContentProperty, value); }
        public static readonly DependencyProperty ChildContentProperty = DependencyPropertyEx.Register<C1ScrollViewer, RenderFragment>(nameof(ChildContent), null, null, (c, o, n) => c.UpdateContentAndHeaders());

        [Parameter]
        public RenderFragment TopLeftHeader { get => (RenderFragment)GetValue(TopLeftHeaderProperty); set => SetValue(TopLeftHeaderProperty, value); }
        public static readonly DependencyProperty TopLeftHeaderProperty = DependencyPropertyEx.Register<C1ScrollViewer, RenderFragment>(nameof(TopLeftHeader), null, null, (c, o, n) => c.UpdateContentAndHeaders());

        [Parameter]
        public RenderFragment TopHeader { get => (RenderFragment)GetValue(TopHeaderProperty); set => SetValue(TopHeaderProperty, value); }
        public static readonly DependencyProperty TopHeaderProperty = DependencyPropertyEx.Register<C1ScrollViewer, RenderFragment>(nameof(TopHeader), null, null, (c, o, n) => c.UpdateContentAndHeaders());

        [Parameter]
        public RenderFragment LeftHeader { get => (RenderFragment)GetValue(LeftHeaderProperty); set => SetValue(LeftHeaderProperty, value); }
        public static readonly DependencyProperty LeftHeaderProperty = DependencyPropertyEx.Register<C1ScrollViewer, RenderFragment>(nameof(LeftHeader), null, null, (c, o, n) => c.UpdateContentAndHeaders());

        [Parameter]
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1ScrollViewer, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility), ScrollBarVisibility.Auto);

        [Parameter]
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1ScrollViewer, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility), ScrollBarVisibility.Auto);

        private void SetValue(DependencyProperty dp, object value) => dp.SetValue(this, value, true);

        private object GetValue(DependencyProperty dp) => dp.GetValue(this);
    }
}
