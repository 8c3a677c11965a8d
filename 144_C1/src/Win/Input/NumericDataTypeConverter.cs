using System;
using System.Reflection;

namespace C1.Win.Input
{
	/// <summary>
	/// Custom converter for the NumericInput data type.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	internal class NumericDataTypeConverter : DataTypeConverter
	{
		/// <summary>
		/// Override of primary class constructor.
		/// </summary>
		public NumericDataTypeConverter()
			: base(
			new object[,]
			{
				{ typeof(byte), "Byte" },
				{ typeof(decimal), "Decimal" },
				{ typeof(double), "Double" },
				{ typeof(short), "Int16" },
				{ typeof(int), "Int32" },
				{ typeof(long), "Int64" },
				{ typeof(float), "Single" }
			})
		{ }
	}
}
