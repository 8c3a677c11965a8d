using System.Reflection;

namespace C1.Win.Input
{
	/// <summary>
	/// Custom converter for the CharCategories data type.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	internal class CharCategoriesConverter : FlagsConverter
	{
		#region ** ctor

		/// <summary>
		/// Override of primary class constructor.
		/// </summary>
		public CharCategoriesConverter()
			: base(typeof(CharCategories))
		{}
		#endregion
	}
}
