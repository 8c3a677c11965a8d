// Written for the build: the scroll viewer 158's C1AutoCompleteTextBox (WinUI edition, compiled here through
// BELVIVAN.Core's WpfEdition step) finds in its template. WinUI's ScrollViewer tells the view it is about to show
// (ViewChanging), which WPF's lacks; the box's template parts "ContentElement" and "AutoComplete" are this WPF
// ScrollViewer, which raises ViewChanging with the offsets it scrolls to. Nested, so that the box's files name it
// as ScrollViewer and no other class of the namespace sees it.
using System;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
    public partial class C1AutoCompleteTextBox
    {
        /// <summary>
        /// WPF's scroll viewer with WinUI's ViewChanging event.
        /// </summary>
        internal class ScrollViewer : System.Windows.Controls.ScrollViewer
        {
            /// <summary>
            /// Occurs as the viewer scrolls, with the offsets it scrolls to.
            /// </summary>
            public event EventHandler<ScrollViewerViewChangingEventArgs> ViewChanging;

            protected override void OnScrollChanged(ScrollChangedEventArgs e)
            {
                if (e.HorizontalChange != 0 || e.VerticalChange != 0)
                    ViewChanging?.Invoke(this, new ScrollViewerViewChangingEventArgs(new ScrollViewerView(e.HorizontalOffset, e.VerticalOffset)));
                base.OnScrollChanged(e);
            }
        }
    }
}
