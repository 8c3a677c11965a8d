/*
 * Applies regex-based syntax coloring to expression text in a WPF document. InitRules sorts the
 * configured rules into six lists by SyntaxType, and both Highlight and Tokenize walk those lists
 * in a fixed order: keywords, functions, fields, numbers, strings, then plain regexes. Highlight
 * styles only the first hit in one text run, while Tokenize yields a token for every hit in a
 * string. UpdateFields and UpdateFunctionss replace the word lists that field and function matches
 * are checked against.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace BELVIVAN.ExpressionEditor
{
    class SyntaxHighlighter : IHighlighter
    {
        /// <summary>
        /// One list per SyntaxType; the order in which Highlight and Tokenize scan these lists sets
        /// their priority.
        /// </summary>
        List<KeyWordsRule> KeyWordsRules;
        List<NumberRule> NumberRules;
        List<StringRule> StringRules;
        List<RegexRule> RegexRules;
        List<FieldRule> FieldRules;
        List<FunctionsRule> FunctionsRules;

        public SyntaxHighlighter()
        {
            KeyWordsRules = new List<KeyWordsRule>();
            NumberRules = new List<NumberRule>();
            StringRules = new List<StringRule>();
            RegexRules = new List<RegexRule>();
            FieldRules = new List<FieldRule>();
            FunctionsRules = new List<FunctionsRule>();
        }

        /// <summary>
        /// Appends to the existing lists, so a second call keeps the earlier rules as well. A rule
        /// whose SyntaxType has no case here is skipped.
        /// </summary>
        public void InitRules(List<BaseRule> rules)
        {
            foreach (var rule in rules)
            {
                switch (rule.SyntaxType)
                {
                    case SyntaxType.Regex:
                        RegexRules.Add(rule as RegexRule);
                        break;
                    case SyntaxType.Keyword:
                        KeyWordsRules.Add(rule as KeyWordsRule);
                        break;
                    case SyntaxType.Number:
                        NumberRules.Add(rule as NumberRule);
                        break;
                    case SyntaxType.String:
                        StringRules.Add(rule as StringRule);
                        break;
                    case SyntaxType.Field:
                        FieldRules.Add(rule as FieldRule);
                        break;
                    case SyntaxType.Functions:
                        FunctionsRules.Add(rule as FunctionsRule);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads only the text of the run that starts at pointer. The first hit in priority order
        /// is styled and the method returns, so a call colors at most one match. For keyword,
        /// function and field rules, a regex match counts only if it equals one of the rule's
        /// listed words, ignoring case; for example, with keywords "and" and "or", a match "AND" is
        /// colored but a match "andx" is not.
        /// </summary>
        public void Highlight(TextPointer pointer)
        {
            var text = pointer.GetTextInRun(LogicalDirection.Forward);

            foreach (var rule in KeyWordsRules)
            {
                // A new Regex with the Compiled option is built for each rule on every call.
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(text))
                {
                    foreach (string keyword in rule.Keywords)
                    {
                        if (string.Equals(match.Value, keyword, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            //write color
                            ColorWord(match, pointer, rule);
                            return;
                        }
                    }
                }
            }
            foreach (var rule in FunctionsRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(text))
                {
                    foreach (string functionName in rule.Functions)
                    {
                        if (string.Equals(match.Value, functionName, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            //write color
                            ColorWord(match, pointer, rule);
                            return;
                        }
                    }
                }
            }
            foreach (var rule in FieldRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(text))
                {
                    foreach (string field in rule.Fields)
                    {
                        if (string.Equals(match.Value, field, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            //write color
                            ColorWord(match, pointer, rule);
                            return;
                        }
                    }
                }
            }
            // Number, string and regex rules have no word list, so their first match is colored.
            foreach (var rule in NumberRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(text))
                {
                    //write color
                    ColorWord(match, pointer, rule);
                    return;
                }
            }

            foreach (var rule in StringRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(text))
                {
                    //write color
                    ColorWord(match, pointer, rule);
                    return;
                }
            }
            foreach (var rule in RegexRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(text))
                {
                    //write color
                    ColorWord(match, pointer, rule);
                    return;
                }
            }

        }

        /// <summary>
        /// match.Index and match.Length are offsets within the run text read from pointer, so they
        /// map to positions counted from pointer inside that run. Foreground, weight and style all
        /// come from the rule.
        /// </summary>
        void ColorWord(Match match, TextPointer pointer, BaseRule rule)
        {
            var tStart = pointer.GetPositionAtOffset(match.Index);
            var tEnd = tStart.GetPositionAtOffset(match.Length);
            var tr = new TextRange(tStart, tEnd);
            tr.ApplyPropertyValue(TextElement.ForegroundProperty, rule.Foreground);
            tr.ApplyPropertyValue(TextElement.FontWeightProperty, rule.FontWeight);
            tr.ApplyPropertyValue(TextElement.FontStyleProperty, rule.FontStyle);
        }

        /// <summary>
        /// A lazy iterator, so rules are scanned only as the caller enumerates, and again on each
        /// enumeration. Unlike Highlight, it yields every match from every rule, grouped by rule
        /// kind in priority order rather than by position, so tokens may overlap. A word listed
        /// twice in a rule yields two tokens for the same match.
        /// </summary>
        public IEnumerable<Token> Tokenize(string scriptText)
        {
            var src = scriptText;

            

            foreach (var rule in KeyWordsRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(src))
                {
                    foreach (var keyword in rule.Keywords)
                    {

                        if (string.Equals(match.Value, keyword, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            yield return new Token(match.Index, match.Length, rule);
                        }

                    }
                }
            }

            foreach (var rule in FunctionsRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(src))
                {
                    foreach (var functionName in rule.Functions)
                    {
                        if (string.Equals(match.Value, functionName, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            yield return new Token(match.Index, match.Length, rule);
                        }

                    }
                }
            }

            foreach (var rule in FieldRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(src))
                {
                    foreach (var field in rule.Fields)
                    {
                        if (string.Equals(match.Value, field, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            yield return new Token(match.Index, match.Length, rule);
                        }

                    }
                }
            }
            foreach (var rule in NumberRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(src))
                {
                    yield return new Token(match.Index, match.Length, rule);
                }
            }

            foreach (var rule in StringRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(src))
                {
                    yield return new Token(match.Index, match.Length, rule);
                }
            }
            foreach (var rule in RegexRules)
            {
                var regex = new Regex(rule.Expression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(src))
                {
                    yield return new Token(match.Index, match.Length, rule);
                }
            }

        }

        /// <summary>
        /// Assigns the same list instance to every field rule, so later changes to that list are
        /// seen by all of them.
        /// </summary>
        public void UpdateFields(List<string> fiels)
        {
            foreach (var rule in FieldRules)
            {
                rule.Fields = fiels;
            }
        }

        /// <summary>
        /// Assigns the same list instance to every function rule, so later changes to that list are
        /// seen by all of them.
        /// </summary>
        public void UpdateFunctionss(List<string> functions)
        {
            foreach (var rule in FunctionsRules)
            {
                rule.Functions = functions;
            }
        }

    }

    /// <summary>
    /// A span of the string passed to Tokenize, with the rule whose style applies to it. StartIndex
    /// and Length are character offsets taken from the regex match.
    /// </summary>
    public class Token
    {
        public Token(int startIndex, int length, BaseRule rule)
        {
            StartIndex = startIndex;
            Length = length;
            Rule = rule;
        }

        public BaseRule Rule { get; private set; }
        public int StartIndex { get; private set; }
        public int Length { get; private set; }
    }
}
