using System;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Specifies a enum type which is a collection type of enum. You could
	/// decorate a enum type property with this attribute to filter the enum
	/// value exhibited in editor.
	/// </summary>
	internal class FlagEnumFilterAttribute : Attribute
	{
		private object _value;

		/// <summary>
		/// Constructor FlagEnumFilterAttribute.
		/// </summary>
		/// <param name="enumValue"></param>
		public FlagEnumFilterAttribute(object enumValue)
		{
			// The cast rejects a non-enum argument at construction; null passes and turns
			// filtering off.
			_value = (Enum)enumValue;
		}

		public object Value
		{
			get
			{
				return _value;
			}
		}
	}
}
