using System;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Range for cells.
    /// </summary>
    public class ItemRange :
        Model.BaseNotifyPropertyChanged,
        IItemRange,
        IEquatable<IItemRange>,
        ICloneable,
        IXmlSerializable
    {
        /// <summary>
        /// Both bounds start at zero, so a default range covers only item 0 until set.
        /// </summary>
        int _first;
        int _last;

        /// <summary>
        /// Creates a new instance of the <see cref="ItemRange"/> class.
        /// </summary>
        public ItemRange()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ItemRange"/> class.
        /// </summary>
        /// <param name="prototype">The item range to be cloned.</param>
        public ItemRange(ItemRange prototype)
            : this(prototype.FirstItem, prototype.LastItem)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ItemRange"/> class.
        /// </summary>
        /// <param name="first">Index of the first item in the range.</param>
        /// <param name="last">Index of the last item in the range.</param>
        public ItemRange(int first, int last)
        {
            // Negative arguments are ignored by the property setters, so the field keeps its
            // previous value (zero for a new instance).
            FirstItem = first;
            LastItem = last;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ItemRange"/> class.
        /// </summary>
        /// <param name="range">The string representation of the range.</param>
        public ItemRange(string range)
            : this() 
        {
            // Null or empty input leaves the range at 0:0.
            if (!string.IsNullOrEmpty(range)) 
            {
                // Expects the "first:last" form produced by ToString; any other number of parts
                // leaves the range at 0:0.
                var items = range.Split(':');
                if (items.Length == 2) 
                {
                    // Writes the field directly, bypassing the non-negative check and change
                    // notification, so an unparsable part becomes -1. For example "3:x" yields
                    // 3:-1.
                    if (!Int32.TryParse(items[0], out _first)) {_first = -1;}
                    if (!Int32.TryParse(items[1], out _last)) {_last = -1;}
                }
            }
        }

        /// <summary>
        /// Index of the first item in the range.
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
                // Negative values are silently dropped, keeping the old index and raising no
                // change notification.
                if (value >= 0)SetProperty<int>(ref _first, value, "FirstItem");
            }
        }

        /// <summary>
        /// Index of the last item in the range.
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
                // Same rule as FirstItem: only non-negative values are stored.
                if (value >= 0)SetProperty<int>(ref _last, value, "LastItem");
            }
        }

        /// <summary>
        /// Sets the range using the first and last item and fields for which the range is applied.
        /// </summary>
        /// <param name="firstItem">Index of the first item in the range.</param>
        /// <param name="lastItem">Index of the last item in the range.</param>
        /// <param name="fields">The fields in range applied to.</param>
        public void SetRange(int firstItem, int lastItem, params string[] fields)
        {
            // The fields argument is not used; only the item bounds change.
            FirstItem = firstItem;
            LastItem = lastItem;
        }

        /// <summary>
        /// Determines whether the item is within the range.
        /// </summary>
        /// <param name="item">The index of the item.</param>
        /// <param name="field">The field of the item.</param>
        /// <returns>Whether the row is in the range.</returns>
        public bool IsInRange(int item, string field)
        {
            // The bounds may be stored in either order, so 5:2 and 2:5 both match items 2 through
            // 5 inclusive. The field argument plays no part in the test.
            int min = Math.Min(FirstItem, LastItem);
            int max = Math.Max(FirstItem, LastItem);
            return item >= min && item <= max;
        }

        /// <summary>
        /// Overrides the <see cref="ToString"/> method.
        /// </summary>
        /// <returns>The object's string representation.</returns>
        public override string ToString()
        {
            // Writes the raw fields, so a -1 set by the string constructor round-trips through
            // this format.
            return string.Format("{0}:{1}", _first, _last);
        }

        /// <summary>
        /// Clones the object along with the referenced objects.
        /// </summary>
        /// <returns>Returns a copy of the current item range.</returns>
        public object Clone()
        {
            // The copy goes through the string form, so a -1 bound in the source is kept in the
            // clone.
            return new ItemRange(ToString());
        }

        /// <summary>
        /// Determines whether the specified item range is equal to the current one.
        /// </summary>
        /// <param name="other">The item range to compare to the current one.</param>
        /// <returns>true if parameters are equal; otherwise, false.</returns>
        public bool Equals(IItemRange other)
        {
            // Only ItemRange instances can be equal; any other IItemRange implementation compares
            // unequal even with the same bounds.
            var range = other as ItemRange;
            return range != null &&
                   range.FirstItem == FirstItem &&
                   range.LastItem == LastItem;
        }

        /// <summary>
        /// Determines whether the specified object range is equal to the current one.
        /// </summary>
        /// <param name="other">The object to compare to the current object.</param>
        /// <returns>true if parameters are equal; otherwise, false.</returns>
        public override bool Equals(object other)
        {
            return Equals(other as IItemRange);
        }

        /// <summary>
        /// Gets the hash code for the item range.
        /// </summary>
        /// <returns>The hash code of the item range.</returns>
        public override int GetHashCode()
        {
            // Uses the base hash rather than the bounds, so two ranges that are Equal can still
            // hash differently.
            return base.GetHashCode();
        }

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="System.Xml.XmlReader" /> stream from which the object is deserialized. </param>
        public void ReadXml(XmlReader reader)
        {
            var typeName = GetType().Name;
            // Returns without consuming anything if the reader is not on this type's element.
            if (reader.Name != typeName) { return; }
            if (reader.MoveToAttribute("FirstItem"))
            {
                // int.Parse throws on a malformed attribute; a negative value is kept as written.
                SetProperty<int>(ref _first, int.Parse(reader.GetAttribute("FirstItem")), "FirstItem");
            }
            if (reader.MoveToAttribute("LastItem"))
            {
                SetProperty<int>(ref _last, int.Parse(reader.GetAttribute("LastItem")), "LastItem");
            }
            // Consumes the start tag only after the attributes are read, because moving past the
            // element would make them unreachable.
            reader.ReadStartElement(typeName);
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="System.Xml.XmlWriter" /> stream to which the object is serialized. </param>
        public void WriteXml(XmlWriter writer)
        {
            // Each bound is passed with 0 as the last argument, matching the DefaultValue(0)
            // attributes on the properties.
            C1.Framework.XmlUtil.Write(writer, "FirstItem", FirstItem, 0);
            C1.Framework.XmlUtil.Write(writer, "LastItem", LastItem, 0);
        }
        #endregion
    }
}
