// The WinForms edition's copy of 219_BELVIVAN/src/C1/GanttView/TaskComparer.cs (no part of this edition holds it),
// in the namespace its callers here use.
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.GanttView
{
	/// <summary>
	/// An implementation of the generic class for the comparer.
	/// </summary>
	public class TaskComparer : IComparer<Task>
	{
		private List<PropertyComparerInfo> _properties;
		/// <summary>
		/// Gets the list of all PropertyDescriptors that will be compared.
		/// </summary>
		public List<PropertyComparerInfo> Properties { get { return _properties; } }
		/// <summary>
		/// Initializes a new instance of the TaskComparer class.
		/// </summary>
		public TaskComparer()
		{
			_properties = new List<PropertyComparerInfo>();
		}
		/// <summary>
		/// Initializes a new instance of the TaskComparer class.
		/// </summary>
		/// <param name="prop">The PropertyDescriptor by which the comparison is performed.</param>
		/// <param name="direction">The ListSortDirection by which the comparison is performed.</param>
		public TaskComparer(PropertyDescriptor prop, ListSortDirection direction)
			: this()
		{
			AddPropertyComparerInfo(prop, direction);
		}
		/// <summary>
		/// Adds the PropertyDescriptor to the list for comparison.
		/// </summary>
		/// <param name="prop">The PropertyDescriptor for comparison.</param>
		/// <param name="direction">The ListSortDirection by which the comparison is performed.</param>
		public void AddPropertyComparerInfo(PropertyDescriptor prop, ListSortDirection direction)
		{
			_properties.Add(new PropertyComparerInfo(prop, direction));
		}
		/// <summary>
		/// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
		/// </summary>
		/// <param name="x">First object.</param>
		/// <param name="y">Second object.</param>
		/// <returns></returns>
		public int Compare(Task x, Task y)
		{
			foreach (PropertyComparerInfo info in _properties)
			{
				PropertyDescriptor property = info.PropertyDescriptor;
				if (property != null)
				{
					// Values that are not IComparable count as null.
					System.IComparable objXValue = property.GetValue(x) as System.IComparable;
					System.IComparable objYValue = property.GetValue(y) as System.IComparable;
					// A null value sorts after a non-null one whatever the direction; when both
					// are null the next property decides.
					if ((objXValue != null) || (objYValue != null))
					{
						if (objXValue == null)
							return 1;
						else if (objYValue == null)
							return -1;
						else
						{
							int result = objXValue.CompareTo(objYValue);
							if (result != 0)
							{
								// Only the non-null comparison is reversed for Descending.
								if (info.Direction == ListSortDirection.Descending)
									result = -result;
								return result;
							}
						}
					}
				}
			}
			// All properties compare equal, or there are none, so the two tasks count as equal.
			return 0;
		}
	}

	/// <summary>
	/// Represents a structure which contains information about propertyDescriptor and sorting direction.
	/// </summary>
	public class PropertyComparerInfo
	{
		private PropertyDescriptor _propertyDescriptor;
		private ListSortDirection _direction;
		/// <summary>
		/// Gets or sets the property descriptor.
		/// </summary>
		public PropertyDescriptor PropertyDescriptor { get { return _propertyDescriptor; } set { _propertyDescriptor = value; } }
		/// <summary>
		/// Gets or sets the ListSortDirection.
		/// </summary>
		public ListSortDirection Direction { get { return _direction; } set { _direction = value; } }
		/// <summary>
		/// Initializes a new instance of the PropertyComparerInfo class.
		/// </summary>
		/// <param name="prop">PropertyDescriptor that is used for comparison.</param>
		/// <param name="direction">ListSortDirection that is used.</param>
		public PropertyComparerInfo(PropertyDescriptor prop, ListSortDirection direction)
		{
			_propertyDescriptor = prop;
			_direction = direction;
		}
	}
}
