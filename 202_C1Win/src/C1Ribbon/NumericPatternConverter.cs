/*
 * Maps integer pattern codes to pattern text and back for the positive and negative format
 * properties of a RibbonNumericBox, and offers the codes as a fixed drop-down list. Each subclass
 * picks its pattern list from the StandardFormat of the box being edited. A code is an index into
 * that list, and -1 means no pattern is set. Both directions need a non-null context, because the
 * list depends on the instance being edited.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Ribbon
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal abstract class NumericPatternConverter : TypeConverter
	{
		/// <summary>
		/// The index of each entry in the returned array is the integer code that the property
		/// stores, so reordering an array changes the meaning of values already saved.
		/// </summary>
		internal abstract string[] GetPatterns(ITypeDescriptorContext context);

		#region ** helpers
		/// <summary>
		/// A case-insensitive linear search that returns the first matching index. For example,
		/// "N%" against the percent list { "n %", "n%", ... } gives 1. Unknown text gives -1, which
		/// means not set, instead of raising an error.
		/// </summary>
		private static int StringToCode(string patternText, string[] patterns)
		{
			int code = -1;
			for (int i = 0; i < patterns.Length; i++)
			{
				if (string.Compare(patterns[i], patternText,
					StringComparison.OrdinalIgnoreCase) == 0)
				{
					code = i;
					break;
				}
			}
			return code;
		}

		private static string CodeToString(int patternCode, string[] patterns)
		{
			// Any code outside the list, including -1, is shown as the not-set text. For example,
			// code 5 with the four currency patterns shows the not-set text.
			if (patternCode < 0 || patternCode >= patterns.Length)
				return RibbonConst.PatternNotSetText;
			return patterns[patternCode];
		}
		#endregion

		#region ** TypeConverter overrides
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return true;
			return base.CanConvertFrom(context, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Without a context there is no instance to choose a list from, so the base converter
			// handles the value.
			if (context != null && value is string)
				return StringToCode((string)value, GetPatterns(context));
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			// Only a boxed int with a context is mapped to pattern text; anything else is passed
			// to the base converter.
			if (destinationType == typeof(string) && context != null && value is int)
				return CodeToString((int)value, GetPatterns(context));
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// An exclusive list makes the grid offer only the drop-down entries, with no free text.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				string[] patterns = GetPatterns(context);
				// One extra slot holds -1 at the front. For example, the four currency patterns
				// give { -1, 0, 1, 2, 3 }, and ConvertTo shows each one as text.
				int[] values = new int[patterns.Length + 1];
				values[0] = -1; // Pattern not set
				for (int i = 0; i < patterns.Length; i++)
					values[i + 1] = i;
				return new TypeConverter.StandardValuesCollection(values);
			}
			return base.GetStandardValues(context);
		}
		#endregion
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class PositivePatternConverter : NumericPatternConverter
	{
		/// <summary>
		/// These static arrays are shared by every instance and returned as they are, so callers
		/// must not modify them.
		/// </summary>
		private static string[] _emptyPatterns;
		private static string[] _currencyPatterns;
		private static string[] _percentPatterns;

		static PositivePatternConverter()
		{
			_emptyPatterns = new string[] { };
			_currencyPatterns = new string[] { "$n", "n$", "$ n", "n $" };
			_percentPatterns = new string[] { "n %", "n%", "%n", "% n" };
		}

		internal override string[] GetPatterns(ITypeDescriptorContext context)
		{
			// The cast requires context.Instance to be a RibbonNumericBox; any other instance
			// throws InvalidCastException.
			RibbonNumberFormat format = ((RibbonNumericBox)context.Instance).StandardFormat;
			if (format == RibbonNumberFormat.Currency)
				return _currencyPatterns;
			if (format == RibbonNumberFormat.Percent)
				return _percentPatterns;
			// Formats other than Currency and Percent, including Number, have no positive
			// patterns, so only the not-set entry is offered.
			return _emptyPatterns;
		}
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class NegativePatternConverter : NumericPatternConverter
	{
		private static string[] _emptyPatterns;
		private static string[] _currencyPatterns;
		private static string[] _numberPatterns;
		private static string[] _percentPatterns;

		/// <summary>
		/// These lists are built once per type and serve as the index tables for stored negative
		/// pattern codes.
		/// </summary>
		static NegativePatternConverter()
		{
			_emptyPatterns = new string[] { };

			_currencyPatterns = new string[]
			{ "($n)", "-$n", "$-n", "$n-", "(n$)", "-n$", "n-$", "n$-",
				"-n $", "-$ n", "n $-", "$ n-", "$ -n", "n- $", "($ n)", "(n $)" };

			_numberPatterns = new string[]
			{ "(n)", "-n", "- n", "n-", "n -" };

			_percentPatterns = new string[]
			{ "-n %", "-n%", "-%n", "%-n", "%n-", "n-%", "n%-",
				"-% n", "n %-", "% n-", "% -n", "n- %" };
		}

		/// <summary>
		/// Unlike the positive list, Number has its own negative patterns here. Any other format
		/// gets the empty list, which leaves only the not-set entry.
		/// </summary>
		internal override string[] GetPatterns(ITypeDescriptorContext context)
		{
			RibbonNumberFormat format = ((RibbonNumericBox)context.Instance).StandardFormat;
			if (format == RibbonNumberFormat.Currency)
				return _currencyPatterns;
			if (format == RibbonNumberFormat.Number)
				return _numberPatterns;
			if (format == RibbonNumberFormat.Percent)
				return _percentPatterns;
			return _emptyPatterns;
		}
	}
}
