/*
 * Edits a multi-valued parameter as a multi-select list built from the allowed values, dropping
 * duplicate entries and any null entry after the first. Loading fills the list and defers
 * selecting the parameter's values to a one-shot LayoutUpdated handler. That handler writes the
 * selection back when some values couldn't be matched. Selection changes only clear the error
 * line, and the selected items' tags reach the parameter as an object array.
 */
using System.Windows.Controls;

namespace BELVIVAN.Viewer
{
    internal class CheckListParamSection : BaseParamSection
    {
        #region Fields
        /// <summary>
        /// Position of the single item standing for null, or -1 when the allowed values contain
        /// none; that item has no Tag.
        /// </summary>
        private int _nullIndex;
        #endregion

        #region Properties
        private ListBox ListBox { get { return (ListBox)this._inputElement; } }
        #endregion

        #region UI
        internal override System.Windows.FrameworkElement CreateInputElement()
        {
            ListBox lb = new ListBox()
            {
                Style = (System.Windows.Style)this._pView.Resources["rpCombo"],
                SelectionMode = SelectionMode.Multiple
            };

            lb.SelectionChanged += delegate (object sender, SelectionChangedEventArgs e)
            {
                this.HideErrText();
            };
            return lb;
        }

        internal override void InternalCopyValueToSection()
        {
            //Handle LayoutUpdated in Section_LayoutUpdated
            BELVIVAN.Document.LabeledValues lvs = this._p.AllowedValues;
            ListBox lb = this.ListBox;
            ItemCollection items = lb.Items;
            items.Clear();
            this._nullIndex = -1;

            //Allow nulls in the lists per COMDN-7925
            object value = null;
            for (int outerIdx = 0; outerIdx < lvs.Count; outerIdx++)
            {
                BELVIVAN.Document.LabeledValue lv = lvs[outerIdx];
                // Values are coerced so that entries differing only in numeric type count as
                // duplicates.
                value = this.CoerceValue(lv.Value);

                bool skip = false;

                if (value == null)
                {
                    // Only the first null entry is kept.
                    skip = this._nullIndex >= 0;
                }
                else
                {
                    // A non-null value is dropped if any earlier entry has an equal coerced value,
                    // whatever its label. Example: values 1, 2, 1 give two items.
                    for (int innerIdx = 0; innerIdx < outerIdx; innerIdx++)
                    {
                        if (value.Equals(this.CoerceValue(lvs[innerIdx].Value)))
                        {
                            skip = true;
                            break;
                        }
                    }
                }

                if (!skip)
                {
                    ListBoxItem item = new ListBoxItem();
                    item.Content = lv.Label;
                    if(value == null)
                    {
                        this._nullIndex = items.Count;
                    }
                    else
                    {
                        item.Tag = value;
                    }

                    items.Add(item);
                }
            }

            // An empty allowed list disables the control.
            lb.IsEnabled = items.Count > 0;

            // Selection waits for the next layout pass; the handler removes itself after one run.
            this.ParametersView.LayoutUpdated += this.Section_LayoutUpdated;
        }

        private void Section_LayoutUpdated(object sender, object e)
        {
            this.ParametersView.LayoutUpdated -= Section_LayoutUpdated;

            // A null parameter value leaves every item unselected.
            object pValue = CoerceValue(this._p.Value);
            if (pValue == null)
            {
                return;
            }

            ListBox lb = this.ListBox;
            ItemCollection items = lb.Items;
            // A single value is treated as a one-element array.
            object[] pValues = pValue as object[];
            if(pValues == null)
            {
                pValues = new object[] { pValue };
            }

            int checkedCount = 0;
            for (int pIdx = 0; pIdx < pValues.Length; pIdx++)
            {
                object pv = CoerceValue(pValues[pIdx]);
                if (pv == null)
                {
                    if(this._nullIndex >= 0)
                    {
                        ListBoxItem item = (ListBoxItem)items[this._nullIndex];
                        if (!item.IsSelected)
                        {
                            item.IsSelected = true;
                            checkedCount++;
                        }
                    }
                    continue;
                }

                // Selects the first matching item not yet selected, so a value repeated in the
                // parameter selects nothing more.
                for (int idx = 0; idx < items.Count; idx++)
                {
                    ListBoxItem item = (ListBoxItem)items[idx];
                    if (pv.Equals(item.Tag) && !item.IsSelected)
                    {
                        item.IsSelected = true;
                        checkedCount++;
                        break;
                    }
                }
            }

            // A value that matched no item, or was repeated, makes the counts differ, and the
            // parameter is then replaced by the current selection. Example: value {1, 7} with
            // items 1, 2, 3 selects only 1, so the parameter becomes {1}.
            if (pValues.Length != checkedCount)
            {
                this.CopyValueToParameter();
            }
        }

        internal override bool IsNull
        {
            get
            {
                return this._p.Nullable && this.ListBox.SelectedItems.Count == 0;
            }
        }

        /// <summary>
        /// A required parameter with nothing selected gets an error message, but the check still
        /// passes. CheckValue therefore writes anyway, and CopyValueToParameter leaves the value
        /// unchanged.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!this._p.Nullable && this.ListBox.SelectedItems.Count == 0)
            {
                errMsg = Resources.Resources.ValueIsNotSelected;
            }
            return true;
        }

        internal override void CopyValueToParameter()
        {
            System.Collections.IList selItems = this.ListBox.SelectedItems;
            int count = selItems.Count;

            if (count == 0)
            {
                if(this._p.Nullable)
                {
                    this._p.Value = null;
                }
                return;
            }

            object[] v = new object[count];
            for (int i = 0; i < count; i++)
            {
                // The null item carries no Tag, so selecting it puts a null element in the array.
                v[i] = ((ListBoxItem)selItems[i]).Tag;
            }
            this._p.Value = v;
        }
        #endregion
    }
}
