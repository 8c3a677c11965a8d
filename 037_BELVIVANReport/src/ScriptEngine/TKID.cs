/*
 * Numbers each kind of script token: logical, compare and arithmetic operators, member access,
 * grouping marks, end and comma markers, literals, built-in and added functions, statements and
 * user names. No member has an explicit value, so each takes its place in the list, with AND as
 * zero. Adding, removing or moving a member renumbers every member after it, which matters
 * wherever these values are kept or compared by position.
 */
namespace BELVIVAN.Report.ScriptEngine
{
	internal enum TKID
	{
		// logical operators

		AND,
		OR,		
		NOT,
		
		// compare operators

		GT,		
		LT,		
		GE,		
		LE,		
		EQ,		
		NE,		
		
		// add/subtract operaotrs
		
		ADD,		
		SUBTRACT,	
		CONCAT,	
		
		// multiply/divide operators
		
		MUL,		
		DIV,		
		DIVINT,	
		MOD,		

		// power
		
		POW,		
		
        // member

        MEMBER,
		
		// grouping operators

		OPEN,		
		CLOSE,
		
		// end of expression marker
		
		END,
		
		// value separator
		
		COMMA,
		
		//---------------------------------------
		// literals
		//---------------------------------------
		
		NUMBER,
		STRING,
		DATE,
		BOOL,
		NULL,
		
		//---------------------------------------
		// built-in functions
		//---------------------------------------
			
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
        /// <summary>
        /// SIGN is a separate member from SGN two lines up, with its own value.
        /// </summary>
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
		
		//---------------------------------------
		// extension built-in functions
		//---------------------------------------

		CBOOLINVARIANT,
		/// <summary>
		/// Each name in this run is a conversion name from the built-in list with INVARIANT added.
		/// All nine conversions have one, though CSTR's and CSNG's come in swapped order.
		/// </summary>
		CBYTEINVARIANT,
		CCURINVARIANT,
		CDATEINVARIANT,
		CDBLINVARIANT,
		CINTINVARIANT,
		CLNGINVARIANT,
		CSTRINVARIANT,
		CSNGINVARIANT,
		
		//---------------------------------------
		// added-in functions
		//---------------------------------------

		LIKE,
		IN,
		DATEFROMTICKS,

		//---------------------------------------
		// statements
		//---------------------------------------
		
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
		
		//---------------------------------------
		// user defined
		//---------------------------------------
		
		USER
	}
}
