/*
 * Keeps the shapes of one container in insertion order, while a SortedList keyed by Id gives
 * lookup by Id. Inserts, replacements, removals and clears go through the Collection<T> overrides,
 * which keep the list and the cache in step and set each added shape's Owner to the collection's
 * container.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELVIVAN.Word.Objects;
using static BELVIVAN.Word.Objects.Strings;

namespace BELVIVAN.Word.Canvas
{
    internal class ShapeCollection : Collection<DrawingShape>
    {
        private SortedList<int, DrawingShape> _cache;
        private IShapeContainer _owner;

        internal ShapeCollection(IShapeContainer container)
        {
            _cache = new SortedList<int, DrawingShape>();
            _owner = container;
        }

        public IShapeContainer Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Looks the Id up in the cache, then searches the list linearly for that shape; returns -1
        /// when the Id is unknown.
        /// </summary>
        public int IndexOf(int id)
        {
            if (_cache.ContainsKey(id))
            {
                return IndexOf(_cache[id]);
            }
            return -1;
        }

        /// <summary>
        /// Returns false for an unknown Id. Otherwise the base Remove runs RemoveItem, which also
        /// drops the cache entry.
        /// </summary>
        public bool Remove(int id)
        {
            return _cache.ContainsKey(id) && Remove(_cache[id]);
        }

        /// <summary>
        /// Each shape is copied with DrawingShape.Clone and keeps its Id, and Add gives the copy
        /// the new container as owner.
        /// </summary>
        public ShapeCollection Clone(IShapeContainer container)
        {
            ShapeCollection sc = new ShapeCollection(container);
            foreach (DrawingShape shape in this)
            {
                sc.Add(shape.Clone());
            }
            return sc;
        }

        private void TestItem(DrawingShape item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException();
            }
            // Shapes still at the default Id of -1 collide here, so adding a second unnumbered
            // shape throws.
            if (_cache.ContainsKey(item.Id))
            {
                throw new System.ArgumentException(Errors.ExistShape);
            }
            // Owner is assigned before insertion, which is what lets FilledShape.Content adopt the
            // container later.
            item.Owner = _owner;
        }

        protected override void InsertItem(int index, DrawingShape item)
        {
            TestItem(item);
            base.InsertItem(index, item);
            _cache.Add(item.Id, item);
        }

        protected override void SetItem(int index, DrawingShape item)
        {
            // TestItem runs while the old shape's Id is still cached, so replacing an item with a
            // shape of the same Id, even itself, throws.
            TestItem(item);
            int id = Items[index].Id;
            if (_cache.ContainsKey(id))
            {
                _cache.Remove(id);
            }
            base.SetItem(index, item);
            _cache.Add(item.Id, item);
        }

        protected override void RemoveItem(int index)
        {
            int id = Items[index].Id;
            base.RemoveItem(index);
            if (_cache.ContainsKey(id))
            {
                _cache.Remove(id);
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _cache.Clear();
        }
    }
}
