// Written from its caller in the WPF Gantt view (part 219, the filter grid's field combo box): the event that tells
// the selected item has changed.
using System;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
    public partial class C1ComboBox
    {
        /// <summary>
        /// Occurs when the <see cref="System.Windows.Controls.Primitives.Selector.SelectedItem"/> property changes.
        /// </summary>
        public event EventHandler SelectedItemChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            RaiseSelectedIndexChanged();
        }
    }
}
