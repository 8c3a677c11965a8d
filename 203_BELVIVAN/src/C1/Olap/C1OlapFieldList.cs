using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using C1.Olap;

namespace C1.Olap
{
    /// <summary>
    /// Represents an ordered collection of <see cref="C1OlapField"/> objects.
    /// </summary>
    public class C1OlapFieldList : BindingList<C1OlapField>
    {
        //------------------------------------------------------------------------
        #region ** fields

        C1OlapEngine _olap;
        /// <summary>
        /// -1 is the default maximum; nothing in this class checks it when adding.
        /// </summary>
        int _maxItems = -1;

        #endregion

        //------------------------------------------------------------------------
        #region ** ctor

        private C1OlapFieldList()
        {
        }
        internal C1OlapFieldList(C1OlapEngine olap)
        {
            _olap = olap;
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets the maximum number of <see cref="C1OlapField"/> objects that can be 
        /// added to this collection.
        /// </summary>
        public int MaxItems
        {
            get { return _maxItems; }
            set { _maxItems = value; }
        }
        /// <summary>
        /// Gets the <see cref="C1OlapField"/> with the specified field name.
        /// </summary>
        public C1OlapField this[string fieldName]
        {
            get
            {
                // The lookup ignores case, so "Sales" and "SALES" both find the same field.
                var index = IndexOf(fieldName);
                if (index < 0)
                {
                    throw new IndexOutOfRangeException(string.Format("Field '{0}' not found.", fieldName));
                }
                return this[index];
            }
        }
        /// <summary>
        /// Adds one or more data fields to this <see cref="C1OlapFieldList"/>.
        /// </summary>
        /// <param name="fieldNames">One or more names of fields to be added to this <see cref="C1OlapFieldList"/>.</param>
        public void Add(params String[] fieldNames)
        {
            foreach (var fieldName in fieldNames)
            {
                // Unknown names are skipped silently because Insert adds nothing when no field
                // matches.
                Insert(Count, fieldName);
            }
        }
        /// <summary>
        /// Inserts a data field in to this <see cref="C1OlapFieldList"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the <see cref="C1OlapField"/> should be inserted.</param>
        /// <param name="fieldName">Names of field that need to be added to this<see cref="C1OlapFieldList"/>.</param>
        public void Insert(int index, string fieldName)
        {
            C1OlapField olapField = null;

            // Top-level fields are searched first and matched with case-sensitive Name; only on a
            // miss is the cube field tree searched.
            GetOlapField(fieldName, ref olapField);
            if (olapField == null)
            {
                GetCubeField(fieldName, ref olapField);
            }
            if (olapField != null)
            {
                base.Insert(index, olapField);
            }
        }

        private void GetOlapField(string fieldName, ref C1OlapField olapField)
        {
            foreach (var item in _olap.Fields)
            {
                if (item.Name == fieldName)
                {
                    olapField = item;
                    break;
                }
            }
        }

        private void GetCubeField(string fieldName, ref C1OlapField olapField)
        {
            foreach (var item in _olap.Fields)
            {
                var c1CubeField = item as C1CubeField;
                if (c1CubeField != null)
                {
                    GetCubeFieldFromSubFields(fieldName, c1CubeField.SubFields, ref olapField);
                    if (olapField != null)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search; once a match is found the recursion still runs over later siblings,
        /// but olapField already set is only overwritten by another exact name match deeper in.
        /// </summary>
        private void GetCubeFieldFromSubFields(string fieldName, ObservableCollection<C1CubeField> Fields, ref C1OlapField olapField)
        {
            foreach (var item in Fields)
            {
                if (item.Name == fieldName)
                {
                    olapField = item;
                    break;
                }
                GetCubeFieldFromSubFields(fieldName, item.SubFields, ref olapField);
            }
        }

        /// <summary>
        /// Returns the index of the <see cref="C1OlapField"/> with the specified field name.
        /// </summary>
        public int IndexOf(string fieldName)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Equals(this[i].Name, fieldName, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** overrides

        protected override void InsertItem(int index, C1OlapField item)
        {
            // A field appears at most once per list; null and duplicates are ignored rather than
            // rejected.
            if (item != null && !this.Contains(item))
            {
                // Exceptions from the base insert are swallowed, and IsActive is still raised so
                // listeners and the engine refresh.
                try
                {
                    base.InsertItem(index, item);
                }
                catch { }
                item.OnPropertyChanged("IsActive");
            }
        }
        /// <summary>
        /// Removes a data field from this <see cref="C1OlapEngine"/>.
        /// </summary>
        /// <param name="fieldName">name of the field that has to be removed</param>
        /// <returns></returns>
        public bool Remove(string fieldName)
        {
            for (var i = 0; i < this.Count; i++)
            {
                if (string.Equals(this[i].Name, fieldName, StringComparison.OrdinalIgnoreCase))
                    return this.Remove(this[i]);
            }
            return false;
        }
        /// <summary>
        /// The item is captured before removal so its IsActive notification can be raised after it
        /// has left the list, when IsActive already reports false.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.OnPropertyChanged("IsActive");
        }
        /// <summary>
        /// Items are removed one at a time so each field raises its own IsActive change; the base
        /// clear would skip per-item notifications.
        /// </summary>
        protected override void ClearItems()
        {
            while (this.Count > 0)
            {
                this.RemoveItem(0);
            }
        }
        protected override void SetItem(int index, C1OlapField item)
        {
            // The replaced item gets no notification; only the new field raises IsActive.
            base.SetItem(index, item);
            item.OnPropertyChanged("IsActive");
        }

        #endregion
    }
}
