/*
 * Builds exception objects for argument and state checks without throwing them, so callers write
 * throw with the returned value. Messages come from the localized format strings in Strings, which
 * receive the argument name, the offending value and the bound or bounds as format arguments.
 */
using System;
using System.ComponentModel;
using C1.Win.TouchToolKit;
using C1.Win.TouchToolKit.Localization;
namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// 异常帮助类
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	static class ExceptionHelper
	{
		/// <summary>
		/// 创建一个无效的范围检查异常
		/// Create an InvalidRangeException
		/// </summary>
		public static Exception CreateExceptionForArgumentOutOfRange<T>(string argumentName, T value, NumberCondition condition, T rangeBounds)
		{
			// Each comparison kind picks its own message, formatted with argumentName, value and
			// rangeBounds as arguments 0, 1 and 2. For example, GreaterThan with "count", -1 and 0
			// yields an ArgumentOutOfRangeException whose ParamName is count.
			switch (condition)
			{
				case NumberCondition.GreaterThan: return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeGreaterThan
					, argumentName, value, rangeBounds));
				case NumberCondition.GreaterThanOrEqual: return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeGreaterThanOrEqual
					, argumentName, value, rangeBounds));
				case NumberCondition.LessThan: return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeLessThan
					, argumentName, value, rangeBounds));
				case NumberCondition.LessThanOrEqual: return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeLessThanOrEqual
					, argumentName, value, rangeBounds));
			}
			// A NumberCondition outside the four cases is not returned but thrown at once as an
			// InvalidEnumArgumentException.
			throw CreateExceptionForInvalidEnumArgument("condition", typeof(NumberCondition), condition);
		}

		/// <summary>
		/// 创建一个无效的范围检查异常
		/// Create an InvalidRangeException
		/// </summary>
		public static Exception CreateExceptionForArgumentOutOfRange<T>(string argumentName, T value, T minimum, T maximum, bool allowEquals = true)
		{
			// Equal bounds leave a single allowed value, so the single-value message is used:
			// minimum 5 and maximum 5 give ArgumentMustBe with 5. Otherwise allowEquals picks the
			// closed-range message when true and the open-range message when false.
			if (minimum.Equals(maximum))
				return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBe, argumentName, value, minimum));
			else
				if (allowEquals)
				return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeRange, argumentName, value, minimum, maximum));
			else
				return new ArgumentOutOfRangeException(argumentName, string.Format(Strings.ArgumentMustBeOpenRange, argumentName, value, minimum, maximum));
		}

		/// <summary>
		/// 创建一个无效的范围枚举检查异常
		/// </summary>
		public static Exception CreateExceptionForInvalidEnumArgument(string argumentName, Type type, Enum value)
		{
			// Convert.ToInt32 throws OverflowException for an enum value that does not fit in an
			// int.
			var intValue = Convert.ToInt32(value);
			return new InvalidEnumArgumentException(argumentName, intValue, type);
		}

		/// <summary>
		/// 创建空检查异常
		/// </summary>
		public static Exception CreateExceptionForArgumentNull(string argumentName)
		{
			return new ArgumentNullException(argumentName);
		}
		/// <summary>
		/// 字符串为空
		/// </summary>
		public static Exception CreateExceptionForStringIsNullOrEmpty(string argumentName)
		{
			// Unlike CreateExceptionForArgumentNull, the name only goes into the message text;
			// ParamName stays unset.
			return new ArgumentException(string.Format(Strings.StringIsNullOrEmpty, argumentName));
		}

		/// <summary>
		/// 无法转化指定类型
		/// </summary>
		public static Exception CreateExceptionForCantConvertValueToTargetType(object value, Type targetType)
		{
			// Only the target type's short Name appears in the message, without its namespace.
			return new FormatException(string.Format(Strings.CantConvertValueToTargetType, value, targetType.Name));
		}
		/// <summary>
		/// 类型转化异常
		/// </summary>
		public static Exception CreateExceptionForInvalidEnumCast()
		{
			return new InvalidCastException();
		}
		/// <summary>
		/// 构造器，成员方法不可访问
		/// </summary>
		public static Exception CreateExceptionForMethodAccessException()
		{
			return new MethodAccessException();
		}
		/// <summary>
		/// Wraps the cause as the inner exception of a FormatException;
		/// CreateExceptionForInvalidCast produces the same exception type.
		/// </summary>
		public static Exception CreateExceptionForInvocation(string errorMessage, Exception innerException)
		{
			return new FormatException(errorMessage, innerException);
		}

		public static Exception CreateExceptionForInvalidCast(string errorMessage, Exception innerException)
		{
			return new FormatException(errorMessage, innerException);
		}
		/// <summary>
		/// 参数不可用
		/// </summary>
		public static Exception CreateExceptionForArgumentIsInvalid(string argumentName)
		{
			return new ArgumentException(string.Format(Strings.ArgumentIsInvalid, argumentName));
		}
		/// <summary>
		/// 集合为空
		/// </summary>
		public static Exception CreateExceptionForCollectionIsEmpty(string collectionName)
		{
			return new ArgumentException(string.Format(Strings.CollectionIsEmpty, collectionName));
		}
		/// <summary>
		/// 集合中有空值
		/// </summary>
		public static Exception CreateExceptionForCollectionArgumentHasNullItem(string collectionName)
		{
			return new ArgumentException(string.Format(Strings.CollectionArgumentHasNullItem, collectionName));
		}
		/// <summary>
		/// 拒绝设置该组件的子对象
		/// </summary>
		public static Exception CreateExceptionForSettingObjectIntoCollection()
		{
			// The message string goes through string.Format with no arguments.
			return new NotSupportedException(string.Format(Strings.SettingObjectIntoCollection));
		}
	}
}
