namespace C1.Win.Input
{
	using System;
	using System.Globalization;
	using System.Reflection;
	using System.ComponentModel;

	/// <summary>
	/// Converter for the format type that offers values depending on the instance's type restriction.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FormatTypeConverter : EnumConverter
	{
		#region ** fields

		private static readonly StandardValuesCollection _numericValues =
			new StandardValuesCollection(
				new object[]{ FormatType.DefaultFormat, FormatType.UseEvent, FormatType.CustomFormat,
				FormatType.GeneralNumber, FormatType.Currency, FormatType.FixedPoint,
				FormatType.StandardNumber, FormatType.Percent, FormatType.Scientific,
				FormatType.RoundTrip, FormatType.Integer, FormatType.Hexadecimal });
		private static readonly StandardValuesCollection _dateTimeValues =
			new StandardValuesCollection(
				new object[]{ FormatType.DefaultFormat, FormatType.UseEvent, FormatType.CustomFormat,
				FormatType.GeneralDate, FormatType.LongDate, FormatType.MediumDate,
				FormatType.ShortDate, FormatType.LongTime, FormatType.MediumTime,
				FormatType.ShortTime, FormatType.LongDateShortTime, FormatType.LongDateLongTime,
				FormatType.ShortDateShortTime, FormatType.ShortDateLongTime, FormatType.MonthAndDay,
				FormatType.DateAndTimeGMT, FormatType.DateTimeSortable, FormatType.GMTSortable,
				FormatType.LongDateTimeGMT, FormatType.YearAndMonth });
		#endregion

		#region ** ctor

		/// <summary>
		/// Override of primary class constructor.
		/// </summary>
		public FormatTypeConverter(Type type)
			: base(type)
		{
		}
		#endregion

		#region impl

		/// <summary>
		/// Gets a value indicating whether this object supports a standard set of values that can be picked from a list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
		{
			// Any single selected instance turns the list on, even without a TypeRestriction
			// property.
			return (context is not null) && (context.Instance is not null) && (context.Instance is not object[]) || base.GetStandardValuesSupported(context);
		}

		/// <summary>
		/// Gets a value indicating whether the collection of standard values returned from GetStandardValues is an exclusive list.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context)
		{
			if (context is not null)
			{
				object? instance = context.Instance;
				if ((instance is not null) & (instance is not object[]))
				{
					// Only unrestricted instances get the full enum list as exclusive; numeric and
					// date lists still allow other values.
					return GetTypeRestriction(instance) == TypeRestriction.AnyType;
				}
			}
			return base.GetStandardValuesExclusive(context);
		}

		/// <summary>
		/// Gets a collection of standard values for the data type for which this validator is designed.
		/// Returns null if the data type does not support a standard set of values.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? context)
		{
			if (context is not null)
			{
				object? instance = context.Instance;
				if ((instance is not null) & (instance is not object[]))
				{
					// Numbers and DateTime restrictions get their own subset; any other
					// restriction falls back to every enum value.
					switch (GetTypeRestriction(instance))
					{
						case TypeRestriction.Numbers:
							return _numericValues;
						case TypeRestriction.DateTime:
							return _dateTimeValues;
					}
				}
			}
			return base.GetStandardValues(context);
		}

		internal static TypeRestriction GetTypeRestriction(object instance)
		{
			PropertyInfo? dataTypeRestrictionProperty = instance.GetType().GetProperty("TypeRestriction");
			if (dataTypeRestrictionProperty is not null)
			{
				object? dataTypeRestriction = dataTypeRestrictionProperty.GetValue(instance, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
				// Assumes the property's type is TypeRestriction; a null value makes the cast
				// throw.
				return (TypeRestriction)dataTypeRestriction!;
			}
			return TypeRestriction.AnyType;
		}
		#endregion
	}
}
