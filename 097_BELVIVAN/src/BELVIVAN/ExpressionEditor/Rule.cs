/*
 * Defines syntax-highlighting rules: a base rule with the text styling and a SyntaxType tag, a
 * regex rule that adds a pattern, and subclasses that fix both the pattern and the tag.
 * RuleCollection groups them for the highlighter's InitRules.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.ExpressionEditor
{
    public class BaseRule
    {
        public SyntaxType SyntaxType { get; set; }
        public Brush Foreground { get; set; }
        public FontWeight FontWeight { get; set; }
        public FontStyle FontStyle { get; set; }

        public BaseRule()
        {
            SyntaxType = SyntaxType.None;
        }
    }

    public class RegexRule : BaseRule
    {
        public string Expression { get; set; }

        public RegexRule()
            : this("")
        {
        }

        public RegexRule(string expression)
        {
            SyntaxType = SyntaxType.Regex;
            Expression = expression;
        }
    }

    public class FieldRule : RegexRule
    {
        public List<string> Fields { get; set; }

        /// <summary>
        /// The pattern matches one character from '[', letters or underscore, then word characters,
        /// then a literal ']', as in "[Price]".
        /// </summary>
        public FieldRule() : base(@"[[a-zA-Z_][a-zA-Z0-9_]*]")
        {
            SyntaxType = SyntaxType.Field;
            Fields = new List<string>();
        }
    }

    public class FunctionsRule : RegexRule
    {
        public List<string> Functions { get; set; }

        /// <summary>
        /// Shares the identifier pattern with KeyWordsRule; the two differ by SyntaxType and word
        /// list.
        /// </summary>
        public FunctionsRule() : base(@"[a-zA-Z_][a-zA-Z0-9_]*")
        {
            SyntaxType = SyntaxType.Functions;
            Functions = new List<string>();
        }
    }

    public class KeyWordsRule : RegexRule
    {
        public string WordStrings
        {
            set
            {
                // Splits on runs of whitespace and adds each non-blank word; each assignment adds
                // to the existing list instead of replacing it.
                var words = Regex.Split(value, @"\s+");
                foreach (string s in words)
                {
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        Keywords.Add(s.Trim());
                    }
                }
            }
        }

        public List<string> Keywords { get; private set; }

        public KeyWordsRule() : base(@"[a-zA-Z_][a-zA-Z0-9_]*")
        {
            SyntaxType = SyntaxType.Keyword;
            Keywords = new List<string>();
        }
    }

    public class NumberRule : RegexRule
    {
        /// <summary>
        /// Matches digits with an optional leading integer part and dot, such as 42, 3.14 or .5.
        /// </summary>
        public NumberRule() : base(@"\b(?:[0-9]*\.)?[0-9]+\b")
        {
            SyntaxType = SyntaxType.Number;
        }
    }

    public class StringRule : RegexRule
    {
        /// <summary>
        /// Matches a double-quoted string on one line in which backslash escapes are allowed.
        /// </summary>
        public StringRule() : base(@"""[^""\\\r\n]*(?:\\.[^""\\\r\n]*)*""")
        {
            SyntaxType = SyntaxType.String;
        }
    }

    /// <summary>
    /// Represents a list of syntax highlighting rules for the <see cref="C1ExpressionRichTextBox"/> control.
    /// </summary>
    public class RuleCollection : List<BaseRule>
    {
        public RuleCollection() : base()
        {
        }
    }
}
