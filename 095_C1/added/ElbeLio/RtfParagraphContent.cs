namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// The runs and inline objects of a paragraph (or of a hyperlink): text runs read from the
    /// RTF stream are added here as they are read.
    /// </summary>
    internal class RtfParagraphContent : RtfInnerContent
    {
        internal RtfParagraphContent(RtfObject owner)
            : base(owner)
        {
        }

        /// <summary>The number of characters in the text runs held.</summary>
        internal int TextLength
        {
            get
            {
                int length = 0;
                foreach (RtfObject obj in this)
                {
                    var str = obj as RtfString;
                    if (str != null && str.Text != null)
                        length += str.Text.Length;
                }
                return length;
            }
        }

        /// <summary>
        /// Adds an object; an object held already is not added twice (a paragraph adds its last
        /// run again when it meets \par, see RtfParagraph.Read).
        /// </summary>
        public override void Add(RtfObject obj)
        {
            if (obj != null && List.Contains(obj))
                return;
            base.Add(obj);
        }

        /// <summary>Reads a text run at the reader's current text element and adds it.</summary>
        internal RtfString ReadText(RtfReader reader)
        {
            return ReadText(reader, null);
        }

        /// <summary>
        /// Reads a text run at the reader's current text element, adds it and returns it (the
        /// run read before, <paramref name="previous"/>, is in the content already).
        /// </summary>
        internal RtfString ReadText(RtfReader reader, RtfString previous)
        {
            var str = new RtfString(this);
            str.Read(reader);
            Add(str);
            return str;
        }

        /// <summary>A paragraph holds inline objects (runs, breaks, fields...) as well as content objects.</summary>
        internal override bool OnValidate(RtfObject value)
        {
            if (value is IParagraphContent)
                return true;
            return base.OnValidate(value);
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            var clone = new RtfParagraphContent(owner);
            for (int i = 0; i < Count; i++)
                clone.Add(this[i].Clone());
            return clone;
        }
    }
}
