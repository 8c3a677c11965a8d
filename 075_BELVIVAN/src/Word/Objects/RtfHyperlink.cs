/*
 * Represents a hyperlink field whose displayed runs are held in an RtfParagraphContent. Write
 * emits an RTF \field with a HYPERLINK instruction built from the target in \fldinst and the
 * content in \fldrslt. BeforeWrite registers the link's colours with the document, then copies its
 * underline style and colours onto every RtfString in the content, descending into paragraphs and
 * collections. The static helpers classify link strings by prefix and suffix.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Media;

namespace BELVIVAN.Word.Objects
{
    /// <summary>
    /// Hyperlink object.
    /// </summary>
    internal class RtfHyperlink : RtfField, IRtfContainer, IRtfContent, System.Collections.IEnumerable, IDocumentContent, IContent, IParagraphContent
    {
        /// <summary>
        /// _bookmark switches the instruction to the \l form, which points to a location inside the
        /// document.
        /// </summary>
        bool _history;
        bool _bookmark;

        string _target;
        Color _foreColor;
        Color _backColor;

        RtfParagraphContent _content;
        RtfUnderlineStyle _underline;

        /// <summary>
        /// Constructs RtfHyperlink object with tareget string.
        /// </summary>
        public RtfHyperlink(string target)
            : this(target, Color.FromArgb(255, 0, 0, 255), RtfUnderlineStyle.Single)
        {
        }

        /// <summary>
        /// The one-argument overload passes opaque blue (ARGB 255, 0, 0, 255) and a single
        /// underline.
        /// </summary>
        public RtfHyperlink(string target, Color color, RtfUnderlineStyle underline)
        {
            // Null and empty targets are both rejected with ArgumentNullException.
            if (target == null || target.Length == 0)
            {
                throw new ArgumentNullException("Mast be not empty target object.");
            }

            _content = new RtfParagraphContent(this);
            // Init runs first so that the arguments override its defaults.
            Init();
            _underline = underline;
            _target = target;
            _foreColor = color;
        }

        /// <summary>
        /// Leaves the target null, so IsEmpty is true until Target is set.
        /// </summary>
        internal RtfHyperlink(RtfObject owner)
            : base(owner)
        {
            _content = new RtfParagraphContent(this);
            Init();
        }

        private void Init()
        {
            _underline = RtfUnderlineStyle.Single;
            // The background starts with alpha 0, and the foreground is opaque blue.
            _backColor = Color.FromArgb(0, 255, 255, 255);
            _foreColor = Color.FromArgb(255, 0, 0, 255);
        }
        #region IEnumerable members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _content.GetEnumerator();
        }

        #endregion

        #region public properties

        public string Target
        {
            get
            {
                // Never returns null; an unset target reads as empty.
                if (_target == null) return "";
                return _target;
            }
            internal set { _target = value; }
        }

        public RtfObject Current
        {
            get { return _content.Current; }
        }

        public int Count
        {
            get { return _content.Count; }
        }

        /// <summary>
        /// Gets foreground color of the object.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        /// <summary>
        /// Gets background color of the object.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Gets or sets underline Style.
        /// </summary>
        public RtfUnderlineStyle Underline
        {
            get { return _underline; }
            set { _underline = value; }
        }

        /// <summary>
        /// Gets content object in this instance.
        /// </summary>
        public RtfParagraphContent Content
        {
            get { return _content; }
        }

        internal bool History
        {
            get { return _history; }
            set { _history = value; }
        }

        internal bool Bookmark
        {
            get { return _bookmark; }
            set
            {
                _bookmark = value;
            }
        }

        #endregion

        #region public methods

        public void Add(RtfObject obj)
        {
            _content.Add(obj);
        }

        bool IRtfContainer.IsAttribure(RtfReader reader)
        {
            return false;
        }

        internal void ReadContent(RtfReader reader)
        {
            // Content elements go into _content; anything RtfContent.Read rejects is handed to
            // RtfInnerDocument.RtfFormat.
            bool isContent = RtfContent.Read(reader, this);
            if (!isContent) RtfInnerDocument.RtfFormat(reader);
        }

        #endregion

        #region internal methods

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
            // Output shape: {\field{\*\fldinst{instruction}}{\fldrslt{content}}}. The
            // WriteEndGroup calls below close these nested groups in reverse order.
            writer.WriteStartGroup();
            writer.WriteName("field");
            writer.WriteStartSpecificGroup();
            writer.WriteName("fldinst");
            writer.WriteStartGroup();
            // Both language numbers come from the document culture's LCID, e.g. 1033 for en-US.
            writer.WriteNumber("lang", this.Document.CurrentCulture.TextInfo.LCID);
            writer.WriteNumber("langfe", this.Document.CurrentCulture.TextInfo.LCID);
            writer.WriteNumber("insrsid", Code);
            writer.WriteText("", true);

            writer.WriteName("hich");
            writer.WriteNumber("af", 0);
            writer.WriteName("dbch");
            writer.WriteNumber("af", 13);
            writer.WriteNumber("f", 0);

            if (_bookmark)
            {
                // The target is trimmed and quoted. For example, bookmark "top" gives HYPERLINK
                // \l "top", and target "page.html" gives HYPERLINK "page.html".
                writer.WriteText(string.Format("HYPERLINK  \\l \"{0}\"", _target.Trim()), true);
            }
            else
            {
                writer.WriteText(string.Format("HYPERLINK \"{0}\"", _target.Trim()), true);
            }

            writer.WriteEndGroup();
            writer.WriteEndGroup();

            writer.WriteStartGroup();
            writer.WriteName("fldrslt");
            writer.WriteStartGroup();

            // The display runs go into the result group, with the formatting BeforeWrite set on
            // them.
            _content.Write(writer);

            writer.WriteEndGroup();
            writer.WriteEndGroup();
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }

        public override bool IsEmpty
        {
            // Depends only on the target, not on the content.
            get { return _target == null || _target.Length == 0; }
        }

        internal override void Reset()
        {
            base.Reset();
            _content.Clear();
            // Restores the default underline and colours; the target and the bookmark and history
            // flags are kept.
            Init();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            if (!RtfColor.IsTransparent(_foreColor))
            {
                // The returned index is discarded; the call is made for each non-transparent
                // colour before writing.
                document.GetColorIndex(_foreColor);
            }
            if (!RtfColor.IsTransparent(_backColor))
            {
                document.GetColorIndex(_backColor);
            }

            // Each direct child is handed to SetTextAttributes, which walks nested paragraphs and
            // collections.
            foreach (RtfObject obj in _content)
            {
                SetTextAttributes(obj);
            }
        }

        private void SetTextAttributes(RtfObject obj)
        {
            if (obj is RtfString)
            {
                // None leaves a string's own underline alone, and transparent colours leave its
                // own colours, so only the attributes this link sets are forced on.
                if (_underline != RtfUnderlineStyle.None)
                {
                    ((RtfString)obj).Underline = _underline;
                }
                if (!RtfColor.IsTransparent(_foreColor))
                {
                    ((RtfString)obj).ForeColor = _foreColor;
                }
                if (!RtfColor.IsTransparent(_backColor))
                {
                    ((RtfString)obj).BackColor = _backColor;
                }
            }
            else
            {
                // Paragraphs are searched through their Content and collections through
                // enumeration, so strings at any nesting depth are reached.
                if (obj is RtfParagraph)
                {
                    foreach (RtfObject o in ((RtfParagraph)obj).Content)
                    {
                        SetTextAttributes(o);
                    }
                }
                if (obj is RtfCollection)
                {
                    foreach (RtfObject o in (RtfCollection)obj)
                    {
                        SetTextAttributes(o);
                    }
                }
            }
        }

        internal static bool IsAbsoluteLink(string link)
        {
            // Returns true for anything IsUrlLink accepts and for strings of three or more
            // characters starting with a drive letter, such as C:\ or C:/. For example,
            // "docs/a.txt" gives false.
            if (IsUrlLink(link))
            {
                return true;
            }
            if (link.Length >= 3)
            {
                if (char.IsLetter(link, 0) && link[1] == ':')
                {
                    if (link[2] == '\\' || link[2] == '/')
                    {
                        return true;
                    }
                }
                if (link[0] == '.' && link[1] == '.')
                {
                    if (link[2] == '\\' || link[2] == '/')
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal static bool IsUrlLink(string link)
        {
            // Null and empty give false. The prefix and suffix checks use case-sensitive
            // StartsWith and EndsWith, so "HTTP:" does not match, while "index.aspx" and "docs/"
            // count as URLs.
            if (link != null && link.Length > 0)
            {
                if (link.StartsWith("http:") ||
                    link.StartsWith("https:") ||
                    link.StartsWith("mailto:") ||
                    link.StartsWith("ftp:") ||
                    link.StartsWith("file:")
                    )
                {
                    return true;
                }
                else
                {
                    if (link.EndsWith("/") ||
                        link.EndsWith(".htm") ||
                        link.EndsWith(".html") ||
                        link.EndsWith(".asp") ||
                        link.EndsWith(".aspx")
                        )
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
