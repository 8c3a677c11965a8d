/*
 * Edits a single-valued parameter through an editable combo box filled from the allowed values. A
 * selection change only marks the value as changed and clears the error; the base change flow runs
 * when the drop-down closes after such a change. Loading adds a None item for a nullable parameter
 * without a null entry, then selects the item matching the parameter. When the value isn't in the
 * list, it falls back to the null item or to a prompt item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Input;
using BELVIVAN.Viewer.Resources;

namespace BELVIVAN.Viewer
{
    internal class ComboParamSection : BaseParamSection
    {
        #region Fields
        /// <summary>
        /// Set by any selection change and cleared when the drop-down closes, so each close after a
        /// change commits once.
        /// </summary>
        private bool _valueUpdated;
        #endregion

        #region Properties
        private C1ComboBox C1ComboBox { get { return (C1ComboBox)this._inputElement; } }
        #endregion

        #region UI
        internal override FrameworkElement CreateInputElement()
        {
            C1ComboBox cb = new C1ComboBox();
            cb.Style = (Style)this._pView.Resources["rpCombo"];
            cb.IsEditable = true;
            cb.SelectionChanged += delegate (object sender, SelectionChangedEventArgs e)
            {
                this._valueUpdated = true;
                base.HideErrText();
            };
            cb.IsDropDownOpenChanged += delegate (object sender, PropertyChangedEventArgs<bool> e)
            {
                if (!cb.IsDropDownOpen && this._valueUpdated)
                {
                    this._valueUpdated = false;
                    this.OnValueChanged();
                }
            };

            return cb;
        }

        internal override void InternalCopyValueToSection()
        {
            LabeledValues lvs = this._p.AllowedValues;
            C1ComboBox cb = this.C1ComboBox;
            ComboBoxItemsCollection items = cb.Items;
            items.Clear();
            int nullIdx = -1;

            //Allow nulls in the lists per COMDN-7925
            object value = null;
            
            for (int outerIdx = 0; outerIdx < lvs.Count; outerIdx++)
            {
                LabeledValue lv = lvs[outerIdx];
                value = this.CoerceValue(lv.Value);

                bool skip = false;
                // An entry is dropped only if an earlier one has the same label and an equal
                // coerced value, so equal values under different labels both stay. Example:
                // ("A",1), ("A",1), ("B",1) give two items.
                for (int innerIdx = 0; innerIdx < outerIdx; innerIdx++)
                {
                    LabeledValue lv2 = lvs[innerIdx];
                    if (lv.Label == lv2.Label)
                    {
                        object compareValue = CoerceValue(lv2.Value);
                        
                        if (value != null)
                        {
                            skip = value.Equals(compareValue);
                        }
                        else
                        {
                            skip = compareValue == null;
                        }

                        if(skip)
                        {
                            break;
                        }
                    }
                }

                if (!skip)
                {
                    C1ComboBoxItem item = new BELVIVAN.Input.C1ComboBoxItem();
                    item.Content = lv.Label;
                    if (value == null)
                    {
                        nullIdx = items.Count;
                    }
                    else
                    {
                        item.Tag = value;
                    }
                    items.Add(item);
                }
            }

            // A nullable parameter always gets a way to pick null: a None item at the top when the
            // list has no null entry.
            if (nullIdx < 0 && this._p.Nullable)
            {
                C1ComboBoxItem noneItem = new BELVIVAN.Input.C1ComboBoxItem();
                noneItem.Content = Resources.Resources.NoneLabel;
                items.Insert(0, noneItem);
                nullIdx = 0;
            }

            cb.IsEnabled = items.Count > 0;

            //Can be not found if parameter is not nullable and list has no null values
            bool selected = false;

            value = this.CoerceValue(this._p.Value);
            // A null value matches the first item without a Tag; otherwise the first item whose
            // Tag equals the coerced value is chosen.
            for (int idx = 0; idx < items.Count; idx++)
            {
                if (value == null)
                {
                    if (items[idx].Tag == null)
                    {
                        selected = true;
                    }
                }
                else
                {
                    if (value.Equals(items[idx].Tag))
                    {
                        selected = true;
                    }
                }

                if (selected)
                {
                    cb.SelectedIndex = idx;
                    break;
                }
            }

            // Reached when the parameter's value isn't in the list, including a null value for a
            // non-nullable parameter whose list has no null entry.
            if (!selected)
            {
                //Something bad have happened, no value found
                this.CopyValueToParameter();

                // The null item always exists here, since None was inserted above whenever a
                // nullable list had no null entry.
                if (this._p.Nullable)
                {
                    cb.SelectedIndex = nullIdx;
                }
                else
                {
                    // The prompt item has no Tag, so InternalCheckValue reports that no value is
                    // selected until the user picks a real item.
                    BELVIVAN.Input.C1ComboBoxItem comboLastEditedItem = new C1ComboBoxItem();
                    comboLastEditedItem.Content = Resources.Resources.SelectorComboSelectText;
                    items.Insert(0, comboLastEditedItem);
                    cb.SelectedIndex = 0;
                }
            }
        }

        internal override bool IsNull
        {
            get
            {
                int idx = this.C1ComboBox.SelectedIndex;
                // No selection, or an item without a Tag such as None or the prompt, counts as
                // null.
                return idx < 0 || this.C1ComboBox.Items[idx].Tag == null;
            }
        }

        /// <summary>
        /// Sets an error for a required parameter without a tagged selection but still returns
        /// true, and CopyValueToParameter then keeps the old value.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            object value = null;
            C1ComboBox cb = this.C1ComboBox;
            int idx = cb.SelectedIndex;
            if (idx >= 0)
            {
                value = cb.Items[idx].Tag;
            }

            if (!this._p.Nullable && value == null)
            {
                errMsg = Resources.Resources.ValueIsNotSelected;
            }
            return true;
        }

        internal override void CopyValueToParameter()
        {
            C1ComboBox cb = this.C1ComboBox;
            int idx = cb.SelectedIndex;
            object value = idx >= 0 ? cb.Items[idx].Tag : null;

            // A null selection is written only for a nullable parameter.
            if (value != null || this._p.Nullable)
            {
                this._p.Value = value;
            }
        }
        #endregion
    }
}
