using System;
using System.Linq;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// The collection of chart labels.
    /// </summary>
    public class ChartLabelsCollection : ChartObjectCollection<ChartLabel>
    {
        private readonly ChartLabels _chartLabels;

        internal ChartLabelsCollection(ChartLabels chartLabels)
        {
            _chartLabels = chartLabels;
        }

        internal ChartLabels ChartLabels
        {
            get { return _chartLabels; }
        }

        /// <summary>
        /// Loading goes through the same path as Add, so loaded labels are also named and parented.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            var label = (ChartLabel)obj;
            InternalAdd(label);
        }

        /// <summary>
        /// Naming happens here, before the insert completes, so the label already has a name when
        /// the collection reports the change.
        /// </summary>
        internal override void OnInsert(int index, ChartLabel item)
        {
            base.OnInsert(index, item);
            
            InitLabel(item);
        }

        /// <summary>
        /// A label may belong to only one collection at a time, so one that already has a parent is
        /// rejected before it is linked to this collection.
        /// </summary>
        internal override void OnInsertComplete(int index, ChartLabel label)
        {
            if (label.Parent != null)
            {
                throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, nameof(ChartLabel)));
            }
            base.OnInsertComplete(index, label);

            label.Parent = this;
        }

        internal override void OnRemove(int index, ChartLabel label)
        {
            base.OnRemove(index, label);

            label.Parent = null;
        }

        /// <summary>
        /// Parent links are cleared after the base clear, so the loop only touches whatever items
        /// are still enumerable at that point.
        /// </summary>
        internal override void OnClear()
        {
            base.OnClear();
            foreach (var label in this)
            {
                label.Parent = null;
            }
        }
        
        /// <summary>
        /// Adds the label.
        /// </summary>
        /// <param name="label">The chart label.</param>
        public void Add(ChartLabel label)
        {
            InternalAdd(label);
        }

        /// <summary>
        /// Adds the new label to the collection.
        /// </summary>
        public ChartLabel AddNewLabel()
        {
            var label = new ChartLabel();
            Add(label);
            return label;
        }

        /// <summary>
        /// Removes the label at the specified position from the collection.
        /// </summary>
        /// <param name="index">The position of the label to remove.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the specified chart label from the collection.
        /// </summary>
        /// <param name="label">The chart label to remove.</param>
        public void Remove(ChartLabel label)
        {
            // Removing a label that is not in the collection does nothing and raises no error.
            var index = IndexOf(label);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            InternalClear();
        }

        /// <summary>
        /// A label with no name gets the first free "LabelN" name, starting at "Label0". For
        /// example, if Label0 and Label1 are taken, the new label becomes Label2.
        /// </summary>
        private void InitLabel(ChartLabel label)
        {
            if (string.IsNullOrEmpty(label.Name))
            {
                // Names are compared by hash code, so a candidate whose hash matches an existing
                // name is skipped even when the text differs. This can only skip names and never
                // reuse one. The loop ends because only finitely many names exist.
                var hashCodes = this.Select(lbl => lbl.Name.GetHashCode()).ToList();
                for (int n = 0; ; n++)
                {
                    string name = "Label" + n.ToString();
                    int hash = name.GetHashCode();
                    if (!hashCodes.Contains(hash))
                    {
                        label.Name = name;
                        break;
                    }
                }
            }
        }
    }
}
