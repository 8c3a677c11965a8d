// Written from its callers (231's colour picker puts its basic and advanced pages in a C1TabControl template
// part and hides the strip's lone tab through ShowSingleTab); no part holds the tab control.
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.TabControl
{
    /// <summary>
    /// A tab control whose strip can be hidden while it holds a single tab.
    /// </summary>
    public class C1TabControl : System.Windows.Controls.TabControl
    {
        /// <summary>
        /// Identifies the <see cref="ShowSingleTab"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSingleTabProperty = DependencyPropertyEx.Register<C1TabControl, bool>(
            nameof(ShowSingleTab), true, null, (c, o, n) => c.UpdateTabStrip());

        static C1TabControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TabControl), new FrameworkPropertyMetadata(typeof(C1TabControl)));
        }

        /// <summary>
        /// Gets or sets whether the tab strip shows when the control holds a single tab.
        /// </summary>
        public bool ShowSingleTab
        {
            get { return (bool)GetValue(ShowSingleTabProperty); }
            set { SetValue(ShowSingleTabProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TabItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1TabItem;
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            UpdateTabStrip();
        }

        /// <summary>
        /// Collapses the header of a lone tab when ShowSingleTab is false; shows every header otherwise.
        /// </summary>
        private void UpdateTabStrip()
        {
            bool hideLone = !ShowSingleTab && Items.Count == 1;
            foreach (object item in Items)
            {
                var tab = item as TabItem ?? ItemContainerGenerator.ContainerFromItem(item) as TabItem;
                if (tab != null)
                {
                    tab.Visibility = hideLone ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }
    }

    /// <summary>
    /// A tab of a <see cref="C1TabControl"/>.
    /// </summary>
    public class C1TabItem : TabItem
    {
        static C1TabItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TabItem), new FrameworkPropertyMetadata(typeof(C1TabItem)));
        }
    }
}
