/*
 * Holds one list entry: a set of values, its display text and its check state. SameTo compares all
 * three, matching the values element by element, and CopyFrom overwrites this entry with another's
 * state, sharing that entry's array rather than copying it.
 */
using System;
using System.Linq;

namespace C1.Win.FlexPivot.Internals
{
    internal class ItemModel
    {
        public ItemModel(Object[] values, string text, bool check)
        {
            Values = values;
            Text = text;
            Checked = check;
        }

        public Object[] Values { get; private set; }

        public string Text { get; private set; }

        public bool Checked { get; set; }

        public bool SameTo(ItemModel another)
        {
            return ValuesEqual(another) && Text == another.Text && Checked == another.Checked;
        }

        private bool ValuesEqual(ItemModel another)
        {
            // Two null arrays count as equal, null against non-null does not, and {1,2} equals a
            // separate array {1,2}.
            if (Values == null)
                return another.Values == null;

            return another.Values != null && Values.SequenceEqual(another.Values);
        }

        public void CopyFrom(ItemModel itemModel)
        {
            Values = itemModel.Values;
            Text = itemModel.Text;
            Checked = itemModel.Checked;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
