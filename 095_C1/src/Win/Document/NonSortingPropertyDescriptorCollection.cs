/*
 * A property descriptor collection whose Sort overloads all return the same collection unchanged.
 * The converters above rely on this so a property grid shows sub-properties in the order they were
 * listed.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NonSortingPropertyDescriptorCollection : PropertyDescriptorCollection
    {
		public NonSortingPropertyDescriptorCollection(PropertyDescriptor[] propertyDescriptors)
			: base(propertyDescriptors)
		{ }

        /// <summary>
        /// Returning this, not a sorted copy, is what keeps the constructor's order.
        /// </summary>
        public override PropertyDescriptorCollection Sort()
        {
            return this;
        }

        public override PropertyDescriptorCollection Sort(string[] names)
        {
            return this;
        }

        public override PropertyDescriptorCollection Sort(string[] names, System.Collections.IComparer comparer)
        {
            return this;
        }

        public override PropertyDescriptorCollection Sort(System.Collections.IComparer comparer)
        {
            return this;
        }
    }
}
