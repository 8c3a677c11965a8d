using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    ///  User-defined report fields and custom fields
    /// </summary>
    internal class ReportFields : FieldCollection
    {
        private C1FlexReport _owner;
        private List<FieldBase> _items = new List<FieldBase>();

        internal ReportFields(C1FlexReport owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Deserialization path: unlike AddInt, this also notifies the field through
        /// OnInternalSerialeAdded once it is in the list.
        /// </summary>
        internal override void SerializeAdd(object obj)
        {
            FieldBase item = (FieldBase)obj;
            item.ParentReport = _owner;
            _items.Add(item);
            item.OnInternalSerialeAdded();
        }

        internal override void AddInt(FieldBase field)
        {
            field.ParentReport = Report;
            _items.Add(field);
        }

        /// <summary>
        /// The field is detached from the report before it is dropped, so a removed field no longer
        /// reports a parent. An out-of-range index throws from the list.
        /// </summary>
        internal override void RemoveAtInt(int index)
        {
            _items[index].ParentReport = null;
            _items.RemoveAt(index);
        }

        /// <summary>
        /// Every field is detached before the list is emptied, matching RemoveAtInt.
        /// </summary>
        internal override void ClearInt()
        {
            foreach(FieldBase field in _items)
            {
                field.ParentReport = null;
            }
            _items.Clear();
        }

        internal List<FieldBase> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Gets the <see cref="FieldBase"/> of the <see cref="FieldCollection"/>.
        /// </summary>
        /// <param name="index">Index to retrieve the object of.</param>
        public override FieldBase this[int index]
        {
            get
            {
                return _items[index];
            }
        }

        /// <summary>
        /// Gets the number of <see cref="FieldBase"/> objects in the collection.
        /// </summary>
        public override int Count
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// Gets the reference to the <see cref="C1FlexReport"/>.
        /// </summary>
        public override C1FlexReport Report
        {
            get
            {
                return _owner;
            }
        }
    }
}
