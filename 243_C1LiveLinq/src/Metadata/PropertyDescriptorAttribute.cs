using System;
using System.ComponentModel;
using C1.LiveLinq.Conversion;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.Metadata
{
	/// <summary>
	/// Provides a way to specify a custom type for properties and methods that could otherwise not be discovered through reflection (aren't mapped to an appropriate PropertyDescriptor automatically).
	/// Also enables to specify custom names for <see cref="PropertyDescriptor"/>s.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PropertyDescriptorAttribute : Attribute
	{
		/// <summary>
		/// Gets or sets to indicate that the property should be completely ignored.
		/// </summary>
		public bool Ignore { get; set; }
		/// <summary>
		/// Gets or sets a custom name of the property to be returned through a <see cref="PropertyDescriptor"/>.
		/// </summary>
		public string Name { get; set; }
	}
}
