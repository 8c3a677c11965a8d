using System;
using C1.Win.Document.Serialization;


namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a collection of <see cref="Chart3DPoint"/> objects.
    /// </summary>
    public class Chart3DPointsCollection : ChartObjectCollection<Chart3DPoint>
    {
        #region Construction
        /// <summary>
        /// Owning series of the collection; set once at construction and never reassigned here.
        /// </summary>
        private readonly Chart3DPointSeries _parent;
        internal Chart3DPointsCollection(Chart3DPointSeries parent)
        {
            _parent = parent;
        }
        #endregion

        #region Public Interface

        internal Chart3DPointSeries Parent
        {
            get { return _parent; }
        }
        #endregion

        /// <summary>
        /// Used while loading saved settings; the object must be a Chart3DPoint, otherwise the cast
        /// throws InvalidCastException.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            Chart3DPoint point = (Chart3DPoint)obj;
            InternalAdd(point);
        }

        /// <summary>
        /// A point can belong to only one collection, so adding one that already has a Parent
        /// throws. Parent is set after the base call, so a failure in the base leaves the point
        /// unowned.
        /// </summary>
        internal override void OnInsertComplete(int index, Chart3DPoint point)
        {
            if (point.Parent != null)
            {
                throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Point"));
            }
            base.OnInsertComplete(index, point);
            point.Parent = this;
        }

        /// <summary>
        /// Clears ownership so the removed point can be added to this or another collection again.
        /// </summary>
        internal override void OnRemoveComplete(int index, Chart3DPoint point)
        {
            base.OnRemoveComplete(index, point);
            point.Parent = null;
        }

        /// <summary>
        /// Points are detached after the base call, which assumes the base still enumerates the
        /// items at that moment.
        /// </summary>
        internal override void OnClear()
        {
            base.OnClear();
            foreach (Chart3DPoint point in this)
            {
                point.Parent = null;
            }
        }

        /// <summary>
        /// Adds point object to the collection.
        /// </summary>
        /// <param name="point">The <see cref="Chart3DPoint"/> object to add.</param>
        public void Add(Chart3DPoint point)
        {
            InternalAdd(point);
        }

        /// <summary>
        /// Creates new <see cref="Chart3DPoint"/> object and adds it to the collection.
        /// </summary>
        public Chart3DPoint AddNewPoint()
        {
            Chart3DPoint point = new Chart3DPoint();
            Add(point);
            return point;
        }

        /// <summary>
        /// Removes the point object from the collection at the specified index.
        /// </summary>
        /// <param name="index">The index of the point object to remove.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the specified point object from the collection.
        /// </summary>
        /// <param name="point">The <see cref="Chart3DPoint"/> object item to remove.</param>
        public void Remove(Chart3DPoint point)
        {
            // Removing a point that is not in the collection does nothing and does not throw.
            int index = IndexOf(point);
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
    }
}
