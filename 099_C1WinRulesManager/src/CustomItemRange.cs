using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using C1.Win.RulesManager.Model;
using SmartAssembly.Attributes;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Provides data for the CustomItemRange RulesManager method.
    /// </summary>
    public class CustomItemRange : BaseNotifyPropertyChanged, IItemRange
    {
        private int _first;
        private int _last;
        private HashSet<string> _fields;

        public CustomItemRange()
        {
            _fields = new HashSet<string>();
        }
        public CustomItemRange(CustomItemRange prototype)
            :this(prototype.FirstItem, prototype.LastItem, prototype.Fields)
        {

        }
        public CustomItemRange(int first, int last, IEnumerable<string> fields)
            :this()
        {
            FirstItem = first;
            LastItem = last;
            SetFields(fields);
        }
        public CustomItemRange(int first, int last, params string[] fields)
            :this()
        {
            FirstItem = first;
            LastItem = last;
            SetFields(fields);
        }
        public CustomItemRange(string range)
            :this()
        {
            if (!string.IsNullOrEmpty(range))
            {
                // The expected form is "first:last:[a],[b]", as written by ToString; fewer than
                // three parts leave the range empty, and numbers that do not parse stay 0.
                string[] arr = range.Split(':');
                if (arr.Length >= 3)
                {
                    // Writing to the fields directly skips the setters, so negative numbers are
                    // kept here although the setters would refuse them.
                    int.TryParse(arr[0], out _first);
                    int.TryParse(arr[1], out _last);
                    foreach (var item in arr[2].Split(','))
                    {
                        string colName = StringToColumn(item);
                        if (!string.IsNullOrEmpty(colName))
                        {
                            _fields.Add(colName);
                        }
                    }
                }
            }
        }

        private string StringToColumn(string str)
        {
            // Only the text between the first "[" and the first "]" is kept; an entry without
            // brackets, or with an empty name, is dropped.
            int start = str.IndexOf('[') + 1;
            int end = str.IndexOf(']');
            if (start > 0 && end > start)
            {
                return str.Substring(start, end - start);
            }
            return null;
        }

        private void SetFields(IEnumerable<string> fields)
        {
            // Replaces the set; null and empty names are skipped and duplicates collapse into one
            // entry.
            _fields.Clear();
            if (fields != null)
            {
                foreach (string item in fields)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        _fields.Add(item);
                    }
                }
            }
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}", _first, _last, string.Join(",", _fields.Select(x =>"[" + x + "]")));
        }

        /// <summary>
        /// Gets or sets first item index.
        /// </summary>
        [DefaultValue(0)]
        public int FirstItem
        {
            get
            {
                return _first;
            }
            set
            {
                // Negative values are ignored without error, and the previous index is kept.
                if (value >= 0)
                {
                    SetProperty<int>(ref _first, value, "FirstItem");
                }
            }
        }

        /// <summary>
        /// Gets or sets last item index.
        /// </summary>
        [DefaultValue(0)]
        public int LastItem
        {
            get
            {
                return _last;
            }
            set
            {
                if (value >= 0)
                {
                    SetProperty<int>(ref _last, value, "LastItem");
                }
            }
        }

        /// <summary>
        /// Gets array of fields.
        /// </summary>
        [DefaultValue(null)]
        public string[] Fields
        {
            get
            {
                // An empty set comes back as null, not as an empty array, and each call returns a
                // new copy in hash-set order.
                if (_fields.Count == 0)
                {
                    return null;
                }
                string[] arr = new string[_fields.Count];
                _fields.CopyTo(arr);
                return arr;
            }
            set
            {
                SetFields(value);
                OnPropertyChanged("Fields");
            }
        }

        public void SetRange(int firstItem, int lastItem, params string[] fields)
        {
            this.FirstItem = firstItem;
            this.LastItem = lastItem;
            SetFields(fields);
        }

        /// <summary>
        /// Returns true, if current field is in fields list and index is in range [FirstItem, LastItem]
        /// </summary>
        /// <param name="item">current item index</param>
        /// <param name="field">current field</param>
        /// <returns>True, if current field is in Fields and item is in range [FirstItem, LastItem], else false.</returns>
        public bool IsInRange(int item, string field)
        {
            if (!_fields.Contains(field))
            {
                return false;
            }
            // First and last may be given in either order; the range covers both ends.
            int first = Math.Min(this.FirstItem, this.LastItem);
            int last = Math.Max(this.FirstItem, this.LastItem);
            return item >= first && item <= last;
        }

        #region ICloneable

        public object Clone()
        {
            return new CustomItemRange(this);
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Field order does not matter; equal counts plus the subset test mean the two sets are the
        /// same.
        /// </summary>
        public bool Equals(IItemRange other)
        {
            var range = other as CustomItemRange;
            if (range != null)
            {
                var fields = range.Fields;
                if (fields == null)
                {
                    return _fields.Count == 0 && range.FirstItem == this.FirstItem && range.LastItem == this.LastItem;
                }
                else if (fields.Length == _fields.Count)
                {
                    return _fields.IsSubsetOf(range.Fields) && range.FirstItem == this.FirstItem && range.LastItem == this.LastItem;
                }
            }
            return false;
        }

        public override bool Equals(object other)
        {
            return Equals(other as IItemRange);
        }

        public override int GetHashCode()
        {
            // This uses the reference hash, so instances that are Equals can still hash
            // differently in hashed collections.
            return base.GetHashCode();
        }

        #endregion

        #region IXmlSerializable

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializes CustomItemRange from XML using the specified reader.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        public void ReadXml(XmlReader reader)
        {
            string root = GetType().Name;
            if (reader.Name != root)
            {
                return;
            }
            if (reader.MoveToAttribute("FirstItem"))
            {
                FirstItem = int.Parse(reader.GetAttribute("FirstItem"));
            }
            if (reader.MoveToAttribute("LastItem"))
            {
                LastItem = int.Parse(reader.GetAttribute("LastItem"));
            }
            
            // A self-closing range element has no content and no end tag.
            reader.MoveToElement();
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement(root);
            if (reader.IsStartElement("Fields"))
            {
                reader.ReadStartElement("Fields");
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(string[]));
                Fields = (string[])xmlSerializer.Deserialize(reader);
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.ReadEndElement();
                }
            }
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Serializes CustomItemRange to XML using the specified writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            // The two indices are passed with 0 as their default value.
            C1.Framework.XmlUtil.Write(writer, "FirstItem", FirstItem, 0);
            C1.Framework.XmlUtil.Write(writer, "LastItem", LastItem, 0);
            if (Fields != null)
            {
                writer.WriteStartElement("Fields");
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(string[]));
                xmlSerializer.Serialize(writer, Fields);
                writer.WriteEndElement();
            }
        }

        #endregion
    }

    /// <summary>
    /// Provides data for the FieldRange RulesManager method.
    /// </summary>
    public class FieldRange : BaseNotifyPropertyChanged, IItemRange
    {
        private HashSet<string> _fields;

        public FieldRange()
        {
            _fields = new HashSet<string>();
        }
        public FieldRange(FieldRange prototype)
            : this(prototype.Fields)
        {

        }
        public FieldRange(params string[] fields)
            : this()
        {
            SetFields(fields);
        }
        public FieldRange(IEnumerable<string> fields)
            : this()
        {
            SetFields(fields);
        }
        public FieldRange(string range)
            : this()
        {
            if (!string.IsNullOrEmpty(range))
            {
                string[] arr = range.Split(',');
                foreach (var item in arr)
                {
                    string colName = StringToColumn(item);
                    if (!string.IsNullOrEmpty(colName))
                    {
                        _fields.Add(colName);
                    }
                }
            }
        }

        /// <summary>
        /// Gets array of items.
        /// </summary>
        [DefaultValue(null)]
        public string[] Fields
        {
            get
            {
                if (_fields.Count == 0)
                {
                    return null;
                }
                string[] arr = new string[_fields.Count];
                _fields.CopyTo(arr);
                return arr;
            }
            set
            {
                SetFields(value);
                OnPropertyChanged("Fields");
            }
        }

        /// <summary>
        /// The item indices are ignored because a field range covers every item of the listed
        /// fields.
        /// </summary>
        public void SetRange(int firstItem, int lastItem, params string[] fields)
        {
            this.Fields = fields;
        }

        /// <summary>
        /// Returns true, if current field is in fields list
        /// </summary>
        /// <param name="item">current item index</param>
        /// <param name="field">current field</param>
        /// <returns>True, if current field is in Fields, else false.</returns>
        public bool IsInRange(int item, string field)
        {
            // The item index does not matter; only whether the field is listed.
            return _fields.Contains(field);
        }

        public override string ToString()
        {
            return string.Join(",", _fields.Select(x => "[" + x + "]"));
        }

        private string StringToColumn(string str)
        {
            int start = str.IndexOf('[') + 1;
            int end = str.IndexOf(']');
            if (start > 0 && end > start)
            {
                return str.Substring(start, end - start);
            }
            return null;
        }

        private void SetFields(IEnumerable<string> fields)
        {
            _fields.Clear();
            if (fields != null)
            {
                foreach (string item in fields)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        _fields.Add(item);
                    }
                }
            }
        }

        #region ICloneable

        public object Clone()
        {
            return new FieldRange(this);
        }

        #endregion

        #region IEquatable

        public bool Equals(IItemRange other)
        {
            var range = other as FieldRange;
            if (range != null)
            {
                var fields = range.Fields;
                if (fields == null)
                {
                    // Two empty ranges are equal.
                    return _fields.Count == 0;
                }
                else if (fields.Length == _fields.Count)
                {
                    return _fields.IsSubsetOf(fields);
                }
            }
            return false;
        }

        public override bool Equals(object other)
        {
            return Equals(other as IItemRange);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region IXmlSerializable

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializes FieldRange from XML using the specified reader.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        public void ReadXml(XmlReader reader)
        {
            string root = GetType().Name;
            if (reader.Name != root)
            {
                return;
            }
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            
            reader.ReadStartElement(root);
            if (reader.IsStartElement("Fields"))
            {
                reader.ReadStartElement("Fields");
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(string[]));
                Fields = (string[])xmlSerializer.Deserialize(reader);
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.ReadEndElement();
                }
            }
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Serializes FieldRange to XML using the specified writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            if (Fields != null)
            {
                writer.WriteStartElement("Fields");
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(string[]));
                xmlSerializer.Serialize(writer, Fields);
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
