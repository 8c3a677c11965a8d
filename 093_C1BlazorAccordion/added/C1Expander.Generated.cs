// Written for the build: the members that [C1Control] and [C1DependencyProperty] mark on C1Expander and no
// part holds (constructor, UI set-up/tear-down calls, dependency properties), in the form the Core controls
// carry them. IsExpanded's change raises IsExpandedChanged (OnChangedEvent).
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Accordion
{
    partial class C1Expander
    {
        public C1Expander()
        {
            InitializeModel();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            InitializeUI();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                FinalizeUI();
            base.Dispose(disposing);
        }

        public static readonly DependencyProperty IsExpandedProperty = DependencyPropertyEx.Register<C1Expander, bool>(nameof(IsExpanded), false, null, (c, o, n) =>
        {
            c.OnIsExpandedChanged(o, n);
            c.IsExpandedChanged.InvokeAsync(n);
        });
        public static readonly DependencyProperty IsExpandableProperty = DependencyPropertyEx.Register<C1Expander, bool>(nameof(IsExpandable), true);
        public static readonly DependencyProperty ExpandDirectionProperty = DependencyPropertyEx.Register<C1Expander, ExpandDirection>(nameof(ExpandDirection), default(ExpandDirection));
        public static readonly DependencyProperty ExpandIconStyleProperty = DependencyPropertyEx.Register<C1Expander, C1Style>(nameof(ExpandIconStyle), null);
        public static readonly DependencyProperty ExpandIconTemplateProperty = DependencyPropertyEx.Register<C1Expander, RenderFragment<C1Style>>(nameof(ExpandIconTemplate), C1IconTemplate.ChevronDown);
        public static readonly DependencyProperty HeaderProperty = DependencyPropertyEx.Register<C1Expander, object>(nameof(Header), null);
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyPropertyEx.Register<C1Expander, RenderFragment<object>>(nameof(HeaderTemplate), null);
        public static readonly DependencyProperty HeaderStyleProperty = DependencyPropertyEx.Register<C1Expander, C1Style>(nameof(HeaderStyle), null);
        public static readonly DependencyProperty ExpandIconAlignmentProperty = DependencyPropertyEx.Register<C1Expander, ExpanderIconAlignment>(nameof(ExpandIconAlignment), ExpanderIconAlignment.Right);

        private void SetValue(DependencyProperty dp, object value) => dp.SetValue(this, value, true);

        private object GetValue(DependencyProperty dp) => dp.GetValue(this);
    }
}
