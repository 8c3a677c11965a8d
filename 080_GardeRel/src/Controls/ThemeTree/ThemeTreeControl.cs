using System;
using C1.Win.C1Themes;
using System.Windows.Forms;
using GardeRel.Classes;
using System.Collections.Generic;
using GardeRel.Properties;
using System.Text.RegularExpressions;
using C1.Win.C1FlexGrid;

namespace GardeRel.Controls.ThemeTree
{
    /// <summary>
    /// Contains current node and node-containing position info.
    /// </summary>
    public class ThemeTreePosition
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="topRow">Top visible row of the C1GridView[Grid] which includes tree.</param>
        /// <param name="focusedItemName">Name of the focused Node.</param>
        public ThemeTreePosition(int topRow, string focusedItemName)
        {
            _topRow = topRow;
            _focusedItemName = focusedItemName;
        }

        /// <summary>
        /// Gets top visible row of the C1GridView[Grid] which includes tree.
        /// </summary>
        public int TopRow
        {
            get { return _topRow; }
        }

        /// <summary>
        /// Gets name of the focused Node.
        /// </summary>
        public string FocusedItemName
        {
            get { return _focusedItemName; }
        }
        private int _topRow;
        private string _focusedItemName;
    }

    /// <summary>
    /// Represents ThemeTree history item.
    /// </summary>
    public class ThemeTreeHistoryItem
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="topRow">Top visible row of the C1GridView[Grid] which includes tree.</param>
        /// <param name="focusedItemName">Name of the focused Node.</param>
        public ThemeTreeHistoryItem(int topRow, string focusedItemName, string text)
        {
            _position = new ThemeTreePosition(topRow, focusedItemName);
            _text = text;
        }
        /// <summary>
        /// Gets node-containing position info.
        /// </summary>
        public ThemeTreePosition Position
        {
            get { return _position; }
        }
        /// <summary>
        /// Gets text of the expansion level when the history item created.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }
        public ThemeTreePosition _position;
        private string _text;
    }

    /// <summary>
    /// This is a plain list with no size limit and no removal of duplicates.
    /// </summary>
    public class ThemeTreeHistory : List<ThemeTreeHistoryItem>
    {}

    /// <summary>
    /// Some find options.
    /// </summary>
    public class FindParams
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="text">Text to find.</param>
        /// <param name="flags">Search options.</param>
        public FindParams(string text, FindFlags flags)
        {
            _text = text;
            _flags = flags;
        }
        public FindParams(string text, bool matchCase, bool matchWholeWord)
        {
            _text = text;
            // Flags start at None and gain one bit per option, so (true, true) gives MatchCase |
            // MatchWholeWord.
            _flags = FindFlags.None;
            if (matchCase)
                _flags |= FindFlags.MatchCase;
            if (matchWholeWord)
                _flags |= FindFlags.MatchWholeWord;
        }

        /// <summary>
        /// Builds Regex object corresponding to search flags.
        /// </summary>
        /// <returns></returns>
        public Regex BuildRegex()
        {
            // Only MatchCase on its own skips the regex and returns null; Math then uses Contains.
            // MatchCase combined with MatchWholeWord still builds a case-sensitive regex.
            if (_flags == FindFlags.MatchCase)
                return null;
            // Requires a non-null Text, so call this only when IsEmpty is false. The text is
            // escaped and matched literally, so "a.b" does not match "axb".
            string p = Regex.Escape(_text);
            if ((_flags & FindFlags.MatchWholeWord) != 0)
                p = "\\b" + p + "\\b";
            RegexOptions op = RegexOptions.None;
            if ((_flags & FindFlags.MatchCase) == 0)
                op |= RegexOptions.IgnoreCase;
            return new Regex(p, op);
        }

        /// <summary>
        /// Takes description of the Node the tie is wrapping and performs 
        /// the search using the specified Regex or simple search if
        /// there is no regex specified (flags == MatchCase).
        /// </summary>
        /// <param name="tie"></param>
        /// <param name="regex"></param>
        /// <returns></returns>
        public bool Math(ThemeItemEditor tie, Regex regex)
        {
            // The flags must be the same ones used by BuildRegex, because regex is null exactly
            // when the flags are MatchCase alone.
            if (_flags == FindFlags.MatchCase)
                return tie.Caption.Contains(_text);
            return regex.IsMatch(tie.Caption);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FindParams))
                return false;
            FindParams p = (FindParams)obj;

            // String == compares ordinally, so texts that differ only in case are different
            // parameters.
            return _text == p.Text && _flags == p.Flags;
        }

        public override int GetHashCode()
        {
            // Null text hashes to 0 whatever the flags are, which stays consistent with Equals.
            return _text == null ? 0 : _text.GetHashCode() ^ (int)_flags;
        }

        /// <summary>
        /// Gets text to search for.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        /// Gets seatch flags.
        /// </summary>
        public FindFlags Flags
        {
            get { return _flags; }
        }

        /// <summary>
        /// Gets value indicating if the find parameters are uninitialized.
        /// </summary>
        public bool IsEmpty
        {
            get{ return string.IsNullOrEmpty(_text); }
        }

        /// <summary>
        /// Gets empty find parameters instance.
        /// </summary>
        static public FindParams Empty
        {
            get { return s_Empty; }
        }

        /// <summary>
        /// Check if two search params are the same.
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        static public bool Same(FindParams v1, FindParams v2)
        {
            // Null and empty-text parameters all count as the same, whatever their flags, so
            // Empty, null and ("", MatchCase) compare equal here.
            if((v1 == null || v1.IsEmpty) && (v2 == null || v2.IsEmpty))
                return true;
            if (v1 == null || v2 == null)
                return false;
            return v1.Equals(v2);
        }

        private string _text;
        private FindFlags _flags;

        /// <summary>
        /// Empty has null text, so IsEmpty is true and BuildRegex must not be called on it.
        /// </summary>
        static private readonly FindParams s_Empty = new FindParams(null, FindFlags.None);
    }
}
