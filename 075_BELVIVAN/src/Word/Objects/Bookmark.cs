/*
 * Keeps the bookmarks of a document and writes each one as an RTF bkmkstart or bkmkend group or as
 * a WordML annotation. The collection stores only start markers, in a list plus a name-to-index
 * map. Adding an end marker does not store it; it links the end to the start of the same name
 * through their Pair properties, and an end with no start throws. Reading RTF takes the name from
 * text elements and hands control words on to the inner document's formatter. The XML and
 * plain-text readers do nothing, as do the plain-text writers. The WordML id of both markers is
 * derived from the start's position in the document's bookmark collection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
    // Bookmark is a collection of bookmarks.
    internal class RtfBookmarkCollection : System.Collections.IEnumerable
    {
        /// <summary>
        /// Maps each stored name to its list index. It must stay in step with _list, which is why
        /// every insert or removal rebuilds it.
        /// </summary>
        private Dictionary<string, int> _hash;
        private List<RtfBookmark> _list;

        internal RtfBookmarkCollection()
        {
            _list = new List<RtfBookmark>();
            _hash = new Dictionary<string, int>();
            return;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public virtual RtfBookmark this[int index]
        {
            get { return _list[index]; }
            // The replacement happens only when the value is a different object and passes
            // Validate. An end marker or a start whose name is already stored is ignored here,
            // though an end still gets paired.
            set
            {
                // The replaced bookmark's name is taken out of the name map.
                if (!ReferenceEquals(_list[index], value) && Validate(value))
                {
                    _hash.Remove(_list[index].Name);
                    _hash[value.Name] = index;
                    _list[index] = value;
                }
            }
        }

        public virtual RtfBookmark this[string name]
        {
            // An unknown name returns null instead of throwing.
            get { return _hash.ContainsKey(name) ? _list[_hash[name]] : null; }
        }

        /// <summary>
        /// Returns the index of the stored start. A second start named "A" is not added; the index
        /// of the first "A" is returned. An end "A" is paired with that start and the start's index
        /// is returned. An end with no start throws FormatException from Validate.
        /// </summary>
        public int Add(RtfBookmark obj)
        {
            if (!Validate(obj))
                return _hash[obj.Name];
            int index = _list.Count;
            _list.Add(obj);
            _hash[obj.Name] = index;
            return index;
        }

        public void Clear()
        {
            _list.Clear();
            _hash.Clear();
            return;
        }

        /// <summary>
        /// Searches the list, so an end marker is never found even after Add has accepted it.
        /// </summary>
        public bool Contains(RtfBookmark obj)
        {
            return _list.Contains(obj);
        }

        public bool Contains(string name)
        {
            return _hash.ContainsKey(name);
        }

        public int IndexOf(RtfBookmark obj)
        {
            return _list.IndexOf(obj);
        }

        public int IndexOf(string name)
        {
            return _hash.ContainsKey(name) ? _hash[name] : -1;
        }

        public void Insert(int index, RtfBookmark obj)
        {
            if (Validate(obj))
            {
                // Inserting rebuilds the name map, so indexes stored for later items are shifted.
                _list.Insert(index, obj);
                Reindex();
            }
        }

        public void Remove(RtfBookmark obj)
        {
            // Removing shifts later list items, so the name map is rebuilt.
            _hash.Remove(obj.Name);
            _list.Remove(obj);
            Reindex();
        }

        /// <summary>
        /// The name is dropped before the item leaves the list, and Reindex then corrects the
        /// indexes of the items after it.
        /// </summary>
        public void RemoveAt(int index)
        {
            _hash.Remove(_list[index].Name);
            _list.RemoveAt(index);
            Reindex();
        }

        /// <summary>
        /// Rebuilds the map from list order. Validate keeps start names unique, so each name gets
        /// exactly one index.
        /// </summary>
        private void Reindex()
        {
            _hash.Clear();
            for (int i = 0; i < _list.Count; i++)
                _hash[_list[i].Name] = i;
        }

        /// <summary>
        /// A start is accepted only when its name is new. An end is never accepted; it is only used
        /// to pair, so it always returns false or throws. Any other RtfBookmark type is accepted.
        /// </summary>
        private bool Validate(RtfBookmark value)
        {
            if (value is RtfBookmarkStart && _hash.ContainsKey(value.Name))
                return false;
            if (value is RtfBookmarkEnd)
            {
                if (!_hash.ContainsKey(value.Name))
                    throw new FormatException("Try add end bookmark without start bookmark.");
                int i = _hash[value.Name];
                // The entry stored under the name is always a start, because only starts pass
                // Validate into the list.
                var bookmark = (RtfBookmarkStart)_list[i];
                // If the two are already each other's pair, nothing changes.
                if (!ReferenceEquals(bookmark.Pair, value) || !ReferenceEquals(value.Pair, bookmark))
                {
                    // The two are not each other's pair at this point. If both are already paired
                    // elsewhere, this throws; otherwise the two are linked, overwriting any single
                    // existing link.
                    if (bookmark.Pair != null && value.Pair != null)
                        throw new FormatException("Try add end bookmark some once.");
                    bookmark.Pair = value;
                    value.Pair = bookmark;
                }
                return false;
            }
            return true;
        }
    }

    // RtfBookmark class represents a bookmark in the RTF document.
    internal abstract class RtfBookmark : RtfObject, IDocumentContent, IParagraphContent
    {
        private string _name;

        internal RtfBookmark(string name)
        {
            _name = name;
        }

        internal RtfBookmark(RtfObject owner)
            : base(owner)
        {
        }

        // Returns name of the bookmark.
        public string Name
        {
            // A null name reads as an empty string, so a bookmark without a name counts as empty.
            get { return _name == null ? "" : _name; }
            internal set { _name = value; }
        }

        // Returns pair of the bookmark.
        public RtfBookmark Pair { get; internal set; }

        // Returns ID of the bookmark.
        internal int Identifier {
            get;
            set;
        }

        public override bool IsEmpty
        {
            get
            {
                return Name.Length == 0;
            }
        }

        /// <summary>
        /// Reads elements until it meets a closed group at a shallower depth than where reading
        /// began. The last non-empty text element becomes the name, and control words are passed to
        /// RtfInnerDocument.RtfFormat.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int deep = reader.Depth;
            while (reader.Read(false, false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.TextAttribute:
                        if (reader.Value != "")
                            _name = reader.Value;
                        break;
                    case RtfElementType.NameAttribure:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement element = (RtfNumberElement)reader.Element;
                        string name = reader.Name;
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        var group = (RtfGroupElement)reader.Element;
                        if (deep > reader.Depth && group.Closed)
                            return;
                        break;
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.Semicolon:
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }
    }

    // RtfBookmarkStart class represents a first bookmark in the RTF document.
    internal class RtfBookmarkStart : RtfBookmark
    {
        public RtfBookmarkStart(string name)
            : base(name)
        {
        }

        internal RtfBookmarkStart(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartSpecificGroup();
            writer.WriteName("bkmkstart");
            // The name goes through WriteText with replacement on, so braces, backslashes and
            // special characters in it are escaped.
            writer.WriteText(Name, true);
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
            return;
        }

        internal override void Write(XmlWriter writer)
        {
            const string word = "http://schemas.microsoft.com/office/word/2003/wordml";
            // Gives a 1-based id from the name's position among the document's bookmarks. A name
            // that is not found gives IndexOf -1, so the id is 0.
            int number = 1 + Document.Inner.Bookmarks.IndexOf(Name);
            writer.WriteStartElement("aml", "annotation", word);
            writer.WriteAttributeString("aml", "id", word, number.ToString());
            writer.WriteAttributeString("w", "type", word, "Word.Bookmark.Start");
            writer.WriteAttributeString("w", "name", word, Name);
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
            return;
        }

        internal override void Write(TextWriter writer)
        {
            return;
        }
    }

    // RtfBookmarkEnd class represents a second bookmark in the RTF document.
    internal class RtfBookmarkEnd : RtfBookmark
    {
        public RtfBookmarkEnd(string name)
            : base(name)
        {
        }

        internal RtfBookmarkEnd(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartSpecificGroup();
            writer.WriteName("bkmkend");
            writer.WriteText(Name, true);
            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
            return;
        }

        internal override void Write(XmlWriter writer)
        {
            const string word = "http://schemas.microsoft.com/office/word/2003/wordml";
            // Looks up the same name as the start, so both annotations share one id.
            int number = 1 + Document.Inner.Bookmarks.IndexOf(Name);
            writer.WriteStartElement("aml", "annotation", word);
            writer.WriteAttributeString("aml", "id", word, number.ToString());
            // The end annotation carries no name; the shared id ties it to its start.
            writer.WriteAttributeString("w", "type", word, "Word.Bookmark.End");
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
            return;
        }

        internal override void Write(TextWriter writer)
        {
            return;
        }
    }
}
