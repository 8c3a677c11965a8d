/*
 * Holds the document summary fields (title, author, operator, subject, keywords, company, manager,
 * comment, version, creation and revision times). It moves them between this object and an RTF
 * \info group or an office DocumentProperties XML element. The getters turn null fields into empty
 * strings or an empty array, which lets the writers test Length without null checks. Init, used by
 * the constructor and Reset, restores the defaults. RTF reading and writing cover every field,
 * while XML covers only the title, author, company and the two times.
 */
using System;
using System.ComponentModel;

namespace BELVIVAN.Word.Objects
{
    /// <summary>
    /// A object that represents the properties of document.
    /// In ElbeLio documents are used to keep track of file summary information.
    /// It includes the title, subject, author, keywords, company, manager together with other informations.
    /// </summary>
    internal class RtfInfo : RtfObject, IC1WordInfo
    {
        string _title;
        string _author;
        string _operator;
        /// <summary>
        /// Both times default to DateTime.Now, the local time, in Init.
        /// </summary>
        DateTime _create;
        DateTime _revision;
        string _subject;
        /// <summary>
        /// Null means no keywords; Keywords then returns a fresh empty array.
        /// </summary>
        string[] _keywords;
        string _company;
        string _manager;
        string _comment;
        /// <summary>
        /// 0 means unset, and Write skips the version group for it.
        /// </summary>
        int _version;

        internal RtfInfo(RtfInnerDocument owner)
            : base(owner)
        {
            Init();
        }

        private void Init()
        {
            // Defaults: title "Unknown", author and operator "ElbeLio", both times the current
            // local time, the other strings and keywords null, and version 0.
            _title = "Unknown";
            _author = _operator = "ElbeLio";
            _create = _revision = DateTime.Now;
            _subject = _company = _manager = _comment = null;
            _keywords = null;
            _version = 0;
        }

        /// <summary>
        /// Gets or sets title of the document.
        /// </summary>
        [Description("Specifies the title of the document.")]
        [DefaultValue("Unknown")]
        public string Title
        {
            get
            {
                if (_title != null) return _title;
                return "";
            }
            set { _title = value; }
        }

        /// <summary>
        /// Gets or sets author (creator) name of the document.
        /// </summary>
        [Description("Specifies the author (creator) name of the document.")]
        [DefaultValue("ElbeLio")]
        public string Author
        {
            get
            {
                if (_author != null) return _author;
                return "";
            }
            set { _author = value; }
        }

        /// <summary>
        /// Gets or sets operator (user) name of the document.
        /// </summary>
        [Description("Specifies the operator (user) name of the document.")]
        [DefaultValue("ElbeLio")]
        public string Operator
        {
            get
            {
                if (_operator != null) return _operator;
                return "";
            }
            set { _operator = value; }
        }

        /// <summary>
        /// Gets or sets creation time of the document.
        /// </summary>
        [Description("Specifies the creation time of the document.")]
        public DateTime CreationTime
        {
            get { return _create; }
            set { _create = value; }
        }

        /// <summary>
        /// Gets revised time of the document.
        /// </summary>
        [Browsable(false)]
        public DateTime RevisionTime
        {
            get { return _revision; }
            set { _revision = value; }
        }

        /// <summary>
        /// Gets or sets subject of the document.
        /// </summary>
        [Description("Specifies the subject of the document.")]
        [DefaultValue("")]
        public string Subject
        {
            get
            {
                if (_subject != null) return _subject;
                return "";
            }
            set { _subject = value; }
        }

        /// <summary>
        /// Gets or sets keywords array of the document.
        /// </summary>
        [Description("Specifies the keywords array of the document.")]
        public string[] Keywords
        {
            get
            {
                if (_keywords != null) return _keywords;
                // A new empty array on each call, so changes made to it are not stored.
                return new string[] { };
            }
            set { _keywords = value; }
        }

        /// <summary>
        /// Gets or sets company name of the document.
        /// </summary>
        [Description("Specifies the company name of the document.")]
        [DefaultValue("")]
        public string Company
        {
            get
            {
                if (_company != null) return _company;
                return "";
            }
            set { _company = value; }
        }

