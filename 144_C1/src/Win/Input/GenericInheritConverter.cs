using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.Input
{
	/// <summary>
	/// Custom converter class for the input classes with sub-properties.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	internal class GenericInheritConverter: GenericExpandableConverter
	{
		/// <summary>
		/// Override of primary class constructor.
		/// </summary>
		public GenericInheritConverter()
		{
		}
	}
}
