/*
 * Parses a search string into the term lists and options that a grid search reads. The constructor
 * splits the text into tokens and uses the prefix of each token to choose a group. A leading "+"
 * marks a term that must match, "-" a term that must not match, and no prefix a term where any may
 * match. A token with a colon inside it becomes a column-name and value pair; every other token
 * becomes a plain term with its surrounding quotes removed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace C1.Win.FlexGrid
{
    internal class SearchCriterion
    {
        private bool _highlight;
        private bool _filter;
        private bool _searchOnlyVisibleColumns;
        private List<string> _any = new List<string>();
        private List<string> _all = new List<string>();
        private List<string> _none = new List<string>();
        private List<KeyValuePair<string, string>> _allCol = new List<KeyValuePair<string, string>>();
        private List<KeyValuePair<string, string>> _noneCol = new List<KeyValuePair<string, string>>();

        internal SearchCriterion(string search, bool highlight, bool filter, bool searchOnlyVisibleColumns)
        {
            _highlight = highlight;
            _filter = filter;
            _searchOnlyVisibleColumns = searchOnlyVisibleColumns;
            // Each match is either a quoted phrase with an optional non-space prefix, such as
            // +name:"big red", or a run of non-space characters. An empty search gives no matches
            // and empty lists, while a null search makes Regex.Matches throw.
            MatchCollection mc = Regex.Matches(search, "(\\S*?\"(.*?)\"|\\s?\\S+\\s?)");
            for (int mci = 0; mci < mc.Count; mci++)
            {
                string s = mc[mci].Value.Trim();
                if (s.StartsWith("+"))
                {
                    s = s.Substring(1);
                    // A bare "+" leaves an empty string, and that empty string is still added as a
                    // term.
                    AddValueToListOrListCol(s, _all, _allCol);
                }
                else if (s.StartsWith("-"))
                {
                    s = s.Substring(1);
                    AddValueToListOrListCol(s, _none, _noneCol);
                }
                else
                {
                    // An unprefixed column term goes into the same AllCol list as a "+" column
                    // term.
                    AddValueToListOrListCol(s, _any, _allCol);
                }
            }
        }

        private void AddValueToListOrListCol(string value, List<string> list, List<KeyValuePair<string, string>> listCol)
        {
            int index = value.IndexOf(":");
            // we have a column criterion if the colon is not first, last or doesn't exist 
            if (index != -1 && index != 0 && index != value.Length - 1)
            {
                KeyValuePair<string, string> kvp;
                // Quotes are stripped only when the column name is longer than one character and
                // the quoted value is not empty. For name:"big red" (length 14, colon at 4) the
                // result is ("name", "big red"). For a:"x" the colon sits at 1, so the value keeps
                // its quotes.
                if (index != 1 && index < value.Length - 2 && value[index + 1] == '"' && value.EndsWith("\""))
                {
                    kvp = new KeyValuePair<string, string>(value.Substring(0, index), value.Substring(index + 2, value.Length - index - 3));
                }
                else
                {
                    kvp = new KeyValuePair<string, string>(value.Substring(0, index), value.Substring(index + 1));
                }
                listCol.Add(kvp);
            }
            else
            {
                // The length check keeps a single quote character as it is, because it both starts
                // and ends with a quote.
                if (value.StartsWith("\"") && value.EndsWith("\"") && value.Length >= 2)
                {
                    value = value.Substring(1, value.Length - 2);
                }
                list.Add(value);
            }
        }

        internal List<string> Any { get { return _any; } }
        internal List<string> All { get { return _all; } }
        internal List<string> None { get { return _none; } }
        internal List<KeyValuePair<string, string>> AllCol { get { return _allCol; } }
        internal List<KeyValuePair<string, string>> NoneCol { get { return _noneCol; } }
        internal bool Highlight { get { return _highlight; } }
        internal bool Filter { get { return _filter; } }
        internal bool SearchOnlyVisibleColumns { get { return _searchOnlyVisibleColumns; } }
    }
}
