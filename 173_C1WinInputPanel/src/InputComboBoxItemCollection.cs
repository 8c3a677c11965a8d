/*
 * Adds text-based helpers to the component collection for combo-box items. Each text is wrapped in
 * a new InputOption and added through List, so the base collection's validation and insert hooks
 * run. Lookups scan the items for an InputOption whose Text exactly matches the given string.
 */
using System;

namespace C1.Win.InputPanel
{
    public class InputComboBoxItemCollection : InputComponentCollection
    {
        internal InputComboBoxItemCollection(InputComboBox comboBox)
            : base(comboBox)
        {
        }

        public int AddText(string text)
        {
            // Returns the index at which the new option was added.
            return List.Add(new InputOption(text));
        }

        public void AddText(string[] textItems)
        {
            // A null array is ignored. Each entry, null included, becomes its own InputOption in
            // array order.
            if (textItems != null)
            {
                for (int i = 0; i < textItems.Length; i++)
                {
                    this.List.Add(new InputOption(textItems[i]));
                }
            }
        }

        public void InsertText(int index, string text)
        {
            List.Insert(index, new InputOption(text));
        }

        public void RemoveText(string text)
        {
            // Removes only the first option with matching text; unknown or null text does nothing.
            int index = IndexOfText(text);
            if (index >= 0)
            {
                this.List.RemoveAt(index);
            }
        }

        public bool ContainsText(string text)
        {
            // The match is exact and case-sensitive. Items that are not InputOption are skipped,
            // and null text gives false.
            if (text != null)
            {
                System.Collections.ArrayList list = this.InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    InputOption option = list[i] as InputOption;
                    if (option != null && text.Equals(option.Text))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public int IndexOfText(string text)
        {
            // Returns the index of the first match, or -1 for null text or no match.
            if (text != null)
            {
                System.Collections.ArrayList list = this.InnerList;
                for (int i = 0; i < list.Count; i++)
                {
                    InputOption option = list[i] as InputOption;
                    if (option != null && text.Equals(option.Text))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
