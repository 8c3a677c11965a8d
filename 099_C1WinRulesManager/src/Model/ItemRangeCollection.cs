/*
 * A bindable list of item ranges that round-trips through a semicolon-separated text form.
 * SetRange parses the text, choosing a range type for each segment from its punctuation. It checks
 * every parsed range and replaces the contents only when all of them pass. ToString writes the
 * same ';'-joined form back, and the copy constructor and Clone add each item's Clone() result
 * instead of the item itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Win.RulesManager.Model
{
    public class ItemRangeCollection : BindingList<IItemRange>, IItemRangeCollection
    {
        public ItemRangeCollection()
        {
        }

        public ItemRangeCollection(ItemRangeCollection prototype)
        {
            // A null or empty prototype yields an empty collection.
            if (prototype == null || prototype.Count() == 0)
                return;

            foreach (var item in prototype)
                this.Add((IItemRange)item.Clone());
        }

        public void AddRange(IEnumerable<IItemRange> ranges)
        {
            if (ranges == null || ranges.Count() == 0)
                return;

            foreach (var item in ranges)
                this.Add(item);
        }

        /// <summary>
        /// Returns false on the first segment that fails its check, without touching the current
        /// items. Null or empty text clears the collection and counts as success.
        /// </summary>
        public bool SetRange(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                this.Clear();
                return true;
            }

            var newItems = new List<IItemRange>();
            var items = text.Split(';');
            foreach (var item in items)
            {
                // Empty segments, as in "a;;b" or a trailing ';', are skipped.
                if (string.IsNullOrEmpty(item))
                    continue;

                if (!item.Contains(':'))
                {
                    // Range single field/fields (rowRange)
                    var range = new FieldRange(item);
                    if (range.Fields == null || range.Fields.Count() == 0 || range.Fields.Contains(null))
                        return false;
                    newItems.Add(range);
                    continue;
                }

                // "1:5" becomes an ItemRange. "1:5:3" splits into three parts, and any segment
                // with '[' is not handled here, so both fall through to CustomItemRange.
                if (!item.Contains('[') && (item.Split(':').Length == 2))
                {
                    // Range rows
                    var range = new ItemRange(item);
                    if (range.FirstItem < 0 || range.LastItem < 0)
                        return false;
                    newItems.Add(range);
                    continue;
                }

                // Range rows, fields
                var range2 = new CustomItemRange(item);
                if (range2.Fields == null || range2.Fields.Count() == 0 || range2.Fields.Contains(null)
                    || range2.FirstItem < 0 || range2.LastItem < 0)
                    return false;
                newItems.Add(range2);
            }

            // Replacement happens only after every segment has parsed.
            this.Clear();
            AddRange(newItems);

            return true;
        }

        public override string ToString()
        {
            if (Count == 0)
                return string.Empty;

            // Null entries are skipped rather than written as empty segments.
            return string.Join(";", this.Where(x => x != null).Select(x => x.ToString()));
        }

        public object Clone()
        {
            return new ItemRangeCollection(this);
        }
    }
}
