using System;
using System.Collections.Generic;

namespace C1.ExpressionEditor.Engine
{
	/// <summary>
	/// Enumeration of the <see cref="ExpressionItem"/> types.
	/// </summary>
	public enum ItemType
	{
		/// <summary>
		/// None.
		/// </summary>
		None			= 0,
		/// <summary>
		/// Field item.
		/// </summary>
		Field			= 1 << 1,
		/// <summary>
		/// Constant item.
		/// </summary>
		Constant		= 1 << 2,
		/// <summary>
		/// Operator item.
		/// </summary>
		Operator		= 1 << 3,
		/// <summary>
		/// Aggregate functions item.
		/// </summary>
		AggregateFuncs	= 1 << 4,
		/// <summary>
		/// Text functions item.
		/// </summary>
		TextFuncs		= 1 << 5,
		/// <summary>
		/// Datetime functions item.
		/// </summary>
		DateTimeFuncs	= 1 << 6,
		/// <summary>
		/// Logical functions item.
		/// </summary>
		LogicalFuncs	= 1 << 7,
		/// <summary>
		/// Math functions item.
		/// </summary>
		MathFuncs		= 1 << 8,
		/// <summary>
		/// Convert functions item.
		/// </summary>
		ConvertFuncs	= 1 << 9,
		/// <summary>
		/// Any function item.
		/// </summary>
		Functions		= AggregateFuncs | TextFuncs | DateTimeFuncs | LogicalFuncs | MathFuncs | ConvertFuncs,
		/// <summary>
		/// A function of no particular kind (listed with all functions); the name other engines
		/// (the rules manager's) give their functions.
		/// </summary>
		Function		= Functions,
		/// <summary>
		/// A field of the data source, by the name other engines give it.
		/// </summary>
		Column			= Field,
		/// <summary>
		/// A method called on a value.
		/// </summary>
		Method			= 1 << 10,
		/// <summary>
		/// A number literal.
		/// </summary>
		Number			= 1 << 11,
		/// <summary>
		/// A date-time literal.
		/// </summary>
		DateTime		= 1 << 12,
		/// <summary>
		/// A string literal.
		/// </summary>
		String			= 1 << 13,
		/// <summary>
		/// A key word of the language.
		/// </summary>
		KeyWord			= 1 << 14
	}

	/// <summary>
	/// Interface represents parser which provides expression items.
	/// </summary>
	public interface IExpressionLexer
	{
		/// <summary>
		/// Parses fields, functions and constants of the expression.
		/// </summary>
		/// <returns>List of the <see cref="ExpressionItem"/> instances.</returns>
		List<ExpressionItem> GetExpressionItems();

		/// <summary>
		/// Adds function to the items collection.
		/// </summary>
		/// <param name="items">Collection of expression items.</param>
		/// <param name="function">Function body.</param>
		/// <param name="minArgsCount">Min arguments count.</param>
		/// <param name="maxArgsCount">Max arguments count.</param>
		void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount);
	}
}
