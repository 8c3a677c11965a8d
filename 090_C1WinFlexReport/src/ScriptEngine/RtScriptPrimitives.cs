/*
 * Declares the script engine's token categories and token identifiers, a factory delegate for
 * ScriptAggregate objects, and a contract for identifiers resolved from first-pass data.
 */
using GrapeCity.FlexReport.Definitions;
using System.Windows.Forms;
using C1.Win.Barcode;
using System.Drawing.Design;
namespace C1.Win.FlexReport.ScriptEngine
{
	#region declarations
	/// <summary>
	/// Token categories: operator groups (logical, comparison, add/subtract, multiply/divide,
	/// power), then member access, grouping, literals, built-in functions, statements and
	/// user-defined names.
	/// </summary>
	internal enum TKTYPE
	{
		LOGICAL,
		COMPARE,
		ADDSUB,
		MULDIV,
		POWER,
		MEMBER,
		GROUP,
		LIT,
		BUILTIN,
		STATEMENT,
		USER
	}

	/// <summary>
	/// Members take implicit sequential values, so inserting one renumbers every later member. The
	/// order runs: operators, punctuation, literal kinds, built-in function names, statement
	/// keywords, and USER last.
	/// </summary>
	internal enum TKID
	{
		AND,
		OR,
		NOT,
		GT,
		LT,
		GE,
		LE,
		EQ,
		NE,
		ADD,
		SUBTRACT,
		CONCAT,
		MUL,
		DIV,
		DIVINT,
		MOD,
		POW,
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
		ABS,
		ASC,
		ATN,
		ASIN,
		ACOS,
		CBOOL,
		CBYTE,
		CCUR,
		CDATE,
		CDBL,
		CHR,
		CINT,
		CLNG,
		COS,
		CSNG,
		CSTR,
		DATEADD,
		DATEDIFF,
		DATEPART,
		DATESERIAL,
		DATEVALUE,
		DAY,
		EXP,
		FIX,
		FORMAT,
		FORMATCURRENCY,
		FORMATDATETIME,
		FORMATNUMBER,
		FORMATPERCENT,
		HEX,
		HOUR,
		IIF,
		INPUTBOX,
		INSTR,
		INSTRREV,
		INT,
		ISDATE,
		ISEMPTY,
		ISNULL,
		ISNUMERIC,
		ISOBJECT,
		LCASE,
		LEFT,
		LEN,
		LOG,
		LTRIM,
		MID,
		MINUTE,
		MONTH,
		MONTHNAME,
		MSGBOX,
		NOW,
		OCT,
		PI,
		REPLACE,
		RGB,
		ARGB,
		RIGHT,
		RND,
		ROUND,
		RTRIM,
		SECOND,
		SGN,
		SIN,
		SIGN,
		SPACE,
		SQR,
		STRCOMP,
		TAN,
		TIME,
		TIMER,
		TIMESERIAL,
		TIMEVALUE,
		TRIM,
		TYPENAME,
		UCASE,
		VARTYPE,
		WEEKDAY,
		WEEKDAYNAME,
		YEAR,
		/// <summary>
		/// Culture-invariant counterparts of the conversion functions listed above.
		/// </summary>
		CBOOLINVARIANT,
		CBYTEINVARIANT,
		CCURINVARIANT,
		CDATEINVARIANT,
		CDBLINVARIANT,
		CINTINVARIANT,
		CLNGINVARIANT,
		CSTRINVARIANT,
		CSNGINVARIANT,
		LIKE,
		IN,
		DATEFROMTICKS,
		IF,
		THEN,
		ELSE,
		ELSEIF,
		ENDIF,
		FOR,
		TO,
		STEP,
		NEXT,
		WHILE,
		WEND,
		DIM,
		REDIM,
		CONST,
		LINECONT,
		STMTSEP,
		SUB,
		ENDSUB,
		FUNCTION,
		ENDFUNCTION,
		AS,
		CALL,
		BYREF,
		BYVAL,
		USER
	}

	/// <summary>
	/// this delegate is defined for being ready to support different memory optimizations
	/// </summary>
	/// <param name="scriptContext">the report script context</param>
	/// <returns>The ScriptAggregate will be created</returns>
	internal delegate ScriptAggregate CreateScriptAggregate( ReportScriptContextBase scriptContext );

	/// <summary>
	/// GetFirstPassValue receives the engine, data kept from the first pass and the call's
	/// arguments; GetTag returns a tag object associated with the implementer.
	/// </summary>
	internal interface ITwoPassIdentifier
	{
		object GetFirstPassValue( ScriptEngine scriptEngine, object firstPassData, params object[] parameters );
		object GetTag();
	}
	#endregion
}