        /// <summary>
        /// Gets or sets manager name of the document.
        /// </summary>
        [Description("Specifies the manager name of the document.")]
        [DefaultValue("")]
        public string Manager
        {
            get
            {
                if (_manager != null) return _manager;
                return "";
            }
            set { _manager = value; }
        }

        /// <summary>
        /// Gets or sets comment of the document.
        /// </summary>
        [Description("Specifies the comment of the document.")]
        [DefaultValue("")]
        public string Comment
        {
            get
            {
                if (_comment != null) return _comment;
                return "";
            }
            set { _comment = value; }
        }

        /// <summary>
        /// Gets or sets version number of the document.
        /// </summary>
        [Description("Specifies the version number of the document.")]
        [DefaultValue(0)]
        public int Version
        {
            get
            {
                return _version;
            }
            set { _version = value; }
        }

        #region internal methods

        override internal void Read(RtfReader reader)
        {
            // The last non-date control word seen; the next text element is stored under it. Text
            // after an unlisted keyword is dropped, and later text under the same keyword
            // overwrites earlier text.
            string name = "";
            // Depth at entry. A closed group that leaves the reader above this depth ends the
            // loop.
            int depth = reader.Depth;
            while (reader.Read(true))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                        RtfNameElement nae = (RtfNameElement)reader.Element;
                        switch (nae.Name)
                        {
                            case "creatim":
                                // creatim and revtim are parsed by RtfDateTime from the same
                                // reader. name is left unchanged, so text that follows is still
                                // credited to the previous keyword.
                                RtfDateTime rdtc = new RtfDateTime();
                                rdtc.Read(reader);
                                _create = rdtc.DateTime;
                                break;
                            case "revtim":
                                RtfDateTime rdtr = new RtfDateTime();
                                rdtr.Read(reader);
                                _revision = rdtr.DateTime;
                                break;
                            default:
                                name = nae.Name;
                                break;
                        }
                        break;
                    case RtfElementType.TextAttribute:
                        RtfTextElement textElement = (RtfTextElement)reader.Element;
                        switch (name)
                        {
                            case "title":
                                _title = textElement.Text;
                                break;
                            case "author":
                                _author = textElement.Text;
                                break;
                            case "operator":
                                _operator = textElement.Text;
                                break;
                            case "subject":
                                _subject = textElement.Text;
                                break;
                            case "keywords":
                                // Splits on both commas and semicolons without trimming, so "a;b,
                                // c" gives "a", "b" and " c".
                                _keywords = textElement.Text.Split(new char[] { ',', ';' });
                                break;
                            case "company":
                                _company = textElement.Text;
                                break;
                            case "manager":
                                _manager = textElement.Text;
                                break;
                            case "doccomm":
                                _comment = textElement.Text;
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement ne = (RtfNumberElement)reader.Element;
                        // Only \versionN is used; other numeric control words are ignored.
                        if (reader.Name == "version")
                        {
                            _version = ne.Number;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                        RtfGroupElement ge = (RtfGroupElement)reader.Element;
                        // If a closing brace leaves the reader at depth 1 after entering at 2,
                        // Read returns; one that leaves it at 2 does not.
                        if (depth > reader.Depth && ge.Closed)
                        {
                            return;
                        }
                        else
                        {
                            ElbeLioDocument.RtfTest(depth <= reader.Depth);
                        }
                        break;
                    case RtfElementType.SpecificGroup:
                        bool close = ((RtfGroupElement)reader.Element).Closed;
                        break;
                    case RtfElementType.NewLine:
                        // Ignore line feed
                        break;
                    case RtfElementType.Semicolon:
                        break;
                    default:
                        break;
                }
            }
        }

