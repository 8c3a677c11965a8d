using System.ComponentModel;
using System.Windows;

namespace C1.Data.DataSource
{
    /// <summary>
	/// Represents a group description.
	/// </summary>
	public class GroupDescriptor : DependencyObject
    {
		/// <summary>
		/// Identifies the <see cref="PropertyPath"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PropertyPathProperty =
			DependencyProperty.Register( "PropertyPath",
			typeof(string),
			typeof(GroupDescriptor));

		/// <summary>
		/// Initializes a new instance of <see cref="GroupDescriptor"/>.
		/// </summary>
		public GroupDescriptor()
			: this( string.Empty )
        {
        }

		/// <summary>
		/// Initializes a new instance of <see cref="GroupDescriptor"/> with the specified property path.
		/// </summary>
		/// <param name="propertyPath">The name of property to group the collection by.</param>
        public GroupDescriptor( string propertyPath )
        {
			// The property is registered without metadata, so its default is null. The
			// parameterless constructor passes an empty string so that the value matches the
			// DefaultValue attribute.
			this.PropertyPath = propertyPath;
        }

        /// <summary>
        /// Gets or sets the name of the property to group the collection by.
        /// </summary>
        [DefaultValue("")]
        public string PropertyPath
        {
            get { return (string)GetValue(PropertyPathProperty); }
            set { SetValue(PropertyPathProperty, value); }
        }
    }
}
