using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.LiveLinq;

namespace C1.Data.DataSource
{
    /// <summary>
	/// Represents a description of how to apply a sort to a collection of objects.
	/// </summary>
	public class SortDescriptor : DependencyObject
    {
        /// <summary>
        /// Identifies the <see cref="Direction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty =
            DependencyProperty.Register( "Direction", 
            typeof(ListSortDirection), 
            typeof(SortDescriptor));

        /// <summary>
        /// Identifies the <see cref="PropertyPath"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty PropertyPathProperty =
			DependencyProperty.Register( "PropertyPath",
			typeof(string),
			typeof(SortDescriptor));

		/// <summary>
		/// Initializes a new instance of <see cref="SortDescriptor"/>.
		/// </summary>
		public SortDescriptor()
			: this(string.Empty, ListSortDirection.Ascending)
        {
        }

		/// <summary>
		/// Initializes a new instance of <see cref="SortDescriptor"/> with the specified property path and sort direction.
		/// </summary>
		/// <param name="propertyPath">The name of property to sort by.</param>
		/// <param name="direction">A value indicating the direction of the sort.</param>
        public SortDescriptor( string propertyPath, ListSortDirection direction )
        {
			// Both properties are registered without metadata, so PropertyPath would otherwise be
			// null. Direction would fall back to the enum's zero value, which is Ascending.
			// Setting both here keeps the values in line with the DefaultValue attributes.
			this.PropertyPath = propertyPath;
			this.Direction = direction;
        }

        /// <summary>
        /// Gets or sets the <see cref="ListSortDirection"/> for the sort.
        /// </summary>
        [DefaultValue( ListSortDirection.Ascending )]
        public ListSortDirection Direction
        {
            get { return (ListSortDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

		/// <summary>
		/// Gets or sets the name of the property to sort by.
		/// </summary>
		[DefaultValue( "" )]
		public string PropertyPath
		{
			get { return (string)GetValue(PropertyPathProperty); }
			set { SetValue(PropertyPathProperty, value); }
		}
    }
}
