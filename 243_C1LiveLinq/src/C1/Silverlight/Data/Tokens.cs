/*
 * Defines token identifiers for the operators, literals, grouping marks and built-in functions of
 * an expression language, plus a separate set of broader token categories.
 */
namespace C1.Silverlight.Data
{
	internal enum TKID
	{
		NOT,
		AND,
		OR,
		GT,
		LT,
		GE,
		LE,
		EQ,
		NE,
		ADD,
		SUB,
		CONCAT,
		MUL,
		DIV,
		MOD,
		MEMBER,
		OPEN,
		CLOSE,
		END,
		COMMA,
		NUMBER,
		STRING,
		DATE,
		BOOL,
		NULL,
		IN,
		LIKE,
		CONVERT,
		LEN,
		ISNULL,
		IIF,
		TRIM,
		SUBSTRING,
		USER
	}

	internal enum TKTYPE
	{
		LOGICAL,
		COMPARE,
		ADDSUB,
		MULDIV,
		GROUP,
		LIT,
		BUILTIN,
		USER
	}
}
