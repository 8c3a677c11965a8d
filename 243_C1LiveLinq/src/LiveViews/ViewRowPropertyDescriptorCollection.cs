/*
 * Holds a read-only, strongly typed set of ViewRowPropertyDescriptor entries on top of
 * PropertyDescriptorCollection. The constructor stamps each descriptor's Ordinal with its array
 * position, and the typed indexers and IList members forward to the base collection with a cast.
 * Because the base is built read-only, every mutating member (Add, Insert, Remove, RemoveAt,
 * Clear) ends in the base's NotSupportedException.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace C1.LiveLinq.LiveViews
{
	[DebuggerTypeProxy(typeof(SequenceDebugView))]
    class ViewRowPropertyDescriptorCollection : PropertyDescriptorCollection, IList<ViewRowPropertyDescriptor>
    {
		/// <summary>
		/// Shared instance with no descriptors.
		/// </summary>
		internal static readonly ViewRowPropertyDescriptorCollection Empty
			= new ViewRowPropertyDescriptorCollection(EmptyArray<ViewRowPropertyDescriptor>.Instance); 

        internal ViewRowPropertyDescriptorCollection(ViewRowPropertyDescriptor[] properties)
            : base(properties.Cast<PropertyDescriptor>().ToArray(), readOnly: true)
        {
            // Descriptors are shared references, so adding the same descriptor to a second
            // collection overwrites the Ordinal set by the first.
            for (int index = 0; index < properties.Length; ++index)
            {
                ((IViewRowProperty)properties[index]).Ordinal = index;
            }
        }

        /// <summary>
        /// Hides the base enumerator; the as-cast would yield null for other descriptor types, but
        /// the constructor only admits ViewRowPropertyDescriptor.
        /// </summary>
        public new IEnumerator<ViewRowPropertyDescriptor> GetEnumerator()
        {
            var iter = base.GetEnumerator();
            while (iter.MoveNext())
            {
                ViewRowPropertyDescriptor item = iter.Current as ViewRowPropertyDescriptor;
                yield return item;
            }
        }

        internal IEnumerable<PropertyDescriptor> EnumerableItemProperties()
        {
            // Iterates through the typed enumerator above and yields each wrapped item descriptor,
            // in collection order.
            foreach (IViewRowProperty item in this)
            {
                yield return item.ItemProperty;
            }
        }

        public new ViewRowPropertyDescriptor this[int index]
        {
            get { return (ViewRowPropertyDescriptor)base[index]; }
        }
        public new ViewRowPropertyDescriptor this[string name]
        {
            // The base lookup is case-sensitive and returns null for an unknown name, so this
            // returns null rather than throwing.
            get { return (ViewRowPropertyDescriptor)base[name]; }
        }

        int IList<ViewRowPropertyDescriptor>.IndexOf(ViewRowPropertyDescriptor item)
        {
            return this.IndexOf(item);
        }

        void IList<ViewRowPropertyDescriptor>.Insert(int index, ViewRowPropertyDescriptor item)
        {
            this.Insert(index, item);
        }

        ViewRowPropertyDescriptor IList<ViewRowPropertyDescriptor>.this[int index]
        {
            get { return this[index]; }
            set { throw new System.NotSupportedException(); }
        }

        void ICollection<ViewRowPropertyDescriptor>.Add(ViewRowPropertyDescriptor item)
        {
            this.Add(item);
        }

        bool ICollection<ViewRowPropertyDescriptor>.Contains(ViewRowPropertyDescriptor item)
        {
            return this.Contains(item);
        }

        void ICollection<ViewRowPropertyDescriptor>.CopyTo(ViewRowPropertyDescriptor[] array, int arrayIndex)
        {
            this.CopyToArray(array, arrayIndex);
        }

        bool ICollection<ViewRowPropertyDescriptor>.IsReadOnly
        {
            get { return ((System.Collections.IList)this).IsReadOnly; }
        }

        bool ICollection<ViewRowPropertyDescriptor>.Remove(ViewRowPropertyDescriptor item)
        {
            // The read-only base throws before true can be returned.
            this.Remove(item);
            return true;
        }

        void IList<ViewRowPropertyDescriptor>.RemoveAt(int index)
        {
            this.RemoveAt(index);
        }

        int ICollection<ViewRowPropertyDescriptor>.Count
        {
            get { return this.Count; }
        }

        void ICollection<ViewRowPropertyDescriptor>.Clear()
        {
            this.Clear();
        }
    }
}
