using System;

namespace C1.Win.Gauge
{
	/// <summary>
	/// A public class that exposes information about a styled property.
	/// </summary>
	public class StyledPropertyInfo : IStyledPropertyInfo
	{
		/// <param name="name">Name of the property.</param>
		/// <param name="type">Type of the property.</param>
		public StyledPropertyInfo(string name, Type type)
		{
			// Name is the key in the collection's property map. It must equal the member name that
			// CallerMemberName supplies in GetProperty and SetProperty.
			Name = name;
			PropertyType = type;
		}

		/// <summary>
		/// The type of the property.
		/// </summary>
		public Type PropertyType { get; private set; }

		/// <summary>
		/// The name of the property.
		/// </summary>
		public string Name { get; private set; }
	}
}
