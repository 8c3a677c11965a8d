using System;
using System.Collections.Generic;

namespace C1.ExpressionEditor.Engine.Lexer
{
	/// <summary>
	/// Implemented by items that can produce a value on demand, letting evaluation ask any such
	/// item for its value the same way.
	/// </summary>
	interface IValueObject
	{
		/// <summary>
		/// Returns the item's current value as an untyped object, so callers must cast or convert
		/// the result themselves.
		/// </summary>
		Object GetValue();
	}

	/// <summary>
	/// The trailing numbers record implicit ordinals, so inserting a member shifts every later
	/// value and any code relying on those numbers.
	/// </summary>
	enum TKID
	{
		GT,				// 0	-- Comparison operator
		LT,				// 1	-- Comparison operator
		GE,				// 2	-- Comparison operator
		LE,				// 3	-- Comparison operator
		EQ,				// 4	-- Comparison operator
		NE,				// 5	-- Comparison operator

		ADD,			// 6	--Arithmatic operator
		SUB,			// 7	--Arithmatic operator
		CONCAT,			// 8
		MUL,			// 9	--Arithmatic operator
		DIV,			// 10	--Arithmatic operator
		DIVINT,			// 11	--Arithmatic operator
		MOD,			// 12	--Arithmatic operator

		AND,			// 13	--Boolean operator
		OR,				// 14	--Boolean operator
		NOT,			// 15	--Boolean operator

		LIKE,			// 16
		IN,				// 17

		/// <summary>
		/// Open, close and end group with the grouping operators; end marks the end of the token
		/// stream.
		/// </summary>
		OPEN,			// 18	// Grouping operators
		CLOSE,			// 19
		END,			// 20

		COMMA,			// 21
		PERIOD,			// 22	// Used in member references

		ATOM,			// 23
	}
	/// <summary>
	/// A coarser grouping than token identity, for example comparison, additive or multiplicative,
	/// used to class a token by kind.
	/// </summary>
	internal enum TKTYPE
	{
		COMPARE,
		ADDSUB,
		MULDIV,
		GROUP,
		LITERAL,
		IDENTIFIER,
		LOGIC
	};
	/// <summary>
	/// A delegate for custom functions within ScriptEngine.
	/// </summary>
	/// <param name="parms">A list of <see cref="Expression"/> instances, which represent arguments of the function.</param> 
	/// <returns>An object that represents function result.</returns>
	internal delegate object ScriptEngineFunction(List<Expression> parms);
}
