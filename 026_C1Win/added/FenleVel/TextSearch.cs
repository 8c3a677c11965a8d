using System;

namespace C1.Win.FenleVel
{
    // The preview's text search arguments and matches, in no part: written from the preview pane's, its
    // text search panel's and tools integrator's callers (which name them in this namespace) and the pane's selection.

    /// <summary>The options of a text search in a document's pages.</summary>
    public class C1TextSearchArgs
    {
        /// <summary>The text searched for.</summary>
        public string Text { get; set; }

        /// <summary>Whether the search starts at the top of the document (else after the current selection).</summary>
        public bool FromTop { get; set; }

        /// <summary>Whether the search goes forward (else backward).</summary>
        public bool Forward { get; set; } = true;

        /// <summary>Whether the case of letters is ignored.</summary>
        public bool IgnoreCase { get; set; } = true;

        /// <summary>Whether only whole words match.</summary>
        public bool WholeWord { get; set; }

        /// <summary>Set by a handler of a long search to stop it.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// A match of a text search: the text found on a page (index from 0) with the text before and after it on its
    /// line (the search results list shows them around the match).
    /// </summary>
    public class C1TextFragment
    {
        public C1TextFragment(int pageIdx, string prefix, string text, string suffix)
            : this(pageIdx, prefix, text, suffix, -1, -1)
        {
        }

        /// <summary>A match at a character of a line of the page's text (the preview selects it by these).</summary>
        public C1TextFragment(int pageIdx, string prefix, string text, string suffix, int lineIdx, int charIdx)
        {
            PageIdx = pageIdx;
            Prefix = prefix ?? string.Empty;
            Text = text ?? string.Empty;
            Suffix = suffix ?? string.Empty;
            LineIdx = lineIdx;
            CharIdx = charIdx;
        }

        /// <summary>The index of the line of the page's text the match is on (-1 when not known).</summary>
        public int LineIdx { get; private set; }

        /// <summary>The index in its line of the match's first character (-1 when not known).</summary>
        public int CharIdx { get; private set; }

        /// <summary>The index of the page (from 0).</summary>
        public int PageIdx { get; private set; }

        /// <summary>The text found.</summary>
        public string Text { get; private set; }

        /// <summary>The text before the match on its line.</summary>
        public string Prefix { get; private set; }

        /// <summary>The text after the match on its line.</summary>
        public string Suffix { get; private set; }
    }

}
