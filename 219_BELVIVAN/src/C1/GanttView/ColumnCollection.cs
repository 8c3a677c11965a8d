using BELVIVAN.GanttView;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace C1.GanttView
{
    /// <summary>
    /// A collection of column objects included in the <see cref="RenvaLin"/>. This collection inherits from and 
    /// provides additional functionality to <see cref="BindingList{T}"/>.
    /// </summary>
    [ListBindable(false)]
    public class ColumnCollection : BindingList<BaseColumn>
    {
        #region ** fields

        /// <summary>
        /// The owning view. It is handed to every column added and cleared from every column taken
        /// out.
        /// </summary>
        RenvaLin _view;

        #endregion

        #region ** ctor

        internal ColumnCollection(RenvaLin view)
        {
            _view = view;
        }

        #endregion ** ctor

        #region ** Persist Implemetation

        /// <summary>
        /// An empty collection writes nothing, not even an empty element.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            if (Count > 0)
            {
                writer.WriteStartElement(elementName);
                foreach (BaseColumn column in Items)
                {
                    column.Save(writer);
                }
                writer.WriteEndElement();
            }
        }

        internal void Load(XmlNode node)
        {
            // Loading replaces the collection, and existing columns lose their view through
            // ClearItems.
            Clear();
            foreach (XmlNode child in node.ChildNodes)
            {
                // Whitespace, comments and elements with unknown names are skipped rather than
                // rejected.
                if (child.NodeType == XmlNodeType.Element)
                {
                    BaseColumn column = null;
                    switch (child.Name)
                    {
                        case "taskPropertyColumn":
                            column = new TaskPropertyColumn();
                            break;
                        case "customFieldColumn":
                            column = new CustomFieldColumn();
                            break;
                    }
                    if (column != null)
                    {
                        // The column is loaded before it is added, so SetColumnView checks the
                        // loaded ID for duplicates.
                        column.Load(child);
                        Add(column);
                    }
                }
            }
        }

        #endregion ** Persist Implemetation
        #region ** public methmod
        
        /// <summary>
        /// Gets a <see cref="BaseColumn"/> in the column collection with an ID that matches the specified ID parameter.
        /// </summary>
        /// <param name="id">The ID to match.</param>
        /// <returns>A <see cref="BaseColumn"/> that matches the specified <paramref name="id"/> parameter.</returns>
        public BaseColumn Search(int id)
        {
            // Returns the first column with the ID, or null. SetColumnView keeps IDs unique among
            // columns in the list.
            IList<BaseColumn> columns = Items;
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].ID == id)
                {
                    return columns[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a <see cref="TaskPropertyColumn"/> in the column collection with a TaskPropretys that matches the specified property parameter.
        /// </summary>
        /// <param name="property">The property to match.</param>
        /// <returns>A <see cref="TaskPropertyColumn"/> that matches the specified <paramref name="property"/> parameter.</returns>
        public TaskPropertyColumn Search(TaskProperty property)
        {
            // Custom field columns are skipped. The first matching property column wins, or null
            // is returned.
            IList<BaseColumn> columns = Items;
            TaskPropertyColumn propertyColumn;
            for (int i = 0; i < columns.Count; i++)
            {
                propertyColumn = columns[i] as TaskPropertyColumn;
                if ((propertyColumn != null) && (propertyColumn.Property == property))
                {
                    return propertyColumn;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets The zero-based index of the first <see cref="BaseColumn"/> which with a ID that matches 
        /// the specified ID parameter.
        /// </summary>
        /// <param name="id">The ID to match.</param>
        /// <returns>The zero-based index of the first column which matches the specified ID.</returns>
        public int IndexOf(int id)
        {
            // Returns -1 when no column has the ID.
            IList<BaseColumn> columns = Items;
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].ID == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets the zero-based index of the first <see cref="TaskPropertyColumn"/> which with a TaskPropretys that matches 
        /// the specified property parameter.
        /// </summary>
        /// <param name="property">The property to match.</param>
        /// <returns>The zero-based index of the first column which matches the specified property.</returns>
        public int IndexOf(TaskProperty property)
        {
            IList<BaseColumn> columns = Items;
            TaskPropertyColumn propertyColumn;
            for (int i = 0; i < columns.Count; i++)
            {
                propertyColumn = columns[i] as TaskPropertyColumn;
                if ((propertyColumn != null) && (propertyColumn.Property == property))
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion ** public method
        #region ** BindingList<Column> Template method

        protected override void InsertItem(int index, BaseColumn newItem)
        {
            // The ID is settled before insertion, so the scan in SetColumnView does not see the
            // new column itself.
            SetColumnView(newItem);
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, BaseColumn newItem)
        {
            BaseColumn prev = Items[index];
            // Setting the same instance again is a no-op; otherwise its view would be cleared
            // while it is still in the list.
            if (prev != newItem)
            {
                // The new column is checked against a list that still holds prev, so it cannot
                // reuse prev's ID.
                SetColumnView(newItem);
                base.SetItem(index, newItem);
                ClearColumnView(prev);
            }
        }

        protected override void RemoveItem(int index)
        {
            BaseColumn oldColumn = Items[index];
            // The view is cleared only after removal, so list-changed handlers raised during the
            // removal still see the column attached.
            base.RemoveItem(index);
            ClearColumnView(oldColumn);
        }

        protected override void ClearItems()
        {              
            // Keep the BaseColumn's reference to restore View, if we call ClearItems, because we won't remove items..
            BaseColumn[] cols = (BaseColumn[])System.Array.CreateInstance(typeof(BaseColumn), Count);
            Items.CopyTo(cols, 0);         
            base.ClearItems();           
            for (int i = 0; i < cols.Length; ++i)
            {          
                ClearColumnView(cols[i]);
            }
        }
        #endregion

        #region ** private methods

        private void ClearColumnView(BaseColumn column)
        {
            column.SetView(null);
        }

        private void SetColumnView(BaseColumn column)
        {
            IList<BaseColumn> columns = Items;
            // ID 0 means unassigned, so the column gets a generated one.
            if (column.ID == 0)
            {
                column.ID = Util.GenerateID();
            }
            bool doAgain;
            // Regenerates until no column in the list shares the ID. A generated ID that collides
            // starts another full scan.
            do
            {
                doAgain = false;
                int id = column.ID;
                for (int i = (columns.Count - 1); i >= 0; i--)
                {
                    if (columns[i].ID == id)
                    {
                        column.ID = Util.GenerateID();
                        doAgain = true;
                        break;
                    }
                }
            }
            while (doAgain);
            // The view is set only once the ID is settled.
            column.SetView(_view);
        }
        #endregion

        /// <summary>
        /// Finds a custom task property column by its name.
        /// </summary>
        /// <param name="name">Custom task property column's name</param>
        /// <returns>CustomTaskPropertyColumn with matching name or null</returns>
        internal CustomFieldColumn FindCustomFieldColumnByName(string name)
        {
            // Names are compared with ==, which is ordinal and case-sensitive, and the first match
            // wins.
            foreach (var column in this)
            {
                if (column is CustomFieldColumn)
                {
                    var customPropertyColumn = column as CustomFieldColumn;
                    if (customPropertyColumn.Name == name)
                    {
                        return customPropertyColumn;
                    }
                }
            }
            return null;
        }
    }
}
