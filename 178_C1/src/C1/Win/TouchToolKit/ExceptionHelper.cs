/*
 * Builds, without throwing, the exceptions the toolkit reports for bad arguments, casts and
 * conversions. Messages are localized from Strings and filled with the argument name, offending
 * value and bounds. Callers throw the returned object themselves. Only the ZoomLimits overload
 * throws, when its condition is none of the four members it handles.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
	[SmartAssembly.Attributes.NotIgnore]
	static class ExceptionHelper
	{
		#region << ExceptionFactory >>

		/// <summary>
		/// The message is chosen by the comparison named in condition. Each message receives the
		/// argument name, the value and the single bound, in that order.
		/// </summary>
		static public Exception CreateExceptionForArgumentOutOfRange<T>(string argumentName, T value, ZoomLimits condition, T rangeBounds)
		{
			switch (condition)
			{
				case ZoomLimits.MinSnapDistance:
					return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeGreaterThan, argumentName, value, rangeBounds));

				case ZoomLimits.ArgumentGreaterThanOrEqual:
					return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeGreaterThanOrEqual, argumentName, value, rangeBounds));

				case ZoomLimits.ArgumentLessThan:
					return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeLessThan, argumentName, value, rangeBounds));

				case ZoomLimits.ArgumentLessThanOrEqual:
					return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeLessThanOrEqual, argumentName, value, rangeBounds));
			}

			// An unhandled condition is thrown as an invalid enum argument instead of being
			// returned.
			throw CreateExceptionForInvalidEnumArgument("condition", typeof(ZoomLimits), condition);
		}

		/// <summary>
		/// Three messages are possible. Equal bounds, for example minimum 5 and maximum 5, give the
		/// exact-value form naming 5. Otherwise allowEquals picks the closed range wording when
		/// true and the open range wording when false.
		/// </summary>
		static public Exception CreateExceptionForArgumentOutOfRange<T>(string argumentName, T value, T minimum, T maximum, bool allowEquals = true)
		{
			if (minimum.Equals(maximum))
				return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBe, argumentName, value, minimum));
			if (allowEquals)
				return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeRange, argumentName, value, minimum, maximum));
			return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeOpenRange, argumentName, value, minimum, maximum));
		}

		static public Exception CreateExceptionForInvalidEnumArgument(string argumentName, Type type, Enum value)
		{
			// Convert.ToInt32 throws OverflowException for enum values outside the Int32 range,
			// such as large values of a long- or uint-based enum.
			Int32 numVal = Convert.ToInt32(value);
			return new InvalidEnumArgumentException(argumentName, numVal, type);
		}

		static public Exception CreateExceptionForArgumentNull(string argumentName)
		{
			return new ArgumentNullException(argumentName);
		}

		static public Exception CreateExceptionForStringIsNullOrEmpty(string argumentName)
		{
			return new ArgumentException(string.Format(Strings.StringIsNullOrEmpty, argumentName));
		}

		static public Exception CreateExceptionForCantConvertValueToTargetType(object value, Type targetType)
		{
			return new FormatException(string.Format(Strings.CantConvertValueToTargetType, value, targetType.Name));
		}

		static public Exception CreateExceptionForInvalidEnumCast()
		{
			return new InvalidCastException();
		}

		static public Exception CreateExceptionForMethodAccessException()
		{
			return new MethodAccessException();
		}

		/// <summary>
		/// This and CreateExceptionForInvalidCast both return a FormatException that keeps the
		/// given exception as InnerException.
		/// </summary>
		static public Exception CreateExceptionForInvocation(string errorMessage, Exception innerException)
		{
			return new FormatException(errorMessage, innerException);
		}

		static public Exception CreateExceptionForInvalidCast(string errorMessage, Exception innerException)
		{
			return new FormatException(errorMessage, innerException);
		}

		static public Exception CreateExceptionForArgumentIsInvalid(string argumentName)
		{
			return new ArgumentException(string.Format(Strings.ArgumentIsInvalid, argumentName));
		}

		static public Exception CreateExceptionForCollectionIsEmpty(string collectionName)
		{
			return new ArgumentException(string.Format(Strings.CollectionIsEmpty, collectionName));
		}

		static public Exception CreateExceptionForCollectionArgumentHasNullItem(string collectionName)
		{
			return new ArgumentException(string.Format(Strings.CollectionArgumentHasNullItem, collectionName));
		}

		static public Exception CreateExceptionForSettingObjectIntoCollection()
		{
			// No format arguments are passed, so the text is used as it stands apart from brace
			// escapes.
			return new NotSupportedException(string.Format(Strings.SettingObjectIntoCollection, Array.Empty<object>()));
		}

		#endregion

	}
}
