/*
 * Token categories, from logical operators to user names, numbered in order from zero.
 */
namespace BELVIVAN.Report.ScriptEngine
{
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
}
