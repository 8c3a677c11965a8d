using System.Text.RegularExpressions;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Converts between a rule's condition, as the condition editor shows it (a kind and one or two
    /// operands), and the rule's expression text in the calculation engine's syntax, where the
    /// formatted value is the field <see cref="CurrentFieldName"/>: for example GreaterThan with 10
    /// is "=[CurrentValue] > 10", InRange with 1 and 5 is "=[CurrentValue] >= 1 And [CurrentValue] &lt;= 5".
    /// Operands are expressions (a text is written in quotes). An expression of no known form is a Formula.
    /// </summary>
    internal class ExpressionParser
    {
        private const RegexOptions c_options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        /// <summary>Gets or sets the name of the field that stands for the formatted value.</summary>
        public string CurrentFieldName { get; set; } = "CurrentValue";

        private string Field => "[" + CurrentFieldName + "]";

        /// <summary>Writes the expression of a condition; None gives an empty expression.</summary>
        public string CreateExpression(ExpressionType type, string value1, string value2)
        {
            string f = Field;
            string v1 = (value1 ?? string.Empty).Trim();
            string v2 = (value2 ?? string.Empty).Trim();
            switch (type)
            {
                case ExpressionType.NoData: return "=IsEmpty(" + f + ")";
                case ExpressionType.HasData: return "=Not IsEmpty(" + f + ")";
                case ExpressionType.TextContains: return "=InStr(" + f + ", " + v1 + ") > 0";
                case ExpressionType.TextNotContains: return "=InStr(" + f + ", " + v1 + ") = 0";
                case ExpressionType.TextStartsWith: return "=Left(" + f + ", Len(" + v1 + ")) = " + v1;
                case ExpressionType.TextEndsWith: return "=Right(" + f + ", Len(" + v1 + ")) = " + v1;
                case ExpressionType.GreaterThan: return "=" + f + " > " + v1;
                case ExpressionType.GreaterThanOrEqual: return "=" + f + " >= " + v1;
                case ExpressionType.LessThan: return "=" + f + " < " + v1;
                case ExpressionType.LessThanOrEqual: return "=" + f + " <= " + v1;
                case ExpressionType.Equal: return "=" + f + " = " + v1;
                case ExpressionType.NotEqual: return "=" + f + " <> " + v1;
                case ExpressionType.InRange: return "=" + f + " >= " + v1 + " And " + f + " <= " + v2;
                case ExpressionType.NotInRange: return "=" + f + " < " + v1 + " Or " + f + " > " + v2;
                case ExpressionType.Formula: return v1.Length == 0 || v1.StartsWith("=") ? v1 : "=" + v1;
                default: return string.Empty;
            }
        }

        /// <summary>Reads the condition of an expression written by <see cref="CreateExpression"/>; any other expression is a Formula (its text without the leading '=').</summary>
        public void ParseExpression(string expression, out ExpressionType type, out string value1, out string value2)
        {
            value1 = string.Empty;
            value2 = string.Empty;
            string text = (expression ?? string.Empty).Trim();
            if (text.StartsWith("="))
                text = text.Substring(1).Trim();
            string f = Regex.Escape(Field);
            Match m;
            if (Regex.IsMatch(text, "^IsEmpty\\(\\s*" + f + "\\s*\\)$", c_options))
            {
                type = ExpressionType.NoData;
                return;
            }
            if (Regex.IsMatch(text, "^Not\\s+IsEmpty\\(\\s*" + f + "\\s*\\)$", c_options))
            {
                type = ExpressionType.HasData;
                return;
            }
            if ((m = Regex.Match(text, "^InStr\\(\\s*" + f + "\\s*,\\s*(?<v>.+)\\)\\s*(?<op>>|=)\\s*0$", c_options)).Success)
            {
                type = m.Groups["op"].Value == ">" ? ExpressionType.TextContains : ExpressionType.TextNotContains;
                value1 = m.Groups["v"].Value.Trim();
                return;
            }
            if ((m = Regex.Match(text, "^(?<fn>Left|Right)\\(\\s*" + f + "\\s*,\\s*Len\\((?<v>.*)\\)\\s*\\)\\s*=\\s*(?<w>.*)$", c_options)).Success
                && m.Groups["v"].Value.Trim() == m.Groups["w"].Value.Trim())
            {
                type = string.Equals(m.Groups["fn"].Value, "Left", System.StringComparison.OrdinalIgnoreCase) ? ExpressionType.TextStartsWith : ExpressionType.TextEndsWith;
                value1 = m.Groups["v"].Value.Trim();
                return;
            }
            if ((m = Regex.Match(text, "^" + f + "\\s*>=\\s*(?<a>.*?)\\s+And\\s+" + f + "\\s*<=\\s*(?<b>.*)$", c_options)).Success)
            {
                type = ExpressionType.InRange;
                value1 = m.Groups["a"].Value.Trim();
                value2 = m.Groups["b"].Value.Trim();
                return;
            }
            if ((m = Regex.Match(text, "^" + f + "\\s*<\\s*(?<a>.*?)\\s+Or\\s+" + f + "\\s*>\\s*(?<b>.*)$", c_options)).Success)
            {
                type = ExpressionType.NotInRange;
                value1 = m.Groups["a"].Value.Trim();
                value2 = m.Groups["b"].Value.Trim();
                return;
            }
            // The operand must not hold another reference to the field (that is a formula).
            if ((m = Regex.Match(text, "^" + f + "\\s*(?<op><>|>=|<=|>|<|=)\\s*(?<v>.*)$", c_options)).Success
                && !Regex.IsMatch(m.Groups["v"].Value, f, c_options))
            {
                switch (m.Groups["op"].Value)
                {
                    case ">": type = ExpressionType.GreaterThan; break;
                    case ">=": type = ExpressionType.GreaterThanOrEqual; break;
                    case "<": type = ExpressionType.LessThan; break;
                    case "<=": type = ExpressionType.LessThanOrEqual; break;
                    case "<>": type = ExpressionType.NotEqual; break;
                    default: type = ExpressionType.Equal; break;
                }
                value1 = m.Groups["v"].Value.Trim();
                return;
            }
            type = ExpressionType.Formula;
            value1 = text;
        }
    }
}