        override internal void Write(RtfWriter writer)
        {
            // The output is {\info ...} with one group per non-empty field. The creatim and revtim
            // groups are always written.
            writer.WriteStartGroup();
            writer.WriteName("info");

            // Title starts as "Unknown", so a new document writes a title group unless Title is
            // set to empty or null.
            if (Title.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("title");
                writer.WriteText(Title, true);
                writer.WriteEndGroup();
            }
            if (Author.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("author");
                writer.WriteText(Author, true);
                writer.WriteEndGroup();
            }
            if (Operator.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("operator");
                writer.WriteText(Operator, true);
                writer.WriteEndGroup();
            }

            writer.WriteStartGroup();
            writer.WriteName("creatim");
            new RtfDateTime(this.CreationTime).Write(writer);
            writer.WriteEndGroup();

            writer.WriteStartGroup();
            writer.WriteName("revtim");
            new RtfDateTime(this.RevisionTime).Write(writer);
            writer.WriteEndGroup();

            if (Subject.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("subject");
                writer.WriteText(Subject, true);
                writer.WriteEndGroup();
            }

            if (Keywords.Length != 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("keywords");
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Null and blank keywords are skipped and each kept one is trimmed; e.g. {"a", " b
                // "} is written as "a,b".
                for (int i = 0; i < Keywords.Length; ++i)
                {
                    string s = Keywords[i];
                    if (s != null && s.Trim().Length != 0)
                    {
                        if (i > 0) sb.Append(',');
                        sb.Append(s.Trim());
                    }
                }
                writer.WriteText(sb.ToString(), true);
                writer.WriteEndGroup();
            }

            // Version 0 is treated as unset and left out; any other value is written as
            // {\versionN}.
            if (Version != 0)
            {
                writer.WriteStartGroup();
                writer.WriteNumber("version", Version);
                writer.WriteEndGroup();
            }


            if (Company.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("company");
                writer.WriteText(Company, true);
                writer.WriteEndGroup();
            }

            if (Manager.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("manager");
                writer.WriteText(Manager, true);
                writer.WriteEndGroup();
            }

            if (Comment.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("doccomm");
                writer.WriteText(Comment, true);
                writer.WriteEndGroup();
            }

            writer.WriteEndGroup();
        }

        override internal void Read(System.Xml.XmlReader reader)
        {
            // Scans every remaining node. Only Title, Author, Created, LastSaved and Company
            // elements are read, and all others are passed over.
            while (reader.Read())
            {
                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "Title":
                            // Called on the element node itself; ReadString reads the element's
                            // text content.
                            _title = reader.ReadString();
                            break;
                        case "Author":
                            _author = reader.ReadString();
                            break;
                        case "Created":
                            RtfDateTime dt = new RtfDateTime();
                            dt.Read(reader);
                            _create = dt.DateTime;
                            break;
                        case "LastSaved":
                            dt = new RtfDateTime();
                            dt.Read(reader);
                            _revision = dt.DateTime;
                            break;
                        case "Company":
                            _company = reader.ReadString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        override internal void Write(System.Xml.XmlWriter writer)
        {
            const string office = "urn:schemas-microsoft-com:office:office";

            // Written in the office namespace as o:DocumentProperties. An empty title, author or
            // company is left out, while Created and LastSaved are always present.
            writer.WriteStartElement("o", "DocumentProperties", office);
            if (Title != null && Title.Length > 0)
            {
                writer.WriteStartElement("o", "Title", office);
                writer.WriteString(Title);
                writer.WriteEndElement();
            }

            if (Author != null && Author.Length > 0)
            {
                writer.WriteStartElement("o", "Author", office);
                writer.WriteString(Author);
                writer.WriteEndElement();

                // LastAuthor repeats Author, since no separate last-author value is stored.
                writer.WriteStartElement("o", "LastAuthor", office);
                writer.WriteString(Author);
                writer.WriteEndElement();
            }

            writer.WriteStartElement("o", "Created", office);
            new RtfDateTime(this.CreationTime).Write(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("o", "LastSaved", office);
            new RtfDateTime(this.RevisionTime).Write(writer);
            writer.WriteEndElement();

            if (Company != null && Company.Length > 0)
            {
                writer.WriteStartElement("o", "Company", office);
                writer.WriteString(Company);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        override internal void Read(System.IO.TextReader reader)
        {
        }

        override internal void Write(System.IO.TextWriter writer)
        {
        }

        override internal void Reset()
        {
            base.Reset();
            // Init restores every default, including setting both times to the current time.
            Init();
        }
        #endregion
    }
}
