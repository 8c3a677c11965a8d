/*
 * Ordered list of gradient points that keeps each point's Owner pointing back at it and calls the
 * control's OnPointsChanged after each insert, replace, remove, clear or sort.
 */
namespace GardeRel.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class GradientPointCollection : Collection<GradientPoint>
    {
        private GradientPointsControl _owner = null;

        public GradientPointCollection(GradientPointsControl owner)
            : base()
        {
            _owner = owner;
        }

        protected internal virtual void NotifyOwner()
        {
            if (_owner != null)
                _owner.OnPointsChanged(this);
        }

        protected override void ClearItems()
        {
            // Points are detached before the list empties, so later edits to them notify no one.
            foreach (GradientPoint point in this)
                point.Owner = null;
            base.ClearItems();
            NotifyOwner();
        }

        protected override void InsertItem(int index, GradientPoint item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
            NotifyOwner();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            NotifyOwner();
        }

        protected override void SetItem(int index, GradientPoint item)
        {
            // The replaced point is detached before the new one is attached.
            this[index].Owner = null;
            item.Owner = this;
            base.SetItem(index, item);
            NotifyOwner();
        }

        private class Comparer : IComparer<GradientPoint>
        {
            public static readonly Comparer Instance = new Comparer();

            int IComparer<GradientPoint>.Compare(GradientPoint x, GradientPoint y)
            {
                // Math.Sign turns the float difference into -1, 0 or 1, where casting a difference
                // such as 0.25 to int would give 0.
                return Math.Sign(x.Position - y.Position);
            }
        }

        /// <summary>
        /// Sorting the inner List bypasses SetItem, so ownership is unchanged; List.Sort is not
        /// stable, so points at equal positions may swap.
        /// </summary>
        public void Sort()
        {
            ((List<GradientPoint>)Items).Sort(Comparer.Instance);
            NotifyOwner();
        }
    }
}
