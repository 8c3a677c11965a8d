using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace C1.ElbeLio.Objects
{
    /// <summary>A field whose instruction carries words after its name (PAGEREF's bookmark, DATE's format...).</summary>
    internal interface IFieldParameters
    {
        /// <summary>Takes the words of the field's instruction (the first is the field's name).</summary>
        void ReadParameters(string[] words);
    }

    /// <summary>
    /// A field that Word computes (page number, page count, date...): its instruction (the field's
    /// name and switches) and its last result. In RTF:
    /// {\field{\*\fldinst NAME switches}{\fldrslt result}}.
    /// </summary>
    internal abstract class RtfSimpleField : RtfField, IParagraphContent, IContent
    {
        private object _value;
        private CultureInfo _culture;

        internal RtfSimpleField(RtfObject owner)
            : base(owner)
        {
            CharType = FieldCharType.Begin;
        }

        /// <summary>A field not yet in any content (the content it is added to owns it).</summary>
        internal RtfSimpleField()
        {
            CharType = FieldCharType.Begin;
        }

        /// <summary>The field's name in its instruction ("PAGE", "NUMPAGES"...).</summary>
        internal abstract string UniqueName { get; }

        /// <summary>The field's instruction: its name, then its switches.</summary>
        internal virtual string Instruction
        {
            get { return string.IsNullOrEmpty(Format) ? UniqueName : UniqueName + " " + Format; }
        }

        /// <summary>The field's last result (the text shown), null when there is none.</summary>
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>The field's last result as text (what a reader shows until the field is updated).</summary>
        public string ValueText
        {
            get { return _value == null ? null : Convert.ToString(_value, Culture); }
            set { _value = value; }
        }

        /// <summary>The culture of the field's result; the document's when none was set.</summary>
        public CultureInfo Culture
        {
            get { return _culture ?? Document.CurrentCulture; }
            set { _culture = value; }
        }

        /// <summary>Reads the field's result group ({\fldrslt ...}) from its \fldrslt: its text is the value.</summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            var text = new StringBuilder();
            while (reader.Read(false, true))
            {
                if (reader.IsClosedGroup && depth > reader.Depth)
                    break;
                if (reader.ElementType == RtfElementType.TextAttribute)
                {
                    string value = reader.Value;
                    // The space that ends a control word is not part of the result.
                    if (text.Length == 0 && value.StartsWith(" ", StringComparison.Ordinal))
                        value = value.Substring(1);
                    text.Append(value);
                }
            }
            _value = text.Length > 0 ? text.ToString() : null;
        }

        /// <summary>Writes {\field{\*\fldinst instruction}{\fldrslt value}}.</summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("field");
            writer.WriteStartSpecificGroup();
            writer.WriteName("fldinst");
            writer.WriteText(Instruction);
            writer.WriteEndGroup();
            writer.WriteStartGroup();
            writer.WriteName("fldrslt");
            if (_value != null)
                writer.WriteText(Convert.ToString(_value, CultureInfo.InvariantCulture));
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

        /// <summary>Writes the field's result as text.</summary>
        internal override void Write(TextWriter writer)
        {
            if (_value != null)
                writer.Write(Convert.ToString(_value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A field whose result is content of its own (a table of contents), written as begin, code, separate... end.</summary>
    internal abstract class RtfComplexField : RtfSimpleField
    {
        internal RtfComplexField(RtfObject owner)
            : base(owner)
        {
        }
    }

    /// <summary>A table of contents (TOC \o "1-3" ...).</summary>
    internal class RtfTocField : RtfComplexField, IFieldParameters
    {
        internal RtfTocField(RtfObject owner)
            : base(owner)
        {
        }

        internal override string UniqueName
        {
            get { return "TOC"; }
        }

        /// <summary>The switches of the instruction (\o "1-3" \h \z \u...).</summary>
        void IFieldParameters.ReadParameters(string[] words)
        {
            Format = string.Join(" ", words, 1, Math.Max(0, words.Length - 1)).Trim();
        }
    }

    /// <summary>The number of the page (PAGE).</summary>
    internal class RtfPageField : RtfSimpleField
    {
        internal RtfPageField(RtfObject owner)
            : base(owner)
        {
        }

        internal RtfPageField()
        {
        }

        internal override string UniqueName
        {
            get { return "PAGE"; }
        }
    }

    /// <summary>The number of pages of the document (NUMPAGES).</summary>
    internal class RtfNumPagesField : RtfSimpleField
    {
        internal RtfNumPagesField(RtfObject owner)
            : base(owner)
        {
        }

        internal RtfNumPagesField()
        {
        }

        internal override string UniqueName
        {
            get { return "NUMPAGES"; }
        }
    }

    /// <summary>The number of the page a bookmark is on (PAGEREF name).</summary>
    internal class RtfPageRefField : RtfSimpleField, IFieldParameters
    {
        internal RtfPageRefField(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>The bookmark whose page the field shows.</summary>
        public string Bookmark { get; set; }

        internal override string UniqueName
        {
            get { return "PAGEREF"; }
        }

        internal override string Instruction
        {
            get
            {
                string instruction = UniqueName;
                if (!string.IsNullOrEmpty(Bookmark))
                    instruction += " " + Bookmark;
                if (!string.IsNullOrEmpty(Format))
                    instruction += " " + Format;
                return instruction;
            }
        }

        void IFieldParameters.ReadParameters(string[] words)
        {
            // PAGEREF name [\h] [\p]: the first word that is not a switch names the bookmark.
            var switches = new StringBuilder();
            for (int i = 1; i < words.Length; i++)
            {
                string word = words[i];
                if (word.Length == 0)
                    continue;
                if (Bookmark == null && !word.StartsWith("\\", StringComparison.Ordinal))
                    Bookmark = word;
                else
                    switches.Append(switches.Length > 0 ? " " : "").Append(word);
            }
            if (switches.Length > 0)
                Format = switches.ToString();
        }
    }

    /// <summary>A date or time field with a picture switch (\@ "dd.MM.yyyy").</summary>
    internal abstract class RtfDateTimeField : RtfSimpleField, IFieldParameters
    {
        internal RtfDateTimeField(RtfObject owner)
            : base(owner)
        {
        }

        internal RtfDateTimeField()
        {
        }

        void IFieldParameters.ReadParameters(string[] words)
        {
            Format = string.Join(" ", words, 1, Math.Max(0, words.Length - 1)).Trim();
        }
    }

    /// <summary>Today's date (DATE).</summary>
    internal class RtfDateField : RtfDateTimeField
    {
        internal RtfDateField(RtfObject owner)
            : base(owner)
        {
        }

        internal RtfDateField()
        {
        }

        internal override string UniqueName
        {
            get { return "DATE"; }
        }
    }

    /// <summary>The time now (TIME).</summary>
    internal class RtfTimeField : RtfDateTimeField
    {
        internal RtfTimeField(RtfObject owner)
            : base(owner)
        {
        }

        internal RtfTimeField()
        {
        }

        internal override string UniqueName
        {
            get { return "TIME"; }
        }
    }

    /// <summary>The document's file name (FILENAME).</summary>
    internal class RtfFileNameField : RtfSimpleField
    {
        internal RtfFileNameField(RtfObject owner)
            : base(owner)
        {
        }

        internal override string UniqueName
        {
            get { return "FILENAME"; }
        }
    }

    /// <summary>An automatic paragraph number (AUTONUM).</summary>
    internal class RtfNumField : RtfSimpleField
    {
        internal RtfNumField(RtfObject owner)
            : base(owner)
        {
        }

        internal override string UniqueName
        {
            get { return "AUTONUM"; }
        }
    }

    /// <summary>A numbered sequence (SEQ name): figures, tables...</summary>
    internal class RtfSequenceField : RtfSimpleField, IFieldParameters
    {
        internal RtfSequenceField(RtfObject owner)
            : base(owner)
        {
        }

        internal override string UniqueName
        {
            get { return "SEQ"; }
        }

        void IFieldParameters.ReadParameters(string[] words)
        {
            Format = string.Join(" ", words, 1, Math.Max(0, words.Length - 1)).Trim();
        }
    }
}
