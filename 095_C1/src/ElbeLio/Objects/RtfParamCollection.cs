/*
 * Stores named shape properties in insertion order: values sit in a list and a dictionary maps
 * each name to its list position. Read walks RTF property groups, taking the text after \sn as the
 * name and the text after \sv as the value, which Parse turns into a bool, Color, int, int array
 * or string; a value named pib is read as an RtfPicture. Write emits each pair back as {\sp{\sn
 * name}{\sv value}}, converting values with ToString, whose encodings Parse reads back for those
 * types. The XML and plain-text overloads do nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Drawing;
using C1.ElbeLio.Canvas;

namespace C1.ElbeLio.Objects
{
    class RtfParamCollection : RtfObject, System.Collections.IEnumerable
    {
        List<object> _list;
        /// <summary>
        /// Maps each name to its index in _list; Remove keeps these positions in step with the
        /// list.
        /// </summary>
        Dictionary<string, int> _hash;

        internal RtfParamCollection(RtfObject owner)
            : base(owner)
        {
            _hash = new Dictionary<string, int>();
            _list = new List<object>();
        }

        // implement IEnumerable only
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        // props
        public int Count
        {
            get { return _list.Count; }
        }
        public virtual string this[int index]
        {
            get
            {
                // Reverse lookup that scans the dictionary, so it is linear in the count; an index
                // with no name returns an empty string.
                foreach (string key in _hash.Keys)
                {
                    if (_hash[key] == index)
                    {
                        return key;
                    }
                }
                return string.Empty;
            }
        }
        public virtual object this[string name]
        {
            get
            {
                // Unknown names and out-of-range positions give null.
                if (_hash.ContainsKey(name))
                {
                    int index = _hash[name];
                    if (index >= 0 && index < _list.Count)
                    {
                        return _list[index];
                    }
                }
                return null;
            }
            set
            {
                // A known name is replaced in place and keeps its position; a new name is appended
                // and mapped to the previous count, so the third property gets index 2.
                if (_hash.ContainsKey(name))
                {
                    int index = _hash[name];
                    if (index >= 0 && index < _list.Count)
                    {
                        _list[index] = value;
                    }
                }
                else
                {
                    int index = _list.Count;
                    _list.Add(value);
                    _hash.Add(name, index);
                }
            }
        }

        // methods
        public virtual void Clear()
        {
            _list.Clear();
            _hash.Clear();
        }
        public bool Contains(string name)
        {
            return _hash.ContainsKey(name);
        }
        public int IndexOf(string name)
        {
            if (_hash.ContainsKey(name))
            {
                return _hash[name];
            }
            return -1;
        }
        public void Remove(string name)
        {
            if (_hash.ContainsKey(name))
            {
                // After the list entry is removed, every later position moves down one: with a→0,
                // b→1, c→2, removing b leaves a→0 and c→1.
                int index = _hash[name];
                if (index >= 0 && index < _list.Count)
                {
                    _list.RemoveAt(index);
                    foreach (string key in new List<string>(_hash.Keys))
                    {
                        if (_hash[key] > index)
                        {
                            _hash[key] = _hash[key] - 1;
                        }
                    }
                }
                // The name is dropped from the dictionary even when its stored position is out of
                // range.
                _hash.Remove(name);
            }
        }

        internal override void Read(RtfReader reader)
        {
            // name holds the latest \sn text; isnames and optionally record whether the next text
            // token is a name or a value.
            string name = null;
            int depth = reader.Depth;
            bool isnames = false, optionally = false;
            while (reader.Read(false, false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.TextAttribute:
                        // Empty text tokens are ignored; non-empty text with neither flag set is
                        // passed to RtfFormat.
                        if (reader.Value != string.Empty)
                        {
                            if (isnames)
                            {
                                name = reader.Value;
                            }
                            else if (optionally)
                            {
                                ElbeLioDocument.RtfTest(name != null && name.Length > 0);
                                // The value text is converted by Parse and stored under the last
                                // name; a repeated name overwrites its earlier value.
                                this[name] = Parse(name, reader.Value);
                                optionally = false;
                            }
                            else
                            {
                                RtfInnerDocument.RtfFormat(reader);
                            }
                        }
                        // Cleared after any text token, so only the text right after \sn is taken
                        // as a name.
                        isnames = false;
                        break;
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "sp":
                                break;
                            case "sn":
                                isnames = true;
                                break;

                            case "sv":
                                optionally = true;

                                // A pib value is read at once as an RtfPicture owned by this
                                // collection's owner and stored as that object rather than as
                                // text.
                                if (!(string.IsNullOrEmpty(name)))
                                    if (name == "pib")
                                    {
                                        RtfPicture pib = new RtfPicture(Owner);
                                        pib.Read(reader);
                                        this[name] = pib;
                                    }   
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        {

                            RtfNumberElement element = (RtfNumberElement)reader.Element;
                            // Numeric control words are not properties here and go to RtfFormat.
                            RtfInnerDocument.RtfFormat(reader);
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                        {
                            RtfGroupElement element = (RtfGroupElement)reader.Element;
                            // A closed group shallower than the starting depth ends the property
                            // list.
                            if (depth > reader.Depth && element.Closed)
                            {
                                return;
                            }
                        }
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
        }
        internal override void Write(RtfWriter writer)
        {
            // Walks positions in order, finding each name by index and then its value; empty names
            // and null values are skipped.
            for (int i = 0; i < this.Count; i++)
            {
                string name = this[i];
                object value = this[name];
                if ((string.IsNullOrEmpty(name))
                    || (value == null))
                {
                    continue;
                }

                writer.WriteStartGroup();
                writer.WriteName("sp");
                writer.WriteStartGroup();
                writer.WriteName("sn");
                writer.WriteText(name, true, false);
                writer.WriteEndGroup();
                writer.WriteStartGroup();
                writer.WriteName("sv");
                // RtfObject values such as pictures write themselves, byte arrays go out as raw
                // RTF code, and other values are turned into text by ToString.
                if (value is RtfObject)
                {
                    ((RtfObject)value).Write(writer);
                }
                else if (value is byte[])
                {
                    writer.WriteRtfCode((byte[])value);
                }
                else
                {
                    writer.WriteText(ToString(value), true, false);
                }
                writer.WriteEndGroup();
                writer.WriteEndGroup();
            }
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

        // overrides
        internal override void Reset()
        {
            base.Reset();
            Clear();
        }

        // helper
        internal static string ToString(object obj)
        {
            // Converts a value to the text form that Parse reads; bools become 1 or 0 and the
            // shape enums their integer values.
            if (obj == null)
            {
                return string.Empty;
            }
            if (obj is bool)
            {
                return ((bool)obj) ? "1" : "0";
            }
            if (obj is ShapeType)
            {
                return ((int)obj).ToString();
            }
            if (obj is RtfCanvasFlowEnum)
            {
                return ((int)obj).ToString();
            }
            if (obj is RtfCanvasRelationEnum)
            {
                return ((int)obj).ToString();
            }
            if (obj is Color)
            {
                // Packs the channels as R + G·256 + B·65536 and drops alpha, so pure red gives 255
                // and pure blue 16711680.
                return (((Color)obj).R + (((Color)obj).G << 8)
                    + (((Color)obj).B << 16)).ToString();
            }
            else if (obj is float)
            {
                // Floating values are multiplied by 20 and rounded, so 1.5 becomes "30".
                return ((int)System.Math.Round((float)obj * 20)).ToString();
            }
            else if (obj is double)
            {
                return ((int)System.Math.Round((double)obj * 20)).ToString();
            }
            else if (obj is int[])
            {
                StringBuilder sb = new StringBuilder();
                int n = ((int[])obj).Length;
                // Int arrays are written as "2;" followed by the count and the items, so {4,7}
                // becomes "2;2;4;7".
                sb.Append("2;" + n);
                for (int i = 0; i < n; i++)
                {
                    sb.Append(';' + ((int[])obj)[i].ToString());
                }
                return sb.ToString();
            }
            else if (obj is int[,])
            {
                StringBuilder sb = new StringBuilder();
                int n = ((int[,])obj).GetLength(0);
                // Pair arrays are written as "8;" followed by the count and "(x,y)" items, so
                // {{1,2},{3,4}} becomes "8;2;(1,2);(3,4)".
                sb.Append("8;" + n);
                for (int i = 0; i < n; i++)
                {
                    sb.Append(";(");
                    sb.Append(((int[,])obj)[i, 0].ToString());
                    sb.Append(',');
                    sb.Append(((int[,])obj)[i, 1].ToString());
                    sb.Append(')');
                }
                return sb.ToString();
            }
            return obj.ToString();
        }

        internal static object Parse(string name, string value)
        {
            // check if number first:
            bool isnumber = true;

            // A value counts as a number only if every character is a digit, so "-5" or "1.5" do
            // not.
            for (int i = 0; i < value.Length; i++)
            {
                if (!char.IsDigit(value, i))
                {
                    isnumber = false;
                    break;
                }
            }
            if (!isnumber && value.StartsWith("2;"))
            {
                // A second field without a comma is taken as the count and skipped; otherwise the
                // count is the number of fields after the prefix. The count is then capped by the
                // fields present, so "2;3;4;7" yields {4,7}.
                int start = 1;
                string[] items = value.Split(';');
                int n = items.Length - 1;
                if (!items[1].Contains(","))
                {
                    n = Convert.ToInt32(items[1]);
                    start++;
                }
                n = Math.Max(0, Math.Min(n, items.Length - start));
                int[] array = new int[n];
                for (int i = 0; i < n; i++)
                {
                    array[i] = Convert.ToInt32(items[i + start], 10);
                }
                return array;
            }
            else if (!isnumber && value.StartsWith("8;"))
            {
                // Same layout for pairs: each field is split at the comma and its parentheses
                // trimmed, so "8;2;(1,2);(3,4)" yields {{1,2},{3,4}}.
                int start = 1;
                string[] items = value.Split(';');
                int n = items.Length - 1;
                if (!items[1].Contains(","))
                {
                    n = Convert.ToInt32(items[1]);
                    start++;
                }
                n = Math.Max(0, Math.Min(n, items.Length - start));
                int[,] array = new int[n, 2];
                for (int i = 0; i < n; i++)
                {
                    string[] item = items[i + start].Split(',');
                    array[i, 0] = Convert.ToInt32(item[0].TrimStart('('));
                    array[i, 1] = Convert.ToInt32(item[1].TrimEnd(')'));
                }
                return array;
            }

            // Names starting with f whose second character is not lowercase, such as fFilled, are
            // flags, and "0" or "1" become false or true. This runs before the number checks, so
            // such a value never becomes an int.
            if (name.Length > 1
                && name.StartsWith("f")
                && !char.IsLower(name, 1))
            {
                if (value == "0" || value == "1")
                {
                    return value == "1" ? true : false;
                }
            }
            if (isnumber && name.EndsWith("Color"))
            {
                // Digit-only values of properties ending in Color are unpacked as R, G and B bytes
                // from the low end and made opaque, reversing ToString, so 255 gives red.
                int color = Convert.ToInt32(value, 10);
                byte r = (byte)(color & 0xff);
                byte g = (byte)((color >> 8) & 0xff);
                byte b = (byte)((color >> 16) & 0xff);
                return Color.FromArgb(255, r, g, b);
            }
            if (isnumber)
            {
                // Other digit-only values become ints; anything else stays a string.
                return Convert.ToInt32(value, 10);
            }
            return value;
        }
    }    
}
