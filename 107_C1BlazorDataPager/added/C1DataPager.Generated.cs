// Written for the build: the parameters that [C1DependencyProperty] marks on C1DataPager and no part
// holds, in the form the Core controls carry them.
using C1.Blazor.Core;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.DataPager
{
    partial class C1DataPager
    {
        /// <summary>
        /// Gets or sets the paged collection the pager navigates.
        /// </summary>
        [Parameter]
        public IDataCollection<object> Source { get => (IDataCollection<object>)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public static readonly DependencyProperty SourceProperty = DependencyPropertyEx.Register<C1DataPager, IDataCollection<object>>(nameof(Source), null, null, (c, o, n) => c.OnSourceChanged(o, n));

        /// <summary>
        /// Gets or sets the style of the pager's buttons.
        /// </summary>
        [Parameter]
        public C1Style ButtonStyle { get => (C1Style)GetValue(ButtonStyleProperty); set => SetValue(ButtonStyleProperty, value); }
        public static readonly DependencyProperty ButtonStyleProperty = DependencyPropertyEx.Register<C1DataPager, C1Style>(nameof(ButtonStyle), null);

        /// <summary>
        /// Gets or sets the style of the current page's button.
        /// </summary>
        [Parameter]
        public C1Style CurrentButtonStyle { get => (C1Style)GetValue(CurrentButtonStyleProperty); set => SetValue(CurrentButtonStyleProperty, value); }
        public static readonly DependencyProperty CurrentButtonStyleProperty = DependencyPropertyEx.Register<C1DataPager, C1Style>(nameof(CurrentButtonStyle), null);
    }
}
