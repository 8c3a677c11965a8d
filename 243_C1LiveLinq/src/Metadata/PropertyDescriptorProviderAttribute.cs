using System;
using C1.LiveLinq.Conversion;
using C1.LiveLinq.Listeners;

namespace C1.LiveLinq.Metadata
{
	/// <summary>
	/// Provides a connection between a class and a provider class that can provide
	/// metadata about the class, if other methods of specifying metadata are not available.
	/// </summary>
	internal class PropertyDescriptorProviderAttribute : Attribute
	{
		/// <summary>
		/// Gets the type of the provider of metadata for this type.
		/// </summary>
		public Type ProviderType { get; private set; }

		/// <summary>
		/// Initializes a new instance of the PropertyDescriptorProviderAttribute class using the type of the provider.
		/// </summary>
		/// <param name="providerType">The type of the metadata provider.</param>
		public PropertyDescriptorProviderAttribute(Type providerType)
		{
			// Only the provider type is stored. The attribute does not check it.
			ProviderType = providerType;
		}
	}
}
