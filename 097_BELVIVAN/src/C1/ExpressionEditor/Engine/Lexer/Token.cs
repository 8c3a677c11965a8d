/*
 * Holds one lexer token, pairing its value with a TKID kind and TKTYPE group, all three set by the
 * constructor.
 */
#region Imports Directives
using System;
#endregion Imports Directives

namespace C1.ExpressionEditor.Engine.Lexer
{
	#region Token Definitions

	class Token
	{
		public TKID				ID;
		public TKTYPE			Type;
		/// <summary>
		/// Stored as given with no conversion or check, so it may be null.
		/// </summary>
		public Object			Value;

		public Token(Object value, TKID id, TKTYPE type)
		{
			this.Value	= value;
			this.ID		= id;
			this.Type	= type;
		}
	}
	#endregion Token Definitions
}
