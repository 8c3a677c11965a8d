using System;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Items in this list are owned by one field; adding sets Owner and removing clears it.
    /// </summary>
    public class ParagraphItemCollection : ReportObjectList<ParagraphItem>
    {
        private ParagraphField _owner;

        internal ParagraphItemCollection(ParagraphField owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Owners are cleared before the list is emptied so detached items stop inheriting the
        /// field's font.
        /// </summary>
        internal override void ClearInt()
        {
            foreach (ParagraphItem item in Items)
            {
                item.Owner = null;
            }

            Items.Clear();
        }

        internal override void AddInt(ParagraphItem item)
        {
            item.Owner = _owner;
            Items.Add(item);
        }

        internal override void RemoveAtInt(int index)
        {
            Items[index].Owner = null;
            Items.RemoveAt(index);
        }

        internal override void MoveInt(int index, int newIndex)
        {
            MoveItem(index, newIndex);
        }

        internal override void InternalAdd(ParagraphItem item)
        {
            // An item can belong to only one field; adding one that is still attached throws
            // instead of sharing it.
            if (item.Owner != null)
                throw new Exception(Strings.ParagraphItemAlreadyHasParentParagraphField);

            base.InternalAdd(item);
        }

        public ParagraphText Add(string text)
        {
            ParagraphText ptext = new ParagraphText();
            // The plain string becomes the run's value rather than an expression.
            ptext.Text.Value = text;
            InternalAdd(ptext);
            return ptext;
        }

        /// <summary>
        /// Appends the given <see cref="ParagraphItem"/> to the content of this object.
        /// </summary>
        public void Add(ParagraphItem item)
        {
            InternalAdd(item);
        }

        /// <summary>
        /// Removes the <see cref="ParagraphItem"/> at the specified <paramref name="index"/> position of this object.
        /// </summary>
        /// <param name="index">The zero-based index of the <see cref="ParagraphItem"/> to remove.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the first occurrence of the specified <see cref="ParagraphItem"/> from this object.
        /// </summary>
        /// <param name="item">The <see cref="ParagraphItem"/> to remove from this object.</param>
        public void Remove(ParagraphItem item)
        {
            int index = IndexOf(item);
            if (index >= 0)
                InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes all <see cref="ParagraphItem"/>s from this object
        /// </summary>
        public void Clear()
        {
            ClearInt();
        }

        public override FlexReport Report
        {
            // Null when the collection has no owning field.
            get { return _owner != null ? _owner.ParentReport : null; }
        }
    }
}
