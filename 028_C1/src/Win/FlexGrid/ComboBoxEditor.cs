/*
 * Lets code outside the grid inspect the grid's active editor when that editor is a ComboBox.
 * Every member reads the editor afresh through _flex, so the wrapper holds no state of its own and
 * stays valid across edits. Getters return -1 or null when no ComboBox editor is active.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents the wrapper class that allows to configure ComboBox editor for current cell.
    /// </summary>
    public class ComboBoxEditor
    {
        #region ** fields

		private C1FlexGridBase _flex;

        #endregion

        #region ** ctor

        internal ComboBoxEditor(C1FlexGridBase flex)
        {
            _flex = flex;
        }

		#endregion

        #region ** object model

        /// <summary>
        /// Null when the grid has no editor or its editor is not a ComboBox; the setters below use
        /// it without that check.
        /// </summary>
        private ComboBox ComboBox
		{
            get { return _flex.Editor as ComboBox; }
        }

        public int SelectedIndex
        {
            get
            {
                if (ComboBox == null)
                {
                    return -1;
                }
                return ComboBox.SelectedIndex;
            }
            set
            {
                ComboBox.SelectedIndex = value;
            }
        }

        public object SelectedItem
        {
            get
            {
                if (ComboBox == null)
                {
                    return null;
                }
                return ComboBox.SelectedItem;
            }
            set
            {
                ComboBox.SelectedItem = value;
            }
        }

        /// <summary>
        /// Performs a reverse lookup through the DataMap of the current cell's display style and
        /// returns the first key whose mapped value equals the selected item. A multi-column item
        /// also matches a map value equal to its Items joined with tabs, so an item with Items A
        /// and B matches the value "A\tB". Returns null when there is no ComboBox, no map, or no
        /// match.
        /// </summary>
        public object SelectedKey
        {
            get
            {
                if (ComboBox != null)
                {
                    IDictionary dict = _flex.GetCellStyleDisplay(_flex.Row, _flex.Col).DataMap;
                    if (dict != null)
                    {
                        object cbitem = ComboBox.SelectedItem;
                        foreach (object key in dict.Keys)
                        {
                            if (object.Equals(dict[key], cbitem) ||
                                (cbitem is GridEditorComboBox.MultiColumnItem && object.Equals(dict[key], string.Join("\t", ((GridEditorComboBox.MultiColumnItem)cbitem).Items))))
                            {
                                return key;
                            }
                        }
                    }
                }
                return null;
            }
        }

        public IList Items
        {
            get
            {
                if (ComboBox == null)
                {
                    return null;
                }
                return ComboBox.Items;
            }
        }

        #endregion
    }
}
