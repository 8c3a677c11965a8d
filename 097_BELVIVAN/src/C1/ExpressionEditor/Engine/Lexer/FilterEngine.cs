/*
 * Reads the filter form of the expression language: dates between '#' signs, field names in square
 * brackets or single quotes, and strings in single quotes where a doubled quote stands for one.
 * Each parse method starts with CurrentPointer on the opening character and scans
 * OptimizedExpression for the closer. On success it moves CurrentPointer past the closer and sets
 * CurrentToken; on failure it only records an error.
 */
namespace C1.ExpressionEditor.Engine.Lexer
{
    using System;
    using System.Collections.Generic;

    internal class FilterEngine : ScriptEngine
    {
        protected override bool IsDate(char c)
        {
            return c == '#' || c == '\'';
        }

        protected override bool IsField(char c)
        {
            return c == '[' || c == '\'';
        }

        protected override bool IsString(char c)
        {
            return c == '\'';
        }

        protected override void ParseDate(ref char c)
        {
            int i = 1;
            for (; i + CurrentPointer < ExpressionLength; i++)
            {
                c = this.OptimizedExpression[CurrentPointer + i];
                if (c == '#')
                {
                    break;
                }
            }

            // If the expression is a lone '#', the loop never runs and c still holds the opening
            // '#', so the length check is what reports it.
            if (c != '#' || ExpressionLength == 1)
            {
                this.AddError(CurrentPointer, CurrentPointer + i, ErrorType.CanNotFindFinalDateDelimiter);
                return;
            }

            DateTime value;
            // Text between the delimiters is parsed with the engine's CultureInfo; for '#abc#' at
            // position 0 the closer is at i = 4, so Substring(1, 3) is read.
            if (!DateTime.TryParse(this.OptimizedExpression.Substring(CurrentPointer + 1, i - 1), CultureInfo, System.Globalization.DateTimeStyles.None, out value))
            {
                this.AddError(CurrentPointer, CurrentPointer + i, ErrorType.IncorrectDateFormat);
                return;
            }

            CurrentPointer += i + 1;
            CurrentToken = new Token(value, TKID.ATOM, TKTYPE.LITERAL);
        }

        protected override void ParseField(ref char c)
        {
            int i;
            char f = c;
            for (i = 1; i + CurrentPointer < ExpressionLength; i++)
            {
                c = this.OptimizedExpression[CurrentPointer + i];
                if ((c == ']' && f == '[') || (c == '\'' && f == '\''))
                {
                    break;
                }
            }

            if (c != ']' && f == '[')
            {
                AddError(CurrentPointer, 1, ErrorType.CanNotFindFinalSquareBracket);
                return;
            }

            if (c != '\'' && f == '\'')
            {
                AddError(CurrentPointer, 1, ErrorType.CanNotFindFinalQuote);
                return;
            }

            string id = this.OptimizedExpression.Substring(CurrentPointer + 1, i - 1);
            CurrentPointer += i + 1;
            // A quoted name becomes an identifier only when a data source is set and its field
            // list holds the exact name; otherwise it is a string literal, while bracketed names
            // are always identifiers.
            if (IsString(f) && !ContainsField(id))
            {
                CurrentToken = new Token(id, TKID.ATOM, TKTYPE.LITERAL);
            }
            else
            {
                CurrentToken = new Token(id, TKID.ATOM, TKTYPE.IDENTIFIER);
            }
        }

        protected override void ParseString(ref char c)
        {
            int i = 1;
            for (; i + CurrentPointer < ExpressionLength; i++)
            {
                c = this.OptimizedExpression[CurrentPointer + i];
                if (c == '\'')
                {
                    int nextChar = i + CurrentPointer >= ExpressionLength - 1 ? ' ' : this.OptimizedExpression[CurrentPointer + i + 1];
                    if (nextChar != '\'')
                    {
                        break;
                    }

                    // A doubled quote is an escape, so i skips the second quote and the scan goes
                    // on; for 'it''s' the pair at 3 and 4 is skipped, the closer is found at 6,
                    // and it''s becomes it's.
                    i++;
                }
            }

            // The position check catches an expression that ends in an escaped pair, such as 'a'',
            // where c is a quote but the scan ran off the end.
            if (c != '\'' || i + CurrentPointer >= ExpressionLength)
            {
                AddError(CurrentPointer, 1, ErrorType.CanNotFindFinalQuote);
                return;
            }

            string literTxt = this.OptimizedExpression.Substring(CurrentPointer + 1, i - 1);
            CurrentPointer += i + 1;
            CurrentToken = new Token(literTxt.Replace("''", "'"), TKID.ATOM, TKTYPE.LITERAL);
        }

        private bool ContainsField(string id)
        {
            List<string> fields = GetFields();
            if (DataSource != null && fields.Contains(id))
            {
                return true;
            }

            return false;
        }
    }
}
