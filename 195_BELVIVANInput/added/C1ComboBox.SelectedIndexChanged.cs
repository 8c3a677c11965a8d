// Written from its callers in the WPF pivot (part 014, the format editor's fiscal-year and step combo boxes): the
// event that tells the selected index has changed, with the old and new index.
using System;
using BELVIVAN.Core;

namespace BELVIVAN.Input
{
    public partial class C1ComboBox
    {
        private int _lastSelectedIndex = -1;

        /// <summary>
        /// Occurs when the <see cref="System.Windows.Controls.Primitives.Selector.SelectedIndex"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> SelectedIndexChanged;

        void RaiseSelectedIndexChanged()
        {
            int index = SelectedIndex;
            if (index != _lastSelectedIndex)
            {
                var e = new PropertyChangedEventArgs<int>() { OldValue = _lastSelectedIndex, NewValue = index };
                _lastSelectedIndex = index;
                SelectedIndexChanged?.Invoke(this, e);
            }
        }
    }
}
